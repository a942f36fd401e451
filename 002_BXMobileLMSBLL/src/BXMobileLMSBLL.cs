/*
 * Serves requests from mobile warehouse clients against one or more configured company databases.
 * SetDatabases must run first: for each database entry it builds connection parameters, a
 * business-transaction object and a license checker, stores all three under the company database
 * name, and starts a background worker thread. Each later request uses its AuthenticationContext
 * as that key to pick the matching session and business object. It then reads settings, employees,
 * business places, printers or bin stock through the business object and turns the rows into
 * client data through the shared converter. License checks go through the per-company checker,
 * which can also register a new terminal automatically.
 */
#region Using directives

using System;
using System.Collections.Generic;

using BxLibCore;
using BxDALInterfaces;

using BxServiceLib.Configuration;

using BxMobileLMSDataSets;

using BxMobileLMSBusinessLogicTransactions;

using System.Linq;
using System.Threading;

using TxBOImplementations;

using TxExtensionModulesBoImpl;
using TxDataSets;

#endregion

namespace BXMobileLMSBLL
{
    public partial class BXMobileLMSBLL : BXMobileLMSServices.ILMSServices
    {
        /// <summary>
        /// Shared by every request and every company; turns data-set rows into the client-side data
        /// types.
        /// </summary>
        private readonly BXMobileLMSDataConverter myDataConverter;

        /// <summary>
        /// License checker per company database name, filled by SetDatabases and read by
        /// LicenseGetDebugInfo, CheckLicense and GetLicenses.
        /// </summary>
        private Dictionary<string, TxLicenseCheckerUtil> LicenseCheckers { get; set; }

        /// <summary>
        /// Business-transaction object per company database name; each one has its sequence
        /// services initialized for its own session.
        /// </summary>
        private Dictionary<string, BxMobileLMSBusinessTransactions> FensanixScanBLLs { get; set; }

        /// <summary>
        /// Basic and server module tokens, passed as a pair to the license checker by
        /// CheckFensanixScanLicense.
        /// </summary>
        public const string TheFensanixScanModuleToken = "BXMOBILEWH9-BASIC";
        public const string TheFensanixScanModuleTokenServer = "BXMOBILEWH9-SERVER";

        /// <summary>
        /// Connection parameters per company database name. The dictionary is null until
        /// SetDatabases runs, so a request before that fails on lookup; only
        /// GetStartUpConfiguration tests for null.
        /// </summary>
        private Dictionary<string, BxDBConnectionParams> Sessions { get; set; }

        /// <summary>
        /// Entries as last passed to SetDatabases; the three dictionaries above are rebuilt from
        /// this list.
        /// </summary>
        private List<DatabaseEntry> Databases { get; set; }

        /// <summary>
        /// Sent to clients part by part in GetStartUpConfiguration.
        /// </summary>
        public Version ServerVersion { get; set; }

        public string DiagnosticLogPath { get; set; }

        /// <summary>
        /// Only stores the version and creates the converter; no company is usable until
        /// SetDatabases is called.
        /// </summary>
        public BXMobileLMSBLL(Version serverVersion)
        {
            var hack = BxMobileLMSDataSet.Me; // brutally reference the assembly here to avoid types not being serialized:
            ServerVersion = serverVersion;
            myDataConverter = new BXMobileLMSDataConverter();
        }

        #region ILMSServices Members

        /// <summary>
        /// Replaces all per-company state with fresh dictionaries, so a company missing from the
        /// new list becomes unknown to every request. Two entries with the same database name make
        /// Dictionary.Add throw, with the earlier entries already registered and their threads
        /// already started. Each call starts one more worker thread per entry; nothing here stops
        /// threads from an earlier call.
        /// </summary>
        public void SetDatabases(List<DatabaseEntry> dblist)
        {
            Databases = dblist;

            LicenseCheckers = new Dictionary<string, TxLicenseCheckerUtil>();
            FensanixScanBLLs = new Dictionary<string, BxMobileLMSBusinessTransactions>();
            Sessions = new Dictionary<string, BxDBConnectionParams>();
            foreach (var dbEntry in Databases)
            {
                var dbServer = dbEntry.Server;
                // HANADB connections carry the port in the server string; for example, server srv
                // with port 30015 gives srv:30015.
                if (dbEntry.SQLVersion == "HANADB")
                {
                    dbServer = dbServer + ":" + BxCoreUtility.IntToString(dbEntry.Port);
                }

                // Tags the connection with a fixed add-on short name and the version of this
                // executing assembly.
                var session = new BxDBConnectionParams(dbServer, dbEntry.DatabaseName,
                        dbEntry.SAPUsername, dbEntry.SAPPassword, dbEntry.Language, dbEntry.SQLUser, dbEntry.SQLPassword, false)
                    {
                        AddOnShortName = "BXMBL",
                        AddOnVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                        ForceUnTrustedConnectionWithSBODI = true
                    };

                // Maps the configured SQLVersion text to a server type. Text outside these seven
                // cases leaves DbServerType at whatever the constructor set.
                switch (dbEntry.SQLVersion)
                {
                    case "MSSQL 2005":
                        session.DbServerType = BxDBConnectionParams.DbServerTypeEnum.MsSql2005;
                        break;
                    case "MSSQL 2008":
                        session.DbServerType = BxDBConnectionParams.DbServerTypeEnum.MsSql2008;
                        break;
                    case "MSSQL 2012":
                        session.DbServerType = BxDBConnectionParams.DbServerTypeEnum.MsSql2012;
                        break;
                    case "MSSQL 2014":
                        session.DbServerType = BxDBConnectionParams.DbServerTypeEnum.MsSql2014;
                        break;
                    case "MSSQL 2016":
                        session.DbServerType = BxDBConnectionParams.DbServerTypeEnum.MsSql2016;
                        break;
                    case "MSSQL 2017":
                        session.DbServerType = BxDBConnectionParams.DbServerTypeEnum.MsSql2017;
                        break;
                    case "HANADB":
                        session.DbServerType = BxDBConnectionParams.DbServerTypeEnum.HanaDb;
                        break;
                    default:
                        // No action 
                        break;
                }
                BxDALforADONET.BxADONETTransaction.AuditSequenceServiceInitialize(session); // Initialize sequence services before anything pulled (sets up static variable values)
                // The business object's own sequence services are set up for this session only
                // after the static audit setup above has run.
                var bll = new BxMobileLMSBusinessTransactions();
                bll.InitializeSequenceServices(session, true);
                TxLog.LogSeqServiceInit(bll.GetSequenceService(), session.CompanyDB);
                // Must run before GetConfiguration, which reads Is_SBO900_PL09 to set the three
                // picking-force flags.
                bll.SetIs_SBO900_PL09();
                // Both dictionaries use session.CompanyDB as key, so clients must send that same
                // name as AuthenticationContext.
                FensanixScanBLLs.Add(session.CompanyDB, bll);
                Sessions.Add(session.CompanyDB, session);
                // Loads licensing data for this machine. Auto-adding of terminals is switched on
                // for every company, and CheckLicense relies on that flag.
                var licenseChecker = new TxLicenseCheckerUtil(session, true);
                licenseChecker.LicensingInitializeAndLoadDataForMachineHardware();
                licenseChecker.AutoAddTerminalsEnabled = true;
                LicenseCheckers.Add(session.CompanyDB, licenseChecker);
                // Runs last, once the business object, session and license checker are registered.
                // The thread is neither kept nor joined.
                StartStrategyThreadIfNeeded(bll, session);
            }
        }

        /// <summary>
        /// A null or empty company passes without any lookup. A named company missing from Sessions
        /// throws. Otherwise the method returns true; it never returns false.
        /// </summary>
        public bool CheckCompany(string company)
        {
            if (!string.IsNullOrEmpty(company))
            {
                if (!Sessions.ContainsKey(company))
                    throw new Exception("Unknown/unconfigured company: " + company);
            }
            return true;
        }

        /// <summary>
        /// A new Thread is a foreground thread by default, so while Run is working it keeps the
        /// process from exiting.
        /// </summary>
        protected void StartStrategyThreadIfNeeded(BxMobileLMSBusinessTransactions bll, BxDBConnectionParams session)
        {
            var strategyWorker = new StrategyWorkerClass(bll, session);
            System.Threading.Thread t = new System.Threading.Thread(new ThreadStart(strategyWorker.Run));
            t.Start();
        }

        /// <summary>
        /// Unlike GetLicenses, this checks the company first and throws a readable message for
        /// unknown names.
        /// </summary>
        public string LicenseGetDebugInfo(string company)
        {
            if (!Sessions.ContainsKey(company))
                throw new Exception("Unknown/unconfigured company: " + company);

            return LicenseCheckers[company].LicensingGetDebugInfo();
        }

        /// <summary>
        /// Checks the basic and server module token pair for this employee and client. See
        /// CheckLicense for the auto-add path.
        /// </summary>
        public bool CheckFensanixScanLicense(string company, string employeeStr, string clientAddress, string clientDeviceId)
        {
            return CheckLicense(company, employeeStr, clientAddress, TheFensanixScanModuleToken, TheFensanixScanModuleTokenServer, clientDeviceId);
        }

        /// <summary>
        /// Validates the company and a nonzero employee number, then asks the checker whether this
        /// employee, address and device hold the module. When that is refused, a device id is
        /// present and auto-add is enabled, it tries to register the device as a new terminal.
        /// Success is reported by throwing, so the current request is not served and the client
        /// must repeat it. A failed auto-add, or a null device id, gives false.
        /// </summary>
        private bool CheckLicense(string company, string employeeStr, string clientAddress, string moduleToken, string moduleTokenServer, string clientDeviceId)
        {
            if (!Sessions.ContainsKey(company))
                throw new Exception("Unknown/unconfigured company: " + company);
            // An employee string that parses to 0 is rejected before any license lookup.
            if (BxCoreUtility.IntParse(employeeStr) == 0)
                throw new Exception("User is required for this request");

            if (LicenseCheckers[company].LicensingCheckModuleTagForEmployeeTerminalServer(moduleToken, moduleTokenServer,
                            BxCoreUtility.IntParse(employeeStr), clientAddress, clientDeviceId))
                return true;
            else
            {
                if (clientDeviceId != null && LicenseCheckers[company].AutoAddTerminalsEnabled)
                {
                    // Example: employee 12 gives 'Employee: 12 IP: ', then the client address,
                    // then ' Token: ' and the basic module token.
                    string auditInfo = string.Format("Employee: {0} IP: {1} Token: {2}", employeeStr, clientAddress, moduleToken);

                    if (LicenseCheckers[company].LicensingAutoAddTerminal(moduleToken, moduleTokenServer, BxCoreUtility.IntParse(employeeStr),
                        clientDeviceId, auditInfo))
                    {
                        // Throwing instead of returning true makes the client show this message
                        // and repeat the action.
                        throw new Exception("New terminal successfully added, please repeat action to continue.");
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Has no company check, so an unknown name makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public List<Tuple<string, int, int>> GetLicenses(string company)
        {
            return LicenseCheckers[company].LicensingGetModuleLicenseCounts();
        }

        /// <summary>
        /// Builds the client configuration from per-company config values. Each value is read by
        /// key, with a fallback value passed alongside it, and then a few flags are adjusted so
        /// that they don't conflict.
        /// </summary>
        public BXMobileLMSData.Configuration GetConfiguration(BLServicesBaseInterfaces.BLRequestContext request)
        {
            var session = Sessions[request.AuthenticationContext];
            var bll = FensanixScanBLLs[request.AuthenticationContext];

            // Kept in string form so it can serve as the fallback for GetConfigValue. ToEnum then
            // turns each of the six pre-fill results back into the enum.
            var qtyPreFillTypeDefaultValue =
                BXMobileLMSData.Enums.VVQuantityPreFillType.ToString(
                    BXMobileLMSData.Enums.VVQuantityPreFillType.VVQuantityPreFillTypeEnum.PrefillWithAvailableQuantity);

            // ServerTime is local server time, unlike GetServerTime, which returns UTC. The three
            // PickingForce flags come from Is_SBO900_PL09 rather than from config.
            // DiagnosticLogEnableDevice is read for employee 0, not for a real employee.
            var config = new BXMobileLMSData.Configuration
            {
                ServerTime = DateTime.Now,
                DecimalPlacesQuantities = bll.SBOAdministrationGet(session).QuantitiesAccuracySBO,
                PrefillQtyForGoodsReceiptPO = BXMobileLMSData.Enums.VVQuantityPreFillType.ToEnum(bll.GetConfigValue(session, "BXMLGRQ", qtyPreFillTypeDefaultValue)),
                PrefillQtyForTransferRequest = BXMobileLMSData.Enums.VVQuantityPreFillType.ToEnum(bll.GetConfigValue(session, "BXMPQSTR", qtyPreFillTypeDefaultValue)),
                PrefillQtyForIssueForProduction = BXMobileLMSData.Enums.VVQuantityPreFillType.ToEnum(bll.GetConfigValue(session, "BXMLIPPQ", qtyPreFillTypeDefaultValue)),
                PrefillQtyForPicking = BXMobileLMSData.Enums.VVQuantityPreFillType.ToEnum(bll.GetConfigValue(session, "BXMLPKPQ", qtyPreFillTypeDefaultValue)),
                PrefillQtyForReceiptFromProduction = BXMobileLMSData.Enums.VVQuantityPreFillType.ToEnum(bll.GetConfigValue(session, "BXMLRPPQ", qtyPreFillTypeDefaultValue)),
                PrefillQtyForReturnComponents = BXMobileLMSData.Enums.VVQuantityPreFillType.ToEnum(bll.GetConfigValue(session, "BXMLRCPQ", qtyPreFillTypeDefaultValue)),
                MaxNumberOfDocumentsToDisplay = bll.GetConfigValueInt(session, "BXMMNDTD", 10),
                DontCloseScreensWithCompletedQty = bll.GetConfigValueBool(session, "BXMDCSCQ", false),
                DontCloseScreenAfterPickingDelivery = bll.GetConfigValueBool(session, "BXMDCSPD", false),
                AllowIssuingMoreItemsForProductionThanPlanned = bll.GetConfigValueBool(session, "BXMAIMIP", false),
                PrefillUniqueBatchesForIssues = bll.GetConfigValueBool(session, "BXMLPFBI", false),
                PrefillUniqueBatchesForStockCounting = bll.GetConfigValueBool(session, "BXMLPFBS", false),
                MultiItemStockTransfersEnabled = bll.GetConfigValueBool(session, "BXMLMIST", false),
                StickyDestinationLocationForTransfers = bll.GetConfigValueBool(session, "BXMSDSTR", false),
                PostQuantityWhenScanningBarCode = bll.GetConfigValueBool(session, "BXMLPQSB", false),
                PickingForceAllocatedBins = (!bll.Is_SBO900_PL09),
                PickingForceAllocatedBatches = (!bll.Is_SBO900_PL09),
                PickingForceAllocatedSerials = (!bll.Is_SBO900_PL09),
                PickingRealTime = bll.GetConfigValueBool(session, "BXMRTP", true),
                PickingAllowAllocationChange = bll.GetConfigValueBool(session, "BXMACAP", false),
                StreamlinedPickingEnabled = bll.GetConfigValueBool(session, "BXMSLPE", false),
                SpeedPickingEnabled = bll.GetConfigValueBool(session, "BXMSPDPK", false),
                SequentialPickingEnabled = bll.GetConfigValueBool(session, "BXMSEQPK", false),
                SalesOrderScanItemCode = bll.GetConfigValueBool(session, "BXMSISO", false),
                PickingScanItemCode = bll.GetConfigValueBool(session, "BXMSIDP", false),
                KeepFocusOnPreparedLine = bll.GetConfigValueBool(session, "BXKFPLAP", false),
                AllowSelectingFindStocksLocation = bll.GetConfigValueBool(session, "BXMSFSLP", false),
                AllowSelectingFindStocksBatch = bll.GetConfigValueBool(session, "BXMASFSB", false),
                SalesReturnDocLocationMustBeTheSame = bll.GetConfigValueBool(session, "BXMRLMBS", false),
                CreditNoteDocLocationMustBeTheSame = bll.GetConfigValueBool(session, "BXMCLMBS", false),
                DisplayAllSheetBinsForQuickCounting = bll.GetConfigValueBool(session, "BXMDBFQC", false),
                GuidedQuickCounting = bll.GetConfigValueBool(session, "BXMGQCNT", false),
                RestrictedZoneHandlingInQuickCounting = bll.GetConfigValueBool(session, "BXMRZHQC", false),
                InventoryCountingAutoBookUnit = bll.GetConfigValueBool(session, "BXMICABU", false),
                UseButtonsOnMainMenu = bll.GetConfigValueBool(session, "BXMBUTMN", false),
                CompletedInventoryTransferRequestLinesLast = bll.GetConfigValueBool(session, "BXMCITRL", false),
                ShowStockCountingDataOnScanners = bll.GetConfigValueBool(session, "BXMSCDOS", true),
                BarCodePrefix = bll.GetConfigValue(session, "BXMBCPF", string.Empty),
                BarCodeSuffix = bll.GetConfigValue(session, "BXMBCSF", string.Empty),
                GS1128Separator = bll.GetConfigValue(session, "BXMGSSP", string.Empty),
                CodeIDType = BXMobileLMSData.Enums.VVCodeIDType.ToEnum(
                    bll.GetConfigValue(session, "BXMCIDT", BXMobileLMSData.Enums.VVCodeIDType.ToString(
                        BXMobileLMSData.Enums.VVCodeIDType.VVCodeIDTypeEnum.PrivateList))),
                DetailedMobileLog = bll.GetConfigValueBool(session, "BXMDETML", true),
                TimeoutInterval = bll.GetConfigValueInt(session, "BXMTOIV", 0),
                PickListReleaseOnTimeout = bll.GetConfigValueBool(session, "BXMPLRTO", false),
                PickListLinesQuickRefreshMode = bll.GetConfigValueBool(session, "BXMQ001", false),
                GoodsReceiptPOQuickRefreshMode = bll.GetConfigValueBool(session, "BXMQ002", false),
                OptimizedSerialHandling = bll.GetConfigValueBool(session, "BXMGROSH", false),
                //Following are application configs
                MessageTimeout = bll.GetConfigValueInt(session, "BXMMSGTO", 0),
                DiagnosticLogEnableDevice = bll.Employees_GetDiagnosticModeEnabled(session, 0),
                AllowDifferentTargetBinLocationThanSTDraft = bll.GetConfigValueBool(session, "BXDTBLST", false)
            };
            // Real-time picking switches speed picking off. With the fallback values
            // (PickingRealTime true), speed picking is always false unless its key sets real-time
            // picking off.
            if (config.PickingRealTime)
                config.SpeedPickingEnabled = false;

            // Checked after the rule above, so a speed-picking flag turned off there also turns
            // sequential picking off.
            if (!config.SpeedPickingEnabled)
                config.SequentialPickingEnabled = false;

            return config;
        }

        /// <summary>
        /// Ignores the request and needs no configured company; the result is in UTC.
        /// </summary>
        public DateTime GetServerTime(BLServicesBaseInterfaces.BLRequestContext request)
        {
            return DateTime.UtcNow;
        }

        /// <summary>
        /// Preferences are only loaded when the PIN matches an employee. With no match, the
        /// converter gets a null row and null preferences. A null result skips the diagnostic-mode
        /// lookup.
        /// </summary>
        public BXMobileLMSData.Employee GetEmployeeDetailsByPINCode(BLServicesBaseInterfaces.BLRequestContext request, string pinCode)
        {
            var session = Sessions[request.AuthenticationContext];
            var bll = FensanixScanBLLs[request.AuthenticationContext];
            var item = bll.Employees_GetByPinCode(session, pinCode);
            BxMobileLMSDataSet.UserPreferencesDataTable userPreferences = item == null ? null : bll.Employees_GetUserPreferencesByEmployeeID(session, item.EmployeeIDSBO);
            BXMobileLMSData.Employee result = myDataConverter.GetEmployeeData(item, userPreferences, pinCode);
            if (result != null)
                result.DiagnosticLoggingEnable = bll.Employees_GetDiagnosticModeEnabled(session, result.EmployeeID);
            return result;
        }

        /// <summary>
        /// Passes the lookup result straight to the converter, with no null check in this method.
        /// </summary>
        public BXMobileLMSData.BusinessPlace GetBusinessPlaceByID(BLServicesBaseInterfaces.BLRequestContext request, int bplId)
        {
            var session = Sessions[request.AuthenticationContext];
            var bll = FensanixScanBLLs[request.AuthenticationContext];
            var item = bll.BusinessPlaces_GetByBPLId(session, bplId);
            return myDataConverter.GetBusinessPlace(item);
        }

        /// <summary>
        /// One business place per returned row, in query order; a query with no rows gives an empty
        /// list.
        /// </summary>
        public List<BXMobileLMSData.BusinessPlace> GetBusinessPlacesForEmployeeID(BLServicesBaseInterfaces.BLRequestContext request, int employeeId)
        {
            var result = new List<BXMobileLMSData.BusinessPlace>();
            var session = Sessions[request.AuthenticationContext];
            var bll = FensanixScanBLLs[request.AuthenticationContext];
            var items = bll.BusinessPlaces_QueryForEmployeeID(session, employeeId);
            foreach (BxMobileLMSDataSet.BusinessPlacesRow item in items)
                result.Add(myDataConverter.GetBusinessPlace(item));
            return result;
        }

        /// <summary>
        /// Converts each row from the printer query for the employee into a Printer, in query
        /// order.
        /// </summary>
        public List<BXMobileLMSData.Printer> GetActivePrintersByEmployeeID(BLServicesBaseInterfaces.BLRequestContext request, int employeeId)
        {
            var result = new List<BXMobileLMSData.Printer>();
            var session = Sessions[request.AuthenticationContext];
            var bll = FensanixScanBLLs[request.AuthenticationContext];
            var items = bll.Printers_QueryPrintersForEmployeeID(session, employeeId, true);
            foreach (BxMobileLMSDataSet.PrintersRow item in items)
                result.Add(myDataConverter.GetPrinter(item));
            return result;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison with the stored MobilePassword; two null strings
        /// compare as equal.
        /// </summary>
        public bool TryLogin(BLServicesBaseInterfaces.BLRequestContext request, int employeeId, string password)
        {
            var session = Sessions[request.AuthenticationContext];
            var bll = FensanixScanBLLs[request.AuthenticationContext];
            var user = bll.Employees_GetByID(session, employeeId);
            return (string.CompareOrdinal(password, user.MobilePassword) == 0);
        }

        /// <summary>
        /// Unlike the other requests, this first tests for uninitialized or unknown companies and
        /// throws a message the client can show. It then fills display settings from the company
        /// administration record: formats, separators, accuracies and currency, plus the server
        /// version and the broker kill timeout.
        /// </summary>
        public object GetStartUpConfiguration(BLServicesBaseInterfaces.BLRequestContext request)
        {
            if (Sessions == null || !Sessions.ContainsKey(request.AuthenticationContext))
            {
                throw new Exception("Can't connect to database '" + request.AuthenticationContext + "'. It is configured on the client, but it has already been removed/deactivated from the Service Broker.");
            }
            var session = Sessions[request.AuthenticationContext];
            var bll = FensanixScanBLLs[request.AuthenticationContext];
            // The server name is upper-cased, and a null or empty one becomes an empty string.
            // Language is left empty and the time separator is fixed to a colon.
            var data = new BxServiceCommon.Data.AdminInfo
            {
                ApplicationName = "Fensanix Scan",
                HostAddOnID = "MBWH9",
                DatabaseName = session.CompanyDB,
                ServerName = string.IsNullOrEmpty(session.Server) ? string.Empty : session.Server.ToUpper(),
                Language = "",
                OnLine = true,
                TimeSeparator = ":"
            };
            var sboAdmin = bll.SBOAdministrationGet(session);
            data.CompanyName = sboAdmin.CompanyNameSBO;
            data.DateSeparator = sboAdmin.DateSeparatorSBO;
            data.MultipleBranches = bll.BusinessPlaces_IsBranchMode(session);
            string template;
            // Maps the company date template code to a pattern with '!' in place of the separator.
            // Unknown codes fall back to the year-month-day pattern.
            switch (sboAdmin.DateTemplateSBO)
            {
                case "0": template = "dd!MM!yy";
                    break;
                case "1": template = "dd!MM!yyyy";
                    break;
                case "2": template = "MM!dd!yy";
                    break;
                case "3": template = "MM!dd!yyyy";
                    break;
                case "4": template = "yyyy!MM!dd";
                    break;
                case "5": template = "dd!MMMM!yyyy";
                    break;
                default: template = "yyyy!MM!dd";
                    break;
            }
            // Quotes the separator as a literal so that date formatting never reads it as a format
            // character. For example, code 1 with separator '.' gives dd'.'MM'.'yyyy.
            data.DateFormatString = template.Replace("!", "'" + data.DateSeparator + "'");
            // Code 1 gives 12-hour time with an AM/PM designator; code 0 and any other code give
            // 24-hour HH:mm.
            switch (sboAdmin.TimeTemplateSBO)
            {
                case "0": data.TimeFromatString = "HH:mm";
                    break;
                case "1": data.TimeFromatString = "hh:mm tt";
                    break;
                default: data.TimeFromatString = "HH:mm";
                    break;
            }
            data.DecimalSeparator = sboAdmin.DecimalSeparatorSBO;
            data.ThousandSeparator = sboAdmin.ThousandthsSeparatorSBO;
            data.ValueDigits = sboAdmin.AmountsAccuracySBO;
            data.PriceDigits = sboAdmin.PricesAccuracySBO;
            data.RateDigits = sboAdmin.RatesAccuracySBO;
            data.QuantityDigits = sboAdmin.QuantitiesAccuracySBO;
            data.PercentDigits = sboAdmin.PercentAccuracySBO;
            data.MeasurementDigits = sboAdmin.UnitsAccuracySBO;
            data.SystemCurrency = sboAdmin.SystemCurrencySBO;
            // Only 'N' gives position 1; 'Y' and any other value give 4.
            switch (sboAdmin.DisplayCurrencyOnTheRightSBO)
            {
                case "N": data.SystemCurrencyPosition = 1;
                    break;
                case "Y": data.SystemCurrencyPosition = 4;
                    break;
                default: data.SystemCurrencyPosition = 4;
                    break;
            }
            // Sent as four separate numbers. A Version built from only two parts reports -1 for
            // Build and Revision.
            data.ServerVersionMajor = ServerVersion.Major;
            data.ServerVersionMinor = ServerVersion.Minor;
            data.ServerVersionBuild = ServerVersion.Build;
            data.ServerVersionRevision = ServerVersion.Revision;
            // Comes from the broker's configuration singleton, not from the company database.
            data.KillTimeout = BxServiceBroker.BrokerConfiguration.Me.KillTimeSeconds;
            data.Country = bll.GetSBOCompanyInfo(session).CompanyLawsSetSBO;
            return data;
        }

        /// <summary>
        /// Always true, without touching the database or the request.
        /// </summary>
        public bool IsConnectionAlive(BLServicesBaseInterfaces.BLRequestContext request)
        {
            return true;
        }

        /// <summary>
        /// Looks up each of six expected column names in the query's field names, where IndexOf
        /// gives -1 for a missing name. The indexes are returned both as out values and as a
        /// name-to-index map.
        /// </summary>
        private static BxDictionary<string, int> BinLocationStocks_GetFieldNameIndexes(
            BoUserQueries.ExecuteResultTable userQueryResults, out int warehouseIdx, out int binCodeIdx, out int itemCodeIdx, out int itemNameIdx, out int onHandQtyIdx, out int managedByIdx)
        {
            var fieldIndexes = new BxDictionary<string, int>();
            warehouseIdx = userQueryResults.FieldNames.IndexOf("Warehouse");
            fieldIndexes.Add("Warehouse", warehouseIdx);
            binCodeIdx = userQueryResults.FieldNames.IndexOf("BinLocation");
            fieldIndexes.Add("BinLocation", binCodeIdx);
            itemCodeIdx = userQueryResults.FieldNames.IndexOf("ItemCode");
            fieldIndexes.Add("ItemCode", itemCodeIdx);
            itemNameIdx = userQueryResults.FieldNames.IndexOf("ItemName");
            fieldIndexes.Add("ItemName", itemNameIdx);
            onHandQtyIdx = userQueryResults.FieldNames.IndexOf("OnHandQuantity");
            fieldIndexes.Add("OnHandQuantity", onHandQtyIdx);
            managedByIdx = userQueryResults.FieldNames.IndexOf("ManagedBy");
            fieldIndexes.Add("ManagedBy", managedByIdx);

            // With no rows, the indexes come back unchecked, so -1 values can pass out. The caller
            // reads them only when rows exist.
            if (userQueryResults.Rows == null || userQueryResults.Rows.Count < 1)
            {
                return fieldIndexes;
            }

            // Collects every missing name before throwing. For example, missing ItemName and
            // ManagedBy gives 'ItemName ManagedBy column(s) missing from user query result'.
            string missingColumns = string.Empty;
            if (warehouseIdx == -1) missingColumns += "Warehouse ";
            if (binCodeIdx == -1) missingColumns += "BinLocation ";
            if (itemCodeIdx == -1) missingColumns += "ItemCode ";
            if (itemNameIdx == -1) missingColumns += "ItemName ";
            if (onHandQtyIdx == -1) missingColumns += "OnHandQuantity ";
            if (managedByIdx == -1) missingColumns += "ManagedBy ";
            if (missingColumns.Length > 0) throw new Exception(missingColumns + "column(s) missing from user query result");

            return fieldIndexes;
        }

        /// <summary>
        /// Takes one of two paths. A custom user query runs when the client marks the request as a
        /// query screen and that query exists in the company. Otherwise the built-in batch, serial
        /// and normal stock queries run. The custom path returns rows in query order, without
        /// sorting or limit; the built-in path sorts and may cap the list.
        /// </summary>
        public List<BXMobileLMSData.BinLocationStock> GetBinLocationStocks(
            BLServicesBaseInterfaces.BLRequestContext request, string warehouse, string binLocation,
            string itemCode, string batch, string serial, bool noMerge, bool sumQuantities, bool loadAllSerials,
            Dictionary<string, object> userFields, bool limitResults, int branchId)
        {
            var session = Sessions[request.AuthenticationContext];
            var bll = FensanixScanBLLs[request.AuthenticationContext];
            var stocks = new List<BXMobileLMSData.BinLocationStock>();

            // Fixed name under which the custom query is looked up among the company's user
            // queries.
            string customUserQueryName = "bx_mobile_wh9_querystocks_query_custom";
            // IsQueryScreen must be equal to the string "Y"; object Equals means a stored value of
            // another type never matches.
            if (userFields != null
                && userFields.ContainsKey("IsQueryScreen") && userFields["IsQueryScreen"].Equals("Y")
                && new TxBOTransactions().UserQueries_QueryExists(session, customUserQueryName))
            {
                // The five filter values go in under fixed names before the client fields are
                // appended. A client field with one of these names makes Add throw
                // ArgumentException.
                var userFieldsPlus = new Dictionary<string, object>
                {
                    { "Warehouse", warehouse },
                    { "BinLocation", binLocation },
                    { "ItemCode", itemCode },
                    { "BatchNumber", batch },
                    { "SerialNumber", serial }
                };
                foreach (var k in userFields)
                {
                    userFieldsPlus.Add(k.Key, k.Value);
                }
                var binLocationsResults = new TxBOTransactions().UserQueries_ExecuteGeneral(session, customUserQueryName, userFieldsPlus);
                int warehouseIdx; int binCodeIdx; int itemCodeIdx; int itemNameIdx; int onHandQtyIdx; int managedByIdx;
                var fieldIndexes = BinLocationStocks_GetFieldNameIndexes(binLocationsResults, out warehouseIdx, out binCodeIdx, out itemCodeIdx, out itemNameIdx, out onHandQtyIdx, out managedByIdx);
                if (binLocationsResults.Rows != null && binLocationsResults.Rows.Count > 0)
                {
                    foreach (var t in binLocationsResults.Rows)
                    {
                        // Skips rows that are empty or whose first cell is null.
                        if (t.Count < 1 || t[0] == null) continue;

                        int itemManagedBy;
                        // A missing or non-numeric ManagedBy cell counts as no management method,
                        // so the row is added as normal stock.
                        if (t[managedByIdx] == null || !int.TryParse(t[managedByIdx].ToString(), out itemManagedBy))
                        {
                            itemManagedBy = BxMobileLMSDataSet.VVItemManagementMethod.ToInt(BxMobileLMSDataSet.VVItemManagementMethodEnum.None);
                        }

                        // The three helpers fill the same fields from the row; only the stock
                        // subtype they create differs.
                        if (itemManagedBy == BxMobileLMSDataSet.VVItemManagementMethod.ToInt(BxMobileLMSDataSet.VVItemManagementMethodEnum.Batch))
                        {
                            GetBinLocationStocksBatch(session, bll, stocks, warehouseIdx, binCodeIdx, itemCodeIdx, itemNameIdx, onHandQtyIdx, t);
                        }
                        else if (itemManagedBy == BxMobileLMSDataSet.VVItemManagementMethod.ToInt(BxMobileLMSDataSet.VVItemManagementMethodEnum.Serial))
                        {
                            GetBinLocationStocksSerial(session, bll, stocks, warehouseIdx, binCodeIdx, itemCodeIdx, itemNameIdx, onHandQtyIdx, t);
                        }
                        else // Regular stock or BOM component
                        {
                            GetBinLocationStocksNormal(session, bll, stocks, warehouseIdx, binCodeIdx, itemCodeIdx, itemNameIdx, onHandQtyIdx, t);
                        }
                    }
                }
            }
            else
            {
                // The batch query runs when a batch is given or when neither batch nor serial is
                // given. For example, batch B1 with no serial reads batch stock only.
                if (!BxCoreUtility.IsEmpty(batch) || (BxCoreUtility.IsEmpty(serial) && BxCoreUtility.IsEmpty(batch)))
                {
                    // With noMerge the converted batch rows are added as they are; otherwise the
                    // list first goes through ToBinLocationStocks.
                    var results = myDataConverter.GetBinLocationStocksBatch(bll, session, bll.BinLocationStocks_Batch_GetByWHBinLocItemCode(session, warehouse, binLocation, itemCode, batch, true, false, branchId));
                    if (results != null && results.Count > 0)
                    {
                        if (noMerge)
                            stocks.AddRange(results);
                        else
                            stocks.AddRange(BXMobileLMSData.BinLocationStockBatch.ToBinLocationStocks(results));
                    }
                }
                // The serial query runs when a serial is given or when neither is given, so a
                // request with both reads batch and serial stock. sumQuantities chooses the summed
                // query over the per-serial one.
                if (!BxCoreUtility.IsEmpty(serial) || (BxCoreUtility.IsEmpty(batch) && BxCoreUtility.IsEmpty(serial)))
                {
                    var results = myDataConverter.GetBinLocationStocksSerial(bll, session, sumQuantities
                        ? bll.BinLocationStocks_Serial_GetSumByWHBinLocItemCode(session, warehouse, binLocation, itemCode, serial, loadAllSerials, false, branchId)
                        : bll.BinLocationStocks_Serial_GetByWHBinLocItemCode(session, warehouse, binLocation, itemCode, serial, loadAllSerials, false, branchId));
                    if (results != null && results.Count > 0)
                    {
                        // Non-short-circuit OR: summed serial results are added as they are, the
                        // same as with noMerge.
                        if (noMerge | sumQuantities)
                            stocks.AddRange(results);
                        else
                            stocks.AddRange(BXMobileLMSData.BinLocationStockSerial.ToBinLocationStocks(results));
                    }
                }
                // Normal stock is read only when neither batch nor serial is given, so a filter on
                // either one leaves normal items out.
                if (BxCoreUtility.IsEmpty(batch) && BxCoreUtility.IsEmpty(serial))
                {

                    var results = GetBinLocationStocksNormal(request, warehouse, binLocation, itemCode, branchId);
                    if (results != null && results.Count > 0)
                    {
                        if (noMerge)
                            stocks.AddRange(results);
                        else
                            stocks.AddRange(BXMobileLMSData.BinLocationStockNormal.ToBinLocationStocks(results));
                    }
                }
                // Orders by warehouse, then bin, then item with the default string comparer.
                // OrderBy is stable, so ties keep the batch, serial, normal order in which the
                // stock was added.
                var sorted = stocks.OrderBy(stock => stock.WarehouseCode).ThenBy(stock => stock.BinLocationCode).ThenBy(stock => stock.ItemCode).ToList();
                // The cap comes from config, with 100 as the fallback; a value of 0 or less gives
                // an empty list.
                if (limitResults)
                    sorted = sorted.Take(bll.GetConfigValueInt(session, "BXMNLSQD", 100)).ToList();
                return sorted;
            }
            // Only the custom-query path reaches this return.
            return stocks;
        }

        /// <summary>
        /// The three members below add the stock of one custom query row: warehouse, bin, item and
        /// on hand quantity from the given columns.
        /// </summary>
        private static void GetBinLocationStocksBatch(BxDBConnectionParams session, BxMobileLMSBusinessTransactions bll, List<BXMobileLMSData.BinLocationStock> stocks,
            int warehouseIdx, int binCodeIdx, int itemCodeIdx, int itemNameIdx, int onHandQtyIdx, List<object> row)
        {
            stocks.Add(GetBinLocationStock<BXMobileLMSData.BinLocationStockBatch>(warehouseIdx, binCodeIdx, itemCodeIdx, itemNameIdx, onHandQtyIdx, row));
        }

        private static void GetBinLocationStocksSerial(BxDBConnectionParams session, BxMobileLMSBusinessTransactions bll, List<BXMobileLMSData.BinLocationStock> stocks,
            int warehouseIdx, int binCodeIdx, int itemCodeIdx, int itemNameIdx, int onHandQtyIdx, List<object> row)
        {
            stocks.Add(GetBinLocationStock<BXMobileLMSData.BinLocationStockSerial>(warehouseIdx, binCodeIdx, itemCodeIdx, itemNameIdx, onHandQtyIdx, row));
        }

        private static void GetBinLocationStocksNormal(BxDBConnectionParams session, BxMobileLMSBusinessTransactions bll, List<BXMobileLMSData.BinLocationStock> stocks,
            int warehouseIdx, int binCodeIdx, int itemCodeIdx, int itemNameIdx, int onHandQtyIdx, List<object> row)
        {
            stocks.Add(GetBinLocationStock<BXMobileLMSData.BinLocationStockNormal>(warehouseIdx, binCodeIdx, itemCodeIdx, itemNameIdx, onHandQtyIdx, row));
        }

        /// <summary>
        /// Fills the chosen stock subtype from the row's columns; a null text cell gives a null
        /// string. Quantity is read with invariant culture, so '12.5' reads as 12.5 on any server
        /// locale, and a null cell gives 0.
        /// </summary>
        private static T GetBinLocationStock<T>(int warehouseIdx, int binCodeIdx, int itemCodeIdx, int itemNameIdx, int onHandQtyIdx, List<object> row)
            where T : BXMobileLMSData.BinLocationStock, new()
        {
            return new T
            {
                WarehouseCode = row[warehouseIdx]?.ToString(),
                BinLocationCode = row[binCodeIdx]?.ToString(),
                ItemCode = row[itemCodeIdx]?.ToString(),
                ItemName = row[itemNameIdx]?.ToString(),
                Quantity = Convert.ToDecimal(row[onHandQtyIdx], System.Globalization.CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Reads the normal (neither batch nor serial) stock for the filters, one stock line per
        /// row. A null result gives null.
        /// </summary>
        private List<BXMobileLMSData.BinLocationStockNormal> GetBinLocationStocksNormal(
            BLServicesBaseInterfaces.BLRequestContext request, string warehouse, string binLocation, string itemCode, int branchId)
        {
            var session = Sessions[request.AuthenticationContext];
            var bll = FensanixScanBLLs[request.AuthenticationContext];
            var rows = bll.BinLocationStocks_Normal_GetByWHBinLocItemCode(session, warehouse, binLocation, itemCode, true, false, branchId);
            // The converter method serves as the Select projection. A null query result gives
            // null, which the caller treats like no results.
            return rows?.Select(BXMobileLMSDataConverter.GetBinLocationStock<BXMobileLMSData.BinLocationStockNormal>).ToList();
        }

        #endregion
    }
}
