/*
 * Every route first checks Api.Authorized and answers 401 when it fails, then runs one
 * parameterized SQL statement on the named database through Api.Rows, Api.Insert or Api.Execute.
 * The inserts answer the new row id, and the two upserts answer the count from Api.Execute. A
 * missing membership or expiry-months row answers 404, while a customer with no current-points row
 * gets a CurrentPoint of 0.
 */
using System.Text.Json;
using static MILALIX.Services.Api;

namespace MILALIX.Services;

// Backend API of the iCRM (area crm), on the branch database named by dbname (PUTs: the "dbName" of the body):
// memberships, members, current points and their expiry period, cashback transactions and loyalty point details.
public static class ICRMRoutes
{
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
                ("@CBID", Str(body, "CBID", null)), ("@CID", Str(body, "CID", null)), ("@Mobile", Str(body, "Mobile", null)), ("@TransID", Str(body, "TransID", null)),
                ("@TransType", Str(body, "TransType", null) ?? "0"), ("@Amount", Str(body, "Amount", null) ?? "0"), ("@CashbackRate", Str(body, "CashBackRate", null) ?? "0"),
                ("@BusinessDate", DateTime.Parse(Str(body, "BusinessDate", null) ?? DateTime.Now.ToString("s"))), ("@TransStatus", Str(body, "TransStatus", null) ?? "0"),
                ("@BranchID", Str(body, "BranchID", null)), ("@Notes", Str(body, "Notes", null)));
            return Json(id);
        });

        app.MapPost("/api/iCRM/PostILoyaltyPointsDetailCreate", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            long id = Api.Insert(dbname, "INSERT INTO iloyaltypointsdetails (LpID, TransID, TransNo, BranchName, CID, Amount, Points, RDPoints, CurrentPoint, LPRate, TransDate, DateofExpiry, CashierID, TransStatus) VALUES (@LpID, @TransID, @TransNo, @BranchName, @CID, @Amount, @Points, @RDPoints, @CurrentPoint, @LPRate, @TransDate, @DateofExpiry, @CashierID, @TransStatus)",
                ("@LpID", Str(body, "LpID", null)), ("@TransID", Str(body, "TransID", null)), ("@TransNo", Str(body, "TransNo", null)), ("@BranchName", Str(body, "BranchName", null)),
                ("@CID", Str(body, "CID", null)), ("@Amount", Str(body, "Amount", null) ?? "0"), ("@Points", Str(body, "Points", null) ?? "0"), ("@RDPoints", Str(body, "RDPoints", null) ?? "0"),
                ("@CurrentPoint", Str(body, "CurrentPoint", null) ?? "0"), ("@LPRate", Str(body, "LPRate", null) ?? "0"), ("@TransDate", DateTime.Parse(Str(body, "TransDate", null))),
                ("@DateofExpiry", DateTime.Parse(Str(body, "DateofExpiry", null))), ("@CashierID", Str(body, "CashierID", null)), ("@TransStatus", Str(body, "TransStatus", null) ?? "0"));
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
            int n = Api.Execute(Str(body, "dbName", null), "INSERT INTO icurrentpoints (CID, CurrentPoint, UpdatedDate) VALUES (@cid, @p, NOW()) ON DUPLICATE KEY UPDATE CurrentPoint=@p, UpdatedDate=NOW()",
                ("@cid", Str(body, "cid", null)), ("@p", Str(body, "currentPoints", null) ?? "0"));
            return Json(n);
        });

        app.MapPut("/api/iCRM/PutCurrentPointValueWithPointExpiryMonths", (HttpRequest request, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            int n = Api.Execute(Str(body, "dbName", null), "INSERT INTO icurrentpoints (CID, CurrentPoint, UpdatedDate, PointExpiryOn) VALUES (@cid, @p, NOW(), @e) ON DUPLICATE KEY UPDATE CurrentPoint=@p, UpdatedDate=NOW(), PointExpiryOn=@e",
                ("@cid", Str(body, "cid", null)), ("@p", Str(body, "currentPoints", null) ?? "0"), ("@e", DateTime.Parse(Str(body, "PointExpiryOn", null))));
            return Json(n);
        });
    }
}
