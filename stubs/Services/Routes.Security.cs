namespace MILALIX.Services;

// Backend API: the branch's AES key, kept in the branch database's aeskey table.
public static class SecurityRoutes
{
    public static void Map(WebApplication app)
    {
        app.MapGet("/api/Security/GetAESKey", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            var rows = Api.Rows(dbname, "SELECT aeskey FROM aeskey LIMIT 1");
            return rows.Count == 0 ? Results.NotFound() : Results.Json(rows[0]["aeskey"]);
        });
    }
}
