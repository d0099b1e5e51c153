<%@ Page Title="Inventory List Report" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.InventoryListReport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Inventory List Report</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <div class="panel">
        From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
        To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
        Branch <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
        <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
        <asp:Label ID="Label2" runat="server" Text="Items"></asp:Label>
        <asp:DropDownList ID="cmbInventory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbInventory_SelectedIndexChanged">
            <asp:ListItem>All categories</asp:ListItem>
            <asp:ListItem>One category</asp:ListItem>
        </asp:DropDownList>
        <asp:Label ID="lblCategory" runat="server" Text="Category"></asp:Label>
        <asp:DropDownList ID="cmbCategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbCategory_SelectedIndexChanged">
            <asp:ListItem>Select</asp:ListItem>
        </asp:DropDownList>
        <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
        <asp:Button ID="btnGenerateRpt" runat="server" Text="Print" OnClientClick="window.print();return false;" />
        <asp:Button ID="btnExcel" runat="server" Text="Export to Excel" OnClick="btnExcel_Click" />
    </div>
    <asp:Label ID="lblGreeting" runat="server"></asp:Label>
    <div id="idGenReport" runat="server"><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></div>
    <asp:Panel ID="Panel8" runat="server">
        <asp:GridView ID="gvInventoryList" runat="server" CssClass="grid" AutoGenerateColumns="false" DataKeyNames="CategoryID" ShowFooter="true"
            OnRowDataBound="gvInventoryList_RowDataBound" EmptyDataText="No items">
            <Columns>
                <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                <asp:TemplateField HeaderText="Items">
                    <ItemTemplate>
                        <asp:GridView ID="gvchild" runat="server" CssClass="grid" AutoGenerateColumns="false">
                            <Columns>
                                <asp:BoundField DataField="Inventoryid" HeaderText="ID" />
                                <asp:BoundField DataField="BARCODE" HeaderText="Barcode" />
                                <asp:BoundField DataField="DESCRIPTION" HeaderText="Description" />
                                <asp:BoundField DataField="UNIT" HeaderText="Unit" />
                                <asp:BoundField DataField="PRICE" HeaderText="Price" DataFormatString="{0:N2}" />
                                <asp:BoundField DataField="OnHandQty" HeaderText="On hand" DataFormatString="{0:0.###}" />
                                <asp:BoundField DataField="Unitcost" HeaderText="Unit cost" DataFormatString="{0:N4}" />
                                <asp:BoundField DataField="TotalCost" HeaderText="Total cost" DataFormatString="{0:N2}" />
                            </Columns>
                        </asp:GridView>
                    </ItemTemplate>
                    <FooterTemplate>Total on hand</FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="On hand">
                    <ItemTemplate><asp:Label ID="lblOnhndqty" runat="server" Text='<%# Eval("OnHandQty") %>'></asp:Label></ItemTemplate>
                    <FooterTemplate><asp:Label ID="lblOnHandTotal" runat="server"></asp:Label></FooterTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="updatepanel1"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
</asp:Content>
