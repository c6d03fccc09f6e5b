<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_web" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>网站信息</title></head>
<body>
<form id="form1" runat="server">
<table>
<tr><td>空间使用：</td><td><asp:Literal ID="jd" runat="server" /><br /><asp:Literal ID="zt" runat="server" /></td></tr>
<tr><td>到期时间：</td><td><asp:Literal ID="dqsj" runat="server" /></td></tr>
<tr><td>二级域名：</td><td><asp:Literal ID="dns" runat="server" /></td></tr>
<tr><td>我的域名：</td><td><asp:Literal ID="mydns" runat="server" /></td></tr>
<tr><td>站点状态：</td><td><asp:Literal ID="js" runat="server" /> <asp:RadioButton ID="kq" runat="server" GroupName="zt" Text="开启" /> <asp:RadioButton ID="gb" runat="server" GroupName="zt" Text="关闭" /></td></tr>
<tr><td>URL：</td><td><asp:TextBox ID="url" runat="server" /></td></tr>
<tr><td>真实姓名：</td><td><asp:TextBox ID="zsxm" runat="server" /></td></tr>
<tr><td>性别：</td><td><asp:DropDownList ID="xb" runat="server"><asp:ListItem>男</asp:ListItem><asp:ListItem>女</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>联系电话：</td><td><asp:TextBox ID="dh" runat="server" /></td></tr>
<tr><td>联系地址：</td><td><asp:TextBox ID="dz" runat="server" /></td></tr>
<tr><td>QQ：</td><td><asp:TextBox ID="qq" runat="server" /></td></tr>
<tr><td>E-mail：</td><td><asp:TextBox ID="mail" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="save" runat="server" Text="保存" OnClick="save_Click" /></td></tr>
</table>
</form>
</body>
</html>
