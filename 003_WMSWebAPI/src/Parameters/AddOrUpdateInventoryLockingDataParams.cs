/*
 * Carries the inputs for adding or updating an inventory lock as a property bag; the nullable keys
 * let a caller leave a value unset.
 */
namespace WMSWebAPI.Parameters
{
    public class AddOrUpdateInventoryLockingDataParams
    {
        public double Qty { get; set; }

        /// <summary>
        /// Nullable, so a request can be sent without an existing lock key.
        /// </summary>
        public int? LockInternalKey { get; set; }

        public int LockLevel { get; set; }

        public int SalesOrderDocEntry { get; set; }

        public int SalesInvoiceDocEntry { get; set; }

        public string CardCodeParameter { get; set; }

        public string ItemCode { get; set; }

        /// <summary>
        /// Nullable, like the other optional keys, for requests that name no logistic unit.
        /// </summary>
        public int? Luid { get; set; }

        public string LocationCode { get; set; }

        public string QualityStatusCode { get; set; }

        public string PmxWhsCode { get; set; }

        public int? ItriKey { get; set; }

        public string BaseType { get; set; }
    }
}
