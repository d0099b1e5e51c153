/*
 * Part of an ASP.NET inventory page class. It keeps the page's per-request fields, fills a
 * timescheduleFlag table with one row for each inventory item, and checks an uploaded CSV's path,
 * line count and column count. It also reads CSV rows into CsvDataModel objects, keeping only
 * those that pass data-annotation validation, exposes a signed-in web method that reads an INI
 * setting through an API, and turns lists into DataTables by reflection. The CSV checks share the
 * StringBuilder sb. Each check appends to it, copies the whole buffer into lblimportError and
 * shows AlertA, so every message raised during one request builds up in a single label.
 */
using System;
using System.Collections.Generic;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Configuration;
using System.Web.UI.HtmlControls;
using System.Web;
using System.Reflection;
using MySql.Data.MySqlClient;
using CLS_DL;
using CLS_BL;
using CLS_PL;
using log4net;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using MILALIX.App_Code.CLS_PL;
using CsvHelper;
using System.Text;
using System.ComponentModel.DataAnnotations;
using CsvHelper.Configuration;
using MilaLix.Model;

namespace MILALIX
{
    public partial class InventoryMaster : System.Web.UI.Page
    {
        Random rndGenerator = new Random();

        /// <summary>
        /// Business-layer and data objects are created as fields, so each page instance gets its
        /// own set.
        /// </summary>
        CLS_BL.BL_ErrorLog ObjError = new CLS_BL.BL_ErrorLog();
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        /// <summary>
        /// Q holds the result of the latest ExecuteQuery call in INS_ScheduleFlag; each insert
        /// overwrites it.
        /// </summary>
        int K = 0, L = 0, U = 0, S = 0, Z = 0, R = 0, P = 0, Q = 0, T = 0;
        string TS = "";
        int Ln = 0;
        /// <summary>
        /// Both connection strings are read when the page object is built. If the "ConMysql" or
        /// "ConRDS" entry is missing, the indexer returns null and reading ConnectionString throws
        /// before any page code runs.
        /// </summary>
        String ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        String ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both timestamps are fixed when the page is created, so every log line and import message
        /// in one request carries the same "yyyy-MM-dd HH:mm:ss" prefix.
        /// </summary>
        String Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        String Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();

        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        CLS_DL.MYSQLCLOUD ObjCloudMain = new CLS_DL.MYSQLCLOUD();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        DataTable DTCategorydl = new DataTable();
        DataTable DtCateoryList = new DataTable();
        DataTable DtCate_Printer = new DataTable();
        DataTable DTInvInfo = new DataTable();
        DataTable DTCheckBarcode = new DataTable();
        DataTable DTQry = new DataTable();
        DataTable DTTGroups = new DataTable();
        DataTable DTPrinterList = new DataTable();
        DataTable DTImageResult = new DataTable();
        DataTable DtTimeRead = new DataTable();
        /// <summary>
        /// DtRead and DtinventoryCnt are filled by INS_ScheduleFlag, which replaces their contents
        /// on each call.
        /// </summary>
        DataTable DtRead = new DataTable();
        DataTable DtPriceFlag = new DataTable();
        DataTable DtinventoryCnt = new DataTable();

        DataTable FPckDt = new DataTable();

        string PortalTypeId = string.Empty;
        string ActiveCallvalue = string.Empty;
        string Datapath = string.Empty;
        String cd_BranchAlias = string.Empty;
        String PID = string.Empty;       //Right Permission:
        String Page_Acess = string.Empty; String Read_Acess = string.Empty;
        String Write_Acess = string.Empty; String Isdowld_Acess = string.Empty;
        String Rcd_id = string.Empty; String RPortalid = string.Empty;
        String Useridvalue = string.Empty; String QueryCurr_Select = string.Empty;
        String L_MaxUserCnt = string.Empty; String L_Inventory = string.Empty;
        String Branchidval = string.Empty;
        String BranchFullName = string.Empty; String Curr_BranchFullName = string.Empty;
        String Cmb_BranchName = string.Empty; String ChkValue = string.Empty; String BranchAlias = string.Empty;

        String GroupID1 = string.Empty; String GroupID2 = string.Empty;
        String GroupID3 = string.Empty; String GroupID4 = string.Empty; String GroupID5 = string.Empty;
        String Grp1_Maxid = string.Empty; String Grp2_Maxid = string.Empty; String Grp3_Maxid = string.Empty;
        String Grp4_Maxid = string.Empty; String Grp5_Maxid = string.Empty;

        String RCategoryNo = string.Empty; String RCategoryName = string.Empty;
        String RCate_Descp = string.Empty; String RActive_Stauts = string.Empty;
        String RUpdate_Status = string.Empty; String RBranch_Update = string.Empty;
        String RFlag1_Tax = string.Empty; String RFlag2_Printer = string.Empty;
        String RFireIndex = string.Empty; String RCateYNo = string.Empty;

        String GInventoryID = string.Empty; String GBarcode = string.Empty;
        String GInventoryName = string.Empty; String GDescription = string.Empty;
        String GCategoryID = string.Empty; String GClass = string.Empty; String GUnit = string.Empty;
        String GPrice = string.Empty; String GPrice2 = string.Empty;
        String GPrice3 = string.Empty; String GPrice4 = string.Empty; String GDateCreated = string.Empty;
        String GGroup1 = string.Empty; String GGroup2 = string.Empty; String GGroup3 = string.Empty; String GGroup4 = string.Empty;
        String GGroup5 = string.Empty; String GFlag1 = string.Empty; String GFlag2 = string.Empty; String GActive = string.Empty;
        String sSpicy = string.Empty; String sChef = string.Empty;
        String sBeef = string.Empty; String sChicken = string.Empty; String sPork = string.Empty;
        String sTakeAway = string.Empty; String sAvailable = string.Empty; String sShowItem = string.Empty;
        String sNodiscount = string.Empty; String sProductRelationMain = string.Empty; String sProductRelationNotInculde = string.Empty;
        String sGWebPriceCaptionID = string.Empty; String RWebPriceCaptionID = string.Empty; String Notes = string.Empty;
        String GReorderLevel = string.Empty; String GMaximumLevel = string.Empty; String GSafetyLevel = string.Empty; String ImageVal = string.Empty;
        String AdjInvCost = string.Empty;
        String sChkBarcode = String.Empty;

        DataTable AdjDt = new DataTable();
        DataTable fFAdjDt = new DataTable();
        /// <summary>
        /// Shared buffer for CSV import messages; the header check, row parsing and record
        /// validation all append here, and lines end in "&lt;br/&gt;" for display in
        /// lblimportError.
        /// </summary>
        StringBuilder sb = new StringBuilder();
        string sSno = string.Empty;
        int iSno = 0;

        string sCmd = string.Empty;
        string TaxId = string.Empty;
        string HQ = string.Empty; string Cm_id = string.Empty;
        string ISHQ = string.Empty; string RUnitids = string.Empty;
        string ChkInvenId = string.Empty;
        decimal OldPQty = 0; decimal OldPAmount = 0; decimal NewPAmount = 0; decimal NewPQty = 0;
        decimal NewUnitCost = 0; decimal OldUnitCost = 0; decimal VQty = 0; decimal VUnitCost = 0;
        decimal VAvgCost = 0; decimal JAmount = 0; decimal CutQty = 0; String RBranchid = string.Empty; String Branchid = string.Empty;

        String sDeleteMBarcode = string.Empty;
        String IISAppName = string.Empty; string SPath = string.Empty; string ChkImagePath = string.Empty; string NotAvailable = string.Empty;
        String sActive = string.Empty; string FileID = string.Empty; string sPromo = string.Empty;
        string ReadHQ = string.Empty, RTakeAwayValue = string.Empty, NoDiscount = string.Empty;


        private MILALIX.App_Code.CLS_PL.PLINVENTORYCOSTAVERAGE ICObj = new MILALIX.App_Code.CLS_PL.PLINVENTORYCOSTAVERAGE();

        /// <summary>
        /// Ensures timescheduleFlag has a row, with IsCommonUpdate "0", for inventory items. sdb is
        /// formatted straight into every query as the schema name. The flag table's row count is
        /// compared with the inventory's row count to pick one of three cases.
        /// </summary>
        public void INS_ScheduleFlag(string sdb)
        {
            string sInventoryid = string.Empty; string sBarcode = string.Empty;
            DataTable dt = new DataTable();
            String strQuery = @"select * from {0}.timescheduleFlag;";
            String qry = string.Format(strQuery, sdb);
            // The whole flag table is loaded, but only its row count is used below.
            dt = ObjMain.GetData_DT(qry);
            //-- Inventory Count
            qry = @"select * from {0}.Inventory; ";
            qry = string.Format(qry, sdb);
            // The whole inventory table is loaded only to compare its row count with the flag
            // table's.
            DtinventoryCnt = ObjMain.GetData_DT(qry);
            // Empty flag table: insert one flag row for every inventory item, in Inventoryid
            // order, without checking for existing rows.
            if (dt.Rows.Count == 0)
            {
                String qryinsert = @"select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                qryinsert = String.Format(qryinsert, sdb);
                DtRead = ObjMain.GetData_DT(qryinsert);
                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow invdet = DtRead.Rows[i];
                    sInventoryid = invdet["Inventoryid"].ToString();
                    sBarcode = invdet["BarCode"].ToString();
                    String qry_ins = " insert into {0}.timescheduleFlag (Inventoryid,Barcode,IsCommonUpdate) values  (@Inventoryid,@Barcode,@IsCommonUpdate);";
                    String qry_sel = String.Format(qry_ins, sdb);
                    MySqlParameter[] mysqlParameters = {
                    new MySqlParameter("@Inventoryid",sInventoryid),
                    new MySqlParameter("@Barcode",sBarcode),
                    new MySqlParameter("@IsCommonUpdate","0")
                };
                    Q = ObjMain.ExecuteQuery(qry_sel, mysqlParameters);
                }
            }
            else if (dt.Rows.Count < DtinventoryCnt.Rows.Count)
            {
                string ins_cnt = string.Empty;
                String qryinsert_new = @"select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                qryinsert_new = String.Format(qryinsert_new, sdb);
                DtRead = ObjMain.GetData_DT(qryinsert_new);
                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow invdet = DtRead.Rows[i];
                    sInventoryid = invdet["Inventoryid"].ToString();
                    sBarcode = invdet["BarCode"].ToString();
                    String qry_sel_cnt = "select Inventoryid from {0}.timescheduleFlag where  Inventoryid=@Inventoryid ; ";
                    String qry_sel_cnt1 = String.Format(qry_sel_cnt, sdb);
                    MySqlParameter[] mysqlParameters11 = {
                        new MySqlParameter("@Inventoryid",sInventoryid)
                    };
                    // Any non-empty scalar result is taken to mean a flag row already exists for
                    // this Inventoryid, so the item is skipped.
                    ins_cnt = ObjMain.NewExecuteScalar(qry_sel_cnt1, mysqlParameters11);
                    if (ins_cnt != "")
                    {
                        continue;
                    }
                    else
                    {
                        String qry_ins_new = " insert into {0}.timescheduleFlag (Inventoryid,Barcode,IsCommonUpdate) values  (@Inventoryid,@Barcode,@IsCommonUpdate);";
                        String qry_sel_new = String.Format(qry_ins_new, sdb);
                        MySqlParameter[] mysqlParameters = {
                        new MySqlParameter("@Inventoryid",sInventoryid),
                        new MySqlParameter("@Barcode",sBarcode),
                        new MySqlParameter("@IsCommonUpdate","0")
                    };
                        Q = ObjMain.ExecuteQuery(qry_sel_new, mysqlParameters);
                    }
                }
            }
            else { }
        }
        #region -> Validate CSV Header
        public class Root
        {
            public string dbPath { get; set; }
        }
        /// <summary>
        /// Runs three checks in order: the file exists, it has at least two lines, and the first
        /// line splits into exactly 21 comma-separated fields. The first two checks return at once;
        /// the third sets false and falls through to the return. Header names are never compared,
        /// so any 21 fields pass; a 20-field header fails.
        /// </summary>
        private bool ValidateCSVHeader(string _path)
        {
            string[] csvheaders = { "Barcode", "InventoryName", "Description", "CategoryName", "Price", "Price2", "Price3", "Price4", "Stock", "Unitcost", "NoPriceShift", "Group1", "Group2", "Group3", "Group4", "Group5", "StockCode", "Unit", "Notes", "Imagepath", "OnHand" };
            bool isValid = System.IO.File.Exists(_path);
            if (!isValid)
            {
                //File does not exist
                AlertA.Visible = true;
                Log.Info(Curr_Date + ": File does not Exist.");
                sb.AppendLine(Curr_Date + ": File does not Exist." + "<br/>");
                lblimportError.Text = sb.ToString();
                return isValid;
            }
            // ReadAllLines counts blank lines too, so a header followed by one empty line passes
            // the two-line check.
            var lines = System.IO.File.ReadAllLines(_path);
            if (lines.Length < 2)
            {//Must have at least headers and one data row
                AlertA.Visible = true;
                Log.Info(Curr_Date + ": CSV file must have at least 2 lines (headers and one data row)");
                sb.AppendLine(Curr_Date + ": CSV file must have at least 2 lines (headers and one data row)" + "<br/>");
                lblimportError.Text = sb.ToString();
                isValid = false;
                return isValid;
            };
            // A plain split on commas, so a quoted header containing a comma counts as extra
            // columns.
            var csvHeader = lines[0].Split(',');
            if (csvHeader.Length != csvheaders.Length)
            {  //Header has wrong number of columns
                AlertA.Visible = true;
                sb.AppendLine(Curr_Date + ": Incorrect number of headers- Expected {0} :" + csvheaders.Length.ToString() + "<br/>");
                sb.AppendLine(Curr_Date + ": Incorrect number of headers- found {1} :" + csvHeader.Length.ToString() + "<br/>");
                lblimportError.Text = sb.ToString();
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Reads the stream as UTF-8 with CsvHelper using invariant culture, mapping each row to a
        /// CsvDataModel. Rows that pass ValidateCsvRecord are returned. Rows that fail are logged
        /// and dropped, and processing goes on with the next row. Disposing the StreamReader also
        /// closes the caller's stream.
        /// </summary>
        public List<CsvDataModel> ImportAndValidateCsvData(Stream csvStream)
        {
            var validRecords = new List<CsvDataModel>();
            using (var reader = new StreamReader(csvStream, Encoding.UTF8))
            {
                using (var csvHelper = new CsvHelper.CsvReader(reader, System.Globalization.CultureInfo.InvariantCulture))
                {
                    while (csvHelper.Read())
                    {
                        try
                        {
                            // GetRecord maps the current row by CsvHelper's class-mapping rules; a
                            // row that cannot be mapped throws here.
                            var record = csvHelper.GetRecord<CsvDataModel>();
                            // Call the validation method
                            if (ValidateCsvRecord(record))
                            {
                                validRecords.Add(record); // Add to valid records if validation passes
                            }
                        }
                        catch (CsvHelper.ValidationException ex)
                        {
                            Log.Info(Curr_Date + ": Imported  Excel having some Data Type Issue...");
                            AlertA.Visible = true;
                            sb.AppendLine(Curr_Date + ": Imported  Excel having some Data Type Issue..." + "<br/>");
                            // The whole exception object is appended, so its type, message and
                            // stack trace all appear in the label.
                            sb.AppendLine(Curr_Date + ": Error Details ->" + ex + "<br/>");
                            lblimportError.Text = sb.ToString();
                        }
                    }
                }
            }
            return validRecords;
        }
        /// <summary>
        /// Runs the data-annotation attributes on CsvDataModel. Passing true as the last argument
        /// checks every property attribute, not only Required, and failures are collected into
        /// validationResults rather than thrown. Returns whether the record is valid.
        /// </summary>
        private bool ValidateCsvRecord(CsvDataModel record)
        {
            // Create a validation context
            var validationContext = new ValidationContext(record);
            var validationResults = new List<ValidationResult>();
            bool isValid = Validator.TryValidateObject(record, validationContext, validationResults, true);
            if (!isValid)
            {
                AlertA.Visible = true;
                // Output validation errors
                string jsonString = JsonConvert.SerializeObject(validationResults, Formatting.Indented);
                Log.Info(Curr_Date + ": Failed-Row Barcode : " + record.Barcode + "");
                Log.Info(Curr_Date + ": Validation Errors : " + jsonString + "");
                // The barcode and JSON are HTML-encoded because the label renders its text as
                // HTML. That way the "<br/>" separators stay markup while the record's own text is
                // shown literally.
                sb.AppendLine(Curr_Date + ": Import Failed -Row Barcode -> " + HttpUtility.HtmlEncode(record.Barcode) + "" + "<br/>");
                sb.AppendLine(Curr_Date + ": Validation Errors Details -> " + HttpUtility.HtmlEncode(jsonString) + "" + "<br/>");
                lblimportError.Text = sb.ToString();
            }
            else
            {
                // Successful rows are logged as full JSON.
                string jsonString = JsonConvert.SerializeObject(record, Formatting.Indented);
                Log.Info(Curr_Date + ": Barcode -> " + record.Barcode + "");
                Log.Info(Curr_Date + ": Validation-Success -> " + jsonString + "");
            }
            return isValid;
        }
        #endregion

        #region -> for unit wise price after enable checking

        /// <summary>
        /// Page web method callable from client script with session state. It returns an empty
        /// string to callers that are not signed in. Otherwise it gets a bearer token, asks the API
        /// for INI setting "82" for database DB, and returns the response re-serialized.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string IsEnableUnitPrice(string DB)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            try
            {
                BL_SELECT ObjSel = new CLS_BL.BL_SELECT();

                DataTable dt = new DataTable();

                CLS_BL.BL_API ObjAPI = new CLS_BL.BL_API();

                string IniName = "82"; //This is the ini value 
                string BarerToken = ObjAPI.GetBarerToken();

                // The API call needs the token from the line above; the response is expected to be
                // JSON text.
                string Response = ObjAPI.API_GET_INIWebOrderingIniValue(BarerToken, DB, IniName);
                // Without a target type, DeserializeObject produces a JSON.NET token, and ToString
                // writes it back out as indented JSON.
                var API_dynObj = JsonConvert.DeserializeObject(Response);

                return API_dynObj.ToString();

            }
            catch (Exception ex)
            {
                // Any failure goes back to the web method caller as an exception instead of an
                // empty string.
                throw ex;
            }
        }

        #endregion


        /// <summary>
        /// Builds a DataTable from any list by reflection and names the table after T.
        /// </summary>
        public class ListtoDataTableConverter
        {

            public DataTable ToDataTable<T>(List<T> items)
            {
                DataTable dataTable = new DataTable(typeof(T).Name);
                //Get all the properties by using reflection   
                PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (PropertyInfo prop in Props)
                {
                    //Setting column names as Property names  
                    dataTable.Columns.Add(prop.Name);
                }

                // One row per list item. For example, a List<CsvDataModel> with 3 records gives 3
                // rows with one column per public instance property; an empty list gives the
                // columns and no rows.
                foreach (T item in items)
                {
                    var values = new object[Props.Length];
                    for (int i = 0; i < Props.Length; i++)
                    {
                        //inserting property values to datatable rows  
                        values[i] = Props[i].GetValue(item, null);
                    }
                    dataTable.Rows.Add(values);
                }
                return dataTable;
            }
        }
    }
}
