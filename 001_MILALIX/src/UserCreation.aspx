<%@ Page Title="User Creation" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.UserCreation" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>User Creation</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <asp:HiddenField ID="hidCmid" runat="server" />
            </div>
            <div class="panel narrow">
                <div class="field">
                    <label>Company</label>
                    <asp:DropDownList ID="cmbCompanyName" runat="server"></asp:DropDownList>
                </div>
                <div class="field">
                    <label>Branch</label>
                    <asp:DropDownList ID="cmbBranchHeader" runat="server"></asp:DropDownList>
                </div>
                <div class="field">
                    <label>User name</label>
                    <asp:TextBox ID="txtUserName" runat="server" MaxLength="100"></asp:TextBox>
                </div>
                <div class="field">
                    <label>Password</label>
                    <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" MaxLength="50"></asp:TextBox>
                </div>
                <div class="field">
                    <asp:CheckBox ID="chkIsMultiBranch" runat="server" Text="Multi-branch user" />
                    <asp:CheckBox ID="chkIsSuperAdmin" runat="server" Text="Super admin" />
                </div>
                <asp:Button ID="btnSave" runat="server" Text="Create User" OnClick="btnSave_Click" />
                <p><asp:Label ID="lblGreeting" runat="server"></asp:Label></p>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
