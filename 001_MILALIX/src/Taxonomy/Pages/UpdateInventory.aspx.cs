/*
 * Copies master data from the head-office MySQL schema into one branch schema or all of them,
 * after checking the session, the branch and the access flags. Page_Load picks a path by role
 * (super admin, multi-branch or single branch), fills the branch dropdown, and stores page-rights
 * and license flags in the session, redirecting to DeniedPage.aspx when either flag is N. Each
 * button loops over target branches from the head-office Branches table and puts each branch's
 * schema name in the shared BRAlias field. It then calls one Save method per ticked checkbox.
 * Those methods format their SQL with BRAlias as target and HQAlias as source, so BRAlias must be
 * set before any of them runs.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using MySql.Data.MySqlClient;
using System.Configuration;
using System.ComponentModel;
using CLS_BL;
using CLS_PL;
using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class UpdateInventory : System.Web.UI.Page
    {

        /// <summary>
        /// ASP.NET builds a new page object for every request, so these helpers and every field
        /// below start fresh on each postback; only Session carries values from one request to the
        /// next.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();

        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();

        BL_USER ObjUserBL = new BL_USER();

        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        int K = 0;
        int L = 0;
        int S = 0;
        int Q = 0;
        int D = 0;
        /// <summary>
        /// Both connection strings are looked up while the page object is being constructed, so a
        /// name missing from configuration yields null here and the page fails before Page_Load
        /// runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// These are formatted once, when the page object is created, so they hold the request's
        /// start time on the server's local clock.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");

        DateTime MonthstartDt;

        DataSet ds = new DataSet();

        /// <summary>
        /// Every raw SQL string in this class goes through this object; its ExecuteScalar result is
        /// handled as a string and compared with "" or "1" by the callers below.
        /// </summary>
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();

        DataTable DT = new DataTable();
        DataTable Dt1 = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();



        MySqlCommand Cmdv = new MySqlCommand();
        string UserId = string.Empty;
        string UserName = string.Empty;
        /// <summary>
        /// ActiveCallvalue holds a branch alias that doubles as a schema name, read from and
        /// written back to the ActiveValue column of portaldb.usermaster for the current user.
        /// </summary>
        string PortalTypeId = string.Empty, cd_Id = string.Empty, Datapath = string.Empty, cd_BranchAlias = string.Empty, IsMultiBranch = string.Empty, IsSuperAdmin = string.Empty, ActiveCallvalue = string.Empty;
        string PID = string.Empty, Page_Acess = string.Empty, Read_Acess = string.Empty, Write_Acess = string.Empty, Isdowld_Acess = string.Empty, Rcd_id = string.Empty, RPortalid = string.Empty, Useridvalue = string.Empty, QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty, L_UpdateBranch = string.Empty;

        string BranchFullName = string.Empty, Curr_BranchFullName = string.Empty, Cmb_BranchName = string.Empty, Branchidval = string.Empty;

        string BraNam = "";
        /// <summary>
        /// HQAlias is copied from Session["Branch_HQ"] at the start of each Page_Load and is the
        /// source schema for every copy; BRAlias is the target schema and is reassigned for each
        /// branch row in the distribution loops.
        /// </summary>
        string HQ = string.Empty, Cm_id = string.Empty;
        string HQAlias = string.Empty, BRAlias = string.Empty;
        string ISHQ = string.Empty;

      
        /// <summary>
        /// Runs on every request and settles which branch the user works in; the role checks below
        /// are tested in order and only the first match runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id passed to every page-rights lookup in this class, both here and in
            // ActiveCall and the dropdown handler.
            PID = "15";
            // The connection is opened and closed at once, so an unreachable ConRDS server throws
            // here on every request, before any session check.
            MySqlConnection con = new MySqlConnection(ConStr_Rds);
            con.Open();
            con.Close();
            // Set before the login check so that HQAlias is filled on every path, including
            // postbacks from the two update buttons.
            HQAlias = Convert.ToString(Session["Branch_HQ"]);
            // The one-argument Response.Redirect ends the response, so nothing below runs for a
            // session without UserName.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // Day 1 of the current month and year at midnight; any day 17 gives day 1 of the same
            // month.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // Convert.ToBoolean of a missing session value gives false, so an absent IsSuperAdmin
            // or IsMultiBranch counts as not set. Session["PortalTypeId"] must exist, because
            // ToString is called on it directly. A user who has a portal type and is multi-branch
            // matches none of the four branches.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // The dropdown is bound and the stored branch restored only on the first load,
                // because rebinding on a postback would reset the user's selection.
                if (IsPostBack != true)
                {
                    LoadBranchName4SuperAdmin();

                    // The user's last saved branch alias, read before ActiveCall, which reads it
                    // again and may replace it.
                    var Query = ("select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ");
                    ActiveCallvalue = ObjMain.ExecuteScalar(Query);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "ALL")
                    {
                        ActiveCall();
                    }
                }

            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (IsPostBack!=true)
                {
                    LoadBranchName4SuperAdmin();
                }
                // For a super admin without multi-branch, the working alias is the dropdown's
                // selected text on every request; on the first load this is "All" at index 0. If
                // LoadBranchName4SuperAdmin bound no rows, SelectedItem is null here.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                BraNam = cd_BranchAlias;
                
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (IsPostBack != true)
                {
                    // LoadBranchName must come first, because ActiveCall selects the stored branch
                    // by searching the items just bound.
                    LoadBranchName();
                    ActiveCall();
                }
            }

           
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
               
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Chain of lookups: the session's company-detail id gives a company id, which
                // gives the head-office value, which together with Branch_HQ gives the full branch
                // name shown in the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                // The name is wrapped in non-breaking-space entities and a hyphen, so the label
                // renders as " - name " next to the page title.
                lblBranchAliasName.Text = "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                PID = "15";
                // Rights are looked up by user and page only, not by branch. The first row's four
                // flags are copied into the session. When no row comes back, the session keeps
                // whatever an earlier request stored, and the check below reads those older
                // values.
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


                // L_UpdateBranch is not set on this path, so it must already be in the session
                // from an earlier request or the ToString call fails.
                if (Session["L_UpdateBranch"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    // Passing false lets the request finish without aborting; the else branch is
                    // what keeps the download notice from being written for a denied user.
                    Response.Redirect("DeniedPage.aspx", false);
                }
                else
                {
                    if ((IsPostBack != true))
                    {
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            // Response.Write puts the script ahead of the rendered page. Because
                            // of the IsPostBack check, the alert appears only on the first load.
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// Binds the branch list for super admins. "All" is inserted at index 0 only when rows came
        /// back, so an empty result leaves the dropdown with no items at all.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            // All three session keys must be set, because ToString is called on each.
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin8((Session["Branch_HQ"].ToString()), (Session["UserId"].ToString()), (Session["CM_ID"].ToString()));
            if (DtSuperAdmin.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtSuperAdmin;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "All");
            }
        }
        /// <summary>
        /// Same binding as the super-admin version but through a different business-layer query.
        /// Item text is the full branch name, which ActiveCall later searches for, and item value
        /// is the numeric Branchid.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8((Session["Branch_HQ"].ToString()), (Session["UserId"].ToString()), (Session["CM_ID"].ToString()));
            if (DtNormalUser.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "All");
            }
        }

        /// <summary>
        /// Saves the given alias as the user's ActiveValue, so the next ActiveCall restores that
        /// branch.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The "as String" cast yields null when UserId is stored as a non-string, for example
            // an int. That case is treated like a missing user and sent to the login page.
            if (!String.IsNullOrEmpty(Session["UserId"] as String))
            {
                Useridvalue = Session["UserId"].ToString();
                // Only the alias is escaped; the user id is taken from the session as it is and
                // placed unquoted.
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + MySqlHelper.EscapeString(ActiveCallvalue ?? string.Empty) + "' where Userid=" + Useridvalue + "";
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                // Passing false means the redirect is queued and the caller carries on after this
                // method returns.
                Response.Redirect("Login.aspx", false);
            }


        }

        /// <summary>
        /// Restores the user's active branch and then loads its rights and license. The steps run
        /// in this order: read the stored alias, fall back when it is empty, move off the
        /// head-office branch, select it in the dropdown, load page rights, load the license flag,
        /// then either deny access or show the post-function marker.
        /// </summary>
        public void ActiveCall()
        {
            var Querys = ("select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ");
            ActiveCallvalue = ObjMain.ExecuteScalar(Querys);
            // No stored alias yet, so a default alias for this company, head office and user is
            // fetched from the business layer.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GETBrachAlias8((Session["CM_ID"].ToString()), (Session["Branch_HQ"].ToString()), (Session["UserId"].ToString()));
            }
            // The alias is used both as the schema name and as the value searched for. A non-empty
            // result means the alias names branch ID 1 in its own branches table, that is the head
            // office itself.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + MySqlHelper.EscapeString(ActiveCallvalue ?? string.Empty) + "' and branchID=1;");
            if (ISHQ != "")
            {
                // The head office is swapped for the user's first branch, and the swap is saved so
                // later loads skip this step.
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal((Session["Branch_HQ"].ToString()), (Session["UserId"].ToString()), (cd_BranchAlias));
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // Requires the full name to match the text of a bound dropdown item exactly; otherwise
            // FindByText returns null and setting Selected throws.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            // An empty id falls back to Session["Fistbranch"], which must then be set.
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

            // The company-detail row is found from the dropdown's selected value and the alias.
            // Its portal type then comes from invoicedetails, and that portal type selects the
            // license row.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + Encoder.HtmlEncode(cmbBranches.SelectedItem.Value) + " and cd_branchalias='" + MySqlHelper.EscapeString(ActiveCallvalue ?? string.Empty) + "';");

            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                // The license's UPDATEBRANCH column goes into the session; with no license row,
                // the session keeps its previous value, which must exist for the check below.
                L_UpdateBranch = DtLicense.Rows[0]["UPDATEBRANCH"].ToString();
                Session["L_UpdateBranch"] = L_UpdateBranch;
            }

           

            // Only the exact value "N" denies access; an empty or any other value lets the user
            // through.
            if (Session["L_UpdateBranch"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx", false);
            }
            else
            {
                BraNam = cd_BranchAlias;
                // Holds the request thread for two seconds before the flag is read.
                System.Threading.Thread.Sleep(2000);
                // Result "1" and result "0" each put a different marker before the "Post Function"
                // text; any other result leaves lblmsg as it was.
                string result = IsUnderPostFuction(BraNam);
                if (result == "1")
                {
                    lblmsg.Text = "&#x2705; Post Function";
                }
                else if (result == "0")
                {
                    lblmsg.Text = "&#10060 Post Function";
                }
            }
        }

        /// <summary>
        /// Toggles the inventory checkboxes together with the Select All box.
        /// </summary>
        protected void chkSelectAll_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkSelectALL.Checked == true)
            {
                this.OptSelectAll();
            }
            else
            {
                this.OptClearSelections();
            }
        }

        /// <summary>
        /// Ticks 17 inventory boxes. The four boxes for cost average, cost-only average,
        /// price-shift id and web order promo are left as they are, so they must be ticked one by
        /// one.
        /// </summary>
        public void OptSelectAll()
        {
            chkUnits.Checked = true;
            chkCategories.Checked = true;
            chkGroupInformations.Checked = true;
            chkGroup1.Checked = true;
            chkGroup2.Checked = true;
            chkGroup3.Checked = true;
            chkGroup4.Checked = true;
            chkGroup5.Checked = true;
            chkInventoryItems.Checked = true;
            chkInventoryPackage.Checked = true;
            chkPriceShiftNew.Checked = true;
            chkInventoryAssembly.Checked = true;
            chkCondiment.Checked = true;
            chkCondimentGroup.Checked = true;
            chkCondimentGroupDetails.Checked = true;
            chkModifierControl.Checked = true;
            chkReasons.Checked = true;
        }

        /// <summary>
        /// Unlike OptSelectAll, this clears all 21 inventory boxes, including the four that
        /// select-all does not tick.
        /// </summary>
        public void OptClearSelections()
        {
            chkUnits.Checked = false;
            chkCategories.Checked = false;
            chkGroupInformations.Checked = false;
            chkGroup1.Checked = false;
            chkGroup2.Checked = false;
            chkGroup3.Checked = false;
            chkGroup4.Checked = false;
            chkGroup5.Checked = false;
            chkInventoryItems.Checked = false;
            chkInventoryPackage.Checked = false;
            chkPriceShiftNew.Checked = false;
            chkInventoryAssembly.Checked = false;
            chkCondiment.Checked = false;
            chkCondimentGroup.Checked = false;
            chkCondimentGroupDetails.Checked = false;
            chkModifierControl.Checked = false;
            chkReasons.Checked = false;
            chkInventoryCostAverage.Checked = false;
            chkInventoryCostAverageCostOnly.Checked = false;
            chkUpdatePriceShiftID.Checked = false;
            chkUpdateWebOrderPromo.Checked = false;
        }

        /// <summary>
        /// Toggles the seven people checkboxes together with the people Select All box.
        /// </summary>
        protected void chkSelectAllP_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSelectAllP.Checked == true)
            {
                this.OptSelectAllP();
            }
            else
            {
                this.OptClearSelectionsP();
            }
        }

        public void OptSelectAllP()
        {
            chkEmployees.Checked = true;
            chkOperators.Checked = true;
            chkCustomers.Checked = true;
            chkMemberMaster.Checked = true;
            chkRoles.Checked = true;
            chkPermissionSet.Checked = true;
            chkRolePermission.Checked = true;
        }

        public void OptClearSelectionsP()
        {
            chkEmployees.Checked = false;
            chkOperators.Checked = false;
            chkCustomers.Checked = false;
            chkMemberMaster.Checked = false;
            chkRoles.Checked = false;
            chkPermissionSet.Checked = false;
            chkRolePermission.Checked = false;
        }

       
        /// <summary>
        /// Switches the working branch when the user picks one. Choosing index 0 ("All") skips
        /// everything, leaving the session flags and lblmsg unchanged.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Holds the request thread for one second before any lookup.
            System.Threading.Thread.Sleep(1000);
            if (cmbBranches.SelectedIndex != 0)
            {
                // Rights are keyed by the selected Branchid value. They are copied into the
                // session only when a row comes back.
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Encoder.HtmlEncode(cmbBranches.SelectedItem.Value));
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
                // ActiveCallvalue holds only what Page_Load set during this request, since page
                // fields start fresh each time. The table name is unqualified, so it resolves
                // against the connection's default schema.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + MySqlHelper.EscapeString(ActiveCallvalue ?? string.Empty) + "' and branchID=1;");
                if (ISHQ != "")
                {
                    // Uses GetFirstBranch with the head-office value alone, unlike ActiveCall's
                    // GetFirstBranch7, which also takes the user id.
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    // The selected full name is turned back into the branch alias. That alias and
                    // the selected id then lead through companydetails and invoicedetails to the
                    // license row.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + MySqlHelper.EscapeString(Cmb_BranchName ?? string.Empty) + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                
                // Runs on both paths, and on the head-office path it runs after the first-branch
                // update, so the value saved last is Cmb_BranchName.
                UPDATEBRANCH(Cmb_BranchName);

                // On the head-office path DtLicense is still the empty table created with the
                // page, so the session's L_UpdateBranch keeps its earlier value.
                if (DtLicense.Rows.Count > 0)
                {
                    L_UpdateBranch = DtLicense.Rows[0]["UPDATEBRANCH"].ToString();
                    Session["L_UpdateBranch"] = L_UpdateBranch;
                }

                if (Session["L_UpdateBranch"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    // This one-argument redirect ends the response, unlike the false-flag
                    // redirects elsewhere in the class.
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    // Reads the flag from the chosen branch's schema and shows the same markers as
                    // ActiveCall.
                    string result = IsUnderPostFuction(Cmb_BranchName);
                    if (result == "1")
                    {
                        lblmsg.Text = "&#x2705; Post Function";
                    }
                    else if (result == "0")
                    {
                        lblmsg.Text = "&#10060 Post Function";
                    }
                }
            }
        }

        /// <summary>
        /// Runs the inventory copy for the branch selection currently in the dropdown.
        /// </summary>
        protected void btnUpdateInventory_Click(object sender, EventArgs e)
        {
            InventoryDataDistributionProc();
        }

        /// <summary>
        /// Copies each ticked inventory module from the head-office schema into every target
        /// branch. "All" targets active branches flagged for update other than BranchID 1; a single
        /// pick targets that one branch id.
        /// </summary>
        public void InventoryDataDistributionProc()
        {
            string strQ = string.Empty;
            string Dpath = string.Empty;
            Int32 BrID = 0;
            Int32 HQExRate = 0;
            // Compared by text, so the inserted "All" item at index 0 is the only one that selects
            // several branches.
            if (cmbBranches.SelectedItem.Text == "All")
            {
                // For example, with HQAlias "hq" this gives "Select * From hq.Branches Where
                // Active=1 And UpdateBranch=1 And BranchID<>1".
                strQ = "Select * From " + HQAlias + ".Branches Where Active=1 And UpdateBranch=1 And BranchID<>1";
            }
            else
            {
                strQ = "Select * From " + HQAlias + ".Branches Where BranchID=" + Encoder.HtmlEncode(cmbBranches.SelectedItem.Value) + "";
            }
            DT = ObjMain.GetData_DT(strQ);
            foreach (DataRow dr1 in DT.Rows)
            {
                Dpath = Convert.ToString(dr1["Datapath"]);
                // Convert.ToInt16 throws an OverflowException for a BranchID above 32767 or below
                // -32768.
                BrID = Convert.ToInt16(dr1["BranchID"]);
                // Setting the shared field here is what points every Save method called below at
                // this branch's schema.
                BRAlias = Convert.ToString(dr1["BranchName"]);

                // A branch whose flag is not exactly "1" is skipped without any message, and its
                // running numbers are left alone.
                string result = IsUnderPostFuction(BRAlias);
                if (result == "1")
                {
                    // Checkbox, index and method numbers do not line up by name. For example
                    // chkInventoryPackage sends 19, which runs SaveI18, and chkPriceShiftNew sends
                    // 20, which runs SaveI19 and writes InventoryPromix.
                    if (chkUnits.Checked == true)
                    {
                        SaveModule(1, Dpath, BrID);
                    }
                    if (chkCategories.Checked == true)
                    {
                        SaveModule(2, Dpath, BrID);
                    }
                    if (chkGroupInformations.Checked == true)
                    {
                        SaveModule(3, Dpath, BrID);
                    }
                    if (chkGroup1.Checked == true)
                    {
                        SaveModule(4, Dpath, BrID);
                    }
                    if (chkGroup2.Checked == true)
                    {
                        SaveModule(5, Dpath, BrID);
                    }
                    if (chkGroup3.Checked == true)
                    {
                        SaveModule(6, Dpath, BrID);
                    }
                    if (chkGroup4.Checked == true)
                    {
                        SaveModule(7, Dpath, BrID);
                    }
                    if (chkGroup5.Checked == true)
                    {
                        SaveModule(8, Dpath, BrID);
                    }
                    if (chkInventoryItems.Checked == true)
                    {
                        // Items run before cost average (index 16), so cost rows that SaveI08
                        // inserts for new items are then overwritten by SaveI15 when both boxes
                        // are ticked.
                        SaveModule(9, Dpath, BrID);
                    }
                    if (chkInventoryAssembly.Checked == true)
                    {
                        SaveModule(11, Dpath, BrID);
                    }
                    if (chkCondiment.Checked == true)
                    {
                        SaveModule(12, Dpath, BrID);
                    }
                    if (chkCondimentGroup.Checked == true)
                    {
                        SaveModule(13, Dpath, BrID);
                    }
                    if (chkModifierControl.Checked == true)
                    {
                        SaveModule(14, Dpath, BrID);
                    }
                    if (chkReasons.Checked == true)
                    {
                        SaveModule(15, Dpath, BrID);
                    }
                    if (chkInventoryCostAverage.Checked == true)
                    {
                        SaveModule(16, Dpath, BrID);
                    }
                    if (chkInventoryCostAverageCostOnly.Checked == true)
                    {
                        SaveModule(17, Dpath, BrID);
                    }
                    if (chkUpdatePriceShiftID.Checked == true)
                    {
                        SaveModule(18, Dpath, BrID);
                    }
                    if (chkInventoryPackage.Checked == true)
                    {
                        SaveModule(19, Dpath, BrID);
                    }
                    if (chkPriceShiftNew.Checked == true)
                    {
                        SaveModule(20, Dpath, BrID);
                    }
                    if (chkCondimentGroupDetails.Checked == true)
                    {
                        SaveModule(21, Dpath, BrID);
                    }
                    if (chkUpdateWebOrderPromo.Checked == true)
                    {
                        SaveModule(22, Dpath, BrID);
                    }
                    // Runs once per updated branch after all ticked modules, whether or not any
                    // box was ticked.
                    UpdateRunningNo();
                }
            }
            // Registered after the loop, so the success alert and reload to UpdateInventory.aspx
            // appear even when no branch matched or every branch was skipped.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Update Branch (Inventory Information) completed Successfully ');location.href='UpdateInventory.aspx' ", true);
        }

        /// <summary>
        /// Maps an index to one copy routine. Index 10 and any index outside 1 to 22 do nothing,
        /// and pBranchPath is passed along to each routine.
        /// </summary>
        public void SaveModule(Int32 pIndex, string pBranchPath, Int32 pBranchID)
        {
            switch (pIndex)
            {
                case 1:
                    SaveI00(pBranchPath); //INSERT UPDATE INVENTORY UNITS DATA INTO BRANCH DATABASE
                    break;
                case 2:
                    SaveI01(pBranchPath); //INSERT UPDATE INVENTORY CATEGORIES DATA INTO BRANCH DATABASE
                    break;
                case 3:
                    SaveI02(pBranchPath); //INSERT UPDATE INVENTORY GROUPSINFORMATION DATA INTO BRANCH DATABASE
                    break;
                case 4:
                    SaveI03(pBranchPath); //INSERT UPDATE INVENTORY GROUP1 DATA INTO BRANCH DATABASE
                    break;
                case 5:
                    SaveI04(pBranchPath); //INSERT UPDATE INVENTORY GROUP2 DATA INTO BRANCH DATABASE
                    break;
                case 6:
                    SaveI05(pBranchPath); //INSERT UPDATE INVENTORY GROUP3 DATA INTO BRANCH DATABASE
                    break;
                case 7:
                    SaveI06(pBranchPath); //INSERT UPDATE INVENTORY GROUP4 DATA INTO BRANCH DATABASE
                    break;
                case 8:
                    SaveI07(pBranchPath); //INSERT UPDATE INVENTORY GROUP5 DATA INTO BRANCH DATABASE
                    break;
                case 9:
                    SaveI08(pBranchPath); //INSERT UPDATE INVENTORY ITEMS DATA INTO BRANCH DATABASE
                    break;
                case 10:
                    break;
                case 11:
                    SaveI10(pBranchPath); //INSERT UPDATE INVENTORY ASSEMBLY DATA INTO BRANCH DATABASE
                    break;
                case 12:
                    SaveI11(pBranchPath); //INSERT UPDATE CONDIMENT DATA INTO BRANCH DATABASE
                    break;
                case 13:
                    SaveI12(pBranchPath); //INSERT UPDATE CONDIMENT GROUP DATA INTO BRANCH DATABASE
                    break;
                case 14:
                    SaveI13(pBranchPath); //INSERT UPDATE MODIFIER CONTROL DATA INTO BRANCH DATABASE
                    break;
                case 15:
                    SaveI14(pBranchPath); //INSERT UPDATE INVENTORY REASONS DATA INTO BRANCH DATABASE
                    break;
                case 16:
                    SaveI15(pBranchPath); //INSERT UPDATE INVENTORY COST AVERAGE DATA INTO BRANCH DATABASE
                    break;
                case 17:
                    SaveI16(pBranchPath); //INSERT UPDATE INVENTORY COST AVERAGE COST ONLY DATA INTO BRANCH DATABASE
                    break;
                case 18:
                    SaveI17(pBranchPath); //UPDATE INVENTORY PRICE SHIFT ID DATA INTO BRANCH DATABASE
                    break;
                case 19:
                    SaveI18(pBranchPath); //INSERT UPDATE INVENTORY PACKAGE DATA INTO BRANCH DATABASE
                    break;
                case 20:
                    SaveI19(pBranchPath); //INSENT UPDATE INVENTORY PRICE SHIFT DATA INTO BRANCH DATABASE
                    break;
                case 21:
                    SaveI20(pBranchPath); //INSERT UPDATE INVENTORY CONDIMENT GROUP DETAILS DATA INTO BRANCH DATABASE
                    break;
                case 22:
                    SaveI21(pBranchPath); //INSERT UPDATE Web order Promo INTO BRANCH DATABASE
                    break;
            }
        }
        /// <summary>
        /// REPLACE INTO deletes any branch row that clashes on a primary or unique key and then
        /// inserts the head-office row, so matching rows take head-office values. Rows that exist
        /// only in the branch are kept. With BRAlias "b1" and HQAlias "hq", {0} becomes b1 and {1}
        /// becomes hq.
        /// </summary>
        public void SaveI00(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.InventoryUnits(UnitID, Fixed, Unit, Active, Updated, Notes, BranchUpdated, UnitValue)";
            strQ = strQ + " Select UnitID, Fixed, Unit, Active, Updated, Notes, BranchUpdated, UnitValue From {1}.InventoryUnits ";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// Same REPLACE copy as the units table, for categories; branch-only categories are kept.
        /// </summary>
        public void SaveI01(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.InventoryCategories(CategoryID, CategoryNumber, CategoryName, Description, DateCreated, Active, Updated, BranchUpdated, Flag1, Flag2, FireIndex, Breakline)";
            strQ = strQ + " Select CategoryID, CategoryNumber, CategoryName, Description, DateCreated, Active, Updated, BranchUpdated, Flag1, Flag2, FireIndex, Breakline From {1}.InventoryCategories";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// Copies the group descriptions table the same way; no orphan delete follows.
        /// </summary>
        public void SaveI02(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.GroupsInformation(GID, Fixed, GroupAlias, GroupDescription, ImportTable, NameField, DescriptionField, Updated, BranchUpdated)";
            strQ = strQ + " Select GID, Fixed, GroupAlias, GroupDescription, ImportTable, NameField, DescriptionField, Updated, BranchUpdated From {1}.GroupsInformation";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// Group1 to Group5 each copy from the same-named head-office table with identical columns;
        /// only the table name differs among these five methods.
        /// </summary>
        public void SaveI03(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.Group1(GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated, breakline)";
            strQ = strQ + " Select GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated, breakline From {1}.Group1";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        public void SaveI04(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.Group2(GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated, breakline)";
            strQ = strQ + " Select GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated, breakline From {1}.Group2";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        public void SaveI05(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.Group3(GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated, breakline)";
            strQ = strQ + " Select GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated, breakline From {1}.Group3";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        public void SaveI06(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.Group4(GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated, breakline)";
            strQ = strQ + " Select GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated, breakline From {1}.Group4";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        public void SaveI07(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.Group5(GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated, breakline)";
            strQ = strQ + " Select GroupID, GroupName, Description, DateCreated, Active, Updated, BranchUpdated, breakline From {1}.Group5";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// Runs four statements in order: copy items, add missing cost-average rows in the branch,
        /// drop branch items absent from the head office, and drop branch cost rows absent from the
        /// head-office cost table.
        /// </summary>
        public void SaveI08(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.Inventory(InventoryID, BarCode, InventoryName, Description, CategoryID, Class, Unit, Price, Price2, Price3, Price4, Onhand, ReorderLevel, MaxiumLevel, SafetyLevel, DateCreated, Group1, Group2, Group3, Group4, Group5, NoPriceShift, Active, Updated, Photograph, Notes, BranchUpdated, StockCode, Flag1, Flag2, PriceShiftId, AllowDecimalValue, PackageType, PackageValue, PackageDiscount, Serialized,Imagepath,promo)";
            strQ = strQ + " Select InventoryID, BarCode, InventoryName, Description, CategoryID, Class, Unit, Price, Price2, Price3, Price4, Onhand, ReorderLevel, MaxiumLevel, SafetyLevel, DateCreated, Group1, Group2, Group3, Group4, Group5, NoPriceShift, Active, Updated, Photograph, Notes, BranchUpdated, StockCode, Flag1, Flag2, PriceShiftId, AllowDecimalValue, PackageType, PackageValue, PackageDiscount, Serialized,Imagepath,promo From {1}.Inventory";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
            // MySQL ISNULL returns 1 for items with no cost row in the branch, so each such item
            // gets a new row holding only its InventoryID and column defaults.
            strQ = "Insert INTO {0}.InventoryCostAverage(InventoryID)";
            strQ = strQ + " Select A.InventoryID From {0}.Inventory A Left Join {0}.InventoryCostAverage B On A.InventoryID=B.InventoryID ";
            strQ = strQ + "  Where IsNull(B.InventoryID)";
            strSQ = string.Format(strQ, BRAlias);
            Q = ObjMain.ExecuteNonQuery(strSQ);

            //  Deleting in Customer DB to update all data from Server DB on 28-6-2023
            string Dstr = "DELETE Child "
                                        + " FROM {0}.inventory AS Child "
                                        + " LEFT JOIN {1}.Inventory AS HQ "
                                        + " ON Child.Inventoryid = HQ.Inventoryid "
                                        + " WHERE HQ.Inventoryid IS NULL; ";
            // Runs after the REPLACE, so the branch ends with exactly the head office's set of
            // InventoryIDs.
            var DQ = string.Format(Dstr, BRAlias, HQAlias);
            D = ObjMain.ExecuteNonQuery(DQ);

            //  Deleting in Customer DB to update all data from Server DB on 28-6-2023
            string Dstr1 = "DELETE Child "
                                    + " FROM {0}.Inventorycostaverage AS Child "
                                    + " LEFT JOIN {1}.Inventorycostaverage AS HQ "
                                    + " ON Child.Inventoryid = HQ.Inventoryid "
                                    + " WHERE HQ.Inventoryid IS NULL; ";
            // Compared against the head-office cost table, not its Inventory table. If item 7 is
            // in head-office Inventory but has no head-office cost row, the insert above adds
            // branch cost row 7 and this step removes it again.
            var DQ1 = string.Format(Dstr1, BRAlias, HQAlias);
            D = ObjMain.ExecuteNonQuery(DQ1);
        }
        /// <summary>
        /// Copies the price-shift table by REPLACE with the same source and target columns.
        /// </summary>
        public void SaveI09(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.InventoryPriceShift(PriceShiftID, PriceShiftName, Forever, ShiftType, EffectiveFrom, EffectiveTo, QuantityShiftType, QuantityFrom, Mixed, ShiftValue, QuantityFrom2, ShiftValue2, QuantityFrom3, ShiftValue3, QuantityFrom4, ShiftValue4, QuantityFrom5, ShiftValue5, OddDisc, SellingPriceDisc, AmountFrom1, AmountShift1, AmountFrom2, AmountShift2, AmountFrom3, AmountShift3, AmountFrom4, AmountShift4, AmountFrom5, AmountShift5, Description, Active, Updated, BranchUpdated)";
            strQ = strQ + " Select PriceShiftID, PriceShiftName, Forever, ShiftType, EffectiveFrom, EffectiveTo, QuantityShiftType, QuantityFrom, Mixed, ShiftValue, QuantityFrom2, ShiftValue2, QuantityFrom3, ShiftValue3, QuantityFrom4, ShiftValue4, QuantityFrom5, ShiftValue5, OddDisc, SellingPriceDisc, AmountFrom1, AmountShift1, AmountFrom2, AmountShift2, AmountFrom3, AmountShift3, AmountFrom4, AmountShift4, AmountFrom5, AmountShift5, Description, Active, Updated, BranchUpdated From {1}.InventoryPriceShift";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// REPLACE copy of assembly rows keyed as the branch table defines them; branch-only
        /// assembly rows are kept.
        /// </summary>
        public void SaveI10(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.InventoryAssembly(AssemblyID, InventoryID, AssemblyInventoryID, Quantity, Notes, Updated)";
            strQ = strQ + " Select AssemblyID, InventoryID, AssemblyInventoryID, Quantity, Notes, Updated From {1}.InventoryAssembly";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// Copy first and then remove branch condiments whose CondimentID is missing from the head
        /// office, so the branch mirrors the head-office set.
        /// </summary>
        public void SaveI11(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.Condiment(CondimentID, CondimentName, CondimentDesc, ImagePath,  Available, SingleSelection,Price1,Price2,Price3,Price4,Discount,kitchenflag,SpecialCondiment,nosubcondiment,condimentitem,CondimentDefaultQTY) ";
            strQ = strQ + " Select CondimentID, CondimentName, CondimentDesc, ImagePath, Available, SingleSelection, Price1,Price2,Price3,Price4,Discount,kitchenflag,SpecialCondiment,nosubcondiment,condimentitem,CondimentDefaultQTY From {1}.Condiment";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);

            //  Deleting in Customer DB to update all data from Server DB on 28-6-2023
            string Dstr = " DELETE Child "
                                       + " FROM {0}.condiment AS Child "
                                       + " LEFT JOIN {1}.condiment AS HQ "
                                       + " ON Child.CondimentID = HQ.CondimentID "
                                       + " WHERE HQ.CondimentID IS NULL; ";
            var DQ = string.Format(Dstr, BRAlias, HQAlias);
            D = ObjMain.ExecuteNonQuery(DQ);
        }
        /// <summary>
        /// Same copy-then-prune pattern, matching on CondimentGroupID.
        /// </summary>
        public void SaveI12(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.CondimentGroup(CondimentGroupID, CondimentGroupName,CondimentGroupDefaultQTY, condimentgroupoptional)";
            strQ = strQ + " Select CondimentGroupID, CondimentGroupName,CondimentGroupDefaultQTY, condimentgroupoptional From {1}.CondimentGroup";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);

            // Deleting in Customer DB to update all data from Server DB on 28-6-2023
            string Dstr = " DELETE Child "
                                      + " FROM {0}.CondimentGroup AS Child "
                                      + " LEFT JOIN {1}.CondimentGroup AS HQ "
                                      + " ON Child.CondimentGroupID = HQ.CondimentGroupID "
                                      + " WHERE HQ.CondimentGroupID IS NULL; ";
            var DQ = string.Format(Dstr, BRAlias, HQAlias);
            D = ObjMain.ExecuteNonQuery(DQ);
        }
        /// <summary>
        /// Same copy-then-prune pattern for modifier controls, matching on ControlID; the column
        /// list covers ten process slots.
        /// </summary>
        public void SaveI13(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.ModifierControl(ControlID, ControlType, ControlCode, ControlName, ProcessType1, ProcessCode1, ProcessName1, ProcessMin1, ProcessMax1, ProcessOption1, ProcessUpgrade1, ProcessType2, ProcessCode2, ProcessName2, ProcessMin2, ProcessMax2, ProcessOption2, ProcessUpgrade2, ProcessType3, ProcessCode3, ProcessName3, ProcessMin3, ProcessMax3, ProcessOption3, ProcessUpgrade3, ProcessType4, ProcessCode4, ProcessName4, ProcessMin4, ProcessMax4, ProcessOption4, ProcessUpgrade4, ProcessType5, ProcessCode5, ProcessName5, ProcessMin5, ProcessMax5, ProcessOption5, ProcessUpgrade5, LinkID, ProcessType6, ProcessCode6, ProcessName6, ProcessMin6, ProcessMax6, ProcessOption6, ProcessUpgrade6, ProcessType7, ProcessCode7, ProcessName7, ProcessMin7, ProcessMax7, ProcessOption7, ProcessUpgrade7, ProcessType8, ProcessCode8, ProcessName8, ProcessMin8, ProcessMax8, ProcessOption8, ProcessUpgrade8, ProcessType9, ProcessCode9, ProcessName9, ProcessMin9, ProcessMax9, ProcessOption9, ProcessUpgrade9, ProcessType10, ProcessCode10, ProcessName10, ProcessMin10, ProcessMax10, ProcessOption10, ProcessUpgrade10)";
            strQ = strQ + " Select ControlID, ControlType, ControlCode, ControlName, ProcessType1, ProcessCode1, ProcessName1, ProcessMin1, ProcessMax1, ProcessOption1, ProcessUpgrade1, ProcessType2, ProcessCode2, ProcessName2, ProcessMin2, ProcessMax2, ProcessOption2, ProcessUpgrade2, ProcessType3, ProcessCode3, ProcessName3, ProcessMin3, ProcessMax3, ProcessOption3, ProcessUpgrade3, ProcessType4, ProcessCode4, ProcessName4, ProcessMin4, ProcessMax4, ProcessOption4, ProcessUpgrade4, ProcessType5, ProcessCode5, ProcessName5, ProcessMin5, ProcessMax5, ProcessOption5, ProcessUpgrade5, LinkID, ProcessType6, ProcessCode6, ProcessName6, ProcessMin6, ProcessMax6, ProcessOption6, ProcessUpgrade6, ProcessType7, ProcessCode7, ProcessName7, ProcessMin7, ProcessMax7, ProcessOption7, ProcessUpgrade7, ProcessType8, ProcessCode8, ProcessName8, ProcessMin8, ProcessMax8, ProcessOption8, ProcessUpgrade8, ProcessType9, ProcessCode9, ProcessName9, ProcessMin9, ProcessMax9, ProcessOption9, ProcessUpgrade9, ProcessType10, ProcessCode10, ProcessName10, ProcessMin10, ProcessMax10, ProcessOption10, ProcessUpgrade10 From {1}.ModifierControl";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);


            // Deleting in Customer DB to update all data from Server DB on 28-6-2023
            string Dstr = " DELETE Child "
                                     + " FROM {0}.ModifierControl AS Child "
                                     + " LEFT JOIN {1}.ModifierControl AS HQ "
                                     + " ON Child.ControlID = HQ.ControlID "
                                     + " WHERE HQ.ControlID IS NULL; ";
            var DQ = string.Format(Dstr, BRAlias, HQAlias);
            D = ObjMain.ExecuteNonQuery(DQ);
        }
        /// <summary>
        /// REPLACE copy of reasons; branch-only reasons are kept.
        /// </summary>
        public void SaveI14(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.Reasons(ID, Reason, Type)";
            strQ = strQ + " Select ID, Reason, Type From {1}.Reasons";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// Copies the full cost rows, including quantities and amounts; rows existing only in the
        /// branch are kept.
        /// </summary>
        public void SaveI15(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.InventoryCostAverage(InventoryID, PQuantity, PAmount, CutQuantity, CutAmount, UnitCost, RetailQty, RetailAmount)";
            strQ = strQ + " Select InventoryID, PQuantity, PAmount, CutQuantity, CutAmount, UnitCost, RetailQty, RetailAmount From {1}.InventoryCostAverage";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// Changes only UnitCost and only for InventoryIDs present in both schemas; no rows are
        /// added or removed.
        /// </summary>
        public void SaveI16(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;
            strQ = " Update {0}.InventoryCostAverage IC  "
                         + " Inner Join {1}.InventoryCostAverage IC1 On IC.InventoryID=IC1.InventoryID "
                         + " Set IC.UnitCost=IC1.UnitCost";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// Changes only PriceshiftID on items present in both schemas; no rows are added or
        /// removed.
        /// </summary>
        public void SaveI17(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;
            strQ = " Update {0}.Inventory I "
                         + " Inner Join {1}.Inventory I1 On I.InventoryID=I1.InventoryID "
                         + " Set I.PriceshiftID=I1.PriceshiftID "
                         + " Where I.InventoryID Is Not Null ";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        public void SaveI18(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;
            // Orphan package rows are removed before the REPLACE copy, the reverse of the order
            // used for inventory and condiments.
            DeletePackageIDS();

            strQ = " Replace INTO {0}.InventoryPackage(PackageID, InventoryID, PackageInventoryID, Quantity, Price, Updated)";
            strQ = strQ + " Select PackageID, InventoryID, PackageInventoryID, Quantity, Price, Updated From {1}.InventoryPackage";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// Removes branch package rows whose PackageID is missing from the head office. It reads
        /// BRAlias and HQAlias from the fields, so it depends on the loop having set BRAlias.
        /// </summary>
        public void DeletePackageIDS()
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;
            try
            {
                //  Deleting in Customer DB to update all data from Server DB on 28-6-2023
                string strQ1 = " DELETE D  FROM  {0}.InventoryPackage AS D "
                                        + " LEFT JOIN  {1}.InventoryPackage AS S "
                                        + " On  D.Packageid=S.Packageid WHERE S.Packageid IS NULL;";
                var strSQ1 = string.Format(strQ1, BRAlias, HQAlias);
                Q = ObjMain.ExecuteNonQuery(strSQ1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Copies promotion headers, prunes branch headers missing from the head office by
        /// MixMatchID, and then does the same for promotion detail lines by IPDID.
        /// </summary>
        public void SaveI19(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.InventoryPromix(MixMatchID, Name, TimeType, FromTime, ToTime, PriceType, Mixed, OddDisc, QuantityShiftType, Quantity1, DiscValue1, Quantity2, DiscValue2, Quantity3, DiscValue3, Quantity4, DiscValue4, Quantity5, DiscValue5, Description, Active, NoDiscQty)";
            strQ = strQ + " Select MixMatchID, Name, TimeType, FromTime, ToTime, PriceType, Mixed, OddDisc, QuantityShiftType, Quantity1, DiscValue1, Quantity2, DiscValue2, Quantity3, DiscValue3, Quantity4, DiscValue4, Quantity5, DiscValue5, Description, Active, NoDiscQty From {1}.InventoryPromix";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);

            strQ = "DELETE {0}.Inventorypromix " +
                             "FROM {0}.Inventorypromix " +
                                    "LEFT JOIN {1}.Inventorypromix " +
                                       "ON {0}.Inventorypromix.MixMatchID = {1}.Inventorypromix.MixMatchID " +
                             "WHERE {1}.Inventorypromix.MixMatchID is NULL; ";
            string pBRAlias11 = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias11);

            strQ = " Replace INTO {0}.InventoryPromotionDetail(MixMatchID, BarCode, QTY, IPDID)";
            strQ = strQ + " Select MixMatchID, BarCode, QTY, IPDID From {1}.InventoryPromotionDetail";
            string pBRAlias33 = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias33);
            strQ = "DELETE {0}.Inventorypromotiondetail " +
                                    "FROM {0}.Inventorypromotiondetail " +
                                            "LEFT JOIN {1}.Inventorypromotiondetail " +
                                                  "ON {0}.Inventorypromotiondetail.IPDID = {1}.Inventorypromotiondetail.IPDID " +
                                    "WHERE {1}.Inventorypromotiondetail.IPDID is NULL; ";
            var pBRAlias2 = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias2);
        }
        /// <summary>
        /// Copy-then-prune for condiment group links, matching on CGID.
        /// </summary>
        public void SaveI20(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.CondimentGroupDetails(CondimentGroupID, CondimentID,CGID) "
                      + " Select CondimentGroupID, CondimentID,CGID  From {1}.CondimentGroupDetails";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);


            // Deleting in Customer DB to update all data from Server DB on 28-6-2023
            string Dstr = " DELETE Child "
                                      + " FROM {0}.CondimentGroupDetails AS Child "
                                      + " LEFT JOIN {1}.CondimentGroupDetails AS HQ "
                                      + " ON Child.CGID = HQ.CGID "
                                      + " WHERE HQ.CGID IS NULL; ";
            var DQ = string.Format(Dstr, BRAlias, HQAlias);
            D = ObjMain.ExecuteNonQuery(DQ);
        }
        /// <summary>
        /// The only routine that prunes before copying: branch rows whose id is missing from the
        /// head office are removed first, then the four listed columns are copied by REPLACE.
        /// </summary>
        public void SaveI21(String BranchPath)
        {
           
            string Dstr = " DELETE Child "
                                     + " FROM {0}.WebOrderPromo AS Child "
                                     + " LEFT JOIN {1}.WebOrderPromo AS HQ "
                                     + " ON Child.id = HQ.id "
                                     + " WHERE HQ.id IS NULL; ";
            var DQ = string.Format(Dstr, BRAlias, HQAlias);
            D = ObjMain.ExecuteNonQuery(DQ);
            string strQ = string.Empty;
            string strSQ = string.Empty;
                        strQ = "Replace INTO {0}.WebOrderPromo(InventoryId,Barcode,MainPosition,SubPosition) "
                                + " Select InventoryId,Barcode,MainPosition,SubPosition from {1}.WebOrderPromo;";
            var pBRAlias = string.Format(strQ, BRAlias, HQAlias);
                        Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// Sets each branch counter to the head-office counter with the same ModuleName, only for
        /// the 13 listed inventory modules.
        /// </summary>
        public void UpdateRunningNo()
        {
            string strQ = string.Empty;
            strQ = "Update  {0}.RunningNumber As A " +
                        "Left Outer Join {1}.RunningNumber AS B On A.ModuleName=B.ModuleName " +
                        "SET A.RunningNo=B.RunningNo " +
                        "Where A.ModuleName in ('InventoryUnit','InventoryCategory','Group1','Group2','Group3','Group4','Group5','Inventory','InventoryPriceShift','Condiment','CondimentGroup','ModifierControl','Reasons')";
            var pBraliasName = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBraliasName);
        }

        /// <summary>
        /// Runs the people copy for the branch selection currently in the dropdown.
        /// </summary>
        protected void btnUpdatePeople_Click(object sender, EventArgs e)
        {
            PeopleDataDistributionProc();
        }

        /// <summary>
        /// Same branch selection and loop as the inventory version, but for employees, operators,
        /// customers, member cards and roles.
        /// </summary>
        public void PeopleDataDistributionProc()
        {
            string strQ = string.Empty;
            string Dpath = string.Empty;
            Int32 BrID = 0;
            Int32 HQExRate = 0;
            if (cmbBranches.SelectedItem.Text == "All")
            {
                strQ = "Select * From " + HQAlias + ".Branches Where Active=1 And UpdateBranch=1 And BranchID<>1";
            }
            else
            {
                strQ = "Select * From " + HQAlias + ".Branches Where BranchID=" + Encoder.HtmlEncode(cmbBranches.SelectedItem.Value) + "";
            }
            DT = ObjMain.GetData_DT(strQ);
            foreach (DataRow dr1 in DT.Rows)
            {
                Dpath = Convert.ToString(dr1["Datapath"]);
                BrID = Convert.ToInt16(dr1["BranchID"]);
                BRAlias = Convert.ToString(dr1["BranchName"]);
                // The same flag query as IsUnderPostFuction, written inline; only branches whose
                // value is exactly "1" are updated.
                string strSQ12 = "select inivalue from {0}.weborderinginisetting where id = 48;";
                string pBRAlias12 = string.Format(strSQ12, BRAlias);
                string result = ObjMain.ExecuteScalar(pBRAlias12);
                if (result == "1")
                {
                    if (chkEmployees.Checked == true)
                    {
                        SaveModuleP(1, Dpath, BrID);
                    }
                    if (chkOperators.Checked == true)
                    {
                        SaveModuleP(2, Dpath, BrID);
                    }
                    if (chkCustomers.Checked == true)
                    {
                        SaveModuleP(3, Dpath, BrID);
                    }
                    if (chkMemberMaster.Checked == true)
                    {
                        SaveModuleP(4, Dpath, BrID);
                    }
                    if (chkRoles.Checked == true)
                    {
                        SaveModuleP(5, Dpath, BrID);
                    }
                    if (chkPermissionSet.Checked == true)
                    {
                        SaveModuleP(6, Dpath, BrID);
                    }
                    if (chkRolePermission.Checked == true)
                    {
                        SaveModuleP(7, Dpath, BrID);
                    }
                    // Syncs the people counters once per updated branch after the ticked modules.
                    UpdateRunningNoP();
                }
            }
            // Shown after the loop even when no branch was updated; the page then reloads itself.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Update Branch (People Information) completed Successfully ');location.href='UpdateInventory.aspx' ", true);
        }

        /// <summary>
        /// Maps index 1 to 7 to the people copy routines; any other index does nothing.
        /// </summary>
        public void SaveModuleP(Int32 pIndex, string pBranchPath, Int32 pBranchID)
        {
            switch (pIndex)
            {
                case 1:
                    SaveP00(pBranchPath); //INSERT UPDATE EMPLOYEE  DATA INTO BRANCH DATABASE
                    break;
                case 2:
                    SaveP01(pBranchPath); //INSERT UPDATE OPERATORS DATA INTO BRANCH DATABASE
                    break;
                case 3:
                    SaveP02(pBranchPath); //INSERT UPDATE CUSTOMERS DATA INTO BRANCH DATABASE
                    break;
                case 4:
                    SaveP03(pBranchPath); //INSERT UPDATE MEMBER CARD DATA INTO BRANCH DATABASE
                    break;
                case 5:
                    SaveP04(pBranchPath); //INSERT UPDATE ROLE LIST DATA INTO BRANCH DATABASE
                    break;
                case 6:
                    SaveP05(pBranchPath); //INSERT UPDATE PERMISSION SET DATA INTO BRANCH DATABASE
                    break;
                case 7:
                    SaveP06(pBranchPath); //INSERT UPDATE ROLE PERMISSION DATA INTO BRANCH DATABASE
                    break;
            }
        }
        /// <summary>
        /// REPLACE copy of employees. None of the people routines prune, so people that exist only
        /// in the branch stay.
        /// </summary>
        public void SaveP00(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.Employees(EmployeeID, Fixed, EmployeeNumber, EmployeeName, Sex, Birthdate, DateHired, Title, Address, City, StateOrProvince, Country, PostalCode, EmailAddress, WorkPhone, HomePhone, Mobile, Pager, Photograph, Active, Updated, Notes, BranchUpdated, FingurePath, VoucherAmt, Commission)";
            strQ = strQ + " Select EmployeeID, Fixed, EmployeeNumber, EmployeeName, Sex, Birthdate, DateHired, Title, Address, City, StateOrProvince, Country, PostalCode, EmailAddress, WorkPhone, HomePhone, Mobile, Pager, Photograph, Active, Updated, Notes, BranchUpdated, FingurePath, VoucherAmt, Commission From {1}.Employees";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// REPLACE copy of operators, including their RoleId, so RoleList is expected to hold
        /// matching roles.
        /// </summary>
        public void SaveP01(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.Operators(OperatorID, Fixed, DateCreated, OperatorName, OperationPassword, EmployeeID, SysAdm, Active, Notes, Updated, BranchUpdated, RoleId, CheckIn)";
            strQ = strQ + " Select OperatorID, Fixed, DateCreated, OperatorName, OperationPassword, EmployeeID, SysAdm, Active, Notes, Updated, BranchUpdated, RoleId, CheckIn From {1}.Operators";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// REPLACE copy of customers with all listed columns; branch-only customers are kept.
        /// </summary>
        public void SaveP02(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.Customers(CustomerID, CustomerNumber, ID, CustomerName, CompanyName, OpenDate, LastDate, Birthday, ExpiryDate, Address, PostalCode, City, StateOrProvince, Country, Tel1, Tel2, Fax, Mobile, Pager, EmailAddress, Contact, Active, Updated, Notes, CardType, BranchUpdated, EmployeeNumber, MotherNric, MotherName, MotherMobile, MotherEmail, FatherNric, FatherName, FatherMobile, FatherEmail, Age, Relation1, Relation2)";
            strQ = strQ + " Select CustomerID, CustomerNumber, ID, CustomerName, CompanyName, OpenDate, LastDate, Birthday, ExpiryDate, Address, PostalCode, City, StateOrProvince, Country, Tel1, Tel2, Fax, Mobile, Pager, EmailAddress, Contact, Active, Updated, Notes, CardType, BranchUpdated, EmployeeNumber, MotherNric, MotherName, MotherMobile, MotherEmail, FatherNric, FatherName, FatherMobile, FatherEmail, Age, Relation1, Relation2 From {1}.Customers";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// Copies the member card table and then its item, department and birthday discount tables,
        /// each by REPLACE and each with its own formatted string.
        /// </summary>
        public void SaveP03(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.Membercard(MemberCardId, CardName, NFDForDiscoutedItem, NFDAfterTotalDisc, DiscAmount1, DiscValue1, DiscAmount2, DiscValue2, DiscAmount3, DiscValue3, DiscAmount4, DiscValue4, DiscAmount5, DiscValue5, PointAmount1, PointValue1, PointAmount2, PointValue2, PointAmount3, PointValue3, PointAmount4, PointValue4, PointAmount5, PointValue5, Updated, BranchUpdated, Active)";
            strQ = strQ + " Select MemberCardId, CardName, NFDForDiscoutedItem, NFDAfterTotalDisc, DiscAmount1, DiscValue1, DiscAmount2, DiscValue2, DiscAmount3, DiscValue3, DiscAmount4, DiscValue4, DiscAmount5, DiscValue5, PointAmount1, PointValue1, PointAmount2, PointValue2, PointAmount3, PointValue3, PointAmount4, PointValue4, PointAmount5, PointValue5, Updated, BranchUpdated, Active From {1}.Membercard";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);

            strQ = " Replace INTO {0}.MemberCardItemDisc(MemberCardId, InventoryID, DiscValue, DiscAmt) " +
                         " Select MemberCardId, InventoryID, DiscValue, DiscAmt From {1}.MemberCardItemDisc ";
            string pBRAlias1 = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias1);

            strQ = " Replace INTO {0}.MemberCardDeptDisc(MemberCardID, MemberDeptNumber, MemberDeptID, DiscValue, DiscAmt) " +
                    " Select MemberCardID, MemberDeptNumber, MemberDeptID, DiscValue, DiscAmt From {1}.MemberCardDeptDisc";
            string pBRAlias2 = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias2);

            strQ = " Replace INTO {0}.MemberBirthDisc(MemberCardID, BirthDay, BirthDayDisc, BirthDayValue, Repeated, HistoryAmount, AmountDisc, AmountValue, Amount, DiscAfterAmount, DiscbyMonth, FromDate, ToDate) " +
                " Select MemberCardID, BirthDay, BirthDayDisc, BirthDayValue, Repeated, HistoryAmount, AmountDisc, AmountValue, Amount, DiscAfterAmount, DiscbyMonth, FromDate, ToDate From {1}.MemberBirthDisc";
            string pBRAlias3 = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias3);
        }
        /// <summary>
        /// REPLACE copy of role names.
        /// </summary>
        public void SaveP04(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.RoleList(RoleId, RoleName)";
            strQ = strQ + " Select RoleId, RoleName From {1}.RoleList";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// REPLACE copy of permission entries with their ParentId links.
        /// </summary>
        public void SaveP05(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.PermissionSet(PermissionID, ParentId, Name)";
            strQ = strQ + " Select PermissionID, ParentId, Name From {1}.PermissionSet";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// REPLACE copy of role-to-permission links keyed by DetailId.
        /// </summary>
        public void SaveP06(String BranchPath)
        {
            string strQ = string.Empty;
            string strSQ = string.Empty;

            strQ = " Replace INTO {0}.RolePermission(DetailId, RoleId, PermissionId)";
            strQ = strQ + " Select DetailId, RoleId, PermissionId From {1}.RolePermission";
            string pBRAlias = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBRAlias);
        }
        /// <summary>
        /// Sets branch counters from the head office for the four listed people modules only.
        /// </summary>
        public void UpdateRunningNoP()
        {
            string strQ = string.Empty;
            strQ = "Update {0}.RunningNumber As A " +
                            "Left Outer Join {1}.RunningNumber AS B On A.ModuleName=B.ModuleName " +
                            "SET A.RunningNo=B.RunningNo " +
                            "Where A.ModuleName in ('Employees','Operator','RoleList','Customer')";
            var pBraliasName = string.Format(strQ, BRAlias, HQAlias);
            Q = ObjMain.ExecuteNonQuery(pBraliasName);
        }

        /// <summary>
        /// The parameter hides the BRAlias field, so this reads the schema it is given rather than
        /// the loop's current branch. It returns the raw scalar string, which callers compare with
        /// "1" and "0".
        /// </summary>
        public string IsUnderPostFuction(string BRAlias)
        {
            string XQuery = "select inivalue from {0}.weborderinginisetting where id = 48;";
            var YQuery = string.Format(XQuery, BRAlias);
            string ActiveCurr = ObjMain.ExecuteScalar(YQuery);
            return ActiveCurr;
        }


    }
}
