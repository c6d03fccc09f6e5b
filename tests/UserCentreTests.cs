/*
 * Exercises the member pages under /user/ as visitors would. Each test registers its own members,
 * with names no other test uses, through Member, whose client is then logged in. Tests use Post
 * for the template actions and PostBack for the WebForms pages. Results are checked both in the
 * returned HTML and straight in the database through the fixture's sqlite3 helper, which also
 * seeds replies, states, job sorts and extra rows for paging. Ownership is tested by having a
 * second member act on another's row and confirming it survives. Paging is tested by posting the
 * grid's Page$2 event back.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

using static Site.Tests.Forms;

namespace Site.Tests;

/// <summary>The user centre under /user/: registration, login and frames, orders, job applications, guestbook entries, messages.</summary>
[Collection("site")]
public class UserCentreTests
{
    private readonly SiteFixture site;

    public UserCentreTests(SiteFixture site) => this.site = site;

    /// <summary>Registers through the template page's form (action=regg); the client is then logged in.</summary>
    private Client Member(string name, string password = "pw", string question = "q", string answer = "a")
    {
        // A fresh client per member keeps each member's cookies apart. The regg action both
        // creates the row and sets the login cookies the callers rely on.
        var client = site.NewClient();
        Assert.Contains("注册成功", client.Post("/user/user.aspx?action=regg", F("name", name, "password", password, "passwordtwo", password, "question", question, "result", answer, "sex", "男")));
        return client;
    }

    /// <summary>
    /// Posts to the login box's dl action. Success answers with a script that moves the parent
    /// frame to /default.aspx, and a bad name or password answers with the error text.
    /// </summary>
    private static string Login(Client client, string name, string password) =>
        client.Post("/user/login.aspx?action=dl&name&password", F("name", name, "password", password));

    [Fact]
    public void RegistrationPageIsTheTemplateWithTheFormAndTheServerFormRefusesATakenName()
    {
        var visitor = site.NewClient();
        // A visitor's reg request renders the template page, whose form posts to regg, and no "{$"
        // tag may be left in it.
        string page = visitor.Get("/user/user.aspx?action=reg");
        Assert.Contains("<title>用户注册（*必填）</title>", page);
        Assert.Contains("action=\"/user/user.aspx?action=regg\"", page);
        Assert.DoesNotContain("{$", page);
        var member = Member("注册测试甲");
        // A new member is stored with qx 2 and number 1; number counts logins and the registration
        // itself counts as the first.
        Assert.Equal("注册测试甲|2|1", site.Sql("select name, qx, number from [user] where name='注册测试甲'"));
        // The name cookie holds the name URL-encoded, so it is decoded before comparing.
        Assert.Equal("注册测试甲", WebUtility.UrlDecode(member.Cookie("name")));
        string form = visitor.Get("/user/user.aspx");
        // The plain WebForms page (reguser button) and the template's regg action both refuse a
        // taken name, and the count stays at one.
        Assert.Contains("此用户名已存在", visitor.PostBack("/user/user.aspx", form, F("name", "注册测试甲", "password", "x", "passwordtwo", "x"), "reguser"));
        Assert.Contains("此用户名已存在", visitor.Post("/user/user.aspx?action=regg", F("name", "注册测试甲", "password", "x", "passwordtwo", "x")));
        Assert.Equal("1", site.Sql("select count(*) from [user] where name='注册测试甲'"));
    }

    [Fact]
    public void ForgottenPasswordIsResetAfterTheRightAnswer()
    {
        Member("找回测试乙", "old", "宠物", "猫");
        var visitor = site.NewClient();
        const string url = "/user/user.aspx?action=zh";
        // Each next press moves the form one step: the name first, then the stored question shown,
        // then the answer. The page returned by the question step is posted back for both answer
        // tries.
        string page = visitor.PostBack(url, visitor.Get(url), F("zhname", "找回测试乙"), "next");
        Assert.Contains("value=\"宠物\"", page);
        Assert.Contains("答案不正确", visitor.PostBack(url, page, F("zhda", "狗"), "next"));
        page = visitor.PostBack(url, page, F("zhda", "猫"), "next");
        // xgpassword saves the new password, which a fresh client then logs in with.
        Assert.Contains("修改成功", visitor.PostBack(url, page, F("xmm", "new"), "xgpassword"));
        Assert.Contains("parent.location.href='/default.aspx'", Login(site.NewClient(), "找回测试乙", "new"));
    }

    [Fact]
    public void EditedProfileKeepsItsNewPasswordAndReturnsToTheEditPage()
    {
        var member = Member("资料测试丙", "old");
        const string url = "/user/user.aspx?action=edit";
        string page = member.Get(url);
        Assert.Contains("value=\"资料测试丙\"", page);
        // The name is changed as well, so later asserts look the member up by the new name.
        // Success answers with a script back to the edit page.
        string done = member.PostBack(url, page, F("name", "资料测试丙改", "password", "new", "passwordtwo", "new", "question", "q", "result", "a", "mail", "bing@example.com", "sex", "女"), "edituser");
        Assert.Contains("window.location.href='user.aspx?action=edit'", done);
        Assert.Equal("bing@example.com|女", site.Sql("select mail, sex from [user] where name='资料测试丙改'"));
        // The same client still sees its profile under the new name, and indexmain shows the new
        // mail.
        Assert.Contains("value=\"资料测试丙改\"", member.Get(url));
        Assert.Contains("bing@example.com", member.Get("/user/indexmain.aspx"));
        // The old password fails for the renamed member while the new one works.
        Assert.Contains("用户名或密码错误", Login(site.NewClient(), "资料测试丙改", "old"));
        Assert.Contains("parent.location.href='/default.aspx'", Login(site.NewClient(), "资料测试丙改", "new"));
    }

    [Fact]
    public void LoginCountsGreetsFillsTheFramesAndExitLogsOut()
    {
        Member("登录测试丁", "pw");
        // sortname and mail are set directly so the left and main frames have values to show.
        site.Sql("update [user] set sortname='金牌会员', mail='ding@example.com' where name='登录测试丁'");
        var client = site.NewClient();
        // A failed login sets no name cookie.
        Assert.Contains("用户名或密码错误", Login(client, "登录测试丁", "wrong"));
        Assert.Null(client.Cookie("name"));
        Assert.Contains("parent.location.href='/default.aspx'", Login(client, "登录测试丁", "pw"));
        // A count of 2 is 1 from registration plus this login.
        Assert.Equal("2", site.Sql("select number from [user] where name='登录测试丁'"));
        // Once logged in, the box greets the member, shows the count and links to
        // /user/index.aspx.
        string box = client.Get("/user/login.aspx");
        Assert.Contains("欢迎您：登录测试丁", box);
        Assert.Contains("已经登陆：2次", box);
        Assert.Contains("<a href='/user/index.aspx'", box);
        Assert.Contains("<title>示例企业网站用户管理系统</title>", client.Get("/user/index.aspx"));
        string left = client.Get("/user/indexleft.aspx");
        Assert.Contains("登录测试丁", left);
        Assert.Contains("金牌会员", left);
        Assert.Contains("ding@example.com", client.Get("/user/indexmain.aspx"));
        // exit on the left frame clears the name cookie. After it, the box shows its password form
        // again, and indexmain answers 200 with a script to the home page rather than a redirect.
        client.Get("/user/indexleft.aspx?action=exit");
        Assert.Null(client.Cookie("name"));
        Assert.Contains("name=\"password\"", client.Get("/user/login.aspx"));
        string main = client.Get("/user/indexmain.aspx");
        Assert.Equal(HttpStatusCode.OK, client.Last.StatusCode);
        Assert.StartsWith("<script>location.href='/default.aspx'</script>", main);
    }

    [Fact]
    public void BoxLoginAndRegistrationAreKnownToTheGuestbookAndCommentsUntilExit()
    {
        // A member's client from regg sees its own name in bold on the guestbook instead of the
        // name input; the box login below must give the same result.
        Assert.Contains("<td  style=\"font-weight:bold;\">留言识别甲</td>", Member("留言识别甲").Get("/leaveword.aspx"));
        var client = site.NewClient();
        Assert.Contains("value=\"登陆\"", client.Get("/user/login.aspx"));
        Login(client, "留言识别甲", "pw");
        Assert.Contains("<td  style=\"font-weight:bold;\">留言识别甲</td>", client.Get("/leaveword.aspx"));
        // The name field is posted empty. The entry is still stored under the logged-in member,
        // with state yes.
        Assert.Contains("留言成功", client.Post("/leaveword.aspx?action=nm&name&titlel&content", F("name", "", "titlel", "会员主题", "content", "盒登录会员留言")));
        Assert.Equal("留言识别甲|yes", site.Sql("select user, state from leaveword where content='盒登录会员留言'"));
        // Field 16 of the news data row is set to no only while commenting and restored after. The
        // comment page is requested first on the same client, then the comment is posted to xrpl.
        site.WithData("news", 16, "no", () =>
        {
            client.Get("/news.aspx?action=pl&wzid=1");
            Assert.Contains("评论成功", client.Post("/news.aspx?action=xrpl&name&content&id=1", F("name", "", "content", "盒登录会员评论")));
        });
        Assert.Equal("留言识别甲", site.Sql("select user from pinglun where content='盒登录会员评论'"));
        client.Get("/user/indexleft.aspx?action=exit");
        // After exit, the guestbook shows the name input again, so the member is no longer known.
        Assert.Contains("<input name=\"name\" type=\"text\" id=\"name\"", client.Get("/leaveword.aspx"));
    }

    /// <summary>
    /// Builds the order form. A null name leaves the name field out, as a browser does for the dg
    /// page, whose name box is disabled and so never sent.
    /// </summary>
    private static Dictionary<string, string> Order(string name, string number = "2")
    {
        var order = F("number", number, "incomeaddress", "某路1号", "incomename", "收货人", "incomephone", "123", "explain", "");
        if (name != null)
        {
            order["name"] = name;
        }
        return order;
    }

    [Fact]
    public void OrdersAreAddedEditedListedPagedAndDeletedByTheirOwnerOnly()
    {
        var member = Member("订单测试戊");
        // The add action takes the product name from the form, while dg fills it from the query
        // string.
        Assert.Contains("提交成功", member.PostBack("/user/buy.aspx?action=add", member.Get("/user/buy.aspx?action=add"), Order("订单产品一"), "add"));
        const string dg = "/user/buy.aspx?action=dg&name=订单产品二";
        string page = member.Get(dg);
        Assert.Contains("value=\"订单产品二\" name=\"name\" disabled=\"disabled\"", page);
        member.PostBack(dg, page, Order(null), "add");
        // The dg order is stored under the member with the initial state text.
        Assert.Equal("订单测试戊|等待发货！", site.Sql("select user, state from buy where name='订单产品二'"));
        string id = site.Sql("select id from buy where name='订单产品一'");
        page = member.Get("/user/buy.aspx?action=edit&id=" + id);
        Assert.Contains("value=\"订单产品一\"", page);
        member.PostBack("/user/buy.aspx?action=edit&id=" + id, page, Order("订单产品一", "9"), "edit");
        Assert.Equal("9", site.Sql("select number from buy where id=" + id));
        // Without the session cookie the list no longer shows the member's orders, so the list
        // needs the session and not only the remaining cookies.
        Assert.DoesNotContain("订单产品一", member.SessionEnded().Get("/user/buy.aspx?action=all"));
        // A state of 完成 moves the order from the no list to the yes list.
        site.Sql("update buy set state='完成' where name='订单产品二'");
        Assert.Contains("订单产品二", member.Get("/user/buy.aspx?action=yes"));
        Assert.DoesNotContain("订单产品二", member.Get("/user/buy.aspx?action=no"));
        // Another member's delete leaves the row; only the owner's removes it.
        Member("订单测试己").Get("/user/buy.aspx?action=del&id=" + id);
        Assert.Equal("1", site.Sql("select count(*) from buy where id=" + id));
        member.Get("/user/buy.aspx?action=del&id=" + id);
        Assert.Equal("0", site.Sql("select count(*) from buy where id=" + id));
        // These eleven plus the remaining order need a second grid page. The two-digit names make
        // the page 1 and page 2 checks exact.
        for (int i = 1; i <= 11; i++)
        {
            site.Sql($"insert into buy (name, number, sj, user, state) values ('订单分页{i:00}', '1', '2026-1-1 0:00:00', '订单测试戊', '等待发货！')");
        }
        string all = member.Get("/user/buy.aspx?action=all");
        Assert.DoesNotContain("订单分页11", all);
        // __EVENTTARGET GridView1 with Page$2 is the postback the grid's pager link sends, posted
        // with the first page's hidden fields.
        string second = member.PostBack("/user/buy.aspx?action=all", all, F("__EVENTTARGET", "GridView1", "__EVENTARGUMENT", "Page$2"));
        Assert.Contains("订单分页11", second);
        Assert.DoesNotContain("订单分页01", second);
    }

    [Fact]
    public void JobApplicationsAreTheMembersOwnToListEditAndDelete()
    {
        // A job sort row must exist for the yp form to offer it as an option.
        site.Sql("insert into jobsort (name, attributeid) values ('应聘测试职位', 0)");
        string sort = site.Sql("select id from jobsort where name='应聘测试职位'");
        var member = Member("应聘测试庚");
        const string yp = "/user/job.aspx?action=yp";
        string page = member.Get(yp);
        Assert.Contains($"<option value=\"{sort}\">应聘测试职位</option>", page);
        var form = F("sort", sort, "name", "", "phone", "555", "sex", "男", "matrimony", "未婚", "content", "简历");
        // An empty name is refused. The refused page must list the sort option exactly once, so
        // the postback does not add the options a second time.
        page = member.PostBack(yp, page, form, "add");
        Assert.Contains("姓名不能为空", page);
        Assert.Single(Regex.Matches(page, ">应聘测试职位</option>"));
        form["name"] = "应聘人甲";
        Assert.Contains("恭喜，添加成功", member.PostBack(yp, page, form, "add"));
        string id = site.Sql("select id from userjob where username='应聘测试庚'");
        // A second member's list does not show the first member's application.
        Assert.DoesNotContain("应聘人甲", Member("应聘测试辛").Get("/user/job.aspx?action=all"));
        Assert.Contains("您共有1条应聘信息", member.Get("/user/job.aspx?action=all"));
        // Ten more rows push the member's first application off the first grid page and onto the
        // second.
        for (int i = 1; i <= 10; i++)
        {
            site.Sql($"insert into userjob (sort, name, phone, sj, username) values ({sort}, '应聘分页{i}', '1', '2026-1-1 0:00:00', '应聘测试庚')");
        }
        string all = member.Get("/user/job.aspx?action=all");
        Assert.DoesNotContain("应聘人甲", all);
        Assert.Contains("应聘人甲", member.PostBack("/user/job.aspx?action=all", all, F("__EVENTTARGET", "GridView1", "__EVENTARGUMENT", "Page$2")));
        string edit = "/user/job.aspx?action=edit&id=" + id;
        page = member.Get(edit);
        Assert.Contains("value=\"应聘人甲\"", page);
        form["name"] = "应聘人乙";
        Assert.Contains("恭喜，修改成功", member.PostBack(edit, page, form, "edit"));
        Assert.Equal("应聘人乙", site.Sql("select name from userjob where id=" + id));
        // The owner's del removes the row.
        member.Get("/user/job.aspx?action=del&id=" + id);
        Assert.Equal("0", site.Sql("select count(*) from userjob where id=" + id));
    }

    [Fact]
    public void GuestbookEntriesAreListedByReplyAndEditedAndDeleted()
    {
        var member = Member("留言测试壬");
        const string add = "/user/leaveword.aspx?action=add";
        // Two entries are added. One then gets an admin reply set directly, so hf lists only
        // replied entries and whf only the rest.
        Assert.Contains("发表成功", member.PostBack(add, member.Get(add), F("titlel", "留言主题一", "content", "内容一"), "add"));
        member.PostBack(add, member.Get(add), F("titlel", "留言主题二", "content", "内容二"), "add");
        site.Sql("update leaveword set hfcontent='管理员的回复', hfsj='2026-1-2 0:00:00', hfr='admin' where titlel='留言主题二'");
        string replied = member.Get("/user/leaveword.aspx?action=hf");
        Assert.Contains("管理员的回复", replied);
        Assert.DoesNotContain("留言主题一", replied);
        string waiting = member.Get("/user/leaveword.aspx?action=whf");
        Assert.Contains("留言主题一", waiting);
        Assert.DoesNotContain("留言主题二", waiting);
        // The all action counts both entries, replied or not.
        Assert.Contains("您共发表了2留言", member.Get("/user/leaveword.aspx?action=all"));
        string id = site.Sql("select id from leaveword where titlel='留言主题一'");
        string edit = "/user/leaveword.aspx?action=edit&id=" + id;
        string page = member.Get(edit);
        Assert.Contains("内容一", page);
        Assert.Contains("修改成功", member.PostBack(edit, page, F("titlel", "留言主题一改", "content", "内容一改"), "edit"));
        Assert.Equal("留言主题一改|内容一改", site.Sql("select titlel, content from leaveword where id=" + id));
        // The owner's del removes the row.
        member.Get("/user/leaveword.aspx?action=del&id=" + id);
        Assert.Equal("0", site.Sql("select count(*) from leaveword where id=" + id));
    }

    [Fact]
    public void MessagesBetweenMembersWithChineseNamesAndTheAdmin()
    {
        var sender = Member("短信测试甲");
        var receiver = Member("短信测试乙");
        const string add = "/user/message.aspx?action=add";
        // The recipient list offers the other member but not the sender.
        string page = sender.Get(add);
        Assert.Contains("<option value=\"短信测试乙\">", page);
        Assert.DoesNotContain("<option value=\"短信测试甲\">", page);
        Assert.Contains("发送成功", sender.PostBack(add, page, F("sjr", "短信测试乙", "titlel", "给乙的短信", "content", "正文"), "send"));
        // admin is accepted as a recipient, and the row keeps both the sender and recipient names.
        sender.PostBack(add, sender.Get(add), F("sjr", "admin", "titlel", "给管理员的短信", "content", "正文"), "send");
        Assert.Equal("短信测试甲|admin", site.Sql("select send, income from message where titlel='给管理员的短信'"));
        Assert.Contains("您共发了2条短消息", sender.Get("/user/message.aspx?action=fj"));
        string id = site.Sql("select id from message where titlel='给乙的短信'");
        string edit = "/user/message.aspx?action=edit&id=" + id;
        page = sender.Get(edit);
        // The edit page preselects the current recipient.
        Assert.Contains("<option selected=\"selected\" value=\"短信测试乙\">", page);
        Assert.Contains("修改成功", sender.PostBack(edit, page, F("sjr", "短信测试乙", "titlel", "给乙的短信改", "content", "正文改"), "edit"));
        Assert.Contains("给乙的短信改", receiver.Get("/user/message.aspx?action=sj"));
        // The receiver opening the same edit URL gets the view page, with the sender preselected.
        string read = receiver.Get(edit);
        Assert.Contains("查看短信息", read);
        Assert.Contains("<option selected=\"selected\" value=\"短信测试甲\">", read);
        // A message from admin is inserted directly with send and receive states, and the
        // receiver's view must preselect admin.
        site.Sql("insert into message (titlel, content, sj, send, income, sendzt, incomezt) values ('管理员来信', '正文', '2026-1-1 0:00:00', 'admin', '短信测试乙', '发送', '接收')");
        string adminId = site.Sql("select id from message where titlel='管理员来信'");
        Assert.Contains("<option selected=\"selected\" value=\"admin\">", receiver.Get("/user/message.aspx?action=edit&id=" + adminId));
        receiver.Get("/user/message.aspx?action=sj");
        // Deleting only marks the row: the receiver's delete sets incomezt, and the sender's sets
        // sendzt. The row itself stays, and the sender's sent count drops to one.
        receiver.Get("/user/message.aspx?action=del&id=" + id);
        Assert.Equal("发送|删除", site.Sql("select sendzt, incomezt from message where id=" + id));
        Assert.Contains("给乙的短信改", sender.Get("/user/message.aspx?action=fj"));
        sender.Get("/user/message.aspx?action=del&id=" + id);
        Assert.Equal("删除|删除", site.Sql("select sendzt, incomezt from message where id=" + id));
        Assert.Contains("您共发了1条短消息", sender.Get("/user/message.aspx?action=fj"));
    }
}
