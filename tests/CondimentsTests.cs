/*
 * Drives the outlet's condiment, modifier and promotion pages through the signed-in `Site` helper
 * and checks both the rendered HTML and the outlet database rows the pages write. Each test holds
 * a `Module` for its page, opens a session, walks the page with `Get` and `PostBack`, and asserts
 * on messages and rows. Grid rows are found by their visible text through `InRow`, `Control` and
 * `Grid`, so tests do not hard-code row indexes. Every test that writes data deletes or restores
 * it in a `finally` block, keyed on the test's own names or codes.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;
using static MILALIX.Tests.Site;

namespace MILALIX.Tests;

// Condiments, modifiers and promotions, as superadmin on the outlet (milalixoutlet1) with the page's plan flag on.
public class CondimentsTests
{
    /// <summary>
    /// Schema prefix for every SQL statement. The page session runs as the superadmin on this
    /// outlet, so assertions read the same database the pages write.
    /// </summary>
    const string Outlet = "milalixoutlet1";


    // First capture of `pattern` in a grid row that shows `rowText`.
    static string InRow(Site site, string rowText, string pattern)
    {
        // The lazy `.*?` with `Singleline` makes each match one `<tr>` through its first `</tr>`,
        // even when the row's markup spans several lines.
        foreach (Match row in Regex.Matches(site.Html, "<tr.*?</tr>", RegexOptions.Singleline))
        {
            // The pattern runs on the row alone. A row that shows `rowText` but has no capture is
            // skipped, so a header or a row of another grid with the same text does not stop the
            // search.
            var found = Regex.Match(row.Value, pattern);
            if (row.Value.Contains(rowText) && found.Success)
                return found.Groups[1].Value;
        }
        // Throwing an xUnit exception fails the test with the missing row's text, rather than
        // returning an empty name that would post to nothing.
        throw new Xunit.Sdk.XunitException(rowText + " is not in the page");
    }

    // Full name of the control `id` in the row that shows `rowText`.
    static string Control(Site site, string rowText, string id) => InRow(site, rowText, "name=\"([^\"]*\\$" + id + ")\"");

    // Target of a grid's __doPostBack links (row commands and Select).
    static string Grid(Site site, string id) => Regex.Match(site.Html, "__doPostBack\\(&#39;([^&]*\\$" + id + ")&#39;").Groups[1].Value;


    /// <summary>
    /// The item's checkbox and the group's checkbox both post back on their own, via `eventTarget`,
    /// before the save. The first save, with a max of 0, must be refused before a max of 2 is
    /// accepted.
    /// </summary>
    [Fact]
    public void ModifierLinksAnItemToACondimentGroupAndChecksTheMax()
    {
        // `using var` holds the page's plan flag for the whole test and releases it when the
        // method ends, after the `finally` cleanup.
        using var module = new Module("MODIFIER");
        using var site = SignedIn();
        try
        {
            site.Get("Modifier.aspx");
            Assert.Contains("Kopi O", site.Html);
            site.PostBack("Modifier.aspx", F("cmbStep1", "1"), "btnStep1");
            // The name must end in `$chkSelect` followed by the closing quote. A control named
            // `...$chkSelectCondimentGroup` in the same page cannot match here.
            string item = Control(site, "B1002", "chkSelect");
            site.PostBack("Modifier.aspx", F(item, "on"), eventTarget: item);
            site.PostBack("Modifier.aspx", F("cmbLevel1", "8"), "btnLevel1");
            string group = Control(site, "ICE LEVEL", "chkSelectCondimentGroup");
            site.PostBack("Modifier.aspx", F(group, "on"), eventTarget: group);
            site.PostBack("Modifier.aspx", F("txtMax1", "0"), "btnSaveModifier");
            Assert.Contains("Level 1 max cannot be 0(zero).", site.Html);
            site.PostBack("Modifier.aspx", F("txtMax1", "2"), "btnSaveModifier");
            Assert.Contains("Modifier Successfully Saved", site.Html);
            // `CONCAT_WS` joins the four columns with `|`. A NULL column would be dropped from the
            // string, so the exact match also proves every column was filled.
            Assert.Equal("Teh Tarik|2|ICE LEVEL|2", Db.Scalar($"SELECT CONCAT_WS('|', ControlName, ProcessCode1, ProcessName1, ProcessMax1) FROM {Outlet}.modifiercontrol WHERE ControlCode='B1002'"));
        }
        finally
        {
            // Deleting by item code lets the test run again on a clean outlet, whether the save
            // succeeded or the test failed halfway.
            Db.Execute($"DELETE FROM {Outlet}.modifiercontrol WHERE ControlCode='B1002'");
        }
    }

    /// <summary>
    /// An empty name must be rejected before a real condiment is added to group 2. The group's
    /// links are then updated with both rows selected, and the link must survive.
    /// </summary>
    [Fact]
    public void CondimentAddsACondimentInAGroup()
    {
        using var module = new Module("CONDIMENT");
        using var site = SignedIn();
        try
        {
            site.Get("Condiment.aspx");
            site.PostBack("Condiment.aspx", F("txtCondimentname", ""), "btnSave");
            Assert.Contains("Invalid Condiment Name", site.Html);
            site.PostBack("Condiment.aspx", F("txtCondimentname", "Test Extra Ice", "txtDescription", "Extra ice", "dpGroupCondiment", "2"), "btnSave");
            Assert.Contains("Condiment Successfully Added", site.Html);
            // `Convert.ToInt64` lets the check pass whatever integer type the driver returns for
            // the ID.
            Assert.Equal(2L, Convert.ToInt64(Db.Scalar($"SELECT d.CondimentGroupID FROM {Outlet}.condiment c JOIN {Outlet}.condimentgroupdetails d ON d.CondimentID=c.CondimentID WHERE c.CondimentName='Test Extra Ice'")));
            Assert.Contains("Test Extra Ice", site.Html);
            // with a condiment chosen, updating a group's links keeps them and says so
            site.PostBack("Condiment.aspx", F("__EVENTARGUMENT", InRow(site, "Test Extra Ice", "grdCondimentList&#39;,&#39;(Select\\$\\d+)")), eventTarget: Grid(site, "grdCondimentList"));
            // The `Select$n` argument is taken from the group row's own `__doPostBack` link, so
            // the index follows the grid's current order.
            site.PostBack("Condiment.aspx", F("__EVENTARGUMENT", InRow(site, "ICE LEVEL", "grdCondimentGroupList&#39;,&#39;(Select\\$\\d+)")), eventTarget: Grid(site, "grdCondimentGroupList"));
            site.PostBack("Condiment.aspx", F(), "btnUpdateGCondiment");
            Assert.Contains("Condiment Group Successfully Updated", site.Html);
            // The same join as before the update: the condiment must still be linked to group 2
            // after the group's links are rewritten.
            Assert.Equal(2L, Convert.ToInt64(Db.Scalar($"SELECT d.CondimentGroupID FROM {Outlet}.condiment c JOIN {Outlet}.condimentgroupdetails d ON d.CondimentID=c.CondimentID WHERE c.CondimentName='Test Extra Ice'")));
        }
        finally
        {
            // The detail rows go first. They are found through the condiment's name, and that
            // lookup returns nothing once the condiment row is gone.
            Db.Execute($"DELETE FROM {Outlet}.condimentgroupdetails WHERE CondimentID IN (SELECT CondimentID FROM {Outlet}.condiment WHERE CondimentName='Test Extra Ice')");
            Db.Execute($"DELETE FROM {Outlet}.condiment WHERE CondimentName='Test Extra Ice'");
        }
    }

    /// <summary>
    /// A group is created, then condiments are added under it with and without an uploaded image.
    /// The test checks the stored image bytes, the printer labels shown for a condiment, and that
    /// editing one condiment's image leaves another's alone.
    /// </summary>
    [Fact]
    public void NewGroupCondimentCreatesAGroupAndItsCondiment()
    {
        using var module = new Module("CONDIMENTGROUP");
        using var site = SignedIn();
        try
        {
            site.Get("NewGroupCondiment.aspx");
            site.PostBack("NewGroupCondiment.aspx", F("txtCondimentGroup", "Test Toppings", "txtCondimentGroupDefaultQTY", "1"), "btnSave");
            Assert.Contains("Condiment Group Successfully Added", site.Html);
            // the image as the page's UploadImage sends it to the file service; its url goes in hdnPath
            using var http = new HttpClient();
            // Posts three fixed bytes as a multipart file and wraps the `url` from the service's
            // JSON reply as `{"dbPath":"..."}`, the shape the page reads from `hdnPath`. `.Result`
            // blocks until the reply arrives.
            string Upload(string file) => "{\"dbPath\":\"" + JsonDocument.Parse(http.PostAsync("http://127.0.0.1:8091/api/FileService/Upload", new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", file },
                { new StringContent("1"), "clientname" }, { new StringContent(Outlet), "storeName" }, { new StringContent("Condiment"), "folder" } }).Result.Content.ReadAsStringAsync().Result).RootElement.GetProperty("url").GetString() + "\"}";
            site.PostBack("NewGroupCondiment.aspx", F("txtCondimentName", "Test Pearls", "txtCondimentDesc", "Pearls", "txtCondimentDefaultQTY", "1", "hdnPath", Upload("test-pearls.png")), "btnAddCondiment");
            Assert.Contains("Condiment Successfully Added", site.Html);
            Assert.Contains("Test Pearls", site.Html);
            // The ID is read back as text so it can be spliced into the later queries on this
            // condiment.
            string id = Db.Scalar($"SELECT CondimentID FROM {Outlet}.condiment WHERE CondimentName='Test Pearls'").ToString();
            // Downloading the stored `ImagePath` and comparing it with the bytes 1, 2, 3 proves
            // the saved path points at the uploaded file.
            Assert.Equal(new byte[] { 1, 2, 3 }, http.GetByteArrayAsync(Db.Scalar($"SELECT ImagePath FROM {Outlet}.condiment WHERE CondimentID={id}").ToString()).Result);
            // its kitchen printers: printer 17 ticked shows its own name, and hidden printer 18 stays hidden
            Db.Execute($"UPDATE {Outlet}.condiment SET KitchenFlag='0010000000000000000' WHERE CondimentID={id}");
            // Hides the printer label with id 2 and shows id 3 for the rest of the test. The
            // `finally` block swaps them back.
            Db.Execute($"UPDATE {Outlet}.printerlable SET Visible=IF(id=2, 0, 1) WHERE id IN (2, 3)");
            // The position among the `_lblCondimentName` labels in page order serves as the grid
            // row index for `ViewRow$n`.
            int pearls = Regex.Matches(site.Html, "_lblCondimentName\">([^<]*)<").Select(m => m.Groups[1].Value).ToList().IndexOf("Test Pearls");
            site.PostBack("NewGroupCondiment.aspx", F("__EVENTARGUMENT", "ViewRow$" + pearls), eventTarget: "ctl00$ContentPlaceHolder1$grdCondimentList");
            Assert.Contains("lblLPrinter17\">PRINTER 3<", site.Html);
            Assert.DoesNotContain("lblLPrinter18", site.Html);
            // the next condiment, saved without choosing an image, keeps none
            site.PostBack("NewGroupCondiment.aspx", F("txtCondimentName", "Test Jelly", "txtCondimentDesc", "Jelly", "txtCondimentDefaultQTY", "1"), "btnAddCondiment");
            Assert.Contains("Test Jelly", site.Html);
            Assert.Equal(DBNull.Value, Db.Scalar($"SELECT ImagePath FROM {Outlet}.condiment WHERE CondimentName='Test Jelly'"));
            Assert.Equal("Test Toppings", Db.Scalar($"SELECT g.CondimentGroupName FROM {Outlet}.condiment c JOIN {Outlet}.condimentgroupdetails d ON d.CondimentID=c.CondimentID JOIN {Outlet}.condimentgroup g ON g.CondimentGroupID=d.CondimentGroupID WHERE c.CondimentName='Test Pearls'"));
            // a new image for Pearls (its Edit row) leaves the image of another condiment as it was
            site.PostBack("NewGroupCondiment.aspx", F("txtCondimentName", "Test Boba", "txtCondimentDesc", "Boba", "txtCondimentDefaultQTY", "1", "hdnPath", Upload("test-boba.png")), "btnAddCondiment");
            // The index is looked up again because adding a condiment can change the row order in
            // the grid.
            int row = Regex.Matches(site.Html, "_lblCondimentName\">([^<]*)<").Select(m => m.Groups[1].Value).ToList().IndexOf("Test Pearls");
            site.PostBack("NewGroupCondiment.aspx", F("__EVENTARGUMENT", "EditRow$" + row), eventTarget: "ctl00$ContentPlaceHolder1$grdCondimentList");
            // After `EditRow`, a post with only a new `hdnPath` saves the edited condiment's
            // image.
            site.PostBack("NewGroupCondiment.aspx", F("hdnPath", Upload("test-pearls2.png")), "btnAddCondiment");
            // `filedetails` links a file to a condiment through `InventoryID` with
            // `Module='Condiment'`. The row for the edited condiment must now name the second
            // upload.
            Assert.Equal("test-pearls2.png", Db.Scalar($"SELECT fileName FROM {Outlet}.filedetails WHERE Module='Condiment' AND InventoryID={id}"));
            Assert.Equal("test-boba.png", Db.Scalar($"SELECT f.fileName FROM {Outlet}.filedetails f JOIN {Outlet}.condiment c ON c.CondimentID=f.InventoryID WHERE f.Module='Condiment' AND c.CondimentName='Test Boba'"));
        }
        finally
        {
            // The order matters: group links first, then file rows, then condiments, then the
            // group. Each earlier delete finds its rows through names that later deletes remove.
            Db.Execute($"DELETE FROM {Outlet}.condimentgroupdetails WHERE CondimentGroupID IN (SELECT CondimentGroupID FROM {Outlet}.condimentgroup WHERE CondimentGroupName='Test Toppings')");
            Db.Execute($"DELETE FROM {Outlet}.filedetails WHERE Module='Condiment' AND fileName IN ('test-pearls.png', 'test-pearls2.png', 'test-boba.png')");
            Db.Execute($"DELETE FROM {Outlet}.condiment WHERE CondimentName IN ('Test Pearls', 'Test Jelly', 'Test Boba')");
            Db.Execute($"DELETE FROM {Outlet}.condimentgroup WHERE CondimentGroupName='Test Toppings'");
            // Reverses the earlier update: id 2 becomes visible again and id 3 hidden.
            Db.Execute($"UPDATE {Outlet}.printerlable SET Visible=IF(id=2, 1, 0) WHERE id IN (2, 3)");
        }
    }

    /// <summary>
    /// One item that is already linked must be refused with a message. A second, unlinked item is
    /// then linked to a group, saved, and checked in `modifiercontrol`.
    /// </summary>
    [Fact]
    public void CondimentgroupSavesAModifierForAnItemNotYetLinked()
    {
        using var module = new Module("CONDIMENTGROUP");
        using var site = SignedIn();
        try
        {
            site.Get("Condimentgroup.aspx");
            site.PostBack("Condimentgroup.aspx", F("cmbStep1", "1"), "btnStep1");
            string linked = Control(site, "B1001", "chkSelect");
            site.PostBack("Condimentgroup.aspx", F(linked, "on"), eventTarget: linked);
            Assert.Contains("Item already linked", site.Html);
            string item = Control(site, "B2001", "chkSelect");
            site.PostBack("Condimentgroup.aspx", F(item, "on"), eventTarget: item);
            site.PostBack("Condimentgroup.aspx", F("cmbLevel1", "8"), "btnLevel1");
            // On this page the group grid's checkbox is also `chkSelect`, so the row text is what
            // separates it from the item grid.
            string group = Control(site, "SUGAR LEVEL", "chkSelect");
            site.PostBack("Condimentgroup.aspx", F(group, "on"), eventTarget: group);
            site.PostBack("Condimentgroup.aspx", F("txtMax1", "1"), "btnSaveModifier");
            Assert.Contains("Modifer Successfully Save", site.Html);
            // No max column is compared here, unlike the modifier test: only name, code and group
            // name.
            Assert.Equal("Nasi Lemak|1|SUGAR LEVEL", Db.Scalar($"SELECT CONCAT_WS('|', ControlName, ProcessCode1, ProcessName1) FROM {Outlet}.modifiercontrol WHERE ControlCode='B2001'"));
        }
        finally
        {
            Db.Execute($"DELETE FROM {Outlet}.modifiercontrol WHERE ControlCode='B2001'");
        }
    }

    /// <summary>
    /// The checkbox of the item's row is posted as a field together with the add button, not as its
    /// own postback.
    /// </summary>
    [Fact]
    public void UpsellingSettingAddsAPromoItem()
    {
        using var module = new Module("UPSELLINGSETTING");
        using var site = SignedIn();
        try
        {
            site.Get("UpsellingSetting.aspx");
            Assert.Contains("Iced Lemon Tea", site.Html);
            site.PostBack("UpsellingSetting.aspx", F(Control(site, "B2002", "chkSelect"), "on"), "btnAddPromoItem");
            Assert.Contains("New Promo Item Successfully Added.", site.Html);
            // The item is flagged as a promo in `inventory`, and a `weborderpromo` row is created
            // for it with position 2.
            Assert.Equal(1, Convert.ToInt32(Db.Scalar($"SELECT Promo FROM {Outlet}.inventory WHERE InventoryID=2002")));
            Assert.Equal(2, Convert.ToInt32(Db.Scalar($"SELECT MainPosition FROM {Outlet}.weborderpromo WHERE InventoryID=2002")));
        }
        finally
        {
            Db.Execute($"DELETE FROM {Outlet}.weborderpromo WHERE InventoryID=2002");
            // Clears the promo flag that the page set, as well as the promo row.
            Db.Execute($"UPDATE {Outlet}.inventory SET Promo=0 WHERE InventoryID=2002");
        }
    }

    /// <summary>
    /// Linking an item before a promotion is chosen must give the warning. A new promotion is then
    /// saved, selected in its grid, and the item linked to it.
    /// </summary>
    [Fact]
    public void InventoryPromotionsSavesAPromotionAndLinksAnItem()
    {
        using var module = new Module("INVENTORYPROMOTIONS");
        using var site = SignedIn();
        try
        {
            site.Get("InventoryPromotions.aspx");
            site.PostBack("InventoryPromotions.aspx", F(Control(site, "B2002", "chkSelect"), "on"), "btnLink");
            Assert.Contains("Select Promotion In  PromtionList !", site.Html);
            // A fresh `Get` drops the state left by the failed link before the promotion form is
            // filled.
            site.Get("InventoryPromotions.aspx");
            site.PostBack("InventoryPromotions.aspx", F("txtProName", "Test Rice Deal", "txtProDescription", "Two rice", "txtQty1", "2", "txtAmtorPercentage1", "15"), "btnSave");
            Assert.Contains("Inventory Promotion Added Successfully.", site.Html);
            // `PriceType` and `TimeType` are not posted, so the count of 1 also pins the values
            // the page stores for them.
            Assert.Equal(1L, Db.Scalar($"SELECT COUNT(*) FROM {Outlet}.inventorypromix WHERE Name='Test Rice Deal' AND PriceType=1 AND TimeType=1 AND Quantity1=2 AND DiscValue1=15"));
            site.Get("InventoryPromotions.aspx");
            // The `(Select\$\d+)` capture takes the first Select link in the promotion's row of
            // `GrdPromo`.
            site.PostBack("InventoryPromotions.aspx", F("__EVENTARGUMENT", InRow(site, "Test Rice Deal", "(Select\\$\\d+)")), eventTarget: Grid(site, "GrdPromo"));
            site.PostBack("InventoryPromotions.aspx", F(Control(site, "B2002", "chkSelect"), "on"), "btnLink");
            Assert.Contains("Barcode Linked to Promotion !", site.Html);
            Assert.Equal("B2002", Db.Scalar($"SELECT d.BarCode FROM {Outlet}.inventorypromotiondetail d JOIN {Outlet}.inventorypromix p ON p.MixMatchID=d.MixMatchID WHERE p.Name='Test Rice Deal'"));
        }
        finally
        {
            // The detail rows are deleted first because they are found through the promotion's
            // name.
            Db.Execute($"DELETE FROM {Outlet}.inventorypromotiondetail WHERE MixMatchID IN (SELECT MixMatchID FROM {Outlet}.inventorypromix WHERE Name='Test Rice Deal')");
            Db.Execute($"DELETE FROM {Outlet}.inventorypromix WHERE Name='Test Rice Deal'");
        }
    }

    /// <summary>
    /// The same field dictionary is posted twice. The first post, with no type, must be refused;
    /// the second adds `cmbPromoCodeType` to it in place and must succeed.
    /// </summary>
    [Fact]
    public void PromoCodeAddsACodeOnceItsTypeIsChosen()
    {
        using var module = new Module("PROMOCODE");
        using var site = SignedIn();
        try
        {
            site.Get("PromoCode.aspx");
            Assert.Contains("YEAREND10", site.Html);
            var code = F("txtPromocodeName", "Test Lunch", "txtPromoCode", "TESTLUNCH3", "txtPromoValue", "3", "txtPromoStartDt", "2026-12-01", "txtPromoEnddt", "2026-12-15");
            site.PostBack("PromoCode.aspx", code, "btnAdd");
            Assert.Contains("Select PromoCode Type", site.Html);
            code["cmbPromoCodeType"] = "0";
            site.PostBack("PromoCode.aspx", code, "btnAdd");
            Assert.Contains("PromoCode Added Succeessfully.", site.Html);
            // `PromoValue` comes back formatted with two decimals, so 3 is stored as `3.00`.
            Assert.Equal("0|3.00|2026-12-15|A", Db.Scalar($"SELECT CONCAT_WS('|', PromoTypeid, PromoValue, EndDate, Status) FROM {Outlet}.promocode WHERE PromoCode='TESTLUNCH3'"));
        }
        finally
        {
            Db.Execute($"DELETE FROM {Outlet}.promocode WHERE PromoCode='TESTLUNCH3'");
        }
    }

    /// <summary>
    /// Both spellings of the page name must serve the page itself: the URL still ends with the name
    /// asked for, and the seeded code is listed.
    /// </summary>
    [Fact]
    public void OneTimePromoCodeAnswersUnderEachLinkedNameAndRefusesAUsedCode()
    {
        using var module = new Module("ONETIMEPROMOCODE");
        using var site = SignedIn();
        try
        {
            foreach (string page in new[] { "OneTimePromocode.aspx", "OnetimePromocode.aspx" })
            {
                site.Get(page);
                Assert.EndsWith(page, site.Url);
                Assert.Contains("SORRY20", site.Html);
            }
            site.Get("OnetimePromoCode.aspx");
            // Posting back from the code textbox itself, with no button, runs the duplicate check
            // on the code that is already seeded.
            site.PostBack("OnetimePromoCode.aspx", F("txtPromoCode", "WELCOME15"), eventTarget: site.Name("txtPromoCode"));
            Assert.Contains("PromoCode Already Exists ! Try Other Promocode", site.Html);
            site.Get("OnetimePromoCode.aspx");
            site.PostBack("OnetimePromoCode.aspx", F("txtPromocodeName", "Test Birthday", "txtPromoCode", "TESTBDAY25", "txtPromoValue", "25"), "btnAdd");
            Assert.Contains("PromoCode Added Succeessfully.", site.Html);
            // A value of 25 is stored in `FlatPercentage` as `25.00`, with status `O`.
            Assert.Equal("25.00|O", Db.Scalar($"SELECT CONCAT_WS('|', FlatPercentage, Status) FROM {Outlet}.onetimepromocode WHERE PromoCode='TESTBDAY25'"));
        }
        finally
        {
            Db.Execute($"DELETE FROM {Outlet}.onetimepromocode WHERE PromoCode='TESTBDAY25'");
        }
    }

    /// <summary>
    /// Member discounts are summed per customer and in a grand total for one day, then filtered to
    /// one customer. Two inserted sales from either side of midnight in the same shift must both
    /// count.
    /// </summary>
    [Fact]
    public void SpecialDiscountSumsMemberDiscountsByCustomerAndShift()
    {
        using var module = new Module("SPECIALDISCOUNT");
        using var site = SignedIn();
        site.Get("SpecialDiscount.aspx");
        site.PostBack("SpecialDiscount.aspx", F("txtFromDt", "2026-11-20", "txtToDt", "2026-11-20"), "btnGenerate");
        // Tags become spaces so that adjacent cells stay apart, and whitespace runs are collapsed
        // before matching across columns.
        string text = Regex.Replace(site.Html, "<[^>]+>", " ");
        // The customer's row adds up across: 1.00 + 0.00 + 0.00 + 1.30 = 2.30.
        Assert.Matches(@"M0001\s+TAN AH KOW\s+1\.00\s+0\.00\s+0\.00\s+1\.30\s+2\.30", Regex.Replace(text, @"\s+", " "));
        // The grand total also adds across: 1.00 + 0.70 + 0.00 + 1.30 = 3.00.
        Assert.Matches(@"G\.Total:\s+1\.00\s+0\.70\s+0\.00\s+1\.30\s+3\.00", Regex.Replace(text, @"\s+", " "));
        site.PostBack("SpecialDiscount.aspx", F("txtCustNo", "M0002"), "btnGenerate");
        Assert.Contains("SITI AMINAH", site.Html);
        Assert.DoesNotContain("TAN AH KOW", site.Html);
        // shift 4 of one business day in its two halves (19:00-23:59:59, 00:00-05:59:59), the same amount in each: both count
        Db.Execute($"INSERT INTO {Outlet}.trans (TransID, TransNo, BusinessDate, TransDate, TransTime, TransStatus, UserID, CashierName, CustomerNumber, SubTotal, MemberDiscAmount, Total, LastDate) VALUES " +
            "(691, 'OL1000691', '2026-11-21', '2026-11-21 21:00:00', '2026-11-21 21:00:00', 2, 1, 'CASHIER1', 'M0002', 5.00, 0.50, 4.50, '2026-11-21 21:00:00'), " +
            "(692, 'OL1000692', '2026-11-21', '2026-11-22 02:00:00', '2026-11-22 02:00:00', 2, 1, 'CASHIER1', 'M0002', 5.00, 0.50, 4.50, '2026-11-22 02:00:00')");
        // Both inserted rows share one business date; the second has a transaction time on the
        // next calendar day.
        try
        {
            site.PostBack("SpecialDiscount.aspx", F("txtFromDt", "2026-11-21", "txtToDt", "2026-11-21"), "btnGenerate");
            // Each sale's 0.50 lands in the fourth column: 0.50 + 0.50 = 1.00, which is also the
            // line total.
            Assert.Matches(@"G\.Total:\s+0\.00\s+0\.00\s+0\.00\s+1\.00\s+1\.00", Regex.Replace(Regex.Replace(site.Html, "<[^>]+>", " "), @"\s+", " "));
        }
        finally
        {
            // Removes only the two inserted transactions, by their fixed IDs.
            Db.Execute($"DELETE FROM {Outlet}.trans WHERE TransID IN (691, 692)");
        }
    }
}
