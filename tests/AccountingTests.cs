/*
 * Each test switches on one accounting module, signs in, loads one business day's report on that
 * module's page and presses upload. It then reads back with SQL the invoice, lines and payments
 * written to the accountingstandin tables, and the NavSync flags set on milalixoutlet1.trans. Each
 * test clears its day's NavSync flags in finally, so the same seeded sales can be uploaded again
 * on the next run.
 */
using Xunit;

namespace MILALIX.Tests;

// Accounting integrations: each page posts a day's outlet sales (seed.accounting.sql, 14-16 September 2026)
// to its service's stand-in (stubs/Services/Routes.Accounting.cs, database accountingstandin), read back from there.
public class AccountingTests
{
    /// <summary>
    /// Loads the page first, then posts back the same start and end date with btnGetReports as the
    /// event, so the report covers exactly that one day. The caller owns the returned site and
    /// disposes it through using.
    /// </summary>
    static Site Open(string page, string day)
    {
        var site = Site.SignedIn();
        site.Get(page);
        site.PostBack(page, new Dictionary<string, string> { ["txtStartDt"] = day, ["txtEndDt"] = day }, "btnGetReports");
        return site;
    }

    /// <summary>
    /// Sets NavSync back to 0 on every trans row of the day. Without this, a later run would find
    /// the day already synced, as the last upload in the Xero test shows.
    /// </summary>
    static void Unsync(string day) =>
        Db.Execute("UPDATE milalixoutlet1.trans SET NavSync=0 WHERE BusinessDate=@d", ("@d", day));

    /// <summary>
    /// Converts the result to text so the checks compare strings such as "21.00|0.00".
    /// </summary>
    static string Scalar(string sql) => Convert.ToString(Db.Scalar(sql));

    [Fact]
    public void QuickbookPostsTheDaysSalesAsAnInvoicePaidByEachPaymentType()
    {
        using var module = new Module("QUICKBOOK");
        try
        {
            // a day without sales: the code's catch
            using var site = Open("Quickbook.aspx", "2026-09-01");
            // Uploading right after loading a day with no sales is expected to show the failure
            // message.
            site.PostBack("Quickbook.aspx", new Dictionary<string, string>(), "btnUploadSales");
            Assert.Contains("Upload Process has been Failed", site.Html);
            site.PostBack("Quickbook.aspx", new Dictionary<string, string> { ["txtStartDt"] = "2026-09-14", ["txtEndDt"] = "2026-09-14" }, "btnGetReports");
            Assert.Contains("Chicken Rice", site.Html);
            Assert.Equal("5", Scalar("SELECT COUNT(*) FROM milalixoutlet1.quickbookitem"));
            site.PostBack("Quickbook.aspx", new Dictionary<string, string>(), "btnUploadSales");
            Assert.Contains("Sales Summary uploaded to Quickbook successfully", site.Html);
            string invoice = Scalar("SELECT MAX(Id) FROM accountingstandin.qb_invoice");
            // A balance of 0.00 means the invoice is fully paid: the payments checked below add up
            // to it, 11.50 + 9.50 = 21.00.
            Assert.Equal("21.00|0.00", Scalar("SELECT CONCAT(TotalAmt,'|',Balance) FROM accountingstandin.qb_invoice WHERE Id=" + invoice));
            Assert.Equal("11:3.000:7.50", Scalar("SELECT CONCAT(ItemRef,':',Qty,':',Amount) FROM accountingstandin.qb_invoiceline WHERE InvoiceId=" + invoice + " AND ItemRef=11"));
            Assert.Equal("1:11.50,3:9.50", Scalar("SELECT GROUP_CONCAT(CONCAT(PaymentMethodRef,':',TotalAmt) ORDER BY PaymentMethodRef) FROM accountingstandin.qb_payment WHERE InvoiceId=" + invoice));
            // A sum of 2 shows that two of the day's trans rows were flagged as synced by the
            // upload.
            Assert.Equal("2", Scalar("SELECT SUM(NavSync) FROM milalixoutlet1.trans WHERE BusinessDate='2026-09-14'"));
            // The stored refresh token must equal the highest unused one in the token table.
            Assert.Equal(Scalar("SELECT MAX(RefreshToken) FROM accountingstandin.token WHERE Service='qb' AND RefreshUsed=0"), Scalar("SELECT RefreshToken FROM milalixoutlet1.quickbookauth"));
        }
        finally { Unsync("2026-09-14"); }
    }

    [Fact]
    public void ZohoPostsTheDaysSalesAsAnInvoiceAndCustomerPayments()
    {
        using var module = new Module("ZOHO");
        try
        {
            // a bill held on the day is not uploaded, and stays to be synced
            Db.Execute("INSERT INTO milalixoutlet1.trans (TransID, BusinessDate, TransStatus, NavSync) VALUES (990001, '2026-09-15', 3, 0)");
            using var site = Open("Zoho.aspx", "2026-09-15");
            Assert.Contains("Iced Lemon Tea", site.Html);
            site.PostBack("Zoho.aspx", new Dictionary<string, string>(), "btnUploadSales");
            Assert.Contains("Sales Summary uploaded to Zoho successfully", site.Html);
            string invoice = Scalar("SELECT MAX(InvoiceID) FROM accountingstandin.zoho_invoice");
            // The total, balance and line count are checked in one string. The payments below add
            // up to the total: 12.50 + 10.50 = 23.00.
            Assert.Equal("23.00|0.00|4", Scalar("SELECT CONCAT(Total,'|',Balance,'|',(SELECT COUNT(*) FROM accountingstandin.zoho_invoiceline l WHERE l.InvoiceID=i.InvoiceID)) FROM accountingstandin.zoho_invoice i WHERE InvoiceID=" + invoice));
            Assert.Equal("CASH:12.50,VISA:10.50", Scalar("SELECT GROUP_CONCAT(CONCAT(PaymentMode,':',AmountApplied) ORDER BY PaymentMode) FROM accountingstandin.zoho_payment WHERE InvoiceID=" + invoice));
            Assert.Equal("2", Scalar("SELECT SUM(NavSync) FROM milalixoutlet1.trans WHERE BusinessDate='2026-09-15'"));
            Assert.Equal("0", Scalar("SELECT NavSync FROM milalixoutlet1.trans WHERE TransID=990001"));
        }
        finally { Unsync("2026-09-15"); Db.Execute("DELETE FROM milalixoutlet1.trans WHERE TransID=990001"); }
    }

    [Fact]
    public void ZeroIntegrationPostsTheDaysSalesSummaryAndPaymentsToXero()
    {
        using var module = new Module("ZEROINTEGRATION");
        try
        {
            using var site = Open("ZeroIntegration.aspx", "2026-09-16");
            Assert.Contains("Nasi Lemak", site.Html);
            site.PostBack("ZeroIntegration.aspx", new Dictionary<string, string>(), "btnUploadSales");
            Assert.Contains("Sales Summary uploaded to XERO successfully", site.Html);
            // Picks the newest invoice by Created, breaking ties by InvoiceNumber.
            string invoice = Scalar("SELECT InvoiceID FROM accountingstandin.xero_invoice ORDER BY Created DESC, InvoiceNumber LIMIT 1");
            // 18.50 sales + 1.85 service charge + 1.83 GST + 0.01 rounding
            Assert.Equal("22.19|0.00|PAID", Scalar("SELECT CONCAT(Total,'|',AmountDue,'|',Status) FROM accountingstandin.xero_invoice WHERE InvoiceID='" + invoice + "'"));
            // The four lines add up to the invoice total, 18.50 + 1.85 + 1.83 + 0.01 = 22.19. The
            // payments on the next line also add up to it, 14.40 + 7.79 = 22.19.
            Assert.Equal("200:18.50,210:1.85,820:1.83,860:0.01", Scalar("SELECT GROUP_CONCAT(CONCAT(AccountCode,':',LineAmount) ORDER BY LineNum) FROM accountingstandin.xero_invoiceline WHERE InvoiceID='" + invoice + "'"));
            Assert.Equal("1010:14.40,1020:7.79", Scalar("SELECT GROUP_CONCAT(CONCAT(AccountCode,':',Amount) ORDER BY AccountCode) FROM accountingstandin.xero_payment WHERE InvoiceID='" + invoice + "'"));
            // A second upload of the same day finds nothing to send, because the first upload set
            // NavSync on its rows.
            site.PostBack("ZeroIntegration.aspx", new Dictionary<string, string>(), "btnUploadSales");
            Assert.Contains("No Sales Summary to upload", site.Html);
        }
        finally { Unsync("2026-09-16"); }
    }
}
