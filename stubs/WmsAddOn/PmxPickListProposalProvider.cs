// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using System;
using System.Collections.Generic;
using System.Linq;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxPickListProposalProvider : IPmxPickListProposalProvider
    {
        public void ClosePickListProposal(ConnectionParams session, ClosePickListProposalParams closePickListProposalParams)
        {
            WmsState.Run(session, c => c.Close("PickListProposal", closePickListProposalParams.DocEntry));
        }

        public void CloseAllPickListProposals(ConnectionParams session)
        {
            WmsState.Run(session, c => c.CloseAll("PickListProposal"));
        }

        /// <summary>One proposal per whole sales order and one per sales order of the lines named
        /// singly. Every sales order must be open and every line known, else nothing is made.</summary>
        public GeneratePickListProposalsForSalesOrdersResult GeneratePickListProposalsForSalesOrders(ConnectionParams session, GeneratePickListProposalsForSalesOrdersParams generatePickListProposalsForSalesOrdersParams)
        {
            var p = generatePickListProposalsForSalesOrdersParams;
            return WmsState.Run(session, c =>
            {
                var sources = new List<Tuple<Document, List<DocumentLine>>>();
                foreach (DocumentRef order in p.SalesOrderDocEntries ?? Enumerable.Empty<DocumentRef>())
                {
                    Document doc = c.OpenDoc("SalesOrder", order.DocEntry);
                    sources.Add(Tuple.Create(doc, doc.Lines));
                }
                foreach (var lines in (p.SalesOrderDocLines ?? new List<DocumentLineRef>()).GroupBy(l => l.DocEntry))
                {
                    Document doc = c.OpenDoc("SalesOrder", lines.Key);
                    sources.Add(Tuple.Create(doc, lines.Select(l => doc.Line(l.LineNum)).ToList()));
                }
                if (sources.Count == 0)
                    throw new Exception("No sales orders given");
                return new GeneratePickListProposalsForSalesOrdersResult
                {
                    PickListProposalDocEntries = sources.Select(s => c.AddDoc("PickListProposal", s.Item1.CardCode, s.Item2).DocEntry).ToList()
                };
            });
        }
    }
}
