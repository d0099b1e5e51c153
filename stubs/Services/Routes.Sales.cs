/*
 * Every route first checks Api.Authorized. Invoices runs the trans query, then one detail query
 * and one payment query for each invoice found, and attaches the results as Details and Payments;
 * GetLastSITrans, GetSITransactionByDateRange, PostSITransaction and PutSITrans answer through it.
 * PostSITransaction inserts the head with an empty TransNo and then sets it from the new id, so id
 * 42 becomes SI000042. Posted lines and payments are read back together with FIND_IN_SET over a
 * comma-joined id list. Every delete touches only rows of invoices with SIFlag = 1.
 */
using System.Globalization;
using System.Text.Json;
using MySqlConnector;
using static MILALIX.Services.Api;

namespace MILALIX.Services;

// Backend API of the sales invoice pages (area sales), on the branch database named by dbname: a sales invoice is a
// trans row with SIFlag = 1 (numbered SI000001...), its lines in transdetail (costed at the item's average unit cost),
// its payments in transpayment; taxes (tax) and payment types (paymenttype) for the invoice form.
public static class SalesRoutes
{
    const string TransColumns = "TransID, TransNo, DATE_FORMAT(BusinessDate,'%Y-%m-%d') AS BusinessDate, DATE_FORMAT(TransDate,'%Y-%m-%d %H:%i:%s') AS TransDate, " +
        "IFNULL(CustomerNumber,'') AS CustomerNumber, IFNULL(CashierName,'') AS CashierName, SubTotal, DiscAmount, TaxAmount1, Total, TransStatus";

    const string PaymentColumns = "PaymentID, TransID, DATE_FORMAT(BusinessDate,'%Y-%m-%d') AS BusinessDate, DATE_FORMAT(PayDate,'%Y-%m-%d %H:%i:%s') AS PayDate, " +
        "PaymentType, PaymentAmount, IFNULL(CardNumber,'') AS CardNumber";

    static object Day(JsonElement e, string name) =>
        DateTime.TryParse(Str(e, name, null), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.Date : DateTime.Today;

    static List<Dictionary<string, object>> Invoices(string db, string where, params (string, object)[] args)
    {
        var list = Api.Rows(db, "SELECT " + TransColumns + " FROM trans WHERE SIFlag = 1 AND " + where, args);
        foreach (var t in list)
        {
            t["Details"] = Api.Rows(db, "SELECT ItemID, TransID, Barcode, InventoryDesc, Qty, Price, Amount, UnitCost, TaxAmount1 FROM transdetail WHERE TransID = @t ORDER BY ItemID", ("@t", t["TransID"]));
            t["Payments"] = Api.Rows(db, "SELECT " + PaymentColumns + " FROM transpayment WHERE TransID = @t ORDER BY PaymentID", ("@t", t["TransID"]));
        }
        return list;
    }

    public static void Map(WebApplication app)
    {
        app.MapGet("/api/SalesInvoice/GetAllTax", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return Json(Api.Rows(dbname, "SELECT TaxID, TaxName, Tax FROM tax ORDER BY TaxID"));
        });

        app.MapGet("/api/SalesInvoice/GetAllPaymentType", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return Json(Api.Rows(dbname, "SELECT PaymentTypeID, PaymentTypeName FROM paymenttype WHERE Active = 1 ORDER BY PaymentTypeID"));
        });

        app.MapGet("/api/SalesInvoice/GetLastSITrans", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            var rows = Invoices(dbname, "1 = 1 ORDER BY TransID DESC LIMIT 1");
            return Json(rows.Count == 0 ? new Dictionary<string, object>() : rows[0]);
        });

        app.MapGet("/api/SalesInvoice/GetLastSITranspayment", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            var rows = Api.Rows(dbname, "SELECT " + PaymentColumns + " FROM transpayment WHERE TransID IN (SELECT TransID FROM trans WHERE SIFlag = 1) ORDER BY PaymentID DESC LIMIT 1");
            return Json(rows.Count == 0 ? new Dictionary<string, object>() : rows[0]);
        });

        app.MapGet("/api/SalesInvoice/GetSITransactionByDateRange", (HttpRequest request, string dbname, string startdate, string enddate) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return Json(Invoices(dbname, "BusinessDate BETWEEN @s AND @e ORDER BY TransID", ("@s", startdate), ("@e", enddate)));
        });

        app.MapGet("/api/SalesInvoice/GetSITranspaymentByTransID", (HttpRequest request, string dbname, int transid) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return Json(Api.Rows(dbname, "SELECT " + PaymentColumns + " FROM transpayment WHERE TransID = @t ORDER BY PaymentID", ("@t", transid)));
        });

        // Invoice head {BusinessDate, CustomerNumber, CashierName, SubTotal, DiscAmount, TaxAmount1, Total}: numbered SI + next id.
        app.MapPost("/api/SalesInvoice/PostSITransaction", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            long id = Api.Insert(dbname, "INSERT INTO trans (TransNo, BusinessDate, TransDate, TransTime, TransStatus, CustomerNumber, CashierName, SubTotal, DiscAmount, TaxAmount1, Total, SIFlag, LastDate) " +
                "VALUES ('', @d, NOW(), NOW(), 1, @c, @n, @s, @disc, @tax, @t, 1, NOW())",
                ("@d", Day(body, "BusinessDate")), ("@c", Str(body, "CustomerNumber")), ("@n", Str(body, "CashierName")), ("@s", Num(body, "SubTotal")),
                ("@disc", Num(body, "DiscAmount")), ("@tax", Num(body, "TaxAmount1")), ("@t", Num(body, "Total")));
            Api.Execute(dbname, "UPDATE trans SET TransNo = CONCAT('SI', LPAD(@i, 6, '0')) WHERE TransID = @i", ("@i", id));
            return Json(Invoices(dbname, "TransID = @i", ("@i", id))[0]);
        });

        // Invoice lines [{TransID, Barcode, Qty, Price, TaxAmount1}]: name, category and average unit cost from the item.
        app.MapPost("/api/SalesInvoice/PostSITransDetailCosting", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            var trans = new HashSet<string>();
            foreach (var line in Items(body))
            {
                decimal qty = Num(line, "Qty"), price = Num(line, "Price");
                Api.Execute(dbname, "INSERT INTO transdetail (TransID, Barcode, InventoryDesc, Name, CategoryNumber, Class, Qty, Price, ActualPrice, Amount, UnitCost, TaxableAmount, TaxAmount1, ItemStatus) " +
                    "SELECT @t, I.BarCode, I.Description, I.InventoryName, I.CategoryID, I.Class, @q, @p, @p, @a, IFNULL(C.UnitCost, 0), @a, @tax, 0 " +
                    "FROM inventory I LEFT JOIN inventorycostaverage C ON C.InventoryID = I.InventoryID WHERE I.BarCode = @b LIMIT 1",
                    ("@t", Str(line, "TransID")), ("@b", Str(line, "Barcode")), ("@q", qty), ("@p", price), ("@a", qty * price), ("@tax", Num(line, "TaxAmount1")));
                trans.Add(Str(line, "TransID"));
            }
            return Json(Api.Rows(dbname, "SELECT ItemID, TransID, Barcode, InventoryDesc, Qty, Price, Amount, UnitCost, TaxAmount1 FROM transdetail WHERE FIND_IN_SET(TransID, @t) ORDER BY ItemID", ("@t", string.Join(",", trans))));
        });

        // Payments [{TransID, PaymentType, PaymentAmount, CardNumber}] on the invoice's business date.
        app.MapPost("/api/SalesInvoice/PostSITranspayment", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            var ids = new List<long>();
            foreach (var pay in Items(body))
                ids.Add(Api.Insert(dbname, "INSERT INTO transpayment (TransID, BusinessDate, PayDate, PaymentType, PaymentAmount, CardNumber) " +
                    "SELECT TransID, BusinessDate, NOW(), @p, @a, @c FROM trans WHERE TransID = @t AND SIFlag = 1",
                    ("@t", Str(pay, "TransID")), ("@p", Str(pay, "PaymentType")), ("@a", Num(pay, "PaymentAmount")), ("@c", Str(pay, "CardNumber"))));
            return Json(Api.Rows(dbname, "SELECT " + PaymentColumns + " FROM transpayment WHERE FIND_IN_SET(PaymentID, @i)", ("@i", string.Join(",", ids))));
        });

        // Invoice head changes {TransID, BusinessDate, CustomerNumber, SubTotal, DiscAmount, TaxAmount1, Total}.
        app.MapPut("/api/SalesInvoice/PutSITrans", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            int n = Api.Execute(dbname, "UPDATE trans SET BusinessDate = @d, CustomerNumber = @c, SubTotal = @s, DiscAmount = @disc, TaxAmount1 = @tax, Total = @t, LastDate = NOW() " +
                "WHERE TransID = @i AND SIFlag = 1",
                ("@i", Str(body, "TransID")), ("@d", Day(body, "BusinessDate")), ("@c", Str(body, "CustomerNumber")), ("@s", Num(body, "SubTotal")),
                ("@disc", Num(body, "DiscAmount")), ("@tax", Num(body, "TaxAmount1")), ("@t", Num(body, "Total")));
            Api.Execute(dbname, "UPDATE transpayment P JOIN trans T ON T.TransID = P.TransID SET P.BusinessDate = T.BusinessDate WHERE T.TransID = @i", ("@i", Str(body, "TransID")));
            return Json(n == 0 ? new Dictionary<string, object>() : Invoices(dbname, "TransID = @i", ("@i", Str(body, "TransID")))[0]);
        });

        app.MapDelete("/api/SalesInvoice/DeleteSITransByTransID", (HttpRequest request, string dbname, int transid) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return Json(new Dictionary<string, object> { ["deleted"] = Api.Execute(dbname, "DELETE FROM trans WHERE TransID = @t AND SIFlag = 1", ("@t", transid)) });
        });

        app.MapDelete("/api/SalesInvoice/DeleteSITransdetailByTransID", (HttpRequest request, string dbname, int transid) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return Json(new Dictionary<string, object> { ["deleted"] = Api.Execute(dbname,
                "DELETE D FROM transdetail D JOIN trans T ON T.TransID = D.TransID WHERE D.TransID = @t AND T.SIFlag = 1", ("@t", transid)) });
        });

        app.MapDelete("/api/SalesInvoice/DeleteSITranspaymentByTransID", (HttpRequest request, string dbname, int transid) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return Json(new Dictionary<string, object> { ["deleted"] = Api.Execute(dbname,
                "DELETE P FROM transpayment P JOIN trans T ON T.TransID = P.TransID WHERE P.TransID = @t AND T.SIFlag = 1", ("@t", transid)) });
        });
    }
}
