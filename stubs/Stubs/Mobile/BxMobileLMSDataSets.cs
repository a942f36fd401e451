// Stand-in for the mobile product's dataset library (BxMobileLMSDataSets): the rows, tables and
// enums of BxMobileLMSDataSet as plain classes. A row is settable properties; a table is the list
// of its rows with the New…, Add… and FindBy… members called. Enum names and codes match the
// client's enums (BXMobileLMSData.Enums) where values cross between them.
using System;
using System.Collections.Generic;
using System.Linq;
using BxLibCore;
using BxStubs.Mobile;

namespace BxMobileLMSDataSets
{
    /// <summary>
    /// Plain classes mirror the dataset's rows, tables and enums. Each row is settable properties
    /// with no schema, constraints or change tracking, and each table is a List of its rows. The
    /// New… members on the dataset and tables only construct empty objects; the only Add… members
    /// are AddMobilePickingDataRow and AddMobileLogRow, and the counting table has no Add… member.
    /// FindByItemCode scans the list and returns the first exact match, or null. Me is a single
    /// static instance shared by every caller. The VV… helpers give an enum value's name or int,
    /// and VVDocumentType maps a code back through EnumCodes.FromCode.
    /// </summary>
    public class BxMobileLMSDataSet
    {
        public static BxMobileLMSDataSet Me { get; } = new BxMobileLMSDataSet();

        public MobilePickingDataDataTable NewMobilePickingDataDataTable()
        {
            return new MobilePickingDataDataTable();
        }

        public MobileLogDataTable NewMobileLogDataTable()
        {
            return new MobileLogDataTable();
        }

        public MobileInventoryCountingDataTable NewMobileInventoryCountingDataTable()
        {
            return new MobileInventoryCountingDataTable();
        }

        #region Enums

        public enum VVItemManagementMethodEnum
        {
            None = 0,
            Batch = 1,
            Serial = 2
        }

        public static class VVItemManagementMethod
        {
            public static int ToInt(VVItemManagementMethodEnum value)
            {
                return (int)value;
            }
        }

        public enum VVDocumentStatusEnum
        {
            Open = 0,
            Closed = 1
        }

        public static class VVDocumentStatus
        {
            public static string ToString(VVDocumentStatusEnum value)
            {
                return value.ToString();
            }
        }

        public enum VVDocumentLineStatusEnum
        {
            Open = 0,
            Closed = 1
        }

        public static class VVDocumentLineStatus
        {
            public static string ToString(VVDocumentLineStatusEnum value)
            {
                return value.ToString();
            }
        }

        public enum VVInventoryTransferTypeEnum
        {
            InventoryTransfer = 0,
            InventoryTransferRequest = 1
        }

        public static class VVInventoryTransferType
        {
            public static string ToString(VVInventoryTransferTypeEnum value)
            {
                return value.ToString();
            }
        }

        public enum VVCardTypesEnum
        {
            Customer = 0,
            Supplier = 1,
            Lead = 2
        }

        public static class VVCardTypes
        {
            public static string ToString(VVCardTypesEnum value)
            {
                return value.ToString();
            }
        }

        /// <summary>Document types by their object type codes, as in the client's VVDocumentType.</summary>
        public enum VVDocumentTypeEnum
        {
            None = 0,
            ARReserveInvoice = 13,
            CreditNote = 14,
            Delivery = 15,
            SalesReturn = 16,
            SalesOrder = 17,
            APReserveInvoice = 18,
            GoodsReceiptPO = 20,
            PurchaseOrder = 22,
            GoodsReceipt = 59,
            GoodsIssue = 60,
            InventoryTransfer = 67,
            PickList = 156,
            ProductionOrder = 202,
            InventoryTransferRequest = 1250000001
        }

        public static class VVDocumentType
        {
            public static VVDocumentTypeEnum ToEnum(int code)
            {
                return EnumCodes.FromCode<VVDocumentTypeEnum>(code);
            }
        }

        #endregion

        #region Employees, business places, printers

        public class EmployeesRow
        {
            public int EmployeeIDSBO { get; set; }
            public string FirstNameSBO { get; set; }
            public string LastNameSBO { get; set; }
            public string MobilePassword { get; set; }
            public string PinCode { get; set; }
            public List<int> BusinessPlaceIds { get; set; }
        }

        public class UserPreferencesRow
        {
            public int EmployeeID { get; set; }
            public string PreferenceKey { get; set; }
            public string PreferenceValue { get; set; }
        }

        public class UserPreferencesDataTable : List<UserPreferencesRow>
        {
        }

        public class BusinessPlacesRow
        {
            public int BPLIdSBO { get; set; }
            public string BPLNameSBO { get; set; }
        }

        public class PrintersRow
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public bool Active { get; set; }
            public List<int> EmployeeIDs { get; set; }
        }

        #endregion

        #region Items, stocks, pricing, serial numbers, business partners

        public class ItemsRow
        {
            public string ItemCodeSBO { get; set; }
            public string ItemNameSBO { get; set; }
            public bool ManageBatchNumbersSBO { get; set; }
            public bool ManageSerialNumbersSBO { get; set; }
            public int InventoryUoMEntrySBO { get; set; }
        }

        public class ItemsDataTable : List<ItemsRow>
        {
            /// <summary>The item's row, or null when the table has none.</summary>
            public ItemsRow FindByItemCode(string itemCode)
            {
                return this.FirstOrDefault(r => r.ItemCodeSBO == itemCode);
            }
        }

        /// <summary>On-hand stock of an item in a bin; batch or serial number set for those items.</summary>
        public class BinLocationStocksRow
        {
            public string WarehouseCode { get; set; }
            public string BinLocationCode { get; set; }
            public int BinInternalNumber { get; set; }
            public string ItemCode { get; set; }
            public string ItemName { get; set; }
            public string BatchNumber { get; set; }
            public string SerialNumber { get; set; }
            public decimal OnHandQuantity { get; set; }
            public int BranchId { get; set; }
        }

        public class InventoryTransactionPricingRow
        {
            public string WarehouseCode { get; set; }
            public string ItemCode { get; set; }
            public bool IsIssue { get; set; }
            public string AccountCode { get; set; }
            public string Currency { get; set; }
            public string DistributionRuleCode { get; set; }
            public int PriceListNumber { get; set; }
            public decimal UnitPrice { get; set; }
        }

        public class SerialNumbersRow
        {
            public string ItemCodeSBO { get; set; }
            public string SerialNumberSBO { get; set; }
            public int SystemNumberSBO { get; set; }
            public string Attribute1SBO { get; set; }
            public string Attribute2SBO { get; set; }
            public string DetailsSBO { get; set; }
            public DateTime? ExpiryDateSBO { get; set; }
            public DateTime? ManufacturingDateSBO { get; set; }
        }

        public class BusinessPartnersRow
        {
            public string CardCodeSBO { get; set; }
            public string CardNameSBO { get; set; }
            public VVCardTypesEnum CardTypeSBO { get; set; }
            public bool InactiveSBO { get; set; }
        }

        #endregion

        #region Pick lists

        /// <summary>A pick list with its serial, batch and bin lines.</summary>
        public class PickListsRow
        {
            public int AbsoluteEntrySBO { get; set; }
            public string NameSBO { get; set; }
            public DateTime PickDateSBO { get; set; }
            public string RemarksSBO { get; set; }
            public List<PickLists_SerialBatchBinDetailsRow> SerialBatchBinDetails { get; set; }
        }

        public class PickLists_SerialBatchBinDetailsRow
        {
            public int AbsoluteEntrySBO { get; set; }
            public bool AllowNegativeEntrySBO { get; set; }
            public string AlternativeSortCode { get; set; }
            public string BatchNumberTrans { get; set; }
            public int BinInternalNumberSBO { get; set; }
            public string BinLocationCodeTrans { get; set; }
            public bool IsDummy { get; set; }
            public string ItemCodeSBO { get; set; }
            public string ItemNameTrans { get; set; }
            public int LineNumberSBO { get; set; }
            public VVItemManagementMethodEnum ManagementMethodSBO { get; set; }
            public decimal ReleasedQuantitySBO { get; set; }
            public decimal PickedQuantitySBO { get; set; }
            public int PKL2LineNumberSBO { get; set; }
            public int SerialBatchSysNumberTrans { get; set; }
            public string SerialNumberTrans { get; set; }
            public string UoMCodeTrans { get; set; }
            public int VisualOrder { get; set; }
            public string WarehouseCodeTrans { get; set; }
        }

        public class MobilePickingDataRow : ICodeAndNameRow
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public string BatchNumber { get; set; }
            public string BinCode { get; set; }
            public int BinInternalNumber { get; set; }
            public bool IsSynchronized { get; set; }
            public bool IsFailed { get; set; }
            public string ItemCode { get; set; }
            public string ItemName { get; set; }
            public decimal ItemsPerUnit { get; set; }
            public bool ManageBatchNumbersTrans { get; set; }
            public bool ManageSerialNumbersTrans { get; set; }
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

        public class MobilePickingDataDataTable : List<MobilePickingDataRow>
        {
            public MobilePickingDataRow NewMobilePickingDataRow()
            {
                return new MobilePickingDataRow();
            }

            public void AddMobilePickingDataRow(MobilePickingDataRow row)
            {
                Add(row);
            }
        }

        #endregion

        #region Transfer requests, drafts, transfers

        public class InventoryTransferRequestRow
        {
            public bool CancelledSBO { get; set; }
            public string CardCodeSBO { get; set; }
            public string RemarksSBO { get; set; }
            public DateTime DocDateSBO { get; set; }
            public int DocEntrySBO { get; set; }
            public int DocNumSBO { get; set; }
            public VVDocumentStatusEnum DocStatusSBO { get; set; }
            public DateTime DocDueDateSBO { get; set; }
            public int LineCountOpen { get; set; }
            public bool Pending { get; set; }
        }

        public class InventoryTransferRequestDataTable : List<InventoryTransferRequestRow>
        {
        }

        public class InventoryTransferLinesRequestRow
        {
            public int DocEntrySBO { get; set; }
            public string ItemCodeSBO { get; set; }
            public string ItemNameTrans { get; set; }
            public bool ManageBatchNumbersTrans { get; set; }
            public bool ManageSerialNumbersTrans { get; set; }
            public decimal ItemsPerUnitSBO { get; set; }
            public int LineNumSBO { get; set; }
            public decimal RemainingOpenQuantitySBO { get; set; }
            public decimal QuantitySBO { get; set; }
            public decimal PendingQuantity { get; set; }
            public VVDocumentLineStatusEnum LineStatusSBO { get; set; }
            public string UnitSBO { get; set; }
            public string UoMCodeSBO { get; set; }
            public int UoMEntrySBO { get; set; }
            public int VisualOrderSBO { get; set; }
            public string FromWarehouseCodeSBO { get; set; }
            public string WarehouseCodeSBO { get; set; }
        }

        public class DocumentDraftRow
        {
            public bool CanceledSBO { get; set; }
            public string CardCodeSBO { get; set; }
            public string RemarksSBO { get; set; }
            public DateTime DocDateSBO { get; set; }
            public int DocEntrySBO { get; set; }
            public int DocNumSBO { get; set; }
            public VVDocumentStatusEnum DocStatusSBO { get; set; }
            public DateTime DocDueDateSBO { get; set; }
            public string FromWarehouseSBO { get; set; }
            public int LineCountOpen { get; set; }
            public bool Pending { get; set; }
            public string ToWarehouseSBO { get; set; }
            public VVInventoryTransferTypeEnum TransferType { get; set; }
        }

        public class DocumentDraftDataTable : List<DocumentDraftRow>
        {
        }

        public class DocumentDraftLinesRow
        {
            public int DocEntrySBO { get; set; }
            public string FromWarehouseCodeSBO { get; set; }
            public string ItemCodeSBO { get; set; }
            public decimal ItemsPerUnitSBO { get; set; }
            public decimal ItemsPerUnitIfBaseUnitSBO { get; set; }
            public int LineNumSBO { get; set; }
            public VVDocumentLineStatusEnum LineStatusSBO { get; set; }
            public decimal PendingQuantity { get; set; }
            public decimal QuantitySBO { get; set; }
            public decimal RemainingOpenQuantitySBO { get; set; }
            public string UnitSBO { get; set; }
            public string UoMCodeSBO { get; set; }
            public string UoMCodeIfBaseUnitSBO { get; set; }
            public int UoMEntrySBO { get; set; }
            public int VisualOrderSBO { get; set; }
            public string WarehouseCodeSBO { get; set; }
        }

        public class DocumentDraftLinesDataTable : List<DocumentDraftLinesRow>
        {
        }

        public class InventoryTransferLinesRow
        {
            public int DocEntrySBO { get; set; }
            public string ItemCodeSBO { get; set; }
            public string ItemNameTrans { get; set; }
            public bool ManageBatchNumbersTrans { get; set; }
            public bool ManageSerialNumbersTrans { get; set; }
            public decimal ItemsPerUnitSBO { get; set; }
            public int LineNumSBO { get; set; }
            public decimal QuantitySBO { get; set; }
            public string UnitSBO { get; set; }
            public string UoMCodeSBO { get; set; }
            public int UoMEntrySBO { get; set; }
        }

        public class InventoryTransferLinesDataTable : List<InventoryTransferLinesRow>
        {
        }

        #endregion

        #region Mobile transactions, log, counting

        /// <summary>A document being prepared on the scanners.</summary>
        public class MobileTransactionHeadRow
        {
            public string Code { get; set; }
            public int BaseDocEntry { get; set; }
            public int BaseDocNum { get; set; }
            public string CardCode { get; set; }
            public string CardName { get; set; }
            public DateTime DocDate { get; set; }
            public string ToWarehouseCode { get; set; }
            public int LineCountTrans { get; set; }
            public int BaseDocType { get; set; }
            public int DocType { get; set; }
            /// <summary>Empty, or ByProducts, BatchTransfer or BatchDelivery for the heads of those.</summary>
            public string Purpose { get; set; }
            /// <summary>The document the head was posted as; 0 while it is open.</summary>
            public int PostedDocEntry { get; set; }
            public bool PricesCalculated { get; set; }
        }

        /// <summary>One document line of a head.</summary>
        public class MobileTransactionLineRow
        {
            public string Code { get; set; }
            public string HeadCode { get; set; }
            public int BaseDocEntry { get; set; }
            public int BaseLineNumber { get; set; }
            public string ItemCode { get; set; }
            public decimal Quantity { get; set; }
            public string UoMCode { get; set; }
            public string WarehouseCode { get; set; }
        }

        /// <summary>One scanned quantity of a line: item, warehouse, bins, batch or serial.</summary>
        public class MobileTransactionEntryRow
        {
            public string Code { get; set; }
            public string HeadCode { get; set; }
            public string LineCode { get; set; }
            public string ItemCode { get; set; }
            public string WarehouseCode { get; set; }
            public string BinCode { get; set; }
            public int BinInternalNumber { get; set; }
            public string ToBinCode { get; set; }
            public int ToBinInternalNumber { get; set; }
            public string BatchNumber { get; set; }
            public string SerialNumber { get; set; }
            public decimal Quantity { get; set; }
        }

        public class MobileLogRow : ICodeAndNameRow
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public string Action { get; set; }
            public int BaseDocEntry { get; set; }
            public int BaseDocLine { get; set; }
            public int BaseDocNum { get; set; }
            public VVDocumentTypeEnum BaseDocType { get; set; }
            public string BatchSerialNumber { get; set; }
            public string BinCode { get; set; }
            public string BinCodeTo { get; set; }
            public int CreatedDocEntry { get; set; }
            public VVDocumentTypeEnum CreatedDocType { get; set; }
            public DateTime Date { get; set; }
            public int DocEntry { get; set; }
            public int DocLine { get; set; }
            public int DocNum { get; set; }
            public VVDocumentTypeEnum DocType { get; set; }
            public int EmployeeID { get; set; }
            public string ItemCode { get; set; }
            public bool ManageBatchNumbersTrans { get; set; }
            public bool ManageSerialNumbersTrans { get; set; }
            public string Module { get; set; }
            public decimal Quantity { get; set; }
            public int Second { get; set; }
            public BxTime Time { get; set; }
            public string WarehouseCode { get; set; }
            public string WarehouseCodeTo { get; set; }
        }

        public class MobileLogDataTable : List<MobileLogRow>
        {
            public MobileLogRow NewMobileLogRow()
            {
                return new MobileLogRow();
            }

            public void AddMobileLogRow(MobileLogRow row)
            {
                Add(row);
            }
        }

        public class MobileInventoryCountingRow : ICodeAndNameRow
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public string BatchNumber { get; set; }
            public string BinCode { get; set; }
            public int BinInternalNumber { get; set; }
            public bool Counted { get; set; }
            public int DocEntry { get; set; }
            public DateTime? ExpiryDate { get; set; }
            public DateTime? ProductionDate { get; set; }
            public string BatchAttribute1 { get; set; }
            public string BatchAttribute2 { get; set; }
            public string BatchDetails { get; set; }
            public bool IsAdd { get; set; }
            public bool IsQuickCounting { get; set; }
            public int CounterUserID { get; set; }
            public decimal CountedQuantity1 { get; set; }
            public string ItemCode { get; set; }
            public string ItemNameTrans { get; set; }
            public bool Freeze { get; set; }
            public string Location { get; set; }
            public string SerialNumber { get; set; }
            public string SerialAttribute1 { get; set; }
            public string SerialAttribute2 { get; set; }
            public string SerialDetails { get; set; }
            public DateTime? SerialExpiryDate { get; set; }
            public DateTime? SerialProductionDate { get; set; }
            public int UoMGroupAbsEntry { get; set; }
            public string UoMCode { get; set; }
            public string WarehouseCode { get; set; }
        }

        public class MobileInventoryCountingDataTable : List<MobileInventoryCountingRow>
        {
            public MobileInventoryCountingRow NewMobileInventoryCountingRow()
            {
                return new MobileInventoryCountingRow();
            }
        }

        #endregion
    }
}
