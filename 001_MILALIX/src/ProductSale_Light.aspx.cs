using System;
using System.Data;
using CLS_DL;
using CLS_BL;
using CLS_PL;
using System.Data.OleDb;
using System.Configuration;
using MySql.Data.MySqlClient;
using System.IO;
using System.Drawing;
using System.Net.Mail;
using log4net;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.DataVisualization;
using System.Web;
    
namespace MILALIX
{
    public partial class ProductSale_Light : System.Web.UI.Page
    {
        /// <summary>
        /// Helpers for branch, rights and license lookups. Web Forms builds a new page object for
        /// each request, so these and every field below start fresh on each postback; only Session
        /// and control view state carry values between requests.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        int K = 0;
        int L = 0;
        int S=0;
        private int iDropTbl = 0;
        private int iCreateTbl = 0;
        private int iInsertTbl = 0;
        /// <summary>
        /// The ConnectionStrings indexer returns null for a name missing from config, so reading
        /// .ConnectionString here would throw while the page object is being constructed if either
        /// entry is absent.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Captured once when the page object is built, in server local time. The date-only form
        /// yyyy-MM-dd matches the string compared against date(businessdate) in the report queries.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        /// <summary>
        /// Shared scratch table. Page_Load, ActiveCall and every loader assign to it, so after any
        /// call it holds whatever query ran last, not a stable result.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DTExcel = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        /// <summary>
        /// Per-request working values filled by Page_Load, ActiveCall and the grid handlers. They
        /// are lost at the end of each request, which is why the rights and license flags are also
        /// copied into Session.
        /// </summary>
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
        private string L_ItemSales_light = string.Empty;
        private string Branchidval = string.Empty;
        private string BranchFullName = string.Empty;
        private string Curr_BranchFullName = string.Empty;
        private string Cmb_BranchName = string.Empty;
        private string BranchName = string.Empty;
        private string HQ = string.Empty;
        private string Cm_id = string.Empty;
        private string ISHQ = string.Empty;
        private string sWhereCondition = string.Empty;
        private DateTime MonthstartDt;
        /// <summary>
        /// Control fields bound by ID to the page markup; the grid code also depends on the
        /// markup's column order and on a child grid named gvchild.
        /// </summary>
        protected Button btnExcel;
        protected Button btnExcel2;
        protected Button btnExcel3;
        protected UpdatePanel updatepanel1;
        protected TextBox txtStartDt;
        protected AjaxControlToolkit.CalendarExtender calFirstDueDate;
        protected TextBox txtEndDt;
        protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected Label lblBranchAliasName;
        protected DropDownList cmbBranches;
        protected DropDownList cmbSelectby;
        protected TextBox txtSearchText;
        protected Button btnGetReports;
        protected System.Web.UI.HtmlControls.HtmlGenericControl idGenReport;
        protected Label lblReportSearchResult;
        protected Label lblMsgTotalSelection;
        protected GridView gvProductsale;
        protected UpdateProgress UpdateProgress;

        /// <summary>
        /// Runs on every request, first load and postback alike, before any button handler. It is
        /// the only place that checks the session for a login and fills the branch list.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id passed to the page-rights lookups in this method and in ActiveCall.
            PID = "76";
            // Dates are defaulted only on the first GET, so a range the user typed survives
            // postbacks through view state.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            // Response.Redirect(string) ends the response by throwing ThreadAbortException, so
            // none of the session reads below run without a login.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // Super Admin Login Activity
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Path for a super admin who is multi-branch and has an empty PortalTypeId. On
                // first load the drop-down is filled and the stored ActiveValue is reset to the
                // first branch before ActiveCall reads it back and checks rights and license.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin_light();
                    UpdateActiveBrach_Light();
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Path for a super admin without multi-branch. The list is bound only on first
                // load; on postbacks its items and selection come back from view state.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin_light();
                }

                // On first load the selection is the "Select Branch" placeholder at index 0. If
                // the branch lookup returned no rows, the list has no items, SelectedItem is null
                // and this line throws.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Path for a multi-branch user with an empty PortalTypeId. ActiveCall itself calls
                // UpdateActiveBrach_Light, so here too the stored active branch is reset to the
                // first branch.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin_light();
                    ActiveCall();
                }
            }
            // Non Super Admin Login Activity
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Path for single-branch users. Hiding the drop-down is what the report, paging,
                // row-binding and export code test (cmbBranches.Visible) when they choose
                // Session["Branch_HQ"] instead of the drop-down as the database name.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Three chained lookups go from the session's Cd_Id to a company id, then to its
                // HQ value, then to the display name of the session branch. The HQ field set here
                // is read again by the paging handler.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                // Label renders Text as given, so the &nbsp; entities show as spaces around the
                // branch name.
                lblBranchAliasName.Text= "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // When the rights lookup returns no row, the Session flags keep whatever an
                // earlier page or request stored, and the check below uses those.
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
                // Both flags are read from Session. If L_ItemSales_light or Page_Acess was never
                // stored, Session returns null and ToString throws.
                if (Session["L_ItemSales_light"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Without download rights, a script alert is written ahead of the page
                        // markup and the report button keeps its markup visibility. With rights,
                        // the button is shown, but only on first load; later it keeps its state
                        // through view state.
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
        /// Sets the active branch for the current user and loads that branch's rights and license
        /// into Session. It must run after LoadBranchName4SuperAdmin_light, because it selects an
        /// item in cmbBranches by text and reads the selected item's value.
        /// </summary>
        public void ActiveCall()
        {

            // Rewrites ActiveValue to the first branch, so the select below reads that freshly
            // stored value, not the user's earlier choice.
            UpdateActiveBrach_Light();
            // ExecuteScalar here yields a string. An empty result means the user has no stored
            // active branch, and the first branch of the HQ is used instead.
            string Actcmd = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Actcmd);
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch_Light(Session["Branch_HQ"].ToString());
                ;
            }

            // Looks inside the candidate database's own branches table for a row with branchID 1
            // named after that database. A non-empty result means the candidate is the HQ database
            // itself, so it is replaced by the HQ's first branch, which is also saved back to
            // usermaster. For example, a value "abc" whose abc.branches holds (1, 'abc') is
            // swapped out.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");

            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch_Light(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;

            // Turns the alias into its display name, then the display name back into the database
            // name used by the report queries. FindByText returns null when no list item has that
            // text, and setting Selected on it then throws.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            // The numeric branch id feeds the branch-specific rights lookup; the same value serves
            // as both arguments.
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

            // The selected item's value is a Branchid from the bound list. Together with the
            // alias, it finds the company row, then the portal type from invoicedetails, then the
            // license row for that portal type.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

            if (DtLicense.Rows.Count > 0)
            {
                // The PRODUCTSALE_LIGHT column of the license row becomes the flag Page_Load also
                // checks. If there is no license row, the earlier Session value stays.
                L_ItemSales_light = DtLicense.Rows[0]["PRODUCTSALE_LIGHT"].ToString();
                Session["L_ItemSales_light"] = L_ItemSales_light;
            }

            if (Session["L_ItemSales_light"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // Blocks the request thread for two seconds on every successful call, adding that
                // delay to the first page load.
                System.Threading.Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Works like ActiveCall but starts from the branch text currently selected in the
        /// drop-down, not the first branch. After the rights and license checks pass, it loads the
        /// all-categories report for that branch using the raw text-box dates.
        /// </summary>
        public void ActiveCall_on_BranchSelection()
        {

            // Stores the selected branch's database name as ActiveValue, so the select below reads
            // it back.
            BranchUpdate_Light(cmbBranches.SelectedItem.Text);
            string Actcmd = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Actcmd);
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch_Light(Session["Branch_HQ"].ToString());
                ;
            }

            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");

            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch_Light(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;

            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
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

            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

            if (DtLicense.Rows.Count > 0)
            {
                L_ItemSales_light = DtLicense.Rows[0]["PRODUCTSALE_LIGHT"].ToString();
                // Stores the license flag under Session["L_TaxAnalysis_light"], and the check
                // below reads that key, not the L_ItemSales_light key that Page_Load checks. With
                // no license row and no earlier value, ToString on the null entry throws.
                Session["L_TaxAnalysis_light"] = L_ItemSales_light;
            }

            if (Session["L_TaxAnalysis_light"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                System.Threading.Thread.Sleep(2000);
                LoadProductSale_Header(Cmb_BranchName, txtStartDt.Text, txtEndDt.Text);

            }
        }

        /// <summary>
        /// Writes the given database name into ActiveValue for the session user. The parameter has
        /// the same name as the field, so the field is neither read nor changed here.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            Useridvalue = Session["UserId"].ToString();
            QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;
            S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
        }

        /// <summary>
        /// Blanks ActiveValue and then sets it to the HQ's first branch, so after the two updates
        /// the stored value and the ActiveCallvalue field both hold that first branch.
        /// </summary>
        public void UpdateActiveBrach_Light()
        {
            string BranchDetails = ObjMain.ExecuteScalar("select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ");
            int Cnt = ObjMain.ExecuteNonQuery("UPDATE  portaldb.usermaster SET ActiveValue='' WHERE Userid=" + Session["UserId"].ToString());
            ActiveCallvalue = ObjSel.GetFirstBranch_Light(Session["Branch_HQ"].ToString());
            int Cm1 = ObjMain.ExecuteNonQuery("UPDATE  portaldb.usermaster SET ActiveValue='" + ActiveCallvalue + "' WHERE Userid=" + Session["UserId"].ToString());
        }
        /// <summary>
        /// Same two-step rewrite as UpdateActiveBrach_Light, but the stored value is the database
        /// name found for the given display name under the session's HQ.
        /// </summary>
        public void BranchUpdate_Light(string branchname)
        {
            string BranchDetails = ObjMain.ExecuteScalar("select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ");
            int Cnt = ObjMain.ExecuteNonQuery("UPDATE  portaldb.usermaster SET ActiveValue='' WHERE Userid=" + Session["UserId"].ToString());
            ActiveCallvalue = ObjSel.GetBranch_Branchname_Light(Session["Branch_HQ"].ToString(), branchname);
            int Cm1 = ObjMain.ExecuteNonQuery("UPDATE  portaldb.usermaster SET ActiveValue='" + ActiveCallvalue + "' WHERE Userid=" + Session["UserId"].ToString());
        }

        /// <summary>
        /// Binds display names as item text and Branchid as item value, then adds a "Select Branch"
        /// placeholder at index 0. When the lookup returns no rows, the list is left as it was and
        /// gets no placeholder.
        /// </summary>
        public void LoadBranchName4SuperAdmin_light()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin8_Light(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            if (DtSuperAdmin.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtSuperAdmin;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        protected void cmbSelectby_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs after Page_Load on the same postback. The index test rejects the placeholder only;
        /// for single-branch users whose hidden list has no items, SelectedIndex is -1 and the test
        /// still passes.
        /// </summary>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            if (txtStartDt.Text != "" && txtEndDt.Text != "" && cmbBranches.SelectedIndex != 0)
            {
                // The dates are HTML-encoded and then sent as query parameters. Text in yyyy-MM-dd
                // form is made only of digits and hyphens, so encoding leaves it as it was.
                string D1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text);
                string D2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text);

                // A visible drop-down means the database comes from the selected display name; a
                // hidden one means the session branch is the database.
                if (cmbBranches.Visible == true)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                }
                else
                {
                    Cmb_BranchName = Session["Branch_HQ"].ToString();
                }

                // For a DropDownList, Text returns the selected value, so these strings must match
                // the item values in the markup. Any other value leaves the grid as it is.
                if (cmbSelectby.Text == "ALLInventory")
                {
                    LoadProductSale_Header(Cmb_BranchName, D1, D2);

                }
                else if (cmbSelectby.Text == "Category")
                {
                    // An empty search box skips the query, and the grid keeps the rows it had from
                    // view state.
                    if (txtSearchText.Text != "")
                    {
                        LoadProductSale_Header_ByCategoryName(Cmb_BranchName, D1, D2, txtSearchText.Text.ToString().Trim());

                    }
                }
                else if (cmbSelectby.Text == "SInventory")
                {

                    // The database name goes into the schema part of the FROM clause through
                    // string.Format, since identifiers cannot be bound as parameters; the barcode
                    // is bound as @barcode.
                    string QryBarcode = string.Format("select CategoryNumber from {0} .ProductSaleSummary_detail_light  where barcode=@barcode ", Cmb_BranchName);
                    MySqlParameter[] _arrBarcode = {
                        new MySqlParameter("@barcode", txtSearchText.Text.Trim().ToString())
                    };
                    DataTable DtBarcode = ObjMain.NewGetData_DT(QryBarcode, _arrBarcode);
                    // Only the first matching row's category is used. With no match the category
                    // is "", and the header query then filters on CategoryNumber = "".
                    string Barcode = DtBarcode.Rows.Count > 0 ? DtBarcode.Rows[0]["CategoryNumber"].ToString() : "";

                    LoadProductSale_Header_ByCategoryName5(Cmb_BranchName, D1, D2, Barcode);


                }

            }
        }

        /// <summary>
        /// Fires for every row, including header and footer, and the branch lookups run before the
        /// row-type test. With 20 data rows and a visible drop-down, that is 22 events and 44
        /// GetBranchRealValue calls, plus 20 child queries.
        /// </summary>
        protected void gvProductsale_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (cmbBranches.Visible == true)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            }
            else
            {
                cd_BranchAlias = Session["Branch_HQ"].ToString();
            }

            string D1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text);
            string D2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text);
            // Overwrites the alias chosen above using Curr_BranchFullName. On the hidden-drop-down
            // path that name is the one Page_Load set earlier in this same request.
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The child grid lives inside the row template under the ID gvchild. DataItem is a
                // DataRowView because the header grid is bound to a DataTable.
                GridView gv = (GridView)e.Row.FindControl("gvchild");

                string Categorynumber = ((DataRowView)e.Row.DataItem)["CategoryNumber"].ToString().Trim();
                // Runs one query per category row, filtered by that row's trimmed CategoryNumber,
                // and binds the child grid right away.
                gv.DataSource = LoadProductSale_Child(cd_BranchAlias, D1, D2, Convert.ToString(Categorynumber));
                gv.DataBind();
            }

        }

        /// <summary>
        /// The grid has no data source control, so paging only takes effect when PageIndex is set
        /// and the grid is bound again here. It always reloads the all-categories report with the
        /// raw text-box dates, whichever Select-by mode produced the current view.
        /// </summary>
        protected void gvProductsale_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {

            if (cmbBranches.Visible == true)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            }
            else
            {
                cd_BranchAlias = Session["Branch_HQ"].ToString();
            }

            if (cmbBranches.Visible == false)
            {
                // Hidden drop-down: HQ was set by Page_Load on this request, and the report is
                // loaded straight from Session["Branch_HQ"].
                gvProductsale.PageIndex = e.NewPageIndex;
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                LoadProductSale_Header(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
            }
            else
            {
                gvProductsale.PageIndex = e.NewPageIndex;
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                LoadProductSale_Header(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text);
            }
        }

        #region Functions

        /// <summary>
        /// Loads one row per category for the database named by db over the inclusive date range,
        /// with totals in the footers. It sleeps one second before querying, on every call.
        /// </summary>
        public void LoadProductSale_Header(string db, string D1, string D2)
        {
            System.Threading.Thread.Sleep(1000);
            // Sums are grouped by category. Ungrouped columns such as ID, BusinessDate and
            // LastUpdate come from one row of each group, which MySQL accepts only when
            // ONLY_FULL_GROUP_BY is off.
            string QryLoadProductSale_Header = @" SELECT  ID,BusinessDate, CategoryNumber, '' as PriceType,'' as space1,'' as space2 ,CategoryName,sum(Qty) as Qty,sum(GrossAmt) as GrossAmt,sum(FOCAMT) as FOCAMT,sum(ManualDisc) as ManualDisc, sum(TotalDisc) as TotalDisc ,  sum(ActualPSDiscAmount) as ActualPSDiscAmount ,sum(TotalMemberDisc) as TotalMemberDisc ,sum(DiscAmt) as DiscAmt,sum(DiscQty) as DiscQty, sum(SalesAmt) as SalesAmt, sum(TaxAmount1) as TaxAmount1, sum(GST) as GST, sum(TaxAmount3) as TaxAmount3, sum(TaxAmount4) as TaxAmount4 , sum(TaxAmount5) as TaxAmount5,sum(TaxAmount6) as TaxAmount6, sum(TaxableAmount) as TaxableAmount,TaxFlag,sum(PL) as PL, LastUpdate  FROM  {0}.ProductSaleSummary_light where date(businessdate) between @D1 and @D2  group by categorynumber order by CategoryName ,businessdate;";
            string Query1 = string.Format(QryLoadProductSale_Header, db);

            // Only the dates are bound as parameters; the database name was already placed into
            // the text above.
            MySqlParameter[] _arrPara = {
           new MySqlParameter("@D1", D1),
           new MySqlParameter("@D2", D2)
            };

            DT = ObjMain.NewGetData_DT(Query1, _arrPara);

            gvProductsale.DataSource = DT;

            double amt2 = 0;
            double amt3 = 0;
            double amt4 = 0;
            double amt5 = 0;
            double amt6 = 0;
            double amt7 = 0;
            double amt8 = 0;
            double amt9 = 0;

            double amt10 = 0;
            double amt11 = 0;
            double amt13 = 0;
            double amt15 = 0;
            double amt16 = 0;

            foreach (DataRow dr in DT.Rows)
            {

                amt2 = amt2 + Convert.ToDouble(dr["Qty"]);
                amt3 = amt3 + Convert.ToDouble(dr["FOCAMT"]);
                amt4 = amt4 + Convert.ToDouble(dr["GrossAmt"]);
                amt5 = amt5 + Convert.ToDouble(dr["ManualDisc"]);
                amt6 = amt6 + Convert.ToDouble(dr["TotalDisc"]);
                amt7 = amt7 + Convert.ToDouble(dr["ActualPSDiscAmount"]);
                amt8 = amt8 + Convert.ToDouble(dr["TotalMemberDisc"]);
                amt9 = amt9 + Convert.ToDouble(dr["DiscAmt"]);
                amt10 = amt10 + Convert.ToDouble(dr["DiscQty"]);
                amt11 = amt11 + Convert.ToDouble(dr["SalesAmt"]);
                amt13 = amt13 + Convert.ToDouble(dr["GST"]);
                amt16 = amt16 + Convert.ToDouble(dr["TaxableAmount"]);
                // DBNull.ToString() is "", so a NULL PL adds nothing. PL values 12.5, NULL and -3
                // total 9.5.
                if (dr["PL"].ToString() == "")
                {
                    amt15 = amt15 + 0;
                }
                else
                {
                    amt15 = amt15 + Convert.ToDouble(dr["PL"]);
                }

            }
            // Footer positions must match the column order in the markup. Quantity is left
            // unformatted; the rest use "#,##0.00", so 1234.5 shows as "1,234.50". GrossAmt goes
            // to column 6 and FOCAMT to column 7, in the order the query lists them.
            gvProductsale.Columns[5].FooterText = amt2.ToString();
            gvProductsale.Columns[5].FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            gvProductsale.Columns[6].FooterText = amt4.ToString("#,##0.00");
            gvProductsale.Columns[7].FooterText = amt3.ToString("#,##0.00");
            gvProductsale.Columns[8].FooterText = amt5.ToString("#,##0.00");
            gvProductsale.Columns[9].FooterText = amt6.ToString("#,##0.00");
            gvProductsale.Columns[10].FooterText = amt7.ToString("#,##0.00");
            gvProductsale.Columns[11].FooterText = amt8.ToString("#,##0.00");

            gvProductsale.Columns[12].FooterText = amt9.ToString("#,##0.00");
            gvProductsale.Columns[13].FooterText = amt10.ToString("#,##0.00");
            gvProductsale.Columns[14].FooterText = amt11.ToString("#,##0.00");

            gvProductsale.Columns[15].FooterText = amt13.ToString("#,##0.00");
            gvProductsale.Columns[16].FooterText = amt16.ToString("#,##0.00");

            gvProductsale.Columns[17].FooterText = amt15.ToString("#,##0.00");
            // Binding comes after the footers are set, so the rendered footer row carries them.
            // Binding also raises gvProductsale_RowDataBound for each row, which runs the child
            // queries.
            gvProductsale.DataBind();
        }

        /// <summary>
        /// Same report limited to rows whose CategoryName exactly equals the search text, which
        /// arrives trimmed from btnGetReports_Click.
        /// </summary>
        public void LoadProductSale_Header_ByCategoryName(string db, string D1, string D2, string categoryName)
        {
            System.Threading.Thread.Sleep(1000);
            // Unlike the unfiltered loader, rows are ordered by CategoryName only. The totals
            // logic below is the same, including the NULL handling for PL.
            string QryLoadProductSale_Header = @" SELECT  ID,BusinessDate, CategoryNumber, '' as PriceType,'' as space1,'' as space2 ,CategoryName,SUM(Qty) AS Qty, SUM(GrossAmt) AS GrossAmt , SUM(FOCAMT) AS FOCAMT ,SUM(ManualDisc) AS ManualDisc ,SUM(TotalDisc) AS TotalDisc,   SUM(ActualPSDiscAmount) AS ActualPSDiscAmount, SUM(TotalMemberDisc) AS TotalMemberDisc,SUM(DiscAmt) AS  DiscAmt,SUM(DiscQty) AS DiscQty,SUM( SalesAmt) AS SalesAmt,  SUM(TaxAmount1) AS TaxAmount1,SUM(GST) AS GST,SUM(TaxAmount3) AS TaxAmount3,SUM(TaxAmount4) AS TaxAmount4 ,  SUM(TaxAmount5) AS TaxAmount5,SUM(TaxAmount6) AS TaxAmount6,SUM(TaxableAmount) AS TaxableAmount, TaxFlag,SUM(PL) AS PL, LastUpdate  FROM  {0}.ProductSaleSummary_light where date(businessdate) between @D1 and @D2  and Categoryname=@Categoryname  group by categorynumber  order by CategoryName ;";
            string Query1 = string.Format(QryLoadProductSale_Header, db);

            MySqlParameter[] _arrPara = {
            new MySqlParameter("@D1", D1),
              new MySqlParameter("@D2", D2),
                new MySqlParameter("@Categoryname", categoryName)
            };

            DT = ObjMain.NewGetData_DT(Query1, _arrPara);
            gvProductsale.DataSource = DT;

            double amt2 = 0;
            double amt3 = 0;
            double amt4 = 0;
            double amt5 = 0;
            double amt6 = 0;
            double amt7 = 0;
            double amt8 = 0;
            double amt9 = 0;

            double amt10 = 0;
            double amt11 = 0;
            double amt13 = 0;
            double amt15 = 0;
            double amt16 = 0;

            foreach (DataRow dr in DT.Rows)
            {

                amt2 = amt2 + Convert.ToDouble(dr["Qty"]);
                amt3 = amt3 + Convert.ToDouble(dr["FOCAMT"]);
                amt4 = amt4 + Convert.ToDouble(dr["GrossAmt"]);
                amt5 = amt5 + Convert.ToDouble(dr["ManualDisc"]);
                amt6 = amt6 + Convert.ToDouble(dr["TotalDisc"]);
                amt7 = amt7 + Convert.ToDouble(dr["ActualPSDiscAmount"]);
                amt8 = amt8 + Convert.ToDouble(dr["TotalMemberDisc"]);
                amt9 = amt9 + Convert.ToDouble(dr["DiscAmt"]);
                amt10 = amt10 + Convert.ToDouble(dr["DiscQty"]);
                amt11 = amt11 + Convert.ToDouble(dr["SalesAmt"]);
                amt13 = amt13 + Convert.ToDouble(dr["GST"]);
                amt16 = amt16 + Convert.ToDouble(dr["TaxableAmount"]);

                if (dr["PL"].ToString() == "")
                {
                    amt15 = amt15 + 0;
                }
                else
                {
                    amt15 = amt15 + Convert.ToDouble(dr["PL"]);
                }

            }
            gvProductsale.Columns[5].FooterText = amt2.ToString();
            gvProductsale.Columns[5].FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            gvProductsale.Columns[6].FooterText = amt4.ToString("#,##0.00");
            gvProductsale.Columns[7].FooterText = amt3.ToString("#,##0.00");
            gvProductsale.Columns[8].FooterText = amt5.ToString("#,##0.00");
            gvProductsale.Columns[9].FooterText = amt6.ToString("#,##0.00");
            gvProductsale.Columns[10].FooterText = amt7.ToString("#,##0.00");
            gvProductsale.Columns[11].FooterText = amt8.ToString("#,##0.00");

            gvProductsale.Columns[12].FooterText = amt9.ToString("#,##0.00");
            gvProductsale.Columns[13].FooterText = amt10.ToString("#,##0.00");
            gvProductsale.Columns[14].FooterText = amt11.ToString("#,##0.00");

            gvProductsale.Columns[15].FooterText = amt13.ToString("#,##0.00");
            gvProductsale.Columns[16].FooterText = amt16.ToString("#,##0.00");

            gvProductsale.Columns[17].FooterText = amt15.ToString("#,##0.00");

            gvProductsale.DataBind();

        }

        /// <summary>
        /// Same report limited to a single CategoryNumber, fed by the barcode lookup in
        /// btnGetReports_Click. An empty category yields an empty grid with all footers at 0
        /// ("0.00", and "0" for quantity).
        /// </summary>
        public void LoadProductSale_Header_ByCategoryName5(string db, string D1, string D2, string CategoryNumber)
        {
            System.Threading.Thread.Sleep(1000);
            string QryLoadProductSale_Header = @" SELECT  ID,BusinessDate, CategoryNumber, '' as PriceType,'' as space1,'' as space2 ,CategoryName,sum(Qty) as Qty,sum(GrossAmt) as GrossAmt, sum(FOCAMT) as FOCAMT,sum(ManualDisc) as ManualDisc,sum(TotalDisc) as TotalDisc,   sum(ActualPSDiscAmount) as ActualPSDiscAmount, sum(TotalMemberDisc) as TotalMemberDisc, sum(DiscAmt) as DiscAmt,sum(DiscQty) as DiscQty, sum(SalesAmt) as SalesAmt,sum(TaxAmount1) as TaxAmount1,sum(GST) as GST,sum(TaxAmount3) as TaxAmount3,sum(TaxAmount4) as TaxAmount4,  sum(TaxAmount5) as TaxAmount5,sum(TaxAmount6) as TaxAmount6,sum(TaxableAmount) as TaxableAmount,TaxFlag,sum(PL) as PL, LastUpdate  FROM  {0}.ProductSaleSummary_light where date(businessdate) between @D1 and @D2  and CategoryNumber=@CategoryNumber  group by categorynumber  order by CategoryName  ;";
            string Query1 = string.Format(QryLoadProductSale_Header, db);

            MySqlParameter[] _arrPara = {
            new MySqlParameter("@D1", D1),
              new MySqlParameter("@D2", D2),
                new MySqlParameter("@CategoryNumber", CategoryNumber)
            };

            DT = ObjMain.NewGetData_DT(Query1, _arrPara);
            gvProductsale.DataSource = DT;

            double amt2 = 0;
            double amt3 = 0;
            double amt4 = 0;
            double amt5 = 0;
            double amt6 = 0;
            double amt7 = 0;
            double amt8 = 0;
            double amt9 = 0;

            double amt10 = 0;
            double amt11 = 0;
            double amt13 = 0;
            double amt15 = 0;
            double amt16 = 0;

            foreach (DataRow dr in DT.Rows)
            {

                amt2 = amt2 + Convert.ToDouble(dr["Qty"]);
                amt3 = amt3 + Convert.ToDouble(dr["FOCAMT"]);
                amt4 = amt4 + Convert.ToDouble(dr["GrossAmt"]);
                amt5 = amt5 + Convert.ToDouble(dr["ManualDisc"]);
                amt6 = amt6 + Convert.ToDouble(dr["TotalDisc"]);
                amt7 = amt7 + Convert.ToDouble(dr["ActualPSDiscAmount"]);
                amt8 = amt8 + Convert.ToDouble(dr["TotalMemberDisc"]);
                amt9 = amt9 + Convert.ToDouble(dr["DiscAmt"]);
                amt10 = amt10 + Convert.ToDouble(dr["DiscQty"]);
                amt11 = amt11 + Convert.ToDouble(dr["SalesAmt"]);
                amt13 = amt13 + Convert.ToDouble(dr["GST"]);
                amt16 = amt16 + Convert.ToDouble(dr["TaxableAmount"]);

                if (dr["PL"].ToString() == "")
                {
                    amt15 = amt15 + 0;
                }
                else
                {
                    amt15 = amt15 + Convert.ToDouble(dr["PL"]);
                }

            }
            gvProductsale.Columns[5].FooterText = amt2.ToString();
            gvProductsale.Columns[5].FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            gvProductsale.Columns[6].FooterText = amt4.ToString("#,##0.00");
            gvProductsale.Columns[7].FooterText = amt3.ToString("#,##0.00");
            gvProductsale.Columns[8].FooterText = amt5.ToString("#,##0.00");
            gvProductsale.Columns[9].FooterText = amt6.ToString("#,##0.00");
            gvProductsale.Columns[10].FooterText = amt7.ToString("#,##0.00");
            gvProductsale.Columns[11].FooterText = amt8.ToString("#,##0.00");

            gvProductsale.Columns[12].FooterText = amt9.ToString("#,##0.00");
            gvProductsale.Columns[13].FooterText = amt10.ToString("#,##0.00");
            gvProductsale.Columns[14].FooterText = amt11.ToString("#,##0.00");

            gvProductsale.Columns[15].FooterText = amt13.ToString("#,##0.00");
            gvProductsale.Columns[16].FooterText = amt16.ToString("#,##0.00");

            gvProductsale.Columns[17].FooterText = amt15.ToString("#,##0.00");

            gvProductsale.DataBind();

        }

        /// <summary>
        /// Returns per-item totals for one category, grouped by barcode and ordered by item name.
        /// It is called once for each header row during binding, and it also replaces the shared DT
        /// field.
        /// </summary>
        public DataTable LoadProductSale_Child(string db, string D1, string D2, string Categorynumber)
        {

            string QryLoadProductSale_Child = @" select ID,BusinessDate,CategoryNumber,CategoryName,Barcode,InventoryName,InventoryDesc,Price,sum(Qty) as Qty,sum(GrossAmt) as GrossAmt,sum(DiscAmt) as DiscAmt,sum(SalesAmt) as SalesAmt,sum(GST) as GST,sum(TaxableAmount) as TaxableAmount,sum(PL) as PL,LastUpdate from {0}.ProductSaleSummary_detail_light where date(businessdate) between @D1 and @D2   and Categorynumber =@Categorynumber group by barcode order by InventoryName; ";
            string Query1 = string.Format(QryLoadProductSale_Child, db);
            MySqlParameter[] _arrPara = {
           new MySqlParameter("@D1", D1),
           new MySqlParameter("@D2", D2),
           new MySqlParameter("@Categorynumber", Categorynumber)
            };
            DT = ObjMain.NewGetData_DT(Query1, _arrPara);
            return DT;
        }

        /// <summary>
        /// Exports the category report without sums. Grouping by business date and category gives
        /// one row per day per category, with values taken from a row of each group.
        /// </summary>
        public void LoadProductSale_Header_Excel(string D1, string D2)
        {
            if (cmbBranches.Visible == true)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            }
            else
            {
                cd_BranchAlias = Session["Branch_HQ"].ToString();
            }
            // Same one-second pause as the loaders, done before the export query.
            System.Threading.Thread.Sleep(1000);
            // DATE_FORMAT writes the business date as yyyy-MM-dd text, so the spreadsheet does not
            // reinterpret it.
            string QryLoadProductSale_Header = @" SELECT  ID,DATE_FORMAT(BusinessDate, '%Y-%m-%d') AS BusinessDate, CategoryNumber, '' as PriceType,'' as space1,'' as space2 ,CategoryName, Qty, GrossAmt, FOCAMT, ManualDisc, TotalDisc,   ActualPSDiscAmount, TotalMemberDisc, DiscAmt, DiscQty, SalesAmt, TaxAmount1, GST, TaxAmount3, TaxAmount4,  TaxAmount5, TaxAmount6, TaxableAmount, TaxFlag, PL, LastUpdate  FROM  {0}.ProductSaleSummary_light where date(businessdate) between @D1 and @D2  group by businessdate,categorynumber  order by CategoryName ;";



            string Query1 = string.Format(QryLoadProductSale_Header, cd_BranchAlias);

            MySqlParameter[] _arrPara = {
           new MySqlParameter("@D1", D1),
           new MySqlParameter("@D2", D2)
            };

            DT = ObjMain.NewGetData_DT(Query1, _arrPara);

            GridView myGridView = new GridView();
            myGridView.DataSource = DT;
            myGridView.DataBind();
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.Buffer = true;
            // The HTML is sent as an attachment with an Excel content type and an .xls file name,
            // which spreadsheet programs open as a table.
            HttpContext.Current.Response.AddHeader("content-disposition", "attachment;filename=ProductSalesExport.xls");
            HttpContext.Current.Response.Charset = "";
            HttpContext.Current.Response.ContentType = "application/vnd.ms-excel";
            using (StringWriter sw = new StringWriter())
            {
                using (HtmlTextWriter htw = new HtmlTextWriter(sw))
                {
                    myGridView.RenderControl(htw);
                    // The mso-number-format:\@ rule makes each cell text, so values such as
                    // category numbers keep leading zeros when the file is opened.
                    string style = @"<style> td { mso-number-format:\@; } </style>";
                    HttpContext.Current.Response.Write(style);
                    HttpContext.Current.Response.Output.Write(sw.ToString());
                    HttpContext.Current.Response.Flush();
                    // Response.End throws ThreadAbortException after the flush, so no page markup
                    // follows the exported table.
                    HttpContext.Current.Response.End();
                }
            }
        }

        /// <summary>
        /// Exports item rows for all categories in the range, summed per barcode and ordered by
        /// item name and business date, using the same HTML-as-.xls streaming as the header export.
        /// </summary>
        public void LoadProductSale_Detail_Excel(string D1, string D2)
        {
            if (cmbBranches.Visible == true)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            }
            else
            {
                cd_BranchAlias = Session["Branch_HQ"].ToString();
            }

            string QryLoadProductSale_Detail = @" select ID,BusinessDate,CategoryNumber,CategoryName,Barcode,InventoryName,InventoryDesc,Price,sum(Qty) as Qty,sum(GrossAmt) as GrossAmt,sum(DiscAmt) as DiscAmt,sum(SalesAmt) as SalesAmt,sum(GST) as GST,sum(TaxableAmount) as TaxableAmount,sum(PL) as PL,LastUpdate from {0}.ProductSaleSummary_detail_light  where date(businessdate) between @D1 and @D2    group by barcode order by InventoryName,businessdate ; ";

            // The database is chosen the same way as in the header export: the resolved drop-down
            // branch, or Session["Branch_HQ"] when the list is hidden.
            string Query1 = string.Format(QryLoadProductSale_Detail, cd_BranchAlias);

            MySqlParameter[] _arrPara = {
           new MySqlParameter("@D1", D1),
           new MySqlParameter("@D2", D2)
            };

            DT = ObjMain.NewGetData_DT(Query1, _arrPara);

            GridView myGridView = new GridView();
            myGridView.DataSource = DT;
            myGridView.DataBind();
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.Buffer = true;
            HttpContext.Current.Response.AddHeader("content-disposition", "attachment;filename=ProductSalesDetailExport.xls");
            HttpContext.Current.Response.Charset = "";
            HttpContext.Current.Response.ContentType = "application/vnd.ms-excel";
            using (StringWriter sw = new StringWriter())
            {
                using (HtmlTextWriter htw = new HtmlTextWriter(sw))
                {
                    myGridView.RenderControl(htw);
                    string style = @"<style> td { mso-number-format:\@; } </style>";
                    HttpContext.Current.Response.Write(style);
                    HttpContext.Current.Response.Output.Write(sw.ToString());
                    HttpContext.Current.Response.Flush();
                    HttpContext.Current.Response.End();
                }
            }
        }

        #endregion Functions

        /// <summary>
        /// Passes the raw text-box dates; the export reads the branch itself, so the Select-by mode
        /// and search text do not affect it.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            LoadProductSale_Header_Excel(txtStartDt.Text, txtEndDt.Text);
        }
        /// <summary>
        /// Detail export over the same text-box date range; like the header export, it ignores the
        /// search text.
        /// </summary>
        protected void btnExcel2_Click(object sender, EventArgs e)
        {
            LoadProductSale_Detail_Excel(txtStartDt.Text, txtEndDt.Text);
        }
        protected void btnExcel3_Click(object sender, EventArgs e)
        {
        }

        protected void btnApplySearch_Click(object sender, EventArgs e)
        {

        }
    }
}
