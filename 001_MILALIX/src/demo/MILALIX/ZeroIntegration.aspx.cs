/*
 * Lets a user choose a branch and a date range, lists that branch's completed, not-yet-synced
 * sales in a grid, and posts them to an external accounting API as one summary sales invoice plus
 * one payment per payment type and date. Page_Load checks the login, fills the branch dropdown,
 * and loads page-rights and license flags into session, redirecting to a denied page when either
 * flag is "N". Each branch alias is placed into the SQL text as a schema name, so every query runs
 * against that branch's own tables. Each report load refreshes the API tokens and stores them in
 * session, and btnUploadSales_Click reads them from there, so a report must be loaded in the
 * session before an upload. Once both the invoice and every payment report OK, the covered
 * transactions get NavSync=1 and drop out of later reports and uploads.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using AjaxControlToolkit;
using CLS_BL;
using CLS_DL;
using CLS_PL;
using CsvHelper;
using CsvHelper.Configuration;
using static MilaLix.Model.CXeroItemSummaryV2;
using static MilaLix.Model.CXeroPaymentSummary;
using System.Linq;
using Microsoft.Security.Application;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Web.UI;
using System.Web.UI.WebControls;
using sc = System.Configuration.ConfigurationManager;
using System.Text.RegularExpressions;
using System.Data.SqlClient;

namespace MILALIX
{
    public partial class ZeroIntegration : System.Web.UI.Page
    {
        #region Decalartion        
        /// <summary>
        /// objAPI makes the token-refresh, invoice and payment HTTP calls. ObjMain runs the reads
        /// and the ActiveValue update, while ObjCloudMain runs the token and NavSync updates.
        /// </summary>
        CLS_BL.BL_API objAPI = new CLS_BL.BL_API();  
        CLS_DL.MYSQLCLOUD ObjCloudMain = new CLS_DL.MYSQLCLOUD();
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        public string sCmd;
        int K = 0, L = 0, S = 0;
        /// <summary>
        /// Both connection strings are read while the page instance is built, so a missing
        /// "ConMysql" or "ConRDS" entry fails every request to this page.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// These are captured once per request. Curr_DateOnly is the default date range and also
        /// the invoice due date.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DT = new DataTable(); DataTable Dt1 = new DataTable(); DataTable Dt2 = new DataTable();
        DataTable Dt3 = new DataTable(); DataTable Dt4 = new DataTable(); DataTable Dt5 = new DataTable();
        DataTable Dt6 = new DataTable(); DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable(); DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable(); DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        string UserId = string.Empty; string UserName = string.Empty; string PortalTypeId = string.Empty;
        string cd_Id = string.Empty; string Datapath = string.Empty; string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty; string IsSuperAdmin = string.Empty; string ActiveCallvalue = string.Empty;
        string PID = string.Empty; string Page_Acess = string.Empty; string Read_Acess = string.Empty;
        string Write_Acess = string.Empty; string Isdowld_Acess = string.Empty; string Rcd_id = string.Empty;
        string RPortalid = string.Empty; string Useridvalue = string.Empty; string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty; string L_ZeroIntegration = string.Empty; string Branchidval = string.Empty;
        string BranchFullName = string.Empty; string Curr_BranchFullName = string.Empty; string Cmb_BranchName = string.Empty;
        string HQ = string.Empty; string Cm_id = string.Empty; string ISHQ = string.Empty;
        DataSet DS = new DataSet(); string Vw_Chk = string.Empty;
        DateTime MonthstartDt;
        string BraNam = ""; string FDate = ""; string TDate = ""; string ExecQry = "";

		/// <summary>
		/// sAccessToken, sRefreshToken and sTenantID first hold the stored row values and then take
		/// the refreshed ones. The lowercase-s fields hold what the refresh response returned, and
		/// the session copies are what the upload reads.
		/// </summary>
		string sAccessToken = string.Empty;
        string sRefreshToken = string.Empty;
        string sTenantID = string.Empty;
        string sidToken = string.Empty;
        string saccessToken = string.Empty;
        string srefreshToken = string.Empty;
        /// <summary>
        /// Stat1 holds the invoice response status and Stat2 the last payment response status. Both
        /// must equal "OK" before transactions are marked as synced.
        /// </summary>
        string Stat1 = string.Empty;
        string Stat2 = string.Empty;
        string sXeroTokenURL = string.Empty;
        string sXeroURL = string.Empty;
        string sXeroAPIKey = string.Empty;
        string sXeroSecret = string.Empty;
        /// <summary>
        /// Filled from XeroChartOfAccount rows by their Type in btnUploadSales_Click.
        /// </summary>
        int iXeroSalesCode = 0;
        int iXeroSVG = 0;
        int iXeroGST = 0;
        int iXeroRoundDiff = 0;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // PID is the page id passed to every page-rights lookup on this page.
            PID = "54";
            // Defaults are set only on the first load, so postbacks keep the dates the user
            // picked.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect(string) ends the response, so nothing below runs for a user with
            // no session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // Super admin with multi-branch access and no portal type: fill the dropdown and
            // restore the branch the user last made active.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    // ActiveValue in usermaster holds the branch alias the user last selected, as
                    // written by UPDATEBRANCH.
                    String querystr = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(querystr);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "") // for Total SUPERADMIN
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // On a first load this is the text of the dropdown's selected item, which is the
                // "Select Branch" placeholder at index 0 when branches were bound.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "") // for Total
            {
                if (!IsPostBack)
                {
                    // Multi-branch user without super admin rights: ActiveCall both restores the
                    // saved branch and applies that branch's rights and license.
                    LoadBranchName();
                    ActiveCall();
                }

            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                // Single-branch user: the dropdown is hidden, and every handler tests
                // cmbBranches.Visible to decide to use Session["Branch_HQ"] directly.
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
                // Rights are copied into session so the check below reads them. When no row comes
                // back, the session keeps whatever values it already held.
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
                // Session["L_ZeroIntegration"] and Session["Page_Acess"] must already be set,
                // because ToString on a missing session key throws.
                if (Session["L_ZeroIntegration"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");

                }
                if (!IsPostBack)
                {
                    // Response.Write sends the alert script ahead of the page markup. The report
                    // button is shown only when download access is allowed.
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
            else
            {

            }
        }

        /// <summary>
        /// Finds the active branch alias (the saved ActiveValue, or else the first branch). If that
        /// alias is the HQ, it switches to the first branch and saves that choice. It then selects
        /// the branch in the dropdown and loads rights by branch id, and finally the license flag
        /// by way of companydetails, then invoicedetails, then the license table.
        /// </summary>
        public void ActiveCall()
        {
            String querystr = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(querystr);
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }
            // A non-empty result means the alias's own schema lists it as branch 1, which is
            // treated as the HQ. The page then moves to the first branch and saves it as the
            // user's ActiveValue.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when no item has this full name, so the branch must be in
            // the dropdown or this line throws.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;



            // When no branch id is found for the alias, rights are looked up with
            // Session["Fistbranch"] instead.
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
            // SelectedItem.Value is the Branchid bound as DataValueField, and it is paired with
            // the alias to find the company record whose portal type picks the license.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);


            if (DtLicense.Rows.Count > 0)
            {
                L_ZeroIntegration = DtLicense.Rows[0]["ZEROINTEGRATION"].ToString();
                Session["L_ZeroIntegration"] = L_ZeroIntegration;
            }
            if (Session["L_ZeroIntegration"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");

            }
            else
            {
                // From here on cd_BranchAlias holds the dropdown text, which is the full name, not
                // the alias.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                System.Threading.Thread.Sleep(2000);
            }


        }


        /// <summary>
        /// Binds the full names as text and the branch ids as values. The "Select Branch"
        /// placeholder is inserted after DataBind so binding does not remove it, and index 0 then
        /// means no branch. With no rows, the list stays empty and has no placeholder.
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
        /// Same binding as LoadBranchName, but the list comes from the super-admin branch lookup.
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
        /// Saves the alias as the user's ActiveValue, so ActiveCall restores it on a later first
        /// load. Session["UserId"] as string gives null for a non-string value, which leads to the
        /// login redirect.
        /// </summary>
        public void UPDATEBRANCH(String ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString(); ;
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue + "";
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }

        }


        /// <summary>
        /// Reapplies rights and the license for the newly chosen branch, updates the range label
        /// and saves the choice. Index 0 is the placeholder.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)
            {
                // With endResponse false the redirect does not stop this method, so the
                // UPDATEBRANCH call at the end still runs.
                Response.Redirect("ZeroIntegration.aspx",false);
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
                // This query uses the default schema and the ActiveCallvalue field. A hit counts
                // as the HQ and switches the user to the first branch.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");

                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    // Maps the chosen full name back to its alias, then loads the license through
                    // the same companydetails and invoicedetails chain that ActiveCall uses.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                }
                // On the HQ path DtLicense is still the empty table created with the page, so the
                // session license flag keeps its previous value.
                if (DtLicense.Rows.Count > 0)
                {
                    L_ZeroIntegration = DtLicense.Rows[0]["ZEROINTEGRATION"].ToString();
                    Session["L_ZeroIntegration"] = L_ZeroIntegration;
                }
                if (Session["L_ZeroIntegration"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx",false);

                }
                else
                {
                    // The dates are HTML-encoded because they are put into label markup.
                    String FD = Encoder.HtmlEncode(txtStartDt.Text.Trim());
                    String TD = Encoder.HtmlEncode(txtEndDt.Text.Trim());
                    lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + FD + "&nbsp;&nbsp to &nbsp;&nbsp;" + TD;

                    cd_BranchAlias = Cmb_BranchName;
                    BraNam = cd_BranchAlias;
                    FDate = txtStartDt.Text;
                    TDate = txtEndDt.Text;
                }

            }
            // Saves the chosen alias as the user's ActiveValue.
            UPDATEBRANCH(Cmb_BranchName);
        }
        /// <summary>
        /// Loads the grid for the current branch and dates. Besides the button, the upload handler
        /// calls it to refresh the grid after each outcome.
        /// </summary>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            String FD = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            String TD = Encoder.HtmlEncode(txtEndDt.Text.Trim());
            if (cmbBranches.Visible == false)
            {
                btnGetReports.Visible = true;

                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + FD + "&nbsp;&nbsp to &nbsp;&nbsp;" + TD;

                LoadJournalMainQuery(Session["Branch_HQ"].ToString(), FD, TD);
                System.Threading.Thread.Sleep(1000);
            }
            else if (cmbBranches.Visible == true)
            {
                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + FD + "&nbsp;&nbsp to &nbsp;&nbsp;" + TD;

                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                // The dropdown shows full names, so the alias used as the schema name is looked up
                // from the selected text.
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                BraNam = cd_BranchAlias;
                FDate = txtStartDt.Text;
                TDate = txtEndDt.Text;

                LoadJournalMainQuery(cd_BranchAlias, FD, TD);
            }
        }


        /// <summary>
        /// Refreshes the API tokens for the branch, then binds the grid with completed, unsynced
        /// sales in the date range. BranchAlias is derived again here from the dropdown state,
        /// whatever the caller passed.
        /// </summary>
        protected void LoadJournalMainQuery(string BranchAlias, string D1, string D2)
        {
            String FD = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            String TD = Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }

            // Every report load, including page changes, refreshes the tokens and writes them to
            // session and to the branch's XeroAuth table.
            Get_XeroAccessToken(BranchAlias);
            System.Threading.Thread.Sleep(1000);

            // {0} becomes the branch schema and the dates are bound as parameters. Rows are
            // grouped per business date, barcode, description, price and discount. Only
            // TransStatus 2 with NavSync 0 is counted, item lines with ItemStatus 1 are left out,
            // and Disc is DiscValue times 100.
            sCmd = " Select Date(T.BusinessDate) as BusinessDate,TD.Barcode as Barcode,TD.InventoryDesc as InventoryDesc, " +
                   " Sum(TD.QTY) as Qty,TD.Price as Price,TD.DiscValue*100 as Disc " +
                   " From {0}.Trans T Left Outer Join {0}.TransDetail TD On T.TransID=TD.TransID Where T.TransStatus = 2 And T.NavSync = 0  " +
                   " And TD.ItemStatus <> 1 And T.BusinessDate Between  @StartDT " +
                   " and  @EndDt " +
                   " Group By T.BusinessDate,TD.Barcode, TD.InventoryDesc,TD.Price,TD.DiscValue " +
                   " Order by 1,2;  ";
            string ExecQry = string.Format(sCmd, BranchAlias);
            MySqlParameter[] _arrPara = {
                    new MySqlParameter("@StartDT",FD),new MySqlParameter("@EndDt",TD)                    
            };
            Dt1 = ObjMain.NewGetData_DT(ExecQry, _arrPara);
            GridView1.DataSource = Dt1;
            GridView1.DataBind();
        }

        /// <summary>
        /// Reads the stored tokens and endpoint settings from the first XeroAuth row (at least one
        /// row must exist). It exchanges the refresh token for new tokens, publishes them in
        /// session for the upload, and writes them back to the table.
        /// </summary>
        public void Get_XeroAccessToken(string BranchAlias)
        {
            sCmd = "Select accesstoken, refreshtoken, tenantid, xerotokenurl,xerourl,xeroapikey,xerosecret From {0}.XeroAuth";
            string ExecQry = string.Format(sCmd, BranchAlias);
            MySqlParameter[] _arrPara = { };
            Dt4 = ObjMain.NewGetData_DT(ExecQry, _arrPara);
            sAccessToken = Dt4.Rows[0]["accesstoken"].ToString();
            sRefreshToken = Dt4.Rows[0]["refreshtoken"].ToString();
            sTenantID = Dt4.Rows[0]["tenantid"].ToString();
            Session["sXeroTokenURL"] = Dt4.Rows[0]["xerotokenurl"].ToString();
            Session["sXeroURL"] = Dt4.Rows[0]["xerourl"].ToString();
            Session["sXeroAPIKey"] = Dt4.Rows[0]["xeroapikey"].ToString();
            Session["sXeroSecret"] = Dt4.Rows[0]["xerosecret"].ToString();

            string result = objAPI.Xero_GetAccessToken(sRefreshToken, Session["sXeroTokenURL"].ToString(), Session["sXeroAPIKey"].ToString(), Session["sXeroSecret"].ToString());

            // The response is wrapped in a one-element JArray, so the loop body runs once. A
            // missing id_token, access_token or refresh_token key gives null, and ToString on it
            // throws.
            JObject objresult = JObject.Parse(result.ToString());

            JArray array = new JArray();
            array.Add(objresult);

            foreach (JObject jsonObject in array)
            {
                sidToken = jsonObject["id_token"].ToString();
                saccessToken = jsonObject["access_token"].ToString();
                srefreshToken = jsonObject["refresh_token"].ToString();
            }



            Session["SessionTenantID"] = sTenantID;
            sAccessToken = saccessToken;
            Session["sessionAccessToken"] = saccessToken;
            sRefreshToken = srefreshToken;
            Session["sessionRefreshToken"] = srefreshToken;
            string gendate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The UPDATE has no WHERE clause, so every row in this branch's xeroauth table gets
            // the new tokens and the time they were generated.
            string s = "UPDATE {0}.xeroauth SET accesstoken=@accesstoken, idtoken=@idtoken, " +
                        "refreshtoken=@refreshtoken,gendate=@gendate ";
            string ExecQry1 = string.Format(s, BranchAlias);
            MySqlParameter[] _arrPara1 = {
                    new MySqlParameter("@accesstoken",saccessToken),new MySqlParameter("@idtoken",sidToken),
                    new MySqlParameter("@refreshtoken",srefreshToken),new MySqlParameter("@gendate",gendate)
            };
            int IAffrow = ObjCloudMain.ExecuteQuery(ExecQry1, _arrPara1);
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }

        /// <summary>
        /// The new page index is set before rebinding so the grid shows the requested page. The
        /// rebind refreshes the tokens again.
        /// </summary>
        protected void GridView1_PageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            String FD = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            String TD = Encoder.HtmlEncode(txtEndDt.Text.Trim());
            if (cmbBranches.Visible == false)
            {
                GridView1.PageIndex = e.NewPageIndex;
                LoadJournalMainQuery(Session["Branch_HQ"].ToString(), FD, TD);
            }
            else
            {

                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView1.PageIndex = e.NewPageIndex;
                LoadJournalMainQuery(Cmb_BranchName, FD, TD);
            }


        }

        /// <summary>
        /// Builds the branch's sales summary invoice from the aggregated transactions, posts it,
        /// then posts one payment per payment type and date against the same invoice number.
        /// Transactions are marked as synced only when every call returns OK.
        /// </summary>
        public void btnUploadSales_Click(object sender, EventArgs e)
        {
            string BranchAlias = "";
            var sContactID = "";
            String FD = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            String TD = Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }

            // The contact row is found by name equal to the branch alias, and at least one row
            // must exist.
            sCmd = "Select XeroContactID From {0}.XeroPOSContacts Where Contactname=@ContactName";
            string ExecQry = string.Format(sCmd, BranchAlias);
            MySqlParameter[] _arrPara = { new MySqlParameter("@ContactName", BranchAlias) };
            Dt3 = ObjMain.NewGetData_DT(ExecQry, _arrPara);
            sContactID = Dt3.Rows[0]["XeroContactID"].ToString();

            sCmd = "Select Type,Code From {0}.XeroChartOfAccount";
            string ExecQry1 = string.Format(sCmd, BranchAlias);
            MySqlParameter[] _arrPara1 = { };
            Dt6 = ObjMain.NewGetData_DT(ExecQry1, _arrPara1);
            // Each Type maps to an account code, and a later row with the same Type overwrites an
            // earlier one. The (int) cast needs the Code column to hold Int32 values. A Type with
            // no row leaves its session key at any earlier value.
            for (int i = 0; i <= Dt6.Rows.Count - 1; i++)
            {
                if (Dt6.Rows[i]["Type"].ToString() == "SALES")
                {
                    iXeroSalesCode = (int)Dt6.Rows[i]["Code"];
                    Session["sXeroSalesCode"] = (int)Dt6.Rows[i]["Code"];
                }
                if (Dt6.Rows[i]["Type"].ToString() == "SVG")
                {
                    iXeroSVG = (int)Dt6.Rows[i]["Code"];
                    Session["sXeroSVGCode"] = (int)Dt6.Rows[i]["Code"];
                }
                if (Dt6.Rows[i]["Type"].ToString() == "GST")
                {
                    iXeroGST = (int)Dt6.Rows[i]["Code"];
                    Session["sXeroGSTCode"] = (int)Dt6.Rows[i]["Code"];
                }
                if (Dt6.Rows[i]["Type"].ToString() == "ROUNDDIFF")
                {
                    iXeroRoundDiff = (int)Dt6.Rows[i]["Code"];
                    Session["sXeroRoundDiff"] = (int)Dt6.Rows[i]["Code"];
                }
            }

            // SubTotal is net sales after discount, and RoundDiff is whatever Total leaves after
            // SubTotal, SVCHG and GST, so the four line items add back up to Total. For example,
            // Total 107.00, SubTotal 95.50, SVCHG 5.73 and GST 5.76 give RoundDiff 0.01.
            sCmd = "Select  MIN(T.TransID) as StartTransID,MAX(T.TransID) as EndTransID, Sum(Total) as Total, " +
                   " Sum(Round(SubTotal,2)-Round(DiscAmount,2)) as SubTotal, Round(Sum(TaxAmount1),2) As SVCHG, Round(Sum(TaxAmount2),2) as GST, " +
                   " Round(Sum(Total)- (Sum(Round(SubTotal,2)-Round(DiscAmount,2))+Round(Sum(TaxAmount1),2)+Round(Sum(TaxAmount2),2)),2) as RoundDiff" +
                   " From {0}.Trans T  Where T.BusinessDate Between  @StartDT " +
                   " and  @EndDt " +
                   " And TransStatus in (2) And T.NavSync = 0;";

            string ExecQry2 = string.Format(sCmd, BranchAlias);
            MySqlParameter[] _arrPara2 = {
            new MySqlParameter("@StartDT",FD),new MySqlParameter("@EndDt",TD)
                    
        };
            Dt2 = ObjMain.NewGetData_DT(ExecQry2, _arrPara2);
            // An aggregate with no GROUP BY returns one row even when nothing matches, with null
            // sums, so the DBNull check on SubTotal is the real empty test.
            if (Dt2.Rows.Count == 0 || Dt2.Rows[0]["SubTotal"] == DBNull.Value)
            {
                btnGetReports_Click(btnGetReports, System.EventArgs.Empty);
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' No Sales Summary to upload ') ", true);
                return;
            }

            // The invoice number is a new GUID, kept in session so each payment below points at
            // this invoice. The invoice date is the end of the range.
            RootvalV2 SalesSummary = new RootvalV2();
            SalesSummary.Type = "ACCREC";
            SalesSummary.InvoiceNumber = Guid.NewGuid().ToString();
            Session["InvNo"] = SalesSummary.InvoiceNumber;
            SalesSummary.Date = TD.ToString();
            SalesSummary.DueDate = Curr_DateOnly;
            SalesSummary.LineAmountTypes = "Inclusive";
            SalesSummary.Status = "AUTHORISED";
            ContactSV2 contact = new ContactSV2();
            contact.ContactID = sContactID;
            List<LineItemV2> lineItems = new List<LineItemV2>();
            // The (double)(decimal) casts need the summary columns to come back as decimal. The
            // description records the first and last TransID the invoice covers.
            lineItems.Add(new LineItemV2
            {
                Description = "Total POS Sales From " + FD + " To " + TD + "(TransID: " + Dt2.Rows[0]["StartTransID"]?.ToString() + " - " + Dt2.Rows[0]["EndTransID"]?.ToString() + ")",
                Quantity = 1,
                UnitAmount = (double)(decimal)Dt2.Rows[0]["SubTotal"],
                AccountCode = Session["sXeroSalesCode"].ToString()
            });
            lineItems.Add(new LineItemV2
            {
                Description = "Service Charge",
                Quantity = 1,
                UnitAmount = (double)(decimal)Dt2.Rows[0]["SVCHG"],
                AccountCode = Session["sXeroSVGCode"].ToString()
            });
            lineItems.Add(new LineItemV2
            {
                Description = "GST",
                Quantity = 1,
                UnitAmount = (double)(decimal)Dt2.Rows[0]["GST"],
                AccountCode = Session["sXeroGSTCode"].ToString()
            });
            lineItems.Add(new LineItemV2
            {
                Description = "RoundDiff",
                Quantity = 1,
                UnitAmount = (double)(decimal)Dt2.Rows[0]["RoundDiff"],
                AccountCode = Session["sXeroRoundDiff"].ToString()
            });
            SalesSummary.Contact = contact;
            SalesSummary.LineItems = lineItems;

            var sInvJson = JsonConvert.SerializeObject(SalesSummary, Formatting.Indented);

            dynamic SInvJson = JsonConvert.DeserializeObject(sInvJson);

            // TLS 1.2 is set before each API call.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            string result1 = objAPI.Xero_CreateInvoice(Session["sessionAccessToken"].ToString(), sInvJson, Session["SessionTenantID"].ToString(), Session["sXeroURL"].ToString());

            dynamic Result = JsonConvert.DeserializeObject(result1);
            dynamic Results = JsonConvert.DeserializeObject<dynamic>(Result.ToString());

            // Status comes from the parsed response, and only "OK" counts as success below.
            Stat1 = Results.Status;

            // Payments are grouped per payment type and business date, with XCode as the linked
            // account code. When a payment type has no link, XCode is DBNull, and ToString turns
            // it into an empty string.
            sCmd = " Select TP.PaymentType as PaymentType, Sum(TP.PaymentAmount) as PaymentAmount, TP.BusinessDate as BusinessDate, XP.XeroCode as XCode " +
                       " From {0}.TransPayment TP Left Outer Join {0}.Trans T on TP.TransID=T.TransID " +
                       " Left Outer Join {0}.PaymentType PT on TP.PaymentType=PT.PaymentType Left Outer Join {0}.XeroLinkPaymentType XP " +
                       " On PT.PaymentTypeID=XP.PaymentTypeID " +
                       " Where TP.BusinessDate Between @StartDT " +
                       " and  @EndDt " +
                       " And T.TransStatus in (2) And T.NavSync=0 " +
                       " Group By TP.PaymentType,TP.BusinessDate,XP.XeroCode Order By 1,2;  ";

            string ExecQry3 = string.Format(sCmd, BranchAlias);
            MySqlParameter[] _arrPara3 = {
            new MySqlParameter("@StartDT",FD),new MySqlParameter("@EndDt",TD)                    
        };
            Dt5 = ObjMain.NewGetData_DT(ExecQry3, _arrPara3);

            // Each row is one API call, and the loop stops at the first non-OK status. With no
            // payment rows, Stat2 stays empty, so the upload reports failure and nothing is marked
            // as synced.
            for (int i = 0; i <= Dt5.Rows.Count - 1; i++)
            {
                RootPay Payment = new RootPay();
                AccountS Account = new AccountS();
                InvoiceS Invoice = new InvoiceS();
                Account.Code = Dt5.Rows[i]["XCode"].ToString();
                Invoice.InvoiceNumber = Session["InvNo"].ToString();
                Payment.Invoice = Invoice;
                Payment.Account = Account;
                Payment.Date = Dt5.Rows[i]["BusinessDate"].ToString();
                Payment.Amount = (double)(decimal)Dt5.Rows[i]["PaymentAmount"];

                var sPayJson = JsonConvert.SerializeObject(Payment, Formatting.Indented);

                dynamic SPayJson = JsonConvert.DeserializeObject(sPayJson);

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                result1 = objAPI.Xero_UpdatePaymentDetails(Session["sessionAccessToken"].ToString(), sPayJson, Session["SessionTenantID"].ToString(), Session["sXeroURL"].ToString());

                Result = JsonConvert.DeserializeObject(result1);
                Results = JsonConvert.DeserializeObject<dynamic>(Result.ToString());
                Stat2 = Results.Status;
                if (Stat2 != "OK") break;
            }

            if (Stat1 == "OK" && Stat2 == "OK")
            {
                // TransID <= EndTransID keeps out transactions added after the summary was read,
                // so they stay unsynced for the next upload.
                sCmd = "Update {0}.Trans Set NavSync=1 Where BusinessDate Between @StartDT " +
                           " and  @EndDt And TransStatus in (2) And NavSync = 0 And TransID <= @EndTransID ";
                string ExecQry5 = string.Format(sCmd, BranchAlias);
                MySqlParameter[] _arrPara5 = {
            new MySqlParameter("@StartDT",FD),new MySqlParameter("@EndDt",TD),
            new MySqlParameter("@EndTransID",Dt2.Rows[0]["EndTransID"])
        };

                int k = ObjCloudMain.ExecuteQuery(ExecQry5, _arrPara5);
                // Refreshing the grid drops the rows that were just marked, because the report
                // only shows NavSync 0.
                btnGetReports_Click(btnGetReports, System.EventArgs.Empty);
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Sales Summary uploaded to XERO successfully ') ", true);
            }
            else
            {
                btnGetReports_Click(btnGetReports, System.EventArgs.Empty);
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Sales Summary Upload has been Failed ') ", true);

            }
        }

        /// <summary>
        /// The empty override turns off the check that a control renders inside a runat=server
        /// form, which ASP.NET runs when a control such as GridView1 is rendered on its own.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
        
    }
}
