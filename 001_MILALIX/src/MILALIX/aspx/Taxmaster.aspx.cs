/*
 * Lets a signed-in user view and edit six tax entries for a branch: a name, a rate, an add-on flag
 * and a tax-on-tax flag, stored in that branch schema's Tax table. Page_Load picks one of four
 * paths from the super-admin, multi-branch and portal-type session values. Each path fills or
 * hides the branch drop-down, resolves the branch schema into BranchAlias, checks page rights and
 * the licence, and then calls GetTaxDetails to fill the form. Changing branch repeats those checks
 * for the new branch, and Submit writes all six rows back through UPTdateTax. UPDATEBRANCH saves
 * the chosen branch as the user's ActiveValue, which ActiveCall reads on a later visit to reselect
 * that branch.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MySql.Data.MySqlClient;
using System.Data;
using Newtonsoft.Json;
using CLS_BL;
using CLS_DL;
using CLS_PL;
using System.Configuration;
using System.Text;
using System.Web.UI.DataVisualization.Charting;

namespace MILALIX
{
    public partial class TaxMaster : System.Web.UI.Page
    {
        #region Decalaration

        /// <summary>
        /// Helper objects, created fresh for each request like every other field here, so nothing
        /// in these fields survives a postback. Only Session carries state between requests.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        #region Integer

        /// <summary>
        /// K receives the affected-row count from the last UPTdateTax call, and S receives the
        /// count from the last UPDATEBRANCH call.
        /// </summary>
        int K = 0;
        int L = 0;
        int U = 0;
        int S = 0;

        #endregion

        #region Strings

        /// <summary>
        /// Both entries must exist in the configuration file. If one is missing, the indexer
        /// returns null and building the page throws before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Captured once, when the page object is constructed for the request.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");

        #endregion
        DataSet ds = new DataSet();
        /// <summary>
        /// ObjMain runs the scalar lookups and parameterised updates. ObjCloudMain runs only the
        /// branch-list query built in LoadBranchesOnID.
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();

        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();

        #region DataTable
        /// <summary>
        /// DT is shared scratch space: page rights, branch ids and tax rows all land here in turn.
        /// Its contents depend on which method wrote it last.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        /// <summary>
        /// Filled only by the licence lookups. When a request skips them, it stays the empty table
        /// created with the page.
        /// </summary>
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        DataTable DTCategorydl = new DataTable();
        DataTable DtCateoryList = new DataTable();
        DataTable DtCate_Printer = new DataTable();
        DataTable DTInvInfo = new DataTable();
        DataTable DTCheckBarcode = new DataTable();
        DataTable DTQry = new DataTable();

        #endregion

        #region Strings

        string TaxId = string.Empty;
        string PortalTypeId = string.Empty;
        /// <summary>
        /// Holds SQL text first and then the query result. It ends up as the branch alias the user
        /// last worked in.
        /// </summary>
        string ActiveCallvalue = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        /// <summary>
        /// Each of these six groups holds one Tax row from GetTaxDetails: the name, the rate as a
        /// fraction, the add-on flag and the tax-on-tax flag.
        /// </summary>
        string ServiceC_TaxName;
        decimal Service_Taxval = default(decimal);
        string Service_AddOn;
        string Service_TaxOn;

        string Gst_TaxName;
        decimal Gst_TaxVal = default(decimal);
        string Gst_AddOn;
        string Gst_TaxOn;

        string Tax3_TaxName;
        decimal Tax3_TaxVal = default(decimal);
        string Tax3_AddOn;
        string Tax3_TaxOn;


        string Tax4_TaxName;
       
        decimal Tax4_TaxVal = default(decimal);
        string Tax4_AddOn;
        string Tax4_TaxOn;

        string Tax5_TaxName;
       
        

        decimal Tax5_TaxVal = default(decimal);
        string Tax5_AddOn;
        string Tax5_TaxOn;


        string Tax6_TaxName;
        
        
        decimal Tax6_TaxVal = default(decimal);
        string Tax6_AddOn;
        string Tax6_TaxOn;

        /// <summary>
        /// Page rights, licence flags and branch names used by the access checks. BranchAlias is
        /// the schema whose Tax table is read and written.
        /// </summary>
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
        string L_Inventory = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        string BranchAlias = string.Empty;
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        string ReadHQ = string.Empty;

        #endregion

        #endregion
        /// <summary>
        /// The first three paths all require an empty PortalTypeId. The fourth requires
        /// IsMultiBranch to be false. So a session with a non-empty PortalTypeId and IsMultiBranch
        /// true matches none of them and leaves the form unfilled.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(url) ends the response by default, so the session reads below are
            // not reached without a user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // Page id passed to every page-rights lookup on this page.
            PID = "13";

            // Super admin who is also multi-branch: the branch list comes from the user's own
            // branch ids, and the saved ActiveValue picks the starting branch.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {



                if (!IsPostBack)
                {
                    //load branch name;
                    LoadBranchesOnID();

                    // ActiveValue is the alias UPDATEBRANCH stored last. ActiveCall reads it again
                    // itself and falls back to a company-based alias when it is empty.
                    ActiveCallvalue = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(ActiveCallvalue);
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
                    //load branch name;
                    LoadBranchName4SuperAdmin();
                }
                // Runs on postbacks as well, so BranchAlias follows whatever branch is selected
                // when the request arrives. The form is filled only on the first load.
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;

                if (!IsPostBack)
                {
                    GetTaxDetails();
                }
            }

            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {


                if (!IsPostBack)
                {
                    //load branch name;
                    LoadBranchesOnID();
                    // Multi-branch user without super admin: the same ActiveValue-driven branch
                    // resolution, run once on the first load.
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                // Single-branch users get no drop-down. btnSubmit_Click and the check below test
                // Visible == false to fall back to the root schema in Session["Branch_HQ"].
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                cd_BranchAlias = Session["Branch_HQ"].ToString();



                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // Rights are copied to Session because the checks below, and later postbacks, read
                // them from there. When no rights row exists, Session keeps whatever an earlier
                // request stored.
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
                // The item-sales licence or page access set to "N" denies the page. Write access
                // "N" also denies it, so only users who can write reach the form.
                if (Session["L_ItemSales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {


                        // With download access "N", the alert is written and GetTaxDetails is
                        // skipped, so the boxes stay empty.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write(@"<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            // The drop-down was hidden above, so this test holds on this path and
                            // the root schema from Session is the one loaded.
                            if (cmbBranches.Visible == false)
                            {
                                BranchAlias = Session["Branch_HQ"].ToString();
                                if (!IsPostBack)
                                {
                                    GetTaxDetails();
                                }
                            }
                          
                        }

                    }
                }
            }
        }














        /// <summary>
        /// Chooses the starting branch for a multi-branch user, selects it in the drop-down, loads
        /// the rights and licence for it, and then either fills the form or redirects to
        /// DeniedPage.aspx.
        /// </summary>
        public void ActiveCall()
        {
            ActiveCallvalue = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(ActiveCallvalue);
            // An empty ActiveValue means no branch was saved yet. The company's IsHQ value then
            // decides between the head-office alias ("1") and a branch alias from GETBrachAlias8
            // ("0").
            if (ActiveCallvalue == "")
            {
                string getisHQ = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"]?.ToString() + " ;";
                string ISHQ = Convert.ToString(ObjMain.ExecuteScalar(getisHQ));
                if (ISHQ == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else if (ISHQ == "0")
                {


                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }

            }
            cd_BranchAlias = ActiveCallvalue;
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            // The full name "HQ" marks head office. FindByText returns null when no item has that
            // text, so the name must be one of the drop-down texts bound by LoadBranchesOnID.
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), ReadHQ);
            }
            else
            {
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);


                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;



                // Branchidval is set only on this non-HQ path. On the HQ path it keeps its empty
                // initial value for the rights lookup below.
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }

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


            // Licence chain: selected branch id plus alias give the company-detail id, that gives
            // the portal type, and that gives the licence row. EscapeString escapes the values
            // placed inside the quoted literals.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + MySqlHelper.EscapeString(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + MySqlHelper.EscapeString(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();
                Session["L_Inventory"] = L_Inventory;

            }




            // The null test comes first so that ToString is not called on a missing licence flag.
            // Without the inventory licence or page access, only HQ may be opened: HQ is saved as
            // ActiveValue and loaded, and any other branch is denied.
            if (Session["L_Inventory"] == null || Session["L_Inventory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                    // HtmlEncode leaves a schema name of letters, digits and underscores
                    // unchanged. A name with characters such as & or < would be changed before it
                    // reaches the Tax query.
                    BranchAlias = Microsoft.Security.Application.Encoder.HtmlEncode(Cmb_BranchName);
                    GetTaxDetails();

                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }
            else if (Session["Write_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {

                BranchAlias = Microsoft.Security.Application.Encoder.HtmlEncode(Cmb_BranchName);
                GetTaxDetails();
            }
        }

        /// <summary>
        /// Fills the form from the Tax rows of BranchAlias by position, 0 to 5. A non-empty result
        /// must hold at least six rows, and btnSubmit_Click writes TaxID 1 to 6 back from the same
        /// boxes, so the row order must follow TaxID order.
        /// </summary>
        public void GetTaxDetails()
        {
            DT = ObjSel.ReadTaxMasterValue(BranchAlias);




            if (DT.Rows.Count > 0)
            {
                ServiceC_TaxName = DT.Rows[0]["TaxName"].ToString();
                Service_Taxval = Convert.ToDecimal(DT.Rows[0]["Tax"].ToString());
                Service_AddOn = DT.Rows[0]["AddOn"].ToString();
                Service_TaxOn = DT.Rows[0]["TaxOnTax"].ToString();

                Gst_TaxName = DT.Rows[1]["TaxName"].ToString();
                Gst_TaxVal = Convert.ToDecimal(DT.Rows[1]["Tax"]);
                Gst_AddOn = DT.Rows[1]["AddOn"].ToString();
                Gst_TaxOn = DT.Rows[1]["TaxOnTax"].ToString();


                Tax3_TaxName = DT.Rows[2]["TaxName"].ToString();
                Tax3_TaxVal = Convert.ToDecimal(DT.Rows[2]["Tax"].ToString());
                Tax3_AddOn = DT.Rows[2]["AddOn"].ToString();
                Tax3_TaxOn = DT.Rows[2]["TaxOnTax"].ToString();

                Tax4_TaxName = DT.Rows[3]["TaxName"].ToString();
                Tax4_TaxVal = Convert.ToDecimal(DT.Rows[3]["Tax"].ToString());
                Tax4_AddOn = DT.Rows[3]["AddOn"].ToString();
                Tax4_TaxOn = DT.Rows[3]["TaxOnTax"].ToString();


                Tax5_TaxName = DT.Rows[4]["TaxName"].ToString();
                Tax5_TaxVal = Convert.ToDecimal(DT.Rows[4]["Tax"].ToString());
                Tax5_AddOn = DT.Rows[4]["AddOn"].ToString();
                Tax5_TaxOn = DT.Rows[4]["TaxOnTax"].ToString();

                Tax6_TaxName = DT.Rows[5]["TaxName"].ToString();
                Tax6_TaxVal = Convert.ToDecimal(DT.Rows[5]["Tax"].ToString());
                Tax6_AddOn = DT.Rows[5]["AddOn"].ToString();
                Tax6_TaxOn = DT.Rows[5]["TaxOnTax"].ToString();

                txtServiceTax.Text = ServiceC_TaxName;
                decimal Servicetax2 = default(decimal);
                // Rates are stored as fractions and shown as percentages. For example 0.18 × 100
                // gives 18.00, and "G29" drops the trailing zeros to show "18"; 0.125 shows as
                // "12.5".
                Servicetax2 = Service_Taxval * Convert.ToDecimal(100);
                txtServiceTaxValue.Text = Servicetax2.ToString("G29");
                // An AddOn of "0" clears the box, and any other stored value checks it.
                if (Service_AddOn.Equals("0"))
                {
                    chkSERVICECAddon.Checked = false;
                }
                else
                {
                    chkSERVICECAddon.Checked = true;
                }

                txtGST.Text = Gst_TaxName;
                decimal Gst = default(decimal);
                Gst = Gst_TaxVal * Convert.ToDecimal(100);
                txtGSTTaxValue.Text = Microsoft.Security.Application.Encoder.HtmlEncode(Gst.ToString("G29"));
                if (Gst_AddOn.Equals("0"))
                {
                    chkGSTAddon.Checked = false;
                }
                else
                {
                    chkGSTAddon.Checked = true;
                }

                txtTax3.Text = Tax3_TaxName;
                decimal Tax3 = default(decimal);
                Tax3 = Tax3_TaxVal * Convert.ToDecimal(100);
                txtTax3TaxValue.Text = Microsoft.Security.Application.Encoder.HtmlEncode(Tax3.ToString("G29"));
                if (Tax3_AddOn.Equals("0"))
                {
                    chkTax3AddOn.Checked = false;
                }
                else
                {
                    chkTax3AddOn.Checked = true;
                }

                txtTax4.Text = Tax4_TaxName;

                decimal Tax4 = default(decimal);
                Tax4 = Tax4_TaxVal * Convert.ToDecimal(100);
                txtTax4Taxvalue.Text = Microsoft.Security.Application.Encoder.HtmlEncode(Tax4.ToString("G29"));
                if (Tax4_AddOn.Equals("0"))
                {
                    chkTax4Addpn.Checked = false;
                }
                else
                {
                    chkTax4Addpn.Checked = true;
                }

                txtTax5.Text = Tax5_TaxName;

                decimal Tax5 = default(decimal);
                Tax5 = Tax5_TaxVal * Convert.ToDecimal(100);
                txtTax5TaxValue.Text = Microsoft.Security.Application.Encoder.HtmlEncode(Tax5.ToString("G29"));
                if (Tax5_AddOn.Equals("0"))
                {
                    chkTax5Addon.Checked = false;
                }
                else
                {
                    chkTax5Addon.Checked = true;
                }

                txtTax6.Text = Tax6_TaxName;

                decimal Tax6 = default(decimal);
                 Tax6 = Tax6_TaxVal * Convert.ToDecimal(100);
                txtTax6TaxValue.Text = Microsoft.Security.Application.Encoder.HtmlEncode(Tax6.ToString("G29"));
                if (Tax6_AddOn.Equals("0"))
                {
                    chkTax6Addon.Checked = false;
                }
                else
                {
                    chkTax6Addon.Checked = true;
                }


            }
        }

        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the "Select Branch" placeholder inserted at bind time. Choosing it skips
            // the rights, licence and reload steps and goes straight to the UPDATEBRANCH call at
            // the end.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Write(@"Inventory.aspx");
            }

            else
            {

                // An item with an empty value falls back to Session["Fistbranch"] for the rights
                // lookup.
                Branchidval = cmbBranches.SelectedItem.Value;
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




                // The first real entry is resolved with GetBranchDBNamebyFullName and saved as
                // ActiveValue at once. Other entries go through GetBranchRealValue and the licence
                // chain.
                if (cmbBranches.SelectedIndex == 1)
                {

                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);

                }
                else
                {

                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + MySqlHelper.EscapeString(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + MySqlHelper.EscapeString(Cmb_BranchName) + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                }
                // On the index-1 path DtLicense is not refilled in this request, so it is empty
                // and Session["L_Inventory"] keeps the value an earlier request set.
                if (DtLicense.Rows.Count > 0)
                {
                    L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();
                    Session["L_Inventory"] = L_Inventory;

                }




                // Same gate as in ActiveCall: without the inventory licence or page access, only
                // HQ is loaded and any other branch is denied.
                if (Session["L_Inventory"] == null || Session["L_Inventory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    if (cmbBranches.SelectedItem.Text == "HQ")
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                        UPDATEBRANCH(Cmb_BranchName);
                        BranchAlias = Cmb_BranchName;
                        GetTaxDetails();

                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }
                }
                else if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {

                    BranchAlias = Microsoft.Security.Application.Encoder.HtmlEncode(Cmb_BranchName);
                    GetTaxDetails();

                }

            }
            // Runs for every selection, including the placeholder. In that case BranchAlias holds
            // only what Page_Load set this request, which happens on postback only on the
            // super-admin path and is otherwise empty.
            UPDATEBRANCH(BranchAlias);

        }
        /// <summary>
        /// The parameter hides the field of the same name, so the field is left unchanged.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as-cast yields null when UserId is stored as anything other than a string, and
            // that also sends the user to Login.aspx.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] Pram ={ new MySqlParameter("@ActiveValue", ActiveCallvalue),
                        new MySqlParameter("@Userid", Useridvalue)
                        };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, Pram);

            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Builds one IN query over the user's branch ids and binds the result to the drop-down.
        /// Example: ids 4 and 7 with HQ status "1" give "...branchid in (1 , 4   ,7    )", which
        /// adds branch 1. Status "0" gives "in ( 4   ,7    )".
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow dr = DT.Rows[i];
                RBranchid = dr["Branchid"].ToString();
                // The first row opens the SELECT, and every later row adds a comma and its id. The
                // closing parenthesis is appended after the loop.
                if (sb.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    sb.Append("  " + RBranchid + "    ");
                }

                else
                {
                    string HQStatus = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (HQStatus == "0")
                    {
                        Branchid = RBranchid;
                        sb.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");

                    }
                    else if (HQStatus == "1")
                    {
                        Branchid = RBranchid;
                        sb.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }

                }

            }
            sb.Append(")");
            Dt2 = ObjCloudMain.GetData_DT(sb.ToString());

            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // Inserting the placeholder at index 0 moves every real branch up by one. The
                // index checks in cmbBranches_SelectedIndexChanged rely on this.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Binds the drop-down from GetBranchOnLoginValues8 the same way, with the same placeholder
        /// at index 0.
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
        /// List used on the super-admin path of Page_Load. It has the same text and value fields
        /// and the same placeholder as the other loaders.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtNormalUser = ObjUserBL.GetBranchOnSuperAdminWithHQ8(Session["Branch_HQ"].ToString(), Session["CM_ID"].ToString());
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
        /// Resolves the target schema, then saves all six taxes in order, one UPDATE each. If a
        /// later conversion or query throws, the earlier rows are already written.
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // A hidden drop-down or an "HQ" selection both mean the root schema in
            // Session["Branch_HQ"]. Any other branch is resolved, encoded and saved as ActiveValue
            // first.
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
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
                    BranchAlias = Microsoft.Security.Application.Encoder.HtmlEncode(Cmb_BranchName);
                    UPDATEBRANCH(Cmb_BranchName);
                }

            }




            // Each check box's Text is reused to carry its "0"/"1" flag into UPTdateTax.
            if (!chkSERVICECAddon.Checked)
            {
                chkSERVICECAddon.Text = "0";
            }
            else
            {
                chkSERVICECAddon.Text = "1";
            }
            // Tax-on-tax is forced to "0" only when the rate box reads exactly "0". Text such as
            // "0.0" or "00" does not match and keeps the box's state.
            if (txtServiceTaxValue.Text != "0")
            {
                if (!chkSERVICETaxon.Checked)
                {
                    chkSERVICETaxon.Text = "0";
                }
                else
                {

                    chkSERVICETaxon.Text = "1";
                }
            }
            else
            {
                chkSERVICETaxon.Text = "0";
            }
            decimal ServiceTax;
            // Turns the percentage back into a fraction: "18" gives 0.18 and "12.5" gives 0.125.
            // Convert.ToDecimal follows the current culture and throws on text that is not a
            // number.
            ServiceTax = Convert.ToDecimal(txtServiceTaxValue.Text) / 100;
            UPTdateTax(BranchAlias, "1", Microsoft.Security.Application.Encoder.HtmlEncode(txtServiceTax.Text), ServiceTax, chkSERVICECAddon.Text, chkSERVICETaxon.Text);
            if (!chkGSTAddon.Checked)
            {
                chkGSTAddon.Text = "0";
            }
            else
            {

                chkGSTAddon.Text = "1";
            }
            if (txtGSTTaxValue.Text != "0")
            {
                if (!chkGSTTaxon.Checked)
                {
                    chkGSTTaxon.Text = "0";
                }
                else
                {

                    chkGSTTaxon.Text = "1";
                }

            }
            else
            {
                chkGSTTaxon.Text = "0";
            }
            decimal Gst;
            // HtmlEncode leaves digits and the decimal point unchanged, so it does not affect the
            // number parsed here.
            Gst = Convert.ToDecimal(Microsoft.Security.Application.Encoder.HtmlEncode(txtGSTTaxValue.Text)) / 100;
            UPTdateTax(BranchAlias, "2", Microsoft.Security.Application.Encoder.HtmlEncode(txtGST.Text), Gst, Microsoft.Security.Application.Encoder.HtmlEncode(chkGSTAddon.Text), Microsoft.Security.Application.Encoder.HtmlEncode(chkGSTTaxon.Text));
            if (!chkTax3AddOn.Checked)
            {
                chkTax3AddOn.Text = "0";
            }
            else
            {

                chkTax3AddOn.Text = "1";
            }
            // Tax 3 carries its tax-on-tax flag in this local instead of the check box's Text. It
            // is "0" when the rate reads "0".
            string Tax3Ontax = string.Empty;
            if (txtTax3TaxValue.Text != "0")
            {
                if (!chkTax3TaxOn.Checked)
                {
                    chkTax3TaxOn.Text = "0";
                    Tax3Ontax = "0";
                }
                else
                {

                    chkTax3TaxOn.Text = "1";
                    Tax3Ontax = "1";
                }
            }
            else
            {
                Tax3Ontax = "0";
            }
            decimal Tax3;
            Tax3 = Convert.ToDecimal(Microsoft.Security.Application.Encoder.HtmlEncode(txtTax3TaxValue.Text)) / 100;
            UPTdateTax(BranchAlias, "3", Microsoft.Security.Application.Encoder.HtmlEncode(txtTax3.Text), Tax3, chkTax3AddOn.Text, Tax3Ontax);

            if (!chkTax4Addpn.Checked)
            {
                chkTax4Addpn.Text = "0";
            }
            else
            {

                chkTax4Addpn.Text = "1";
            }
            if (txtTax4Taxvalue.Text != "0")
            {
                if (!chkTax4Taxon.Checked)
                {
                    chkTax4Taxon.Text = "0";
                }
                else
                {

                    chkTax4Taxon.Text = "1";
                }
            }
            else
            {
                chkTax4Taxon.Text = "0";
            }
            decimal Tax4;
            Tax4 = Convert.ToDecimal(Microsoft.Security.Application.Encoder.HtmlEncode(txtTax4Taxvalue.Text)) / 100;
            UPTdateTax(BranchAlias, "4", Microsoft.Security.Application.Encoder.HtmlEncode(txtTax4.Text), Tax4, chkTax4Addpn.Text, chkTax4Taxon.Text);

            if (!chkTax5Addon.Checked)
            {
                chkTax5Addon.Text = "0";
            }
            else
            {

                chkTax5Addon.Text = "1";
            }
            if (txtTax5TaxValue.Text != "0")
            {
                if (!chk5TaxOn.Checked)
                {
                    chk5TaxOn.Text = "0";
                }
                else
                {

                    chk5TaxOn.Text = "1";
                }
            }
            else
            {
                chk5TaxOn.Text = "0";
            }
            decimal Tax5;
            Tax5 = Convert.ToDecimal(Microsoft.Security.Application.Encoder.HtmlEncode(txtTax5TaxValue.Text)) / 100;

            UPTdateTax(BranchAlias, "5", Microsoft.Security.Application.Encoder.HtmlEncode(txtTax5.Text), Tax5, chkTax5Addon.Text, chk5TaxOn.Text);

            if (!chkTax6Addon.Checked)
            {
                chkTax6Addon.Text = "0";
            }
            else
            {

                chkTax6Addon.Text = "1";
            }
            if (txtTax6TaxValue.Text != "0")
            {
                if (!chkTax6TaxOn.Checked)
                {
                    chkTax6TaxOn.Text = "0";
                }
                else
                {

                    chkTax6TaxOn.Text = "1";
                }
            }
            else
            {
                chkTax6TaxOn.Text = "0";
            }
            decimal Tax6;
            Tax6 = Convert.ToDecimal(Microsoft.Security.Application.Encoder.HtmlEncode(txtTax6TaxValue.Text)) / 100;
            UPTdateTax(BranchAlias, "6", Microsoft.Security.Application.Encoder.HtmlEncode(txtTax6.Text), Tax6, Microsoft.Security.Application.Encoder.HtmlEncode(chkTax6Addon.Text), Microsoft.Security.Application.Encoder.HtmlEncode(chkTax6TaxOn.Text));

            // The alert is followed by a fresh GET of TaxMaster.aspx, so Page_Load runs again as a
            // first load and reloads the saved values.
            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "err_msg", "alert('Tax Setting Updated Successfully');location.href='TaxMaster.aspx' ", true);

        }

        /// <summary>
        /// Updates one Tax row, chosen by TaxID, in the given schema. A schema name cannot be
        /// passed as a parameter, so it is quoted into the text, while the four values go in as
        /// parameters.
        /// </summary>
        public void UPTdateTax(string BranchAlias, string Taxid, string TaxName, decimal TaxValue, string AddOn, string TaxOn)
        {
            string Query = "UPDATE   {0}.Tax  SET TaxName=@TaxName ,Tax= @Tax ,AddOn=@AddOn,TaxOnTax=@TaxOnTax WHERE TaxID=@TaxID  ";
            string Com = string.Format(Query, QuoteIdentifier(BranchAlias));
            MySqlParameter[] Pram ={ new MySqlParameter("@TaxName", TaxName),
                        new MySqlParameter("@Tax", TaxValue),new MySqlParameter("@AddOn", AddOn),new MySqlParameter("@TaxOnTax",TaxOn),
                        new MySqlParameter("@TaxID", Taxid)
                        };



            K = ObjMain.ExecuteQuery(Com, Pram);
        }

        private static string QuoteIdentifier(string name)
        {
            // Wraps the name in backticks and doubles any backtick inside it: "a`b" becomes
            // "`a``b`", and null becomes "``".
            return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
        }



    }
}
