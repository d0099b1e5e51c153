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

        // Rows of a query as name/value maps, which serialize to the JSON arrays the site deserializes.
        public static List<Dictionary<string, object>> Rows(string database, string sql, params (string, object)[] args)
        {
            using var con = new MySqlConnection(ConnectionString(database));
            con.Open();
            using var cmd = new MySqlCommand(sql, con);
            foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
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
            using var con = new MySqlConnection(ConnectionString(database));
            con.Open();
            using var cmd = new MySqlCommand(sql, con);
            foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
            return cmd.ExecuteNonQuery();
        }

        // Runs an insert and gives back the new auto-increment id.
        public static long Insert(string database, string sql, params (string, object)[] args)
        {
            using var con = new MySqlConnection(ConnectionString(database));
            con.Open();
            using var cmd = new MySqlCommand(sql, con);
            foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
            cmd.ExecuteNonQuery();
            return cmd.LastInsertedId;
        }
    }
}
