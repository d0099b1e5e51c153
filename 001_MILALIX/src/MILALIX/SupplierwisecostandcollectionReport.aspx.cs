/*
 * Builds a day-by-day supplier report for a branch database. On each request the code checks the
 * user's role and branch from Session, fills the branch drop-down, and checks the page-rights and
 * license flags. A Generate click first fills a work table with one row per day in the chosen
 * range. It then pivots purchase amounts, or purchases and sales by item group, into one column
 * each. It merges those columns onto the day list, fills blanks with 0.00, adds a Total row and
 * binds GridView1. The chosen branch persists through usermaster.ActiveValue and Session, because
 * every field here is rebuilt on each request.
 */
using CLS_BL;
using CLS_DL;
using CLS_PL;
using Microsoft.Security.Application;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MILALIX
{
    public partial class SupplierwisecostandcollectionReport : System.Web.UI.Page
    {

        #region DECLARATION

        /// <summary>
        /// Helper objects for this request: ObjSel, ObjBL and ObjUserBL make the branch, rights and
        /// license lookups, ObjMain runs scalar queries and parameterised reads, and ObjCloudMain
        /// runs the work-table commands.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        /// <summary>
        /// K receives the result of each work-table command and S the result of the ActiveValue
        /// update; nothing here reads them back.
        /// </summary>
        int K = 0, L = 0; int S = 0;
        /// <summary>
        /// Both connection strings are read from configuration when the page object is created, so
        /// a missing ConMysql or ConRDS entry fails before Page_Load runs.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both timestamps are taken when the page object is built; Curr_DateOnly, in yyyy-MM-dd
        /// form, seeds both date boxes on a first load.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// Page_Load sets this to the first day of the current month; on the 17th of a month it
        /// holds the 1st of that month at midnight.
        /// </summary>
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        /// <summary>
        /// DT holds page-rights rows. Dt1 is the day list that the other results merge into, Dt2
        /// the purchase pivot and Dt3 the sales pivot.
        /// </summary>
        DataTable DT = new DataTable(); DataTable Dt1 = new DataTable(); DataTable Dt2 = new DataTable(); DataTable Dt3 = new DataTable();
        /// <summary>
        /// DtT holds the distinct supplier or item-group names that drive the dynamic columns;
        /// DtLicense holds the license row for a branch.
        /// </summary>
        DataTable DtT = new DataTable(); DataTable DtF = new DataTable(); DataTable DtLicense = new DataTable(); DataTable DtSuperAdmin = new DataTable(); DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable(); DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        /// <summary>
        /// ASP.NET creates a new page object for every request, so all of these strings start empty
        /// on each postback; only Session, usermaster.ActiveValue and control state carry a branch
        /// choice forward.
        /// </summary>
        string UserId = string.Empty; string UserName = string.Empty; string PortalTypeId = string.Empty; string cd_Id = string.Empty; string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty; string IsMultiBranch = string.Empty; string IsSuperAdmin = string.Empty; string ActiveCallvalue = string.Empty; string PID = string.Empty;
        string Page_Acess = string.Empty; string Read_Acess = string.Empty; string Write_Acess = string.Empty; string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty; string RPortalid = string.Empty; string Useridvalue = string.Empty; string QueryCurr_Select = string.Empty; string L_MaxUserCnt = string.Empty;
        string L_SupplierWisecostandCollection = string.Empty; string Branchidval = string.Empty; string BranchFullName = string.Empty; string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty; string HQ = string.Empty; string Cm_id = string.Empty; string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        /// <summary>
        /// BraNam is the schema name put into every {0} of the report SQL; FDate and TDate copy the
        /// raw date box text.
        /// </summary>
        string BraNam = ""; string FDate = ""; string TDate = "";
        /// <summary>
        /// Query fragments rebuilt for each pivot: sSelQry holds the outer per-column sums, sTotQry
        /// the row total, sCondQry the inner CASE columns and sPLQry the placeholder PL_ columns.
        /// </summary>
        string sSelQry = ""; string sTotQry = ""; string sCondQry = ""; string sPLQry = ""; string sCmd = "";
        #endregion

        #region PAGE LOAD
        /// <summary>
        /// Sets date defaults, sends anonymous users to login, then takes one of four paths from
        /// Session IsSuperAdmin, IsMultiBranch and PortalTypeId. Only the fixed-branch path checks
        /// rights on every request; the other paths check rights in ActiveCall or in the branch
        /// change handler.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // PID is the page key passed to every page-rights lookup in this class.
            PID = "55";
             
            // The date boxes are reset only on the first GET, so a postback keeps the range the
            // user typed.
            if (!IsPostBack)
            {
                txtFromDt.Text = Curr_DateOnly; 
                txtToDt.Text = Curr_DateOnly; 
            }
             
            MonthstartDt = new DateTime(DateTime.Now.Year,DateTime.Now.Month, 1);

            // Response.Redirect with one argument ends the response by throwing, so the code below
            // runs only when a user name is in Session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // Multi-branch super admin: load the branch list once, then let ActiveCall restore the
            // branch saved in usermaster.ActiveValue and check rights for it.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {                 
                    LoadBranchName4SuperAdmin(); //To Load only Multi-Branch_HQs
                    // This declares a local variable that hides the sSelQry field, so the field is
                    // left as it was.
                    string sSelQry = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(sSelQry);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        // ActiveCall runs its own ActiveValue query, so the value read just above
                        // is not passed in.
                        ActiveCall();
                    }
                }

            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Single-branch super admin: the list is filled only on the first load, but the
                // selected text is read on every request.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin(); //To Load only Multi-Branch_HQs
                }
                // On a first load the selection is the "Select Branch" placeholder at index 0, so
                // cd_BranchAlias holds that text until a real branch is picked.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch user: fill the branches this user may use, then restore and check
                // the saved active branch.
                if (!IsPostBack)
                {
                    LoadBranchName(); //To Load watever we have give in user permission
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                //Branch Ganeral
                cmbBranches.Enabled = false;
                // The Generate and paging handlers test cmbBranches.Visible; false sends them to
                // Session Branch_HQ as the report schema.
                cmbBranches.Visible = false;

                #region ETL
                // Cm_id and HQ are used only to look up the full branch name shown in the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());//Multi-Sub Company Id
                HQ = ObjSel.Get_HQ(Cm_id);
                #endregion

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
              
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                // The label renders its text without encoding, so the &nbsp; entities show as
                // spaces around the name.
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();

                PortalTypeId = Session["PortalTypeId"].ToString();

                //Page Access for User
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                // With no rights row, the Session values from an earlier request stay in place and
                // are the ones the check below reads.
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                    Session["Page_Acess"] = Page_Acess; Session["Read_Acess"] = Read_Acess; Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess"] = Isdowld_Acess;
                }
                // An "N" in either the license flag or the page access sends the user to
                // DeniedPage. This page writes the license flag only in ActiveCall and in the
                // branch change handler.
                if (Session["L_SupplierWisecostandCollection"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // The download right only controls the Generate button: "N" pops a script
                        // alert and leaves the button as the markup set it.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGenerate.Visible = true;

                            if (!cmbBranches.Visible)
                            {
                            }
                        }
                    }
                }
            }
            else
            {
                //OTHER
            }

        }
        #endregion

        #region FUNCTIONS
        //To Identify Super Admin or Multi Branch or Noraml User
        public void ActiveCall()
        {
            //To Identiry Active cd_id and databse name
            string sSelQryA;
            // ActiveValue holds the branch alias the user last worked in. When it is empty, the
            // first branch under Session Branch_HQ is used.
            sSelQryA = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(sSelQryA);

            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }
            //CHECK BRANCH HQ
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");

            // ISHQ is non-empty when the alias's own branches table lists the alias itself as
            // branch 1. In that case the first branch replaces it and is saved back to usermaster.
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;

            // The alias is turned into the full display name and back into the alias. The full
            // name must match a drop-down item's text exactly, because FindByText selects that
            // item.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            // Rights are looked up for the active branch's id; when no id is found, Session
            // Fistbranch is used instead.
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
                Session["Page_Acess"] = Page_Acess; Session["Read_Acess"] = Read_Acess; Session["Write_Acess"] = Write_Acess;
                Session["Isdowld_Acess"] = Isdowld_Acess;
            }
            //License Check
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            // License lookup chain: the company row from the selected branch id and alias gives
            // cd_id, cd_id gives the portal type, and the portal type gives the license row.
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                // The flag is copied to Session so that later requests and the Page_Load check can
                // read it without repeating the lookup chain.
                L_SupplierWisecostandCollection = DtLicense.Rows[0]["SUPPLIERWISECOSTANDCOLLECTIONREPORT"].ToString();
                Session["L_SupplierWisecostandCollection"] = L_SupplierWisecostandCollection;
            }
            // Same deny rule as the fixed-branch path, now using the rights and license of the
            // active branch.
            if (Session["L_SupplierWisecostandCollection"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // cd_BranchAlias is overwritten with the selected display text. Thread.Sleep then
                // blocks this request thread for 2000 ms before the page continues.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                System.Threading.Thread.Sleep(2000);
            }
        }

        //To load watever the Branches we have given in Access Permission
        public void LoadBranchName()
        {
            // Fills the drop-down with the branches this user was granted under the Session HQ and
            // CM_ID. Text is branchfullname, value is Branchid.
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            if (DtNormalUser.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder is inserted after DataBind, because binding replaces all items.
                // Index 0 therefore always means "no branch", as the change handler assumes. With
                // no rows the list is left as it was.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        //To load Branches for Multi-Branch_HQ
        public void LoadBranchName4SuperAdmin()
        {
            // Same binding as LoadBranchName, but the list comes from the super-admin query for
            // the HQ.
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
        /// Saves the given alias as the user's ActiveValue, so the next ActiveCall restores it.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {

            // The as-cast yields null when UserId is stored as anything other than a string, so
            // such a session is sent to Login.aspx even though UserId is present.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        #endregion

        #region COMBO CHANGE EVENT

        /// <summary>
        /// Handles a branch pick: reload rights and license for that branch, set the heading and
        /// save the branch as active. The report itself waits for a Generate click.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The dates are HTML-encoded because they are put straight into the heading label's
            // markup.
            string FrmDt = Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string toDt = Encoder.HtmlEncode(txtToDt.Text.Trim());
            // Test Here : Branch dropdown index 0 (Select Branch) item inserted at the time page load, within its selection and a fresh page load, there is no difference in page coding.
            //             To differ use index values in each case.
            //             In the below case, index 0 is considered as selection of Select Branch
            if (cmbBranches.SelectedIndex == 0)
            {
                // Passing false lets the method continue after the redirect. The UPDATEBRANCH call
                // at the end of the method still runs, with Cmb_BranchName still empty on this
                // path.
                Response.Redirect("SupplierwisecostandcollectionReport.aspx", false);
            }
            else
            {
                // Rights are read for the picked branch id (the item value) and stored in Session
                // for later requests.
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, cmbBranches.SelectedItem.Value);
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString(); Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                    Session["Page_Acess"] = Page_Acess; Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess; Session["Isdowld_Acess"] = Isdowld_Acess;
                }

                //BRANCH NAME GETTING
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");

                // This query has no schema prefix, so it runs against the connection's default
                // schema, using ActiveCallvalue as it stands in this request.
                if (ISHQ != "")
                {
                    // On this path the license is not reloaded. DtLicense is still the empty table
                    // created with the page, so the check below falls back to the Session flag.
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // GetBranchRealValue maps the display name back to the alias, which is also
                    // the schema name used in the report SQL.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    //License Check
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                    // Same cd_id, portal type and license chain as ActiveCall, keyed by the picked
                    // branch id and its alias.
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                if (DtLicense.Rows.Count > 0)
                {
                    // The maximum user count from the license row is stored in Session along with
                    // the report flag.
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_SupplierWisecostandCollection = DtLicense.Rows[0]["SUPPLIERWISECOSTANDCOLLECTIONREPORT"].ToString();

                    Session["L_MaxUserCnt"] = L_MaxUserCnt;
                    Session["L_SupplierWisecostandCollection"] = L_SupplierWisecostandCollection;
                }
                if (Session["L_SupplierWisecostandCollection"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    // The redirect does not end the request here either, so the active branch is
                    // still saved below.
                    Response.Redirect("DeniedPage.aspx", false);
                }
                else
                {
                    lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + FrmDt + "&nbsp;&nbsp; to &nbsp;&nbsp;" + toDt;
                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");
                    // Only the alias and the date text are kept here; no report query runs until a
                    // Generate button is clicked.
                    cd_BranchAlias = Cmb_BranchName;

                    BraNam = cd_BranchAlias;
                    FDate = txtFromDt.Text;
                    TDate = txtToDt.Text;
                }
            }
            // Saves the picked alias as the user's ActiveValue, so ActiveCall selects it on the
            // next first load.
            UPDATEBRANCH(Cmb_BranchName);

        }

        #endregion

        #region GENERATE BUTTON

        /// <summary>
        /// Supplier purchase report. With the drop-down hidden the schema is Session Branch_HQ;
        /// otherwise it is the alias mapped from the selected display name.
        /// </summary>
        protected void btnGenerate_Click(object sender, EventArgs e)
        {
            // A yyyy-MM-dd date holds only digits and hyphens, which HtmlEncode leaves unchanged,
            // so these strings go on as the @D1 and @D2 values.
            string FrmDt = Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string toDt = Encoder.HtmlEncode(txtToDt.Text.Trim());

            // The grid is emptied first, so a failure later in the build leaves no stale report on
            // screen.
            GridView1.DataSource = null;
            GridView1.DataBind();

            if (!cmbBranches.Visible)
            {
                btnGenerate.Visible = true;
                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + FrmDt + "&nbsp;&nbsp; to &nbsp;&nbsp;" + toDt;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");
                LoadSupplierWisecostandCollectionQry(Session["Branch_HQ"].ToString(), FrmDt, toDt);
                // Thread.Sleep blocks this request for 2000 ms after the report is bound.
                System.Threading.Thread.Sleep(2000);
            }
            else if (cmbBranches.Visible)
            {
                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + FrmDt + "&nbsp;&nbsp; to &nbsp;&nbsp;" + toDt;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");

                // If the placeholder is still selected, its text "Select Branch" is what gets
                // mapped to an alias.
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;

                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;

                 LoadSupplierWisecostandCollectionQry(cd_BranchAlias, FrmDt, toDt);
            }
        }

        #endregion

        #region GENERATE BUTTON & Supplier purchase, Sales for month

        /// <summary>
        /// Same branch choice as btnGenerate_Click, but it builds the item-group purchase, sales
        /// and profit report.
        /// </summary>
        protected void btnGenerate1_Click(object sender, EventArgs e)
        {
            string FrmDt = Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string toDt = Encoder.HtmlEncode(txtToDt.Text.Trim());


            GridView1.DataSource = null;
            GridView1.DataBind();

            if (!cmbBranches.Visible)
            {
                btnGenerate.Visible = true;
                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + FrmDt + "&nbsp;&nbsp; to &nbsp;&nbsp;" + toDt;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");
                // Thread.Sleep follows the build here as well, adding 2000 ms to the fixed-branch
                // path only.
                LoadItemGroupwisePL(Session["Branch_HQ"].ToString(), FrmDt, toDt);
                System.Threading.Thread.Sleep(2000);
            }
            else if (cmbBranches.Visible)
            {
                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + FrmDt + "&nbsp;&nbsp; to &nbsp;&nbsp;" + toDt;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");

                Curr_BranchFullName = cmbBranches.SelectedItem.Text;

                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;

                LoadItemGroupwisePL(cd_BranchAlias, FrmDt, toDt);
            }
        }

        #endregion

        #region Supplier Purchase

        /// <summary>
        /// Builds the supplier purchase grid. It fills the day table, pivots SupplierPurchase by
        /// supplier, merges both by date, zero-fills blanks, adds a Total row and binds the grid.
        /// </summary>
        protected void LoadSupplierWisecostandCollectionQry(string BranchAlias, string D1, string D2)
        {
             BraNam = BranchAlias;

            // The work table is dropped and recreated in the branch schema on every run, so it
            // holds only the current range. Both reports share it.
            sCmd = "DROP TABLE IF EXISTS {0}.`olrpdates` ";
            sCmd = string.Format(sCmd, BraNam);
            K = ObjCloudMain.ExecuteNonQuery(sCmd);
            sCmd = "CREATE TABLE  {0}.`olrpdates` ( WeekName varchar(50),`TransDate` datetime DEFAULT NULL  ) ENGINE=InnoDB ";
            sCmd = string.Format(sCmd, BraNam);
            K = ObjCloudMain.ExecuteNonQuery(sCmd);

            // The loop reads the text boxes, not D1 and D2. Being do-while, it inserts the
            // from-date even when the to-date is earlier. A 3-day range inserts 3 rows, all at
            // midnight.
            DateTime fd = Convert.ToDateTime(Encoder.HtmlEncode(txtFromDt.Text));
            do
            {
                sCmd = "INSERT INTO {0}.olrpdates (WeekName,TransDate) VALUES (DayName('" + fd.ToString("yyyy-MM-dd") + "'),'" + fd.ToString("yyyy-MM-dd") + "' ) ";
                sCmd = string.Format(sCmd, BraNam);
                K = ObjCloudMain.ExecuteNonQuery(sCmd);
                fd = fd.AddDays(1);
            } while (fd <= Convert.ToDateTime(Encoder.HtmlEncode(txtToDt.Text)));



            string SelEntryQry;
            // Week is the abbreviated day name (%a, e.g. Mon) and Date is dd-mm-yyyy text. These
            // two strings form the key that the pivot rows must match.
            sCmd = "Select DATE_FORMAT(TransDate, '%a') as Week, DATE_FORMAT(TransDate, '%d-%m-%Y') as Date " +
                    " From {0}.olrpdates " +
                    " Where TransDate Between " +
                    " @D1 and " +
                    " @D2 Order by TransDate ";
            SelEntryQry = string.Format(sCmd, BraNam);
            MySqlParameter[] _PL1 = {
                new MySqlParameter("@D1", D1),
                new MySqlParameter("@D2", D2)
            };
            Dt1 = ObjMain.NewGetData_DT(SelEntryQry, _PL1);

            //Product Purchase
            sSelQry = ""; sTotQry = ""; sCondQry = "";
            // Supplier names are read with spaces removed, the same form used as column names
            // below; rows with Status 1 are excluded.
            sCmd = "Select Distinct Replace(SP.SupplierName,' ','') as SupplierName " +
                   "From {0}.SupplierPurchase SP " +
                   " Where SP.TransDate Between " +
                   " @D1 and " +
                   " @D2 " +
                   " And Status <> 1 Order by 1 ";
            DtT.Clear();
            SelEntryQry = string.Format(sCmd, BraNam);
            MySqlParameter[] _PLT = {
                new MySqlParameter("@D1", D1),
                new MySqlParameter("@D2", D2)
            };
            DtT = ObjMain.NewGetData_DT(SelEntryQry, _PLT);

            if (DtT.Rows.Count > 0)
            {
                foreach (DataRow dr in DtT.Rows)
                {
                    // The name is wrapped in backticks, with any backtick doubled, so it can serve
                    // as a column name. The escaped copy is used inside the string literal
                    // compared in the CASE.
                    string sSupCol = "`" + dr["SupplierName"].ToString().Replace("`", "``") + "`";
                    string sSupVal = MySqlHelper.EscapeString(dr["SupplierName"].ToString());
                    // For suppliers A and B, sCondQry becomes ",case ...='A' then SP.Amount end As
                    // `A`,case ...='B' ... As `B`", so each purchase row carries its amount only
                    // in its own supplier column.
                    if (sSelQry == "")
                    {
                        sSelQry = ",format(Sum(Round(ifnull(K." + sSupCol + ",0),2)),2) as " + sSupCol + "";
                        sTotQry = " Round(ifnull(K." + sSupCol + ",0),2)+";
                        sCondQry = ",case when Replace(SP.SupplierName,' ','')='" + sSupVal + "' then SP.Amount end As " + sSupCol;
                    }
                    else
                    {
                        sSelQry = sSelQry + ",format(Sum(Round(ifnull(K." + sSupCol + ",0),2)),2) as " + sSupCol + "";
                        sTotQry = sTotQry + " Round(ifnull(K." + sSupCol + ",0),2)+";
                        sCondQry = sCondQry + ",case when Replace(SP.SupplierName,' ','')='" + sSupVal + "' then SP.Amount end As " + sSupCol;
                    }
                }
                // sTotQry ends in "+". Wrapping it gives "Sum( Round(..A..)+ Round(..B..)+),2)",
                // and replacing "+)," with ")," turns it into Sum(A+B).
                sTotQry = ",format(Sum(" + sTotQry + "),2) as TotalPurchase ";
                sTotQry = sTotQry.Replace("+),", "),");



                // Grouping by column 2 (the Date text) gives one row per day. format() returns
                // text with group separators, so 1234.5 comes back as "1,234.50".
                sCmd = "Select " +
                       " DATE_FORMAT(K.TransDate, '%a') as Week," +
                       " DATE_FORMAT(K.TransDate, '%d-%m-%Y') as Date" + sSelQry + sTotQry +
                       "  From ( " +
                       " Select SP.TransDate as TransDate" + sCondQry +
                       " From {0}.SupplierPurchase SP " +
                       " Where SP.TransDate Between " +
                       " @D1 and " +
                       " @D2 " +
                       " And Status <> 1 " +
                       " ) K Group by 2";
                SelEntryQry = string.Format(sCmd, BraNam);
                MySqlParameter[] _PL = {
                        new MySqlParameter("@D1", D1),
                        new MySqlParameter("@D2", D2)
                    };
                Dt2 = ObjMain.NewGetData_DT(SelEntryQry, _PL);

            }



            //Uesed to Test Multiple column
            Dt1.PrimaryKey = new DataColumn[] { Dt1.Columns["Date"], Dt1.Columns["Week"] };
            // Both tables are keyed on Date plus Week so Merge matches day rows. Dt2's supplier
            // columns are added to Dt1, and days without purchases are left DBNull in them.
            Dt2.PrimaryKey = new DataColumn[] { Dt2.Columns["Date"], Dt2.Columns["Week"] };
            Dt1.Merge(Dt2);

          
            // DBNull.ToString() is empty, so every missing amount becomes the text "0.00" before
            // the totals are parsed.
            for (int i = 0; i < Dt1.Rows.Count; i++)
            {
                for (int j = 0; j < Dt1.Columns.Count; j++)
                {
                    if (string.IsNullOrEmpty(Dt1.Rows[i][j].ToString()))
                        Dt1.Rows[i][j] = "0.00";
                }
            }



            //Begin:Add total row at end of datatable
            DataRow drT = Dt1.NewRow();
            DataColumn dcValue = new DataColumn("Sales", typeof(string));
            // Each numeric column is summed over every row already in Dt1, which does not yet
            // include drT. For example, "1,000.00", "0.00" and "250.50" sum to 1250.5 and show as
            // "1,250.50".
            foreach (DataColumn dc in Dt1.Columns)
            {
                Double dblS = 0;
                foreach (DataRow dr in dc.Table.Rows)
                {
                    if (dc.ColumnName != "Week" && dc.ColumnName != "Date")
                    {
                        var val_ = dr[dc];
                        if (val_ != System.DBNull.Value)
                        {
                            // double.Parse accepts the comma group separator under a culture that
                            // uses it. Zero values are skipped, which leaves the sum unchanged.
                            if (double.Parse(dr[dc].ToString()) != 0)
                            {
                                dblS += double.Parse(dr[dc].ToString());
                            }
                        }
                    }
                }
                // The Week cell of the extra row reads "Total" and its Date cell stays blank, so
                // the row is labelled in the first column.
                if (dc.ColumnName == "Week")
                {
                    drT[dc.ColumnName] = "Total";
                }
                else if (dc.ColumnName == "Date")
                {
                    drT[dc.ColumnName] = "";
                }
                else
                {
                    drT[dc.ColumnName] = string.Format("{0:n2}", dblS);
                }
            }
            // The total row is added last so it ends up as the last data row bound to the grid.
            Dt1.Rows.Add(drT);
            //END:Add total row at end of datatable

            GridView1.DataSource = null;
            GridView1.DataBind();
            // Columns are rebuilt from Dt1 on each run, because the supplier set changes with the
            // date range. Each header is the column name, such as a supplier name without spaces.
            GridView1.Columns.Clear();
            GridView1.DataSource = Dt1;
            foreach (DataColumn dc in Dt1.Columns)
            {
                BoundField bfield = new BoundField();
                bfield.DataField = dc.ColumnName;
                bfield.HeaderText = dc.ColumnName;
                GridView1.Columns.Add(bfield);
            }
            GridView1.DataBind();
            // GridView1.Rows holds only the rows of the page being shown, so this styles the last
            // row on that page.
            GridView1.Rows[GridView1.Rows.Count - 1].BackColor = System.Drawing.Color.Cornsilk;
            GridView1.Rows[GridView1.Rows.Count - 1].ForeColor = System.Drawing.Color.DarkSlateBlue;
            GridView1.Rows[GridView1.Rows.Count - 1].Font.Bold = true;

        }

        #endregion

        #region Load Item Group wise P&L

        /// <summary>
        /// Builds the item-group profit grid. Item groups come from SupplierPurchaseLink, purchases
        /// are linked by supplier name, and sales come from TransDetail.Group2. Purchase (P_),
        /// sales (S_) and profit (PL_) columns per group, plus the totals and PL, are merged onto
        /// the day list.
        /// </summary>
        protected void LoadItemGroupwisePL(string BranchAlias, string D1, string D2)
        {
            BraNam = BranchAlias;

            // Same work-table rebuild and one-row-per-day fill as the supplier report, using the
            // same table name.
            sCmd = "DROP TABLE IF EXISTS {0}.`olrpdates` ";
            sCmd = string.Format(sCmd, BraNam);
            K = ObjCloudMain.ExecuteNonQuery(sCmd);
            sCmd = "CREATE TABLE  {0}.`olrpdates` ( WeekName varchar(50),`TransDate` datetime DEFAULT NULL  ) ENGINE=InnoDB ";
            sCmd = string.Format(sCmd, BraNam);
            K = ObjCloudMain.ExecuteNonQuery(sCmd);

            DateTime fd = Convert.ToDateTime(Encoder.HtmlEncode(txtFromDt.Text));
            do
            {
                sCmd = "INSERT INTO {0}.olrpdates (WeekName,TransDate) VALUES (DayName('" + fd.ToString("yyyy-MM-dd") + "'),'" + fd.ToString("yyyy-MM-dd") + "' ) ";
                sCmd = string.Format(sCmd, BraNam);
                K = ObjCloudMain.ExecuteNonQuery(sCmd);
                fd = fd.AddDays(1);
            } while (fd <= Convert.ToDateTime(Encoder.HtmlEncode(txtToDt.Text)));


            string SelEntryQry;
            sCmd = "Select DATE_FORMAT(TransDate, '%a') as Week, DATE_FORMAT(TransDate, '%d-%m-%Y') as Date " +
                    " From {0}.olrpdates " +
                    " Where TransDate Between " +
                    " @D1 and " +
                    " @D2 Order by TransDate ";
            SelEntryQry = string.Format(sCmd, BraNam);
            MySqlParameter[] _PL1 = {
                new MySqlParameter("@D1", D1),
                new MySqlParameter("@D2", D2)
            };
            Dt1 = ObjMain.NewGetData_DT(SelEntryQry, _PL1);

           
            //P & L

            //Product Purchase
            sSelQry = ""; sTotQry = ""; sCondQry = "";
            // The group list has no date filter, so every group in the link table becomes a column
            // even if it has no activity in the range.
            sCmd = "Select Distinct(ItemGroup) as ItemGroup" +
                   " From {0}.SupplierPurchaseLink Order by 1 ";  
            DtT.Clear();
            SelEntryQry = string.Format(sCmd, BraNam);
            MySqlParameter[] _PLT = {
            };
            DtT = ObjMain.NewGetData_DT(SelEntryQry, _PLT);

            if (DtT.Rows.Count > 0)
            {
                foreach (DataRow dr in DtT.Rows)
                {
                    if (sSelQry == "")
                    {
                        // Each group name is used unquoted as a column name and as the compared
                        // literal. For a group Dairy the inner column is "case when ...='Dairy'
                        // then SP.Amount end As Dairy".
                        sSelQry = ",format(Sum(Round(ifnull(K." + dr["ItemGroup"].ToString() + ",0),2)),2) as " + dr["ItemGroup"].ToString() + "";
                        sTotQry = " Round(ifnull(K." + dr["ItemGroup"].ToString() + ",0),2)+";
                        sCondQry = ",case when Replace(SPL.ItemGroup,' ','')='" + dr["ItemGroup"].ToString() + "' then SP.Amount end As " + dr["ItemGroup"].ToString();
                    }
                    else
                    {
                        sSelQry = sSelQry + ",format(Sum(Round(ifnull(K." + dr["ItemGroup"].ToString() + ",0),2)),2) as " + dr["ItemGroup"].ToString() + "";
                        sTotQry = sTotQry + " Round(ifnull(K." + dr["ItemGroup"].ToString() + ",0),2)+";
                        sCondQry = sCondQry + ",case when Replace(SPL.ItemGroup,' ','')='" + dr["ItemGroup"].ToString() + "' then SP.Amount end As " + dr["ItemGroup"].ToString();
                    }
                }
                sTotQry = ",format(Sum(" + sTotQry + "),2) as TotalPurchase ";
                sTotQry = sTotQry.Replace("+),", "),");



                // The left join tags each purchase with its supplier's item group. A purchase
                // whose supplier has no link row matches no group column, so TotalPurchase leaves
                // it out.
                sCmd = "Select " +
                       " DATE_FORMAT(K.TransDate, '%a') as Week," +
                       " DATE_FORMAT(K.TransDate, '%d-%m-%Y') as Date" + sSelQry + sTotQry + 
                       "  From ( " +
                       " Select SP.TransDate as TransDate" + sCondQry + 
                       " From {0}.SupplierPurchase SP " +
                       " Left Outer Join {0}.SupplierPurchaseLink SPL On SP.SupplierName=SPL.SupplierName " +
                       " Where SP.TransDate Between " +
                       " @D1 and " +
                       " @D2 " +
                       " And Status <> 1 " +
                       " ) K Group by 2";
                SelEntryQry = string.Format(sCmd, BraNam);
                MySqlParameter[] _PL = {
                        new MySqlParameter("@D1", D1),
                        new MySqlParameter("@D2", D2)
                    };
                Dt2 = ObjMain.NewGetData_DT(SelEntryQry, _PL);

            }


            //Product Sales
            sSelQry = ""; sTotQry = ""; sCondQry = "";
            sPLQry = "";
            sCmd = "Select Distinct(ItemGroup) as ItemGroup" +
                  " From {0}.SupplierPurchaseLink Order by 1 ";
            DtT.Clear();
            SelEntryQry = string.Format(sCmd, BraNam);
            MySqlParameter[] _PLTT = {
            };
            DtT = ObjMain.NewGetData_DT(SelEntryQry, _PLTT);

            if (DtT.Rows.Count > 0)
            {
                foreach (DataRow dr in DtT.Rows)
                {
                    if (sSelQry == "")
                    {
                        sSelQry = ",format(Sum(Round(ifnull(K." + dr["ItemGroup"].ToString() + ",0),2)),2) as " + dr["ItemGroup"].ToString() + "";
                        sTotQry = " Round(ifnull(K." + dr["ItemGroup"].ToString() + ",0),2)+";
                        // The sales value per line is the amount less three discounts: 100 - 5 - 2
                        // - 3 gives 90.
                        sCondQry = ",case when Replace(TD.Group2,' ','')='" + dr["ItemGroup"].ToString() + "' then TD.Amount-TD.PSDiscAmount-TD.ManualDisc-TotalDisc end As " + dr["ItemGroup"].ToString();
                        // The PL_ columns are returned as the constant '0.00' here and are
                        // overwritten in C# once both sides are merged.
                        sPLQry = " ,'0.00' as PL_" + dr["ItemGroup"].ToString() + " ";
                    }
                    else
                    {
                        sSelQry = sSelQry + ",format(Sum(Round(ifnull(K." + dr["ItemGroup"].ToString() + ",0),2)),2) as " + dr["ItemGroup"].ToString() + "";
                        sTotQry = sTotQry + " Round(ifnull(K." + dr["ItemGroup"].ToString() + ",0),2)+";
                        sCondQry = sCondQry + ",case when Replace(TD.Group2,' ','')='" + dr["ItemGroup"].ToString() + "' then TD.Amount-TD.PSDiscAmount-TD.ManualDisc-TotalDisc end As " + dr["ItemGroup"].ToString();
                        sPLQry = sPLQry + " ,'0.00' as PL_" + dr["ItemGroup"].ToString() + " ";
                    }
                }

                sTotQry = ",format(Sum(" + sTotQry + "),2) as TotalSales ";
                sTotQry = sTotQry.Replace("+),", "),");



                // Only transactions with TransStatus 2 and detail lines with ItemStatus other than
                // 1 count. Rows are grouped by the Date text, like the purchase pivot.
                sCmd = "Select " +
                       " DATE_FORMAT(K.BusinessDate, '%a') as Week," +
                       " DATE_FORMAT(K.BusinessDate, '%d-%m-%Y') as Date" + sSelQry + sTotQry + sPLQry + " ,'0.00' as PL"+
                       " From ( " +
                       " Select T.BusinessDate as BusinessDate" + sCondQry +
                       " From {0}.Trans T " +
                       " Left Outer Join {0}.TransDetail TD On T.TransID=TD.TransID " +
                       " Where T.BusinessDate Between " +
                       " @D1 and " +
                       " @D2 " +
                       " And T.TransStatus in (2) " +
                       " And TD.ItemStatus<>1 " +
                       " ) K Group by 2";
                SelEntryQry = string.Format(sCmd, BraNam);
                MySqlParameter[] _PL = {
                        new MySqlParameter("@D1", D1),
                        new MySqlParameter("@D2", D2)
                    };
                Dt3 = ObjMain.NewGetData_DT(SelEntryQry, _PL);

            }

            // Purchase group columns get a P_ prefix so they do not collide with the same group
            // names in the sales table when both are merged into Dt1.
            foreach (DataColumn dc in Dt2.Columns)
            {
                string names = dc.ColumnName;
                if (names != "Week" && names != "Date" && names != "TotalPurchase")
                {
                    Dt2.Columns[names].ColumnName = "P_" + names;
                }
            }

            // Sales group columns get an S_ prefix. Week, Date, TotalSales, PL and every PL_
            // column keep their names.
            foreach (DataColumn dc in Dt3.Columns)
            {
                string names = dc.ColumnName;
                if (names != "Week" && names != "Date" && names != "TotalSales" && names != "PL" && !(names.Contains("PL_")))
                {
                    Dt3.Columns[names].ColumnName = "S_" + names;
                }
            }


            //Used to Test Multiple column
            Dt1.PrimaryKey = new DataColumn[] { Dt1.Columns["Date"], Dt1.Columns["Week"] };
            // All three tables are keyed on Date plus Week, so each day row collects its purchase
            // and sales columns from Dt2 and Dt3.
            Dt2.PrimaryKey = new DataColumn[] { Dt2.Columns["Date"], Dt2.Columns["Week"] };
            Dt3.PrimaryKey = new DataColumn[] { Dt3.Columns["Date"], Dt3.Columns["Week"] };
            Dt1.Merge(Dt2);
            Dt1.Merge(Dt3);




            // Blank cells become "0.00" before any Convert.ToDecimal call, so days with no
            // purchase or no sale still compute.
            for (int i = 0; i < Dt1.Rows.Count; i++)
            {
                for (int j = 0; j < Dt1.Columns.Count; j++)
                {
                    if (string.IsNullOrEmpty(Dt1.Rows[i][j].ToString()))
                        Dt1.Rows[i][j] = "0.00";
                }
            }

            #region Calculate PL by Columns Wise

            // Three parallel lists of column names, built from one read of the group list, so
            // index i names the P_, S_ and PL_ columns of the same group.
            List<string> legalpCols = new List<string>();            
            List<string> legalsCols = new List<string>();

            List<string> legalpLCols = new List<string>();

            sCmd = "Select Distinct(ItemGroup) as ItemGroup" +
                   " From {0}.SupplierPurchaseLink Order by 1 ";
            DtT.Clear();
            SelEntryQry = string.Format(sCmd, BraNam);
            MySqlParameter[] _PLTTT = {
            };
            DtT = ObjMain.NewGetData_DT(SelEntryQry, _PLTTT);

            foreach (DataRow xx in DtT.Rows)
            {
                legalpCols.Add("P_" + xx["ItemGroup"].ToString() );
                legalsCols.Add("S_" + xx["ItemGroup"].ToString() );
                legalpLCols.Add("PL_" + xx["ItemGroup"].ToString());
            }

            string[] pArrayAppCols = legalpCols.ToArray();            
            string[] sArrayAppCols = legalsCols.ToArray();
            string[] pLArrayAppCols = legalpLCols.ToArray();

           

            // For each row and group, PL_ is S_ minus P_. For example, "1,500.00" sales minus
            // "1,200.00" purchase gives "300.00".
            foreach (DataRow dr in Dt1.Rows)
            {
                for (int i = 0; i <= legalpCols.Count - 1; i++)
                {                    
                    Decimal ColpVal = Convert.ToDecimal(dr[pArrayAppCols[i]]);
                    Decimal ColsVal = Convert.ToDecimal(dr[sArrayAppCols[i]]);
                    Decimal PLVal = ColsVal - ColpVal;
                    dr[pLArrayAppCols[i]] = string.Format("{0:n2}", PLVal);
                }
            }

            #endregion


            #region Calculate PL

            // The overall PL is TotalSales minus TotalPurchase. The "pl" lookup reaches the PL
            // column because a DataTable falls back to a case-insensitive name match.
            foreach (DataRow dr in Dt1.Rows)
            {
                Decimal ColpVal = Convert.ToDecimal(dr["TotalPurchase"]);
                Decimal ColsVal = Convert.ToDecimal(dr["TotalSales"]);
                Decimal PLVal = ColsVal - ColpVal;

                dr["pl"] =  string.Format("{0:n2}", PLVal);
            }

            #endregion

            #region Add total row at end of datatable

            // Same total row as the supplier report; here it also sums the PL_ and PL columns of
            // the day rows.
            DataRow drT = Dt1.NewRow();
            DataColumn dcValue = new DataColumn("Sales", typeof(string));
            foreach (DataColumn dc in Dt1.Columns)
            {
                Double dblS = 0;
                foreach (DataRow dr in dc.Table.Rows)
                {
                    if (dc.ColumnName != "Week" && dc.ColumnName != "Date")
                    {
                        var val_ = dr[dc];
                        if (val_ != System.DBNull.Value)
                        {
                            if (double.Parse(dr[dc].ToString()) != 0)
                            {
                                dblS += double.Parse(dr[dc].ToString());
                            }
                        }
                    }
                }
                if (dc.ColumnName == "Week")
                {
                    drT[dc.ColumnName] = "Total";
                }
                else if (dc.ColumnName == "Date")
                {
                    drT[dc.ColumnName] = "";
                }
                else
                {
                    drT[dc.ColumnName] = string.Format("{0:n2}", dblS);
                }
            }
            Dt1.Rows.Add(drT);
            #endregion

            GridView1.DataSource = null;
            GridView1.DataBind();
            GridView1.Columns.Clear();
            // Columns are rebuilt from Dt1 on each run, because the item groups come from the link
            // table and can differ between branches.
            GridView1.DataSource = Dt1;
            foreach (DataColumn dc in Dt1.Columns)
            {
                BoundField bfield = new BoundField();
                bfield.DataField = dc.ColumnName;
                bfield.HeaderText = dc.ColumnName;
                GridView1.Columns.Add(bfield);
            }
            GridView1.DataBind();
            GridView1.Rows[GridView1.Rows.Count - 1].BackColor = System.Drawing.Color.Cornsilk;
            GridView1.Rows[GridView1.Rows.Count - 1].ForeColor = System.Drawing.Color.DarkSlateBlue;
            GridView1.Rows[GridView1.Rows.Count - 1].Font.Bold = true;
        }

        #endregion

        #region Grid Event

        /// <summary>
        /// Paging sets the new index and then rebuilds the item-group report, for Session Branch_HQ
        /// or for the alias mapped from the drop-down text.
        /// </summary>
        protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            if (!cmbBranches.Visible)
            {
                GridView1.PageIndex = e.NewPageIndex;
                LoadItemGroupwisePL(Session["Branch_HQ"].ToString(), Encoder.HtmlEncode(txtFromDt.Text), Encoder.HtmlEncode(txtToDt.Text));
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView1.PageIndex = e.NewPageIndex;

                LoadItemGroupwisePL(Cmb_BranchName, Encoder.HtmlEncode(txtFromDt.Text), Encoder.HtmlEncode(txtToDt.Text));
            }
        }

        /// <summary>
        /// In data rows, the PL, TotalPurchase and TotalSales cells are shown bold in blue wherever
        /// those headers exist in the current column set.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            int LastRowIndex = GridView1.Rows.Count - 1;

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Indexes are looked up for each row because the columns are rebuilt for each
                // report. A column that is missing gives -1 and is skipped.
                int columnPLIndex = GetColumnIndexByName("PL");
                int columnTPIndex = GetColumnIndexByName("TotalPurchase");
                int columnTSIndex = GetColumnIndexByName("TotalSales");

                if (columnPLIndex != -1)
                {
                    e.Row.Cells[columnPLIndex].ForeColor = Color.CornflowerBlue;
                    e.Row.Cells[columnPLIndex].Font.Bold = true;

                }

                if (columnTPIndex != -1)
                {
                    e.Row.Cells[columnTPIndex].ForeColor = Color.CornflowerBlue;
                    e.Row.Cells[columnTPIndex].Font.Bold = true;

                }
                if (columnTSIndex != -1)
                {
                    e.Row.Cells[columnTSIndex].ForeColor = Color.CornflowerBlue;
                    e.Row.Cells[columnTSIndex].Font.Bold = true;

                }
            }
            else if (e.Row.RowIndex == LastRowIndex)
            {
            }
        }

        /// <summary>
        /// Linear, case-insensitive search over the header texts. The supplier report has no PL or
        /// TotalSales column, so both give -1.
        /// </summary>
        private int GetColumnIndexByName(string columnName)
        {
            for (int i = 0; i < GridView1.Columns.Count; i++)
            {
                if (GridView1.Columns[i].HeaderText.Equals(columnName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region EXCEL EXPORT

        protected void btnExcel_Click(object sender, EventArgs e)
        {
            // Clears the buffered output and marks the response as an Excel attachment named
            // GridViewExport.xls; the body is the grid's rendered HTML.
            Response.Clear();
            Response.Buffer = true;
            Response.AddHeader("content-disposition", "attachment;filename=GridViewExport.xls");
            Response.Charset = "";
            Response.ContentType = "application/vnd.ms-excel";

            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                //Apply text style to each Row
                GridView1.Rows[i].Attributes.Add("class", "textmode");
            }

            // Rendering a control outside the page form needs the empty
            // VerifyRenderingInServerForm override below.
            GridView1.RenderControl(htmlWrite);
            string style = @"&lt;style> .text { mso-number-format:\@; } </style> ";
            Response.Write(style);
            Response.Output.Write(stringWrite.ToString());
            Response.Flush();
            // Response.End stops the page after the file is sent, so the normal page markup is not
            // added to the download.
            Response.End();


        }
        #endregion

        #region Server Form Tag
        //This method prevents a System.Web.HttpException error during the export to Excel operation.
        public override void VerifyRenderingInServerForm(Control control)
        {
            /*Confirms that an HtmlForm control is rendered for the specified ASP.NET server control at run time. */
        }

        #endregion

    }
}
