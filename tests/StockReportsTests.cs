/*
 * Checks the stock report pages by signing in as the default seeded user, switching the page's
 * module flag on for the test's scope, and posting a date range. Each result is read as the cells
 * that follow a known key cell, such as a barcode, note number or date. Export buttons are posted
 * with an empty field set, because PostBack resends whatever form the previous response rendered.
 * Tests that change download rights or write stock-check rows restore them in finally blocks, so a
 * failed assertion leaves the seeded data as the next test expects it.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace MILALIX.Tests;

// Stock reports on the outlet milalixoutlet1, over the movements of November 2026 of seed.stockreports.sql.
public class StockReportsTests
{
    /// <summary>
    /// The pages use two naming schemes for their range fields, hence two shared dictionaries;
    /// PostBack only reads them.
    /// </summary>
    static readonly Dictionary<string, string> November = new() { ["txtStartDt"] = "2026-11-01", ["txtEndDt"] = "2026-11-30" };
    static readonly Dictionary<string, string> NovemberFromTo = new() { ["txtFromDt"] = "2026-11-01", ["txtToDt"] = "2026-11-30" };

    /// <summary>
    /// Open fails the test at once if the page redirects to login or the denied page.
    /// </summary>
    static Site Open(string page) => Site.SignedIn().Open(page);

    // The texts of the n cells that follow the cell holding `first` in the page.
    static string[] Cells(string html, string first, int n)
    {
        // Searches for the exact cell text between '>' and '</td>', so a value that only appears
        // inside a longer cell does not match.
        int at = html.IndexOf(">" + first + "</td>", StringComparison.Ordinal);
        Assert.True(at >= 0, first + " not in the page");
        // Skips past the matched cell: 6 is one '>' plus five for '</td>', so for B900001 the
        // search resumes 13 characters after the match. The lazy Singleline pattern takes each
        // following cell in turn, even when it runs into the next row.
        return Regex.Matches(html[(at + first.Length + 6)..], "<td[^>]*>(.*?)</td>", RegexOptions.Singleline)
            .Take(n).Select(m => WebUtility.HtmlDecode(m.Groups[1].Value).Trim()).ToArray();
    }

    /// <summary>
    /// Changes only the download right of the user with Userid 1 on the given page id; the tests
    /// pass "N" and "Y".
    /// </summary>
    static void SetDownloadAccess(int pid, string right) =>
        Db.Execute("UPDATE portaldb.pagedetails SET IDwld_Access=@r WHERE Pid=@p AND Userid=1", ("@r", right), ("@p", pid));

    [Fact]
    public void StockMovementTotalsEachCategoryListsItsItemsAndExports()
    {
        using var module = new Module("STKMOVEMENT");
        // Download is refused before the page opens; the finally block restores "Y" whatever
        // happens.
        SetDownloadAccess(65, "N");
        try
        {
            using var site = Open("StockMovement.aspx");
            site.PostBack("StockMovement.aspx", November, "btnSaveReport");
            // Milo Ais: purchase invoice PI900002, 12 x 1 + 3 loose
            Assert.Equal(new[] { "Milo Ais", "15", "0", "0" }, Cells(site.Html, "B900001", 4));
            Assert.Contains("(Tr) Stock Out", site.Html);
            // The rendered page carries the posted range into its loadData script call.
            Assert.Contains("loadData('2026-11-01','2026-11-30'", site.Html);
            site.PostBack("StockMovement.aspx", new Dictionary<string, string>(), "Button1");
            Assert.Contains("No Access To download", site.Html);
            // The page is loaded again after the rights change, and the export is posted from that
            // fresh form.
            SetDownloadAccess(65, "Y");
            site.Get("StockMovement.aspx");
            site.PostBack("StockMovement.aspx", new Dictionary<string, string>(), "Button1");
            // A successful export returns the sheet markup, which starts with a style block, in
            // place of the page.
            Assert.StartsWith("<style>", site.Html);
            Assert.Contains("PI900002", site.Html);
        }
        finally { SetDownloadAccess(65, "Y"); }
    }

    [Fact]
    public void StkMovementShowsTheBatchOfEachMovement()
    {
        using var module = new Module("STKMOVEMENT");
        using var site = Open("StkMovement.aspx");
        site.PostBack("StkMovement.aspx", November, "btnSaveReport");
        // Teh Tarik received from HQ on note TR900001 into batch BT-1002-02
        Assert.Equal(new[] { "BT-1002-02", "10", "0" }, Cells(site.Html, "TR900001", 3));
        Assert.Contains(">Receive Stock IN<", site.Html);
    }

    [Fact]
    public void StockMovementNewTakesReceivingsTransfersAndReturnsFromTheirNotes()
    {
        using var module = new Module("STOCKMOVEMENT");
        using var site = Open("StockMovementNew.aspx");
        site.PostBack("StockMovementNew.aspx", November, "btnSaveReport");
        // The receiving and the return carry their quantity in the first of the two cells, the
        // transfer in the second.
        Assert.Equal(new[] { "10", "0" }, Cells(site.Html, "RC900001", 2));
        Assert.Equal(new[] { "0", "3" }, Cells(site.Html, "OL1-0030001", 2));
        Assert.Equal(new[] { "3", "0" }, Cells(site.Html, "RTOL1-0030001", 2));
    }

    [Fact]
    public void DetailStkReportComputesOpeningAndClosingOfEachItemAndExports()
    {
        using var module = new Module("DETAILSTOCKREPORT");
        using var site = Open("DetailStkReport.aspx");
        // The closing cell, the 14th, is the opening plus the movements: 50 + 5 - 3 + 25 - 2 - 2 =
        // 73.
        site.PostBack("DetailStkReport.aspx", NovemberFromTo, "btnGenerate");
        // Kopi O: 50 bought in October; in November +5 adjusted, -3 sold, +25 bought, -2 returned, -2 at the stock check
        Assert.Equal(new[] { "Kopi O", "BEVERAGES", "50.00", "-3", "5", "0", "25", "-2", "0", "0", "0", "0", "-2", "73" }, Cells(site.Html, "B1001", 14));
        // Teh Tarik and Nasi Lemak each keep their own adjustments out
        Assert.Equal("-2", Cells(site.Html, "B1002", 6)[5]);
        // Index 5, the sixth cell after the barcode, is the adjustment-out column.
        Assert.Equal("-3", Cells(site.Html, "B2001", 6)[5]);
        site.PostBack("DetailStkReport.aspx", new Dictionary<string, string>(), "btnExcel");
        Assert.Contains("Roti Bakar", site.Html);
        // from 5 November the opening of Nasi Lemak takes in its adjustment out of the 4th
        site.Get("DetailStkReport.aspx");
        site.PostBack("DetailStkReport.aspx", new Dictionary<string, string> { ["txtFromDt"] = "2026-11-05", ["txtToDt"] = "2026-11-30" }, "btnGenerate");
        // Index 2 is the opening column, after name and category.
        Assert.Equal("9.00", Cells(site.Html, "B2001", 3)[2]);
    }

    [Fact]
    public void DetailstockReportCountsAllSalesAndTheReturnNotes()
    {
        using var module = new Module("DETAILSTOCKREPORT");
        using var site = Open("DetailstockReport.aspx");
        site.PostBack("DetailstockReport.aspx", NovemberFromTo, "btnGenerate");
        // Roti Bakar: 6 received on TR900001; Chicken Rice: 3 returned on RTOL1-0030001
        Assert.Equal(new[] { "Roti Bakar", "FOOD", "0.00", "0", "0", "0", "0", "0", "0", "6", "0", "0", "0", "6" }, Cells(site.Html, "B900002", 14));
        // Index 10 of the cells after the barcode holds the returns.
        Assert.Equal("3", Cells(site.Html, "B2002", 11)[10]);
        Assert.Contains("loadDate('2026-11-01','2026-11-30','Select Category'", site.Html);
        // from 5 November Teh Tarik's wastage before that day is counted once in its opening
        site.PostBack("DetailstockReport.aspx", new Dictionary<string, string> { ["txtFromDt"] = "2026-11-05", ["txtToDt"] = "2026-11-30" }, "btnGenerate");
        // With the later start, the opening must absorb the earlier wastage exactly once, which
        // gives 5.00.
        Assert.Equal("5.00", Cells(site.Html, "B1002", 3)[2]);
    }

    [Fact]
    public void ReorderReportListsItemsBelowTheirLevelByCategoryAndExports()
    {
        using var module = new Module("REORDERREPORT");
        using var site = Open("ReorderReport.aspx");
        // Rows show without any postback. Milo Ais is listed because its 15 in stock is under 20.
        Assert.Equal(new[] { "Milo Ais", "Milo Ais", "BEVERAGES", "20", "15" }, Cells(site.Html, "B900001", 5));
        Assert.Contains("Roti Bakar", site.Html);
        Assert.DoesNotContain("Kopi O", site.Html);
        // Posting with the dropdown's full name as __EVENTTARGET mimics its automatic postback, so
        // the page switches to category selection before txtID is sent.
        site.PostBack("ReorderReport.aspx", new Dictionary<string, string> { ["cmbSelectby"] = "Category" }, eventTarget: site.Name("cmbSelectby"));
        // Category id 2 holds Roti Bakar and not Milo Ais, as the export assertions confirm.
        site.PostBack("ReorderReport.aspx", new Dictionary<string, string> { ["txtID"] = "2" }, "btnGetReports");
        site.PostBack("ReorderReport.aspx", new Dictionary<string, string>(), "btnExcel");
        Assert.StartsWith("<style>", site.Html);
        Assert.Contains("Roti Bakar", site.Html);
        Assert.DoesNotContain("Milo Ais", site.Html);
    }

    [Fact]
    public void InventoryStockCollectorSavesAndConfirmsACheckList()
    {
        using var module = new Module("STOCKCOLLECTOR");
        var milo = new Dictionary<string, string> { ["txtBarcodesearch"] = "B900001", ["txtCheckqty"] = "14" };
        try
        {
            using var site = Open("InventoryStockCollector.aspx");
            site.PostBack("InventoryStockCollector.aspx", November, "btnSave");
            // The cells hold links and buttons, so tags are stripped before comparing the check
            // number and status.
            Assert.Equal(new[] { "OL1C900001", "Confirmed" }, Cells(site.Html, "2026-11-09", 2).Select(c => Regex.Replace(c, "<[^>]+>", "")).ToArray());
            Assert.Contains("OL1C900002", site.Html);
            // the pending check OL1C900002: an item added to it must be saved before one of its saved items is deleted
            string open = Regex.Matches(site.Html, "name=\"([^\"]*btnEditSTC)\"")[1].Groups[1].Value;
            // Posting a button's name with its value acts as a click on it, which opens the second
            // listed check.
            site.PostBack("InventoryStockCollector.aspx", new Dictionary<string, string> { [open] = "Open" });
            site.PostBack("InventoryStockCollector.aspx", new Dictionary<string, string> { ["txtBarcodesearch"] = "B900002", ["txtCheckqty"] = "7" }, "btnAddToCheckList");
            Assert.Contains("Roti Bakar", site.Html);
            // The added Roti Bakar row is still unsaved, so the delete is refused and the saved
            // detail rows stay at 2.
            site.PostBack("InventoryStockCollector.aspx", new Dictionary<string, string>(), "btnDelete");
            Assert.Contains("Please Save New Added Items", site.Html);
            Assert.Equal(2L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.stockcheckdetail WHERE StockCheckId=900002")));

            // Clearing the session drops the opened check, so the next added item starts a new
            // check number.
            site.PostBack("InventoryStockCollector.aspx", new Dictionary<string, string>(), "btnClearSess");
            site.PostBack("InventoryStockCollector.aspx", milo, "btnAddToCheckList");
            Assert.Contains("OL1C900003", site.Html);
            site.PostBack("InventoryStockCollector.aspx", new Dictionary<string, string>(), "btnCheckListSave");
            Assert.Contains("StockCheck Items Saved Successfully", site.Html);
            Assert.Equal(14m, Convert.ToDecimal(Db.Scalar("SELECT d.CheckedQty FROM milalixoutlet1.stockcheckmaster m JOIN milalixoutlet1.stockcheckdetail d ON d.StockCheckId=m.StockCheckID WHERE m.StockCheckNo='OL1C900003' AND d.InventoryId=900001")));

            site.Get("InventoryStockCollector.aspx");
            // After the reload, Name resolves to the first control whose name ends in btnEditSTC.
            site.PostBack("InventoryStockCollector.aspx", new Dictionary<string, string>(), "btnEditSTC");
            site.PostBack("InventoryStockCollector.aspx", new Dictionary<string, string>(), "btnConfirm");
            Assert.Contains("StockCheck Process Completed Successfully", site.Html);
            // Confirming sets the stock to the counted 14 and records the difference as an
            // adjustment: 14 - 15 = -1.
            Assert.Equal(14m, Convert.ToDecimal(Db.Scalar("SELECT PQuantity FROM milalixoutlet1.inventorycostaverage WHERE InventoryID=900001")));
            Assert.Equal(-1m, Convert.ToDecimal(Db.Scalar("SELECT AdjustQuantity FROM milalixoutlet1.inventoryadjust WHERE InventoryID=900001 AND Notes='*STOCKCHECK*'")));
        }
        finally
        {
            // Removes only checks above the seeded ids. Setting AUTO_INCREMENT to 1 makes MariaDB
            // move it just past the highest remaining id, so the next run creates the same new id
            // again.
            Db.Execute("DELETE FROM milalixoutlet1.stockcheckdetail WHERE StockCheckId>900002");
            Db.Execute("DELETE FROM milalixoutlet1.stockcheckmaster WHERE StockCheckID>900002");
            Db.Execute("ALTER TABLE milalixoutlet1.stockcheckmaster AUTO_INCREMENT=1");
            Db.Execute("DELETE FROM milalixoutlet1.inventoryadjust WHERE InventoryID=900001");
            // Restores the seeded quantity and amount that the confirmation overwrote.
            Db.Execute("UPDATE milalixoutlet1.inventorycostaverage SET PQuantity=15, PAmount=18.00 WHERE InventoryID=900001");
        }
    }

    [Fact]
    public void SupplierwiseReportSumsEachSuppliersPurchasesADayAndExports()
    {
        using var module = new Module("SUPPLIERWISECOSTANDCOLLECTIONREPORT");
        using var site = Open("SupplierwisecostandcollectionReport.aspx");
        var days = new Dictionary<string, string> { ["txtFromDt"] = "2026-11-01", ["txtToDt"] = "2026-11-03" };
        site.PostBack("SupplierwisecostandcollectionReport.aspx", days, "btnGenerate");
        // Kopi Supply's 25.50 of 3 November is cancelled
        Assert.Equal(new[] { "120.00", "80.00", "200.00" }, Cells(site.Html, "02-11-2026", 3));
        // The Total row starts with an empty cell. Its sums are 160.00 and 80.00, and 160.00 +
        // 80.00 = 240.00.
        Assert.Equal(new[] { "", "160.00", "80.00", "240.00" }, Cells(site.Html, "Total", 4));
        site.PostBack("SupplierwisecostandcollectionReport.aspx", new Dictionary<string, string>(), "btnExcel");
        Assert.Contains("240.00", site.Html);
        // Reloads the page so the second report button is posted from a clean form.
        site.Get("SupplierwisecostandcollectionReport.aspx");
        site.PostBack("SupplierwisecostandcollectionReport.aspx", days, "btnGenerate1");
        Assert.Contains("P_FOOD", site.Html);
        // P_BEVERAGES, P_FOOD, TotalPurchase ... PL = TotalSales - TotalPurchase
        var day = Cells(site.Html, "02-11-2026", 9);
        // Indexes 0 to 2 are the per-category purchases and their total (80.00 + 120.00 = 200.00).
        // Index 8 is PL = 0 sales - 200.00 = -200.00.
        Assert.Equal(new[] { "80.00", "120.00", "200.00", "-200.00" }, new[] { day[0], day[1], day[2], day[8] });
    }

    [Fact]
    public void RapoReportListsReceivedAndPaidOutWithTheirTotal()
    {
        using var module = new Module("RAPOREPORT");
        // Download for this page id is refused first; the finally block restores it.
        SetDownloadAccess(18, "N");
        try
        {
            using var site = Open("RAPOReport.aspx");
            site.PostBack("RAPOReport.aspx", November, "btnGetReports");
            Assert.Contains("Opening float", site.Html);
            Assert.Contains(">180.00<", site.Html);
            // Switching the dropdown to PO reposts the report, which drops the received rows such
            // as the opening float.
            site.PostBack("RAPOReport.aspx", new Dictionary<string, string> { ["cmbRAPO"] = "PO" }, eventTarget: site.Name("cmbRAPO"));
            Assert.DoesNotContain("Opening float", site.Html);
            Assert.Contains(">30.00<", site.Html);
            site.PostBack("RAPOReport.aspx", new Dictionary<string, string>(), "Button1");
            Assert.Contains("No Access To download", site.Html);
            SetDownloadAccess(18, "Y");
            site.Get("RAPOReport.aspx");
            // The reloaded page resets the dropdown, so PO is sent again with the range. The copy
            // keeps the shared November dictionary unchanged.
            site.PostBack("RAPOReport.aspx", new Dictionary<string, string>(November) { ["cmbRAPO"] = "PO" }, "Button1");
            Assert.StartsWith("<style>", site.Html);
            Assert.Contains("Ice delivery", site.Html);
        }
        finally { SetDownloadAccess(18, "Y"); }
    }
}
