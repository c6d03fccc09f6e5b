<%@ Page Language="C#" AutoEventWireup="true" Inherits="system_dj" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>牌子等级</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="ac" runat="server" Visible="false">
<h3><asp:Literal ID="acbt" runat="server" /></h3>
<table>
<tr><td>名称：</td><td><asp:TextBox ID="mc" runat="server" /></td></tr>
<tr><td>价格：</td><td><asp:TextBox ID="jg" runat="server" /></td></tr>
<tr><td>会员等级：</td><td><asp:TextBox ID="dx" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="add" runat="server" Text="添加" OnClick="add_Click" /> <asp:Button ID="edit" runat="server" Text="修改" OnClick="edit_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="gl" runat="server" Visible="false">
<asp:GridView ID="GridView1" runat="server" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:HyperLinkField Text="修改" DataNavigateUrlFields="id" DataNavigateUrlFormatString="dj.aspx?act=edit&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="dj.aspx?act=del&amp;id={0}" />
</Columns>
</asp:GridView>
<asp:Literal ID="tj" runat="server" />
</asp:Panel>
</form>
</body>
</html>
