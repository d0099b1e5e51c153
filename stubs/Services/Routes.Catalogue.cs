using System.Collections.Concurrent;
using System.Text.Json;

namespace MILALIX.Services;

// NAV (Business Central) stand-in under /nav/ (Web.config NavAPIURL) for CategoryMaster's brand and item import:
// a client-credentials token, and the OData sets Brand and Item kept in memory. POST adds or replaces an entry
// (keyed by dimValue_Code / item_No), DELETE /nav/<set>/<key> removes it, GET lists the set in the OData shape
// the site deserializes (MilaLix.Model.CNavBrand / CNAVItem).
public static class CatalogueRoutes
{
    static readonly string[] BrandFields = { "dimensionCode", "dimValue_Code", "dimValue_Name" };
    static readonly string[] ItemFields = { "item_No", "variantCode", "unitofMeasure", "referenceType", "referenceTypeNo",
        "item_CrossReferenceNo", "item_FentevanInventoryName", "item_Description", "item_GlobalDim2Code",
        "item_SalesPriceAmount", "item_BaseUnitOfMeasure" };
    static readonly ConcurrentDictionary<string, Dictionary<string, string>> Brands = new(), Items = new();
    static long version;

    public static void Map(WebApplication app)
    {
        app.MapPost("/nav/token", (HttpRequest request) =>
        {
            var form = request.ReadFormAsync().Result;
            if (form["grant_type"] != "client_credentials" || form["client_id"] != Api.UserName || form["client_secret"] != Api.Password)
                return Results.BadRequest(new { error = "invalid_client" });
            return Results.Ok(new { access_token = Api.Issue(), token_type = "bearer", expires_in = 3600 });
        });
        MapSet(app, "Brand", "dimValue_Code", BrandFields, Brands);
        MapSet(app, "Item", "item_No", ItemFields, Items);
    }

    static void MapSet(WebApplication app, string set, string key, string[] fields, ConcurrentDictionary<string, Dictionary<string, string>> store)
    {
        // OData query options such as $filter or $top are ignored; the whole set comes back
        // ordered by key.
        app.MapGet("/nav/" + set, (HttpRequest request) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            var value = store.Values.OrderBy(e => e[key]).Select(e =>
            {
                var row = new Dictionary<string, string> { ["@odata.etag"] = "W/\"" + e["@version"] + "\"" };
                foreach (var f in fields) row[f] = e[f];
                return row;
            }).ToList();
            return Results.Json(new Dictionary<string, object>
            {
                ["@odata.context"] = $"{request.Scheme}://{request.Host}/nav/$metadata#{set}",
                ["value"] = value
            });
        });

        // A POST whose key is already present replaces the entry, where Business Central rejects
        // inserting a duplicate key.
        app.MapPost("/nav/" + set, (HttpRequest request) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            var body = request.ReadFromJsonAsync<Dictionary<string, JsonElement>>().Result ?? new();
            if (!body.TryGetValue(key, out var k) || k.ToString() == "")
                return Results.BadRequest(new { error = key + " is required" });
            var entry = fields.ToDictionary(f => f, f => body.TryGetValue(f, out var v) && v.ValueKind != JsonValueKind.Null ? v.ToString() : "");
            entry["@version"] = Interlocked.Increment(ref version).ToString();
            store[entry[key]] = entry;
            return Results.Created("/nav/" + set + "/" + entry[key], entry.Where(p => p.Key != "@version").ToDictionary(p => p.Key, p => p.Value));
        });

        // DELETE needs no If-Match header here, unlike Business Central, which asks for the
        // entry's etag.
        app.MapDelete("/nav/" + set + "/{id}", (HttpRequest request, string id) =>
        {
            if (!Api.Authorized(request)) return Results.Unauthorized();
            return store.TryRemove(id, out _) ? Results.NoContent() : Results.NotFound();
        });
    }
}
