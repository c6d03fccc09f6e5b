<%@ Page Language="C#" AutoEventWireup="true" Inherits="web_file" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>文件管理</title></head>
<body>
<form id="form1" runat="server">
<% if (Request["minpath"] != null) { %><input type="hidden" name="MinPathValue" value="<%: Request["minpath"] %>" /><% } %>
<asp:Button ID="up" runat="server" Text="上传文件" OnClick="up_Click" /> <asp:Button ID="cj" runat="server" Text="新建文件夹" OnClick="cj_Click" />
<asp:Panel ID="one" runat="server" Visible="false">
<asp:FileUpload ID="fileup" runat="server" /> <asp:Button ID="upfile" runat="server" Text="上传" OnClick="upfile_Click" />
</asp:Panel>
<asp:Literal ID="yxgs" runat="server" />
<asp:Panel ID="cjml" runat="server" Visible="false">
文件夹名：<asp:TextBox ID="mc" runat="server" /> <asp:Button ID="kscj" runat="server" Text="创建" OnClick="kscj_Click" />
</asp:Panel>
<asp:Literal ID="table" runat="server" />
<asp:Image ID="Image1" runat="server" Visible="false" />
</form>
</body>
</html>
