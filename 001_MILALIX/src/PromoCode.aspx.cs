/*
 * Lets a signed-in user list, search, add, edit and soft-delete promo codes stored in a Promocode
 * table inside a per-branch schema, whose name is put into each SQL text with string.Format.
 * Page_Load sorts the user by the IsSuperAdmin, IsMultiBranch and PortalTypeId session values. It
 * then fills cmbBranches, restores the last used branch through ActiveCall, and checks page rights
 * and the license PROMOCODE flag, sending the user to DeniedPage.aspx when either is "N". Each
 * later handler works out the branch alias again, from cmbBranches or from Session["Branch_HQ"]
 * when the dropdown is hidden, because page fields start fresh on every request. Selecting a grid
 * row loads it into the form and switches Add to Update. Session keys Page_Acess, Read_Acess,
 * Write_Acess, Isdowld_Acess and L_PromoCode carry the rights from one request to the next.
 */
using System;

using System.Data;

using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Sockets;
using System.Configuration;
using MySql.Data.MySqlClient;
using CLS_DL;
using CLS_PL;
using CLS_BL;
using Microsoft.Security.Application;
using System.Data.Sql;
using System.Data.SqlClient;


namespace MILALIX
{
    public partial class PromoCode : System.Web.UI.Page
    {
        BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        BLCompany ObjBL = new CLS_BL.BLCompany();
        PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        BL_USER ObjUserBL = new CLS_BL.BL_USER();
        PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        
        /// <summary>
        /// K and L receive the affected-row counts from ExecuteQuery for insert/delete and update,
        /// and the success alerts are shown only when they are above zero; S receives the count
        /// from the ActiveValue update.
        /// </summary>
        int K = 0; int L = 0; int S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is built, so a missing entry in
        /// configuration fails the page with a NullReferenceException before any handler runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Captured once per request in the text form MySQL accepts for DATETIME; used as
        /// CreatedDate on insert and ModifiedDate on update and delete.
        /// </summary>
        String Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        /// <summary>
        /// Every raw SQL statement on this page goes through ObjMain, either as a scalar
        /// (NewExecuteScalar), as a row count (ExecuteQuery) or as a DataTable (NewGetData_DT with
        /// parameters, GetData_DT without).
        /// </summary>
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
        string cd_Id = string.Empty; string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty; string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty; string ActiveCallvalue = string.Empty;
        /// <summary>
        /// Rights columns copied from the page-rights lookups; they are mirrored into session so
        /// that the checks on later postbacks can read them without another lookup.
        /// </summary>
        string PID = string.Empty; string Page_Acess = string.Empty; string Read_Acess = string.Empty; string Write_Acess = string.Empty; string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty; string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        string L_PromoCode = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;

        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string BranchAlias = string.Empty;
        string Vw_Chk = string.Empty;



        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every request; OnSelectedIndexChanged and
            // cmbPromoCodeType_SelectedIndexChanged show it again when a row is being edited, so
            // Update is visible only on those postbacks.
            btnUpdate.Visible = false;
            // Passed as the page identifier to each page-rights lookup in this class.
            PID = "44";
            if (!IsPostBack)
            {
                // Defaults are set only on first load so that postbacks keep what the user typed;
                // the yyyy-MM-dd form matches the DATE_FORMAT output that OnSelectedIndexChanged
                // puts back into these boxes.
                txtPromoStartDt.Text = Curr_DateOnly;
                txtPromoEnddt.Text = Curr_DateOnly;
                lblperSynmbol.Visible = false;
                txtSearchStartDt.Text= Curr_DateOnly;
                txtSearchEndDt.Text = Curr_DateOnly;
            }


            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect ends the response here, so none of the session reads below run for
            // a user who is not signed in.
            if (Session["UserName"] == null)
            {

                Response.Redirect("Login.aspx");
            }

            // The branches are tested in order: super admin with multi-branch first, then super
            // admin alone, then multi-branch alone, then everyone else. A null PortalTypeId
            // session value throws at ToString, while Convert.ToBoolean of a missing key gives
            // false.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {

                if (!IsPostBack)
                {
                    // The dropdown must be filled before ActiveCall, because ActiveCall selects an
                    // item by its text with FindByText.
                    LoadBranchName4SuperAdmin();

                    // ActiveValue in usermaster holds the branch alias the user last worked in;
                    // UPDATEBRANCH writes it.
                    string sqlactive = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    MySqlParameter[] activeparams ={ new MySqlParameter("@Userid", Session["UserId"].ToString()) };
                    ActiveCallvalue = ObjMain.NewExecuteScalar(sqlactive, activeparams);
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
                    LoadBranchName4SuperAdmin();
                }
                // On first load with a non-empty branch list, this reads the "Select Branch"
                // placeholder at index 0; the line needs the dropdown to hold at least one item.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                // Only the first load fills and restores the branch; on postbacks the dropdown
                // items and selection come back from view state.
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();

                }
            }

            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {

                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // Three chained lookups: the company id from the Cd_Id session value, then HQ from
                // that id, then the full branch name for the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName+ "&nbsp;" + " ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId= Session["PortalTypeId"].ToString();
                // Rows are copied into session only when a rights row exists; otherwise the
                // session values from an earlier request stay in force for the check below.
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


                // This path reads L_PromoCode without setting it, so the value must already be in
                // session; a missing key throws NullReferenceException at ToString.
                if (Session["L_PromoCode"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {

                    if (!IsPostBack)
                    {

                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            // Written straight into the response, so the alert runs when the
                            // browser parses the page on first load.
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");

                        }
                    }
                }

            }
        }

        /// <summary>
        /// Restores the branch the user last used and applies its rights and license. The steps run
        /// in this order: stored alias, HQ check, dropdown selection, page rights, license flag,
        /// grid load. It must run after the dropdown is filled, and it ends either in a redirect to
        /// DeniedPage.aspx or in LoadPromoCode for the resolved branch.
        /// </summary>
        public void ActiveCall()
        {
            string sqlactve = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            MySqlParameter[] activeparams ={ new MySqlParameter("@Userid", Session["UserId"].ToString()) };
            ActiveCallvalue = ObjMain.NewExecuteScalar(sqlactve, activeparams);
            // An empty stored value, which is what a user who never chose a branch has, falls back
            // to the first branch given by GetFirstBranch8.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            }
            MySqlParameter[] hqparams ={ new MySqlParameter("@Branchname", ActiveCallvalue) };
            // The stored alias is used as the schema name, so it must name an existing schema. A
            // non-empty result means the alias is the row with branchID 1 in its own branches
            // table, and the user is then moved to the first branch, which is saved as the new
            // ActiveValue.
            ISHQ = ObjMain.NewExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname=@Branchname and branchID=1;", hqparams);
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;
            // Turns the alias into the full name shown in the dropdown, then the full name back
            // into the real alias used as the schema name for LoadPromoCode.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when no item has this text, and setting Selected then
            // throws; the full name must match an item bound from branchfullname.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            #region to check page rigth assigned or not
            // The same value is passed for both arguments. When no branch id comes back, the
            // rights are read for Session["Fistbranch"] instead.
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
            #endregion
            // The company row is found by the dropdown value selected above (a Branchid) together
            // with the alias. Its cd_id leads to the portal type in invoicedetails, and that
            // portal type is the key for the license row.
            MySqlParameter[] cdparams ={
                new MySqlParameter("@BranchId", cmbBranches.SelectedItem.Value),
                new MySqlParameter("@BranchAlias", ActiveCallvalue)};
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", cdparams);

            MySqlParameter[] portalparams ={ new MySqlParameter("@CdId", Rcd_id) };
            RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@CdId;", portalparams);

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                
                L_PromoCode = DtLicense.Rows[0]["PROMOCODE"].ToString();
                Session["L_PromoCode"] = L_PromoCode;
            }
                // When no license row is found, L_PromoCode keeps whatever value an earlier
                // request left in session.
                if (Session["L_PromoCode"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    btnUpdate.Visible = false;
                    btnAdd.Visible = true;
                    // Set to the full name of the selected item, while LoadPromoCode gets the real
                    // alias in Cmb_BranchName.
                    cd_BranchAlias = cmbBranches.SelectedItem.Text;
                System.Threading.Thread.Sleep(2000);
                LoadPromoCode(Cmb_BranchName);
            }

        }

        /// <summary>
        /// Binds the branches for a multi-branch user, with full names as text and Branchid as
        /// value. "Select Branch" is inserted at index 0 only when rows exist, and
        /// cmbBranches_SelectedIndexChanged treats index 0 as a reset.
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
        /// Same binding as LoadBranchName, but the list comes from the super-admin lookup.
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
        /// Saves the given alias as the user's ActiveValue, so the next first load of this page
        /// restores that branch through ActiveCall.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The "as string" test also fails when UserId is stored as a non-string object, and in
            // that case the user is sent to the login page.
            if (!String.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] branchparams ={
                    new MySqlParameter("@ActiveValue", ActiveCallvalue),
                    new MySqlParameter("@Userid", Useridvalue)};
                S = ObjMain.ExecuteQuery(QueryCurr_Select, branchparams);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        protected void btnGetReports_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// The search list is shown in a client-side modal, so each handler that rebinds it
        /// registers ShowModalPromotionList again; without that, the modal is gone after the
        /// postback. Only the name filter is cleared here.
        /// </summary>
        protected void btnClear_Click(object sender, EventArgs e)
        {

            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalPromotionList();", true);

            txtInputPromocodeName.Text = "";
        }

        protected void btnSearchPromocode_Click(object sender, EventArgs e)
        {
            // A visible dropdown showing the text "HQ" maps to the HQ alias in session; any other
            // text is turned into its real alias. A hidden dropdown means a single-branch user.
            if (cmbBranches.Visible == true)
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
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            // The name filter takes priority over the date range. If both are empty, the grid is
            // not rebound and the modal is not reopened.
            if (txtInputPromocodeName.Text != "")
            {

                DataTable dt = new DataTable();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalPromotionList();", true);
                // CONCAT('%',@SearchVal,'%') matches the term anywhere in the name, so searching
                // "SUM" finds "SUMMER10"; the trimmed text is sent as a parameter.
                string query = "  select  Promoid,PromocodeName,PromoCode,PromoValue, DATE_FORMAT(StartDate,'%Y-%m-%d') as StartDate, DATE_FORMAT(EndDate,'%Y-%m-%d') as EndDate, PromoTypeid , CASE PromoTypeid  WHEN 1  THEN 'Percentage' WHEN 0  THEN 'Amount'  else null end as PromoType  from {0}.Promocode where status = 'A' and  PromocodeName like CONCAT('%',@SearchVal,'%'); ";
                MySqlParameter[] objparam ={new MySqlParameter("@SearchVal",txtInputPromocodeName.Text.ToString().Trim())};
                string Str = string.Format(query, BranchAlias);
                dt = ObjMain.NewGetData_DT(Str, objparam);
                GrdPromoCode.DataSource = dt;
                GrdPromoCode.DataBind();
            }
            else if ((txtSearchStartDt.Text != "") && (txtSearchEndDt.Text !=""))
            {
                DataTable dt = new DataTable();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalPromotionList();", true);
                // Only codes whose whole period lies inside the range match. With a search from
                // day 1 to day 30, a code running from day 5 to day 20 is listed, while one
                // running from day 25 to day 35 is not.
                string query = "  select  Promoid,PromocodeName,PromoCode,PromoValue, DATE_FORMAT(StartDate,'%Y-%m-%d') as StartDate, DATE_FORMAT(EndDate,'%Y-%m-%d') as EndDate, PromoTypeid , CASE PromoTypeid  WHEN 1  THEN 'Percentage' WHEN 0  THEN 'Amount'  else null end as PromoType  from {0}.Promocode where status = 'A'   and EndDate <= @EndDate AND StartDate >= @StartDate ; ";
               
                MySqlParameter[] objparam ={
                    new MySqlParameter("@StartDate",txtSearchStartDt.Text),
                    new MySqlParameter("@EndDate",txtSearchEndDt.Text)};
                string Str = string.Format(query, BranchAlias);
                dt = ObjMain.NewGetData_DT(Str, objparam);
                GrdPromoCode.DataSource = dt;
                GrdPromoCode.DataBind();
            }
        }


        /// <summary>
        /// Choosing the placeholder reloads the page through a plain GET, which runs the first-load
        /// path again. Otherwise the rights, license and grid are recomputed for the newly chosen
        /// branch.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Threading.Thread.Sleep(1000);
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("PromoCode.aspx");
            }
            else
            {
                #region to check page rigth assigned or not

                // The rights are looked up by the selected Branchid; when no row comes back, the
                // session rights of the previous branch stay in force.
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID,Encoder.HtmlEncode(cmbBranches.SelectedItem.Value));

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
                #endregion

                MySqlParameter[] hqparams ={ new MySqlParameter("@Branchname", ActiveCallvalue) };
                ISHQ = ObjMain.NewExecuteScalar("select BranchName from branches where Branchname=@Branchname and branchID=1;", hqparams);
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    // Turns the selected full name into the real alias, then follows the same
                    // chain as ActiveCall: company cd_id, portal type, license row.
                    BranchFullName =cmbBranches.SelectedItem.Text;

                  
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    MySqlParameter[] cdparams ={
                        new MySqlParameter("@BranchId", cmbBranches.SelectedItem.Value),
                        new MySqlParameter("@BranchAlias", Cmb_BranchName)};
                    Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", cdparams);

                    MySqlParameter[] portalparams ={ new MySqlParameter("@CdId", Rcd_id) };
                    RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@CdId;", portalparams);
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                }

                // The chosen alias is saved as ActiveValue so that the next visit opens on this
                // branch.
                UPDATEBRANCH(Cmb_BranchName);
                // DtLicense starts empty on each request; if the lookup above did not run or found
                // nothing, the L_PromoCode already in session decides access.
                if (DtLicense.Rows.Count > 0)
                {
                    
                    L_PromoCode = DtLicense.Rows[0]["PROMOCODE"].ToString();
                    Session["L_PromoCode"] = L_PromoCode;
                }
                if (Session["L_PromoCode"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    LoadPromoCode(Cmb_BranchName);
                }

               
            }
        }
    
        /// <summary>
        /// hidvaluePromoid is filled by OnSelectedIndexChanged; when no row has been selected it is
        /// empty, and Convert.ToInt32 throws FormatException.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            UpdatePromoCode(Convert.ToInt32(hidvaluePromoid.Value));
        }



        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // Index 0 of cmbPromoCodeType is the placeholder, so nothing is saved until a type is
            // chosen.
            if (cmbPromoCodeType.SelectedIndex == 0)
            {
                Page page = HttpContext.Current.Handler as Page;
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Select PromoCode Type ');", true);
            }
            else
            {

                SavePromocode();
            }

        }
        /// <summary>
        /// Inserts a new active promo code into the Promocode table of the branch that is currently
        /// resolved. On success a script alert reloads PromoCode.aspx, which resets the form; when
        /// no row is inserted, nothing is shown.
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
            
            string sqlCommandText = "INSERT INTO {0}.Promocode ( PromocodeName, PromoCode ,PromoTypeid  ,PromoValue ,StartDate ,EndDate ,Status ,CreatedDate,CreatedBy )  VALUES  (@PromocodeName, @PromoCode, @PromoTypeid, @PromoValue, @StartDate, @EndDate,  @Status,@CreatedDate,@CreatedBy); ";

            int promotype = 0;
            // Dropdown index 1 is stored as PromoTypeid 0 and index 2 as 1, which the list
            // queries' CASE shows as 'Amount' and 'Percentage'; OnSelectedIndexChanged maps them
            // back the other way.
            if (cmbPromoCodeType.SelectedIndex == 1) // amount
            {
                promotype = 0;
            }
            else if (cmbPromoCodeType.SelectedIndex == 2)//percent
            {
                promotype = 1;
            }
            // PromoValue and both dates are passed as text and left to MySQL to convert; the dates
            // come from the yyyy-MM-dd text boxes.
            MySqlParameter[] storeparams ={
               new MySqlParameter("@PromocodeName",txtPromocodeName.Text.ToString().Trim()),
               new MySqlParameter("@PromoCode",txtPromoCode.Text.ToString().Trim()),
               new MySqlParameter("@PromoTypeid",promotype),
               new MySqlParameter("@PromoValue",txtPromoValue.Text.ToString().Trim()),
               new MySqlParameter("@StartDate",txtPromoStartDt.Text),
               new MySqlParameter("@EndDate",txtPromoEnddt.Text),
               new MySqlParameter("@Status","A"),
               new MySqlParameter("@CreatedDate",Curr_Date),
               new MySqlParameter("@CreatedBy",Session["UserId"].ToString())
            };
            string sqlst = string.Format(sqlCommandText, BranchAlias);
            K = ObjMain.ExecuteQuery(sqlst, storeparams);
            if (K > 0)
            {
             
                Page page = HttpContext.Current.Handler as Page;
                // location.href makes a fresh GET after the alert, so the page goes back through
                // its first-load path.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('PromoCode Added Succeessfully.');location.href='PromoCode.aspx';", true);
            }
        }
        /// <summary>
        /// Rewrites every editable column of the row with the given Promoid in the resolved
        /// branch's table. It writes the current user into CreatedBy and the request time into
        /// ModifiedDate, and leaves Status unchanged. In both outcomes the alert reloads the page.
        /// </summary>
        public void UpdatePromoCode(int _promoid)
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                // Unlike SavePromocode, this path does not map the "HQ" text to the session alias;
                // every visible selection goes through GetBranchRealValue.
                BranchAlias = Encoder.HtmlEncode(Cmb_BranchName);
            }

            string sqlCommandText = " Update  {0}.Promocode set PromocodeName=@PromocodeName, PromoCode=@PromoCode ,PromoTypeid=@PromoTypeid,PromoValue=@PromoValue ,StartDate=@StartDate , EndDate=@EndDate,ModifiedDate=@ModifiedDate,CreatedBy=@CreatedBy where Promoid=@Promoid ;";

            // Same index-to-type mapping as SavePromocode, so a code edited without changing its
            // type keeps its PromoTypeid.
            int promotype = 0;
            if (cmbPromoCodeType.SelectedIndex == 1) // amount
            {
                promotype = 0;
            }
            else if (cmbPromoCodeType.SelectedIndex == 2)//percent
            {
                promotype = 1;
            }
            MySqlParameter[] updateparams ={
                new MySqlParameter("@Promoid",_promoid),
               new MySqlParameter("@PromocodeName",txtPromocodeName.Text.ToString().Trim()),
               new MySqlParameter("@PromoCode",txtPromoCode.Text.ToString().Trim()),
               new MySqlParameter("@PromoTypeid",promotype),
               new MySqlParameter("@PromoValue",txtPromoValue.Text.ToString().Trim()),
               new MySqlParameter("@StartDate",txtPromoStartDt.Text),
               new MySqlParameter("@EndDate",txtPromoEnddt.Text),
               new MySqlParameter("@ModifiedDate",Curr_Date),
               new MySqlParameter("@CreatedBy",Session["UserId"].ToString())
            };
            string sqlst = string.Format(sqlCommandText, BranchAlias);
            L = ObjMain.ExecuteQuery(sqlst, updateparams);
            if (L > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('PromoCode  Updated Successfully ! ');location.href='PromoCode.aspx'", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('PromoCode Not Updated! ');location.href='PromoCode.aspx'", true);
            }
        }

        /// <summary>
        /// Soft-deletes a row by setting Status to 'D', which keeps the data but hides it from
        /// every query on this page that filters on 'A'. The command argument must be the integer
        /// Promoid, or Convert.ToInt32 throws.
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
            if (e.CommandName == "Delete")
            {
                int promo =Convert.ToInt32(e.CommandArgument);
                string sqlCommandText = " Update {0}.Promocode  set Status='D' , ModifiedDate=@ModifiedDate,CreatedBy=@CreatedBy where Promoid=@Promoid;";
                                 
                    string sqlst = string.Format(sqlCommandText, BranchAlias);
                    MySqlParameter[] updateParam ={
                new MySqlParameter("@Promoid",promo),
                new MySqlParameter("@ModifiedDate",Curr_Date),
               new MySqlParameter("@CreatedBy",Session["UserId"].ToString())
            };
              
                K = ObjMain.ExecuteQuery(sqlst, updateParam);
                if (K > 0)
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('PromoCode  Deleted Successfully ! ');location.href='PromoCode.aspx'", true);
                    // Response.Redirect ends the response right after the script is registered, so
                    // the reload of PromoCode.aspx is what the user sees next.
                    Response.Redirect("PromoCode.aspx");
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('PromoCode Not Deleted  ! ');location.href='PromoCode.aspx'", true);
                }
            }

        }
        /// <summary>
        /// db is used as the schema name. The method lists all active codes, with dates trimmed to
        /// yyyy-MM-dd and the type id spelled out by CASE.
        /// </summary>
        public void LoadPromoCode(string db)
        {
            DataTable dt = new DataTable();
            string query = " select  Promoid,PromocodeName,PromoCode,PromoValue, status,DATE_FORMAT(StartDate,'%Y-%m-%d') as StartDate, DATE_FORMAT(EndDate,'%Y-%m-%d') as EndDate, PromoTypeid , CASE PromoTypeid  WHEN 1  THEN 'Percentage' WHEN 0  THEN 'Amount'  else null end as PromoType  from {0}.Promocode where status = 'A'; ";
            string Str = string.Format(query, db);

            dt = ObjMain.GetData_DT(Str);

            GrdPromoCode.DataSource = dt;
            GrdPromoCode.DataBind();
        }

        /// <summary>
        /// Filters the search modal by type. Index 0 empties the grid but keeps the modal open.
        /// </summary>
        protected void cmbSearchByPromoCodeType_SelectedIndexChanged(object sender, EventArgs e)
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
            
            if (cmbSearchByPromoCodeType.SelectedIndex != 0)
            {
                int promotype = 0;
                // This dropdown lists the types the other way round: index 1 filters PromoTypeid 1
                // (Percentage) and index 2 filters 0 (Amount), the reverse of the cmbPromoCodeType
                // mapping in SavePromocode.
                if (cmbSearchByPromoCodeType.SelectedIndex == 1)
                {
                    promotype = 1;
                }
                else if (cmbSearchByPromoCodeType.SelectedIndex == 2)
                {
                    promotype = 0;
                }


                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalPromotionList();", true);
                DataTable dt = new DataTable();
                string query = " select  Promoid,PromocodeName,PromoCode,PromoValue,status, DATE_FORMAT(StartDate,'%Y-%m-%d') as StartDate, DATE_FORMAT(EndDate,'%Y-%m-%d') as EndDate, PromoTypeid , CASE PromoTypeid  WHEN 0 THEN 'Amount'  WHEN 1  THEN 'Percentage'  else null end as PromoType  from {0}.Promocode where status = 'A' and PromoTypeid=@PromoTypeid ; ";
                string Str = string.Format(query, BranchAlias);
                MySqlParameter[] objparam ={
                    new MySqlParameter("@PromoTypeid",promotype)
                };
               
                dt = ObjMain.NewGetData_DT(Str, objparam);

                GrdPromoCode.DataSource = dt;
                GrdPromoCode.DataBind();
            }
            else
            {
                GrdPromoCode.DataSource = null;
                GrdPromoCode.DataBind();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalPromotionList();", true);
            }
        }

        /// <summary>
        /// Looks for an active row with exactly this code in the resolved branch and returns its
        /// Promoid. txtPromoCode_TextChanged treats an empty result as no match, and deleted codes
        /// (Status 'D') do not count, so their codes can be used again.
        /// </summary>
        public string SearchByPromoCode(string promocode)
        {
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

            string query = "  select  Promoid  from {0}.Promocode where status = 'A' and PromoCode=@PromoCode; ";
            string Str = string.Format(query, BranchAlias);
            MySqlParameter[] objparam ={
                    new MySqlParameter("@PromoCode",promocode)
                };

            string Promoid = ObjMain.NewExecuteScalar(Str, objparam);

            return Promoid;
        }

        /// <summary>
        /// Because Page_Load hides btnUpdate on every request, this shows it again while a row is
        /// being edited, which is marked by a non-empty hidvaluePromoid. Otherwise changing the
        /// type would drop the form back to Add mode.
        /// </summary>
        protected void cmbPromoCodeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (hidvaluePromoid.Value != "")
            {
                btnUpdate.Visible = true;
                btnAdd.Visible = false;
            }

            // The percent sign is shown only for index 2, the type saved as PromoTypeid 1.
            if (cmbPromoCodeType.SelectedIndex == 2)
            {
                lblperSynmbol.Visible = true;
            }
            else if (cmbPromoCodeType.SelectedIndex == 0)
            {
                lblperSynmbol.Visible = false;
            }
            else if (cmbPromoCodeType.SelectedIndex == 1)
            {
                lblperSynmbol.Visible = false;
            }

        }
        /// <summary>
        /// Handles a grid row selection. It stores the row's Promoid in the hidden field for
        /// btnUpdate_Click, reloads that row from the database and fills the edit form with it;
        /// only active rows are found.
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
            // The id is read from the lblPromoid label of the selected row; if no such control
            // exists in the row, FindControl returns null and the cast line throws.
            string promo = ((Label)GrdPromoCode.SelectedRow.FindControl("lblPromoid")).Text;
            hidvaluePromoid.Value = promo;
            DataTable dt = new DataTable();
            string query = "  select  Promoid,PromocodeName,PromoCode,PromoValue, status,DATE_FORMAT(StartDate,'%Y-%m-%d') as StartDate, DATE_FORMAT(EndDate,'%Y-%m-%d') as EndDate, PromoTypeid , CASE PromoTypeid  WHEN 0  THEN 'Amount'   WHEN 1  THEN 'Percentage' else null end as PromoType  from {0}.Promocode where status = 'A' and PromoId=@PromoId; ";
            string Str = string.Format(query, BranchAlias);
            MySqlParameter[] objparam ={
                    new MySqlParameter("@Promoid",promo)
                };
          
            dt = ObjMain.NewGetData_DT(Str, objparam);
            if (dt.Rows.Count > 0)
            {
                txtPromocodeName.Text = dt.Rows[0]["PromocodeName"].ToString();
                txtPromoCode.Text = dt.Rows[0]["PromoCode"].ToString();
                txtPromoValue.Text = dt.Rows[0]["PromoValue"].ToString();
                txtPromoStartDt.Text = dt.Rows[0]["StartDate"].ToString();
                txtPromoEnddt.Text = dt.Rows[0]["EndDate"].ToString();
                string ptype = dt.Rows[0]["PromoTypeid"].ToString();
                // Inverse of the save mapping: PromoTypeid 0 selects index 1, 1 selects index 2,
                // and any other value falls back to the placeholder, which btnAdd_Click would
                // refuse.
                if (ptype.Equals("0"))
                {
                    cmbPromoCodeType.SelectedIndex = 1;
                }
                else if (ptype.Equals("1"))
                {
                    cmbPromoCodeType.SelectedIndex = 2;
                }
                else
                {
                    cmbPromoCodeType.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Checks for a duplicate when the code text changes. If an active row in the current
        /// branch already has this trimmed code, for example "SAVE10 " against an existing
        /// "SAVE10", the box is cleared and focused so that the code cannot be saved twice.
        /// </summary>
        protected void txtPromoCode_TextChanged(object sender, EventArgs e)
        {
            string Promoid = string.Empty;
            Promoid = SearchByPromoCode(txtPromoCode.Text.ToString().Trim());

            if (Promoid != "")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('PromoCode Already Exist.Try Another Promocode ! ')", true);
                txtPromoCode.Text = "";
                txtPromoCode.Focus();
            }
        }
    }
}
