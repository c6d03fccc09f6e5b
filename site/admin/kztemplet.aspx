<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_kztemplet" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>扩展模板</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="ac" runat="server" Visible="false">
<h3><asp:Literal ID="acbt" runat="server" /></h3>
<table>
<tr><td>名称：</td><td><asp:TextBox ID="name" runat="server" /></td></tr>
<tr><td>模板路径：</td><td><asp:TextBox ID="url" runat="server" Columns="50" /></td></tr>
<tr><td colspan="2"><asp:Button ID="add" runat="server" Text="添加" OnClick="add_Click" /> <asp:Button ID="edit" runat="server" Text="修改" OnClick="edit_Click" /> <asp:Button ID="onedit" runat="server" Text="在线编辑" OnClick="onedit_Click" Visible="false" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="all" runat="server" Visible="false">
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="name" HeaderText="名称" />
<asp:BoundField DataField="url" HeaderText="模板路径" />
<asp:HyperLinkField Text="修改" HeaderText="修改" DataNavigateUrlFields="id" DataNavigateUrlFormatString="kztemplet.aspx?bt=EditID&id={0}" />
<asp:HyperLinkField Text="删除" HeaderText="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="kztemplet.aspx?bt=Del&id={0}" />
</Columns>
</asp:GridView>
<asp:Literal ID="tj" runat="server" />
</asp:Panel>
<asp:Panel ID="onlinetemplet" runat="server" Visible="false">
<FCKeditorV2:FCKeditor ID="content" runat="server" />
<br /><asp:Button ID="save" runat="server" Text="保存" OnClick="save_Click" /> <asp:Button ID="black" runat="server" Text="返回" OnClick="black_Click" />
</asp:Panel>
</form>
</body>
</html>
