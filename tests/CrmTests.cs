/*
 * Drives the HQ branch's CRM and loyalty pages through the signed-in `Site` helper and checks the
 * pages' alerts and HTML along with the HQ database rows. `SelectRow` presses a grid row's Select
 * link by its visible text, and `Alert` gathers the page's `alert('...')` messages for assertions.
 * The tests cover member registration and update with encrypted names, points and cashback
 * adjustments shown across the history and report pages, campaign setup, points history, the plain
 * customer master, and a consumer report fed by an inserted outlet sale. Tests that write data
 * remove or restore it in `finally`, keyed on their own notes, PINs, names or IDs.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace MILALIX.Tests;

// CRM and loyalty. Seeded in milalixhq (the super admin's Branch_HQ): members Alice Tan (crm-1201, 91201201, 40 points)
// and Bob Lim (crm-1202, 91201202, 15 points), names encrypted with the branch AES key the backend API serves.
public class CrmTests
{

    // Presses the Select button of the grid row that shows `text` (its __doPostBack(grid, 'Select$n')).
    static void SelectRow(Site site, string page, string grid, string text)
    {
        // A row counts only if a cell holds exactly `text` (`>text<`), so a longer value that
        // merely contains it does not match.
        foreach (Match row in Regex.Matches(site.Html, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline))
            if (row.Value.Contains(">" + text + "<"))
            {
                // The grid name must end the control path in the `__doPostBack` call. A row of
                // another grid that shows the same text is passed over.
                var m = Regex.Match(row.Value, @"__doPostBack\(&#39;([^&]*\$" + grid + @")&#39;,&#39;(Select\$\d+)&#39;\)");
                // Posts the row's `Select$n` as the event argument with no button, targeting the
                // grid, then stops at the first matching row.
                if (m.Success) { site.PostBack(page, new Dictionary<string, string> { ["__EVENTARGUMENT"] = m.Groups[2].Value }, null, m.Groups[1].Value); return; }
            }
        throw new Xunit.Sdk.XunitException($"no row of {text} in {grid}");
    }

    /// <summary>
    /// Every alert message in the page, trimmed and joined with `|`. It is empty when there is
    /// none, so `Assert.Contains` on it fails with no alert present.
    /// </summary>
    static string Alert(string html) => Regex.Match(html, @"alert\('([^']*)'\)").Success
        ? string.Join("|", Regex.Matches(html, @"alert\('([^']*)'\)").Select(m => m.Groups[1].Value.Trim())) : "";

    /// <summary>
    /// An empty user name must be refused. A registered member must be stored with encrypted fields
    /// yet listed decrypted, must open with no point expiry date, and must keep an updated mobile
    /// number.
    /// </summary>
    [Fact]
    public void CrmCustomerMaster_RegistersMemberEncrypted_AndRefusesEmptyUserName()
    {
        using var module = new Module("CRMCUSTOMERMASTER");
        using var site = Site.SignedIn();
        try
        {
            site.Get("CRMCustomerMaster.aspx");
            Assert.Contains("Alice Tan", site.Html);
            site.PostBack("CRMCustomerMaster.aspx", new Dictionary<string, string> { ["txtUserName"] = "", ["txtPassword"] = "x" }, "btnSave");
            Assert.Contains("Please enter valid UserName", Alert(site.Html));

            site.Get("CRMCustomerMaster.aspx");
            site.PostBack("CRMCustomerMaster.aspx", new Dictionary<string, string> {
                ["txtUserName"] = "91209901", ["txtPassword"] = "pw9901", ["txtPIN"] = "990199", ["txtCustomerName"] = "Carol Ng",
                ["txtMobileNo"] = "91209901", ["txtDOB"] = "1991-01-01", ["cmbMembershipType"] = "702" }, "btnSave");
            Assert.Contains("Customer Registration completed", Alert(site.Html));
            // The PIN is matched as written, while the user name and customer name must differ
            // from what was typed. That is how the query shows those fields are stored encrypted.
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM milalixhq.icustomers c JOIN milalixhq.icustomerspin p ON p.CID=c.CID WHERE p.PIN='990199' AND c.UserName <> '91209901' AND c.CustomerName <> 'Carol Ng' AND c.MembershipType='702'")));
            site.Get("CRMCustomerMaster.aspx");
            Assert.Contains("Carol Ng", site.Html);
            // a member whose points have no expiry date still opens
            Db.Execute("UPDATE milalixhq.icurrentpoints SET PointExpiryOn=NULL WHERE CID IN (SELECT CID FROM milalixhq.icustomerspin WHERE PIN='990199')");
            SelectRow(site, "CRMCustomerMaster.aspx", "grdMember", "Carol Ng");
            Assert.Contains("value=\"Carol Ng\"", site.Html);
            // Only the `txtMobileNo` input tag is searched, because the same number was also
            // entered as the user name.
            Assert.Contains("value=\"91209901\"", Regex.Match(site.Html, "<input[^>]*txtMobileNo[^>]*>").Value);
            site.PostBack("CRMCustomerMaster.aspx", new Dictionary<string, string> { ["txtMobileNo"] = "91209902", ["txtPassword"] = "pw9901", ["txtPIN"] = "990199" }, "btnUpdate");
            Assert.Contains("Member details Updated Successfully", Alert(site.Html));
            site.Get("CRMCustomerMaster.aspx");
            SelectRow(site, "CRMCustomerMaster.aspx", "grdMember", "Carol Ng");
            Assert.Contains("value=\"91209902\"", Regex.Match(site.Html, "<input[^>]*txtMobileNo[^>]*>").Value);
        }
        finally
        {
            // The pin rows go last: the other two deletes find their CIDs through them.
            Db.Execute("DELETE FROM milalixhq.icustomers WHERE CID IN (SELECT CID FROM milalixhq.icustomerspin WHERE PIN='990199')");
            Db.Execute("DELETE FROM milalixhq.icurrentpoints WHERE CID IN (SELECT CID FROM milalixhq.icustomerspin WHERE PIN='990199')");
            Db.Execute("DELETE FROM milalixhq.icustomerspin WHERE PIN='990199'");
        }
    }

    /// <summary>
    /// A points adjustment on a seeded member must raise the balance, then appear under that member
    /// in the member history and in the campaign report. A single-branch user then posts a cashback
    /// adjustment that is recorded on its branch.
    /// </summary>
    [Fact]
    public void CampaignAdjustment_Points_ShowInMemberHistoryAndCampaignReport()
    {
        using var m1 = new Module("CAMPAIGNADJUSTMENT");
        using var m2 = new Module("MEMBERHISTORY");
        using var m3 = new Module("CAMPAIGNREPORT");
        using var site = Site.SignedIn();
        try
        {
            site.Get("CampaignAdjustment.aspx");
            site.PostBack("CampaignAdjustment.aspx", new Dictionary<string, string> { ["txtMobSearch"] = "91201202" }, "btnMemSearch");
            SelectRow(site, "CampaignAdjustment.aspx", "grdMember", "91201202");
            Assert.Contains("value=\"Bob Lim\"", site.Html);
            site.PostBack("CampaignAdjustment.aspx", new Dictionary<string, string> { ["txtAdjustValue"] = "10", ["txtNotes"] = "crm-test", ["txtCreatedBy"] = "superadmin" }, "btnSave");
            Assert.Contains("Points Adjustment added Successfully", Alert(site.Html));
            // The generated reference is kept so the history and report pages can be checked for
            // this exact adjustment.
            string reference = (string)Db.Scalar("SELECT ReferenceNo FROM milalixhq.icompaignadjustment WHERE Notes='crm-test'");
            // The member's seeded 15 points plus the adjustment of 10 gives 25.
            Assert.Equal(25.0, Convert.ToDouble(Db.Scalar("SELECT CurrentPoint FROM milalixhq.icurrentpoints WHERE CID='crm-1202'")));

            site.Get("MemberHistory.aspx");
            site.PostBack("MemberHistory.aspx", new Dictionary<string, string> { ["txtMobileNo1"] = "91201202" }, "btnSearch1");
            SelectRow(site, "MemberHistory.aspx", "grdMember1", "91201202");
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            site.PostBack("MemberHistory.aspx", new Dictionary<string, string> { ["cmbCampaignType"] = "Points", ["txtStartDt"] = today, ["txtEndDt"] = today }, "btnSearchMemberHistory");
            Assert.Contains(reference, site.Html);
            // The seeded cashback transaction must not show when the history is filtered to
            // Points.
            Assert.DoesNotContain("OL1-T1202", site.Html);

            site.Get("CampaignReport.aspx");
            Assert.Matches(reference + "</td><td>91201202</td><td>Bob Lim</td>", site.Html);
            // The report row reads 15 before, 10 adjusted and 25 after, followed by the note.
            Assert.Contains("<td>15</td><td>10</td><td>25</td><td>crm-test</td>", site.Html);

            // CashBack: the seeded earn of 5.00 with nothing redeemed; names decrypted, as chosen and by dates.
            site.PostBack("CampaignReport.aspx", new Dictionary<string, string> { ["cmbCampaignType"] = "CashBack" }, null, site.Name("cmbCampaignType"));
            Assert.Contains("<td>OL1-T1202</td><td>91201202</td><td>Bob Lim</td>", site.Html);
            Assert.Matches("Earned <span[^>]*>5.00</span> / Redeemed <span[^>]*>0.00</span>", site.Html);
            site.PostBack("CampaignReport.aspx", new Dictionary<string, string> { ["txtStartDt"] = "2026-11-01", ["txtEndDt"] = "2026-11-30" }, "btnGetReports");
            Assert.Contains("<td>OL1-T1202</td><td>91201202</td><td>Bob Lim</td>", site.Html);

            // a single-branch user of HQ, whose page shows no branch list, adjusts cashback and points on its branch
            Db.Execute("UPDATE milalixhq.weborderinginisetting SET IniValue='1' WHERE ID=46");
            using var single = new SingleBranchUser(1, "milalixhq", 51);
            using var user = Site.SignedIn(SingleBranchUser.Name);
            user.Get("CampaignAdjustment.aspx");
            user.PostBack("CampaignAdjustment.aspx", new Dictionary<string, string> { ["txtMobSearch"] = "91201202" }, "btnMemSearch");
            SelectRow(user, "CampaignAdjustment.aspx", "grdMember", "91201202");
            user.PostBack("CampaignAdjustment.aspx", new Dictionary<string, string> { ["txtAdjustValue"] = "2", ["txtNotes"] = "crm-single", ["txtCreatedBy"] = "single" }, "btnSave");
            // The same save button that added points for the superadmin reports a cashback
            // adjustment for this user.
            Assert.Contains("Cashback Adjustment added Successfully", Alert(user.Html));
            Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT BranchID FROM milalixhq.icashbacktrans WHERE Notes='crm-single'")));
            // `GROUP_CONCAT` of two equal names shows that this one save wrote two adjustment
            // rows, each with the same branch.
            Assert.Equal("MILALIX HQ|MILALIX HQ", Db.Scalar("SELECT GROUP_CONCAT(Branch SEPARATOR '|') FROM milalixhq.icompaignadjustment WHERE Notes='crm-single'"));
        }
        finally
        {
            Db.Execute("UPDATE milalixhq.weborderinginisetting SET IniValue='0' WHERE ID=46");
            Db.Execute("DELETE FROM milalixhq.icashbacktrans WHERE Notes='crm-single'");
            // The points detail rows go before the adjustment rows, since they are found through
            // those rows' references.
            Db.Execute("DELETE FROM milalixhq.iloyaltypointsdetails WHERE TransID IN (SELECT ReferenceNo FROM milalixhq.icompaignadjustment WHERE Notes='crm-single')");
            Db.Execute("DELETE FROM milalixhq.icompaignadjustment WHERE Notes='crm-single'");
            Db.Execute("DELETE FROM milalixhq.iloyaltypointsdetails WHERE TransID IN (SELECT ReferenceNo FROM milalixhq.icompaignadjustment WHERE Notes='crm-test')");
            Db.Execute("DELETE FROM milalixhq.icompaignadjustment WHERE Notes='crm-test'");
            // Puts the member's balance back to its seeded 15 points and restores the expiry.
            Db.Execute("UPDATE milalixhq.icurrentpoints SET CurrentPoint=15, PointExpiryOn='2027-11-02' WHERE CID='crm-1202'");
        }
    }

    /// <summary>
    /// A point-expiry period and a loyalty scheme are saved, then a membership is created that
    /// links to both by the option values the page lists.
    /// </summary>
    [Fact]
    public void CrmMembershipCampaign_AddsExpiryLoyaltySchemeAndLinkedMembership()
    {
        using var module = new Module("CRMMEMBERSHIPCAMPAIGN");
        using var site = Site.SignedIn();
        try
        {
            site.Get("CRMMembershipcampaign.aspx");
            site.PostBack("CRMMembershipcampaign.aspx", new Dictionary<string, string> { ["txtRPointExpiryMonth"] = "9" }, "btnSavePointExpiry");
            Assert.Contains("Point-Expiry Months added  Successfully", Alert(site.Html));
            site.Get("CRMMembershipcampaign.aspx");
            site.PostBack("CRMMembershipcampaign.aspx", new Dictionary<string, string> {
                ["txtLPName"] = "Crm test points", ["txtLpRate"] = "2", ["txtRDRate"] = "0.01", ["txtCheckPoints"] = "50", ["txtLPNotes"] = "" }, "btnLPSave");
            Assert.Contains("LoyaltyPoints Compaign added  Successfully", Alert(site.Html));

            site.Get("CRMMembershipcampaign.aspx");
            // The option values are read from a fresh page, so the IDs just created are used
            // rather than guessed.
            string lpid = Regex.Match(site.Html, "<option value=\"([^\"]*)\">Crm test points<").Groups[1].Value;
            string peid = Regex.Match(site.Html, "<option value=\"(\\d+)\">9<").Groups[1].Value;
            site.PostBack("CRMMembershipcampaign.aspx", new Dictionary<string, string> {
                ["txtMembershipName"] = "Crm test tier", ["txtCashbackRate"] = "3", ["cmbLPLink"] = lpid, ["cmbPointInMonths"] = peid, ["txtNotes"] = "" }, "btnCBSave");
            Assert.Contains("Membership Compaign added  Successfully", Alert(site.Html));
            // The joins prove the membership points at the scheme with rate 2 and at the 9-month
            // expiry row.
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM milalixhq.imembership m JOIN milalixhq.iloyaltypoints l ON l.LPid=m.LpID JOIN milalixhq.ipointexpirymonths p ON p.PeId=m.PeID WHERE m.MembershipName='Crm test tier' AND l.LPRate=2 AND p.PeMonths=9")));
        }
        finally
        {
            // The membership goes first because it refers to the scheme and the expiry row by
            // their IDs.
            Db.Execute("DELETE FROM milalixhq.imembership WHERE MembershipName='Crm test tier'");
            Db.Execute("DELETE FROM milalixhq.iloyaltypoints WHERE LPName='Crm test points'");
            // Removes every expiry row of 9 months, not only the one this test added.
            Db.Execute("DELETE FROM milalixhq.ipointexpirymonths WHERE PeMonths=9");
        }
    }

    [Fact]
    public void PointsHistory_ShowsCustomerPointMovements()
    {
        // No `try` follows: this test reads seeded data and writes nothing.
        using var module = new Module("RETAILPAYMENT"); // the licence flag the page's code reads
        using var site = Site.SignedIn();
        site.Get("PointsHistory.aspx");
        site.PostBack("PointsHistory.aspx", new Dictionary<string, string> { ["txtCutomerNumber"] = "120101" }, "btnSearch");
        Assert.Contains("Alice Tan", site.Html);
        // Only transactions inside the date range are listed, so one seeded reference shows and
        // the next does not.
        site.PostBack("PointsHistory.aspx", new Dictionary<string, string> { ["txtStartDt"] = "2026-11-01", ["txtEndDt"] = "2026-11-15" }, "BtnGenerate");
        Assert.Contains("OL1-1202", site.Html);
        Assert.DoesNotContain("OL1-1203", site.Html);
        Assert.Matches("Earned <span[^>]*>42.00</span>", site.Html);
        // Opening is what stood before the From date (nothing before 3 Nov; 30 before 5 Nov), closing adds the range.
        Assert.Contains("Alice Tan</td><td>0.00</td><td>42.00</td><td>0.00</td><td>0.00</td><td>42.00</td>", site.Html);
        site.PostBack("PointsHistory.aspx", new Dictionary<string, string> { ["txtStartDt"] = "2026-11-05", ["txtEndDt"] = "2026-11-30" }, "BtnGenerate");
        // Closing is opening plus earned less the third column: 30 + 12 − 10 = 32, and for the
        // first range 0 + 42 − 0 = 42.
        Assert.Contains("Alice Tan</td><td>30.00</td><td>12.00</td><td>10.00</td><td>0.00</td><td>32.00</td>", site.Html);
        // every customer, from today: no points today, the report still opens
        using var all = Site.SignedIn();
        all.Get("PointsHistory.aspx");
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        all.PostBack("PointsHistory.aspx", new Dictionary<string, string> { ["txtStartDt"] = today, ["txtEndDt"] = today }, "BtnGenerate");
        // With no points on that day, the test checks only that the results section renders.
        Assert.Contains("Search Result -  Points History", all.Html);
    }

    /// <summary>
    /// Searching without choosing a search field must raise an alert. An added customer must then
    /// be stored with an ID of `CUS` followed by five digits.
    /// </summary>
    [Fact]
    public void CustomerMaster_AddsCustomer_AndAsksForSearchSelection()
    {
        using var module = new Module("CUSTOMERMASTER");
        using var site = Site.SignedIn();
        try
        {
            site.Get("CustomerMaster.aspx");
            site.PostBack("CustomerMaster.aspx", new Dictionary<string, string> { ["txtSearchVal"] = "Alice" }, "btnSearchbyVal");
            Assert.Contains("You Must Select Search By Selection !", Alert(site.Html));
            site.PostBack("CustomerMaster.aspx", new Dictionary<string, string> {
                ["txtCustNo"] = "120199", ["txtCustomerName"] = "Dan Koh", ["txtBirthDate"] = "1985-02-03", ["txtMobileNo"] = "91201299", ["txtEmail"] = "dan@example.com" }, "btnSave");
            Assert.Contains("Customer Added Successfully", Alert(site.Html));
            // The ID is generated by the page, so only its shape is checked.
            Assert.Matches("^CUS\\d{5}$", (string)Db.Scalar("SELECT ID FROM milalixhq.customers WHERE CustomerNumber='120199' AND CustomerName='Dan Koh' AND Mobile='91201299'"));
        }
        finally
        {
            Db.Execute("DELETE FROM milalixhq.customers WHERE CustomerNumber='120199'");
        }
    }

    /// <summary>
    /// Inserts one member sale into the outlet's transactions, then checks the memberwise report
    /// row and the JSON that the page's chart web method returns for it.
    /// </summary>
    [Fact]
    public void ConsumerBehaviourAnalysis_MemberwiseReportAndChartData()
    {
        using var module = new Module("CONSUMERBEHAVIOURANALYSIS");
        using var site = Site.SignedIn();
        try
        {
            // A member's sale at OUTLET 1 (the super admin's branch): 5 x Crm test item at 1.50.
            Db.Execute("INSERT INTO milalixoutlet1.trans (TransID, TransNo, BusinessDate, TransDate, TransStatus, CustomerNumber, Total) VALUES (912001, 'CRM912001', '2026-10-05', '2026-10-05 12:00:00', 2, 'CRM-T1', 7.50)");
            Db.Execute("INSERT INTO milalixoutlet1.transdetail (TransID, Barcode, Name, InventoryDesc, CategoryNumber, Qty, Price, Amount, ItemStatus) VALUES (912001, 'CRMT1', 'Crm test item', 'Crm test item', 1, 5, 1.50, 7.50, 0)");
            site.Get("ConsumerBehaviourAnalysis.aspx");
            // Choosing Memberwise posts back from the dropdown so the matching filters appear
            // before the report is generated.
            site.PostBack("ConsumerBehaviourAnalysis.aspx", new Dictionary<string, string> { ["CmbSelect"] = "Memberwise" }, null, site.Name("CmbSelect"));
            site.PostBack("ConsumerBehaviourAnalysis.aspx", new Dictionary<string, string> { ["txtFromDt"] = "2026-10-05", ["txtToDt"] = "2026-10-05", ["cmbSelectby"] = "AInventory" }, "btnGenerate");
            // The quantity 5 is shown with three decimals as `5.000`.
            Assert.Matches("<td>CRM-T1</td><td>5.000</td>", site.Html);
            Assert.Contains("CRM912001", site.Html);
            var chart = site.WebMethod("ConsumerBehaviourAnalysis.aspx", "Web_Customerwise_Amount", new { }).GetString();
            // The chart data shows the 7.50 total as the whole number 8.
            Assert.Contains("{\"CustomerNumber\":\"CRM-T1\",\"Amount\":8}", chart);
        }
        finally
        {
            // The detail row is deleted before its transaction, by the same fixed ID.
            Db.Execute("DELETE FROM milalixoutlet1.transdetail WHERE TransID=912001");
            Db.Execute("DELETE FROM milalixoutlet1.trans WHERE TransID=912001");
        }
    }
}
