/*
 * Builds a per-day payment report for one branch database over a date range, after checking access
 * through session flags, page-rights rows and license rows. Page_Load matches the session to one
 * of four user profiles, fills the branch dropdown, and on a first load for branch-picking users
 * calls ActiveCall to reopen the branch stored in the user's ActiveValue column. The chosen branch
 * alias is used as a database name in LoadRetailPaymentQry. That method fills a helper date table
 * in that database, runs up to seven aggregate queries, merges them on (Date, Mth), adds a Total
 * row and binds GridView1. Branch changes, Generate clicks and paging all run that load again, and
 * UPDATEBRANCH writes the chosen branch back so later visits reopen it. btnExcel_Click sends the
 * rendered grid as an .xls download.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CLS_BL;
using CLS_PL;
using CLS_DL;
using System.Security.Cryptography;
using MySql.Data.MySqlClient;
using System.Net.Mail;
using System.Drawing;
using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class RetailPayment : System.Web.UI.Page
    {
        /// <summary>
        /// Of these helpers, ObjSel does the company, HQ and first-branch lookups, and ObjUserBL
        /// returns branch names, page-rights rows and license rows.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        /// <summary>
        /// K receives the row counts from the olrpdates statements, and S receives the count from
        /// the ActiveValue update.
        /// </summary>
        int K = 0; int L = 0; int S = 0;
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        /// <summary>
        /// Read only by the connection check at the top of Page_Load; the report and lookup queries
        /// go through ObjMain and ObjCloudMain instead.
        /// </summary>
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        /// <summary>
        /// ObjMain runs every report select and portaldb lookup, while ObjCloudMain runs the DROP,
        /// CREATE and INSERT statements for olrpdates. The first report query reads that table
        /// through ObjMain, so both helpers must reach the same database server.
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();

        /// <summary>
        /// DT holds the page-rights row of the current lookup, and DtT is reused for each
        /// distinct-value probe. Dt1 to Dt7 hold the seven result sets that LoadRetailPaymentQry
        /// merges into Dt1. Each starts as an empty table on every request, and stays empty when
        /// its query is skipped.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable DtT = new DataTable();
        DataTable DtF = new DataTable();
        DataTable Dt1 = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable Dt3 = new DataTable();
        DataTable Dt4 = new DataTable();
        DataTable Dt5 = new DataTable();
        DataTable Dt6 = new DataTable();
        DataTable Dt7 = new DataTable();

        /// <summary>
        /// Row sources for the branch dropdown (super admin or normal user) and the license row for
        /// the selected portal type.
        /// </summary>
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();

        MySqlCommand Cmdv = new MySqlCommand();

        private string UserId = string.Empty;
        private string UserName = string.Empty;
        private string PortalTypeId = string.Empty;
        private string cd_Id = string.Empty;
        private string Datapath = string.Empty;
        private string cd_BranchAlias = string.Empty;
        private string IsMultiBranch = string.Empty;
        private string IsSuperAdmin = string.Empty;
        /// <summary>
        /// Branch alias stored in portaldb.usermaster.ActiveValue; ActiveCall reads it and may
        /// replace it with the first branch.
        /// </summary>
        private string ActiveCallvalue = string.Empty;
        /// <summary>
        /// Page id sent to the page-rights lookups; Page_Load sets it to "19" on each request and
        /// the single-branch path changes it to "17".
        /// </summary>
        string PID = string.Empty;
        /// <summary>
        /// Access flags copied from the page-rights row into session; the code only tests them for
        /// the value "N".
        /// </summary>
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        string L_RetailPayment = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName=string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;




        /// <summary>
        /// BraNam is the branch database name put into every {0} placeholder. FDate and TDate copy
        /// the date boxes. sSelQry and sCondQry build the dynamic pivot column lists, and sCmd
        /// holds the SQL being run.
        /// </summary>
        private string BraNam = "";
        private string FDate = "";
        private string TDate = "";
        private string sSelQry = "";
        private string sCondQry = "";
        private string sCmd = "";


        protected void Page_Load(object sender, EventArgs e)
        {
            PID = "19";
            // Opens and at once closes a connection to the ConRDS database, so a connection
            // failure throws here, before the session check.
            MySqlConnection Con = new MySqlConnection(ConStr_Rds);
            Con.Open();
            Con.Close();
            // Today's date is put in only on the first GET, so postbacks keep the range the user
            // typed.
            if (!IsPostBack)
            {
                txtFromDt.Text = Curr_DateOnly;
                txtToDt.Text = Curr_DateOnly;
            }
            if (Session["UserName"] == null)
            {
                // Redirect without a false argument ends the response, so none of the profile
                // branches below run for a session with no user name.
                Response.Redirect("Login.aspx");
            }
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // The four profile tests run in order and the first match wins. Convert.ToBoolean
            // returns false for a missing IsSuperAdmin or IsMultiBranch value, but a missing
            // PortalTypeId throws on ToString.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    string ActiveSelect = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(ActiveSelect);
                    // An empty stored value also passes this test, because only " " and "Select
                    // Branch" are excluded; ActiveCall then falls back to the first branch.
                    if (ActiveCallvalue != " " && ActiveCallvalue != "Select Branch")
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
                }
                // This runs on postbacks as well. On the first load the dropdown has just been
                // bound with "Select Branch" at index 0, so no report runs until a real branch is
                // picked. After that, a Generate click loads the report here and again in its
                // handler.
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cmbBranches.SelectedItem.Text);
                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;
                if (cmbBranches.SelectedIndex > 0)
                    LoadRetailPaymentQry(cd_BranchAlias, Encoder.HtmlEncode(txtFromDt.Text), Encoder.HtmlEncode(txtToDt.Text));
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    // The dropdown must be bound before ActiveCall, because ActiveCall selects an
                    // item by its text.
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"])==false) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {

                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // Company id leads to its HQ, which leads to the full branch name shown in the
                // label next to the title.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());

                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                PID = "17";

                // When no rights row exists, the session keeps access values from an earlier page,
                // and the check below throws if Session["Page_Acess"] was never set.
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



                // On this path the session's L_Journal license flag, together with page access,
                // decides whether the report is shown.
                if (Session["L_Journal"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    // Redirect with false does not end the request, but the else branch is
                    // skipped, so nothing more runs here.
                    Response.Redirect("DeniedPage.aspx", false);
                }
                else
                {
                    // The encoded dates feed both the label and the @D1/@D2 parameters; yyyy-MM-dd
                    // text has no characters that HTML encoding changes.
                    string D1 = Encoder.HtmlEncode(txtFromDt.Text.Trim());
                    string D2 = Encoder.HtmlEncode(txtToDt.Text.Trim());
                    lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + D1 + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2;
                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");
                    if (!IsPostBack)
                    {
                        // With download access "N", an alert is written straight into the response
                        // and the first report load is skipped.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGenerate.Visible = true;

                            // The dropdown was hidden above, so on this path the report always
                            // loads for the session's HQ alias.
                            if (!cmbBranches.Visible)
                            {
                                LoadRetailPaymentQry(Session["Branch_HQ"].ToString(), D1, D2);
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
        /// Reopens the user's last branch on a first load. It reads ActiveValue and uses the first
        /// branch when that is empty. If the value names an HQ, it swaps in the first branch and
        /// saves it. It then selects that branch in the dropdown, reloads page rights and license,
        /// and sends the user to DeniedPage when either flag is "N".
        /// </summary>
        public void ActiveCall()
        {
            string ActiveSelect = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(ActiveSelect);

            //Condition once EOD done, then Active value not showing for other users in Multi branch.
            if (ActiveCallvalue == "")
            {
                // An empty ActiveValue falls back to the first branch from GetFirstBranch7 for
                // this HQ and user.
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            }
            // The alias is used as a database name. The query returns a name only when that
            // branch's own row has branchID 1. A non-empty result makes the code replace the alias
            // with the first branch and save it through UPDATEBRANCH.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when no dropdown item has this text, and setting Selected
            // then throws, so the full name must match a bound item.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            // Rights are looked up by this branch's id, or by Session["Fistbranch"] when the id
            // lookup returns empty.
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

            // The dropdown value and the alias together give the company-details id. That id gives
            // the portal type, and the portal type gives the license row.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");

            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

            if (DtLicense.Rows.Count > 0)
            {
                // DataRow lookup by column name ignores case when no column differs only by case,
                // so "RETAILPAYMENT" here and "RetailPayment" below read the same column.
                L_RetailPayment = DtLicense.Rows[0]["RETAILPAYMENT"].ToString();
                Session["L_RetailPayment"] = L_RetailPayment;
            }

            // If no license row came back, the session keeps the L_RetailPayment value from
            // earlier, and this line throws if it was never set.
            if (Session["L_RetailPayment"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // After the access check passes, the request thread is paused for two seconds
                // before returning.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                System.Threading.Thread.Sleep(2000);
            }
        }

        public void LoadBranchName()
        {
            // Text comes from branchfullname and value from Branchid. "Select Branch" is inserted
            // at index 0, so SelectedIndex 0 means no branch picked. An empty result leaves the
            // dropdown unbound.
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(),Session["UserId"].ToString(),Session["CM_ID"].ToString());
            if (DtNormalUser.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        public void LoadBranchName4SuperAdmin()
        {
            // Same binding as LoadBranchName, but with the super admin branch list.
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
        /// Reloads rights and license for the newly picked branch, reruns the report under its real
        /// alias, and saves that alias. Index 0 reloads the page instead.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            string D1 = Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string D2 = Encoder.HtmlEncode(txtToDt.Text.Trim());

            if (cmbBranches.SelectedIndex == 0)
            {
                // Redirect with false lets execution continue, so the UPDATEBRANCH call at the end
                // still runs, with Cmb_BranchName still holding its initial empty string.
                Response.Redirect("RetailPayment.aspx", false);
            }
            else
            {
                // Rights are keyed by the dropdown value, which is the Branchid bound in
                // LoadBranchName or LoadBranchName4SuperAdmin.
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

                // The table name has no database prefix, so it resolves against the connection's
                // default database. A match stores the first branch and skips the license lookup,
                // leaving DtLicense as already loaded on this request.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // The dropdown shows full names, so GetBranchRealValue turns the selected text
                    // back into the alias used as a database name.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");

                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }

                if (DtLicense.Rows.Count > 0)
                {
                    // Max user count and retail-payment flag are kept in session for later checks,
                    // including the one just below.
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_RetailPayment = DtLicense.Rows[0]["RetailPayment"].ToString();
                    Session["L_MaxUserCnt"] = L_MaxUserCnt;
                    Session["L_RetailPayment"] = L_RetailPayment;
                }

                if (Session["L_RetailPayment"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx", false);
                }
                else
                {
                    lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + D1 + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2;
                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");
                    // The real alias, not the full name, becomes the database name for every query
                    // in LoadRetailPaymentQry.
                    cd_BranchAlias = Cmb_BranchName;
                    BraNam = cd_BranchAlias;
                    FDate = txtFromDt.Text;
                    TDate = txtToDt.Text;
                    LoadRetailPaymentQry(cd_BranchAlias, D1, D2);
                }

            }
            // Saving the alias lets ActiveCall reopen this branch on the next first load.
            UPDATEBRANCH(Cmb_BranchName);
        }

        /// <summary>
        /// Writes the given alias into usermaster.ActiveValue for the session user. The parameter
        /// hides the field of the same name.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as-cast yields null when UserId is stored as a non-string type, so such a
            // session is redirected to Login.aspx, the same as a missing one.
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

        protected void btnGenerate_Click(object sender, EventArgs e)
        {
            string D1 = Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string D2 = Encoder.HtmlEncode(txtToDt.Text.Trim());

            // Clearing the grid first means no rows from the earlier result remain if the reload
            // throws.
            GridView1.DataSource = null;
            GridView1.DataBind();

            // A hidden dropdown marks the single-branch path, where the report always uses the
            // session's HQ alias.
            if (!cmbBranches.Visible)
            {
                btnGenerate.Visible = true;

                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + D1 + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");
                LoadRetailPaymentQry(Session["Branch_HQ"].ToString(), D1, D2);

                // The request thread is paused for two seconds after the report binds.
                System.Threading.Thread.Sleep(2000);
            }
            else if (cmbBranches.Visible)
            {
                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + D1 + "&nbsp;&nbsp; to &nbsp;&nbsp;" + D2;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");

                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                // The selected full name is turned back into the branch alias used as the database
                // name.
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;

                LoadRetailPaymentQry(cd_BranchAlias, D1, D2);
            }
        }

        /// <summary>
        /// Fills the grid with one row per (Mth, Date) pair in the range plus a Total row. Dt1 gets
        /// Sales, PO and RA for every day. Dt2 to Dt7 pivot payment types, card groups, extra
        /// collections, item discounts, class-5 items and memberships into extra columns. Keyed
        /// merges join them onto Dt1. The date loop reads the text boxes directly, while the
        /// queries use D1 and D2.
        /// </summary>
        protected void LoadRetailPaymentQry(string BranchAlias, string D1,string D2)
        {
            System.Threading.Thread.Sleep(1000);
            BraNam = BranchAlias;

            // The olrpdates table lives in the branch database and is rebuilt on every load, so
            // each report run on the same branch replaces its contents.
            sCmd = "DROP TABLE IF EXISTS {0}.`olrpdates` ";
            sCmd = string.Format(sCmd,BraNam);
            K = ObjCloudMain.ExecuteNonQuery(sCmd);

            sCmd = "CREATE TABLE  {0}.`olrpdates` ( `BusinessDate` datetime DEFAULT NULL  ) ENGINE=InnoDB ";
            sCmd = string.Format(sCmd,BraNam);
            K = ObjCloudMain.ExecuteNonQuery(sCmd);

            // Convert.ToDateTime throws on text it cannot parse. As a do-while, the loop inserts
            // the From day even when it is after To; a From one day before To inserts two rows. To
            // is parsed again on each pass.
            DateTime date1 = Convert.ToDateTime(Encoder.HtmlEncode(txtFromDt.Text));
            do
            {
                sCmd = "INSERT INTO {0}.olrpdates (BusinessDate) VALUES ('" + date1.ToString("yyyy-MM-dd") + "' ) ";
                sCmd = string.Format(sCmd, BraNam);
                K = ObjCloudMain.ExecuteNonQuery(sCmd);

                date1 = date1.AddDays(1);
            }
            while (date1 <= Convert.ToDateTime(Encoder.HtmlEncode(txtToDt.Text)));

            // Four union arms feed the outer sum. Zero rows from olrpdates make every day in the
            // range appear even with no sales. Status-2 transaction totals go into Sales, RAPO
            // rows with TransType 1 into PO and TransType 0 into RA. Mth is full month name plus
            // two-digit year, and Date is a two-digit day. format(…,2) returns text such as
            // "1,234.50" for 1234.5.
            sCmd = "Select Mth, Date,format(Sum(Round(Sales,2)),2)  as Sales, format(Sum(Round(PO,2)),2) as PO, format(Sum(Round(RA,2)),2) as RA From( Select Date_Format(T.BusinessDate,'%M-%y') As Mth,  Date_Format(T.BusinessDate,'%d') as Date, 0 as Sales, 0 As PO,0 As RA From {0}.OLRPDates T Where T.BusinessDate Between  @D1  and  @D2   Group by T.BusinessDate Union Select Date_Format(T.BusinessDate,'%M-%y') As Mth,Date_Format(T.BusinessDate,'%d') as Date, Sum(T.Total) as Sales, 0 As PO,0 As RA  From {0}.Trans T  Where T.TransStatus in (2) And T.BusinessDate Between @D1  and  @D2   Group by T.BusinessDate  Union Select Date_Format(BusinessDate,'%M-%y') As Mth,Date_Format(BusinessDate,'%d') as Date, 0 as Sales, Amount As PO,0 As RA From {0}.RAPO  Where BusinessDate Between @D1  and  @D2  And TransType=1  Union Select Date_Format(BusinessDate,'%M-%y') As Mth,Date_Format(BusinessDate,'%d') as Date, 0 as Sales, 0 As PO,Amount As RA  From {0}.RAPO  Where BusinessDate Between @D1  and  @D2  And TransType=0  ) As K Group by 1,2;";
            sCmd = string.Format(sCmd, BraNam);

           
            // The dates are bound as parameters, but a database name cannot be a parameter, so the
            // alias is placed into the SQL through string.Format.
            Dt1 = ObjMain.NewGetData_DT(sCmd, new MySqlParameter("@D1", D1), new MySqlParameter("@D2", D2));

            sSelQry = "";sCondQry = "";
            // Each distinct payment type, with spaces removed, becomes one column of the pivot
            // below; an empty type is excluded.
            sCmd = "Select Distinct Replace(PaymentType,' ','') as PaymentType From {0}.TransPayment TP " +
                    " Where  TP.BusinessDate Between  @D1  and  @D2  And TP.PaymentType<>'' ";
            DtT.Clear();
            sCmd = string.Format(sCmd, BraNam);
            DtT = ObjMain.NewGetData_DT(sCmd, new MySqlParameter("@D1", D1), new MySqlParameter("@D2", D2));
            if (DtT.Rows.Count != 0)
            {
                foreach (DataRow R in DtT.Rows)
                {
                    if (sSelQry == "")
                    {
                        // Backticks are doubled inside the quoted column name, and the compared
                        // value goes through MySqlHelper.EscapeString. A type "Gift Card" becomes
                        // column `GiftCard` with the test Replace(TP.PaymentType,'
                        // ','')='GiftCard'.
                        sSelQry = ",format(Sum(Round(ifnull(K.`" + R["PaymentType"].ToString().Replace("`", "``") + "`,0),2)),2) as `" + R["PaymentType"].ToString().Replace("`", "``") + "`";
                        sCondQry = ",case when Replace(TP.PaymentType,' ','')='" + MySqlHelper.EscapeString(R["PaymentType"].ToString()) + "' then TP.PaymentAmount end As `" + R["PaymentType"].ToString().Replace("`", "``") + "`";
                    }
                    else
                    {
                        sSelQry = sSelQry + ",format(Sum(Round(ifnull(K.`" + R["PaymentType"].ToString().Replace("`", "``") + "`,0),2)),2) as `" + R["PaymentType"].ToString().Replace("`", "``") + "`";
                        sCondQry = sCondQry + ",case when Replace(TP.PaymentType,' ','')='" + MySqlHelper.EscapeString(R["PaymentType"].ToString()) + "' then TP.PaymentAmount end As `" + R["PaymentType"].ToString().Replace("`", "``") + "`";
                    }
                }

                // The inner select puts each payment amount only in its own type's column and
                // leaves the others NULL. The outer select sums them per day, so a day with no
                // payments has no Dt2 row.
                sCmd = "Select  Mth, Date"
                         + sSelQry +
                        " From ( Select Date_Format(T.BusinessDate,'%M-%y') As Mth,Date_Format(T.BusinessDate,'%d') as Date" + sCondQry +
                        " From {0}.Trans T Left Outer Join {0}.TransPayment TP On T.TransID=TP.TransID " +
                        " Where T. TransStatus in (2) And T.BusinessDate Between  @D1  and  @D2  ) K Group by 1,2";
                    sCmd = string.Format(sCmd, BraNam);
                    Dt2 = ObjMain.NewGetData_DT(sCmd, new MySqlParameter("@D1", D1), new MySqlParameter("@D2", D2));
               
            }
           

            // Probe for the four card payment types; the card breakdown in Dt3 runs only when at
            // least one such payment exists in the range.
            sCmd = "Select Distinct PaymentType From {0}.Trans T Left Outer Join {0}.TransPayment TP On T.TransID=TP.TransID " +
                   " Where T. TransStatus in (2) And TP.PaymentType in ('NetsCC','NetsCC4','NetsUOBCC4','U_Credit') And T.BusinessDate Between  @D1 and  @D2  ";
            DtT.Clear();
            sCmd = string.Format(sCmd, BraNam);
            DtT = ObjMain.NewGetData_DT(sCmd, new MySqlParameter("@D1", D1), new MySqlParameter("@D2", D2));
            if (DtT.Rows.Count != 0)
            {
                // Each union arm takes card payments whose CardNumber prefix falls in that arm's
                // string ranges, and puts the amount in that arm's column. A card whose prefix
                // matches no arm is counted in none of the seven columns.
                sCmd = "Select  Mth, Date,format(Sum(Round(ifnull(K.AMEX,0),2)),2) as AMEX,format(Sum(Round(ifnull(K.DINERS,0),2)),2) as DINERS,format(Sum(Round(ifnull(K.DISCOVER,0),2)),2) as DISCOVER, format(Sum(Round(ifnull(K.JCB,0),2)),2) as JCB,format(Sum(Round(ifnull(K.MASTERS,0),2)),2) as MASTERS,format(Sum(Round(ifnull(K.VISA,0),2)),2) as VISA,format(Sum(Round(ifnull(K.UNIONPAY,0),2)),2) as UNIONPAY From ( Select Date_Format(T.BusinessDate,'%M-%y') As Mth,Date_Format(T.BusinessDate,'%d') as Date, case when TP.PaymentType in ('NetsCC','NetsCC4','NetsUOBCC4','U_Credit') then TP.PaymentAmount end as 'AMEX', 0 As DINERS,0 As DISCOVER,0 As JCB,0 as MASTERS, 0 as VISA,0 as UNIONPAY From {0}.Trans T Left Outer Join {0}.TransPayment TP On T.TransID=TP.TransID" +
                      " Where T. TransStatus in (2) And T.BusinessDate Between  @D1  and  @D2   And Left(TP.CardNumber,2) in ('34','37')"+
                      " Union Select Date_Format(T.BusinessDate,'%M-%y') As Mth,Date_Format(T.BusinessDate,'%d') as Date, 0 as AMEX, case when TP.PaymentType in ('NetsCC','NetsCC4','NetsUOBCC4','U_Credit') then TP.PaymentAmount end as 'DINERS', 0 As DISCOVER,0 As JCB,0 as MASTERS,0 as VISA,0 as UNIONPAY From {0}.Trans T Left Outer Join {0}.TransPayment TP On T.TransID=TP.TransID" +
                      " Where T. TransStatus in (2) And T.BusinessDate Between @D1  and  @D2   And Left(TP.CardNumber,2) in ('30','36','38','39')" +
                      " Union Select Date_Format(T.BusinessDate,'%M-%y') As Mth,Date_Format(T.BusinessDate,'%d') as Date, 0 as AMEX,0 as DINERS, case when TP.PaymentType in ('NetsCC','NetsCC4','NetsUOBCC4','U_Credit') then TP.PaymentAmount end as 'DISCOVER', 0 as JCB,0 as MASTERS,0 as VISA,0 as UNIONPAY From {0}.Trans T Left Outer Join {0}.TransPayment TP On T.TransID=TP.TransID" +
                      " Where T. TransStatus in (2) And T.BusinessDate Between @D1  and  @D2   And (Left(TP.CardNumber,6) Between '601100' And '601109' or Left(TP.CardNumber,6) Between '601120' And '601149' or Left(TP.CardNumber,6) ='601174' or Left(TP.CardNumber,6) Between '601177' And '601179' or Left(TP.CardNumber,6) Between '601186' And '601199' or Left(TP.CardNumber,6) Between '644000' And '659999')" +
                      " Union Select Date_Format(T.BusinessDate,'%M-%y') As Mth,Date_Format(T.BusinessDate,'%d') as Date, 0 as AMEX,0 as DINERS,0 as DISCOVER, case when TP.PaymentType in ('NetsCC','NetsCC4','NetsUOBCC4','U_Credit') then TP.PaymentAmount end as 'JCB', 0 as MASTERS,0 as VISA,0 as UNIONPAY From {0}.Trans T Left Outer Join {0}.TransPayment TP On T.TransID=TP.TransID " +
                      " Where T. TransStatus in (2) And T.BusinessDate Between @D1  and  @D2   And Left(TP.CardNumber,4) Between '3528' And '3589'" +
                      " Union Select Date_Format(T.BusinessDate,'%M-%y') As Mth,Date_Format(T.BusinessDate,'%d') as Date,  0 as AMEX,0 as DINERS,0 as DISCOVER,0 as JCB, case when TP.PaymentType in ('NetsCC','NetsCC4','NetsUOBCC4','U_Credit') then TP.PaymentAmount end as 'MASTERS', 0 as VISA,0 as UNIONPAY From {0}.Trans T Left Outer Join {0}.TransPayment TP On T.TransID=TP.TransID" +
                      " Where T. TransStatus in (2) And T.BusinessDate Between @D1  and  @D2   And (Left(TP.CardNumber,6) Between '510000' And '559999' or Left(TP.CardNumber,6) Between '222100' And '272099')" +
                      " Union Select Date_Format(T.BusinessDate,'%M-%y') As Mth,Date_Format(T.BusinessDate,'%d') as Date, 0 as AMEX,0 as DINERS,0 as DISCOVER,0 as JCB,0 as MASTERS, case when TP.PaymentType in ('NetsCC','NetsCC4','NetsUOBCC4','U_Credit') then TP.PaymentAmount end as 'VISA', 0 as UNIONPAY From {0}.Trans T Left Outer Join {0}.TransPayment TP On T.TransID=TP.TransID" +
                      " Where T. TransStatus in (2) And T.BusinessDate Between  @D1  and  @D2   And Left(TP.CardNumber,1) in ('4')" +
                      " Union Select Date_Format(T.BusinessDate,'%M-%y') As Mth,Date_Format(T.BusinessDate,'%d') as Date, 0 as AMEX,0 as DINERS,0 as DISCOVER,0 as JCB,0 as MASTERS,0 as VISA, case when TP.PaymentType in ('NetsCC','NetsCC4','NetsUOBCC4','U_Credit') then TP.PaymentAmount end as 'UNIONPAY' From {0}.Trans T Left Outer Join {0}.TransPayment TP On T.TransID=TP.TransID" +
                      " Where T. TransStatus in (2) And T.BusinessDate Between @D1  and  @D2   And Left(TP.CardNumber,2) in ('62','81') )" +
                      " K Group by 1,2;";

                sCmd = string.Format(sCmd, BraNam);
                Dt3 = ObjMain.NewGetData_DT(sCmd, new MySqlParameter("@D1", D1), new MySqlParameter("@D2", D2));

            }

            sSelQry = "";sCondQry = "";
            // Column order follows PaymentTypeID. Here names are put in as bare identifiers
            // without quoting, so each must be a valid unquoted MySQL name once spaces are
            // removed.
            sCmd = "Select Distinct Replace(PTE.PaymentType,' ','') as PaymentType From {0}.PaymentTypeExtra PTE " +
                    "Left Outer Join {0}.ExtraCollections EC On PTE.PaymentTypeID=EC.PaymentTypeID " +
                    " Where EC.BusinessDate Between  @D1 and  @D2 " +
                    " Order by PTE.PaymentTypeID ";
            DtT.Clear();
            sCmd = string.Format(sCmd, BraNam);
            DtT = ObjMain.NewGetData_DT(sCmd, new MySqlParameter("@D1", D1), new MySqlParameter("@D2", D2));
            if (DtT.Rows.Count != 0)
            {
                foreach (DataRow R in DtT.Rows)
                {
                    if (sSelQry == "")
                    {
                        sSelQry = ",format(Sum(Round(ifnull(K." + R["PaymentType"] + ",0),2)),2) as " + R["PaymentType"].ToString();
                        sCondQry = ",case when Replace(PTE.PaymentType,' ','')='" + R["PaymentType"].ToString() + "' then EC.Amount end As " + R["PaymentType"].ToString();
                    }
                    else
                    {
                        sSelQry = sSelQry + ",format(Sum(Round(ifnull(K." + R["PaymentType"] + ",0),2)),2) as " + R["PaymentType"].ToString();
                        sCondQry = sCondQry + ",case when Replace(PTE.PaymentType,' ','')='" + R["PaymentType"].ToString() + "' then EC.Amount end As " + R["PaymentType"].ToString();

                    }
                }
                sCmd = "Select  Mth, Date"
                         + sSelQry +
                        "  From ( Select Date_Format(EC.BusinessDate,'%M-%y') As Mth,Date_Format(EC.BusinessDate,'%d') as Date" + sCondQry +
                        " From {0}.ExtraCollections EC Left Outer Join {0}.PaymentTypeExtra PTE On EC.PaymentTypeID=PTE.PaymentTypeID " +
                        " Where EC.BusinessDate Between @D1 and @D2  ) K Group by 1,2";
                    sCmd = string.Format(sCmd, BraNam);
                    Dt4 = ObjMain.NewGetData_DT(sCmd, new MySqlParameter("@D1", D1), new MySqlParameter("@D2", D2));
                
            }

            // Manual discounts are summed per business date. The left join gives NULL for
            // transactions without detail rows, and SUM ignores those.
            sCmd = "Select Mth, Date, format(Sum(Round(ItemDisc,2)),2) as ItemDisc" +
                   " From( Select Date_Format(T.BusinessDate,'%M-%y') As Mth,Date_Format(T.BusinessDate,'%d') as Date, Sum(TD.ManualDisc) as ItemDisc From {0}.Trans T" +
                   " Left Outer Join {0}.TransDetail TD on T.TransID=TD.TransID" +
                   " Where T.TransStatus in (2) And T.BusinessDate Between  @D1  and  @D2  " +
                   " Group by T.BusinessDate ) As K Group by 1,2";
            sCmd = string.Format(sCmd, BraNam);
            Dt5 = ObjMain.NewGetData_DT(sCmd, new MySqlParameter("@D1", D1), new MySqlParameter("@D2", D2));

            sSelQry = "";sCondQry = "";
            // Distinct class-5 item descriptions become columns. The probe does not filter on
            // ItemStatus but the pivot does, so a column can come back with no values and is later
            // filled with 0.00.
            sCmd = "Select Distinct Replace(TD.InventoryDesc,' ','') as PaymentType From {0}.Trans T" +
                   " Left Outer Join {0}.TransDetail TD On T.TransID=TD.TransID" +
                   " Where T. TransStatus in (2) And Class=5 And T.BusinessDate Between  @D1 and @D2  Order by 1";
            DtT.Clear();
            sCmd = string.Format(sCmd, BraNam);
            DtT = ObjMain.NewGetData_DT(sCmd, new MySqlParameter("@D1", D1), new MySqlParameter("@D2", D2));
            if (DtT.Rows.Count != 0)
            {
                foreach (DataRow R in DtT.Rows)
                {
                    if (sSelQry == "")
                    {
                        sSelQry = ",format(Sum(Round(ifnull(K." + R["PaymentType"] + ",0),2)),2) as " + R["PaymentType"].ToString();
                        sCondQry = ",case when Replace(TD.InventoryDesc,' ','')='" + R["PaymentType"].ToString() + "' then TD.Amount end As " + R["PaymentType"].ToString();
                    }
                    else
                    {
                        sSelQry = sSelQry + ",format(Sum(Round(ifnull(K." + R["PaymentType"] + ",0),2)),2) as " + R["PaymentType"].ToString();
                        sCondQry = sCondQry + ",case when Replace(TD.InventoryDesc,' ','')='" + R["PaymentType"].ToString() + "' then TD.Amount end As " + R["PaymentType"].ToString();
                    }
                }
                sCmd = "Select  Mth, Date"
                     + sSelQry +
                    "  From ( Select Date_Format(T.BusinessDate,'%M-%y') As Mth,Date_Format(T.BusinessDate,'%d') as Date" + sCondQry +
                    " From {0}.Trans T Left Outer Join {0}.TransDetail TD On T.TransID=TD.TransID " +
                    " Where T. TransStatus in (2) And TD.Class=5 And TD.ItemStatus=0 And T.BusinessDate Between  @D1  and @D2   ) K Group by 1,2";
                    sCmd = string.Format(sCmd, BraNam);
                    Dt6 = ObjMain.NewGetData_DT(sCmd, new MySqlParameter("@D1", D1), new MySqlParameter("@D2", D2));
                
            }

            // Probe for live VIP barcode lines; the Membership column sums amount plus both tax
            // amounts per day.
            sCmd = "Select TD.TransID From {0}.Trans T Left Outer Join {0}.TransDetail TD on T.TransID=TD.TransID Where T.TransStatus in (2) And TD.Barcode in ('VIP') And TD.ItemStatus=0 And T.BusinessDate Between @D1 and  @D2 ";
            DtT.Clear();
            sCmd = string.Format(sCmd, BraNam);
            DtT = ObjMain.NewGetData_DT(sCmd, new MySqlParameter("@D1", D1), new MySqlParameter("@D2", D2));
            if (DtT.Rows.Count != 0)
            {
                sCmd ="Select Mth, Date, format(Sum(Round(Membership,2)),2) as Membership From("+
                    " Select Date_Format(T.BusinessDate,'%M-%y') As Mth,Date_Format(T.BusinessDate,'%d') as Date,  Sum(TD.Amount+TD.TaxAmount1+TD.TaxAmount2) as Membership From {0}.Trans T" +
                    " Left Outer Join {0}.TransDetail TD on T.TransID=TD.TransID" +
                    " Where T.TransStatus in (2) And TD.Barcode in ('VIP') And TD.ItemStatus=0 And T.BusinessDate Between  @D1 and  @D2  "+
                    " Group by T.BusinessDate ) As K Group by 1,2";
                sCmd = string.Format(sCmd, BraNam);
                Dt7 = ObjMain.NewGetData_DT(sCmd, new MySqlParameter("@D1", D1), new MySqlParameter("@D2", D2));

            }

            // Date holds only the day of the month, so Mth is part of the key to keep a day 05 in
            // two months as separate rows. The keys let Merge match each table's row to the same
            // Dt1 day and add columns Dt1 lacks.
            Dt1.PrimaryKey = new DataColumn[] { Dt1.Columns["Date"], Dt1.Columns["Mth"] };
            Dt2.PrimaryKey = new DataColumn[] { Dt2.Columns["Date"], Dt2.Columns["Mth"] };
            Dt3.PrimaryKey = new DataColumn[] { Dt3.Columns["Date"], Dt3.Columns["Mth"] };
            Dt4.PrimaryKey = new DataColumn[] { Dt4.Columns["Date"], Dt4.Columns["Mth"] };
            Dt5.PrimaryKey = new DataColumn[] { Dt5.Columns["Date"], Dt5.Columns["Mth"] };
            Dt6.PrimaryKey = new DataColumn[] { Dt6.Columns["Date"], Dt6.Columns["Mth"] };
            Dt7.PrimaryKey = new DataColumn[] { Dt7.Columns["Date"], Dt7.Columns["Mth"] };
            Dt1.Merge(Dt2);
            Dt1.Merge(Dt3);
            Dt1.Merge(Dt4);
            Dt1.Merge(Dt5);
            Dt1.Merge(Dt6);
            Dt1.Merge(Dt7);


            // Cells that are DBNull or empty (DBNull.ToString() is "") become "0.00", so the total
            // loop can parse every value cell and the grid shows zeros.
            for (int i = 0; i < Dt1.Rows.Count; i++)
            {
                for (int j = 0; j < Dt1.Columns.Count; j++)
                {
                    if (string.IsNullOrEmpty(Dt1.Rows[i][j].ToString()))
                    {
                        Dt1.Rows[i][j] = "0.00";
                    }
                }
            }

            DataRow row = Dt1.NewRow();
            DataColumn dc = new DataColumn("Sales", typeof(string));

            // Every value column is summed by parsing its text with the current culture, which
            // must treat ',' as the group separator. Cells "1,234.50", "0.00" and "10.00" give
            // 1244.5, written as "1,244.50".
            foreach (DataColumn column in Dt1.Columns)
            {
                double sum = 0.0;

                foreach (DataRow dataRow in column.Table.Rows)
                {
                    if ((column.ColumnName != "Mth") && (column.ColumnName != "Date"))
                    {
                        object val = dataRow[column];

                        if (val != DBNull.Value)
                        {
                            if (double.Parse(dataRow[column].ToString()) != 0)
                            {
                                sum += double.Parse(dataRow[column].ToString());
                            }
                        }
                    }
                }
                // The Total row labels the Mth column and leaves Date blank, so it is added after
                // all day rows.
                if (column.ColumnName == "Mth")
                {
                    row[column.ColumnName] = "Total";
                }
                else if (column.ColumnName == "Date")
                {
                    row[column.ColumnName] = "";

                }
                else
                {
                    row[column.ColumnName] = String.Format("{0:n2}", sum);

                }
            }

            Dt1.Rows.Add(row);
          



            GridView1.DataSource = Dt1;
            GridView1.DataBind();
        }

      
        /// <summary>
        /// The grid keeps no data source across postbacks, so each page change runs the whole query
        /// again, including rebuilding olrpdates. Branch resolution matches btnGenerate_Click.
        /// </summary>
        protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            if (!cmbBranches.Visible)
            {
                GridView1.PageIndex = e.NewPageIndex;
                LoadRetailPaymentQry(Session["Branch_HQ"].ToString(), Encoder.HtmlEncode(txtFromDt.Text), Encoder.HtmlEncode(txtToDt.Text));
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView1.PageIndex = e.NewPageIndex;
                LoadRetailPaymentQry(Cmb_BranchName, Encoder.HtmlEncode(txtFromDt.Text), Encoder.HtmlEncode(txtToDt.Text));
            }
        }

        /// <summary>
        /// Renders GridView1's current control tree to HTML and sends it as an .xls attachment that
        /// spreadsheet applications open.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            Response.Clear();
            Response.Buffer = true;
            Response.AddHeader("content-disposition",
            "attachment;filename=GridViewExport.xls");
            Response.Charset = "";
            Response.ContentType = "application/vnd.ms-excel";
            StringWriter sw = new StringWriter();
            HtmlTextWriter hw = new HtmlTextWriter(sw);
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                //Apply text style to each Row
                GridView1.Rows[i].Attributes.Add("class", "textmode");
            }
            GridView1.RenderControl(hw);

            //style to format numbers to string
            string style = @"<style> td { mso-number-format:\@;font-size: 15px; } </style>";
            Response.Write(style);
            Response.Output.Write(sw.ToString());
            Response.Flush();
            // Ending the response stops the normal page markup from being added after the exported
            // grid.
            Response.End();
        }

        /// <summary>
        /// RenderControl on a GridView calls this check to require a server form. The empty
        /// override lets btnExcel_Click render the grid outside the page's own render.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        { }
    }
}
