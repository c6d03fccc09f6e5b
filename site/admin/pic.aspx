<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_pic" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>图片管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server" Visible="false">
<div id="ae">
<h3><asp:Label ID="actionbt" runat="server" /></h3>
<table>
<tr><td>所属分类：</td><td><asp:DropDownList ID="sort" runat="server" /></td></tr>
<tr><td>标题：</td><td><asp:TextBox ID="titlel" runat="server" />
<asp:DropDownList ID="color" runat="server"><asp:ListItem Value="#000000">黑色</asp:ListItem><asp:ListItem Value="#FF0000">红色</asp:ListItem><asp:ListItem Value="#0000FF">蓝色</asp:ListItem><asp:ListItem Value="#008000">绿色</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="font" runat="server"><asp:ListItem Value="normal">正常</asp:ListItem><asp:ListItem Value="bold">粗体</asp:ListItem><asp:ListItem Value="italic">斜体</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>尺寸：</td><td><asp:DropDownList ID="sx" runat="server"><asp:ListItem>800×600</asp:ListItem><asp:ListItem>1024×768</asp:ListItem><asp:ListItem>1280×1024</asp:ListItem><asp:ListItem>1600×1200</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>关键字：</td><td><asp:TextBox ID="keywords" runat="server" /></td></tr>
<tr><td>描述：</td><td><asp:TextBox ID="description" runat="server" /></td></tr>
<tr><td>内容：</td><td><FCKeditorV2:FCKeditor ID="content" runat="server" /></td></tr>
<tr><td>缩略图：</td><td><asp:FileUpload ID="filepic" runat="server" /></td></tr>
<tr><td>属性：</td><td><asp:CheckBox ID="hot" runat="server" Text="热门" /> <asp:CheckBox ID="commend" runat="server" Text="推荐" /> <asp:CheckBox ID="makewater" runat="server" Text="图片加水印" /> <asp:CheckBox ID="scjt" runat="server" Text="生成静态" /></td></tr>
<tr><td colspan="2"><asp:Button ID="addpic" runat="server" Text="添加" OnClick="addpic_Click" /> <asp:Button ID="editpic" runat="server" Text="修改" OnClick="editpic_Click" /></td></tr>
</table>
</div>
</asp:Panel>
<asp:Panel ID="pic" runat="server" Visible="false">
<table><tr>
<td valign="top"><asp:Button ID="zk" runat="server" Text="展开" OnClick="zk_Click" /> <asp:Button ID="ss" runat="server" Text="收缩" OnClick="ss_Click" /><asp:TreeView ID="sorttree" runat="server" /></td>
<td valign="top"><asp:Literal ID="pictable" runat="server" /></td>
</tr></table>
</asp:Panel>
</form>
</body>
</html>
