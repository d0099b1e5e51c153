<%@ Page Title="Supplierwise Cost and Collection" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.SupplierwisecostandcollectionReport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Supplierwise Cost and Collection</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtFromDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtFromDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtToDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtToDt" Format="yyyy-MM-dd" />
                <asp:Button ID="btnGenerate" runat="server" Text="Supplier Purchase" OnClick="btnGenerate_Click" />
                <asp:Button ID="btnGenerate1" runat="server" Text="Purchase, Sales and P&amp;L by Item Group" OnClick="btnGenerate1_Click" />
            </div>
            <div id="idGenReport" runat="server"><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></div>
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" CssClass="grid" AllowPaging="true" PageSize="100"
                OnPageIndexChanging="GridView1_PageIndexChanging" OnRowDataBound="GridView1_RowDataBound">
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div class="panel"><asp:Button ID="btnExcel" runat="server" Text="Export to Excel" OnClick="btnExcel_Click" /></div>
</asp:Content>
