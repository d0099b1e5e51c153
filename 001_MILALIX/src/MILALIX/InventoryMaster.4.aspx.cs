using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;

namespace MILALIX
{
    public partial class InventoryMaster : System.Web.UI.Page
    {
        #region BranchList Load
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
                    cmbBranches.Items.Insert(0, "Select Branch");
                }
            }
            catch (Exception ex)
            {
                ObjError.Write(ex);
                Log.Error(ex.Message);
            }
        }
        #endregion

        #region Inventory Lists Load
        //Group lists: value = Groupid, text = GroupName (saved into inventory.Group1..Group5)
        public void LoadGrp1(string sDB) { LoadGrp(cmbGroup1, ObjSel.Inv_Grp1List, "GroupName1", sDB); }

        public void LoadGrp2(string sDB) { LoadGrp(cmbGroup2, ObjSel.Inv_Grp2List, "GroupName2", sDB); }

        public void LoadGrp3(string sDB) { LoadGrp(cmbGroup3, ObjSel.Inv_Grp3List, "GroupName3", sDB); }

        public void LoadGrp4(string sDB) { LoadGrp(cmbGroup4, ObjSel.Inv_Grp4List, "GroupName4", sDB); }

        public void LoadGrp5(string sDB) { LoadGrp(cmbGroup5, ObjSel.Inv_Grp5List, "GroupName5", sDB); }

        private void LoadGrp(System.Web.UI.WebControls.DropDownList cmbGroup, Func<string, DataTable> groupList, string textField, string sDB)
        {
            try
            {
                cmbGroup.DataSource = groupList(sDB);
                cmbGroup.DataValueField = "Groupid";
                cmbGroup.DataTextField = textField;
                cmbGroup.DataBind();
                cmbGroup.Items.Insert(0, "");
            }
            catch (Exception ex)
            {
                ObjError.Write(ex);
                Log.Error(ex.Message);
            }
        }

        public void LoadCategoryList(string sDB)
        {
            try
            {
                cmbCategoryName.DataSource = ObjSel.Inv_CategoryList(sDB);
                cmbCategoryName.DataTextField = "Description";
                cmbCategoryName.DataValueField = "CategoryID";
                cmbCategoryName.DataBind();
                cmbCategoryName.Items.Insert(0, "Select Category");
            }
            catch (Exception ex)
            {
                ObjError.Write(ex);
                Log.Error(ex.Message);
            }
        }

        //Units: value = UnitID (ShowInventory finds it by unitid), text = Unit (saved into inventory.Unit)
        public void LoadUnits(string sDB)
        {
            try
            {
                cmbUnits.DataSource = ObjSel.Inv_Units(sDB);
                cmbUnits.DataTextField = "Unit";
                cmbUnits.DataValueField = "UnitID";
                cmbUnits.DataBind();
            }
            catch (Exception ex)
            {
                ObjError.Write(ex);
                Log.Error(ex.Message);
            }
        }

        //Web price caption headers: text and value are the caption name (looked up with GetPriceCaptionHeaderIDByName)
        public void LoadPriceCaptionHeader(string sDB)
        {
            try
            {
                cmbPriceTypeCaption.DataSource = ObjSel.LoadPriceTypeHeader(sDB);
                cmbPriceTypeCaption.DataTextField = "pricecaptionname";
                cmbPriceTypeCaption.DataValueField = "pricecaptionname";
                cmbPriceTypeCaption.DataBind();
            }
            catch (Exception ex)
            {
                ObjError.Write(ex);
                Log.Error(ex.Message);
            }
        }

        //Take away charges: value = ID (saved into inventory.TAId)
        public void LoadTakeawayCharge(string sDB)
        {
            try
            {
                cmbTakeAway.DataSource = ObjSel.LoadTakeAwayCharge(sDB);
                cmbTakeAway.DataTextField = "TakeAwayCaption";
                cmbTakeAway.DataValueField = "ID";
                cmbTakeAway.DataBind();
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
            if (txtBarcode.Text == "")
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Please enter valid Barcode ') ", true);
            }
            else if (cmbCategoryName.SelectedIndex != 0)
            {
                SaveInventoryInfo();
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
            btnSubmit.Visible = true;
            btnUpdateInv.Visible = false;
        }

        //Inventory tax flag (same positions ShowInventory reads from Flag1)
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
            if (chk2GST.Checked == true) { RTax1[6] = "1"; }
            else { RTax1[6] = "0"; }
            if (chk2scvc.Checked == true) { RTax1[7] = "1"; }
            else { RTax1[7] = "0"; }
            StringBuilder joinflag1 = new StringBuilder();
            foreach (string flag1 in RTax1)
            {
                joinflag1.Append(flag1);
            }
            hidenInventoryTax.Value = Convert.ToString(joinflag1);
        }

        //Inventory printer flag (same positions ShowInventory reads from Flag2)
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
        }

        //Clears the application cache after an image upload, so the new image is read again
        public static void ClearCacheItems()
        {
            try
            {
                List<string> keys = new List<string>();
                IDictionaryEnumerator enumerator = HttpRuntime.Cache.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    keys.Add(enumerator.Key.ToString());
                }
                for (int i = 0; i < keys.Count; i++)
                {
                    HttpRuntime.Cache.Remove(keys[i]);
                }
            }
            catch (Exception ex)
            {
                new CLS_BL.BL_ErrorLog().Write(ex);
                Log.Error(ex.Message);
            }
        }
    }
}
