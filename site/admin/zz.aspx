<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_zz" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>蜘蛛访问记录</title></head>
<body>
<form id="form1" runat="server">
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" Visible="false" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="zzmc" HeaderText="蜘蛛" />
<asp:BoundField DataField="sj" HeaderText="访问时间" />
</Columns>
</asp:GridView>
</form>
</body>
</html>
