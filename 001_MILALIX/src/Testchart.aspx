<%@ Page Title="Sales Chart" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.Testchart" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Sales Chart</h2>
    <div id="chart_div" class="chart"></div>
    <asp:GridView ID="gvData" runat="server" CssClass="grid"></asp:GridView>
    <asp:Literal ID="ltScripts" runat="server"></asp:Literal>
</asp:Content>
