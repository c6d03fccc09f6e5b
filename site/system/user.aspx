<%@ Page Language="C#" AutoEventWireup="true" Inherits="system_user" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>用户管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="cx" runat="server" Visible="false">
用户名：<asp:TextBox ID="cxuser" runat="server" /> <asp:Button ID="kscx" runat="server" Text="查询" OnClick="kscx_Click" />
</asp:Panel>
<asp:Panel ID="all" runat="server" Visible="false">
<asp:GridView ID="GridView1" runat="server" AllowPaging="true" DataKeyNames="username" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:TemplateField>
<HeaderTemplate><asp:CheckBox ID="chkAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkAll_CheckedChanged" /></HeaderTemplate>
<ItemTemplate><asp:CheckBox ID="chkch" runat="server" /></ItemTemplate>
</asp:TemplateField>
<asp:HyperLinkField Text="查看" DataNavigateUrlFields="dns" DataNavigateUrlFormatString="user.aspx?user={0}" />
</Columns>
</asp:GridView>
<asp:Literal ID="tj" runat="server" />
<asp:Button ID="btscuser" runat="server" Text="删除选中用户" OnClick="btscuser_Click" Visible="false" />
<asp:Button ID="btscqbuser" runat="server" Text="删除选中用户及文件" OnClick="btscqbuser_Click" Visible="false" />
<asp:Button ID="zmf" runat="server" Text="转为免费" OnClick="zmf_Click" Visible="false" />
</asp:Panel>
<asp:Panel ID="xx" runat="server" Visible="false">
<table>
<tr><td>开通时间：</td><td><asp:Literal ID="time" runat="server" /></td></tr>
<tr><td>到期时间：</td><td><asp:TextBox ID="dqtime" runat="server" /> <asp:Literal ID="syts" runat="server" /></td></tr>
<tr><td>空间：</td><td><asp:TextBox ID="kj" runat="server" /></td></tr>
<tr><td>类别：</td><td><asp:DropDownList ID="sf" runat="server" /></td></tr>
<tr><td>网址：</td><td><asp:Literal ID="url" runat="server" /></td></tr>
<tr><td>转向网址：</td><td><asp:Literal ID="zzurl" runat="server" /></td></tr>
<tr><td>绑定域名：</td><td><asp:RadioButton ID="kq" runat="server" GroupName="bd" Text="开启" /> <asp:RadioButton ID="gb" runat="server" GroupName="bd" Text="关闭" /> <asp:TextBox ID="urltwo" runat="server" /></td></tr>
<tr><td>用户名：</td><td><asp:TextBox ID="username" runat="server" /></td></tr>
<tr><td>密码：</td><td><asp:TextBox ID="pasone" runat="server" TextMode="Password" /></td></tr>
<tr><td>确认密码：</td><td><asp:TextBox ID="pastwo" runat="server" TextMode="Password" /></td></tr>
<tr><td>问题：</td><td><asp:TextBox ID="zh" runat="server" /></td></tr>
<tr><td>答案：</td><td><asp:TextBox ID="da" runat="server" /></td></tr>
<tr><td>真实姓名：</td><td><asp:TextBox ID="zsxm" runat="server" /></td></tr>
<tr><td>性别：</td><td><asp:DropDownList ID="xb" runat="server"><asp:ListItem>男</asp:ListItem><asp:ListItem>女</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>电话：</td><td><asp:TextBox ID="dh" runat="server" /></td></tr>
<tr><td>QQ：</td><td><asp:TextBox ID="qq" runat="server" /></td></tr>
<tr><td>E-mail：</td><td><asp:TextBox ID="mail" runat="server" /></td></tr>
<tr><td>地址：</td><td><asp:TextBox ID="dz" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="save" runat="server" Text="保存" OnClick="save_Click" /> <asp:Button ID="dksc" runat="server" Text="删除用户" OnClick="dksc_Click" /> <asp:CheckBox ID="folder" runat="server" Text="同时删除文件" Visible="false" /> <asp:Button ID="scab" runat="server" Text="确认删除" OnClick="scab_Click" Visible="false" /></td></tr>
</table>
</asp:Panel>
<asp:Button ID="Button1" runat="server" Text="清空站点文件夹" OnClick="Button1_Click" />
</form>
</body>
</html>
