namespace MILALIX.Services;

// File service of the item images (Web.config FileServiceURL = http://127.0.0.1:8091/api/FileService/):
// Upload keeps a posted file under .run/files/<bucket>/uat/sg/<client>/<store>/<folder>/<file name> and answers its
// path as {"dbPath": ..., "url": ...}; the path is then served back by GET, and so is the url with "/<id>.<file name>" after it;
// Delete removes it. The browser posts the upload itself, so the answers carry Access-Control-Allow-Origin.
// The store holds blank.png (a blank 1x1 image) from the start: the seeded kiosk banner and landing rows point to it.
public static class InventoryRoutes
{
    static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "files"));

    // One path segment from the caller: no separators and no "..".
    static string Segment(string value, string fallback)
    {
        string s = (value ?? "").Trim();
        if (s == "" || s == "." || s == ".." || s.IndexOfAny(['/', '\\']) >= 0) return fallback;
        return s;
    }

    public static void Map(WebApplication app)
    {
        Directory.CreateDirectory(Root);
        File.WriteAllBytes(Path.Combine(Root, "blank.png"), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg=="));

        app.MapPost("/api/FileService/Upload", async (HttpRequest request, HttpResponse response) =>
        {
            response.Headers.AccessControlAllowOrigin = "*";
            if (!request.HasFormContentType) return Results.BadRequest(new { error = "multipart form expected" });
            var form = await request.ReadFormAsync();
            var file = form.Files.FirstOrDefault();
            if (file == null || file.Length == 0) return Results.BadRequest(new { error = "no file" });
            string fileName = Segment(Path.GetFileName(file.FileName), "");
            if (fileName == "") return Results.BadRequest(new { error = "no file name" });
            string dbPath = string.Join("/", Segment(form["bucketName"], "images"), "uat", "sg", Segment(form["clientname"], "client"),
                Segment(form["storeName"], "store"), Segment(form["folder"], "Inventory"), fileName);
            string full = Path.Combine(Root, dbPath);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            using (var stream = File.Create(full))
                await file.CopyToAsync(stream);
            // url: the same file in the shape protocol//domain/container/store/folder/file (condiment images)
            string url = $"{request.Scheme}://{request.Host}/" + string.Join("/", dbPath.Split('/').Skip(3));
            return Results.Json(new { dbPath, url });
        });

        app.MapPost("/api/FileService/Delete", (HttpResponse response, string fileName, string bucketName, string storeName, string clientname) =>
        {
            response.Headers.AccessControlAllowOrigin = "*";
            string dir = Path.Combine(Root, Segment(bucketName, "images"), "uat", "sg", Segment(clientname, "client"), Segment(storeName, "store"));
            string name = Segment(fileName, "");
            if (name == "" || !Directory.Exists(dir)) return Results.NotFound(new { deleted = 0 });
            int deleted = 0;
            foreach (string folder in Directory.GetDirectories(dir))
            {
                string full = Path.Combine(folder, name);
                if (File.Exists(full)) { File.Delete(full); deleted++; }
            }
            return deleted == 0 ? Results.NotFound(new { deleted }) : Results.Ok(new { deleted });
        });

        // The stored image itself, by its dbPath.
        app.MapGet("/api/FileService/{**dbPath}", (string dbPath) => Serve(dbPath ?? ""));

        // The same image by its url and the "/<CondimentID>.<file name>" that the condiment page puts after it, in whichever bucket it is kept.
        app.MapGet("/{client}/{store}/{folder}/{file}/{name}", (string client, string store, string folder, string file, string name) =>
            !name.EndsWith("." + file) ? Results.NotFound()
                : Serve(Directory.GetDirectories(Root).Select(b => Path.Combine(b, "uat", "sg", client, store, folder, file)).FirstOrDefault(File.Exists) ?? ""));
    }

    static IResult Serve(string path)
    {
        string full = Path.GetFullPath(Path.Combine(Root, path));
        if (!full.StartsWith(Root + Path.DirectorySeparatorChar) || !File.Exists(full)) return Results.NotFound();
        string type = Path.GetExtension(full).ToLowerInvariant() switch
        {
            ".png" => "image/png", ".gif" => "image/gif", ".webp" => "image/webp", ".jpg" or ".jpeg" => "image/jpeg",
            _ => "application/octet-stream"
        };
        return Results.File(full, type);
    }
}
