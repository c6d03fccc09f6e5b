<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_message" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>短消息</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server" Visible="false">
<h3><asp:Literal ID="acbt" runat="server" /></h3>
<table>
<tr><td>收件人：</td><td><asp:DropDownList ID="sjr" runat="server" /></td></tr>
<tr><td>标题：</td><td><asp:TextBox ID="titlel" runat="server" /></td></tr>
<tr><td>内容：</td><td><FCKeditorV2:FCKeditor ID="content" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="send" runat="server" Text="发送" OnClick="send_Click" /> <asp:Button ID="edit" runat="server" Text="修改" OnClick="edit_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="all" runat="server" Visible="false">
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:HyperLinkField DataTextField="titlel" HeaderText="标题" DataNavigateUrlFields="id" DataNavigateUrlFormatString="message.aspx?action=edit&amp;id={0}" />
<asp:BoundField DataField="send" HeaderText="发件人" />
<asp:BoundField DataField="income" HeaderText="收件人" />
<asp:BoundField DataField="sj" HeaderText="时间" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="message.aspx?action=del&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
</form>
</body>
</html>
