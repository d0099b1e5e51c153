using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using MySqlConnector;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MILALIX.Tests;

// The running site (scripts/start.sh) over HTTP, with its cookie, as a browser would use it.
public class Site : IDisposable
{
    public static readonly string BaseUrl = Environment.GetEnvironmentVariable("MILALIX_URL") ?? "http://127.0.0.1:8080/";
    readonly HttpClient http;
    public string Html { get; private set; } = "";
    public string Url { get; private set; } = "";

    public Site()
    {
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true })
        { BaseAddress = new Uri(BaseUrl), Timeout = TimeSpan.FromMinutes(3) };
    }

    public string Get(string page)
    {
        return Keep(http.GetAsync(page).Result);
    }

    // Posts the page's form back: its hidden and input fields as the page gave them, then the changes.
    public string PostBack(string page, IDictionary<string, string> fields, string button = null, string eventTarget = "")
    {
        var form = FormFields(Html);
        form["__EVENTTARGET"] = eventTarget;
        form["__EVENTARGUMENT"] = "";
        foreach (var f in fields)
            form[Name(f.Key)] = f.Value;
        if (button != null)
            form[Name(button)] = "x";
        return Keep(http.PostAsync(page, new FormUrlEncodedContent(form)).Result);
    }

    // Calls a page's [WebMethod] the way its JavaScript does; returns the "d" of the answer.
    public JsonElement WebMethod(string page, string method, object args)
    {
        var content = new StringContent(JsonSerializer.Serialize(args), Encoding.UTF8, "application/json");
        var response = http.PostAsync(page + "/" + method, content).Result;
        string body = response.Content.ReadAsStringAsync().Result;
        Assert.True(response.IsSuccessStatusCode, body);
        return JsonDocument.Parse(body).RootElement.GetProperty("d");
    }

    public void SignIn(string user, string password)
    {
        Db.Execute("UPDATE portaldb.usermaster SET Active=0 WHERE UserName=@u", ("@u", user));
        Get("Login.aspx");
        PostBack("Login.aspx", new Dictionary<string, string> { ["txtUserName"] = user, ["txtPassword"] = password }, "btnSingnin");
    }

    // A new session of a seeded user (password Admin@123), working on the given branch when one is named:
    // the pages open on the branch the user last worked on.
    public static Site SignedIn(string user = "superadmin", string branch = null)
    {
        var site = new Site();
        site.SignIn(user, "Admin@123");
        if (branch != null)
            Db.Execute("UPDATE portaldb.usermaster SET ActiveValue=@b WHERE UserName=@u", ("@b", branch), ("@u", user));
        return site;
    }

    // Opens a page and checks that the site did not send the user elsewhere (Login, DeniedPage).
    public Site Open(string page)
    {
        Get(page);
        Assert.EndsWith(page, Url);
        return this;
    }

    // Form fields from name, value pairs.
    public static Dictionary<string, string> F(params string[] pairs)
    {
        var d = new Dictionary<string, string>();
        for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
        return d;
    }

    // The full name of a control in the current page's form, from the end of its name.
    public string Name(string id)
    {
        var m = Regex.Match(Html, "name=\"([^\"]*\\$" + Regex.Escape(id) + "|" + Regex.Escape(id) + ")\"");
        return m.Success ? m.Groups[1].Value : id;
    }

    static Dictionary<string, string> FormFields(string html)
    {
        var form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(html, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            string tag = m.Value;
            string name = Attr(tag, "name");
            string type = (Attr(tag, "type") ?? "text").ToLowerInvariant();
            if (name == null || type is "submit" or "button" or "image" or "file") continue;
            if (type is "checkbox" or "radio" && !tag.Contains("checked")) continue;
            form[name] = WebUtility.HtmlDecode(Attr(tag, "value") ?? (type == "checkbox" ? "on" : ""));
        }
        foreach (Match m in Regex.Matches(html, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            var selected = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"|<option[^>]*value=\"([^\"]*)\"[^>]*selected");
            var first = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
            var v = selected.Success ? selected : first;
            if (v.Success) form[m.Groups[1].Value] = WebUtility.HtmlDecode(v.Groups[1].Success && v.Groups[1].Value != "" || !v.Groups[2].Success ? v.Groups[1].Value : v.Groups[2].Value);
        }
        foreach (Match m in Regex.Matches(html, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        return form;
    }

    static string Attr(string tag, string name)
    {
        var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? m.Groups[1].Value : null;
    }

    string Keep(HttpResponseMessage response)
    {
        Html = response.Content.ReadAsStringAsync().Result;
        Url = response.RequestMessage.RequestUri.ToString();
        return Html;
    }

    public void Dispose() => http.Dispose();
}

// MariaDB of the running site, to set up a try and to check what a job wrote.
public static class Db
{
    public static readonly string ConnectionString = "Server=127.0.0.1;Port=3306;User ID=milalix;Password=milalix;SslMode=None;AllowUserVariables=True";

    public static int Execute(string sql, params (string, object)[] args)
    {
        using var con = new MySqlConnection(ConnectionString);
        con.Open();
        using var cmd = new MySqlCommand(sql, con);
        foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
        return cmd.ExecuteNonQuery();
    }

    public static object Scalar(string sql, params (string, object)[] args)
    {
        using var con = new MySqlConnection(ConnectionString);
        con.Open();
        using var cmd = new MySqlCommand(sql, con);
        foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
        return cmd.ExecuteScalar();
    }
}

// Turns on one module of the seeded plan for one test, and off again after it.
public sealed class Module : IDisposable
{
    readonly string flag;

    public Module(string flag)
    {
        this.flag = flag;
        Db.Execute("UPDATE portaldb.portaltypechild SET " + flag + "='Y'");
    }

    public void Dispose() => Db.Execute("UPDATE portaldb.portaltypechild SET " + flag + "='N'");
}

// A single-branch user (password Admin@123) of one branch, whose pages show no branch list, with every right on
// the given pages of that branch; removed after the test.
public sealed class SingleBranchUser : IDisposable
{
    public const string Name = "usrtest_single";

    public SingleBranchUser(int branchId, string branch, params int[] pids)
    {
        Db.Execute("INSERT INTO portaldb.usermaster (Userid, UserName, Password, PortalTypeId, cm_id, cd_id, Datapath, cd_BranchAlias, IsMultiBranch, IssuperAdmin, Status, Active, UPTTIME, ActiveValue, IsLightReport, Is2FA) " +
            "VALUES (950, @u, 'Admin@123', '1', 1, @id, @b, @b, 0, 0, 'A', 0, NOW(), '', 'N', 0)", ("@u", Name), ("@id", branchId), ("@b", branch));
        foreach (int pid in pids)
            Db.Execute("INSERT INTO portaldb.pagedetails (Pid, BranchId, Userid, Acess_Status, Read_Access, Write_Access, IDwld_Access) VALUES (@p, @id, 950, 'Y', 'Y', 'Y', 'Y')", ("@p", pid), ("@id", branchId));
    }

    public void Dispose()
    {
        Db.Execute("DELETE FROM portaldb.pagedetails WHERE Userid=950");
        Db.Execute("DELETE FROM portaldb.usermaster WHERE Userid=950");
    }
}
