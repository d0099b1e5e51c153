<%@ Page Language="C#" AutoEventWireup="true" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>MILALIX - Access denied</title>
    <link href="Styles/site.css" rel="stylesheet" type="text/css" />
</head>
<body class="login-body">
    <div class="login-box">
        <h1>MILALIX</h1>
        <h3>Access denied</h3>
        <p>You have no access to this page. Ask your administrator for the page right, or check your plan.</p>
        <p><a href="Dashboard.aspx">Back to the Dashboard</a></p>
    </div>
</body>
</html>
