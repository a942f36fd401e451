// Stand-in for the mobile product's business object library (BxMobileLMSBOImplementations): the
// add-on parameter types the converter fills from the client's.
using System;
using System.Collections.Generic;
using static BxMobileLMSDataSets.BxMobileLMSDataSet;

namespace BxMobileLMSBOImplementations
{
    /// <summary>One scanned quantity to record as a mobile transaction entry.</summary>
    public class MobileTransactionParameters
    {
        public string AccountCode { get; set; }
        public int BaseDocEntry { get; set; }
        public int BaseDocLine { get; set; }
        public VVDocumentTypeEnum BaseDocType { get; set; }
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
        public VVDocumentTypeEnum DocType { get; set; }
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
        public decimal ItemPerMsr { get; set; }
        public bool IsDraft { get; set; }
        public bool IsSimpleAddMode { get; set; }
        public DateTime? SerialManufacturingDate { get; set; }
        public DateTime? SerialExpiryDate { get; set; }
        public bool IsReceiptByProducts { get; set; }
        public string Location { get; set; }
        public DateTime DocDate { get; set; }
    }

    /// <summary>One picked quantity of a pick list line.</summary>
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
}
