/*
 * Lets a receiving branch view and confirm a stock transfer sent from another branch. On first
 * load with TransferNo and ToBranch in the query string, Page_Load resolves the receiving branch's
 * database and the receive ID, then fills the header fields, the sending branch and the item grid
 * from that database. Clicking receive runs ConfirmReceiveStock, which stamps a confirm number and
 * writes each row's accepted and rejected quantities. It then moves accepted quantity from the
 * sender's inventorycostaverage to the receiver's and marks the sender's transferstock confirmed.
 * Any rejected quantity then leads to InsertReturnQTY and InsertDetails, which record a return in
 * the sender's database. Static web methods return JSON to client script, either by querying a
 * caller-named database or by forwarding to an API client with a bearer token.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CLS_DL;
using CLS_PL;
using CLS_BL;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Web.Services;


namespace MILALIX
{
    public partial class ReceivingStockTransfer : System.Web.UI.Page
    {
        /// <summary>
        /// Lookup helper used throughout the page to map between branch full names and database
        /// names and to fetch IDs and generated numbers.
        /// </summary>
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new BLCompany();
        CLS_PL.PLCOMMON ObjPL = new PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        /// <summary>
        /// N and O receive the results of the confirm update and the per-row detail update in
        /// ConfirmReceiveStock.
        /// </summary>
        int K = 0, L = 0, M = 0,N = 0,O = 0,P = 0;
        /// <summary>
        /// Hold the results of the sender and receiver cost-average updates and the sender transfer
        /// header update.
        /// </summary>
        int UpdateToInventoryCostAverageTable = 0, UpdateFromInventoryCostAverageTable = 0,UpdateTransferHeader = 0;
        /// <summary>
        /// Hold the results of the return header insert and the last return detail insert.
        /// </summary>
        int iGetFromBranch = 0,iInsertHeader = 0,iInsertDetail = 0;


        /// <summary>
        /// Both connection strings are read when each page instance is built, so a missing entry
        /// fails every request to this page with a null reference.
        /// </summary>
        String ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        String ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Captured once per request and used as the confirm and return timestamp; the pattern
        /// matches MySQL DATETIME text.
        /// </summary>
        String Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// Shown in txtTransDate on every request until a header load replaces it.
        /// </summary>
        String Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");

        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        CLS_DL.MYSQLCLOUD ObjCloud = new CLS_DL.MYSQLCLOUD();

        /// <summary>
        /// DT holds the rows bound to grdReceiveDetails; the other tables each hold the result of
        /// one query method below and are replaced on every call.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DTTransferStock = new DataTable();
        DataTable DTInventory = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DtSearchInv = new DataTable();
        DataTable DTGetFromBranch = new DataTable();
        DataTable DTFromICA = new DataTable();
        DataTable DTToICA = new DataTable();
        CLS_DL.MYSQLCLOUD ObjMainCloud = new CLS_DL.MYSQLCLOUD();

        private decimal totaltaxableamount = 0;
        private decimal Gtotaltaxableamount = 0;
        private decimal totaltaxamount = 0;
        private decimal Gtotaltaxamount = 0;

        private String UserId = String.Empty;
        private String UserName = String.Empty;
        private String PortalTypeId = string.Empty;
        private String cd_Id = string.Empty;
        private String Datapath = string.Empty;
        private String cd_BranchAlias = string.Empty;


        private String IsMultiBranch = String.Empty;
        private String IsSuperAdmin = String.Empty;
        private String PID = String.Empty;
        private String Page_Acess = String.Empty, Read_Acess = String.Empty, Write_Acess = String.Empty, Isdowld_Acess = string.Empty;

        /// <summary>
        /// Set from the TransferNo query value on first load only; like all fields here it lasts a
        /// single request.
        /// </summary>
        String gTransferNo = string.Empty;
        /// <summary>
        /// Receiving branch database name taken from the ToBranch query value.
        /// </summary>
        String Branch = string.Empty;
        string Search = string.Empty;
        DateTime MonthstartDt;



        /// <summary>
        /// Runs on every request, in order: sign-in check, branch mode from session flags, a
        /// first-load fill from the query string, then locking the form if the transfer is already
        /// confirmed.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
            }
            // Response.Redirect with one argument ends the response, so nothing below runs for a
            // signed-out user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // Branches are tested in order, so a multi-branch super admin matches here first.
            // Convert.ToBoolean turns a missing flag into false, but a missing PortalTypeId throws
            // on ToString.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {

                if (!IsPostBack)
                {
                    // Branch data is fetched only on the first request; postbacks reuse the label
                    // text below.
                    LoadBranchName4SuperAdmin();
                }
                // cmbBranches is a Label, so this is whatever text it carries, set from the query
                // string on first load.
                cd_BranchAlias = cmbBranches.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName();
                }
                cd_BranchAlias = cmbBranches.Text;
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                lblBranchAliasName.Text = "Welcome&nbsp;&nbsp;" + Session["Branch_HQ"].ToString() + "&nbsp; !";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();

                PortalTypeId = Session["PortalTypeId"].ToString();
                // "3" marks a user who is not a super admin.
                PID = "3"; // 3 For Not Super Admin
            }
            else
            {

            }
            // Reset to today on every request; the header load on first load, or in
            // btnReceive_Click, overwrites it with the stored transfer date.
            txtTransDate.Text = Curr_DateOnly;
            if (!IsPostBack)
            {
                if (cmbBranches.Visible)
                {
                    if (cmbBranches.Text == "Select Branch")
                    {
                    }
                }
                else
                {

                }
            }
            if (!IsPostBack)
            {
                // ToBranch must be present with TransferNo; if it is missing, ToString on null
                // throws.
                if (Request.QueryString["TransferNo"] != null)
                {

                    gTransferNo = Request.QueryString["TransferNo"].ToString();

                    txtRefNo.Text = Request.QueryString["TransferNo"].ToString();

                    Branch = Request.QueryString["ToBranch"].ToString();
                    // ToBranch carries a database name. The label shows the branch full name, and
                    // each later call maps it back to a database name through the session HQ. For
                    // example, ToBranch=dbA is shown as its full name and resolves again to dbA.
                    cmbBranches.Text = ObjSel.GetBranchFullNameByDB(Branch);

                    // The receive ID is the key for the header, sending-branch and detail queries
                    // that follow.
                    string ReceiveID = ObjSel.GetReceiveIDbyTransferNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), txtRefNo.Text.Trim());

                    GetTransferStockHeader(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), ReceiveID);

                    GetFromBranch(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), ReceiveID);

                    LoadTransferDetails(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), ReceiveID);

                    txtUser.Text = ObjSel.GetUserNamebyUserID(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), int.Parse(Session["UserId"].ToString()));

                    // Kept in session for later requests; "TransferID" holds the receive ID found
                    // by transfer number, the same lookup as ReceiveID above.
                    Session["DB"] = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);

                    Session["TransferID"] = ObjSel.GetReceiveIDbyTransferNo(Session["DB"].ToString(), gTransferNo);

                }
            }

            // The status text comes from the header query's
            // IF(confirmflag=0,'PENDING','CONFIRMED') and survives postbacks in view state. A
            // confirmed transfer locks the button, the notes and each row's accept box.
            if (txtConfirmStatus.Text == "CONFIRMED")
            {
                btnReceive.Enabled = false;

                txtNotes.Enabled = false;

                foreach(GridViewRow rd in grdReceiveDetails.Rows)
                {
                    TextBox txtAccept = (TextBox)rd.FindControl("txtAcceptQTY");

                    txtAccept.Enabled = false;
                }
                
            }
            else
            {
                btnReceive.Enabled = true;

                txtNotes.Enabled = true;
            }
            // CSS classes are reapplied on every request.
            txtRefNo.CssClass = "form-control";
            txtTransDate.CssClass = "form-control";

            txtFBranch.CssClass = "form-control";

            txtSendDate.CssClass = "form-control";

            txtConfirm.CssClass = "form-control";

            txtConfirmStatus.CssClass = "form-control";

            txtNotes.CssClass = "form-control";

        }
        /// <summary>
        /// Fills DtSuperAdmin with the branches for a super admin, keyed by the session HQ, user ID
        /// and CM_ID; each of those session values must be set or ToString throws.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            if (DtSuperAdmin.Rows.Count > 0)
            {
            }
        }
        /// <summary>
        /// Same lookup for a multi-branch user who is not a super admin, stored in DtNormalUser.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            if (DtNormalUser.Rows.Count > 0)
            {
            }

        }

        /// <summary>
        /// The database name goes in through String.Format because identifiers cannot be SQL
        /// parameters; only the receive ID is parameterized. Accept shows SendQuantity while
        /// AcceptQuantity is 0, so an unconfirmed row defaults to full acceptance: sent 10 with
        /// stored accept 0 shows 10. Unit is always the literal 'PCS'.
        /// </summary>
        public void LoadTransferDetails(String Branch_AliasName, String sReceiveID)
        {
            string sSql = "Select " +
                          "B.Barcode," +
                          "B.InventoryName," +
                          "B.Description," +
                          "'PCS' as unit," +
                          "PackUnit," +                     
                          "SendQuantity ," +
                          "if(AcceptQuantity=0,SendQuantity,AcceptQuantity)as Accept," +
                          "RejectQuantity as Rejected " +
                          "from {0}.receivestockdetail A Join  {0}.Inventory B on A.barcode=B.barcode where ReceiveID = @receiveid;";

            // Both {0} placeholders take the same database name, so detail and inventory come from
            // one branch.
            string Str = String.Format(sSql, Branch_AliasName);

            MySql.Data.MySqlClient.MySqlParameter[] param = new MySql.Data.MySqlClient.MySqlParameter[]
            {
                new MySql.Data.MySqlClient.MySqlParameter("@receiveid", sReceiveID)
            };

            // Rebinding replaces every grid row, including any accept quantities typed before this
            // call.
            DT = ObjMain.NewGetData_DT(Str, param);

                grdReceiveDetails.DataSource = DT;

                grdReceiveDetails.DataBind();
        }


        /// <summary>
        /// The second argument is used as a receive ID. Dates come back as yyyy-mm-dd text. If no
        /// row matches, the text boxes keep their previous values.
        /// </summary>
        public void GetTransferStockHeader(String sBranchAlias, String sTransferID)
        {
            string Str = "Select transferno,date_format(transferdate,'%Y-%m-%d') as transferdate,date_format(senddatetime,'%Y-%m-%d')  as senddatetime, confirmno,date_format(confirmdatetime,'%Y-%m-%d') as confirmdatetime, IF(confirmflag=0,'PENDING','CONFIRMED') as confirmflag,TNotes from {0}.receivestock where receiveid = @receiveid;";

            string sSql = String.Format(Str, sBranchAlias);

            MySql.Data.MySqlClient.MySqlParameter[] param = new MySql.Data.MySqlClient.MySqlParameter[]
            {
                new MySql.Data.MySqlClient.MySqlParameter("@receiveid", sTransferID)
            };

            DTTransferStock = ObjMain.NewGetData_DT(sSql, param);

            if (DTTransferStock.Rows.Count > 0)
            {
                // DataTable column lookup falls back to a case-insensitive match, so
                // "TransferDate" finds the transferdate column.
                txtTransDate.Text = DTTransferStock.Rows[0]["TransferDate"].ToString();
                txtSendDate.Text = DTTransferStock.Rows[0]["senddatetime"].ToString();
                txtConfirm.Text = DTTransferStock.Rows[0]["confirmno"].ToString();
                txtConfirmStatus.Text = DTTransferStock.Rows[0]["confirmflag"].ToString();
                txtNotes.Text = DTTransferStock.Rows[0]["TNotes"].ToString();
            }

        }

        /// <summary>
        /// Needs txtFBranch set by GetFromBranch, the branch label set, and the grid bound, because
        /// the sender database, the prefix and every quantity come from them. Each statement runs
        /// on its own through ObjCloud, so if one throws, those already run stay applied.
        /// </summary>
        public void ConfirmReceiveStock(String sBranchAlias, String sReceiveID)
        { 
            string fromDBname = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), txtFBranch.Text);
            // Confirm number is the receiving branch prefix, a dash, and a number generated from
            // the sender database; prefix X with number 12 gives "X-12". The same value is written
            // to both sides.
            string TConfirmNo = ObjSel.GetBranchPrefix(sBranchAlias, cmbBranches.Text).ToString()+"-"+ObjSel.GenerateConfirmNo(fromDBname);
            string ConfirmDateTime = Curr_Date;
            string ConfirmFlag = "1";
            string ConfirmNotes = txtNotes.Text;

            // Sets the confirm fields, notes and employee name on the receiving branch header.
            string Str = "Update  {0}.receivestock  Set confirmno= @confirmno,confirmdatetime = @confirmdatetime,confirmflag=@confirmflag, TNotes = @notes, EmployeeName = @employeename where receiveid = @receiveid";

            string TConfirm = string.Format(Str, sBranchAlias);

            MySql.Data.MySqlClient.MySqlParameter[] param = new MySql.Data.MySqlClient.MySqlParameter[]
            {
                new MySql.Data.MySqlClient.MySqlParameter("@confirmno", TConfirmNo),
                new MySql.Data.MySqlClient.MySqlParameter("@confirmdatetime", Curr_Date),
                new MySql.Data.MySqlClient.MySqlParameter("@confirmflag", ConfirmFlag),
                new MySql.Data.MySqlClient.MySqlParameter("@notes", ConfirmNotes),
                new MySql.Data.MySqlClient.MySqlParameter("@employeename", txtUser.Text),
                new MySql.Data.MySqlClient.MySqlParameter("@receiveid", sReceiveID)
            };

            // Executing Receive
            N = ObjCloud.ExecuteQuery(TConfirm, param);

            // For each grid row, received and accepted quantities are read from the row's text
            // boxes, and rejected = received - accepted. Received 10 with accepted 7 writes reject
            // 3. Convert.ToInt32 throws on blank or non-integer text.
            for (int i = 0; i <= grdReceiveDetails.Rows.Count - 1; i++)
            {
                int returnqty = 0;
                TextBox rec = (TextBox)grdReceiveDetails.Rows[i].Cells[5].FindControl("txtReceivedQTY");
                TextBox accept = (TextBox)grdReceiveDetails.Rows[i].Cells[6].FindControl("txtAcceptQTY");
                string txtrec = rec.Text;
                string txtaccept = accept.Text;
                returnqty = Convert.ToInt32(txtrec) - Convert.ToInt32(txtaccept);
                Label lblBarcode = (Label)grdReceiveDetails.Rows[i].Cells[0].FindControl("lblBarcode");

                // Detail rows are matched by barcode within this receive ID.
                string Str1 = "update {0}.receivestockdetail set AcceptQuantity = @acceptquantity,RejectQuantity = @rejectedquantity where barcode = @barcode and receiveid = @receiveid ";

                string Qry = string.Format(Str1, sBranchAlias);

                MySql.Data.MySqlClient.MySqlParameter[] param1 = new MySql.Data.MySqlClient.MySqlParameter[]
                {
                    new MySql.Data.MySqlClient.MySqlParameter("@acceptquantity", accept.Text),
                    new MySql.Data.MySqlClient.MySqlParameter("@rejectedquantity", returnqty.ToString()),
                    new MySql.Data.MySqlClient.MySqlParameter("@barcode", lblBarcode.Text),
                    new MySql.Data.MySqlClient.MySqlParameter("@receiveid", sReceiveID)
                };

                O = ObjCloud.ExecuteQuery(Qry, param1);

                // The sender's cost-average row is found through its inventory record by barcode.
                string Str2 = "Select PQuantity from {0}.inventorycostaverage A join {0}.inventory B on A.InventoryID = B.InventoryID where barcode = @barcode; ";

                string sSql = string.Format(Str2,fromDBname);

                MySql.Data.MySqlClient.MySqlParameter[] param2 = new MySql.Data.MySqlClient.MySqlParameter[]
                {
                    new MySql.Data.MySqlClient.MySqlParameter("@barcode", lblBarcode.Text)
                };

                DTFromICA = ObjMain.NewGetData_DT(sSql, param2);
                // Runs only when the sender has a cost-average row for the barcode. The
                // subtraction happens in SQL against the stored value and applies to every
                // cost-average row joined to that barcode.
                if(DTFromICA.Rows.Count > 0)
                {
                    Double Pqty = Double.Parse(DTFromICA.Rows[0]["PQuantity"].ToString());

                    Double StPqty = Pqty - Double.Parse(accept.Text);

                    string Str3 = "Update {0}.inventorycostaverage A inner join {0}.inventory B on A.InventoryID = B.InventoryID set PQuantity = PQuantity - @pquantity  where barcode = @barcode;";

                    string UpdQry = string.Format(Str3, fromDBname);

                    MySql.Data.MySqlClient.MySqlParameter[] param3 = new MySql.Data.MySqlClient.MySqlParameter[]
                    {
                        new MySql.Data.MySqlClient.MySqlParameter("@pquantity", Double.Parse(accept.Text)),
                        new MySql.Data.MySqlClient.MySqlParameter("@barcode", lblBarcode.Text)
                    };

                    UpdateFromInventoryCostAverageTable = ObjCloud.ExecuteQuery(UpdQry, param3);


                }

                // Same lookup in the receiving branch database.
                string Str4 = "Select PQuantity from {0}.inventorycostaverage A join {0}.inventory B on A.InventoryID = B.InventoryID where barcode = @barcode; ";

                string sSql1 = string.Format(Str4, sBranchAlias);

                MySql.Data.MySqlClient.MySqlParameter[] param4 = new MySql.Data.MySqlClient.MySqlParameter[]
                {
                    new MySql.Data.MySqlClient.MySqlParameter("@barcode", lblBarcode.Text)
                };

                DTToICA = ObjMain.NewGetData_DT(sSql1, param4);
                // Adds the accepted quantity on the receiving side. With sender 50, receiver 5 and
                // accept 7, the rows end at 43 and 12.
                if (DTToICA.Rows.Count > 0)
                {
                    Double Pqty1 = Double.Parse(DTToICA.Rows[0]["PQuantity"].ToString());

                    Double StPqty1 = Pqty1 + Double.Parse(accept.Text);

                    string Str5 = "Update {0}.inventorycostaverage A inner join {0}.inventory B on A.InventoryID = B.InventoryID set PQuantity = PQuantity + @pquantity  where barcode = @barcode;";

                    string UpdQry1 = string.Format(Str5, sBranchAlias);

                    MySql.Data.MySqlClient.MySqlParameter[] param5 = new MySql.Data.MySqlClient.MySqlParameter[]
                    {
                        new MySql.Data.MySqlClient.MySqlParameter("@pquantity", Double.Parse(accept.Text)),
                        new MySql.Data.MySqlClient.MySqlParameter("@barcode", lblBarcode.Text)
                    };

                    UpdateToInventoryCostAverageTable = ObjCloud.ExecuteQuery(UpdQry1, param5);


                }

            }


            // The sender's own transfer ID is found by transfer number, because the receive ID
            // exists only in the receiving database.
            string FromTransferID = ObjSel.GetTransferIDbyTransferNo(fromDBname, txtRefNo.Text);


            // Copies the confirm number, flag and time onto the sender's transfer so both branches
            // show the transfer as confirmed.
            string Str8 = "Update {0}.transferstock set confirmNo = @confirmno,confirmflag = @confrimflag,confirmDateTime = @confirmdatetime where transferid = @transferid";

            string fromstr = string.Format(Str8, fromDBname);

            MySql.Data.MySqlClient.MySqlParameter[] param8 = new MySql.Data.MySqlClient.MySqlParameter[]
            {
                new MySql.Data.MySqlClient.MySqlParameter("@confirmno", TConfirmNo),
                new MySql.Data.MySqlClient.MySqlParameter("@confrimflag", ConfirmFlag),
                new MySql.Data.MySqlClient.MySqlParameter("@confirmdatetime", ConfirmDateTime),
                new MySql.Data.MySqlClient.MySqlParameter("@transferid", FromTransferID)
            };


            UpdateTransferHeader = ObjCloud.ExecuteQuery(fromstr, param8);


        }

        /// <summary>
        /// Resolves the receiving database and receive ID, then confirms. The startup script alerts
        /// and reloads this page with TransferNo and ToBranch; each value is URL-encoded, then
        /// escaped for the JavaScript string.
        /// </summary>
        protected void btnReceive_Click(object sender, EventArgs e)
        {
            string tToBranch = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);

            String ReceiveID = ObjSel.GetReceiveIDbyTransferNo(tToBranch, txtRefNo.Text);

            ConfirmReceiveStock(tToBranch, ReceiveID);

            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Confirmed Items. ');location.href='ReceivingStockTransfer.aspx?TransferNo=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(txtRefNo.Text)) + "&ToBranch=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(tToBranch)) + "'", true);
           
            // A postback keeps the page URL, so TransferNo is still in the query string here;
            // without it ToString throws.
            txtRefNo.Text = Request.QueryString["TransferNo"].ToString();

            // Reloads header, sending branch and grid, so the rejected boxes below show the
            // RejectQuantity just written.
            GetTransferStockHeader(tToBranch, ReceiveID);

            GetFromBranch(tToBranch, ReceiveID);


            LoadTransferDetails(tToBranch, ReceiveID);

            // One return is created per click: InsertReturnQTY writes details for every rejected
            // row, and break stops further calls. The test is a text compare against "0".
            foreach (GridViewRow row in grdReceiveDetails.Rows)
            {

                TextBox txtRejectQty = (row.FindControl("txtRejectedQTY") as TextBox);

                if (txtRejectQty.Text != "0")
                {

                    InsertReturnQTY(tToBranch);
                    break;
                }
            }
        }

        /// <summary>
        /// Reads the sending branch through receivestock.frombranchid in the receiving database and
        /// shows its full name. txtFBranch is later the source for the sender database name.
        /// </summary>
        protected void GetFromBranch(String BranchAlias, String sReceiveID)
        {
            string Str = "Select Branchname from {0}.receivestock a join {0}.branches b on a.frombranchid = b.branchid where receiveid=@receiveid;";

            string sSql = String.Format(Str, BranchAlias);

            MySql.Data.MySqlClient.MySqlParameter[] param = new MySql.Data.MySqlClient.MySqlParameter[]
            {
                new MySql.Data.MySqlClient.MySqlParameter("@receiveid", sReceiveID)
            };

            DTGetFromBranch = ObjMain.NewGetData_DT(sSql, param);
            if(DTGetFromBranch.Rows.Count > 0)
            {
                txtFBranch.Text = ObjSel.GetBranchFullNameByDB(DTGetFromBranch.Rows[0]["Branchname"].ToString());
            }
            
        }

        /// <summary>
        /// Only navigates to ReturnStockTransfer.aspx with the same two query values once the alert
        /// is dismissed; nothing is written.
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string tToBranch = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);

            String ReceiveID = ObjSel.GetReceiveIDbyTransferNo(tToBranch, txtRefNo.Text);

            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Are you sure you want to go to Return Invoice?. ');location.href='ReturnStockTransfer.aspx?TransferNo=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(txtRefNo.Text)) + "&ToBranch=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(tToBranch)) + "'", true);

        }

        /// <summary>
        /// Writes a return header into the sending branch's database for a confirmed receive. The
        /// transfer ID, confirm ID and both branch IDs are looked up by the numbers and names on
        /// the form.
        /// </summary>
        protected void InsertReturnQTY(string sToDB)
        {
            string fromDBname = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), txtFBranch.Text);

            // Return ID comes from the sender database and is reused as the key for the detail
            // rows.
            string RhID = ObjSel.GenerateReturnID(fromDBname.ToString());
            string FBranchID = ObjSel.GetBranchIDbyName(fromDBname, txtFBranch.Text.Trim());
            string TBranchID = ObjSel.GetBranchIDbyName(fromDBname, cmbBranches.Text.Trim());
            string productidprefix = string.Empty;
            string HQName = Session["Branch_HQ"].ToString();
            // Return number is "RT" plus the receiving branch prefix, a dash and a generated
            // number: prefix X with number 7 gives "RTX-7".
            productidprefix = "RT" + ObjSel.GetBranchPrefix(HQName, ObjSel.GetBranchFullName(HQName, sToDB));
            string ReturnNo = productidprefix + "-" + ObjSel.GenerateReturnNo(fromDBname);
            string Rdate = Curr_Date;
            string frdbname = ObjSel.GetBranchDBNamebyFullName(fromDBname, txtFBranch.Text.Trim());
            string trID = ObjSel.GetTransferIDbyTransferNo(frdbname, txtRefNo.Text.Trim());
            string trefNo = txtRefNo.Text.Trim();

            string todbname = ObjSel.GetBranchDBNamebyFullName(fromDBname, cmbBranches.Text.Trim());

            // Confirm ID is looked up in the receiving branch database by the confirm number shown
            // on the form.
            string confirmid = ObjSel.GetReturnConfirmIDbyRetrunConfirmNo(todbname, txtConfirm.Text.Trim());
            string confirmno = txtConfirm.Text.Trim();

            // Money totals and AcceptTotal are stored as zero, the return flag as 1 and the
            // invoice number as empty text.
            double subTotal = 0;
            double discountTotal = 0;
            double gst = 0;
            double Total = 0;
            int AcceptTotal = 0;
            var empname = txtUser.Text;
            int rflag = 1;
            string invoice = "";
            string Notes = txtNotes.Text.Trim();


            string Str1 = "Insert Into {0}.ReturnStock(ReturnID,FromBranchID,ToBranchID,ReturnNo,ReturnDate,TransferID,TransferNo,ConfirmID,ConfirmNo,Subtotal,Discount,GST,TTotal,AcceptTotal,EmployeeName,ReturnFlag,SInvoiceNo,TNotes)" +
            "Values(@returnid,@frombranchid,@tobranchid,@returnno,@returndate,@transferid,@TransferNo,@confirmid,@confirmno,@subtotal,@discount,@gst,  @total,@accepttotal,@employeename,@returnflag,@invoice,@notes)";

            string sSql = String.Format(Str1, fromDBname);
            MySql.Data.MySqlClient.MySqlParameter[] param = new MySql.Data.MySqlClient.MySqlParameter[]
            {
                new MySql.Data.MySqlClient.MySqlParameter("@returnid", RhID),
                new MySql.Data.MySqlClient.MySqlParameter("@frombranchid", FBranchID),
                new MySql.Data.MySqlClient.MySqlParameter("@tobranchid", TBranchID),
                new MySql.Data.MySqlClient.MySqlParameter("@returnno", ReturnNo),
                new MySql.Data.MySqlClient.MySqlParameter("@returndate", Rdate),
                new MySql.Data.MySqlClient.MySqlParameter("@transferid", trID),
                new MySql.Data.MySqlClient.MySqlParameter("@TransferNo", trefNo),
                new MySql.Data.MySqlClient.MySqlParameter("@confirmid", confirmid),
                new MySql.Data.MySqlClient.MySqlParameter("@confirmno", confirmno),
                new MySql.Data.MySqlClient.MySqlParameter("@subtotal", subTotal),
                new MySql.Data.MySqlClient.MySqlParameter("@discount", discountTotal),
                new MySql.Data.MySqlClient.MySqlParameter("@gst", gst),
                new MySql.Data.MySqlClient.MySqlParameter("@total", Total),
                new MySql.Data.MySqlClient.MySqlParameter("@accepttotal", AcceptTotal),
                new MySql.Data.MySqlClient.MySqlParameter("@employeename", empname),
                new MySql.Data.MySqlClient.MySqlParameter("@returnflag", rflag),
                 new MySql.Data.MySqlClient.MySqlParameter("@invoice", invoice),
                 new MySql.Data.MySqlClient.MySqlParameter("@notes", Notes)
            };


            // Executing Return Stock
            iInsertHeader = ObjCloud.ExecuteQuery(sSql, param);

            // Must follow the header insert, since details carry the same return ID.
            InsertDetails(fromDBname, RhID);


        }

        /// <summary>
        /// The return ID must parse as an int, or int.Parse throws before any row is written. Each
        /// row writes this ID as TSDetailID too, with pack unit and price 0 and an empty reason.
        /// One row is written per grid line whose rejected text is not "0".
        /// </summary>
        public void InsertDetails(String BranchAlias, String sReturnID)
        {
            int RhdId = int.Parse(sReturnID);
            int tsID = RhdId;
            foreach (GridViewRow row in grdReceiveDetails.Rows)
            {

                Label barcode = (row.FindControl("lblBarcode") as Label);
                Double unit = 0;
                Double transferprice = 0;
                
                TextBox retqty = (row.FindControl("txtRejectedQTY") as TextBox);

                string reason = "";

                if (retqty.Text !="0")
                {
                    string Str = "Insert Into {0}.ReturnStockDetail(ReturnID,TSDetailID,Barcode,PackUnit,TransferPrice,ReturnQuantity,Reason)" +
                   "values(@returnid,@tsdetailid,@barcode,@packunit,@transferprice,@returnquantity,@reason)";

                    string sSql = String.Format(Str, BranchAlias);

                    MySql.Data.MySqlClient.MySqlParameter[] param = new MySql.Data.MySqlClient.MySqlParameter[]
                    {
                        new MySql.Data.MySqlClient.MySqlParameter("@returnid", RhdId),
                        new MySql.Data.MySqlClient.MySqlParameter("@tsdetailid", tsID),
                        new MySql.Data.MySqlClient.MySqlParameter("@barcode", barcode.Text.Trim()),
                        new MySql.Data.MySqlClient.MySqlParameter("@packunit", unit),
                        new MySql.Data.MySqlClient.MySqlParameter("@transferprice", transferprice),
                        new MySql.Data.MySqlClient.MySqlParameter("@returnquantity", retqty.Text.Trim()),
                        new MySql.Data.MySqlClient.MySqlParameter("@reason", reason)
                    };


                    // Executing Details
                    iInsertDetail = ObjCloud.ExecuteQuery(sSql, param);

                }

            }
        }

        /// <summary>
        /// Wraps a name in backticks and doubles any backtick inside, so it stays one MySQL
        /// identifier: ab`c becomes `ab``c`, and null becomes ``.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
        }



        /// <summary>
        /// Returns an empty string when no one is signed in; otherwise every receivestock column
        /// for the transfer ID, serialized by Json.NET as an array of row objects. EnableSession
        /// makes session state available to this static call.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string GetReceivingHeader(string DB, string TransferID)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            DataTable dt = new DataTable();
            CLS_DL.MYSQLDB objDb = new CLS_DL.MYSQLDB();
            string json = string.Empty;
            string Str = "Select *from {0}.receivestock where transferid = @transferid";
            string sSql = string.Format(Str, QuoteIdentifier(DB));

            MySql.Data.MySqlClient.MySqlParameter[] param = new MySql.Data.MySqlClient.MySqlParameter[]
            {
                new MySql.Data.MySqlClient.MySqlParameter("@transferid", TransferID)
            };

            dt = objDb.NewGetData_DT(sSql, param);

            json = JsonConvert.SerializeObject(dt);
            return json;
        }

        /// <summary>
        /// Joins detail, inventory and header inside the one quoted database and filters by
        /// transfer ID held on the header.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string GetReceivingDetail(string DB, string TransferID)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            DataTable dt = new DataTable();
            CLS_DL.MYSQLDB objDb = new CLS_DL.MYSQLDB();
            string json = string.Empty;
            string Str = " Select A.Barcode,InventoryName,Description,Unit,DeliveryQuantity,AcceptQuantity,RejectQuantity from {0}.receivestockdetail A " +
               " join {0}.Inventory B on A.barcode = B.barcode  join {0}.receivestock C on A.ReceiveID = C.ReceiveID where Transferid = @TransferID";
            string sSql = string.Format(Str, QuoteIdentifier(DB));
            MySql.Data.MySqlClient.MySqlParameter[] param = new MySql.Data.MySqlClient.MySqlParameter[]
            {
                new MySql.Data.MySqlClient.MySqlParameter("@TransferID", TransferID)
            };

            dt = objDb.NewGetData_DT(sSql,param);

            json = JsonConvert.SerializeObject(dt);
            return json;
        }

        /// <summary>
        /// Returns every branches column for the branch ID as a JSON array, not only a name.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string GetBranchFullName(string DB, string BranchID)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            DataTable dt = new DataTable();
            CLS_DL.MYSQLDB objDb = new CLS_DL.MYSQLDB();
            string json = string.Empty;
            string Str = "Select * from {0}.branches where branchid = @BranchID";
            string sSql = string.Format(Str, QuoteIdentifier(DB));
            MySql.Data.MySqlClient.MySqlParameter[] param = new MySql.Data.MySqlClient.MySqlParameter[]
            {
                new MySql.Data.MySqlClient.MySqlParameter("@BranchID", BranchID)
            };

            dt = objDb.NewGetData_DT(sSql, param);

            json = JsonConvert.SerializeObject(dt);
            return json;
        }

        /// <summary>
        /// Gets a bearer token and forwards to the API client. The round trip through
        /// DeserializeObject makes a reply that is not JSON throw here, and ToString emits the
        /// parsed JSON as indented text.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string GET_ReceiveStockList(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objBL = new CLS_BL.BL_API();

            string Barrertoken = string.Empty;

            Barrertoken = objBL.GetBarerToken();

            string json = objBL.GET_ReceiveStockList(Barrertoken, db);

            var response = JsonConvert.DeserializeObject(json);

            return response.ToString();
        }

        /// <summary>
        /// Same token-and-forward pattern for updating a receive record from client JSON.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string PUT_ReceiveStock(string jsondata)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objBL = new CLS_BL.BL_API();

            string Barrertoken = string.Empty;

            Barrertoken = objBL.GetBarerToken();

            string json = objBL.PUT_ReceiveStock(Barrertoken, jsondata);

            var response = JsonConvert.DeserializeObject(json);

            return response.ToString();
        }

        /// <summary>
        /// Same pattern, fetching one receive record by its numeric ID in the named database.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string GET_ReceiveStockByReceiveID(string db, int receiveid)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objBL = new CLS_BL.BL_API();

            string Barrertoken = string.Empty;

            Barrertoken = objBL.GetBarerToken();

            string json = objBL.GET_ReceiveStockByReceiveId(Barrertoken,db,receiveid);

            var response = JsonConvert.DeserializeObject(json);

            return response.ToString();
        }


        /// <summary>
        /// Same pattern for updating the detailed cost of a receive.
        /// </summary>
        [WebMethod(EnableSession = true)]

        public static string PUT_ReceiveStockDetailedCost(string jsondata)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objBL = new CLS_BL.BL_API();

            string Barrertoken = string.Empty;

            Barrertoken = objBL.GetBarerToken();

            string json = objBL.PUT_ReceiveStockDetailedCost(Barrertoken, jsondata);

            var response = JsonConvert.DeserializeObject(json);

            return response.ToString();
        }

        /// <summary>
        /// Same pattern for adding cost-average detail in the named database.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string POST_InventoryCostAverageDetail(string db, string jsondata)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objBL = new CLS_BL.BL_API();

            string Barrertoken = string.Empty;

            Barrertoken = objBL.GetBarerToken();

            string json = objBL.POST_InventoryCostAverageDetail(Barrertoken, db, jsondata);

            var response = JsonConvert.DeserializeObject(json);

            return response.ToString();

        }

        /// <summary>
        /// Same pattern for reading cost-average detail from the named database.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string GET_InventoryCostAverageDetail(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objBL = new CLS_BL.BL_API();

            string Barrertoken = string.Empty;

            Barrertoken = objBL.GetBarerToken();

            string json = objBL.GET_InventoryCostAverageDetail(Barrertoken,db);

            var response = JsonConvert.DeserializeObject(json);

            return response.ToString();
        }

        /// <summary>
        /// Same pattern for updating a transfer record.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string PUT_TransferStock(string jsondata)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objBL = new CLS_BL.BL_API();

            string Barrertoken = string.Empty;

            Barrertoken = objBL.GetBarerToken();

            string json = objBL.PUT_TransferStock(Barrertoken, jsondata);

            var response = JsonConvert.DeserializeObject(json);

            return response.ToString();
        }

        /// <summary>
        /// Same pattern for updating a transfer's detailed cost.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string PUT_TransferStockDetailedCost(string jsondata)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objBL = new CLS_BL.BL_API();

            string Barrertoken = string.Empty;

            Barrertoken = objBL.GetBarerToken();

            string json = objBL.PUT_TransferStockDetailedCost(Barrertoken, jsondata);

            var response = JsonConvert.DeserializeObject(json);

            return response.ToString();
        }

        /// <summary>
        /// Same pattern for adding a return record in the named database.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string POST_ReturnStock(string db, string jsondata)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objBL = new CLS_BL.BL_API();

            string Barrertoken = string.Empty;

            Barrertoken = objBL.GetBarerToken();

            string json = objBL.POST_ReturnStock(Barrertoken, db, jsondata);

            var response = JsonConvert.DeserializeObject(json);

            return response.ToString();
        }

        /// <summary>
        /// Same pattern for listing return detail rows from the named database.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string GET_ReturnStockDetailList(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objBL = new CLS_BL.BL_API();

            string Barrertoken = string.Empty;

            Barrertoken = objBL.GetBarerToken();

            string json = objBL.GET_ReturnStockDetailList(Barrertoken, db);

            var response = JsonConvert.DeserializeObject(json);

            return response.ToString();
        }
    }
}
