/*
 * Integration tests that drive the inventory pages through a signed-in `Site` session, then check
 * both the returned HTML and the branch databases with SQL. Each test turns on a plan flag inside
 * a `using` scope and snapshots what it will change, such as running numbers, master/slave pairs,
 * quantities or costs. It then posts forms the way a browser would and restores the snapshot in a
 * `finally` block. `Value` and `RowCommand` read input values and grid postback links from the
 * latest HTML. `Upload` reaches into `Site` by reflection to send multipart posts. `Xlsx` builds a
 * workbook in memory for the spreadsheet import.
 */
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;
using static MILALIX.Tests.Site;

namespace MILALIX.Tests;

// Inventory catalogue pages (area inventory), as superadmin with the INVENTORY / UPDATEBRANCH plan flag on.
// Items made here have barcodes starting with TST and are removed after each test.
public class InventoryTests
{
    /// <summary>
    /// These names serve both as the branch alias the session signs in with and as the database
    /// prefix in every SQL query, written as `{db}.table`.
    /// </summary>
    const string Outlet = "milalixoutlet1", Hq = "milalixhq";

    /// <summary>
    /// Every test opens its own session at the outlet, including the test that checks rows written
    /// to the HQ database.
    /// </summary>
    static Site SignedIn() => Site.SignedIn(branch: Outlet);


    /// <summary>
    /// Finds an input whose name ends in `$` plus `id` and returns its `value` attribute, or null
    /// when none matches. Two alternatives cover either attribute order: name before value fills
    /// group 1, value before name fills group 2. For example, `name="a$b$txtInventoryName"
    /// value="Test Milo"` gives `Test Milo`. The text comes back as it is written in the HTML, with
    /// entities not decoded, and `id` goes into the pattern unescaped.
    /// </summary>
    static string Value(Site site, string id) =>
        Regex.Match(site.Html, "<input[^>]*name=\"[^\"]*\\$" + id + "\"[^>]*value=\"([^\"]*)\"|<input[^>]*value=\"([^\"]*)\"[^>]*name=\"[^\"]*\\$" + id + "\"") is var m && m.Success
            ? (m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value) : null;

    // Target and argument of a grid's command link (e.g. Select$1) in the row that shows `rowText`.
    static (string target, string arg) RowCommand(Site site, string grid, string rowText, string command)
    {
        // The non-greedy match with Singleline takes each `<tr>` up to its first `</tr>`, even
        // across line breaks. A row counts only if it shows `rowText` and also names the grid.
        foreach (Match row in Regex.Matches(site.Html, "<tr.*?</tr>", RegexOptions.Singleline))
            if (row.Value.Contains(rowText) && row.Value.Contains("$" + grid))
            {
                // In the rendered link the quotes are encoded as `&#39;`. Group 1 is the full
                // control name ending in `$grid`, and group 2 is the command with its row index,
                // such as `Select$1`. `command` is inserted into the pattern unescaped.
                var m = Regex.Match(row.Value, "__doPostBack\\(&#39;([^&]*\\$" + grid + ")&#39;,&#39;(" + command + "\\$\\d+)&#39;");
                if (m.Success) return (m.Groups[1].Value, m.Groups[2].Value);
            }
        // Throwing here makes the test fail with the row and grid named, rather than posting back
        // with empty values.
        throw new Xunit.Sdk.XunitException(rowText + " has no " + command + " in " + grid);
    }

    // Posts the page's form as multipart with one file in a FileUpload control, as a browser does.
    static void Upload(Site site, string page, string fileControl, string fileName, byte[] data, string button)
    {
        // the import pages save the file in the web root's FolderPath (~/Uploads/), which git does not keep
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            if (File.Exists(Path.Combine(dir.FullName, "001_MILALIX", "src", "Web.config")))
            {
                // CreateDirectory does nothing when the folder already exists. If no ancestor
                // folder holds the Web.config, the loop ends and nothing is created.
                Directory.CreateDirectory(Path.Combine(dir.FullName, "001_MILALIX", "src", "Uploads"));
                break;
            }
        // Reflection takes `Site`'s private `http` field so the upload goes through the same
        // client as the session's other requests. If the field is renamed, GetField returns null
        // and this line throws.
        var http = (HttpClient)typeof(Site).GetField("http", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(site);
        // Calls `Site`'s private static `FormFields` on the current HTML to collect the form's
        // fields. The collection expression becomes the single-element argument array.
        var form = (Dictionary<string, string>)typeof(Site).GetMethod("FormFields", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, [site.Html]);
        // An empty event target together with the button's name in the post makes WebForms raise
        // that button's click rather than a control's postback event.
        form["__EVENTTARGET"] = "";
        form[site.Name(button)] = "x";
        var content = new MultipartFormDataContent();
        // Each ordinary field becomes a plain text part under its own name.
        foreach (var f in form) content.Add(new StringContent(f.Value), f.Key);
        var file = new ByteArrayContent(data);
        file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
        // The file part is named after the FileUpload control and carries the file name, which the
        // server sees as the posted file.
        content.Add(file, site.Name(fileControl), fileName);
        // The post blocks on `.Result`, matching the synchronous style of the rest of the tests.
        var response = http.PostAsync(page, content).Result;
        // The response replaces the session's current HTML so that later `Value`, `RowCommand` and
        // `PostBack` calls read the page the upload returned. `Url` is not updated.
        typeof(Site).GetProperty("Html").SetValue(site, response.Content.ReadAsStringAsync().Result);
    }

    // A one-sheet .xlsx with text cells, the way a spreadsheet saves it.
    static byte[] Xlsx(params string[][] rows)
    {
        // Cells are written as inline strings, so the package needs no shared-strings part.
        var sheet = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
        for (int r = 0; r < rows.Length; r++)
        {
            // Row numbers are 1-based, so `rows[0]` becomes spreadsheet row 1.
            sheet.Append("<row r=\"" + (r + 1) + "\">");
            for (int c = 0; c < rows[r].Length; c++)
                sheet.Append("<c r=\"" + (char)('A' + c) + (r + 1) + "\" t=\"inlineStr\"><is><t>" + rows[r][c] + "</t></is></c>");
            sheet.Append("</row>");
        }
        sheet.Append("</sheetData></worksheet>");
        // These parts form the smallest package a reader can follow: content types, the root
        // relationship to the workbook, the workbook listing Sheet1, and its relationship to the
        // worksheet.
        var parts = new Dictionary<string, string>
        {
            ["[Content_Types].xml"] = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>",
            ["_rels/.rels"] = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>",
            ["xl/workbook.xml"] = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>",
            ["xl/_rels/workbook.xml.rels"] = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>",
            ["xl/worksheets/sheet1.xml"] = sheet.ToString(),
        };
        // The archive leaves the stream open, passing `true` as its last argument, so the bytes
        // can still be read after it is disposed.
        using var stream = new MemoryStream();
        // The archive must be disposed before `ToArray`, because closing it is what writes the
        // zip's directory. That is why its `using` block ends before the return.
        using (var zip = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Create, true))
            foreach (var p in parts)
                using (var w = new StreamWriter(zip.CreateEntry(p.Key).Open()))
                    w.Write(p.Value);
        return stream.ToArray();
    }

    /// <summary>
    /// Snapshots the branch's running numbers as text such as `ModuleA=12,ModuleB=7`. An empty
    /// table gives SQL NULL, which Convert.ToString turns into an empty string, so the restore loop
    /// then does nothing.
    /// </summary>
    static string RunningNumbers(string db) => Convert.ToString(Db.Scalar($"SELECT GROUP_CONCAT(CONCAT(ModuleName,'=',RunningNo)) FROM {db}.runningnumber"));

    // Removes the TST items of a branch with every row the pages wrote for them, and puts the running number back.
    static void RemoveTestItems(string db, string runningNo)
    {
        // Child rows are deleted when their InventoryID is above 5003 and does not belong to a
        // non-TST item. This also catches rows left by items that no longer exist, such as
        // delete-log rows. A non-TST item above 5003, such as 900001, keeps its rows, and IDs of
        // 5003 or below are never touched.
        foreach (var t in new[] { "inventorycostaverage", "priceflag", "timeschedule", "timescheduleflag", "inventorydeletelog", "filedetails", "inventoryadjust" })
            Db.Execute($"DELETE FROM {db}.{t} WHERE InventoryID > 5003 AND InventoryID NOT IN (SELECT InventoryID FROM {db}.inventory WHERE BarCode NOT LIKE 'TST%')");
        Db.Execute($"DELETE FROM {db}.inventory WHERE BarCode LIKE 'TST%'");
        // Master/slave pairs are removed when either side is a test barcode.
        Db.Execute($"DELETE FROM {db}.inventorymulticode WHERE SlaveBarcode LIKE 'TST%' OR MasterBarcode LIKE 'TST%'");
        // These are the two category names that `InventoryViewCreatesAnItemAtHq` creates.
        Db.Execute($"DELETE FROM {db}.inventorycategories WHERE CategoryName IN ('TSTCAT', 'FOO')");
        // Each `Module=No` pair from the snapshot is written back with parameters. A module that
        // appears only after the snapshot keeps its new number.
        foreach (string m in runningNo.Split(',', StringSplitOptions.RemoveEmptyEntries))
            Db.Execute($"UPDATE {db}.runningnumber SET RunningNo=@n WHERE ModuleName=@m", ("@n", m.Split('=')[1]), ("@m", m.Split('=')[0]));
    }

    /// <summary>
    /// Walks one item through create, duplicate check, search, select, update and delete on the
    /// outlet's master page.
    /// </summary>
    [Fact]
    public void InventoryMasterAddsFindsUpdatesAndDeletesAnItem()
    {
        using var module = new Module("INVENTORY");
        // The snapshot is taken before the session starts, so numbers consumed by anything the
        // page does are put back afterwards.
        string running = RunningNumbers(Outlet);
        using var site = SignedIn();
        // The `finally` block runs the cleanup even when an assertion fails part-way.
        try
        {
            site.Get("InventoryMaster.aspx");
            // The rendered script call carries the outlet alias, which shows the page opened for
            // the signed-in branch.
            Assert.Contains("Loadunitpricelable('" + Outlet + "')", site.Html);
            // The category id is read from the dropdown's option text rather than fixed. It is an
            // empty string if BEVERAGES is not listed.
            string beverages = Regex.Match(site.Html, "<option value=\"(\\d+)\">BEVERAGES<").Groups[1].Value;
            site.PostBack("InventoryMaster.aspx", F("txtBarcode", "TST901", "txtInventoryName", "Test Milo", "txtDescription", "Milo ice",
                "cmbCategoryName", beverages, "txtPrice1", "3.20", "chkTax2", "on", "cmbClass", "9"), "btnSubmit");
            Assert.Contains("Inventory Saved Successfully", site.Html);
            // CONCAT_WS joins the stored columns with `|`, so several of them are checked in a
            // single comparison.
            Assert.Equal("3.20|-1|10000010", Db.Scalar($"SELECT CONCAT_WS('|', Price, Active, Flag1) FROM {Outlet}.inventory WHERE BarCode='TST901'"));
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar($"SELECT COUNT(*) FROM {Outlet}.priceflag WHERE Barcode='TST901'")));

            // the same barcode again: the page's own check
            site.Get("InventoryMaster.aspx");
            // The page is loaded fresh first so the post carries a clean form for the second save.
            site.PostBack("InventoryMaster.aspx", F("txtBarcode", "TST901", "txtInventoryName", "Again", "txtDescription", "Again", "cmbCategoryName", beverages), "btnSubmit");
            Assert.Contains("Item already existing in the system", site.Html);

            // find it in the list, open it and change its price
            site.PostBack("InventoryMaster.aspx", F("cmbSearch", "2", "txtSearchVal", "TST9"), "btnSearch");
            // The grid's own Select link is replayed through `__EVENTTARGET` and
            // `__EVENTARGUMENT`, exactly as clicking the row would send it.
            var select = RowCommand(site, "grdInventoryView", "TST901", "Select");
            site.PostBack("InventoryMaster.aspx", F("__EVENTARGUMENT", select.arg), eventTarget: select.target);
            Assert.Equal("Test Milo", Value(site, "txtInventoryName"));
            // an empty web stock count is saved as 0, as the other numbers
            site.PostBack("InventoryMaster.aspx", F("txtPrice1", "3.60", "txtPrice2", "3.40", "txtWebstockcount", ""), "btnUpdateInv");
            Assert.Contains("Inventory Updated Successfully", site.Html);
            // Price2 is checked along with Price, and Class keeps the 9 set on create.
            Assert.Equal("3.60|3.40|9", Db.Scalar($"SELECT CONCAT_WS('|', Price, Price2, Class) FROM {Outlet}.inventory WHERE BarCode='TST901'"));

            // The item is searched for and selected again after the update, so `btnDelete` acts on
            // it.
            site.PostBack("InventoryMaster.aspx", F("cmbSearch", "2", "txtSearchVal", "TST9"), "btnSearch");
            select = RowCommand(site, "grdInventoryView", "TST901", "Select");
            site.PostBack("InventoryMaster.aspx", F("__EVENTARGUMENT", select.arg), eventTarget: select.target);
            site.PostBack("InventoryMaster.aspx", F(), "btnDelete");
            Assert.Contains("Inventory Deleted Successfully", site.Html);
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar($"SELECT COUNT(*) FROM {Outlet}.inventory WHERE BarCode='TST901'")));

            // "Select Branch" in the branch list opens the page again
            site.PostBack("InventoryMaster.aspx", F("cmbBranches", "Select Branch"), null, site.Name("cmbBranches"));
            // A response that starts with a page name would mean the name was written out as text.
            // `Url` must also end at the master page.
            Assert.False(site.Html.StartsWith("Inventory.aspx"), "the page name is written out instead of the page opened again");
            Assert.EndsWith("InventoryMaster.aspx", site.Url);
        }
        finally
        {
            RemoveTestItems(Outlet, running);
        }
    }

    [Fact]
    public void InventoryMasterImportsCsvAndSlavesAndKeepsAnImage()
    {
        using var module = new Module("INVENTORY");
        string running = RunningNumbers(Outlet);
        // All master/slave pairs are kept as `Master>Slave` text, because this test adds pairs and
        // removes one, and the `finally` block rebuilds the table from this text.
        string slaves = Convert.ToString(Db.Scalar($"SELECT GROUP_CONCAT(CONCAT(MasterBarcode,'>',SlaveBarcode)) FROM {Outlet}.inventorymulticode"));
        using var site = SignedIn();
        try
        {
            // the CSV export's own columns, with two new items (one in a new category) and opening stock
            site.Get("InventoryMaster.aspx");
            string page = site.Html;
            // The export link's control name is taken from the page, and posting it returns CSV
            // text in place of HTML.
            site.PostBack("InventoryMaster.aspx", F(), eventTarget: Regex.Match(page, "__doPostBack\\(&#39;([^&]*\\$lnkExcel)&#39;").Groups[1].Value);
            // The byte-order mark is trimmed and the first line is taken, so the import uses
            // exactly the columns the export writes.
            string header = site.Html.TrimStart('\uFEFF').Split('\n')[0].Trim();
            Assert.StartsWith("Barcode,InventoryName,Description,CategoryName,Price", header);
            Assert.Contains("Kopi O", site.Html);
            // The saved page HTML is put back so `Upload` posts the master page's form rather than
            // the CSV.
            typeof(Site).GetProperty("Html").SetValue(site, page);
            // Each row has 21 fields placed under the export header. TST802 names a category that
            // does not exist yet, TSTCAT.
            string csv = header + "\r\nTST801,Lime Juice,Lime Juice,BEVERAGES,4.5,4.5,4.5,4.5,10,1.2,0,,,,,,LJ1,PCS,,,10\r\n"
                + "TST802,Mee Goreng,Mee Goreng,TSTCAT,6,6,6,6,0,0,0,,,,,,MG1,PCS,,,0\r\n";
            Upload(site, "InventoryMaster.aspx", "FileUpload1", "items.csv", Encoding.UTF8.GetBytes(csv), "btnUpload");
            // The message is matched with the double space exactly as the page writes it.
            Assert.Contains("Inventory Imported  Successfully.", site.Html);
            Assert.Equal("4.50|10.000|1.2000", Db.Scalar($"SELECT CONCAT_WS('|', i.Price, c.PQuantity, c.UnitCost) FROM {Outlet}.inventory i JOIN {Outlet}.inventorycostaverage c ON c.InventoryID=i.InventoryID WHERE BarCode='TST801'"));
            Assert.Equal("TSTCAT", Db.Scalar($"SELECT c.CategoryName FROM {Outlet}.inventory i JOIN {Outlet}.inventorycategories c ON c.CategoryID=i.CategoryID WHERE BarCode='TST802'"));
            // the same item again with more stock at another cost: its cost becomes the average of the two, with no second cost adjustment
            site.Get("InventoryMaster.aspx");
            // This upload repeats TST801 with 10 more at cost 2 instead of 1.2.
            Upload(site, "InventoryMaster.aspx", "FileUpload1", "items.csv", Encoding.UTF8.GetBytes(header + "\r\nTST801,Lime Juice,Lime Juice,BEVERAGES,4.5,4.5,4.5,4.5,10,2,0,,,,,,LJ1,PCS,,,10\r\n"), "btnUpload");
            // The average is worked out as (10 × 1.2 + 10 × 2) / 20 = 32 / 20 = 1.6 over a
            // quantity of 20.
            Assert.Equal("20.000|1.6000", Db.Scalar($"SELECT CONCAT_WS('|', c.PQuantity, c.UnitCost) FROM {Outlet}.inventory i JOIN {Outlet}.inventorycostaverage c ON c.InventoryID=i.InventoryID WHERE BarCode='TST801'"));
            // A count of 1 shows that the second import added no second adjustment row with this
            // note.
            Assert.Equal(1L, Db.Scalar($"SELECT COUNT(*) FROM {Outlet}.inventoryadjust a JOIN {Outlet}.inventory i ON i.InventoryID=a.InventoryID WHERE BarCode='TST801' AND a.Notes='Excel-CloudImport-FC'"));

            // master / slave barcodes from a spreadsheet, then one removed from the master's list
            site.Get("InventoryMaster.aspx");
            // The spreadsheet gives M5001 two slaves, S5002 and S5003, under a header row.
            Upload(site, "InventoryMaster.aspx", "FileUploadMasterSlave", "ms.xlsx", Xlsx(["masterbarcode", "slavebarcode"], ["M5001", "S5002"], ["M5001", "S5003"]), "btnImportMSBarcode");
            Assert.Contains("Master and Slave Imported  Successfully", site.Html);
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar($"SELECT COUNT(*) FROM {Outlet}.inventorymulticode WHERE MasterBarcode='M5001' AND SlaveBarcode='S5003'")));
            site.PostBack("InventoryMaster.aspx", F("cmbSearch", "7", "txtSearchVal", "M5001"), "btnSearch");
            var select = RowCommand(site, "grdInventoryView", "M5001", "Select");
            site.PostBack("InventoryMaster.aspx", F("__EVENTARGUMENT", select.arg), eventTarget: select.target);
            // In the slave grid under the master, the Select command on S5003's row removes that
            // pair.
            var remove = RowCommand(site, "GrdSlaveListUnderMaster", "S5003", "Select");
            site.PostBack("InventoryMaster.aspx", F("__EVENTARGUMENT", remove.arg), eventTarget: remove.target);
            // This reads the whole table, so it holds only when no pair remains other than
            // M5001>S5002.
            Assert.Equal("M5001>S5002", Db.Scalar($"SELECT GROUP_CONCAT(CONCAT(MasterBarcode,'>',SlaveBarcode)) FROM {Outlet}.inventorymulticode"));

            // image: the browser posts it to the file service, then the page records it; Remove deletes it there
            using var files = new HttpClient();
            var form = new MultipartFormDataContent { { new StringContent("example-images-bucket"), "bucketName" }, { new StringContent("1"), "clientname" },
                { new StringContent(Outlet), "storeName" }, { new StringContent("Inventory"), "folder" }, { new ByteArrayContent([0x89, 0x50, 0x4E, 0x47]), "file", "TST801.png" } };
            // The file service's JSON answer gives the stored `dbPath`, and the page records that
            // value.
            string dbPath = JsonDocument.Parse(files.PostAsync("http://127.0.0.1:8091/api/FileService/Upload", form).Result.Content.ReadAsStringAsync().Result).RootElement.GetProperty("dbPath").GetString();
            // The page method is called with the same arguments the browser script sends after its
            // own upload.
            site.WebMethod("InventoryMaster.aspx", "SaveImagetoS3", new { branchalias = Outlet, Barcode = "TST801", data = dbPath });
            Assert.Equal(dbPath, Db.Scalar($"SELECT imagepath FROM {Outlet}.inventory WHERE BarCode='TST801'"));
            site.Get("InventoryMaster.aspx");
            // The item is loaded by barcode so that its image shows and `btnRemove` acts on it.
            site.PostBack("InventoryMaster.aspx", F("txtBarcode", "TST801"), "btnSearchBarcode");
            Assert.Contains("/api/FileService/" + dbPath, site.Html);
            site.PostBack("InventoryMaster.aspx", F(), "btnRemove");
            Assert.Contains("Image Removed!", site.Html);
            // After Remove, the service answers 404 for that path.
            Assert.Equal(System.Net.HttpStatusCode.NotFound, files.GetAsync("http://127.0.0.1:8091/api/FileService/" + dbPath).Result.StatusCode);
        }
        finally
        {
            RemoveTestItems(Outlet, running);
            // The table is emptied and rebuilt from the snapshot. An empty snapshot leaves it
            // empty.
            Db.Execute($"DELETE FROM {Outlet}.inventorymulticode");
            foreach (string pair in slaves.Split(',', StringSplitOptions.RemoveEmptyEntries))
                Db.Execute($"INSERT INTO {Outlet}.inventorymulticode (MasterBarcode, SlaveBarcode) VALUES (@m, @s)", ("@m", pair.Split('>')[0]), ("@s", pair.Split('>')[1]));
        }
    }

    [Fact]
    public void InventoryViewCreatesAnItemAtHq()
    {
        using var module = new Module("INVENTORY");
        // The snapshot is taken from the HQ database because that is where this page writes, even
        // though the session is signed in at the outlet.
        string running = RunningNumbers(Hq);
        using var site = SignedIn();
        try
        {
            site.Get("InventoryView.aspx");
            Assert.Contains("Kopi O", site.Html);
            // The first save leaves out the category to check the page's own required-category
            // message.
            site.PostBack("InventoryView.aspx", F("txtBarcode", "TST701", "txtInventoryName", "View Item", "txtDescription", "View Item"), "btnSubmit");
            Assert.Contains("You must select the CategoryName", site.Html);
            string food = Regex.Match(site.Html, "<option value=\"(\\d+)\">FOOD<").Groups[1].Value;
            site.PostBack("InventoryView.aspx", F("txtBarcode", "TST701", "txtInventoryName", "View Item", "txtDescription", "View Item",
                "cmbCategoryName", food, "txtPrice1", "5.50", "txtMaximum", "40", "txtSafty", "4", "cmbClass", "9"), "btnSubmit");
            Assert.Contains("Inventory Created Successfully", site.Html);
            // The values are read back from the HQ database, not the outlet's.
            Assert.Equal("5.50|40|4|00000000|9", Db.Scalar($"SELECT CONCAT_WS('|', Price, MaxiumLevel, SafetyLevel, Flag1, Class) FROM {Hq}.inventory WHERE BarCode='TST701'"));

            // a new category with no tax or printer kept: nothing chosen, as CategoryMaster saves it
            site.Get("InventoryView.aspx");
            // A fresh page load makes the category save post only the category fields.
            site.PostBack("InventoryView.aspx", F("txtCategoryName", "TSTCAT", "txtCategoryDescription", "Test category"), "btnSaveCategory");
            Assert.Contains("Category Name Created", site.Html);
            Assert.Equal("00000000|00000000000000000000", Db.Scalar($"SELECT CONCAT_WS('|', Flag1, Flag2) FROM {Hq}.inventorycategories WHERE CategoryName='TSTCAT'"));
            // a name that begins another category's name (FOOD) is a new category
            site.PostBack("InventoryView.aspx", F("txtCategoryName", "FOO", "txtCategoryDescription", "Test category"), "btnSaveCategory");
            Assert.Contains("Category Name Created", site.Html);
        }
        finally
        {
            // Cleanup runs against HQ, which also removes the TSTCAT and FOO categories.
            RemoveTestItems(Hq, running);
        }
    }

    [Fact]
    public void InventoryAdjustsTheStockOfAnItem()
    {
        using var module = new Module("INVENTORY");
        // Item 1003's quantity is saved so the `finally` block can put it back.
        object before = Db.Scalar($"SELECT PQuantity FROM {Outlet}.inventorycostaverage WHERE InventoryID=1003");
        // The highest AdjustID is saved, or 0 for an empty table, so that only rows added by this
        // test are found and deleted.
        object lastAdjust = Db.Scalar($"SELECT IFNULL(MAX(AdjustID), 0) FROM {Outlet}.inventoryadjust");
        using var site = SignedIn();
        try
        {
            site.Get("Inventory.aspx");
            // Submitting with nothing added yet checks the empty-list message.
            site.PostBack("Inventory.aspx", F(), "btnAdjustStockSubmit");
            Assert.Contains("Inventory Items Not Added to Adjust", site.Html);
            site.Get("Inventory.aspx");
            // `qtyField` stays null if no row shows B1003. If several rows match, the last one
            // wins.
            string qtyField = null;
            foreach (Match row in Regex.Matches(site.Html, "<tr.*?</tr>", RegexOptions.Singleline))
                if (row.Value.Contains(">B1003<"))
                    qtyField = Regex.Match(row.Value, "name=\"([^\"]*\\$txtAdjust5)\"").Groups[1].Value;
            // The quantity goes in under the row's full control name, which is how the grid input
            // is posted.
            site.PostBack("Inventory.aspx", F(qtyField, "5"), "btnSave");
            Assert.Contains("Items Added to ADJUST Section", site.Html);
            site.Get("Inventory.aspx");
            site.PostBack("Inventory.aspx", F(), "btnAdjustStockSubmit");
            Assert.Contains("Inventory Stock Adjusted Successfully", site.Html);
            // The stock must rise by exactly the 5 that was added.
            Assert.Equal(Convert.ToDecimal(before) + 5, Convert.ToDecimal(Db.Scalar($"SELECT PQuantity FROM {Outlet}.inventorycostaverage WHERE InventoryID=1003")));
            Assert.Equal(5m, Convert.ToDecimal(Db.Scalar($"SELECT AdjustQuantity FROM {Outlet}.inventoryadjust WHERE InventoryID=1003 AND AdjustID > @a", ("@a", lastAdjust))));
        }
        finally
        {
            Db.Execute($"UPDATE {Outlet}.inventorycostaverage SET PQuantity=@q WHERE InventoryID=1003", ("@q", before));
            Db.Execute($"DELETE FROM {Outlet}.inventoryadjust WHERE AdjustID > @a", ("@a", lastAdjust));
        }
    }

    [Fact]
    public void UpdateInventoryCopiesHqUnitsToTheOutlet()
    {
        // This test runs under the UPDATEBRANCH plan flag instead of INVENTORY.
        using var module = new Module("UPDATEBRANCH");
        // The test unit is added at HQ before the session starts, so the copy has something new to
        // carry to the outlet.
        Db.Execute($"INSERT INTO {Hq}.inventoryunits (UnitID, Unit) VALUES (990, 'TSTU')");
        // The HQ cost of item 5001 is saved, because the test changes it and the copy then spreads
        // it to the outlet.
        object cost = Db.Scalar($"SELECT UnitCost FROM {Hq}.inventorycostaverage WHERE InventoryID=5001");
        using var site = SignedIn();
        try
        {
            site.Get("UpdateInventory.aspx");
            Assert.Contains("Post Function", site.Html);
            site.PostBack("UpdateInventory.aspx", F("cmbBranches", "2", "chkUnits", "on"), "btnUpdateInventory");
            Assert.Contains("Update Branch (Inventory Information) completed Successfully", site.Html);
            // The unit row reaches the outlet with the same id.
            Assert.Equal("TSTU", Db.Scalar($"SELECT Unit FROM {Outlet}.inventoryunits WHERE UnitID=990"));
            // unit costs only: the outlet's own item (900001, not at HQ) keeps its cost
            Db.Execute($"UPDATE {Hq}.inventorycostaverage SET UnitCost=2.5 WHERE InventoryID=5001");
            site.Get("UpdateInventory.aspx");
            site.PostBack("UpdateInventory.aspx", F("cmbBranches", "2", "chkInventoryCostAverageCostOnly", "on"), "btnUpdateInventory");
            // Item 5001 takes HQ's 2.5, shown with four decimals, while item 900001 keeps 1.2000.
            Assert.Equal("2.5000|1.2000", Db.Scalar($"SELECT CONCAT((SELECT UnitCost FROM {Outlet}.inventorycostaverage WHERE InventoryID=5001),'|',(SELECT UnitCost FROM {Outlet}.inventorycostaverage WHERE InventoryID=900001))"));
        }
        finally
        {
            // Both databases get 5001's original cost back, because the copy wrote it to the
            // outlet too.
            Db.Execute($"UPDATE {Hq}.inventorycostaverage SET UnitCost=@c WHERE InventoryID=5001", ("@c", cost));
            Db.Execute($"UPDATE {Outlet}.inventorycostaverage SET UnitCost=@c WHERE InventoryID=5001", ("@c", cost));
            Db.Execute($"DELETE FROM {Hq}.inventoryunits WHERE UnitID=990");
            Db.Execute($"DELETE FROM {Outlet}.inventoryunits WHERE UnitID=990");
        }
    }

    /// <summary>
    /// Only reads data, so this test needs no cleanup block.
    /// </summary>
    [Fact]
    public void InventoryListReportShowsACategorysItemsAndStock()
    {
        using var module = new Module("INVENTORY");
        using var site = SignedIn();
        site.Get("InventoryListReport.aspx");
        Assert.Contains("BEVERAGES", site.Html);
        // Choosing "One category" through the dropdown's autopostback brings up the category
        // choice.
        site.PostBack("InventoryListReport.aspx", F("cmbInventory", "One category"), eventTarget: site.Name("cmbInventory"));
        string food = Regex.Match(site.Html, "<option value=\"(\\d+)\">FOOD<").Groups[1].Value;
        site.PostBack("InventoryListReport.aspx", F("cmbCategory", food), eventTarget: site.Name("cmbCategory"));
        // B2001 must appear and B1001 must not, so only FOOD items are listed.
        Assert.Contains(">B2001<", site.Html);
        Assert.DoesNotContain(">B1001<", site.Html);
        // The expected on-hand total is PQuantity − (CutQuantity + RetailQty), summed over the
        // category; for example 10 − (2 + 1) = 7 for one item.
        object onHand = Db.Scalar($"SELECT SUM(c.PQuantity - (c.CutQuantity + c.RetailQty)) FROM {Outlet}.inventory i JOIN {Outlet}.inventorycostaverage c ON c.InventoryID=i.InventoryID WHERE i.CategoryID=@c", ("@c", food));
        // The number is formatted with three decimals in the invariant culture so it matches the
        // label's text.
        Assert.Contains("lblOnHandTotal\">" + Convert.ToDecimal(onHand).ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + "<", site.Html);
    }
}
