/*
 * Runs at the start of every request to the inventory master page. It sends anyone without a
 * logged-in session to the login page, then picks one of four paths from the session flags
 * IsSuperAdmin, IsMultiBranch and PortalTypeId. The multi-branch paths fill the branch list and
 * may call ActiveCall on first load. The super-admin single-branch path resolves a branch alias
 * from the selected branch on every request. The default path fixes the page to the login branch
 * and enforces page rights by redirect. On first load the branch alias then drives the group,
 * category, price-caption and tax-label setup, plus units and the inventory view on the default
 * path.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using System.Web.Services;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using AjaxControlToolkit;
using System.Web.UI.WebControls;

using CLS_BL;

using CLS_DL;

namespace MILALIX
{
    public partial class InventoryMaster : System.Web.UI.Page
    {
        /// <summary>
        /// Protected so the page's markup can read it, while only this class can set it.
        /// </summary>
        protected string ActiveTab { get; private set; }
        /// <summary>
        /// Integer flags that all start at 0; Web Forms builds a new page instance for each
        /// request, so these and the other plain fields below are reset on every postback.
        /// </summary>
        int InsertMultiBarcode = 0,
            InsertInventoryPackage = 0,
            DeleteExistingSlave = 0,
            DeleteExistingPackageItem = 0,
            DeletePackageItem = 0,
            DeleteSlave = 0,
            ImportMSBarcode = 0,
            DeleteMSBarcode = 0,
            iUpdatePriceCaption = 0,
            iInsertWebOrderPromo = 0,
            IDeleteWebOrderPromo = 0;
        string PSett;
        /// <summary>
        /// The category and group 1 to 5 selection values start as empty strings, so reading one
        /// before it is set yields "" rather than null.
        /// </summary>
        string CatValue = "", Grp1Value = "", Grp2Value = "", Grp3Value = "", Grp4Value = "", Grp5Value = "";
        /// <summary>
        /// The five group search texts start empty; CateVl and CateValue have no initialiser and
        /// start null instead.
        /// </summary>
        string SearchTxt_G1 = "", SearchTxt_G2 = "", SearchTxt_G3 = "", SearchTxt_G4 = "", SearchTxt_G5 = "", CateVl, CateValue;
        /// <summary>
        /// Service-charge tax slot: its name, rate, and the AddOn and TaxOn settings start empty or
        /// zero until something fills them.
        /// </summary>
        string ServiceC_TaxName = "";
        decimal Service_Taxval = 0;
        string Service_AddOn = "";
        string Service_TaxOn = "";

        /// <summary>
        /// Second tax slot with the same four parts as the service slot above; the Tax3 to Tax6
        /// groups below repeat the pattern, giving six slots in total.
        /// </summary>
        string Gst_TaxName = "";
        decimal Gst_TaxVal = 0;
        string Gst_AddOn = "";
        string Gst_TaxOn = "";

        string Tax3_TaxName = "";
        decimal Tax3_TaxVal = 0;
        string Tax3_AddOn = "";
        string Tax3_TaxOn = "";

        string Tax4_TaxName = "";
        decimal Tax4_TaxVal = 0;
        string Tax4_AddOn = "";
        string Tax4_TaxOn = "";

        string Tax5_TaxName = "";
        decimal Tax5_TaxVal = 0;
        string Tax5_AddOn = "";
        string Tax5_TaxOn = "";

        string Tax6_TaxName = "";
        decimal Tax6_TaxVal = 0;
        string Tax6_AddOn = "";
        string Tax6_TaxOn = "";

        /// <summary>
        /// Nineteen numbered sets each of RPrintno, Printno and PrinterName, matching the nineteen
        /// numbered printer controls below; all start as empty strings.
        /// </summary>
        string RPrintno1 = "", RPrintno2 = "", RPrintno3 = "", RPrintno4 = "", RPrintno5 = "", RPrintno6 = "",
                     RPrintno7 = "", RPrintno8 = "", RPrintno9 = "", RPrintno10 = "", RPrintno11 = "", RPrintno12 = "",
                     RPrintno13 = "", RPrintno14 = "", RPrintno15 = "", RPrintno16 = "", RPrintno17 = "", RPrintno18 = "",
                     RPrintno19 = "", Printno1 = "", Printno2 = "", Printno3 = "", Printno4 = "", Printno5 = "",
                     Printno6 = "", Printno7 = "", Printno8 = "", Printno9 = "", Printno10 = "", Printno11 = "", Printno12 = "",
                     Printno13 = "", Printno14 = "", Printno15 = "", Printno16 = "", Printno17 = "", Printno18 = "", Printno19 = "", PrinterName1 = "", PrinterName2 = "",
                     PrinterName3 = "", PrinterName4 = "", PrinterName5 = "", PrinterName6 = "", PrinterName7 = "", PrinterName8 = "", PrinterName9 = "",
                     PrinterName10 = "", PrinterName11 = "", PrinterName12 = "", PrinterName13 = "", PrinterName14 = "", PrinterName15 = "", PrinterName16 = "",
                     PrinterName17 = "", PrinterName18 = "", PrinterName19 = "";

        /// <summary>
        /// Control references bound by id to the page markup; ASP.NET assigns them while building
        /// the control tree, so they are usable by the time Page_Load runs.
        /// </summary>
        protected HiddenField HiddenField11;
        protected LinkButton lnkExcel;
        protected UpdatePanel UpdatePanel2;
        protected FileUpload FileUpload1;
        protected Button btnUpload;
        protected Button btnExportMSBarcode;
        protected FileUpload FileUploadMasterSlave;
        protected Button btnImportMSBarcode;
        protected UpdatePanel UpdatePanel1;
        protected HtmlGenericControl AlertA;
        protected Label lblimportError;
        protected Label lblSelectedBranchCaption1;
        protected Label lblBranchAliasName;
        protected DropDownList cmbBranches;
        protected HtmlGenericControl Basic;
        protected HtmlAnchor aBasic;
        protected HtmlGenericControl navMisc;
        protected HtmlAnchor aMisc;
        protected Panel home;
        protected Button btnAddNew;
        protected Button btnDelete;
        protected TextBox txtReadInventroyId;
        protected TextBox txtBarcode;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected RegularExpressionValidator Regex1;
        protected TextBox txtRStockCode;
        protected TextBox txtInventoryName;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox txtDescription;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox txtReorder;
        protected CheckBox chkActiveStatus;
        protected CheckBox ChkNotAvailable;
        protected CheckBox chkMainProductRelation;
        protected CheckBox chkNotIncludeProductRelation;
        protected FileUpload Fileploadid;
        protected Label lblImageError;
        protected Button btnShowPopup;
        protected Button btnRemove;
        protected DataList dtimg;
        protected Button btnSearchBarcode;
        /// <summary>
        /// Price slots 1 to 4 each have a caption element, a checkbox and a text box; Page_Load
        /// rewrites the caption text on first load.
        /// </summary>
        protected HtmlGenericControl lblPrice1;
        protected CheckBox chkPrice1;
        protected TextBox txtPrice1;
        protected HtmlGenericControl lblPrice2;
        protected CheckBox chkPrice2;
        protected TextBox txtPrice2;
        protected HtmlGenericControl lblPrice3;
        protected CheckBox chkPrice3;
        protected TextBox txtPrice3;
        protected HtmlGenericControl lblPrice4;
        protected CheckBox chkPrice4;
        protected TextBox txtPrice4;
        protected DropDownList cmbCategoryName;
        protected DropDownList cmbClass;
        protected DropDownList cmbUnits;
        protected DropDownList cmbPriceTypeCaption;
        protected TextBox txtNotes;
        protected RegularExpressionValidator ValidationNotes;
        protected DropDownList cmbGroup1;
        protected DropDownList cmbGroup2;
        protected DropDownList cmbGroup3;
        protected DropDownList cmbGroup4;
        protected DropDownList cmbGroup5;
        /// <summary>
        /// Tax checkboxes paired with labels for tax slots 1 to 6, next to the hidden field
        /// hidNewTax.
        /// </summary>
        protected CheckBox ChkKeyValueTax;
        protected CheckBox chkTaxRate6;
        protected Label lblATax6;
        protected CheckBox chkTaxRate5;
        protected Label lblATax5;
        protected CheckBox chkTax4;
        protected Label lblATax4;
        protected CheckBox chkTax3;
        protected Label lblATax3;
        protected CheckBox chkTax2;
        protected Label lblATax2;
        protected CheckBox chkTax1;
        protected Label lblATax1;
        protected HiddenField hidNewTax;
        protected CheckBox chkSpicy;
        protected CheckBox chkChef;
        protected CheckBox chkBeef;
        protected CheckBox chkChicken;
        protected CheckBox chkPork;
        /// <summary>
        /// Per-printer checkboxes and labels, numbered 19 down to 1, with a save button, hidden
        /// field and message label after them.
        /// </summary>
        protected CheckBox chk2Invoice2;
        protected CheckBox chk2RP19;
        protected Label lblLPrinter19;
        protected CheckBox chk2RP18;
        protected Label lblLPrinter18;
        protected CheckBox chk2RP17;
        protected Label lblLPrinter17;
        protected CheckBox chk2RP16;
        protected Label lblLPrinter16;
        protected CheckBox chk2RP15;
        protected Label lblLPrinter15;
        protected CheckBox chk2RP14;
        protected Label lblLPrinter14;
        protected CheckBox chk2RP13;
        protected Label lblLPrinter13;
        protected CheckBox chk2RP12;
        protected Label lblLPrinter12;
        protected CheckBox chk2RP11;
        protected Label lblLPrinter11;
        protected CheckBox chk2RP10;
        protected Label lblLPrinter10;
        protected CheckBox chk2RP9;
        protected Label lblLPrinter9;
        protected CheckBox chk2RP8;
        protected Label lblLPrinter8;
        protected CheckBox chk2RP7;
        protected Label lblLPrinter7;
        protected CheckBox chk2RP6;
        protected Label lblLPrinter6;
        protected CheckBox chk2RP5;
        protected Label lblLPrinter5;
        protected CheckBox chk2RP4;
        protected Label lblLPrinter4;
        protected CheckBox chk2RP3;
        protected Label lblLPrinter3;
        protected CheckBox chk2RP2;
        protected Label lblLPrinter2;
        protected CheckBox chk2RP1;
        protected Label lblLPrinter1;
        protected Button btnSavePrinterMain;
        protected HiddenField HideInvenPrinter;
        protected Label lblmsgPrinterMain;
        protected DropDownList cmbTakeAway;
        protected TextBox txtWebstockcount;
        protected CheckBox ChkShowItem;
        protected CheckBox chkTA;
        protected CheckBox chkPromo;
        protected CheckBox ChkNoDiscount;
        protected TextBox txtSafty;
        protected TextBox txtMaximum;
        protected TextBox txtStockCode;
        protected TextBox txtEffectiveDt;
        protected CalendarExtender calFirstDueDate;
        protected CheckBox chk2InventoryCate;
        protected CheckBox chk2Always;
        protected CheckBox chk2TaxRate6;
        protected CheckBox chk2TaxRate5;
        protected CheckBox chk2TaxRate4;
        protected CheckBox chk2TaxRate3;
        protected CheckBox chk2scvc;
        protected CheckBox chk2GST;
        protected Button btnSaveTaxMain;
        protected HiddenField hidenInventoryTax;
        protected Label lblmsgTaxMain;
        protected Panel Misc;
        /// <summary>
        /// Editable copies of the four price captions; Page_Load fills them with the same text it
        /// puts in the price labels.
        /// </summary>
        protected TextBox txtCaptionPrice1;
        protected TextBox txtCaptionPrice2;
        protected TextBox txtCaptionPrice3;
        protected TextBox txtCaptionPrice4;
        protected Button btnPriceCaption;
        protected TextBox TxtMBarcode;
        protected TextBox txtMName;
        protected TextBox txtMDesc;
        protected Label Label3;
        protected Panel Panel2;
        protected GridView GrdSlaveListUnderMaster;
        protected Label Label1;
        protected DropDownList cmbSSearch;
        protected TextBox txtSearch;
        protected Button btnSearchSlave;
        protected HiddenField TabName;
        protected Panel Panel9;
        protected GridView GrdMasterSlaveInventory;
        protected Button btnAddSlave;
        protected Button btnSubmit;
        protected Button btnUpdateInv;
        protected Label lblSelctedBranchCaption2;
        protected DropDownList cmbSearch;
        protected TextBox txtSearchVal;
        protected CheckBox chkActiveonly;
        protected Button btnSearch;
        protected Button btnSearchClear;
        protected Panel Panel8;
        protected GridView grdInventoryView;
        protected GridView GridView1;
        /// <summary>
        /// Nineteen printer rows, each with a checkbox, a hidden id, a printer number box and a
        /// printer name box.
        /// </summary>
        protected CheckBox chkVP19;
        protected HiddenField id19;
        protected TextBox txtPrinterNo19;
        protected TextBox txtPrinterName19;
        protected CheckBox chkVP18;
        protected HiddenField id18;
        protected TextBox txtPrinterNo18;
        protected TextBox txtPrinterName18;
        protected CheckBox chkVP17;
        protected HiddenField id17;
        protected TextBox txtPrinterNo17;
        protected TextBox txtPrinterName17;
        protected CheckBox chkVP16;
        protected HiddenField id16;
        protected TextBox txtPrinterNo16;
        protected TextBox txtPrinterName16;
        protected CheckBox chkVP15;
        protected HiddenField id15;
        protected TextBox txtPrinterNo15;
        protected TextBox txtPrinterName15;
        protected CheckBox chkVP14;
        protected HiddenField id14;
        protected TextBox txtPrinterNo14;
        protected TextBox txtPrinterName14;
        protected CheckBox chkVP13;
        protected HiddenField id13;
        protected TextBox txtPrinterNo13;
        protected TextBox txtPrinterName13;
        protected CheckBox chkVP12;
        protected HiddenField id12;
        protected TextBox txtPrinterNo12;
        protected TextBox txtPrinterName12;
        protected CheckBox chkVP11;
        protected HiddenField id11;
        protected TextBox txtPrinterNo11;
        protected TextBox txtPrinterName11;
        protected CheckBox chkVP10;
        protected HiddenField id10;
        protected TextBox txtPrinterNo10;
        protected TextBox txtPrinterName10;
        protected CheckBox chkVP9;
        protected HiddenField id9;
        protected TextBox txtPrinterNo9;
        protected TextBox txtPrinterName9;
        protected CheckBox chkVP8;
        protected HiddenField id8;
        protected TextBox txtPrinterNo8;
        protected TextBox txtPrinterName8;
        protected CheckBox chkVP7;
        protected HiddenField id7;
        protected TextBox txtPrinterNo7;
        protected TextBox txtPrinterName7;
        protected CheckBox chkVP6;
        protected HiddenField id6;
        protected TextBox txtPrinterNo6;
        protected TextBox txtPrinterName6;
        protected CheckBox chkVP5;
        protected HiddenField id5;
        protected TextBox txtPrinterNo5;
        protected TextBox txtPrinterName5;
        protected CheckBox chkVP4;
        protected HiddenField id4;
        protected TextBox txtPrinterNo4;
        protected TextBox txtPrinterName4;
        protected CheckBox chkVP3;
        protected HiddenField id3;
        protected TextBox txtPrinterNo3;
        protected TextBox txtPrinterName3;
        protected CheckBox chkVP2;
        protected HiddenField id2;
        protected TextBox txtPrinterNo2;
        protected TextBox txtPrinterName2;
        protected CheckBox chkVP1;
        protected HiddenField id1;
        protected TextBox txtPrinterNo1;
        protected TextBox txtPrinterName1;
        protected Button btnPrinterLable;
        protected HtmlGenericControl s3bucketParameters;
        protected Label lblclientname;
        protected Label lblstorename;
        protected Label lbldbpath;
        protected HiddenField hdnPath;
        protected HiddenField hdnurl;
        protected HiddenField hdnfileid;
        protected HiddenField IsExistImagePath;
        protected UpdateProgress UpdateProgress;
        protected UpdateProgress UpdateProgress1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hides the alert on every request, so it only shows if later code in this same
            // request makes it visible again.
            AlertA.Visible = false;

            // CSS classes are set again on each request instead of only on first load, so they
            // hold after every postback.
            txtSearchVal.CssClass = "form-control";

            Fileploadid.CssClass = "form-control";
            // Response.Redirect with a single argument ends the current response, so nothing below
            // runs for a session without a user name.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            //To Identify the Page Type  
            PID = "13";

            //Admin
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Branch list setup and the ActiveValue lookup run only on the first GET; on
                // postbacks the drop-down keeps its items through view state.
                if (!IsPostBack)
                {
                    // Fills cmbBranches for the logged-in user before the stored ActiveValue is
                    // read.
                    LoadBranchesOnID();

                    long userId;
                    // TryParse sets userId to 0 when the session value isn't a number, so the
                    // query then asks for user 0.
                    long.TryParse(Session["UserId"].ToString(), out userId);
                    // The id is inserted as a long, so the text added to the query is digits only,
                    // with a leading minus for negatives.
                    string sqlMasterActiveCon = "select ActiveValue from portaldb.usermaster  where Userid=" + userId + " ";
                    // ExecuteScalar returns the user's stored ActiveValue as text, and the test
                    // below compares it with a blank and with "Select Branch".
                    ActiveCallvalue = ObjMain.ExecuteScalar(sqlMasterActiveCon);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                //Bings the Branches as per the Logined User
                if (!IsPostBack)
                {
                    // This path fills the branch list only once; later requests reuse the items
                    // and selection that view state restores.
                    LoadBranchesOnID();
                }
                // Read on every request, including postbacks, so a different branch picked in
                // cmbBranches takes effect at once; the list must have a selected item here,
                // because SelectedItem is null when it is empty.
                BranchFullName = cmbBranches.SelectedItem.Text;

                // The display text "HQ" maps straight to the login branch in Session Branch_HQ;
                // any other name is turned into a real branch value by GetBranchRealValue from the
                // HQ, the user id and the display name.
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
                // The one-time form setup uses the alias resolved just above, so it follows the
                // branch that is selected at first load.
                if (!IsPostBack)
                {
                    // Curr_DateOnly gives the default effective date.
                    txtEffectiveDt.Text = Curr_DateOnly;
                    // Groups 1 to 5 and the category list are loaded for the resolved branch
                    // alias, so each list shows only that branch's entries.
                    LoadGrp1(BranchAlias);
                    LoadGrp2(BranchAlias);
                    LoadGrp3(BranchAlias);
                    LoadGrp4(BranchAlias);
                    LoadGrp5(BranchAlias);
                    LoadCategoryList(BranchAlias);
                    // LoadTaxLables takes no branch argument here.
                    LoadTaxLables();
                    // The form opens with Update and Delete hidden and the inventory id box
                    // disabled, so the id can't be typed in.
                    btnUpdateInv.Visible = false;
                    btnDelete.Visible = false;
                    txtReadInventroyId.Enabled = false;
                    txtReadInventroyId.CssClass = "form-control";

                    //Set the Label

                    lblPrice1.InnerText = "Price 1 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1") + " )";
                    // The same two lookups serve both lines: first the header id for the text in
                    // cmbPriceTypeCaption, then caption slot "1" under that header. If that
                    // caption were Retail, the label would read "Price 1 ( Retail )" and the text
                    // box would hold just "Retail" for editing.
                    txtCaptionPrice1.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1");

                    lblPrice2.InnerText = "Price 2 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2") + " )";
                    // Same lookup for slot "2"; the label gets the wrapped form and the caption
                    // box gets the plain caption.
                    txtCaptionPrice2.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2");

                    lblPrice3.InnerText = "Price 3 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3") + " )";
                    // Same lookup for slot "3".
                    txtCaptionPrice3.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3");

                    lblPrice4.InnerText = "Price 4 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4") + " )";
                    // Same lookup for slot "4"; each slot makes its own two lookup calls per line,
                    // so eight label and text-box lines mean sixteen lookup calls.
                    txtCaptionPrice4.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4");

                }
            }
            //User
            else if ((Convert.ToBoolean(Session["IsMultiBranch"])) && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch user path: on first load it only fills the branch list and calls
                // ActiveCall, with no ActiveValue query or form setup in this method.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    ActiveCall();
                }
            }
            //Default
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // The default path is fixed to one branch, so the branch selector is disabled and
                // hidden; the visibility test further down depends on this.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Resolves the display name in three steps: Cm_id from Session Cd_Id, then the HQ
                // for that Cm_id, then the full name of the login branch under that HQ.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                // A Label writes its Text without HTML encoding, so the &nbsp; entities render as
                // non-breaking spaces around the dash.
                lblBranchAliasName.Text = "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                // Session DataPath and PortalTypeId are copied into fields on every request on
                // this path.
                Datapath = Session["DataPath"].ToString();

                PortalTypeId = Session["PortalTypeId"].ToString();

                //To wet the Page Acess Status
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);

                // Only the first returned row is used for the rights flags; if no row comes back,
                // the Session values from an earlier request stay as they were.
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();

                    // The rights are written to Session so the checks below read the same values
                    // whether or not a row was found on this request.
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess"] = Isdowld_Acess;
                }
                // A value of "N" in L_Inventory or Page_Acess sends the user to DeniedPage.aspx
                // before any form setup.
                if ((Session["L_Inventory"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else if ((Session["Write_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else

                    if (!IsPostBack)
                {
                    // Reached only on first load, and only after both denial checks pass; the
                    // download flag does not block the page, it only writes a script alert into
                    // the response.
                    if (Session["Isdowld_Acess"].ToString() == "N")
                    {
                        // Response.Write puts the script ahead of the rendered page markup, so the
                        // alert appears when the page loads.
                        Response.Write("<script language='javascript'>alert('" + "No Access To download." + "')</script>");
                    }
                    if ((Session["Write_Acess"].ToString() == "N"))
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }
                    else
                    {
                        // The single-branch path always works on the login branch in Session
                        // Branch_HQ.
                        if ((cmbBranches.Visible == false))
                        {
                            BranchAlias = Session["Branch_HQ"].ToString();

                            if (!IsPostBack)
                            {
                                // The default path adds three steps that the super-admin
                                // single-branch setup above does not run: units, the inventory
                                // view and the price-caption headers.
                                txtEffectiveDt.Text = Curr_DateOnly;
                                LoadGrp1(BranchAlias);
                                LoadGrp2(BranchAlias);
                                LoadGrp3(BranchAlias);
                                LoadGrp4(BranchAlias);
                                LoadGrp5(BranchAlias);
                                LoadCategoryList(BranchAlias);
                                LoadUnits(BranchAlias);
                                // LoadInventoryview is given null as its argument on first load.
                                LoadInventoryview(null);
                                // Runs before the caption lookups below, which read
                                // cmbPriceTypeCaption.Text to find the header id.
                                LoadPriceCaptionHeader(BranchAlias);
                                LoadTaxLables();
                                btnUpdateInv.Visible = false;
                                btnDelete.Visible = false;
                                txtReadInventroyId.Enabled = false;
                                txtReadInventroyId.CssClass = "form-control";

                                //Set the Label

                                lblPrice1.InnerText = "Price 1 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1") + " )";
                                // Caption slots 1 to 4 are filled the same way as on the admin
                                // path: the label shows "Price N ( caption )" and the matching box
                                // holds the plain caption.
                                txtCaptionPrice1.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1");

                                lblPrice2.InnerText = "Price 2 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2") + " )";
                                // Slot "2" label and caption box.
                                txtCaptionPrice2.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2");

                                lblPrice3.InnerText = "Price 3 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3") + " )";
                                // Slot "3" label and caption box.
                                txtCaptionPrice3.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3");

                                lblPrice4.InnerText = "Price 4 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4") + " )";
                                // Slot "4" label and caption box; this finishes the first-load
                                // setup for the default path.
                                txtCaptionPrice4.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4");
                            }
                        }
                    }

                }
            }
        }
    }
}
