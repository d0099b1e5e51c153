/*
 * Builds a journal report of sales transactions for one branch schema between two dates, with
 * nested item and payment grids for each transaction, plus spreadsheet exports and page methods
 * that change and log a transaction's payment type. Page_Load picks one of four paths from the
 * session flags IsSuperAdmin, IsMultiBranch and PortalTypeId; ActiveCall and
 * cmbBranches_SelectedIndexChanged resolve the branch, load page rights and licence flags into
 * Session, and deny access when either says "N". The branch alias is used as the schema prefix {0}
 * in the report queries, and Session["selecteddb"] carries it to btnLog_Click and the static page
 * methods. LoadJournalMainQuery binds GridView1, and its RowDataBound handler then runs two more
 * queries for each data row to fill the child grids.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
using CLS_DL;
using CLS_PL;
using CLS_BL;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Configuration;

using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;

using System.Security.Cryptography;

using System.Threading;

using System.Net.Mail;

using Google.Authenticator;
using System.Web.Services;
using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class JournalReport : System.Web.UI.Page
    {
        #region Declaration Part

        /// <summary>
        /// Business-layer and data helpers; they are instance fields, so ASP.NET creates a new set
        /// for each request along with the page object.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        
        /// <summary>
        /// S receives the affected-row count returned by the usermaster update in UPDATEBRANCH.
        /// </summary>
        int K = 0, L = 0, S = 0;

        /// <summary>
        /// Both connection strings are read when the page object is constructed, so a missing
        /// "ConMysql" or "ConRDS" entry makes the indexer return null and the request fail with a
        /// NullReferenceException before Page_Load runs.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Captured once per request; Curr_DateOnly uses yyyy-MM-dd, the same form the date text
        /// boxes are given on first load and the form MySQL compares with BusinessDate.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>
        /// Set in Page_Load to the first day of the current month.
        /// </summary>
        DateTime MonthstartDt;

        /// <summary>
        /// Tables are reassigned from query results rather than filled in place, so the Clear calls
        /// before reassignment have no effect on the new data.
        /// </summary>
        DataSet ds = new DataSet();

        MYSQLDB ObjMain = new MYSQLDB();

        DataTable DT = new DataTable();
        DataTable Dt1 = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable Dt3 = new DataTable();
        /// <summary>
        /// DtP holds the distinct payment types that become pivot columns in the Excel export.
        /// </summary>
        DataTable DtP = new DataTable();
        /// <summary>
        /// DTTax is reused for the two tax-name lookups that set the column headers in
        /// LoadJournalMainQuery.
        /// </summary>
        DataTable DTTax = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();

        //-------------Session Parameter
        string UserId = string.Empty;
        /// <summary>
        /// Copies of session values; most handlers read Session directly instead of these fields.
        /// </summary>
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;

        string Datapath = string.Empty;

        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;

        /// <summary>
        /// Page id used in every page-rights lookup on this page; Page_Load sets it to "17" before
        /// any lookup runs.
        /// </summary>
        string PID = string.Empty;

        /// <summary>
        /// Page-rights flags read from the rights table, where "N" means denied; they are copied
        /// into Session so later postbacks and the static page methods can check them.
        /// </summary>
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;

        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;

        /// <summary>
        /// Licence flags from GetLicenseDetails, copied into Session; on this page only L_Journal
        /// takes part in the access check.
        /// </summary>
        string L_MaxUserCnt = string.Empty;
        string L_RetailDashboard = string.Empty;
        string L_SummarySales = string.Empty;
        string L_ItemSales = string.Empty;
        string L_TaxAnalysis = string.Empty;
        string L_TopSale = string.Empty;
        string L_MothlySales = string.Empty;
        string L_HourlySales = string.Empty;
        string L_GroupSale = string.Empty;
        string L_Journal = string.Empty;
        /// <summary>
        /// Branch names are moved between a full display name, as shown in cmbBranches, and an
        /// alias that is used as a schema name in queries.
        /// </summary>
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string Branchidval = string.Empty;

        /// <summary>
        /// BraNam holds the schema alias used by RowDataBound and the export; FDate and TDate keep
        /// the raw, unencoded date text.
        /// </summary>
        string BraNam = "", FDate = "", TDate = "";

        string HQ = string.Empty; string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        string caseSwitch = string.Empty;
        string Tax1Name = string.Empty;
        string Tax2Name = string.Empty;

        /// <summary>
        /// sSelQry and sCondQry collect the per-payment-type column fragments of the Excel pivot
        /// query; btnExcel_Click resets both before building them.
        /// </summary>
        string sSelQry = "";
        string sCondQry = "";
        string sCmd = "";

        #endregion

        #region DropDowns

        protected void Page_Load(object sender, EventArgs e)
        {
            // Set before any branch of the access logic so every rights lookup in this request
            // uses the same page id.
            PID = "17";

            // Opening and closing the RDS connection makes the request throw here if that server
            // cannot be reached, before any control is touched.
            MySqlConnection con = new MySqlConnection(ConStr_Rds);
            con.Open();
            con.Close();

            // Dates default to today only on the first load, so on postbacks the text boxes keep
            // what the user entered.
            if (!IsPostBack)
            {
                txtFromDt.Text = Curr_DateOnly;
                txtToDt.Text = Curr_DateOnly;
            }

            // Response.Redirect with one argument ends the response, so nothing below runs for a
            // user without a session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // MonthstartDt is the first day of the current month.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);


           

                // The tests run in this order because the later conditions are looser; a
                // super-admin with multi-branch rights must be matched here before the plain
                // super-admin or plain multi-branch tests catch them.
                if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
                {
                    if (!IsPostBack)
                    {
                        // The branch list must be filled before ActiveCall, which selects an item
                        // in it by its text.
                        LoadBranchName4SuperAdmin();

                        // Reads the branch this user last worked in, stored in
                        // usermaster.ActiveValue by UPDATEBRANCH.
                        string RdsSelQry = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                        ActiveCallvalue = ObjMain.ExecuteScalar(RdsSelQry);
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
                        // The list is filled once; on postbacks view state restores it and keeps
                        // the user's selection.
                        LoadBranchName4SuperAdmin();
                    }
                    // This path rebinds the report on every request, postbacks included;
                    // LoadJournalMainQuery re-derives the alias from the dropdown text itself, so
                    // the value passed here is replaced there.
                    cd_BranchAlias = cmbBranches.SelectedItem.Text;
                    BraNam = cd_BranchAlias;
                    FDate = txtFromDt.Text;
                    TDate = txtToDt.Text;
                    LoadJournalMainQuery(cd_BranchAlias, txtFromDt.Text, txtToDt.Text);
                    loadpaymenttype(cd_BranchAlias);
                }
                else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
                {
                    if (!IsPostBack)
                    {
                        // Fill the list first, then ActiveCall restores the saved branch and binds
                        // the report; on postbacks the dropdown and grid handlers do this work
                        // instead.
                        LoadBranchName();
                        ActiveCall();
                    }
                }
                else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
                {
                    // Hiding the dropdown is the signal that LoadJournalMainQuery, RowDataBound,
                    // paging and the exports check in order to use Session["Branch_HQ"] as the
                    // schema instead of the dropdown's selection.
                    cmbBranches.Enabled = false;
                    cmbBranches.Visible = false;

                    // The company id comes from the session's Cd_Id, the HQ from that company, and
                    // the full branch name from both; it is shown only in the label.
                    Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                    HQ = ObjSel.Get_HQ(Cm_id);
                    Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                    lblBranchAliasName.ForeColor = Color.DodgerBlue;
                    // The &nbsp; entities render as spaces around the dash because the label text
                    // is written out as HTML.
                    lblBranchAliasName.Text = "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp;" + " ";

                    cd_BranchAlias = Session["Branch_HQ"].ToString();
                    Datapath = Session["DataPath"].ToString();
                    PortalTypeId = Session["PortalTypeId"].ToString();

                    PID = "17";

                    // If no rights row is found, the Session flags left by an earlier request
                    // decide the check below.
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

                    // Redirect with false does not end the request; the else branch is what keeps
                    // the report from loading for a denied user.
                    if (Session["L_Journal"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                    {
                        Response.Redirect("DeniedPage.aspx", false);
                    }
                    else
                    {
                        // The encoded dates go into label HTML and are also bound as query
                        // parameters; a yyyy-MM-dd value passes through encoding unchanged.
                        string FDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
                        string TDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
                        lblMsgTotalSelection.Text = "Search Result" + " - " + "from" + "&nbsp;&nbsp;" + FDT + "&nbsp;&nbsp" + " to " + "&nbsp;&nbsp;" + TDT;
                        idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

                        if (!IsPostBack)
                        {
                            //-------------- Downloads Access ------------

                            if (Session["Isdowld_Acess"].ToString() == "N")
                            {
                                // The alert is written ahead of the page markup and shown only on
                                // first load; on that load the report is not bound.
                                Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                            }
                            else
                            {
                                btnGenerate.Visible = true;
                                // The dropdown was hidden a few lines above, so on this path the
                                // test holds and the report binds for the HQ schema.
                                if (cmbBranches.Visible != true)
                                {
                                    LoadJournalMainQuery(Session["Branch_HQ"].ToString(), FDT, TDT);
                                }
                            }
                        }
                    }
                }

                else
                {
                }
            
        }
        /// <summary>
        /// DataBind replaces the items, so the "Select Branch" placeholder must be inserted after
        /// it; index 0 is what cmbBranches_SelectedIndexChanged treats as a reset. With no rows,
        /// nothing is bound and no placeholder is added.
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
        /// Same binding as LoadBranchName4SuperAdmin, but from the branch list of a normal
        /// multi-branch login.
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
        /// Restores the user's saved branch and prepares the page for it: resolves the schema,
        /// selects it in the dropdown, loads rights and licence flags into Session, then either
        /// redirects to the denied page or binds the report and payment types. The dropdown must be
        /// bound before this runs.
        /// </summary>
        public void ActiveCall()
        {
            string RdsSelQry = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(RdsSelQry);
            // An empty ActiveValue, as for a user who has never switched branch, falls back to the
            // first branch GetFirstBranch7 returns.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            }
            // A non-empty result means the saved schema's own branches table lists a branch 1
            // named the same as the schema; in that case the first branch is taken instead and
            // saved back to usermaster.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");

            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            // The alias is mapped to its full name and back; FindByText returns null when the full
            // name is not one of the dropdown's items, and setting Selected then throws.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            // Rights are looked up for the branch id of the resolved schema; when no id is found,
            // the id stored in Session["Fistbranch"] is used.
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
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
            // The licence is found in three steps: the company row for the selected branch id and
            // alias, the portal type on its invoice, then the licence row for that portal type.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                L_RetailDashboard = DtLicense.Rows[0]["RETAILDASHBOARD"].ToString();
                L_SummarySales = DtLicense.Rows[0]["SUMMARYSALES"].ToString();
                L_ItemSales = DtLicense.Rows[0]["ITEMSALE"].ToString();
                L_TaxAnalysis = DtLicense.Rows[0]["TAXANALYSIS"].ToString();
                L_TopSale = DtLicense.Rows[0]["TOPSALE"].ToString();
                L_MothlySales = DtLicense.Rows[0]["MONTHLYSALE"].ToString();
                L_HourlySales = DtLicense.Rows[0]["HOURLYSALE"].ToString();
                L_GroupSale = DtLicense.Rows[0]["GROUPSALE"].ToString();
                L_Journal = DtLicense.Rows[0]["JOURNALREPORT"].ToString();

                Session["L_MaxUserCnt"] = L_MaxUserCnt;
                Session["L_RetailDashboard"] = L_RetailDashboard;
                Session["L_SummarySales"] = L_SummarySales;
                Session["L_ItemSales"] = L_ItemSales;
                Session["L_TaxAnalysis"] = L_TaxAnalysis;
                Session["L_TopSale"] = L_TopSale;
                Session["L_MothlySales"] = L_MothlySales;
                Session["L_HourlySales"] = L_HourlySales;
                Session["L_GroupSale"] = L_GroupSale;
                Session["L_Journal"] = L_Journal;
            }

            // Either a licence without the journal report or page rights of "N" sends the user to
            // the denied page.
            if (Session["L_Journal"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx", false);
            }
            else
            {
                string FDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
                string TDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
                lblMsgTotalSelection.Text = "Search Result" + " - " + "from" + "&nbsp;&nbsp;" + FDT + "&nbsp;&nbsp" + " to " + "&nbsp;&nbsp;" + TDT;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px");
                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;
                LoadJournalMainQuery(cd_BranchAlias, FDT, TDT);
                loadpaymenttype(cd_BranchAlias);

                // Holds the request thread for two seconds after binding.
                System.Threading.Thread.Sleep(2000);
            }
            // Page methods and the change-log export read this key as the schema to work in.
            Session["selecteddb"] = ActiveCallvalue;

        }
        /// <summary>
        /// Handles a change of branch: reloads rights and licence flags for the chosen branch,
        /// rebinds the report when allowed, then saves the choice as the user's active branch and
        /// stores it as the selected schema.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            string FDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string TDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            // Index 0 is the "Select Branch" placeholder; redirecting to this page reloads it from
            // the saved ActiveValue.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("JournalReport.aspx", false);
            }
            else
            {
                // Rights are keyed by the branch id held in the selected item's value.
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

                // Unlike the query in ActiveCall, this one names no schema, so it runs against the
                // connection's default database.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");


                // On this path DtLicense is not queried, and being a new table for this request it
                // has no rows, so the session licence flags from an earlier request decide access
                // below.
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // Turns the selected full name into the schema alias; the same alias is later
                    // saved, bound and stored as selecteddb.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_RetailDashboard = DtLicense.Rows[0]["RETAILDASHBOARD"].ToString();
                    L_SummarySales = DtLicense.Rows[0]["SUMMARYSALES"].ToString();
                    L_ItemSales = DtLicense.Rows[0]["ITEMSALE"].ToString();
                    L_TaxAnalysis = DtLicense.Rows[0]["TAXANALYSIS"].ToString();
                    L_TopSale = DtLicense.Rows[0]["TOPSALE"].ToString();
                    L_MothlySales = DtLicense.Rows[0]["MONTHLYSALE"].ToString();
                    L_HourlySales = DtLicense.Rows[0]["HOURLYSALE"].ToString();
                    L_GroupSale = DtLicense.Rows[0]["GROUPSALE"].ToString();
                    L_Journal = DtLicense.Rows[0]["JOURNALREPORT"].ToString();

                    Session["L_MaxUserCnt"] = L_MaxUserCnt;
                    Session["L_RetailDashboard"] = L_RetailDashboard;
                    Session["L_SummarySales"] = L_SummarySales;
                    Session["L_ItemSales"] = L_ItemSales;
                    Session["L_TaxAnalysis"] = L_TaxAnalysis;
                    Session["L_TopSale"] = L_TopSale;
                    Session["L_MothlySales"] = L_MothlySales;
                    Session["L_HourlySales"] = L_HourlySales;
                    Session["L_GroupSale"] = L_GroupSale;
                    Session["L_Journal"] = L_Journal;
                }

                if (Session["L_Journal"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx", false);
                }
                else
                {
                    lblMsgTotalSelection.Text = "Search Result" + " - " + "from" + "&nbsp;&nbsp;" + FDT + "&nbsp;&nbsp" + " to " + "&nbsp;&nbsp;" + TDT;
                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px");
                    // The alias of the chosen branch becomes the current schema for the report and
                    // the payment-type list.
                    cd_BranchAlias = Cmb_BranchName;

                    BraNam = cd_BranchAlias;
                    FDate = txtFromDt.Text;
                    TDate = txtToDt.Text;
                    LoadJournalMainQuery(cd_BranchAlias, FDT, TDT);

                }

            }

            // These calls run after both outcomes of the index test; when the placeholder was
            // chosen, Cmb_BranchName still holds its initial empty value.
            UPDATEBRANCH(Cmb_BranchName);
            loadpaymenttype(cd_BranchAlias);
            Session["selecteddb"] = Cmb_BranchName;
        }

        /// <summary>
        /// The parameter shadows the field of the same name. The as-cast yields null when the
        /// session value is not a string, so a user id stored as another type also takes the login
        /// redirect.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;
                // Saving ActiveValue is what lets ActiveCall restore this branch on the user's
                // next first load.
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx", false);
            }
        }
        #endregion

        #region Generate Button & Gridview

        /// <summary>
        /// Rebinds the report for the current dates, for the HQ schema when the dropdown is hidden
        /// or for the selected branch when it is shown.
        /// </summary>
        protected void btnGenerate_Click(object sender, EventArgs e)
        {

            string FDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string TDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            if (cmbBranches.Visible != true)
            {
                btnGenerate.Visible = true;
                lblMsgTotalSelection.Text = "Search Result" + " - " + "from" + "&nbsp;&nbsp;" + FDT + "&nbsp;&nbsp" + " to " + "&nbsp;&nbsp;" + TDT;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px");

                LoadJournalMainQuery(Session["Branch_HQ"].ToString(), FDT, TDT);
                // Holds the request thread for one second after binding.
                System.Threading.Thread.Sleep(1000);
            }
            else if (cmbBranches.Visible == true)
            {
                lblMsgTotalSelection.Text = "Search Result" + " - " + "from" + "&nbsp;&nbsp;" + FDT + "&nbsp;&nbsp" + " to " + "&nbsp;&nbsp;" + TDT;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px");


                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;
                LoadJournalMainQuery(cd_BranchAlias, FDT, TDT);
            }

            // Asks the browser to run the page's collapse() script once the response has loaded.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Script", "collapse();", true);
        }
        /// <summary>
        /// Both the alias and the date arguments are replaced inside: the schema comes from
        /// Session["Branch_HQ"] or the dropdown text, and the dates are re-read and encoded from
        /// the text boxes. So what callers pass matters only through those controls.
        /// </summary>
        protected void LoadJournalMainQuery(String BranchAlias, String D1, String D2)
        {
            string FDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string TDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            if (cmbBranches.Visible != true)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }


            System.Threading.Thread.Sleep(1000);
            // The names of taxes 1 and 2 become the headers of columns 11 and 12, so GridView1
            // needs at least 13 columns; if a schema has no tax row, that header is left as it is.
            string BaseQry = "Select TaxName From {0}.Tax Where TaxID =1";
            string SelQry = string.Format(BaseQry, BranchAlias);
            DTTax = ObjMain.GetData_DT(SelQry);
            foreach (DataRow rs in DTTax.Rows)
            {
                GridView1.Columns[11].HeaderText = Convert.ToString(rs["TaxName"]);
            }
            DTTax.Clear();

            BaseQry = "Select TaxName From {0}.Tax Where TaxID =2";
            SelQry = string.Format(BaseQry, BranchAlias);
            DTTax = ObjMain.GetData_DT(SelQry);
            foreach (DataRow rs in DTTax.Rows)
            {
                GridView1.Columns[12].HeaderText = Convert.ToString(rs["TaxName"]);
            }
            DTTax.Clear();

            // One row per transaction whose BusinessDate lies in the inclusive range, while TDate
            // shows TransDate. Disc adds three discounts, so 1.5 + 2 + 0 gives '3.50'; MySQL
            // FORMAT returns text with grouping commas, so the amounts arrive as strings. TStatus
            // stays a code until RowDataBound turns it into a label.
            BaseQry = " Select T.TransID as TransID, T.TransNo as TransNo, T.TransStatus as TStatus, DATE_FORMAT(T.TransDate,'%Y-%m-%d') as TDate, T.LastDate as LDate, T.CashierName as CName, T.SalesPersonName as SPName,T.CustomerNumber as CNo, Format(T.SubTotal,2) as SubTotal, Format((T.DiscAmount+T.MemberDiscAmount+T.BirthDayDiscAmount),2) as Disc, Format(T.TaxAmount1,2) as Tax1, Format(T.TaxAmount2,2) as Tax2, Format(T.Total,2) as Total  From {0}.Trans T   Where T.BusinessDate Between  @StartDT  and  @EndDt  ";

            SelQry = string.Format(BaseQry, BranchAlias);

            MySqlParameter[] MyParamArr = 
                                             { 
                                                  new MySqlParameter("@StartDT", FDT), 
                                                  new MySqlParameter("@EndDt",  TDT)
                                             };

            // Only the schema name is placed into the SQL text; the two dates are bound as
            // parameters.
            Dt1 = ObjMain.NewGetData_DT(SelQry, MyParamArr);

            // DataBind raises GridView1_RowDataBound for each row the grid creates, which runs the
            // item and payment queries for that row.
            GridView1.DataSource = Dt1;
            GridView1.DataBind();

        }
        /// <summary>
        /// Fills each transaction row: turns its status code into a label and binds the nested item
        /// grid and payment grid with queries for that row's TransID and the date range.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string FDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string TDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            // This runs for header and footer rows too, so the alias lookup is repeated for each
            // row of every kind.
            if (cmbBranches.Visible != true)
            {
                BraNam = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BraNam = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // A connection to the RDS server is opened and closed for each data row.
                MySqlConnection con = new MySqlConnection(ConStr_Rds);
                con.Open();
                con.Close();


                // The fourth cell holds the raw status code; for example 5 becomes "Cancel", and
                // 1, or anything not listed, becomes "Others".
                TableCell tstatus = e.Row.Cells[3];
                caseSwitch = tstatus.Text;
                switch (caseSwitch)
                {
                    case "2":
                        tstatus.Text = "Paid";
                        break;
                    case "3":
                        tstatus.Text = "Hold";
                        break;
                    case "4":
                        tstatus.Text = "PB";
                        break;
                    case "5":
                        tstatus.Text = "Cancel";
                        break;
                    default:
                        tstatus.Text = "Others";
                        break;
                }

                //--- Binding Journal Child---------
                GridView gvGridview2 = (GridView)e.Row.FindControl("GridView2");
                // The nested grid is found by the id "GridView2" inside the row's template; if the
                // template has no such control, FindControl returns null and the later DataSource
                // assignment throws.
                Dt2.Clear();

                // Price type: class 0 with type '0' and an unchanged price is 'Normal', type '1'
                // is 'Manual', type '2' is 'FOC', class 6 with type '0' is 'Zero'. IAmount is net
                // of manual and member discount, so 10 - 1 - 0.5 gives '8.50'. The filter on
                // TD.TransID drops transactions without detail rows even though the join is an
                // outer join; Order by 2 sorts by ItemID.
                string MmSelQry = "Select TD.TransID as ITransID, TD.ItemID as ItemID, Trim(TD.Barcode) as IBarcode, TD.Name as IName, TD.InventoryDesc as IDesc, TD.Qty as IQty," +
                                "Format(TD.ActualPrice,2) as IActualPrice, Format(TD.Price,2) as IPrice, " +
                                "(case when (TD.Class = 0 and TD.PriceType = '0' and TD.Price=TD.ActualPrice) then 'Normal' " +
                                " when (TD.Class = 0 and TD.PriceType = '1' ) then 'Manual' " +
                                " when (TD.Class = 0 and TD.PriceType = '2' ) then 'FOC' " +
                                " when (TD.Class = 6 and TD.PriceType = '0' ) then 'Zero' " +
                                " else 'Normal' " +
                                " end) as IPriceType, " +
                                " Format(TD.Amount-TD.ManualDisc-TD.MemberDisc,2) as IAmount, Format(TD.ManualDisc,2) as IDisc,Format(TD.MemberDisc,2) as MIDisc, " +
                                " (case when (TD.ItemStatus = '0') then 'Normal' " +
                                " when (TD.ItemStatus = '1') then 'Void' " +
                                " when (TD.ItemStatus = '2') then 'Return' " +
                                " else 'Others' " +
                                " end) as ISTA " +
                                " From {0}.Trans T Left Outer Join {0}.TransDetail TD On T.TransID=TD.TransID " +
                                " Where TD.TransID=" + ((DataRowView)e.Row.DataItem)["TransID"].ToString() + " And T.BusinessDate Between @StartDT  and  @EndDt   Order by 2";

                string SelQry = string.Format(MmSelQry, BraNam);

                MySqlParameter[] MyParArr2 = 
                                             { 
                                                  new MySqlParameter("@StartDT", FDT), 
                                                  new MySqlParameter("@EndDt",  TDT)
                                             };


                Dt2 = ObjMain.NewGetData_DT(SelQry, MyParArr2);

                gvGridview2.DataSource = Dt2;
                gvGridview2.DataBind();


                //-------- Binding Payment Details--------

                GridView gvGridview3 = (GridView)e.Row.FindControl("GridView3");
                Dt3.Clear();

                // Lists the transaction's payment rows sorted by PaymentID; PAction is an empty
                // column in the result set.
                MmSelQry = "Select T.TransID as TransID, TP.PaymentID as PaymentID, TP.PayDate as PPayDate, TP.PaymentType as PPaymentType, " +
                                " Format(TP.PaymentAmount,2) as PPaymentAmount, Trim(TP.CardNumber) as PCardNumber, Trim(TP.CardName) as PCardName,'' as PAction " +
                                " From {0}.Trans T Left Outer Join {0}.TransPayment TP On T.TransID=TP.TransID " +
                                " Where TP.TransID=" + ((DataRowView)e.Row.DataItem)["TransID"].ToString() + " And T.BusinessDate Between  @StartDT  and  @EndDt   Order by 2 ";
                SelQry = string.Format(MmSelQry, BraNam);

                MySqlParameter[] MyParArr3 = 
                                             { 
                                                  new MySqlParameter("@StartDT", FDT), 
                                                  new MySqlParameter("@EndDt",  TDT)
                                             };

                Dt3 = ObjMain.NewGetData_DT(SelQry, MyParArr3);

                // The same type and key are used for each row, so the permission script is
                // registered once per response however many rows are bound.
                if (Session["Write_Acess"].ToString() == "N")
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "Script", "checkButtonPermission();", true);
                }

                gvGridview3.DataSource = Dt3;
                gvGridview3.DataBind();

            }
        }

        /// <summary>
        /// PageIndex must be set before rebinding, or the grid would bind the old page. Both
        /// branches give the same result, since LoadJournalMainQuery resolves the schema itself.
        /// </summary>
        protected void GridView1_PageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            string FDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string TDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            if (cmbBranches.Visible != true)
            {
                GridView1.PageIndex = e.NewPageIndex;
                LoadJournalMainQuery(Session["Branch_HQ"].ToString(), FDT, TDT);
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView1.PageIndex = e.NewPageIndex;
                LoadJournalMainQuery(Cmb_BranchName, FDT, TDT);
            }
        }

        #endregion

        /// <summary>
        /// Exports a flat sheet with one row per transaction and item, and one column per payment
        /// type found in the date range, each holding the summed payment amount.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            string FDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string TDT = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            if (cmbBranches.Visible == true)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                BraNam = cd_BranchAlias;
            }
            else
            {
                BraNam = Session["Branch_HQ"].ToString();
            }

            Dt2.Clear();
            sSelQry = ""; sCondQry = "";


            // Payment types with spaces removed become column names; for example "Cash" and
            // "Credit Card" give the columns Cash and CreditCard.
            string BaseQry = "Select Distinct Replace(PaymentType,' ','') as PaymentType From {0}.TransPayment TP "+
                             "  Where  TP.BusinessDate Between  @StartDT  and  @EndDt  ";

            DtP.Clear();
            string SelQry = string.Format(BaseQry, BraNam);
            
            MySqlParameter[] MyParArr3 = 
                                             { 
                                                  new MySqlParameter("@StartDT", FDT), 
                                                  new MySqlParameter("@EndDt",  TDT)
                                             };

            DtP = ObjMain.NewGetData_DT(SelQry, MyParArr3);
            

            if (DtP.Rows.Count != 0)
            {
                foreach (DataRow dr in DtP.Rows)
                {
                    // Both branches append the same fragment, each starting with a comma, because
                    // the fragment follows PTransID in the outer select list.
                    if (sSelQry == "")
                    {
                        // Backticks are doubled inside identifiers and the type is escaped as a
                        // string literal. For "Cash" the pair reads
                        // ,format(Sum(Round(ifnull(K.`Cash`,0),2)),2) as `Cash` and ,case when
                        // Replace(TP.PaymentType,' ','')='Cash' then TP.PaymentAmount end As
                        // `Cash`.
                        sSelQry = ",format(Sum(Round(ifnull(K.`" + dr["PaymentType"].ToString().Replace("`", "``") + "`,0),2)),2) as `" + dr["PaymentType"].ToString().Replace("`", "``") + "`";
                        sCondQry = ",case when Replace(TP.PaymentType,' ','')='" + MySqlHelper.EscapeString(dr["PaymentType"].ToString()) + "' then TP.PaymentAmount end As `" + dr["PaymentType"].ToString().Replace("`", "``") + "`";
                    }
                    else
                    {
                        sSelQry = sSelQry + ",format(Sum(Round(ifnull(K.`" + dr["PaymentType"].ToString().Replace("`", "``") + "`,0),2)),2) as `" + dr["PaymentType"].ToString().Replace("`", "``") + "`";
                        sCondQry = sCondQry + ",case when Replace(TP.PaymentType,' ','')='" + MySqlHelper.EscapeString(dr["PaymentType"].ToString()) + "' then TP.PaymentAmount end As `" + dr["PaymentType"].ToString().Replace("`", "``") + "`";
                    
                    }
                }
            }

            // The inner query joins transactions to their items and payments, so one item with a
            // Cash payment of 10 and a Card payment of 5 yields two inner rows; grouping by
            // TransID and ItemID folds them into one row with Cash '10.00' and Card '5.00'. With
            // no payment types found, only the fixed columns are returned.
            BaseQry = " Select  TransID,TransNo,STA,TDate,LDate,CName,SPName,CustID,SubTotal,Disc,Tax1,Tax2,Total,ITransID,ItemID,IBarcode,IName,IDesc,IQty,IPrice,IAmount,IDisc,ISTA, PTransID " + sSelQry + " From ( "+
                      " Select T.TransID as TransID, T.TransNo as TransNo,  case  T.TransStatus when 2 then  'Paid'  when 3 then 'Hold'  when 4 then 'PB'  When 5 then 'Cancel'   else 'Others'  end  STA , DATE_FORMAT(T.TransDate,'%Y-%m-%d') as TDate, T.LastDate as LDate, T.CashierName as CName, T.SalesPersonName as SPName, Trim(T.CustomerNumber) as CustID, Format(T.SubTotal,2) as SubTotal, Format((T.DiscAmount+T.MemberDiscAmount+T.BirthDayDiscAmount),2) as Disc, Format(T.TaxAmount1,2) as Tax1, Format(T.TaxAmount2,2) as Tax2, Format(T.Total,2) as Total, TD.TransID as ITransID, TD.ItemID as ItemID, Trim(TD.Barcode) as IBarcode, TD.Name as IName, TD.InventoryDesc as IDesc, TD.Qty as IQty, Format(TD.Price,2) as IPrice, Format(TD.Amount,2) as IAmount, Format(TD.ManualDisc,2) as IDisc,case  TD.ItemStatus when 0 then  'Normal'  when 1 then 'Void'  when 2 then 'Return'  else 'Others'  end  ISTA , T.TransID as PTransID,TP.PaymentID as PaymentID " + sCondQry + " ,Trim(TP.CardNumber) as CardNumber, Trim(TP.CardName) as CardName From {0}.Trans T Left Outer Join {0}.TransDetail TD On T.TransID=TD.TransID Left Outer Join {0}.TransPayment TP on T.TransID=TP.TransID Where  T.BusinessDate Between   @StartDT and  @EndDt   ) K Group by TransID,ItemID";
            
            
            SelQry = string.Format(BaseQry, BraNam);

            MySqlParameter[] MyParArr5 = 
                                             { 
                                                  new MySqlParameter("@StartDT", FDT), 
                                                  new MySqlParameter("@EndDt",  TDT)
                                             };
            Dt1 = ObjMain.NewGetData_DT(SelQry, MyParArr5);

            // A grid built in code with paging off, so all rows of the result are rendered, not
            // the page shown on screen.
            GridView gv = new GridView();
            gv.AllowPaging = false;
            gv.DataSource = Dt1;
            gv.DataBind();



            // The HTML table is sent as an .xls attachment. The mso-number-format:\@ style makes
            // Excel keep cells as text, so values such as barcodes keep their leading zeros;
            // Response.End stops the rest of the page from rendering.
            Response.Clear();
            Response.Buffer = true;
            Response.AddHeader("content-disposition",
             "attachment;filename=JournalReport.xls");
            Response.Charset = "";
            Response.ContentType = "application/vnd.ms-excel";
            using (StringWriter sw = new StringWriter())
            {
                HtmlTextWriter hw = new HtmlTextWriter(sw);

                for (int i = 0; i < gv.Rows.Count; i++)
                {
                    //Apply text style to each Row
                    gv.Rows[i].Attributes.Add("class", "textmode");
                }
                gv.RenderControl(hw);

                //style to format numbers to string
                string style = @"<style> td { mso-number-format:\@; } </style>";
                Response.Write(style);
                Response.Output.Write(sw.ToString());
                Response.Flush();
                Response.End();
            }
        }

        /// <summary>
        /// Builds a table whose columns are GridView1's header texts followed by the nested grid's,
        /// drops the first column, and adds one row for each child row from two parent cells and
        /// two child cells. It reads the nested grid of GridView1.Rows[1], so the grid needs at
        /// least two rows.
        /// </summary>
        public void ExportExcel()
        {
            DataTable dt = new DataTable("GridView_Data");

            GridView ChildGv = (GridView)GridView1.Rows[1].FindControl("Gridview2");

            foreach (TableCell cell in GridView1.HeaderRow.Cells)
            {
                dt.Columns.Add(cell.Text);
            }           

            foreach (TableCell cell in ChildGv.HeaderRow.Cells)
            {
                dt.Columns.Add(cell.Text);
            }

            dt.Columns.RemoveAt(0);


            foreach (GridViewRow row in GridView1.Rows)
            {
                GridView childgrid = row.FindControl("gvGridview2") as GridView;

                for (int j = 0; j < childgrid.Rows.Count; j++)
                {
                    dt.Rows.Add(row.Cells[1].Text, row.Cells[2].Text, childgrid.Rows[j].Cells[0].Text, childgrid.Rows[j].Cells[1].Text);

                }
            }
            //Create a dummy GridView
            GridView GridViewExport = new GridView();
            GridViewExport.AllowPaging = false;
            GridViewExport.DataSource = dt;
            GridViewExport.DataBind();



            Response.Clear();
            Response.Buffer = true;
            Response.AddHeader("content-disposition",
             "attachment;filename=JournalReport.xls");
            Response.Charset = "";
            Response.ContentType = "application/vnd.ms-excel";
            using (StringWriter sw = new StringWriter())
            {
                HtmlTextWriter hw = new HtmlTextWriter(sw);

                for (int i = 0; i < GridViewExport.Rows.Count; i++)
                {
                    //Apply text style to each Row
                    GridView1.Rows[i].Attributes.Add("class", "textmode");
                }
                GridView1.RenderControl(hw);

                //style to format numbers to string
                string style = @"<style> td { mso-number-format:\@; } </style>";
                Response.Write(style);
                Response.Output.Write(sw.ToString());
                Response.Flush();
                Response.End();
            }
        }

        #region "Bind Dropdown"
        /// <summary>
        /// Binds the payment-type dropdown for the given schema, with the same field as text and
        /// value.
        /// </summary>
        public void loadpaymenttype(string db)
        {
            cmbpaymenttypes.DataSource = ObjSel.paymenttypes(db);
            cmbpaymenttypes.DataTextField = "paymenttype";
            cmbpaymenttypes.DataValueField = "paymenttype";
            cmbpaymenttypes.DataBind();
        }

        /// <summary>
        /// Exports the payment-type change log for the schema in Session["selecteddb"] and the raw
        /// date text; that key is set only by ActiveCall and the branch change, so a null value
        /// there makes ToString throw.
        /// </summary>
        protected void btnLog_Click(object sender, EventArgs e)
        {
            DataTable gvlogdt = new DataTable();
            Cmb_BranchName = Session["selecteddb"].ToString();
            string fromdate = txtFromDt.Text.Trim();
            string todate = txtToDt.Text.Trim();

            gvlogdt = ObjSel.getChangePaymentLog(Cmb_BranchName, fromdate, todate);

            GridView gv = new GridView();
            gv.AllowPaging = false;
            gv.DataSource = gvlogdt;
            gv.DataBind();
            Response.Clear();
            Response.Buffer = true;
            // UTF-16 encoding plus its byte-order mark lets Excel detect the encoding of the
            // exported text.
            Response.ContentEncoding = Encoding.Unicode;
            Response.BinaryWrite(Encoding.Unicode.GetPreamble());
            Response.Charset = "";
            Response.AddHeader("content-disposition",
            "attachment;filename=changepaymentlog.xls");
            Response.ContentType = "application/vnd.ms-excel";
            using (StringWriter sw = new StringWriter())
            {
                HtmlTextWriter hw = new HtmlTextWriter(sw);
                for (int i = 0; i < gv.Rows.Count; i++)
                {
                    //Apply text style to each Row
                    gv.Rows[i].Attributes.Add("class", "textmode");
                }
                gv.RenderControl(hw);

                //style to format numbers to string
                string style = @"<style> td { mso-number-format:\@; } </style>";
                Response.Write(style);
                Response.Output.Write(sw.ToString());
                Response.Flush();
                Response.End();
            }
        }

        /// <summary>
        /// Page method called from client script; it reads the schema from Session["selecteddb"]
        /// and returns the payment type stored for the given transaction.
        /// </summary>
        [WebMethod]
        public static string getCurrentPaymentType(int transid)
        {
            HttpContext context = HttpContext.Current;
            MYSQLCLOUD conn = new MYSQLCLOUD();
            string selectedDB = context.Session["selecteddb"].ToString();

            string paymentType;
            string qry = "select paymenttype from {0}.transpayment where transid = @transid";
            qry = string.Format(qry, selectedDB);
            MySqlParameter[] paramList = { new MySqlParameter("@transid", transid) };
            paymentType = conn.NewExecuteScalar(qry, paramList);
            return paymentType;
        }

        /// <summary>
        /// Users whose Write_Acess is "N" get a silent return; a missing flag lets the update run.
        /// The update changes every payment row of the transaction.
        /// </summary>
        [WebMethod]
        public static void putPaymenttype(int transid, string paymenttype)
        {
            HttpContext context = HttpContext.Current;
            string selecteddb = context.Session["selecteddb"].ToString();
            if (context.Session["Write_Acess"] != null && context.Session["Write_Acess"].ToString() == "N") return;
            MYSQLCLOUD conn = new MYSQLCLOUD();
            string query = "update {0}.transpayment set paymenttype = @paymenttype where transid=@transid;";
            query = string.Format(query, selecteddb);
            MySqlParameter[] paramArr = { new MySqlParameter("@paymenttype", paymenttype), new MySqlParameter("@transid", transid) };
            conn.ExecuteQuery(query, paramArr);
        }

        /// <summary>
        /// The values come from client script, but the user id and name come from the session;
        /// those are read before the access check, so a missing value throws even for a denied
        /// user.
        /// </summary>
        [WebMethod]
        public static void postLog(int transid, string transno, DateTime transactiondate, string frompaymenttype, DateTime changepaymenttypedate, string topaymenttype)
        {
            HttpContext context = HttpContext.Current;
            MYSQLCLOUD conn = new MYSQLCLOUD();
            string selectedDB = context.Session["selecteddb"].ToString();
            string userId = context.Session["UserId"].ToString();
            string userName = context.Session["UserName"].ToString();
            if (context.Session["Write_Acess"] != null && context.Session["Write_Acess"].ToString() == "N") return;
            // The placeholder @chanegpaymenttypedate must stay spelled the same as the parameter
            // name below, or the value is not bound.
            string query = "insert into {0}.changepaymentlog(transid,transno,transactiondate,frompaymenttype,changepaymenttypedate,topaymenttype,userid,username)           values(@transid,@transno,@transactiondate,@frompaymenttype,@chanegpaymenttypedate,@topaymenttype,@userid,@username)";
            query = string.Format(query, selectedDB);
            MySqlParameter[] paramArr = { new MySqlParameter("@transid", transid),
                                  new MySqlParameter("@transno", transno),
                                  new MySqlParameter("@transactiondate", transactiondate),
                                  new MySqlParameter("@frompaymenttype", frompaymenttype),
                                  new MySqlParameter("@chanegpaymenttypedate", changepaymenttypedate),
                                  new MySqlParameter("@topaymenttype", topaymenttype),
                                  new MySqlParameter("@userid", userId),
                                  new MySqlParameter("@username", userName)

            };
            conn.ExecuteQuery(query, paramArr);
        }
        #endregion
    }
}
