<%@ Page Language="C#" AutoEventWireup="true" Inherits="weburl" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>weburl</title></head>
<body>
<form id="form1" runat="server">
<asp:Literal ID="url" runat="server"></asp:Literal>
</form>
</body>
</html>
