/*
 * Builds a stock transfer from one branch database to another and hands it to the destination
 * branch. Page_Load picks the source database from session flags and the query string. It fills
 * the destination list, the next reference number, the item picker and the detail grid, then locks
 * editing once the stored send status is no longer "Not Send". Picked items go into
 * tmptransferstockdetail; InsertTransferHeader creates the header if the number is new, copies
 * those rows into transferstockdetail and deletes them, and the page reloads with TransferNo in
 * the URL. Send copies the header and lines into the destination's receivestock tables, and static
 * page methods serve report JSON and proxy API calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MySql;
using System.Data;
using System.Configuration;
using MySql.Data.MySqlClient;
using CLS_BL;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using CLS_DL;
using MilaLix.Model;

namespace MILALIX
{
    /// <summary>
    /// The protected fields are the server controls declared in the page markup. The other fields
    /// are per-request state, because a new page object is built for every request and postback.
    /// </summary>
    public class AddTransferStock : System.Web.UI.Page
    {
        protected UpdatePanel UpdatePanel3;
        protected Label Label5;
        protected Label cmbBranches;
        protected Label lblBranchAliasName;
        protected TextBox txtRefNo;
        protected TextBox txtTransDate;
        protected TextBox txtConfirm;
        protected TextBox txtFBranch;
        protected TextBox txtSendDate;
        protected TextBox txtConfirmStatus;
        protected DropDownList cmbTBranch;
        protected TextBox lblBranchTitle;
        protected TextBox txtSendStatus;
        protected TextBox txtUser;
        protected TextBox txtNotes;
        protected Button btnVoid;
        protected HiddenField HiddenField1;
        protected GridView grdTransferDetails;
        protected Button btnSave;
        protected Button btnSend;
        protected TextBox txtInventoryid;
        protected TextBox txtInventoryNameSearch;
        protected TextBox txtBarcodesearch;
        protected Button btnSearch;
        protected HiddenField TabName;
        protected HiddenField hidTAB;
        protected DropDownList cmbSearchOption;
        protected Button btnApplySearchItem;
        protected TextBox txtSearchInput;
        protected Panel Panel2;
        protected GridView grdDisplayItems;
        protected Button btnAddToTransferList;

        /// <summary>
        /// Used throughout to map branch full names to database names and transfer numbers to
        /// transfer IDs, and to generate new IDs and number prefixes.
        /// </summary>
        private CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();

        private CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();

        private CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();

        private CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();

        private CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        int K = 0, L = 0, M = 0, N = 0, O = 0, P = 0, Q = 0, R = 0;
        int KReceiving = 0, LReceiving = 0;
        int TransferVoid = 0, UpdateTransferHeader, CheckTransferNo = 0;

        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        /// <summary>
        /// LoadRefNo opens its own connection with this string; the other queries go through the
        /// data-layer objects declared below.
        /// </summary>
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Captured when the page object is built, so each request gets its own time.
        /// UpdateSendFlag stores it as the send time, and Page_Load shows the date-only form as the
        /// transfer date.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        MYSQLCLOUD ObjCloud = new MYSQLCLOUD();
        System.Data.DataTable DT = new System.Data.DataTable();
        System.Data.DataTable Dt2 = new System.Data.DataTable();
        System.Data.DataTable DTTransferStock = new System.Data.DataTable();
        System.Data.DataTable DTInventory = new System.Data.DataTable();
        System.Data.DataTable DtLicense = new System.Data.DataTable();
        System.Data.DataTable DtSuperAdmin = new System.Data.DataTable();
        System.Data.DataTable DtMultiBranch = new System.Data.DataTable();
        System.Data.DataTable DtNormalUser = new System.Data.DataTable();
        System.Data.DataTable DtSearchInv = new System.Data.DataTable();
        System.Data.DataTable DTGetFromBranch = new System.Data.DataTable();
        System.Data.DataTable dtItemTransfer = new System.Data.DataTable();
        System.Data.DataTable dtFItemTransfer = new System.Data.DataTable();
        string UserId = string.Empty, UserName = string.Empty, PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        DateTime MonthstartDt;
        string Datapath = string.Empty, cd_BranchAlias = string.Empty, IsMultiBranch = string.Empty, IsSuperAdmin = string.Empty, PID = string.Empty, Page_Acess = string.Empty, Read_Acess = string.Empty, Write_Acess = string.Empty, Isdowld_Acess = string.Empty;
        string sSno = string.Empty;
        int iSno = 0;
        /// <summary>
        /// Holds the notes text posted by the browser. Page_Load copies it before the header reload
        /// can overwrite txtNotes, and btnSave_Click saves this copy.
        /// </summary>
        string Notes = string.Empty;

        /// <summary>
        /// Transfer number taken from the TransferNo query value on the first request; it is used
        /// only to look up Session["TransferID"].
        /// </summary>
        string gTransferNo = string.Empty;
        private CLS_DL.MYSQLCLOUD ObjMainCloud = new CLS_DL.MYSQLCLOUD();

        string sInventoryID, sInventoryname, sBarcode; int RowIndex;
        decimal totaltaxableamount = 0, Gtotaltaxableamount = 0, totaltaxamount = 0, Gtotaltaxamount = 0;

        int gPageIndex = 0;


        /// <summary>
        /// Runs on every request. It resolves which branch database applies, loads first-request
        /// data, re-reads the header of an existing transfer, and finally enables or locks the
        /// editing controls. The lock step must stay last because it reads txtSendStatus, which
        /// GetTransferStockHeader fills earlier in this method.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {

            }
            else
            {
                // Read on postback before anything else touches txtNotes. When TransferNo is
                // present, GetTransferStockHeader later in this method rewrites the box with the
                // stored notes, so without this copy Save would write back the old text.
                Notes = txtNotes.Text;
            }

            if (Session["UserName"] == null)
            {
                // Passing false and calling CompleteRequest ends the request without aborting the
                // thread. The return then stops the rest of this method, which reads other session
                // values of the signed-in user.
                Response.Redirect("Login.aspx", false);
                Context.ApplicationInstance.CompleteRequest();
                return;
            }

            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx", false);
            }

            // Four session combinations choose the branch mode. With an empty PortalTypeId, a
            // super admin or multi-branch user keeps the branch label visible and works against
            // the database named by its text. Example: IsSuperAdmin true, IsMultiBranch false and
            // PortalTypeId "" fail the first test and match the second, so cd_BranchAlias becomes
            // cmbBranches.Text. A set PortalTypeId, or a user who is not a super admin, falls to
            // the last case when IsMultiBranch is false; that case hides the label and uses
            // Branch_HQ.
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
                // Hiding this label is the switch the rest of the page reads. Every later test of
                // cmbBranches.Visible == false means single-branch mode, where loaders are passed
                // Branch_HQ directly instead of a name looked up through ObjSel.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                lblBranchAliasName.Text = "Welcome&nbsp;&nbsp;" + Session["Branch_HQ"].ToString() + "&nbsp; !";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                PID = "3";
            }

            // The from-branch box shows Branch_HQ in single-branch mode and the branch label text
            // otherwise. The transfer date is reset to today on every request; it is replaced by
            // the stored date only when GetTransferStockHeader runs for an existing transfer
            // further down.
            if (cmbBranches.Visible == false)
            {

                txtFBranch.Text = Session["Branch_HQ"].ToString();
                txtTransDate.Text = Curr_DateOnly;

            }
            else
            {
                txtFBranch.Text = cmbBranches.Text;
                txtTransDate.Text = Curr_DateOnly;
            }

            if (!IsPostBack)
            {
                // First request in multi-branch mode. Both paths need a Branchname query value,
                // because calling ToString on a missing one throws a NullReferenceException.
                if (cmbBranches.Visible == true)
                {


                    txtRefNo.CssClass = "form-control";
                    txtTransDate.CssClass = "form-control";
                    txtConfirm.CssClass = "form-control";
                    txtFBranch.CssClass = "form-control";
                    txtSendDate.CssClass = "form-control";
                    txtConfirm.CssClass = "form-control";
                    txtConfirmStatus.CssClass = "form-control";
                    cmbBranches.CssClass = "custom-select";
                    txtSendStatus.CssClass = "form-control";

                    lblBranchTitle.Visible = false;

                    // New transfer: Session["TransferID"] starts at "0". LoadData fills the
                    // destination list, the next reference number, the picker and the detail grid
                    // for an empty transfer ID.
                    if (Request.QueryString["TransferNo"] == null)
                    {

                        cmbBranches.CssClass = "custom-select";
                        cmbBranches.Text = Request.QueryString["Branchname"].ToString();

                        txtFBranch.Text = cmbBranches.Text;

                        LoadItems(Request.QueryString["Branchname"].ToString());

                        Session["DB"] = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);
                        Session["TransferID"] = "0";
                        LoadData();
                    }
                    else
                    {
                        // Existing transfer: only the session keys are set here. The header and
                        // detail grid are loaded by the TransferNo blocks that follow.
                        gTransferNo = Request.QueryString["TransferNo"].ToString();
                        cmbBranches.Text = Request.QueryString["Branchname"].ToString();
                        txtFBranch.Text = cmbBranches.Text;

                        LoadItems(Request.QueryString["Branchname"].ToString());

                        Session["DB"] = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);
                        Session["TransferID"] = ObjSel.GetTransferIDbyTransferNo(Session["DB"].ToString(), gTransferNo);

                    }
                }
                else
                {
                    // Single-branch first request. The ?? keeps a missing TransferNo from
                    // throwing, and Branch_HQ is passed to each loader as the database name.
                    gTransferNo = Request.QueryString["TransferNo"] ?? string.Empty;
                    LoadToBranch(Session["Branch_HQ"].ToString());

                    LoadRefNo(Session["Branch_HQ"].ToString());

                    LoadItems(Session["Branch_HQ"].ToString());

                    LoadTransferDetails(Session["Branch_HQ"].ToString(), "");

                    Session["DB"] = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);
                    Session["TransferID"] = ObjSel.GetTransferIDbyTransferNo(Session["DB"].ToString(), gTransferNo);

                }
            }
            else
            {


            }

            // Runs on every request for an existing transfer, not only the first. Status, confirm
            // number, notes and the destination selection are re-read from the database each time,
            // so they show Void or Send right after those buttons reload the page.
            if (Request.QueryString["TransferNo"] != null)
            {
                txtRefNo.CssClass = "form-control";

                txtRefNo.Text = Request.QueryString["TransferNo"].ToString();


                string sTransferID = ObjSel.GetTransferIDbyTransferNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), txtRefNo.Text.Trim());
                LoadToBranch(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text));

                txtFBranch.Text = cmbBranches.Text;


                // The destination is stored as a branch ID. It is turned into a database name,
                // then a full name, and the drop-down item with exactly that text is selected.
                string sToBranchName = ObjSel.GetBranchFullNameByDB(ObjSel.GetToBranch(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), sTransferID));
                cmbTBranch.SelectedIndex = cmbTBranch.Items.IndexOf(cmbTBranch.Items.FindByText(sToBranchName));


                GetTransferStockHeader(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), sTransferID);

                txtUser.Text = ObjSel.GetUserNamebyUserID(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), int.Parse(Session["UserId"].ToString()));

            }
            // The signed-in user's name, looked up by UserId, is shown here and later written into
            // the header as Employeename by InsertTransferHeader.
            txtUser.Text = ObjSel.GetUserNamebyUserID(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), int.Parse(Session["UserId"].ToString()));
            Session["username"] = txtUser.Text.Trim();

            if (!IsPostBack)
            {
                txtRefNo.CssClass = "form-control";
                txtTransDate.CssClass = "form-control";
                txtConfirm.CssClass = "form-control";
                txtFBranch.CssClass = "form-control";
                txtSendDate.CssClass = "form-control";
                txtConfirm.CssClass = "form-control";
                txtConfirmStatus.CssClass = "form-control";
                cmbBranches.CssClass = "custom-select";
                txtSendStatus.CssClass = "form-control";
                txtNotes.CssClass = "form-control";
                lblBranchTitle.CssClass = "form-control";
                // The detail grid is bound here only on the first request; on postbacks it is
                // rebound only by the handlers that change it.
                if (Request.QueryString["TransferNo"] != null)
                {
                    cmbBranches.CssClass = "custom-select";

                    string stranferID = ObjSel.GetTransferIDbyTransferNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), txtRefNo.Text.Trim());
                    LoadTransferDetails(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), stranferID);

                }

            }


            // Editing stays open only while the stored status is "Not Send" or blank, which covers
            // a new transfer or a SendFlag value the header query maps to ''. "Send" and "Void"
            // disable the action buttons, row inputs and row buttons, and swap the destination
            // drop-down for a read-only box showing the chosen branch.
            if (txtSendStatus.Text == "Not Send" || txtSendStatus.Text == "")
            {
                btnSend.Enabled = true;
                btnSave.Enabled = true;
                btnVoid.Enabled = true;
                cmbTBranch.Enabled = true;
                // Each detail row template must contain txtinputqty; the cast and property set
                // here do not check for a missing control.
                foreach (GridViewRow row in grdTransferDetails.Rows)
                {


                    TextBox txt2 = (TextBox)row.FindControl("txtinputqty");
                    txt2.Enabled = true;
                }


            }
            else
            {
                btnSend.Enabled = false;
                btnSave.Enabled = false;
                btnVoid.Enabled = false;

                btnAddToTransferList.Enabled = false;
                // Locked rows also need btnDelete, btnDn and txtAdjQTY in the template, besides
                // txtinputqty.
                foreach (GridViewRow row in grdTransferDetails.Rows)
                {


                    TextBox txt2 = (TextBox)row.FindControl("txtinputqty");
                    txt2.Enabled = false;

                    Button btn = (Button)row.FindControl("btnDelete");
                    btn.Enabled = false;
                    btn.CssClass = "form-control";




                    Button btn1 = (Button)row.FindControl("btnDn");
                    btn1.Enabled = false;
                    btn1.CssClass = "form-control";

                    TextBox txt3 = (TextBox)row.FindControl("txtAdjQTY");
                    txt3.Enabled = false;

                }
                cmbBranches.CssClass = "custom-select";
                lblBranchTitle.Visible = true;
                // Shows the destination that the TransferNo block reselected from the stored
                // header.
                lblBranchTitle.Text = cmbTBranch.SelectedItem.Text;
                cmbTBranch.Visible = false;

            }



        }

        /// <summary>
        /// Fetches the branches the super admin may use under the session HQ into DtSuperAdmin.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdminWithHQ(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());

            if (DtSuperAdmin.Rows.Count > 0)
            {

            }


        }

        /// <summary>
        /// Same lookup for a multi-branch user, stored in DtNormalUser.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());

            if (DtNormalUser.Rows.Count > 0)
            {

            }

        }

        /// <summary>
        /// Reloads the destination list, the next reference number, the item picker and the detail
        /// grid for an empty transfer ID. In multi-branch mode each loader gets the database name
        /// resolved from the label text.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                LoadToBranch(Session["Branch_HQ"].ToString());

                LoadRefNo(Session["Branch_HQ"].ToString());

                LoadItems(Session["Branch_HQ"].ToString());

                LoadTransferDetails(Session["Branch_HQ"].ToString(), "");

            }
            else
            {
                LoadToBranch(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text));

                LoadRefNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text));

                LoadItems(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text));

                LoadTransferDetails(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), "");

            }
        }

        /// <summary>
        /// Same four loads as cmbBranches_SelectedIndexChanged, run on the first request of a new
        /// multi-branch transfer.
        /// </summary>
        protected void LoadData()
        {
            if (cmbBranches.Visible == false)
            {
                LoadToBranch(Session["Branch_HQ"].ToString());

                LoadRefNo(Session["Branch_HQ"].ToString());

                LoadItems(Session["Branch_HQ"].ToString());

                LoadTransferDetails(Session["Branch_HQ"].ToString(), "");

            }
            else
            {
                LoadToBranch(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text));

                LoadRefNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text));

                LoadItems(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text));

                LoadTransferDetails(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), "");
            }
        }
        /// <summary>
        /// The argument serves both as the database name and as the BranchName to leave out, so the
        /// source branch is not offered when its BranchName equals that name. Items carry
        /// BranchFullname as text and BranchID as value. The inserted "Select" item has that word
        /// as both text and value, and btnAddToTransferList_Click tests for it.
        /// </summary>
        public void LoadToBranch(string Branch_AliasName)
        {
            DT = ObjMainCloud.GetData_DT("Select BranchID,BranchName,BranchFullname From " + Branch_AliasName + ".branches where BranchName <> '" + Branch_AliasName + "';");

            cmbTBranch.DataSource = DT;

            cmbTBranch.DataTextField = "BranchFullname";
            cmbTBranch.DataValueField = "BranchID";

            cmbTBranch.DataBind();

            cmbTBranch.Items.Insert(0, "Select");
        }

        /// <summary>
        /// Binds the detail grid from transferstockdetail joined to Inventory for barcode, name and
        /// description, with PackPrice rounded to two decimals. The database name is formatted into
        /// the SQL text and the transfer ID is passed as a parameter; an ID with no lines binds an
        /// empty grid.
        /// </summary>
        public void LoadTransferDetails(string Branch_AliasName, string sTransferID)
        {
            string aTSQL = "Select TSDetailID,B.InventoryID,B.Barcode,B.InventoryName,B.Description,PackUnit,PackQuantity,round(PackPrice,2) as PackPrice " +
                            "  from {0}.transferstockdetail A Join  {0}.Inventory B on A.InventoryID=B.InventoryID  where TransferID =@TransferID;";
            string sTSQL = string.Format(aTSQL, Branch_AliasName);
            MySqlParameter[] MParam = { new MySqlParameter("@TransferID", sTransferID) };

            DT = ObjMain.NewGetData_DT(sTSQL, MParam);

            grdTransferDetails.DataSource = DT;
            grdTransferDetails.DataBind();


        }
        /// <summary>
        /// Proposes the next reference number as prefix, dash and seven-digit counter. It reads the
        /// largest TransferNo by string order, takes the counter after the dash, adds one and pads
        /// it. Example: a last number of "AB-0000041" gives 42 and the text prefix + "-0000042".
        /// With no rows the counter starts at 0000001.
        /// </summary>
        public void LoadRefNo(string Branch_AliasName)
        {
            string sTransferID;

            int iNextTransferID;

            MySqlConnection MCon = new MySqlConnection(ConStr_Rds);
            MCon.Open();

            string Sql = "Select TransferNo from " + Branch_AliasName + ".transferstock order by transferno desc limit 1;";
            MySqlCommand MCmd = new MySqlCommand(Sql, MCon);

            // Convert.ToString turns a missing row or a null value into an empty string, which
            // selects the first-number path below.
            sTransferID = Convert.ToString(MCmd.ExecuteScalar());
            MCon.Close();

            if (sTransferID.Trim() != "")
            {
                // Stored numbers must have an integer between the first and second dash, or the
                // index or int.Parse throws. String ordering finds the true maximum only while all
                // counters share the same zero-padded width.
                string[] sArr = sTransferID.Split('-');
                iNextTransferID = int.Parse(sArr[1]) + 1;
                txtRefNo.Text = ObjSel.GetBranchPrefix(Branch_AliasName, cmbBranches.Text).ToString() + "-" + string.Format("{0:D7}", iNextTransferID);
            }
            else
            {
                txtRefNo.Text = ObjSel.GetBranchPrefix(Branch_AliasName, cmbBranches.Text).ToString() + "-" + "0000001";
            }
        }

        /// <summary>
        /// Binds the item picker. The database comes from Branch_HQ and the branch label through
        /// ObjSel, not from the Branch_AliasName argument. Inactive items and the item with barcode
        /// 'round' are not listed.
        /// </summary>
        public void LoadItems(string Branch_AliasName)
        {

            string Dbname = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);

            string sWhere = string.Empty;


            // Search option 1 filters by barcode, 2 by name and 3 by description, each as a
            // substring match with the input passed as a parameter; any other value lists every
            // active item. Example: option 2 with input "rice" matches names LIKE '%rice%'.
            if (cmbSearchOption.SelectedValue == "1")
            {
                sWhere = "and Barcode like CONCAT('%',@InputValue,'%') ";
            }
            else if (cmbSearchOption.SelectedValue == "2")
            {
                sWhere = "and InventoryName like CONCAT('%',@InputValue,'%') ";
            }
            else if (cmbSearchOption.SelectedValue == "3")
            {
                sWhere = "and Description like CONCAT('%',@InputValue,'%') ";

            }

            // A zero or missing Session["gridIndex"] uses the search filter above. A non-zero
            // value uses the sInventoryID, sInventoryname and sBarcode fragments instead and
            // restores that page index.
            if (Convert.ToInt32(Session["gridIndex"]) == 0)
            {
                string sInvQuery = "Select InventoryID,Barcode,InventoryName,Description from {0}.inventory where active<>0 and barcode <> 'round' " + sWhere + ";";
                string sInvSQL = string.Format(sInvQuery, Dbname);

                MySqlParameter[] MPar2 = { new MySqlParameter("@InputValue", txtSearchInput.Text) };

                DTInventory = ObjMain.NewGetData_DT(sInvSQL, MPar2);

                grdDisplayItems.DataSource = DTInventory;
                grdDisplayItems.DataBind();
            }
            else
            {
                string sInvQuery1 = "Select InventoryID,Barcode,InventoryName,Description from {0}.inventory where active<>0 and barcode <> 'round' " + sInventoryID + " " + sInventoryname + "  " + sBarcode + ";";
                string sInvSQL1 = string.Format(sInvQuery1, Dbname);

                MySqlParameter[] MPar1 = { new MySqlParameter("@Inventoryid", txtInventoryid.Text), new MySqlParameter("@InventorySearchTxt", txtInventoryNameSearch.Text.Trim()), new MySqlParameter("@BarcodeSearchTxt", txtBarcodesearch.Text.Trim()) };
                DTInventory = ObjMain.NewGetData_DT(sInvSQL1, MPar1);

                grdDisplayItems.PageIndex = int.Parse(Session["gridIndex"].ToString());
                grdDisplayItems.DataSource = DTInventory;
                grdDisplayItems.DataBind();
            }


        }


        protected void txtInventoryid_TextChanged(object sendaer, EventArgs e)
        {


        }

        protected void cmbTBranch_SelectedIndexChanged(object sender, EventArgs e)
        {


        }
        /// <summary>
        /// Rebinds the picker with the current search and registers ShowModalItems, so the picker
        /// dialog reopens after the postback.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            LoadItems(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text));
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalItems();", true);


        }
        /// <summary>
        /// Order matters here. Checked items are written to the temporary table first;
        /// InsertTransferHeader then creates the header if needed and moves those rows into the
        /// detail table; only afterwards is the number read back. The page then reloads with
        /// Branchname and TransferNo in the URL, so Page_Load opens the saved transfer.
        /// </summary>
        protected void btnAddItem_Click(object sender, EventArgs e)
        {
            ItemsAddtoTempTable();

            if (cmbBranches.Visible == true)
            {
                InsertTransferHeader(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text));
            }
            else
            {
                InsertTransferHeader(Session["Branch_HQ"].ToString());
            }

            // Replaces the proposed number with the value ObjSel reports for this database before
            // the redirect URL is built.
            txtRefNo.Text = ObjSel.GetLastTransferNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text));


            Session.Remove("TmpItemTransfer");
            dtItemTransfer.Clear();
            dtFItemTransfer.Clear();

            // The values are URL-encoded for the query string and then escaped for the JavaScript
            // string literal that holds the URL.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Items Added ');location.href='AddTransferStock.aspx?Branchname=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(cmbBranches.Text)) + "&TransferNo=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(txtRefNo.Text)) + "'", true);


        }

        protected void btnInventorySearch_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Creates the transfer header when its number does not exist yet, then moves the temporary
        /// lines. Sums start at zero and SendFlag and ConfirmFlag at 0, which
        /// GetTransferStockHeader shows as "Not Send" and "PENDING". The original branch and number
        /// copy the from-branch and number. The detail copy and temporary delete run whether or not
        /// the header was inserted, so items added to an existing transfer are appended to it.
        /// </summary>
        private void InsertTransferHeader(string BranchAlias)
        {

            string sTransferID = ObjSel.GenerateTransferID(BranchAlias);

            string sFromID, sToID, sTransferNo, sTransferDate, sSendDatetime, sConfirmNo, sConfirmDatetime, sAdjustDatetime, sInvoiceNo, sSubtotal, sDiscount, sGST, sTTotal, sTNotes, sEmployeename, sSendFlag, sConfirmFlag, sOriginalBranchID, sOriginalTransferNo;

            // The from-branch ID is looked up in the label's database by the from-branch text. The
            // destination ID is looked up in BranchAlias by the selected destination text.
            sFromID = ObjSel.GetBranchIDbyName(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), txtFBranch.Text.Trim());

            sToID = ObjSel.GetBranchIDbyName(BranchAlias, cmbTBranch.SelectedItem.Text.Trim());

            sTransferNo = txtRefNo.Text.Trim();
            sTransferDate = txtTransDate.Text.Trim();
            sSendDatetime = "";
            sConfirmNo = "";
            sConfirmDatetime = "";
            sAdjustDatetime = "";
            sInvoiceNo = "";
            sSubtotal = "0.00";
            sDiscount = "0";
            sGST = "0";
            sTTotal = "0.00";
            sTNotes = txtNotes.Text;
            sEmployeename = txtUser.Text.Trim();
            sSendFlag = "0";
            sConfirmFlag = "0";
            sOriginalBranchID = sFromID;
            sOriginalTransferNo = sTransferNo;



            // An empty result means no header holds this reference number yet. This check is what
            // lets the same method add lines to an existing transfer.
            if (ObjSel.CheckedTransferNoifExist(BranchAlias, sTransferNo) == "")
            {
                string sInsClStkTrans = "Insert Into {0}.transferstock(TransferID,FromBranchID,ToBranchID,TransferNo,TransferDate,SendDateTime,ConfirmNo, ConfirmDateTime,AdjustDateTime,SInvoiceNo,SubTotal,Discount,GST, " +
                " TTotal,TNotes,Employeename,SendFlag,ConfirmFlag,OriginalBranchID,OriginalTransferNo) values (@TransferID,@FromBranchID,@ToBranchID,@TransferNo,@TransferDate,@SendDateTime,@ConfirmNo, @ConfirmDateTime,@AdjustDateTime,@SInvoiceNo,@SubTotal,@Discount,@GST, " +
                " @TTotal,@TNotes,@Employeename,@SendFlag,@ConfirmFlag,@OriginalBranchID,@OriginalTransferNo ) ";


                string sISCSQL = string.Format(sInsClStkTrans, BranchAlias);

                MySqlParameter[] MPar = { new MySqlParameter("@TransferID", sTransferID), new MySqlParameter("@FromBranchID", sFromID), new MySqlParameter("@ToBranchID", sToID),
                    new MySqlParameter("@TransferNo",sTransferNo),new MySqlParameter("@TransferDate", sTransferDate), new MySqlParameter("@SendDateTime",sSendDatetime),
                    new MySqlParameter("@ConfirmNo", sConfirmNo), new MySqlParameter("@ConfirmDateTime", sConfirmDatetime), new MySqlParameter("@AdjustDateTime", sAdjustDatetime),
                    new MySqlParameter("@SInvoiceNo",sInvoiceNo), new MySqlParameter("@SubTotal", sSubtotal), new MySqlParameter("@Discount", sDiscount), new MySqlParameter("@GST", sGST),
                     new MySqlParameter("@TTotal", sTTotal), new MySqlParameter("@TNotes", sTNotes),
                    new MySqlParameter("@Employeename", sEmployeename), new MySqlParameter("@SendFlag", sSendFlag), new MySqlParameter("@ConfirmFlag", sConfirmFlag), new MySqlParameter("@OriginalBranchID",sOriginalBranchID),
                     new MySqlParameter("@OriginalTransferNo", sOriginalTransferNo) };

                K = ObjCloud.ExecuteQuery(sISCSQL, MPar);
            }



            InsertTranferDetails(BranchAlias);

            DeleteTmpTransferDetail(BranchAlias);


        }

        /// <summary>
        /// Copies every temporary line for this transfer into transferstockdetail with INSERT ...
        /// SELECT *, so tmptransferstockdetail must hold exactly these thirteen columns in this
        /// order. Lines are found by the ID that CheckedTransferNoifExist returns for the reference
        /// number, so they must have been written under that same ID.
        /// </summary>
        private void InsertTranferDetails(string BranchAlias)
        {

            string asInsTranferdetails = " Insert into {0}.transferstockdetail(TransferID,InventoryID,Barcode,PackUnit,PackCapacity,PackQuantity,PackPrice,LooseQuantity,FreeofCharge,ItemTotal,RejectQuantity,Reason,SellingPrice) Select *from {0}.tmptransferstockdetail where TransferID=@TransferID;";

            string sISQL = string.Format(asInsTranferdetails, BranchAlias);

            MySqlParameter[] TDPar = { new MySqlParameter("@TransferID", ObjSel.CheckedTransferNoifExist(BranchAlias, txtRefNo.Text.Trim())) };
            L = ObjCloud.ExecuteQuery(sISQL, TDPar);
        }

        /// <summary>
        /// Must run after InsertTranferDetails; deleting first would leave nothing to copy and the
        /// added lines would be lost.
        /// </summary>
        private void DeleteTmpTransferDetail(string BranchAlias)
        {
            string asDelTmpTran = "Delete From {0}.tmptransferstockdetail where TransferID=@TransferID ";
            string sTPSQL = string.Format(asDelTmpTran, BranchAlias);

            MySqlParameter[] DTPar = { new MySqlParameter("@TransferID", ObjSel.CheckedTransferNoifExist(BranchAlias, txtRefNo.Text.Trim())) };
            K = ObjCloud.ExecuteQuery(sTPSQL, DTPar);
        }
        /// <summary>
        /// On each checkbox change, every picker row is reconciled with the temporary table. A
        /// checked row whose barcode CheckItem reports as "False" gets a temporary line under a
        /// freshly generated transfer ID, with unit PCS, capacity 1 and zero quantities and prices.
        /// An unchecked row deletes the temporary lines with its barcode.
        /// </summary>
        protected void CheckBoxProcess_OnCheckedChanged(object sender, EventArgs e)
        {
            foreach (GridViewRow row in grdDisplayItems.Rows)
            {

                Label lblInv = row.FindControl("lblInventoryID") as Label;
                Label lblb = row.FindControl("lbldisplayBarcode") as Label;

                string sDisplayBarcode, sBranchAlias;


                sBranchAlias = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);

                if ((row.FindControl("chkSelect") as CheckBox).Checked)
                {
                    string sTransferID = ObjSel.GenerateTransferID(sBranchAlias);

                    string sPackUnit = "PCS";
                    int sPackCapacity = 1;
                    int sPackQuantity = 0;

                    double sLooseQuantity = 0;
                    int sFreeofCharge = 0;
                    double sItemTotal = 0;
                    int sRjectQuantity = 0;
                    string sReason = "";

                    double sSellingPrice = 0;

                    sDisplayBarcode = lblb.Text;

                    // Only a "False" answer from CheckItem adds a line; any other answer leaves
                    // the temporary table as it is for this row.
                    if (ObjSel.CheckItem(sBranchAlias, sDisplayBarcode) == "False")
                    {
                        string asItemAddToTmpTran = "Insert into  {0}.tmptransferstockdetail(TransferID,InventoryID,Barcode,PackUnit,PackCapacity,PackQuantity,PackPrice,LooseQuantity,  FreeofCharge,ItemTotal,RejectQuantity,Reason,SellingPrice) values  ( @TransferID,@InventoryID,@Barcode,@PackUnit,@PackCapacity,@PackQuantity,@PackPrice,@LooseQuantity,   @FreeofCharge,@ItemTotal,@RejectQuantity,@Reason,@SellingPrice)";

                        string sSQLINSTmpItem = string.Format(asItemAddToTmpTran, sBranchAlias);

                        MySqlParameter[] ItmParam = { new MySqlParameter("@TransferID", sTransferID), new MySqlParameter("@InventoryID", lblInv.Text),
                        new MySqlParameter("@Barcode",lblb.Text),new MySqlParameter("@PackUnit", sPackUnit),new MySqlParameter("@PackCapacity",sPackCapacity),
                        new MySqlParameter("@PackQuantity",sPackQuantity), new MySqlParameter("@PackPrice",sSellingPrice),
                        new MySqlParameter("@LooseQuantity", sLooseQuantity), new MySqlParameter("@FreeofCharge", sFreeofCharge),
                        new MySqlParameter("@ItemTotal", sItemTotal), new MySqlParameter("@RejectQuantity", sRjectQuantity), new MySqlParameter("@Reason", sReason),new MySqlParameter("@SellingPrice",sSellingPrice) };

                        K = ObjMain.ExecuteQuery(sSQLINSTmpItem, ItmParam);
                    }

                }
                else
                {
                    // The delete matches on barcode only, so it removes that barcode's temporary
                    // lines whatever their TransferID.
                    string asRemoveItemInvDetail = "Delete from  {0}.tmptransferstockdetail where barcode=@barcode ";
                    string sSQLItem = string.Format(asRemoveItemInvDetail, sBranchAlias);

                    MySqlParameter[] RIPar = { new MySqlParameter("@barcode", lblb.Text) };
                    P = ObjCloud.ExecuteQuery(sSQLItem, RIPar);
                }
            }
        }

        /// <summary>
        /// Typing a number loads that transfer's header fields and detail lines from the current
        /// branch database.
        /// </summary>
        protected void txtRefNo_TextChanged(object sender, EventArgs e)
        {
            string stranferID = ObjSel.GetTransferIDbyTransferNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), txtRefNo.Text.Trim());
            GetTransferStockHeader(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), stranferID);

            LoadTransferDetails(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), stranferID);
        }


        /// <summary>
        /// A filled confirm number means the destination has confirmed, so the void is refused. The
        /// update also requires confirmflag = 0, so a transfer confirmed in the database stays
        /// unchanged even when the box is empty. SendFlag 3 reads back as "Void", and the reload
        /// makes Page_Load lock the page.
        /// </summary>
        protected void btnVoid_Click(object sender, EventArgs e)
        {
            if (txtConfirm.Text == "")
            {
                string sTransferID = ObjSel.GetTransferIDbyTransferNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), txtRefNo.Text.Trim());
                string strBranchAlias = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);

                string asVoidTran = "Update {0}.transferstock set sendflag = 3 where transferid = @transferid and confirmflag = 0;";

                string sVTRANSQL = string.Format(asVoidTran, strBranchAlias);

                MySqlParameter[] VoidParam = { new MySqlParameter("@transferid", sTransferID) };

                TransferVoid = ObjCloud.ExecuteQuery(sVTRANSQL, VoidParam);

                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Transfer Void Successfully');location.reload(true); ", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Cannot Void Transfer, Transfer Already Received'); ", true);
            }

        }
        /// <summary>
        /// Sending is allowed only when CheckIfTransferAlreadySave finds no saved line with
        /// quantity 0. The send flag and time are written before Receivestock runs, because its
        /// INSERT ... SELECT copies SendDateTime from the header row.
        /// </summary>
        protected void btnSend_Click(object sender, EventArgs e)
        {
            string sTransferID = ObjSel.GetTransferIDbyTransferNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), txtRefNo.Text.Trim());

            string sBranchAlias = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);


            if (CheckIfTransferAlreadySave(sBranchAlias, int.Parse(sTransferID)) == "true")
            {

                UpdateSendFlag(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), sTransferID);

                Receivestock(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), sTransferID);

                // A zero gridIndex makes the picker use the search-option filter on the reloaded
                // page.
                Session["gridIndex"] = 0;
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Transfer Stock Send Successfully.');location.reload(true); ", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Please Save First Before Sending'); ", true);
            }

        }
        /// <summary>
        /// Writes the notes captured in Page_Load to the header. It then writes each grid row's
        /// quantity box to the matching line, keyed by transfer ID, barcode and TSDetailID. Send
        /// later checks these saved quantities, not the boxes.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            string sTransferID = ObjSel.GetTransferIDbyTransferNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), txtRefNo.Text.Trim());

            string Dbname = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);

            string str = "Update " + Dbname + ".transferstock set TNotes = @TNotes where transferid = @transferid";

            MySqlParameter[] NotesParam = { new MySqlParameter("@TNotes", Notes), new MySqlParameter("@transferid", sTransferID) };

            UpdateTransferHeader = ObjCloud.ExecuteQuery(str, NotesParam);



            // Rows are read in grid order, and the TSDetailID label narrows each update to that
            // line's ID.
            for (int index = 0; index <= grdTransferDetails.Rows.Count - 1; index++)
            {
                TextBox txtQty = (TextBox)grdTransferDetails.Rows[index].Cells[5].FindControl("txtinputqty");
                Label lblTSDetailID = (Label)grdTransferDetails.Rows[index].Cells[0].FindControl("lblTSDetailID");

                Label lblBarcode = (Label)grdTransferDetails.Rows[index].Cells[0].FindControl("lblBarcode");


                string str1 = "Update " + Dbname + ".transferstockdetail set PackQuantity = @PackQuantity where transferid = @transferid and barcode = @barcode and TSDetailID = @TSDetailID";

                MySqlParameter[] QtyParam = { new MySqlParameter("@PackQuantity", txtQty.Text), new MySqlParameter("@transferid", sTransferID), new MySqlParameter("@barcode", lblBarcode.Text), new MySqlParameter("@TSDetailID", lblTSDetailID.Text) };

                N = ObjCloud.ExecuteQuery(str1, QtyParam);

            }

            Session["gridIndex"] = 0;
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Transfer Items Save'); ", true);
        }

        private void UpdateHeader(string sDB, int iTransfer)
        {

        }

        /// <summary>
        /// Returns "false" as soon as a saved line has PackQuantity "0", and "true" otherwise,
        /// including when the transfer has no saved lines. Saved rows are read by the grid row
        /// index, so both must list the same lines in the same order. A grid with more rows than
        /// saved lines would index past the table. Example: saved quantities 5, 0, 3 give "false"
        /// at the second row.
        /// </summary>
        private string CheckIfTransferAlreadySave(string sDB, int iTransferID)
        {
            DataTable dtDetail = new DataTable();
            string sResult = string.Empty;
            sResult = "true";

            string asCheckSaved = "Select * from {0}.transferstockdetail where transferid=@transferid ";
            string sCheckSQL = string.Format(asCheckSaved, sDB);

            MySqlParameter[] CheckParam = { new MySqlParameter("@transferid", iTransferID) };
            dtDetail = ObjMain.NewGetData_DT(sCheckSQL, CheckParam);

            if (dtDetail.Rows.Count > 0)
            {
                for (int index = 0; index <= grdTransferDetails.Rows.Count - 1; index++)
                {
                    if (dtDetail.Rows[index]["PackQuantity"].ToString() == "0")
                    {
                        sResult = "false";
                        return sResult;
                    }
                }
            }

            return sResult;
        }

        /// <summary>
        /// Fills the header boxes for one transfer. The SQL maps SendFlag 0, 1 and 3 to "Not Send",
        /// "Send" and "Void" and any other value to ''. It maps ConfirmFlag 0 to "PENDING" and
        /// anything else to "CONFIRMED", and returns dates as yyyy-MM-dd. The transfer ID is
        /// formatted straight into the text, so it must be a number; with no matching row the boxes
        /// keep their current values.
        /// </summary>
        public void GetTransferStockHeader(string sBranchAlias, string sTransferID)
        {
            string asTransferHeader = "Select transferno,date_format(transferdate,'%Y-%m-%d') as transferdate,date_format(senddatetime,'%Y-%m-%d')  as senddatetime,confirmno,date_format(confirmdatetime,'%Y-%m-%d') as confirmdatetime,date_format(adjustdatetime,'%Y-%m-%d') as adjustdatetime, " +
                " case  when SendFlag = 0 then 'Not Send'  when SendFlag = 1 then 'Send'  when SendFlag = 3 then 'Void'  else ''  end as Sendflag,if(confirmflag=0,'PENDING','CONFIRMED')as ConfirmFlag,TNotes from {0}.transferstock where transferid ={1}  ";

            string sHeaderSQL = string.Format(asTransferHeader, sBranchAlias, sTransferID);

            DTTransferStock = ObjMainCloud.GetData_DT(sHeaderSQL);

            if (DTTransferStock.Rows.Count > 0)
            {
                // DataRow lookup by column name ignores case, so "ConfirmNo" and "TransferDate"
                // find the lower-case aliases from the query.
                txtConfirm.Text = DTTransferStock.Rows[0]["ConfirmNo"].ToString();
                txtTransDate.Text = DTTransferStock.Rows[0]["TransferDate"].ToString();
                txtSendDate.Text = DTTransferStock.Rows[0]["senddatetime"].ToString();
                txtSendStatus.Text = DTTransferStock.Rows[0]["SendFlag"].ToString();
                txtConfirmStatus.Text = DTTransferStock.Rows[0]["ConfirmFlag"].ToString();
                txtNotes.Text = DTTransferStock.Rows[0]["TNotes"].ToString();
            }
        }

        /// <summary>
        /// Marks the transfer as sent: SendFlag becomes 1 and SendDatetime the time this page
        /// object was created, parsed back from its text form.
        /// </summary>
        public void UpdateSendFlag(string sBranchAlias, string sTransferID)
        {
            string sSendDatetime = Curr_Date;

            string asUpdateSendFlag = "Update {0}.transferstock set SendFlag =@SendFlag , SendDatetime=@SendDatetime where transferid=@transferid ";
            string sSendSQL = string.Format(asUpdateSendFlag, sBranchAlias);

            MySqlParameter[] SendParam = { new MySqlParameter("@SendFlag", "1"), new MySqlParameter("@SendDatetime", Convert.ToDateTime(sSendDatetime)), new MySqlParameter("@transferid", sTransferID) };

            N = ObjCloud.ExecuteQuery(sSendSQL, SendParam);
        }

        /// <summary>
        /// Hands the transfer over by copying rows into the destination branch's database. The
        /// header becomes a receivestock row whose ReceiveID equals the TransferID, with ReplyFlag
        /// '0', ErrorOccur '1' and Accepttotal 0. Each line becomes a receivestockdetail row with
        /// SendQuantity and DeliveryQuantity both set to PackQuantity. Example: a line with
        /// PackQuantity 12 arrives with SendQuantity 12, DeliveryQuantity 12, and accept and reject
        /// quantities 0.
        /// </summary>
        public void Receivestock(string sBranchAlias, string sTransferID)
        {
            // The destination database is resolved from the selected destination text, which
            // Page_Load reselects from the stored header.
            string sToBranchDB = ObjSel.GetBranchDBNamebyFullName(sBranchAlias, cmbTBranch.SelectedItem.Text);

            string asInsReceiveStock = "Insert Into {0}.receivestock(ReceiveID,FromBranchID,ToBranchID,TransferNo,TransferID,TransferDate,SendDateTime,ConfirmNo,ConfirmDateTime,ReplyFlag,ErrorOccur,SubTotal,Discount,GST,  TTotal,Accepttotal,Employeename,ConfirmFlag,SInvoiceNo) " +
                " Select TransferID,FromBranchID,ToBranchID,TransferNo,TransferID,TransferDate,SendDateTime,ConfirmNo,ConfirmDateTime,'0','1',SubTotal,Discount,GST,TTotal,0,Employeename,ConfirmFlag,SInvoiceNo from {1}.transferstock where transferid ={2} ;";
            string sReceiveSQL = string.Format(asInsReceiveStock, sToBranchDB, sBranchAlias, sTransferID);

            KReceiving = ObjCloud.ExecuteNonQuery(sReceiveSQL);

            string asInsReceiveDetail = "Insert into {0}.receivestockdetail(ReceiveID,TSDetailID,Barcode,PackUnit,SendQuantity,ItemTotal,DeliveryQuantity,AcceptQuantity,RejectQuantity,Reason)" +
                "Select TransferID,TSDetailID,Barcode,PackUnit,PackQuantity,ItemTotal,PackQuantity,0,0,'' from {1}.transferstockdetail where transferid = {2} ;";
            string sReceiveDetailSQL = string.Format(asInsReceiveDetail, sToBranchDB, sBranchAlias, sTransferID);

            LReceiving = ObjCloud.ExecuteNonQuery(sReceiveDetailSQL);
        }

        /// <summary>
        /// Same sequence as btnAddItem_Click, but it refuses to run while the destination drop-down
        /// still shows the "Select" placeholder, because InsertTransferHeader looks up the
        /// destination ID from that text.
        /// </summary>
        protected void btnAddToTransferList_Click(object sender, EventArgs e)
        {

            if (cmbTBranch.SelectedValue != "Select")
            {

                ItemsAddtoTempTable();

                if (cmbBranches.Visible == true)
                {
                    InsertTransferHeader(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text));
                }
                else
                {
                    InsertTransferHeader(Session["Branch_HQ"].ToString());
                }

                txtRefNo.Text = ObjSel.GetLastTransferNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text));


                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Items Added ');location.href='AddTransferStock.aspx?Branchname=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(cmbBranches.Text)) + "&TransferNo=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(txtRefNo.Text)) + "'", true);

            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Please Select Branch First.'); ", true);
            }

        }

        /// <summary>
        /// Writes each checked picker row into the temporary table and deletes the lines of
        /// unchecked rows by barcode. Lines use the existing transfer's ID when the reference
        /// number is already stored, otherwise a newly generated ID. InsertTranferDetails later
        /// selects them by the ID the header holds for this number. A barcode that CheckItem does
        /// not report as "False" is skipped.
        /// </summary>
        private void ItemsAddtoTempTable()
        {

            foreach (GridViewRow row in grdDisplayItems.Rows)
            {

                Label lblInv = row.FindControl("lblInventoryID") as Label;
                Label lblb = row.FindControl("lbldisplayBarcode") as Label;

                string sDisplayBarcode, sBranchAlias;

                sBranchAlias = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);

                if ((row.FindControl("chkSelected") as CheckBox).Checked)
                {
                    string sTransferID = ObjSel.GenerateTransferID(sBranchAlias);

                    if (ObjSel.CheckedTransferNoifExist(sBranchAlias, txtRefNo.Text) == "")
                    {
                        sTransferID = ObjSel.GenerateTransferID(sBranchAlias);
                    }
                    else
                    {
                        sTransferID = ObjSel.CheckedTransferNoifExist(sBranchAlias, txtRefNo.Text);

                    }

                    string sPackUnit = "PCS";
                    int sPackCapacity = 1;
                    int sPackQuantity = 0;
                    double sPackPrice = 0;
                    double sLooseQuantity = 0;
                    int sFreeofCharge = 0;
                    double sItemTotal = 0;
                    int sRjectQuantity = 0;
                    string sReason = "";
                    double sSellingPrice = 0;

                    sDisplayBarcode = lblb.Text;

                    if (ObjSel.CheckItem(sBranchAlias, sDisplayBarcode) == "False")
                    {
                        string asItemAddTotmpTran = "Insert into  {0}.tmptransferstockdetail(TransferID,InventoryID,Barcode,PackUnit,PackCapacity,PackQuantity,PackPrice,  LooseQuantity,FreeofCharge,ItemTotal,RejectQuantity,Reason,SellingPrice )  values   (@TransferID,@InventoryID,@Barcode,@PackUnit,@PackCapacity,@PackQuantity,@PackPrice,@LooseQuantity,   @FreeofCharge,@ItemTotal,@RejectQuantity,@Reason,@SellingPrice )";

                        string sSQLINSTmpItem = string.Format(asItemAddTotmpTran, sBranchAlias);

                        MySqlParameter[] ItmParam = { new MySqlParameter("@TransferID", sTransferID),new MySqlParameter("@InventoryID", lblInv.Text),
                        new MySqlParameter("@Barcode",lblb.Text),new MySqlParameter("@PackUnit", sPackUnit),new MySqlParameter("@PackCapacity",sPackCapacity),
                        new MySqlParameter("@PackQuantity",sPackQuantity), new MySqlParameter("@PackPrice",sPackPrice),
                        new MySqlParameter("@LooseQuantity", sLooseQuantity), new MySqlParameter("@FreeofCharge", sFreeofCharge),
                        new MySqlParameter("@ItemTotal", sItemTotal), new MySqlParameter("@RejectQuantity", sRjectQuantity), new MySqlParameter("@Reason", sReason),
                        new MySqlParameter("@SellingPrice",sSellingPrice)  };

                        K = ObjCloud.ExecuteQuery(sSQLINSTmpItem, ItmParam);
                    }

                }

                else
                {
                    // As in CheckBoxProcess_OnCheckedChanged, this removes the barcode's temporary
                    // lines whatever their TransferID.
                    string asRemoveItemTmptransInvDetail = "Delete from  {0}.tmptransferstockdetail where barcode=@barcode ";
                    string sSQLDelTmpItem = string.Format(asRemoveItemTmptransInvDetail, sBranchAlias);

                    MySqlParameter[] RIPar1 = { new MySqlParameter("@barcode", lblb.Text) };
                    P = ObjCloud.ExecuteQuery(sSQLDelTmpItem, RIPar1);


                }
            }


        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Switches the detail row into edit mode and rebinds the lines from the database for the
        /// current reference number.
        /// </summary>
        protected void grdTranferDetails_RowEditing(object sender, GridViewEditEventArgs e)
        {

            string sTransferID = ObjSel.GetTransferIDbyTransferNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), txtRefNo.Text.Trim());

            grdTransferDetails.EditIndex = e.NewEditIndex;
            LoadTransferDetails(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), sTransferID);
        }

        protected void grdTranferDetails_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {



        }

        /// <summary>
        /// Leaves edit mode by setting the index to -1 and rebinds the lines.
        /// </summary>
        protected void grdTranferDetails_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            string sTransferID = ObjSel.GetTransferIDbyTransferNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), txtRefNo.Text.Trim());

            grdTransferDetails.EditIndex = -1;
            LoadTransferDetails(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), sTransferID);

        }

        /// <summary>
        /// Deletes one saved line matched by barcode and TSDetailID, then rebinds the grid for the
        /// current reference number.
        /// </summary>
        protected void grdTranferDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

            GridViewRow row = grdTransferDetails.Rows[e.RowIndex];
            Label lblB = grdTransferDetails.Rows[e.RowIndex].FindControl("lblBarcode") as Label;


            Label lblBrcde = grdTransferDetails.Rows[e.RowIndex].FindControl("lblTSDetailID") as Label;

            string sTransferID = ObjSel.GetTransferIDbyTransferNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), txtRefNo.Text.Trim());

            string Dbname = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);


            string asDelTransferDetailItem = "Delete from {0}.transferstockdetail where barcode=@barcode and TSDetailID=@TSDetailID";

            string sSQLTransferItem = string.Format(asDelTransferDetailItem, Dbname);

            MySqlParameter[] TIPar = { new MySqlParameter("@barcode", lblB.Text), new MySqlParameter("@TSDetailID", lblBrcde.Text) };
            Q = ObjMain.ExecuteQuery(sSQLTransferItem, TIPar);

            LoadTransferDetails(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), sTransferID);
        }

        /// <summary>
        /// Handles the row "Update" command. The row index comes from CommandArgument, the barcode
        /// and TSDetailID from the grid's DataKeys (so DataKeyNames must include both), and the new
        /// quantity from txtAdjQTY. Response.Redirect to the raw URL then ends the request and
        /// reloads the same page, so Page_Load rebinds everything from the database.
        /// </summary>
        protected void grdTranferDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {

            string CommandName1 = e.CommandName;
            if (CommandName1 == "Update")
            {
                string sTransferID = ObjSel.GetTransferIDbyTransferNo(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text), txtRefNo.Text.Trim());
                string Dbname = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.Text);

                RowIndex = int.Parse(e.CommandArgument.ToString());

                string psdbarcode = grdTransferDetails.DataKeys[RowIndex]["Barcode"].ToString();
                string psdTSDetailID = grdTransferDetails.DataKeys[RowIndex]["TSDetailID"].ToString();

                GridViewRow gv = grdTransferDetails.Rows[RowIndex];



                string sPackQuantity = ((TextBox)gv.FindControl("txtAdjQTY")).Text;



                string asUpdatePackQtyTrasDetailItem = "Update {0}.transferstockdetail set PackQuantity=@PackQuantity where transferid =@transferid and barcode=@barcode and TSDetailID=@TSDetailID ";


                string sSQLpsd = string.Format(asUpdatePackQtyTrasDetailItem, Dbname);

                MySqlParameter[] ItmParam = { new MySqlParameter("@PackQuantity", sPackQuantity), new MySqlParameter("@transferid", sTransferID), new MySqlParameter("@barcode", psdbarcode), new MySqlParameter("@TSDetailID", psdTSDetailID) };

                Q = ObjCloud.ExecuteQuery(sSQLpsd, ItmParam);

                Response.Redirect(Request.RawUrl);
            }

        }

        /// <summary>
        /// Pages the item picker. In single-branch mode it sets the page and calls LoadItems.
        /// Otherwise it rebuilds the same query as LoadItems against the database resolved from the
        /// from-branch text and reopens the dialog.
        /// </summary>
        protected void grdDisplayItems_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            string BranchAlias;

            BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), txtFBranch.Text.Trim());

            if (cmbBranches.Visible == false)
            {
                grdDisplayItems.PageIndex = e.NewPageIndex;

                LoadItems(Session["Branch_HQ"].ToString());
            }
            else
            {
                // A from-branch text of "HQ" maps to the session HQ database; any other text is
                // resolved through GetBranchRealValue.
                if (txtFBranch.Text.Trim() == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), txtFBranch.Text.Trim());
                }

                grdDisplayItems.PageIndex = e.NewPageIndex;

                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalItems();", true);

                string Dbname = BranchAlias;

                string sWhere = string.Empty;


                if (cmbSearchOption.SelectedValue == "1")
                {
                    sWhere = "and Barcode like CONCAT('%',@InputValue,'%') ";
                }
                else if (cmbSearchOption.SelectedValue == "2")
                {
                    sWhere = "and InventoryName like CONCAT('%',@InputValue,'%') ";
                }
                else if (cmbSearchOption.SelectedValue == "3")
                {
                    sWhere = "and Description like CONCAT('%',@InputValue,'%') ";

                }

                // Same gridIndex switch as in LoadItems: zero uses the search-option filter,
                // non-zero uses the field fragments.
                if (Convert.ToInt32(Session["gridIndex"]) == 0)
                {
                    string sInvQuery = "Select InventoryID,Barcode,InventoryName,Description from {0}.inventory where active<>0 and barcode <> 'round' " + sWhere + ";";
                    string sInvSQL = string.Format(sInvQuery, Dbname);

                    MySqlParameter[] MPar2 = { new MySqlParameter("@InputValue", txtSearchInput.Text) };

                    DTInventory = ObjMain.NewGetData_DT(sInvSQL, MPar2);

                    grdDisplayItems.PageIndex = e.NewPageIndex;
                    grdDisplayItems.DataSource = DTInventory;
                    grdDisplayItems.DataBind();



                }
                else
                {
                    string sInvQuery1 = "Select InventoryID,Barcode,InventoryName,Description from {0}.inventory where active<>0 and barcode <> 'round' " + sInventoryID + " " + sInventoryname + "  " + sBarcode + ";";
                    string sInvSQL1 = string.Format(sInvQuery1, Dbname);

                    MySqlParameter[] MPar1 = { new MySqlParameter("@Inventoryid", txtInventoryid.Text), new MySqlParameter("@InventorySearchTxt", txtInventoryNameSearch.Text.Trim()), new MySqlParameter("@BarcodeSearchTxt", txtBarcodesearch.Text.Trim()) };
                    DTInventory = ObjMain.NewGetData_DT(sInvSQL1, MPar1);

                    grdDisplayItems.PageIndex = int.Parse(Session["gridIndex"].ToString());
                    grdDisplayItems.PageIndex = e.NewPageIndex;
                    grdDisplayItems.DataSource = DTInventory;
                    grdDisplayItems.DataBind();
                }


            }
        }


        /// <summary>
        /// Page method callable from script with session access. It returns the whole transferstock
        /// row as JSON, with the database name passed through QuoteIdent and the ID as a parameter.
        /// Json.NET writes a DataTable as an array of row objects, so a caller gets [] when nothing
        /// matches.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string GetReportHeader(string DB, string TransferID)
        {
            // Page methods do not run Page_Load, so its sign-in redirect does not cover them; this
            // check returns an empty string for a signed-out caller instead.
            if (!BL_USER.IsSignedIn()) return string.Empty;
            DataTable dt = new DataTable();
            CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();

            string strJSON_Dt = string.Empty;


            string sTransferreport = "Select * from  {0}.transferstock where transferid =@transferid";
            string sTransreport = string.Format(sTransferreport, BL_USER.QuoteIdent(DB));
            MySqlParameter[] MPar = { new MySqlParameter("@transferid", TransferID) };
            dt = ObjMain.NewGetData_DT(sTransreport, MPar);

            strJSON_Dt = JsonConvert.SerializeObject(dt);

            return strJSON_Dt;
        }

        /// <summary>
        /// Returns the transfer's lines joined to Inventory for barcode, name, description, unit
        /// and quantity, in the same JSON array form and behind the same sign-in check.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string GetReportDetail(string DB, string TransferID)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            DataTable dt = new DataTable();
            CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();

            string strJSON_Dt = string.Empty;


            string sTransferreport = "Select A.Barcode,InventoryName,Description,Unit,PackQuantity from {0}.transferstockdetail A " +
                 " join {0}.Inventory B on A.InventoryID = B.InventoryID where transferid = @transferid; ";

            string sTransreport = string.Format(sTransferreport, BL_USER.QuoteIdent(DB));

            MySqlParameter[] MPar = { new MySqlParameter("@transferid", TransferID) };
            dt = ObjMain.NewGetData_DT(sTransreport, MPar);

            strJSON_Dt = JsonConvert.SerializeObject(dt);



            return strJSON_Dt;

        }

        /// <summary>
        /// Returns the branches row for one BranchID in the given database as a JSON array.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string GetBranchFullName(string DB, string BranchID)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            DataTable dt = new DataTable();
            CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();

            string strJSON_Dt = string.Empty;


            string sBranchfull = "Select * from {0}.branches where branchid = @BranchID";
            string sBranchName = string.Format(sBranchfull, BL_USER.QuoteIdent(DB));
            MySqlParameter[] MPar = { new MySqlParameter("@BranchID", BranchID) };
            dt = ObjMain.NewGetData_DT(sBranchName, MPar);


            strJSON_Dt = JsonConvert.SerializeObject(dt);



            return strJSON_Dt;
        }

        /// <summary>
        /// Proxies the transfer list call through BL_API with a freshly fetched bearer token.
        /// Parsing the reply and calling ToString writes it back out as formatted JSON, and a reply
        /// that is not valid JSON throws here.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string GET_TransferStockList(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objApi = new CLS_BL.BL_API();
            string res = string.Empty;
            res = objApi.GetBarerToken();
            string result = objApi.GET_TransferStockList(res, db);

            var jsonData = JsonConvert.DeserializeObject(result);


            return jsonData.ToString();
        }


        /// <summary>
        /// Same proxy pattern as GET_TransferStockList, for the inventory list.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string GET_InventoryList(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objApi = new CLS_BL.BL_API();
            string res = string.Empty;
            res = objApi.GetBarerToken();
            string result = objApi.GET_Inventories(res, db);

            var jsonData = JsonConvert.DeserializeObject(result);


            return jsonData.ToString();
        }

        /// <summary>
        /// Same proxy pattern, for the category list.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string GET_Categories(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objApi = new CLS_BL.BL_API();
            string res = string.Empty;
            res = objApi.GetBarerToken();
            string result = objApi.GET_Categories(res, db);

            var jsonData = JsonConvert.DeserializeObject(result);


            return jsonData.ToString();
        }

        /// <summary>
        /// Same proxy pattern, for the cost-average detail rows.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string GET_InventoryCostAverageDetail(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objApi = new CLS_BL.BL_API();
            string res = string.Empty;
            res = objApi.GetBarerToken();
            string result = objApi.GET_InventoryCostAverageDetail(res, db);

            var jsonData = JsonConvert.DeserializeObject(result);


            return jsonData.ToString();
        }

        /// <summary>
        /// Same proxy pattern, for the cost-average summary.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string GET_InventoryCostAverage(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objApi = new CLS_BL.BL_API();
            string res = string.Empty;
            res = objApi.GetBarerToken();

            string result = objApi.GET_InventoryCostAverage(res, db);

            var jsonData = JsonConvert.DeserializeObject(result);


            return jsonData.ToString();
        }


        /// <summary>
        /// Fetches the inventory list and parses it into InventoryModel objects, which throws if
        /// the JSON does not fit that shape. It returns the formatted JSON text.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string ICAD(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objApi = new CLS_BL.BL_API();
            string res = string.Empty;
            res = objApi.GetBarerToken();

            string result = objApi.GET_Inventories(res, db);

            var jsonData = JsonConvert.DeserializeObject(result).ToString();
            IList<InventoryModel> Model = JsonConvert.DeserializeObject<IList<InventoryModel>>(jsonData);


            return jsonData.ToString();
        }

        /// <summary>
        /// Builds inventory balances from four API calls that share one token: inventories,
        /// categories, cost averages and cost-average details.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string InventoryWithCostDetail(string db)
        {
if (!BL_USER.IsSignedIn()) return string.Empty;

            JavaScriptSerializer jmodel = new JavaScriptSerializer();


            CLS_BL.BL_API objApi = new CLS_BL.BL_API();
            string res = string.Empty;
            res = objApi.GetBarerToken();

            string result = objApi.GET_Inventories(res, db);
            var jsonData = JsonConvert.DeserializeObject(result).ToString();
            IEnumerable<InventoryModel> Model = JsonConvert.DeserializeObject<IEnumerable<InventoryModel>>(jsonData);


            string result1 = objApi.GET_Categories(res, db);
            var jsonData1 = JsonConvert.DeserializeObject(result1).ToString();
            IEnumerable<InventoryCategories> Model1 = JsonConvert.DeserializeObject<IEnumerable<InventoryCategories>>(jsonData1);


            string result2 = objApi.GET_InventoryCostAverage(res, db);
            var jsonData2 = JsonConvert.DeserializeObject(result2).ToString();
            IEnumerable<InventoryCostAverage> Model2 = JsonConvert.DeserializeObject<IEnumerable<InventoryCostAverage>>(jsonData2);


            string result3 = objApi.GET_InventoryCostAverageDetail(res, db);
            var jsonData3 = JsonConvert.DeserializeObject(result3).ToString();
            IEnumerable<InventoryCostAverageDetail> Model3 = JsonConvert.DeserializeObject<IEnumerable<InventoryCostAverageDetail>>(jsonData3);

            List<InventoryDetail> response = new List<InventoryDetail>();

            // Output follows category order. An item is emitted once for each cost-average row
            // with its InventoryID, so items with no category match or no average row are left
            // out, and an item with two average rows appears twice.
            foreach (var c in Model1)
            {
                foreach (var m in Model)
                {

                    if (c.CategoryID == m.CategoryID)
                    {
                        foreach (var mv in Model2)
                        {
                            if (mv.InventoryID == m.InventoryID)
                            {

                                List<InventoryCostAverageDetail> details1 = new List<InventoryCostAverageDetail>();

                                foreach (var md in Model3)
                                {

                                    if (md.inventoryid == m.InventoryID)
                                    {
                                        details1.Add(md);
                                    }
                                }

                                // The in and out totals add up that item's detail rows, and the
                                // balance is in minus out. Example: detail rows with inqty 10 and
                                // 5 and outqty 3 give 15 in, 3 out and a balance of 12.
                                double inqt = 0; double outqt = 0;

                                var test = Model3.Where(x => x.inventoryid == m.InventoryID);

                                foreach (var p in test)
                                {
                                    inqt = inqt + (double)p.inqty;
                                    outqt = outqt + (double)p.outqty;
                                }


                                // Barcode, name, description and category name are trimmed, so a
                                // null value in any of them throws.
                                InventoryDetail dd = new InventoryDetail(m.InventoryID, m.Barcode.Trim(), m.InventoryName.Trim(), m.Description.Trim(), c.CategoryID, c.CategoryName.Trim(), inqt, outqt, (inqt) - outqt, details1);


                                response.Add(dd);
                            }
                        }
                    }

                }

            }

            string jsonMode = JsonConvert.SerializeObject(response);
            string result4 = jsonMode.ToString();

            return result4;
        }

        /// <summary>
        /// Forwards the transfer JSON and target database to BL_API with a fresh token and returns
        /// the reply reformatted.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string POST_TransferStock(string db, string jsondata)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objApi = new CLS_BL.BL_API();
            string res = string.Empty;
            res = objApi.GetBarerToken();
            string result = objApi.POST_TransferStock(res, db, jsondata);

            var jsonData = JsonConvert.DeserializeObject(result);


            return jsonData.ToString();

        }


        /// <summary>
        /// Forwards an updated transfer JSON with a fresh token; unlike the POST call, no database
        /// argument is passed.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string PUT_TransferStock(string jsondata)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objApi = new CLS_BL.BL_API();
            string res = string.Empty;
            res = objApi.GetBarerToken();
            string result = objApi.PUT_TransferStock(res, jsondata);

            var jsonData = JsonConvert.DeserializeObject(result);


            return jsonData.ToString();

        }

        /// <summary>
        /// Forwards the detailed-cost update JSON with a fresh token and returns the reply
        /// reformatted.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string PUT_TransferStockDetailedCost(string jsondata)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objApi = new CLS_BL.BL_API();
            string res = string.Empty;
            res = objApi.GetBarerToken();
            string result = objApi.PUT_TransferStockDetailedCost(res, jsondata);

            var jsonData = JsonConvert.DeserializeObject(result);


            return jsonData.ToString();

        }


        /// <summary>
        /// Forwards new detailed-cost JSON for the given database with a fresh token.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string POST_TransferStockDetailedCost(string db, string jsondata)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objApi = new CLS_BL.BL_API();
            string res = string.Empty;
            res = objApi.GetBarerToken();
            string result = objApi.POST_StockTransferDetailedCost(res, db, jsondata);

            var jsonData = JsonConvert.DeserializeObject(result);


            return jsonData.ToString();

        }

        /// <summary>
        /// Asks BL_API to delete the detailed-cost entries of one transfer ID in the given
        /// database.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string DELETE_TransferStockDetailedCost(string db, Int32 transferid)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objApi = new CLS_BL.BL_API();
            string res = string.Empty;
            res = objApi.GetBarerToken();
            string result = objApi.DELETE_StockTransferDetailedCost(res, db, transferid);

            var jsonData = JsonConvert.DeserializeObject(result);


            return jsonData.ToString();

        }

        /// <summary>
        /// Forwards receive-stock JSON for the given database with a fresh token and returns the
        /// reply reformatted.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string POST_ReceiveStock(string db, string jsondata)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objApi = new CLS_BL.BL_API();
            string res = string.Empty;
            res = objApi.GetBarerToken();
            string result = objApi.POST_ReceiveStock(res, db, jsondata);

            var jsonData = JsonConvert.DeserializeObject(result);


            return jsonData.ToString();
        }


        /// <summary>
        /// Proxies the receive-stock list for the given database, in the same pattern as
        /// GET_TransferStockList.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string GET_ReceiveStockList(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API objApi = new CLS_BL.BL_API();

            string res = string.Empty;
            res = objApi.GetBarerToken();
            string result = objApi.GET_ReceiveStockList(res, db);

            var jsonData = JsonConvert.DeserializeObject(result);

            return jsonData.ToString();
        }


    }
}
