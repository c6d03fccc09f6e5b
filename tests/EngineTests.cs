/*
 * Exercises the template engine end to end. Each test writes rows with raw SQL through the shared
 * SiteFixture, then renders a tag string or requests a page, and asserts on the HTML or the
 * redirect that comes back. Tag arguments are positional, so each test pins down the positions it
 * cares about. Membership in the xUnit "site" collection keeps these tests from running in
 * parallel with the others in it, which matters because they share the fixture's database and find
 * their rows by unique names.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests;

/// <summary>The template engine's tags (valtaria.database), as the home page renders them.</summary>
[Collection("site")]
public class EngineTests
{
    private readonly SiteFixture site;

    public EngineTests(SiteFixture site) => this.site = site;

    [Fact]
    public void ArticleTagReadsHitsFlagThenDateModeAsTheTagBuilderWritesThem()
    {
        site.Sql("insert into news (sortid, titlel, hot, commend, sj, admin, looknumber, spic, yx) values (0, '字段顺序新闻', 'False', 'False', '2026-3-5 20:04:09', 'admin', 98765, '', 0)");
        // The row must show its view count, 98765, and a date cut down to month-day, so the test
        // catches the tag reading the hits flag or the date mode from the wrong argument.
        string page = site.Render("{$article(0,0,False,False,1,1,30,1,False,False,True,2,0,class='x')}");
        Assert.Contains("字段顺序新闻", page);
        Assert.Contains("阅读次数&nbsp;98765", page);
        Assert.Contains("<td class='datetime'>3-5</td>", page);
    }

    [Fact]
    public void JobTagsFilterByCommendAndReadChildCategoriesOfJobsort()
    {
        site.Sql("insert into job (sortid, name, hot, commend, sj, admin, looknumber, spic, yx) values (0, '推荐职位甲', 'False', 'True', '2026-3-5 20:04:09', 'admin', 0, '', 0)");
        // The row is inserted with commend 'True' and the tag's fourth argument is True, so the
        // row must pass the commend filter.
        Assert.Contains("推荐职位甲", site.Render("{$job(0,0,False,True,50,1,30,1,False,False,False,0,0,class='x')}"));

        site.Sql("insert into jobsort (name, attributeid) values ('职位父类', 0)");
        // max(id) reads back the id just given to the parent category, and the child category
        // points to it through attributeid.
        string parent = site.Sql("select max(id) from jobsort");
        site.Sql($"insert into jobsort (name, attributeid) values ('职位子类', {parent})");
        string child = site.Sql("select max(id) from jobsort");
        site.Sql($"insert into job (sortid, name, hot, commend, sj, admin, looknumber, spic, yx) values ({child}, '子类职位', 'False', 'False', '2026-3-5 20:04:09', 'admin', 0, '/UpFile/childjob.jpg', 0)");
        // The job belongs only to the child category, yet jflash is asked for the parent, so its
        // picture appears only if child categories are read.
        Assert.Contains("/UpFile/childjob.jpg", site.Render($"{{$jflash({parent},0,False,False,5,300,200,10)}}"));
    }

    [Fact]
    public void ListTagsWithNoCategoryFilterByHotAndCommendTogether()
    {
        // Each kind gets one row that is both hot and commend and one that is hot only. With True,
        // True the hot-only row must not appear, so the two flags are combined rather than either
        // one sufficing.
        site.Sql("insert into news (sortid, titlel, hot, commend, sj, admin, looknumber, spic, yx) values (0, '热推新闻', 'True', 'True', '2026-3-5 20:04:09', 'admin', 0, '', 0), (0, '只热新闻', 'True', 'False', '2026-3-5 20:04:09', 'admin', 0, '', 0)");
        foreach (string kind in new[] { "product", "down", "job" })
        {
            site.Sql($"insert into {kind} (sortid, name, hot, commend, sj, admin, looknumber, spic, yx) values (0, '热推{kind}', 'True', 'True', '2026-3-5 20:04:09', 'admin', 0, '', 0), (0, '只热{kind}', 'True', 'False', '2026-3-5 20:04:09', 'admin', 0, '', 0)");
        }
        string page = site.Render("{$article(0,0,True,True,10,1,30,1,False,False,True,2,0,class='x')}{$product(0,0,True,True,10,1,30,30,False,False,False,0,0,x)}"
            + "{$down(0,0,True,True,10,1,30,30,False,False,False,0,0,x)}{$job(0,0,True,True,50,1,30,1,False,False,False,0,0,class='x')}");
        foreach (string name in new[] { "新闻", "product", "down", "job" })
        {
            Assert.Contains("热推" + name, page);
            Assert.DoesNotContain("只热" + name, page);
        }
    }

    [Fact]
    public void PicJobTagMapsCountColumnsAndScrollBoxAsTheBuilder()
    {
        site.Sql("insert into job (sortid, name, hot, commend, sj, admin, looknumber, spic, yx) values (0, '图片职位一', 'False', 'False', '2026-3-5 20:04:09', 'admin', 0, '/UpFile/j1.jpg', 0)");
        site.Sql("insert into job (sortid, name, hot, commend, sj, admin, looknumber, spic, yx) values (0, '图片职位二', 'False', 'False', '2026-3-5 20:04:09', 'admin', 0, '/UpFile/j2.jpg', 0)");
        string page = site.Render("{$picjob(0,0,False,False,1,2,30,50,50,0,class='x',style='y',True,left,10,100,200)}");
        // Two pictured jobs exist, but exactly one image may appear.
        Assert.Single(Regex.Matches(page, "src='/UpFile/j[12].jpg"));
        // The trailing 100,200 come out as height 100 and width 200 on the scrolling box.
        Assert.Contains("overflow:hidden;width:200px; height:100px", page);
    }

    [Fact]
    public void ProductFlashCaptionIsEnglishOnTheEnglishSite()
    {
        site.Sql("insert into product (sortid, name, enname, hot, commend, sj, admin, looknumber, spic, yx) values (0, '幻灯产品', 'SlideProduct', 'False', 'False', '2026-3-5 20:04:09', 'admin', 0, '/UpFile/p1.jpg', 0)");
        // The second argument selects the English site, where enname replaces the name.
        string page = site.Render("{$pflash(0,0,False,False,1,300,200,12)}", "en");
        Assert.Contains("SlideProduct", page);
        Assert.DoesNotContain("幻灯产品", page);
        site.Sql("insert into product (sortid, name, hot, commend, sj, admin, looknumber, spic, yx) values (0, '\"引号\"产品', 'False', 'False', '2026-3-5 20:04:09', 'admin', 0, '/UpFile/p2.jpg', 0)");
        // On the default site, a double quote in the name is escaped with a backslash inside the
        // imgtext1 value.
        Assert.Contains("imgtext1=\"\\\"引号\\\"产品", site.Render("{$pflash(0,0,False,False,1,300,200,12)}"));
    }

    [Fact]
    public void LicenceLookupOfAMatchedHostReadsTheAccountItSelects()
    {
        site.Sql("insert into userinfor (girlname, ym2004_username) values ('http://www.license.example/wn.asp?host=127.0.0.1', 'lookupuser')");
        site.Sql("insert into kc_ts (ym2004_username, kc_SS, kc_bdate) values ('lookupuser', 'OK', '2000-1-1 0:00:00')");
        try
        {
            var client = site.NewClient();
            // The page should answer with a redirect whose Location the client records; ?. turns a
            // missing header into a failed assertion on null rather than an exception.
            client.GetBytes("/web/ps.aspx");
            Assert.Equal("/ad/default.aspx", client.Last.Headers.Location?.OriginalString);
        }
        finally
        {
            // The rows are removed even when the assertion fails, so they cannot affect later
            // tests in the collection.
            site.Sql("delete from userinfor where ym2004_username='lookupuser'; delete from kc_ts where ym2004_username='lookupuser'");
        }
    }
}
