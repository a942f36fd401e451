// Stand-in for the mobile product's business layer (BxMobileLMSBusinessLogicTransactions): the
// business transactions of one company and its strategy worker, over the company's tables in
// TxDataSets.CompanyDatabase: queries filter them by their arguments, posting turns heads into
// documents.
using System;
using System.Collections.Generic;
using System.Linq;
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
        private BxDBConnectionParams companySession;

        #region Sequence services and release

        public void InitializeSequenceServices(BxDBConnectionParams session, bool useAuditSequence)
        {
            sequenceService = new TxSequenceService(session.CompanyDB, useAuditSequence);
            companySession = session;
        }

        public TxSequenceService GetSequenceService()
        {
            if (sequenceService == null)
                throw new InvalidOperationException("Sequence services are not initialized.");
            return sequenceService;
        }

        /// <summary>Whether the company's release is 9.0 PL09 or later.</summary>
        public bool Is_SBO900_PL09 { get; private set; }

        /// <summary>Read from the release of the company the sequence services were initialized for.</summary>
        public void SetIs_SBO900_PL09()
        {
            Is_SBO900_PL09 = new Version(CompanyDatabase.Get(companySession).Release) >= new Version(9, 0, 9);
        }

        #endregion

        #region Company and configuration

        public AdministrationRow SBOAdministrationGet(BxDBConnectionParams session)
        {
            return CompanyDatabase.Copy(CompanyDatabase.Get(session).Administration);
        }

        public CompanyInfoRow GetSBOCompanyInfo(BxDBConnectionParams session)
        {
            return CompanyDatabase.Copy(CompanyDatabase.Get(session).CompanyInfo);
        }

        /// <summary>The stored value of the key, or the default when none is stored.</summary>
        public string GetConfigValue(BxDBConnectionParams session, string key, string defaultValue)
        {
            string value;
            return CompanyDatabase.Get(session).Config.TryGetValue(key, out value) ? value : defaultValue;
        }

        public int GetConfigValueInt(BxDBConnectionParams session, string key, int defaultValue)
        {
            return int.Parse(GetConfigValue(session, key, defaultValue.ToString()));
        }

        /// <summary>Y or N, as the configuration table keeps flags.</summary>
        public bool GetConfigValueBool(BxDBConnectionParams session, string key, bool defaultValue)
        {
            return GetConfigValue(session, key, defaultValue ? "Y" : "N") == "Y";
        }

        #endregion

        #region Employees, business places, printers

        /// <summary>Null for a PIN code no employee has.</summary>
        public EmployeesRow Employees_GetByPinCode(BxDBConnectionParams session, string pinCode)
        {
            return CompanyDatabase.Copy(CompanyDatabase.Get(session).Employees.FirstOrDefault(e => e.PinCode == pinCode));
        }

        public EmployeesRow Employees_GetByID(BxDBConnectionParams session, int employeeId)
        {
            return CompanyDatabase.Copy(Employee(session, employeeId));
        }

        public UserPreferencesDataTable Employees_GetUserPreferencesByEmployeeID(BxDBConnectionParams session, int employeeId)
        {
            var table = new UserPreferencesDataTable();
            table.AddRange(CompanyDatabase.Get(session).UserPreferences.Where(p => p.EmployeeID == employeeId).Select(CompanyDatabase.Copy));
            return table;
        }

        /// <summary>Employee 0 stands for the device settings.</summary>
        public bool Employees_GetDiagnosticModeEnabled(BxDBConnectionParams session, int employeeId)
        {
            return CompanyDatabase.Get(session).DiagnosticModeEmployeeIDs.Contains(employeeId);
        }

        public BusinessPlacesRow BusinessPlaces_GetByBPLId(BxDBConnectionParams session, int bplId)
        {
            return CompanyDatabase.Copy(CompanyDatabase.Get(session).BusinessPlaces.FirstOrDefault(b => b.BPLIdSBO == bplId)
                ?? throw new Exception("Unknown business place " + bplId));
        }

        public List<BusinessPlacesRow> BusinessPlaces_QueryForEmployeeID(BxDBConnectionParams session, int employeeId)
        {
            List<int> ids = Employee(session, employeeId).BusinessPlaceIds ?? new List<int>();
            return CompanyDatabase.Get(session).BusinessPlaces.Where(b => ids.Contains(b.BPLIdSBO)).Select(CompanyDatabase.Copy).ToList();
        }

        public bool BusinessPlaces_IsBranchMode(BxDBConnectionParams session)
        {
            return CompanyDatabase.Get(session).BranchMode;
        }

        public List<PrintersRow> Printers_QueryPrintersForEmployeeID(BxDBConnectionParams session, int employeeId, bool activeOnly)
        {
            return CompanyDatabase.Get(session).Printers
                .Where(p => (p.EmployeeIDs ?? new List<int>()).Contains(employeeId) && (p.Active || !activeOnly))
                .Select(CompanyDatabase.Copy).ToList();
        }

        private static EmployeesRow Employee(BxDBConnectionParams session, int employeeId)
        {
            return CompanyDatabase.Get(session).Employees.FirstOrDefault(e => e.EmployeeIDSBO == employeeId)
                ?? throw new Exception("Unknown employee " + employeeId);
        }

        #endregion

        #region Stocks, pricing, serial numbers, user queries

        public List<BinLocationStocksRow> BinLocationStocks_Normal_GetByWHBinLocItemCode(BxDBConnectionParams session, string warehouse, string binLocation, string itemCode, bool loadAll, bool forUpdate, int branchId)
        {
            return Stocks(CompanyDatabase.Get(session).NormalStocks, warehouse, binLocation, itemCode, loadAll, branchId).ToList();
        }

        public List<BinLocationStocksRow> BinLocationStocks_Batch_GetByWHBinLocItemCode(BxDBConnectionParams session, string warehouse, string binLocation, string itemCode, string batch, bool loadAll, bool forUpdate, int branchId)
        {
            return Stocks(CompanyDatabase.Get(session).BatchStocks, warehouse, binLocation, itemCode, loadAll, branchId)
                .Where(s => string.IsNullOrEmpty(batch) || s.BatchNumber == batch).ToList();
        }

        public List<BinLocationStocksRow> BinLocationStocks_Serial_GetByWHBinLocItemCode(BxDBConnectionParams session, string warehouse, string binLocation, string itemCode, string serial, bool loadAllSerials, bool forUpdate, int branchId)
        {
            return Stocks(CompanyDatabase.Get(session).SerialStocks, warehouse, binLocation, itemCode, loadAllSerials, branchId)
                .Where(s => string.IsNullOrEmpty(serial) || s.SerialNumber == serial).ToList();
        }

        /// <summary>The serials of one warehouse, bin and item summed into one row without a serial number.</summary>
        public List<BinLocationStocksRow> BinLocationStocks_Serial_GetSumByWHBinLocItemCode(BxDBConnectionParams session, string warehouse, string binLocation, string itemCode, string serial, bool loadAllSerials, bool forUpdate, int branchId)
        {
            return BinLocationStocks_Serial_GetByWHBinLocItemCode(session, warehouse, binLocation, itemCode, serial, loadAllSerials, forUpdate, branchId)
                .GroupBy(s => new { s.WarehouseCode, s.BinLocationCode, s.ItemCode })
                .Select(g =>
                {
                    BinLocationStocksRow sum = g.First();
                    sum.SerialNumber = null;
                    sum.OnHandQuantity = g.Sum(s => s.OnHandQuantity);
                    return sum;
                }).ToList();
        }

        /// <summary>An empty filter or branch 0 takes all; without loadAll only stock on hand.</summary>
        private static IEnumerable<BinLocationStocksRow> Stocks(List<BinLocationStocksRow> rows, string warehouse, string binLocation, string itemCode, bool loadAll, int branchId)
        {
            return rows.Where(s => (string.IsNullOrEmpty(warehouse) || s.WarehouseCode == warehouse)
                    && (string.IsNullOrEmpty(binLocation) || s.BinLocationCode == binLocation)
                    && (string.IsNullOrEmpty(itemCode) || s.ItemCode == itemCode)
                    && (branchId <= 0 || s.BranchId == branchId)
                    && (loadAll || s.OnHandQuantity > 0))
                .Select(CompanyDatabase.Copy);
        }

        public InventoryTransactionPricingRow UserQueries_GetInventoryTransactionPricing(BxDBConnectionParams session, int employeeId, string warehouseCode, string itemCode, bool isIssue)
        {
            return CompanyDatabase.Copy(CompanyDatabase.Get(session).Pricing.FirstOrDefault(p => p.WarehouseCode == warehouseCode && p.ItemCode == itemCode && p.IsIssue == isIssue)
                ?? throw new Exception(string.Format("No pricing for item {0} in warehouse {1}", itemCode, warehouseCode)));
        }

        public SerialNumbersRow SerialNumbers_GetByItemCodeAndSerialNumber(BxDBConnectionParams session, string itemCode, string serialNumber)
        {
            return CompanyDatabase.Copy(CompanyDatabase.Get(session).SerialNumbers.FirstOrDefault(s => s.ItemCodeSBO == itemCode && s.SerialNumberSBO == serialNumber)
                ?? throw new Exception(string.Format("Unknown serial number {0} of item {1}", serialNumber, itemCode)));
        }

        /// <summary>The item code and the company's next serial counter.</summary>
        public string UserQueries_GetNewSerialNumber(BxDBConnectionParams session, int employeeId, string terminalId, int docType, int baseDocEntry, int docLine, string itemCode)
        {
            CompanyDatabase db = CompanyDatabase.Get(session);
            lock (db)
                return itemCode + "-" + (db.NextSerialNumber++).ToString("D6");
        }

        /// <summary>The document and the company's next package counter.</summary>
        public string UserQueries_GetNewDeliveryPackageNumber(BxDBConnectionParams session, int employeeId, int docEntry)
        {
            CompanyDatabase db = CompanyDatabase.Get(session);
            lock (db)
                return docEntry + "-" + (db.NextPackageNumber++).ToString("D4");
        }

        #endregion

        #region Documents

        public PickListsRow PickLists_GetByAbsEntry(BxDBConnectionParams session, int absEntry)
        {
            return CompanyDatabase.Copy(CompanyDatabase.Get(session).PickLists.FirstOrDefault(p => p.AbsoluteEntrySBO == absEntry)
                ?? throw new Exception("Unknown pick list " + absEntry));
        }

        public Dictionary<int, int> StockTransferRequestsLines_GetLineCountForRequests(BxDBConnectionParams session, List<int> docEntries, bool openOnly)
        {
            return CompanyDatabase.Get(session).StockTransferRequestLines
                .Where(l => docEntries.Contains(l.DocEntrySBO) && (!openOnly || l.LineStatusSBO == VVDocumentLineStatusEnum.Open))
                .GroupBy(l => l.DocEntrySBO).ToDictionary(g => g.Key, g => g.Count());
        }

        public Dictionary<int, int> DocumentDraftLines_GetLineCountForDrafts(BxDBConnectionParams session, List<int> docEntries, bool openOnly)
        {
            return CompanyDatabase.Get(session).DraftLines
                .Where(l => docEntries.Contains(l.DocEntrySBO) && (!openOnly || l.LineStatusSBO == VVDocumentLineStatusEnum.Open))
                .GroupBy(l => l.DocEntrySBO).ToDictionary(g => g.Key, g => g.Count());
        }

        /// <summary>A line without a unit factor counts in inventory units: 1.</summary>
        public decimal NumPerMsr_GetForDocLine(BxDBConnectionParams session, int docEntry, int lineNumber, int docType)
        {
            UnitFactorRow factor = CompanyDatabase.Get(session).UnitFactors.FirstOrDefault(f => f.DocEntry == docEntry && f.LineNumber == lineNumber && f.DocType == docType);
            return factor == null ? 1 : factor.Factor;
        }

        #endregion

        #region Mobile transactions

        public List<MobileTransactionEntryRow> MobileTransactionEntries_GetForDocHead(BxDBConnectionParams session, string headCode)
        {
            return CompanyDatabase.Get(session).Entries.Where(e => e.HeadCode == headCode).Select(CompanyDatabase.Copy).ToList();
        }

        /// <summary>The entries of the lines on the base document line under heads of the document
        /// types; batch entries, serial entries, or with neither flag those with neither.</summary>
        public List<MobileTransactionEntryRow> MobileTransactionEntries_GetForDocLine(BxDBConnectionParams session, int baseDocEntry, int baseLineNumber, int baseDocType, int docType, bool batches, bool serials, bool openOnly)
        {
            CompanyDatabase db = CompanyDatabase.Get(session);
            var heads = Heads(db, openOnly).Where(h => h.BaseDocType == baseDocType && h.DocType == docType).Select(h => h.Code).ToList();
            var lines = db.Lines.Where(l => heads.Contains(l.HeadCode) && l.BaseDocEntry == baseDocEntry && l.BaseLineNumber == baseLineNumber).Select(l => l.Code).ToList();
            return db.Entries
                .Where(e => lines.Contains(e.LineCode)
                    && !string.IsNullOrEmpty(e.BatchNumber) == batches && !string.IsNullOrEmpty(e.SerialNumber) == serials)
                .Select(CompanyDatabase.Copy).ToList();
        }

        public List<MobileTransactionEntryRow> MobileTransactionEntries_GetForDocLine(BxDBConnectionParams session, string lineCode, bool openOnly)
        {
            CompanyDatabase db = CompanyDatabase.Get(session);
            var heads = Heads(db, openOnly).Select(h => h.Code).ToList();
            return db.Entries.Where(e => e.LineCode == lineCode && heads.Contains(e.HeadCode)).Select(CompanyDatabase.Copy).ToList();
        }

        public bool MobileTransactionEntries_IsSerialPrepared(BxDBConnectionParams session, string itemCode, string serialNumber)
        {
            CompanyDatabase db = CompanyDatabase.Get(session);
            var heads = Heads(db, true).Select(h => h.Code).ToList();
            return db.Entries.Any(e => e.ItemCode == itemCode && e.SerialNumber == serialNumber && heads.Contains(e.HeadCode));
        }

        public List<MobileTransactionHeadRow> MobileTransactionHeads_QueryForHeadCodes(BxDBConnectionParams session, List<string> headCodes, bool openOnly, bool forUpdate, bool withLines)
        {
            return Heads(CompanyDatabase.Get(session), openOnly).Where(h => headCodes.Contains(h.Code)).Select(CompanyDatabase.Copy).ToList();
        }

        public List<MobileTransactionHeadRow> MobileTransactionHeads_GetAllHeadsForDelivery(BxDBConnectionParams session)
        {
            return HeadsOfType(session, VVDocumentTypeEnum.Delivery);
        }

        public List<MobileTransactionHeadRow> MobileTransactionHeads_GetAllHeadsForSalesOrder(BxDBConnectionParams session)
        {
            return HeadsOfType(session, VVDocumentTypeEnum.SalesOrder);
        }

        public List<MobileTransactionLineRow> MobileTransactionLines_QueryForHeadCodes(BxDBConnectionParams session, List<string> headCodes, bool openOnly, bool withEntries)
        {
            CompanyDatabase db = CompanyDatabase.Get(session);
            var heads = Heads(db, openOnly).Select(h => h.Code).Where(headCodes.Contains).ToList();
            return db.Lines.Where(l => heads.Contains(l.HeadCode)).Select(CompanyDatabase.Copy).ToList();
        }

        public string MobileTransactionHead_GetHeadCodeForProductionOrder(BxDBConnectionParams session, int baseDocEntry, int docType, bool create, bool forUpdate, bool forByProducts)
        {
            return HeadCode(session, VVDocumentTypeEnum.ProductionOrder, baseDocEntry, docType, forByProducts ? "ByProducts" : null);
        }

        public string MobileTransactionHead_GetHeadCodeForPurchaseOrder(BxDBConnectionParams session, int baseDocEntry, bool create, bool forUpdate)
        {
            return HeadCode(session, VVDocumentTypeEnum.PurchaseOrder, baseDocEntry, null, null);
        }

        public string MobileTransactionHead_GetHeadCodeForAPReserveInvoice(BxDBConnectionParams session, int baseDocEntry, bool create, bool forUpdate)
        {
            return HeadCode(session, VVDocumentTypeEnum.APReserveInvoice, baseDocEntry, null, null);
        }

        public string MobileTransactionHead_GetHeadCodeForSalesOrder(BxDBConnectionParams session, int baseDocEntry, int docType, bool create, bool forUpdate, bool forSOBatchTransfer, bool forBatchDelivery)
        {
            return HeadCode(session, VVDocumentTypeEnum.SalesOrder, baseDocEntry, docType, forSOBatchTransfer ? "BatchTransfer" : forBatchDelivery ? "BatchDelivery" : null);
        }

        public string MobileTransactionHead_GetHeadCodeForARReserveInvoice(BxDBConnectionParams session, int baseDocEntry, bool create, bool forUpdate)
        {
            return HeadCode(session, VVDocumentTypeEnum.ARReserveInvoice, baseDocEntry, null, null);
        }

        public string MobileTransactionHead_GetHeadCodeForSalesReturn(BxDBConnectionParams session, int baseDocEntry, bool create, bool forUpdate)
        {
            return HeadCode(session, VVDocumentTypeEnum.SalesReturn, baseDocEntry, null, null);
        }

        public string MobileTransactionHead_GetHeadCodeForCreditNote(BxDBConnectionParams session, int baseDocEntry, bool create, bool forUpdate)
        {
            return HeadCode(session, VVDocumentTypeEnum.CreditNote, baseDocEntry, null, null);
        }

        private static IEnumerable<MobileTransactionHeadRow> Heads(CompanyDatabase db, bool openOnly)
        {
            return db.Heads.Where(h => !openOnly || h.PostedDocEntry == 0);
        }

        private static List<MobileTransactionHeadRow> HeadsOfType(BxDBConnectionParams session, VVDocumentTypeEnum docType)
        {
            return Heads(CompanyDatabase.Get(session), true).Where(h => h.DocType == (int)docType).Select(CompanyDatabase.Copy).ToList();
        }

        /// <summary>The open head on the base document (of the document type and purpose, where given).</summary>
        private static string HeadCode(BxDBConnectionParams session, VVDocumentTypeEnum baseDocType, int baseDocEntry, int? docType, string purpose)
        {
            MobileTransactionHeadRow head = Heads(CompanyDatabase.Get(session), true).FirstOrDefault(h => h.BaseDocType == (int)baseDocType && h.BaseDocEntry == baseDocEntry
                && (docType == null || h.DocType == docType) && (h.Purpose ?? string.Empty) == (purpose ?? string.Empty));
            return head?.Code ?? throw new Exception(string.Format("No open head for {0} {1}", baseDocType, baseDocEntry));
        }

        #endregion

        #region Posting

        public List<int> GoodsReceipts_Post(BxDBConnectionParams session, List<string> headCodes, int employeeId, BxADONETTransaction transaction, Dictionary<string, object> userFields, int branchId)
        {
            return Post(session, headCodes, false);
        }

        public List<int> GoodsIssues_Post(BxDBConnectionParams session, List<string> headCodes, int employeeId, BxADONETTransaction transaction, Dictionary<string, object> userFields, int branchId)
        {
            return Post(session, headCodes, false);
        }

        public List<int> GoodsReceiptPOs_Post(BxDBConnectionParams session, List<string> headCodes, int employeeId, BxADONETTransaction transaction, bool freeGRPO, Dictionary<string, object> userFields, int branchId, bool calculatePrice)
        {
            return Post(session, headCodes, calculatePrice);
        }

        public List<int> IssueForProduction_PostForHeadCodes(BxDBConnectionParams session, List<string> headCodes, int employeeId, Dictionary<string, object> userFields, int branchId)
        {
            return Post(session, headCodes, false);
        }

        public List<int> ReturnComponents_PostForHeadCodes(BxDBConnectionParams session, List<string> headCodes, int employeeId, int branchId)
        {
            return Post(session, headCodes, false);
        }

        public List<int> ReceiptFromProductions_PostForHeadCodes(BxDBConnectionParams session, List<string> headCodes, int employeeId, Dictionary<string, object> userFields, int branchId)
        {
            return Post(session, headCodes, false);
        }

        public List<int> SalesReturns_PostForHeadCodes(BxDBConnectionParams session, List<string> headCodes, int employeeId, Dictionary<string, object> userFields, int branchId)
        {
            return Post(session, headCodes, false);
        }

        public List<int> CreditNotes_PostForHeadCodes(BxDBConnectionParams session, List<string> headCodes, int employeeId, int branchId)
        {
            return Post(session, headCodes, false);
        }

        /// <summary>Each open head becomes a new document with the company's next number; an
        /// unknown or posted head throws before any is posted.</summary>
        private static List<int> Post(BxDBConnectionParams session, List<string> headCodes, bool calculatePrice)
        {
            CompanyDatabase db = CompanyDatabase.Get(session);
            lock (db)
            {
                List<MobileTransactionHeadRow> heads = headCodes.Select(code => Heads(db, true).FirstOrDefault(h => h.Code == code)
                    ?? throw new Exception("Unknown or posted head " + code)).ToList();
                foreach (MobileTransactionHeadRow head in heads)
                {
                    head.PostedDocEntry = db.NextDocEntry++;
                    head.PricesCalculated = calculatePrice;
                }
                return heads.Select(h => h.PostedDocEntry).ToList();
            }
        }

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
