<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_sendermail" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>发送邮件</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server">
<table>
<tr><td>发件人地址：</td><td><asp:TextBox ID="fromaddress" runat="server" /></td></tr>
<tr><td>SMTP服务器：</td><td><asp:TextBox ID="smtp" runat="server" /></td></tr>
<tr><td>邮箱用户名：</td><td><asp:TextBox ID="mailname" runat="server" /></td></tr>
<tr><td>邮箱密码：</td><td><asp:TextBox ID="mailpassword" runat="server" /></td></tr>
<tr><td>客户：</td><td><asp:DropDownList ID="clientlist" runat="server" /></td></tr>
<tr><td>邮件主题：</td><td><asp:TextBox ID="titlel" runat="server" /></td></tr>
<tr><td>邮件内容：</td><td><FCKeditorV2:FCKeditor ID="nr" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="sender" runat="server" Text="发送" OnClick="sender_Click" /></td></tr>
</table>
</asp:Panel>
</form>
</body>
</html>
