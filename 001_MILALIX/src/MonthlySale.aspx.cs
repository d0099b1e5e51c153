/*
 * Builds a day-by-month sales grid for one branch and exports it, along with per-item and
 * per-condiment monthly breakdowns, as HTML that Excel opens as .xls. Page_Load places the session
 * user in one of four role paths, fills the branch dropdown, resolves the branch alias used as the
 * database schema, checks page rights and the license flag, then calls LoadMonthlySalesMainQuery.
 * That method binds GridView1 and first fills the month totals that grd_RowDataBound prints in the
 * footer. The chosen branch is saved per user by UPDATEBRANCH and restored by ActiveCall, and
 * rights flags pass between handlers through Session.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CLS_BL;
using CLS_DL;
using CLS_PL;
using System.Configuration;
using MySql.Data.MySqlClient;
using System.Web.Services;
using System.Web.Script.Services;
using System.Web.Script.Serialization;
using System.Text.RegularExpressions;
using AjaxControlToolkit;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Google.Authenticator;
using Microsoft.Security.Application;
using Encoder = Microsoft.Security.Application.Encoder;


namespace MILALIX
{
    public partial class MonthlySale : System.Web.UI.Page
    {
        #region Declaration
        /// <summary>
        /// Supplies the company id, HQ value, branch full name and first-branch lookups used by the
        /// non-admin path of Page_Load and by ActiveCall.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        /// <summary>
        /// Provides page-rights rows, license rows and branch dropdown sources. It also converts
        /// between a branch's display text and the alias that is spliced into every report query as
        /// the schema name.
        /// </summary>
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        int K = 0;
        int L = 0;
        /// <summary>
        /// Receives the affected-row count returned by the ActiveValue update in UPDATEBRANCH.
        /// </summary>
        int S = 0;
        /// <summary>
        /// Both connection strings are read from configuration when the page object is constructed.
        /// A missing entry makes the indexer return null, and the .ConnectionString access then
        /// throws before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        /// <summary>
        /// The database behind ConRDS is opened and closed at the start of every Page_Load.
        /// </summary>
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// Formatted when each page instance is created, so every request gets the server's current
        /// date. This value becomes the default To date.
        /// </summary>
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// The literal -01-01 fixes month and day, so this is the first day of the current year in
        /// yyyy-MM-dd form; it becomes the default From date.
        /// </summary>
        string First_DateYear = DateTime.Now.ToString("yyyy-01-01");

        DataSet ds = new DataSet();
        /// <summary>
        /// Every SQL statement on the page runs through this object. ExecuteScalar results are used
        /// as strings and ExecuteNonQuery returns a row count. GetData_DT and NewGetData_DT return
        /// DataTables, and NewGetData_DT also takes a MySqlParameter array for the @-markers in the
        /// text.
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();

        /// <summary>
        /// Holds the latest page-rights rows. Each rights lookup overwrites it and copies four
        /// flags out of row 0.
        /// </summary>
        DataTable DT = new DataTable();
        /// <summary>
        /// Holds the day-by-month result that LoadMonthlySalesMainQuery binds to GridView1 and
        /// scans for footer totals. The product export also stores its table here.
        /// </summary>
        DataTable Dt1 = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        /// <summary>
        /// Receives the product table back out of Session["MonthlyProduct"] in the product export
        /// path used when the dropdown is visible.
        /// </summary>
        DataTable DTSession = new DataTable();
        /// <summary>
        /// Holds the condiment table that btnMonthlycondiment_Click binds to its own throw-away
        /// grid.
        /// </summary>
        DataTable DTExcel = new DataTable();

        MySqlCommand Cmdv = new MySqlCommand();

        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        /// <summary>
        /// Alias substituted for {0} in the report queries, so it names the schema of Trans,
        /// Transpayment and the other tables. Page_Load, ActiveCall, the dropdown handler and the
        /// buttons each set it again before querying.
        /// </summary>
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        /// <summary>
        /// Branch alias chosen on first load. It is read from portaldb.usermaster.ActiveValue, may
        /// be replaced by the first branch inside ActiveCall, and is written back through
        /// UPDATEBRANCH.
        /// </summary>
        string ActiveCallvalue = string.Empty;

        /// <summary>
        /// Page identifier passed to every rights lookup. Page_Load sets it to "6" before any
        /// lookup runs.
        /// </summary>
        string PID = string.Empty;
        /// <summary>
        /// Copies of the four rights columns. Each lookup also stores them in Session under the
        /// same names, and the export handlers read the Session copies, so the most recent lookup
        /// in the session decides what they allow.
        /// </summary>
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        /// <summary>
        /// Company-detail id and portal type id for the selected branch. They are chained to find
        /// the license row.
        /// </summary>
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;

        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;

        string L_MaxUserCnt = string.Empty;
        string L_RetailDashboard = string.Empty;
        string L_SummarySales = string.Empty;
        string L_ItemSales = string.Empty;
        string L_TaxAnalysis = string.Empty;
        string L_TopSale = string.Empty;
        /// <summary>
        /// Filled from the license row's MONTHLYSALE column and mirrored to
        /// Session["L_MothlySales"]. A value of N sends the user to DeniedPage.aspx.
        /// </summary>
        string L_MothlySales = string.Empty;
        string L_HourlySales = string.Empty;
        string L_GroupSale = string.Empty;

        string BranchFullName = string.Empty;
        /// <summary>
        /// GetBranchCurr_BranchVal's result is matched against dropdown item text, while
        /// GetBranchRealValue's result is spliced into queries as schema. These fields hold the
        /// display side and the alias side of that conversion.
        /// </summary>
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string Branchidval = string.Empty;

        /// <summary>
        /// Copies of the alias and of the raw From and To box text, taken each time a report is
        /// loaded.
        /// </summary>
        string BraNam = "";
        string FDate = "";
        string TDate = "";
        /// <summary>
        /// Set in Page_Load to day 1 of the current month.
        /// </summary>
        DateTime MonthstartDt;

        /// <summary>
        /// Per-month sums of the day cells, accumulated in LoadMonthlySalesMainQuery and printed in
        /// the grid footer. ASP.NET builds a new page object for every request, so these start at
        /// zero on each postback.
        /// </summary>
        double totalJan = 0;
        double totalFeb = 0;
        double totalMar = 0;
        double totalApr = 0;
        double totalMay = 0;
        double totalJun = 0;
        double totalJul = 0;
        double totalAug = 0;
        double totalSep = 0;
        double totalOct = 0;
        double totalNov = 0;
        double totalDec = 0;

        /// <summary>
        /// Number of day rows whose amount for that month is above zero. For example, a month with
        /// sales on days 2, 3 and 9 ends with a count of 3, which is the divisor for that month's
        /// footer average.
        /// </summary>
        int totalWJan = 0;
        int totalWFeb = 0;
        int totalWMar = 0;
        int totalWApr = 0;
        int totalWMay = 0;
        int totalWJun = 0;
        int totalWJul = 0;
        int totalWAug = 0;
        int totalWSep = 0;
        int totalWOct = 0;
        int totalWNov = 0;
        int totalWDec = 0;

        /// <summary>
        /// Footer averages: total divided by the matching day count, rounded to one decimal in
        /// grd_RowDataBound.
        /// </summary>
        double avgJan = 0;
        double avgFeb = 0;
        double avgMar = 0;
        double avgApr = 0;
        double avgMay = 0;
        double avgJun = 0;
        double avgJul = 0;
        double avgAug = 0;
        double avgSep = 0;
        double avgOct = 0;
        double avgNov = 0;
        double avgDec = 0;

        /// <summary>
        /// Company id derived from Session["Cd_Id"] and its HQ value. The non-admin path passes
        /// both to GetBranchFullName for the title label.
        /// </summary>
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        /// <summary>
        /// Schema name used by the condiment export.
        /// </summary>
        string BranchName = string.Empty;

        /// <summary>
        /// Result of ActiveCall's branches lookup. A non-empty value means the stored alias matched
        /// a row with branchID 1 in that alias's own branches table.
        /// </summary>
        string ISHQ = string.Empty;

        #endregion

        #region Page Load
        /// <summary>
        /// Runs on every request, first load and postback alike, before any button or dropdown
        /// handler. Order matters here. Date defaults are set only on first load so that typed
        /// dates survive postbacks. Anonymous sessions are then redirected. Finally, at most one of
        /// four role paths runs, chosen from IsSuperAdmin, IsMultiBranch and whether PortalTypeId
        /// is empty. Convert.ToBoolean turns a missing session flag into false.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id 6 keys every rights lookup on this page, so it must be set before any path
            // below calls GetPageRightsDetailsPid or ActiveCall.
            PID = "6";
            // Opens a connection to the ConRDS database and closes it straight away. If the server
            // cannot be reached, Open throws and the request fails before anything else happens.
            MySqlConnection MyCon2 = new MySqlConnection(ConStr_Rds);
            MyCon2.Open();
            MyCon2.Close();

            // Defaults apply only on first load: From is the first day of the current year and To
            // is today, both yyyy-MM-dd. Postbacks keep whatever the user typed.
            if (!IsPostBack)
            {
                txtFromDt.Text = First_DateYear;
                txtToDt.Text = Curr_DateOnly;
            }

            // Response.Redirect ends the response by default, so nothing further runs for a
            // request without a UserName in Session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            #region SuperAdmin Or MultiBranch
            // Super admin who also has multi-branch rights and an empty portal type. On first load
            // the dropdown is bound with GetBranchOnSuperAdmin8's rows, and ActiveCall restores
            // and loads the branch stored in ActiveValue. On postbacks nothing runs here; the
            // dropdown and button handlers do the work.
            if ((Convert.ToBoolean(Session["IsSuperAdmin"])) && (Session["PortalTypeId"].ToString() == "") && (Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();

                    // Reads the branch alias this user last selected, as written by UPDATEBRANCH.
                    // The user id from Session is spliced into the SQL text.
                    string QL_ActiveValue = @"select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";

                    ActiveCallvalue = ObjMain.ExecuteScalar(QL_ActiveValue);

                    if ((ActiveCallvalue != " ") || (ActiveCallvalue != "Select Branch"))
                    {
                        ActiveCall();
                    }
                }

            }
            #endregion

            #region  SuperAdmin
            else if ((Convert.ToBoolean(Session["IsSuperAdmin"])) && (Session["PortalTypeId"].ToString() == ""))
            {
                // Super admin without multi-branch rights. The dropdown is bound only on first
                // load, but the alias is resolved and the report reloaded on every request.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }

                // Converts through the display name to the alias that is spliced into the query as
                // schema. The result replaces cd_BranchAlias before the report loads.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                cd_BranchAlias = Cmb_BranchName;
                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;

                // This runs on postbacks too, so in this path GridView1 is already bound with
                // HTML-encoded box dates before any click handler executes.
                LoadMonthlySalesMainQuery(cd_BranchAlias, Encoder.HtmlEncode(txtFromDt.Text), Encoder.HtmlEncode(txtToDt.Text));
            }
            #endregion

            #region MultiBranch
            else if ((Convert.ToBoolean(Session["IsMultiBranch"])) && (Session["PortalTypeId"].ToString() == ""))
            {
                // Multi-branch user without super-admin rights. On first load only,
                // GetBranchOnLoginValues8 fills the dropdown, and ActiveCall then picks, checks
                // and loads the stored branch.
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }
            #endregion

            #region Other's
            else if ((Session["PortalTypeId"].ToString() != "" || (!Convert.ToBoolean(Session["IsSuperAdmin"]))) && (!Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                // Any user with a portal type, or without super-admin rights, who also lacks
                // multi-branch rights. The report is pinned to Session["Branch_HQ"], so the
                // dropdown is disabled and hidden. Because Visible is set false on every request,
                // the export handlers see it false and use the session branch.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // Chain from Session Cd_Id to company id, then to HQ value, then to the branch
                // full name. That name is shown in blue beside the title, padded with &nbsp;
                // entities.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);

                lblBranchAliasName.ForeColor = Color.DodgerBlue;

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.Text = "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";

                // The session branch is the schema for every query in this path, and DataPath and
                // PortalTypeId are copied from Session alongside it.
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                #region user rights
                // Rights rows for this user and page 6. Row 0's four flags go to fields and
                // Session. When no row comes back, the Session flags from an earlier lookup stay
                // as they were and decide the check below.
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

                // Both flags must differ from N. Either one being N sends the user to
                // DeniedPage.aspx, and the redirect ends the request.
                if (Session["L_MothlySales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }

                else
                {
                    // The banner echoes the raw box text, so on a postback it shows what the user
                    // submitted.
                    lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;&nbsp;" + txtFromDt.Text + "&nbsp;&nbsp; to &nbsp;&nbsp;" + txtToDt.Text;
                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

                    if (!IsPostBack)
                    {
                        // On first load without download rights, an alert script is written into
                        // the response ahead of the page markup and the report is not loaded. With
                        // download rights, Generate is shown and the session branch's report
                        // loads, because the dropdown was hidden above and Visible is false.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGenerate.Visible = true;
                            if (!cmbBranches.Visible)
                            {
                                LoadMonthlySalesMainQuery(Session["Branch_HQ"].ToString(), txtFromDt.Text, txtToDt.Text);
                            }
                        }
                    }
                }
                #endregion
            }
            #endregion
        }
        #endregion

        #region Company & branch dropdown

        /// <summary>
        /// Binds the dropdown to the branch rows returned for a super admin; each item shows
        /// branchfullname and carries Branchid as its value. A placeholder is inserted at index 0
        /// after binding, so real branches start at index 1. The dropdown handler and the export
        /// guards treat index 0 as "no branch". With no rows, the list is left as it was.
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
        /// Same binding for multi-branch users, using GetBranchOnLoginValues8. ActiveCall needs
        /// this list filled first because it selects an item by its text.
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
        /// Chooses the branch to show on first load and applies its rights and license. It reads
        /// the stored alias, falls back to the first branch when none is stored, and swaps in the
        /// first branch when the lookup below matches. It then selects the matching dropdown item,
        /// loads rights by branch id and the license through company-detail and invoice rows, and
        /// either denies access or sets button states and loads the report.
        /// </summary>
        public void ActiveCall()
        {
            string QL_ActiveValue = @"select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(QL_ActiveValue);
            // When no alias was ever stored, the ExecuteScalar result compares equal to the empty
            // string, and GetFirstBranch7 supplies one from the session HQ and user id.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            }

            // Looks in the alias's own branches table for a row named after the alias with
            // branchID 1. The alias is spliced in both as schema name and as a string literal.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");

            // When that row exists, the alias is replaced by the first branch and persisted
            // through UPDATEBRANCH, so the next first load starts from the replacement.
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;

            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            // Precondition: an item with exactly this text must already be in the list. FindByText
            // returns null otherwise, and setting Selected then throws.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            #region "User rights"

            // Branch id used for the rights lookup. When the name lookup returns empty, rights are
            // looked up for Session["Fistbranch"] instead.
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            if (Branchidval != "")
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }

            // Same four-flag copy as in Page_Load. A lookup with no rows leaves the earlier
            // Session flags in force for the checks that follow.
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
            #endregion


            // Takes the company-detail id for the selected item's Branchid together with the
            // alias, then the portal type of that company from invoicedetails. The portal type
            // selects the license row below.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            // When no license row is found, Session["L_MothlySales"] keeps whatever an earlier
            // lookup stored.
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_MothlySales = DtLicense.Rows[0]["MONTHLYSALE"].ToString();
                Session["L_MothlySales"] = L_MothlySales;
            }

            if (Session["L_MothlySales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // Write flag N disables Generate, and download flag N disables all three export
                // buttons. Only the enabled state changes; btnExcel_Click and
                // btnProductExcel_Click repeat the download check on the server.
                if (Session["Write_Acess"].ToString() == "N")
                {
                    btnGenerate.Enabled = false;
                }

                if (Session["Isdowld_Acess"].ToString() == "N")
                {
                    btnExcel.Enabled = false;
                    btnMonthlycondiment.Enabled = false;
                    btnProductExcel.Enabled = false;
                }

                // Both dates are HTML-encoded once, and the encoded text feeds both the banner and
                // the query parameters.
                string FormDate = Encoder.HtmlEncode(txtFromDt.Text);
                string ToDate = Encoder.HtmlEncode(txtToDt.Text);

                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;&nbsp;" + FormDate.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + ToDate.Trim();
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

                // The alias is derived again from the selected item's text, so it follows the item
                // that was just selected by name.
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                cd_BranchAlias = Cmb_BranchName;
                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;

                LoadMonthlySalesMainQuery(cd_BranchAlias, FormDate.Trim(), ToDate.Trim());

                // Holds the request thread for two seconds after the report is bound. With the
                // one-second pause inside LoadMonthlySalesMainQuery, a first load through
                // ActiveCall takes at least three seconds.
                System.Threading.Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Handles a new dropdown selection. Index 0 is the placeholder, so choosing it redirects
        /// to a fresh GET of this page, where the first-load logic of Page_Load runs again. For a
        /// real branch it reloads rights for that Branchid, resolves alias and license, applies the
        /// deny and disable rules, loads the report, and stores the alias as the user's
        /// ActiveValue.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("MonthlySale.aspx");
            }
            else
            {
                #region "User rights"
                // Rights are keyed by the item's value, which is the Branchid column bound in
                // LoadBranchName4SuperAdmin or LoadBranchName.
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
                #endregion

                
                BranchFullName = cmbBranches.SelectedItem.Text;
                // Alias used for the license lookup; the same conversion is repeated below before
                // the report loads.
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + cd_BranchAlias + "';");
                RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                if (DtLicense.Rows.Count > 0)
                {
                    L_MothlySales = DtLicense.Rows[0]["MONTHLYSALE"].ToString();
                    Session["L_MothlySales"] = L_MothlySales;
                }

                // License flag or page flag N redirects to DeniedPage.aspx, and the redirect ends
                // the request, so the ActiveValue update at the end of the method is skipped.
                if (Session["L_MothlySales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (Session["Write_Acess"].ToString() == "N")
                    {
                        btnGenerate.Enabled = false;
                    }

                    if (Session["Isdowld_Acess"].ToString() == "N")
                    {
                        btnExcel.Enabled = false;
                        btnMonthlycondiment.Enabled = false;
                        btnProductExcel.Enabled = false;
                    }

                    // The encoded dates are used for both the banner and the report parameters, as
                    // in ActiveCall.
                    string FormDate = Encoder.HtmlEncode(txtFromDt.Text);
                    string ToDate = Encoder.HtmlEncode(txtToDt.Text);

                    lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;&nbsp;" + FormDate.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + ToDate.Trim();
                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    cd_BranchAlias = Cmb_BranchName;
                    BraNam = cd_BranchAlias;
                    FDate = txtFromDt.Text;
                    TDate = txtToDt.Text;

                    LoadMonthlySalesMainQuery(cd_BranchAlias, FormDate.Trim(), ToDate.Trim());
                }
            }

            // Reached only when the report was allowed, because the placeholder case and the
            // denial case both redirect and end the request. Storing the alias makes ActiveCall
            // pick this branch on the next first load.
            UPDATEBRANCH(cd_BranchAlias);
        }

        /// <summary>
        /// Stores the given alias as usermaster.ActiveValue for the session user. The as-cast
        /// yields null when UserId is missing or stored as a non-string, and either case redirects
        /// to Login.aspx without writing. The parameter shadows the ActiveCallvalue field, so the
        /// field itself is left unchanged.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = @"Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        #endregion

        #region "LOAD MONTHLY SALE DETAILS"
        /// <summary>
        /// Reloads the report for the dropdown's selected branch and the current date boxes. It
        /// reads cmbBranches.SelectedItem, so it depends on the dropdown having a selected item.
        /// ActiveCall and the dropdown handler disable this button when the write flag is N.
        /// </summary>
        protected void btnGenerate_Click(object sender, EventArgs e)
        {
            string FormDate = Encoder.HtmlEncode(txtFromDt.Text);
            string ToDate = Encoder.HtmlEncode(txtToDt.Text);

            lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;&nbsp;" + FormDate.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + ToDate.Trim();
            idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

            Curr_BranchFullName = cmbBranches.SelectedItem.Text;
            // The selected item's display text is converted to the alias that becomes the schema
            // name in the query.
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

           

            BraNam = cd_BranchAlias;
            FDate = txtFromDt.Text;
            TDate = txtToDt.Text;

            LoadMonthlySalesMainQuery(cd_BranchAlias, FormDate.Trim(), ToDate.Trim());
        }

        protected void LoadMonthlySalesMainQuery(string BranchAlias, string D1, string D2)
        {
            // Pauses the request for one second on every call.
            System.Threading.Thread.Sleep(1000);

            // Each of the twelve inner SELECTs keeps payments from one calendar month, sums them
            // per day of month into that month's column, and puts 0.00 in the other eleven. UNION
            // ALL stacks the slices, and the outer GROUP BY TransDay folds them into one row per
            // day. For example, payments of 10 and 5 on the 3rd of March and 7 on the 3rd of April
            // give row 3 with Mar 15.00, Apr 7.00 and 0.00 elsewhere.
            string Query = @"Select TransDay,Format(Sum(Jan),2) as Jan ,Format(Sum(Feb),2) as Feb ,Format(Sum(Mar),2) as Mar,Format(Sum(Apr),2) as Apr,Format(Sum(May),2) as May,Format(Sum(Jun),2) as Jun,Format(Sum(Jul),2) as Jul,Format(Sum(Aug),2) as Aug,Format(Sum(Sep),2) as Sep,Format(Sum(Oct),2) as Oct,Format(Sum(Nov),2) as Nov,Format(Sum(Dece),2) as Dece From (
                                                Select Day(Tp.BusinessDate) as TransDay, IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Jan, 0.00 as Feb,0.00 as Mar,0.00 as Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID  Where Tp.BusinessDate between @D1  and  @D2  And T.TransStatus in (2,3,4)  And Month(Tp.BusinessDate)='01'  Group by Day(Tp.BusinessDate)
                                                Union All
                                                Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Feb,0.00 as Mar,0.00 as Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID  Where Tp.BusinessDate between @D1 and @D2  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='02' Group by Day(Tp.BusinessDate)
                                                Union All
                                                Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Mar,0.00 as Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @D1 and @D2    And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='03' Group by Day(Tp.BusinessDate)
                                                Union All
                                                Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @D1 and @D2  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='04' Group by Day(Tp.BusinessDate)
                                                Union All
                                                Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @D1 and @D2  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='05' Group by Day(Tp.BusinessDate)
                                                Union All
                                                Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @D1 and @D2  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='06' Group by Day(Tp.BusinessDate)
                                                Union All
                                                Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @D1 and @D2  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='07' Group by Day(Tp.BusinessDate)
                                                Union All
                                                Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @D1 and @D2  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='08' Group by Day(Tp.BusinessDate)
                                                Union All
                                                Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @D1 and @D2  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='09' Group by Day(Tp.BusinessDate)
                                                Union All
                                                Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @D1 and @D2  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='10' Group by Day(Tp.BusinessDate)
                                                Union All
                                                Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @D1 and @D2  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='11' Group by Day(Tp.BusinessDate)
                                                Union All
                                                Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @D1 and @D2  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='12' Group by Day(Tp.BusinessDate) 
                                                ) as K Group by K.TransDay Order by 1";

            // string.Format replaces only {0}, so the @D1 and @D2 markers survive for the
            // parameter array. Month() alone picks the column, so a range covering two years adds
            // both years' same months into one column, for example two Januaries into Jan.
            string MyCon2 = string.Format(Query, BranchAlias);


            // Although Trans is left-joined, the TransStatus IN (2,3,4) test drops payments with
            // no matching Trans row, because a NULL status is never in the list.
            MySqlParameter[] objload = 
            { 
                 new MySqlParameter("@D1",D1),
                 new MySqlParameter("@D2",D2)                 
            };

            // Format(...,2) returns text with two decimals and thousands separators; for example
            // 1234.5 becomes "1,234.50". That text is what the grid shows and what
            // grd_RowDataBound compares with "0.00".
            Dt1 = ObjMain.NewGetData_DT(MyCon2, objload);

            GridView1.DataSource = Dt1;

            foreach (DataRow dr3 in Dt1.Rows)
            {
                totalJan = totalJan + Convert.ToDouble(dr3["Jan"]);
                if (Convert.ToDouble(dr3["Jan"]) > 0)
                {
                    totalWJan = totalWJan + 1;
                }

                totalFeb = totalFeb + Convert.ToDouble(dr3["Feb"]);
                if (Convert.ToDouble(dr3["Feb"]) > 0)
                {
                    totalWFeb = totalWFeb + 1;
                }

                totalMar = totalMar + Convert.ToDouble(dr3["Mar"]);
                if (Convert.ToDouble(dr3["Mar"]) > 0)
                {
                    totalWMar = totalWMar + 1;
                }

                totalApr = totalApr + Convert.ToDouble(dr3["Apr"]);
                if (Convert.ToDouble(dr3["Apr"]) > 0)
                {
                    totalWApr = totalWApr + 1;
                }

                totalMay = totalMay + Convert.ToDouble(dr3["May"]);
                if (Convert.ToDouble(dr3["May"]) > 0)
                {
                    totalWMay = totalWMay + 1;
                }

                totalJun = totalJun + Convert.ToDouble(dr3["Jun"]);
                if (Convert.ToDouble(dr3["Jun"]) > 0)
                {
                    totalWJun = totalWJun + 1;
                }

                totalJul = totalJul + Convert.ToDouble(dr3["Jul"]);
                if (Convert.ToDouble(dr3["Jul"]) > 0)
                {
                    totalWJul = totalWJul + 1;
                }

                totalAug = totalAug + Convert.ToDouble(dr3["Aug"]);
                if (Convert.ToDouble(dr3["Aug"]) > 0)
                {
                    totalWAug = totalWAug + 1;
                }

                totalSep = totalSep + Convert.ToDouble(dr3["Sep"]);
                if (Convert.ToDouble(dr3["Sep"]) > 0)
                {
                    totalWSep = totalWSep + 1;
                }

                totalOct = totalOct + Convert.ToDouble(dr3["Oct"]);
                if (Convert.ToDouble(dr3["Oct"]) > 0)
                {
                    totalWOct = totalWOct + 1;
                }

                totalNov = totalNov + Convert.ToDouble(dr3["Nov"]);
                if (Convert.ToDouble(dr3["Nov"]) > 0)
                {
                    totalWNov = totalWNov + 1;
                }

                // December's column is named Dece in the query, so the row is read under that name
                // while the fields keep the Dec spelling.
                totalDec = totalDec + Convert.ToDouble(dr3["Dece"]);
                if (Convert.ToDouble(dr3["Dece"]) > 0)
                {
                    totalWDec = totalWDec + 1;
                }
            }

            // Binding raises grd_RowDataBound for each data row and for the footer, and the footer
            // handler reads the totals summed in the loop above.
            GridView1.DataBind();
        }

        /// <summary>
        /// An empty override lets GridView1.RenderControl write into a private HtmlTextWriter
        /// during exports. The base Page implementation throws when such a control is rendered
        /// outside the page's server form.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }
        #endregion

        /// <summary>
        /// Sends the day-by-month grid as an .xls download. The SelectedIndex test passes for a
        /// real branch and for an empty dropdown, whose SelectedIndex is -1; only the placeholder
        /// at index 0 produces no file. Without download rights an alert is registered and nothing
        /// is sent. Otherwise the grid is reloaded for the session branch when the dropdown is
        /// hidden, or for the selected item's alias when visible, then rendered into the response.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            string FormDate = Encoder.HtmlEncode(txtFromDt.Text);
            string ToDate = Encoder.HtmlEncode(txtToDt.Text);

            if (cmbBranches.SelectedIndex != 0)
            {
                if (Session["Isdowld_Acess"].ToString() == "N")
                {
                    // The alert script is registered on the current page handler through
                    // ScriptManager, so it runs when the postback response loads.
                    Page page = HttpContext.Current.Handler as Page;
                    string message = "No Access To download";
                    ScriptManager.RegisterStartupScript(page, page.GetType(), "err_msg",
                        "alert('" + message + "');", true);
                }
                else
                {
                    if (!cmbBranches.Visible)
                    {
                        string Query = @"Select TransDay,Format(Sum(Jan),2) as Jan ,Format(Sum(Feb),2) as Feb ,Format(Sum(Mar),2) as Mar,Format(Sum(Apr),2) as Apr,Format(Sum(May),2) as May,Format(Sum(Jun),2) as Jun,Format(Sum(Jul),2) as Jul,Format(Sum(Aug),2) as Aug,Format(Sum(Sep),2) as Sep,Format(Sum(Oct),2) as Oct,Format(Sum(Nov),2) as Nov,Format(Sum(Dece),2) as Dece From (
                                                    Select Day(Tp.BusinessDate) as TransDay, IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Jan, 0.00 as Feb,0.00 as Mar,0.00 as Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID  Where Tp.BusinessDate between  @StartDT and @EndDt  And T.TransStatus in (2,3,4)  And Month(Tp.BusinessDate)='01'  Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Feb,0.00 as Mar,0.00 as Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID  Where Tp.BusinessDate between @StartDT and @EndDt   And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='02' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Mar,0.00 as Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between  @StartDT and  @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='03' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='04' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='05' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='06' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='07' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='08' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='09' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='10' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='11' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='12' Group by Day(Tp.BusinessDate) 
                                                    ) as K Group by K.TransDay Order by 1";

                        string MyCon2 = string.Format(Query, Session["Branch_HQ"].ToString());
                        DataTable Dt1 = new DataTable();

                        MySqlParameter[] objload = 
                        { 
                             new MySqlParameter("@StartDT",FormDate),
                             new MySqlParameter("@EndDt",ToDate)                 
                        };

                        Dt1 = ObjMain.NewGetData_DT(MyCon2, objload);

                        // Clearing and buffering before the headers keeps page output already
                        // written out of the file. The attachment header and Excel content type
                        // make the browser save the HTML as MonthlySale.xls.
                        Response.Clear();
                        Response.Buffer = true;

                        Response.AddHeader("content-disposition", "attachment;filename=MonthlySale.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";

                        using (StringWriter sw = new StringWriter())
                        {
                            HtmlTextWriter hw = new HtmlTextWriter(sw);
                            // Paging is switched off before the reload so that every day row is
                            // rendered into the file, not just one page of rows.
                            GridView1.AllowPaging = false;

                            //Change the Header Row back to white color
                            LoadMonthlySalesMainQuery(Session["Branch_HQ"].ToString(), Encoder.HtmlEncode(txtFromDt.Text), Encoder.HtmlEncode(txtToDt.Text));
                            // Must follow the reload just above, because HeaderRow exists only
                            // after GridView1 has been bound. The header row is set white, and
                            // then each header cell takes the header style colour, which overrides
                            // the row colour for that cell.
                            GridView1.HeaderRow.BackColor = System.Drawing.ColorTranslator.FromHtml("#ffffff");
                            //Apply style to Individual Cells
                            foreach (TableCell cell in GridView1.HeaderRow.Cells)
                            {
                                cell.BackColor = GridView1.HeaderStyle.BackColor;
                            }

                            foreach (GridViewRow row in GridView1.Rows)
                            {
                                // Data rows are first set white, then each cell is coloured. Even
                                // RowIndex values 0, 2, 4 get the alternating-row colour and odd
                                // ones get the normal row colour, so the first day row takes the
                                // alternating colour.
                                row.BackColor = System.Drawing.ColorTranslator.FromHtml("#ffffff");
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
                                    // The textmode class ties each data cell to the
                                    // mso-number-format rule written into the response below.
                                    cell.CssClass = "textmode";
                                }
                            }

                            // Renders the grid into the StringWriter; this call is why
                            // VerifyRenderingInServerForm is overridden.
                            GridView1.RenderControl(hw);

                            //style to format numbers to string
                            string style = @"<style> .textmode { mso-number-format:\@; } </style>";
                            // mso-number-format:\@ marks textmode cells as text, so Excel keeps
                            // values as written, such as "1,234.50", instead of converting them.
                            // The style block goes out before the table markup.
                            Response.Write(style);

                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            // Response.End stops the request after the flush, so the page's own
                            // markup is not appended after the spreadsheet HTML.
                            Response.End();
                        }
                    }
                    else
                    {
                        // Dropdown visible: the schema is the alias behind the selected display
                        // name. The grid reload below passes the raw box text rather than the
                        // encoded copies.
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                        string Query = @"Select TransDay,Format(Sum(Jan),2) as Jan ,Format(Sum(Feb),2) as Feb ,Format(Sum(Mar),2) as Mar,Format(Sum(Apr),2) as Apr,Format(Sum(May),2) as May,Format(Sum(Jun),2) as Jun,Format(Sum(Jul),2) as Jul,Format(Sum(Aug),2) as Aug,Format(Sum(Sep),2) as Sep,Format(Sum(Oct),2) as Oct,Format(Sum(Nov),2) as Nov,Format(Sum(Dece),2) as Dece From (
                                                    Select Day(Tp.BusinessDate) as TransDay, IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Jan, 0.00 as Feb,0.00 as Mar,0.00 as Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID  Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4)  And Month(Tp.BusinessDate)='01'  Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Feb,0.00 as Mar,0.00 as Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID  Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='02' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Mar,0.00 as Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='03' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt   And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='04' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='05' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='06' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='07' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='08' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Sep, 0.00 as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4)  And Month(Tp.BusinessDate)='09' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Oct,0.00 as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='10' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Nov,0.00 as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='11' Group by Day(Tp.BusinessDate)
                                                    Union All
                                                    Select Day(Tp.BusinessDate) as TransDay, 0.00 as Jan, 0.00 as Feb, 0.00 Mar,0.00 Apr,0.00 as May,0.00 as Jun,0.00 as Jul,0.00 as Aug,0.00 as Sep, 0.00 as Oct,0.00 as Nov,IF(Tp.PaymentAmount Is Null,0,Sum(Tp.PaymentAmount)) as Dece From {0}.Transpayment Tp Left Join {0}.Trans T on Tp.TransID=T.TransID Where Tp.BusinessDate between  @StartDT and @EndDt  And T.TransStatus in (2,3,4) And Month(Tp.BusinessDate)='12' Group by Day(Tp.BusinessDate) 
                                                    ) as K Group by K.TransDay";

                        string MyCon2 = string.Format(Query, Cmb_BranchName);
                        DataTable Dt1 = new DataTable();

                        MySqlParameter[] objload = 
                        { 
                             new MySqlParameter("@StartDT",FormDate),
                             new MySqlParameter("@EndDt",ToDate)                 
                        };

                        Dt1 = ObjMain.NewGetData_DT(MyCon2, objload);

                        Response.Clear();
                        Response.Buffer = true;

                        Response.AddHeader("content-disposition", "attachment;filename=MonthlySale.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";

                        using (StringWriter sw = new StringWriter())
                        {
                            HtmlTextWriter hw = new HtmlTextWriter(sw);
                            GridView1.AllowPaging = false;

                            //Change the Header Row back to white color
                            LoadMonthlySalesMainQuery(Cmb_BranchName, txtFromDt.Text, txtToDt.Text);
                            // Same styling as the hidden-dropdown case: white header row with
                            // header-coloured cells, even rows in the alternating colour, odd rows
                            // in the row colour, and every cell textmode.
                            GridView1.HeaderRow.BackColor = System.Drawing.ColorTranslator.FromHtml("#ffffff");
                            //Apply style to Individual Cells
                            foreach (TableCell cell in GridView1.HeaderRow.Cells)
                            {
                                cell.BackColor = GridView1.HeaderStyle.BackColor;
                            }

                            foreach (GridViewRow row in GridView1.Rows)
                            {
                                row.BackColor = System.Drawing.ColorTranslator.FromHtml("#ffffff");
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
                            // The grid rendered here is the one rebound by
                            // LoadMonthlySalesMainQuery just above.
                            GridView1.RenderControl(hw);

                            //style to format numbers to string
                            string style = @"<style> .textmode { mso-number-format:\@; } </style>";
                            Response.Write(style);

                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            // Ends the request once the style block and table have been flushed,
                            // as in the other download path.
                            Response.End();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exports sales per category and item, with a quantity and an amount for each month, over
        /// the From–To range. The index guard and the download check work as in btnExcel_Click.
        /// With the dropdown hidden, the session branch is queried and rendered through a new
        /// GridView. With it visible, the selected branch's alias is used, the table passes through
        /// Session["MonthlyProduct"], and a separate local grid is rendered.
        /// </summary>
        protected void btnProductExcel_Click(object sender, EventArgs e)
        {
            string FormDate = Encoder.HtmlEncode(txtFromDt.Text);
            string ToDate = Encoder.HtmlEncode(txtToDt.Text);

            if (cmbBranches.SelectedIndex != 0)
            {
                if (Session["Isdowld_Acess"].ToString() == "N")
                {
                    Page page = HttpContext.Current.Handler as Page;
                    string message = "No Access To download";
                    ScriptManager.RegisterStartupScript(page, page.GetType(), "err_msg",
                        "alert('" + message + "');", true);
                }
                else
                {
                    if (!cmbBranches.Visible)
                    {
                        // Twelve month slices of TransDetail joined to Trans and
                        // InventoryCategories. Each keeps items with ItemStatus 0 in transactions
                        // with status 2, 3 or 4 and sums Qty and Amount per category and item
                        // description into that month's pair of columns. The outer query groups on
                        // category and description, so an item sold in January and March ends as
                        // one row with both pairs filled. Quantities stay numeric; amounts become
                        // text through Format(...,2).
                        string Query = @"Select CategoryName as CategoryName,InventoryDesc as InventoryDesc, Sum(Jan_Qty) as Jan_Qty,Format(Sum(Jan_Amt),2) as Jan_Amt, Sum(Feb_Qty) as Feb_Qty,Format(Sum(Feb_Amt),2) as Feb_Amt, Sum(Mar_Qty) as Mar_Qty,Format(Sum(Mar_Amt),2) as Mar_Amt, Sum(Apr_Qty) as Apr_Qty,Format(Sum(Apr_Amt),2) as Apr_Amt, Sum(May_Qty) as May_Qty,Format(Sum(May_Amt),2) as May_Amt, Sum(Jun_Qty) as Jun_Qty,Format(Sum(Jun_Amt),2) as Jun_Amt, Sum(Jul_Qty) as Jul_Qty,Format(Sum(Jul_Amt),2) as Jul_Amt, Sum(Aug_Qty) as Aug_Qty,Format(Sum(Aug_Amt),2) as Aug_Amt, Sum(Sep_Qty) as Sep_Qty,Format(Sum(Sep_Amt),2) as Sep_Amt, Sum(Oct_Qty) as Oct_Qty,Format(Sum(Oct_Amt),2) as Oct_Amt, Sum(Nov_Qty) as Nov_Qty,Format(Sum(Nov_Amt),2) as Nov_Amt ,Sum(Dec_Qty) as Dec_Qty,Format(Sum(Dec_Amt),2) as Dec_Amt From (
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Jan_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between  @StartDT and  @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='01' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Feb_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and  @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='02' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Mar_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and  @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='03' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Apr_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and  @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='04' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as May_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and  @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='05' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Jun_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber  Where T.BusinessDate between @StartDT and  @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0  And Month(T.BusinessDate)='06' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Jun_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Jun_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and  @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='07' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Aug_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and  @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='08' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Sep_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and  @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='09' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Oct_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and  @EndDt   And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='10' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Nov_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and  @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='11' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Dec_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and  @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='12' Group by IC.CategoryName,TD.InventoryDesc  
                                                            ) As K Group by K.CategoryName, K.InventoryDesc Order by 1,2;";

                        // UNION ALL takes column names from the first SELECT and matches later
                        // slices by position, so each slice's value lands in its own month's
                        // column whatever aliases that slice writes.
                        string MyCon2 = string.Format(Query, Session["Branch_HQ"].ToString());

                        MySqlParameter[] objload = 
                        { 
                             new MySqlParameter("@StartDT",FormDate),
                             new MySqlParameter("@EndDt",ToDate)                 
                        };

                        Dt1 = ObjMain.NewGetData_DT(MyCon2, objload);

                        Response.Clear();
                        Response.Buffer = true;

                        // This path names the file MonthlyProductExport.xls; the dropdown path
                        // below names it MonthlyProduct.xls.
                        Response.AddHeader("content-disposition", "attachment;filename=MonthlyProductExport.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";

                        using (StringWriter sw = new StringWriter())
                        {
                            HtmlTextWriter hw = new HtmlTextWriter(sw);
                            // GridView1 is replaced by a fresh GridView that is never added to the
                            // page. With AutoGenerateColumns at its default, it builds one column
                            // per table column: category, description and 24 month columns, 26 in
                            // all.
                            GridView1 = new GridView();
                            GridView1.AllowPaging = false;

                            //Change the Header Row back to white color
                            GridView1.DataSource = Dt1;
                            GridView1.DataBind();
                            // A new GridView starts with empty style colours, so the colours
                            // copied from HeaderStyle, AlternatingRowStyle and RowStyle add
                            // nothing. The white set on the header row and data rows remains
                            // visible.
                            GridView1.HeaderRow.BackColor = System.Drawing.ColorTranslator.FromHtml("#ffffff");
                            //Apply style to Individual Cells
                            foreach (TableCell cell in GridView1.HeaderRow.Cells)
                            {
                                cell.BackColor = GridView1.HeaderStyle.BackColor;
                            }

                            foreach (GridViewRow row in GridView1.Rows)
                            {
                                row.BackColor = System.Drawing.ColorTranslator.FromHtml("#ffffff");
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
                            // Same text-format rule as the day-by-month export, applied through
                            // the textmode class set on every cell above.
                            Response.Write(style);

                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            Response.End();
                        }
                    }
                    else
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                        string Query = @"Select CategoryName as CategoryName,InventoryDesc as InventoryDesc, Sum(Jan_Qty) as Jan_Qty,Format(Sum(Jan_Amt),2) as Jan_Amt, Sum(Feb_Qty) as Feb_Qty,Format(Sum(Feb_Amt),2) as Feb_Amt, Sum(Mar_Qty) as Mar_Qty,Format(Sum(Mar_Amt),2) as Mar_Amt, Sum(Apr_Qty) as Apr_Qty,Format(Sum(Apr_Amt),2) as Apr_Amt, Sum(May_Qty) as May_Qty,Format(Sum(May_Amt),2) as May_Amt, Sum(Jun_Qty) as Jun_Qty,Format(Sum(Jun_Amt),2) as Jun_Amt, Sum(Jul_Qty) as Jul_Qty,Format(Sum(Jul_Amt),2) as Jul_Amt, Sum(Aug_Qty) as Aug_Qty,Format(Sum(Aug_Amt),2) as Aug_Amt, Sum(Sep_Qty) as Sep_Qty,Format(Sum(Sep_Amt),2) as Sep_Amt, Sum(Oct_Qty) as Oct_Qty,Format(Sum(Oct_Amt),2) as Oct_Amt, Sum(Nov_Qty) as Nov_Qty,Format(Sum(Nov_Amt),2) as Nov_Amt ,Sum(Dec_Qty) as Dec_Qty,Format(Sum(Dec_Amt),2) as Dec_Amt From (
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Jan_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between  @StartDT and   @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='01' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Feb_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and   @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='02' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Mar_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between  @StartDT and   @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='03' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Apr_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and   @EndDt   And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='04' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as May_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and   @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='05' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Jun_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and   @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='06' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Jun_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Jun_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and   @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='07' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Aug_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and   @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='08' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Sep_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and   @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='09' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Oct_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and   @EndDt   And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='10' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Nov_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Nov_Amt,0 as Dec_Qty,0 as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and   @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='11' Group by IC.CategoryName,TD.InventoryDesc 
                                                            UNION ALL 
                                                            Select IC.CategoryName as CategoryName, TD.InventoryDesc as InventoryDesc, 0 as Jan_Qty,0 as Jan_Amt,0 as Feb_Qty,0 as Feb_Amt,0 as Mar_Qty,0 as Mar_Amt,0 as Apr_Qty,0 as Apr_Amt,0 as May_Qty,0 as May_Amt,0 as Jun_Qty,0 as Jun_Amt, 0 as Jul_Qty,0 as Jul_Amt,0 as Aug_Qty,0 as Aug_Amt,0 as Sep_Qty,0 as Sep_Amt,0 as Oct_Qty,0 as Oct_Amt,0 as Nov_Qty,0 as Nov_Amt,IF(TD.Qty Is Null,0,Sum(TD.Qty)) as Dec_Qty, IF(TD.Amount IS Null,0,Sum(TD.Amount)) as Dec_Amt From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID=T.TransID Left Outer Join {0}.InventoryCategories IC on TD.CategoryNumber=IC.CategoryNumber Where T.BusinessDate between @StartDT and   @EndDt  And T.TransStatus in (2,3,4) And TD.ItemStatus=0 And Month(T.BusinessDate)='12' Group by IC.CategoryName,TD.InventoryDesc  
                                                            ) As K Group by K.CategoryName, K.InventoryDesc Order by 1,2;";

                        string MyCon2 = string.Format(Query, Cmb_BranchName);

                        MySqlParameter[] objload = 
                        { 
                             new MySqlParameter("@StartDT",FormDate),
                             new MySqlParameter("@EndDt",ToDate)                 
                        };

                        Dt1 = ObjMain.NewGetData_DT(MyCon2, objload);
                        // The table is stored in Session and read straight back, and the session
                        // copy is what GridView2 binds. It stays in Session after the request
                        // ends.
                        Session["MonthlyProduct"] = Dt1;

                        DTSession = ((DataTable)Session["MonthlyProduct"]);

                        // GridView2 is local, never added to the page, and builds its columns from
                        // the table.
                        GridView GridView2 = new GridView();

                        GridView2.AllowPaging = false;

                        GridView2.DataSource = DTSession;
                        GridView2.DataBind();

                        Response.Clear();
                        Response.Buffer = true;

                        Response.AddHeader("content-disposition", "attachment;filename=MonthlyProduct.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";

                        StringWriter sw = new StringWriter();
                        HtmlTextWriter hw = new HtmlTextWriter(sw);

                        // Each data row gets class textmode, but the style written below targets
                        // td elements directly, so data cells are text-formatted whatever their
                        // class.
                        for (int r = 0; r < GridView2.Rows.Count; r++)
                        {
                            GridView2.Rows[r].Attributes.Add("class", "textmode");
                        }

                        GridView2.RenderControl(hw);

                        //style to format numbers to string
                        string style = @"<style> td { mso-number-format:\@; } </style>";
                        // The style block precedes the table in the output, and Response.End below
                        // ends the request so no page markup follows.
                        Response.Write(style);
                        Response.Output.Write(sw.ToString());
                        Response.Flush();
                        Response.End();
                    }
                }
            }
        }

        /// <summary>
        /// Called by GridView1 for every row it binds. For data rows, a month label whose text is
        /// exactly "0.00" turns its cell red and bold; Cells[1] is January through Cells[12]
        /// December, and cell 0 is not touched. For the footer, it prints totals, sales-day counts
        /// and averages. Every label id used must exist in the grid's template, because FindControl
        /// returns null otherwise and the next property access throws.
        /// </summary>
        protected void grd_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblJan = (Label)e.Row.FindControl("lblJan");
                TableCell cellJan = e.Row.Cells[1];
                // Only an exact match counts, because the label holds Format(...,2) text. A value
                // such as "0.40" or "1,000.00" stays unstyled.
                if (lblJan.Text == "0.00")
                {
                    cellJan.ForeColor = Color.Red;
                    cellJan.Font.Bold = true;
                }

                // February through December repeat the January test, each reading its own label
                // and the cell whose index equals the month number.
                Label lblFeb = (Label)e.Row.FindControl("lblFeb");
                TableCell cellFeb = e.Row.Cells[2];
                if (lblFeb.Text == "0.00")
                {
                    cellFeb.ForeColor = Color.Red;
                    cellFeb.Font.Bold = true;
                }

                Label lblMar = (Label)e.Row.FindControl("lblMar");
                TableCell cellMar = e.Row.Cells[3];
                if (lblMar.Text == "0.00")
                {
                    cellMar.ForeColor = Color.Red;
                    cellMar.Font.Bold = true;
                }

                Label lblApr = (Label)e.Row.FindControl("lblApr");
                TableCell cellApr = e.Row.Cells[4];
                if (lblApr.Text == "0.00")
                {
                    cellApr.ForeColor = Color.Red;
                    cellApr.Font.Bold = true;
                }

                Label lblMay = (Label)e.Row.FindControl("lblMay");
                TableCell cellMay = e.Row.Cells[5];
                if (lblMay.Text == "0.00")
                {
                    cellMay.ForeColor = Color.Red;
                    cellMay.Font.Bold = true;
                }

                Label lblJun = (Label)e.Row.FindControl("lblJun");
                TableCell cellJun = e.Row.Cells[6];
                if (lblJun.Text == "0.00")
                {
                    cellJun.ForeColor = Color.Red;
                    cellJun.Font.Bold = true;
                }

                Label lblJul = (Label)e.Row.FindControl("lblJul");
                TableCell cellJul = e.Row.Cells[7];
                if (lblJul.Text == "0.00")
                {
                    cellJul.ForeColor = Color.Red;
                    cellJul.Font.Bold = true;
                }

                Label lblAug = (Label)e.Row.FindControl("lblAug");
                TableCell cellAug = e.Row.Cells[8];
                if (lblAug.Text == "0.00")
                {
                    cellAug.ForeColor = Color.Red;
                    cellAug.Font.Bold = true;
                }

                Label lblSep = (Label)e.Row.FindControl("lblSep");
                TableCell cellSep = e.Row.Cells[9];
                if (lblSep.Text == "0.00")
                {
                    cellSep.ForeColor = Color.Red;
                    cellSep.Font.Bold = true;
                }

                Label lblOct = (Label)e.Row.FindControl("lblOct");
                TableCell cellOct = e.Row.Cells[10];
                if (lblOct.Text == "0.00")
                {
                    cellOct.ForeColor = Color.Red;
                    cellOct.Font.Bold = true;
                }

                Label lblNov = (Label)e.Row.FindControl("lblNov");
                TableCell cellNov = e.Row.Cells[11];
                if (lblNov.Text == "0.00")
                {
                    cellNov.ForeColor = Color.Red;
                    cellNov.Font.Bold = true;
                }

                Label lblDec = (Label)e.Row.FindControl("lblDec");
                TableCell cellDec = e.Row.Cells[12];
                if (lblDec.Text == "0.00")
                {
                    cellDec.ForeColor = Color.Red;
                    cellDec.Font.Bold = true;
                }
            }

            if (e.Row.RowType == DataControlRowType.Footer)
            {
                Label lbltotalJan = (Label)e.Row.FindControl("lbltotalJan");
                // {0:n} adds group separators and the culture's default decimal digits; under
                // en-US, 12345.5 prints as 12,345.50. The total comes from the loop in
                // LoadMonthlySalesMainQuery.
                lbltotalJan.Text = string.Format("{0:n}", totalJan);
                Label lbltotalWJan = (Label)e.Row.FindControl("lbltotalWJan");
                // Count of days in the month with an amount above zero, printed as a plain
                // integer.
                lbltotalWJan.Text = totalWJan.ToString();
                Label lblavgJan = (Label)e.Row.FindControl("lblavgJan");
                // Average per sales day, rounded to one decimal: a total of 1000 over 3 days gives
                // 333.333…, rounded to 333.3 and shown as 333.30. Dividing a double by an int is
                // done in double arithmetic, so a zero count does not throw.
                avgJan = Math.Round((totalJan / totalWJan), 1);
                // A positive total always comes with a count of at least 1, so a zero count means
                // a total of 0 or less. Then 0/0 gives NaN and a negative total gives negative
                // infinity; neither is above zero, so the label shows zero formatted with {0:n}.
                if (avgJan > 0)
                {
                    lblavgJan.Text = string.Format("{0:n}", avgJan);
                }
                else
                {
                    lblavgJan.Text = string.Format("{0:n}", 0d);
                }

                Label lbltotalFeb = (Label)e.Row.FindControl("lbltotalFeb");
                lbltotalFeb.Text = string.Format("{0:n}", totalFeb);
                Label lbltotalWFeb = (Label)e.Row.FindControl("lbltotalWFeb");
                lbltotalWFeb.Text = totalWFeb.ToString();
                Label lblavgFeb = (Label)e.Row.FindControl("lblavgFeb");
                // February repeats the January steps: total, sales-day count, and an average that
                // falls back to zero when not above zero.
                avgFeb = Math.Round((totalFeb / totalWFeb), 1);
                if (avgFeb > 0)
                {
                    lblavgFeb.Text = string.Format("{0:n}", avgFeb);
                }
                else
                {
                    lblavgFeb.Text = string.Format("{0:n}", 0d);
                }

                Label lbltotalMar = (Label)e.Row.FindControl("lbltotalMar");
                lbltotalMar.Text = string.Format("{0:n}", totalMar);
                Label lbltotalWMar = (Label)e.Row.FindControl("lbltotalWMar");
                lbltotalWMar.Text = totalWMar.ToString();
                Label lblavgMar = (Label)e.Row.FindControl("lblavgMar");
                avgMar = Math.Round((totalMar / totalWMar), 1);
                if (avgMar > 0)
                {
                    lblavgMar.Text = string.Format("{0:n}", avgMar);
                }
                else
                {
                    lblavgMar.Text = string.Format("{0:n}", 0d);
                }

                Label lbltotalApr = (Label)e.Row.FindControl("lbltotalApr");
                lbltotalApr.Text = string.Format("{0:n}", totalApr);
                Label lbltotalWApr = (Label)e.Row.FindControl("lbltotalWApr");
                lbltotalWApr.Text = totalWApr.ToString();
                Label lblavgApr = (Label)e.Row.FindControl("lblavgApr");
                avgApr = Math.Round((totalApr / totalWApr), 1);
                if (avgApr > 0)
                {
                    lblavgApr.Text = string.Format("{0:n}", avgApr);
                }
                else
                {
                    lblavgApr.Text = string.Format("{0:n}", 0d);
                }

                Label lbltotalMay = (Label)e.Row.FindControl("lbltotalMay");
                lbltotalMay.Text = string.Format("{0:n}", totalMay);
                Label lbltotalWMay = (Label)e.Row.FindControl("lbltotalWMay");
                lbltotalWMay.Text = totalWMay.ToString();
                Label lblavgMay = (Label)e.Row.FindControl("lblavgMay");
                avgMay = Math.Round((totalMay / totalWMay), 1);
                if (avgMay > 0)
                {
                    lblavgMay.Text = string.Format("{0:n}", avgMay);
                }
                else
                {
                    lblavgMay.Text = string.Format("{0:n}", 0d);
                }

                Label lbltotalJun = (Label)e.Row.FindControl("lbltotalJun");
                lbltotalJun.Text = string.Format("{0:n}", totalJun);
                Label lbltotalWJun = (Label)e.Row.FindControl("lbltotalWJun");
                lbltotalWJun.Text = totalWJun.ToString();
                Label lblavgJun = (Label)e.Row.FindControl("lblavgJun");
                avgJun = Math.Round((totalJun / totalWJun), 1);
                if (avgJun > 0)
                {
                    lblavgJun.Text = string.Format("{0:n}", avgJun);
                }
                else
                {
                    lblavgJun.Text = string.Format("{0:n}", 0d);
                }

                Label lbltotalJul = (Label)e.Row.FindControl("lbltotalJul");
                lbltotalJul.Text = string.Format("{0:n}", totalJul);
                Label lbltotalWJul = (Label)e.Row.FindControl("lbltotalWJul");
                lbltotalWJul.Text = totalWJul.ToString();
                Label lblavgJul = (Label)e.Row.FindControl("lblavgJul");
                avgJul = Math.Round((totalJul / totalWJul), 1);
                if (avgJul > 0)
                {
                    lblavgJul.Text = string.Format("{0:n}", avgJul);
                }
                else
                {
                    lblavgJul.Text = string.Format("{0:n}", 0d);
                }

                Label lbltotalAug = (Label)e.Row.FindControl("lbltotalAug");
                lbltotalAug.Text = string.Format("{0:n}", totalAug);
                Label lbltotalWAug = (Label)e.Row.FindControl("lbltotalWAug");
                lbltotalWAug.Text = totalWAug.ToString();
                Label lblavgAug = (Label)e.Row.FindControl("lblavgAug");
                avgAug = Math.Round((totalAug / totalWAug), 1);
                if (avgAug > 0)
                {
                    lblavgAug.Text = string.Format("{0:n}", avgAug);
                }
                else
                {
                    lblavgAug.Text = string.Format("{0:n}", 0d);
                }

                Label lbltotalSep = (Label)e.Row.FindControl("lbltotalSep");
                lbltotalSep.Text = string.Format("{0:n}", totalSep);
                Label lbltotalWSep = (Label)e.Row.FindControl("lbltotalWSep");
                lbltotalWSep.Text = totalWSep.ToString();
                Label lblavgSep = (Label)e.Row.FindControl("lblavgSep");
                avgSep = Math.Round((totalSep / totalWSep), 1);
                if (avgSep > 0)
                {
                    lblavgSep.Text = string.Format("{0:n}", avgSep);
                }
                else
                {
                    lblavgSep.Text = string.Format("{0:n}", 0d);
                }

                Label lbltotalOct = (Label)e.Row.FindControl("lbltotalOct");
                lbltotalOct.Text = string.Format("{0:n}", totalOct);
                Label lbltotalWOct = (Label)e.Row.FindControl("lbltotalWOct");
                lbltotalWOct.Text = totalWOct.ToString();
                Label lblavgOct = (Label)e.Row.FindControl("lblavgOct");
                avgOct = Math.Round((totalOct / totalWOct), 1);
                if (avgOct > 0)
                {
                    lblavgOct.Text = string.Format("{0:n}", avgOct);
                }
                else
                {
                    lblavgOct.Text = string.Format("{0:n}", 0d);
                }

                Label lbltotalNov = (Label)e.Row.FindControl("lbltotalNov");
                lbltotalNov.Text = string.Format("{0:n}", totalNov);
                Label lbltotalWNov = (Label)e.Row.FindControl("lbltotalWNov");
                lbltotalWNov.Text = totalWNov.ToString();
                Label lblavgNov = (Label)e.Row.FindControl("lblavgNov");
                avgNov = Math.Round((totalNov / totalWNov), 1);
                if (avgNov > 0)
                {
                    lblavgNov.Text = string.Format("{0:n}", avgNov);
                }
                else
                {
                    lblavgNov.Text = string.Format("{0:n}", 0d);
                }

                Label lbltotalDec = (Label)e.Row.FindControl("lbltotalDec");
                lbltotalDec.Text = string.Format("{0:n}", totalDec);
                Label lbltotalWDec = (Label)e.Row.FindControl("lbltotalWDec");
                lbltotalWDec.Text = totalWDec.ToString();
                Label lblavgDec = (Label)e.Row.FindControl("lblavgDec");
                // December divides the total read from the Dece column by its own day count, under
                // the same fallback rule.
                avgDec = Math.Round((totalDec / totalWDec), 1);
                if (avgDec > 0)
                {
                    lblavgDec.Text = string.Format("{0:n}", avgDec);
                }
                else
                {
                    lblavgDec.Text = string.Format("{0:n}", 0d);
                }
            }
        }

        /// <summary>
        /// Exports, for each condiment name, how many times it was recorded in each month of one
        /// calendar year. The schema comes from the selected dropdown item when the dropdown is
        /// visible, otherwise from Session["Branch_HQ"]. The year is chosen from the From box: it
        /// is the server's current year when From falls within it, or From's own year when From is
        /// earlier.
        /// </summary>
        protected void btnMonthlycondiment_Click(object sender, EventArgs e)
        {
            string Batchid = string.Empty;

            if (cmbBranches.Visible)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                BranchName = cd_BranchAlias;
            }
            else
            {
                BranchName = Session["Branch_HQ"].ToString();
            }

            DTExcel.Clear();

            string query = string.Empty;
            string Curr_Year = string.Empty;
            string Fd_Year = string.Empty;
            string start = string.Empty;
            string end = string.Empty;

            // Both years are computed by MySQL: the server's current year, and the year of the
            // From text bound as @FromDt. The comparison therefore uses the database clock and
            // MySQL's date parsing.
            Curr_Year = ObjMain.ExecuteScalar("select year(curdate());");

            MySqlParameter[] objYear =
            {
                 new MySqlParameter("@FromDt", txtFromDt.Text)
            };
            Fd_Year = ObjMain.NewGetData_DT("select   year(@FromDt);", objYear).Rows[0][0].ToString();

            // int.Parse requires both results to be plain integers. Equal years select the current
            // calendar year as the export range.
            if (int.Parse(Curr_Year) == int.Parse(Fd_Year))
            {
                // start is MAKEDATE(year,1), day 1 of the year. end adds 12 minus the current
                // month in months and takes LAST_DAY; in month 5 that adds 7 months, reaching
                // December, whose last day is the 31st. '%y-%m-%d' writes the year with two
                // digits.
                start = ObjMain.ExecuteScalar(" SELECT  DATE_FORMAT(MAKEDATE(year(now()),1),'%y-%m-%d') FD;");
                end = ObjMain.ExecuteScalar("SELECT  DATE_FORMAT(LAST_DAY(DATE_ADD(CURDATE(), INTERVAL 12-MONTH(CURDATE()) MONTH)),'%y-%m-%d') AS LD ;");
            }
            else if (int.Parse(Curr_Year) > int.Parse(Fd_Year))
            {
                // From lies in an earlier year: the same two calculations run on @FromDt, so a
                // From in month 9 adds 3 months and ends on the 31st of that year's December. When
                // From is in a later year than the server date, neither branch runs and start and
                // end keep their initial values.
                MySqlParameter[] objStart =
                {
                     new MySqlParameter("@FromDt", txtFromDt.Text)
                };
                start = ObjMain.NewGetData_DT(" SELECT  DATE_FORMAT(MAKEDATE(year(@FromDt),1),'%y-%m-%d') FD;", objStart).Rows[0][0].ToString();

                MySqlParameter[] objEnd =
                {
                     new MySqlParameter("@FromDt", txtFromDt.Text)
                };
                end = ObjMain.NewGetData_DT("SELECT  DATE_FORMAT(LAST_DAY(DATE_ADD(@FromDt, INTERVAL 12-MONTH(@FromDt) MONTH)),'%y-%m-%d') AS LD ;", objEnd).Rows[0][0].ToString();
            }

            // Twelve month slices, each counting rows per CondimentName for transactions with
            // status 2, 3 or 4, item status 0 and a non-null condiment name, between the start and
            // end literals. The outer query sums the month columns per name. For example, a
            // condiment counted 4 times in January and 2 in March gives one row with Jan_Qty 4,
            // Mar_Qty 2 and 0 elsewhere.
            query = @" Select K.CondimentName as CondimentName, Sum(K.Jan_Qty) as Jan_Qty,Sum(K.Feb_Qty) as Feb_Qty,Sum(K.Mar_Qty) as Mar_Qty,Sum(K.Apr_Qty) as Apr_Qty,Sum(K.May_Qty) as May_Qty, Sum(K.Jun_Qty) as Jun_Qty, Sum(K.Jul_Qty) as Jul_Qty,Sum(K.Aug_Qty) as Aug_Qty,Sum(K.Sep_Qty) as Sep_Qty,Sum(K.Oct_Qty) as Oct_Qty,Sum(K.Nov_Qty) as Nov_Qty,Sum(K.Dec_Qty) as Dec_Qty From(Select TDC.CondimentName As CondimentName, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty 

                                From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID 

                                Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID 

                                Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null 

                                And T.BusinessDate Between '" + start + "' And '" + end + @"' And Month(T.BusinessDate) = '01' 

                                Group by TDC.CondimentName 

                                union all

                                Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty 

                                From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID 

                                Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID 

                                Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null 

                                And T.BusinessDate Between '" + start + @"' And '" + end + @"' 

                                And Month(T.BusinessDate) = '02' 

                                Group by TDC.CondimentName 

                                union all

                                Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty 

                                From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID 

                                Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID 

                                Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null 

                                And T.BusinessDate Between '" + start + @"' And '" + end + @"' 

                                And Month(T.BusinessDate) = '03' 

                                Group by TDC.CondimentName 

                                union all

                                Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Apr_Qty, 0 as May_Qty,  0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty 

                                From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID 

                                Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID 

                                Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null 

                                And T.BusinessDate Between '" + start + @"' And '" + end + @"' 

                                And Month(T.BusinessDate) = '04' 

                                Group by TDC.CondimentName

                                union All 

                                Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as May_Qty,  0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty 

                                From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID 

                                Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID 

                                Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null 

                                And T.BusinessDate Between '" + start + @"' And '" + end + @"' 

                                 And Month(T.BusinessDate) = '05' 

                                Group by TDC.CondimentName 

                                union all

                                Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Jun_Qty,  0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty 

                                From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID 

                                Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID 

                                Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null 

                                And T.BusinessDate Between '" + start + @"' And '" + end + @"' 

                                And Month(T.BusinessDate) = '06' 

                                Group by TDC.CondimentName 

                                Union All

                                Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty,  IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty 

                                From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID 

                                Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID 

                                Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null 

                                And T.BusinessDate Between '" + start + @"' And '" + end + @"' 

                                And Month(T.BusinessDate) = '07' 

                                Group by TDC.CondimentName 

                                Union All

                                Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty,  IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty 

                                From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID 

                                Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID 

                                Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null 

                                And T.BusinessDate Between '" + start + @"' And '" + end + @"' 

                                And Month(T.BusinessDate) = '08' 

                                Group by TDC.CondimentName 

                                Union All

                                Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty,  IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty 

                                From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID 

                                Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID 

                                Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null 

                                And T.BusinessDate Between '" + start + @"' And '" + end + @"' 

                                And Month(T.BusinessDate) = '09' 

                                Group by TDC.CondimentName 

                                Union All

                                Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty,  IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty 

                                From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID 

                                Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID 

                                Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null 

                                And T.BusinessDate Between '" + start + @"' And '" + end + @"' 

                                And Month(T.BusinessDate) = '10' 

                                Group by TDC.CondimentName 

                                Union All

                                Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty,  0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Nov_Qty, 0 as Dec_Qty 

                                From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID 

                                Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID 

                                Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null 

                                And T.BusinessDate Between '" + start + @"' And '" + end + @"' 

                                And Month(T.BusinessDate) = '11' 

                                Group by TDC.CondimentName 

                                Union All

                                Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty,  0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Dec_Qty 

                                From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID 

                                Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID 

                                Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null 

                                And T.BusinessDate Between '" + start + @"' And '" + end + @"' 

                                And Month(T.BusinessDate) = '12' 

                                Group by TDC.CondimentName

                                ) as K 

                                Group By K.CondimentName; ";

            // {0} becomes the branch schema. start and end were already spliced in as quoted
            // literals, so GetData_DT runs the text with no parameters.
            string MyCon2 = string.Format(query, BranchName);

            DTExcel = ObjMain.GetData_DT(MyCon2);
            // A throw-away GridView builds thirteen columns, the name plus twelve months, from the
            // result and leaves the page grid untouched.
            GridView GridView2 = new GridView();

            GridView2.AllowPaging = false;

            GridView2.DataSource = DTExcel;
            GridView2.DataBind();

            Response.Clear();
            Response.Buffer = true;
            // Output is encoded as UTF-16, and that encoding's byte-order mark is written first so
            // Excel can detect the encoding of the condiment names.
            Response.ContentEncoding = Encoding.Unicode;
            Response.BinaryWrite(Encoding.Unicode.GetPreamble());
            Response.AddHeader("content-disposition", "attachment;filename=MonthlyCondiment.xls");
            Response.Charset = "";
            Response.ContentType = "application/vnd.ms-excel";

            StringWriter sw = new StringWriter();
            HtmlTextWriter hw = new HtmlTextWriter(sw);

            // Rows get class textmode, while the style below applies the text number format to
            // every td.
            for (int r = 0; r < GridView2.Rows.Count; r++)
            {
                GridView2.Rows[r].Attributes.Add("class", "textmode");
            }

            GridView2.RenderControl(hw);

            //style to format numbers to string
            string style = @"<style> td { mso-number-format:\@; } </style>";
            Response.Write(style);
            Response.Output.Write(sw.ToString());
            Response.Flush();
            // Ends the request after flushing, so no page markup follows the spreadsheet HTML.
            Response.End();
        }
    }
}
