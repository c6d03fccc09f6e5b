<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_alladmin" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>管理员</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server" Visible="false">
<h3><asp:Literal ID="actionbt" runat="server" /></h3>
<table>
<tr><td>用户名：</td><td><asp:TextBox ID="name" runat="server" /></td></tr>
<tr><td>密码：</td><td><asp:TextBox ID="password" runat="server" TextMode="Password" /> <asp:Literal ID="explain" runat="server" /></td></tr>
<tr><td>确认密码：</td><td><asp:TextBox ID="passwordtwo" runat="server" TextMode="Password" /></td></tr>
<tr><td>权限：</td><td>
<asp:CheckBox ID="configure" runat="server" Text="网站配置" />
<asp:CheckBox ID="news" runat="server" Text="新闻" />
<asp:CheckBox ID="product" runat="server" Text="产品" />
<asp:CheckBox ID="down" runat="server" Text="下载" />
<asp:CheckBox ID="job" runat="server" Text="招聘" />
<asp:CheckBox ID="buy" runat="server" Text="订单" />
<asp:CheckBox ID="leaveword" runat="server" Text="留言" />
<asp:CheckBox ID="message" runat="server" Text="短消息" />
<asp:CheckBox ID="user" runat="server" Text="会员" />
<asp:CheckBox ID="admingl" runat="server" Text="管理员" />
<asp:CheckBox ID="mail" runat="server" Text="邮件" />
<asp:CheckBox ID="templet" runat="server" Text="模板" />
<asp:CheckBox ID="data" runat="server" Text="数据调用" />
<asp:CheckBox ID="flash" runat="server" Text="幻灯片" />
<asp:CheckBox ID="tag" runat="server" Text="标签" />
</td></tr>
<tr><td colspan="2"><asp:Button ID="add" runat="server" Text="添加" OnClick="add_Click" /> <asp:Button ID="edit" runat="server" Text="修改" OnClick="edit_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="alladmin" runat="server" Visible="false">
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="name" HeaderText="用户名" />
<asp:BoundField DataField="sj" HeaderText="添加时间" />
<asp:BoundField DataField="admin" HeaderText="添加人" />
<asp:HyperLinkField Text="修改" HeaderText="修改" DataNavigateUrlFields="id" DataNavigateUrlFormatString="alladmin.aspx?action=edit&id={0}" />
<asp:HyperLinkField Text="删除" HeaderText="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="alladmin.aspx?action=del&id={0}" />
</Columns>
</asp:GridView>
<asp:Literal ID="tj" runat="server" />
</asp:Panel>
<asp:Panel ID="editpassword" runat="server" Visible="false">
<h3>修改密码</h3>
<table>
<tr><td>用户名：</td><td><asp:TextBox ID="editname" runat="server" /></td></tr>
<tr><td>新密码：</td><td><asp:TextBox ID="newpassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>确认新密码：</td><td><asp:TextBox ID="newpasswordtwo" runat="server" TextMode="Password" /></td></tr>
<tr><td colspan="2"><asp:Button ID="editpasswordtwo" runat="server" Text="修改" OnClick="editpasswordtwo_Click" /></td></tr>
</table>
</asp:Panel>
</form>
</body>
</html>
