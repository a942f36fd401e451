/*
 * Plugs the WMS controllers into a host through IWebAPIModuleBase. Initialize installs a one-time
 * assembly resolver and registers this module, the controller types and a business-layer instance
 * in Unity. It then returns the database entries as adjusted by that instance. The feedback
 * methods keep per-company activation flags and last-save times on WMSFeedbackController.
 * GetWmsFeedbackActivation sets the entries that SaveFeedbackDataToWmsDatabase later reads for a
 * company.
 */
using BxServiceBrokerWebAPIBase;
using BxServiceLib.Configuration;
using Unity;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace WMSWebAPI
{
    public class WMSWebAPI : IWebAPIModuleBase
    {
        private NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        private WMSBLL.WMSBLL myBll;

        protected List<DatabaseEntry> Databases { get; set; }
        protected BxServiceConfigurationManager ServiceConfigurationManager { get; set; }

        private static int _resolverRegistered;
        private static readonly string ModuleDir =
            Path.GetDirectoryName(typeof(WMSWebAPI).Assembly.Location);

        public void Initialize(IUnityContainer unity, ref string serializedDatabaseEntries)
        {
            RegisterResolver();

            Databases = DatabaseEntry.ToList(serializedDatabaseEntries);

            // Registered so controllers built by Unity receive this module through their WMSWebAPI
            // constructor parameter.
            unity.RegisterInstance(this);
            unity.RegisterType<WMSPicklistProposalController>();
            unity.RegisterType<WMSPicklistController>();
            unity.RegisterType<WMSMoveController>();
            unity.RegisterType<WMSMoveOrderController>();
            unity.RegisterType<WMSPurchaseOrderController>();
            unity.RegisterType<WMSSalesOrderController>();
            unity.RegisterType<WMSProductionOrderController>();
            unity.RegisterType<WMSStockTransferRequestController>();
            unity.RegisterType<WMSPurchaseDeliveryNoteController>();
            unity.RegisterType<WMSBeasIntegrationController>();
            unity.RegisterType<WMSLogisticUnitIDController>();
            unity.RegisterType<WMSAuthenticationController>();
            unity.RegisterType<WMSCycleCountController>();

            myBll = new WMSBLL.WMSBLL();
            myBll.InitProviders();

            List<DatabaseEntry> fixedDatabases = myBll.SetDatabases(Databases);
            // The parameter is in/out: the host's serialized list is replaced by the list
            // SetDatabases returns.
            serializedDatabaseEntries = DatabaseEntry.FromList(fixedDatabases);

            // Registered after providers and databases are set, so controllers resolved later
            // receive this configured instance.
            unity.RegisterInstance(myBll);
        }

        public void UpdateWebApiTokens()
        {
            myBll.UpdateWebApiTokens();
        }

        public void GetWmsFeedbackActivation(string company)
        {
            try
            {
                WMSFeedbackController.RegisterCompany(company);

                // Stamping the time here starts the one-hour window checked by
                // SaveFeedbackDataToWmsDatabase.
                WMSFeedbackController.CompanyActiveFeedback[company] = myBll.GetFeedbackActivation(company);
                WMSFeedbackController.CompanyLastFeedbackSave[company] = DateTime.Now;
            }
            catch (Exception ex)
            {
                // Combines the outer and first inner messages; a null inner adds nothing. The
                // exception is logged, not rethrown.
                string errorMessage = ex.Message + (ex.InnerException != null ? " InnerException: " + ex.InnerException.Message : null);
                Logger.Error("Feedback error: " + errorMessage);
            }
        }

        public void SaveFeedbackDataToWmsDatabase(string company, string startupDurationSecondsString)
        {
            DateTime currentDateTime = DateTime.Now;
            // Proceeds only when strictly more than an hour has passed: last save 10:00, now 10:30
            // does nothing; 11:00:01 proceeds; exactly 11:00 does not.
            if (currentDateTime - WMSFeedbackController.CompanyLastFeedbackSave[company] > new TimeSpan(1, 0, 0))
            {
                if (WMSFeedbackController.CompanyActiveFeedback[company])
                {
                    // Counters are read and cleared only while feedback is active.
                    myBll.SaveFeedbackDataToDatabase(company, WMSFeedbackController.GetFunctionCallCountersAndClear(company), startupDurationSecondsString);
                }
                // Activation is refreshed and the time reset even when nothing was saved, so the
                // next check waits another hour.
                WMSFeedbackController.CompanyActiveFeedback[company] = myBll.GetFeedbackActivation(company);
                WMSFeedbackController.CompanyLastFeedbackSave[company] = currentDateTime;
            }
        }

        private static void RegisterResolver()
        {
            // Exchange returns the old value, so only the first caller sees 0 and subscribes;
            // repeated or concurrent calls return without adding the handler twice.
            if (Interlocked.Exchange(ref _resolverRegistered, 1) == 1) return;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var requested = new AssemblyName(args.Name);

            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Matches by simple name, case-insensitively, ignoring version and culture, so an
                // already loaded assembly of any version satisfies the request.
                if (string.Equals(loaded.GetName().Name, requested.Name, StringComparison.OrdinalIgnoreCase))
                    return loaded;
            }

            // Otherwise probes this module's directory, then the application base directory, and
            // loads the first Name.dll found.
            foreach (string dir in new[]
            {
                ModuleDir,
                AppDomain.CurrentDomain.BaseDirectory,
            })
            {
                string candidate = Path.Combine(dir, requested.Name + ".dll");
                if (File.Exists(candidate))
                    return Assembly.LoadFrom(candidate);
            }

            return null;
        }
    }
}
