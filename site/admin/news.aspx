<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_news" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>新闻管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server" Visible="false">
<div id="ae">
<h3><asp:Label ID="actionbt" runat="server" /></h3>
<asp:Literal ID="sortts" runat="server" />
<table>
<tr><td>所属分类：</td><td><asp:DropDownList ID="sort" runat="server" /></td></tr>
<tr><td>新闻标题：</td><td><asp:TextBox ID="titlel" runat="server" />
<asp:DropDownList ID="color" runat="server"><asp:ListItem Value="#000000">黑色</asp:ListItem><asp:ListItem Value="#FF0000">红色</asp:ListItem><asp:ListItem Value="#0000FF">蓝色</asp:ListItem><asp:ListItem Value="#008000">绿色</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="font" runat="server"><asp:ListItem Value="normal">正常</asp:ListItem><asp:ListItem Value="bold">粗体</asp:ListItem><asp:ListItem Value="italic">斜体</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>英文标题：</td><td><asp:TextBox ID="entitlel" runat="server" /></td></tr>
<tr><td>关键字：</td><td><asp:TextBox ID="keywords" runat="server" /></td></tr>
<tr><td>英文关键字：</td><td><asp:TextBox ID="enkeywords" runat="server" /></td></tr>
<tr><td>描述：</td><td><asp:TextBox ID="description" runat="server" /></td></tr>
<tr><td>英文描述：</td><td><asp:TextBox ID="endescription" runat="server" /></td></tr>
<tr><td>内容：</td><td><FCKeditorV2:FCKeditor ID="content" runat="server" /></td></tr>
<tr><td>英文内容：</td><td><FCKeditorV2:FCKeditor ID="encontent" runat="server" /></td></tr>
<tr><td>缩略图：</td><td><asp:FileUpload ID="filepic" runat="server" /></td></tr>
<tr><td>属性：</td><td><asp:CheckBox ID="hot" runat="server" Text="热门" /> <asp:CheckBox ID="commend" runat="server" Text="推荐" /> <asp:CheckBox ID="makewater" runat="server" Text="图片加水印" /> <asp:CheckBox ID="html" runat="server" Text="生成静态" /></td></tr>
<tr><td>排序：</td><td><asp:TextBox ID="yxpx" runat="server" /></td></tr>
<tr><td>内容模板：</td><td><asp:DropDownList ID="kzmb" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="addnews" runat="server" Text="添加" OnClick="addnews_Click" /> <asp:Button ID="editnews" runat="server" Text="修改" OnClick="editnews_Click" /></td></tr>
</table>
</div>
</asp:Panel>
<asp:Panel ID="news" runat="server" Visible="false">
<table><tr>
<td valign="top"><asp:Button ID="zk" runat="server" Text="展开" OnClick="zk_Click" /> <asp:Button ID="ss" runat="server" Text="收缩" OnClick="ss_Click" /><asp:TreeView ID="sorttree" runat="server" /></td>
<td valign="top"><asp:Literal ID="newstable" runat="server" /></td>
</tr></table>
</asp:Panel>
</form>
</body>
</html>
