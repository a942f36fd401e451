// Stand-in for the mobile product's business layer (BxMobileLMSBusinessLogicTransactions): the
// business transactions of one company and its strategy worker. The sequence service and release
// members work; every other member throws NotImplementedException until a later issue fills it.
using System;
using System.Collections.Generic;
using BxDALforADONET;
using BxDALInterfaces;
using TxBOImplementations;
using TxDataSets;
using static BxMobileLMSDataSets.BxMobileLMSDataSet;

namespace BxMobileLMSBusinessLogicTransactions
{
    public class BxMobileLMSBusinessTransactions
    {
        private TxSequenceService sequenceService;

        #region Sequence services and release

        public void InitializeSequenceServices(BxDBConnectionParams session, bool useAuditSequence)
        {
            sequenceService = new TxSequenceService(session.CompanyDB, useAuditSequence);
        }

        public TxSequenceService GetSequenceService()
        {
            if (sequenceService == null)
                throw new InvalidOperationException("Sequence services are not initialized.");
            return sequenceService;
        }

        /// <summary>Whether the company's release is 9.0 PL09 or later.</summary>
        public bool Is_SBO900_PL09 { get; private set; }

        /// <summary>Every release this service supports is 9.0 PL09 or later.</summary>
        public void SetIs_SBO900_PL09()
        {
            Is_SBO900_PL09 = true;
        }

        #endregion

        #region Company and configuration

        public AdministrationRow SBOAdministrationGet(BxDBConnectionParams session) { throw new NotImplementedException(); }

        public CompanyInfoRow GetSBOCompanyInfo(BxDBConnectionParams session) { throw new NotImplementedException(); }

        public string GetConfigValue(BxDBConnectionParams session, string key, string defaultValue) { throw new NotImplementedException(); }

        public int GetConfigValueInt(BxDBConnectionParams session, string key, int defaultValue) { throw new NotImplementedException(); }

        public bool GetConfigValueBool(BxDBConnectionParams session, string key, bool defaultValue) { throw new NotImplementedException(); }

        #endregion

        #region Employees, business places, printers

        public EmployeesRow Employees_GetByPinCode(BxDBConnectionParams session, string pinCode) { throw new NotImplementedException(); }

        public EmployeesRow Employees_GetByID(BxDBConnectionParams session, int employeeId) { throw new NotImplementedException(); }

        public UserPreferencesDataTable Employees_GetUserPreferencesByEmployeeID(BxDBConnectionParams session, int employeeId) { throw new NotImplementedException(); }

        public bool Employees_GetDiagnosticModeEnabled(BxDBConnectionParams session, int employeeId) { throw new NotImplementedException(); }

        public BusinessPlacesRow BusinessPlaces_GetByBPLId(BxDBConnectionParams session, int bplId) { throw new NotImplementedException(); }

        public List<BusinessPlacesRow> BusinessPlaces_QueryForEmployeeID(BxDBConnectionParams session, int employeeId) { throw new NotImplementedException(); }

        public bool BusinessPlaces_IsBranchMode(BxDBConnectionParams session) { throw new NotImplementedException(); }

        public List<PrintersRow> Printers_QueryPrintersForEmployeeID(BxDBConnectionParams session, int employeeId, bool activeOnly) { throw new NotImplementedException(); }

        #endregion

        #region Stocks, pricing, serial numbers, user queries

        public List<BinLocationStocksRow> BinLocationStocks_Normal_GetByWHBinLocItemCode(BxDBConnectionParams session, string warehouse, string binLocation, string itemCode, bool loadAll, bool forUpdate, int branchId) { throw new NotImplementedException(); }

        public List<BinLocationStocksRow> BinLocationStocks_Batch_GetByWHBinLocItemCode(BxDBConnectionParams session, string warehouse, string binLocation, string itemCode, string batch, bool loadAll, bool forUpdate, int branchId) { throw new NotImplementedException(); }

        public List<BinLocationStocksRow> BinLocationStocks_Serial_GetByWHBinLocItemCode(BxDBConnectionParams session, string warehouse, string binLocation, string itemCode, string serial, bool loadAllSerials, bool forUpdate, int branchId) { throw new NotImplementedException(); }

        public List<BinLocationStocksRow> BinLocationStocks_Serial_GetSumByWHBinLocItemCode(BxDBConnectionParams session, string warehouse, string binLocation, string itemCode, string serial, bool loadAllSerials, bool forUpdate, int branchId) { throw new NotImplementedException(); }

        public InventoryTransactionPricingRow UserQueries_GetInventoryTransactionPricing(BxDBConnectionParams session, int employeeId, string warehouseCode, string itemCode, bool isIssue) { throw new NotImplementedException(); }

        public SerialNumbersRow SerialNumbers_GetByItemCodeAndSerialNumber(BxDBConnectionParams session, string itemCode, string serialNumber) { throw new NotImplementedException(); }

        public string UserQueries_GetNewSerialNumber(BxDBConnectionParams session, int employeeId, string terminalId, int docType, int baseDocEntry, int docLine, string itemCode) { throw new NotImplementedException(); }

        public string UserQueries_GetNewDeliveryPackageNumber(BxDBConnectionParams session, int employeeId, int docEntry) { throw new NotImplementedException(); }

        #endregion

        #region Documents

        public PickListsRow PickLists_GetByAbsEntry(BxDBConnectionParams session, int absEntry) { throw new NotImplementedException(); }

        public Dictionary<int, int> StockTransferRequestsLines_GetLineCountForRequests(BxDBConnectionParams session, List<int> docEntries, bool openOnly) { throw new NotImplementedException(); }

        public Dictionary<int, int> DocumentDraftLines_GetLineCountForDrafts(BxDBConnectionParams session, List<int> docEntries, bool openOnly) { throw new NotImplementedException(); }

        public decimal NumPerMsr_GetForDocLine(BxDBConnectionParams session, int docEntry, int lineNumber, int docType) { throw new NotImplementedException(); }

        #endregion

        #region Mobile transactions

        public List<MobileTransactionEntryRow> MobileTransactionEntries_GetForDocHead(BxDBConnectionParams session, string headCode) { throw new NotImplementedException(); }

        public List<MobileTransactionEntryRow> MobileTransactionEntries_GetForDocLine(BxDBConnectionParams session, int baseDocEntry, int baseLineNumber, int baseDocType, int docType, bool batches, bool serials, bool openOnly) { throw new NotImplementedException(); }

        public List<MobileTransactionEntryRow> MobileTransactionEntries_GetForDocLine(BxDBConnectionParams session, string lineCode, bool openOnly) { throw new NotImplementedException(); }

        public bool MobileTransactionEntries_IsSerialPrepared(BxDBConnectionParams session, string itemCode, string serialNumber) { throw new NotImplementedException(); }

        public List<MobileTransactionHeadRow> MobileTransactionHeads_QueryForHeadCodes(BxDBConnectionParams session, List<string> headCodes, bool openOnly, bool forUpdate, bool withLines) { throw new NotImplementedException(); }

        public List<MobileTransactionHeadRow> MobileTransactionHeads_GetAllHeadsForDelivery(BxDBConnectionParams session) { throw new NotImplementedException(); }

        public List<MobileTransactionHeadRow> MobileTransactionHeads_GetAllHeadsForSalesOrder(BxDBConnectionParams session) { throw new NotImplementedException(); }

        public List<MobileTransactionLineRow> MobileTransactionLines_QueryForHeadCodes(BxDBConnectionParams session, List<string> headCodes, bool openOnly, bool withEntries) { throw new NotImplementedException(); }

        public string MobileTransactionHead_GetHeadCodeForProductionOrder(BxDBConnectionParams session, int baseDocEntry, int docType, bool create, bool forUpdate, bool forByProducts) { throw new NotImplementedException(); }

        public string MobileTransactionHead_GetHeadCodeForPurchaseOrder(BxDBConnectionParams session, int baseDocEntry, bool create, bool forUpdate) { throw new NotImplementedException(); }

        public string MobileTransactionHead_GetHeadCodeForAPReserveInvoice(BxDBConnectionParams session, int baseDocEntry, bool create, bool forUpdate) { throw new NotImplementedException(); }

        public string MobileTransactionHead_GetHeadCodeForSalesOrder(BxDBConnectionParams session, int baseDocEntry, int docType, bool create, bool forUpdate, bool forSOBatchTransfer, bool forBatchDelivery) { throw new NotImplementedException(); }

        public string MobileTransactionHead_GetHeadCodeForARReserveInvoice(BxDBConnectionParams session, int baseDocEntry, bool create, bool forUpdate) { throw new NotImplementedException(); }

        public string MobileTransactionHead_GetHeadCodeForSalesReturn(BxDBConnectionParams session, int baseDocEntry, bool create, bool forUpdate) { throw new NotImplementedException(); }

        public string MobileTransactionHead_GetHeadCodeForCreditNote(BxDBConnectionParams session, int baseDocEntry, bool create, bool forUpdate) { throw new NotImplementedException(); }

        #endregion

        #region Posting

        public List<int> GoodsReceipts_Post(BxDBConnectionParams session, List<string> headCodes, int employeeId, BxADONETTransaction transaction, Dictionary<string, object> userFields, int branchId) { throw new NotImplementedException(); }

        public List<int> GoodsIssues_Post(BxDBConnectionParams session, List<string> headCodes, int employeeId, BxADONETTransaction transaction, Dictionary<string, object> userFields, int branchId) { throw new NotImplementedException(); }

        public List<int> GoodsReceiptPOs_Post(BxDBConnectionParams session, List<string> headCodes, int employeeId, BxADONETTransaction transaction, bool freeGRPO, Dictionary<string, object> userFields, int branchId, bool calculatePrice) { throw new NotImplementedException(); }

        public List<int> IssueForProduction_PostForHeadCodes(BxDBConnectionParams session, List<string> headCodes, int employeeId, Dictionary<string, object> userFields, int branchId) { throw new NotImplementedException(); }

        public List<int> ReturnComponents_PostForHeadCodes(BxDBConnectionParams session, List<string> headCodes, int employeeId, int branchId) { throw new NotImplementedException(); }

        public List<int> ReceiptFromProductions_PostForHeadCodes(BxDBConnectionParams session, List<string> headCodes, int employeeId, Dictionary<string, object> userFields, int branchId) { throw new NotImplementedException(); }

        public List<int> SalesReturns_PostForHeadCodes(BxDBConnectionParams session, List<string> headCodes, int employeeId, Dictionary<string, object> userFields, int branchId) { throw new NotImplementedException(); }

        public List<int> CreditNotes_PostForHeadCodes(BxDBConnectionParams session, List<string> headCodes, int employeeId, int branchId) { throw new NotImplementedException(); }

        #endregion
    }

    /// <summary>
    /// The background work (picking strategies) of one company, run on its own thread. This
    /// stand-in has no strategy to run, so Run returns at once and the thread ends.
    /// </summary>
    public class StrategyWorkerClass
    {
        public StrategyWorkerClass(BxMobileLMSBusinessTransactions bll, BxDBConnectionParams session)
        {
        }

        public void Run()
        {
        }
    }
}
