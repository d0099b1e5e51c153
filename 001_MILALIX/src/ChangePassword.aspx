<%@ Page Title="Change Password" Language="C#" MasterPageFile="~/Subweb.Master" AutoEventWireup="true" Inherits="MILALIX.ChangePassword" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div class="panel narrow">
        <h2>Change Password</h2>
        <div class="field">
            <label>Old password</label>
            <asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password"></asp:TextBox>
        </div>
        <div class="field">
            <label>New password</label>
            <asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password"></asp:TextBox>
            <asp:RegularExpressionValidator ID="Regex5" runat="server" ControlToValidate="txtNewPassword" ValidationExpression="^\S{4,50}$"
                ErrorMessage="Password must be 4 to 50 characters without spaces" Display="Dynamic" CssClass="err"></asp:RegularExpressionValidator>
        </div>
        <div class="field">
            <label>Repeat new password</label>
            <asp:TextBox ID="txtRepeatPassword" runat="server" TextMode="Password"></asp:TextBox>
            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtRepeatPassword" ValidationExpression="^\S{4,50}$"
                ErrorMessage="Password must be 4 to 50 characters without spaces" Display="Dynamic" CssClass="err"></asp:RegularExpressionValidator>
        </div>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    </div>
</asp:Content>
