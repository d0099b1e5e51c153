/*
 * Loads one inventory item into an edit form, and handles branch changes and search resets on an
 * inventory page. All data comes from a per-branch MySQL schema whose name is formatted into each
 * query. ShowInventoryNew copies the first row of DTInvInfo into page fields and controls, turns
 * group, unit and price-caption names into ids so the dropdowns can be selected by value, and
 * decodes the Flag1 and Flag2 strings character by character into checkboxes. The branch handler
 * resolves the schema into BranchAlias or Cmb_BranchName, stores it in Session, checks page rights
 * and license, then fills the lookup lists for a new entry or redirects. ShowInventoryNew relies
 * on those lists already being filled, or each value lookup selects nothing.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MILALIX
{
    public partial class InventoryMaster : System.Web.UI.Page
    {
        //To Show Inventory
        public void ShowInventoryNew()
        {
            // Fills the edit form from DTInvInfo, reading only row 0, so the table must hold at
            // least one row and every column named below must exist. The browser is asked to run
            // disableDiv(). The registration is keyed by page type and "MyFun1", so a second block
            // with that key in the same request is ignored.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(Page, GetType(), "MyFun1", "disableDiv();", true);
            // The schema name comes from Session["Branch_HQ"] only when the branch full name is
            // exactly "HQ". Any other branch uses ActiveCallvalue as it stands, so that field must
            // already hold the schema name before this method runs.
            if (BranchFullName == "HQ")
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchAlias = ActiveCallvalue;
            }
            // Session["CM_ID"] must be set, because calling ToString on a missing key throws
            // NullReferenceException before any item data is shown.
            lblclientname.Text = Session["CM_ID"].ToString();
            // The store label shows the schema name that the queries below use, not the branch
            // display name.
            lblstorename.Text = BranchAlias;

            //Inventory General Information

            GInventoryID = DTInvInfo.Rows[0]["InventoryID"].ToString();
            // Every column is read with ToString, so a DBNull value becomes an empty string
            // instead of throwing, and later checks such as Equals("1") then find no match.
            GInventoryName = DTInvInfo.Rows[0]["InventoryName"].ToString();
            GDescription = DTInvInfo.Rows[0]["Description"].ToString();
            GCategoryID = DTInvInfo.Rows[0]["CategoryID"].ToString();
            GClass = DTInvInfo.Rows[0]["Class"].ToString();

            GUnit = DTInvInfo.Rows[0]["Unit"].ToString();
            // Prices are kept as text and later copied unchanged into the four price boxes, with
            // no numeric parsing or formatting.
            GPrice = DTInvInfo.Rows[0]["Price"].ToString();
            GPrice2 = DTInvInfo.Rows[0]["Price2"].ToString();
            GPrice3 = DTInvInfo.Rows[0]["Price3"].ToString();
            GPrice4 = DTInvInfo.Rows[0]["Price4"].ToString();

            GGroup1 = DTInvInfo.Rows[0]["Group1"].ToString();
            // The item row stores each of the five groups by name, but the group dropdowns use ids
            // as item values. Each name is therefore trimmed, escaped with
            // MySqlHelper.EscapeString and looked up in the matching groupN table of the branch
            // schema. The id found is matched against its dropdown further down.
            string S_Search = "select Groupid from {0}.group1  where GroupName='{1}' ;";
            string SQ_S_Search = string.Format(S_Search, BranchAlias, MySql.Data.MySqlClient.MySqlHelper.EscapeString(GGroup1.ToString().Trim()));
            // Group ids are read through ObjMain, while the image, price caption and unit lookups
            // further down go through ObjCloudMain.
            GroupID1 = ObjMain.ExecuteScalar(SQ_S_Search);
            GGroup2 = DTInvInfo.Rows[0]["Group2"].ToString();
            string Str_C = "select Groupid from {0}.group2  where GroupName='{1}';";
            string SQ_Ins_C = string.Format(Str_C, BranchAlias, MySql.Data.MySqlClient.MySqlHelper.EscapeString(GGroup2.ToString().Trim()));
            GroupID2 = ObjMain.ExecuteScalar(SQ_Ins_C);
            GGroup3 = DTInvInfo.Rows[0]["Group3"].ToString();
            string Str_D = "select Groupid from {0}.group3  where GroupName='{1}';";
            string SQ_Ins_D = string.Format(Str_D, BranchAlias, MySql.Data.MySqlClient.MySqlHelper.EscapeString(GGroup3.ToString().Trim()));
            GroupID3 = ObjMain.ExecuteScalar(SQ_Ins_D);
            GGroup4 = DTInvInfo.Rows[0]["Group4"].ToString();
            string Str_E = "select Groupid from {0}.group4  where GroupName='{1}';";
            string SQ_Ins_E = string.Format(Str_E, BranchAlias, MySql.Data.MySqlClient.MySqlHelper.EscapeString(GGroup4.ToString().Trim()));
            GroupID4 = ObjMain.ExecuteScalar(SQ_Ins_E);
            GGroup5 = DTInvInfo.Rows[0]["Group5"].ToString();
            // Group5 repeats the same name-to-id lookup, so showing one item costs five separate
            // scalar queries for the groups alone.
            string Str_F = "select Groupid from {0}.group5  where GroupName='{1}';";
            string SQ_Ins_F = string.Format(Str_F, BranchAlias, MySql.Data.MySqlClient.MySqlHelper.EscapeString(GGroup5.ToString().Trim()));
            GroupID5 = ObjMain.ExecuteScalar(SQ_Ins_F);
            // Flag1 and Flag2 are positional strings of '0' and '1' characters. They are kept
            // whole here and decoded index by index further down.
            GFlag1 = DTInvInfo.Rows[0]["Flag1"].ToString();
            GFlag2 = DTInvInfo.Rows[0]["Flag2"].ToString();
            GReorderLevel = DTInvInfo.Rows[0]["ReorderLevel"].ToString();
            GMaximumLevel = DTInvInfo.Rows[0]["MaxiumLevel"].ToString();
            GSafetyLevel = DTInvInfo.Rows[0]["SafetyLevel"].ToString();
            // Active is kept as text. The check further down treats "True", "1" or "-1" as active
            // and "False" or "0" as inactive.
            GActive = DTInvInfo.Rows[0]["Active"].ToString();
            sTakeAway = DTInvInfo.Rows[0]["Takeawayflag"].ToString();
            // The OutofStock column feeds sAvailable, which later drives ChkNotAvailable, so a "1"
            // here means the not-available box is ticked.
            sAvailable = DTInvInfo.Rows[0]["OutofStock"].ToString();
            sShowItem = DTInvInfo.Rows[0]["showitem"].ToString();
            sPromo = DTInvInfo.Rows[0]["Promo"].ToString();
            // This is a caption id. Further down it is turned into the caption name, and that name
            // is what selects the caption dropdown.
            sGWebPriceCaptionID = DTInvInfo.Rows[0]["webpricecaptionid"].ToString();
            Notes = DTInvInfo.Rows[0]["Notes"].ToString();
            txtNotes.Text = Notes;
            sProductRelationMain = DTInvInfo.Rows[0]["productrelationmain"].ToString();
            sProductRelationNotInculde = DTInvInfo.Rows[0]["productrelationnotinclude"].ToString();


            //Image Load

            string S_I_Search = "select substring( I.ImagePath,1) AS ImagePath from {0}.inventory as i  where inventoryid={1}";
            // The inventory id is formatted into the query without quotes, so it must be a plain
            // numeric value for the statement to parse.
            string SQ_Imp = string.Format(S_I_Search, BranchAlias, GInventoryID);
            // The image rows are bound to dtimg, replacing whatever that list showed for a
            // previous item.
            DTImageResult = ObjCloudMain.GetData_DT(SQ_Imp);
            dtimg.DataSource = DTImageResult;
            dtimg.DataBind();

            //Flag From Inventory Setting Active Status is True Or False
            if (sSpicy == "1")
            {
                // sSpicy, sChef, sBeef, sChicken and sPork are not assigned in this method, so
                // these boxes reflect whatever those fields held beforehand. Only sTakeAway comes
                // from the current row. Each box is ticked only for the exact string "1", and any
                // other value unticks it.
                chkSpicy.Checked = true;
            }
            else
            {
                chkSpicy.Checked = false;
            }
            if (sChef == "1")
            {
                chkChef.Checked = true;
            }
            else
            {
                chkChef.Checked = false;
            }
            if (sBeef == "1")
            {
                chkBeef.Checked = true;
            }
            else
            {
                chkBeef.Checked = false;
            }
            if (sChicken == "1")
            {
                chkChicken.Checked = true;
            }
            else
            {
                chkChicken.Checked = false;
            }
            if (sPork == "1")
            {
                chkPork.Checked = true;
            }
            else
            {
                chkPork.Checked = false;
            }
            if (sTakeAway == "1")
            {
                chkTA.Checked = true;
            }
            else
            {
                chkTA.Checked = false;
            }


            //Inventory Information Load into Individual Controls
            txtReadInventroyId.Text = GInventoryID;
            // The id box is shown but locked. Its text is read back later by the image path
            // lookup, so it must hold the id of the item being shown.
            txtReadInventroyId.Enabled = false;
            txtReadInventroyId.CssClass = "form-control";
            txtInventoryName.Text = GInventoryName;
            // The Extra tab copies of name and description are taken once at load time. This
            // method does not keep them in step with later edits.
            txtMName.Text = txtInventoryName.Text;      //For Extra
            txtDescription.Text = GDescription;
            txtMDesc.Text = txtDescription.Text;        //For Extra
            // FindByValue returns null when no item has the value, IndexOf(null) then gives -1,
            // and a SelectedIndex of -1 clears the selection. An unknown category or class
            // therefore leaves the dropdown unselected instead of throwing.
            cmbCategoryName.SelectedIndex = cmbCategoryName.Items.IndexOf(cmbCategoryName.Items.FindByValue(GCategoryID));
            cmbClass.SelectedIndex = cmbClass.Items.IndexOf(cmbClass.Items.FindByValue(GClass));

            string sSQL = "Select PriceCaptionName from {0}.WebPriceCaption where ID = {1} ; ";
            // The caption name that comes back, not the id, is used as the dropdown value. A match
            // therefore needs cmbPriceTypeCaption items whose values are caption names.
            string SQ_Imp_Web = string.Format(sSQL, BranchAlias, sGWebPriceCaptionID);
            RWebPriceCaptionID = ObjCloudMain.ExecuteScalar(SQ_Imp_Web);
            cmbPriceTypeCaption.SelectedIndex = cmbPriceTypeCaption.Items.IndexOf(cmbPriceTypeCaption.Items.FindByValue(RWebPriceCaptionID));

            string S_Q_Search = "select unitid from {0}.inventoryunits where Unit='{1}';";
            // The item stores its unit by name, while cmbUnits is keyed by unitid, so the escaped
            // name is looked up in inventoryunits first. For example, an item with Unit "Box"
            // selects the list entry whose value is the unitid of the "Box" row.
            string SQ_Invunit_Search = string.Format(S_Q_Search, BranchAlias, MySql.Data.MySqlClient.MySqlHelper.EscapeString(GUnit));
            RUnitids = ObjCloudMain.ExecuteScalar(SQ_Invunit_Search);
            cmbUnits.SelectedIndex = cmbUnits.Items.IndexOf(cmbUnits.Items.FindByValue(RUnitids));
            txtPrice1.Text = GPrice;
            txtPrice2.Text = GPrice2;
            txtPrice3.Text = GPrice3;
            txtPrice4.Text = GPrice4;
            // These selections work only after LoadGrp1 through LoadGrp5 have filled the lists for
            // the same branch, as the branch handler does. Otherwise each dropdown ends with no
            // selection.
            cmbGroup1.SelectedIndex = cmbGroup1.Items.IndexOf(cmbGroup1.Items.FindByValue(GroupID1));
            cmbGroup2.SelectedIndex = cmbGroup2.Items.IndexOf(cmbGroup2.Items.FindByValue(GroupID2));
            cmbGroup3.SelectedIndex = cmbGroup3.Items.IndexOf(cmbGroup3.Items.FindByValue(GroupID3));
            cmbGroup4.SelectedIndex = cmbGroup4.Items.IndexOf(cmbGroup4.Items.FindByValue(GroupID4));
            cmbGroup5.SelectedIndex = cmbGroup5.Items.IndexOf(cmbGroup5.Items.FindByValue(GroupID5));
            //Setting Flag Values in Extra Tab
            char[] Flags = GFlag1.ToCharArray();
            // Flag1 must hold at least eight characters, otherwise indexing throws
            // IndexOutOfRangeException. Position 0 is inventory, 1 is always, 2 to 5 are rates 6
            // down to 3, 6 is rate 1 and 7 is rate 2. For example, "10000011" sets ChkInventory,
            // ChkRate1 and ChkRate2 to "1" and the rest to "0".
            string ChkInventory = Flags[0].ToString();
            string ChkAlways = Flags[1].ToString();
            string ChkRate6 = Flags[2].ToString();
            string ChkRate5 = Flags[3].ToString();
            string ChkRate4 = Flags[4].ToString();
            string ChkRate3 = Flags[5].ToString();
            string ChkRate1 = Flags[6].ToString();
            string ChkRate2 = Flags[7].ToString();

            // The inventory bit drives two boxes, ChkKeyValueTax here and chk2InventoryCate next,
            // so both always show the same state after load.
            if (ChkInventory.Equals("1"))
            {
                ChkKeyValueTax.Checked = true;
            }
            else
            {
                ChkKeyValueTax.Checked = false;
            }
            if (ChkInventory.Equals("1"))
            {
                chk2InventoryCate.Checked = true;
            }
            else
            {
                chk2InventoryCate.Checked = false;
            }
            if (ChkAlways.Equals("1"))
            {
                chk2Always.Checked = true;
            }
            else
            {
                chk2Always.Checked = false;
            }
            if (ChkRate6.Equals("1"))
            {
                chk2TaxRate6.Checked = true;
            }
            else
            {
                chk2TaxRate6.Checked = false;
            }
            if (ChkRate5.Equals("1"))
            {
                chk2TaxRate5.Checked = true;
            }
            else
            {
                chk2TaxRate5.Checked = false;
            }
            if (ChkRate4.Equals("1"))
            {
                chk2TaxRate4.Checked = true;
            }
            else
            {
                chk2TaxRate4.Checked = false;
            }
            if (ChkRate3.Equals("1"))
            {
                chk2TaxRate3.Checked = true;
            }
            else
            {
                chk2TaxRate3.Checked = false;
            }
            // ChkRate1 feeds chk2GST here and chkTax2 further down, and ChkRate2 feeds chk2scvc
            // and chkTax1, so the numbering crosses between the two tabs. With the "10000011"
            // example, chk2GST, chk2scvc, chkTax2 and chkTax1 all end up ticked.
            if (ChkRate1.Equals("1"))
            {
                chk2GST.Checked = true;
            }
            else
            {
                chk2GST.Checked = false;
            }
            if (ChkRate2.Equals("1"))
            {
                chk2scvc.Checked = true;
            }
            else
            {
                chk2scvc.Checked = false;
            }

            // These checks use else-if with no final else. A value outside the listed strings,
            // such as the empty string from a null column, leaves the checkbox in whatever state
            // it already had.
            if (GActive == "True" || GActive.Equals("1") || GActive.Equals("-1"))
            {
                chkActiveStatus.Checked = true;
            }
            else if (GActive == "False" || GActive.Equals("0"))
            {
                chkActiveStatus.Checked = false;
            }
            if (sAvailable.Equals("1"))
            {
                ChkNotAvailable.Checked = true;
            }
            else if (sAvailable.Equals("0"))
            {
                ChkNotAvailable.Checked = false;
            }
            // ShowItem and the two product-relation flags follow the same rule: only "1" or "0"
            // changes the box, and any other value leaves it untouched.
            if (sShowItem.Equals("1"))
            {
                ChkShowItem.Checked = true;
            }
            else if (sShowItem.Equals("0"))
            {
                ChkShowItem.Checked = false;
            }
            if (sProductRelationMain.Equals("1"))
            {
                chkMainProductRelation.Checked = true;
            }
            else if (sProductRelationMain.Equals("0"))
            {
                chkMainProductRelation.Checked = false;
            }
            if (sProductRelationNotInculde.Equals("1"))
            {
                chkNotIncludeProductRelation.Checked = true;
            }
            else if (sProductRelationNotInculde.Equals("0"))
            {
                chkNotIncludeProductRelation.Checked = false;
            }
            // Promo uses a plain else instead, so any value other than "1", including an empty
            // one, unticks chkPromo.
            if (sPromo.Equals("1"))
            {
                chkPromo.Checked = true;
            }
            else
            {
                chkPromo.Checked = false;
            }
            // The main-tab tax boxes repeat the Flag1 decoding. Rates 6 and 5 go to chkTaxRate6
            // and chkTaxRate5, and rates 4 and 3 go to chkTax4 and chkTax3.
            if (ChkRate6.Equals("1"))
            {
                chkTaxRate6.Checked = true;
            }
            else
            {
                chkTaxRate6.Checked = false;
            }
            if (ChkRate5.Equals("1"))
            {
                chkTaxRate5.Checked = true;
            }
            else
            {
                chkTaxRate5.Checked = false;
            }
            if (ChkRate4.Equals("1"))
            {
                chkTax4.Checked = true;
            }
            else
            {
                chkTax4.Checked = false;
            }
            if (ChkRate3.Equals("1"))
            {
                chkTax3.Checked = true;
            }
            else
            {
                chkTax3.Checked = false;
            }
            if (ChkRate1.Equals("1"))
            {
                chkTax2.Checked = true;
            }
            else
            {
                chkTax2.Checked = false;
            }
            if (ChkRate2.Equals("1"))
            {
                chkTax1.Checked = true;
            }
            else
            {
                chkTax1.Checked = false;
            }

            //Extra Flag2 Check
            char[] ChkFlag2 = GFlag2.ToCharArray();
            // Flag2 must hold at least twenty characters, otherwise indexing throws
            // IndexOutOfRangeException. Position 0 is the second-invoice flag, and positions 1 to
            // 19 map to printers in reverse, so position k controls printer 20 minus k. For
            // example, a '1' at position 5 ticks chk2RP15, and a '1' at position 19 ticks chk2RP1.
            string Chk2Invoice2 = ChkFlag2[0].ToString();
            string Chk2RP19 = ChkFlag2[1].ToString();
            string Chk2RP18 = ChkFlag2[2].ToString();
            string Chk2RP17 = ChkFlag2[3].ToString();
            string Chk2RP16 = ChkFlag2[4].ToString();
            string Chk2RP15 = ChkFlag2[5].ToString();
            string Chk2RP14 = ChkFlag2[6].ToString();
            string Chk2RP13 = ChkFlag2[7].ToString();
            string Chk2RP12 = ChkFlag2[8].ToString();
            string Chk2RP11 = ChkFlag2[9].ToString();
            string Chk2RP10 = ChkFlag2[10].ToString();
            string Chk2RP9 = ChkFlag2[11].ToString();
            string Chk2RP8 = ChkFlag2[12].ToString();
            string Chk2RP7 = ChkFlag2[13].ToString();
            string Chk2RP6 = ChkFlag2[14].ToString();
            string Chk2RP5 = ChkFlag2[15].ToString();
            string Chk2RP4 = ChkFlag2[16].ToString();
            string Chk2RP3 = ChkFlag2[17].ToString();
            string Chk2RP2 = ChkFlag2[18].ToString();
            string Chk2RP1 = ChkFlag2[19].ToString();

            if (Chk2Invoice2.Equals("1"))
            {
                chk2Invoice2.Checked = true;
            }
            else
            {
                chk2Invoice2.Checked = false;
            }
            // For each printer, a '1' only ticks the box and leaves its visibility as it was. A
            // '0' unticks the box and then copies chkVPn.Checked into the visibility of both the
            // box and its lblLPrintern label. A printer whose chkVPn is unticked is hidden only
            // when this item does not have it set.
            if (Chk2RP19.Equals("1"))
            {
                chk2RP19.Checked = true;
            }
            else
            {
                if (chkVP19.Checked == true)
                {
                    chk2RP19.Checked = false;
                    chk2RP19.Visible = true;
                    lblLPrinter19.Visible = true;
                }
                else
                {
                    chk2RP19.Checked = false;
                    chk2RP19.Visible = false;
                    lblLPrinter19.Visible = false;
                }
            }
            if (Chk2RP18.Equals("1"))
            {
                chk2RP18.Checked = true;
            }
            else
            {
                if (chkVP18.Checked == true)
                {
                    chk2RP18.Checked = false;
                    chk2RP18.Visible = true;
                    lblLPrinter18.Visible = true;
                }
                else
                {
                    chk2RP18.Checked = false;
                    chk2RP18.Visible = false;
                    lblLPrinter18.Visible = false;
                }
            }
            if (Chk2RP17.Equals("1"))
            {
                chk2RP17.Checked = true;
            }
            else
            {
                if (chkVP17.Checked == true)
                {
                    chk2RP17.Checked = false;
                    chk2RP17.Visible = true;
                    lblLPrinter17.Visible = true;
                }
                else
                {
                    chk2RP17.Checked = false;
                    chk2RP17.Visible = false;
                    lblLPrinter17.Visible = false;
                }
            }
            if (Chk2RP16.Equals("1"))
            {
                chk2RP16.Checked = true;
            }
            else
            {
                if (chkVP16.Checked == true)
                {
                    chk2RP16.Checked = false;
                    chk2RP16.Visible = true;
                    lblLPrinter16.Visible = true;
                }
                else
                {
                    chk2RP16.Checked = false;
                    chk2RP16.Visible = false;
                    lblLPrinter16.Visible = false;
                }
            }
            if (Chk2RP15.Equals("1"))
            {
                chk2RP15.Checked = true;
            }
            else
            {
                if (chkVP15.Checked == true)
                {
                    chk2RP15.Checked = false;
                    chk2RP15.Visible = true;
                    lblLPrinter15.Visible = true;
                }
                else
                {
                    chk2RP15.Checked = false;
                    chk2RP15.Visible = false;
                    lblLPrinter15.Visible = false;
                }
            }
            if (Chk2RP14.Equals("1"))
            {
                chk2RP14.Checked = true;
            }
            else
            {
                if (chkVP14.Checked == true)
                {
                    chk2RP14.Checked = false;
                    chk2RP14.Visible = true;
                    lblLPrinter14.Visible = true;
                }
                else
                {
                    chk2RP14.Checked = false;
                    chk2RP14.Visible = false;
                    lblLPrinter14.Visible = false;
                }
            }
            if (Chk2RP13.Equals("1"))
            {
                chk2RP13.Checked = true;
            }
            else
            {
                if (chkVP13.Checked == true)
                {
                    chk2RP13.Checked = false;
                    chk2RP13.Visible = true;
                    lblLPrinter13.Visible = true;
                }
                else
                {
                    chk2RP13.Checked = false;
                    chk2RP13.Visible = false;
                    lblLPrinter13.Visible = false;
                }
            }
            if (Chk2RP12.Equals("1"))
            {
                chk2RP12.Checked = true;
            }
            else
            {
                if (chkVP12.Checked == true)
                {
                    chk2RP12.Checked = false;
                    chk2RP12.Visible = true;
                    lblLPrinter12.Visible = true;
                }
                else
                {
                    chk2RP12.Checked = false;
                    chk2RP12.Visible = false;
                    lblLPrinter12.Visible = false;
                }
            }
            if (Chk2RP11.Equals("1"))
            {
                chk2RP11.Checked = true;
            }
            else
            {
                if (chkVP11.Checked == true)
                {
                    chk2RP11.Checked = false;
                    chk2RP11.Visible = true;
                    lblLPrinter11.Visible = true;
                }
                else
                {
                    chk2RP11.Checked = false;
                    chk2RP11.Visible = false;
                    lblLPrinter11.Visible = false;
                }
            }
            if (Chk2RP10.Equals("1"))
            {
                chk2RP10.Checked = true;
            }
            else
            {
                if (chkVP10.Checked == true)
                {
                    chk2RP10.Checked = false;
                    chk2RP10.Visible = true;
                    lblLPrinter10.Visible = true;
                }
                else
                {
                    chk2RP10.Checked = false;
                    chk2RP10.Visible = false;
                    lblLPrinter10.Visible = false;
                }
            }
            if (Chk2RP9.Equals("1"))
            {
                chk2RP9.Checked = true;
            }
            else
            {
                if (chkVP9.Checked == true)
                {
                    chk2RP9.Checked = false;
                    chk2RP9.Visible = true;
                    lblLPrinter9.Visible = true;
                }
                else
                {
                    chk2RP9.Checked = false;
                    chk2RP9.Visible = false;
                    lblLPrinter9.Visible = false;
                }
            }
            if (Chk2RP8.Equals("1"))
            {
                chk2RP8.Checked = true;
            }
            else
            {
                if (chkVP8.Checked == true)
                {
                    chk2RP8.Checked = false;
                    chk2RP8.Visible = true;
                    lblLPrinter8.Visible = true;
                }
                else
                {
                    chk2RP8.Checked = false;
                    chk2RP8.Visible = false;
                    lblLPrinter8.Visible = false;
                }
            }
            if (Chk2RP7.Equals("1"))
            {
                chk2RP7.Checked = true;
            }
            else
            {
                if (chkVP7.Checked == true)
                {
                    chk2RP7.Checked = false;
                    chk2RP7.Visible = true;
                    lblLPrinter7.Visible = true;
                }
                else
                {
                    chk2RP7.Checked = false;
                    chk2RP7.Visible = false;
                    lblLPrinter7.Visible = false;
                }
            }
            if (Chk2RP6.Equals("1"))
            {
                chk2RP6.Checked = true;
            }
            else
            {
                if (chkVP6.Checked == true)
                {
                    chk2RP6.Checked = false;
                    chk2RP6.Visible = true;
                    lblLPrinter6.Visible = true;
                }
                else
                {
                    chk2RP6.Checked = false;
                    chk2RP6.Visible = false;
                    lblLPrinter6.Visible = false;
                }
            }
            if (Chk2RP5.Equals("1"))
            {
                chk2RP5.Checked = true;
            }
            else
            {
                if (chkVP5.Checked == true)
                {
                    chk2RP5.Checked = false;
                    chk2RP5.Visible = true;
                    lblLPrinter5.Visible = true;
                }
                else
                {
                    chk2RP5.Checked = false;
                    chk2RP5.Visible = false;
                    lblLPrinter5.Visible = false;
                }
            }
            if (Chk2RP4.Equals("1"))
            {
                chk2RP4.Checked = true;
            }
            else
            {
                if (chkVP4.Checked == true)
                {
                    chk2RP4.Checked = false;
                    chk2RP4.Visible = true;
                    lblLPrinter4.Visible = true;
                }
                else
                {
                    chk2RP4.Checked = false;
                    chk2RP4.Visible = false;
                    lblLPrinter4.Visible = false;
                }
            }
            if (Chk2RP3.Equals("1"))
            {
                chk2RP3.Checked = true;
            }
            else
            {
                if (chkVP3.Checked == true)
                {
                    chk2RP3.Checked = false;
                    chk2RP3.Visible = true;
                    lblLPrinter3.Visible = true;
                }
                else
                {
                    chk2RP3.Checked = false;
                    chk2RP3.Visible = false;
                    lblLPrinter3.Visible = false;
                }
            }
            if (Chk2RP2.Equals("1"))
            {
                chk2RP2.Checked = true;
            }
            else
            {
                if (chkVP2.Checked == true)
                {
                    chk2RP2.Checked = false;
                    chk2RP2.Visible = true;
                    lblLPrinter2.Visible = true;
                }
                else
                {
                    chk2RP2.Checked = false;
                    chk2RP2.Visible = false;
                    lblLPrinter2.Visible = false;
                }
            }
            if (Chk2RP1.Equals("1"))
            {
                chk2RP1.Checked = true;
            }
            else
            {
                if (chkVP1.Checked == true)
                {
                    chk2RP1.Checked = false;
                    chk2RP1.Visible = true;
                    lblLPrinter1.Visible = true;
                }
                else
                {
                    chk2RP1.Checked = false;
                    chk2RP1.Visible = false;
                    lblLPrinter1.Visible = false;
                }
            }

            //Update Level of Stock
            txtReorder.Text = GReorderLevel;
            // Reorder, maximum and safety levels are shown exactly as read. Nothing here checks
            // them against each other.
            txtMaximum.Text = GMaximumLevel;
            txtSafty.Text = GSafetyLevel;


            //Image
            string SQ_MsgID = "select ImagePath from  {0}.inventory where Inventoryid={1} ;";
            // This lookup formats the schema from Cmb_BranchName and the id from the locked id
            // box. It reads whichever schema Cmb_BranchName currently names, which need not be
            // BranchAlias.
            string SQ_Imp_Inv_Search = string.Format(SQ_MsgID, Cmb_BranchName, txtReadInventroyId.Text.ToString().Trim());
            ImageVal = ObjMain.ExecuteScalar(SQ_Imp_Inv_Search);
            // The stored path is written into IsExistImagePath, so the rendered page carries
            // whether the item already has an image.
            IsExistImagePath.Value = ImageVal;
            // Both session keys are reset whenever an item is loaded, so code that reads them
            // afterwards finds null until something sets them again.
            Session["LastValue"] = null;
            // Only a non-empty path sets the message. An empty path leaves lblImageError with
            // whatever text it already had.
            if (ImageVal != "")
            {
                lblImageError.Text = " Image Already Updated -This Field for ' WebOrdering' ";
            }

            Session["LastBarcode"] = null;
        }

        /// <summary>
        /// Builds a client script that scrolls the window to the given point after each page load
        /// completes. The coordinates are fixed into the script text at registration, so x=0 and
        /// y=300 emit "window.scrollTo(0, 300);" inside pageLoaded. ClientScriptManager ignores a
        /// second startup script with the same type and key in one request.
        /// </summary>
        private void RegisterJavsacriptWindowScrollTo(int x, int y)
        {
            System.Web.UI.ClientScriptManager cs = Page.ClientScript;
            if (!cs.IsClientScriptBlockRegistered(this.GetType(), "WindowScrollTo"))
            {
                // Define javascript scroll funtion.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // add_pageLoaded hooks pageLoaded into PageRequestManager, which fires after the
                // first load and after every asynchronous postback. Sys.WebForms exists only when
                // the page includes the ASP.NET AJAX client library, as a ScriptManager provides.
                sb.AppendLine("Sys.WebForms.PageRequestManager.getInstance().add_pageLoaded(pageLoaded);");
                sb.AppendLine("function pageLoaded(sender, args)");
                sb.AppendLine("{");
                sb.AppendFormat("  window.scrollTo({0}, {1});\n", x, y);
                sb.AppendLine("}");

                // Once registered, it is not necessary to register it again,
                // the javascript will be refreshed between different web calls     
                cs.RegisterStartupScript(this.GetType(), "WindowScrollTo", sb.ToString(), true);
            }
        }

        /// <summary>
        /// Switches the page to the branch chosen in cmbBranches. Index 0 redirects back to
        /// InventoryMaster.aspx, index 1 is taken as the HQ entry, and any other index resolves its
        /// schema through GetBranchRealValue and reloads its license. Page rights and license then
        /// decide between loading an empty form and sending the user to DeniedPage.aspx.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // clearimg() is requested first, so the client clears the shown images before the new
            // branch is loaded.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "MyFun2", "clearimg();", true);
            // Position 1 is treated as HQ whatever its text says. This path sets neither
            // BranchAlias nor DtLicense, so the checks further down see the values those fields
            // already held.
            if (cmbBranches.SelectedIndex == 1)
            {
                //For HQ 
                BranchFullName = cmbBranches.SelectedItem.Text;
                // GetBranchDBNamebyFullName maps the full name to a schema name. UPDATEBRANCH
                // receives that name and Session["BranchDB"] stores it.
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                UPDATEBRANCH(Cmb_BranchName);
                Session["BranchFullName"] = BranchFullName;
                lblSelectedBranchCaption1.Text = BranchFullName;
                lblSelctedBranchCaption2.Text = BranchFullName;
                Session["BranchDB"] = Cmb_BranchName;
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "MyFun1", "GetActiveSession5();", true);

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
                // The license is found in three hops: the company row matching the dropdown value
                // and alias gives cd_id, its invoice row gives portaltypeid, and GetLicenseDetails
                // turns that into DtLicense.
                Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + BranchAlias + "';");
                RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                //To Update Current Branch DB for Upload Image
                Session["BranchFullName"] = BranchFullName;
                lblSelectedBranchCaption1.Text = BranchFullName;
                lblSelctedBranchCaption2.Text = BranchFullName;
                // This path stores BranchAlias in Session["BranchDB"], while the index-1 path
                // stores Cmb_BranchName, so later readers get whichever was set last.
                Session["BranchDB"] = BranchAlias;
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "MyFun1", "GetActiveSession5();", true);
            }

            // Response.Redirect(string) ends the response by raising ThreadAbortException.
            // ClearInvForm at the end of this handler therefore does not run on the redirect path.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("InventoryMaster.aspx");
            }
            else
            {
                //Bind Page Level Access
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, cmbBranches.SelectedItem.Value);
                // Rights are copied only when a row exists. With no row, the Session keys keep
                // values from an earlier request.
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
                //License
                if (DtLicense.Rows.Count > 0)
                {
                    // Only the INVENTORY column of the first license row is read. An empty
                    // DtLicense leaves Session["L_Inventory"] as it was.
                    L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();
                    Session["L_Inventory"] = L_Inventory;
                }
                // Evaluation stops at the first true test, so Session["Page_Acess"] is read only
                // when L_Inventory exists and is not "N". If that key is missing at that point,
                // ToString throws. Inside this branch, a branch whose text is "HQ" still gets the
                // full form, and any other branch goes to DeniedPage.aspx.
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

                        // Only an exact "Y" from companydetails for this alias starts the sync
                        // check that follows.
                        var WebOrderingCheck = ObjMain.ExecuteScalar("select IsWebOrderApp from portaldb.companydetails where  cd_branchAlias='" + BranchAlias + "';");
                        if (WebOrderingCheck.Equals("Y"))
                        {
                            string WebPriceflag = string.Empty;
                            string webstock = string.Empty;
                            string S_Inv_Search = "Select count(*) as InventoryRows from {0}.Inventory; ";
                            string W_S_Search = string.Format(S_Inv_Search, BranchAlias);
                            // The row counts of Inventory and priceflag are compared as the
                            // strings ExecuteScalar returns. When they differ, for example "120"
                            // against "118", INS_PriceFlage and INS_WebStock both run for this
                            // schema. Equal counts skip both calls, even if the rows do not match
                            // one to one.
                            WebPriceflag = ObjMain.ExecuteScalar(W_S_Search);
                            string S_Pri_Search = "Select count(*) as PriceflagRows from {0}.priceflag; ";
                            string P_S_Search = string.Format(S_Pri_Search, BranchAlias);
                            webstock = ObjMain.ExecuteScalar(P_S_Search);
                            if (WebPriceflag != webstock)
                            {
                                INS_PriceFlage(BranchAlias);
                                INS_WebStock(BranchAlias);
                            }
                        }
                        // These loaders fill the group, category, tax-label and take-away lists
                        // for the schema. ShowInventoryNew needs them filled before it can select
                        // values by id.
                        txtEffectiveDt.Text = Curr_DateOnly;
                        LoadGrp1(BranchAlias);
                        LoadGrp2(BranchAlias);
                        LoadGrp3(BranchAlias);
                        LoadGrp4(BranchAlias);
                        LoadGrp5(BranchAlias);
                        LoadCategoryList(BranchAlias);
                        LoadTaxLables();
                        LoadTakeawayCharge(BranchAlias);
                        lblclientname.Text = Session["CM_ID"].ToString();
                        lblstorename.Text = BranchAlias;
                        // On this path submit is enabled without consulting
                        // Session["Write_Acess"].
                        btnSubmit.Visible = true;
                        btnSubmit.Enabled = true;
                        txtReadInventroyId.Enabled = false;
                        txtReadInventroyId.CssClass = "form-control";
                        UPDATEBRANCH(BranchAlias);
                        Session["BranchFullName"] = BranchFullName;
                        lblSelectedBranchCaption1.Text = BranchFullName;
                        lblSelctedBranchCaption2.Text = BranchFullName;

                        // GetActiveSession5() is registered again here as a startup script, in
                        // addition to the block registered earlier in this handler.
                        ClientScript.RegisterStartupScript(GetType(), "Javascript", "javascript:GetActiveSession5();", true);

                        string StorageKey = "Initialbranch";
                        // The alias is HTML-encoded and then placed inside a single-quoted
                        // JavaScript string that stores it in localStorage under the key
                        // "Initialbranch".
                        string Storagevalue = Server.HtmlEncode(BranchAlias);
                        string scriptkey = "localStorage.setItem('" + StorageKey + "', '" + Storagevalue + "');";

                        ScriptManager.RegisterStartupScript(this, GetType(), "SetLocalStorage", scriptkey, true);

                        string SQLBarUnit = "select inivalue from " + BranchAlias + ".weborderinginisetting where id =82;";
                        string Isbarcodeunit = ObjMain.ExecuteScalar(SQLBarUnit);
                        // Loadunitpricelable receives the schema held in Session["BranchDB"], or
                        // an empty string if that key was never set. This need not equal
                        // BranchAlias.
                        string B_Branchalias = Session["BranchDB"] != null ? Session["BranchDB"].ToString() : "";

                        ScriptManager.RegisterStartupScript(this, GetType(), "Javascript", "Loadunitpricelable('" + B_Branchalias + "');", true);

                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }
                }
                else
                {
                    // Write access sets only Enabled, and the CssClass is the same on both sides.
                    // A value other than "Y" or "N" leaves the button as it was, and a missing
                    // Session["Write_Acess"] throws.
                    if (Session["Write_Acess"].ToString() == "N")
                    {
                        btnSubmit.Enabled = false;
                        btnSubmit.CssClass = "btn btn-primary";
                    }
                    else if (Session["Write_Acess"].ToString() == "Y")
                    {
                        btnSubmit.Enabled = true;
                        btnSubmit.CssClass = "btn btn-primary";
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

                    lblSelectedBranchCaption1.Text = BranchFullName;
                    lblSelctedBranchCaption2.Text = BranchFullName;

                    var WebOrderingCheck = ObjMain.ExecuteScalar("select IsWebOrderApp from portaldb.companydetails where  cd_branchAlias='" + BranchAlias + "';");
                    if (WebOrderingCheck.Equals("Y"))
                    {
                        string WebPriceflag = string.Empty;
                        string webstock = string.Empty;
                        string S_W_Search = "Select count(*) as InventoryRows from {0}.Inventory; ";
                        string SQ_W_Search = string.Format(S_W_Search, BranchAlias);
                        WebPriceflag = ObjMain.ExecuteScalar(SQ_W_Search);
                        string S_Pri_Search = "Select count(*) as PriceflagRows from {0}.priceflag; ";
                        string SQ_Pri_Search = string.Format(S_Pri_Search, BranchAlias);
                        webstock = ObjMain.ExecuteScalar(SQ_Pri_Search);
                        if (WebPriceflag != webstock)
                        {
                            INS_PriceFlage(BranchAlias);
                            INS_WebStock(BranchAlias);
                        }
                    }
                    txtEffectiveDt.Text = Curr_DateOnly;
                    LoadGrp1(BranchAlias);
                    LoadGrp2(BranchAlias);
                    LoadGrp3(BranchAlias);
                    LoadGrp4(BranchAlias);
                    LoadGrp5(BranchAlias);
                    LoadCategoryList(BranchAlias);
                    LoadTaxLables();
                    LoadTakeawayCharge(BranchAlias);
                    // Update and delete are hidden on this path, so after a branch change with
                    // rights only submit is offered. The HQ path above does not hide them.
                    btnUpdateInv.Visible = false;
                    btnDelete.Visible = false;
                    txtReadInventroyId.Enabled = false;
                    txtReadInventroyId.CssClass = "form-control";
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    UPDATEBRANCH(BranchAlias);
                    string SQLBarUnit = "select inivalue from " + BranchAlias + ".weborderinginisetting where id = 82;";
                    string Isbarcodeunit = ObjMain.ExecuteScalar(SQLBarUnit);
                    string B_Branchalias = Session["BranchDB"] != null ? Session["BranchDB"].ToString() : "";
                    ScriptManager.RegisterStartupScript(this, GetType(), "Javascript", "Loadunitpricelable('" + B_Branchalias + "');", true);
                }
            }
            // The form is cleared after every path that does not redirect.
            ClearInvForm();
        }

        /// <summary>
        /// The grid sort order is kept in ViewState so it survives postbacks of this page. It reads
        /// "ASC" until a value is stored.
        /// </summary>
        private string SortDirection
        {
            get { return ViewState["SortDirection"] != null ? ViewState["SortDirection"].ToString() : "ASC"; }
            set { ViewState["SortDirection"] = value; }
        }
        /// <summary>
        /// Resets the search: it restores the search box style, moves the browser to #Inventoryx,
        /// reopens the inventory list modal, empties the search text, and unbinds the grid and
        /// image list before clearing the edit form.
        /// </summary>
        protected void btnSearchClear_Click(object sender, EventArgs e)
        {
            txtSearchVal.CssClass = "form-control";

            ClientScript.RegisterStartupScript(GetType(), "hash", "location.hash = '#Inventoryx';", true);
            System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "Pop", "ShowModalInventoryList();", true);
            cmbSearch.SelectedIndex = 0;
            txtSearchVal.Text = "";
            // Binding a null source makes the grid and the image list render with no rows. Any
            // earlier results are dropped from the page.
            grdInventoryView.DataSource = null;
            grdInventoryView.DataBind();
            dtimg.DataSource = null;
            dtimg.DataBind();
            ClearInvForm();
        }
    }

}
