// Stand-in for the warehouse add-on's shared interface assembly: the provider interfaces with
// exactly the methods WMSBLL calls. The add-on ships its own copy beside its providers, and
// InterfaceHelper compares the two files before any provider is loaded.
using System.Collections.Generic;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.DataObjects.Beas;

namespace Produmex.Sbo.Logex.Shared.Interfaces
{
    public interface IPmxWMSProvider
    {
        bool CheckIfAddonIsInstalled(ConnectionParams session);
    }

    public interface IPmxAuthenticationProvider
    {
        LoginResult Login(ConnectionParams session, LoginParams loginParams);
        void LogoutUser(ConnectionParams session, LogoutUserParams logoutUserParams);
        void LogoutToken(ConnectionParams session, LogoutTokenParams logoutTokenParams);
        CheckTokenResult CheckToken(CheckTokenParams checkTokenParams);
        void UpdateTokens();
    }

    public interface IPmxFeedbackProvider
    {
        bool GetFeedbackActivation(ConnectionParams session);
        void SaveFeedbackDataToDatabase(ConnectionParams session, Dictionary<string, int> counters, string startupDurationSecondsString);
    }

    public interface IPmxPickListProposalProvider
    {
        void ClosePickListProposal(ConnectionParams session, ClosePickListProposalParams closePickListProposalParams);
        void CloseAllPickListProposals(ConnectionParams session);
        GeneratePickListProposalsForSalesOrdersResult GeneratePickListProposalsForSalesOrders(ConnectionParams session, GeneratePickListProposalsForSalesOrdersParams generatePickListProposalsForSalesOrdersParams);
    }

    public interface IPmxPickListProvider
    {
        void ClosePickList(ConnectionParams session, ClosePickListParams closePickListParams);
        void CloseAllPickLists(ConnectionParams session);
        GeneratePickListResult GeneratePickList(ConnectionParams session, GeneratePickListParams generatePickListParams);
        GeneratePickListWaveResult GeneratePickListWave(ConnectionParams session, GeneratePickListWaveParams generatePickListWaveParams);
        void MakePickListReady(ConnectionParams session, MakePickListReadyParams makePickListReadyParams);
        void SetPickListHeaderInfo(ConnectionParams session, SetPickListHeaderInfoParams setPickListHeaderInfoParams);
        GetPickListHeaderInfoResult GetPickListHeaderInfo(ConnectionParams session, GetPickListHeaderInfoParams getPickListHeaderInfoParams);
        void SetPickListLineInfo(ConnectionParams session, SetPickListLineInfoParams setPickListLineInfoParams);
        GetPickListLineInfoResult GetPickListLineInfo(ConnectionParams session, GetPickListLineInfoParams getPickListLineInfoParams);
        void PickByPickListLine(ConnectionParams session, PickByPickListLineParams pickByPickListLineParams);
        void PickByItemCode(ConnectionParams session, PickByItemCodeParams pickByItemCodeParams);
        void SkipPickingByPickListLine(ConnectionParams session, SkipPickingByPickListLineParams skipPickingByPickListLineParams);
    }

    public interface IPmxMoveProvider
    {
        void ChangeQualityStatus(ConnectionParams session, ChangeQualityStatusParams changeQualityStatusParams);
        ChangeQualityPartialStockLineResult ChangeQualityPartialStockLine(ConnectionParams session, ChangeQualityPartialStockLineParams changeQualityPartialStockLineParams);
        ChangeQualityPartialStockLineResult ChangeQualityPartialStockLineWithBaseDoc(ConnectionParams session, ChangeQualityPartialStockLineWithBaseDocParams changeQualityPartialStockLineWithBaseDocParams);
        MoveFullLuidResult MoveFullLuid(ConnectionParams session, MoveFullLuidParams moveFullLuidParams);
        MovePartialStockLineWithBaseDocResult MovePartialStockLineWithBaseDoc(ConnectionParams session, MovePartialStockLineWithBaseDocParams movePartialStockLineWithBaseDocParams);
        MovePartialLuidToLocationResult MovePartialLuidToLocation(ConnectionParams session, MovePartialLuidToLocationParams movePartialLuidToLocationParams);
        MovePartialLuidToLocationWithBaseDocResult MovePartialLuidToLocationWithBaseDoc(ConnectionParams session, MovePartialLuidToLocationWithBaseDocParams movePartialLuidToLocationWithBaseDocParams);
        MovePartialItemToLocationResult MovePartialItemToLocation(ConnectionParams session, MovePartialItemToLocationParams movePartialItemToLocationParams);
        MovePartialItemToLocationWithBaseDocResult MovePartialItemToLocationWithBaseDoc(ConnectionParams session, MovePartialItemToLocationWithBaseDocParams movePartialItemToLocationWithBaseDocParams);
        MovePartialItemToLuidResult MovePartialItemToLuid(ConnectionParams session, MovePartialItemToLuidParams movePartialItemToLuidParams);
        void MakeMoveFromMoveOrder(ConnectionParams session, MakeMoveFromMoveOrderParams makeMoveFromMoveOrderParams);
        void MakeMoveFromMoveOrderLine(ConnectionParams session, MakeMoveFromMoveOrderLineParams makeMoveFromMoveOrderLineParams);
        void MakeWarehouseTransferFromMoveOrder(ConnectionParams session, MakeWarehouseTransferFromMoveOrderParams makeWarehouseTransferFromMoveOrderParams);
    }

    public interface IPmxMoveOrderProvider
    {
        CreateMoveOrderResult CreateMoveOrder(ConnectionParams session, CreateMoveOrderParams createMoveOrderParams);
        GetMoveOrderHeadersResult GetMoveOrderHeaders(ConnectionParams session, GetMoveOrderHeadersParams getMoveOrderHeadersParams);
        GetMoveOrderLinesResult GetMoveOrderLines(ConnectionParams session, GetMoveOrderLinesParams getMoveOrderLinesParams);
        void CloseMoveOrder(ConnectionParams session, CloseMoveOrderParams closeMoveOrderParams);
        void CloseAllMoveOrders(ConnectionParams session);
    }

    public interface IPmxSalesOrderProvider
    {
        AddSalesOrderResult AddSalesOrder(ConnectionParams session, AddSalesOrderParams addSalesOrderParams);
        AddOrUpdateInventoryLockingResult AddOrUpdateInventoryLocking(ConnectionParams session, AddOrUpdateInventoryLockingParams addOrUpdateInventoryLockingParams);
        void CloseSalesOrder(ConnectionParams session, CloseSalesOrderParams closeSalesOrderParams);
        void CloseAllSalesOrders(ConnectionParams session);
    }

    public interface IPmxPurchaseOrderProvider
    {
        void ClosePurchaseOrder(ConnectionParams session, ClosePurchaseOrderParams closePurchaseOrderParams);
        void CloseAllPurchaseOrders(ConnectionParams session);
    }

    public interface IPmxProductionOrderProvider
    {
        void CloseProductionOrder(ConnectionParams session, CloseProductionOrderParams closeProductionOrderParams);
        void CloseAllProductionOrders(ConnectionParams session);
    }

    public interface IPmxStockTransferRequestProvider
    {
        void CloseStockTransferRequest(ConnectionParams session, CloseStockTransferRequestParams closeStockTransferRequestParams);
        void CloseAllStockTransferRequests(ConnectionParams session);
    }

    public interface IPmxPurchaseDeliveryNoteProvider
    {
        AddPurchaseDeliveryNoteListOfLogisticUnitsResult AddPurchaseDeliveryNoteListOfLogisticUnits(ConnectionParams session, AddPurchaseDeliveryNoteListOfLogisticUnitsParams addPurchaseDeliveryNoteListOfLogisticUnitsParams);
    }

    public interface IPmxBeasIntegrationProvider
    {
        ProcessBeasRequestResult ProcessBeasRequest(ConnectionParams session, ProcessBeasRequestParams processBeasRequestParams);
    }

    public interface IPmxLogisticUnitIDProvider
    {
        GenerateNewLogisticUnitSSCCResult GenerateNewLogisticUnitSSCC(ConnectionParams session);
        void PrintLUID(ConnectionParams session, PrintLUIDParams printLUIDParams);
    }

    public interface IPmxCycleCountProvider
    {
        void DirectCycleCountStockRecord(ConnectionParams session, DirectCycleCountStockRecordParams directCycleCountStockRecordParams);
        void DirectCycleCountItemOnLocation(ConnectionParams session, DirectCycleCountItemOnLocationParams directCycleCountItemOnLocationParams);
    }
}
