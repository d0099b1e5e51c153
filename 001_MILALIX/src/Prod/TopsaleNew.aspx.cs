/*
 * Serves a branch sales report of top-selling categories or item groups over a date range, with
 * per-item detail rows and two Excel downloads. Page_Load checks the session, then picks one of
 * four role paths from the session flags IsSuperAdmin, IsMultiBranch and PortalTypeId to fill or
 * hide the branch dropdown, load page rights and license flags, and redirect to DeniedPage.aspx
 * when either is "N". The report handlers resolve a branch alias that serves as the MySQL schema
 * name, build ORDER BY and LIMIT text from cmbTopBy, cmbOrderBy and txtTopN, and call GetTopSales
 * to bind grdTopSales; each bound parent row then calls LoadChild to fill its nested item grid.
 * The Excel handlers query again for every parent row on the current grid page, gather the rows
 * into DTExcelTemp and stream them as an HTML table. Fields are rebuilt on every request, so
 * anything needed across requests is kept in Session or in control state.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using CLS_PL;
using CLS_BL;
using CLS_DL;
using System.Drawing;
using System.Data.SqlClient;
using System.Web.Configuration;
using MySql.Data.MySqlClient;

namespace MILALIX
{
    public partial class TopsaleNew : System.Web.UI.Page
    {
        /// <summary>
        /// MonthstartDt, X and Y are declared here; S is the only one of the int counters given a
        /// value, holding the row count that UPDATEBRANCH gets back from ExecuteNonQuery.
        /// </summary>
        DateTime MonthstartDt; string X; string Y;
        /// <summary>
        /// Business-layer helpers; ObjUserBL supplies branch lists, the lookups between branch full
        /// name and alias, branch ids, page-rights tables and license rows.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        int K = 0; int L = 0; int S = 0;
        /// <summary>
        /// Both connection strings are read while the page instance is constructed, so a missing
        /// "ConMysql" or "ConRDS" entry makes the ConnectionString access throw before Page_Load
        /// runs; ConStr_Rds is the one opened by the group-mode and Excel-detail code.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both strings are taken once per request when the page object is created; Curr_DateOnly
        /// is in year-month-day form and seeds the two date boxes on a first load.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// Rcd_id and RPortalid carry the company-detail id and portal type id that ActiveCall
        /// looks up in turn to reach the license row; Useridvalue and QueryCurr_Select are used by
        /// UPDATEBRANCH.
        /// </summary>
        DataSet ds = new DataSet(); string Rcd_id = string.Empty; string RPortalid = string.Empty; string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty; string ActiveCallvalue = string.Empty;
        //License
        string L_MaxUserCnt = string.Empty; string L_RetailDashboard = string.Empty; string L_SummarySales = string.Empty; string L_ItemSales = string.Empty;
        /// <summary>
        /// Of these license strings only L_TopSale is given a value here, copied from the TOPSALE
        /// column in ActiveCall and mirrored into Session["L_TopSale"].
        /// </summary>
        string L_TaxAnalysis = string.Empty; string L_TopSale = string.Empty; string L_MothlySales = string.Empty; string L_HourlySales = string.Empty;
        string L_GroupSale = string.Empty; string Branchidval = String.Empty;

        /// <summary>
        /// Both tables carry the same table name "Chart"; LoadDataGraphByItem and
        /// LoadDataGraphByCategory fill them and also keep them in Session, where BindChart and
        /// BindChart1 read them.
        /// </summary>
        DataTable dtgraphItem = new DataTable("Chart");
        DataTable dtgraphCat = new DataTable("Chart");
        String GraphWidth = "360";
        String GraphHeight = "260";
        string[] color = new string[12];
        MYSQLCLOUD ObjMainCloud = new MYSQLCLOUD();
        /// <summary>
        /// ObjMain issues every scalar query, update and DataTable read in this page except the two
        /// Excel-detail loops, which use MySqlDataAdapter directly.
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();
        /// <summary>
        /// DT is reused: first it holds the page-rights row in Page_Load or ActiveCall, later
        /// report or lookup rows in LoadDate and btnApplySearch_Click.
        /// </summary>
        DataTable DT = new DataTable(); DataTable Dt2 = new DataTable(); DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable(); DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable(); DataTable DTExcel = new DataTable();
        /// <summary>
        /// DTExcelTemp accumulates the rows of every per-category detail query in the Excel
        /// handlers; since the page object is new each request it starts empty for every download.
        /// </summary>
        DataTable DTExcelTemp = new DataTable();
        decimal totaltaxableamount = 0; decimal Gtotaltaxableamount = 0; decimal totaltaxamount = 0; decimal Gtotaltaxamount = 0;
        string UserId = string.Empty; string UserName = string.Empty; string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty; string cd_BranchAlias = string.Empty; string IsMultiBranch = string.Empty; string IsSuperAdmin = string.Empty; string PID = string.Empty;
        /// <summary>
        /// Access flags copied from the rights table; every check in this page compares them with
        /// "N", so any other value, including a blank, leaves the feature enabled.
        /// </summary>
        string Page_Acess = string.Empty; string Read_Acess = string.Empty; string Write_Acess = string.Empty; string Isdowld_Acess = string.Empty;
        string BranchFullName = string.Empty; string Curr_BranchFullName = string.Empty; string Cmb_BranchName = string.Empty; string HQ = string.Empty;
        /// <summary>
        /// sWhereCondition and sOrderByCondition are shared text fragments: GetTopSales, LoadChild
        /// and both Excel handlers each reset and rebuild them before splicing them into their
        /// query.
        /// </summary>
        string Cm_id = string.Empty; string ISHQ = string.Empty; string sWhereCondition = string.Empty; string sOrderByCondition = string.Empty;
        /// <summary>
        /// BindChart and BindChart1 append their generated chart script to this builder.
        /// </summary>
        StringBuilder str = new StringBuilder();

        MySqlConnection con = new MySqlConnection("Data Source=db-host.example;port=3306;Initial Catalog=masterdata;User Id=<db-user>;password=<db-password>");


        /// <summary>
        /// Runs on every request; Convert.ToBoolean turns a missing session flag into false, while
        /// Session["PortalTypeId"].ToString() needs that entry to exist.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id used as the key for this page's rows in the page-rights lookups.
            PID = "5";
            System.Web.UI.DataVisualization.Charting.Chart MainChart = new System.Web.UI.DataVisualization.Charting.Chart();
            // The dates are seeded only on a first GET, so on postbacks the user's typed dates
            // survive through the text boxes' posted values.
            if (!IsPostBack)
            {
                txtFromDt.Text = Curr_DateOnly;
                txtToDt.Text = Curr_DateOnly;
            }

            // Response.Redirect with a single argument ends the response, so nothing below runs
            // for a request without a logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The branches are tested in order and only the first match runs; for example
            // IsSuperAdmin false, IsMultiBranch true and an empty PortalTypeId skip the first two
            // tests and take the LoadBranchName path.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // The branch list and the active branch are set only on a first GET; on a postback
                // the dropdown keeps the items it was bound with earlier.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();

                    // Reads the user's stored ActiveValue, the branch alias that UPDATEBRANCH
                    // saves when a branch is chosen.
                    string activeqr = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(activeqr);
                    // ActiveCall reads ActiveValue again by itself, so the value fetched here
                    // feeds only this test.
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

                    string activeqr = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(activeqr);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName();
                    string activeqr = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(activeqr);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                cmbBranches.Enabled = false; cmbBranches.Visible = false;
                // Company id comes from the detail id, then its HQ value, then the branch full
                // name shown in the label; each lookup feeds the next.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());

                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                // Label.Text is written without encoding, so the &nbsp; entities render as spaces
                // around the branch name.
                lblBranchAliasName.Text = "Branch Name&nbsp;&nbsp;" + Curr_BranchFullName + "&nbsp; !";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();


                // Only the first row of the rights table is read; with no rows the session flags
                // keep whatever values an earlier request left there.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);

                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                    // The flags go into Session because later postback handlers such as
                    // cmbBranches_SelectedIndexChanged read Session, not these per-request fields.
                    Session["Page_Acess"] = Page_Acess; Session["Read_Acess"] = Read_Acess; Session["Write_Acess"] = Write_Acess; Session["Isdowld_Acess"] = Isdowld_Acess;
                    // Holds the request for two seconds after the rights are loaded.
                    System.Threading.Thread.Sleep(2000);
                }

                // Needs Session["L_TopSale"] and Session["Page_Acess"] to exist already (set at
                // login or by an earlier ActiveCall); a null entry makes ToString throw instead of
                // redirecting.
                if (Session["L_TopSale"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    // Write access gates the report button and download access gates both Excel
                    // buttons; the page is still shown with those controls disabled.
                    if (Session["Write_Acess"].ToString() == "N")
                    {
                        btnGetReports.Enabled = false;
                    }
                    if (Session["Isdowld_Acess"].ToString() == "N")
                    {
                        btnExcel.Enabled = false; btnExcel2.Enabled = false;
                    }

                }
            }
            else
            {
            }

        }

        /// <summary>
        /// Fills the branch dropdown for super admins from GetBranchOnSuperAdmin8, keyed by the
        /// session's Branch_HQ, UserId and CM_ID; an empty result leaves the dropdown unbound.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            if (DtSuperAdmin.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtSuperAdmin;
                // Items show the branch full name and carry Branchid as value; ActiveCall later
                // relies on that value when looking up company details.
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder sits at index 0, so handlers treat SelectedIndex 0 as "no branch
                // chosen"; Insert with a string gives the item that same text as its value.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Lists every barcode's total quantity and gross price for one branch between D1 and D2,
        /// inclusive at both ends through BETWEEN, and binds the result to grdTopSales in
        /// descending quantity order.
        /// </summary>
        public void LoadDate(string Branch_Nam, string D1, string D2)
        {

            // {0} is the branch schema, filled in by String.Format for both tables; only
            // transaction statuses 2 to 4 with item status 0 are counted, and TPrice adds tax
            // amounts 1 to 3 to the taxable amount. The local S hides the int field S.
            string S = @"Select b.barcode,b.Name,b.InventoryDesc,sum(qty) as QTY,sum(b.taxamount1+b.taxamount2+b.taxamount3+b.TaxableAmount) as TPrice  from {0}.trans a join {0}.transdetail b  on a.transid=b.transid  where businessdate between @D1  and @D2  and TransStatus in (2,3,4) and itemstatus=0  group by barcode order by qty desc ; ";

            string AC = String.Format(S, Branch_Nam);
            
            // The dates travel as MySQL parameters; only the schema name is placed into the text.
            MySqlParameter[] MyPara = {
                new MySqlParameter("@D1",D1),
                new MySqlParameter("@D2",D2) };
            DT = ObjMain.NewGetData_DT(AC, MyPara);
            grdTopSales.DataSource = DT;
            grdTopSales.DataBind();
        }

        /// <summary>
        /// Settles which branch is active and applies that branch's rights and license: reads the
        /// stored ActiveValue, falls back to the user's first branch when it is empty, swaps it
        /// again when it names a branch with id 1, then selects it in the dropdown and loads rights
        /// and the TOPSALE license flag before gating the page. Needs the dropdown to be bound
        /// first.
        /// </summary>
        public void ActiveCall()
        {
            string activeqr = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(activeqr);
            // A user who never chose a branch has an empty ActiveValue, so the first branch from
            // GetFirstBranch7 is used instead.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            }
            // The alias serves as both schema name and compared value; a non-empty result means
            // that schema's branches table holds a row with this name and branchID 1, and the code
            // then moves the user to the first branch and saves it so the next request starts
            // there.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;
            // Turns the alias into the full name that the dropdown displays.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            // FindByText returns null when the full name is not among the bound items, and setting
            // Selected on null throws, so the name lookup must agree with the list bound in
            // Page_Load.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            // An empty branch id falls back to Session["Fistbranch"] as the branch for the rights
            // lookup.
            if (Branchidval != "")
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }

            // As in Page_Load, only row 0 is used, and its flags are copied into Session for later
            // postbacks.
            if (DT.Rows.Count > 0)
            {
                Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                Session["Page_Acess"] = Page_Acess; Session["Read_Acess"] = Read_Acess; Session["Write_Acess"] = Write_Acess; Session["Isdowld_Acess"] = Isdowld_Acess;
            }

            #region license update into session
            // This lookup uses the dropdown's selected value, so it depends on the selection made
            // a few lines above; the chain runs company id, then portal type id from
            // invoicedetails, then the license row.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            // With no license row Session["L_TopSale"] keeps its earlier value, which the check
            // below still reads.
            if (DtLicense.Rows.Count > 0)
            {
                L_TopSale = DtLicense.Rows[0]["TOPSALE"].ToString();
                Session["L_TopSale"] = L_TopSale;
            }
            #endregion

            // Same gate as the single-branch path in Page_Load: a license flag or page flag of "N"
            // sends the user to DeniedPage.aspx, otherwise buttons are disabled according to the
            // write and download flags.
            if (Session["L_TopSale"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                if (Session["Write_Acess"].ToString() == "N")
                {
                    btnGetReports.Enabled = false;
                }
                if (Session["Isdowld_Acess"].ToString() == "N")
                {
                    btnExcel.Enabled = false;
                    btnExcel2.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Saves the given alias as the user's ActiveValue so that ActiveCall starts from it on the
        /// next first load.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The `as String` cast passes only when UserId is stored in Session as a non-empty
            // string; a missing value, or one stored as another type, takes the login redirect.
            if (!String.IsNullOrEmpty(Session["UserId"] as String))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue + "";
                // S receives the affected row count; it is not read afterwards in this method.
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }

        }
        /// <summary>
        /// Fills the branch dropdown for multi-branch users from GetBranchOnLoginValues with the
        /// session's Branch_HQ and UserId, using the same text, value and placeholder layout as the
        /// super-admin list.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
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
        /// Produces the LIMIT value: the trimmed box text when it parses to a positive int,
        /// otherwise "0". For example " 15 " gives "15", while "-3" or "abc" give "0"; callers call
        /// it only when the text is neither empty nor "0", so a non-number there becomes LIMIT 0
        /// and MySQL returns no rows.
        /// </summary>
        private string TopNLimit()
        {
            int topN;
            if (int.TryParse(txtTopN.Text.Trim(), out topN) && topN > 0)
            {
                return topN.ToString();
            }
            return "0";
        }

        //Branch Name OnSelectedIndex change...
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs when the branch dropdown changes: it re-applies the button gating, saves the
            // chosen branch as active, runs the report and then reloads the page by redirect.
            if (Session["Write_Acess"].ToString() == "N")
            {
                btnGetReports.Enabled = false;
            }
            if (Session["Isdowld_Acess"].ToString() == "N")
            {
                btnExcel.Enabled = false; btnExcel2.Enabled = false;
            }

            // A visible dropdown means the alias is looked up from the chosen full name; a hidden
            // one (single-branch users) uses Session["Branch_HQ"] directly.
            if (cmbBranches.Visible == true)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            }
            if (cmbBranches.Visible == false)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = Session["Branch_HQ"].ToString();
            }
            // Index 0 is the "Select Branch" placeholder, so only a real branch is saved as
            // ActiveValue.
            if (cmbBranches.SelectedIndex != 0)
            {
                UPDATEBRANCH(cd_BranchAlias);
            }
            else
            {

            }
            // The dates are HTML-encoded and then passed as SQL parameters; a plain year-month-day
            // value contains no characters that encoding changes, so it reaches MySQL as typed.
            string FDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text);
            string TDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);

            // The alias is looked up again from the dropdown text whether or not the dropdown is
            // visible, replacing the session value set above for a hidden dropdown.
            Curr_BranchFullName = cmbBranches.SelectedItem.Text.Trim();
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            GetTopSales(cd_BranchAlias, FDate, TDate);

            // Redirecting to the same URL with endResponse true starts a fresh GET, so Page_Load
            // runs as a first load: the dates reset to today, the grid bound just above is not
            // kept, and ActiveCall picks up the ActiveValue saved above.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);

        }
        //Get Reports Button Click....

        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            // Encoded dates feed both the query parameters and the result label below.
            string FDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text);
            string TDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);

            // Holds the request for two seconds before the report is built.
            System.Threading.Thread.Sleep(2000);
            // Visible dropdown: alias from the chosen full name; hidden dropdown: alias from
            // Session["Branch_HQ"].
            if (cmbBranches.Visible == true)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text.Trim();
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            }
            if (cmbBranches.Visible == false)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text.Trim();
                cd_BranchAlias = Session["Branch_HQ"].ToString();
            }

            // The report runs only when a real branch is selected; with the placeholder chosen the
            // grid is left as it was, while the result label below is still set.
            if (cmbBranches.SelectedIndex != 0)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text.Trim();
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);


                GetTopSales(cd_BranchAlias, FDate, TDate);
            }

            // Label.Text is rendered as-is, so &nbsp; shows as spaces between the two dates.
            lblMsgTotalSelection.Text = " Search Result - from " + FDate.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + TDate.Trim();
            // Inline style that highlights the report header element once a search is made.
            idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
        }

        /// <summary>
        /// Builds the data for the item pie chart: the Branch_Nam argument is replaced by the alias
        /// from the dropdown or the session, the ten barcodes with the highest quantity are
        /// fetched, stored in Session["dtgraphItem"], and BindChart turns them into script.
        /// </summary>
        private void LoadDataGraphByItem(String Branch_Nam, string D1, string D2)
        {
            if (cmbBranches.Visible == true)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text.Trim();
                Branch_Nam = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            }
            if (cmbBranches.Visible == false)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text.Trim();
                Branch_Nam = Session["Branch_HQ"].ToString();
            }
            // Descriptions are cut to their first 16 characters and trimmed, so a 20-character
            // description appears as its first 16 characters in the chart legend.
            string S = @"Select TRIM(SUBSTRING(`InventoryDesc`, 1, 16)) as InventoryDesc,sum(qty) as QTY  from {0}.trans a join {0}.transdetail b  on a.transid=b.transid  where businessdate between  @D1  and @D2  and TransStatus in (2,3,4) and itemstatus=0  group by barcode order by qty desc limit 10 ;";
            string AC = String.Format(S, Branch_Nam);

            MySqlParameter[] MyPara = {
                new MySqlParameter("@D1",D1),
                new MySqlParameter("@D2",D2) };
            dtgraphItem = ObjMain.NewGetData_DT(AC, MyPara);
            Session["dtgraphItem"] = dtgraphItem;
            this.BindChart();
        }
        /// <summary>
        /// Same as LoadDataGraphByItem for categories: the ten categories with the highest
        /// quantity, named from inventorycategories, go into Session["dtgraphCat"]; BindChart1 is
        /// not called here.
        /// </summary>
        private void LoadDataGraphByCategory(String Branch_Nam, string D1, string D2)
        {
            if (cmbBranches.Visible == true)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                Branch_Nam = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            }
            if (cmbBranches.Visible == false)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                Branch_Nam = Session["Branch_HQ"].ToString();
            }
            string S = @"  Select C.CategoryName,sum(qty) as QTY  from {0}.trans a join {0}.transdetail b  on a.transid=b.transid join {0}.inventorycategories c  on b.categorynumber = c.categorynumber  where businessdate between  @D1  and  @D2  and TransStatus in (2,3,4) and itemstatus=0  group by b.CategoryNumber order by qty desc limit 10 ;";
            string AC = String.Format(S, Branch_Nam);

            MySqlParameter[] MyPara = {
                new MySqlParameter("@D1",D1),
                new MySqlParameter("@D2",D2) };
            dtgraphCat = ObjMain.NewGetData_DT(AC, MyPara);
            Session["dtgraphCat"] = dtgraphCat;
        }

        /// <summary>
        /// Writes client script for a Google Visualization pie chart of the item data: it loads the
        /// corechart package, declares a text and a number column, adds one row per result row,
        /// draws into the element chart_div and redraws on every window resize through jQuery.
        /// </summary>
        private void BindChart()
        {
            DataTable TstTable = new DataTable();

            try
            {
                // The table comes from Session, so LoadDataGraphByItem must have stored it first;
                // a missing entry makes the Rows access throw, the empty catch swallows it and str
                // keeps whatever was already appended.
                TstTable = (DataTable)Session["dtgraphItem"];
                str.Append("<script type=text/javascript> google.load( \"visualization\", \"1\", {packages:[\"corechart\"]});\r\n                       google.setOnLoadCallback(drawChart);\r\n                       function drawChart() \r\n                       {\r\n                       var data = new google.visualization.DataTable();\r\n                      data.addColumn('string', 'InventoryDesc');\r\n                      data.addColumn('number', 'QTY');      \r\n                      data.addRows(" + TstTable.Rows.Count.ToString() + ");");
                // Each result row produces two setValue calls, description in column 0 and
                // quantity in column 1; for example three rows give addRows(3) and six calls.
                for (int i = 0; i <= TstTable.Rows.Count - 1; i++)
                {
                    // The description is placed inside single quotes in the script, while QTY is
                    // written as bare numeric text.
                    str.Append("data.setValue( " + i.ToString() + "," + 0.ToString() + ",'" + TstTable.Rows[i]["InventoryDesc"].ToString() + "');");
                    str.Append("data.setValue(" + i.ToString() + "," + 1.ToString() + "," + TstTable.Rows[i]["QTY"].ToString() + ") ;");
                }
                str.Append(" var chart = new google.visualization.PieChart(document.getElementById('chart_div'));");
                str.Append(" chart.draw(data, {height:400,  title: 'Top Sale By Item',");
                str.Append("}); }");

                str.Append("$(window).resize(function(){ drawChart();});");

                str.Append("</script>");
            }
            catch
            { }
        }

        /// <summary>
        /// Category twin of BindChart, reading Session["dtgraphCat"] and drawing into chart_Div1;
        /// its functions are named drawChart1 so both charts can be defined on one page without one
        /// replacing the other.
        /// </summary>
        private void BindChart1()
        {

            DataTable TstTable = new DataTable();

            try
            {
                TstTable = (DataTable)Session["dtgraphCat"];
                str.Append("<script type=text/javascript> google.load( \"visualization\", \"1\", {packages:[\"corechart\"]});\r\n                       google.setOnLoadCallback(drawChart1);\r\n                       function drawChart1() \r\n                       {\r\n                       var data = new google.visualization.DataTable();\r\n                      data.addColumn('string', 'CategoryName');\r\n                      data.addColumn('number', 'QTY');      \r\n                      data.addRows(" + TstTable.Rows.Count.ToString() + ");");
                for (int i = 0; i <= TstTable.Rows.Count - 1; i++)
                {
                    str.Append("data.setValue( " + i.ToString() + "," + 0.ToString() + ",'" + TstTable.Rows[i]["CategoryName"].ToString() + "');");
                    str.Append("data.setValue(" + i.ToString() + "," + 1.ToString() + "," + TstTable.Rows[i]["QTY"].ToString() + ") ;");
                }
                str.Append(" var chart = new google.visualization.PieChart(document.getElementById('chart_Div1'));");
                str.Append(" chart.draw(data, {height:400,  title: 'Top Sale By Category',");
                str.Append("}); }");

                str.Append("$(window).resize(function(){ drawChart1();});");
                str.Append("</script>");
            }
            catch
            { }
        }

        protected void grdTopSales_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills the lookup grid grv with the entries of the dimension chosen in CmbSelect, so the
        /// user can pick one through its check boxes; "AInventory" binds nothing and leaves grv as
        /// it was.
        /// </summary>
        protected void btnApplySearch_Click(object sender, EventArgs e)
        {
            Curr_BranchFullName = cmbBranches.SelectedItem.Text;
            // The alias is the schema name for the lookup table below.
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            if (CmbSelect.Text == "AInventory")
            {

            }
            else if (CmbSelect.Text == "Category")
            {
                // Active categories except the one named 'round', with columns aliased Row1 to
                // Row3 so one grid layout can show categories and groups alike.
                string Str1 = "Select CategoryNumber as Row1,CategoryName as Row2 ,Description as Row3 from {0}.inventorycategories where Active <> 0 and CategoryName <> 'round';";
                string Str2 = string.Format(Str1, cd_BranchAlias);
                DT = ObjMain.GetData_DT(Str2);
                grv.DataSource = DT;
                grv.DataBind();

            }
            else if (CmbSelect.Text == "Group1" || CmbSelect.Text == "Group2" || CmbSelect.Text == "Group3" || CmbSelect.Text == "Group4" || CmbSelect.Text == "Group5")
            {
                // For Group1 to Group5 the option text itself is the table name; for example
                // "Group3" reads {alias}.Group3, and HTML encoding leaves such names unchanged.
                string Str1 = "Select GroupID as Row1,GroupName as Row2,Description as Row3 from {0}.{1} ";
                DataTable dt = new DataTable();
                string Str2 = string.Format(Str1, cd_BranchAlias, Microsoft.Security.Application.Encoder.HtmlEncode(CmbSelect.Text));
                dt = ObjMain.GetData_DT(Str2);
                grv.DataSource = dt;
                grv.DataBind();
            }

            lblSearchResult.Text = "Search Result";
            idSearch.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
        }

        /// <summary>
        /// Copies the first checked row of grv into the selection boxes: the row's lblrow1 text
        /// goes to txtID and lblrow2 to txtName, and the scan stops there. Unchecked rows before it
        /// clear both boxes, so with nothing checked they end empty.
        /// </summary>
        protected void CheckBox_Changed(object sender, EventArgs e)
        {
            DataTable TestTable = new DataTable();
            TestTable.Columns.AddRange(new DataColumn[] { new DataColumn("Name"), new DataColumn("Country") });
            foreach (GridViewRow row in grv.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    // Every data row needs a chkSelect control; the `as` cast gives null otherwise
                    // and reading Checked would throw.
                    CheckBox chkRow = (row.Cells[0].FindControl("chkSelect") as CheckBox);
                    if (chkRow.Checked)
                    {
                        string Str1 = (row.Cells[1].FindControl("lblrow1") as Label).Text;
                        string Str2 = (row.Cells[2].FindControl("lblrow2") as Label).Text;
                        string Str3 = (row.Cells[2].FindControl("lblrow3") as Label).Text;

                        txtID.Text = Str1; txtName.Text = Str2;
                        break;
                    }
                    else
                    {
                        txtID.Text = ""; txtName.Text = "";
                    }

                }
            }
        }

        /// <summary>
        /// Switching dimension clears the selection boxes and both grids, then calls
        /// btnApplySearch_Click directly so grv is refilled for the new dimension in the same
        /// request.
        /// </summary>
        protected void cmbSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtID.Text = ""; txtName.Text = "";
            grv.DataSource = null; grv.DataBind();
            grdTopSales.DataSource = null; grdTopSales.DataBind();
            btnApplySearch_Click(btnApplySearch, EventArgs.Empty);
        }

        /// <summary>
        /// Builds and runs the parent query for grdTopSales: it first sets the WHERE and ORDER BY
        /// fragments from the current mode and sort choices, then runs the category query for
        /// "AInventory" and "Category" or the group query for Group1 to Group5, and binds the
        /// result.
        /// </summary>
        private void GetTopSales(String sBranchName, string DFrom, string DTo)
        {
            sOrderByCondition = "";
            sWhereCondition = "";

            // The four cmbTopBy values map to sort columns: Amount to totalTemp, QTY to Qty,
            // AMTPER to AMTPERTemp, QTYPER to QTYPERTemp. The Temp columns are the raw numbers,
            // since Total is formatted text and the percentage columns end in '%', which sort as
            // strings ("9.50%" would rank above "10.00%").
            if (CmbSelect.Text == "AInventory")
            {
                sWhereCondition = "";

                if (cmbTopBy.Text == "Amount")
                {
                    // An empty or "0" txtTopN means no LIMIT. For example txtTopN "5" with
                    // cmbOrderBy "desc" gives "order by totalTemp desc limit 5".
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by totalTemp " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " ";
                    }
                    else
                    {
                        sOrderByCondition = "order by totalTemp " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " limit " + TopNLimit() + "";
                    }
                }
                else if (cmbTopBy.Text == "QTY")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by Qty  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + "";
                    }
                    else
                    {
                        sOrderByCondition = "order by Qty  " + cmbOrderBy.Text + " limit " + TopNLimit() + ""; ;
                    }
                }
                else if (cmbTopBy.Text == "AMTPER")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by AMTPERTemp  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + "";
                    }
                    else
                    {
                        sOrderByCondition = "order by AMTPERTemp  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " limit " + TopNLimit() + "";
                    }
                }
                else if (cmbTopBy.Text == "QTYPER")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by QTYPERTemp  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + "";
                    }
                    else
                    {
                        sOrderByCondition = "order by QTYPERTemp  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " limit " + TopNLimit() + "";
                    }
                }
            }

            else if (CmbSelect.Text == "Category")
            {
                // Category mode restricts the result to the category chosen in txtID through the
                // @ID parameter.
                sWhereCondition = " and C.CategoryNumber = @ID ";

                // In Category mode the sort is always by quantity, and it is added only when a
                // category id has been picked.
                if (txtID.Text != "")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "  order by Qty  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + "";
                    }
                    else
                    {
                        sOrderByCondition = "  order by Qty  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " limit " + TopNLimit() + "";
                    }
                }
            }

            else
            {
                sWhereCondition = "";

                if (cmbTopBy.Text == "Amount")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by TotalTemp " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " ";
                    }
                    else
                    {
                        sOrderByCondition = "order by TotalTemp " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " limit " + TopNLimit() + "";
                    }
                }
                else if (cmbTopBy.Text == "QTY")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by Qty  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + "";
                    }
                    else
                    {
                        sOrderByCondition = "order by Qty  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " limit " + TopNLimit() + ""; ;
                    }
                }
                else if (cmbTopBy.Text == "AMTPER")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by AMTPERTemp  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + "";
                    }
                    else
                    {
                        sOrderByCondition = "order by AMTPERTemp  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " limit " + TopNLimit() + "";
                    }
                }
                else if (cmbTopBy.Text == "QTYPER")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by QTYPERTemp  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + "";
                    }
                    else
                    {
                        sOrderByCondition = "order by QTYPERTemp  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " limit " + TopNLimit() + "";
                    }
                }
            }

            // Both modes share one query that groups by category number and joins the category
            // name.
            if (CmbSelect.Text == "AInventory" || CmbSelect.Text == "Category")
            {
                // Per category: QTY; QTYPER, its share of all qualifying quantity in the range as
                // a rounded percent string, with QTYPERTemp the unrounded number; Total, the
                // formatted sum of tax amounts 1 to 5 plus taxable amount, with TotalTemp the raw
                // sum; and the same share pair for amount. For example 30 of 120 units gives
                // QTYPER "25.00%". The fragments go before GROUP BY and after it.
                string S122 = "Select B.CategoryNumber,C.CategoryName,sum(QTY) as QTY,  concat(round((sum(qty)/(Select sum(qty) from {0}.Trans A join {0}.Transdetail B on A.TransID = B.TransID  where businessdate between @DFrom and @DTo and transstatus in (2,3,4) and b.itemstatus = 0 ) * 100 ),2),'%') AS QTYPER,  (sum(qty)/  (Select sum(qty) from {0}.Trans A join {0}.Transdetail B on A.TransID = B.TransID   where businessdate between @DFrom and @DTo and transstatus in (2,3,4) and b.itemstatus = 0 ) * 100 ) AS QTYPERTemp,  format(sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount),2) as Total,  sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) as TotalTemp,  concat(round((sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/  (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   {0}.Trans A join {0}.Transdetail B on A.Transid=B.Transid  where businessdate between @DFrom and @DTo and transstatus in (2,3,4) and b.itemstatus = 0) * 100 ),2),'%') AS AMTPER,  (sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from  {0}.Trans A   join {0}.Transdetail B on A.Transid=B.Transid   where businessdate between @DFrom and @DTo and transstatus in (2,3,4) and b.itemstatus = 0) * 100 ) AS AMTPERTemp  from {0}.Trans A  join {0}.TransDetail B on A.TransID = B.TransID  join {0}.inventorycategories C on B.CategoryNumber = C.CategoryNumber  where Businessdate between @DFrom and @DTo and  transstatus in (2,3,4) and itemstatus = 0 " + sWhereCondition + "  group by B.CategoryNumber " + sOrderByCondition + " ";
                DataTable dt2 = new DataTable();
                // String.Format fills every {0} with the schema, including those inside the
                // subqueries that compute the totals.
                string S123 = String.Format(S122, sBranchName);
                // @ID is always supplied, but the text references it only when sWhereCondition
                // holds the category filter.
                MySqlParameter[] MyPara = {
                    new MySqlParameter("@DFrom",DFrom),
                    new MySqlParameter("@DTo",DTo),
                    new MySqlParameter("@ID",txtID.Text.Trim())
                     };
                dt2 = ObjMain.NewGetData_DT(S123, MyPara);
                grdTopSales.DataSource = dt2;
                // DataBind raises RowDataBound for each row, and LoadChild then rebuilds
                // sOrderByCondition; the parent query has already run by then, so it is not
                // affected.
                grdTopSales.DataBind();


            }
            else
            {
                // Group mode opens a connection on ConStr_Rds and closes it after the read; the
                // query itself is sent through ObjMain.
                MySqlConnection msq = new MySqlConnection(ConStr_Rds);
                msq.Open();
                // The group table named by the option is joined on the matching column; for
                // example "Group2" gives "join {alias}.Group2 D on B.Group2 = D.GroupName ...
                // group by B.Group2". GroupName is aliased as both CategoryNumber and CategoryName
                // so the grid columns and RowDataBound's CategoryNumber lookup work unchanged.
                string S124 = "Select D.GroupName as CategoryNumber,D.GroupName as CategoryName,sum(QTY) as QTY,  concat(round((sum(qty)/(Select sum(qty) from {0}.Trans A join {0}.Transdetail B on A.TransID = B.TransID  where businessdate between @DFrom and @DTo and transstatus in(2,3,4) and b.itemstatus = 0 ) * 100 ),2),'%') AS QTYPER,  (sum(qty)/  (Select sum(qty) from {0}.trans A join {0}.Transdetail B on A.TransID = B.TransID   where businessdate between @DFrom and @DTo and transstatus in (2,3,4) and b.itemstatus = 0 ) * 100 ) AS QTYPERTemp,  format(sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount),2) as Total,  sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) as TotalTemp,  concat(round((sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/  (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   {0}.Trans A join {0}.Transdetail B on A.Transid=B.Transid  where businessdate between @DFrom and @DTo and transstatus in (2,3,4) and b.itemstatus = 0) * 100 ),2),'%') AS AMTPER,  (sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   {0}.Trans A   join {0}.Transdetail B on A.Transid=B.Transid   where businessdate between @DFrom and @DTo and transstatus in (2,3,4) and b.itemstatus = 0) * 100 ) AS AMTPERTemp  from {0}.Trans A  join {0}.TransDetail B on A.TransID = B.TransID  join {0}.inventorycategories C on B.CategoryNumber = C.CategoryNumber  join {0}." + CmbSelect.Text.Trim() + " D on B." + CmbSelect.Text.Trim() + " = D.GroupName   where Businessdate between  @DFrom  and @DTo  and transstatus in (2,3,4) and itemstatus = 0 " + sWhereCondition + "  group by B." + CmbSelect.Text.Trim() + " " + sOrderByCondition + " ";
                DataTable dt2 = new DataTable();
                string S125 = String.Format(S124, sBranchName);
                MySqlParameter[] MyPara = {
                    new MySqlParameter("@DFrom",DFrom),
                    new MySqlParameter("@DTo",DTo),
                    new MySqlParameter("@ID", Microsoft.Security.Application.Encoder.HtmlEncode(txtID.Text) )
                     };
                dt2 = ObjMain.NewGetData_DT(S125, MyPara);
                msq.Close();
                grdTopSales.DataSource = dt2;
                grdTopSales.DataBind();

            }

            // The label shows the HTML-encoded dates with &nbsp; spacing, set after whichever
            // query ran.
            lblMsgTotalSelection.Text = " Search Result - from " + Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text) + "&nbsp;&nbsp; to &nbsp;&nbsp;" + Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);
            idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

        }

        /// <summary>
        /// Fills each parent row's nested grid grdChildTS with that row's item breakdown from
        /// LoadChild.
        /// </summary>
        protected void grdTopSales_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row event, header and footer included, and looks the alias up from
            // Curr_BranchFullName, which the calling handler must have set before DataBind.
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                string FromDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text); string ToDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);

                GridView grdChildItem = (GridView)e.Row.FindControl("grdChildTS");

                // In group modes this column holds the group name, which LoadChild then matches
                // against the group column.
                string id = ((System.Data.DataRowView)e.Row.DataItem)["CategoryNumber"].ToString().Trim();
                grdChildItem.DataSource = LoadChild(Convert.ToString(id), cd_BranchAlias, FromDt, ToDt);
                grdChildItem.DataBind();
            }
        }
        /// <summary>
        /// Sets the new page index and rebinds through GetTopSales; a hidden dropdown passes
        /// Session["Branch_HQ"] as the schema, a visible one the alias for the chosen branch.
        /// </summary>
        protected void grdTopSales_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            string FDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text);
            string TDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);

            if (cmbBranches.Visible == false)
            {
                grdTopSales.PageIndex = e.NewPageIndex;
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                GetTopSales(Session["Branch_HQ"].ToString(), FDate, TDate);
            }
            if (cmbBranches.Visible == true)
            {
                grdTopSales.PageIndex = e.NewPageIndex;
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                GetTopSales(cd_BranchAlias, FDate, TDate);
            }

        }

        /// <summary>
        /// Returns the per-barcode detail for one category or group value over D1 to D2, sorted by
        /// the same cmbTopBy and txtTopN choices as the parent grid.
        /// </summary>
        public DataTable LoadChild(string CategoryNo, String Branch_Name, string D1, string D2)
        {
            sOrderByCondition = "";

            // Here Amount maps to AmountTemp, because the detail query names its raw sum
            // AmountTemp rather than TotalTemp.
            if (cmbTopBy.Text == "Amount")
            {
                if (txtTopN.Text == "0" || txtTopN.Text == "")
                {
                    sOrderByCondition = "order by AmountTemp " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " ";
                }
                else
                {
                    sOrderByCondition = "order by AmountTemp " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " limit " + TopNLimit() + "";
                }
            }
            else if (cmbTopBy.Text == "QTY")
            {
                if (txtTopN.Text == "0" || txtTopN.Text == "")
                {
                    sOrderByCondition = "order by Qty  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + "";
                }
                else
                {
                    sOrderByCondition = "order by Qty  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " limit " + TopNLimit() + "";
                }
            }
            else if (cmbTopBy.Text == "AMTPER")
            {
                if (txtTopN.Text == "0" || txtTopN.Text == "")
                {
                    sOrderByCondition = "order by AMTPERTemp  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + "";
                }
                else
                {
                    sOrderByCondition = "order by AMTPERTemp  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " limit " + TopNLimit() + "";
                }
            }
            else if (cmbTopBy.Text == "QTYPER")
            {
                if (txtTopN.Text == "0" || txtTopN.Text == "")
                {
                    sOrderByCondition = "order by QTYPERTemp  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + "";
                }
                else
                {
                    sOrderByCondition = "order by QTYPERTemp  " + Microsoft.Security.Application.Encoder.HtmlEncode(cmbOrderBy.Text) + " limit " + TopNLimit() + "";
                }
            }

            // Category modes filter on CategoryNumber = @CategoryNo.
            if (CmbSelect.Text == "AInventory" || CmbSelect.Text == "Category")
            {
                // Amount adds tax amounts 1 to 6 to the taxable amount, while AMTPER uses tax
                // amounts 1 to 5. QTYPERTemp and AMTPERTemp are plain fractions here, not
                // multiplied by 100, so 30 of 120 units gives QTYPER "25.00%" and QTYPERTemp 0.25;
                // ordering is the same either way. DISC adds the four discount columns.
                string S126 = "Select B.Categorynumber,B.Barcode,Name,InventoryDesc,sum(QTY) as QTY,  concat(round((sum(qty)/(Select sum(qty) from {0}.Trans A join {0}.Transdetail B on A.TransID = B.TransID  where businessdate between @D1  and @D2  and transstatus in (2,3,4) and b.itemstatus = 0 ) * 100 ),2),'%') AS QTYPER,   sum(qty)/(Select sum(qty) from {0}.Trans A join {0}.Transdetail B on A.TransID = B.TransID  where businessdate between @D1 and @D2 and transstatus in (2,3,4) and b.itemstatus = 0 )  AS QTYPERTemp,   format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount),2) as Amount,  sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount) as AmountTemp,  concat(round((sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   {0}.Trans A  join {0}.Transdetail B on A.Transid=B.Transid  where businessdate between  @D1  and @D2 and transstatus in (2,3,4) and b.itemstatus = 0) * 100 ),2),'%') AS AMTPER,  sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   {0}.Trans A  join {0}.Transdetail B on A.Transid=B.Transid  where businessdate between  @D1  and @D2 and transstatus in (2,3,4) and b.itemstatus = 0) \tAS AMTPERTemp,  sum(B.ManualDisc+B.MemberDisc+TotalDisc+TotalMemberDisc) as DISC  from {0}.trans A   join {0}.transdetail B   on A.TransID = B.TransID  where A.businessdate between @D1  and @D2 and CategoryNumber = @CategoryNo  and transstatus in (2,3,4) and itemstatus = 0  group by Barcode " + sOrderByCondition + " ";
                DataTable dt2 = new DataTable();
                string S127 = String.Format(S126, Branch_Name);
                MySqlParameter[] MyPara = {
                    new MySqlParameter("@D1",D1),
                    new MySqlParameter("@D2",D2),
                    new MySqlParameter("@CategoryNo",CategoryNo) };
                dt2 = ObjMain.NewGetData_DT(S127, MyPara);
                return dt2;
            }
            else
            {
                // Same connection handling as GetTopSales' group mode: opened on ConStr_Rds and
                // closed after the read, with the query run through ObjMain.
                MySqlConnection msq = new MySqlConnection(ConStr_Rds);
                msq.Open();

                // Group modes filter on the column named by the option, for example Group4 =
                // @CategoryNo.
                string S128 = "Select B.Categorynumber,B.Barcode,Name,InventoryDesc,sum(QTY) as QTY,  concat(round((sum(qty)/(Select sum(qty) from {0}.Trans A join {0}.Transdetail B on A.TransID = B.TransID  where businessdate between @D1 and @D2  and transstatus in (2,3,4) and b.itemstatus = 0 ) * 100 ),2),'%') AS QTYPER,   sum(qty)/(Select sum(qty) from {0}.Trans A join {0}.Transdetail B on A.TransID = B.TransID  where businessdate between @D1 and @D2 and transstatus in (2,3,4) and b.itemstatus = 0 )  AS QTYPERTemp,   format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount),2) as Amount,  sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount) as AmountTemp,  concat(round((sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   {0}.Trans A  join {0}.Transdetail B on A.Transid=B.Transid  where businessdate between  @D1 and @D2 and transstatus in (2,3,4) and b.itemstatus = 0) * 100 ),2),'%') AS AMTPER,  sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   {0}.Trans A  join {0}.Transdetail B on A.Transid=B.Transid  where businessdate between  @D1 and @D2 and transstatus in (2,3,4) and b.itemstatus = 0) \tAS AMTPERTemp,  sum(B.ManualDisc+B.MemberDisc+TotalDisc+TotalMemberDisc) as DISC  from {0}.trans A   join {0}.transdetail B   on A.TransID = B.TransID  where A.businessdate between @D1 and @D2 and " + Microsoft.Security.Application.Encoder.HtmlEncode(CmbSelect.Text.Trim()) + " = @CategoryNo and transstatus in (2,3,4) and itemstatus = 0  group by Barcode " + sOrderByCondition + " ";
                DataTable dt2 = new DataTable();
                string S129 = String.Format(S128, Branch_Name);
                MySqlParameter[] MyPara = {
                    new MySqlParameter("@D1",D1),
                    new MySqlParameter("@D2",D2),
                    new MySqlParameter("@CategoryNo",CategoryNo )}; ;
                dt2 = ObjMain.NewGetData_DT(S129, MyPara);
                msq.Close();
                return dt2;

            }
        }

        /// <summary>
        /// Exports item detail for the parent rows on screen: the ORDER BY text is rebuilt, the
        /// detail query runs once per row of grdTopSales, all results are gathered in DTExcelTemp,
        /// and the table is sent as an .xls attachment. GridView.Rows holds only the current page's
        /// rows, so only categories on that page are exported.
        /// </summary>
        protected void btnExcelHeader_Click(object sender, EventArgs e)
        {
            string FDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text);
            string TDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);

            // Needs a bound report; with no rows the user only gets a browser alert.
            if (grdTopSales.Rows.Count > 0)
            {
                sOrderByCondition = "";
                // Amount maps to TotalTemp, the raw-sum name used by the export queries.
                // cmbOrderBy is added here without encoding.
                if (cmbTopBy.Text == "Amount")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by TotalTemp " + cmbOrderBy.Text + " ";
                    }
                    else
                    {
                        sOrderByCondition = "order by TotalTemp " + cmbOrderBy.Text + " limit " + TopNLimit() + "";
                    }
                }
                else if (cmbTopBy.Text == "QTY")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by QTY  " + cmbOrderBy.Text + "";
                    }
                    else
                    {
                        sOrderByCondition = "order by QTY  " + cmbOrderBy.Text + " limit " + TopNLimit() + "";
                    }
                }
                else if (cmbTopBy.Text == "AMTPER")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by AMTPERTemp  " + cmbOrderBy.Text + "";
                    }
                    else
                    {
                        sOrderByCondition = "order by AMTPERTemp  " + cmbOrderBy.Text + " limit " + TopNLimit() + "";
                    }
                }
                else if (cmbTopBy.Text == "QTYPER")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by QTYPERTemp  " + cmbOrderBy.Text + "";
                    }
                    else
                    {
                        sOrderByCondition = "order by QTYPERTemp  " + cmbOrderBy.Text + " limit " + TopNLimit() + "";
                    }
                }

                // Category modes run the category detail query; every other mode runs the group
                // variant.
                if (CmbSelect.Text == "AInventory" || CmbSelect.Text == "Category")
                {
                    foreach (GridViewRow row in grdTopSales.Rows)
                    {
                        // The second cell's text is used as the category or group key for this
                        // row's query.
                        string Catno = row.Cells[1].Text;

                        if ((DataTable)Session["ResultDTExcel"] == null)
                        {
                            DTExcel = (DataTable)Session["ResultDTExcel"];
                        }
                        // The alias is looked up again from the dropdown text for every row.
                        cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cmbBranches.SelectedItem.Text.Trim());

                        // Same detail as LoadChild plus the category name, with both percentage
                        // Temp columns scaled by 100 and DISC formatted to two decimals.
                        string S130 = "Select B.Categorynumber,C.CategoryName,B.Barcode,Name,InventoryDesc,sum(QTY) as QTY,  concat(round((sum(qty)/(Select sum(qty) from {0}.Trans A join {0}.Transdetail B on A.TransID = B.TransID  where businessdate between @D1 and @D2 and transstatus in (2,3,4) and b.itemstatus = 0 ) * 100 ),2),'%') AS QTYPER,   (sum(qty)/(Select sum(qty) from {0}.Trans A join {0}.Transdetail B on A.TransID = B.TransID  where businessdate between @D1 and @D2 and transstatus in (2,3,4) and b.itemstatus = 0 ) * 100 ) AS QTYPERTemp,   format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount),2) as Total,  sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount) as TotalTemp,  concat(round((sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   {0}.Trans A  join {0}.Transdetail B on A.Transid=B.Transid   where businessdate between  @D1 and @D2  and transstatus in (2,3,4) and b.itemstatus = 0) * 100 ),2),'%') AS AMTPER,  (sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   {0}.Trans A  join {0}.Transdetail B on A.Transid=B.Transid   where businessdate between  @D1 and @D2  and transstatus in (2,3,4) and b.itemstatus = 0) * 100 ) AS AMTPERTemp,  format(sum(B.ManualDisc+B.MemberDisc+TotalDisc+TotalMemberDisc),2) as DISC  from {0}.trans A   join {0}.transdetail B   on A.TransID = B.TransID  join {0}.inventoryCategories C  on B.CategoryNumber = C.CategoryNumber  where A.businessdate between @D1 and @D2 and B.CategoryNumber = @CategoryNo  and transstatus in (2,3,4) and itemstatus = 0  group by Barcode " + sOrderByCondition + " ";
                        string S131 = String.Format(S130, cd_BranchAlias);
                        // @TopN is supplied, but the row cap comes only from the LIMIT inside
                        // sOrderByCondition.
                        MySqlParameter[] MyPara = {
                    new MySqlParameter("@D1",Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim())),
                    new MySqlParameter("@D2",Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim())),
                    new MySqlParameter("@TopN",Microsoft.Security.Application.Encoder.HtmlEncode(txtTopN.Text)),
                    new MySqlParameter("@CategoryNo", Microsoft.Security.Application.Encoder.HtmlEncode(Catno)) };
                        // Merge adds the columns from the first result and appends each later
                        // result's rows, since DTExcelTemp has no primary key.
                        DTExcelTemp.Merge(ObjMain.NewGetData_DT(S131, MyPara));
                    }
                }
                else
                {
                    foreach (GridViewRow row in grdTopSales.Rows)
                    {
                        string Catno = row.Cells[1].Text;

                        if ((DataTable)Session["ResultDTExcel"] == null)
                        {
                            DTExcel = (DataTable)Session["ResultDTExcel"];
                        }
                        cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cmbBranches.SelectedItem.Text.Trim());
                        // Selects the Group1 column whatever group is chosen and filters on the
                        // chosen group's column. Its QTYPERTemp and AMTPERTemp denominators count
                        // status 2 only and are not scaled by 100; those columns only steer the
                        // ORDER BY and are removed before export.
                        string S132 = "Select B.Group1,B.Barcode,Name,InventoryDesc,sum(QTY) as QTY,  concat(round((sum(qty)/(Select sum(qty) from {0}.Trans A join {0}.Transdetail B on A.TransID = B.TransID  where businessdate between @D1 and @D2 and transstatus in (2,3,4) and b.itemstatus = 0 ) * 100 ),2),'%') AS QTYPER,   sum(qty)/(Select sum(qty) from {0}.Trans A join {0}.Transdetail B on A.TransID = B.TransID  where businessdate between @D1 and @D2 and transstatus = 2 and b.itemstatus = 0 )  AS QTYPERTemp,   format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount),2) as Total,  sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount) as TotalTemp,  concat(round((sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   {0}.Trans A  join {0}.Transdetail B on A.Transid=B.Transid  where businessdate between   @D1 and @D2 and transstatus in (2,3,4) and b.itemstatus = 0) * 100 ),2),'%') AS AMTPER,  sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   {0}.Trans A  join {0}.Transdetail B on A.Transid=B.Transid  where businessdate between   @D1 and  @D2 and transstatus = 2 and b.itemstatus = 0) AS AMTPERTemp,  sum(B.ManualDisc+B.MemberDisc+TotalDisc+TotalMemberDisc) as DISC  from {0}.trans A   join {0}.transdetail B   on A.TransID = B.TransID  where A.businessdate between  @D1 and @D2 and " + CmbSelect.Text.Trim() + " = @CategoryNo and transstatus in (2,3,4) and itemstatus = 0  group by Barcode " + sOrderByCondition + " ";
                        string S133 = String.Format(S132, cd_BranchAlias);
                        MySqlParameter[] MyPara = {
                    new MySqlParameter("@D1",Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim())),
                    new MySqlParameter("@D2",Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim())),
                    new MySqlParameter("@TopN",Microsoft.Security.Application.Encoder.HtmlEncode(txtTopN.Text)),
                    new MySqlParameter("@CategoryNo", Microsoft.Security.Application.Encoder.HtmlEncode(Catno) ) };
                        DTExcelTemp.Merge(ObjMain.NewGetData_DT(S133, MyPara));
                    }
                }
                // The helper columns exist only for sorting, so they are removed from the
                // download; both query variants define all three.
                DTExcelTemp.Columns.Remove("QTYPERTemp");
                DTExcelTemp.Columns.Remove("TotalTemp");
                DTExcelTemp.Columns.Remove("AMTPERTemp");
                // A throwaway grid with paging off renders every merged row into HTML.
                GridView gv = new GridView();
                gv.AllowPaging = false;
                gv.DataSource = DTExcelTemp;
                gv.DataBind();
                // Clearing and buffering drop the page's own markup so the response holds only the
                // style block and the table.
                Response.Clear();
                Response.Buffer = true;
                // The attachment header and the Excel content type make the browser save the HTML
                // table as TopSalesDetails.xls.
                Response.AddHeader("content-disposition", "attachment;filename=TopSalesDetails.xls");
                Response.Charset = "";
                Response.ContentType = "application/vnd.ms-excel";
                StringWriter sw = new StringWriter();
                HtmlTextWriter htw = new HtmlTextWriter(sw);

                // Every rendered row gets the class textmode.
                for (int i = 0; i < gv.Rows.Count; i++)
                {
                    gv.Rows[i].Attributes.Add("class", "textmode");
                }
                gv.RenderControl(htw);

                // mso-number-format:\@ tells Excel to treat each cell as text, so values such as
                // barcodes keep their leading zeros.
                string style = @"<style> td { mso-number-format:\@; } </style>";
                Response.Write(style);
                Response.Output.Write(sw.ToString());
                Response.Flush();
                // Response.End stops page processing, so nothing else is written after the file.
                Response.End();
            }
            else
            {
                // The alert runs in the browser when the page loads again after this postback.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "msgbox", "alert('Please generate report first.');", true);
            }

        }

        /// <summary>
        /// Same export as btnExcelHeader_Click, except that each per-row query is built by
        /// concatenating the alias into the SQL text and run through its own connection, command
        /// and data adapter.
        /// </summary>
        protected void btnExcelDetails_Click(object sender, EventArgs e)
        {
            string FDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text);
            string TDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);

            if (grdTopSales.Rows.Count > 0)
            {
                sOrderByCondition = "";
                // Same sort mapping as the header export; the LIMIT text here ends in two spaces.
                if (cmbTopBy.Text == "Amount")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by TotalTemp " + cmbOrderBy.Text + " ";
                    }
                    else
                    {
                        sOrderByCondition = "order by TotalTemp " + cmbOrderBy.Text + " limit " + TopNLimit() + "  ";
                    }
                }
                else if (cmbTopBy.Text == "QTY")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by QTY  " + cmbOrderBy.Text + "";
                    }
                    else
                    {
                        sOrderByCondition = "order by QTY  " + cmbOrderBy.Text + " limit " + TopNLimit() + "  ";
                    }
                }
                else if (cmbTopBy.Text == "AMTPER")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by AMTPERTemp  " + cmbOrderBy.Text + "";
                    }
                    else
                    {
                        sOrderByCondition = "order by AMTPERTemp  " + cmbOrderBy.Text + " limit " + TopNLimit() + "  ";
                    }
                }
                else if (cmbTopBy.Text == "QTYPER")
                {
                    if (txtTopN.Text == "0" || txtTopN.Text == "")
                    {
                        sOrderByCondition = "order by QTYPERTemp  " + cmbOrderBy.Text + "";
                    }
                    else
                    {
                        sOrderByCondition = "order by QTYPERTemp  " + cmbOrderBy.Text + " limit " + TopNLimit() + "  ";
                    }
                }

                if (CmbSelect.Text == "AInventory" || CmbSelect.Text == "Category")
                {
                    foreach (GridViewRow row in grdTopSales.Rows)
                    {
                        string Catno = row.Cells[1].Text;

                        if ((DataTable)Session["ResultDTExcel"] == null)
                        {
                            DTExcel = (DataTable)Session["ResultDTExcel"];
                        }
                        cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cmbBranches.SelectedItem.Text.Trim());
                        // Each grid row opens its own connection on ConStr_Rds and closes it after
                        // filling.
                        MySqlConnection msq = new MySqlConnection(ConStr_Rds);
                        msq.Open();
                        // The alias is concatenated in for every table reference, while the dates
                        // and the category key are added as command parameters below.
                        MySqlCommand msqcmd = new MySqlCommand("Select B.Categorynumber,C.CategoryName,B.Barcode,Name,InventoryDesc,sum(QTY) as QTY,  concat(round((sum(qty)/(Select sum(qty) from " + cd_BranchAlias + ".Trans A join " + cd_BranchAlias + ".Transdetail B on A.TransID = B.TransID  where businessdate between @D1 and @D2 and transstatus in (2,3,4) and b.itemstatus = 0 ) * 100 ),2),'%') AS QTYPER,   (sum(qty)/(Select sum(qty) from " + cd_BranchAlias + ".Trans A join " + cd_BranchAlias + ".Transdetail B on A.TransID = B.TransID  where businessdate between @D1 and @D2 and transstatus in (2,3,4) and b.itemstatus = 0 ) * 100 ) AS QTYPERTemp,   format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount),2) as Total,  sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount) as TotalTemp,  concat(round((sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   " + cd_BranchAlias + ".Trans A  join " + cd_BranchAlias + ".Transdetail B on A.Transid=B.Transid   where businessdate between  @D1 and @D2  and transstatus in (2,3,4) and b.itemstatus = 0) * 100 ),2),'%') AS AMTPER,  (sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   " + cd_BranchAlias + ".Trans A  join " + cd_BranchAlias + ".Transdetail B on A.Transid=B.Transid   where businessdate between  @D1 and @D2  and transstatus in (2,3,4) and b.itemstatus = 0) * 100 ) AS AMTPERTemp,  format(sum(B.ManualDisc+B.MemberDisc+TotalDisc+TotalMemberDisc),2) as DISC  from " + cd_BranchAlias + ".trans A   join " + cd_BranchAlias + ".transdetail B   on A.TransID = B.TransID  join " + cd_BranchAlias + " .inventoryCategories C  on B.CategoryNumber = C.CategoryNumber  where A.businessdate between @D1 and @D2 and B.CategoryNumber = @CategoryNo  and transstatus in (2,3,4) and itemstatus = 0  group by Barcode " + sOrderByCondition + " ", msq);
                        // FDate and TDate are the HTML-encoded dates read at the top of the
                        // method.
                        msqcmd.Parameters.AddWithValue("@D1", FDate);
                        msqcmd.Parameters.AddWithValue("@D2", TDate);
                        msqcmd.Parameters.AddWithValue("@CategoryNo", Catno);

                        MySqlDataAdapter adp = new MySqlDataAdapter(msqcmd);
                        // ds gets a new DataSet on every pass but is not filled; results go
                        // straight into DTExcelTemp.
                        ds = new DataSet();
                        // Fill creates the columns on the first pass and appends rows on every
                        // later one, so DTExcelTemp gathers the detail of every exported category.
                        adp.Fill(DTExcelTemp);
                        msq.Close();
                    }
                }
                else
                {
                    foreach (GridViewRow row in grdTopSales.Rows)
                    {
                        string Catno = row.Cells[1].Text;

                        if ((DataTable)Session["ResultDTExcel"] == null)
                        {
                            DTExcel = (DataTable)Session["ResultDTExcel"];
                        }
                        cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cmbBranches.SelectedItem.Text.Trim());
                        MySqlConnection msq = new MySqlConnection(ConStr_Rds);
                        msq.Open();
                        // Group variant: it selects B.Group1 and filters on the column named by
                        // the chosen group; its QTYPERTemp and AMTPERTemp denominators count
                        // status 2 only.
                        MySqlCommand msqcmd = new MySqlCommand("Select B.Group1,B.Barcode,Name,InventoryDesc,sum(QTY) as QTY,  concat(round((sum(qty)/(Select sum(qty) from " + cd_BranchAlias + ".Trans A join " + cd_BranchAlias + ".Transdetail B on A.TransID = B.TransID  where businessdate between @D1 and @D2 and transstatus in (2,3,4) and b.itemstatus = 0 ) * 100 ),2),'%') AS QTYPER,   sum(qty)/(Select sum(qty) from " + cd_BranchAlias + ".Trans A join " + cd_BranchAlias + ".Transdetail B on A.TransID = B.TransID  where businessdate between @D1 and @D2 and transstatus = 2 and b.itemstatus = 0 )  AS QTYPERTemp,   format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount),2) as Total,  sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount) as TotalTemp,  concat(round((sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   " + cd_BranchAlias + ".Trans A  join " + cd_BranchAlias + ".Transdetail B on A.Transid=B.Transid  where businessdate between  @D1 and @D2 and transstatus in (2,3,4) and b.itemstatus = 0) * 100 ),2),'%') AS AMTPER,  sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount)/   (Select sum(B.taxamount1+B.taxamount2+B.taxamount3+B.taxamount4+B.taxamount5+B.taxableamount) from   " + cd_BranchAlias + ".Trans A  join " + cd_BranchAlias + ".Transdetail B on A.Transid=B.Transid  where businessdate between  @D1 and @D2 and transstatus = 2 and b.itemstatus = 0) AS AMTPERTemp,  sum(B.ManualDisc+B.MemberDisc+TotalDisc+TotalMemberDisc) as DISC  from " + cd_BranchAlias + ".trans A   join " + cd_BranchAlias + ".transdetail B   on A.TransID = B.TransID  where A.businessdate between @D1 and @D2 and " + CmbSelect.Text.Trim() + " = @CategoryNo and transstatus in (2,3,4) and itemstatus = 0  group by Barcode " + sOrderByCondition + " ", msq);
                        msqcmd.Parameters.AddWithValue("@D1", FDate);
                        msqcmd.Parameters.AddWithValue("@D2", TDate);
                        msqcmd.Parameters.AddWithValue("@CategoryNo", Catno);

                        MySqlDataAdapter adp = new MySqlDataAdapter(msqcmd);
                        ds = new DataSet();
                        adp.Fill(DTExcelTemp);
                        msq.Close();
                    }
                }
                // The three sort-only columns are removed, then the same HTML-table download as
                // the header export follows.
                DTExcelTemp.Columns.Remove("QTYPERTemp"); DTExcelTemp.Columns.Remove("TotalTemp"); DTExcelTemp.Columns.Remove("AMTPERTemp");
                GridView gv = new GridView(); gv.AllowPaging = false;
                gv.DataSource = DTExcelTemp; gv.DataBind();
                Response.Clear();
                Response.Buffer = true;
                Response.AddHeader("content-disposition", "attachment;filename=TopSalesDetails.xls");
                Response.Charset = "";
                Response.ContentType = "application/vnd.ms-excel";
                StringWriter sw = new StringWriter();
                HtmlTextWriter htw = new HtmlTextWriter(sw);

                for (int i = 0; i < gv.Rows.Count; i++)
                {
                    gv.Rows[i].Attributes.Add("class", "textmode");
                }
                gv.RenderControl(htw);

                string style = @"<style> td { mso-number-format:\@; } </style>";
                Response.Write(style);
                Response.Output.Write(sw.ToString());
                Response.Flush();
                Response.End();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "msgbox", "alert('Please generate report first.');", true);
            }

        }

    }
}
