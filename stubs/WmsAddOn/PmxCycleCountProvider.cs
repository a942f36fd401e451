// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using System;
using System.Collections.Generic;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxCycleCountProvider : IPmxCycleCountProvider
    {
        public void DirectCycleCountStockRecord(ConnectionParams session, DirectCycleCountStockRecordParams directCycleCountStockRecordParams)
        {
            var p = directCycleCountStockRecordParams;
            WmsState.Run(session, c =>
            {
                StockLine line = c.StockLine(p.InventoryKey);
                CheckCount(p.CountedQuantity);
                line.Quantity = p.CountedQuantity;
            });
        }

        /// <summary>Sets the loose stock of the item on the location to the counted quantity.</summary>
        public void DirectCycleCountItemOnLocation(ConnectionParams session, DirectCycleCountItemOnLocationParams directCycleCountItemOnLocationParams)
        {
            var p = directCycleCountItemOnLocationParams;
            WmsState.Run(session, c =>
            {
                CheckCount(p.CountedQuantity);
                List<StockLine> lines = c.LooseLines(p.ItemCode, p.LocationCode);
                if (lines.Count == 0)
                {
                    if (p.CountedQuantity > 0)
                        c.AddStock(null, p.ItemCode, p.CountedQuantity, p.LocationCode, null);
                    return;
                }
                for (int i = 0; i < lines.Count; i++)
                    lines[i].Quantity = i == 0 ? p.CountedQuantity : 0;
            });
        }

        private static void CheckCount(decimal countedQuantity)
        {
            if (countedQuantity < 0)
                throw new Exception("A counted quantity can't be negative");
        }
    }
}
