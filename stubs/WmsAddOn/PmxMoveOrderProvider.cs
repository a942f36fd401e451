// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using System;
using System.Linq;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxMoveOrderProvider : IPmxMoveOrderProvider
    {
        /// <summary>Lines give ItemCode, Quantity, SourceLocationCode and DestinationLocationCode.</summary>
        public CreateMoveOrderResult CreateMoveOrder(ConnectionParams session, CreateMoveOrderParams createMoveOrderParams)
        {
            return WmsState.Run(session, c =>
            {
                if (createMoveOrderParams.Lines == null || createMoveOrderParams.Lines.Count == 0)
                    throw new Exception("A move order needs lines");
                return new CreateMoveOrderResult { DocEntry = c.AddDoc("MoveOrder", null, createMoveOrderParams.Lines).DocEntry };
            });
        }

        public GetMoveOrderHeadersResult GetMoveOrderHeaders(ConnectionParams session, GetMoveOrderHeadersParams getMoveOrderHeadersParams)
        {
            return WmsState.Run(session, c => new GetMoveOrderHeadersResult
            {
                Headers = c.Docs("MoveOrder")
                    .Where(d => !getMoveOrderHeadersParams.OnlyOpen || d.Status != "Closed")
                    .Select(d => new MoveOrderHeader { DocEntry = d.DocEntry, Status = d.Status }).ToList()
            });
        }

        public GetMoveOrderLinesResult GetMoveOrderLines(ConnectionParams session, GetMoveOrderLinesParams getMoveOrderLinesParams)
        {
            return WmsState.Run(session, c => new GetMoveOrderLinesResult
            {
                Lines = c.Doc("MoveOrder", getMoveOrderLinesParams.DocEntry).Lines.Select(WmsState.Copy).ToList()
            });
        }

        public void CloseMoveOrder(ConnectionParams session, CloseMoveOrderParams closeMoveOrderParams)
        {
            WmsState.Run(session, c => c.Close("MoveOrder", closeMoveOrderParams.DocEntry));
        }

        public void CloseAllMoveOrders(ConnectionParams session)
        {
            WmsState.Run(session, c => c.CloseAll("MoveOrder"));
        }
    }
}
