/*
 * ShowInventory fills the inventory edit form for one item, taking its values from the first row
 * of DTInvInfo, a table held elsewhere in the page class. It first registers client scripts that
 * move to the inventory section and adjust the page. It then resolves the branch schema name into
 * BranchAlias from the branch dropdown and the session, and copies the row's columns into page
 * fields and form controls. Group ids, unit id, price caption, price flags, unit cost and image
 * path are each fetched with a separate scalar query against the schema named by BranchAlias. The
 * Flag1 and Flag2 columns are strings of '0'/'1' characters, read by position, that set tax,
 * category and printer checkboxes, and printer checkbox visibility also depends on the chkVP
 * checkboxes.
 */
using AjaxControlToolkit;
using MySql.Data.MySqlClient;
using MilaLix.Model;
using System;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MILALIX
{
    public partial class InventoryMaster : System.Web.UI.Page
    {
        /// <summary>
        /// Preconditions: DTInvInfo must hold at least one row, the session must contain Branch_HQ,
        /// UserId and CM_ID, and cmbBranches must have a selected item. Otherwise the Rows[0]
        /// reads, the ToString calls on session values or SelectedItem.Text throw before the form
        /// is filled.
        /// </summary>
        public void ShowInventory()
        {
            // Sets location.hash on startup so the browser jumps to the element with id
            // Inventoryx. Because the script is registered under the key "hash", a second
            // registration with the same type and key in the same request is ignored.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "hash", "location.hash = '#Inventoryx';", true);
            // disableDiv and ShowTopUpdateButton are registered under different keys, MyFun1 and
            // MyFun8, so both calls are emitted rather than one replacing the other.
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "MyFun1", "disableDiv();", true);
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "MyFun8", "ShowTopUpdateButton();", true);

            // Reads the setting with id 82 from the schema in BranchAlias as it stands when the
            // method starts, because BranchAlias is only reassigned from the dropdown further
            // down.
            string sqlTxt = "select inivalue from " + BranchAlias + ".weborderinginisetting where id = 82;";
            string ImagePathBind = ObjMain.ExecuteScalar(sqlTxt);
            // A missing BranchDB session entry becomes an empty string, so the client call below
            // then receives '' as its argument.
            string BranchDB = Session["BranchDB"] != null ? Session["BranchDB"].ToString() : "";
            // BranchDB is placed inside single quotes in the generated call, for example
            // Loadunitpricelable('abc').
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Javascript", "Loadunitpricelable('" + BranchDB + "');", true);

            // The branch shown as "HQ" maps straight to the session's HQ schema. Every other
            // display name is turned into its real schema name through ObjUserBL, using the HQ
            // schema, the user id and the displayed name.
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
            // Shows the client id from the session and the resolved schema name, so the labels
            // reflect the branch chosen just above.
            lblclientname.Text = Session["CM_ID"].ToString();
            lblstorename.Text = BranchAlias;

            // Each read below indexes the DataRow by column name, so the names must match the
            // source columns exactly. A missing column makes the indexer throw an
            // ArgumentException.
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
            // The stock code goes directly into its textbox and is not kept in a page field.
            txtRStockCode.Text = DTInvInfo.Rows[0]["stockcode"].ToString();

            // The schema name is formatted into the text because an identifier cannot be bound as
            // a parameter. The group name itself is passed as @GroupName. Trimming sends "Drinks "
            // as "Drinks", so stray padding in the item row does not stop the match.
            string sqlStmt = "select Groupid from {0}.group1  where GroupName=@GroupName ;";
            string sSqlCmd = string.Format(sqlStmt, BranchAlias);
            GroupID1 = ObjMain.NewExecuteScalar(sSqlCmd, new MySqlParameter[] { new MySqlParameter("@GroupName", GGroup1.ToString().Trim()) });

            // Groups 2 to 5 repeat the name-to-id lookup against their own tables, group2 through
            // group5. The ids are used later to select cmbGroup2 to cmbGroup5.
            GGroup2 = DTInvInfo.Rows[0]["Group2"].ToString();
            sqlStmt = "select Groupid from {0}.group2  where GroupName=@GroupName;";
            sSqlCmd = string.Format(sqlStmt, BranchAlias);
            GroupID2 = ObjMain.NewExecuteScalar(sSqlCmd, new MySqlParameter[] { new MySqlParameter("@GroupName", GGroup2.ToString().Trim()) });


            GGroup3 = DTInvInfo.Rows[0]["Group3"].ToString();
            sqlStmt = "select Groupid from {0}.group3  where GroupName=@GroupName;";
            sSqlCmd = string.Format(sqlStmt, BranchAlias);
            GroupID3 = ObjMain.NewExecuteScalar(sSqlCmd, new MySqlParameter[] { new MySqlParameter("@GroupName", GGroup3.ToString().Trim()) });


            GGroup4 = DTInvInfo.Rows[0]["Group4"].ToString();
            sqlStmt = "select Groupid from {0}.group4  where GroupName=@GroupName;";
            sSqlCmd = string.Format(sqlStmt, BranchAlias);
            GroupID4 = ObjMain.NewExecuteScalar(sSqlCmd, new MySqlParameter[] { new MySqlParameter("@GroupName", GGroup4.ToString().Trim()) });

            GGroup5 = DTInvInfo.Rows[0]["Group5"].ToString();
            sqlStmt = "select Groupid from {0}.group5  where GroupName=@GroupName;";
            sSqlCmd = string.Format(sqlStmt, BranchAlias);
            GroupID5 = ObjMain.NewExecuteScalar(sSqlCmd, new MySqlParameter[] { new MySqlParameter("@GroupName", GGroup5.ToString().Trim()) });


            // Flag1 and Flag2 are kept as raw strings here and split into single characters
            // further down.
            GFlag1 = DTInvInfo.Rows[0]["Flag1"].ToString();
            GFlag2 = DTInvInfo.Rows[0]["Flag2"].ToString();
            GReorderLevel = DTInvInfo.Rows[0]["ReorderLevel"].ToString();
            // The column is read as MaxiumLevel, so this spelling must stay in step with the
            // table's column name.
            GMaximumLevel = DTInvInfo.Rows[0]["MaxiumLevel"].ToString();
            GSafetyLevel = DTInvInfo.Rows[0]["SafetyLevel"].ToString();
            // Active is kept as text because several spellings of true and false are accepted when
            // it is checked below.
            GActive = DTInvInfo.Rows[0]["Active"].ToString();
            sTakeAway = DTInvInfo.Rows[0]["Takeawayflag"].ToString();
            sAvailable = DTInvInfo.Rows[0]["OutofStock"].ToString();
            sShowItem = DTInvInfo.Rows[0]["showitem"].ToString();
            sPromo = DTInvInfo.Rows[0]["Promo"].ToString();
            sGWebPriceCaptionID = DTInvInfo.Rows[0]["webpricecaptionid"].ToString();
            Notes = DTInvInfo.Rows[0]["Notes"].ToString();
            // TAId later selects the take-away dropdown, while NoPriceShift drives ChkNoDiscount.
            RTakeAwayValue = DTInvInfo.Rows[0]["TAId"].ToString();
            NoDiscount = DTInvInfo.Rows[0]["NoPriceShift"].ToString();
            txtNotes.Text = Notes;
            txtWebstockcount.Text = DTInvInfo.Rows[0]["WebstockCount"].ToString();
            sProductRelationMain = DTInvInfo.Rows[0]["productrelationmain"].ToString();
            sProductRelationNotInculde= DTInvInfo.Rows[0]["productrelationnotinclude"].ToString();

            //Image   
            sqlStmt = "select substring( I.ImagePath,1) AS ImagePath from {0}.inventory as i  where inventoryid='{1}'";
            // Unlike the parameterized lookups, the inventory id is escaped with
            // MySqlHelper.EscapeString and quoted inside the SQL text. substring(ImagePath,1)
            // returns the whole path from its first character onward.
            sSqlCmd = string.Format(sqlStmt, BranchAlias, MySqlHelper.EscapeString(GInventoryID));

            // Rows[0] is read directly below, so this query must return a row for the item.
            DTImageResult = ObjCloudMain.GetData_DT(sSqlCmd);
            if (DTImageResult.Rows[0]["ImagePath"] !=  null)
            {
                // Adds a random query string so the browser fetches the image again instead of
                // reusing a cached copy. Next(10000) yields 0 to 9999, so "img/a.jpg" could become
                // "img/a.jpg?nocache=4821". The change is made in the DataTable before it is
                // bound.
                DTImageResult.Rows[0]["ImagePath"] = DTImageResult.Rows[0]["ImagePath"]?.ToString() + "?nocache=" + rndGenerator.Next(10000).ToString();
                // dtimg is only bound when the ImagePath cell passes the null check above.
                dtimg.DataSource = DTImageResult;
                dtimg.DataBind();
            }

            // To Load COGS Data
            sqlStmt = "select unitcost from {0}.Inventorycostaverage where inventoryid=@inventoryid ;";
            // Fetches the item's average unit cost from Inventorycostaverage, then shows it in the
            // page element unitprice_value.
            sSqlCmd = string.Format(sqlStmt, BranchAlias);
            string cogsVal = ObjMain.NewExecuteScalar(sSqlCmd, new MySqlParameter[] { new MySqlParameter("@inventoryid", GInventoryID) });
            // Single quotes are backslash-escaped so the value cannot end the JavaScript string
            // literal early; for example 1'5 becomes 1\'5.
            string escapedMessage = cogsVal;
            // Escape the message for JavaScript
            escapedMessage = escapedMessage.Replace("'", "\\'");

            // Sets innerText, so the value appears as plain text in the element and is not parsed
            // as markup.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "SetLabelText", "document.getElementById('unitprice_value').innerText = '" + escapedMessage + "';", true);

            // sSpicy, sChef, sBeef, sChicken and sPork are not assigned in this method, so these
            // checkboxes reflect whatever those fields already hold. Only "1" checks a box and any
            // other value unchecks it.
            if (sSpicy == "1")
            {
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

            // Takeawayflag "1" checks chkTA; any other text, including an empty value, unchecks
            // it.
            if (sTakeAway == "1")
            {
                chkTA.Checked = true;
            }
            else
            {
                chkTA.Checked = false;
            }
            if (NoDiscount == "1")
            {
                ChkNoDiscount.Checked = true;
            }
            else
            {
                ChkNoDiscount.Checked = false;
            }
            // The item id is shown disabled, so it cannot be edited on this form, and it is read
            // back from this textbox for the image query at the end.
            txtReadInventroyId.Text = GInventoryID;
            txtReadInventroyId.Enabled = false;
            txtReadInventroyId.CssClass = "form-control";
            txtInventoryName.Text = GInventoryName;
            // The name and the description are each copied into a second textbox as well, txtMName
            // and txtMDesc.
            txtMName.Text = txtInventoryName.Text;
            txtDescription.Text = GDescription;
            txtMDesc.Text = txtDescription.Text;
            // FindByValue returns null when no item has that value, IndexOf(null) gives -1, and
            // setting SelectedIndex to -1 clears the selection. An unknown category or class
            // therefore leaves the dropdown with nothing selected instead of throwing.
            cmbCategoryName.SelectedIndex = cmbCategoryName.Items.IndexOf(cmbCategoryName.Items.FindByValue(GCategoryID));
            cmbClass.SelectedIndex = cmbClass.Items.IndexOf(cmbClass.Items.FindByValue(GClass));

            // Turns the stored caption id into its caption name, because cmbPriceTypeCaption is
            // matched by the caption name as its item value, not by the id.
            sqlStmt = "Select PriceCaptionName from {0}.WebPriceCaption where ID = '{1}' ; ";
            sSqlCmd = string.Format(sqlStmt, BranchAlias, MySqlHelper.EscapeString(sGWebPriceCaptionID));
            RWebPriceCaptionID = ObjCloudMain.ExecuteScalar(sSqlCmd);

            cmbPriceTypeCaption.SelectedIndex = cmbPriceTypeCaption.Items.IndexOf(cmbPriceTypeCaption.Items.FindByValue(RWebPriceCaptionID));

            // Turns the unit text stored on the item into a unitid, because cmbUnits items use
            // unitid as their value.
            sqlStmt = "select unitid from {0}.inventoryunits where Unit='{1}';";
            sSqlCmd = string.Format(sqlStmt, BranchAlias, MySqlHelper.EscapeString(GUnit));
            RUnitids = ObjCloudMain.ExecuteScalar(sSqlCmd);
            cmbUnits.SelectedIndex = cmbUnits.Items.IndexOf(cmbUnits.Items.FindByValue(RUnitids));

            // Prices are shown exactly as the stored text, with no number formatting.
            txtPrice1.Text = GPrice;
            txtPrice2.Text = GPrice2;
            txtPrice3.Text = GPrice3;
            txtPrice4.Text = GPrice4;
            // Group dropdowns are matched by the ids found earlier; a name with no matching group
            // leaves its dropdown with no selection.
            cmbGroup1.SelectedIndex = cmbGroup1.Items.IndexOf(cmbGroup1.Items.FindByValue(GroupID1));
            cmbGroup2.SelectedIndex = cmbGroup2.Items.IndexOf(cmbGroup2.Items.FindByValue(GroupID2));
            cmbGroup3.SelectedIndex = cmbGroup3.Items.IndexOf(cmbGroup3.Items.FindByValue(GroupID3));
            cmbGroup4.SelectedIndex = cmbGroup4.Items.IndexOf(cmbGroup4.Items.FindByValue(GroupID4));
            cmbGroup5.SelectedIndex = cmbGroup5.Items.IndexOf(cmbGroup5.Items.FindByValue(GroupID5));
            cmbTakeAway.SelectedIndex = cmbTakeAway.Items.IndexOf(cmbTakeAway.Items.FindByValue(RTakeAwayValue));



            // Flag1 is read by position and needs at least 8 characters; a shorter string throws
            // IndexOutOfRangeException. For example "10100011" gives F1=1, F2=0, F3=1, F4=0, F5=0,
            // F6=0, F7=1, F8=1.
            char[] newLabelFlags1Val = GFlag1.ToCharArray();
            string labelF1 = newLabelFlags1Val[0].ToString();
            string labelF2 = newLabelFlags1Val[1].ToString();
            string labelF3 = newLabelFlags1Val[2].ToString();
            string labelF4 = newLabelFlags1Val[3].ToString();
            string labelF5 = newLabelFlags1Val[4].ToString();
            string labelF6 = newLabelFlags1Val[5].ToString();
            string labelF7 = newLabelFlags1Val[6].ToString();
            string labelF8 = newLabelFlags1Val[7].ToString();
            // Position 1 drives chk2InventoryCate here and ChkKeyValueTax further down. Positions
            // 3 to 8 drive chk2TaxRate6, chk2TaxRate5, chk2TaxRate4, chk2TaxRate3, chk2GST and
            // chk2scvc in that order.
            if (labelF1.Equals("1"))
            {
                chk2InventoryCate.Checked = true;
            }
            else { chk2InventoryCate.Checked = false; }
            // Position 2 sets only chk2Always; it has no counterpart in the second set of tax
            // checkboxes below.
            if (labelF2.Equals("1"))
            {
                chk2Always.Checked = true;
            }
            else { chk2Always.Checked = false; }

            if (labelF3.Equals("1"))
            {
                chk2TaxRate6.Checked = true;
            }
            else { chk2TaxRate6.Checked = false; }
            if (labelF4.Equals("1"))
            {
                chk2TaxRate5.Checked = true;
            } else { chk2TaxRate5.Checked = false; }
            if (labelF5.Equals("1"))
            {
                chk2TaxRate4.Checked = true;
            }
            else { chk2TaxRate4.Checked = false; }
            if (labelF6.Equals("1"))
            {
                chk2TaxRate3.Checked = true;
            }
            else { chk2TaxRate3.Checked = false; }
            if (labelF7.Equals("1"))
            {
                chk2GST.Checked = true;
            }
            else { chk2GST.Checked = false; }
            if (labelF8.Equals("1"))
            {
                chk2scvc.Checked = true;
            }
            else { chk2scvc.Checked = false; }

            // "True", "1" and "-1" count as active, and "False" and "0" as inactive. Any other
            // text leaves chkActiveStatus as it already was; for example "-1" checks it.
            if ((GActive == "True") || (GActive.Equals("1")) || (GActive.Equals("-1")))
            {
                chkActiveStatus.Checked = true;
            }
            else if ((GActive == "False") || (GActive.Equals("0")))
            {
                chkActiveStatus.Checked = false;
            }




            // Only exact "1" or "0" change ChkNotAvailable. Any other value of OutofStock leaves
            // its current state.
            if (sAvailable.Equals("1"))
            {
                ChkNotAvailable.Checked = true;
            }
            else if (sAvailable.Equals("0"))
            {
                ChkNotAvailable.Checked = false;
            }




            // showitem follows the same rule: only "1" or "0" change ChkShowItem.
            if (sShowItem.Equals("1"))
            {
                ChkShowItem.Checked = true;
            }
            else if (sShowItem.Equals("0"))
            {
                ChkShowItem.Checked = false;
            }
            // Promo and the two product-relation flags treat only "1" as checked; every other
            // value unchecks.
            if (sPromo.Equals("1"))
            {
                chkPromo.Checked = true;
            }
            else
            {
                chkPromo.Checked = false;
            }

            if (sProductRelationMain.Equals("1"))
            {
                chkMainProductRelation.Checked = true;
            }
            else
            {
                chkMainProductRelation.Checked = false;
            }
            if (sProductRelationNotInculde.Equals("1"))
            {
                chkNotIncludeProductRelation.Checked = true;
            }
            else
            {
                chkNotIncludeProductRelation.Checked = false;
            }

            // A second set of tax checkboxes mirrors the same Flag1 positions. F1 goes to
            // ChkKeyValueTax, and F3 to F8 go to chkTaxRate6, chkTaxRate5, chkTax4, chkTax3,
            // chkTax2 and chkTax1.
            if (labelF1.Equals("1"))
            {
                ChkKeyValueTax.Checked = true;
            }
            else { ChkKeyValueTax.Checked = false; }


            if (labelF3.Equals("1"))
            {
                chkTaxRate6.Checked = true;
            }
            else { chkTaxRate6.Checked = false; }
            if (labelF4.Equals("1"))
            {
                chkTaxRate5.Checked = true;
            }
            else { chkTaxRate5.Checked = false; }
            if (labelF5.Equals("1"))
            {
                chkTax4.Checked = true;
            }
            else { chkTax4.Checked = false; }
            if (labelF6.Equals("1"))
            {
                chkTax3.Checked = true;
            }
            else { chkTax3.Checked = false; }
            if (labelF7.Equals("1"))
            {
                chkTax2.Checked = true;
            }
            else { chkTax2.Checked = false; }
            if (labelF8.Equals("1"))
            {
                chkTax1.Checked = true;
            }
            else { chkTax1.Checked = false; }


            // Flag2 needs at least 20 characters. Position 1 sets chk2Invoice2. Positions 2 to 20
            // map to printers in reverse order, so lableF10 sets chk2RP19 and lableF28 sets
            // chk2RP1.
            char[] newLabelFlags2Val = GFlag2.ToCharArray();

            string lableF9 = newLabelFlags2Val[0].ToString();
            string lableF10 = newLabelFlags2Val[1].ToString();
            string lableF11 = newLabelFlags2Val[2].ToString();
            string lableF12 = newLabelFlags2Val[3].ToString();
            string lableF13 = newLabelFlags2Val[4].ToString();
            string lableF14 = newLabelFlags2Val[5].ToString();
            string lableF15 = newLabelFlags2Val[6].ToString();
            string lableF16 = newLabelFlags2Val[7].ToString();
            string lableF17 = newLabelFlags2Val[8].ToString();
            string lableF18 = newLabelFlags2Val[9].ToString();
            string lableF19 = newLabelFlags2Val[10].ToString();
            string lableF20 = newLabelFlags2Val[11].ToString();
            string lableF21 = newLabelFlags2Val[12].ToString();
            string lableF22 = newLabelFlags2Val[13].ToString();
            string lableF23 = newLabelFlags2Val[14].ToString();
            string lableF24 = newLabelFlags2Val[15].ToString();
            string lableF25 = newLabelFlags2Val[16].ToString();
            string lableF26 = newLabelFlags2Val[17].ToString();
            string lableF27 = newLabelFlags2Val[18].ToString();
            string lableF28 = newLabelFlags2Val[19].ToString();


            if (lableF9.Equals("1"))
            {
                chk2Invoice2.Checked = true;
            }
            else { chk2Invoice2.Checked = false; }
            // Printer rule: a "1" checks the printer box and leaves its visibility as it is.
            // Otherwise the box is unchecked and is shown, with its lblLPrinter label, only when
            // the matching chkVP checkbox is already checked, so the chkVP boxes must be set
            // before this method runs.
            if (lableF10.Equals("1"))
            {
                chk2RP19.Checked = true;
            }
            else
            {
                // For example, flag "0" with chkVP19 checked shows chk2RP19 unchecked. With
                // chkVP19 unchecked, both the box and its label are hidden.
                if (chkVP19.Checked)
                {
                    chk2RP19.Checked = false;
                    chk2RP19.Visible = true;
                    lblLPrinter19.Visible = true;
                }
                else { chk2RP19.Checked = false; chk2RP19.Visible = false; lblLPrinter19.Visible = false; }
            }
            if (lableF11.Equals("1"))
            {
                chk2RP18.Checked = true;
            }
            else
            {
                if (chkVP18.Checked)
                {
                    chk2RP18.Checked = false;
                    chk2RP18.Visible = true;
                    lblLPrinter18.Visible = true;
                }
                else
                { chk2RP18.Checked = false; chk2RP18.Visible = false; lblLPrinter18.Visible = false; }
            }
            if (lableF12.Equals("1"))
            {
                chk2RP17.Checked = true;
            }
            else
            {
                if (chkVP17.Checked)
                {
                    chk2RP17.Checked = false;
                    chk2RP17.Visible = true;
                    lblLPrinter17.Visible = true;
                }
                else
                { chk2RP17.Checked = false; chk2RP17.Visible = false; lblLPrinter17.Visible = false; }
            }
            if (lableF13.Equals("1"))
            {
                chk2RP16.Checked = true;
            }
            else
            {
                if (chkVP16.Checked)
                {
                    chk2RP16.Checked = false;
                    chk2RP16.Visible = true;
                    lblLPrinter16.Visible = true;
                }
                else { chk2RP16.Checked = false; chk2RP16.Visible = false; lblLPrinter16.Visible = false; }
            }
            if (lableF14.Equals("1"))
            {
                chk2RP15.Checked = true;
            }
            else
            {
                if (chkVP15.Checked)
                {
                    chk2RP15.Checked = false;
                    chk2RP15.Visible = true;
                    lblLPrinter15.Visible = true;
                }
                else { chk2RP15.Checked = false; chk2RP15.Visible = false; lblLPrinter15.Visible = false; }
            }
            if (lableF15.Equals("1"))
            {
                chk2RP14.Checked = true;
            }
            else
            {
                if (chkVP14.Checked)
                {
                    chk2RP14.Checked = false;
                    chk2RP14.Visible = true;
                    lblLPrinter14.Visible = true;
                }
                else { chk2RP14.Checked = false; chk2RP14.Visible = false; lblLPrinter14.Visible = false; }
            }
            if (lableF16.Equals("1"))
            {
                chk2RP13.Checked = true;
            }
            else
            {
                if (chkVP13.Checked)
                {
                    chk2RP13.Checked = false;
                    chk2RP13.Visible = true;
                    lblLPrinter13.Visible = true;
                }
                else { chk2RP13.Checked = false; chk2RP13.Visible = false; lblLPrinter13.Visible = false; }
            }
            if (lableF17.Equals("1"))
            {
                chk2RP12.Checked = true;
            }
            else
            {
                if (chkVP12.Checked)
                {
                    chk2RP12.Checked = false;
                    chk2RP12.Visible = true;
                    lblLPrinter12.Visible = true;
                }
                else { chk2RP12.Checked = false; chk2RP12.Visible = false; lblLPrinter12.Visible = false; }
            }
            // Printers 11 down to 1 follow the same rule, each paired with the chkVP and
            // lblLPrinter of the same number.
            if (lableF18.Equals("1")) { chk2RP11.Checked = true; }
            else
            {
                if (chkVP11.Checked)
                {
                    chk2RP11.Checked = false;
                    chk2RP11.Visible = true;
                    lblLPrinter11.Visible = true;
                }
                else { chk2RP11.Checked = false; chk2RP11.Visible = false; lblLPrinter11.Visible = false; }
            }
            if (lableF19.Equals("1"))
            { chk2RP10.Checked = true; }
            else
            {
                if (chkVP10.Checked)
                {
                    chk2RP10.Checked = false;
                    chk2RP10.Visible = true;
                    lblLPrinter10.Visible = true;
                }
                else { chk2RP10.Checked = false; chk2RP10.Visible = false; lblLPrinter10.Visible = false; }
            }
            if (lableF20.Equals("1"))
            { chk2RP9.Checked = true; }
            else
            {
                if (chkVP9.Checked)
                {
                    chk2RP9.Checked = false;
                    chk2RP9.Visible = true;
                    lblLPrinter9.Visible = true;
                }
                else { chk2RP9.Checked = false; chk2RP9.Visible = false; lblLPrinter9.Visible = false; }
            }
            if (lableF21.Equals("1"))
            { chk2RP8.Checked = true; }
            else
            {
                if (chkVP8.Checked)
                {
                    chk2RP8.Checked = false;
                    chk2RP8.Visible = true;
                    lblLPrinter8.Visible = true;
                }
                else { chk2RP8.Checked = false; chk2RP8.Visible = false; lblLPrinter8.Visible = false; }
            }
            if (lableF22.Equals("1")) { chk2RP7.Checked = true; }
            else
            {
                if (chkVP7.Checked)
                {
                    chk2RP7.Checked = false;
                    chk2RP7.Visible = true;
                    lblLPrinter7.Visible = true;
                }
                else { chk2RP7.Checked = false; chk2RP7.Visible = false; lblLPrinter7.Visible = false; }
            }
            if (lableF23.Equals("1"))
            { chk2RP6.Checked = true; }
            else
            {
                if (chkVP6.Checked)
                {
                    chk2RP6.Checked = false;
                    chk2RP6.Visible = true;
                    lblLPrinter6.Visible = true;
                }
                else { chk2RP6.Checked = false; chk2RP6.Visible = false; lblLPrinter6.Visible = false; }
            }
            if (lableF24.Equals("1"))
            { chk2RP5.Checked = true; }
            else
            {
                if (chkVP5.Checked)
                {
                    chk2RP5.Checked = false;
                    chk2RP5.Visible = true;
                    lblLPrinter5.Visible = true;
                }
                else { chk2RP5.Checked = false; chk2RP5.Visible = false; lblLPrinter5.Visible = false; }
            }
            if (lableF25.Equals("1"))
            { chk2RP4.Checked = true; }
            else
            {
                if (chkVP4.Checked)
                {
                    chk2RP4.Checked = false;
                    chk2RP4.Visible = true;
                    lblLPrinter4.Visible = true;
                }
                else { chk2RP4.Checked = false; chk2RP4.Visible = false; lblLPrinter4.Visible = false; }
            }
            if (lableF26.Equals("1"))
            { chk2RP3.Checked = true; }
            else
            {
                if (chkVP3.Checked)
                {
                    chk2RP3.Checked = false;
                    chk2RP3.Visible = true;
                    lblLPrinter3.Visible = true;
                }
                else { chk2RP3.Checked = false; chk2RP3.Visible = false; lblLPrinter3.Visible = false; }
            }
            if (lableF27.Equals("1")) { chk2RP2.Checked = true; }
            else
            {
                if (chkVP2.Checked)
                {
                    chk2RP2.Checked = false;
                    chk2RP2.Visible = true;
                    lblLPrinter2.Visible = true;
                }
                else { chk2RP2.Checked = false; chk2RP2.Visible = false; lblLPrinter2.Visible = false; }
            }
            // The last Flag2 position, index 19, controls printer 1.
            if (lableF28.Equals("1")) { chk2RP1.Checked = true; }
            else
            {
                if (chkVP1.Checked)
                {
                    chk2RP1.Checked = false;
                    chk2RP1.Visible = true;
                    lblLPrinter1.Visible = true;
                }
                else { chk2RP1.Checked = false; chk2RP1.Visible = false; lblLPrinter1.Visible = false; }
            }

            // Each of the four price flags is read from PriceFlag with its own query and the same
            // item id. Only a result of "0" or "1" changes the checkbox; any other returned text
            // leaves the box as it was.
            sqlStmt = "select Price_Flag from  {0}.PriceFlag where inventoryid=@inventoryid;";
            sSqlCmd = string.Format(sqlStmt, BranchAlias);
            MySqlParameter[] MyParamPrice = new MySqlParameter[] 
                    { 
                        new MySqlParameter("@inventoryid", GInventoryID) 
                    };
            string myvalPrice = ObjMain.NewExecuteScalar(sSqlCmd, MyParamPrice);
            if (myvalPrice.Equals("0"))
            {
                chkPrice1.Checked = false;
            }
            else if (myvalPrice.Equals("1"))
            {
                chkPrice1.Checked = true;
            }

            sqlStmt = "select Price2_Flag from  {0}.PriceFlag where inventoryid=@inventoryid;";
            sSqlCmd = string.Format(sqlStmt, BranchAlias);
            MySqlParameter[] MyParamPrice2 = new MySqlParameter[] 
                    { 
                        new MySqlParameter("@inventoryid", GInventoryID) 
                    };
            string myvalPrice2 = ObjMain.NewExecuteScalar(sSqlCmd, MyParamPrice2);
            if (myvalPrice2.Equals("0"))
            {
                chkPrice2.Checked = false;
            }
            else if (myvalPrice2.Equals("1"))
            {
                chkPrice2.Checked = true;
            }

            sqlStmt = "select Price3_Flag from  {0}.PriceFlag where inventoryid=@inventoryid;";
            sSqlCmd = string.Format(sqlStmt, BranchAlias);
            MySqlParameter[] MyParamPrice3 = new MySqlParameter[] 
                    { 
                        new MySqlParameter("@inventoryid", GInventoryID) 
                    };
            string myvalPrice3 = ObjMain.NewExecuteScalar(sSqlCmd, MyParamPrice3);
            if (myvalPrice3.Equals("0"))
            {
                chkPrice3.Checked = false;
            }
            else if (myvalPrice3.Equals("1"))
            {
                chkPrice3.Checked = true;
            }

            sqlStmt = "select Price4_Flag from  {0}.PriceFlag where inventoryid=@inventoryid;";
            sSqlCmd = string.Format(sqlStmt, BranchAlias);
            MySqlParameter[] MyParamPrice4 = new MySqlParameter[] 
                    { 
                        new MySqlParameter("@inventoryid", GInventoryID) 
                    };
            string myvalPrice4 = ObjMain.NewExecuteScalar(sSqlCmd, MyParamPrice4);
            if (myvalPrice4.Equals("0"))
            {
                chkPrice4.Checked = false;
            }
            else if (myvalPrice4.Equals("1"))
            {
                chkPrice4.Checked = true;
            }

            // Stock levels are shown as stored text, with no conversion or range check.
            txtReorder.Text = GReorderLevel;
            txtMaximum.Text = GMaximumLevel;
            txtSafty.Text = GSafetyLevel;


            // The image path is read again, this time with a bound parameter and the trimmed id
            // taken from the read-only textbox set above.
            sqlStmt = "select ImagePath from  {0}.inventory where Inventoryid=@inventoryid ;";
            sSqlCmd = string.Format(sqlStmt, BranchAlias);
            ImageVal = ObjMain.NewExecuteScalar(sSqlCmd, new MySqlParameter[] { new MySqlParameter("@inventoryid", txtReadInventroyId.Text.ToString().Trim()) });


            // The stored path, possibly empty, is carried in IsExistImagePath.Value.
            IsExistImagePath.Value = ImageVal;
            // A non-empty path sets the notice in lblImageError; an empty path leaves the label's
            // text unchanged.
            if (ImageVal != "")
            {
                lblImageError.Text = " Image Already Updated -This Field for ' WebOrdering' ";
            }

        }
    }
}
