<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_share" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>单页管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server" Visible="false">
<div id="ae">
<h3><asp:Label ID="actionbt" runat="server" /></h3>
<table>
<tr><td>连接名称：</td><td><asp:TextBox ID="url" runat="server" /> （访问地址 /share.aspx?page=连接名称）</td></tr>
<tr><td>中文标题：</td><td><asp:TextBox ID="name" runat="server" /></td></tr>
<tr><td>英文标题：</td><td><asp:TextBox ID="enname" runat="server" /></td></tr>
<tr><td>中文关键字：</td><td><asp:TextBox ID="keywords" runat="server" /></td></tr>
<tr><td>英文关键字：</td><td><asp:TextBox ID="enkeywords" runat="server" /></td></tr>
<tr><td>中文描述：</td><td><asp:TextBox ID="description" runat="server" /></td></tr>
<tr><td>英文描述：</td><td><asp:TextBox ID="endescription" runat="server" /></td></tr>
<tr><td>中文内容：</td><td><FCKeditorV2:FCKeditor ID="content" runat="server" /></td></tr>
<tr><td>英文内容：</td><td><FCKeditorV2:FCKeditor ID="encontent" runat="server" /></td></tr>
<tr><td>扩展模板：</td><td><asp:DropDownList ID="kzmb" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="add" runat="server" Text="添加" Visible="false" OnClick="add_Click" /> <asp:Button ID="edit" runat="server" Text="修改" Visible="false" OnClick="edit_Click" /></td></tr>
</table>
</div>
</asp:Panel>
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" Visible="false" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="name" HeaderText="标题" />
<asp:HyperLinkField DataTextField="url" HeaderText="连接名称" DataNavigateUrlFields="url" DataNavigateUrlFormatString="../share.aspx?page={0}" Target="_blank" />
<asp:BoundField DataField="sj" HeaderText="时间" />
<asp:HyperLinkField Text="编辑" DataNavigateUrlFields="id" DataNavigateUrlFormatString="share.aspx?action=edit&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="share.aspx?action=del&amp;id={0}" />
</Columns>
</asp:GridView>
</form>
</body>
</html>
