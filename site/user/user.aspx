<%@ Page Language="C#" AutoEventWireup="true" Inherits="user_user" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员资料</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="regedit" runat="server" Visible="false">
<h3><asp:Literal ID="userbt" runat="server" /></h3>
<table>
<tr><td>用户名：</td><td><asp:TextBox ID="name" runat="server" /> *</td></tr>
<tr><td>密码：</td><td><asp:TextBox ID="password" runat="server" TextMode="Password" /> <asp:Label ID="editpassword" runat="server" Text="不修改密码请留空" Visible="false" /></td></tr>
<tr><td>确认密码：</td><td><asp:TextBox ID="passwordtwo" runat="server" TextMode="Password" /></td></tr>
<tr><td>密码提示问题：</td><td><asp:TextBox ID="question" runat="server" /></td></tr>
<tr><td>密码提示答案：</td><td><asp:TextBox ID="result" runat="server" /></td></tr>
<tr><td>真实姓名：</td><td><asp:TextBox ID="reallyname" runat="server" /></td></tr>
<tr><td>电子邮箱：</td><td><asp:TextBox ID="mail" runat="server" /></td></tr>
<tr><td>性别：</td><td><asp:DropDownList ID="sex" runat="server"><asp:ListItem Value="男">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>QQ：</td><td><asp:TextBox ID="qq" runat="server" /></td></tr>
<tr><td>MSN：</td><td><asp:TextBox ID="msn" runat="server" /></td></tr>
<tr><td>公司名称：</td><td><asp:TextBox ID="corporation" runat="server" /></td></tr>
<tr><td>联系电话：</td><td><asp:TextBox ID="phone" runat="server" /></td></tr>
<tr><td>联系地址：</td><td><asp:TextBox ID="address" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td colspan="2"><asp:Button ID="reguser" runat="server" Text="注 册" OnClick="reguser_Click" /> <asp:Button ID="edituser" runat="server" Text="修 改" OnClick="edituser_Click" /> <asp:Button ID="fhsy" runat="server" Text="返回首页" OnClick="fhsy_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="zhmm" runat="server" Visible="false">
<h3>找回密码</h3>
<table>
<tr><td>用户名：</td><td><asp:TextBox ID="zhname" runat="server" /></td></tr>
<tr><td><asp:Label ID="zhwtlb" runat="server" Text="密码提示问题：" /></td><td><asp:TextBox ID="zhwt" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label ID="zhdalb" runat="server" Text="密码提示答案：" /></td><td><asp:TextBox ID="zhda" runat="server" /></td></tr>
<tr><td><asp:Label ID="xmmlb" runat="server" Text="新密码：" /></td><td><asp:TextBox ID="xmm" runat="server" TextMode="Password" /></td></tr>
<tr><td colspan="2"><asp:Button ID="next" runat="server" Text="下一步" OnClick="next_Click" /> <asp:Button ID="xgpassword" runat="server" Text="修改密码" OnClick="xgpassword_Click" /></td></tr>
</table>
</asp:Panel>
</form>
</body>
</html>
