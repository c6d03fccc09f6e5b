<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_placard" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>公告管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server" Visible="false">
<div id="ae">
<h3><asp:Literal ID="actionbt" runat="server" /></h3>
<table>
<tr><td>标题：</td><td><asp:TextBox ID="titlel" runat="server" /></td></tr>
<tr><td>英文标题：</td><td><asp:TextBox ID="entitlel" runat="server" /></td></tr>
<tr><td>内容：</td><td><FCKeditorV2:FCKeditor ID="content" runat="server" /></td></tr>
<tr><td>英文内容：</td><td><FCKeditorV2:FCKeditor ID="encontent" runat="server" /></td></tr>
<tr><td>内容模板：</td><td><asp:DropDownList ID="kzmb" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="add" runat="server" Text="发布" OnClick="add_Click" /> <asp:Button ID="edit" runat="server" Text="修改" OnClick="edit_Click" /></td></tr>
</table>
</div>
</asp:Panel>
<asp:Panel ID="placard" runat="server" Visible="false">
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="titlel" HeaderText="标题" />
<asp:BoundField DataField="sj" HeaderText="发布时间" />
<asp:BoundField DataField="admin" HeaderText="发布人" />
<asp:HyperLinkField Text="修改" HeaderText="修改" DataNavigateUrlFields="id" DataNavigateUrlFormatString="placard.aspx?action=edit&id={0}" />
<asp:HyperLinkField Text="删除" HeaderText="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="placard.aspx?action=del&id={0}" />
</Columns>
</asp:GridView>
<asp:Literal ID="tj" runat="server" />
</asp:Panel>
</form>
</body>
</html>
