/*
 * Runs the server-side handlers of an inventory page: paging a filtered inventory grid, deleting
 * an item with its related rows, logging that deletion, and loading one item by barcode. Most
 * handlers first resolve the page field BranchAlias from the cmbBranches selection. "HQ" maps to
 * Session["Branch_HQ"], and any other name goes through ObjUserBL.GetBranchRealValue. Queries then
 * fill that value into "{0}" with string.Format, so every table is read from the chosen branch's
 * schema, while user-typed text only reaches SQL as the @SearchVal or @Inventoryid parameter.
 * Query results land in the shared DT or DTInvInfo fields. CreateLog_Delete_Inventory needs
 * BranchAlias to be set before it is called.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using MySql.Data.MySqlClient;

namespace MILALIX
{

    public partial class InventoryMaster : System.Web.UI.Page
    {
        /// <summary>
        /// Rebinds the inventory grid for the requested page by rerunning the query picked by the
        /// cmbSearch selection, because the grid holds no rows of its own between postbacks. The
        /// search index chooses which column the trimmed txtSearchVal text is matched against, and
        /// chkActiveonly picks active or inactive rows.
        /// </summary>
        protected void grdInventoryView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // With the branch list hidden, the handler binds the default view from the HQ session
            // value and returns early, so none of the search branches below run.
            if (cmbBranches.Visible == false)
            {
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadInventoryview(Session["Branch_HQ"].ToString());
                return;
            }

            else
            {
                // The branch is resolved here and again inside each search case; every case
                // recomputes it the same way from the current selection.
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
                // Registers a startup call to the client function ShowModalInventoryList, so the
                // browser runs it again once the postback page loads.
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryList();", true);
            }
            // Indexes 0 to 7 form one if/else chain, and indexes 8 to 15 form a second chain
            // below, so a selection is matched at most once. No case tests index 13 or anything
            // above 15, and such a selection only gets the page index and startup script set
            // above.
            if (cmbSearch.SelectedIndex == 0)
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
                if (chkActiveonly.Checked == true)
                {
                    // Index 0 adds the first WHERE clause itself, since its base query has none;
                    // the other cases append to an existing WHERE with " and". A checked box keeps
                    // rows whose active flag is non-zero, and an unchecked box keeps only rows
                    // where it is exactly 0, not all rows.
                    sActive = " where I.active <> 0";
                }

                else
                {
                    sActive = " where I.active = 0";
                }

                // The inner join drops any inventory row whose Categoryid has no match in
                // inventorycategories. For example, a branch resolving to shopdb reads
                // shopdb.inventory joined to shopdb.inventorycategories.
                string Query = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " + sActive;
                string Query1 = string.Format(Query, BranchAlias);
                DT = ObjMain.GetData_DT(Query1);

                // PageIndex must be set before DataBind, or the grid would render the old page
                // from the new data source.
                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }

            else if (cmbSearch.SelectedIndex == 1)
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
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }

                else
                {
                    sActive = " and I.active = 0";
                }

                // An exact match on Inventoryid, unlike the other text cases, which use substring
                // matches.
                string Query = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where I.Inventoryid=@SearchVal   " + sActive;
                string Query1 = string.Format(Query, BranchAlias);

                // The trimmed search text travels as a parameter, so quotes or percent signs typed
                // by the user are sent as data rather than SQL text.
                MySqlParameter[] _array = new MySqlParameter[]
                {
                    new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()),
                };
                DT = ObjMain.NewGetData_DT(Query1, _array);

                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }

            else if (cmbSearch.SelectedIndex == 2)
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
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }

                else
                {
                    sActive = " and I.active = 0";
                }
                // CONCAT('%', @SearchVal, '%') matches the text anywhere in the barcode. Empty
                // search text gives '%%', which matches every row whose barcode is not NULL.
                string Query = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.barcode like CONCAT('%', @SearchVal, '%')  " + sActive;
                MySqlParameter[] _array = new MySqlParameter[]
                {
                    new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()),
                };
                string Query1 = string.Format(Query, BranchAlias);
                DT = ObjMain.NewGetData_DT(Query1, _array);

                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }

            else if (cmbSearch.SelectedIndex == 3)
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
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }

                else
                {
                    sActive = " and I.active = 0";
                }
                // Same substring match as the barcode case, applied to InventoryName.
                string Query = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.InventoryName like CONCAT('%', @SearchVal, '%') " + sActive;
                string Query1 = string.Format(Query, BranchAlias);
                MySqlParameter[] _array = new MySqlParameter[]
                {
                    new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()),
                };
                DT = ObjMain.NewGetData_DT(Query1, _array);

                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }

            else if (cmbSearch.SelectedIndex == 4)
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
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }

                else
                {
                    sActive = " and I.active = 0";
                }
                // Substring match on Description; rows with a NULL description never match.
                string Query = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.Description like CONCAT('%', @SearchVal, '%') " + sActive;
                string Query1 = string.Format(Query, BranchAlias);
                MySqlParameter[] _array = new MySqlParameter[]
                {
                    new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()),
                };
                DT = ObjMain.NewGetData_DT(Query1, _array);

                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }

            else if (cmbSearch.SelectedIndex == 5)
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
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }

                else
                {
                    sActive = " and I.active = 0";
                }

                // One value is compared for equality against all four price columns, so typing 5
                // lists any item whose Price, price2, price3 or price4 equals 5.
                string Query = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where (Price =@SearchVal  OR price2 =@SearchVal OR price3 =@SearchVal OR  price4 =@SearchVal) " + sActive;
                string Query1 = string.Format(Query, BranchAlias);
                MySqlParameter[] _array = new MySqlParameter[]
                {
                    new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()),
                };
                DT = ObjMain.NewGetData_DT(Query1, _array);

                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }

            else if (cmbSearch.SelectedIndex == 6)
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
                // This case uses its own local active filter string instead of the shared sActive
                // field, but it builds the same " and" clause.
                string sActive1 = string.Empty;
                if (chkActiveonly.Checked == true)
                {
                    sActive1 = " and I.active <> 0";
                }

                else
                {
                    sActive1 = " and I.active = 0";
                }
                // Adds an OnHandICA column per item by summing pquantity-(CutQuantity+RetailQty)
                // over that item's inventorycostaverage rows. For example, rows (10, 2, 1) and (5,
                // 0, 0) give 7 + 5 = 12. The inner join leaves out items with no cost-average
                // rows, and GROUP BY I.inventoryid gives one row per item.
                string Query = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I "
                               + " " + " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid "
                               + " " + " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid where c.categoryname like CONCAT('%', @SearchVal, '%')   " + sActive1
                               + " " + "    group by I.inventoryid";
                string Query1 = string.Format(Query, BranchAlias);

                MySqlParameter[] _array = new MySqlParameter[]
                {
                    new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()),
                };
                DT = ObjMain.NewGetData_DT(Query1, _array);

                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }

            else if (cmbSearch.SelectedIndex == 7)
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
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }

                else
                {
                    sActive = " and I.active = 0";
                }
                // Restricts the barcode substring search to items with Class '10', joining
                // categories under alias B.
                string Query = "Select * from {0}.inventory as I join {0}.inventorycategories as B on I.CategoryID = B.CategoryID Where Class = '10' and BarCode like CONCAT('%', @SearchVal, '%') " + sActive;
                string Query1 = string.Format(Query, BranchAlias);
                MySqlParameter[] _array = new MySqlParameter[]
                {
                    new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()),
                };
                DT = ObjMain.NewGetData_DT(Query1, _array);

                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            // Cases 8 to 12 pass a group column name, group1 through group5, to LoadGroupDetail
            // together with the trimmed text; the page index is set first so that method's binding
            // shows the requested page.
            if (cmbSearch.SelectedIndex == 8)
            {

                string GroupVal = "group1";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(GroupVal, txtSearchVal.Text.ToString().Trim());
            }

            else if (cmbSearch.SelectedIndex == 9)
            {
                string GroupVal = "group2";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(GroupVal, txtSearchVal.Text.ToString().Trim());
            }

            else if (cmbSearch.SelectedIndex == 10)
            {
                string GroupVal = "group3";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(GroupVal, txtSearchVal.Text.ToString().Trim());
            }

            else if (cmbSearch.SelectedIndex == 11)
            {
                string GroupVal = "group4";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(GroupVal, txtSearchVal.Text.ToString().Trim());
            }

            else if (cmbSearch.SelectedIndex == 12)
            {
                string GroupVal = "group5";
                grdInventoryView.PageIndex = e.NewPageIndex;
                LoadGroupDetail(GroupVal, txtSearchVal.Text.ToString().Trim());
            }

            else if (cmbSearch.SelectedIndex == 14)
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
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }

                else
                {
                    sActive = " and I.active = 0";
                }

                // Joins inventory to Webtakeawaychargeonly through I.Taid = TA.id and matches the
                // text against Takeawaycaption, so items with no matching takeaway row are left
                // out.
                string Query = "select * from {0}.inventory as I  join  {0}.Webtakeawaychargeonly as TA ON I.Taid=TA.id join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  where TA.Takeawaycaption  like CONCAT('%', @SearchVal, '%') " + sActive;
                string Query1 = string.Format(Query, BranchAlias);
                MySqlParameter[] _array = new MySqlParameter[]
                {
                    new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()),
                };
                DT = ObjMain.NewGetData_DT(Query1, _array);

                grdInventoryView.PageIndex = e.NewPageIndex;
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
            else if (cmbSearch.SelectedIndex == 15)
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
                if (chkActiveonly.Checked == true)
                {
                    sActive = " and I.active <> 0";
                }

                else
                {
                    sActive = " and I.active = 0";
                }
                // Substring match on StockCode; the parameter is built before the query is
                // formatted, which does not change the result.
                string Query = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.StockCode like CONCAT('%', @SearchVal, '%') " + sActive;
                MySqlParameter[] _array = new MySqlParameter[]
                {
                    new MySqlParameter("@SearchVal",txtSearchVal.Text.ToString().Trim()),
                };
                string Query1 = string.Format(Query, BranchAlias);

                // Here the page index is set before the query runs, yet it still comes before
                // DataBind, which is the only order that matters.
                grdInventoryView.PageIndex = e.NewPageIndex;
                DT = ObjMain.NewGetData_DT(Query1, _array);

                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();
            }
        }

        /// <summary>
        /// Deletes the item whose id is in txtReadInventroyId from inventory and from four related
        /// tables, one statement at a time. It may write a delete log, then calls UPDATEBRANCH and
        /// sends the browser back to a fresh copy of the page.
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // Unlike the paging and barcode handlers, this one reads cmbBranches.SelectedItem
            // without first checking whether the list is visible.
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

            // Each delete matches the raw text box value through the @Inventoryid parameter and
            // returns its affected-row count. Q holds the inventory count, K the timeschedule
            // count, and L the filedetails count.
            string Query = " Delete from {0}.inventory where Inventoryid=@Inventoryid;";
            string Query1 = string.Format(Query, BranchAlias);
            MySqlParameter[] SqlPrm = new MySqlParameter[] { new MySqlParameter("@Inventoryid", txtReadInventroyId.Text) };
            Q = ObjMain.ExecuteQuery(Query1, SqlPrm);


            string Query2 = " Delete from {0}.inventorycostaverage where Inventoryid=@Inventoryid;";
            string Query3 = string.Format(Query2, BranchAlias);
            MySqlParameter[] SqlPrm1 = new MySqlParameter[] { new MySqlParameter("@Inventoryid", txtReadInventroyId.Text) };
            R = ObjMain.ExecuteQuery(Query3, SqlPrm1);

            string Query4 = " Delete from {0}.timeschedule where Inventoryid=@Inventoryid;";
            string Query5 = string.Format(Query4, BranchAlias);
            MySqlParameter[] SqlPrm2 = new MySqlParameter[] { new MySqlParameter("@Inventoryid", txtReadInventroyId.Text) };
            K = ObjMain.ExecuteQuery(Query5, SqlPrm2);

            string Query6 = " Delete from {0}.priceflag where Inventoryid=@Inventoryid;";
            string Query7 = string.Format(Query6, BranchAlias);
            MySqlParameter[] SqlPrm3 = new MySqlParameter[] { new MySqlParameter("@Inventoryid", txtReadInventroyId.Text) };
            // The priceflag count is stored in R, replacing the inventorycostaverage count saved
            // there just above.
            R = ObjMain.ExecuteQuery(Query7, SqlPrm3);

            string Query8 = " Delete from {0}.filedetails where Inventoryid=@Inventoryid;";
            string Query9 = string.Format(Query8, BranchAlias);
            MySqlParameter[] SqlPrm4 = new MySqlParameter[] { new MySqlParameter("@Inventoryid", txtReadInventroyId.Text) };
            L = ObjMain.ExecuteQuery(Query9, SqlPrm4);

            // Because R now holds the priceflag count, the log row is written only when both the
            // inventory row and at least one priceflag row were removed. For example, Q = 1 and R
            // = 0 writes no log.
            if (Q > 0 && R > 0)
            {
                CreateLog_Delete_Inventory(txtReadInventroyId.Text);
            }
            // Runs after all five deletes, with the same resolved alias, whether or not any row
            // was removed.
            UPDATEBRANCH(BranchAlias);
            // The alert shows the success message whatever the delete counts were, and setting
            // location.href reloads InventoryMaster.aspx with a GET, which drops this postback's
            // form state.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Inventory Deleted Successfully!.');location.href='InventoryMaster.aspx'", true);
        }

        /// <summary>
        /// Inserts one InventoryDeleteLog row into the schema in the BranchAlias field, so a caller
        /// must resolve BranchAlias first, as btnDelete_Click does.
        /// </summary>
        public void CreateLog_Delete_Inventory(string Inventoryid)
        {
            string Query = "Insert into {0}.InventoryDeleteLog(Inventoryid,Deleteby,Deleteddate,userid)values(@Inventoryid,@Deleteby,@Deleteddate,@userid); ";
            string Query1 = string.Format(Query, BranchAlias);
            // Convert.ToInt32 throws FormatException if the id or Session["UserId"] is not an
            // integer string. A missing Session["UserName"] makes ToString throw
            // NullReferenceException before the insert runs. The date comes from the page field
            // Curr_Date.
            MySqlParameter[] SqlPrm1 = new MySqlParameter[]
            {
                new MySqlParameter("@Inventoryid",Convert.ToInt32(Inventoryid)),
                new MySqlParameter("@Deleteby",Session["UserName"].ToString()),
                new MySqlParameter("@Deleteddate",Curr_Date),
                new MySqlParameter("@userid",Convert.ToInt32(Session["UserId"].ToString()))

            };
            K = ObjMain.ExecuteQuery(Query1, SqlPrm1);
        }

        /// <summary>
        /// Looks up one item by the trimmed barcode in the resolved branch. If none is found, the
        /// form is cleared; otherwise the form is filled and switched to update mode.
        /// </summary>
        protected void btnSearchBarcode_Click(object sender, EventArgs e)
        {
            // A hidden branch list means the HQ session value is used directly, matching the
            // early-return case of the paging handler.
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
            // Clears any earlier image error before the lookup, so a stale message does not stay
            // on screen next to the new item.
            lblImageError.Text = "";
            // DTInvInfo keeps the lookup result on the page instance for the rest of this request.
            DTInvInfo = ObjSel.GetInvInfo(BranchAlias, txtBarcode.Text.ToString().Trim());
            // Zero rows shows a browser alert and resets the form through ClearInvForm; any row
            // count above zero takes the display path.
            if (DTInvInfo.Rows.Count == 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Item not found, please enter valid Barcode ')", true);
                ClearInvForm();
            }
            else
            {
                // Sets the effective date to today's date from Curr_DateOnly before ShowInventory
                // runs.
                txtEffectiveDt.Text = Curr_DateOnly;
                ShowInventory();
                // Hides the create button and shows the update button, so a later submit updates
                // the loaded item instead of inserting a new one.
                btnSubmit.Visible = false;
                btnUpdateInv.Visible = true;
                txtBarcode.Focus();
            }
        }

        /// <summary>
        /// Reloads the grid through LoadInventoryview, passing it the sort expression of the
        /// clicked column header.
        /// </summary>
        protected void OnSorting(object sender, GridViewSortEventArgs e)
        {
            LoadInventoryview(e.SortExpression);
        }
    }
}
