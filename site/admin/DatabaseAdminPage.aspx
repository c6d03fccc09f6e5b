<%@ Page Language="C#" AutoEventWireup="true" Inherits="DatabaseAdminPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>数据库管理</title></head>
<body>
<form id="form1" runat="server">
<p>删除图片（id，用逗号分隔）：<asp:TextBox ID="PicIdsBox" runat="server" /> <asp:Button ID="DeletePicButton" runat="server" Text="删除" OnClick="DeletePicButton_Click" /></p>
<p>执行SQL：<br /><asp:TextBox ID="SqlTextBox" runat="server" TextMode="MultiLine" Rows="6" Columns="80" /><br /><asp:Button ID="ExecuteSqlButton" runat="server" Text="执行" OnClick="ExecuteSqlButton_Click" /></p>
</form>
</body>
</html>
