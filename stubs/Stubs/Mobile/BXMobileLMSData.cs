// Stand-in for the mobile product's client data library (BXMobileLMSData): the types the service
// hands to and takes from the scanners, with the members the project's code sets or reads.
using System;
using System.Collections.Generic;
using System.Linq;
using BXMobileLMSData.Enums;

namespace BXMobileLMSData
{
    public class Configuration
    {
        public DateTime ServerTime { get; set; }
        public int DecimalPlacesQuantities { get; set; }
        public VVQuantityPreFillType.VVQuantityPreFillTypeEnum PrefillQtyForGoodsReceiptPO { get; set; }
        public VVQuantityPreFillType.VVQuantityPreFillTypeEnum PrefillQtyForTransferRequest { get; set; }
        public VVQuantityPreFillType.VVQuantityPreFillTypeEnum PrefillQtyForIssueForProduction { get; set; }
        public VVQuantityPreFillType.VVQuantityPreFillTypeEnum PrefillQtyForPicking { get; set; }
        public VVQuantityPreFillType.VVQuantityPreFillTypeEnum PrefillQtyForReceiptFromProduction { get; set; }
        public VVQuantityPreFillType.VVQuantityPreFillTypeEnum PrefillQtyForReturnComponents { get; set; }
        public int MaxNumberOfDocumentsToDisplay { get; set; }
        public bool DontCloseScreensWithCompletedQty { get; set; }
        public bool DontCloseScreenAfterPickingDelivery { get; set; }
        public bool AllowIssuingMoreItemsForProductionThanPlanned { get; set; }
        public bool PrefillUniqueBatchesForIssues { get; set; }
        public bool PrefillUniqueBatchesForStockCounting { get; set; }
        public bool MultiItemStockTransfersEnabled { get; set; }
        public bool StickyDestinationLocationForTransfers { get; set; }
        public bool PostQuantityWhenScanningBarCode { get; set; }
        public bool PickingForceAllocatedBins { get; set; }
        public bool PickingForceAllocatedBatches { get; set; }
        public bool PickingForceAllocatedSerials { get; set; }
        public bool PickingRealTime { get; set; }
        public bool PickingAllowAllocationChange { get; set; }
        public bool StreamlinedPickingEnabled { get; set; }
        public bool SpeedPickingEnabled { get; set; }
        public bool SequentialPickingEnabled { get; set; }
        public bool SalesOrderScanItemCode { get; set; }
        public bool PickingScanItemCode { get; set; }
        public bool KeepFocusOnPreparedLine { get; set; }
        public bool AllowSelectingFindStocksLocation { get; set; }
        public bool AllowSelectingFindStocksBatch { get; set; }
        public bool SalesReturnDocLocationMustBeTheSame { get; set; }
        public bool CreditNoteDocLocationMustBeTheSame { get; set; }
        public bool DisplayAllSheetBinsForQuickCounting { get; set; }
        public bool GuidedQuickCounting { get; set; }
        public bool RestrictedZoneHandlingInQuickCounting { get; set; }
        public bool InventoryCountingAutoBookUnit { get; set; }
        public bool UseButtonsOnMainMenu { get; set; }
        public bool CompletedInventoryTransferRequestLinesLast { get; set; }
        public bool ShowStockCountingDataOnScanners { get; set; }
        public string BarCodePrefix { get; set; }
        public string BarCodeSuffix { get; set; }
        public string GS1128Separator { get; set; }
        public VVCodeIDType.VVCodeIDTypeEnum CodeIDType { get; set; }
        public bool DetailedMobileLog { get; set; }
        public int TimeoutInterval { get; set; }
        public bool PickListReleaseOnTimeout { get; set; }
        public bool PickListLinesQuickRefreshMode { get; set; }
        public bool GoodsReceiptPOQuickRefreshMode { get; set; }
        public bool OptimizedSerialHandling { get; set; }
        public int MessageTimeout { get; set; }
        public bool DiagnosticLogEnableDevice { get; set; }
        public bool AllowDifferentTargetBinLocationThanSTDraft { get; set; }
    }

    public class Employee
    {
        public int EmployeeID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PINCode { get; set; }
        public Dictionary<string, string> UserPreferences { get; set; }
        public bool DiagnosticLoggingEnable { get; set; }
    }

    public class BusinessPlace
    {
        public int BPLId { get; set; }
        public string BPLName { get; set; }
    }

    public class Printer
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    /// <summary>The quantity of one item in one bin of one warehouse.</summary>
    public class BinLocationStock
    {
        public string WarehouseCode { get; set; }
        public string BinLocationCode { get; set; }
        public int BinInternalNumber { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public decimal Quantity { get; set; }

        /// <summary>One line per warehouse, bin and item, in first-seen order, with the summed quantity.</summary>
        internal static List<BinLocationStock> Merge(IEnumerable<BinLocationStock> stocks)
        {
            return stocks
                .GroupBy(s => new { s.WarehouseCode, s.BinLocationCode, s.ItemCode })
                .Select(g => new BinLocationStock
                {
                    WarehouseCode = g.Key.WarehouseCode,
                    BinLocationCode = g.Key.BinLocationCode,
                    BinInternalNumber = g.First().BinInternalNumber,
                    ItemCode = g.Key.ItemCode,
                    ItemName = g.First().ItemName,
                    Quantity = g.Sum(s => s.Quantity)
                })
                .ToList();
        }
    }

    public class BinLocationStockNormal : BinLocationStock
    {
        public static List<BinLocationStock> ToBinLocationStocks(List<BinLocationStockNormal> stocks)
        {
            return Merge(stocks);
        }
    }

    public class BinLocationStockBatch : BinLocationStock
    {
        public string BatchNumber { get; set; }

        public static List<BinLocationStock> ToBinLocationStocks(List<BinLocationStockBatch> stocks)
        {
            return Merge(stocks);
        }
    }

    public class BinLocationStockSerial : BinLocationStock
    {
        public string SerialNumber { get; set; }

        public static List<BinLocationStock> ToBinLocationStocks(List<BinLocationStockSerial> stocks)
        {
            return Merge(stocks);
        }
    }

    /// <summary>A quantity moved from one bin and warehouse to another.</summary>
    public class BinStockTransferNormal
    {
        public string HeadCode { get; set; }
        public string ItemCode { get; set; }
        public string FromWarehouseCode { get; set; }
        public string FromBinCode { get; set; }
        public int FromBinInternalNumber { get; set; }
        public string ToWarehouseCode { get; set; }
        public string ToBinCode { get; set; }
        public int ToBinInternalNumber { get; set; }
        public decimal Quantity { get; set; }
    }

    public class BinStockTransferBatch : BinStockTransferNormal
    {
        public string BatchNumber { get; set; }
    }

    public class BinStockTransferSerial : BinStockTransferNormal
    {
        public string SerialNumber { get; set; }
    }

    public class InventoryTransactionPricingParameters
    {
        public string AccountCode { get; set; }
        public string Currency { get; set; }
        public string DistributionRuleCode { get; set; }
        public int PriceListNumber { get; set; }
        public decimal UnitPrice { get; set; }
    }

    public class SerialNumberMaster
    {
        public string ItemCode { get; set; }
        public string SerialNumber { get; set; }
        public int SystemNumber { get; set; }
        public string Attribute1 { get; set; }
        public string Attribute2 { get; set; }
        public string Details { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public DateTime? ManufacturingDate { get; set; }
    }

    public class UserFieldNamedParameter
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
    }

    public class PickList
    {
        public int AbsEntry { get; set; }
        public string Name { get; set; }
        public DateTime PickDate { get; set; }
        public string Remarks { get; set; }
        public List<PickListLineSerBatBin> Lines { get; set; }
    }

    public class PickListLineSerBatBin
    {
        public int AbsEntry { get; set; }
        public bool AllowNegativeEntry { get; set; }
        public string AlternativeSortCode { get; set; }
        public string BatchNumber { get; set; }
        public int BinInternalNumber { get; set; }
        public string BinCode { get; set; }
        public bool IsDummy { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public int LineNumber { get; set; }
        public VVPickListBinManagementMethod.VVPickListBinManagementMethodEnum ManagementMethod { get; set; }
        public decimal PlannedQuantity { get; set; }
        public decimal PickedQuantity { get; set; }
        public int PK2LineNum { get; set; }
        public decimal ReleasedQuantity { get; set; }
        public int SerialBatchSysNumber { get; set; }
        public string SerialNumber { get; set; }
        public string UoM { get; set; }
        public int VisualOrder { get; set; }
        public string WarehouseCode { get; set; }
        public VVPickStatus.VVPickStatusEnum Status { get; set; }
    }

    public class StockTransfer
    {
        public bool Cancelled { get; set; }
        public string CardCode { get; set; }
        public string Comments { get; set; }
        public DateTime DocDate { get; set; }
        public int DocEntry { get; set; }
        public int DocNum { get; set; }
        public VVDocumentStatus.VVDocumentStatusEnum DocStatus { get; set; }
        public DateTime DueDate { get; set; }
        public int LineCountOpen { get; set; }
        public bool Pending { get; set; }
    }

    public class StockTransferLine
    {
        public int DocEntry { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public bool ManageBatchNumbers { get; set; }
        public bool ManageSerialNumbers { get; set; }
        public decimal ItemsPerUnit { get; set; }
        public int LineNumber { get; set; }
        public decimal OpenQuantity { get; set; }
        public decimal Quantity { get; set; }
        public decimal PendingQuantity { get; set; }
        public VVDocumentLineStatus.VVDocumentLineStatusEnum Status { get; set; }
        public string UoM { get; set; }
        public int UoMEntry { get; set; }
        public int VisualOrder { get; set; }
        public string WarehouseCodeFrom { get; set; }
        public string WarehouseCodeTo { get; set; }
        public Item Item { get; set; }
    }

    public class DocumentDraft
    {
        public bool Canceled { get; set; }
        public string CardCode { get; set; }
        public string Comments { get; set; }
        public DateTime DocDate { get; set; }
        public int DocEntry { get; set; }
        public int DocNum { get; set; }
        public VVDocumentStatus.VVDocumentStatusEnum DocStatus { get; set; }
        public DateTime DueDate { get; set; }
        public string FromWarehouse { get; set; }
        public int LineCountOpen { get; set; }
        public bool Pending { get; set; }
        public string ToWarehouse { get; set; }
        public VVInventoryTransferType.VVInventoryTransferTypeEnum TransferType { get; set; }
    }

    public class DocumentDraftLine
    {
        public int DocEntry { get; set; }
        public string FromWarehouseCode { get; set; }
        public string ItemCode { get; set; }
        public decimal ItemsPerUnit { get; set; }
        public decimal ItemsPerUnitIfBaseUnit { get; set; }
        public int LineNumber { get; set; }
        public VVDocumentLineStatus.VVDocumentLineStatusEnum LineStatus { get; set; }
        public decimal PendingQuantity { get; set; }
        public decimal Quantity { get; set; }
        public decimal RemainingOpenQuantity { get; set; }
        public string Unit { get; set; }
        public string UoM { get; set; }
        public string UoMCodeIfBaseUnit { get; set; }
        public int UoMEntry { get; set; }
        public int VisualOrder { get; set; }
        public string WarehouseCode { get; set; }
        public Item Item { get; set; }
    }

    public class Item
    {
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public bool ManageBatchNumbers { get; set; }
        public bool ManageSerialNumbers { get; set; }
        public List<BarCode> BarCodes { get; set; }
        public UoM InventoryUoM { get; set; }
    }

    public class BarCode
    {
    }

    public class UoM
    {
        public int AbsEntry { get; set; }
    }

    public class BusinessPartner
    {
        public string CardCode { get; set; }
        public string CardName { get; set; }
        public VVCardTypes.VVCardTypesEnum CardType { get; set; }
        public bool Inactive { get; set; }
    }

    public class MobileTransactionParameters
    {
        public string AccountCode { get; set; }
        public int BaseDocEntry { get; set; }
        public int BaseDocLine { get; set; }
        public VVDocumentType.VVDocumentTypeEnum BaseDocType { get; set; }
        public string BaseDocCardCode { get; set; }
        public string BatchNum { get; set; }
        public string BinCode { get; set; }
        public int BinInternalNumber { get; set; }
        public string BusinessLogicUnitID { get; set; }
        public string CardCode { get; set; }
        public bool CloseSourceLine { get; set; }
        public string Currency { get; set; }
        public string DistributionRuleCode { get; set; }
        public int DocEntry { get; set; }
        public int DocLine { get; set; }
        public VVDocumentType.VVDocumentTypeEnum DocType { get; set; }
        public int EmployeeID { get; set; }
        public DateTime? BatchExpiryDate { get; set; }
        public string BatchAttribute1 { get; set; }
        public string BatchAttribute2 { get; set; }
        public string BatchDetails { get; set; }
        public string ExternalDocumentNumber { get; set; }
        public string HeadCode { get; set; }
        public bool IsRejected { get; set; }
        public string ItemCode { get; set; }
        public string OriginatorSystem { get; set; }
        public DateTime PostingDate { get; set; }
        public DateTime? BatchManufacturingDate { get; set; }
        public int PriceListNumber { get; set; }
        public decimal Quantity { get; set; }
        public string Ref2 { get; set; }
        public string Remarks { get; set; }
        public List<string> SerialNumbers { get; set; }
        public string SerialAttribute1 { get; set; }
        public string SerialAttribute2 { get; set; }
        public string SerialDetails { get; set; }
        public string ToBinCode { get; set; }
        public int ToBinInternalNumber { get; set; }
        public string ToWarehouseCode { get; set; }
        public decimal UnitPrice { get; set; }
        public string WarehouseCode { get; set; }
        public int UoMAbsEntry { get; set; }
        public string UoMCode { get; set; }
        public decimal ItemsPerUnit { get; set; }
        public bool IsDraft { get; set; }
        public bool IsSimpleAddMode { get; set; }
        public DateTime? SerialManufacturingDate { get; set; }
        public DateTime? SerialExpiryDate { get; set; }
        public bool IsReceiptByProducts { get; set; }
        public string Location { get; set; }
        public DateTime DocDate { get; set; }
    }

    public class MobilePickingParameters
    {
        public string BatchNumber { get; set; }
        public string BinCode { get; set; }
        public int BinInternalNumber { get; set; }
        public bool IsSynchronized { get; set; }
        public bool IsFailed { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public decimal ItemsPerUnit { get; set; }
        public bool ManageBatchNumbers { get; set; }
        public bool ManageSerialNumbers { get; set; }
        public string PackageId { get; set; }
        public decimal PickedQuantity { get; set; }
        public int PickListAbsEntry { get; set; }
        public int PickListLineNumber { get; set; }
        public string RecBatchNumber { get; set; }
        public string RecBinCode { get; set; }
        public int RecBinInternalNumber { get; set; }
        public string RecSerialNumber { get; set; }
        public int SalesOrderDocEntry { get; set; }
        public int SalesOrderLineNumber { get; set; }
        public string SerialNumber { get; set; }
        public int SystemSerialNumber { get; set; }
        public string WarehouseCode { get; set; }
    }

    public class DetailedMobileLogData
    {
        public string Action { get; set; }
        public int BaseDocEntry { get; set; }
        public int BaseDocLine { get; set; }
        public int BaseDocNum { get; set; }
        public VVDocumentType.VVDocumentTypeEnum BaseDocType { get; set; }
        public string BatchSerial { get; set; }
        public string BinCode { get; set; }
        public string BinCodeTo { get; set; }
        public int CreatedDocEntry { get; set; }
        public VVDocumentType.VVDocumentTypeEnum CreatedDocType { get; set; }
        public DateTime Date { get; set; }
        public int DocEntry { get; set; }
        public int DocLine { get; set; }
        public int DocNum { get; set; }
        public VVDocumentType.VVDocumentTypeEnum DocType { get; set; }
        public int EmployeeID { get; set; }
        public string ItemCode { get; set; }
        public bool ManageBatchNumbers { get; set; }
        public bool ManageSerialNumbers { get; set; }
        public string Module { get; set; }
        public decimal Quantity { get; set; }
        public int Second { get; set; }
        public DateTime Time { get; set; }
        public string WarehouseCode { get; set; }
        public string WarehouseCodeTo { get; set; }
    }

    public class InventoryCountingParameters
    {
        public string BatchNumber { get; set; }
        public string BinCode { get; set; }
        public int BinInternalNumber { get; set; }
        public int DocEntry { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public DateTime? ProductionDate { get; set; }
        public string BatchAttribute1 { get; set; }
        public string BatchAttribute2 { get; set; }
        public string BatchDetails { get; set; }
        public bool IsAdd { get; set; }
        public bool IsQuickCounting { get; set; }
        public int UserID { get; set; }
        public decimal CountedQuantity { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public string Location { get; set; }
        public string SerialNumber { get; set; }
        public string SerialAttribute1 { get; set; }
        public string SerialAttribute2 { get; set; }
        public string SerialDetails { get; set; }
        public DateTime? SerialExpiryDate { get; set; }
        public DateTime? SerialManufacturingDate { get; set; }
        public int UoMGroup { get; set; }
        public string UoM { get; set; }
        public string WarehouseCode { get; set; }
    }

    /// <summary>A delivery being prepared on the scanners: its mobile transaction head.</summary>
    public class Delivery
    {
        public string HeadCode { get; set; }
        public int BaseDocEntry { get; set; }
        public int BaseDocNum { get; set; }
        public string CardCode { get; set; }
        public string CardName { get; set; }
        public DateTime DocDate { get; set; }
        public int LineCount { get; set; }
    }

    public class DeliveryLine
    {
        public string HeadCode { get; set; }
        public string LineCode { get; set; }
        public int BaseDocEntry { get; set; }
        public int BaseLineNumber { get; set; }
        public string ItemCode { get; set; }
        public decimal Quantity { get; set; }
        public string UoMCode { get; set; }
        public string WarehouseCode { get; set; }
        public List<BinLocationStock> Stocks { get; set; }
    }

    /// <summary>A sales order being prepared on the scanners: its mobile transaction head.</summary>
    public class SalesOrder
    {
        public string HeadCode { get; set; }
        public int BaseDocEntry { get; set; }
        public int BaseDocNum { get; set; }
        public string CardCode { get; set; }
        public string CardName { get; set; }
        public DateTime DocDate { get; set; }
        public int LineCount { get; set; }
    }
}
