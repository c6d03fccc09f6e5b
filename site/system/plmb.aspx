<%@ Page Language="C#" AutoEventWireup="true" Inherits="system_plmb" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>批量修改线路</title></head>
<body>
<form id="form1" runat="server">
<table>
<tr><td>名称：</td><td><asp:TextBox ID="mc" runat="server" /></td></tr>
<tr><td>原来线路：</td><td><asp:TextBox ID="ylt" runat="server" /></td></tr>
<tr><td>线路：</td><td><asp:TextBox ID="lj" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="add" runat="server" Text="修改" OnClick="add_Click" /></td></tr>
</table>
</form>
</body>
</html>
