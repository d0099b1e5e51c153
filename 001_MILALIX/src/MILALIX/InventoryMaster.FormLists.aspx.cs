/*
 * Part of the InventoryMaster page. It fills the branch list with an SQL IN-list built from the
 * branch IDs the session user may see, and binds the inventory lookup lists through one helper
 * that logs and swallows failures. It saves a new item when a barcode and a category are given,
 * and resets the form afterwards. It packs the tax and printer checkboxes into "1"/"0" flag
 * strings in hidden fields, and can empty the whole application cache. Page fields such as DT,
 * Dt2, RBranchid, Branchid and K carry results between steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MILALIX
{
    public partial class InventoryMaster : System.Web.UI.Page
    {
        #region BranchList Load
        /// <summary>
        /// Builds the branch query text row by row. For example, with rows 3 and 5 and HQ status
        /// "0", the text becomes "... where branchid in ( 3   ,5    )". With status "1", branch 1
        /// is put in front: "in (1 , 3   ,5    )".
        /// </summary>
        public void LoadBranchesOnID()
        {
            try
            {
                DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < DT.Rows.Count; i++) //<---select all branches for given cdid.
                {
                    DataRow DR = DT.Rows[i];
                    RBranchid = DR["Branchid"].ToString();
                    // A non-empty builder means the SELECT head is already written, so this row
                    // only adds its id with a leading comma.
                    if (sb.Length != 0)
                    {
                        RBranchid = "," + RBranchid;
                        sb.Append("  " + RBranchid + "    ");
                    }
                    else
                    {
                        // The HQ status is read only while the builder is still empty. If it is
                        // neither "0" nor "1", nothing is appended, and the next row goes through
                        // this branch again.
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
                // The closing bracket is appended even when no row opened the SELECT.
                sb.Append(")");
                Dt2 = ObjCloudMain.GetData_DT(sb.ToString());

                // When no rows come back, the list keeps whatever items it already had.
                if (Dt2.Rows.Count > 0)
                {
                    cmbBranches.DataSource = Dt2;
                    cmbBranches.DataTextField = "branchfullname";
                    cmbBranches.DataValueField = "Branchid";
                    cmbBranches.DataBind();
                    // "Select Branch" takes index 0, so any real branch has an index of 1 or more.
                    cmbBranches.Items.Insert(0, "Select Branch");
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the dropdown stays as it was.
                ObjError.Write(ex);
                Log.Error(ex.Message);
            }
        }
        #endregion

        #region Inventory Lists Load
        //Group lists: value = Groupid, text = GroupName (saved into inventory.Group1..Group5)
        public void LoadGrp1(string sDB) { LoadList(cmbGroup1, () => ObjSel.Inv_Grp1List(sDB), "GroupName1", "Groupid", ""); }

        /// <summary>
        /// The group lists pass "" as firstItem, so index 0 is a blank entry; ClearInvForm selects
        /// it by setting the index to 0.
        /// </summary>
        public void LoadGrp2(string sDB) { LoadList(cmbGroup2, () => ObjSel.Inv_Grp2List(sDB), "GroupName2", "Groupid", ""); }

        public void LoadGrp3(string sDB) { LoadList(cmbGroup3, () => ObjSel.Inv_Grp3List(sDB), "GroupName3", "Groupid", ""); }

        public void LoadGrp4(string sDB) { LoadList(cmbGroup4, () => ObjSel.Inv_Grp4List(sDB), "GroupName4", "Groupid", ""); }

        public void LoadGrp5(string sDB) { LoadList(cmbGroup5, () => ObjSel.Inv_Grp5List(sDB), "GroupName5", "Groupid", ""); }

        /// <summary>
        /// "Select Category" sits at index 0, which btnSubmit_Click treats as no category chosen.
        /// </summary>
        public void LoadCategoryList(string sDB) { LoadList(cmbCategoryName, () => ObjSel.Inv_CategoryList(sDB), "Description", "CategoryID", "Select Category"); }

        //Units: value = UnitID (ShowInventory finds it by unitid), text = Unit (saved into inventory.Unit)
        public void LoadUnits(string sDB) { LoadList(cmbUnits, () => ObjSel.Inv_Units(sDB), "Unit", "UnitID"); }

        //Web price caption headers: text and value are the caption name (looked up with GetPriceCaptionHeaderIDByName)
        public void LoadPriceCaptionHeader(string sDB) { LoadList(cmbPriceTypeCaption, () => ObjSel.LoadPriceTypeHeader(sDB), "pricecaptionname", "pricecaptionname"); }

        //Take away charges: value = ID (saved into inventory.TAId)
        public void LoadTakeawayCharge(string sDB) { LoadList(cmbTakeAway, () => ObjSel.LoadTakeAwayCharge(sDB), "TakeAwayCaption", "ID"); }

        //Binds a list to the rows read; firstItem, when given, goes on top (nothing chosen)
        private void LoadList(DropDownList list, Func<DataTable> rows, string textField, string valueField, string firstItem = null)
        {
            try
            {
                // The query runs inside the try, so a failing read is logged the same way as a
                // failing bind, and the list is left untouched.
                list.DataSource = rows();
                list.DataTextField = textField;
                list.DataValueField = valueField;
                list.DataBind();
                // The default of null adds no item, while "" adds an empty one.
                if (firstItem != null)
                {
                    list.Items.Insert(0, firstItem);
                }
            }
            catch (Exception ex)
            {
                ObjError.Write(ex);
                Log.Error(ex.Message);
            }
        }
        #endregion

        //Save button: a new item (same checks as the Update button)
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // The barcode is checked first; a missing category is reported only when a barcode is
            // present.
            if (txtBarcode.Text == "")
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Please enter valid Barcode ') ", true);
            }
            else if (cmbCategoryName.SelectedIndex != 0)
            {
                SaveInventoryInfo();
                // SaveInventoryInfo leaves its result in K. Only a positive K clears the form and
                // reloads the page; otherwise no message is shown here.
                if (K > 0)
                {
                    ClearInvForm();
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Inventory Saved Successfully ');location.href='InventoryMaster.aspx' ", true);
                }
            }
            else
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' You must select the CategoryName ') ", true);
            }
        }

        public void ClearInvForm()
        {
            txtReadInventroyId.Text = "";
            txtBarcode.Text = "";
            cmbCategoryName.SelectedIndex = 0;
            cmbClass.SelectedIndex = 0;
            txtInventoryName.Text = "";
            txtDescription.Text = "";
            cmbUnits.SelectedIndex = 0;
            txtPrice1.Text = "";
            txtPrice2.Text = "";
            txtPrice3.Text = "";
            txtPrice4.Text = "";
            txtReorder.Text = "";
            txtSafty.Text = "";
            txtMaximum.Text = "";
            txtStockCode.Text = "";
            txtRStockCode.Text = "";
            txtNotes.Text = "";
            cmbGroup1.SelectedIndex = 0;
            cmbGroup2.SelectedIndex = 0;
            cmbGroup3.SelectedIndex = 0;
            cmbGroup4.SelectedIndex = 0;
            cmbGroup5.SelectedIndex = 0;
            txtEffectiveDt.Text = "";
            // Puts the buttons back in new-item mode, with Save shown and Update hidden.
            btnSubmit.Visible = true;
            btnUpdateInv.Visible = false;
        }

        //Inventory tax flag (same positions ShowInventory reads from Flag1)
        public void TaxValue2()
        {
            // Eight boxes give an eight-character string, with chk2InventoryCate first. For
            // example, ticking only chk2GST gives "00000010".
            hidenInventoryTax.Value = Flags(chk2InventoryCate, chk2Always, chk2TaxRate6, chk2TaxRate5, chk2TaxRate4, chk2TaxRate3, chk2GST, chk2scvc);
        }

        //Inventory printer flag (same positions ShowInventory reads from Flag2)
        public void Flag2Value2()
        {
            // Twenty boxes give twenty characters: chk2Invoice2 first, then RP19 down to RP1. For
            // example, ticking only chk2RP1 gives nineteen "0" followed by "1".
            HideInvenPrinter.Value = Flags(chk2Invoice2, chk2RP19, chk2RP18, chk2RP17, chk2RP16, chk2RP15, chk2RP14, chk2RP13, chk2RP12, chk2RP11,
                chk2RP10, chk2RP9, chk2RP8, chk2RP7, chk2RP6, chk2RP5, chk2RP4, chk2RP3, chk2RP2, chk2RP1);
        }

        //"1" for each ticked box and "0" for each other, in the order given
        private static string Flags(params CheckBox[] boxes)
        {
            StringBuilder flags = new StringBuilder();
            foreach (CheckBox box in boxes)
            {
                // One character per box, so the string's length and positions depend on the order
                // of the arguments.
                flags.Append(box.Checked ? "1" : "0");
            }
            return flags.ToString();
        }

        //Clears the application cache after an image upload, so the new image is read again
        public static void ClearCacheItems()
        {
            try
            {
                // All keys are collected before anything is removed, so the enumeration ends
                // before the cache changes.
                List<string> keys = new List<string>();
                IDictionaryEnumerator enumerator = HttpRuntime.Cache.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    keys.Add(enumerator.Key.ToString());
                }
                for (int i = 0; i < keys.Count; i++)
                {
                    // This removes every cache entry, not only those for images.
                    HttpRuntime.Cache.Remove(keys[i]);
                }
            }
            catch (Exception ex)
            {
                // Because the method is static, it creates its own BL_ErrorLog to write the error.
                new CLS_BL.BL_ErrorLog().Write(ex);
                Log.Error(ex.Message);
            }
        }
    }
}
