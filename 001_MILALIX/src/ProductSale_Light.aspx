<%@ Page Title="Product Sale (Light)" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.ProductSale_Light" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Product Sale (Light)</h2>
    <div class="panel">
        <asp:Button ID="btnExcel" runat="server" Text="Export" OnClick="btnExcel_Click" />
        <asp:Button ID="btnExcel2" runat="server" Text="Export details" OnClick="btnExcel2_Click" />
        <asp:Button ID="btnExcel3" runat="server" Text="Export with condiments" OnClick="btnExcel3_Click" />
    </div>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                <br />
                Select by
                <asp:DropDownList ID="cmbSelectby" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSelectby_SelectedIndexChanged">
                    <asp:ListItem Value="ALLInventory">All inventory</asp:ListItem>
                    <asp:ListItem Value="Category">Category name</asp:ListItem>
                    <asp:ListItem Value="SInventory">Item barcode</asp:ListItem>
                </asp:DropDownList>
                <asp:TextBox ID="txtSearchText" runat="server" placeholder="category name or barcode"></asp:TextBox>
                <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
            </div>
            <div id="idGenReport" runat="server">
                <asp:Label ID="lblReportSearchResult" runat="server"></asp:Label>
                <asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label>
            </div>
            <asp:GridView ID="gvProductsale" runat="server" CssClass="grid" AutoGenerateColumns="false" ShowFooter="true" AllowPaging="true" PageSize="20"
                OnRowDataBound="gvProductsale_RowDataBound" OnPageIndexChanging="gvProductsale_PageIndexChanging" EmptyDataText="No sales in these dates.">
                <Columns>
                    <asp:BoundField DataField="CategoryNumber" HeaderText="No." />
                    <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                    <asp:BoundField DataField="PriceType" HeaderText="" />
                    <asp:BoundField DataField="space1" HeaderText="" />
                    <asp:BoundField DataField="space2" HeaderText="" />
                    <asp:BoundField DataField="Qty" HeaderText="Qty" />
                    <asp:BoundField DataField="GrossAmt" HeaderText="Gross" />
                    <asp:BoundField DataField="FOCAMT" HeaderText="FOC" />
                    <asp:BoundField DataField="ManualDisc" HeaderText="Manual disc." />
                    <asp:BoundField DataField="TotalDisc" HeaderText="Item disc." />
                    <asp:BoundField DataField="ActualPSDiscAmount" HeaderText="Promo disc." />
                    <asp:BoundField DataField="TotalMemberDisc" HeaderText="Member disc." />
                    <asp:BoundField DataField="DiscAmt" HeaderText="Discount" />
                    <asp:BoundField DataField="DiscQty" HeaderText="Disc. qty" />
                    <asp:BoundField DataField="SalesAmt" HeaderText="Sales" />
                    <asp:BoundField DataField="GST" HeaderText="GST" />
                    <asp:BoundField DataField="TaxableAmount" HeaderText="Taxable" />
                    <asp:BoundField DataField="PL" HeaderText="Profit" />
                    <asp:TemplateField>
                        <ItemTemplate>
                            </td></tr><tr><td colspan="18">
                            <asp:GridView ID="gvchild" runat="server" CssClass="grid" AutoGenerateColumns="false">
                                <Columns>
                                    <asp:BoundField DataField="Barcode" HeaderText="Barcode" />
                                    <asp:BoundField DataField="InventoryName" HeaderText="Item" />
                                    <asp:BoundField DataField="InventoryDesc" HeaderText="Description" />
                                    <asp:BoundField DataField="Price" HeaderText="Price" />
                                    <asp:BoundField DataField="Qty" HeaderText="Qty" />
                                    <asp:BoundField DataField="GrossAmt" HeaderText="Gross" />
                                    <asp:BoundField DataField="DiscAmt" HeaderText="Discount" />
                                    <asp:BoundField DataField="SalesAmt" HeaderText="Sales" />
                                    <asp:BoundField DataField="GST" HeaderText="GST" />
                                    <asp:BoundField DataField="TaxableAmount" HeaderText="Taxable" />
                                    <asp:BoundField DataField="PL" HeaderText="Profit" />
                                </Columns>
                            </asp:GridView>
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="updatepanel1">
        <ProgressTemplate><span class="muted">Loading...</span></ProgressTemplate>
    </asp:UpdateProgress>
</asp:Content>
