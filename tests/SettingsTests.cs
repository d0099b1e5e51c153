/*
 * Exercises the web ordering, kiosk and outlet settings pages through a signed-in Site: posting
 * forms and grid rows, calling page methods that pass JSON through to a backend API, and uploading
 * files to a local file service. Results are checked three ways: in the page's alert texts, in the
 * outlet's tables through Db, and in the JSON the methods return. Nearly every test changes seeded
 * rows, so it saves what it needs first and puts the seed back in a finally block, keeping later
 * tests on the same data. The Row helper finds grid row ids and Upload posts the files.
 */
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace MILALIX.Tests;

// Web ordering, kiosk and outlet settings pages, as superadmin on the outlet (milalixoutlet1).
public class SettingsTests
{
    /// <summary>
    /// The outlet's schema name. It is used both in SQL and as the branch alias or database name
    /// sent to the pages and the file service.
    /// </summary>
    const string Outlet = "milalixoutlet1";

    /// <summary>
    /// Signs in and opens the page in one step. Each test then works on the returned Site.
    /// </summary>
    static Site SignedIn(string page) => Site.SignedIn().Open(page);

    // The texts of the page's alert('...') scripts.
    static List<string> Alerts(string html) =>
        Regex.Matches(html, @"alert\(\s*'([^']*)'\s*\)").Select(m => m.Groups[1].Value.Trim()).ToList();

    // A page method's "d" that holds the backend API's JSON answer as text.
    static JsonElement Api(Site site, string page, string method, object args) =>
        JsonDocument.Parse(site.WebMethod(page, method, args).GetString()).RootElement;

    /// <summary>
    /// The page is allowed only while the RETAILPAYMENT module is held. The second half signs in
    /// fresh after that module is disposed and expects the page to be refused.
    /// </summary>
    [Fact]
    public void TakeAwaySettingOpensOnTheUsersBranchOnlyWithItsPlanFlag()
    {
        // The block makes the module and the first Site end before the check that has no module.
        using (new Module("RETAILPAYMENT"))
        {
            using var site = SignedIn("TakeAwaySetting.aspx");
            Assert.Matches("<option selected=\"selected\" value=\"2\">MILALIX OUTLET 1</option>", site.Html);
        }
        // A new Site is used so nothing from the first session carries over into the denied case.
        using var denied = new Site();
        denied.SignIn("superadmin", "Admin@123");
        denied.Get("TakeAwaySetting.aspx");
        Assert.EndsWith("DeniedPage.aspx", denied.Url);
    }

    [Fact]
    public void OperatingHoursSavesTheTickedDays()
    {
        using var module = new Module("OPERATINGHOURS");
        try
        {
            using var site = SignedIn("OperatingHours.aspx");
            Assert.Contains("Wednesday", site.Html);
            // Only the ticked rows are saved. Row ctl02 gets a new start and row ctl03 a new end,
            // which the asserts map to ids 1 and 2.
            site.PostBack("OperatingHours.aspx", new Dictionary<string, string>
            {
                ["grdOperatingHours$ctl02$chkSelect"] = "on", ["grdOperatingHours$ctl02$txtT1_StTm"] = "07:30",
                ["grdOperatingHours$ctl03$chkSelect"] = "on", ["grdOperatingHours$ctl03$txtT1_EndTm"] = "20:15",
            }, "btnSave");
            // Alerts lets the test match the whole message text, not just some substring of the
            // page.
            Assert.Contains("Operating Hours Updated Succeessfully.", Alerts(site.Html));
            Assert.Equal("07:30", Db.Scalar("SELECT TIME_FORMAT(StartTm, '%H:%i') FROM milalixoutlet1.operatinghours WHERE id=1"));
            Assert.Equal("20:15", Db.Scalar("SELECT TIME_FORMAT(EndTm, '%H:%i') FROM milalixoutlet1.operatinghours WHERE id=2"));
            // Id 3 was not ticked, so its seeded end of 21:00 must be unchanged.
            Assert.Equal("21:00", Db.Scalar("SELECT TIME_FORMAT(EndTm, '%H:%i') FROM milalixoutlet1.operatinghours WHERE id=3"));
        }
        finally
        {
            // Both changed rows are restored to the seeded 08:00 to 21:00 on a fixed day. Only the
            // time part is compared above.
            Db.Execute("UPDATE milalixoutlet1.operatinghours SET StartTm='2026-12-01 08:00:00', EndTm='2026-12-01 21:00:00' WHERE id IN (1,2)");
        }
    }

    [Fact]
    public void PriceCaptionSettingAddsACaptionSetAndEditsIt()
    {
        using var module = new Module("PRICECAPTIONSETTING");
        try
        {
            using var site = SignedIn("PriceCaptionSetting.aspx");
            // An empty name must be refused before anything is written.
            site.PostBack("PriceCaptionSetting.aspx", new Dictionary<string, string> { ["txtPriceCaptionName"] = "" }, "btnSavePriceCaption");
            Assert.Contains("Please add Caption name.", Alerts(site.Html));
            site.PostBack("PriceCaptionSetting.aspx", new Dictionary<string, string>
                { ["txtPriceCaptionName"] = "Test desserts", ["txtPrice1Caption1"] = "Small", ["txtPrice1Caption2"] = "Big" }, "btnSavePriceCaption");
            Assert.Contains("Price Caption Successfully Added.", Alerts(site.Html));
            string id = Convert.ToString(Db.Scalar("SELECT ID FROM milalixoutlet1.webpricecaption WHERE PriceCaptionName='Test desserts'"));
            // The set always has four detail rows ordered by PriceID. The captions left blank come
            // back as empty strings, so two captions give "Small,Big,,".
            Assert.Equal("Small,Big,,", Db.Scalar("SELECT GROUP_CONCAT(PriceCaption ORDER BY PriceID) FROM milalixoutlet1.webpricecaptiondetail WHERE PriceCaptionID=@id", ("@id", id)));

            // Edit: the caption's row of the grid fills the form, the save changes it
            int last = Regex.Matches(site.Html, "grdPriceCaption_ctl\\d+_lblPriceCaptionID").Count - 1;
            // Each grid row has one caption-id label, so the label count minus one is the
            // zero-based index of the last row, the set just added. Select$ with that index fills
            // the form with it.
            site.PostBack("PriceCaptionSetting.aspx", new Dictionary<string, string> { ["__EVENTARGUMENT"] = "Select$" + last }, eventTarget: "ctl00$ContentPlaceHolder1$grdPriceCaption");
            Assert.Matches("value=\"Test desserts\"", site.Html);
            // Only the third caption is posted. The edit keeps the set's id, so it now reads
            // "Small,Big,Family,".
            site.PostBack("PriceCaptionSetting.aspx", new Dictionary<string, string> { ["txtPrice1Caption3"] = "Family" }, "btnSavePriceCaption");
            Assert.Contains("Price Caption Successfully Update.", Alerts(site.Html));
            Assert.Equal("Small,Big,Family,", Db.Scalar("SELECT GROUP_CONCAT(PriceCaption ORDER BY PriceID) FROM milalixoutlet1.webpricecaptiondetail WHERE PriceCaptionID=@id", ("@id", id)));
            // a new name saved after the edit is a new caption set; the edited one stays
            site.PostBack("PriceCaptionSetting.aspx", new Dictionary<string, string> { ["txtPriceCaptionName"] = "Test drinks", ["txtPrice1Caption1"] = "Cup" }, "btnSavePriceCaption");
            // Saving a new name while a set is loaded adds a second set and leaves the loaded one
            // with its old name.
            Assert.Equal("Test desserts", Db.Scalar("SELECT PriceCaptionName FROM milalixoutlet1.webpricecaption WHERE ID=@id", ("@id", id)));
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.webpricecaption WHERE PriceCaptionName='Test drinks'"));
        }
        finally
        {
            // Detail rows are deleted first because they are found through the caption names. Once
            // the header rows are gone, their ids could no longer be looked up.
            Db.Execute("DELETE FROM milalixoutlet1.webpricecaptiondetail WHERE PriceCaptionID IN (SELECT ID FROM milalixoutlet1.webpricecaption WHERE PriceCaptionName IN ('Test desserts','Test drinks'))");
            Db.Execute("DELETE FROM milalixoutlet1.webpricecaption WHERE PriceCaptionName IN ('Test desserts','Test drinks')");
        }
    }

    [Fact]
    public void PDPAContentsAreSavedToTheBranchThroughTheBackendApi()
    {
        using var module = new Module("PDPACONTEND");
        // The seeded text is read first so finally can write it back whether or not the test
        // passes.
        object before = Db.Scalar("SELECT PDPAContent FROM milalixoutlet1.pdpacontent WHERE ID=1");
        try
        {
            using var site = SignedIn("PDPAContends.aspx");
            Assert.Contains("getdb()", site.Html);
            // The posted text carries backslash-escaped quotes. Both the stored row and GetPDPA's
            // answer must hold plain quotes.
            Api(site, "PDPAContends.aspx", "putPDPAConsent", new { data = "We keep your \\\"mobile\\\" for orders." });
            Assert.Equal("We keep your \"mobile\" for orders.", Db.Scalar("SELECT PDPAContent FROM milalixoutlet1.pdpacontent WHERE ID=1"));
            Assert.Equal("We keep your \"mobile\" for orders.", Api(site, "PDPAContends.aspx", "GetPDPA", new { })[0].GetProperty("pdpacontent").GetString());
        }
        finally
        {
            // The saved value is passed as a parameter, so quotes in it need no escaping in the
            // SQL.
            Db.Execute("UPDATE milalixoutlet1.pdpacontent SET PDPAContent=@c WHERE ID=1", ("@c", before));
        }
    }

    [Fact]
    public void KioskBannersAreAddedChangedListedAndDeleted()
    {
        using var module = new Module("KIOSKBANNER");
        try
        {
            using var site = SignedIn("KioskBanner.aspx");
            Assert.Contains(">milalixoutlet1</span>", site.Html);
            // The first banner gets a time window and the second does not. Both names start with
            // "Test " so cleanup can find them.
            var first = Api(site, "KioskBanner.aspx", "POST_BannerImage", new { jsondata = "{\"bannername\":\"Test lunch\",\"imagepath\":\"fentevan-aws-s3/uat/sg/1/milalixoutlet1/KIOSKBANNER/lunch.png\",\"seqno\":3,\"starttime\":\"11:00\",\"endtime\":\"14:00\"}" });
            var second = Api(site, "KioskBanner.aspx", "POST_BannerImage", new { jsondata = "{\"bannername\":\"Test dinner\",\"imagepath\":\"fentevan-aws-s3/uat/sg/1/milalixoutlet1/KIOSKBANNER/dinner.png\",\"seqno\":4}" });
            int id = first.GetProperty("id").GetInt32();
            // PUT sends only the id, the database name and the fields to change: the end time, and
            // active set to 0.
            Api(site, "KioskBanner.aspx", "PUT_BannerImage", new { jsondata = "{\"id\":" + id + ",\"DbName\":\"" + Outlet + "\",\"endtime\":\"15:30\",\"active\":0}" });
            var all = Api(site, "KioskBanner.aspx", "GET_AllBannerImage", new { }).EnumerateArray().ToList();
            var changed = all.Single(b => b.GetProperty("id").GetInt32() == id);
            Assert.Equal("15:30", changed.GetProperty("endtime").GetString());
            Assert.Equal(0, changed.GetProperty("active").GetInt32());
            Assert.Contains(all, b => b.GetProperty("bannername").GetString() == "Test dinner");
            Api(site, "KioskBanner.aspx", "DELETE_BannerImage", new { id = second.GetProperty("id").GetInt32() });
            // After the second banner is deleted, only the first, changed one is left among the
            // test banners.
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.kioskbannerimage WHERE BannerName LIKE 'Test %'"));
        }
        finally
        {
            // Removes any test banner left over, including both if the test stopped early.
            Db.Execute("DELETE FROM milalixoutlet1.kioskbannerimage WHERE BannerName LIKE 'Test %'");
        }
    }

    [Fact]
    public void KioskLandingImagesAreAddedChangedAndDeleted()
    {
        using var module = new Module("KIOSKLANDINGPAGE");
        try
        {
            using var site = SignedIn("KioskLandingpage.aspx");
            var added = Api(site, "KioskLandingpage.aspx", "POST_LandingImage", new { jsondata = "{\"imagename\":\"Test hello\",\"imagepath\":\"fentevan-aws-s3/uat/sg/1/milalixoutlet1/KIOSKLANDING/hello.png\",\"seqno\":5}" });
            int id = added.GetProperty("id").GetInt32();
            // Only the sequence number is sent, so the change affects that single field.
            Api(site, "KioskLandingpage.aspx", "PUT_LandingImage", new { jsondata = "{\"id\":" + id + ",\"seqno\":9}" });
            var all = Api(site, "KioskLandingpage.aspx", "GET_AllLandingImage", new { }).EnumerateArray().ToList();
            // The list must hold the added image together with the seeded ones, not the added
            // image alone.
            Assert.True(all.Count >= 3);
            Assert.Equal(9, all.Single(m => m.GetProperty("id").GetInt32() == id).GetProperty("seqno").GetInt32());
            Api(site, "KioskLandingpage.aspx", "DELETE_LandingImage", new { id });
            // Deleting is checked straight against the table by the id the API returned.
            Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.kiosklandingimage WHERE ID=@id", ("@id", id)));
        }
        finally
        {
            Db.Execute("DELETE FROM milalixoutlet1.kiosklandingimage WHERE ImageName LIKE 'Test %'");
        }
    }

    [Fact]
    public void BannerScheduleShowsWhenEachBannerOfTheBranchShows()
    {
        using var module = new Module("BANNERTIMESCHEDULE");
        using var site = SignedIn("BannerSchedule.aspx");
        // The page fills its table from this method while it loads, so the method is then called
        // directly to check the data.
        Assert.Contains("generaterow(getAdvertisementSchedule());", site.Html);
        var banners = Api(site, "BannerSchedule.aspx", "getAdvertisementSchedule", new { }).EnumerateArray().ToList();
        // Single also fails if the seed held two banners with this name.
        var breakfast = banners.Single(b => b.GetProperty("bannername").GetString() == "Breakfast set");
        Assert.Equal("07:00", breakfast.GetProperty("starttime").GetString());
        Assert.Equal("11:00", breakfast.GetProperty("endtime").GetString());
        Assert.Contains(banners, b => b.GetProperty("bannername").GetString() == "Teh Tarik promo");
    }

    [Fact]
    public void WebStockSettingPresetsEveryItemAndItsProcedureResetsTheWebStock()
    {
        using var module = new Module("WEBSTOCKPRESET");
        try
        {
            using var site = SignedIn("WebStockSetting.aspx");
            Assert.Contains("B1002", site.Html);
            // choosing the branch again presets an item that has no preset yet
            Db.Execute("DELETE FROM milalixoutlet1.webstockpreset WHERE Inventoryid=2002");
            // Re-posting the same branch would raise no change, so the placeholder is chosen first
            // and then branch 2. Selecting the branch creates presets for items that have none.
            foreach (string branch in new[] { "Select Branch", "2" })
                site.PostBack("WebStockSetting.aspx", new Dictionary<string, string> { ["cmbBranches"] = branch }, null, site.Name("cmbBranches"));
            // Exactly one preset must exist, so the reselection did not add a duplicate.
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.webstockpreset WHERE Inventoryid=2002"));
            site.PostBack("WebStockSetting.aspx", new Dictionary<string, string> { ["txtWebpresetvalue"] = "25", ["txtWebPresetTime"] = "18:30" }, "btnUpdate");
            Assert.Contains("WebStock Preset value Updated.", Alerts(site.Html));
            // The update applies to every preset: no row may keep another value or time.
            Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.webstockpreset WHERE PreSetValue<>25 OR TIME(PresetTime)<>'18:30:00'"));
            // Saving also schedules a database event named RunWebStockUpdate in the outlet's
            // schema.
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM information_schema.EVENTS WHERE EVENT_SCHEMA='milalixoutlet1' AND EVENT_NAME='RunWebStockUpdate'"));
            // The procedure is called directly, without waiting for the event, and must copy the
            // preset value into each item's web stock.
            Db.Execute("CALL milalixoutlet1.UpdateWebStockFromPreset()");
            Assert.Equal(25m, Db.Scalar("SELECT webstockcount FROM milalixoutlet1.inventory WHERE InventoryID=1001"));
            Assert.Equal(25m, Db.Scalar("SELECT webstockcount FROM milalixoutlet1.inventory WHERE InventoryID=2002"));
        }
        finally
        {
            // Re-adds item 2002's preset only if it is missing, so running this after a passed
            // test makes no duplicate.
            Db.Execute("INSERT INTO milalixoutlet1.webstockpreset (Inventoryid, Barcode, PreSetValue, PresetTime, TriggerDate) SELECT 2002, 'B2002', 50, '2026-12-01 06:00:00', NOW() FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM milalixoutlet1.webstockpreset WHERE Inventoryid=2002)");
            Db.Execute("UPDATE milalixoutlet1.webstockpreset SET PreSetValue=50, PresetTime='2026-12-01 06:00:00'");
            Db.Execute("UPDATE milalixoutlet1.inventory SET webstockcount=50");
            // Drops the event so no scheduled run changes the web stock of later tests.
            Db.Execute("DROP EVENT IF EXISTS milalixoutlet1.RunWebStockUpdate");
        }
    }

    [Fact]
    public void PriceSwitchAddsAnItemToAGroupAndSavesTheTickedRows()
    {
        using var module = new Module("PRICESWITCH");
        try
        {
            using var site = SignedIn("PriceSwitch.aspx");
            Assert.Contains("Happy hour", site.Html);
            // One form is reused for both posts. It names item 2002, an evening window and Price3,
            // but no group yet.
            var form = new Dictionary<string, string> { ["txtPSInventoryid"] = "2002", ["txtPSBarcode"] = "B2002", ["ctl00$ContentPlaceHolder1$txtT1_StTm"] = "18:00", ["ctl00$ContentPlaceHolder1$txtT1_EndTm"] = "20:00", ["cmbPriceList"] = "Price3" };
            site.PostBack("PriceSwitch.aspx", form, "btnCreateSwitchPrice");
            // Without a group, the page refuses the switch.
            Assert.Contains("Either PriceGroupName or PriceList Invalid value", Alerts(site.Html));
            form["cmbPriceGroupName"] = "702";
            site.PostBack("PriceSwitch.aspx", form, "btnCreateSwitchPrice");
            Assert.Contains("Items Added to  Switch Price!.", Alerts(site.Html));
            Assert.Equal("Price3 18:00", Db.Scalar("SELECT CONCAT(SwitchPrice, ' ', TIME_FORMAT(Start_Tm, '%H:%i')) FROM milalixoutlet1.switchprice WHERE Inventoryid=2002 AND PSGID=702"));

            // The page is loaded again so the grid rows are fresh before ticking.
            site.Get("PriceSwitch.aspx");
            // Two ticked rows get the same new end time, and only ticked rows are saved.
            site.PostBack("PriceSwitch.aspx", new Dictionary<string, string>
            {
                ["grdPriceSwitch$ctl02$chkSelect"] = "on", ["grdPriceSwitch$ctl02$txtT1_EndTm"] = "17:45",
                ["grdPriceSwitch$ctl03$chkSelect"] = "on", ["grdPriceSwitch$ctl03$txtT1_EndTm"] = "17:45",
            }, "btnSave");
            Assert.Contains("PriceSwitch Updated", Alerts(site.Html));
            // Exactly two rows end at 17:45 afterwards, which shows unticked rows kept their own
            // end times.
            Assert.Equal(2L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.switchprice WHERE TIME_FORMAT(End_Tm, '%H:%i')='17:45'"));
        }
        finally
        {
            Db.Execute("DELETE FROM milalixoutlet1.switchprice WHERE Inventoryid=2002");
            // Restores the seeded windows: 15:00 to 17:00 for group 701 and 11:30 to 14:00 for
            // every other group.
            Db.Execute("UPDATE milalixoutlet1.switchprice SET End_Tm=IF(PSGID=701, '2026-12-01 17:00:00', '2026-12-01 14:00:00'), Start_Tm=IF(PSGID=701, '2026-12-01 15:00:00', '2026-12-01 11:30:00')");
        }
    }

    [Fact]
    public void IorderlaSettingGeneratesTheSellingHoursOfEveryItem()
    {
        using var module = new Module("IORDERLAPRODUCTTIMING");
        // Monday's first window in the base schedule is saved as "start|end" so finally can
        // restore it.
        object monday = Db.Scalar("SELECT CONCAT(T1_StTm, '|', T1_EndTm) FROM milalixoutlet1.baseschedule WHERE ID=1");
        // The whole timeschedule table is copied to a spare table first, since generating rewrites
        // the rows of every item.
        Db.Execute("DROP TABLE IF EXISTS milalixoutlet1.zz_settings_timeschedule; CREATE TABLE milalixoutlet1.zz_settings_timeschedule AS SELECT * FROM milalixoutlet1.timeschedule");
        try
        {
            using var site = SignedIn("Iorderlasetting.aspx");
            // Asking for not available with no row ticked must be refused.
            site.PostBack("Iorderlasetting.aspx", new Dictionary<string, string>(), "btnNotAvailable");
            Assert.Contains("Select Any Inventory Item !", Alerts(site.Html));
            // Row ctl02 is Monday. Ticking it with 07:00 to 21:30 and generating copies the week
            // to every inventory item.
            site.PostBack("Iorderlasetting.aspx", new Dictionary<string, string>
                { ["grdTiming$ctl02$chkSelect"] = "on", ["grdTiming$ctl02$txtT1_StTm"] = "07:00", ["grdTiming$ctl02$txtT1_EndTm"] = "21:30" }, "btnGenerateIorderlaTiming");
            Assert.Contains("Timing Generated  Successfully", Alerts(site.Html));
            long items = Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.inventory"));
            Assert.True(items >= 5);
            // Every item must get a Sunday row, counted as distinct ids so extra rows do not
            // inflate the count.
            Assert.Equal(items, Db.Scalar("SELECT COUNT(DISTINCT Inventoryid) FROM milalixoutlet1.timeschedule WHERE Days='Sunday'"));
            Assert.Equal(items, Db.Scalar("SELECT COUNT(DISTINCT Inventoryid) FROM milalixoutlet1.timeschedule WHERE Days='Monday' AND TIME_FORMAT(T1_StTm, '%H:%i')='07:00' AND TIME_FORMAT(T1_EndTm, '%H:%i')='21:30'"));
            // the empty second end (Monday) and the base's NULL times are copied to every item as no time (NULL)
            Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.timeschedule WHERE COALESCE(T2_StTm, T2_EndTm, T3_StTm, T3_EndTm) IS NOT NULL"));
        }
        finally
        {
            // The table is emptied and refilled from the copy, then the copy is dropped.
            Db.Execute("DELETE FROM milalixoutlet1.timeschedule; INSERT INTO milalixoutlet1.timeschedule SELECT * FROM milalixoutlet1.zz_settings_timeschedule; DROP TABLE milalixoutlet1.zz_settings_timeschedule");
            var times = Convert.ToString(monday).Split('|');
            // The base Monday row gets its saved times back, and its second end time is cleared as
            // it was.
            Db.Execute("UPDATE milalixoutlet1.baseschedule SET T1_StTm=@s, T1_EndTm=@e, T2_EndTm=NULL WHERE ID=1", ("@s", times[0]), ("@e", times[1]));
        }
    }

    [Fact]
    public void LayoutSettingUpdatesWebOrderingSettingsOfThePage()
    {
        using var module = new Module("LAYOUTSETTING");
        try
        {
            using var site = SignedIn("LayoutSetting.aspx");
            // The seed already has a menu, so creating one must be refused.
            site.PostBack("LayoutSetting.aspx", new Dictionary<string, string>(), "btnMenucreation");
            Assert.Contains("Already menu Created", Alerts(site.Html));

            site.Get("LayoutSetting.aspx");
            // The row id is looked up by the setting's name, so the test does not depend on the
            // order of the grid.
            string welcome = Row(site.Html, "grdIniIndex", "Welcome text");
            // The text box and the row's own update button are named with the row's ctl id, joined
            // with $.
            site.PostBack("LayoutSetting.aspx", new Dictionary<string, string> { [$"grdIniIndex${welcome}$txtIniValue"] = "Hello from the test" }, $"grdIniIndex${welcome}$btnUpdate");
            Assert.Contains("Index Page Layout Successfully Updated", Alerts(site.Html));
            Assert.Equal("Hello from the test", Db.Scalar("SELECT IniValue FROM milalixoutlet1.weborderinginisetting WHERE ID=17"));

            site.Get("LayoutSetting.aspx");
            string price = Row(site.Html, "grdIniSettings", "Show product price");
            site.PostBack("LayoutSetting.aspx", new Dictionary<string, string> { [$"grdIniSettings${price}$cmbShow"] = "Disable" }, $"grdIniSettings${price}$btnUpdate");
            Assert.Contains("Product Page Layout Successfully Updated", Alerts(site.Html));
            // Choosing Disable stores "0" in the setting's IniValue.
            Assert.Equal("0", Db.Scalar("SELECT IniValue FROM milalixoutlet1.weborderinginisetting WHERE ID=4"));
        }
        finally
        {
            Db.Execute("UPDATE milalixoutlet1.weborderinginisetting SET IniValue='Welcome to MILALIX' WHERE ID=17");
            Db.Execute("UPDATE milalixoutlet1.weborderinginisetting SET IniValue='1' WHERE ID=4");
        }
    }

    // The ctlNN of the grid row that shows the given setting name.
    static string Row(string html, string grid, string setting)
    {
        // Matches an element whose id starts with the grid name and a ctl id and whose text is
        // exactly the setting name. For example, grdIniIndex_ctl05_x">Welcome text< gives ctl05.
        var m = Regex.Match(html, grid + @"_(ctl\d+)_\w+"">" + Regex.Escape(setting) + "<");
        Assert.True(m.Success, setting + " not in " + grid);
        // The ctl id alone is returned. The caller builds the posted field names from it.
        return m.Groups[1].Value;
    }

    [Fact]
    public void BulkImagesFromTheFileServiceBecomeTheImagesOfTheItemsOfTheirBarcodes()
    {
        using var module = new Module("LAYOUTSETTING");
        try
        {
            // A Site that never signed in must end up at the login page, either through the body
            // it gets back or through its final URL.
            using (var expired = new Site())
                Assert.Contains("Login.aspx", expired.Get("BulkImagePostToS3.aspx") + expired.Url);
            using var site = SignedIn("BulkImagePostToS3.aspx");
            Assert.Contains("value=\"milalixoutlet1\"", site.Html);
            foreach (string barcode in new[] { "B1001", "B2001" })
            {
                string answer = Upload(barcode + ".png");
                // The file service's answer is handed to the page method unchanged. 1 means an
                // item with that barcode took the image.
                Assert.Equal(1, site.WebMethod("BulkImagePostToS3.aspx", "BulkImageSavingtoS3", new { branchalias = Outlet, Barcode = barcode, data = answer }).GetInt32());
                string path = JsonDocument.Parse(answer).RootElement.GetProperty("dbPath").GetString();
                Assert.Equal(path, Db.Scalar("SELECT imagepath FROM milalixoutlet1.inventory WHERE BarCode=@b", ("@b", barcode)));
                Assert.Equal(barcode + ".png", Db.Scalar("SELECT f.fileName FROM milalixoutlet1.filedetails f JOIN milalixoutlet1.inventory i ON i.fileid=f.fileid WHERE i.BarCode=@b", ("@b", barcode)));
            }
            // For a barcode that matches no item, the method returns 0.
            Assert.Equal(0, site.WebMethod("BulkImagePostToS3.aspx", "BulkImageSavingtoS3", new { branchalias = Outlet, Barcode = "NOITEM", data = Upload("NOITEM.png") }).GetInt32());
        }
        finally
        {
            // Removes the file rows of both items and clears their image links so the inventory is
            // as seeded.
            Db.Execute("DELETE FROM milalixoutlet1.filedetails WHERE Inventoryid IN ('1001','2001')");
            Db.Execute("UPDATE milalixoutlet1.inventory SET imagepath=NULL, fileid=NULL WHERE BarCode IN ('B1001','B2001')");
        }
    }

    // Posts a small PNG to the file service stand-in as the page's script does; gives back its {"dbPath"} answer.
    static string Upload(string fileName)
    {
        // The upload goes to the file service directly, not through the Site, so it carries no
        // login cookie.
        using var http = new HttpClient();
        using var form = new MultipartFormDataContent();
        // The image bytes are fixed, so every upload sends the same small PNG under a different
        // file name.
        var png = new ByteArrayContent(Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg=="));
        png.Headers.ContentType = new MediaTypeHeaderValue("image/png");
        form.Add(png, "file", fileName);
        form.Add(new StringContent("fentevan-aws-s3"), "bucketName");
        form.Add(new StringContent("1"), "clientname");
        form.Add(new StringContent(Outlet), "storeName");
        form.Add(new StringContent("Inventory"), "folder");
        // Blocks on Result so the helper can stay synchronous like the tests that call it.
        var response = http.PostAsync("http://127.0.0.1:8091/api/FileService/Upload", form).Result;
        string body = response.Content.ReadAsStringAsync().Result;
        // A failed upload stops the test, with the service's body as the message.
        Assert.True(response.IsSuccessStatusCode, body);
        return body;
    }

    [Fact]
    public void WhatsappIntegrationOpensOnTheUsersBranch()
    {
        using var module = new Module("INVENTORY");
        using var site = SignedIn("WhatsappIntegration.aspx");
        // The page must open with the signed-in user's branch, 2, already selected.
        Assert.Matches("<option selected=\"selected\" value=\"2\">MILALIX OUTLET 1</option>", site.Html);
        Assert.Contains("id=\"form1\"", site.Html);
    }
}
