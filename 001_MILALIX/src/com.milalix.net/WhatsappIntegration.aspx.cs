/*
 * Gates the page behind a login check, session role flags and per-page rights, and keeps the
 * user's active branch in step with a branch drop-down. Page_Load picks one of four paths from the
 * IsSuperAdmin, IsMultiBranch and PortalTypeId session values. The multi-branch paths fill
 * cmbBranches and call ActiveCall, which restores the branch saved in
 * portaldb.usermaster.ActiveValue, then loads that branch's page rights and the license INVENTORY
 * flag into session. Changing the drop-down writes the chosen alias back through UPDATEBRANCH, so
 * the next fresh load restores it. ActiveCall must run after the drop-down is bound, because it
 * selects an item by its text.
 */
using MySql.Data.MySqlClient;
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Linq.Expressions;
using System.Web.UI.WebControls;
namespace MILALIX
{
    public partial class WhatsappIntegration : System.Web.UI.Page
    {
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        /// <summary>
        /// S receives the affected-row count returned by the ActiveValue update in UPDATEBRANCH.
        /// </summary>
        private int K = 0, L = 0, S = 0;
        /// <summary>
        /// Both entries must exist in the config, since a missing name yields null and reading
        /// ConnectionString then throws while the page object is being built.
        /// </summary>
        String ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        String ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both strings are fixed once per request, when the page instance is created, in
        /// yyyy-MM-dd form.
        /// </summary>
        String Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        String Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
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
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty; string ActiveCallvalue = string.Empty;
        string PID = string.Empty; string Page_Acess = string.Empty; string Read_Acess = string.Empty; string Write_Acess = string.Empty; string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty; string RPortalid = string.Empty;
        string Useridvalue = string.Empty; string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty; string L_Inventory = string.Empty;
        string Branchidval = string.Empty, BranchFullName = string.Empty, Curr_BranchFullName = string.Empty, Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty, R_BrachAlias = string.Empty, RBranchid = string.Empty, Branchid = string.Empty, BranchAlias = string.Empty;
        string ReadHQ = string.Empty;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Identifies this page in the rights lookups GetPageRightsDetailsPid and
            // GetPageRightsDetailsPIDNew.
            PID = "34"; //for checking acess.
            // Setting the dates only on first load lets dates the user picked survive postbacks.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect(string) ends the response, so the role checks below never run
            // without a logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            //For superadmin and multibranch =Y.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // The list is bound only on first load, and view state keeps its items and
                // selection across postbacks.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    String QryActiveCall = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(QryActiveCall);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            ////For superadmin and multibranch =N.
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // After binding, the first item is the inserted "Select Branch", so on first load
                // this holds that text unless another item is selected.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            //For Normal User and multibranch =Y.
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }
            //For Both Normal User and superAdmin and multibranch =N.
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Single-branch path: the drop-down is hidden and the branch comes from session,
                // going from Cd_Id to the company id, then to HQ, then to the full name shown in
                // the label.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // Unlike ActiveCall, rights here are looked up without a branch id.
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
                // This path reads L_Inventory as already stored in session and does not refresh it
                // from the license tables.
                if (Session["L_Inventory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // The alert or the visible button is set only on first load, and the
                        // button's Visible state is then carried by view state.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGetReports.Visible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the active branch, selects it in the drop-down, and refreshes the session
        /// rights and license flag for it, redirecting on denial.
        /// </summary>
        public void ActiveCall()
        {
            String QryActiveCall = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(QryActiveCall);
            // An empty saved value falls back to the first branch under the session's HQ.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }
            // The alias is used as a schema name, with backticks doubled and the value escaped, to
            // see whether it names branchID 1 in its own branches table. For example, a saved
            // "abc" with a matching row in abc.branches returns "abc", so it is replaced by the
            // first branch and saved.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from `" + (ActiveCallvalue ?? string.Empty).Replace("`", "``") + "`.branches where Branchname='" + MySqlHelper.EscapeString(ActiveCallvalue ?? string.Empty) + "' and branchID=1;");
            if (ISHQ != "") // for Only branches: if Br=HQ.
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            // Turns the alias into the full name shown in the list, which is what FindByText
            // matches.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            // FindByText returns null when no item has that text, so the list must already contain
            // this full name.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            // Rights here are per branch, keyed by the id found from the active alias.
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
            // The selected item's value is a Branchid. Together with the alias it finds the
            // company cd_id, then its portaltypeid in invoicedetails, and that picks the license
            // row.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + MySqlHelper.EscapeString(cmbBranches.SelectedItem.Value ?? string.Empty) + "' and cd_branchalias='" + MySqlHelper.EscapeString(ActiveCallvalue ?? string.Empty) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();
                Session["L_Inventory"] = L_Inventory;
            }
            // Either a license without inventory or page access "N" denies the page.
            if (Session["L_Inventory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // Blocks the request thread for two seconds before returning.
                System.Threading.Thread.Sleep(2000);
            }
        }
        /// <summary>
        /// Binds branches for a normal user, with the full name as text and Branchid as value. The
        /// "Select Branch" placeholder is added only when rows come back, so an empty result leaves
        /// the list unchanged.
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
        /// Same binding as LoadBranchName, but the rows come from the super-admin branch source.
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
        /// Stores the alias in usermaster.ActiveValue, which Page_Load and ActiveCall read back on
        /// later loads.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as-cast yields null when UserId is not stored as a string, and that case is sent
            // to login instead of running the update.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + MySqlHelper.EscapeString(ActiveCallvalue ?? string.Empty) + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
          

        }

        /// <summary>
        /// Only saves the choice. On postback Page_Load does not call ActiveCall, so rights for the
        /// new branch are loaded on the next fresh load.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Braces are doubled because the text passes through string.Format. A value a{b
            // becomes a{{b here and formats back to a{b, while {0} and {1} receive the schema and
            // CM_ID.
            string RQ_bracalias = "select cd_branchalias from {0}.companydetails where cm_id={1} and cd_branchid ='" + MySqlHelper.EscapeString(cmbBranches.SelectedValue ?? string.Empty).Replace("{", "{{").Replace("}", "}}") + "';";
            string Reg_cm_id = string.Format(RQ_bracalias, "portaldb", Session["CM_ID"].ToString());
            R_BrachAlias = ObjMain.ExecuteScalar(Reg_cm_id);
            UPDATEBRANCH(R_BrachAlias);
        }
    }
}
