<%@ Page Title="Retail Payment" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.RetailPayment" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Retail Payment</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                Branch <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtFromDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtFromDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtToDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtToDt" Format="yyyy-MM-dd" />
                <asp:Button ID="btnGenerate" runat="server" Text="Generate" OnClick="btnGenerate_Click" />
            </div>
            <div id="idGenReport" runat="server"><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></div>
            <asp:Panel ID="Panel8" runat="server" ScrollBars="Auto">
                <asp:GridView ID="GridView1" runat="server" CssClass="grid" AutoGenerateColumns="true" AllowPaging="true" PageSize="40"
                    OnPageIndexChanging="GridView1_PageIndexChanging" EmptyDataText="No payments in these dates."></asp:GridView>
            </asp:Panel>
            <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="updatepanel1">
                <ProgressTemplate><span class="muted">Loading...</span></ProgressTemplate>
            </asp:UpdateProgress>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:Button ID="btnExcel" runat="server" Text="Export to Excel" OnClick="btnExcel_Click" />
</asp:Content>
