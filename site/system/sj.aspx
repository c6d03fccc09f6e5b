<%@ Page Language="C#" AutoEventWireup="true" Inherits="system_sj" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title></title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="jl" runat="server" Visible="false">
<asp:GridView ID="GridView1" runat="server" />
<asp:Literal ID="tj" runat="server" />
</asp:Panel>
</form>
</body>
</html>
