/*
 * Builds the shared shell of the admin pages on each request: it sends visitors without a session
 * user name to the login page, shows the user and company name, and binds the notification list.
 * It then compares the content page's app-relative path with a fixed list of pages and gives the
 * matching menu link a white inline colour so the current page stands out. On the dashboard and
 * the online KDS pages it counts unread order notifications in the schema named by the user's
 * ActiveValue, and on the summary report it counts items under their reorder level. On the
 * dashboard and reorder report, GetCumulativeCount repeats that reorder count in each branch
 * schema the user can reach and binds the branches with at least one such item. Session keys
 * UserName, Cd_Id, UserId and CM_ID must be set before these steps run.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CLS_PL;
using System.Data;
using CLS_BL;

namespace MILALIX
{
    public partial class SunMaster : System.Web.UI.MasterPage
    {
        #region variable Declaration
        /// <summary>
        /// The helpers are created per master page instance, so each request gets fresh objects;
        /// ObjMain runs all the raw SQL text in Page_Load and GetCumulativeCount, through
        /// ExecuteScalar for single values and GetData_DT for tables.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        CLS_DL.MYSQLCLOUD ObjMain = new CLS_DL.MYSQLCLOUD();

        /// <summary>
        /// cd_ID comes from the session and is turned into cm_ID, which in turn yields CompanyName;
        /// Page_Load fills the three in that order.
        /// </summary>
        string cd_ID = string.Empty;
        string cm_ID = string.Empty;
        string CompanyName = string.Empty;
        /// <summary>
        /// Dt holds the notification list that Page_Load binds to dtNotification.
        /// </summary>
        DataTable Dt = new DataTable();
        /// <summary>
        /// Count strings as returned by ExecuteScalar; Page_Load treats an empty string as no
        /// result and parses anything else with Convert.ToInt32.
        /// </summary>
        string OrderCnt = string.Empty;
        string ReOrderCnt = string.Empty;
        /// <summary>
        /// ActiveCallvalue is the ActiveValue read for the session user and is spliced into the SQL
        /// as a schema name; ChkTableExist holds the table name found in information_schema, or an
        /// empty string when the notification table is absent.
        /// </summary>
        string ActiveCallvalue = string.Empty;
        string ChkTableExist = string.Empty;
        DataTable DtResult = new DataTable();

        /// <summary>
        /// Built lazily by GetCumulativeCount: it has no columns until the first branch row is
        /// added, and it then collects one row per branch with that branch's reorder count.
        /// </summary>
        DataTable DTFinalReorderdata = new DataTable();
        /// <summary>
        /// Scratch values overwritten on each loop pass in GetCumulativeCount; after the loop they
        /// hold the last branch read.
        /// </summary>
        string Branchid = string.Empty;
        string BranchName = string.Empty;
        string DatabaseName = string.Empty;
        string RCount = string.Empty;
        #endregion
        /// <summary>
        /// Runs for every content page that uses this master. The menu highlighting, the order
        /// badge and the reorder panels each depend only on the path of the current content page,
        /// so adding a page to the menu means adding both a control in the markup and a path check
        /// here.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["UserName"] == null)
            {
                // With this overload the response ends here, so none of the session reads below
                // run for a visitor without a user name.
                Response.Redirect("Login.aspx");
            }

            // The as string cast means a non-string session value leaves the label unset instead
            // of throwing.
            if (!string.IsNullOrEmpty(Session["UserName"] as string))
            {
                lblSessionUser.Text = this.Session["UserName"].ToString();
            }

            // Needs Session["Cd_Id"] to be present, since a missing key makes ToString throw. The
            // lookups must keep this order, because GETcmid supplies the id that GetComp_Name
            // takes.
            cd_ID = this.Session["Cd_Id"].ToString();
            cm_ID = ObjSel.GETcmid(cd_ID);
            CompanyName = ObjSel.GetComp_Name(cm_ID);

            lblCompanyName.Text = CompanyName;
            lblCompanyLable.Text = CompanyName;

            // Bound on every load, postbacks included, so the list reflects the current query
            // result each time.
            Dt = ObjSel.GetNotificationList();
            dtNotification.DataSource = Dt;
            dtNotification.DataBind();

            //Check Default Dashboard Forced Relocation
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/Dashboard.aspx", StringComparison.OrdinalIgnoreCase))
            {
                // Compared against exactly two spellings of one user name, not case-insensitively,
                // so any other capitalisation stays on Dashboard.aspx.
                if (Session["UserName"].ToString() == "user1" || Session["UserName"].ToString() == "User1")
                {
                    // Passing false does not end the response, so the rest of Page_Load, including
                    // the dashboard queries further down, still runs for this request before the
                    // browser follows the redirect.
                    Response.Redirect("DashboardNew.aspx", false);
                }
            }
            //Dashboard & Report Section

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/Dashboard.aspx", StringComparison.OrdinalIgnoreCase))
            {
                // Each check in this run is an independent if on the content page path, compared
                // case-insensitively, so only the link whose path matches gets the white colour; a
                // page not in the list leaves every link in its default colour.
                rDashboard.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/SummaryReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rSummaryReport.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/ItemSale.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rItemSale.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/TaxAnalysis.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rTaxAnalysis.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/TopsaleNew.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rTopsaleNew.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/MonthlySale.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rMonthlySale.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/HourlySale.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rHourlySale.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/GroupSale.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rGroupSale.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/CondimentReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rCondimentReport.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/JournalReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rJournalReport.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/SpecialDiscount.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rSpecialDiscount.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/RAPOReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rRAPOReport.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/InventoryListReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rInventoryListReport.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/RetailPayment.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rRetailPayment.Attributes.Add("Style", "color:#fff");
            }

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/DetailstockReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rDetailstockReport.Attributes.Add("Style", "color:#fff");
            }

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/StockMovementNew.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rStockMovementNew.Attributes.Add("Style", "color:#fff");
            }

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/ReorderReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rReorderReport.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/TimeInOutReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rTimeInOutReport.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/TimedurationReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rTimedurationReport.Attributes.Add("Style", "color:#fff");
            }
            //Menus

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/InventoryMaster.aspx", StringComparison.OrdinalIgnoreCase))
            {
                // Links for master data, settings, CRM and integrations follow the same
                // one-path-one-control rule as the report links above.
                rInventoryMaster.Attributes.Add("Style", "color:#fff");
            }
            if(this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/InventoryPackage.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rInventoryPackage.Attributes.Add("Style", "color:#fff");
            }
           
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/CategoryMaster.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rCategoryMaster.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/GroupMaster.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rGroupMaster.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/NewGroupCondiment.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rNewGroupCondiment.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/Modifier.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rModifier.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/TaxMaster.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rTaxMaster.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/InventoryPromotions.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rInventoryPromotions.Attributes.Add("Style", "color:#fff");
            }

            if(this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/Inventory.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rInventory.Attributes.Add("Style", "color:#fff");
            }


            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/InventoryStockCollector.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rInventoryStockCollector.Attributes.Add("Style", "color:#fff");
            }

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/Stocktransfer.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rStocktransfer.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/StockReceiving.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rStockReceiving.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/StockReturn.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rStockReturn.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/StockReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rStockReport.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/UpdateInventory.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rUpdateInventory.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/MemberHistory.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rMemberHistory.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/ConsumerBehaviourAnalysis.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rConsumerBehaviourAnalysis.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/CategoryCustomize.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rCategoryCustomize.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/PriceCaptionSetting.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rPriceCaptionSetting.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/Iorderlasetting.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rIorderlasetting.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/BannerSchedule.aspx", StringComparison.OrdinalIgnoreCase))
            {
                // The control name does not follow the page name here (BannerSchedule.aspx lights
                // rBannertimeschedule), so pair paths and controls as written, not by name.
                rBannertimeschedule.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/Layoutsetting.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rLayoutsetting.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/MenuGroupCreation.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rMenugroupcreation.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/UpsellingSetting.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rUpsellingSetting.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/PromoCode.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rPromoCode.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/OperatingHours.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rOperatingHours.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/BulkImagePostToS3.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rBulkImagePostToS3.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/CRMCustomerMaster.aspx", StringComparison.OrdinalIgnoreCase))
            {
                // Another pair whose names differ: CRMCustomerMaster.aspx lights
                // rCRMCustomerMaster3.
                rCRMCustomerMaster3.Attributes.Add("Style", "color:#fff");
            }

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/CRMMembershipcampaign.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rCRMMembershipcampaign.Attributes.Add("Style", "color:#fff");
            }

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/CampaignAdjustment.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rcampaignAdjustment.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/CampaignReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rCampaignReport.Attributes.Add("Style", "color:#fff");
            }

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/UserCreation.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rUserCreation.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/UserRights.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rUserRights.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/Logout.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rLogout.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/ZeroIntegration.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rzerointegration.Attributes.Add("Style", "color:#fff");
            }

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/SupplierwisecostandcollectionReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                // SupplierwisecostandcollectionReport.aspx lights the shorter-named
                // rSupplierwiseCostReport.
                rSupplierwiseCostReport.Attributes.Add("Style", "color:#fff");
            }

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/InteractiveDashboard.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rInteractiveDashboard.Attributes.Add("Style", "color:#fff");
            }

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/Zoho.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rzoho.Attributes.Add("Style", "color:#fff");
            }
            
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/OneTimePromocode.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rOnetimePromoCode.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/InventoryBatchAdjust.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rInventoryBatchAdjust.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/PDPAContends.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rPDPAContends.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/PriceSwitch.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rPriceSwitch.Attributes.Add("Style", "color:#fff");
            }

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/Quickbook.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rQuickbook.Attributes.Add("Style", "color:#fff");
            }

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/KioskLandingpage.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rKioskLandingpage.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/KioskBanner.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rKioskbanner.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/WebStockSetting.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rWebstockSetting.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/SalesInvoice.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rSalesInvoice.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/SalesInvoiceList.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rSalesInvoiceList.Attributes.Add("Style", "color:#fff");
            }

            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/Sales.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rSales.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/StkMovement.aspx", StringComparison.OrdinalIgnoreCase))
            {
                rstkMovement.Attributes.Add("Style", "color:#fff");
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/DetailStkReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                // DetailStkReport.aspx lights rDetailstockReportNew, while DetailstockReport.aspx
                // above lights rDetailstockReport; both paths stay separate.
                rDetailstockReportNew.Attributes.Add("Style", "color:#fff");
            }
            // The notification badge is fetched only on these three pages; on any other page the
            // final else hides dvOrderCnt.
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/Dashboard.aspx", StringComparison.OrdinalIgnoreCase)
                    || this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/OnlineKDS.aspx", StringComparison.OrdinalIgnoreCase)
                    || this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/OnlineKDSDetails.aspx", StringComparison.OrdinalIgnoreCase))
            {
                // The user's ActiveValue is read first because it names the schema that every
                // following query addresses; this needs Session["UserId"] to be set.
                string qry = "select ActiveValue from portaldb.usermaster  where Userid=" + this.Session["UserId"].ToString() + " ";

                ActiveCallvalue = ObjMain.ExecuteScalar(qry);
                // Checks information_schema before counting, so a schema without an
                // olkdsnotification table hides the badge rather than running the count against a
                // missing table; an empty result means the table was not found.
                ChkTableExist = ObjMain.ExecuteScalar("SELECT table_name FROM information_schema.tables WHERE table_schema = '" + ActiveCallvalue + "' AND table_name = 'olkdsnotification';");
                if (ChkTableExist != "")
                {
                // Counts rows with Status=0. A nonzero count goes in lblOrderCnt, while zero or an
                // empty result hides dvOrderCnt: "3" shows 3, "0" hides the badge. A value
                // Convert.ToInt32 cannot parse throws.
                OrderCnt = ObjMain.ExecuteScalar("select count(*) as Cnt from   " + ActiveCallvalue + ".olkdsnotification where Status=0");
                if (OrderCnt != "")
                {
                    if (Convert.ToInt32(OrderCnt) != 0)
                    {
                        lblOrderCnt.Text = OrderCnt;
                    }
                    else
                    {
                        dvOrderCnt.Visible = false;
                    }
                }
                else
                {                    
                    dvOrderCnt.Visible = false;
                }
                }
                else
                {                  
                    dvOrderCnt.Visible = false;
                }
            }
            else
            {
                dvOrderCnt.Visible = false;
            }
            //Reorder Count
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/SummaryReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                // liReorder is hidden here, and the later path check sets it to hidden again for
                // this page, so the summary report shows only DivReOrder and never the branch
                // list.
                liReorder.Visible = false;

                string qry = "select ActiveValue from portaldb.usermaster  where Userid=" + this.Session["UserId"].ToString() + " ";

                ActiveCallvalue = ObjMain.ExecuteScalar(qry);

                // An item counts when it has a positive reorder level and PQuantity minus
                // CutQuantity minus RetailQty falls below it: with Reorderlevel 10, PQuantity 50,
                // CutQuantity 35 and RetailQty 8 the stock is 7, so it counts. Items with no
                // InventoryCostAverage row give NULL for the subtraction, the comparison is not
                // true, and they are left out.
                string qry1 = "Select Count(I.InventoryID) as Count  From " + ActiveCallvalue + ".Inventory I Left Outer Join " + ActiveCallvalue + ".InventoryCategories IC On I.CategoryID=IC.CategoryID Left Outer Join " + ActiveCallvalue + ".InventoryCostAverage ICA On I.InventoryID=ICA.InventoryID " +
                              " Where I.Reorderlevel>0 And ICA.PQuantity-ICA.CutQuantity-ICA.RetailQty<I.Reorderlevel;";

                ReOrderCnt = ObjMain.ExecuteScalar(qry1);

                // Same display rule as the order badge: nonzero fills lblReorderCount, while zero
                // or an empty result hides DivReOrder.
                if (ReOrderCnt != "")
                {
                    if (Convert.ToInt32(ReOrderCnt) != 0)
                    {
                        lblReorderCount.Text = ReOrderCnt;
                    }
                    else
                    {
                        DivReOrder.Visible = false;
                    }
                }
                else
                {
                    DivReOrder.Visible = false;
                }
            }
            else
            {
                // Every page other than the summary report hides the single-schema reorder badge.
                DivReOrder.Visible = false;
            }
            if (this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/Dashboard.aspx", StringComparison.OrdinalIgnoreCase)
                    || this.Page.TemplateControl.AppRelativeVirtualPath.Equals("~/ReorderReport.aspx", StringComparison.OrdinalIgnoreCase))
            {
                // Shown before the call because GetCumulativeCount can only hide it again, which
                // it does when no branch has items under reorder level; on all other pages it
                // stays hidden.
                liReorder.Visible = true;
                GetCumulativeCount();
            }
            else
            {
                liReorder.Visible = false;
            }            
        }
        #region "FunctionBind"
        /// <summary>
        /// Gathers the branches the session user has multi-access to under the company in
        /// Session["CM_ID"], runs the reorder count in each branch's schema and binds those with a
        /// count of at least one to DtReorderList. Needs Session["UserId"] and Session["CM_ID"],
        /// and relies on Page_Load having already made liReorder visible.
        /// </summary>
        public void GetCumulativeCount()
        {
            DataTable DtCompany = new DataTable();
            // Returns active branches (status 'A') of the session company, linked to the user
            // through subcompmaster with Multi_Access other than 'N', leaving out branch id 1;
            // cd_BranchAlias is then used as the schema name for each count.
            string QryCompany = " select  P.cd_branchName,"
                         + "  P.cd_BranchAlias, P.cd_BranchId "
                         + "  from  portaldb.companydetails as P "
                         + "  inner join portaldb.subcompmaster as S "
                         + "  on P.cd_BranchId=S.cd_Branchid "
                         + "  where S.userid=" + this.Session["UserId"].ToString()+" and Multi_Access<>'N' And P.status='A' "
                         + " and P.cm_id=" + this.Session["CM_ID"].ToString() + "  and P.cd_BranchId<>1 ;";
            DtCompany = ObjMain.GetData_DT(QryCompany);
            // With no branch rows nothing is bound and liReorder keeps the visible state set by
            // Page_Load.
            if (DtCompany.Rows.Count > 0)
            {

                for (int i = 0; i < DtCompany.Rows.Count; i++)
                {
                    DataRow DtRow = DtCompany.Rows[i];
                    Branchid = DtRow["cd_BranchId"].ToString();
                    BranchName = DtRow["cd_branchName"].ToString();
                    DatabaseName = DtRow["cd_BranchAlias"].ToString();
                    // On the first pass the table is empty, so the else branch adds the four
                    // columns before adding its row; later passes reuse those columns. Both
                    // branches run the same count query as the summary report, each against the
                    // branch's own schema.
                    if (DTFinalReorderdata.Rows.Count > 0)
                    {
                        DataRow dtrow = DTFinalReorderdata.NewRow();
                        dtrow["BranchId"] = Branchid;
                        dtrow["BranchName"] = BranchName;
                        dtrow["DatabaseName"] = DatabaseName;
                        string qry1 = "Select Count(I.InventoryID) as Count  From " + DatabaseName + ".Inventory I Left Outer Join " + DatabaseName + ".InventoryCategories IC On I.CategoryID=IC.CategoryID Left Outer Join " + DatabaseName + ".InventoryCostAverage ICA On I.InventoryID=ICA.InventoryID " +
                                       " Where I.Reorderlevel>0 And ICA.PQuantity-ICA.CutQuantity-ICA.RetailQty<I.Reorderlevel;";
                        RCount = ObjMain.ExecuteScalar(qry1);
                        // The column is typed int, so the DataTable converts the string from
                        // ExecuteScalar on assignment; a value that is not a whole number throws
                        // here.
                        dtrow["ReorderCount"] = RCount;
                        DTFinalReorderdata.Rows.Add(dtrow);
                    }
                    else
                    {
                        // Columns are added only while the table has no rows, which is the first
                        // branch only, since the table is a field created fresh with each page
                        // instance.
                        DTFinalReorderdata.Columns.Add("BranchId", typeof(string));
                        DTFinalReorderdata.Columns.Add("BranchName", typeof(string));
                        DTFinalReorderdata.Columns.Add("DatabaseName", typeof(string));
                        DTFinalReorderdata.Columns.Add("ReorderCount", typeof(int));
                        DataRow dtrow = DTFinalReorderdata.NewRow();
                        dtrow["BranchId"] = Branchid;
                        dtrow["BranchName"] = BranchName;
                        dtrow["DatabaseName"] = DatabaseName;
                        string qry2 = "Select Count(I.InventoryID) as Count  From " + DatabaseName + ".Inventory I Left Outer Join " + DatabaseName + ".InventoryCategories IC On I.CategoryID=IC.CategoryID Left Outer Join " + DatabaseName + ".InventoryCostAverage ICA On I.InventoryID=ICA.InventoryID " +
                                         " Where I.Reorderlevel>0 And ICA.PQuantity-ICA.CutQuantity-ICA.RetailQty<I.Reorderlevel;";
                        RCount = ObjMain.ExecuteScalar(qry2);
                        dtrow["ReorderCount"] = RCount;
                        DTFinalReorderdata.Rows.Add(dtrow);
                    }
                }
                //Linq
                var value = from customer in DTFinalReorderdata.AsEnumerable()
                            where customer.Field<int>("ReorderCount") >=1
                            select new
                            {
                                BranchId = customer.Field<string>("BranchId"),
                                BranchName = customer.Field<string>("BranchName"),
                                DatabaseName = customer.Field<string>("DatabaseName"),
                                ReorderCount = customer.Field<int>("ReorderCount"),

                            };

                // When every branch counts zero, the reorder menu item is hidden again, undoing
                // the visibility set in Page_Load.
                if (value.Count() > 0)
                {
                    DtReorderList.DataSource = value;
                    DtReorderList.DataBind();
                }
                else
                {
                    liReorder.Visible = false;
                }

            }
        }
        #endregion
    }
}
