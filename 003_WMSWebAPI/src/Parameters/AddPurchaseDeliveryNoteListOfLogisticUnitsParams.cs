/*
 * Groups the inputs for a purchase delivery note built from logistic units: supplier, numbering,
 * storage location, the units and optional quality data.
 */
namespace WMSWebAPI.Parameters
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Produmex.Sbo.Logex.Shared.DataObjects;
    using Produmex.Sbo.Logex.Shared.Enums;

    public class AddPurchaseDeliveryNoteListOfLogisticUnitsParams
    {
        public string CardCode { get; set; }

        public FolioNumbering FolioNumbering { get; set; }

        public string StorageLocationCode { get; set; }

        public Collection<LogisticUnitGoodsReceipt> LogisticUnits { get; set; }

        public string SupplierRef { get; set; }

        /// <summary>
        /// Nullable, so a request may carry no container document.
        /// </summary>
        public int? ContainerDocEntry { get; set; }

        /// <summary>
        /// Quality values grouped by the moment they are captured; each key holds its own
        /// collection.
        /// </summary>
        public Dictionary<MomentOfCapture, Collection<QualityValueInfo>> ListOfQualityValueInfos { get; set; }

        public bool ReserveInvoicesAreAllowed { get; set; }
    }
}
