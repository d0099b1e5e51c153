namespace MILALIX
{
    public partial class UpdateInventory
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Label lblmsg;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.CheckBox chkSelectALL;
        protected global::System.Web.UI.WebControls.CheckBox chkUnits;
        protected global::System.Web.UI.WebControls.CheckBox chkCategories;
        protected global::System.Web.UI.WebControls.CheckBox chkGroupInformations;
        protected global::System.Web.UI.WebControls.CheckBox chkGroup1;
        protected global::System.Web.UI.WebControls.CheckBox chkGroup2;
        protected global::System.Web.UI.WebControls.CheckBox chkGroup3;
        protected global::System.Web.UI.WebControls.CheckBox chkGroup4;
        protected global::System.Web.UI.WebControls.CheckBox chkGroup5;
        protected global::System.Web.UI.WebControls.CheckBox chkInventoryItems;
        protected global::System.Web.UI.WebControls.CheckBox chkInventoryPackage;
        protected global::System.Web.UI.WebControls.CheckBox chkPriceShiftNew;
        protected global::System.Web.UI.WebControls.CheckBox chkInventoryAssembly;
        protected global::System.Web.UI.WebControls.CheckBox chkCondiment;
        protected global::System.Web.UI.WebControls.CheckBox chkCondimentGroup;
        protected global::System.Web.UI.WebControls.CheckBox chkCondimentGroupDetails;
        protected global::System.Web.UI.WebControls.CheckBox chkModifierControl;
        protected global::System.Web.UI.WebControls.CheckBox chkReasons;
        protected global::System.Web.UI.WebControls.CheckBox chkInventoryCostAverage;
        protected global::System.Web.UI.WebControls.CheckBox chkInventoryCostAverageCostOnly;
        protected global::System.Web.UI.WebControls.CheckBox chkUpdatePriceShiftID;
        protected global::System.Web.UI.WebControls.CheckBox chkUpdateWebOrderPromo;
        protected global::System.Web.UI.WebControls.Button btnUpdateInventory;
        protected global::System.Web.UI.WebControls.CheckBox chkSelectAllP;
        protected global::System.Web.UI.WebControls.CheckBox chkEmployees;
        protected global::System.Web.UI.WebControls.CheckBox chkOperators;
        protected global::System.Web.UI.WebControls.CheckBox chkCustomers;
        protected global::System.Web.UI.WebControls.CheckBox chkMemberMaster;
        protected global::System.Web.UI.WebControls.CheckBox chkRoles;
        protected global::System.Web.UI.WebControls.CheckBox chkPermissionSet;
        protected global::System.Web.UI.WebControls.CheckBox chkRolePermission;
        protected global::System.Web.UI.WebControls.Button btnUpdatePeople;
    }
}
