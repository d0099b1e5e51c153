/*
 * Integration tests that drive the UserCreation and UserRights pages through signed-in Site
 * sessions, posting form fields as postbacks and checking both the returned HTML and rows in
 * portaldb tables. The first test creates a user, saves page 9 with access N and then Y, and
 * checks the signed-in user lands on DeniedPage until access is Y, and again after the plan column
 * is turned off. The second seeds a multi-branch user directly and grants rights on branch 2. The
 * helpers find the grid row for page 9 by scanning the HTML of the latest request. Each test
 * deletes its rows in finally.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace MILALIX.Tests;

public class UsersTests
{
    const string User = "usrtest_outlet";
    const string Password = "Usr@1234";

    // UserCreation and UserRights both check the plan flag RETAILPAYMENT; UserCreation is page 9.
    [Fact]
    public void UserCreatedOnUserCreationReachesAPageOnlyAsUserRightsAndThePlanAllow()
    {
        using var module = new Module("RETAILPAYMENT");
        try
        {
            using var admin = new Site();
            admin.SignIn("superadmin", "Admin@123");
            admin.Get("UserCreation.aspx");
            admin.PostBack("UserCreation.aspx", new Dictionary<string, string> { ["txtUserName"] = "cashier1", ["txtPassword"] = Password, ["cmbBranchHeader"] = "2" }, "btnSave");
            // Posting the name cashier1 expects the duplicate message, so the test relies on that
            // user already existing.
            Assert.Contains("User Name Exist ! Try Another UserName", admin.Html);
            admin.PostBack("UserCreation.aspx", new Dictionary<string, string> { ["txtUserName"] = User, ["txtPassword"] = Password, ["cmbBranchHeader"] = "2" }, "btnSave");
            Assert.Contains("User Has been Created", admin.Html);
            // A user saved with branch 2 in cmbBranchHeader is expected to get alias
            // milalixoutlet1, PortalTypeId 1 and IsMultiBranch 0.
            Assert.Equal("milalixoutlet1", Db.Scalar("SELECT cd_BranchAlias FROM portaldb.usermaster WHERE UserName=@u AND PortalTypeId='1' AND IsMultiBranch=0", ("@u", User)));
            string userId = Convert.ToString(Db.Scalar("SELECT Userid FROM portaldb.usermaster WHERE UserName=@u", ("@u", User)));
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM portaldb.usercreatedlog WHERE Logid=@id", ("@id", userId)));

            admin.Get("UserRights.aspx");
            // An empty postback must give the validation message rather than saving anything.
            admin.PostBack("UserRights.aspx", new Dictionary<string, string>(), "btnSubmit");
            Assert.Contains("Select All Required Selection", admin.Html);
            Grant(admin, userId, "btnSubmit", "N");
            Assert.Contains("User Rights has been Generated", admin.Html);
            Assert.Equal("N", Db.Scalar("SELECT Acess_Status FROM portaldb.pagedetails WHERE Userid=@id AND Pid=9 AND BranchId=2", ("@id", userId)));

            // A separate Site keeps the user's session apart from the admin's.
            using var user = new Site();
            user.SignIn(User, Password);
            user.Get("UserCreation.aspx");
            Assert.EndsWith("DeniedPage.aspx", user.Url);

            Grant(admin, userId, "btnUpdate", "Y");
            Assert.Contains("User Rights has been Updated", admin.Html);
            Assert.Equal("Y", Db.Scalar("SELECT Acess_Status FROM portaldb.pagedetails WHERE Userid=@id AND Pid=9 AND BranchId=2", ("@id", userId)));
            // The same user session asks again after the update, so the new Y is expected to apply
            // without signing in again.
            user.Get("UserCreation.aspx");
            Assert.EndsWith("UserCreation.aspx", user.Url);

            // The UPDATE has no WHERE, so it touches every row; page 9 is still Y here, so the
            // denial below comes from the plan column.
            Db.Execute("UPDATE portaldb.portaltypechild SET RETAILPAYMENT='N'");
            using var offPlan = new Site();
            offPlan.SignIn(User, Password);
            offPlan.Get("UserCreation.aspx");
            Assert.EndsWith("DeniedPage.aspx", offPlan.Url);
        }
        finally
        {
            // Child rows go first because their subqueries find the Userid through usermaster;
            // deleting usermaster first would leave them unmatched.
            Db.Execute("DELETE FROM portaldb.pagedetails WHERE Userid IN (SELECT Userid FROM portaldb.usermaster WHERE UserName=@u)", ("@u", User));
            Db.Execute("DELETE FROM portaldb.usercreatedlog WHERE Logid IN (SELECT Userid FROM portaldb.usermaster WHERE UserName=@u)", ("@u", User));
            Db.Execute("DELETE FROM portaldb.usermaster WHERE UserName=@u", ("@u", User));
        }
    }

    // A multi-branch user gets page 9 and the branch on the branch picked in CmbBranchList (the grid greys pages out of the plan).
    [Fact]
    public void MultiBranchUserGetsRightsOnTheBranchPickedOnUserRights()
    {
        using var module = new Module("RETAILPAYMENT");
        using var planPage = new Module("USERCREATION");
        // Seeded with the fixed Userid 940, IsMultiBranch 1 and PortalTypeId NULL, so cleanup can
        // delete by id.
        Db.Execute("INSERT INTO portaldb.usermaster (Userid, UserName, Password, PortalTypeId, cm_id, cd_id, Datapath, cd_BranchAlias, IsMultiBranch, IssuperAdmin) VALUES (940, 'usrtest_multi', @p, NULL, 1, 1, 'milalixhq', 'milalixhq', 1, 0)", ("@p", Password));
        try
        {
            using var admin = new Site();
            admin.SignIn("superadmin", "Admin@123");
            admin.Get("UserRights.aspx");
            // Using the combo's name as eventTarget mimics a selection change, so the next
            // response shows user 940's grid.
            admin.PostBack("UserRights.aspx", new Dictionary<string, string> { ["cmbUser"] = "940" }, eventTarget: admin.Name("cmbUser"));
            admin.PostBack("UserRights.aspx", new Dictionary<string, string> { ["CmbBranchList"] = "2" }, eventTarget: admin.Name("CmbBranchList"));
            // Read after the branch postback, because the row ids come from the latest HTML.
            string row = PageRow(admin);
            // In a GridView the first data row is normally ctl02, after the header at ctl01.
            admin.PostBack("UserRights.aspx", new Dictionary<string, string>
            {
                [RowField(admin, row, "chkSelect")] = "on", [RowField(admin, row, "chkPageAccess")] = "on",
                [admin.Name("grdChkMultiBranch$ctl02$chkSelect")] = "on", [admin.Name("grdChkMultiBranch$ctl02$chkBranchPageAccess")] = "on",
            }, "btnSubmit");
            Assert.Contains("User Rights has been Generated", admin.Html);
            Assert.Equal("Y", Db.Scalar("SELECT Acess_Status FROM portaldb.pagedetails WHERE Userid=940 AND Pid=9 AND BranchId=2"));
            Assert.Equal("Y", Db.Scalar("SELECT Multi_Access FROM portaldb.subcompmaster WHERE userid=940 AND cd_Branchid=2"));

            using var user = new Site();
            user.SignIn("usrtest_multi", Password);
            user.Get("UserCreation.aspx");
            Assert.EndsWith("UserCreation.aspx", user.Url);
        }
        finally
        {
            Db.Execute("DELETE FROM portaldb.pagedetails WHERE Userid=940");
            Db.Execute("DELETE FROM portaldb.subcompmaster WHERE userid=940");
            Db.Execute("DELETE FROM portaldb.usermaster WHERE Userid=940");
        }
    }

    // On UserRights: picks the user, selects page 9 (UserCreation) with page access on (Y) or off (N), saves with the button.
    static void Grant(Site admin, string userId, string button, string access)
    {
        // A fresh GET starts the form from a clean page before the user is picked.
        admin.Get("UserRights.aspx");
        admin.PostBack("UserRights.aspx", new Dictionary<string, string> { ["cmbUser"] = userId }, eventTarget: admin.Name("cmbUser"));
        string row = PageRow(admin);
        var fields = new Dictionary<string, string> { [RowField(admin, row, "chkSelect")] = "on" };
        // An unchecked checkbox is not posted, so for N the access field is simply left out.
        if (access == "Y") fields[RowField(admin, row, "chkPageAccess")] = "on";
        admin.PostBack("UserRights.aspx", fields, button);
    }

    /// <summary>
    /// For markup such as grdUserRights_ctl05_lblPid"&gt;9&lt; this returns ctl05, and an empty
    /// string when page 9 is not in the grid.
    /// </summary>
    static string PageRow(Site site) => Regex.Match(site.Html, "grdUserRights_(ctl\\d+)_lblPid\">9<").Groups[1].Value;

    /// <summary>
    /// Returns the full name attribute, prefix included, ending in $grdUserRights$ctl05$chkSelect
    /// when row is ctl05 and id is chkSelect.
    /// </summary>
    static string RowField(Site site, string row, string id) =>
        Regex.Match(site.Html, "name=\"([^\"]*\\$grdUserRights\\$" + row + "\\$" + id + ")\"").Groups[1].Value;
}
