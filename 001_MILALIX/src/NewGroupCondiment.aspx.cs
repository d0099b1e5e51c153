/*
 * Manages condiment groups and the condiments in each group for one branch, whose data sits in a
 * MySQL schema named in every query. Page_Load checks the session and loads the branch list
 * according to the super-admin and multi-branch session flags. ActiveCall then resolves the user's
 * stored active branch, applies page rights and the CONDIMENTGROUP license flag, and writes the
 * branch back to usermaster through UPDATEBRANCH. Button and grid handlers work out the schema
 * again from the branch combo's text on each postback, insert, update or delete rows in
 * condimentgroup, condiment and condimentgroupdetails, and rebind the grids.
 * LoadCondimentPrinterFlag decodes a condiment's kitchenflag string into 19 printer checkboxes,
 * and Flag2Value with UpdateCondimentFlag encodes them back. Page fields live for one request
 * only, so state between requests is carried by Session, control view state and hidden fields.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using CLS_BL;
using CLS_PL;
using CLS_DL;
using System.Configuration;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System.Text;
using System.Net.Mail;
using Microsoft.Security.Application;
using System.Linq.Expressions;
using System.Web.UI.WebControls;
using Encoder = Microsoft.Security.Application.Encoder;
namespace MILALIX
{
    public partial class NewGroupCondiment : System.Web.UI.Page
    {
        /// <summary>
        /// Helper objects from the CLS_BL, CLS_PL and CLS_DL layers. ObjMain runs most plain and
        /// parameterised MySQL calls, ObjCloudMain runs the branch-list and printer queries, and
        /// ObjSel and ObjUserBL supply the branch, rights and license lookups.
        /// </summary>
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        int K = 0; int L = 0; int S = 0;
        /// Global Fields ///


        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both date strings are fixed when the page object is built, which happens once per
        /// request. Curr_Date is the ModifiedDate written to filedetails, in the yyyy-MM-dd
        /// HH:mm:ss text form that MySQL accepts for DATETIME.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;
        /// <summary>
        /// Rights flags copied from the page-rights row. Only the text "N" is ever tested, so any
        /// other value counts as allowed.
        /// </summary>
        string PID = string.Empty; string Page_Acess = string.Empty;
        string Read_Acess = string.Empty; string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty; string Rcd_id = string.Empty; string RPortalid = string.Empty;
        string Useridvalue = string.Empty;  
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty; string L_CondimentGroup = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;string  Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string BranchAlias = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        string FileID = string.Empty;
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        string ReadHQ = string.Empty;
        /// <summary>
        /// Affected-row counts returned by ExecuteQuery. Of these, only iUpdateCondimentFlag is
        /// tested, along with iUpdateCondiment, which is declared further down.
        /// </summary>
        int iAddCondimentGroup;
        int iAddCondiment;
        int iAddCondimentGroupDetail;
        int iUpdateCondimentGroup;
        int iDeleteCondiment;
        int iDeleteCondimentGroupID;
        int iUpdateCondimentFlag;
        /// <summary>
        /// Filled by LoadCondimentPrinterFlag from PrinterLable rows in reverse order, so row 0
        /// feeds printer 19 and row 18 feeds printer 1. Each RPrintnoN holds that row's Visible
        /// text.
        /// </summary>
        string PrinterName1, PrinterName2, PrinterName3, PrinterName4, PrinterName5, PrinterName6, PrinterName7, PrinterName8, PrinterName9, PrinterName10;
        string PrinterName11, PrinterName12, PrinterName13, PrinterName14, PrinterName15, PrinterName16, PrinterName17, PrinterName18, PrinterName19;
        string RPrintno1, RPrintno2, RPrintno3, RPrintno4, RPrintno5, RPrintno6, RPrintno7, RPrintno8, RPrintno9, RPrintno10;
        string RPrintno11, RPrintno12, RPrintno13, RPrintno14, RPrintno15, RPrintno16, RPrintno17, RPrintno18, RPrintno19;
        /// <summary>
        /// Runs on every request, both first load and postback. Session must already hold UserName,
        /// IsSuperAdmin, IsMultiBranch, PortalTypeId, UserId and the branch keys, because a null
        /// PortalTypeId throws at its ToString call.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Button styles are set again on every request, so a class change made during an
            // earlier postback does not carry over.
            btnAddNew.CssClass = "btn btn-success";
            btnApplySearchCndimentGroup.CssClass = "btn btn-primary";
            // Page key passed to every page-rights lookup in this class.
            PID = "29";
            MonthstartDt = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 1);
              // Redirect(url) ends the response, so nothing below runs for a session without
              // UserName.
              if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The four branches are tested in order, so the super-admin-and-multi-branch case must
            // stay first; otherwise such a user would fall into the second branch.
            // Convert.ToBoolean of a null session value gives false.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // The branch list and active branch are resolved only on the first GET. On
                // postbacks the combo's view state keeps the list and the chosen item.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    String AP = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(AP);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        // ActiveCall selects the stored branch in the combo just bound, then
                        // applies rights and license for it.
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
                // Read from the combo text on every request. On first load nothing has been chosen
                // yet, so the selected item is the "Select Branch" placeholder inserted at index
                // 0.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {

                if (!IsPostBack)
                {
                    // Multi-branch users who are not super admins go straight to ActiveCall, which
                    // selects their stored branch and applies the rights and license checks.
                    LoadBranchesOnID();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Company id, HQ value and full branch name are derived in that order, each from
                // the one before.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ,Session["Branch_HQ"].ToString());
                // The alias used from here on is the Branch_HQ session value itself.
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                
            
            Datapath = Session["DataPath"].ToString();
            PortalTypeId = Session["PortalTypeId"].ToString();
            // Rights are copied into the session so the check below and later handlers read them
            // from there. If no row comes back, the session keeps whatever an earlier request
            // stored.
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
            // Session must hold L_CondimentGroup and Page_Acess here, since ToString is called on
            // both. A license value or page access of "N" sends the user to DeniedPage.
            if (Session["L_CondimentGroup"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                if (!IsPostBack)
                {
                    // The download notice is written only on first load, straight into the
                    // response ahead of the page markup.
                    if (Session["Isdowld_Acess"].ToString() == "N")
                    {
                        Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                    }
                }

            }

            
           }
           
        }
        /// <summary>
        /// Builds the SQL for the branches the user may see and binds them to cmbBranches. The
        /// first row opens the SELECT with "in (", and each later row appends its id with a leading
        /// comma and padding spaces. Example: ids 3 and 5 with HQ status "0" give "in ( 3   ,5
        /// )". With status "1" the list starts with 1, so branch 1 is always offered.
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(),Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder sbBranches = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow row = DT.Rows[i];
                RBranchid = row["Branchid"].ToString();
                // A non-empty builder means the SELECT head is already written, so this row only
                // adds its id.
                if (sbBranches.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    sbBranches.Append("  " + RBranchid + "    ");
                }

                else
                {
                    // HQ status is looked up only while the builder is empty. If it is neither "0"
                    // nor "1", nothing is appended, the builder stays empty, and the next row is
                    // handled as the first again.
                    string isHQ = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (isHQ == "0")
                    {
                        Branchid = RBranchid;
                        // The schema in the FROM clause is the Branch_HQ session value,
                        // concatenated into the text.
                        sbBranches.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " +Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (isHQ == "1")
                    {
                        Branchid = RBranchid;
                        sbBranches.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }
                }
            }
            sbBranches.Append(")");
            // This query runs on ObjCloudMain rather than ObjMain.
            Dt2 = ObjCloudMain.GetData_DT(sbBranches.ToString());
            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder is inserted after DataBind so the bind does not replace it. Real
                // branches therefore start at index 1, which cmbBranches_SelectedIndexChanged
                // relies on.
                cmbBranches.Items.Insert(0, "Select Branch");
            }

        }
        /// <summary>
        /// Resolves the user's active branch, selects it in cmbBranches, refreshes rights and
        /// license for it, and decides whether the user may stay. It then shows the branch's
        /// condiment groups and writes the branch back to usermaster. It must run after
        /// LoadBranchesOnID, because it selects items by text in the bound combo.
        /// </summary>
        public void ActiveCall()
        {
            String A = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(A);
            // An empty stored value falls back to a default chosen by the company's IsHQ flag. "1"
            // uses GetHQ on Branch_HQ, "0" uses GETBrachAlias8, and any other value leaves it
            // empty.
            if (ActiveCallvalue == "")
            {
                // A null CM_ID session value becomes empty text through ?. and the string
                // concatenation.
                string H = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"]?.ToString() + " ;";
                // This local HQ hides the class field of the same name, which keeps its earlier
                // value.
                string HQ = Convert.ToString(ObjMain.ExecuteScalar(H));
                if (HQ == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                    
                }
                else if (HQ == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }
            }
            // If the resolved name matches the branch with branchID 1 in the connection's default
            // schema, it is swapped for GetFirstBranch's result and stored at once, so the next
            // load starts from that branch.
            MySqlParameter[] _HQparam = {
                new MySqlParameter("@Branchname", ActiveCallvalue)
            };
            // The ?? turns a null scalar into empty text, so the test below only has to check for
            // empty.
            ISHQ = ObjMain.NewExecuteScalar("select BranchName from branches where Branchname=@Branchname and branchID=1;", _HQparam) ?? "";
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;

            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(),cd_BranchAlias);
            // FindByText returns null for text that is not in the list. The name must therefore
            // match an item bound by LoadBranchesOnID, or setting Selected throws.
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                // For a non-HQ branch the full name is looked up from the alias, and Branchidval
                // gets the id used by the rights query below. On the HQ path Branchidval stays
                // empty.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }
            
            // With no branch id, rights are looked up for the Fistbranch session value instead.
            if (Branchidval != "")
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID,Branchidval);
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
           
            // Chains three lookups: cd_id from the selected branch id and alias, then portaltypeid
            // from invoicedetails, then the license row. A missing row at any step yields empty
            // text, which is passed on as is.
            MySqlParameter[] _Cdparam = {
                new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value),
                new MySqlParameter("@cd_branchalias", ActiveCallvalue)
            };
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", _Cdparam) ?? "";
            MySqlParameter[] _Portalparam = {
                new MySqlParameter("@cd_id", Rcd_id)
            };
            RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", _Portalparam) ?? "";

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

            if (DtLicense.Rows.Count > 0)
            {

                L_CondimentGroup = DtLicense.Rows[0]["CONDIMENTGROUP"].ToString();

                // The license flag is stored in the session only when a license row exists;
                // otherwise the value from earlier requests stays.
                Session["L_CondimentGroup"] = L_CondimentGroup;
            }
            // When the license or page access denies the user, HQ is still let through: its alias
            // is set to Branch_HQ, stored, and the code goes on to show that schema's groups. Any
            // other branch goes to DeniedPage.
            if ((Session["L_CondimentGroup"] == null || Session["L_CondimentGroup"].ToString() == "N") || Session["Page_Acess"].ToString() == "N")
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
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(),BranchFullName);
                        BranchAlias = Cmb_BranchName;
                    }
                    UPDATEBRANCH(BranchAlias);
                }
                else
                {

                    Response.Redirect("DeniedPage.aspx");
                }
            }
            else
            {
                // Allowed by license and page access, but write access of "N" still denies the
                // page.
                if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    cd_BranchAlias = cmbBranches.SelectedItem.Text;
                    // Blocks the request thread for two seconds before the combo is read.
                    System.Threading.Thread.Sleep(2000);
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // BranchAlias, the schema used below, is Branch_HQ for HQ and
                    // GetBranchRealValue's result for any other branch.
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
                    cmbBranches.CssClass = "form-select";
                    // On first load the condiment grid is filled only when txtCondimentGroupID
                    // already has a value. The condiment inputs are enabled only in that case,
                    // since AddCondiment needs a group id to link to.
                    if (!IsPostBack)
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        // The schema name for the condiment query comes from
                        // GetBranchDBNamebyFullName on the combo text.
                        Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

                        if (txtCondimentGroupID.Text != "")
                        {
                            CondimentListbyCondimentGroup(Cmb_BranchName, int.Parse(txtCondimentGroupID.Text.Trim()));
                            txtCondimentName.Enabled = true;
                            txtCondimentDesc.Enabled = true;
                            btnAddCondiment.Enabled = true;
                        }
                        else
                        {
                            txtCondimentName.Enabled = false;
                            txtCondimentDesc.Enabled = false;
                            btnAddCondiment.Enabled = false;
                        }
                        lblclientname.Text = Session["CM_ID"].ToString();
                        lblstorename.Text = BranchAlias;
                    }
                    else
                    {
                        if (txtCondimentGroupID.Text != "")
                        {
                            txtCondimentName.Enabled = true;
                            txtCondimentDesc.Enabled = true;
                            btnAddCondiment.Enabled = true;
                        }
                        else
                        {
                            txtCondimentName.Enabled = false;
                            txtCondimentDesc.Enabled = false;
                            btnAddCondiment.Enabled = false;
                        }
                    }
                }
            }
            // Reached on both allowed paths and on the HQ exception. It binds the group grid from
            // the BranchAlias schema, fills the labels, and stores BranchAlias as the user's
            // ActiveValue.
            ShowCondimentGroups(BranchAlias);
            lblclientname.Text = Session["CM_ID"].ToString();
            lblstorename.Text = BranchAlias;
            UPDATEBRANCH(BranchAlias);
        }
        /// <summary>
        /// Binds cmbBranches from GetBranchOnLoginValues8, using the same text and value fields and
        /// the same placeholder as LoadBranchesOnID. With no rows the combo is left as it was.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(),Session["UserId"].ToString(), Session["CM_ID"].ToString());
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
        /// Same binding as LoadBranchName, fed by GetBranchOnSuperAdmin8.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin8(Session["Branch_HQ"].ToString(),Session["UserId"].ToString(), Session["CM_ID"].ToString());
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
        /// Stores the given branch name as usermaster.ActiveValue for the session user; ActiveCall
        /// and Page_Load read this value back. The parameter hides the field of the same name.
        /// Session UserId is read with "as string", so a value stored as any other type, or a null
        /// one, counts as empty and sends the user to Login.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {


                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] _Mysqlparam = {
                    new MySqlParameter("@ActiveValue", ActiveCallvalue),
                    new MySqlParameter("@Userid", Useridvalue)
                };
                // The affected-row count is not tested here.
                S = ObjMain.ExecuteQuery(QueryCurr_Select, _Mysqlparam);

            }
            else { Response.Redirect("Login.aspx"); }

        }


        protected void btnGetReports_Click(object sender, EventArgs e)
        {
           

        }
        /// <summary>
        /// Handles a branch change: it works out the branch alias, refreshes rights and license,
        /// stores the branch as ActiveValue, and redirects to the same URL. The redirect is a GET,
        /// so Page_Load's first-load path runs again and ActiveCall rebuilds the page from the
        /// stored value.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Pauses the request for one second before the change is handled.
            System.Threading.Thread.Sleep(1000);
            // Index 1 is the first real branch after the placeholder. It is stored straight away
            // under its database name with no license lookup, so DtLicense stays empty and the
            // session license flag keeps its earlier value.
            if (cmbBranches.SelectedIndex == 1)
            {
                
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                UPDATEBRANCH(Cmb_BranchName);
                Session["BranchFullName"] = BranchFullName;
            }
            else 
            {
                // Every other index, including the placeholder at 0, resolves the alias and runs
                // the same cd_id, portal type and license chain used in ActiveCall.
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
                MySqlParameter[] _Cdparam = {
                    new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value),
                    new MySqlParameter("@cd_branchalias", BranchAlias)
                };
                Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", _Cdparam) ?? "";
                MySqlParameter[] _Portalparam = {
                    new MySqlParameter("@cd_id", Rcd_id)
                };
                RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", _Portalparam) ?? "";
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                Session["BranchFullName"] = BranchFullName;

            }
            // Choosing the placeholder reloads the page without storing anything.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("NewGroupCondiment.aspx");
            }
            else
            {
                // Rights are read for the combo's value, which is the Branchid bound by
                // LoadBranchesOnID.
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

                // DtLicense is filled only by the non-index-1 branch above. For index 1 it is
                // still the empty table the field starts with.
                if (DtLicense.Rows.Count > 0)
                {

                    L_CondimentGroup = DtLicense.Rows[0]["CONDIMENTGROUP"].ToString();

                    Session["L_CondimentGroup"] = L_CondimentGroup;
                }
                // Same HQ exception as in ActiveCall: a denied HQ selection is still stored, and
                // any other denied branch goes to DeniedPage.
                if ((Session["L_CondimentGroup"] == null || Session["L_CondimentGroup"].ToString() == "N") || Session["Page_Acess"].ToString() == "N")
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
                        UPDATEBRANCH(Cmb_BranchName);
                    }
                    else
                    {

                        Response.Redirect("DeniedPage.aspx");
                    }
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
                // Stores the branch and reloads with a GET. Redirect ends the request, so nothing
                // after it runs.
                UPDATEBRANCH(Cmb_BranchName);
                Response.Redirect(Request.RawUrl);
            }
        }


        /// <summary>
        /// Inserts a new group into the given schema, using an id from GenerateCondimentGroupID.
        /// That id must parse as an int, or int.Parse throws FormatException before the insert. The
        /// schema is placed into {0} with string.Format, while the values go in as parameters.
        /// optional is 0 or 1, taken from the checkbox.
        /// </summary>
        private void AddCondimentGroup(string sDB, string CondimentGroup, string CondimentGroupDefaultQTY, int optional)
        {
            string query = string.Empty;
            int iCondimentGroupID = int.Parse(ObjSel.GenerateCondimentGroupID(sDB));
           

            query = @"Insert into {0}.condimentgroup(condimentgroupid,condimentgroupname,condimentgroupdefaultqty,condimentgroupoptional)values(@condimentgroupid,@condimentgroupname,@condimentgroupdefaultqty,@condimentgroupoptional)";

            string sSequel = string.Format(query, sDB);
            MySqlParameter[] _Mysqlparam ={
                new MySqlParameter("@condimentgroupid",iCondimentGroupID),
                new MySqlParameter("@condimentgroupname",CondimentGroup),
                new MySqlParameter("@condimentgroupdefaultqty",CondimentGroupDefaultQTY),
                 new MySqlParameter("@condimentgroupoptional",optional)
            };
            iAddCondimentGroup = ObjMain.ExecuteQuery(sSequel, _Mysqlparam);
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert(' Condiment Group Successfully Added ')", true);
            // Putting the new id into txtCondimentGroupID switches the next Save click to the
            // update path and lets condiments be added to this group.
            txtCondimentGroupID.Text = iCondimentGroupID.ToString();
            if (txtCondimentGroupID.Text != "")
            {
                txtCondimentName.Enabled = true;
                txtCondimentDesc.Enabled = true;
                txtCondimentGroupDefaultQTY.Enabled = true;
                btnAddCondiment.Enabled = true;
            }
            else
            {
                txtCondimentName.Enabled = false;
                txtCondimentDesc.Enabled = false;
                txtCondimentGroupDefaultQTY.Enabled = false;
                btnAddCondiment.Enabled = false;
            }
        }

        /// <summary>
        /// Updates the name, default quantity and optional flag of one group. MySqlParameter values
        /// are matched by name, so the array order need not follow the SQL.
        /// </summary>
        private void UpdateCondimentGroup(string sDB, int CondimentGroupID, string CondimentGroup, string CondimentGroupDefaultQTY, int optional)
        {
            string query = string.Empty;
           
            query = "Update {0}.CondimentGroup set CondimentGroupName=@CondimentGroupName,CondimentGroupDefaultQTY=@CondimentGroupDefaultQTY,condimentgroupoptional=@condimentgroupoptional  where CondimentGroupID =@CondimentGroupID ;";


            string sSequel = string.Format(query, sDB);
            MySqlParameter[] _Mysqlparam ={
                new MySqlParameter("@CondimentGroupName",CondimentGroup),
new MySqlParameter("@CondimentGroupID",CondimentGroupID),
new MySqlParameter("@CondimentGroupDefaultQTY",CondimentGroupDefaultQTY),
                new MySqlParameter("@condimentgroupoptional",optional)
            };
            iUpdateCondimentGroup = ObjMain.ExecuteQuery(sSequel, _Mysqlparam);
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert(' Condiment Group Update Successfully')", true);
        }

        /// <summary>
        /// Order matters here. The condiment row is inserted first, then linked to the group in
        /// txtCondimentGroupID, then its image record is saved, because SaveImagedetailstoS3
        /// updates Condiment.ImagePath by this id. txtCondimentGroupID must hold a number, and the
        /// condiment inputs are enabled only when it does.
        /// </summary>
        private void AddCondiment(string sDB, string CondimentName, string CondimentDesc, int iCondimentDefaultQTY)
        {
            string query = string.Empty;
            int iCondimentID = int.Parse(ObjSel.GenerateCondimentID(sDB));
            query = @"Insert into {0}.Condiment(condimentid,condimentname,condimentdesc,condimentdefaultQty)values(@condimentid,@condimentname,@condimentdesc,@condimentdefaultqty);";
            string sSequel = string.Format(query, sDB);
            MySqlParameter[] _Mysqlparam ={
                new MySqlParameter("@condimentid",iCondimentID),
                new MySqlParameter("@condimentname",CondimentName),
                new MySqlParameter("@condimentdesc",CondimentDesc),
                new MySqlParameter("@condimentdefaultqty",iCondimentDefaultQTY)
            };
            iAddCondiment = ObjMain.ExecuteQuery(sSequel, _Mysqlparam);
            // The link row is what makes the condiment appear under its group, since
            // CondimentListbyCondimentGroup joins through CondimentGroupDetails.
            AddCondimentGroupDetails(sDB, int.Parse(txtCondimentGroupID.Text.Trim()), iCondimentID);
            // Does nothing when hdnPath is empty.
            SaveImagedetailstoS3(sDB, "Condiment", iCondimentID);

           
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert(' Condiment Successfully Added ')", true);
           
        }
        /// <summary>
        /// Adds one link between a group and a condiment; DeleteCondimentGroupDetails removes the
        /// same pair.
        /// </summary>
        private void AddCondimentGroupDetails(string sDB,int iCondimentGroupID, int iCondimentID)
        {

            var query = @"Insert Into {0}.CondimentGroupDetails(CondimentGroupID,CondimentID)values(@CondimentGroupID,@CondimentID)";
            string sSequel = string.Format(query, sDB);
            MySqlParameter[] _Mysqlparam ={
                new MySqlParameter("@CondimentGroupID",iCondimentGroupID),
                new MySqlParameter("@CondimentID",iCondimentID)

            };
            iAddCondimentGroupDetail = ObjMain.ExecuteQuery(sSequel, _Mysqlparam);

        }

        /// <summary>
        /// Binds grdCondimentList with the condiments linked to one group. The IF expressions turn
        /// 0/1 columns into "true"/"false" text for the grid. Available is inverted, so a stored 0
        /// shows as "true"; this matches chkAvailable_Changed, which writes 0 for a checked box.
        /// The local DT hides the class field.
        /// </summary>
        private void CondimentListbyCondimentGroup(string sDB, int iCondimentGroupID)
        {
            grdCondimentList.DataSource = null;
            var query = @"Select A.condimentid,A.condimentname,condimentdesc,condimentdefaultqty,C.CondimentGroupID,CondimentGroupName,if(singleselection=0,'false','true') as SingleSelection,if(Available=0,'true','false') as Available,if(SpecialCondiment=0,'false','true') as SpecialCondiment,nosubcondiment, ImagePath from {0}.condiment A  join {0}.CondimentGroupDetails B on A.CondimentID = B.CondimentID  join {0}.CondimentGroup C on B.CondimentGroupID = C.CondimentGroupID Where C.Condimentgroupid=@Condimentgroupid ";

            string sSequel = string.Format(query, sDB);
            MySqlParameter[] _Mysqlparam ={
                new MySqlParameter("@Condimentgroupid",iCondimentGroupID)
            };
            DataTable DT = new DataTable();
            // NewGetData_DT takes the parameter array, while ShowCondimentGroups uses GetData_DT,
            // which takes none.
            DT = ObjMain.NewGetData_DT(sSequel,_Mysqlparam);
            grdCondimentList.DataSource = DT; 

            grdCondimentList.DataBind();

        }
        /// <summary>
        /// Saves the group form into the schema of the branch shown in the combo. An empty
        /// txtCondimentGroupID means a new group; otherwise the group is updated and both grids are
        /// rebound. On the update path txtCondimentGroupID must hold a number.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {

            // The schema is worked out again from the combo text on each click, because page
            // fields do not survive between requests.
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
            string CondimentGroup = txtCondimentGroup.Text.Trim();
            string CondimentGroupDefaultQTY = txtCondimentGroupDefaultQTY.Text.Trim();
            // The checkbox is stored as 1 when checked and 0 otherwise.
            int optional = 0;
            if (chkoptional.Checked)
                optional = 1;

            if (txtCondimentGroupID.Text == "")
            {
                AddCondimentGroup(Cmb_BranchName.Trim(), CondimentGroup, CondimentGroupDefaultQTY,optional);
            }
            else
            {
                // The update passes the untrimmed textbox name, while the insert path passes the
                // trimmed one.
                UpdateCondimentGroup(Cmb_BranchName, int.Parse(txtCondimentGroupID.Text), txtCondimentGroup.Text,CondimentGroupDefaultQTY,optional);
                ShowCondimentGroups(Cmb_BranchName);
                CondimentListbyCondimentGroup(Cmb_BranchName, int.Parse(txtCondimentGroupID.Text));
            }
        }

        /// <summary>
        /// Clears the form and reloads the URL with a GET. Redirect with endResponse true ends this
        /// request, so the page comes back through the first-load path.
        /// </summary>
        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            txtCondimentGroupID.Text = "";
            txtCondimentGroup.Text = "";
            txtCondimentID.Text = "";
            txtCondimentName.Text = "";
            txtCondimentDesc.Text = "";
            txtCondimentDefaultQTY.Text = "0";
            Response.Redirect(HttpContext.Current.Request.Url.ToString(), true);
        }


        /// <summary>
        /// Adds or updates a condiment in the current group, depending on whether txtCondimentID is
        /// empty. The default quantity must parse as an int, or int.Parse throws before anything is
        /// written. Resetting that box to "0" after each save keeps the next entry parseable, and
        /// clearing hdnPath keeps the same image from being saved against the next condiment.
        /// </summary>
        protected void btnAddCondiment_Click(object sender, EventArgs e)
        {

            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);


            string iCondimentID = txtCondimentID.Text.Trim();
            string sCondimentName = txtCondimentName.Text.Trim();
            string sCondimentDesc = txtCondimentDesc.Text.Trim();
            string sCondimentDefaultQTY = txtCondimentDefaultQTY.Text.Trim();



            // txtCondimentID is filled only by the EditRow command, so an empty box means a new
            // condiment.
            if (txtCondimentID.Text == "")
            {
                AddCondiment(Cmb_BranchName.Trim(),  sCondimentName, sCondimentDesc, int.Parse(sCondimentDefaultQTY));
                CondimentListbyCondimentGroup(Cmb_BranchName, int.Parse(txtCondimentGroupID.Text.Trim()));
                txtCondimentID.Text = "";
                txtCondimentName.Text = "";
                txtCondimentDesc.Text = "";
                txtCondimentDefaultQTY.Text = "0";
                hdnPath.Value = "";
            }

            else
            {

                UpdateCondiment(Cmb_BranchName, iCondimentID, sCondimentName, sCondimentDesc, int.Parse(sCondimentDefaultQTY));
                CondimentListbyCondimentGroup(Cmb_BranchName, int.Parse(txtCondimentGroupID.Text.Trim()));
                txtCondimentID.Text = "";
                txtCondimentName.Text = "";
                txtCondimentDesc.Text = "";
                txtCondimentDefaultQTY.Text = "0";
                hdnPath.Value = "";
            }

        }

        /// <summary>
        /// Binds every group in the schema to grdCondimentGroupList with no filter;
        /// ShowCondimentGroupsPopup is the filtered form.
        /// </summary>
        private void ShowCondimentGroups(string sDB)
        {
            grdCondimentGroupList.DataSource = null;
            var query = @"Select CondimentGroupID,condimentGroupName,condimentgroupdefaultqty from {0}.CondimentGroup ; ";
            string sSequel = string.Format(query, sDB);
            DataTable DT = new DataTable();
             DT = ObjMain.GetData_DT(sSequel);
            grdCondimentGroupList.DataSource = DT;
            grdCondimentGroupList.DataBind();

        }

        /// <summary>
        /// Loads the group picked in the group grid into the form. Its id, name and default
        /// quantity come from the row's labels, and the id must be numeric for int.Parse before its
        /// condiments are bound. The condiment inputs are cleared so a following Add goes to the
        /// insert path.
        /// </summary>
        protected void OnSelectedIndexChangedGroup(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            // FindControl must find a Label with each of these ids in the selected row, or .Text
            // throws.
            string sCondimentGroupID = (grdCondimentGroupList.SelectedRow.FindControl("lblGCondimentID") as Label).Text;
            string sCondimentGroupName = (grdCondimentGroupList.SelectedRow.FindControl("lblGCondimentName") as Label).Text;
            string sCondimentGroupDefaultQTY = (grdCondimentGroupList.SelectedRow.FindControl("lblGCondimentDefaultQTY") as Label).Text;
            txtCondimentGroupID.Text = sCondimentGroupID.ToString().Trim();
            txtCondimentGroup.Text = sCondimentGroupName.ToString().Trim();
            txtCondimentGroupDefaultQTY.Text = sCondimentGroupDefaultQTY.ToString().Trim();
            CondimentListbyCondimentGroup(Cmb_BranchName, int.Parse(sCondimentGroupID));
           
            if (sCondimentGroupID != "")
            {
                txtCondimentName.Enabled = true;
                txtCondimentDesc.Enabled = true;
                txtCondimentGroupDefaultQTY.Enabled = true;
                btnAddCondiment.Enabled = true;
            }
            else
            {
                txtCondimentName.Enabled = false;
                txtCondimentDesc.Enabled = false;
                txtCondimentGroupDefaultQTY.Enabled = false;
                btnAddCondiment.Enabled = false;
            }
            txtCondimentID.Text = "";
            txtCondimentName.Text = "";
            txtCondimentDesc.Text = "";
            txtCondimentDefaultQTY.Text = "0";

            
        }

        /// <summary>
        /// Handles the condiment grid's row buttons. CommandArgument carries the row index into
        /// grdCondimentList.Rows.
        /// </summary>
        protected void grdCondimentList_OnRowCommand(object sender, GridViewCommandEventArgs e)
        {
            // EditRow copies the row into the condiment inputs. The filled txtCondimentID makes
            // the next btnAddCondiment click update this condiment, and the loadImage client
            // function is queued through updatepanel1.
            if (e.CommandName == "EditRow")
            {
                int rowIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow row = grdCondimentList.Rows[rowIndex];
                string sCondimentID = (row.FindControl("lblCondimentID") as Label).Text;
                string sCondimentName = (row.FindControl("lblCondimentName") as Label).Text;
                string sDescription = (row.FindControl("lblDescription") as Label).Text;
                string sCondimentDefaultQTY = (row.FindControl("lblDefaultQTY") as Label).Text;
                string sCondiementImagePath = (row.FindControl("lblImagePath") as Label).Text;

                System.Web.UI.Control lblDecimalpt = this.FindControl("divCondimentImage");


                txtCondimentID.Text = sCondimentID;
                txtCondimentName.Text = sCondimentName;
                txtCondimentDesc.Text = sDescription;
                txtCondimentDefaultQTY.Text = sCondimentDefaultQTY;

                ScriptManager.RegisterStartupScript(updatepanel1, updatepanel1.GetType(), "loadImage", "loadImage()", true);

                
            }
            // DeleteRow removes the group link before the condiment row, then rebinds the list for
            // the group in txtCondimentGroupID, which must be numeric.
            if (e.CommandName == "DeleteRow")
            {
                int rowIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow row = grdCondimentList.Rows[rowIndex];
                string sCondimentID = (row.FindControl("lblCondimentID") as Label).Text;
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

                DeleteCondimentGroupDetails(Cmb_BranchName, int.Parse(txtCondimentGroupID.Text.Trim()),int.Parse(sCondimentID));
                DeleteCondiment(Cmb_BranchName,int.Parse(sCondimentID.ToString()));
                CondimentListbyCondimentGroup(Cmb_BranchName,int.Parse(txtCondimentGroupID.Text.Trim()));
            }
            // ViewRow puts the condiment id and name into the modal. UpdateCondimentFlag later
            // reads the id from modallblCondmentID, so the modal must be opened this way before
            // printer flags are saved.
            if (e.CommandName == "ViewRow")
            {
                int rowIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow row = grdCondimentList.Rows[rowIndex];
                string sCondimentID = (row.FindControl("lblCondimentID") as Label).Text;
                string sCondimentName = (row.FindControl("lblCondimentName") as Label).Text;
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

                modallblCondmentID.Text = sCondimentID;
                modallblCondimentName.Text = sCondimentName;
                LoadCondimentPrinterFlag(Cmb_BranchName, sCondimentID);
            }
        }

        /// <summary>
        /// Updates one condiment's name, description and default quantity, then saves any uploaded
        /// image for it. The id arrives as text: it is trimmed for the query and parsed to int for
        /// the image step, so it must be numeric.
        /// </summary>
        private void UpdateCondiment(string sDB, string iCondimentID, string sCondimentName, string sCondimentDesc,int iCondimentDefaultQTY)
        {
            string query = string.Empty;
            query = @"Update {0}.Condiment set condimentname=@condimentname,condimentdesc=@condimentdesc,condimentdefaultqty=@condimentdefaultqty where CondimentID=@CondimentID ";

            string sSequel = string.Format(query, sDB);
            MySqlParameter[] _Mysqlparam =
            {
                new MySqlParameter("@condimentname",sCondimentName.Trim()),
                new MySqlParameter("@condimentdesc",sCondimentDesc.Trim()),
                 new MySqlParameter("@CondimentID",iCondimentID.Trim()),
                 new MySqlParameter("@condiment",iCondimentDefaultQTY),
                 new MySqlParameter("@condimentdefaultqty",iCondimentDefaultQTY)
            };
            iUpdateCondiment = ObjMain.ExecuteQuery(sSequel, _Mysqlparam);
            SaveImagedetailstoS3(sDB, "Condiment", int.Parse(iCondimentID.ToString()));
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert(' Condiment Successfully Update ')", true);

        }
        /// <summary>
        /// Removes the condiment row itself; the grid's DeleteRow command removes its group link
        /// first.
        /// </summary>
        private void DeleteCondiment(string sDB, int CondimentID)
        {
            string query = "Delete from  {0}.Condiment where CondimentID=@CondimentID ";
            string sSequel = string.Format(query, sDB);
            MySqlParameter[] _MySqlParam ={
                new MySqlParameter("@CondimentID",CondimentID)
            };

            iDeleteCondiment = ObjMain.ExecuteQuery(sSequel, _MySqlParam);
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert(' Condiment Successfully Deleted ')", true);

        }


        /// <summary>
        /// Removes only the link for this group and condiment pair.
        /// </summary>
        public void DeleteCondimentGroupDetails(string sDB, int iCondimentGroupID, int iCondimentID)
        {
            string query = "Delete from  {0}.CondimentGroupDetails where CondimentGroupID=@CondimentGroupID and CondimentID =@CondimentID ";
            string sSequel = string.Format(query, sDB);
            MySqlParameter[] _MySqlParam ={
                new MySqlParameter("@CondimentGroupID",iCondimentGroupID),
                new MySqlParameter("@CondimentID",iCondimentID)
            };

            iDeleteCondimentGroupID = ObjMain.ExecuteQuery(sSequel, _MySqlParam);
 
        }

        /// <summary>
        /// Copies the typed name into the description box whenever the name changes.
        /// </summary>
        protected void txtCondimentName_OnTextChanged(object sender, EventArgs e)
        {
            txtCondimentDesc.Text = txtCondimentName.Text;

           
        }

        /// <summary>
        /// Runs the group search for the current branch and opens the group list modal.
        /// </summary>
        protected void btnApplySearchCndimentGroup_Click(object sender, EventArgs e)
        {

            btnAddNew.CssClass = "btn btn-success";
            
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
 
        
            ShowCondimentGroupsPopup(Cmb_BranchName);
            
        }
        /// <summary>
        /// Lists groups whose name contains the search text. CONCAT joins the % wildcards around
        /// the parameter in SQL, so the text is never spliced into the query; searching "Sau" gives
        /// LIKE '%Sau%' and matches any name containing it. With an empty search box the WHERE is
        /// left out and every group is listed, although the parameter is still passed.
        /// </summary>
        private void ShowCondimentGroupsPopup(string sDB)
        {
            string cond = string.Empty;

            if (txtInputCondimentGroup.Text != "")
            {
                cond = " Where CondimentGroupName like CONCAT('%',@SearchTxt,'%') ";
            }
            
            grdCondimentGroupList.DataSource = null;
            
            var query = @"Select CondimentGroupID,condimentGroupName,CondimentGroupDefaultQTY from {0}.CondimentGroup " + cond + " ";
            string sSequel = string.Format(query, sDB);
            MySqlParameter[] _Mysqlparam ={
                new MySqlParameter("@SearchTxt",txtInputCondimentGroup.Text.Trim())
            };
            DataTable DT = new DataTable();
            DT = ObjMain.NewGetData_DT(sSequel, _Mysqlparam);
            grdCondimentGroupList.DataSource = DT;
            grdCondimentGroupList.DataBind();
            // Shows the modal on the client through ShowModalCondimentGroupList after the grid is
            // bound.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalCondimentGroupList();", true);
        }

        /// <summary>
        /// Holds the last affected-row count from UpdateCondiment and the checkbox handlers below.
        /// </summary>
        private int iUpdateCondiment;
        /// <summary>
        /// Any change to an Available checkbox rewrites Available for every row in the grid, not
        /// only the changed one, using each box's current state. A checked box writes 0 and an
        /// unchecked box writes 1, the reverse of the other flags, matching how
        /// CondimentListbyCondimentGroup shows Available. The integer is placed into the SQL text,
        /// while the id goes in as a parameter.
        /// </summary>
        protected void chkAvailable_Changed(object sender, EventArgs e)
        {
            string sDB = string.Empty;
            BranchFullName = cmbBranches.SelectedItem.Text;
            sDB = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
            string query = string.Empty;
            
            int iAvailable;
            foreach (GridViewRow row in grdCondimentList.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    Label iCondimentID = (Label)row.Cells[0].FindControl("lblCondimentID");
                    CheckBox chkAvail = (CheckBox)row.Cells[0].FindControl("chkAvailable");

                    if (chkAvail.Checked)
                    {
                        iAvailable = 0;
                    }
                    else
                    {
                        iAvailable = 1;
                    }
                    query= @"Update {0}.Condiment Set Available = "+iAvailable.ToString()+" where CondimentID = @CondimentID";

                    string sSequel = string.Format(query, sDB);
                    MySqlParameter[] _Mysqlparam =
                    {
                        new MySqlParameter("@CondimentID",iCondimentID.Text)
                        
                    };
                    iUpdateCondiment = ObjMain.ExecuteQuery(sSequel, _Mysqlparam);
                 }

            }
            // Only the last row's count decides the alert. With three rows, if the last update
            // matches no row, the error alert shows. With no rows the count stays 0, so the error
            // alert shows too.
            if (iUpdateCondiment > 0)
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert(' Condiment Availability Succesfully Updated. ')", true);

            }
            else
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert(' Condiment Availability Error on Updating. ')", true);

            }
        }
        /// <summary>
        /// Same whole-grid rewrite for singleselection; here a checked box writes 1.
        /// </summary>
        protected void chkSingleSelection_Changed(object sender, EventArgs e)
        {
            string sDB = string.Empty;
            BranchFullName = cmbBranches.SelectedItem.Text;
            sDB = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
            string query = string.Empty;

            int iSingleSelection;
            foreach (GridViewRow row in grdCondimentList.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    Label iCondimentID = (Label)row.Cells[0].FindControl("lblCondimentID");
                    CheckBox chkSS = (CheckBox)row.Cells[0].FindControl("chkSingleSelection");
                    if (chkSS.Checked)
                    {
                        iSingleSelection = 1;
                    }
                    else
                    {
                        iSingleSelection = 0;
                    }
                    query = @"Update {0}.Condiment Set singleselection = " + iSingleSelection.ToString() + " where CondimentID = @CondimentID";

                    string sSequel = string.Format(query, sDB);
                    MySqlParameter[] _Mysqlparam =
                    {
                        new MySqlParameter("@CondimentID",iCondimentID.Text)

                    };
                    iUpdateCondiment = ObjMain.ExecuteQuery(sSequel, _Mysqlparam);
                }

            }
            if (iUpdateCondiment > 0)
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert(' Condiment Single Selection Succesfully Updated. ')", true);

            }
            else
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert(' Condiment Single Selection Error on Updating. ')", true);

            }



        }
        /// <summary>
        /// Same whole-grid rewrite for nosubcondiment, where a checked box writes 1. The alert is
        /// registered inside the loop under a single key, and ScriptManager keeps only the first
        /// script registered for a given type and key, so the message follows the first row's
        /// count.
        /// </summary>
        protected void chknosubcondiment_Changed(object sender, EventArgs e)
        {
            string sDB = string.Empty;
            BranchFullName = cmbBranches.SelectedItem.Text;
            sDB = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
            string query = string.Empty;

            int nosubcondiment;
            foreach (GridViewRow row in grdCondimentList.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    Label iCondimentID = (Label)row.Cells[0].FindControl("lblCondimentID");
                    CheckBox chkSS = (CheckBox)row.Cells[0].FindControl("chknosubcondiment");
                    if (chkSS.Checked)
                    {
                        nosubcondiment = 1;
                    }
                    else
                    {
                        nosubcondiment = 0;
                    }
                    query = @"Update {0}.Condiment Set nosubcondiment = " + nosubcondiment.ToString() + " where CondimentID = @CondimentID";

                    string sSequel = string.Format(query, sDB);
                    MySqlParameter[] _Mysqlparam =
                    {
                        new MySqlParameter("@CondimentID",iCondimentID.Text)

                    };
                    iUpdateCondiment = ObjMain.ExecuteQuery(sSequel, _Mysqlparam);
                }
                if (iUpdateCondiment > 0)
                {
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert('No Suncondiment Selection Succesfully Updated. ')", true);

                }
                else
                {
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert('No Suncondiment Single Selection Error on Updating. ')", true);

                }
            }
           
            


        }

        /// <summary>
        /// Same whole-grid rewrite for SpecialCondiment; a checked box writes 1.
        /// </summary>
        protected void chkCondimentStatus_Changed(object sender, EventArgs e)
        {
            string sDB = string.Empty;
            BranchFullName = cmbBranches.SelectedItem.Text;
            sDB = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
            string query = string.Empty;

            int SpecialCondiment;
            foreach (GridViewRow row in grdCondimentList.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    Label iCondimentID = (Label)row.Cells[0].FindControl("lblCondimentID");
                    CheckBox chkSS = (CheckBox)row.Cells[0].FindControl("chkSpecialCondiment");
                    if (chkSS.Checked)
                    {
                        SpecialCondiment = 1;
                    }
                    else
                    {
                        SpecialCondiment = 0;
                    }
                    query = @"Update {0}.Condiment Set SpecialCondiment = " + SpecialCondiment.ToString() + " where CondimentID = @CondimentID";

                    string sSequel = string.Format(query, sDB);
                    MySqlParameter[] _Mysqlparam =
                    {
                        new MySqlParameter("@CondimentID",iCondimentID.Text)

                    };
                    iUpdateCondiment = ObjMain.ExecuteQuery(sSequel, _Mysqlparam);
                }

            }
            if (iUpdateCondiment > 0)
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert(' Condiment Status  Succesfully Updated. ')", true);

            }
            else
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert(' Condiment Status  Error on Updating. ')", true);

            }
        }

        /// <summary>
        /// Clears the condiment inputs so the next Add inserts a new condiment instead of updating
        /// the one loaded by EditRow.
        /// </summary>
        protected void btnClearCondiment_Click(object sender, EventArgs e)
        {
            txtCondimentID.Text = "";
            txtCondimentName.Text = "";
            txtCondimentDesc.Text = "";
            txtCondimentDefaultQTY.Text = "0";

        }

        /// <summary>
        /// Records an uploaded image for a condiment. hdnPath carries JSON with a dbPath, which is
        /// split on '/'. A filedetails row in the schema is then updated or inserted for this
        /// module and id, and Condiment.ImagePath is set to the rebuilt URL. branchalias is
        /// concatenated into the SQL as the schema name. Nothing happens when hdnPath is empty.
        /// </summary>
        public void SaveImagedetailstoS3(string branchalias,string module, int CondimentID)
        {
            if (hdnPath.Value != "")
            {
                string jsonResult = hdnPath.Value;

                Root objRoot = JsonConvert.DeserializeObject<Root>(jsonResult);
                string path = objRoot.dbPath;
                hdnurl.Value = path;

                string[] uploadarr = path.Split('/');
                string protocal = uploadarr[0];
                string client = uploadarr[1];
                string domain = uploadarr[2];
                string container = uploadarr[3];
                string imagepath = uploadarr[4];
                string imagename = uploadarr[5];
                string imagenamearr = uploadarr[6];

                string filename = imagenamearr.ToString().Trim();
                string bucketname = "fentevan-aws-s3";
                string sStoreName = imagepath.ToString().Trim();
                string Extention = imagename.ToString().Trim();
                string sCompanyName = container.ToString().Trim();
                int iFileID = 0;

                path = protocal + "//" + domain + "/" + container + "/" + imagepath + "/" + imagename + "/" + imagenamearr + "/" + CondimentID.ToString() + "." + imagenamearr;
                string sUrl = path.ToString().Trim();

                // Whether a filedetails row already exists for this module and id decides between
                // the update and insert paths.
                string sGetFileNameQry = "Select fileName from  " + branchalias + ".filedetails where Module=@Module and InventoryID = @InventoryID ";
                MySqlParameter[] _FileNameparam = {
                    new MySqlParameter("@Module",module),
                    new MySqlParameter("@InventoryID",CondimentID)
                };
                string sGetFileNameValue = ObjMain.NewExecuteScalar(sGetFileNameQry, _FileNameparam) ?? "";
                if (sGetFileNameValue != "")
                {
                    string UpdateQuery = "UPDATE " + branchalias + ".filedetails SET fileName=@fileName, BucketName=@BucketName,Url=@Url,Extention=@Extention ,ModifiedDate=@ModifiedDate where Module=@Module AND InventoryID=@InventoryID AND CompanyName=@CompanyName AND StoreName=@StoreName ; ";

                    // string.Format returns the text unchanged here, since the schema is already
                    // concatenated and there is no {0} placeholder.
                    string query = string.Format(UpdateQuery, branchalias);
                    MySqlParameter[] _Mysqlparam = {
                                new MySqlParameter("@fileName",filename),
                                 new MySqlParameter("@BucketName",bucketname),
                                new MySqlParameter("@Url",sUrl),
                                new MySqlParameter("@Extention",Extention),
                                new MySqlParameter("@ModifiedDate",Curr_Date),
                                new MySqlParameter("@Module",module),
                                new MySqlParameter("@InventoryID",CondimentID),
                                new MySqlParameter("@CompanyName",container),
                                new MySqlParameter("@StoreName",sStoreName)
                    };
                    iFileID = ObjMain.ExecuteQuery(query, _Mysqlparam);

                    string SelectQuery = "select fileid from " + branchalias + ".filedetails  where Module=@Module and companyname=@companyname and StoreName=@StoreName ;";

                    string query1 = string.Format(SelectQuery, branchalias);

                    MySqlParameter[] _Mysqlparam1 = {
                        new MySqlParameter("@Module",module),
                        new MySqlParameter("@CompanyName",sCompanyName.ToString().Trim()),
                        new MySqlParameter("@StoreName",sStoreName)
                    };

                    hdnfileid.Value = FileID;

                    // ImagePath on the condiment is set to the same URL stored in filedetails.
                    string Query = "Update " + branchalias + ".Condiment set ImagePath = @ImagePath where CondimentID = @CondimentID";
                    string query2 = string.Format(Query, branchalias);
                    MySqlParameter[] _Mysqlparam2 = {
                         new MySqlParameter("@ImagePath",sUrl),
                        new MySqlParameter("@CondimentID",CondimentID)
                    };
                    iFileID = ObjMain.ExecuteQuery(query2, _Mysqlparam2);
                }
                else
                {
                    // With no existing row, a new filedetails row is inserted, its fileid is read
                    // back into hdnfileid, and ImagePath is set. The error alert shows when the
                    // ImagePath update changes no row.
                    string insertquery = " INSERT INTO  " + branchalias + ".filedetails(fileName,BucketName,CompanyName,StoreName, Url, Extention,InventoryID,Module)values(@fileName,@BucketName,@CompanyName ,@StoreName,@Url,@Extention,@InventoryID,@Module)";

                    string query = string.Format(insertquery, branchalias);

                    MySqlParameter[] _Mysqlparam = {
                        new MySqlParameter("@fileName",filename),
                        new MySqlParameter("@BucketName",bucketname),
                        new MySqlParameter("@CompanyName",container),
                        new MySqlParameter("@StoreName",sStoreName),
                        new MySqlParameter("@Url",sUrl),
                        new MySqlParameter("@Extention",Extention),
                        new MySqlParameter("@InventoryID",CondimentID),
                        new MySqlParameter("@Module",module),
                    };
                    iFileID = ObjMain.ExecuteQuery(query, _Mysqlparam);

                    string SelectQuery = "select fileid from " + branchalias + ".filedetails  where Module=@Module and companyname=@companyname and StoreName=@StoreName;";

                    string query1 = string.Format(SelectQuery, branchalias);

                    MySqlParameter[] _Mysqlparam1 = {
                        new MySqlParameter("@Module",module),
                        new MySqlParameter("@companyname",sCompanyName.ToString().Trim()),
                        new MySqlParameter("@StoreName",bucketname)

                    };
                    FileID = ObjMain.NewExecuteScalar(query1, _Mysqlparam1);

                    hdnfileid.Value = FileID;
                    string Query = "Update " + branchalias + ".Condiment set ImagePath = @ImagePath where CondimentID = @CondimentID";
                    string query2 = string.Format(Query, branchalias);
                    MySqlParameter[] _Mysqlparam2 = {
                         new MySqlParameter("@ImagePath",sUrl),
                        new MySqlParameter("@CondimentID",CondimentID)
                    };
                    iFileID = ObjMain.ExecuteQuery(query2, _Mysqlparam2);
                    if (iFileID <= 0)
                    {
                        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert('Something Went Wrong !'); ", true);
                    }

                }
            }
        }

        /// <summary>
        /// Encodes the 19 printer checkboxes into a 20-character string of 0s and 1s and saves it
        /// through UpdateCondimentFlag. Character 0 is 1 when any printer is checked, and
        /// characters 1 to 19 hold printers 19 down to 1. Example: with only chkRP19 and chkRP1
        /// checked, the string is "11", then seventeen "0"s, then "1". chkPrinterInven is not read
        /// here.
        /// </summary>
        public void Flag2Value()
        {
            // Twenty slots: one any-printer marker plus one per printer.
            string[] chkArray = new string[20];


            if (chkRP19.Checked == true || chkRP18.Checked == true || chkRP17.Checked == true || chkRP16.Checked == true || chkRP15.Checked == true || chkRP14.Checked == true || chkRP13.Checked == true || chkRP12.Checked == true || chkRP11.Checked == true || chkRP10.Checked == true || chkRP9.Checked == true || chkRP8.Checked == true || chkRP7.Checked == true || chkRP6.Checked == true || chkRP5.Checked == true || chkRP4.Checked == true || chkRP3.Checked == true || chkRP2.Checked == true || chkRP1.Checked == true)
            { chkArray[0] = "1"; }
            else { chkArray[0] = "0"; }

            if (chkRP19.Checked == true) { chkArray[1] = "1"; } else { chkArray[1] = "0"; }
            if (chkRP18.Checked == true) { chkArray[2] = "1"; } else { chkArray[2] = "0"; }
            if (chkRP17.Checked == true) { chkArray[3] = "1"; } else { chkArray[3] = "0"; }
            if (chkRP16.Checked == true) { chkArray[4] = "1"; } else { chkArray[4] = "0"; }
            if (chkRP15.Checked == true) { chkArray[5] = "1"; } else { chkArray[5] = "0"; }
            if (chkRP14.Checked == true) { chkArray[6] = "1"; } else { chkArray[6] = "0"; }
            if (chkRP13.Checked == true) { chkArray[7] = "1"; } else { chkArray[7] = "0"; }
            if (chkRP12.Checked == true) { chkArray[8] = "1"; } else { chkArray[8] = "0"; }
            if (chkRP11.Checked == true) { chkArray[9] = "1"; } else { chkArray[9] = "0"; }
            if (chkRP10.Checked == true) { chkArray[10] = "1"; } else { chkArray[10] = "0"; }
            if (chkRP9.Checked == true) { chkArray[11] = "1"; } else { chkArray[11] = "0"; }
            if (chkRP8.Checked == true) { chkArray[12] = "1"; } else { chkArray[12] = "0"; }
            if (chkRP7.Checked == true) { chkArray[13] = "1"; } else { chkArray[13] = "0"; }
            if (chkRP6.Checked == true) { chkArray[14] = "1"; } else { chkArray[14] = "0"; }
            if (chkRP5.Checked == true) { chkArray[15] = "1"; } else { chkArray[15] = "0"; }
            if (chkRP4.Checked == true) { chkArray[16] = "1"; } else { chkArray[16] = "0"; }
            if (chkRP3.Checked == true) { chkArray[17] = "1"; } else { chkArray[17] = "0"; }
            if (chkRP2.Checked == true) { chkArray[18] = "1"; } else { chkArray[18] = "0"; }
            if (chkRP1.Checked == true) { chkArray[19] = "1"; } else { chkArray[19] = "0"; }

            StringBuilder sbChkBoxes = new StringBuilder();
            // Array order gives the character order, so index 1 is printer 19 and index 19 is
            // printer 1.
            foreach (string me in chkArray)
            {
                sbChkBoxes.Append(me);
            }
            // The string is also shown in lblmsgCate_Printer and kept in HideCatPrinter, whose
            // value is what gets saved.
            HideCatPrinter.Value = sbChkBoxes.ToString();
            lblmsgCate_Printer.Text = sbChkBoxes.ToString();
            if (UpdateCondimentFlag(HideCatPrinter.Value) == "true")
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "success_msg", "alert(' Condiment Kitchenflag Successfully Updated')", true);

            }
            else
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "Error_msg", "alert(' Condiment Kithenflag failed to Update')", true);

            }
        }

        /// <summary>
        /// Unchecks the inventory box and all 19 printer boxes; btnSavePrinter_Click calls it after
        /// saving.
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
        /// Saves the flag string for the condiment in modallblCondmentID, which the ViewRow command
        /// sets. The first character, the any-printer marker, is dropped, so 19 characters are
        /// stored; for the example above that is "1", seventeen "0"s, then "1". Returns the text
        /// "true" when a row was updated and "false" otherwise.
        /// </summary>
        public string UpdateCondimentFlag(string KitchenFlag)
        {
            string query = string.Empty;
            string sDBName = string.Empty;            
            string CondimentID = string.Empty;

            CondimentID = modallblCondmentID.Text;
            KitchenFlag = KitchenFlag.Substring(1);
            BranchFullName = cmbBranches.SelectedItem.Text;
            sDBName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
            query = @"Update {0}.Condiment set kitchenFlag = @kitchenFlag where CondimentID = @CondimentID";
                
            


            string sSequel = string.Format(query, sDBName);


            MySqlParameter[] _Mysqlparam =
            {
                        new MySqlParameter("@kitchenFlag",KitchenFlag),
                        new MySqlParameter("@CondimentID",CondimentID)
                   };
            iUpdateCondimentFlag = ObjMain.ExecuteQuery(sSequel, _Mysqlparam);
            if (iUpdateCondimentFlag > 0)
            {
                return "true";
            }
            else
            {
                return "false";
            }
        }
        /// <summary>
        /// Tables and text read by LoadCondimentPrinterFlag.
        /// </summary>
        DataTable DTPrinterList = new DataTable();
        DataTable DTCondiment = new DataTable();        
        string RActive_Stauts = string.Empty;
        string RFlag2_Printer = string.Empty;
        /// <summary>
        /// Fills the printer modal for one condiment. It decodes the stored kitchenflag into
        /// checkbox states, names and shows the printers from PrinterLable, then opens the modal.
        /// ReadCondiment must return a row whose kitchenflag has at least 19 characters, or the
        /// indexing throws.
        /// </summary>
        public void LoadCondimentPrinterFlag(string Cmb_BranchName, string CondimentID)
        {
            
            DTCondiment = ObjSel.ReadCondiment(Cmb_BranchName, CondimentID);
            // A "0" is put in front to restore the 20-character layout that Flag2Value builds, so
            // index 1 is printer 19 and index 19 is printer 1. Because the front character is
            // always this "0", RPInven is "0" and chkPrinterInven ends up unchecked.
            RFlag2_Printer = "0" + DTCondiment.Rows[0]["kitchenflag"].ToString();
                char[] Flag2 = RFlag2_Printer.ToCharArray();
                string RPInven = RFlag2_Printer[0].ToString();
                string RP19 = RFlag2_Printer[1].ToString();
                string RP18 = RFlag2_Printer[2].ToString();
                string RP17 = RFlag2_Printer[3].ToString();
                string RP16 = RFlag2_Printer[4].ToString();
                string RP15 = RFlag2_Printer[5].ToString();
                string RP14 = RFlag2_Printer[6].ToString();
                string RP13 = RFlag2_Printer[7].ToString();
                string RP12 = RFlag2_Printer[8].ToString();
                string RP11 = RFlag2_Printer[9].ToString();
                string RP10 = RFlag2_Printer[10].ToString();
                string RP9 = RFlag2_Printer[11].ToString();
                string RP8 = RFlag2_Printer[12].ToString();
                string RP7 = RFlag2_Printer[13].ToString();
                string RP6 = RFlag2_Printer[14].ToString();
                string RP5 = RFlag2_Printer[15].ToString();
                string RP4 = RFlag2_Printer[16].ToString();
                string RP3 = RFlag2_Printer[17].ToString();
                string RP2 = RFlag2_Printer[18].ToString();
                string RP1 = RFlag2_Printer[19].ToString();
            
            // PrinterLable rows are read by position, so whenever any exist there must be at least
            // 19. Row 0 is printer 19 and row 18 is printer 1. The schema name is concatenated
            // into the query.
            string GetPrinterQry = "select id,PrinterNo,PrinterName,Visible  from  "+Cmb_BranchName + ".PrinterLable;";
            DTPrinterList = ObjCloudMain.GetData_DT(GetPrinterQry);
            if (DTPrinterList.Rows.Count > 0)
            {
                RPrintno19 = DTPrinterList.Rows[0]["Visible"].ToString();
                PrinterName19 = DTPrinterList.Rows[0]["PrinterName"].ToString();
                lblLPrinter19.Text = PrinterName19;
                // First pass: a Visible value of "0" hides the checkbox and its label.
                if (RPrintno19.Equals("0"))
                { chkRP19.Visible = false; lblLPrinter19.Visible = false; }
                else { chkRP19.Visible = true; lblLPrinter19.Visible = true; }
                RPrintno18 = DTPrinterList.Rows[1]["Visible"].ToString();
                PrinterName18 = DTPrinterList.Rows[1]["PrinterName"].ToString();
                lblLPrinter18.Text = PrinterName18;
                if (RPrintno18.Equals("0"))
                { chkRP18.Visible = false; lblLPrinter18.Visible = false; }
                else { chkRP18.Visible = true; lblLPrinter18.Visible = true; }
                RPrintno17 = DTPrinterList.Rows[2]["Visible"].ToString();
                PrinterName17 = DTPrinterList.Rows[2]["PrinterName"].ToString();
                lblLPrinter17.Text = PrinterName17;
                if (RPrintno17.Equals("0"))
                { chkRP17.Visible = false; lblLPrinter17.Visible = false; }
                else { chkRP17.Visible = true; lblLPrinter17.Visible = true; }
                RPrintno16 = DTPrinterList.Rows[3]["Visible"].ToString();
                PrinterName16 = DTPrinterList.Rows[3]["PrinterName"].ToString();
                lblLPrinter16.Text = PrinterName16;
                if (RPrintno16.Equals("0"))
                { chkRP16.Visible = false; lblLPrinter16.Visible = false; }
                else { chkRP16.Visible = true; lblLPrinter16.Visible = true; }
                RPrintno15 = DTPrinterList.Rows[4]["Visible"].ToString();
                PrinterName15 = DTPrinterList.Rows[4]["PrinterName"].ToString();
                lblLPrinter15.Text = PrinterName15;
                if (RPrintno15.Equals("0"))
                { chkRP15.Visible = false; lblLPrinter15.Visible = false; }
                else { chkRP15.Visible = true; lblLPrinter15.Visible = true; }
                RPrintno14 = DTPrinterList.Rows[5]["Visible"].ToString();
                PrinterName14 = DTPrinterList.Rows[5]["PrinterName"].ToString();
                lblLPrinter14.Text = PrinterName14;
                if (RPrintno14.Equals("0"))
                { chkRP14.Visible = false; lblLPrinter14.Visible = false; }
                else { chkRP14.Visible = true; lblLPrinter14.Visible = true; }
                RPrintno13 = DTPrinterList.Rows[6]["Visible"].ToString();
                PrinterName13 = DTPrinterList.Rows[6]["PrinterName"].ToString();
                lblLPrinter13.Text = PrinterName13;
                if (RPrintno13.Equals("0"))
                { chkRP13.Visible = false; lblLPrinter13.Visible = false; }
                else { chkRP13.Visible = false; lblLPrinter13.Visible = false; }
                RPrintno12 = DTPrinterList.Rows[7]["Visible"].ToString();
                PrinterName12 = DTPrinterList.Rows[7]["PrinterName"].ToString();
                lblLPrinter12.Text = PrinterName12;
                if (RPrintno12.Equals("0"))
                { chkRP12.Visible = false; lblLPrinter12.Visible = false; }
                else { chkRP12.Visible = true; lblLPrinter12.Visible = true; }
                RPrintno11 = DTPrinterList.Rows[8]["Visible"].ToString();
                PrinterName11 = DTPrinterList.Rows[8]["PrinterName"].ToString();
                lblLPrinter11.Text = PrinterName11;
                if (RPrintno11.Equals("0"))
                { chkRP11.Visible = false; lblLPrinter11.Visible = false; }
                else { chkRP11.Visible = true; lblLPrinter11.Visible = true; }
                RPrintno10 = DTPrinterList.Rows[9]["Visible"].ToString();
                PrinterName10 = DTPrinterList.Rows[9]["PrinterName"].ToString();
                lblLPrinter10.Text = PrinterName10;
                if (RPrintno10.Equals("0"))
                { chkRP10.Visible = false; lblLPrinter10.Visible = false; }
                else { chkRP10.Visible = true; lblLPrinter10.Visible = true; }
                RPrintno9 = DTPrinterList.Rows[10]["Visible"].ToString();
                PrinterName9 = DTPrinterList.Rows[10]["PrinterName"].ToString();
                lblLPrinter9.Text = PrinterName9;
                if (RPrintno9.Equals("0"))
                { chkRP9.Visible = false; lblLPrinter9.Visible = false; }
                else { chkRP9.Visible = true; lblLPrinter9.Visible = true; }
                RPrintno8 = DTPrinterList.Rows[11]["Visible"].ToString();
                PrinterName8 = DTPrinterList.Rows[11]["PrinterName"].ToString();
                lblLPrinter8.Text = PrinterName8;
                if (RPrintno8.Equals("0"))
                { chkRP8.Visible = false; lblLPrinter8.Visible = false; }
                else { chkRP8.Visible = false; lblLPrinter8.Visible = false; }
                RPrintno7 = DTPrinterList.Rows[12]["Visible"].ToString();
                PrinterName7 = DTPrinterList.Rows[12]["PrinterName"].ToString();
                lblLPrinter7.Text = PrinterName7;
                if (RPrintno7.Equals("0"))
                { chkRP7.Visible = false; lblLPrinter7.Visible = false; }
                else { chkRP7.Visible = true; lblLPrinter7.Visible = true; }
                RPrintno6 = DTPrinterList.Rows[13]["Visible"].ToString();
                PrinterName6 = DTPrinterList.Rows[13]["PrinterName"].ToString();
                lblLPrinter6.Text = PrinterName6;
                if (RPrintno6.Equals("0"))
                { chkRP6.Visible = false; lblLPrinter6.Visible = false; }
                else { chkRP6.Visible = true; lblLPrinter6.Visible = true; }
                RPrintno5 = DTPrinterList.Rows[14]["Visible"].ToString();
                PrinterName5 = DTPrinterList.Rows[14]["PrinterName"].ToString();
                lblLPrinter5.Text = PrinterName5;
                if (RPrintno5.Equals("0"))
                { chkRP5.Visible = false; lblLPrinter5.Visible = false; }
                else { chkRP5.Visible = true; lblLPrinter5.Visible = true; }
                RPrintno4 = DTPrinterList.Rows[15]["Visible"].ToString();
                PrinterName4 = DTPrinterList.Rows[15]["PrinterName"].ToString();
                lblLPrinter4.Text = PrinterName4;
                if (RPrintno4.Equals("0"))
                { chkRP4.Visible = false; lblLPrinter4.Visible = false; }
                else { chkRP4.Visible = true; lblLPrinter4.Visible = true; }
                RPrintno3 = DTPrinterList.Rows[16]["Visible"].ToString();
                PrinterName3 = DTPrinterList.Rows[16]["PrinterName"].ToString();
                lblLPrinter3.Text = PrinterName3;
                if (RPrintno3.Equals("0"))
                { chkRP3.Visible = false; lblLPrinter3.Visible = false; }
                else { chkRP3.Visible = true; lblLPrinter3.Visible = true; }
                RPrintno2 = DTPrinterList.Rows[17]["Visible"].ToString();
                PrinterName2 = DTPrinterList.Rows[17]["PrinterName"].ToString();
                lblLPrinter2.Text = PrinterName2;
                if (RPrintno2.Equals("0"))
                { chkRP2.Visible = false; lblLPrinter2.Visible = false; }
                else { chkRP2.Visible = true; lblLPrinter2.Visible = true; }
                RPrintno1 = DTPrinterList.Rows[18]["Visible"].ToString();
                PrinterName1 = DTPrinterList.Rows[18]["PrinterName"].ToString();
                lblLPrinter1.Text = PrinterName1;
                if (RPrintno1.Equals("0"))
                { chkRP1.Visible = false; lblLPrinter1.Visible = false; }
                else { chkRP1.Visible = true; lblLPrinter1.Visible = true; }

            }
            
            if (RPInven.Equals("1"))
            { chkPrinterInven.Checked = true; }
            else { chkPrinterInven.Checked = false; }



            // The second pass decides the final state. A Visible value of "1" shows the printer
            // and checks it from its flag character, and any other value hides it. If PrinterLable
            // returned no rows, the RPrintno fields are still null and these Equals calls throw,
            // so that table must not be empty.
            if (RPrintno19.Equals("1"))
            {

                if (RP19.Equals("1"))
                {
                    chkRP19.Checked = true; chkRP19.Visible = true; lblLPrinter19.Visible = true;
                }
                else { chkRP19.Checked = false; chkRP19.Visible = true; lblLPrinter19.Visible = true; }

            }
            else
            { chkRP19.Visible = false; lblLPrinter19.Visible = false; }

            if (RPrintno18.Equals("1"))
            {
                if (RP18.Equals("1"))
                { chkRP18.Checked = true; chkRP18.Visible = true; lblLPrinter18.Visible = true; }
                else { chkRP18.Checked = false; chkRP18.Visible = true; lblLPrinter18.Visible = true; }
            }
            else
            { chkRP18.Visible = false; lblLPrinter18.Visible = false; }


            if (RPrintno17.Equals("1"))
            {
                if (RP17.Equals("1"))
                { chkRP17.Checked = true; chkRP17.Visible = true; lblLPrinter17.Visible = true; }
                else { chkRP17.Checked = false; chkRP17.Visible = true; lblLPrinter17.Visible = true; }
            }
            else
            { chkRP17.Visible = false; lblLPrinter17.Visible = false; }

            if (RPrintno16.Equals("1"))
            {
                if (RP16.Equals("1"))
                { chkRP16.Checked = true; chkRP16.Visible = true; lblLPrinter16.Visible = true; }
                else { chkRP16.Checked = false; chkRP16.Visible = true; lblLPrinter16.Visible = true; }
            }
            else
            { chkRP16.Visible = false; lblLPrinter16.Visible = false; }

            if (RPrintno15.Equals("1"))
            {
                if (RP15.Equals("1"))
                { chkRP15.Checked = true; }
                else { chkRP15.Checked = false; chkRP15.Visible = true; lblLPrinter15.Visible = true; }
            }
            else
            { chkRP15.Visible = false; lblLPrinter15.Visible = false; }

            if (RPrintno14.Equals("1"))
            {
                if (RP14.Equals("1"))
                { chkRP14.Checked = true; chkRP14.Visible = true; lblLPrinter14.Visible = true; }
                else { chkRP14.Checked = false; chkRP14.Visible = true; lblLPrinter14.Visible = true; }
            }
            else
            { chkRP14.Visible = false; lblLPrinter14.Visible = false; }

            if (RPrintno13.Equals("1"))
            {
                if (RP13.Equals("1"))
                { chkRP13.Checked = true; chkRP13.Visible = true; lblLPrinter13.Visible = true; }
                else { chkRP13.Checked = false; chkRP13.Visible = true; lblLPrinter13.Visible = true; }
            }
            else
            { chkRP13.Visible = false; lblLPrinter13.Visible = false; }

            if (RPrintno12.Equals("1"))
            {
                if (RP12.Equals("1"))
                { chkRP12.Checked = true; chkRP12.Visible = true; lblLPrinter12.Visible = true; }
                else { chkRP12.Checked = false; chkRP12.Visible = true; lblLPrinter12.Visible = true; }
            }
            else
            { chkRP12.Visible = false; lblLPrinter12.Visible = false; }

            if (RPrintno11.Equals("1"))
            {
                if (RP11.Equals("1"))
                { chkRP11.Checked = true; chkRP11.Visible = true; lblLPrinter11.Visible = true; }
                else { chkRP11.Checked = false; chkRP11.Visible = true; lblLPrinter11.Visible = true; }
            }
            else
            { chkRP11.Visible = false; lblLPrinter11.Visible = false; }

            if (RPrintno10.Equals("1"))
            {
                if (RP10.Equals("1"))
                { chkRP10.Checked = true; chkRP10.Visible = true; lblLPrinter10.Visible = true; }
                else { chkRP10.Checked = false; chkRP10.Visible = true; lblLPrinter10.Visible = true; }
            }
            else
            { chkRP10.Visible = false; lblLPrinter10.Visible = false; }

            if (RPrintno9.Equals("1"))
            {
                if (RP9.Equals("1"))
                { chkRP9.Checked = true; chkRP9.Visible = true; lblLPrinter9.Visible = true; ; }
                else { chkRP9.Checked = false; chkRP9.Visible = true; lblLPrinter9.Visible = true; }
            }
            else
            { chkRP9.Visible = false; lblLPrinter9.Visible = false; }

            if (RPrintno8.Equals("1"))
            {
                if (RP8.Equals("1"))
                { chkRP8.Checked = true; chkRP8.Visible = true; lblLPrinter8.Visible = true; }
                else { chkRP8.Checked = false; chkRP8.Visible = true; lblLPrinter8.Visible = true; }
            }
            else
            { chkRP8.Visible = false; lblLPrinter8.Visible = false; }

            if (RPrintno7.Equals("1"))
            {
                if (RP7.Equals("1"))
                { chkRP7.Checked = true; chkRP7.Visible = true; lblLPrinter7.Visible = true; }
                else { chkRP7.Checked = false; chkRP7.Visible = true; lblLPrinter7.Visible = true; }
            }
            else
            { chkRP7.Visible = false; lblLPrinter7.Visible = false; }

            if (RPrintno6.Equals("1"))
            {
                if (RP6.Equals("1"))
                { chkRP6.Checked = true; chkRP6.Visible = true; lblLPrinter6.Visible = true; }
                else { chkRP6.Checked = false; chkRP6.Visible = true; lblLPrinter6.Visible = true; }
            }
            else
            { chkRP6.Visible = false; lblLPrinter6.Visible = false; }

            if (RPrintno5.Equals("1"))
            {
                if (RP5.Equals("1"))
                { chkRP5.Checked = true; chkRP5.Visible = true; lblLPrinter5.Visible = true; }
                else { chkRP5.Checked = false; chkRP5.Visible = true; lblLPrinter5.Visible = true; }
            }
            else
            { chkRP5.Visible = false; lblLPrinter5.Visible = false; }

            if (RPrintno4.Equals("1"))
            {
                if (RP4.Equals("1"))
                { chkRP4.Checked = true; chkRP4.Visible = true; lblLPrinter4.Visible = true; }
                else { chkRP4.Checked = false; chkRP4.Visible = true; lblLPrinter4.Visible = true; }
            }
            else
            { chkRP4.Visible = false; lblLPrinter4.Visible = false; }

            if (RPrintno3.Equals("1"))
            {
                if (RP3.Equals("1"))
                { chkRP3.Checked = true; chkRP3.Visible = true; lblLPrinter3.Visible = true;}
                else { chkRP3.Checked = false; chkRP3.Visible = true; lblLPrinter3.Visible = true; }
            }
            else
            { chkRP3.Visible = false; lblLPrinter3.Visible = false; }

            if (RPrintno2.Equals("1"))
            {
                if (RP2.Equals("1"))
                { chkRP2.Checked = true; chkRP2.Visible = true; lblLPrinter2.Visible = true; }
                else { chkRP2.Checked = false; chkRP2.Visible = true; lblLPrinter2.Visible = true; }
            }
            else
            { chkRP2.Visible = false; lblLPrinter2.Visible = false; }

            if (RPrintno1.Equals("1"))
            {
                if (RP1.Equals("1"))
                { chkRP1.Checked = true; chkRP1.Visible = true; lblLPrinter1.Visible = true; }
                else { chkRP1.Checked = false; chkRP1.Visible = true; lblLPrinter1.Visible = true; }
            }
            else
            { chkRP1.Visible = false; lblLPrinter1.Visible = false; }            

            // The script carries its own script tags, so addScriptTags is false; it shows
            // KitchenFlagModal by setting its display style.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "ModalView",
                "<script> var modal = document.getElementById('KitchenFlagModal');modal.style.display = 'block';</script>", false);



        }


        

        /// <summary>
        /// Flag2Value reads the checkboxes, so it has to run before ResetCheckboxCP clears them.
        /// </summary>
        protected void btnSavePrinter_Click(object sender, EventArgs e)
        {
            Flag2Value();
            ResetCheckboxCP();
        }

        /// <summary>
        /// Shape of the JSON held in hdnPath. Json.NET fills dbPath from a property of that name,
        /// matching case-insensitively when there is no exact match.
        /// </summary>
        public class Root
        {
            public string dbPath { get; set; }
        }


    }
}
