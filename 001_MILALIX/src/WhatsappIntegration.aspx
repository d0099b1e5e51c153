<%@ Page Title="WhatsApp Integration" Language="C#" AutoEventWireup="true" Inherits="MILALIX.WhatsappIntegration" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>MILALIX - WhatsApp Integration</title>
    <link href="Styles/site.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server"></asp:ScriptManager>
        <div class="topbar"><span class="brand">MILALIX</span> <a href="Dashboard.aspx">Dashboard</a></div>
        <div class="content">
            <h2>WhatsApp Integration</h2>
            <asp:UpdatePanel ID="updatepanel1" runat="server">
                <ContentTemplate>
                    <div class="panel">
                        <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                        <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                        From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                        <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                        To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                        <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                        <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
                        <asp:Button ID="btnApiKey" runat="server" Text="API key" />
                    </div>
                    <div style="display:flex;gap:16px">
                        <div class="panel" style="width:260px">
                            <asp:TextBox ID="txtSearch" runat="server" placeholder="Search contacts"></asp:TextBox>
                            <h3>Contacts</h3>
                            <asp:ListBox ID="lstContacts" runat="server" Rows="8" Width="100%"></asp:ListBox>
                            <h3>Templates</h3>
                            <asp:ListBox ID="lstTemplates" runat="server" Rows="5" Width="100%"></asp:ListBox>
                            <asp:Button ID="btnUseTemplate" runat="server" Text="Use template" />
                        </div>
                        <div class="panel" style="flex:1">
                            <h3><asp:Label ID="lblChatTitle" runat="server" Text="Chat"></asp:Label></h3>
                            <asp:Repeater ID="rptMessages" runat="server">
                                <ItemTemplate><div class="card"><%# HttpUtility.HtmlEncode(Convert.ToString(Container.DataItem)) %></div></ItemTemplate>
                            </asp:Repeater>
                            <asp:TextBox ID="txtMessage" runat="server" TextMode="MultiLine" Rows="3" Width="100%"></asp:TextBox>
                            <asp:Button ID="btnSend" runat="server" Text="Send" />
                        </div>
                        <div class="panel" style="width:240px">
                            <h3>Details</h3>
                            <asp:Label ID="lblDetails" runat="server"></asp:Label>
                            <h3>Logs</h3>
                            <asp:Literal ID="litLogs" runat="server"></asp:Literal>
                        </div>
                    </div>
                </ContentTemplate>
            </asp:UpdatePanel>
        </div>
    </form>
</body>
</html>
