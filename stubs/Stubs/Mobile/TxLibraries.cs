// Stand-in for the base libraries under the mobile product (TxBOImplementations,
// TxExtensionModulesBoImpl, TxDataSets): base business transactions and user queries, the log, the
// licence checker, and the company administration rows. The licence checker always refuses.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using TxDataSets;
using BxDALInterfaces;

namespace TxBOImplementations
{
    /// <summary>Base business transactions of a company: its stored user queries.</summary>
    public class TxBOTransactions
    {
        public bool UserQueries_QueryExists(BxDBConnectionParams session, string queryName)
        {
            return CompanyDatabase.Get(session).UserQueries.ContainsKey(queryName);
        }

        /// <summary>The query's rows whose columns equal every parameter of that name that has a
        /// value; parameters without a column of their name don't filter.</summary>
        public BoUserQueries.ExecuteResultTable UserQueries_ExecuteGeneral(BxDBConnectionParams session, string queryName, Dictionary<string, object> parameters)
        {
            BoUserQueries.ExecuteResultTable query;
            if (!CompanyDatabase.Get(session).UserQueries.TryGetValue(queryName, out query))
                throw new Exception("Unknown user query " + queryName);
            var filters = parameters.Where(p => p.Value != null && p.Value.ToString() != string.Empty && query.FieldNames.Contains(p.Key))
                .Select(p => new { Index = query.FieldNames.IndexOf(p.Key), Value = p.Value.ToString() }).ToList();
            return new BoUserQueries.ExecuteResultTable
            {
                FieldNames = query.FieldNames.ToList(),
                Rows = query.Rows.Where(r => filters.All(f => Convert.ToString(r[f.Index], CultureInfo.InvariantCulture) == f.Value)).Select(r => r.ToList()).ToList()
            };
        }
    }

    public class BoUserQueries
    {
        /// <summary>A user query's result: its column names and its rows of values.</summary>
        public class ExecuteResultTable
        {
            public List<string> FieldNames { get; set; }
            public List<List<object>> Rows { get; set; }
        }
    }

    /// <summary>Hands out document and row numbers for one company.</summary>
    public class TxSequenceService
    {
        public TxSequenceService(string companyDB, bool useAuditSequence)
        {
            CompanyDB = companyDB;
            UseAuditSequence = useAuditSequence;
        }

        public string CompanyDB { get; }

        public bool UseAuditSequence { get; }
    }

    public static class TxLog
    {
        public static void LogSeqServiceInit(TxSequenceService sequenceService, string companyDB)
        {
            Trace.TraceInformation("Sequence service initialized for " + companyDB
                + (sequenceService.UseAuditSequence ? " (audit sequence)" : string.Empty));
        }
    }
}

namespace TxExtensionModulesBoImpl
{
    /// <summary>
    /// The licence checker of one company. This stand-in holds no licence: every module check and
    /// terminal auto-add answers false and there are no licence counts.
    /// </summary>
    public class TxLicenseCheckerUtil
    {
        private readonly BxDBConnectionParams session;

        public TxLicenseCheckerUtil(BxDBConnectionParams session, bool serverMode)
        {
            this.session = session;
        }

        public bool AutoAddTerminalsEnabled { get; set; }

        /// <summary>Nothing to load: no licence is held.</summary>
        public void LicensingInitializeAndLoadDataForMachineHardware()
        {
        }

        public bool LicensingCheckModuleTagForEmployeeTerminalServer(string moduleToken, string moduleTokenServer, int employeeId, string clientAddress, string clientDeviceId)
        {
            return false;
        }

        public bool LicensingAutoAddTerminal(string moduleToken, string moduleTokenServer, int employeeId, string clientDeviceId, string auditInfo)
        {
            return false;
        }

        /// <summary>Module, licensed count, used count: none.</summary>
        public List<Tuple<string, int, int>> LicensingGetModuleLicenseCounts()
        {
            return new List<Tuple<string, int, int>>();
        }

        public string LicensingGetDebugInfo()
        {
            return "No licence is held for company " + session.CompanyDB + ".";
        }
    }
}

namespace TxDataSets
{
    /// <summary>The company's administration settings: name, formats, separators, digits, currency.</summary>
    public class AdministrationRow
    {
        public string CompanyNameSBO { get; set; }
        public string DateSeparatorSBO { get; set; }
        public string DateTemplateSBO { get; set; }
        public string TimeTemplateSBO { get; set; }
        public string DecimalSeparatorSBO { get; set; }
        public string ThousandthsSeparatorSBO { get; set; }
        public int AmountsAccuracySBO { get; set; }
        public int PricesAccuracySBO { get; set; }
        public int RatesAccuracySBO { get; set; }
        public int QuantitiesAccuracySBO { get; set; }
        public int PercentAccuracySBO { get; set; }
        public int UnitsAccuracySBO { get; set; }
        public string SystemCurrencySBO { get; set; }
        public string DisplayCurrencyOnTheRightSBO { get; set; }
    }

    public class CompanyInfoRow
    {
        public string CompanyLawsSetSBO { get; set; }
    }
}
