<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_email" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>已发邮件</title></head>
<body>
<form id="form1" runat="server">
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging" OnRowDataBound="GridView1_RowDataBound">
<Columns>
<asp:HyperLinkField DataTextField="titlel" HeaderText="邮件主题" DataNavigateUrlFields="id" DataNavigateUrlFormatString="editemail.aspx?id={0}" />
<asp:BoundField DataField="toaddress" HeaderText="收件人" />
<asp:BoundField DataField="editpersonnel" HeaderText="发送人" />
<asp:BoundField DataField="sj" HeaderText="时间" />
</Columns>
</asp:GridView>
</form>
</body>
</html>
