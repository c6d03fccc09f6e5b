<%@ Page Language="C#" AutoEventWireup="true" Inherits="user_indextop" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>用户管理系统</title></head>
<body>
<form id="form1" runat="server">
<div>用户管理系统 <a href="/default.aspx" target="_top">返回首页</a> <a href="indexleft.aspx?action=exit">退出登陆</a></div>
</form>
</body>
</html>
