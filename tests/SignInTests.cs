/*
 * Drives sign-in, logout, two-factor checking and password change through Site against the running
 * site, and checks both the page reached and the usermaster rows. Each test opens its own Site, so
 * no cookie or session carries from one test to the next. Dashboard tests wrap their work in a
 * Module that switches RETAILDASHBOARD on and back off when disposed. Tests that change shared
 * rows undo them in finally blocks.
 */
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace MILALIX.Tests;

public class SignInTests
{
    [Fact]
    public void WrongPasswordIsRefusedWithTheLoginMessage()
    {
        using var site = new Site();
        site.SignIn("superadmin", "wrong");
        Assert.Contains("Invalid User - Contact Fentevan", site.Html);
        Assert.Contains("Login.aspx", site.Url);
    }

    [Fact]
    public void SeededPlanSendsTheUserToDeniedPage()
    {
        // Without a Module the seeded plan keeps the dashboard off, so the same valid credentials
        // land on the denied page instead.
        using var site = new Site();
        site.SignIn("superadmin", "Admin@123");
        Assert.EndsWith("DeniedPage.aspx", site.Url);
    }

    [Fact]
    public void SuperAdminSignsInToTheDashboard()
    {
        using var module = new Module("RETAILDASHBOARD");
        using var site = new Site();
        site.SignIn("superadmin", "Admin@123");
        Assert.EndsWith("Dashboard.aspx", site.Url);
        // SignIn sets Active to 0 before posting, so reading 1 here shows that the sign-in itself
        // marked the user active.
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT Active FROM portaldb.usermaster WHERE UserName='superadmin'")));
        Assert.Contains("milalixoutlet1", site.Html);
        // the outlet's seeded sales of 1 to 4 December: 21.50 + 22.00 + 29.50
        site.PostBack("Dashboard.aspx", new Dictionary<string, string> { ["txtStartDt"] = "2026-12-01", ["txtEndDt"] = "2026-12-04" }, "btnGetReports");
        // 21.50 + 22.00 + 29.50 = 73.00, the total the report must show for the posted range.
        Assert.Contains("73.00", site.Html);
    }

    [Fact]
    public void LogoutReleasesTheUser()
    {
        using var module = new Module("RETAILDASHBOARD");
        using var site = new Site();
        site.SignIn("superadmin", "Admin@123");
        site.Get("Logout.aspx");
        Assert.Contains("Login.aspx", site.Url);
        Assert.Equal(0, Convert.ToInt32(Db.Scalar("SELECT Active FROM portaldb.usermaster WHERE UserName='superadmin'")));
        site.Get("Dashboard.aspx");
        Assert.Contains("Login.aspx", site.Url);
    }

    [Fact]
    public void GoogleAuthenticatorPinIsAcceptedAndRefused()
    {
        const string secret = "MILALIXSECRET123";
        using var module = new Module("RETAILDASHBOARD");
        // The PIN page appears only with two-factor set on both the company and the user. The
        // delete leaves exactly one secret row, the superadmin's.
        Db.Execute("UPDATE portaldb.companymaster SET Is2FA=1");
        Db.Execute("UPDATE portaldb.usermaster SET Is2FA=1 WHERE UserName='superadmin'");
        Db.Execute("DELETE FROM portaldb.googleauthdetails");
        Db.Execute("INSERT INTO portaldb.googleauthdetails (userid, googleauthLogic) SELECT userid, @s FROM portaldb.usermaster WHERE UserName='superadmin'", ("@s", secret));
        // The finally block turns Is2FA off for the company and for every user even when an
        // assertion fails, so later sign-ins skip the PIN page.
        try
        {
            using var refused = new Site();
            refused.SignIn("superadmin", "Admin@123");
            Assert.EndsWith("ShowgoogleAuth.aspx", refused.Url);
            // The wrong code can never equal the current PIN: if the PIN happens to be 000000,
            // 111111 is sent instead.
            refused.PostBack("ShowgoogleAuth.aspx", new Dictionary<string, string> { ["txtEnteredCode"] = "000000" == Pin(secret) ? "111111" : "000000" }, "btnSubmit");
            Assert.Contains("Login.aspx", refused.Url);

            using var accepted = new Site();
            accepted.SignIn("superadmin", "Admin@123");
            accepted.PostBack("ShowgoogleAuth.aspx", new Dictionary<string, string> { ["txtEnteredCode"] = Pin(secret) }, "btnSubmit");
            Assert.EndsWith("Dashboard.aspx", accepted.Url);
        }
        finally
        {
            Db.Execute("UPDATE portaldb.companymaster SET Is2FA=0");
            Db.Execute("UPDATE portaldb.usermaster SET Is2FA=0");
        }
    }

    [Fact]
    public void ChangePasswordChecksTheRepeatAndStoresTheNewOne()
    {
        using var site = new Site();
        site.SignIn("cashier1", "User@123");
        site.Get("ChangePassword.aspx");
        site.PostBack("ChangePassword.aspx", new Dictionary<string, string> { ["txtOldPassword"] = "User@123", ["txtNewPassword"] = "New@1234", ["txtRepeatPassword"] = "Other@1234" }, "btnSave");
        Assert.Contains("Pasword Mismatch", site.Html);
        site.PostBack("ChangePassword.aspx", new Dictionary<string, string> { ["txtOldPassword"] = "User@123", ["txtNewPassword"] = "New@1234", ["txtRepeatPassword"] = "New@1234" }, "btnSave");
        try
        {
            Assert.Contains("Password Updated Successfuly", site.Html);
            Assert.Equal("New@1234", Db.Scalar("SELECT Password FROM portaldb.usermaster WHERE UserName='cashier1'"));
        }
        finally
        {
            Db.Execute("UPDATE portaldb.usermaster SET Password='User@123', Active=0 WHERE UserName='cashier1'");
        }
    }

    // RFC 6238 PIN of the current 30-second step, as an authenticator app shows it.
    static string Pin(string secret)
    {
        // The counter counts whole 30-second steps since the Unix epoch, e.g. 95 seconds gives 3.
        // BitConverter uses the host's byte order, little-endian on common hardware, so reversing
        // it gives the big-endian 8-byte counter that gets hashed.
        byte[] counter = BitConverter.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 30);
        Array.Reverse(counter);
        byte[] hash = HMACSHA1.HashData(Encoding.UTF8.GetBytes(secret), counter);
        // The low four bits of the last byte pick an offset from 0 to 15, so bytes o to o+3 always
        // fall inside the 20-byte SHA-1 hash. Masking with 0x7F then drops the sign bit, which
        // keeps the code non-negative.
        int o = hash[^1] & 0x0F;
        int code = ((hash[o] & 0x7F) << 24) | (hash[o + 1] << 16) | (hash[o + 2] << 8) | hash[o + 3];
        // Keeps the last six digits and zero-pads them, e.g. 1234567 gives "234567" and 42 gives
        // "000042".
        return (code % 1000000).ToString("D6");
    }
}
