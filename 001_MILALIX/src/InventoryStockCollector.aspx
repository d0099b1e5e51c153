<%@ Page Title="Inventory Stock Collector" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.InventoryStockCollector" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Inventory Stock Collector</h2>
    <asp:UpdatePanel ID="UpdatePanel3" runat="server">
        <ContentTemplate>
            <div class="panel">
                Branch<asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
            </div>
            <div id="tb1" runat="server" class="panel">
                <h3>Stock check</h3>
                <div class="field">
                    Stock check no <asp:Label ID="lblStockCheckNo" runat="server"></asp:Label>
                    <asp:TextBox ID="txtSTCNo" runat="server" placeholder="check no"></asp:TextBox>
                    <asp:TextBox ID="txtSTCID" runat="server" placeholder="check id"></asp:TextBox>
                </div>
                <div class="field">
                    Barcode <asp:TextBox ID="txtBarcodesearch" runat="server" AutoPostBack="true" OnTextChanged="txtBarcodesearch_TextChanged"></asp:TextBox>
                    <asp:TextBox ID="txtDesc" runat="server" placeholder="description" ReadOnly="true"></asp:TextBox>
                    UOM <asp:TextBox ID="txtUOM" runat="server" ReadOnly="true" Width="60px"></asp:TextBox>
                    On hand <asp:TextBox ID="txtOnHand" runat="server" ReadOnly="true" Width="80px"></asp:TextBox>
                    Counted <asp:TextBox ID="txtCheckqty" runat="server" Width="80px"></asp:TextBox>
                    <asp:TextBox ID="hdnfldInventoryId" runat="server" style="display:none"></asp:TextBox>
                    <asp:Button ID="btnAddToCheckList" runat="server" Text="Add to check list" OnClick="btnAddToCheckList_Click" />
                </div>
                <asp:GridView ID="grdStockCheck" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdStockCheck_RowCommand" OnRowDeleting="grdStockCheck_RowDeleting">
                    <Columns>
                        <asp:TemplateField HeaderText="ID">
                            <ItemTemplate><asp:Label ID="lblInventoryid" runat="server" Text='<%# Eval("InventoryId") %>'></asp:Label>
                                <asp:Label ID="lblItemID" runat="server" Text='<%# Eval("StockCheckDetailId") %>' style="display:none"></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Barcode">
                            <ItemTemplate><asp:Label ID="lblBarCode" runat="server" Text='<%# Eval("Barcode") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Item">
                            <ItemTemplate><asp:Label ID="lblInvName" runat="server" Text='<%# Eval("InventoryName") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="On hand">
                            <ItemTemplate><asp:Label ID="lblonhand" runat="server" Text='<%# Eval("OldQty") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Counted">
                            <ItemTemplate><asp:TextBox ID="txtChkQty" runat="server" Width="80px" Text='<%# Eval("CheckedQty") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Difference">
                            <ItemTemplate><asp:Label ID="lblDiffs" runat="server" Text='<%# Eval("Diffs") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnDelete" runat="server" Text="Delete" CommandName="Delete" CommandArgument='<%# Container.DataItemIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <div class="field">
                    <asp:Button ID="btnCheckListSave" runat="server" Text="Save check list" OnClick="btnCheckListSave_Click" />
                    <asp:Button ID="btnConfirm" runat="server" Text="Confirm" OnClick="btnConfirm_Click" />
                    <asp:Button ID="btnVoid" runat="server" Text="Void" OnClick="btnVoid_Click" />
                    <asp:Button ID="btnClearSess" runat="server" Text="New check" OnClick="btnClearSess_Click" />
                </div>
            </div>
            <div id="tb2" runat="server" class="panel">
                <h3>Stock checks</h3>
                From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                <asp:Button ID="btnSave" runat="server" Text="Show" OnClick="btnSave_Click" />
                Check no <asp:TextBox ID="txtStkchkSearch" runat="server"></asp:TextBox>
                <asp:Button ID="btnStockCheckSearch" runat="server" Text="Find" OnClick="btnStockCheckSearch_Click" />
                <asp:GridView ID="grdChkList" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdChkList_RowCommand">
                    <Columns>
                        <asp:TemplateField HeaderText="ID">
                            <ItemTemplate><asp:Label ID="lblSTCPID" runat="server" Text='<%# Eval("STCID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="Transdate" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd}" />
                        <asp:TemplateField HeaderText="Check no">
                            <ItemTemplate><asp:Label ID="lblSTCNo" runat="server" Text='<%# Eval("StockCheckNo") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Status">
                            <ItemTemplate><asp:Label ID="lblSTCStatus" runat="server" Text='<%# Eval("STCSTATUS") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnEditSTC" runat="server" Text="Open" CommandName="EditSTC" CommandArgument='<%# Container.DataItemIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
