/*
 * Serves a sales dashboard page. The server-side load settles a date range and decides whether the
 * signed-in user may see the page, and a set of static page methods return aggregated sales
 * figures to the browser. Page_Load takes the range from the STDT and ENDDT cookies, or defaults
 * it to the first of the current month through today, and copies both bounds into Session["STDT"]
 * and Session["ENDDT"]. It then runs the rights and license check that matches the session's user
 * type, sometimes through ActiveCall, and sets Session["InteractiveDashboard_Access"] to true only
 * when it reaches its end without a redirect. The page methods that return figures call
 * EnsureDashboardAccess against that flag and then query SummaryTotal, SummaryItem and Branches in
 * the schema named by Session["Branch_HQ"], filtered by the session bounds; GetDatesvalues writes
 * new bounds into cookies, which reach the page methods only after the next page request runs
 * Page_Load.
 */
using AjaxControlToolkit;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.SessionState;
using MySql.Data.MySqlClient;
using System.Configuration;
using System.Threading;
using CLS_BL;
using System.Web.UI.WebControls;
using System.Drawing;
using Newtonsoft.Json;
using System.Web.Services;
using System.Web.UI;

namespace MILALIX
{
    /// <summary>
    /// A new page instance is created for each request, so every field below starts again from its
    /// initializer each time. Values that must outlive the request go through Session, cookies or
    /// view state. The static page methods cannot see any of these fields at all.
    /// </summary>
    public class InteractiveDashboard : System.Web.UI.Page
    {

        #region INITILIZATION & DECLARATION

        protected System.Web.UI.UpdatePanel updatepanel1;
        /// <summary>
        /// Holds the range start as yyyy-MM-dd text. Page_Load and btnReset_Click write it, and its
        /// text is copied to Session["STDT"], which every page method binds as the lower query
        /// bound.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtStartDt;
        protected AjaxControlToolkit.CalendarExtender calFirstDueDate;
        /// <summary>
        /// Holds the range end as yyyy-MM-dd text. Its value is copied to Session["ENDDT"], the
        /// upper bound of each BETWEEN filter in the page methods.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtEndDt;
        protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected System.Web.UI.WebControls.Label lblBranchAliasName;
        /// <summary>
        /// Filled by LoadBranchName or LoadBranchName4SuperAdmin, with branch full names as text
        /// and branch IDs as values, plus a leading "Select Branch" placeholder. On postbacks its
        /// items and selection come back from view state without being rebound.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList cmbBranches;
        protected System.Web.UI.WebControls.Button btnGetReports;
        protected System.Web.UI.WebControls.Button btnReset;
        protected System.Web.UI.WebControls.Label lblGreeting;

        private DateTime MonthstartDt;

        BL_SELECT ObjSel = new BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        /// <summary>
        /// S receives the affected-row count returned by the update in UPDATEBRANCH.
        /// </summary>
        int K, L, S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is constructed. If the ConMysql or
        /// ConRDS entry is missing from configuration, construction throws before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// These time strings are fixed once per request, when the page is constructed.
        /// Curr_DateOnly supplies today's date as the default end of the range.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");

        DataSet ds = new DataSet();
        /// <summary>
        /// Runs the raw SQL strings of Page_Load, ActiveCall and UPDATEBRANCH. Its ExecuteScalar
        /// results are treated as text and compared with "" to tell a found value from none.
        /// </summary>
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
        /// Scratch values filled during Page_Load and ActiveCall. None of them outlives the request
        /// unless it is copied into Session.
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
        /// Holds the branch alias stored as ActiveValue in portaldb.usermaster. ActiveCall uses it
        /// both as a schema name and as a branch name.
        /// </summary>
        string ActiveCallvalue = string.Empty;
        /// <summary>
        /// Set to a fixed page ID in Page_Load and passed to both page-rights lookups.
        /// </summary>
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
        string L_InteractiveDashboard = string.Empty;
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
        /// These nested classes are the JSON row shapes of the page methods. Newtonsoft writes each
        /// public property under its own name, so renaming a property changes the key the browser
        /// receives.
        /// </summary>
        public class Dashcount
        {
            public string Branch { get; set; }

            /// <summary>
            /// Filled with Convert.ToInt32, which rounds to the nearest integer with ties going to
            /// even. For example, 1234.5 becomes 1234 and 1235.5 becomes 1236.
            /// </summary>
            public int TotalsalesAmt { get; set; }
        }

        public class Category
        {
            public string CategoryName { get; set; }

            public int Amount { get; set; }
        }

        public class QuantityCategory
        {
            public string CategoryName { get; set; }

            public int Qty { get; set; }
        }

        public class Inventory
        {
            public string InventoryName { get; set; }

            public int Amount { get; set; }
        }

        public class QtyInventory
        {
            public string InventoryName { get; set; }

            public int Qty { get; set; }
        }


        /// <summary>
        /// Pair of bounds that GetDatesvalues builds before writing them to cookies.
        /// </summary>
        public class datevalues
        {
            public string StartDt { get; set; }
            public string EndDt { get; set; }
        }

        /// <summary>
        /// Shared by the amount and the quantity page methods. Each method fills only one of Amount
        /// or Qty, so the other is serialized as 0.
        /// </summary>
        public class Branch
        {
            public string BranchFullName { get; set; }

            public int Amount { get; set; }
            public int Qty { get; set; }
        }

        /// <summary>
        /// Unsummed detail row used by the grid methods. BusinessDate arrives already formatted as
        /// yyyy-MM-dd text by DATE_FORMAT, and Amount is a decimal rounded to two places.
        /// </summary>
        public class InventorylIST
        {
            public string Branch { get; set; }
            public string BusinessDate { get; set; }

            public string Barcode { get; set; }
            public string Name { get; set; }
            public string InventoryDesc { get; set; }
            public string CategoryName { get; set; }

            public decimal Amount { get; set; }

            public int Qty { get; set; }



        }



        #endregion





        #region EVENTS

        /// <summary>
        /// Runs on every request, including postbacks, and always before any button handler. It
        /// first settles the date range, then applies the rights check chosen by the session flags.
        /// The else-if order matters: the first test (super admin, empty portal type, multi-branch)
        /// is a narrower case of the second and third, so it must come before them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            // This page ID is used for the page-rights lookups here and in ActiveCall.
            PID = "56";
            // The flag is reset before any check, so a redirect partway through this method leaves
            // the page methods denied for this session. Only the last statement of Page_Load turns
            // it back on.
            Session["InteractiveDashboard_Access"] = false;
            if (!IsPostBack)
            {
                // The default start is day 1 of the current month. AddMonths(0) returns the same
                // date, so LastMonthBoundaryDate equals mStart; a first load on the 17th gives the
                // 1st through the 17th of that month.
                DateTime date = DateTime.Today;
                DateTime mStart = new DateTime(date.Year, date.Month, 1);
                DateTime LastMonthBoundaryDate = mStart.AddMonths(0);



                // Retrieve the cookie
                HttpCookie cookie4 = System.Web.HttpContext.Current.Request.Cookies["STDT"];
                HttpCookie cookie5 = System.Web.HttpContext.Current.Request.Cookies["ENDDT"];

                // Both cookies must be present, otherwise the defaults below are used.
                // GetDatesvalues stores each value under a subkey of the same name, so the values
                // are read with Values["STDT"] and Values["ENDDT"]. A missing subkey sets the box
                // to null, and the text box then reads back an empty string.
                if (cookie4 != null && cookie5 != null)
                {
                    // Retrieve the value from the cookie
                    string mstdt = cookie4.Values["STDT"];
                    string mendndt = cookie5.Values["ENDDT"];

                    // Use the value as needed
                    txtStartDt.Text = mstdt;
                    txtEndDt.Text = mendndt;

                    // The static page methods cannot reach the text boxes, so the session copies
                    // are the only bounds they see.
                    Session["STDT"] = txtStartDt.Text;
                    Session["ENDDT"] = txtEndDt.Text;


                }
                else
                {


                    // With no cookies on a first load, the range is the month's first day through
                    // today. Both are in yyyy-MM-dd form, matching the text that GetDatesvalues
                    // and btnReset_Click produce.
                    txtStartDt.Text = (LastMonthBoundaryDate).ToString("yyyy-MM-dd");
                    txtEndDt.Text = Curr_DateOnly;


                    Session["STDT"] = txtStartDt.Text;
                    Session["ENDDT"] = txtEndDt.Text;
                }
            }

            else
            {

                // Retrieve the cookie
                HttpCookie cookie1 = System.Web.HttpContext.Current.Request.Cookies["STDT"];
                HttpCookie cookie2 = System.Web.HttpContext.Current.Request.Cookies["ENDDT"];


                // On postback, the cookies again override the text posted back in the boxes.
                // Without both cookies, the posted text stays in the boxes and the session bounds
                // from the earlier request are left unchanged.
                if (cookie1 != null && cookie2 != null)
                {
                    // Retrieve the value from the cookie
                    string mysstdt = cookie1.Values["STDT"];
                    string myendate = cookie2.Values["ENDDT"];



                    txtStartDt.Text = mysstdt;
                    txtEndDt.Text = myendate;

                    Session["STDT"] = txtStartDt.Text;
                    Session["ENDDT"] = txtEndDt.Text;


                }

            }


            #region Header Clicks

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);


            // A session without a user name ends here. The one-argument Response.Redirect ends the
            // response, so nothing below runs and the access flag stays false.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");

            }


            // Convert.ToBoolean treats a missing session value as false.
            // Session["PortalTypeId"].ToString(), however, throws if that entry is absent, so
            // login must set it. The first three cases all need an empty PortalTypeId; this one
            // fills the list once and then restores the user's last active branch through
            // ActiveCall.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {

                if (!IsPostBack)
                {
                    // Must run before ActiveCall, which selects an item of cmbBranches by its text
                    // and fails when the list does not hold that text.
                    LoadBranchName4SuperAdmin();


                    // ActiveValue is fetched here only to decide whether to call ActiveCall, which
                    // reads it again for itself.
                    string Activequery = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Activequery);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }



                }

            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {

                // Super admin without the multi-branch flag. The list is filled on the first load
                // only, ActiveCall is not used, and the branch comes straight from the combo.
                if (!IsPostBack)
                {

                    LoadBranchName4SuperAdmin();
                }




                // Runs on every request in this case. On postbacks the selection comes from view
                // state, and until the user picks something it is the "Select Branch" item at
                // index 0.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;






            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {

                if (!IsPostBack)
                {



                    // Multi-branch user who is not a super admin. Loads the user's own branch
                    // list, then ActiveCall selects the remembered branch and runs the rights and
                    // license checks, which may redirect to DeniedPage.aspx.
                    LoadBranchName();
                    ActiveCall();

                }



            }


            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Remaining users: either a portal type is set or the user is not a super admin,
                // and the multi-branch flag is off. They work in one branch, so the combo is
                // disabled and hidden and the branch comes from Session["Branch_HQ"].
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;



                // The display name is found through a chain of lookups: company ID from the
                // session's Cd_Id, then that company's HQ value, then the full name of Branch_HQ
                // under that HQ.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());

                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                // A Label renders its text without HTML encoding, so the &nbsp; entities show as
                // non-breaking spaces around the dash.
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();




                // Only the first rights row for this page ID is read. With no row, the Session
                // values left by an earlier request are used, so either a row or an earlier value
                // must exist for the checks below.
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



                // A value of "N" in either the L_RetailPayment license flag or the page-access
                // flag denies the page. The redirect ends the response, so the access flag is
                // never set to true for this request.
                if (Session["L_RetailPayment"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    // The download warning is written straight into the response, ahead of the
                    // page markup, and only on the first load, so postbacks do not repeat the
                    // alert.
                    if (!IsPostBack)
                    {
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }



            }
            #endregion

            // Reached only when no redirect above has ended the response. From here on,
            // EnsureDashboardAccess lets this session's page-method calls through.
            Session["InteractiveDashboard_Access"] = true;

        }


        /// <summary>
        /// Restores the user's remembered branch, then checks page rights and the dashboard license
        /// for that branch. Callers must fill cmbBranches first. Results are left in
        /// cd_BranchAlias, in the combo selection and in the Session rights and license values; a
        /// failed check redirects to DeniedPage.aspx, which ends the response.
        /// </summary>
        public void ActiveCall()
        {

            string Activequery = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Activequery);

            // No stored branch, so fall back to the first branch of the session's Branch_HQ.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }

            // The stored value also serves as a schema name here. The query looks in that schema's
            // branches table for a row whose name is the value itself and whose branchID is 1. A
            // non-empty answer means the remembered branch is that ID 1 branch, so it is replaced
            // by the first branch and saved back with UPDATEBRANCH, and later calls read the
            // replacement.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "' and branchID=1;");

            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);

            }


            // From here on, the possibly replaced alias is the branch used by every lookup below.
            cd_BranchAlias = ActiveCallvalue;

            // The alias is turned into a full name, and the full name selects the combo item.
            // FindByText returns null when no item has exactly that text, and setting Selected on
            // null throws, so the name must match one loaded by LoadBranchName or
            // LoadBranchName4SuperAdmin.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);

            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            // The branch ID is looked up with the alias passed as both arguments. An empty result
            // makes the rights lookup use Session["Fistbranch"] instead.
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            if (Branchidval != "")
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }

            // These are the same four rights values as on the single-branch path, but scoped to
            // the chosen branch ID. Session keeps whichever values were written last.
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


            // The license is found in three steps: the company row matching the selected branch ID
            // and the alias gives cd_id, its invoice row gives the portal type, and that portal
            // type's license row gives the INTERACTIVEDASHBOARD flag. The branch ID comes from the
            // item selected above, so this step must follow the selection.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            // Only the first license row is read. Without a row, Session keeps a value from an
            // earlier request.
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {

                L_InteractiveDashboard = DtLicense.Rows[0]["INTERACTIVEDASHBOARD"].ToString();

                Session["L_InteractiveDashboard"] = L_InteractiveDashboard;

            }


            // A license flag or a page access of "N" denies the page.
            // Session["L_InteractiveDashboard"] must already hold a value, from this call or an
            // earlier one, or the ToString call throws.
            if (Session["L_InteractiveDashboard"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // cd_BranchAlias ends up as the selected item's full-name text, replacing the
                // alias assigned earlier in this method.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;



                // Blocks the request thread for two seconds before control returns to Page_Load.
                Thread.Sleep(2000);

            }

        }
        /// <summary>
        /// Binds the branches returned for this user, HQ and company ID, showing branchfullname and
        /// keeping Branchid as each item's value. Items.Insert with a plain string creates a
        /// placeholder whose value equals its text, so a post with it selected reports "Select
        /// Branch" as the value. With no rows, nothing is bound and the list stays empty.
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
        /// Same binding as LoadBranchName, over the super-admin branch query. The placeholder is
        /// inserted after DataBind because DataBind replaces the item list and would drop an item
        /// added before it.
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
        /// Saves the given alias as the user's ActiveValue, which ActiveCall reads on the next
        /// visit. The as-cast yields null when UserId is missing or stored as something other than
        /// a string, and that case goes to Login.aspx instead of updating. The alias is escaped for
        /// its quoted literal, while UserId is placed unquoted and so must be numeric text.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {



        }





        /// <summary>
        /// Gate for the page methods, which run without the page life cycle. Convert.ToBoolean
        /// returns false for a missing value, so a session that never completed Page_Load, or whose
        /// latest load redirected, gets an HttpException with status 403.
        /// </summary>
        private static void EnsureDashboardAccess()
        {
            if (!Convert.ToBoolean(HttpContext.Current.Session["InteractiveDashboard_Access"]))
            {
                throw new HttpException(403, "Access denied.");
            }
        }

        /// <summary>
        /// Total sales per branch over the session range, one JSON object per branch with Branch
        /// and TotalsalesAmt. SummaryTotal rows are summed per BranchID and joined to Branches for
        /// the full name. Order by 1 sorts by the first selected column, BranchID, so branches come
        /// in ID order rather than name order.
        /// </summary>
        [WebMethod]
        public static string Web_GetTotalSaleslist()
        {
            EnsureDashboardAccess();
            List<Dashcount> objList = new List<Dashcount>();
            // Page methods are static and have no page fields, so the connection string and the
            // session values are read again on every call.
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;




            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // Only the schema name, taken from Session["Branch_HQ"], is spliced into the SQL
                // text; the date bounds go in as parameters. BETWEEN includes both bounds, so a
                // range from the 1st to the 17th counts both of those days.
                using (MySqlCommand cmd = new MySqlCommand("Select S.BranchID as BranchID, B.BranchFullname as Branch , Sum(Total) as Total " +
                                                                      " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryTotal as S " +
                                                                      " INNER JOIN " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches as B on S.Branchid=B.Branchid " +
                                                                      " Where BusinessDate Between @STDT And @ENDDT " +
                                                                      " Group By S.BranchID Order by 1;", conn))
                {
                    // Convert.ToString returns an empty string for a missing session entry, so an
                    // unset bound is sent as "" rather than null.
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));

                    // The connection opens only after all parameters are bound, and the using
                    // block closes it even if the reader throws.
                    conn.Open();


                    // Rows are read one at a time in query order, so the list and the JSON keep
                    // the SQL sort.
                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            // A NULL sum cannot be converted, and Convert.ToInt32 throws, which
                            // fails the whole call rather than skipping the row.
                            objList.Add(new Dashcount
                            {

                                Branch = sdr["Branch"].ToString(),
                                TotalsalesAmt = Convert.ToInt32(sdr["Total"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            // ASP.NET page methods wrap a returned string in their own JSON reply, so the browser
            // receives this array as a string that it must parse again. An empty result gives the
            // text [].
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Same per-branch totals in BranchID order as Web_GetTotalSaleslist, with the range read
        /// from Session["STDT"] and Session["ENDDT"].
        /// </summary>
        [WebMethod]
        public static string Web_GetTotalSaleslist5(string Startdt)
        {
            EnsureDashboardAccess();
            List<Dashcount> objList = new List<Dashcount>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;



            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand("Select S.BranchID as BranchID, B.BranchFullname as Branch , Sum(Total) as Total " +
                                                                      " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryTotal as S " +
                                                                      " INNER JOIN " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches as B on S.Branchid=B.Branchid " +
                                                                      " Where BusinessDate Between @STDT And @ENDDT " +
                                                                      " Group By S.BranchID Order by 1;", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Dashcount
                            {

                                Branch = sdr["Branch"].ToString(),
                                TotalsalesAmt = Convert.ToInt32(sdr["Total"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }


        /// <summary>
        /// Maps a branch full name to its Branchid through a MYSQLCLOUD helper, after trimming the
        /// name and escaping it for the quoted literal. A null argument throws on ToString before
        /// any query runs. When no branch matches, the result is whatever ExecuteScalar returns for
        /// no row.
        /// </summary>
        [WebMethod]
        public static string GetBranchId(string BranchFullName)
        {
            EnsureDashboardAccess();
            CLS_DL.MYSQLCLOUD ObjMain = new CLS_DL.MYSQLCLOUD();
            string Branchid = "";
            Branchid = ObjMain.ExecuteScalar("Select Branchid from " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches where BranchFullName='" + MySqlHelper.EscapeString(BranchFullName.ToString().Trim()) + "';");
            return Branchid;
        }

        /// <summary>
        /// Sales amount per category for one branch over the session range, sorted by category
        /// name. A category with no rows in that branch and range is left out entirely rather than
        /// shown with 0.
        /// </summary>
        [WebMethod]
        public static string WebCategoryListByBranchid(string BranchID)
        {
            EnsureDashboardAccess();
            List<Category> objList = new List<Category>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                // Example: rows A 10.4, A 5.2 and B 3 in the chosen branch give A with Amount 16
                // and B with Amount 3, because the A sum of 15.6 is rounded to 16.
                using (MySqlCommand cmd = new MySqlCommand("Select CategoryName as CategoryName, Sum(Amount) as Amount " +
                                                                 " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem " +
                                                                 " Where BusinessDate Between @STDT And @ENDDT " +
                                                                 " And BranchID =@BranchID " +
                                                                 " Group By CategoryName " +
                                                                 " Order by 1; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@BranchID", BranchID);

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Category
                            {

                                CategoryName = sdr["CategoryName"].ToString(),
                                Amount = Convert.ToInt32(sdr["Amount"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Category amounts across every branch of the schema. It is the same query as
        /// WebCategoryListByBranchid without the BranchID filter, so each category's figures from
        /// all branches are added together.
        /// </summary>
        [WebMethod]
        public static string WebCategoryListAll()
        {
            EnsureDashboardAccess();
            List<Category> objList = new List<Category>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand("Select CategoryName as CategoryName, Sum(Amount) as Amount " +
                                                                 " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem " +
                                                                 " Where BusinessDate Between @STDT And @ENDDT " +

                                                                 " Group By CategoryName " +
                                                                 " Order by 1; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Category
                            {

                                CategoryName = sdr["CategoryName"].ToString(),
                                Amount = Convert.ToInt32(sdr["Amount"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }


        /// <summary>
        /// Quantity counterpart of WebCategoryListByBranchid: Sum(Qty) per category in one branch,
        /// returned as CategoryName and Qty and sorted by category name.
        /// </summary>
        [WebMethod]
        public static string WebCategoryListQuantitywiseByBranchid(string BranchID)
        {
            EnsureDashboardAccess();
            List<QuantityCategory> objList = new List<QuantityCategory>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand("Select CategoryName as CategoryName, Sum(Qty) as Qty  " +
                                                                " From  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem  " +
                                                                " Where BusinessDate Between @STDT And @ENDDT  " +
                                                                " And BranchID =@BranchID  " +
                                                                " Group By CategoryName  " +
                                                                "Order by 1;", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@BranchID", BranchID);

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new QuantityCategory
                            {

                                CategoryName = sdr["CategoryName"].ToString(),
                                Qty = Convert.ToInt32(sdr["Qty"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Per-category quantity across all branches. Each SQL fragment carries its own leading or
        /// trailing spaces, which keep the clauses apart when the strings are joined, so edits must
        /// keep that spacing.
        /// </summary>
        [WebMethod]
        public static string WebCategoryListQuantitywiseALL()
        {
            EnsureDashboardAccess();
            List<QuantityCategory> objList = new List<QuantityCategory>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand("Select CategoryName as CategoryName, Sum(Qty) as Qty  " +
                                                                " From  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem  " +
                                                                " Where BusinessDate Between @STDT And @ENDDT  " +

                                                                " Group By CategoryName  " +
                                                                "Order by 1;", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new QuantityCategory
                            {

                                CategoryName = sdr["CategoryName"].ToString(),
                                Qty = Convert.ToInt32(sdr["Qty"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }



        /// <summary>
        /// Sales amount per item Name for one branch, sorted by name and returned as InventoryName
        /// and Amount. Grouping is by Name only, so rows that share a Name are merged into one
        /// total whatever their Barcode.
        /// </summary>
        [WebMethod]
        public static string WebInventoryByAmountBranchid(string BranchID)
        {
            EnsureDashboardAccess();
            List<Inventory> objList = new List<Inventory>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand(" Select Name as InventoryName, Sum(Amount) as Amount " +
                                                                " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + " .SummaryItem " +
                                                                " Where BusinessDate Between @STDT And @ENDDT " +
                                                                " And BranchID = @BranchID " +
                                                                " Group By Name " +
                                                                " Order by 1; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@BranchID", BranchID);

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Inventory
                            {

                                InventoryName = sdr["InventoryName"].ToString(),
                                Amount = Convert.ToInt32(sdr["Amount"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Item amounts narrowed to one branch and one category. A null CategoryName is sent as an
        /// empty string, which matches only rows whose category is empty.
        /// </summary>
        [WebMethod]
        public static string WebInventoryByAmountBranchidAndCategory(string BranchID, string CategoryName)
        {
            EnsureDashboardAccess();
            List<Inventory> objList = new List<Inventory>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand(" Select Name as InventoryName, Sum(Amount) as Amount " +
                                                         " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + " .SummaryItem " +
                                                         " Where BusinessDate Between @STDT And @ENDDT " +
                                                         " And BranchID = @BranchID " +
                                                         " And Categoryname = @CategoryName " +
                                                         " Group By Name " +
                                                         " Order by 1; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@BranchID", BranchID);
                    cmd.Parameters.AddWithValue("@CategoryName", CategoryName ?? "");

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Inventory
                            {

                                InventoryName = sdr["InventoryName"].ToString(),
                                Amount = Convert.ToInt32(sdr["Amount"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Quantity version of the branch-and-category item breakdown, giving one QtyInventory per
        /// item Name, sorted by name.
        /// </summary>
        [WebMethod]
        public static string WebInventoryByQtyBranchidAndCategory(string BranchID, string CategoryName)
        {
            EnsureDashboardAccess();
            List<QtyInventory> objList = new List<QtyInventory>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand(" Select Name as InventoryName, Sum(Qty) as Qty " +
                                                         " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + " .SummaryItem " +
                                                         " Where BusinessDate Between @STDT And @ENDDT " +
                                                         " And BranchID = @BranchID " +
                                                         " And Categoryname = @CategoryName " +
                                                         " Group By Name " +
                                                         " Order by 1; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@BranchID", BranchID);
                    cmd.Parameters.AddWithValue("@CategoryName", CategoryName ?? "");

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new QtyInventory
                            {

                                InventoryName = sdr["InventoryName"].ToString(),
                                Qty = Convert.ToInt32(sdr["Qty"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Item amounts across all branches and categories in the range, one entry per distinct
        /// Name with no cap on how many entries are returned.
        /// </summary>
        [WebMethod]
        public static string WebInventoryByAmountALL()
        {
            EnsureDashboardAccess();
            List<Inventory> objList = new List<Inventory>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand(" Select Name as InventoryName, Sum(Amount) as Amount  " +
                                                                " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + " .SummaryItem " +
                                                                " Where BusinessDate Between @STDT And @ENDDT " +
                                                                " Group By Name " +
                                                                " Order by 1; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Inventory
                            {

                                InventoryName = sdr["InventoryName"].ToString(),
                                Amount = Convert.ToInt32(sdr["Amount"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Quantity per item Name for one branch, with no category filter. It is the counterpart of
        /// WebInventoryByQtyBranchidAndCategory.
        /// </summary>
        [WebMethod]
        public static string WebQtyInventoryWiseBranchid(string BranchID)
        {
            EnsureDashboardAccess();
            List<QtyInventory> objList = new List<QtyInventory>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand("  Select Name as InventoryName, Sum(Qty) as Qty  " +
                                                                " From  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem  " +
                                                                " Where BusinessDate Between @STDT And @ENDDT  " +
                                                                " And BranchID = @BranchID  " +
                                                                " Group By Name  " +
                                                                " Order by 1;", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@BranchID", BranchID);

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new QtyInventory
                            {

                                InventoryName = sdr["InventoryName"].ToString(),
                                Qty = Convert.ToInt32(sdr["Qty"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }






        /// <summary>
        /// Quantity per item Name over every branch. For example, 3 units of an item in one branch
        /// and 4 in another give a single entry with Qty 7.
        /// </summary>
        [WebMethod]
        public static string WebQtyInventoryALL()
        {
            EnsureDashboardAccess();
            List<QtyInventory> objList = new List<QtyInventory>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand("  Select Name as InventoryName, Sum(Qty) as Qty  " +
                                                                " From  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem  " +
                                                                " Where BusinessDate Between @STDT And @ENDDT  " +

                                                                " Group By Name  " +
                                                                " Order by 1;", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new QtyInventory
                            {

                                InventoryName = sdr["InventoryName"].ToString(),
                                Qty = Convert.ToInt32(sdr["Qty"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Item amounts within one category, totalled over all branches. It differs from
        /// WebInventoryByAmountBranchidAndCategory only in having no BranchID filter.
        /// </summary>
        [WebMethod]
        public static string WebInventoryItemsAndAmountByCategoryName(string CategoryName)
        {
            EnsureDashboardAccess();
            List<Inventory> objList = new List<Inventory>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand("  Select Name as InventoryName ,Sum(Amount) as Amount  " +
                                                            " From  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem  " +
                                                            " Where BusinessDate Between @STDT And @ENDDT  " +
                                                            " And CategoryName = @CategoryName  " +
                                                            " Group By Name  " +
                                                            " Order by 1; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@CategoryName", CategoryName ?? "");

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Inventory
                            {

                                InventoryName = sdr["InventoryName"].ToString(),
                                Amount = Convert.ToInt32(sdr["Amount"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Item Name totals by amount over the whole range, with no branch or category filter,
        /// giving the same figures as WebInventoryByAmountALL.
        /// </summary>
        [WebMethod]
        public static string WebInventoryItemsAndAmountALL()
        {
            EnsureDashboardAccess();
            List<Inventory> objList = new List<Inventory>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand("  Select  Name as InventoryName ,Sum(Amount) as Amount  " +
                                                             " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ". SummaryItem  " +
                                                                " Where BusinessDate Between @STDT And @ENDDT  " +

                                                                " Group By Name  " +
                                                                " Order by 1; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Inventory
                            {

                                InventoryName = sdr["InventoryName"].ToString(),
                                Amount = Convert.ToInt32(sdr["Amount"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Quantity per item Name within one category over all branches, returned as QtyInventory
        /// entries sorted by name.
        /// </summary>
        [WebMethod]
        public static string WebInventoryQtyWiseItemsAndAmountByCategoryName(string CategoryName)
        {
            EnsureDashboardAccess();
            List<QtyInventory> objList = new List<QtyInventory>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand(" Select Name as InventoryName ,Sum(Qty) as Qty   " +
                                                            " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ". SummaryItem   " +
                                                            " Where BusinessDate Between @STDT And @ENDDT   " +
                                                            " And CategoryName = @CategoryName " +
                                                            " Group By Name " +
                                                            " Order by 1;", conn))

                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@CategoryName", CategoryName ?? "");

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new QtyInventory
                            {

                                InventoryName = sdr["InventoryName"].ToString(),
                                Qty = Convert.ToInt32(sdr["Qty"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }


        /// <summary>
        /// Quantity per item within one category and one branch. MySql.Data binds parameters by
        /// name, so the order of the AddWithValue calls has no effect on the result.
        /// </summary>
        [WebMethod]
        public static string QTYWiseProductListByCategoryNameAndBranch(string BranchID, string CategoryName)
        {
            EnsureDashboardAccess();
            List<QtyInventory> objList = new List<QtyInventory>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand(" Select Name as InventoryName ,Sum(Qty) as Qty   " +
                                                         " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ". SummaryItem   " +
                                                         " Where BusinessDate Between @STDT And @ENDDT   " +
                                                         " And CategoryName = @CategoryName   AND BranchID =@BranchID    " +

                                                         " Group By Name " +
                                                         " Order by 1;", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@CategoryName", CategoryName ?? "");
                    cmd.Parameters.AddWithValue("@BranchID", BranchID);

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new QtyInventory
                            {

                                InventoryName = sdr["InventoryName"].ToString(),
                                Qty = Convert.ToInt32(sdr["Qty"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }


        /// <summary>
        /// Amount per branch for one item Name. Grouping by Name and Branchid with Name fixed
        /// leaves one row per branch, and Order by 1 sorts by the summed Amount, smallest first:
        /// branches with 40 and 25 come back as 25, then 40.
        /// </summary>
        [WebMethod]
        public static string Fourth_WebBranchAmountData(string Name)
        {
            EnsureDashboardAccess();
            List<Branch> objList = new List<Branch>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand(" Select Sum(S.Amount) as Amount ,B.BranchFullName as  Branch " +
                                                               " From  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem as S " +
                                                               " INNER JOIN  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches as B ON S.Branchid = B.Branchid " +
                                                               " Where S.BusinessDate Between @STDT And @ENDDT " +
                                                               " and  S.Name = @Name " +
                                                               " Group By S.Name, S.Branchid " +
                                                               " Order by 1;", conn))

                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    // A null Name is sent as an empty string, which matches only rows with an
                    // empty item name.
                    cmd.Parameters.AddWithValue("@Name", Name ?? "");

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Branch
                            {


                                BranchFullName = sdr["Branch"].ToString(),
                                Amount = Convert.ToInt32(sdr["Amount"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Quantity per branch for one item Name, sorted by the quantity sum in ascending order.
        /// Amount stays 0 in each Branch object.
        /// </summary>
        [WebMethod]
        public static string Fourth_WebBranchQtyData(string Name)
        {
            EnsureDashboardAccess();
            List<Branch> objList = new List<Branch>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand(" Select Sum(S.Qty) as Qty ,B.BranchFullName as  Branch " +
                                                               " From  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem as S " +
                                                               " INNER JOIN  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches as B ON S.Branchid = B.Branchid " +
                                                               " Where S.BusinessDate Between @STDT And @ENDDT " +
                                                               " and  S.Name = @Name " +
                                                               " Group By S.Name, S.Branchid " +
                                                               " Order by 1;", conn))

                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@Name", Name ?? "");

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Branch
                            {

                                BranchFullName = sdr["Branch"].ToString(),
                                Qty = Convert.ToInt32(sdr["Qty"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }


        /// <summary>
        /// Per-branch quantity for one item, like Fourth_WebBranchQtyData, but grouped by branch
        /// alone and sorted by branch full name, because Order by 1 now refers to the Branch
        /// column.
        /// </summary>
        [WebMethod]
        public static string BranchDat_Pie(string Name)
        {
            EnsureDashboardAccess();
            List<Branch> objList = new List<Branch>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand(" Select B.Branchfullname as Branch, Sum(Qty) as Qty,B.Branchid  " +
                                                            " From  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem as S  " +
                                                            " INNER JOIN  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches as B ON S.Branchid = B.Branchid  " +
                                                            " Where S.BusinessDate Between @STDT And @ENDDT " +
                                                            " And Name =@Name " +
                                                            " Group By B.Branchid " +
                                                            " Order by 1;", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@Name", Name ?? "");

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Branch
                            {

                                BranchFullName = sdr["Branch"].ToString(),
                                Qty = Convert.ToInt32(sdr["Qty"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Stores a new range in two browser cookies, STDT and ENDDT, each holding its value under
        /// a subkey of the same name, which is how Page_Load reads them. The cookies carry no
        /// expiry, so they last for the browser session. The session bounds are not touched here,
        /// so the page methods keep the old range until a page request runs Page_Load and copies
        /// the cookies in.
        /// </summary>
        [WebMethod]
        public static string GetDatesvalues(string startdate, string Enddate)
        {
            datevalues DT = new datevalues();
            DT.StartDt = startdate;
            DT.EndDt = Enddate;


            // Create an HttpCookie and set its value
            HttpCookie cookie = new HttpCookie("STDT");
            // The value is stored exactly as given, so callers must send yyyy-MM-dd text to match
            // the default range that Page_Load produces.
            cookie["STDT"] = DT.StartDt;

            // Add the cookie to the response
            System.Web.HttpContext.Current.Response.Cookies.Add(cookie);

            HttpCookie cookie1 = new HttpCookie("ENDDT");
            cookie1["ENDDT"] = DT.EndDt;

            // Add the cookie to the response
            System.Web.HttpContext.Current.Response.Cookies.Add(cookie1);



            return DT.ToString();
        }

        /// <summary>
        /// Resets to the default range. Button handlers run after Page_Load, which has already
        /// copied any cookies in, so this overrides those values for the rest of the request and
        /// then expires the cookies in the browser.
        /// </summary>
        protected void btnReset_Click(object sender, EventArgs e)
        {
            // Clear the cookies
            if (Request.Cookies["STDT"] != null)
            {
                // Response.Cookies["STDT"] adds a fresh cookie to the response if none is there
                // yet, and an expiry one day in the past tells the browser to delete it.
                Response.Cookies["STDT"].Expires = DateTime.Now.AddDays(-1);
            }

            if (Request.Cookies["ENDDT"] != null)
            {
                Response.Cookies["ENDDT"].Expires = DateTime.Now.AddDays(-1);
            }


            DateTime date = DateTime.Today;
            DateTime mStart = new DateTime(date.Year, date.Month, 1);
            DateTime LastMonthBoundaryDate = mStart.AddMonths(0);


            // Same default as on a first load: the first of the month through today.
            txtStartDt.Text = (LastMonthBoundaryDate).ToString("yyyy-MM-dd");
            txtEndDt.Text = Curr_DateOnly;
            Session["STDT"] = txtStartDt.Text;
            Session["ENDDT"] = txtEndDt.Text;





            // Redirecting to the same URL with endResponse set to true ends this postback, and the
            // browser then loads the page again with a GET request.
            this.Page.Response.Redirect(this.Page.Request.Url.ToString(), true);

        }



        /// <summary>
        /// Detail rows, not sums, for one category across all branches. Each SummaryItem row
        /// becomes an InventorylIST entry with branch name, barcode, name, description, category,
        /// amount, quantity and date, sorted by item name and then by date.
        /// </summary>
        [WebMethod]
        public static string WebGrid1(string CategoryName)
        {
            EnsureDashboardAccess();
            List<InventorylIST> objList = new List<InventorylIST>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand("Select B.BranchFullName as Branch ,S.Barcode as Barcode ,S.Name as Name ,S.InventoryDesc as InventoryDesc,S.CategoryName as CategoryName,S.Amount as Amount,S.Qty as Qty , " +
                " DATE_FORMAT(S.Businessdate,'%Y-%m-%d') as  Businessdate   " +
                                                        " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem as S " +
                                                        " INNER JOIN  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches as B on S.Branchid = B.Branchid " +
                                                        " Where BusinessDate Between @STDT And @ENDDT " +
                                                        " And CategoryName = @CategoryName " +
                                                        " Order by Name,Businessdate;", conn))

                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@CategoryName", CategoryName ?? "");

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            // Amount is rounded to two places by formatting it as text in the
                            // current culture and parsing it back, so 7.456 becomes 7.46. A NULL
                            // Amount or Qty makes these conversions throw.
                            objList.Add(new InventorylIST
                            {


                                Branch = sdr["Branch"].ToString(),
                                BusinessDate = sdr["Businessdate"].ToString(),
                                Barcode = sdr["Barcode"].ToString(),
                                Name = sdr["Name"].ToString(),
                                InventoryDesc = sdr["InventoryDesc"].ToString(),
                                CategoryName = sdr["CategoryName"].ToString(),
                                Amount = Convert.ToDecimal(string.Format("{0:0.00}", sdr["Amount"])),
                                Qty = Convert.ToInt32(sdr["Qty"])




                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }


        /// <summary>
        /// Same detail rows as WebGrid1, narrowed to one branch. The S. prefix on BranchID is
        /// required because the joined Branches table also has a Branchid column, which would make
        /// the bare name ambiguous.
        /// </summary>
        [WebMethod]
        public static string WebGridwithBranchid(string CategoryName, string BranchID)
        {
            EnsureDashboardAccess();
            List<InventorylIST> objList = new List<InventorylIST>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand("Select B.BranchFullName as Branch ,S.Barcode as Barcode ,S.Name as Name ,S.InventoryDesc as InventoryDesc,S.CategoryName as CategoryName,S.Amount as Amount,S.Qty as Qty ,"+
                " DATE_FORMAT(S.Businessdate,'%Y-%m-%d') as  Businessdate   "+
                                                        " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem as S " +
                                                        " INNER JOIN  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches as B on S.Branchid = B.Branchid " +
                                                        " Where BusinessDate Between @STDT And @ENDDT " +
                                                        " And CategoryName = @CategoryName " +
                                                        " And S.BranchID = @BranchID " +
                                                        " Order by Name,Businessdate;", conn))

                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@CategoryName", CategoryName ?? "");
                    cmd.Parameters.AddWithValue("@BranchID", BranchID);

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new InventorylIST
                            {


                                Branch = sdr["Branch"].ToString(),
                                BusinessDate = sdr["Businessdate"].ToString(),
                                Barcode = sdr["Barcode"].ToString(),
                                Name = sdr["Name"].ToString(),
                                InventoryDesc = sdr["InventoryDesc"].ToString(),
                                CategoryName = sdr["CategoryName"].ToString(),
                                Amount = Convert.ToDecimal(string.Format("{0:0.00}", sdr["Amount"])),
                                Qty = Convert.ToInt32(sdr["Qty"])




                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Returns XML instead of JSON, since DataSet.GetXml renders the result table as elements
        /// named by the column aliases. The query groups by Name, giving one row per item with
        /// summed Amount and Qty, and Order by 1 sorts by branch name. The bounds and category are
        /// embedded as quoted literals escaped with MySqlHelper.EscapeString, since GetData_DS
        /// takes only the query text.
        /// </summary>
        [WebMethod]
        public static string WebGrid11(string CategoryName)
        {
            EnsureDashboardAccess();

            DataSet ds = new DataSet();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;



            string Query = "Select B.BranchFullName as Branch ,S.Barcode as Barcode ,S.Name as Name ,S.InventoryDesc as InventoryDesc,S.CategoryName as  CategoryName,Sum(S.Amount) as Amount,Sum(S.Qty) as Qty, "+
            " DATE_FORMAT(S.Businessdate,'%Y-%m-%d') as  Businessdate  " +
                                                    " From "  + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem  as S " +
                                                    " INNER JOIN " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches as B on S.Branchid = B.Branchid " +
                                                    " Where BusinessDate Between '" + MySqlHelper.EscapeString(Convert.ToString(HttpContext.Current.Session["STDT"])) + "' And '" + MySqlHelper.EscapeString(Convert.ToString(HttpContext.Current.Session["ENDDT"])) + "' " +
                                                    " And CategoryName = '" + MySqlHelper.EscapeString(CategoryName ?? "") + "' " +
                                                    " Group By Name " +
                                                    " Order by 1;";


            CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
            ds = ObjMain.GetData_DS(Query);
            return ds.GetXml();

        }

        /// <summary>
        /// Every detail row for one item Name in one branch, oldest date first, as InventorylIST
        /// entries. Rows are not summed, so an item sold on three days yields three entries.
        /// </summary>
        [WebMethod]
        public static string WebGridByBranchAndProducts(string BranchID, string Name)
        {
            EnsureDashboardAccess();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
            List<InventorylIST> objList = new List<InventorylIST>();
            string json = String.Empty;

            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand("Select B.Branchfullname as Branch, S.Barcode as Barcode ,S.Name as Name ,S.InventoryDesc as InventoryDesc,S.CategoryName as CategoryName,S.Amount as Amount,S.Qty as Qty, " +
                    " DATE_FORMAT(S.Businessdate,'%Y-%m-%d') as  Businessdate  " +
                                                        " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem as S  " +
                                                        " inner join " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches as B on B.Branchid = S.Branchid  " +
                                                        " Where BusinessDate Between @STDT And @ENDDT " +

                                                        " And S.Name = @Name " +
                                                        " And S.BranchID = @BranchID " +
                                                        " order by Businessdate ; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@Name", Name ?? "");
                    cmd.Parameters.AddWithValue("@BranchID", BranchID);
                    conn.Open();
                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new InventorylIST
                            {

                                Branch = sdr["Branch"].ToString(),
                                BusinessDate = sdr["Businessdate"].ToString(),
                                Barcode = sdr["Barcode"].ToString(),
                                Name = sdr["Name"].ToString(),
                                InventoryDesc = sdr["InventoryDesc"].ToString(),
                                CategoryName = sdr["CategoryName"].ToString(),
                                Amount = Convert.ToDecimal(string.Format("{0:0.00}", sdr["Amount"])),
                                Qty = Convert.ToInt32(sdr["Qty"])


                            });
                        }
                    }
                    conn.Close();
                }
            }
            json = JsonConvert.SerializeObject(objList);
            return json;
        }

        /// <summary>
        /// Detail rows for one item Name across all branches, sorted by branch full name and then
        /// by date. Each branch's sales of the item therefore appear together, in date order.
        /// </summary>
        [WebMethod]
        public static string WebGridByProductsAlone(string Name)
        {
            EnsureDashboardAccess();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
            List<InventorylIST> objList = new List<InventorylIST>();
            string json = String.Empty;

            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand("Select B.Branchfullname as Branch, S.Barcode as Barcode ,S.Name as Name ,S.InventoryDesc as InventoryDesc,S.CategoryName as CategoryName,S.Amount as Amount,S.Qty as Qty," +
                " DATE_FORMAT(S.Businessdate,'%Y-%m-%d') as  Businessdate  " +
                                                        " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem as S  " +
                                                        " inner join " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches as B on B.Branchid = S.Branchid  " +
                                                        " Where BusinessDate Between @STDT And @ENDDT " +

                                                        " And S.Name = @Name " +

                                                        " Order by 1,Businessdate; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@Name", Name ?? "");
                    conn.Open();
                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new InventorylIST
                            {

                                Branch = sdr["Branch"].ToString(),
                                BusinessDate = sdr["Businessdate"].ToString(),
                                Barcode = sdr["Barcode"].ToString(),
                                Name = sdr["Name"].ToString(),
                                InventoryDesc = sdr["InventoryDesc"].ToString(),
                                CategoryName = sdr["CategoryName"].ToString(),
                                Amount = Convert.ToDecimal(string.Format("{0:0.00}", sdr["Amount"])),
                                Qty = Convert.ToInt32(sdr["Qty"])


                            });
                        }
                    }
                    conn.Close();
                }
            }
            json = JsonConvert.SerializeObject(objList);
            return json;
        }






        /// <summary>
        /// Best-selling category by quantity in the range: category sums are sorted in descending
        /// order and cut to the first row, so the JSON array holds at most one entry. With sums 5,
        /// 9 and 9, one of the two 9s is returned, since the order between equal sums is not fixed.
        /// No sales in the range gives [].
        /// </summary>
        [WebMethod]
        public static string WebGetTopCategory()
        {
            EnsureDashboardAccess();
            List<QuantityCategory> objList = new List<QuantityCategory>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand(" Select CategoryName as CategoryName, Sum(Qty) as Qty  " +
                                                                " From  " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem  " +
                                                                " Where BusinessDate Between @STDT And @ENDDT  Group By CategoryName  Order by Qty desc limit 1; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new QuantityCategory
                            {

                                CategoryName = sdr["CategoryName"].ToString(),
                                Qty = Convert.ToInt32(sdr["Qty"])


                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }


        /// <summary>
        /// Per-branch amount for one category. With the category fixed, grouping by categoryName
        /// and Branchid leaves one row per branch, sorted by branch full name.
        /// </summary>
        [WebMethod]
        public static string BranchwiseAmount(string CategoryName)
        {
            EnsureDashboardAccess();
            List<Branch> objList = new List<Branch>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand(" Select   B.Branchfullname as Branch,Sum(S.Amount) as Amount,S.Branchid  " +
                                                                " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem AS S  " +
                                                                " inner join " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches as B ON S.Branchid = B.Branchid  " +
                                                                " Where S.BusinessDate Between @STDT And @ENDDT " +
                                                                " And S.CategoryName = @CategoryName " +
                                                                " Group By categoryName, Branchid " +
                                                                " Order by 1; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@CategoryName", CategoryName ?? "");

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Branch
                            {

                                BranchFullName = sdr["Branch"].ToString(),
                                Amount = Convert.ToInt32(sdr["Amount"])




                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }

        /// <summary>
        /// Quantity twin of BranchwiseAmount: it fills Qty and leaves Amount at 0 in each Branch
        /// object.
        /// </summary>
        [WebMethod]
        public static string BranchwiseQty(string CategoryName)
        {
            EnsureDashboardAccess();
            List<Branch> objList = new List<Branch>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand(" Select   B.Branchfullname as Branch,Sum(S.Qty) as Qty,S.Branchid  " +
                                                                " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryItem AS S " +
                                                                " inner join " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches as B ON S.Branchid = B.Branchid  " +
                                                                " Where S.BusinessDate Between @STDT And @ENDDT " +
                                                                " And S.CategoryName = @CategoryName " +
                                                                " Group By categoryName, Branchid " +
                                                                " Order by 1; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));
                    cmd.Parameters.AddWithValue("@CategoryName", CategoryName ?? "");

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Branch
                            {

                                BranchFullName = sdr["Branch"].ToString(),
                                Qty = Convert.ToInt32(sdr["Qty"])




                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }


        /// <summary>
        /// Same per-branch SummaryTotal sums as Web_GetTotalSaleslist, but shaped as Branch objects
        /// and sorted by branch full name instead of BranchID. The two methods can therefore list
        /// the same branches in different orders.
        /// </summary>
        [WebMethod]
        public static string AllBranchWiseGrandTotalAmount()
        {
            EnsureDashboardAccess();
            List<Branch> objList = new List<Branch>();
            string connectionString = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;





            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand(" Select  B.Branchfullname as Branch,Sum(Total) as Amount,S.Branchid  " +
                                                               " From " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".SummaryTotal AS S  " +
                                                               " inner join " + HttpContext.Current.Session["Branch_HQ"].ToString() + ".Branches as B ON S.Branchid = B.Branchid " +
                                                               " Where S.BusinessDate Between @STDT And @ENDDT " +
                                                               " Group By S.Branchid " +
                                                               " Order by 1; ", conn))
                {
                    cmd.Parameters.AddWithValue("@STDT", Convert.ToString(HttpContext.Current.Session["STDT"]));
                    cmd.Parameters.AddWithValue("@ENDDT", Convert.ToString(HttpContext.Current.Session["ENDDT"]));

                    conn.Open();


                    using (MySqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            objList.Add(new Branch
                            {

                                BranchFullName = sdr["Branch"].ToString(),
                                Amount = Convert.ToInt32(sdr["Amount"])



                            });
                        }
                    }
                    conn.Close();
                }
            }
            string json = JsonConvert.SerializeObject(objList);

            return json;
        }
        #endregion
    }








}
