/*
 * Tests the admin back end end to end, driving the running site over HTTP and checking the
 * database through SQL. Most tests log in as admin with Admin, fetch a form page, rebuild what a
 * browser would post with Fill, post it back through Submit, and then read rows back with One.
 * Tests share the site fixture, its database and its web root. Rows and files they add are named
 * with an AC4 prefix so they can be found and deleted at the end. Tests that change a `data`
 * setting save the old value first and put it back in a finally block.
 */
using System.Net;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

using static Site.Tests.Forms;

namespace Site.Tests;

/// <summary>Admin back end: login, dashboard, accounts, news/products/downloads/jobs, categories, pictures, static pages, notices, templates.</summary>
[Collection("site")]
public class AdminContentTests
{
    /// <summary>A 40x30 PNG; System.Drawing reads it by its signature, whatever the file name says.</summary>
    private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACgAAAAeCAIAAADRv8uKAAAAK0lEQVR42u3NMQ0AAAgDsCmZfynIQgYcTfo3056IWCwWi8VisVgsFov/xgvk2cL9u/0SgAAAAABJRU5ErkJggg==");

    /// <summary>
    /// Shared by every test class in the "site" collection: one running site, its database and its
    /// web root.
    /// </summary>
    private readonly SiteFixture site;

    public AdminContentTests(SiteFixture site) => this.site = site;

    /// <summary>
    /// Opens a new session and logs in. The assertion fails the test at once if the login page does
    /// not answer with the frame-set redirect to admin.aspx.
    /// </summary>
    private Client Admin(string name = "admin", string password = "admin")
    {
        var client = site.NewClient();
        Assert.Contains("admin.aspx", client.AdminLogin(name, password));
        return client;
    }

    /// <summary>What a browser posts from the page's form (text boxes, text areas, selected options, ticked boxes), changed by fields (null = leave out).</summary>
    private static Dictionary<string, string> Fill(string page, Dictionary<string, string> fields)
    {
        // Built in this order: text and password inputs, ticked checkboxes, textareas, selects,
        // then the overrides from `fields`. A later entry with the same name replaces an earlier
        // one.
        var form = new Dictionary<string, string>();
        // Reads one attribute from a tag and HTML-decodes it. An attribute that is missing gives
        // "", because a failed Match has an empty Groups[1].
        string Attr(string tag, string name) => System.Net.WebUtility.HtmlDecode(Regex.Match(tag, name + "=\"([^\"]*)\"").Groups[1].Value);
        foreach (Match m in Regex.Matches(page, "<input[^>]*>"))
        {
            string type = Attr(m.Value, "type");
            // Disabled inputs, unticked checkboxes and any other input type (hidden, submit,
            // radio) are left out. The "disabled" check is a plain substring test on the whole
            // tag.
            if (!m.Value.Contains("disabled") && (type == "text" || type == "password" || (type == "checkbox" && m.Value.Contains("checked"))))
            {
                // A ticked box is posted as "on", whatever its value attribute says. For example,
                // `<input type="checkbox" name="news" checked="checked">` gives form["news"] =
                // "on".
                form[Attr(m.Value, "name")] = type == "checkbox" ? "on" : Attr(m.Value, "value");
            }
        }
        foreach (Match m in Regex.Matches(page, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
        {
            // Singleline lets the text span several lines. The text is decoded back to what the
            // browser would send.
            form[m.Groups[1].Value] = System.Net.WebUtility.HtmlDecode(m.Groups[2].Value);
        }
        foreach (Match m in Regex.Matches(page, "<select name=\"([^\"]*)\".*?</select>", RegexOptions.Singleline))
        {
            // This only matches pages that write `selected` before `value`. Without a selected
            // option, the first option is posted, which is what a browser does.
            var option = Regex.Match(m.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            option = option.Success ? option : Regex.Match(m.Value, "<option value=\"([^\"]*)\"");
            form[m.Groups[1].Value] = System.Net.WebUtility.HtmlDecode(option.Groups[1].Value);
        }
        foreach (var f in fields)
        {
            if (f.Value == null)
            {
                // Passing null for a field drops it. For a checkbox this is how a test unticks it,
                // for example F("news", null) in the account edit.
                form.Remove(f.Key);
            }
            else
            {
                form[f.Key] = f.Value;
            }
        }
        return form;
    }

    /// <summary>GETs path and posts its form back as a browser would, with fields changed and the button pressed.</summary>
    private static string Submit(Client client, string path, Dictionary<string, string> fields, string button, Dictionary<string, (string, byte[])> files = null)
    {
        // The GET comes first because the post-back needs that page's own form state to be
        // accepted.
        string page = client.Get(path);
        return client.PostBack(path, page, Fill(page, fields), button, files);
    }

    /// <summary>
    /// site.Sql gives rows separated by '\n', with columns joined by '|'. Only the first row is
    /// kept, and a query with no rows gives "".
    /// </summary>
    private string One(string sql) => site.Sql(sql).Split('\n')[0];

    private string AddAdmin(string name, string rights)
    {
        // rights must be exactly 15 comma-separated SQL literals, one for each flag column from
        // configure to tag, in that order. The second literal is the news right. Every account
        // made here has the password "pw".
        site.Sql($"insert into admin (name, password, configure, news, product, down, job, buy, leaveword, message, user, admingl, mail, templet, data, flash, tag, sj, admin) values ('{name}', '{Md5("pw")}', {rights}, '2026-1-1 0:00:00', 'admin')");
        return name;
    }

    /// <summary>
    /// Wrong captcha, wrong password and a captcha replayed after the session ended are all
    /// refused. A good login then sets the templet cookie and opens the frame set and the
    /// dashboard.
    /// </summary>
    [Fact]
    public void LoginRefusesWrongCaptchaOrPasswordThenShowsTitleAndDashboard()
    {
        var client = site.NewClient();
        string page = client.Get("/admin/adminlogin.aspx");
        // Fetching the image sets a new captcha. Its value is also in the CheckCode cookie, which
        // is what is replayed below.
        client.GetBytes("/checkcode.aspx");
        Assert.Contains("验证码错误", client.PostBack("/admin/adminlogin.aspx", page, F("name", "admin", "password", "admin", "validate", "WRONG"), "login"));
        Assert.Contains("用户名或密码错误", client.AdminLogin("admin", "wrong"));
        var ended = client.SessionEnded();
        // ended keeps the cookies but has lost the server session. Even the correct CheckCode
        // value is refused, because the server-side captcha went with the session.
        Assert.Contains("验证码错误", ended.PostBack("/admin/adminlogin.aspx", page, F("name", "admin", "password", "admin", "validate", client.Cookie("CheckCode")), "login"));
        client.Get("/admin/adminmain.aspx");
        // Without a login, the dashboard request ends at the login page after redirects.
        Assert.EndsWith("/admin/adminlogin.aspx", client.Last.RequestMessage.RequestUri.AbsolutePath);
        Assert.Contains("parent.location.href='admin.aspx'", client.AdminLogin());
        Assert.Equal("True", client.Cookie("templet"));
        Assert.Contains("<title>示例企业网站-->", client.Get("/admin/admin.aspx"));
        string main = client.Get("/admin/adminmain.aspx");
        // The dashboard shows the port the site runs on.
        Assert.Contains(">" + site.Port + "<", main);
        Assert.Contains("templet.aspx?action=default&id=", main);
        Assert.Contains("默认模板", main);
    }

    /// <summary>
    /// Follows every link the left frame targets at "main" and checks that each opens with no
    /// server error, no rights refusal and no bounce to the login page.
    /// </summary>
    [Fact]
    public void EveryLinkOfTheMenuFrameOpensItsPage()
    {
        var client = Admin();
        string frames = client.Get("/admin/admin.aspx");
        string menu = client.Get("/admin/" + Regex.Match(frames, "name=\"left\" src=\"([^\"]+)\"").Groups[1].Value);
        Assert.Equal(HttpStatusCode.OK, client.Last.StatusCode);
        var links = Regex.Matches(menu, "<a href=\"([^\"]+)\" target=\"main\">").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
        // A lower bound on the link count, so a menu that failed to render cannot pass with no
        // links.
        Assert.True(links.Count > 80);
        foreach (string link in links)
        {
            string page = client.Get("/admin/" + link);
            Assert.True(client.Last.StatusCode == HttpStatusCode.OK, link + " answered " + client.Last.StatusCode);
            Assert.DoesNotContain("Server Error", page);
            Assert.DoesNotContain("没有此项操作权限", page);
            Assert.DoesNotContain("adminlogin.aspx", client.Last.RequestMessage.RequestUri.AbsolutePath);
        }
    }

    /// <summary>
    /// Covers the account lifecycle: add, duplicate refusal, rights edit, paging of the account
    /// list, a self-service password change, and delete.
    /// </summary>
    [Fact]
    public void AdminAccountsAreAddedListedPagedEditedAndDeletedAndChangeTheirOwnPassword()
    {
        var client = Admin();
        var add = F("name", "AC4acct", "password", "Pw1", "passwordtwo", "Pw1", "news", "on", "admingl", "on");
        Assert.Contains("添加成功", Submit(client, "/admin/alladmin.aspx?action=add", add, "add"));
        Assert.Contains("此用户名已存在", Submit(client, "/admin/alladmin.aspx?action=add", add, "add"));
        string id = One("select id from admin where name='AC4acct'");
        // The stored hash is expected to be that of "pw1" although "Pw1" was typed, so the site
        // must lower-case the password before hashing. The login with "new2" below relies on the
        // same behaviour.
        Assert.Equal(Md5("pw1") + "|True|False", One($"select password, news, product from admin where id={id}"));
        // Dropping news and posting product flips the two rights. The password hash stays
        // unchanged, as the next line checks.
        Assert.Contains("修改成功", Submit(client, $"/admin/alladmin.aspx?action=edit&id={id}", F("news", null, "product", "on"), "edit"));
        Assert.Equal(Md5("pw1") + "|False|True", One($"select password, news, product from admin where id={id}"));
        // Ten more accounts push AC4acct off the first page of the grid.
        for (int i = 0; i < 10; i++)
        {
            AddAdmin("AC4page" + i, string.Join(",", Enumerable.Repeat("'True'", 15)));
        }
        string list = client.Get("/admin/alladmin.aspx?action=alladmin");
        Assert.Contains("AC4page9", list);
        Assert.DoesNotContain("AC4acct", list);
        // A GridView paging event posted back as __EVENTTARGET and __EVENTARGUMENT. It opens page
        // 2, where AC4acct now is.
        Assert.Contains("AC4acct", client.PostBack("/admin/alladmin.aspx?action=alladmin", list, F("__EVENTTARGET", "GridView1", "__EVENTARGUMENT", "Page$2")));
        var own = Admin("AC4acct", "Pw1");
        Assert.Contains("修改成功", Submit(own, "/admin/alladmin.aspx?action=editpassword", F("newpassword", "New2", "newpasswordtwo", "New2"), "editpasswordtwo"));
        Admin("AC4acct", "new2");
        Assert.Contains("删除成功", client.Get($"/admin/alladmin.aspx?action=del&id={id}"));
        site.Sql("delete from admin where name like 'AC4page%'");
        Assert.Equal("", One("select id from admin where name='AC4acct'"));
    }

    /// <summary>
    /// Each row gives the table and category prefix, the title field name (news uses titlel), and
    /// the add and edit button names for one content kind.
    /// </summary>
    [Theory]
    [InlineData("news", "titlel", "addnews", "editnews")]
    [InlineData("product", "name", "addproduct", "editproduct")]
    [InlineData("down", "name", "adddown", "editdown")]
    [InlineData("job", "name", "addjob", "editjob")]
    public void ItemsAreAddedWithAThumbnailListedByPageAndCategoryEditedAndDeleted(string kind, string title, string addButton, string editButton)
    {
        // A top-level category (attributeid 0) made straight in SQL, so the form has a known
        // category to select.
        site.Sql($"insert into {kind}sort (name, enname, attributeid, qx) values ('AC4{kind}类', 'AC4{kind}sort', 0, 1)");
        string sortid = One($"select max(id) from {kind}sort");
        var client = Admin();
        // Posting only the category is refused for an empty field. The refused page must then list
        // the category and the default entry once each, not twice after the post-back.
        string refused = Submit(client, $"/admin/{kind}.aspx?action=add", F("sort", sortid), addButton);
        Assert.Contains("不能为空", refused);
        Assert.Single(Regex.Matches(refused, $">AC4{kind}类~AC4{kind}sort<"));
        Assert.Single(Regex.Matches(refused, "系统默认"));
        var files = new Dictionary<string, (string, byte[])> { ["filepic"] = ("p.jpg", Png) };
        if (kind == "down")
        {
            // Downloads also need an attached file; 22 zero bytes is enough for this.
            files["file"] = ("a.zip", new byte[22]);
        }
        string added = Submit(client, $"/admin/{kind}.aspx?action=add", F("sort", sortid, title, $"AC4{kind}条目", "content", "AC4正文"), addButton, files);
        Assert.Contains("添加成功", added);
        var row = One($"select id, spic from {kind} where {(kind == "news" ? "titlel" : "name")}='AC4{kind}条目'").Split('|');
        // The thumbnail is saved as /UpFile/ followed by a yyyyMMddHHmmss stamp and .jpg. For
        // example, /UpFile/20260101093000.jpg is accepted if that time falls from 5 minutes before
        // now to 1 minute after.
        var stamp = Regex.Match(row[1], @"^/UpFile/(\d{14})\.jpg$");
        Assert.True(stamp.Success, row[1]);
        Assert.InRange(DateTime.ParseExact(stamp.Groups[1].Value, "yyyyMMddHHmmss", CultureInfo.InvariantCulture), DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(1));
        Assert.True(System.IO.File.Exists(Path.Combine(site.WebRoot, "UpFile", stamp.Groups[1].Value + ".jpg")));
        // A client with no login sees the new item on the front site.
        Assert.Contains($"AC4{kind}条目", site.NewClient().Get($"/{kind}.aspx?id={row[0]}"));
        Assert.Contains($"action=edit&id={row[0]}", client.Get($"/admin/{kind}.aspx?action={kind}"));
        Assert.Contains($"action=edit&id={row[0]}", client.Get($"/admin/{kind}.aspx?action=readpage&page=1"));
        // The item must appear in the plain list, in page 1 of the paged list, and in page 1
        // filtered by its category.
        Assert.Contains($"action=edit&id={row[0]}", client.Get($"/admin/{kind}.aspx?action=readpage&page=1&sortid={sortid}"));
        string bySort = client.Get($"/admin/{kind}.aspx?action={kind}sort&sortid={sortid}");
        Assert.Contains($"action=edit&id={row[0]}", bySort);
        Assert.Contains($"{kind}.aspx?action={kind}sort&amp;sortid={sortid}", bySort);
        // The edit posts no new picture, so the category and the thumbnail path must stay as they
        // were.
        Assert.Contains("修改成功", Submit(client, $"/admin/{kind}.aspx?action=edit&id={row[0]}", F(title, $"AC4{kind}改", "content", "AC4正文改"), editButton));
        Assert.Equal($"{sortid}|AC4正文改|{row[1]}", One($"select sortid, content, spic from {kind} where id={row[0]}"));
        Assert.Contains("删除成功", client.Get($"/admin/{kind}.aspx?action=del&id={row[0]}"));
        Assert.Equal("", One($"select id from {kind} where id={row[0]}"));
        site.Sql($"delete from {kind}sort where id={sortid}");
    }

    /// <summary>
    /// With the picwater setting switched on, a news upload gets an S-prefixed JPEG thumbnail, and
    /// an image in the body is replaced by a W-prefixed watermarked copy.
    /// </summary>
    [Fact]
    public void NewsThumbnailAndWatermarkFollowPicwater()
    {
        string saved = One("select [values] from data where name='picwater'");
        // The first value turns thumbnails on. The picture-settings test elsewhere in this
        // document shows that the second value is the width and the later fields hold the text
        // watermark. The whole row is restored in finally.
        site.Sql("update data set [values]='True,120,90,True,True,AC4,Sans,12,#FF0000,1,bottomright,10,10,/image/water.gif,bottomright,10,10' where name='picwater'");
        try
        {
            string upfile = Path.Combine(site.WebRoot, "UpFile");
            // A body image that already exists, so the site has a file to watermark when the news
            // is saved.
            System.IO.File.WriteAllBytes(Path.Combine(upfile, "AC4body.jpg"), Png);
            site.Sql("insert into newssort (name, enname, attributeid, qx) values ('AC4水印类', 'AC4wm', 0, 1)");
            string sortid = One("select max(id) from newssort");
            var client = Admin();
            var fields = F("sort", sortid, "titlel", "AC4水印新闻", "content", "<img src=\"/UpFile/AC4body.jpg\" />", "makewater", "on");
            Assert.Contains("添加成功", Submit(client, "/admin/news.aspx?action=add", fields, "addnews", new() { ["filepic"] = ("p.jpg", Png) }));
            var row = One("select spic, content from news where titlel='AC4水印新闻'").Split('|');
            Assert.Matches(@"^/UpFile/S\d{14}\.jpg$", row[0]);
            byte[] thumb = System.IO.File.ReadAllBytes(site.WebRoot + row[0]);
            // The thumbnail is a real JPEG: its first two bytes are the FF D8 start-of-image
            // marker, although the upload was a PNG.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, thumb.Take(2));
            // The content's image reference is rewritten to the watermarked copy, and that file
            // must exist.
            Assert.Equal("<img src=\"/UpFile/WAC4body.jpg\" />", row[1]);
            Assert.True(System.IO.File.Exists(Path.Combine(upfile, "WAC4body.jpg")));
            site.Sql($"delete from news where titlel='AC4水印新闻'; delete from newssort where id={sortid}");
        }
        finally
        {
            site.Sql($"update data set [values]='{saved}' where name='picwater'");
        }
    }

    /// <summary>
    /// Adds a top category and a child, edits the child without losing its parent, and deletes the
    /// top, which removes the child and the child's news too. It then checks that the product, down
    /// and job category pages work.
    /// </summary>
    [Fact]
    public void CategoriesAreAddedWithChildrenEditedKeepingTheirParentAndDeletedWithTheirItems()
    {
        var client = Admin();
        Assert.Contains("添加成功", Submit(client, "/admin/sort.aspx?action=addnewssort", F("name", "AC4顶类", "enname", "AC4Top", "attribute", "0", "qx", "2"), "add"));
        string top = One("select id from newssort where name='AC4顶类'");
        string tree = client.Get("/admin/sort.aspx?action=newssort");
        Assert.Contains($"sort.aspx?action=addchild&id={top}&attribute=newssort", tree);
        Assert.Contains("此分类已存在", Submit(client, "/admin/sort.aspx?action=addnewssort", F("name", "AC4顶类"), "add"));
        string childPath = $"/admin/sort.aspx?action=addchild&id={top}&attribute=newssort";
        Assert.Contains($"<option selected=\"selected\" value=\"{top}\">", client.Get(childPath));
        // The child form comes preselected with the parent. Posting attribute = top keeps the
        // child under it.
        Assert.Contains("添加成功", Submit(client, childPath, F("name", "AC4子类", "attribute", top), "add"));
        string child = One($"select id from newssort where name='AC4子类' and attributeid={top}");
        Assert.Contains("修改成功", Submit(client, $"/admin/sort.aspx?action=editnewssort&id={child}", F("name", "AC4子类改"), "edit"));
        Assert.Equal($"AC4子类改|{top}", One($"select name, attributeid from newssort where id={child}"));
        // A news row in the child category, so the delete below must also clear items two levels
        // down.
        site.Sql($"insert into news (sortid, sortname, titlel, hot, commend, sj, admin, looknumber, spic, yx) values ({child}, 'AC4子类改', 'AC4子类新闻', 'False', 'False', '2026-1-1 0:00:00', 'admin', 0, '', 0)");
        Assert.Contains("删除成功", client.Get($"/admin/sort.aspx?action=delnewssort&id={top}"));
        // One query checks both that the two categories are gone and that the news is gone.
        Assert.Equal("0|0", One($"select count(*), (select count(*) from news where titlel='AC4子类新闻') from newssort where id in ({top}, {child})"));
        foreach (string kind in new[] { "product", "down", "job" })
        {
            // The add response and the list page are joined, so the edit link passes if either
            // page shows it.
            Assert.Contains($"sort.aspx?action=edit{kind}sort", Submit(client, $"/admin/sort.aspx?action=add{kind}sort", F("name", $"AC4{kind}顶类"), "add") + client.Get($"/admin/sort.aspx?action={kind}sort"));
            site.Sql($"delete from {kind}sort where name='AC4{kind}顶类'");
        }
    }

    /// <summary>
    /// An account lacking only the news right is refused on news category pages but allowed on
    /// product and job category pages.
    /// </summary>
    [Fact]
    public void SortPagesCheckOnlyTheRightOfTheRequestedKind()
    {
        AddAdmin("AC4nonews", "'True','False','True','True','True','True','True','True','True','True','True','True','True','True','True'");
        try
        {
            var client = Admin("AC4nonews", "pw");
            Assert.Contains("没有此项操作权限", client.Get("/admin/sort.aspx?action=newssort"));
            Assert.Contains("没有此项操作权限", client.Get("/admin/sort.aspx?action=addchild&id=1&attribute=newssort"));
            string products = client.Get("/admin/sort.aspx?action=productsort");
            Assert.DoesNotContain("没有此项操作权限", products);
            Assert.Contains("产品分类列表", products);
            Assert.DoesNotContain("没有此项操作权限", client.Get("/admin/sort.aspx?action=addchild&id=1&attribute=jobsort"));
        }
        finally
        {
            site.Sql("delete from admin where name='AC4nonews'");
        }
    }

    /// <summary>
    /// An account lacking only the news right is refused on the news list settings but shown the
    /// product list settings.
    /// </summary>
    [Fact]
    public void ListSettingsRefuseOnlyTheKindWhoseRightIsMissing()
    {
        AddAdmin("AC4nolist", "'True','False'," + string.Join(",", Enumerable.Repeat("'True'", 13)));
        try
        {
            var client = Admin("AC4nolist", "pw");
            // The refusal is a bare script alert at the start of the response, not a rendered
            // page.
            Assert.StartsWith("<script>alert('没有此项操作权限", client.Get("/admin/list.aspx?action=news"));
            string page = client.Get("/admin/list.aspx?action=product");
            Assert.DoesNotContain("没有此项操作权限", page);
            Assert.Contains("产品参数设置", page);
        }
        finally
        {
            site.Sql("delete from admin where name='AC4nolist'");
        }
    }

    /// <summary>
    /// Pictures: an upload from a browser whose session has ended is refused without writing a
    /// file. It then covers add with a size, edit, download-address generation, paging over 60
    /// pictures, and delete.
    /// </summary>
    [Fact]
    public void PicturesAreAddedListedByPageEditedWithTheirSizeDeletedAndTheirAddressesListed()
    {
        site.Sql("insert into picsort (name, attributeid) values ('AC4图类', 0)");
        string sortid = One("select max(id) from picsort");
        var client = Admin();
        string form = client.Get("/admin/pic.aspx?action=add");
        // The UpFile file count before the refused upload. An equal count afterwards shows that
        // nothing was saved before the rights check.
        int files = Directory.GetFiles(Path.Combine(site.WebRoot, "UpFile")).Length;
        var ended = site.NewClient();
        // ended is a fresh client with no login, posting the form state taken from the logged-in
        // admin's page.
        string refused = ended.PostBack("/admin/pic.aspx?action=add", form, Fill(form, F("sort", sortid, "titlel", "AC4过期", "content", "x")), "addpic", new Dictionary<string, (string, byte[])> { ["filepic"] = ("p.jpg", Png) });
        Assert.Equal(files, Directory.GetFiles(Path.Combine(site.WebRoot, "UpFile")).Length);
        Assert.Contains("没有此项操作权限", refused);
        Assert.Contains("添加成功", Submit(client, "/admin/pic.aspx?action=add", F("sort", sortid, "titlel", "AC4图片", "content", "AC4图文", "sx", "1280×1024"), "addpic", new() { ["filepic"] = ("p.jpg", Png) }));
        string id = One("select id from pic where titlel='AC4图片'");
        Assert.Equal("1280×1024|admin", One($"select sx, admin from pic where id={id}"));
        Assert.Contains("<option selected=\"selected\" value=\"1280×1024\">", client.Get($"/admin/pic.aspx?action=edit&id={id}"));
        Assert.Contains("修改成功", Submit(client, $"/admin/pic.aspx?action=edit&id={id}", F("titlel", "AC4图片改", "sx", "800×600"), "editpic"));
        Assert.Equal("AC4图片改|800×600", One($"select titlel, sx from pic where id={id}"));
        // Generating addresses for the category and the 800×600 size finds exactly the one picture
        // just edited to that size.
        string list = Submit(client, "/admin/picxz.aspx", F("sort", sortid, "SizeDropDown", "800×600"), "sc");
        Assert.Contains("共生成1个图片下载地址", list);
        // A recursive CTE counts 1 to 59 and inserts 59 pictures. With the edited one, the
        // category holds 60.
        site.Sql($"with recursive c(x) as (select 1 union all select x + 1 from c where x < 59) insert into pic (sortid, sortname, titlel, color, font, spic, hot, commend, sj, admin, looknumber, sx) select {sortid}, 'AC4图类', 'AC4批量' || x, '#000000', 'normal', '', 'False', 'False', '2026-1-1 0:00:00', 'admin', 0, '1024×768' from c");
        string first = client.Get($"/admin/pic.aspx?action=pic&sortid={sortid}");
        Assert.Contains("图片总数：60", first);
        // The last-page link points at page 2, so the 60 pictures fit on 2 pages. The
        // earliest-added, edited picture is on page 2.
        Assert.Contains($"pic.aspx?action=pic&page=2&sortid={sortid}\">&nbsp&nbsp尾页", first);
        Assert.Contains("AC4图片改", client.Get($"/admin/pic.aspx?action=pic&page=2&sortid={sortid}"));
        // A page past the end must still answer 200, not an error.
        client.Get($"/admin/pic.aspx?action=pic&page=3&sortid={sortid}");
        Assert.Equal(HttpStatusCode.OK, client.Last.StatusCode);
        Assert.Contains("删除成功", client.Get($"/admin/pic.aspx?action=del&id={id}"));
        Assert.Equal("0", One($"select count(*) from pic where id={id}"));
        site.Sql($"delete from pic where sortid={sortid}; delete from picsort where id={sortid}");
    }

    /// <summary>
    /// Saving the static-page settings changes only the extension and directory fields of the
    /// five-field html row. Generating the home page writes index.ac4 through default.aspx.
    /// </summary>
    [Fact]
    public void StaticSettingsKeepTheRowShapeAndTheHomePageIsGeneratedThroughDefaultAspx()
    {
        string saved = One("select [values] from data where name='html'");
        string index = Path.Combine(site.WebRoot, "index.ac4");
        try
        {
            var client = Admin();
            Assert.Contains("保存成功", Submit(client, "/admin/html.aspx?action=pz", F("CategoryDirBox", "ac4dir", "FileExtensionBox", ".ac4"), "SaveConfigButton"));
            var before = saved.Split(',');
            // Fields 0, 3 and 4 stay as seeded. Field 1 becomes the extension and field 2 the
            // directory.
            Assert.Equal($"{before[0]},.ac4,ac4dir,{before[3]},{before[4]}", One("select [values] from data where name='html'"));
            Assert.Contains("value=\"ac4dir\"", client.Get("/admin/html.aspx?action=pz"));
            string made = Submit(client, "/admin/html.aspx?action=sy", F(), "GenerateIndexButton");
            Assert.Contains($"http://127.0.0.1:{site.Port}/index.ac4", made);
            // The generated file holds the rendered site title, not a template placeholder.
            Assert.Contains("<title>示例企业网站</title>", System.IO.File.ReadAllText(index, Encoding.UTF8));
            Assert.DoesNotContain("正在生成", client.Get("/admin/html.aspx?action=makeid&table=news&sortid=1&id=1"));
        }
        finally
        {
            // Restores the setting and removes the generated file, even when an assertion failed.
            site.Sql($"update data set [values]='{saved}' where name='html'");
            System.IO.File.Delete(index);
        }
    }

    /// <summary>
    /// A notice is added, listed, edited, shown to anonymous visitors and deleted. The edited page
    /// must list the default entry once.
    /// </summary>
    [Fact]
    public void NoticesAreAddedListedEditedShownOnTheSiteAndDeleted()
    {
        var client = Admin();
        Assert.Contains("添加成功", Submit(client, "/admin/placard.aspx?action=add", F("titlel", "AC4公告", "content", "AC4公告正文"), "add"));
        string id = One("select id from placard where titlel='AC4公告'");
        Assert.Contains($"placard.aspx?action=edit&amp;id={id}", client.Get("/admin/placard.aspx?action=all"));
        string edited = Submit(client, $"/admin/placard.aspx?action=edit&id={id}", F("titlel", "AC4公告改"), "edit");
        Assert.Contains("修改成功", edited);
        Assert.Single(Regex.Matches(edited, "系统默认"));
        Assert.Contains("AC4公告改", site.NewClient().Get($"/placard.aspx?id={id}"));
        Assert.Contains("删除成功", client.Get($"/admin/placard.aspx?action=del&id={id}"));
        Assert.Equal("", One($"select id from placard where id={id}"));
    }

    /// <summary>
    /// A second template is added, edited and made the default. Its index file is edited online,
    /// the seed template is made the default again, and the new one is deleted, leaving one
    /// template as at the start.
    /// </summary>
    [Fact]
    public void TemplatesAreAddedEditedMadeDefaultEditedOnlineAndDeletedButNeverTheLast()
    {
        var client = Admin();
        // The seed template is the one whose state holds the default mark.
        string seed = One("select id from templet where state='√'");
        Assert.Equal("1", One("select count(*) from templet"));
        // With only one template, deleting is refused with the message that at least one template
        // must be kept.
        Assert.Contains("最少要保留一个模板", client.Get("/admin/templet.aspx?action=del&id=0"));
        var fields = new Dictionary<string, string> { ["name"] = "AC4模板" };
        // Every template field points at an existing default-template file, so the add passes
        // validation.
        foreach (string f in new[] { "index", "news", "ncontent", "product", "pcontent", "down", "dcontent", "job", "jcontent", "lylist", "share" })
        {
            fields[f] = "/templet/default/" + f + ".html";
        }
        fields["css"] = "/templet/default/style.css";
        Assert.Contains("添加成功", Submit(client, "/admin/templet.aspx?action=add", fields, "addtemplet"));
        string id = One("select id from templet where name='AC4模板'");
        try
        {
            Assert.Contains($"templet.aspx?action=default&amp;id={id}", client.Get("/admin/templet.aspx"));
            Assert.Contains("修改成功", Submit(client, $"/admin/templet.aspx?action=edit&id={id}", F("name", "AC4模板改", "index", "/templet/default/ac4.html"), "edittemplet"));
            Assert.Contains("设置成功", client.Get($"/admin/templet.aspx?action=default&id={id}"));
            Assert.Equal("√", One($"select state from templet where id={id}"));
            Assert.Equal("", One($"select state from templet where id={seed}"));
            // Written after the edit above pointed index at ac4.html, so the online editor has
            // this file to open.
            System.IO.File.WriteAllText(Path.Combine(site.WebRoot, "templet", "default", "ac4.html"), "<html><body>{$css} AC4原文</body></html>");
            string editor = Submit(client, $"/admin/templet.aspx?action=edit&id={id}", F(), "editindex");
            Assert.Contains("AC4原文", editor);
            // The editor preview replaces {$css} with the template's stylesheet path.
            Assert.Contains("/templet/default/style.css AC4原文", editor);
            string editorPath = client.Last.RequestMessage.RequestUri.PathAndQuery;
            Assert.Contains("保存成功", client.PostBack(editorPath, editor, F("content", "<html><body>AC4新文</body></html>"), "save"));
            // The site may write a byte-order mark before the text, so it is trimmed before
            // comparing.
            Assert.Equal("<html><body>AC4新文</body></html>", System.IO.File.ReadAllText(Path.Combine(site.WebRoot, "templet", "default", "ac4.html")).TrimStart('\uFEFF'));
        }
        finally
        {
            // Runs even on failure, so the seed template is the default again before the next test
            // runs.
            client.Get($"/admin/templet.aspx?action=default&id={seed}");
        }
        Assert.Equal("√", One($"select state from templet where id={seed}"));
        Assert.Contains("删除成功", client.Get($"/admin/templet.aspx?action=del&id={id}"));
        Assert.Equal("1", One("select count(*) from templet"));
    }

    /// <summary>
    /// Extension templates: the page asks anonymous visitors to log in. Once logged in, a template
    /// is added, offered on the news form, edited, edited online and deleted.
    /// </summary>
    [Fact]
    public void ExtensionTemplatesUseTheProgramsTableAndLogin()
    {
        Assert.Contains("检查您的登录状态", site.NewClient().Get("/admin/kztemplet.aspx?bt=Edit"));
        var client = Admin();
        Assert.Contains("添加完毕", Submit(client, "/admin/kztemplet.aspx?bt=Add", F("name", "AC4扩展", "url", "templet/default/ac4kz.html"), "add"));
        string id = One("select id from kztemplet where name='AC4扩展'");
        Assert.Contains($"kztemplet.aspx?bt=EditID&amp;id={id}", client.Get("/admin/kztemplet.aspx?bt=Edit"));
        // The new extension template becomes a choice on the news add form.
        Assert.Contains("<option value=\"templet/default/ac4kz.html\">AC4扩展</option>", client.Get("/admin/news.aspx?action=add"));
        Assert.Contains("修改完毕", Submit(client, $"/admin/kztemplet.aspx?bt=EditID&id={id}", F("name", "AC4扩展改", "url", "templet/default/ac4kz.html"), "edit"));
        Assert.Equal("AC4扩展改|True", One($"select name, jurisdiction from kztemplet where id={id}"));
        string editor = Submit(client, $"/admin/kztemplet.aspx?bt=EditID&id={id}", F(), "onedit");
        // The onedit button redirects to the online editor. The form is then posted back to that
        // redirected address.
        Assert.Contains("bt=onlinetemplet", client.Last.RequestMessage.RequestUri.Query);
        Assert.Contains("操作成功", client.PostBack(client.Last.RequestMessage.RequestUri.PathAndQuery, editor, F("content", "AC4扩展内容"), "save"));
        Assert.Contains("AC4扩展内容", System.IO.File.ReadAllText(Path.Combine(site.WebRoot, "templet", "default", "ac4kz.html")));
        Assert.Contains("没有发现模板文件:templet/default/ac4\\u0027s.html，", client.Get("/admin/kztemplet.aspx?bt=onlinetemplet&filename=templet/default/ac4's.html&page=1"));
        Assert.Contains("操作成功", client.Get($"/admin/kztemplet.aspx?bt=Del&id={id}"));
        Assert.Equal("", One($"select id from kztemplet where id={id}"));
    }

    /// <summary>
    /// The database page refuses anonymous visitors. For the admin it deletes pictures from a
    /// comma-separated id list and runs a typed SQL statement.
    /// </summary>
    [Fact]
    public void DatabasePageNeedsTheAdminLoginThenDeletesPicturesAndRunsSql()
    {
        Assert.Contains("没有此项操作权限", site.NewClient().Get("/admin/DatabaseAdminPage.aspx"));
        // Three pictures in one insert, read back in id order, so ids[0] and ids[1] can be deleted
        // first and ids[2] afterwards.
        site.Sql("insert into pic (sortid, titlel, sj, admin, sx) values (0, 'AC4库图1', '', '', ''), (0, 'AC4库图2', '', '', ''), (0, 'AC4库图3', '', '', '')");
        var ids = site.Sql("select id from pic where titlel like 'AC4库图%' order by id").Split('\n');
        var client = Admin();
        Assert.Contains("删除成功", Submit(client, "/admin/DatabaseAdminPage.aspx", F("PicIdsBox", $"{ids[0]},{ids[1]}"), "DeletePicButton"));
        Assert.Equal("AC4库图3", site.Sql("select titlel from pic where titlel like 'AC4库图%'"));
        Assert.Contains("执行完成", Submit(client, "/admin/DatabaseAdminPage.aspx", F("SqlTextBox", $"delete from pic where id={ids[2]}"), "ExecuteSqlButton"));
        Assert.Equal("", site.Sql("select titlel from pic where titlel like 'AC4库图%'"));
    }
}
