<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_list" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>列表参数设置</title>
<script type="text/javascript">
function showpic(on) { document.getElementById("picset").style.display = on ? "" : "none"; }
function wz() { showpic(false); }
function wztp() { showpic(true); }
function tp() { showpic(true); }
</script>
</head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="newsproduct" runat="server" Visible="false">
<h3><asp:Literal ID="actionbt" runat="server" /></h3>
<table>
<tr><td>排序方式：</td><td><asp:DropDownList ID="list" runat="server">
<asp:ListItem Value="0">编号降序</asp:ListItem><asp:ListItem Value="1">编号升序</asp:ListItem><asp:ListItem Value="2">时间降序</asp:ListItem><asp:ListItem Value="3">时间升序</asp:ListItem><asp:ListItem Value="4">阅读次数降序</asp:ListItem><asp:ListItem Value="5">阅读次数升序</asp:ListItem>
<asp:ListItem Value="6">优先级+编号降序</asp:ListItem><asp:ListItem Value="7">优先级+编号升序</asp:ListItem><asp:ListItem Value="8">优先级+时间降序</asp:ListItem><asp:ListItem Value="9">优先级+时间升序</asp:ListItem><asp:ListItem Value="10">优先级+阅读次数降序</asp:ListItem><asp:ListItem Value="11">优先级+阅读次数升序</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td>显示方式：</td><td><asp:RadioButton ID="one" runat="server" GroupName="mode" Text="标题列表" onclick="wz()" /> <asp:RadioButton ID="two" runat="server" GroupName="mode" Text="首条图片+标题" onclick="wztp()" /> <asp:RadioButton ID="three" runat="server" GroupName="mode" Text="图片列表" onclick="tp()" /></td></tr>
<tbody id="picset">
<tr><td>图片大小：</td><td>宽 <asp:TextBox ID="width" runat="server" /> 高 <asp:TextBox ID="height" runat="server" /></td></tr>
<tr><td>每行图片数：</td><td><asp:TextBox ID="col" runat="server" /></td></tr>
<tr><td>图片属性：</td><td><asp:TextBox ID="imgstyle" runat="server" /></td></tr>
</tbody>
<tr><td>每页条数：</td><td><asp:TextBox ID="pagesize" runat="server" /></td></tr>
<tr><td>标题长度：</td><td><asp:TextBox ID="titlel" runat="server" /></td></tr>
<tr><td>标题图标：</td><td><asp:DropDownList ID="pic" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>显示：</td><td><asp:CheckBox ID="sortname" runat="server" Text="分类" /> <asp:CheckBox ID="admin" runat="server" Text="发布人" /> <asp:CheckBox ID="number" runat="server" Text="阅读次数" /></td></tr>
<tr><td>时间：</td><td><asp:DropDownList ID="sj" runat="server"><asp:ListItem Value="0">不显示</asp:ListItem><asp:ListItem Value="1">年-月-日</asp:ListItem><asp:ListItem Value="2">月-日</asp:ListItem><asp:ListItem Value="3">完整时间</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>打开方式：</td><td><asp:DropDownList ID="open" runat="server"><asp:ListItem Value="0">本窗口</asp:ListItem><asp:ListItem Value="1">新窗口</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>列表表格属性：</td><td><asp:TextBox ID="style" runat="server" /></td></tr>
<tr><td>评论：</td><td><asp:DropDownList ID="plzt" runat="server"><asp:ListItem Value="yes">开启</asp:ListItem><asp:ListItem Value="no">关闭</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>匿名评论：</td><td><asp:DropDownList ID="plsz" runat="server"><asp:ListItem Value="yes">允许</asp:ListItem><asp:ListItem Value="no">不允许</asp:ListItem></asp:DropDownList></td></tr>
<tr><td colspan="2"><asp:Button ID="savenews" runat="server" Text="保存设置" OnClick="savenews_Click" /></td></tr>
</table>
<asp:Literal ID="js" runat="server" />
</asp:Panel>
</form>
</body>
</html>
