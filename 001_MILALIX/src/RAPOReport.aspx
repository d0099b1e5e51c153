<%@ Page Title="RA / PO Report" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.RAPOReport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Received on Account / Paid Out</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="Cal1" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="Cal2" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                <asp:DropDownList ID="cmbRAPO" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbRAPO_SelectedIndexChanged">
                    <asp:ListItem>Select</asp:ListItem>
                    <asp:ListItem>All</asp:ListItem>
                    <asp:ListItem>RA</asp:ListItem>
                    <asp:ListItem>PO</asp:ListItem>
                </asp:DropDownList>
                <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
                <asp:Button ID="btnGenerateRpt" runat="server" Text="Show List" OnClick="btnGenerateRpt_Click" />
            </div>
            <p><asp:Label ID="lblGreeting" runat="server"></asp:Label></p>
            <div id="idGenReport" runat="server"><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></div>
            <asp:GridView ID="gvRAPOList" runat="server" AutoGenerateColumns="false" CssClass="grid" ShowFooter="true" OnRowDataBound="gvRAPOList_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="RAPO" HeaderText="RA/PO" />
                    <asp:BoundField DataField="Businessdate" HeaderText="Business Date" DataFormatString="{0:yyyy-MM-dd}" />
                    <asp:BoundField DataField="Transdate" HeaderText="Time" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                    <asp:BoundField DataField="Termid" HeaderText="Terminal" />
                    <asp:BoundField DataField="Cashierid" HeaderText="Cashier" />
                    <asp:BoundField DataField="Paymenttype" HeaderText="Payment" />
                    <asp:BoundField DataField="Paycurrency" HeaderText="Currency" />
                    <asp:BoundField DataField="Notes" HeaderText="Notes" />
                    <asp:TemplateField HeaderText="Amount">
                        <ItemTemplate><asp:Label ID="lblRDisqty" runat="server" Text='<%# Eval("Amount") %>'></asp:Label></ItemTemplate>
                        <FooterTemplate><asp:Label ID="lblGrandDiscQTY" runat="server"></asp:Label></FooterTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="updatepanel1">
        <ProgressTemplate><span class="muted">Loading...</span></ProgressTemplate>
    </asp:UpdateProgress>
    <div class="panel"><asp:Button ID="Button1" runat="server" Text="Export to Excel" OnClick="btnExcel_Click" /></div>
</asp:Content>
