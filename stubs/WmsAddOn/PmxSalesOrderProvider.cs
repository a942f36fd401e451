// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using System;
using System.Linq;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxSalesOrderProvider : IPmxSalesOrderProvider
    {
        public AddSalesOrderResult AddSalesOrder(ConnectionParams session, AddSalesOrderParams addSalesOrderParams)
        {
            return WmsState.Run(session, c =>
            {
                if (addSalesOrderParams.Lines == null || addSalesOrderParams.Lines.Count == 0)
                    throw new Exception("A sales order needs lines");
                return new AddSalesOrderResult { DocEntry = c.AddDoc("SalesOrder", addSalesOrderParams.CardCode, addSalesOrderParams.Lines).DocEntry };
            });
        }

        /// <summary>With a LockInternalKey, sets that lock's quantity; without one, adds a lock of
        /// an item of an open sales order.</summary>
        public AddOrUpdateInventoryLockingResult AddOrUpdateInventoryLocking(ConnectionParams session, AddOrUpdateInventoryLockingParams addOrUpdateInventoryLockingParams)
        {
            var p = addOrUpdateInventoryLockingParams;
            return WmsState.Run(session, c =>
            {
                InventoryLock inventoryLock;
                if (p.LockInternalKey.HasValue)
                {
                    inventoryLock = c.Locks.FirstOrDefault(l => l.LockInternalKey == p.LockInternalKey.Value)
                        ?? throw new Exception(string.Format("Unknown inventory lock {0} in company {1}", p.LockInternalKey, c.Name));
                }
                else
                {
                    if (!c.OpenDoc("SalesOrder", p.SalesOrderDocEntry).Lines.Any(l => l.ItemCode == p.ItemCode))
                        throw new Exception(string.Format("Item {0} is not on SalesOrder {1}", p.ItemCode, p.SalesOrderDocEntry));
                    inventoryLock = new InventoryLock
                    {
                        LockInternalKey = c.Locks.Select(l => l.LockInternalKey).DefaultIfEmpty().Max() + 1,
                        SalesOrderDocEntry = p.SalesOrderDocEntry,
                        ItemCode = p.ItemCode
                    };
                    c.Locks.Add(inventoryLock);
                }
                inventoryLock.Qty = p.Qty;
                return new AddOrUpdateInventoryLockingResult { LockInternalKey = inventoryLock.LockInternalKey };
            });
        }

        public void CloseSalesOrder(ConnectionParams session, CloseSalesOrderParams closeSalesOrderParams)
        {
            WmsState.Run(session, c => c.Close("SalesOrder", closeSalesOrderParams.DocEntry));
        }

        public void CloseAllSalesOrders(ConnectionParams session)
        {
            WmsState.Run(session, c => c.CloseAll("SalesOrder"));
        }
    }
}
