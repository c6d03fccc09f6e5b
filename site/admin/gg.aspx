<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_gg" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>广告管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="acpl" runat="server" Visible="false">
<h3><asp:Literal ID="acbt" runat="server" /></h3>
<table>
<tr><td>广告名称：</td><td><asp:TextBox ID="ggmc" runat="server" /></td></tr>
<tr><td>广告调用标签：</td><td><asp:TextBox ID="ggbq" runat="server" /></td></tr>
<tr><td>广告代码：</td><td><asp:TextBox ID="ggdm" runat="server" TextMode="MultiLine" Rows="8" Columns="80" /></td></tr>
<tr><td colspan="2"><asp:Button ID="add" runat="server" Text="添加" OnClick="add_Click" /> <asp:Button ID="edit" runat="server" Text="修改" OnClick="edit_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="glpl" runat="server" Visible="false">
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="ggmc" HeaderText="广告名称" />
<asp:BoundField DataField="ggbq" HeaderText="调用标签" />
<asp:BoundField DataField="ggdz" HeaderText="广告文件" DataFormatString="/gg/{0}.js" />
<asp:HyperLinkField Text="编辑" DataNavigateUrlFields="id" DataNavigateUrlFormatString="gg.aspx?action=edit&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="gg.aspx?action=del&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
</form>
</body>
</html>
