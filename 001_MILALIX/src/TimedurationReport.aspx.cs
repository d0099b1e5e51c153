/*
 * Serves a report of completed kitchen-display transactions and how long each took, over a chosen
 * date range, per branch database. On a first load, Page_Load sorts the user by the session flags
 * IsSuperAdmin, IsMultiBranch and PortalTypeId. It then fills the branch list or fixes the branch,
 * and checks page rights and the licence flag, redirecting to DeniedPage.aspx when either is "N".
 * The branch the user last picked is kept in portaldb.usermaster.ActiveValue: UPDATEBRANCH writes
 * it and ActiveCall reads it back on the next load. The static web methods are page methods that
 * take a schema name and dates, query that schema's webkdstrans table, and return the rows as JSON
 * text.
 */
#region Using Directives
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using CLS_BL;
using System.Data.OleDb;
using MySql.Data.MySqlClient;
using CLS_PL;
using CLS_DL;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.Web.Configuration;
using System.Web.UI.WebControls.WebParts;
using System.Net.Http;
using System.Net.Http.Headers;
using RestSharp;
using Newtonsoft.Json;
using Google.Authenticator;
using System.Web.Services;

#endregion

namespace MILALIX
{
    public partial class TimedurationReport : System.Web.UI.Page
    {
        #region Private Variables
        /// <summary>
        /// Business-layer helpers; each request builds a new page instance, so these and the other
        /// initialised fields start fresh every time.
        /// </summary>
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        private CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        private CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        private CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        private CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        private int K = 0;
        private int L = 0;
        private int S = 0;

        /// <summary>
        /// A missing connection-string name makes the indexer return null, so reading
        /// ConnectionString would throw while the page is being built.
        /// </summary>
        private string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        private string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both strings are taken once when the page is constructed, so they hold the server's
        /// local time at the start of the request.
        /// </summary>
        private string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        private string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        private DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        private DataTable DT = new DataTable();
        private DataTable Dt2 = new DataTable();
        private DataTable DtLicense = new DataTable();
        private DataTable DtSuperAdmin = new DataTable();
        private DataTable DtMultiBranch = new DataTable();
        private DataTable DtNormalUser = new DataTable();
        private DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        private string UserId = string.Empty;
        private string UserName = string.Empty;
        private string PortalTypeId = string.Empty;
        private string cd_Id = string.Empty;
        private string Datapath = string.Empty;
        private string cd_BranchAlias = string.Empty;
        private string IsMultiBranch = string.Empty;
        private string IsSuperAdmin = string.Empty;
        private string ActiveCallvalue = string.Empty;
        private string PID = string.Empty;
        private string Page_Acess = string.Empty;
        private string Read_Acess = string.Empty;
        private string Write_Acess = string.Empty;
        private string Isdowld_Acess = string.Empty;
        private string Rcd_id = string.Empty;
        private string RPortalid = string.Empty;
        private string Useridvalue = string.Empty;
        private string QueryCurr_Select = string.Empty;
        private string L_MaxUserCnt = string.Empty;
        private string L_TimedurationReport = string.Empty;
        private string Branchidval = string.Empty;
        private string BranchFullName = string.Empty;
        private string Curr_BranchFullName = string.Empty;
        private string Cmb_BranchName = string.Empty;
        private string HQ = string.Empty;
        private string Cm_id = string.Empty;
        private string ISHQ = string.Empty;
        private DataSet DS = new DataSet();
        private string Vw_Chk = string.Empty;
        #endregion

        /// <summary>
        /// Escapes a value for use inside a single-quoted MySQL literal, so a quote in user or
        /// session data cannot end the literal; null becomes an empty literal.
        /// </summary>
        private static string SqlText(string Value)
        {
            return Value == null ? string.Empty : MySqlHelper.EscapeString(Value);
        }

        /// <summary>
        /// Quotes a schema or table name with backticks and doubles any backtick inside, e.g. a`b
        /// becomes `a``b`, so a branch alias can be spliced in as an identifier.
        /// </summary>
        private static string SqlName(string Value)
        {
            return "`" + (Value ?? string.Empty).Replace("`", "``") + "`";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id passed to every page-rights lookup on this page.
            PID = "49";
            // The dates default to today only on the first GET; on postbacks the text boxes keep
            // whatever range the user entered.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }

            // First day of the current month at midnight, e.g. any day of a month maps to the 1st
            // of that month.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect with one argument ends the response at once, so nothing below runs
            // for a user without a session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // Convert.ToBoolean on a null session value gives false, so a missing flag counts as
            // "not super admin" or "not multi-branch". The branches are tested in order, and the
            // first match wins.
            if ((Convert.ToBoolean(Session["IsSuperAdmin"]) == true) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    // The branch list must be bound before ActiveCall, because ActiveCall selects
                    // the active branch by its display text in this list.
                    LoadBranchName4SuperAdmin();
                    string Query2 = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Query2);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if ((Convert.ToBoolean(Session["IsSuperAdmin"]) == true) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // The branch list is not rebound on postbacks, so ViewState restores the selection
                // read here.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if ((Convert.ToBoolean(Session["IsMultiBranch"]) == true) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if (((Session["PortalTypeId"].ToString() != "") || (Convert.ToBoolean(Session["IsSuperAdmin"]) == false)) && (Convert.ToBoolean(Session["IsMultiBranch"]) == false))
            {
                // Single-branch users get no picker. Their branch is the session's Branch_HQ,
                // shown by its full name in the label.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp;" + " ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // Rights rows carry "Y"/"N" style flags. The first row is copied into the session
                // so later checks and postbacks can read them.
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
                // Either the licence flag or the page-access flag being "N" blocks the page.
                if (Session["L_TimedurationReport"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            // Writes a script tag straight into the response ahead of the page
                            // markup, so the browser shows the alert once on the first load.
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the user's last active branch and applies that branch's rights and licence. The
        /// dropdown must already be bound, because FindByText returns null when the full name is
        /// not in the list.
        /// </summary>
        public void ActiveCall()
        {
            string Query2 = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Query2);
            // An empty stored value means no branch was saved yet, so the first branch under the
            // HQ is used.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }
            // The alias doubles as a schema name, so it goes through SqlName. A row with branchID
            // 1 matching the alias marks that schema's head-office branch, which is replaced by
            // the first branch and saved back to usermaster.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + SqlName(ActiveCallvalue) + ".branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;

            // Alias → full display name, which is the text the dropdown shows; Cmb_BranchName maps
            // that name back to an alias.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            // Rights are looked up by the branch id found for the alias. When none is found, the
            // session's Fistbranch id is used instead.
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

            // Licence chain: company row for the selected branch id and alias → its cd_id → the
            // portal type on its invoice → the licence row, whose TIMEDURATIONREPORT flag is
            // stored in the session.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + SqlText(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + SqlText(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + SqlText(Rcd_id) + "';");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_TimedurationReport = DtLicense.Rows[0]["TIMEDURATIONREPORT"].ToString();
                Session["L_TimedurationReport"] = L_TimedurationReport;
            }
            // If no licence row was found, the session flag keeps its earlier value.
            if (Session["L_TimedurationReport"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // Blocks the request thread for two seconds before the page finishes rendering.
                System.Threading.Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Binds the branches this user may see: text is the full name and value is the branch id.
        /// Index 0 becomes the "Select Branch" placeholder, which the change handler relies on.
        /// With no rows, the list is left unbound and has no placeholder.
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
        /// Same binding as LoadBranchName, but the branch list comes from the super-admin lookup.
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
        /// Persists the given alias as the user's ActiveValue, which ActiveCall reads on the next
        /// first load. The parameter, not the field of the same name, is what gets written.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as-cast gives null for a non-string session value, so that case is sent to the
            // login page too.
            if (!String.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + SqlText(ActiveCallvalue) + "' where Userid='" + SqlText(Useridvalue) + "'";
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking the placeholder reloads the page with a fresh GET, which reruns the
            // first-load setup and restores the saved branch.
            if ((cmbBranches.SelectedIndex == 0))
            {
                Response.Redirect("TimedurationReport.aspx");
            }
            else
            {
                // Rights are reloaded for the newly chosen branch id and replace the session
                // copies.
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
                // The table name has no schema prefix, so this runs against the connection's
                // default database.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // Maps the chosen full name to its alias, then follows the same company →
                    // invoice → licence chain as ActiveCall.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + SqlText(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + SqlText(Cmb_BranchName) + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + SqlText(Rcd_id) + "';");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
            }
            // Runs on both paths, so the alias of the branch shown in the list is the last one
            // saved. If the head-office path above also saved a value, this one overwrites it.
            Curr_BranchFullName = cmbBranches.SelectedItem.Text;
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            UPDATEBRANCH(cd_BranchAlias);
            // The label renders its text as HTML, so the &nbsp; entities show as spaces around the
            // dates.
            lblMsgTotalSelection.Text = " Search Result - from " + txtStartDt.Text + "&nbsp;" + "&nbsp;" + " to " + "&nbsp;" + "&nbsp;" + txtEndDt.Text;
        }

        /// <summary>
        /// Page method called from client script. It is static, so it cannot touch the page's
        /// fields and builds its own data helper.
        /// </summary>
        [WebMethod]
        public static string LoadData(string DB, string StartDate, string EndDate)
        {
            // When the caller is not signed in, it returns "[]", the same shape as an empty
            // result.
            if (!BL_USER.IsSignedIn()) return "[]";
            MYSQLDB ObjMain = new MYSQLDB();
            DataTable Dt = new DataTable();

            string JSONresult = string.Empty;

            // DATE() on the start time makes both ends of BETWEEN inclusive whole days. Duration
            // is cut to hours and minutes, e.g. a start at 10:00:00 and completion at 11:25:40
            // give 01:25:40 → "01:25".
            Dt = ObjMain.GetData_DT("Select webkdstransid as 'TransID',webkdstransmanualkey as 'RefNo',date(webkdstransdatetime) as 'TransDate'," +
            " time_format(time(webkdstransdatetime),'%H:%i') as 'TransTime',  date(webkdstranslastdatetime) as 'CompletedDate', " +
            " time_format(time(webkdstranslastdatetime),'%H:%i') as 'CompletedTime', time_format(timediff(webkdstranslastdatetime, webkdstransdatetime),'%H:%i') as 'Duration' " +
            " from " + SqlName(DB) + ".webkdstrans where date(webkdstransdatetime) between " +
            " '" + SqlText(StartDate) + "' and '" + SqlText(EndDate) + "' and webkdstransstatus = 1 and webtransstatus = 0 group by TransID;");

            // Newtonsoft writes a DataTable as a JSON array with one object per row, keyed by the
            // column aliases; no rows gives "[]".
            JSONresult = JsonConvert.SerializeObject(Dt, Newtonsoft.Json.Formatting.Indented);

            return JSONresult;
        }

        [WebMethod]
        public static string LoadDataFooter(string DB, string StartDate, string EndDate)
        {
            if (!BL_USER.IsSignedIn()) return "[]";
            MYSQLDB ObjMain = new MYSQLDB();
            DataTable Dt = new DataTable();

            string JSONresult = string.Empty;

            // Totals for the same filter as LoadData: seconds are summed, turned back into a time
            // and formatted, e.g. 5400 s + 2700 s = 8100 s → 02:15:00 → "02:15". There is no GROUP
            // BY, so count(*) counts every matching row, including rows that share a TransID.
            Dt = ObjMain.GetData_DT("Select count(*) as TotalTransaction,time_format(SEC_TO_TIME(SUM(TIME_TO_SEC(timediff(webkdstranslastdatetime,webkdstransdatetime)))),'%H:%i') as 'TotalDuration' " +
            " from " + SqlName(DB) + ".webkdstrans where date(webkdstransdatetime) between '" + SqlText(StartDate) + "' and '" + SqlText(EndDate) + "' and webkdstransstatus = 1 and webtransstatus = 0; ");

            JSONresult = JsonConvert.SerializeObject(Dt, Newtonsoft.Json.Formatting.Indented);

            return JSONresult;
        }

        [WebMethod]
        public static string LoadDataExceed(string DB, string StartDate, string EndDate, string TimeDuration)
        {
            if (!BL_USER.IsSignedIn()) return "[]";
            MYSQLDB ObjMain = new MYSQLDB();
            DataTable Dt = new DataTable();

            string JSONresult = string.Empty;

            // Like LoadData, but only rows whose time difference is greater than TimeDuration are
            // kept. Here Duration keeps seconds, because it is not passed through time_format.
            Dt = ObjMain.GetData_DT("Select webkdstransid as 'TransID',webkdstransmanualkey as 'RefNo',date(webkdstransdatetime) as 'TransDate',time_format(time(webkdstransdatetime),'%H:%i') as 'TransTime',  date(webkdstranslastdatetime) as 'CompletedDate', time_format(time(webkdstranslastdatetime),'%H:%i') as 'CompletedTime',  timediff(webkdstranslastdatetime, webkdstransdatetime) as 'Duration' " +
                " from " + SqlName(DB) + ".webkdstrans where date(webkdstransdatetime) between " +
                " '" + SqlText(StartDate) + "' and '" + SqlText(EndDate) + "' and " +
                " timediff(webkdstranslastdatetime, webkdstransdatetime) > '" + SqlText(TimeDuration) + "' " +
                " and webkdstransstatus = 1 and webtransstatus = 0  group by TransID; ");

            JSONresult = JsonConvert.SerializeObject(Dt, Newtonsoft.Json.Formatting.Indented);

            return JSONresult;
        }


        [WebMethod]
        public static string LoadDataExceedFooter(string DB, string StartDate, string EndDate, string TimeDuration)
        {
            if (!BL_USER.IsSignedIn()) return "[]";
            MYSQLDB ObjMain = new MYSQLDB();
            DataTable Dt = new DataTable();

            string JSONresult = string.Empty;

            // Totals over the same threshold filter as LoadDataExceed, formatted as in
            // LoadDataFooter.
            Dt = ObjMain.GetData_DT("Select count(*) as TotalTransaction,time_format(SEC_TO_TIME(SUM(TIME_TO_SEC(timediff(webkdstranslastdatetime,webkdstransdatetime)))),'%H:%i') as 'TotalDuration' " +
            " from " + SqlName(DB) + ".webkdstrans where date(webkdstransdatetime) between '" + SqlText(StartDate) + "' and '" + SqlText(EndDate) + "' and timediff(webkdstranslastdatetime,webkdstransdatetime) > '" + SqlText(TimeDuration) + "' and webkdstransstatus = 1 and webtransstatus = 0; ");

            JSONresult = JsonConvert.SerializeObject(Dt, Newtonsoft.Json.Formatting.Indented);

            return JSONresult;
        }


        [WebMethod]
        public static string GetTimeDuration(string DB)
        {
            if (!BL_USER.IsSignedIn()) return "[]";
            MYSQLDB ObjMain = new MYSQLDB();
            DataTable Dt = new DataTable();

            string JSONresult = string.Empty;

            // Returns the Value column of the setting row with id 2 from the given schema, as a
            // JSON array of zero or more rows.
            Dt = ObjMain.GetData_DT("Select Value from " + SqlName(DB) + ".webkdssetting where id = 2");

            JSONresult = JsonConvert.SerializeObject(Dt, Newtonsoft.Json.Formatting.Indented);

            return JSONresult;
        }

        [WebMethod]
        public static string GetDB(string SelectedBranch, string BranchHQ, string UserID)
        {
            // Unlike the other page methods, this returns an empty string when the caller is not
            // signed in.
            if (!BL_USER.IsSignedIn()) return string.Empty;
            BL_USER ObjWAPI = new BL_USER();

            string JSONresult = string.Empty;

            // Maps a branch full name to its alias with the same GetBranchRealValue lookup the
            // page uses on the server. The other page methods take a schema name in DB.
            JSONresult = ObjWAPI.GetBranchRealValue(BranchHQ.ToString(), UserID.ToString(), SelectedBranch);

            return JSONresult;
        }


    }
}
