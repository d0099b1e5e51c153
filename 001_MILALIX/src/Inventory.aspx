<%@ Page Title="Inventory Stock Adjust" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.Inventory" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        function ShowModalInventoryAdjustList() { var d = document.getElementById('boxInventoryAdjust'); if (d) d.style.display = 'block'; }
        function CloseModalInventoryAdjustList() { var d = document.getElementById('boxInventoryAdjust'); if (d) d.style.display = 'none'; return false; }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Inventory Stock Adjust</h2>
    <div class="panel">
        Branch <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
        <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
        <asp:Button ID="btnExcel" runat="server" Text="Export to Excel" OnClick="btnExcel_Click" />
    </div>

    <asp:UpdatePanel ID="UpdatePaneInventoryAdjust" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <div class="panel">
                <h3>Adjust section <asp:Label ID="lblAdjustPendingText" runat="server" CssClass="muted"></asp:Label></h3>
                <asp:GridView ID="GrdInvAdjView" runat="server" CssClass="grid" AutoGenerateColumns="false" OnRowDeleting="GrdInvAdjView_RowDeleting" EmptyDataText="No Inventory Selected">
                    <Columns>
                        <asp:TemplateField HeaderText="No."><ItemTemplate><asp:Label ID="lblSNo" runat="server" Text='<%# Eval("SNo") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblInvID" runat="server" Text='<%# Eval("InventoryID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Barcode"><ItemTemplate><asp:Label ID="lblBarcode" runat="server" Text='<%# Eval("Barcode") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Qty"><ItemTemplate><asp:Label ID="lblQty" runat="server" Text='<%# Eval("Qty") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Unit cost"><ItemTemplate><asp:Label ID="lblAdjCost" runat="server" Text='<%# Eval("AdjCost") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Cost"><ItemTemplate><asp:Label ID="lblCFlag" runat="server" Text='<%# Eval("CFlag") %>' Visible="false"></asp:Label><%# Eval("CAction") %></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Type"><ItemTemplate><asp:Label ID="lblFlag" runat="server" Text='<%# Eval("Flag") %>' Visible="false"></asp:Label><%# Eval("Action") %></ItemTemplate></asp:TemplateField>
                        <asp:CommandField ShowDeleteButton="true" DeleteText="Remove" />
                    </Columns>
                </asp:GridView>
                <p><asp:Button ID="btnAdjustStockSubmit" runat="server" Text="Adjust Stock" OnClick="btnAdjustStockSubmit_Click" /></p>
            </div>
        </ContentTemplate>
        <Triggers>
            <asp:PostBackTrigger ControlID="btnAdjustStockSubmit" />
            <asp:PostBackTrigger ControlID="GrdInvAdjView" />
        </Triggers>
    </asp:UpdatePanel>

    <div id="boxInventoryAdjust" class="panel">
        <h3>Items</h3>
        <asp:UpdatePanel ID="upanelx" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <p>
                    <asp:DropDownList ID="cmbSearch" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSearch_SelectedIndexChanged">
                        <asp:ListItem Value="0">Select search</asp:ListItem>
                        <asp:ListItem Value="1">All</asp:ListItem>
                        <asp:ListItem Value="2">Inventory ID</asp:ListItem>
                        <asp:ListItem Value="3">Barcode</asp:ListItem>
                        <asp:ListItem Value="4">Inventory Name</asp:ListItem>
                        <asp:ListItem Value="5">Category</asp:ListItem>
                        <asp:ListItem Value="6">Group 1</asp:ListItem>
                        <asp:ListItem Value="7">Group 2</asp:ListItem>
                        <asp:ListItem Value="8">Group 3</asp:ListItem>
                        <asp:ListItem Value="9">Group 4</asp:ListItem>
                        <asp:ListItem Value="10">Group 5</asp:ListItem>
                        <asp:ListItem Value="11">Description</asp:ListItem>
                    </asp:DropDownList>
                    <asp:TextBox ID="txtSearchVal" runat="server" placeholder="search text"></asp:TextBox>
                    <asp:CheckBox ID="chkActiveonly" runat="server" Text="Active only" Checked="true" />
                    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
                </p>
                <asp:Panel ID="Panel8" runat="server">
                    <asp:GridView ID="grdInventoryView" runat="server" CssClass="grid" AutoGenerateColumns="false" AllowPaging="true" PageSize="50" AllowSorting="true"
                        OnPageIndexChanging="grdInventoryView_PageIndexChanging" OnSorting="OnSorting" EmptyDataText="No items">
                        <Columns>
                            <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblInventoryID" runat="server" Text='<%# Eval("InventoryID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Barcode"><ItemTemplate><asp:Label ID="lblBarCode" runat="server" Text='<%# Eval("BarCode") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="InventoryName" HeaderText="Name" />
                            <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                            <asp:BoundField DataField="OnHandICA" HeaderText="On hand" DataFormatString="{0:0.###}" />
                            <asp:BoundField DataField="UCost" HeaderText="Unit cost" />
                            <asp:TemplateField HeaderText="Adjust qty"><ItemTemplate><asp:TextBox ID="txtAdjust5" runat="server" Width="70px" Text='<%# Eval("Qty") %>'></asp:TextBox></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="New unit cost"><ItemTemplate><asp:TextBox ID="txtUnitCost" runat="server" Width="80px" Text='<%# Eval("UCost") %>'></asp:TextBox></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Fixed cost"><ItemTemplate><asp:CheckBox ID="chkFixedCost" runat="server" /></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Wastage"><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate></asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
                <p><asp:Button ID="btnSave" runat="server" Text="Add to Adjust" OnClick="btnSave_Click" /></p>
            </ContentTemplate>
            <Triggers>
                <asp:PostBackTrigger ControlID="cmbSearch" />
                <asp:PostBackTrigger ControlID="btnSearch" />
                <asp:PostBackTrigger ControlID="btnSave" />
                <asp:PostBackTrigger ControlID="grdInventoryView" />
            </Triggers>
        </asp:UpdatePanel>
        <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="upanelx"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    </div>
</asp:Content>
