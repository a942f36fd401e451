// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using System;
using System.Collections.Generic;
using System.Linq;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxPickListProvider : IPmxPickListProvider
    {
        public void ClosePickList(ConnectionParams session, ClosePickListParams closePickListParams)
        {
            WmsState.Run(session, c => c.Close("PickList", closePickListParams.DocEntry));
        }

        public void CloseAllPickLists(ConnectionParams session)
        {
            WmsState.Run(session, c => c.CloseAll("PickList"));
        }

        /// <summary>A pick list with the lines of an open proposal.</summary>
        public GeneratePickListResult GeneratePickList(ConnectionParams session, GeneratePickListParams generatePickListParams)
        {
            return WmsState.Run(session, c =>
            {
                Document proposal = c.OpenDoc("PickListProposal", generatePickListParams.PickListProposalDocEntry);
                return new GeneratePickListResult { DocEntry = c.AddDoc("PickList", proposal.CardCode, proposal.Lines).DocEntry };
            });
        }

        /// <summary>One pick list with the lines of all the open proposals given.</summary>
        public GeneratePickListWaveResult GeneratePickListWave(ConnectionParams session, GeneratePickListWaveParams generatePickListWaveParams)
        {
            return WmsState.Run(session, c =>
            {
                List<Document> proposals = (generatePickListWaveParams.PickListProposalDocEntries ?? new List<int>())
                    .Select(e => c.OpenDoc("PickListProposal", e)).ToList();
                if (proposals.Count == 0)
                    throw new Exception("A wave needs at least one pick list proposal");
                return new GeneratePickListWaveResult { DocEntry = c.AddDoc("PickList", null, proposals.SelectMany(x => x.Lines)).DocEntry };
            });
        }

        public void MakePickListReady(ConnectionParams session, MakePickListReadyParams makePickListReadyParams)
        {
            WmsState.Run(session, c => c.OpenDoc("PickList", makePickListReadyParams.DocEntry).Status = "Ready");
        }

        public void SetPickListHeaderInfo(ConnectionParams session, SetPickListHeaderInfoParams setPickListHeaderInfoParams)
        {
            WmsState.Run(session, c => c.OpenDoc("PickList", setPickListHeaderInfoParams.DocEntry).Remarks = setPickListHeaderInfoParams.Remarks);
        }

        public GetPickListHeaderInfoResult GetPickListHeaderInfo(ConnectionParams session, GetPickListHeaderInfoParams getPickListHeaderInfoParams)
        {
            return WmsState.Run(session, c =>
            {
                Document pickList = c.Doc("PickList", getPickListHeaderInfoParams.DocEntry);
                return new GetPickListHeaderInfoResult
                {
                    Status = pickList.Status,
                    Remarks = pickList.Remarks,
                    Lines = pickList.Lines.Select(WmsState.Copy).ToList()
                };
            });
        }

        public void SetPickListLineInfo(ConnectionParams session, SetPickListLineInfoParams setPickListLineInfoParams)
        {
            WmsState.Run(session, c => OpenLine(c, setPickListLineInfoParams.DocEntryAndLineNum).Remarks = setPickListLineInfoParams.Remarks);
        }

        public GetPickListLineInfoResult GetPickListLineInfo(ConnectionParams session, GetPickListLineInfoParams getPickListLineInfoParams)
        {
            var id = getPickListLineInfoParams.DocEntryAndLineNum;
            return WmsState.Run(session, c => new GetPickListLineInfoResult { Line = WmsState.Copy(c.Doc("PickList", id.DocEntry).Line(id.LineNum)) });
        }

        public void PickByPickListLine(ConnectionParams session, PickByPickListLineParams pickByPickListLineParams)
        {
            WmsState.Run(session, c => Pick(OpenLine(c, pickByPickListLineParams.DocEntryAndLineNum), pickByPickListLineParams.PickingData.Quantity));
        }

        /// <summary>Picks on the first line of the item that is not skipped and has open quantity.</summary>
        public void PickByItemCode(ConnectionParams session, PickByItemCodeParams pickByItemCodeParams)
        {
            var p = pickByItemCodeParams;
            WmsState.Run(session, c =>
            {
                DocumentLine line = c.OpenDoc("PickList", p.DocEntry).Lines
                    .FirstOrDefault(l => l.ItemCode == p.ItemCode && l.Status != "Skipped" && l.PickedQuantity < l.Quantity)
                    ?? throw new Exception(string.Format("No line of item {0} left to pick on PickList {1}", p.ItemCode, p.DocEntry));
                Pick(line, p.PickingData.Quantity);
            });
        }

        /// <summary>Marks the line skipped, with the reason as its remarks.</summary>
        public void SkipPickingByPickListLine(ConnectionParams session, SkipPickingByPickListLineParams skipPickingByPickListLineParams)
        {
            var p = skipPickingByPickListLineParams;
            WmsState.Run(session, c =>
            {
                DocumentLine line = OpenLine(c, p.DocEntryAndLineNum);
                line.Status = "Skipped";
                line.Remarks = p.ReasonInfo == null ? null
                    : string.Join(": ", new[] { p.ReasonInfo.ReasonCode, p.ReasonInfo.Remarks }.Where(s => !string.IsNullOrEmpty(s)));
            });
        }

        private static DocumentLine OpenLine(Company c, PickListLineIdentificationByLineNum id)
        {
            return c.OpenDoc("PickList", id.DocEntry).Line(id.LineNum);
        }

        private static void Pick(DocumentLine line, decimal quantity)
        {
            if (quantity <= 0)
                throw new Exception("The quantity must be more than zero");
            if (line.PickedQuantity + quantity > line.Quantity)
                throw new Exception(string.Format("Line {0} has only {1} left to pick", line.LineNum, line.Quantity - line.PickedQuantity));
            line.PickedQuantity += quantity;
            line.Status = line.PickedQuantity == line.Quantity ? "Picked" : "Open";
        }
    }
}
