/*
 * Handles the inventory search popup and the branch setup run by ActiveCall on the InventoryMaster
 * page. A change of search type shows the modal list again and clears the grid. A group dropdown
 * change maps search indexes 8 to 12 onto one of five group columns and lists the matching
 * inventory of the resolved branch database. ActiveCall works out the user's active branch, stores
 * page rights and the inventory license flag in session, and then either fills the page's lookups
 * and captions for that branch or redirects to the denied page. These methods share page fields
 * such as BranchAlias, Cmb_BranchName and DT, and ReadScalarValue reads single values with
 * parameters.
 */
#region NameSpaces

using CLS_BL;
using CLS_DL;
using log4net;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

#endregion

namespace MILALIX
{
    public partial class InventoryMaster : System.Web.UI.Page
    {
        #region UseinBranch

        /// <summary>
        /// Registers the ShowModalInventoryList startup script so the inventory list modal is shown
        /// again once this postback renders, and then clears the grid for the newly chosen search
        /// type.
        /// </summary>
        protected void cmbSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryList();", true);
            // Resolves BranchAlias, the database name used by later queries. If the branch combo
            // is visible, the text "HQ" maps to Session["Branch_HQ"] and any other text is turned
            // into an alias by GetBranchRealValue. If the combo is hidden, the HQ value is used.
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
                    // Cmb_BranchName keeps the looked-up alias as a page field as well; ActiveCall
                    // later writes this field into browser localStorage.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            // Indexes 1, 3, 5 and 6 enable the search box and empty the grid, 2 and 4 only empty
            // the grid, and 7 clears the search text and empties the grid. Any other index leaves
            // the grid as it is. This handler only ever enables txtSearchVal and never disables
            // it.
            if (cmbSearch.SelectedIndex == 1)
            {
                txtSearchVal.Enabled = true;
                grdInventoryView.DataSource = null;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                grdInventoryView.DataSource = null;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 3)
            {
                txtSearchVal.Enabled = true;
                grdInventoryView.DataSource = null;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 4)
            {
                grdInventoryView.DataSource = null;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 5)
            {
                txtSearchVal.Enabled = true;
                grdInventoryView.DataSource = null;
                grdInventoryView.DataBind();
            }
            // These are plain ifs instead of else-ifs, but SelectedIndex has one value, so at most
            // one branch of the whole chain runs.
            if (cmbSearch.SelectedIndex == 6)
            {

                txtSearchVal.Enabled = true;
                grdInventoryView.DataSource = null;
                grdInventoryView.DataBind();
            }
            if (cmbSearch.SelectedIndex == 7)
            {
                txtSearchVal.Text = "";
                grdInventoryView.DataSource = null;
                grdInventoryView.DataBind();
            }
        }
        /// <summary>
        /// Group searches are driven by cmbSearch: index 8 maps to column group1, 9 to group2, and
        /// so on up to 12 for group5, and the trimmed text of txtSearchVal is the filter. With any
        /// other index this change does nothing.
        /// </summary>
        protected void cmbSGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbSearch.SelectedIndex == 8)
            {
               
                string groupname = "group1";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }

            if (cmbSearch.SelectedIndex == 9)
            {
              
                string groupname = "group2";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            if (cmbSearch.SelectedIndex == 10)
            {
              
                string groupname = "group3";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            if (cmbSearch.SelectedIndex == 11)
            {
             
                string groupname = "group4";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
            if (cmbSearch.SelectedIndex == 12)
            {
               
                string groupname = "group5";
                LoadGroupDetail(groupname, txtSearchVal.Text.ToString().Trim());
            }
        }
        /// <summary>
        /// Queries the branch database for inventory rows whose given group column contains
        /// SearchText, and binds the result to grdInventoryView. groupname is placed into the SQL
        /// as a column name, so it must name a column of the inventory table. SearchText is passed
        /// as a parameter.
        /// </summary>
        public void LoadGroupDetail(string groupname, string SearchText)
        {
            // Uses the same branch resolution as cmbSearch_SelectedIndexChanged, so the search
            // runs against the branch currently chosen in cmbBranches.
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
            
            // When checked, only rows with active not equal to 0 are kept; when unchecked, only
            // rows with active equal to 0 are kept. The query has no mode that returns both.
            if (chkActiveonly.Checked == true)
            {
                sActive = " and I.active <> 0";
            }
            else
            {
                sActive = " and I.active = 0";
            }
            // Joins each inventory row to its category and to its cost-average rows. OnHandICA
            // sums pquantity minus (CutQuantity plus RetailQty) over the joined cost-average rows,
            // and GROUP BY inventoryid collapses them to one row per item. LIKE with CONCAT('%',
            // value, '%') is a substring match, so "ab" matches both "tab" and "abc".
            string SQLLoadInventory = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                                      " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid where   I.{1} like  CONCAT('%',@SearchText,'%')   " + sActive +
                                      "    group by I.inventoryid";
            // {0} becomes the branch database and {1} the group column. For example, BranchAlias
            // "br1" and groupname "group2" give "from br1.inventory ... where I.group2 like ...".
            string strQuery = string.Format(SQLLoadInventory, BranchAlias, groupname);
            MySql.Data.MySqlClient.MySqlParameter[] para = new MySql.Data.MySqlClient.MySqlParameter[]
                   {
                      new MySql.Data.MySqlClient.MySqlParameter("@SearchText",  SearchText.ToString().Trim()),
                   };
            // DT is a shared page field, so this result replaces whatever DT held before,
            // including page-rights data loaded by ActiveCall.
            DT = ObjMain.NewGetData_DT(strQuery, para);
            grdInventoryView.DataSource = DT;
            grdInventoryView.DataBind();
        }
        /// <summary>
        /// Sets up the page for the user's active branch. It resolves the branch alias, selects
        /// that branch in cmbBranches, loads page rights and the license flag into session, and
        /// then either loads the branch's lookups or redirects. cmbBranches must already hold its
        /// items, because FindByText returns null when no item has the text and setting Selected on
        /// it would then throw.
        /// </summary>
        public void ActiveCall()
        {
            string cd_branchId = ReadScalarValue("select DefaultBranch from portaldb.companymaster where cm_id = @cm_id;",
                new MySql.Data.MySqlClient.MySqlParameter("@cm_id", Session["CM_ID"]?.ToString()));

            // The user's stored active branch alias comes first. ReadScalarValue returns "" both
            // when no row is found and when the value is NULL.
            string ActiveCall = "select ActiveValue from portaldb.usermaster  where Userid=@userid ";
            ActiveCallvalue = ReadScalarValue(ActiveCall, new MySql.Data.MySqlClient.MySqlParameter("@userid", Session["UserId"].ToString()));

            // If the user has no stored alias, the company's IsHQ flag decides the fallback: "1"
            // uses GetHQ and "0" uses GETBrachAlias8. Any other IsHQ value leaves ActiveCallvalue
            // as "".
            if (ActiveCallvalue == "")
            {
                string ActiveCall1 = "select IsHQ from  portaldb.companymaster where cm_id=@cm_id ;";
                string ActiveCallbranchhq = Convert.ToString(ReadScalarValue(ActiveCall1, new MySql.Data.MySqlClient.MySqlParameter("@cm_id", Session["CM_ID"]?.ToString())));

                if (ActiveCallbranchhq == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());

                }
                else if (ActiveCallbranchhq == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }
            }

            cd_BranchAlias = ActiveCallvalue;
            // Turns the alias into the full name shown in cmbBranches. Only the exact text "HQ"
            // takes the HQ path.
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                // For a non-HQ branch, the full name, the real alias in Cmb_BranchName and
                // Branchidval are all resolved here. On the HQ path none of them is set in this
                // method, so they keep whatever values the page fields already held.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }
            // Page rights are read for Branchidval when it has a value; otherwise
            // Session["Fistbranch"] is used as the branch id.
            if (Branchidval != "")
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }
            // The four rights flags are copied into fields and session only when a rights row
            // exists. With no row, the session keeps any earlier values.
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

            //getting licence details

            Rcd_id = ReadScalarValue("select cd_id from portaldb.companydetails where cd_branchid=@branchid and cd_branchalias=@branchalias;",
                new MySql.Data.MySqlClient.MySqlParameter("@branchid", cmbBranches.SelectedItem.Value),
                new MySql.Data.MySqlClient.MySqlParameter("@branchalias", ActiveCallvalue ?? ""));

            // License lookup chain: cd_id is found from the selected combo value and the alias,
            // portaltypeid from cd_id, and then the license row from portaltypeid. A missing step
            // yields "", which is passed on to the next query.
            RPortalid = ReadScalarValue("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;",
                new MySql.Data.MySqlClient.MySqlParameter("@cd_id", Rcd_id ?? ""));

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            // With no license row, Session["L_Inventory"] is left unchanged and may still be null.
            if (DtLicense.Rows.Count > 0)
            {
                L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();
                Session["L_Inventory"] = L_Inventory;
            }



            // The checks short-circuit from left to right, so Session["Page_Acess"] is read only
            // when an inventory license value exists and is not "N". This branch is taken when the
            // license is absent or "N", or when page access is "N".
            if (Session["L_Inventory"] == null || Session["L_Inventory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                // Even without license or page access, a user whose selected branch is HQ still
                // gets the page loaded; any other branch is redirected to DeniedPage.aspx.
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
                    string checkdb = ReadScalarValue("select IsWebOrderApp from portaldb.companydetails where  cd_branchAlias=@branchalias;",
                        new MySql.Data.MySqlClient.MySqlParameter("@branchalias", BranchAlias ?? ""));
                    // For web-order branches, the row counts of Inventory and priceflag are
                    // compared as strings. If they differ, for example "120" against "118",
                    // INS_PriceFlage and then INS_WebStock run for the branch. If the
                    // companydetails row is missing, checkdb is "", so this block is skipped.
                    if (checkdb.Equals("Y"))
                    {
                        string inventorycount = string.Empty;
                        string PriceflagCount = string.Empty;
                        string sql = "Select count(*) as InventoryRows from {0}.Inventory; ";
                        string strQuery = string.Format(sql, BranchAlias);
                        inventorycount = ObjMain.ExecuteScalar(strQuery);
                        string sql1 = "Select count(*) as PriceflagRows from {0}.priceflag; ";
                        string strQuery1 = string.Format(sql1, BranchAlias);
                        PriceflagCount = ObjMain.ExecuteScalar(strQuery1);
                        if (inventorycount != PriceflagCount)
                        {
                            INS_PriceFlage(BranchAlias);
                            INS_WebStock(BranchAlias);
                        }

                    }
                    // Every lookup loader below takes the BranchAlias resolved above, so they must
                    // stay after that resolution.
                    txtEffectiveDt.Text = Curr_DateOnly;
                    LoadGrp1(BranchAlias);
                    LoadGrp2(BranchAlias);
                    LoadGrp3(BranchAlias);
                    LoadGrp4(BranchAlias);
                    LoadGrp5(BranchAlias);
                    LoadCategoryList(BranchAlias);
                    LoadUnits(BranchAlias);
                    LoadTaxLables();
                    LoadPriceCaptionHeader(BranchAlias);
                    LoadTakeawayCharge(BranchAlias);
                    LoadPrinterValue();
                    lblclientname.Text = Session["CM_ID"].ToString();
                    lblstorename.Text = BranchAlias;
                    Session["BranchFullName"] = BranchFullName;
                    lblSelectedBranchCaption1.Text = BranchFullName;
                    lblSelctedBranchCaption2.Text = BranchFullName;

                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "ActiveSession5", "javascript:GetActiveSession5();", true);
                    // Session["BranchDB"] holds the current branch database for later requests.
                    // The HTML-encoded Cmb_BranchName is written to localStorage under
                    // 'Initialbranch'; on this HQ path, Cmb_BranchName is the page field's earlier
                    // value.
                    Session["BranchDB"] = BranchAlias;
                    var BranchName = Server.HtmlEncode(Cmb_BranchName);
                    var jsScript = "localStorage.setItem('Initialbranch', '" + BranchName + "');";

                    ScriptManager.RegisterStartupScript(this, this.GetType(), "SetLocalStorage", jsScript, true);

                    string strgroup1 = "select inivalue from " + BranchAlias + ".weborderinginisetting where id =82;";
                    string strShowGroup1 = ObjMain.ExecuteScalar(strgroup1);
                    string DbName = Session["BranchDB"] != null ? Session["BranchDB"].ToString() : "";
                    // Passes the branch database name from session to the client-side
                    // Loadunitpricelable function.
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "LoadUnitPriceLable", "Loadunitpricelable('" + DbName + "');", true);

                    // The form starts in add mode: update and delete are hidden and the inventory
                    // id field cannot be edited.
                    btnUpdateInv.Visible = false;
                    btnDelete.Visible = false;
                    txtReadInventroyId.Enabled = false;
                    txtReadInventroyId.CssClass = "form-control";
                    // Price captions are read in two steps: the header id is found from the text
                    // of cmbPriceTypeCaption, and then the caption for slots 1 to 4 is read for
                    // that id. A caption "Retail" shows as "Price 1 ( Retail )" in the label and
                    // as "Retail" in the text box.
                    lblPrice1.InnerText = "Price 1 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1") + " )";
                    txtCaptionPrice1.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1");
                    //
                    lblPrice2.InnerText = "Price 2 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2") + " )";
                    txtCaptionPrice2.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2");
                    //
                    lblPrice3.InnerText = "Price 3 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3") + " )";
                    txtCaptionPrice3.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3");
                    //
                    lblPrice4.InnerText = "Price 4 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4") + " )";
                    txtCaptionPrice4.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4");


                    lblclientname.Text = Session["CM_ID"].ToString();
                    lblstorename.Text = BranchAlias;

                    // Called last, after all lookups and captions for BranchAlias are loaded.
                    UPDATEBRANCH(BranchAlias);

                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }
            else
            {
                // Normal path for a licensed user with page access: BranchAlias is resolved from
                // the combo in the same way as in the search handlers.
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


                // Without write access, submit and delete are disabled. Session["Write_Acess"]
                // must hold a value by this point, either from the rights row above or from an
                // earlier request.
                if (Session["Write_Acess"].ToString() == "N")
                {

                    btnSubmit.CssClass = "btn btn-primary";
                    btnSubmit.Enabled = false;
                    btnDelete.Enabled = false;
                }
                else
                {

                }

                string checkdb = ReadScalarValue("select IsWebOrderApp from portaldb.companydetails where  cd_branchAlias=@branchalias;",
                    new MySql.Data.MySqlClient.MySqlParameter("@branchalias", BranchAlias ?? ""));
                // Same priceflag and web-stock check as on the HQ-only path: both inserts run only
                // when the two table counts differ.
                if (checkdb.Equals("Y"))
                {
                    string inventorycount = string.Empty;
                    string PriceflagCount = string.Empty;
                    string sql = "Select count(*) as InventoryRows from {0}.Inventory; ";
                    string strQuery = string.Format(sql, BranchAlias);
                    inventorycount = ObjMain.ExecuteScalar(strQuery);
                    string sql1 = "Select count(*) as PriceflagRows from {0}.priceflag; ";
                    string strQuery1 = string.Format(sql1, BranchAlias);
                    PriceflagCount = ObjMain.ExecuteScalar(strQuery1);
                    if (inventorycount != PriceflagCount)
                    {
                        INS_PriceFlage(BranchAlias);
                        INS_WebStock(BranchAlias);
                    }

                }
                // Loads the same lookups as the HQ-only path. Here LoadPriceCaptionHeader runs
                // before LoadTaxLables, and LoadTakeawayCharge runs last.
                txtEffectiveDt.Text = Curr_DateOnly;
                LoadGrp1(BranchAlias);
                LoadGrp2(BranchAlias);
                LoadGrp3(BranchAlias);
                LoadGrp4(BranchAlias);
                LoadGrp5(BranchAlias);
                LoadCategoryList(BranchAlias);
                LoadUnits(BranchAlias);
                LoadPriceCaptionHeader(BranchAlias);
                LoadTaxLables();
                LoadPrinterValue();
                LoadTakeawayCharge(BranchAlias);

                lblclientname.Text = Session["CM_ID"].ToString();
                lblstorename.Text = BranchAlias;
                BranchFullName = cmbBranches.SelectedItem.Text;
                Session["BranchFullName"] = BranchFullName;
                lblSelectedBranchCaption1.Text = BranchFullName;
                lblSelctedBranchCaption2.Text = BranchFullName;

                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "ActiveSession5", "javascript:GetActiveSession5();", true);
                // Same session and localStorage setup as above. Here Cmb_BranchName has just been
                // set when a non-HQ branch is selected.
                Session["BranchDB"] = BranchAlias;
                var BranchName = Server.HtmlEncode(Cmb_BranchName);
                var jsScript = "localStorage.setItem('Initialbranch', '" + BranchName + "');";

                ScriptManager.RegisterStartupScript(this, this.GetType(), "SetLocalStorage", jsScript, true);

                string strgroup1 = "select inivalue from " + BranchAlias + ".weborderinginisetting where id =82;";
                string strShowGroup1 = ObjMain.ExecuteScalar(strgroup1);
                string DbName = Session["BranchDB"] != null ? Session["BranchDB"].ToString() : "";
                ScriptManager.RegisterStartupScript(this, this.GetType(), "LoadUnitPriceLable", "Loadunitpricelable('" + DbName + "');", true);

                btnUpdateInv.Visible = false;
                btnDelete.Visible = false;
                txtReadInventroyId.Enabled = false;
                txtReadInventroyId.CssClass = "form-control";
                // Same two-step caption lookup for price slots 1 to 4, based on the current text
                // of cmbPriceTypeCaption.
                lblPrice1.InnerText = "Price 1 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1") + " )";
                txtCaptionPrice1.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1");
                //
                lblPrice2.InnerText = "Price 2 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2") + " )";
                txtCaptionPrice2.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2");
                //
                lblPrice3.InnerText = "Price 3 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3") + " )";
                txtCaptionPrice3.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3");
                //
                lblPrice4.InnerText = "Price 4 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4") + " )";
                txtCaptionPrice4.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4");


                UPDATEBRANCH(BranchAlias);
            }
            // Runs after either path unless Response.Redirect has ended the request. The key
            // LoadUnitPriceLable1 differs from the key used earlier, so ScriptManager registers
            // this call as a second script rather than treating it as a duplicate.
            string DbName1 = BranchAlias != null ? BranchAlias.ToString() : "";
            ScriptManager.RegisterStartupScript(this, this.GetType(), "LoadUnitPriceLable1", "Loadunitpricelable('" + DbName1 + "');", true);
        }

        /// <summary>
        /// Returns the first column of the first row as a string, or "" when the table is null or
        /// has no rows. Convert.ToString turns a DBNull value into "" as well, so callers check
        /// against "" and never against null.
        /// </summary>
        private string ReadScalarValue(string sql, params MySql.Data.MySqlClient.MySqlParameter[] para)
        {
            DataTable dtScalar = ObjMain.NewGetData_DT(sql, para);
            if (dtScalar != null && dtScalar.Rows.Count > 0)
            {
                return Convert.ToString(dtScalar.Rows[0][0]);
            }
            return "";
        }
        #endregion UseinBranch

    }
}
