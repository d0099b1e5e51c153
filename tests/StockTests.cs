/*
 * Works the stock pages of the running site against the seeded items S8001 and S8002, checking
 * on-hand quantities, ledger rows and note headers in both the HQ and OUTLET 1 schemas.
 * SendTransfer builds one HQ transfer end to end: form post-backs fill the grid, and page methods
 * cost it by batch and create its receive note. Two tests start from that transfer, and one of
 * them then accepts part of it at OUTLET 1 and returns the rest. Tests that post stock call
 * Restore in their finally; it deletes all but the seeded notes and resets the items' cost-average
 * rows, so each test starts from the same quantities. The other tests read seeded notes, except
 * the return test, which changes one seeded return and sets it back in a finally.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace MILALIX.Tests;

// Stock operations: adjust, batch adjust, transfer HQ -> OUTLET 1, receive there with a unit sent back, returns and reports.
// The seeded stock items S8001 (id 8001) and S8002 (8002): HQ on hand 60 / 44, OUTLET 1 40 / 36. The super admin's branch
// lists offer OUTLET 1 only (HQ is not an active outlet), so a transfer from HQ is opened at AddTransferStock directly.
public class StockTests
{
    /// <summary>
    /// The receiving test uses this as both ends of its search range, so the transfer made during
    /// the test is listed.
    /// </summary>
    static string Today => DateTime.Now.ToString("yyyy-MM-dd");

    /// <summary>
    /// Every test passes milalixoutlet1. SendTransfer still sends from HQ because of the Branchname
    /// in its URL.
    /// </summary>
    static Site SignedIn(string branch) => Site.SignedIn(branch: branch);

    /// <summary>
    /// On hand is PQuantity less (CutQuantity + RetailQty) in the item's cost-average row of the
    /// given schema. It is converted to decimal so it compares with the m literals in the asserts.
    /// </summary>
    static decimal OnHand(string db, int id) =>
        Convert.ToDecimal(Db.Scalar($"SELECT PQuantity - (CutQuantity + RetailQty) FROM {db}.inventorycostaverage WHERE InventoryID=@i", ("@i", id)));

    // A page method answers JSON text: parsed.
    static JsonElement Json(JsonElement d) => JsonDocument.Parse(d.GetString()).RootElement;

    // The name of control `id` in the grid row that shows `text`.
    static string RowField(string html, string text, string id)
    {
        // Rows are matched lazily from each <tr to the next </tr>. A row counts when some
        // element's whole text equals the given text, such as the barcode cell >S8001<.
        foreach (Match row in Regex.Matches(html, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline))
            if (row.Value.Contains(">" + text + "<"))
            {
                // Control names carry their container's prefix, so the name is matched by its $id
                // ending, and the first such control in the row is used.
                var m = Regex.Match(row.Value, "name=\"([^\"]*\\$" + id + ")\"");
                if (m.Success) return m.Groups[1].Value;
            }
        // Throws so the test fails, naming the control and the row text that were looked for.
        throw new Xunit.Sdk.XunitException($"no {id} in the row of {text}");
    }

    /// <summary>
    /// After adding items, the page answers with a script that sets location.href. This takes that
    /// target so the test can open it the way the browser would, and gives an empty string when
    /// there is none.
    /// </summary>
    static string AlertUrl(string html) => Regex.Match(html, "location.href='([^']*)'").Groups[1].Value;

    // Takes out what the tests made: notes beyond the seeded ones, their ledger rows, and the seeded stock of S8001/S8002.
    static void Restore()
    {
        foreach (var db in new[] { "milalixhq", "milalixoutlet1" })
        {
            // IFNULL turns a missing RefNo into an empty string so that rows with no reference are
            // deleted too; with NOT IN alone a NULL RefNo would match nothing and the row would
            // stay. The three kept references are the seeded ones.
            Db.Execute($"DELETE FROM {db}.inventorycostaveragedetail WHERE InventoryID IN (8001,8002) AND IFNULL(RefNo,'') NOT IN ('OPENING', 'HQ-0000001', 'OL1-0000001')");
            Db.Execute($"DELETE FROM {db}.inventoryadjust WHERE InventoryID IN (8001,8002)");
            Db.Execute($"DELETE FROM {db}.tmptransferstockdetail");
        }
        // Transfer 1, the seeded one, falls outside 2 to 899999 and stays. Details and costs are
        // removed before their head.
        Db.Execute("DELETE FROM milalixhq.transferstockdetail WHERE TransferID BETWEEN 2 AND 899999");
        Db.Execute("DELETE FROM milalixhq.transferstockdetailedcost WHERE TransferID BETWEEN 2 AND 899999");
        Db.Execute("DELETE FROM milalixhq.transferstock WHERE TransferID BETWEEN 2 AND 899999");
        // Return details go first, while their heads still exist for the subquery. The return of
        // seeded transfer HQ-0000001 is kept.
        Db.Execute("DELETE FROM milalixhq.returnstockdetail WHERE ReturnID IN (SELECT ReturnID FROM milalixhq.returnstock WHERE TransferNo LIKE 'HQ-%' AND TransferNo <> 'HQ-0000001')");
        Db.Execute("DELETE FROM milalixhq.returnstock WHERE TransferNo LIKE 'HQ-%' AND TransferNo <> 'HQ-0000001'");
        Db.Execute("DELETE FROM milalixoutlet1.receivestockdetail WHERE ReceiveID BETWEEN 2 AND 899999");
        Db.Execute("DELETE FROM milalixoutlet1.receivestockdetailedcost WHERE ReceiveID BETWEEN 2 AND 899999");
        Db.Execute("DELETE FROM milalixoutlet1.receivestock WHERE ReceiveID BETWEEN 2 AND 899999");
        // Group 1 and its units stay, because the mobile test expects them.
        Db.Execute("DELETE FROM milalixoutlet1.stockadjustunit WHERE GroupID > 1");
        Db.Execute("DELETE FROM milalixoutlet1.stockadjustgroupunit WHERE ID > 1");
        // Resets S8001 and S8002 to their seeded quantity, amount and unit cost in each schema.
        // The IF takes the S8001 value for 8001 and the S8002 value otherwise.
        Db.Execute("UPDATE milalixhq.inventorycostaverage SET PQuantity = IF(InventoryID=8001, 60, 44), PAmount = IF(InventoryID=8001, 60, 36), UnitCost = IF(InventoryID=8001, 1.2, 0.9) WHERE InventoryID IN (8001,8002)");
        Db.Execute("UPDATE milalixoutlet1.inventorycostaverage SET PQuantity = IF(InventoryID=8001, 40, 36), PAmount = IF(InventoryID=8001, 60, 36), UnitCost = IF(InventoryID=8001, 1.2, 0.9) WHERE InventoryID IN (8001,8002)");
    }

    // AddTransferStock at HQ: two items to OUTLET 1, a send before saving refused, 10 x S8001 and 5 x S8002 saved,
    // costed by batch through the page's methods as its script does, then sent. Gives the transfer no.
    static string SendTransfer(Site site)
    {
        string page = "AddTransferStock.aspx?Branchname=MILALIX%20HQ";
        site.Get(page);
        // HQ-0000002 must be offered as the next number after the seeded HQ-0000001. That holds
        // only while Restore has removed earlier test transfers.
        Assert.Contains("HQ-0000002", site.Html);
        // Searching for S800 puts both items in the grid, so their rows can be ticked next.
        site.PostBack(page, new Dictionary<string, string> { ["cmbSearchOption"] = "1", ["txtSearchInput"] = "S800" }, "btnApplySearchItem");
        // The dictionary is built before PostBack runs, so the row control names come from the
        // search result page. Branch 2 is OUTLET 1.
        site.PostBack(page, new Dictionary<string, string>
        {
            ["cmbTBranch"] = "2",
            [RowField(site.Html, "S8001", "chkSelected")] = "on",
            [RowField(site.Html, "S8002", "chkSelected")] = "on",
        }, "btnAddToTransferList");
        Assert.Contains("Items Added", site.Html);
        // Spaces in the alert's URL are escaped so it can be requested. The transfer number is
        // read from the TransferNo at the URL's end.
        page = AlertUrl(site.Html).Replace(" ", "%20");
        string no = Regex.Match(page, "TransferNo=(.*)$").Groups[1].Value;
        site.Get(page);

        site.PostBack(page, new Dictionary<string, string>(), "btnSend");
        Assert.Contains("Please Save First Before Sending", site.Html);

        // The page is reopened so that the save posts the transfer page's own form rather than the
        // refusal page's.
        site.Get(page);
        site.PostBack(page, new Dictionary<string, string>
        {
            [RowField(site.Html, "S8001", "txtinputqty")] = "10",
            [RowField(site.Html, "S8002", "txtinputqty")] = "5",
        }, "btnSave");
        Assert.Contains("Transfer Items Save", site.Html);

        // the script of Send: batches first in, first out (S8001: 30 left of OB-8001A at 1.00; S8002: OB-8002 at 0.90)
        string id = Convert.ToString(Db.Scalar("SELECT TransferID FROM milalixhq.transferstock WHERE TransferNo=@n", ("@n", no)));
        // Any batch cost rows already on the transfer are cleared first, so the rows posted next
        // are the only ones.
        site.WebMethod("AddTransferStock.aspx", "DELETE_TransferStockDetailedCost", new { db = "milalixhq", transferid = int.Parse(id) });
        var ledger = Json(site.WebMethod("AddTransferStock.aspx", "GET_InventoryCostAverageDetail", new { db = "milalixhq" }));
        Assert.Contains(ledger.EnumerateArray(), r => r.GetProperty("batchid").GetString() == "OB-8001A");
        // 10 x 1.00 + 5 x 0.90 = 10.00 + 4.50 = 14.50, the TTotal that PUT_TransferStock answers
        // once the batch costs are totalled.
        var rows = new object[]
        {
            new { TransferID = id, InventoryID = 8001, Barcode = "S8001", BatchID = "OB-8001A", Qty = 10, UnitCost = 1.00 },
            new { TransferID = id, InventoryID = 8002, Barcode = "S8002", BatchID = "OB-8002", Qty = 5, UnitCost = 0.90 },
        };
        site.WebMethod("AddTransferStock.aspx", "POST_TransferStockDetailedCost", new { db = "milalixhq", jsondata = JsonSerializer.Serialize(rows) });
        site.WebMethod("AddTransferStock.aspx", "POST_TransferStock", new { db = "milalixhq", jsondata = JsonSerializer.Serialize(new { TransferID = id }) });
        site.WebMethod("AddTransferStock.aspx", "PUT_TransferStockDetailedCost", new { jsondata = JsonSerializer.Serialize(new { dbname = "milalixhq", TransferID = id }) });
        var costed = Json(site.WebMethod("AddTransferStock.aspx", "PUT_TransferStock", new { jsondata = JsonSerializer.Serialize(new { dbname = "milalixhq", TransferID = id }) }));
        Assert.Equal(14.50m, costed.GetProperty("TTotal").GetDecimal());
        // The receive note at OUTLET 1 is given the transfer's ID as its ReceiveID and the costed
        // rows as its details. The receiving test relies on the two IDs being equal.
        site.WebMethod("AddTransferStock.aspx", "POST_ReceiveStock", new { db = "milalixoutlet1", jsondata = JsonSerializer.Serialize(new { ReceiveID = id, Details = costed.GetProperty("Costs") }) });

        // Send is pressed again, now after the save, and succeeds.
        site.PostBack(page, new Dictionary<string, string>(), "btnSend");
        Assert.Contains("Transfer Stock Send Successfully", site.Html);
        return no;
    }

    [Fact]
    public void StockAdjustAddsToOnHandAndRefusesAnUnknownBarcode()
    {
        using var module = new Module("INVENTORY");
        using var site = SignedIn("milalixoutlet1");
        try
        {
            site.Get("StockAdjust.aspx");
            // Passing the textbox's full name as __EVENTTARGET imitates its change post-back,
            // which looks the barcode up. An unknown barcode is refused.
            site.PostBack("StockAdjust.aspx", new Dictionary<string, string> { ["txtBarcode"] = "NO-SUCH" }, null, site.Name("txtBarcode"));
            Assert.Contains("No Such Barcode Found", site.Html);
            foreach (var (barcode, id, before) in new[] { ("S8001", 8001, 40m), ("S8002", 8002, 36m) })
            {
                site.Get("StockAdjust.aspx");
                site.PostBack("StockAdjust.aspx", new Dictionary<string, string> { ["txtBarcode"] = barcode }, null, site.Name("txtBarcode"));
                // The page shows the current on-hand with three decimals: 40.000 for S8001 and
                // 36.000 for S8002.
                Assert.Contains(before.ToString("0.000"), site.Html);
                // An adjustment of -3 leaves 37 and 33, which OnHand reads straight from the
                // table.
                site.PostBack("StockAdjust.aspx", new Dictionary<string, string> { ["txtAdjustqty"] = "-3" }, "btnStockAdjust");
                Assert.Contains("Stock Adjust Successfully", site.Html);
                Assert.Equal(before - 3, OnHand("milalixoutlet1", id));
            }
            // MySQL returns COUNT(*) as a 64-bit integer, hence 2L. There is one adjustment row
            // per item.
            Assert.Equal(2L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.inventoryadjust WHERE InventoryID IN (8001,8002) AND AdjustQuantity = -3"));
        }
        finally { Restore(); }
    }

    [Fact]
    public void InventoryBatchAdjustPostsAGroupToStockAndTheBatchLedger()
    {
        using var module = new Module("INVENTORYBATCHADJUST");
        using var site = SignedIn("milalixoutlet1");
        try
        {
            site.Get("InventoryBatchAdjust.aspx");
            // The page writes its schema name into the HTML for its script.
            Assert.Contains("milalixoutlet1", site.Html);
            const string P = "InventoryBatchAdjust.aspx";
            // The group is created first, because its ID ties together the units posted next.
            var group = Json(site.WebMethod(P, "POST_StockAdjustGroup", new { db = "milalixoutlet1", json = "{\"Notes\":\"test count\",\"Source\":\"WEB\"}" }));
            int g = group.GetProperty("ID").GetInt32();
            // S8001 gains 5 in a new batch T-ADJ at 2.40, and S8002 loses 4 from batch OB-8002 at
            // 0.90.
            var units = Json(site.WebMethod(P, "POST_StockAdjustUnit", new { db = "milalixoutlet1", json = JsonSerializer.Serialize(new object[] {
                new { GroupID = g, InventoryID = 8001, Barcode = "S8001", BatchID = "T-ADJ", AdjustQty = 5, UnitCost = 2.40 },
                new { GroupID = g, InventoryID = 8002, Barcode = "S8002", BatchID = "OB-8002", AdjustQty = -4, UnitCost = 0.90 } }) }));
            Assert.Equal(2, units.GetArrayLength());

            // posting, as the page's script does it
            site.WebMethod(P, "POST_InventoryAdjust", new { jsondata = "[{\"InventoryID\":8001,\"AdjustQuantity\":5,\"UnitCost\":2.40,\"Notes\":\"Adj In\",\"DateAdjusted\":\"2026-12-10 10:00:00\"},{\"InventoryID\":8002,\"AdjustQuantity\":-4,\"UnitCost\":0.90,\"Notes\":\"Adj Out\",\"DateAdjusted\":\"2026-12-10 10:00:00\"}]" });
            site.WebMethod(P, "POST_InventoryCostAverageDetail", new { jsondata = "[{\"inventoryid\":8001,\"batchid\":\"T-ADJ\",\"inqty\":5,\"unitcost\":2.40,\"stockdate\":\"2026-12-10 10:00:00\",\"notes\":\"Adj In\"},{\"inventoryid\":8002,\"batchid\":\"OB-8002\",\"outqty\":4,\"unitcost\":0.90,\"stockdate\":\"2026-12-10 10:00:00\",\"notes\":\"Adj Out\"}]" });
            // The figures follow from the seeded rows. For S8001, 40 + 5 = 45, 60 + 5 x 2.40 =
            // 72.00 and 72.00 / 45 = 1.6000. For S8002, 36 - 4 = 32 and 36 - 4 x 0.90 = 32.40.
            site.WebMethod(P, "PUT_InventoryCostAverage", new { jsondata = "[{\"InventoryID\":8001,\"PQuantity\":45,\"PAmount\":72.00,\"UnitCost\":1.6000},{\"InventoryID\":8002,\"PQuantity\":32,\"PAmount\":32.40}]" });
            // Each unit is marked done before the group, and the group's answered row must show
            // Status 1.
            foreach (var u in units.EnumerateArray())
                site.WebMethod(P, "PUT_StockAdjustUnit_by_ID", new { json = JsonSerializer.Serialize(new { dbname = "milalixoutlet1", ID = u.GetProperty("ID").GetInt32(), Status = 1 }) });
            var posted = Json(site.WebMethod(P, "PUT_StockAdjustGroup_By_ID", new { json = JsonSerializer.Serialize(new { dbname = "milalixoutlet1", ID = g, Status = 1 }) }));
            Assert.Equal(1, posted.GetProperty("Status").GetInt32());

            Assert.Equal(45m, OnHand("milalixoutlet1", 8001));
            Assert.Equal(32m, OnHand("milalixoutlet1", 8002));
            Assert.Equal(1.6m, Convert.ToDecimal(Db.Scalar("SELECT UnitCost FROM milalixoutlet1.inventorycostaverage WHERE InventoryID=8001")));
            // the stock reports read an adjustment with its ledger row of the same time
            Assert.Equal(2L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.inventoryadjust A JOIN milalixoutlet1.inventorycostaveragedetail ic ON A.InventoryID = ic.InventoryID AND A.DateAdjusted = ic.StockDate WHERE A.InventoryID IN (8001,8002)"));
            var list = Json(site.WebMethod(P, "getStockAdjustUnit", new { }));
            Assert.Contains(list.EnumerateArray(), u => u.GetProperty("GroupID").GetInt32() == g && u.GetProperty("Status").GetInt32() == 1);
        }
        finally { Restore(); }
    }

    [Fact]
    public void MobileInventoryBatchAdjustShowsTheMobileCount()
    {
        using var module = new Module("MOBILEINVENTORYBATCHADJUST");
        using var site = SignedIn("milalixoutlet1");
        site.Get("MobileInventoryBatchAdjust.aspx");
        // The page loads its grid by script, so the data is checked through the same methods the
        // script calls.
        Assert.Contains("loadData();", site.Html);
        const string P = "MobileInventoryBatchAdjust.aspx";
        var groups = Json(site.WebMethod(P, "getStockAdjustGroupUnit", new { }));
        // The seeded group ADJ-0000001 came from the mobile count; Restore keeps group 1 and its
        // units.
        Assert.Contains(groups.EnumerateArray(), g => g.GetProperty("AdjustNo").GetString() == "ADJ-0000001" && g.GetProperty("Source").GetString() == "MOBILE");
        var units = Json(site.WebMethod(P, "getStockAdjustUnit", new { }));
        Assert.Equal(2, units.EnumerateArray().Count(u => u.GetProperty("GroupID").GetInt32() == 1));
        // getInventories answers text, which is searched as it is, without a parse.
        Assert.Contains("Flour 1kg", site.WebMethod(P, "getInventories", new { }).GetString());
    }

    [Fact]
    public void StocktransferListsTheBranchTransfersAndOpensANewOne()
    {
        using var module = new Module("STOCK");
        using var site = SignedIn("milalixoutlet1");
        site.Get("Stocktransfer.aspx");
        site.PostBack("Stocktransfer.aspx", new Dictionary<string, string> { ["txtStartDt"] = "2026-12-01", ["txtEndDt"] = "2026-12-09" }, "btnApplySearch");
        // Whitespace is collapsed so one regex can span the row's line breaks. In the HTML the
        // link's Branchname is encoded with + and its & as &amp;.
        Assert.Matches("AddTransferStock.aspx\\?Branchname=MILALIX\\+OUTLET\\+1&amp;TransferNo=OL1-0000001\">OL1-0000001</a>.*?MILALIX HQ.*?>Send<", Regex.Replace(site.Html, "\\s+", " "));
        // Get Reports here leads to a new transfer, which the site opens by redirect.
        site.PostBack("Stocktransfer.aspx", new Dictionary<string, string>(), "btnGetReports");
        Assert.Contains("AddTransferStock.aspx?Branchname=MILALIX", site.Url);
    }

    [Fact]
    public void AddTransferStockCostsAndSendsATransferToTheOtherBranch()
    {
        // No module flag is switched on for this test.
        using var site = SignedIn("milalixoutlet1");
        try
        {
            string no = SendTransfer(site);
            Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT SendFlag FROM milalixhq.transferstock WHERE TransferNo=@n", ("@n", no))));
            Assert.Equal(2L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.receivestockdetail D JOIN milalixoutlet1.receivestock R ON R.ReceiveID = D.ReceiveID WHERE R.TransferNo=@n", ("@n", no)));
            // HQ's ledger takes out 10 + 5 = 15 under the transfer's number.
            Assert.Equal(15m, Convert.ToDecimal(Db.Scalar("SELECT SUM(OutQty) FROM milalixhq.inventorycostaveragedetail WHERE RefNo=@n AND Notes='TrS Stock Out'", ("@n", no))));
            // The receive note's batch rows carry the same 14.50 as the transfer.
            Assert.Equal(14.50m, Convert.ToDecimal(Db.Scalar("SELECT SUM(Qty * UnitCost) FROM milalixoutlet1.receivestockdetailedcost C JOIN milalixoutlet1.receivestock R ON R.ReceiveID = C.ReceiveID WHERE R.TransferNo=@n", ("@n", no))));
        }
        finally { Restore(); }
    }

    [Fact]
    public void TransferIsReceivedAtTheOtherBranchAndTheRejectedUnitReturned()
    {
        using var module = new Module("STOCK");
        using var site = SignedIn("milalixoutlet1");
        try
        {
            string no = SendTransfer(site);
            site.Get("StockReceiving.aspx");
            // The transfer was made today, so a today-only range lists it, still unconfirmed.
            site.PostBack("StockReceiving.aspx", new Dictionary<string, string> { ["txtStartDt"] = Today, ["txtEndDt"] = Today }, "btnApplySearch");
            Assert.Contains("ReceivingStockTransfer.aspx?TransferNo=" + no + "&amp;ToBranch=milalixoutlet1", site.Html);
            Assert.Contains("Not Confirm", site.Html);

            // The same link as in the list, with a plain & instead of the HTML's &amp;.
            string page = "ReceivingStockTransfer.aspx?TransferNo=" + no + "&ToBranch=milalixoutlet1";
            site.Get(page);
            // the script of Receive: 10 + 4 accepted from the batches that came, one S8002 back to HQ
            const string P = "ReceivingStockTransfer.aspx";
            int id = Convert.ToInt32(Db.Scalar("SELECT ReceiveID FROM milalixoutlet1.receivestock WHERE TransferNo=@n", ("@n", no)));
            var note = Json(site.WebMethod(P, "GET_ReceiveStockByReceiveID", new { db = "milalixoutlet1", receiveid = id }));
            var costs = note.GetProperty("Costs").EnumerateArray().ToList();
            Assert.Equal(2, costs.Count);
            // Of the 5 S8002 that came, 4 are accepted and 1 will go back. All 10 S8001 are
            // accepted.
            var accepted = costs.Select(c => new { ReceiveCostID = c.GetProperty("ReceiveCostID").GetInt32(), AcceptedQty = c.GetProperty("Barcode").GetString() == "S8002" ? 4 : 10 }).ToList();
            site.WebMethod(P, "PUT_ReceiveStockDetailedCost", new { jsondata = JsonSerializer.Serialize(new { dbname = "milalixoutlet1", ReceiveID = id, Details = accepted }) });
            site.WebMethod(P, "POST_InventoryCostAverageDetail", new { db = "milalixoutlet1", jsondata = JsonSerializer.Serialize(new object[] {
                new { inventoryid = 8001, batchid = "OB-8001A", inqty = 10, unitcost = 1.00, notes = "TrS Stock In", refno = no },
                new { inventoryid = 8002, batchid = "OB-8002", inqty = 4, unitcost = 0.90, notes = "TrS Stock In", refno = no } }) });
            // 10 x 1.00 + 4 x 0.90 = 10.00 + 3.60 = 13.60 accepted.
            var receive = Json(site.WebMethod(P, "PUT_ReceiveStock", new { jsondata = JsonSerializer.Serialize(new { dbname = "milalixoutlet1", ReceiveID = id }) }));
            Assert.Equal(13.60m, receive.GetProperty("AcceptTotal").GetDecimal());
            var rejected = new[] { new { Barcode = "S8002", BatchID = "OB-8002", RejectedQty = 1, Qty = 1, UnitCost = 0.90 } };
            // The receive ID doubles as the transfer's ID, as SendTransfer set it. The rejected
            // unit is written onto the transfer's batch rows at HQ.
            site.WebMethod(P, "PUT_TransferStockDetailedCost", new { jsondata = JsonSerializer.Serialize(new { dbname = "milalixhq", TransferID = id, Details = rejected }) });
            var transfer = Json(site.WebMethod(P, "PUT_TransferStock", new { jsondata = JsonSerializer.Serialize(new { dbname = "milalixhq", TransferID = id }) }));
            // The transfer total drops by the returned unit: 14.50 - 0.90 = 13.60.
            Assert.Equal(13.60m, transfer.GetProperty("TTotal").GetDecimal());
            site.WebMethod(P, "POST_ReturnStock", new { db = "milalixhq", jsondata = JsonSerializer.Serialize(new { TransferNo = no, Details = rejected }) });

            // The confirm button posts the page's grid with S8002 accepted at 4.
            site.PostBack(page, new Dictionary<string, string> { [RowField(site.Html, "S8002", "txtAcceptQTY")] = "4" }, "btnReceive");
            Assert.Contains("Confirmed Items.", site.Html);

            // HQ: 60 - 10 = 50 and 44 - 5 + 1 = 40. OUTLET 1: 40 + 10 = 50 and 36 + 4 = 40.
            Assert.Equal(new[] { 50m, 40m, 50m, 40m }, new[] { OnHand("milalixhq", 8001), OnHand("milalixhq", 8002), OnHand("milalixoutlet1", 8001), OnHand("milalixoutlet1", 8002) });
            Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT ConfirmFlag FROM milalixhq.transferstock WHERE TransferNo=@n", ("@n", no))));
            Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT D.ReturnQuantity FROM milalixhq.returnstock R JOIN milalixhq.returnstockdetail D ON D.ReturnID = R.ReturnID WHERE R.TransferNo=@n AND D.Barcode='S8002'", ("@n", no))));
            // HQ's ledger takes the one returned unit back in under the transfer's number.
            Assert.Equal(1m, Convert.ToDecimal(Db.Scalar("SELECT SUM(InQty) FROM milalixhq.inventorycostaveragedetail WHERE RefNo=@n AND Notes='(TrR) Stock In'", ("@n", no))));
            var returns = Json(site.WebMethod(P, "GET_ReturnStockDetailList", new { db = "milalixhq" }));
            Assert.Contains(returns.EnumerateArray(), r => r.GetProperty("TransferNo").GetString() == no);
        }
        finally { Restore(); }
    }

    [Fact]
    public void StockReturnListsTheReturnAndReturnStockTransferOpensIt()
    {
        using var module = new Module("STOCK");
        using var site = SignedIn("milalixoutlet1");
        site.Get("StockReturn.aspx");
        site.PostBack("StockReturn.aspx", new Dictionary<string, string> { ["txtStartDt"] = "2026-12-01", ["txtEndDt"] = "2026-12-09" }, "btnApplySearch");
        // The seeded return's link is found in the list, and its href is captured.
        var link = Regex.Match(site.Html, "href=\"(ReturnStockTransfer.aspx\\?ReturnNo=RTHQ-0000001[^\"]*)\"");
        Assert.True(link.Success, "the seeded return is listed with its link");
        // The href is HTML-decoded so its &amp; becomes a plain & before the link is requested.
        string page = System.Net.WebUtility.HtmlDecode(link.Groups[1].Value);
        site.Get(page);
        Assert.Contains("OL1-0000001", site.Html);
        // The Sugar 1kg row shows a quantity of 1.
        Assert.Matches("Sugar 1kg.*?>1<", Regex.Replace(site.Html, "\\s+", " "));
        var header = Json(site.WebMethod("ReturnStockTransfer.aspx", "GetReturnHeader", new { DB = "milalixoutlet1", ReturnID = "1" }));
        Assert.Equal("One bag torn", header[0].GetProperty("TNotes").GetString());
        // Confirm Return keeps the notes on the return and marks it confirmed (ReturnFlag, as StockReturn reads it)
        Db.Execute("UPDATE milalixoutlet1.returnstock SET ReturnFlag=0 WHERE ReturnID=1");
        try
        {
            site.PostBack(page, new Dictionary<string, string> { ["txtNotes"] = "Bag replaced" }, "btnConfirmReturn");
            Assert.Contains("alert(' Return Confirmed. ')", site.Html);
            // CONCAT reads the flag and the note together: 1 and the new note.
            Assert.Equal("1|Bag replaced", Db.Scalar("SELECT CONCAT(ReturnFlag, '|', TNotes) FROM milalixoutlet1.returnstock WHERE ReturnID=1"));
        }
        finally { Db.Execute("UPDATE milalixoutlet1.returnstock SET ReturnFlag=1, TNotes='One bag torn' WHERE ReturnID=1"); }

        // a single-branch user of the outlet, whose page shows no branch list, searches its own branch
        using var outlet = new SingleBranchUser(2, "milalixoutlet1", 12);
        using var single = Site.SignedIn(SingleBranchUser.Name);
        single.Get("StockReturn.aspx");
        single.PostBack("StockReturn.aspx", new Dictionary<string, string> { ["txtStartDt"] = "2026-12-01", ["txtEndDt"] = "2026-12-09" }, "btnApplySearch");
        Assert.Contains("RTHQ-0000001", single.Html);
    }

    [Fact]
    public void StockReportShowsTransfersReceiptsAndReturnsOfADay()
    {
        using var module = new Module("STOCK");
        using var site = SignedIn("milalixoutlet1");
        site.Get("StockReport.aspx");
        Assert.Contains("MILALIX HQ", site.Html);
        const string P = "StockReport.aspx";
        // Builds the header query for 2026-12-08 with every confirm and send status and no
        // transfer number; only the report type and the branches vary.
        object Ask(string type, string branch, string to = "ALL") => new { Reporttype = type, FromBranch = branch, ToBranch = to, ConfirmStatus = "ALL", SendStatus = "ALL", FromDate = "2026-12-08", ToDate = "2026-12-08", TransferNo = "" };
        var sent = Json(site.WebMethod(P, "GetReportHeader", Ask("STOCK TRANSFER", "MILALIX OUTLET 1")));
        Assert.Equal("OL1-0000001", sent[0].GetProperty("TransferNo").GetString());
        // TransferID 1 is the seeded transfer OL1-0000001, which has two lines.
        var lines = Json(site.WebMethod(P, "GetReportDetails", new { Reporttype = "STOCK TRANSFER", FromBranch = "MILALIX OUTLET 1", TransferID = "1" }));
        Assert.Equal(2, lines.GetArrayLength());
        var received = Json(site.WebMethod(P, "GetReportHeader", Ask("RECEIVE TRANSFER", "MILALIX HQ")));
        // HQ's confirmation of that transfer carries the number HQ-0000001.
        Assert.Contains(received.EnumerateArray(), r => r.GetProperty("ConfirmNo").GetString() == "HQ-0000001");
        var returnedToHq = Json(site.WebMethod(P, "GetReportHeader", Ask("RETURN TRANSFER", "MILALIX OUTLET 1", "MILALIX HQ")));
        Assert.Equal("RTHQ-0000001", returnedToHq[0].GetProperty("ConfirmNo").GetString());
        var transfers = Json(site.WebMethod(P, "GET_TransferStockList", new { db = "milalixoutlet1" }));
        // The outlet's transfer list carries the seeded transfer at its total of 13.60.
        Assert.Contains(transfers.EnumerateArray(), t => t.GetProperty("TransferNo").GetString() == "OL1-0000001" && t.GetProperty("TTotal").GetDecimal() == 13.60m);
    }

    [Fact]
    public void StockTransferReportsAsksTheStockReportForEachBranch()
    {
        // No module flag is switched on for this test.
        using var site = SignedIn("milalixoutlet1");
        site.Get("StockTransferReports.aspx");
        // The page refers to StockReport.aspx, and the calls below go to that page's methods.
        Assert.Contains("StockReport.aspx", site.Html);
        Assert.Contains("id=\"txtStartDt\"", site.Html);
        var branches = Json(site.WebMethod("StockReport.aspx", "BranchList", new { }));
        // Two branches are offered.
        Assert.Equal(2, branches.GetArrayLength());
        var returns = Json(site.WebMethod("StockReport.aspx", "GetReportHeader", new { Reporttype = "RETURN TRANSFER", FromBranch = "MILALIX OUTLET 1", ToBranch = "ALL", ConfirmStatus = "ALL", SendStatus = "ALL", FromDate = "2026-12-08", ToDate = "2026-12-08", TransferNo = "" }));
        Assert.Equal("RTHQ-0000001", returns[0].GetProperty("ConfirmNo").GetString());
    }
}
