/*
 * Exercises the public site end to end through the shared "site" fixture: each test seeds rows
 * with raw SQL (and sometimes template files under the web root), requests pages through fresh or
 * logged-in clients, and asserts on the returned HTML and on database columns afterwards. The
 * helpers Sort, Item and AddMember insert categories, items and members and return the new id as
 * text from last_insert_rowid(), which tests splice into URLs such as news-{id}.aspx. Some
 * assertions run inside site.WithData, which takes a table, a number and a value along with the
 * checks.
 */
using System.Net;
using System.Text;
using Xunit;

namespace Site.Tests;

/// <summary>The front site: news, products, downloads, jobs, notices, search, content pages, guestbook, survey, member login, links.</summary>
[Collection("site")]
public class FrontTests
{
    /// <summary>
    /// The four item tables that share the {kind}sort-{id}, {kind}-{id} and comment URL patterns;
    /// the member-level and comment tests loop over them.
    /// </summary>
    private static readonly string[] Kinds = { "news", "product", "down", "job" };
    private readonly SiteFixture site;

    public FrontTests(SiteFixture site) => this.site = site;

    /// <summary>
    /// Inserts a category whose English name is name + "EN", whose parent id goes in attributeid
    /// ("0" for top level), with member level qx and optional template path kzmb. Values are placed
    /// straight into the SQL text, so names must not contain quotes.
    /// </summary>
    private string Sort(string kind, string name, string parent = "0", int qx = 1, string kzmb = "") =>
        site.Sql($"insert into {kind}sort (name, enname, attributeid, sortmb, kzmb, qx) values ('{name}', '{name}EN', {parent}, '', '{kzmb}', {qx}); select last_insert_rowid()");

    /// <summary>
    /// news titles go in titlel/entitlel and the other kinds in name/enname. Content is title +
    /// "内容" and the English title is title + "EN", the strings later tests look for. looknumber is
    /// left unset; the refusal test reads it as "0" before any view.
    /// </summary>
    private string Item(string kind, string sortid, string title, string kzmb = "") =>
        site.Sql($"insert into {kind} (sortid, sortname, ensortname, {(kind == "news" ? "titlel, entitlel" : "name, enname")}, content, encontent, sj, admin, kzmb, spic, yx) " +
                 $"values ({sortid}, 's', 'S', '{title}', '{title}EN', '{title}内容', 'content', '2026-3-5 20:04:09', 'admin', '{kzmb}', '', 0); select last_insert_rowid()");

    /// <summary>
    /// The stored password is Forms.Md5("pass123"); Member and the login test post that password.
    /// </summary>
    private void AddMember(string name, int qx) =>
        site.Sql($"insert into [user] (name, password, qx, sortname, sj) values ('{name}', '{Forms.Md5("pass123")}', {qx}, '', '2026-1-1 0:00:00')");

    /// <summary>A client logged in through the template's member login (default.aspx?action=dl).</summary>
    private Client Member(string name, int qx = 2)
    {
        // The returned client keeps the session cookie from the login post, so its later requests
        // run as this member.
        AddMember(name, qx);
        var client = site.NewClient();
        client.Post("/default.aspx?action=dl", new Dictionary<string, string> { ["name"] = name, ["password"] = "pass123" });
        return client;
    }

    [Fact]
    public void NewsListsPagesACategoryWithItsChildrenAndShowsTheDetailCountingTheHit()
    {
        // child's attributeid is top, making it a subcategory.
        string top = Sort("news", "前台新闻父类"), child = Sort("news", "前台新闻子类", top);
        string a = Item("news", top, "前台父类新闻"), b = Item("news", child, "前台子类新闻");
        var client = site.NewClient();
        // Inside this WithData call, page one of the parent category links to the child category
        // and shows b, which was inserted later, but not a; a only appears on page two. So the
        // category list includes items from child categories.
        site.WithData("news", 4, "1", () =>
        {
            string first = client.Get($"/newssort-{top}.aspx");
            Assert.Contains("<title>前台新闻父类</title>", first);
            Assert.Contains($"href='newssort-{child}.aspx'", first);
            Assert.Contains("前台子类新闻", first);
            Assert.DoesNotContain("前台父类新闻", first);
            Assert.Contains("前台父类新闻", client.Get($"/news.aspx?page=2&sortid={top}"));
        });
        // Outside WithData, the unfiltered list shows a with its title in a title attribute.
        Assert.Contains("title=\"前台父类新闻\"", client.Get("/news.aspx"));
        string detail = client.Get($"/news-{b}.aspx");
        Assert.Contains("<h1>前台子类新闻</h1>", detail);
        Assert.Contains("前台子类新闻内容", detail);
        // The detail of b also links to the other news item a.
        Assert.Contains($"<a href='news-{a}.aspx'>前台父类新闻</a>", detail);
        // One detail view raises the hit count from its initial 0 to 1.
        Assert.Equal("1", site.Sql($"select looknumber from news where id={b}"));
    }

    [Fact]
    public void NewsDetailTemplateIsTheItemsElseTheCategorysElseTheTempletRows()
    {
        // Template files go under templet/default in the web root; kzmb stores them as site paths
        // starting with /templet/default.
        string dir = Path.Combine(site.WebRoot, "templet", "default");
        File.WriteAllText(Path.Combine(dir, "front-item.html"), "ITEMTPL {$title}");
        File.WriteAllText(Path.Combine(dir, "front-sort.html"), "SORTTPL {$title}");
        string withTpl = Sort("news", "前台模板类", kzmb: "/templet/default/front-sort.html"), plain = Sort("news", "前台普通类");
        var client = site.NewClient();
        // Precedence: the item's own kzmb wins over its category's; an item without kzmb in a
        // templated category uses the category template; an item in a plain category falls back to
        // the default detail template, which renders the title in an h1.
        Assert.Contains("ITEMTPL 前台自带模板", client.Get($"/news-{Item("news", withTpl, "前台自带模板", "/templet/default/front-item.html")}.aspx"));
        Assert.Contains("SORTTPL 前台分类模板", client.Get($"/news-{Item("news", withTpl, "前台分类模板")}.aspx"));
        Assert.Contains("<h1>前台总模板</h1>", client.Get($"/news-{Item("news", plain, "前台总模板")}.aspx"));
    }

    [Fact]
    public void ProductDownAndJobListTheirCategoriesWithChildrenAndShowTheDetailWithItsLink()
    {
        // What each kind's detail must contain: product shows an order link carrying the item
        // name, down shows the item content, and job shows the apply link.
        var links = new Dictionary<string, string> { ["product"] = "/user/buy.aspx?action=dg&name=前台条目product", ["down"] = "前台条目down内容", ["job"] = "/user/job.aspx?action=yp" };
        foreach (string kind in links.Keys)
        {
            string top = Sort(kind, "前台父类" + kind), child = Sort(kind, "前台子类" + kind, top);
            string id = Item(kind, child, "前台条目" + kind);
            var client = site.NewClient();
            // The item sits in the child category yet is listed on the parent's category page and
            // on the unfiltered list.
            Assert.Contains($"{kind}-{id}.aspx", client.Get($"/{kind}sort-{top}.aspx"));
            Assert.Contains($"{kind}-{id}.aspx", client.Get($"/{kind}.aspx"));
            string detail = client.Get($"/{kind}-{id}.aspx");
            Assert.Contains($"<title>前台条目{kind}</title>", detail);
            Assert.Contains(links[kind], detail);
            Assert.Equal("1", site.Sql($"select looknumber from {kind} where id={id}"));
        }
    }

    [Fact]
    public void ACategoryAboveTheMembersLevelRefusesTheDetailWithoutShowingOrCountingIt()
    {
        // low gets the default level 2 and high level 3; ended comes from high through
        // SessionEnded and is expected to be refused like low.
        var low = Member("前台低级会员");
        var high = Member("前台高级会员", 3);
        var ended = high.SessionEnded();
        foreach (string kind in Kinds)
        {
            // The category requires level 3, so only high may open the item.
            string id = Item(kind, Sort(kind, "前台会员类" + kind, qx: 3), "前台会员条目" + kind);
            foreach (var refusedClient in new[] { low, ended })
            {
                string refused = refusedClient.Get($"/{kind}-{id}.aspx");
                Assert.Contains("对不起，你没有浏览该页面的权限！", refused);
                Assert.DoesNotContain("前台会员条目" + kind, refused);
            }
            // Refused requests leave the hit count at 0.
            Assert.Equal("0", site.Sql($"select looknumber from {kind} where id={id}"));
            Assert.Contains($"<title>前台会员条目{kind}</title>", high.Get($"/{kind}-{id}.aspx"));
        }
    }

    [Fact]
    public void CommentsKeepTheGuestsTypedNameAndTheMembersNameAndRefuseGuestsWhenAnonymousIsOff()
    {
        var member = Member("前台评论会员");
        foreach (string kind in Kinds)
        {
            string id = Item(kind, Sort(kind, "前台评论类" + kind), "前台评论条目" + kind);
            var guest = site.NewClient();
            // A guest's comment form asks for a name.
            Assert.Contains("name=\"name\"", guest.Get($"/{kind}.aspx?action=pl&wzid={id}"));
            // The query string names the empty keys name, content and id alongside the real id;
            // the posted form supplies the name and content values.
            Assert.Contains("评论成功", guest.Post($"/{kind}.aspx?action=xrpl&name&content&id={id}", new Dictionary<string, string> { ["name"] = "前台访客", ["content"] = "访客说" + kind }));
            // pinglun stores the kind in sf and the item id in bh; a guest's row keeps the typed
            // name.
            Assert.Equal("前台访客", site.Sql($"select user from pinglun where sf='{kind}' and bh='{id}' and content='访客说{kind}'"));
            // A member's form shows the username instead of a name field, and a post without name
            // stores the member's name.
            Assert.Contains("用户名：前台评论会员", member.Get($"/{kind}.aspx?action=pl&wzid={id}"));
            Assert.Contains("评论成功", member.Post($"/{kind}.aspx?action=xrpl&name&content&id={id}", new Dictionary<string, string> { ["content"] = "会员说" + kind }));
            Assert.Equal("前台评论会员", site.Sql($"select user from pinglun where sf='{kind}' and bh='{id}' and content='会员说{kind}'"));
            Assert.Contains("会员说" + kind, guest.Get($"/{kind}-{id}.aspx"));
            // The comment "1 < 2" must come back HTML-encoded on the detail page.
            guest.Post($"/{kind}.aspx?action=xrpl&name&content&id={id}", new Dictionary<string, string> { ["name"] = "前台访客", ["content"] = "1 < 2" });
            Assert.Contains("1 &lt; 2", guest.Get($"/{kind}-{id}.aspx"));
        }
        // With WithData("news", 16, "no"), a guest's post is answered with the anonymous-comment
        // refusal and no row is stored. The form is fetched first, as in the other comment flows.
        site.WithData("news", 16, "no", () =>
        {
            var guest = site.NewClient();
            guest.Get("/news.aspx?action=pl&wzid=1");
            Assert.Contains("系统禁止匿名留言", guest.Post("/news.aspx?action=xrpl&name&content&id=1", new Dictionary<string, string> { ["name"] = "x", ["content"] = "前台禁止匿名" }));
            Assert.Equal("0", site.Sql("select count(*) from pinglun where content='前台禁止匿名'"));
        });
    }

    [Fact]
    public void EnglishNewsListsInPictureModesShowTheEnglishTitles()
    {
        string sort = Sort("news", "前台图片类");
        Item("news", sort, "前台图片新闻");
        foreach (string mode in new[] { "2", "3" })
        {
            // Both picture list modes, "2" and "3", must show the English title when action=en is
            // given.
            site.WithData("news", 1, mode, () => Assert.Contains("前台图片新闻EN", site.NewClient().Get($"/news.aspx?sortid={sort}&action=en")));
        }
    }

    [Fact]
    public void NoticeShowsOneNoticeAndCountsTheHit()
    {
        // A notice row has no category; its detail page shows the title in an h1 and counts the
        // view.
        string id = site.Sql("insert into placard (titlel, content, sj, admin, kzmb) values ('前台公告', '前台公告内容', '2026-3-5 20:04:09', 'admin', ''); select last_insert_rowid()");
        string page = site.NewClient().Get($"/placard-{id}.aspx");
        Assert.Contains("<h1>前台公告</h1>", page);
        Assert.Contains("前台公告内容", page);
        Assert.Equal("1", site.Sql($"select looknumber from placard where id={id}"));
    }

    [Fact]
    public void SearchFindsNewsAndProductsByTheFormsColumnsAndPagesThroughSearchpageLinks()
    {
        // This news item has sortid 0, so the "all" category search still has to find it.
        string news = Item("news", "0", "前台搜索新闻");
        string sort = Sort("product", "前台搜索类");
        string product = Item("product", sort, "前台搜索产品");
        var client = site.NewClient();
        string home = client.Get("/default.aspx");
        // The home search form offers the content column labelled 产品简介 and no synopsis column.
        Assert.Contains("<option value='content'>产品简介</option>", home);
        Assert.DoesNotContain("synopsis", home);
        // The search searches the titlel column across all categories; its result carries a pager
        // option that points to searchpage-1.aspx.
        string found = client.Post("/search.aspx?action=news&newssort&title&newstext", new Dictionary<string, string> { ["newssort"] = "all", ["title"] = "titlel", ["newstext"] = "前台搜索新闻" });
        Assert.Contains($"news-{news}.aspx", found);
        Assert.Contains("<option value='searchpage-1.aspx'>1</option>", found);
        // A product search on the same client replaces the stored results, so searchpage-1.aspx
        // then lists the product.
        found = client.Post("/search.aspx?action=product&productsort&name&producttext", new Dictionary<string, string> { ["productsort"] = sort, ["name"] = "content", ["producttext"] = "前台搜索产品内容" });
        Assert.Contains($"product-{product}.aspx", found);
        Assert.Contains($"product-{product}.aspx", client.Get("/searchpage-1.aspx"));
        var fresh = site.NewClient();
        // A client that never searched can still request a search page and gets 200 OK.
        fresh.Get("/searchpage-2.aspx");
        Assert.Equal(HttpStatusCode.OK, fresh.Last.StatusCode);
        // After searching, the guest comment form still asks for a name.
        Assert.Contains("name=\"name\"", client.Get($"/news.aspx?action=pl&wzid={news}"));
    }

    [Fact]
    public void ContentPageUsesItsOwnTemplateElseTheShareTemplateAndCountsTheHit()
    {
        // front-own uses its own template through kzmb; front-plain has an empty kzmb and falls
        // back to the default page, which puts the name in an h1.
        File.WriteAllText(Path.Combine(site.WebRoot, "templet", "default", "front-share.html"), "OWNTPL {$title} {$content}");
        site.Sql("insert into share (url, name, content, sj, admin, kzmb) values ('front-own', '前台自有页', '自有内容', '2026-3-5 20:04:09', 'admin', '/templet/default/front-share.html'), ('front-plain', '前台普通页', '普通内容', '2026-3-5 20:04:09', 'admin', '')");
        var client = site.NewClient();
        Assert.Contains("OWNTPL 前台自有页 自有内容", client.Get("/share.aspx?page=front-own"));
        string plain = client.Get("/share.aspx?page=front-plain");
        Assert.Contains("<h1>前台普通页</h1>", plain);
        Assert.Contains("普通内容", plain);
        Assert.Equal("1", site.Sql("select looknumber from share where url='front-plain'"));
    }

    [Fact]
    public void GuestbookHoldsGuestMessagesForApprovalListsMembersMessagesAndPages()
    {
        var guest = site.NewClient();
        Assert.Contains("留言成功", guest.Post("/leaveword.aspx?action=nm&name&titlel&content", new Dictionary<string, string> { ["name"] = "前台留言访客", ["titlel"] = "访客主题", ["content"] = "前台访客留言" }));
        // Sql joins multiple columns with "|": a guest's message is stored with state "no" and is
        // kept off the public list.
        Assert.Equal("前台留言访客|no", site.Sql("select user, state from leaveword where content='前台访客留言'"));
        var member = Member("前台留言会员");
        Assert.Contains("留言成功", member.Post("/leaveword.aspx?action=nm&name&titlel&content", new Dictionary<string, string> { ["titlel"] = "会员主题", ["content"] = "前台会员留言" }));
        // A member's message is stored under the member's name with state "yes" and is listed at
        // once.
        Assert.Equal("前台留言会员|yes", site.Sql("select user, state from leaveword where content='前台会员留言'"));
        string list = guest.Get("/leaveword.aspx");
        Assert.Contains("前台会员留言", list);
        Assert.DoesNotContain("前台访客留言", list);
        Assert.Contains("在线留言", list);
        // Two approved messages share one timestamp; under this WithData the later-inserted one is
        // on page one and the earlier one on page two.
        site.Sql("insert into leaveword (titlel, content, sj, user, state) values ('t', '前台较早留言', '2026-3-5 20:04:09', 'u', 'yes'), ('t', '前台较晚留言', '2026-3-5 20:04:09', 'u', 'yes')");
        site.WithData("leaveword", 1, "1", () =>
        {
            Assert.Contains("前台较晚留言", guest.Get("/leavewordpage-1.aspx"));
            Assert.Contains("前台较早留言", guest.Get("/leavewordpage-2.aspx"));
        });
        // With WithData("leaveword", 0, "no"), the guestbook page no longer shows 在线留言.
        site.WithData("leaveword", 0, "no", () => Assert.DoesNotContain("在线留言", guest.Get("/leaveword.aspx")));
    }

    [Fact]
    public void SurveyVotesAndShowsTheCounts()
    {
        // Relies on seed survey row 3, labelled 朋友介绍; its count is read first so the test does not
        // depend on earlier votes.
        int before = int.Parse(site.Sql("select number from survey where id=3"));
        var client = site.NewClient();
        Assert.Contains("<form action='?action=addsurvey&tp'", client.Get("/Default.aspx"));
        Assert.Contains("投票成功", client.Post("/Default.aspx?action=addsurvey&tp", new Dictionary<string, string> { ["tp"] = "3" }));
        Assert.Equal((before + 1).ToString(), site.Sql("select number from survey where id=3"));
        Assert.Contains($"<td>朋友介绍</td><td>{before + 1}票</td>", client.Get("/Default.aspx?action=looksurvey"));
        // A post with no option selected gets the prompt to choose one.
        Assert.Contains("请选择投票项", client.Post("/Default.aspx?action=addsurvey&tp", new Dictionary<string, string>()));
    }

    [Fact]
    public async Task MemberLoginFromTheTemplateOpensTheUserCentreAndRefusesAWrongPassword()
    {
        AddMember("前台登录会员", 2);
        var client = site.NewClient();
        // A separate HttpClient shares client's cookie container and does not follow redirects, so
        // the Location header can be checked while client keeps the new session.
        using var http = new HttpClient(new HttpClientHandler { CookieContainer = client.Cookies, AllowAutoRedirect = false });
        // The password is sent as PASS123, while the stored hash is of pass123, and the login is
        // still expected to succeed.
        var answer = await http.PostAsync(site.Url("/default.aspx?action=dl"), new FormUrlEncodedContent(new Dictionary<string, string> { ["name"] = "前台登录会员", ["password"] = "PASS123" }));
        Assert.EndsWith("/user/index.aspx", answer.Headers.Location.ToString());
        Assert.Contains("前台登录会员", client.Get("/user/indexleft.aspx"));
        // The user centre reports 0 earlier logins for a fresh member.
        Assert.Contains("已经登陆：0次", client.Get("/user/login.aspx"));
        Assert.Contains("用户名：前台登录会员", client.Get("/news.aspx?action=pl&wzid=1"));
        Assert.Contains("用户名或密码错误", site.NewClient().Post("/default.aspx?action=dl", new Dictionary<string, string> { ["name"] = "前台登录会员", ["password"] = "wrong" }));
    }

    [Fact]
    public void LinksPageListsFortyLinksAPageNewestFirst()
    {
        // A recursive CTE inserts 41 links numbered 1 to 41.
        site.Sql("with recursive n(i) as (select 1 union all select i + 1 from n where i < 41) insert into weburl (url_url) select 'http://front-link.example/' || i from n");
        var client = site.NewClient();
        string first = client.Get("/weburl.aspx");
        // The trailing quote keeps "/1\"" from matching /11 or /41. Page one holds 41 down to 2,
        // forty links, newest first; link 1 appears only through asc_page=2.
        Assert.Contains("front-link.example/41\"", first);
        Assert.Contains("front-link.example/2\"", first);
        Assert.DoesNotContain("front-link.example/1\"", first);
        Assert.Contains("front-link.example/1\"", client.Get("/weburl.aspx?asc_page=2"));
    }

    [Fact]
    public void LanguageActionsSwitchEveryFrontPageAndTraditionalOnSearchKeepsLaterPagesWorking()
    {
        // enname gives the content page an English title for action=en.
        site.Sql("insert into share (url, name, enname, sj, admin, kzmb) values ('front-lang', '前台语言页', 'Front language page', '2026-3-5 20:04:09', 'admin', '')");
        var titles = new Dictionary<string, (string en, string cn)>
        {
            ["/news.aspx"] = ("newsList", "新闻中心"), ["/product.aspx"] = ("productList", "产品中心"), ["/down.aspx"] = ("downList", "下载中心"),
            ["/job.aspx"] = ("jobList", "招聘中心"), ["/leaveword.aspx"] = ("LeaveWord", "留言反馈"), ["/share.aspx?page=front-lang"] = ("Front language page", "前台语言页"),
        };
        foreach (var page in titles)
        {
            var client = site.NewClient();
            // action is appended with & when the URL already has a query and with ? otherwise.
            string sep = page.Key.Contains('?') ? "&" : "?";
            Assert.Contains($"<title>{page.Value.en}</title>", client.Get(page.Key + sep + "action=en"));
            Assert.Contains($"<title>{page.Value.cn}</title>", client.Get(page.Key + sep + "action=cn"));
        }
        var traditional = site.NewClient();
        // After search.aspx?action=ft on this client, the news list must still render with the
        // title 新闻中心.
        traditional.Get("/search.aspx?action=ft");
        Assert.Contains("<title>新闻中心</title>", traditional.Get("/news.aspx"));
    }
}
