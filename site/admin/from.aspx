<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_from" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>订单管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server" Visible="false">
<table>
<tr><td>产品名称：</td><td><asp:Literal ID="name" runat="server" /></td></tr>
<tr><td>订购数量：</td><td><asp:Literal ID="number" runat="server" /></td></tr>
<tr><td>收货地址：</td><td><asp:Literal ID="incomeaddress" runat="server" /></td></tr>
<tr><td>收货人姓名：</td><td><asp:Literal ID="incomename" runat="server" /></td></tr>
<tr><td>收货人电话：</td><td><asp:Literal ID="incomephone" runat="server" /></td></tr>
<tr><td>备注：</td><td><asp:TextBox ID="explain" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td>订单状态：</td><td><asp:RadioButton ID="no" runat="server" GroupName="state" Text="等待发货！" /> <asp:RadioButton ID="yes" runat="server" GroupName="state" Text="完成" /></td></tr>
<tr><td colspan="2"><asp:Button ID="editfrom" runat="server" Text="修改订单状态" OnClick="addfrom_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="all" runat="server" Visible="false">
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="name" HeaderText="产品名称" />
<asp:BoundField DataField="number" HeaderText="数量" />
<asp:BoundField DataField="user" HeaderText="会员" />
<asp:BoundField DataField="state" HeaderText="状态" />
<asp:BoundField DataField="sj" HeaderText="时间" />
<asp:HyperLinkField Text="查看" DataNavigateUrlFields="id" DataNavigateUrlFormatString="from.aspx?action=edit&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="from.aspx?action=del&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
</form>
</body>
</html>
