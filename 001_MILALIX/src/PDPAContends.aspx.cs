/*
 * Serves a page for viewing and saving a PDPA consent text for the branch database the user is
 * working in, gated by login, a license flag and page rights. Page_Load picks one of four paths
 * from the session values IsSuperAdmin, IsMultiBranch and PortalTypeId. Branch users fill the
 * dropdown and resolve their active branch through ActiveCall, which reads
 * portaldb.usermaster.ActiveValue. Rights and license flags are copied into session keys that
 * every later check reads, so the lookups must run before the checks. The static web methods read
 * that same ActiveValue to name the database sent to the remote API.
 */
using CLS_BL;
using CLS_DL;
using MySql.Data.MySqlClient;
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace MILALIX
{
    public partial class PDPAContends : System.Web.UI.Page
    {
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        private int K = 0, L = 0, S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is built, so a missing entry fails
        /// every request to this page.
        /// </summary>
        private string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        private string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Taken when the page instance is created, so each request gets its own timestamp string.
        /// </summary>
        private string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        private string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        private System.DateTime MonthstartDt;
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        private DataTable DT = new DataTable(), Dt2 = new DataTable(), DtLicense = new DataTable(),
                          DtSuperAdmin = new DataTable(), DtMultiBranch = new DataTable(), DtNormalUser = new DataTable(), DTProductSale = new DataTable();

        MySqlCommand Cmdv = new MySqlCommand();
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
        string L_PDPAContends = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;

        /// <summary>
        /// Escapes text for use inside single-quoted MySQL literals. Null comes back as null.
        /// Numeric values spliced into queries are not passed through here.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id passed to the rights lookups that decide Page_Acess and the other flags for
            // this page.
            PID = "60";
            // Midnight on the first day of the current month, built from the current year and
            // month only.
            MonthstartDt = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 1);
            // Redirect without the second argument ends the response, so nothing below runs for a
            // logged-out user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The order of these conditions matters: a multi-branch super admin would otherwise
            // fall into the next, narrower super admin branch.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    string ActiveQUERY_Result = ("select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ");
                    ActiveCallvalue = ObjMain.ExecuteScalar(ActiveQUERY_Result);
                    // The active branch is only resolved when the stored value is neither a single
                    // space nor the dropdown placeholder text.
                    if (ActiveCallvalue != " " && ActiveCallvalue != "Select Branch")
                        ActiveCall();
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // Runs on every request. On a first load with rows bound, this is the "Select
                // Branch" placeholder, since nothing has been selected yet.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && (Convert.ToBoolean(Session["IsMultiBranch"]) == false))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // If no rights row exists, the session keys keep whatever values earlier requests
                // stored.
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
                // On this path the license flag is not reloaded, so the value must already be in
                // session from an earlier step.
                if (Session["L_PDPAContends"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            // The alert is written into the response but the page still renders,
                            // so viewing stays allowed.
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the user's active branch database, refreshes rights and the license flag for
        /// it, then selects it in the dropdown. The dropdown must already be bound, because the
        /// text lookup at FindByText needs the item to exist.
        /// </summary>
        public void ActiveCall()
        {
            string ActiveQUERY_Result = ("select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ");
            ActiveCallvalue = ObjMain.ExecuteScalar(ActiveQUERY_Result);
            // An empty stored value falls back to the user's first branch as chosen by
            // GetFirstBranch8.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            }
            // The active value is used both as the schema name and as the branch name. A non-empty
            // result means it is branch id 1 in its own database.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
            //HQ Branch Check
            if (ISHQ != "")
            {
                // When the active value is the HQ branch, it is replaced by the first branch and
                // that choice is saved back to usermaster.
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // Needs Curr_BranchFullName to match an item's text exactly; the item found becomes
            // the selection used by the queries below.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            // The rights lookup is branch-specific here, keyed by the id found for the active
            // branch name.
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


            // License chain: the selected branch id plus alias gives a cd_id, that gives a
            // portaltypeid, and that gives the license row holding PDPACONTEND.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + SqlText(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_PDPAContends = DtLicense.Rows[0]["PDPACONTEND"].ToString();
                Session["L_PDPAContends"] = L_PDPAContends;
            }

            // If no license row was found, the flag from session set by an earlier request
            // decides.
            if (Session["L_PDPAContends"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // From here on, cd_BranchAlias holds the display text of the selected item rather
                // than the alias.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                System.Threading.Thread.Sleep(2000);
            }
            lblcurrentdb.Text = Cmb_BranchName.ToString().Trim();
            // Calls the client-side getdb function after the page loads, so it can pick up the
            // branch shown in lblcurrentdb.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Script", "getdb()", true);
        }


        /// <summary>
        /// Binds the branches for a normal multi-branch user and inserts a placeholder at index 0.
        /// The selection handler treats index 0 as "no branch". An empty result leaves the list
        /// untouched.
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
        /// Same binding as LoadBranchName, but with the branch list returned for super admins.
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
        /// Saves the given branch as the user's ActiveValue, which ActiveCall and both web methods
        /// read later.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The "as string" cast yields null for a UserId stored as any non-string type, and
            // that case is sent to login.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + SqlText(ActiveCallvalue) + "' where Userid=" + Useridvalue;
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
        /// Switches the working branch, reloading rights and the license flag for the chosen item
        /// before saving it as ActiveValue.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)
            {
                // Index 0 is the placeholder. Passing false keeps the handler running, so the code
                // after the if/else still executes.
                Response.Redirect("PDPAContends.aspx", false);
            }
            else
            {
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

                // Unlike ActiveCall, this query has no schema prefix, so it runs against the
                // connection's default database.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
                //HQ Branch Check
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // Maps the display name back to the branch alias, which is used both for the
                    // license lookup and for the value saved to usermaster.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + SqlText(Cmb_BranchName) + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                // Only the else branch above loads DtLicense in this handler. On the HQ path it
                // holds whatever the field already contains.
                if (DtLicense.Rows.Count > 0)
                {
                    L_PDPAContends = DtLicense.Rows[0]["PDPACONTEND"].ToString();
                    Session["L_PDPAContends"] = L_PDPAContends;
                }

                if (Session["L_PDPAContends"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    // With false passed, execution continues, so the branch is still saved and the
                    // label still updated before the redirect takes effect.
                    Response.Redirect("DeniedPage.aspx", false);
                }

            }
            // Saves the chosen alias so the web methods, which only see session and usermaster,
            // target the same database.
            UPDATEBRANCH(Cmb_BranchName);
            lblcurrentdb.Text = Cmb_BranchName.ToString().Trim();
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Script", "getdb()", true);
        }

        /// <summary>
        /// Client-callable: sends the consent text to the remote API for the user's active
        /// database. Returns an empty string when BL_USER.CanWrite refuses.
        /// </summary>
        [WebMethod]
        public static string putPDPAConsent(string data)
        {
            if (!BL_USER.CanWrite())
            {
                return string.Empty;
            }

            // Convert.ToInt32 turns a missing UserId into 0, so the lookup then runs for user id
            // 0.
            string DbName = new MYSQLDB().ExecuteScalar("select ActiveValue from portaldb.usermaster  where Userid=" + Convert.ToInt32(HttpContext.Current.Session["UserId"]) + " ");
            string id = "1";
            BL_API obj = new BL_API();
            string key = string.Empty;
            key = obj.GetBarerToken();
            // The JSON body is built by concatenation with the fixed id "1", the caller's text as
            // given, and the database name.
            string Consistent = "{\"id\":\"" + id + "\",\"pdpacontent\":\"" + data + "\",\"DbName\":\"" + DbName + "\"   }";
            string response = obj.PUTPDPAContent(key, Consistent);
            // Without a target type, Newtonsoft parses into a JSON token tree. ToString then
            // re-serializes it as indented JSON text for the client.
            var json = Newtonsoft.Json.JsonConvert.DeserializeObject(response);
            return json.ToString();
        }
        /// <summary>
        /// Client-callable read of the consent text for the user's active database. It uses the
        /// same token and database lookup as putPDPAConsent but has no write check.
        /// </summary>
        [WebMethod]
        public static string GetPDPA()
        {
            string DbName = new MYSQLDB().ExecuteScalar("select ActiveValue from portaldb.usermaster  where Userid=" + Convert.ToInt32(HttpContext.Current.Session["UserId"]) + " ");
            string id = "1";
            BL_API obj = new BL_API();
            string key = string.Empty;
            key = obj.GetBarerToken();
            string Consistent = obj.GET_PDPA(key, DbName);
            var json = Newtonsoft.Json.JsonConvert.DeserializeObject(Consistent);
            return json.ToString();
        }
    }
}
