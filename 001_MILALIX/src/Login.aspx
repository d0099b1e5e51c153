<%@ Page Language="C#" AutoEventWireup="true" Inherits="MILALIX.Login" %>
<script runat="server">
    // Mono writes the startup scripts of a page one after the other with nothing between them: a ";" of its own
    // keeps a script that does not end in one apart from the script manager's Sys.Application.initialize().
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        ScriptManager.RegisterStartupScript(Page, typeof(Page), "mono-script-separator", ";", true);
    }
</script>

<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>MILALIX - Sign in</title>
    <link href="Styles/site.css" rel="stylesheet" type="text/css" />
</head>
<body class="login-body">
    <div class="login-box">
        <h1>MILALIX</h1>
        <p><asp:Label ID="lblcustText" runat="server" CssClass="muted" Text="Back office sign in"></asp:Label></p>
        <form id="Form1" runat="server">
            <asp:ScriptManager ID="ScriptManager1" runat="server"></asp:ScriptManager>
            <asp:UpdatePanel ID="Upanl" runat="server">
                <ContentTemplate>
                    <div class="field">
                        <label for="txtUserName">User name</label>
                        <asp:TextBox ID="txtUserName" runat="server" autocomplete="username"></asp:TextBox>
                    </div>
                    <div class="field">
                        <label for="txtPassword">Password</label>
                        <asp:TextBox ID="txtPassword" runat="server" TextMode="Password"></asp:TextBox>
                    </div>
                    <div class="field">
                        <asp:Button ID="btnSingnin" runat="server" Text="Sign in" OnClick="btnSingnin_Click" />
                        <asp:LinkButton ID="lnkForgetPassword" runat="server" OnClientClick="alert('To reset your password please contact Fentevan.');return false;">Forgot password?</asp:LinkButton>
                    </div>
                    <asp:Label ID="lblMsg1" runat="server" CssClass="err"></asp:Label>
                </ContentTemplate>
                <Triggers>
                    <asp:PostBackTrigger ControlID="btnSingnin" />
                </Triggers>
            </asp:UpdatePanel>
            <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="Upanl">
                <ProgressTemplate>
                    <span class="muted">Signing in...</span>
                </ProgressTemplate>
            </asp:UpdateProgress>
        </form>
    </div>
</body>
</html>
