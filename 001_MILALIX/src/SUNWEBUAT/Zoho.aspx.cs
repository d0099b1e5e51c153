/*
 * Lets a logged-in user pick a branch and a date range, lists that branch's completed,
 * not-yet-synced sales lines grouped by day and item, and uploads them to the Zoho API as one
 * invoice followed by one payment per payment type. Page_Load uses session flags to decide whether
 * the branch dropdown is shown, for multi-branch or super admin users, or hidden, for a single
 * branch that falls back to the Branch_HQ session value. Depending on the path, it also checks
 * page rights and a license flag, redirecting to DeniedPage.aspx when either is N. The chosen
 * branch alias is used directly as the MySQL schema name in every {0} query. Loading the grid also
 * stores a fresh access token and the branch's API settings in session, and the upload handler
 * reads them from there, so Get Reports or a grid page change must run before Upload Sales in the
 * same session.
 */
#region Using Directives

using CLS_BL;
using CLS_PL;
using CLS_DL;
using MilaLix.Model;
using log4net;
using System;
using System.Collections.Generic;
using System.Text;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MySql.Data.MySqlClient;
using AjaxControlToolkit;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Net;
using System.Data.Odbc;

#endregion

namespace MILALIX
{
    public partial class Zoho : System.Web.UI.Page
    {
        #region Variable Declaration

        /// <summary>
        /// Business and data-layer helpers created once per page instance. ObjMain runs the reads
        /// and most updates, while the sync-flag update after an upload goes through ObjCloudMain.
        /// </summary>
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        BL_API objAPI = new BL_API();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();

        /// <summary>
        /// S receives the affected-row count returned by the ActiveValue update in UPDATEBRANCH.
        /// </summary>
        int K = 0; int L = 0; int S = 0;

        /// <summary>
        /// Both connection strings are read when the page object is constructed, and ASP.NET builds
        /// a new page object for every request. If either key is missing from configuration, the
        /// indexer returns null and reading ConnectionString throws before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Like every field here, these timestamps are fixed when the page object is built for the
        /// current request. Curr_DateOnly seeds the date boxes on first load.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt1 = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable Dt3 = new DataTable();
        DataTable Dt4 = new DataTable();

        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();

        MySqlCommand Cmdv = new MySqlCommand();

        public string sCmd;

        /// <summary>
        /// These strings are per-request state only. Anything that must survive a postback, such as
        /// the access flags, the license flag and the API settings, is copied into Session instead.
        /// </summary>
        string UserId = string.Empty, UserName = string.Empty, PortalTypeId = string.Empty, cd_Id = string.Empty, Datapath = string.Empty, cd_BranchAlias = string.Empty, IsMultiBranch = string.Empty, IsSuperAdmin = string.Empty, ActiveCallvalue = string.Empty;
        string PID = string.Empty, Page_Acess = string.Empty, Read_Acess = string.Empty, Write_Acess = string.Empty, Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty, RPortalid = string.Empty, Useridvalue = string.Empty, QueryCurr_Select = string.Empty, L_MaxUserCnt = string.Empty, L_Zoho=string.Empty;
        string Branchidval = string.Empty, BranchFullName = string.Empty, Curr_BranchFullName = string.Empty, Cmb_BranchName = string.Empty, HQ = string.Empty, Cm_id = string.Empty, ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        string BraNam = "", FDate = "", TDate = "", ExecQry = "";

        /// <summary>
        /// The API settings and token actually used are read from Session. These fields and
        /// Stat1/Stat2 only hold values during one request, and Stat1/Stat2 hold the result codes
        /// of the invoice and payment calls.
        /// </summary>
        string sZohoAccessToken = string.Empty, sZohoRefreshToken = string.Empty, sZohoTokenURL = string.Empty, sZohoURL = string.Empty, sZohoAPIKey = string.Empty, sZohoSecret = string.Empty, sTenantID = string.Empty;
        string srefreshToken = string.Empty, Stat1 = string.Empty, Stat2 = string.Empty;

        #endregion

        /// <summary>
        /// Holds the access token parsed from the latest token response before it is copied into
        /// Session["sessionZohoAccessToken"].
        /// </summary>
        string saccessToken = string.Empty;

        /// <summary>
        /// Escapes quotes and backslashes so a value can sit inside a single-quoted MySQL literal.
        /// A null argument comes back as null instead of throwing, and the result is only meant for
        /// text placed between quotes.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Runs on every request, including postbacks raised by the dropdown, buttons and grid
        /// paging. The four branches are tested in order, and a user who matches none of them gets
        /// no branch setup at all.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page identifier passed to both page-rights lookups in this class.
            PID = "57";

            // Only the first GET fills the dates with today. On postbacks the text boxes keep what
            // the user typed through view state.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            // Holds the first day of the current month: a request made on the 17th of a month
            // yields day 1 of that same month.
            MonthstartDt = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 1);

          

            // Response.Redirect with a single argument ends the response, so nothing below runs
            // for an anonymous request. The later Session reads rely on this.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            
            // Super admin with an empty portal type and multi-branch rights. Convert.ToBoolean
            // turns a missing session value into false, but Session["PortalTypeId"].ToString()
            // throws if that key is absent.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true) //superadmin
            {
             
                if (!IsPostBack)
                {
                    // The list must be bound before ActiveCall, because ActiveCall selects an item
                    // in it by text.
                    LoadBranchName4SuperAdmin();
                    string ValQry = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(ValQry);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {

                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // Runs on every request, so on the first load it picks up the "Select Branch"
                // placeholder at index 0. If the list was never bound, SelectedItem is null and
                // this throws.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")//normal user with more branch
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

                // Chains three lookups: the company id from Cd_Id, its HQ from that id, then the
                // readable name of the Branch_HQ branch for the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp;" + " ";
                
                cd_BranchAlias = Session["Branch_HQ"].ToString();

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();


                // Rights here come from the lookup without a branch id, because a single-branch
                // user has only one set. When no row comes back, the session values left from an
                // earlier lookup remain in force.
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


                // On this path the license gate is the L_RetailPayment session value, not L_Zoho.
                // Both session keys must already exist, or ToString throws.
                if (Session["L_RetailPayment"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Shows the report button only when download access is granted. Otherwise
                        // an alert script is written into the response ahead of the page markup.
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
        /// Restores the user's stored active branch, moves off the HQ schema if needed, selects the
        /// branch in the dropdown, refreshes rights and the Zoho license flag, and redirects to
        /// DeniedPage.aspx when access is N. It needs the dropdown to be bound first.
        /// </summary>
        public void ActiveCall()
        {
            string ValQry = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(ValQry);
            // An empty stored value means no branch was saved yet, so the first branch under
            // Branch_HQ is used.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }

            // The alias is used as its own schema name. A non-empty result means that schema's
            // branch row with id 1 carries the same name, i.e. the stored branch is the HQ. The
            // user is then moved to the first branch, and that choice is saved so the next load
            // starts there.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + EscapeSql(ActiveCallvalue) + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;

            // Turns the alias into the full display name used as dropdown text, then back into the
            // alias the rights and license lookups expect.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when no item has that text, so a full name missing from the
            // bound list throws here.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            // Branch id resolved with the alias as both arguments, then used to fetch rights for
            // this page in that branch.
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            //Get Page Rights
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

            // Finds the company record from the selected dropdown value and the alias, then its
            // portal type from invoicedetails. That portal type selects the license row whose ZOHO
            // column gates the page.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + EscapeSql(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
               
                L_Zoho = DtLicense.Rows[0]["ZOHO"].ToString();
                
                Session["L_Zoho"] = L_Zoho;
            }
          

            // Session["L_Zoho"] must have been set by this lookup or an earlier request, otherwise
            // ToString throws.
            if (Session["L_Zoho"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
               
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // Blocks the request thread for two seconds before the page continues.
                System.Threading.Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Binds the branches available to a normal multi-branch user. Full names are shown and
        /// branch ids are kept as values. The placeholder inserted at index 0 is what
        /// cmbBranches_SelectedIndexChanged treats as "no branch".
        /// </summary>
        public void LoadBranchName()
        {
            // When this returns no rows the list stays unbound, has no placeholder, and later
            // SelectedItem reads return null.
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(),Session["CM_ID"].ToString());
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
        /// Same binding as LoadBranchName but with the super admin branch list, including the index
        /// 0 placeholder.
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
        /// Saves the given alias as the user's ActiveValue, which ActiveCall reads back on a later
        /// first load.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The "as string" cast yields null when UserId is stored as a non-string type, so that
            // case also redirects to the login page.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + EscapeSql(ActiveCallvalue) + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Re-checks rights and the license for the newly chosen branch, updates the result caption
        /// and saves the choice as the user's active branch.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {

            // The placeholder at index 0 reloads the page. Redirect with false does not stop this
            // method, so the UPDATEBRANCH call at the end still runs with whatever Cmb_BranchName
            // holds.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("Zoho.aspx", false);
            }
            else
            {

                // Here the rights are looked up by the selected branch id directly, not by an id
                // resolved from the alias as in ActiveCall.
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

                // ActiveCallvalue is a per-request field and is not filled on this postback path
                // before this query runs. A non-empty result takes the HQ path, which skips the
                // license lookup, so the DtLicense check below sees this request's empty table.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + EscapeSql(ActiveCallvalue) + "' and branchID=1;");
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + EscapeSql(Cmb_BranchName) + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }

                // With no license row, Session["L_Zoho"] keeps the value from an earlier request.
                if (DtLicense.Rows.Count > 0)
                {
                    L_Zoho = DtLicense.Rows[0]["ZOHO"].ToString();
                    
                    Session["L_Zoho"] = L_Zoho;
                }

                if (Session["L_Zoho"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx", false);
                }
                else
                {
                    // The dates are HTML-encoded because they go into a label as markup. A
                    // yyyy-MM-dd value passes through unchanged.
                    string frmdt = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
                    string todt = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());

                    lblMsgTotalSelection.Text = "Search Result - from" + "&nbsp;" + "&nbsp;" + frmdt + "&nbsp;" + "&nbsp" + " to " + "&nbsp;" + "&nbsp;" + todt;
                    
                    // Stores the resolved alias for this request only. The grid is not reloaded
                    // here, so it shows the new branch only after Get Reports.
                    cd_BranchAlias = Cmb_BranchName;
                   BraNam =cd_BranchAlias;
                    FDate = txtStartDt.Text;
                    TDate = txtEndDt.Text;
                }
            }
            UPDATEBRANCH(Cmb_BranchName);
        }

      
        /// <summary>
        /// Refreshes the caption and reloads the grid for the hidden-dropdown case (Branch_HQ) or
        /// for the alias resolved from the selected full name. The upload handler also calls this
        /// after posting so the grid drops the rows just synced.
        /// </summary>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {

            
            string startdt = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string enddt = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (cmbBranches.Visible == false)
            {
            btnGetReports.Visible = true;
            lblMsgTotalSelection.Text = "Search Result - from" + "&nbsp;" + "&nbsp;" + startdt + "&nbsp;" + "&nbsp" + " to " + "&nbsp;" + "&nbsp;" + enddt;
            LoadJournalMainQuery(Session["Branch_HQ"].ToString(), startdt, enddt);
                // Blocks the request for one second after the grid has been bound.
                System.Threading.Thread.Sleep(1000);
            }
            else if (cmbBranches.Visible == true)
        {
                lblMsgTotalSelection.Text = "Search Result - from" + "&nbsp;" + "&nbsp;" + startdt + "&nbsp;" + "&nbsp" + " to " + "&nbsp;" + "&nbsp;" + enddt;

                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                BraNam = cd_BranchAlias;
                FDate = txtStartDt.Text;
                TDate = txtEndDt.Text;
                LoadJournalMainQuery(cd_BranchAlias, startdt, enddt);
        }
        }



        /// <summary>
        /// Binds the grid and, as a side effect, refreshes the API token and settings in Session.
        /// The schema used is derived again from the dropdown or Branch_HQ, and the dates are read
        /// again from the text boxes.
        /// </summary>
        protected void LoadJournalMainQuery(string BranchAlias, string D1, string D2)
        {
            string startdt123 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string enddt123 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (cmbBranches.Visible == false)
            {
            BranchAlias = Session["Branch_HQ"].ToString();
            }           
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }

            // Must run before any upload, because it fills the session keys that
            // btnUploadSales_Click reads.
            Get_ZohoAccessToken(BranchAlias);
            System.Threading.Thread.Sleep(1000);
            // Only completed transactions (status 2) not yet synced (NavSync = 0) are included,
            // skipping detail lines with ItemStatus 1. Rows are grouped per day, barcode,
            // description, price and discount, with quantities summed. The discount is scaled by
            // 100 and rounded to two places, so 0.125 shows as 12.5.
            sCmd = " Select Date(T.BusinessDate) as BusinessDate,TD.Barcode as Barcode,TD.InventoryDesc as InventoryDesc, Sum(TD.QTY) as Qty,Round(TD.Price,2) as Price,Round(TD.DiscValue*100,2) as Disc  From {0}.Trans T Left Outer Join {0}.TransDetail TD On T.TransID=TD.TransID Where T.TransStatus = 2 And T.NavSync = 0 And TD.ItemStatus <> 1 And T.BusinessDate Between  @StartDT  and  @EndDt  Group By T.BusinessDate,TD.Barcode, TD.InventoryDesc,TD.Price,TD.DiscValue Order by 1,2;  ";

            // Only the schema name is formatted into the text. The two dates go in as MySQL
            // parameters.
            string ExecQry = string.Format(sCmd, BranchAlias);
            MySqlParameter[] param = { new MySqlParameter("@StartDT", startdt123), new MySqlParameter("@EndDt", enddt123) };
            Dt1 = ObjMain.NewGetData_DT(ExecQry, param);
            GridView1.DataSource = Dt1;
            GridView1.DataBind();
        }

        /// <summary>
        /// Reads the branch's stored API settings from its own zohoAuth table, copies them into
        /// Session, and exchanges the refresh token for a new access token stored under
        /// sessionZohoAccessToken.
        /// </summary>
        public void Get_ZohoAccessToken(string BranchAlias)
        {

            sCmd = "Select accesstoken, refreshtoken,  clientid, clientsecret, zohoTokenURL, zohoURL, contact_id, organizationID From {0}.zohoAuth";
            string ExecQry = string.Format(sCmd, BranchAlias);
            MySqlParameter[] param = { };
            // Only the first row is used. An empty zohoAuth table makes Rows[0] throw an
            // IndexOutOfRangeException.
            Dt4 = ObjMain.NewGetData_DT(ExecQry, param);

            Session["sZohoAccessToken"] = Dt4.Rows[0]["accesstoken"].ToString();
            Session["sZohoRefreshToken"] = Dt4.Rows[0]["refreshtoken"].ToString();
            Session["sZohoTokenURL"] = Dt4.Rows[0]["zohotokenurl"].ToString();
            Session["sZohoURL"] = Dt4.Rows[0]["zohourl"].ToString();
            Session["sZohoClientID"] = Dt4.Rows[0]["clientid"].ToString();
            Session["sZohoSecret"] = Dt4.Rows[0]["clientsecret"].ToString();
            Session["sZohoContactID"] = Dt4.Rows[0]["contact_id"].ToString();
            Session["sZohoOrganizationID"] = Dt4.Rows[0]["organizationID"].ToString();

            // Every grid load makes this token request, so each page change or report refresh
            // fetches a new access token.
            string response = objAPI.Zoho_GetAccessToken(Session["sZohoRefreshToken"].ToString(), Session["sZohoTokenURL"].ToString(), Session["sZohoClientID"].ToString(), Session["sZohoSecret"].ToString());
            
            // The single response object is wrapped in an array only to loop over it once. A
            // response without access_token makes the indexer return null and ToString throw.
            JObject joResponse = JObject.Parse(response.ToString());
            JArray array = new JArray();
            array.Add(joResponse);

            foreach (JObject rootObject in array)
            {
                saccessToken = rootObject["access_token"].ToString();
            }

            Session["sessionZohoAccessToken"] = saccessToken;
        }

        /// <summary>
        /// Left empty; rows are bound without per-row changes.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            
        }


        /// <summary>
        /// PageIndex is set before the data is bound again so the grid shows the requested page.
        /// Each page change re-runs the query and the token request.
        /// </summary>
        protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            string startdt123 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string enddt123 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (cmbBranches.Visible == false)
            {
                GridView1.PageIndex = e.NewPageIndex;
                LoadJournalMainQuery(Session["Branch_HQ"].ToString(), startdt123, enddt123);
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                GridView1.PageIndex = e.NewPageIndex;
                LoadJournalMainQuery(Cmb_BranchName, startdt123, enddt123);
            }
        }

        /// <summary>
        /// Posts the date range's unsynced sales as one invoice. Only if the invoice's code is "0"
        /// does it post the payments and flag the transactions as synced. If the invoice call
        /// fails, nothing else happens: no alert, and the rows stay unsynced.
        /// </summary>
        public void btnUploadSales_Click(object sender, EventArgs e)
        {

            string BranchAlias = "";
           
            string startdt123 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string enddt123 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }

            //Transaction
            sCmd = "Select Sum(Total) as Total, Sum(TaxAmount1) as TaxAmount1,Sum(TaxAmount2) as TaxAmount2,Sum(TaxAmount3) as TaxAmoun3 From {0}.Trans T  Where T.BusinessDate Between  @StartDT  and  @EndDt And TransStatus in (2);";
            string ExecQry1 = string.Format(sCmd, BranchAlias);
            MySqlParameter[] paramval = { new MySqlParameter("@StartDT", startdt123), new MySqlParameter("@EndDt", enddt123) };
            Dt2 = ObjMain.NewGetData_DT(ExecQry1, paramval);

            sCmd = " Select Date(T.BusinessDate) as BusinessDate,TD.Barcode as Barcode,TD.InventoryDesc as InventoryDesc, Sum(TD.QTY) as Qty,TD.Price as Price,TD.DiscValue*100 as Disc  From {0}.Trans T Left Outer Join {0}.TransDetail TD On T.TransID=TD.TransID Where T.TransStatus = 2 And T.NavSync = 0 And TD.ItemStatus <> 1 And T.BusinessDate Between  @StartDT  and  @EndDt  Group By T.BusinessDate,TD.Barcode, TD.InventoryDesc,TD.Price,TD.DiscValue Order by 1,2;  ";
            string ExecQry2 = string.Format(sCmd, BranchAlias);
            MySqlParameter[] param = { new MySqlParameter("@StartDT", startdt123), new MySqlParameter("@EndDt", enddt123) };
            Dt1 = ObjMain.NewGetData_DT(ExecQry2, param);

            // Every Session key read here is filled by Get_ZohoAccessToken. Without an earlier
            // grid load in this session, these ToString calls throw.
            CZohoItemSummary.Rootval Roots = new CZohoItemSummary.Rootval();
            Roots.customer_id = Session["sZohoContactID"].ToString();
            // A new GUID per upload becomes the invoice reference and is stored so each payment
            // carries the same reference.
            Roots.reference_number = System.Guid.NewGuid().ToString();
            Session["InvNo"] = Roots.reference_number;
            List<CZohoItemSummary.LineItem> Line_Items = new List<CZohoItemSummary.LineItem>();

            // Uses the same grouping as the grid query, but prices are not rounded. Only
            // description, quantity and price are copied to each line, so two rows for one item at
            // different prices become two lines.
            for (int j = 0; j <= Dt1.Rows.Count - 1; j++)
            {
                CZohoItemSummary.LineItem dd = new CZohoItemSummary.LineItem();
                dd.name = Dt1.Rows[j]["InventoryDesc"].ToString();
                dd.quantity = Convert.ToDouble(Dt1.Rows[j]["Qty"]);
                dd.rate = Convert.ToDecimal(Dt1.Rows[j]["Price"]);
                Line_Items.Add(dd);
            }
            Roots.line_items = Line_Items;
            // The end date of the range is sent as both the invoice due date and each payment
            // date.
            Roots.due_date = enddt123;
            Roots.status = "sent";

            string Payload = Newtonsoft.Json.JsonConvert.SerializeObject(Roots, Newtonsoft.Json.Formatting.Indented);
            dynamic JsonString = Newtonsoft.Json.JsonConvert.DeserializeObject(Payload);

            // This sets the protocol for the whole application, not just this call.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            string str = objAPI.Zoho_CreateInvoice(Session["sessionZohoAccessToken"].ToString(), Session["sZohoURL"].ToString(), Payload, Session["sZohoOrganizationID"].ToString());

            dynamic stuff = Newtonsoft.Json.JsonConvert.DeserializeObject(str);
            dynamic resultVal = Newtonsoft.Json.JsonConvert.DeserializeObject<dynamic>(stuff.ToString());
            // A code of "0" is taken as success. Any other value skips the payment and sync steps
            // below.
            Stat1 = resultVal.code;

            if (Stat1 == "0")
            {
                Session["Invoice_ID"] = resultVal.invoice.invoice_id;

                sCmd = " Select TP.PaymentType as PaymentType, Sum(TP.PaymentAmount) as PaymentAmount  From {0}.TransPayment TP Left Outer Join {0}.Trans T on TP.TransID=T.TransID  Where TP.BusinessDate Between @StartDT  and  @EndDt  And T.TransStatus in (2) And T.NavSync=0   Group By TP.PaymentType Order By 1,2;  ";
                string ExecQry3 = string.Format(sCmd, BranchAlias);
                MySqlParameter[] paramP = { new MySqlParameter("@StartDT", startdt123), new MySqlParameter("@EndDt", enddt123) };
                Dt3 = ObjMain.NewGetData_DT(ExecQry3, paramP);

                // Starts at "0" so an invoice with no payment rows still counts as a full success.
                Stat2 = "0";
                // Posts one payment per payment type, e.g. Cash 100 and Card 50 give two payments
                // applied to the new invoice. The loop stops at the first payment whose code is
                // not "0", so later payment types are not posted.
                for (int k = 0; k <= Dt3.Rows.Count - 1; k++)
                {
                    CZhohoPaymentSummary.RootValP RootsP = new CZhohoPaymentSummary.RootValP
                    {
                        customer_id = Session["sZohoContactID"].ToString(),
                        payment_mode = Dt3.Rows[k]["PaymentType"].ToString(),
                        amount = (double)(decimal)Dt3.Rows[k]["PaymentAmount"],
                        date = enddt123,
                        reference_number = Session["InvNo"].ToString(),
                        bank_charges = 0.0,
                        invoices = new List<CZhohoPaymentSummary.Invoice>()
                    };
                    // Runs once, applying the whole payment amount to the single invoice created
                    // above.
                    for (int i = 0; i < 1; i++)
                    {
                        CZhohoPaymentSummary.Invoice items = new CZhohoPaymentSummary.Invoice
                        {
                            invoice_id = Session["Invoice_ID"].ToString(),
                            amount_applied = (double)(decimal)Dt3.Rows[k]["PaymentAmount"]
                        };
                        RootsP.invoices.Add(items);
                    }

                    var Stuff = Newtonsoft.Json.JsonConvert.SerializeObject(RootsP, Newtonsoft.Json.Formatting.Indented);

                    dynamic stuffpayment = Newtonsoft.Json.JsonConvert.DeserializeObject(Stuff);

                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    string InvStrPayment = objAPI.Zoho_CreatePayment(Session["sessionZohoAccessToken"].ToString(), Session["sZohoURL"].ToString(), Stuff, Session["sZohoOrganizationID"].ToString());

                    dynamic stuffinv = Newtonsoft.Json.JsonConvert.DeserializeObject(InvStrPayment);
                    dynamic resultValpayment = Newtonsoft.Json.JsonConvert.DeserializeObject<dynamic>(stuffinv.ToString());

                    Stat2 = resultValpayment.code;

                    if (Stat2 != "0")
                    {
                        break;
                    }

                }

                // Runs once the invoice is accepted, whatever the payment results, and flags the
                // whole range's completed rows as synced so the grid and later uploads skip them.
                sCmd = "Update {0}.Trans Set NavSync=1 Where BusinessDate Between @StartDT  and  @EndDt And TransStatus in (2) And NavSync=0 ";
                string ExecQrySync = string.Format(sCmd, BranchAlias);
                MySqlParameter[] paramS = { new MySqlParameter("@StartDT", startdt123), new MySqlParameter("@EndDt", enddt123) };
                int SaveStatus = ObjCloudMain.ExecuteQuery(ExecQrySync, paramS);

                // Both branches reload the grid through the report handler, and only the alert
                // text differs. The same "err_msg" key is used, so only one alert is registered.
                if (Stat1 == "0" && Stat2 == "0")
                {
                    btnGetReports_Click(btnGetReports, EventArgs.Empty);
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Sales Summary uploaded to Zoho successfully ') ", true);
                }
                else
                {
                    btnGetReports_Click(btnGetReports, EventArgs.Empty);
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Sales Summary Upload has been Failed ') ", true);
                }
            }
        }

        /// <summary>
        /// An empty override drops the base check that throws when a server control renders outside
        /// a server form, which lets a control such as the grid be rendered on its own.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }
    }
}
