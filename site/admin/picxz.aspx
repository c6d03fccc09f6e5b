<%@ Page Language="C#" AutoEventWireup="true" Inherits="PicDownloadPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>图片下载地址</title>
<script type="text/javascript">
function sf() { }
</script>
</head>
<body>
<form id="form1" runat="server">
分类：<asp:DropDownList ID="sort" runat="server" />
尺寸：<asp:DropDownList ID="SizeDropDown" runat="server"><asp:ListItem>全部尺寸</asp:ListItem><asp:ListItem>800×600</asp:ListItem><asp:ListItem>1024×768</asp:ListItem><asp:ListItem>1280×1024</asp:ListItem><asp:ListItem>1600×1200</asp:ListItem></asp:DropDownList>
<asp:Button ID="sc" runat="server" Text="生成下载地址" OnClick="sc_Click" />
<asp:Literal ID="DownloadList" runat="server" />
</form>
</body>
</html>
