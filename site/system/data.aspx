<%@ Page Language="C#" AutoEventWireup="true" Inherits="system_data" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>信息审核</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="newspanel" runat="server" Visible="false">
<asp:GridView ID="GridView1" runat="server" AllowPaging="true" OnPageIndexChanging="GridView1_PageIndexChanging">
<Columns>
<asp:HyperLinkField Text="预览" DataNavigateUrlFields="id" DataNavigateUrlFormatString="data.aspx?action=yl&amp;type=new&amp;id={0}" />
<asp:HyperLinkField Text="通过" DataNavigateUrlFields="id" DataNavigateUrlFormatString="data.aspx?action=none&amp;type=new&amp;id={0}&amp;check=1" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="data.aspx?action=scwz&amp;type=new&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
<asp:Panel ID="productpanel" runat="server" Visible="false">
<asp:GridView ID="GridView2" runat="server" AllowPaging="true" OnPageIndexChanging="GridView2_PageIndexChanging">
<Columns>
<asp:HyperLinkField Text="预览" DataNavigateUrlFields="id" DataNavigateUrlFormatString="data.aspx?action=yl&amp;type=product&amp;id={0}" />
<asp:HyperLinkField Text="通过" DataNavigateUrlFields="id" DataNavigateUrlFormatString="data.aspx?action=none&amp;type=product&amp;id={0}&amp;check=1" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="data.aspx?action=scwz&amp;type=product&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
<asp:Panel ID="downpanel" runat="server" Visible="false">
<asp:GridView ID="GridView3" runat="server" AllowPaging="true" OnPageIndexChanging="GridView3_PageIndexChanging">
<Columns>
<asp:HyperLinkField Text="预览" DataNavigateUrlFields="id" DataNavigateUrlFormatString="data.aspx?action=yl&amp;type=down&amp;id={0}" />
<asp:HyperLinkField Text="通过" DataNavigateUrlFields="id" DataNavigateUrlFormatString="data.aspx?action=none&amp;type=down&amp;id={0}&amp;check=1" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="data.aspx?action=scwz&amp;type=down&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
<asp:Panel ID="jobpanel" runat="server" Visible="false">
<asp:GridView ID="GridView4" runat="server" AllowPaging="true" OnPageIndexChanging="GridView4_PageIndexChanging">
<Columns>
<asp:HyperLinkField Text="预览" DataNavigateUrlFields="id" DataNavigateUrlFormatString="data.aspx?action=yl&amp;type=job&amp;id={0}" />
<asp:HyperLinkField Text="通过" DataNavigateUrlFields="id" DataNavigateUrlFormatString="data.aspx?action=none&amp;type=job&amp;id={0}&amp;check=1" />
<asp:HyperLinkField Text="删除" DataNavigateUrlFields="id" DataNavigateUrlFormatString="data.aspx?action=scwz&amp;type=job&amp;id={0}" />
</Columns>
</asp:GridView>
</asp:Panel>
<asp:Literal ID="tj" runat="server" />
<asp:Panel ID="yl" runat="server" Visible="false">
<h3><asp:Literal ID="bt" runat="server" /></h3>
<div><asp:Literal ID="nr" runat="server" /></div>
</asp:Panel>
</form>
</body>
</html>
