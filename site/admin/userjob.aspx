<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_userjob" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>应聘管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="read" runat="server" Visible="false">
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="name" HeaderText="姓名" />
<asp:BoundField DataField="phone" HeaderText="联系电话" />
<asp:BoundField DataField="username" HeaderText="会员" />
<asp:BoundField DataField="sj" HeaderText="时间" />
<asp:HyperLinkField Text="查看" DataNavigateUrlFields="id" DataNavigateUrlFormatString="userjob.aspx?action=edit&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="userjob.aspx?action=del&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
<asp:Panel ID="readid" runat="server" Visible="false">
<table>
<tr><td>应聘职位：</td><td><asp:DropDownList ID="sort" runat="server" /></td></tr>
<tr><td>姓名：</td><td><asp:Literal ID="name" runat="server" /></td></tr>
<tr><td>性别：</td><td><asp:DropDownList ID="sex" runat="server"><asp:ListItem Value="男">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>年龄：</td><td><asp:Literal ID="age" runat="server" /></td></tr>
<tr><td>出生日期：</td><td><asp:Literal ID="date" runat="server" /></td></tr>
<tr><td>民族：</td><td><asp:Literal ID="mz" runat="server" /></td></tr>
<tr><td>身高：</td><td><asp:Literal ID="height" runat="server" /></td></tr>
<tr><td>婚姻状况：</td><td><asp:DropDownList ID="matrimony" runat="server"><asp:ListItem Value="未婚">未婚</asp:ListItem><asp:ListItem Value="已婚">已婚</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>户口所在地：</td><td><asp:Literal ID="hukou" runat="server" /></td></tr>
<tr><td>学历：</td><td><asp:Literal ID="xueli" runat="server" /></td></tr>
<tr><td>毕业学校：</td><td><asp:Literal ID="school" runat="server" /></td></tr>
<tr><td>专业：</td><td><asp:Literal ID="zhuanye" runat="server" /></td></tr>
<tr><td>计算机水平：</td><td><asp:Literal ID="computer" runat="server" /></td></tr>
<tr><td>联系电话：</td><td><asp:Literal ID="phone" runat="server" /></td></tr>
<tr><td>电子邮箱：</td><td><asp:Literal ID="mail" runat="server" /></td></tr>
<tr><td>QQ：</td><td><asp:Literal ID="qq" runat="server" /></td></tr>
<tr><td>个人简历：</td><td><asp:Literal ID="content" runat="server" /></td></tr>
</table>
</asp:Panel>
</form>
</body>
</html>
