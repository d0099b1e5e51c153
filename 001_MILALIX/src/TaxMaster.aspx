<%@ Page Title="Tax Master" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.TaxMaster" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <h2><asp:Label ID="Label1" runat="server" Text="Tax Master"></asp:Label></h2>
            <div class="panel">
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged" CausesValidation="false"></asp:DropDownList>
                <asp:DropDownList ID="cmbClass" runat="server" Visible="false"></asp:DropDownList>
            </div>
            <div class="panel">
                <table class="grid">
                    <tr><th></th><th>Tax name</th><th>Rate</th><th>Add on</th><th>Tax on tax</th></tr>
                    <tr>
                        <td>Tax 1 (service charge)</td>
                        <td><asp:TextBox ID="txtServiceTax" runat="server" MaxLength="50"></asp:TextBox>
                            <asp:RequiredFieldValidator ID="Valid1" runat="server" ControlToValidate="txtServiceTax" ErrorMessage="Enter the tax name" Display="Dynamic" CssClass="err"></asp:RequiredFieldValidator></td>
                        <td><asp:TextBox ID="txtServiceTaxValue" runat="server" MaxLength="3" Width="60px"></asp:TextBox> %
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtServiceTaxValue" ErrorMessage="Enter the rate (0 for none)" Display="Dynamic" CssClass="err"></asp:RequiredFieldValidator></td>
                        <td><asp:CheckBox ID="chkSERVICECAddon" runat="server" /></td>
                        <td><asp:CheckBox ID="chkSERVICETaxon" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>Tax 2</td>
                        <td><asp:TextBox ID="txtGST" runat="server" MaxLength="50"></asp:TextBox>
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtGST" ErrorMessage="Enter the tax name" Display="Dynamic" CssClass="err"></asp:RequiredFieldValidator></td>
                        <td><asp:TextBox ID="txtGSTTaxValue" runat="server" MaxLength="3" Width="60px"></asp:TextBox> %
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtGSTTaxValue" ErrorMessage="Enter the rate (0 for none)" Display="Dynamic" CssClass="err"></asp:RequiredFieldValidator></td>
                        <td><asp:CheckBox ID="chkGSTAddon" runat="server" /></td>
                        <td><asp:CheckBox ID="chkGSTTaxon" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>Tax 3</td>
                        <td><asp:TextBox ID="txtTax3" runat="server" MaxLength="50"></asp:TextBox>
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtTax3" ErrorMessage="Enter the tax name" Display="Dynamic" CssClass="err"></asp:RequiredFieldValidator></td>
                        <td><asp:TextBox ID="txtTax3TaxValue" runat="server" MaxLength="3" Width="60px"></asp:TextBox> %
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txtTax3TaxValue" ErrorMessage="Enter the rate (0 for none)" Display="Dynamic" CssClass="err"></asp:RequiredFieldValidator></td>
                        <td><asp:CheckBox ID="chkTax3AddOn" runat="server" /></td>
                        <td><asp:CheckBox ID="chkTax3TaxOn" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>Tax 4</td>
                        <td><asp:TextBox ID="txtTax4" runat="server" MaxLength="50"></asp:TextBox>
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtTax4" ErrorMessage="Enter the tax name" Display="Dynamic" CssClass="err"></asp:RequiredFieldValidator></td>
                        <td><asp:TextBox ID="txtTax4Taxvalue" runat="server" MaxLength="3" Width="60px"></asp:TextBox> %
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="txtTax4Taxvalue" ErrorMessage="Enter the rate (0 for none)" Display="Dynamic" CssClass="err"></asp:RequiredFieldValidator></td>
                        <td><asp:CheckBox ID="chkTax4Addpn" runat="server" /></td>
                        <td><asp:CheckBox ID="chkTax4Taxon" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>Tax 5</td>
                        <td><asp:TextBox ID="txtTax5" runat="server" MaxLength="50"></asp:TextBox>
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="txtTax5" ErrorMessage="Enter the tax name" Display="Dynamic" CssClass="err"></asp:RequiredFieldValidator></td>
                        <td><asp:TextBox ID="txtTax5TaxValue" runat="server" MaxLength="3" Width="60px"></asp:TextBox> %
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="txtTax5TaxValue" ErrorMessage="Enter the rate (0 for none)" Display="Dynamic" CssClass="err"></asp:RequiredFieldValidator></td>
                        <td><asp:CheckBox ID="chkTax5Addon" runat="server" /></td>
                        <td><asp:CheckBox ID="chk5TaxOn" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>Tax 6</td>
                        <td><asp:TextBox ID="txtTax6" runat="server" MaxLength="50"></asp:TextBox>
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="txtTax6" ErrorMessage="Enter the tax name" Display="Dynamic" CssClass="err"></asp:RequiredFieldValidator></td>
                        <td><asp:TextBox ID="txtTax6TaxValue" runat="server" MaxLength="3" Width="60px"></asp:TextBox> %
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="txtTax6TaxValue" ErrorMessage="Enter the rate (0 for none)" Display="Dynamic" CssClass="err"></asp:RequiredFieldValidator></td>
                        <td><asp:CheckBox ID="chkTax6Addon" runat="server" /></td>
                        <td><asp:CheckBox ID="chkTax6TaxOn" runat="server" /></td>
                    </tr>
                </table>
                <p><asp:Button ID="btnSubmit" runat="server" Text="Save" OnClick="btnSubmit_Click" /></p>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
