<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_user" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedituser" runat="server" Visible="false">
<h3><asp:Literal ID="actionbt" runat="server" /></h3>
<table>
<tr><td>所属分类：</td><td><asp:DropDownList ID="selectsort" runat="server" /></td></tr>
<tr><td>用户名：</td><td><asp:TextBox ID="name" runat="server" /></td></tr>
<tr><td>密码：</td><td><asp:TextBox ID="password" runat="server" TextMode="Password" /> <asp:Label ID="editpassword" runat="server" Visible="false" Text="不修改密码请留空" /></td></tr>
<tr><td>确认密码：</td><td><asp:TextBox ID="passwordtwo" runat="server" TextMode="Password" /></td></tr>
<tr><td>密码问题：</td><td><asp:TextBox ID="question" runat="server" /></td></tr>
<tr><td>问题答案：</td><td><asp:TextBox ID="result" runat="server" /></td></tr>
<tr><td>真实姓名：</td><td><asp:TextBox ID="reallyname" runat="server" /></td></tr>
<tr><td>电子邮箱：</td><td><asp:TextBox ID="mail" runat="server" /></td></tr>
<tr><td>性别：</td><td><asp:DropDownList ID="sex" runat="server"><asp:ListItem Value="男">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>QQ：</td><td><asp:TextBox ID="qq" runat="server" /></td></tr>
<tr><td>MSN：</td><td><asp:TextBox ID="msn" runat="server" /></td></tr>
<tr><td>公司：</td><td><asp:TextBox ID="corporation" runat="server" /></td></tr>
<tr><td>电话：</td><td><asp:TextBox ID="phone" runat="server" /></td></tr>
<tr><td>地址：</td><td><asp:TextBox ID="address" runat="server" /></td></tr>
<tr><td>浏览权限：</td><td><asp:DropDownList ID="qx" runat="server"><asp:ListItem Value="1">游客</asp:ListItem><asp:ListItem Value="2">注册会员</asp:ListItem><asp:ListItem Value="3">高级会员</asp:ListItem></asp:DropDownList></td></tr>
<tr><td colspan="2"><asp:Button ID="adduser" runat="server" Text="添加" OnClick="adduser_Click" /> <asp:Button ID="edituser" runat="server" Text="修改" OnClick="edituser_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="user" runat="server" Visible="false">
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="name" HeaderText="用户名" />
<asp:BoundField DataField="sortname" HeaderText="分类" />
<asp:BoundField DataField="mail" HeaderText="电子邮箱" />
<asp:BoundField DataField="sj" HeaderText="注册时间" />
<asp:HyperLinkField Text="编辑" DataNavigateUrlFields="id" DataNavigateUrlFormatString="user.aspx?action=edituser&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="user.aspx?action=deluser&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
<asp:Panel ID="sort" runat="server" Visible="false">
<div><asp:Literal ID="tjtwo" runat="server" /></div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:BoundField DataField="name" HeaderText="分类名称" />
<asp:BoundField DataField="explain" HeaderText="分类说明" />
<asp:HyperLinkField Text="编辑" DataNavigateUrlFields="id" DataNavigateUrlFormatString="user.aspx?action=editsort&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="user.aspx?action=delsort&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
<asp:Panel ID="addeditsort" runat="server" Visible="false">
<h3><asp:Literal ID="actionbttwo" runat="server" /></h3>
<table>
<tr><td>分类名称：</td><td><asp:TextBox ID="sortname" runat="server" /></td></tr>
<tr><td>分类说明：</td><td><asp:TextBox ID="sortexplain" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="addsort" runat="server" Text="添加" OnClick="addsort_Click" /> <asp:Button ID="editsort" runat="server" Text="修改" OnClick="editsort_Click" /></td></tr>
</table>
</asp:Panel>
</form>
</body>
</html>
