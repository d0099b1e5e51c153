<%@ Page Title="Menu Group Creation" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.MenuGroupCreation" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        // The menu group list is shown under the search box.
        function Show_Model_menugroup() { var d = document.getElementById('menuGroupList'); if (d) d.style.display = 'block'; }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Menu Group Creation</h2>
    <div class="panel">
        <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
        <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
        <span style="display:none">
            <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
            <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
            <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
        </span>
        <asp:Button ID="btnAddNew" runat="server" Text="Add New" OnClick="btnAddNew_Click" />
    </div>
    <div class="panel narrow">
        <div class="field">
            <label>Menu group name</label>
            <asp:TextBox ID="txtMenuGroupname" runat="server" MaxLength="100"></asp:TextBox>
        </div>
        <div class="field">
            <label>Sequence no.</label>
            <asp:TextBox ID="txtRSeqNo" runat="server" ReadOnly="true"></asp:TextBox>
        </div>
        <div class="field"><asp:CheckBox ID="chkIsActive" runat="server" Text="Active" Checked="true" /></div>
        <asp:HiddenField ID="hidSeqNo" runat="server" />
        <asp:HiddenField ID="hidmid" runat="server" />
        <asp:Button ID="btnSaveMenugroup" runat="server" Text="Save" OnClick="btnSaveMenugroup_Click" />
        <asp:Button ID="btnUpdateMenugroup" runat="server" Text="Update" OnClick="btnUpdateMenugroup_Click" />
    </div>
    <div class="panel">
        <h3>Menu groups</h3>
        <asp:TextBox ID="txtmenugroupsname" runat="server" placeholder="Menu group name"></asp:TextBox>
        <asp:Button ID="btnmenugroupnameSearch" runat="server" Text="Search" OnClick="btnmenugroupnameSearch_Click" />
        <div id="menuGroupList">
            <asp:GridView ID="grdMenuGroupName" runat="server" AutoGenerateColumns="false" CssClass="grid" DataKeyNames="MenuGroupid"
                OnSelectedIndexChanged="grdMenuGroupName_SelectedIndexChanged">
                <Columns>
                    <asp:ButtonField CommandName="Select" Text="Select" />
                    <asp:TemplateField HeaderText="ID">
                        <ItemTemplate><asp:Label ID="lblMenuGroupid" runat="server" Text='<%# Eval("MenuGroupid") %>'></asp:Label></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="MenuGroupName" HeaderText="Menu group" />
                    <asp:TemplateField HeaderText="Seq. no.">
                        <ItemTemplate><asp:TextBox ID="txtSeqno" runat="server" Text='<%# Eval("SeqNo") %>' Width="60px"></asp:TextBox></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Active">
                        <ItemTemplate><%# Convert.ToString(Eval("IsActive")) == "1" ? "Yes" : "No" %></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </div>
    </div>
    <div class="panel">
        <h3>Web order categories and their menu group</h3>
        <asp:GridView ID="grdGroupMenuLink" runat="server" AutoGenerateColumns="false" CssClass="grid"
            OnRowCommand="grdGroupMenuLink_RowCommand" OnRowDataBound="grdGroupMenuLink_RowDataBound">
            <Columns>
                <asp:TemplateField HeaderText="Category">
                    <ItemTemplate><asp:Label ID="lblCategoryID" runat="server" Text='<%# Eval("CategoryId") %>'></asp:Label></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Title" HeaderText="Title" />
                <asp:TemplateField HeaderText="Menu group">
                    <ItemTemplate>
                        <asp:Label ID="lblMenugroupid" runat="server" Text='<%# Eval("Menugroupid") %>' CssClass="muted"></asp:Label>
                        <asp:DropDownList ID="cmbgroupsMenu" runat="server"></asp:DropDownList>
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:ButtonField CommandName="MenuGroupLink" Text="Assign" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="btnLink" runat="server" Text="Assign All" OnClick="btnLink_Click" />
    </div>
</asp:Content>
