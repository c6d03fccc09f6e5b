<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_admin" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><asp:Literal ID="titlel" runat="server" /></title></head>
<frameset cols="180,*" border="0">
<frame name="left" src="left.html" />
<frame name="main" src="adminmain.aspx" />
</frameset>
</html>
