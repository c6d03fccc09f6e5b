<%@ Page Language="C#" AutoEventWireup="true" Inherits="user_buy" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>采购订单</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server" Visible="false">
<h3><asp:Literal ID="actionbt" runat="server" /></h3>
<table>
<tr><td>产品名称：</td><td><asp:TextBox ID="name" runat="server" /></td></tr>
<tr><td>订购数量：</td><td><asp:TextBox ID="number" runat="server" /></td></tr>
<tr><td>收货地址：</td><td><asp:TextBox ID="incomeaddress" runat="server" /></td></tr>
<tr><td>收货人姓名：</td><td><asp:TextBox ID="incomename" runat="server" /></td></tr>
<tr><td>收货人电话：</td><td><asp:TextBox ID="incomephone" runat="server" /></td></tr>
<tr><td>备注：</td><td><asp:TextBox ID="explain" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td colspan="2"><asp:Button ID="add" runat="server" Text="提交订单" OnClick="add_Click" /> <asp:Button ID="edit" runat="server" Text="修改订单" OnClick="edit_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="all" runat="server" Visible="false">
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="name" HeaderText="产品名称" />
<asp:BoundField DataField="number" HeaderText="数量" />
<asp:BoundField DataField="state" HeaderText="状态" />
<asp:BoundField DataField="sj" HeaderText="时间" />
<asp:HyperLinkField Text="修改" DataNavigateUrlFields="id" DataNavigateUrlFormatString="buy.aspx?action=edit&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="buy.aspx?action=del&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
</form>
</body>
</html>
