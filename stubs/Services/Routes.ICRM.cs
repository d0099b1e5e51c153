using System.Text.Json;

namespace MILALIX.Services;

// Backend API of the iCRM (area crm), on the branch database named by dbname (PUTs: the "dbName" of the body):
// memberships, members, current points and their expiry period, cashback transactions and loyalty point details.
public static class ICRMRoutes
{
    static readonly JsonSerializerOptions Plain = new() { PropertyNamingPolicy = null, DictionaryKeyPolicy = null };

    static IResult Json(object value) => Results.Json(value, Plain);

    static string Str(JsonElement e, string name)
    {
        foreach (var p in e.EnumerateObject())
            if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                return p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.ValueKind == JsonValueKind.Null ? null : p.Value.GetRawText();
        return null;
    }

    public static void Map(WebApplication app)
    {
        app.MapGet("/api/iCRM/GetMembershipByMembershipId", (HttpRequest request, string dbname, string membershipid) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            var rows = Api.Rows(dbname, "SELECT MembershipID, MID, MembershipName, CashBackRate, LpID, PeID, RegistrationDate, Notes FROM imembership WHERE MembershipID=@id", ("@id", membershipid));
            return rows.Count == 0 ? Results.NotFound() : Json(rows[0]);
        });

        app.MapGet("/api/iCRM/GetCashbackBalanceByCID", (HttpRequest request, string dbname, string cid) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            // TransType 0 earns (or adjusts) cashback, any other type spends it.
            var rows = Api.Rows(dbname, "SELECT @cid AS CID, MAX(Mobile) AS Mobile, IFNULL(SUM(CASE WHEN TransType = 0 THEN Amount ELSE -Amount END), 0) AS CashBackBalance FROM icashbacktrans WHERE CID=@cid", ("@cid", cid));
            return Json(rows[0]);
        });

        app.MapPost("/api/iCRM/PostCashbackTransactionCreate", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            long id = Api.Insert(dbname, "INSERT INTO icashbacktrans (CBID, CID, Mobile, TransID, TransType, Amount, CashbackRate, BusinessDate, TransStatus, BranchID, Notes) VALUES (@CBID, @CID, @Mobile, @TransID, @TransType, @Amount, @CashbackRate, @BusinessDate, @TransStatus, @BranchID, @Notes)",
                ("@CBID", Str(body, "CBID")), ("@CID", Str(body, "CID")), ("@Mobile", Str(body, "Mobile")), ("@TransID", Str(body, "TransID")),
                ("@TransType", Str(body, "TransType") ?? "0"), ("@Amount", Str(body, "Amount") ?? "0"), ("@CashbackRate", Str(body, "CashBackRate") ?? "0"),
                ("@BusinessDate", DateTime.Parse(Str(body, "BusinessDate") ?? DateTime.Now.ToString("s"))), ("@TransStatus", Str(body, "TransStatus") ?? "0"),
                ("@BranchID", Str(body, "BranchID")), ("@Notes", Str(body, "Notes")));
            return Json(id);
        });

        app.MapPost("/api/iCRM/PostILoyaltyPointsDetailCreate", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            long id = Api.Insert(dbname, "INSERT INTO iloyaltypointsdetails (LpID, TransID, TransNo, BranchName, CID, Amount, Points, RDPoints, CurrentPoint, LPRate, TransDate, DateofExpiry, CashierID, TransStatus) VALUES (@LpID, @TransID, @TransNo, @BranchName, @CID, @Amount, @Points, @RDPoints, @CurrentPoint, @LPRate, @TransDate, @DateofExpiry, @CashierID, @TransStatus)",
                ("@LpID", Str(body, "LpID")), ("@TransID", Str(body, "TransID")), ("@TransNo", Str(body, "TransNo")), ("@BranchName", Str(body, "BranchName")),
                ("@CID", Str(body, "CID")), ("@Amount", Str(body, "Amount") ?? "0"), ("@Points", Str(body, "Points") ?? "0"), ("@RDPoints", Str(body, "RDPoints") ?? "0"),
                ("@CurrentPoint", Str(body, "CurrentPoint") ?? "0"), ("@LPRate", Str(body, "LPRate") ?? "0"), ("@TransDate", DateTime.Parse(Str(body, "TransDate"))),
                ("@DateofExpiry", DateTime.Parse(Str(body, "DateofExpiry"))), ("@CashierID", Str(body, "CashierID")), ("@TransStatus", Str(body, "TransStatus") ?? "0"));
            return Json(id);
        });

        app.MapGet("/api/iCRM/GetAllCustomer", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return Json(Api.Rows(dbname, "SELECT CustomerID, CID, CustomerName, Mobile, Email, Address, PostalCode, DOB, RegistrationDate, PDPA, AllowAdvertisement, Active, MembershipType, Notes, UserName FROM icustomers"));
        });

        app.MapGet("/api/iCRM/GetICurrentPoints", (HttpRequest request, string dbname, string cid) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            var rows = Api.Rows(dbname, "SELECT CID, CurrentPoint, UpdatedDate, PointExpiryOn FROM icurrentpoints WHERE CID=@cid", ("@cid", cid));
            return rows.Count == 0 ? Json(new Dictionary<string, object> { ["CID"] = cid, ["CurrentPoint"] = 0 }) : Json(rows[0]);
        });

        app.MapGet("/api/iCRM/GetPEMonthsByPeid", (HttpRequest request, string dbname, int peid) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            var rows = Api.Rows(dbname, "SELECT PeId, PeMonths FROM ipointexpirymonths WHERE PeId=@id", ("@id", peid));
            return rows.Count == 0 ? Results.NotFound() : Json(rows[0]);
        });

        app.MapPut("/api/iCRM/PutCurrentPointValue", (HttpRequest request, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            int n = Api.Execute(Str(body, "dbName"), "INSERT INTO icurrentpoints (CID, CurrentPoint, UpdatedDate) VALUES (@cid, @p, NOW()) ON DUPLICATE KEY UPDATE CurrentPoint=@p, UpdatedDate=NOW()",
                ("@cid", Str(body, "cid")), ("@p", Str(body, "currentPoints") ?? "0"));
            return Json(n);
        });

        app.MapPut("/api/iCRM/PutCurrentPointValueWithPointExpiryMonths", (HttpRequest request, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            int n = Api.Execute(Str(body, "dbName"), "INSERT INTO icurrentpoints (CID, CurrentPoint, UpdatedDate, PointExpiryOn) VALUES (@cid, @p, NOW(), @e) ON DUPLICATE KEY UPDATE CurrentPoint=@p, UpdatedDate=NOW(), PointExpiryOn=@e",
                ("@cid", Str(body, "cid")), ("@p", Str(body, "currentPoints") ?? "0"), ("@e", DateTime.Parse(Str(body, "PointExpiryOn"))));
            return Json(n);
        });
    }
}
