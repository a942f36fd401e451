// Stand-in for the warehouse add-on's shared interface assembly: the connection, parameter and
// result types that WMSBLL and the controllers name, with the members the add-on stand-in needs.
// The five parameter types named like the classes in 003_WMSWebAPI/src/Parameters take their
// members from there.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using Produmex.Sbo.Logex.Shared.Enums;

namespace Produmex.Sbo.Logex.Shared.Enums
{
    public enum DataServerTypes
    {
        MSSQL2005,
        MSSQL2008,
        MSSQL2012,
        MSSQL2014,
        MSSQL2016,
        MSSQL2017,
        MSSQL2019,
        MSSQL2022,
        HANA
    }

    public enum FolioNumbering
    {
        None,
        Automatic
    }

    public enum MomentOfCapture
    {
        Reception
    }
}

namespace Produmex.Sbo.Logex.Shared.DataObjects
{
    public class ConnectionParams
    {
        public string Server { get; set; }
        public string CompanyDB { get; set; }
        public string DbUserName { get; set; }
        public string DbPassword { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool UseTrusted { get; set; }
        public int MinPoolSize { get; set; }
        public int MaxPoolSize { get; set; }
        public bool Pooling { get; set; }
        public DataServerTypes ServerType { get; set; }
    }

    // Shared parts

    public class ReasonInfo
    {
        public string ReasonCode { get; set; }
        public string Remarks { get; set; }
    }

    public class DocumentRef
    {
        public int DocEntry { get; set; }
    }

    public class DocumentLineRef
    {
        public int DocEntry { get; set; }
        public int LineNum { get; set; }
    }

    public class DocumentLine
    {
        public int LineNum { get; set; }
        public string ItemCode { get; set; }
        public decimal Quantity { get; set; }
        public decimal PickedQuantity { get; set; }
        public string SourceLocationCode { get; set; }
        public string DestinationLocationCode { get; set; }
        public string Status { get; set; }
        public string Remarks { get; set; }
    }

    // Authentication

    public class LoginParams
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class LoginResult
    {
        public string Token { get; set; }
    }

    public class LogoutUserParams
    {
        public string UserName { get; set; }
    }

    public class LogoutTokenParams
    {
        public string Token { get; set; }
    }

    public class CheckTokenParams
    {
        public string Token { get; set; }
    }

    public class CheckTokenResult
    {
        public bool IsValid { get; set; }
    }

    // Pick list proposals

    public class ClosePickListProposalParams
    {
        public int DocEntry { get; set; }
    }

    public class GeneratePickListProposalsForSalesOrdersParams
    {
        public Collection<DocumentRef> SalesOrderDocEntries { get; set; }

        public List<DocumentLineRef> SalesOrderDocLines { get; set; }

        public string Warehouse { get; set; }

        public string LoadingDock { get; set; }

        public Collection<DocumentRef> SalesDocumentsInError { get; set; }
    }

    public class GeneratePickListProposalsForSalesOrdersResult
    {
        public List<int> PickListProposalDocEntries { get; set; }
    }

    // Pick lists

    public class ClosePickListParams
    {
        public int DocEntry { get; set; }
    }

    public class GeneratePickListParams
    {
        public int PickListProposalDocEntry { get; set; }
    }

    public class GeneratePickListResult
    {
        public int DocEntry { get; set; }
    }

    public class GeneratePickListWaveParams
    {
        public List<int> PickListProposalDocEntries { get; set; }
    }

    public class GeneratePickListWaveResult
    {
        public int DocEntry { get; set; }
    }

    public class MakePickListReadyParams
    {
        public int DocEntry { get; set; }
    }

    public class SetPickListHeaderInfoParams
    {
        public int DocEntry { get; set; }
        public string Remarks { get; set; }
    }

    public class GetPickListHeaderInfoParams
    {
        public int DocEntry { get; set; }
    }

    public class GetPickListHeaderInfoResult
    {
        public string Status { get; set; }
        public string Remarks { get; set; }
        public List<DocumentLine> Lines { get; set; }
    }

    public class PickListLineIdentificationByLineNum
    {
        public int DocEntry { get; set; }
        public int LineNum { get; set; }
    }

    public class SetPickListLineInfoParams
    {
        public PickListLineIdentificationByLineNum DocEntryAndLineNum { get; set; }
        public string Remarks { get; set; }
    }

    public class GetPickListLineInfoParams
    {
        public PickListLineIdentificationByLineNum DocEntryAndLineNum { get; set; }
    }

    public class GetPickListLineInfoResult
    {
        public DocumentLine Line { get; set; }
    }

    public class PickingData
    {
        public decimal Quantity { get; set; }
    }

    public class PickByPickListLineParams
    {
        public PickListLineIdentificationByLineNum DocEntryAndLineNum;
        public PickingData PickingData;
    }

    public class PickByItemCodeParams
    {
        public int DocEntry { get; set; }
        public string ItemCode { get; set; }
        public PickingData PickingData { get; set; }
    }

    public class SkipPickingByPickListLineParams
    {
        public PickListLineIdentificationByLineNum DocEntryAndLineNum;
        public ReasonInfo ReasonInfo;
    }

    // Moves and quality status

    public class ChangeQualityStatusParams
    {
        [Required]
        public List<int> inventoryKeyCollection { get; set; }

        [Required]
        public string newQualityStatusCode { get; set; }

        public ReasonInfo reasonInfo { get; set; }
    }

    public class ChangeQualityPartialStockLineParams
    {
        public int InventoryKey { get; set; }
        public decimal Quantity { get; set; }
        public string NewQualityStatusCode { get; set; }
    }

    public class ChangeQualityPartialStockLineWithBaseDocParams : ChangeQualityPartialStockLineParams
    {
        public string BaseType { get; set; }
        public int BaseEntry { get; set; }
    }

    public class ChangeQualityPartialStockLineResult
    {
        public int NewInventoryKey { get; set; }
    }

    public class MoveFullLuidParams
    {
        public int Luid { get; set; }
        public string DestinationLocationCode { get; set; }
    }

    public class MoveFullLuidResult
    {
        public int MoveDocEntry { get; set; }
    }

    public class MovePartialStockLineWithBaseDocParams
    {
        public int InventoryKey { get; set; }
        public decimal Quantity { get; set; }
        public string DestinationLocationCode { get; set; }
        public string BaseType { get; set; }
        public int BaseEntry { get; set; }
    }

    public class MovePartialStockLineWithBaseDocResult
    {
        public int MoveDocEntry { get; set; }
        public int NewInventoryKey { get; set; }
    }

    public class MovePartialLuidToLocationParams
    {
        public int Luid { get; set; }
        public string ItemCode { get; set; }
        public decimal Quantity { get; set; }
        public string DestinationLocationCode { get; set; }
    }

    public class MovePartialLuidToLocationResult
    {
        public int MoveDocEntry { get; set; }
        public int NewInventoryKey { get; set; }
    }

    public class MovePartialLuidToLocationWithBaseDocParams : MovePartialLuidToLocationParams
    {
        public string BaseType { get; set; }
        public int BaseEntry { get; set; }
    }

    public class MovePartialLuidToLocationWithBaseDocResult
    {
        public int MoveDocEntry { get; set; }
        public int NewInventoryKey { get; set; }
    }

    public class MovePartialItemToLocationParams
    {
        public string ItemCode { get; set; }
        public decimal Quantity { get; set; }
        public string SourceLocationCode { get; set; }
        public string DestinationLocationCode { get; set; }
    }

    public class MovePartialItemToLocationResult
    {
        public int MoveDocEntry { get; set; }
        public int NewInventoryKey { get; set; }
    }

    public class MovePartialItemToLocationWithBaseDocParams : MovePartialItemToLocationParams
    {
        public string BaseType { get; set; }
        public int BaseEntry { get; set; }
    }

    public class MovePartialItemToLocationWithBaseDocResult
    {
        public int MoveDocEntry { get; set; }
        public int NewInventoryKey { get; set; }
    }

    public class MovePartialItemToLuidParams
    {
        public string ItemCode { get; set; }
        public decimal Quantity { get; set; }
        public string SourceLocationCode { get; set; }
        public int DestinationLuid { get; set; }
    }

    public class MovePartialItemToLuidResult
    {
        public int MoveDocEntry { get; set; }
        public int NewInventoryKey { get; set; }
    }

    public class MakeMoveFromMoveOrderParams
    {
        public int MoveOrderDocEntry { get; set; }
    }

    public class MakeMoveFromMoveOrderLineParams
    {
        public int MoveOrderDocEntry { get; set; }
        public int LineNum { get; set; }
    }

    public class MakeWarehouseTransferFromMoveOrderParams
    {
        public int MoveOrderDocEntry { get; set; }
    }

    // Move orders

    public class CreateMoveOrderParams
    {
        public List<DocumentLine> Lines { get; set; }
    }

    public class CreateMoveOrderResult
    {
        public int DocEntry { get; set; }
    }

    public class GetMoveOrderHeadersParams
    {
        public bool OnlyOpen { get; set; }
    }

    public class MoveOrderHeader
    {
        public int DocEntry { get; set; }
        public string Status { get; set; }
    }

    public class GetMoveOrderHeadersResult
    {
        public List<MoveOrderHeader> Headers { get; set; }
    }

    public class GetMoveOrderLinesParams
    {
        public int DocEntry { get; set; }
    }

    public class GetMoveOrderLinesResult
    {
        public List<DocumentLine> Lines { get; set; }
    }

    public class CloseMoveOrderParams
    {
        public int DocEntry { get; set; }
    }

    // Sales, purchase and production orders, stock transfer requests

    public class AddSalesOrderParams
    {
        public string CardCode { get; set; }
        public List<DocumentLine> Lines { get; set; }
    }

    public class AddSalesOrderResult
    {
        public int DocEntry { get; set; }
    }

    public class AddOrUpdateInventoryLockingParams
    {
        public int? LockInternalKey { get; set; }
        public int SalesOrderDocEntry { get; set; }
        public string ItemCode { get; set; }
        public decimal Qty { get; set; }
    }

    public class AddOrUpdateInventoryLockingResult
    {
        public int LockInternalKey { get; set; }
    }

    public class CloseSalesOrderParams
    {
        public int DocEntry { get; set; }
    }

    public class ClosePurchaseOrderParams
    {
        public int DocEntry { get; set; }
    }

    public class CloseProductionOrderParams
    {
        public int DocEntry { get; set; }
    }

    public class CloseStockTransferRequestParams
    {
        public int DocEntry { get; set; }
    }

    // Purchase delivery notes

    public class LogisticUnitGoodsReceipt
    {
        public string ItemCode { get; set; }
        public decimal Quantity { get; set; }
        public string QualityStatusCode { get; set; }
    }

    public class QualityValueInfo
    {
    }

    public class AddPurchaseDeliveryNoteListOfLogisticUnitsParams
    {
        public string CardCode { get; set; }

        public FolioNumbering FolioNumbering { get; set; }

        public string StorageLocationCode { get; set; }

        public Collection<LogisticUnitGoodsReceipt> LogisticUnits { get; set; }

        public string SupplierRef { get; set; }

        public int? ContainerDocEntry { get; set; }

        public Dictionary<MomentOfCapture, Collection<QualityValueInfo>> ListOfQualityValueInfos { get; set; }

        public bool ReserveInvoicesAreAllowed { get; set; }
    }

    public class AddPurchaseDeliveryNoteListOfLogisticUnitsResult
    {
        public int DocEntry { get; set; }
        public List<int> Luids { get; set; }
    }

    // Logistic units, printing and cycle counts

    public class GenerateNewLogisticUnitSSCCResult
    {
        public string SSCC { get; set; }
    }

    public class PrintLUIDParams
    {
        public int Luid { get; set; }
        public string PrinterName { get; set; }
    }

    public class DirectCycleCountStockRecordParams
    {
        public int InventoryKey { get; set; }
        public decimal CountedQuantity { get; set; }
    }

    public class DirectCycleCountItemOnLocationParams
    {
        public string ItemCode { get; set; }
        public string LocationCode { get; set; }
        public decimal CountedQuantity { get; set; }
    }
}

namespace Produmex.Sbo.Logex.Shared.DataObjects.Beas
{
    /// <summary>A manufacturing integration request: a receipt of a quantity on a production order.</summary>
    public class ProcessBeasRequestParams
    {
        public int ProductionOrderDocEntry { get; set; }
        public decimal Quantity { get; set; }
        public string LocationCode { get; set; }
    }

    public class ProcessBeasRequestResult
    {
        public int DocEntry { get; set; }
        public int Luid { get; set; }
    }
}
