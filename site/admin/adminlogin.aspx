<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_adminlogin" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>管理员登录</title></head>
<body>
<form id="form1" runat="server">
<table align="center">
<tr><td>用户名：</td><td><asp:TextBox ID="name" runat="server" /></td></tr>
<tr><td>密　码：</td><td><asp:TextBox ID="password" runat="server" TextMode="Password" /></td></tr>
<tr><td>验证码：</td><td><asp:TextBox ID="validate" runat="server" /> <asp:Image ID="Image" runat="server" ImageUrl="/checkcode.aspx" /></td></tr>
<tr><td colspan="2"><asp:Button ID="login" runat="server" Text="登录" OnClick="login_Click" /> <asp:Button ID="backdefault" runat="server" Text="返回首页" OnClick="Button1_Click1" /></td></tr>
</table>
</form>
</body>
</html>
