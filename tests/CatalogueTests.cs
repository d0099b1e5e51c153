/*
 * Drives the catalogue web pages as a signed-in browser would, then checks both the response HTML
 * and the database rows the pages write. Each test loads a page with Get and then sends form posts
 * with PostBack, naming the fields, the button and sometimes the control that raised the post.
 * RowCommand and InRow read the latest site.Html to find a grid row's command link or control
 * name, so they only see the page from the most recent request. Every test restores the rows it
 * touched in a finally block, so later tests start from the same seed data.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using Xunit;
using static MILALIX.Tests.Site;

namespace MILALIX.Tests;

// Catalogue pages (area catalogue): CategoryMaster (and its NAV import), CategoryCustomize, GroupMaster,
// MenuGroupCreation, InventoryPackage, TaxMaster, as superadmin on the outlet with the page's plan flag on.
// Rows made here are named TEST ... and removed after each test.
public class CatalogueTests
{
    /// <summary>
    /// Default branch for SignedIn; the SQL below writes the milalixoutlet1 schema out in full
    /// instead of using this constant, so a change here also needs the queries changed.
    /// </summary>
    const string Outlet = "milalixoutlet1";

    /// <summary>
    /// Hides Site.SignedIn behind defaults, so most tests sign in as superadmin on the outlet; the
    /// NAV import test passes its own user and branch.
    /// </summary>
    static Site SignedIn(string user = "superadmin", string branch = Outlet) => Site.SignedIn(user, branch);


    // Posts a grid's command link (Select$n, ...) of the row that shows `rowText`, as the link's __doPostBack does.
    static void RowCommand(Site site, string page, string grid, string rowText, string command, Dictionary<string, string> fields = null)
    {
        // The lazy `.*?` with Singleline takes each `<tr>` up to the first following `</tr>`,
        // across line breaks. The first row that contains rowText and has a matching link wins, so
        // rows that merely mention the text are skipped.
        foreach (Match row in Regex.Matches(site.Html, "<tr.*?</tr>", RegexOptions.Singleline))
            if (row.Value.Contains(rowText))
            {
                // The page HTML-encodes the quotes of `__doPostBack('…$grid','Select$3')` as
                // &#39;. Group 1 is the full control name ending in `$` plus the grid id, and
                // group 2 the argument, e.g. Select$3. grid and command go into the pattern
                // unescaped, so they must hold no regex metacharacters.
                var m = Regex.Match(row.Value, "__doPostBack\\(&#39;([^&]*\\$" + grid + ")&#39;,&#39;(" + command + "\\$\\d+)&#39;");
                if (m.Success)
                {
                    // A dictionary the caller passes in is changed in place, because
                    // __EVENTARGUMENT is added to it.
                    var post = fields ?? F();
                    post["__EVENTARGUMENT"] = m.Groups[2].Value;
                    // No button is named; the grid's control name goes in as the postback source,
                    // which is what the link's script sends.
                    site.PostBack(page, post, null, m.Groups[1].Value);
                    return;
                }
            }
        // Failing through XunitException names the row, command and grid in the test result.
        throw new Xunit.Sdk.XunitException(rowText + " has no " + command + " in " + grid);
    }

    // Name (end) of a control in the grid row that shows `rowText`, e.g. grdX$ctl03$txtQty.
    static string InRow(Site site, string grid, string rowText, string id)
    {
        foreach (Match row in Regex.Matches(site.Html, "<tr.*?</tr>", RegexOptions.Singleline))
            if (row.Value.Contains(rowText))
            {
                // Keeps only the part of the name from the grid id on, e.g.
                // name="x$grdX$ctl03$txtQty" gives grdX$ctl03$txtQty. The tests use the result
                // both as a form field key and as the button to press.
                var m = Regex.Match(row.Value, "name=\"[^\"]*\\$(" + grid + "\\$ctl\\d+\\$" + id + ")\"");
                if (m.Success) return m.Groups[1].Value;
            }
        throw new Xunit.Sdk.XunitException(rowText + " has no " + id + " in " + grid);
    }

    /// <summary>
    /// Gives the trimmed text of the first `alert('…')` in the page, or an empty string when there
    /// is none, since a failed match has an empty group. A message with an apostrophe would be cut
    /// at it.
    /// </summary>
    static string Alert(Site site) => Regex.Match(site.Html, "alert\\(\\s*'([^']*)'\\s*\\)").Groups[1].Value.Trim();

    [Fact]
    public void CategoryMasterSavesUpdatesAndDeletesACategoryWithItsWebMenu()
    {
        // With using declarations, site and then module are disposed at the end of the method,
        // after the finally block has cleaned the rows.
        using var module = new Module("INVENTORY");
        using var site = SignedIn();
        try
        {
            site.Get("CategoryMaster.aspx");
            // "on" is what a browser posts for a checked checkbox; a checkbox left out of the post
            // counts as unchecked.
            site.PostBack("CategoryMaster.aspx", F("txtCategoryName", "TEST DESSERTS", "txtCategoryDescription", "Cakes", "chkGstt", "on"), "btnSaveCategory");
            Assert.Contains("Category Name Created", site.Html);
            // Db.Scalar returns the column's raw value, so the expected value must have the same
            // type: a string here, long for COUNT(*) and decimal for money.
            Assert.Equal("00000001", Db.Scalar("SELECT Flag1 FROM milalixoutlet1.inventorycategories WHERE CategoryName='TEST DESSERTS'"));
            // Saving a category also writes a web menu row, linked by CategoryID, and that row
            // must come out enabled.
            Assert.Equal("Enable", Db.Scalar("SELECT m.Visibility FROM milalixoutlet1.menu m JOIN milalixoutlet1.inventorycategories c ON c.CategoryID=m.CategoryId WHERE c.CategoryName='TEST DESSERTS'"));

            site.Get("CategoryMaster.aspx");
            // The page is loaded fresh, so the second save of the same name comes from a clean
            // form and must be rejected.
            site.PostBack("CategoryMaster.aspx", F("txtCategoryName", "TEST DESSERTS", "txtCategoryDescription", "Again"), "btnSaveCategory");
            Assert.Contains("Category Name Already Exist", site.Html);

            site.Get("CategoryMaster.aspx");
            RowCommand(site, "CategoryMaster.aspx", "grdCategory", "TEST DESSERTS", "Select");
            // Only the description is posted after Select. The menu row, found by a Title equal to
            // the category name, shows that the selected category is the one that changed.
            site.PostBack("CategoryMaster.aspx", F("txtCategoryDescription", "Cakes and ice cream"), "btnUpdate");
            Assert.Contains("Category Updated Successfully", site.Html);
            Assert.Equal("Cakes and ice cream", Db.Scalar("SELECT Description FROM milalixoutlet1.menu WHERE Title='TEST DESSERTS'"));

            site.Get("CategoryMaster.aspx");
            RowCommand(site, "CategoryMaster.aspx", "grdCategory", "TEST DESSERTS", "Select");
            site.PostBack("CategoryMaster.aspx", F(), "btnDelete");
            Assert.Contains("Category Deleted Successfully", site.Html);
            Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.inventorycategories WHERE CategoryName='TEST DESSERTS'"));
            // Expects exactly one log row by superadmin, which holds only because the finally
            // empties the whole delete-log table after each run.
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.inventorycategorydeletelog WHERE Deleteby='superadmin'"));
        }
        finally
        {
            Db.Execute("DELETE FROM milalixoutlet1.menu WHERE Title='TEST DESSERTS'");
            Db.Execute("DELETE FROM milalixoutlet1.inventorycategories WHERE CategoryName='TEST DESSERTS' OR CategoryID=0");
            Db.Execute("DELETE FROM milalixoutlet1.inventorycategorydeletelog");
        }
    }

    // The NAV stand-in (Web.config NavAPIURL) as the test's own client: a token, then the OData sets.
    static HttpClient Nav()
    {
        // The trailing slash on the base address makes "token", "Brand" and "Item" resolve under
        // /nav/; without it they would replace the "nav" segment.
        var http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8091/nav/") };
        // Requests a client-credentials token and reads access_token from the JSON reply; it
        // blocks on .Result and throws if the key is missing.
        var token = http.PostAsync("token", new FormUrlEncodedContent(F("grant_type", "client_credentials", "client_id", "milalix", "client_secret", "milalix")))
            .Result.Content.ReadFromJsonAsync<Dictionary<string, object>>().Result["access_token"].ToString();
        // Every later request on this client carries the bearer token.
        http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return http;
    }

    [Fact]
    public void CategoryMasterImportsTheNavBrandsAndItems()
    {
        using var module = new Module("INVENTORY");
        using var nav = Nav();
        // Seeds two brands and two items before the import. Each Assert makes sure seeding worked,
        // so a failed import is not confused with a failed setup.
        Assert.True(nav.PostAsJsonAsync("Brand", new { dimensionCode = "BRAND", dimValue_Code = "TESTCOFFEE", dimValue_Name = "Coffee and beans" }).Result.IsSuccessStatusCode);
        Assert.True(nav.PostAsJsonAsync("Brand", new { dimensionCode = "BRAND", dimValue_Code = "GENERAL", dimValue_Name = "General goods" }).Result.IsSuccessStatusCode);
        Assert.True(nav.PostAsJsonAsync("Item", new { item_No = "TEST-001", item_CrossReferenceNo = "TEST8801", item_FentevanInventoryName = "House Blend 250g",
            item_Description = "House blend beans", item_GlobalDim2Code = "TESTCOFFEE", item_SalesPriceAmount = "12.50", item_BaseUnitOfMeasure = "PCS" }).Result.IsSuccessStatusCode);
        Assert.True(nav.PostAsJsonAsync("Item", new { item_No = "TEST-002", item_CrossReferenceNo = "TEST8802", item_FentevanInventoryName = "Paper Cups",
            item_Description = "Paper cups x50", item_GlobalDim2Code = "GENERAL", item_SalesPriceAmount = "4", item_BaseUnitOfMeasure = "BOX" }).Result.IsSuccessStatusCode);
        // The import runs as navadmin on audhq, so every check and cleanup below uses the audhq
        // schema.
        using var site = SignedIn("navadmin", "audhq");
        try
        {
            site.Get("CategoryMaster.aspx");
            site.PostBack("CategoryMaster.aspx", F(), "btnNavImport");
            Assert.Contains("Data Import completed Successfully!", site.Html);
            // A brand's code becomes the CategoryName and its name the Description. GENERAL is
            // only reset in cleanup, not deleted, so the import must update an existing category
            // too.
            Assert.Equal("Coffee and beans", Db.Scalar("SELECT Description FROM audhq.inventorycategories WHERE CategoryName='TESTCOFFEE'"));
            Assert.Equal("General goods", Db.Scalar("SELECT Description FROM audhq.inventorycategories WHERE CategoryName='GENERAL'"));
            // CONCAT_WS joins with '|' and skips NULLs, so a missing column shortens the string.
            // The item is found by BarCode, taken from item_CrossReferenceNo; StockCode comes from
            // item_No and the category from item_GlobalDim2Code.
            Assert.Equal("House Blend 250g|TEST-001|12.50|TESTCOFFEE", Db.Scalar("SELECT CONCAT_WS('|', i.InventoryName, i.StockCode, i.Price, c.CategoryName) FROM audhq.inventory i JOIN audhq.inventorycategories c ON c.CategoryID=i.CategoryID WHERE i.BarCode='TEST8801'"));
            Assert.Equal("Paper Cups|BOX|GENERAL", Db.Scalar("SELECT CONCAT_WS('|', i.InventoryName, i.Unit, c.CategoryName) FROM audhq.inventory i JOIN audhq.inventorycategories c ON c.CategoryID=i.CategoryID WHERE i.BarCode='TEST8802'"));
        }
        finally
        {
            // The NAV records are removed by key; HttpClient does not throw on an error status, so
            // cleanup goes on even if one delete is refused.
            nav.DeleteAsync("Brand/TESTCOFFEE").Wait(); nav.DeleteAsync("Brand/GENERAL").Wait();
            nav.DeleteAsync("Item/TEST-001").Wait(); nav.DeleteAsync("Item/TEST-002").Wait();
            // Cost-average rows go first, because the subquery needs the inventory rows that the
            // next line deletes.
            Db.Execute("DELETE FROM audhq.inventorycostaverage WHERE InventoryID IN (SELECT InventoryID FROM audhq.inventory WHERE BarCode LIKE 'TEST%')");
            Db.Execute("DELETE FROM audhq.inventory WHERE BarCode LIKE 'TEST%'");
            Db.Execute("DELETE FROM audhq.inventorycategories WHERE CategoryName='TESTCOFFEE'");
            Db.Execute("UPDATE audhq.inventorycategories SET Description='General' WHERE CategoryName='GENERAL'");
            // Puts both running-number counters back to the values the tests start from, so each
            // run produces the same new IDs.
            Db.Execute("UPDATE audhq.runningnumber SET RunningNo=1 WHERE ModuleName='InventoryCategory'");
            Db.Execute("UPDATE audhq.runningnumber SET RunningNo=0 WHERE ModuleName='Inventory'");
        }
    }

    [Fact]
    public void CategoryCustomizeDisablesAndEnablesAWebCategory()
    {
        using var module = new Module("CATEGORYCUSTOMIZE");
        // Saves category 2's timing, which may be NULL, before the test clears it; the finally
        // writes these values back as parameters.
        object[] timing = { Db.Scalar("SELECT FromTime FROM milalixoutlet1.menu WHERE CategoryId=2"), Db.Scalar("SELECT ToTime FROM milalixoutlet1.menu WHERE CategoryId=2"), Db.Scalar("SELECT ActiveTiming FROM milalixoutlet1.menu WHERE CategoryId=2") };
        using var site = SignedIn();
        try
        {
            site.Get("CategoryCustomize.aspx");
            // In the FOOD row, which is category 2, the sequence box is set to 5 and the row's
            // Disable button is pressed.
            site.PostBack("CategoryCustomize.aspx", F(InRow(site, "grdCategoryCustom", "FOOD", "txtSeqno"), "5"), InRow(site, "grdCategoryCustom", "FOOD", "btnDisable"));
            Assert.Contains("Weborder Category Updated", site.Html);
            Assert.Equal("Disable|5", Db.Scalar("SELECT CONCAT(Visibility, '|', SeqNo) FROM milalixoutlet1.menu WHERE CategoryId=2"));

            site.Get("CategoryCustomize.aspx");
            site.PostBack("CategoryCustomize.aspx", F(), InRow(site, "grdCategoryCustom", "FOOD", "btnEnable"));
            Assert.Equal("Enable", Db.Scalar("SELECT Visibility FROM milalixoutlet1.menu WHERE CategoryId=2"));

            // a category saved with no time range keeps none
            site.Get("CategoryCustomize.aspx");
            site.PostBack("CategoryCustomize.aspx", F(InRow(site, "grdCategoryCustom", "FOOD", "txtFromtime"), "", InRow(site, "grdCategoryCustom", "FOOD", "txtTotime"), ""), InRow(site, "grdCategoryCustom", "FOOD", "btnSave"));
            Assert.Contains("Category Timing Successfully Updated", site.Html);
            // COUNT(column) counts only non-NULL values, so 0 proves both times were stored as
            // NULL and not as empty strings.
            Assert.Equal(0L, Db.Scalar("SELECT COUNT(FromTime) + COUNT(ToTime) FROM milalixoutlet1.menu WHERE CategoryId=2"));
        }
        finally
        {
            // Also puts back the Visibility and SeqNo values that the disable step changed.
            Db.Execute("UPDATE milalixoutlet1.menu SET Visibility='Enable', SeqNo=2, FromTime=@f, ToTime=@t, ActiveTiming=@a WHERE CategoryId=2", ("@f", timing[0]), ("@t", timing[1]), ("@a", timing[2]));
        }
    }

    [Fact]
    public void GroupMasterAsksForTheGroupThenSavesUpdatesAndDeletesAGroup()
    {
        using var module = new Module("INVENTORY");
        using var site = SignedIn();
        try
        {
            site.Get("GroupMaster.aspx");
            site.PostBack("GroupMaster.aspx", F("txtGroupName", "TEST SNACKS"), "btnSave1");
            // Saving before a main group is picked must only raise an alert.
            Assert.Equal("Select Group Name", Alert(site));

            // Posts the combo change as its own postback, with no button, the way the dropdown's
            // change event does. The save then runs on the page that comes back.
            site.PostBack("GroupMaster.aspx", F("cmbGroupMain", "2"), null, site.Name("cmbGroupMain"));
            site.PostBack("GroupMaster.aspx", F("txtGroupName", "TEST SNACKS", "txtDescription", "Snacks"), "btnSave1");
            // The message has two spaces between "Group" and "Name", and the check matches it
            // exactly.
            Assert.Contains("Group  Name Created", site.Html);
            Assert.Equal("Snacks", Db.Scalar("SELECT Description FROM milalixoutlet1.group2 WHERE GroupName='TEST SNACKS'"));

            // The search puts the new group into grdGroupnew, since RowCommand can only find rows
            // that are in the current HTML.
            site.PostBack("GroupMaster.aspx", F("cmbSearchGroup", "2", "txtSearchGroupName", "TEST"), "btnSearch");
            RowCommand(site, "GroupMaster.aspx", "grdGroupnew", "TEST SNACKS", "Select");
            site.PostBack("GroupMaster.aspx", F("txtDescription", "Chips and nuts"), "btnUpdate1");
            Assert.Contains("Group  Name Updated", site.Html);
            Assert.Equal("Chips and nuts", Db.Scalar("SELECT Description FROM milalixoutlet1.group2 WHERE GroupName='TEST SNACKS'"));

            site.Get("GroupMaster.aspx");
            site.PostBack("GroupMaster.aspx", F("cmbSearchGroup", "2", "txtSearchGroupName", "TEST"), "btnSearch");
            // Delete is a button inside the row, so the name InRow finds is posted as the pressed
            // button.
            site.PostBack("GroupMaster.aspx", F(), InRow(site, "grdGroupnew", "TEST SNACKS", "btnDeleteGroup"));
            Assert.Contains("Group  Name Deleted", site.Html);
            Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.group2 WHERE GroupName='TEST SNACKS'"));
        }
        finally
        {
            Db.Execute("DELETE FROM milalixoutlet1.group2 WHERE GroupName='TEST SNACKS'");
        }
    }

    [Fact]
    public void MenuGroupCreationSavesAMenuGroupAndAssignsACategoryToIt()
    {
        using var module = new Module("MENUGROUPCREATION");
        using var site = SignedIn();
        try
        {
            site.Get("MenuGroupCreation.aspx");
            site.PostBack("MenuGroupCreation.aspx", F("txtMenuGroupname", "TEST DESSERT MENU"), "btnSaveMenugroup");
            Assert.Contains("MenuGroup Name added  Successfully", site.Html);
            // Convert.ToString(null) returns an empty string, so NotEmpty fails if the group was
            // not saved or is inactive.
            var id = Convert.ToString(Db.Scalar("SELECT MenuGroupid FROM milalixoutlet1.menugroup WHERE MenuGroupName='TEST DESSERT MENU' AND IsActive=1"));
            Assert.NotEmpty(id);

            site.Get("MenuGroupCreation.aspx");
            RowCommand(site, "MenuGroupCreation.aspx", "grdMenuGroupName", "TEST DESSERT MENU", "Select");
            // Renames the selected group; the check after the link step shows that the id stayed
            // the same.
            site.PostBack("MenuGroupCreation.aspx", F("txtMenuGroupname", "TEST SWEETS MENU"), "btnUpdateMenugroup");
            Assert.Contains("MenuGroup Name Updated   Successfully", site.Html);

            site.Get("MenuGroupCreation.aspx");
            // The row's dropdown carries the new group id in the same post as the FOOD row's
            // MenuGroupLink command.
            RowCommand(site, "MenuGroupCreation.aspx", "grdGroupMenuLink", "FOOD", "MenuGroupLink", F(InRow(site, "grdGroupMenuLink", "FOOD", "cmbgroupsMenu"), id));
            Assert.Contains("MenuGroup assigned Successfully", site.Html);
            // The join on the saved id proves both the link and the rename.
            Assert.Equal(id + "|TEST SWEETS MENU", Db.Scalar("SELECT CONCAT(m.Menugroupid, '|', g.MenuGroupName) FROM milalixoutlet1.menu m JOIN milalixoutlet1.menugroup g ON g.MenuGroupid=m.Menugroupid WHERE m.CategoryId=2"));
        }
        finally
        {
            // Unlinks category 2 before deleting the groups; 'TEST %' covers both the first and
            // the renamed group name.
            Db.Execute("UPDATE milalixoutlet1.menu SET Menugroupid=0 WHERE CategoryId=2");
            Db.Execute("DELETE FROM milalixoutlet1.menugroup WHERE MenuGroupName LIKE 'TEST %'");
        }
    }

    [Fact]
    public void InventoryPackageAsksForThePackageThenAddsItemsAndSetsItsPrice()
    {
        using var module = new Module("INVENTORYPACKAGE");
        using var site = SignedIn();
        try
        {
            site.Get("InventoryPackage.aspx");
            // Lists the beverage items with quantity boxes, then saves before a master package is
            // chosen, which must be refused.
            site.PostBack("InventoryPackage.aspx", F("cmbPISearch", "4", "txtPISearchVal", "BEVERAGES"), "btnPISearch");
            site.PostBack("InventoryPackage.aspx", F(InRow(site, "grdPIInventoryView", "Kopi O", "txtQty"), "2"), "btnSave");
            Assert.Contains("Select the Master Package before Add Items..", site.Html);

            site.PostBack("InventoryPackage.aspx", F("cmbSearch", "3", "txtSearchVal", "Breakfast"), "btnSearch");
            RowCommand(site, "InventoryPackage.aspx", "grdInventory", "Breakfast Set", "Select");
            // After Select, the form holds 9101, the package's InventoryID that the queries below
            // use.
            Assert.Contains("value=\"9101\"", site.Html);
            // Kopi O is in another package too: it stays there
            Db.Execute("INSERT INTO milalixoutlet1.inventorypackage (PackageID, InventoryID, PackageInventoryID, Quantity) VALUES (900001, 9102, 1001, 1)");
            site.PostBack("InventoryPackage.aspx", F("cmbPISearch", "4", "txtPISearchVal", "BEVERAGES"), "btnPISearch");
            site.PostBack("InventoryPackage.aspx", F(InRow(site, "grdPIInventoryView", "Kopi O", "txtQty"), "2", InRow(site, "grdPIInventoryView", "Teh Tarik", "txtQty"), "1"), "btnSave");
            Assert.Contains("Inventory Package Items added successfully.", site.Html);
            // GROUP_CONCAT sorted by PackageInventoryID gives 1001x2.000,1002x1.000 for Kopi O at
            // 2 and Teh Tarik at 1; the quantity column shows three decimals.
            Assert.Equal("1001x2.000,1002x1.000", Db.Scalar("SELECT GROUP_CONCAT(CONCAT(PackageInventoryID, 'x', Quantity) ORDER BY PackageInventoryID) FROM milalixoutlet1.inventorypackage WHERE InventoryID=9101"));
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM milalixoutlet1.inventorypackage WHERE InventoryID=9102"));

            site.PostBack("InventoryPackage.aspx", F("txtFinalPackagePrice", "9.50"), "btnSetPackagePrice");
            Assert.Contains("Inventory Package Price saved successfully.", site.Html);
            // Assert.Equal compares decimals by value, so 9.50m matches 9.5 whatever its scale,
            // but the column must come back as decimal.
            Assert.Equal(9.50m, Db.Scalar("SELECT PackageValue FROM milalixoutlet1.inventory WHERE InventoryID=9101"));
        }
        finally
        {
            Db.Execute("DELETE FROM milalixoutlet1.inventorypackage WHERE InventoryID IN (9101, 9102)");
            // Returns package 9101 to its seeded type and price after the price step changed
            // PackageValue.
            Db.Execute("UPDATE milalixoutlet1.inventory SET PackageType=2, PackageValue=8.00 WHERE InventoryID=9101");
            Db.Execute("UPDATE milalixoutlet1.runningnumber SET RunningNo=0 WHERE ModuleName='InventoryPackage'");
        }
    }

    [Fact]
    public void TaxMasterShowsAndSavesTheBranchTaxes()
    {
        using var module = new Module("INVENTORY");
        using var site = SignedIn();
        try
        {
            site.Get("TaxMaster.aspx");
            Assert.Contains("value=\"GST\"", site.Html);
            site.PostBack("TaxMaster.aspx", F("txtGST", "VAT", "txtGSTTaxValue", "8", "txtTax3", "ECO", "txtTax3TaxValue", "2"), "btnSubmit");
            Assert.Contains("Tax Setting Updated Successfully", site.Html);
            // The posted 8 is stored as a fraction, 8 / 100 = 0.08, which the column shows as
            // 0.0800.
            Assert.Equal("VAT|0.0800", Db.Scalar("SELECT CONCAT(TaxName, '|', Tax) FROM milalixoutlet1.tax WHERE TaxID=2"));
            Assert.Equal("ECO|0.0200", Db.Scalar("SELECT CONCAT(TaxName, '|', Tax) FROM milalixoutlet1.tax WHERE TaxID=3"));
        }
        finally
        {
            // The cleanup resets the name, rate and flags of tax rows 2 and 3 and the AddOn and
            // TaxOnTax flags of every row from 1 to 6.
            Db.Execute("UPDATE milalixoutlet1.tax SET TaxName='GST', Tax=0.09, AddOn=1, TaxOnTax=1 WHERE TaxID=2");
            Db.Execute("UPDATE milalixoutlet1.tax SET TaxName='Tax3', Tax=0, AddOn=0, TaxOnTax=0 WHERE TaxID=3");
            Db.Execute("UPDATE milalixoutlet1.tax SET AddOn=1, TaxOnTax=0 WHERE TaxID=1");
            Db.Execute("UPDATE milalixoutlet1.tax SET AddOn=0, TaxOnTax=0 WHERE TaxID IN (4, 5, 6)");
        }
    }
}
