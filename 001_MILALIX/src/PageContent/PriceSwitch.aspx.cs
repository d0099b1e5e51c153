/*
 * Manages time-based price switching for inventory items kept in a per-branch MySQL schema. It
 * lists the items in that schema's SwitchPrice table by group, edits or deletes those entries,
 * maintains switchpriceGroup names and searches the remaining inventory to add items. Page_Load
 * picks the branch from session role flags and checks page rights and the PRICESWITCH license flag
 * before any data loads. Each handler turns the branch dropdown text, or Session["Branch_HQ"] when
 * the dropdown is hidden, into a schema name that is formatted into the SQL as its database
 * prefix, with user values passed as MySqlParameters. Replies reach the browser as startup scripts
 * that open modals, or that alert and reload.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CLS_BL;
using CLS_PL;
using CLS_DL;
using System.Data.SqlClient;
using System.Data.Sql;
using MILALIX;
using System.Net.Sockets;
using System.Web.Services;
using System.Web.UI.DataVisualization.Charting;
using MySql.Data.MySqlClient;
using Microsoft.Security.Application;
using log4net.Repository.Hierarchy;

namespace MILALIX
{
    public partial class PriceSwitch : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer helpers. ObjSel and ObjUserBL supply the branch names, rights rows and
        /// license rows that the handlers below depend on.
        /// </summary>
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        /// <summary>
        /// Both connection strings are read from configuration when the page object is built. If
        /// either entry is missing, the indexer yields null and reading ConnectionString throws
        /// before Page_Load runs.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// A new page object is created for every request, including postbacks, so these timestamps
        /// are the time of the current request. Curr_DateOnly is the date prefix joined to the time
        /// text users type for Start_Tm and End_Tm.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>
        /// K holds the affected-row count from the last ExecuteQuery and decides which alert is
        /// shown. S receives the count from UPDATEBRANCH.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;
        /// <summary>
        /// DT is shared scratch space. Each loader and search overwrites it before binding, so its
        /// contents only mean something directly after the call that filled it. DtLicense starts as
        /// an empty table on every request, so a path that skips the license lookup sees zero rows.
        /// </summary>
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        /// <summary>
        /// Like every field here, these strings start empty on each request, postbacks included.
        /// Only Session, ViewState, hidden fields and control state carry values across requests,
        /// so a handler cannot rely on a value that Page_Load set on an earlier request.
        /// </summary>
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;
        string PID = string.Empty;
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        string L_PriceSwitch = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        string BranchAlias = string.Empty;
        string sActive = string.Empty;
        /// <summary>
        /// Set in Page_Load to midnight on day 1 of the current month. A request made on any day of
        /// a month gets that month's first day.
        /// </summary>
        DateTime MonthstartDt;
        /// <summary>
        /// Runs before any control event handler on every request, so the PID set here is in place
        /// for them. It chooses one of four setups from Session flags: super admin with
        /// multi-branch, super admin alone, multi-branch user, or single-branch user. When none
        /// matches, for example a non-empty PortalTypeId with IsMultiBranch true, only the login
        /// check runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // PID is passed to the page-rights lookups to select this page's rights row.
            PID = "63";
            MonthstartDt = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 1);
            // Response.Redirect ends the request, so no session value below is read for a visitor
            // without a login.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    // Fills cmbBranches with the super admin's branches, with the placeholder at
                    // index 0. This happens before ActiveCall, which selects an item in this list
                    // by its text.
                    LoadBranchName4SuperAdmin();
                    string IsCallActive = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    ActiveCallvalue = GetScalar(IsCallActive, new MySqlParameter("@Userid", Session["UserId"].ToString()));
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // Runs on every request in this case. On the first request nothing else selects an
                // item, so this reads the inserted "Select Branch" placeholder.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    // Bound before ActiveCall because ActiveCall selects its branch in this list
                    // by text.
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // These lookups only produce the display name for the label. The schema name
                // itself is taken straight from Session["Branch_HQ"] below.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();

                Datapath = Session["DataPath"].ToString();

                PortalTypeId = Session["PortalTypeId"].ToString();

                // Rights rows are copied into Session so that later checks read Session. When no
                // row comes back, Session keeps whatever rights an earlier page stored.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess"] = Isdowld_Acess;
                }
                // The redirect ends the request, so the download notice below is only written for
                // users allowed onto the page.
                if (Session["L_RetailPayment"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Shown on the first load only. Download rights of "N" trigger this notice
                        // but do not block the page.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");

                        }

                    }
                }
            }

        }
        /// <summary>
        /// Restores the user's active branch on a first load and loads all page data for it. The
        /// order matters: choose the schema alias, select it in cmbBranches, fetch branch-specific
        /// rights, then follow companydetails to invoicedetails to the license row to read
        /// PRICESWITCH, and only then bind the grids. A failing check sends the user to
        /// DeniedPage.aspx before any grid query runs.
        /// </summary>
        public void ActiveCall()
        {
            string IsCallActive = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            ActiveCallvalue = GetScalar(IsCallActive, new MySqlParameter("@Userid", Session["UserId"].ToString()));
            // An empty ActiveValue falls back to the first branch GetFirstBranch8 returns for the
            // HQ, user and company. This includes the case of no usermaster row, because GetScalar
            // then returns "".
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            }
            // The alias is used here as a database name. ISHQ is non-empty only when that schema's
            // branches table holds a row with branchID 1 whose BranchName equals the alias. In
            // that case the stored choice is replaced by the first branch and written back to
            // usermaster, so the next visit starts there.
            ISHQ = GetScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname=@Branchname and branchID=1;", new MySqlParameter("@Branchname", ActiveCallvalue));
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText matches the bound branchfullname text. That is why the alias is first
            // turned into its full name, and why the list must already be filled by LoadBranchName
            // or LoadBranchName4SuperAdmin.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            // Passing the alias twice asks for the branch id within that same schema. The rights
            // below are looked up per branch id rather than per user only.
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            if (DT.Rows.Count > 0)
            {
                Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                Session["Page_Acess"] = Page_Acess;
                Session["Read_Acess"] = Read_Acess;
                Session["Write_Acess"] = Write_Acess;
                Session["Isdowld_Acess"] = Isdowld_Acess;
            }

            // License chain: the selected item's value is the bound Branchid. Together with the
            // alias it finds the company cd_id, then that company's invoice portaltypeid, then the
            // license row whose PRICESWITCH column gates the page. A missing link yields "" from
            // GetScalar and an empty license table, which leaves Session["L_PriceSwitch"] as it
            // was.
            Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;",
                new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value), new MySqlParameter("@cd_branchalias", ActiveCallvalue));
            RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", new MySqlParameter("@cd_id", Rcd_id));
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_PriceSwitch = DtLicense.Rows[0]["PRICESWITCH"].ToString();
                Session["L_PriceSwitch"] = L_PriceSwitch;
            }

            // Both flags are read from Session, so when this request found no rows, values stored
            // on earlier requests decide the outcome.
            if (Session["L_PriceSwitch"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // From here cd_BranchAlias holds the dropdown's display text rather than the
                // schema alias. The loaders below resolve their own schema names from the
                // dropdown.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // LoadPriceSwitch takes the alias directly. The three loaders after it derive the
                // schema again from the selected item.
                LoadPriceSwitch(ActiveCallvalue);
                LoadInventoryview();
                LoadPriceGroup();
                LoadPriceGroupName();
                // Opens the group modal in add mode. grdPriceGroup_SelectedIndexChanged swaps
                // these two buttons for edit mode.
                btnUpdateGroup.Visible = false;
                btnSaveGroup.Visible = true;
                System.Threading.Thread.Sleep(2000);
            }



        }
       
        /// <summary>
        /// Binds the branch list for multi-branch users, with branchfullname as the item text and
        /// Branchid as the value. "Select Branch" is inserted at index 0, so real branches start at
        /// index 1. With no rows the list stays unbound and gets no placeholder.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            if (DtNormalUser.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }

        }

        /// <summary>
        /// Same binding as LoadBranchName, but from the super-admin branch query. Index 0 is again
        /// the placeholder, which cmbBranches_SelectedIndexChanged treats as a reset.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {

            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            if (DtSuperAdmin.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtSuperAdmin;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }
        /// <summary>
        /// Stores the given alias as the user's ActiveValue in portaldb.usermaster, which
        /// ActiveCall reads back on later first loads. Session["UserId"] must be a non-empty
        /// string; any other value, including a non-string object, sends the user to Login.aspx.
        /// Inside this method the parameter name hides the field ActiveCallvalue.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] _arrPara = { new MySqlParameter("@ActiveValue", ActiveCallvalue), new MySqlParameter("@Userid", Useridvalue) };
                // S receives the affected-row count. Zero, meaning no matching user, is not
                // reported.
                S = ObjMain.ExecuteQuery(QueryCurr_Select, _arrPara);

            }
            else
            {
                Response.Redirect("Login.aspx");
            }

        }

        /// <summary>
        /// Runs a parameterised query and returns the first column of the first row as text. A null
        /// table, no rows or no columns all give "", and a database NULL also becomes "" through
        /// DBNull.ToString, so callers test for "" rather than null. For example, one row holding
        /// branch_a gives "branch_a", and no match gives "".
        /// </summary>
        private string GetScalar(string sql, params MySqlParameter[] parameters)
        {
            DataTable dtScalar = ObjMain.NewGetData_DT(sql, parameters);
            if (dtScalar != null && dtScalar.Rows.Count > 0 && dtScalar.Columns.Count > 0)
            {
                return dtScalar.Rows[0][0].ToString();
            }
            return "";
        }

        protected void btnGetReports_Click(object sender, EventArgs e)
        {


        }
        /// <summary>
        /// Switches the page to another branch. Index 0 is the placeholder and reloads the page
        /// from scratch. For a real branch it reloads rights for that Branchid and re-runs the
        /// license chain. It binds the four views only when page access, the license flag and write
        /// access all allow it, then stores the chosen alias as the user's active branch.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)
            {
                // The redirect ends the request, so the UPDATEBRANCH call at the end of this
                // method is reached only for a real branch.
                Response.Redirect("PriceSwitch.aspx");
            }
            else
            {

                // The Branchid value is HTML-encoded before the rights lookup. Plain numeric ids
                // come through the encoding unchanged.
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Encoder.HtmlEncode(cmbBranches.SelectedItem.Value));
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess"] = Isdowld_Acess;
                }
                ISHQ = GetScalar("select BranchName from branches where Branchname=@Branchname and branchID=1;", new MySqlParameter("@Branchname", ActiveCallvalue));
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // Maps the display name back to the schema alias that names the branch's
                    // database. This alias feeds both the license lookup and the grid queries.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;",
                        new MySqlParameter("@cd_branchid", Encoder.HtmlEncode(cmbBranches.SelectedItem.Value)), new MySqlParameter("@cd_branchalias", Cmb_BranchName));
                    RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", new MySqlParameter("@cd_id", Rcd_id));
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                // When the ISHQ path ran, DtLicense is still the empty table created for this
                // request, so the Session flag from an earlier check stands.
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_PriceSwitch = DtLicense.Rows[0]["PRICESWITCH"].ToString();
                    Session["L_PriceSwitch"] = L_PriceSwitch;
                }


                if (Session["L_PriceSwitch"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else if (Session["Write_Acess"].ToString() != "N")
                {
                    LoadPriceSwitch(Cmb_BranchName);
                    LoadInventoryview();
                    LoadPriceGroup();
                    LoadPriceGroupName();


                }
            }
            // Runs after the grids are bound, so the next first load through ActiveCall restores
            // this branch.
            UPDATEBRANCH(Cmb_BranchName);
        }
        /// <summary>
        /// Saves every row whose chkSelect box is ticked back to the branch's SwitchPrice table,
        /// matching on Inventoryid and Barcode. Start and end are today's date plus the typed time:
        /// a row with 09:30 and 17:00 is stored as today's date followed by " 09:30" and " 17:00".
        /// ChoiceCheckBox becomes IsEnable "1" or "0", and the price column chosen in
        /// cmbPriceswitch is stored by name.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            // A hidden dropdown marks a single-branch user whose schema is Session["Branch_HQ"].
            // Otherwise the selected full name is mapped to its schema alias.
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }

            // Rows without a ticked chkSelect are skipped. With nothing ticked, no query runs and
            // no alert appears.
            foreach (GridViewRow gvRow in grdPriceSwitch.Rows)
            {

                CheckBox chkSelect = gvRow.FindControl("chkSelect") as CheckBox;
                if (chkSelect.Checked)
                {
                    Label lblInventoryid = gvRow.FindControl("lblInventoryid") as Label;
                    Label lblBarcode = gvRow.FindControl("lblBarcode") as Label;
                    CheckBox ChoiceCheckBox = gvRow.FindControl("ChoiceCheckBox") as CheckBox;
                    DropDownList cmbPriceswitch = gvRow.FindControl("cmbPriceswitch") as DropDownList;
                    TextBox txtT1_StTm = (TextBox)gvRow.FindControl("txtT1_StTm");
                    TextBox txtT1_EndTm = (TextBox)gvRow.FindControl("txtT1_EndTm");
                    string t_1stTime = txtT1_StTm.Text;

                    string Start_Tm = Curr_DateOnly + " " + t_1stTime;

                    string t_2ndtTime = txtT1_EndTm.Text;

                    string End_Tm = Curr_DateOnly + " " + t_2ndtTime;
                    string IsEnab = string.Empty;
                    // ChoiceCheckBox is the same box that btnToggle sets for all rows at once.
                    if (ChoiceCheckBox.Checked)
                    {
                        IsEnab = "1";
                    }
                    else if (ChoiceCheckBox.Checked == false)
                    {
                        IsEnab = "0";
                    }

                    string Update_PriceSwitchDetails = "Update  {0}.SwitchPrice set Start_Tm=@Start_Tm, End_Tm=@End_Tm ,SwitchPrice=@SwitchPrice,IsEnable=@IsEnable  where Inventoryid=@Inventoryid AND Barcode=@Barcode; ";
                    // The schema alias is formatted in as the database prefix, so one statement
                    // shape serves every branch. The row values themselves go in as bound
                    // parameters.
                    string Update_PriceSwitchDetailsNew = string.Format(Update_PriceSwitchDetails, BranchAlias);
                    // @SwitchPrice stores the name of the chosen price column, such as Price3, not
                    // an amount.
                    MySqlParameter[] _arrPara = { new MySqlParameter("@Start_Tm",Start_Tm),new MySqlParameter("@End_Tm",End_Tm),
                        new MySqlParameter("@SwitchPrice",cmbPriceswitch.SelectedItem.Text),new MySqlParameter("@IsEnable",IsEnab),
                        new MySqlParameter("@Inventoryid",lblInventoryid.Text), new MySqlParameter("@Barcode",lblBarcode.Text), };
                    K = ObjMain.ExecuteQuery(Update_PriceSwitchDetailsNew, _arrPara);
                    LoadPriceSwitch(BranchAlias);

                    // Each ticked row registers its alert under the same type and key, "err_msg".
                    // The script manager keeps only the first registration for a given type and
                    // key, so the message reflects the first saved row, and its location.href
                    // reloads the page.
                    if (K > 0)
                    {

                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' PriceSwitch Updated ');location.href='PriceSwitch.aspx'", true);


                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Something went Wrong ');location.href='PriceSwitch.aspx'", true);

                    }
                }

            }











        }
        //Load Data Methods

        public void LoadPriceSwitch(string Branchname)
        {

            // ROW_NUMBER per group name, ordered by barcode, prints the group name only on the
            // first row of each group and "" on the rest, so the grid reads as grouped blocks. For
            // example, group Lunch with barcodes 100 and 200 shows "Lunch" on 100 and "" on 200.
            // The inner joins drop SwitchPrice rows whose item or group is not found.
            string SQL = "SELECT   CASE  WHEN ROW_NUMBER() OVER (PARTITION BY G.PSGroupName ORDER BY S.Barcode) = 1  THEN  G.PSGroupName   ELSE ''    END AS GroupName,   S.Inventoryid,    S.Barcode,    S.SwitchPrice, S.Start_Tm , S.End_Tm ,S.IsEnable ,S.PSGID,i.InventoryName ,I.Description  FROM     {0}.SwitchPrice AS S   INNER JOIN {0}.Inventory as i  on i.inventoryid = s.inventoryid  INNER JOIN     {0}.SwitchPriceGroup AS G  ON    S.PSGID = G.PSGID ORDER BY    G.PSGroupName, S.Barcode;";




            // Branchname is the schema alias. {0} appears three times, and string.Format fills
            // each one.
            string PriceSwitchDetailsNew = string.Format(SQL, Branchname);
            DT = ObjMain.GetData_DT(PriceSwitchDetailsNew);
            grdPriceSwitch.DataSource = DT;
            grdPriceSwitch.DataBind();
        }

        /// <summary>
        /// Fills each data row's cmbPriceswitch with the three switchable price columns, putting
        /// the stored value first so the list shows it as chosen. For example, a stored Price3
        /// gives Price3, Price2, Price4. A stored value other than Price2, Price3 or Price4 leaves
        /// the list empty. The label is then hidden because the list carries its value.
        /// </summary>
        protected void grdPriceSwitch_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblSwitchPrice = e.Row.FindControl("lblSwitchPrice") as Label;
                DropDownList cmbPriceswitch = e.Row.FindControl("cmbPriceswitch") as DropDownList;
                if (lblSwitchPrice.Text == "Price2")
                {
                    cmbPriceswitch.Items.Add("Price2");
                    cmbPriceswitch.Items.Add("Price3");
                    cmbPriceswitch.Items.Add("Price4");
                    cmbPriceswitch.DataBind();
                    // With no explicit selection, SelectedItem is the first item, whose text
                    // already equals the label. The visible choice is therefore the stored value.
                    cmbPriceswitch.SelectedItem.Text = lblSwitchPrice.Text;
                }
                else if (lblSwitchPrice.Text == "Price3")
                {
                    cmbPriceswitch.Items.Add("Price3");
                    cmbPriceswitch.Items.Add("Price2");
                    cmbPriceswitch.Items.Add("Price4");
                    cmbPriceswitch.DataBind();
                    cmbPriceswitch.SelectedItem.Text = lblSwitchPrice.Text;
                }
                else if (lblSwitchPrice.Text == "Price4")
                {
                    cmbPriceswitch.Items.Add("Price4");
                    cmbPriceswitch.Items.Add("Price2");
                    cmbPriceswitch.Items.Add("Price3");
                    cmbPriceswitch.DataBind();
                    cmbPriceswitch.SelectedItem.Text = lblSwitchPrice.Text;
                }
                lblSwitchPrice.Visible = false;

            }

        }
        /// <summary>
        /// Handles the row buttons of grdPriceSwitch. The code treats CommandArgument as a row
        /// index within the current page's Rows. "Select" saves that one row the way btnSave_Click
        /// saves ticked rows, whatever chkSelect holds. "Delete" removes the row's SwitchPrice
        /// entry. Both then alert and reload the page.
        /// </summary>
        protected void grdPriceSwitch_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            if (e.CommandName == "Select")
            {
                int index = Convert.ToInt32(e.CommandArgument);
                GridViewRow gvr = grdPriceSwitch.Rows[index];
                Label lblInventoryid = gvr.FindControl("lblInventoryid") as Label;
                Label lblBarcode = gvr.FindControl("lblBarcode") as Label;
                CheckBox ChoiceCheckBox = gvr.FindControl("ChoiceCheckBox") as CheckBox;
                DropDownList cmbPriceswitch = gvr.FindControl("cmbPriceswitch") as DropDownList;
                TextBox txtT1_StTm = (TextBox)gvr.FindControl("txtT1_StTm");
                TextBox txtT1_EndTm = (TextBox)gvr.FindControl("txtT1_EndTm");
                string t_1stTime = txtT1_StTm.Text;

                string Start_Tm = Curr_DateOnly + " " + t_1stTime;

                string t_2ndtTime = txtT1_EndTm.Text;

                string End_Tm = Curr_DateOnly + " " + t_2ndtTime;
                string IsEnab = string.Empty;
                if (ChoiceCheckBox.Checked)
                {
                    IsEnab = "1";
                }
                else if (ChoiceCheckBox.Checked == false)
                {
                    IsEnab = "0";
                }
                string Update_PriceSwitchDetails = "Update  {0}.SwitchPrice set Start_Tm=@Start_Tm, End_Tm=@End_Tm ,SwitchPrice=@SwitchPrice,IsEnable=@IsEnable  where Inventoryid=@Inventoryid AND Barcode=@Barcode; ";
                string Update_PriceSwitchDetailsNew = string.Format(Update_PriceSwitchDetails, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@Start_Tm",Start_Tm),new MySqlParameter("@End_Tm",End_Tm),
                        new MySqlParameter("@SwitchPrice",cmbPriceswitch.SelectedItem.Text),new MySqlParameter("@IsEnable",IsEnab),
                        new MySqlParameter("@Inventoryid",lblInventoryid.Text), new MySqlParameter("@Barcode",lblBarcode.Text), };
                K = ObjMain.ExecuteQuery(Update_PriceSwitchDetailsNew, _arrPara);

                // K is zero when no SwitchPrice row matched the Inventoryid and Barcode pair,
                // which gives the failure alert.
                if (K > 0)
                {

                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Price Switch Edited Successfully  ');location.href='PriceSwitch.aspx'", true);


                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Something Went Wrong.');location.href='PriceSwitch.aspx'", true);

                }



            }
            else if (e.CommandName == "Delete")
            {
                int index = Convert.ToInt32(e.CommandArgument);
                GridViewRow gvr = grdPriceSwitch.Rows[index];
                Label lblInventoryid = gvr.FindControl("lblInventoryid") as Label;
                Label lblBarcode = gvr.FindControl("lblBarcode") as Label;
                // Deletes by the same Inventoryid and Barcode pair that the updates use. The group
                // row in switchpriceGroup is left in place.
                string Delete_PriceSwitchDetails = " Delete from {0}.SwitchPrice where Inventoryid=@Inventoryid AND Barcode=@Barcode; ";
                string Delete_PriceSwitchDetailsnew = string.Format(Delete_PriceSwitchDetails, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@Inventoryid",lblInventoryid.Text), new MySqlParameter("@Barcode",lblBarcode.Text), };
                K = ObjMain.ExecuteQuery(Delete_PriceSwitchDetailsnew, _arrPara);
                if (K > 0)
                {

                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' PriceSwitch Deleted ');location.href='PriceSwitch.aspx'", true);


                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Something went Wrong ');location.href='PriceSwitch.aspx'", true);

                }
            }

        }

        //The row of a Delete command is deleted in grdPriceSwitch_RowCommand; the grid asks for this handler
        protected void grdPriceSwitch_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
        }

        /// <summary>
        /// Sets every row's ChoiceCheckBox, the IsEnable box, not the chkSelect save box, so the
        /// user still ticks rows and clicks Save to store the change. The button text records the
        /// next action: "Select All" ticks every row and becomes "Unselect All", and any other text
        /// clears them.
        /// </summary>
        protected void btnToggle_Click(object sender, EventArgs e)
        {
            bool isSelectAll = (btnToggle.Text == "Select All");   // Checking the SELECT ALL button

            foreach (GridViewRow row in grdPriceSwitch.Rows)
            {
                // Finding checkbox control in gridview for particular row
                CheckBox checkbox = row.FindControl("ChoiceCheckBox") as CheckBox;

                // Rows whose template lacks the box are passed over.
                if (checkbox != null)
                    checkbox.Checked = isSelectAll;
            }

            btnToggle.Text = isSelectAll ? "Unselect All" : "Select All";   // Text toggling between Select All/Unselect All
        }


        /// <summary>
        /// Reopens the inventory modal and resets the list for the chosen search type. Indexes 1, 3
        /// and 5 reload the default list and enable txtSearchVal; 2 and 4 only reload; 6 enables
        /// the box without reloading; 0, 7 and above reload, and 7 also clears the typed text. This
        /// handler only ever enables the box, never disables it.
        /// </summary>
        protected void cmbSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScriptManager.RegisterStartupScript((System.Web.UI.Page)this, this.GetType(), "Pop", "ShowModalInventoryList();", true);
            if (cmbBranches.Visible == true)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            if (cmbSearch.SelectedIndex == 1)
            {
                LoadInventoryview();
                txtSearchVal.Enabled = true;
            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                LoadInventoryview();
            }
            else if (cmbSearch.SelectedIndex == 3)
            {
                LoadInventoryview();
                txtSearchVal.Enabled = true;
            }
            else if (cmbSearch.SelectedIndex == 4)
            {
                LoadInventoryview();
            }
            else if (cmbSearch.SelectedIndex == 5)
            {
                LoadInventoryview();
                txtSearchVal.Enabled = true;
            }
            if (cmbSearch.SelectedIndex == 6)
            {
                txtSearchVal.Enabled = true;
            }
            else if (cmbSearch.SelectedIndex != 1 && cmbSearch.SelectedIndex != 2 && cmbSearch.SelectedIndex != 3 && cmbSearch.SelectedIndex != 4 && cmbSearch.SelectedIndex != 5)
            {
                LoadInventoryview();
            }
            if (cmbSearch.SelectedIndex == 7)
            {
                txtSearchVal.Text = "";
            }
        }
        /// <summary>
        /// Binds grdInventoryView with the branch's active items that have no SwitchPrice row yet,
        /// capped at 50000 rows. cmbBranches index 1, the first real branch, is resolved through
        /// GetBranchDBNamebyFullName and stored as the active branch. A hidden dropdown means
        /// Session["Branch_HQ"]. Any other selection is mapped by GetBranchRealValue and re-runs
        /// the license lookup chain.
        /// </summary>
        public void LoadInventoryview(string sortExpression = null)
        {
            // Choosing index 1 rewrites the user's ActiveValue through UPDATEBRANCH each time one
            // of these loaders runs.
            if (cmbBranches.SelectedIndex == 1)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                UPDATEBRANCH(Cmb_BranchName);
                Session["Active_Branch"] = Cmb_BranchName;
            }
            else if (cmbBranches.Visible == false)
            {
                Cmb_BranchName = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;",
                    new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value), new MySqlParameter("@cd_branchalias", Cmb_BranchName));
                RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", new MySqlParameter("@cd_id", Rcd_id));
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                Session["Active_Branch"] = Cmb_BranchName;
            }

            // The left join plus P.iNVENTORYID IS NULL keeps only items without a SwitchPrice row.
            // OnHandICA sums pquantity minus CutQuantity and RetailQty over the item's
            // inventorycostaverage rows; one row of 10, 2 and 3 gives 5. Items with no
            // cost-average row are dropped by the inner join.
            string SQL = "select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I   join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid   join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  where P.iNVENTORYID IS NULL AND  i.active  <> 0  group by i.inventoryid  ORDER BY I.inventoryID asc LIMIT 50000;";
            string InventoryItems = string.Format(SQL, Cmb_BranchName);
            DT = ObjMain.GetData_DT(InventoryItems);

            // With a sort expression, the direction flips on each call and is kept in ViewState.
            // The first sort on Barcode reads the default ASC, stores DESC and sorts "Barcode
            // DESC"; the next sort gives ASC. All columns share one flip.
            if (sortExpression != null)
            {
                DataView dataView = DT.AsDataView();
                SortDirection = SortDirection == "ASC" ? "DESC" : "ASC";
                dataView.Sort = sortExpression + " " + SortDirection;
                grdInventoryView.DataSource = dataView;
            }
            else
            {
                grdInventoryView.DataSource = DT;
            }
            grdInventoryView.DataBind();

        }
        /// <summary>
        /// Binds grdPriceGroup with every row of the branch's switchpriceGroup table. It resolves
        /// the schema the same way LoadInventoryview does, including the license lookup and the
        /// active-branch update for index 1.
        /// </summary>
        public void LoadPriceGroup()
        {
            if (cmbBranches.SelectedIndex == 1)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                UPDATEBRANCH(Cmb_BranchName);
                Session["Active_Branch"] = Cmb_BranchName;
            }
            else if (cmbBranches.Visible == false)
            {
                Cmb_BranchName = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;",
                    new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value), new MySqlParameter("@cd_branchalias", Cmb_BranchName));
                RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", new MySqlParameter("@cd_id", Rcd_id));
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                Session["Active_Branch"] = Cmb_BranchName;
            }
            string SQL = "SELECT * FROM {0}.switchpriceGroup;";
            string PriceGroupDetails = string.Format(SQL, Cmb_BranchName);
            DT = ObjMain.GetData_DT(PriceGroupDetails);
            grdPriceGroup.DataSource = DT;
            grdPriceGroup.DataBind();
        }
        /// <summary>
        /// Fills cmbPriceGroupName for the create modal, with group names as text and PSGID as
        /// value. The "Select GroupPrice" placeholder at index 0 is the position that
        /// btnCreateSwitchPrice_Click rejects.
        /// </summary>
        public void LoadPriceGroupName()
        {
            if (cmbBranches.SelectedIndex == 1)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                UPDATEBRANCH(Cmb_BranchName);
                Session["Active_Branch"] = Cmb_BranchName;
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;",
                    new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value), new MySqlParameter("@cd_branchalias", Cmb_BranchName));
                RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", new MySqlParameter("@cd_id", Rcd_id));
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                Session["Active_Branch"] = Cmb_BranchName;
            }
            string SQL = "select * from {0}.switchpriceGroup ;";
            string PriceGroupDetails = string.Format(SQL, Cmb_BranchName);
            DT = ObjMain.GetData_DT(PriceGroupDetails);
            cmbPriceGroupName.DataSource = DT;
            cmbPriceGroupName.DataTextField = "PSGroupName";
            cmbPriceGroupName.DataValueField = "PSGID";
            cmbPriceGroupName.DataBind();
            cmbPriceGroupName.Items.Insert(0, "Select GroupPrice");
        }

        /// <summary>
        /// Kept in ViewState so the direction survives postbacks. With nothing stored, it reads
        /// "ASC".
        /// </summary>
        private string SortDirection
        {
            get { return ViewState["SortDirection"] != null ? ViewState["SortDirection"].ToString() : "ASC"; }
            set { ViewState["SortDirection"] = value; }
        }


        /// <summary>
        /// Runs the search picked in cmbSearch against the branch's items that have no SwitchPrice
        /// row yet. chkActiveonly selects active items when ticked and only inactive items when
        /// clear. Index 0 lists all; 1 matches the id exactly; 2–4 barcode, name, description; 5
        /// any price column; 6 category name; 7 class '10' barcodes; 8–12 group1–group5; 14
        /// takeaway caption; 15 stock code. Index 13 leaves the grid as it was.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            string Strsql = string.Empty;
            txtSearchVal.CssClass = "form-control";
            // Scrolls to #Inventoryx and reopens the modal after the postback so the results stay
            // in view.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "hash", "location.hash = '#Inventoryx';", true);
            ScriptManager.RegisterStartupScript((System.Web.UI.Page)this, this.GetType(), "Pop", "ShowModalInventoryList();", true);
            if (cmbBranches.Visible == true)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                // A dropdown text of exactly "HQ" uses Session["Branch_HQ"] as the schema without
                // the alias lookup.
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            if (cmbSearch.SelectedIndex == 0)
            {
                if (chkActiveonly.Checked)
                {
                    // Index 0 writes its own WHERE, including the check for no SwitchPrice row,
                    // because its base text has no WHERE. The other cases append their filter with
                    // "and".
                    Strsql = " where I.active <> 0 AND  P.iNVENTORYID IS NULL";
                }
                else
                {
                    Strsql = " where I.active = 0 AND  P.iNVENTORYID IS NULL";
                }
                string InventoryItems = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid   left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  " + Strsql;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);

                DT = ObjMain.GetData_DT(GetInventoryItems);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 1)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                // An exact match on Inventoryid, so a partial id finds nothing.
                string InventoryItems = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  where   P.iNVENTORYID IS NULL  AND I.Inventoryid=@SearchVal   " + Strsql;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                // CONCAT('%', value, '%') makes a substring match: "12" matches barcode "A1203".
                // An empty box gives "%%", which matches every barcode.
                string InventoryItems = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  where  P.iNVENTORYID IS NULL AND I.barcode like CONCAT('%', @SearchVal, '%')  " + Strsql;
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 3)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                string InventoryItems = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  where P.iNVENTORYID IS NULL AND  I.InventoryName like CONCAT('%', @SearchVal, '%') " + Strsql;
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 4)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                string InventoryItems = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  where  P.iNVENTORYID IS NULL AND  I.Description like CONCAT('%', @SearchVal, '%') " + Strsql;
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 5)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                // The typed text is compared for equality with Price, price2, price3 and price4.
                // So "5" finds an item where any of those columns equals 5, and there is no
                // substring matching here.
                string InventoryItems = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  where P.iNVENTORYID IS NULL AND  (Price =@SearchVal  OR price2 =@SearchVal OR price3 =@SearchVal OR  price4 =@SearchVal)  " + Strsql;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 6)
            {
                string Qry_Active = string.Empty;
                if (chkActiveonly.Checked)
                {
                    Qry_Active = " and I.active <> 0";
                }
                else
                {
                    Qry_Active = " and I.active = 0";
                }
                // This search, like the group searches, also computes OnHandICA. It therefore
                // needs the inventorycostaverage join and a GROUP BY per item, and items with no
                // cost-average row drop out.
                string InventoryItems = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid where P.iNVENTORYID IS NULL AND  c.categoryname like CONCAT('%', @SearchVal, '%')   " + Qry_Active + "    group by I.inventoryid";
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 7)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                // Class = '10' narrows the search to that category class before the barcode
                // substring match.
                string InventoryItems = "Select * from {0}.inventory as I join {0}.inventorycategories as B on I.CategoryID = B.CategoryID  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  Where  P.iNVENTORYID IS NULL AND Class = '10' and BarCode like CONCAT('%', @SearchVal, '%') " + Strsql;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }

            // Indexes 8 to 12 map to the group1 to group5 columns. This chain is separate from the
            // one above, which ends at index 7.
            if (cmbSearch.SelectedIndex == 8)
            {
                string groupname = "group1";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 9)
            {
                string groupname = "group2";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 10)
            {
                string groupname = "group3";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 11)
            {
                string groupname = "group4";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 12)
            {
                string groupname = "group5";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 14)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                // The takeaway search inner-joins Webtakeawaychargeonly on I.Taid, so items
                // without a matching takeaway row are never found here.
                string InventoryItems = "select * from {0}.inventory as I  join   {0}.Webtakeawaychargeonly as TA ON I.Taid=TA.id join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid   left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  where P.iNVENTORYID IS NULL  AND  TA.Takeawaycaption  like CONCAT('%', @SearchVal, '%') " + Strsql;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 15)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                string InventoryItems = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid where P.iNVENTORYID IS NULL AND  I.StockCode like CONCAT('%', @SearchVal, '%') " + Strsql;
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }

        }
        /// <summary>
        /// Searches one of the inventory's group columns for a substring and binds the items that
        /// have no SwitchPrice row. groupname is formatted in as the column name, so it must be a
        /// column of the inventory table; callers pass only group1 to group5. For example, index 9
        /// gives "I.group2 like ...". The search text itself is a parameter.
        /// </summary>
        public void LoadGroupDetail(string groupname, string SearchText)
        {
            if (cmbBranches.Visible == true)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }

            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            if (chkActiveonly.Checked)
            {
                sActive = " and I.active <> 0";
            }
            else
            {
                sActive = " and I.active = 0";
            }
            string SQL = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid where   P.iNVENTORYID IS NULL AND  I.{1} like  CONCAT('%',@SearchText,'%')   " + sActive + "    group by I.inventoryid";
            string SQLNew = string.Format(SQL, BranchAlias, groupname);
            MySqlParameter[] _arrPara = { new MySqlParameter("@SearchText",SearchText.ToString().Trim()) };
            DT = ObjMain.NewGetData_DT(SQLNew, _arrPara);
            grdInventoryView.DataSource = DT;
            grdInventoryView.DataBind();
        }
        /// <summary>
        /// Runs the same searches as btnSearch_Click, for indexes 0 to 12, when a postback carries
        /// changed text in the box. Takeaway caption and stock code, indexes 14 and 15, have no
        /// case here, so those types keep the old results until Search is clicked. It reopens the
        /// modal but does not move the page to #Inventoryx.
        /// </summary>
        protected void txtSearchVal_TextChanged(object sender, EventArgs e)
        {
            string Strsql = string.Empty;
            txtSearchVal.CssClass = "form-control";
            ScriptManager.RegisterStartupScript((System.Web.UI.Page)this, this.GetType(), "Pop", "ShowModalInventoryList();", true);
            if (cmbBranches.Visible == true)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            // Index 0 has no text condition and no LIMIT, so it lists every item that matches the
            // active filter and has no SwitchPrice row.
            if (cmbSearch.SelectedIndex == 0)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " where I.active <> 0 AND P.iNVENTORYID IS NULL";
                }
                else
                {
                    Strsql = " where I.active = 0 AND P.iNVENTORYID IS NULL";
                }
                string InventoryItems = "select * from {0}.inventory as I join   {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid " + Strsql;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                DT = ObjMain.GetData_DT(GetInventoryItems);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 1)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                string InventoryItems = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid where P.iNVENTORYID IS NULL AND  I.Inventoryid=@SearchVal " + Strsql;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                string InventoryItems = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid where P.iNVENTORYID IS NULL AND   I.barcode like CONCAT('%', @SearchVal, '%') " + Strsql;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 3)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                string InventoryItems = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid   left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid where P.iNVENTORYID IS NULL AND   I.InventoryName like CONCAT('%', @SearchVal, '%') " + Strsql;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 4)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                string InventoryItems = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  where P.iNVENTORYID IS NULL AND   I.Description like CONCAT('%', @SearchVal, '%') " + Strsql;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 5)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                string InventoryItems = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid   left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid where P.iNVENTORYID IS NULL AND  (Price =@Price  OR price2 =@Price OR price3 =@Price OR  price4 =@Price) " + Strsql;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                // This case names its parameter @Price, while the other cases use @SearchVal.
                MySqlParameter[] _arrPara = { new MySqlParameter("@Price",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 6)
            {
                string Qry_Active = string.Empty;
                if (chkActiveonly.Checked)
                {
                    Qry_Active = " and I.active <> 0";
                }
                else
                {
                    Qry_Active = " and I.active = 0";
                }
                string InventoryItems = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid where P.iNVENTORYID IS NULL AND  c.categoryname like CONCAT('%', @SearchVal, '%')    " + Qry_Active + "    group by I.inventoryid";
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 7)
            {
                if (chkActiveonly.Checked)
                {
                    Strsql = " and I.active <> 0";
                }
                else
                {
                    Strsql = " and I.active = 0";
                }
                string InventoryItems = "Select * from {0}.inventory as I join {0}.inventorycategories as B on I.CategoryID = B.CategoryID  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  Where P.iNVENTORYID IS NULL AND  Class = '10' and BarCode like CONCAT('%', @SearchVal, '%') " + Strsql;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }

            if (cmbSearch.SelectedIndex == 8)
            {
                string groupname = "group1";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 9)
            {
                string groupname = "group2";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 10)
            {
                string groupname = "group3";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 11)
            {
                string groupname = "group4";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 12)
            {
                string groupname = "group5";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
        }

        /// <summary>
        /// Picking an item in grdInventoryView copies its inventory id and barcode into hidden
        /// fields and into the create modal's text boxes, then opens that modal. ProdName holds the
        /// barcode label text. btnCreateSwitchPrice_Click reads the text boxes, not the hidden
        /// fields.
        /// </summary>
        protected void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            string ProdName = (grdInventoryView.SelectedRow.FindControl("lblBarCode") as Label).Text.ToString().Trim();
            string Rinventoryid = (grdInventoryView.SelectedRow.FindControl("lblInventoryID") as Label).Text;
            hidRInventoryid.Value = Rinventoryid;
            hidBarcode.Value = ProdName;
            txtPSInventoryid.Text = hidRInventoryid.Value;
            txtPSBarcode.Text = hidBarcode.Value;
            ScriptManager.RegisterStartupScript((System.Web.UI.Page)this, this.GetType(), "Pop", "ShowCreatePriceswitchModal();", true);

        }
        /// <summary>
        /// Moves the inventory grid to another page by setting PageIndex and rebinding the current
        /// search, because the grid's data is rebuilt on each postback. Single-branch users get the
        /// default list from LoadInventoryview and return early. Others get the modal reopened and
        /// the search for indexes 0 to 12, 14 or 15 re-run as btnSearch_Click runs it.
        /// </summary>
        protected void grdInventoryView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                // PageIndex is set before the rebind so DataBind shows the requested page of the
                // fresh data.
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadInventoryview();
                return;
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                grdInventoryView.PageIndex = e.NewPageIndex;
                ScriptManager.RegisterStartupScript((System.Web.UI.Page)this, this.GetType(), "Pop", "ShowModalInventoryList();", true);
            }
            // Each case below resolves the schema again, which gives the same alias as the block
            // above.
            if (cmbSearch.SelectedIndex == 0)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                if (chkActiveonly.Checked)
                {
                    sActive = " where P.iNVENTORYID IS NULL AND  I.active <> 0  ";
                }
                else
                {
                    sActive = " where P.iNVENTORYID IS NULL AND  I.active = 0 ";
                }
                string SQL = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid   left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid" + sActive;
                string InventoryItems = string.Format(SQL, BranchAlias);
                DT = ObjMain.GetData_DT(InventoryItems);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 1)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }
                string SQL = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid where P.iNVENTORYID IS NULL AND   I.Inventoryid=@SearchVal   " + sActive;
                string InventoryItems = string.Format(SQL, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(InventoryItems, _arrPara);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                string SQL = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  where  P.iNVENTORYID IS NULL AND   I.barcode like CONCAT('%', @SearchVal, '%')  " + sActive;
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                string InventoryItems = string.Format(SQL, BranchAlias);
                DT = ObjMain.NewGetData_DT(InventoryItems, _arrPara);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 3)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                string SQL = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid   left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  where  P.iNVENTORYID IS NULL AND  I.InventoryName like CONCAT('%', @SearchVal, '%') " + sActive;
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                string InventoryItems = string.Format(SQL, BranchAlias);
                DT = ObjMain.NewGetData_DT(InventoryItems, _arrPara);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 4)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                string SQL = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  where   P.iNVENTORYID IS NULL AND  I.Description like CONCAT('%', @SearchVal, '%') " + sActive;
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                string InventoryItems = string.Format(SQL, BranchAlias);
                DT = ObjMain.NewGetData_DT(InventoryItems, _arrPara);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 5)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                string InventoryItems = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid left   join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  where P.iNVENTORYID IS NULL AND (Price =@SearchVal  OR price2 =@SearchVal OR price3 =@SearchVal OR  price4 =@SearchVal) " + sActive;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 6)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                string Qry_Active = string.Empty;
                if (chkActiveonly.Checked)
                {
                    Qry_Active = " and I.active <> 0";
                }
                else
                {
                    Qry_Active = " and I.active = 0";
                }
                string InventoryItems = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid   left join {0}.SwitchPrice P on I.inventoryid=P.inventoryid where P.iNVENTORYID IS NULL AND c.categoryname like CONCAT('%', @SearchVal, '%')   " + Qry_Active + "    group by I.inventoryid";
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 7)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }
                string InventoryItems = "Select * from {0}.inventory as I join {0}.inventorycategories as B on I.CategoryID = B.CategoryID  left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid  Where P.iNVENTORYID IS NULL AND  Class = '10' and BarCode like CONCAT('%', @SearchVal, '%') " + sActive;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            // The group searches go through LoadGroupDetail, which binds the grid itself, so
            // PageIndex must be set before that call.
            if (cmbSearch.SelectedIndex == 8)
            {
                string groupname = "group1";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 9)
            {
                string groupname = "group2";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 10)
            {
                string groupname = "group3";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 11)
            {
                string groupname = "group4";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 12)
            {
                string groupname = "group5";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 14)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }
                string InventoryItems = "select * from {0}.inventory as I  join  {0}.Webtakeawaychargeonly as TA ON I.Taid=TA.id join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid   left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid where P.iNVENTORYID IS NULL AND  TA.Takeawaycaption  like CONCAT('%', @SearchVal, '%') " + sActive;
                string GetInventoryItems = string.Format(InventoryItems, BranchAlias);
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(GetInventoryItems, _arrPara);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 15)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }
                string SQL = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid   left  join {0}.SwitchPrice P on I.inventoryid=P.inventoryid where P.iNVENTORYID IS NULL AND  I.StockCode like CONCAT('%', @SearchVal, '%') " + sActive;
                MySqlParameter[] _arrPara = { new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()) };
                string InventoryItems = string.Format(SQL, BranchAlias);
                grdInventoryView.PageIndex = e.NewPageIndex;

                DT = ObjMain.NewGetData_DT(InventoryItems, _arrPara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }



        }
        /// <summary>
        /// Sorting reloads the default list from LoadInventoryview and orders it, so a sort
        /// replaces any search results shown in the grid.
        /// </summary>
        protected void grdInventoryView_Sorting(object sender, GridViewSortEventArgs e)
        {
            LoadInventoryview(e.SortExpression);
        }

        /// <summary>
        /// Same effect as grdInventoryView_Sorting: it reloads the default inventory list and sorts
        /// it by the clicked expression.
        /// </summary>
        protected void OnSorting(object sender, GridViewSortEventArgs e)
        {
            LoadInventoryview(e.SortExpression);
        }

 

        /// <summary>
        /// Adds a group named by the trimmed txtGroupName to the branch's switchpriceGroup table.
        /// An empty or repeated name is sent as is, and the table decides whether it is accepted.
        /// The modal stays in add mode, grdPriceGroup is reloaded and the group modal reopens. K is
        /// set, but no message is shown either way.
        /// </summary>
        protected void btnSaveGroup_Click(object sender, EventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                // An "HQ" item is resolved through GetBranchDBNamebyFullName and saved as the
                // user's active branch. Other items go through GetBranchRealValue and are not
                // saved.
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                    BranchAlias = Cmb_BranchName;
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }
            btnSaveGroup.Visible = true;
            btnSaveGroup.CssClass = "btn btn-primary";
            btnUpdateGroup.Visible = false;

            string Insert_PriceGroupDetails = " Insert into {0}.switchpriceGroup (PSGroupName)values(@PSGroupName) ; ";
            MySqlParameter[] _arrPara = { new MySqlParameter("@PSGroupName",txtGroupName.Text.Trim().ToString()) };
            string Update_PriciceGroupDetailsNew = string.Format(Insert_PriceGroupDetails, BranchAlias);
            K = ObjMain.ExecuteQuery(Update_PriciceGroupDetailsNew, _arrPara);
            LoadPriceGroup();
            ScriptManager.RegisterStartupScript((System.Web.UI.Page)this, this.GetType(), "Pop", "ShowGroupModal();", true);
        }
        /// <summary>
        /// Puts the group modal into edit mode for the selected row: Save hides and Update shows.
        /// The row's PSGID goes into hidpsid, a hidden field, because fields reset between requests
        /// and btnUpdateGroup_Click needs the id on the next postback. The current name is read
        /// back from the database by PSGID into txtGroupName.
        /// </summary>
        protected void grdPriceGroup_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                    BranchAlias = Cmb_BranchName;
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }

            btnSaveGroup.Visible = false;

            btnUpdateGroup.CssClass = "btn btn-primary";
            btnUpdateGroup.Visible = true;
            btnUpdateGroup.Enabled = true;
            string PSGID = (grdPriceGroup.SelectedRow.FindControl("lblPSGID") as Label).Text;
            hidpsid.Value = PSGID;
            MySqlParameter[] _arrPara = { new MySqlParameter("@PSGID", PSGID) };
            DataTable dt1 = ObjMain.NewGetData_DT("Select PSGroupName from " + BranchAlias + ".switchpriceGroup where PSGID=@PSGID  ", _arrPara);
            // Inside this method the local S hides the field of the same name.
            string S = dt1.Rows[0]["PSGroupName"].ToString();

            txtGroupName.Text = S;
            ScriptManager.RegisterStartupScript((System.Web.UI.Page)this, this.GetType(), "Pop", "ShowGroupModal();", true);

        }

        /// <summary>
        /// Renames the group whose PSGID is held in hidpsid. It then reloads both the group list
        /// and grdPriceSwitch, because grdPriceSwitch's GroupName column shows group names.
        /// </summary>
        protected void btnUpdateGroup_Click(object sender, EventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                    BranchAlias = Cmb_BranchName;
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }

            string Update_PriceGroupDetails = "Update {0}.switchpriceGroup set  PSGroupName=@PSGroupName where  PSGID=@PSGID ; ";
            MySqlParameter[] _arrPara = { new MySqlParameter("@PSGroupName",txtGroupName.Text.Trim().ToString()), new MySqlParameter("@PSGID",hidpsid.Value) };
            string Update_PriciceGroupDetailsNew = string.Format(Update_PriceGroupDetails, BranchAlias);
            K = ObjMain.ExecuteQuery(Update_PriciceGroupDetailsNew, _arrPara);
            LoadPriceGroup();
            LoadPriceSwitch(BranchAlias);
            ScriptManager.RegisterStartupScript((System.Web.UI.Page)this, this.GetType(), "Pop", "ShowGroupModal();", true);
        }
        /// <summary>
        /// Adds the item chosen in the inventory grid to the branch's SwitchPrice table under the
        /// chosen group and price column. The start and end times are today's date joined to the
        /// typed times, and DefaultPrice is "Price". Both cmbPriceGroupName and cmbPriceList must
        /// be past index 0, their placeholder positions; otherwise the modal reopens with an alert
        /// and nothing is written.
        /// </summary>
        protected void btnCreateSwitchPrice_Click(object sender, EventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                    BranchAlias = Cmb_BranchName;
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }
            // The id and barcode boxes are disabled so that the values copied from the grid row
            // are not retyped.
            txtPSBarcode.Enabled = false;
            txtPSInventoryid.Enabled = false;
            if (cmbPriceGroupName.SelectedIndex != 0 && cmbPriceList.SelectedIndex != 0)
            {
                // An item counts as already present when any SwitchPrice row has its Inventoryid,
                // whatever the barcode. In that case only an alert is shown and nothing is
                // inserted.
                string SQL = "select  Inventoryid  from " + BranchAlias + ".SwitchPrice where Inventoryid=@Inventoryid; ";
                string InventoryidValuebyvalue = GetScalar(SQL, new MySqlParameter("@Inventoryid", txtPSInventoryid.Text));

                if (InventoryidValuebyvalue == "" || InventoryidValuebyvalue == null)
                {
                    string t_1stTime = txtT1_StTm.Text;

                    string Start_Tm = Curr_DateOnly + " " + t_1stTime;

                    string t_2ndtTime = txtT1_EndTm.Text;

                    string End_Tm = Curr_DateOnly + " " + t_2ndtTime;
                    // IsEnable is not in the column list, so a new entry takes the table's default
                    // for that column.
                    string Insert_PriceSwitchDetails = " Insert into {0}.SwitchPrice (Inventoryid,PSGID,Barcode,SwitchPrice,Start_Tm,End_Tm,DefaultPrice) values(@Inventoryid,@PSGID,@Barcode,@SwitchPrice,@Start_Tm,@End_Tm,@DefaultPrice) ; ";
                    MySqlParameter[] _arrPara = { new MySqlParameter("@Inventoryid",txtPSInventoryid.Text), new MySqlParameter("@PSGID",cmbPriceGroupName.SelectedValue),
                        new MySqlParameter("@Barcode",txtPSBarcode.Text.Trim().ToString()),new MySqlParameter("@SwitchPrice",cmbPriceList.SelectedItem.Text),
                        new MySqlParameter("@Start_Tm",Start_Tm),new MySqlParameter("@End_Tm",End_Tm), new MySqlParameter("@DefaultPrice","Price"),  };
                    string Update_PriceSwitchDetailsNew = string.Format(Insert_PriceSwitchDetails, BranchAlias);
                    K = ObjMain.ExecuteQuery(Update_PriceSwitchDetailsNew, _arrPara);
                    // After the insert, the group list is rebound and the page reloads through
                    // location.href, which redraws grdPriceSwitch with the new row.
                    LoadPriceGroup();
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Items Added to  Switch Price!.');location.href='PriceSwitch.aspx'", true);

                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Barcode Added To PriceSwitch.');", true);
                }
            }
            else
            {

                ScriptManager.RegisterStartupScript((System.Web.UI.Page)this, this.GetType(), "Pop", "ShowCreatePriceswitchModal();", true);
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Either PriceGroupName or PriceList Invalid value ');", true);
            }

        }
        /// <summary>
        /// Pages grdPriceSwitch by setting the index and rebinding from the branch schema. An "HQ"
        /// item also stores that branch as the user's active branch.
        /// </summary>
        protected void grdPriceSwitch_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                    BranchAlias = Cmb_BranchName;
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }
            grdPriceSwitch.PageIndex = e.NewPageIndex;
            LoadPriceSwitch(BranchAlias);
        }


    }
}
