// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using System;
using System.Linq;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxPurchaseDeliveryNoteProvider : IPmxPurchaseDeliveryNoteProvider
    {
        /// <summary>A new delivery note; each logistic unit becomes a new LUID at the storage location.</summary>
        public AddPurchaseDeliveryNoteListOfLogisticUnitsResult AddPurchaseDeliveryNoteListOfLogisticUnits(ConnectionParams session, AddPurchaseDeliveryNoteListOfLogisticUnitsParams addPurchaseDeliveryNoteListOfLogisticUnitsParams)
        {
            var p = addPurchaseDeliveryNoteListOfLogisticUnitsParams;
            return WmsState.Run(session, c =>
            {
                if (p.LogisticUnits == null || p.LogisticUnits.Count == 0)
                    throw new Exception("A delivery note needs logistic units");
                if (string.IsNullOrEmpty(p.StorageLocationCode))
                    throw new Exception("A delivery note needs a storage location");
                if (p.LogisticUnits.Any(u => u.Quantity <= 0))
                    throw new Exception("The quantity must be more than zero");
                Document doc = c.AddDoc("PurchaseDeliveryNote", p.CardCode, p.LogisticUnits.Select(u => new DocumentLine
                {
                    ItemCode = u.ItemCode,
                    Quantity = u.Quantity,
                    DestinationLocationCode = p.StorageLocationCode
                }));
                return new AddPurchaseDeliveryNoteListOfLogisticUnitsResult
                {
                    DocEntry = doc.DocEntry,
                    Luids = p.LogisticUnits.Select(u => c.AddStock(c.NextLuid(), u.ItemCode, u.Quantity, p.StorageLocationCode, u.QualityStatusCode).Luid.Value).ToList()
                };
            });
        }
    }
}
