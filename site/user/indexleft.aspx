<%@ Page Language="C#" AutoEventWireup="true" Inherits="user_indexleft" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>用户菜单</title>
<script type="text/javascript">
function yc(el) { el.style.display = el.style.display == "none" ? "" : "none"; }
</script>
</head>
<body>
<form id="form1" runat="server">
<div>用户：<asp:Literal ID="name" runat="server" /></div>
<div>身份：<asp:Literal ID="sf" runat="server" /></div>
<asp:Literal ID="menu" runat="server" />
</form>
</body>
</html>
