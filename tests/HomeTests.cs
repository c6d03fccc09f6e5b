/*
 * Drives the running site through the shared fixture to check the home page in Chinese and
 * English, the static-page switch held in the data table, and the captcha image. Tests seed or
 * change the database through the fixture's sqlite3 helper before requesting pages. The
 * static-page test puts the row back and deletes the generated index afterwards, because every
 * test in the collection shares one running site.
 */
using System.Net;
using Xunit;

namespace Site.Tests;

[Collection("site")]
public class HomeTests
{
    private readonly SiteFixture site;

    public HomeTests(SiteFixture site) => this.site = site;

    [Fact]
    public void HomePageRendersTheActiveTemplateWithEngineTagsInBothLanguages()
    {
        // The inserted news row gives the template a news title to render, so the title attribute
        // assert shows the news tags were filled from the database.
        site.Sql("insert into news (sortid, sortname, titlel, entitlel, hot, commend, sj, admin, looknumber, spic, yx) values (0, '', '首页新闻条目', 'Home news item', 'False', 'False', '2026-3-5 20:04:09', 'admin', 0, '', 0)");
        var client = site.NewClient();
        string cn = client.Get("/default.aspx");
        Assert.Equal(HttpStatusCode.OK, client.Last.StatusCode);
        Assert.Contains("<title>示例企业网站</title>", cn);
        Assert.Contains("content=\"企业,产品,新闻\"", cn);
        Assert.Contains("title=\"首页新闻条目\"", cn);
        Assert.Contains("版权所有 示例企业", cn);
        // A leftover "{$" would be a template tag the engine did not replace.
        Assert.DoesNotContain("{$", cn);
        string en = client.Get("/default.aspx?action=en");
        Assert.Contains("<title>Example Company</title>", en);
        Assert.Contains("Copyright Example Company", en);
        Assert.Contains("How did you find us?", en);
        // The capitalised path together with action=cn checks that the page is also served under
        // that spelling and that Chinese can be chosen again after English on the same client.
        Assert.Contains("<title>示例企业网站</title>", client.Get("/Default.aspx?action=cn"));
    }

    [Fact]
    public void StaticFlagSendsToTheGeneratedIndexOrSaysItIsMissing()
    {
        // The first comma-separated field of the html row turns static mode on. The finally block
        // writes back no, so the other tests still get the dynamic page.
        site.Sql("update data set [values]='yes,.html,cn,en,ft' where name='html'");
        try
        {
            var client = site.NewClient();
            // With static mode on and no index.html in the web root, the page answers with its
            // not-generated text. Once the file exists, it answers with a script that sends the
            // browser there.
            Assert.Contains("你还没有生成静态", client.Get("/default.aspx"));
            File.WriteAllText(Path.Combine(site.WebRoot, "index.html"), "static");
            Assert.Contains("window.location.href='index.html'", client.Get("/default.aspx"));
            // html=yes gets the dynamic page even while static mode is on.
            Assert.Contains("<title>示例企业网站</title>", client.Get("/default.aspx?html=yes"));
            // The ft request comes first on the same client, so the asserts show the English
            // page's markers follow the latest action rather than the earlier one.
            client.Get("/default.aspx?action=ft");
            string english = client.Get("/default.aspx?action=en");
            Assert.Contains("【英文】", english);
            Assert.DoesNotContain("【繁体】", english);
        }
        finally
        {
            site.Sql("update data set [values]='no,.html,cn,en,ft' where name='html'");
            File.Delete(Path.Combine(site.WebRoot, "index.html"));
        }
    }

    [Fact]
    public void CaptchaIsAGifAndSetsTheCheckCodeCookie()
    {
        var client = site.NewClient();
        byte[] gif = client.GetBytes("/checkcode.aspx");
        // Every GIF file begins with the ASCII bytes "GIF8".
        Assert.Equal("GIF8", System.Text.Encoding.ASCII.GetString(gif, 0, 4));
        // AdminLogin reads this cookie back to fill the validate field.
        Assert.False(string.IsNullOrEmpty(client.Cookie("CheckCode")));
    }
}
