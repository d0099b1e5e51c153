<%@ Page Title="Stock Movement New" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.StockMovementNew" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript" src="Scripts/stockreports.js"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Stock Movement</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label> <asp:Label ID="lblcurrentdb" runat="server" CssClass="muted"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                <div class="field">
                    <asp:Label ID="Label1" runat="server" Text="Inventory"></asp:Label>
                    <asp:DropDownList ID="cmbBasicSelection" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBasicSelection_SelectedIndexChanged">
                        <asp:ListItem>All Inventory</asp:ListItem>
                        <asp:ListItem>Category</asp:ListItem>
                        <asp:ListItem>Group1</asp:ListItem>
                        <asp:ListItem>Group2</asp:ListItem>
                        <asp:ListItem>Group3</asp:ListItem>
                        <asp:ListItem>Group4</asp:ListItem>
                        <asp:ListItem>Group5</asp:ListItem>
                        <asp:ListItem>Single Inventory</asp:ListItem>
                    </asp:DropDownList>
                    <asp:DropDownList ID="cmbSubSelection" runat="server"></asp:DropDownList>
                    <asp:TextBox ID="txtSingleInventory" runat="server" placeholder="inventory name" AutoPostBack="true" OnTextChanged="txtSingleInventory_TextChanged"></asp:TextBox>
                    <asp:HiddenField ID="hidInven" runat="server" />
                    <asp:Label ID="Label2" runat="server" Text="Class"></asp:Label>
                    <asp:DropDownList ID="cmbInventoryClass" runat="server">
                        <asp:ListItem>All Classes</asp:ListItem>
                        <asp:ListItem>Class 0</asp:ListItem>
                        <asp:ListItem>Class 1</asp:ListItem>
                        <asp:ListItem>Class 2</asp:ListItem>
                        <asp:ListItem>Class 3</asp:ListItem>
                    </asp:DropDownList>
                    <asp:DropDownList ID="cmbActiveInactive" runat="server">
                        <asp:ListItem>Active and Inactive</asp:ListItem>
                        <asp:ListItem>Active</asp:ListItem>
                        <asp:ListItem>Inactive</asp:ListItem>
                    </asp:DropDownList>
                </div>
                <div class="field">
                    <asp:CheckBoxList ID="CheckBoxList1" runat="server" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="CheckBoxList1_SelectedIndexChanged">
                        <asp:ListItem Selected="True">All</asp:ListItem>
                    </asp:CheckBoxList>
                    <asp:CheckBox ID="chkInventoryAdjust" runat="server" Text="Inventory Adjust" Checked="true" />
                    <asp:CheckBox ID="chk2InventoryadjustOut" runat="server" Text="Inventory Adjust Out" Checked="true" />
                    <asp:CheckBox ID="chkRetailSale" runat="server" Text="Retail Sales" Checked="true" />
                    <asp:CheckBox ID="chkReceiveStock" runat="server" Text="Receive Stock" Checked="true" />
                    <asp:CheckBox ID="chkTransferStock" runat="server" Text="Transfer Stock" Checked="true" />
                    <asp:CheckBox ID="chkReturnStock" runat="server" Text="Return Stock" Checked="true" />
                    <asp:CheckBox ID="chkPurchaseInvoice" runat="server" Text="Purchase Invoice" Checked="true" />
                    <asp:CheckBox ID="chkSalesInvoice" runat="server" Text="Sales Invoice" Checked="true" />
                    <asp:CheckBox ID="chkStockCheck" runat="server" Text="Stock Check" Checked="true" />
                    <asp:CheckBox ID="chkPurchaseInvoiceReturn" runat="server" Text="Purchase Return" Checked="true" />
                    <asp:CheckBox ID="chkSalesInvoiceReturn" runat="server" Text="Sales Return" Checked="true" />
                </div>
                <asp:Button ID="btnSaveReport" runat="server" Text="Generate Report" OnClick="btnSaveReport_Click" />
            </div>
            <div id="idGenReport" runat="server"><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></div>
            <asp:GridView ID="grdStockMoment" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowDataBound="grdStockMoment_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                    <asp:BoundField DataField="StockInQty" HeaderText="Stock In" DataFormatString="{0:0.###}" />
                    <asp:BoundField DataField="StockOutQty" HeaderText="Stock Out" DataFormatString="{0:0.###}" />
                    <asp:BoundField DataField="StockCheck" HeaderText="Stock Check" DataFormatString="{0:0.###}" />
                    <asp:TemplateField HeaderText="Items">
                        <ItemTemplate>
                            <asp:GridView ID="grdDetails" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowDataBound="grdDetails_RowDataBound">
                                <Columns>
                                    <asp:BoundField DataField="Barcode" HeaderText="Barcode" />
                                    <asp:BoundField DataField="InventoryName" HeaderText="Item" />
                                    <asp:BoundField DataField="StockInQty" HeaderText="In" DataFormatString="{0:0.###}" />
                                    <asp:BoundField DataField="StockOutQty" HeaderText="Out" DataFormatString="{0:0.###}" />
                                    <asp:BoundField DataField="StockCheck" HeaderText="Check" DataFormatString="{0:0.###}" />
                                    <asp:TemplateField HeaderText="Movements">
                                        <ItemTemplate>
                                            <asp:GridView ID="grdTransDetails" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowDataBound="OnRowDataBoundChild">
                                                <Columns>
                                                    <asp:BoundField DataField="RefDate" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                                                    <asp:BoundField DataField="RefType" HeaderText="Type" />
                                                    <asp:BoundField DataField="RefNo" HeaderText="Reference" />
                                                    <asp:BoundField DataField="StockInQty" HeaderText="In" DataFormatString="{0:0.###}" />
                                                    <asp:BoundField DataField="StockOutQty" HeaderText="Out" DataFormatString="{0:0.###}" />
                                                    <asp:BoundField DataField="StockCheck" HeaderText="Check" DataFormatString="{0:0.###}" />
                                                </Columns>
                                            </asp:GridView>
                                        </ItemTemplate>
                                    </asp:TemplateField>
                                </Columns>
                            </asp:GridView>
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <div id="tdcBatches"></div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div class="panel"><asp:Button ID="Button1" runat="server" Text="Export to Excel" OnClick="btnExcel_Click" /></div>
</asp:Content>
