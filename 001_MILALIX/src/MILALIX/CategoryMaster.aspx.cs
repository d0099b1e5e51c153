/*
 * Manages inventory categories stored in per-branch MySQL schemas. Page_Load sorts the user into
 * one of four session-based roles, fills the branch dropdown, checks page rights and the inventory
 * licence held in Session, and binds the category grid for the schema named by BranchAlias.
 * Selecting a grid row loads that category into the form and decodes its 8-character tax string
 * (Flag1) and 20-character printer string (Flag2) into checkboxes. Flag1Value and Flag2Value
 * encode the checkboxes back into hidden fields, which the save and update handlers write; delete,
 * copy-to-categories and the external import handlers also write to the same tables. A new page
 * object is built for every request, so each handler works out BranchAlias again from the dropdown
 * or Session before it queries.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using System.Text;
using CLS_BL;
using Microsoft.Security.Application;
using System.Data.OleDb;
using MILALIX;
using CLS_DL;
using CLS_PL;
using MilaLix;
using MilaLix.Model;
using Newtonsoft.Json;

namespace MILALIX
{
    public partial class CategoryMaster : Page
    {
        #region Data

        /// <summary>
        /// API client used only by the import handler, which gets a token from it and then the
        /// brand and item JSON.
        /// </summary>
        BL_API objAPI = new BL_API();
       
        BLCompany ObjBL = new BLCompany();
        /// <summary>
        /// Supplies branch-name, HQ, licence and category-list lookups; ObjUserBL below supplies
        /// rights, branch-id and branch-resolution lookups.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        /// <summary>
        /// K, L, U and S hold the row counts returned by ExecuteQuery; L decides the delete message
        /// and U decides the update message.
        /// </summary>
        private int K = 0;
        private int L = 0;
        private int U = 0;
        private int S = 0;
        /// <summary>
        /// Both lines read the connection strings when the page object is built, so a missing entry
        /// fails page construction rather than a later query.
        /// </summary>
        private String ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        private String ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Captured when the page object is built, once per request; Curr_Date (date and time) is
        /// written to the delete log, Curr_DateOnly to DateCreated columns.
        /// </summary>
        private String Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        private String Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();

        /// <summary>
        /// Two data helpers. Most reads and writes go through ObjMain, while the branch-list query,
        /// printer labels, the default-flag update and the tax copy to all categories go through
        /// ObjCloudMain.
        /// </summary>
        private MYSQLDB ObjMain = new MYSQLDB();
        private MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();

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
        DataTable DTPrinterList = new DataTable();
        DataTable DTCatExist = new DataTable();

        /// <summary>
        /// Schema name put in front of every table name, either through string.Format's {0} or by
        /// concatenation. It starts empty on each request, so a handler must set it before running
        /// any query that uses it.
        /// </summary>
        private string BranchAlias = string.Empty;
        /// <summary>
        /// New category id from GetMax_CatID; the save handler writes it to both CategoryID and
        /// CategoryNumber.
        /// </summary>
        private string Grp1_Maxid = string.Empty;
        private string Grp2_Maxid = string.Empty;
        private string Grp3_Maxid = string.Empty;
        private string Grp4_Maxid = string.Empty;
        private string Grp5_Maxid = string.Empty;
        private string Ins_CatQuery = string.Empty;
        private string Ins_Menu = string.Empty;

        /// <summary>
        /// R-prefixed fields hold the columns of the category row that
        /// grdCategory_SelectedIndexChanged reads back, before they are copied into the form and
        /// the checkboxes.
        /// </summary>
        private string RCategoryNo = string.Empty;
        private string RCategoryName = string.Empty;
        private string RCate_Descp = string.Empty;
        private string RActive_Stauts = string.Empty;
        private string RUpdate_Status = string.Empty;
        private string RBranch_Update = string.Empty;
        private string RFlag1_Tax = string.Empty;
        private string RFlag2_Printer = string.Empty;
        private string RFireIndex = string.Empty;
        private string RCateYNo = string.Empty;

        private string GInventoryID = string.Empty;
        private string GBarcode = string.Empty;
        private string GInventoryName = string.Empty;
        private string GDescription = string.Empty;
        private string GCategoryID = string.Empty;
        private string GClass = string.Empty;
        private string GUnit = string.Empty;
        private string GPrice = string.Empty;
        private string GPrice2 = string.Empty;
        private string GPrice3 = string.Empty;
        private string GPrice4 = string.Empty;
        private string GDateCreated = string.Empty;
        private string GGroup1 = string.Empty;
        private string GGroup2 = string.Empty;
        private string GGroup3 = string.Empty;
        private string GGroup4 = string.Empty;
        private string GGroup5 = string.Empty;
        private string GFlag1 = string.Empty;
        private string GFlag2 = string.Empty;
        private string GReorderLevel = string.Empty;
        private string GMaximumLevel = string.Empty;
        private string GSafetyLevel = string.Empty;
        private string PortalTypeId = string.Empty;
        /// <summary>
        /// Branch alias stored in portaldb.usermaster.ActiveValue; ActiveCall reads it to restore
        /// the last chosen branch, and UPDATEBRANCH writes it.
        /// </summary>
        private string ActiveCallvalue = string.Empty;
        private string Datapath = string.Empty;
        private string cd_BranchAlias = string.Empty;
        private string PSett;
        private string PID = string.Empty;
        /// <summary>
        /// Rights values are copied from the first rights row and mirrored into Session, where the
        /// security checks read them; "N" means denied.
        /// </summary>
        private string Page_Acess = string.Empty;
        private string Read_Acess = string.Empty;
        private string Write_Acess = string.Empty;
        private string Isdowld_Acess = string.Empty;
        /// <summary>
        /// Rcd_id and RPortalid form a lookup chain: branch id and alias give cd_id, cd_id gives
        /// the portal type id, and that id selects the licence row.
        /// </summary>
        private string Rcd_id = string.Empty;
        private string RPortalid = string.Empty;
        private string Useridvalue = string.Empty;
        private string QueryCurr_Select = string.Empty;
        private string L_Inventory = string.Empty;
        private string Branchidval = string.Empty;
        private string BranchFullName = string.Empty;
        private string Curr_BranchFullName = string.Empty;
        private string Cmb_BranchName = string.Empty;
        private string HQ = string.Empty;
        private string Cm_id = string.Empty;

        string AdjInvCost = string.Empty;
        string sChkBarcode = string.Empty;

        DataTable AdjDt = new DataTable();
        DataTable FAdjDt = new DataTable();

        string sSno = string.Empty;
        int iSno = 0;

        string sCmd = string.Empty;
        string ISHQ = string.Empty;

        private string RBranchid = string.Empty;
        private string Branchid = string.Empty;
        string ChkTableExist = String.Empty;
        string URL = string.Empty;
        string MaxSeqNo = string.Empty;
        /// <summary>
        /// Result of the duplicate-name lookup on save; any non-empty value means the name already
        /// exists.
        /// </summary>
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
        string ReadHQ = string.Empty;
        /// <summary>
        /// Category id read from a ticked row of grdCopyTax (CateVl) or grdPrinter (CateValue)
        /// during the copy handlers.
        /// </summary>
        string CateVl;
        string CateValue;
        #endregion
        #region Printer Value
        /// <summary>
        /// Printer names come from PrinterLable rows in reverse order: row 0 fills PrinterName19
        /// and row 18 fills PrinterName1.
        /// </summary>
        string PrinterName1;
        string PrinterName2;
        string PrinterName3;
        string PrinterName4;
        string PrinterName5;
        string PrinterName6;
        string PrinterName7;
        string PrinterName8;
        string PrinterName9;
        string PrinterName10;
        string PrinterName11;
        string PrinterName12;
        string PrinterName13;
        string PrinterName14;
        string PrinterName15;
        string PrinterName16;
        string PrinterName17;
        string PrinterName18;
        string PrinterName19;
        /// <summary>
        /// Visible column of the matching PrinterLable row. In the first pass "0" hides the
        /// checkbox and its label; in the row-selection second pass only "1" shows them.
        /// </summary>
        string RPrintno1;
        string RPrintno2;
        string RPrintno3;
        string RPrintno4;
        string RPrintno5;
        string RPrintno6;
        string RPrintno7;
        string RPrintno8;
        string RPrintno9;
        string RPrintno10;
        string RPrintno11;
        string RPrintno12;
        string RPrintno13;
        string RPrintno14;
        string RPrintno15;
        string RPrintno16;
        string RPrintno17;
        string RPrintno18;
        string RPrintno19;
        #endregion
        #region  Events

        /// <summary>
        /// Deletes the category whose id is in hidCategoryNo along with its Menu row. It then logs
        /// the deletion, makes sure category 0 exists, moves the category's inventory items to
        /// category 0, rebinds the grid and shows the result. hidCategoryNo is filled by
        /// grdCategory_SelectedIndexChanged, which is also where the delete button is made visible.
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // The text "HQ" maps straight to the session's Branch_HQ schema; any other branch name
            // goes through GetBranchRealValue to get its schema name.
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

            #region Delete Record
            // Only the schema name is formatted into the SQL; the category id is bound as a
            // parameter, so BranchAlias has to be a plain schema identifier.
            String CatQuery = " Delete from {0}.Inventorycategories where Categoryid=@Categoryid;";
            string formatedCatQry = string.Format(CatQuery, BranchAlias);
            MySqlParameter[] parameters = { new MySqlParameter("@Categoryid", Convert.ToString(hidCategoryNo.Value))
                                          };
            L = ObjMain.ExecuteQuery(formatedCatQry, parameters);

            // The Menu row is removed even when the category delete matched no rows; the count in
            // S is not checked.
            String Menu = "Delete from {0}.Menu  where  Categoryid=@Categoryid;";
            string Menuformated = string.Format(Menu, BranchAlias);
            MySqlParameter[] Menuparameters = { new MySqlParameter("@Categoryid", Convert.ToString(hidCategoryNo.Value)) };
            S = ObjMain.ExecuteQuery(Menuformated, Menuparameters);
            #endregion
            #region Create Log Table
            // The log, the category-0 check and the item move run only when the category row
            // itself was deleted.
            if (L > 0)
            {
                CreateLog_Inventorycategories(hidCategoryNo.Value);
                //---update Inventory------
                string Invcateget = ObjMain.ExecuteScalar("select CategoryName from  " + BranchAlias + ".InventoryCategories where categoryid=0; ");
                if (Invcateget == "")
                {
                    // Recreates category 0 with name and description "NO CATEGORY" and Active
                    // "-1". L is reassigned by this insert, so when it runs, the final message
                    // reflects this insert's row count rather than the delete's.
                    String CatQuery1 = "0";
                    string cat1 = "NO CATEGORY";
                    string cate_active1 = "-1";
                    // Built by concatenation, so the string.Format call below has no placeholder
                    // to fill and returns the text unchanged.
                    String Ins_CatQuery1 = " Insert into  " + BranchAlias + ".InventoryCategories  (CategoryID,CategoryNumber,CategoryName,Description,DateCreated,Active) " +
                                              "Values  (@CategoryID,@CategoryNumber,@CategoryName,@Description,@DateCreated,@Active); ";
                    string formated = string.Format(Ins_CatQuery1, BranchAlias);
                    MySqlParameter[] parameters1 = { new MySqlParameter("@Categoryid", int.Parse(CatQuery1)),
                                         new MySqlParameter("@CategoryNumber", int.Parse(CatQuery1)),
                                         new MySqlParameter("@CategoryName", cat1),
                                         new MySqlParameter("@Description", cat1),
                                         new MySqlParameter("@DateCreated", Curr_DateOnly),
                                         new MySqlParameter("@Active", cate_active1)
                                          };
                    L = ObjMain.ExecuteQuery(formated, parameters1);
                }
                DataTable invdt = new DataTable();
                // Fetches every item still pointing at the deleted category id so that each one
                // can be moved to category 0.
                string InvQry = "select Inventoryid,barcode from  {0}.Inventory where categoryid=@Categoryid;";
                string InvformatedQry = string.Format(InvQry, BranchAlias);
                MySqlParameter[] Invparam = { new MySqlParameter("@Categoryid", Convert.ToString(hidCategoryNo.Value)) };
                invdt = ObjMain.NewGetData_DT(InvformatedQry, Invparam);
                if (invdt.Rows.Count > 0)
                {
                    // Target category for the moved items; each item is updated on its own, keyed
                    // by InventoryId.
                    string CatQuery1 = "0";
                    for (int i = 0; i < invdt.Rows.Count; i++)
                    {
                        string invid = invdt.Rows[i]["Inventoryid"].ToString();
                        string barcode = invdt.Rows[i]["barcode"].ToString();

                        #region Update
                        String UpdateQ = " Update {0}.Inventory  set CategoryID=@Categoryid" +
                            "  where InventoryId=@InventoryId;";
                        string Updateformated = string.Format(UpdateQ, BranchAlias);
                        // int.Parse throws if an Inventoryid value is not integer text, and that
                        // would stop the loop partway through.
                        MySqlParameter[] Updateparameters = 
                            {  new MySqlParameter("@Categoryid", int.Parse(CatQuery1)),
                                new MySqlParameter("@InventoryId", int.Parse(invid))
                            };
                        K = ObjMain.ExecuteQuery(Updateformated, Updateparameters);
                        #endregion
                    }

                }
            }            
            #endregion
            #region Load Data
            // The grid is rebound before the message; on success the alert also reloads the page
            // through location.href, which starts a fresh request.
            LoadCategoriesDataList(BranchAlias);
            #endregion
            #region Message
            if (L > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Category Deleted Successfully');location.href='CategoryMaster.aspx'", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Category Not Deleted');", true);
            }

            #endregion
        }

        /// <summary>
        /// Writes one delete-log row with the category id, the session user name and id, and
        /// Curr_Date. It uses the BranchAlias field, so the caller must set it first, as
        /// btnDelete_Click does. Convert.ToInt32 throws on a non-numeric category id or user id.
        /// </summary>
        public void CreateLog_Inventorycategories(string categoryid)
        {
            String iQ = "Insert into {0}.InventoryCategoryDeleteLog(Categoryid,Deleteby,Deleteddate,userid)" +
                        "values(@Categoryid,@Deleteby,@Deleteddate,@userid); ";
            string iformatQry = string.Format(iQ, BranchAlias);
            MySqlParameter[] Iparam = {  new MySqlParameter("@Categoryid",Convert.ToInt32(categoryid)),
                                            new MySqlParameter("@Deleteby", Session["UserName"].ToString()),
                                            new MySqlParameter("@Deleteddate",Curr_Date),
                                            new MySqlParameter("@userid",Convert.ToInt32(Session["UserId"].ToString()))
                           };
            K = ObjMain.ExecuteQuery(iformatQry, Iparam);
        }

        #region InitialLoad

        /// <summary>
        /// Entry point for every request. It first sends users with no session to the login page,
        /// then branches on IsSuperAdmin, PortalTypeId and IsMultiBranch from Session. The branches
        /// are checked in order: super admin with several branches, super admin with one branch,
        /// multi-branch non-super admin, and then branch users. Finally, on the first load it fills
        /// the client and store labels.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region AlreadyUserExit
            if (Session["UserName"] == null)
            {
                // Response.Redirect(url) ends the response by default, so the rest of Page_Load
                // does not run for a user with no session.
                Response.Redirect("Login.aspx");
            }
            #endregion
            // Passed as the PID argument to every rights lookup on this page.
            PID = "13";
            #region SuperAdmin
            // Session["PortalTypeId"].ToString() is called directly, so each role test below needs
            // that key to be present in Session.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    // The branch list must be bound before ActiveCall runs, because ActiveCall
                    // selects an item in cmbBranches by its text.
                    LoadBranchesOnID();
                    string UserQy = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    MySqlParameter[] UserParam = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
                    ActiveCallvalue = ObjMain.NewExecuteScalar(UserQy, UserParam);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    #region Branch AsperUser
                    LoadBranchesOnID();
                    #endregion
                }
                // In this branch the alias is resolved on every request. On the first load the
                // selected item is the "Select Branch" placeholder inserted at index 0, so its
                // text is what reaches GetBranchRealValue.
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
                #region Page Load
                if (!IsPostBack)
                {
                    LoadCategoriesDataList(BranchAlias);
                    chkActiveStatus.Enabled = true;
                    chkT.Enabled = false;
                    chkP.Enabled = true;

                    btnUpdate.Visible = false;
                    btnUpdate.CssClass = "btn btn-primary";
                }
                #endregion
            }
            #endregion
            #region MultiBranchSuperAdmin
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                #region Page Load

                if (!IsPostBack)
                {
                    // A multi-branch user who is not a super admin gets the HQ-inclusive branch
                    // list, and ActiveCall then restores their last branch and applies rights.
                    LoadBranchName4SuperAdmin();
                    ActiveCall();
                }
                #endregion
            }
            #endregion
            #region Branch Users
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Branch users work only on their own schema, so the dropdown is hidden; the later
                // handlers check cmbBranches.Visible == false to choose Session["Branch_HQ"].
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                
                // Lookup chain: Cd_Id gives the company id, the company id gives the HQ value, and
                // the HQ value plus Branch_HQ gives the branch's full name.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());

                #region HQ
                HQ = ObjSel.Get_HQ(Cm_id);
                #endregion
                #region Branch Full Name
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                #endregion
                #region BranchAlias
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                #endregion
                #region DataPath
                Datapath = Session["DataPath"].ToString();
                #endregion
                #region Port Alias
                PortalTypeId = Session["PortalTypeId"].ToString();
                #endregion
                #region Users Rights
                // Only the first rights row is used; when no row comes back, Session keeps
                // whatever rights values an earlier page visit stored.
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
                #endregion
                #region User Security
                // Access is denied when the item-sales licence or page access is "N", and next
                // when write access is "N"; each redirect ends the response.
                if (Session["L_ItemSales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                #endregion
                else
                {
                    #region Page Load
                    if (!IsPostBack)
                    {
                        // With download access "N" the page only writes an alert and the grid is
                        // not bound.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            // Visible was set to false earlier in this branch, so this block runs
                            // and binds the branch's own schema from Session["Branch_HQ"].
                            if (cmbBranches.Visible == false)
                            {
                                BranchAlias = Session["Branch_HQ"].ToString();
                                if (!IsPostBack)
                                {
                                    LoadCategoriesDataList(BranchAlias);
                                }
                                chkActiveStatus.Enabled = false;
                                chkT.Enabled = false;
                                chkP.Enabled = true;

                                btnUpdate.Visible = false;
                                btnUpdate.CssClass = "btn btn-primary";
                            }
                        }
                    }
                    #endregion
                }
            }
            #endregion

            if (!IsPostBack)
            {
                #region Client Details 
                // Runs on the first load for every role and reads whatever item the dropdown
                // currently selects.
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

                // The client label shows the session CM_ID; the store label shows the schema name
                // found for the selected branch text.
                lblclientname.Text = Session["CM_ID"].ToString();
                lblstorename.Text = Cmb_BranchName;
                #endregion
            }
        }
        #endregion

        #region ActiveCall
        /// <summary>
        /// Restores the branch the user last worked in, then applies rights and licence for it and
        /// loads the page. It reads ActiveValue from usermaster. If that is empty, it derives a
        /// default from the company's IsHQ flag. If the value names the branch with branchID 1, it
        /// swaps in the alias from GETBrachAlias8 and saves that. After selecting the matching
        /// dropdown item it loads rights, then the licence, and either shows a limited HQ view,
        /// denies access, or loads the full page. In every loading path it ends by saving the alias
        /// through UPDATEBRANCH.
        /// </summary>
        public void ActiveCall()
        {
            #region Superadmin HQ
            string UserQy = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            MySqlParameter[] UserParam = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
            ActiveCallvalue = ObjMain.NewExecuteScalar(UserQy, UserParam);
            // An empty ActiveValue means no branch was stored, so a default is chosen from whether
            // the company is marked as HQ.
            if (ActiveCallvalue == "")
            {
                string hqqy = "select IsHQ from  portaldb.companymaster where cm_id=@cm_id ;";
                MySqlParameter[] hqparam = { new MySqlParameter("@cm_id", Convert.ToString(Session["CM_ID"])) };
                string hqget = Convert.ToString(ObjMain.NewExecuteScalar(hqqy, hqparam));
                #region HQ
                // IsHQ "1" takes the HQ alias and "0" takes the user's branch alias; any other
                // value leaves ActiveCallvalue empty.
                if (hqget == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                #endregion
                #region Branch
                else if (hqget == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }
                #endregion
            }
            MySqlParameter[] hqnameparam = { new MySqlParameter("@Branchname", ActiveCallvalue) };
            // This query names no schema, so it runs against the helper connection's default
            // database; a match means the stored value is the name of branch id 1.
            ISHQ = ObjMain.NewExecuteScalar("select BranchName from branches where Branchname=@Branchname and branchID=1;", hqnameparam);
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            // From here on cd_BranchAlias is the alias used to find the dropdown item to select.
            cd_BranchAlias = ActiveCallvalue;
            #endregion

            #region Branch
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            if (ReadHQ == "HQ")
            {
                // ListItemCollection.FindByText returns null when no item has that text, so the
                // branch name must be in the bound list or the .Selected access throws.
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                #region Check Branch ID & BranchAlias
                // Passes ActiveCallvalue for both arguments; on the HQ path Branchidval stays
                // empty, and the rights lookup below falls back to Session["Fistbranch"].
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
                #endregion
            }
            #endregion
            #region UserRights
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
            #region Licence
            // The selected branch id is HTML-encoded with the AntiXSS encoder and then bound as a
            // parameter; together with the alias it selects the company-details row.
            MySqlParameter[] cdparam = { new MySqlParameter("@cd_branchid", Microsoft.Security.Application.Encoder.HtmlEncode(cmbBranches.SelectedItem.Value)),
                                         new MySqlParameter("@cd_branchalias", ActiveCallvalue) };
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", cdparam);
            MySqlParameter[] portalparam = { new MySqlParameter("@cd_id", Rcd_id) };
            RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", portalparam);
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            // Only the INVENTORY column of the first licence row is kept; when no licence row is
            // found, Session["L_Inventory"] keeps its earlier value.
            if (DtLicense.Rows.Count > 0)
            {
                L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();
                Session["L_Inventory"] = L_Inventory;
            }
            #endregion
            #region User Security
            // Takes this limited path when the inventory licence is missing or "N", or page access
            // is "N". Only the HQ selection may continue on it, with delete hidden; any other
            // branch is sent to DeniedPage.
            if (!(Session["L_Inventory"] != null && Session["L_Inventory"].ToString() != "N") ||
                                Session["Page_Acess"].ToString() == "N")
            {
                #region Page Load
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
                    LoadCategoriesDataList(BranchAlias);
                    LoadPrinterValue();
                    LoadTaxLables();
                    chkActiveStatus.Enabled = false;
                    chkT.Enabled = false;
                    chkP.Enabled = true;

                    btnUpdate.Visible = false;
                    btnUpdate.CssClass = "btn btn-primary";
                    btnDelete.Visible = false;
                    #region Active Call
                    UPDATEBRANCH(BranchAlias);
                    #endregion
                }
                #endregion
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }
            #endregion
            else if (Session["Write_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            #region Main Page Load
            else
            {
                #region Check HQ/Branch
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
                #endregion

                // The import button is shown only when the session's Branch_HQ equals one specific
                // alias.
                if (Session["Branch_HQ"].ToString() == "audhq")
                {
                    btnNavImport.Visible = true;
                }
                else
                {
                    btnNavImport.Visible = false;
                }

                // Full load order: category grid, printer labels, then tax labels.
                // LoadPrinterValue and GenericTax use the BranchAlias set just above, and
                // UPDATEBRANCH then saves that alias as the user's current branch.
                LoadCategoriesDataList(BranchAlias);
                LoadPrinterValue();
                LoadTaxLables();
                chkActiveStatus.Enabled = false;
                chkT.Enabled = false;
                chkP.Enabled = true;
                
                btnUpdate.Visible = false;
                btnUpdate.CssClass = "btn btn-primary";
                btnDelete.Visible = false;
                #region Active Call
                UPDATEBRANCH(BranchAlias);
                #endregion
            }
            #endregion
        }
        #endregion

        #region BranchList Load
        /// <summary>
        /// Builds an SQL IN list from the user's branch ids and binds the resulting branches to the
        /// dropdown. The first row picks the query prefix from the company's HQ status, and status
        /// "1" adds branch 1 to the list. For example, ids 3 and 5 with status "1" give
        /// "...branchid in (1 , 3   ,5    )". With no rows, or a status other than "0" or "1", the
        /// builder holds only ")" when the query is sent. Branch ids are concatenated into the SQL,
        /// not bound as parameters.
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++) //<---select all branches for given cdid.
            {
                DataRow DR = DT.Rows[i];
                RBranchid = DR["Branchid"].ToString();
                // Every row after the first is added with a leading comma; the first row, handled
                // in the else branch, opens the SELECT and the IN list.
                if (sb.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    sb.Append("  " + RBranchid + "    ");
                }
                else
                {
                    string Hqstatus = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());

                    if (Hqstatus == "0")
                    {
                        Branchid = RBranchid;
                        sb.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");

                    }
                    else if (Hqstatus == "1")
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
                // The placeholder at index 0 matters: cmbBranches_SelectedIndexChanged treats
                // index 0 as a reset and index 1 as HQ.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }
        #endregion

        #region BranchName Load
        /// <summary>
        /// Binds the branches returned for a normal login to the dropdown, with the same text and
        /// value fields and the same placeholder as LoadBranchesOnID.
        /// </summary>
        public void LoadBranchName()
        {
            #region  Comp_Details
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            #endregion
            if (DtNormalUser.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }
        #endregion

        #region BranchName4 Load
        /// <summary>
        /// Binds the HQ-inclusive branch list for the company to the dropdown, with a "Select
        /// Branch" placeholder at index 0.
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
        #endregion

        #region CopyTax Printer Events

        /// <summary>
        /// Encodes the tax checkboxes into hidenCategoryTax and then clears them; the hidden field
        /// carries the encoded value to the next save or update postback.
        /// </summary>
        protected void btnSaveTax_Click(object sender, EventArgs e)
        { 
            #region Tax Calculation
            Flag1Value();
            ResetCheckboxCT();
            #endregion
        }

        /// <summary>
        /// Reacts to a branch choice. Index 0 reloads the page. Otherwise it loads rights for the
        /// chosen branch id, treats index 1 as HQ and saves it as the active branch, and for other
        /// indexes looks up that branch's licence. It then applies the same licence and rights gate
        /// as ActiveCall before rebinding the grid for the new schema.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)//------- Branch
            {
                Response.Redirect("CategoryMaster.aspx");
            }
            else
            {
                #region UserRights
                // Rights are looked up by the dropdown's value, which LoadBranchesOnID and
                // LoadBranchName4SuperAdmin bind to Branchid.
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
                #endregion
                // Index 1 is treated as HQ, which relies on the HQ branch being the first item
                // after the placeholder.
                if (cmbBranches.SelectedIndex == 1) //------- HQ
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                }
                else //------- Branch
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    MySqlParameter[] cdparam = { new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value),
                                                 new MySqlParameter("@cd_branchalias", Cmb_BranchName) };
                    Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", cdparam);
                    MySqlParameter[] portalparam = { new MySqlParameter("@cd_id", Rcd_id) };
                    RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", portalparam);
                    // DtLicense is a new empty table on each request and is filled only on this
                    // non-HQ path; on the HQ path Session["L_Inventory"] keeps its earlier value.
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                #region Licence
                if (DtLicense.Rows.Count > 0)
                {
                    L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();
                    Session["L_Inventory"] = L_Inventory;
                }
                #endregion
                #region User Security
                // Same gate as in ActiveCall: a missing or "N" licence, or page access "N", limits
                // the user to HQ; any other selection is denied.
                if (!(Session["L_Inventory"] != null && Session["L_Inventory"].ToString() != "N") ||
                                    Session["Page_Acess"].ToString() == "N")
                {

                    if (cmbBranches.SelectedIndex == 1)
                    {
                        #region Branch Changed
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
                        LoadCategoriesDataList(BranchAlias);
                        UPDATEBRANCH(BranchAlias);
                        chkActiveStatus.Enabled = false;
                        chkT.Enabled = false;
                        chkP.Enabled = true;

                        btnUpdate.Visible = false;
                        btnUpdate.CssClass = "btn btn-primary";
                        btnDelete.Visible = false;

                        // Clears the form so that no category from the previous branch stays in
                        // the fields after the grid is rebound.
                        txtCategoryName.Text = "";
                        lblCategoryName.Text = "";
                        txtCategoryDescription.Text = "";
                        #endregion
                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }
                }
                #endregion
                else if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    #region Main Page Load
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

                    LoadCategoriesDataList(BranchAlias);
                    LoadTaxLables();
                    UPDATEBRANCH(BranchAlias);
                    chkActiveStatus.Enabled = false;
                    chkT.Enabled = false;
                    chkP.Enabled = true;
                    
                    btnUpdate.Visible = false;
                    btnUpdate.CssClass = "btn btn-primary";
                    btnDelete.Visible = false;

                    txtCategoryName.Text = "";
                    txtCategoryDescription.Text = "";
                    #endregion
                }
            }
        }
        #endregion

        #region Branch Update
        /// <summary>
        /// Saves the given alias into usermaster.ActiveValue so that ActiveCall can restore it on
        /// the next visit; the parameter hides the field of the same name. Session["UserId"] is
        /// read with "as string", so a user id stored as any other type reads as null and leads to
        /// the login redirect.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                #region Update Active Call
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] updparam = { new MySqlParameter("@ActiveValue", ActiveCallvalue),
                                              new MySqlParameter("@Userid", Useridvalue) };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, updparam);
                #endregion
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        #endregion
        #region Saving Category Details

        /// <summary>
        /// Creates a category in the current schema. It resolves the alias, rejects a name that
        /// already exists, takes the next id from GetMax_CatID, encodes the printer and tax
        /// checkboxes, and inserts the row. If the schema has a Menu table, it also adds a Menu
        /// entry that links to the product page for the new id. The alert reloads the page.
        /// </summary>
        protected void btnSaveCategory_Click(object sender, EventArgs e)
        {
            #region DbName
            // The hidden dropdown marks a branch user, whose schema is always the session's
            // Branch_HQ.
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
            #endregion
            #region Get Categoryname

            string catValueQuery = "select CategoryName from {0}.inventorycategories where  CategoryName = @CategoryName;";
            string catformatedQry = string.Format(catValueQuery, BranchAlias);
            MySqlParameter[] catparam = { new MySqlParameter("@CategoryName", txtCategoryName.Text) };
            // Exact-name lookup; Convert.ToString turns a null result into an empty string, which
            // the check below treats as "no duplicate".
            CatValue = Convert.ToString(ObjMain.NewExecuteScalar(catformatedQry, catparam));
            #endregion
            #region maxid
            // The id is fetched before validation, so it is requested even when the name turns out
            // to be a duplicate.
            Grp1_Maxid = ObjSel.GetMax_CatID(BranchAlias);

            #endregion
            #region Validation Check

            // A duplicate shows an alert and reloads the page; nothing is inserted.
            if (CatValue != "")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Name Already Exist ');location.href='CategoryMaster.aspx'", true);
            }
            #endregion
            else
            {
                String cate_active = "-1";
                string Updated = "0";
                string BranchUpdate = "0";
                string Fireindex = "0";
                string CTax_Flag = "00000000";
                string Flag1_keyref = "00000000000000000000";
               

                #region Tax Calculation Keyet
                // Each encode must run before its reset, because the reset clears the checkboxes
                // the encode reads; the hidden fields keep the encoded strings.
                Flag2Value();
                ResetCheckboxCP();
                #endregion
                #region Tax Calculation Tax
                Flag1Value();
                ResetCheckboxCT();
                #endregion
                #region Insert Inventory Category
                // After the two encode calls above, the hidden fields hold the 8- and 20-character
                // strings, and those go into Flag1 and Flag2.
                if (hidenCategoryTax.Value != "" && HideCatPrinter.Value != "")
                {
                    Ins_CatQuery = " Insert into {0}.inventorycategories(CategoryID,CategoryNumber,CategoryName,Description,DateCreated,Active,Updated,BranchUpdated,Flag1,Flag2,FireIndex) " +
                                       " values (@CategoryID,@CategoryNumber " +
                                       ",@CategoryName,@Description,@DateCreated,@Active,@Updated,@BranchUpdated,@Flag1,@Flag2,@FireIndex) ";
                    string Catformated = string.Format(Ins_CatQuery, BranchAlias);                    
                    MySqlParameter[] Catparameters = { new MySqlParameter("@CategoryID", Grp1_Maxid),
                                                         new MySqlParameter("@CategoryNumber", Grp1_Maxid),
                                                         new MySqlParameter("@CategoryName", txtCategoryName.Text),
                                                         new MySqlParameter("@Description", txtCategoryDescription.Text),
                                                         new MySqlParameter("@DateCreated", Curr_DateOnly),
                                                         new MySqlParameter("@Active", cate_active),
                                                         new MySqlParameter("@Updated", Updated),
                                                         new MySqlParameter("@BranchUpdated", BranchUpdate),
                                                         new MySqlParameter("@Flag1", hidenCategoryTax.Value),
                                                         new MySqlParameter("@Flag2", HideCatPrinter.Value ),
                                                         new MySqlParameter("@FireIndex", Fireindex)
                                                         };
                    // The new id goes into Session["MaxID"] so that the Menu insert below can
                    // build its URL and CategoryId from it.
                    Session["MaxID"] = Grp1_Maxid;
                    K = ObjMain.ExecuteQuery(Catformated, Catparameters);
                }
                else
                {
                    // Same insert as above, but with default flag strings of eight and twenty "0"
                    // characters in place of the hidden-field values.
                    Ins_CatQuery = " Insert into {0}.inventorycategories(CategoryID,CategoryNumber,CategoryName,Description,DateCreated,Active,Updated,BranchUpdated,Flag1,Flag2,FireIndex) " +
                                       " values (@CategoryID,@CategoryNumber " +
                                       ",@CategoryName,@Description,@DateCreated,@Active,@Updated,@BranchUpdated,@Flag1,@Flag2,@FireIndex) ";
                    string Catformated = string.Format(Ins_CatQuery, BranchAlias);                    
                    MySqlParameter[] Catparameters = { new MySqlParameter("@CategoryID", Grp1_Maxid),
                                                         new MySqlParameter("@CategoryNumber", Grp1_Maxid),
                                                         new MySqlParameter("@CategoryName", txtCategoryName.Text),
                                                         new MySqlParameter("@Description", txtCategoryDescription.Text),
                                                         new MySqlParameter("@DateCreated", Curr_DateOnly),
                                                         new MySqlParameter("@Active", cate_active),
                                                         new MySqlParameter("@Updated", Updated),
                                                         new MySqlParameter("@BranchUpdated", BranchUpdate),
                                                         new MySqlParameter("@Flag1", CTax_Flag),
                                                         new MySqlParameter("@Flag2", Flag1_keyref ),
                                                         new MySqlParameter("@FireIndex", Fireindex)
                                                         };
                    Session["MaxID"] = Grp1_Maxid;
                    K = ObjMain.ExecuteQuery(Catformated, Catparameters);
                }
                #endregion
                #region Insert Menus
                // Checks information_schema for a table named Menu in this schema; the schema name
                // is formatted into a quoted literal, not bound as a parameter.
                string TableChkquery = "SELECT table_name FROM information_schema.tables WHERE table_schema = '{0}' AND table_name = 'Menu';";
                string TblformatedQry = string.Format(TableChkquery, BranchAlias);
                ChkTableExist = ObjMain.ExecuteScalar(TblformatedQry);
                if (ChkTableExist != "")
                {
                    // This fixed literal is written to both FromTime and ToTime of the new menu
                    // entry.
                    string TimeNow = "1001-10-10 00:00:00";
                  
                    // For a new id of 12 the URL is "~/ProductDetails.aspx?Categoryid=12".
                    URL = "~/ProductDetails.aspx?Categoryid=" + Session["MaxID"].ToString();
                    // Next sequence number is the current maximum plus one; on an empty Menu table
                    // MAX gives NULL, so the expression gives NULL too.
                    string MaxSeqNoQurey = "SELECT max(seqno)+1 from {0}.Menu;";
                    string MaxSeqNoQuereyTbl = string.Format(MaxSeqNoQurey, BranchAlias);
                    MaxSeqNo = ObjMain.ExecuteScalar(MaxSeqNoQuereyTbl);

                    Ins_Menu = "Insert into {0}.Menu (ParentMenuId,Title,Description,Url,CategoryId,SeqNo,Visibility,FromTime,ToTime)" +
                                "values(@ParentMenuId,@Title,@Description,@Url,@CategoryId,@SeqNo,@Visibility,@FromTime,@ToTime )";
                    string menuformated = string.Format(Ins_Menu, BranchAlias);
                    MySqlParameter[] menuparameters = { new MySqlParameter("@ParentMenuId", int.Parse("0")),
                                                      new MySqlParameter("@Title", txtCategoryName.Text),
                                                      new MySqlParameter("@Description", txtCategoryDescription.Text),
                                                      new MySqlParameter("@Url", URL),
                                                      new MySqlParameter("@CategoryId", Session["MaxID"].ToString()),
                                                      new MySqlParameter("@SeqNo", MaxSeqNo),
                                                      new MySqlParameter("@Visibility", "Enable"),
                                                      new MySqlParameter("@FromTime", TimeNow),
                                                      new MySqlParameter("@ToTime", TimeNow)
                                                      };
                    U = ObjMain.ExecuteQuery(menuformated, menuparameters);
                }
                #endregion
                // The alert's location.href reload starts a fresh request, so clearing the text
                // boxes only affects this response.
                txtCategoryName.Text = "";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Name Created ');location.href='CategoryMaster.aspx'", true);
                txtCategoryName.Text = "";
                txtCategoryDescription.Text = "";
            }
        }
        #endregion
        #region Clear

        /// <summary>
        /// Empties the name and description boxes; btnAddNew_Click calls it just before
        /// redirecting.
        /// </summary>
        public void ClearForm()
        {
            txtCategoryName.Text = "";
            txtCategoryName.Text = "";
            txtCategoryDescription.Text = "";
            
        }
        #endregion
        #region Update Category
        /// <summary>
        /// Saves edits to the category whose id is in hidCategoryNo. It re-encodes the checkboxes
        /// without clearing them, then writes name, description and both flag strings. On the main
        /// path it also renames the matching Menu row. The message depends only on the category
        /// update's row count.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            #region DbName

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
            #endregion
            #region Taxcal
            // Unlike the save handler, no reset follows, so the checkbox state stays in the
            // response when the update fails.
            Flag2Value();
            Flag1Value();
            string iCTax_Flag = "00000000";
            string iFlag1_keyref = "00000000000000000000";
            #endregion
            #region UpdateCategories

            // ObjPL holds the form values that both update paths bind as parameters.
            ObjPL.CategoryId = hidCategoryNo.Value;
            ObjPL.CategoryName = txtCategoryName.Text;
            ObjPL.Description = txtCategoryDescription.Text;
            ObjPL.CreatedDt = Convert.ToDateTime(Curr_DateOnly);
            #endregion
            #region update Tax
            // Path taken when both hidden fields hold encoded strings: the encoded flags are
            // written through ObjMain, and Menu is updated to match.
            if (hidenCategoryTax.Value != "" && HideCatPrinter.Value != "")
            {
                ObjPL.Flag1 = hidenCategoryTax.Value;
                ObjPL.Flag2 = HideCatPrinter.Value;
                String updateism = "UPDATE  {0}.inventorycategories  set  CategoryName=@CategoryName,Description=@Description " +
                    ",Flag1=@Flag1,Flag2=@Flag2" +
                    "  where CategoryID=@CategoryID   ";
                string formated = string.Format(updateism, BranchAlias);
                MySqlParameter[] parameters = 
                        {  new MySqlParameter("@CategoryName",ObjPL.CategoryName),
                          new MySqlParameter("@Description",ObjPL.Description),
                          new MySqlParameter("@Flag1", ObjPL.Flag1),
                          new MySqlParameter("@Flag2", ObjPL.Flag2),
                          new MySqlParameter("@CategoryID", ObjPL.CategoryId)
                        };
                U = ObjMain.ExecuteQuery(formated, parameters);

                // Keeps the menu title and description in step with the category; this runs only
                // on this path.
                String Menu = " Update {0}.Menu  set Title=@Title , Description=@Description where  CategoryID=@CategoryID;";
                string Menuformated = string.Format(Menu, BranchAlias);
                MySqlParameter[] Menuparameters = 
                            {  new MySqlParameter("@Title",ObjPL.CategoryName),
                          new MySqlParameter("@Description",ObjPL.Description),                         
                          new MySqlParameter("@CategoryID", ObjPL.CategoryId)
                            };
                S = ObjMain.ExecuteQuery(Menuformated, Menuparameters);
              
                #region Ment Document CRUD
                // The message and reload depend on U from the category update; the Menu count in S
                // is not checked.
                if (U > 0)
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Updated Successfully ') ;location.href='CategoryMaster.aspx'", true);                 

                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Not Updated Successfully ') ", true);
                }

                #endregion
            }
            #endregion
            #region  update flag
            else
            {
                // Fallback path: writes the default flag strings through ObjCloudMain and leaves
                // the Menu row unchanged.
                string updatesiop = " UPDATE  {0}.inventorycategories  set  CategoryName=@CategoryName,Description=@Description ,Flag1=@Flag1, Flag2=@Flag2" +
                     "  where CategoryID=@CategoryID   ";
                string formated = string.Format(updatesiop, BranchAlias);
                MySqlParameter[] parameters = 
                        {  new MySqlParameter("@CategoryName",ObjPL.CategoryName),
                          new MySqlParameter("@Description",ObjPL.Description),
                          new MySqlParameter("@Flag1", iCTax_Flag),
                          new MySqlParameter("@Flag2", iFlag1_keyref),
                          new MySqlParameter("@CategoryID", ObjPL.CategoryId)
                        };
                U = ObjCloudMain.ExecuteQuery(formated, parameters);
                
                #region Menu Document CRUD
                if (U > 0)
                {                    
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Updated Successfully ');location.href='CategoryMaster.aspx' ", true);

                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Category Not Updated Successfully ') ", true);
                }
                #endregion
            }
            #endregion
        }
        #endregion
        #region Tax Business Logic

        /// <summary>
        /// Packs the tax checkboxes into an 8-character string of "0" and "1". Positions 1 to 7
        /// follow chkAlways, chkTaxRate6, chkTaxRate5, chkTax4, chkTax3, chkScvc and chkGstt, the
        /// same order grdCategory_SelectedIndexChanged reads back. For example, only chkAlways and
        /// chkGstt ticked gives "01000001". The string goes to hidenCategoryTax,
        /// Session["CTSettings"] and lblmsgCat_Tax, and the button visibility is switched too.
        /// </summary>
        public void Flag1Value()
        {
            string[] bits = new string[8];
            if (chkTaxRate6.Checked == true || chkTaxRate5.Checked == true || chkTax4.Checked == true || chkTax3.Checked == true || chkScvc.Checked == true || chkGstt.Checked == true)
            {
                bits[0] = "0";

            }
            else
            {
                bits[0] = "0";
            }
            // Position 1 holds chkAlways; the decoder reads this same character into chkAlways.
            if (chkAlways.Checked == true)
            {
                bits[1] = "1";
            }
            else
            {
                bits[1] = "0";
            }

            // Positions 2 to 5 hold the four tax-rate boxes, from chkTaxRate6 down to chkTax3.
            if (chkTaxRate6.Checked == true)
            {
                bits[2] = "1";
            }
            else
            {
                bits[2] = "0";
            }
            if (chkTaxRate5.Checked == true)
            {
                bits[3] = "1";
            }
            else
            {
                bits[3] = "0";
            }
            if (chkTax4.Checked == true)
            {
                bits[4] = "1";
            }
            else
            {
                bits[4] = "0";
            }
            if (chkTax3.Checked == true)
            {
                bits[5] = "1";
            }
            else
            {
                bits[5] = "0";
            }
            if (chkScvc.Checked == true)
            {
                bits[6] = "1";
            }
            else
            {
                bits[6] = "0";
            }
            if (chkGstt.Checked == true)
            {
                bits[7] = "1";
            }
            else
            {
                bits[7] = "0";
            }

            // Joins the eight characters in index order, so index 0 becomes the leftmost character
            // of the stored Flag1.
            StringBuilder sb = new StringBuilder();
            foreach (string item in bits)
            {
                sb.Append(item);
            }
            hidenCategoryTax.Value = Convert.ToString(sb);
            // An empty name means no category is loaded, so Save is shown and Update hidden;
            // otherwise Update is shown.
            if (txtCategoryName.Text == "")
            {
                btnSaveCategory.Visible = true;
                btnSaveCategory.CssClass = "btn btn-primary";
                btnUpdate.Visible = false;
                btnUpdate.CssClass = "btn btn-primary";
            }
            else
            {
                btnUpdate.Visible = true;
                btnUpdate.CssClass = "btn btn-primary";
            }
            Session["CTSettings"] = sb.ToString();

            lblmsgCat_Tax.Text = Session["CTSettings"].ToString();

        }

        /// <summary>
        /// Unticks every tax checkbox, chkInvandCate included, after the string has been captured.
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
        /// Encodes the printer checkboxes into HideCatPrinter and then clears them, like the tax
        /// button.
        /// </summary>
        protected void btnSavePrinter_Click(object sender, EventArgs e)
        {
            Flag2Value();
            ResetCheckboxCP();
        }

        /// <summary>
        /// Packs the printer checkboxes into a 20-character string. Index 0 is "1" when any printer
        /// is ticked, and indexes 1 to 19 follow chkRP19 down to chkRP1. For example, only chkRP19
        /// and chkRP1 ticked gives "11000000000000000001". The result goes to HideCatPrinter and
        /// lblmsgCate_Printer, and the Save/Update buttons are switched as in Flag1Value.
        /// </summary>
        public void Flag2Value()
        {
            string[] bits = new string[20];
            // Summary character: "1" when at least one of the nineteen printer boxes is ticked.
            if (chkRP19.Checked == true || chkRP18.Checked == true || chkRP17.Checked == true || chkRP16.Checked == true || chkRP15.Checked == true || chkRP14.Checked == true || chkRP13.Checked == true || chkRP12.Checked == true || chkRP11.Checked == true || chkRP10.Checked == true || chkRP9.Checked == true || chkRP8.Checked == true || chkRP7.Checked == true || chkRP6.Checked == true || chkRP5.Checked == true || chkRP4.Checked == true || chkRP3.Checked == true || chkRP2.Checked == true || chkRP1.Checked == true)
            {
                bits[0] = "1";
            }
            else
            {
                bits[0] = "0";
            }

            // Printer boxes fill indexes 1 to 19 in descending order, chkRP19 first, matching how
            // the grid handler decodes Flag2.
            if (chkRP19.Checked == true)
            {
                bits[1] = "1";
            }
            else
            {
                bits[1] = "0";
            }

            if (chkRP18.Checked == true)
            {
                bits[2] = "1";
            }
            else
            {
                bits[2] = "0";
            }
            if (chkRP17.Checked == true)
            {
                bits[3] = "1";
            }
            else
            {
                bits[3] = "0";
            }
            if (chkRP16.Checked == true)
            {
                bits[4] = "1";
            }
            else
            {
                bits[4] = "0";
            }
            if (chkRP15.Checked == true)
            {
                bits[5] = "1";
            }
            else
            {
                bits[5] = "0";
            }
            if (chkRP14.Checked == true)
            {
                bits[6] = "1";
            }
            else
            {
                bits[6] = "0";
            }
            if (chkRP13.Checked == true)
            {
                bits[7] = "1";
            }
            else
            {
                bits[7] = "0";
            }
            if (chkRP12.Checked == true)
            {
                bits[8] = "1";
            }
            else
            {
                bits[8] = "0";
            }
            if (chkRP11.Checked == true)
            {
                bits[9] = "1";
            }
            else
            {
                bits[9] = "0";
            }
            if (chkRP10.Checked == true)
            {
                bits[10] = "1";
            }
            else
            {
                bits[10] = "0";
            }
            if (chkRP9.Checked == true)
            {
                bits[11] = "1";
            }
            else
            {
                bits[11] = "0";
            }
            if (chkRP8.Checked == true)
            {
                bits[12] = "1";
            }
            else
            {
                bits[12] = "0";
            }
            if (chkRP7.Checked == true)
            {
                bits[13] = "1";
            }
            else
            {
                bits[13] = "0";
            }
            if (chkRP6.Checked == true)
            {
                bits[14] = "1";
            }
            else
            {
                bits[14] = "0";
            }
            if (chkRP5.Checked == true)
            {
                bits[15] = "1";
            }
            else
            {
                bits[15] = "0";
            }
            if (chkRP4.Checked == true)
            {
                bits[16] = "1";
            }
            else
            {
                bits[16] = "0";
            }
            if (chkRP3.Checked == true)
            {
                bits[17] = "1";
            }
            else
            {
                bits[17] = "0";
            }
            if (chkRP2.Checked == true)
            {
                bits[18] = "1";
            }
            else
            {
                bits[18] = "0";
            }
            if (chkRP1.Checked == true)
            {
                bits[19] = "1";
            }
            else
            {
                bits[19] = "0";
            }

            // Joins the twenty characters in index order to form the stored Flag2 value.
            StringBuilder sb = new StringBuilder();
            foreach (string item in bits)
            {
                sb.Append(item);
            }
            if (txtCategoryName.Text == "")
            {
                btnSaveCategory.Visible = true;
                btnSaveCategory.CssClass = "btn btn-primary";
                btnUpdate.Visible = false;
                btnUpdate.CssClass = "btn btn-primary";
            }
            else
            {
                btnUpdate.Visible = true;
                btnUpdate.CssClass = "btn btn-primary";
            }
            HideCatPrinter.Value = sb.ToString();
            lblmsgCate_Printer.Text = sb.ToString(); 
        }

        /// <summary>
        /// Unticks chkPrinterInven and all nineteen printer boxes once the string has been
        /// captured.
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
        #endregion
        #region Search

        /// <summary>
        /// BranchAlias is still empty at this point in the request; Load_SearchData works the alias
        /// out again itself, so the empty value passed here does not matter.
        /// </summary>
        protected void btnCateSearch_Click(object sender, EventArgs e)
        {
            #region Load
            Load_SearchData(BranchAlias, txtCateSearch.Text);
            #endregion
            #region Model Popup
            // Opens the client-side modal that lists the search results.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCategoryItems();", true);
            #endregion
        }
        #endregion
        #region Grid Category Events
        /// <summary>
        /// Loads the selected row's category into the form. It resolves the schema, switches to
        /// edit mode, and keeps the id and both flag strings for later postbacks. It decodes Flag1
        /// into the tax checkboxes, reads the printer labels and decides their visibility, and then
        /// ticks printer boxes from Flag2. The second printer pass can override the visibility set
        /// by the first.
        /// </summary>
        protected void grdCategory_SelectedIndexChanged(object sender, EventArgs e)
        {


            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    // On HQ the selected schema is also saved as the user's active branch.
                    UPDATEBRANCH(Cmb_BranchName);
                    BranchAlias = Cmb_BranchName;
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }

            btnSaveCategory.Visible = false;
            btnSaveCategory.Enabled = false;
            btnSaveCategory.CssClass = "btn btn-primary";
            btnUpdate.Visible = true;
            btnUpdate.Enabled = true;
            btnDelete.Visible = true;
            btnUpdate.CssClass = "btn btn-primary";
            // The id comes from the lblCategoryNo1 label in the selected row's template;
            // hidCategoryNo keeps it for the delete and update postbacks.
            RCateYNo = ((Label)grdCategory.SelectedRow.FindControl("lblCategoryNo1")).Text;
            hidCategoryNo.Value = RCateYNo;
            
            #region Get Tax & Printer
            DTCategorydl = ObjSel.ReadCategoryByNo(BranchAlias, RCateYNo);
            // Rows[0] is read directly, so an id with no matching category row throws here.
            RCategoryNo = DTCategorydl.Rows[0]["CategoryNumber"].ToString();
            RCategoryName = DTCategorydl.Rows[0]["CategoryName"].ToString();
            RCate_Descp = DTCategorydl.Rows[0]["Description"].ToString();
            RActive_Stauts = DTCategorydl.Rows[0]["Active"].ToString();
            RUpdate_Status = DTCategorydl.Rows[0]["Updated"].ToString();
            RBranch_Update = DTCategorydl.Rows[0]["BranchUpdated"].ToString();
            RFlag1_Tax = DTCategorydl.Rows[0]["Flag1"].ToString();
            RFlag2_Printer = DTCategorydl.Rows[0]["Flag2"].ToString();
            RFireIndex = DTCategorydl.Rows[0]["FireIndex"].ToString();

            #endregion
            #region HiddenValues
            txtCategoryName.Text = RCategoryName;
            txtCategoryDescription.Text = RCate_Descp;
            lblCategoryName.Text = RCategoryName;

            // Image URL for the client script: the FileServiceURL app setting followed by a fixed
            // relative path; loadImage, registered at the end of this handler, uses it.
            hdnurl.Value = ConfigurationManager.AppSettings["FileServiceURL"] + "309/outlet1/category/jpg/classicdelight.jpg";

            // The copy handlers take their source flags from these Session values, so they copy
            // the stored flags of the last selected category, not unsaved checkbox edits.
            Session["RFlag1_Tax"] = RFlag1_Tax;
            Session["RFlag2_Printer"] = RFlag2_Printer;

            #endregion
            #region Tax Value
            // Flag1 needs at least 8 characters; a shorter value, or DBNull (which ToString turns
            // into an empty string), throws on the indexed reads.
            char[] ArrFlag1_Tax = RFlag1_Tax.ToCharArray();
            string Flag1_byte8 = ArrFlag1_Tax[0].ToString();
            string Flag1_byte7 = ArrFlag1_Tax[1].ToString();
            string Flag1_byte6 = ArrFlag1_Tax[2].ToString();
            string Flag1_byte5 = ArrFlag1_Tax[3].ToString();
            string Flag1_byte4 = ArrFlag1_Tax[4].ToString();
            string Flag1_byte3 = ArrFlag1_Tax[5].ToString();
            string Flag1_byte2 = ArrFlag1_Tax[6].ToString();
            string Flag1_byte1 = ArrFlag1_Tax[7].ToString();
            // chkT shows whether any tax character is set, by comparing with the eight-"0"
            // default.
            if (RFlag1_Tax != "00000000")
            {
                chkT.Checked = true;
            }
            else
            {
                chkT.Checked = false;
            }

            if (Flag1_byte8.Equals("1"))
            {
                chkInvandCate.Checked = false;
            }
            else
            {
                chkInvandCate.Checked = false;
            }
            // Characters 1 to 7 set chkAlways, chkTaxRate6, chkTaxRate5, chkTax4, chkTax3, chkScvc
            // and chkGstt, in the order Flag1Value writes them.
            if (Flag1_byte7.Equals("1"))
            {
                chkAlways.Checked = true;
            }
            else
            {
                chkAlways.Checked = false;
            }

            if (Flag1_byte6.Equals("1"))
            {
                chkTaxRate6.Checked = true;
            }
            else
            {
                chkTaxRate6.Checked = false;
            }

            if (Flag1_byte5.Equals("1"))
            {
                chkTaxRate5.Checked = true;
            }
            else
            {
                chkTaxRate5.Checked = false;
            }

            if (Flag1_byte4.Equals("1"))
            {
                chkTax4.Checked = true;
            }
            else
            {
                chkTax4.Checked = false;
            }

            if (Flag1_byte3.Equals("1"))
            {
                chkTax3.Checked = true;
            }
            else
            {
                chkTax3.Checked = false;
            }

            if (Flag1_byte2.Equals("1"))
            {
                chkScvc.Checked = true;
            }
            else
            {
                chkScvc.Checked = false;
            }

            if (Flag1_byte1.Equals("1"))
            {
                chkGstt.Checked = true;
            }
            else
            {
                chkGstt.Checked = false;
            }

            #endregion
            #region Printer Value
            // chkP shows whether any printer character is set, by comparing with the twenty-"0"
            // default.
            if (RFlag2_Printer != "00000000000000000000")
            {
                chkP.Checked = true;
            }
            else
            {
                chkP.Checked = false;
            }
            // Flag2 needs at least 20 characters; index 0 drives chkPrinterInven, and indexes 1 to
            // 19 drive chkRP19 down to chkRP1.
            char[] ArrFlag2_Printer = RFlag2_Printer.ToCharArray();
            string Flag2_byte1 = ArrFlag2_Printer[0].ToString();
            string Flag2_byte2 = RFlag2_Printer[1].ToString();
            string Flag2_byte3 = RFlag2_Printer[2].ToString();
            string Flag2_byte4 = RFlag2_Printer[3].ToString();
            string Flag2_byte5 = RFlag2_Printer[4].ToString();
            string Flag2_byte6 = RFlag2_Printer[5].ToString();
            string Flag2_byte7 = RFlag2_Printer[6].ToString();
            string Flag2_byte8 = RFlag2_Printer[7].ToString();
            string Flag2_byte9 = RFlag2_Printer[8].ToString();
            string Flag2_byte10 = RFlag2_Printer[9].ToString();
            string Flag2_byte11 = RFlag2_Printer[10].ToString();
            string Flag2_byte12 = RFlag2_Printer[11].ToString();
            string Flag2_byte13 = RFlag2_Printer[12].ToString();
            string Flag2_byte14 = RFlag2_Printer[13].ToString();
            string Flag2_byte15 = RFlag2_Printer[14].ToString();
            string Flag2_byte16 = RFlag2_Printer[15].ToString();
            string Flag2_byte17 = RFlag2_Printer[16].ToString();
            string Flag2_byte18 = RFlag2_Printer[17].ToString();
            string Flag2_byte19 = RFlag2_Printer[18].ToString();
            string Flag2_byte20 = RFlag2_Printer[19].ToString();

            #endregion
            #region Printer
            // Same printer-label read as LoadPrinterValue, with the schema concatenated in. Once
            // any row exists, the code reads rows 0 to 18, so a table with 1 to 18 rows throws at
            // the first missing index.
            string PQry = "select id,PrinterNo,PrinterName,Visible  from  " + BranchAlias + ".PrinterLable;";
            DTPrinterList = ObjCloudMain.GetData_DT(PQry);
            if (DTPrinterList.Rows.Count > 0)
            {
                #region Virtual1
                // Row 0 is paired with printer 19, and each following row with the next lower
                // printer number.
                RPrintno19 = DTPrinterList.Rows[0]["Visible"].ToString();
                PrinterName19 = DTPrinterList.Rows[0]["PrinterName"].ToString();
                lblLPrinter19.Text = PrinterName19;
                if (RPrintno19.Equals("0"))
                {
                    chkRP19.Visible = false;
                    lblLPrinter19.Visible = false;
                }
                else
                {
                    chkRP19.Visible = true;
                    lblLPrinter19.Visible = true;
                }
                #endregion
                #region Virtual2
                RPrintno18 = DTPrinterList.Rows[1]["Visible"].ToString();
                PrinterName18 = DTPrinterList.Rows[1]["PrinterName"].ToString();
                lblLPrinter18.Text = PrinterName18;
                if (RPrintno18.Equals("0"))
                {
                    chkRP18.Visible = false;
                    lblLPrinter18.Visible = false;
                }
                else
                {
                    chkRP18.Visible = true;
                    lblLPrinter18.Visible = true;
                }
                #endregion
                #region Virtual3
                RPrintno17 = DTPrinterList.Rows[2]["Visible"].ToString();
                PrinterName17 = DTPrinterList.Rows[2]["PrinterName"].ToString();
                lblLPrinter17.Text = PrinterName17;
                if (RPrintno17.Equals("0"))
                {
                    chkRP17.Visible = false;
                    lblLPrinter17.Visible = false;
                }
                else
                {
                    chkRP17.Visible = true;
                    lblLPrinter17.Visible = true;
                }
                #endregion
                #region Virtual4
                RPrintno16 = DTPrinterList.Rows[3]["Visible"].ToString();
                PrinterName16 = DTPrinterList.Rows[3]["PrinterName"].ToString();
                lblLPrinter16.Text = PrinterName16;
                if (RPrintno16.Equals("0"))
                {
                    chkRP16.Visible = false;
                    lblLPrinter16.Visible = false;
                }
                else
                {
                    chkRP16.Visible = true;
                    lblLPrinter16.Visible = true;
                }
                #endregion
                #region Virtual5
                RPrintno15 = DTPrinterList.Rows[4]["Visible"].ToString();
                PrinterName15 = DTPrinterList.Rows[4]["PrinterName"].ToString();
                lblLPrinter15.Text = PrinterName15;
                if (RPrintno15.Equals("0"))
                {
                    chkRP15.Visible = false;
                    lblLPrinter15.Visible = false;
                }
                else
                {
                    chkRP15.Visible = true;
                    lblLPrinter15.Visible = true;
                }
                #endregion
                #region Virtual6
                RPrintno14 = DTPrinterList.Rows[5]["Visible"].ToString();
                PrinterName14 = DTPrinterList.Rows[5]["PrinterName"].ToString();
                lblLPrinter14.Text = PrinterName14;
                if (RPrintno14.Equals("0"))
                {
                    chkRP14.Visible = false;
                    lblLPrinter14.Visible = false;
                }
                else
                {
                    chkRP14.Visible = true;
                    lblLPrinter14.Visible = true;
                }
                #endregion
                #region Virtual7
                RPrintno13 = DTPrinterList.Rows[6]["Visible"].ToString();
                PrinterName13 = DTPrinterList.Rows[6]["PrinterName"].ToString();
                lblLPrinter13.Text = PrinterName13;
                if (RPrintno13.Equals("0"))
                {
                    chkRP13.Visible = false;
                    lblLPrinter13.Visible = false;
                }
                else
                {
                    chkRP13.Visible = false;
                    lblLPrinter13.Visible = false;
                }
                #endregion
                #region Virtual8
                RPrintno12 = DTPrinterList.Rows[7]["Visible"].ToString();
                PrinterName12 = DTPrinterList.Rows[7]["PrinterName"].ToString();
                lblLPrinter12.Text = PrinterName12;
                if (RPrintno12.Equals("0"))
                {
                    chkRP12.Visible = false;
                    lblLPrinter12.Visible = false;
                }
                else
                {
                    chkRP12.Visible = true;
                    lblLPrinter12.Visible = true;
                }
                #endregion
                #region Virtual9
                RPrintno11 = DTPrinterList.Rows[8]["Visible"].ToString();
                PrinterName11 = DTPrinterList.Rows[8]["PrinterName"].ToString();
                lblLPrinter11.Text = PrinterName11;
                if (RPrintno11.Equals("0"))
                {
                    chkRP11.Visible = false;
                    lblLPrinter11.Visible = false;
                }
                else
                {
                    chkRP11.Visible = true;
                    lblLPrinter11.Visible = true;
                }
                #endregion
                #region Virtual10
                RPrintno10 = DTPrinterList.Rows[9]["Visible"].ToString();
                PrinterName10 = DTPrinterList.Rows[9]["PrinterName"].ToString();
                lblLPrinter10.Text = PrinterName10;
                if (RPrintno10.Equals("0"))
                {
                    chkRP10.Visible = false;
                    lblLPrinter10.Visible = false;
                }
                else
                {
                    chkRP10.Visible = true;
                    lblLPrinter10.Visible = true;
                }
                #endregion
                #region Virtual11
                RPrintno9 = DTPrinterList.Rows[10]["Visible"].ToString();
                PrinterName9 = DTPrinterList.Rows[10]["PrinterName"].ToString();
                lblLPrinter9.Text = PrinterName9;
                if (RPrintno9.Equals("0"))
                {
                    chkRP9.Visible = false;
                    lblLPrinter9.Visible = false;
                }
                else
                {
                    chkRP9.Visible = true;
                    lblLPrinter9.Visible = true;
                }
                #endregion
                #region Virtual12
                RPrintno8 = DTPrinterList.Rows[11]["Visible"].ToString();
                PrinterName8 = DTPrinterList.Rows[11]["PrinterName"].ToString();
                lblLPrinter8.Text = PrinterName8;
                if (RPrintno8.Equals("0"))
                {
                    chkRP8.Visible = false;
                    lblLPrinter8.Visible = false;
                }
                else
                {
                    chkRP8.Visible = false;
                    lblLPrinter8.Visible = false;
                }
                #endregion
                #region Virtual13
                RPrintno7 = DTPrinterList.Rows[12]["Visible"].ToString();
                PrinterName7 = DTPrinterList.Rows[12]["PrinterName"].ToString();
                lblLPrinter7.Text = PrinterName7;
                if (RPrintno7.Equals("0"))
                {
                    chkRP7.Visible = false;
                    lblLPrinter7.Visible = false;
                }
                else
                {
                    chkRP7.Visible = true;
                    lblLPrinter7.Visible = true;
                }
                #endregion
                #region Virtual14
                RPrintno6 = DTPrinterList.Rows[13]["Visible"].ToString();
                PrinterName6 = DTPrinterList.Rows[13]["PrinterName"].ToString();
                lblLPrinter6.Text = PrinterName6;
                if (RPrintno6.Equals("0"))
                {
                    chkRP6.Visible = false;
                    lblLPrinter6.Visible = false;
                }
                else
                {
                    chkRP6.Visible = true;
                    lblLPrinter6.Visible = true;
                }
                #endregion
                #region Virtual15
                RPrintno5 = DTPrinterList.Rows[14]["Visible"].ToString();
                PrinterName5 = DTPrinterList.Rows[14]["PrinterName"].ToString();
                lblLPrinter5.Text = PrinterName5;
                if (RPrintno5.Equals("0"))
                {
                    chkRP5.Visible = false;
                    lblLPrinter5.Visible = false;
                }
                else
                {
                    chkRP5.Visible = true;
                    lblLPrinter5.Visible = true;
                }
                #endregion
                #region Virtual16
                RPrintno4 = DTPrinterList.Rows[15]["Visible"].ToString();
                PrinterName4 = DTPrinterList.Rows[15]["PrinterName"].ToString();
                lblLPrinter4.Text = PrinterName4;
                if (RPrintno4.Equals("0"))
                {
                    chkRP4.Visible = false;
                    lblLPrinter4.Visible = false;
                }
                else
                {
                    chkRP4.Visible = true;
                    lblLPrinter4.Visible = true;
                }
                #endregion
                #region Virtual17
                RPrintno3 = DTPrinterList.Rows[16]["Visible"].ToString();
                PrinterName3 = DTPrinterList.Rows[16]["PrinterName"].ToString();
                lblLPrinter3.Text = PrinterName3;
                if (RPrintno3.Equals("0"))
                {
                    chkRP3.Visible = false;
                    lblLPrinter3.Visible = false;
                }
                else
                {
                    chkRP3.Visible = true;
                    lblLPrinter3.Visible = true;
                }
                #endregion
                #region Virtual18
                RPrintno2 = DTPrinterList.Rows[17]["Visible"].ToString();
                PrinterName2 = DTPrinterList.Rows[17]["PrinterName"].ToString();
                lblLPrinter2.Text = PrinterName2;
                if (RPrintno2.Equals("0"))
                {
                    chkRP2.Visible = false;
                    lblLPrinter2.Visible = false;
                }
                else
                {
                    chkRP2.Visible = true;
                    lblLPrinter2.Visible = true;
                }
                #endregion
                #region Virtual19
                RPrintno1 = DTPrinterList.Rows[18]["Visible"].ToString();
                PrinterName1 = DTPrinterList.Rows[18]["PrinterName"].ToString();
                lblLPrinter1.Text = PrinterName1;
                if (RPrintno1.Equals("0"))
                {
                    chkRP1.Visible = false;
                    lblLPrinter1.Visible = false;
                }
                else
                {
                    chkRP1.Visible = true;
                    lblLPrinter1.Visible = true;
                }
                #endregion
            }
            #endregion
            #region Active Stus
            // Active "-1" is shown as ticked; any other value leaves the box unticked.
            if (RActive_Stauts == "-1")
            {
                chkActiveStatus.Checked = true;
            }
            else
            {
                chkActiveStatus.Checked = false;
            }
            #endregion

            #region Printer Tax
            // The leading Flag2 character drives chkPrinterInven.
            if (Flag2_byte1.Equals("1"))
            {
                chkPrinterInven.Checked = true;
            }
            else
            {
                chkPrinterInven.Checked = false;
            }
            // Second pass over each printer: only Visible "1" shows the box, ticked when its Flag2
            // character is "1"; any other Visible value hides it, which is stricter than the first
            // pass, where only "0" hides.
            if (RPrintno19.Equals("1"))
            {
                if (Flag2_byte2.Equals("1"))
                {
                    chkRP19.Checked = true;
                    chkRP19.Visible = true;
                    lblLPrinter19.Visible = true;
                }
                else
                {
                    chkRP19.Checked = false;
                    chkRP19.Visible = true;
                    lblLPrinter19.Visible = true;
                }
            }
            else
            {
                chkRP19.Visible = false;
                lblLPrinter19.Visible = false;
            }
            if (RPrintno18.Equals("1"))
            {
                if (Flag2_byte3.Equals("1"))
                {
                    chkRP18.Checked = true;
                    chkRP18.Visible = true;
                    lblLPrinter18.Visible = true;
                }
                else
                {
                    chkRP18.Checked = false;
                    chkRP18.Visible = true;
                    lblLPrinter18.Visible = true;
                }
            }
            else
            {
                chkRP18.Visible = false;
                lblLPrinter18.Visible = false;
            }
            if (RPrintno17.Equals("1"))
            {
                if (Flag2_byte4.Equals("1"))
                {
                    chkRP17.Checked = true;
                    chkRP17.Visible = true;
                    lblLPrinter18.Visible = true;
                }
                else
                {
                    chkRP17.Checked = false;
                    chkRP17.Visible = true;
                    lblLPrinter17.Visible = true;
                }
            }
            else
            {
                chkRP17.Visible = false;
                lblLPrinter17.Visible = false;
            }
            if (RPrintno16.Equals("1"))
            {
                if (Flag2_byte5.Equals("1"))
                {
                    chkRP16.Checked = true;
                    chkRP16.Visible = true;
                    lblLPrinter16.Visible = true;
                }
                else
                {
                    chkRP16.Checked = false;
                    chkRP16.Visible = true;
                    lblLPrinter16.Visible = true;
                }
            }
            else
            {
                chkRP16.Visible = false;
                lblLPrinter16.Visible = false;
            }
            if (RPrintno15.Equals("1"))
            {
                if (Flag2_byte6.Equals("1"))
                {
                    chkRP15.Checked = true;
                }
                else
                {
                    chkRP15.Checked = false;
                    chkRP15.Visible = true;
                    lblLPrinter15.Visible = true;
                }
            }
            else
            {
                chkRP15.Visible = false;
                lblLPrinter15.Visible = false;
            }
            if (RPrintno14.Equals("1"))
            {
                if (Flag2_byte7.Equals("1"))
                {
                    chkRP14.Checked = true;
                    chkRP14.Visible = true;
                    lblLPrinter14.Visible = true;
                }
                else
                {
                    chkRP14.Checked = false;
                    chkRP14.Visible = true;
                    lblLPrinter14.Visible = true;
                }
            }
            else
            {
                chkRP14.Visible = false;
                lblLPrinter14.Visible = false;
            }
            if (RPrintno13.Equals("1"))
            {
                if (Flag2_byte8.Equals("1"))
                {
                    chkRP13.Checked = true;
                    chkRP13.Visible = true;
                    lblLPrinter13.Visible = true;
                }
                else
                {
                    chkRP13.Checked = false;
                    chkRP13.Visible = true;
                    lblLPrinter13.Visible = true;
                }
            }
            else
            {
                chkRP13.Visible = false;
                lblLPrinter13.Visible = false;
            }
            if (RPrintno12.Equals("1"))
            {
                if (Flag2_byte9.Equals("1"))
                {
                    chkRP12.Checked = true;
                    chkRP12.Visible = true;
                    lblLPrinter12.Visible = true;
                }
                else
                {
                    chkRP12.Checked = false;
                    chkRP12.Visible = true;
                    lblLPrinter12.Visible = true;
                }
            }
            else
            {
                chkRP12.Visible = false;
                lblLPrinter12.Visible = false;
            }
            if (RPrintno11.Equals("1"))
            {
                if (Flag2_byte10.Equals("1"))
                {
                    chkRP11.Checked = true;
                    chkRP11.Visible = true;
                    lblLPrinter11.Visible = true;
                }
                else
                {
                    chkRP11.Checked = false;
                    chkRP11.Visible = true;
                    lblLPrinter11.Visible = true;
                }
            }
            else
            {
                chkRP11.Visible = false;
                lblLPrinter11.Visible = false;
            }
            if (RPrintno10.Equals("1"))
            {
                if (Flag2_byte11.Equals("1"))
                {
                    chkRP10.Checked = true;
                    chkRP10.Visible = true;
                    lblLPrinter10.Visible = true;
                }
                else
                {
                    chkRP10.Checked = false;
                    chkRP10.Visible = true;
                    lblLPrinter10.Visible = true;
                }
            }
            else
            {
                chkRP10.Visible = false;
                lblLPrinter10.Visible = false;
            }
            if (RPrintno9.Equals("1"))
            {
                if (Flag2_byte12.Equals("1"))
                {
                    chkRP9.Checked = true;
                    chkRP9.Visible = true;
                    lblLPrinter9.Visible = true;
                }
                else
                {
                    chkRP9.Checked = false;
                    chkRP9.Visible = true;
                    lblLPrinter9.Visible = true;
                }
            }
            else
            {
                chkRP9.Visible = false;
                lblLPrinter9.Visible = false;
            }
            if (RPrintno8.Equals("1"))
            {
                if (Flag2_byte13.Equals("1"))
                {
                    chkRP8.Checked = true;
                    chkRP8.Visible = true;
                    lblLPrinter8.Visible = true;
                }
                else
                {
                    chkRP8.Checked = false;
                    chkRP8.Visible = true;
                    lblLPrinter8.Visible = true;
                }
            }
            else
            {
                chkRP8.Visible = false;
                lblLPrinter8.Visible = false;
            }
            if (RPrintno7.Equals("1"))
            {
                if (Flag2_byte14.Equals("1"))
                {
                    chkRP7.Checked = true;
                    chkRP7.Visible = true;
                    lblLPrinter7.Visible = true;
                }
                else
                {
                    chkRP7.Checked = false;
                    chkRP7.Visible = true;
                    lblLPrinter7.Visible = true;
                }
            }
            else
            {
                chkRP7.Visible = false;
                lblLPrinter7.Visible = false;
            }
            if (RPrintno6.Equals("1"))
            {
                if (Flag2_byte15.Equals("1"))
                {
                    chkRP6.Checked = true;
                    chkRP6.Visible = true;
                    lblLPrinter6.Visible = true;
                }
                else
                {
                    chkRP6.Checked = false;
                    chkRP6.Visible = true;
                    lblLPrinter6.Visible = true;
                }
            }
            else
            {
                chkRP6.Visible = false;
                lblLPrinter6.Visible = false;
            }
            if (RPrintno5.Equals("1"))
            {
                if (Flag2_byte16.Equals("1"))
                {
                    chkRP5.Checked = true;
                    chkRP5.Visible = true;
                    lblLPrinter5.Visible = true;
                }
                else
                {
                    chkRP5.Checked = false;
                    chkRP5.Visible = true;
                    lblLPrinter5.Visible = true;
                }
            }
            else
            {
                chkRP5.Visible = false;
                lblLPrinter5.Visible = false;
            }
            if (RPrintno4.Equals("1"))
            {
                if (Flag2_byte17.Equals("1"))
                {
                    chkRP4.Checked = true;
                    chkRP4.Visible = true;
                    lblLPrinter4.Visible = true;
                }
                else
                {
                    chkRP4.Checked = false;
                    chkRP4.Visible = true;
                    lblLPrinter4.Visible = true;
                }
            }
            else
            {
                chkRP4.Visible = false;
                lblLPrinter4.Visible = false;
            }
            if (RPrintno3.Equals("1"))
            {
                if (Flag2_byte18.Equals("1"))
                {
                    chkRP3.Checked = true;
                    chkRP3.Visible = true;
                    lblLPrinter3.Visible = true;
                }
                else
                {
                    chkRP3.Checked = false;
                    chkRP3.Visible = true;
                    lblLPrinter3.Visible = true;
                }
            }
            else
            {
                chkRP3.Visible = false;
                lblLPrinter3.Visible = false;
            }
            if (RPrintno2.Equals("1"))
            {
                if (Flag2_byte19.Equals("1"))
                {
                    chkRP2.Checked = true;
                    chkRP2.Visible = true;
                    lblLPrinter2.Visible = true;
                }
                else
                {
                    chkRP2.Checked = false;
                    chkRP2.Visible = true;
                    lblLPrinter2.Visible = true;
                }
            }
            else
            {
                chkRP2.Visible = false;
                lblLPrinter2.Visible = false;
            }
            if (RPrintno1.Equals("1"))
            {
                if (Flag2_byte20.Equals("1"))
                {
                    chkRP1.Checked = true;
                    chkRP1.Visible = true;
                    lblLPrinter1.Visible = true;
                }
                else
                {
                    chkRP1.Checked = false;
                    chkRP1.Visible = true;
                    lblLPrinter1.Visible = true;
                }
            }
            else
            {
                chkRP1.Visible = false;
                lblLPrinter1.Visible = false;
            }

            #endregion
            
            // Registered against UpdatePanel1 so that loadImage runs after the partial postback
            // that selected the row.
            ScriptManager.RegisterStartupScript(UpdatePanel1, UpdatePanel1.GetType(), "loadImage", "loadImage()", true);
        }
        #endregion

        #region LoadGroup1

        /// <summary>
        /// Binds every category of schema sDb to the main grid; each handler that changes
        /// categories calls this to refresh.
        /// </summary>
        public void LoadCategoriesDataList(string sDb)
        {   
            DtCateoryList = ObjSel.GetCategoryList(sDb);
            grdCategory.DataSource = DtCateoryList;
            grdCategory.DataBind();
        }

        /// <summary>
        /// Fills grdCopyTax with the schema's categories for the custom tax copy. With the dropdown
        /// visible, every selection, "HQ" included, is resolved through GetBranchRealValue, with no
        /// separate "HQ" check.
        /// </summary>
        public void LoadCateCopyTax()
        {
            #region DbName
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            #endregion
            DtCateoryList = ObjSel.GetCategoryList(BranchAlias);
            grdCopyTax.DataSource = DtCateoryList;
            grdCopyTax.DataBind();
        }
        #endregion
        #region Search

        /// <summary>
        /// Searches category names within the resolved schema. The alias is worked out again from
        /// the dropdown or Session, not taken from BranchNam. The text is matched anywhere in the
        /// name through LIKE with % on both sides, so an empty search matches every name that is
        /// not null. When nothing matches, the full list is shown instead.
        /// </summary>
        public void Load_SearchData(string BranchNam, string SearchTxt)
        {
            #region BranchName
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            #endregion

            string BSearchQry = "Select CategoryID,CategoryName  from   {0}.inventorycategories  where  CategoryName like CONCAT('%', @CategoryName, '%')  ;";
            string BSearchQryformatedQry = string.Format(BSearchQry, BranchAlias);
            MySqlParameter[] Catparam = { new MySqlParameter("@CategoryName",SearchTxt) };
            DtCateoryList = ObjMain.NewGetData_DT(BSearchQryformatedQry, Catparam);
            if (DtCateoryList.Rows.Count > 0)
            {
                grdCategory.DataSource = DtCateoryList;
                grdCategory.DataBind();

            }
            else
            {
                LoadCategoriesDataList(BranchAlias);
            }
        }
        #endregion Search
        #region Events
        /// <summary>
        /// Chooses the target of the tax copy by the dropdown text: "AllCategory" hides the picker
        /// grid, "Custom" fills and shows it, and "Select" clears the message.
        /// </summary>
        protected void cmbCopytoallTax_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbCopytoallTax.SelectedItem.Text == "AllCategory")
            {
                grdCopyTax.Visible = false;
                lblTaxMessage.Text = " above Tax setting to be Applied All Categories.";
            }
            else if (cmbCopytoallTax.SelectedItem.Text == "Custom")
            {
                grdCopyTax.Visible = true;
                #region LoadData
                LoadCateCopyTax();
                #endregion
                lblTaxMessage.Text = " above Tax setting to be Applied Selectex Category.";
            }
            else if (cmbCopytoallTax.SelectedItem.Text == "Select")
            {
                grdCopyTax.Visible = false;
                lblTaxMessage.Text = string.Empty;
            }
        }

        #region Copy2Tax
        /// <summary>
        /// Copies the last selected category's stored Flag1 to other categories. Both modes need a
        /// category to have been selected, which fills Session["RFlag1_Tax"], and need the name and
        /// description boxes to be non-empty. "AllCategory" writes every row; "Custom" writes each
        /// ticked row of grdCopyTax.
        /// </summary>
        protected void btnCopy2Tax_Click(object sender, EventArgs e)
        {
            if (cmbCopytoallTax.SelectedItem.Text == "AllCategory")
            {
                if (!string.IsNullOrEmpty(Session["RFlag1_Tax"] as string) && txtCategoryName.Text != "" && txtCategoryDescription.Text != "")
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
                if (!string.IsNullOrEmpty(Session["RFlag1_Tax"] as string) && txtCategoryName.Text != "" && txtCategoryDescription.Text != "")
                {
                    grdCopyTax.Visible = true;
                    ObjPL.Flag1 = Session["RFlag1_Tax"].ToString();
                    foreach (GridViewRow row in grdCopyTax.Rows)
                    {
                        // The row template must contain a chkSelect checkbox and a lblCategoryNo1
                        // label; a missing control gives null and throws on use.
                        CheckBox chb = (CheckBox)row.FindControl("chkSelect") as CheckBox;
                        if (chb.Checked)
                        {
                            Label lblLblItemName = (Label)row.FindControl("lblCategoryNo1") as Label;
                            CateVl = lblLblItemName.Text;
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

        /// <summary>
        /// Sets Flag1 and DateCreated on every row of the schema's inventorycategories, category 0
        /// included, because the UPDATE has no WHERE clause. It runs through ObjCloudMain, and the
        /// reload alert appears only when at least one row changed.
        /// </summary>
        public void UpdateTaxValueToAll(string Flag1val)
        {
            #region DbName
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            #endregion
            string TaxQry = "update  {0}.inventorycategories set  Flag1=@Flag1,DateCreated=@DateCreated ";
            string formatTaxValueQry = string.Format(TaxQry, BranchAlias);
            MySqlParameter[] parametersTax =
                        {  new MySqlParameter("@Flag1",Flag1val),
                           new MySqlParameter("@DateCreated", Curr_DateOnly)           
                        };

            K = ObjCloudMain.ExecuteQuery(formatTaxValueQry, parametersTax);
            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Tax Value Updated To All Category');location.href='CategoryMaster.aspx '", true);
            }
        }
        /// <summary>
        /// Writes Flag1 and DateCreated for a single category id through ObjMain. It is called once
        /// for each ticked row, and each success registers the same reload alert.
        /// </summary>
        public void UpdateTaxValueCustom(string Flag1val, string CateId)
        {
            #region DbName
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            #endregion
            string TaxQry = "update  {0}.inventorycategories set  Flag1=@Flag1,DateCreated=@DateCreated where  CategoryID=@CategoryID ";
            string formatTaxValueQry = string.Format(TaxQry, BranchAlias);
            MySqlParameter[] parametersTax =
                        {  new MySqlParameter("@Flag1",Flag1val),
                           new MySqlParameter("@DateCreated", Curr_DateOnly),
                           new MySqlParameter("@CategoryID", CateId)
                        };

            K = ObjMain.ExecuteQuery(formatTaxValueQry, parametersTax);
            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Tax Value Updated To Selected Category  ');location.href='CategoryMaster.aspx '", true);
            }
        }
        #endregion
        #region Copy2Print
        /// <summary>
        /// Same three-way switch as the tax dropdown, for the printer copy; "Custom" fills
        /// grdPrinter with the schema's categories.
        /// </summary>
        protected void cmbCopytoPrinter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbCopytoPrinter.SelectedItem.Text == "AllCategory")
            {
                grdPrinter.Visible = false;
                lblMessage.Text = " The above Printer setting to be Applied All Categories.";
            }
            else if (cmbCopytoPrinter.SelectedItem.Text == "Custom")
            {
                grdPrinter.Visible = true;
                #region LoadData
                LoadCateCopyPrinter();
                #endregion
                lblMessage.Text = " The above Printer setting to be Applied to the  Selected Categories";
                LoadCateCopyPrinter();
            }
            else if (cmbCopytoPrinter.SelectedItem.Text == "Select")
            {
                grdPrinter.Visible = false;
                lblMessage.Text = string.Empty;
            }
        }
        /// <summary>
        /// Binds the schema's categories to grdPrinter so that target rows can be ticked for the
        /// custom printer copy.
        /// </summary>
        public void LoadCateCopyPrinter()
        {
            #region DbName
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            #endregion
            DtCate_Printer = ObjSel.GetCategoryList(BranchAlias);
            grdPrinter.DataSource = DtCate_Printer;
            grdPrinter.DataBind();
        }

        /// <summary>
        /// Printer version of the tax copy. It needs Session["RFlag2_Printer"] from a prior row
        /// selection and non-empty name and description. It then copies that Flag2 to every
        /// category or to each ticked row of grdPrinter.
        /// </summary>
        protected void btnCopy2Printer_Click(object sender, EventArgs e)
        {
            if (cmbCopytoPrinter.SelectedItem.Text == "AllCategory")
            {
                if (!string.IsNullOrEmpty(Session["RFlag2_Printer"] as string) && txtCategoryName.Text != "" && txtCategoryDescription.Text != "")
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
                if (!string.IsNullOrEmpty(Session["RFlag2_Printer"] as string) && txtCategoryName.Text != "" && txtCategoryDescription.Text != "")
                {
                    grdCopyTax.Visible = true;
                    ObjPL.Flag2 = Session["RFlag2_Printer"].ToString();
                    foreach (GridViewRow row in grdPrinter.Rows)
                    {
                        CheckBox chb = (CheckBox)row.FindControl("chkSelect") as CheckBox;
                        if (chb.Checked)
                        {
                            Label lblLblItemName = (Label)row.FindControl("lblCategoryNo1") as Label;
                            CateValue = lblLblItemName.Text;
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
        /// Sets Flag2 and DateCreated on every category in the schema, since the UPDATE has no
        /// WHERE clause; the alert appears only when rows changed.
        /// </summary>
        public void UpdatePrinterVal(string Flag2val)
        {
            #region DbName
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            #endregion
            string PrinterQry = "update  {0}.inventorycategories set Flag2=@Flag2,DateCreated=@DateCreated ";
            string formatPrinterValueQry = string.Format(PrinterQry, BranchAlias);
            MySqlParameter[] parametersPrinter =
                        {  new MySqlParameter("@Flag2",Flag2val),
                           new MySqlParameter("@DateCreated", Curr_DateOnly)           
                        };

            K = ObjMain.ExecuteQuery(formatPrinterValueQry, parametersPrinter);
            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Printer  Value Updated To All Category  ');location.href='CategoryMaster.aspx '", true);
            }
        }
        /// <summary>
        /// Writes Flag2 and DateCreated for one category id; it is called once for each ticked
        /// grdPrinter row.
        /// </summary>
        public void UpdatePrinterValCustom(string Flag2val, string CateId)
        {
            #region DbName
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            #endregion

            string PrinterQry = "update  {0}.inventorycategories set Flag2=@Flag2,DateCreated=@DateCreated where  CategoryID=@CategoryID ";
            string formatPrinterValueQry = string.Format(PrinterQry, BranchAlias);
            MySqlParameter[] parametersPrinter =
                        {  new MySqlParameter("@Flag2",Flag2val),
                           new MySqlParameter("@DateCreated", Curr_DateOnly),
                           new MySqlParameter("@CategoryID", CateId)
                        };

            K = ObjMain.ExecuteQuery(formatPrinterValueQry, parametersPrinter);
            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Printer Value Updated To Selected Category  ');location.href='CategoryMaster.aspx '", true);
            }
        }
        #endregion
        #region Downloadcatedata
        protected void btnlnkPDF_Click(object sender, EventArgs e)
        {
            ReadPdfFile();
        }
        private void ReadPdfFile()
        {
        } 
        #endregion

        #region Printer Load
        /// <summary>
        /// First-pass printer setup: names each printer label and hides the checkbox and label when
        /// Visible is "0". It uses the BranchAlias field, so the caller must set it first. Once any
        /// rows exist it needs at least 19 of them, with row 0 mapped to printer 19 and row 18 to
        /// printer 1.
        /// </summary>
        public void LoadPrinterValue()
        {
            string PQry = "select id,PrinterNo,PrinterName,Visible  from  " + BranchAlias + ".PrinterLable;";
            DTPrinterList = ObjCloudMain.GetData_DT(PQry);
            if (DTPrinterList.Rows.Count > 0)
            {
                #region Virtual1
                RPrintno19 = DTPrinterList.Rows[0]["Visible"].ToString();
                PrinterName19 = DTPrinterList.Rows[0]["PrinterName"].ToString();
                lblLPrinter19.Text = PrinterName19;
                if (RPrintno19.Equals("0"))
                {
                    chkRP19.Visible = false;
                    lblLPrinter19.Visible = false;
                }
                else
                {
                    chkRP19.Visible = true;
                    lblLPrinter19.Visible = true;
                }
                #endregion
                #region Virtual2
                RPrintno18 = DTPrinterList.Rows[1]["Visible"].ToString();
                PrinterName18 = DTPrinterList.Rows[1]["PrinterName"].ToString();
                lblLPrinter18.Text = PrinterName18;
                if (RPrintno18.Equals("0"))
                {
                    chkRP18.Visible = false;
                    lblLPrinter18.Visible = false;
                }
                else
                {
                    chkRP18.Visible = true;
                    lblLPrinter18.Visible = true;
                }
                #endregion
                #region Virtual3
                RPrintno17 = DTPrinterList.Rows[2]["Visible"].ToString();
                PrinterName17 = DTPrinterList.Rows[2]["PrinterName"].ToString();
                lblLPrinter17.Text = PrinterName17;
                if (RPrintno17.Equals("0"))
                {
                    chkRP17.Visible = false;
                    lblLPrinter17.Visible = false;
                }
                else
                {
                    chkRP17.Visible = true;
                    lblLPrinter17.Visible = true;
                }
                #endregion
                #region Virtual4
                RPrintno16 = DTPrinterList.Rows[3]["Visible"].ToString();
                PrinterName16 = DTPrinterList.Rows[3]["PrinterName"].ToString();
                lblLPrinter16.Text = PrinterName16;
                if (RPrintno16.Equals("0"))
                {
                    chkRP16.Visible = false;
                    lblLPrinter16.Visible = false;
                }
                else
                {
                    chkRP16.Visible = true;
                    lblLPrinter16.Visible = true;
                }
                #endregion
                #region Virtual5
                RPrintno15 = DTPrinterList.Rows[4]["Visible"].ToString();
                PrinterName15 = DTPrinterList.Rows[4]["PrinterName"].ToString();
                lblLPrinter15.Text = PrinterName15;
                if (RPrintno15.Equals("0"))
                {
                    chkRP15.Visible = false;
                    lblLPrinter15.Visible = false;
                }
                else
                {
                    chkRP15.Visible = true;
                    lblLPrinter15.Visible = true;
                }
                #endregion
                #region Virtual6
                RPrintno14 = DTPrinterList.Rows[5]["Visible"].ToString();
                PrinterName14 = DTPrinterList.Rows[5]["PrinterName"].ToString();
                lblLPrinter14.Text = PrinterName14;
                if (RPrintno14.Equals("0"))
                {
                    chkRP14.Visible = false;
                    lblLPrinter14.Visible = false;
                }
                else
                {
                    chkRP14.Visible = true;
                    lblLPrinter14.Visible = true;
                }
                #endregion
                #region Virtual7
                RPrintno13 = DTPrinterList.Rows[6]["Visible"].ToString();
                PrinterName13 = DTPrinterList.Rows[6]["PrinterName"].ToString();
                lblLPrinter13.Text = PrinterName13;
                if (RPrintno13.Equals("0"))
                {
                    chkRP13.Visible = false;
                    lblLPrinter13.Visible = false;
                }
                else
                {
                    chkRP13.Visible = true;
                    lblLPrinter13.Visible = true;
                }
                #endregion
                #region Virtual8
                RPrintno12 = DTPrinterList.Rows[7]["Visible"].ToString();
                PrinterName12 = DTPrinterList.Rows[7]["PrinterName"].ToString();
                lblLPrinter12.Text = PrinterName12;
                if (RPrintno12.Equals("0"))
                {
                    chkRP12.Visible = false;
                    lblLPrinter12.Visible = false;
                }
                else
                {
                    chkRP12.Visible = true;
                    lblLPrinter12.Visible = true;
                }
                #endregion
                #region Virtual9
                RPrintno11 = DTPrinterList.Rows[8]["Visible"].ToString();
                PrinterName11 = DTPrinterList.Rows[8]["PrinterName"].ToString();
                lblLPrinter11.Text = PrinterName11;
                if (RPrintno11.Equals("0"))
                {
                    chkRP11.Visible = false;
                    lblLPrinter11.Visible = false;
                }
                else
                {
                    chkRP11.Visible = true;
                    lblLPrinter11.Visible = true;
                }
                #endregion
                #region Virtual10
                RPrintno10 = DTPrinterList.Rows[9]["Visible"].ToString();
                PrinterName10 = DTPrinterList.Rows[9]["PrinterName"].ToString();
                lblLPrinter10.Text = PrinterName10;
                if (RPrintno10.Equals("0"))
                {
                    chkRP10.Visible = false;
                    lblLPrinter10.Visible = false;
                }
                else
                {
                    chkRP10.Visible = true;
                    lblLPrinter10.Visible = true;
                }
                #endregion
                #region Virtual11
                RPrintno9 = DTPrinterList.Rows[10]["Visible"].ToString();
                PrinterName9 = DTPrinterList.Rows[10]["PrinterName"].ToString();
                lblLPrinter9.Text = PrinterName9;
                if (RPrintno9.Equals("0"))
                {
                    chkRP9.Visible = false;
                    lblLPrinter9.Visible = false;
                }
                else
                {
                    chkRP9.Visible = true;
                    lblLPrinter9.Visible = true;
                }
                #endregion
                #region Virtual12
                RPrintno8 = DTPrinterList.Rows[11]["Visible"].ToString();
                PrinterName8 = DTPrinterList.Rows[11]["PrinterName"].ToString();
                lblLPrinter8.Text = PrinterName8;
                if (RPrintno8.Equals("0"))
                {
                    chkRP8.Visible = false;
                    lblLPrinter8.Visible = false;
                }
                else
                {
                    chkRP8.Visible = true;
                    lblLPrinter8.Visible = true;
                }
                #endregion
                #region Virtual13
                RPrintno7 = DTPrinterList.Rows[12]["Visible"].ToString();
                PrinterName7 = DTPrinterList.Rows[12]["PrinterName"].ToString();
                lblLPrinter7.Text = PrinterName7;
                if (RPrintno7.Equals("0"))
                {
                    chkRP7.Visible = false;
                    lblLPrinter7.Visible = false;
                }
                else
                {
                    chkRP7.Visible = true;
                    lblLPrinter7.Visible = true;
                }
                #endregion
                #region Virtual14
                RPrintno6 = DTPrinterList.Rows[13]["Visible"].ToString();
                PrinterName6 = DTPrinterList.Rows[13]["PrinterName"].ToString();
                lblLPrinter6.Text = PrinterName6;
                if (RPrintno6.Equals("0"))
                {
                    chkRP6.Visible = false;
                    lblLPrinter6.Visible = false;
                }
                else
                {
                    chkRP6.Visible = true;
                    lblLPrinter6.Visible = true;
                }
                #endregion
                #region Virtual15
                RPrintno5 = DTPrinterList.Rows[14]["Visible"].ToString();
                PrinterName5 = DTPrinterList.Rows[14]["PrinterName"].ToString();
                lblLPrinter5.Text = PrinterName5;
                if (RPrintno5.Equals("0"))
                {
                    chkRP5.Visible = false;
                    lblLPrinter5.Visible = false;
                }
                else
                {
                    chkRP5.Visible = true;
                    lblLPrinter5.Visible = true;
                }
                #endregion
                #region Virtual16
                RPrintno4 = DTPrinterList.Rows[15]["Visible"].ToString();
                PrinterName4 = DTPrinterList.Rows[15]["PrinterName"].ToString();
                lblLPrinter4.Text = PrinterName4;
                if (RPrintno4.Equals("0"))
                {
                    chkRP4.Visible = false;
                    lblLPrinter4.Visible = false;
                }
                else
                {
                    chkRP4.Visible = true;
                    lblLPrinter4.Visible = true;
                }
                #endregion
                #region Virtual17
                RPrintno3 = DTPrinterList.Rows[16]["Visible"].ToString();
                PrinterName3 = DTPrinterList.Rows[16]["PrinterName"].ToString();
                lblLPrinter3.Text = PrinterName3;
                if (RPrintno3.Equals("0"))
                {
                    chkRP3.Visible = false;
                    lblLPrinter3.Visible = false;
                }
                else
                {
                    chkRP3.Visible = true;
                    lblLPrinter3.Visible = true;
                }
                #endregion
                #region Virtual18
                RPrintno2 = DTPrinterList.Rows[17]["Visible"].ToString();
                PrinterName2 = DTPrinterList.Rows[17]["PrinterName"].ToString();
                lblLPrinter2.Text = PrinterName2;
                if (RPrintno2.Equals("0"))
                {
                    chkRP2.Visible = false;
                    lblLPrinter2.Visible = false;
                }
                else
                {
                    chkRP2.Visible = true;
                    lblLPrinter2.Visible = true;
                }
                #endregion
                #region Virtual19
                RPrintno1 = DTPrinterList.Rows[18]["Visible"].ToString();
                PrinterName1 = DTPrinterList.Rows[18]["PrinterName"].ToString();
                lblLPrinter1.Text = PrinterName1;
                if (RPrintno1.Equals("0"))
                {
                    chkRP1.Visible = false;
                    lblLPrinter1.Visible = false;
                }
                else
                {
                    chkRP1.Visible = true;
                    lblLPrinter1.Visible = true;
                }
                #endregion
            }
        }
        #endregion
        #region Tax Load

        /// <summary>
        /// Returns the TaxName for one tax id from the current schema's tax table. It resolves the
        /// alias again on each call; LoadTaxLables calls it six times, so a non-HQ branch goes
        /// through GetBranchRealValue six times. The result is whatever NewExecuteScalar returns
        /// when no row matches.
        /// </summary>
        public string GenericTax(int taxid)
        {
            string qry = string.Empty;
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

            string GEN_TaxQry = "Select TaxName  from   {0}.tax  where Taxid=@Taxid ;";
            string tformatedQry = string.Format(GEN_TaxQry, BranchAlias);
            MySqlParameter[] tparam = { new MySqlParameter("@Taxid", taxid)
                                      };
            qry = ObjMain.NewExecuteScalar(tformatedQry, tparam);
            return qry;
        }
        /// <summary>
        /// Labels the six tax columns by id, from 6 down to 1, to match the lblATax6 to lblATax1
        /// labels.
        /// </summary>
        public void LoadTaxLables()
        {
            lblATax6.Text = GenericTax(6);
            lblATax5.Text = GenericTax(5);
            lblATax4.Text = GenericTax(4);
            lblATax3.Text = GenericTax(3);
            lblATax2.Text = GenericTax(2);
            lblATax1.Text = GenericTax(1);
        }
        #endregion
        #endregion
        #region Buttons
        /// <summary>
        /// Redirects to the current URL with endResponse true, so a fresh GET discards all postback
        /// state; the clear before it only affects this request.
        /// </summary>
        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            ClearForm();
            Response.Redirect(HttpContext.Current.Request.Url.ToString(), true);
        } 
        #endregion

        /// <summary>
        /// Imports external data into the HQ schema. It gets a bearer token, fetches brand JSON and
        /// upserts each brand as a category, then fetches item JSON and upserts each item into
        /// inventory. Brands run first because each item finds its category by the name a brand
        /// import writes. Any exception in this method shows the failure alert and reloads the
        /// page. The helpers catch their own errors, so a failing row registers its own alert and
        /// the loop goes on.
        /// </summary>
        protected void btnNavImport_Click(object sender, EventArgs e)
        {
            try
            {

                string tokenStatus = objAPI.Nav_GetBarerTokenAsync().ToString();
            
                // The token and each raw JSON response are written to the console output.
                System.Console.WriteLine(tokenStatus);

                string json = objAPI.Nav_GET_Brand(tokenStatus);
                System.Console.WriteLine(json);

                MilaLix.Model.CNavBrand.Brand apiBrandResult = JsonConvert.DeserializeObject<MilaLix.Model.CNavBrand.Brand>(json);

                // A missing Value list throws here, and the catch below handles it.
                foreach (var brand in apiBrandResult.Value)
                {
                    var odataetag = brand.odataetag.ToString();
                    var dimValue_Code = brand.dimValue_Code.ToString();
                    var dimValue_Name = brand.dimValue_Name.ToString();

                    // The brand's dimension code becomes CategoryName and its name becomes the
                    // Description.
                    BrandInsertUpdate(dimValue_Code, dimValue_Name);
                }


                string jsonRes = objAPI.Nav_GET_Item(tokenStatus);
                System.Console.WriteLine(jsonRes);
                MilaLix.Model.CNAVItem.Item apiResult = JsonConvert.DeserializeObject<MilaLix.Model.CNAVItem.Item>(jsonRes);
                
                // Each field is read with ToString(), so a null field throws and ends the whole
                // import through the outer catch.
                foreach (var item in apiResult.value)
                {
                    var odataetag = item.odataetag.ToString();
                    var item_CrossReferenceNo = item.item_CrossReferenceNo.ToString();
                    var item_FentevanInventoryName = item.item_FentevanInventoryName.ToString();
                    var item_Description = item.item_Description.ToString();
                    var item_GlobalDim2Code = item.item_GlobalDim2Code.ToString();
                    var item_SalesPriceAmount = item.item_SalesPriceAmount.ToString();
                    var item_BaseUnitOfMeasure = item.item_BaseUnitOfMeasure.ToString();
                    var item_No = item.item_No.ToString();

                    // Argument mapping: cross-reference number to barcode, inventory name,
                    // description, GlobalDim2Code as the category name to look up, price, base
                    // unit, and item number as the stock code.
                    ItemInsertUpdate(item_CrossReferenceNo, item_FentevanInventoryName,item_Description, item_GlobalDim2Code, item_SalesPriceAmount, item_BaseUnitOfMeasure, item_No);
                }
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Success", "alert(' Data Import completed Successfully!  ');", true);
            }

            catch (Exception)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Data Importing Failed!  ');location.href='CategoryMaster.aspx '", true);
            }
        }

        /// <summary>
        /// Upserts one category by name in the HQ schema. For a new name it takes the next number
        /// from the RunningNumber row for "InventoryCategory", inserts with that number as both id
        /// and category number, and writes the number back. For an existing name it updates only
        /// the description. Errors are caught and reported with their own reload alert.
        /// </summary>
        public void BrandInsertUpdate(string sCatName,string sCatDescription)
        {           
            try
            {
                int RunningNo = 0;
                DataTable dt1 = new DataTable();

                BranchAlias = Session["Branch_HQ"].ToString();
                string QryCatExist = "Select CategoryName From  {0}.inventorycategories Where CategoryName=@CategoryName ";
                string formatedQrycat = string.Format(QryCatExist, BranchAlias);
                MySqlParameter[] catexist = { new MySqlParameter("@CategoryName", sCatName)
                                          };
                DTCatExist = ObjMain.NewGetData_DT(formatedQrycat, catexist);

                // No row with this name means a new category; otherwise only the description is
                // refreshed.
                if (DTCatExist.Rows.Count == 0)
                {
                    string Qry = "Select RunningNo From {0}.RunningNumber Where ModuleName=@ModuleName ";
                    formatedQrycat = string.Format(Qry, BranchAlias);
                    MySqlParameter[] cattparam = { new MySqlParameter("@ModuleName", "InventoryCategory")
                       };
                    dt1 = ObjMain.NewGetData_DT(formatedQrycat, cattparam);
                    if (dt1.Rows.Count > 0)
                    {
                        // The value is unboxed straight to int, so the RunningNo column must come
                        // back as a 32-bit integer or the cast throws. For example, a stored 41
                        // gives a new id of 42.
                        RunningNo = (int)dt1.Rows[0]["RunningNo"];
                        RunningNo = RunningNo + 1;
                    }
                    else
                    {
                        // With no counter row the id starts at 1; the UPDATE below then matches no
                        // row, so the counter stays absent and the next new category also gets 1.
                        RunningNo = 1;
                    }                   

                    String Catqry = "Insert INTO {0}.InventoryCategories(CategoryID, CategoryNumber, CategoryName, Description,DateCreated, Active,Flag1) " +
                        "Values(  @CategoryID,@CategoryNumber,@CategoryName,@Description,@DateCreated,@Active,@Flag1 )";
                    string CatFormatedQry = string.Format(Catqry, BranchAlias);
                    MySqlParameter[] Catparam = { new MySqlParameter("@CategoryID", RunningNo),
                                                new MySqlParameter("@CategoryNumber",RunningNo),
                                                new MySqlParameter("@CategoryName", sCatName),
                                                new MySqlParameter("@Description", sCatDescription),
                                                new MySqlParameter("@DateCreated",Curr_DateOnly),
                                                new MySqlParameter("@Active",-1),
                                                new MySqlParameter("@Flag1","00000010")
                                              };
                    K = ObjMain.ExecuteQuery(CatFormatedQry, Catparam);

                    // Saves the number just used so that the next call continues from it.
                    String Catqry6 = "Update {0}.RunningNumber SET RunningNo=@RunningNo Where ModuleName=@ModuleName ";
                    string formatedCatqry = string.Format(Catqry6, BranchAlias);
                    MySqlParameter[] Catparam61 = { new MySqlParameter("@RunningNo", RunningNo),
                                                      new MySqlParameter("@ModuleName","InventoryCategory")
                                                  };
                    K = ObjMain.ExecuteQuery(formatedCatqry, Catparam61);
                }
                else
                {
                    // Existing categories keep their id and flags; only the description is
                    // overwritten from the import.
                    String Catqry = "Update {0}.InventoryCategories Set Description=@Description Where CategoryName=@CategoryName ";
                    string CatFormatedQry = string.Format(Catqry, BranchAlias);
                    MySqlParameter[] Catparam = { new MySqlParameter("@CategoryName", sCatName),
                                                new MySqlParameter("@Description", sCatDescription),
                                              };
                    K = ObjMain.ExecuteQuery(CatFormatedQry, Catparam);
                }
            }
            catch (Exception)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Data Importing (Category) process Failed!  ');location.href='CategoryMaster.aspx '", true);
            }            
        }

        /// <summary>
        /// Upserts one inventory item by barcode in the HQ schema. A new barcode gets the next
        /// "Inventory" running number, a category id looked up by name, an inventory row with
        /// default prices and groups, and a matching InventoryCostAverage row, and then the counter
        /// is advanced. An existing barcode has its name, description, stock code, category, unit
        /// and price overwritten.
        /// </summary>
        public void ItemInsertUpdate(string sBarcode, string sInventoryName, string sDescription, string sCategoryID, string sPrice, string sUnit, string sStockCode)
        {
            try
            {
                int RunningNo = 0;
                int iCategoryID = 0;
                DataTable DTCheck = new DataTable();
                // A local DataTable named DT hides the page field of the same name within this
                // method.
                DataTable DT = new DataTable();
                DataTable DTCate = new DataTable();

                BranchAlias = Session["Branch_HQ"].ToString();
                string Query = "Select Barcode From  {0}.inventory Where Barcode=@Barcode ";
                string formatedQry = string.Format(Query, BranchAlias);
                MySqlParameter[] param = { new MySqlParameter("@Barcode", sBarcode)
                };
                DTCheck = ObjMain.NewGetData_DT(formatedQry, param);

                // A barcode not found in inventory leads to an insert; otherwise the existing row
                // is updated.
                if (DTCheck.Rows.Count == 0)
                {
                    Query = "Select RunningNo From {0}.RunningNumber Where ModuleName=@ModuleName ";
                    formatedQry = string.Format(Query, BranchAlias);
                    MySqlParameter[] tparam = { new MySqlParameter("@ModuleName", "Inventory")
                    };
                    DT = ObjMain.NewGetData_DT(formatedQry, tparam);
                    if (DT.Rows.Count > 0)
                    {
                        // The same direct int unboxing as in BrandInsertUpdate; the counter row's
                        // RunningNo must be a 32-bit integer.
                        RunningNo = (int)DT.Rows[0]["RunningNo"];
                        RunningNo = RunningNo + 1;
                    }
                    else
                    {
                        RunningNo = 1;
                    }


                    // The category is found by name (sCategoryID holds the imported category code,
                    // not an id), using the names BrandInsertUpdate wrote.
                    Query = "Select CategoryID From {0}.InventoryCategories Where CategoryName=@CategoryName ";
                    formatedQry = string.Format(Query, BranchAlias);
                    MySqlParameter[] cattparam = { new MySqlParameter("@CategoryName", sCategoryID)
                                          };
                    DTCate = ObjMain.NewGetData_DT(formatedQry, cattparam);
                    if (DTCate.Rows.Count > 0)
                    {
                        iCategoryID = (int)DTCate.Rows[0]["CategoryID"];                        
                    }
                    else
                    {
                        // When no category has that name the item goes to category 1.
                        iCategoryID = 1;
                    }

                    // New items get the imported price as Price, "0.00" for Price2 to Price4,
                    // empty Group1 to Group5 and Notes, NoPriceShift "0" and Active -1.
                    String iQ = "Insert INTO {0}.Inventory(InventoryID, BarCode, InventoryName, Description, StockCode, CategoryID, Unit, Price,Price2, Price3,Price4,DateCreated, Group1, Group2, Group3, Group4, Group5, NoPriceShift, Active, Notes ) " +
                        "Values(  @InventoryID, @BarCode, @InventoryName, @Description, @StockCode, @CategoryID, @Unit, @Price,@Price2, @Price3,@Price4,@DateCreated, @Group1, @Group2, @Group3, @Group4, @Group5,@NoPriceShift,@Active, @Notes )";
                    string iFormatQry = string.Format(iQ, BranchAlias);
                    MySqlParameter[] iparam = { new MySqlParameter("@InventoryID", RunningNo),
                                                new MySqlParameter("@BarCode", sBarcode),
                                                new MySqlParameter("@InventoryName", sInventoryName),                                                
                                                new MySqlParameter("@Description", sDescription),
                                                new MySqlParameter("@StockCode", sStockCode),
                                                new MySqlParameter("@CategoryID", iCategoryID),
                                                new MySqlParameter("@Unit", sUnit),
                                                new MySqlParameter("@Price",sPrice),
                                                new MySqlParameter("@Price2","0.00"),
                                                new MySqlParameter("@Price3","0.00"),
                                                new MySqlParameter("@Price4","0.00"),
                                                new MySqlParameter("@DateCreated",Curr_DateOnly),
                                                new MySqlParameter("@Group1",""),
                                                new MySqlParameter("@Group2",""),
                                                new MySqlParameter("@Group3",""),
                                                new MySqlParameter("@Group4",""),
                                                new MySqlParameter("@Group5",""),
                                                new MySqlParameter("@NoPriceShift", "0"),
                                                new MySqlParameter("@Active",-1),
                                                new MySqlParameter("@Notes","")
                                              };
                    K = ObjMain.ExecuteQuery(iFormatQry, iparam);

                    // Every new inventory id also gets a row in InventoryCostAverage with the same
                    // id.
                    iQ = "Insert INTO {0}.InventoryCostAverage (InventoryID) VALUES (@InventoryID)";
                    iFormatQry = string.Format(iQ, BranchAlias);
                    iparam = new MySqlParameter[] { new MySqlParameter("@InventoryID", RunningNo) };
                    K = ObjMain.ExecuteQuery(iFormatQry, iparam);

                    // The counter is advanced only after both inserts, so a failure before this
                    // line leaves it at its old value.
                    iQ = "Update {0}.RunningNumber SET RunningNo=@RunningNo Where ModuleName=@ModuleName ";
                    iFormatQry = string.Format(iQ, BranchAlias);
                    iparam = new MySqlParameter[]  { new MySqlParameter("@RunningNo", RunningNo),
                                                     new MySqlParameter("@ModuleName","Inventory")
                                               };
                    K = ObjMain.ExecuteQuery(iFormatQry, iparam);
                }
                else
                {
                    Query = "Select CategoryID From {0}.InventoryCategories Where CategoryName=@CategoryName ";
                    formatedQry = string.Format(Query, BranchAlias);
                    MySqlParameter[] cattparam = { new MySqlParameter("@CategoryName", sCategoryID)
                                          };
                    DTCate = ObjMain.NewGetData_DT(formatedQry, cattparam);
                    if (DTCate.Rows.Count > 0)
                    {
                        iCategoryID = (int)DTCate.Rows[0]["CategoryID"];
                    }
                    else
                    {
                        iCategoryID = 1;
                    }

                    // The update is keyed by barcode, so every row with that barcode is
                    // overwritten with the imported values.
                    String iQ = "Update {0}.Inventory Set  InventoryName=@InventoryName, Description=@Description, StockCode=@StockCode, CategoryID=@CategoryID, Unit=@Unit, Price=@Price Where Barcode=@Barcode ";
                    string iFormatQry = string.Format(iQ, BranchAlias);
                    MySqlParameter[] iparam = { new MySqlParameter("@BarCode", sBarcode),                                                
                                                new MySqlParameter("@InventoryName", sInventoryName),                                                
                                                new MySqlParameter("@Description", sDescription),
                                                new MySqlParameter("@StockCode", sStockCode),
                                                new MySqlParameter("@CategoryID", iCategoryID),
                                                new MySqlParameter("@Unit", sUnit),
                                                new MySqlParameter("@Price",sPrice)
                                              };
                    K = ObjMain.ExecuteQuery(iFormatQry, iparam);
                }
            }
            catch (Exception)
            {
                // Reports a failed inventory row with its own alert and a reload; the caller's
                // loop goes on to the next item.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Data Importing (Inventory) process Failed!  ');location.href='CategoryMaster.aspx '", true);
            }
        }
        #endregion
    }
}
