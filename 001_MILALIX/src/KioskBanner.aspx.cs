/*
 * Serves the kiosk banner page for page id 70. On load it picks the branch the user works in,
 * resolves that user's page rights and the KIOSKBANNER license flag, and keeps the branch name in
 * Session["selecteddb"]. Page_Load takes one of four paths, chosen by the session flags
 * IsSuperAdmin, IsMultiBranch and PortalTypeId. The multi-branch paths fill cmbBranches and then
 * call ActiveCall, which reads the user's stored ActiveValue, may rewrite it through UPDATEBRANCH,
 * and loads rights and license. Picking a branch in the drop-down repeats these checks for that
 * branch, stores it and reloads the page. The four static web methods forward banner requests for
 * the branch in Session["selecteddb"], so a branch must be stored before they are called.
 */
using MySql.Data.MySqlClient;
using System;
using System.Data;
using CLS_BL;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using System.Configuration;
using CLS_DL;
using CLS_PL;
using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class KioskBanner : System.Web.UI.Page
    {
        /// <summary>
        /// Business and presentation helpers from the CLS_BL and CLS_PL libraries. Nearly all
        /// branch, HQ and rights lookups below go through ObjSel and ObjUserBL.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        /// <summary>
        /// S receives the value that ExecuteNonQuery returns in UPDATEBRANCH.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is built, once per request. A
        /// missing "ConMysql" or "ConRDS" entry makes the indexer return null, and reading
        /// ConnectionString then throws.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both stamps are taken once per page instance in sortable formats. Curr_DateOnly fills
        /// the two date boxes on first load.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// Set in Page_Load to day 1 of the current month at midnight, whatever day the request
        /// arrives on.
        /// </summary>
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();

        /// <summary>
        /// Holds the license row fetched for a portal type. DtLicense is a fresh empty table on
        /// every request, so it only has rows after GetLicenseDetails runs in that request.
        /// </summary>
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();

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
        /// <summary>
        /// Access flags copied from the rights row and mirrored into Session. Each check below
        /// compares them with "N" to deny.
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
        /// L_Kioskbanner takes the KIOSKBANNER license column. A value of "N" sends the user to
        /// DeniedPage.aspx.
        /// </summary>
        string L_MaxUserCnt = string.Empty;
        string L_Kioskbanner = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        string BranchAlias = string.Empty;
        /// <summary>
        /// Full branch name found for the active alias. The value "HQ" makes ActiveCall select the
        /// HQ entry by text.
        /// </summary>
        string ReadHQ = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {

            // Page id passed to every rights lookup on this page.
            PID = "70";

            // The date boxes are filled only on the first load, so values a user enters survive
            // postbacks.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect(string) ends the response by throwing ThreadAbortException, so
            // nothing below runs for a request without a user name in the session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The branches are checked in order and the first match wins. Super admin with
            // multi-branch comes first, then super admin alone, then multi-branch alone, then the
            // single-branch case. Convert.ToBoolean gives false for a missing flag, but
            // Session["PortalTypeId"] must exist, because ToString is called on it.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {

                if (!IsPostBack)
                {

                    LoadBranchesOnID();


                    string QA = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(QA);


                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {

                        ActiveCall();

                        }
                    }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" )
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }

                // Runs on every request, first load and postback alike. It needs cmbBranches to
                // hold at least one item, since SelectedItem is null for an empty list.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    // A multi-branch user who is not a super admin gets the branches from
                    // GetBranchOnLoginValues8. ActiveCall then selects the stored active branch
                    // among them.
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // Chain of lookups: Cd_Id gives the company id, the company id gives the HQ, and
                // the HQ plus Branch_HQ gives the full branch name for the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());

                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                // Label.Text is rendered as HTML, so &nbsp; entities put spaces around the dash.
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp; ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // The rights go into Session so that the later checks read them from there. When
                // no row comes back, whatever values the session already held stay in force.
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

                // Session["L_Kioskbanner"] is only read on this path, never set, so it must
                // already hold a value or ToString throws.
                if (Session["L_Kioskbanner"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {

                    if (!IsPostBack)
                    {
                        // A download flag of "N" only writes an alert script into the response.
                        // Any other value shows btnGetReports.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {

                            btnGetReports.Visible = true;
                            if (cmbBranches.Visible == true)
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

        /// <summary>
        /// Builds one SELECT over the schema named by Session["Branch_HQ"], limited to the branch
        /// ids returned for this user. The result is bound to cmbBranches, with the branch id as
        /// value and the full name as text.
        /// </summary>
        public void LoadBranchesOnID()
        {

            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            System.Text.StringBuilder Branch90_db = new System.Text.StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {

                DataRow dr_row = DT.Rows[i];
                RBranchid = dr_row["Branchid"].ToString();


                // The first row opens the query and each later row adds ", id" to the IN list. For
                // ids 3 and 5 with HQ status "0" the text ends "in ( 3   ,5    )". With status
                // "1", branch 1 is put first: "in (1 , 3   ,5    )".
                if (Branch90_db.Length != 0)
                {
                    RBranchid = ',' + RBranchid;
                    Branch90_db.Append("  " + RBranchid + "    ");
                }
                else
                {

                    // GetHQ_Status is called only while the builder is empty, which is for the
                    // first row. If the status is neither "0" nor "1", that row adds nothing and
                    // later rows begin with a comma.
                    string cdef = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());

                    if (cdef == "0")
                    {
                        Branchid = RBranchid;
                        Branch90_db.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (cdef == "1")
                    {
                        Branchid = RBranchid;
                        Branch90_db.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }
                }

            }

            // Closes the IN list that the first row opened.
            Branch90_db.Append(")");

            Dt2 = ObjMain.GetData_DT(Branch90_db.ToString());

            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder sits at index 0, so real branches start at index 1.
                // cmbBranches_SelectedIndexChanged relies on this layout.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }


        /// <summary>
        /// Works out the user's active branch and selects it in cmbBranches. It then loads page
        /// rights and the license flag for that branch and records the branch in
        /// Session["selecteddb"] and lblcurrent_db. A list must already be bound, because the
        /// selections below look items up by text.
        /// </summary>
        public void ActiveCall()
        {

            string QualActiveCall = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(QualActiveCall);
            // When no active value is stored, a default is taken from the company. IsHQ "1" uses
            // GetHQ of Branch_HQ, and IsHQ "0" uses GETBrachAlias8.
            if (ActiveCallvalue == "")
            {
                string ISHQSTR = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"] + " ;";
                // This ISHQ is a local that hides the field. Convert.ToString turns a null scalar
                // into an empty string.
                string ISHQ = Convert.ToString(ObjMain.ExecuteScalar(ISHQSTR));

                if (ISHQ == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else if (ISHQ == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }

            }






            // Assigns the ISHQ field, not the local above. The unqualified table resolves against
            // the connection's default database. If the active value names branch id 1, it is
            // replaced by GetFirstBranch and saved through UPDATEBRANCH.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
            if (ISHQ != "")
            {

                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());

                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;

            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);

            // FindByText returns null when no item has that exact text. Both selections therefore
            // need the name to be present in the bound list.
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                // Branchidval is set only on this non-HQ path. For HQ it stays empty, so the
                // rights lookup below falls back to Session["Fistbranch"].
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            }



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

            // The selected item's value (a branch id) and the alias give the company-details id.
            // That id gives a portal type, and the portal type gives the license row.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + SqlText(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");


            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

            // With no license row, Session["L_Kioskbanner"] keeps its earlier value. If it was
            // never set, it stays null, which the check below treats as denied.
            if (DtLicense.Rows.Count > 0)
            {
                L_Kioskbanner = DtLicense.Rows[0]["KIOSKBANNER"].ToString();
                Session["L_Kioskbanner"] = L_Kioskbanner;

            }

            // When the license or page access is denied, only an HQ selection may continue. In
            // that case Branch_HQ is saved as the active value. Any other selection is redirected
            // to DeniedPage.aspx.
            if (Session["L_Kioskbanner"] == null || Session["L_Kioskbanner"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    if (BranchFullName == "HQ")
                    {
                        BranchAlias = Session["Branch_HQ"].ToString();

                    }
                    else
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        BranchAlias = Cmb_BranchName;

                    }
                    UPDATEBRANCH(BranchAlias);

                }
                else
                {

                    Response.Redirect("DeniedPage.aspx");
                }

                Session["selecteddb"] = ActiveCallvalue;
                lblcurrent_db.Text = ActiveCallvalue;
                System.Threading.Thread.Sleep(2000);
            }

            // Every path that does not redirect reaches this point. Session["selecteddb"] and the
            // label therefore match ActiveCallvalue whenever ActiveCall returns.
            Session["selecteddb"] = ActiveCallvalue;
            lblcurrent_db.Text = ActiveCallvalue;
            System.Threading.Thread.Sleep(2000);


        }


        /// <summary>
        /// Same binding as LoadBranchesOnID, but the rows come straight from
        /// GetBranchOnLoginValues8, with "Select Branch" at index 0.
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
        /// Same binding pattern, fed by GetBranchOnSuperAdmin8.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = (ObjUserBL.GetBranchOnSuperAdmin8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString()));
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
         /// Writes the given alias into usermaster.ActiveValue for the session user, which is where
         /// ActiveCall reads the active branch on the next load. The parameter hides the
         /// ActiveCallvalue field. The "as string" cast yields null for a UserId stored as any
         /// non-string type, and that case goes to Login.aspx.
         /// </summary>
         public void UPDATEBRANCH(string ActiveCallvalue)
        {


            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + SqlText(ActiveCallvalue) + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);

            }
            else
            {

                Response.Redirect("Login.aspx");

            }

        }

        /// <summary>
        /// Maps null to an empty string; anything else goes through MySqlHelper.EscapeString. Every
        /// caller here places the result inside single quotes.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : MySqlHelper.EscapeString(value);
        }




        protected void btnGetReports_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles a branch choice. It loads rights and license for the chosen branch, checks them,
        /// saves the branch as the user's active value, and reloads the page so ActiveCall picks it
        /// up.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Threading.Thread.Sleep(1000);
       
                // Index 0 is the "Select Branch" placeholder, and choosing it leaves for
                // CategoryCustomize.aspx.
                if (cmbBranches.SelectedIndex == 0)
                {
                    Response.Redirect("CategoryCustomize.aspx");
                }
                else
                {
                    // Rights are looked up by the selected branch id. The download flag is stored
                    // under the key "Isdowld_Acess_7".
                    DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, (Encoder.HtmlEncode(cmbBranches.SelectedItem.Value)));

                    if (DT.Rows.Count > 0)
                    {
                        Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                        Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                        Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                        Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();

                        Session["Page_Acess"] = Page_Acess;
                        Session["Read_Acess"] = Read_Acess;
                        Session["Write_Acess"] = Write_Acess;
                        Session["Isdowld_Acess_7"] = Isdowld_Acess;
                    }

                    // Index 1 is the first real branch, which is branch 1 when LoadBranchesOnID
                    // prepends it. Its database name comes from the full name and is saved at
                    // once. No license is fetched here, so DtLicense stays empty and the earlier
                    // session license value decides.
                    if (cmbBranches.SelectedIndex == 1)
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                        UPDATEBRANCH(Cmb_BranchName);
                    }
                    else
                    {
                        // Any other branch goes through alias, company-details id, portal type and
                        // license row, as in ActiveCall.
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                        Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + SqlText(Cmb_BranchName) + "';");
                        RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

                        DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                    }

                    if (DtLicense.Rows.Count > 0)
                    {
                        L_Kioskbanner = DtLicense.Rows[0]["KIOSKBANNER"].ToString();
                        Session["L_Kioskbanner"] = L_Kioskbanner;

                    }


                    // When the license or access is denied, only index 1 may stay, and every other
                    // index goes to DeniedPage.aspx. When allowed, a write flag of "N" still
                    // denies.
                    if (Session["L_Kioskbanner"] == null || Session["L_Kioskbanner"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                    {
                        if (cmbBranches.SelectedIndex == 1)
                        {
                            BranchFullName = cmbBranches.SelectedItem.Text;
                            if (BranchFullName == "HQ")
                            {
                                BranchAlias = Session["Branch_HQ"].ToString();
                            }
                            else
                            {
                                BranchFullName = cmbBranches.SelectedItem.Text;
                                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                                BranchAlias = Cmb_BranchName;
                            }
                        }
                        else
                        {

                            Response.Redirect("DeniedPage.aspx");
                        }
                    }
                    else
                    {

                        if (Session["Write_Acess"].ToString() == "N")
                        {

                            Response.Redirect("DeniedPage.aspx");
                        }
                        else
                        {
                            BranchFullName = cmbBranches.SelectedItem.Text;
                            if (BranchFullName == "HQ")
                            {
                                BranchAlias = Session["Branch_HQ"].ToString();
                            }
                            else
                            {
                                BranchFullName = cmbBranches.SelectedItem.Text;
                                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                                BranchAlias = Cmb_BranchName;
                            }
                        }


                    }

                }




                lblcurrent_db.Text = ActiveCallvalue;
                Session["selecteddb"] = ActiveCallvalue;
                // Saves Cmb_BranchName, the name resolved above, as the active value. The reload
                // below then has ActiveCall read it back into Session["selecteddb"].
                UPDATEBRANCH(Cmb_BranchName);
                ScriptManager.RegisterStartupScript(this, GetType(), "Script", " generaterow(GET_AllBannerImage());", true);

            // The redirect starts a fresh GET, so IsPostBack is false and Page_Load runs its
            // first-load path again.
            Response.Redirect("KioskBanner.aspx");
        }

        /// <summary>
        /// Page method for client script. It reads the branch from Session["selecteddb"] and throws
        /// if none is stored. It gets a bearer token and posts the JSON through BL_API. The reply
        /// is parsed with Json.NET and returned through ToString, which gives indented JSON for an
        /// object or array.
        /// </summary>
        [WebMethod]
        public static string POST_BannerImage(string jsondata)
        {
            HttpContext context = HttpContext.Current;
            CLS_BL.BL_API BarcodeDl = new CLS_BL.BL_API();
            string token = string.Empty;
            string branch = context.Session["selecteddb"].ToString();
            token = BarcodeDl.GetBarerToken();

            var OrderDetail = BarcodeDl.POST_BannerImage(token, branch, jsondata);
            var result = Newtonsoft.Json.JsonConvert.DeserializeObject(OrderDetail);
            return (result.ToString());
        }


        /// <summary>
        /// Same pattern as POST_BannerImage, except that only the token and the JSON go to BL_API
        /// and no branch is passed.
        /// </summary>
        [WebMethod]
        public static string PUT_BannerImage(string jsondata)
        {
            HttpContext context = HttpContext.Current;
            CLS_BL.BL_API BarcodeDl = new CLS_BL.BL_API();
            string token = string.Empty;
            string branch = context.Session["selecteddb"].ToString();
            token = BarcodeDl.GetBarerToken();

            var OrderDetail = BarcodeDl.PUT_BannerImage(token, jsondata);
            var result = Newtonsoft.Json.JsonConvert.DeserializeObject(OrderDetail);
            return (result.ToString());
        }


        /// <summary>
        /// Returns all banner images for the branch in Session["selecteddb"], with the same token
        /// and JSON handling as the other page methods.
        /// </summary>
        [WebMethod]
        public static string GET_AllBannerImage()
        {
            HttpContext context = HttpContext.Current;
            CLS_BL.BL_API BarcodeDl = new CLS_BL.BL_API();
            string token = string.Empty;
            string branch = context.Session["selecteddb"].ToString();
            token = BarcodeDl.GetBarerToken();

            var OrderDetail = BarcodeDl.GET_AllBannerImage(token, branch);
            var result = Newtonsoft.Json.JsonConvert.DeserializeObject(OrderDetail);
            return (result.ToString());
        }


        /// <summary>
        /// Deletes a banner by its numeric id within the branch in Session["selecteddb"], then
        /// returns the reply as JSON text.
        /// </summary>
        [WebMethod]
        public static string DELETE_BannerImage(int id)
        {
            HttpContext context = HttpContext.Current;
            CLS_BL.BL_API BarcodeDl = new CLS_BL.BL_API();
            string token = string.Empty;
            string branch = context.Session["selecteddb"].ToString();
            token = BarcodeDl.GetBarerToken();

            var OrderDetail = BarcodeDl.DELETE_BannerImageByID(token, branch, id);
            var result = Newtonsoft.Json.JsonConvert.DeserializeObject(OrderDetail);
            return (result.ToString());
        }
    }
}
