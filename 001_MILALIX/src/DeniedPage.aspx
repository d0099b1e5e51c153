<%@ Page Title="MILALIX - Access denied" Language="C#" MasterPageFile="~/DashBoard.Master" AutoEventWireup="true" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div class="panel narrow">
        <h3>Access denied</h3>
        <p>You have no access to this page. Ask your administrator for the page right, or check your plan.</p>
        <p><a href="Dashboard.aspx">Back to the Dashboard</a></p>
    </div>
</asp:Content>
