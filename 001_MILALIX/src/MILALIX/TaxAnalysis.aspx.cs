/*
 * Serves a tax analysis report. It works out which branch database the signed-in user may view,
 * checks page rights and the license flag, then queries that branch's Trans tables for per-day
 * sales and tax totals and binds them to a grid. Session values set at login drive every branch,
 * rights and license lookup. Instance fields are rebuilt on every request, so anything that must
 * survive a postback is kept in Session or in the user's stored ActiveValue row. Page_Load picks
 * one of four user paths, the dropdown and button handlers reload the summary, and each summary
 * row's binding fetches its per-transaction breakdown. The download button streams detail rows
 * plus a grand-total row as an HTML table served as a spreadsheet.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Configuration;
using System.Drawing;
using System.Data.OleDb;
using System.IO;
using CLS_BL;
using CLS_PL;
using CLS_DL;

namespace MILALIX
{
    public partial class  TaxAnalysis : System.Web.UI.Page
    {
        /// <summary>
        /// The queries on this page run either as raw SQL through ObjMain or through the ObjSel and
        /// ObjUserBL lookups.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_ErrorLog ObjLog = new BL_ErrorLog();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        int K = 0;  int L = 0; int S = 0;
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both stamps are taken when the page object is built, which happens on every request;
        /// Curr_DateOnly seeds the two date boxes on first load.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtK = new DataTable();
        /// <summary>
        /// Holds the daily summary bound by LoadDate; btnExcel_Click replaces it with the summary
        /// whose columns it adds up for the grand-total row.
        /// </summary>
        DataTable DtM = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DtExcel = new DataTable();
        DataTable DTExcelTemp = new DataTable();
        /// <summary>
        /// Branch schema name the page reports on for dropdown users. It is read from
        /// portaldb.usermaster.ActiveValue and used directly as the database name in later queries.
        /// </summary>
        string ActiveCallvalue = string.Empty;
        private DateTime MonthstartDt;
        decimal totaltaxableamount = 0; decimal Gtotaltaxableamount = 0;
        decimal totaltaxamount = 0; decimal Gtotaltaxamount = 0;

        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;

        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string Cd_BranchName = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string PID = string.Empty;
        string Page_Acess = string.Empty;

        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string L_TaxAnalysis = string.Empty;
        string Branchidval = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        string BranchDB = string.Empty;

        /// <summary>
        /// Escapes a value for use inside a single-quoted MySQL string literal; a null value is
        /// turned into an empty string first, so building the query does not throw.
        /// </summary>
        private static string SqlText(string value)
        {
            return MySql.Data.MySqlClient.MySqlHelper.EscapeString(value ?? string.Empty);
        }

        /// <summary>
        /// Quotes a value as a MySQL identifier for branch schema names, which cannot be bound as
        /// parameters; embedded backticks are doubled, so a`b becomes `a``b`.
        /// </summary>
        private static string SqlIdent(string value)
        {
            return "`" + (value ?? string.Empty).Replace("`", "``") + "`";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id 4 selects this page's row in the page-rights tables, both on the
            // single-branch path and in ActiveCall.
            PID = "4";
            if (!IsPostBack)
            {
                // Only the first request seeds today's date; on postbacks the range the user typed
                // comes back with the posted form.
                txtFromDt.Text = Curr_DateOnly;
                txtToDt.Text = Curr_DateOnly;
            }

            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // First day of the current month, recomputed on every request.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The first three paths serve users who pick a branch from cmbBranches, and they are
            // tested in this order because a multi-branch super admin would also pass the second
            // and third tests. They do their work only on the first request; postbacks are left to
            // the button and dropdown handlers.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    // The dropdown must be filled before ActiveCall, because ActiveCall selects
                    // the stored branch in it by its text.
                    LoadBranchName4SuperAdmin();
                    string SelQ = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(SelQ);                    
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Super admin without the multi-branch flag: same steps, with the list still taken
                // from the super-admin branch query.
                if (!IsPostBack)
                {
                    System.Threading.Thread.Sleep(2000);
                    LoadBranchName4SuperAdmin();
                    string SelQ = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(SelQ);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch users who are not super admins get only the branches linked to
                // their login.
                if (!IsPostBack)
                {
                    System.Threading.Thread.Sleep(2000);
                    LoadBranchName();
                    string SelQ = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(SelQ);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Single-branch or portal users get no dropdown; the branch is the login's
                // Branch_HQ, and its full name is shown in a label instead.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                lblBranchAliasName.Visible = true;
                // Resolves the company id, then its HQ, then the full name of this login's branch
                // for the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name &nbsp;&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                PID = "4";
                // Rights for page 4 are copied to Session so later handlers can read them; when no
                // row comes back, earlier Session values stay in place.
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
                // A license flag or page access of N sends the user away before any data loads.
                // This path does not set Session["L_TaxAnalysis"], so it must already exist.
                if (Session["L_TaxAnalysis"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    // Unlike the dropdown paths, this path reloads the summary on every request,
                    // postbacks included, from the current date boxes. HTML-encoding leaves
                    // yyyy-MM-dd text unchanged, and the values are then bound as parameters.
                    string FromDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text); string Todate = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);
                    LoadDate(cd_BranchAlias, FromDate, Todate);
                    lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;  " + Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text) + "&nbsp;&nbsp; to &nbsp;&nbsp;" + Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);
                    idTax.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
                }
            }
        }

        /// <summary>
        /// Picks the branch to show for dropdown users, applies that branch's page rights and
        /// license flag, and loads the summary. The steps run in this order because each lookup
        /// needs the one before it: branch schema, then full name for the dropdown, then branch id
        /// for rights, then the selected item's value for the license.
        /// </summary>
        public void ActiveCall()
        {
            string SelQ = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
            ActiveCallvalue = ObjMain.ExecuteScalar(SelQ);
            // An empty stored ActiveValue falls back to the first branch returned for this login.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            }
            // Looks in the chosen schema for a branches row whose name equals the schema name and
            // whose id is 1. If one is found, the stored value is replaced with the first listed
            // branch, and that replacement is saved back to usermaster.
            ISHQ= ObjMain.ExecuteScalar("select BranchName from " + SqlIdent(ActiveCallvalue) + ".branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when the full name is not among the dropdown items, so the
            // list loaded in Page_Load must contain this branch.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            // Rights are looked up per branch; without a branch id, the login's first branch id
            // from Session is used instead.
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
                // The download right is stored here under Isdowld_Acess_7, a different key from
                // the single-branch path; cmbBranches_SelectedIndexChanged1 reads this key.
                Session["Isdowld_Acess_7"] = Isdowld_Acess;
            }
            // License chain: the company row for the selected branch id and alias, then its portal
            // type from invoicedetails, then the TAXANALYSIS flag for that portal type. If no
            // license row comes back, the Session flag keeps its earlier value.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + SqlText(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + SqlText(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + SqlText(Rcd_id) + "';");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_TaxAnalysis = DtLicense.Rows[0]["TAXANALYSIS"].ToString();
                Session["L_TaxAnalysis"] = L_TaxAnalysis;
            }
            if (Session["L_TaxAnalysis"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // Write access gates the report button and download access gates the spreadsheet
                // button; a button stays enabled for any flag value other than N.
                if (Session["Write_Acess"].ToString() == "N")
                {
                    btnGetReports.Enabled = false;
                }
                if (Session["Isdowld_Acess_7"].ToString() == "N")
                {
                    btnExcel.Enabled = false;
                }
                string FromDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text); string Todate = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);
                LoadDate(ActiveCallvalue, FromDate, Todate);
                System.Threading.Thread.Sleep(2000);
            }
        }
        /// <summary>
        /// Saves the branch schema name as the user's ActiveValue, so the next first load of this
        /// page reopens that branch; the affected-row count goes into S.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            Useridvalue = Session["UserId"].ToString();
            QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + SqlText(ActiveCallvalue) + "' where Userid='" + SqlText(Useridvalue) + "'";
            S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
        }

        /// <summary>
        /// Fills the main grid with one row per business date for branch schema Branch_Nam. It
        /// counts transactions with status 2, 3 or 4 whose date falls between D1 and D2, both ends
        /// included.
        /// </summary>
        public void LoadDate(string Branch_Nam, string D1, string D2)
        {
            System.Threading.Thread.Sleep(1000);

            // taxableamount is the total less TaxAmount1 and TaxAmount2 only: a total of 110 with
            // Tax1 5 and Tax2 3 gives 102. Tax3 is not a sum over transactions but the Tax value
            // of taxid 3 in the tax table times 100, so it is the same on every row. TaxAmount
            // adds all five tax columns.
            string Query2 = " Select distinct(date(b.businessdate))as businessdate,'' as Paymenttype,round(Sum(Total),2) as Total,   round(sum(b.total-b.taxamount1-b.taxamount2),2) as taxableamount,   round(sum(+b.TaxAmount1),2) as Tax1,  round(sum(+b.TaxAmount2), 2) as Tax2, (Select sum(Tax*100) from  {0}.tax where taxid = 3) as Tax3,   round(sum(b.TaxAmount1+b.TaxAmount2+b.TaxAmount3+b.TaxAmount4+b.TaxAmount5),2) as TaxAmount     from  {0}.Trans b  where date(b.businessdate)  between @D1  and  @D2  and transstatus in (2,3,4) group by businessdate;";
            string Squery2 = string.Format(Query2, SqlIdent(Branch_Nam));
            MySql.Data.MySqlClient.MySqlParameter[] ParamList = new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@D1",D1),
                                                                                                              new MySql.Data.MySqlClient.MySqlParameter("@D2",D2) };
            // Each row bound to grdTaxAnalysis raises grdTaxAnalysis_RowDataBound, which runs one
            // more query for that row's date.
            DtM = ObjMain.NewGetData_DT(Squery2, ParamList);
            
            grdTaxAnalysis.DataSource = DtM;
            grdTaxAnalysis.DataBind();
        }

        /// <summary>
        /// Binds the branches this login can see, showing full names and carrying branch ids as
        /// values, with a Select Branch placeholder at index 0. With no rows, the dropdown is left
        /// as it was.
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
        /// Same binding as LoadBranchName, but from the super-admin branch list.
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
        /// Does nothing while the placeholder is selected. Otherwise the shown full name is mapped
        /// back to the branch schema name, which is what the queries need.
        /// </summary>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedItem.Text != "Select Branch")
            {
                string From = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text); string To = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                LoadDate(cd_BranchAlias, From, To);
                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;  " + From.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + To.Trim();
                idTax.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
            }
        }
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        protected void grdTaxAnalysis_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs when the user picks another branch. It reapplies the Session rights to the buttons,
        /// reloads the summary for the new branch, then stores that branch as the user's
        /// ActiveValue so later visits start on it.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged1(object sender, EventArgs e)
        {
            if (Session["Write_Acess"].ToString() == "N")
            {
                btnGetReports.Enabled = false;
            }
            if (Session["Isdowld_Acess_7"].ToString() == "N")
            {
                btnExcel.Enabled = false;
            }
            string From = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text); string To = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);
            Curr_BranchFullName = cmbBranches.SelectedItem.Text;
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            LoadDate(cd_BranchAlias, From, To);
            lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;  " + From.Trim() + "&nbsp;&nbsp; to &nbsp;&nbsp;" + To.Trim();
            idTax.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
            UPDATEBRANCH(cd_BranchAlias);

        }

        /// <summary>
        /// Fills each summary row's nested grdDetails grid with that date's transactions. The
        /// branch is resolved again on every call: from the dropdown when it is visible, otherwise
        /// from the login's Branch_HQ. Errors are logged and swallowed, so a failing row leaves its
        /// nested grid unbound while binding carries on.
        /// </summary>
        protected void grdTaxAnalysis_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            try
            {
                if (cmbBranches.Visible)
                {
                    Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                    cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                }
                else
                {
                    cd_BranchAlias = Session["Branch_HQ"].ToString();
                }
                // Header and footer rows carry no data item and are skipped.
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    GridView grddtls = (GridView)e.Row.FindControl("grdDetails");
                    DataRowView row = (DataRowView)e.Row.DataItem;
                    // The date's text form includes a time after the first space. The part before
                    // the space is parsed and rewritten as yyyy-MM-dd to match the query's
                    // DATE_FORMAT; text with no space makes Substring throw, which lands in the
                    // catch.
                    string busDate = row["businessdate"].ToString().Trim();
                    string businessDate = busDate.Substring(0, busDate.IndexOf(' '));
                    DateTime ddate = Convert.ToDateTime(businessDate);
                    string Businesdt = ddate.ToString("yyyy-MM-dd");

                    // Returns one row per transaction. Sales and Total are both the taxable amount
                    // plus all five taxes, counting only items with ItemStatus 0; SVC, GST and
                    // TAX3 are TaxAmount1 to 3, and Other_Tax is TaxAmount4 plus 5. PaymentType is
                    // the highest PaymentType in TransPayment for that transaction, and the WHERE
                    // filters on a and b keep only transactions with detail rows on this date.
                    string SqryChild = @"SELECT  a.TransID,  MAX(c.PaymentType) AS PaymentType,   ROUND(SUM(b.TaxableAmount + b.TaxAmount1 + b.TaxAmount2 + b.TaxAmount3 + b.TaxAmount4 + b.TaxAmount5), 2) AS Sales,  ROUND(SUM(b.TaxableAmount), 2) AS Taxablemaount,  ROUND(SUM(b.TaxAmount1), 2) AS SVC,  ROUND(SUM(b.TaxAmount2), 2) AS GST,  ROUND(SUM(b.TaxAmount3), 2) AS TAX3,  ROUND(SUM(b.TaxAmount4 + b.TaxAmount5), 2) AS Other_Tax,  ROUND(SUM(b.TaxableAmount + b.TaxAmount1 + b.TaxAmount2 + b.TaxAmount3 + b.TaxAmount4 + b.TaxAmount5), 2) AS Total  FROM {0}.Trans a  JOIN {0}.TransDetail b ON a.TransID = b.TransID  RIGHT JOIN(      SELECT TransID, MAX(PaymentType) AS PaymentType      FROM {0}.TransPayment      GROUP BY TransID  ) c ON a.TransID = c.TransID  WHERE      DATE_FORMAT(a.BusinessDate, '%Y-%m-%d') = @BusinesDT      AND a.TransStatus IN(2, 3, 4)      AND b.ItemStatus = 0  GROUP BY a.TransID; ";
                    string SqryChild2 = string.Format(SqryChild, SqlIdent(cd_BranchAlias));
            MySql.Data.MySqlClient.MySqlParameter[] ParamList = new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@BusinesDT",Businesdt)};
            DtK = ObjMain.NewGetData_DT(SqryChild2, ParamList);
                    grddtls.DataSource = DtK;
                    grddtls.DataBind();
                }
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
            }
        }

        protected void grdTaxAnalysis_RowCommand(object sender, GridViewCommandEventArgs e)
        {

        }

        protected void OnRowDataBoundChild(object sender, GridViewRowEventArgs e)
        {

        }

        /// <summary>
        /// Builds the download for the selected branch and date range: one detail row per
        /// transaction, ordered by date, followed by one grand-total row built from the daily
        /// summary. The branch comes from the dropdown's selected text.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
           string FromDt= Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text); string ToDt= Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text) ;
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cmbBranches.SelectedItem.Text.Trim());      

            string SqryChild = "SELECT  DATE_FORMAT(a.Businessdate, '%d/%m/%Y') as Businessdate, a.TransID,  MAX(c.PaymentType) AS PaymentType,  ROUND(SUM(b.TaxableAmount + b.TaxAmount1 + b.TaxAmount2 + b.TaxAmount3 + b.TaxAmount4 + b.TaxAmount5), 2) AS Sales,  ROUND(SUM(b.TaxableAmount), 2) AS TaxableAmount,  ROUND(SUM(b.TaxAmount1), 2) AS SVC,  ROUND(SUM(b.TaxAmount2), 2) AS GST,  ROUND(SUM(b.TaxAmount3), 2) AS TAX3,  ROUND(SUM(b.TaxAmount4 + b.TaxAmount5), 2) AS Other_Tax,  ROUND(SUM(b.TaxableAmount + b.TaxAmount1 + b.TaxAmount2 + b.TaxAmount3 + b.TaxAmount4 + b.TaxAmount5), 2) AS Total  FROM {0}.Trans a  JOIN {0}.TransDetail b ON a.TransID = b.TransID  RIGHT JOIN(      SELECT TransID, MAX(PaymentType) AS PaymentType      FROM {0}.TransPayment      GROUP BY TransID  ) c ON a.TransID = c.TransID  WHERE      DATE_FORMAT(a.BusinessDate, '%Y-%m-%d') between @StartDT and @EndDt      AND a.TransStatus IN(2, 3, 4)      AND b.ItemStatus = 0  GROUP BY a.TransID order by a.Businessdate; ";
            string SqryChild2 = string.Format(SqryChild, SqlIdent(cd_BranchAlias));
            MySql.Data.MySqlClient.MySqlParameter[] ParamList = new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@StartDT",FromDt.Trim()),
                                                                                                              new MySql.Data.MySqlClient.MySqlParameter("@EndDt",ToDt.Trim())
                                                                                                            };
            DtExcel = ObjMain.NewGetData_DT(SqryChild2, ParamList);

            // Same daily summary as LoadDate, except Tax3 here is the summed TaxAmount3 and
            // Othertax adds TaxAmount4 and TaxAmount5; these daily figures feed the totals below.
            string Query3 = " Select distinct(date(b.businessdate))as businessdate,'' as Paymenttype,round(Sum(Total),2) as Total,   round(sum(b.total-b.taxamount1-b.taxamount2),2) as taxableamount,   round(sum(+b.TaxAmount1),2) as Tax1,  round(sum(+b.TaxAmount2), 2) as Tax2,  round(sum(+b.TaxAmount3), 2) as Tax3,  round(sum(b.TaxAmount4+b.TaxAmount5), 2) as Othertax,   round(sum(b.TaxAmount1+b.TaxAmount2+b.TaxAmount3+b.TaxAmount4+b.TaxAmount5),2) as TaxAmount     from  {0}.Trans b  where date(b.businessdate)  between @D1  and  @D2  and transstatus in (2,3,4) group by businessdate;";
            string Squery3 = string.Format(Query3, SqlIdent(cd_BranchAlias));
            MySql.Data.MySqlClient.MySqlParameter[] ParamList2 = new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@D1", FromDt.Trim()),
                                                                                                              new MySql.Data.MySqlClient.MySqlParameter("@D2", ToDt.Trim() ) };
            DtM = ObjMain.NewGetData_DT(Squery3, ParamList2);

            decimal Total = 0; decimal Taxableamount = 0; decimal Tax1 = 0; decimal Tax2 = 0; decimal Tax3 = 0; decimal Othertax = 0; decimal TotalAmt = 0;
            // Adds each summary column across days, so days with Total 100 and 50 give 150; the
            // SQL has already rounded each day to two decimals. With no days in range, every total
            // stays 0 and the total row is still added.
            for (int K1 = 0; K1 <= DtM.Rows.Count - 1; K1++)
            {
                Total = Total + Convert.ToDecimal(DtM.Rows[K1]["Total"]);
                Taxableamount = Taxableamount + Convert.ToDecimal(DtM.Rows[K1]["taxableamount"]);
                Tax1 = Tax1 + Convert.ToDecimal(DtM.Rows[K1]["Tax1"]);
                Tax2 = Tax2 + Convert.ToDecimal(DtM.Rows[K1]["Tax2"]);
                Tax3 = Tax3 + Convert.ToDecimal(DtM.Rows[K1]["Tax3"]);
                Othertax = Othertax + Convert.ToDecimal(DtM.Rows[K1]["Othertax"]);
            }
            
            // The appended row has no date, TransID or PaymentType, and both Sales and Total take
            // the summed Total. DataTable column lookup falls back to a case-insensitive match, so
            // names such as taxableamount and Other_tax find the TaxableAmount and Other_Tax
            // columns.
            DtExcel.Rows.Add(DtExcel.NewRow());
            DtExcel.Rows[DtExcel.Rows.Count - 1]["Sales"] = Total;
            DtExcel.Rows[DtExcel.Rows.Count - 1]["taxableamount"] = Taxableamount;
            DtExcel.Rows[DtExcel.Rows.Count - 1]["SVC"] = Tax1;
            DtExcel.Rows[DtExcel.Rows.Count - 1]["GST"] = Tax2;
            DtExcel.Rows[DtExcel.Rows.Count - 1]["Tax3"] = Tax3;
            DtExcel.Rows[DtExcel.Rows.Count - 1]["Other_tax"] = Othertax;
            DtExcel.Rows[DtExcel.Rows.Count - 1]["Total"] = Total;
            // A throwaway GridView generates one column per DtExcel column and is rendered to
            // HTML. That HTML is sent with a spreadsheet content type and an .xls file name, so it
            // opens as a table.
            GridView GridView2 = new GridView();
            GridView2.AllowPaging = false;
            GridView2.DataSource = DtExcel;
            GridView2.DataBind();

            Response.Clear();
            Response.Buffer = true;
            Response.AddHeader("content-disposition", "attachment;filename=TaxAnalysis.xls");
            Response.Charset = "";
            Response.ContentType = "application/vnd.ms-excel";
            StringWriter sw = new StringWriter();
            HtmlTextWriter hw = new HtmlTextWriter(sw);
            for (int L = 0; L < GridView2.Rows.Count; L++)
            {
                //Apply text style to each Row
                GridView2.Rows[L].Attributes.Add("class", "textmode");
            }
            GridView2.RenderControl(hw);
            // The mso-number-format text style makes the spreadsheet keep every cell as the typed
            // text instead of converting it.
            string style = @"<style> td { mso-number-format:\@; } </style>";
            Response.Write(style);
            Response.Output.Write(sw.ToString());
            // Response.End finishes the request here, so no page markup follows the table.
            Response.Flush();
            Response.End();
        }
    }
}
