<%@ Page Language="C#" AutoEventWireup="true" Inherits="system_config" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>参数配置</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="con" runat="server" Visible="false">授权域名未删除</asp:Panel>
<table>
<tr><td>域名地址：</td><td><asp:TextBox ID="domain" runat="server" /></td></tr>
<tr><td>授权域名：</td><td><asp:TextBox ID="domainall" runat="server" /></td></tr>
<tr><td>站点ID：</td><td><asp:TextBox ID="siteid" runat="server" /></td></tr>
<tr><td>IP：</td><td><asp:TextBox ID="ip" runat="server" /></td></tr>
<tr><td>测试接口：</td><td><asp:TextBox ID="test" runat="server" /></td></tr>
<tr><td>空间：</td><td><asp:TextBox ID="kj" runat="server" /></td></tr>
<tr><td>分页：</td><td><asp:TextBox ID="fy" runat="server" /></td></tr>
<tr><td>上传文件大小：</td><td><asp:TextBox ID="filesize" runat="server" /></td></tr>
<tr><td>格式：</td><td><asp:TextBox ID="gs" runat="server" /></td></tr>
<tr><td>gg：</td><td><asp:TextBox ID="gg" runat="server" /></td></tr>
<tr><td>shh：</td><td><asp:TextBox ID="shh" runat="server" /></td></tr>
<tr><td>md5：</td><td><asp:TextBox ID="md5" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="saveconfig" runat="server" Text="保存" OnClick="saveconfig_Click" /></td></tr>
</table>
<asp:Panel ID="pas" runat="server" Visible="false">
<table>
<tr><td>原密码：</td><td><asp:TextBox ID="oldpas" runat="server" TextMode="Password" /></td></tr>
<tr><td>新密码：</td><td><asp:TextBox ID="pasone" runat="server" TextMode="Password" /></td></tr>
<tr><td>确认密码：</td><td><asp:TextBox ID="pastwo" runat="server" TextMode="Password" /></td></tr>
<tr><td colspan="2"><asp:Button ID="savepas" runat="server" Text="修改密码" OnClick="savepas_Click" /></td></tr>
</table>
</asp:Panel>
</form>
</body>
</html>
