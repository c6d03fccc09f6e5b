<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_tag" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>自定义标签</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="tag" runat="server" Visible="false">
<div id="ae">
<h3><asp:Label ID="actiontag" runat="server" /></h3>
<table>
<tr><td>标签名称：</td><td><asp:TextBox ID="name" runat="server" /></td></tr>
<tr><td>标签内容：</td><td><FCKeditorV2:FCKeditor ID="content" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="addtag" runat="server" Text="添加" Visible="false" OnClick="addtag_Click" /> <asp:Button ID="edittag" runat="server" Text="修改" Visible="false" OnClick="edittag_Click" /></td></tr>
</table>
</div>
</asp:Panel>
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="name" HeaderText="标签名称" />
<asp:BoundField DataField="sj" HeaderText="时间" />
<asp:BoundField DataField="admin" HeaderText="添加人" />
<asp:HyperLinkField Text="编辑" DataNavigateUrlFields="id" DataNavigateUrlFormatString="tag.aspx?action=edit&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="tag.aspx?action=del&amp;id={0}" />
</Columns>
</asp:GridView>
</form>
</body>
</html>
