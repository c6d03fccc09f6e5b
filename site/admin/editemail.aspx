<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_editemail" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>查看邮件</title></head>
<body>
<form id="form1" runat="server">
<table>
<tr><td>发件人地址：</td><td><asp:TextBox ID="fromaddress" runat="server" /></td></tr>
<tr><td>SMTP服务器：</td><td><asp:TextBox ID="smtp" runat="server" /></td></tr>
<tr><td>邮箱用户名：</td><td><asp:TextBox ID="mailname" runat="server" /></td></tr>
<tr><td>邮箱密码：</td><td><asp:TextBox ID="mailpassword" runat="server" /></td></tr>
<tr><td>客户：</td><td><asp:DropDownList ID="clientlist" runat="server" /></td></tr>
<tr><td>收件人地址：</td><td><asp:TextBox ID="toaddress" runat="server" /></td></tr>
<tr><td>邮件主题：</td><td><asp:TextBox ID="titlel" runat="server" /></td></tr>
<tr><td>邮件内容：</td><td><FCKeditorV2:FCKeditor ID="nr" runat="server" /></td></tr>
<tr><td>发送时间：</td><td><asp:Literal ID="sj" runat="server" /></td></tr>
<tr><td>发送人：</td><td><asp:Literal ID="editpersonnel" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="sender" runat="server" Text="重新发送" OnClick="sender_Click" /> <asp:Button ID="del" runat="server" Text="删除" OnClick="del_Click" OnClientClick="return confirm('删除将不可恢复，您确认要删除吗？')" /></td></tr>
</table>
</form>
</body>
</html>
