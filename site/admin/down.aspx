<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_down" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>下载管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server" Visible="false">
<div id="ae">
<h3><asp:Label ID="actionbt" runat="server" /></h3>
<asp:Literal ID="sortts" runat="server" />
<table>
<tr><td>所属分类：</td><td><asp:DropDownList ID="sort" runat="server" /></td></tr>
<tr><td>文件名称：</td><td><asp:TextBox ID="name" runat="server" /></td></tr>
<tr><td>英文名称：</td><td><asp:TextBox ID="enname" runat="server" /></td></tr>
<tr><td>关键字：</td><td><asp:TextBox ID="keywords" runat="server" /></td></tr>
<tr><td>英文关键字：</td><td><asp:TextBox ID="enkeywords" runat="server" /></td></tr>
<tr><td>描述：</td><td><asp:TextBox ID="description" runat="server" /></td></tr>
<tr><td>英文描述：</td><td><asp:TextBox ID="endescription" runat="server" /></td></tr>
<tr><td>版本：</td><td><asp:TextBox ID="banben" runat="server" /> <asp:TextBox ID="enbanben" runat="server" /></td></tr>
<tr><td>大小：</td><td><asp:TextBox ID="daxiao" runat="server" /> <asp:TextBox ID="endaxiao" runat="server" /></td></tr>
<tr><td>平台：</td><td><asp:TextBox ID="pingtai" runat="server" /> <asp:TextBox ID="enpingtai" runat="server" /></td></tr>
<tr><td>语言：</td><td><asp:TextBox ID="language" runat="server" /> <asp:TextBox ID="enlanguage" runat="server" /></td></tr>
<tr><td>下载文件：</td><td><asp:FileUpload ID="file" runat="server" /> (rar,zip,exe,rmvb,rm,text)</td></tr>
<tr><td>内容：</td><td><FCKeditorV2:FCKeditor ID="content" runat="server" /></td></tr>
<tr><td>英文内容：</td><td><FCKeditorV2:FCKeditor ID="encontent" runat="server" /></td></tr>
<tr><td>缩略图：</td><td><asp:FileUpload ID="filepic" runat="server" /></td></tr>
<tr><td>属性：</td><td><asp:CheckBox ID="hot" runat="server" Text="热门" /> <asp:CheckBox ID="commend" runat="server" Text="推荐" /> <asp:CheckBox ID="html" runat="server" Text="生成静态" /></td></tr>
<tr><td>排序：</td><td><asp:TextBox ID="yxpx" runat="server" /></td></tr>
<tr><td>内容模板：</td><td><asp:DropDownList ID="kzmb" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="adddown" runat="server" Text="添加" OnClick="adddown_Click" /> <asp:Button ID="editdown" runat="server" Text="修改" OnClick="editdown_Click" /></td></tr>
</table>
</div>
</asp:Panel>
<asp:Panel ID="down" runat="server" Visible="false">
<table><tr>
<td valign="top"><asp:Button ID="zk" runat="server" Text="展开" OnClick="zk_Click" /> <asp:Button ID="ss" runat="server" Text="收缩" OnClick="ss_Click" /><asp:TreeView ID="sorttree" runat="server" /></td>
<td valign="top"><asp:Literal ID="downtable" runat="server" /></td>
</tr></table>
</asp:Panel>
</form>
</body>
</html>
