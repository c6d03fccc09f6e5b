<%@ Page Language="C#" AutoEventWireup="true" Inherits="system_indexleft" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title></title></head>
<body>
<form id="form1" runat="server">
<asp:Literal ID="open" runat="server" />
<asp:Literal ID="jrzz" runat="server" />
<asp:Literal ID="glzz" runat="server" />
</form>
</body>
</html>
