<%@ Page Language="C#" AutoEventWireup="true" Inherits="MILALIX.Logout" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>MILALIX - Sign out</title>
    <link href="Styles/site.css" rel="stylesheet" type="text/css" />
</head>
<body class="login-body">
    <form id="form1" runat="server">
        <div class="login-box">
            <p>Signing out...</p>
            <p><a href="Login.aspx">Sign in</a></p>
        </div>
    </form>
</body>
</html>
