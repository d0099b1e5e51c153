/*
 * Drives the running site's sales pages as the signed-in super admin and checks their HTML, the
 * JSON of their page methods and the database rows they leave. Every test turns its page's module
 * on with Module and opens a Site session set to OUTLET 1. It then either posts the page's form
 * back or calls the page's [WebMethod]s directly, in the order the page needs. Tests that write
 * data undo it in a finally block with SQL against the seeded schemas, so the next test sees the
 * seed again. Test parallelization is off for the assembly, so these writes never overlap.
 */
using System.Text.Json;
using Xunit;

namespace MILALIX.Tests;

// Sales, invoices, payments, kitchen and time reports (area sales). Sales invoices are made on the super admin's branch
// (OUTLET 1) through SalesInvoice's page methods, as its script calls them, and listed back by SalesInvoiceList.
public class SalesTests
{
    /// <summary>
    /// Today's date from the local clock, in the yyyy-MM-dd form taken by both the invoice head's
    /// BusinessDate and the list's date range. The same string is used for both, so the invoices
    /// saved here fall inside the range queried.
    /// </summary>
    static string Today => DateTime.Now.ToString("yyyy-MM-dd");

    /// <summary>
    /// Signs in as superadmin, then sets that user's ActiveValue to milalixoutlet1, so pages opened
    /// afterwards start on OUTLET 1. The invoice rows and Restore both work in the milalixoutlet1
    /// schema.
    /// </summary>
    static Site SignedIn() => Site.SignedIn(branch: "milalixoutlet1");

    /// <summary>
    /// Page methods return their JSON result as a string inside the "d" of the answer. This parses
    /// that string a second time to reach the object or array.
    /// </summary>
    static JsonElement Json(JsonElement d) => JsonDocument.Parse(d.GetString()).RootElement;

    // Takes out the invoices the tests made (numbered SI..., on OUTLET 1) and their ledger rows.
    static void Restore()
    {
        // Detail and payment rows are removed before the trans rows, because their subqueries find
        // them through trans.SIFlag and would match nothing once the heads were gone.
        Db.Execute("DELETE FROM milalixoutlet1.transdetail WHERE TransID IN (SELECT TransID FROM milalixoutlet1.trans WHERE SIFlag = 1)");
        Db.Execute("DELETE FROM milalixoutlet1.transpayment WHERE TransID IN (SELECT TransID FROM milalixoutlet1.trans WHERE SIFlag = 1)");
        Db.Execute("DELETE FROM milalixoutlet1.trans WHERE SIFlag = 1");
        // Ledger rows are matched by reference number instead, through the SI prefix of the
        // invoice numbers.
        Db.Execute("DELETE FROM milalixoutlet1.inventorycostaveragedetail WHERE RefNo LIKE 'SI%'");
    }

    // An invoice as the page's script saves it: head, lines, payment. Gives the invoice row.
    static JsonElement SaveInvoice(Site site, string customer, string barcode, decimal qty, decimal price)
    {
        // Qty times price gives the line amount. The same value is used for the head's SubTotal
        // and Total and for the cash payment, with tax at zero. For 2 x 3.00 all of them are 6.00.
        decimal total = qty * price;
        var head = Json(site.WebMethod("SalesInvoice.aspx", "POST_SITransaction", new { jsondata = JsonSerializer.Serialize(new { BusinessDate = Today, CustomerNumber = customer, SubTotal = total, TaxAmount1 = 0, Total = total }) }));
        // The head is posted first because its TransID, read from the saved row it returns, links
        // the detail and the payment posted next.
        int id = head.GetProperty("TransID").GetInt32();
        // The detail is sent as a one-element array, the shape the costing method takes.
        site.WebMethod("SalesInvoice.aspx", "POST_SITransdetailCosting", new { jsondata = JsonSerializer.Serialize(new[] { new { TransID = id, Barcode = barcode, Qty = qty, Price = price, TaxAmount1 = 0 } }) });
        site.WebMethod("SalesInvoice.aspx", "POST_SITranspayment", new { jsondata = JsonSerializer.Serialize(new[] { new { TransID = id, PaymentType = "CASH", PaymentAmount = total } }) });
        return head;
    }

    [Fact]
    public void SalesInvoice_creates_edits_deletes_and_SalesInvoiceList_lists_them()
    {
        using var module = new Module("SALESINVOICE");
        using var module2 = new Module("SALESINVOICELIST");
        using var site = SignedIn();
        try
        {
            site.Get("SalesInvoice.aspx");
            Assert.Contains("Sales Invoice", site.Html);
            Assert.DoesNotContain("DeniedPage", site.Url);
            var first = SaveInvoice(site, "C700001", "S8001", 2, 3.00m);
            var second = SaveInvoice(site, "C700002", "S8002", 1, 2.50m);
            // GET_LASTSITrans answers the most recently saved invoice, so its TransNo must equal
            // the second invoice's.
            Assert.Equal(second.GetProperty("TransNo").GetString(), Json(site.WebMethod("SalesInvoice.aspx", "GET_LASTSITrans", new { })).GetProperty("TransNo").GetString());

            // edit the first: new customer and total, its lines and payments replaced
            int id1 = first.GetProperty("TransID").GetInt32(), id2 = second.GetProperty("TransID").GetInt32();
            // PUT_SITrans rewrites the head and answers the updated row. Its new Total of 9
            // matches the replacement line posted below.
            var put = Json(site.WebMethod("SalesInvoice.aspx", "PUT_SITrans", new { jsondata = JsonSerializer.Serialize(new { TransID = id1, BusinessDate = Today, CustomerNumber = "C700009", SubTotal = 9, TaxAmount1 = 0, Total = 9 }) }));
            Assert.Equal("C700009", put.GetProperty("CustomerNumber").GetString());
            // The old lines are removed before the new one is posted, so the invoice ends with a
            // single line, which the list check reads as Details[0].
            site.WebMethod("SalesInvoice.aspx", "DELETE_SITransdetailbyTransid", new { transid = id1 });
            // The replacement line is 3 x 3.00 = 9, the same as the Total the head now carries.
            site.WebMethod("SalesInvoice.aspx", "POST_SITransdetailCosting", new { jsondata = JsonSerializer.Serialize(new[] { new { TransID = id1, Barcode = "S8001", Qty = 3, Price = 3.00m, TaxAmount1 = 0 } }) });

            // delete the second as the page does: lines, payments, then the invoice
            site.WebMethod("SalesInvoice.aspx", "DELETE_SITransdetailbyTransid", new { transid = id2 });
            site.WebMethod("SalesInvoice.aspx", "DELETE_SITranspaymentbyTransid", new { transid = id2 });
            // The head goes last, after its lines and payments. The deleted count of 1 shows that
            // exactly one trans row was removed.
            Assert.Equal(1, Json(site.WebMethod("SalesInvoice.aspx", "DELETE_SITransbyTransid", new { transid = id2 })).GetProperty("deleted").GetInt32());

            // The list is opened as its own page so its module and rights are checked before its
            // methods are called.
            site.Get("SalesInvoiceList.aspx");
            Assert.Contains("Sales Invoice List", site.Html);
            var list = Json(site.WebMethod("SalesInvoiceList.aspx", "GET_SITransactionbyDateRange", new { startdate = Today, enddate = Today }));
            // Of the two invoices saved today, only the edited one remains, so one row is
            // expected. It carries Total 9 and a line of qty 3.
            Assert.Equal(1, list.GetArrayLength());
            Assert.Equal(id1, list[0].GetProperty("TransID").GetInt32());
            Assert.Equal(9m, list[0].GetProperty("Total").GetDecimal());
            Assert.Equal(3m, list[0].GetProperty("Details")[0].GetProperty("Qty").GetDecimal());
            // The CASH payment posted by SaveInvoice is read back through the list page's own
            // method, by TransID.
            var pays = Json(site.WebMethod("SalesInvoiceList.aspx", "GET_SITranspayment_by_TranID", new { transid = id1 }));
            Assert.Equal("CASH", pays[0].GetProperty("PaymentType").GetString());
            // A range with no invoices answers an empty array, not an error.
            Assert.Equal(0, Json(site.WebMethod("SalesInvoiceList.aspx", "GET_SITransactionbyDateRange", new { startdate = "2020-01-01", enddate = "2020-01-02" })).GetArrayLength());
        }
        finally { Restore(); }
    }

    [Fact]
    public void Sales_opens_on_the_branch()
    {
        using var module = new Module("SALES");
        using var site = SignedIn();
        site.Get("Sales.aspx");
        Assert.Contains("<h2>Sales</h2>", site.Html);
        // SignedIn set ActiveValue to milalixoutlet1, so the branch list is rendered with OUTLET
        // 1, option value 2, preselected. Value 2 is also the branch id the single-branch users of
        // this outlet are given.
        Assert.Matches("<option selected=\"selected\" value=\"2\">MILALIX OUTLET 1", site.Html);
    }

    [Fact]
    public void TimeInOutReport_sums_each_employees_hours()
    {
        using var module = new Module("TIMEINOUTREPORT");
        using var site = SignedIn();
        site.Get("TimeInOutReport.aspx");
        // PostBack sends the page's own fields, the two dates and the button name, the same as
        // pressing Get Reports for the single day 2026-12-01.
        site.PostBack("TimeInOutReport.aspx", new Dictionary<string, string> { ["txtStartDt"] = "2026-12-01", ["txtEndDt"] = "2026-12-01" }, "btnGetReports");
        // Each employee's row ends with the day's hours as hh:mm:ss: 08:00:00 for E700001 and
        // 04:30:00 for E700002.
        Assert.Matches("E700001</td><td>Aminah</td><td>08:00:00</td>", site.Html);
        Assert.Matches("E700002</td><td>Ben Tan</td><td>04:30:00</td>", site.Html);
        Assert.Contains("2026-12-01 14:30", site.Html);
    }

    [Fact]
    public void RetailPayment_totals_sales_and_payments_by_day()
    {
        using var module = new Module("RETAILPAYMENT");
        using var site = SignedIn();
        site.Get("RetailPayment.aspx");
        // Two seeded days of payments, 12 and 13 October, are reported.
        site.PostBack("RetailPayment.aspx", new Dictionary<string, string> { ["txtFromDt"] = "2026-10-12", ["txtToDt"] = "2026-10-13" }, "btnGenerate");
        Assert.Contains("<th scope=\"col\">VOUCHER</th>", site.Html);
        // The exact cell sequence pins both the values of day 12 and the order of the columns.
        Assert.Matches("<td>October-26</td><td>12</td><td>30.00</td><td>5.00</td><td>0.00</td><td>10.00</td><td>20.00</td>", site.Html);
        // The Total row covers both days of the range, so its first amount of 60.00 includes day
        // 12's 30.00.
        Assert.Matches("<td>Total</td><td>&nbsp;</td><td>60.00</td><td>5.00</td><td>50.00</td>", site.Html);
        // a Discover card (6011...): its amount is in DISCOVER (AMEX, DINERS, DISCOVER, JCB, MASTERS, VISA after NETS)
        Db.Execute("UPDATE milalixoutlet1.transpayment SET CardNumber='6011000000000004' WHERE CardNumber='4111111111111111'");
        try
        {
            site.PostBack("RetailPayment.aspx", new Dictionary<string, string> { ["txtFromDt"] = "2026-10-12", ["txtToDt"] = "2026-10-13" }, "btnGenerate");
            // The regex skips the six cells before the card columns, whatever they hold. It then
            // expects the day's 20.00 in the third card column and 0.00 in the other five.
            Assert.Matches("<td>October-26</td><td>12</td>(<td>[^<]*</td>){6}<td>0.00</td><td>0.00</td><td>20.00</td><td>0.00</td><td>0.00</td><td>0.00</td>", site.Html);
        }
        finally { Db.Execute("UPDATE milalixoutlet1.transpayment SET CardNumber='4111111111111111' WHERE CardNumber='6011000000000004'"); }
    }

    [Fact]
    public void OnlineKDS_lists_orders_and_OnlineKDSDetails_marks_one_prepared_once()
    {
        using var module = new Module("ONLINEKDS");
        using var site = SignedIn();
        try
        {
            site.Get("OnlineKDS.aspx");
            // The list for 2026-10-20 must show both online orders.
            site.PostBack("OnlineKDS.aspx", new Dictionary<string, string> { ["txtStartDt"] = "2026-10-20", ["txtEndDt"] = "2026-10-20" }, "btnGetReports");
            Assert.Contains("OL-700011", site.Html);
            Assert.Contains("OL-700012", site.Html);
            // Details is pressed with no other field. The site redirects to an order's details
            // page and HttpClient follows the redirect, so Url then holds the Transid link.
            site.PostBack("OnlineKDS.aspx", new Dictionary<string, string>(), "btnDetails");
            Assert.Contains("OnlineKDSDetails.aspx?Transid=", site.Url);
            Assert.Contains("Siti Rahman", site.Html);
            Assert.Contains("S$ 9.81", site.Html);
            string details = site.Url;
            site.PostBack(details, new Dictionary<string, string>(), "btnCofirm");
            Assert.Contains("Transaction  Completed !", site.Html);
            // The confirm writes Prepared to OLStatus of order 700011, which shows that the
            // details page opened was for that order.
            Assert.Equal("Prepared", Db.Scalar("SELECT OLStatus FROM milalixoutlet1.trans WHERE TransID = 700011"));
            // The page is reopened because PostBack takes its form fields from the last HTML,
            // which after the confirm is the result page. The second confirm is then refused.
            site.Get(details);
            site.PostBack(details, new Dictionary<string, string>(), "btnCofirm");
            Assert.Contains("Transaction Status already Updated !", site.Html);

            // a single-branch user of the outlet opens the same link and marks the order prepared
            Db.Execute("UPDATE milalixoutlet1.trans SET OLStatus = NULL WHERE TransID = 700011");
            // The user gets branch 2, the milalixoutlet1 schema and full rights on pid 28. The
            // inner using closes the session before the user and its page rights are deleted.
            using (new SingleBranchUser(2, "milalixoutlet1", 28))
            using (var single = Site.SignedIn(SingleBranchUser.Name))
            {
                single.Get(details);
                Assert.Contains("Siti Rahman", single.Html);
                Assert.Contains("S$ 9.81", single.Html);
                single.PostBack(details, new Dictionary<string, string>(), "btnCofirm");
                Assert.Contains("Transaction  Completed !", single.Html);
                Assert.Equal("Prepared", Db.Scalar("SELECT OLStatus FROM milalixoutlet1.trans WHERE TransID = 700011"));
            }

            // with an order waiting, picking the branch in the list plays the order sound in the browser (the user last
            // worked on a branch the list does not offer, so the list starts on "Select Branch")
            Db.Execute("INSERT INTO milalixoutlet1.olkdsnotification (TransID, Status) VALUES (700013, 0)");
            Db.Execute("INSERT INTO milalixhq.branches (BranchID, BranchName, BranchFullName, DataPath, BranchPrefix, Active, UpdateBranch) VALUES (9, 'milalixoutlet9', 'MILALIX OUTLET 9', 'milalixoutlet9', 'OL9', 1, 1)");
            Db.Execute("INSERT INTO portaldb.subcompmaster (cm_id, cd_Branchid, userid, Multi_Access) VALUES (1, 9, 1, 'Y')");
            Db.Execute("UPDATE portaldb.usermaster SET ActiveValue='milalixoutlet9' WHERE UserName='superadmin'");
            site.Get("OnlineKDS.aspx");
            // Passing the combo's full name as __EVENTTARGET imitates its change post-back, with
            // branch 2 picked.
            site.PostBack("OnlineKDS.aspx", new Dictionary<string, string> { ["cmbBranches"] = "2" }, null, site.Name("cmbBranches"));
            Assert.Contains("new Audio('IMG/Sample.wav').play();", site.Html);
        }
        finally
        {
            // OLStatus is cleared for all three orders, so a confirm left behind by a failing step
            // is undone too.
            Db.Execute("UPDATE milalixoutlet1.trans SET OLStatus = NULL WHERE TransID BETWEEN 700011 AND 700013");
            Db.Execute("DELETE FROM milalixoutlet1.olkdsnotification WHERE TransID = 700013");
            // Branch 9 and its subcompmaster mapping exist only for this test.
            Db.Execute("DELETE FROM milalixhq.branches WHERE BranchID = 9");
            Db.Execute("DELETE FROM portaldb.subcompmaster WHERE cd_Branchid = 9");
        }
    }

    [Fact]
    public void JournalReport_shows_bills_and_changes_a_payment_type()
    {
        using var module = new Module("JOURNALREPORT");
        using var site = SignedIn();
        try
        {
            site.Get("JournalReport.aspx");
            site.PostBack("JournalReport.aspx", new Dictionary<string, string> { ["txtFromDt"] = "2026-10-12", ["txtToDt"] = "2026-10-13" }, "btnGenerate");
            Assert.Matches("<td>700001</td><td>OL1-700001</td><td>Paid</td>", site.Html);
            Assert.Contains("<td>Nasi Lemak</td>", site.Html);
            // getCurrentPaymentType answers a plain string in "d", so no second parse is needed.
            Assert.Equal("CASH", site.WebMethod("JournalReport.aspx", "getCurrentPaymentType", new { transid = 700001 }).GetString());
            // putPaymenttype changes the payment, and postLog separately writes the change log row
            // that the query below reads.
            site.WebMethod("JournalReport.aspx", "putPaymenttype", new { transid = 700001, paymenttype = "NETS" });
            site.WebMethod("JournalReport.aspx", "postLog", new { transid = 700001, transno = "OL1-700001", transactiondate = "2026-10-12", frompaymenttype = "CASH", changepaymenttypedate = "2026-10-14 10:00:00", topaymenttype = "NETS" });
            Assert.Equal("NETS", site.WebMethod("JournalReport.aspx", "getCurrentPaymentType", new { transid = 700001 }).GetString());
            Assert.Equal("CASH", Db.Scalar("SELECT frompaymenttype FROM milalixoutlet1.changepaymentlog WHERE transid = 700001 AND topaymenttype = 'NETS'"));
        }
        finally
        {
            // The payment is set back to CASH and the bill's log rows are removed, whichever step
            // failed.
            Db.Execute("UPDATE milalixoutlet1.transpayment SET PaymentType = 'CASH' WHERE PaymentID = 700001");
            Db.Execute("DELETE FROM milalixoutlet1.changepaymentlog WHERE transid = 700001");
        }
    }

    [Fact]
    public void TimedurationReport_lists_kitchen_times_and_the_orders_over_the_set_time()
    {
        using var module = new Module("TIMEDURATIONREPORT");
        using var site = SignedIn();
        site.Get("TimedurationReport.aspx");
        // The page writes the HQ schema name into its script, and that name is passed back to
        // GetDB below.
        Assert.Contains("tdBranchHQ = 'milalixhq'", site.Html);
        // GetDB turns the branch's display name into the schema name that every later method takes
        // as DB.
        string db = site.WebMethod("TimedurationReport.aspx", "GetDB", new { SelectedBranch = "MILALIX OUTLET 1", BranchHQ = "milalixhq", UserID = "1" }).GetString();
        Assert.Equal("milalixoutlet1", db);
        var all = Json(site.WebMethod("TimedurationReport.aspx", "LoadData", new { DB = db, StartDate = "2026-10-20", EndDate = "2026-10-20" }));
        Assert.Equal(3, all.GetArrayLength());
        // The second of the day's three rows lasted 00:25, and the footer totals all three to
        // 01:15.
        Assert.Equal("00:25", all[1].GetProperty("Duration").GetString());
        Assert.Equal("01:15", Json(site.WebMethod("TimedurationReport.aspx", "LoadDataFooter", new { DB = db, StartDate = "2026-10-20", EndDate = "2026-10-20" }))[0].GetProperty("TotalDuration").GetString());
        // The set limit is read as hh:mm:ss and passed unchanged to both exceed methods.
        string limit = Json(site.WebMethod("TimedurationReport.aspx", "GetTimeDuration", new { DB = db }))[0].GetProperty("Value").GetString();
        Assert.Equal("00:20:00", limit);
        var over = new { DB = db, StartDate = "2026-10-20", EndDate = "2026-10-20", TimeDuration = limit };
        // Two of the day's orders run past 00:20:00, and the exceed footer's count agrees.
        Assert.Equal(2, Json(site.WebMethod("TimedurationReport.aspx", "LoadDataExceed", over)).GetArrayLength());
        Assert.Equal(2, Json(site.WebMethod("TimedurationReport.aspx", "LoadDataExceedFooter", over))[0].GetProperty("TotalTransaction").GetInt32());
        // the orders over the set time are the completed ones, shown with the time each was completed
        try
        {
            // The three rows fill the table's six columns by position. They run 30, 45 and 50
            // minutes, all past the 20-minute limit, but the third has 0 in the fifth column, so
            // only two come back.
            Db.Execute("INSERT INTO milalixoutlet1.webkdstrans VALUES (718001, 'K718001', '2026-10-21 11:00:00', '2026-10-21 11:30:00', 1, 0), " +
                "(718002, 'K718002', '2026-10-21 12:00:00', '2026-10-21 12:45:00', 1, 0), (718003, 'K718003', '2026-10-21 13:00:00', '2026-10-21 13:50:00', 0, 0)");
            var late = Json(site.WebMethod("TimedurationReport.aspx", "LoadDataExceed", new { DB = db, StartDate = "2026-10-21", EndDate = "2026-10-21", TimeDuration = limit }));
            Assert.Equal(2, late.GetArrayLength());
            // CompletedTime is the HH:mm of each row's end time.
            Assert.Equal("11:30", late[0].GetProperty("CompletedTime").GetString());
            Assert.Equal("12:45", late[1].GetProperty("CompletedTime").GetString());
        }
        finally { Db.Execute("DELETE FROM milalixoutlet1.webkdstrans WHERE webkdstransid BETWEEN 718001 AND 718003"); }
    }
}
