<%@ Page Language="C#" AutoEventWireup="true" Inherits="user_job" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>在线应聘</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server" Visible="false">
<div id="ae">
<h3><asp:Literal ID="actionbt" runat="server" /></h3>
<table>
<tr><td>应聘职位：</td><td><asp:DropDownList ID="sort" runat="server" /></td></tr>
<tr><td>姓名：</td><td><asp:TextBox ID="name" runat="server" /></td></tr>
<tr><td>性别：</td><td><asp:DropDownList ID="sex" runat="server"><asp:ListItem Value="男">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>年龄：</td><td><asp:TextBox ID="age" runat="server" /></td></tr>
<tr><td>出生日期：</td><td><asp:TextBox ID="Date" runat="server" /></td></tr>
<tr><td>民族：</td><td><asp:TextBox ID="nationality" runat="server" /></td></tr>
<tr><td>身高：</td><td><asp:TextBox ID="height" runat="server" /></td></tr>
<tr><td>婚姻状况：</td><td><asp:DropDownList ID="matrimony" runat="server"><asp:ListItem Value="未婚">未婚</asp:ListItem><asp:ListItem Value="已婚">已婚</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>户口所在地：</td><td><asp:TextBox ID="hukou" runat="server" /></td></tr>
<tr><td>学历：</td><td><asp:TextBox ID="xueli" runat="server" /></td></tr>
<tr><td>毕业学校：</td><td><asp:TextBox ID="school" runat="server" /></td></tr>
<tr><td>专业：</td><td><asp:TextBox ID="zhuanye" runat="server" /></td></tr>
<tr><td>计算机水平：</td><td><asp:TextBox ID="computer" runat="server" /></td></tr>
<tr><td>联系电话：</td><td><asp:TextBox ID="phone" runat="server" /></td></tr>
<tr><td>电子邮箱：</td><td><asp:TextBox ID="mail" runat="server" /></td></tr>
<tr><td>QQ：</td><td><asp:TextBox ID="qq" runat="server" /></td></tr>
<tr><td>个人简历：</td><td><FCKeditorV2:FCKeditor ID="content" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="add" runat="server" Text="提交应聘" OnClick="add_Click" /> <asp:Button ID="edit" runat="server" Text="修改应聘" OnClick="edit_Click" /></td></tr>
</table>
</div>
</asp:Panel>
<asp:Panel ID="alljob" runat="server" Visible="false">
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="name" HeaderText="姓名" />
<asp:BoundField DataField="phone" HeaderText="联系电话" />
<asp:BoundField DataField="sj" HeaderText="时间" />
<asp:HyperLinkField Text="修改" DataNavigateUrlFields="id" DataNavigateUrlFormatString="job.aspx?action=edit&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="job.aspx?action=del&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
</form>
</body>
</html>
