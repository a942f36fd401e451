/*
 * Exercises the Web API module end to end through the shared broker fixture. Each test posts JSON
 * to routes on a company database, then checks the HTTP status and the answer's ResultType and
 * ErrorMessage. Ok and Error hold those two answer shapes. AddSalesOrder and ProposalFor chain
 * routes so that pick tests start from a fresh sales order and its proposal. The installation
 * tests run Broker.Start in a separate AppDomain so the fixture's settings are untouched. The
 * feedback test clears the per-company counters before it counts and drives the broker timer
 * directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using BrokerHost;
using Newtonsoft.Json.Linq;
using WMSWebAPI;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>The Web API module's jobs, run as the broker stand-in starts and serves it. The
    /// add-on stand-in's state lives as long as the process, so each test makes what it changes.</summary>
    [Collection("Broker")]
    public class WmsWebApiTests
    {
        /// <summary>
        /// Supplied by xUnit through the "Broker" collection, so every test in it talks to the same
        /// running broker and the same add-on data.
        /// </summary>
        private readonly BrokerFixture host;

        public WmsWebApiTests(BrokerFixture host)
        {
            this.host = host;
        }

        /// <summary>
        /// Passes only on 200 with ResultType "Success"; the database defaults to the fixture's
        /// company.
        /// </summary>
        private void Ok(string route, object body = null, string database = BrokerFixture.Company)
        {
            var (status, json) = host.Post(route, body, database);
            // The route and the whole answer go into the failure message, so a failing call shows
            // what the server said.
            Assert.True(status == HttpStatusCode.OK, route + ": " + json);
            Assert.Equal("Success", (string)json["ResultType"]);
        }

        /// <summary>
        /// Expects a 400 with ResultType "Error" and returns the message, which callers match by
        /// fragment with Contains.
        /// </summary>
        private string Error(string route, object body = null, string database = BrokerFixture.Company)
        {
            var (status, json) = host.Post(route, body, database);
            Assert.Equal(HttpStatusCode.BadRequest, status);
            Assert.Equal("Error", (string)json["ResultType"]);
            return (string)json["ErrorMessage"];
        }

        private int AddSalesOrder(params string[] items)
        {
            var lines = items.Select(i => new { ItemCode = i, Quantity = 4 }).ToArray();
            return (int)host.Result("salesorder/addsalesorder", new { CardCode = "C001", Lines = lines })["DocEntry"];
        }

        /// <summary>
        /// Asks for proposals for exactly one sales order; Single makes the test fail if the route
        /// answers with none or with more than one.
        /// </summary>
        private int ProposalFor(int salesOrder)
        {
            var body = new { SalesOrderDocEntries = new[] { new { DocEntry = salesOrder } } };
            return (int)host.Result("picklistproposal/generatepicklistproposalsforsalesorders", body)["PickListProposalDocEntries"].Single();
        }

        [Fact]
        public void Start_KeepsOnlyTheDatabasesWithTheAddOn()
        {
            // The order matters, since Assert.Equal compares sequences; DEMO_PLAIN is left out
            // here and is the database that later answers "Database is invalid".
            Assert.Equal(new[] { "DEMO_WMS", "DEMO_SMALL" }, host.Broker.WmsDatabases.Select(d => d.DatabaseName));
        }

        [Theory]
        [InlineData(false, "not found")]
        [InlineData(true, "interface files are different")]
        public void Start_StopsWithoutAMatchingInstallation(bool present, string message)
        {
            // Starts from the configured installation path, then points it either at a file that
            // is not there or at a copy beside a different interface assembly.
            string installation = BrokerFixture.Settings().WMSInstallationLocation;
            if (present)
            {
                // A new GUID folder per run keeps copies from earlier runs from colliding.
                string dir = Path.Combine(Path.GetTempPath(), "wmsinstall", Guid.NewGuid().ToString("N"));
                // Another version of the interface assembly, as an older installation would hold.
                InterfaceHelperTests.Build("[assembly: System.Reflection.AssemblyVersion(\"2.0.0.0\")] namespace Produmex.Sbo.Logex.Shared.Interfaces { public interface IPmxWMSProvider { } }", dir, "WmsAddOn.Shared.dll");
                File.Copy(installation, Path.Combine(dir, "WmsAddOn.dll"));
                installation = Path.Combine(dir, "WmsAddOn.dll");
            }
            else
                installation += ".missing";

            // A start of its own, so the broker settings the running fixture shares stay as they are.
            AppDomain domain = AppDomain.CreateDomain("start", null, AppDomain.CurrentDomain.SetupInformation);
            // Unloading in finally drops the domain even when the assertion fails.
            try
            {
                // DoCallBack takes a parameterless static method, so the path travels through
                // domain data and StartWithInstallation reads it back with GetData.
                domain.SetData("installation", installation);
                // ThrowsAny accepts any exception type that crosses the domain boundary; only the
                // message fragment is checked.
                Assert.Contains(message, Assert.ThrowsAny<Exception>(() => domain.DoCallBack(StartWithInstallation)).Message);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Runs inside the new domain, where it builds its own settings, overrides only the
        /// installation path and starts a new Broker, which the test expects to throw.
        /// </summary>
        private static void StartWithInstallation()
        {
            BrokerSettings settings = BrokerFixture.Settings();
            settings.WMSInstallationLocation = (string)AppDomain.CurrentDomain.GetData("installation");
            new Broker(settings).Start();
        }

        /// <summary>
        /// Four rows: no token, an unknown token, a database without the add-on, and no database at
        /// all; each must answer 400 with the matching message.
        /// </summary>
        [Theory]
        [InlineData(BrokerFixture.Company, null, "Token is missing")]
        [InlineData(BrokerFixture.Company, "no-such-token", "Token is invalid")]
        [InlineData("DEMO_PLAIN", "", "Database is invalid")]
        [InlineData(null, "", "Database is missing")]
        public void EveryRouteChecksTokenAndCompany(string database, string token, string message)
        {
            var (status, json) = host.Post("purchaseorder/closeallpurchaseorders", null, database, token);
            Assert.Equal(HttpStatusCode.BadRequest, status);
            Assert.Contains(message, (string)json["ErrorMessage"]);
        }

        /// <summary>
        /// A wrong password must fail first. Then, for each logout route, a fresh token is shown to
        /// work on an authenticated route, is logged out, and must then be rejected.
        /// </summary>
        [Fact]
        public void Authentication_LogoutEndsTokens()
        {
            Assert.Contains("Wrong user name or password", Error("authentication/login", new { UserName = "picker", Password = "x" }));
            foreach (string logout in new[] { "logouttoken", "logoutuser" })
            {
                // A new login each round means the second logout route ends a live token, not one
                // the first round already ended.
                string token = (string)host.Result("authentication/login", new { UserName = "picker", Password = "1234" })["Token"];
                Assert.Equal(HttpStatusCode.OK, host.Post("logisticunitid/generatenewlogisticunitsscc", token: token).Status);
                // The body carries both Token and UserName, so the same body fits both logout
                // routes.
                Ok("authentication/" + logout, new { Token = token, UserName = "picker" });
                Assert.Contains("Token is invalid", (string)host.Post("logisticunitid/generatenewlogisticunitsscc", token: token).Body["ErrorMessage"]);
            }
        }

        [Fact]
        public void ModelBindingError_AnswersBadRequestBeforeTheAction()
        {
            // A string is given where DocEntry takes a number, and the error message is expected
            // to name that field.
            Assert.Contains("DocEntry", Error("salesorder/closesalesorder", "{\"DocEntry\":\"first\"}"));
        }

        [Fact]
        public void PickListProposals_GenerateAndClose()
        {
            int proposal = ProposalFor(AddSalesOrder("ITEM01"));
            Ok("picklistproposal/closepicklistproposal", new { DocEntry = proposal });
            // Closing the same proposal a second time must be refused as closed.
            Assert.Contains("closed", Error("picklistproposal/closepicklistproposal", new { DocEntry = proposal }));
            int other = ProposalFor(AddSalesOrder("ITEM02"));
            // Close-all also closes the second proposal, so generating a pick list from it then
            // fails.
            Ok("picklistproposal/closeallpicklistproposals");
            Assert.Contains("closed", Error("picklist/generatepicklist", new { PickListProposalDocEntry = other }));
        }

        [Fact]
        public void PickLists_GeneratePickAndClose()
        {
            int proposal = ProposalFor(AddSalesOrder("ITEM01", "ITEM02"));
            int pickList = (int)host.Result("picklist/generatepicklist", new { PickListProposalDocEntry = proposal })["DocEntry"];
            // The wave is made from the same proposal and stays open until close-all, which the
            // last assertion checks.
            int wave = (int)host.Result("picklist/generatepicklistwave", new { PickListProposalDocEntries = new[] { proposal } })["DocEntry"];
            var firstLine = new { DocEntry = pickList, LineNum = 0 };
            Ok("picklist/makepicklistready", new { DocEntry = pickList });
            Ok("picklist/setpicklistheaderinfo", new { DocEntry = pickList, Remarks = "dock 3" });
            Ok("picklist/pickbypicklistline", new { DocEntryAndLineNum = firstLine, PickingData = new { Quantity = 3 } });
            Ok("picklist/pickbyitemcode", new { DocEntry = pickList, ItemCode = "ITEM01", PickingData = new { Quantity = 1 } });
            Assert.Contains("left to pick", Error("picklist/pickbypicklistline", new { DocEntryAndLineNum = firstLine, PickingData = new { Quantity = 1 } }));
            Ok("picklist/skippickingbypicklistline", new { DocEntryAndLineNum = new { DocEntry = pickList, LineNum = 1 }, ReasonInfo = new { ReasonCode = "NS" } });
            Ok("picklist/setpicklistlineinfo", new { DocEntryAndLineNum = new { DocEntry = wave, LineNum = 1 }, Remarks = "fragile" });

            JToken header = host.Result("picklist/getpicklistheaderinfo", new { DocEntry = pickList });
            // The list is still reported as Ready after the picks and the skip.
            Assert.Equal("Ready", (string)header["Status"]);
            Assert.Equal("dock 3", (string)header["Remarks"]);
            Assert.Equal(new[] { "Picked", "Skipped" }, header["Lines"].Select(l => (string)l["Status"]));
            Assert.Equal(4m, (decimal)header["Lines"][0]["PickedQuantity"]);
            Assert.Equal("fragile", (string)host.Result("picklist/getpicklistlineinfo", new { DocEntryAndLineNum = new { DocEntry = wave, LineNum = 1 } })["Line"]["Remarks"]);

            Ok("picklist/closepicklist", new { DocEntry = pickList });
            Ok("picklist/closeallpicklists");
            // Only close-all could have closed the wave, so this refusal shows that close-all
            // reached it.
            Assert.Contains("closed", Error("picklist/makepicklistready", new { DocEntry = wave }));
        }

        [Fact]
        public void Moves_ChangeTheStockTheyName()
        {
            // Reused in the bodies below through member projection, which keeps the property names
            // BaseType and BaseEntry.
            var baseDoc = new { BaseType = "PurchaseOrder", BaseEntry = 1 };
            Ok("move/changequalitystatus", new { inventoryKeyCollection = new[] { 3 }, newQualityStatusCode = "RELEASED" });
            Assert.True((int)host.Result("move/changequalitypartialstockline", new { InventoryKey = 1, Quantity = 1, NewQualityStatusCode = "BLOCKED" })["NewInventoryKey"] > 6);
            host.Result("move/changequalitypartialstocklinewithbasedoc", new { InventoryKey = 1, Quantity = 1, NewQualityStatusCode = "BLOCKED", baseDoc.BaseType, baseDoc.BaseEntry });
            host.Result("move/movefullluid", new { Luid = 2, DestinationLocationCode = "C-01" });
            host.Result("move/movepartialstocklinewithbasedoc", new { InventoryKey = 2, Quantity = 1, DestinationLocationCode = "C-02", baseDoc.BaseType, baseDoc.BaseEntry });
            host.Result("move/movepartialluidtolocation", new { Luid = 1, ItemCode = "ITEM01", Quantity = 1, DestinationLocationCode = "C-03" });
            host.Result("move/movepartialluidtolocationwithbasedoc", new { Luid = 1, ItemCode = "ITEM01", Quantity = 1, DestinationLocationCode = "C-03", baseDoc.BaseType, baseDoc.BaseEntry });

            // Loose ITEM02 on A-01-02: 6 in the data file, one taken by each move below.
            var item = new { ItemCode = "ITEM02", Quantity = 1, SourceLocationCode = "A-01-02", DestinationLocationCode = "C-04" };
            host.Result("move/movepartialitemtolocation", item);
            host.Result("move/movepartialitemtolocationwithbasedoc", new { item.ItemCode, item.Quantity, item.SourceLocationCode, item.DestinationLocationCode, baseDoc.BaseType, baseDoc.BaseEntry });
            host.Result("move/movepartialitemtoluid", new { item.ItemCode, item.Quantity, item.SourceLocationCode, DestinationLuid = 1 });
            int order = (int)host.Result("moveorder/createmoveorder", new { Lines = new[] { item, item } })["DocEntry"];
            Ok("move/makemovefrommoveorderline", new { MoveOrderDocEntry = order, LineNum = 0 });
            Ok("move/makemovefrommoveorder", new { MoveOrderDocEntry = order });
            order = (int)host.Result("moveorder/createmoveorder", new { Lines = new[] { item } })["DocEntry"];
            Ok("move/makewarehousetransferfrommoveorder", new { MoveOrderDocEntry = order });
            // Six single-unit moves of the six loose units come first: three direct, two from the
            // two-line order and one transfer. That leaves nothing for a seventh.
            Assert.Contains("Not enough stock", Error("move/movepartialitemtolocation", item));
            Assert.Contains("Unknown LUID", Error("move/movefullluid", new { Luid = 999, DestinationLocationCode = "C-01" }));
        }

        [Fact]
        public void MoveOrders_CreateGetAndClose()
        {
            var line = new { ItemCode = "ITEM03", Quantity = 2, SourceLocationCode = "A-02-01", DestinationLocationCode = "B-02-01" };
            int order = (int)host.Result("moveorder/createmoveorder", new { Lines = new[] { line } })["DocEntry"];
            // A delegate, so each call queries the open headers again.
            Func<int[]> open = () => host.Result("moveorder/getmoveorderheaders", new { OnlyOpen = true })["Headers"].Select(h => (int)h["DocEntry"]).ToArray();
            Assert.Contains(order, open());
            Assert.Equal("ITEM03", (string)host.Result("moveorder/getmoveorderlines", new { DocEntry = order })["Lines"].Single()["ItemCode"]);
            Ok("moveorder/closemoveorder", new { DocEntry = order });
            Assert.DoesNotContain(order, open());
            Ok("moveorder/closeallmoveorders");
            // Close-all must leave no open move order at all, not only the one made here.
            Assert.Empty(open());
        }

        [Fact]
        public void SalesOrders_AddLockAndClose()
        {
            int order = AddSalesOrder("ITEM01");
            // The first call locks 2 of ITEM01 for the order and returns the lock key. The second
            // call names that key with a new quantity and must return the same key.
            var lockKey = host.Result("salesorder/addorupdateinventorylocking", new { SalesOrderDocEntry = order, ItemCode = "ITEM01", Qty = 2 })["LockInternalKey"];
            Assert.Equal(lockKey, host.Result("salesorder/addorupdateinventorylocking", new { LockInternalKey = (int)lockKey, Qty = 3 })["LockInternalKey"]);
            Assert.Contains("Unknown inventory lock", Error("salesorder/addorupdateinventorylocking", new { LockInternalKey = 999, Qty = 3 }));
            Ok("salesorder/closesalesorder", new { DocEntry = order });
            Assert.Contains("closed", Error("salesorder/closesalesorder", new { DocEntry = order }));
            // Left open on purpose, so that only close-all can explain the refusal below.
            int other = AddSalesOrder("ITEM02");
            Ok("salesorder/closeallsalesorders");
            Assert.Contains("closed", Error("salesorder/addorupdateinventorylocking", new { SalesOrderDocEntry = other, ItemCode = "ITEM02", Qty = 1 }));
        }

        /// <summary>
        /// Production orders are checked on DEMO_SMALL, the other two kinds on the fixture's
        /// company.
        /// </summary>
        [Theory]
        [InlineData("purchaseorder/closepurchaseorder", "purchaseorder/closeallpurchaseorders", BrokerFixture.Company)]
        [InlineData("productionorder/closeproductionorder", "productionorder/closeallproductionorders", "DEMO_SMALL")]
        [InlineData("stocktransferrequest/closestocktransferrequest", "stocktransferrequest/closeallstocktransferrequests", BrokerFixture.Company)]
        public void Documents_CloseOneThenAll(string closeOne, string closeAll, string company)
        {
            // Expects documents 1 and 2 to be open at the start: 1 is closed and then refused, 99
            // is unknown, and after close-all document 2 reports closed.
            Ok(closeOne, new { DocEntry = 1 }, company);
            Assert.Contains("closed", Error(closeOne, new { DocEntry = 1 }, company));
            Assert.Contains("Unknown", Error(closeOne, new { DocEntry = 99 }, company));
            Ok(closeAll, null, company);
            Assert.Contains("closed", Error(closeOne, new { DocEntry = 2 }, company));
        }

        [Fact]
        public void PurchaseDeliveryNote_MakesLogisticUnitsThatPrint()
        {
            var units = new[] { new { ItemCode = "ITEM05", Quantity = 4 }, new { ItemCode = "ITEM06", Quantity = 2 } };
            JToken result = host.Result("purchasedeliverynote/addpurchasedeliverynotelistoflogisticunits", new { CardCode = "V001", StorageLocationCode = "R-01", LogisticUnits = units });
            int[] luids = result["Luids"].Select(l => (int)l).ToArray();
            // Two units given, so two different LUIDs must come back.
            Assert.Equal(2, luids.Distinct().Count());
            Ok("logisticunitid/printluid", new { Luid = luids[1], PrinterName = "P1" });
            Assert.Contains("Unknown LUID", Error("logisticunitid/printluid", new { Luid = 999, PrinterName = "P1" }));
        }

        [Fact]
        public void ManufacturingRequest_ReceivesOnAnOpenProductionOrder()
        {
            // Receives 5 on production order 1 at R-02; the LUID it returns is then moved to prove
            // it is a real unit.
            JToken result = host.Result("beasintegration/processbeasrequest", new { ProductionOrderDocEntry = 1, Quantity = 5, LocationCode = "R-02" });
            Assert.True((int)result["DocEntry"] > 0);
            host.Result("move/movefullluid", new { Luid = (int)result["Luid"], DestinationLocationCode = "C-09" });
            Assert.Contains("Unknown ProductionOrder", Error("beasintegration/processbeasrequest", new { ProductionOrderDocEntry = 99, Quantity = 1, LocationCode = "R-02" }));
        }

        [Fact]
        public void DirectCycleCounts_SetTheCountedStock()
        {
            // Sets ITEM09 on Z-01 to 3. Moving all 3 to Z-02 gives a new key, and recounting that
            // key to 1 leaves too little for a move of 2.
            Ok("cyclecount/directcyclecountitemonlocation", new { ItemCode = "ITEM09", LocationCode = "Z-01", CountedQuantity = 3 });
            var move = new { ItemCode = "ITEM09", Quantity = 3, SourceLocationCode = "Z-01", DestinationLocationCode = "Z-02" };
            int key = (int)host.Result("move/movepartialitemtolocation", move)["NewInventoryKey"];
            Ok("cyclecount/directcyclecountstockrecord", new { InventoryKey = key, CountedQuantity = 1 });
            Assert.Contains("Not enough stock", Error("move/movepartialstocklinewithbasedoc", new { InventoryKey = key, Quantity = 2, DestinationLocationCode = "Z-03", BaseType = "PurchaseOrder", BaseEntry = 1 }));
            Assert.Contains("Unknown inventory key", Error("cyclecount/directcyclecountstockrecord", new { InventoryKey = 999, CountedQuantity = 1 }));
        }

        [Fact]
        public void Feedback_CountsWhileActiveAndSavesAtMostHourly()
        {
            // Clearing first drops counts left by earlier tests, so the numbers below come only
            // from these calls.
            WMSFeedbackController.GetFunctionCallCountersAndClear(BrokerFixture.Company);
            host.Result("logisticunitid/generatenewlogisticunitsscc");
            host.Result("logisticunitid/generatenewlogisticunitsscc");
            // A call on DEMO_SMALL, after which that company's counters must still be empty.
            Ok("productionorder/closeallproductionorders", null, "DEMO_SMALL");
            var counters = WMSFeedbackController.GetFunctionCallCountersAndClear(BrokerFixture.Company);
            Assert.Equal(2, counters["GenerateNewLogisticUnitSSCC"]);
            // Two calls in the same hour add up to a single active hour.
            Assert.Equal(1, counters["WMSWebApiActiveFeedbackHours"]);
            Assert.Empty(WMSFeedbackController.GetFunctionCallCountersAndClear("DEMO_SMALL"));

            host.Result("logisticunitid/generatenewlogisticunitsscc");
            // The last save is recent, so the timer keeps the counter and it can still be read as
            // 1.
            host.Broker.OnTimer();
            Assert.Equal(1, WMSFeedbackController.GetFunctionCallCountersAndClear(BrokerFixture.Company)["GenerateNewLogisticUnitSSCC"]);

            host.Result("logisticunitid/generatenewlogisticunitsscc");
            // Backdating the last save by two hours lets the next timer tick save. The save
            // empties the counters and stamps the last save with the current time.
            WMSFeedbackController.CompanyLastFeedbackSave[BrokerFixture.Company] = DateTime.Now.AddHours(-2);
            host.Broker.OnTimer();
            Assert.Empty(WMSFeedbackController.GetFunctionCallCountersAndClear(BrokerFixture.Company));
            Assert.True(WMSFeedbackController.CompanyLastFeedbackSave[BrokerFixture.Company] > DateTime.Now.AddMinutes(-1));
        }
    }
}
