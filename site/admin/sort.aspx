<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_sort" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>分类管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="sort" runat="server">
<h3><asp:Label ID="actionsort" runat="server" /></h3>
<table>
<tr><td>上级分类：</td><td><asp:DropDownList ID="attribute" runat="server" /></td></tr>
<tr><td>分类名称：</td><td><asp:TextBox ID="name" runat="server" /></td></tr>
<tr><td>英文名称：</td><td><asp:TextBox ID="enname" runat="server" /></td></tr>
<tr><td>关键字：</td><td><asp:TextBox ID="keywords" runat="server" /></td></tr>
<tr><td>英文关键字：</td><td><asp:TextBox ID="enkeywords" runat="server" /></td></tr>
<tr><td>描述：</td><td><asp:TextBox ID="description" runat="server" /></td></tr>
<tr><td>英文描述：</td><td><asp:TextBox ID="endescription" runat="server" /></td></tr>
<tr><td>列表模板：</td><td><asp:DropDownList ID="sortmb" runat="server" /></td></tr>
<tr><td>内容模板：</td><td><asp:DropDownList ID="kzmb" runat="server" /></td></tr>
<tr><td>浏览权限：</td><td><asp:DropDownList ID="qx" runat="server"><asp:ListItem Value="1">游客</asp:ListItem><asp:ListItem Value="2">注册会员</asp:ListItem><asp:ListItem Value="3">高级会员</asp:ListItem></asp:DropDownList></td></tr>
<tr><td colspan="2"><asp:Button ID="add" runat="server" Text="添加" OnClick="add_Click" /> <asp:Button ID="edit" runat="server" Text="修改" OnClick="edit_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Literal ID="sorttable" runat="server" />
</form>
</body>
</html>
