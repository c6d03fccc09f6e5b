<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_html" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>静态生成</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="IndexPanel" runat="server" Visible="false"><asp:Button ID="GenerateIndexButton" runat="server" Text="生成首页" OnClick="GenerateIndexButton_Click" /></asp:Panel>
<asp:Panel ID="SortsPanel" runat="server" Visible="false"><asp:Button ID="GenerateSortsButton" runat="server" Text="生成图片分类" OnClick="GenerateSortsButton_Click" /></asp:Panel>
<asp:Panel ID="ArticlesPanel" runat="server" Visible="false"><asp:Button ID="GenerateArticlesButton" runat="server" Text="生成图片页" OnClick="GenerateArticlesButton_Click" /></asp:Panel>
<asp:Panel ID="ConfigPanel" runat="server" Visible="false">
<table>
<tr><td>生成目录：</td><td><asp:TextBox ID="CategoryDirBox" runat="server" /></td></tr>
<tr><td>文件扩展名：</td><td><asp:TextBox ID="FileExtensionBox" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="SaveConfigButton" runat="server" Text="保存" OnClick="SaveConfigButton_Click" /></td></tr>
</table>
</asp:Panel>
</form>
</body>
</html>
