/*
 * Loads the WMS provider implementations from an external assembly, then routes each request to
 * the right provider together with the connection settings of the requested company database.
 * InitProviders first checks that the shared interface assembly in the WMS folder matches the one
 * loaded here, then creates one instance per provider interface. SetDatabases builds connection
 * parameters for each configured database and keeps only those where the WMS provider reports the
 * add-on as installed. The request methods look up those parameters by the request's
 * AuthenticationContext and pass them to a provider. Calls must come in this order: InitProviders,
 * then SetDatabases, then any request method, because each step reads state the previous one sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BxLibCore;
using BxServiceBroker;
using BxServiceLib.Configuration;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Enums;
using Produmex.Sbo.Logex.Shared.Interfaces;
using NLog;
using Tools;
using Produmex.Sbo.Logex.Shared.DataObjects.Beas;
using System.Security;
using BLServicesBaseInterfaces;

namespace WMSBLL
{
    /// <summary>
    /// Holds no business logic of its own. Its state is the provider instances and the per-company
    /// connection table, and every public operation reads one or both of them.
    /// </summary>
    public class WMSBLL
    {
        /// <summary>
        /// Maps a company database name to its connection parameters, with keys compared
        /// case-insensitively. It is null until SetDatabases runs and is replaced whole on each
        /// call. A lookup with an unknown key throws KeyNotFoundException, and a null key throws
        /// ArgumentNullException.
        /// </summary>
        private Dictionary<string, ConnectionParams> Sessions { get; set; }

        /// <summary>
        /// This and the provider properties below are assigned only in InitProviders and stay null
        /// until it has run.
        /// </summary>
        public IPmxPickListProposalProvider PmxPickListProposalProvider
        {
            get; private set;
        }

        public IPmxPickListProvider PmxPickListProvider
        {
            get; private set;
        }

        public IPmxMoveProvider PmxMoveProvider
        {
            get; private set;
        }

        public IPmxMoveOrderProvider PmxMoveOrderProvider
        {
            get; private set;
        }

        public IPmxPurchaseOrderProvider PmxPurchaseOrderProvider
        {
            get; private set;
        }

        public IPmxSalesOrderProvider PmxSalesOrderProvider
        {
            get; private set;
        }

        public IPmxProductionOrderProvider PmxProductionOrderProvider
        {
            get; private set;
        }

        public IPmxStockTransferRequestProvider PmxStockTransferRequestProvider
        {
            get; private set;
        }

        public IPmxPurchaseDeliveryNoteProvider PmxPurchaseDeliveryNoteProvider
        {
            get; private set;
        }

        public IPmxBeasIntegrationProvider PmxBeasIntegrationProvider
        {
            get; private set;
        }

        public IPmxWMSProvider PmxWMSProvider
        {
            get; private set;
        }

        public IPmxLogisticUnitIDProvider PmxLogisticUnitIDProvider
        {
            get; private set;
        }

        public IPmxAuthenticationProvider PmxAuthenticationProvider
        {
            get; private set;
        }

        public IPmxFeedbackProvider PmxFeedbackProvider
        {
            get; private set;
        }

        public IPmxCycleCountProvider PmxCycleCountProvider
        {
            get; private set;
        }

        /// <summary>
        /// Receives the load steps, the version of the loaded WMS assembly, the interface mismatch
        /// and each database dropped by SetDatabases.
        /// </summary>
        Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Each new instance subscribes the static resolver to the current AppDomain, so it takes
        /// effect for the whole process and not only for this object.
        /// </summary>
        public WMSBLL()
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }


        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            AssemblyName assembly = new AssemblyName(args.Name);
            foreach (Assembly it in AppDomain.CurrentDomain.GetAssemblies())
            {
                AssemblyName subasm = it.GetName();
                if ((string.Compare(subasm.Name, assembly.Name, StringComparison.OrdinalIgnoreCase) == 0)
                    && (subasm.Version == assembly.Version))
                {
                    return it;
                }
            }

            // A null result tells the runtime this handler has no match, so normal load failure
            // reporting follows.
            return null;
        }

        /// <summary>
        /// Validates the configured WMS assembly and fills every provider property. It must succeed
        /// before SetDatabases or any request method is called, or those calls fail on null
        /// providers.
        /// </summary>
        public void InitProviders()
        {
            // The configured location must be the path of a file. File.Exists returns false for a
            // directory, so pointing it at the installation folder ends here.
            if (!File.Exists(BrokerConfiguration.Me.WMSInstallationLocation))
            {
                throw new Exception(string.Format("WMS installation {0} not found", BrokerConfiguration.Me.WMSInstallationLocation));
            }

            Assembly asm = Assembly.LoadFrom(BrokerConfiguration.Me.WMSInstallationLocation);
            AssemblyName asmName = asm.GetName();

            Logger.Info("Loading WMS providers from " + BrokerConfiguration.Me.WMSInstallationLocation);
            Logger.Info(string.Format("Version of WMS provider assembly : {0}", asmName.Version));

            // The interface assembly this code was built against is compared with the file of the
            // same name in the WMS assembly's directory. If the two differed, the provider types
            // could implement interface types that are not the ones cast to here.
            string local_InterfaceLocation = Assembly.GetAssembly(typeof(Produmex.Sbo.Logex.Shared.Interfaces.IPmxWMSProvider)).Location;
            string local_InterfaceFileName = Path.GetFileName(local_InterfaceLocation);
            string global_InterfaceLocation = Path.Combine(
                Path.GetDirectoryName(BrokerConfiguration.Me.WMSInstallationLocation),
                local_InterfaceFileName);

            // The helper's false result is treated as a mismatch, and startup stops with both
            // paths in the message.
            bool isNeeded_WebApiDebugCheck = !InterfaceHelper.CompareSharedAssemblies(local_InterfaceLocation, global_InterfaceLocation);

            if (isNeeded_WebApiDebugCheck)
            {
                Logger.Error(string.Format("Please update WMS Web API module for WMS version {0} or point the WMS installation location to the correct value.", asmName.Version));
                throw new Exception("WMS Web API interface files are different (" + local_InterfaceLocation + ", " + global_InterfaceLocation + ").");
            }

            // Providers are created in a fixed order. If one fails, those already assigned stay
            // set, the later ones remain null, and the exception is logged and rethrown unchanged.
            try
            {
                PmxPickListProposalProvider = InitializeInterface<IPmxPickListProposalProvider>(asm);
                PmxPickListProvider = InitializeInterface<IPmxPickListProvider>(asm);
                PmxMoveProvider = InitializeInterface<IPmxMoveProvider>(asm);
                PmxMoveOrderProvider = InitializeInterface<IPmxMoveOrderProvider>(asm);
                PmxPurchaseOrderProvider = InitializeInterface<IPmxPurchaseOrderProvider>(asm);
                PmxSalesOrderProvider = InitializeInterface<IPmxSalesOrderProvider>(asm);
                PmxProductionOrderProvider = InitializeInterface<IPmxProductionOrderProvider>(asm);
                PmxStockTransferRequestProvider = InitializeInterface<IPmxStockTransferRequestProvider>(asm);
                PmxPurchaseDeliveryNoteProvider = InitializeInterface<IPmxPurchaseDeliveryNoteProvider>(asm);
                PmxBeasIntegrationProvider = InitializeInterface<IPmxBeasIntegrationProvider>(asm);
                PmxWMSProvider = InitializeInterface<IPmxWMSProvider>(asm);
                PmxLogisticUnitIDProvider = InitializeInterface<IPmxLogisticUnitIDProvider>(asm);
                PmxAuthenticationProvider = InitializeInterface<IPmxAuthenticationProvider>(asm);
                PmxFeedbackProvider = InitializeInterface<IPmxFeedbackProvider>(asm);
                PmxCycleCountProvider = InitializeInterface<IPmxCycleCountProvider>(asm);
            }
            catch (Exception ex)
            {
                Logger.Error("Error initializing WMS providers", ex);
                throw;
            }
        }

        /// <summary>
        /// Picks the first type, in GetTypes order, that implements T directly or through
        /// inheritance, then creates it with its parameterless constructor. If several types
        /// implement T, only the first is used. Activator.CreateInstance throws if that type has no
        /// public parameterless constructor or is abstract.
        /// </summary>
        private static T InitializeInterface<T>(Assembly asm)
        {
            Type t = asm.GetTypes().FirstOrDefault(x => x.GetInterfaces().Contains(typeof(T)));
            if (t == null)
            {
                // A null result means the loaded file has no implementing type, for example when
                // the location names the interface assembly rather than the implementation.
                throw new Exception("Interface T not found in the WMS installation at path " + BrokerConfiguration.Me.WMSInstallationLocation + ". Maybe pointing at the wrong path or the interface file instead of implementation?");
            }

            return (T)Activator.CreateInstance(t);
        }

        /// <summary>
        /// Returns the input entries whose database has the WMS add-on, in input order, and
        /// rebuilds Sessions from the same entries. It depends on PmxWMSProvider, so InitProviders
        /// must have run.
        /// </summary>
        public List<DatabaseEntry> SetDatabases(List<DatabaseEntry> dbList)
        {
            List<DatabaseEntry> result = new List<DatabaseEntry>();
            // The table is replaced before the loop, so sessions registered by an earlier call are
            // dropped even when this call fails partway.
            Sessions = new Dictionary<string, ConnectionParams>(StringComparer.OrdinalIgnoreCase);
            foreach (var db in dbList)
            {
                string server = db.Server;
                // HANA servers get the port appended. Server "srv" with Port 30015 becomes
                // "srv:30015", while MSSQL entries keep the server value unchanged.
                if (db.SQLVersion == "HANADB")
                    server = String.Format("{0}:{1}", server, BxCoreUtility.IntToString(db.Port));

                // Every database gets the same pooling limits and trust setting. Only the server,
                // database name and the two credential pairs come from the entry.
                var session = new ConnectionParams
                {
                    Server = server,
                    CompanyDB = db.DatabaseName,
                    DbUserName = db.SQLUser,
                    DbPassword = db.SQLPassword,
                    UserName = db.SAPUsername,
                    Password = db.SAPPassword,
                    UseTrusted = false,
                    MinPoolSize = 2,
                    MaxPoolSize = 10,
                    Pooling = true
                };

                // A SQLVersion string not listed here leaves ServerType at its default value. The
                // text must match exactly, including spaces and case, so "MSSQL2019" falls
                // through.
                switch (db.SQLVersion)
                {
                    case "MSSQL 2005":
                        session.ServerType = DataServerTypes.MSSQL2005;
                        break;
                    case "MSSQL 2008":
                        session.ServerType = DataServerTypes.MSSQL2008;
                        break;
                    case "MSSQL 2012":
                        session.ServerType = DataServerTypes.MSSQL2012;
                        break;
                    case "MSSQL 2014":
                        session.ServerType = DataServerTypes.MSSQL2014;
                        break;
                    case "MSSQL 2016":
                        session.ServerType = DataServerTypes.MSSQL2016;
                        break;
                    case "MSSQL 2017":
                        session.ServerType = DataServerTypes.MSSQL2017;
                        break;
                    case "MSSQL 2019":
                        session.ServerType = DataServerTypes.MSSQL2019;
                        break;
                    case "MSSQL 2022":
                        session.ServerType = DataServerTypes.MSSQL2022;
                        break;
                    case "HANADB":
                        session.ServerType = DataServerTypes.HANA;
                        break;
                }

                // The provider is asked per database using the session just built. A database that
                // fails the check is logged and left out of both the result and Sessions.
                if (!CheckIfAddonIsInstalled(session))
                {
                    Logger.Error("Database " + db.DatabaseName + " has no WMS installation. Removing.");
                    continue;
                }

                // The entry is added to the result before it is added to Sessions. A duplicate
                // database name, such as "SBODemo" and "sbodemo" under the case-insensitive
                // comparer, makes Add throw, and the exception ends the method without returning
                // the list.
                result.Add(db);
                Sessions.Add(session.CompanyDB, session);
            }

            return result;
        }

        /// <summary>
        /// Thin wrapper over the WMS provider. It throws NullReferenceException if InitProviders
        /// has not assigned PmxWMSProvider.
        /// </summary>
        private bool CheckIfAddonIsInstalled(ConnectionParams session)
        {
            return this.PmxWMSProvider.CheckIfAddonIsInstalled(session);
        }

        /// <summary>
        /// All request methods follow this shape: AuthenticationContext is used as the company
        /// database key in Sessions, and the matching connection parameters go to the provider with
        /// the call's parameter object. An unregistered company throws KeyNotFoundException before
        /// the provider is reached.
        /// </summary>
        public void ClosePickListProposal(BLRequestContext request, ClosePickListProposalParams closePickListProposalParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxPickListProposalProvider.ClosePickListProposal(session, closePickListProposalParams);
        }

        /// <summary>
        /// The close-all variants pass only the session, so what gets closed depends on the
        /// provider and the company database the request names.
        /// </summary>
        public void CloseAllPickListProposals(BLRequestContext request)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxPickListProposalProvider.CloseAllPickListProposals(session);
        }

        public void ClosePickList(BLRequestContext request, ClosePickListParams closePickListParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxPickListProvider.ClosePickList(session, closePickListParams);
        }

        public void CloseAllPickLists(BLRequestContext request)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxPickListProvider.CloseAllPickLists(session);
        }

        /// <summary>
        /// Changing quality status for a whole record returns nothing, while the partial stock line
        /// variants below return the provider's result object unchanged.
        /// </summary>
        public void ChangeQualityStatus(BLRequestContext request, ChangeQualityStatusParams changeQualityStatusParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxMoveProvider.ChangeQualityStatus(session, changeQualityStatusParams);
        }

        public ChangeQualityPartialStockLineResult ChangeQualityPartialStockLine(BLRequestContext request, ChangeQualityPartialStockLineParams changeQualityPartialStockLineParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxMoveProvider.ChangeQualityPartialStockLine(session, changeQualityPartialStockLineParams);
        }

        public ChangeQualityPartialStockLineResult ChangeQualityPartialStockLineWithBaseDoc(BLRequestContext request, ChangeQualityPartialStockLineWithBaseDocParams changeQualityPartialStockLineWithBaseDocParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxMoveProvider.ChangeQualityPartialStockLineWithBaseDoc(session, changeQualityPartialStockLineWithBaseDocParams);
        }

        /// <summary>
        /// Purchase order, sales order, production order, stock transfer request and move order
        /// closing each go to their own provider, with the same lookup.
        /// </summary>
        public void ClosePurchaseOrder(BLRequestContext request, ClosePurchaseOrderParams closePurchaseOrderParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxPurchaseOrderProvider.ClosePurchaseOrder(session, closePurchaseOrderParams);
        }

        public void CloseAllPurchaseOrders(BLRequestContext request)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxPurchaseOrderProvider.CloseAllPurchaseOrders(session);
        }

        public void CloseSalesOrder(BLRequestContext request, CloseSalesOrderParams closeSalesOrderParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxSalesOrderProvider.CloseSalesOrder(session, closeSalesOrderParams);
        }

        public void CloseAllSalesOrders(BLRequestContext request)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxSalesOrderProvider.CloseAllSalesOrders(session);
        }

        public void CloseProductionOrder(BLRequestContext request, CloseProductionOrderParams closeProductionOrderParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxProductionOrderProvider.CloseProductionOrder(session, closeProductionOrderParams);
        }

        public void CloseAllProductionOrders(BLRequestContext request)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxProductionOrderProvider.CloseAllProductionOrders(session);
        }

        public void CloseStockTransferRequest(BLRequestContext request, CloseStockTransferRequestParams closeStockTransferRequestParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxStockTransferRequestProvider.CloseStockTransferRequest(session, closeStockTransferRequestParams);
        }

        public void CloseAllStockTransferRequests(BLRequestContext request)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxStockTransferRequestProvider.CloseAllStockTransferRequests(session);
        }

        public void CloseMoveOrder(BLRequestContext request, CloseMoveOrderParams closeMoveOrderParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxMoveOrderProvider.CloseMoveOrder(session, closeMoveOrderParams);
        }

        public void CloseAllMoveOrders(BLRequestContext request)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxMoveOrderProvider.CloseAllMoveOrders(session);
        }

        /// <summary>
        /// The created move order's result comes straight from the move order provider. No state is
        /// kept here between this call and later move order operations.
        /// </summary>
        public CreateMoveOrderResult CreateMoveOrder(BLRequestContext request, CreateMoveOrderParams createMoveOrderParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxMoveOrderProvider.CreateMoveOrder(session, createMoveOrderParams);
        }

        public AddPurchaseDeliveryNoteListOfLogisticUnitsResult AddPurchaseDeliveryNoteListOfLogisticUnits(BLRequestContext request, AddPurchaseDeliveryNoteListOfLogisticUnitsParams addPurchaseDeliveryNoteListOfLogisticUnitsParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxPurchaseDeliveryNoteProvider.AddPurchaseDeliveryNoteListOfLogisticUnits(session, addPurchaseDeliveryNoteListOfLogisticUnitsParams);
        }

        /// <summary>
        /// This and the following move operations all go to PmxMoveProvider. They differ only in
        /// the parameter and result types the provider defines.
        /// </summary>
        public MoveFullLuidResult MoveFullLuid(BLRequestContext request, MoveFullLuidParams moveFullLuidParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxMoveProvider.MoveFullLuid(session, moveFullLuidParams);
        }

        public MovePartialStockLineWithBaseDocResult MovePartialStockLineWithBaseDoc(BLRequestContext request, MovePartialStockLineWithBaseDocParams movePartialStockLineWithBaseDocParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxMoveProvider.MovePartialStockLineWithBaseDoc(session, movePartialStockLineWithBaseDocParams);
        }

        public MovePartialItemToLocationResult MovePartialItemToLocation(BLRequestContext request, MovePartialItemToLocationParams movePartialItemToLocationParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxMoveProvider.MovePartialItemToLocation(session, movePartialItemToLocationParams);
        }

        public MovePartialItemToLocationWithBaseDocResult MovePartialItemToLocationWithBaseDoc(BLRequestContext request, MovePartialItemToLocationWithBaseDocParams movePartialItemToLocationWithBaseDocParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxMoveProvider.MovePartialItemToLocationWithBaseDoc(session, movePartialItemToLocationWithBaseDocParams);
        }

        public MovePartialItemToLuidResult MovePartialItemToLuid(BLRequestContext request, MovePartialItemToLuidParams movePartialItemToLuidParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxMoveProvider.MovePartialItemToLuid(session, movePartialItemToLuidParams);
        }

        public MovePartialLuidToLocationResult MovePartialLuidToLocation(BLRequestContext request, MovePartialLuidToLocationParams movePartialLuidToLocationParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxMoveProvider.MovePartialLuidToLocation(session, movePartialLuidToLocationParams);
        }

        public MovePartialLuidToLocationWithBaseDocResult MovePartialLuidToLocationWithBaseDoc(BLRequestContext request, MovePartialLuidToLocationWithBaseDocParams movePartialLuidToLocationWithBaseDocParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxMoveProvider.MovePartialLuidToLocationWithBaseDoc(session, movePartialLuidToLocationWithBaseDocParams);
        }

        /// <summary>
        /// Executing a move order, or a single move order line, goes through PmxMoveProvider rather
        /// than PmxMoveOrderProvider, which only creates, reads and closes move orders here.
        /// </summary>
        public void MakeMoveFromMoveOrder(BLRequestContext request, MakeMoveFromMoveOrderParams makeMoveFromMoveOrderParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxMoveProvider.MakeMoveFromMoveOrder(session, makeMoveFromMoveOrderParams);
        }
        public void MakeWarehouseTransferFromMoveOrder(BLRequestContext request, MakeWarehouseTransferFromMoveOrderParams makeWarehouseTransferFromMoveOrderParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxMoveProvider.MakeWarehouseTransferFromMoveOrder(session, makeWarehouseTransferFromMoveOrderParams);
        }
        public void MakeMoveFromMoveOrderLine(BLRequestContext request, MakeMoveFromMoveOrderLineParams makeMoveFromMoveOrderLineParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxMoveProvider.MakeMoveFromMoveOrderLine(session, makeMoveFromMoveOrderLineParams);
        }

        /// <summary>
        /// Adding a sales order and maintaining inventory locking both use the sales order provider
        /// for the request's company.
        /// </summary>
        public AddSalesOrderResult AddSalesOrder(BLRequestContext request, AddSalesOrderParams addSalesOrderParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return PmxSalesOrderProvider.AddSalesOrder(session, addSalesOrderParams);
        }

        public AddOrUpdateInventoryLockingResult AddOrUpdateInventoryLocking(BLRequestContext request, AddOrUpdateInventoryLockingParams addOrUpdateInventoryLockingParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return PmxSalesOrderProvider.AddOrUpdateInventoryLocking(session, addOrUpdateInventoryLockingParams);
        }

        /// <summary>
        /// Pick list proposals come from the proposal provider, while pick lists and waves come
        /// from the pick list provider.
        /// </summary>
        public GeneratePickListProposalsForSalesOrdersResult GeneratePickListProposalsForSalesOrders(BLRequestContext request, GeneratePickListProposalsForSalesOrdersParams generatePickListProposalsForSalesOrdersParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxPickListProposalProvider.GeneratePickListProposalsForSalesOrders(session, generatePickListProposalsForSalesOrdersParams);
        }

        public GeneratePickListResult GeneratePickList(BLRequestContext request, GeneratePickListParams generatePickListParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxPickListProvider.GeneratePickList(session, generatePickListParams);
        }

        public GeneratePickListWaveResult GeneratePickListWave(BLRequestContext request, GeneratePickListWaveParams generatePickListWaveParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxPickListProvider.GeneratePickListWave(session, generatePickListWaveParams);
        }

        /// <summary>
        /// The request is passed on unchanged with the company session, and the provider's result
        /// is returned as is.
        /// </summary>
        public ProcessBeasRequestResult ProcessBeasRequest(BLRequestContext request, ProcessBeasRequestParams processBeasRequestParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxBeasIntegrationProvider.ProcessBeasRequest(session, processBeasRequestParams);
        }

        /// <summary>
        /// Takes no parameters object. Only the company session reaches the logistic unit provider,
        /// which produces the new identifier.
        /// </summary>
        public GenerateNewLogisticUnitSSCCResult GenerateNewLogisticUnitSSCC(BLRequestContext request)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxLogisticUnitIDProvider.GenerateNewLogisticUnitSSCC(session);
        }

        /// <summary>
        /// This and the picking operations below mutate pick list state through PmxPickListProvider
        /// and return nothing to the caller.
        /// </summary>
        public void MakePickListReady(BLRequestContext request, MakePickListReadyParams makePickListReadyParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxPickListProvider.MakePickListReady(session, makePickListReadyParams);
        }

        public void PrintLUID(BLRequestContext request, PrintLUIDParams printLUIDParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxLogisticUnitIDProvider.PrintLUID(session, printLUIDParams);
        }

        public void SetPickListHeaderInfo(BLRequestContext request, SetPickListHeaderInfoParams setPickListHeaderInfoParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxPickListProvider.SetPickListHeaderInfo(session, setPickListHeaderInfoParams);
        }

        public void PickByPickListLine(BLRequestContext request, PickByPickListLineParams pickByPickListLineParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxPickListProvider.PickByPickListLine(session, pickByPickListLineParams);

        }

        public void PickByItemCode(BLRequestContext request, PickByItemCodeParams pickByItemCodeParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxPickListProvider.PickByItemCode(session, pickByItemCodeParams);

        }

        public void SkipPickingByPickListLine(BLRequestContext request, SkipPickingByPickListLineParams skipPickingByPickListLineParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxPickListProvider.SkipPickingByPickListLine(session, skipPickingByPickListLineParams);

        }

        public void SetPickListLineInfo(BLRequestContext request, SetPickListLineInfoParams setPickListLineInfoParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxPickListProvider.SetPickListLineInfo(session, setPickListLineInfoParams);
        }

        /// <summary>
        /// The header and line getters return provider results directly, with no caching or
        /// conversion.
        /// </summary>
        public GetPickListHeaderInfoResult GetPickListHeaderInfo(BLRequestContext request, GetPickListHeaderInfoParams getPickListHeaderInfoParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxPickListProvider.GetPickListHeaderInfo(session, getPickListHeaderInfoParams);
        }

        public GetPickListLineInfoResult GetPickListLineInfo(BLRequestContext request, GetPickListLineInfoParams getPickListLineInfoParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxPickListProvider.GetPickListLineInfo(session, getPickListLineInfoParams);
        }

        /// <summary>
        /// Move order headers and lines are read separately, each with its own parameter object.
        /// </summary>
        public GetMoveOrderHeadersResult GetMoveOrderHeaders(BLRequestContext request, GetMoveOrderHeadersParams getMoveOrderHeadersParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxMoveOrderProvider.GetMoveOrderHeaders(session, getMoveOrderHeadersParams);
        }
        public GetMoveOrderLinesResult GetMoveOrderLines(BLRequestContext request, GetMoveOrderLinesParams getMoveOrderLinesParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxMoveOrderProvider.GetMoveOrderLines(session, getMoveOrderLinesParams);
        }

        /// <summary>
        /// Login is resolved against a company session first, so a company missing from Sessions
        /// fails before any credentials are checked.
        /// </summary>
        public LoginResult Login(BLRequestContext request, LoginParams loginParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            return this.PmxAuthenticationProvider.Login(session, loginParams);
        }

        public void LogoutUser(BLRequestContext request, LogoutUserParams logoutUserParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxAuthenticationProvider.LogoutUser(session, logoutUserParams);
        }
        public void LogoutToken(BLRequestContext request, LogoutTokenParams logoutTokenParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxAuthenticationProvider.LogoutToken(session, logoutTokenParams);
        }

        /// <summary>
        /// Returns true for a null or empty company, and otherwise only when a session exists for
        /// it, compared case-insensitively. With "SBODemo" registered, "" gives true, "sbodemo"
        /// gives true and "Other" gives false. A non-empty name before SetDatabases throws
        /// NullReferenceException.
        /// </summary>
        public bool CheckCompany(string company)
        {
            if (!string.IsNullOrEmpty(company))
            {
                if (!Sessions.ContainsKey(company))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike the request methods, token checks and refreshes use no company session and go
        /// straight to the authentication provider.
        /// </summary>
        public CheckTokenResult CheckToken(CheckTokenParams checkTokenParams)
        {
            return this.PmxAuthenticationProvider.CheckToken(checkTokenParams);
        }

        public void UpdateWebApiTokens()
        {
            this.PmxAuthenticationProvider.UpdateTokens();
        }

        /// <summary>
        /// Uses IsNullOrWhiteSpace, so "  " returns false here while CheckCompany returns true for
        /// it. An unknown company also returns false instead of throwing.
        /// </summary>
        public bool GetFeedbackActivation(string company)
        {
            if (!string.IsNullOrWhiteSpace(company) && Sessions.ContainsKey(company))
            {
                return this.PmxFeedbackProvider.GetFeedbackActivation(this.Sessions[company]);
            }
            else return false;
        }

        /// <summary>
        /// Does no existence check. An unregistered company throws KeyNotFoundException from the
        /// indexer before the provider is called.
        /// </summary>
        public void SaveFeedbackDataToDatabase(string company, Dictionary<string, int> counters, string startupDurationSecondsString)
        {
            this.PmxFeedbackProvider.SaveFeedbackDataToDatabase(this.Sessions[company], counters, startupDurationSecondsString);
        }

        /// <summary>
        /// Both cycle count operations take the company session from the request and return
        /// nothing.
        /// </summary>
        public void DirectCycleCountStockRecord(BLRequestContext request, DirectCycleCountStockRecordParams directCycleCountStockRecordParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxCycleCountProvider.DirectCycleCountStockRecord(session, directCycleCountStockRecordParams);
        }

        public void DirectCycleCountItemOnLocation(BLRequestContext request, DirectCycleCountItemOnLocationParams directCycleCountItemOnLocationParams)
        {
            ConnectionParams session = this.Sessions[request.AuthenticationContext];
            this.PmxCycleCountProvider.DirectCycleCountItemOnLocation(session, directCycleCountItemOnLocationParams);
        }
    }
}
