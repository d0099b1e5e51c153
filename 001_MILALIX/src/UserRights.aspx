<%@ Page Title="User Rights" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.UserRights" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>User Rights</h2>
    <div class="panel">
        <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
        <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
        <asp:HiddenField ID="hidCmid" runat="server" />
    </div>
    <div class="panel">
        <div class="field">
            <label>Company</label>
            <asp:DropDownList ID="cmbCompanyName" runat="server"></asp:DropDownList>
        </div>
        <div class="field">
            <label>User</label>
            <asp:DropDownList ID="cmbUser" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbUsers_SelectedIndexChanged"></asp:DropDownList>
            <asp:Label ID="lblMultiBranchMsg" runat="server"></asp:Label>
        </div>
        <div class="field">
            <asp:Label ID="lbl1" runat="server" Text="Branch" Visible="false"></asp:Label>
            <asp:DropDownList ID="CmbBranchList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="CmbBranchList_SelectedIndexChanged"></asp:DropDownList>
        </div>
        <p>
            <asp:Label ID="lblLicsenceType" runat="server" Text="Licence type:"></asp:Label>
            <b><asp:Label ID="lblLicsenceValue" runat="server"></asp:Label></b>
        </p>
        <asp:GridView ID="grdUserRights" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowDataBound="grdUserRights_RowDataBound">
            <Columns>
                <asp:TemplateField HeaderText="Select">
                    <ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Page Id">
                    <ItemTemplate><asp:Label ID="lblPid" runat="server" Text='<%# Eval("Pid") %>'></asp:Label></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Page">
                    <ItemTemplate><asp:Label ID="lblPageName" runat="server" Text='<%# Eval("PageName") %>'></asp:Label></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Page Access">
                    <ItemTemplate><asp:CheckBox ID="chkPageAccess" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Read">
                    <ItemTemplate><asp:CheckBox ID="chkRead" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Write">
                    <ItemTemplate><asp:CheckBox ID="chkWrite" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Download">
                    <ItemTemplate><asp:CheckBox ID="chkDownload" runat="server" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
    <div class="panel">
        <asp:Label ID="lblMultipleRightsLABEL" runat="server" Text="Branches this user may work on"></asp:Label>
        <asp:GridView ID="grdChkMultiBranch" runat="server" AutoGenerateColumns="false" CssClass="grid">
            <Columns>
                <asp:TemplateField HeaderText="Select">
                    <ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Branch Id">
                    <ItemTemplate><asp:Label ID="lblBranchID" runat="server" Text='<%# Eval("BranchID") %>'></asp:Label></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Branch">
                    <ItemTemplate><asp:Label ID="lblBranchName" runat="server" Text='<%# Eval("branches") %>'></asp:Label></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Access">
                    <ItemTemplate><asp:CheckBox ID="chkBranchPageAccess" runat="server" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
    <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
</asp:Content>
