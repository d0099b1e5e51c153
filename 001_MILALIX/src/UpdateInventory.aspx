<%@ Page Title="Update Branch" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.UpdateInventory" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <style type="text/css">
        .opts label { margin-right: 14px; }
        .opts span { display: inline-block; min-width: 220px; margin: 3px 0; }
    </style>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Update Branch</h2>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <div class="panel">
        Branch <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
        <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
        <asp:Label ID="lblmsg" runat="server"></asp:Label>
        <p class="muted">Copies the HQ's data to the branch (or to every active branch with "All") whose post function is on.</p>
    </div>
    <div class="panel opts">
        <h3>Inventory information</h3>
        <p><asp:CheckBox ID="chkSelectALL" runat="server" Text="Select all" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></p>
        <asp:CheckBox ID="chkUnits" runat="server" Text="Units" />
        <asp:CheckBox ID="chkCategories" runat="server" Text="Categories" />
        <asp:CheckBox ID="chkGroupInformations" runat="server" Text="Group information" />
        <asp:CheckBox ID="chkGroup1" runat="server" Text="Group 1" />
        <asp:CheckBox ID="chkGroup2" runat="server" Text="Group 2" />
        <asp:CheckBox ID="chkGroup3" runat="server" Text="Group 3" />
        <asp:CheckBox ID="chkGroup4" runat="server" Text="Group 4" />
        <asp:CheckBox ID="chkGroup5" runat="server" Text="Group 5" />
        <asp:CheckBox ID="chkInventoryItems" runat="server" Text="Inventory items" />
        <asp:CheckBox ID="chkInventoryPackage" runat="server" Text="Inventory packages" />
        <asp:CheckBox ID="chkPriceShiftNew" runat="server" Text="Promotions (mix and match)" />
        <asp:CheckBox ID="chkInventoryAssembly" runat="server" Text="Inventory assembly" />
        <asp:CheckBox ID="chkCondiment" runat="server" Text="Condiments" />
        <asp:CheckBox ID="chkCondimentGroup" runat="server" Text="Condiment groups" />
        <asp:CheckBox ID="chkCondimentGroupDetails" runat="server" Text="Condiment group details" />
        <asp:CheckBox ID="chkModifierControl" runat="server" Text="Modifiers" />
        <asp:CheckBox ID="chkReasons" runat="server" Text="Reasons" />
        <asp:CheckBox ID="chkInventoryCostAverage" runat="server" Text="Cost average (stock and cost)" />
        <asp:CheckBox ID="chkInventoryCostAverageCostOnly" runat="server" Text="Cost average (cost only)" />
        <asp:CheckBox ID="chkUpdatePriceShiftID" runat="server" Text="Price shift ids" />
        <asp:CheckBox ID="chkUpdateWebOrderPromo" runat="server" Text="Web order promotions" />
        <p><asp:Button ID="btnUpdateInventory" runat="server" Text="Update Inventory" OnClick="btnUpdateInventory_Click" /></p>
    </div>
    <div class="panel opts">
        <h3>People information</h3>
        <p><asp:CheckBox ID="chkSelectAllP" runat="server" Text="Select all" AutoPostBack="true" OnCheckedChanged="chkSelectAllP_CheckedChanged" /></p>
        <asp:CheckBox ID="chkEmployees" runat="server" Text="Employees" />
        <asp:CheckBox ID="chkOperators" runat="server" Text="Operators" />
        <asp:CheckBox ID="chkCustomers" runat="server" Text="Customers" />
        <asp:CheckBox ID="chkMemberMaster" runat="server" Text="Member cards" />
        <asp:CheckBox ID="chkRoles" runat="server" Text="Roles" />
        <asp:CheckBox ID="chkPermissionSet" runat="server" Text="Permission set" />
        <asp:CheckBox ID="chkRolePermission" runat="server" Text="Role permissions" />
        <p><asp:Button ID="btnUpdatePeople" runat="server" Text="Update People" OnClick="btnUpdatePeople_Click" /></p>
    </div>
</asp:Content>
