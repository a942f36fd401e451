// Stand-in for the mobile product's service contract library (BXMobileLMSServices): the calls a
// host makes on the mobile service, the public calls of both partial files of BXMobileLMSBLL.
using System;
using System.Collections.Generic;
using BLServicesBaseInterfaces;
using BxServiceLib.Configuration;

namespace BXMobileLMSServices
{
    public interface ILMSServices
    {
        void SetDatabases(List<DatabaseEntry> dblist);

        bool CheckCompany(string company);

        string LicenseGetDebugInfo(string company);

        bool CheckFensanixScanLicense(string company, string employeeStr, string clientAddress, string clientDeviceId);

        List<Tuple<string, int, int>> GetLicenses(string company);

        BXMobileLMSData.Configuration GetConfiguration(BLRequestContext request);

        DateTime GetServerTime(BLRequestContext request);

        BXMobileLMSData.Employee GetEmployeeDetailsByPINCode(BLRequestContext request, string pinCode);

        BXMobileLMSData.BusinessPlace GetBusinessPlaceByID(BLRequestContext request, int bplId);

        List<BXMobileLMSData.BusinessPlace> GetBusinessPlacesForEmployeeID(BLRequestContext request, int employeeId);

        List<BXMobileLMSData.Printer> GetActivePrintersByEmployeeID(BLRequestContext request, int employeeId);

        bool TryLogin(BLRequestContext request, int employeeId, string password);

        object GetStartUpConfiguration(BLRequestContext request);

        bool IsConnectionAlive(BLRequestContext request);

        List<BXMobileLMSData.BinLocationStock> GetBinLocationStocks(BLRequestContext request, string warehouse, string binLocation,
            string itemCode, string batch, string serial, bool noMerge, bool sumQuantities, bool loadAllSerials,
            Dictionary<string, object> userFields, bool limitResults, int branchId);

        string GenerateSerialNumber(BLRequestContext request, int empId, string terminalId, BXMobileLMSData.Enums.VVDocumentType.VVDocumentTypeEnum docType, int baseDocEntry, int docLine, string itemCode);

        string GenerateDeliveryPackageNumber(BLRequestContext request, int empID, int docEntry);

        BXMobileLMSData.InventoryTransactionPricingParameters GetInventoryTransactionPricing(BLRequestContext request, int empID, string warehouseCode, string itemCode, bool isIssue);

        BXMobileLMSData.SerialNumberMaster GetSerialNumber(BLRequestContext request, string itemCode, string serialNumber);

        Dictionary<string, object> ConvertToDictFromNamedParameters(List<BXMobileLMSData.UserFieldNamedParameter> userFields);

        List<int> PostGoodsReceipts(BLRequestContext request, List<string> headCodes, int empId, Dictionary<string, object> userFields, int branchId);

        List<int> PostGoodsIssues(BLRequestContext request, List<string> headCodes, int empId, Dictionary<string, object> userFields, int branchId);

        List<int> PostGoodsReceiptPOs(BLRequestContext request, List<string> headCodes, int empId, bool freeGRPO, Dictionary<string, object> userFields, int branchId);

        List<int> PostIssueForProduction(BLRequestContext request, List<string> headCodes, int empId, Dictionary<string, object> userFields, int branchId);

        List<int> PostReturnComponents(BLRequestContext request, List<string> headCodes, int empId, int branchId);

        List<int> PostReceiptFromProduction(BLRequestContext request, List<string> headCodes, int empId, Dictionary<string, object> userFields, int branchId);

        List<int> PostSalesReturn(BLRequestContext request, List<string> headCodes, int empId, Dictionary<string, object> userFields, int branchId);

        List<int> PostCreditNote(BLRequestContext request, List<string> headCodes, int empId, int branchId);

        BXMobileLMSData.PickList GetPickList(BLRequestContext request, int absEntry);

        List<BXMobileLMSData.BinLocationStock> GetMobileTransactionsConvertedToStocks(BLRequestContext request, string headCode);

        List<BXMobileLMSData.BinLocationStockNormal> GetMobileTransactionsConvertedToNormalStocks(BLRequestContext request, int baseDocEntry, int baseLineNumber, int baseDocType, int docType);

        List<BXMobileLMSData.BinLocationStockSerial> GetMobileTransactionsConvertedToSerialStocks(BLRequestContext request, int baseDocEntry, int baseLineNumber, int baseDocType, int docType);

        List<BXMobileLMSData.BinLocationStockBatch> GetMobileTransactionsConvertedToBatchStocks(BLRequestContext request, int baseDocEntry, int baseLineNumber, int baseDocType, int docType);

        List<BXMobileLMSData.BinLocationStockNormal> GetMobileTransactionsConvertedToNormalStocks(BLRequestContext request, string lineCode);

        List<BXMobileLMSData.BinLocationStockSerial> GetMobileTransactionsConvertedToSerialStocks(BLRequestContext request, string lineCode);

        List<BXMobileLMSData.BinLocationStockBatch> GetMobileTransactionsConvertedToBatchStocks(BLRequestContext request, string lineCode);

        List<BXMobileLMSData.BinStockTransferNormal> GetMobileTransactionsConvertedToNormalTransfers(BLRequestContext request, int baseDocEntry, int baseLineNumber, int baseDocType, int docType);

        List<BXMobileLMSData.BinStockTransferBatch> GetMobileTransactionsConvertedToBatchTransfers(BLRequestContext request, int baseDocEntry, int baseLineNumber, int baseDocType, int docType);

        List<BXMobileLMSData.BinStockTransferSerial> GetMobileTransactionsConvertedToSerialTransfers(BLRequestContext request, int baseDocEntry, int baseLineNumber, int baseDocType, int docType);

        bool IsSerialPreparedToBeCreated(BLRequestContext request, string itemCode, string serialNumber);

        string GetHeadCodeForProductionOrder(BLRequestContext request, int baseDocEntry, BXMobileLMSData.Enums.VVDocumentType.VVDocumentTypeEnum docType, bool forByProducts);

        string GetHeadCodeForPurchaseOrder(BLRequestContext request, int baseDocEntry);

        string GetHeadCodeForAPReserveInvoice(BLRequestContext request, int baseDocEntry);

        string GetHeadCodeForSalesOrder(BLRequestContext request, int baseDocEntry, int docType, bool forSOBatchTransfer, bool forBatchDelivery);

        string GetHeadCodeForARReserveInvoice(BLRequestContext request, int baseDocEntry);

        string GetHeadCodeForSalesReturn(BLRequestContext request, int baseDocEntry);

        string GetHeadCodeForCreditNote(BLRequestContext request, int baseDocEntry);

        List<BXMobileLMSData.Delivery> GetMobileTransactionsConvertedToDeliveries(BLRequestContext request);

        List<BXMobileLMSData.DeliveryLine> GetMobileTransactionsConvertedToDeliveryLines(BLRequestContext request, string headCode);

        List<BXMobileLMSData.SalesOrder> GetMobileTransactionsConvertedToSalesOrders(BLRequestContext request);
    }
}
