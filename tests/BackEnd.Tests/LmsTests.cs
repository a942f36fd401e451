/*
 * Exercises the mobile service's business layer through the instance the shared "Broker" fixture
 * creates, so every test in the collection works on the same service and the same company data.
 * Most tests read and compare returned values; a few change that shared state: the configuration
 * theory writes company settings it does not restore, and the posting tests consume heads that can
 * be posted only once. Calls pick their company through a BLRequestContext whose
 * AuthenticationContext is the company name. Session builds connection parameters for the few
 * calls that go past the service to the company data or business transactions directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLServicesBaseInterfaces;
using BxDALInterfaces;
using BxMobileLMSBusinessLogicTransactions;
using BXMobileLMSBLL;
using BXMobileLMSData;
using BXMobileLMSData.Enums;
using TxDataSets;
using Xunit;
using static BxMobileLMSDataSets.BxMobileLMSDataSet;

namespace BackEnd.Tests
{
    /// <summary>The mobile service's jobs, run as the broker stand-in creates it, on the
    /// example companies' data (DEMO_WMS has rows for every job; DEMO_PLAIN little).</summary>
    [Collection("Broker")]
    public class LmsTests
    {
        /// <summary>
        /// Request contexts for the two companies; only AuthenticationContext is set, and the tests
        /// expect that to be enough to choose the company.
        /// </summary>
        private static readonly BLRequestContext Wms = new BLRequestContext { AuthenticationContext = "DEMO_WMS" };
        private static readonly BLRequestContext Plain = new BLRequestContext { AuthenticationContext = "DEMO_PLAIN" };
        /// <summary>
        /// Taken from the fixture rather than built here, so the tests see exactly the service the
        /// broker runs.
        /// </summary>
        private readonly BXMobileLMSBLL.BXMobileLMSBLL lms;

        public LmsTests(BrokerFixture host)
        {
            lms = host.Broker.Lms;
        }

        private static BxDBConnectionParams Session(string company)
        {
            // Only the server and company name are given; the other connection values are left
            // null or false.
            return new BxDBConnectionParams("localhost", company, null, null, null, null, null, false);
        }

        private List<BinLocationStock> Stocks(BLRequestContext request, string batch = null, string serial = null, bool noMerge = false,
            bool sum = false, Dictionary<string, object> userFields = null, bool limit = false)
        {
            // Fixes the warehouse to WH01 and passes the test's filters through; the remaining
            // arguments are always null, false or 0, so each test varies only batch, serial,
            // merging, summing, user fields and limiting.
            return lms.GetBinLocationStocks(request, "WH01", null, null, batch, serial, noMerge, sum, false, userFields, limit, 0);
        }

        [Fact]
        public void Start_ServesTheConfiguredCompanies()
        {
            Assert.True(lms.CheckCompany("DEMO_WMS"));
            // A company missing from the configuration throws instead of returning false.
            Assert.Contains("Unknown/unconfigured company", Assert.Throws<Exception>(() => lms.CheckCompany("NOPE")).Message);
            Assert.True(lms.IsConnectionAlive(Wms));
            // Duration() makes the difference positive, so the server time may lie up to a minute
            // before or after the test's UTC clock.
            Assert.True((DateTime.UtcNow - lms.GetServerTime(Wms)).Duration() < TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void Licence_IsRefusedAndNeedsAKnownCompanyAndUser()
        {
            // A configured company with a valid user still gets no licence; only an unknown
            // company or user "0" throw.
            Assert.False(lms.CheckFensanixScanLicense("DEMO_WMS", "1", "127.0.0.1", "device-1"));
            Assert.Contains("Unknown/unconfigured company", Assert.Throws<Exception>(() => lms.CheckFensanixScanLicense("NOPE", "1", "127.0.0.1", "device-1")).Message);
            Assert.Contains("User is required", Assert.Throws<Exception>(() => lms.CheckFensanixScanLicense("DEMO_WMS", "0", "127.0.0.1", "device-1")).Message);
            Assert.Contains("No licence", lms.LicenseGetDebugInfo("DEMO_WMS"));
            Assert.Empty(lms.GetLicenses("DEMO_WMS"));
        }

        [Fact]
        public void Configuration_HasStoredValuesAndDefaults()
        {
            Configuration config = lms.GetConfiguration(Wms);
            // These values are expected for DEMO_WMS; the asserts do not tell which come from
            // stored rows and which are defaults.
            Assert.Equal(3, config.DecimalPlacesQuantities);
            Assert.Equal(25, config.MaxNumberOfDocumentsToDisplay);
            Assert.Equal(VVQuantityPreFillType.VVQuantityPreFillTypeEnum.PrefillWithOpenQuantity, config.PrefillQtyForGoodsReceiptPO);
            Assert.Equal(VVQuantityPreFillType.VVQuantityPreFillTypeEnum.PrefillWithAvailableQuantity, config.PrefillQtyForPicking);
            Assert.Equal("]C1", config.BarCodePrefix);
            Assert.True(config.ShowStockCountingDataOnScanners);
            Assert.True(config.DiagnosticLogEnableDevice);
            Assert.False(config.PickingForceAllocatedBins);
            // A company on a release before 9.0 PL09 picks from allocated bins, batches and serials only.
            Configuration earlier = lms.GetConfiguration(Plain);
            Assert.True(earlier.PickingForceAllocatedBins && earlier.PickingForceAllocatedBatches && earlier.PickingForceAllocatedSerials);
        }

        [Theory]
        [InlineData("Y", "Y", "Y", false, false)]
        [InlineData("N", "Y", "Y", true, true)]
        [InlineData("N", "N", "Y", false, false)]
        public void Configuration_RealTimePickingTurnsSpeedPickingOffWhichTurnsSequentialOff(string realTime, string speed, string sequential, bool speedOn, bool sequentialOn)
        {
            // Writes the three settings straight into the company's configuration and expects
            // GetConfiguration to read them back; the values are left in place after the test.
            Dictionary<string, string> config = CompanyDatabase.Get(Session("DEMO_PLAIN")).Config;
            config["BXMRTP"] = realTime;
            config["BXMSPDPK"] = speed;
            config["BXMSEQPK"] = sequential;
            // Expected cascade: real-time picking "Y" turns speed picking off and with it
            // sequential picking, even when both are "Y"; with real-time "N" and speed "Y" both
            // stay on; with speed "N" sequential is off although its own value is "Y".
            Configuration result = lms.GetConfiguration(Plain);
            Assert.Equal(speedOn, result.SpeedPickingEnabled);
            Assert.Equal(sequentialOn, result.SequentialPickingEnabled);
        }

        [Theory]
        [InlineData("DEMO_WMS", "dd'.'MM'.'yyyy", "HH:mm", 4)]
        [InlineData("DEMO_PLAIN", "MM'/'dd'/'yyyy", "hh:mm tt", 1)]
        public void StartUpConfiguration_FollowsTheCompanyTemplates(string company, string dateFormat, string timeFormat, int currencyPosition)
        {
            var data = (BxServiceCommon.Data.AdminInfo)lms.GetStartUpConfiguration(new BLRequestContext { AuthenticationContext = company });
            // The expected formats quote their separators, so "dd'.'MM'.'yyyy" always prints dots
            // and "MM'/'dd'/'yyyy" always prints slashes, whatever culture formats the date.
            Assert.Equal(dateFormat, data.DateFormatString);
            // TimeFromatString is the property's name as it stands.
            Assert.Equal(timeFormat, data.TimeFromatString);
            Assert.Equal(currencyPosition, data.SystemCurrencyPosition);
            Assert.Equal(company, data.DatabaseName);
            // Both companies expect the same kill timeout of 30.
            Assert.Equal(30, data.KillTimeout);
        }

        [Fact]
        public void StartUpConfiguration_OfACompanyNotConfiguredSaysSo()
        {
            // Here an unknown company throws a connection message, unlike CheckCompany's
            // "Unknown/unconfigured company".
            Assert.Contains("Can't connect to database 'NOPE'", Assert.Throws<Exception>(() => lms.GetStartUpConfiguration(new BLRequestContext { AuthenticationContext = "NOPE" })).Message);
        }

        [Fact]
        public void Employees_ByPinLoginPlacesAndPrinters()
        {
            Employee anna = lms.GetEmployeeDetailsByPINCode(Wms, "1111");
            Assert.Equal(1, anna.EmployeeID);
            Assert.Equal("de", anna.UserPreferences["Language"]);
            Assert.False(anna.DiagnosticLoggingEnable);
            Assert.True(lms.GetEmployeeDetailsByPINCode(Wms, "2222").DiagnosticLoggingEnable);
            // An unknown PIN yields null, not an exception.
            Assert.Null(lms.GetEmployeeDetailsByPINCode(Wms, "0000"));
            // TryLogin takes the employee ID, not the PIN: employee 1 is accepted with "a1" and
            // refused with "b2".
            Assert.True(lms.TryLogin(Wms, 1, "a1"));
            Assert.False(lms.TryLogin(Wms, 1, "b2"));
            Assert.Equal("North", lms.GetBusinessPlaceByID(Wms, 2).BPLName);
            // Business places and printers are compared in order, so the service must return them
            // sorted as listed.
            Assert.Equal(new[] { "Main", "North" }, lms.GetBusinessPlacesForEmployeeID(Wms, 1).Select(b => b.BPLName));
            Assert.Equal(new[] { "P1", "P2" }, lms.GetActivePrintersByEmployeeID(Wms, 1).Select(p => p.Code));
        }

        [Fact]
        public void BinLocationStocks_MergedSortedAndLimited()
        {
            var stocks = Stocks(Wms);
            // Merged stock is ordered by bin and then item, one entry per item on a bin,
            // quantities printed without decimals.
            Assert.Equal(new[] { "BIN-A1 ITEM01 15", "BIN-A1 ITEM10 10", "BIN-A2 ITEM02 7", "BIN-A2 ITEM20 2", "BIN-A3 ITEM11 2" },
                stocks.Select(s => s.BinLocationCode + " " + s.ItemCode + " " + s.Quantity.ToString("0")));
            // With limiting on, the same five entries come back as three.
            Assert.Equal(3, Stocks(Wms, limit: true).Count);
        }

        [Fact]
        public void BinLocationStocks_UnmergedBatchesAndSummedSerials()
        {
            // Without merging the same warehouse gives eight records, which the merged view above
            // folds into five.
            Assert.Equal(8, Stocks(Wms, noMerge: true).Count);
            // Filtering unmerged stock on batch B2 leaves one batch record of 6.
            BinLocationStockBatch batch = Assert.IsType<BinLocationStockBatch>(Stocks(Wms, batch: "B2", noMerge: true).Single());
            Assert.Equal(6m, batch.Quantity);
            // An empty serial filter with summing returns ITEM20's serials as one serial record
            // whose quantity is the count, 2, and whose SerialNumber is null.
            BinLocationStockSerial serials = Assert.IsType<BinLocationStockSerial>(Stocks(Wms, serial: "", sum: true).Single(s => s.ItemCode == "ITEM20"));
            Assert.Equal(2m, serials.Quantity);
            Assert.Null(serials.SerialNumber);
        }

        [Fact]
        public void BinLocationStocks_FromTheCustomQueryWhenAsked()
        {
            // The user field IsQueryScreen = "Y" switches the call to a custom query.
            var query = new Dictionary<string, object> { { "IsQueryScreen", "Y" } };
            var stocks = Stocks(Wms, userFields: query);
            // The custom query returns one record of each kind, normal, batch and serial, in that
            // order.
            Assert.Equal(new[] { typeof(BinLocationStockNormal), typeof(BinLocationStockBatch), typeof(BinLocationStockSerial) }, stocks.Select(s => s.GetType()));
            Assert.Equal(10m, stocks[1].Quantity);
            // On DEMO_PLAIN the query result lacks columns, and the exception names each missing
            // one.
            Assert.Contains("ItemName OnHandQuantity ManagedBy column(s) missing", Assert.Throws<Exception>(() => Stocks(Plain, userFields: query)).Message);
        }

        [Fact]
        public void NumbersAndLookups()
        {
            string first = lms.GenerateSerialNumber(Wms, 1, "T1", BXMobileLMSData.Enums.VVDocumentType.VVDocumentTypeEnum.GoodsReceipt, 0, 0, "ITEM20");
            Assert.StartsWith("ITEM20-", first);
            // Two calls with identical arguments must give different numbers, both starting with
            // the item code.
            Assert.NotEqual(first, lms.GenerateSerialNumber(Wms, 1, "T1", BXMobileLMSData.Enums.VVDocumentType.VVDocumentTypeEnum.GoodsReceipt, 0, 0, "ITEM20"));
            // The package number starts with the document number given, 800.
            Assert.StartsWith("800-", lms.GenerateDeliveryPackageNumber(Wms, 1, 800));
            Assert.Equal(11.0m, lms.GetInventoryTransactionPricing(Wms, 1, "WH01", "ITEM01", true).UnitPrice);
            Assert.Equal("red", lms.GetSerialNumber(Wms, "ITEM20", "S1").Attribute1);
            Assert.True(lms.IsSerialPreparedToBeCreated(Wms, "ITEM20", "S9"));
            Assert.False(lms.IsSerialPreparedToBeCreated(Wms, "ITEM20", "S8"));

            var values = lms.ConvertToDictFromNamedParameters(new List<UserFieldNamedParameter>
            {
                new UserFieldNamedParameter { Name = "Qty", Type = "Int32", Value = "5" },
                new UserFieldNamedParameter { Name = "Note", Type = "String", Value = "x" }
            });
            // Each value is converted by its Type name; Assert.Equal compares against the boxed
            // value here, so "5" must come back as an Int32, not as a long or a string.
            Assert.Equal(5, values["Qty"]);
            Assert.Equal("x", values["Note"]);
            // A null list gives an empty dictionary rather than an exception.
            Assert.Empty(lms.ConvertToDictFromNamedParameters(null));
        }

        [Fact]
        public void Posting_TurnsEachHeadIntoADocumentOnce()
        {
            List<int> receipts = lms.PostGoodsReceipts(Wms, new List<string> { "P-GR1", "P-GR2" }, 1, null, 0);
            // Two heads give two different document numbers.
            Assert.Equal(2, receipts.Distinct().Count());
            // A second post of P-GR1 throws, so this test can pass only once per fixture; no other
            // test here uses these P- heads.
            Assert.Contains("posted head P-GR1", Assert.Throws<Exception>(() => lms.PostGoodsReceipts(Wms, new List<string> { "P-GR1" }, 1, null, 0)).Message);
            Assert.Single(lms.PostGoodsIssues(Wms, new List<string> { "P-GI1" }, 1, null, 0));
            Assert.Single(lms.PostIssueForProduction(Wms, new List<string> { "P-IFP1" }, 1, null, 0));
            // Return components and credit notes take one argument fewer than the other posting
            // calls.
            Assert.Single(lms.PostReturnComponents(Wms, new List<string> { "P-RC1" }, 1, 0));
            Assert.Single(lms.PostReceiptFromProduction(Wms, new List<string> { "P-RFP1" }, 1, null, 0));
            Assert.Single(lms.PostSalesReturn(Wms, new List<string> { "P-SR1" }, 1, null, 0));
            Assert.Single(lms.PostCreditNote(Wms, new List<string> { "P-CN1" }, 1, 0));
        }

        [Fact]
        public void GoodsReceiptPOs_CalculatePricesAsBXCUVTDSays()
        {
            lms.PostGoodsReceiptPOs(Wms, new List<string> { "P-GRPO1" }, 1, false, null, 0);
            // Reads the posted head back through the business transactions directly, not through
            // the service, to see the flag it stores.
            var head = new BxMobileLMSBusinessTransactions().MobileTransactionHeads_QueryForHeadCodes(Session("DEMO_WMS"), new List<string> { "P-GRPO1" }, false, false, false).Single();
            Assert.True(head.PricesCalculated);
        }

        [Fact]
        public void PickList_LinesWithTheirPickStatus()
        {
            PickList pickList = lms.GetPickList(Wms, 1);
            // Line statuses are compared by their enum names, in line order.
            Assert.Equal(new[] { "NOT_STARTED", "IN_PROGRESS", "COMPLETED" }, pickList.Lines.Select(l => l.Status.ToString()));
            Assert.Equal(new[] { 5m, 5m, 1m }, pickList.Lines.Select(l => l.PlannedQuantity));
            // An unknown pick list throws rather than returning null.
            Assert.Contains("Unknown pick list", Assert.Throws<Exception>(() => lms.GetPickList(Wms, 99)).Message);
        }

        [Fact]
        public void MobileTransactions_AsStocksAndTransfers()
        {
            // The same two constants are passed to every request-based call here and in the
            // transfer test below.
            const int transferRequest = 1250000001, transfer = 67;
            Assert.Equal(6, lms.GetMobileTransactionsConvertedToStocks(Wms, "H-TR1").Count);
            // An unknown head gives null, not an empty list.
            Assert.Null(lms.GetMobileTransactionsConvertedToStocks(Wms, "NO-HEAD"));
            Assert.Equal(new[] { 24m, 12m }, lms.GetMobileTransactionsConvertedToNormalStocks(Wms, 900, 0, transferRequest, transfer).Select(s => s.Quantity));
            Assert.Equal(new[] { "B1", "B2" }, lms.GetMobileTransactionsConvertedToBatchStocks(Wms, 900, 0, transferRequest, transfer).Select(s => s.BatchNumber));
            Assert.Equal(new[] { "S1", "S2" }, lms.GetMobileTransactionsConvertedToSerialStocks(Wms, 900, 0, transferRequest, transfer).Select(s => s.SerialNumber));
            Assert.Equal(6, lms.GetMobileTransactionsConvertedToNormalStocks(Wms, "L-TR1").Count);
            // The serial view of L-TR1 also contains records with no serial number; only two carry
            // one.
            Assert.Equal(2, lms.GetMobileTransactionsConvertedToSerialStocks(Wms, "L-TR1").Count(s => s.SerialNumber != null));
            // Likewise only the batch records with a number are summed, to 48.
            Assert.Equal(48m, lms.GetMobileTransactionsConvertedToBatchStocks(Wms, "L-TR1").Where(s => s.BatchNumber != null).Sum(s => s.Quantity));
        }

        [Fact]
        public void Transfers_AreScaledByTheLineUnitFactorAndGoToTheHeadWarehouse()
        {
            const int transferRequest = 1250000001, transfer = 67;
            var normal = lms.GetMobileTransactionsConvertedToNormalTransfers(Wms, 900, 0, transferRequest, transfer);
            // The same request yields stock quantities 24 and 12 in the test above and transfer
            // quantities 2 and 1 here, which fits a unit factor of 12 on each line.
            Assert.Equal(new[] { 2m, 1m }, normal.Select(t => t.Quantity));
            // Every transfer line goes to WH02, the head's warehouse.
            Assert.All(normal, t => Assert.Equal("WH02", t.ToWarehouseCode));
            Assert.Equal(new[] { 1m, 3m }, lms.GetMobileTransactionsConvertedToBatchTransfers(Wms, 900, 0, transferRequest, transfer).Select(t => t.Quantity));
            Assert.Equal(new[] { "S1", "S2" }, lms.GetMobileTransactionsConvertedToSerialTransfers(Wms, 900, 0, transferRequest, transfer).Select(t => t.SerialNumber));
        }

        [Fact]
        public void HeadCodes_OfTheOpenHeadOfEachDocument()
        {
            Assert.Equal("H-PRD1", lms.GetHeadCodeForProductionOrder(Wms, 300, BXMobileLMSData.Enums.VVDocumentType.VVDocumentTypeEnum.GoodsReceipt, false));
            // The same production order gives a different head when the last argument is true.
            Assert.Equal("H-PRD2", lms.GetHeadCodeForProductionOrder(Wms, 300, BXMobileLMSData.Enums.VVDocumentType.VVDocumentTypeEnum.GoodsReceipt, true));
            Assert.Equal("H-PO1", lms.GetHeadCodeForPurchaseOrder(Wms, 100));
            Assert.Equal("H-APR1", lms.GetHeadCodeForAPReserveInvoice(Wms, 600));
            Assert.Equal("H-DL1", lms.GetHeadCodeForSalesOrder(Wms, 800, 15, false, false));
            // Sales order 800 gives different heads for different second and third arguments.
            Assert.Equal("H-DL3", lms.GetHeadCodeForSalesOrder(Wms, 800, 67, true, false));
            Assert.Equal("H-ARR1", lms.GetHeadCodeForARReserveInvoice(Wms, 700));
            Assert.Equal("H-SR1", lms.GetHeadCodeForSalesReturn(Wms, 400));
            Assert.Equal("H-CN1", lms.GetHeadCodeForCreditNote(Wms, 500));
            // A document without an open head throws "No open head".
            Assert.Contains("No open head", Assert.Throws<Exception>(() => lms.GetHeadCodeForPurchaseOrder(Wms, 101)).Message);
        }

        [Fact]
        public void DeliveriesAndSalesOrders_WithTheirLineCounts()
        {
            Assert.Equal(new[] { "H-DL1 2", "H-DL2 1" }, lms.GetMobileTransactionsConvertedToDeliveries(Wms).Select(d => d.HeadCode + " " + d.LineCount));
            // H-DL1 has two lines, matching its LineCount of 2, holding two stocks and one stock.
            Assert.Equal(new[] { 2, 1 }, lms.GetMobileTransactionsConvertedToDeliveryLines(Wms, "H-DL1").Select(l => l.Stocks.Count));
            // H-SO2 is a sales order head, not a delivery, so asking for its delivery lines gives
            // null.
            Assert.Null(lms.GetMobileTransactionsConvertedToDeliveryLines(Wms, "H-SO2"));
            // A sales order head without lines is still listed, with a count of 0.
            Assert.Equal(new[] { "H-SO1 1", "H-SO2 0" }, lms.GetMobileTransactionsConvertedToSalesOrders(Wms).Select(o => o.HeadCode + " " + o.LineCount));
        }

        [Fact]
        public void Converter_RequestsAndDraftsWithOpenLineCountsLinesAndLog()
        {
            var converter = new BXMobileLMSDataConverter();
            var bll = new BxMobileLMSBusinessTransactions();
            var requests = new InventoryTransferRequestDataTable
            {
                new InventoryTransferRequestRow { DocEntrySBO = 1, LineCountOpen = 9 },
                new InventoryTransferRequestRow { DocEntrySBO = 2 },
                new InventoryTransferRequestRow { DocEntrySBO = 3, DocStatusSBO = VVDocumentStatusEnum.Closed }
            };
            var converted = converter.GetStockTransferRequestList(bll, Session("DEMO_WMS"), requests);
            // The open line count is worked out per request from the company data, not copied: the
            // row preset to 9 comes out as 2, and the closed request as 0.
            Assert.Equal(new[] { 2, 1, 0 }, converted.Select(r => r.LineCountOpen));
            // The row's status is carried over into the service's own status enum.
            Assert.Equal(BXMobileLMSData.Enums.VVDocumentStatus.VVDocumentStatusEnum.Closed, converted[2].DocStatus);
            var drafts = new DocumentDraftDataTable { new DocumentDraftRow { DocEntrySBO = 5 }, new DocumentDraftRow { DocEntrySBO = 6 } };
            // Draft 5 counts one open line and draft 6 counts two.
            Assert.Equal(new[] { 1, 2 }, converter.GetDocumentDraftList(bll, Session("DEMO_WMS"), drafts).Select(d => d.LineCountOpen));

            var lines = new InventoryTransferLinesDataTable
            {
                new InventoryTransferLinesRow { ItemCodeSBO = "ITEM01", UoMEntrySBO = -1, UnitSBO = "box", UoMCodeSBO = "PC" },
                new InventoryTransferLinesRow { ItemCodeSBO = "ITEM02", UoMEntrySBO = 3, UnitSBO = "box", UoMCodeSBO = "PC" }
            };
            // A UoM entry of -1 makes the line take UnitSBO ("box"); any other entry takes
            // UoMCodeSBO ("PC").
            Assert.Equal(new[] { "box", "PC" }, converter.GetStockTransferLineList(lines).Select(l => l.UoM));

            var log = converter.ToMobileLogDataTable(new List<DetailedMobileLogData>
            {
                new DetailedMobileLogData { ItemCode = "ITEM01", DocType = BXMobileLMSData.Enums.VVDocumentType.VVDocumentTypeEnum.GoodsIssue },
                null,
                new DetailedMobileLogData { ItemCode = "ITEM02" }
            });
            // The null entry is skipped, and the remaining rows get eight-digit codes counted from
            // 00000000, so three inputs give two rows.
            Assert.Equal(new[] { "00000000", "00000001" }, log.Select(r => r.Code));
            // The document type is mapped onto the row's own enum, keeping GoodsIssue.
            Assert.Equal(VVDocumentTypeEnum.GoodsIssue, log[0].DocType);
        }
    }
}
