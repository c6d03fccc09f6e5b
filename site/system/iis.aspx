<%@ Page Language="C#" AutoEventWireup="true" Inherits="system_iis" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>IIS</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="iis" runat="server" Visible="false">
<asp:GridView ID="GridView1" runat="server" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging" />
<asp:Literal ID="tj" runat="server" />
</asp:Panel>
<asp:Panel ID="cxiis" runat="server" Visible="false">
域名：<asp:TextBox ID="cxym" runat="server" /> <asp:Button ID="ymcx" runat="server" Text="查询" OnClick="ymcx_Click" />
</asp:Panel>
<asp:Panel ID="cjym" runat="server" Visible="false">
<asp:Panel ID="adddomain" runat="server">
域名：<asp:TextBox ID="bddomain" runat="server" /> 用户：<asp:TextBox ID="bduser" runat="server" /> <asp:Button ID="bd" runat="server" Text="绑定" OnClick="bd_Click" />
</asp:Panel>
<asp:Button ID="cjiisym" runat="server" Text="创建IIS域名" OnClick="cjiisym_Click" /> <asp:Button ID="sciisym" runat="server" Text="清除IIS域名" OnClick="sciisym_Click" />
原域名：<asp:TextBox ID="yym" runat="server" /> 新域名：<asp:TextBox ID="xym" runat="server" /> <asp:Button ID="gxejym" runat="server" Text="更新" OnClick="gxejym_Click" />
</asp:Panel>
</form>
</body>
</html>
