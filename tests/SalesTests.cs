using System.Text.Json;
using Xunit;

namespace MILALIX.Tests;

// Sales, invoices, payments, kitchen and time reports (area sales). Sales invoices are made on the super admin's branch
// (OUTLET 1) through SalesInvoice's page methods, as its script calls them, and listed back by SalesInvoiceList.
public class SalesTests
{
    static string Today => DateTime.Now.ToString("yyyy-MM-dd");

    static Site SignedIn()
    {
        var site = new Site();
        site.SignIn("superadmin", "Admin@123");
        Db.Execute("UPDATE portaldb.usermaster SET ActiveValue='milalixoutlet1' WHERE Userid=1");
        return site;
    }

    static JsonElement Json(JsonElement d) => JsonDocument.Parse(d.GetString()).RootElement;

    // Takes out the invoices the tests made (numbered SI..., on OUTLET 1) and their ledger rows.
    static void Restore()
    {
        Db.Execute("DELETE FROM milalixoutlet1.transdetail WHERE TransID IN (SELECT TransID FROM milalixoutlet1.trans WHERE SIFlag = 1)");
        Db.Execute("DELETE FROM milalixoutlet1.transpayment WHERE TransID IN (SELECT TransID FROM milalixoutlet1.trans WHERE SIFlag = 1)");
        Db.Execute("DELETE FROM milalixoutlet1.trans WHERE SIFlag = 1");
        Db.Execute("DELETE FROM milalixoutlet1.inventorycostaveragedetail WHERE RefNo LIKE 'SI%'");
    }

    // An invoice as the page's script saves it: head, lines, payment. Gives the invoice row.
    static JsonElement SaveInvoice(Site site, string customer, string barcode, decimal qty, decimal price)
    {
        decimal total = qty * price;
        var head = Json(site.WebMethod("SalesInvoice.aspx", "POST_SITransaction", new { jsondata = JsonSerializer.Serialize(new { BusinessDate = Today, CustomerNumber = customer, SubTotal = total, TaxAmount1 = 0, Total = total }) }));
        int id = head.GetProperty("TransID").GetInt32();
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
            Assert.Equal(second.GetProperty("TransNo").GetString(), Json(site.WebMethod("SalesInvoice.aspx", "GET_LASTSITrans", new { })).GetProperty("TransNo").GetString());

            // edit the first: new customer and total, its lines and payments replaced
            int id1 = first.GetProperty("TransID").GetInt32(), id2 = second.GetProperty("TransID").GetInt32();
            var put = Json(site.WebMethod("SalesInvoice.aspx", "PUT_SITrans", new { jsondata = JsonSerializer.Serialize(new { TransID = id1, BusinessDate = Today, CustomerNumber = "C700009", SubTotal = 9, TaxAmount1 = 0, Total = 9 }) }));
            Assert.Equal("C700009", put.GetProperty("CustomerNumber").GetString());
            site.WebMethod("SalesInvoice.aspx", "DELETE_SITransdetailbyTransid", new { transid = id1 });
            site.WebMethod("SalesInvoice.aspx", "POST_SITransdetailCosting", new { jsondata = JsonSerializer.Serialize(new[] { new { TransID = id1, Barcode = "S8001", Qty = 3, Price = 3.00m, TaxAmount1 = 0 } }) });

            // delete the second as the page does: lines, payments, then the invoice
            site.WebMethod("SalesInvoice.aspx", "DELETE_SITransdetailbyTransid", new { transid = id2 });
            site.WebMethod("SalesInvoice.aspx", "DELETE_SITranspaymentbyTransid", new { transid = id2 });
            Assert.Equal(1, Json(site.WebMethod("SalesInvoice.aspx", "DELETE_SITransbyTransid", new { transid = id2 })).GetProperty("deleted").GetInt32());

            site.Get("SalesInvoiceList.aspx");
            Assert.Contains("Sales Invoice List", site.Html);
            var list = Json(site.WebMethod("SalesInvoiceList.aspx", "GET_SITransactionbyDateRange", new { startdate = Today, enddate = Today }));
            Assert.Equal(1, list.GetArrayLength());
            Assert.Equal(id1, list[0].GetProperty("TransID").GetInt32());
            Assert.Equal(9m, list[0].GetProperty("Total").GetDecimal());
            Assert.Equal(3m, list[0].GetProperty("Details")[0].GetProperty("Qty").GetDecimal());
            var pays = Json(site.WebMethod("SalesInvoiceList.aspx", "GET_SITranspayment_by_TranID", new { transid = id1 }));
            Assert.Equal("CASH", pays[0].GetProperty("PaymentType").GetString());
            Assert.Equal(0, Json(site.WebMethod("SalesInvoiceList.aspx", "GET_SITransactionbyDateRange", new { startdate = "2020-01-01", enddate = "2020-01-02" })).GetArrayLength());
        }
        finally { Restore(); }
    }
}
