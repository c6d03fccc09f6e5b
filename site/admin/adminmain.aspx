<%@ Page Language="C#" AutoEventWireup="true" Inherits="adminmain" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>管理首页</title></head>
<body>
<form id="form1" runat="server">
<table>
<tr><td>服务器名：</td><td><asp:Literal ID="webname" runat="server" /></td></tr>
<tr><td>服务器IP：</td><td><asp:Literal ID="webip" runat="server" /></td></tr>
<tr><td>端口：</td><td><asp:Literal ID="webport" runat="server" /></td></tr>
<tr><td>语言：</td><td><asp:Literal ID="weblanguage" runat="server" /></td></tr>
<tr><td>服务器时间：</td><td><asp:Literal ID="webtime" runat="server" /></td></tr>
<tr><td>.NET版本：</td><td><asp:Literal ID="webnet" runat="server" /></td></tr>
<tr><td>网站域名：</td><td><asp:Literal ID="weburl" runat="server" /></td></tr>
<tr><td>虚拟目录：</td><td><asp:Literal ID="xn" runat="server" /></td></tr>
<tr><td>物理路径：</td><td><asp:Literal ID="wl" runat="server" /></td></tr>
<tr><td>脚本超时：</td><td><asp:Literal ID="gettime" runat="server" /></td></tr>
</table>
<h3>最新模板</h3>
<asp:Literal ID="mb" runat="server" />
</form>
</body>
</html>
