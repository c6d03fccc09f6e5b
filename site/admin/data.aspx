<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_data" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>标签调用</title>
<script type="text/javascript">
function show(id, on) { var e = document.getElementById(id); if (e) e.style.display = on ? "" : "none"; }
function picopen() { show("picsize", true); }
function picclose() { show("picsize", false); }
function wateropen() { show("water", true); }
function waterclose() { show("water", false); }
function waterfont() { show("waterfontset", true); show("waterpicset", false); }
function waterpic() { show("waterfontset", false); show("waterpicset", true); }
function copytext(id) { var e = document.getElementById(id); e.select(); document.execCommand("copy"); return false; }
</script>
</head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="news" runat="server" Visible="false">
<h3><asp:Literal ID="articlebt" runat="server" /></h3>
<table>
<tr><td>分类：</td><td><asp:DropDownList ID="articlesort" runat="server" /></td></tr>
<tr><td>排序：</td><td><asp:DropDownList ID="articlelist" runat="server"><asp:ListItem Value="0">编号降序</asp:ListItem><asp:ListItem Value="1">编号升序</asp:ListItem><asp:ListItem Value="2">时间降序</asp:ListItem><asp:ListItem Value="3">时间升序</asp:ListItem><asp:ListItem Value="4">阅读次数降序</asp:ListItem><asp:ListItem Value="5">阅读次数升序</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>条件：</td><td><asp:CheckBox ID="articlehot" runat="server" Text="热门" /> <asp:CheckBox ID="articlecommend" runat="server" Text="推荐" /></td></tr>
<tr><td>条数：</td><td><asp:TextBox ID="articlerow" runat="server" Text="10" /></td></tr>
<tr><td>列数：</td><td><asp:TextBox ID="articlecol" runat="server" Text="1" /></td></tr>
<tr><td>标题长度：</td><td><asp:TextBox ID="articletitle" runat="server" Text="30" /></td></tr>
<tr><td>标题图标：</td><td><asp:DropDownList ID="articlepic" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>显示：</td><td><asp:CheckBox ID="articlesortname" runat="server" Text="分类" /> <asp:CheckBox ID="articleadmin" runat="server" Text="发布人" /> <asp:CheckBox ID="articlenumber" runat="server" Text="阅读次数" /></td></tr>
<tr><td>时间：</td><td><asp:DropDownList ID="articlesj" runat="server"><asp:ListItem Value="0">不显示</asp:ListItem><asp:ListItem Value="1">年-月-日</asp:ListItem><asp:ListItem Value="2">月-日</asp:ListItem><asp:ListItem Value="3">完整时间</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>打开方式：</td><td><asp:DropDownList ID="articleopen" runat="server"><asp:ListItem Value="0">本窗口</asp:ListItem><asp:ListItem Value="1">新窗口</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>表格属性：</td><td><asp:TextBox ID="articlestyle" runat="server" Text="class='list'" /></td></tr>
<tr><td>调用标签：</td><td><asp:TextBox ID="articleparameter" runat="server" TextMode="MultiLine" Columns="80" /></td></tr>
<tr><td colspan="2"><asp:Button ID="makearticle" runat="server" OnClick="makearticle_Click" /> <asp:Button ID="copyarticle" runat="server" OnClientClick="return copytext('articleparameter');" /> <asp:Button ID="cleararticle" runat="server" OnClick="cleararticle_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="placard" runat="server" Visible="false">
<h3>公告调用</h3>
<table>
<tr><td>滚动：</td><td><asp:CheckBox ID="scrollyes" runat="server" Text="滚动显示" /> 方向 <asp:DropDownList ID="placardscrollfs" runat="server"><asp:ListItem Value="up">向上</asp:ListItem><asp:ListItem Value="down">向下</asp:ListItem><asp:ListItem Value="left">向左</asp:ListItem><asp:ListItem Value="right">向右</asp:ListItem></asp:DropDownList> 速度 <asp:TextBox ID="placardscrollfast" runat="server" Text="2" /></td></tr>
<tr><td>排序：</td><td><asp:DropDownList ID="placardlist" runat="server"><asp:ListItem Value="0">编号降序</asp:ListItem><asp:ListItem Value="1">编号升序</asp:ListItem><asp:ListItem Value="2">时间降序</asp:ListItem><asp:ListItem Value="3">时间升序</asp:ListItem><asp:ListItem Value="4">阅读次数降序</asp:ListItem><asp:ListItem Value="5">阅读次数升序</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>条数：</td><td><asp:TextBox ID="placardrow" runat="server" Text="5" /></td></tr>
<tr><td>标题长度：</td><td><asp:TextBox ID="placardtitle" runat="server" Text="30" /></td></tr>
<tr><td>标题图标：</td><td><asp:DropDownList ID="placardpic" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>显示：</td><td><asp:CheckBox ID="placardadmin" runat="server" Text="发布人" /> <asp:CheckBox ID="placardlooknumber" runat="server" Text="阅读次数" /></td></tr>
<tr><td>时间：</td><td><asp:DropDownList ID="placardsj" runat="server"><asp:ListItem Value="0">不显示</asp:ListItem><asp:ListItem Value="1">年-月-日</asp:ListItem><asp:ListItem Value="2">月-日</asp:ListItem><asp:ListItem Value="3">完整时间</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>打开方式：</td><td><asp:DropDownList ID="placardopen" runat="server"><asp:ListItem Value="0">本窗口</asp:ListItem><asp:ListItem Value="1">新窗口</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>表格属性：</td><td><asp:TextBox ID="placardstyle" runat="server" Text="class='list'" /></td></tr>
<tr><td>调用标签：</td><td><asp:TextBox ID="placardparameter" runat="server" TextMode="MultiLine" Columns="80" /></td></tr>
<tr><td colspan="2"><asp:Button ID="makeplacard" runat="server" Text="生成公告标签调用参数" OnClick="makeplacard_Click" /> <asp:Button ID="copyplacard" runat="server" Text="复制公告标签调用参数" OnClientClick="return copytext('placardparameter');" /> <asp:Button ID="Button3" runat="server" Text="清空公告标签调用参数" OnClick="Button3_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="pic" runat="server" Visible="false">
<h3>缩略图与水印设置</h3>
<table>
<tr><td>缩略图：</td><td><asp:RadioButton ID="openpic" runat="server" GroupName="thumb" Text="生成" onclick="picopen()" /> <asp:RadioButton ID="closepic" runat="server" GroupName="thumb" Text="不生成" AutoPostBack="true" OnCheckedChanged="picno_CheckedChanged" /></td></tr>
<tr id="picsize"><td>缩略图大小：</td><td>宽 <asp:TextBox ID="picwidth" runat="server" /> 高 <asp:TextBox ID="picheight" runat="server" /></td></tr>
<tr><td>水印：</td><td><asp:RadioButton ID="addpicopen" runat="server" GroupName="water" Text="添加" onclick="wateropen()" /> <asp:RadioButton ID="addpicclose" runat="server" GroupName="water" Text="不添加" onclick="waterclose()" /></td></tr>
<tbody id="water">
<tr><td>水印类型：</td><td><asp:RadioButton ID="addwaterfont" runat="server" GroupName="watertype" Text="文字" onclick="waterfont()" /> <asp:RadioButton ID="addwaterpic" runat="server" GroupName="watertype" Text="图片" onclick="waterpic()" /></td></tr>
<tr id="waterfontset"><td>文字水印：</td><td>文字 <asp:TextBox ID="picfont" runat="server" />
字体 <asp:DropDownList ID="picfontstyle" runat="server"><asp:ListItem>宋体</asp:ListItem><asp:ListItem>黑体</asp:ListItem><asp:ListItem>楷体_GB2312</asp:ListItem><asp:ListItem>Arial</asp:ListItem><asp:ListItem>Verdana</asp:ListItem></asp:DropDownList>
大小 <asp:TextBox ID="picfontsize" runat="server" />
颜色 <asp:DropDownList ID="picfontcolor" runat="server"><asp:ListItem Value="#000000">黑色</asp:ListItem><asp:ListItem Value="#FFFFFF">白色</asp:ListItem><asp:ListItem Value="#FF0000">红色</asp:ListItem><asp:ListItem Value="#00FF00">绿色</asp:ListItem><asp:ListItem Value="#0000FF">蓝色</asp:ListItem><asp:ListItem Value="#FFFF00">黄色</asp:ListItem></asp:DropDownList>
粗体 <asp:DropDownList ID="picfontbold" runat="server"><asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:DropDownList>
位置 <asp:DropDownList ID="picfontposition" runat="server"><asp:ListItem Value="topleft">左上</asp:ListItem><asp:ListItem Value="topright">右上</asp:ListItem><asp:ListItem Value="bottomright">右下</asp:ListItem><asp:ListItem Value="bottomleft">左下</asp:ListItem><asp:ListItem Value="center">居中</asp:ListItem></asp:DropDownList>
X <asp:TextBox ID="picfontpositionx" runat="server" /> Y <asp:TextBox ID="picfontpostiony" runat="server" /></td></tr>
<tr id="waterpicset"><td>图片水印：</td><td>图片 <asp:TextBox ID="picpicfile" runat="server" />
位置 <asp:DropDownList ID="picpicposition" runat="server"><asp:ListItem Value="topleft">左上</asp:ListItem><asp:ListItem Value="topright">右上</asp:ListItem><asp:ListItem Value="bottomright">右下</asp:ListItem><asp:ListItem Value="bottomleft">左下</asp:ListItem><asp:ListItem Value="center">居中</asp:ListItem></asp:DropDownList>
X <asp:TextBox ID="picpicpositionx" runat="server" /> Y <asp:TextBox ID="picpicpositiony" runat="server" /></td></tr>
</tbody>
<tr><td colspan="2"><asp:Button ID="savepic" runat="server" Text="保存设置" OnClick="savepic_Click" /></td></tr>
</table>
<asp:Literal ID="jb" runat="server" />
</asp:Panel>
<asp:Panel ID="picarticle" runat="server" Visible="false">
<h3><asp:Literal ID="picbt" runat="server" /></h3>
<table>
<tr><td>分类：</td><td><asp:DropDownList ID="picsort" runat="server" /></td></tr>
<tr><td>排序：</td><td><asp:DropDownList ID="piclist" runat="server"><asp:ListItem Value="0">编号降序</asp:ListItem><asp:ListItem Value="1">编号升序</asp:ListItem><asp:ListItem Value="2">时间降序</asp:ListItem><asp:ListItem Value="3">时间升序</asp:ListItem><asp:ListItem Value="4">阅读次数降序</asp:ListItem><asp:ListItem Value="5">阅读次数升序</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>条件：</td><td><asp:CheckBox ID="pichot" runat="server" Text="热门" /> <asp:CheckBox ID="piccomend" runat="server" Text="推荐" /></td></tr>
<tr><td>条数：</td><td><asp:TextBox ID="picrow" runat="server" Text="8" /></td></tr>
<tr><td>列数：</td><td><asp:TextBox ID="piccol" runat="server" Text="4" /></td></tr>
<tr><td>标题长度：</td><td><asp:TextBox ID="pictitle" runat="server" Text="20" /></td></tr>
<tr><td>图片大小：</td><td>宽 <asp:TextBox ID="widthpic" runat="server" Text="120" /> 高 <asp:TextBox ID="heightpic" runat="server" Text="90" /></td></tr>
<tr><td>打开方式：</td><td><asp:DropDownList ID="picopen" runat="server"><asp:ListItem Value="0">本窗口</asp:ListItem><asp:ListItem Value="1">新窗口</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>表格属性：</td><td><asp:TextBox ID="picstyle" runat="server" Text="class='list'" /></td></tr>
<tr><td>图片属性：</td><td><asp:TextBox ID="imgstyle" runat="server" Text="border='0'" /></td></tr>
<tr><td>滚动：</td><td><asp:CheckBox ID="gd" runat="server" Text="滚动显示" /> 方向 <asp:DropDownList ID="gdfx" runat="server"><asp:ListItem Value="left">向左</asp:ListItem><asp:ListItem Value="right">向右</asp:ListItem><asp:ListItem Value="up">向上</asp:ListItem><asp:ListItem Value="down">向下</asp:ListItem></asp:DropDownList>
速度 <asp:TextBox ID="gdspeed" runat="server" Text="2" /> 高 <asp:TextBox ID="gdg" runat="server" Text="150" /> 宽 <asp:TextBox ID="gdk" runat="server" Text="600" /></td></tr>
<tr><td>调用标签：</td><td><asp:TextBox ID="picparament" runat="server" TextMode="MultiLine" Columns="80" /></td></tr>
<tr><td colspan="2"><asp:Button ID="makepic" runat="server" OnClick="makepic_Click" /> <asp:Button ID="copypic" runat="server" OnClientClick="return copytext('picparament');" /> <asp:Button ID="clearpic" runat="server" OnClick="clearpic_Click" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="flash" runat="server" Visible="false">
<h3><asp:Literal ID="flashbt" runat="server" /></h3>
<table>
<tr><td>分类：</td><td><asp:DropDownList ID="flashsort" runat="server" /></td></tr>
<tr><td>排序：</td><td><asp:DropDownList ID="flashlist" runat="server"><asp:ListItem Value="0">编号降序</asp:ListItem><asp:ListItem Value="1">编号升序</asp:ListItem><asp:ListItem Value="2">时间降序</asp:ListItem><asp:ListItem Value="3">时间升序</asp:ListItem><asp:ListItem Value="4">阅读次数降序</asp:ListItem><asp:ListItem Value="5">阅读次数升序</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>条件：</td><td><asp:CheckBox ID="flashhot" runat="server" Text="热门" /> <asp:CheckBox ID="flashcommend" runat="server" Text="推荐" /></td></tr>
<tr><td>条数：</td><td><asp:TextBox ID="flashrow" runat="server" Text="5" /></td></tr>
<tr><td>大小：</td><td>宽 <asp:TextBox ID="flashwidth" runat="server" Text="300" /> 高 <asp:TextBox ID="flashheight" runat="server" Text="200" /></td></tr>
<tr><td>标题长度：</td><td><asp:TextBox ID="titlelong" runat="server" Text="20" /></td></tr>
<tr><td>调用标签：</td><td><asp:TextBox ID="flashparament" runat="server" TextMode="MultiLine" Columns="80" /></td></tr>
<tr><td colspan="2"><asp:Button ID="makeflash" runat="server" OnClick="makeflash_Click" /> <asp:Button ID="copyflash" runat="server" OnClientClick="return copytext('flashparament');" /> <asp:Button ID="clearflash" runat="server" OnClick="clearflash_Click" /></td></tr>
</table>
</asp:Panel>
</form>
</body>
</html>
