/*
 * Lets a user pick a branch, look up an inventory item by barcode and record a stock adjustment in
 * that branch's database schema. Page_Load picks one of four paths from the session flags
 * IsSuperAdmin, IsMultiBranch and PortalTypeId; these paths fill the branch dropdown
 * (LoadBranchesOnID), restore the saved branch (ActiveCall) or fix the page to
 * Session["Branch_HQ"]. Page rights and the inventory license are copied into Session, where later
 * postbacks read them. Changing the dropdown saves the chosen alias to usermaster.ActiveValue
 * through UPDATEBRANCH, and ActiveCall reads it back on a later first load. The barcode lookup
 * must run before the adjust button: it stores the item id in hdInventoryid, and
 * btnStockAdjust_Click inserts an inventoryadjust row for that id and adds the quantity to
 * inventorycostaverage.
 */
using CLS_BL;
using CLS_DL;
using CLS_PL;
using Google.Authenticator;
using Microsoft.Security.Application;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace MILALIX
{
    public partial class StockAdjust : System.Web.UI.Page
    {

        #region Variable
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        /// <summary>
        /// ObjMain runs the parameterized queries and updates; ObjCloudMain is used here only for
        /// the branch list query in LoadBranchesOnID.
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        /// <summary>
        /// K and L hold the affected-row counts of the insert and update in btnStockAdjust_Click;
        /// the adjust counts as a success only when both are above zero.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;
        /// <summary>
        /// If either connection string name is missing, ConnectionStrings returns null and reading
        /// ConnectionString throws while the page object is being built.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both timestamps are taken when the page instance is created, so each request gets its
        /// own; Curr_DateOnly is what gets stored as DateAdjusted.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DTQry = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTResult = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        /// <summary>
        /// A new page object is built for every request, so these string fields start empty on each
        /// postback; handlers such as btnStockAdjust_Click recompute BranchAlias instead of relying
        /// on an earlier request.
        /// </summary>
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
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        string RBarcode = string.Empty;
        string RDescription = string.Empty;
        string ROnHandQty = string.Empty;
        string RAdjustQty = string.Empty;
        string RInventoryid = string.Empty;
        string BranchAlias = string.Empty;
        string AdjInvCost = string.Empty;
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        string ReadHQ = string.Empty;
        #endregion Variable


        protected void Page_Load(object sender, EventArgs e)
        {
            // PID is the page key passed to GetPageRightsDetailsPid and GetPageRightsDetailsPIDNew
            // to fetch this page's rights row.
            PID = "13";

            // Any day of the current month gives day 1 of that month at midnight.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect with one argument ends the response, so nothing below runs without
            // a logged-in user.
            if (Session["UserName"] == null)
                Response.Redirect("Login.aspx");

            // The four conditions are tested in order and the first match wins: super admin with
            // several branches, super admin only, several branches only, and otherwise a fixed
            // single branch.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    // The dropdown is bound only on the first request so that a postback keeps the
                    // user's selection.
                    LoadBranchesOnID();

                    string Q = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    ActiveCallvalue = GetScalar(Q, new MySqlParameter("@Userid", Session["UserId"].ToString()));

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        // ActiveCall reads ActiveValue again itself and applies its own fallback
                        // when it is empty.
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {

                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }

                // On a first load this is the "Select Branch" placeholder at index 0; the list
                // needs at least one item, because SelectedItem is null otherwise.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {

                    LoadBranchesOnID();
                    // A multi-branch user gets the branch saved in usermaster.ActiveValue
                    // preselected on first load, together with that branch's rights and license.
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {


                // Hiding the dropdown is the signal that btnStockAdjust_Click and
                // ReadAdjustDetails use: when cmbBranches.Visible is false they take
                // Session["Branch_HQ"] as the schema name.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // The company id resolves to its HQ value, and that value is used with Branch_HQ
                // to get the full name shown in the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());

                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // Rights are copied into Session so the checks below and the write check in
                // btnStockAdjust_Click can read them on later postbacks.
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
                // Without the inventory license ("N" or never set) or without page access, the
                // user is sent to DeniedPage, unless the selected dropdown text is "HQ".
                if (Session["L_Inventory"] == null || Session["L_Inventory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    if (cmbBranches.SelectedItem.Text == "HQ")
                    {
                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }
                }

                else
                {

                    if (!IsPostBack)
                    {

                        // The download warning is shown only on the first load, not on every
                        // postback.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the active branch alias and selects it in the dropdown, then loads this page's
        /// rights for that branch and the inventory license for its company record. It needs
        /// LoadBranchesOnID to have bound cmbBranches first: FindByText returns null when the text
        /// is not in the list, and setting Selected on that result throws.
        /// </summary>
        public void ActiveCall()
        {

            string Q = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            ActiveCallvalue = GetScalar(Q, new MySqlParameter("@Userid", Session["UserId"].ToString()));

            // An empty value means there was no usermaster row or nothing was saved yet. The
            // fallback depends on the company's IsHQ flag; if IsHQ is neither "1" nor "0", the
            // alias stays empty.
            if (ActiveCallvalue == "")
            {

                string Q2 = "select IsHQ from  portaldb.companymaster where cm_id=@CmId ;";
                string IsHQ = Convert.ToString(GetScalar(Q2, new MySqlParameter("@CmId", Session["CM_ID"]?.ToString())));

                if (IsHQ == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else if (IsHQ == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }
            }




            cd_BranchAlias = ActiveCallvalue;



            // When the full name is "HQ", Branchidval is left empty, so the rights below come from
            // Session["Fistbranch"] instead of a branch id.
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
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
            }
            // Branchidval is set only in the non-HQ path above.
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
            // The license is found through a chain of lookups: the companydetails cd_id for the
            // selected branch id and alias, then the portaltypeid for that cd_id in
            // invoicedetails, then the license row for that portal type. GetScalar returns "" when
            // a step finds no row, and the chain carries on with "".
            Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", new MySqlParameter("@BranchId", cmbBranches.SelectedItem.Value), new MySqlParameter("@BranchAlias", ActiveCallvalue));
            RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@CdId;", new MySqlParameter("@CdId", Rcd_id));
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            // If no license row is found, Session["L_Inventory"] keeps whatever an earlier request
            // stored.
            if (DtLicense.Rows.Count > 0)
            {
                L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();

                Session["L_Inventory"] = L_Inventory;
            }
            if (Session["L_Inventory"] == null || Session["L_Inventory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }
            else
            {
                // After the checks pass, cd_BranchAlias switches from the saved alias to the
                // dropdown's display text.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                System.Threading.Thread.Sleep(2000);

            }

        }

        /// <summary>
        /// Builds an IN query over the user's branch ids and binds the result to cmbBranches. The
        /// first row decides the query prefix and each later row adds ",id". For example, with ids
        /// 5 and 7 and HQ status "1" the text becomes "... where branchid in (1 , 5   ,7    )";
        /// with status "0" it becomes "... in ( 5   ,7    )".
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder Builder = new StringBuilder();



            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow dr = DT.Rows[i];
                RBranchid = dr["Branchid"].ToString();
                if (Builder.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    Builder.Append("  " + RBranchid + "    ");
                }
                else
                {
                    // GetHQ_Status is called only while the builder is still empty, which in
                    // practice is for the first row only. With no rows, or a status other than "0"
                    // or "1", nothing is appended here and the text ends up as ")" alone.
                    string Q = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());

                    if (Q == "0")
                    {
                        Branchid = RBranchid;
                        Builder.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }

                    else if (Q == "1")
                    {
                        Branchid = RBranchid;
                        Builder.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }

                }
            }
            Builder.Append(")");

            // Items show branchfullname and carry Branchid as the value. "Select Branch" is
            // inserted at index 0, and cmbBranches_SelectedIndexChanged treats that index as no
            // selection.
            Dt2 = ObjCloudMain.GetData_DT(Builder.ToString());
            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Binds the same columns as LoadBranchesOnID, but the rows come from
        /// GetBranchOnLoginValues for the user.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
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
        /// Binds the same columns as LoadBranchesOnID, but the rows come from
        /// GetBranchOnSuperAdmin.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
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
        /// Saves the alias into usermaster.ActiveValue; ActiveCall and Page_Load read it back on a
        /// later first load. The parameter shadows the field of the same name, so the field is left
        /// unchanged.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The "as string" cast gives null when UserId is not stored as a string, and that case
            // also goes to the login page.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                S = ObjMain.ExecuteQuery(QueryCurr_Select, new MySqlParameter[] { new MySqlParameter("@ActiveValue", ActiveCallvalue), new MySqlParameter("@Userid", Useridvalue) });
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        /// <summary>
        /// Refreshes rights for the chosen branch id, works out the branch alias and the license,
        /// enables or disables the adjust button, and then saves the alias with UPDATEBRANCH.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "CloseModalInventoryAdjustList();", true);
            // Index 0 is the "Select Branch" placeholder; the redirect ends the response, so
            // UPDATEBRANCH at the end is not reached.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("StockAdjust.aspx");
            }
            else
            {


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
                // Index 1, the first real branch, has its alias looked up by full name, and no
                // license lookup is made for it. DtLicense is a fresh empty table on each request,
                // so the check below then uses the Session["L_Inventory"] value from an earlier
                // request.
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

                    Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", new MySqlParameter("@BranchId", cmbBranches.SelectedItem.Value), new MySqlParameter("@BranchAlias", Cmb_BranchName));
                    RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@CdId;", new MySqlParameter("@CdId", Rcd_id));
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                    BranchAlias = Cmb_BranchName;
                }

                if (DtLicense.Rows.Count > 0)
                {
                    L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();
                    Session["L_Inventory"] = L_Inventory;
                }
                if (Session["L_Inventory"] == null || Session["L_Inventory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    // The "HQ" entry bypasses the license and access check: its alias is saved and
                    // the button is enabled.
                    if (cmbBranches.SelectedItem.Text == "HQ")
                    {

                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

                        UPDATEBRANCH(Cmb_BranchName);
                        btnStockAdjust.Enabled = true;
                        BranchAlias = Cmb_BranchName;
                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }
                }

                else
                {
                    // With page access and a license, the button follows the write-access flag
                    // just read for this branch.
                    if (Session["Write_Acess"].ToString() == "N")
                    {
                        btnStockAdjust.Enabled = false;
                        BranchAlias = Cmb_BranchName;
                    }
                    else
                    {
                        btnStockAdjust.Enabled = true;
                        BranchAlias = Cmb_BranchName;
                    }
                }
            }

            // This runs after every non-placeholder choice, so on the "HQ" path the same alias is
            // saved twice.
            UPDATEBRANCH(BranchAlias);

        }

        public void btnClear_Click(object sender, EventArgs e)
        {
            ClearFunction();
        }

        /// <summary>
        /// hdInventoryid is not cleared here, so it still holds the id of the last item looked up.
        /// </summary>
        public void ClearFunction()
        {
            txtBarcode.Text = "";
            txtAdjustqty.Text = "";
            lblDescription.Text = "";
            lblOnHand.Text = "";


        }

        public void btnStockAdjust_Click(object sender, EventArgs e)
        {
            // A missing Write_Acess value does not block the write; only an explicit "N" does.
            if (Session["Write_Acess"] != null && Session["Write_Acess"].ToString() == "N")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' No Access To write. ');", true);
                return;
            }

            // The schema is chosen the same way as in ReadAdjustDetails: a hidden dropdown or the
            // "HQ" entry uses Session["Branch_HQ"], and any other branch uses GetBranchRealValue
            // on its full name. Both copies must stay in step, or the lookup and the write would
            // hit different schemas.
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();

            }
            else if (cmbBranches.Visible == true)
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

            // The unit cost comes from CheckUnitCost for the item; "0" is used when no row comes
            // back.
            DTQry = ObjSel.CheckUnitCost(BranchAlias, hdInventoryid.Value);
            if (DTQry.Rows.Count != 0)
            {
                AdjInvCost = DTQry.Rows[0]["UnitCost"].ToString(); ;

            }
            else { AdjInvCost = "0"; }

            string Qry = "Insert INTO {0}.inventoryadjust(InventoryID, AdjustQuantity, UnitCost, DateAdjusted, EmployeeID,Userid)values(@InventoryID,@AdjustQuantity ,  @UnitCost,@DateAdjusted,@EmployeeID,@Userid) ";
            // BranchAlias is placed into the SQL text as the schema name through string.Format,
            // while the values themselves are passed as parameters.
            string Query = string.Format(Qry, BranchAlias);

            MySqlParameter[] Parameters = new MySqlParameter[]
            {

                   new MySqlParameter("@InventoryID",   Microsoft.Security.Application.Encoder.HtmlEncode(hdInventoryid.Value)),
                   new  MySqlParameter("@AdjustQuantity",  Microsoft.Security.Application.Encoder.HtmlEncode(txtAdjustqty.Text)),
                   new  MySqlParameter("@UnitCost",  AdjInvCost),
                   new  MySqlParameter("@DateAdjusted",Microsoft.Security.Application.Encoder.HtmlEncode(Curr_DateOnly)),
                   new  MySqlParameter("@EmployeeID",   1),
                   new  MySqlParameter("@Userid",  Session["UserId"].ToString())

            };
            K = ObjMain.ExecuteQuery(Query, Parameters);



            // The adjustment is added to the running quantity: PQuantity 20 with an adjust of 5
            // becomes 25, and with -3 it becomes 17.
            string Upaverage = "Update {0}.inventorycostaverage Set PQuantity= PQuantity + @PQuantity Where InventoryID=@InventoryID ";
            string Query2 = string.Format(Upaverage, BranchAlias);

            MySqlParameter[] Parameters1 = new MySqlParameter[]
            {
                   new  MySqlParameter("@PQuantity", Microsoft.Security.Application.Encoder.HtmlEncode(txtAdjustqty.Text)),
                   new  MySqlParameter("@InventoryID", Microsoft.Security.Application.Encoder.HtmlEncode(hdInventoryid.Value))

            };
            L = ObjMain.ExecuteQuery(Query2, Parameters1);

            // Both the success and the failure alert reload StockAdjust.aspx in the browser.
            if (K > 0 && L > 0)
            {
                ClearFunction();

                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Stock Adjust Successfully ! ');location.href='StockAdjust.aspx' ", true);

            }
            else
            {

                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Something Went Wrong ! ');location.href='StockAdjust.aspx' ", true);
            }


        }

        /// <summary>
        /// Looks up the typed barcode in the branch schema, shows its description and on-hand
        /// quantity, and stores its InventoryID in hdInventoryid for btnStockAdjust_Click.
        /// </summary>
        public void ReadAdjustDetails()
        {
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();

            }
            else if (cmbBranches.Visible == true)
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

            // OnHandCA is pquantity minus (CutQuantity + RetailQty), summed over the joined rows:
            // 50 - (10 + 5) gives 35. Because the sum has no GROUP BY, one row comes back even
            // when no item matches, with empty columns.
            string Qry = " select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandCA from {0}.inventory as I   join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid  where I.Barcode=@Barcode ;";
            string Query4 = string.Format(Qry, BranchAlias);

            MySqlParameter[] Parameters4 = new MySqlParameter[]
            {

                   new  MySqlParameter("@Barcode", Microsoft.Security.Application.Encoder.HtmlEncode(txtBarcode.Text))
            };
            DTResult = ObjMain.NewGetData_DT(Query4, Parameters4);

            if (DTResult.Rows.Count > 0)
            {
                RInventoryid = DTResult.Rows[0]["InventoryID"].ToString();
                // An empty InventoryID on that single aggregate row is how an unknown barcode
                // shows up.
                if (RInventoryid != "")
                {
                    // The hidden field carries the id to the next postback, where the adjust
                    // button uses it.
                    hdInventoryid.Value = RInventoryid;
                    RBarcode = DTResult.Rows[0]["Barcode"].ToString();
                    RDescription = DTResult.Rows[0]["Description"].ToString();
                    ROnHandQty = DTResult.Rows[0]["OnHandCA"].ToString();
                    lblDescription.Text = RDescription;
                    lblOnHand.Text = ROnHandQty;

                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' No Such Barcode Found ! ');location.href='StockAdjust.aspx' ", true);
                }


            }
        }
        /// <summary>
        /// Each change to the barcode text triggers the lookup.
        /// </summary>
        protected void txtBarcode_TextChanged(object sender, EventArgs e)
        {
            ReadAdjustDetails();
        }

        /// <summary>
        /// Returns the first column of the first row as a string, and "" when there are no rows;
        /// Convert.ToString turns a DBNull value into "" as well.
        /// </summary>
        private string GetScalar(string Query, params MySqlParameter[] Parameters)
        {
            DataTable DtScalar = ObjMain.NewGetData_DT(Query, Parameters);
            if (DtScalar.Rows.Count > 0)
            {
                return Convert.ToString(DtScalar.Rows[0][0]);
            }
            return "";
        }
    }
}
