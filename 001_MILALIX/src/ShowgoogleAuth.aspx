<%@ Page Language="C#" AutoEventWireup="true" Inherits="MILALIX.ShowgoogleAuth" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>MILALIX - Verification</title>
    <link href="Styles/site.css" rel="stylesheet" type="text/css" />
</head>
<body class="login-body">
    <div class="login-box">
        <h1>MILALIX</h1>
        <form id="form1" runat="server">
            <h3>Two-step verification</h3>
            <asp:Image ID="imgqrcode" runat="server" AlternateText="Google Authenticator QR code" />
            <div><asp:Label ID="lblSetupCode" runat="server"></asp:Label></div>
            <div><asp:Label ID="lblvalue" runat="server"></asp:Label></div>
            <div class="field">
                <label for="txtEnteredCode">Code from Google Authenticator</label>
                <asp:TextBox ID="txtEnteredCode" runat="server" MaxLength="6" autocomplete="off"></asp:TextBox>
            </div>
            <asp:Button ID="btnSubmit" runat="server" Text="Verify" OnClick="btnSubmit_Click" />
            <p><a href="Login.aspx">Back to sign in</a></p>
        </form>
    </div>
</body>
</html>
