<%@ Page Language="C#" AutoEventWireup="true" Inherits="user_leaveword" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>留言管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server" Visible="false">
<table>
<tr><td>留言主题：</td><td><asp:TextBox ID="titlel" runat="server" /></td></tr>
<tr><td>留言内容：</td><td><FCKeditorV2:FCKeditor ID="content" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="add" runat="server" Text="发表留言" OnClick="add_Click" /> <asp:Button ID="edit" runat="server" Text="修改留言" OnClick="edit_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="allleaveword" runat="server" Visible="false">
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="titlel" HeaderText="留言主题" />
<asp:BoundField DataField="sj" HeaderText="时间" />
<asp:BoundField DataField="hfcontent" HeaderText="管理员回复" HtmlEncode="false" />
<asp:BoundField DataField="hfsj" HeaderText="回复时间" />
<asp:HyperLinkField Text="修改" DataNavigateUrlFields="id" DataNavigateUrlFormatString="leaveword.aspx?action=edit&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="leaveword.aspx?action=del&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
</form>
</body>
</html>
