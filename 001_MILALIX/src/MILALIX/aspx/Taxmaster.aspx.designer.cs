namespace MILALIX
{
    public partial class TaxMaster
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.TextBox txtServiceTax;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator Valid1;
        protected global::System.Web.UI.WebControls.TextBox txtServiceTaxValue;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.CheckBox chkSERVICECAddon;
        protected global::System.Web.UI.WebControls.CheckBox chkSERVICETaxon;
        protected global::System.Web.UI.WebControls.TextBox txtGST;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.TextBox txtGSTTaxValue;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.CheckBox chkGSTAddon;
        protected global::System.Web.UI.WebControls.CheckBox chkGSTTaxon;
        protected global::System.Web.UI.WebControls.TextBox txtTax3;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.TextBox txtTax3TaxValue;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.CheckBox chkTax3AddOn;
        protected global::System.Web.UI.WebControls.CheckBox chkTax3TaxOn;
        protected global::System.Web.UI.WebControls.TextBox txtTax4;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
        protected global::System.Web.UI.WebControls.TextBox txtTax4Taxvalue;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;
        protected global::System.Web.UI.WebControls.CheckBox chkTax4Addpn;
        protected global::System.Web.UI.WebControls.CheckBox chkTax4Taxon;
        protected global::System.Web.UI.WebControls.TextBox txtTax5;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected global::System.Web.UI.WebControls.TextBox txtTax5TaxValue;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.WebControls.CheckBox chkTax5Addon;
        protected global::System.Web.UI.WebControls.CheckBox chk5TaxOn;
        protected global::System.Web.UI.WebControls.TextBox txtTax6;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;
        protected global::System.Web.UI.WebControls.TextBox txtTax6TaxValue;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected global::System.Web.UI.WebControls.CheckBox chkTax6Addon;
        protected global::System.Web.UI.WebControls.CheckBox chkTax6TaxOn;
        protected global::System.Web.UI.WebControls.DropDownList cmbClass;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
    }
}
