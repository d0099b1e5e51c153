/*
 * Gates a banner-schedule view behind login, per-branch page rights and a per-branch license flag,
 * then has the browser fetch that branch's banners. Page_Load picks one of four paths from the
 * session flags IsSuperAdmin, IsMultiBranch and PortalTypeId. Multi-branch users get a branch
 * dropdown, and ActiveCall restores the branch stored in portaldb.usermaster.ActiveValue.
 * ActiveCall and cmbBranches_SelectedIndexChanged both copy the branch's rights into Session, look
 * up its license, redirect to DeniedPage on "N", and otherwise register a client call to
 * getAdvertisementSchedule. UPDATEBRANCH writes the chosen branch back to ActiveValue, and the
 * static web method reads it from there on each call. Every field is rebuilt per request, so only
 * Session, the database and the dropdown's state carry values across postbacks.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Data;
using CLS_DL;
using CLS_PL;
using CLS_BL;
using MySql.Data.MySqlClient;
using System.Configuration;
using System.Text;
using System.Data.Sql;
using System.Web.UI.WebControls;

namespace MILALIX
{
    public partial class BannerSchedule : System.Web.UI.Page
    {
        BL_SELECT ObjSel = new BL_SELECT();
        BL_USER ObjUserBL = new BL_USER();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        /// <summary>
        /// Counters; of these only S is assigned here, taking the row count from UPDATEBRANCH.
        /// </summary>
        int K = 0; int L = 0; int S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is built, so a missing "ConMysql"
        /// or "ConRDS" entry fails every request before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both timestamps are taken once per request, when the page instance is created.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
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
        string L_BannerSchedule = string.Empty;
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
        /// Set in Page_Load to midnight on the 1st of the current month, e.g. any day in March
        /// gives March 1 00:00.
        /// </summary>
        private DateTime MonthstartDt;

        /// <summary>
        /// Page Load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id passed to every rights lookup on this page.
            PID = "61";
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect without a second argument ends the response, so no later code runs
            // for a request without a logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // Order matters: super admins without a portal type also match the next test, so the
            // multi-branch super admin case must come first.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    string d = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(d);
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
                // Read on every request; right after the first load this is the "Select Branch"
                // placeholder at index 0 unless the user picked a branch.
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
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // Rights are looked up by user and page id only; if no row comes back, the check
                // below uses whatever Page_Acess an earlier page left in Session.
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

                // Only the exact value "N" denies; any other value, including an empty string,
                // lets the user in.
                if (Session["L_BannerSchedule"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Checked only on first load, so the no-download alert appears once rather
                        // than on each postback.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        { Response.Write("<script language='javascript'>alert('No Access To download.')</script>"); }
                    }
                }
            }
        }

        /// <summary>
        /// Active Call Method
        /// </summary>
        public void ActiveCall()
        {
            // Resolves the active branch: the stored ActiveValue first, then GetFirstBranch8 when
            // it is empty.
            string y = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(y);

            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            }
            // Looks in the named schema's own branches table for a row with that name and branchID
            // 1. For example, if ActiveValue is "abc" and abc.branches has BranchName 'abc' with
            // branchID 1, the user is moved to GetFirstBranch8's branch and that choice is saved.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            // Selection is by display text, so the full name must match an item bound by
            // LoadBranchName or LoadBranchName4SuperAdmin; those loaders must run before this
            // method.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            // Rights are per branch id here, unlike the branch-less lookup used for single-branch
            // users.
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
            // License chain: companydetails (selected branch id plus alias) gives cd_id,
            // invoicedetails gives portaltypeid, and GetLicenseDetails gives the
            // BANNERTIMESCHEDULE flag.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + SqlText(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_BannerSchedule = DtLicense.Rows[0]["BANNERTIMESCHEDULE"].ToString();
                Session["L_BannerSchedule"] = L_BannerSchedule;
            }
            if (Session["L_BannerSchedule"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // Maps the dropdown's full name back to the branch database name shown in the
                // label.
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cd_BranchAlias);

                lblcurrent_db.Text = Cmb_BranchName.Trim();

                // Runs in the browser after the page loads; getAdvertisementSchedule is reached as
                // a page method and reads the branch saved in ActiveValue, not the dropdown.
                ScriptManager.RegisterStartupScript(this, GetType(), "Script", " generaterow(getAdvertisementSchedule());", true);
                System.Threading.Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Load BranchName
        /// </summary>
        public void LoadBranchName()
        {
            // Branches this user may switch to; the placeholder inserted at index 0 is what
            // cmbBranches_SelectedIndexChanged treats as "no branch".
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            // With no rows the dropdown is left unbound and gets no placeholder.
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
        /// Same binding as LoadBranchName, but the branch list comes from the super-admin query.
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
        /// Stores the given branch as the user's active branch
        /// </summary>
        /// <param name="ActiveCallvalue"></param>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {

            // The as cast passes only a string UserId; a missing one, or one stored as another
            // type, sends the user to the login page.
            if (!String.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                // The branch name is escaped and quoted, while the user id is concatenated as a
                // bare number.
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + SqlText(ActiveCallvalue) + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Builds an IN list that always contains HQ branch 1 plus every branch id from
        /// GetBranchIDList, then binds the result to the dropdown.
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow R = DT.Rows[i];
                RBranchid = R["Branchid"].ToString();
                if (sb.Length != 0)
                {

                    RBranchid = "," + RBranchid;

                    sb.Append("  " + RBranchid + "    ");

                }
                else
                {
                    Branchid = RBranchid;

                    sb.Append("SELECT " +
                                    " Branchid " +
                                      ",BranchName" +
                                      ",branchfullname" +
                                      ",datapath"
                                      + " FROM" + " " + Session["Branch_HQ"].ToString() + "" + ".branches" +
                                      " where branchid in (1 , " + Branchid + " ");
                }
            }
            sb.Append(")");
            // Runs through the cloud connection class rather than ObjMain.
            Dt2 = ObjCloudMain.GetData_DT(sb.ToString());
            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }



        }

        protected void btnGetReports_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Combobox on Selected Index Change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the placeholder; passing false lets the response finish normally instead
            // of being ended.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("BannerSchedule.aspx", false);
            }
            else
            {
                // Rights for the newly chosen branch, keyed by its dropdown value (Branchid).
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
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // Converts the chosen full name into the branch database name, used both as
                    // the companydetails alias and as the value saved to ActiveValue.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + SqlText(Cmb_BranchName) + "';");

                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                if (DtLicense.Rows.Count > 0)
                {
                    L_BannerSchedule = DtLicense.Rows[0]["BANNERTIMESCHEDULE"].ToString();
                    Session["L_BannerSchedule"] = L_BannerSchedule;
                }
                // With Redirect(…, false) execution would continue, but nothing follows inside
                // this branch.
                if (Session["L_BannerSchedule"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx", false);
                }
                else
                {
                    // Saving the choice is what makes the client-side getAdvertisementSchedule
                    // call return banners for this branch.
                    UPDATEBRANCH(Cmb_BranchName);

                    lblcurrent_db.Text = Cmb_BranchName.Trim();

                    ScriptManager.RegisterStartupScript(this, GetType(), "Script", " generaterow(getAdvertisementSchedule());", true);

                }

            }

        }

        /// <summary>
        /// Escapes a value for use inside a quoted SQL literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Null becomes an empty string; MySqlHelper.EscapeString only escapes characters, so
            // callers must still wrap the result in single quotes.
            return value == null ? string.Empty : MySqlHelper.EscapeString(value);
        }

        //Banners of the user's active branch with their show times, for generaterow(getAdvertisementSchedule())
        [System.Web.Services.WebMethod]
        public static string getAdvertisementSchedule()
        {
            // A static page method has no page instance, so Session is reached through the current
            // HttpContext.
            HttpContext context = HttpContext.Current;
            CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();
            // Convert.ToInt32 turns a missing UserId into 0, so the lookup then runs with
            // Userid=0.
            string branch = new MYSQLDB().ExecuteScalar("select ActiveValue from portaldb.usermaster  where Userid=" + Convert.ToInt32(context.Session["UserId"]) + " ");
            // A new bearer token is fetched on every call, before the banner request.
            string token = ObjApi.GetBarerToken();
            // Parsing with Json.NET and calling ToString returns the same content, re-serialised
            // as JSON text, to generaterow.
            var result = Newtonsoft.Json.JsonConvert.DeserializeObject(ObjApi.GET_AllBannerImage(token, branch));
            return (result.ToString());
        }
    }
}
