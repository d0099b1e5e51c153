<%@ Page Title="Reorder Report" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.ReorderReport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2 id="H1" runat="server">Reorder Report</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                <div class="field">
                    <asp:Label ID="Label1" runat="server" Text="Select by"></asp:Label>
                    <asp:DropDownList ID="cmbSelectby" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSelectby_SelectedIndexChanged">
                        <asp:ListItem Value="AInventory">All Inventory</asp:ListItem>
                        <asp:ListItem Value="Category">Category</asp:ListItem>
                        <asp:ListItem Value="SInventory">Single Inventory</asp:ListItem>
                    </asp:DropDownList>
                    ID / barcode <asp:TextBox ID="txtID" runat="server" AutoPostBack="true" OnTextChanged="txtID_OnTextChange"></asp:TextBox>
                    Name <asp:TextBox ID="txtName" runat="server" AutoPostBack="true" OnTextChanged="txtName_OnTextChange"></asp:TextBox>
                    <asp:Button ID="btnApplySearch" runat="server" Text="Search" OnClick="btnApplySearch_Click" />
                </div>
                <div id="idSearch" runat="server">
                    <asp:Label ID="lblSearchResult" runat="server" Text="Tick a row to pick it" CssClass="muted"></asp:Label>
                    <asp:Panel ID="Panel8" runat="server" ScrollBars="Auto">
                        <asp:GridView ID="grv" runat="server" AutoGenerateColumns="false" CssClass="grid">
                            <Columns>
                                <asp:TemplateField>
                                    <ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox_Changed" /></ItemTemplate>
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="ID / Barcode">
                                    <ItemTemplate><asp:Label ID="lblrow1" runat="server" Text='<%# Eval("Row1") %>'></asp:Label></ItemTemplate>
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Name">
                                    <ItemTemplate><asp:Label ID="lblrow2" runat="server" Text='<%# Eval("Row2") %>'></asp:Label></ItemTemplate>
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Description">
                                    <ItemTemplate><asp:Label ID="lblrow3" runat="server" Text='<%# Eval("Row3") %>'></asp:Label></ItemTemplate>
                                </asp:TemplateField>
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                </div>
                <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
            </div>
            <p><asp:Label ID="lblGreeting" runat="server"></asp:Label></p>
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" CssClass="grid" AllowPaging="true" PageSize="50"
                OnPageIndexChanging="GridView1_PageIndexChanging" OnRowDataBound="GridView1_RowDataBound" EmptyDataText="No item is below its reorder level.">
                <Columns>
                    <asp:BoundField DataField="InventoryID" HeaderText="ID" />
                    <asp:BoundField DataField="Barcode" HeaderText="Barcode" />
                    <asp:BoundField DataField="Name" HeaderText="Item" />
                    <asp:BoundField DataField="Description" HeaderText="Description" />
                    <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                    <asp:BoundField DataField="Reorderlevel" HeaderText="Reorder Level" DataFormatString="{0:0.###}" />
                    <asp:BoundField DataField="Onhand" HeaderText="On Hand" DataFormatString="{0:0.###}" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div class="panel"><asp:Button ID="btnExcel" runat="server" Text="Export to Excel" OnClick="btnExcel_Click" /></div>
</asp:Content>
