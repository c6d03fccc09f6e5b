<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_stylel" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>模板管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="add" runat="server" Visible="false">
<div id="ae">
<h3><asp:Label ID="actionbt" runat="server" /></h3>
<table>
<tr><td>模板名称：</td><td><asp:TextBox ID="name" runat="server" /></td></tr>
<tr><td>预览图片：</td><td><asp:TextBox ID="mbyl" runat="server" Columns="50" /></td></tr>
<tr><td>首页：</td><td><asp:TextBox ID="index" runat="server" Columns="50" /> <asp:Button ID="editindex" runat="server" Text="在线编辑" OnClick="editindex_Click" /></td></tr>
<tr><td>英文首页：</td><td><asp:TextBox ID="enindex" runat="server" Columns="50" /> <asp:Button ID="editenindex" runat="server" Text="在线编辑" OnClick="editenindex_Click" /></td></tr>
<tr><td>新闻列表：</td><td><asp:TextBox ID="news" runat="server" Columns="50" /> <asp:Button ID="editnews" runat="server" Text="在线编辑" OnClick="editnews_Click" /></td></tr>
<tr><td>英文新闻列表：</td><td><asp:TextBox ID="ennews" runat="server" Columns="50" /> <asp:Button ID="editennews" runat="server" Text="在线编辑" OnClick="editennews_Click" /></td></tr>
<tr><td>新闻内容：</td><td><asp:TextBox ID="ncontent" runat="server" Columns="50" /> <asp:Button ID="editncontent" runat="server" Text="在线编辑" OnClick="editncontent_Click" /></td></tr>
<tr><td>英文新闻内容：</td><td><asp:TextBox ID="enncontent" runat="server" Columns="50" /> <asp:Button ID="editenncontent" runat="server" Text="在线编辑" OnClick="editenncontent_Click" /></td></tr>
<tr><td>产品列表：</td><td><asp:TextBox ID="product" runat="server" Columns="50" /> <asp:Button ID="editproduct" runat="server" Text="在线编辑" OnClick="editproduct_Click" /></td></tr>
<tr><td>英文产品列表：</td><td><asp:TextBox ID="enproduct" runat="server" Columns="50" /> <asp:Button ID="editenproduct" runat="server" Text="在线编辑" OnClick="editenproduct_Click" /></td></tr>
<tr><td>产品内容：</td><td><asp:TextBox ID="pcontent" runat="server" Columns="50" /> <asp:Button ID="editpcontent" runat="server" Text="在线编辑" OnClick="editpcontent_Click" /></td></tr>
<tr><td>英文产品内容：</td><td><asp:TextBox ID="enpcontent" runat="server" Columns="50" /> <asp:Button ID="editenpcontent" runat="server" Text="在线编辑" OnClick="editenpcontent_Click" /></td></tr>
<tr><td>下载列表：</td><td><asp:TextBox ID="down" runat="server" Columns="50" /> <asp:Button ID="editdown" runat="server" Text="在线编辑" OnClick="editdown_Click" /></td></tr>
<tr><td>英文下载列表：</td><td><asp:TextBox ID="endown" runat="server" Columns="50" /> <asp:Button ID="editendown" runat="server" Text="在线编辑" OnClick="editendown_Click1" /></td></tr>
<tr><td>下载内容：</td><td><asp:TextBox ID="dcontent" runat="server" Columns="50" /> <asp:Button ID="editdcontent" runat="server" Text="在线编辑" OnClick="editdcontent_Click" /></td></tr>
<tr><td>英文下载内容：</td><td><asp:TextBox ID="endcontent" runat="server" Columns="50" /> <asp:Button ID="editendcontent" runat="server" Text="在线编辑" OnClick="editendcontent_Click" /></td></tr>
<tr><td>招聘列表：</td><td><asp:TextBox ID="job" runat="server" Columns="50" /> <asp:Button ID="editjob" runat="server" Text="在线编辑" OnClick="editjob_Click" /></td></tr>
<tr><td>英文招聘列表：</td><td><asp:TextBox ID="enjob" runat="server" Columns="50" /> <asp:Button ID="editenjob" runat="server" Text="在线编辑" OnClick="editenjob_Click" /></td></tr>
<tr><td>招聘内容：</td><td><asp:TextBox ID="jcontent" runat="server" Columns="50" /> <asp:Button ID="editjcontent" runat="server" Text="在线编辑" OnClick="editjcontent_Click" /></td></tr>
<tr><td>英文招聘内容：</td><td><asp:TextBox ID="enjcontent" runat="server" Columns="50" /> <asp:Button ID="editenjcontent" runat="server" Text="在线编辑" OnClick="editenjcontent_Click" /></td></tr>
<tr><td>留言列表：</td><td><asp:TextBox ID="lylist" runat="server" Columns="50" /> <asp:Button ID="editlylist" runat="server" Text="在线编辑" OnClick="editlylist_Click" /></td></tr>
<tr><td>英文留言列表：</td><td><asp:TextBox ID="enlylist" runat="server" Columns="50" /> <asp:Button ID="editenlylist" runat="server" Text="在线编辑" OnClick="editenlylist_Click" /></td></tr>
<tr><td>扩展页：</td><td><asp:TextBox ID="share" runat="server" Columns="50" /> <asp:Button ID="editshare" runat="server" Text="在线编辑" OnClick="editshare_Click" /></td></tr>
<tr><td>英文扩展页：</td><td><asp:TextBox ID="enshare" runat="server" Columns="50" /> <asp:Button ID="editenshare" runat="server" Text="在线编辑" OnClick="editenshare_Click" /></td></tr>
<tr><td>样式：</td><td><asp:TextBox ID="css" runat="server" Columns="50" /> <asp:Button ID="editcss" runat="server" Text="在线编辑" OnClick="editcss_Click" /></td></tr>
<tr><td>英文样式：</td><td><asp:TextBox ID="encss" runat="server" Columns="50" /> <asp:Button ID="editencss" runat="server" Text="在线编辑" OnClick="editencss_Click" /></td></tr>
<tr><td colspan="2"><asp:Button ID="addtemplet" runat="server" Text="添加" OnClick="addtemplet_Click" /> <asp:Button ID="edittemplet" runat="server" Text="修改" OnClick="edittemplet_Click" /></td></tr>
</table>
</div>
</asp:Panel>
<asp:Panel ID="master" runat="server">
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="name" HeaderText="模板名称" />
<asp:BoundField DataField="state" HeaderText="默认" />
<asp:HyperLinkField Text="修改" HeaderText="修改" DataNavigateUrlFields="id" DataNavigateUrlFormatString="templet.aspx?action=edit&id={0}" />
<asp:HyperLinkField Text="设为默认" HeaderText="设为默认" DataNavigateUrlFields="id" DataNavigateUrlFormatString="templet.aspx?action=default&id={0}" />
<asp:HyperLinkField Text="删除" HeaderText="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="templet.aspx?action=del&id={0}" />
</Columns>
</asp:GridView>
<asp:Literal ID="tj" runat="server" />
</asp:Panel>
<asp:Panel ID="onlinetemplet" runat="server" Visible="false">
<h3><asp:Literal ID="templetbt" runat="server" /></h3>
<FCKeditorV2:FCKeditor ID="content" runat="server" />
<asp:TextBox ID="textcss" runat="server" TextMode="MultiLine" Rows="20" Columns="80" Visible="false" />
<br /><asp:Button ID="save" runat="server" Text="保存" OnClick="save_Click" /> <asp:Button ID="black" runat="server" Text="返回" OnClick="black_Click" />
</asp:Panel>
</form>
</body>
</html>
