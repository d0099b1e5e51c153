/*
 * Builds an hour-by-hour sales report for one branch database over a date range: a FusionCharts
 * column chart, a Google Charts column chart, and a grid with per-hour subtotals and a grand
 * total, plus an Excel download of that grid. Page_Load sorts the user by session flags. Users who
 * may switch branches get a branch list and ActiveCall, which restores the branch stored in
 * portaldb.usermaster; other users see their session branch directly. Each report run calls
 * ConfigureColors, then CreateBarGraph, which calls Time_Group to leave a 24-row table in
 * Session["DtResultSet"], then BindGrid and, in most paths, BindChart, which reads that session
 * table. Choosing a branch saves it back to usermaster and reloads the page, and page rights and
 * the licence flag are copied into session and checked in the load and branch-change paths.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Drawing;
using System.IO;
using MySql.Data.MySqlClient;
using CLS_BL;
using System.Security.Cryptography;
using Google.Authenticator;
using InfoSoftGlobal;
using System.Text;


namespace MILALIX
{
    public partial class HourlySale : System.Web.UI.Page
    {
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        /// <summary>
        /// S receives the result of the ExecuteNonQuery in UPDATEBRANCH.
        /// </summary>
        int K = 0, L = 0, S = 0; string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// These strings are taken from the clock when the page object is created, and a new page
        /// object serves each request, so they reflect the moment the request started;
        /// Curr_DateOnly in yyyy-MM-dd form is the default range on first load.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        string YearAlone = System.DateTime.Now.Year.ToString();// the year no alone(eg:2014)
        string Monthid = System.DateTime.Now.Month.ToString();// the monthid
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        CLS_DL.MYSQLCLOUD ObjMainCloud = new CLS_DL.MYSQLCLOUD();
        string ActiveCallvalue = string.Empty;
        private DateTime MonthstartDt;
        /// <summary>
        /// DT is shared scratch space: page-rights rows, the branch list and CreateBarGraph's query
        /// result are all put here in turn, so each reader must use it before the next assignment
        /// replaces it.
        /// </summary>
        private DataTable DT = new DataTable();
        private DataTable Dt2 = new DataTable();
        private DataTable DtLicense = new DataTable();
        private DataTable Dtt = new DataTable();
        private DataTable DtLinechart = new DataTable();
        private DataTable ReadResult = new DataTable();
        /// <summary>
        /// One label/amount pair per hour of the day, 0 to 23, filled by Time_Group; each starts
        /// null, which is how Time_Group tells an hour with no matching row from one with a row.
        /// </summary>
        string X, Y, Tm0, Amt0, Tm1, Amt1, Tm2, Amt2, Tm3, Amt3, Tm4, Amt4, Tm5, Amt5, Tm6, Amt6, Tm7, Amt7, Tm8, Amt8, Tm9, Amt9, Tm10, Amt10,
            Tm11, Amt11, Tm12, Amt12, Tm13, Amt13, Tm14, Amt14, Tm15, Amt15, Tm16, Amt16, Tm17, Amt17, Tm18, Amt18, Tm19, Amt19, Tm20, Amt20, Tm21, Amt21,
            Tm22, Amt22, Tm23, Amt23, RTimeGroupValue, RAmount;
        /// <summary>
        /// Collects the chart script in BindChart; it is appended to and never cleared, so it holds
        /// one script per BindChart call on this request.
        /// </summary>
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        string UserId = string.Empty, UserName = string.Empty, PortalTypeId = string.Empty, cd_Id = string.Empty; string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty, IsMultiBranch = string.Empty, IsSuperAdmin = string.Empty, Cd_BranchName = string.Empty;
        string Rcd_id = string.Empty, RPortalid = string.Empty; string PID = string.Empty, Page_Acess = string.Empty, Read_Acess = string.Empty, Write_Acess = string.Empty, Isdowld_Acess = string.Empty;
        string Branchidval = string.Empty, Useridvalue = string.Empty, QueryCurr_Select = string.Empty;
        string BranchFullName = string.Empty, Curr_BranchFullName = string.Empty, Cmb_BranchName = string.Empty; string ISHQ = string.Empty;

        /// <summary>
        /// Rebuilt by Time_Group as a 24-row Tm/Amount table and also placed in
        /// Session["DtResultSet"], where CreateBarGraph and BindChart read it.
        /// </summary>
        DataTable dt = new DataTable("Chart");
        string GraphWidth = "850";
        string GraphHeight = "390";
        /// <summary>
        /// Bar colours by position: CreateBarGraph gives the bar at index i the value color[i];
        /// ConfigureColors fills indexes 0 to 22 of the 25 slots.
        /// </summary>
        string[] color = new string[25];

        /// <summary>
        /// Licence flags; of these, only L_HourlySales is read back from the licence table, from
        /// its HOURLYSALE column, and copied to Session["L_HourlySales"].
        /// </summary>
        string L_MaxUserCnt = string.Empty, L_RetailDashboard = string.Empty, L_SummarySales = string.Empty, L_ItemSales = string.Empty, L_TaxAnalysis = string.Empty, L_TopSale = string.Empty, L_MothlySales = string.Empty, L_HourlySales = string.Empty;
        string L_GroupSale = string.Empty;

        string HQ = String.Empty;
        string Cm_id = String.Empty;

        // Escapes a value for use inside a quoted SQL string literal
        private static string SqlText(string value)
        {
            // MySqlHelper.EscapeString escapes quotes and other special characters, so the result
            // is only usable between single quotes in SQL text; a null value becomes an empty
            // string.
            return MySqlHelper.EscapeString(value ?? string.Empty);
        }

        // Quotes a database name for use as an SQL identifier
        private static string SqlName(string value)
        {
            // Wraps the name in backticks and doubles any backtick inside it, so ab`c becomes
            // `ab``c`; the branch alias goes through here as the database name in every report
            // query.
            return "`" + (value ?? string.Empty).Replace("`", "``") + "`";
        }

        /// <summary>
        /// Runs on every request, postbacks included, and picks one of four paths from the session
        /// flags IsSuperAdmin, IsMultiBranch and PortalTypeId; the three paths that show the branch
        /// list work only on the first load, while the single-branch path rebuilds the report on
        /// every request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id 7 selects this page's row in the page-rights lookups and matches the _7
            // suffix of the Isdowld_Acess_7 session key that the Excel export checks.
            PID = "7"; //to get Page rights based on the  pageid 
            if (!IsPostBack)
            {
                // Set only on first load, so dates the user has entered are not overwritten on
                // postbacks.
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect with one argument ends the response, so nothing below runs for a
            // request without a logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // IF SUPERADMIN IS TRUE AND PORTALTYPE IS BLANK AND MULTISTORE IS TRUE
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Convert.ToBoolean of a missing session value gives false, so an absent flag
                // counts as not set; this path needs both flags true and an empty PortalTypeId.
                if (!IsPostBack)
                {
                    // The branch list must be filled before ActiveCall, which selects the stored
                    // branch in it by its full text.
                    LoadBranchName4SuperAdmin();
                    //Check with usermaster table
                    string qg = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
                    // Reads the branch alias last stored for this user by UPDATEBRANCH; ActiveCall
                    // reads the same value again itself.
                    ActiveCallvalue = ObjMain.ExecuteScalar(qg);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            // IF SUPERADMIN IS TRUE AND PORTALTYPE IS BLANK AND MULTISTORE IS FALSE
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    // Blocks the request thread for two seconds before the list is loaded.
                    System.Threading.Thread.Sleep(2000);
                    LoadBranchName4SuperAdmin();
                    //Check with usermaster table 
                    string qg = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(qg);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall(); //Page Load Result Function
                    }
                }
            }
            // IF MULTISTORE IS TRUE AND PORTALTYPE IS BLANK 
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    System.Threading.Thread.Sleep(2000);
                    // Unlike the two super-admin paths, the list comes from
                    // GetBranchOnLoginValues8 rather than GetBranchOnSuperAdmin8.
                    LoadBranchName();
                    //Check with usermaster table  
                    string qg = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(qg);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall(); //Page Load Result Function
                    }
                }
            }
            // User is Not SuperAdmin+PortalTypeId is Not Null+MultiBranch is False
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                // HtmlEncode leaves yyyy-MM-dd text unchanged, so dates in the default form reach
                // the queries as entered; they are bound as @D1 and @D2 parameters, and BETWEEN
                // includes both end days.
                string D1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.ToString());
                string D2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.ToString());

                // A single-branch user gets no branch list; btnGetReports_Click, CreateBarGraph
                // and the export test cmbBranches.Visible to decide whether Session["Branch_HQ"]
                // is the database name.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                btnGetReports.Visible = true;
                // Gets a company id from the session Cd_Id, then an HQ value for it, and uses that
                // with the session branch to get the full name shown in the greeting label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "&nbsp;&nbsp;" + Curr_BranchFullName + "&nbsp; !";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                //IF USER HAS ACCESS RIGHTS THEN PAGE LOADS CONTINUE OTHERWISE NAVIGATES TO DENIED PAGE
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                // With no rights row nothing is copied to session and no report is built, but the
                // check below still reads Session["Page_Acess"] as set earlier in the session.
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();

                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess_7"] = Isdowld_Acess;

                    // Colours must be set before CreateBarGraph reads them; the graph and the grid
                    // both use the session branch as the database name.
                    ConfigureColors();
                    CreateBarGraph(Session["Branch_HQ"].ToString(), D1.Trim(), D2.Trim());
                    lblMsgTotalSelection.Text = " Search Result - from &nbsp;&nbsp; " + D1.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2.Trim();
                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
                    Label1.Text = " Search Result - from&nbsp;&nbsp;" + D1.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2.Trim();
                    idHourly.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
                    BindGrid(Session["Branch_HQ"].ToString(), D1.Trim(), D2.Trim());
                    System.Threading.Thread.Sleep(2000);//2secs

                }
                // An N in either the licence flag or page access sends the user to
                // DeniedPage.aspx, after any report built above on this request.
                if (Session["L_HourlySales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    //Page Redirect
                    Response.Redirect("DeniedPage.aspx");
                }
            }

            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

        }

        #region "change branch"

        /// <summary>
        /// Persists the chosen branch alias in portaldb.usermaster.ActiveValue so Page_Load and
        /// ActiveCall can restore it on later requests, including the reload that follows a branch
        /// change.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as-cast yields null for a missing or non-string UserId, and either case goes to
            // the login page instead of updating.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                // Both values pass through SqlText, so quotes in the alias are escaped inside the
                // literal.
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + SqlText(ActiveCallvalue) + "' where Userid='" + SqlText(Useridvalue) + "'";
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        #endregion
        /// <summary>
        /// Restores the user's stored branch, resolves its rights and licence, and then either
        /// redirects to the denied page or draws the bar chart, grid and script chart for it; it
        /// expects the branch list to be loaded already.
        /// </summary>
        public void ActiveCall()
        {
            // The dates are read from the text boxes, which on first load hold today's date.
            string D1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.ToString());
            string D2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.ToString());

            string qh = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
            ActiveCallvalue = ObjMain.ExecuteScalar(qh);

            // No stored branch yet: GetFirstBranch7 supplies one from the HQ and user id.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            }


            //To check Current Branchis HQ or Not:
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + SqlName(ActiveCallvalue) + ".branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
            // A non-empty result means the stored alias names a database whose branches table
            // lists that same name as branchID 1; that branch is replaced by the first branch from
            // GetFirstBranch7, and the replacement is written back with UPDATEBRANCH.
            if (ISHQ != "")
            {

                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            // From here the alias drives the full-name lookup and, through GetBranchRealValue,
            // Cmb_BranchName, which is the database name used by the chart and grid.
            cd_BranchAlias = ActiveCallvalue;

            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when no item has that exact text, so the full name must
            // match an entry bound by LoadBranchName or LoadBranchName4SuperAdmin; this selection
            // is also what SelectedItem.Value reads below.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            // The alias is passed as both arguments; an empty id falls back to the rights of the
            // branch held in Session["Fistbranch"].
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            //IF USER HAS ACCESS RIGHTS THEN PAGE LOADS CONTINUE OTHERWISE NAVIGATES TO DENIED PAGE
            if (Branchidval != "")
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                //IF DIFF BRANCH THAN HQ WILL TAKE HQ SETTINGS
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }
            // Only the first rights row is used; with none, the session keeps whatever rights it
            // already had.
            if (DT.Rows.Count > 0)
            {
                Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();

                Session["Page_Acess"] = Page_Acess;
                Session["Read_Acess"] = Read_Acess;
                Session["Write_Acess"] = Write_Acess;
                Session["Isdowld_Acess_7"] = Isdowld_Acess;
            }
            // Chains three lookups: the company-details id for the selected branch id and alias,
            // the portal type of that id's invoice, then the licence row for that portal type.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + SqlText(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + SqlText(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + SqlText(Rcd_id) + "';");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

            // Without a licence row the session flag is left as it was, so the check below uses an
            // earlier value.
            if (DtLicense.Rows.Count > 0)
            {
                L_HourlySales = DtLicense.Rows[0]["HOURLYSALE"].ToString();
                Session["L_HourlySales"] = L_HourlySales;
            }

            // Denied users are redirected before any report query runs on this path.
            if (Session["L_HourlySales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                //Page Redirect
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // Order matters: colours before CreateBarGraph, and CreateBarGraph, which stores
                // the hourly table in session through Time_Group, before BindChart, which reads
                // it.
                ConfigureColors();
                CreateBarGraph(Cmb_BranchName, D1.Trim(), D2.Trim());
                lblMsgTotalSelection.Text = " Search Result - from &nbsp;&nbsp; " + D1.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2.Trim();
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px");
                Label1.Text = " Search Result - from&nbsp;&nbsp;" + D1.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2.Trim();
                idHourly.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
                BindGrid(Cmb_BranchName, D1.Trim(), D2.Trim());
                BindChart();
                System.Threading.Thread.Sleep(2000);//2secs

            }
        }

        /// <summary>
        /// Handles a branch choice. Index 0 reloads the page; otherwise the rights and licence for
        /// the chosen branch are checked, the report is built, the alias is saved with
        /// UPDATEBRANCH, and the page redirects to itself so the next GET restores the branch
        /// through ActiveCall.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            string D1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.ToString());
            string D2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.ToString());

            // Pauses the request for one second before any work.
            System.Threading.Thread.Sleep(1000);

            // Index 0 is the Select Branch placeholder that the Load methods insert after binding.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("HourlySale.aspx");
            }
            else
            {
                //IF USER HAS ACCESS RIGHTS THEN PAGE LOADS CONTINUE OTHERWISE NAVIGATES TO DENIED PAGE
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, cmbBranches.SelectedItem.Value);
                // Rights here are keyed by the selected item's value, the Branchid bound into the
                // list.
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();

                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess_7"] = Isdowld_Acess;
                }
                //To check Current Branchis HQ or Not:
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
                // The lookup runs against the branches table without a database prefix, using
                // ActiveCallvalue as it stands on this request; a match switches to
                // GetFirstBranch's result and saves it, and the licence lookup below is skipped.
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    //To Update Branch:
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    // The selected item's text is the full branch name; GetBranchRealValue turns
                    // it into the alias used as the database name and in the company-details
                    // lookup.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + SqlText(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + SqlText(Cmb_BranchName) + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + SqlText(Rcd_id) + "';");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }

                // DtLicense stays empty, or keeps rows from earlier on this request, when the
                // lookup above was skipped.
                if (DtLicense.Rows.Count > 0)
                {
                    L_HourlySales = DtLicense.Rows[0]["HOURLYSALE"].ToString();
                    Session["L_HourlySales"] = L_HourlySales;
                }
                if (Session["L_HourlySales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    //Page Redirect
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    lblMsgTotalSelection.Text = " Search Result - from &nbsp;&nbsp; " + D1.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2.Trim();
                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px");
                    Label1.Text = " Search Result - from&nbsp;&nbsp;" + D1.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2.Trim();
                    idHourly.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

                    Cd_BranchName = cmbBranches.SelectedItem.Text;

                    ConfigureColors();

                    CreateBarGraph(Cmb_BranchName, D1.Trim(), D2.Trim());
                    BindChart();

                    if (GridView1.Rows.Count > 0)
                    {
                        // BindGrid receives the HTML-encoded alias, which equals the plain alias
                        // when it has no characters HtmlEncode rewrites; the chart calls above get
                        // it unencoded.
                        BindGrid(Microsoft.Security.Application.Encoder.HtmlEncode(Cmb_BranchName), D1.Trim(), D2.Trim());

                    }
                    else
                    {
                        BindGrid(Microsoft.Security.Application.Encoder.HtmlEncode(Cmb_BranchName), D1.Trim(), D2.Trim());
                    }
                }
            }
            //Resets Page    
            UPDATEBRANCH(Microsoft.Security.Application.Encoder.HtmlEncode(Cmb_BranchName));
            // UPDATEBRANCH above saves the encoded alias, and redirecting to the same URL with
            // endResponse true ends this postback; the reload runs Page_Load's first-load path,
            // which reads the saved value back. A denied user has already been redirected before
            // this point.
            this.Page.Response.Redirect(this.Page.Request.Url.ToString(), true);
        }

        /// <summary>
        /// Rebuilds the report for the current dates: when the branch list is hidden the session
        /// branch is the database, otherwise the selected item's full name is turned into its
        /// alias.
        /// </summary>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            #region SearchResults
            string D1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.ToString());
            string D2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.ToString());

            System.Threading.Thread.Sleep(1000);
            if (cmbBranches.Visible == false)
            {
                lblMsgTotalSelection.Text = " Search Result - from &nbsp;&nbsp; " + D1.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2.Trim();
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
                Label1.Text = " Search Result - from&nbsp;&nbsp;" + D1.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2.Trim();
                idHourly.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

                ConfigureColors();
                CreateBarGraph(Session["Branch_HQ"].ToString(), D1.Trim(), D2.Trim());
                BindGrid(Session["Branch_HQ"].ToString(), D1.Trim(), D2.Trim());
                BindChart();

            }
            else if (cmbBranches.Visible == true)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                lblMsgTotalSelection.Text = " Search Result - from &nbsp;&nbsp; " + D1.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2.Trim();
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
                Label1.Text = " Search Result - from&nbsp;&nbsp;" + D1.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2.Trim();
                idHourly.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

                ConfigureColors();
                CreateBarGraph(cd_BranchAlias, D1.Trim(), D2.Trim());
                BindGrid(cd_BranchAlias, D1.Trim(), D2.Trim());
                BindChart();
            }
            #endregion

        }

        //Configure different column colors
        private void ConfigureColors()
        {
            // Fixed hex colour codes, one per bar position from 0 to 22, written without a leading
            // hash; CreateBarGraph places them in the chart XML's color attribute.
            color[0] = "991396";
            color[1] = "1A2442";
            color[2] = "1A4237";
            color[3] = "FF8E46";
            color[4] = "008E8E";
            color[5] = "D64646";
            color[6] = "8E468E";
            color[7] = "588526";
            color[8] = "AFD8F8";
            color[9] = "008ED6";
            color[10] = "9D080D";
            color[11] = "A186BE";
            color[12] = "006400";
            color[13] = "2F4F4F";
            color[14] = "4B0082";
            color[15] = "8B0A50";
            color[16] = "6E7B8B";
            color[17] = "00688B";
            color[18] = "8B5A00 ";
            color[19] = "8B0000";
            color[20] = "8B8878";
            color[21] = "4B0082";
            color[22] = "483D8B";
        }
        /// <summary>
        /// Fills the branch dropdown for a multi-branch user: the text is the full branch name and
        /// the value is the Branchid.
        /// </summary>
        public void LoadBranchName()
        {
            DT = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            cmbBranches.DataSource = DT;
            cmbBranches.DataTextField = "branchfullname";
            cmbBranches.DataValueField = "Branchid";

            cmbBranches.DataBind();
            // Inserted after DataBind because binding replaces the list's items; the placeholder
            // at index 0 is what the handlers test with SelectedIndex.
            cmbBranches.Items.Insert(0, "Select Branch");
        }
        /// <summary>
        /// Same binding as LoadBranchName, but the rows come from GetBranchOnSuperAdmin8 for super
        /// admins.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DT = ObjUserBL.GetBranchOnSuperAdmin8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            cmbBranches.DataSource = DT;
            cmbBranches.DataTextField = "branchfullname";
            cmbBranches.DataValueField = "Branchid";

            cmbBranches.DataBind();
            cmbBranches.Items.Insert(0, "Select Branch");
        }
        /// <summary>
        /// Same binding, with rows from GetBranchOnLoginPortalid keyed only by the session
        /// Branch_HQ.
        /// </summary>
        public void LoadBranchNamewithPortalTypeid()
        {
            DT = ObjUserBL.GetBranchOnLoginPortalid(Session["Branch_HQ"].ToString());
            cmbBranches.DataSource = DT;
            cmbBranches.DataTextField = "branchfullname";
            cmbBranches.DataValueField = "Branchid";

            cmbBranches.DataBind();
            cmbBranches.Items.Insert(0, "Select Branch");
        }

        /// <summary>
        /// Draws the FusionCharts column chart of total sales per hour into FCLiteral1. The bars
        /// come from the 24-row table that Time_Group leaves in Session["DtResultSet"]; the
        /// item-level query result goes into DT.
        /// </summary>
        private void CreateBarGraph(string Branch_AliasName, string D1, string D2)
        {
            #region

            string D11 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.ToString());
            string D22 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.ToString());

            // {0} is replaced by the quoted branch database name below and the dates are bound as
            // parameters, so only the schema name is spliced into the text. Rows are grouped by
            // the hour-range label and ordered by hour of day, and lines with ItemStatus other
            // than 1 count.
            string qr = "SELECT A.TransDate,concat(DATE_FORMAT(a.transtime,'%h:%00 %p'),'-',DATE_FORMAT(a.transtime,'%h:59 %p')) as Hour,DATE_FORMAT(a.transtime,'%H') as TimeGroup,Date_format(TransTime,'%y-%m-%d %H:00:00') as DateTime,B.BarCode,Sum(b.qty) as Qty,C.CustomerName, If(B.TakeAway=-1,'Dine Out','Dine In') as TakeAway, B.Name, B.InventoryDesc, B.CategoryNumber,Sum(b.PSDiscAmount+b.ManualDisc+b.MemberDisc+b.TotalDisc) as Disamt, Sum(B.TaxableAmount+B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6) As Amount, DATE_FORMAT(a.transtime,'%h:%00 %p') as TM FROM {0}.Trans A JOIN {0}.TransDetail B on A.Transid=B.Transid Left Join {0}.Customers C On a.CustomerNumber=C.CustomerNumber Where  (A.BusinessDate Between @D1 And @D2 ) And B.ItemStatus<>1 Group by Hour ORDER BY HOUR(a.TransTime);";
            // For an alias shop1 the tables become `shop1`.Trans, `shop1`.TransDetail and
            // `shop1`.Customers.
            string act = string.Format(qr, SqlName(Branch_AliasName));
            MySqlParameter[] qrParam =
            {
                new MySqlParameter("@D1", D1),
                new MySqlParameter("@D2",  D2)
            };

            DT = ObjMain.NewGetData_DT(act, qrParam);
            string xAxis = "Hour wise Total Sales Report";
            string xAxis1 = "Hours ";
            string Yaxis = "Total Sale";
            string xmlData = null;
            DataTable dtt2 = new DataTable(); int i = 0;

            // Time_Group takes its dates from the text boxes; with the list hidden it uses the
            // session branch instead of the passed alias.
            if (cmbBranches.Visible)
            {
                Time_Group(Branch_AliasName, D11.Trim(), D22.Trim());
            }
            else
            {
                Time_Group(Session["Branch_HQ"].ToString(), D11.Trim(), D22.Trim());
            }
            // Time_Group has just stored the table under this key, so it is present for this call.
            dtt2 = Session["DtResultSet"] as DataTable;
            xmlData = "<graph caption='" + xAxis + "' subCaption='' decimalPrecision='0' \r\n                          pieSliceDepth='50' formatNumberScale='0' \r\n                          xAxisName='" + xAxis1 + "' yAxisName='" + Yaxis + "' rotateNames='1' >";
            i = 0;
            // One set element per hour row, 24 in all, coloured by position in the color array.
            foreach (DataRow ws in dtt2.Rows)
            {
                // ws[0] and ws[1] are the Tm and Amount columns; the link calls myJS with the
                // label and the amount joined by a comma and a space.
                xmlData = xmlData + "<set name='" + ws[0].ToString() + "' value='" + ws[1].ToString() + "' color='" + color[i] + "'  link=&quot;JavaScript:myJS('" + ws["TM"].ToString() + ", " + ws["Amount"].ToString() + "'); &quot;/>";
                i++;
            }

            xmlData += "</graph>";
            // The XML is passed inline with an empty data URL, and the resulting HTML is placed in
            // FCLiteral1 at the size given by GraphWidth and GraphHeight.
            FCLiteral1.Text = InfoSoftGlobal.FusionCharts.RenderChartHTML("FusionCharts/FCF_Column2D.swf", "", xmlData, "mygraph1", GraphWidth, GraphHeight, false);

            #endregion
        }
        /// <summary>
        /// Runs the hourly totals query for the branch database and turns the result into a fixed
        /// table of 24 rows, midnight hour first, with a default label and a zero amount for hours
        /// without a row; the table is stored in Session["DtResultSet"] for CreateBarGraph and
        /// BindChart.
        /// </summary>
        public void Time_Group(string Branch_AliasName, string D1, string D2)
        {
            #region
            // Stricter than CreateBarGraph's query: only ItemStatus 0 lines of transactions with
            // status 2, 3 or 4 count. TimeGroup is the two-digit 24-hour value that the Select
            // calls below match.
            string qr = "SELECT A.TransDate,concat(DATE_FORMAT(a.transtime,'%h:%00 %p'),'-',DATE_FORMAT(a.transtime,'%h:59 %p')) as Hour,DATE_FORMAT(a.transtime,'%H') as TimeGroup,Date_format(TransTime,'%y-%m-%d %H:00:00') as DateTime, Sum(B.TaxableAmount+B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6) As Amount, DATE_FORMAT(a.transtime,'%h:%00 %p') as TM FROM {0}.Trans A JOIN {0}.TransDetail B on A.Transid=B.Transid Left Join {0}.Customers C On a.CustomerNumber=C.CustomerNumber Where  (A.BusinessDate Between  @D1 And  @D2 ) And B.ItemStatus=0  and A.Transstatus in (2,3,4) Group by Hour ORDER BY HOUR(a.TransTime);";

            string act = string.Format(qr, SqlName(Branch_AliasName));
            MySqlParameter[] qrParam =
            {
                new MySqlParameter("@D1", D1),
                new MySqlParameter("@D2",  D2)
            };
            ReadResult = ObjMain.NewGetData_DT(act, qrParam);

            // If more than one row shares a TimeGroup, the last one in the table wins, since each
            // pass overwrites the pair.
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='00' "))
            {
                Tm0 = r3["TM"].ToString();
                Amt0 = r3["Amount"].ToString();
            }
            // Both values stay null only when no row matched; then the hour gets a fixed label and
            // 0. Example: if the query returns only TimeGroup 09 with Amount 150.00, pairs 0 to 8
            // and 10 to 23 take their defaults, and pair 9 takes that row's TM label and 150.00.
            if (Tm0 == null && Amt0 == null)
            {
                Tm0 = "12:00 AM ";
                Amt0 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='01' "))
            {
                Tm1 = r3["TM"].ToString();
                Amt1 = r3["Amount"].ToString();
            }
            if (Tm1 == null && Amt1 == null)
            {
                Tm1 = "01:00 AM ";
                Amt1 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='02' "))
            {
                Tm2 = r3["TM"].ToString();
                Amt2 = r3["Amount"].ToString();
            }
            if (Tm2 == null && Amt2 == null)
            {
                Tm2 = "02:00 AM ";
                Amt2 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='03' "))
            {
                Tm3 = r3["TM"].ToString();
                Amt3 = r3["Amount"].ToString();
            }
            if (Tm3 == null && Amt3 == null)
            {
                Tm3 = "03:00 AM ";
                Amt3 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='04' "))
            {
                Tm4 = r3["TM"].ToString();
                Amt4 = r3["Amount"].ToString();
            }
            if (Tm4 == null && Amt4 == null)
            {
                Tm4 = "04:00 AM ";
                Amt4 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='05' "))
            {
                Tm5 = r3["TM"].ToString();
                Amt5 = r3["Amount"].ToString();
            }
            if (Tm5 == null && Amt5 == null)
            {
                Tm5 = "05:00 AM ";
                Amt5 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='06' "))
            {
                Tm6 = r3["TM"].ToString();
                Amt6 = r3["Amount"].ToString();
            }
            if (Tm6 == null && Amt6 == null)
            {
                Tm6 = "06:00 AM ";
                Amt6 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='07' "))
            {
                Tm7 = r3["TM"].ToString();
                Amt7 = r3["Amount"].ToString();
            }
            if (Tm7 == null && Amt7 == null)
            {
                Tm7 = "07:00 AM ";
                Amt7 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='08' "))
            {
                Tm8 = r3["TM"].ToString();
                Amt8 = r3["Amount"].ToString();
            }
            if (Tm8 == null && Amt8 == null)
            {
                Tm8 = "08:00 AM ";
                Amt8 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='09' "))
            {
                Tm9 = r3["TM"].ToString();
                Amt9 = r3["Amount"].ToString();
            }
            if (Tm9 == null && Amt9 == null)
            {
                Tm9 = "09:00 AM ";
                Amt9 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='10' "))
            {
                Tm10 = r3["TM"].ToString();
                Amt10 = r3["Amount"].ToString();
            }
            if (Tm10 == null && Amt10 == null)
            {
                Tm10 = "10:00 AM ";
                Amt10 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='11' "))
            {
                Tm11 = r3["TM"].ToString();
                Amt11 = r3["Amount"].ToString();
            }
            if (Tm11 == null && Amt11 == null)
            {
                Tm11 = "11:00 AM ";
                Amt11 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='12' "))
            {
                Tm12 = r3["TM"].ToString();
                Amt12 = r3["Amount"].ToString();
            }
            if (Tm12 == null && Amt12 == null)
            {
                Tm12 = "12:00 PM ";
                Amt12 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='13' "))
            {
                Tm13 = r3["TM"].ToString();
                Amt13 = r3["Amount"].ToString();
            }
            if (Tm13 == null && Amt13 == null)
            {
                Tm13 = "01:00 PM    ";
                Amt13 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='14' "))
            {
                Tm14 = r3["TM"].ToString();
                Amt14 = r3["Amount"].ToString();
            }
            if (Tm14 == null && Amt14 == null)
            {
                Tm14 = "02:00 PM ";
                Amt14 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='15' "))
            {
                Tm15 = r3["TM"].ToString();
                Amt15 = r3["Amount"].ToString();
            }
            if (Tm15 == null && Amt15 == null)
            {
                Tm15 = "03:00 PM ";
                Amt15 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='16' "))
            {
                Tm16 = r3["TM"].ToString();
                Amt16 = r3["Amount"].ToString();
            }
            if (Tm16 == null && Amt16 == null)
            {
                Tm16 = "04:00 PM ";
                Amt16 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='17' "))
            {
                Tm17 = r3["TM"].ToString();
                Amt17 = r3["Amount"].ToString();
            }
            if (Tm17 == null && Amt17 == null)
            {
                Tm17 = "05:00 PM ";
                Amt17 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='18' "))
            {
                Tm18 = r3["TM"].ToString();
                Amt18 = r3["Amount"].ToString();
            }
            if (Tm18 == null && Amt18 == null)
            {
                Tm18 = "06:00 PM ";
                Amt18 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='19' "))
            {
                Tm19 = r3["TM"].ToString();
                Amt19 = r3["Amount"].ToString();
            }
            if (Tm19 == null && Amt19 == null)
            {
                Tm19 = "07:00 PM ";
                Amt19 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='20' "))
            {
                Tm20 = r3["TM"].ToString();
                Amt20 = r3["Amount"].ToString();
            }
            if (Tm20 == null && Amt20 == null)
            {
                Tm20 = "08:00 PM ";
                Amt20 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='21' "))
            {
                Tm21 = r3["TM"].ToString();
                Amt21 = r3["Amount"].ToString();
            }
            if (Tm21 == null && Amt21 == null)
            {
                Tm21 = "09:00 PM ";
                Amt21 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='22' "))
            {
                Tm22 = r3["TM"].ToString();
                Amt22 = r3["Amount"].ToString();
            }
            if (Tm22 == null && Amt22 == null)
            {
                Tm22 = "10:00 PM ";
                Amt22 = "0";
            }
            foreach (DataRow r3 in ReadResult.Select("TimeGroup='23' "))
            {
                Tm23 = r3["TM"].ToString();
                Amt23 = r3["Amount"].ToString();
            }
            if (Tm23 == null && Amt23 == null)
            {
                Tm23 = "11:00 PM ";
                Amt23 = "0";
            }

            // Amount is decimal, so the string amounts are converted as they are stored; the
            // default "0" becomes 0.
            dt = new DataTable();
            dt.Columns.Add("Tm", typeof(string));
            dt.Columns.Add("Amount", typeof(decimal));

            DataRow r11 = dt.NewRow(); DataRow r12 = dt.NewRow();
            DataRow r13 = dt.NewRow(); DataRow r14 = dt.NewRow();
            DataRow r15 = dt.NewRow(); DataRow r16 = dt.NewRow();
            DataRow r17 = dt.NewRow(); DataRow r18 = dt.NewRow();
            DataRow r19 = dt.NewRow(); DataRow r20 = dt.NewRow();
            DataRow r21 = dt.NewRow(); DataRow r22 = dt.NewRow();
            DataRow r23 = dt.NewRow(); DataRow r24 = dt.NewRow();
            DataRow r25 = dt.NewRow(); DataRow r26 = dt.NewRow();
            DataRow r27 = dt.NewRow(); DataRow r28 = dt.NewRow();
            DataRow r29 = dt.NewRow(); DataRow r30 = dt.NewRow();
            DataRow r31 = dt.NewRow(); DataRow r32 = dt.NewRow();
            DataRow r33 = dt.NewRow(); DataRow r34 = dt.NewRow();

            // Rows are added in hour order 0 to 23, so the row index equals the hour of day;
            // CreateBarGraph colours bars by that index and BindChart writes rows in that order.
            r11["Tm"] = Tm0;
            r11["Amount"] = Amt0;
            dt.Rows.Add(r11);
            r12["Tm"] = Tm1;
            r12["Amount"] = Amt1;
            dt.Rows.Add(r12);
            r13["Tm"] = Tm2;
            r13["Amount"] = Amt2;
            dt.Rows.Add(r13);
            r14["Tm"] = Tm3;
            r14["Amount"] = Amt3;
            dt.Rows.Add(r14);
            r15["Tm"] = Tm4;
            r15["Amount"] = Amt4;
            dt.Rows.Add(r15);
            r16["Tm"] = Tm5;
            r16["Amount"] = Amt5;
            dt.Rows.Add(r16);
            r17["Tm"] = Tm6;
            r17["Amount"] = Amt6;
            dt.Rows.Add(r17);
            r18["Tm"] = Tm7;
            r18["Amount"] = Amt7;
            dt.Rows.Add(r18);
            r19["Tm"] = Tm8;
            r19["Amount"] = Amt8;
            dt.Rows.Add(r19);
            r20["Tm"] = Tm9;
            r20["Amount"] = Amt9;
            dt.Rows.Add(r20);
            r21["Tm"] = Tm10;
            r21["Amount"] = Amt10;
            dt.Rows.Add(r21);
            r22["Tm"] = Tm11;
            r22["Amount"] = Amt11;
            dt.Rows.Add(r22);
            r23["Tm"] = Tm12;
            r23["Amount"] = Amt12;
            dt.Rows.Add(r23);
            r24["Tm"] = Tm13;
            r24["Amount"] = Amt13;
            dt.Rows.Add(r24);
            r25["Tm"] = Tm14;
            r25["Amount"] = Amt14;
            dt.Rows.Add(r25);
            r26["Tm"] = Tm15;
            r26["Amount"] = Amt15;
            dt.Rows.Add(r26);
            r27["Tm"] = Tm16;
            r27["Amount"] = Amt16;
            dt.Rows.Add(r27);
            r28["Tm"] = Tm17;
            r28["Amount"] = Amt17;
            dt.Rows.Add(r28);
            r29["Tm"] = Tm18;
            r29["Amount"] = Amt18;
            dt.Rows.Add(r29);
            r30["Tm"] = Tm19;
            r30["Amount"] = Amt19;
            dt.Rows.Add(r30);
            r31["Tm"] = Tm20;
            r31["Amount"] = Amt20;
            dt.Rows.Add(r31);
            r32["Tm"] = Tm21;
            r32["Amount"] = Amt21;
            dt.Rows.Add(r32);
            r33["Tm"] = Tm22;
            r33["Amount"] = Amt22;
            dt.Rows.Add(r33);
            r34["Tm"] = Tm23;
            r34["Amount"] = Amt23;
            dt.Rows.Add(r34);

            // The same table object stored here is what later readers get back from session.
            Session["DtResultSet"] = dt;

            dt.AcceptChanges();

            #endregion
        }
        /// <summary>
        /// Binds GridView1 to one row per hour, barcode and category with quantity, discount and
        /// amount totals, ordered by hour. GridView1_RowCreated depends on that order, since it
        /// starts a new group whenever the Hour text changes.
        /// </summary>
        private void BindGrid(string Branch_AliasName, string D1, string D2)
        {
            #region

            // Uses the same status filters and amount sum as Time_Group, so the grid's amounts for
            // one hour add up to that hour's bar.
            string qr = "SELECT concat(DATE_FORMAT(a.transtime,'%h:%00 %p'),'-',DATE_FORMAT(a.transtime,'%h:59 %p')) as Hour,B.BarCode,Sum(b.qty) as Qty,B.Name,B.InventoryDesc as InventoryDesc , Sum(b.PSDiscAmount+b.ManualDisc+b.MemberDisc+b.TotalDisc) as Disamt, Sum(B.TaxableAmount+B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6) As Amount FROM {0}.Trans A JOIN {0}.TransDetail B on A.Transid=B.Transid Left Join {0}.Customers C On a.CustomerNumber=C.CustomerNumber Where  (A.BusinessDate Between  @D1  And  @D2 ) And B.ItemStatus=0 and A.Transstatus in (2,3,4) Group by Hour,Barcode,CategoryNumber ORDER BY HOUR(a.TransTime)";
            string act = string.Format(qr, SqlName(Branch_AliasName));
            MySqlParameter[] qrParam =
            {
                new MySqlParameter("@D1", D1),
                new MySqlParameter("@D2",  D2)
            };
            Dt2 = ObjMain.NewGetData_DT(act, qrParam);
            GridView1.DataSource = Dt2;
            GridView1.DataBind();
            #endregion
        }

        // Total Rows
        void AddTotalRow(string labelTexte, string labelText, string value, string labelText1, string value1, string labelText2, string value2)
        {
            // Builds a seven-cell row: two blank cells, then labelTexte, labelText, value, value1
            // and value2, right aligned on a light grey background.
            GridViewRow row = new GridViewRow(0, 0, DataControlRowType.DataRow, DataControlRowState.Normal);
            row.BackColor = Color.FromName("#EAEAEA");
            row.Cells.AddRange(new TableCell[7] { new TableCell(), new TableCell(),
        new TableCell { Text = labelTexte, HorizontalAlign = HorizontalAlign.Right},
         new TableCell { Text = labelText, HorizontalAlign = HorizontalAlign.Right},
         new TableCell { Text = value, HorizontalAlign = HorizontalAlign.Right},
         new TableCell { Text = value1, HorizontalAlign = HorizontalAlign.Right},
         new TableCell { Text = value2, HorizontalAlign = HorizontalAlign.Right}});
            // Controls[0] is the grid's inner table; the row is appended after the rows already in
            // it at the moment of the call.
            GridView1.Controls[0].Controls.Add(row);
        }
        /// <summary>
        /// Running state for grouping the grid; the page object lives for one request, so these
        /// start at zero on each request. currentId is the Hour label of the group in progress.
        /// </summary>
        string currentId = string.Empty;
        decimal subTotal = 0;
        int total = 0;
        decimal Totamt = 0;
        decimal SubTotAmt = 0;
        decimal TotDisamt = 0;
        decimal SubDisamt = 0;
        /// <summary>
        /// Index of the first data row of the group in progress, moved forward each time a subtotal
        /// row is written.
        /// </summary>
        int subTotalRowIndex = 0;
        int subTotalRowIndex1 = 0;

        /// <summary>
        /// Closes the grid after binding: it sums the data rows from subTotalRowIndex to the end
        /// into the last group's subtotal row, then adds the grand total row.
        /// </summary>
        protected void OnDataBound(Object sender, EventArgs e)
        {
            // Reads the fifth, sixth and seventh cells of each row as quantity, discount and
            // amount, so those positions must match the grid's columns and their text must parse
            // as decimals.
            for (int i = subTotalRowIndex; i < GridView1.Rows.Count; i++)
            {
                subTotal += Convert.ToDecimal(GridView1.Rows[i].Cells[4].Text);
                SubDisamt += Convert.ToDecimal(GridView1.Rows[i].Cells[5].Text);
                SubTotAmt += Convert.ToDecimal(GridView1.Rows[i].Cells[6].Text);
            }

            // currentId here is the last group's hour label, left by GridView1_RowCreated.
            AddTotalRow(currentId.ToString(), "Sub Total ", subTotal.ToString(), "Sub Disamt", SubDisamt.ToString("N2"), "Sub TotalAmount", SubTotAmt.ToString("N2"));
            for (int i = subTotalRowIndex1; i < GridView1.Rows.Count; i++)
            {
                subTotal += Convert.ToDecimal(GridView1.Rows[i].Cells[4].Text);
                SubDisamt += Convert.ToDecimal(GridView1.Rows[i].Cells[5].Text);
                SubTotAmt += Convert.ToDecimal(GridView1.Rows[i].Cells[6].Text);

            }
            // The grand figures come from the totals that GridView1_RowCreated added up row by
            // row.
            AddTotalRow("", "Grand Total", total.ToString(), "GrandDisamt", TotDisamt.ToString("N2"), "TotalAmout", Totamt.ToString("N2"));
        }

        #region Gridview Excel Export

        /// <summary>
        /// Empty override so GridView1.RenderControl can run outside the page's form during the
        /// Excel export without the form check throwing.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }

        protected void btnExcel_Click(object sender, EventArgs e)
        {
            // The download right comes from Session["Isdowld_Acess_7"], set by the rights lookups;
            // an N shows a browser alert instead of a file.
            if (Session["Isdowld_Acess_7"].ToString() == "N")
            {
                Page page = HttpContext.Current.Handler as Page;
                string script = "No Access To download";
                ScriptManager.RegisterStartupScript(page, page.GetType(), "err_msg",
                    "alert('" + script + "');", true);
            }
            else if (cmbBranches.SelectedIndex != 0)
            {
                using (MySqlConnection conn = new MySqlConnection(ConStr_Rds))
                {
                    conn.Open();
                }

                // A hidden list is never bound, so its SelectedIndex is -1 and the export still
                // reaches this point; visibility then decides whether the selected branch or the
                // session branch is exported.
                if (cmbBranches.Visible)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Response.Clear();
                    Response.Buffer = true;
                    Response.AddHeader("content-disposition",
                     "attachment;filename=GridViewExport.xls");
                    Response.Charset = "";
                    Response.ContentType = "application/vnd.ms-excel";
                    using (StringWriter sw = new StringWriter())
                    {
                        HtmlTextWriter hw = new HtmlTextWriter(sw);
                        //To Export all pages
                        GridView1.AllowPaging = false;
                        // Paging is turned off and the grid re-bound so every row is rendered into
                        // the file, using the selected branch's alias and the current dates.
                        BindGrid(Cmb_BranchName, Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.ToString()), Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.ToString()));

                        GridView1.HeaderRow.BackColor = Color.White;
                        foreach (TableCell cell in GridView1.HeaderRow.Cells)
                        {
                            cell.BackColor = GridView1.HeaderStyle.BackColor;
                        }
                        foreach (GridViewRow row in GridView1.Rows)
                        {
                            row.BackColor = Color.White;
                            foreach (TableCell cell in row.Cells)
                            {
                                // Even-indexed rows take the alternating colour and odd ones the
                                // normal row colour, set on each cell so the colours carry into
                                // the file.
                                if (row.RowIndex % 2 == 0)
                                {
                                    cell.BackColor = GridView1.AlternatingRowStyle.BackColor;
                                }
                                else
                                {
                                    cell.BackColor = GridView1.RowStyle.BackColor;
                                }
                                cell.CssClass = "textmode";
                            }
                        }

                        // Renders the grid's HTML into the string writer; the file is that HTML
                        // sent with an Excel content type.
                        GridView1.RenderControl(hw);

                        //style to format numbers to string
                        string style = @"<style> .textmode { mso-number-format:\@; } </style>";
                        // The textmode class given to every data cell applies
                        // mso-number-format:\@, which tells Excel to treat the cell contents as
                        // text.
                        Response.Write(style);
                        Response.Output.Write(sw.ToString());
                        Response.Flush();
                        // Response.End stops the request after the file is flushed, so no page
                        // markup follows it.
                        Response.End();
                    }
                }
                else
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.AddHeader("content-disposition",
                     "attachment;filename=GridViewExport.xls");
                    Response.Charset = "";
                    Response.ContentType = "application/vnd.ms-excel";
                    using (StringWriter sw = new StringWriter())
                    {
                        HtmlTextWriter hw = new HtmlTextWriter(sw);
                        //To Export all pages
                        GridView1.AllowPaging = false;
                        // Same export for a user without the branch list, with the session branch
                        // as the database.
                        BindGrid(Session["Branch_HQ"].ToString(), Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.ToString()), Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.ToString()));

                        GridView1.HeaderRow.BackColor = Color.White;
                        foreach (TableCell cell in GridView1.HeaderRow.Cells)
                        {
                            cell.BackColor = GridView1.HeaderStyle.BackColor;
                        }
                        foreach (GridViewRow row in GridView1.Rows)
                        {
                            row.BackColor = Color.White;
                            foreach (TableCell cell in row.Cells)
                            {
                                if (row.RowIndex % 2 == 0)
                                {
                                    cell.BackColor = GridView1.AlternatingRowStyle.BackColor;
                                }
                                else
                                {
                                    cell.BackColor = GridView1.RowStyle.BackColor;
                                }
                                cell.CssClass = "textmode";
                            }
                        }

                        GridView1.RenderControl(hw);

                        //style to format numbers to string
                        string style = @"<style> .textmode { mso-number-format:\@; } </style>";
                        Response.Write(style);
                        Response.Output.Write(sw.ToString());
                        Response.Flush();
                        Response.End();
                    }

                }
            }
        }


        #endregion
        /// <summary>
        /// Adds a subtotal row each time the Hour value changes and keeps the grand totals, reading
        /// values from the bound DataTable rather than the row's cells.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Subtotals are rebuilt from the rows of the finished group each time one is written,
            // so they are zeroed on every call.
            subTotal = 0; SubDisamt = 0; SubTotAmt = 0;
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // DataItem is set while the grid is being bound, which is when this branch needs
                // the source table.
                DataTable dt = (e.Row.DataItem as DataRowView).DataView.Table;

                var id = Convert.ToString(dt.Rows[e.Row.RowIndex]["Hour"]);
                // Convert.ToInt32 rounds a fractional quantity to the nearest integer, halves to
                // even, before it is added to the grand total.
                total += Convert.ToInt32(dt.Rows[e.Row.RowIndex]["Qty"]);
                TotDisamt += Convert.ToDecimal(dt.Rows[e.Row.RowIndex]["Disamt"]);
                Totamt += Convert.ToDecimal(dt.Rows[e.Row.RowIndex]["Amount"]);
                // Rows arrive ordered by hour from BindGrid, so a change in the Hour text marks
                // the end of the previous group.
                if (id != currentId)
                {
                    // Example: rows 0 to 2 have hour label A and row 3 has label B. At row 0 no
                    // subtotal is written and A becomes current; at row 3 rows 0 to 2 are summed
                    // into a subtotal for A, and subTotalRowIndex becomes 3.
                    if (e.Row.RowIndex > 0)
                    {
                        //only do this if left table with diff rows..so total is showed correclty, otherwise
                        //at type change table, previous subtotal is added to new subtotal
                        for (int i = subTotalRowIndex; i < e.Row.RowIndex; i++)
                        {
                            subTotal += Convert.ToDecimal(dt.Rows[i]["Qty"]);
                            SubDisamt += Convert.ToDecimal(dt.Rows[i]["Disamt"]);
                            SubTotAmt += Convert.ToDecimal(dt.Rows[i]["Amount"]);
                        }
                        AddTotalRow(currentId.ToString(), "Sub Total", subTotal.ToString(), "Sub Disamt", SubDisamt.ToString("N2"), "Sub TotalAmount", SubTotAmt.ToString("N2"));
                        subTotalRowIndex = e.Row.RowIndex;
                    }
                    // The last group is not closed here; OnDataBound adds its subtotal.
                    currentId = id;
                }
            }

        }
        /// <summary>
        /// Writes a Google Charts column chart script into the lt literal from the 24-row table in
        /// Session["DtResultSet"], so it must run after CreateBarGraph, through Time_Group, has
        /// stored that table.
        /// </summary>
        private void BindChart()
        {
            DataTable Dtt = new DataTable();
            try
            {
                Dtt = Session["DtResultSet"] as DataTable;
                // The script is written with asterisks where double quotes belong, and the final
                // Replace turns every asterisk into a double quote; addRows gets the table's row
                // count, 24 from Time_Group.
                str.Append("<script type=text/javascript> google.load( *visualization*, *1*, {packages:[*corechart*]});\r\n                       google.setOnLoadCallback(drawChart);\r\n                       function drawChart() {\r\n        var data = new google.visualization.DataTable();\r\n        data.addColumn('string', 'Month');\r\n        data.addColumn('number','TotSale');      \r\n\r\n        data.addRows(" + Dtt.Rows.Count.ToString() + ");");
                for (int i = 0; i <= Dtt.Rows.Count - 1; i++)
                {
                    // Column 0 of row i gets the Tm label as a quoted string, and column 1 gets
                    // the Amount written unquoted as a number.
                    str.Append("data.setValue( " + i.ToString() + "," + 0.ToString() + ",'" + Dtt.Rows[i]["Tm"].ToString() + "');");
                    str.Append("data.setValue(" + i.ToString() + "," + 1.ToString() + "," + Dtt.Rows[i]["Amount"].ToString() + ") ;");
                }

                str.Append(" var chart = new google.visualization.ColumnChart(document.getElementById('chart_div'));");
                str.Append(" chart.draw(data, {height: 400, title: 'HOURLY SALES REPORT',");
                str.Append("hAxis: {title: 'HOURS', titleTextStyle: {color: 'green'}}");
                str.Append("}); }");
                // Redraws the chart when the window is resized, using the page's jQuery $.
                str.Append("$(window).resize(function(){ drawChart();});");
                str.Append("</script>");

                // TrimEnd drops only trailing commas; any exception while building the script,
                // such as a missing session table, is caught and leaves lt unchanged.
                lt.Text = str.ToString().TrimEnd(new char[] { ',' }).Replace('*', '"');
            }
            catch
            {
            }
        }
    }
}
