/*
 * Shows a reorder report: active inventory items with a positive reorder level whose on-hand
 * quantity (purchased minus cut minus retail) is below that level. The rows come from the database
 * schema named by the chosen branch alias. Page_Load sorts users by the session flags
 * IsSuperAdmin, IsMultiBranch and PortalTypeId. Multi-branch users get a branch list, and its
 * start branch comes from the ActiveValue stored on their usermaster row. ActiveCall and the
 * branch change handler load rights and the licence flag into session, send users to
 * DeniedPage.aspx on "N", or else call BindGridview. The last report table stays in session for
 * the Excel export.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CLS_DL;
using CLS_BL;
using CLS_PL;

using System.Data;
using System.Configuration;
using AjaxControlToolkit;
using System.Net.Mail;
using MySql.Data.MySqlClient;
using Microsoft.Security.Application;

#endregion


namespace MILALIX
{
    public partial class ReorderReport : System.Web.UI.Page
    {
        #region Variables and Objects

        /// <summary>
        /// These are business-layer helpers. ObjSel resolves company ids, HQ, branch full names and
        /// a user's first branch. ObjUserBL supplies page rights, licences and branch lookups.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();

        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        int K = 0, L = 0, S = 0;

        /// <summary>
        /// Both connection strings are read when the page object is built. If the ConMysql or
        /// ConRDS entry is missing, the indexer returns null and construction fails before
        /// Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Both timestamps are taken once per request, when the page object is created, in server
        /// local time. Curr_DateOnly seeds both date boxes on first load.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");

        DataSet ds = new DataSet();

        /// <summary>
        /// Every query on this page goes through ObjMain. Its ExecuteScalar results are compared
        /// with an empty string to detect a missing value.
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();

        MySqlCommand Cmdv = new MySqlCommand();

        /// <summary>
        /// Page fields are rebuilt on every request. Only session entries and control state survive
        /// a postback, so the handlers recompute the branch alias from cmbBranches each time.
        /// </summary>
        string UserId = string.Empty, UserName = string.Empty;
        string PortalTypeId = string.Empty, cd_Id = string.Empty;
        /// <summary>
        /// cd_BranchAlias holds the schema name that is put in front of every table in the report
        /// and search queries.
        /// </summary>
        string Datapath = string.Empty, cd_BranchAlias = string.Empty;

        string IsMultiBranch = string.Empty, IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;

        /// <summary>
        /// PID is the page key passed to every rights lookup. The access flags are copied from a
        /// rights row, but the page checks Page_Acess and Isdowld_Acess against "N" through their
        /// session copies, not through these fields.
        /// </summary>
        string PID = string.Empty, Page_Acess = string.Empty, Read_Acess = string.Empty, Write_Acess = string.Empty, Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty, RPortalid = string.Empty, Useridvalue = string.Empty, QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty, L_ReorderReport = string.Empty;

        string Branchidval = string.Empty, BranchFullName = string.Empty, Curr_BranchFullName = string.Empty, Cmb_BranchName = string.Empty;
        string HQ = string.Empty, Cm_id = string.Empty, ISHQ = string.Empty;
        DateTime MonthstartDt;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        /// <summary>
        /// BindGridview appends this to the report query. It stays empty for AInventory, which
        /// gives the unfiltered list.
        /// </summary>
        string sWhereCondition = string.Empty;
        string BraNam = "";
        string FDate = "";
        string TDate = "";
        DataTable DTSession = new DataTable();
        #endregion
     
        #region Page Load

        /// <summary>
        /// Runs on every request, before any control event handler. The date boxes get today's date
        /// only on first load, so postbacks keep the range the user entered.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            PID = "42";

            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);


            #region Check Cookies or Session Is Null
            // Without UserName in session the user goes to Login.aspx. Redirect with its default
            // argument ends the response, so the session reads below are not reached.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            #endregion

            #region SuperAdmin Branch ison true

            // The cases are tested in order: super admin with multi-branch, super admin alone,
            // multi-branch alone, then users with a portal type or without super admin rights and
            // without multi-branch. Convert.ToBoolean turns a missing session value into false,
            // but a missing PortalTypeId makes ToString throw.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true
                 && Session["PortalTypeId"].ToString() == ""
                   && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    // The branch list must be bound before ActiveCall runs, because ActiveCall
                    // selects an item in it by text.
                    LoadBranchName4SuperAdmin();

                    string berval = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(berval);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            #endregion
            #region SuperAdmin Branch ison false

            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }

                // This line runs on every request and reads the selected text of the branch list,
                // so the list must have items. After first load that text is the Select Branch
                // placeholder until the user picks a branch.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            #endregion

            #region MultiBranch ison ==> false

            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    // Same order as above: load the list first, then let ActiveCall pick the
                    // stored branch and report on it.
                    LoadBranchName();

                    ActiveCall();

                }
            }
            #endregion

            #region Normal User

            else if (((Session["PortalTypeId"].ToString() != "") || (Convert.ToBoolean(Session["IsSuperAdmin"]) == false))
                && (Convert.ToBoolean(Session["IsMultiBranch"]) == false))
            {
                // Single-branch users get no branch list. Their schema is the Branch_HQ session
                // value, and the label shows its full name, resolved through the company id and HQ
                // lookups.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();


                #region GetPageRightsDetailsPid

                // Rights are fetched here without a branch id. When no row comes back, the session
                // keeps the flags left by an earlier page or branch.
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

                // Both the licence flag and the page flag must already be in session. On this page
                // L_ReorderReport is written only by ActiveCall and the branch change handler, so
                // for this path it must have been set earlier in the session.
                if (Session["L_ReorderReport"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // The download warning is written straight into the response as a script.
                        // Otherwise the report button is shown, and the report is built only when
                        // the user presses it.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGetReports.Visible = true;
                            if (cmbBranches.Visible == false)
                            {
                            }
                        }
                    }
                }
                #endregion
            }
            else
            {

            }
            #endregion
        }

        #endregion

        #region ActiveCall

        /// <summary>
        /// Picks the branch the user last worked in, selects it in cmbBranches, and refreshes
        /// rights and licence for it. It then builds the report for the current date range or
        /// redirects to DeniedPage.aspx. It needs the branch list to be loaded first.
        /// </summary>
        public void ActiveCall()
        {
            string berval = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(berval);

            // An empty stored value falls back to the first branch under the user's Branch_HQ.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }

            // The alias serves both as the schema and as the branch name. A non-empty answer means
            // that schema's branchID 1 row carries the alias. In that case the user is moved to
            // the first branch and the choice is written back to usermaster.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");

            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;
            // Two lookups turn the alias into the full name shown in the list and then back into
            // the alias value the queries use. Cmb_BranchName is what BindGridview receives.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            // FindByText returns null when the full name is not among the loaded items, so this
            // line requires the branch list to contain it.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);


            // Rights are read for the branch id found by alias. When none is found, the Fistbranch
            // session value is used instead.
            if (Branchidval != "")
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }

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


            // The company id comes from the selected item's Branchid plus the alias. The portal
            // type then comes from that company's invoice row, and the portal type selects the
            // licence row whose REORDERREPORT column gates this page.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid="
            + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");


            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_ReorderReport = DtLicense.Rows[0]["REORDERREPORT"].ToString();
                Session["L_ReorderReport"] = L_ReorderReport;
            }

            // Denied users are redirected with the default argument, which ends the response.
            // Otherwise the grid is bound for the current date boxes, and the thread then sleeps
            // for two seconds.
            if (Session["L_ReorderReport"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                BindGridview(Cmb_BranchName, txtStartDt.Text, txtEndDt.Text);
                System.Threading.Thread.Sleep(2000);

            }
        }

        #endregion

        #region LoadBranchName

        /// <summary>
        /// Fills cmbBranches with the branches this user may open, showing branchfullname and
        /// posting Branchid. "Select Branch" is inserted at index 0, which the change handler
        /// treats as no choice. With no rows, the list is left as it was.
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

        #endregion

        #region LoadBranchName4SuperAdmin

        /// <summary>
        /// Same binding as LoadBranchName, but the rows come from the super admin branch lookup.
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

        #endregion

        #region UPDATEBRANCH

        /// <summary>
        /// Saves the alias as the user's ActiveValue on usermaster, so the next first load of this
        /// page starts there. The as-string test sends the user to Login.aspx when UserId is
        /// missing or is not stored as a string.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue + "";
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }


        #endregion

        #region cmbBranches_SelectedIndexChanged

        /// <summary>
        /// Runs after Page_Load on a postback from the branch list. Index 0 is the placeholder, so
        /// choosing it reloads the page. Redirect with false does not end the response, so the rest
        /// of this handler, including the final UPDATEBRANCH call, still runs.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("ReorderReport.aspx", false);
            }
            else
            {
                // Rights are read for the chosen item's Branchid. The session flags are replaced
                // only when a row comes back.
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, cmbBranches.SelectedItem.Value);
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

                // A non-empty answer switches the user to the first branch and saves it. No
                // licence is loaded in that case, so the check below uses whatever L_ReorderReport
                // is already in session.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");



                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());

                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    // The chosen full name is turned into its alias, which becomes the report
                    // schema. The company id, portal type and licence are then looked up as in
                    // ActiveCall.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid="
                     + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                }

                if (DtLicense.Rows.Count > 0)
                {
                    L_ReorderReport = DtLicense.Rows[0]["REORDERREPORT"].ToString();
                    Session["L_ReorderReport"] = L_ReorderReport;
                }

                // Here Redirect passes false, so after a denial the handler still goes on to the
                // final UPDATEBRANCH call.
                if (Session["L_ReorderReport"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx", false);
                }
                else
                {

                    // BraNam, FDate and TDate keep copies of the values passed to BindGridview.
                    cd_BranchAlias = Cmb_BranchName;
                    BraNam = cd_BranchAlias;

                    FDate = txtStartDt.Text;
                    TDate = txtEndDt.Text;

                    BindGridview(cd_BranchAlias, FDate, TDate);
                }
            }

            // Whichever path the if-else above took, the current Cmb_BranchName is stored as the
            // user's ActiveValue.
            UPDATEBRANCH(Cmb_BranchName);
        }
        #endregion

        #region Search

        /// <summary>
        /// The two search boxes clear each other on change, so after typing, only one holds a
        /// value. CheckBox_Changed fills both at once.
        /// </summary>
        protected void txtID_OnTextChange(object sender, EventArgs e)
        {
            txtName.Text = "";
        }

        protected void txtName_OnTextChange(object sender, EventArgs e)
        {
            txtID.Text = "";
        }

        protected void cmbSelectby_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtID.Text = "";
            txtName.Text = "";
        }

        /// <summary>
        /// Fills the lookup grid grv for the kind chosen in cmbSelectby, in the schema of the
        /// selected branch. Columns are aliased Row1, Row2 and Row3 so one grid layout serves both
        /// categories and inventory items. AInventory just clears the grid.
        /// </summary>
        protected void btnApplySearch_Click(object sender, EventArgs e)
        {
            Curr_BranchFullName = cmbBranches.SelectedItem.Text;
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            #region Search AInventory
            if (cmbSelectby.Text == "AInventory")
            {
                grv.DataSource = null;
                grv.DataBind();
            }
            #endregion

            #region Search Category
            if (cmbSelectby.Text == "Category")
            {
                #region id and name both ==>empty
                // With no search text, every category except number 1 is listed.
                if (txtID.Text == "" && txtName.Text == "")
                {
                    DataTable dt = new DataTable();
                    string queryname = "Select CategoryNumber as Row1,CategoryName as Row2,Description as Row3 from {0}.inventorycategories where categorynumber <> 1; ";

                    string quer = string.Format(queryname, cd_BranchAlias);
                    dt = ObjMain.GetData_DT(quer);

                    grv.DataSource = dt;
                    grv.DataBind();
                }
                #endregion

                #region name empty & search id
                else if (txtName.Text == "")
                {
                    DataTable dt = new DataTable();

                    // The search text is bound as a parameter and matched anywhere in the column,
                    // so ID 12 matches category numbers 12, 112 and 120. Only the schema name goes
                    // into the text through string.Format.
                    string queryname = "Select CategoryNumber as Row1,CategoryName as Row2,Description as Row3 from {0}.inventorycategories  where CategoryNumber like  CONCAT('%',@SearchVal,'%') ";


                    string quer = string.Format(queryname, cd_BranchAlias);

                    MySqlParameter[] searchParameters = new MySqlParameter[] { 
                 new MySqlParameter("@SearchVal",txtID.Text.Trim())};

                    dt = ObjMain.NewGetData_DT(quer, searchParameters);

                    grv.DataSource = dt;
                    grv.DataBind();
                }
                #endregion

                #region id empty ,name notempty
                else if (txtID.Text == "")
                {
                    DataTable dt = new DataTable();

                    string queryname = "Select CategoryNumber as Row1,CategoryName as Row2,Description as Row3 from {0}.inventorycategories  where CategoryName like  CONCAT('%',@SearchVal,'%')";


                    string quer = string.Format(queryname, cd_BranchAlias);

                    MySqlParameter[] searchParameters = new MySqlParameter[] { 
                        new MySqlParameter("@SearchVal",txtName.Text.Trim())};

                    dt = ObjMain.NewGetData_DT(quer, searchParameters);

                    grv.DataSource = dt;
                    grv.DataBind();
                }
                #endregion
                else // => Both id and namenot empty 
                {
                    DataTable dt = new DataTable();

                    // With both boxes filled, a row must contain both values.
                    string queryname = "Select CategoryNumber as Row1,CategoryName as Row2,Description as Row3 from {0}.inventorycategories  where CategoryName like  CONCAT('%',@CategoryName,'%') and CategoryNumber like CONCAT('%',@CategoryNumber,'%') ";

                    string quer = string.Format(queryname, cd_BranchAlias);

                    MySqlParameter[] searchParameters = new MySqlParameter[] { 
                        new MySqlParameter("@CategoryName",txtName.Text.Trim()),
                        new MySqlParameter("@CategoryNumber",txtID.Text.Trim()),
                    };

                    dt = ObjMain.NewGetData_DT(quer, searchParameters);

                    grv.DataSource = dt;
                    grv.DataBind();
                }
            }

            #endregion

            #region Search SInventory
            if (cmbSelectby.Text == "SInventory")
            {
                #region id and name both ==>empty
                if (txtID.Text == "" && txtName.Text == "")
                {
                    DataTable dt = new DataTable();
                    // With no search text, every inventory item except InventoryID 1 is listed.
                    // Row1 is the barcode, so picking a row puts the barcode into txtID.
                    string querys = "Select Barcode as Row1,InventoryName as Row2,Description as Row3 from {0}.inventory where InventoryID<> 1";

                    string quer = string.Format(querys, cd_BranchAlias);
                    dt = ObjMain.GetData_DT(quer);

                    grv.DataSource = dt;
                    grv.DataBind();
                }
                #endregion

                #region name empty & id notempty
                else if (txtName.Text == "")
                {
                    DataTable dt = new DataTable();

                    string querys = "Select Barcode as Row1,InventoryName as Row2,Description as Row3 from {0}.inventory where Barcode like CONCAT('%',@SearchVal,'%') ";

                    string quer = string.Format(querys, cd_BranchAlias);

                    MySqlParameter[] searchParameters = new MySqlParameter[] { 
                     new MySqlParameter("@SearchVal",txtID.Text)};

                    dt = ObjMain.NewGetData_DT(quer, searchParameters);

                    grv.DataSource = dt;
                    grv.DataBind();
                }
                #endregion

                #region id empty ,name notempty
                else if (txtID.Text == "")
                {
                    DataTable dt = new DataTable();

                    string querys = "Select Barcode as Row1,InventoryName as Row2,Description as Row3 from {0}.inventory where InventoryName like CONCAT('%',@SearchVal,'%') ";

                    string quer = string.Format(querys, cd_BranchAlias);

                    MySqlParameter[] searchParameters = new MySqlParameter[] { 
                        new MySqlParameter("@SearchVal",txtName.Text)};

                    dt = ObjMain.NewGetData_DT(quer, searchParameters);

                    grv.DataSource = dt;
                    grv.DataBind();
                }
                #endregion
                else
                {// Both id and name not empty 
                    DataTable dt = new DataTable();

                    string querys = "Select Barcode as Row1,InventoryName as Row2,Description as Row3 from {0}.inventory where InventoryName like CONCAT('%',@InventoryName,'%')  and barcode like CONCAT('%',@barcode,'%') ";

                    string quer = string.Format(querys, cd_BranchAlias);

                    MySqlParameter[] searchParameters = new MySqlParameter[] { 
                        new MySqlParameter("@InventoryName",txtName.Text.Trim()),
                        new MySqlParameter("@barcode",txtID.Text.Trim())};

                    dt = ObjMain.NewGetData_DT(quer, searchParameters);

                    grv.DataSource = dt;
                    grv.DataBind();
                }

            }
            #endregion
        }

        /// <summary>
        /// Copies the first ticked row of the lookup grid into txtID and txtName, then stops.
        /// Unticked rows before it clear both boxes, so with nothing ticked both end empty. txtID
        /// then holds a barcode or a category number, matching the filter BindGridview builds.
        /// </summary>
        protected void CheckBox_Changed(object sender, EventArgs e)
        {
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[2] { 
            new DataColumn("Name"), new DataColumn("Country") });
            foreach (GridViewRow row in grv.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    CheckBox check = (row.Cells[0].FindControl("chkSelect") as CheckBox);
                    if (check.Checked)
                    {
                        string row1 = (row.Cells[1].FindControl("lblrow1") as Label).Text;
                        string row2 = (row.Cells[2].FindControl("lblrow2") as Label).Text;
                        string row3 = (row.Cells[2].FindControl("lblrow3") as Label).Text;

                        txtID.Text = row1;
                        txtName.Text = row2;
                        break;
                    }
                    else
                    {
                        txtID.Text = "";
                        txtName.Text = "";
                    }
                }
            }
        }
        #endregion

        #region Form ReportClick

        #region GetReports Click

        /// <summary>
        /// Builds the report for the current search selection. When the branch list is hidden, as
        /// for single-branch users, the schema is Branch_HQ and the report runs only for
        /// AInventory. Otherwise the selected full name is first resolved to its alias.
        /// </summary>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            // The hidden-list path passes these HTML-encoded copies of the date boxes.
            string Str_FromDate = Encoder.HtmlEncode(txtStartDt.Text);
            string Str_ToDate = Encoder.HtmlEncode(txtEndDt.Text);

            #region Branches not visible
            if (cmbBranches.Visible == false)
            {
                btnGetReports.Visible = true;
                if (cmbSelectby.Text == "AInventory")
                {
                    BindGridview(Session["Branch_HQ"].ToString(), Str_FromDate, Str_ToDate);
                }
            }
            #endregion

            #region Branches visible
            else if (cmbBranches.Visible == true)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                BindGridview(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text);
            }
            #endregion
        }
        #endregion

        #region BindGridview

        /// <summary>
        /// Runs the reorder query for the branch schema in BranchName and binds GridView1. It also
        /// keeps the table in Session["ReorderReport"] for btnExcel_Click. It starts with a
        /// one-second sleep.
        /// </summary>
        protected void BindGridview(string BranchName, string D1, string D2)
        {
            System.Threading.Thread.Sleep(1000);


            #region Select Name Switch case
            string Sel_Name = string.Empty;


            if (cmbSelectby.Text == "AInventory")
            {
            }

            #region Category
            else if (cmbSelectby.Text == "Category")
            {
                // Category filters on an exact CategoryID and SInventory on an exact barcode, both
                // taken from txtID.
                sWhereCondition = " and I.CategoryID = @SearchVal ";
            }
            #endregion Category
            #region SInventory
            else if (cmbSelectby.Text == "SInventory")
            {
                sWhereCondition = " and I.Barcode = @SearchVal ";
            }
            #endregion SInventory

            else
            {
                if (txtName.Text.Trim() != "")
                {
                    sWhereCondition = "And I." + cmbSelectby.Text.Trim() + " = @SearchVa2";
                }
            }

            #endregion

            // Only the three known kinds build a query; any other choice empties the grid.
            if (cmbSelectby.Text == "AInventory" || cmbSelectby.Text == "Category" || cmbSelectby.Text == "SInventory")
            {
                // On-hand is PQuantity minus CutQuantity minus RetailQty. With 50, 10 and 5 it is
                // 35, so an item with Reorderlevel 40 is listed and one with 30 is not. An item
                // with no InventoryCostAverage row gives a null on-hand, so the comparison leaves
                // it out. Results sort by category, then by item.
                Sel_Name = "Select I.InventoryID as InventoryID,I.Barcode as Barcode, I.InventoryName as Name, I.Description as Description, " +
                                  "I.CategoryID as CategoryID, IC.CategoryName as CategoryName, I.Reorderlevel as Reorderlevel, " +
                                  "ICA.PQuantity - ICA.CutQuantity - ICA.RetailQty as Onhand " +
                                  " From {0}.Inventory I Left Outer Join {0}.InventoryCategories IC On I.CategoryID = IC.CategoryID " +
                                  "Left Outer Join {0}.InventoryCostAverage ICA On I.InventoryID = ICA.InventoryID " +
                                  "Where I.Reorderlevel > 0 And I.Active <> 0 And ICA.PQuantity - ICA.CutQuantity - ICA.RetailQty < I.Reorderlevel " + sWhereCondition + "   Order by I.CategoryID, I.InventoryID; ";




                DataTable Dt1 = new DataTable();
                string qu = string.Format(Sel_Name, BranchName, Session["Branch_HQ"].ToString().Trim());

                // @SearchVal is supplied on every run of this branch, from the trimmed txtID. The
                // AInventory query does not reference it.
                MySqlParameter[] searchParameters = new MySqlParameter[] { 
                                       new MySqlParameter("@SearchVal",txtID.Text.Trim())};

                Dt1 = ObjMain.NewGetData_DT(qu, searchParameters);

                GridView1.DataSource = Dt1;
                // The whole table is stored in session, so the export holds all rows of the last
                // bound report rather than the page on screen.
                Session["ReorderReport"] = Dt1;
                GridView1.DataBind();
            }
            else
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
            }

        }

        #endregion

        #region GridView1_RowDataBound

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }
        #endregion

        #region GridView1_PageIndexChanging

        /// <summary>
        /// Paging re-runs the query. The new PageIndex must be set before BindGridview so that
        /// DataBind shows that page.
        /// </summary>
        protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            string Str_FromDate = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string Str_ToDate = Encoder.HtmlEncode(txtEndDt.Text.Trim());

            #region Branches not visible
            if (cmbBranches.Visible == false)
            {
                GridView1.PageIndex = e.NewPageIndex;
                BindGridview(Session["Branch_HQ"].ToString(), Str_FromDate, Str_ToDate);
            }
            #endregion

            #region Branches visible

            else
            {

                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView1.PageIndex = e.NewPageIndex;

                BindGridview(Cmb_BranchName, Str_FromDate, Str_ToDate);
            }
            #endregion
        }
        #endregion

        #region btnExcel_Click

        /// <summary>
        /// Exports the table saved by the last BindGridview call, so a report must have been built
        /// in this session first. A new unpaged GridView renders every row, not just the visible
        /// page.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {

            DTSession = (DataTable)Session["ReorderReport"];

            GridView GridView1 = new GridView();

            GridView1.AllowPaging = false;
            GridView1.DataSource = DTSession;
            GridView1.DataBind();

            // The buffered response is cleared and marked as an Excel attachment named
            // ReorderReport.xls. Its body is the grid's HTML table.
            Response.Clear();
            Response.Buffer = true;
            Response.AddHeader("content-disposition",
             "attachment;filename=ReorderReport.xls");
            Response.Charset = "";
            Response.ContentType = "application/vnd.ms-excel";

            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite =
            new System.Web.UI.HtmlTextWriter(stringWrite);

            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                GridView1.Rows[i].Attributes.Add("class", "textmode");
            }

            GridView1.RenderControl(htmlWrite);

            // mso-number-format \@ tells Excel to read every cell as text, so values such as
            // barcodes keep their digits as written.
            string style = @"<style> td { mso-number-format:\@; } </style>";

            Response.Write(style);
            Response.Output.Write(stringWrite.ToString());
            Response.Flush();
            // Response.End stops the page, so none of the page's own markup follows the table.
            Response.End();
        }

        #endregion

        #endregion

        #region VerifyRenderingInServerForm

        /// <summary>
        /// Left empty so RenderControl can render the detached export grid. The base check throws
        /// for a GridView that is not inside a server form.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }

        #endregion

    }

}
