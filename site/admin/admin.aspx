<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_admin" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><asp:Literal ID="titlel" runat="server" /></title></head>
<frameset rows="80,*" border="0">
<frame name="top" src="admintop.aspx" scrolling="no" />
<frameset cols="180,*">
<frame name="left" src="../image/adminleft.aspx" />
<frame name="main" src="adminmain.aspx" />
</frameset>
</frameset>
</html>
