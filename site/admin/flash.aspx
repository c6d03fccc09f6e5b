<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_flash" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Flash幻灯片</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="addedit" runat="server" Visible="false">
<h3><asp:Literal ID="actionbt" runat="server" /></h3>
<table>
<tr><td>幻灯片名称：</td><td><asp:TextBox ID="flashname" runat="server" /></td></tr>
<tr><td>大小：</td><td>宽 <asp:TextBox ID="width" runat="server" Text="300" /> 高 <asp:TextBox ID="height" runat="server" Text="200" /></td></tr>
<tr><td>标题：</td><td><asp:CheckBox ID="Notitlel" runat="server" Text="不显示标题" /></td></tr>
<tr><td>图片一：</td><td>图片地址 <asp:TextBox ID="imgone" runat="server" /> 标题 <asp:TextBox ID="titlelone" runat="server" /> 连接 <asp:TextBox ID="linkone" runat="server" /></td></tr>
<tr><td>图片二：</td><td>图片地址 <asp:TextBox ID="imgtwo" runat="server" /> 标题 <asp:TextBox ID="titleltwo" runat="server" /> 连接 <asp:TextBox ID="linktwo" runat="server" /></td></tr>
<tr><td>图片三：</td><td>图片地址 <asp:TextBox ID="imgthree" runat="server" /> 标题 <asp:TextBox ID="titlelthree" runat="server" /> 连接 <asp:TextBox ID="linkthree" runat="server" /></td></tr>
<tr><td>图片四：</td><td>图片地址 <asp:TextBox ID="imgfour" runat="server" /> 标题 <asp:TextBox ID="titlelfour" runat="server" /> 连接 <asp:TextBox ID="linkfour" runat="server" /></td></tr>
<tr><td>图片五：</td><td>图片地址 <asp:TextBox ID="imgfive" runat="server" /> 标题 <asp:TextBox ID="titlelfive" runat="server" /> 连接 <asp:TextBox ID="linkfive" runat="server" /></td></tr>
<tr><td>图片六：</td><td>图片地址 <asp:TextBox ID="imgsix" runat="server" /> 标题 <asp:TextBox ID="titlelsix" runat="server" /> 连接 <asp:TextBox ID="linksix" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="add" runat="server" Text="添加" OnClick="add_Click" /> <asp:Button ID="edit" runat="server" Text="修改" OnClick="edit_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="flash" runat="server" Visible="false">
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:BoundField DataField="flashname" HeaderText="幻灯片名称" />
<asp:BoundField DataField="id" HeaderText="调用标签" DataFormatString="{{$sflash({0})}}" />
<asp:HyperLinkField Text="编辑" DataNavigateUrlFields="id" DataNavigateUrlFormatString="flash.aspx?action=edit&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="flash.aspx?action=del&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
</form>
</body>
</html>
