<%@ Page Title="Detailed Stock Report" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.DetailstockReport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript" src="Scripts/stockreports.js"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Detailed Stock Report</h2>
    <asp:UpdatePanel ID="updatepanel174" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label> <asp:Label ID="lblcurrentdb" runat="server" CssClass="muted"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtFromDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtFromDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtToDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtToDt" Format="yyyy-MM-dd" />
                <div class="field">
                    <asp:Label ID="lblCategoryName" runat="server" Text="Category"></asp:Label>
                    <asp:DropDownList ID="cmbCategoryname" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbCategoryname_SelectedIndexChanged"></asp:DropDownList>
                    <asp:Label ID="lblSearchBy" runat="server" Text="Search by"></asp:Label>
                    <asp:DropDownList ID="cmbSearchBy" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSearchBy_SelectedIndexChanged"></asp:DropDownList>
                    <asp:Label ID="lblBarcode" runat="server" Text="contains"></asp:Label>
                    <asp:TextBox ID="txtBarcode" runat="server"></asp:TextBox>
                </div>
                <asp:Button ID="btnGenerate" runat="server" Text="Generate" OnClick="btnGenerate_Click" />
            </div>
            <div id="idGenReport" runat="server"><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></div>
            <p id="reportFilter" class="muted"></p>
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" CssClass="grid" DataKeyNames="InventoryID"
                    AllowPaging="true" PageSize="50" OnPageIndexChanging="GridView1_PageIndexChanging">
                    <Columns>
                        <asp:BoundField DataField="InventoryID" HeaderText="ID" />
                        <asp:BoundField DataField="Barcode" HeaderText="Barcode" />
                        <asp:BoundField DataField="InventoryName" HeaderText="Item" />
                        <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                        <asp:BoundField DataField="OPENINGBALANCE" HeaderText="Opening" />
                        <asp:BoundField DataField="RetailSales" HeaderText="Retail Sales" DataFormatString="{0:0.###}" />
                        <asp:BoundField DataField="StockIn" HeaderText="Adjust In" DataFormatString="{0:0.###}" />
                        <asp:BoundField DataField="StockOut" HeaderText="Adjust Out" DataFormatString="{0:0.###}" />
                        <asp:BoundField DataField="PInvoice" HeaderText="Purchase" DataFormatString="{0:0.###}" />
                        <asp:BoundField DataField="PReturn" HeaderText="Purchase Return" DataFormatString="{0:0.###}" />
                        <asp:BoundField DataField="Transfer" HeaderText="Transfer Out" DataFormatString="{0:0.###}" />
                        <asp:BoundField DataField="Receive" HeaderText="Receive" DataFormatString="{0:0.###}" />
                        <asp:BoundField DataField="TransferRet" HeaderText="Transfer Return" DataFormatString="{0:0.###}" />
                        <asp:BoundField DataField="Wastage" HeaderText="Wastage" DataFormatString="{0:0.###}" />
                        <asp:BoundField DataField="StockCheck" HeaderText="Stock Check" DataFormatString="{0:0.###}" />
                        <asp:BoundField DataField="ClosingBalance" HeaderText="Closing" DataFormatString="{0:0.###}" />
                    </Columns>
                </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="updatepanel174">
        <ProgressTemplate><span class="muted">Loading...</span></ProgressTemplate>
    </asp:UpdateProgress>
    <div class="panel"><asp:Button ID="btnExcel" runat="server" Text="Export to Excel" OnClick="btnExcel_Click" /></div>
</asp:Content>
