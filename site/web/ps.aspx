<%@ Page Language="C#" AutoEventWireup="true" Inherits="web_ps" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改密码</title></head>
<body>
<form id="form1" runat="server">
新密码：<asp:TextBox ID="mima" runat="server" TextMode="Password" /> <asp:Button ID="edit" runat="server" Text="修改" OnClick="edit_Click" />
</form>
</body>
</html>
