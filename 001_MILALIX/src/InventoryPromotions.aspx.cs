/*
 * Runs a Web Forms page that lists, creates, edits and deletes inventory promotions kept in a
 * per-branch inventorypromix table, and links inventory barcodes to them through
 * inventorypromotiondetail. Page_Load and ActiveCall pick the working branch from session flags,
 * the user's stored ActiveValue or the cmbBranches dropdown. They also copy access and license
 * flags into Session and redirect to DeniedPage.aspx when these deny the page. Each event handler
 * then resolves the branch into a schema name, BranchAlias, which is formatted into every query as
 * {0}. The selected promotion's MixMatchID is carried between postbacks in HidMixmatchid;
 * GrdPromo_SelectedIndexChanged sets it, and update, link and unlink read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CLS_BL;
using CLS_DL;
using System.Text;
using MySql.Data.MySqlClient;
using System.Data;
using System.Configuration;
using System.Security.Cryptography;
using System.Web.Services;
using System.Threading;
using System.Drawing;
using Newtonsoft.Json.Linq;
using System.Net.Mail;
using Encoder = Microsoft.Security.Application.Encoder;
using Newtonsoft.Json;
using RestSharp;

namespace MILALIX
{
    /// <summary>
    /// Web Forms creates a new instance of this class for every request, so all fields below start
    /// from their initializers each time. Only Session, control view state and the posted
    /// HidMixmatchid value carry data from one postback to the next.
    /// </summary>
    public class InventoryPromotions : System.Web.UI.Page
    {
        #region Declaring
        /// <summary>
        /// ObjSel and ObjUserBL supply the branch, rights, license and promotion lookups called
        /// below. ObjMain runs the SQL text built in this page through GetData_DT, NewGetData_DT
        /// with parameters, NewExecuteScalar and ExecuteQuery. ObjCloudMain runs only the branch
        /// list query built in LoadBranchesOnID.
        /// </summary>
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        /// <summary>
        /// ObjPL collects the promotion form values: time type, price type, the -1/0 flags and five
        /// quantity/discount pairs. SavePromo and UpdatePromo then bind these as SQL parameters.
        /// LoadPromoList sets its IsActive to -1 and concatenates that value into its filter.
        /// </summary>
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_DL.MYSQLCLOUD ObjCloudMain = new CLS_DL.MYSQLCLOUD();
        BL_USER ObjUserBL = new BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        #endregion
        #region  variable declaration
        /// <summary>
        /// K, L and S receive the integers returned by ObjMain.ExecuteQuery. SavePromo and the
        /// barcode unlink test K &gt; 0, and UpdatePromo tests L &gt; 0, before showing their
        /// success alerts.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is constructed. If either name is
        /// missing from configuration, ConnectionStrings returns null and construction throws
        /// NullReferenceException before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Curr_Date and Curr_DateOnly are fixed once per request from the server's local clock, as
        /// yyyy-MM-dd HH:mm:ss and yyyy-MM-dd. Curr_Date becomes both FromTime and ToTime of an
        /// Ever promotion. Curr_DateOnly seeds the date boxes and supplies the date of a time-only
        /// promotion.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        string Curr_Second = System.DateTime.Now.Second.ToString("HH:mm:ss");
        int iSno = 0;
        System.Data.DataSet ds = new System.Data.DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        System.Data.DataTable DT = new System.Data.DataTable();
        System.Data.DataTable Dt2 = new System.Data.DataTable();
        System.Data.DataTable DtLicense = new System.Data.DataTable();
        System.Data.DataTable DtSuperAdmin = new System.Data.DataTable();
        System.Data.DataTable DtMultiBranch = new System.Data.DataTable();
        System.Data.DataTable DtNormalUser = new System.Data.DataTable();
        System.Data.DataTable DTProductSale = new System.Data.DataTable();
        System.Data.DataTable DTPro = new System.Data.DataTable();
        System.Data.DataTable DTProA = new System.Data.DataTable();
        System.Data.DataTable DTProB = new System.Data.DataTable();
        System.Data.DataTable DTProC = new System.Data.DataTable();
        System.Data.DataTable DtCateoryList = new System.Data.DataTable();
        System.Data.DataTable FAdjDt = new System.Data.DataTable();
        System.Data.DataTable AdjDt = new System.Data.DataTable();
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
        /// The four access strings mirror one rights row and are also copied into Session, because
        /// handlers in later requests read the Session copies. A value of N in Page_Acess sends the
        /// user to DeniedPage.aspx. In cmbBranches_SelectedIndexChanged, an N in Write_Acess does
        /// the same.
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
        /// <summary>
        /// BranchAlias is the schema name that every promotion and inventory query is formatted
        /// with. Each handler recomputes it at its start: from Session["Branch_HQ"] when the
        /// dropdown is hidden or HQ is chosen, otherwise from GetBranchRealValue on the selected
        /// full name. Because it is a field, LoadCategoriesDataList reads whatever its caller last
        /// assigned.
        /// </summary>
        string BranchAlias = string.Empty;
        string L_InventoryPromotions = string.Empty;
        string BraNam = string.Empty;
        string sSno = string.Empty;
        /// <summary>
        /// Branchidval stays empty unless ActiveCall resolves a non-HQ branch. ActiveCall uses that
        /// emptiness to fall back to Session["Fistbranch"] for the rights lookup.
        /// </summary>
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        /// <summary>
        /// MatchFixid holds the MixMatchID text read from the selected GrdPromo row for this
        /// request only; HidMixmatchid keeps the same value for later postbacks.
        /// </summary>
        string MatchFixid = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Chk_K = string.Empty;
        string I_PriceValue = string.Empty;
        string Vw_Chk = string.Empty;
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        string ReadHQ = string.Empty;
        DateTime MonthstartDt;
        /// <summary>
        /// The R* strings hold raw column values of the promotion row loaded in
        /// GrdPromo_SelectedIndexChanged. They are compared as text against the stored codes: 1/2/3
        /// for time and price type, -1/0 for the flags, and 0 for an empty tier.
        /// </summary>
        string RName;
        string RTimeType;
        string RFromTime;
        string RToTime;
        string RPriceType;
        string RMixed;
        string ROddDisc;
        string RQuantityShiftType;
        string RQuantity1;
        string RDiscValue1;
        string RQuantity2;
        string RDiscValue2;
        string RQuantity3;
        string RDiscValue3;
        string RQuantity4;
        string RDiscValue4;
        string RQuantity5;
        string RDiscValue5;
        string RDescription;
        string RActive;
        string RNoDiscQty;

        #endregion
        #region Controls
        /// <summary>
        /// These protected fields are bound by ID to the controls declared in the page markup, and
        /// the runtime assigns them. A markup ID that no longer matches leaves its field null.
        /// </summary>
        protected UpdatePanel updatepanel1;
        protected Label lblBranchAliasName;
        protected DropDownList cmbBranches;
        protected TextBox txtProName;
        protected TextBox txtProDescription;
        /// <summary>
        /// chkEver, chkdatetime and chkTime act as one choice, stored as TimeType 1, 2 and 3. Each
        /// CheckedChanged handler unchecks the other two. SavePromo and UpdatePromo test them in
        /// that order, so the first checked box wins.
        /// </summary>
        protected CheckBox chkEver;
        protected CheckBox chkdatetime;
        protected CheckBox chkTime;
        protected CheckBox chkActive;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Ds1;
        protected TextBox txtStartDt;
        protected AjaxControlToolkit.CalendarExtender calFirstDueDate;
        protected TextBox txtEndDt;
        protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ds2;
        /// <summary>
        /// cmbHours and cmbMinutes give the start time, and cmbHours1 and CmbMinutes1 give the end
        /// time. LoadTime fills them with two-digit strings, 00-23 and 00-59, which is also the
        /// form GrdPromo_SelectedIndexChanged selects by.
        /// </summary>
        protected DropDownList cmbHours;
        protected DropDownList cmbMinutes;
        protected DropDownList cmbHours1;
        protected DropDownList CmbMinutes1;
        /// <summary>
        /// chkPercentage, chkPackageAmount and chkSellingPrice are stored as PriceType 1, 2 and 3.
        /// Checking one through its handler unchecks the other two and relabels the tier columns.
        /// </summary>
        protected CheckBox chkPercentage;
        protected CheckBox chkPackageAmount;
        protected CheckBox chkSellingPrice;
        protected Label lblLableValue1;
        /// <summary>
        /// The five txtQty/txtAmtorPercentage pairs map to Quantity1-5 and DiscValue1-5. An empty
        /// box is saved as 0, and a stored 0 is shown back as an empty box.
        /// </summary>
        protected TextBox txtQty1;
        protected Label lblLableValue2;
        protected TextBox txtAmtorPercentage1;
        protected TextBox txtQty2;
        protected TextBox txtAmtorPercentage2;
        /// <summary>
        /// chkNodiscQty is stored as NoDiscQty -1 or 0, and only the selling-price handlers make it
        /// visible.
        /// </summary>
        protected CheckBox chkNodiscQty;
        protected Label lblNoDiscountLable;
        protected TextBox txtQty3;
        protected TextBox txtAmtorPercentage3;
        protected TextBox txtQty4;
        protected TextBox txtAmtorPercentage4;
        protected TextBox txtQty5;
        protected TextBox txtAmtorPercentage5;
        protected Button btnSave;
        protected Button btnUpdate1;
        protected Label lblSelctedBranchCaption1;
        /// <summary>
        /// chkMix stores Mixed as -1 or 0. While it is checked, btnLink_Click adds a further
        /// barcode to a promotion that already has links only if its price text equals that of a
        /// linked barcode.
        /// </summary>
        protected CheckBox chkMix;
        /// <summary>
        /// HidMixmatchid holds the MixMatchID of the promotion chosen in GrdPromo and is empty
        /// until a row is selected. Being a posted form field, it survives postbacks, so update,
        /// link and unlink can target that promotion.
        /// </summary>
        protected HiddenField HidMixmatchid;
        protected System.Web.UI.HtmlControls.HtmlAnchor sLinkedbarcode;
        protected Panel home;
        protected Panel profile;
        protected Panel Linkedbarcode;
        /// <summary>
        /// GrdDblinked shows the barcodes linked to the selected promotion; its DeletePromo command
        /// passes the barcode as CommandArgument.
        /// </summary>
        protected GridView GrdDblinked;
        protected Label lblGreeting;
        /// <summary>
        /// txtInputPromotion and chkRActive feed LoadPromoListByActiveValue: a name substring, and
        /// an Active value of -1 when checked or 0 otherwise.
        /// </summary>
        protected TextBox txtInputPromotion;
        protected CheckBox chkRActive;
        protected Button btnApplySearchPromotion;
        protected Panel Panel1;
        /// <summary>
        /// GrdPromo lists promotions. Its row template must hold a Label lblMixMatchID, read on
        /// selection, and its Delete command passes the MixMatchID as CommandArgument.
        /// </summary>
        protected GridView GrdPromo;
        protected UpdatePanel updatepanel2;
        protected Label Label2;
        /// <summary>
        /// The selected index of cmbSearch, not its text, picks the inventory filter in
        /// btnSearchbyVal_Click and GrdInventory_PageIndexChanging, so reordering its items changes
        /// which query runs.
        /// </summary>
        protected DropDownList cmbSearch;
        protected TextBox txtSearchVal;
        protected DropDownList cmbCategory;
        protected Button btnSearchbyVal;
        /// <summary>
        /// GrdInventory lists items not linked to any promotion. btnLink_Click reads each row's
        /// lblInventoryID, lblBarCode, lblPrice and chkSelect, so those IDs must stay in its
        /// template.
        /// </summary>
        protected GridView GrdInventory;
        protected Button btnLink;
        #endregion
        /// <summary>
        /// Runs on every request before the event handlers. It seeds the form on the first load and
        /// sends users without Session["UserName"] to Login.aspx. It then takes one of four setups
        /// from the session flags to fill the branch dropdown, fix the branch and load rights.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // PID is the identifier passed to every page-rights lookup on this page.
            PID = "27";
            // This runs only on the first request. On postbacks the boxes and dropdowns keep the
            // user's values from view state, and binding LoadTime's lists again would reset the
            // chosen times.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
                // The end-date picker, CalendarExtender1, cannot go before today. The start-date
                // picker has no such limit, and neither date box is checked on the server.
                CalendarExtender1.StartDate = DateTime.Today;
                LoadTime();
            }

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect with one argument ends the response by throwing
            // ThreadAbortException, so nothing below runs for a user without UserName in Session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            #region Old Code
            // The four blocks are tested in order: super admin with multiple branches, super
            // admin, multi-branch user, then a user without multiple branches. Convert.ToBoolean
            // turns a missing flag into false, but Session["PortalTypeId"] must be non-null or
            // ToString throws. A user with a non-empty PortalTypeId and IsMultiBranch true matches
            // none of the four blocks.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    // cmbBranches is filled only on the first load; later postbacks rely on the
                    // dropdown's view state for its items and selection.
                    LoadBranchesOnID();
                    string QueryCurr_Select = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    MySqlParameter[] ProjParamsUser = new MySqlParameter[1];
                    ProjParamsUser[0] = new MySqlParameter("@Userid", Session["UserId"].ToString());
                    // ActiveValue is the branch alias that UPDATEBRANCH last stored for this user,
                    // so the page reopens on that branch. ActiveCall reads the value again itself.
                    ActiveCallvalue = ObjMain.NewExecuteScalar(QueryCurr_Select, ProjParamsUser);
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
                    LoadBranchesOnID();
                }
                // This is read on every request; right after LoadBranchesOnID the selection is the
                // inserted Select Branch item. If the branch query returned no rows, the dropdown
                // has no items, SelectedItem is null and this throws.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    // Multi-branch users go straight to ActiveCall, which selects the stored
                    // branch, checks rights and loads both grids.
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) != true) && Convert.ToBoolean(Session["IsMultiBranch"]) != true)
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // The company id leads to its HQ and then to the full branch name, which is used
                // only for the caption. cd_BranchAlias takes the session branch directly.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());

                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp;" + " ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // The rights row is copied into Session so that later postbacks see it. If no row
                // comes back, the Session values from an earlier lookup stay as they were and are
                // the ones tested below.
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
                // Session["L_InventoryPromotions"] and Session["Page_Acess"] must both be set; if
                // either equals N, the user goes to DeniedPage.aspx.
                if ((Session["L_InventoryPromotions"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // The alert is written straight into the response ahead of the page
                        // markup. It appears only on the first load, so it does not repeat on each
                        // postback.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Settles the working branch for users who choose one. It reads the stored ActiveValue or
        /// a default, selects it in cmbBranches, loads rights for it, and follows companydetails
        /// and invoicedetails to the license row. It then loads both grids, or loads them for HQ
        /// while storing HQ as active, or redirects to DeniedPage.aspx. cmbBranches must already be
        /// bound, because items are found by their text.
        /// </summary>
        public void ActiveCall()
        {
            string QueryCurr_Select = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            MySqlParameter[] ProjParamsUser = new MySqlParameter[1];
            ProjParamsUser[0] = new MySqlParameter("@Userid", Session["UserId"].ToString());
            ActiveCallvalue = ObjMain.NewExecuteScalar(QueryCurr_Select, ProjParamsUser);

            // An empty ActiveValue means no branch has been stored yet. If the company's IsHQ is
            // 1, the HQ alias is used; if it is 0, the first branch is used. Any other result
            // leaves ActiveCallvalue empty.
            if (ActiveCallvalue == "")
            {
                string QueryCurr_BrachName = "select IsHQ from  portaldb.companymaster where cm_id=@cm_id ;";
                MySqlParameter[] ProjParamsCm = new MySqlParameter[1];
                ProjParamsCm[0] = new MySqlParameter("@cm_id", Session["CM_ID"]?.ToString());
                string readqr = Convert.ToString(ObjMain.NewExecuteScalar(QueryCurr_BrachName, ProjParamsCm));
                if (readqr == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else if (readqr == "0")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                }
            }

            cd_BranchAlias = ActiveCallvalue;

            // ReadHQ comes back as the text HQ when the alias is the HQ one, and that same text is
            // the dropdown item to select. FindByText returns null when no item has that text, and
            // the Selected assignment then throws.
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);

            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                // For a non-HQ branch, the alias is turned into the full name shown in the
                // dropdown, which is then selected by text. The branch id is looked up for the
                // rights query below.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }

            // When Branchidval is empty, as on the HQ path, rights are loaded for
            // Session["Fistbranch"] instead.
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

            // The selected item's value, the Branchid bound in LoadBranchesOnID, together with the
            // alias, locates the companydetails row. Its cd_id gives the portal type in
            // invoicedetails. That type selects the license row whose INVENTORYPROMOTIONS column
            // gates this page.
            MySqlParameter[] ProjParamsCd = new MySqlParameter[2];
            ProjParamsCd[0] = new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value);
            ProjParamsCd[1] = new MySqlParameter("@cd_branchalias", ActiveCallvalue);
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", ProjParamsCd);
            MySqlParameter[] ProjParamsPortal = new MySqlParameter[1];
            ProjParamsPortal[0] = new MySqlParameter("@cd_id", Rcd_id);
            RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", ProjParamsPortal);

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_InventoryPromotions = DtLicense.Rows[0]["INVENTORYPROMOTIONS"].ToString();
                // The flag is stored under L_InventoryPromotions, the key that Page_Load's
                // single-branch block reads. cmbBranches_SelectedIndexChanged stores the same
                // column under INVENTORYPROMOTIONS.
                Session["L_InventoryPromotions"] = L_InventoryPromotions;
            }

            // Access is allowed when the license flag exists and is not N, and page access is not
            // N. A missing Session["Page_Acess"] throws on ToString.
            if ((Session["L_InventoryPromotions"] != null && Session["L_InventoryPromotions"].ToString() != "N") && (Session["Page_Acess"].ToString() != "N"))
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                lblSelctedBranchCaption1.Text = BranchFullName;
                // HQ appears in the dropdown as the text HQ, and its schema is
                // Session["Branch_HQ"]; other full names are mapped to their alias by
                // GetBranchRealValue.
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                    lblSelctedBranchCaption1.Text = BranchFullName;
                }
                LoadPromoList(BranchAlias);
                LoadInventoryview(BranchAlias);
                // Holds the request thread for 2000 ms after both grids are bound.
                Thread.Sleep(2000);
            }
            else
            {
                // A denied branch still opens when HQ is selected: the HQ alias is stored as
                // ActiveValue and both grids are loaded. Any other denied branch is sent to
                // DeniedPage.aspx.
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    if (BranchFullName == "HQ")
                    {
                        BranchAlias = Session["Branch_HQ"].ToString();

                        lblSelctedBranchCaption1.Text = BranchFullName;
                    }
                    else
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        BranchAlias = Cmb_BranchName;
                        lblSelctedBranchCaption1.Text = BranchFullName;
                    }

                    UPDATEBRANCH(BranchAlias);

                    // The promotion list receives the HTML-encoded alias, while the inventory list
                    // receives the plain one; for a plain alphanumeric alias the two are
                    // identical.
                    LoadPromoList(Encoder.HtmlEncode(BranchAlias));
                    LoadInventoryview(BranchAlias);
                }

                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }
        }

        /// <summary>
        /// Binds cmbBranches to the rows of GetBranchOnLoginValues8, text branchfullname and value
        /// Branchid, and puts Select Branch at index 0. With no rows, the dropdown is left
        /// untouched.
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
        /// Does the same binding as LoadBranchName but from GetBranchOnSuperAdmin8. Both keep
        /// Select Branch at index 0, which cmbBranches_SelectedIndexChanged treats as a reset.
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
        /// Stores the given alias as the user's ActiveValue so that ActiveCall reopens the page on
        /// it. The parameter hides the field of the same name, so that field is not changed.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as cast gives null when UserId is missing or is not stored as a string. In
            // either case the user goes to Login.aspx and nothing is written.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {

                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] ProjParamsUpdate = new MySqlParameter[2];
                ProjParamsUpdate[0] = new MySqlParameter("@ActiveValue", ActiveCallvalue);
                ProjParamsUpdate[1] = new MySqlParameter("@Userid", Useridvalue);
                S = ObjMain.ExecuteQuery(QueryCurr_Select, ProjParamsUpdate);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Builds a branches query for the user's branch ids, with the schema taken from
        /// Session["Branch_HQ"] and the ids joined into an IN list. It binds the result to
        /// cmbBranches with Select Branch at index 0.
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow dr = DT.Rows[i];
                RBranchid = dr["Branchid"].ToString();
                // Rows after the first add a leading comma. For ids 3, 5 and 7 with HQ status 1
                // the list reads (1 , 3 ,5 ,7 ), apart from extra spaces; with status 0 the
                // leading 1 is absent.
                if (sb.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    sb.Append("  " + RBranchid + "    ");
                }
                else
                {
                    // The HQ status is fetched only while sb is still empty. A status of 0 starts
                    // the list with the first id; 1 starts it with branch id 1 followed by the
                    // first id. Any other status leaves sb empty, so the next row takes this path
                    // again.
                    string StatusHQ = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (StatusHQ == "0")
                    {
                        Branchid = RBranchid;
                        sb.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (StatusHQ == "1")
                    {
                        Branchid = RBranchid;
                        sb.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }

                }
            }
            // With no rows, or with no status of 0 or 1, the text sent to GetData_DT is only this
            // closing parenthesis.
            sb.Append(")");

            Dt2 = ObjCloudMain.GetData_DT(sb.ToString());
            if (Dt2.Rows.Count > 0)
            {
                // The item text is the full name shown to the user and the value is Branchid;
                // ActiveCall and cmbBranches_SelectedIndexChanged rely on both.
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        protected void btnGetReports_Click(object sender, EventArgs e)
        {
        }

        #region ItemList
        /// <summary>
        /// Puts the form into new-promotion mode, with Save shown and Update hidden and disabled,
        /// and fills the four time dropdowns. Page_Load calls it only on the first request.
        /// GrdPromo_SelectedIndexChanged later flips the buttons for editing.
        /// </summary>
        public void LoadTime()
        {
            btnSave.Visible = true;
            btnSave.CssClass = "btn btn-primary";

            btnUpdate1.Visible = false;
            btnUpdate1.Enabled = false;
            btnUpdate1.CssClass = "btn btn-primary";


            // D2 pads to two digits, so 7 becomes 07; the lists hold 24 hours, 00-23, and 60
            // minutes, 00-59.
            IEnumerable<string> HourRange = Enumerable.Range(0, 24).Select(i => i.ToString("D2"));
            IEnumerable<string> MinuteRange = Enumerable.Range(0, 60).Select(i => i.ToString("D2"));

            cmbHours.DataSource = HourRange;
            cmbHours.DataBind();

            cmbMinutes.DataSource = MinuteRange;
            cmbMinutes.DataBind();

            IEnumerable<string> HourRange1 = Enumerable.Range(0, 24).Select(i => i.ToString("D2"));
            IEnumerable<string> MinuteRange1 = Enumerable.Range(0, 60).Select(i => i.ToString("D2"));

            cmbHours1.DataSource = HourRange1;
            cmbHours1.DataBind();

            CmbMinutes1.DataSource = MinuteRange1;
            CmbMinutes1.DataBind();

            // Makes the same label and visibility changes as chkPercentage_CheckedChanged, so a
            // box checked in the markup renders consistently before any postback.
            if (chkPercentage.Checked == true)
            {
                lblLableValue1.Text = "QTY ( > = )  ";
                lblLableValue2.Text = "DISC(%)";
                chkPackageAmount.Checked = false;
                chkSellingPrice.Checked = false;
                lblNoDiscountLable.Visible = false;
                chkNodiscQty.Visible = false;
            }

            // Likewise mirrors chkEver_CheckedChanged: with Ever checked, no date or time can be
            // entered.
            if (chkEver.Checked == true)
            {
                txtStartDt.Enabled = false;
                txtEndDt.Enabled = false;
                cmbHours.Enabled = false;
                cmbHours1.Enabled = false;
                cmbMinutes.Enabled = false;
                CmbMinutes1.Enabled = false;

                Ds1.Visible = false;
                ds2.Visible = false;
            }
        }
        #endregion
        protected void btnApplySearchPromotion_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills GrdInventory with the current branch's items that are not linked to any promotion.
        /// The filter comes from the mode in cmbSearch and the text in txtSearchVal, and the
        /// item-list popup is reopened.
        /// </summary>
        protected void btnSearchbyVal_Click(object sender, EventArgs e)
        {
            // The popup script is registered here and again at the end under the same type and
            // key. ScriptManager emits one script per type and key, so the popup opens once.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalItemList();", true);
            // Same branch resolution as the other handlers: a hidden dropdown or HQ means
            // Session["Branch_HQ"]; otherwise the alias is mapped from the selected full name.
            if (cmbBranches.Visible)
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
            string Query = string.Empty;
            // Index 1 lists every unlinked item. Indexes 2 to 7 filter by inventory id, barcode,
            // inventory name, description, category name and stock code. Index 0 leaves the grid
            // as it was.
            if (cmbSearch.SelectedIndex == 1)
            {
                // The left join with IS NULL keeps only items whose barcode has no
                // inventorypromotiondetail row, so an item linked to any promotion is left out of
                // every search.
                string SQLQueryCur = "Select * from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid"
                                    + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL  group by I.inventoryid ";

                string Qry4 = string.Format(SQLQueryCur, BranchAlias);
                DT = ObjMain.GetData_DT(Qry4);

                GrdInventory.DataSource = DT;
                GrdInventory.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                // An empty search box clears the grid instead of listing everything.
                if (txtSearchVal.Text != "")
                {
                    string SQLQueryCur = "Select * from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid "
                                         + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL AND  I.Inventoryid=@Inventoryid ";

                    string Qry3 = string.Format(SQLQueryCur, BranchAlias);
                    MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
                    // The id is HTML-encoded before binding, so input containing characters such
                    // as & is compared in its encoded form; plain digits pass unchanged.
                    ProjParamsSearch[0] = new MySqlParameter("@Inventoryid", Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));
                    DT = ObjMain.NewGetData_DT(Qry3, ProjParamsSearch);

                    GrdInventory.DataSource = DT;
                    GrdInventory.DataBind();
                }
                else
                {
                    GrdInventory.DataSource = null;
                    GrdInventory.DataBind();
                }
            }
            else if (cmbSearch.SelectedIndex == 3)
            {
                if (txtSearchVal.Text != "")
                {
                    string SQLQueryCur = "Select *  from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid"
                                         + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL AND  I.barcode like "
                                         + " CONCAT('%',@SearchVal, '%')  ";
                    string Qry = string.Format(SQLQueryCur, BranchAlias);
                    MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
                    ProjParamsSearch[0] = new MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));
                    DT = ObjMain.NewGetData_DT(Qry, ProjParamsSearch);

                    GrdInventory.DataSource = DT;
                    GrdInventory.DataBind();
                }
                else
                {
                    GrdInventory.DataSource = null;
                    GrdInventory.DataBind();
                }
            }
            else if (cmbSearch.SelectedIndex == 4)
            {
                if (txtSearchVal.Text != "")
                {
                    string SQLQueryCur = "Select * from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid"
                                         + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL AND  I.InventoryName like CONCAT('%',@SearchVal, '%') ";
                    string Qry = string.Format(SQLQueryCur, BranchAlias);

                    MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
                    // Unlike the barcode, category and stock-code searches, the name and
                    // description searches bind the trimmed text without HTML encoding.
                    ProjParamsSearch[0] = new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim());
                    DT = ObjMain.NewGetData_DT(Qry, ProjParamsSearch);

                    GrdInventory.DataSource = DT;
                    GrdInventory.DataBind();
                }
                else
                {
                    GrdInventory.DataSource = null;
                    GrdInventory.DataBind();
                }
            }
            else if (cmbSearch.SelectedIndex == 5)
            {
                if (txtSearchVal.Text != "")
                {
                    string SQLQueryCur = "Select * from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid"
                                         + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL AND  I.Description like CONCAT('%',@SearchVal, '%') ";
                    string Qry = string.Format(SQLQueryCur, BranchAlias);
                    MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
                    ProjParamsSearch[0] = new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim());
                    DT = ObjMain.NewGetData_DT(Qry, ProjParamsSearch);

                    GrdInventory.DataSource = DT;
                    GrdInventory.DataBind();
                }
                else
                {
                    GrdInventory.DataSource = null;
                    GrdInventory.DataBind();
                }
            }
            else if (cmbSearch.SelectedIndex == 6)
            {
                if (txtSearchVal.Text != "")
                {
                    string SQLQueryCur = " Select * from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid"
                                         + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL AND  c.CategoryName like CONCAT('%',@SearchVal, '%')  ";
                    string Qry = string.Format(SQLQueryCur, BranchAlias);
                    MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
                    ProjParamsSearch[0] = new MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));
                    DT = ObjMain.NewGetData_DT(Qry, ProjParamsSearch);

                    GrdInventory.DataSource = DT;
                    GrdInventory.DataBind();
                }
                else
                {
                    GrdInventory.DataSource = null;
                    GrdInventory.DataBind();
                }
            }
            else if (cmbSearch.SelectedIndex == 7)
            {
                if (txtSearchVal.Text != "")
                {
                    string SQLQueryCur = " Select * from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid"
                                         + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL AND  I.Stockcode like CONCAT('%',@SearchVal, '%')  ";
                    string Qry = string.Format(SQLQueryCur, BranchAlias);
                    MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
                    ProjParamsSearch[0] = new MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));
                    DT = ObjMain.NewGetData_DT(Qry, ProjParamsSearch);

                    GrdInventory.DataSource = DT;
                    GrdInventory.DataBind();
                }
                else
                {
                    GrdInventory.DataSource = null;
                    GrdInventory.DataBind();
                }
            }

            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalItemList();", true);
        }

        /// <summary>
        /// Switches the working branch. Index 0 reloads the page; otherwise rights and license are
        /// read for the new branch, access is checked, the alias is stored with UPDATEBRANCH, and
        /// the current URL is reloaded. Because of that final redirect, the grids bound here are
        /// discarded and Page_Load rebuilds the view from the stored ActiveValue.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Index 0 is the Select Branch placeholder. Redirecting gives a fresh first load
            // without changing ActiveValue.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("InventoryPromotions.aspx");
            }
            else
            {
                // Rights are looked up with the selected Branchid. If no row comes back, Session
                // keeps the previous branch's values.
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

                // Index 1, the first bound branch, is handled apart: its alias comes from
                // GetBranchDBNamebyFullName and is stored at once. No license is read, so
                // DtLicense keeps its empty initial table and whatever
                // Session["INVENTORYPROMOTIONS"] already holds is used.
                if (cmbBranches.SelectedIndex == 1)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                    lblSelctedBranchCaption1.Text = BranchFullName;
                }
                else
                {
                    // For other branches, the full name is mapped to the alias, then
                    // companydetails and invoicedetails lead to the license row, as in ActiveCall.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    MySqlParameter[] ProjParamsCd = new MySqlParameter[2];
                    ProjParamsCd[0] = new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value);
                    ProjParamsCd[1] = new MySqlParameter("@cd_branchalias", Cmb_BranchName);
                    Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", ProjParamsCd);
                    MySqlParameter[] ProjParamsPortal = new MySqlParameter[1];
                    ProjParamsPortal[0] = new MySqlParameter("@cd_id", Rcd_id);
                    RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", ProjParamsPortal);

                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                    lblSelctedBranchCaption1.Text = BranchFullName;
                }

                if (DtLicense.Rows.Count > 0)
                {
                    L_InventoryPromotions = DtLicense.Rows[0]["INVENTORYPROMOTIONS"].ToString();
                    Session["INVENTORYPROMOTIONS"] = L_InventoryPromotions;
                }
                // Reads as: license flag missing or N, or page access N. In that case only index 1
                // still loads its grids, and any other branch goes to DeniedPage.aspx.
                if (!(Session["INVENTORYPROMOTIONS"] != null && Session["INVENTORYPROMOTIONS"].ToString() != "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    if (cmbBranches.SelectedIndex == 1)
                    {
                        BranchAlias = Cmb_BranchName;
                        LoadPromoList(BranchAlias);
                        LoadInventoryview(BranchAlias);
                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }
                }
                else
                {
                    // A branch that passes the license and page checks must also have write access
                    // to open.
                    if (Session["Write_Acess"].ToString() == "N")
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }
                    else
                    {
                        BranchAlias = Cmb_BranchName;
                        LoadPromoList(BranchAlias);
                        LoadInventoryview(BranchAlias);
                    }
                }
            }
            // Reached only when no redirect above has fired. It stores the alias, then
            // Redirect(url, true) reloads the current URL, so Page_Load runs as a fresh GET.
            UPDATEBRANCH(BranchAlias);
            this.Page.Response.Redirect(this.Page.Request.Url.ToString(), true);
        }

        /// <summary>
        /// Reacts only to being checked; unchecking leaves the labels and the other boxes as they
        /// are. Percentage mode hides the No Disc Qty option.
        /// </summary>
        protected void chkPercentage_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPercentage.Checked == true)
            {
                lblLableValue1.Text = "QTY ( > = )  ";
                lblLableValue2.Text = "DISC(%)";
                chkPackageAmount.Checked = false;
                chkSellingPrice.Checked = false;
                chkNodiscQty.Visible = false;
                lblNoDiscountLable.Visible = false;
            }
        }

        /// <summary>
        /// Filters the promotion list by name substring and by active state, then reopens the
        /// promotion popup.
        /// </summary>
        protected void btnApplySearchPromotion_Click1(object sender, EventArgs e)
        {
            if (cmbBranches.Visible)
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

            // Active is stored as -1 for active and 0 for inactive, so the checkbox picks which of
            // the two sets is listed. Rows holding any other value are not listed either way.
            if (chkRActive.Checked == true)
            {
                string ChkActIve = "-1";
                LoadPromoListByActiveValue(BranchAlias, ChkActIve);
            }
            else
            {
                string ChkActIve = "0";
                LoadPromoListByActiveValue(BranchAlias, ChkActIve);
            }

            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalPromotionList();", true);
        }

        /// <summary>
        /// Package-amount mode labels the tier values as dollar discounts and hides No Disc Qty.
        /// </summary>
        protected void chkPackageAmount_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPackageAmount.Checked == true)
            {
                lblLableValue1.Text = "QTY ( > = )";
                lblLableValue2.Text = "DISC($)";
                chkSellingPrice.Checked = false;
                chkPercentage.Checked = false;
                chkNodiscQty.Visible = false;
                lblNoDiscountLable.Visible = false;
            }
        }

        /// <summary>
        /// Selling-price mode is the only one that shows chkNodiscQty and its label.
        /// </summary>
        protected void chkSellingPrice_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSellingPrice.Checked == true)
            {
                lblLableValue1.Text = "QTY ( > = )";
                lblLableValue2.Text = "Selling Price ($)";
                chkPackageAmount.Checked = false;
                chkPercentage.Checked = false;
                chkNodiscQty.Visible = true;
                lblNoDiscountLable.Visible = true;
                lblNoDiscountLable.Text = " No Disc Qty ";
            }
        }

        /// <summary>
        /// Ever mode disables every date and time input and hides Ds1 and ds2. SavePromo then
        /// stores the request time as both ends.
        /// </summary>
        protected void chkEver_CheckedChanged(object sender, EventArgs e)
        {
            if (chkEver.Checked == true)
            {
                chkdatetime.Checked = false;
                chkTime.Checked = false;
                txtStartDt.Enabled = false;
                txtEndDt.Enabled = false;
                cmbHours.Enabled = false;
                cmbHours1.Enabled = false;
                cmbMinutes.Enabled = false;
                CmbMinutes1.Enabled = false;

                Ds1.Visible = false;
                ds2.Visible = false;
            }
        }

        /// <summary>
        /// Date-and-time mode enables both dates and both times and shows Ds1 and ds2.
        /// </summary>
        protected void chkdatetime_CheckedChanged(object sender, EventArgs e)
        {
            if (chkdatetime.Checked == true)
            {
                chkEver.Checked = false;
                chkTime.Checked = false;
                txtStartDt.Enabled = true;
                txtEndDt.Enabled = true;
                cmbHours.Enabled = true;
                cmbHours1.Enabled = true;
                cmbMinutes.Enabled = true;
                CmbMinutes1.Enabled = true;
                Ds1.Visible = true;
                ds2.Visible = true;

            }
        }

        /// <summary>
        /// Time-only mode keeps the time dropdowns and hides Ds1. SavePromo and UpdatePromo pair
        /// these times with today's date, Curr_DateOnly.
        /// </summary>
        protected void chkTime_CheckedChanged(object sender, EventArgs e)
        {
            if (chkTime.Checked == true)
            {
                chkdatetime.Checked = false;
                chkEver.Checked = false;
                txtStartDt.Enabled = false;
                txtEndDt.Enabled = false;
                cmbHours.Enabled = true;
                cmbHours1.Enabled = true;
                cmbMinutes.Enabled = true;
                CmbMinutes1.Enabled = true;

                Ds1.Visible = false;
                ds2.Visible = true;
            }
        }

        #region LoadPromoList
        /// <summary>
        /// Binds GrdPromo to the active promotions (Active = -1) of the schema passed as Dbname,
        /// which is formatted into the FROM clause.
        /// </summary>
        public void LoadPromoList(string Dbname)
        {
            ObjPL.IsActive = "-1";
            string SQLQueryCur = "SELECT * FROM {0}.inventorypromix   where Active=" + ObjPL.IsActive + " ; ";
            string Qry = string.Format(SQLQueryCur, Dbname);
            DTPro = ObjMain.GetData_DT(Qry);
            GrdPromo.DataSource = DTPro;
            GrdPromo.DataBind();
        }
        #endregion

        #region LoadPromoListByActiveValue
        /// <summary>
        /// Works like LoadPromoList but filters by the txtInputPromotion substring, bound as a
        /// parameter, and by active_Status, which is concatenated into the text. The only caller
        /// passes -1 or 0, and an empty box matches every name.
        /// </summary>
        public void LoadPromoListByActiveValue(string Dbname, string active_Status)
        {
            string SQLQueryCur = "SELECT * FROM {0}.inventorypromix   where  Name like CONCAT('%', @SearchVal, '%') and    Active=" + active_Status + " ; ";
            MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
            ProjParamsSearch[0] = new MySqlParameter("@SearchVal", txtInputPromotion.Text.ToString().Trim());
            string Qry = string.Format(SQLQueryCur, Dbname);
            DTPro = ObjMain.NewGetData_DT(Qry, ProjParamsSearch);
            GrdPromo.DataSource = DTPro;
            GrdPromo.DataBind();
        }
        #endregion

        public void btnSave_Click(object sender, EventArgs e)
        {
            SavePromo();
        }

        /// <summary>
        /// Reads the whole form into ObjPL and inserts one inventorypromix row into the current
        /// branch schema. The time mode sets FromTime and ToTime, the price and flag boxes become
        /// codes, and empty tiers become 0. On success the browser reloads a fresh page. Barcodes
        /// are linked afterwards by btnLink_Click once the promotion is selected.
        /// </summary>
        public void SavePromo()
        {
            if (cmbBranches.Visible)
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

            // If none of the three time boxes is checked, ObjPL's time fields are not assigned
            // here, and the insert binds whatever ObjPL holds.
            if (chkEver.Checked == true)
            {
                ObjPL.TimeType = "1";
                ObjPL.StrFromDt = Curr_Date;
                ObjPL.strToDt = Curr_Date;
            }
            else if (chkdatetime.Checked == true)
            {
                // Each end is the date box text, then the chosen hour and minute, then the current
                // second without padding. For hour 09, minute 30 and second 7, the start is the
                // start box text followed by 09:30:7.
                ObjPL.TimeType = "2";

                string hrsplus1 = Encoder.HtmlEncode(cmbHours.SelectedItem.Text);
                string minsplus1 = Encoder.HtmlEncode(cmbMinutes.SelectedItem.Text);
                int seconds = System.DateTime.Now.Second;
                string timenow1 = hrsplus1 + ":" + minsplus1 + ":" + Convert.ToString(seconds);
                string FromDt = txtStartDt.Text + " " + timenow1;
                ObjPL.StrFromDt = FromDt;

                string hr = Encoder.HtmlEncode(cmbHours1.SelectedItem.Text);
                string min = Encoder.HtmlEncode(CmbMinutes1.SelectedItem.Text);
                int seconds1 = System.DateTime.Now.Second;
                string timenow = hr + ":" + min + ":" + Convert.ToString(seconds1);
                string ToDt = txtEndDt.Text + " " + timenow;
                ObjPL.strToDt = ToDt;
            }

            else if (chkTime.Checked == true)
            {
                ObjPL.TimeType = "3";

                string hrsplus1 = Encoder.HtmlEncode(cmbHours.SelectedItem.Text);
                string minsplus1 = Encoder.HtmlEncode(cmbMinutes.SelectedItem.Text);
                int seconds = System.DateTime.Now.Second;
                string timenow1 = hrsplus1 + ":" + minsplus1 + ":" + Convert.ToString(seconds);
                // Time-only mode uses today's date, Curr_DateOnly, for both ends, so only the hour
                // and minute of each end come from the form.
                string FromDt = Encoder.HtmlEncode(Curr_DateOnly) + " " + timenow1;
                ObjPL.StrFromDt = FromDt;


                string hr = Encoder.HtmlEncode(cmbHours1.SelectedItem.Text);
                string min = Encoder.HtmlEncode(CmbMinutes1.SelectedItem.Text);
                int seconds1 = System.DateTime.Now.Second;
                string timenow = hr + ":" + min + ":" + Convert.ToString(seconds1);
                string ToDt = Encoder.HtmlEncode(Curr_DateOnly) + " " + timenow;
                ObjPL.strToDt = ToDt;
            }

            // Uses the same first-match order as the time boxes. With no price box checked,
            // PriceType is left as ObjPL holds it.
            if (chkPercentage.Checked == true)
            {
                ObjPL.PriceType = "1";
            }
            else if (chkPackageAmount.Checked == true)
            {
                ObjPL.PriceType = "2";
            }
            else if (chkSellingPrice.Checked == true)
            {
                ObjPL.PriceType = "3";
            }

            // Flags are stored as -1 for checked and 0 for unchecked, the same codes
            // GrdPromo_SelectedIndexChanged tests when reloading the row.
            if (chkMix.Checked == true)
            {
                ObjPL.IsMixed = "-1";
            }
            else
            {
                ObjPL.IsMixed = "0";
            }

            if (chkActive.Checked == true)
            {
                ObjPL.IsActive = "-1";
            }
            else
            {
                ObjPL.IsActive = "0";
            }

            if (chkNodiscQty.Checked == true)
            {
                ObjPL.IsNoQty = "-1";
            }
            else
            {
                ObjPL.IsNoQty = "0";
            }

            // QuantityShiftType is always written as 1 on insert, and the update statement does
            // not touch it.
            ObjPL.QtyShiftType = "1";
            ObjPL.PromoName = Encoder.HtmlEncode(txtProName.Text);

            if (txtQty1.Text != "")
            {
                ObjPL.QTY1 = Convert.ToDouble(Encoder.HtmlEncode(txtQty1.Text));
            }
            else
            {
                ObjPL.QTY1 = Convert.ToDouble("0");
            }

            if (txtAmtorPercentage1.Text != "")
            {
                ObjPL.DiscValue1 = Convert.ToDouble(Encoder.HtmlEncode(txtAmtorPercentage1.Text));
            }
            else
            {
                ObjPL.DiscValue1 = Convert.ToDouble("0");
            }

            if (txtQty2.Text != "")
            {
                ObjPL.QTY2 = Convert.ToDouble(Encoder.HtmlEncode(txtQty2.Text));
            }
            else
            {
                ObjPL.QTY2 = Convert.ToDouble("0");
            }

            if (txtAmtorPercentage2.Text != "")
            {
                ObjPL.DiscValue2 = Convert.ToDouble(Encoder.HtmlEncode(txtAmtorPercentage2.Text));
            }
            else
            {
                ObjPL.DiscValue2 = Convert.ToDouble("0");
            }

            if (txtQty3.Text != "")
            {
                ObjPL.QTY3 = Convert.ToDouble(txtQty3.Text);
            }
            else
            {
                ObjPL.QTY3 = Convert.ToDouble("0");
            }

            if (txtAmtorPercentage3.Text != "")
            {
                ObjPL.DiscValue3 = Convert.ToDouble(Encoder.HtmlEncode(txtAmtorPercentage3.Text));
            }
            else
            {
                ObjPL.DiscValue3 = Convert.ToDouble("0");
            }

            if (txtQty4.Text != "")
            {
                ObjPL.QTY4 = Convert.ToDouble(txtQty4.Text);
            }
            else
            {
                ObjPL.QTY4 = Convert.ToDouble("0");
            }

            if (txtAmtorPercentage4.Text != "")
            {
                ObjPL.DiscValue4 = Convert.ToDouble(Encoder.HtmlEncode(txtAmtorPercentage4.Text));
            }
            else
            {
                ObjPL.DiscValue4 = Convert.ToDouble("0");
            }

            if (txtQty5.Text != "")
            {
                ObjPL.QTY5 = Convert.ToDouble(Encoder.HtmlEncode(txtQty5.Text));
            }
            else
            {
                ObjPL.QTY5 = Convert.ToDouble("0");
            }

            if (txtAmtorPercentage5.Text != "")
            {
                ObjPL.DiscValue5 = Convert.ToDouble(Encoder.HtmlEncode(txtAmtorPercentage5.Text));
            }
            else
            {
                ObjPL.DiscValue5 = Convert.ToDouble("0");
            }

            // The description is stored as typed here, while UpdatePromo HTML-encodes it; the edit
            // form HTML-decodes whatever is stored.
            ObjPL.PromoNameDesc = txtProDescription.Text;



            // Insert New PromoTion

            string Query0;
            // The column list has 21 entries, matched one to one by the parameters below;
            // MixMatchID is not in the list.
            Query0 = "Insert into  {0}.inventorypromix(Name ,TimeType, FromTime ,ToTime, PriceType , Mixed ,OddDisc ,QuantityShiftType, Quantity1, DiscValue1, "
                + " Quantity2, DiscValue2, Quantity3, DiscValue3 ,Quantity4 ,DiscValue4 ,Quantity5 ,DiscValue5 ,Description ,Active ,NoDiscQty)"
                + " Values(@Name,@TimeType,@FromTime,@ToTime,@PriceType,@Mixed,@OddDisc,@QuantityShiftType, "
                + "  @Quantity1,@DiscValue1,@Quantity2,@DiscValue2,@Quantity3,@DiscValue3,@Quantity4,@DiscValue4, "

                + "  @Quantity5, @DiscValue5,@Description,@Active,@NoDiscQty ) ";

            string Qry = string.Format(Query0, BranchAlias);
            // Parameters follow the column order. @OddDisc is built with only a type,
            // MySqlDbType.Decimal, and no value.
            MySqlParameter[] Pvalue = new MySqlParameter[21] {
                       new MySqlParameter("@Name",ObjPL.PromoName),
                       new MySqlParameter("@TimeType",ObjPL.TimeType),
                       new MySqlParameter("@FromTime",ObjPL.StrFromDt),
         new MySqlParameter("@ToTime",ObjPL.strToDt),
         new MySqlParameter("@PriceType",ObjPL.PriceType),
         new MySqlParameter("@Mixed",ObjPL.IsMixed),
                   new MySqlParameter("@OddDisc",MySqlDbType.Decimal),
                   new MySqlParameter("@QuantityShiftType",ObjPL.QtyShiftType),
                   new MySqlParameter("@Quantity1",ObjPL.QTY1),
                    new MySqlParameter("@DiscValue1",ObjPL.DiscValue1),
                     new MySqlParameter("@Quantity2",ObjPL.QTY2),
         new MySqlParameter("@DiscValue2",ObjPL.DiscValue2),
                     new MySqlParameter("@Quantity3",ObjPL.QTY3),
                    new MySqlParameter("@DiscValue3",ObjPL.DiscValue3),
                   new MySqlParameter("@Quantity4",ObjPL.QTY4),
                     new MySqlParameter("@DiscValue4",ObjPL.DiscValue4),
                   new MySqlParameter("@Quantity5",ObjPL.QTY5),
                    new MySqlParameter("@DiscValue5",ObjPL.DiscValue5),
                     new MySqlParameter("@Description",ObjPL.PromoNameDesc),
                      new MySqlParameter("@Active",ObjPL.IsActive),
                     new MySqlParameter("@NoDiscQty",ObjPL.IsNoQty)};
            // The success alert appears only when ExecuteQuery returns a positive count; otherwise
            // the page shows nothing.
            K = ObjMain.ExecuteQuery(Qry, Pvalue);
            if (K > 0)
            {
                // After the alert the script navigates to InventoryPromotions.aspx, a fresh GET
                // that resets the form to new-promotion mode.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Inventory Promotion Added Successfully.');" + "location.href='InventoryPromotions.aspx' ", true);
            }
        }
        #region DetailPromotio

        /// <summary>
        /// Loads the promotion picked in GrdPromo into the form for editing. It switches the
        /// buttons to update mode, stores the MixMatchID in HidMixmatchid, and fills every field
        /// from the row ReadPromoByID returns. It then binds GrdDblinked to the linked barcodes.
        /// </summary>
        protected void GrdPromo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!cmbBranches.Visible)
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
            // With Save hidden and Update shown, the next button press goes to UpdatePromo, which
            // changes the row whose id is now in HidMixmatchid.
            btnSave.Visible = false;
            btnSave.CssClass = "btn btn-primary";

            btnUpdate1.Visible = true;
            btnUpdate1.Enabled = true;
            btnUpdate1.CssClass = "btn btn-primary";

            // The selected row must contain a Label with ID lblMixMatchID; otherwise FindControl
            // returns null and reading Text throws.
            MatchFixid = ((Label)GrdPromo.SelectedRow.FindControl("lblMixMatchID")).Text;

            HidMixmatchid.Value = MatchFixid;

            // Rows[0] is read without a count check, so if ReadPromoByID returns no row, the next
            // statement throws IndexOutOfRangeException.
            DTProA = ObjSel.ReadPromoByID(BranchAlias, MatchFixid);


            RName = DTProA.Rows[0]["Name"].ToString();
            // SavePromo and UpdatePromo store the name HTML-encoded, so it is decoded for the text
            // box; A&amp;B shows as A&B.
            txtProName.Text = HttpUtility.HtmlDecode(RName);

            RTimeType = DTProA.Rows[0]["TimeType"].ToString();

            RFromTime = DTProA.Rows[0]["FromTime"].ToString();
            // FromTime and ToTime are parsed with the current culture. The date part goes to the
            // date boxes as yyyy-MM-dd, and hour and minute are taken as integers, so 09:05 yields
            // 9 and 5.
            string FromDts = Convert.ToString(System.Convert.ToDateTime(RFromTime).Date.ToString("yyyy-MM-dd"));
            DateTime dtStartTime = Convert.ToDateTime(RFromTime);
            string Hour = Convert.ToString(dtStartTime.Hour);
            string Mintes = Convert.ToString(dtStartTime.Minute);

            RToTime = DTProA.Rows[0]["ToTime"].ToString();
            DateTime dtEndTime = Convert.ToDateTime(RToTime);
            string ToDt = Convert.ToString(dtEndTime.Date.ToString("yyyy-MM-dd"));
            DateTime dtEndnextTime = Convert.ToDateTime(RToTime);
            string Hourst = Convert.ToString(dtEndnextTime.Hour);
            string Mintest = Convert.ToString(dtEndnextTime.Minute);


            // TimeType 1 (Ever) reproduces chkEver_CheckedChanged and leaves the date and time
            // controls holding their previous values.
            if (RTimeType.Equals("1"))
            {
                chkEver.Checked = true;
                chkdatetime.Checked = false;
                chkTime.Checked = false;
                chkdatetime.Checked = false;
                chkTime.Checked = false;
                txtStartDt.Enabled = false;
                txtEndDt.Enabled = false;
                cmbHours.Enabled = false;
                cmbHours1.Enabled = false;
                cmbMinutes.Enabled = false;
                CmbMinutes1.Enabled = false;

                Ds1.Visible = false;
                ds2.Visible = false;
            }
            else if (RTimeType.Equals("2"))
            {
                chkdatetime.Checked = true;
                chkEver.Checked = false;
                chkTime.Checked = false;
                chkEver.Checked = false;
                chkTime.Checked = false;
                txtStartDt.Enabled = true;
                txtEndDt.Enabled = true;
                cmbHours.Enabled = true;
                cmbHours1.Enabled = true;
                cmbMinutes.Enabled = true;
                CmbMinutes1.Enabled = true;

                Ds1.Visible = true;
                ds2.Visible = true;

                txtStartDt.Text = FromDts;
                txtEndDt.Text = ToDt;
                // PadLeft turns 9 into 09 to match LoadTime's items. Setting SelectedValue to a
                // value that is not in the list throws ArgumentOutOfRangeException.
                cmbHours.SelectedValue = Hour.PadLeft(2, '0');
                cmbMinutes.SelectedValue = Mintes.PadLeft(2, '0');
                cmbHours1.SelectedValue = Hourst.PadLeft(2, '0');
                CmbMinutes1.SelectedValue = Mintest.PadLeft(2, '0');
            }
            else if (RTimeType.Equals("3"))
            {

                // TimeType 3 restores only the times, since time-only mode takes today's date when
                // saved.
                chkTime.Checked = true;
                chkdatetime.Checked = false;
                chkEver.Checked = false;
                chkdatetime.Checked = false;
                chkEver.Checked = false;
                txtStartDt.Enabled = false;
                txtEndDt.Enabled = false;
                cmbHours.Enabled = true;
                cmbHours1.Enabled = true;
                cmbMinutes.Enabled = true;
                CmbMinutes1.Enabled = true;

                Ds1.Visible = false;
                ds2.Visible = true;
                cmbHours.SelectedValue = Hour.PadLeft(2, '0');
                cmbMinutes.SelectedValue = Mintes.PadLeft(2, '0');
                cmbHours1.SelectedValue = Hourst.PadLeft(2, '0');
                CmbMinutes1.SelectedValue = Mintest.PadLeft(2, '0');
            }

            // PriceType 1, 2 and 3 restore the same check and visibility states that the three
            // price handlers set.
            RPriceType = DTProA.Rows[0]["PriceType"].ToString();

            if (RPriceType.Equals("1"))
            {
                chkPercentage.Checked = true;
                chkPackageAmount.Checked = false;
                chkSellingPrice.Checked = false;
                chkNodiscQty.Visible = false;
                lblNoDiscountLable.Visible = false;
            }
            else if (RPriceType.Equals("2"))
            {
                chkPercentage.Checked = false;
                chkPackageAmount.Checked = true;
                chkSellingPrice.Checked = false;
                chkNodiscQty.Visible = false;
                lblNoDiscountLable.Visible = false;
            }
            else if (RPriceType.Equals("3"))
            {
                chkNodiscQty.Visible = true;
                chkPercentage.Checked = false;
                chkPackageAmount.Checked = false;
                chkSellingPrice.Checked = true;
                lblNoDiscountLable.Visible = true;
                lblNoDiscountLable.Text = " No Disc Qty ";
            }

            // For Mixed, Active and NoDiscQty, a stored value other than -1 or 0 leaves the
            // checkbox in its previous state.
            RMixed = DTProA.Rows[0]["Mixed"].ToString();

            if (RMixed.Equals("-1"))
            {
                chkMix.Checked = true;
            }
            else if (RMixed.Equals("0"))
            {
                chkMix.Checked = false;
            }

            ROddDisc = DTProA.Rows[0]["OddDisc"].ToString();
            RQuantityShiftType = DTProA.Rows[0]["QuantityShiftType"].ToString();

            RQuantity1 = DTProA.Rows[0]["Quantity1"].ToString();
            // Only the exact text 0 becomes an empty box, mirroring SavePromo's rule that empty
            // means 0; any other text, such as 0.00, is shown as it is.
            if (RQuantity1.Equals("0"))
            {
                txtQty1.Text = "";
            }
            else
            {
                txtQty1.Text = RQuantity1;
            }

            RDiscValue1 = DTProA.Rows[0]["DiscValue1"].ToString();
            if (RDiscValue1.Equals("0"))
            {
                txtAmtorPercentage1.Text = "";
            }
            else
            {
                txtAmtorPercentage1.Text = RDiscValue1;
            }

            RQuantity2 = DTProA.Rows[0]["Quantity2"].ToString();
            if (RQuantity2.Equals("0"))
            {
                txtQty2.Text = "";
            }
            else
            {
                txtQty2.Text = RQuantity2;
            }
            RDiscValue2 = DTProA.Rows[0]["DiscValue2"].ToString();
            if (RDiscValue2.Equals("0"))
            {
                txtAmtorPercentage2.Text = "";
            }
            else
            {
                txtAmtorPercentage2.Text = RDiscValue2;
            }

            RQuantity3 = DTProA.Rows[0]["Quantity3"].ToString();
            if (RQuantity3.Equals("0"))
            {
                txtQty3.Text = "";
            }
            else
            {
                txtQty3.Text = RQuantity3;
            }
            RDiscValue3 = DTProA.Rows[0]["DiscValue3"].ToString();
            if (RDiscValue3.Equals("0"))
            {
                txtAmtorPercentage3.Text = "";
            }
            else
            {
                txtAmtorPercentage3.Text = RDiscValue3;
            }


            RQuantity4 = DTProA.Rows[0]["Quantity4"].ToString();
            if (RQuantity4.Equals("0"))
            {
                txtQty4.Text = "";
            }
            else
            {
                txtQty4.Text = RQuantity4;
            }
            RDiscValue4 = DTProA.Rows[0]["DiscValue4"].ToString();
            if (RDiscValue4.Equals("0"))
            {
                txtAmtorPercentage4.Text = "";
            }
            else
            {
                txtAmtorPercentage4.Text = RDiscValue4;
            }

            RQuantity5 = DTProA.Rows[0]["Quantity5"].ToString();
            if (RQuantity5.Equals("0"))
            {
                txtQty5.Text = "";
            }
            else
            {
                txtQty5.Text = RQuantity5;
            }

            RDiscValue5 = DTProA.Rows[0]["DiscValue5"].ToString();
            if (RDiscValue5.Equals("0"))
            {
                txtAmtorPercentage5.Text = "";
            }
            else
            {
                txtAmtorPercentage5.Text = RDiscValue5;
            }


            RDescription = DTProA.Rows[0]["Description"].ToString();
            // An empty stored description leaves txtProDescription with its previous text instead
            // of clearing it.
            if (RDescription != "")
            {
                txtProDescription.Text = HttpUtility.HtmlDecode(RDescription);
            }

            RActive = DTProA.Rows[0]["Active"].ToString();

            if (RActive.Equals("-1"))
            {
                chkActive.Checked = true;

            }
            else if (RActive.Equals("0"))
            {
                chkActive.Checked = false;
            }

            RNoDiscQty = DTProA.Rows[0]["NoDiscQty"].ToString();
            if (RNoDiscQty.Equals("-1"))
            {
                chkNodiscQty.Checked = true;
            }
            else if (RNoDiscQty.Equals("0"))
            {
                chkNodiscQty.Checked = false;
            }

            // The scalar query only tests whether any barcode is linked. The join query runs only
            // when one is; otherwise GrdDblinked is cleared.
            string Qry021 = "select Barcode from  {0}.inventorypromotiondetail  where MixMatchID=@MixMatchID ";
            string Qry221 = string.Format(Qry021, BranchAlias);

            MySqlParameter[] ProjParamsSearch21 = new MySqlParameter[1];
            ProjParamsSearch21[0] = new MySqlParameter("@MixMatchID", Encoder.HtmlEncode(HidMixmatchid.Value));
            string Kp = ObjMain.NewExecuteScalar(Qry221, ProjParamsSearch21);
            if (Kp != "")
            {
                // The inner join with Inventory lists only linked barcodes that still have an
                // inventory row, each with the item's description beside it.
                string SQLQueryNew = "select IP.Barcode,I.Description , IP.MixMatchID from {0}.inventorypromotiondetail as IP "
                           + " inner join {0}.Inventory as I ON I.Barcode=IP.Barcode   where IP.MixMatchID=@MixMatchID ";

                string PQry21 = string.Format(SQLQueryNew, BranchAlias);
                MySqlParameter[] ProjParamsSearch2 = new MySqlParameter[1];
                ProjParamsSearch2[0] = new MySqlParameter("@MixMatchID", Encoder.HtmlEncode(HidMixmatchid.Value));
                DTProB = ObjMain.NewGetData_DT(PQry21, ProjParamsSearch2);

                GrdDblinked.DataSource = DTProB;
                GrdDblinked.DataBind();
            }
            else
            {
                GrdDblinked.DataSource = null;
                GrdDblinked.DataBind();
            }
        }
        #endregion
        /// <summary>
        /// Rebinds GrdDblinked to the barcodes linked, in the current branch, to the promotion in
        /// HidMixmatchid. It is called after a link is removed and at the end of btnLink_Click.
        /// </summary>
        public void LoadLinkedBarcode()
        {
            if (!cmbBranches.Visible)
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
            // The grid is emptied and bound first, so it shows nothing if the query below throws.
            GrdDblinked.DataSource = null;
            GrdDblinked.DataBind();

            string SQLQueryNew = "select IP.Barcode,I.Description , IP.MixMatchID from {0}.inventorypromotiondetail as IP "
                           + " inner join {0}.Inventory as I ON I.Barcode=IP.Barcode   where IP.MixMatchID=@MixMatchID ";

            string Qry021 = string.Format(SQLQueryNew, BranchAlias);
            MySqlParameter[] ProjParamsSearch2 = new MySqlParameter[1];
            ProjParamsSearch2[0] = new MySqlParameter("@MixMatchID", Encoder.HtmlEncode(HidMixmatchid.Value));
            DTProC = ObjMain.NewGetData_DT(Qry021, ProjParamsSearch2);

            GrdDblinked.DataSource = DTProC;
            GrdDblinked.DataBind();
        }
        /// <summary>
        /// Handles the DeletePromo command of GrdDblinked, whose CommandArgument is the barcode. It
        /// removes that one link of the selected promotion and rebinds the linked list. On success
        /// it also refreshes the inventory list and reloads the page. The class settings at the end
        /// keep the linked-barcode tab active in the rendered page.
        /// </summary>
        protected void GrdDblinked_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (!cmbBranches.Visible)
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
            switch (e.CommandName)
            {
                case "DeletePromo":
                    string prmtname = Convert.ToString(e.CommandArgument);
                    // The delete needs both the barcode and the MixMatchID, so a link from the
                    // same barcode to another promotion is kept.
                    string SQLQueryDelete1 = "Delete from  {0}.inventorypromotiondetail  where  BarCode=@BarCode and MixMatchID=@MixMatchID  ";
                    string Qry = string.Format(SQLQueryDelete1, BranchAlias);

                    MySqlParameter[] pvalue = new MySqlParameter[2] {
                    new MySqlParameter("@BarCode",prmtname),
                    new MySqlParameter("@MixMatchID",Encoder.HtmlEncode(HidMixmatchid.Value))
                   };
                    K = ObjMain.ExecuteQuery(Qry, pvalue);
                    // The linked list is rebound before the result is checked, so it is current
                    // even when nothing was deleted.
                    LoadLinkedBarcode();

                    if (K > 0)
                    {
                        LoadInventoryview(BranchAlias);
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Barcode Removed from   Promotion ! ');"
                            + "location.href='InventoryPromotions.aspx'", true);
                    }
                    break;
                default:
                    break;
            }
            // These Bootstrap tab classes mark the linked-barcode link and its pane as the active
            // ones in the rendered page.
            sLinkedbarcode.Attributes.Add("class", "nav-link active border-left-0");
            Linkedbarcode.Attributes.Add("class", "tab-pane fade show active");
        }

        /// <summary>
        /// Handles the Delete command of GrdPromo, whose CommandArgument is the MixMatchID;
        /// Convert.ToInt32 throws FormatException if that text is not an integer. The promotion row
        /// is deleted first, then every barcode link with that id, and then the page is reloaded.
        /// </summary>
        protected void GrdPromo_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (!cmbBranches.Visible)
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
            switch (e.CommandName)
            {
                case "Delete":
                    int Mixmatchidid = Convert.ToInt32(e.CommandArgument);
                    string SQLQueryDelete = " delete from  {0}.inventorypromix  where  Mixmatchid=@MixMatchID;  ";

                    string Qry = string.Format(SQLQueryDelete, BranchAlias);
                    MySqlParameter[] ProjParamsDeletePayMode = new MySqlParameter[1];
                    ProjParamsDeletePayMode[0] = new MySqlParameter("@MixMatchID", Mixmatchidid);
                    K = ObjMain.ExecuteQuery(Qry, ProjParamsDeletePayMode);

                    // Deleting the detail rows unlinks the promotion's barcodes, so those items
                    // reappear in the inventory lists, which leave out any linked barcode.
                    string SQLQueryDelete1 = "Delete from {0}.inventorypromotiondetail where Mixmatchid=@MixMatchID; ";
                    string Qry1 = string.Format(SQLQueryDelete1, BranchAlias);
                    MySqlParameter[] pvalue = new MySqlParameter[1];
                    pvalue[0] = new MySqlParameter("@MixMatchID", Mixmatchidid);
                    S = ObjMain.ExecuteQuery(Qry1, pvalue);

                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Promotion  Name Deleted  ! ');" + "location.href='InventoryPromotions.aspx'", true);
                    // Response.Redirect ends the request here, so the browser loads the page
                    // afresh.
                    Response.Redirect("InventoryPromotions.aspx");
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Update can be reached only after GrdPromo_SelectedIndexChanged has shown btnUpdate1, so
        /// HidMixmatchid holds the promotion to change.
        /// </summary>
        protected void btnUpdate1_Click(object sender, EventArgs e)
        {
            UpdatePromo();
        }

        #region  GrdInventory_PageIndexChanging
        /// <summary>
        /// Sets the new page index and reruns the query for the current cmbSearch index. The
        /// GridView keeps no data between postbacks and must be bound again after PageIndex
        /// changes. The popup script keeps the item list open.
        /// </summary>
        protected void GrdInventory_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            if (!cmbBranches.Visible)
            {
                Cmb_BranchName = Session["Branch_HQ"].ToString();
                // Only the hidden-dropdown path HTML-encodes the alias; for a plain alphanumeric
                // alias this changes nothing.
                BranchAlias = Encoder.HtmlEncode(Cmb_BranchName);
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

            // Index 0 repeats the unfiltered query with OnHandICA that LoadInventoryview uses for
            // the initial list. Here the query is built by concatenation instead of string.Format.
            if (cmbSearch.SelectedIndex == 0)
            {
                GrdInventory.PageIndex = e.NewPageIndex;
                string dd = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from " + BranchAlias + ".inventory as I  join " + BranchAlias + ".inventorycategories  as c ON I.Categoryid=c.categoryid "
                            + " join " + BranchAlias + ".inventorycostaverage ic on ic.inventoryid=i.inventoryid  left   join  " + BranchAlias + ".inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL group by I.inventoryid ";

                DT = ObjMain.GetData_DT(dd);

                GrdInventory.DataSource = DT;
                GrdInventory.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 1)
            {
                GrdInventory.PageIndex = e.NewPageIndex;
                string SQLQueryCur = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic "
                                    + "on ic.inventoryid=i.inventoryid left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL  group by I.inventoryid ";

                string Qry1 = string.Format(SQLQueryCur, BranchAlias);

                DT = ObjMain.GetData_DT(Qry1);

                GrdInventory.DataSource = DT;
                GrdInventory.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                GrdInventory.PageIndex = e.NewPageIndex;
                string SQLQueryCur = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where I.Inventoryid=@Inventoryid ";

                string Qry = string.Format(SQLQueryCur, BranchAlias);
                MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
                ProjParamsSearch[0] = new MySqlParameter("@Inventoryid", Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));
                DT = ObjMain.NewGetData_DT(Qry, ProjParamsSearch);

                GrdInventory.DataSource = DT;
                GrdInventory.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 3)
            {
                GrdInventory.PageIndex = e.NewPageIndex;
                string PQry = "Select *  from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid"
                                     + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL AND  I.barcode like CONCAT('%',@SearchVal, '%')  ";

                string Qry = string.Format(PQry, BranchAlias);
                MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
                ProjParamsSearch[0] = new MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));
                DT = ObjMain.NewGetData_DT(Qry, ProjParamsSearch);

                GrdInventory.DataSource = DT;
                GrdInventory.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 4)
            {
                GrdInventory.PageIndex = e.NewPageIndex;
                string PQry = "Select * from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid"
                                     + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL AND  I.InventoryName like CONCAT('%',@SearchVal, '%') ";

                string Qry = string.Format(PQry, BranchAlias);
                MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
                ProjParamsSearch[0] = new MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));
                DT = ObjMain.NewGetData_DT(Qry, ProjParamsSearch);

                GrdInventory.DataSource = DT;
                GrdInventory.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 5)
            {
                GrdInventory.PageIndex = e.NewPageIndex;
                string PQry = "Select * from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid"
                                     + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL AND  I.Description like CONCAT('%',@SearchVal, '%') ";

                string Qry = string.Format(PQry, BranchAlias);
                MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
                ProjParamsSearch[0] = new MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));
                DT = ObjMain.NewGetData_DT(Qry, ProjParamsSearch);

                GrdInventory.DataSource = DT;
                GrdInventory.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 6)
            {
                GrdInventory.PageIndex = e.NewPageIndex;
                string PQry = " Select * from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid"
                                     + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL AND  c.CategoryName like CONCAT('%',@SearchVal, '%')  ";

                string Qry = string.Format(PQry, BranchAlias);
                MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
                ProjParamsSearch[0] = new MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));
                DT = ObjMain.NewGetData_DT(Qry, ProjParamsSearch);

                GrdInventory.DataSource = DT;
                GrdInventory.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 7)
            {
                GrdInventory.PageIndex = e.NewPageIndex;
                string PQry = " Select * from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid"
                                     + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL AND  I.Stockcode like CONCAT('%',@SearchVal, '%')  ";

                string Qry = string.Format(PQry, BranchAlias);
                MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
                ProjParamsSearch[0] = new MySqlParameter("@SearchVal", Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim()));
                DT = ObjMain.NewGetData_DT(Qry, ProjParamsSearch);
                GrdInventory.DataSource = DT;
                GrdInventory.DataBind();
            }
            // This reopens the item-list popup after the new page is bound.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalItemList();", true);
        }
        #endregion

        #region LinKbarCodeClick
        /// <summary>
        /// Links every checked item on the visible page of GrdInventory to the promotion in
        /// HidMixmatchid by inserting inventorypromotiondetail rows. GridView.Rows holds only the
        /// current page, so items checked on other pages are not seen. For a mixed promotion that
        /// already has links, an item is linked only if its price text matches a linked barcode's.
        /// GrdDblinked is rebound at the end.
        /// </summary>
        protected void btnLink_Click(object sender, EventArgs e)
        {
            if (!cmbBranches.Visible)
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
            if (GrdInventory.Rows.Count > 0)
            {
                foreach (GridViewRow gr in GrdInventory.Rows)
                {
                    Label lblIdval = (Label)gr.FindControl("lblInventoryID");
                    Label lblbarcode = (Label)gr.FindControl("lblBarCode");
                    Label lblPrice = (Label)gr.FindControl("lblPrice");

                    CheckBox ChkBoxItems = (CheckBox)gr.FindControl("chkSelect");

                    // Unchecked rows are skipped. With no promotion selected, each checked row
                    // registers the Select Promotion alert instead of inserting.
                    if (ChkBoxItems.Checked)
                    {
                        if (HidMixmatchid.Value != "")
                        {
                            string Qry01 = "Select  Barcode from  {0}.inventorypromotiondetail  where  MixMatchID=@MixMatchID ";
                            string Qry21 = string.Format(Qry01, BranchAlias);

                            MySqlParameter[] ProjParamsSearch1 = new MySqlParameter[1];
                            ProjParamsSearch1[0] = new MySqlParameter("@MixMatchID", Encoder.HtmlEncode(HidMixmatchid.Value));
                            // The scalar returns one barcode already linked, or empty when the
                            // promotion has none. The first link of a promotion is therefore
                            // inserted without any price check.
                            Chk_K = ObjMain.NewExecuteScalar(Qry21, ProjParamsSearch1);

                            if (Chk_K != "")
                            {

                                if (chkMix.Checked == true)
                                {

                                    // Round(Price,2) of that linked barcode is compared as text
                                    // with the row's lblPrice label, so both must be formatted
                                    // alike; 12.50 and 12.5 count as different.
                                    string sqlFormattedDate = "select Round(Price,2) from  {0}.inventory where Barcode=@Barcode ";
                                    string sql = string.Format(sqlFormattedDate, BranchAlias);
                                    MySqlParameter[] ProjParamsPrice = new MySqlParameter[1];
                                    ProjParamsPrice[0] = new MySqlParameter("@Barcode", Chk_K);
                                    I_PriceValue = ObjMain.NewExecuteScalar(sql, ProjParamsPrice);
                                    if (I_PriceValue == lblPrice.Text)
                                    {
                                        string SQLQuery = "Insert into  {0}.inventorypromotiondetail(MixMatchID,BarCode)values(@MixMatchID,@BarCode)";

                                        string Qry = string.Format(SQLQuery, BranchAlias);

                                        MySqlParameter[] ProjParamsInSertStagging = new MySqlParameter[2];
                                        ProjParamsInSertStagging[0] = new MySqlParameter("@MixMatchID", Encoder.HtmlEncode(HidMixmatchid.Value));
                                        ProjParamsInSertStagging[1] = new MySqlParameter("@BarCode", Encoder.HtmlEncode(lblbarcode.Text));

                                        L = ObjMain.ExecuteQuery(Qry, ProjParamsInSertStagging);
                                        // Every alert in this loop uses the key err_msg.
                                        // ScriptManager emits only the first script registered
                                        // under a given type and key in a request, so with several
                                        // checked rows only the first message appears.
                                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Barcode Linked to Promotion !');"
                                            + "location.href='InventoryPromotions.aspx'", true);
                                        // The linked list is rebound after each insert, and
                                        // LoadLinkedBarcode binds it once more after the loop.
                                        GrdDblinked.DataSource = null;
                                        GrdDblinked.DataBind();

                                        string SQLQueryNew = "select IP.Barcode,I.Description  , IP.MixMatchID from {0}.inventorypromotiondetail as IP "
                                           + " inner join {0}.Inventory as I ON I.Barcode=IP.Barcode   where IP.MixMatchID=@MixMatchID ";

                                        string PQry21 = string.Format(SQLQueryNew, BranchAlias);
                                        MySqlParameter[] ProjParamsSearch21 = new MySqlParameter[1];
                                        ProjParamsSearch21[0] = new MySqlParameter("@MixMatchID", Encoder.HtmlEncode(HidMixmatchid.Value));
                                        DTProB = ObjMain.NewGetData_DT(PQry21, ProjParamsSearch21);

                                        GrdDblinked.DataSource = DTProB;
                                        GrdDblinked.DataBind();

                                    }
                                    else
                                    {

                                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Promotion Price Should be Same in Mixed Promotion ! ')", true);
                                    }
                                }
                                else
                                {
                                    string SQLQuery = "Insert into  {0}.inventorypromotiondetail(MixMatchID,BarCode)values(@MixMatchID,@BarCode)";
                                    string Qry = string.Format(SQLQuery, BranchAlias);

                                    MySqlParameter[] ProjParamsInSertStagging = new MySqlParameter[2];
                                    ProjParamsInSertStagging[0] = new MySqlParameter("@MixMatchID", Encoder.HtmlEncode(HidMixmatchid.Value));
                                    ProjParamsInSertStagging[1] = new MySqlParameter("@BarCode", Encoder.HtmlEncode(lblbarcode.Text));

                                    L = ObjMain.ExecuteQuery(Qry, ProjParamsInSertStagging);
                                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Barcode Linked to Promotion !');"
                                        + "location.reload();", true);
                                    GrdDblinked.DataSource = null;
                                    GrdDblinked.DataBind();

                                    string SQLQueryNew = "select IP.Barcode,I.Description  , IP.MixMatchID from {0}.inventorypromotiondetail as IP "
                                           + " inner join {0}.Inventory as I ON I.Barcode=IP.Barcode   where IP.MixMatchID=@MixMatchID ";

                                    string PQry21 = string.Format(SQLQueryNew, BranchAlias);
                                    MySqlParameter[] ProjParamsSearch21 = new MySqlParameter[1];
                                    ProjParamsSearch21[0] = new MySqlParameter("@MixMatchID", Encoder.HtmlEncode(HidMixmatchid.Value));
                                    DTProB = ObjMain.NewGetData_DT(PQry21, ProjParamsSearch21);

                                    GrdDblinked.DataSource = DTProB;
                                    GrdDblinked.DataBind();

                                }
                            }
                            else
                            {
                                string SQLQuery = "Insert into  {0}.inventorypromotiondetail(MixMatchID,BarCode)values(@MixMatchID,@BarCode);";

                                string Qry = string.Format(SQLQuery, BranchAlias);

                                MySqlParameter[] ProjParamsInSertStagging = new MySqlParameter[2];
                                ProjParamsInSertStagging[0] = new MySqlParameter("@MixMatchID", Encoder.HtmlEncode(HidMixmatchid.Value));
                                ProjParamsInSertStagging[1] = new MySqlParameter("@BarCode", Encoder.HtmlEncode(lblbarcode.Text));

                                L = ObjMain.ExecuteQuery(Qry, ProjParamsInSertStagging);
                                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Barcode Linked to Promotion !');"
                                    + "location.href='InventoryPromotions.aspx'", true);
                                GrdDblinked.DataSource = null;
                                GrdDblinked.DataBind();

                                //Load GridView;
                                string SQLQueryNew = "select IP.Barcode,I.Description  , IP.MixMatchID from {0}.inventorypromotiondetail as IP "
                                   + " inner join {0}.Inventory as I ON I.Barcode=IP.Barcode   where IP.MixMatchID=@MixMatchID; ";

                                string PQry21 = string.Format(SQLQueryNew, BranchAlias);
                                MySqlParameter[] ProjParamsSearch21 = new MySqlParameter[1];
                                ProjParamsSearch21[0] = new MySqlParameter("@MixMatchID", Encoder.HtmlEncode(HidMixmatchid.Value));
                                DTProB = ObjMain.NewGetData_DT(PQry21, ProjParamsSearch21);

                                GrdDblinked.DataSource = DTProB;
                                GrdDblinked.DataBind();
                            }
                        }
                        else
                        {
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Select Promotion In  PromtionList ! ')", true);
                        }
                    }
                }
                #endregion
            }
            Session.Remove("QtyTable");
            AdjDt.Clear();
            FAdjDt.Clear();
            LoadLinkedBarcode();
        }

        /// <summary>
        /// Reopens the item popup. Index 5 enables cmbCategory and loads that branch's categories
        /// into it; any other index disables it.
        /// </summary>
        protected void cmbSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalItemList();", true);
            if (cmbSearch.SelectedIndex == 5)
            {
                cmbCategory.Enabled = true;

                if (cmbBranches.Visible)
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

                // LoadCategoriesDataList reads the BranchAlias field, so the alias must be
                // assigned just before this call.
                LoadCategoriesDataList();
            }
            else
            {
                cmbCategory.Enabled = false;
            }
        }

        /// <summary>
        /// Binds cmbCategory to the categories of the schema in BranchAlias, with CategoryName as
        /// text and CategoryID as value, and puts Select at index 0.
        /// </summary>
        public void LoadCategoriesDataList()
        {
            DtCateoryList = ObjSel.GetCategoryList(BranchAlias);
            cmbCategory.DataSource = DtCateoryList;
            cmbCategory.DataTextField = "CategoryName";
            cmbCategory.DataValueField = "CategoryID";
            cmbCategory.DataBind();
            cmbCategory.Items.Insert(0, "Select");
        }

        /// <summary>
        /// Lists the unlinked items of the chosen category together with their OnHandICA. The
        /// Select placeholder at index 0 does nothing.
        /// </summary>
        protected void cmbCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.Visible)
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

            if (cmbCategory.SelectedIndex != 0)
            {
                string SQLQueryCur = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid"
                                   + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL AND  c.Categoryid=@Categoryid group by I.inventoryid";

                string Qry = string.Format(SQLQueryCur, BranchAlias);
                MySqlParameter[] ProjParamsSearch = new MySqlParameter[1];
                ProjParamsSearch[0] = new MySqlParameter("@Categoryid", cmbCategory.SelectedItem.Value);
                DT = ObjMain.NewGetData_DT(Qry, ProjParamsSearch);

                GrdInventory.DataSource = DT;
                GrdInventory.DataBind();
                // The search box is cleared once the category list is shown.
                txtSearchVal.Text = "";
            }
        }

        #region UpdatePromo
        /// <summary>
        /// Rebuilds ObjPL from the form as SavePromo does, then updates the inventorypromix row
        /// whose MixMatchID is in HidMixmatchid. OddDisc and QuantityShiftType are not in the SET
        /// list, so they keep their stored values. A positive result reloads the page in
        /// new-promotion mode.
        /// </summary>
        public void UpdatePromo()
        {

            if (cmbBranches.Visible)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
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
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            if (chkEver.Checked == true)
            {
                ObjPL.TimeType = "1";
                ObjPL.StrFromDt = Curr_Date;
                ObjPL.strToDt = Curr_Date;
            }

            else if (chkdatetime.Checked == true)
            {
                ObjPL.TimeType = "2";

                string hrsplus1 = Encoder.HtmlEncode(cmbHours.SelectedItem.Text);
                string minsplus1 = Encoder.HtmlEncode(cmbMinutes.SelectedItem.Text);
                int seconds = System.DateTime.Now.Second;
                string timenow1 = hrsplus1 + ":" + minsplus1 + ":" + Convert.ToString(seconds);
                string FromDt = Encoder.HtmlEncode(txtStartDt.Text) + " " + timenow1;
                ObjPL.StrFromDt = FromDt;

                // The end hour and minute are used as selected, without HtmlEncode; the dropdown
                // items are digits, so the result matches SavePromo's format.
                string hr = cmbHours1.SelectedItem.Text;
                string min = CmbMinutes1.SelectedItem.Text;
                int seconds1 = System.DateTime.Now.Second;
                string timenow = hr + ":" + min + ":" + Convert.ToString(seconds1);
                string ToDt = Encoder.HtmlEncode(txtEndDt.Text) + " " + timenow;
                ObjPL.strToDt = ToDt;
            }

            else if (chkTime.Checked == true)
            {
                ObjPL.TimeType = "3";

                string hrsplus1 = Encoder.HtmlEncode(cmbHours.SelectedItem.Text);
                string minsplus1 = Encoder.HtmlEncode(cmbMinutes.SelectedItem.Text);
                int seconds = System.DateTime.Now.Second;
                string timenow1 = hrsplus1 + ":" + minsplus1 + ":" + Convert.ToString(seconds);
                string FromDt = Encoder.HtmlEncode(Curr_DateOnly) + " " + timenow1;
                ObjPL.StrFromDt = FromDt;


                string hr = Encoder.HtmlEncode(cmbHours1.SelectedItem.Text);
                string min = Encoder.HtmlEncode(CmbMinutes1.SelectedItem.Text);
                int seconds1 = System.DateTime.Now.Second;
                string timenow = hr + ":" + min + ":" + Convert.ToString(seconds1);
                string ToDt = Encoder.HtmlEncode(Curr_DateOnly) + " " + timenow;
                ObjPL.strToDt = ToDt;
            }

            if (chkPercentage.Checked == true)
            {
                ObjPL.PriceType = "1";
            }
            else if (chkPackageAmount.Checked == true)
            {
                ObjPL.PriceType = "2";
            }
            else if (chkSellingPrice.Checked == true)
            {
                ObjPL.PriceType = "3";
            }

            if (chkMix.Checked == true)
            {
                ObjPL.IsMixed = "-1";
            }
            else
            {
                ObjPL.IsMixed = "0";
            }

            if (chkActive.Checked == true)
            {
                ObjPL.IsActive = "-1";
            }
            else
            {
                ObjPL.IsActive = "0";
            }

            if (chkNodiscQty.Checked == true)
            {
                ObjPL.IsNoQty = "-1";
            }
            else
            {
                ObjPL.IsNoQty = "0";
            }

            ObjPL.QtyShiftType = "1";
            ObjPL.PromoName = Encoder.HtmlEncode(txtProName.Text);

            if (txtQty1.Text != "")
            {
                ObjPL.QTY1 = Convert.ToDouble(Encoder.HtmlEncode(txtQty1.Text));
            }
            else
            {
                ObjPL.QTY1 = Convert.ToDouble("0");
            }

            if (txtAmtorPercentage1.Text != "")
            {
                ObjPL.DiscValue1 = Convert.ToDouble(Encoder.HtmlEncode(txtAmtorPercentage1.Text));
            }
            else
            {
                ObjPL.DiscValue1 = Convert.ToDouble("0");
            }

            if (txtQty2.Text != "")
            {
                ObjPL.QTY2 = Convert.ToDouble(Encoder.HtmlEncode(txtQty2.Text));
            }
            else
            {
                ObjPL.QTY2 = Convert.ToDouble("0");
            }

            if (txtAmtorPercentage2.Text != "")
            {
                ObjPL.DiscValue2 = Convert.ToDouble(Encoder.HtmlEncode(txtAmtorPercentage2.Text));
            }
            else
            {
                ObjPL.DiscValue2 = Convert.ToDouble("0");
            }

            if (txtQty3.Text != "")
            {
                ObjPL.QTY3 = Convert.ToDouble(Encoder.HtmlEncode(txtQty3.Text));
            }
            else
            {
                ObjPL.QTY3 = Convert.ToDouble("0");
            }

            if (txtAmtorPercentage3.Text != "")
            {
                ObjPL.DiscValue3 = Convert.ToDouble(Encoder.HtmlEncode(txtAmtorPercentage3.Text));
            }
            else
            {
                ObjPL.DiscValue3 = Convert.ToDouble("0");
            }

            if (txtQty4.Text != "")
            {
                ObjPL.QTY4 = Convert.ToDouble(Encoder.HtmlEncode(txtQty4.Text));
            }
            else
            {
                ObjPL.QTY4 = Convert.ToDouble("0");
            }

            if (txtAmtorPercentage4.Text != "")
            {
                ObjPL.DiscValue4 = Convert.ToDouble(Encoder.HtmlEncode(txtAmtorPercentage4.Text));
            }
            else
            {
                ObjPL.DiscValue4 = Convert.ToDouble("0");
            }

            if (txtQty5.Text != "")
            {
                ObjPL.QTY5 = Convert.ToDouble(Encoder.HtmlEncode(txtQty5.Text));
            }
            else
            {
                ObjPL.QTY5 = Convert.ToDouble("0");
            }

            if (txtAmtorPercentage5.Text != "")
            {
                ObjPL.DiscValue5 = Convert.ToDouble(Encoder.HtmlEncode(txtAmtorPercentage5.Text));
            }
            else
            {
                ObjPL.DiscValue5 = Convert.ToDouble("0");
            }

            // The description is HTML-encoded here, and GrdPromo_SelectedIndexChanged decodes it
            // for display.
            ObjPL.PromoNameDesc = Encoder.HtmlEncode(txtProDescription.Text);

            string Query0;
            Query0 = "Update  {0}.inventorypromix set Name=@Name ,TimeType=@TimeType,FromTime=@FromTime , "
                     + " ToTime=@ToTime,PriceType=@PriceType,Mixed=@Mixed,Quantity1=@Quantity1,DiscValue1=@DiscValue1 , "
                     + "  Quantity2=@Quantity2,DiscValue2=@DiscValue2,Quantity3=@Quantity3,DiscValue3=@DiscValue3,Quantity4=@Quantity4,DiscValue4=@DiscValue4, "
                     + " Quantity5=@Quantity5,DiscValue5=@DiscValue5,Description=@Description, "
                     + " Active=@Active,NoDiscQty=@NoDiscQty  where MixMatchID=@MixMatchID ";

            string Qry = string.Format(Query0, BranchAlias);
            // There are 20 parameters: the 19 SET values in order, then @MixMatchID for the WHERE
            // clause, taken straight from the hidden field.
            MySqlParameter[] Pvalue = new MySqlParameter[20] {
                       new MySqlParameter("@Name",Encoder.HtmlEncode(txtProName.Text)),
                       new MySqlParameter("@TimeType",ObjPL.TimeType),
                       new MySqlParameter("@FromTime",ObjPL.StrFromDt),
         new MySqlParameter("@ToTime",ObjPL.strToDt),
         new MySqlParameter("@PriceType",ObjPL.PriceType),
         new MySqlParameter("@Mixed",ObjPL.IsMixed),
                   new MySqlParameter("@Quantity1",ObjPL.QTY1),
                    new MySqlParameter("@DiscValue1",ObjPL.DiscValue1),
                     new MySqlParameter("@Quantity2",ObjPL.QTY2),
         new MySqlParameter("@DiscValue2",ObjPL.DiscValue2),
                     new MySqlParameter("@Quantity3",ObjPL.QTY3),
                    new MySqlParameter("@DiscValue3",ObjPL.DiscValue3),
                   new MySqlParameter("@Quantity4",ObjPL.QTY4),
                     new MySqlParameter("@DiscValue4",ObjPL.DiscValue4),
                   new MySqlParameter("@Quantity5",ObjPL.QTY5),
                    new MySqlParameter("@DiscValue5",ObjPL.DiscValue5),
                     new MySqlParameter("@Description",ObjPL.PromoNameDesc),
                      new MySqlParameter("@Active",ObjPL.IsActive),
                       new MySqlParameter("@NoDiscQty",ObjPL.IsNoQty),
                         new MySqlParameter("@MixMatchID",HidMixmatchid.Value)
            };
            // Only a positive count from ExecuteQuery triggers the alert and the reload. A count
            // of 0, for example when no row has that id, leaves the form as it is.
            L = ObjMain.ExecuteQuery(Qry, Pvalue);
            if (L > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Inventory Promotion Updated Successfully.');"
                    + "location.href='InventoryPromotions.aspx' ", true);
            }
        }
        #endregion

        /// <summary>
        /// Binds GrdInventory to every item of the given schema that is not linked to any
        /// promotion, one row per inventoryid in id order. It serves as the default list after a
        /// branch is chosen and after a barcode is unlinked.
        /// </summary>
        public void LoadInventoryview(string branch)
        {
            GrdInventory.DataSource = null;
            // OnHandICA sums pquantity - (CutQuantity + RetailQty) over an item's cost-average
            // rows; rows of 10/2/1 and 5/0/1 give 7 + 4 = 11. Selecting * with GROUP BY relies on
            // MySQL accepting columns that are neither grouped nor aggregated (ONLY_FULL_GROUP_BY
            // off).
            string SQLQueryCur = " select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid "
                                  + " left   join  {0}.inventorypromotiondetail as IP ON I.Barcode=IP.Barcode  where IP.Barcode IS NULL  group by i.inventoryid  order by i.inventoryid;";

            string Qry4 = string.Format(SQLQueryCur, branch);

            DT = ObjMain.GetData_DT(Qry4);
            GrdInventory.DataSource = DT;
            GrdInventory.DataBind();
        }
    }
}
