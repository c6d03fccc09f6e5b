<%@ Page Language="C#" AutoEventWireup="true" Inherits="user_indexmain" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员信息</title></head>
<body>
<form id="form1" runat="server">
<table>
<tr><td>用户名：</td><td><asp:Literal ID="name" runat="server" /></td></tr>
<tr><td>真实姓名：</td><td><asp:Literal ID="reallyname" runat="server" /></td></tr>
<tr><td>电子邮箱：</td><td><asp:Literal ID="mail" runat="server" /></td></tr>
<tr><td>性别：</td><td><asp:Literal ID="sex" runat="server" /></td></tr>
<tr><td>QQ：</td><td><asp:Literal ID="qq" runat="server" /></td></tr>
<tr><td>MSN：</td><td><asp:Literal ID="msn" runat="server" /></td></tr>
<tr><td>公司名称：</td><td><asp:Literal ID="corporation" runat="server" /></td></tr>
<tr><td>联系电话：</td><td><asp:Literal ID="phone" runat="server" /></td></tr>
<tr><td>联系地址：</td><td><asp:Literal ID="address" runat="server" /></td></tr>
<tr><td>会员权限：</td><td><asp:DropDownList ID="qx" runat="server"><asp:ListItem Value="1">游客</asp:ListItem><asp:ListItem Value="2">注册会员</asp:ListItem><asp:ListItem Value="3">高级会员</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>您的IP：</td><td><asp:Literal ID="ip" runat="server" /></td></tr>
<tr><td>当前时间：</td><td><asp:Literal ID="sj" runat="server" /></td></tr>
</table>
</form>
</body>
</html>
