<%@ Page Language="C#" AutoEventWireup="true" Inherits="system_stylel" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>模板管理</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="add" runat="server" Visible="false">
<h3><asp:Label ID="actionbt" runat="server" />模板</h3>
<table>
<tr><td>名称：</td><td><asp:TextBox ID="name" runat="server" /></td></tr>
<tr><td>预览图：</td><td><asp:TextBox ID="mbyl" runat="server" /> <asp:Image ID="Image1" runat="server" /></td></tr>
<tr><td>index：</td><td><asp:TextBox ID="index" runat="server" /> <asp:Button ID="editindex" runat="server" Text="编辑" OnClick="editindex_Click" /></td></tr>
<tr><td>enindex：</td><td><asp:TextBox ID="enindex" runat="server" /> <asp:Button ID="editenindex" runat="server" Text="编辑" OnClick="editenindex_Click" /></td></tr>
<tr><td>news：</td><td><asp:TextBox ID="news" runat="server" /> <asp:Button ID="editnews" runat="server" Text="编辑" OnClick="editnews_Click" /></td></tr>
<tr><td>ennews：</td><td><asp:TextBox ID="ennews" runat="server" /> <asp:Button ID="editennews" runat="server" Text="编辑" OnClick="editennews_Click" /></td></tr>
<tr><td>ncontent：</td><td><asp:TextBox ID="ncontent" runat="server" /> <asp:Button ID="editncontent" runat="server" Text="编辑" OnClick="editncontent_Click" /></td></tr>
<tr><td>enncontent：</td><td><asp:TextBox ID="enncontent" runat="server" /> <asp:Button ID="editenncontent" runat="server" Text="编辑" OnClick="editenncontent_Click" /></td></tr>
<tr><td>product：</td><td><asp:TextBox ID="product" runat="server" /> <asp:Button ID="editproduct" runat="server" Text="编辑" OnClick="editproduct_Click" /></td></tr>
<tr><td>enproduct：</td><td><asp:TextBox ID="enproduct" runat="server" /> <asp:Button ID="editenproduct" runat="server" Text="编辑" OnClick="editenproduct_Click" /></td></tr>
<tr><td>pcontent：</td><td><asp:TextBox ID="pcontent" runat="server" /> <asp:Button ID="editpcontent" runat="server" Text="编辑" OnClick="editpcontent_Click" /></td></tr>
<tr><td>enpcontent：</td><td><asp:TextBox ID="enpcontent" runat="server" /> <asp:Button ID="editenpcontent" runat="server" Text="编辑" OnClick="editenpcontent_Click" /></td></tr>
<tr><td>down：</td><td><asp:TextBox ID="down" runat="server" /> <asp:Button ID="editdown" runat="server" Text="编辑" OnClick="editdown_Click" /></td></tr>
<tr><td>endown：</td><td><asp:TextBox ID="endown" runat="server" /> <asp:Button ID="editendown" runat="server" Text="编辑" OnClick="editendown_Click1" /></td></tr>
<tr><td>dcontent：</td><td><asp:TextBox ID="dcontent" runat="server" /> <asp:Button ID="editdcontent" runat="server" Text="编辑" OnClick="editdcontent_Click" /></td></tr>
<tr><td>endcontent：</td><td><asp:TextBox ID="endcontent" runat="server" /> <asp:Button ID="editendcontent" runat="server" Text="编辑" OnClick="editendcontent_Click" /></td></tr>
<tr><td>job：</td><td><asp:TextBox ID="job" runat="server" /> <asp:Button ID="editjob" runat="server" Text="编辑" OnClick="editjob_Click" /></td></tr>
<tr><td>enjob：</td><td><asp:TextBox ID="enjob" runat="server" /> <asp:Button ID="editenjob" runat="server" Text="编辑" OnClick="editenjob_Click" /></td></tr>
<tr><td>jcontent：</td><td><asp:TextBox ID="jcontent" runat="server" /> <asp:Button ID="editjcontent" runat="server" Text="编辑" OnClick="editjcontent_Click" /></td></tr>
<tr><td>enjcontent：</td><td><asp:TextBox ID="enjcontent" runat="server" /> <asp:Button ID="editenjcontent" runat="server" Text="编辑" OnClick="editenjcontent_Click" /></td></tr>
<tr><td>lylist：</td><td><asp:TextBox ID="lylist" runat="server" /> <asp:Button ID="editlylist" runat="server" Text="编辑" OnClick="editlylist_Click" /></td></tr>
<tr><td>enlylist：</td><td><asp:TextBox ID="enlylist" runat="server" /> <asp:Button ID="editenlylist" runat="server" Text="编辑" OnClick="editenlylist_Click" /></td></tr>
<tr><td>share：</td><td><asp:TextBox ID="share" runat="server" /> <asp:Button ID="editshare" runat="server" Text="编辑" OnClick="editshare_Click" /></td></tr>
<tr><td>enshare：</td><td><asp:TextBox ID="enshare" runat="server" /> <asp:Button ID="editenshare" runat="server" Text="编辑" OnClick="editenshare_Click" /></td></tr>
<tr><td>css：</td><td><asp:TextBox ID="css" runat="server" /> <asp:Button ID="editcss" runat="server" Text="编辑" OnClick="editcss_Click" /></td></tr>
<tr><td>encss：</td><td><asp:TextBox ID="encss" runat="server" /> <asp:Button ID="editencss" runat="server" Text="编辑" OnClick="editencss_Click" /></td></tr>
<tr><td colspan="2"><asp:Button ID="addtemplet" runat="server" Text="添加" OnClick="addtemplet_Click" /> <asp:Button ID="edittemplet" runat="server" Text="修改" OnClick="edittemplet_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="master" runat="server">
<asp:GridView ID="GridView1" runat="server" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging" />
<asp:Literal ID="tj" runat="server" />
</asp:Panel>
<asp:Panel ID="onlinetemplet" runat="server" Visible="false">
<h3><asp:Literal ID="templetbt" runat="server" /></h3>
<FCKeditorV2:FCKeditor ID="content" runat="server" />
<asp:TextBox ID="textcss" runat="server" TextMode="MultiLine" Visible="false" />
<asp:Button ID="save" runat="server" Text="保存" OnClick="save_Click" /> <asp:Button ID="black" runat="server" Text="返回" OnClick="black_Click" />
</asp:Panel>
</form>
</body>
</html>
