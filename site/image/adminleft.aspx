<%@ Page Language="C#" AutoEventWireup="true" Inherits="image_adminleft" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title></title>
<script type="text/javascript">
function MenuClick(id, level, code, url, open) { window.open(url, "main"); }
</script>
</head>
<body>
<form id="form1" runat="server">
<div><asp:Label ID="name" runat="server" /> <asp:Label ID="station" runat="server" /></div>
<dl><asp:Literal ID="zdcd" runat="server" /></dl>
</form>
</body>
</html>
