/*
 * Checks the sales report pages, their Excel exports and the dashboard data services against the
 * outlet's seeded bills. Each test holds a Module for its page, signs a Site in, opens the page
 * and posts its date range, then reads the returned HTML or a web method's answer. Expected totals
 * are either summed by hand from the seeded bills or read from the database with Db.Scalar. Tests
 * that need extra rows insert them in a try block and delete them in finally, so a failed
 * assertion still leaves the seed as it was.
 */
using System.Globalization;
using System.Text.Json;
using Xunit;

namespace MILALIX.Tests;

// Sales reports and charts, on the outlet's seeded sales: seed.sql (1-10 December 2026) and
// seed.salesreports.sql (bills 1001-1003 of 20 and 27 November 2026, with taxes, groups and condiments).
public class SalesReportsTests
{

    /// <summary>
    /// Formats a database sum the way the report labels print it: two decimals, invariant culture,
    /// with a comma for thousands. For example, 1234.5 gives "1,234.50", so the expected text
    /// matches the label exactly.
    /// </summary>
    static string Money(object value) => Convert.ToDecimal(value).ToString("N2", CultureInfo.InvariantCulture);

    /// <summary>
    /// The filter is a single day, so only that day's bills are spread over the hour rows and fed
    /// to the chart.
    /// </summary>
    [Fact]
    public void HourlySaleChartsAndListsTheSalesOfEachHour()
    {
        // The Module is disposed last because it is declared first, so it stays in place for every
        // request the Site makes.
        using var module = new Module("HOURLYSALE");
        using var site = Site.SignedIn();
        site.Get("HourlySale.aspx");
        // The start and end dates are equal, so the range is exactly one business day.
        site.PostBack("HourlySale.aspx", new Dictionary<string, string> { ["txtStartDt"] = "2026-11-20", ["txtEndDt"] = "2026-11-20" }, "btnGetReports");
        // bill 1002 at 13:40: Chicken Rice 21.00 + SVC 2.10 + GST 2.08, Teh Tarik 6.00 + 0.60 + 0.59
        Assert.Contains("01:00 PM-01:59 PM", site.Html);
        // This is Chicken Rice's line: 21.00 + 2.10 + 2.08 = 25.18.
        Assert.Contains("25.18", site.Html);
        // The chart's 1 PM point must hold the whole hour: 25.18 for Chicken Rice plus 7.19 for
        // Teh Tarik (6.00 + 0.60 + 0.59) gives 32.37. The lazy .*? ties the value to the nearest
        // label that follows it, not to a later hour.
        Assert.Matches("fc-label\">01:00 PM</span>.*?fc-value\">32.37<", site.Html);
        // The grid must also end with its Grand Total row.
        Assert.Contains("Grand Total", site.Html);
    }

    [Fact]
    public void MonthlySaleListsTheSalesOfEachDayUnderItsMonth()
    {
        using var module = new Module("MONTHLYSALE");
        using var site = Site.SignedIn();
        site.Get("MonthlySale.aspx");
        // The range covers two months, so the page groups the days under each month and gives each
        // month a total label.
        site.PostBack("MonthlySale.aspx", new Dictionary<string, string> { ["txtFromDt"] = "2026-11-01", ["txtToDt"] = "2026-12-31" }, "btnGenerate");
        // Expected figures are read from payments whose bill status is 2, 3 or 4, so the test
        // follows whatever the seed holds and needs no hard-coded amounts.
        object nov27 = Db.Scalar("SELECT SUM(p.PaymentAmount) FROM milalixoutlet1.transpayment p JOIN milalixoutlet1.trans t ON t.TransID = p.TransID WHERE t.TransStatus IN (2,3,4) AND p.BusinessDate = '2026-11-27'");
        object dec = Db.Scalar("SELECT SUM(p.PaymentAmount) FROM milalixoutlet1.transpayment p JOIN milalixoutlet1.trans t ON t.TransID = p.TransID WHERE t.TransStatus IN (2,3,4) AND p.BusinessDate BETWEEN '2026-12-01' AND '2026-12-31'");
        // The trailing "<" anchors the amount at the end of the label's text, so a longer number
        // that only starts with these digits does not pass.
        Assert.Contains("lblNov\">" + Money(nov27) + "<", site.Html);
        Assert.Contains("lbltotalDec\">" + Money(dec) + "<", site.Html);
    }

    [Fact]
    public void ItemSaleListsCategoriesAndOpensTheItemsOfOne()
    {
        using var module = new Module("ITEMSALE");
        using var site = Site.SignedIn();
        site.Get("ItemSale.aspx");
        // Grouping by AInventory makes the first result a list of categories, not of items.
        site.PostBack("ItemSale.aspx", new Dictionary<string, string> { ["txtStartDt"] = "2026-11-27", ["txtEndDt"] = "2026-11-27", ["cmbSelectby"] = "AInventory" }, "btnGetReports");
        Assert.Contains("BEVERAGES", site.Html);
        Assert.Contains("FOOD", site.Html);
        // Items stay hidden until their category is opened, so this name must not appear yet.
        Assert.DoesNotContain("Iced Lemon Tea", site.Html);
        // "D" on the first category (BEVERAGES) shows its items
        site.PostBack("ItemSale.aspx", new Dictionary<string, string>(), "Button1");
        Assert.Contains("Iced Lemon Tea", site.Html);
        // Once opened, the row's button reads "C", which closes the category again.
        Assert.Contains("value=\"C\"", site.Html);
    }

    [Fact]
    public void TopSaleAsksForTheReportBeforeExportAndRanksTheCategories()
    {
        using var module = new Module("TOPSALE");
        using var site = Site.SignedIn();
        site.Get("TopsaleNew.aspx");
        // Exporting before any report has been generated must be refused with a message rather
        // than an empty file.
        site.PostBack("TopsaleNew.aspx", new Dictionary<string, string>(), "btnExcel");
        Assert.Contains("Please generate report first.", site.Html);
        site.PostBack("TopsaleNew.aspx", new Dictionary<string, string> { ["txtFromDt"] = "2026-11-27", ["txtToDt"] = "2026-11-27", ["cmbTopBy"] = "QTY", ["CmbSelect"] = "AInventory" }, "btnGetReports");
        // 27 November: BEVERAGES 2 Iced Lemon Tea (7.70 + 0.69), FOOD 1 Nasi Lemak (7.15 + 0.64)
        Assert.Matches("BEVERAGES</td><td>2\\.000</td><td>66\\.67%</td><td>8\\.39</td>", site.Html);
        Assert.Contains("Nasi Lemak", site.Html);
        // the export holds the items of every category of the grid
        site.PostBack("TopsaleNew.aspx", new Dictionary<string, string>(), "btnExcel");
        // Iced Lemon Tea is in BEVERAGES and Nasi Lemak is in FOOD. Both must be in the export, so
        // it cannot stop at the category that was opened or ranked first.
        Assert.Contains("Iced Lemon Tea", site.Html);
        Assert.Contains("Nasi Lemak", site.Html);
    }

    [Fact]
    public void ProductSaleLightShowsTheLightSummaryOfACategory()
    {
        using var module = new Module("PRODUCTSALE_LIGHT");
        using var site = Site.SignedIn();
        site.Get("ProductSale_Light.aspx");
        // Selecting by Category with FOOD as the search text limits both the summary and its items
        // to that one category over the week's range.
        site.PostBack("ProductSale_Light.aspx", new Dictionary<string, string> { ["txtStartDt"] = "2026-11-20", ["txtEndDt"] = "2026-11-27", ["cmbSelectby"] = "Category", ["txtSearchText"] = "FOOD" }, "btnGetReports");
        // The expected total is read from the light summary table itself, the same source the page
        // reports from.
        object sales = Db.Scalar("SELECT SUM(SalesAmt) FROM milalixoutlet1.productsalesummary_light WHERE CategoryName = 'FOOD' AND BusinessDate BETWEEN '2026-11-20' AND '2026-11-27'");
        Assert.Contains("Chicken Rice", site.Html);
        Assert.DoesNotContain("Kopi O", site.Html);
        // Kopi O must be absent, which shows the other categories were filtered out.
        Assert.Contains(Money(sales), site.Html);
        // an item's rows, on screen and in the export, add up its days of the range
        try
        {
            // Category 7018 (TRY18) is given two days of rows in both the summary and the detail
            // table, so the page has to add the days of each item together.
            Db.Execute("INSERT INTO milalixoutlet1.productsalesummary_light (BusinessDate, CategoryNumber, CategoryName, Qty, GrossAmt, SalesAmt) VALUES " +
                "('2026-11-21', 7018, 'TRY18', 5, 12.99, 12.99), ('2026-11-22', 7018, 'TRY18', 4, 9.00, 9.00)");
            Db.Execute("INSERT INTO milalixoutlet1.productsalesummary_detail_light (BusinessDate, CategoryNumber, CategoryName, Barcode, InventoryName, InventoryDesc, Price, Qty, GrossAmt, SalesAmt) VALUES " +
                "('2026-11-21', 7018, 'TRY18', 'T18001', 'Try Kopi', 'Try Kopi', 2.50, 3, 8.99, 8.99), ('2026-11-22', 7018, 'TRY18', 'T18001', 'Try Kopi', 'Try Kopi', 2.50, 1, 3.00, 3.00), " +
                "('2026-11-21', 7018, 'TRY18', 'T18002', 'Try Teh', 'Try Teh', 2.00, 2, 4.00, 4.00), ('2026-11-22', 7018, 'TRY18', 'T18002', 'Try Teh', 'Try Teh', 2.00, 3, 6.00, 6.00)");
            // Only the search text is posted again, so this run depends on the range and the
            // select-by choice kept from the earlier post.
            site.PostBack("ProductSale_Light.aspx", new Dictionary<string, string> { ["txtSearchText"] = "TRY18" }, "btnGetReports");
            // Try Kopi's two days add up: quantity 3 + 1 = 4.000 and amount 8.99 + 3.00 = 11.99,
            // shown on one row at its price of 2.50.
            Assert.Contains("Try Kopi</td><td>2.50</td><td>4.000</td><td>11.99</td>", site.Html);
            Assert.Contains("Try Teh</td><td>2.00</td><td>5.000</td><td>10.00</td>", site.Html);
            // The second export button must give the same summed rows as the grid on screen.
            site.PostBack("ProductSale_Light.aspx", new Dictionary<string, string>(), "btnExcel2");
            Assert.Contains("Try Kopi</td><td>2.50</td><td>4.000</td><td>11.99</td>", site.Html);
        }
        finally
        {
            // Cleanup goes by category number, which removes every row the test added from both
            // tables.
            Db.Execute("DELETE FROM milalixoutlet1.productsalesummary_light WHERE CategoryNumber = 7018");
            Db.Execute("DELETE FROM milalixoutlet1.productsalesummary_detail_light WHERE CategoryNumber = 7018");
        }
    }

    [Fact]
    public void GroupSaleTotalsEachGroupWithItsNames()
    {
        using var module = new Module("GROUPSALE");
        using var site = Site.SignedIn();
        site.Get("GroupSale.aspx");
        site.PostBack("GroupSale.aspx", new Dictionary<string, string> { ["txtFromDt"] = "2026-11-27", ["txtToDt"] = "2026-11-27" }, "btnGenerate");
        // COLD DRINKS and DINNER are group names. Each row pairs a group with its summed quantity
        // and amount for the day.
        Assert.Contains("<td>COLD DRINKS</td><td>2.000</td><td>7.00</td>", site.Html);
        Assert.Contains("<td>DINNER</td><td>3.000</td><td>13.50</td>", site.Html);
    }

    [Fact]
    public void TaxAnalysisShowsTheTaxesOfEachDayAndItsBills()
    {
        using var module = new Module("TAXANALYSIS");
        using var site = Site.SignedIn();
        site.Get("TaxAnalysis.aspx");
        site.PostBack("TaxAnalysis.aspx", new Dictionary<string, string> { ["txtFromDt"] = "2026-11-27", ["txtToDt"] = "2026-11-27" }, "btnGetReports");
        // The day row's columns add up: 13.50 + 1.35 + 1.33 = 16.18, the bill total in the third
        // column.
        Assert.Contains("<td>2026-11-27</td><td>&nbsp;</td><td>16.18</td><td>13.50</td><td>1.35</td><td>1.33</td>", site.Html);
        // Below the day row, bill 1003 is listed with its payment type and the same 16.18.
        Assert.Contains("<td>1003</td><td>NetsCC</td><td>16.18</td>", site.Html);
    }

    [Fact]
    public void TaxAnalysisLightShowsTheLightTaxSummary()
    {
        using var module = new Module("TAXANALYSIS_LIGHT");
        using var site = Site.SignedIn();
        site.Get("Taxanalysis_Light.aspx");
        site.PostBack("Taxanalysis_Light.aspx", new Dictionary<string, string> { ["txtFromDt"] = "2026-11-27", ["txtToDt"] = "2026-11-27" }, "btnGetReports");
        // The light version puts the payment type on the day row in place of the blank cell the
        // full analysis shows.
        Assert.Contains("<td>2026-11-27</td><td>NetsCC</td><td>16.18</td><td>13.50</td><td>1.35</td><td>1.33</td>", site.Html);
    }

    [Fact]
    public void CondimentReportCountsEachCondimentAndItsItems()
    {
        using var module = new Module("CONDIMENTREPORT");
        using var site = Site.SignedIn();
        site.Get("CondimentReport.aspx");
        site.PostBack("CondimentReport.aspx", new Dictionary<string, string> { ["txtFromDt"] = "2026-11-20", ["txtToDt"] = "2026-11-27" }, "btnGenerate");
        // LESS SUGAR on Kopi O (4), Teh Tarik (2) and Iced Lemon Tea (2)
        Assert.Contains("<td>LESS SUGAR</td><td>8.000</td>", site.Html);
        // The item label is the barcode joined straight to the name, with no separator.
        Assert.Contains("<td>B1002Teh Tarik</td><td>2.000</td>", site.Html);
        Assert.Contains("<td>NO ICE</td><td>2.000</td>", site.Html);
    }

    [Fact]
    public void TestChartDrawsItsChart()
    {
        // No Module is held here, so the page is opened by the signed-in user alone.
        using var site = Site.SignedIn();
        site.Get("Testchart.aspx");
        Assert.Contains("Monthly Coffee Production by Country", site.Html);
        Assert.Contains("google.visualization.ComboChart(document.getElementById('chart_div'))", site.Html);
    }

    [Fact]
    public void ChartServiceAnswersTheDashboardMonthsOverHttp()
    {
        using var module = new Module("RETAILDASHBOARD");
        using var site = Site.SignedIn();
        // Signing in lands on the dashboard. Per the comment below, that visit is what leaves the
        // month figures the service then reads.
        Assert.EndsWith("Dashboard.aspx", site.Url);
        // One entry per month of the year, in calendar order, so December is at index 11.
        var months = site.WebMethod("chartservice.asmx", "GetTotAmtByMonth", new { }).EnumerateArray().ToList();
        Assert.Equal(12, months.Count);
        // December's sales of both branches, as the dashboard put them in the session
        object dec = Db.Scalar("SELECT SUM(p.PaymentAmount) FROM (SELECT p.PaymentAmount FROM milalixhq.transpayment p JOIN milalixhq.trans t ON t.TransID = p.TransID WHERE t.TransStatus IN (2,3,4) AND p.BusinessDate BETWEEN '2026-12-01' AND '2026-12-31' " +
            "UNION ALL SELECT p.PaymentAmount FROM milalixoutlet1.transpayment p JOIN milalixoutlet1.trans t ON t.TransID = p.TransID WHERE t.TransStatus IN (2,3,4) AND p.BusinessDate BETWEEN '2026-12-01' AND '2026-12-31') p");
        Assert.Equal("Dec", months[11].GetProperty("Month").GetString());
        // The service gives whole numbers, so the decimal sum is rounded with Convert.ToInt32
        // before comparing. UNION ALL is used because plain UNION would merge equal payment
        // amounts and lower the sum.
        Assert.Equal(Convert.ToInt32(dec), months[11].GetProperty("amount").GetInt32());
    }

    [Fact]
    public void InteractiveDashboardAnswersEachWebMethodFromTheSales()
    {
        using var module = new Module("INTERACTIVEDASHBOARD");
        using var site = Site.SignedIn();
        site.Get("InteractiveDashboard.aspx");
        // GetDatesvalues stores the range on the server. Only a second page load shows it back, in
        // the date box.
        site.WebMethod("InteractiveDashboard.aspx", "GetDatesvalues", new { startdate = "2026-11-01", Enddate = "2026-12-31" });
        site.Get("InteractiveDashboard.aspx");
        Assert.Contains("value=\"2026-11-01\"", site.Html);

        // The branch, category and item shared by all the calls below, so every method queries the
        // same seeded sales.
        string branch = "2", category = "FOOD", item = "Nasi Lemak";
        var calls = new Dictionary<string, object>
        {
            ["Web_GetTotalSaleslist"] = new { },
            ["Web_GetTotalSaleslist5"] = new { Startdt = "2026-11-01" },
            ["GetBranchId"] = new { BranchFullName = "MILALIX OUTLET 1" },
            ["WebCategoryListByBranchid"] = new { BranchID = branch },
            ["WebCategoryListAll"] = new { },
            ["WebCategoryListQuantitywiseByBranchid"] = new { BranchID = branch },
            ["WebCategoryListQuantitywiseALL"] = new { },
            ["WebInventoryByAmountBranchid"] = new { BranchID = branch },
            ["WebInventoryByAmountBranchidAndCategory"] = new { BranchID = branch, CategoryName = category },
            ["WebInventoryByQtyBranchidAndCategory"] = new { BranchID = branch, CategoryName = category },
            ["WebInventoryByAmountALL"] = new { },
            ["WebQtyInventoryWiseBranchid"] = new { BranchID = branch },
            ["WebQtyInventoryALL"] = new { },
            ["WebInventoryItemsAndAmountByCategoryName"] = new { CategoryName = category },
            ["WebInventoryItemsAndAmountALL"] = new { },
            ["WebInventoryQtyWiseItemsAndAmountByCategoryName"] = new { CategoryName = category },
            ["QTYWiseProductListByCategoryNameAndBranch"] = new { BranchID = branch, CategoryName = category },
            ["Fourth_WebBranchAmountData"] = new { Name = item },
            ["Fourth_WebBranchQtyData"] = new { Name = item },
            ["BranchDat_Pie"] = new { Name = item },
            ["GetDatesvalues"] = new { startdate = "2026-11-01", Enddate = "2026-12-31" },
            ["WebGrid1"] = new { CategoryName = category },
            ["WebGridwithBranchid"] = new { CategoryName = category, BranchID = branch },
            ["WebGrid11"] = new { CategoryName = category },
            ["WebGridByBranchAndProducts"] = new { BranchID = branch, Name = item },
            ["WebGridByProductsAlone"] = new { Name = item },
            ["WebGetTopCategory"] = new { },
            ["BranchwiseAmount"] = new { CategoryName = category },
            ["BranchwiseQty"] = new { CategoryName = category },
            ["AllBranchWiseGrandTotalAmount"] = new { },
        };
        // Answers are kept by method name so the checks after the loop can read particular ones.
        var answers = new Dictionary<string, string>();
        foreach (var call in calls)
        {
            string d = site.WebMethod("InteractiveDashboard.aspx", call.Key, call.Value).GetString();
            // A method fails if its "d" is null, empty or an empty JSON array, and the message
            // names the method.
            Assert.False(string.IsNullOrEmpty(d) || d == "[]", call.Key + " answered nothing");
            answers[call.Key] = d;
        }
        // GetBranchId turns the outlet's full name into its id as a string, matching the branch
        // value used above.
        Assert.Equal("2", answers["GetBranchId"]);
        // each branch's total of the two months, from the HQ's summary of the branches' bills
        var grand = JsonDocument.Parse(answers["AllBranchWiseGrandTotalAmount"]).RootElement.EnumerateArray()
            .ToDictionary(b => b.GetProperty("BranchFullName").GetString(), b => b.GetProperty("Amount").GetInt32());
        // The expected amount for the outlet comes from the HQ summary table for branch 2 over the
        // two months, rounded to a whole number to match the answer's integer Amount.
        object outlet = Db.Scalar("SELECT SUM(Total) FROM milalixhq.summarytotal WHERE BranchID = 2 AND BusinessDate BETWEEN '2026-11-01' AND '2026-12-31'");
        Assert.Equal(Convert.ToInt32(outlet), grand["MILALIX OUTLET 1"]);
        // "Items of the category" adds up each item's days of the range
        try
        {
            // Two days of rows for each of two items in category TRY18, so WebGrid11 has to sum
            // across the days.
            Db.Execute("INSERT INTO milalixhq.summaryitem (BranchID, BusinessDate, Barcode, Name, InventoryDesc, CategoryName, Amount, Qty) VALUES " +
                "(2, '2026-11-21', 'T18001', 'Try Kopi', 'Try Kopi', 'TRY18', 8.99, 3), (2, '2026-11-22', 'T18001', 'Try Kopi', 'Try Kopi', 'TRY18', 3.00, 1), " +
                "(2, '2026-11-21', 'T18002', 'Try Teh', 'Try Teh', 'TRY18', 4.00, 2), (2, '2026-11-22', 'T18002', 'Try Teh', 'Try Teh', 'TRY18', 6.00, 3)");
            // WebGrid11 answers with XML text rather than JSON, so it is checked with patterns
            // that allow whitespace between the tags.
            string items = site.WebMethod("InteractiveDashboard.aspx", "WebGrid11", new { CategoryName = "TRY18" }).GetString();
            // Try Kopi sums to amount 8.99 + 3.00 = 11.99 and quantity 3 + 1 = 4.000. Try Teh sums
            // to 10.00 and 5.000.
            Assert.Matches("<Name>Try Kopi</Name>\\s*<InventoryDesc>Try Kopi</InventoryDesc>\\s*<CategoryName>TRY18</CategoryName>\\s*<Amount>11.99</Amount>\\s*<Qty>4.000</Qty>", items);
            Assert.Matches("<Name>Try Teh</Name>\\s*<InventoryDesc>Try Teh</InventoryDesc>\\s*<CategoryName>TRY18</CategoryName>\\s*<Amount>10.00</Amount>\\s*<Qty>5.000</Qty>", items);
        }
        finally { Db.Execute("DELETE FROM milalixhq.summaryitem WHERE CategoryName = 'TRY18'"); }
    }
}
