/*
 * Shows one stock return between two branches and lets the user confirm it. Page_Load first checks
 * the session and picks the branch alias from the session's role flags. On the first request that
 * has a ReturnNo query string, it resolves the two branch databases, fills the header text boxes
 * and the item grid from the sending branch's database, and saves FromDB and ReturnID in session.
 * btnConfirmReturn_Click then uses that saved FromDB to set ReturnFlag to 1 and store the notes.
 * Static page methods return the same return, detail and branch rows as JSON to client script,
 * each behind a sign-in check.
 */
using System;
using System.Net.Mail;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Xml.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Dynamic;
using System.Linq;
using CLS_BL;
using CLS_DL;
using CLS_PL;
using MySql.Data.MySqlClient;
using System.ComponentModel;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Web.Services;
using System.Configuration;
using System.Web.UI.WebControls.WebParts;
using AjaxControlToolkit;
using System.Data.Common;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Web.Services.Description;
using System.Web.UI.DataVisualization.Charting;
using System.Web.DynamicData;
using System.Web.Security;



namespace MILALIX
{
    public partial class ReturnStockTransfer : System.Web.UI.Page
    {

        /// <summary>
        /// Business-layer helpers shared by the page methods; ObjSel resolves branch database
        /// names, branch IDs, return IDs and branch prefixes.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        /// <summary>
        /// These hold the result codes of the last insert or update; iUpdateReturn is set by
        /// btnConfirmReturn_Click from ObjCloud.ExecuteQuery.
        /// </summary>
        int iInsertHeader = 0;
        int iInsertDetail = 0;
        int iUpdateReturn = 0;
        int UpdateFromInventoryCostAverageTable = 0;

        int M = 0, N = 0, O = 0, P = 0, UpdateTransferHeader= 0, iGetFromBranch = 0;

        /// <summary>
        /// Both connection strings are read from configuration each time the page object is built,
        /// so each request reads them; GenerateRetrunNo opens its own connection with ConStr_Rds.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Taken once per page instance, which means once per request, in MySQL datetime text form;
        /// InsertReturnHeader writes Curr_Date as the ReturnDate.
        /// </summary>
        private string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        private string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");

        private System.DateTime MonthstartDt;


        DataSet ds = new DataSet();

        MYSQLDB ObjMain = new MYSQLDB();
        MYSQLCLOUD ObjCloud = new MYSQLCLOUD();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();

        /// <summary>
        /// Page-level result tables: GetTransferStockHeader fills DTTransferStock and GetFromBranch
        /// fills DTGetFromBranch, so each later call replaces the previous result.
        /// </summary>
        DataTable DTTransferStock = new DataTable();
        DataTable DTInventory = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DtSearchInv = new DataTable();
        DataTable DTGetFromBranch = new DataTable();

        MYSQLCLOUD ObjMainCloud = new MYSQLCLOUD();

        decimal totaltaxableamount = default(decimal);
        decimal Gtotaltaxableamount = default(decimal);
        decimal totaltaxamount = default(decimal);
        decimal Gtotaltaxamount = default(decimal);

        string Branch;
        string Search;

        /// <summary>
        /// Per-request values that Page_Load copies from session; only the single-branch path sets
        /// Datapath and PortalTypeId.
        /// </summary>
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;

        /// <summary>
        /// PID is set to "3" only on the single-branch path of Page_Load.
        /// </summary>
        string PID = string.Empty;
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                
            }
            // Response.Redirect with just a URL ends the response, so nothing below runs for a
            // request with no signed-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The checks run in order and the first match wins. Super admin plus multi-branch
            // comes first, then super admin alone, then multi-branch alone, and those three all
            // need an empty PortalTypeId. The first case loads branches but leaves cd_BranchAlias
            // empty.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }


            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }

                // cmbBranches is a Label (see the designer), so its Text is the branch alias that
                // a loader or the query-string block put there.
                cd_BranchAlias = cmbBranches.Text;

            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName();
                }

                cd_BranchAlias = cmbBranches.Text;

            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // The branch selector is hidden here and the head-office branch from session
                // becomes both the greeting and the alias.
                lblBranchAliasName.Text = "Welcome&nbsp;&nbsp;" + Session["Branch_HQ"].ToString() + "&nbsp; !";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                PID = "3";
            }

            // Styling and loading happen only on the first request; on postbacks the text boxes
            // keep their values through view state.
            if (!IsPostBack)
            {
                txtReturnNo.CssClass = "form-control";
                txtFBranch.CssClass = "form-control";
                txtRefNo.CssClass = "form-control";
                txtRetrunDate.CssClass = "form-control";
                txtConfirm.CssClass = "form-control";
                txtReturnStatus.CssClass = "form-control";
                txtNotes.CssClass = "form-control";

                // ToBranch and FromBranch must also be present. The return number is read by
                // position, so ReturnNo must be the first parameter, as in
                // ?ReturnNo=...&ToBranch=...&FromBranch=....
                if (Request.QueryString["ReturnNo"] != null)
                {
                    string ToBranch1 = Request.QueryString["ToBranch"].ToString();
                    string FromBranch1 = Request.QueryString["FromBranch"].ToString();
                    string ReturnNo1 = Request.QueryString[0].ToString();

                    // db names
                    string ToDB = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), ToBranch1);
                    // Both full branch names are turned into database names relative to the
                    // session's head-office branch; the return rows are read from the sending
                    // branch's database.
                    string FromDB = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), FromBranch1);
                    // branch full name
                    cmbBranches.Text = ObjSel.GetBranchFullNameByDB(ToDB);
                    // The header must load first, because the ReturnID stored in session below is
                    // looked up from txtReturnNo.Text, which LoadReturnHeader fills.
                    LoadReturnHeader(FromDB, ReturnNo1, FromBranch1);
                    // The detail query is keyed by ReturnID, so the return number is first turned
                    // into its ID.
                    LoadReturnDetail(FromDB, GetReturnIDByReturnNo(FromDB, ReturnNo1.ToString()));
                    // FromDB is kept in session because btnConfirmReturn_Click needs it on the
                    // postback, when the query string is no longer read.
                    Session["FromDB"] = FromDB;
                    Session["ReturnID"] = ObjSel.GetReturnIDbyReturnNo(FromDB, txtReturnNo.Text);
                }
            }
            if (txtConfirm.Text == "1")
            {
            }
        }



        public void LoadBranchName4SuperAdmin()
        {
        }
        public void LoadBranchName()
        {
        }

        /// <summary>
        /// Fills the header text boxes from the first returnstock row that matches the return
        /// number. The schema is put in with string.Format and the return number goes in as a
        /// parameter. If no row matches, the text boxes keep their old values.
        /// </summary>
        public void LoadReturnHeader(string sDB, string sReturnNo, string sFromBranch)
        {
            DataTable dt = new DataTable();
            string sql = "Select *From {0}.returnstock where ReturnNo = @ReturnNo";
            var sqlFormat = string.Format(sql, sDB);

            MySqlParameter[] param1 =
                      {
                        new MySqlParameter("@ReturnNo", sReturnNo)
                       };

            dt = ObjMain.NewGetData_DT(sqlFormat, param1);
            if(dt.Rows.Count > 0)
            {
                txtReturnNo.Text = dt.Rows[0]["ReturnNo"].ToString();
                txtRefNo.Text = dt.Rows[0]["TransferNo"].ToString();
                txtConfirm.Text = dt.Rows[0]["ConfirmNo"].ToString();
                txtFBranch.Text = sFromBranch;
                txtRetrunDate.Text = dt.Rows[0]["ReturnDate"].ToString();
                // Only the text "0" shows PENDING; any other ReturnFlag value, including empty,
                // shows CONFIRMED.
                if (dt.Rows[0]["ReturnFlag"].ToString() == "0")
                {
                    txtReturnStatus.Text = "PENDING";
                }
                else
                    txtReturnStatus.Text = "CONFIRMED";
                txtNotes.Text = dt.Rows[0]["TNotes"].ToString();

            }
           
        }

        /// <summary>
        /// Binds the grid to the return's lines, joined to Inventory by Barcode inside the same
        /// database. sDB goes into both table names, once through {0} and once by concatenation. An
        /// unknown ReturnID binds an empty grid.
        /// </summary>
        public void LoadReturnDetail(string sDB, string sReturnID)
        {
            DataTable dt = new DataTable();
            string sql = "Select B.Barcode,InventoryName,Description,Unit,PackUnit,ReturnQuantity from {0}.returnstockdetail A  join " + sDB + ".Inventory B on A.Barcode = B.Barcode where ReturnID = @ReturnID; ";
            var sqlFormat = string.Format(sql, sDB);

            MySqlParameter[] param1 =
                      {
                        new MySqlParameter("@ReturnID", sReturnID)
                       };
            dt = ObjMain.NewGetData_DT(sqlFormat, param1);

            GrdReturnItems.DataSource = dt;
            GrdReturnItems.DataBind();
        }

        /// <summary>
        /// Reads one receivestock row by receiveid, with its dates cut to yyyy-MM-dd by
        /// date_format. It puts the transfer date into the return-date box and the confirm number
        /// into the confirm box.
        /// </summary>
        public void GetTransferStockHeader(string sBranchAlias, string sTransferID)
        {
            string sql = "Select transferno,date_format(transferdate,'%Y-%m-%d') as transferdate,date_format(senddatetime,'%Y-%m-%d')  as senddatetime, confirmno,date_format(confirmdatetime,'%Y-%m-%d') as confirmdatetime, confirmflag from {0}.receivestock where receiveid = @receiveid;";

            var sqlFormat = string.Format(sql, sBranchAlias);

            MySqlParameter[] param1 =
                      {
                        new MySqlParameter("@receiveid", sTransferID)
                       };

            DTTransferStock = ObjMain.NewGetData_DT(sqlFormat, param1);
            if (DTTransferStock.Rows.Count > 0)
            {
                txtRetrunDate.Text = DTTransferStock.Rows[0]["TransferDate"].ToString();
                txtConfirm.Text = DTTransferStock.Rows[0]["confirmno"].ToString();
            }

        }

        /// <summary>
        /// Finds the sending branch of a receive by joining receivestock.frombranchid to
        /// branches.branchid in the same schema. The text box keeps its value when nothing matches.
        /// </summary>
        protected void GetFromBranch(string BranchAlias, string sReceiveID)
        {
            string sql = "Select BranchFullName from {0}.receivestock a join {0}.branches b on a.frombranchid = b.branchid where receiveid=@receiveid;";
            var Sqlformat = string.Format(sql, BranchAlias);

            MySqlParameter[] param1 =
                     {
                        new MySqlParameter("@receiveid", sReceiveID)
                      };
            DTGetFromBranch = ObjMain.NewGetData_DT(Sqlformat, param1);

            if(DTGetFromBranch.Rows.Count > 0)
            {
                txtFBranch.Text = DTGetFromBranch.Rows[0]["BranchFullName"].ToString();
            }           
        }

        /// <summary>
        /// Lists only the received lines with a non-zero RejectQuantity, with the unit fixed to
        /// 'PCS'. It binds them to the same grid the return detail uses, so whichever loader runs
        /// last decides what the grid shows.
        /// </summary>
        public void LoadReturnDetails(string Branch_AliasName, string sReceiveID)
        {
            string Sql = "Select B.Barcode,B.InventoryName,B.Description,'PCS' as unit,PackUnit,RejectQuantity as Rejected from {0}.receivestockdetail A Join  {0}.Inventory B on A.barcode=B.barcode where ReceiveID = @receiveid and RejectQuantity <> 0;";
            var sqlFormat = string.Format(Sql, Branch_AliasName);

            MySqlParameter[] param1 =
                      {
                        new MySqlParameter("@receiveid", sReceiveID)
                       };

            DT = ObjMain.NewGetData_DT(sqlFormat, param1);
            GrdReturnItems.DataSource = DT;
            GrdReturnItems.DataBind();
        }
        /// <summary>
        /// Resolves the sending and the head-office branch IDs by name, takes a new ReturnID from
        /// ObjSel, and inserts one pending ReturnStock row. That row has zero totals and empty
        /// transfer and confirm IDs.
        /// </summary>
        public void InsertReturnHeader(string BranchAlias)
        {
            string sFromBranchID = ObjSel.GetBranchIDbyName(BranchAlias, txtFBranch.Text.Trim());
            string sBranchID = ObjSel.GetBranchIDbyName(BranchAlias, Session["Branch_HQ"].ToString());
            string sReturnID = ObjSel.GenerateReturnID(BranchAlias).ToString();

            // The return number is the only user-entered value here, and it is passed through
            // MySqlHelper.EscapeString before it is put into the quoted literal.
            string sReturnNo = MySqlHelper.EscapeString(txtReturnNo.Text.Trim());
            string sReturnDate = Curr_Date;
            string sTransferID = "";
            string sConfirmID = "";

            double dSubTotal = 0.00;
            double dDiscount = 0.00;
            double dVat = 0.00;
            double dTotal = 0.00;

            int iAcceptTotal = 0;
            string EmployeeName = "";
            // ReturnFlag 0 is the value that LoadReturnHeader shows as PENDING.
            int iReturnFlag = 0;
            string SInvoiceNo = "";
            string sTermsNotes = "";

            string sqlheader = "Insert Into " + BranchAlias + ".ReturnStock(" +
                                                                "ReturnID," +
                                                                "FromBranchID," +
                                                                "ToBranchID," +
                                                                "ReturnNo," +
                                                                "ReturnDate," +
                                                                "TransferID," +
                                                                "ConfirmID," +
                                                                "Subtotal," +
                                                                "Discount," +
                                                                "GST," +
                                                                "TTotal," +
                                                                "AcceptTotal," +
                                                                "EmployeeName," +
                                                                "ReturnFlag," +
                                                                "SInvoiceNo," +
                                                                "TNotes" +
                                                                ")" +
                                            "Values('" + sReturnID + "'," +
                                                   "'" + sFromBranchID + "'," +
                                                   "'" + sBranchID + "'," +
                                                   "'" + sReturnNo + "'," +
                                                   "'" + sReturnDate + "'," +
                                                   "'" + sTransferID + "'," +
                                                   "'" + sConfirmID + "'," +
                                                   "'" + dSubTotal.ToString() + "'," +
                                                   "'" + dDiscount.ToString() + "'," +
                                                   "'" + dVat.ToString() + "'," +
                                                   "'" + dTotal.ToString() + "'," +
                                                   "'" + iAcceptTotal.ToString() + "'," +
                                                   "'" + EmployeeName + "'," +
                                                   "'" + iReturnFlag.ToString() + "'," +
                                                   "'" + SInvoiceNo + "'," +
                                                   "'" + sTermsNotes + "'" +
                                             ")";

            // The insert runs through ObjCloud, while the loaders read through ObjMain.
            iInsertHeader = ObjCloud.ExecuteNonQuery(sqlheader);

        }

        /// <summary>
        /// Walks every grid row and runs one ReturnStockDetail insert per row. The labels are found
        /// by their control IDs, and every row gets 0 for its ID columns.
        /// </summary>
        public void InsertDetails(string BranchAlias, string sReturnID)
        {
            int sTransferDetailID = 0;
            int sReturnDetailID = 0;
            int strokeid = 0;

            for (int j = 0; j <= GrdReturnItems.Rows.Count - 1; j++)
            {
                Label barcode1 = (Label)GrdReturnItems.Rows[j].Cells[0].FindControl("Barcode");
                Label inventory = (Label)GrdReturnItems.Rows[j].Cells[1].FindControl("inventoryname");
                Label description = (Label)GrdReturnItems.Rows[j].Cells[2].FindControl("description");
                double dPackUnit = 0;
                double dPrice = 0.00;
                string sqlDetail = "Insert Into " + BranchAlias + ".ReturnStockDetail(" +
                                                                "ReturnDetailID," +
                                                                "ReturnID," +
                                                                "TSDetailID," +
                                                                "Barcode," +
                                                                "PackUnit," +
                                                                "TransferPrice," +
                                                                "ReturnQuantity," +
                                                                "Reason" +
                                                                ")" +
                                                 "values(" + sTransferDetailID + "," +
                                                             sReturnDetailID + "," +
                                                             strokeid + "," +
                                                             "'" + barcode1.ToString() + "'," +
                                                             "'" + inventory.ToString() + "'," +
                                                             "'" + description + "'," +
                                                             "" + dPackUnit.ToString() + "," +
                                                             dPrice + ")";

                iInsertDetail = ObjCloud.ExecuteNonQuery(sqlDetail);
            }
        }

        /// <summary>
        /// Builds the next return number. It is "RT", then the destination branch's prefix, then a
        /// ten-digit counter.
        /// </summary>
        public void GenerateRetrunNo(string FromBranch_AliasName, string ToBranch)
        {
            string sReturnNo;
            string ReturnNo = string.Empty;

            String sBranch = Session["Branch_HQ"].ToString();

            // The prefix is looked up from the destination branch's full name under the session's
            // head-office branch.
            ReturnNo = "RT" + ObjSel.GetBranchPrefix(sBranch, ObjSel.GetBranchFullName(sBranch, ToBranch));

            int ReturnNo1;
            MySqlConnection mfilter = new MySqlConnection(ConStr_Rds);
            mfilter.Open();

            // The latest number is the ReturnNo of the row with the highest returnid in the
            // sending branch's schema, read over the RDS connection.
            string Sqlstr = string.Format("Select ReturnNo from {0}.ReturnStock order by returnid desc limit 1;", FromBranch_AliasName);

            MySqlCommand cmd1 = new MySqlCommand(Sqlstr, mfilter);
            sReturnNo = Convert.ToString(cmd1.ExecuteScalar());

            if (sReturnNo.Trim() != "")
            {
                // int.Parse needs the stored ReturnNo to be plain digits. For example, "41"
                // becomes 42 and formats as "0000000042" after the prefix.
                ReturnNo1 = int.Parse(sReturnNo) + 1;
                txtReturnNo.Text = ReturnNo + string.Format("{0:D10}", ReturnNo1);
            }
            else
            {
                // An empty table gives an empty scalar, so numbering starts at 0000000001.
                txtReturnNo.Text = ReturnNo + "0000000001";
            }
        }

        /// <summary>
        /// Returns the ReturnID of the first row with the given return number, or an empty string
        /// if there is none. btnConfirmReturn_Click passes the result to int.Parse, which throws
        /// FormatException on an empty string.
        /// </summary>
        public string GetReturnIDByReturnNo(string sDB, string sReturnNo)
        {
            string stock = string.Empty;
            DataTable dt = new DataTable();

            string sql = "Select ReturnID from {0}.returnstock where ReturnNo = @returnno";
            var sqlFormat = string.Format(sql, sDB);

            MySqlParameter[] param1 =
                      {
                        new MySqlParameter("@returnno", sReturnNo)
                       };
            dt = ObjMain.NewGetData_DT(sqlFormat, param1);
            if(dt.Rows.Count > 0)
            {
                stock = dt.Rows[0]["ReturnID"].ToString();
            }
            return stock;


        }

        protected void btnReceive_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Confirms the return shown on the page. FromDB must already be in session from the first
        /// load with a ReturnNo query string.
        /// </summary>
        protected void btnConfirmReturn_Click(object sender, EventArgs e)
        {

            string sDB = Session["FromDB"].ToString();
            // The ID is looked up again from the return-number text box, not taken from
            // Session["ReturnID"].
            int sReturnID = int.Parse(GetReturnIDByReturnNo(sDB, txtReturnNo.Text.Trim()));


            string sFStockID = "";
            string sTnotes = txtNotes.Text;

            // ReturnFlag 1 is what LoadReturnHeader shows as CONFIRMED, and the notes box replaces
            // TNotes.
            string sql = "Update {0}.returnstock set ReturnFlag = 1, TNotes = @notes where ReturnID = @returnid";
            MySqlParameter[] param1 =
                      {
                        new MySqlParameter("@notes", sTnotes),
                        new MySqlParameter("@returnid", sReturnID)
                       };
            iUpdateReturn = ObjCloud.ExecuteQuery(string.Format(sql, sDB), param1);

            // Reloading the header makes the status box show the new CONFIRMED state after the
            // update.
            LoadReturnHeader(sDB, txtReturnNo.Text.Trim(), txtFBranch.Text);
            // The alert is registered through ScriptManager, so it also runs after a partial
            // postback inside the UpdatePanel.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Return Confirmed. ');", true);
        }

        /// <summary>
        /// Puts a schema name in backticks and doubles any backticks inside it; for example, shop`a
        /// becomes `shop``a`, and null becomes an empty quoted name.
        /// </summary>
        private static string QuoteSchema(string name)
        {
            return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
        }


        /// <summary>
        /// Page method for client script that uses session state. It returns an empty string when
        /// nobody is signed in, and otherwise the matching returnstock rows serialized by Json.NET
        /// as an array of row objects.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string GetReturnHeader(string DB,string ReturnID)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            DataTable dt = new DataTable();
            MYSQLDB ObjMain = new MYSQLDB();

            string jsonString = string.Empty;

            string sql = "Select * from " + QuoteSchema(DB) + ".returnstock where returnid = @returnid";
            // The SQL has no {0} placeholder at this point, so string.Format leaves the
            // QuoteSchema result unchanged.
            var sqlFormat = string.Format(sql, DB);

            MySqlParameter[] param1 =
                      {
                        new MySqlParameter("@returnid", ReturnID)
                       };

            dt = ObjMain.NewGetData_DT(sqlFormat, param1);
            jsonString = JsonConvert.SerializeObject(dt);
            return jsonString;
        }

        /// <summary>
        /// Returns the return's lines, joined to Inventory by Barcode in the same quoted schema, as
        /// a JSON array. It returns an empty string when nobody is signed in.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string GetReturnDetail(string DB,string ReturnID)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            DataTable dt = new DataTable();
            MYSQLDB ObjMain = new MYSQLDB();

            string jsonString = string.Empty;

            string sql = "Select A.Barcode,Inventoryname,Description,Unit,ReturnQuantity from " + QuoteSchema(DB) + ".returnstockdetail A  join " + QuoteSchema(DB) + ".Inventory B on A.Barcode = B.Barcode where returnid = @returnid; ";
            var sqlFormat = string.Format(sql, DB);

            MySqlParameter[] param1 =
                      {
                        new MySqlParameter("@returnid", ReturnID)
                       };
            dt = ObjMain.NewGetData_DT(sqlFormat, param1);

            jsonString = JsonConvert.SerializeObject(dt);
            return jsonString;
        }

        /// <summary>
        /// Returns every column of the branches row that matches BranchID, as a JSON array, not
        /// just the full name. It returns an empty string when nobody is signed in.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string GetBranchFullName(string DB, string BranchID)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            DataTable dt = new DataTable();
            MYSQLDB ObjMain = new MYSQLDB();
            String jsonString = string.Empty;
            string sql = "Select * from " + QuoteSchema(DB) + ".branches where branchid = @BranchID";
            var sqlFormat = string.Format(sql, BranchID);

            MySqlParameter[] param1 =
                      {
                        new MySqlParameter("@BranchID", BranchID)
                       };

            dt = ObjMain.NewGetData_DT(sqlFormat, param1);
            jsonString = JsonConvert.SerializeObject(dt);
            return jsonString;
        }

        /// <summary>
        /// Gets a bearer token from BL_API, then asks the API for the return detail list of the
        /// given database. The reply is parsed into a Json.NET token and turned back into text with
        /// ToString, which gives indented JSON.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string GET_ReturnStockDetailList(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            BL_API objApi = new BL_API();
            string Accesstoken = string.Empty;
            Accesstoken = objApi.GetBarerToken();
            string SoapResult = objApi.GET_ReturnStockDetailList(Accesstoken, db);
            dynamic dyjson = JsonConvert.DeserializeObject(SoapResult);
            return dyjson.ToString();
        }
    }
}
