<%@ Page Title="Top Sale" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.TopsaleNew" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Top Sale</h2>
    <div class="panel">
        <asp:Button ID="btnExcel" runat="server" Text="Export" OnClick="btnExcelHeader_Click" />
        <asp:Button ID="btnExcel2" runat="server" Text="Export details" OnClick="btnExcelDetails_Click" />
    </div>
    <asp:UpdatePanel ID="Upanel" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtFromDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calexdFrom" runat="server" TargetControlID="txtFromDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtToDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calexdTo" runat="server" TargetControlID="txtToDt" Format="yyyy-MM-dd" />
            </div>
            <div class="panel">
                Select by
                <asp:DropDownList ID="CmbSelect" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSelect_SelectedIndexChanged">
                    <asp:ListItem Value="AInventory">All inventory</asp:ListItem>
                    <asp:ListItem Value="Category">Category</asp:ListItem>
                    <asp:ListItem Value="Group1">Group 1</asp:ListItem>
                    <asp:ListItem Value="Group2">Group 2</asp:ListItem>
                    <asp:ListItem Value="Group3">Group 3</asp:ListItem>
                    <asp:ListItem Value="Group4">Group 4</asp:ListItem>
                    <asp:ListItem Value="Group5">Group 5</asp:ListItem>
                </asp:DropDownList>
                ID <asp:TextBox ID="txtID" runat="server"></asp:TextBox>
                Name <asp:TextBox ID="txtName" runat="server"></asp:TextBox>
                <asp:Button ID="btnApplySearch" runat="server" Text="Search" OnClick="btnApplySearch_Click" />
                <br />
                Top by
                <asp:DropDownList ID="cmbTopBy" runat="server">
                    <asp:ListItem Value="Amount">Amount</asp:ListItem>
                    <asp:ListItem Value="QTY">Quantity</asp:ListItem>
                    <asp:ListItem Value="AMTPER">Amount %</asp:ListItem>
                    <asp:ListItem Value="QTYPER">Quantity %</asp:ListItem>
                </asp:DropDownList>
                Top <asp:TextBox ID="txtTopN" runat="server" Width="60px" placeholder="all"></asp:TextBox>
                <asp:DropDownList ID="cmbOrderBy" runat="server">
                    <asp:ListItem Value="desc">Highest first</asp:ListItem>
                    <asp:ListItem Value="asc">Lowest first</asp:ListItem>
                </asp:DropDownList>
                <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
                <div id="idSearch" runat="server"><asp:Label ID="lblSearchResult" runat="server"></asp:Label></div>
                <asp:Panel ID="Panel8" runat="server">
                    <asp:GridView ID="grv" runat="server" CssClass="grid" AutoGenerateColumns="false">
                        <Columns>
                            <asp:TemplateField>
                                <ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox_Changed" /></ItemTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="ID">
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
            <div id="idGenReport" runat="server"><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></div>
            <asp:Label ID="Label2" runat="server" CssClass="muted" Text="Each line lists its items below it."></asp:Label>
            <asp:GridView ID="grdTopSales" runat="server" CssClass="grid" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
                OnRowDataBound="grdTopSales_RowDataBound" OnPageIndexChanging="grdTopSales_PageIndexChanging"
                OnSelectedIndexChanged="grdTopSales_SelectedIndexChanged" EmptyDataText="No sales in these dates.">
                <Columns>
                    <asp:TemplateField>
                        <ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="CategoryNumber" HeaderText="No." />
                    <asp:BoundField DataField="CategoryName" HeaderText="Name" />
                    <asp:BoundField DataField="QTY" HeaderText="Qty" />
                    <asp:BoundField DataField="QTYPER" HeaderText="Qty %" />
                    <asp:BoundField DataField="Total" HeaderText="Amount" />
                    <asp:BoundField DataField="AMTPER" HeaderText="Amount %" />
                    <asp:TemplateField>
                        <ItemTemplate>
                            </td></tr><tr><td></td><td colspan="7">
                            <asp:GridView ID="grdChildTS" runat="server" CssClass="grid" AutoGenerateColumns="false">
                                <Columns>
                                    <asp:BoundField DataField="Barcode" HeaderText="Barcode" />
                                    <asp:BoundField DataField="Name" HeaderText="Item" />
                                    <asp:BoundField DataField="InventoryDesc" HeaderText="Description" />
                                    <asp:BoundField DataField="QTY" HeaderText="Qty" />
                                    <asp:BoundField DataField="QTYPER" HeaderText="Qty %" />
                                    <asp:BoundField DataField="Amount" HeaderText="Amount" />
                                    <asp:BoundField DataField="AMTPER" HeaderText="Amount %" />
                                    <asp:BoundField DataField="DISC" HeaderText="Discount" />
                                </Columns>
                            </asp:GridView>
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="Upanel">
        <ProgressTemplate><span class="muted">Loading...</span></ProgressTemplate>
    </asp:UpdateProgress>
</asp:Content>
