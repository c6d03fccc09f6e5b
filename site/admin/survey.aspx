<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_survey" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>网站调查</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server">
<table>
<tr><td></td><td>中文</td><td>英文</td></tr>
<tr><td>调查标题：</td><td><asp:TextBox ID="t" runat="server" /></td><td><asp:TextBox ID="ent" runat="server" /></td></tr>
<tr><td>选项1：</td><td><asp:TextBox ID="tt" runat="server" /></td><td><asp:TextBox ID="entt" runat="server" /></td></tr>
<tr><td>选项2：</td><td><asp:TextBox ID="ttt" runat="server" /></td><td><asp:TextBox ID="enttt" runat="server" /></td></tr>
<tr><td>选项3：</td><td><asp:TextBox ID="tttt" runat="server" /></td><td><asp:TextBox ID="entttt" runat="server" /></td></tr>
<tr><td>选项4：</td><td><asp:TextBox ID="ttttt" runat="server" /></td><td><asp:TextBox ID="enttttt" runat="server" /></td></tr>
<tr><td>选项5：</td><td><asp:TextBox ID="tttttt" runat="server" /></td><td><asp:TextBox ID="entttttt" runat="server" /></td></tr>
<tr><td colspan="3"><asp:Button ID="save" runat="server" Text="保存" OnClick="save_Click" /> <asp:Button ID="cs" runat="server" Text="初始化投票数" OnClick="cs_Click" /></td></tr>
</table>
</asp:Panel>
</form>
</body>
</html>
