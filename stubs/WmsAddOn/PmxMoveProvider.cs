// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using System;
using System.Collections.Generic;
using System.Linq;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    /// <summary>Moves and quality changes of stock lines. A partial one takes the quantity off and
    /// puts it on a new stock line; the base document of a "with base doc" one must exist.</summary>
    public class PmxMoveProvider : IPmxMoveProvider
    {
        public void ChangeQualityStatus(ConnectionParams session, ChangeQualityStatusParams changeQualityStatusParams)
        {
            WmsState.Run(session, c =>
            {
                List<StockLine> lines = changeQualityStatusParams.inventoryKeyCollection.Select(c.StockLine).ToList();
                foreach (StockLine line in lines)
                    line.QualityStatusCode = changeQualityStatusParams.newQualityStatusCode;
            });
        }

        public ChangeQualityPartialStockLineResult ChangeQualityPartialStockLine(ConnectionParams session, ChangeQualityPartialStockLineParams changeQualityPartialStockLineParams)
        {
            return WmsState.Run(session, c => ChangeQuality(c, changeQualityPartialStockLineParams));
        }

        public ChangeQualityPartialStockLineResult ChangeQualityPartialStockLineWithBaseDoc(ConnectionParams session, ChangeQualityPartialStockLineWithBaseDocParams changeQualityPartialStockLineWithBaseDocParams)
        {
            var p = changeQualityPartialStockLineWithBaseDocParams;
            return WmsState.Run(session, c =>
            {
                c.Doc(p.BaseType, p.BaseEntry);
                return ChangeQuality(c, p);
            });
        }

        /// <summary>Moves every stock line of the LUID.</summary>
        public MoveFullLuidResult MoveFullLuid(ConnectionParams session, MoveFullLuidParams moveFullLuidParams)
        {
            return WmsState.Run(session, c =>
            {
                foreach (StockLine line in c.LuidLines(moveFullLuidParams.Luid))
                    line.LocationCode = moveFullLuidParams.DestinationLocationCode;
                return new MoveFullLuidResult { MoveDocEntry = c.NextMove() };
            });
        }

        /// <summary>The quantity leaves the stock line (and its LUID) for the destination.</summary>
        public MovePartialStockLineWithBaseDocResult MovePartialStockLineWithBaseDoc(ConnectionParams session, MovePartialStockLineWithBaseDocParams movePartialStockLineWithBaseDocParams)
        {
            var p = movePartialStockLineWithBaseDocParams;
            return WmsState.Run(session, c =>
            {
                c.Doc(p.BaseType, p.BaseEntry);
                var from = new List<StockLine> { c.StockLine(p.InventoryKey) };
                StockLine line = c.Move(from, p.Quantity, "inventory key " + p.InventoryKey, p.DestinationLocationCode, null);
                return new MovePartialStockLineWithBaseDocResult { MoveDocEntry = c.NextMove(), NewInventoryKey = line.InventoryKey };
            });
        }

        public MovePartialLuidToLocationResult MovePartialLuidToLocation(ConnectionParams session, MovePartialLuidToLocationParams movePartialLuidToLocationParams)
        {
            return WmsState.Run(session, c =>
            {
                StockLine line = MoveFromLuid(c, movePartialLuidToLocationParams);
                return new MovePartialLuidToLocationResult { MoveDocEntry = c.NextMove(), NewInventoryKey = line.InventoryKey };
            });
        }

        public MovePartialLuidToLocationWithBaseDocResult MovePartialLuidToLocationWithBaseDoc(ConnectionParams session, MovePartialLuidToLocationWithBaseDocParams movePartialLuidToLocationWithBaseDocParams)
        {
            var p = movePartialLuidToLocationWithBaseDocParams;
            return WmsState.Run(session, c =>
            {
                c.Doc(p.BaseType, p.BaseEntry);
                StockLine line = MoveFromLuid(c, p);
                return new MovePartialLuidToLocationWithBaseDocResult { MoveDocEntry = c.NextMove(), NewInventoryKey = line.InventoryKey };
            });
        }

        /// <summary>Moves loose stock of the item.</summary>
        public MovePartialItemToLocationResult MovePartialItemToLocation(ConnectionParams session, MovePartialItemToLocationParams movePartialItemToLocationParams)
        {
            return WmsState.Run(session, c =>
            {
                StockLine line = MoveItem(c, movePartialItemToLocationParams);
                return new MovePartialItemToLocationResult { MoveDocEntry = c.NextMove(), NewInventoryKey = line.InventoryKey };
            });
        }

        public MovePartialItemToLocationWithBaseDocResult MovePartialItemToLocationWithBaseDoc(ConnectionParams session, MovePartialItemToLocationWithBaseDocParams movePartialItemToLocationWithBaseDocParams)
        {
            var p = movePartialItemToLocationWithBaseDocParams;
            return WmsState.Run(session, c =>
            {
                c.Doc(p.BaseType, p.BaseEntry);
                StockLine line = MoveItem(c, p);
                return new MovePartialItemToLocationWithBaseDocResult { MoveDocEntry = c.NextMove(), NewInventoryKey = line.InventoryKey };
            });
        }

        /// <summary>Loose stock of the item goes onto the LUID, at the LUID's location.</summary>
        public MovePartialItemToLuidResult MovePartialItemToLuid(ConnectionParams session, MovePartialItemToLuidParams movePartialItemToLuidParams)
        {
            var p = movePartialItemToLuidParams;
            return WmsState.Run(session, c =>
            {
                string locationCode = c.LuidLines(p.DestinationLuid)[0].LocationCode;
                StockLine line = c.Move(c.LooseLines(p.ItemCode, p.SourceLocationCode), p.Quantity,
                    string.Format("item {0} on location {1}", p.ItemCode, p.SourceLocationCode), locationCode, p.DestinationLuid);
                return new MovePartialItemToLuidResult { MoveDocEntry = c.NextMove(), NewInventoryKey = line.InventoryKey };
            });
        }

        /// <summary>Moves every open line of an open move order and closes those lines.</summary>
        public void MakeMoveFromMoveOrder(ConnectionParams session, MakeMoveFromMoveOrderParams makeMoveFromMoveOrderParams)
        {
            WmsState.Run(session, c => MoveOrder(c, makeMoveFromMoveOrderParams.MoveOrderDocEntry));
        }

        public void MakeMoveFromMoveOrderLine(ConnectionParams session, MakeMoveFromMoveOrderLineParams makeMoveFromMoveOrderLineParams)
        {
            var p = makeMoveFromMoveOrderLineParams;
            WmsState.Run(session, c =>
            {
                DocumentLine line = c.OpenDoc("MoveOrder", p.MoveOrderDocEntry).Line(p.LineNum);
                if (line.Status == "Closed")
                    throw new Exception(string.Format("Line {0} of MoveOrder {1} is closed", p.LineNum, p.MoveOrderDocEntry));
                MoveOrderLine(c, line);
            });
        }

        /// <summary>Like MakeMoveFromMoveOrder, and closes the move order.</summary>
        public void MakeWarehouseTransferFromMoveOrder(ConnectionParams session, MakeWarehouseTransferFromMoveOrderParams makeWarehouseTransferFromMoveOrderParams)
        {
            WmsState.Run(session, c => MoveOrder(c, makeWarehouseTransferFromMoveOrderParams.MoveOrderDocEntry).Status = "Closed");
        }

        private static ChangeQualityPartialStockLineResult ChangeQuality(Company c, ChangeQualityPartialStockLineParams p)
        {
            StockLine from = c.StockLine(p.InventoryKey);
            StockLine line = c.Move(new List<StockLine> { from }, p.Quantity, "inventory key " + p.InventoryKey, from.LocationCode, from.Luid, p.NewQualityStatusCode);
            return new ChangeQualityPartialStockLineResult { NewInventoryKey = line.InventoryKey };
        }

        private static StockLine MoveFromLuid(Company c, MovePartialLuidToLocationParams p)
        {
            List<StockLine> from = c.LuidLines(p.Luid).Where(s => s.ItemCode == p.ItemCode).ToList();
            return c.Move(from, p.Quantity, string.Format("item {0} on LUID {1}", p.ItemCode, p.Luid), p.DestinationLocationCode, null);
        }

        private static StockLine MoveItem(Company c, MovePartialItemToLocationParams p)
        {
            return c.Move(c.LooseLines(p.ItemCode, p.SourceLocationCode), p.Quantity,
                string.Format("item {0} on location {1}", p.ItemCode, p.SourceLocationCode), p.DestinationLocationCode, null);
        }

        private static Document MoveOrder(Company c, int docEntry)
        {
            Document order = c.OpenDoc("MoveOrder", docEntry);
            foreach (DocumentLine line in order.Lines.Where(l => l.Status != "Closed"))
                MoveOrderLine(c, line);
            return order;
        }

        private static void MoveOrderLine(Company c, DocumentLine line)
        {
            c.Move(c.LooseLines(line.ItemCode, line.SourceLocationCode), line.Quantity,
                string.Format("item {0} on location {1}", line.ItemCode, line.SourceLocationCode), line.DestinationLocationCode, null);
            line.Status = "Closed";
        }
    }
}
