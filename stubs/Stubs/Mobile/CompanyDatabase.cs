// Stand-in for the company's ERP database under the mobile product's business layer: the tables
// the business transactions read and change, per company (the session's CompanyDB), in memory and
// seeded on first use from mobiledata/<company>.json beside this assembly.
using System;
using System.Collections.Generic;
using System.IO;
using BxDALInterfaces;
using Newtonsoft.Json;
using TxBOImplementations;
using static BxMobileLMSDataSets.BxMobileLMSDataSet;

namespace TxDataSets
{
    /// <summary>The number of inventory units per unit of one document line.</summary>
    public class UnitFactorRow
    {
        public int DocEntry { get; set; }
        public int LineNumber { get; set; }
        public int DocType { get; set; }
        public decimal Factor { get; set; }
    }

    public class CompanyDatabase
    {
        private static readonly Dictionary<string, CompanyDatabase> Companies = new Dictionary<string, CompanyDatabase>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The company's release as major.minor.patch level: 9.0.9 is 9.0 PL09.</summary>
        public string Release { get; set; }
        public AdministrationRow Administration { get; set; }
        public CompanyInfoRow CompanyInfo { get; set; }
        public bool BranchMode { get; set; }
        public Dictionary<string, string> Config { get; set; } = new Dictionary<string, string>();
        public List<int> DiagnosticModeEmployeeIDs { get; set; } = new List<int>();
        public List<EmployeesRow> Employees { get; set; } = new List<EmployeesRow>();
        public List<UserPreferencesRow> UserPreferences { get; set; } = new List<UserPreferencesRow>();
        public List<BusinessPlacesRow> BusinessPlaces { get; set; } = new List<BusinessPlacesRow>();
        public List<PrintersRow> Printers { get; set; } = new List<PrintersRow>();
        public List<BinLocationStocksRow> NormalStocks { get; set; } = new List<BinLocationStocksRow>();
        public List<BinLocationStocksRow> BatchStocks { get; set; } = new List<BinLocationStocksRow>();
        public List<BinLocationStocksRow> SerialStocks { get; set; } = new List<BinLocationStocksRow>();
        public List<InventoryTransactionPricingRow> Pricing { get; set; } = new List<InventoryTransactionPricingRow>();
        public List<SerialNumbersRow> SerialNumbers { get; set; } = new List<SerialNumbersRow>();
        public List<PickListsRow> PickLists { get; set; } = new List<PickListsRow>();
        public List<MobileTransactionHeadRow> Heads { get; set; } = new List<MobileTransactionHeadRow>();
        public List<MobileTransactionLineRow> Lines { get; set; } = new List<MobileTransactionLineRow>();
        public List<MobileTransactionEntryRow> Entries { get; set; } = new List<MobileTransactionEntryRow>();
        public List<UnitFactorRow> UnitFactors { get; set; } = new List<UnitFactorRow>();
        public List<InventoryTransferLinesRequestRow> StockTransferRequestLines { get; set; } = new List<InventoryTransferLinesRequestRow>();
        public List<DocumentDraftLinesRow> DraftLines { get; set; } = new List<DocumentDraftLinesRow>();
        public Dictionary<string, BoUserQueries.ExecuteResultTable> UserQueries { get; set; } = new Dictionary<string, BoUserQueries.ExecuteResultTable>();
        public int NextSerialNumber { get; set; } = 1;
        public int NextPackageNumber { get; set; } = 1;
        public int NextDocEntry { get; set; } = 1;

        /// <summary>The session's company; one without a data file is unknown.</summary>
        public static CompanyDatabase Get(BxDBConnectionParams session)
        {
            lock (Companies)
            {
                CompanyDatabase db;
                if (!Companies.TryGetValue(session.CompanyDB ?? string.Empty, out db))
                {
                    // CodeBase: where the assembly was built, also when a test runner runs a shadow copy.
                    string path = Path.Combine(Path.GetDirectoryName(new Uri(typeof(CompanyDatabase).Assembly.CodeBase).LocalPath), "mobiledata", session.CompanyDB + ".json");
                    if (string.IsNullOrEmpty(session.CompanyDB) || !File.Exists(path))
                        throw new Exception("Unknown company " + session.CompanyDB);
                    db = JsonConvert.DeserializeObject<CompanyDatabase>(File.ReadAllText(path));
                    Companies.Add(session.CompanyDB, db);
                }
                return db;
            }
        }

        /// <summary>A query hands out copies, as a database does, so a caller's change stays its own.</summary>
        public static T Copy<T>(T row)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(row));
        }
    }
}
