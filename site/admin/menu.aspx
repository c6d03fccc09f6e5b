<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_menu" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>菜单管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server" Visible="false">
<div id="ae">
<h3><asp:Literal ID="actionbt" runat="server" /></h3>
<table>
<tr><td>上级菜单：</td><td><asp:DropDownList ID="sort" runat="server" /></td></tr>
<tr><td>中文名称：</td><td><asp:TextBox ID="name" runat="server" /></td></tr>
<tr><td>英文名称：</td><td><asp:TextBox ID="enname" runat="server" /></td></tr>
<tr><td>连接地址：</td><td><asp:TextBox ID="url" runat="server" /></td></tr>
<tr><td>中文静态地址：</td><td><asp:TextBox ID="cnhtmlurl" runat="server" /></td></tr>
<tr><td>英文静态地址：</td><td><asp:TextBox ID="enhtmlurl" runat="server" /></td></tr>
<tr><td>繁体静态地址：</td><td><asp:TextBox ID="ft" runat="server" /></td></tr>
<tr><td>打开方式：</td><td><asp:DropDownList ID="ct" runat="server"><asp:ListItem Value="_self">本窗口</asp:ListItem><asp:ListItem Value="_blank">新窗口</asp:ListItem><asp:ListItem Value="_parent">父窗口</asp:ListItem><asp:ListItem Value="_top">顶层窗口</asp:ListItem></asp:DropDownList></td></tr>
<tr><td colspan="2"><asp:Button ID="add" runat="server" Text="添加" OnClick="add_Click" /> <asp:Button ID="edit" runat="server" Text="修改" OnClick="edit_Click" /></td></tr>
</table>
</div>
</asp:Panel>
<asp:Button ID="sx" runat="server" Text="刷新菜单" Visible="false" OnClick="sx_Click" />
<asp:Literal ID="menu" runat="server" />
</form>
</body>
</html>
