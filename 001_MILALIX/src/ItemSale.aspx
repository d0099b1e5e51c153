<%@ Page Title="Item Sale" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.ItemSale" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Item Sale</h2>
    <div class="panel">
        <asp:Button ID="btnExcel" runat="server" Text="Export" OnClick="btnExcel_Click" />
        <asp:Button ID="btnExcel2" runat="server" Text="Export details" OnClick="btnExcel2_Click" />
        <asp:Button ID="btnExcel3" runat="server" Text="Export with condiments" OnClick="btnExcel3_Click" />
        <asp:Button ID="btnMonthlycondiment" runat="server" Text="Monthly condiments" OnClick="btnMonthlycondiment_Click" />
    </div>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblGreeting" runat="server"></asp:Label> <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
            </div>
            <div class="panel">
                Select by
                <asp:DropDownList ID="cmbSelectby" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSelectby_SelectedIndexChanged">
                    <asp:ListItem Value="AInventory">All inventory</asp:ListItem>
                    <asp:ListItem Value="Category">Category</asp:ListItem>
                    <asp:ListItem Value="SInventory">Single inventory</asp:ListItem>
                    <asp:ListItem Value="Customer">Customer</asp:ListItem>
                    <asp:ListItem Value="Group1">Group 1</asp:ListItem>
                    <asp:ListItem Value="Group2">Group 2</asp:ListItem>
                    <asp:ListItem Value="Group3">Group 3</asp:ListItem>
                    <asp:ListItem Value="Group4">Group 4</asp:ListItem>
                    <asp:ListItem Value="Group5">Group 5</asp:ListItem>
                </asp:DropDownList>
                ID <asp:TextBox ID="txtID" runat="server" OnTextChanged="txtID_OnTextChange"></asp:TextBox>
                Name <asp:TextBox ID="txtName" runat="server" OnTextChanged="txtName_OnTextChange"></asp:TextBox>
                <asp:Button ID="btnApplySearch" runat="server" Text="Search" OnClick="btnApplySearch_Click" />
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
            <div id="idGenReport" runat="server">
                <asp:Label ID="lblReportSearchResult" runat="server"></asp:Label>
                <asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label>
            </div>
            <asp:GridView ID="gvProductsale" runat="server" CssClass="grid" AutoGenerateColumns="false" ShowFooter="true"
                OnRowCommand="gvProductsale_RowCommand" OnRowDataBound="gvProductsale_RowDataBound" OnPageIndexChanging="gvProductsale_PageIndexChanging"
                EmptyDataText="No sales in these dates.">
                <Columns>
                    <asp:TemplateField>
                        <ItemTemplate><asp:Button ID="Button1" runat="server" Text="D" ToolTip="Show or hide the items" CommandName='<%# Eval("CategoryNo") %>' CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="CategoryNumber" HeaderText="No." />
                    <asp:BoundField DataField="CategoryName" HeaderText="Category" />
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
                    <asp:BoundField DataField="PL" HeaderText="Profit" DataFormatString="{0:N2}" />
                    <asp:TemplateField>
                        <ItemTemplate>
                            </td></tr><tr><td colspan="19">
                            <asp:GridView ID="gvchild" runat="server" CssClass="grid" AutoGenerateColumns="false" Visible="false">
                                <Columns>
                                    <asp:BoundField DataField="Pricetype" HeaderText="Price type" />
                                    <asp:BoundField DataField="BarCode" HeaderText="Barcode" />
                                    <asp:BoundField DataField="InventoryName" HeaderText="Item" />
                                    <asp:BoundField DataField="InventoryDesc" HeaderText="Description" />
                                    <asp:BoundField DataField="AvgPrice" HeaderText="Avg. price" DataFormatString="{0:N2}" />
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
                                    <asp:BoundField DataField="PL" HeaderText="Profit" DataFormatString="{0:N2}" />
                                    <asp:BoundField DataField="TUCost" HeaderText="Cost" DataFormatString="{0:N2}" />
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
