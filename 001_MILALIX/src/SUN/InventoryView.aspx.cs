/*
 * Runs an ASP.NET Web Forms page for browsing inventory items and maintaining inventory
 * categories, five group lists, tax and printer flag strings for items and categories, and a queue
 * of stock adjustments, all in the MySQL schema named by the session's branch alias. Page_Load
 * checks the session and, on the first request only, binds the inventory grid, the category grids
 * and the drop-downs. Later postbacks are handled by button, text-change and grid events that
 * build SQL text and run it through ObjCloudMain, or fetch rows through ObjSel. Check-box states
 * in the tax and printer popups are packed into strings of '1' and '0' characters, eight for tax
 * and twenty for printer, and unpacked into the same positions when a record is loaded. Anything
 * that must outlive a request, such as staged flag strings, the loaded category's flags and the
 * adjustment queue, is kept in Session, ViewState or hidden fields, because every field of the
 * page object starts fresh on each request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.Data;
using CLS_DL;
using CLS_PL;
using CLS_BL;
using System.Text;
using System.Security.Cryptography;
using Google.Authenticator;
using AjaxControlToolkit;
using System.Web.UI.HtmlControls;
using System.Drawing;

namespace MILALIX
{
    /// <summary>
    /// Code-behind for the inventory page; each protected control field in the Controls region is
    /// bound by name to the markup control with the same ID, so renaming either side breaks that
    /// binding.
    /// </summary>
    public class InventoryView : System.Web.UI.Page
    {
        #region Variable
        /// <summary>
        /// ObjSel supplies the category, group, barcode, unit-cost and next-id lookups used below;
        /// it is used from every area of the page.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        /// <summary>
        /// ObjPL carries form values, such as prices, levels, ids and flag strings, from the
        /// controls into the SQL text built by the save and update methods.
        /// </summary>
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        /// <summary>
        /// K, L and U receive the row count from ObjCloudMain.ExecuteNonQuery; handlers treat a
        /// value above zero as success, and each call overwrites the previous value.
        /// </summary>
        int K = 0;
        int L = 0;
        int U = 0;
        /// <summary>
        /// ConStr is opened by SaveInventoryInfo and UpdateInventoryInfo, and ConStr_Rds serves the
        /// parameterized duplicate-name checks for categories and groups. Both are read from
        /// configuration when the page object is built, so a missing entry makes ConnectionStrings
        /// return null and the page throws before any event runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        DataSet ds = new DataSet();
        String Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// Formatted once per request as a four-digit year, month and day joined by hyphens; it
        /// becomes the DateCreated and DateAdjusted literal in the SQL and the default effective
        /// date.
        /// </summary>
        String Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// ObjCloudMain runs every hand-built SQL statement on this page, using GetData_DT for
        /// reads and ExecuteNonQuery for writes.
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();

        /// <summary>
        /// Result tables are fields so that methods called in the same request can share them; for
        /// example btnSearchBarcode_Click fills DTInvInfo and ShowInventory reads it.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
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

        /// <summary>
        /// Schema name placed in front of every table name in the SQL. Page_Load copies it from
        /// Session["Branch_HQ"] before any event handler runs, so every handler can rely on it
        /// being set.
        /// </summary>
        String BranchAlias = String.Empty;
        /// <summary>
        /// Next ids returned by ObjSel just before an insert; btnSaveCategory_Click also reuses
        /// Grp1_Maxid for the new category id.
        /// </summary>
        String Grp1_Maxid = String.Empty;
        String Grp2_Maxid = String.Empty;
        String Grp3_Maxid = String.Empty;
        String Grp4_Maxid = String.Empty;
        String Grp5_Maxid = String.Empty;

        /// <summary>
        /// Columns of the category row loaded by txtCategoryNos_TextChanged or
        /// grdCategory_SelectedIndexChanged; RFlag1_Tax and RFlag2_Printer are the flag strings
        /// unpacked into the category check boxes.
        /// </summary>
        String RCategoryNo = String.Empty;
        String RCategoryName = String.Empty;
        String RCate_Descp = String.Empty;
        String RActive_Stauts = String.Empty;
        String RUpdate_Status = String.Empty;
        String RBranch_Update = String.Empty;
        String RFlag1_Tax = String.Empty;
        String RFlag2_Printer = String.Empty;
        String RFireIndex = String.Empty;
        String RCateYNo = String.Empty;

        /// <summary>
        /// Columns of the inventory row that ShowInventory reads from DTInvInfo before filling the
        /// edit form.
        /// </summary>
        string GInventoryID = String.Empty;
        string GBarcode = String.Empty;
        string GInventoryName = String.Empty;
        string GDescription = String.Empty;
        string GCategoryID = String.Empty;
        string GClass = String.Empty;
        string GUnit = String.Empty;
        string GPrice = String.Empty;
        string GPrice2 = String.Empty;
        string GPrice3 = String.Empty;
        string GPrice4 = String.Empty;
        string GDateCreated = String.Empty;
        string GGroup1 = String.Empty;
        string GGroup2 = String.Empty;
        string GGroup3 = String.Empty;
        string GGroup4 = String.Empty;
        string GGroup5 = String.Empty;
        string GFlag1 = String.Empty;
        string GFlag2 = String.Empty;
        string GReorderLevel = String.Empty;
        string GMaximumLevel = String.Empty;
        string GSafetyLevel = String.Empty;

        /// <summary>
        /// Stock-adjustment queue state: FAdjDt is the queue read back from Session["QtyTable"],
        /// AdjDt is the rebuilt copy saved back, and iSno tracks the last serial number so new rows
        /// continue the sequence.
        /// </summary>
        string AdjInvCost = String.Empty;
        string sChkBarcode = String.Empty;
        DataTable AdjDt = new DataTable();
        DataTable FAdjDt = new DataTable();
        string sSno = String.Empty;
        int iSno = 0;
        string sCmd = String.Empty;

        /// <summary>
        /// PSett receives the item printer string in btnSavePrinter2_Click; CatValue and the
        /// Grp*Value fields receive the name found by each duplicate-name check; CateVl and
        /// CateValue hold the id of each ticked category while flags are copied.
        /// </summary>
        string PSett;
        string CatValue;
        string Grp1Value;
        string Grp2Value;
        string Grp3Value;
        string Grp4Value;
        string Grp5Value;
        string SearchTxt_G1;
        string SearchTxt_G2;
        string SearchTxt_G3;
        string SearchTxt_G4;
        string SearchTxt_G5;
        string CateVl;
        string CateValue;
        #endregion

        #region Controls
        protected ImageButton btnInventoryCreation;
        protected ImageButton btnNewInventory;
        protected TextBox txtInventoryid;
        protected TextBox txtInventoryNameSearch;
        protected TextBox txtBarcodesearch;
        protected Button btnSearch;
        protected Button btnSave;
        protected Button btnAdjustStock;
        protected GridView grdInventoryView;
        /// <summary>
        /// Popup holding the inventory create and edit form; the submit, update and cancel handlers
        /// hide it, and TaxValue2 and Flag2Value2 show it again after the tax and printer popups
        /// post back.
        /// </summary>
        protected ModalPopupExtender mp1;
        protected Panel Panel1;
        protected Label btCloset;
        protected UpdatePanel UpdatePanel1;
        protected Label LblInvIDCaption;
        protected Label lblInventoryID;
        protected TextBox txtBarcode;
        protected ImageButton ButtonSB;
        protected TextBox txtInventoryName;
        protected DropDownList cmbClass;
        protected TextBox txtDescription;
        protected DropDownList cmbUnits;
        protected TextBox txtPrice1;
        protected TextBox txtPrice2;
        protected TextBox txtReorder;
        protected TextBox txtPrice3;
        protected TextBox txtPrice4;
        protected TextBox txtSafty;
        /// <summary>
        /// Bound by LoadCategoryList with category descriptions as text and CategoryID as value;
        /// index 0 is the "Select Category" placeholder that btnSubmit_Click and btnUpdateInv_Click
        /// reject.
        /// </summary>
        protected DropDownList cmbCategoryName;
        protected ImageButton btnCategoryAdd;
        protected DropDownList cmbGroup1;
        protected ImageButton btnGroup1;
        protected TextBox txtMaximum;
        protected DropDownList cmbGroup2;
        protected ImageButton btnGroup22;
        protected DropDownList cmbGroup3;
        protected ImageButton btnGroup3;
        protected TextBox txtStockCode;
        protected DropDownList cmbGroup4;
        protected ImageButton btnGroup4;
        protected DropDownList cmbGroup5;
        protected ImageButton btnGroup5;
        protected TextBox txtEffectiveDt;
        protected ImageButton ImgTaxsetting1;
        protected ImageButton ImgInvenPrintsetting;
        protected Button btnSubmit;
        protected Button btnUpdateInv;
        protected ModalPopupExtender MPE21;
        protected Panel PNL21;
        protected UpdatePanel UpdatePanel9;
        protected Button btnClosenew21;
        protected CheckBox chk2InventoryCate;
        protected CheckBox chk2Always;
        protected CheckBox chk2TaxRate6;
        protected CheckBox chk2TaxRate5;
        protected CheckBox chk2TaxRate4;
        protected CheckBox chk2TaxRate3;
        protected CheckBox chk2scvc;
        protected CheckBox chk2GST;
        protected Button btnSaveTax2;
        /// <summary>
        /// Eight-character tax string for the item in the form, written by TaxValue2 and stored as
        /// Flag1 by SaveInventoryInfo and UpdateInventoryInfo; as a hidden field it keeps its value
        /// across postbacks after the check boxes are reset.
        /// </summary>
        protected HiddenField hidenInventoryTax;
        protected ModalPopupExtender MPEPrintset;
        protected Panel PLPInvenSet;
        protected UpdatePanel UPanelNew;
        protected Button btnClse;
        protected CheckBox chk2Invoice2;
        protected CheckBox chk2RP10;
        protected CheckBox chk2RP19;
        protected CheckBox chk2RP9;
        protected CheckBox chk2RP18;
        protected CheckBox chk2RP8;
        protected CheckBox chk2RP17;
        protected CheckBox chk2RP7;
        protected CheckBox chk2RP16;
        protected CheckBox chk2RP6;
        protected CheckBox chk2RP15;
        protected CheckBox chk2RP5;
        protected CheckBox chk2RP14;
        protected CheckBox chk2RP4;
        protected CheckBox chk2RP13;
        protected CheckBox chk2RP3;
        protected CheckBox chk2RP12;
        protected CheckBox chk2RP2;
        protected CheckBox chk2RP11;
        protected CheckBox chk2RP1;
        protected Button btnSavePrinter2;
        /// <summary>
        /// Twenty-character printer string for the item, written by Flag2Value2 and stored as Flag2
        /// when the item is saved or updated.
        /// </summary>
        protected HiddenField HideInvenPrinter;
        protected Label Label1;
        protected ModalPopupExtender ModalPopupExtender2;
        protected Panel Panel3;
        protected UpdatePanel UpdatePanel3;
        protected Button btnClose1;
        protected TextBox txtGroupName;
        protected Button btnSave1;
        protected ModalPopupExtender mp3;
        protected Panel Panel4;
        protected UpdatePanel UpdatePanel4;
        protected Button btnClose2;
        protected TextBox txtGroupName1;
        protected Button btnSave2;
        protected ModalPopupExtender ModalPopupExtender3;
        protected Panel Panel5;
        protected UpdatePanel UpdatePanel5;
        protected Button btnClose3;
        protected TextBox txtGroupName3;
        protected Button btnSave3;
        protected ModalPopupExtender ModalPopupExtender4;
        protected Panel Panel6;
        protected UpdatePanel UpdatePanel6;
        protected Button btnClose4;
        protected TextBox txtGroupName4;
        protected Button btnSave4;
        protected ModalPopupExtender ModalPopupExtender5;
        protected Panel Panel7;
        protected UpdatePanel UpdatePanel7;
        protected Button btnClose5;
        protected TextBox txtGroupName5;
        protected Button btnSave5;
        protected ConfirmButtonExtender cbeConfirmName;
        /// <summary>
        /// Popup for category maintenance; Page_Load shows it on every postback, and the category
        /// handlers show it again so it stays open after their round trip.
        /// </summary>
        protected ModalPopupExtender ModalPopupExtender1;
        protected Panel Panel2;
        protected UpdatePanel UPanelAddNewCategory;
        protected Button btnClose11;
        protected UpdatePanel UpdatePanel2;
        protected TextBox txtCategoryNos;
        protected TextBox txtCategoryName;
        protected TextBox txtCategoryDescription;
        protected CheckBox chkActiveStatus;
        protected CheckBox chkT;
        protected ImageButton imgTaxSetting;
        protected ImageButton imgCopy2AllTax;
        protected CheckBox chkP;
        protected ImageButton ImgPrintsetting;
        protected ImageButton imgCopy2AllPSetting;
        protected Button btnSaveCategory;
        protected Button btnUpdate;
        /// <summary>
        /// Receives the category tax string from Flag1Value; the category save and update handlers
        /// read that string from Session["CTSettings"] instead.
        /// </summary>
        protected HiddenField hideCategoryTax;
        protected HiddenField hidecategoryPrinter;
        protected ModalPopupExtender MPE1;
        protected Panel PNL1;
        protected UpdatePanel Upanelnew1;
        protected Button btnClosenew1;
        protected CheckBox chkInvandCate;
        protected CheckBox chkAlways;
        protected CheckBox chkTaxRate6;
        protected CheckBox chkTaxRate5;
        protected CheckBox chkTax4;
        protected CheckBox chkTax3;
        protected CheckBox chkScvc;
        protected CheckBox chkGstt;
        protected Button btnSaveTax;
        protected ModalPopupExtender MPE2;
        protected Panel PNL2;
        protected UpdatePanel UpdatePanel8;
        protected Button btnClosenew2;
        protected CheckBox chkPrinterInven;
        protected CheckBox chkRP10;
        protected CheckBox chkRP19;
        protected CheckBox chkRP9;
        protected CheckBox chkRP18;
        protected CheckBox chkRP8;
        protected CheckBox chkRP17;
        protected CheckBox chkRP7;
        protected CheckBox chkRP16;
        protected CheckBox chkRP6;
        protected CheckBox chkRP15;
        protected CheckBox chkRP5;
        protected CheckBox chkRP14;
        protected CheckBox chkRP4;
        protected CheckBox chkRP13;
        protected CheckBox chkRP3;
        protected CheckBox chkRP12;
        protected CheckBox chkRP2;
        protected CheckBox chkRP11;
        protected CheckBox chkRP1;
        protected Button btnSavePrinter;
        protected ModalPopupExtender MPECopy2AllTax;
        protected Panel PNLCopy2AllTax;
        protected UpdatePanel UpdatePanel10;
        protected Button CpyTaxClose;
        /// <summary>
        /// Chooses how the loaded category's tax flags are copied; the handlers compare the
        /// selected item's text with "AllCategory", "Custom" and "Select", so those texts must
        /// match the markup exactly.
        /// </summary>
        protected DropDownList cmbCopytoallTax;
        protected Button btnCopy2Tax;
        protected Panel Panel9;
        protected GridView grdCopyTax;
        protected ModalPopupExtender MPECopy2AllPrinter;
        protected Panel PNLCopy2AllPrinter;
        protected UpdatePanel PNLCopyPrinter;
        protected Button CpyPrinterClose;
        protected DropDownList cmbCopytoPrinter;
        protected Button btnCopy2Printer;
        protected Panel Panel10;
        protected GridView grdPrinter;
        protected TextBox txtCateSearch;
        protected Button btnCateSearch;
        protected Panel Panel8;
        protected GridView grdCategory;
        /// <summary>
        /// Popup listing the stock-adjustment queue; btnAdjustStock_Click and
        /// GrdInvAdjView_RowDeleting show it and btnAdjustStockSubmit_Click hides it.
        /// </summary>
        protected ModalPopupExtender MPEInvAdjustView;
        protected Panel PaneInvAdjView;
        protected Button btnCloseInvAdjView;
        protected UpdatePanel UpdatePanelInvAdjView1;
        protected Panel Panelnew1;
        protected GridView GrdInvAdjView;
        protected Button btnAdjustStockSubmit;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing or empty branch alias sends the user to the login page; Response.Redirect
            // with one argument ends the response, so nothing after it runs for that request.
            if (!String.IsNullOrEmpty(Session["Branch_HQ"] as string))
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
                Response.Redirect("Login.aspx");

            // Reset to today on every request, postbacks included, before the event handlers run.
            txtEffectiveDt.Text = Curr_DateOnly;

            // Grids and drop-downs are bound only on the first request; on postbacks they come
            // back from view state, so posted selections still match their items.
            if (!IsPostBack)
            {
                LoadInventoryview();
                LoadCategoriesDataList();
                LoadCategoryList();
                LoadCateCopyPrinter();
                LoadGrp1();
                LoadGrp2();
                LoadGrp3();
                LoadGrp4();
                LoadGrp5();
                // The form starts in create mode, with btnSubmit shown and btnUpdateInv hidden
                // until btnSearchBarcode_Click finds an item. The category update button stays
                // disabled until a category is loaded into the popup.
                btnUpdateInv.Visible = false;

                btnUpdate.Enabled = false;
                btnUpdate.CssClass = "btn btn-space btn-secondary";
            }
            else
            {
                // Keeps the category popup open on every postback, whichever control caused it.
                ModalPopupExtender1.Show();
            }

            // Checked after the branch alias, so a session that has a branch alias but no user
            // name is also sent to login.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Stored in ViewState so the last direction survives postbacks; it reads as "ASC" until
        /// first set, so the first sort request comes out descending once LoadInventoryview flips
        /// it.
        /// </summary>
        private string SortDirection
        {
            get { return ViewState["SortDirection"] != null ? ViewState["SortDirection"].ToString() : "ASC"; }
            set { ViewState["SortDirection"] = value; }
        }

        /// <summary>
        /// Escapes a value with MySqlHelper.EscapeString before it is placed between single quotes
        /// in SQL text; null becomes an empty string, so a missing value is written as ''.
        /// </summary>
        private static string SqlEsc(string value)
        {
            return global::MySql.Data.MySqlClient.MySqlHelper.EscapeString(value ?? String.Empty);
        }
       
        /// <summary>
        /// Rebinds grdInventoryView with every item joined to its category row and its cost-average
        /// row. OnHandICA is PQuantity minus the sum of CutQuantity and RetailQty, summed per item:
        /// 10 purchased, 2 cut and 3 retail give 5. Both joins are inner joins, so an item lacking
        /// either row is left out, which is why SaveInventoryInfo adds a zero cost-average row for
        /// each new item.
        /// </summary>
        public void LoadInventoryview(String sortExpression =null )
        {
            string Qry = "select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from " + BranchAlias + ".inventory as I  join " + BranchAlias + ".inventorycategories  as c ON I.Categoryid=c.categoryid  join " + BranchAlias + ".inventorycostaverage ic on ic.inventoryid=i.inventoryid  group by i.inventoryid  order by i.inventoryid;";
            // DT is kept in a field so the sort branch can wrap its DefaultView rather than
            // querying again.
            DT = ObjCloudMain.GetData_DT(Qry);
            
            
            // Every sort request toggles one shared direction, even when the column changes:
            // sorting by name and then by price gives DESC and then ASC.
            if (sortExpression != null)
            {
               DataView DTVW = DT.DefaultView;
               SortDirection = SortDirection == "ASC" ? "DESC" : "ASC";
               // The DataView sorts the rows already fetched, so the grid's sort expressions must
               // be column names of the joined result.
               DTVW.Sort = sortExpression + " " + SortDirection;

                grdInventoryView.DataSource = DTVW;
            }
            else
            {
                grdInventoryView.DataSource = DT;
            }

            grdInventoryView.DataBind();
        }

        /// <summary>
        /// Moving to another page reloads the full list in inventoryid order, so a search filter or
        /// column sort applied earlier is not kept on the new page.
        /// </summary>
        protected void grdInventoryView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            grdInventoryView.PageIndex = e.NewPageIndex;           
            LoadInventoryview();
        }

        /// <summary>
        /// Opens Inventoycreation.aspx in a 760 by 700 window centred on the screen: left is half
        /// the screen width minus 380, so 1920 pixels gives 580, and top is half the screen height
        /// minus 350, so 1080 gives 190.
        /// </summary>
        protected void btnInventoryCreation_Click(object sender, EventArgs e)
        {
            ScriptManager.RegisterStartupScript(this, typeof(string), "OPEN_WINDOW", "var Mleft = (screen.width/2)-(760/2);var Mtop = (screen.height/2)-(700/2);window.open( 'Inventoycreation.aspx', null, 'height=700,width=760,status=yes,toolbar=no,scrollbars=yes,menubar=no,location=no,top='+Mtop+', left='+Mleft+'' );", true);

        }

        /// <summary>
        /// Each change to the name copies it over the description, replacing any description
        /// already typed, so the description must be edited after the name.
        /// </summary>
        protected void txtInventoryName_TextChanged(object sender, EventArgs e)
        {
            txtDescription.Text = txtInventoryName.Text;            
        }
            
       
        /// <summary>
        /// Updates the category whose id is in txtCategoryNos with the typed name and description,
        /// plus any flag strings staged in Session by Flag1Value (CTSettings) and Flag2Value
        /// (CPSettings). The four branches cover both strings, tax only, printer only and neither,
        /// so a flag column that was not staged keeps its stored value. On success both staged
        /// strings are cleared and the page reloads; on failure they stay staged for the next
        /// attempt.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {

            ObjPL.CategoryId= txtCategoryNos.Text;
            ObjPL.CategoryName= txtCategoryName.Text;
            ObjPL.Description= txtCategoryDescription.Text;
            ObjPL.CreatedDt = Convert.ToDateTime(Curr_DateOnly);

            // The combined case must be tested first; with the single-string tests ahead of it, a
            // request with both strings staged would write only the tax flags.
            if (!String.IsNullOrEmpty(Session["CTSettings"] as string) &&  !String.IsNullOrEmpty(Session["CPSettings"] as string))
            {
                ObjPL.Flag1 = Session["CTSettings"].ToString();
                ObjPL.Flag2 = Session["CPSettings"].ToString();
                // The flags come from Session rather than the check boxes because btnSaveTax_Click
                // and btnSavePrinter_Click clear the boxes right after staging their strings.
                string CmdUpdate = "UPDATE  " + BranchAlias + ".inventorycategories  set  CategoryName='" + SqlEsc(ObjPL.CategoryName) + "',Description='" + SqlEsc(ObjPL.Description) + "' ,Flag1='" + SqlEsc(ObjPL.Flag1) + "',Flag2='" + SqlEsc(ObjPL.Flag2) + "'  where CategoryID='" + SqlEsc(ObjPL.CategoryId) + "'   ";
                U = ObjCloudMain.ExecuteNonQuery(CmdUpdate);

                // A count of zero, such as for an id with no matching row, takes the failure alert
                // and keeps the staged strings.
                if (U > 0)
                {
                    // Setting location.href loads the page afresh, so Page_Load runs as a first
                    // request and rebinds every list with the new values.
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Updated Successfully ') ;location.href='InventoryView.aspx'", true);
                    Session["CTSettings"] = null;
                    Session["CPSettings"] =null;
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Not Updated Successfully ') ", true);
                }
            }

            else if (!String.IsNullOrEmpty(Session["CTSettings"] as string))
            {
                ObjPL.Flag1 = Session["CTSettings"].ToString();
                string CmdUpdate = "UPDATE  " + BranchAlias + ".inventorycategories SET   CategoryName='" + SqlEsc(ObjPL.CategoryName) + "',Description='" + SqlEsc(ObjPL.Description) + "' ,Flag1='" + SqlEsc(ObjPL.Flag1) + "'  where CategoryID='" + SqlEsc(ObjPL.CategoryId) + "'   ";
                U = ObjCloudMain.ExecuteNonQuery(CmdUpdate);
                if (U > 0)
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Updated Successfully ');location.href='InventoryView.aspx' ", true);
                    Session["CTSettings"] = null;
                    Session["CPSettings"] = null;
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Not Updated Successfully ') ", true);
                }
            }
            else if (!String.IsNullOrEmpty(Session["CPSettings"] as string))
            {
                ObjPL.Flag2 = Session["CPSettings"].ToString();

                string CmdUpdate = "UPDATE  " + BranchAlias + ".inventorycategories  SET  CategoryName='" + SqlEsc(ObjPL.CategoryName) + "',Description='" + SqlEsc(ObjPL.Description) + "' ,Flag2='" + SqlEsc(ObjPL.Flag2) + "'  where CategoryID='" + SqlEsc(ObjPL.CategoryId) + "'   ";
                U = ObjCloudMain.ExecuteNonQuery(CmdUpdate);
                if (U > 0)
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Updated Successfully ') ;location.href='InventoryView.aspx'", true);
                    Session["CTSettings"] = null;
                    Session["CPSettings"] = null;
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Not Updated Successfully ') ", true);
                }
            }
            else 
            {
                string CmdUpdate = "UPDATE  " + BranchAlias + ".inventorycategories  SET  CategoryName='" + SqlEsc(ObjPL.CategoryName) + "',Description='" + SqlEsc(ObjPL.Description) + "'  where CategoryID='" + SqlEsc(ObjPL.CategoryId) + "'   ";
                U = ObjCloudMain.ExecuteNonQuery(CmdUpdate);
                if (U > 0)
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Updated Successfully ');location.href='InventoryView.aspx' ", true);
                    Session["CTSettings"] = null;
                    Session["CPSettings"] = null;
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Not Updated Successfully ') ", true);
                }
            }
        }
      

       
        /// <summary>
        /// Creates a new item when a real category is chosen; index 0 is the placeholder. When the
        /// barcode already exists, SaveInventoryInfo registers its own alert under the same key and
        /// type first, and ScriptManager keeps only the first script registered for a key and type,
        /// so that message is the one shown.
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            
            if (cmbCategoryName.SelectedIndex !=0)
            {
                SaveInventoryInfo();
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Inventory Created Successfully ') ", true);

                // Clears part of the form after saving; price 4, the level boxes, the stock code
                // and the group lists keep their values, whereas ClearInvForm resets them all.
                cmbCategoryName.SelectedIndex = 0;
                txtBarcode.Text = "";
                txtInventoryName.Text = "";
                txtPrice1.Text = "";
                txtPrice2.Text = "";
                txtPrice3.Text = "";
                txtDescription.Text="";
                txtEffectiveDt.Text = "";
                mp1.Hide();
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' You must select the CategoryName ') ", true);
            }
        }

        /// <summary>
        /// Saves edits to the item loaded by btnSearchBarcode_Click. The barcode box must not be
        /// empty and the category must not be the placeholder, although UpdateInventoryInfo picks
        /// the row by lblInventoryID and does not write the barcode.
        /// </summary>
        protected void btnUpdateInv_Click(object sender, EventArgs e)
        {
            if (txtBarcode.Text == "")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Please enter valid Barcode ') ", true);
            }
            else if (cmbCategoryName.SelectedIndex != 0)
            {
                UpdateInventoryInfo();
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Inventory Updated Successfully ') ", true);

                cmbCategoryName.SelectedIndex = 0;
                txtBarcode.Text = "";
                txtInventoryName.Text = "";
                txtPrice1.Text = "";
                txtPrice2.Text = "";
                txtPrice3.Text = "";
                txtDescription.Text = "";
                txtEffectiveDt.Text = "";
                LblInvIDCaption.Visible = false;
                lblInventoryID.Visible = false;
                mp1.Hide();
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' You must select the CategoryName ') ", true);
            }
        }

        /// <summary>
        /// Loads the category with the typed number into the popup: fills name and description,
        /// stages its flag strings in Session["RFlag1_Tax"] and Session["RFlag2_Printer"] as the
        /// source for the copy buttons, and unpacks them into the tax and printer check boxes. It
        /// switches the popup to edit mode by disabling btnSaveCategory and enabling btnUpdate.
        /// </summary>
        protected void txtCategoryNos_TextChanged(object sender, EventArgs e)
        {
            // btnUpdate_Click later uses this same text as CategoryID; btnSaveCategory_Click
            // writes one value to both CategoryID and CategoryNumber, so for categories created
            // here the number and the id agree.
            DTCategorydl = ObjSel.ReadCategoryByNo(BranchAlias, txtCategoryNos.Text);
            // With no matching row an alert is shown and the popup stays open with its current
            // contents.
            if (DTCategorydl.Rows.Count > 0)
            {
                btnSaveCategory.Enabled = false;
                btnSaveCategory.CssClass = "btn btn-space btn-secondary";

                btnUpdate.Enabled = true;
                btnUpdate.CssClass = "btn btn-space btn-secondary";

                DTCategorydl = ObjSel.ReadCategoryByNo(BranchAlias, txtCategoryNos.Text);

                RCategoryNo = DTCategorydl.Rows[0]["CategoryNumber"].ToString();
                RCategoryName = DTCategorydl.Rows[0]["CategoryName"].ToString();
                RCate_Descp = DTCategorydl.Rows[0]["Description"].ToString();
                RActive_Stauts = DTCategorydl.Rows[0]["Active"].ToString();
                RUpdate_Status = DTCategorydl.Rows[0]["Updated"].ToString();
                RBranch_Update = DTCategorydl.Rows[0]["BranchUpdated"].ToString();

                RFlag1_Tax = DTCategorydl.Rows[0]["Flag1"].ToString();
                RFlag2_Printer = DTCategorydl.Rows[0]["Flag2"].ToString();
                RFireIndex = DTCategorydl.Rows[0]["FireIndex"].ToString();

                ModalPopupExtender1.Show();

                txtCategoryName.Text = RCategoryName;
                txtCategoryDescription.Text = RCate_Descp;

                // Staged for btnCopy2Tax_Click and btnCopy2Printer_Click; these values stay until
                // another category is loaded, even after the popup closes.
                Session["RFlag1_Tax"]=RFlag1_Tax;
                Session["RFlag2_Printer"] = RFlag2_Printer;

                // Flag1 must hold at least eight characters, or the indexing throws
                // IndexOutOfRangeException. Positions 0 to 7 map in order to chkInvandCate,
                // chkAlways, chkTaxRate6, chkTaxRate5, chkTax4, chkTax3, chkScvc and chkGstt, the
                // order Flag1Value packs them; "10000001" ticks only the first and the last.
                char[] RFlag1chars = RFlag1_Tax.ToCharArray();
                string RFlag1_v1 = RFlag1chars[0].ToString();
                string RFlag1_v2 = RFlag1chars[1].ToString();
                string RFlag1_v3 = RFlag1chars[2].ToString();
                string RFlag1_v4 = RFlag1chars[3].ToString();
                string RFlag1_v5 = RFlag1chars[4].ToString();
                string RFlag1_v6 = RFlag1chars[5].ToString();
                string RFlag1_v7 = RFlag1chars[6].ToString();
                string RFlag1_v8 = RFlag1chars[7].ToString();

                // chkT and the tax button colour only summarise whether any tax position is set;
                // "00100000", for example, makes the button green and ticks chkT.
                if (RFlag1_Tax != "00000000")
                {
                    imgTaxSetting.BackColor = Color.Green;
                    chkT.Checked = true;
                }
                else
                {
                    imgTaxSetting.BackColor = Color.White;
                    chkT.Checked = false;
                }
                if (RFlag1_v1.Equals("1"))
                {
                    chkInvandCate.Checked = true;
                }
                else
                {
                    chkInvandCate.Checked = false;
                }
                if (RFlag1_v2.Equals("1"))
                {
                    chkAlways.Checked = true;
                }
                else
                {
                    chkAlways.Checked = false;
                }
                if (RFlag1_v3.Equals("1"))
                {
                    chkTaxRate6.Checked = true;
                }
                else
                {
                    chkTaxRate6.Checked = false;
                }
                if (RFlag1_v4.Equals("1"))
                {
                    chkTaxRate5.Checked = true;
                }
                else
                {
                    chkTaxRate5.Checked = false;
                }
                if (RFlag1_v5.Equals("1"))
                {
                    chkTax4.Checked = true;
                }
                else
                {
                    chkTax4.Checked = false;
                }
                if (RFlag1_v6.Equals("1"))
                {
                    chkTax3.Checked = true;
                }
                else
                {
                    chkTax3.Checked = false;
                }
                if (RFlag1_v7.Equals("1"))
                {
                    chkScvc.Checked = true;
                }
                else
                {
                    chkScvc.Checked = false;
                }
                if (RFlag1_v8.Equals("1"))
                {
                    chkGstt.Checked = true;
                }
                else
                {
                    chkGstt.Checked = false;
                }
                /* ---------------- Printer Setting  ---------------------------- */

                if (RFlag2_Printer != "00000000000000000000")
                {
                    ImgPrintsetting.BackColor = Color.Green;
                    chkP.Checked = true;
                }
                else
                {
                    ImgPrintsetting.BackColor = Color.White;
                    chkP.Checked = false;
                }
                // Flag2 needs twenty characters or the indexing throws. Position 0 maps to
                // chkPrinterInven and positions 1 to 19 map to chkRP19 down to chkRP1, the order
                // Flag2Value packs them, so a string loaded and saved again keeps every printer in
                // its place; "01000000000000000001" ticks chkRP19 and chkRP1.
                char[] Flag2chars = RFlag2_Printer.ToCharArray();
                string RFlag2_v1 = RFlag2_Printer[0].ToString();
                string RFlag2_v2 = RFlag2_Printer[1].ToString();
                string RFlag2_v3 = RFlag2_Printer[2].ToString();
                string RFlag2_v4 = RFlag2_Printer[3].ToString();
                string RFlag2_v5 = RFlag2_Printer[4].ToString();
                string RFlag2_v6 = RFlag2_Printer[5].ToString();
                string RFlag2_v7 = RFlag2_Printer[6].ToString();
                string RFlag2_v8 = RFlag2_Printer[7].ToString();
                string RFlag2_v9 = RFlag2_Printer[8].ToString();
                string RFlag2_v10 = RFlag2_Printer[9].ToString();
                string RFlag2_v11 = RFlag2_Printer[10].ToString();
                string RFlag2_v12 = RFlag2_Printer[11].ToString();
                string RFlag2_v13 = RFlag2_Printer[12].ToString();
                string RFlag2_v14 = RFlag2_Printer[13].ToString();
                string RFlag2_v15 = RFlag2_Printer[14].ToString();
                string RFlag2_v16 = RFlag2_Printer[15].ToString();
                string RFlag2_v17 = RFlag2_Printer[16].ToString();
                string RFlag2_v18 = RFlag2_Printer[17].ToString();
                string RFlag2_v19 = RFlag2_Printer[18].ToString();
                string RFlag2_v20 = RFlag2_Printer[19].ToString();

                // The active box is ticked only for the exact stored value "-1", the value
                // btnSaveCategory_Click writes for new categories.
                if (RActive_Stauts == "-1")
                {
                    chkActiveStatus.Checked = true;
                }
                else
                {
                    chkActiveStatus.Checked = false;
                }
                if (RFlag2_v1.Equals("1"))
                {
                    chkPrinterInven.Checked = true;
                }
                else
                {
                    chkPrinterInven.Checked = false;
                }
                if (RFlag2_v2.Equals("1"))
                {
                    chkRP19.Checked = true;
                }
                else
                {
                    chkRP19.Checked = false;
                }
                if (RFlag2_v3.Equals("1"))
                {
                    chkRP18.Checked = true;
                }
                else
                {
                    chkRP18.Checked = false;
                }
                if (RFlag2_v4.Equals("1"))
                {
                    chkRP17.Checked = true;
                }
                else
                {
                    chkRP17.Checked = false;
                }
                if (RFlag2_v5.Equals("1"))
                {
                    chkRP16.Checked = true;
                }
                else
                {
                    chkRP16.Checked = false;
                }
                if (RFlag2_v6.Equals("1"))
                {
                    chkRP15.Checked = true;
                }
                else
                {
                    chkRP15.Checked = false;
                }
                if (RFlag2_v7.Equals("1"))
                {
                    chkRP14.Checked = true;
                }
                else
                {
                    chkRP14.Checked = false;
                }
                if (RFlag2_v8.Equals("1"))
                {
                    chkRP13.Checked = true;
                }
                else
                {
                    chkRP13.Checked = false;
                }
                if (RFlag2_v9.Equals("1"))
                {
                    chkRP12.Checked = true;
                }
                else
                {
                    chkRP12.Checked = false;
                }
                if (RFlag2_v10.Equals("1"))
                {
                    chkRP11.Checked = true;
                }
                else
                {
                    chkRP11.Checked = false;
                }
                if (RFlag2_v11.Equals("1"))
                {
                    chkRP10.Checked = true;
                }
                else
                {
                    chkRP10.Checked = false;
                }
                if (RFlag2_v12.Equals("1"))
                {
                    chkRP9.Checked = true;
                }
                else
                {
                    chkRP9.Checked = false;
                }
                if (RFlag2_v13.Equals("1"))
                {
                    chkRP8.Checked = true;
                }
                else
                {
                    chkRP8.Checked = false;
                }
                if (RFlag2_v14.Equals("1"))
                {
                    chkRP7.Checked = true;
                }
                else
                {
                    chkRP7.Checked = false;
                }
                if (RFlag2_v15.Equals("1"))
                {
                    chkRP6.Checked = true;
                }
                else
                {
                    chkRP6.Checked = false;
                }
                if (RFlag2_v16.Equals("1"))
                {
                    chkRP5.Checked = true;
                }
                else
                {
                    chkRP5.Checked = false;
                }
                if (RFlag2_v17.Equals("1"))
                {
                    chkRP4.Checked = true;
                }
                else
                {
                    chkRP4.Checked = false;
                }
                if (RFlag2_v18.Equals("1"))
                {
                    chkRP3.Checked = true;
                }
                else
                {
                    chkRP3.Checked = false;
                }
                if (RFlag2_v19.Equals("1"))
                {
                    chkRP2.Checked = true;
                }
                else
                {
                    chkRP2.Checked = false;
                }
                if (RFlag2_v20.Equals("1"))
                {
                    chkRP1.Checked = true;
                }
                else
                {
                    chkRP1.Checked = false;
                }
                ModalPopupExtender1.Show();

            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Name Not Exist ')", true);
                this.ModalPopupExtender1.Show();
            }
        }
        
        /// <summary>
        /// Filters the category grid by name prefix; Load_SearchData falls back to the full list
        /// when nothing matches.
        /// </summary>
        protected void btnCateSearch_Click(object sender, EventArgs e)
        {
            Load_SearchData(BranchAlias, txtCateSearch.Text);
        }



        #region "Copy 2 All Tax"
        /// <summary>
        /// Copies the tax flags of the category last loaded into the popup, as staged in
        /// Session["RFlag1_Tax"], not the current check boxes; edits staged by Flag1Value sit in
        /// CTSettings and are not copied. "AllCategory" writes every category and "Custom" writes
        /// each category ticked in grdCopyTax; without a loaded category an alert asks for one.
        /// </summary>
        protected void btnCopy2Tax_Click(object sender, EventArgs e)
        { 
            if (cmbCopytoallTax.SelectedItem.Text== "AllCategory")
            {
                if (!String.IsNullOrEmpty(Session["RFlag1_Tax"] as string))
                {
                    ObjPL.Flag1 = Session["RFlag1_Tax"].ToString();
                    UpdateTaxValueToAll(ObjPL.Flag1);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' You Must Select Category For Tax Setting')", true);
                }
            }
            else if (cmbCopytoallTax.SelectedItem.Text == "Custom")
            {

                if (!String.IsNullOrEmpty(Session["RFlag1_Tax"] as string))
                {
                    grdCopyTax.Visible = true;
                    ObjPL.Flag1 = Session["RFlag1_Tax"].ToString();

                    string LastCategory = String.Empty;
                    string Category = String.Empty;
                    
                        // Each ticked row's lblCategoryNo1 text is used as the CategoryID. Each
                        // update registers its alert under the same key, so one message shows
                        // however many rows were updated.
                        foreach (GridViewRow row in grdCopyTax.Rows)
                        {
                            CheckBox cat = row.FindControl("chkSelect") as CheckBox;
                            if (cat.Checked)
                            {
                                Label lblID = (Label)row.FindControl("lblCategoryNo1");
                                CateVl = lblID.Text;
                                UpdateTaxValueCustom(ObjPL.Flag1, CateVl);


                            }
                    }

                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' You Must Select Category For Tax Setting')", true);
                }


            }
        }
        #endregion "Copy 2 All Tax"

        #region Copy 2 All Printer
        /// <summary>
        /// Same flow as btnCopy2Tax_Click for the printer string staged in
        /// Session["RFlag2_Printer"], with grdPrinter as the pick list for the Custom choice.
        /// </summary>
        protected void btnCopy2Printer_Click(object sender, EventArgs e)
        {

            if (cmbCopytoPrinter.SelectedItem.Text == "AllCategory")
            {
                if (!String.IsNullOrEmpty(Session["RFlag2_Printer"] as string))
                {
                    ObjPL.Flag2 = Session["RFlag2_Printer"].ToString();
                    UpdatePrinterVal(ObjPL.Flag2);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' You Must Select Category For Printer Setting')", true);
                }

            }
            else if (cmbCopytoPrinter.SelectedItem.Text == "Custom")
            {

                if (!String.IsNullOrEmpty(Session["RFlag2_Printer"] as string))
                {
                    grdCopyTax.Visible = true;
                    ObjPL.Flag2 = Session["RFlag2_Printer"].ToString();

                    string LastCategory = String.Empty;
                    string Category = String.Empty;
                    
                    foreach (GridViewRow row in grdPrinter.Rows)
                    {
                        CheckBox cat = row.FindControl("chkSelect") as CheckBox;
                        if (cat.Checked)
                        {
                            Label lblID = (Label)row.FindControl("lblCategoryNo1");
                            CateValue = lblID.Text;
                            UpdatePrinterValCustom(ObjPL.Flag2, CateValue);
                        }

                    }
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' You Must Select Category For Tax Setting')", true);
                }


            }
        }
        
        /// <summary>
        /// The statement has no WHERE clause, so every category in the branch schema gets this
        /// Flag1 and has DateCreated set to today; the alert appears only when at least one row
        /// changed.
        /// </summary>
        public void UpdateTaxValueToAll(string Flag1val)
        {
            string Qry = "update  " + BranchAlias + ".inventorycategories set Flag1='" + SqlEsc(Flag1val) + "',DateCreated='" + Curr_DateOnly + "' " ;
            K = ObjCloudMain.ExecuteNonQuery(Qry);
            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Tax Value Updated To All Category  ')", true);
            }
        }

        /// <summary>
        /// Same update limited to one CategoryID; btnCopy2Tax_Click calls it once for each ticked
        /// row.
        /// </summary>
        public void UpdateTaxValueCustom(string Flag1val, string CateId)
        {
            string Qry = "update  " + BranchAlias + ".inventorycategories set Flag1='" + SqlEsc(Flag1val) + "',DateCreated='" + Curr_DateOnly + "' where  CategoryID='" + SqlEsc(CateId) + "' ";

            K = ObjCloudMain.ExecuteNonQuery(Qry);
            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Tax Value Updated To Selected Category  ')", true);
            }
        }
        /// <summary>
        /// Writes Flag2 and today's DateCreated to every category in the schema, as
        /// UpdateTaxValueToAll does for Flag1.
        /// </summary>
        public void UpdatePrinterVal(string Flag2val)
        {
            string Qry = "update  " + BranchAlias + ".inventorycategories set Flag2='" + SqlEsc(Flag2val) + "',DateCreated='" + Curr_DateOnly + "' ";
            K = ObjCloudMain.ExecuteNonQuery(Qry);
            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Printer  Value Updated To All Category  ')", true);

            }
        }

        /// <summary>
        /// Writes Flag2 and today's DateCreated to one category; btnCopy2Printer_Click calls it
        /// once for each ticked row.
        /// </summary>
        public void UpdatePrinterValCustom(string Flag2val, string CateId)
        {
            string Qry = "update  " + BranchAlias + ".inventorycategories set Flag2='" + SqlEsc(Flag2val) + "',DateCreated='" + Curr_DateOnly + "' where  CategoryID='" + SqlEsc(CateId) + "' ";

            K = ObjCloudMain.ExecuteNonQuery(Qry);
            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Printer Value Updated To Selected Category  ')", true);
            }
        }
        #endregion Copy 2 All Printer


        /// <summary>
        /// "AllCategory" hides the pick list, "Custom" binds and shows it, "Select" hides it, and
        /// any other text changes nothing. grdCopyTax is bound only here, so its rows exist for
        /// btnCopy2Tax_Click only after Custom has been chosen.
        /// </summary>
        protected void cmbCopytoallTax_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbCopytoallTax.SelectedItem.Text == "AllCategory")
            {
                MPECopy2AllTax.Show();
                grdCopyTax.Visible = false;
            }
            else if (cmbCopytoallTax.SelectedItem.Text == "Custom")
            {
                MPECopy2AllTax.Show();
                grdCopyTax.Visible = true;
                LoadCateCopyTax();
            }
            else if (cmbCopytoallTax.SelectedItem.Text == "Select")
            {
                grdCopyTax.Visible = false;
            }
            else
            {
                
            }
        }

    /// <summary>
    /// Unlike the tax version, the printer popup is shown at both ends, so it stays open whatever
    /// text is chosen. grdPrinter is also bound once in Page_Load, so its rows exist before Custom
    /// is chosen.
    /// </summary>
    protected void cmbCopytoPrinter_SelectedIndexChanged(object sender, EventArgs e)
        {
            MPECopy2AllPrinter.Show();
            if (cmbCopytoPrinter.SelectedItem.Text == "AllCategory")
            {
                MPECopy2AllPrinter.Show();
                grdPrinter.Visible = false;
            }
            else if (cmbCopytoPrinter.SelectedItem.Text == "Custom")
            {
                MPECopy2AllPrinter.Show();
                grdPrinter.Visible = true;
                LoadCateCopyPrinter();
            }
            else if (cmbCopytoPrinter.SelectedItem.Text == "Select")
            {
                grdPrinter.Visible = false;
                MPECopy2AllPrinter.Show();
            }
            else
            {
                
            }
            MPECopy2AllPrinter.Show();
        }

        /// <summary>
        /// Lists categories whose name starts with SearchTxt, so "Bev" finds "Beverages"; an empty
        /// text matches every name. When nothing matches, the grid shows the full list from
        /// LoadCategoriesDataList instead of staying empty.
        /// </summary>
        public void Load_SearchData(string BranchNam, string SearchTxt)
        {
            string RegGrp1_BrowseDataList = "Select CategoryID,CategoryName  from   " + BranchNam + ".inventorycategories  where  CategoryName like '" + SqlEsc(SearchTxt) + "%' ;";
            DtCateoryList = ObjCloudMain.GetData_DT(RegGrp1_BrowseDataList);
            ModalPopupExtender1.Show();
            if (DtCateoryList.Rows.Count > 0)
            {
                grdCategory.DataSource = DtCateoryList;
                grdCategory.DataBind();
            }
            else
            {
                LoadCategoriesDataList();
            }
        }

        /// <summary>
        /// Adds a category when no category has exactly the typed name; if one does, nothing is
        /// written and no message appears. The new row uses the id from ObjSel.GetMax_CatID for
        /// both CategoryID and CategoryNumber, Active -1, and the flag strings staged by Flag1Value
        /// and Flag2Value, or zero strings of eight and twenty characters when none are staged.
        /// </summary>
        protected void btnSaveCategory_Click(object sender, EventArgs e)
        {
            // The name check runs on its own ConStr_Rds connection with a bound parameter, while
            // the insert itself goes through ObjCloudMain.
            MySqlConnection GConnectionRDS = new MySqlConnection(ConStr_Rds);
            GConnectionRDS.Open();
            string sql1 = "select CategoryName from " + BranchAlias + ".inventorycategories where  CategoryName  = @CategoryName";
            MySqlCommand cmd1 = new MySqlCommand(sql1, GConnectionRDS);
            cmd1.Parameters.AddWithValue("@CategoryName", txtCategoryName.Text);
            // ExecuteScalar returns null when no row matches, and Convert.ToString turns that null
            // into an empty string, so the empty-string test below means the name is free.
            CatValue = Convert.ToString(cmd1.ExecuteScalar());
            GConnectionRDS.Close();
            // Fetched before the duplicate test, so it is requested even when nothing will be
            // inserted.
            Grp1_Maxid = ObjSel.GetMax_CatID(BranchAlias);
            if (CatValue != "")
            {
            }
            else
            {
                string Active = "-1";
                string Updated = "0";
                string BranchUpdated = "0";
                string Fireindex = "0";
                // The staged flag strings are not removed here, so they also apply to the next
                // category saved or updated in the same session unless overwritten.
                string Cmd_Grp1 = "Insert into " + BranchAlias + ".inventorycategories(CategoryID,CategoryNumber,CategoryName,Description,DateCreated,Active,Updated,BranchUpdated,Flag1,Flag2,FireIndex)values(" + Grp1_Maxid + "," + Grp1_Maxid + " ,  '" + SqlEsc(txtCategoryName.Text) + "','" + SqlEsc(txtCategoryDescription.Text) + "','" + Curr_DateOnly + "'," + Active + "," + Updated + "," + BranchUpdated + ",'" + SqlEsc((Session["CTSettings"] ?? "00000000").ToString()) + "','" + SqlEsc((Session["CPSettings"] ?? "00000000000000000000").ToString()) + "','" + Fireindex + "') ";
                K = ObjCloudMain.ExecuteNonQuery(Cmd_Grp1);
                // Rebinds cmbCategoryName so the new category can be chosen in the inventory form;
                // the category browse grid is not rebound here.
                LoadCategoryList();
                txtCategoryName.Text = "";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Name Created ')", true);
                txtCategoryName.Text = "";
                txtCategoryDescription.Text = "";
                ModalPopupExtender1.Show();
            }


        }

        protected void btncancelnew_Click(object sender, EventArgs e)
        {
            ClearInvForm();
            mp1.Hide();
        }

        /// <summary>
        /// Resets the text boxes and lists of the inventory form and returns it to create mode,
        /// with btnSubmit visible, btnUpdateInv hidden and the id labels hidden. The tax and
        /// printer check boxes, their hidden strings and the text of lblInventoryID are left as
        /// they are.
        /// </summary>
        protected void ClearInvForm()
        {
            txtBarcode.Text = "";
            cmbCategoryName.SelectedIndex = 0;
            cmbClass.SelectedIndex = 0;
            txtInventoryName.Text = "";
            txtDescription.Text = "";
            cmbUnits.SelectedIndex = 0;
            txtPrice1.Text ="";
            txtPrice2.Text = "";
            txtPrice3.Text = "";
            txtPrice4.Text = "";
            txtReorder.Text = "";
            txtSafty.Text = "";
            txtMaximum.Text = "";
            txtStockCode.Text = "";
            cmbGroup1.SelectedIndex = 0;
            cmbGroup2.SelectedIndex = 0;
            cmbGroup3.SelectedIndex = 0;
            cmbGroup4.SelectedIndex = 0;
            cmbGroup5.SelectedIndex = 0;
            txtEffectiveDt.Text = "";
            LblInvIDCaption.Visible = false;
            lblInventoryID.Visible = false;
            btnSubmit.Visible = true;
            btnUpdateInv.Visible = false;
        }

        /// <summary>
        /// Adds a group1 entry unless a stored name starts with the typed text: with "Drinks"
        /// stored, typing "Drink" finds it and nothing is inserted, while "Drinks Hot" is inserted
        /// because "Drinks" does not start with it. The description is taken from the inventory
        /// form's txtDescription, and cmbGroup1 is rebound so the new name can be picked.
        /// </summary>
        protected void btnSave1_Click(object sender, EventArgs e)
        {
            MySqlConnection GConnectionRDS = new MySqlConnection(ConStr_Rds);
            GConnectionRDS.Open();
            string sql1 = "select GroupName from " + BranchAlias + ".group1 where  GroupName  like @GroupName";
            MySqlCommand cmd1 = new MySqlCommand(sql1, GConnectionRDS);
            // The trailing % makes the bound parameter a prefix pattern; quotes in the typed name
            // are passed as data, not as SQL.
            cmd1.Parameters.AddWithValue("@GroupName", txtGroupName.Text + "%");
            Grp1Value = Convert.ToString(cmd1.ExecuteScalar());
            GConnectionRDS.Close();
            Grp1_Maxid = ObjSel.GetMax_GrpID1(BranchAlias);
            if (Grp1Value != "")
            {

            }
            else
            {
                string Active = "-1";
                string Updated = "0";
                string BranchUpdated = "0";
                string Cmd_Grp1 = "Insert into " + BranchAlias + ".group1(GroupID,GroupName,Description,DateCreated,Active,Updated,BranchUpdated)values(" + Grp1_Maxid + ",'" + SqlEsc(txtGroupName.Text) + "','" + SqlEsc(txtDescription.Text) + "','" + Curr_DateOnly + "'," + Active + "," + Updated + "," + BranchUpdated + ") ";
                K = ObjCloudMain.ExecuteNonQuery(Cmd_Grp1);
                LoadGrp1();
                txtGroupName.Text = "";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Group Name Created ')", true);
            }
        }


        /// <summary>
        /// Same prefix check and insert as btnSave1_Click, for group2 with txtGroupName1 and
        /// cmbGroup2.
        /// </summary>
        protected void btnSave2_Click(object sender, EventArgs e)
        {
            MySqlConnection GConnectionRDS = new MySqlConnection(ConStr_Rds);
            GConnectionRDS.Open();
            string sql1 = "select GroupName from " + BranchAlias + ".group2 where  GroupName  like @GroupName";
            MySqlCommand cmd1 = new MySqlCommand(sql1, GConnectionRDS);
            cmd1.Parameters.AddWithValue("@GroupName", txtGroupName1.Text + "%");
            Grp2Value = Convert.ToString(cmd1.ExecuteScalar());
            GConnectionRDS.Close();
            Grp2_Maxid = ObjSel.GetMax_GrpID2(BranchAlias);
            if (Grp2Value != "")
            {

            }
            else
            {
                string Active = "-1";
                string Updated = "0";
                string BranchUpdated = "0";
                string Cmd_Grp2 = "Insert into " + BranchAlias + ".group2(GroupID,GroupName,Description,DateCreated,Active,Updated,BranchUpdated)values(" + Grp2_Maxid + ",'" + SqlEsc(txtGroupName1.Text) + "','" + SqlEsc(txtDescription.Text) + "','" + Curr_DateOnly + "'," + Active + "," + Updated + "," + BranchUpdated + ") ";
                K = ObjCloudMain.ExecuteNonQuery(Cmd_Grp2);
                LoadGrp2();
                txtGroupName1.Text = "";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Group Name Created ')", true);
            }
        }

        /// <summary>
        /// Stages the category tax string and then clears the tax boxes; the string waits in
        /// Session["CTSettings"] for btnUpdate_Click or btnSaveCategory_Click.
        /// </summary>
        protected void btnSaveTax_Click(object sender, EventArgs e)
        {
            Flag1Value();
            ResetCheckboxCT();
        }

        /// <summary>
        /// Stages the category printer string in Session["CPSettings"] and then clears the printer
        /// boxes.
        /// </summary>
        protected void btnSavePrinter_Click(object sender, EventArgs e)
        {
            Flag2Value();
            ResetCheckboxCP();
        }

        /// <summary>
        /// Stages the item printer string in HideInvenPrinter and Session["IPrinterSetting"], shows
        /// it in Label1, then clears the boxes. Flag2Value2 runs first, so the Session value read
        /// next is always set.
        /// </summary>
        protected void btnSavePrinter2_Click(object sender, EventArgs e)
        {
            Flag2Value2();
            PSett = Session["IPrinterSetting"].ToString();
            Label1.Text = Session["IPrinterSetting"].ToString();
            ResetCheckboxIP();
        }

        /// <summary>
        /// Stages the item tax string, then clears the tax boxes; the string stays in
        /// hidenInventoryTax until the item is saved or updated.
        /// </summary>
        protected void btnSaveTax2_Click(object sender, EventArgs e)
        {
            TaxValue2();
            ResetCheckboxIT();
        }
        /// <summary>
        /// Packs the eight item tax boxes into '1' and '0' characters in the order
        /// chk2InventoryCate, chk2Always, chk2TaxRate6, chk2TaxRate5, chk2TaxRate4, chk2TaxRate3,
        /// chk2scvc, chk2GST, so chk2GST alone gives "00000001". ShowInventory unpacks Flag1 in the
        /// same order.
        /// </summary>
        public void TaxValue2()
        {
            string[] RTax1 = new string[8];
            if (chk2InventoryCate.Checked == true) { RTax1[0] = "1"; }
            else { RTax1[0] = "0"; }
            if (chk2Always.Checked == true) { RTax1[1] = "1"; }
            else { RTax1[1] = "0"; }
            if (chk2TaxRate6.Checked == true) { RTax1[2] = "1"; }
            else { RTax1[2] = "0"; }
            if (chk2TaxRate5.Checked == true) { RTax1[3] = "1"; }
            else { RTax1[3] = "0"; }
            if (chk2TaxRate4.Checked == true) { RTax1[4] = "1"; }
            else { RTax1[4] = "0"; }
            if (chk2TaxRate3.Checked == true) { RTax1[5] = "1"; }
            else { RTax1[5] = "0"; }
            if (chk2scvc.Checked == true) { RTax1[6] = "1"; }
            else { RTax1[6] = "0"; }
            if (chk2GST.Checked == true) { RTax1[7] = "1"; }
            else { RTax1[7] = "0"; }
            StringBuilder joinflag1 = new StringBuilder();
            foreach (string flag1 in RTax1)
            {
                joinflag1.Append(flag1);
            }
            // Reopening mp1 keeps the inventory form on screen after the tax popup's postback.
            mp1.Show();
            hidenInventoryTax.Value = Convert.ToString(joinflag1);
            Session["ITaxSettings"] = hidenInventoryTax.Value;
            Label1.Text = Session["ITaxSettings"].ToString();
        }
        /// <summary>
        /// Packs the category tax boxes in the order txtCategoryNos_TextChanged unpacks them, so
        /// chkInvandCate and chkGstt ticked give "10000001". The string goes to
        /// Session["CTSettings"] for the category save and update handlers.
        /// </summary>
        public void Flag1Value()
        {
            string[] RTax1 = new string[8];
            if (chkInvandCate.Checked == true) { RTax1[0] = "1"; }
            else { RTax1[0] = "0"; }
            if (chkAlways.Checked == true) { RTax1[1] = "1"; }
            else { RTax1[1] = "0"; }
            if (chkTaxRate6.Checked == true) { RTax1[2] = "1"; }
            else { RTax1[2] = "0"; }
            if (chkTaxRate5.Checked == true) { RTax1[3] = "1"; }
            else { RTax1[3] = "0"; }
            if (chkTax4.Checked == true) { RTax1[4] = "1"; }
            else { RTax1[4] = "0"; }
            if (chkTax3.Checked == true) { RTax1[5] = "1"; }
            else { RTax1[5] = "0"; }
            if (chkScvc.Checked == true) { RTax1[6] = "1"; }
            else { RTax1[6] = "0"; }
            if (chkGstt.Checked == true) { RTax1[7] = "1"; }
            else { RTax1[7] = "0"; }
            StringBuilder joinflag1 = new StringBuilder();
            foreach (string flag1 in RTax1)
            {
                joinflag1.Append(flag1);
            }
            hideCategoryTax.Value = Convert.ToString(joinflag1);
            ModalPopupExtender1.Show();
            Session["CTSettings"] = joinflag1.ToString();
            Label1.Text = Session["CTSettings"].ToString();
        }
        /// <summary>
        /// Packs twenty category printer boxes: chkPrinterInven first, then chkRP19 down to chkRP1,
        /// so chkRP1 alone gives nineteen zeros followed by a one. The result goes to
        /// Session["CPSettings"] for the category save and update handlers.
        /// </summary>
        public void Flag2Value()
        {
            string[] RPrinter = new string[20];
            if (chkPrinterInven.Checked == true) { RPrinter[0] = "1"; }
            else { RPrinter[0] = "0"; }
            if (chkRP19.Checked == true) { RPrinter[1] = "1"; }
            else { RPrinter[1] = "0"; }
            if (chkRP18.Checked == true) { RPrinter[2] = "1"; }
            else { RPrinter[2] = "0"; }
            if (chkRP17.Checked == true) { RPrinter[3] = "1"; }
            else { RPrinter[3] = "0"; }
            if (chkRP16.Checked == true) { RPrinter[4] = "1"; }
            else { RPrinter[4] = "0"; }
            if (chkRP15.Checked == true) { RPrinter[5] = "1"; }
            else { RPrinter[5] = "0"; }
            if (chkRP14.Checked == true) { RPrinter[6] = "1"; }
            else { RPrinter[6] = "0"; }
            if (chkRP13.Checked == true) { RPrinter[7] = "1"; }
            else { RPrinter[7] = "0"; }
            if (chkRP12.Checked == true) { RPrinter[8] = "1"; }
            else { RPrinter[8] = "0"; }

            if (chkRP11.Checked == true) { RPrinter[9] = "1"; }
            else { RPrinter[9] = "0"; }
            if (chkRP10.Checked == true) { RPrinter[10] = "1"; }
            else { RPrinter[10] = "0"; }
            if (chkRP9.Checked == true) { RPrinter[11] = "1"; }
            else { RPrinter[11] = "0"; }
            if (chkRP8.Checked == true) { RPrinter[12] = "1"; }
            else { RPrinter[12] = "0"; }
            if (chkRP7.Checked == true) { RPrinter[13] = "1"; }
            else { RPrinter[13] = "0"; }
            if (chkRP6.Checked == true) { RPrinter[14] = "1"; }
            else { RPrinter[14] = "0"; }
            if (chkRP5.Checked == true) { RPrinter[15] = "1"; }
            else { RPrinter[15] = "0"; }
            if (chkRP4.Checked == true) { RPrinter[16] = "1"; }
            else { RPrinter[16] = "0"; }
            if (chkRP3.Checked == true) { RPrinter[17] = "1"; }
            else { RPrinter[17] = "0"; }
            if (chkRP2.Checked == true) { RPrinter[18] = "1"; }
            else { RPrinter[18] = "0"; }
            if (chkRP1.Checked == true) { RPrinter[19] = "1"; }
            else { RPrinter[19] = "0"; }
            StringBuilder joinflag2 = new StringBuilder();
            foreach (string flag2 in RPrinter)
            {
                joinflag2.Append(flag2);
            }
            ModalPopupExtender1.Show();
            Session["CPSettings"] = joinflag2.ToString();
            Label1.Text = Session["CPSettings"].ToString();
        }
        /// <summary>
        /// Same layout for the item printer boxes, with chk2Invoice2 first and then chk2RP19 down
        /// to chk2RP1; ShowInventory unpacks Flag2 in this order. PSett is assigned only after this
        /// call in btnSavePrinter2_Click, so Label1 receives null here and shows nothing until that
        /// handler sets it.
        /// </summary>
        public void Flag2Value2()
        {
            string[] RPrinter = new string[20];
            if (chk2Invoice2.Checked == true) { RPrinter[0] = "1"; }
            else { RPrinter[0] = "0"; }
            if (chk2RP19.Checked == true) { RPrinter[1] = "1"; }
            else { RPrinter[1] = "0"; }
            if (chk2RP18.Checked == true) { RPrinter[2] = "1"; }
            else { RPrinter[2] = "0"; }
            if (chk2RP17.Checked == true) { RPrinter[3] = "1"; }
            else { RPrinter[3] = "0"; }
            if (chk2RP16.Checked == true) { RPrinter[4] = "1"; }
            else { RPrinter[4] = "0"; }

            if (chk2RP15.Checked == true) { RPrinter[5] = "1"; }
            else { RPrinter[5] = "0"; }
            if (chk2RP14.Checked == true) { RPrinter[6] = "1"; }
            else { RPrinter[6] = "0"; }
            if (chk2RP13.Checked == true) { RPrinter[7] = "1"; }
            else { RPrinter[7] = "0"; }
            if (chk2RP12.Checked == true) { RPrinter[8] = "1"; }
            else { RPrinter[8] = "0"; }
            if (chk2RP11.Checked == true) { RPrinter[9] = "1"; }
            else { RPrinter[9] = "0"; }

            if (chk2RP10.Checked == true) { RPrinter[10] = "1"; }
            else { RPrinter[10] = "0"; }
            if (chk2RP9.Checked == true) { RPrinter[11] = "1"; }
            else { RPrinter[11] = "0"; }
            if (chk2RP8.Checked == true) { RPrinter[12] = "1"; }
            else { RPrinter[12] = "0"; }
            if (chk2RP7.Checked == true) { RPrinter[13] = "1"; }
            else { RPrinter[13] = "0"; }
            if (chk2RP6.Checked == true) { RPrinter[14] = "1"; }
            else { RPrinter[14] = "0"; }

            if (chk2RP5.Checked == true) { RPrinter[15] = "1"; }
            else { RPrinter[15] = "0"; }
            if (chk2RP4.Checked == true) { RPrinter[16] = "1"; }
            else { RPrinter[16] = "0"; }
            if (chk2RP3.Checked == true) { RPrinter[17] = "1"; }
            else { RPrinter[17] = "0"; }
            if (chk2RP2.Checked == true) { RPrinter[18] = "1"; }
            else { RPrinter[18] = "0"; }
            if (chk2RP1.Checked == true) { RPrinter[19] = "1"; }
            else { RPrinter[19] = "0"; }
            StringBuilder joinflag2 = new StringBuilder();
            foreach (string flag2 in RPrinter)
            {
                joinflag2.Append(flag2);
            }
            HideInvenPrinter.Value = Convert.ToString(joinflag2);
            Session["IPrinterSetting"] = HideInvenPrinter.Value;
            Label1.Text = PSett;
            
            mp1.Show();
            
            

        }

        #region Inv.Group3
        protected void btnSave3_Click(object sender, EventArgs e)
        {
            MySqlConnection GConnectionRDS = new MySqlConnection(ConStr_Rds);
            GConnectionRDS.Open();
            string sql1 = "select GroupName from " + BranchAlias + ".group3 where  GroupName  like @GroupName";
            MySqlCommand cmd1 = new MySqlCommand(sql1, GConnectionRDS);
            cmd1.Parameters.AddWithValue("@GroupName", txtGroupName3.Text + "%");
            Grp3Value = Convert.ToString(cmd1.ExecuteScalar());
            GConnectionRDS.Close();
            Grp3_Maxid = ObjSel.GetMax_GrpID3(BranchAlias);
            if (Grp3Value != "")
            {
            }
            else
            {
                string Active = "-1";
                string Updated = "0";
                string BranchUpdated = "0";
                string Cmd_Grp3 = "Insert into " + BranchAlias + ".group3(GroupID,GroupName,Description,DateCreated,Active,Updated,BranchUpdated)values(" + Grp3_Maxid + ",'" + SqlEsc(txtGroupName3.Text) + "','" + SqlEsc(txtDescription.Text) + "','" + Curr_DateOnly + "'," + Active + "," + Updated + "," + BranchUpdated + ") ";
                K = ObjCloudMain.ExecuteNonQuery(Cmd_Grp3);
                LoadGrp3();
                txtGroupName3.Text = "";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Group Name Created ')", true);
            }
        }
        #endregion Inv.Group3

        #region Inv.Group4
        protected void btnSave4_Click(object sender, EventArgs e)
        {
            MySqlConnection GConnectionRDS = new MySqlConnection(ConStr_Rds);
            GConnectionRDS.Open();
            string sql1 = "select GroupName from " + BranchAlias + ".group4 where  GroupName  like @GroupName";
            MySqlCommand cmd1 = new MySqlCommand(sql1, GConnectionRDS);
            cmd1.Parameters.AddWithValue("@GroupName", txtGroupName4.Text + "%");
            Grp4Value = Convert.ToString(cmd1.ExecuteScalar());
            GConnectionRDS.Close();
            Grp4_Maxid = ObjSel.GetMax_GrpID4(BranchAlias);
            if (Grp4Value != "")
            {
            }
            else
            {
                string Active = "-1";
                string Updated = "0";
                string BranchUpdated = "0";
                string Cmd_Grp4 = "Insert into " + BranchAlias + ".group4(GroupID,GroupName,Description,DateCreated,Active,Updated,BranchUpdated)values(" + Grp4_Maxid + ",'" + SqlEsc(txtGroupName4.Text) + "','" + SqlEsc(txtDescription.Text) + "','" + Curr_DateOnly + "'," + Active + "," + Updated + "," + BranchUpdated + ") ";
                K = ObjCloudMain.ExecuteNonQuery(Cmd_Grp4);
                LoadGrp4();
                txtGroupName4.Text = "";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Group Name Created ')", true);
            }
        }
        #endregion Inv.Group4

        #region Inv.Group5
        protected void btnSave5_Click(object sender, EventArgs e)
        {
            MySqlConnection GConnectionRDS = new MySqlConnection(ConStr_Rds);
            GConnectionRDS.Open();
            string sql1 = "select GroupName from " + BranchAlias + ".group5 where  GroupName  like @GroupName";
            MySqlCommand cmd1 = new MySqlCommand(sql1, GConnectionRDS);
            cmd1.Parameters.AddWithValue("@GroupName", txtGroupName5.Text + "%");
            Grp5Value = Convert.ToString(cmd1.ExecuteScalar());
            GConnectionRDS.Close();
            Grp5_Maxid = ObjSel.GetMax_GrpID5(BranchAlias);
            if (Grp5Value != "")
            {

            }
            else
            {
                string Active = "-1";
                string Updated = "0";
                string BranchUpdated = "0";
                string Cmd_Grp5 = "Insert into " + BranchAlias + ".group5(GroupID,GroupName,Description,DateCreated,Active,Updated,BranchUpdated)values(" + Grp5_Maxid + ",'" + SqlEsc(txtGroupName5.Text) + "','" + SqlEsc(txtDescription.Text) + "','" + Curr_DateOnly + "'," + Active + "," + Updated + "," + BranchUpdated + ") ";
                K = ObjCloudMain.ExecuteNonQuery(Cmd_Grp5);
                LoadGrp5();
                txtGroupName5.Text = "";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Group Name Created ')", true);
            }
        }
        #endregion  Inv.Group5

        /// <summary>
        /// DataBind replaces the items and the placeholder is inserted afterwards at index 0, with
        /// "Select Category" as both text and value, which is why handlers treat SelectedIndex 0 as
        /// no category chosen.
        /// </summary>
        public void LoadCategoryList()
        {
            cmbCategoryName.DataSource = ObjSel.Inv_CategoryList(BranchAlias);
            cmbCategoryName.DataTextField = "Description";
            cmbCategoryName.DataValueField = "CategoryID";
            cmbCategoryName.DataBind();
            cmbCategoryName.Items.Insert(0, "Select Category");

        }

        /// <summary>
        /// Uses the group name as both value and text and inserts an empty entry at index 0 whose
        /// value is also empty; saving writes the selected text, and ShowInventory selects a stored
        /// name by value, including an empty one.
        /// </summary>
        public void LoadGrp1()
        {
            cmbGroup1.DataSource = ObjSel.Inv_Grp1List(BranchAlias);
            cmbGroup1.DataValueField = "GroupName1";
            cmbGroup1.DataTextField = "GroupName1";
            cmbGroup1.DataBind();
            cmbGroup1.Items.Insert(0, "");
        }
        /// <summary>
        /// Same pattern as LoadGrp1 for group2.
        /// </summary>
        public void LoadGrp2()
        {
            cmbGroup2.DataSource = ObjSel.Inv_Grp2List(BranchAlias);
            cmbGroup2.DataValueField = "GroupName2";
            cmbGroup2.DataTextField = "GroupName2";
            cmbGroup2.DataBind();
            cmbGroup2.Items.Insert(0, "");
        }

        /// <summary>
        /// Same pattern as LoadGrp1 for group3.
        /// </summary>
        public void LoadGrp3()
        {
            cmbGroup3.DataSource = ObjSel.Inv_Grp3List(BranchAlias);
            cmbGroup3.DataValueField = "GroupName3";
            cmbGroup3.DataTextField = "GroupName3";
            cmbGroup3.DataBind();
            cmbGroup3.Items.Insert(0, "");
        }

        /// <summary>
        /// Same pattern as LoadGrp1 for group4.
        /// </summary>
        public void LoadGrp4()
        {
            cmbGroup4.DataSource = ObjSel.Inv_Grp4List(BranchAlias);
            cmbGroup4.DataValueField = "GroupName4";
            cmbGroup4.DataTextField = "GroupName4";
            cmbGroup4.DataBind();
            cmbGroup4.Items.Insert(0, "");
        }

        /// <summary>
        /// Same pattern as LoadGrp1 for group5.
        /// </summary>
        public void LoadGrp5()
        {
            cmbGroup5.DataSource = ObjSel.Inv_Grp5List(BranchAlias);
            cmbGroup5.DataValueField = "GroupName5";
            cmbGroup5.DataTextField = "GroupName5";
            cmbGroup5.DataBind();
            cmbGroup5.Items.Insert(0, "");
        }

        /// <summary>
        /// Creates an item unless ObjSel.CheckBarcode finds the barcode, in which case it alerts
        /// and clears the form. Empty price and level boxes count as zero. Three statements run in
        /// order: insert the item, insert its zero cost-average row so the inventory grid's inner
        /// join shows it, then record the id in runningnumber for the 'Inventory' module.
        /// </summary>
        public void SaveInventoryInfo()
        {
            MySqlConnection GConnectionRDS = new MySqlConnection(ConStr);
            GConnectionRDS.Open();
            // The barcode is checked before the id is fetched, so a duplicate barcode never
            // requests a running number.
            DTCheckBarcode = ObjSel.CheckBarcode(BranchAlias, txtBarcode.Text);

            if (DTCheckBarcode.Rows.Count != 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Item already existing in the system ')", true);
                ClearInvForm();
            }
            else
            {
                // The id is read before the inserts and written back to runningnumber only after
                // both of them.
                ObjPL.InventoryId = ObjSel.GetMax_RunningNo(BranchAlias);
                ObjPL.Units = cmbUnits.SelectedItem.Text;

                if (txtPrice1.Text == "")
                {
                    ObjPL.Price1 = 0;
                }
                else
                {
                    // Convert.ToDecimal parses with the current culture; text that is not a number
                    // throws FormatException and stops the save before any SQL runs.
                    ObjPL.Price1 = Convert.ToDecimal(txtPrice1.Text);
                }
                 if (txtPrice2.Text == "")
                {
                    ObjPL.Price2 = 0;
                }
                else
                {
                    ObjPL.Price2 = Convert.ToDecimal(txtPrice2.Text);
                }
                 if (txtPrice3.Text == "")
                {
                    ObjPL.Price3 = 0;
                }
                else
                {
                    ObjPL.Price3 = Convert.ToDecimal(txtPrice3.Text);
                }
                 if (txtPrice4.Text == "")
                {
                    ObjPL.Price4 = 0;
                }
                else
                {
                    ObjPL.Price4 = Convert.ToDecimal(txtPrice4.Text);
                }
                if (txtReorder.Text == "")
                {
                    ObjPL.ReoderLevel =0;
                }
                else
                {
                    // Levels are parsed as Int64, so a value such as "2.5" throws FormatException.
                    ObjPL.ReoderLevel = Convert.ToInt64(txtReorder.Text);
                }
                if (txtSafty.Text == "")
                {
                    ObjPL.SaftyLevel = 0;
                }
                else
                {
                    ObjPL.SaftyLevel = Convert.ToInt64(txtSafty.Text);
                }
                if (txtMaximum.Text == "")
                {
                    ObjPL.MaixmumLevel =0;
                }
                else
                {
                    ObjPL.MaixmumLevel = Convert.ToInt64(txtMaximum.Text);
                }

                // When the tax popup was not saved for this form, the string is built now from
                // whatever the check boxes show; the printer string is handled the same way.
                if (hidenInventoryTax.Value == "")
                {
                    TaxValue2();
                }
                if (HideInvenPrinter.Value == "")
                {
                    Flag2Value2();
                }
                // Text values are escaped and quoted, while prices and levels go in unquoted
                // through ToString. Fixed literals set NoPriceShift 0, Active -1, Updated 0, a
                // single-space Notes and BranchUpdated 0.
                string Cmd = "insert into " + BranchAlias + ".inventory(InventoryID,BarCode,InventoryName,Description,CategoryID,Class,Unit,Price,  Price2,Price3,Price4,DateCreated,Group1,Group2,Group3,Group4,Group5,NoPriceShift,Active,Updated,  Notes,BranchUpdated,StockCode,Flag1,Flag2,ReorderLevel,MaxiumLevel,SafetyLevel)  values (" + ObjPL.InventoryId + "  ,'" + SqlEsc(txtBarcode.Text) + "', '" + SqlEsc(txtInventoryName.Text) + "','" + SqlEsc(txtDescription.Text) + "','" + SqlEsc(cmbCategoryName.SelectedValue) + "',   '" + SqlEsc(cmbClass.SelectedItem.Value) + "' , '" + SqlEsc(ObjPL.Units) + "'," + ObjPL.Price1.ToString() + "," + ObjPL.Price2.ToString() + "," + ObjPL.Price3.ToString() + "," + ObjPL.Price4.ToString() + ",'" + Curr_DateOnly + "','" + SqlEsc(cmbGroup1.SelectedItem.Text) + "','" + SqlEsc(cmbGroup2.SelectedItem.Text) + "',  '" + SqlEsc(cmbGroup3.SelectedItem.Text) + "','" + SqlEsc(cmbGroup4.SelectedItem.Text) + "','" + SqlEsc(cmbGroup5.SelectedItem.Text) + "',0,-1,0,' ',0, '" + SqlEsc(txtStockCode.Text) + "', '" + SqlEsc(hidenInventoryTax.Value) + "','" + SqlEsc(HideInvenPrinter.Value) + "'," + ObjPL.ReoderLevel.ToString() + " ," + ObjPL.MaixmumLevel.ToString()  + "," + ObjPL.SaftyLevel.ToString() + ");";
                K = ObjCloudMain.ExecuteNonQuery(Cmd);

                // Starts the item with zero quantities and cost, giving it the cost-average row
                // that the inventory grid's inner join and btnAdjustStockSubmit_Click's quantity
                // update rely on.
                string RegCommCost = "INSERT INTO " + BranchAlias + ".inventorycostaverage(`InventoryID`, `PQuantity`, `PAmount`, `CutQuantity`, `CutAmount`, `UnitCost`, `RetailQty`, `RetailAmount`)VALUES (" + ObjPL.InventoryId + ",'0.0000','0.0000','0.0000','0.0000','0.0000','0','0.0000');";
                L = ObjCloudMain.ExecuteNonQuery(RegCommCost);


                string RegCommInv = "update " + BranchAlias + ".runningnumber set RunningNo=" + ObjPL.InventoryId + "   where ModuleName='Inventory';";
                U = ObjCloudMain.ExecuteNonQuery(RegCommInv);
            }
            GConnectionRDS.Close();

        }

        /// <summary>
        /// Writes the form back to the item whose id ShowInventory placed in lblInventoryID; the
        /// barcode, creation date and cost-average row are left unchanged. Empty numeric boxes
        /// become zero as in SaveInventoryInfo, and unstaged tax or printer strings are built from
        /// the current check boxes, which ShowInventory filled from the stored flags.
        /// </summary>
        public void UpdateInventoryInfo()
        {
            MySqlConnection GConnectionRDS = new MySqlConnection(ConStr);
            GConnectionRDS.Open();
            
                  // lblInventoryID keeps the text ShowInventory set across postbacks; ClearInvForm
                  // hides the label but leaves that text.
                  ObjPL.InventoryId = lblInventoryID.Text;
                ObjPL.Units = cmbUnits.SelectedItem.Text;
     
                if (txtPrice1.Text == "")
                {
                    ObjPL.Price1 = 0;
                }
                else
                {
                    ObjPL.Price1 = Convert.ToDecimal(txtPrice1.Text);
                }
                 if (txtPrice2.Text == "")
                {
                    ObjPL.Price2 = 0;
                }
                else
                {
                    ObjPL.Price2 = Convert.ToDecimal(txtPrice2.Text);
                }
                 if (txtPrice3.Text == "")
                {
                    ObjPL.Price3 = 0;
                }
                else
                {
                    ObjPL.Price3 = Convert.ToDecimal(txtPrice3.Text);
                }
                 if (txtPrice4.Text == "")
                {
                    ObjPL.Price4 = 0;
                }
                else
                {
                    ObjPL.Price4 = Convert.ToDecimal(txtPrice4.Text);
                }
                if (txtReorder.Text == "")
                {
                    ObjPL.ReoderLevel =0;
                }
                else
                {
                    ObjPL.ReoderLevel = Convert.ToInt64(txtReorder.Text);
                }
                if (txtSafty.Text == "")
                {
                    ObjPL.SaftyLevel = 0;
                }
                else
                {
                    ObjPL.SaftyLevel = Convert.ToInt64(txtSafty.Text);
                }
                if (txtMaximum.Text == "")
                {
                    ObjPL.MaixmumLevel = 0;
                }
                else
                {
                    ObjPL.MaixmumLevel = Convert.ToInt64(txtMaximum.Text);
                }

            if (hidenInventoryTax.Value == "")
            {
                TaxValue2();
            }

            if(HideInvenPrinter.Value =="")
            {
                Flag2Value2();
            }
            // Only the row with this id changes, and the barcode column is not in the SET list, so
            // editing the barcode box does not change the stored item.
            string sqlupdateQry = "Update " + BranchAlias + ".Inventory Set InventoryName='" + SqlEsc(txtInventoryName.Text) + "', Description='" + SqlEsc(txtDescription.Text) + "', CategoryID='" + SqlEsc(cmbCategoryName.SelectedValue) + "',  Class='" + SqlEsc(cmbClass.SelectedItem.Value) + "',Unit='" + SqlEsc(ObjPL.Units) + "',Price=" + ObjPL.Price1.ToString() + ",Price2=" + ObjPL.Price2.ToString() + ",Price3=" + ObjPL.Price3.ToString() + ", Price4=" + ObjPL.Price4.ToString() + ", Group1='" + SqlEsc(cmbGroup1.SelectedItem.Text) + "',Group2='" + SqlEsc(cmbGroup2.SelectedItem.Text) + "',  Group3='" + SqlEsc(cmbGroup3.SelectedItem.Text) + "',Group4='" + SqlEsc(cmbGroup4.SelectedItem.Text) + "',Group5='" + SqlEsc(cmbGroup5.SelectedItem.Text) + "',  StockCode='" + SqlEsc(txtStockCode.Text) + "',Flag1='" + SqlEsc(hidenInventoryTax.Value) + "',Flag2='" + SqlEsc(HideInvenPrinter.Value) + "',ReorderLevel=" + ObjPL.ReoderLevel.ToString() + ",MaxiumLevel=" + ObjPL.MaixmumLevel.ToString() + ",SafetyLevel=" + ObjPL.SaftyLevel.ToString() + "  Where InventoryID='" + SqlEsc(ObjPL.InventoryId) + "' ";
                K = ObjCloudMain.ExecuteNonQuery(sqlupdateQry);
            GConnectionRDS.Close();
           
        }

        #region Search
        /// <summary>
        /// Shows only items whose barcode equals the typed text exactly; an empty box searches for
        /// an empty barcode rather than listing everything, unlike the name and id searches.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            string sqlQry = "select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from " + BranchAlias + ".inventory as I  join " + BranchAlias + ".inventorycategories  as c ON I.Categoryid=c.categoryid  join " + BranchAlias + ".inventorycostaverage ic on ic.inventoryid=i.inventoryid where  I.barcode='" + SqlEsc(txtBarcodesearch.Text) + "'   group by i.inventoryid  order by i.inventoryid;";
            Dt2 = ObjCloudMain.GetData_DT(sqlQry);
            grdInventoryView.DataSource = Dt2;
            grdInventoryView.DataBind();
        }

        /// <summary>
        /// Lists items whose name starts with the typed text; clearing the box restores the full
        /// list.
        /// </summary>
        protected void txtInventoryNameSearch_TextChanged(object sender, EventArgs e)
        {
            if (txtInventoryNameSearch.Text != "")
            {
                string srh2 = txtInventoryNameSearch.Text + "%";
                string sqlQry = "select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from " + BranchAlias + ".inventory as I  join " + BranchAlias + ".inventorycategories  as c ON I.Categoryid=c.categoryid  join " + BranchAlias + ".inventorycostaverage ic on ic.inventoryid=i.inventoryid where  I.InventoryName like '" + SqlEsc(srh2) + "'   group by i.inventoryid  order by i.inventoryid;";
                Dt2 = ObjCloudMain.GetData_DT(sqlQry);
                grdInventoryView.DataSource = Dt2;
                grdInventoryView.DataBind();
            }
            else
            {
                LoadInventoryview();
            }

        }

        /// <summary>
        /// Looks up a single item by exact id; clearing the box restores the full list.
        /// </summary>
        protected void txtInventoryid_TextChanged(object sender, EventArgs e)
        {
            if (txtInventoryid.Text != "")
            {
                string sqlQry = "select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from " + BranchAlias + ".inventory as I  join " + BranchAlias + ".inventorycategories  as c ON I.Categoryid=c.categoryid  join " + BranchAlias + ".inventorycostaverage ic on ic.inventoryid=i.inventoryid where  i.inventoryid='" + SqlEsc(txtInventoryid.Text) + "'   group by i.inventoryid  order by i.inventoryid;";
                DT = ObjCloudMain.GetData_DT(sqlQry);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else
            {
                LoadInventoryview();
            }

        }
        /// <summary>
        /// Each sort event fetches the data again and toggles the direction inside
        /// LoadInventoryview.
        /// </summary>
        protected void OnSorting(object sender, GridViewSortEventArgs e)
        {
            LoadInventoryview(e.SortExpression);
        }

        #endregion
        /// <summary>
        /// Clears the item printer boxes after their string is staged, so the popup opens blank
        /// until ShowInventory fills it again.
        /// </summary>
        public void ResetCheckboxIP()
        {
            chk2Invoice2.Checked = false;
            chk2RP19.Checked = false;
            chk2RP18.Checked = false;
            chk2RP17.Checked = false;
            chk2RP16.Checked = false;
            chk2RP15.Checked = false;
            chk2RP14.Checked = false;
            chk2RP13.Checked = false;
            chk2RP12.Checked = false;
            chk2RP11.Checked = false;
            chk2RP10.Checked = false;
            chk2RP9.Checked = false;
            chk2RP8.Checked = false;
            chk2RP7.Checked = false;
            chk2RP6.Checked = false;
            chk2RP5.Checked = false;
            chk2RP4.Checked = false;
            chk2RP3.Checked = false;
            chk2RP2.Checked = false;
            chk2RP1.Checked = false;

        }
        /// <summary>
        /// Clears the item tax boxes after their string is staged in hidenInventoryTax.
        /// </summary>
        public void ResetCheckboxIT()
        {
            chk2InventoryCate.Checked = false;
            chk2Always.Checked = false;
            chk2TaxRate6.Checked = false;
            chk2TaxRate5.Checked = false;
            chk2TaxRate4.Checked = false;
            chk2TaxRate3.Checked = false;
            chk2scvc.Checked = false;
            chk2GST.Checked = false;

        }
        /// <summary>
        /// Clears the category tax boxes after Flag1Value has staged their string in Session.
        /// </summary>
        public void ResetCheckboxCT()
        {
            chkInvandCate.Checked = false;
            chkAlways.Checked = false;
            chkTaxRate6.Checked = false;
            chkTaxRate5.Checked = false;
            chkTax4.Checked = false;
            chkTax3.Checked = false;
            chkScvc.Checked = false;
            chkGstt.Checked = false;

        }
        /// <summary>
        /// Clears the category printer boxes after Flag2Value has staged their string in Session.
        /// </summary>
        public void ResetCheckboxCP()
        {
            chkPrinterInven.Checked = false;
            chkRP19.Checked = false;
            chkRP18.Checked = false;
            chkRP17.Checked = false;
            chkRP16.Checked = false;
            chkRP15.Checked = false;
            chkRP14.Checked = false;
            chkRP13.Checked = false;
            chkRP12.Checked = false;
            chkRP11.Checked = false;
            chkRP10.Checked = false;
            chkRP9.Checked = false;
            chkRP8.Checked = false;
            chkRP7.Checked = false;
            chkRP6.Checked = false;
            chkRP5.Checked = false;
            chkRP4.Checked = false;
            chkRP3.Checked = false;
            chkRP2.Checked = false;
            chkRP1.Checked = false;
        }
        /// <summary>
        /// Binds the category browse grid with the full list from ObjSel.GetCategoryList;
        /// Load_SearchData also calls it when a search finds nothing.
        /// </summary>
        public void LoadCategoriesDataList()
        {
            DtCateoryList = ObjSel.GetCategoryList(BranchAlias);
            grdCategory.DataSource = DtCateoryList;
            grdCategory.DataBind();
        }

        /// <summary>
        /// Binds the same category list into the Custom pick list for copying tax flags; only
        /// cmbCopytoallTax_SelectedIndexChanged calls it.
        /// </summary>
        public void LoadCateCopyTax()
        {
            DtCateoryList = ObjSel.GetCategoryList(BranchAlias);
            grdCopyTax.DataSource = DtCateoryList;
            grdCopyTax.DataBind();
        }
        /// <summary>
        /// Binds the category list for copying printer flags; it runs on the first request and
        /// again when Custom is chosen.
        /// </summary>
        public void LoadCateCopyPrinter()
        {
            DtCate_Printer = ObjSel.GetCategoryList(BranchAlias);
            grdPrinter.DataSource = DtCate_Printer;
            grdPrinter.DataBind();
        }
        /// <summary>
        /// Loads the category of the clicked grid row into the popup, doing the same unpacking as
        /// txtCategoryNos_TextChanged but starting from the row's lblCategoryNo1 text. There is no
        /// test for an empty result, so if ReadCategoryByNo returns no row, Rows[0] throws.
        /// </summary>
        protected void grdCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
                btnSaveCategory.Enabled = false;
                btnSaveCategory.CssClass = "btn btn-space btn-secondary";

                btnUpdate.Enabled = true;
                btnUpdate.CssClass = "btn btn-space btn-secondary";
                RCateYNo = ((Label)grdCategory.SelectedRow.FindControl("lblCategoryNo1")).Text;
            txtCategoryNos.Text = RCateYNo;

                DTCategorydl = ObjSel.ReadCategoryByNo(BranchAlias, txtCategoryNos.Text);

                RCategoryNo = DTCategorydl.Rows[0]["CategoryNumber"].ToString();
                 RCategoryName = DTCategorydl.Rows[0]["CategoryName"].ToString();
                 RCate_Descp = DTCategorydl.Rows[0]["Description"].ToString();
                 RActive_Stauts = DTCategorydl.Rows[0]["Active"].ToString();
                 RUpdate_Status = DTCategorydl.Rows[0]["Updated"].ToString();
                 RBranch_Update = DTCategorydl.Rows[0]["BranchUpdated"].ToString();

                RFlag1_Tax= DTCategorydl.Rows[0]["Flag1"].ToString();
                RFlag2_Printer = DTCategorydl.Rows[0]["Flag2"].ToString();
            RFireIndex = DTCategorydl.Rows[0]["FireIndex"].ToString();

                txtCategoryNos.Text = RCateYNo;
                txtCategoryName.Text = RCategoryName;
                txtCategoryDescription.Text = RCate_Descp;
            ModalPopupExtender1.Show();

            Session["RFlag1_Tax"] = RFlag1_Tax;
                Session["RFlag2_Printer"] = RFlag2_Printer;
            
                // Same length and position rules as in txtCategoryNos_TextChanged: at least eight
                // tax characters and twenty printer characters, each mapped to the same check box.
                char[] RFlag1chars = RFlag1_Tax.ToCharArray();
                string RFlag1_v1 = RFlag1chars[0].ToString();
                string RFlag1_v2 = RFlag1chars[1].ToString();
                string RFlag1_v3 = RFlag1chars[2].ToString();
                string RFlag1_v4 = RFlag1chars[3].ToString();
                string RFlag1_v5 = RFlag1chars[4].ToString();
                string RFlag1_v6 = RFlag1chars[5].ToString();
                string RFlag1_v7 = RFlag1chars[6].ToString();
                string RFlag1_v8 = RFlag1chars[7].ToString();
            if (RFlag1_Tax != "00000000")
            {
                imgTaxSetting.BackColor = Color.Green;
                chkT.Checked = true;
            }
            else
            {
                imgTaxSetting.BackColor = Color.White;
                chkT.Checked = false;
            }
            if (RFlag1_v1.Equals("1"))
                {
                    chkInvandCate.Checked = true;
                }
                else
                {
                    chkInvandCate.Checked = false;
                }
            if (RFlag1_v2.Equals("1")) 
            {
                chkAlways.Checked = true;
            }
            else
            {
                chkAlways.Checked = false;
            }
            if (RFlag1_v3.Equals("1"))
            {
                chkTaxRate6.Checked = true;
            }
            else
            {
                chkTaxRate6.Checked = false;
            }
            if (RFlag1_v4.Equals("1"))
            {
                chkTaxRate5.Checked = true;
            }
            else
            {
                chkTaxRate5.Checked = false;
            }
            if (RFlag1_v5.Equals("1"))
            {
                chkTax4.Checked = true;
            }
            else
            {
                chkTax4.Checked = false;
            }
            if (RFlag1_v6.Equals("1"))
            {
                chkTax3.Checked = true;
            }
            else
            {
                chkTax3.Checked = false;
            }
            if (RFlag1_v7.Equals("1"))
            {
                chkScvc.Checked = true;
            }
            else
            {
                chkScvc.Checked = false;
            }
            if (RFlag1_v8.Equals("1"))
            {
                chkGstt.Checked = true;
            }
            else
            {
                chkGstt.Checked = false;
            }
            /* ---------------- Printer Setting  ---------------------------- */

            if (RFlag2_Printer != "00000000000000000000")
            {
                ImgPrintsetting.BackColor = Color.Green;
                chkP.Checked = true;
            }
            else
            {
                ImgPrintsetting.BackColor = Color.White;
                chkP.Checked = false;
            }
            char[] Flag2chars = RFlag2_Printer.ToCharArray();
                string RFlag2_v1 = RFlag2_Printer[0].ToString();
                string RFlag2_v2 = RFlag2_Printer[1].ToString();
                string RFlag2_v3 = RFlag2_Printer[2].ToString();
                string RFlag2_v4 = RFlag2_Printer[3].ToString();
                string RFlag2_v5 = RFlag2_Printer[4].ToString();
                string RFlag2_v6 = RFlag2_Printer[5].ToString();
                string RFlag2_v7 = RFlag2_Printer[6].ToString();
                string RFlag2_v8 = RFlag2_Printer[7].ToString();
                string RFlag2_v9 = RFlag2_Printer[8].ToString();
                string RFlag2_v10 = RFlag2_Printer[9].ToString();
                string RFlag2_v11 = RFlag2_Printer[10].ToString();
                string RFlag2_v12 = RFlag2_Printer[11].ToString();
                string RFlag2_v13 = RFlag2_Printer[12].ToString();
                string RFlag2_v14 = RFlag2_Printer[13].ToString();
                string RFlag2_v15 = RFlag2_Printer[14].ToString();
                string RFlag2_v16 = RFlag2_Printer[15].ToString();
                string RFlag2_v17 = RFlag2_Printer[16].ToString();
                string RFlag2_v18 = RFlag2_Printer[17].ToString();
                string RFlag2_v19 = RFlag2_Printer[18].ToString();
                string RFlag2_v20 = RFlag2_Printer[19].ToString();



                if (RActive_Stauts == "-1")
                {
                    chkActiveStatus.Checked = true;
                }
                else
                {
                    chkActiveStatus.Checked = false;
                }
                if (RFlag2_v1.Equals("1"))
                {
                    chkPrinterInven.Checked = true;
                }
                else
                {
                    chkPrinterInven.Checked = false;
                }
                if (RFlag2_v2.Equals("1"))
                {
                    chkRP19.Checked = true;
                }
                else
                {
                    chkRP19.Checked = false;
                }
                if (RFlag2_v3.Equals("1"))
                {
                    chkRP18.Checked = true;
                }
                else
                {
                    chkRP18.Checked = false;
                }
                if (RFlag2_v4.Equals("1"))
                {
                    chkRP17.Checked = true;
                }
                else
                {
                    chkRP17.Checked = false;
                }
                if (RFlag2_v5.Equals("1"))
                {
                    chkRP16.Checked = true;
                }
                else
                {
                    chkRP16.Checked = false;
                }
                if (RFlag2_v6.Equals("1"))
                {
                    chkRP15.Checked = true;
                }
                else
                {
                    chkRP15.Checked = false;
                }
                if (RFlag2_v7.Equals("1"))
                {
                    chkRP14.Checked = true;
                }
                else
                {
                    chkRP14.Checked = false;
                }
                if (RFlag2_v8.Equals("1"))
                {
                    chkRP13.Checked = true;
                }
                else
                {
                    chkRP13.Checked = false;
                }
                if (RFlag2_v9.Equals("1"))
                {
                    chkRP12.Checked = true;
                }
                else
                {
                    chkRP12.Checked = false;
                }
                if (RFlag2_v10.Equals("1"))
                {
                    chkRP11.Checked = true;
                }
                else
                {
                    chkRP11.Checked = false;
                }
                if (RFlag2_v11.Equals("1"))
                {
                    chkRP10.Checked = true;
                }
                else
                {
                    chkRP10.Checked = false;
                }
                if (RFlag2_v12.Equals("1"))
                {
                    chkRP9.Checked = true;
                }
                else
                {
                    chkRP9.Checked = false;
                }
                if (RFlag2_v13.Equals("1"))
                {
                    chkRP8.Checked = true;
                }
                else
                {
                    chkRP8.Checked = false;
                }
                if (RFlag2_v14.Equals("1"))
                {
                    chkRP7.Checked = true;
                }
                else
                {
                    chkRP7.Checked = false;
                }
                if (RFlag2_v15.Equals("1"))
                {
                    chkRP6.Checked = true;
                }
                else
                {
                    chkRP6.Checked = false;
                }
                if (RFlag2_v16.Equals("1"))
                {
                    chkRP5.Checked = true;
                }
                else
                {
                    chkRP5.Checked = false;
                }
                if (RFlag2_v17.Equals("1"))
                {
                    chkRP4.Checked = true;
                }
                else
                {
                    chkRP4.Checked = false;
                }
                if (RFlag2_v18.Equals("1"))
                {
                    chkRP3.Checked = true;
                }
                else
                {
                    chkRP3.Checked = false;
                }
                if (RFlag2_v19.Equals("1"))
                {
                    chkRP2.Checked = true;
                }
                else
                {
                    chkRP2.Checked = false;
                }
                if (RFlag2_v20.Equals("1"))
                {
                    chkRP1.Checked = true;
                }
                else
                {
                    chkRP1.Checked = false;
                }

            ModalPopupExtender1.Show();

        }

        /// <summary>
        /// Loads an item by the barcode typed in the form and switches the form to edit mode. When
        /// none is found, the alert is shown and ClearInvForm empties the form, barcode included,
        /// and returns it to create mode.
        /// </summary>
        protected void btnSearchBarcode_Click(object sender, ImageClickEventArgs e)
        {
            // DTInvInfo must be filled in this same request before ShowInventory reads its first
            // row.
            DTInvInfo = ObjSel.GetInvInfo(BranchAlias, txtBarcode.Text);

            if (DTInvInfo.Rows.Count == 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Item not found, please enter valid Barcode ')", true);
                ClearInvForm();
            }
            else
            {
                ShowInventory();
                btnSubmit.Visible = false;
                btnUpdateInv.Visible = true; 
            }
        }

        /// <summary>
        /// Copies the first row of DTInvInfo into the form and its check boxes. The barcode box is
        /// not touched, so it keeps the text used for the search; Flag1 needs eight characters and
        /// Flag2 twenty, or the indexing throws.
        /// </summary>
        public void ShowInventory()
        {
            GInventoryID = DTInvInfo.Rows[0]["InventoryID"].ToString();
            GInventoryName = DTInvInfo.Rows[0]["InventoryName"].ToString();
            GDescription = DTInvInfo.Rows[0]["Description"].ToString();
            GCategoryID = DTInvInfo.Rows[0]["CategoryID"].ToString();
            GClass = DTInvInfo.Rows[0]["Class"].ToString();
            GUnit = DTInvInfo.Rows[0]["Unit"].ToString();
            GPrice = DTInvInfo.Rows[0]["Price"].ToString();
            GPrice2 = DTInvInfo.Rows[0]["Price2"].ToString();
            GPrice3 = DTInvInfo.Rows[0]["Price3"].ToString();
            GPrice4 = DTInvInfo.Rows[0]["Price4"].ToString();
         
            GGroup1 = DTInvInfo.Rows[0]["Group1"].ToString();
            GGroup2 = DTInvInfo.Rows[0]["Group2"].ToString();
            GGroup3 = DTInvInfo.Rows[0]["Group3"].ToString();
            GGroup4 = DTInvInfo.Rows[0]["Group4"].ToString();
            GGroup5 = DTInvInfo.Rows[0]["Group5"].ToString();
            GFlag1= DTInvInfo.Rows[0]["Flag1"].ToString();
            GFlag2= DTInvInfo.Rows[0]["Flag2"].ToString();
            GReorderLevel= DTInvInfo.Rows[0]["ReorderLevel"].ToString();
            GMaximumLevel= DTInvInfo.Rows[0]["MaxiumLevel"].ToString();
            GSafetyLevel= DTInvInfo.Rows[0]["SafetyLevel"].ToString();
            
            LblInvIDCaption.Visible = true;
            lblInventoryID.Visible = true;
            lblInventoryID.Text = GInventoryID;
            txtInventoryName.Text = GInventoryName;
            txtDescription.Text = GDescription;
            // Lists are matched by value: FindByValue returns null for an unknown value, IndexOf
            // then gives -1, and the list is left with no selection, so a stored value missing
            // from the list is not shown.
            cmbCategoryName.SelectedIndex = cmbCategoryName.Items.IndexOf(cmbCategoryName.Items.FindByValue(GCategoryID));
            cmbClass.SelectedIndex  = cmbClass.Items.IndexOf(cmbClass.Items.FindByValue(GClass));
            cmbUnits.SelectedIndex  = cmbUnits.Items.IndexOf(cmbUnits.Items.FindByValue(GUnit));
            txtPrice1.Text = GPrice;
            txtPrice2.Text = GPrice2;
            txtPrice3.Text = GPrice3;
            txtPrice4.Text = GPrice4;
            cmbGroup1.SelectedIndex = cmbGroup1.Items.IndexOf(cmbGroup1.Items.FindByValue(GGroup1));
            cmbGroup2.SelectedIndex = cmbGroup2.Items.IndexOf(cmbGroup2.Items.FindByValue(GGroup2));
            cmbGroup3.SelectedIndex  = cmbGroup3.Items.IndexOf(cmbGroup3.Items.FindByValue(GGroup3));
            cmbGroup4.SelectedIndex  = cmbGroup4.Items.IndexOf(cmbGroup4.Items.FindByValue(GGroup4));
            cmbGroup5.SelectedIndex  = cmbGroup5.Items.IndexOf(cmbGroup5.Items.FindByValue(GGroup5));
            // Unpacked in the order TaxValue2 packs them; "01000000", for example, ticks only
            // chk2Always.
            char[] Flag1chars = GFlag1.ToCharArray();
            string GFlag1_v1 = Flag1chars[0].ToString();
            string GFlag1_v2 = Flag1chars[1].ToString();
            string GFlag1_v3 = Flag1chars[2].ToString();
            string GFlag1_v4 = Flag1chars[3].ToString();
            string GFlag1_v5 = Flag1chars[4].ToString();
            string GFlag1_v6 = Flag1chars[5].ToString();
            string GFlag1_v7 = Flag1chars[6].ToString();
            string GFlag1_v8 = Flag1chars[7].ToString();

            if (GFlag1_v1.Equals("1"))
                {
                    chk2InventoryCate.Checked = true;
                }
                else
                {
                    chk2InventoryCate.Checked = false;
                }
            if (GFlag1_v2.Equals("1"))
            {
                chk2Always.Checked = true;
            }
            else
            {
                chk2Always.Checked = false;
            }
            if (GFlag1_v3.Equals("1"))
            {
                chk2TaxRate6.Checked = true;
            }
            else
            {
                chk2TaxRate6.Checked = false;
            }
            if (GFlag1_v4.Equals("1"))
            {
                chk2TaxRate5.Checked = true;
            }
            else
            {
                chk2TaxRate5.Checked = false;
            }
            if (GFlag1_v5.Equals("1"))
            {
                chk2TaxRate4.Checked = true;
            }
            else
            {
                chk2TaxRate4.Checked = false;
            }
            if (GFlag1_v6.Equals("1"))
            {
                chk2TaxRate3.Checked = true;
            }
            else
            {
                chk2TaxRate3.Checked = false;
            }
            if (GFlag1_v7.Equals("1"))
            {
                chk2scvc.Checked = true;
            }
            else
            {
                chk2scvc.Checked = false;
            }
            if (GFlag1_v8.Equals("1"))
            {
                chk2GST.Checked = true;
            }
            else
            {
                chk2GST.Checked = false;
            }

            // Position 0 goes to chk2Invoice2 and positions 1 to 19 to chk2RP19 down to chk2RP1;
            // "10000000000000000000" ticks only chk2Invoice2.
            char[] Printerchars = GFlag2.ToCharArray();
            string GFlag2_v1 = Printerchars[0].ToString();
            string GFlag2_v2 = Printerchars[1].ToString();
            string GFlag2_v3 = Printerchars[2].ToString();
            string GFlag2_v4 = Printerchars[3].ToString();
            string GFlag2_v5 = Printerchars[4].ToString();
            string GFlag2_v6 = Printerchars[5].ToString();
            string GFlag2_v7 = Printerchars[6].ToString();
            string GFlag2_v8 = Printerchars[7].ToString();
            string GFlag2_v9 = Printerchars[8].ToString();
            string GFlag2_v10 = Printerchars[9].ToString();
            string GFlag2_v11 = Printerchars[10].ToString();
            string GFlag2_v12 = Printerchars[11].ToString();
            string GFlag2_v13 = Printerchars[12].ToString();
            string GFlag2_v14 = Printerchars[13].ToString();
            string GFlag2_v15 = Printerchars[14].ToString();
            string GFlag2_v16 = Printerchars[15].ToString();
            string GFlag2_v17 = Printerchars[16].ToString();
            string GFlag2_v18 = Printerchars[17].ToString();
            string GFlag2_v19 = Printerchars[18].ToString();
            string GFlag2_v20 = Printerchars[19].ToString();

            if (GFlag2_v1.Equals("1"))
            {
                chk2Invoice2.Checked = true;
            }
            else
            {
                chk2Invoice2.Checked = false;
            }
            if (GFlag2_v2.Equals("1"))
            {
                chk2RP19.Checked = true;
            }
            else
            {
                chk2RP19.Checked = false;
            }
            if (GFlag2_v3.Equals("1"))
            {
                chk2RP18.Checked = true;
            }
            else
            {
                chk2RP18.Checked = false;
            }
            if (GFlag2_v4.Equals("1"))
            {
                chk2RP17.Checked = true;
            }
            else
            {
                chk2RP17.Checked = false;
            }
            if (GFlag2_v5.Equals("1"))
            {
                chk2RP16.Checked = true;
            }
            else
            {
                chk2RP16.Checked = false;
            }
            if (GFlag2_v6.Equals("1"))
            {
                chk2RP15.Checked = true;
            }
            else
            {
                chk2RP15.Checked = false;
            }
            if (GFlag2_v7.Equals("1"))
            {
                chk2RP14.Checked = true;
            }
            else
            {
                chk2RP14.Checked = false;
            }
            if (GFlag2_v8.Equals("1"))
            {
                chk2RP13.Checked = true;
            }
            else
            {
                chk2RP13.Checked = false;
            }
            if (GFlag2_v9.Equals("1"))
            {
                chk2RP12.Checked = true;
            }
            else
            {
                chk2RP12.Checked = false;
            }
            if (GFlag2_v10.Equals("1"))
            {
                chk2RP11.Checked = true;
            }
            else
            {
                chk2RP11.Checked = false;
            }
            if (GFlag2_v11.Equals("1"))
            {
                chk2RP10.Checked = true;
            }
            else
            {
                chk2RP10.Checked = false;
            }
            if (GFlag2_v12.Equals("1"))
            {
                chk2RP9.Checked = true;
            }
            else
            {
                chk2RP9.Checked = false;
            }
            if (GFlag2_v13.Equals("1"))
            {
                chk2RP8.Checked = true;
            }
            else
            {
                chk2RP8.Checked = false;
            }
            if (GFlag2_v14.Equals("1"))
            {
                chk2RP7.Checked = true;
            }
            else
            {
                chk2RP7.Checked = false;
            }
            if (GFlag2_v15.Equals("1"))
            {
                chk2RP6.Checked = true;
            }
            else
            {
                chk2RP6.Checked = false;
            }
            if (GFlag2_v16.Equals("1"))
            {
                chk2RP5.Checked = true;
            }
            else
            {
                chk2RP5.Checked = false;
            }
            if (GFlag2_v17.Equals("1"))
            {
                chk2RP4.Checked = true;
            }
            else
            {
                chk2RP4.Checked = false;
            }
            if (GFlag2_v18.Equals("1"))
            {
                chk2RP3.Checked = true;
            }
            else
            {
                chk2RP3.Checked = false;
            }
            if (GFlag2_v19.Equals("1"))
            {
                chk2RP2.Checked = true;
            }
            else
            {
                chk2RP2.Checked = false;
            }
            if (GFlag2_v20.Equals("1"))
            {
                chk2RP1.Checked = true;
            }
            else
            {
                chk2RP1.Checked = false;
            }
            txtReorder.Text = GReorderLevel;
            txtMaximum.Text = GMaximumLevel;
            txtSafty.Text = GSafetyLevel;
        }

        #region Inventory Qty
        /// <summary>
        /// Adds the quantities typed in the visible rows of grdInventoryView to the queue in
        /// Session["QtyTable"] and shows the queue in GrdInvAdjView. The stored rows are copied
        /// into a fresh AdjDt, then new rows are appended with serial numbers continuing from the
        /// last copied row: with SNo 1 and 2 queued, two new entries get 3 and 4.
        /// </summary>
        public void btnSave_Click(object sender, EventArgs e)
        {
            // The queue saved by earlier requests, or null before anything has been queued.
            FAdjDt = (DataTable)Session["QtyTable"];
            // AdjDt is a new empty table on each request, so this test is always true here and the
            // four string columns are created before any row is added.
            if (AdjDt.Rows.Count == 0)
            {
                AdjDt.Columns.Add(new DataColumn("SNo", typeof(string)));
                AdjDt.Columns.Add(new DataColumn("InventoryID", typeof(string)));
                AdjDt.Columns.Add(new DataColumn("Barcode", typeof(string)));
                AdjDt.Columns.Add(new DataColumn("Qty", typeof(string)));
            }
            DataRow Srows;
            DataTable DTFFF;
            if (FAdjDt != null)
            {
                if (FAdjDt.Rows.Count > 0)
                {
                    foreach (DataRow Frows in FAdjDt.Rows)
                    {
                        Srows = AdjDt.NewRow();
                        Srows[0] = Frows["SNo"].ToString();
                        Srows[1] = Frows["InventoryID"].ToString();
                        Srows[2] = Frows["Barcode"].ToString();
                        Srows[3] = Frows["Qty"].ToString();
                        AdjDt.Rows.Add(Srows);
                        // After the loop iSno holds the SNo of the last stored row; with an empty
                        // queue it stays 0, so numbering starts at 1.
                        iSno = Convert.ToInt32(Srows[0]);

                    }
                }
            }

            // Only rows of the current grid page exist, so quantities typed on other pages are
            // queued page by page. A row is skipped when its text is empty or exactly "0"; any
            // other text, such as "-2", is queued as typed and its box is cleared.
            foreach (GridViewRow grdrow in grdInventoryView.Rows)
            {
                Label lblInvenID = (Label)grdrow.FindControl("lblInventoryID");
                Label lblBarcode = (Label)grdrow.FindControl("lblBarCode");
                TextBox txtAdjustCtrl = (TextBox)grdrow.FindControl("txtAdjust");


                if (txtAdjustCtrl.Text != String.Empty && txtAdjustCtrl.Text != "0")
                {
                    iSno = iSno + 1;
                    sSno = Convert.ToString(iSno);
                    Srows = AdjDt.NewRow();
                    Srows[0] = sSno;
                    Srows[1] = lblInvenID.Text;
                    Srows[2] = lblBarcode.Text;
                    Srows[3] = txtAdjustCtrl.Text;
                    AdjDt.Rows.Add(Srows);
                    txtAdjustCtrl.Text = String.Empty;
                }
            }
            // The rebuilt table replaces the stored queue and is then bound to the queue grid.
            Session["QtyTable"] = AdjDt;
            DataTable dt1 = new DataTable();
            dt1 = (DataTable)Session["QtyTable"];
            GrdInvAdjView.DataSource = dt1;
            GrdInvAdjView.DataBind();

        }


        /// <summary>
        /// Binds the queue from Session; with nothing queued the value is null and the grid shows
        /// no rows.
        /// </summary>
        protected void LoadInvAdjView()
        {
            DataTable dt1 = new DataTable();
            dt1 = (DataTable)Session["QtyTable"];
            GrdInvAdjView.DataSource = dt1;
            GrdInvAdjView.DataBind();

        }

        /// <summary>
        /// Opens the queue popup and binds the current queue into it.
        /// </summary>
        public void btnAdjustStock_Click(object sender, EventArgs e)
        {
            MPEInvAdjustView.Show();
            LoadInvAdjView();
        }

        /// <summary>
        /// Applies every queued row shown in GrdInvAdjView: records an inventoryadjust row with the
        /// item's UnitCost from ObjSel.CheckUnitCost, or 0 when none is found, and EmployeeID 1,
        /// then adds the quantity to PQuantity. PQuantity 10 and Qty 5 give 15, raising the grid's
        /// on-hand figure by 5, and a negative quantity lowers it. Afterwards the queue is dropped
        /// from Session and the page reloads.
        /// </summary>
        public void btnAdjustStockSubmit_Click(object sender, EventArgs e)
        {
            foreach (GridViewRow grd in GrdInvAdjView.Rows)
            {

                Label SNo = (Label)grd.FindControl("lblSNo");
                Label InvID = (Label)grd.FindControl("lblInvID");
                Label Barcode = (Label)grd.FindControl("lblBarcode");
                Label Qty = (Label)grd.FindControl("lblQty");

                // Unit cost is read per row at submit time, so it reflects the cost-average row as
                // it stands now rather than when the quantity was queued.
                DTQry = ObjSel.CheckUnitCost(BranchAlias, InvID.Text);
                if (DTQry.Rows.Count != 0)
                {
                    AdjInvCost = DTQry.Rows[0]["UnitCost"].ToString();
                }
                else
                {
                    AdjInvCost = "0";
                }

                // The quantity is written as a quoted string; MySQL converts it to a number both
                // here and in the PQuantity addition that follows.
                sCmd = "Insert INTO " + BranchAlias + ".inventoryadjust(InventoryID, AdjustQuantity, UnitCost, DateAdjusted, EmployeeID)values('" + SqlEsc(InvID.Text) + "','" + SqlEsc(Qty.Text) + "' ,  " + AdjInvCost + ",'" + Curr_DateOnly + "',1) ";
                K = ObjCloudMain.ExecuteNonQuery(sCmd);

                sCmd = "Update " + BranchAlias + ".inventorycostaverage Set PQuantity=PQuantity+'" + SqlEsc(Qty.Text) + "' Where InventoryID='" + SqlEsc(InvID.Text) + "' ";
                K = ObjCloudMain.ExecuteNonQuery(sCmd);
            }
            MPEInvAdjustView.Hide();
            // Dropping the queue and reloading through location.href means the next visit starts
            // with an empty queue.
            Session.Remove("QtyTable");
            AdjDt.Clear();
            FAdjDt.Clear();

            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Inventory Stock Adjusted Successfully ');location.href='InventoryView.aspx' ", true);

        }


        /// <summary>
        /// Removes the queued row at the clicked row index from the Session table and rebinds; the
        /// grid row index is used directly as the table row index. Serial numbers are not
        /// renumbered, so deleting SNo 2 from 1, 2, 3 leaves 1 and 3, and the next queued entry
        /// gets 4.
        /// </summary>
        protected void GrdInvAdjView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            //Removed selected Row.
            MPEInvAdjustView.Show();
            DataTable dt = (DataTable)Session["QtyTable"];
            if (dt.Rows.Count > 0)
            {
                // AcceptChanges removes the deleted row outright, so the rebound grid and later
                // row indexes line up with the table again.
                dt.Rows[e.RowIndex].Delete();
                dt.AcceptChanges();
                // Bind data again to GridView after deleting the selected Row.
                GrdInvAdjView.DataSource = dt;
                GrdInvAdjView.DataBind();
            }
        }
        #endregion Inventory Qty



    }
}
