<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_pinglun" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>评论管理</title></head>
<body>
<form id="form1" runat="server">
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="content" HeaderText="评论内容" />
<asp:BoundField DataField="bh" HeaderText="编号" />
<asp:BoundField DataField="user" HeaderText="评论人" />
<asp:BoundField DataField="sj" HeaderText="时间" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="pinglun.aspx?action=del&amp;id={0}" />
</Columns>
</asp:GridView>
</form>
</body>
</html>
