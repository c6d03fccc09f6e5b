/*
 * Requests the site's stand-alone pages under /system/, /admin/, /image/ and /web/ and checks how
 * each one answers. Some redirect a client without their login to a set page, some open freely,
 * and the admin frames change once the admin logs in. File-manager tests first press a button that
 * returns the upload or new-folder form, then post that returned page back through PostBack so its
 * hidden fields go along. The results are then checked directly in the upload folder of the copied
 * web root. The last test logs a member in and passes one of that member's pending rows.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests;

/// <summary>The stand-alone pages of other versions (/system/, admin/file, admin/web, admintop, image/adminleft, web/ps, web/file).</summary>
[Collection("site")]
public class OtherVersionsTests
{
    private readonly SiteFixture site;

    public OtherVersionsTests(SiteFixture site) => this.site = site;

    [Fact]
    public void EachPageAnswersWithItsOwnGateWithoutItsLogin()
    {
        // Maps each page to the path its redirect must point at. Location may be relative, so it
        // is resolved against the site root before its path is compared.
        var redirects = new Dictionary<string, string>
        {
            ["/system/config.aspx"] = "/system/login.aspx",
            ["/system/data.aspx"] = "/system/default.aspx",
            ["/system/dj.aspx"] = "/system/login.aspx",
            ["/system/iis.aspx"] = "/system/login.aspx",
            ["/system/indexleft.aspx"] = "/system/index.html",
            ["/system/indexmain.aspx"] = "/index.aspx",
            ["/system/plmb.aspx"] = "/system/login.aspx",
            ["/system/sj.aspx"] = "/index.aspx",
            ["/system/stylel.aspx"] = "/system/zdxq.aspx",
            ["/system/user.aspx"] = "/login.aspx",
            ["/admin/file.aspx"] = "/admin/login.aspx",
            ["/admin/web.aspx"] = "/admin/login.aspx",
            ["/web/ps.aspx"] = "/ad/default.aspx",
            ["/web/file.aspx"] = "/login.aspx",
        };
        var client = site.NewClient();
        foreach (var page in redirects)
        {
            // GetBytes does not follow redirects, unlike Get, so Last holds the 302 itself rather
            // than the page it points to.
            client.GetBytes(page.Key);
            Assert.True(client.Last.StatusCode == HttpStatusCode.Found, page.Key + " answered " + client.Last.StatusCode);
            Assert.Equal(page.Value, new Uri(new Uri(site.Url("/")), client.Last.Headers.Location).AbsolutePath);
        }
        // These pages answer 200 to a client with no login at all.
        foreach (string open in new[] { "/system/gg.aspx", "/system/index.aspx", "/system/indextop.aspx", "/system/url.aspx" })
        {
            client.GetBytes(open);
            Assert.True(client.Last.StatusCode == HttpStatusCode.OK, open + " answered " + client.Last.StatusCode);
        }
        // dl.aspx answers with a password form rather than a redirect.
        Assert.Contains("name=\"password\"", client.Get("/system/dl.aspx"));
        // With sn, url.aspx redirects to that name as a subdomain of localhost, given as an
        // absolute URL.
        client.GetBytes("/system/url.aspx?sn=shop7");
        Assert.Equal("http://shop7.localhost/", client.Last.Headers.Location.ToString());
    }

    [Fact]
    public void AdminTopShowsItsBannerAndAdminLeftShowsGuestUntilLoginAndLogoutClearsIt()
    {
        var client = site.NewClient();
        // The top frame shows its banner and user label without any login.
        string top = client.Get("/admin/admintop.aspx");
        Assert.Contains("当前用户：", top);
        Assert.Contains("业务中心", top);
        // Before the admin login the left menu shows the guest texts and has no MenuClick('2001'
        // entry; after AdminLogin on the same client, the entry appears.
        string guest = client.Get("/image/adminleft.aspx");
        Assert.Contains("未登录", guest);
        Assert.Contains("游客", guest);
        Assert.DoesNotContain("MenuClick('2001'", guest);
        client.AdminLogin();
        Assert.Contains("MenuClick('2001'", client.Get("/image/adminleft.aspx"));
        // logout=1 answers with a script sending the parent frame to Default.aspx. The next
        // request shows the login has ended, because the menu entry is gone again.
        Assert.Contains("window.parent.location.href = \"Default.aspx\"", client.Get("/image/adminleft.aspx?logout=1"));
        Assert.DoesNotContain("MenuClick('2001'", client.Get("/image/adminleft.aspx"));
    }

    [Fact]
    public void FileManagerUploadsAnAllowedTypeRefusesOthersAndDeletes()
    {
        var client = site.NewClient();
        client.AdminLogin();
        string upload = Path.Combine(site.WebRoot, "upload");
        // Pressing up returns the page with the upload form. That page, not the first one, is
        // posted back with the file, so the post carries the hidden fields of the form that holds
        // fileup.
        string page = client.PostBack("/web/file.aspx", client.Get("/web/file.aspx"), new Dictionary<string, string>(), "up");
        // An .exe is refused with the type message, and nothing is written to the upload folder.
        string answer = client.PostBack("/web/file.aspx", page, new Dictionary<string, string>(), "upfile", new Dictionary<string, (string, byte[])> { ["fileup"] = ("bad7.exe", new byte[] { 1 }) });
        Assert.Contains("类型文件！", answer);
        Assert.False(File.Exists(Path.Combine(upload, "bad7.exe")));
        // A .txt is accepted and written to the web root's upload folder with its bytes unchanged.
        answer = client.PostBack("/web/file.aspx", page, new Dictionary<string, string>(), "upfile", new Dictionary<string, (string, byte[])> { ["fileup"] = ("note7.txt", Encoding.ASCII.GetBytes("hello")) });
        Assert.Contains("上传成功", answer);
        Assert.Equal("hello", File.ReadAllText(Path.Combine(upload, "note7.txt")));
        // The listing gives each file a delete link with its path relative to the upload folder,
        // starting with a slash.
        Assert.Contains("<a href='?seplx=dele1&filename=/note7.txt'>删除</a>", client.Get("/web/file.aspx"));
        Assert.Contains("删除成功", client.Get("/web/file.aspx?seplx=dele1&filename=/note7.txt"));
        Assert.False(File.Exists(Path.Combine(upload, "note7.txt")));
    }

    [Fact]
    public void PicturesThePagesLinkAndTheFileManagersPreviewLinksAreServed()
    {
        var client = site.NewClient();
        // dg.gif is one of the pictures the pages link to; it must be served as a real GIF with
        // status 200.
        Assert.StartsWith("GIF", Encoding.ASCII.GetString(client.GetBytes("/image/dg.gif")));
        Assert.Equal(HttpStatusCode.OK, client.Last.StatusCode);
        client.AdminLogin();
        string page = client.PostBack("/web/file.aspx", client.Get("/web/file.aspx"), new Dictionary<string, string>(), "up");
        client.PostBack("/web/file.aspx", page, new Dictionary<string, string>(), "upfile", new Dictionary<string, (string, byte[])> { ["fileup"] = ("preview8.txt", Encoding.ASCII.GetBytes("seen")) });
        // The preview link is read from the listing rather than built. new Uri needs it to be
        // absolute, and only its path and query are sent because the client adds its own host.
        string link = Regex.Match(client.Get("/web/file.aspx"), "href='([^']*preview8.txt)'>预览</a>").Groups[1].Value;
        Assert.Equal("seen", client.Get(new Uri(link).PathAndQuery));
        Assert.Equal(HttpStatusCode.OK, client.Last.StatusCode);
    }

    [Fact]
    public void FileManagerMakesFoldersBrowsesIntoThemAndUploadsThere()
    {
        var client = site.NewClient();
        client.AdminLogin();
        string upload = Path.Combine(site.WebRoot, "upload");
        // cj returns the new-folder form, and kscj then creates a folder named by the mc field
        // inside the folder being browsed.
        string page = client.PostBack("/web/file.aspx", client.Get("/web/file.aspx"), new Dictionary<string, string>(), "cj");
        client.PostBack("/web/file.aspx", page, new Dictionary<string, string> { ["mc"] = "dir7" }, "kscj");
        Assert.Contains("<a href='?minpath=/dir7'>dir7</a>", client.Get("/web/file.aspx"));
        // minpath selects the folder under upload that the page lists and acts on. Posting back to
        // the same URL keeps that folder for both creating and uploading.
        const string inside = "/web/file.aspx?minpath=/dir7";
        page = client.PostBack(inside, client.Get(inside), new Dictionary<string, string>(), "cj");
        client.PostBack(inside, page, new Dictionary<string, string> { ["mc"] = "sub7" }, "kscj");
        Assert.True(Directory.Exists(Path.Combine(upload, "dir7", "sub7")));
        page = client.PostBack(inside, client.Get(inside), new Dictionary<string, string>(), "up");
        client.PostBack(inside, page, new Dictionary<string, string>(), "upfile", new Dictionary<string, (string, byte[])> { ["fileup"] = ("in7.txt", new byte[] { 65 }) });
        Assert.True(File.Exists(Path.Combine(upload, "dir7", "in7.txt")));
        string listing = client.Get(inside);
        Assert.Contains("<a href='?minpath=/dir7/sub7'>sub7</a>", listing);
        Assert.Contains("filename=/dir7/in7.txt'", listing);
        // A minpath that uses .. to climb above dir7 and upload must get the page's folder error
        // instead of a listing.
        Assert.Contains("文件夹不存在", client.Get("/web/file.aspx?minpath=/dir7/../.."));
    }

    [Fact]
    public void SystemDataListsAMembersPendingRowsAndPassesThem()
    {
        // The password is stored as the same uppercase MD5 hex the site compares against, so the
        // member can log in with the plain text.
        string password = Forms.Md5("member7");
        site.Sql($"insert into [user] (name, password, sortname) values ('sysdata7', '{password}', '')");
        // lmlx 7707 keeps these rows apart from others in the shared database, and data.aspx is
        // asked to list only that lmlx.
        site.Sql("insert into s_new (lmlx, bt, nr) values (7707, '待审新闻七', '正文七')");
        site.Sql("insert into s_job (lmlx, concac, kz) values (7707, '待审职位七', '')");
        // With one matching row, the sqlite3 output is just the id, ready to embed in URLs and
        // SQL.
        string id = site.Sql("select id from s_new where lmlx=7707");
        var client = site.NewClient();
        // The member logs in through the home page's dl action, and data.aspx then accepts those
        // cookies.
        client.Post("/default.aspx?action=dl", new Dictionary<string, string> { ["name"] = "sysdata7", ["password"] = "member7" });
        string list = client.Get("/system/data.aspx?type=new&lmlx=7707");
        Assert.Contains("待审新闻七", list);
        // Each pending row links to its pass action with check=1; the page writes the ampersands
        // HTML-encoded.
        Assert.Contains($"data.aspx?action=none&amp;type=new&amp;id={id}&amp;check=1", list);
        Assert.Contains("待审职位七", client.Get("/system/data.aspx?type=job&lmlx=7707"));
        Assert.Contains("操作成功", client.Get($"/system/data.aspx?action=none&type=new&id={id}&check=1"));
        // After the pass, sqlite3 prints the row's check column as 1.
        Assert.Equal("1", site.Sql($"select [check] from s_new where id={id}"));
    }
}
