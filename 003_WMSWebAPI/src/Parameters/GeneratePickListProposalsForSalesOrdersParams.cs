/*
 * Collects sales order references and order line references for pick-list proposals, plus the
 * warehouse and loading dock to use.
 */
namespace WMSWebAPI.Parameters
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Produmex.Sbo.Logex.Shared.DataObjects;

    public class GeneratePickListProposalsForSalesOrdersParams
    {
        public Collection<DocumentRef> SalesOrderDocEntries { get; set; }

        /// <summary>
        /// A List while the document references use Collection; both bind from JSON arrays.
        /// </summary>
        public List<DocumentLineRef> SalesOrderDocLines { get; set; }

        public string Warehouse { get; set; }

        public string LoadingDock { get; set; }

        public Collection<DocumentRef> SalesDocumentsInError { get; set; }
    }
}
