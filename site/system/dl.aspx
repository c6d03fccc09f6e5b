<%@ Page Language="C#" AutoEventWireup="true" Inherits="system_dl" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Login</title></head>
<body>
<form id="form1" runat="server">
<table>
<tr><td>User:</td><td><asp:TextBox ID="user" runat="server" /></td></tr>
<tr><td>Password:</td><td><asp:TextBox ID="password" runat="server" TextMode="Password" /></td></tr>
<tr><td colspan="2"><asp:Button ID="dl" runat="server" Text="Login" OnClick="dl_Click" /> <asp:Button ID="fh" runat="server" Text="Back" OnClick="fh_Click" /></td></tr>
</table>
</form>
</body>
</html>
