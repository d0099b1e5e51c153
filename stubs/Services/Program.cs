// Stand-in for the outside services MILALIX talks to, on 127.0.0.1 only: its backend API (the token route
// here, each area's routes in a Routes.*.cs file of this folder, working on the branch databases), and the
// other services the code calls. Each Routes class has a static Map(WebApplication) that is found and called here.
using System.Collections.Concurrent;
using System.Reflection;
using MILALIX.Services;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();

// Bearer tokens for the configured API user (Web.config APIUserName / APIPassword).
app.MapPost("/token", (HttpRequest request) =>
{
    var form = request.ReadFormAsync().Result;
    if (form["username"] != Api.UserName || form["password"] != Api.Password)
        return Results.BadRequest(new { error = "invalid_grant" });
    return Results.Ok(new { access_token = Api.Issue(), token_type = "bearer", expires_in = 86400 });
});

foreach (var type in Assembly.GetExecutingAssembly().GetTypes())
    type.GetMethod("Map", BindingFlags.Public | BindingFlags.Static, [typeof(WebApplication)])?.Invoke(null, [app]);

app.Run(Environment.GetEnvironmentVariable("SERVICES_URL") ?? "http://127.0.0.1:8091");

namespace MILALIX.Services
{
    using System.Globalization;
    using System.Text.Json;
    using MySqlConnector;

    public static class Api
    {
        public const string UserName = "milalix", Password = "milalix";
        static readonly ConcurrentDictionary<string, bool> Tokens = new();

        public static string Issue()
        {
            string token = Guid.NewGuid().ToString("N");
            Tokens[token] = true;
            return token;
        }

        // A route's own check that the caller sent a token this service issued.
        public static bool Authorized(HttpRequest request)
        {
            string header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ") && Tokens.ContainsKey(header.Substring(7));
        }

        public static string ConnectionString(string database) =>
            "Server=127.0.0.1;Port=3306;User ID=milalix;Password=milalix;SslMode=None;AllowUserVariables=True;Database=" + database;

        static MySqlConnection Open(string database)
        {
            var con = new MySqlConnection(ConnectionString(database));
            con.Open();
            return con;
        }

        static MySqlCommand Command(MySqlConnection con, string sql, (string, object)[] args)
        {
            var cmd = new MySqlCommand(sql, con);
            foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
            return cmd;
        }

        // Rows of a query as name/value maps, which serialize to the JSON arrays the site deserializes.
        public static List<Dictionary<string, object>> Rows(string database, string sql, params (string, object)[] args)
        {
            using var con = Open(database);
            return Rows(con, sql, args);
        }

        // The same on a connection a route keeps open for several statements.
        public static List<Dictionary<string, object>> Rows(MySqlConnection con, string sql, params (string, object)[] args)
        {
            using var cmd = Command(con, sql, args);
            using var reader = cmd.ExecuteReader();
            var rows = new List<Dictionary<string, object>>();
            while (reader.Read())
            {
                var row = new Dictionary<string, object>();
                for (int i = 0; i < reader.FieldCount; i++)
                    row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                rows.Add(row);
            }
            return rows;
        }

        public static int Execute(string database, string sql, params (string, object)[] args)
        {
            using var con = Open(database);
            return Execute(con, sql, args);
        }

        public static int Execute(MySqlConnection con, string sql, params (string, object)[] args)
        {
            using var cmd = Command(con, sql, args);
            return cmd.ExecuteNonQuery();
        }

        // Runs an insert and gives back the new auto-increment id.
        public static long Insert(string database, string sql, params (string, object)[] args)
        {
            using var con = Open(database);
            return Insert(con, sql, args);
        }

        // The same on an open connection.
        public static long Insert(MySqlConnection con, string sql, params (string, object)[] args)
        {
            using var cmd = Command(con, sql, args);
            cmd.ExecuteNonQuery();
            return cmd.LastInsertedId;
        }

        static readonly JsonSerializerOptions Plain = new() { PropertyNamingPolicy = null, DictionaryKeyPolicy = null };

        // An answer in JSON with the names as they are (the column and model names the site reads).
        public static IResult Json(object value, int status = 200) => Results.Json(value, Plain, statusCode: status);

        // A property of a JSON body by its name in any case, or null when it is absent or null.
        public static JsonElement? Prop(JsonElement e, string name)
        {
            if (e.ValueKind != JsonValueKind.Object) return null;
            foreach (var p in e.EnumerateObject())
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) && p.Value.ValueKind != JsonValueKind.Null) return p.Value;
            return null;
        }

        // Its text (a string as it is, anything else as its JSON), or the fallback.
        public static string Str(JsonElement e, string name, string fallback = "")
        {
            var p = Prop(e, name);
            if (p == null) return fallback;
            return p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
        }

        public static decimal Num(JsonElement e, string name, decimal fallback = 0) =>
            decimal.TryParse(Str(e, name, null), NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : fallback;

        // The items of a body: the array under list, the body's own array, or the body itself.
        public static List<JsonElement> Items(JsonElement body, string list = null)
        {
            if (list != null && Prop(body, list) is JsonElement inner && inner.ValueKind == JsonValueKind.Array)
                return inner.EnumerateArray().ToList();
            return body.ValueKind == JsonValueKind.Array ? body.EnumerateArray().ToList() : new List<JsonElement> { body };
        }
    }
}
