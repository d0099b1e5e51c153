<%@ Page Title="Stock Transfer" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.Stocktransfer" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/stock.js" type="text/javascript"></script>
    <script type="text/javascript">
        // the branches the code hands over: [Branchid, BranchName, branchfullname, datapath, branchprefix]
        function loadbranches(list) { Stock.setBranches(list); }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Stock Transfer</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                Branch <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                <asp:Button ID="btnApplySearch" runat="server" Text="Search" OnClick="btnApplySearch_Click" />
                <asp:Button ID="btnGetReports" runat="server" Text="New Transfer" OnClick="btnGetReports_Click" />
            </div>
            <asp:GridView ID="grdTransfer" runat="server" CssClass="grid" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnRowCommand="grdTransfer_RowCommand" OnRowDataBound="OnRowDataBound" OnPageIndexChanging="grdTransfer_PageIndexChanging"
                EmptyDataText="No transfers in these dates.">
                <Columns>
                    <asp:TemplateField HeaderText="Transfer No">
                        <ItemTemplate>
                            <asp:HyperLink ID="lnkTransferNo" runat="server" Text='<%# Eval("TransferNo") %>'
                                NavigateUrl='<%# "AddTransferStock.aspx?Branchname=" + HttpUtility.UrlEncode(Convert.ToString(Eval("FBranchName"))) + "&TransferNo=" + HttpUtility.UrlEncode(Convert.ToString(Eval("TransferNo"))) %>'></asp:HyperLink>
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="BranchName" HeaderText="To Branch" />
                    <asp:BoundField DataField="FBranchName" HeaderText="From Branch" />
                    <asp:BoundField DataField="TransferDate" HeaderText="Transfer Date" DataFormatString="{0:yyyy-MM-dd}" />
                    <asp:TemplateField HeaderText="Status">
                        <ItemTemplate><asp:Label ID="lblTranferStatus" runat="server" Text='<%# Eval("Status") %>'></asp:Label></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
