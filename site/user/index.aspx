<%@ Page Language="C#" AutoEventWireup="true" Inherits="user_index" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><asp:Literal ID="titlel" runat="server" /></title></head>
<frameset rows="60,*">
<frame src="indextop.aspx" name="indextop" scrolling="no" />
<frameset cols="200,*">
<frame src="indexleft.aspx" name="indexleft" />
<frame src="indexmain.aspx" name="indexmain" />
</frameset>
</frameset>
</html>
