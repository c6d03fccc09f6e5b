/*
 * Code-behind for a page that shows the signed-in user's name and unit and builds an accordion
 * navigation menu as one HTML string. Page_Load handles a logout request first, then fills the two
 * labels from session values, and finally concatenates the menu markup into the menu control's
 * Text. The menu's last entry links back to this page with flg=LO, which sends the next request
 * through the session-clearing branch at the top of Page_Load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class user_indexleft : System.Web.UI.Page
{
    /// <summary>
    /// Runs on every request, postbacks included, and has no IsPostBack check, so the labels and
    /// the menu are rebuilt each time.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Request["flg"] looks the key up across query string, form, cookies and server variables.
        // The comparison is case-sensitive, so only the exact value "LO" triggers logout.
        if (Request["flg"] =="LO")
        {
            // Once the session is cleared, Session["username"] is null, so a logout request also
            // falls into the not-logged-in branch below and gets a second redirect script.
            Session.Clear();
            // The script targets window.top, so if this page is hosted in a frame the whole
            // browser window navigates. Response.Write emits it ahead of the rendered page markup.
            // The server does not stop processing here, and the rest of Page_Load still runs.
            Response.Write("<script>window.top.location.href='indexleft.aspx';</script>");
        }
        // Only username is tested, yet the branch reads fullnamecn and usersf. If either of those
        // is missing, ToString throws.
        if(Session["username"] !=null)
        {
            name.Text = Session["fullnamecn"].ToString();
            sf.Text = Session["usersf"].ToString();
            // The unit label ends up with this fixed text whatever usersf held, because this
            // assignment comes after the one above.
            sf.Text = "示例单位";
        }
        else
        {
            // The labels and the menu below are still filled for a visitor with no session. The
            // client-side script is the only redirect.
            name.Text = "请先登录";
            sf.Text = "示例单位";
            Response.Write("<script>window.top.location.href='indexleft.aspx';</script>");
        }
        // Set on every load, whether or not anyone is logged in and even right after a logout
        // clears the session.
        Session["fromfirst"] = "1";
        // Plain assignment rather than append, so each load starts the string afresh instead of
        // adding to menu markup left from an earlier request. This div opens the accordion
        // container, which is closed only by the final append at the end of the method.
        this.menu.Text = "<div id=\"accordion\" class=\"accordion style2\">";
        this.menu.Text = this.menu.Text + "<div class=\"group\">";
        this.menu.Text = this.menu.Text + "   <h3 class=\"header\">";
        this.menu.Text = this.menu.Text + "      <a style=\"color:#000;\" href=\"indexleft.aspx\" class=\"icon-document\">网站基本信息设置</a>";
        // The closing h3 and the group div share one string here, because this group has no link
        // list.
        this.menu.Text = this.menu.Text + "   </h3></div>";
        // The home-page content group. Its ul is opened at 41 and closed at 92, and the group div
        // closes at 93.
        this.menu.Text = this.menu.Text + " <div class=\"group\">";
        this.menu.Text = this.menu.Text + "       <h3 class=\"header\">";
        this.menu.Text = this.menu.Text + "          <a class=\"atitle actitle\" style=\"color:#fff;\"><span class=\"icon-feed\"></span>首页内容设置</a>";
        this.menu.Text = this.menu.Text + "       </h3>";
        this.menu.Text = this.menu.Text + "       <ul class=\"linklist\">";

// All hrefs are relative, so they resolve against the folder that holds this page. Entries use
// either the link-layout or the link-guide class for styling.
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/topimg.aspx\">首页顶部图片</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/logo.aspx\">logo图片</a></li>";

this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/top.aspx\">头部连接栏管理</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/menu1.aspx\">一级菜单管理</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-guide\"><a href=\"layout/menu2.aspx\">二级菜单管理</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-guide\"><a href=\"layout/menu3.aspx\">三级菜单管理</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/ysszt.aspx\">精准服务</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/hangye.aspx\">行业及二级菜单管理</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/zhuanti.aspx\">专题及二级菜单管理</a></li>";
// The two guide entries here use link-guide, like the second- and third-level menu entries above.
this.menu.Text = this.menu.Text + "         <li class=\"link-guide\"><a href=\"layout/guide1.aspx\">下层起始页的资讯及管理栏目</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-guide\"><a href=\"layout/guide2.aspx\">下层首页中部滚动的新闻</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/img.aspx\">首页幻灯片管理</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/news.aspx\">信用信息</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/mlsz.aspx\">部门联动信用</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/dtml.aspx\">地方联动信用</a></li>";



this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/xygffw.aspx\">信用联合惩戒</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/gfxfsx.aspx\">市县联动共反信</a></li>";



this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/blacklist.aspx\">失信被执行人名单</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/supdate.aspx\">首页滚动条管理</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/sj.aspx\">征信简报</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/sjxg.aspx\">社会征信</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/xxgk.aspx\">信息公开</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/demo0.aspx\">信用演示</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/demo.aspx\">部门负面信息发布演示</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/demo1.aspx\">地方负面信息发布演示</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/demo2.aspx\">本级负面信息发布演示</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/demo3.aspx\">查询失信被执行人名单演示</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/hdjl.aspx\">政务互动</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/hbczt.aspx\">河北省专题页内容</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/topzt.aspx\">专题页头部栏目管理</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/ztnr1.aspx\">专题页上方栏目管理</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/zt2ej.aspx\">专题页二级菜单管理</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/bottomtext.aspx\">专题页底部文本管理</a></li>";

this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/hbztxx.aspx\">专题页地方滚动栏管理</a></li>";

this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/dfjdsuprt.aspx\">专题页中央滚动栏管理</a></li>";



        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/link.aspx\">友好链接</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"layout/footer.aspx\">底部栏管理</a></li>";
        this.menu.Text = this.menu.Text + "       </ul>";
        this.menu.Text = this.menu.Text + "   </div>";

      // The start-page content group. Its links point into the qstlayout folder rather than
      // layout.
      this.menu.Text = this.menu.Text + " <div class=\"group\">";
        this.menu.Text = this.menu.Text + "       <h3 class=\"header\">";
this.menu.Text = this.menu.Text + "          <a class=\"atitle actitle\" style=\"color:#fff;\"><span class=\"icon-feed\"></span>起始页内容设置</a>";
        this.menu.Text = this.menu.Text + "       </h3>";
        this.menu.Text = this.menu.Text + "       <ul class=\"linklist\">";

// Start-page entries. The ul closes at 109 and the group at 110.
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"qstlayout/qshj.aspx\">起始页幻灯管理</a></li>";

this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"qstlayout/logo.aspx\">起始页Logo管理</a></li>";

this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"qstlayout/xcb.aspx\">起始页师板宽度管理</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"qstlayout/footertext.aspx\">起始页底部文本</a></li>";
        this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"qstlayout/nolyy.aspx\">管理员备案页面内容</a></li>";
   this.menu.Text = this.menu.Text + "         <li class=\"link-guide\"><a href=\"qstlayout/pppage.aspx\">大量加入黑名单PPT版</a></li>";
this.menu.Text = this.menu.Text + "       </ul>";
        this.menu.Text = this.menu.Text + "   </div>";

        // The user-management group. It mixes links into the user folder with two into qstlayout,
        // at 129 and 130.
        this.menu.Text = this.menu.Text + "   <div class=\"group\">";
        this.menu.Text = this.menu.Text + "       <h3 class=\"header\">";
        this.menu.Text = this.menu.Text + "           <a class=\"atitle actitle\" style=\"color:#fff;\"><span class=\"icon-wrench\"></span>使用者管理</a>";
        this.menu.Text = this.menu.Text + "       </h3>";
        this.menu.Text = this.menu.Text + "       <ul class=\"linklist\">";



// Each li carries its own icon class. The password entry uses link-document and the add-user entry
// uses link-acc.
this.menu.Text = this.menu.Text + "           <li class=\"link-document\"><a href=\"user/cuopassword.aspx\">修改密码</a></li>";
this.menu.Text = this.menu.Text + "           <li class=\"link-acc\"><a href=\"user/addusers.aspx\">增加单位用户</a></li>";
this.menu.Text = this.menu.Text + "           <li class=\"link-layout\"><a href=\"user/editusers.aspx\">用户管理</a></li>";
this.menu.Text = this.menu.Text + "           <li class=\"link-layout\"><a href=\"user/pass1.aspx\">批量合格</a></li>";
this.menu.Text = this.menu.Text + "           <li class=\"link-layout\"><a href=\"user/pass.aspx\">批量不合格</a></li>";
this.menu.Text = this.menu.Text + "           <li class=\"link-layout\"><a href=\"user/addproject.aspx\">增加职能</a></li>";
this.menu.Text = this.menu.Text + "           <li class=\"link-layout\"><a href=\"user/upsproject.aspx\">修改职能</a></li>";
this.menu.Text = this.menu.Text + "           <li class=\"link-layout\"><a href=\"user/editproject.aspx\">职能管理</a></li>";
this.menu.Text = this.menu.Text + "           <li class=\"link-layout\"><a href=\"user/srarch.aspx\">快速查询</a></li>";
// These two entries sit under user management but point into the qstlayout folder.
this.menu.Text = this.menu.Text + "           <li class=\"link-layout\"><a href=\"qstlayout/bostar1.aspx\">查看可疑备案</a></li>";
this.menu.Text = this.menu.Text + "           <li class=\"link-layout\"><a href=\"qstlayout/bostar.aspx\">查看全部备案</a></li>";
this.menu.Text = this.menu.Text + "           <li class=\"link-layout\"><a href=\"user/srarch1.aspx\">查看全部单位</a></li>";
this.menu.Text = this.menu.Text + "           <li class=\"link-layout\"><a href=\"user/addsjuser.aspx\">按区划添加子账户</a></li>";
this.menu.Text = this.menu.Text + "           <li class=\"link-layout\"><a href=\"user/userjihuo.aspx\">行业账户激活审核</a></li>";
        // Closes the user-management list. The group div closes on the next line.
        this.menu.Text = this.menu.Text + "   </ul>";
        this.menu.Text = this.menu.Text + "   </div>";





// The public-disclosure management group, with four entries, all pointing into the user folder.
this.menu.Text = this.menu.Text + "   <div class=\"group\">";
this.menu.Text = this.menu.Text + "       <h3 class=\"header\">";
this.menu.Text = this.menu.Text + "           <a class=\"atitle actitle\" style=\"color:#fff;\"><span class=\"icon-wrench\"></span>双公示规范化管理</a>";
this.menu.Text = this.menu.Text + "       </h3>";
this.menu.Text = this.menu.Text + "       <ul class=\"linklist\">";
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"user/noadduser1.aspx\">未登记账户名单</a></li>";


this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"user/dg.aspx\">单位数量查询</a></li>";

// Two catalogue pages with parallel names, indexcolect and indexcolect1.
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"user/indexcolect.aspx\">公共公示信息目录</a></li>";
this.menu.Text = this.menu.Text + "         <li class=\"link-layout\"><a href=\"user/indexcolect1.aspx\">限制公开信息目录</a></li>";
this.menu.Text = this.menu.Text + "       </ul>";
this.menu.Text = this.menu.Text + "   </div>";


        // The logout group is header-only, like the first group. Its header tag and div close
        // together at 160.
        this.menu.Text = this.menu.Text + "   <div class=\"group\">";
        this.menu.Text = this.menu.Text + "       <h3 class=\"header\">";
        // Following this link reloads the page with flg=LO, which reaches the Session.Clear branch
        // at the start of Page_Load.
        this.menu.Text = this.menu.Text + "         <a style=\"color:#000;\" href=\"indexleft.aspx?flg=LO\" class=\"icon-page\">退出</a>";
        this.menu.Text = this.menu.Text + "       </h3></div>";

        // Closes the accordion container opened at 32. Every earlier group div has already been
        // closed inside its own block.
        this.menu.Text = this.menu.Text + "   </div>";
    }
}
