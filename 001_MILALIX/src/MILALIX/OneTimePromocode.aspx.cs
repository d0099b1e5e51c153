/*
 * Lists, adds, edits, deletes and searches one-time promo codes stored in an OnetimePromocode
 * table, in a database schema picked at run time for the current branch. Page_Load reads the
 * session flags for super admin, multi-branch and portal type to choose how the branch is found: a
 * dropdown filled from branch lookups, or the fixed session branch with the dropdown hidden.
 * ActiveCall and the dropdown change handler resolve the branch schema and refresh the page-rights
 * and license flags in session. They then either redirect to DeniedPage.aspx or bind the grid.
 * Each later action works out the schema again from the dropdown or the session before it formats
 * its query. UPDATEBRANCH saves the chosen branch in portaldb.usermaster.ActiveValue, and
 * ActiveCall reads it back on later loads.
 */
using CLS_BL;
using CLS_DL;
using CLS_PL;
using Microsoft.Security.Application;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;

namespace MILALIX
{
    public partial class OneTimePromocode : System.Web.UI.Page
    {
         /// <summary>
         /// Business-layer lookups for the company id, HQ, branch full names and first branch of a
         /// user.
         /// </summary>
         BL_SELECT ObjSel = new BL_SELECT();

        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        /// <summary>
        /// Row counts returned by ExecuteQuery: K for insert and delete, L for update, S for saving
        /// the user's active branch.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;


        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Taken when the page instance is built, so every insert in one request gets the same
        /// createdDate.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd"); 
        DateTime MonthstartDt;
        DataSet ds = new DataSet();


        MYSQLDB ObjMain = new MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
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
        /// <summary>
        /// Schema alias of the user's active branch, as read from or written to
        /// portaldb.usermaster.ActiveValue.
        /// </summary>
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
        /// <summary>
        /// License flag for one-time promo codes; the value "N" sends the user to DeniedPage.aspx.
        /// </summary>
        string L_OneTimePromocode = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        /// <summary>
        /// Schema name put in place of {0} in every OnetimePromocode query; each handler sets it
        /// again because fields do not survive between requests.
        /// </summary>
        string BranchAlias = string.Empty;
        string Vw_Chk=string.Empty;


        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every request; OnSelectedIndexChanged, UpdatePromoCode and
            // txtPromoCode_TextChanged turn it back on when a promo is being edited.
            btnUpdate.Visible = false;
            // Page id passed to every page-rights lookup on this page.
            PID = "58";
            if (!IsPostBack)
            {
                // Defaults the date boxes to today only on first render, so dates the user posts
                // back are kept.
                txtPromoStartDt.Text = Curr_DateOnly;
                txtPromoEnddt.Text = Curr_DateOnly;
                lblperSynmbol.Visible = false;
            }
            MonthstartDt = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 1);

            // Response.Redirect ends the response by default, so no later step runs without a
            // logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The most specific case, super admin and multi-branch with no portal type, has to
            // come first, or the two branches below it would take it.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();

                    // Reads the stored active branch before ActiveCall, which reads it again and
                    // resolves it.
                    string selectbranch = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    MySqlParameter[] UserParams ={
                         new MySqlParameter("@Userid",Session["UserId"].ToString())};
                    ActiveCallvalue = ObjMain.NewExecuteScalar(selectbranch, UserParams);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Super admin on one branch: the dropdown is filled once, and on every request the
                // alias comes from its selected text, which on first load is the "Select Branch"
                // placeholder if any rows were bound.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }

            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    // LoadBranchName has to bind the dropdown first, because ActiveCall selects an
                    // item in it by text.
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !(Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                // Single-branch users: the dropdown is hidden, and every handler tests
                // cmbBranches.Visible == false to fall back to Session["Branch_HQ"].
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // Chain of lookups: session cd_id gives the company id, that gives the HQ, and HQ
                // plus branch alias gives the full name shown in the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());

                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // Page rights for this page id; with no row, the session keeps the values it had
                // before.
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

                // This path checks the Session["L_PromoCode"] key, while ActiveCall and the
                // dropdown handler check Session["L_OneTimePromocode"].
                if ((Session["L_PromoCode"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // A download flag of "N" writes a raw alert script straight into the
                        // response.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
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
        /// Resolves the user's active branch, saves it if it changed, selects it in the dropdown,
        /// reloads rights and license, and then either denies access or binds the grid. The
        /// dropdown must already hold an item whose text equals the branch's full name, or
        /// FindByText returns null and the Selected assignment throws.
        /// </summary>
        public void ActiveCall()
        {
            string selectbranch = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            MySqlParameter[] UserParams ={
                         new MySqlParameter("@Userid",Session["UserId"].ToString())};
            ActiveCallvalue = ObjMain.NewExecuteScalar(selectbranch, UserParams);
            // An empty ActiveValue means no branch was saved yet, so the first branch from
            // GetFirstBranch8 is used.
            if (ActiveCallvalue == "")
            {

                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            }
            MySqlParameter[] BranchParams ={
                         new MySqlParameter("@Branchname",ActiveCallvalue)};
            // Queries the branches table inside the schema named by the alias. A row means the
            // alias is the branch whose branchID is 1 there, so the first branch from
            // GetFirstBranch8 replaces it and is saved.
            ISHQ = ObjMain.NewExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname=@Branchname and branchID=1;", BranchParams);
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            // Maps the alias to its full name, then maps the full name back to Cmb_BranchName, the
            // schema that LoadPromoCode reads.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);

            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            // The alias is passed as both arguments; an empty branch id makes the rights lookup
            // use Session["Fistbranch"] instead.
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
            // Finds the license by chaining the selected branch id plus alias to cd_id, then to
            // portal type in invoicedetails, then to the license row.
            MySqlParameter[] CompanyParams ={
                         new MySqlParameter("@BranchId",cmbBranches.SelectedItem.Value),
                         new MySqlParameter("@BranchAlias",ActiveCallvalue)};
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", CompanyParams);
            MySqlParameter[] InvoiceParams ={
                         new MySqlParameter("@CdId",Rcd_id)};
            RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@CdId;", InvoiceParams);
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            // With no license row, Session["L_OneTimePromocode"] keeps the value it had before.
            if (DtLicense.Rows.Count > 0)
            {
                L_OneTimePromocode = DtLicense.Rows[0]["ONETIMEPROMOCODE"].ToString();
                Session["L_OneTimePromocode"] = L_OneTimePromocode;

            }
            if ((Session["L_OneTimePromocode"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                btnUpdate.Visible = false;
                btnAdd.Visible = true;
                // Sets cd_BranchAlias to the dropdown's display text, the full name and not the
                // schema alias.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

               
                // Holds the request thread for two seconds before the grid is bound.
                System.Threading.Thread.Sleep(2000);
                LoadPromoCode(Cmb_BranchName);
            }
        }

        /// <summary>
        /// Holds the request for one second, then reloads rights, license and grid for the branch
        /// just picked.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Threading.Thread.Sleep(1000);
            // Index 0 is the "Select Branch" placeholder, and choosing it reloads the page from
            // scratch.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("OnetimePromoCode.aspx");
            }
            else
            {
                // Rights are looked up with the selected item's value, which is the Branchid bound
                // in LoadBranchName.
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
                MySqlParameter[] BranchParams ={
                         new MySqlParameter("@Branchname",ActiveCallvalue)};
                // The table name has no schema, so it resolves in the connection's default
                // database.
                ISHQ = ObjMain.NewExecuteScalar("select BranchName from branches where Branchname=@Branchname and branchID=1;", BranchParams);
                if (ISHQ != "")
                {
                    // On this path DtLicense is not refilled in this request, so the check below
                    // keeps the session's earlier license flag.
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {


                    // Maps the selected full name to its schema, then looks up cd_id, portal type
                    // and license as ActiveCall does.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    MySqlParameter[] CompanyParams ={
                         new MySqlParameter("@BranchId",cmbBranches.SelectedItem.Value),
                         new MySqlParameter("@BranchAlias",Cmb_BranchName)};
                    Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", CompanyParams);
                    MySqlParameter[] InvoiceParams ={
                         new MySqlParameter("@CdId",Rcd_id)};
                    RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@CdId;", InvoiceParams);
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                // Saves the chosen branch's schema as the user's ActiveValue, and ActiveCall
                // restores it on the next visit.
                UPDATEBRANCH(Cmb_BranchName);

                if (DtLicense.Rows.Count > 0)
                {
                    L_OneTimePromocode = DtLicense.Rows[0]["ONETIMEPROMOCODE"].ToString();
                    Session["L_OneTimePromocode"] = L_OneTimePromocode;
                }
                if ((Session["L_OneTimePromocode"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    LoadPromoCode(Cmb_BranchName);
                }
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            SavePromocode();
        }
        /// <summary>
        /// Inserts a promo into the current branch's table. The schema is the session HQ when the
        /// dropdown is hidden or shows "HQ", and otherwise the mapped schema of the selected
        /// branch.
        /// </summary>
        public void SavePromocode()
        {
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
                    BranchAlias = Cmb_BranchName;
                }
            }

            // Status "O" is the only status that LoadPromoCode, the search and row selection list,
            // so a new code appears in the grid at once.
            string CommandText = "INSERT INTO {0}.OnetimePromocode ( PromoName,  PromoCode ,FlatPercentage,Status ,createdDate,CreatedBy )" +
                 "  VALUES  (@PromoName, @PromoCode, @FlatPercentage,  @Status,@createdDate,@CreatedBy); ";
            MySqlParameter[] Params ={
                         new MySqlParameter("@PromoName",txtPromocodeName.Text.ToString().Trim()),
                         new MySqlParameter("@PromoCode",txtPromoCode.Text.ToString().Trim()),
                         new MySqlParameter("@FlatPercentage",txtPromoValue.Text.ToString().Trim()),
                         new MySqlParameter("@Status","O"),
                         new MySqlParameter("@createdDate",Curr_Date),
                         new MySqlParameter("@CreatedBy",Session["UserId"].ToString()),
                 };
            string finalQuery = String.Format(CommandText, BranchAlias);
            K = ObjMain.ExecuteQuery(finalQuery, Params);
            
            // The form is cleared whether or not the insert changed a row.
            ClearForm();

            // On success an alert shows and the page reloads through location.href; when no row
            // changed, nothing is shown.
            if (K > 0)
            {
                
                var page = HttpContext.Current.Handler as Page;
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('PromoCode Added Succeessfully.');location.href='OnetimePromoCode.aspx';", true);
            }
            else
            {

            }
        }
        protected void btnUpdate_Click(object sender, EventArgs e)
        {

            // hidvaluePromoid holds the Promoid set by OnSelectedIndexChanged; Convert.ToInt32
            // throws when it is empty or not a whole number.
            UpdatePromoCode(Convert.ToInt32(hidvaluePromoid.Value));
        }
        /// <summary>
        /// Rewrites name, code, percentage and CreatedBy for one Promoid. Status and createdDate
        /// stay as they are, and CreatedBy becomes the user who made the edit.
        /// </summary>
        public void UpdatePromoCode(int _promoid)
        {
            // Shows the update button again for this response, because Page_Load hides it on every
            // request.
            btnUpdate.Visible = true;
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName =cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Encoder.HtmlEncode(Cmb_BranchName);
            }
            string CommandText = " Update  {0}.OnetimePromocode set PromoName=@PromoName, PromoCode=@PromoCode ," +
                "FlatPercentage=@FlatPercentage,  CreatedBy=@CreatedBy where Promoid=@Promoid ; ";
            MySqlParameter[] Params ={
                         new MySqlParameter("@Promoid",_promoid),
                         new MySqlParameter("@PromoName",txtPromocodeName.Text.ToString().Trim()),
                         new MySqlParameter("@PromoCode",txtPromoCode.Text.ToString().Trim()),
                         new MySqlParameter("@FlatPercentage",txtPromoValue.Text.ToString().Trim()),
                         new MySqlParameter("@CreatedBy",Session["UserId"].ToString()),
                 };
            string finalQuery = String.Format(CommandText, BranchAlias);
            L = ObjMain.ExecuteQuery(finalQuery, Params);
            // Success reloads the page, which ends edit mode; a failure only alerts and keeps the
            // typed values.
            if (L > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('PromoCode Updated Succeessfully.');location.href='OnetimePromoCode.aspx';", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('PromoCode Not Updated! ');", true);
            }
        }
        protected void cmbSearchByPromoCodeType_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Warns when the typed code already exists with status "O" or "E" in the current branch's
        /// table. The alert is its only effect, and btnAdd stays available.
        /// </summary>
        protected void txtPromoCode_TextChanged(object sender, EventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Encoder.HtmlEncode(Cmb_BranchName);
            }
            string Vw_Chk = string.Empty;

            string CommandText = "select Promocode from {0}.OnetimePromocode where status IN ('O','E') and Promocode=@Promocode ; ";
            string finalQuery = String.Format(CommandText, BranchAlias);
            MySqlParameter[] Params ={
                         new MySqlParameter("@Promocode",txtPromoCode.Text.ToString().Trim()),
                 };
            Vw_Chk = ObjMain.NewExecuteScalar(finalQuery, Params);
            // Page_Load hid the update button, so it is shown again when a promo id is loaded and
            // the user is still editing.
            btnUpdate.Visible = !string.IsNullOrEmpty(hidvaluePromoid.Value);

            // NewExecuteScalar's result is compared with "" to decide whether a matching code was
            // found.
            if (Vw_Chk != "")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('PromoCode Already Exists ! Try Other Promocode ');", true);
            }
            else
            {
            }
        }
        /// <summary>
        /// Binds branches for a multi-branch user, with the full name as text and Branchid as
        /// value, then puts the placeholder at index 0. An empty table leaves the dropdown unbound
        /// and without the placeholder.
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
        /// Same binding as LoadBranchName, but the list comes from the super-admin branch lookup.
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
        /// Writes the given schema alias to the user's ActiveValue. It runs only when
        /// Session["UserId"] holds a non-empty string; a missing or non-string value redirects to
        /// the login page.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {

            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] Params ={
                         new MySqlParameter("@ActiveValue",ActiveCallvalue),
                         new MySqlParameter("@Userid",Useridvalue)};
                S = ObjMain.ExecuteQuery(QueryCurr_Select, Params);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        /// <summary>
        /// Binds every status "O" promo from the given schema to the grid, with createdDate
        /// formatted as year-month-day text.
        /// </summary>
        public void LoadPromoCode(string db)
        {
            DataTable dt = new DataTable();

            string Commandtext = " select  Promoid,PromoName,Promocode,FlatPercentage, status,DATE_FORMAT(createdDate,'%Y-%m-%d') as createdDate , CreatedBy  From {0}.OnetimePromocode where status = 'O'; ";
            string FinalQuery2 = String.Format(Commandtext, db);
            dt = ObjMain.GetData_DT(FinalQuery2);

            GrdPromoCode.DataSource = dt;
            GrdPromoCode.DataBind();

        }
        /// <summary>
        /// Finds status "O" promos whose name contains the text anywhere, so empty text lists them
        /// all. It then calls the client function ShowModalPromotionList to show the list again.
        /// </summary>
        public void SearchByPromoName(string promoname)
        {
            DataTable dt = new DataTable();
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Encoder.HtmlEncode(Cmb_BranchName);
            }

            // Unlike LoadPromoCode, createdDate is returned as stored, without DATE_FORMAT.
            string CommandText = "select  Promoid ,PromoName,Promocode,FlatPercentage,status,createdDate,Createdby from {0}.OnetimePromocode where status = 'O' and PromoName like CONCAT('%', @PromoName, '%'); ";

            string FinalQuery2 = String.Format(CommandText, BranchAlias);
            MySqlParameter[] Params ={
                         new MySqlParameter("@PromoName",promoname)};
            dt = ObjMain.NewGetData_DT(FinalQuery2, Params);

            GrdPromoCode.DataSource = dt;
            GrdPromoCode.DataBind();
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalPromotionList();", true);

        }
        protected void cmbPromoCodeType_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        protected void btnSearchPromocode_Click(object sender, EventArgs e)
        {
                SearchByPromoName(txtInputPromocodeName.Text);
        }

        /// <summary>
        /// Empties only the search box and reopens the list dialog; no query runs.
        /// </summary>
        protected void btnClear_Click(object sender, EventArgs e)
        {
            txtInputPromocodeName.Text = "";           
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalPromotionList();", true);
        }

        /// <summary>
        /// The row's CommandArgument carries the Promoid, and DeletePromo is the only command name
        /// handled.
        /// </summary>
        protected void GrdPromoCode_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Encoder.HtmlEncode(Cmb_BranchName);
            }
            string cmdName = e.CommandName;
            if (cmdName == "DeletePromo")
            {
                int _promoid = Convert.ToInt32(e.CommandArgument);
                // Removes the row from the table outright instead of changing its status.
                string CommandText = "DELETE FROM {0}.OnetimePromocode   where Promoid=@Promoid;";
                string finalQuery = String.Format(CommandText, BranchAlias);
                MySqlParameter[] Params ={
                         new MySqlParameter("@Promoid", _promoid),
                 };
                K = ObjMain.ExecuteQuery(finalQuery, Params);
                if (K > 0)
                {
                    // Success reloads the page so the grid no longer shows the deleted row.
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('PromoCode  Deleted Successfully !');location.href='OnetimePromocode.aspx';", true);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('PromoCode Not Deleted  ! ');", true);
                }
            }
        }
   
        /// <summary>
        /// Empties the three promo inputs; the date boxes are left as they are.
        /// </summary>
        public void ClearForm()
        {
            txtPromocodeName.Text = "";
            txtPromoCode.Text = "";
            txtPromoValue.Text = "";
        }
        /// <summary>
        /// Puts the form in edit mode for the selected grid row. The row's Promoid goes into
        /// hidvaluePromoid for btnUpdate_Click, and the row is read again from the database to fill
        /// the inputs.
        /// </summary>
        protected void OnSelectedIndexChanged(object sender, EventArgs e)
        {

            btnAdd.Visible = false;
            btnUpdate.Visible = true;
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Encoder.HtmlEncode(Cmb_BranchName);
            }
            // The id is read from the lblPromoid label in the selected row's template, not from
            // the grid's data keys.
            string indexvalue = (GrdPromoCode.SelectedRow.FindControl("lblPromoid") as Label).Text;
            hidvaluePromoid.Value = indexvalue;
            DataTable dt = new DataTable();

            // Only status "O" rows are loaded, so if no row comes back the inputs keep their
            // current text while the update button stays visible.
            string CommandText = " select  Promoid,PromoName,Promocode,FlatPercentage, status,DATE_FORMAT(createdDate,'%Y-%m-%d') as createdDate , CreatedBy  From {0}.OnetimePromocode where Promoid=@Promoid AND status = 'O' ; ";
            string finalQuery2 = String.Format(CommandText, BranchAlias);
            MySqlParameter[] Params ={
                         new MySqlParameter("@Promoid",indexvalue)};
            dt = ObjMain.NewGetData_DT(finalQuery2, Params);
            if (dt.Rows.Count > 0)
            {
                txtPromocodeName.Text = dt.Rows[0]["PromoName"].ToString();
                txtPromoCode.Text = dt.Rows[0]["PromoCode"].ToString();
                txtPromoValue.Text = dt.Rows[0]["FlatPercentage"].ToString();              
            }
        }
    }
}
