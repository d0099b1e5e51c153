<%@ Page Title="Monthly Sale" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.MonthlySale" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Monthly Sale</h2>
    <div class="panel">
        <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
        <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
        From <asp:TextBox ID="txtFromDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        To <asp:TextBox ID="txtToDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        <asp:Button ID="btnGenerate" runat="server" Text="Generate" OnClick="btnGenerate_Click" />
        <asp:Button ID="btnExcel" runat="server" Text="Export to Excel" OnClick="btnExcel_Click" />
        <asp:Button ID="btnProductExcel" runat="server" Text="Product Export" OnClick="btnProductExcel_Click" />
        <asp:Button ID="btnMonthlycondiment" runat="server" Text="Condiment Export" OnClick="btnMonthlycondiment_Click" />
    </div>
    <div id="idGenReport" runat="server"><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></div>
    <p class="muted">Sales a day of the month; the footer gives each month's total, its days with sales and the average a day.</p>
    <asp:GridView ID="GridView1" runat="server" CssClass="grid" AutoGenerateColumns="false" ShowFooter="true"
        OnRowDataBound="grd_RowDataBound" EmptyDataText="No sales in these dates.">
        <Columns>
            <asp:TemplateField HeaderText="Day">
                <ItemTemplate><%# Eval("TransDay") %></ItemTemplate>
                <FooterTemplate>Total<br />Days<br />Average</FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Jan">
                <ItemTemplate><asp:Label ID="lblJan" runat="server" Text='<%# Eval("Jan") %>'></asp:Label></ItemTemplate>
                <FooterTemplate><asp:Label ID="lbltotalJan" runat="server"></asp:Label><br /><asp:Label ID="lbltotalWJan" runat="server"></asp:Label><br /><asp:Label ID="lblavgJan" runat="server"></asp:Label></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Feb">
                <ItemTemplate><asp:Label ID="lblFeb" runat="server" Text='<%# Eval("Feb") %>'></asp:Label></ItemTemplate>
                <FooterTemplate><asp:Label ID="lbltotalFeb" runat="server"></asp:Label><br /><asp:Label ID="lbltotalWFeb" runat="server"></asp:Label><br /><asp:Label ID="lblavgFeb" runat="server"></asp:Label></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Mar">
                <ItemTemplate><asp:Label ID="lblMar" runat="server" Text='<%# Eval("Mar") %>'></asp:Label></ItemTemplate>
                <FooterTemplate><asp:Label ID="lbltotalMar" runat="server"></asp:Label><br /><asp:Label ID="lbltotalWMar" runat="server"></asp:Label><br /><asp:Label ID="lblavgMar" runat="server"></asp:Label></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Apr">
                <ItemTemplate><asp:Label ID="lblApr" runat="server" Text='<%# Eval("Apr") %>'></asp:Label></ItemTemplate>
                <FooterTemplate><asp:Label ID="lbltotalApr" runat="server"></asp:Label><br /><asp:Label ID="lbltotalWApr" runat="server"></asp:Label><br /><asp:Label ID="lblavgApr" runat="server"></asp:Label></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="May">
                <ItemTemplate><asp:Label ID="lblMay" runat="server" Text='<%# Eval("May") %>'></asp:Label></ItemTemplate>
                <FooterTemplate><asp:Label ID="lbltotalMay" runat="server"></asp:Label><br /><asp:Label ID="lbltotalWMay" runat="server"></asp:Label><br /><asp:Label ID="lblavgMay" runat="server"></asp:Label></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Jun">
                <ItemTemplate><asp:Label ID="lblJun" runat="server" Text='<%# Eval("Jun") %>'></asp:Label></ItemTemplate>
                <FooterTemplate><asp:Label ID="lbltotalJun" runat="server"></asp:Label><br /><asp:Label ID="lbltotalWJun" runat="server"></asp:Label><br /><asp:Label ID="lblavgJun" runat="server"></asp:Label></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Jul">
                <ItemTemplate><asp:Label ID="lblJul" runat="server" Text='<%# Eval("Jul") %>'></asp:Label></ItemTemplate>
                <FooterTemplate><asp:Label ID="lbltotalJul" runat="server"></asp:Label><br /><asp:Label ID="lbltotalWJul" runat="server"></asp:Label><br /><asp:Label ID="lblavgJul" runat="server"></asp:Label></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Aug">
                <ItemTemplate><asp:Label ID="lblAug" runat="server" Text='<%# Eval("Aug") %>'></asp:Label></ItemTemplate>
                <FooterTemplate><asp:Label ID="lbltotalAug" runat="server"></asp:Label><br /><asp:Label ID="lbltotalWAug" runat="server"></asp:Label><br /><asp:Label ID="lblavgAug" runat="server"></asp:Label></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Sep">
                <ItemTemplate><asp:Label ID="lblSep" runat="server" Text='<%# Eval("Sep") %>'></asp:Label></ItemTemplate>
                <FooterTemplate><asp:Label ID="lbltotalSep" runat="server"></asp:Label><br /><asp:Label ID="lbltotalWSep" runat="server"></asp:Label><br /><asp:Label ID="lblavgSep" runat="server"></asp:Label></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Oct">
                <ItemTemplate><asp:Label ID="lblOct" runat="server" Text='<%# Eval("Oct") %>'></asp:Label></ItemTemplate>
                <FooterTemplate><asp:Label ID="lbltotalOct" runat="server"></asp:Label><br /><asp:Label ID="lbltotalWOct" runat="server"></asp:Label><br /><asp:Label ID="lblavgOct" runat="server"></asp:Label></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Nov">
                <ItemTemplate><asp:Label ID="lblNov" runat="server" Text='<%# Eval("Nov") %>'></asp:Label></ItemTemplate>
                <FooterTemplate><asp:Label ID="lbltotalNov" runat="server"></asp:Label><br /><asp:Label ID="lbltotalWNov" runat="server"></asp:Label><br /><asp:Label ID="lblavgNov" runat="server"></asp:Label></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Dec">
                <ItemTemplate><asp:Label ID="lblDec" runat="server" Text='<%# Eval("Dece") %>'></asp:Label></ItemTemplate>
                <FooterTemplate><asp:Label ID="lbltotalDec" runat="server"></asp:Label><br /><asp:Label ID="lbltotalWDec" runat="server"></asp:Label><br /><asp:Label ID="lblavgDec" runat="server"></asp:Label></FooterTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
