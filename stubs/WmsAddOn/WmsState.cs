// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had. This is
// its state: one record per company database, seeded on first use from wmsdata.json beside the
// assembly, shared by all provider instances of the process and changed only under one lock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Produmex.Sbo.Logex.Shared.DataObjects;

namespace WmsAddOn
{
    /// <summary>One document of any kind: sales, purchase and production orders, stock transfer
    /// requests, pick list proposals, pick lists, move orders, delivery notes and receipts.</summary>
    public class Document
    {
        [JsonIgnore]
        public string Kind { get; set; }
        public int DocEntry { get; set; }
        public string Status { get; set; } = "Open";
        public string CardCode { get; set; }
        public string Remarks { get; set; }
        public List<DocumentLine> Lines { get; set; } = new List<DocumentLine>();

        public DocumentLine Line(int lineNum)
        {
            return Lines.FirstOrDefault(l => l.LineNum == lineNum)
                ?? throw new Exception(string.Format("Unknown line {0} of {1} {2}", lineNum, Kind, DocEntry));
        }
    }

    /// <summary>One stock record; Luid is null for loose stock.</summary>
    public class StockLine
    {
        public int InventoryKey { get; set; }
        public int? Luid { get; set; }
        public string ItemCode { get; set; }
        public decimal Quantity { get; set; }
        public string LocationCode { get; set; }
        public string QualityStatusCode { get; set; }
    }

    public class InventoryLock
    {
        public int LockInternalKey { get; set; }
        public int SalesOrderDocEntry { get; set; }
        public string ItemCode { get; set; }
        public decimal Qty { get; set; }
    }

    public class Token
    {
        public string Value { get; set; }
        public string Company { get; set; }
        public string UserName { get; set; }
        public DateTime ExpiresAt { get; set; }
    }

    public class Company
    {
        [JsonIgnore]
        public string Name { get; set; }
        public bool AddOnInstalled { get; set; }
        public bool FeedbackActive { get; set; }
        public int TokenMinutes { get; set; } = 60;
        public string CompanyPrefix { get; set; }
        public long NextSsccSerial { get; set; } = 1;
        public int NextMoveDocEntry { get; set; } = 1;
        public string DefaultQualityStatusCode { get; set; }
        public Dictionary<string, string> Users { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, List<Document>> Documents { get; set; } = new Dictionary<string, List<Document>>(StringComparer.OrdinalIgnoreCase);
        public List<StockLine> Stock { get; set; } = new List<StockLine>();
        public List<InventoryLock> Locks { get; set; } = new List<InventoryLock>();
        public Dictionary<string, int> FeedbackTotals { get; set; } = new Dictionary<string, int>();
        public List<string> PrintLog { get; set; } = new List<string>();

        public List<Document> Docs(string kind)
        {
            if (string.IsNullOrEmpty(kind))
                throw new Exception("No document kind given");
            List<Document> docs;
            if (!Documents.TryGetValue(kind, out docs))
                Documents[kind] = docs = new List<Document>();
            return docs;
        }

        public Document Doc(string kind, int docEntry)
        {
            return Docs(kind).FirstOrDefault(d => d.DocEntry == docEntry)
                ?? throw new Exception(string.Format("Unknown {0} {1} in company {2}", kind, docEntry, Name));
        }

        /// <summary>A document that is not closed; throws for an unknown or closed one.</summary>
        public Document OpenDoc(string kind, int docEntry)
        {
            Document doc = Doc(kind, docEntry);
            if (doc.Status == "Closed")
                throw new Exception(string.Format("{0} {1} in company {2} is closed", kind, docEntry, Name));
            return doc;
        }

        public void Close(string kind, int docEntry)
        {
            OpenDoc(kind, docEntry).Status = "Closed";
        }

        public void CloseAll(string kind)
        {
            foreach (Document doc in Docs(kind))
                doc.Status = "Closed";
        }

        /// <summary>A new open document with the next number of its kind and copies of the lines,
        /// numbered from 0.</summary>
        public Document AddDoc(string kind, string cardCode, IEnumerable<DocumentLine> lines)
        {
            List<Document> docs = Docs(kind);
            var doc = new Document
            {
                Kind = kind,
                DocEntry = docs.Count == 0 ? 1 : docs.Max(d => d.DocEntry) + 1,
                CardCode = cardCode,
                Lines = lines.Select((l, i) => new DocumentLine
                {
                    LineNum = i,
                    ItemCode = l.ItemCode,
                    Quantity = l.Quantity,
                    SourceLocationCode = l.SourceLocationCode,
                    DestinationLocationCode = l.DestinationLocationCode,
                    Status = "Open"
                }).ToList()
            };
            docs.Add(doc);
            return doc;
        }

        public StockLine StockLine(int inventoryKey)
        {
            return Stock.FirstOrDefault(s => s.InventoryKey == inventoryKey)
                ?? throw new Exception(string.Format("Unknown inventory key {0} in company {1}", inventoryKey, Name));
        }

        public List<StockLine> LuidLines(int luid)
        {
            List<StockLine> lines = Stock.Where(s => s.Luid == luid).ToList();
            if (lines.Count == 0)
                throw new Exception(string.Format("Unknown LUID {0} in company {1}", luid, Name));
            return lines;
        }

        public List<StockLine> LooseLines(string itemCode, string locationCode)
        {
            return Stock.Where(s => s.Luid == null && s.ItemCode == itemCode && s.LocationCode == locationCode).ToList();
        }

        public int NextLuid()
        {
            return Stock.Select(s => s.Luid ?? 0).DefaultIfEmpty().Max() + 1;
        }

        public StockLine AddStock(int? luid, string itemCode, decimal quantity, string locationCode, string qualityStatusCode)
        {
            if (quantity <= 0)
                throw new Exception("The quantity must be more than zero");
            var line = new StockLine
            {
                InventoryKey = Stock.Select(s => s.InventoryKey).DefaultIfEmpty().Max() + 1,
                Luid = luid,
                ItemCode = itemCode,
                Quantity = quantity,
                LocationCode = locationCode,
                QualityStatusCode = qualityStatusCode ?? DefaultQualityStatusCode
            };
            Stock.Add(line);
            return line;
        }

        /// <summary>Takes the quantity off the given lines (of one item) and puts it on a new line
        /// at the location and LUID given, with the quality status given or that of the first
        /// line. Throws when the lines hold less.</summary>
        public StockLine Move(List<StockLine> from, decimal quantity, string what, string locationCode, int? luid, string qualityStatusCode = null)
        {
            if (from.Count == 0 || from.Sum(s => s.Quantity) < quantity)
                throw new Exception(string.Format("Not enough stock of {0} in company {1}", what, Name));
            StockLine line = AddStock(luid, from[0].ItemCode, quantity, locationCode, qualityStatusCode ?? from[0].QualityStatusCode);
            decimal rest = quantity;
            foreach (StockLine s in from)
            {
                decimal taken = Math.Min(rest, s.Quantity);
                s.Quantity -= taken;
                rest -= taken;
            }
            return line;
        }

        public int NextMove()
        {
            return NextMoveDocEntry++;
        }
    }

    public static class WmsState
    {
        private class DataFile
        {
            public Dictionary<string, Company> Companies { get; set; } = new Dictionary<string, Company>(StringComparer.OrdinalIgnoreCase);
        }

        private static readonly object Sync = new object();
        private static Dictionary<string, Company> companies;

        /// <summary>Tokens of all companies: a token check names no company.</summary>
        public static readonly List<Token> Tokens = new List<Token>();

        private static void Load()
        {
            if (companies != null)
                return;
            string path = Path.Combine(Path.GetDirectoryName(typeof(WmsState).Assembly.Location), "wmsdata.json");
            companies = JsonConvert.DeserializeObject<DataFile>(File.ReadAllText(path)).Companies;
            foreach (var company in companies)
            {
                company.Value.Name = company.Key;
                foreach (var kind in company.Value.Documents)
                    foreach (Document doc in kind.Value)
                        doc.Kind = kind.Key;
            }
        }

        public static bool IsAddOnInstalled(string companyDB)
        {
            lock (Sync)
            {
                Load();
                Company company;
                return companyDB != null && companies.TryGetValue(companyDB, out company) && company.AddOnInstalled;
            }
        }

        /// <summary>Runs the action on the session's company under the lock; an unknown company or
        /// one without the add-on throws.</summary>
        public static T Run<T>(ConnectionParams session, Func<Company, T> action)
        {
            lock (Sync)
            {
                Load();
                Company company;
                if (session.CompanyDB == null || !companies.TryGetValue(session.CompanyDB, out company))
                    throw new Exception("Unknown company " + session.CompanyDB);
                if (!company.AddOnInstalled)
                    throw new Exception("The warehouse add-on is not installed in company " + session.CompanyDB);
                return action(company);
            }
        }

        public static void Run(ConnectionParams session, Action<Company> action)
        {
            Run(session, company => { action(company); return 0; });
        }

        public static T Locked<T>(Func<T> action)
        {
            lock (Sync)
            {
                return action();
            }
        }

        public static DocumentLine Copy(DocumentLine l)
        {
            return new DocumentLine
            {
                LineNum = l.LineNum,
                ItemCode = l.ItemCode,
                Quantity = l.Quantity,
                PickedQuantity = l.PickedQuantity,
                SourceLocationCode = l.SourceLocationCode,
                DestinationLocationCode = l.DestinationLocationCode,
                Status = l.Status,
                Remarks = l.Remarks
            };
        }
    }
}
