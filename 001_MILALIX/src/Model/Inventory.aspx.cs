/*
 * Serves an inventory page where a user picks a branch database, lists and searches its stock,
 * queues quantity or cost changes in session state, and then posts them as stock adjustments or
 * wastage. Page_Load chooses a super-admin, multi-branch or single-branch path from session flags,
 * copies page rights and licence flags into session, and fills the branch list and the item grid.
 * Most handlers first work out BranchAlias from the branch drop-down or the session's Branch_HQ
 * value, because string.Format puts that alias into each query as the schema name. btnSave_Click
 * builds the pending table kept in Session["QtyTable"]. btnAdjustStockSubmit_Click reads those
 * rows back through GrdInvAdjView, rewrites cost averages, logs adjust rows and calls Wastage for
 * rows flagged as wastage.
 */
using System.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using System.Configuration;
using System.Linq;
using System.Text;
using System.IO;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CLS_BL;
using CLS_PL;
using MySql.Data.MySqlClient;
using System.Drawing;
using System.Net.Sockets;
using System.Drawing.Imaging;
using System.Data.SqlClient;
using System.Web.UI.DataVisualization.Charting;
using CLS_DL;
using System.Web.Services;
using System.Text.RegularExpressions;
using CsvHelper;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class Inventory : System.Web.UI.Page
    {

        /// <summary>
        /// Lookup helpers used throughout the page: ObjSel and ObjUserBL return branch names, HQ
        /// status, page rights, licence tables and adjustment ids, while ObjMain and ObjCloudMain
        /// run the SQL text built here and return a DataTable, a scalar string or an execute
        /// result.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        /// <summary>
        /// K, L, U and S receive the values returned by the ExecuteQuery calls in the cost-average
        /// update, inventoryadjust insert, invadjmaster insert and wastage paths.
        /// </summary>
        int K = 0;
        int L = 0;
        int U = 0;
        int S = 0;
        /// <summary>
        /// Both connection strings are read from configuration when each page instance is
        /// constructed, so a missing ConMysql or ConRDS entry makes ConnectionStrings return null
        /// and the constructor throws before any event handler runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        string BranchAlias = string.Empty;
        /// <summary>
        /// Both timestamps are taken once, when the page object is built for the request.
        /// Curr_DateOnly is the value written as the adjustment date in inventoryadjust,
        /// invadjDetail and invadjmaster rows, in yyyy-MM-dd form, for example 2000-01-31.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        /// <summary>
        /// DT is shared scratch storage: page-rights lookups, branch id lists, search results and
        /// grid data all overwrite it. Any value read from it is only valid until the next helper
        /// call in the same request.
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
        DataTable DTSessionAdjust = new DataTable();
        DataTable DTCosting = new DataTable();
        DataTable DTTGroups = new DataTable();

        string Grp1_Maxid = string.Empty;
        string Grp2_Maxid = string.Empty;
        string Grp3_Maxid = string.Empty;
        string Grp4_Maxid = string.Empty;
        string Grp5_Maxid = string.Empty;

        string RCategoryNo = string.Empty;
        string RCategoryName = string.Empty;
        string RCate_Descp = string.Empty;
        string RActive_Stauts = string.Empty;
        string RUpdate_Status = string.Empty;
        string RBranch_Update = string.Empty;
        string RFlag1_Tax = string.Empty;
        string RFlag2_Printer = string.Empty;
        string RFireIndex = string.Empty;
        string RCateYNo = string.Empty;

        string GInventoryID = string.Empty;
        string GBarcode = string.Empty;
        string GInventoryName = string.Empty;
        string GDescription = string.Empty;
        string GCategoryID = string.Empty;
        string GClass = string.Empty;
        string GUnit = string.Empty;
        string GPrice = string.Empty;
        string GPrice2 = string.Empty;
        string GPrice3 = string.Empty;
        string GPrice4 = string.Empty;
        string GDateCreated = string.Empty;
        string GGroup1 = string.Empty;
        string GGroup2 = string.Empty;
        string GGroup3 = string.Empty;
        string GGroup4 = string.Empty;
        string GGroup5 = string.Empty;
        string GFlag1 = string.Empty;
        string GFlag2 = string.Empty;
        string GReorderLevel = string.Empty;
        string GMaximumLevel = string.Empty;
        string GSafetyLevel = string.Empty;
        string AdjInvCost = string.Empty;
        /// <summary>
        /// Working numbers for the cost-average recalculation in btnAdjustStockSubmit_Click. Before
        /// they are used, each adjust row reloads dPQty, dPAmount, dCutQty and dUnitCost from its
        /// inventorycostaverage row and vQuantity and vUnitCost from its pending row.
        /// </summary>
        double vQuantity = 0;
        double vUnitCost = 0;
        double dPQty = 0;
        double dNPQty = 0;
        double dPAmount = 0;
        double dNPAmount = 0;
        double dCutQty = 0;
        double dUnitCost = 0;
        double dNUnitCost = 0;
        double dCutAmount = 0;
        string sChkBarcode = string.Empty;

        /// <summary>
        /// AdjDt is the pending-adjustment table rebuilt by each save. FAdjDt receives the table
        /// already queued in Session["QtyTable"] so its rows can be copied into AdjDt before new
        /// ones are appended.
        /// </summary>
        DataTable AdjDt = new DataTable();
        DataTable FAdjDt = new DataTable();
        string sSno = string.Empty;
        /// <summary>
        /// Running serial number for queued rows. btnSave_Click sets it to the SNo of the last
        /// copied session row and adds one for each new row, so queued serials continue upward
        /// across saves.
        /// </summary>
        int iSno = 0;
        string sCmd = string.Empty;
        string Jcmd = string.Empty;
        string Jcmd1 = string.Empty;
        string Jcmd2 = string.Empty;
        string Jcmd3 = string.Empty;
        string Jcmd4 = string.Empty;
        string Jcmd5 = string.Empty;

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

        /// <summary>
        /// Per-row values for the submit loop. Wastage takes no parameters and reads JQty,
        /// JInvenID, JBarcode, JinventoryNane and Jinven_Description from these fields, so the loop
        /// must set them before it calls Wastage. InAdjId is filled by Wastage and read again after
        /// the loop.
        /// </summary>
        string InAdjId = string.Empty;
        string JSno = string.Empty;
        string JInvenID = string.Empty;
        string JBarcode = string.Empty;
        string JQty = string.Empty;
        string JFlagValue = string.Empty;
        string JinventoryNane = string.Empty;
        string Jinven_Description = string.Empty;
        decimal jUnitCost = 0;
        decimal NAdjqty = 0;
        /// <summary>
        /// PQOH is the purchased quantity read back from inventorycostaverage inside Wastage, and
        /// QOH is that quantity after the negated wastage amount is added.
        /// </summary>
        decimal PQOH = 0;
        decimal QOH = 0;

        /// <summary>
        /// Holds the invadjID returned by the invadjDetail lookup after the submit loop. A
        /// non-empty value decides whether an invadjmaster header row is written.
        /// </summary>
        string ChkAdjTal = string.Empty;

        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        /// <summary>
        /// sActive holds the active-status SQL fragment. When it is the only WHERE condition it has
        /// no leading "and"; when it follows another condition it starts with " and ".
        /// </summary>
        string sActive = string.Empty;
        string ReadHQ = string.Empty;
        /// <summary>
        /// Chooses one of four paths from session flags: super-admin managing several branches,
        /// super-admin only, multi-branch only, or a user tied to one branch whose schema comes
        /// from Branch_HQ. Convert.ToBoolean turns a missing session value into false.
        /// Session["PortalTypeId"] must be present, because ToString is called on it in each
        /// condition.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            txtSearchVal.CssClass = "form-control";

            // Response.Redirect with one argument ends the current response, so none of the code
            // below runs for a request without a logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");

            }

            // PID is the page key passed to every page-rights lookup in this class:
            // GetPageRightsDetailsPid here and GetPageRightsDetailsPIDNew in ActiveCall and the
            // branch-change handler.
            PID = "13";
            // Super-admin with several branches. On first load the branch list is filled,
            // ActiveCall reopens the branch last saved for the user, and any adjustments still
            // queued in session are shown in the pending grid.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {

                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    // ActiveValue in usermaster is the branch alias that UPDATEBRANCH saves when
                    // the user changes or loads a branch. ActiveCall reads the same column again
                    // itself, so the value fetched here only feeds the condition below.
                    string s1 = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    MySqlParameter[] CmdParaUser = { 
                          new MySqlParameter("@Userid", Session["UserId"].ToString()) };
                    ActiveCallvalue = ObjMain.NewExecuteScalar(s1, CmdParaUser);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {

                        ActiveCall();
                        // Queued lines survive postbacks and full reloads because they live in
                        // Session["QtyTable"]. When nothing is queued, the pending grid is bound
                        // to no data and shows the empty text.
                        if (Session["QtyTable"] != null)
                        {
                            lblAdjustPendingText.Text = "Stock Adjust Pendings.";
                            DTSessionAdjust = (DataTable)Session["QtyTable"];
                            GrdInvAdjView.DataSource = DTSessionAdjust;
                            GrdInvAdjView.DataBind();
                        }
                        else
                        {
                            GrdInvAdjView.DataSource = null;
                            GrdInvAdjView.DataBind();
                            GrdInvAdjView.EmptyDataText = "No Inventory Selected";
                        }
                    }


                }

            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {

                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }
                // In the super-admin-only path the list is filled only on first load, but the grid
                // is rebound from the current drop-down text on every request, postbacks included.
                // This happens before any click handler runs, and on first load the selected text
                // is the inserted "Select Branch" entry.
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
                LoadInventoryview(BranchAlias);
            }


            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch user without super-admin rights. This path does the same first-load
                // work as the first path, but it does not read ActiveValue itself.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    ActiveCall();

                    if (Session["QtyTable"] != null)
                    {
                        DTSessionAdjust = (DataTable)Session["QtyTable"];
                        GrdInvAdjView.DataSource = DTSessionAdjust;
                        GrdInvAdjView.DataBind();
                    }
                    else
                    {
                        GrdInvAdjView.DataSource = null;
                        GrdInvAdjView.DataBind();
                        GrdInvAdjView.EmptyDataText = "No Inventory Selected";
                    }
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && (!Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                // User tied to one branch. The drop-down is hidden, the heading label is built
                // from company and HQ lookups, and Branch_HQ is the only schema used. Because the
                // list is hidden, every handler's "not visible" branch applies to this user.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                // Label text is written to the page without HTML encoding, so the &nbsp; entities
                // render as spaces around the branch name.
                lblBranchAliasName.Text = "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // Rights for this page are cached in session, where btnExcel_Click and the later
                // checks in this method read them. When the lookup returns no row, the session
                // keeps whatever values it already held.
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

                // Either the licence flag or the page-access flag set to "N" sends the user to the
                // denied page. This path never sets Session["L_Inventory"], so that key must
                // already be present when the page is reached.
                if (Session["L_Inventory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }

                else
                {

                    if (!IsPostBack)
                    {

                        // Response.Write during Page_Load puts the alert script ahead of the page
                        // markup in the response, so the browser shows it while the page is
                        // loading.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {

                        }

                        // Without write access, the buttons that queue and post adjustments are
                        // disabled, but the item list is still loaded for reading.
                        if (Session["Write_Acess"].ToString() == "N")
                        {
                            btnAdjustStockSubmit.Enabled = false;
                            btnSave.Enabled = false;
                            BranchAlias = Session["Branch_HQ"].ToString();
                            if (!IsPostBack)
                            {

                                LoadInventoryview(BranchAlias);
                            }
                        }
                        else
                        {
                            btnAdjustStockSubmit.Enabled = true;
                            btnSave.Enabled = true;
                            BranchAlias = Session["Branch_HQ"].ToString();
                            LoadInventoryview(BranchAlias);
                        }
                        // cmbBranches.Visible was set to false at the start of this path, so this
                        // block always runs on first load. It binds the branch grid and any queued
                        // adjustments from session.
                        if (!cmbBranches.Visible)
                        {
                            BranchAlias = Session["Branch_HQ"].ToString();
                            LoadInventoryview(BranchAlias);

                            if (Session["QtyTable"] != null)
                            {
                                DTSessionAdjust = (DataTable)Session["QtyTable"];
                                GrdInvAdjView.DataSource = DTSessionAdjust;
                                GrdInvAdjView.DataBind();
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
        /// Builds an IN list from the branch ids assigned to the user and loads those branches into
        /// cmbBranches. With ids 3, 5 and 7 and HQ status "1", the query ends with "branchid in (1
        /// , 3 ,5 ,7 )" give or take spacing. With status "0" the leading 1 is left out. The first
        /// appended id decides the SELECT prefix, and later ids are prefixed with a comma.
        /// </summary>
        public void LoadBranchesOnID()
        {

            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {

                DataRow dr = DT.Rows[i];
                RBranchid = dr["Branchid"].ToString();

                if (sb.Length != 0)
                {

                    RBranchid = ',' + RBranchid;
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
            // Closes the IN list opened by the first appended row. The query runs through
            // ObjCloudMain against the branches table in the Branch_HQ schema.
            sb.Append(")");

            Dt2 = ObjCloudMain.GetData_DT(sb.ToString());
            if (Dt2.Rows.Count > 0)
            {

                // The display text is the branch full name and the value is Branchid. Inserting
                // "Select Branch" at index 0 shifts real branches to index 1 and up, which is why
                // the branch-change handler treats index 0 as a reset and index 1 separately.
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Re-queries the chosen branch by the criterion selected in cmbSearch: 1 lists all items,
        /// 2 matches an exact inventory id, 3 a barcode fragment, 4 a name fragment, 5 a
        /// category-name fragment, 6 to 10 group1 to group5 through LoadGroupDetail, and 11 a
        /// description fragment. Index 0 does nothing. Search text always goes in as a MySQL
        /// parameter, while the branch alias fills the {0} schema placeholder.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {

            txtSearchVal.CssClass = "form-control";

            // Registers the client call that reopens the inventory list modal when the partial
            // postback returns. Without it, the dialog would close after each search.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryAdjustList();", true);

            if (cmbBranches.Visible)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                // The list text "HQ" maps straight to the session's Branch_HQ schema. Any other
                // full name is turned into a schema alias by GetBranchRealValue.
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

            if (cmbSearch.SelectedIndex == 0)
            {
            }
            else if (cmbSearch.SelectedIndex == 1)
            {
                // A ticked "active only" box lists rows whose active flag is non-zero. An unticked
                // box lists only rows whose flag is zero, not all rows.
                if (chkActiveonly.Checked)
                {
                    sActive = "  I.active <> 0";
                }
                else
                {
                    sActive = "  I.active = 0";
                }

                // OnHandICA sums pquantity minus (CutQuantity + RetailQty) over the joined
                // cost-average rows of each item. For example 50 purchased, 12 cut and 3 retail
                // gives 35. UCost rounds UnitCost to three places, so 2.34567 becomes 2.346. The
                // empty Qty column gives each row a blank Qty value.
                string lcmd = " Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA ,'' as Qty from {0}.inventory as I " +
                          " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                          " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                          "  where " + sActive + "    group by I.inventoryid";
                // string.Format replaces every {0} with the alias, so "branchA" turns each table
                // reference into branchA.inventory, branchA.inventorycategories and
                // branchA.inventorycostaverage.
                string lcmd1 = string.Format(lcmd, BranchAlias);
                DT = ObjMain.GetData_DT(lcmd1);

                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();


            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                // Index 2 compares Inventoryid for equality and has no GROUP BY, so it returns the
                // joined rows for that single id.
                string lcmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA , '' as Qty from {0}.inventory as I " +
                                " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                                " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid" +
                                " where I.Inventoryid=@Inventoryid   " + sActive + "  ";
                string lcmd1 = string.Format(lcmd, BranchAlias);
                MySqlParameter[] Cmdpara = { 
                          new MySqlParameter("@Inventoryid", txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(lcmd1, Cmdpara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 3)
            {
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                // CONCAT('%',@SearchVal,'%') makes a contains-match, so "123" finds barcode
                // "A1234". This criterion groups by barcode, not by inventoryid as the others do.
                string lcmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA , '' as Qty from {0}.inventory as I  " +
                    " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  " +
                    " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid" +
                    " where   I.barcode like CONCAT('%',@SearchVal,'%')   " + sActive + " Group by I.barcode ";
                string lcmd1 = string.Format(lcmd, BranchAlias);
                MySqlParameter[] Cmdpara = { 
                          new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(lcmd1, Cmdpara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 4)
            {
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                // Index 4 matches any part of the item name, index 5 any part of the category name
                // from the joined inventorycategories table, and index 11 any part of the
                // description. Each groups by inventoryid, so the summed on-hand figure appears
                // once per item.
                string lcmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA , '' as Qty  from {0}.inventory as I  " +
                    "  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  " +
                    " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid" +
                    " where  I.InventoryName like  CONCAT('%',@SearchVal,'%') " + sActive + " group by I.inventoryid  ";
                string lcmd1 = string.Format(lcmd, BranchAlias);
                MySqlParameter[] Cmdpara = { 
                          new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(lcmd1, Cmdpara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 5)
            {
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                string lcmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA , '' as Qty  from {0}.inventory as I " +
                         " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  " +
                    " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid" +
                    " where  c.categoryname like  CONCAT('%', @SearchVal ,'%')   " + sActive + "   group by I.inventoryid";
                string lcmd1 = string.Format(lcmd, BranchAlias);
                MySqlParameter[] Cmdpara = { 
                          new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(lcmd1, Cmdpara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();


            }
            // This chain starts with a plain if rather than else-if, so it is tested after the
            // first chain, where indices 6 to 10 match nothing.
            if (cmbSearch.SelectedIndex == 6)
            {
                string lcmd = "group1";
                LoadGroupDetail(lcmd, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 7)
            {
                string lcmd = "group2";
                LoadGroupDetail(lcmd, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 8)
            {
                string lcmd = "group3";
                LoadGroupDetail(lcmd, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 9)
            {
                string lcmd = "group4";
                LoadGroupDetail(lcmd, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 10)
            {
                string lcmd = "group5";
                LoadGroupDetail(lcmd, txtSearchVal.Text.ToString().Trim());
            }

            else if (cmbSearch.SelectedIndex == 11)
            {
                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                string lcmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA , '' as Qty  from {0}.inventory as I " +
                          "  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  " +
                          " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid" +
                          " where  I.Description like CONCAT('%',@SearchVal,'%')  " + sActive + " group by I.inventoryid  ";
                string lcmd1 = string.Format(lcmd, BranchAlias);
                MySqlParameter[] Cmdpara = { 
                          new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim()) };
                DT = ObjMain.NewGetData_DT(lcmd1, Cmdpara);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
        }

        /// <summary>
        /// Reopens the list modal and, when the criterion becomes 1, 2 or 3, resolves the branch
        /// again and reloads the full unfiltered list for it. Indices 1 and 3 also enable the
        /// search box. Index 5 resolves the branch alias, but for it the list is not reloaded here.
        /// </summary>
        protected void cmbSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryAdjustList();", true);

            if (cmbSearch.SelectedIndex == 5)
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
            }

            if (cmbSearch.SelectedIndex == 1 || cmbSearch.SelectedIndex == 2 || cmbSearch.SelectedIndex == 3 || cmbSearch.SelectedIndex == 1)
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

                if (cmbSearch.SelectedIndex == 1)
                {
                    LoadInventoryview(BranchAlias);

                    txtSearchVal.Enabled = true;
                }
                else if (cmbSearch.SelectedIndex == 2)
                {
                    LoadInventoryview(BranchAlias);
                }
                else if (cmbSearch.SelectedIndex == 3)
                {
                    LoadInventoryview(BranchAlias);
                    txtSearchVal.Enabled = true;
                }
                else if (cmbSearch.SelectedIndex == 4)
                {
                    LoadInventoryview(BranchAlias);
                }
                else if (cmbSearch.SelectedIndex == 5)
                {

                    LoadInventoryview(BranchAlias);
                    txtSearchVal.Enabled = true;

                }
                if (cmbSearch.SelectedIndex == 6)
                {
                    txtSearchVal.Enabled = true;
                }
                else if (cmbSearch.SelectedIndex != 1 && cmbSearch.SelectedIndex != 2 && cmbSearch.SelectedIndex != 3 && cmbSearch.SelectedIndex != 4 && cmbSearch.SelectedIndex != 5 && cmbSearch.SelectedIndex != 6)
                {
                    LoadInventoryview(BranchAlias);
                }

                if (cmbSearch.SelectedIndex == 7)
                {
                    txtSearchVal.Text = "";
                }
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryAdjustList();", true);
            }
            else
            {

            }
        }
        protected void cmbSGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbSearch.SelectedIndex == 6)
            {
                string lcmd = "group1";
            }
            else if (cmbSearch.SelectedIndex == 7)
            {
                string lcmd = "group2";
            }
            else if (cmbSearch.SelectedIndex == 8)
            {
                string lcmd = "group3";
            }
            else if (cmbSearch.SelectedIndex == 9)
            {
                string lcmd = "group4";
            }
            else if (cmbSearch.SelectedIndex == 10)
            {
                string lcmd = "group5";
            }
        }

        /// <summary>
        /// Searches one of the five group columns of the inventory table for a text fragment in the
        /// current branch and binds the result to the grid. groupname is put into the SQL as a
        /// column name, so callers pass only the fixed values group1 to group5, as every call in
        /// this class does. Only SearchText is sent as a parameter.
        /// </summary>
        public void LoadGroupDetail(string groupname, string SearchText)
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

            // Same active-status rule as the other searches: ticked lists non-zero active flags,
            // unticked lists only zero.
            if (chkActiveonly.Checked)
            {
                sActive = " and I.active <> 0";
            }
            else
            {
                sActive = " and I.active = 0";
            }
            // Unlike the other search queries, this one selects no empty Qty column. With
            // groupname "group3", the condition reads "I.group3 like CONCAT('%',@SearchText,'%')".
            string lcmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I " +
                          "  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  " +
                         " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid" +
                        " where   I." + groupname + " like CONCAT('%',@SearchText,'%')    " + sActive + "   group by I.inventoryid";
            // The format text has only a {0} placeholder, so the second argument has no effect;
            // groupname is already part of the string.
            string lcmd1 = string.Format(lcmd, BranchAlias, groupname);
            MySqlParameter[] Cmdpara = { 
                          new MySqlParameter("@SearchText", SearchText.ToString().Trim()) };
            DT = ObjMain.NewGetData_DT(lcmd1, Cmdpara);
            grdInventoryView.DataSource = DT;
            grdInventoryView.DataBind();
        }

        /// <summary>
        /// Exports the branch's active or inactive item list by rendering a GridView to HTML and
        /// sending it as a download named GridViewExport.xls with a spreadsheet content type. The
        /// export is refused while index 0, the inserted "Select Branch" entry, is selected, or
        /// when the session download right is "N".
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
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


            if (cmbBranches.SelectedIndex != 0)
            {

                // The download right comes from the session value cached by Page_Load, ActiveCall
                // or the branch-change handler for the branch whose rights were loaded last.
                if (Session["Isdowld_Acess"].ToString() == "N")
                {
                    Page page = HttpContext.Current.Handler as Page;
                    string AlertMsg = "No Access To download";
                    ScriptManager.RegisterStartupScript(page, page.GetType(), "err_msg", "alert('" + AlertMsg + "');", true);
                }
                else
                {
                    if (!cmbBranches.Visible)
                    {
                        if (chkActiveonly.Checked)
                        {
                            sActive = " I.active <> 0";
                        }
                        else
                        {
                            sActive = " I.active = 0";
                        }

                        // The export selects every column of the three joined tables plus the
                        // on-hand sum, grouped by inventoryid. It has no UCost or Qty columns,
                        // unlike the on-screen list.
                        string lcmd = "select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  " +
                                  " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  " +
                                  " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid" +
                                  " where   " + sActive + "   group by i.inventoryid ";
                        string lcmd1 = string.Format(lcmd, BranchAlias);
                        DataTable dt = new DataTable();
                        dt = ObjMain.GetData_DT(lcmd1);
                        // The GridView is built in code, outside the page's control tree, only to
                        // produce table markup. Paging is turned off so that every row is written.
                        GridView GridView1 = new GridView();
                        GridView1.ShowFooter = true;
                        GridView1.AllowPaging = false;
                        GridView1.DataSource = dt;
                        GridView1.DataBind();

                        // Clearing the buffered response first means the download holds only the
                        // style and the table, not any markup already produced for the page.
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition",
                         "attachment;filename=GridViewExport.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";
                        StringWriter sw = new StringWriter();
                        HtmlTextWriter hw = new HtmlTextWriter(sw);

                        // Each data row gets the textmode class, and the style below gives that
                        // class a text number format. A spreadsheet opening the file then keeps a
                        // barcode such as 000123 as text instead of turning it into 123.
                        for (int i = 0; i < GridView1.Rows.Count; i++)
                        {
                            GridView1.Rows[i].Attributes.Add("class", "textmode");
                        }
                        GridView1.RenderControl(hw);

                        //style to format numbers to string
                        string style = @"<style> .textmode { mso-number-format:\@; } </style>";

                        Response.Write(style);
                        Response.Output.Write(sw.ToString());
                        Response.Flush();
                        // Response.End stops the request after the flush, so the page's own markup
                        // is not appended to the downloaded file.
                        Response.End();


                    }

                    else
                    {

                        // The visible-drop-down export repeats the filter and the branch
                        // resolution with the same rules. It differs from the hidden case by not
                        // turning on the footer.
                        if (chkActiveonly.Checked)
                        {
                            sActive = " I.active <> 0";
                        }
                        else
                        {
                            sActive = " I.active = 0";
                        }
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
                        string lcmd = "select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  " +
                                  " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  " +
                                  " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid" +
                                  " where   " + sActive + "   group by i.inventoryid ";
                        string lcmd1 = string.Format(lcmd, BranchAlias);
                        DataTable dt = new DataTable();
                        dt = ObjMain.GetData_DT(lcmd1);
                        GridView GridView1 = new GridView();
                        GridView1.AllowPaging = false;
                        GridView1.DataSource = dt;
                        GridView1.DataBind();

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
                            GridView1.Rows[i].Attributes.Add("class", "textmode");
                        }
                        GridView1.DataSource = dt;
                        GridView1.DataBind();
                        GridView1.RenderControl(hw);

                        //style to format numbers to string
                        string style = @"<style> .textmode { mso-number-format:\@; } </style>";
                        Response.Write(style);
                        Response.Output.Write(sw.ToString());
                        Response.Flush();
                        Response.End();
                    }
                }
            }
        }
        /// <summary>
        /// Handles a branch change. Index 0 reloads the page. Otherwise it reloads page rights,
        /// checks the licence for the branch, binds its list, and finally saves the alias as the
        /// user's ActiveValue through UPDATEBRANCH, so that ActiveCall reopens this branch on the
        /// next first load.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {

            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "CloseModalInventoryAdjustList();", true);

            // Response.Redirect ends the request here, so for index 0 neither the rights lookup
            // nor UPDATEBRANCH at the end of this method runs.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("Inventory.aspx");
            }
            else
            {
                // Page fields start fresh on each request, and ActiveCall, the only code that sets
                // Branchidval, runs only on first load. So on this postback the rights are looked
                // up with the branch id kept in Session["Fistbranch"].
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

                // For index 1 the schema name comes from GetBranchDBNamebyFullName and the licence
                // table is not reloaded, so the check below uses the L_Inventory value already in
                // session.
                if (cmbBranches.SelectedIndex == 1)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    // Other branches go through a licence chain: the companydetails cd_id matching
                    // the branch id and alias, then that cd_id's portal type in invoicedetails,
                    // then the licence row for that portal type, whose INVENTORY column becomes
                    // L_Inventory.
                    MySqlParameter[] CmdParaCd = { 
                          new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value),
                          new MySqlParameter("@cd_branchalias", Cmb_BranchName) };
                    Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", CmdParaCd);
                    MySqlParameter[] CmdParaInv = { 
                          new MySqlParameter("@cd_id", Rcd_id) };
                    RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", CmdParaInv);
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                    BranchAlias = Cmb_BranchName;
                }
                // DtLicense is a new, empty table on each request unless the lookup above ran, so
                // the session flag is only updated for branches past index 1.
                if (DtLicense.Rows.Count > 0)
                {
                    L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();
                    Session["L_Inventory"] = L_Inventory;

                }

                // Without the inventory licence or page access, the "HQ" entry still loads with
                // both action buttons enabled, while any other branch is sent to the denied page.
                if (Session["L_Inventory"] == null || Session["L_Inventory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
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

                        btnAdjustStockSubmit.Enabled = true;
                        btnSave.Enabled = true;

                        BranchAlias = Cmb_BranchName;
                        LoadInventoryview(BranchAlias);
                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }
                }

                else
                {
                    // With page access granted, the write right only decides whether the save and
                    // submit buttons are enabled. The list is bound and the modal reopened either
                    // way.
                    if (Session["Write_Acess"].ToString() == "N")
                    {
                        btnAdjustStockSubmit.Enabled = false;
                        btnSave.Enabled = false;

                        BranchAlias = Cmb_BranchName;
                        LoadInventoryview(BranchAlias);
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryAdjustList();", true);

                    }
                    else
                    {
                        btnAdjustStockSubmit.Enabled = true;
                        btnSave.Enabled = true;
                        BranchAlias = Cmb_BranchName;
                        LoadInventoryview(BranchAlias);
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryAdjustList();", true);

                    }
                }
            }
            // Saves the resolved alias as the user's ActiveValue. This line is not reached when
            // Response.Redirect ran above.
            UPDATEBRANCH(BranchAlias);
        }
        /// <summary>
        /// Writes the given alias into usermaster.ActiveValue for the session user, which
        /// ActiveCall reads back on a later first load. The parameter hides the field of the same
        /// name, so the field ActiveCallvalue is left unchanged.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The "as string" cast gives null when the UserId entry is missing or not a string,
            // and in both cases the user is sent to the login page instead of running the update.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] CmdPara = { 
                          new MySqlParameter("@ActiveValue", ActiveCallvalue),
                          new MySqlParameter("@Userid", Useridvalue) };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, CmdPara);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }

        }
        /// <summary>
        /// Sorting only rebinds the full list for the resolved branch. The order stays as
        /// LoadInventoryview builds it, by inventoryid, whatever column e names.
        /// </summary>
        protected void OnSorting(object sender, GridViewSortEventArgs e)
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
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }
            LoadInventoryview(BranchAlias);
        }



        /// <summary>
        /// GridView paging needs the data source bound again after PageIndex changes, so each
        /// criterion sets the new index and then re-queries. Indices 0 to 4 rebind the full list
        /// rather than the search result, 5 repeats the category search through btnSearch_Click, 6
        /// to 10 repeat the group search, and 11 repeats the description search here.
        /// </summary>
        protected void grdInventoryView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryAdjustList();", true);
            if (cmbSearch.SelectedIndex == 0)
            {
                if (!cmbBranches.Visible)
                {
                    grdInventoryView.PageIndex = e.NewPageIndex;
                    LoadInventoryview(Session["Branch_HQ"].ToString());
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
                    grdInventoryView.PageIndex = e.NewPageIndex;
                    LoadInventoryview(BranchAlias);
                }
            }
            else if (cmbSearch.SelectedIndex == 1)
            {
                if (!cmbBranches.Visible)
                {
                    grdInventoryView.PageIndex = e.NewPageIndex;
                    LoadInventoryview(Session["Branch_HQ"].ToString());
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
                    grdInventoryView.PageIndex = e.NewPageIndex;
                    LoadInventoryview(BranchAlias);
                }
            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                if (!cmbBranches.Visible)
                {
                    grdInventoryView.PageIndex = e.NewPageIndex;
                    LoadInventoryview(Session["Branch_HQ"].ToString());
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
                    grdInventoryView.PageIndex = e.NewPageIndex;
                    LoadInventoryview(BranchAlias);
                }
            }
            else if (cmbSearch.SelectedIndex == 3)
            {
                if (!cmbBranches.Visible)
                {
                    grdInventoryView.PageIndex = e.NewPageIndex;
                    LoadInventoryview(Session["Branch_HQ"].ToString());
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
                    grdInventoryView.PageIndex = e.NewPageIndex;
                    LoadInventoryview(BranchAlias);
                }
            }
            else if (cmbSearch.SelectedIndex == 4)
            {
                if (!cmbBranches.Visible)
                {
                    grdInventoryView.PageIndex = e.NewPageIndex;
                    LoadInventoryview(Session["Branch_HQ"].ToString());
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
                    grdInventoryView.PageIndex = e.NewPageIndex;
                    LoadInventoryview(BranchAlias);
                }
            }
            else if (cmbSearch.SelectedIndex == 5)
            {
                // For index 5 the filter and alias set here are worked out again inside
                // btnSearch_Click, which also rebinds with the page index set just before the
                // call.
                if (!cmbBranches.Visible)
                {
                    if (chkActiveonly.Checked)
                    {
                        sActive = " and I.active <> 0";
                    }
                    else
                    {
                        sActive = " and I.active = 0";
                    }
                }
                else
                {
                    if (chkActiveonly.Checked)
                    {
                        sActive = " and I.active <> 0";
                    }
                    else
                    {
                        sActive = " and I.active = 0";
                    }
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
                    grdInventoryView.PageIndex = e.NewPageIndex;
                }
                grdInventoryView.PageIndex = e.NewPageIndex;
                btnSearch_Click(sender, e);

            }
            // Like btnSearch_Click, the group and description checks start new if chains, so they
            // run after the first chain has handled indices 0 to 5.
            if (cmbSearch.SelectedIndex == 6)
            {
                string lcmd = "group1";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(lcmd, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 7)
            {
                string lcmd = "group2";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(lcmd, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 8)
            {
                string lcmd = "group3";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(lcmd, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 9)
            {
                string lcmd = "group4";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(lcmd, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 10)
            {
                string lcmd = "group5";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(lcmd, txtSearchVal.Text.ToString().Trim());
            }

            if (cmbSearch.SelectedIndex == 11)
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

                if (chkActiveonly.Checked)
                {
                    sActive = " and I.active <> 0";
                }
                else
                {
                    sActive = " and I.active = 0";
                }

                string lcmd = "Select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I " +
                          "  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  " +
                          " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid" +
                          " where  I.Description like CONCAT('%',@SearchVal,'%')    " + sActive + " group by I.inventoryid  ";
                string lcmd1 = string.Format(lcmd, BranchAlias);
                // Here the search text is HTML-encoded before it becomes the parameter, so input
                // such as "a&b" is matched as "a&amp;b", while btnSearch_Click sends the text
                // unchanged.
                MySqlParameter[] Cmdpara = { 
                          new MySqlParameter("@SearchVal", Microsoft.Security.Application.Encoder.HtmlEncode(txtSearchVal.Text.ToString().Trim())) };
                DT = ObjMain.NewGetData_DT(lcmd1, Cmdpara);
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryAdjustList();", true);
        }

        /// <summary>
        /// Fills the branch drop-down from GetBranchOnLoginValues8 for the session user, with the
        /// same text and value fields and "Select Branch" placeholder as LoadBranchesOnID. When the
        /// lookup returns no rows, the drop-down is left as it was.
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
        /// Same binding as LoadBranchName, but the rows come from GetBranchOnSuperAdminWithHQ8,
        /// which takes the company id and not the user id.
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
        /// Binds every item of the given branch schema whose active flag matches the checkbox, one
        /// row per inventoryid, ordered by inventoryid. It runs through ObjCloudMain, while the
        /// search handlers query through ObjMain.
        /// </summary>
        public void LoadInventoryview(string branch)
        {
            if (chkActiveonly.Checked)
            {
                sActive = "  I.active <> 0";
            }
            else
            {
                sActive = " I.active = 0";
            }
            string lcmd = " select *,Round(UnitCost,3) as UCost,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA, ''  as Qty  from {0}.inventory as I  " +
                          " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  " +
                         " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid" +
                          "  where  " + sActive + "  group by i.inventoryid  order by i.inventoryid;";
            string lcmd1 = string.Format(lcmd, branch);
            DT = ObjCloudMain.GetData_DT(lcmd1);
            grdInventoryView.DataSource = DT;
            grdInventoryView.DataBind();
        }
        /// <summary>
        /// Queues adjustments without touching stock. It copies the rows already in
        /// Session["QtyTable"], appends one row for each grid line that has a non-zero adjust
        /// quantity or a ticked fixed-cost box, stores the merged table back in session, and
        /// reloads the page so the pending grid shows it.
        /// </summary>
        public void btnSave_Click(object sender, EventArgs e)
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

            txtSearchVal.Text = "";

            // FAdjDt is null when nothing has been queued in this session yet, which the null
            // check below allows for.
            FAdjDt = (DataTable)Session["QtyTable"];
            // AdjDt is a new table on each request, so its row count is always zero here and the
            // nine string columns are always added before any row is copied.
            if (AdjDt.Rows.Count == 0)
            {
                AdjDt.Columns.Add(new DataColumn("SNo", typeof(string)));
                AdjDt.Columns.Add(new DataColumn("InventoryID", typeof(string)));
                AdjDt.Columns.Add(new DataColumn("Barcode", typeof(string)));
                AdjDt.Columns.Add(new DataColumn("Qty", typeof(string)));
                AdjDt.Columns.Add(new DataColumn("AdjCost", typeof(string)));
                AdjDt.Columns.Add(new DataColumn("CFlag", typeof(string)));
                AdjDt.Columns.Add(new DataColumn("CAction", typeof(string)));
                AdjDt.Columns.Add(new DataColumn("Flag", typeof(string)));
                AdjDt.Columns.Add(new DataColumn("Action", typeof(string)));

            }

            if (FAdjDt != null)
            {
                if (FAdjDt.Rows.Count > 0)
                {
                    foreach (DataRow irow in FAdjDt.Rows)
                    {
                        DataRow sr = AdjDt.NewRow();
                        sr[0] = irow["SNo"].ToString();
                        sr[1] = irow["InventoryID"].ToString();
                        sr[2] = irow["Barcode"].ToString();
                        sr[3] = irow["Qty"].ToString();
                        sr[4] = irow["AdjCost"].ToString();
                        sr[5] = irow["CFlag"].ToString();
                        sr[6] = irow["CAction"].ToString();
                        sr[7] = irow["Flag"].ToString();
                        sr[8] = irow["Action"].ToString();
                        AdjDt.Rows.Add(sr);

                        // After the copy, iSno holds the last queued serial. If SNo values 1, 2
                        // and 3 were queued, the new rows below get 4, 5 and so on. Each SNo must
                        // be an integer string for Convert.ToInt32.
                        iSno = Convert.ToInt32(sr[0]);
                    }
                }
            }

            // Reads the template controls of each inventory grid row: labels for the id and
            // barcode, text boxes for the adjust quantity and unit cost, and check boxes for fixed
            // cost and wastage.
            foreach (GridViewRow gvrow in grdInventoryView.Rows)
            {
                Label lblInventoryID = (Label)gvrow.FindControl("lblInventoryID");
                Label lblBarCode = (Label)gvrow.FindControl("lblBarCode");
                TextBox txtAdjustNew = gvrow.FindControl("txtAdjust5") as TextBox;
                TextBox txtUnitCost = (TextBox)gvrow.FindControl("txtUnitCost");
                CheckBox chkFixedcost = (CheckBox)gvrow.FindControl("chkFixedCost");
                CheckBox chkSelect = (CheckBox)gvrow.FindControl("chkSelect");

                // Both text values are cut at the first comma, but only when the comma is not the
                // first character. "12, 7" becomes "12" and "3.50,2" becomes "3.50", while ",5"
                // stays ",5".
                int IndexTxtAdjust = txtAdjustNew.Text.IndexOf(',');
                var sTxtAdjust = IndexTxtAdjust > 0 ? txtAdjustNew.Text.Substring(0, IndexTxtAdjust).Trim() : txtAdjustNew.Text;
                int IndexUnitCost = txtUnitCost.Text.IndexOf(',');
                var sUnitCost = IndexUnitCost > 0 ? txtUnitCost.Text.Substring(0, IndexUnitCost).Trim() : txtUnitCost.Text;

                // The check compares text, so "0" is skipped but "0.0" or "-0" is queued. A ticked
                // fixed-cost box queues the row even when the quantity is empty.
                if ((sTxtAdjust != string.Empty && sTxtAdjust != "0") || chkFixedcost.Checked)
                {
                    iSno = iSno + 1;
                    sSno = Convert.ToString(iSno);
                    DataRow dr = AdjDt.NewRow();
                    dr[0] = sSno;
                    dr[1] = lblInventoryID.Text;
                    dr[2] = lblBarCode.Text;
                    // The empty test uses the raw text rather than the trimmed value, so an empty
                    // box stores 0 and anything else stores the comma-cut value.
                    if (txtAdjustNew.Text == "")
                    {
                        dr[3] = 0;
                    }
                    else
                    {
                        dr[3] = sTxtAdjust;
                    }
                    dr[4] = sUnitCost;
                    // Fixed cost forces the quantity to 0 and sets CFlag "1", so the submit step
                    // revalues the item at the entered cost instead of averaging. Otherwise CFlag
                    // "0" marks a unit-cost average.
                    if (chkFixedcost.Checked)
                    {
                        dr[3] = 0;
                        dr[5] = "1";
                        dr[6] = "FixedCost";
                    }
                    else
                    {
                        dr[5] = "0";
                        dr[6] = "UnitCost";
                    }
                    // The Flag column picks the submit path: "1" sends the row to Wastage and "0"
                    // to the cost-average update. Action holds only the readable label.
                    if (chkSelect.Checked)
                    {
                        dr[7] = "1";
                        dr[8] = "Wastage";
                    }
                    else
                    {
                        dr[7] = "0";
                        dr[8] = "Adjust";
                    }
                    AdjDt.Rows.Add(dr);


                }


            }

            // The merged table replaces the session queue, and the pending grid is bound from it
            // at once. The list is then reloaded for the same branch.
            Session["QtyTable"] = AdjDt;
            DataTable dtAdj = new DataTable();
            dtAdj = (DataTable)Session["QtyTable"];
            GrdInvAdjView.DataSource = dtAdj;
            GrdInvAdjView.DataBind();
            LoadInventoryview(BranchAlias);
            if (AdjDt.Rows.Count > 0)
            {
                // The alert is followed by a location change to Inventory.aspx, so a full reload
                // follows, and Page_Load shows the queue from session again.
                ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' " + "Items Added to ADJUST Section" + " ');location.href='Inventory.aspx' ", true);
            }
        }
        /// <summary>
        /// Removes one queued row from the session table and rebinds the pending grid. SNo values
        /// are not renumbered, so deleting 2 from 1, 2 and 3 leaves 1 and 3, and the next save
        /// continues at 4.
        /// </summary>
        protected void GrdInvAdjView_RowDeleting(object sender, GridViewDeleteEventArgs e)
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
            DataTable dt = (DataTable)Session["QtyTable"];
            if (dt.Rows.Count > 0)
            {
                // Delete followed by AcceptChanges removes the row from the table, so later rows
                // shift down by one and stay in line with the grid's row indexes when the grid is
                // rebound.
                dt.Rows[e.RowIndex].Delete();
                dt.AcceptChanges();
                GrdInvAdjView.DataSource = dt;
                GrdInvAdjView.DataBind();
                txtSearchVal.Text = "";

            }
            LoadInventoryview(BranchAlias);
        }
        /// <summary>
        /// Restores the user's last branch. It reads ActiveValue, falls back to the HQ or the first
        /// branch when that value is empty, selects the branch in the drop-down, loads page rights
        /// and the licence, and then binds the grid, disables buttons or redirects. It must run
        /// after LoadBranchesOnID, because FindByText returns null when the name is not in the
        /// list, and Selected is then set on null.
        /// </summary>
        public void ActiveCall()
        {
            string s1 = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            MySqlParameter[] CmdParaUser = { 
                          new MySqlParameter("@Userid", Session["UserId"].ToString()) };
            ActiveCallvalue = ObjMain.NewExecuteScalar(s1, CmdParaUser);
            // An empty ActiveValue means no branch has been saved for this user yet. The
            // companymaster IsHQ value decides the fallback: "1" opens the HQ schema and "0" the
            // first branch.
            if (ActiveCallvalue == "")
            {
                string Cnt = "select IsHQ from  portaldb.companymaster where cm_id=@cm_id ;";
                MySqlParameter[] CmdParaCm = { 
                          new MySqlParameter("@cm_id", Convert.ToString(Session["CM_ID"])) };
                // This local variable hides the field of the same name and holds the IsHQ value,
                // not a user count.
                string L_MaxUserCnt = Convert.ToString(ObjMain.NewExecuteScalar(Cnt, CmdParaCm));
                if (L_MaxUserCnt == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else if (L_MaxUserCnt == "0")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                }
            }
            cd_BranchAlias = ActiveCallvalue;
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            // When the saved alias resolves to "HQ", only that item is selected. Branchidval and
            // Cmb_BranchName stay empty, so the rights lookup below runs with an empty branch id.
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
                UPDATEBRANCH(Cmb_BranchName);
            }
            // The rights found for this branch replace the cached session rights that the later
            // checks and btnExcel_Click read.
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
            // The selected item's Value is the Branchid bound by LoadBranchesOnID, paired with the
            // alias to find the company-details row and, through it, the licence.
            MySqlParameter[] CmdParaCd = { 
                          new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value),
                          new MySqlParameter("@cd_branchalias", ActiveCallvalue) };
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", CmdParaCd);
            MySqlParameter[] CmdParaInv = { 
                          new MySqlParameter("@cd_id", Rcd_id) };
            RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", CmdParaInv);
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();
                Session["L_Inventory"] = L_Inventory;
            }


            // Same gate as in the branch-change handler: without the licence or page access, only
            // the "HQ" item still loads, and any other branch is sent to the denied page.
            if (Session["L_Inventory"] == null || Session["L_Inventory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    btnAdjustStockSubmit.Enabled = true;
                    btnSave.Enabled = true;
                    BranchAlias = Session["Branch_HQ"].ToString();
                    LoadInventoryview(BranchAlias);
                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }

            else
            {
                // Both paths bind the list for Cmb_BranchName and save it as ActiveValue again.
                // The write right only decides whether the save and submit buttons are enabled.
                if (Session["Write_Acess"].ToString() == "N")
                {
                    btnAdjustStockSubmit.Enabled = false;
                    btnSave.Enabled = false;
                    BranchAlias = Cmb_BranchName;
                    LoadInventoryview(BranchAlias);
                    UPDATEBRANCH(Cmb_BranchName);
                }
                else
                {
                    btnAdjustStockSubmit.Enabled = true;
                    btnSave.Enabled = true;
                    BranchAlias = Cmb_BranchName;
                    LoadInventoryview(BranchAlias);
                    UPDATEBRANCH(Cmb_BranchName);
                }
            }
        }
        /// <summary>
        /// Applies each queued row in GrdInvAdjView to the branch schema. Flag "1" rows go to
        /// Wastage. Flag "0" rows recalculate inventorycostaverage and then log an inventoryadjust
        /// row. After the loop, an invadjmaster header is written if a detail row exists for the
        /// last wastage id, the session queue is removed, and the page reloads.
        /// </summary>
        public void btnAdjustStockSubmit_Click(object sender, EventArgs e)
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

            // The rows come from the pending grid, which holds what btnSave_Click queued. With no
            // rows, nothing is written and the user is told that no items were added.
            if (GrdInvAdjView.Rows.Count > 0)
            {
                foreach (GridViewRow grow in GrdInvAdjView.Rows)
                {


                    Label lblSNo = (Label)grow.FindControl("lblSNo");
                    Label lblInvID = (Label)grow.FindControl("lblInvID");
                    Label lblBarcode = (Label)grow.FindControl("lblBarcode");
                    Label lblQty = (Label)grow.FindControl("lblQty");
                    Label lblAdjCost = (Label)grow.FindControl("lblAdjCost");
                    Label lblCFlag = (Label)grow.FindControl("lblCFlag");
                    Label lblFlag = (Label)grow.FindControl("lblFlag");

                    // The J fields must hold this row's values before Wastage is called, since it
                    // reads them rather than taking parameters.
                    JSno = lblSNo.Text;
                    JInvenID = lblInvID.Text;
                    JBarcode = lblBarcode.Text;
                    JQty = lblQty.Text;
                    JFlagValue = lblFlag.Text;

                    // Name and description are read per row because the wastage detail insert
                    // stores them alongside the id and barcode.
                    string Value1 = "select inventoryname from {0}.inventory where inventoryid=@inventoryid ";
                    string Query1 = string.Format(Value1, BranchAlias);
                    MySqlParameter[] CmdPara1 = { 
                                            new MySqlParameter("@inventoryid", JInvenID) };
                    JinventoryNane = ObjMain.NewExecuteScalar(Query1, CmdPara1);

                    string Value2 = "select description from {0}.inventory where inventoryid=@inventoryid ";
                    string Query2 = string.Format(Value2, BranchAlias);
                    MySqlParameter[] CmdPara2 = { 
                                            new MySqlParameter("@inventoryid", JInvenID) };
                    Jinven_Description = ObjMain.NewExecuteScalar(Query2, CmdPara2);
                    if (lblFlag.Text == "1") //wastage
                    {

                        Wastage();

                    }
                    else if (lblFlag.Text == "0")//adjust
                    {
                        // The costing row folds retail figures into the cut columns: CutQuantity
                        // is returned as CutQuantity + RetailQty and CutAmount as CutAmount +
                        // RetailAmount. Rows[0] requires an inventorycostaverage row for the item.
                        string Value7 = "SELECT InventoryID,PQuantity,PAmount,(CutQuantity+RetailQty) as CutQuantity,UnitCost,(CutAmount+RetailAmount) as CutAmount From {0}.inventorycostaverage Where InventoryID=@InventoryID ";
                        string Query7 = string.Format(Value7, BranchAlias);
                        MySqlParameter[] Cmdpara7 = { 
                                    new MySqlParameter("@InventoryID", JInvenID)};
                        DTCosting = ObjMain.NewGetData_DT(Query7, Cmdpara7);

                        vQuantity = Convert.ToDouble(lblQty.Text);
                        vUnitCost = Convert.ToDouble(lblAdjCost.Text);

                        dPQty = Convert.ToDouble(DTCosting.Rows[0]["PQuantity"]);
                        dPAmount = Convert.ToDouble(DTCosting.Rows[0]["PAmount"]);
                        dCutQty = Convert.ToDouble(DTCosting.Rows[0]["CutQuantity"]);
                        dUnitCost = Convert.ToDouble(DTCosting.Rows[0]["UnitCost"]);
                        // A positive quantity is a purchase added at the queued cost. With
                        // PQuantity 100, cut 40, unit cost 2.00 and 20 added at 2.60: the new
                        // quantity is 120, PAmount rises by 52, and the cost becomes (60×2 +
                        // 20×2.6) / (60 + 20) = 172 / 80 = 2.15.
                        if (vQuantity > 0)
                        {
                            dNPQty = dPQty + vQuantity;
                            if ((vQuantity) != 0)
                            {
                                dPAmount += vQuantity * vUnitCost;
                            }
                            // The guard, new quantity minus cut, equals the divisor (PQuantity −
                            // cut + added), so the average is only recomputed when that divisor is
                            // non-zero. Otherwise the old unit cost is kept. Math.Abs keeps the
                            // stored cost non-negative.
                            if (dNPQty - dCutQty != 0)
                            {
                                dUnitCost = Math.Abs(((dPQty - dCutQty) * dUnitCost + vQuantity * vUnitCost) / (dPQty - dCutQty + vQuantity));
                            }
                            string Value = "Update {0}.inventorycostaverage Set PQuantity=@PQuantity ,PAmount=@PAmount,UnitCost=@UnitCost Where InventoryID=@InventoryID ";
                            string Query = string.Format(Value, BranchAlias);

                            MySqlParameter[] CmdPara = { 
                                    new MySqlParameter("@PQuantity",dNPQty), 
                                    new MySqlParameter("@PAmount",dPAmount), 
                                    new MySqlParameter("@UnitCost",dUnitCost),
                                    new MySqlParameter("@InventoryID",lblInvID.Text)};
                            // The positive case writes through ObjCloudMain, while the
                            // zero-or-negative case below writes through ObjMain.
                            K = ObjCloudMain.ExecuteQuery(Query, CmdPara);
                        }
                        else
                        {
                            // A zero or negative quantity covers fixed-cost rows, whose quantity
                            // is forced to 0, and stock reductions. The new quantity is still
                            // PQuantity plus the signed adjustment.
                            dNPQty = dPQty + vQuantity;
                            // Fixed cost revalues the whole purchased stock: PQuantity 100 at a
                            // fixed 3.00 gives PAmount 300, and the unit cost becomes 3.00
                            // directly. The revalued cut amount is computed but is not part of the
                            // update.
                            if (lblCFlag.Text != "0")
                            {
                                dPAmount = dPQty * vUnitCost;
                                dCutAmount = dCutQty * vUnitCost;
                            }
                            else
                            {
                                if (vUnitCost != 0)
                                {
                                    dPAmount += (vQuantity * vUnitCost);
                                }
                            }



                            // A reduction at cost keeps a weighted average. With PQuantity 100,
                            // cut 40, cost 2.00 and −10 at 2.00: (60×2 − 20) / 50 = 2.00, the
                            // quantity becomes 90, and PAmount falls by 20.
                            if (lblCFlag.Text == "0")
                            {
                                if (dNPQty - dCutQty != 0)
                                {
                                    dUnitCost = Math.Abs(((dPQty - dCutQty) * dUnitCost + vQuantity * vUnitCost) / (dPQty - dCutQty + vQuantity));
                                }
                            }
                            else
                            {
                                dUnitCost = vUnitCost;
                            }
                            string Value6 = "Update {0}.inventorycostaverage Set PQuantity=@PQuantity ,PAmount=@PAmount,UnitCost=@UnitCost Where InventoryID=@InventoryID ";
                            string Query6 = string.Format(Value6, BranchAlias);

                            MySqlParameter[] CmdPara6 = { 
                                    new MySqlParameter("@PQuantity",dNPQty), 
                                    new MySqlParameter("@PAmount",dPAmount), 
                                    new MySqlParameter("@UnitCost",dUnitCost),
                                    new MySqlParameter("@InventoryID",lblInvID.Text)};
                            K = ObjMain.ExecuteQuery(Query6, CmdPara6);
                        }
                    }

                    // Logs the adjustment with the queued quantity and cost, the current date and
                    // a fixed employee id. Wastage rows skip this insert because Wastage writes
                    // its own InventoryAdjust row with the negated quantity.
                    string Value3 = "Insert INTO {0}.inventoryadjust(InventoryID, AdjustQuantity, UnitCost, DateAdjusted, EmployeeID)values(@InventoryID,@AdjustQuantity ,@UnitCost,@DateAdjusted,@EmployeeID) ";
                    string Query3 = string.Format(Value3, BranchAlias);

                    MySqlParameter[] CmdPara3 = { 
                                    new MySqlParameter("@InventoryID", lblInvID.Text),
                                     new MySqlParameter("@AdjustQuantity",vQuantity),
                                     new MySqlParameter("@UnitCost",vUnitCost),
                                     new MySqlParameter("@DateAdjusted",Curr_DateOnly),
                                     new MySqlParameter("@EmployeeID",1)}; 

                    if (lblFlag.Text != "1")
                        K = ObjMain.ExecuteQuery(Query3, CmdPara3);
                }

                // InAdjId is set only by Wastage in this request, so the header check finds a row
                // only when at least one wastage line was posted. With several wastage lines it
                // holds the id from the last one.
                string Value4 = "Select invadjID from {0}.invadjDetail where invadjID=@invadjID  ";
                string Query4 = string.Format(Value4, BranchAlias);
                MySqlParameter[] CmdPara4 = { 
                                            new MySqlParameter("@invadjID", InAdjId) };
                ChkAdjTal = ObjMain.NewExecuteScalar(Query4, CmdPara4);
                if (ChkAdjTal != "")
                {
                    string Status = "Wastage";
                    string Value5 = "Insert into   {0}.invadjmaster(invadjID,invadjDate,invadjType,invadjsalesdatefrom,invadjsalesdateto,categoryname,EmployeeID,status,invadjstatus,Remarks)values(@invadjID,@invadjDate,@invadjType,@invadjsalesdatefrom ,@invadjsalesdateto,@categoryname,@EmployeeID,@status,@invadjstatus,@Remarks )";
                    string Query5 = string.Format(Value5, BranchAlias);
                    MySqlParameter[] CmdPara5 = { 
                                    new MySqlParameter("@invadjID", InAdjId), 
                                     new MySqlParameter("@invadjDate",Curr_DateOnly),
                                     new MySqlParameter("@invadjType","Product"),
                                     new MySqlParameter("@invadjsalesdatefrom",Curr_DateOnly), 
                                     new MySqlParameter("@invadjsalesdateto",Curr_DateOnly), 
                                     new MySqlParameter("@categoryname","None"),
                                     new MySqlParameter("@EmployeeID","1"), 
                                     new MySqlParameter("@status","1"),  
                                     new MySqlParameter("@invadjstatus","Wastage"),
                                      new MySqlParameter("@Remarks",Status)

                                    };
                    S = ObjMain.ExecuteQuery(Query5, CmdPara5);

                }
                // Removing the session entry empties the pending queue. The alert's location
                // change then reloads the page, which shows the "No Inventory Selected" text in
                // the pending grid.
                Session.Remove("QtyTable");
                AdjDt.Clear();
                FAdjDt.Clear();
                ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' " + "Inventory Stock Adjusted Successfully" + " ');location.href='Inventory.aspx' ", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "err_msg", "alert(' " + "Inventory Items Not Added to Adjust" + " ');location.href='Inventory.aspx' ", true);
            }

        }
        /// <summary>
        /// Records one wastage line. It takes a new adjustment id from GetMax_InvAdjID, negates the
        /// queued quantity, inserts an invadjDetail row, lowers PQuantity in inventorycostaverage,
        /// and logs an InventoryAdjust row at the item's current unit cost. For example, JQty "5"
        /// with PQuantity 120 stores −5 and leaves 115.
        /// </summary>
        public void Wastage()
        {
            InAdjId = ObjSel.GetMax_InvAdjID(BranchAlias);
            // Negating means a queued wastage of 5 is stored as −5 in both the detail and adjust
            // rows. A queued −5 would be stored as +5 and raise stock.
            NAdjqty = Convert.ToDecimal(JQty) * -1;

            // The detail row stores zero for sold quantity, print status and unit cost, each sent
            // as a typed Int32 parameter. The name and description come from the caller's per-row
            // lookups.
            Jcmd = "Insert into {0}.invadjDetail(invadjID,inventoryID,barcode,inventoryName,Description,soldqty,adjqty,printstatus,UnitCost)values (@invadjID,@inventoryID ,@barcode ,@inventoryName ,@Description,@soldqty,@adjqty ,@printstatus,@UnitCost)";
            string query = string.Format(Jcmd, BranchAlias);
            MySqlParameter[] CmdPara = { 
                                    new MySqlParameter("@invadjID", InAdjId),
                                     new MySqlParameter("@inventoryID",JInvenID),
                                     new MySqlParameter("@barcode",JBarcode),
                                     new MySqlParameter("@inventoryName",JinventoryNane),
                                     new MySqlParameter("@Description",Jinven_Description),
                                     new MySqlParameter("@soldqty",MySqlDbType.Int32) { Value = 0 },
                                     new MySqlParameter("@adjqty",NAdjqty),
                                     new MySqlParameter("@printstatus",MySqlDbType.Int32) { Value = 0 },
                                     new MySqlParameter("@UnitCost",MySqlDbType.Int32) { Value = 0 }};
            K = ObjMain.ExecuteQuery(query, CmdPara);
            string Jcmd0 = "select pquantity from {0}.inventorycostaverage where inventoryid = @inventoryid ";
            string Jquery = string.Format(Jcmd0, BranchAlias);
            MySqlParameter[] CmdPara0 = { 
                                            new MySqlParameter("@inventoryid", JInvenID) };
            // The current purchased quantity is read back as text and converted to decimal, so the
            // item needs an inventorycostaverage row whose value converts cleanly.
            PQOH = Convert.ToDecimal(ObjMain.NewExecuteScalar(Jquery, CmdPara0));
            QOH = PQOH + NAdjqty;
            Jcmd1 = "Update {0}.InventoryCostAverage set PQuantity =@PQuantity where inventoryID = @inventoryID ";
            string Query1 = string.Format(Jcmd1, BranchAlias);
            MySqlParameter[] CmdPara1 = { 
                                         new MySqlParameter("@PQuantity",QOH),
                                     new MySqlParameter("@inventoryID",JInvenID)};
            L = ObjMain.ExecuteQuery(Query1, CmdPara1);
            string Jcmd5 = "select  Unitcost from  {0}.inventorycostaverage where Inventoryid=@Inventoryid ";
            string Jquery2 = string.Format(Jcmd5, BranchAlias);
            MySqlParameter[] CmdPara5 = { 
                                      new MySqlParameter("@Inventoryid", JInvenID)};
            // The unit cost is read after the quantity update. That update does not change the
            // cost, so the adjust row records the cost in place before the wastage.
            jUnitCost = Convert.ToDecimal(ObjMain.NewExecuteScalar(Jquery2, CmdPara5));

            Jcmd2 = "Insert into {0}.InventoryAdjust(inventoryid,adjustquantity,unitcost,notes,dateadjusted,employeeid)values(@inventoryid, @adjustquantity,@unitcost, @notes,@dateadjusted, @employeeid )";
            string query2 = string.Format(Jcmd2, BranchAlias);
            MySqlParameter[] CmdPara2 = { 
                                        new MySqlParameter("@inventoryid",  JInvenID), 
                                     new MySqlParameter("@adjustquantity",NAdjqty), 
                                    new MySqlParameter("@unitcost",jUnitCost), 
                                    new MySqlParameter("@notes",string.Empty),
                                    new MySqlParameter("@dateadjusted",Microsoft.Security.Application.Encoder.HtmlEncode(Curr_DateOnly)),
                                     new MySqlParameter("@employeeid","1")  
                                    };
            U = ObjMain.ExecuteQuery(query2, CmdPara2);
        }
    }
}
