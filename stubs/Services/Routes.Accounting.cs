/*
 * Imitates the three accounting APIs only for the calls the accounting pages make, keeping
 * everything in MySQL; invoice totals come from quantity times rate alone, with no tax.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using static MILALIX.Services.Api;

namespace MILALIX.Services;

// Stand-ins of QuickBooks Online (/qb), Zoho Books (/zoho) and Xero (/xero) for the accounting pages (area accounting).
// Each keeps its OAuth clients, tokens, company data (items, payment methods, contacts, accounts) and the invoices and
// payments it receives in the database accountingstandin (db/portaldb.accounting.sql). A refresh-token grant issues new
// tokens; an access token is good for an hour (Xero: 30 minutes) from its issue, as with the real services.
public static class AccountingRoutes
{
    const string Db = "accountingstandin";
    static string Now => DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");

    static string S(JsonNode n) => n == null ? "" : n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
    static decimal D(JsonNode n) => decimal.TryParse(S(n), NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : 0;
    static JsonNode Body(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        try { return JsonNode.Parse(reader.ReadToEndAsync().Result); } catch { return null; }
    }

    // ---- OAuth: refresh-token grant; client id/secret from Basic auth or the form ----
    static IResult Token(HttpRequest request, string service)
    {
        var form = request.ReadFormAsync().Result;
        string clientId = form["client_id"], secret = form["client_secret"];
        string auth = request.Headers.Authorization.ToString();
        if (auth.StartsWith("Basic "))
        {
            var pair = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(':', 2);
            clientId = pair[0]; secret = pair.Length > 1 ? pair[1] : "";
        }
        if (Api.Rows(Db, "SELECT 1 FROM client WHERE Service=@s AND ClientID=@c AND ClientSecret=@p", ("@s", service), ("@c", clientId ?? ""), ("@p", secret ?? "")).Count == 0)
            return Json(new { error = "invalid_client" }, 401);
        // Any grant but refresh_token gives unsupported_grant_type here, while all three real
        // services also take the authorization_code grant that first issues tokens.
        if (form["grant_type"] != "refresh_token")
            return Json(new { error = "unsupported_grant_type" }, 400);
        var old = Api.Rows(Db, "SELECT TokenID FROM token WHERE Service=@s AND ClientID=@c AND RefreshToken=@r AND RefreshUsed=0",
            ("@s", service), ("@c", clientId), ("@r", form["refresh_token"].ToString()));
        if (old.Count == 0)
            return Json(new { error = "invalid_grant" }, 400);
        string access = service + "-at-" + Guid.NewGuid().ToString("N");
        // Zoho keeps its refresh token; QuickBooks and Xero rotate it.
        string refresh = service == "zoho" ? form["refresh_token"].ToString() : service + "-rt-" + Guid.NewGuid().ToString("N");
        Api.Execute(Db, "UPDATE token SET RefreshUsed=1 WHERE TokenID=@id", ("@id", old[0]["TokenID"]));
        Api.Execute(Db, "INSERT INTO token (Service, ClientID, AccessToken, RefreshToken, IssuedAt) VALUES (@s,@c,@a,@r,NOW())",
            ("@s", service), ("@c", clientId), ("@a", access), ("@r", refresh));
        if (service == "qb")
            return Json(new { token_type = "bearer", access_token = access, expires_in = 3600, refresh_token = refresh, x_refresh_token_expires_in = 8726400 });
        if (service == "zoho")
            return Json(new { access_token = access, api_domain = "http://127.0.0.1:8091/zoho", token_type = "Bearer", expires_in = 3600 });
        return Json(new { id_token = "xero-id-" + Guid.NewGuid().ToString("N"), access_token = access, expires_in = 1800, token_type = "Bearer",
            refresh_token = refresh, scope = "openid profile email accounting.transactions offline_access" });
    }

    // The company (realm / organization / tenant) of a live access token of the service, or null.
    static string Company(HttpRequest request, string service, string scheme, int minutes)
    {
        string auth = request.Headers.Authorization.ToString();
        if (!auth.StartsWith(scheme + " ")) return null;
        var rows = Api.Rows(Db, "SELECT c.Company FROM token t JOIN client c ON c.Service=t.Service AND c.ClientID=t.ClientID " +
            "WHERE t.Service=@s AND t.AccessToken=@a AND t.AccessToken<>'' AND t.IssuedAt > NOW() - INTERVAL @m MINUTE",
            ("@s", service), ("@a", auth.Substring(scheme.Length + 1)), ("@m", minutes));
        return rows.Count == 0 ? null : rows[0]["Company"].ToString();
    }

    // ---- QuickBooks Online ----
    static IResult QbFault(string message, string detail, string code, int status = 400) =>
        Json(new { Fault = new { Error = new[] { new { Message = message, Detail = detail, code } }, type = status == 401 ? "AUTHENTICATION" : "ValidationFault" }, time = Now }, status);

    static IResult QbAuth(HttpRequest request, string realm) =>
        Company(request, "qb", "Bearer", 60) == realm ? null : QbFault("message=AuthenticationFailed; errorCode=003200; statusCode=401", "Token expired or invalid", "3200", 401);

    /// <summary>
    /// Refs come back as plain strings (CustomerRef, PaymentMethodRef) rather than the objects with
    /// a value field that QuickBooks Online returns, and a payment's invoice comes back as a
    /// LinkedInvoice column instead of a Line with LinkedTxn.
    /// </summary>
    static readonly Dictionary<string, string> QbQueries = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Item"] = "SELECT CAST(Id AS CHAR) AS Id, Name, Name AS FullyQualifiedName, Sku, UnitPrice, Type, TRUE AS Active FROM qb_item WHERE Company=@c ORDER BY Id",
        ["PaymentMethod"] = "SELECT CAST(Id AS CHAR) AS Id, Name, Type, TRUE AS Active FROM qb_paymentmethod WHERE Company=@c ORDER BY Id",
        ["Customer"] = "SELECT CAST(Id AS CHAR) AS Id, DisplayName FROM qb_customer WHERE Company=@c ORDER BY Id",
        ["Invoice"] = "SELECT CAST(Id AS CHAR) AS Id, TxnDate, PrivateNote, TotalAmt, Balance, CAST(CustomerRef AS CHAR) AS CustomerRef FROM qb_invoice WHERE Company=@c ORDER BY Id",
        ["Payment"] = "SELECT CAST(Id AS CHAR) AS Id, TotalAmt, CAST(PaymentMethodRef AS CHAR) AS PaymentMethodRef, CAST(InvoiceId AS CHAR) AS LinkedInvoice FROM qb_payment WHERE Company=@c ORDER BY Id",
    };

    static IResult QbQuery(HttpRequest request, string realm)
    {
        if (QbAuth(request, realm) is IResult denied) return denied;
        // Only a bare select * from one entity is understood, so a WHERE clause, a field list,
        // STARTPOSITION or MAXRESULTS gives fault 4000, all of which QuickBooks Online accepts;
        // startPosition and maxResults in the answer just describe the full list.
        var m = System.Text.RegularExpressions.Regex.Match(request.Query["query"].ToString(), @"^\s*select\s+\*\s+from\s+(\w+)\s*$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        if (!m.Success || !QbQueries.TryGetValue(m.Groups[1].Value, out var sql))
            return QbFault("Error parsing query", "QueryParserError: Encountered an unsupported query", "4000");
        var rows = Api.Rows(Db, sql, ("@c", realm));
        var entity = QbQueries.Keys.First(k => k.Equals(m.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
        return Json(new Dictionary<string, object>
        {
            ["QueryResponse"] = new Dictionary<string, object> { [entity] = rows, ["startPosition"] = 1, ["maxResults"] = rows.Count },
            ["time"] = Now
        });
    }

    static IResult QbInvoice(HttpRequest request, string realm)
    {
        if (QbAuth(request, realm) is IResult denied) return denied;
        var body = Body(request);
        string customer = S(body?["CustomerRef"]?["value"]);
        if (Api.Rows(Db, "SELECT 1 FROM qb_customer WHERE Company=@c AND CAST(Id AS CHAR)=@id", ("@c", realm), ("@id", customer)).Count == 0)
            return QbFault("Invalid Reference Id", "Invalid Reference Id : Customer " + customer + " does not exist", "2500");
        var lines = body["Line"]?.AsArray() ?? new JsonArray();
        decimal total = 0;
        foreach (var line in lines.Where(l => S(l["DetailType"]) == "SalesItemLineDetail"))
        {
            string item = S(line["SalesItemLineDetail"]?["ItemRef"]?["value"]);
            if (Api.Rows(Db, "SELECT 1 FROM qb_item WHERE Company=@c AND CAST(Id AS CHAR)=@id", ("@c", realm), ("@id", item)).Count == 0)
                return QbFault("Invalid Reference Id", "Invalid Reference Id : Item '" + item + "' (" + S(line["SalesItemLineDetail"]?["ItemRef"]?["name"]) + ") does not exist", "2500");
            total += D(line["Amount"]);
        }
        if (total == 0)
            return QbFault("Required param missing, need to supply the required value for the API", "Required parameter Line is missing in the request", "2020");
        foreach (var line in lines.Where(l => S(l["DetailType"]) == "DiscountLineDetail"))
            total -= line["DiscountLineDetail"]?["PercentBased"]?.GetValue<bool>() == true
                ? Math.Round(total * D(line["DiscountLineDetail"]?["DiscountPercent"]) / 100, 2) : D(line["Amount"]);
        long id = Api.Insert(Db, "INSERT INTO qb_invoice (Company, CustomerRef, TxnDate, PrivateNote, TotalAmt, Balance, Created) VALUES (@c,@cu,@d,@n,@t,@t,NOW())",
            ("@c", realm), ("@cu", customer), ("@d", S(body["TxnDate"])), ("@n", S(body["PrivateNote"])), ("@t", total));
        int num = 0;
        foreach (var line in lines)
        {
            var detail = line["SalesItemLineDetail"];
            Api.Execute(Db, "INSERT INTO qb_invoiceline (InvoiceId, LineNum, DetailType, ItemRef, Description, Qty, UnitPrice, Amount) VALUES (@i,@n,@t,@it,@ds,@q,@p,@a)",
                ("@i", id), ("@n", ++num), ("@t", S(line["DetailType"])), ("@it", detail == null ? null : S(detail["ItemRef"]?["value"])),
                ("@ds", detail == null ? "Discount" : S(detail["ItemRef"]?["name"])), ("@q", detail == null ? null : D(detail["Qty"])),
                ("@p", detail == null ? null : D(detail["UnitPrice"])), ("@a", D(line["Amount"])));
        }
        return Json(new { Invoice = new { Id = id.ToString(), DocNumber = id.ToString(), TxnDate = S(body["TxnDate"]), TotalAmt = total, Balance = total,
            CustomerRef = new { value = customer }, PrivateNote = S(body["PrivateNote"]), domain = "QBO", sparse = false, SyncToken = "0" }, time = Now });
    }

    static IResult QbPayment(HttpRequest request, string realm)
    {
        if (QbAuth(request, realm) is IResult denied) return denied;
        var body = Body(request);
        string customer = S(body?["CustomerRef"]?["value"]), method = S(body?["PaymentMethodRef"]?["value"]);
        // PaymentMethodRef is required here, though QuickBooks Online treats it as optional.
        if (Api.Rows(Db, "SELECT 1 FROM qb_paymentmethod WHERE Company=@c AND CAST(Id AS CHAR)=@id", ("@c", realm), ("@id", method)).Count == 0)
            return QbFault("Invalid Reference Id", "Invalid Reference Id : PaymentMethod '" + method + "' does not exist", "2500");
        decimal amount = D(body["TotalAmt"]);
        // Only the first LinkedTxn of the first Line is read, and it must be an invoice of this
        // customer with the amount at most its balance, whereas QuickBooks Online takes payments
        // linked to several invoices or to none and keeps any excess as UnappliedAmt.
        var link = body["Line"]?[0]?["LinkedTxn"]?[0];
        var invoice = Api.Rows(Db, "SELECT Id, Balance FROM qb_invoice WHERE Company=@c AND CAST(Id AS CHAR)=@id AND CAST(CustomerRef AS CHAR)=@cu",
            ("@c", realm), ("@id", S(link?["TxnId"])), ("@cu", customer));
        if (invoice.Count == 0 || S(link?["TxnType"]) != "Invoice")
            return QbFault("Invalid Reference Id", "Invalid Reference Id : Invoice " + S(link?["TxnId"]) + " of customer " + customer + " does not exist", "2500");
        if (amount <= 0 || amount > Convert.ToDecimal(invoice[0]["Balance"]))
            return QbFault("Business Validation Error", "The payment amount " + amount + " is more than the invoice's open balance", "6000");
        Api.Execute(Db, "UPDATE qb_invoice SET Balance=Balance-@a WHERE Id=@id", ("@a", amount), ("@id", invoice[0]["Id"]));
        long id = Api.Insert(Db, "INSERT INTO qb_payment (Company, CustomerRef, PaymentMethodRef, TotalAmt, InvoiceId, Created) VALUES (@c,@cu,@m,@a,@i,NOW())",
            ("@c", realm), ("@cu", customer), ("@m", method), ("@a", amount), ("@i", invoice[0]["Id"]));
        return Json(new { Payment = new { Id = id.ToString(), TotalAmt = amount, UnappliedAmt = 0, CustomerRef = new { value = customer },
            PaymentMethodRef = new { value = method }, domain = "QBO", SyncToken = "0" }, time = Now });
    }

    // ---- Zoho Books ----
    static IResult ZohoError(int code, string message, int status = 400) => Json(new { code, message }, status);

    static IResult ZohoAuth(HttpRequest request) =>
        Company(request, "zoho", "Zoho-oauthtoken", 60) is string org && org == request.Query["organization_id"].ToString() ? null
            : ZohoError(57, "You are not authorized to perform this operation", 401);

    static IResult ZohoInvoice(HttpRequest request)
    {
        if (ZohoAuth(request) is IResult denied) return denied;
        string org = request.Query["organization_id"];
        var body = Body(request);
        string customer = S(body?["customer_id"]);
        if (Api.Rows(Db, "SELECT 1 FROM zoho_contact WHERE Company=@c AND ContactID=@id", ("@c", org), ("@id", customer)).Count == 0)
            return ZohoError(1002, "Contact does not exist.");
        var lines = body["line_items"]?.AsArray();
        if (lines == null || lines.Count == 0)
            return ZohoError(15, "Please ensure that the line_items has at least one item.");
        // The total is each line's quantity times rate rounded to cents, so item_id, discount and
        // tax_id on a line are ignored, which Zoho Books takes into the invoice.
        decimal total = lines.Sum(l => Math.Round(D(l["quantity"]) * D(l["rate"]), 2));
        long id = Api.Insert(Db, "INSERT INTO zoho_invoice (Company, CustomerID, ReferenceNumber, DueDate, Status, Total, Balance, Created) VALUES (@c,@cu,@r,@d,@s,@t,@t,NOW())",
            ("@c", org), ("@cu", customer), ("@r", S(body["reference_number"])), ("@d", S(body["due_date"])), ("@s", S(body["status"]) == "" ? "draft" : S(body["status"])), ("@t", total));
        int num = 0;
        foreach (var l in lines)
            Api.Execute(Db, "INSERT INTO zoho_invoiceline (InvoiceID, LineNum, Name, Quantity, Rate, ItemTotal) VALUES (@i,@n,@na,@q,@r,@t)",
                ("@i", id), ("@n", ++num), ("@na", S(l["name"])), ("@q", D(l["quantity"])), ("@r", D(l["rate"])), ("@t", Math.Round(D(l["quantity"]) * D(l["rate"]), 2)));
        return Json(new { code = 0, message = "The invoice has been created.", invoice = new { invoice_id = id.ToString(), invoice_number = "INV-" + (id % 1000000).ToString("000000"),
            customer_id = customer, reference_number = S(body["reference_number"]), status = S(body["status"]), total, balance = total, due_date = S(body["due_date"]) } }, 201);
    }

    static IResult ZohoPayment(HttpRequest request)
    {
        if (ZohoAuth(request) is IResult denied) return denied;
        string org = request.Query["organization_id"];
        var body = Body(request);
        string customer = S(body?["customer_id"]);
        decimal amount = D(body?["amount"]);
        var applied = body?["invoices"]?.AsArray() ?? new JsonArray();
        if (amount <= 0) return ZohoError(15, "Please enter a valid amount.");
        if (applied.Sum(a => D(a["amount_applied"])) > amount) return ZohoError(24016, "The amount applied to invoices is more than the payment amount.");
        foreach (var a in applied)
        {
            var inv = Api.Rows(Db, "SELECT Balance FROM zoho_invoice WHERE Company=@c AND CAST(InvoiceID AS CHAR)=@id AND CustomerID=@cu", ("@c", org), ("@id", S(a["invoice_id"])), ("@cu", customer));
            if (inv.Count == 0) return ZohoError(5, "Invoice " + S(a["invoice_id"]) + " does not exist for this customer.");
            if (D(a["amount_applied"]) > Convert.ToDecimal(inv[0]["Balance"])) return ZohoError(24017, "The amount applied is more than the invoice balance.");
        }
        // One row is stored per applied invoice and the id of the last one is returned, so a
        // payment applied to no invoice is stored nowhere and answers payment_id 0, where Zoho
        // Books records it once with its own id.
        long id = 0;
        foreach (var a in applied)
        {
            Api.Execute(Db, "UPDATE zoho_invoice SET Balance=Balance-@a, Status=IF(Balance<=0,'paid','partially_paid') WHERE CAST(InvoiceID AS CHAR)=@id", ("@a", D(a["amount_applied"])), ("@id", S(a["invoice_id"])));
            id = Api.Insert(Db, "INSERT INTO zoho_payment (Company, CustomerID, PaymentMode, Amount, Date, ReferenceNumber, InvoiceID, AmountApplied, Created) VALUES (@c,@cu,@m,@am,@d,@r,@i,@ap,NOW())",
                ("@c", org), ("@cu", customer), ("@m", S(body["payment_mode"])), ("@am", amount), ("@d", S(body["date"])), ("@r", S(body["reference_number"])), ("@i", S(a["invoice_id"])), ("@ap", D(a["amount_applied"])));
        }
        return Json(new { code = 0, message = "The payment has been recorded.", payment = new { payment_id = id.ToString(), customer_id = customer,
            payment_mode = S(body["payment_mode"]), amount, date = S(body["date"]) } }, 201);
    }

    // ---- Xero ----
    static IResult XeroValidation(string message) =>
        Json(new { ErrorNumber = 10, Type = "ValidationException", Message = "A validation exception occurred",
            Elements = new[] { new { ValidationErrors = new[] { new { Message = message } } } } }, 400);

    static string XeroAuth(HttpRequest request)
    {
        string tenant = Company(request, "xero", "Bearer", 30);
        return tenant != null && tenant == request.Headers["Xero-tenant-id"].ToString() ? tenant : null;
    }

    static IResult XeroUnauthorized() => Json(new { Type = (string)null, Title = "Unauthorized", Status = 401, Detail = "AuthenticationUnsuccessful" }, 401);

    static IResult XeroInvoice(HttpRequest request)
    {
        string tenant = XeroAuth(request);
        if (tenant == null) return XeroUnauthorized();
        var body = Body(request);
        string contact = S(body?["Contact"]?["ContactID"]), number = S(body?["InvoiceNumber"]);
        if (Api.Rows(Db, "SELECT 1 FROM xero_contact WHERE Company=@c AND ContactID=@id", ("@c", tenant), ("@id", contact)).Count == 0)
            return XeroValidation("The contact with ContactID '" + contact + "' could not be found.");
        if (Api.Rows(Db, "SELECT 1 FROM xero_invoice WHERE Company=@c AND InvoiceNumber=@n", ("@c", tenant), ("@n", number)).Count > 0)
            return XeroValidation("Invoice # must be unique.");
        // The body is read as one invoice at its top level and the totals ignore LineAmountTypes,
        // while Xero also takes an Invoices array of several and adds tax to the lines under that
        // setting.
        var lines = body["LineItems"]?.AsArray() ?? new JsonArray();
        if (lines.Count == 0) return XeroValidation("Invoices must have at least one line item.");
        foreach (var l in lines)
            if (Api.Rows(Db, "SELECT 1 FROM xero_account WHERE Company=@c AND Code=@code AND Type<>'BANK'", ("@c", tenant), ("@code", S(l["AccountCode"]))).Count == 0)
                return XeroValidation("Account code '" + S(l["AccountCode"]) + "' is not a valid code for this document.");
        decimal total = lines.Sum(l => Math.Round(D(l["Quantity"]) * D(l["UnitAmount"]), 2));
        string id = Guid.NewGuid().ToString();
        string status = S(body["Status"]) == "" ? "DRAFT" : S(body["Status"]);
        Api.Execute(Db, "INSERT INTO xero_invoice (InvoiceID, Company, InvoiceNumber, ContactID, Type, Date, DueDate, Status, LineAmountTypes, Total, AmountDue, Created) " +
            "VALUES (@id,@c,@n,@co,@t,@d,@dd,@s,@l,@tot,@tot,NOW())", ("@id", id), ("@c", tenant), ("@n", number), ("@co", contact), ("@t", S(body["Type"])),
            ("@d", S(body["Date"])), ("@dd", S(body["DueDate"])), ("@s", status), ("@l", S(body["LineAmountTypes"])), ("@tot", total));
        int num = 0;
        foreach (var l in lines)
            Api.Execute(Db, "INSERT INTO xero_invoiceline (InvoiceID, LineNum, Description, Quantity, UnitAmount, AccountCode, LineAmount) VALUES (@i,@n,@ds,@q,@u,@a,@la)",
                ("@i", id), ("@n", ++num), ("@ds", S(l["Description"])), ("@q", D(l["Quantity"])), ("@u", D(l["UnitAmount"])), ("@a", S(l["AccountCode"])),
                ("@la", Math.Round(D(l["Quantity"]) * D(l["UnitAmount"]), 2)));
        return Json(new { Id = Guid.NewGuid().ToString(), Status = "OK", ProviderName = "MILALIX", DateTimeUTC = Now,
            Invoices = new[] { new { Type = S(body["Type"]), InvoiceID = id, InvoiceNumber = number, Status = status, Total = total, AmountDue = total, Contact = new { ContactID = contact } } } });
    }

    static IResult XeroPayment(HttpRequest request)
    {
        string tenant = XeroAuth(request);
        if (tenant == null) return XeroUnauthorized();
        var body = Body(request);
        // The invoice is found only by InvoiceNumber and the account only by Code, whereas Xero
        // also accepts InvoiceID and AccountID.
        string number = S(body?["Invoice"]?["InvoiceNumber"]), code = S(body?["Account"]?["Code"]);
        decimal amount = D(body?["Amount"]);
        var inv = Api.Rows(Db, "SELECT InvoiceID, AmountDue, Status FROM xero_invoice WHERE Company=@c AND InvoiceNumber=@n", ("@c", tenant), ("@n", number));
        if (inv.Count == 0) return XeroValidation("Invoice could not be found");
        if (Api.Rows(Db, "SELECT 1 FROM xero_account WHERE Company=@c AND Code=@code AND Type='BANK'", ("@c", tenant), ("@code", code)).Count == 0)
            return XeroValidation("Account code '" + code + "' is not a valid code for this document.");
        if (inv[0]["Status"].ToString() != "AUTHORISED") return XeroValidation("Payment can only be applied to an AUTHORISED invoice");
        if (amount <= 0 || amount > Convert.ToDecimal(inv[0]["AmountDue"])) return XeroValidation("Payment amount exceeds the amount outstanding on this document");
        string id = Guid.NewGuid().ToString();
        Api.Execute(Db, "UPDATE xero_invoice SET AmountDue=AmountDue-@a, Status=IF(AmountDue<=0,'PAID',Status) WHERE InvoiceID=@id", ("@a", amount), ("@id", inv[0]["InvoiceID"]));
        Api.Execute(Db, "INSERT INTO xero_payment (PaymentID, Company, InvoiceID, AccountCode, Date, Amount, Created) VALUES (@id,@c,@i,@a,@d,@am,NOW())",
            ("@id", id), ("@c", tenant), ("@i", inv[0]["InvoiceID"]), ("@a", code), ("@d", S(body["Date"])), ("@am", amount));
        return Json(new { Id = Guid.NewGuid().ToString(), Status = "OK", ProviderName = "MILALIX", DateTimeUTC = Now,
            Payments = new[] { new { PaymentID = id, Amount = amount, Status = "AUTHORISED", Invoice = new { InvoiceID = inv[0]["InvoiceID"].ToString(), InvoiceNumber = number }, Account = new { Code = code } } } });
    }

    public static void Map(WebApplication app)
    {
        app.MapPost("/qb/oauth2/v1/tokens/bearer", (HttpRequest r) => Token(r, "qb"));
        app.MapGet("/qb/v3/company/{realm}/query", (HttpRequest r, string realm) => QbQuery(r, realm));
        app.MapPost("/qb/v3/company/{realm}/invoice", (HttpRequest r, string realm) => QbInvoice(r, realm));
        app.MapPost("/qb/v3/company/{realm}/payment", (HttpRequest r, string realm) => QbPayment(r, realm));

        app.MapPost("/zoho/oauth/v2/token", (HttpRequest r) => Token(r, "zoho"));
        app.MapPost("/zoho/books/v3/invoices", (HttpRequest r) => ZohoInvoice(r));
        app.MapPost("/zoho/books/v3/customerpayments", (HttpRequest r) => ZohoPayment(r));

        app.MapPost("/xero/connect/token", (HttpRequest r) => Token(r, "xero"));
        app.MapPost("/xero/api.xro/2.0/Invoices", (HttpRequest r) => XeroInvoice(r));
        app.MapPut("/xero/api.xro/2.0/Payments", (HttpRequest r) => XeroPayment(r));
    }
}
