// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using System;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.DataObjects.Beas;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxBeasIntegrationProvider : IPmxBeasIntegrationProvider
    {
        /// <summary>Receives the quantity of the open production order's first item as a new LUID
        /// at the location, with a new receipt document.</summary>
        public ProcessBeasRequestResult ProcessBeasRequest(ConnectionParams session, ProcessBeasRequestParams processBeasRequestParams)
        {
            var p = processBeasRequestParams;
            return WmsState.Run(session, c =>
            {
                Document order = c.OpenDoc("ProductionOrder", p.ProductionOrderDocEntry);
                if (order.Lines.Count == 0)
                    throw new Exception(string.Format("ProductionOrder {0} has no lines", p.ProductionOrderDocEntry));
                StockLine line = c.AddStock(c.NextLuid(), order.Lines[0].ItemCode, p.Quantity, p.LocationCode, null);
                Document receipt = c.AddDoc("ProductionReceipt", order.CardCode, new[]
                {
                    new DocumentLine { ItemCode = line.ItemCode, Quantity = line.Quantity, DestinationLocationCode = p.LocationCode }
                });
                return new ProcessBeasRequestResult { DocEntry = receipt.DocEntry, Luid = line.Luid.Value };
            });
        }
    }
}
