<%@ Page Title="Group Master" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.GroupMaster" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        // The search result list is shown under the search box.
        function ShowModalGroupList() { var d = document.getElementById('groupList'); if (d) d.style.display = 'block'; }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Group Master</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <asp:Button ID="btnAddNew" runat="server" Text="Add New" OnClick="btnAddNew_Click" />
            </div>
            <div class="panel narrow">
                <div class="field">
                    <label>Group</label>
                    <asp:DropDownList ID="cmbGroupMain" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbGroupMain_SelectedIndexChanged">
                        <asp:ListItem Value="0">Select Group</asp:ListItem>
                        <asp:ListItem Value="1">Group 1</asp:ListItem>
                        <asp:ListItem Value="2">Group 2</asp:ListItem>
                        <asp:ListItem Value="3">Group 3</asp:ListItem>
                        <asp:ListItem Value="4">Group 4</asp:ListItem>
                        <asp:ListItem Value="5">Group 5</asp:ListItem>
                    </asp:DropDownList>
                </div>
                <div class="field">
                    <label>Group name</label>
                    <asp:TextBox ID="txtGroupName" runat="server" MaxLength="50"></asp:TextBox>
                </div>
                <div class="field">
                    <label>Description</label>
                    <asp:TextBox ID="txtDescription" runat="server" MaxLength="100"></asp:TextBox>
                </div>
                <asp:HiddenField ID="hidGroup1" runat="server" />
                <asp:HiddenField ID="hidGroupName" runat="server" />
                <asp:Button ID="btnSave1" runat="server" Text="Save" OnClick="btnSave1_Click" />
                <asp:Button ID="btnUpdate1" runat="server" Text="Update" OnClick="btnUpdate1_Click" />
            </div>
            <div class="panel">
                <asp:DropDownList ID="cmbSearchGroup" runat="server">
                    <asp:ListItem Value="0">Select Group</asp:ListItem>
                    <asp:ListItem Value="1">Group 1</asp:ListItem>
                    <asp:ListItem Value="2">Group 2</asp:ListItem>
                    <asp:ListItem Value="3">Group 3</asp:ListItem>
                    <asp:ListItem Value="4">Group 4</asp:ListItem>
                    <asp:ListItem Value="5">Group 5</asp:ListItem>
                </asp:DropDownList>
                <asp:TextBox ID="txtSearchGroupName" runat="server" placeholder="Group name"></asp:TextBox>
                <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
                <div id="groupList">
                    <asp:Panel ID="Panel1" runat="server">
                        <asp:GridView ID="grdGroupnew" runat="server" AutoGenerateColumns="false" CssClass="grid" DataKeyNames="GroupID"
                            OnSelectedIndexChanged="grdGroupnew_SelectedIndexChanged" OnRowCommand="grdGroupnew_RowCommand" OnRowDeleting="grdGroupnew_RowDeleting">
                            <Columns>
                                <asp:ButtonField CommandName="Select" Text="Select" />
                                <asp:TemplateField HeaderText="ID">
                                    <ItemTemplate><asp:Label ID="lblGroupID" runat="server" Text='<%# Eval("GroupID") %>'></asp:Label></ItemTemplate>
                                </asp:TemplateField>
                                <asp:BoundField DataField="GroupName" HeaderText="Group name" />
                                <asp:BoundField DataField="Description" HeaderText="Description" />
                                <asp:TemplateField>
                                    <ItemTemplate>
                                        <asp:Button ID="btnDeleteGroup" runat="server" Text="Delete" CommandName="DeleteGroup" CommandArgument='<%# Eval("GroupID") %>'
                                            OnClientClick="return confirm('Delete this group?');" />
                                    </ItemTemplate>
                                </asp:TemplateField>
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                </div>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
