<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_leaveword" %>
<%@ Register Assembly="Site" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>留言管理</title>
<script type="text/javascript">
function javehf() { document.getElementById("hfxx").style.display = ""; }
</script>
</head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="all" runat="server" Visible="false">
<div><asp:Literal ID="tj" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:BoundField DataField="titlel" HeaderText="标题" />
<asp:BoundField DataField="user" HeaderText="留言人" />
<asp:BoundField DataField="sj" HeaderText="时间" />
<asp:HyperLinkField Text="回复" DataNavigateUrlFields="id" DataNavigateUrlFormatString="leaveword.aspx?action=edit&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="leaveword.aspx?action=del&amp;id={0}" />
</Columns>
</asp:GridView>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView2_PageIndexChanging">
<Columns>
<asp:BoundField DataField="titlel" HeaderText="标题" />
<asp:BoundField DataField="user" HeaderText="留言人" />
<asp:BoundField DataField="sj" HeaderText="时间" />
<asp:HyperLinkField Text="审核" DataNavigateUrlFields="id" DataNavigateUrlFormatString="leaveword.aspx?action=sh&amp;id={0}" />
<asp:HyperLinkField Text="回复" DataNavigateUrlFields="id" DataNavigateUrlFormatString="leaveword.aspx?action=edit&amp;id={0}" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="leaveword.aspx?action=del&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
<asp:Panel ID="hf" runat="server" Visible="false">
<table>
<tr><td>标题：</td><td><asp:Literal ID="titlel" runat="server" /></td></tr>
<tr><td>内容：</td><td><asp:Literal ID="lycontent" runat="server" /></td></tr>
<tr><td>留言时间：</td><td><asp:Literal ID="sj" runat="server" /></td></tr>
<tr><td>留言人：</td><td><asp:Literal ID="user" runat="server" /></td></tr>
<tbody id="hfxx" style="display:none">
<tr><td>回复时间：</td><td><asp:Literal ID="hfsj" runat="server" /></td></tr>
<tr><td>回复人：</td><td><asp:Literal ID="hfr" runat="server" /></td></tr>
</tbody>
<tr><td>回复内容：</td><td><FCKeditorV2:FCKeditor ID="content" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="addhf" runat="server" Text="回复" OnClick="addhf_Click" /></td></tr>
</table>
<asp:Literal ID="java" runat="server" />
</asp:Panel>
<asp:Panel ID="pz" runat="server" Visible="false">
<table>
<tr><td>显示留言表单：</td><td><asp:DropDownList ID="niming" runat="server"><asp:ListItem Value="yes">是</asp:ListItem><asp:ListItem Value="no">否</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>每页条数：</td><td><asp:TextBox ID="pagesize" runat="server" /></td></tr>
<tr><td>列表表格属性：</td><td><asp:TextBox ID="lytablestyle" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button ID="save" runat="server" Text="保存设置" OnClick="save_Click" /></td></tr>
</table>
</asp:Panel>
</form>
</body>
</html>
