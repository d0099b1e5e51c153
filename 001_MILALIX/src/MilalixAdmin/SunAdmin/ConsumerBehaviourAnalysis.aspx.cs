using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using System.Web.UI.DataVisualization.Charting;
using Microsoft.Security.Application;
using Newtonsoft.Json;
using System.Drawing;

namespace MILALIX
{
    public partial class ConsumerBehaviourAnalysis : System.Web.UI.Page
    {
        #region

        /// <summary>
        /// Used in the single-branch path of Page_Load to turn Session["Cd_Id"] into a company id,
        /// then an HQ value and the branch full name shown in lblBranchAliasName, and in ActiveCall
        /// to fetch the first branch of the HQ.
        /// </summary>
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();

        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        /// <summary>
        /// S receives the result of each ExecuteNonQuery call on this page, including UPDATEBRANCH
        /// and the DROP/CREATE VIEW statements of the report loaders.
        /// </summary>
        int K = 0, L = 0, S = 0;
        /// <summary>
        /// Both strings are read from configuration when the page instance is created. ConStr_Rds
        /// ("ConRDS") opens the MySQL connections in the report loaders, GridView2_RowDataBound and
        /// the chart helpers; the static web methods look up the same "ConRDS" entry themselves
        /// because they have no page instance.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Page fields are initialised for each request, so these timestamps reflect the moment
        /// this request's page object was built. Curr_DateOnly uses yyyy-MM-dd, the form the
        /// reports compare against Date(TransDate) in MySQL.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();

        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        CLS_DL.MYSQLCLOUD ObjMainCloud = new CLS_DL.MYSQLCLOUD();
        DataTable DT = new DataTable();
        DataTable Dt1 = new DataTable();
        /// <summary>
        /// Dt2 is shared by every data row of GridView2. GridView2_RowDataBound clears it, refills
        /// it for one customer and binds the child grid at once, so each child renders its own rows
        /// before the next row reuses the table.
        /// </summary>
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        DataTable DTProductSale = new DataTable();

        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;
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
        string L_ConsumerBehaviourAnalysis = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;

        /// <summary>
        /// FDate and TDate are copied from txtFromDt and txtToDt just before each loader call, so a
        /// report always uses the dates currently in the text boxes, not those of an earlier
        /// postback.
        /// </summary>
        string BraNam = "", FDate = "", TDate = "";
        string BranchAlias = string.Empty;

        string Vw_Chk = string.Empty;
        DateTime MonthstartDt;
        /// <summary>
        /// Receives the Google chart script built by BindChartItemwiseQty. As an instance field it
        /// starts empty on each request and grows with every Append in that request.
        /// </summary>
        StringBuilder str = new StringBuilder();
        string sWhereCondition = string.Empty;
        #endregion


        #region Page_Load

        /// <summary>
        /// Runs on every request, first load and postback alike. Fixed steps run first (page id,
        /// hidden field, default dates), then the login check, then exactly one of four branches
        /// chosen by the session flags. Branch loading and ActiveCall run only on the first load,
        /// because the dropdown keeps its items and selection in view state across postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // PID identifies this page to GetPageRightsDetailsPid and GetPageRightsDetailsPIDNew,
            // which return the Acess_status, Read_Access, Write_Access and IDwld_Access columns
            // for the user on this page.
            PID = "41";
            // Copies the selected report type into the hidden field on every request, so client
            // script sees which report (Itemwise, Categorywise or Memberwise) is on screen even
            // when no generate click happened in this postback.
            hidDropdownValue.Value = CmbSelect.SelectedItem.Text;
            if (!IsPostBack)
            {
                // Setting the defaults only when IsPostBack is false keeps dates the user typed
                // from being reset to today on later postbacks.
                txtFromDt.Text = Curr_DateOnly;
                txtToDt.Text = Curr_DateOnly;

            }
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect with a URL only ends the response, so no code below runs for a
            // request without Session["UserName"].
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }


            // Super-admin with empty PortalTypeId and multi-branch access. Convert.ToBoolean on a
            // null session value returns false, so a missing flag behaves like "not set". The
            // order matters: the dropdown must be filled before ActiveCall, which selects an item
            // in it by text.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();

                    // Reads the branch schema last stored for this user in portaldb.usermaster;
                    // ActiveCall reads the same column again and resolves it fully.
                    string Query1 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Query1);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }

                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Super-admin without multi-branch: the dropdown is filled once, and on every
                // request cd_BranchAlias becomes the display text of whichever item is selected.
                // No rights or license check runs on this path.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch users who are not super-admin get their own branch list, then
                // ActiveCall picks and selects the active branch and applies page and license
                // rights.
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || (Convert.ToBoolean(Session["IsSuperAdmin"]) == false)) && (Convert.ToBoolean(Session["IsMultiBranch"]) == false))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Resolves the company id from the session's cd id, then the HQ for that company,
                // then the full branch name for Session["Branch_HQ"]; the result only feeds the
                // label below.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                // Produces text of the form "Branch Name - <full name>", with non-breaking spaces
                // around the dash, rendered as HTML by the label.
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // page level Rights for user start

                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);

                // Rights are copied into the session only when a rights row exists. With no row,
                // the check below reads whatever Session["Page_Acess"] already held from an
                // earlier request.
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
                // This path does not load the license itself, so
                // Session["L_ConsumerBehaviourAnalysis"] must already be set. A value of "N" for
                // either the license or page access sends the user to DeniedPage.aspx before any
                // report control is shown.
                if (Session["L_ConsumerBehaviourAnalysis"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Checked only on the first load. Without download access the user gets a
                        // browser alert and btnGenerate keeps its markup visibility; with access
                        // the generate button is made visible.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGenerate.Visible = true;
                            if (cmbBranches.Visible == false)
                            {

                            }
                        }
                    }
                }
            }
            else
            {

            }
        }

        #endregion


        #region Active db Call


        /// <summary>
        /// Resolves the active branch and applies rights for multi-branch users. It reads the
        /// stored ActiveValue, falling back to the HQ's first branch when it is empty. If that
        /// value names the row with branchID 1 in its own branches table, it swaps to the first
        /// branch and saves the swap. It then selects the matching dropdown item, loads page rights
        /// for the branch id, derives the portal type from company and invoice details to read the
        /// license flag, and redirects to DeniedPage.aspx when either check is "N".
        /// </summary>
        public void ActiveCall()
        {
            #region ACTIVE DB CALL

            string Query2 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Query2);
            // An empty ActiveValue means no branch has been stored for the user yet, so the first
            // branch under Session["Branch_HQ"] is used.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }
            // The active value is used both as the database qualifier and as the branch name being
            // looked up. A non-empty result means the stored value is the branch whose branchID is
            // 1 in its own schema.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
            if (ISHQ != "")
            {
                // The replacement is written back to usermaster through UPDATEBRANCH, so the next
                // ActiveCall reads the first branch directly and the lookup above returns empty.
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            // Turns the schema alias into the full display name and back into the real value; the
            // full name is the text used to select the dropdown item next.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when no item has this text, so the full name must be one of
            // the items bound by LoadBranchName or LoadBranchName4SuperAdmin; that is why those
            // loaders run before ActiveCall.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            // page level Rights for user start

            if (Branchidval != "")
            {
                // An empty branch id falls back to Session["Fistbranch"] in the else branch, so
                // rights are always looked up for some branch.
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }
            // page level Rights for user End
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
            // Combines the selected item's value (its Branchid, from DataValueField) with the
            // alias to find the company row, then that company's portal type. The portal type
            // selects the license row read next.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            // Session["L_ConsumerBehaviourAnalysis"] is updated only when a license row is found;
            // otherwise the check below uses the session's earlier value.
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_ConsumerBehaviourAnalysis = DtLicense.Rows[0]["CONSUMERBEHAVIOURANALYSIS"].ToString();
                Session["L_ConsumerBehaviourAnalysis"] = L_ConsumerBehaviourAnalysis;
            }
            if (Session["L_ConsumerBehaviourAnalysis"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // After the checks pass, cd_BranchAlias holds the selected item's display text,
                // replacing the alias assigned above.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }

            #endregion
        }

        #endregion

        #region Load

        /// <summary>
        /// Binds the user's branches with branchfullname as text and Branchid as value. "Select
        /// Branch" is inserted at index 0 after binding so it appears first; its text and value are
        /// both that string. With no rows the dropdown is left untouched.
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
        /// Same binding as LoadBranchName, but over the super-admin branch list.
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
        /// Persists the given schema name as the user's ActiveValue in portaldb.usermaster.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as-cast yields null when Session["UserId"] holds anything other than a string,
            // so a non-string user id is treated like a missing session and redirected to
            // Login.aspx.
            if (!String.IsNullOrEmpty(Session["UserId"] as String))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue + "";
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        #endregion

        #region Generate Reports

        /// <summary>
        /// Keeps the hidden field in step with the report type as soon as the selection changes,
        /// before any report is generated.
        /// </summary>
        protected void cmbSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            hidDropdownValue.Value = CmbSelect.SelectedItem.Text;
        }

        /// <summary>
        /// Chooses the schema and the report loader. The branch alias comes from
        /// Session["Branch_HQ"] when the dropdown is hidden, or from resolving the selected full
        /// name when it is shown. Both paths clear the grids, set the result caption, store the
        /// schema in Session["ACTIVEDB"] and register MainCall. Each loader recomputes the alias
        /// from the same dropdown rule, so the argument passed here does not change the schema it
        /// uses.
        /// </summary>
        protected void btnGenerate_Click(object sender, EventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }
            if (cmbBranches.Visible == false)
            {
                btnGenerate.Visible = true;
                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + txtFromDt.Text + "&nbsp;&nbsp to &nbsp;&nbsp;" + txtToDt.Text;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px");
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;
                // Both grids are emptied first, so after switching report type the grid of the
                // previous report is not left showing beside the new one.
                GridView1.DataSource = null;
                GridView1.DataBind();
                GridView2.DataSource = null;
                GridView2.DataBind();

                // Only these three texts produce a report; any other CmbSelect text leaves both
                // grids empty.
                if (CmbSelect.SelectedItem.Text == "Itemwise")
                {
                    // The chart web methods take their schema from Session["ACTIVEDB"]. It is set,
                    // and the loader rebuilds the CRM view, during this request, so both are in
                    // place when MainCall runs in the browser after the response.
                    Session["ACTIVEDB"] = BranchAlias;
                    hidDropdownValue.Value = CmbSelect.SelectedItem.Text;
                    // The final true makes ScriptManager wrap "MainCall();" in script tags. The
                    // key "text" with the page type identifies the registration, so registering
                    // again with the same key in one request adds nothing.
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "MainCall();", true);
                    LoadItemwiseRpt(Session["Branch_HQ"].ToString(), FDate, TDate);
                }
                else if (CmbSelect.SelectedItem.Text == "Categorywise")
                {
                    Session["ACTIVEDB"] = BranchAlias;
                    hidDropdownValue.Value = CmbSelect.SelectedItem.Text;
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "MainCall();", true);
                    LoadCategorywiseRpt(Session["Branch_HQ"].ToString(), FDate, TDate);
                }

                else if (CmbSelect.SelectedItem.Text == "Memberwise")
                {
                    Session["ACTIVEDB"] = BranchAlias;
                    hidDropdownValue.Value = CmbSelect.SelectedItem.Text;
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "MainCall();", true);
                    LoadMemberwiseRpt(Session["Branch_HQ"].ToString(), FDate, TDate);
                }
            }
            else if (cmbBranches.Visible == true)
            {
                // Dropdown path: the caption, grid reset and report choice match the
                // hidden-dropdown path, but the loader receives the alias resolved from the
                // selected full name.
                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + txtFromDt.Text + "&nbsp;&nbsp to &nbsp;&nbsp;" + txtToDt.Text;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px");
                // cd_BranchAlias is resolved from the same text with the same call as BranchAlias
                // above, so both hold the same schema here.
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;
                GridView1.DataSource = null;
                GridView1.DataBind();
                GridView2.DataSource = null;
                GridView2.DataBind();

                if (CmbSelect.SelectedItem.Text == "Itemwise")
                {
                    Session["ACTIVEDB"] = BranchAlias;
                    hidDropdownValue.Value = CmbSelect.SelectedItem.Text;
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "MainCall();", true);
                    LoadItemwiseRpt(cd_BranchAlias, FDate, TDate);
                }
                else if (CmbSelect.SelectedItem.Text == "Categorywise")
                {
                    Session["ACTIVEDB"] = BranchAlias;
                    hidDropdownValue.Value = CmbSelect.SelectedItem.Text;
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "MainCall();", true);
                    LoadCategorywiseRpt(cd_BranchAlias, FDate, TDate);
                }
                else if (CmbSelect.SelectedItem.Text == "Memberwise")
                {
                    Session["ACTIVEDB"] = BranchAlias;
                    hidDropdownValue.Value = CmbSelect.SelectedItem.Text;
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "MainCall();", true);
                    LoadMemberwiseRpt(cd_BranchAlias, FDate, TDate);
                }
            }
        }

        #endregion

        #region Itemwise Report

        /// <summary>
        /// Builds the item-wise report. It resolves the schema, sets sWhereCondition from
        /// cmbSelectby, recreates the CRM view for D1..D2 and, for the AInventory, Category and
        /// SInventory filters, groups the view by barcode into GridView1 with quantity and amount
        /// shares. For any other filter GridView1 is cleared.
        /// </summary>
        public void LoadItemwiseRpt(string BranchAlias, string D1, string D2)
        {
            // Overrides the BranchAlias argument: the schema is always taken from the session or
            // the current dropdown selection.
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }
            // Category filters on CategoryNumber and SInventory on Barcode, both against
            // @SearchVal, which is txtID; AInventory adds no condition.
            if (cmbSelectby.Text == "AInventory")
            {
            }
            else if (cmbSelectby.Text == "Category")
            {
                sWhereCondition = " and CategoryNumber = @SearchVal ";
            }
            else if (cmbSelectby.Text == "SInventory")
            {
                sWhereCondition = " and Barcode = @SearchVal ";
            }
            else
            {
                if (txtName.Text.Trim() != "")
                {
                    sWhereCondition = "And I." + cmbSelectby.Text.Trim() + " = @SearchVa2";
                }
            }

            MySqlConnection myCon = new MySqlConnection(ConStr_Rds);
            myCon.Open();

            // The view name is fixed per schema, so generating any report replaces the CRM view
            // built by an earlier report on the same schema, and every later reader (child grids,
            // chart web methods) sees the range of the most recent build.
            string Query = "DROP VIEW IF EXISTS " + BranchAlias + ".`CRM`;";
            S = ObjMain.ExecuteNonQuery(Query);

            // The view keeps transactions with TransStatus 2 and a non-empty CustomerNumber,
            // joined to their detail lines with ItemStatus 0 and to category names. Testing
            // TD.ItemStatus in the WHERE drops transactions with no detail rows, since NULL fails
            // the comparison; the category join stays optional, so CategoryName can be NULL. The
            // escaped dates are written into the view text itself.
            Query = "CREATE VIEW " + BranchAlias + ".CRM AS " +
                             " Select T.TransID as TransID, T.TransNo as TransNo, T.TransDate as TransDate, T.CustomerNumber as CustomerNumber, T.Total as Total, " +
                             " TD.Barcode as Barcode, TD.Name as Name, TD.InventoryDesc as InventoryDesc, TD.CategoryNumber as CategoryNumber,  " +
                             " IC.CategoryName as CategoryName, TD.Group1 as Group1,TD.Group2 as Group2,TD.Group3 as Group3,TD.Group4 as Group4,TD.Group5 as Group5, " +
                             " TD.Qty as Qty, TD.PriceType as PriceType,TD.Price as Price,TD.Amount as Amount,  " +
                             " TD.TaxAmount1 as TaxAmount1,TD.TaxAmount2 as TaxAmount2,TD.TaxAmount3 as TaxAmount3,TD.TaxAmount4 as TaxAmount4,TD.TaxAmount5 as TaxAmount5," +
                             " TD.TaxAmount6 as TaxAmount6,TD.TaxableAmount as TaxableAmount, TD.ManualDisc as ManualDisc,  TD.MemberDisc as MemberDisc,TD.TotalDisc as TotalDisc, " +
                             " TD.TotalMemberDisc as TotalMemberDisc, TD.TotalPSDisc as TotalPSDisc,TD.UnitCost as UnitCost From " + BranchAlias + ".Trans T Left Outer Join " + BranchAlias + ".TransDetail TD  " +
                             " On T.TransID = TD.TransID Left Outer Join " + BranchAlias + ".InventoryCategories IC on TD.CategoryNumber = IC.CategoryNumber Where " +
                             " Date(T.TransDate) Between '" + MySqlHelper.EscapeString(D1) + "' and '" + MySqlHelper.EscapeString(D2) + "'  And T.TransStatus in (2) And TD.ItemStatus = 0 And T.CustomerNumber <> '' Order By 1;";
            // The view is created before the aggregate runs; reading {0}.CRM below depends on this
            // step having succeeded.
            S = ObjMain.ExecuteNonQuery(Query);

            // The totals subquery T has no date filter and no sWhereCondition, so percentages are
            // shares of the whole view. Example: item A with Qty 3 and item B with Qty 1 give TQty
            // 4, so A shows Round(3*100/4, 2) = 75 with a "%" appended. With a Category filter,
            // the rows shrink but the denominator does not. A zero total makes the division NULL
            // in MySQL, and Concat then yields NULL.
            if (cmbSelectby.Text == "AInventory" || cmbSelectby.Text == "Category" || cmbSelectby.Text == "SInventory")
            {
                string Query1 = "Select Barcode as Barcode, Name as Name, InventoryDesc as InventoryDesc, Sum(Qty) as Qty, " +
                          " Concat(Round(Sum(Qty) * 100 / T.TQty, 2),'%') as QtyPercentage, " +
                          " Round(Sum(Amount),2) Amount," +
                          " Concat(Round(Sum(Amount) * 100 / T.TAmount, 2),'%') as AmountPercentage" +
                          " From {0}.CRM Cross Join" +
                          " (Select Sum(Qty) as TQty, Sum(Amount) as TAmount From {0}.CRM ) T " +
                          " Where Date(TransDate) Between @D1 and @D2 " + sWhereCondition + "  Group by Barcode;";

                DataTable DtData1 = new DataTable();

                // string.Format inserts the schema name at both {0} places; the query has no other
                // braces, so nothing else is changed.
                string LFormData1 = string.Format(Query1, BranchAlias);

                // @SearchVal is the trimmed txtID, filled by hand or by checking a row in the
                // search grid; it matters only when sWhereCondition refers to it.
                MySqlParameter[] ArdataParamList =
                 {
                new MySqlParameter("@D1",D1),
                new MySqlParameter("@D2",D2),
                new MySqlParameter("@SearchVal", txtID.Text.Trim()),
                 };

                DtData1 = ObjMain.NewGetData_DT(LFormData1, ArdataParamList);
                // GridView1 is bound directly; its paging handler calls the loader again, which
                // rebuilds the view and reruns this query.
                GridView1.DataSource = DtData1;
                GridView1.DataBind();
            }
            else
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
            }
            myCon.Close();


        }



        #endregion

        #region Categorywise Report

        /// <summary>
        /// Same flow as LoadItemwiseRpt, but groups by CategoryName, so quantity and amount shares
        /// are per category. Lines with no matching category fall into one NULL group.
        /// </summary>
        public void LoadCategorywiseRpt(string BranchAlias, string D1, string D2)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }
            if (cmbSelectby.Text == "AInventory")
            {
            }
            else if (cmbSelectby.Text == "Category")
            {
                sWhereCondition = " and CategoryNumber = @SearchVal ";
            }
            else if (cmbSelectby.Text == "SInventory")
            {
                sWhereCondition = " and Barcode = @SearchVal ";
            }
            else
            {
                if (txtName.Text.Trim() != "")
                {
                    sWhereCondition = "And I." + cmbSelectby.Text.Trim() + " = @SearchVa2";
                }
            }

            MySqlConnection myCon = new MySqlConnection(ConStr_Rds);
            myCon.Open();

            string Query = "DROP VIEW IF EXISTS " + BranchAlias + ".`CRM`;";
            S = ObjMain.ExecuteNonQuery(Query);

            Query = "CREATE VIEW " + BranchAlias + ".CRM AS " +
                             " Select T.TransID as TransID, T.TransNo as TransNo, T.TransDate as TransDate, T.CustomerNumber as CustomerNumber, T.Total as Total, " +
                             " TD.Barcode as Barcode, TD.Name as Name, TD.InventoryDesc as InventoryDesc, TD.CategoryNumber as CategoryNumber,  " +
                             " IC.CategoryName as CategoryName, TD.Group1 as Group1,TD.Group2 as Group2,TD.Group3 as Group3,TD.Group4 as Group4,TD.Group5 as Group5, " +
                             " TD.Qty as Qty, TD.PriceType as PriceType,TD.Price as Price,TD.Amount as Amount,  " +
                             " TD.TaxAmount1 as TaxAmount1,TD.TaxAmount2 as TaxAmount2,TD.TaxAmount3 as TaxAmount3,TD.TaxAmount4 as TaxAmount4,TD.TaxAmount5 as TaxAmount5," +
                             " TD.TaxAmount6 as TaxAmount6,TD.TaxableAmount as TaxableAmount, TD.ManualDisc as ManualDisc,  TD.MemberDisc as MemberDisc,TD.TotalDisc as TotalDisc, " +
                             " TD.TotalMemberDisc as TotalMemberDisc, TD.TotalPSDisc as TotalPSDisc,TD.UnitCost as UnitCost From " + BranchAlias + ".Trans T Left Outer Join " + BranchAlias + ".TransDetail TD  " +
                             " On T.TransID = TD.TransID Left Outer Join " + BranchAlias + ".InventoryCategories IC on TD.CategoryNumber = IC.CategoryNumber Where " +
                             " Date(T.TransDate) Between '" + MySqlHelper.EscapeString(D1) + "' and '" + MySqlHelper.EscapeString(D2) + "'  And T.TransStatus in (2) And TD.ItemStatus = 0 And T.CustomerNumber <> '' Order By 1;";
            S = ObjMain.ExecuteNonQuery(Query);

            if (cmbSelectby.Text == "AInventory" || cmbSelectby.Text == "Category" || cmbSelectby.Text == "SInventory")
            {
                // Same cross-join share calculation as the item-wise report, with the whole-view
                // totals as denominator.
                string Query1 = "Select CategoryName as CategoryName, Sum(Qty) as Qty, " +
                                " Concat(Round(Sum(Qty) * 100 / T.TQty, 2), '%') as QtyPercentage, " +
                                " Round(Sum(Amount), 2) Amount, " +
                                " Concat(Round(Sum(Amount) * 100 / T.TAmount, 2), '%') as AmountPercentage" +
                              " From {0}.CRM Cross Join" +
                              " (Select Sum(Qty) as TQty, Sum(Amount) as TAmount From {0}.CRM ) T " +
                          " Where Date(TransDate) Between @D1 and @D2 " + sWhereCondition + "  Group by CategoryName;";

                DataTable DtData1 = new DataTable();

                string LFormData1 = string.Format(Query1, BranchAlias);

                MySqlParameter[] ArdataParamList =
                 {
                new MySqlParameter("@D1",D1),
                new MySqlParameter("@D2",D2),
                new MySqlParameter("@SearchVal", txtID.Text.Trim())
                 };

                DtData1 = ObjMain.NewGetData_DT(LFormData1, ArdataParamList);
                GridView1.DataSource = DtData1;
                GridView1.DataBind();

            }
            else
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
            }
            myCon.Close();
        }


        #endregion

        #region Memberwise Report

        /// <summary>
        /// Builds the member-wise report. It resolves the schema, adds a Customer filter on
        /// CustomerNumber to the item and category filters, recreates the CRM view, and sums
        /// quantity, the first three tax amounts, discounts and amount per customer into GridView2.
        /// Grand totals are computed in C# and placed in the footers before binding.
        /// </summary>
        public void LoadMemberwiseRpt(string BranchAlias, string D1, string D2)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }
            if (cmbSelectby.Text == "AInventory")
            {
            }
            else if (cmbSelectby.Text == "Category")
            {
                sWhereCondition = " and CategoryNumber = @SearchVal ";
            }
            else if (cmbSelectby.Text == "SInventory")
            {
                sWhereCondition = " and Barcode = @SearchVal ";
            }
            else if (cmbSelectby.Text == "Customer")
            {
                // Only the member-wise report accepts "Customer", matching the customer list that
                // the search panel offers.
                sWhereCondition = " and CustomerNumber = @SearchVal ";
            }
            else
            {
                if (txtName.Text.Trim() != "")
                {
                    sWhereCondition = "And I." + cmbSelectby.Text.Trim() + " = @SearchVa2";
                }
            }

            MySqlConnection myCon = new MySqlConnection(ConStr_Rds);
            myCon.Open();

            string Query = "DROP VIEW IF EXISTS " + BranchAlias + ".`CRM`;";
            S = ObjMain.ExecuteNonQuery(Query);

            Query = "CREATE VIEW " + BranchAlias + ".CRM AS " +
                             " Select T.TransID as TransID, T.TransNo as TransNo, T.TransDate as TransDate, T.CustomerNumber as CustomerNumber, T.Total as Total, " +
                             " TD.Barcode as Barcode, TD.Name as Name, TD.InventoryDesc as InventoryDesc, TD.CategoryNumber as CategoryNumber,  " +
                             " IC.CategoryName as CategoryName, TD.Group1 as Group1,TD.Group2 as Group2,TD.Group3 as Group3,TD.Group4 as Group4,TD.Group5 as Group5, " +
                             " TD.Qty as Qty, TD.PriceType as PriceType,TD.Price as Price,TD.Amount as Amount,  " +
                             " TD.TaxAmount1 as TaxAmount1,TD.TaxAmount2 as TaxAmount2,TD.TaxAmount3 as TaxAmount3,TD.TaxAmount4 as TaxAmount4,TD.TaxAmount5 as TaxAmount5," +
                             " TD.TaxAmount6 as TaxAmount6,TD.TaxableAmount as TaxableAmount, TD.ManualDisc as ManualDisc,  TD.MemberDisc as MemberDisc,TD.TotalDisc as TotalDisc, " +
                             " TD.TotalMemberDisc as TotalMemberDisc, TD.TotalPSDisc as TotalPSDisc,TD.UnitCost as UnitCost From " + BranchAlias + ".Trans T Left Outer Join " + BranchAlias + ".TransDetail TD  " +
                             " On T.TransID = TD.TransID Left Outer Join " + BranchAlias + ".InventoryCategories IC on TD.CategoryNumber = IC.CategoryNumber Where " +
                             " Date(T.TransDate) Between '" + MySqlHelper.EscapeString(D1) + "' and '" + MySqlHelper.EscapeString(D2) + "'  And T.TransStatus in (2) And TD.ItemStatus = 0 And T.CustomerNumber <> '' Order By 1;";
            S = ObjMain.ExecuteNonQuery(Query);


            // No percentage columns here, so the query needs no totals cross join; rows come back
            // ordered by CustomerNumber.
            if (cmbSelectby.Text == "AInventory" || cmbSelectby.Text == "Category" || cmbSelectby.Text == "SInventory" || cmbSelectby.Text == "Customer")
            {
                // ManualDisc is returned as ItemDisc; the footer loop and GridView2's columns read
                // that alias.
                string Query1 = "Select CustomerNumber, Sum(Qty) as Qty, " +
                                " Round(Sum(TaxAmount1), 2) as TaxAmount1, " +
                                " Round(Sum(TaxAmount2), 2) as TaxAmount2, " +
                                " Round(Sum(TaxAmount3), 2) as TaxAmount3, " +
                                " Round(Sum(ManualDisc), 2) as ItemDisc, " +
                                " Round(Sum(MemberDisc), 2) as MemberDisc, " +
                                " Round(Sum(TotalDisc), 2) as TotalDisc, " +
                                " Round(Sum(Amount), 2) as Amount" +
                                " From {0}.CRM " +
                          " Where Date(TransDate) Between @D1 and @D2 " + sWhereCondition + "  Group by CustomerNumber Order by CustomerNumber;";

                DataTable DtData1 = new DataTable();

                string LFormData1 = string.Format(Query1, BranchAlias);

                MySqlParameter[] ArdataParamList =
                 {
                new MySqlParameter("@D1",D1),
                new MySqlParameter("@D2",D2),
                new MySqlParameter("@SearchVal", txtID.Text.Trim())
                 };

                DtData1 = ObjMain.NewGetData_DT(LFormData1, ArdataParamList);
                // DataSource is set now, but DataBind waits until the footer texts are set,
                // because column footer text is rendered when the grid binds.
                GridView2.DataSource = DtData1;


                #region Total
                // Totals are summed over the rows returned for the whole report, not only the rows
                // on the current GridView2 page.
                Double Qty = 0, TaxAmount1 = 0, TaxAmount2 = 0, TaxAmount3 = 0, ItemDisc = 0, MemberDisc = 0, TotalDisc = 0, Amount = 0;

                foreach (DataRow drLedger in DtData1.Rows)
                {

                    Qty += Convert.ToDouble(drLedger["Qty"]);
                    TaxAmount1 += Convert.ToDouble(drLedger["TaxAmount1"]);
                    TaxAmount2 += Convert.ToDouble(drLedger["TaxAmount2"]);
                    TaxAmount3 += Convert.ToDouble(drLedger["TaxAmount3"]);
                    ItemDisc += Convert.ToDouble(drLedger["ItemDisc"]);
                    MemberDisc += Convert.ToDouble(drLedger["MemberDisc"]);
                    TotalDisc += Convert.ToDouble(drLedger["TotalDisc"]);
                    Amount += Convert.ToDouble(drLedger["Amount"]);

                }


                // Column indices must match GridView2's declared columns: 1 holds the label, 2 the
                // quantity and 3 to 9 the money sums, in the query's column order.
                GridView2.Columns[1].FooterText = "GrandTotal:";
                GridView2.Columns[2].FooterText = Qty.ToString();
                // "{0:n}" formats with the current culture's group separator and two decimals;
                // under en-US, amounts 1200.25 and 34.5 sum to 1234.75 and show as "1,234.75".
                GridView2.Columns[3].FooterText = String.Format("{0:n}", TaxAmount1);
                GridView2.Columns[4].FooterText = String.Format("{0:n}", TaxAmount2);
                GridView2.Columns[5].FooterText = String.Format("{0:n}", TaxAmount3);
                GridView2.Columns[6].FooterText = String.Format("{0:n}", ItemDisc);
                GridView2.Columns[7].FooterText = String.Format("{0:n}", MemberDisc);
                GridView2.Columns[8].FooterText = String.Format("{0:n}", TotalDisc);
                GridView2.Columns[9].FooterText = String.Format("{0:n}", Amount);
                #endregion
                // Binding raises GridView2_RowDataBound for every row, which runs one child query
                // per customer on the current page.
                GridView2.DataBind();
            }
            else
            {
                GridView2.DataSource = null;
                GridView2.DataBind();
            }
            myCon.Close();

        }

        #endregion



        #region GridView1 RowDataBound


        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {



        }


        #endregion



        #region GridView1 PageIndexChanging

        /// <summary>
        /// GridView1 keeps no data between postbacks, so changing page sets PageIndex and reruns
        /// the loader, which rebuilds the CRM view from the current text boxes. Any report type
        /// other than Categorywise reloads the item-wise report.
        /// </summary>
        protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // FULL BRANCH WITH NO BRANCH SELECTION
            if (cmbBranches.Visible == false)
            {
                // PageIndex must be set before the reload, because the loader binds the grid and
                // the bind uses the current index.
                GridView1.PageIndex = e.NewPageIndex;

                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;
                if (CmbSelect.SelectedItem.Text == "Categorywise")
                    LoadCategorywiseRpt(Session["Branch_HQ"].ToString(), FDate, TDate);
                else
                    LoadItemwiseRpt(Session["Branch_HQ"].ToString(), FDate, TDate);
            }

            //SELECTED BRANCH
            else
            {
                // Cmb_BranchName is computed here, but the loader resolves its own alias from the
                // same dropdown text, so both branches reach the same schema.
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView1.PageIndex = e.NewPageIndex;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;
                if (CmbSelect.SelectedItem.Text == "Categorywise")
                    LoadCategorywiseRpt(Session["Branch_HQ"].ToString(), FDate, TDate);
                else
                    LoadItemwiseRpt(Session["Branch_HQ"].ToString(), FDate, TDate);

            }
        }

        #endregion


        #region GridView2 RowDataBound

        /// <summary>
        /// For each data row of GridView2 it loads that customer's detail lines from the CRM view
        /// and binds them into the nested GridView3. The schema comes from the same dropdown rule
        /// as the loaders, and the date range from the text boxes, so the children match the range
        /// the view was built for.
        /// </summary>
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {

            string Query;
            // The text boxes are read again here; these dates bound the child rows, not FDate and
            // TDate.
            string FFormDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string FToDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());

            // This resolution runs for every row type, header and footer included, though only
            // data rows use it.
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }
            #region Child Binding
            // Header, footer and pager rows have no customer, so only data rows query the child
            // lines.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                MySqlConnection myCon = new MySqlConnection(ConStr_Rds);
                myCon.Open();
                // The row template must contain a GridView with ID "GridView3"; the binding below
                // needs it to be found.
                GridView GridView3 = (GridView)e.Row.FindControl("GridView3");

                // The customer number comes from the bound DataRowView of the parent row and is
                // escaped before being placed in the query. Example: a parent row for customer
                // C100 selects only C100's lines, ordered by TransID.
                Dt2.Clear();
                Query = "Select TransID, Trim(TransNo) as TransNo, Date(TransDate) as TransDate, Barcode,Name,InventoryDesc,CategoryName, " +
                        "Round(Price, 2) as Price,Qty, " +
                        "Round(TaxAmount1, 2) as TaxAmount1,Round(TaxAmount2, 2) as TaxAmount2, " +
                        "Round(TaxAmount3, 2) as TaxAmount3,Round(ManualDisc, 2) as ItemDisc,Round(MemberDisc, 2) as MemberDisc,Round(TotalDisc, 2) as TotalDisc, " +
                        "Round(UnitCost, 2) as UnitCost,Round(Amount, 2) as Amount From " + BranchAlias + ".CRM  " +
                        "Where Date(TransDate) Between  '" + MySqlHelper.EscapeString(FFormDt) + "' and  '" + MySqlHelper.EscapeString(FToDt) + "'  " +
                        "And Customernumber = '" + MySqlHelper.EscapeString(((System.Data.DataRowView)e.Row.DataItem)["CustomerNumber"].ToString()) + "'  " +
                        "Order by TransID,CustomerNumber;";

                MySqlDataAdapter da = new MySqlDataAdapter(Query, myCon);
                ds = new DataSet();
                Dt2.Clear();
                // Fill adds rows into Dt2, which was cleared just before, so it holds only this
                // customer's lines; columns created by the first fill are reused for later rows.
                da.Fill(Dt2);
                myCon.Close();
                // Binding at once renders this customer's rows into the child grid before the next
                // parent row clears Dt2.
                GridView3.DataSource = Dt2;
                GridView3.DataBind();
            }
            #endregion
        }

        #endregion

        #region GridView2 PageIndexChanging

        /// <summary>
        /// Same reload pattern as GridView1: set PageIndex, then rerun LoadMemberwiseRpt, which
        /// rebuilds the view, recomputes the footers and rebinds.
        /// </summary>
        protected void GridView2_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // FULL BRANCH WITH NO BRANCH SELECTION
            if (cmbBranches.Visible == false)
            {
                // The footers are recomputed from all returned rows on every page change, so they
                // show grand totals, not per-page sums.
                GridView2.PageIndex = e.NewPageIndex;

                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;
                LoadMemberwiseRpt(Session["Branch_HQ"].ToString(), FDate, TDate);
            }
            //SELECTED BRANCH
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView2.PageIndex = e.NewPageIndex;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;
                LoadMemberwiseRpt(Session["Branch_HQ"].ToString(), FDate, TDate);

            }
        }

        #endregion




        #region cmbBranches SelectedIndexChanged


        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        #endregion


        #region BindChartItemwiseQty

        /// <summary>
        /// Builds a Google column-chart script into the str field from item quantities in the CRM
        /// view, and stores the query result in Session["DtChart"]. Any exception is caught and
        /// dropped, so after a failure str may hold a partial script and the session entry may be
        /// unset.
        /// </summary>
        private void BindChartItemwiseQty(string BranchAlias, string D1, string D2)
        {
            DataTable dt = new DataTable();
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }
            MySqlConnection myCon = new MySqlConnection(ConStr_Rds);
            myCon.Open();

            try
            {
                // Unlike the report loaders, TransDate is compared here without Date(), so a bare
                // yyyy-MM-dd bound is read as midnight of that day.
                string sSql = "Select InventoryDesc as InventoryDesc, Sum(Qty) as Qty From " + BranchAlias + ".CRM  Where TransDate Between '" + MySqlHelper.EscapeString(D1) + "' and '" + MySqlHelper.EscapeString(D2) + "'  Group by InventoryDesc;";

                MySqlDataAdapter da = new MySqlDataAdapter(sSql, myCon);
                ds = new DataSet();
                da.Fill(dt);

                // The raw table is kept in the session apart from the script text.
                Session["DtChart"] = dt;
                // addRows pre-sizes the chart table to the row count, and the loop then fills it
                // cell by cell. Example: two result rows give addRows(2), then setValue at (0,0)
                // and (0,1) for the first row and (1,0) and (1,1) for the second.
                str.Append("<script type=text/javascript> google.load( *visualization*, *1*, {packages:[*corechart*]});\r\n                       google.setOnLoadCallback(drawChart);\r\n                       function drawChart() \r\n                     {\r\n                    var data = new google.visualization.DataTable();\r\n                    data.addColumn('string', 'Month');\r\n                    data.addColumn('number','TotSale');      \r\n\r\n        data.addRows(" + dt.Rows.Count.ToString() + ");");


                // Column 0 gets InventoryDesc quoted as a JavaScript string and column 1 gets Qty
                // as a bare number.
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {


                    str.Append("data.setValue( " + i.ToString() + "," + 0.ToString() + ",'" + dt.Rows[i]["InventoryDesc"].ToString() + "');");
                    str.Append("data.setValue(" + i.ToString() + "," + 1.ToString() + "," + dt.Rows[i]["Qty"].ToString() + ") ;");
                }
                str.Append(" var chart = new google.visualization.ColumnChart(document.getElementById('chart_div'));");
                str.Append(" chart.draw(data, {height: 400, title: 'HOURLY SALES REPORT',");
                str.Append("hAxis: {title: 'HOURS', titleTextStyle: {color: 'green'}}");
                str.Append("}); }");
                str.Append("$(window).resize(function(){ drawChart();});");
                str.Append("</script>");

            }
            catch { }
        }

        #endregion

        #region BindChart

        /// <summary>
        /// Builds a Google combo-chart script in a local StringBuilder from item quantities in the
        /// CRM view. Errors are caught and dropped, and the finally block clears the builder
        /// whether or not the build succeeded.
        /// </summary>
        public void BindChart(string BranchAlias, string D1, string D2)
        {
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }
            MySqlConnection myCon = new MySqlConnection(ConStr_Rds);
            myCon.Open();

            try
            {
                // Same range test as BindChartItemwiseQty: TransDate is compared directly, without
                // Date().
                string sSql = "Select InventoryDesc as InventoryDesc, Sum(Qty) as Qty From " + BranchAlias + ".CRM  Where TransDate Between '" + MySqlHelper.EscapeString(D1) + "' and '" + MySqlHelper.EscapeString(D2) + "'  Group by InventoryDesc;";


                MySqlDataAdapter da = new MySqlDataAdapter(sSql, myCon);
                ds = new DataSet();
                da.Fill(dt);

                #region Google Chart

                // The data array starts with a header row and a trailing comma, so every data row
                // is appended in the same "row," form.
                sb.Append("<script type='text/javascript'>  \r\n" +
              " google.load('visualization', '1', {packages: ['corechart']});</script>  \r\n  \r\n" +
              " <script type='text/javascript'>  \r\n" +
              " function drawVisualization() {         \r\n" +
              " var data = google.visualization.arrayToDataTable([  \r\n" +
              " ['Inventory', 'Qty']," +
              "");

                foreach (DataRow dr in dt.Rows)
                {
                    // Example: rows (A, 3) and (B, 5) append "['A',3 ],['B',5 ],", leaving one
                    // trailing comma for the next step to remove.
                    sb.Append("['" + dr["InventoryDesc"] + "'," + dr["Qty"] + " ]," +
                                   "");
                }
                // Drops the last comma before the closing "]);". With no data rows it removes the
                // comma after the header, leaving a one-row array.
                sb.Remove(sb.Length - 1, 1);
                sb.Append("]);");
                sb.Append(" var options = { title : 'Itemwise', vAxis: {title: 'Qty'},  hAxis: {title: 'InventoryDesc'}, seriesType: 'bars', series: {3: {type: 'area'}} };");
                sb.Append(" var chart = new google.visualization.ComboChart(document.getElementById('chart_div'));  chart.draw(data, options); } google.setOnLoadCallback(drawVisualization);");
                sb.Append(" </script>");

                #endregion
            }
            catch { }
            finally
            {

                sb.Clear();
            }
        }
        #endregion

        #region btnExcel_Click
        protected void btnExcel_Click(object sender, EventArgs e)
        {
        }
        #endregion


        protected void btnGenerateReport_Click(object sender, EventArgs e)
        {
        }

        #region GetChartData

        /// <summary>
        /// Fills Session["dtpiechart"], which the GetData web method reads. The schema and the date
        /// range are written literally in the query text, independent of the page controls.
        /// </summary>
        public void GetChartData()
        {
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();

            String strConnectionstring = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
            DataSet ds = new DataSet();
            MySqlConnection myCon = new MySqlConnection(strConnectionstring);
            myCon.Open();

            // TransDate is compared without Date(), so the upper bound is read as midnight of that
            // day.
            String sSql = "Select InventoryDesc as InventoryDesc, Sum(Qty) as Qty From da1.CRM  " +
            "Where TransDate Between '" + "2021-01-01" + "' and '" + "2021-10-11" + "'  " +
            "Group by InventoryDesc;";

            MySqlDataAdapter da = new MySqlDataAdapter(sSql, myCon);
            ds = new DataSet();
            da.Fill(dt);

            // GetData reads this key; until this method runs in the session, GetData returns an
            // empty list.
            Session["dtpiechart"] = dt;
        }

        #endregion

        #region Get Data

        /// <summary>
        /// Page method that turns the table in Session["dtpiechart"] into Data objects: column 0 as
        /// the name and column 1 as an integer value. It returns an empty list when the session
        /// entry is absent.
        /// </summary>
        [WebMethod]
        public static List<Data> GetData()
        {
            DataTable dt = new DataTable();
            // The as-cast gives null instead of throwing when the session value is missing or not
            // a DataTable.
            dt = HttpContext.Current.Session["dtpiechart"] as DataTable;
            List<Data> dataList = new List<Data>();
            if (HttpContext.Current.Session["dtpiechart"] != null)
            {

                string columnName = "";
                int value = 0;

                foreach (DataRow rs in dt.Rows)
                {
                    columnName = rs[0].ToString();
                    // Convert.ToInt32 rounds fractional values to the nearest integer, with halves
                    // going to the even neighbour: 2.5 becomes 2 and 3.5 becomes 4.
                    value = Convert.ToInt32(rs[1]);
                    dataList.Add(new Data(columnName, value));
                }

            }
            return dataList;
        }
        /// <summary>
        /// Name/value pair returned by GetData; its public fields are what the page-method
        /// serializer writes for the client.
        /// </summary>
        public class Data
        {
            public string ColumnName = "";
            public int Value = 0;

            public Data(string columnName, int value)
            {
                ColumnName = columnName;
                Value = value;
            }
        }


        #endregion

        #region onTextChanged

        /// <summary>
        /// The two search boxes hold one kind of input at a time: when this handler runs, a change
        /// to the ID box clears the name box.
        /// </summary>
        protected void txtID_OnTextChange(object sender, EventArgs e)
        {
            txtName.Text = "";
        }
        /// <summary>
        /// The mirror of txtID_OnTextChange: a change to the name box clears the ID box.
        /// </summary>
        protected void txtName_OnTextChange(object sender, EventArgs e)
        {
            txtID.Text = "";
        }
        #endregion

        #region Search
        /// <summary>
        /// Fills grv with candidates for the selected filter type from the branch schema, with
        /// their columns aliased to Row1, Row2 and Row3 so one grid layout serves categories,
        /// inventory and customers. With both boxes empty it lists everything; with one box it
        /// matches that field as a substring; with both it requires both matches. For customers
        /// only the both-empty case is handled.
        /// </summary>
        protected void btnApplySearch_Click(object sender, EventArgs e)
        {
            // The schema is resolved from the selected dropdown text each time, so the list
            // follows the branch currently selected.
            Curr_BranchFullName = cmbBranches.SelectedItem.Text;
            cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            // AInventory needs no single value, so the candidate grid is cleared.
            if (cmbSelectby.Text == "AInventory")
            {
                grv.DataSource = null;
                grv.DataBind();
            }
            if (cmbSelectby.Text == "Category")
            {
                // Listing all categories skips the row whose CategoryNumber is 1.
                if (txtID.Text == "" && txtName.Text == "")
                {
                    DataTable dt = new DataTable();
                    string str1 = "Select CategoryNumber as Row1,CategoryName as Row2,Description as Row3 from {0}.inventorycategories where categorynumber <> 1; ";

                    string LFormData = string.Format(str1, cd_BranchAlias);
                    dt = ObjMain.GetData_DT(LFormData);
                    grv.DataSource = dt;
                    grv.DataBind();
                }
                else if (txtName.Text == "")
                {
                    DataTable dt = new DataTable();
                    // CONCAT('%', value, '%') makes this a substring match: ID "12" matches
                    // category numbers 12, 112 and 120.
                    string str1 = "Select CategoryNumber as Row1,CategoryName as Row2,Description as Row3 from {0}.inventorycategories  where CategoryNumber like  CONCAT('%',@SearchVal,'%') ";

                    string LFormData = string.Format(str1, cd_BranchAlias);

                    MySqlParameter[] dtParamList =
                      {
                new MySqlParameter("@SearchVal", txtID.Text.Trim()),
                };
                    dt = ObjMain.NewGetData_DT(LFormData, dtParamList);
                    grv.DataSource = dt;
                    grv.DataBind();
                }
                else if (txtID.Text == "")
                {
                    DataTable dt = new DataTable();
                    string str1 = "Select CategoryNumber as Row1,CategoryName as Row2,Description as Row3 from {0}.inventorycategories  where CategoryName like  CONCAT('%',@SearchVal,'%')";

                    string LFormData = string.Format(str1, cd_BranchAlias);

                    MySqlParameter[] dtParamList =
                      {
                new MySqlParameter("@SearchVal", txtName.Text.Trim()),
                };
                    dt = ObjMain.NewGetData_DT(LFormData, dtParamList);
                    grv.DataSource = dt;
                    grv.DataBind();
                }
                else
                {
                    DataTable dt = new DataTable();
                    string str1 = "Select CategoryNumber as Row1,CategoryName as Row2,Description as Row3 from {0}.inventorycategories  where CategoryName like  CONCAT('%',@CategoryName,'%') and CategoryNumber like CONCAT('%',@CategoryNumber,'%') ";

                    string LFormData = string.Format(str1, cd_BranchAlias);

                    MySqlParameter[] dtParamList =
                      {
                new MySqlParameter("@CategoryName", txtName.Text.Trim()),
                new MySqlParameter("@CategoryNumber", txtID.Text.Trim())

                    };
                    dt = ObjMain.NewGetData_DT(LFormData, dtParamList);
                    grv.DataSource = dt;
                    grv.DataBind();
                }
            }
            // Inventory search follows the category pattern: Barcode is Row1 and InventoryName is
            // Row2.
            if (cmbSelectby.Text == "SInventory")
            {
                if (txtID.Text == "" && txtName.Text == "")
                {
                    DataTable dt = new DataTable();
                    // The full list skips the row whose InventoryID is 1.
                    string str1 = "Select Barcode as Row1,InventoryName as Row2,Description as Row3 from {0}.inventory where InventoryID<> 1"; ;

                    string LFormData = string.Format(str1, cd_BranchAlias);
                    dt = ObjMain.GetData_DT(LFormData);
                    grv.DataSource = dt;
                    grv.DataBind();
                }
                else if (txtName.Text == "")
                {
                    DataTable dt = new DataTable();
                    // Unlike the category branches, the single-field inventory searches pass the
                    // box text without Trim, so surrounding spaces become part of the pattern.
                    string str1 = "Select Barcode as Row1,InventoryName as Row2,Description as Row3 from {0}.inventory where Barcode like CONCAT('%',@SearchVal,'%') ";

                    string LFormData = string.Format(str1, cd_BranchAlias);

                    MySqlParameter[] dtParamList =
                      {
                new MySqlParameter("@SearchVal", txtID.Text),
                };
                    dt = ObjMain.NewGetData_DT(LFormData, dtParamList);
                    grv.DataSource = dt;
                    grv.DataBind();
                }
                else if (txtID.Text == "")
                {
                    DataTable dt = new DataTable();
                    string str1 = "Select Barcode as Row1,InventoryName as Row2,Description as Row3 from {0}.inventory where InventoryName like CONCAT('%',@SearchVal,'%') ";

                    string LFormData = string.Format(str1, cd_BranchAlias);

                    MySqlParameter[] dtParamList =
                      {
                new MySqlParameter("@SearchVal", txtName.Text),
                };
                    dt = ObjMain.NewGetData_DT(LFormData, dtParamList);
                    grv.DataSource = dt;
                    grv.DataBind();
                }
                else
                {
                    DataTable dt = new DataTable();
                    string str1 = "Select Barcode as Row1,InventoryName as Row2,Description as Row3 from {0}.inventory where InventoryName like CONCAT('%',@InventoryName,'%')  and barcode like CONCAT('%',@barcode,'%') ";

                    string LFormData = string.Format(str1, cd_BranchAlias);

                    MySqlParameter[] dtParamList =
                      {
                new MySqlParameter("@InventoryName", txtName.Text.Trim()),
                new MySqlParameter("@barcode",  txtID.Text.Trim())
                    };
                    dt = ObjMain.NewGetData_DT(LFormData, dtParamList);
                    grv.DataSource = dt;
                    grv.DataBind();
                }
            }
            // Customer candidates come from distinct CustomerNumber values in the Trans table of
            // the schema.
            if (cmbSelectby.Text == "Customer")
            {
                if (txtID.Text == "" && txtName.Text == "")
                {
                    DataTable dt = new DataTable();
                    // Row2 and Row3 are returned as empty strings so the grid's three label
                    // columns still bind.
                    string str1 = "Select Distinct CustomerNumber as Row1,'' as Row2,'' as Row3 from {0}.Trans;";

                    string LFormData = string.Format(str1, cd_BranchAlias);

                    MySqlParameter[] dtParamList =
                     {
                new MySqlParameter("@Customernumber", txtID.Text.Trim())
                };
                    dt = ObjMain.NewGetData_DT(LFormData, dtParamList);
                    grv.DataSource = dt;
                    grv.DataBind();
                }
            }
        }
        #endregion

        #region GridView CheckBox_Changed
        protected void CheckBox_Changed(object sender, EventArgs e)
        {
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[2] { new DataColumn("Name"), new DataColumn("Country") });
            // Rows are scanned top-down; each unchecked row met before a checked one clears both
            // boxes, and the loop stops at the first checked row. With nothing checked, both boxes
            // end empty.
            foreach (GridViewRow row in grv.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    CheckBox chkSelect = (CheckBox)row.Cells[0].FindControl("chkSelect");
                    // The checkbox must be a control with ID "chkSelect" in the first cell of each
                    // data row.
                    if (chkSelect.Checked)
                    {
                        string Name = ((Label)row.Cells[1].FindControl("lblrow1")).Text;
                        string Country = ((Label)row.Cells[2].FindControl("lblrow2")).Text;
                        string code = ((Label)row.Cells[2].FindControl("lblrow3")).Text;
                        // Only the first checked row counts, because the break ends the scan; rows
                        // checked below it are ignored.
                        txtID.Text = Name;
                        txtName.Text = Country;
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
        #endregion

        #region Chart Web Method

        #region	ItemWiseQtyCount

        /// <summary>
        /// Page method for the item quantity chart. It reads the CRM view of the schema in
        /// Session["ACTIVEDB"], set by the generate click, and returns a JSON array of {Name, Qty}
        /// per barcode. There is no date filter here; the view already holds only the range of its
        /// last rebuild. ToString on a missing session key throws, so the method needs a report
        /// generated earlier in the session.
        /// </summary>
        [WebMethod]
        public static string Web_ItemWise_Qty_Count()
        {
            List<InventoryItem> Inventory = new List<InventoryItem>();

            string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                // The cross-joined totals T are not selected, so the result is plain quantity per
                // barcode.
                using (MySqlCommand command = new MySqlCommand("Select Name as Name,Sum(Qty) as Qty " +
                 " From " + HttpContext.Current.Session["ACTIVEDB"].ToString() + ".CRM Cross Join" +
               " (Select Sum(Qty) as TQty, Sum(Amount) as TAmount " +
               " From " + HttpContext.Current.Session["ACTIVEDB"].ToString() + ".CRM) T" +
                " Group by Barcode; ", connection))
                {
                    // Opened just before ExecuteReader; the using blocks dispose the reader,
                    // command and connection even if reading fails.
                    connection.Open();
                    using (MySqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Convert.ToInt32 rounds the summed quantity to a whole number, halves
                            // going to the even neighbour.
                            Inventory.Add(new InventoryItem
                            {
                                Name = reader["Name"].ToString(),
                                Qty = Convert.ToInt32(reader["Qty"])
                            });
                        }
                    }
                    connection.Close();
                }
            }
            // The method returns a JSON string, which the page-method response wraps again, so the
            // client receives JSON text inside the response's "d" property and must parse it a
            // second time.
            string jsonData = JsonConvert.SerializeObject(Inventory);
            return jsonData;
        }

        #endregion

        #region	ItemWiseAmount
        /// <summary>
        /// Same as Web_ItemWise_Qty_Count but sums Amount per barcode. Convert.ToInt32 rounds the
        /// two-decimal totals to integers, halves to even: 12.75 becomes 13, 12.50 becomes 12 and
        /// 13.50 becomes 14.
        /// </summary>
        [WebMethod]
        public static string Web_ItemWise_Amount()
        {
            List<InventoryAmount> Inventory = new List<InventoryAmount>();

            string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                using (MySqlCommand command = new MySqlCommand("Select Name as Name, Round(Sum(Amount),2) Amount " +
                 " From " + HttpContext.Current.Session["ACTIVEDB"] + ".CRM Cross Join" +
               " (Select  Sum(Amount) as TAmount " +
               " From " + HttpContext.Current.Session["ACTIVEDB"] + ".CRM) T" +
                " Group by Barcode; ", connection))
                {
                    connection.Open();
                    using (MySqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Name is read as text; a NULL Name from the view becomes an empty
                            // string through ToString.
                            Inventory.Add(new InventoryAmount
                            {
                                Name = reader["Name"].ToString(),
                                Amount = Convert.ToInt32(reader["Amount"])
                            });
                        }
                    }
                    connection.Close();
                }
            }
            string jsonData = JsonConvert.SerializeObject(Inventory);
            return jsonData;
        }
        #endregion

        #region	CategoryWiseQtyCount

        /// <summary>
        /// Quantity per CategoryName from the session's CRM view, as a JSON array of {CategoryName,
        /// Qty}. Lines without a category form one group whose name serializes as an empty string.
        /// </summary>
        [WebMethod]
        public static string Web_Categorywise_Qty_Count()
        {
            List<CategoryItem> Inventory = new List<CategoryItem>();

            string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                using (MySqlCommand command = new MySqlCommand(" Select CategoryName as CategoryName, Sum(Qty) as Qty " +
                  "   From " + HttpContext.Current.Session["ACTIVEDB"] + ".CRM Cross Join " +
                  "  (Select Sum(Qty) as TQty, Sum(Amount) as TAmount " +
                 "   From " + HttpContext.Current.Session["ACTIVEDB"] + ".CRM) T" +
                 "   Group by CategoryName; ",
               connection))
                {
                    connection.Open();
                    using (MySqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Inventory.Add(new CategoryItem
                            {
                                CategoryName = reader["CategoryName"].ToString(),
                                Qty = Convert.ToInt32(reader["Qty"])
                            });
                        }
                    }
                    connection.Close();
                }
            }
            string jsonData = JsonConvert.SerializeObject(Inventory);
            return jsonData;
        }
        #endregion

        #region	Category Wise Amount
        /// <summary>
        /// Amount per category from the session's CRM view, rounded to two decimals in SQL and then
        /// to a whole number by Convert.ToInt32.
        /// </summary>
        [WebMethod]
        public static string Web_Categorywise_Amount()
        {
            List<CategoryWiseAmount> Inventory = new List<CategoryWiseAmount>();

            string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                using (MySqlCommand command = new MySqlCommand(" Select CategoryName as CategoryName,  Round(Sum(Amount), 2) Amount " +
              "   From " + HttpContext.Current.Session["ACTIVEDB"] + ".CRM Cross Join" +
              "  (Select Sum(Qty) as TQty, Sum(Amount) as TAmount From " + HttpContext.Current.Session["ACTIVEDB"] + ".CRM) T" +
                 "   Group by CategoryName; ",
               connection))
                {
                    connection.Open();
                    using (MySqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Inventory.Add(new CategoryWiseAmount
                            {
                                CategoryName = reader["CategoryName"].ToString(),
                                Amount = Convert.ToInt32(reader["Amount"])
                            });
                        }
                    }
                    connection.Close();
                }
            }
            string jsonData = JsonConvert.SerializeObject(Inventory);
            return jsonData;
        }
        #endregion

        #region	CategotyCustomerWiseQty
        /// <summary>
        /// Quantity per customer from the session's CRM view, ordered by CustomerNumber, matching
        /// the order of the member-wise grid.
        /// </summary>
        [WebMethod]
        public static string Web_Customerwise_Qty_Count()
        {
            List<ICustomers> Inventory = new List<ICustomers>();

            string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                using (MySqlCommand command = new MySqlCommand(" Select CustomerNumber, Sum(Qty) as Qty " +
                                " From " + HttpContext.Current.Session["ACTIVEDB"] + ".CRM " +
                          " Group by CustomerNumber Order by CustomerNumber;",
                    connection))
                {
                    connection.Open();
                    using (MySqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Inventory.Add(new ICustomers
                            {
                                CustomerNumber = reader["CustomerNumber"].ToString(),
                                Qty = Convert.ToInt32(reader["Qty"])
                            });
                        }
                    }
                    connection.Close();
                }
            }
            string jsonData = JsonConvert.SerializeObject(Inventory);
            return jsonData;
        }
        #endregion

        #region	CategotyCustomerWiseAmount
        /// <summary>
        /// Amount per customer from the session's CRM view; integer rounding as in the other amount
        /// methods, so totals such as 99.50 show as 100.
        /// </summary>
        [WebMethod]
        public static string Web_Customerwise_Amount()
        {
            List<ICustomersAmount> Inventory = new List<ICustomersAmount>();

            string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                using (MySqlCommand command = new MySqlCommand("Select CustomerNumber , Round(Sum(Amount), 2) as Amount " +
                " From " + HttpContext.Current.Session["ACTIVEDB"] + ".CRM " +
                " Group by CustomerNumber Order by CustomerNumber; ",
                    connection))
                {
                    connection.Open();
                    using (MySqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Inventory.Add(new ICustomersAmount
                            {
                                CustomerNumber = reader["CustomerNumber"].ToString(),
                                Amount = Convert.ToInt32(reader["Amount"])
                            });
                        }
                    }
                    connection.Close();
                }
            }
            string jsonData = JsonConvert.SerializeObject(Inventory);
            return jsonData;
        }
        #endregion

        /// <summary>
        /// Row shapes for the chart web methods. Newtonsoft.Json uses the property names as JSON
        /// keys, so the client script reads Name, CategoryName, CustomerNumber, Qty and Amount;
        /// renaming a property changes the key the client must use.
        /// </summary>
        public class InventoryItem
        {
            public string Name { get; set; }
            public int Qty { get; set; }
        }
        public class InventoryAmount
        {
            public string Name { get; set; }
            public int Amount { get; set; }
        }
        public class CategoryItem
        {
            public string CategoryName { get; set; }
            public int Qty { get; set; }
        }
        public class CategoryWiseAmount
        {
            public string CategoryName { get; set; }
            public int Amount { get; set; }
        }
        public class ICustomers
        {
            public string CustomerNumber { get; set; }
            public int Qty { get; set; }
        }
        public class ICustomersAmount
        {
            public string CustomerNumber { get; set; }
            public int Amount { get; set; }
        }

        #endregion
        protected void cmbSelectby_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtID.Text = "";
            txtName.Text = "";
        }
    }
}
