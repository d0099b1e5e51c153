/*
 * Builds a sales-by-item report. The user picks a branch (or is fixed to one), a date range and a
 * selection mode, then sees per-category or per-group totals with per-barcode child grids, and can
 * download several spreadsheet exports. Page_Load sorts users into four cases from session flags.
 * ActiveCall and cmbBranches_SelectedIndexChanged resolve the branch, page rights and the ITEMSALE
 * license, and redirect to DeniedPage.aspx when a flag is 'N'. Branch schema names are spliced
 * into the SQL with string.Format, while dates and search values go in as parameters. BindGridview
 * rebuilds P_AssemblyInventoryUnitCost, which LoadChild and the exports read.
 */
using CLS_BL;
using CLS_DL;
using CLS_PL;
using Microsoft.Security.Application;
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace MILALIX
{
    public partial class ItemSale : System.Web.UI.Page
    {
        #region----Class_Variable_Declaration

        /// <summary>
        /// ObjSel supplies the company id, HQ, branch full name and first-branch lookups that the
        /// single-branch path and the active-branch fallback depend on.
        /// </summary>
        private BL_SELECT ObjSel = new BL_SELECT();
        private BLCompany ObjBL = new BLCompany();  //  this is for company
        private PLCOMMON ObjPL = new PLCOMMON();
        /// <summary>
        /// ObjUserBL does the per-user lookups: branch lists for the dropdown, page rights by page
        /// id (and by branch), license rows, and conversion between a branch's display name and its
        /// schema alias through GetBranchRealValue and GetBranchCurr_BranchVal.
        /// </summary>
        private BL_USER ObjUserBL = new BL_USER();
        private PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        private int K = 0, L = 0;
        /// <summary>
        /// S, iDropTbl, iCreateTbl and iInsertTbl receive the return values of ExecuteNonQuery, in
        /// UPDATEBRANCH and in the scratch-table rebuild inside BindGridview.
        /// </summary>
        private int S = 0, iDropTbl = 0, iCreateTbl = 0, iInsertTbl = 0;

        /// <summary>
        /// Both connection strings are read when the page object is constructed, which happens on
        /// every request. A missing "ConMysql" or "ConRDS" entry makes the indexer return null, and
        /// the page then fails before Page_Load runs.
        /// </summary>
        private string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        private string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Both timestamps are fixed when the page object is built, so they reflect the server
        /// clock at the start of the request. Curr_DateOnly uses the yyyy-MM-dd form that is placed
        /// in the date boxes and passed on to the MySQL date comparisons.
        /// </summary>
        private string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        private string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;

        DataSet ds = new DataSet();
        /// <summary>
        /// ObjMain runs the report queries, the scalar lookups and the UPDATEBRANCH write.
        /// ObjCloudMain (below) runs only the drop, create and insert that rebuild the scratch
        /// table in BindGridview.
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();
        private DataTable DT = new DataTable();
        private DataTable Dt2 = new DataTable();
        private DataTable DTExcel = new DataTable();
        private DataTable DtLicense = new DataTable();
        private DataTable DtSuperAdmin = new DataTable();
        private DataTable DtMultiBranch = new DataTable();
        private DataTable DtNormalUser = new DataTable();
        private DataTable DTProductSale = new DataTable();

        private MySql.Data.MySqlClient.MySqlCommand Cmdv = new MySql.Data.MySqlClient.MySqlCommand();
        private MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();

        /// <summary>
        /// cd_BranchAlias is the value substituted for {0} in most queries. It is set from
        /// Branch_HQ, from GetBranchRealValue, or in some paths from the dropdown's display text.
        /// Datapath and PortalTypeId are copied from session only on the single-branch path.
        /// </summary>
        string UserId = string.Empty, UserName = string.Empty, PortalTypeId = string.Empty, cd_Id = string.Empty, Datapath = string.Empty, cd_BranchAlias = string.Empty;
        private string IsMultiBranch = string.Empty, IsSuperAdmin = string.Empty, ActiveCallvalue = string.Empty;
        /// <summary>
        /// PID identifies this page to every rights lookup. The four access strings mirror the
        /// first rights row and are also stored in session, where the license gates and button
        /// toggles read them.
        /// </summary>
        private string PID = string.Empty, Page_Acess = string.Empty, Read_Acess = string.Empty, Write_Acess = string.Empty, Isdowld_Acess = string.Empty, Rcd_id = string.Empty, RPortalid = string.Empty, Useridvalue = string.Empty, QueryCurr_Select = string.Empty;
        /// <summary>
        /// L_ItemSales receives the ITEMSALE column of the license row and is copied to session.
        /// The value 'N' there sends the user to DeniedPage.aspx.
        /// </summary>
        private string L_MaxUserCnt = string.Empty, L_RetailDashboard = string.Empty, L_SummarySales = string.Empty, L_ItemSales = string.Empty, L_TaxAnalysis = string.Empty, L_TopSale = string.Empty, L_MothlySales = string.Empty, L_HourlySales = string.Empty, L_GroupSale = string.Empty;

        /// <summary>
        /// sWhereCondition is an extra SQL fragment shared by BindGridview and LoadChild. A new
        /// page object serves each request, so it starts empty every time, and LoadChild sees
        /// BindGridview's filter only when both run in the same request.
        /// </summary>
        private string Branchidval = string.Empty, BranchFullName = string.Empty, Curr_BranchFullName = string.Empty, Cmb_BranchName = string.Empty, BranchName = string.Empty, HQ = string.Empty, Cm_id = string.Empty, ISHQ = string.Empty, sWhereCondition = string.Empty;

        decimal totqty = 0;
        decimal DisscntQty = 0, GTOTAMT = 0, GDISCAMT = 0;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // PID is passed to each page-rights lookup in this class as the id of this page.
            PID = "3";
            // The range defaults to today only on the first load. On postbacks the boxes keep the
            // posted values the user entered.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect with one argument ends the request, so the session reads below
            // never run without a logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The branches are tested in order: super admin with multi-branch, super admin alone,
            // multi-branch alone, then users with a portal type or without admin rights who are
            // not multi-branch. Convert.ToBoolean treats a null flag as false and throws on text
            // other than True or False. Session["PortalTypeId"] must exist because ToString is
            // called on it directly. A multi-branch user with a non-empty PortalTypeId matches
            // none of the branches and gets no setup here.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    // The dropdown is filled before ActiveCall, because ActiveCall selects the
                    // active branch by its text with FindByText.
                    LoadBranchName4SuperAdmin();
                    // ActiveValue holds the branch that UPDATEBRANCH last stored for this user.
                    string Str3 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Str3);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                // HtmlEncode leaves digits and hyphens as they are, so a yyyy-MM-dd date passes
                // through unchanged before it is bound as a query parameter.
                string SD = Encoder.HtmlEncode(txtStartDt.Text);
                string ED = Encoder.HtmlEncode(txtEndDt.Text);

                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // On this path the category grid reloads on every request, postbacks included,
                // whenever an item past the placeholder is selected. The selected item's text is
                // passed as the schema name.
                if (cmbBranches.SelectedIndex > 0)
                {
                    cd_BranchAlias = cmbBranches.SelectedItem.Text;
                    LoadProductSaleGrid(cd_BranchAlias, SD, ED);
                }
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    // LoadBranchName fills the list and ActiveCall restores and checks the stored
                    // branch. Both run only on the first load.
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Single-branch users get no dropdown. Every later handler tests
                // cmbBranches.Visible to choose between Branch_HQ and the dropdown selection.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // The label's full name is found by chaining the company id (from Cd_Id), its HQ,
                // and the Branch_HQ session value.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                // The label text is emitted as HTML, hence the &nbsp; entities around the dash.
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp;" + " ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // Here rights are looked up by user and page only, without a branch id, unlike
                // GetPageRightsDetailsPIDNew elsewhere. When no row comes back, the session keeps
                // whatever rights it already held.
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

                #region---------Check pageLicense on Page Load

                // Both session values must already exist, since ToString is called on them. Either
                // one being 'N' denies the page, and the redirect ends the request.
                if (Session["L_ItemSales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Response.Write during Page_Load puts the alert script ahead of the
                        // rendered page. The buttons are shown or enabled only on the first load,
                        // and only when downloads are allowed.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGetReports.Visible = true;
                            btnExcel.Enabled = true;
                        }
                    }
                }

                #endregion-----------
            }

        }

        /// <summary>
        /// Resolves the active branch for multi-branch users and applies its rights and license. It
        /// reads the stored ActiveValue and falls back to GetFirstBranch7 when that is empty. It
        /// replaces the value again when the schema's branches table names it with branchID 1,
        /// saving the replacement through UPDATEBRANCH. It then selects the branch in the dropdown
        /// and fetches rights by branch id and the license through company and invoice details. The
        /// dropdown must already be loaded.
        /// </summary>
        public void ActiveCall()
        {
            string Str3 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Str3);
            // An empty ActiveValue means no branch has been stored yet, so the first branch
            // allowed for this user is used.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            }
            // ActiveCallvalue serves both as the schema and as the branch name. If that schema's
            // branches table has a row with the same name and branchID 1, the value is replaced
            // below by GetFirstBranch7's result.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");

            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                // UPDATEBRANCH stores the replacement as the user's active branch, so the next
                // first load starts from it.
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;
            // The alias is converted to a display name, and Cmb_BranchName is derived back from
            // that display name.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when no item has that text. The full name must therefore
            // match an item bound by LoadBranchName or LoadBranchName4SuperAdmin, or setting
            // Selected throws.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            // Rights are fetched for the branch id matching the active branch. When that id is
            // empty, the session value Fistbranch is used as the branch id instead.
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
            // The license chain runs from the selected item's Branchid and the active alias to a
            // company-details id, then to its portal type in invoicedetails, and then to the
            // license row. If GetLicenseDetails returns no row, Session["L_ItemSales"] keeps its
            // earlier value.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_ItemSales = DtLicense.Rows[0]["ITEMSALE"].ToString();
                Session["L_ItemSales"] = L_ItemSales;

            }

            #region---------Check pageLicense on ActiveCall

            // This is the same gate as on the single-branch path: a session flag that is missing
            // throws, and 'N' redirects.
            if (Session["L_ItemSales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                btnExcel.Enabled = true;
                // cd_BranchAlias now holds the dropdown's display text. The handlers that query
                // convert it back with GetBranchRealValue first.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // Write access 'N' disables both the report button and the search button. Download
                // access 'N' disables all four export buttons.
                if (Session["Write_Acess"].ToString() == "N")
                {
                    btnGetReports.Enabled = false;
                    btnApplySearch.Enabled = false;
                }
                if (Session["Isdowld_Acess"].ToString() == "N")
                {
                    btnExcel.Enabled = false;
                    btnExcel2.Enabled = false;
                    btnExcel3.Enabled = false;
                    btnMonthlycondiment.Enabled = false;
                }
            }

            #endregion-----------

        }
        /// <summary>
        /// Single-branch users always query Branch_HQ, and only the AInventory mode binds here.
        /// Users with the dropdown get the alias of the selected full name, and every mode binds.
        /// </summary>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            string SD = Encoder.HtmlEncode(txtStartDt.Text);
            string ED = Encoder.HtmlEncode(txtEndDt.Text);
            if (!cmbBranches.Visible)
            {
                btnGetReports.Visible = true;
                if (cmbSelectby.Text == "AInventory")
                {
                    BindGridview(Session["Branch_HQ"].ToString(), SD, ED);
                }
            }
            else if (cmbBranches.Visible)
            {
                // GetBranchRealValue maps the chosen display name back to the schema name, which
                // becomes {0} in BindGridview's SQL.
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                BindGridview(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text);
            }
        }

        /// <summary>
        /// Editing the ID box clears the name box and vice versa. A typed search therefore normally
        /// fills one box and takes a single-field branch of btnApplySearch.
        /// </summary>
        protected void txtID_OnTextChange(object sender, EventArgs e)
        {
            txtName.Text = "";
        }
        protected void txtName_OnTextChange(object sender, EventArgs e)
        {
            txtID.Text = "";
        }
        /// <summary>
        /// Fills the lookup grid grv with candidate keys for the chosen mode. Every query projects
        /// Row1, Row2 and Row3, so one grid layout serves all modes. When both boxes are empty,
        /// everything is listed. When one box is filled, only that field is matched; when both are
        /// filled, both must match. Matching is a substring test, so "12" finds 12, 112 and 120.
        /// </summary>
        protected void btnApplySearch_Click(object sender, EventArgs e)
        {
            Curr_BranchFullName = cmbBranches.SelectedItem.Text;
            // Category, inventory and group lookups read the selected branch's schema, while
            // customer lookups below read Branch_HQ.
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            if (cmbSelectby.Text == "AInventory")
            {

                // AInventory needs no key, so the lookup grid is emptied.
                grv.DataSource = null;
                grv.DataBind();

            }
            if (cmbSelectby.Text == "Category")
            {
                if (txtID.Text == "" && txtName.Text == "")
                {
                    DataTable DT_Group = new DataTable();
                    // Only this unfiltered list leaves out category number 1. The filtered queries
                    // below include it when it matches.
                    string Strg = "Select CategoryNumber as Row1,CategoryName as Row2,Description as Row3 from {0}.inventorycategories where categorynumber <> 1; ";
                    string CmdStrv = string.Format(Strg, cd_BranchAlias);
                    DT_Group = ObjMain.GetData_DT(CmdStrv);
                    grv.DataSource = DT_Group;
                    grv.DataBind();
                }
                else if (txtName.Text == "")
                {
                    DataTable DT_Group = new DataTable();
                    // The search text is bound as @SearchVal and wrapped in % wildcards by CONCAT
                    // inside the SQL. LIKE metacharacters typed by the user, % and _, still act as
                    // wildcards.
                    string Strg = "Select CategoryNumber as Row1,CategoryName as Row2,Description as Row3 from {0}.inventorycategories  where CategoryNumber like  CONCAT('%',@SearchVal,'%') ";
                    string CmdStrv = string.Format(Strg, cd_BranchAlias);
                    MySql.Data.MySqlClient.MySqlParameter[] Spv = new MySql.Data.MySqlClient.MySqlParameter[1];
                    Spv[0] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtID.Text.Trim());

                    DT_Group = ObjMain.NewGetData_DT(CmdStrv, Spv);
                    grv.DataSource = DT_Group;
                    grv.DataBind();
                }
                else if (txtID.Text == "")
                {
                    DataTable DT_Group = new DataTable();
                    string Strg = "Select CategoryNumber as Row1,CategoryName as Row2,Description as Row3 from {0}.inventorycategories  where CategoryName like  CONCAT('%',@SearchVal,'%')";
                    string CmdStrv = string.Format(Strg, cd_BranchAlias);
                    MySql.Data.MySqlClient.MySqlParameter[] Spv = new MySql.Data.MySqlClient.MySqlParameter[1];
                    Spv[0] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtName.Text.Trim());
                    DT_Group = ObjMain.NewGetData_DT(CmdStrv, Spv);
                    grv.DataSource = DT_Group;
                    grv.DataBind();
                }
                else
                {
                    DataTable DT_Group = new DataTable();
                    // With both boxes filled, each text must occur in its own column: the ID box
                    // is matched against CategoryNumber and the name box against CategoryName.
                    string Strg = "Select CategoryNumber as Row1,CategoryName as Row2,Description as Row3 from {0}.inventorycategories  where CategoryName like  CONCAT('%',@CategoryName,'%') and CategoryNumber like CONCAT('%',@CategoryNumber,'%') ";
                    string CmdStrv = string.Format(Strg, cd_BranchAlias);
                    MySql.Data.MySqlClient.MySqlParameter[] Spv = new MySql.Data.MySqlClient.MySqlParameter[2];
                    Spv[0] = new MySql.Data.MySqlClient.MySqlParameter("@CategoryName", txtName.Text.Trim());
                    Spv[1] = new MySql.Data.MySqlClient.MySqlParameter("@CategoryNumber", txtID.Text.Trim());
                    DT_Group = ObjMain.NewGetData_DT(CmdStrv, Spv);
                    grv.DataSource = DT_Group;
                    grv.DataBind();
                }
            }
            if (cmbSelectby.Text == "SInventory")
            {
                if (txtID.Text == "" && txtName.Text == "")
                {
                    DataTable DT_Supp = new DataTable();
                    // As with categories, only the unfiltered list excludes InventoryID 1.
                    // Inventory keys are barcodes, which BindGridview later compares with
                    // B.Barcode by equality.
                    string Str = "Select Barcode as Row1,InventoryName as Row2,Description as Row3 from {0}.inventory where InventoryID<> 1";
                    string CmdStr = string.Format(Str, cd_BranchAlias);
                    DT_Supp = ObjMain.GetData_DT(CmdStr);
                    grv.DataSource = DT_Supp;
                    grv.DataBind();
                }
                else if (txtName.Text == "")
                {
                    DataTable DT_Supp = new DataTable();
                    string Str = "Select Barcode as Row1,InventoryName as Row2,Description as Row3 from {0}.inventory where Barcode like CONCAT('%',@SearchVal,'%') ";
                    string CmdStr = string.Format(Str, cd_BranchAlias);
                    MySql.Data.MySqlClient.MySqlParameter[] Sp = new MySql.Data.MySqlClient.MySqlParameter[1];
                    // The box text is bound here without Trim, so leading or trailing spaces
                    // become part of the searched substring. The combined branch below trims both
                    // values.
                    Sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtID.Text);
                    DT_Supp = ObjMain.NewGetData_DT(CmdStr, Sp);
                    grv.DataSource = DT_Supp;
                    grv.DataBind();
                }
                else if (txtID.Text == "")
                {
                    DataTable DT_Supp = new DataTable();
                    string Str = "Select Barcode as Row1,InventoryName as Row2,Description as Row3 from {0}.inventory where InventoryName like CONCAT('%',@SearchVal,'%') ";
                    string CmdStr = string.Format(Str, cd_BranchAlias);
                    MySql.Data.MySqlClient.MySqlParameter[] Sp = new MySql.Data.MySqlClient.MySqlParameter[1];
                    Sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtName.Text);
                    DT_Supp = ObjMain.NewGetData_DT(CmdStr, Sp);
                    grv.DataSource = DT_Supp;
                    grv.DataBind();
                }
                else
                {
                    DataTable DT_Supp = new DataTable();
                    string Str = "Select Barcode as Row1,InventoryName as Row2,Description as Row3 from {0}.inventory where InventoryName like CONCAT('%',@InventoryName,'%')  and barcode like CONCAT('%',@barcode,'%') ";
                    string CmdStr = string.Format(Str, cd_BranchAlias);
                    MySql.Data.MySqlClient.MySqlParameter[] Sp = new MySql.Data.MySqlClient.MySqlParameter[2];
                    Sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@InventoryName", txtName.Text.Trim());
                    Sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@barcode", txtID.Text.Trim());
                    DT_Supp = ObjMain.NewGetData_DT(CmdStr, Sp);
                    grv.DataSource = DT_Supp;
                    grv.DataBind();
                }
            }
            if (cmbSelectby.Text == "Customer")
            {
                if (txtID.Text == "" && txtName.Text == "")
                {
                    DataTable DT_SalesPerson = new DataTable();
                    string Str = "Select CustomerNumber as Row1,CustomerName as Row2,Address as Row3 from {0}.customers;";
                    // Customers come from the Branch_HQ schema for every user, the same schema
                    // that the report queries join Customers from as {1}.
                    string CmdStr = string.Format(Str, Session["Branch_HQ"].ToString().Trim());
                    DT_SalesPerson = ObjMain.GetData_DT(CmdStr);
                    grv.DataSource = DT_SalesPerson;
                    grv.DataBind();
                }
                else if (txtName.Text == "")
                {
                    DataTable DT_SalesPerson = new DataTable();
                    string Str = "Select CustomerNumber as Row1,CustomerName as Row2,Address as Row3 from {0}.customers  where Customernumber like CONCAT('%',@Customernumber,'%')  ";
                    string CmdStr = string.Format(Str, Session["Branch_HQ"].ToString().Trim());
                    MySql.Data.MySqlClient.MySqlParameter[] Sp = new MySql.Data.MySqlClient.MySqlParameter[1];
                    Sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@Customernumber", txtID.Text.Trim());
                    DT_SalesPerson = ObjMain.NewGetData_DT(CmdStr, Sp);
                    grv.DataSource = DT_SalesPerson;
                    grv.DataBind();
                }
                else if (txtID.Text == "")
                {
                    DataTable DT_SalesPerson = new DataTable();
                    string Str = "Select CustomerNumber as Row1,CustomerName as Row2,Address as Row3 from {0}.customers where CustomerName like CONCAT('%',@CustomerName,'%') ";
                    string CmdStr = string.Format(Str, Session["Branch_HQ"].ToString().Trim());
                    MySql.Data.MySqlClient.MySqlParameter[] Sp = new MySql.Data.MySqlClient.MySqlParameter[1];
                    Sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@CustomerName", txtName.Text.Trim());
                    DT_SalesPerson = ObjMain.NewGetData_DT(CmdStr, Sp);
                    grv.DataSource = DT_SalesPerson;
                    grv.DataBind();
                }
                else
                {
                    DataTable DT_SalesPerson = new DataTable();
                    string Str = " Select CustomerNumber as Row1,CustomerName as Row2,Address as Row3 from {0}.customers where Customernumber like CONCAT('%',@Customernumber,'%') and customername like CONCAT('%',@CustomerName,'%') ";
                    string CmdStr = string.Format(Str, Session["Branch_HQ"].ToString().Trim());
                    MySql.Data.MySqlClient.MySqlParameter[] Sp = new MySql.Data.MySqlClient.MySqlParameter[2];
                    Sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@Customernumber", txtID.Text.Trim());
                    Sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@CustomerName", txtName.Text.Trim());
                    DT_SalesPerson = ObjMain.NewGetData_DT(CmdStr, Sp);
                    grv.DataSource = DT_SalesPerson;
                    grv.DataBind();
                }
            }
            // The mode text, Group1 to Group5, names the table directly, so a mode value must
            // match a table in the branch schema. Only the ID box filters, and it is compared with
            // Groupname. The parameter is supplied even when the WHERE clause is left out.
            if (cmbSelectby.Text == "Group1" || cmbSelectby.Text == "Group2" || cmbSelectby.Text == "Group3" || cmbSelectby.Text == "Group4" || cmbSelectby.Text == "Group5")
            {
                DataTable DT_Group = new DataTable();
                string SpStr = string.Empty;
                if (txtID.Text != "")
                {
                    SpStr = " where  Groupname like CONCAT('%',@Groupname,'%') ";
                }
                string Str = "Select GroupID as Row1,GroupName as Row2,Description as Row3 from {0}." + cmbSelectby.Text + " " + SpStr + " ";
                string CmdStrv = string.Format(Str, cd_BranchAlias);
                MySql.Data.MySqlClient.MySqlParameter[] Spv = new MySql.Data.MySqlClient.MySqlParameter[1];
                Spv[0] = new MySql.Data.MySqlClient.MySqlParameter("@Groupname", txtID.Text.Trim());
                DT_Group = ObjMain.NewGetData_DT(CmdStrv, Spv);
                grv.DataSource = DT_Group;
                grv.DataBind();
            }
            // A previous report with more than one row is cleared. A one-row report stays on
            // screen.
            if (gvProductsale.Rows.Count > 1)
            {
                gvProductsale.DataSource = null;
                gvProductsale.DataBind();
            }
            lblSearchResult.Text = "Search Result";
            // Attributes.Add with an existing key replaces the value, so the heading style is set
            // rather than appended.
            idSearch.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

        }
        /// <summary>
        /// The loaders bind Branchid as the value and a name column as the text, then insert the
        /// placeholder "Select Branch" at index 0. cmbBranches_SelectedIndexChanged treats index 0
        /// as a reset. When the lookup returns no rows, the list is left unchanged and no
        /// placeholder is added.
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
        /// Super admins get their list from GetBranchOnSuperAdmin8, keyed by the same three session
        /// values as LoadBranchName.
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
        /// This variant lists branches by Branch_HQ alone and shows the BranchName column rather
        /// than branchfullname.
        /// </summary>
        public void LoadBranchNamewithPortalTypeid()
        {
            DtMultiBranch = ObjUserBL.GetBranchOnLoginPortalid(Session["Branch_HQ"].ToString());
            if (DtMultiBranch.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtMultiBranch;
                cmbBranches.DataTextField = "BranchName";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }
        /// <summary>
        /// Binds the top-level grid with the categories that had sales between the two dates, one
        /// row per category through DISTINCT, ordered by name. gvProductsale_RowDataBound then
        /// fills each row's child grid. BETWEEN includes both end dates.
        /// </summary>
        public void LoadProductSaleGrid(string Branch_Nam, string D1, string D2)
        {
            // Rows are kept only when the transaction status is 2, 3 or 4 and the item status is
            // not 1, the same filters the report queries in BindGridview use.
            string Str = "Select   distinct  b.categorynumber  as CategoryNo, (categoryname) as CategoryName,b.categorynumber as Categoryno    from {0}.inventorycategories a  join {0}.transdetail b on a.categorynumber = b.categorynumber join {0}.trans c on c.transid=b.transid where businessdate between @D1  and  @D2    and transstatus In(2,3,4) and itemstatus<>1 order by CategoryName;";

            string CmdStr = string.Format(Str, Branch_Nam);
            MySql.Data.MySqlClient.MySqlParameter[] Sp = new MySql.Data.MySqlClient.MySqlParameter[2];
            Sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@D1", D1);
            Sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@D2", D2);

            DTProductSale = ObjMain.NewGetData_DT(CmdStr, Sp);
            gvProductsale.DataSource = DTProductSale;
            gvProductsale.DataBind();
        }

        /// <summary>
        /// Switching branch re-runs the rights and license checks for the new selection, stores it
        /// as the user's active branch, and rebuilds the report. Choosing the placeholder reloads
        /// the page, and the redirect ends the request, so nothing below runs.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("ItemSale.aspx");
            }
            else
            {
                // The selected item's value is the Branchid bound by the loaders, so rights are
                // looked up per branch. An empty result keeps the previous session rights.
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
                // When this lookup finds a name, the first allowed branch is stored as active and
                // no new license is fetched. DtLicense then stays the empty table created with the
                // page, and the session license flag is kept.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    // Otherwise the license is resolved for the selected branch: display name to
                    // alias, then company-details id, portal type, and the license row.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                if (DtLicense.Rows.Count > 0)
                {
                    L_ItemSales = DtLicense.Rows[0]["ITEMSALE"].ToString();
                    Session["L_ItemSales"] = L_ItemSales;

                }
                #region---------Check pageLicense on cmbBranches_SelectedIndexChanged

                if (Session["L_ItemSales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    // Write access 'N' disables report and search. Otherwise cd_BranchAlias takes
                    // the alias resolved above, and it is set again from the dropdown a few lines
                    // later.
                    if (Session["Write_Acess"].ToString() == "N")
                    {
                        btnGetReports.Enabled = false;
                        btnApplySearch.Enabled = false;
                    }
                    else
                    {
                        btnExcel.Enabled = true;
                        cd_BranchAlias = Cmb_BranchName;
                    }
                    // Download access 'N' disables every export button, whatever the write access.
                    if (Session["Isdowld_Acess"].ToString() == "N")
                    {
                        btnExcel.Enabled = false;
                        btnExcel2.Enabled = false;
                        btnExcel3.Enabled = false;
                        btnMonthlycondiment.Enabled = false;
                    }
                }


                #endregion-----------
            }

            // This tail runs for every non-placeholder choice. It resolves the alias again, saves
            // it through UPDATEBRANCH so that ActiveCall restores it on a later first load, and
            // binds the report with the current date boxes.
            Curr_BranchFullName = cmbBranches.SelectedItem.Text;
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            UPDATEBRANCH(cd_BranchAlias);
            lblMsgTotalSelection.Text = " Search Result - from " + txtStartDt.Text + "&nbsp;&nbsp; to &nbsp;&nbsp;" + txtEndDt.Text;
            idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
            BindGridview(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text);
        }
        public void UPDATEBRANCH(string ActiveCallvalue)  // Updates the active branch in portaldb.usermaster
        {
            // The as-string test treats a missing key, an empty string and a non-string session
            // value alike, and sends the user to Login.aspx.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                // The parameter shadows the ActiveCallvalue field, so only the value passed in is
                // written and the field is left as it was. The branch value is placed between
                // quotes, while the user id is appended unquoted.
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        /// <summary>
        /// Builds the main report. It picks a filter fragment from the mode, rebuilds the
        /// assembly-cost scratch table in the branch schema, and then runs one of two aggregations.
        /// AInventory, Category, SInventory and Customer are aggregated by category; Group1 to
        /// Group5 are aggregated by the chosen group column. Totals are summed in C# and written to
        /// the footer before DataBind. BranchName fills {0}, and Branch_HQ fills {1} for the
        /// Customers join.
        /// </summary>
        protected void BindGridview(string BranchName, string D1, string D2)
        {
            // The thread sleeps for one second on every call, so each report bind, paging step and
            // branch change takes at least that long.
            System.Threading.Thread.Sleep(1000);
            string Str = string.Empty;
            // The filters are exact matches on txtID, or on txtName for groups, so the boxes must
            // hold exact keys such as those CheckBox_Changed copies from the lookup grid.
            // AInventory adds no filter, and a group mode adds one only when txtName is filled.
            if (cmbSelectby.Text == "Category")
            {
                sWhereCondition = " and B.categorynumber = @SearchVal ";
            }
            else if (cmbSelectby.Text == "SInventory")
            {
                sWhereCondition = " and B.Barcode = @SearchVal ";
            }
            else if (cmbSelectby.Text == "Customer")
            {
                sWhereCondition = "and A.CustomerNumber = @SearchVal ";
            }
            else if (cmbSelectby.Text != "AInventory" && txtName.Text.Trim() != "")
            {
                // The mode text becomes a TransDetail column name here (B.Group1 and so on) and is
                // compared with the name box through @SearchVa2.
                sWhereCondition = "And B." + cmbSelectby.Text.Trim() + " = @SearchVa2";
            }

            #region Assembly data process
            // The scratch table is dropped and recreated on every bind. LoadChild and the exports
            // join it, so they see the costs as of the last report bind for that schema.
            Str = "DROP Table IF EXISTS {0}.`P_AssemblyInventoryUnitCost`";
            string CmdStr = string.Format(Str, BranchName);
            iDropTbl = ObjCloudMain.ExecuteNonQuery(CmdStr);
            // InventoryID is the primary key, and the insert's GROUP BY InventoryID yields one row
            // per item to fit it. Barcode is limited to 18 characters.
            Str = "Create Table  {0}.`P_AssemblyInventoryUnitCost`(`InventoryID` INTEGER NOT NULL,`UnitCost` DOUBLE DEFAULT 0.00,`Barcode` varchar(18) NOT NULL,`CategoryID` INTEGER NOT NULL, PRIMARY KEY (`InventoryID`)) ENGINE=InnoDB;";
            CmdStr = string.Format(Str, BranchName);
            iCreateTbl = ObjCloudMain.ExecuteNonQuery(CmdStr);
            // Each item whose Class is 3 gets the sum of component cost times component quantity,
            // and a null sum is stored as 0. For example, 2 of a part costing 1.50 plus 1 of a
            // part costing 3.00 gives 6.00. An item with no component rows, or with no cost rows,
            // gets 0.
            Str = "Insert Into {0}.P_AssemblyInventoryUnitCost (InventoryID,UnitCost,Barcode,CategoryID)  SELECT Inventory.InventoryID,  if(SUM(InventoryCostAverage.UnitCost * InventoryAssembly.Quantity)is null,0,SUM(InventoryCostAverage.UnitCost * InventoryAssembly.Quantity)) As UnitCost,Barcode,CategoryID FROM {0}.Inventory LEFT JOIN ({0}.InventoryAssembly LEFT JOIN {0}.InventoryCostAverage ON InventoryAssembly.AssemblyInventoryID = InventoryCostAverage.InventoryID) ON  Inventory.inventoryID = InventoryAssembly.inventoryID Where Inventory.Class = 3  Group by Inventory.InventoryID";
            CmdStr = string.Format(Str, BranchName);
            iInsertTbl = ObjCloudMain.ExecuteNonQuery(CmdStr);
            #endregion
            if (cmbSelectby.Text == "AInventory" || cmbSelectby.Text == "Category" || cmbSelectby.Text == "SInventory" || cmbSelectby.Text == "Customer")
            {
                // Per category, GrossAmt adds the six tax amounts, TaxableAmount and the four
                // discounts. SalesAmt is the same without the discounts, and PL is SalesAmt minus
                // UnitCost times Qty. For example, taxable 90, tax 10 and discounts 5 give
                // SalesAmt 100 and GrossAmt 105, and 4 units costing 15 give PL 40. The cost
                // columns are empty strings at this level.
                Str = "Select   b.categorynumber  as CategoryNo,D.CategoryNumber,'' as PriceType,'' as space1,'' as space2,D.CategoryName, sum(B.Qty) as Qty,   sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount +B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc) as GrossAmt,   if(B.Pricetype=2,(round(B.Actualprice,2)),'0.00')as FOCAMT,   sum(B.ManualDisc) as ManualDisc,  sum(B.TotalDisc) as TotalDisc,  sum(B.ActualPSDiscAmount) as ActualPSDiscAmount,   sum(B.MemberDisc) as TotalMemberDisc,    sum(B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc) as DiscAmt,    sum(if((B.TotalDisc+B.TotalMemberDisc+B.ManualDisc)<>0,B.Qty,if(B.ActualPSDiscAmount<>0,B.DiscQty,0))) as DiscQty,    sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount) as SalesAmt,    sum(B.TaxAmount1) as TaxAmount1,Round(sum(B.TaxAmount2),2) as GST,sum(B.TaxAmount3) as TaxAmount3,  sum(B.TaxAmount4) as TaxAmount4,  sum(B.TaxAmount5) as TaxAmount5,sum(B.TaxAmount6) as TaxAmount6, Round(sum(B.TaxableAmount),2) as TaxableAmount,B.TaxFlag,  '' as UCost ,  '' as UnitCost,   '' as UCostAvg ,    '' as TUCost ,   sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount)-Sum(B.UnitCost*B.Qty) as PL     From {0}.Trans A  Join {0}.TransDetail B on A.TransID=B.TransID  Left Join {0}.Inventorycategories D on B.CategoryNumber=D.Categorynumber   Left Join {1}.Customers F on F.CustomerNumber=A.CustomerNumber   Where B.ItemStatus<>1 And date(A.BusinessDate)  Between @D1 and  @D2  And A.TransStatus in(2,3,4) " + sWhereCondition + "  group by D.CategoryNumber  order by D.CategoryName ";

                DataTable dts = new DataTable();
                // {0} is the report branch, and {1} is Branch_HQ, which holds the Customers table
                // in every report query.
                string cmdStr = string.Format(Str, BranchName, Session["Branch_HQ"].ToString().Trim());
                // DiscQty counts a line's whole Qty when TotalDisc, TotalMemberDisc or ManualDisc
                // is non-zero. Otherwise it counts the line's DiscQty when only ActualPSDiscAmount
                // is non-zero, and 0 when there is no discount. A line of 3 with a manual discount
                // plus a line of 5 with only that discount and DiscQty 2 gives 5.
                MySql.Data.MySqlClient.MySqlParameter[] sp = new MySql.Data.MySqlClient.MySqlParameter[4];
                sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@D1", D1);
                sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@D2", D2);
                // Both search parameters are always supplied. Which one the SQL references depends
                // on sWhereCondition, and with AInventory it references neither.
                sp[2] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtID.Text.Trim());
                sp[3] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVa2", txtName.Text.Trim());
                dts = ObjMain.NewGetData_DT(cmdStr, sp);
                gvProductsale.DataSource = dts;

                double sqty = 0, gamt = 0, famt = 0, mandisc = 0, totdisc = 0, paydisc = 0, memdisc = 0, discamt = 0, discqty = 0, salamt = 0, GSTT = 0, taxamt = 0, Ucost = 0, TUcost = 0, Plamt = 0;
                foreach (DataRow dr in dts.Rows)
                {

                    sqty = sqty + Convert.ToDouble(dr["Qty"]);
                    famt = famt + (Convert.ToDouble(dr["FOCAMT"]));
                    gamt = (gamt) + (Convert.ToDouble(dr["GrossAmt"]));
                    mandisc = mandisc + (Convert.ToDouble(dr["ManualDisc"]));
                    totdisc = totdisc + (Convert.ToDouble(dr["TotalDisc"]));
                    paydisc = paydisc + (Convert.ToDouble(dr["ActualPSDiscAmount"]));
                    memdisc = memdisc + (Convert.ToDouble(dr["TotalMemberDisc"]));
                    discamt = discamt + (Convert.ToDouble(dr["DiscAmt"]));
                    discqty = discqty + (Convert.ToDouble(dr["DiscQty"]));
                    salamt = salamt + (Convert.ToDouble(dr["SalesAmt"]));
                    GSTT = GSTT + (Convert.ToDouble(dr["GST"]));
                    taxamt = taxamt + (Convert.ToDouble(dr["TaxableAmount"]));
                    if (dr["UCost"].ToString() == "")
                    {
                        Ucost = Ucost + 0;
                    }
                    else
                    {
                        Ucost = Ucost + Convert.ToDouble(dr["UCost"]);
                    }
                    if (dr["TUCost"].ToString() == "")
                    {
                        TUcost = TUcost + 0;
                    }
                    else
                    {
                        TUcost = TUcost + Convert.ToDouble(dr["TUCost"]);
                    }
                    if (dr["PL"].ToString() == "")
                    {
                        Plamt = Plamt + 0;
                    }
                    else
                    {
                        Plamt = Plamt + Convert.ToDouble(dr["PL"]);
                    }
                }

                // DataBind builds the footer from each column's FooterText, so the texts must be
                // set before the DataBind below. Indexes 5 to 17 must follow gvProductsale's
                // column order. Quantity is written unformatted and money as #,##0.00, so 1234.5
                // becomes 1,234.50.
                gvProductsale.Columns[5].FooterText = sqty.ToString();
                gvProductsale.Columns[5].FooterStyle.HorizontalAlign = HorizontalAlign.Center;
                gvProductsale.Columns[6].FooterText = gamt.ToString("#,##0.00");

                gvProductsale.Columns[7].FooterText = famt.ToString("#,##0.00");
                gvProductsale.Columns[8].FooterText = mandisc.ToString("#,##0.00");
                gvProductsale.Columns[9].FooterText = totdisc.ToString("#,##0.00");
                gvProductsale.Columns[10].FooterText = paydisc.ToString("#,##0.00");
                gvProductsale.Columns[11].FooterText = memdisc.ToString("#,##0.00");
                gvProductsale.Columns[12].FooterText = discamt.ToString("#,##0.00");
                gvProductsale.Columns[13].FooterText = discqty.ToString("#,##0.00");
                gvProductsale.Columns[14].FooterText = salamt.ToString("#,##0.00");
                gvProductsale.Columns[15].FooterText = GSTT.ToString("#,##0.00");
                gvProductsale.Columns[16].FooterText = taxamt.ToString("#,##0.00");
                gvProductsale.Columns[17].FooterText = Plamt.ToString("#,##0.00");

                gvProductsale.DataBind();

            }
            else
            {
                // This is a pre-check for group modes. It looks for any line in the range with a
                // non-empty value in the group column, counting only transaction status 2 and item
                // status 0. With no such line, the grid is emptied instead of aggregated.
                Str = "Select B.TransID from {0}.Trans A  join {0}.TransDetail B on A.TransID = B.TransID  where businessdate Between  @D1  and  @D2   and Transstatus = 2 and itemstatus = 0 and  " + cmbSelectby.Text + "<>'' ";

                DataTable dt = new DataTable();
                string cmdStr = string.Format(Str, BranchName);
                MySql.Data.MySqlClient.MySqlParameter[] sp = new MySql.Data.MySqlClient.MySqlParameter[2];
                sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@D1", D1);
                sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@D2", D2);
                dt = ObjMain.NewGetData_DT(cmdStr, sp);
                if (dt.Rows.Count > 0)
                {
                    // Rows are keyed by the group value from TransDetail, and all three category
                    // columns carry it, so the CategoryNo that RowDataBound passes to LoadChild is
                    // the group name. Empty values become 'No Group'. The amount formulas repeat
                    // those of the category summary.
                    Str = "Select   if(B." + cmbSelectby.Text + "<>'',B." + cmbSelectby.Text + ",'No Group')  as CategoryNo,if(B." + cmbSelectby.Text + "<>'',B." + cmbSelectby.Text + ",'No Group') as CategoryNumber,'' as PriceType,'' as space1,'' as space2,  if(B." + cmbSelectby.Text + "<>'',B." + cmbSelectby.Text + ",'No Group') as CategoryName, sum(B.Qty) as Qty,    sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount +B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc) as GrossAmt,    if(B.Pricetype=2,(round(B.Actualprice,2)),'0.00')as FOCAMT,    sum(B.ManualDisc) as ManualDisc,   sum(B.TotalDisc) as TotalDisc,   sum(B.ActualPSDiscAmount) as ActualPSDiscAmount,   sum(B.MemberDisc) as TotalMemberDisc,     sum(B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc) as DiscAmt,     sum(if((B.TotalDisc+B.TotalMemberDisc+B.ManualDisc)<>0,B.Qty,if(B.ActualPSDiscAmount<>0,B.DiscQty,0))) as DiscQty,     sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount) as SalesAmt,     sum(B.TaxAmount1) as TaxAmount1,Round(sum(B.TaxAmount2),2) as GST,sum(B.TaxAmount3) as TaxAmount3,   sum(B.TaxAmount4) as TaxAmount4,  sum(B.TaxAmount5) as TaxAmount5,sum(B.TaxAmount6) as TaxAmount6,  Round(sum(B.TaxableAmount),2) as TaxableAmount,B.TaxFlag,  '' as UCost ,  '' as UnitCost,  '' as UCostAvg ,  '' as TUCost ,    sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount)-Sum(B.UnitCost*B.Qty) as PL  From {0}.Trans A   Join {0}.TransDetail B on A.TransID=B.TransID   Left Join {0}.Inventorycategories D on B.CategoryNumber=D.Categorynumber  Left Join {1}.Customers F on F.CustomerNumber=A.CustomerNumber  Left Join {0}." + cmbSelectby.Text + " E on B." + cmbSelectby.Text + " = E.GroupName  Where B.ItemStatus<>1 And date(A.BusinessDate) Between  @D1 and  @D2 And A.TransStatus in(2,3,4) " + sWhereCondition + "  group by B." + cmbSelectby.Text + "  order by B." + cmbSelectby.Text + " ;";

                    DataTable dts = new DataTable();
                    DataTable dts2 = new DataTable();
                    string groupCmdStr = string.Format(Str, BranchName, Session["Branch_HQ"].ToString().Trim());
                    MySql.Data.MySqlClient.MySqlParameter[] groupSp = new MySql.Data.MySqlClient.MySqlParameter[5];
                    // The list covers the dates and both search placeholders, so whichever one
                    // sWhereCondition introduced has a value.
                    groupSp[0] = new MySql.Data.MySqlClient.MySqlParameter("@Name", txtName.Text.ToString().Trim());
                    groupSp[1] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtID.Text.Trim());
                    groupSp[2] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVa2", txtName.Text.Trim());
                    groupSp[3] = new MySql.Data.MySqlClient.MySqlParameter("@D1", D1);
                    groupSp[4] = new MySql.Data.MySqlClient.MySqlParameter("@D2", D2);
                    dts = ObjMain.NewGetData_DT(groupCmdStr, groupSp);
                    // Rows whose group is 'No Group' are dropped before totalling, so lines with
                    // an empty group count neither in the grid nor in the footer. Walking backward
                    // keeps the indexes valid if Delete removes a row at once. AcceptChanges then
                    // removes the rows that were only marked as deleted.
                    for (int i = dts.Rows.Count - 1; i >= 0; i--)
                    {
                        if (dts.Rows[i][1].ToString() == "No Group")
                        {

                            dts.Rows[i].Delete();
                        }
                    }
                    dts.AcceptChanges();
                    // dts2 refers to the same table as dts, not to a copy.
                    dts2 = dts;
                    gvProductsale.DataSource = dts2;
                    double sqty = 0, gamt = 0, focamt = 0, mandisc = 0, totdisc = 0, paydisc = 0, memdisc = 0, discamt = 0, discqty = 0, salamt = 0, GSTT = 0, taxamt = 0, Ucost = 0, TUcost = 0, Plamt = 0;
                    foreach (DataRow dr in dts2.Rows)
                    {
                        sqty = sqty + Convert.ToDouble(dr["Qty"]);
                        focamt = focamt + (Convert.ToDouble(dr["FOCAMT"]));
                        gamt = (gamt) + (Convert.ToDouble(dr["GrossAmt"]));
                        mandisc = mandisc + (Convert.ToDouble(dr["ManualDisc"]));
                        totdisc = totdisc + (Convert.ToDouble(dr["TotalDisc"]));
                        paydisc = paydisc + (Convert.ToDouble(dr["ActualPSDiscAmount"]));
                        memdisc = memdisc + (Convert.ToDouble(dr["TotalMemberDisc"]));
                        discamt = discamt + (Convert.ToDouble(dr["DiscAmt"]));
                        discqty = discqty + (Convert.ToDouble(dr["DiscQty"]));
                        salamt = salamt + (Convert.ToDouble(dr["SalesAmt"]));
                        GSTT = GSTT + (Convert.ToDouble(dr["GST"]));
                        taxamt = taxamt + (Convert.ToDouble(dr["TaxableAmount"]));
                        if (dr["UCost"].ToString() == "")
                        {
                            Ucost = Ucost + 0;
                        }
                        else
                        {
                            Ucost = Ucost + Convert.ToDouble(dr["UCost"]);
                        }
                        if (dr["TUCost"].ToString() == "")
                        {
                            TUcost = TUcost + 0;
                        }
                        else
                        {
                            TUcost = TUcost + Convert.ToDouble(dr["TUCost"]);
                        }
                        if (dr["PL"].ToString() == "")
                        {
                            Plamt = Plamt + 0;
                        }
                        else
                        {
                            Plamt = Plamt + Convert.ToDouble(dr["PL"]);
                        }

                    }

                    // Only the group report labels the footer, with "Grand Total:" in column 1.
                    gvProductsale.Columns[1].FooterText = "Grand Total:";
                    gvProductsale.Columns[5].FooterText = sqty.ToString();
                    gvProductsale.Columns[5].FooterStyle.HorizontalAlign = HorizontalAlign.Center;
                    gvProductsale.Columns[6].FooterText = gamt.ToString("#,##0.00");
                    gvProductsale.Columns[7].FooterText = focamt.ToString("#,##0.00");
                    gvProductsale.Columns[8].FooterText = mandisc.ToString("#,##0.00");
                    gvProductsale.Columns[9].FooterText = totdisc.ToString("#,##0.00");
                    gvProductsale.Columns[10].FooterText = paydisc.ToString("#,##0.00");
                    gvProductsale.Columns[11].FooterText = memdisc.ToString("#,##0.00");
                    gvProductsale.Columns[12].FooterText = discamt.ToString("#,##0.00");
                    gvProductsale.Columns[13].FooterText = discqty.ToString("#,##0.00");
                    gvProductsale.Columns[14].FooterText = salamt.ToString("#,##0.00");
                    gvProductsale.Columns[15].FooterText = GSTT.ToString("#,##0.00");
                    gvProductsale.Columns[16].FooterText = taxamt.ToString("#,##0.00");
                    gvProductsale.Columns[17].FooterText = Plamt.ToString("#,##0.00");
                    gvProductsale.DataBind();
                }
                else
                {
                    gvProductsale.DataSource = null;
                    gvProductsale.DataBind();
                }
            }

            // The label shows the raw box text inside HTML, with &nbsp; spacing.
            lblMsgTotalSelection.Text = " Search Result - from " + txtStartDt.Text + "&nbsp;&nbsp; to &nbsp;&nbsp;" + txtEndDt.Text;
            idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
        }
        /// <summary>
        /// Returns the per-barcode detail for one parent row: one row per trimmed barcode and price
        /// type, with category, price-type label, average price, quantities, discounts, taxes and
        /// cost. The schema comes from cd_BranchAlias, not from the BranchName argument; it is
        /// refreshed from the dropdown when the dropdown is visible. Standard modes filter by
        /// category number, and group modes filter the group column by the parent's group name.
        /// </summary>
        public DataTable LoadChild(string CategoryNo, string BranchName, string D1, string D2)
        {
            if (cmbBranches.Visible)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            }
            // sWhereCondition is a field. Inside a BindGridview request it still holds that
            // method's filter. In a fresh request only this barcode filter is set, and only for
            // SInventory.
            if (cmbSelectby.Text == "SInventory")
            {
                sWhereCondition = " and B.Barcode = @SearchVal ";
            }
            if (cmbSelectby.Text.Trim() == "AInventory" || cmbSelectby.Text.Trim() == "Category" || cmbSelectby.Text.Trim() == "SInventory" || cmbSelectby.Text.Trim() == "Customer")
            {
                // For items whose Class is not 3, unit cost is the quantity-weighted average of
                // line costs; Class 3 takes the scratch table's cost. For example, 2 units at 4.00
                // and 3 at 5.00 give (8+15)/5 = 4.60, with TUCost 23.00. AvgPrice is computed the
                // same way from B.Price. Price-type codes 0 to 6 are turned into labels.
                string Str = "Select  D.CategoryNumber,D.CategoryName,  Case When B.Pricetype = '0' Then 'Normal Price'  When B.Pricetype = '1' Then 'Manual Price'    When B.Pricetype = '2' Then 'FOC'    When B.Pricetype = '3' Then 'Price 2'   When B.Pricetype = '4' Then 'Price 3'    When B.Pricetype = '5' Then 'Price 4'   When B.Pricetype = '6' Then 'Package Price'  End as Pricetype,   Trim(B.BarCode) as BarCode,B.Name as InventoryName,B.InventoryDesc,I.Price,    sum(B.qty*B.Price)/sum(B.Qty) as AvgPrice, sum(B.Qty) as Qty,   sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount +B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc) as GrossAmt,   if(B.Pricetype=2,(round(B.Actualprice,2)),'0.00')as FOCAMT,  sum(B.ManualDisc) as ManualDisc,  sum(B.TotalDisc) as TotalDisc,   sum(B.ActualPSDiscAmount) as ActualPSDiscAmount,  sum(B.MemberDisc) as TotalMemberDisc,  sum(B.TotalDisc+B.MemberDisc+B.ActualPSDiscAmount+B.ManualDisc) as DiscAmt,  sum(if((B.TotalDisc+B.TotalMemberDisc+B.ManualDisc)<>0,B.Qty,if(B.ActualPSDiscAmount<>0,B.DiscQty,0))) as DiscQty,  sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount) as SalesAmt,  sum(B.TaxAmount1) as TaxAmount1,Round(sum(B.TaxAmount2),2) as GST,sum(B.TaxAmount3) as TaxAmount3, sum(B.TaxAmount4) as TaxAmount4,  sum(B.TaxAmount5) as TaxAmount5,sum(B.TaxAmount6) as TaxAmount6, Round(sum(B.TaxableAmount),2) as TaxableAmount,  if(B.Class<>3,Sum(B.UnitCost*B.QTY)/sum(B.Qty),C.UnitCost) as UnitCost ,  if(B.Class<>3,Sum(B.UnitCost*B.QTY)/sum(B.Qty),C.UnitCost) as UCost ,  if(B.Class<>3,Sum(B.UnitCost*B.QTY)/sum(B.Qty),C.UnitCost) as UCostAvg ,  if(B.Class<>3,sum(B.UnitCost*B.QTY)/sum(B.Qty)*sum(B.Qty),C.UnitCost*sum(B.QTY)) as TUCost ,  sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount)-if(B.Class<>3,sum(B.UnitCost*B.QTY)/sum(B.Qty)*sum(B.Qty),C.unitCost) as PL  From {0}.Trans A  Join {0}.TransDetail B on A.TransID=B.TransID   Left join {0}.Inventory I on I.Barcode = B.Barcode  Left join {0}.P_AssemblyInventoryUnitCost C on B.Barcode = C.Barcode  Left Join {0}.Inventorycategories D on B.CategoryNumber=D.CategoryNumber    Left Join {1}.Customers F on F.CustomerNumber=A.CustomerNumber   Where B.ItemStatus<>1 And date(A.BusinessDate)  Between @D1  and  @D2    And A.TransStatus in(2,3,4) and D.Categorynumber =@CategoryNo  " + sWhereCondition + "  Group by Trim(B.BarCode),pricetype";

                DataTable DTC = new DataTable();
                string CmdStr = string.Format(Str, cd_BranchAlias, Session["Branch_HQ"].ToString().Trim());
                MySql.Data.MySqlClient.MySqlParameter[] Sp = new MySql.Data.MySqlClient.MySqlParameter[4];
                Sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@D1", D1);
                Sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@D2", D2);
                // @CategoryNo is the parent row's CategoryNo, compared with D.Categorynumber.
                // Lines whose category has no Inventorycategories row therefore never appear as
                // children.
                Sp[2] = new MySql.Data.MySqlClient.MySqlParameter("@CategoryNo", CategoryNo);
                Sp[3] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtID.Text.Trim());
                DTC = ObjMain.NewGetData_DT(CmdStr, Sp);
                return DTC;

            }
            else
            {
                if (cmbBranches.Visible)
                {
                    Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                    cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                }
                // The text "No Category" is turned into an empty string, so lines with a blank
                // group value can match.
                if (CategoryNo == "No Category")
                {
                    CategoryNo = "";
                }
                // Here the mode text names the TransDetail column that is compared with
                // @CategoryNo, and sWhereCondition is not appended.
                string Str = "Select  D.CategoryNumber,D.CategoryName,  Case When B.Pricetype = '0' Then 'Normal Price'  When B.Pricetype = '1' Then 'Manual Price'    When B.Pricetype = '2' Then 'FOC'    When B.Pricetype = '3' Then 'Price 2'   When B.Pricetype = '4' Then 'Price 3'    When B.Pricetype = '5' Then 'Price 4'   When B.Pricetype = '6' Then 'Package Price'  End as Pricetype,   Trim(B.BarCode) as BarCode,B.Name as InventoryName,B.InventoryDesc,I.Price,    sum(B.qty*B.Price)/sum(B.Qty) as AvgPrice, sum(B.Qty) as Qty,   sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount +B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc) as GrossAmt,   if(B.Pricetype=2,(round(B.Actualprice,2)),'0.00')as FOCAMT,  sum(B.ManualDisc) as ManualDisc,  sum(B.TotalDisc) as TotalDisc,   sum(B.ActualPSDiscAmount) as ActualPSDiscAmount,  sum(B.MemberDisc) as TotalMemberDisc,  sum(B.TotalDisc+B.MemberDisc+B.ActualPSDiscAmount+B.ManualDisc) as DiscAmt,  sum(if((B.TotalDisc+B.TotalMemberDisc+B.ManualDisc)<>0,B.Qty,if(B.ActualPSDiscAmount<>0,B.DiscQty,0))) as DiscQty,  sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount) as SalesAmt,  sum(B.TaxAmount1) as TaxAmount1,Round(sum(B.TaxAmount2),2) as GST,sum(B.TaxAmount3) as TaxAmount3, sum(B.TaxAmount4) as TaxAmount4,  sum(B.TaxAmount5) as TaxAmount5,sum(B.TaxAmount6) as TaxAmount6, Round(sum(B.TaxableAmount),2) as TaxableAmount,  if(B.Class<>3,Sum(B.UnitCost*B.QTY)/sum(B.Qty),C.UnitCost) as UnitCost ,  if(B.Class<>3,Sum(B.UnitCost*B.QTY)/sum(B.Qty),C.UnitCost) as UCost ,  if(B.Class<>3,Sum(B.UnitCost*B.QTY)/sum(B.Qty),C.UnitCost) as UCostAvg ,  if(B.Class<>3,sum(B.UnitCost*B.QTY)/sum(B.Qty)*sum(B.Qty),C.UnitCost*sum(B.QTY)) as TUCost ,  sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount)-if(B.Class<>3,sum(B.UnitCost*B.QTY)/sum(B.Qty)*sum(B.Qty),C.unitCost) as PL  From {0}.Trans A  Join {0}.TransDetail B on A.TransID=B.TransID   Left join {0}.P_AssemblyInventoryUnitCost C on B.Barcode = C.Barcode  Left join {0}.Inventory I on I.Barcode = B.Barcode  Left Join {0}.Inventorycategories D on B.CategoryNumber=D.CategoryNumber    Left Join {1}.Customers F on F.CustomerNumber=A.CustomerNumber   Where B.ItemStatus<>1 And date(A.BusinessDate)  Between  @D1 and  @D2  And A.TransStatus in(2,3,4) and B." + cmbSelectby.Text.Trim() + " = @CategoryNo  Group by Trim(B.BarCode),pricetype ";
                DataTable DTC = new DataTable();
                string CmdStr = string.Format(Str, cd_BranchAlias, Session["Branch_HQ"].ToString().Trim());
                MySql.Data.MySqlClient.MySqlParameter[] Sp = new MySql.Data.MySqlClient.MySqlParameter[3];
                Sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@D1", D1);
                Sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@D2", D2);
                Sp[2] = new MySql.Data.MySqlClient.MySqlParameter("@CategoryNo", CategoryNo);
                DTC = ObjMain.NewGetData_DT(CmdStr, Sp);
                return DTC;
            }


        }
        /// <summary>
        /// CommandName is used as the key passed to LoadChild, and CommandArgument is parsed as the
        /// row index in the grid's current rows. Button1's text holds the state. "D" loads and
        /// shows the child grid and switches the text to "C"; "C" hides the child grid again.
        /// </summary>
        protected void gvProductsale_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            string SD = Encoder.HtmlEncode(txtStartDt.Text);
            string ED = Encoder.HtmlEncode(txtEndDt.Text);
            string carid = e.CommandName.ToString();
            // int.Parse throws on a non-numeric argument, and the index must lie within the grid's
            // current rows.
            int rowID = int.Parse(e.CommandArgument.ToString());

            GridView GridView2 = (GridView)gvProductsale.Rows[rowID].FindControl("gvchild");
            Button Button1 = (Button)gvProductsale.Rows[rowID].FindControl("Button1");

            if (Button1.Text == "D")
            {
                Button1.Text = "C";
                if (!cmbBranches.Visible)
                {
                    GridView2.DataSource = LoadChild(Convert.ToString(carid), Session["Branch_HQ"].ToString(), SD, ED);
                }
                else
                {
                    Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                    cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                    GridView2.DataSource = LoadChild(Convert.ToString(carid), cd_BranchAlias, SD, ED);
                }
                GridView2.DataBind();
                GridView2.Visible = true;
                decimal focc;
                decimal famt;
                decimal TotGrossAMT;
                decimal TotDiscAMT;
                focc = 0;
                famt = 0;
                TotGrossAMT = 0;
                TotDiscAMT = 0;
                string val = string.Empty;
                string val2 = string.Empty;
                // The loop totals child columns 5 to 8 with decimal.Parse, so those cells must
                // hold plain numbers. An empty cell renders as &nbsp; and would throw a
                // FormatException.
                foreach (GridViewRow child in GridView2.Rows)
                {
                    val = child.Cells[1].Text;
                    val2 = child.Cells[2].Text;
                    focc = focc + decimal.Parse(child.Cells[5].Text);// QTY
                    TotGrossAMT = TotGrossAMT + decimal.Parse(child.Cells[6].Text);//Actual Price
                    famt = famt + decimal.Parse(child.Cells[7].Text);//Free Amt
                    TotDiscAMT = TotDiscAMT + decimal.Parse(child.Cells[8].Text);
                }
            }

            else
            {
                Button1.Text = "D";
                GridView2.Visible = false;

            }

        }
        /// <summary>
        /// Every data row loads its child grid with the row's trimmed CategoryNo, one query per
        /// parent row. The alias lookup above the row-type test runs for header and footer events
        /// too, and it relies on Curr_BranchFullName having been set by the caller.
        /// </summary>
        protected void gvProductsale_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string SD = Encoder.HtmlEncode(txtStartDt.Text);
            string ED = Encoder.HtmlEncode(txtEndDt.Text);
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridView child = (GridView)e.Row.FindControl("gvchild");
                string cat = ((DataRowView)e.Row.DataItem)["CategoryNo"].ToString().Trim();
                child.DataSource = LoadChild(Convert.ToString(cat), cd_BranchAlias, SD, ED);
                child.DataBind();
            }
        }
        /// <summary>
        /// An empty override lets the exports call RenderControl on GridViews created outside the
        /// page's form. The base method would throw an HttpException for them.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
            /* Confirms that an HtmlForm control is rendered for the specified ASP.NET
               server control at run time. */
        }

        /// <summary>
        /// Writes the summary export as an HTML table with an .xls name. Customer mode uses its own
        /// query and ends the response there. The other non-group modes share a category-level
        /// query, and group modes use a query filtered on the group column. Each branch ends with
        /// Response.End, so one click writes at most one export.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            string SpExcel = string.Empty;
            // The schema is the selected branch's alias when the dropdown is shown, and Branch_HQ
            // otherwise.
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
            // Category here compares D.categorynumber, whereas BindGridview compares
            // B.categorynumber. Both compare against the exact key in txtID.
            if (cmbSelectby.Text == "Category")
            {
                SpExcel = " and D.categorynumber =@SearchVal ";
            }
            else if (cmbSelectby.Text == "SInventory")
            {
                SpExcel = " and B.Barcode =@SearchVal ";
            }
            else if (cmbSelectby.Text == "Customer")
            {
                SpExcel = "and A.CustomerNumber = @SearchVal ";
                DTExcel.Clear();
                string Str = string.Empty;
                // The customer export joins Inventory by barcode for names and prices,
                // InventoryCostAverage for the unit cost of non-Class-3 items, and the scratch
                // table for Class 3 items. Rows are per trimmed barcode and price type, ordered by
                // category name.
                Str = "Select A.CustomerNumber,F.CustomerName,D.CategoryName,  Case  When B.Pricetype = '0' Then 'Normal Price'  When B.Pricetype = '1' Then 'Manual Price'  When B.Pricetype = '2' Then 'FOC'  When B.Pricetype = '3' Then 'Price 2'  When B.Pricetype = '4' Then 'Price 3'  When B.Pricetype = '5' Then 'Price 4'  When B.Pricetype = '6' Then 'Package Price'  End as Pricetype,  Trim(B.BarCode) as BarCode,C.InventoryName,C.Description,round(C.Price,2) as Price,  round(sum(B.qty*B.Price)/sum(B.Qty),2) as AvgPrice, sum(B.Qty) as Qty,    round(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount +B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc),2) as GrossAmt,    if(B.Pricetype=2,(round(B.Actualprice,2)),'0.00')as FOCAMT,  round(sum(B.ManualDisc),2) as ManualDisc,round(sum(B.TotalDisc),2) as TotalDisc,round(sum(B.ActualPSDiscAmount),2) as ActualPSDiscAmount,  round(sum(B.TotalMemberDisc),2) as TotalMemberDisc,    round(sum(B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc),2) as DiscAmt,sum(if((B.TotalDisc+B.TotalMemberDisc+B.ManualDisc)<>0,B.Qty,if(B.ActualPSDiscAmount<>0,B.DiscQty,0))) as DiscQty,     round(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount),2) as SalesAmt,  round(sum(B.TaxAmount1),2) as TaxAmount1,Round(sum(B.TaxAmount2),2) as GST,  round(sum(B.TaxAmount3),2) as TaxAmount3, round(sum(B.TaxAmount4),2) as TaxAmount4,  round(sum(B.TaxAmount5),2) as TaxAmount5,round(sum(B.TaxAmount6),2) as TaxAmount6,  Round(sum(B.TaxableAmount),2) as TaxableAmount,  round(IF(C.Class<>3,E.UnitCost,G.Unitcost),2) as UnitCost,  round(Sum(IF(C.Class<>3, B.UnitCost*B.Qty,G.Unitcost*B.qty)),2) as UCost ,    round(Sum(IF(C.Class<>3, B.UnitCost*B.Qty,G.Unitcost*B.qty)),2) as UCostAvg ,  format(Sum(IF(C.Class<>3, B.UnitCost*B.Qty,G.Unitcost*B.qty)),2) as TUCost ,   round(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount)-Sum(IF(C.Class<>3, B.UnitCost*B.Qty,G.Unitcost*B.qty)),2) as PL,     B.Group1,B.Group2,B.Group3,B.Group4,B.Group5 From {0}.Trans A Join {0}.TransDetail B on A.TransID=B.TransID Left Join {0}.Inventory C on C.BarCode=B.BarCode   Left Join {0}.Inventorycategories D on C.CategoryID=D.CategoryID  Left Join {0}.InventoryCostAverage E on E.InventoryID=C.InventoryID    Left Join {1}.Customers F on F.CustomerNumber=A.CustomerNumber  Left Join {0}.P_AssemblyInventoryUnitCost G ON G.InventoryID=C.InventoryID  Where B.ItemStatus<>1 And date(A.BusinessDate)  Between @D1 and @D2 And A.TransStatus in(2,3,4) " + SpExcel + "  Group by Trim(B.BarCode),pricetype order by D.CategoryName;";
                string cmdStr = string.Format(Str, BranchName, Session["Branch_HQ"].ToString().Trim());
                MySql.Data.MySqlClient.MySqlParameter[] sp = new MySql.Data.MySqlClient.MySqlParameter[3];
                sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@D1", txtStartDt.Text.ToString().Trim());
                sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@D2", txtEndDt.Text.ToString().Trim());
                sp[2] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtID.Text.Trim());
                DTExcel = ObjMain.NewGetData_DT(cmdStr, sp);

                // The GridView is created in code only to render the table HTML. AllowPaging false
                // keeps every row on one page.
                GridView grdv = new GridView();
                grdv.AllowPaging = false;
                grdv.DataSource = DTExcel;
                grdv.DataBind();
                {
                    // The response is cleared, buffered and marked as an attachment, and the
                    // rendered table follows a style block. The mso-number-format:\@ rule asks
                    // spreadsheet readers that honor it to treat each cell as text, so codes with
                    // leading zeros keep them.
                    Response.Clear();
                    Response.Buffer = true;
                    Response.AddHeader("content-disposition", "attachment;filename=ProductSales.xls");
                    Response.Charset = "";
                    Response.ContentType = "application/vnd.ms-excel";
                    System.IO.StringWriter stringWrite = new System.IO.StringWriter();
                    System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

                    for (int i = 0; i < grdv.Rows.Count; i++)
                    {
                        grdv.Rows[i].Attributes.Add("class", "textmode");
                    }
                    grdv.RenderControl(htmlWrite);
                    string style = @"<style> td { mso-number-format:\@; } </style>";
                    Response.Write(style);
                    Response.Output.Write(stringWrite.ToString());
                    Response.Flush();
                    // Response.End stops the request here, so the shared block below never runs
                    // for Customer.
                    Response.End();
                }
            }
            // This branch covers AInventory, Category, SInventory and any other mode that is
            // neither Customer nor a group. It groups by trimmed category number and price type,
            // so each category gets one row per price type.
            if (cmbSelectby.Text != "Customer" && cmbSelectby.Text != "Group1" && cmbSelectby.Text != "Group2" && cmbSelectby.Text != "Group3" && cmbSelectby.Text != "Group4" && cmbSelectby.Text != "Group5")
            {
                DTExcel.Clear();
                string Str = string.Empty;
                Str = "Select  D.CategoryNumber,D.CategoryName,   Case When B.Pricetype = '0' Then 'Normal Price'   When B.Pricetype = '1' Then 'Manual Price'    When B.Pricetype = '2' Then 'FOC'    When B.Pricetype = '3' Then 'Price 2'   When B.Pricetype = '4' Then 'Price 3'    When B.Pricetype = '5' Then 'Price 4'   When B.Pricetype = '6' Then 'Package Price'  End as Pricetype,   Trim(B.BarCode) as BarCode,B.Name,B.InventoryDesc,format(B.Price,2) as Price,    format(sum(B.qty*B.Price)/sum(B.Qty),2) as AvgPrice, sum(B.Qty) as Qty,   format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount +B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc),2) as GrossAmt,   if(B.Pricetype=2,(round(B.Actualprice,2)),'0.00')as FOCAMT,  format(sum(B.ManualDisc),2) as ManualDisc,  format(sum(B.TotalDisc),2) as TotalDisc,   format(sum(B.ActualPSDiscAmount),2) as ActualPSDiscAmount,  format(sum(B.TotalMemberDisc),2) as TotalMemberDisc,  format(sum(B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc),2) as DiscAmt,  sum(if((B.TotalDisc+B.TotalMemberDisc+B.ManualDisc)<>0,B.Qty,if(B.ActualPSDiscAmount<>0,B.DiscQty,0))) as DiscQty,  format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount),2) as SalesAmt,  format(sum(B.TaxAmount1),2) as TaxAmount1,Round(sum(B.TaxAmount2),2) as GST,format(sum(B.TaxAmount3),2) as TaxAmount3, format(sum(B.TaxAmount4),2) as TaxAmount4,  format(sum(B.TaxAmount5),2) as TaxAmount5,format(sum(B.TaxAmount6),2) as TaxAmount6, Round(sum(B.TaxableAmount),2) as TaxableAmount,  format(if(B.Class<>3,Sum(B.UnitCost*B.QTY)/sum(B.Qty),C.UnitCost),2) as UCostAvg ,  format(if(B.Class<>3,sum(B.UnitCost*B.QTY)/sum(B.Qty)*sum(B.Qty),C.UnitCost*sum(B.QTY)),2) as TUCost ,  format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount)-if(B.Class<>3,sum(B.UnitCost*B.QTY)/sum(B.Qty)*sum(B.Qty),C.unitCost),2) as PL,  B.Group1,B.Group2,B.Group3,B.Group4,B.Group5 From {0}.Trans A  Join {0}.TransDetail B on A.TransID=B.TransID   Left join {0}.P_AssemblyInventoryUnitCost C on B.Barcode = C.Barcode  Left Join {0}.Inventorycategories D on B.CategoryNumber=D.CategoryNumber  Left Join {1}.Customers F on F.CustomerNumber=A.CustomerNumber   Where B.ItemStatus<>1 And date(A.BusinessDate)  Between @D1 and @D2 And A.TransStatus in(2,3,4) " + SpExcel + "  Group by Trim(D.CategoryNumber),pricetype order by D.CategoryName,B.Barcode;";
                string cmdStr = string.Format(Str, BranchName, Session["Branch_HQ"].ToString().Trim());
                MySql.Data.MySqlClient.MySqlParameter[] sp = new MySql.Data.MySqlClient.MySqlParameter[3];
                sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@D1", txtStartDt.Text);
                sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@D2", txtEndDt.Text);
                sp[2] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtID.Text.Trim());
                DTExcel = ObjMain.NewGetData_DT(cmdStr, sp);

                GridView grvv = new GridView();
                grvv.AllowPaging = false;
                grvv.DataSource = DTExcel;
                grvv.DataBind();
                {
                    Response.Clear();
                    Response.Buffer = true;
                    // UTF-16 content encoding, with its byte order mark written first, lets the
                    // reader detect the encoding of the HTML.
                    Response.ContentEncoding = System.Text.Encoding.Unicode;
                    Response.BinaryWrite(System.Text.Encoding.Unicode.GetPreamble());
                    Response.Charset = "";
                    Response.AddHeader("content-disposition", "attachment;filename=ProductSales.xls");
                    Response.ContentType = "application/vnd.ms-excel";
                    System.IO.StringWriter stringWrite = new System.IO.StringWriter();
                    System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

                    for (int i = 0; i < grvv.Rows.Count; i++)
                    {
                        grvv.Rows[i].Attributes.Add("class", "textmode");
                    }
                    grvv.RenderControl(htmlWrite);
                    string style = @"<style> td { mso-number-format:\@; } </style>";
                    Response.Write(style);
                    Response.Output.Write(stringWrite.ToString());
                    Response.Flush();
                    Response.End();
                }


            }
            else if (cmbSelectby.Text == "Group1" || cmbSelectby.Text == "Group2" || cmbSelectby.Text == "Group3" || cmbSelectby.Text == "Group4" || cmbSelectby.Text == "Group5")
            {
                // The group filter matches the name box exactly against the group column. With an
                // empty box, every non-empty group value is included.
                string whrclause = string.Empty;
                if (txtName.Text != "")
                {
                    whrclause = "and " + cmbSelectby.Text.Trim() + "=@GroupName";
                }
                DTExcel.Clear();
                string Str = string.Empty;
                // This group export counts only transaction status 2, while the detailed group
                // export in btnExcel2 counts 2, 3 and 4.
                Str = "Select  E.GroupName,D.CategoryNumber,D.CategoryName,  Case When B.Pricetype = '0' Then 'Normal Price'  When B.Pricetype = '1' Then 'Manual Price'    When B.Pricetype = '2' Then 'FOC'    When B.Pricetype = '3' Then 'Price 2'   When B.Pricetype = '4' Then 'Price 3'    When B.Pricetype = '5' Then 'Price 4'   When B.Pricetype = '6' Then 'Package Price'  End as Pricetype,   Trim(B.BarCode) as BarCode,B.Name as InventoryName,B.InventoryDesc,format(B.Price,2) as Price,    format(sum(B.qty*B.Price)/sum(B.Qty),2) as AvgPrice,  sum(B.Qty) as Qty,   format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount +B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc),2) as GrossAmt,   format(if(B.Pricetype=2,(round(B.Actualprice,2)),'0.00'),2)as FOCAMT,  format(sum(B.ManualDisc),2) as ManualDisc,  format(sum(B.TotalDisc),2) as TotalDisc,   format(sum(B.ActualPSDiscAmount),2) as ActualPSDiscAmount,  format(sum(B.TotalMemberDisc),2) as TotalMemberDisc,  format(sum(B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc),2) as DiscAmt,  format(sum(if((B.TotalDisc+B.TotalMemberDisc+B.ManualDisc)<>0,B.Qty,if(B.ActualPSDiscAmount<>0,B.DiscQty,0))),2) as DiscQty,  format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount),2) as SalesAmt,  format(sum(B.TaxAmount1),2) as TaxAmount1,Round(sum(B.TaxAmount2),2) as GST,format(sum(B.TaxAmount3),2) as TaxAmount3, format(sum(B.TaxAmount4),2) as TaxAmount4,  format(sum(B.TaxAmount5),2) as TaxAmount5,format(sum(B.TaxAmount6),2) as TaxAmount6, Round(sum(B.TaxableAmount),2) as TaxableAmount,  format(if(B.Class<>3,Sum(B.UnitCost*B.QTY)/sum(B.Qty),C.UnitCost),2) as UnitCost ,  format(if(B.Class<>3,Sum(B.UnitCost*B.QTY)/sum(B.Qty),C.UnitCost),2) as UCost ,  format(if(B.Class<>3,Sum(B.UnitCost*B.QTY)/sum(B.Qty),C.UnitCost),2) as UCostAvg ,  format(if(B.Class<>3,sum(B.UnitCost*B.QTY)/sum(B.Qty)*sum(B.Qty),C.UnitCost*sum(B.QTY)),2) as TUCost ,  format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount)-if(B.Class<>3,sum(B.UnitCost*B.QTY)/sum(B.Qty)*sum(B.Qty),C.unitCost),2) as PL  From {0}.Trans A  Join {0}.TransDetail B on A.TransID=B.TransID   Left join {0}.P_AssemblyInventoryUnitCost C on B.Barcode = C.Barcode  Left Join {0}.Inventorycategories D on B.CategoryNumber=D.CategoryNumber    Left Join {0}." + cmbSelectby.Text + " E on B." + cmbSelectby.Text + " = E.GroupName  Left Join {1}.Customers F on F.CustomerNumber=A.CustomerNumber   Where B.ItemStatus<>1 And date(A.BusinessDate)  Between @D1 and @D2  And A.TransStatus =2 and " + cmbSelectby.Text.Trim() + " <> '' " + whrclause + "  Group by Trim(B.BarCode),pricetype order by " + cmbSelectby.Text.Trim() + " ";
                string cmdStr = string.Format(Str, BranchName, Session["Branch_HQ"].ToString().Trim());
                MySql.Data.MySqlClient.MySqlParameter[] sp = new MySql.Data.MySqlClient.MySqlParameter[3];
                sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@D1", txtStartDt.Text);
                sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@D2", txtEndDt.Text);
                sp[2] = new MySql.Data.MySqlClient.MySqlParameter("@GroupName", txtName.Text.Trim());
                DTExcel = ObjMain.NewGetData_DT(cmdStr, sp);

                GridView grvv = new GridView();
                grvv.AllowPaging = false;
                grvv.DataSource = DTExcel;
                grvv.DataBind();
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.AddHeader("content-disposition", "attachment;filename=ProductSales.xls");
                    Response.Charset = "";
                    Response.ContentType = "application/vnd.ms-excel";
                    System.IO.StringWriter stringWrite = new System.IO.StringWriter();
                    System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

                    for (int i = 0; i < grvv.Rows.Count; i++)
                    {
                        grvv.Rows[i].Attributes.Add("class", "textmode");
                    }
                    grvv.RenderControl(htmlWrite);
                    string style = @"<style> td { mso-number-format:\@; } </style>";
                    Response.Write(style);
                    Response.Output.Write(stringWrite.ToString());
                    Response.Flush();
                    Response.End();
                }

            }
        }
        /// <summary>
        /// Mirrors btnExcel, but every query also groups by unit cost, so one barcode sold at two
        /// costs yields two rows. For example, 3 units at cost 4.00 and 2 at 4.50 of one barcode at
        /// normal price give lines of 3 and 2. The file is named ProductSalesDetailed.xls.
        /// </summary>
        protected void btnExcel2_Click(object sender, EventArgs e)
        {
            string SpExcel = string.Empty;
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
            if (cmbSelectby.Text == "Category")
            {
                SpExcel = " and D.categorynumber = @SearchVal ";
            }
            else if (cmbSelectby.Text == "SInventory")
            {
                SpExcel = " and B.Barcode = @SearchVal ";
            }
            else if (cmbSelectby.Text == "Customer")
            {
                SpExcel = "and A.CustomerNumber = @SearchVal ";
                DTExcel.Clear();
                string Str = string.Empty;
                Str = "Select A.CustomerNumber,F.CustomerName,D.CategoryName,  Case  When B.Pricetype = '0' Then 'Normal Price'  When B.Pricetype = '1' Then 'Manual Price'  When B.Pricetype = '2' Then 'FOC'  When B.Pricetype = '3' Then 'Price 2'  When B.Pricetype = '4' Then 'Price 3'  When B.Pricetype = '5' Then 'Price 4'  When B.Pricetype = '6' Then 'Package Price'  End as Pricetype,  Trim(B.BarCode) as BarCode,C.InventoryName,C.Description,round(C.Price,2) as Price,  round(sum(B.qty*B.Price)/sum(B.Qty),2) as AvgPrice, sum(B.Qty) as Qty,    round(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount +B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc),2) as GrossAmt,    if(B.Pricetype=2,(round(B.Actualprice,2)),'0.00')as FOCAMT,  round(sum(B.ManualDisc),2) as ManualDisc,round(sum(B.TotalDisc),2) as TotalDisc,round(sum(B.ActualPSDiscAmount),2) as ActualPSDiscAmount,  round(sum(B.TotalMemberDisc),2) as TotalMemberDisc,    round(sum(B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc),2) as DiscAmt,sum(if((B.TotalDisc+B.TotalMemberDisc+B.ManualDisc)<>0,B.Qty,if(B.ActualPSDiscAmount<>0,B.DiscQty,0))) as DiscQty,     round(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount),2) as SalesAmt,  round(sum(B.TaxAmount1),2) as TaxAmount1,Round(sum(B.TaxAmount2),2) as GST,  round(sum(B.TaxAmount3),2) as TaxAmount3, round(sum(B.TaxAmount4),2) as TaxAmount4,  round(sum(B.TaxAmount5),2) as TaxAmount5,round(sum(B.TaxAmount6),2) as TaxAmount6,  Round(sum(B.TaxableAmount),2) as TaxableAmount,  round(IF(C.Class<>3,E.UnitCost,G.Unitcost),2) as UnitCost,round(Sum(IF(C.Class<>3, B.UnitCost*B.Qty,G.Unitcost*B.qty)),2) as UCost ,    round(Sum(IF(C.Class<>3, B.UnitCost*B.Qty,G.Unitcost*B.qty)),2) as UCostAvg ,  format(Sum(IF(C.Class<>3, B.UnitCost*B.Qty,G.Unitcost*B.qty)),2) as TUCost ,   round(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount)-Sum(IF(C.Class<>3, B.UnitCost*B.Qty,G.Unitcost*B.qty)),2) as PL,     B.Group1,B.Group2,B.Group3,B.Group4,B.Group5 From {0}.Trans A Join {0}.TransDetail B on A.TransID=B.TransID Left Join {0}.Inventory C on C.BarCode=B.BarCode   Left Join {0}.Inventorycategories D on C.CategoryID=D.CategoryID  Left Join {0}.InventoryCostAverage E on E.InventoryID=C.InventoryID    Left Join {1}.Customers F on F.CustomerNumber=A.CustomerNumber  Left Join {0}.P_AssemblyInventoryUnitCost G ON G.InventoryID=C.InventoryID  Where B.ItemStatus<>1 And date(A.BusinessDate)  Between @D1 and @D2 And A.TransStatus in(2,3,4) " + SpExcel + "  Group by Trim(B.BarCode),pricetype,b.unitcost order by D.CategoryName;";
                string cmdStr = string.Format(Str, BranchName, Session["Branch_HQ"].ToString().Trim());
                MySql.Data.MySqlClient.MySqlParameter[] sp = new MySql.Data.MySqlClient.MySqlParameter[3];
                sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@D1", txtStartDt.Text);
                sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@D2", txtEndDt.Text);
                sp[2] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtID.Text.Trim());
                DTExcel = ObjMain.NewGetData_DT(cmdStr, sp);

                GridView grdv = new GridView();
                grdv.AllowPaging = false;
                grdv.DataSource = DTExcel;
                grdv.DataBind();
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.ContentEncoding = System.Text.Encoding.Unicode;
                    Response.BinaryWrite(System.Text.Encoding.Unicode.GetPreamble());
                    Response.AddHeader("content-disposition", "attachment;filename=ProductSalesDetailed.xls");
                    Response.Charset = "";
                    Response.ContentType = "application/vnd.ms-excel";
                    System.IO.StringWriter stringWrite = new System.IO.StringWriter();
                    System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

                    for (int i = 0; i < grdv.Rows.Count; i++)
                    {
                        grdv.Rows[i].Attributes.Add("class", "textmode");
                    }
                    grdv.RenderControl(htmlWrite);
                    string style = @"<style> td { mso-number-format:\@; } </style>";
                    Response.Write(style);
                    Response.Output.Write(stringWrite.ToString());
                    Response.Flush();
                    Response.End();
                }
            }
            if (cmbSelectby.Text != "Customer" && cmbSelectby.Text != "Group1" && cmbSelectby.Text != "Group2" && cmbSelectby.Text != "Group3" && cmbSelectby.Text != "Group4" && cmbSelectby.Text != "Group5")
            {
                DTExcel.Clear();
                string Str = string.Empty;
                // Unlike btnExcel's summary, this query groups by barcode rather than by category,
                // plus price type and unit cost, and orders by category name, then barcode.
                Str = "Select  D.CategoryNumber,D.CategoryName,   Case When B.Pricetype = '0' Then 'Normal Price'   When B.Pricetype = '1' Then 'Manual Price'    When B.Pricetype = '2' Then 'FOC'    When B.Pricetype = '3' Then 'Price 2'   When B.Pricetype = '4' Then 'Price 3'    When B.Pricetype = '5' Then 'Price 4'   When B.Pricetype = '6' Then 'Package Price'  End as Pricetype,   Trim(B.BarCode) as BarCode,B.Name as InventoryName,B.InventoryDesc,format(B.Price,2) as Price,    format(sum(B.qty*B.Price)/sum(B.Qty),2) as AvgPrice, sum(B.Qty) as Qty,   format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount +B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc),2) as GrossAmt,   if(B.Pricetype=2,(round(B.Actualprice,2)),'0.00')as FOCAMT,  format(sum(B.ManualDisc),2) as ManualDisc,  format(sum(B.TotalDisc),2) as TotalDisc,   format(sum(B.ActualPSDiscAmount),2) as ActualPSDiscAmount,  format(sum(B.TotalMemberDisc),2) as TotalMemberDisc,  format(sum(B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc),2) as DiscAmt,  sum(if((B.TotalDisc+B.TotalMemberDisc+B.ManualDisc)<>0,B.Qty,if(B.ActualPSDiscAmount<>0,B.DiscQty,0))) as DiscQty,  format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount),2) as SalesAmt,  format(sum(B.TaxAmount1),2) as TaxAmount1,Round(sum(B.TaxAmount2),2) as GST,format(sum(B.TaxAmount3),2) as TaxAmount3, format(sum(B.TaxAmount4),2) as TaxAmount4,  format(sum(B.TaxAmount5),2) as TaxAmount5,format(sum(B.TaxAmount6),2) as TaxAmount6, Round(sum(B.TaxableAmount),2) as TaxableAmount,  format(if(B.Class<>3,Sum(B.UnitCost*B.QTY)/sum(B.Qty),C.UnitCost),2) as UCostAvg ,  format(if(B.Class<>3,sum(B.UnitCost*B.QTY)/sum(B.Qty)*sum(B.Qty),C.UnitCost*sum(B.QTY)),2) as TUCost ,  format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount)-if(B.Class<>3,sum(B.UnitCost*B.QTY)/sum(B.Qty)*sum(B.Qty),C.unitCost),2) as PL,  B.Group1,B.Group2,B.Group3,B.Group4,B.Group5 From {0}.Trans A  Join {0}.TransDetail B on A.TransID=B.TransID   Left join {0}.P_AssemblyInventoryUnitCost C on B.Barcode = C.Barcode  Left Join {0}.Inventorycategories D on B.CategoryNumber=D.CategoryNumber  Left Join {1}.Customers F on F.CustomerNumber=A.CustomerNumber   Where B.ItemStatus<>1 And date(A.BusinessDate)  Between @D1 and @D2 And A.TransStatus in(2,3,4) " + SpExcel + "  Group by Trim(B.BarCode),pricetype,B.UnitCost order by D.CategoryName,B.Barcode;";
                string cmdStr = string.Format(Str, BranchName, Session["Branch_HQ"].ToString().Trim());
                MySql.Data.MySqlClient.MySqlParameter[] sp = new MySql.Data.MySqlClient.MySqlParameter[3];
                sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@D1", txtStartDt.Text);
                sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@D2", txtEndDt.Text);
                sp[2] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtID.Text.Trim());
                DTExcel = ObjMain.NewGetData_DT(cmdStr, sp);

                GridView grvv = new GridView();
                grvv.AllowPaging = false;
                grvv.DataSource = DTExcel;
                grvv.DataBind();
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.ContentEncoding = System.Text.Encoding.Unicode;
                    Response.BinaryWrite(System.Text.Encoding.Unicode.GetPreamble());
                    Response.AddHeader("content-disposition", "attachment;filename=ProductSalesDetailed.xls");
                    Response.Charset = "";
                    Response.ContentType = "application/vnd.ms-excel";
                    System.IO.StringWriter stringWrite = new System.IO.StringWriter();
                    System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

                    for (int i = 0; i < grvv.Rows.Count; i++)
                    {
                        grvv.Rows[i].Attributes.Add("class", "textmode");
                    }
                    grvv.RenderControl(htmlWrite);
                    string style = @"<style> td { mso-number-format:\@; } </style>";
                    Response.Write(style);
                    Response.Output.Write(stringWrite.ToString());
                    Response.Flush();
                    Response.End();
                }

            }
            else if (cmbSelectby.Text == "Group1" || cmbSelectby.Text == "Group2" || cmbSelectby.Text == "Group3" || cmbSelectby.Text == "Group4" || cmbSelectby.Text == "Group5")
            {
                string whrclause = string.Empty;
                if (txtName.Text != "")
                {
                    whrclause = "and " + cmbSelectby.Text.Trim() + "=@GroupName";
                }
                DTExcel.Clear();
                string Str = string.Empty;
                // HtmlEncode leaves Group1 to Group5 unchanged, so the same table and column are
                // used as in the other group queries.
                Str = "Select  E.GroupName,D.CategoryNumber,D.CategoryName,  Case When B.Pricetype = '0' Then 'Normal Price'  When B.Pricetype = '1' Then 'Manual Price'    When B.Pricetype = '2' Then 'FOC'    When B.Pricetype = '3' Then 'Price 2'   When B.Pricetype = '4' Then 'Price 3'    When B.Pricetype = '5' Then 'Price 4'   When B.Pricetype = '6' Then 'Package Price'  End as Pricetype,   Trim(B.BarCode) as BarCode,B.Name as InventoryName,B.InventoryDesc,format(B.Price,2) as Price,    format(sum(B.qty*B.Price)/sum(B.Qty),2) as AvgPrice, format(sum(B.Qty),2) as Qty,   format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount +B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc),2) as GrossAmt,   format(if(B.Pricetype=2,(round(B.Actualprice,2)),'0.00'),2) as FOCAMT,  format(sum(B.ManualDisc),2) as ManualDisc,format(sum(B.TotalDisc),2) as TotalDisc,   format(sum(B.ActualPSDiscAmount),2) as ActualPSDiscAmount,  format(sum(B.TotalMemberDisc),2) as TotalMemberDisc,  format(sum(B.TotalDisc+B.TotalMemberDisc+B.ActualPSDiscAmount+B.ManualDisc),2) as DiscAmt,  sum(if((B.TotalDisc+B.TotalMemberDisc+B.ManualDisc)<>0,B.Qty,if(B.ActualPSDiscAmount<>0,B.DiscQty,0))) as DiscQty,  format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount),2) as SalesAmt,  format(sum(B.TaxAmount1),2) as TaxAmount1,Round(sum(B.TaxAmount2),2) as GST,format(sum(B.TaxAmount3),2) as TaxAmount3, format(sum(B.TaxAmount4),2) as TaxAmount4,  sum(B.TaxAmount5) as TaxAmount5,sum(B.TaxAmount6) as TaxAmount6, Round(sum(B.TaxableAmount),2) as TaxableAmount,  format(if(B.Class<>3,Sum(B.UnitCost*(B.QTY))/sum(B.Qty),C.UnitCost),2) as UnitCost ,  format(if(B.Class<>3,Sum(B.UnitCost*(B.QTY))/sum(B.Qty),C.UnitCost),2) as UCost ,  format(if(B.Class<>3,Sum(B.UnitCost*(B.QTY))/sum(B.Qty),C.UnitCost),2) as UCostAvg ,  format(if(B.Class<>3,sum(B.UnitCost*(B.QTY))/sum(B.Qty)*sum(B.Qty),C.UnitCost*sum(B.QTY)),2) as TUCost ,  format(sum(B.TaxAmount1+B.TaxAmount2+B.TaxAmount3+B.TaxAmount4+B.TaxAmount5+B.TaxAmount6+B.TaxableAmount)-if(B.Class<>3,sum(B.UnitCost*(B.QTY))/sum(B.Qty)*sum(B.Qty),C.unitCost),2) as PL,  B.Group1,B.Group2,B.Group3,B.Group4,B.Group5 From {0}.Trans A  Join {0}.TransDetail B on A.TransID=B.TransID   Left join {0}.P_AssemblyInventoryUnitCost C on B.Barcode = C.Barcode  Left Join {0}.Inventorycategories D on B.CategoryNumber=D.CategoryNumber    Left Join {0}." + Encoder.HtmlEncode(cmbSelectby.Text) + " E on B." + Encoder.HtmlEncode(cmbSelectby.Text) + " = E.GroupName  Left Join {1}.Customers F on F.CustomerNumber=A.CustomerNumber   Where B.ItemStatus<>1 And date(A.BusinessDate)  Between @D1 and @D2  And A.TransStatus in(2,3,4) and " + Encoder.HtmlEncode(cmbSelectby.Text.Trim()) + " <> '' " + whrclause + "  Group by Trim(B.BarCode),pricetype,B.UnitCost order by " + Encoder.HtmlEncode(cmbSelectby.Text.Trim()) + " ";
                string cmdStr = string.Format(Str, BranchName, Session["Branch_HQ"].ToString().Trim());
                MySql.Data.MySqlClient.MySqlParameter[] sp = new MySql.Data.MySqlClient.MySqlParameter[4];
                sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@D1", txtStartDt.Text);
                sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@D2", txtEndDt.Text);
                sp[2] = new MySql.Data.MySqlClient.MySqlParameter("@SearchVal", txtID.Text.Trim());
                sp[3] = new MySql.Data.MySqlClient.MySqlParameter("@GroupName", txtName.Text.Trim());
                DTExcel = ObjMain.NewGetData_DT(cmdStr, sp);

                GridView grvv = new GridView();
                grvv.AllowPaging = false;
                grvv.DataSource = DTExcel;
                grvv.DataBind();
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.ContentEncoding = System.Text.Encoding.Unicode;
                    Response.BinaryWrite(System.Text.Encoding.Unicode.GetPreamble());
                    Response.AddHeader("content-disposition", "attachment;filename=ProductSalesDetailed.xls");
                    Response.Charset = "";
                    Response.ContentType = "application/vnd.ms-excel";
                    System.IO.StringWriter stringWrite = new System.IO.StringWriter();
                    System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

                    for (int i = 0; i < grvv.Rows.Count; i++)
                    {
                        grvv.Rows[i].Attributes.Add("class", "textmode");
                    }
                    grvv.RenderControl(htmlWrite);
                    string style = @"<style> td { mso-number-format:\@; } </style>";
                    Response.Write(style);
                    Response.Output.Write(stringWrite.ToString());
                    Response.Flush();
                    Response.End();
                }
            }
        }
        /// <summary>
        /// Exports products with condiments only in AInventory mode. In other modes the handler
        /// returns without writing a file. The inner query unions item lines with one line per
        /// condiment whose name contains " +", and the outer query sums them by name, description
        /// and category.
        /// </summary>
        protected void btnExcel3_Click(object sender, EventArgs e)
        {
            string SpExcel = string.Empty;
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
            if (cmbSelectby.Text == "AInventory")
            {
                DTExcel.Clear();
                string Str = string.Empty;
                // Condiment prices are read from the name after the " +" marker. For "Extra Cheese
                // +1.50", INSTR finds the space at position 13 of 18, and RIGHT keeps 18-1-13 = 4
                // characters, "1.50". Each condiment's price is reduced by the line's discount
                // share, discount divided by Amount, then subtracted from the item's SalesAmt and
                // added on the condiment row. With Amount 10, discount 1 and a 1.50 condiment,
                // 1.35 moves from item to condiment.
                Str = "Select Barcode, Name, InventoryDesc, CategoryName, Sum(Qty) as Qty,PriceType,Format(Price, 2) as Price,Format(Sum(ItemDisc), 2) as ItemDisc,Format(Sum(TotalDisc), 2) as TotalDisc,Format(Sum(ActualPSDiscAmount), 2) as PSDisc,Format(Sum(TotalMemberDisc), 2) as TotalMDisc,  Sum(DiscQty) as DiscQty,Format(Sum(DiscAmt), 2) as DiscAmt,Format(Sum(SalesAmt), 2) as SalesAmt,Group1,Group2,Group3,Group4,Group5" +
                "  From(" +
                "   Select T.TransID as TransID, TD.ItemId as ItemID, TD.Barcode as Barcode, TD.Name as Name, TD.InventoryDesc as InventoryDesc, IC.CategoryName as CategoryName, TD.Qty as Qty," +
                "    Case When TD.Pricetype = '0' Then 'Normal Price'" +
                "    When TD.Pricetype = '1' Then 'Manual Price'" +
                "    When TD.Pricetype = '2' Then 'FOC'" +
                "    When TD.Pricetype = '3' Then 'Price 2'" +
                "    When TD.Pricetype = '4' Then 'Price 3'" +
                "    When TD.Pricetype = '5' Then 'Price 4'" +
                "    When TD.Pricetype = '6' Then 'Package Price'" +
                "    End as Pricetype," +
                "  TD.Price as Price," +
                "  TD.ManualDisc as ItemDisc," +
                "  TD.TotalDisc as TotalDisc," +
                "  TD.ActualPSDiscAmount as ActualPSDiscAmount," +
                "  TD.TotalMemberDisc as TotalMemberDisc," +
                "  if ((TD.TotalDisc + TD.TotalMemberDisc + TD.ManualDisc) <> 0,TD.Qty,if (TD.ActualPSDiscAmount <> 0,TD.DiscQty,0)) as DiscQty," +
                "  Format(TD.TotalDisc + TD.TotalMemberDisc + TD.ActualPSDiscAmount + TD.ManualDisc, 2) as DiscAmt," +
                "  Format((TD.TotalDisc + TD.TotalMemberDisc + TD.ActualPSDiscAmount + TD.ManualDisc) / TD.Amount, 2) as TotDiscPerc," +
                "  Format(TD.TaxAmount1 + TD.TaxAmount2 + TD.TaxAmount3 + TD.TaxAmount4 + TD.TaxAmount5 + TD.TaxAmount6 + TD.TaxableAmount, 2) -" +
                "  IFNUll((Select Sum(RIGHT(TDC1.CondimentName, LENGTH(TDC1.CondimentName) - 1 - INSTR(TDC1.CondimentName, ' +')) - (RIGHT(CondimentName, LENGTH(CondimentName) - 1 - INSTR(CondimentName, ' +')) * (TD.TotalDisc + TD.TotalMemberDisc + TD.ActualPSDiscAmount + TD.ManualDisc) / TD.Amount)) as Price" +
                "  From {0}.Trans T1 Left Outer Join {0}.TransDetail TD1 On T1.TransID = TD1.TransID" +
                "  Left Outer Join {0}.TransDetailCondiment TDC1 on TD1.TransID = TDC1.TransID" +
                "  Where T.TransID = T1.TransID" +
                "  And TD.TransID = TD1.TransID" +
                "  And TD1.ItemID = TDC1.ItemID" +
                "  And TD.ItemID = TDC1.ItemID" +
                "  And INSTR(TDC1.CondimentName, ' +') > 0" +
                "  And T1.TransStatus in (2) And TD1.ItemStatus<>1" +
                "  And T.BusinessDate Between @D1 and @D2  ),0) as SalesAmt,Group1,Group2,Group3,Group4,Group5" +
                "   From {0}.Trans T" +
                "   Left Outer Join {0}.TransDetail TD On T.TransID = TD.TransID" +
                "   Left Outer Join {0}.InventoryCategories IC On TD.CategoryNumber = IC.CategoryNumber" +
                "   Where T.TransStatus in (2) And TD.ItemStatus<>1 " +
                "   And T.BusinessDate Between @D1 and @D2  " +
                "" +
                "   Union ALL" +
                "" +
                "   Select T.TransID as TransID,TD.ItemId as ItemID,'Condiment' as Barcode, TDC.CondimentName as Name, TDC.CondimentDesc as InventoryDescription, 'Z-Condiment' as CategoryName, 1 as Qty," +
                "  'Manual Price' as PriceType," +
                "  Format(RIGHT(CondimentName, LENGTH(CondimentName) - 1 - INSTR(CondimentName, ' +')), 2) as Price," +
                "  Format(0, 2) as ItemDisc,Format(0, 2) as TotalDisc,Format(0, 2) as ActualPSDiscount,Format(0, 2) as TotalMemberDisc," +
                "  0 as DiscQty," +
                "  Format(0, 2) as DiscAmt," +
                "  Format((TD.TotalDisc + TD.TotalMemberDisc + TD.ActualPSDiscAmount + TD.ManualDisc) / TD.Amount, 2) as TotDiscPerc," +
                "  Format(RIGHT(CondimentName, LENGTH(CondimentName) - 1 - INSTR(CondimentName, ' +')) - (RIGHT(CondimentName, LENGTH(CondimentName) - 1 - INSTR(CondimentName, ' +')) * (TD.TotalDisc + TD.TotalMemberDisc + TD.ActualPSDiscAmount + TD.ManualDisc) / TD.Amount), 2) as SalesAmt,Group1,Group2,Group3,Group4,Group5" +
                "   From {0}.Trans T" +
                "   Left Outer Join {0}.TransDetail TD On T.TransID = TD.TransID" +
                "   Left Outer Join {0}.TransDetailCondiment TDC on TD.TransID = TDC.TransID" +
                "   Where T.TransStatus in (2) And TD.ItemStatus<>1" +
                "    And TD.ItemID = TDC.ItemID" +
                "   And INSTR(TDC.CondimentName, ' +')> 0" +
                "   And T.BusinessDate Between @D1 and @D2  " +
                "" +
                "  ) as K" +
                "  Group By Name,InventoryDesc,CategoryName" +
                "  Order by CategoryName, Barcode; ";

                // Condiment rows carry the barcode "Condiment" and the category "Z-Condiment".
                // Ordering by category name places them after categories that sort before that
                // text. Only transactions with status 2 are counted.
                string cmdStr = string.Format(Str, BranchName, Session["Branch_HQ"].ToString().Trim());
                MySql.Data.MySqlClient.MySqlParameter[] sp = new MySql.Data.MySqlClient.MySqlParameter[2];
                sp[0] = new MySql.Data.MySqlClient.MySqlParameter("@D1", txtStartDt.Text);
                sp[1] = new MySql.Data.MySqlClient.MySqlParameter("@D2", txtEndDt.Text);
                // Only the two dates are parameters. This export ignores the search boxes.
                DTExcel = ObjMain.NewGetData_DT(cmdStr, sp);


                GridView grdv = new GridView();
                grdv.AllowPaging = false;
                grdv.DataSource = DTExcel;
                grdv.DataBind();

                #region All Product Export
                Response.Clear();
                Response.Buffer = true;
                Response.ContentEncoding = System.Text.Encoding.Unicode;
                Response.BinaryWrite(System.Text.Encoding.Unicode.GetPreamble());
                Response.AddHeader("content-disposition", "attachment;filename=ProductSaleswithCondiments.xls");
                Response.Charset = "";
                Response.ContentType = "application/vnd.ms-excel";
                System.IO.StringWriter stringWrite = new System.IO.StringWriter();
                System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

                for (int i = 0; i < grdv.Rows.Count; i++)
                {
                    grdv.Rows[i].Attributes.Add("class", "textmode");
                }
                grdv.RenderControl(htmlWrite);
                string style = @"<style> td { mso-number-format:\@; } </style>";
                Response.Write(style);
                Response.Output.Write(stringWrite.ToString());
                Response.Flush();
                Response.End();
                #endregion
            }
        }
        /// <summary>
        /// Paging rebinds the report with the new page index. The footer totals are recomputed over
        /// every returned row, not just the visible page. When the dropdown is hidden, the report
        /// reads Branch_HQ.
        /// </summary>
        protected void gvProductsale_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            if (!cmbBranches.Visible)
            {
                gvProductsale.PageIndex = e.NewPageIndex;
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                BindGridview(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
            }
            else
            {
                gvProductsale.PageIndex = e.NewPageIndex;
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                BindGridview(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text);
            }
        }
        /// <summary>
        /// Copies the key and name of the first checked row in grv into txtID and txtName, which
        /// are the exact values BindGridview and the exports filter on. Unchecked rows before it
        /// clear both boxes. With nothing checked, both boxes end empty.
        /// </summary>
        protected void CheckBox_Changed(object sender, EventArgs e)
        {

            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[2] { new DataColumn("Name"),
                                          new DataColumn("Country")});
            foreach (GridViewRow row in grv.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    // The row template must contain chkSelect, lblrow1 and lblrow2. If one is not
                    // found, the as-cast yields null and the property read that follows throws.
                    CheckBox chkRow = (row.Cells[0].FindControl("chkSelect") as CheckBox);
                    if (chkRow.Checked)
                    {
                        string id = (row.Cells[1].FindControl("lblrow1") as Label).Text;
                        string name = (row.Cells[2].FindControl("lblrow2") as Label).Text;
                        string desc = (row.Cells[2].FindControl("lblrow3") as Label).Text;

                        txtID.Text = id;
                        txtName.Text = name;
                        break;
                    }
                    else
                    {
                        txtID.Text = "";
                        txtName.Text = "";
                    }
                }
            }
        }
        /// <summary>
        /// Changing the mode clears both boxes, since a key from one mode, such as a barcode, does
        /// not match the column another mode filters on.
        /// </summary>
        protected void cmbSelectby_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtID.Text = "";
            txtName.Text = "";
        }
        /// <summary>
        /// Exports a condiment count per month for the current calendar year: one row per condiment
        /// name, with twelve month columns. The date boxes and search boxes are not used. Twelve
        /// UNION ALL branches each count one month and put zeros in the other columns, and the
        /// outer SUM folds them into one row. Three uses in January and two in March give Jan_Qty
        /// 3, Mar_Qty 2 and 0 elsewhere.
        /// </summary>
        protected void btnMonthlycondiment_Click(object sender, EventArgs e)
        {
            string SpExcel = string.Empty;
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
            string Str = string.Empty;




            // FD and LD come from the database clock: the first day of the current year and the
            // last day of its December, formatted with a two-digit year ('%y-%m-%d'). Both are
            // pasted into the SQL between quotes.
            string FD = ObjMain.ExecuteScalar("  SELECT  DATE_FORMAT(MAKEDATE(year(now()),1),'%y-%m-%d') FD;");
            string LD = ObjMain.ExecuteScalar("SELECT  DATE_FORMAT(LAST_DAY(DATE_ADD(CURDATE(), INTERVAL 12-MONTH(CURDATE()) MONTH)),'%y-%m-%d') AS LD ;");



            // Each branch counts lines with transaction status 2, 3 or 4, item status 0 and a
            // non-null condiment name, restricted both to FD through LD and to the month number.
            // TransDetailCondiment is joined to TransDetail on TransID only.
            Str = " Select K.CondimentName as CondimentName, Sum(K.Jan_Qty) as Jan_Qty,Sum(K.Feb_Qty) as Feb_Qty,Sum(K.Mar_Qty) as Mar_Qty,Sum(K.Apr_Qty) as Apr_Qty,Sum(K.May_Qty) as May_Qty, Sum(K.Jun_Qty) as Jun_Qty, Sum(K.Jul_Qty) as Jul_Qty,Sum(K.Aug_Qty) as Aug_Qty,Sum(K.Sep_Qty) as Sep_Qty,Sum(K.Oct_Qty) as Oct_Qty,Sum(K.Nov_Qty) as Nov_Qty,Sum(K.Dec_Qty) as Dec_Qty" +
             "  From(Select TDC.CondimentName As CondimentName, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty" +
             "  From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID" +
             " Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID" +
             "  Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null" +
             "  And T.BusinessDate Between '" + FD + "' And '" + LD + "' And Month(T.BusinessDate) = '01'" +
             " Group by TDC.CondimentName" +
             "  union all Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty" +
             "  From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID" +
             "  Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID" +
             "  Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null" +
             "  And T.BusinessDate Between '" + FD + "' And '" + LD + "'" +
             "  And Month(T.BusinessDate) = '02'" +
             "  Group by TDC.CondimentName " +
             "  union all" +
             "  Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty" +
             "  From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID" +
             "  Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID" +
             "  Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null" +
             "  And T.BusinessDate Between '" + FD + "' And '" + LD + "'" +
             "  And Month(T.BusinessDate) = '03'" +
             "  Group by TDC.CondimentName " +
             "  union all" +
             "  Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Apr_Qty, 0 as May_Qty," +
             "  0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty" +
             "  From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID" +
             "  Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID" +
             "  Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null" +
             "  And T.BusinessDate Between '" + FD + "' And '" + LD + "'" +
             "  And Month(T.BusinessDate) = '04'" +
             "  Group by TDC.CondimentName" +
             "  union All" +
             "  Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as May_Qty," +
             "  0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty" +
             "  From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID" +
             "  Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID" +
             "  Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null" +
             "  And T.BusinessDate Between '" + FD + "' And '" + LD + "' " +
             "  And Month(T.BusinessDate) = '05'" +
             "  Group by TDC.CondimentName" +
             "  union all" +
             "  Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty," +
             "  IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty" +
             "  From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID" +
             "  Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID" +
             "  Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null" +
             "  And T.BusinessDate Between '" + FD + "' And '" + LD + "'" +
             "  And Month(T.BusinessDate) = '06'" +
             "  Group by TDC.CondimentName" +
             "  Union All" +
             "  Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty," +
             "  IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty" +
             "  From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID" +
             "   Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID" +
             "  Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null" +
             "  And T.BusinessDate Between '" + FD + "' And '" + LD + "'" +
             "  And Month(T.BusinessDate) = '07'" +
             "  Group by TDC.CondimentName" +
             "  Union All" +
             "  Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty," +
             "  IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty" +
             "  From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID" +
             "  Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID" +
             "   Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null" +
             "  And T.BusinessDate Between '" + FD + "' And '" + LD + "'" +
             "  And Month(T.BusinessDate) = '08'" +
             "  Group by TDC.CondimentName" +
             "  Union All" +
             "  Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty," +
             "  IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty" +
             "  From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID" +
             "  Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID" +
             "  Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null" +
             "  And T.BusinessDate Between '" + FD + "' And '" + LD + "'" +
             "  And Month(T.BusinessDate) = '09'" +
             "  Group by TDC.CondimentName" +
             "  Union All" +
             "  Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty, 0 as Sep_Qty," +
             "  IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Oct_Qty, 0 as Nov_Qty, 0 as Dec_Qty" +
             "  From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID" +
             "  Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID" +
             "  Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null" +
             "  And T.BusinessDate Between '" + FD + "' And '" + LD + "'" +
             "  And Month(T.BusinessDate) = '10'" +
             "  Group by TDC.CondimentName" +
             "  Union All" +
             "  Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty," +
             "  0 as Aug_Qty, 0 as Sep_Qty, 0 as Oct_Qty, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Nov_Qty, 0 as Dec_Qty" +
             "  From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID" +
             "  Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID" +
             "  Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null" +
             "  And T.BusinessDate Between '" + FD + "' And '" + LD + "'" +
             "  And Month(T.BusinessDate) = '11'" +
             "  Group by TDC.CondimentName" +
             "  Union All" +
             "  Select TDC.CondimentName As CondimentName, 0 as Jan_Qty, 0 as Feb_Qty, 0 as Mar_Qty, 0 as Apr_Qty, 0 as May_Qty, 0 as Jun_Qty, 0 as Jul_Qty, 0 as Aug_Qty," +
             "  0 as Sep_Qty, 0 as Oct_Qty, 0 as Nov_Qty, IF(Count(TDC.CondimentName) Is Null, 0, Count(TDC.CondimentName)) as Dec_Qty" +
             "  From {0}.TransDetail TD Left Outer Join {0}.Trans T On TD.TransID = T.TransID" +
             "  Left Outer Join {0}.TransDetailCondiment TDC On TD.TransID = TDC.TransID" +
             "  Where T.TransStatus in (2, 3, 4) And TD.ItemStatus = 0 And TDC.CondimentName is not null" +
             "  And T.BusinessDate Between '" + FD + "' And '" + LD + "'" +
             "  And Month(T.BusinessDate) = '12'" +
             "  Group by TDC.CondimentName" +
             "  ) as K" +
             "  Group By K.CondimentName; ";




            // Only {0} is filled, and the query takes no parameters, so GetData_DT is used rather
            // than NewGetData_DT.
            string cmdStr = string.Format(Str, BranchName);

            DTExcel = ObjMain.GetData_DT(cmdStr);


            GridView grdv = new GridView();
            grdv.AllowPaging = false;
            grdv.DataSource = DTExcel;
            grdv.DataBind();

            #region All Product Export
            // This uses the same HTML-as-spreadsheet output as the other exports, written as
            // UTF-16 with a byte order mark under the name MonthlyCondiment.xls. Response.End ends
            // the request after the flush.
            Response.Clear();
            Response.Buffer = true;
            Response.ContentEncoding = System.Text.Encoding.Unicode;
            Response.BinaryWrite(System.Text.Encoding.Unicode.GetPreamble());
            Response.AddHeader("content-disposition", "attachment;filename=MonthlyCondiment.xls");
            Response.Charset = "";
            Response.ContentType = "application/vnd.ms-excel";
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

            for (int i = 0; i < grdv.Rows.Count; i++)
            {
                grdv.Rows[i].Attributes.Add("class", "textmode");
            }
            grdv.RenderControl(htmlWrite);
            string style = @"<style> td { mso-number-format:\@; } </style>";
            Response.Write(style);
            Response.Output.Write(stringWrite.ToString());
            Response.Flush();
            Response.End();
            #endregion



        }

    }
}
