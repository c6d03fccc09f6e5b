/*
 * Tests the remaining admin pages end to end over HTTP. It checks each change in the database, in
 * files the site writes under its web root, or on the front site seen by a client with no login.
 * Admin logs in, and Submit fetches a page then posts only the given fields back with a button.
 * Page2 moves a GridView to its second page. FrontPage makes a content page with its own template,
 * so tags and settings can be seen rendered. Settings rows that a test changes are saved first and
 * restored in finally.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

using static Site.Tests.Forms;

namespace Site.Tests;

/// <summary>The admin pages for orders, tags, mail, slides, ads, content pages, guestbook, list settings, menu, messages, comments, survey, members, applications and spiders.</summary>
[Collection("site")]
public class AdminSiteTests
{
    /// <summary>
    /// The same fixture instance is shared by all tests in the "site" collection, so rows and files
    /// persist between tests.
    /// </summary>
    private readonly SiteFixture site;

    public AdminSiteTests(SiteFixture site)
    {
        this.site = site;
        // Without this provider, Encoding.GetEncoding("gb2312") throws on .NET, and both Gb and
        // the script encoding test depend on it.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    /// <summary>A file the site wrote in GB2312 under its web root.</summary>
    private string Gb(params string[] path) => File.ReadAllText(Path.Combine(site.WebRoot, Path.Combine(path)), Encoding.GetEncoding("gb2312"));

    /// <summary>
    /// Fails the test at once if the login does not end in the redirect to the admin frame set.
    /// </summary>
    private Client Admin()
    {
        var client = site.NewClient();
        Assert.Contains("parent.location.href='admin.aspx'", client.AdminLogin());
        return client;
    }

    /// <summary>Gets url, then posts its form back pressing button.</summary>
    private static string Submit(Client client, string url, Dictionary<string, string> fields, string button) =>
        client.PostBack(url, client.Get(url), fields, button);

    /// <summary>
    /// Posts the ASP.NET GridView paging event for page 2 back to the page just fetched.
    /// </summary>
    private static string Page2(Client client, string url) =>
        client.PostBack(url, client.Get(url), F("__EVENTTARGET", "GridView1", "__EVENTARGUMENT", "Page$2"));

    /// <summary>A content page whose own template file holds text, to see tags rendered on the front site.</summary>
    private string FrontPage(string key, string template, string content = "")
    {
        // The template wraps the given text in a minimal body. The share row then points its
        // template path (kzmb) at this file, so only this text is rendered.
        File.WriteAllText(Path.Combine(site.WebRoot, "templet", "default", key + ".html"), "<html><body>" + template + "</body></html>");
        site.Sql($"insert into share (url, name, content, kzmb, sj, admin) values ('{key}', '{key}', '{content}', '/templet/default/{key}.html', '2026-1-1 0:00:00', 'admin')");
        // The page is found by the key stored in url.
        return "/share.aspx?page=" + key;
    }

    /// <summary>
    /// For both order pages, a pending order shows in all and no but not yes. Setting it done
    /// stores the done state and moves it to yes. Delete removes it, and both actions redirect to
    /// the all list.
    /// </summary>
    [Fact]
    public void OrdersFromTheUserCentreAreListedByStateSetAndDeletedOnBothOrderPages()
    {
        var admin = Admin();
        foreach (string page in new[] { "by", "from" })
        {
            site.Sql($"insert into buy (name, number, incomeaddress, incomename, incomephone, explain, sj, user, state) values ('后台订单{page}', '3', '某路', '收货人', '123', '', '2026-1-1 0:00:00', '订单会员', '等待发货！')");
            string id = site.Sql($"select id from buy where name='后台订单{page}'");
            Assert.Contains("后台订单" + page, admin.Get($"/admin/{page}.aspx?action=all"));
            Assert.Contains("后台订单" + page, admin.Get($"/admin/{page}.aspx?action=no"));
            Assert.DoesNotContain("后台订单" + page, admin.Get($"/admin/{page}.aspx?action=yes"));
            string edit = $"/admin/{page}.aspx?action=edit&id={id}";
            // Posting state = yes stores the done state text in the row, as checked next.
            string done = Submit(admin, edit, F("state", "yes"), "editfrom");
            Assert.Contains($"window.location.href='{page}.aspx?action=all'", done);
            Assert.Equal("完成", site.Sql("select state from buy where id=" + id));
            Assert.Contains("后台订单" + page, admin.Get($"/admin/{page}.aspx?action=yes"));
            Assert.Contains($"window.location.href='{page}.aspx?action=all'", admin.Get($"/admin/{page}.aspx?action=del&id={id}"));
            Assert.Equal("0", site.Sql("select count(*) from buy where id=" + id));
        }
    }

    /// <summary>
    /// The builder pages produce tags from their form choices. A built article tag, put in a page
    /// template, renders only hot news.
    /// </summary>
    [Fact]
    public void TagBuilderMakesEachKindsTagAndABuiltArticleTagRendersOnTheFront()
    {
        var admin = Admin();
        string built = Submit(admin, "/admin/data.aspx?action=news", F("articlesort", "0", "articlehot", "on", "articlerow", "5"), "makearticle");
        // The tag is cut from the page up to the next '<' and then HTML-decoded, so it can be
        // pasted into a template as it stands.
        string tag = WebUtility.HtmlDecode(Regex.Match(built, @"\{\$article\([^<]*").Value);
        // articlehot ticked gives True as the third argument and articlerow 5 gives the fifth. The
        // front check below shows that True there keeps only hot news.
        Assert.Equal("{$article(0,0,True,False,5,1,30,1,False,False,False,0,0,class='list')}", tag);
        Assert.Contains("{$picproduct(0,0,False,False,8,4,20,120,90,0,", Submit(admin, "/admin/data.aspx?action=productpic", F(), "makepic"));
        Assert.Contains("{$jflash(0,0,False,False,5,300,200,20)}", Submit(admin, "/admin/data.aspx?action=jobflash", F(), "makeflash"));
        Assert.Contains("{$placard(1,up,2,0,5,30,1,False,False,0,0,", Submit(admin, "/admin/data.aspx?action=placard", F(), "makeplacard"));
        foreach (string hot in new[] { "True", "False" })
        {
            // One hot and one plain news item, so the filter has something to leave out.
            site.Sql($"insert into news (sortid, sortname, titlel, hot, commend, sj, admin, looknumber, spic, yx, color, font) values (0, '', '标签新闻{hot}', '{hot}', 'False', '2026-1-1 0:00:00', 'admin', 0, '', 0, '', '')");
        }
        string front = site.NewClient().Get(FrontPage("tagbuilder", tag));
        Assert.Contains("标签新闻True", front);
        Assert.DoesNotContain("标签新闻False", front);
    }

    /// <summary>
    /// Picture settings are saved into the comma-separated picwater row and shown again, with the
    /// thumbnail block open and the chosen colour selected.
    /// </summary>
    [Fact]
    public void PictureSettingsAreSavedAndShownAgain()
    {
        string seeded = site.Sql("select [values] from data where name='picwater'");
        try
        {
            var admin = Admin();
            // With thumbnails off in the seeded row, the page renders the closing script.
            Assert.Contains("<script>picclose();</script>", admin.Get("/admin/data.aspx?action=pic"));
            Submit(admin, "/admin/data.aspx?action=pic", F("thumb", "openpic", "picwidth", "200", "water", "addpicopen", "watertype", "addwaterfont", "picfont", "后台水印", "picfontcolor", "#0000FF"), "savepic");
            // Fields not posted keep the values the form rendered, for example 90, the font fields
            // and the image watermark placement. Only the thumbnail, width, watermark text and
            // colour change.
            Assert.Equal("True,200,90,True,True,后台水印,宋体,12,#0000FF,1,bottomright,10,10,/image/water.gif,bottomright,10,10", site.Sql("select [values] from data where name='picwater'"));
            string page = admin.Get("/admin/data.aspx?action=pic");
            Assert.Contains("<script>picopen();</script>", page);
            Assert.Contains("selected=\"selected\" value=\"#0000FF\"", page);
        }
        finally
        {
            site.Sql($"update data set [values]='{seeded}' where name='picwater'");
        }
    }

    /// <summary>Accepts one SMTP connection on 127.0.0.1:25 and returns what the client sent.</summary>
    private static Task<string> SmtpSink(TcpListener listener) => Task.Run(() =>
    {
        // Serves one connection: it greets with 220, answers 250 to each command, 354 to DATA, 250
        // after the lone "." that ends the message, and 221 to QUIT, which stops the loop.
        using var connection = listener.AcceptTcpClient();
        using var stream = connection.GetStream();
        var reader = new StreamReader(stream, Encoding.ASCII);
        var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
        var seen = new StringBuilder();
        writer.WriteLine("220 sink");
        bool data = false;
        // Every line the client sends is kept, including the message body, so the test can look
        // for headers such as Subject. The loop also ends if the client closes first.
        for (string line; (line = reader.ReadLine()) != null;)
        {
            seen.AppendLine(line);
            if (data)
            {
                if (line == ".")
                {
                    data = false;
                    writer.WriteLine("250 ok");
                }
            }
            else if (line.StartsWith("DATA"))
            {
                data = true;
                writer.WriteLine("354 go on");
            }
            else if (line.StartsWith("QUIT"))
            {
                writer.WriteLine("221 bye");
                break;
            }
            else
            {
                writer.WriteLine("250 ok");
            }
        }
        return seen.ToString();
    });

    /// <summary>
    /// Mail to a member goes through an SMTP sink on loopback port 25. The sent mail is stored,
    /// listed, shown, resent with a new subject, paged and deleted.
    /// </summary>
    [Fact]
    public async Task MailGoesToTheChosenMemberThroughTheSmtpHostAndIsListedResentAndDeleted()
    {
        site.Sql("insert into [user] (name, password, mail, sj) values ('邮件会员', 'x', 'mailmember@example.com', '2026-1-1')");
        var admin = Admin();
        var listener = new TcpListener(IPAddress.Loopback, 25);
        // Listening starts before the send, and the sink task accepts exactly one connection. A
        // new sink is started before the resend.
        listener.Start();
        try
        {
            var sink = SmtpSink(listener);
            string sent = Submit(admin, "/admin/sendermail.aspx", F("clientlist", "mailmember@example.com", "titlel", "Admin mail one", "nr", "<p>hello</p>"), "sender");
            Assert.Contains("发送成功", sent);
            // Awaiting the same task twice returns the same transcript, so the recipient and the
            // subject are both checked in the one conversation.
            Assert.Contains("RCPT TO:<mailmember@example.com>", await sink);
            Assert.Contains("Subject: Admin mail one", await sink);
            string id = site.Sql("select id from email where titlel='Admin mail one'");
            Assert.Contains($"editemail.aspx?id={id}", admin.Get("/admin/email.aspx"));
            Assert.Contains("Admin mail one", admin.Get("/admin/editemail.aspx?id=" + id));
            sink = SmtpSink(listener);
            Assert.Contains("重发成功", Submit(admin, "/admin/editemail.aspx?id=" + id, F("titlel", "Admin mail two"), "sender"));
            Assert.Contains("Subject: Admin mail two", await sink);
            // The resend also saves the new title and records the admin as editor.
            Assert.Equal("Admin mail two|admin", site.Sql("select titlel, editpersonnel from email where id=" + id));
        }
        finally
        {
            listener.Stop();
        }
        // Ten more mails push the resent one onto page 2 of the list.
        for (int i = 0; i < 10; i++)
        {
            site.Sql($"insert into email (fromaddress, toaddress, titlel, nr, sj, editpersonnel) values ('a', 'b', '邮件分页{i}', '', '2026-1-1 0:00:00', 'admin')");
        }
        Assert.Contains("Admin mail two", Page2(admin, "/admin/email.aspx"));
        string mailId = site.Sql("select id from email where titlel='Admin mail two'");
        Submit(admin, "/admin/editemail.aspx?id=" + mailId, F(), "del");
        Assert.Equal("0", site.Sql("select count(*) from email where id=" + mailId));
    }

    [Fact]
    public void SendingMailWithNoMemberToChooseAsksForOne()
    {
        // Moves every member into a side table, so the send form has no member to choose. The
        // finally block puts them back and drops the side table.
        site.Sql("create table user_aside as select * from [user]; delete from [user]");
        try
        {
            Assert.Contains("请选择客户", Submit(Admin(), "/admin/sendermail.aspx", F("titlel", "t", "nr", "n"), "sender"));
        }
        finally
        {
            site.Sql("insert into [user] select * from user_aside; drop table user_aside");
        }
    }

    /// <summary>
    /// Anonymous visitors are refused. A slide show is made with two images, listed with its tag,
    /// edited, rendered on the front through the tag, and deleted.
    /// </summary>
    [Fact]
    public void FlashSlidesAreMadeEditedShownByTheirTagAndDeleted()
    {
        Assert.Contains("没有此项操作权限", site.NewClient().Get("/admin/flash.aspx?action=flash"));
        var admin = Admin();
        Submit(admin, "/admin/flash.aspx?action=add", F("flashname", "后台幻灯", "width", "320", "height", "240", "imgone", "/UpFile/a.jpg", "titlelone", "第一张", "linkone", "/a.html", "imgtwo", "/UpFile/b.jpg"), "add");
        string id = site.Sql("select id from flash where flashname='后台幻灯'");
        Assert.Contains("{$sflash(" + id + ")}", admin.Get("/admin/flash.aspx?action=flash"));
        Submit(admin, $"/admin/flash.aspx?action=edit&id={id}", F("width", "400", "Notitlel", "on"), "edit");
        // Notitlel ticked stores True in titlel. The img column keeps six comma-separated slots,
        // the unused ones empty.
        Assert.Equal("400|True|/UpFile/a.jpg,/UpFile/b.jpg,,,,", site.Sql("select width, titlel, img from flash where id=" + id));
        string front = site.NewClient().Get(FrontPage("flashpage", "{$sflash(" + id + ")}"));
        Assert.Contains("imgtext1=\"第一张\"", front);
        Assert.Contains("var focus_width=400", front);
        admin.Get($"/admin/flash.aspx?action=del&id={id}");
        Assert.Equal("0", site.Sql("select count(*) from flash where id=" + id));
    }

    /// <summary>
    /// Each ad writes a GB2312 script file named from its ggdz value. Edits rewrite it, single
    /// quotes in the code are escaped with a backslash, and delete removes both the file and the
    /// row.
    /// </summary>
    [Fact]
    public void AdsWriteTheirScriptWhichEditRewritesAndDeleteRemoves()
    {
        Assert.Contains("没有此项操作权限", site.NewClient().Get("/admin/gg.aspx?action=gl"));
        var admin = Admin();
        Submit(admin, "/admin/gg.aspx?action=add", F("ggmc", "后台广告", "ggbq", "{$ad}", "ggdm", "<b>广告一</b>"), "add");
        string[] row = site.Sql("select id, ggdz from gg where ggmc='后台广告'").Split('|');
        Assert.Equal("document.writeln('<b>广告一</b>')", Gb("gg", row[1] + ".js"));
        Assert.Contains($"/gg/{row[1]}.js", admin.Get("/admin/gg.aspx?action=gl"));
        Submit(admin, $"/admin/gg.aspx?action=edit&id={row[0]}", F("ggdm", "广告二"), "edit");
        Assert.Equal("document.writeln('广告二')", Gb("gg", row[1] + ".js"));
        Submit(admin, $"/admin/gg.aspx?action=edit&id={row[0]}", F("ggdm", "<a href='/'>广告三</a>"), "edit");
        // The ad code's single quotes become \' inside the writeln string literal.
        Assert.Equal(@"document.writeln('<a href=\'/\'>广告三</a>')", Gb("gg", row[1] + ".js"));
        admin.Get($"/admin/gg.aspx?action=del&id={row[0]}");
        Assert.False(File.Exists(Path.Combine(site.WebRoot, "gg", row[1] + ".js")));
        Assert.Equal("0", site.Sql("select count(*) from gg where id=" + row[0]));
    }

    /// <summary>
    /// A custom tag's name is replaced by its content on the front site after add and after edit.
    /// After delete the name is shown as it stands.
    /// </summary>
    [Fact]
    public void CustomTagsReplaceTheirNameOnTheFrontAfterAddAndEdit()
    {
        var admin = Admin();
        // The add response shows the success block by changing ae.style.display.
        Assert.Contains("ae.style.display", Submit(admin, "/admin/tag.aspx?action=add", F("name", "{$admintag}", "content", "<b>标签甲</b>"), "addtag"));
        string id = site.Sql("select id from tag where name='{$admintag}'");
        Assert.Contains($"tag.aspx?action=edit&amp;id={id}", admin.Get("/admin/tag.aspx?action=tag"));
        string url = FrontPage("tagpage", "[{$admintag}]");
        Assert.Contains("[<b>标签甲</b>]", site.NewClient().Get(url));
        Submit(admin, $"/admin/tag.aspx?action=edit&id={id}", F("content", "标签乙"), "edittag");
        Assert.Contains("[标签乙]", site.NewClient().Get(url));
        admin.Get($"/admin/tag.aspx?action=del&id={id}");
        Assert.Contains("[{$admintag}]", site.NewClient().Get(url));
    }

    /// <summary>
    /// A content page is served at share.aspx by its url key, and an edit changes what it shows.
    /// </summary>
    [Fact]
    public void ContentPagesShowAtTheirUrlAfterAddAndEdit()
    {
        var admin = Admin();
        Submit(admin, "/admin/share.aspx?action=add", F("url", "adminpage", "name", "后台单页", "content", "单页正文甲"), "add");
        string id = site.Sql("select id from share where url='adminpage'");
        Assert.Contains("../share.aspx?page=adminpage", admin.Get("/admin/share.aspx?action=all"));
        Assert.Contains("单页正文甲", site.NewClient().Get("/share.aspx?page=adminpage"));
        Submit(admin, $"/admin/share.aspx?action=edit&id={id}", F("content", "单页正文乙"), "edit");
        Assert.Contains("单页正文乙", site.NewClient().Get("/share.aspx?page=adminpage"));
        admin.Get($"/admin/share.aspx?action=del&id={id}");
        Assert.Equal("0", site.Sql("select count(*) from share where id=" + id));
    }

    /// <summary>
    /// After a refused save, each of the content-page, menu and member forms lists each dropdown
    /// item once, not twice after the post-back.
    /// </summary>
    [Fact]
    public void ARefusedSaveShowsEachListItemOnce()
    {
        site.Sql("insert into usersort (name, explain) values ('重复检查类', '')");
        var admin = Admin();
        // Empty content makes the save fail.
        string page = Submit(admin, "/admin/share.aspx?action=add", F("url", "x", "name", "x", "content", ""), "add");
        Assert.Single(Regex.Matches(page, ">系统默认<"));
        page = Submit(admin, "/admin/menu.aspx?action=add", F("name", "x", "url", ""), "add");
        Assert.Single(Regex.Matches(page, ">（一级菜单）<"));
        // Mismatched passwords make the member add fail. Its member-class list must then show the
        // class added above once.
        page = Submit(admin, "/admin/user.aspx?action=adduser", F("name", "x", "password", "a", "passwordtwo", "b"), "adduser");
        Assert.Contains("两次输入的密码不相同", page);
        Assert.Single(Regex.Matches(page, ">重复检查类<"));
    }

    /// <summary>
    /// A front-site message waits unapproved until approved. A reply marks it answered and records
    /// who replied, and delete removes it. The guestbook settings are then saved and change the
    /// front page.
    /// </summary>
    [Fact]
    public void GuestbookMessagesFromTheFrontAreApprovedRepliedDeletedAndSettingsSaved()
    {
        string seeded = site.Sql("select [values] from data where name='leaveword'");
        var admin = Admin();
        // Posted anonymously through the front site's own form handler.
        site.NewClient().Post("/leaveword.aspx?action=nm", F("name", "访客", "titlel", "后台留言甲", "content", "留言内容"));
        string id = site.Sql("select id from leaveword where titlel='后台留言甲'");
        Assert.Contains("后台留言甲", admin.Get("/admin/leaveword.aspx?action=no"));
        // Before approval, the message appears in the no and noall lists but not in all. The sh
        // action approves it.
        Assert.Contains("后台留言甲", admin.Get("/admin/leaveword.aspx?action=noall"));
        Assert.DoesNotContain("后台留言甲", admin.Get("/admin/leaveword.aspx?action=all"));
        admin.Get($"/admin/leaveword.aspx?action=sh&id={id}");
        Assert.Contains("后台留言甲", admin.Get("/admin/leaveword.aspx?action=all"));
        Submit(admin, $"/admin/leaveword.aspx?action=edit&id={id}", F("content", "已回复"), "addhf");
        // The reply stores state yes, the reply text and the replying admin.
        Assert.Equal("yes|已回复|admin", site.Sql($"select state, hfcontent, hfr from leaveword where id={id}"));
        Assert.DoesNotContain("后台留言甲", admin.Get("/admin/leaveword.aspx?action=no"));
        Assert.Contains("后台留言甲", admin.Get("/admin/leaveword.aspx?action=yes"));
        admin.Get($"/admin/leaveword.aspx?action=del&id={id}");
        Assert.Equal("0", site.Sql("select count(*) from leaveword where id=" + id));
        try
        {
            Submit(admin, "/admin/leaveword.aspx?action=pz", F("niming", "no", "pagesize", "7", "lytablestyle", "class=x"), "save");
            Assert.Equal("no,7,class=x", site.Sql("select [values] from data where name='leaveword'"));
            // The front guestbook no longer shows the text tested for here once these settings are
            // saved.
            Assert.DoesNotContain("在线留言", site.NewClient().Get("/leaveword.aspx"));
        }
        finally
        {
            // Quotes are doubled so that a seeded value holding a quote still restores correctly.
            site.Sql($"update data set [values]='{seeded.Replace("'", "''")}' where name='leaveword'");
        }
    }

    /// <summary>
    /// Setting the news page size to 1 changes only the ",20," field of the news row. The front
    /// news list then shows one item, the second one inserted.
    /// </summary>
    [Fact]
    public void ListSettingsAreSavedAndFollowedByTheFront()
    {
        string seeded = site.Sql("select [values] from data where name='news'");
        for (int i = 0; i < 2; i++)
        {
            site.Sql($"insert into news (sortid, sortname, titlel, hot, commend, sj, admin, looknumber, spic, yx, color, font) values (0, '', '列表新闻{i}', 'False', 'False', '2026-1-1 0:00:00', 'admin', 0, '', 0, '', '')");
        }
        try
        {
            var admin = Admin();
            Submit(admin, "/admin/list.aspx?action=news", F("pagesize", "1", "mode", "one", "sortname", "on", "admin", "on", "number", "on"), "savenews");
            // The expected row is the seeded one with the page size 20 replaced by 1. This relies
            // on ",20," appearing there only as the page size.
            Assert.Equal(seeded.Replace(",20,", ",1,"), site.Sql("select [values] from data where name='news'"));
            string front = site.NewClient().Get("/news.aspx");
            Assert.Contains("列表新闻1", front);
            Assert.DoesNotContain("列表新闻0", front);
        }
        finally
        {
            site.Sql($"update data set [values]='{seeded.Replace("'", "''")}' where name='news'");
        }
    }

    /// <summary>
    /// A copy of the logged-in browser that has lost its server session is refused on each listed
    /// admin page, while the original is not. The extension template page asks it to log in again.
    /// </summary>
    [Fact]
    public void AdminPagesRefuseABrowserWhoseSessionHasEndedThoughItKeepsTheAdminCookies()
    {
        var admin = Admin();
        // SessionEnded keeps the admin cookies but not the session, so a cookie alone must not
        // open the pages.
        var ended = admin.SessionEnded();
        foreach (string page in new[] { "share.aspx?action=all", "sort.aspx?action=newssort", "by.aspx?action=all", "data.aspx?action=news", "down.aspx?action=all", "from.aspx", "job.aspx?action=all", "menu.aspx?action=all", "message.aspx?action=all", "news.aspx?action=all", "pinglun.aspx?action=news", "product.aspx?action=all", "sendermail.aspx", "survey.aspx", "user.aspx?action=all", "list.aspx?action=news", "leaveword.aspx?action=all", "placard.aspx?action=all", "templet.aspx", "userjob.aspx", "alladmin.aspx?action=alladmin", "email.aspx", "editemail.aspx" })
        {
            Assert.Contains("没有此项操作权限", ended.Get("/admin/" + page));
            Assert.DoesNotContain("没有此项操作权限", admin.Get("/admin/" + page));
        }
        Assert.Contains("检查您的登录状态", ended.Get("/admin/kztemplet.aspx"));
    }

    /// <summary>
    /// Menu items are added at the top and as a child, HTML-encoded in the list, and written to the
    /// GB2312 menu scripts. They are edited, moved and deleted, and pressing sx regenerates the
    /// scripts.
    /// </summary>
    [Fact]
    public void MenuItemsAreAddedNestedEditedMovedDeletedAndWrittenToTheScripts()
    {
        var admin = Admin();
        foreach (string name in new[] { "菜单甲", "菜单乙" })
        {
            Submit(admin, "/admin/menu.aspx?action=add", F("name", name, "enname", "Menu", "url", "/" + name), "add");
        }
        string a = site.Sql("select id from menu where name='菜单甲'"), b = site.Sql("select id from menu where name='菜单乙'");
        Submit(admin, $"/admin/menu.aspx?action=addchild&id={a}", F("name", "子菜单", "enname", "Child", "url", "/child"), "add");
        Assert.Equal(a, site.Sql("select attributeid from menu where name='子菜单'"));
        Submit(admin, "/admin/menu.aspx?action=add", F("name", "研发 R&D", "enname", "R&D", "url", "/rd"), "add");
        // The ampersand in both names is encoded in the admin list.
        Assert.Contains(">研发 R&amp;D</a></td><td>R&amp;D</td>", admin.Get("/admin/menu.aspx?action=menu"));
        // The child entry is written into its parent's menu object in menu.js, with its Chinese
        // name. enmenu.js gets the English name.
        Assert.Contains($"menu{a}.addItem(\" &nbsp;&nbsp; 子菜单\", \"/child\" );", Gb("js", "menu.js"));
        Assert.Contains($"menu{a}.addItem(\" &nbsp;&nbsp; Child\"", Gb("js", "enmenu.js"));
        Submit(admin, $"/admin/menu.aspx?action=edit&id={b}", F("name", "菜单丙", "ct", "_blank"), "edit");
        // Moving b up puts it before a on the home page, as the next lines check. The edited name
        // and the _blank target show there, while the link keeps the original url.
        admin.Get($"/admin/menu.aspx?action=up&id={b}&px=0");
        string home = site.NewClient().Get("/default.aspx");
        Assert.Contains($"<a id=\"menu{b}\" href='/菜单乙' target='_blank'>菜单丙</a>", home);
        Assert.True(home.IndexOf("菜单丙") < home.IndexOf("菜单甲"));
        admin.Get($"/admin/menu.aspx?action=down&id={b}&px=1");
        Assert.Equal("0", site.Sql("select px from menu where id=" + b));
        // The delete alone does not rewrite the scripts. Pressing sx on the menu page regenerates
        // them, and then a's menu object is gone.
        admin.Get($"/admin/menu.aspx?action=del&id={a}");
        Submit(admin, "/admin/menu.aspx?action=menu", F(), "sx");
        Assert.DoesNotContain($"var menu{a} =", Gb("js", "menu.js"));
        Assert.DoesNotContain("菜单甲", site.NewClient().Get("/default.aspx"));
    }

    /// <summary>
    /// An admin message to a member is stored with the sent and received states. It lists under
    /// sent items, not received, beside a member's message to admin, and is then edited and
    /// deleted.
    /// </summary>
    [Fact]
    public void MessagesAreWrittenToAMemberListedEditedAndDeletedAndAMembersMessageArrives()
    {
        site.Sql("insert into [user] (name, password, sj) values ('短信会员', 'x', '2026-1-1')");
        site.Sql("insert into message (titlel, content, sj, send, income, sendzt, incomezt) values ('会员来信', '内容', '2026-1-1 0:00:00', '短信会员', 'admin', '发送', '接收')");
        var admin = Admin();
        Submit(admin, "/admin/message.aspx?action=add", F("sjr", "短信会员", "titlel", "后台短信", "content", "短信内容"), "send");
        string id = site.Sql("select id from message where titlel='后台短信'");
        // The columns are sender, receiver, sender state and receiver state.
        Assert.Equal("admin|短信会员|发送|接收", site.Sql($"select send, income, sendzt, incomezt from message where id={id}"));
        Assert.Contains("后台短信", admin.Get("/admin/message.aspx?action=mysend"));
        Assert.DoesNotContain("后台短信", admin.Get("/admin/message.aspx?action=myincome"));
        Assert.Contains("会员来信", admin.Get("/admin/message.aspx?action=myincome"));
        Assert.Contains("会员来信", admin.Get("/admin/message.aspx?action=all"));
        Submit(admin, $"/admin/message.aspx?action=edit&id={id}", F("titlel", "后台短信改"), "edit");
        Assert.Equal("后台短信改", site.Sql($"select titlel from message where id={id}"));
        admin.Get($"/admin/message.aspx?action=del&id={id}");
        Assert.Equal("0", site.Sql("select count(*) from message where id=" + id));
    }

    /// <summary>
    /// Comments are filtered by their sf kind. Deleting one redirects to the job comments list.
    /// </summary>
    [Fact]
    public void CommentsAreListedByKindAndDeleted()
    {
        foreach (string kind in new[] { "news", "product", "down", "job" })
        {
            // One comment per kind, so each list can be checked to leave out the others.
            site.Sql($"insert into pinglun (bh, content, user, sf, sj) values ('1', '后台评论{kind}', '评论人', '{kind}', '2026-1-1 0:00:00')");
        }
        var admin = Admin();
        string page = admin.Get("/admin/pinglun.aspx?action=down");
        Assert.Contains("后台评论down", page);
        Assert.DoesNotContain("后台评论job", page);
        Assert.Contains("后台评论job", admin.Get("/admin/pinglun.aspx?action=job"));
        string id = site.Sql("select id from pinglun where content='后台评论down'");
        Assert.Contains("location.href='pinglun.aspx?action=job'", admin.Get($"/admin/pinglun.aspx?action=del&id={id}"));
        Assert.Equal("0", site.Sql("select count(*) from pinglun where id=" + id));
    }

    /// <summary>
    /// Saving the survey renames option 5 in both languages, and the front page shows it. The cs
    /// button resets every option's count to zero.
    /// </summary>
    [Fact]
    public void SurveyOptionsAreSavedAndTheCountsReset()
    {
        // Option 5's names are saved joined by a comma and split back in finally.
        string seeded = site.Sql("select name || ',' || enname from survey where id=5");
        try
        {
            // A non-zero count, so the reset has something to clear.
            site.Sql("update survey set number=4 where id=2");
            var admin = Admin();
            Submit(admin, "/admin/survey.aspx", F("ttttt", "后台选项", "enttttt", "Admin option"), "save");
            Assert.Equal("后台选项|Admin option", site.Sql("select name, enname from survey where id=5"));
            Assert.Contains("后台选项", site.NewClient().Get("/default.aspx"));
            Submit(admin, "/admin/survey.aspx", F(), "cs");
            Assert.Equal("0", site.Sql("select sum(number) from survey"));
        }
        finally
        {
            site.Sql($"update survey set name='{seeded.Split(',')[0]}', enname='{seeded.Split(',')[1]}' where id=5");
        }
    }

    /// <summary>
    /// Member classes and members are added, edited and deleted. An edit with no password keeps the
    /// stored hash, and one with a new password replaces it.
    /// </summary>
    [Fact]
    public void MembersAndTheirClassesAreAddedEditedAndDeletedAndAnEditKeepsOrChangesThePassword()
    {
        var admin = Admin();
        Submit(admin, "/admin/user.aspx?action=addsort", F("sortname", "后台会员类", "sortexplain", "说明"), "addsort");
        string sort = site.Sql("select id from usersort where name='后台会员类'");
        Submit(admin, $"/admin/user.aspx?action=editsort&id={sort}", F("sortname", "后台会员类改"), "editsort");
        Assert.Contains("后台会员类改", admin.Get("/admin/user.aspx?action=sort"));
        Submit(admin, "/admin/user.aspx?action=adduser", F("selectsort", sort, "name", "后台会员", "password", "Old", "passwordtwo", "Old", "sex", "女", "qx", "3"), "adduser");
        string id = site.Sql("select id from [user] where name='后台会员'");
        // The member takes the class's current name, sex and rights level.
        Assert.Equal("后台会员类改|女|3", site.Sql($"select sortname, sex, qx from [user] where id={id}"));
        string old = site.Sql($"select password from [user] where id={id}");
        Assert.Contains("后台会员", admin.Get("/admin/user.aspx?action=user"));
        string edit = $"/admin/user.aspx?action=edituser&id={id}";
        Submit(admin, edit, F("phone", "555"), "edituser");
        // The phone changes while the stored password value stays the same.
        Assert.Equal(old + "|555", site.Sql($"select password, phone from [user] where id={id}"));
        Submit(admin, edit, F("password", "New", "passwordtwo", "New"), "edituser");
        // The new password replaces the stored value with this fixed expected value.
        Assert.Equal("228FA75C7D0BAD41E8456F9821E280C6", site.Sql($"select password from [user] where id={id}"));
        admin.Get($"/admin/user.aspx?action=deluser&id={id}");
        admin.Get($"/admin/user.aspx?action=delsort&id={sort}");
        // Both deletes are checked in one query.
        Assert.Equal("0|0", site.Sql($"select (select count(*) from [user] where id={id}), (select count(*) from usersort where id={sort})"));
    }

    /// <summary>
    /// Eleven applications fill two pages. The newest shows on page 1 and the oldest on page 2. An
    /// opened application has its job category and marital status selected.
    /// </summary>
    [Fact]
    public void JobApplicationsAreListedPagedOpenedAndDeleted()
    {
        site.Sql("insert into jobsort (name, enname, attributeid) values ('后台职位', 'Job', 0)");
        string sort = site.Sql("select id from jobsort where name='后台职位'");
        for (int i = 0; i < 11; i++)
        {
            // Two-digit names such as 应聘者05 keep the names distinct and easy to find by exact
            // match.
            site.Sql($"insert into userjob (sort, name, sex, matrimony, content, sj, username) values ({sort}, '应聘者{i:00}', '女', '已婚', '简历{i:00}', '2026-1-1 0:00:00', '会员')");
        }
        var admin = Admin();
        Assert.Contains("应聘者10", admin.Get("/admin/userjob.aspx"));
        Assert.Contains("应聘者00", Page2(admin, "/admin/userjob.aspx"));
        string id = site.Sql("select id from userjob where name='应聘者05'");
        string page = admin.Get($"/admin/userjob.aspx?action=edit&id={id}");
        Assert.Contains("简历05", page);
        Assert.Contains($"selected=\"selected\" value=\"{sort}\"", page);
        Assert.Contains("selected=\"selected\" value=\"已婚\"", page);
        admin.Get($"/admin/userjob.aspx?action=del&id={id}");
        Assert.Equal("0", site.Sql("select count(*) from userjob where id=" + id));
    }

    /// <summary>
    /// The spider log page is read with no login. Baidu visits list apart from Google visits, and
    /// the earliest of 11 Baidu visits falls on page 2.
    /// </summary>
    [Fact]
    public void SpiderVisitsAreListedByKindAndPaged()
    {
        for (int i = 0; i < 11; i++)
        {
            site.Sql($"insert into zz (zzmc, sj) values ('Baiduspider', '2026-1-1 1:{i:00}:00')");
        }
        site.Sql("insert into zz (zzmc, sj) values ('Googlebot', '2026-1-2 0:00:00')");
        var client = site.NewClient();
        string baidu = client.Get("/admin/zz.aspx?action=baidu");
        Assert.DoesNotContain("Googlebot", baidu);
        // 1:00:00 is the earliest Baidu visit. It is absent from page 1 and present on page 2.
        Assert.DoesNotContain("1:00:00", baidu);
        Assert.Contains("1:00:00", Page2(client, "/admin/zz.aspx?action=baidu"));
        Assert.Contains("Googlebot", client.Get("/admin/zz.aspx?action=google"));
        Assert.Contains("Googlebot", client.Get("/admin/zz.aspx?action=all"));
    }

    /// <summary>
    /// A written ad script and menu.js are served with the gb2312 charset, and their bytes decode
    /// to the Chinese text in that encoding.
    /// </summary>
    [Fact]
    public void WrittenAdAndMenuScriptsAreServedAsGb2312()
    {
        var admin = Admin();
        Submit(admin, "/admin/gg.aspx?action=add", F("ggmc", "编码广告", "ggbq", "{$adgb}", "ggdm", "新品推荐"), "add");
        Submit(admin, "/admin/menu.aspx?action=add", F("name", "编码菜单", "enname", "Code", "url", "/code"), "add");
        // A child item makes menu.js contain the child's Chinese name.
        Submit(admin, $"/admin/menu.aspx?action=addchild&id={site.Sql("select id from menu where name='编码菜单'")}", F("name", "编码子菜单", "enname", "Child", "url", "/child"), "add");
        foreach (var (url, text) in new[] { ($"/gg/{site.Sql("select ggdz from gg where ggmc='编码广告'")}.js", "新品推荐"), ("/js/menu.js", "编码子菜单") })
        {
            // The raw bytes are read, so the check does not depend on how the client would decode
            // the text.
            byte[] bytes = admin.GetBytes(url);
            Assert.Equal("gb2312", admin.Last.Content.Headers.ContentType.CharSet);
            Assert.Contains(text, Encoding.GetEncoding("gb2312").GetString(bytes));
        }
    }

    /// <summary>
    /// The drop-down menu library is served and contains each member that the generated menu
    /// scripts call.
    /// </summary>
    [Fact]
    public void TheMenuDropDownScriptIsServedWithTheMembersTheMenuScriptsCall()
    {
        string script = site.NewClient().Get("/js/menujs.js");
        foreach (string member in new[] { "isSupported", "direction", "down:", "reference", "bottomLeft", "function mtDropDownSet(", ".addMenu =", ".addItem =", "renderAll" })
        {
            Assert.Contains(member, script);
        }
    }
}
