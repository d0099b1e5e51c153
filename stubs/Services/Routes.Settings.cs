/*
 * Every route first checks Api.Authorized. The banner and landing routes read rows back through
 * Banners and LandingImages: a null id lists every row ordered by SeqNo then ID, and a given id
 * picks one row. Text turns a missing or empty body value into null, and Number gives null when
 * that text does not parse. The PUTs pass these nulls to COALESCE, so an omitted field keeps its
 * stored value. The banner and landing PUTs answer 404 when Api.Execute gives 0, and
 * PutPDPAContent upserts by id, using 1 when none is given.
 */
using System.Text.Json;

namespace MILALIX.Services;

// Backend API of the web ordering, kiosk and outlet settings pages (area settings), on the branch database
// named by dbname (or by "DbName" in the body of the PUT routes that take no dbname): web ordering ini values,
// kiosk banner and landing images, PDPA content.
public static class SettingsRoutes
{
    public static void Map(WebApplication app)
    {
        // One web ordering ini setting: {"ini_id", "ini_name", "ini_value", "page"}.
        app.MapGet("/api/WebOrderingIni/GetINIWebOrderingIniValue", (HttpRequest request, string dbname, int iniid) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            var rows = Api.Rows(dbname, "SELECT ID AS ini_id, IniName AS ini_name, IniValue AS ini_value, Page AS page FROM weborderinginisetting WHERE ID = @id", ("@id", iniid));
            return rows.Count == 0 ? Results.NotFound() : Results.Json(rows[0]);
        });

        // Kiosk banner images: {"id", "bannername", "imagepath", "seqno", "active", "starttime", "endtime"}.
        app.MapGet("/api/Kiosk/GetAllBannerImage", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return Results.Json(Banners(dbname, null));
        });
        app.MapPost("/api/Kiosk/PostBannerImage", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            long id = Api.Insert(dbname, "INSERT INTO kioskbannerimage (BannerName, ImagePath, SeqNo, Active, StartTime, EndTime, CreatedDate) " +
                "VALUES (@name, @path, @seq, @active, @start, @end, NOW())",
                ("@name", Text(body, "bannername")), ("@path", Text(body, "imagepath")), ("@seq", Number(body, "seqno") ?? 1),
                ("@active", Number(body, "active") ?? 1), ("@start", Text(body, "starttime") ?? "00:00"), ("@end", Text(body, "endtime") ?? "23:59"));
            return Results.Json(Banners(dbname, id)[0]);
        });
        app.MapPut("/api/Kiosk/PutBannerImage", (HttpRequest request, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            string db = Text(body, "DbName");
            long id = Number(body, "id") ?? 0;
            int n = Api.Execute(db, "UPDATE kioskbannerimage SET BannerName = COALESCE(@name, BannerName), ImagePath = COALESCE(@path, ImagePath), " +
                "SeqNo = COALESCE(@seq, SeqNo), Active = COALESCE(@active, Active), StartTime = COALESCE(@start, StartTime), " +
                "EndTime = COALESCE(@end, EndTime), ModifiedDate = NOW() WHERE ID = @id",
                ("@name", Text(body, "bannername")), ("@path", Text(body, "imagepath")), ("@seq", Number(body, "seqno")),
                ("@active", Number(body, "active")), ("@start", Text(body, "starttime")), ("@end", Text(body, "endtime")), ("@id", id));
            return n == 0 ? Results.NotFound(new { message = "Banner image not found" }) : Results.Json(Banners(db, id)[0]);
        });
        app.MapDelete("/api/Kiosk/DeleteBannerImageByID", (HttpRequest request, string dbname, int id) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return Results.Json(new { id, deleted = Api.Execute(dbname, "DELETE FROM kioskbannerimage WHERE ID = @id", ("@id", id)) });
        });

        // Kiosk landing page images: {"id", "imagename", "imagepath", "seqno", "active"}.
        app.MapGet("/api/Kiosk/GetAllLandingImage", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return Results.Json(LandingImages(dbname, null));
        });
        app.MapPost("/api/Kiosk/PostLandingImage", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            long id = Api.Insert(dbname, "INSERT INTO kiosklandingimage (ImageName, ImagePath, SeqNo, Active, CreatedDate) VALUES (@name, @path, @seq, @active, NOW())",
                ("@name", Text(body, "imagename")), ("@path", Text(body, "imagepath")), ("@seq", Number(body, "seqno") ?? 1), ("@active", Number(body, "active") ?? 1));
            return Results.Json(LandingImages(dbname, id)[0]);
        });
        app.MapPut("/api/Kiosk/PutLandingImageByID", (HttpRequest request, string dbname, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            long id = Number(body, "id") ?? 0;
            int n = Api.Execute(dbname, "UPDATE kiosklandingimage SET ImageName = COALESCE(@name, ImageName), ImagePath = COALESCE(@path, ImagePath), " +
                "SeqNo = COALESCE(@seq, SeqNo), Active = COALESCE(@active, Active), ModifiedDate = NOW() WHERE ID = @id",
                ("@name", Text(body, "imagename")), ("@path", Text(body, "imagepath")), ("@seq", Number(body, "seqno")), ("@active", Number(body, "active")), ("@id", id));
            return n == 0 ? Results.NotFound(new { message = "Landing image not found" }) : Results.Json(LandingImages(dbname, id)[0]);
        });
        app.MapDelete("/api/Kiosk/DeleteLandingImageByID", (HttpRequest request, string dbname, int id) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return Results.Json(new { id, deleted = Api.Execute(dbname, "DELETE FROM kiosklandingimage WHERE ID = @id", ("@id", id)) });
        });

        // PDPA (personal data protection) consent text shown to customers: [{"id", "pdpacontent", "modifieddate"}].
        app.MapGet("/api/PDPA/GetPDPA", (HttpRequest request, string dbname) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return Results.Json(Api.Rows(dbname, "SELECT ID AS id, PDPAContent AS pdpacontent, ModifiedDate AS modifieddate FROM pdpacontent ORDER BY ID"));
        });
        app.MapPut("/api/PDPA/PutPDPAContent", (HttpRequest request, JsonElement body) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            string db = Text(body, "DbName");
            long id = Number(body, "id") ?? 1;
            Api.Execute(db, "INSERT INTO pdpacontent (ID, PDPAContent, ModifiedDate) VALUES (@id, @content, NOW()) " +
                "ON DUPLICATE KEY UPDATE PDPAContent = VALUES(PDPAContent), ModifiedDate = NOW()", ("@id", id), ("@content", Text(body, "pdpacontent") ?? ""));
            return Results.Json(Api.Rows(db, "SELECT ID AS id, PDPAContent AS pdpacontent, ModifiedDate AS modifieddate FROM pdpacontent WHERE ID = @id", ("@id", id))[0]);
        });
    }

    static List<Dictionary<string, object>> Banners(string db, long? id) =>
        Api.Rows(db, "SELECT ID AS id, BannerName AS bannername, ImagePath AS imagepath, SeqNo AS seqno, Active AS active, " +
            "TIME_FORMAT(StartTime, '%H:%i') AS starttime, TIME_FORMAT(EndTime, '%H:%i') AS endtime FROM kioskbannerimage " +
            "WHERE @id IS NULL OR ID = @id ORDER BY SeqNo, ID", ("@id", id));

    static List<Dictionary<string, object>> LandingImages(string db, long? id) =>
        Api.Rows(db, "SELECT ID AS id, ImageName AS imagename, ImagePath AS imagepath, SeqNo AS seqno, Active AS active FROM kiosklandingimage " +
            "WHERE @id IS NULL OR ID = @id ORDER BY SeqNo, ID", ("@id", id));

    // A property of the JSON body (any case) as text, or null when it is missing or empty.
    static string Text(JsonElement body, string name) => Api.Str(body, name, null) is string s && s != "" ? s : null;

    static long? Number(JsonElement body, string name) => long.TryParse(Text(body, name), out long n) ? n : null;
}
