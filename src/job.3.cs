/*
 * Renders a job-listing page from database templates. With an id it builds one posting's detail
 * page; otherwise it builds a category list with paging. It also serves a comment form and stores
 * submitted comments. Page_Load first sets the session language, then readkzm and readping load
 * settings into fields that later link and comment code reads, and then it picks a path from the
 * action, id and html request values. Detail and list output build up in the contenthtml and
 * jobhtml fields: readjobid or readjob seeds them from a template, and later methods replace
 * {$...} placeholders in them, so the seeding method must run first.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

public partial class job : System.Web.UI.Page
{
    //页面设计标题首字条
    public string yzm = "";
    public string table = "";
    /// <summary>
    /// Holds the category list page: readjob seeds it from a template, then jobsort, readjoblist
    /// and sort replace its placeholders and Page_Load writes it out; it is null until readjob
    /// runs, so every replacing method depends on that order.
    /// </summary>
    public string jobhtml = null;
    /// <summary>
    /// Holds the single-posting page: readjobid seeds it, then pinglun, replacecontent, up and next
    /// replace placeholders in it before Page_Load passes it through db.alltag and writes it.
    /// </summary>
    public string contenthtml = null;

    //页面的sql条件
    public string sortcondition;
    /// <summary>
    /// Filter and order text appended after select * from job in readjoblist; it starts as a where
    /// clause on sortid, gains one or-term per descendant category through chilsort, and ends with
    /// an order by clause.
    /// </summary>
    public string listcondition;

    //页面选择排序
    public string selectsort;

    //页码数
    public string i;

    //静态后缀名
    public string kzm;

    //中文子目录名
    public string cndirectory;

    //英文子目录名
    public string endirectory;

    //留言状态
    public string plzt;

    //是否游客留言
    public string plsz;

    //分类Id
    public int sortid;

    /// <summary>
    /// Returns the request context's profile cast to DefaultProfile; the cast throws
    /// InvalidCastException if the configured profile is of another type.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// Returns the HttpApplication instance of the current request context.
    /// </summary>
    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    /// <summary>
    /// One database helper per page instance; every method in the page issues its queries through
    /// it.
    /// </summary>
    valtaria.database db = new valtaria.database();

    /// <summary>
    /// Dispatches the request: the comment-form and comment-post actions return early, a request
    /// with id renders one posting, and any other request renders the category list.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // A new session starts as cn; the action values below can then switch it to en or back to
        // cn.
        if (System.Web.HttpContext.Current.Session["language"] == null)
        {
            System.Web.HttpContext.Current.Session["language"] = "cn";
        }
        if (System.Web.HttpContext.Current.Request["action"] == "en")
        {
            System.Web.HttpContext.Current.Session["language"] = "en";
        }
        // action=ft keeps the Chinese template columns but sets the ft session flag, which later
        // routes the final HTML through db.ftzz and makes readkzm take cndirectory from a
        // different index.
        if (System.Web.HttpContext.Current.Request["action"] == "ft")
        {
            System.Web.HttpContext.Current.Session["ft"] = "ft";
            System.Web.HttpContext.Current.Session["language"] = "cn";
        }
        // action=cn overwrites the ft flag, so db.ftzz is no longer applied to later pages of this
        // session.
        if (System.Web.HttpContext.Current.Request["action"] == "cn")
        {
            System.Web.HttpContext.Current.Session["language"] = "cn";
            System.Web.HttpContext.Current.Session["ft"] = "cn";
        }
        // Every link that reads kzm, cndirectory or endirectory is built under this same html=yes
        // check, so those fields are only loaded when they will be used.
        if (System.Web.HttpContext.Current.Request["html"] == "yes")
        {
            readkzm();
        }
        // Runs before any branch because the comment-post branch below reads plsz and pinglun
        // reads plzt; a job values string with fewer than 17 comma-separated entries makes the
        // index inside throw on every request.
        readping();
        // action=pl with wzid serves only the comment form, which the detail page embeds in an
        // iframe; nothing else is written for this request.
        if (Request["action"] == "pl" && Request["wzid"] != null)
        {
            pingluntable();
            // The URL is stored JavaScript-encoded because the anonymous-comment check and xrpl
            // later splice it into a location.href string inside a script tag to send the user
            // back after an error.
            Session["url"] = System.Web.HttpUtility.JavaScriptStringEncode(System.Web.HttpContext.Current.Request.Url.ToString()); 
            return;
        }
        // action=xrpl handles the form post; when plsz is no, a visitor without a session name is
        // refused and sent back to the saved URL instead of reaching xrpl.
        if (Request["action"] == "xrpl")
        {
            if (plsz.ToString() == "no")
            {
                if (Session["name"] == null)
                {
                    Response.Write("<script>alert('对不起！系统禁止匿名留言！')</script>");
                    // Relies on Session url having been set by an earlier action=pl request in
                    // this session; if it is missing, ToString on null throws
                    // NullReferenceException.
                    Response.Write("<script>location.href='" + Session["url"].ToString() + "'</script>");
                    return;
                }
                else
                {
                    xrpl();
                    return;
                }
            }
            else
            {
                xrpl();
                return;
            }
        }
        // Detail path. qx runs first because it can end the response when the visitor's level is
        // below the category's. readjobid must come before every method that calls Replace on
        // contenthtml, and the view count is raised only after replacecontent has already shown
        // the old count.
        if (Request["id"] != null)
        {
            qx();
            readjobid();
            pinglun();
            replacecontent();
            up();
            next();
            addlooknumber();
            // db.alltag runs after all posting placeholders are filled, so it receives the
            // finished posting HTML.
            contenthtml=db.alltag(contenthtml);
            // The ft flag set by action=ft sends the whole page through db.ftzz as the last step
            // before writing.
            if (System.Web.HttpContext.Current.Session["ft"] == "ft")
            {
                contenthtml = db.ftzz(contenthtml);
            }
            Response.Write(contenthtml);
            // A fixed footer table with an external support link follows the page on both the
            // detail and list paths.
            Response.Write("<table align='center' style='font-weight: bold; font-size: 16px;color:#000000;' cellpadding='0' cellspacing='0' border='0'><tr><td><a href='http://www.cms-vendor.example' target='blank'>"+"网站程序所属《示例企业网站管理系统》开发商示例软件提供技术支持"+"</a></td></tr></table>");
        }
        else
        {
            // List path: readjob chooses the template, jobsort fills {$sortmenu} and {$sort}, and
            // readjoblist fills {$list} and {$title}, plus keywords and description for a
            // category; the last two only edit what readjob produced, so this order is required.
            readjob();
            //聚合页面的分类显示父分类
            jobsort();
            //分类列表
            readjoblist();
            if (System.Web.HttpContext.Current.Session["ft"] == "ft")
            {
                jobhtml = db.ftzz(jobhtml);
            }
            Response.Write(jobhtml);
            Response.Write("<table align='center' style='font-weight: bold; font-size: 16px;color:#000000;' cellpadding='0' cellspacing='0' border='0'><tr><td><a href='http://www.cms-vendor.example' target='blank'>"+"网站程序所属《示例企业网站管理系统》开发商示例软件提供技术支持"+"</a></td></tr></table>");
        }
    }
    /// <summary>
    /// Seeds contenthtml by choosing a template in three tiers: the posting's own kzmb, then its
    /// category's kzmb, then the active templet row's jcontent or enjcontent. A posting-level
    /// template uses the css column in both languages; the other tiers use css for cn and encss for
    /// en.
    /// </summary>
    protected void readjobid()
    {
        // The templet row whose state holds the check mark is the active theme; only the first
        // such row is read.
        string templetsql = "select * from templet where state='√'";
        System.Data.OleDb.OleDbDataReader read = db.readsql(templetsql);
        read.Read();
        // int.Parse rejects a non-numeric id with a FormatException before the value reaches the
        // SQL text.
        string jobid = "select * from job where id=" + int.Parse(Request["id"].ToString()) + "";
        System.Data.OleDb.OleDbDataReader jobidread = db.readsql(jobid);
        jobidread.Read();
  

        // A non-blank posting template overrides everything else, and both languages render
        // through it.
        if (jobidread["kzmb"].ToString().Trim() != "")
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                contenthtml = db.templet(jobidread["kzmb"].ToString(),read["css"].ToString());
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                contenthtml = db.templet(jobidread["kzmb"].ToString(),read["css"].ToString());
            }  
        }
        else
        {
            // Fallback: the category named by the posting's sortid is looked up to see whether it
            // has its own template.
            string jobtr = "select * from jobsort where id=" + jobidread["sortid"].ToString() + "";
            System.Data.OleDb.OleDbDataReader jobtread = db.readsql(jobtr);

            jobtread.Read();

            // A category template applies only to cn; en pages in that category still use the
            // templet row's enjcontent with encss.
            if (jobtread["kzmb"].ToString() != "")
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    contenthtml = db.templet(jobtread["kzmb"].ToString(),read["css"].ToString());
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    contenthtml = db.templet(read["enjcontent"].ToString(),read["encss"].ToString());
                }  
            }
            else
            {
                // Neither the posting nor the category supplies a template, so the templet row's
                // default detail templates are used.
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    contenthtml = db.templet(read["jcontent"].ToString(),read["css"].ToString());
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    contenthtml = db.templet(read["enjcontent"].ToString(),read["encss"].ToString());
                }  
            }  
            read.Close();
        }
    }
    /// <summary>
    /// Fills the detail placeholders from the posting row. cn reads the base columns and en reads
    /// the en-prefixed ones, except sj, admin, looknumber and spic, which both share. Each Replace
    /// swaps every occurrence, and a placeholder the template lacks is simply left alone.
    /// </summary>
    protected void replacecontent()
    {
        string replacecontent = "select * from job where id=" + int.Parse(Request["id"]) + "";
        System.Data.OleDb.OleDbDataReader replacecontentread = db.readsql(replacecontent);
        replacecontentread.Read();
        if (System.Web.HttpContext.Current.Session["language"] == "cn")
        {
            contenthtml = contenthtml.Replace("{$keywords}", replacecontentread["keywords"].ToString());
            contenthtml = contenthtml.Replace("{$description}", replacecontentread["description"].ToString());
            // {$title} gets the posting name followed by yzm.
            contenthtml = contenthtml.Replace("{$title}", replacecontentread["name"].ToString()+yzm);
            contenthtml = contenthtml.Replace("{$sj}", replacecontentread["sj"].ToString());
            contenthtml = contenthtml.Replace("{$admin}", replacecontentread["admin"].ToString());
            contenthtml = contenthtml.Replace("{$looknumber}", replacecontentread["looknumber"].ToString());
            contenthtml = contenthtml.Replace("{$name}", replacecontentread["name"].ToString());
            contenthtml = contenthtml.Replace("{$number}", replacecontentread["number"].ToString());
            contenthtml = contenthtml.Replace("{$address}", replacecontentread["address"].ToString());
            contenthtml = contenthtml.Replace("{$play}", replacecontentread["play"].ToString());
            contenthtml = contenthtml.Replace("{$date}", replacecontentread["date"].ToString());
            contenthtml = contenthtml.Replace("{$content}", replacecontentread["content"].ToString());
            // {$job} is replaced only in this cn branch; an English template that contains it
            // keeps the literal placeholder text.
            contenthtml = contenthtml.Replace("{$job}", "<a href='/user/job.aspx?action=yp' target=\"_blank\"><img border='0' src='/image/yp.gif'/></a>");
           
            string spic;
            // An empty spic column falls back to a stock image; the English branch below uses a
            // different stock image.
            if (replacecontentread["spic"].ToString() == "")
            {
                spic = "/image/nopic.gif";
            }
            else
            {
                spic = replacecontentread["spic"].ToString();
            }
            contenthtml = contenthtml.Replace("{$img}", spic);
            // Breadcrumb: a home link, then a dynamic jobsort-{sortid}.aspx link labelled with the
            // row's sortname, then a fixed trailing label; the English branch builds the same
            // Chinese-labelled trail.
            contenthtml = contenthtml.Replace("{$dh}", "<a href='/default.aspx'>首页</a> > <a href='/jobsort-" + replacecontentread["sortid"].ToString() + ".aspx'　> " + replacecontentread["sortname"].ToString() + "</a> > 正文");
        }
        if (System.Web.HttpContext.Current.Session["language"] == "en")
        {
            contenthtml = contenthtml.Replace("{$keywords}", replacecontentread["enkeywords"].ToString());
            contenthtml = contenthtml.Replace("{$description}", replacecontentread["endescription"].ToString());
            contenthtml = contenthtml.Replace("{$title}", replacecontentread["enname"].ToString() + yzm);

            contenthtml = contenthtml.Replace("{$sj}", replacecontentread["sj"].ToString());
            contenthtml = contenthtml.Replace("{$admin}", replacecontentread["admin"].ToString());
            contenthtml = contenthtml.Replace("{$looknumber}", replacecontentread["looknumber"].ToString());

            contenthtml = contenthtml.Replace("{$name}", replacecontentread["enname"].ToString());
            contenthtml = contenthtml.Replace("{$number}", replacecontentread["ennumber"].ToString());
            contenthtml = contenthtml.Replace("{$address}", replacecontentread["enaddress"].ToString());
            contenthtml = contenthtml.Replace("{$play}", replacecontentread["enplay"].ToString());
            contenthtml = contenthtml.Replace("{$date}", replacecontentread["endate"].ToString());
            contenthtml = contenthtml.Replace("{$content}", replacecontentread["encontent"].ToString());
           
            string ennpic;
            if (replacecontentread["spic"].ToString() == "")
            {
                ennpic = "/image/ennopic.gif";
            }
            else
            {
                ennpic = replacecontentread["spic"].ToString();
            }
            contenthtml = contenthtml.Replace("{$img}", ennpic);

            contenthtml = contenthtml.Replace("{$dh}", "<a href='/default.aspx'>首页</a> > <a href='/jobsort-" + replacecontentread["sortid"].ToString() + ".aspx'　> " + replacecontentread["sortname"].ToString() + "</a> > 正文");
        }
        replacecontentread.Close();
    }
    /// <summary>
    /// Seeds jobhtml with the list template. With a sortid, cn uses the category's sortmb if it is
    /// non-blank, while en always takes the templet row's enjob; without one, the templet row's job
    /// or enjob is used. {$dh} becomes a breadcrumb to the category, or a fixed caption when no
    /// category is given.
    /// </summary>
    protected void readjob()
    {
        string templetsql = "select * from templet where state='√'";
        System.Data.OleDb.OleDbDataReader read = db.readsql(templetsql);
        read.Read();
        if (Request["sortid"] != null)
        {
            // int.Parse keeps sortid numeric; a sortid with no matching jobsort row makes the
            // column reads below throw, because the reader has no current row.
            string templetjob = "select * from jobsort where id=" + int.Parse(Request["sortid"]) + "";
            System.Data.OleDb.OleDbDataReader readjob = db.readsql(templetjob);
            readjob.Read();

            if (readjob["sortmb"].ToString() != "")
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    jobhtml = db.templet(readjob["sortmb"].ToString(),read["css"].ToString());
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    jobhtml = db.templet(read["enjob"].ToString(),read["encss"].ToString());
                }    
                jobhtml = jobhtml.Replace("{$dh}", "<a href='/default.aspx'>首页</a> > <a href='/jobsort-" + readjob["id"].ToString() + ".aspx'　> " + readjob["name"].ToString() + "</a> > 正文");
            }
            else
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    jobhtml = db.templet(read["job"].ToString(),read["css"].ToString());
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    jobhtml = db.templet(read["enjob"].ToString(),read["encss"].ToString());
                }
                jobhtml = jobhtml.Replace("{$dh}", "<a href='/default.aspx'>首页</a> > <a href='/jobsort-" + readjob["id"].ToString() + ".aspx'　> " + readjob["name"].ToString() + "</a> > 正文");
            }          
        }
        else
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                jobhtml = db.templet(read["job"].ToString(),read["css"].ToString());
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                jobhtml = db.templet(read["enjob"].ToString(),read["encss"].ToString());
            }  
            jobhtml = jobhtml.Replace("{$dh}", "招聘列表");
        }
        read.Close();
    }
    /// <summary>
    /// Builds the two category menus from the children of the current category, or from top-level
    /// categories with attributeid 0 when no sortid is given. yys becomes one table row with a cell
    /// per category and replaces {$sortmenu}; yy becomes one row per category and replaces {$sort}.
    /// </summary>
    protected void jobsort()
    {
        if (Request["sortid"] == null)
        {
            sortcondition = "where  attributeid=0  ";
        }
        else
        {
            sortcondition = "where  attributeid=" + int.Parse(Request["sortid"]) + "";
        }

        string sort = "select * from jobsort " + sortcondition + "";
        System.Data.OleDb.OleDbDataReader sortread = db.readsql(sort);
        string yys = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr>";
        string yy = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'>";
        // Each category adds a cell to both tables, labelled with name for cn and enname for en;
        // html=yes links point under the static language directory with the kzm suffix, and
        // otherwise to jobsort-{id}.aspx.
        while (sortread.Read())
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")
                {
                    yys = yys + "<td>|<a href='/" + cndirectory + "/" + sortread["id"].ToString() + "/jobsort-" + sortread["id"].ToString() + "" + kzm + "'>" + sortread["name"].ToString() + "</a>|</td>";
                    yy = yy + "<tr><td><a href='/" + cndirectory + "/job/" + sortread["id"].ToString() + "/jobsort-" + sortread["id"].ToString() + "" + kzm + "'>" + sortread["name"].ToString() + "</a></td></tr>";
                }
                else
                {
                    yys = yys + "<td>|<a href='jobsort-" + sortread["id"].ToString() + ".aspx'>" + sortread["name"].ToString() + "</a>|</td>";
                    yy = yy + "<tr><td><a href='jobsort-" + sortread["id"].ToString() + ".aspx'>" + sortread["name"].ToString() + "</a></td></tr>";
                }
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")
                {
                    yys = yys + "<td>|<a href='/" + endirectory + "/job/" + sortread["id"].ToString() + "/jobsort-" + sortread["id"].ToString() + "" + kzm + "'>" + sortread["enname"].ToString() + "</a>|</td>";
                    yy = yy + "<tr><td><a href='/" + endirectory + "/job/" + sortread["id"].ToString() + "/jobsort-" + sortread["id"].ToString() + "" + kzm + "'>" + sortread["enname"].ToString() + "</a></td></tr>";
                }
                else
                {
                    yys = yys + "<td>|<a href='jobsort-" + sortread["id"].ToString() + ".aspx'>" + sortread["enname"].ToString() + "</a>|</td>";
                    yy = yy + "<tr><td><a href='jobsort-" + sortread["id"].ToString() + ".aspx'>" + sortread["enname"].ToString() + "</a></td></tr>";
                }   
            }
            

        }
        yy = yy + "</table>";
        yys = yys + "</tr></table>";

        // yy still equals just its opening and closing tags only when no child category was read;
        // it is then replaced by a single link back to the whole job list. yys has no such
        // fallback and stays an empty row.
        if (yy == "<table class='sort' cellpadding='3' cellsapcing='1' border='0'></table>")
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")
                {
                    yy = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='/" + cndirectory + "/job/job" + kzm + "'>分类结束</a></td></tr></table>";
                }
                else
                {
                    yy = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='/job.aspx'>分类结束</a></td></tr></table>";
                }   
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")
                {
                    yy = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='/" + endirectory + "/job/job" + kzm + "'>Sort End!</a></td></tr></table>";
                }
                else
                {
                    yy = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='job.aspx'>Sort End!</a></td></tr></table>";
                }
            }
        }
        jobhtml = jobhtml.Replace("{$sortmenu}", yys);
        jobhtml = jobhtml.Replace("{$sort}", yy);


        sortread.Close();
    }

    /// <summary>
    /// Renders the posting list into {$list}. It filters on the category and all of its
    /// descendants, appends the ordering chosen in the job data row, and loads every match into a
    /// DataTable. It then renders only the current page's slice in one of three styles, followed by
    /// a pager.
    /// </summary>
    protected void readjoblist()
    {
        if (Request["sortid"] == null)
        {
            listcondition = "";
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                jobhtml = jobhtml.Replace("{$title}", "招聘中心");
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                jobhtml = jobhtml.Replace("{$title}", "jobList");
            }  
        }
        // Session sortid must be set here first: sort() reads it, and the pager's sld reuses it
        // later in this request.
        if (Request["sortid"] != null)
        {
            listcondition = "where sortid=" + int.Parse(Request["sortid"]) + "";
            Session["tj"] = "where sortid=" + int.Parse(Request["sortid"]) + "";
            sortid = int.Parse(Request["sortid"]);
            Session["sortid"] = Request["sortid"];
            // chilsort overwrites the sortid field while it walks the descendants, so sortid no
            // longer holds the requested category once it returns.
            chilsort();
            sort();
        }
        // The job data row holds one comma-separated values string, and every setting below is
        // taken by position, e.g. page from index 4 and yangshi from index 1; the string needs at
        // least 15 entries for these reads.
        string cs = "select * from data where name='job'";
        System.Data.OleDb.OleDbDataReader csread = db.readsql(cs);
        csread.Read();
        //选择排序
        string paixu = csread["values"].ToString().Split(',')[0];

        //每页显示
        string page = csread["values"].ToString().Split(',')[4];

        //新图重的像数
        string wideid = "width='" + csread["values"].ToString().Split(',')[2] + "'";
        // wideid and heightid are complete HTML attributes, so they can be dropped straight into
        // img tags.
        string heightid = "height='" + csread["values"].ToString().Split(',')[3] + "'";

        //列表样式
        string yangshi = csread["values"].ToString().Split(',')[1];

        //是否显示驳批状态
        string bpzt = csread["values"].ToString().Split(',')[12];
        //是否显示发布时间
        string shijian = csread["values"].ToString().Split(',')[11];
        //是否显示发布人
        string admin = csread["values"].ToString().Split(',')[9];
        //是否显示浏览次数
        string looknumber = csread["values"].ToString().Split(',')[10];
        //是否显示分类
        string sortname = csread["values"].ToString().Split(',')[8];
        //滚动产品标题截取的个数
        string jqzf = csread["values"].ToString().Split(',')[6];
        //滚动上下距离
        string geshu = csread["values"].ToString().Split(',')[5];
        //是否显示置顶排序
        string sfzdpx = csread["values"].ToString().Split(',')[7];
        //把图片属性给了图片
        string productimg = csread["values"].ToString().Split(',')[14];
        csread.Close();
        //选择排序
        if (paixu == "0")
        {
            // paixu 0 to 5 orders by id, sj or looknumber, descending and then ascending; 6 to 11
            // repeat those with yx descending first. Any other value adds no order by clause at
            // all.
            listcondition = listcondition + " order by id desc";
        }

        if (paixu == "1")
        {
            listcondition = listcondition + " order by id asc";
        }

        if (paixu == "2")
        {
            listcondition = listcondition + " order by sj desc";
        }

        if (paixu == "3")
        {
            listcondition = listcondition + " order by sj asc";
        }

        if (paixu == "4")
        {
            listcondition = listcondition + " order by looknumber desc";
        }

        if (paixu == "5")
        {
            listcondition = listcondition + " order by looknumber asc";
        }
        //置顶排序
        if (paixu == "6")
        {
            listcondition = listcondition + " order by yx desc , id desc";
        }

        if (paixu == "7")
        {
            listcondition = listcondition + " order by yx desc , id asc";
        }

        if (paixu == "8")
        {
            listcondition = listcondition + " order by yx desc , sj desc";
        }

        if (paixu == "9")
        {
            listcondition = listcondition + " order by yx desc , sj asc";
        }

        if (paixu == "10")
        {
            listcondition = listcondition + " order by yx desc , looknumber desc";
        }

        if (paixu == "11")
        {
            listcondition = listcondition + " order by yx desc , looknumber asc";
        }

        // Example: sortid 3 with one child 5 and paixu 0 gives select * from job where sortid=3 or
        // sortid=5 order by id desc.
        string list = "select * from job " + listcondition + " ";

        DataTable dt = new DataTable();
        // All matching rows are loaded; paging is done in memory by row index over this table.
        dt = db.adaptersql(list).Tables[0];

        //总记录数
        int zjls = dt.Rows.Count;
        //页数
        int pages = zjls / int.Parse(page);
        // pages is the row count divided by the page size, rounded up: 23 rows at 10 per page give
        // 2, plus 1 for the remainder, so 3. A page size of 0 throws DivideByZeroException.
        if (zjls % int.Parse(page) != 0)
        {
            pages = pages + 1;
        }
        int dqy = 1;
        // The requested page is clamped into 1..pages; a non-numeric page value makes int.Parse
        // throw.
        if (Request["page"] != null)
        {
            if (int.Parse(Request["page"].ToString()) < 1)
            {
                dqy = 1;
            }
            else if (int.Parse(Request["page"].ToString()) > pages)
            {
                dqy = pages;
            }
            else
            {
                dqy = int.Parse(Request["page"].ToString());
            }
        }
        if (dqy == 0)
        {
            // With no rows, pages is 0 and a requested page above it was clamped to 0, so page 1
            // is forced here.
            dqy = 1;
        }
        // startid and endid bound the slice: for page 3 of 23 rows at 10 per page, startid is 20
        // and endid drops from 30 to 23.
        int startid = int.Parse(page) * (dqy - 1);
        int endid = startid + int.Parse(page);
        if (endid > zjls)
        {
            endid = zjls;
        }
        // These pieces are declared outside both loops, so a flag that is off leaves its piece
        // empty, and a piece set once, such as targets, stays set for every later row.
        string sj = "";
        string admins = "";
        string looknumbers = "";
        string targets = "";
        string good = "";

        string jobs = "<table class='list' cellpadding='2' cellspacing='1' border='0'>";

        // For styles 1 and 2 this loop appends the rows; for style 3 it only computes the pieces,
        // and the second loop below renders them.
        for (int i = startid; i < endid; i++)
        {

            //判断时间样式是否为0 
            if (shijian == "0")
            {
                sj = "";
            }

            //判断时间样式是否为1 
            if (shijian == "1")
            {
                // Time style 1 keeps the text of sj before its first space; a value with no space
                // makes Substring throw.
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    sj = "<td class='datetime'>发布时间&nbsp;" + dt.Rows[i]["sj"].ToString().Substring(0, dt.Rows[i]["sj"].ToString().IndexOf(" ")) + "</td>";
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    sj = "<td class='datetime'>post&nbsp;" + dt.Rows[i]["sj"].ToString().Substring(0, dt.Rows[i]["sj"].ToString().IndexOf(" ")) + "</td>";
                }
            }

            //判断时间样式是否为2 
            if (shijian == "2")
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    // Time style 2 keeps the text between the first hyphen and the last space,
                    // dropping the leading hyphen-separated part and everything after the last
                    // space.
                    sj = "<td class='datetime'>发布时间&nbsp;" + dt.Rows[i]["sj"].ToString().Substring(dt.Rows[i]["sj"].ToString().IndexOf("-") + 1, dt.Rows[i]["sj"].ToString().LastIndexOf(" ") - dt.Rows[i]["sj"].ToString().IndexOf("-") - 1) + "</td>";
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    sj = "<td class='datetime'>post&nbsp;" + dt.Rows[i]["sj"].ToString().Substring(dt.Rows[i]["sj"].ToString().IndexOf("-") + 1, dt.Rows[i]["sj"].ToString().LastIndexOf(" ") - dt.Rows[i]["sj"].ToString().IndexOf("-") - 1) + "</td>";
                }
            }

            //判断时间样式是否为3 
            if (shijian == "3")
            {

                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    // Time style 3 shows the stored value in full.
                    sj = "<td class='datetime'>发布时间&nbsp;" + dt.Rows[i]["sj"] + "</td>";
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    sj = "<td class='datetime'>Post&nbsp;" + dt.Rows[i]["sj"].ToString() + "</td>";
                }
            }

            //判断管理员是否显示
            if (admin == "True")
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    admins = "<td class='edit'>发布人&nbsp;" + dt.Rows[i]["admin"].ToString() + "</td>";
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    admins = "<td class='edit'>Post&nbsp;" + dt.Rows[i]["admin"].ToString() + "</td>";
                }
            }

            //判断浏览次数是否显示
            if (looknumber == "True")
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    looknumbers = "<td class='looknumber'>浏览次数&nbsp;" + dt.Rows[i]["looknumber"].ToString() + "</td>";
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    looknumbers = "<td class='looknumber'>LookNumber&nbsp;" + dt.Rows[i]["looknumber"].ToString() + "</td>";
                }
            }

            if (bpzt == "1")
            {
                // bpzt 1 makes every link built from then on open in a new window through targets.
                targets = "target='_blank'";
            }
            // The category link is wrapped in brackets; style 2 strips them again when it shows
            // the category on its own line.
            if (sortname == "True")
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")
                    {
                        good = "[<a href='/" + cndirectory + "/job/" + dt.Rows[i]["sortid"].ToString() + "/jobsort-" + dt.Rows[i]["sortid"].ToString() + "" + kzm + "'" + targets + ">" + dt.Rows[i]["sortname"].ToString() + "</a>]";
                    }
                    else
                    {
                        good = "[<a href='jobsort-" + dt.Rows[i]["sortid"].ToString() + ".aspx'" + targets + ">" + dt.Rows[i]["sortname"].ToString() + "</a>]";
                    }  
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")
                    {
                        good = "[<a href='/" + endirectory + "/job/" + dt.Rows[i]["sortid"].ToString() + "/jobsort-" + dt.Rows[i]["sortid"].ToString() + "" + kzm + "'" + targets + ">" + dt.Rows[i]["ensortname"].ToString() + "</a>]";
                    }
                    else
                    {
                        good = "[<a href='jobsort-" + dt.Rows[i]["sortid"].ToString() + ".aspx'" + targets + ">" + dt.Rows[i]["ensortname"].ToString() + "</a>]";
                    }   
                }
                
            }
            if (yangshi == "1")
            {

                // Style 1: one row per posting, holding an icon image named by the sfzdpx setting,
                // the optional category link and the title link, followed by the admin, view-count
                // and time cells.
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")
                    {
                        jobs = jobs + "<tr><td><img style='border:0px;' src='/image/" + sfzdpx + ".gif'/>&nbsp;" + good + "<a href='/" + cndirectory + "/job/job-" + dt.Rows[i]["id"].ToString() + "" + kzm + "'" + targets + " title=" + dt.Rows[i]["name"].ToString() + ">" + dt.Rows[i]["name"].ToString() + "</a></td>" + admins + "" + looknumbers + "" + sj + "</tr>";
                    }
                    else
                    {
                        jobs = jobs + "<tr><td><img style='border:0px;' src='/image/" + sfzdpx + ".gif'/>&nbsp;" + good + "<a href='job-" + dt.Rows[i]["id"].ToString() + ".aspx'" + targets + " title=" + dt.Rows[i]["name"].ToString() + ">" + dt.Rows[i]["name"].ToString() + "</a></td>" + admins + "" + looknumbers + "" + sj + "</tr>";
                    }       
                }
                // English rows are emitted only when both ensortname and enname are non-blank, so
                // postings without English text are skipped and a page can show fewer rows than
                // the page size.
                if (System.Web.HttpContext.Current.Session["language"] == "en" && dt.Rows[i]["ensortname"].ToString().Trim() != "" && dt.Rows[i]["enname"].ToString().Trim() != "")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")
                    {
                        jobs = jobs + "<tr><td><img style='border:0px;' src='/image/" + sfzdpx + ".gif'/>&nbsp;" + good + "<a href='/" + endirectory + "/job/job-" + dt.Rows[i]["id"].ToString() + "" + kzm + "'" + targets + " title=" + dt.Rows[i]["enname"].ToString() + ">" + dt.Rows[i]["enname"].ToString() + "</a></td>" + admins + "" + looknumbers + "" + sj + "</tr>";
                    }
                    else
                    {
                        jobs = jobs + "<tr><td><img style='border:0px;' src='/image/" + sfzdpx + ".gif'/>&nbsp;" + good + "<a href='job-" + dt.Rows[i]["id"].ToString() + ".aspx'" + targets + " title=" + dt.Rows[i]["enname"].ToString() + ">" + dt.Rows[i]["enname"].ToString() + "</a></td>" + admins + "" + looknumbers + "" + sj + "</tr>";
                    }   
                }
               
            }

            if (yangshi == "2")
            {
                // Style 2: a five-row block per posting, with the image spanning all five rows and
                // the title, category, admin, view count and time on separate rows.
                string spic;
                if (dt.Rows[i]["spic"].ToString() == "")
                {
                    spic = "/image/nopic.gif";
                }
                else
                {
                    spic = dt.Rows[i]["spic"].ToString();
                }
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")
                    {
                        // PadRight(100).Remove(n) pads the name with spaces to 100 characters and
                        // keeps the first n: with jqzf 8 the name Sales becomes Sales plus three
                        // spaces, and longer names are cut to 8 characters.
                        jobs = jobs + "<tr><td rowspan='5'><a href='job-" + dt.Rows[i]["id"] + "" + kzm + "' title=" + dt.Rows[i]["name"].ToString() + "><img " + wideid + " " + productimg + " " + heightid + " src='" + spic + "'/></a></td><td><a href='job-" + dt.Rows[i]["id"].ToString() + "" + kzm + "'" + targets + " title=" + dt.Rows[i]["name"].ToString() + ">" + dt.Rows[i]["name"].ToString().PadRight(100).Remove(int.Parse(jqzf)) + "</a></td></tr><tr><td>所属分类：" + good.Replace("[", "").Replace("]", "") + "</td></tr><tr>" + admins + "</tr><tr>" + looknumbers + "</tr><tr>" + sj + "</tr>";
                    }
                    else
                    {
                        jobs = jobs + "<tr><td rowspan='5'><a href='job-" + dt.Rows[i]["id"] + ".aspx' title=" + dt.Rows[i]["name"].ToString() + "><img " + wideid + " " + productimg + " " + heightid + " src='" + spic + "'/></a></td><td><a href='job-" + dt.Rows[i]["id"].ToString() + ".aspx'" + targets + " title=" + dt.Rows[i]["name"].ToString() + ">" + dt.Rows[i]["name"].ToString().PadRight(100).Remove(int.Parse(jqzf)) + "</a></td></tr><tr><td>所属分类：" + good.Replace("[", "").Replace("]", "") + "</td></tr><tr>" + admins + "</tr><tr>" + looknumbers + "</tr><tr>" + sj + "</tr>";
                    }  
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en" && dt.Rows[i]["ensortname"].ToString().Trim() != "" && dt.Rows[i]["enname"].ToString().Trim() != "")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")
                    {
                        jobs = jobs + "<tr><td rowspan='5'><a href='job-" + dt.Rows[i]["id"] + "" + kzm + "' title=" + dt.Rows[i]["enname"].ToString() + "><img " + wideid + " " + productimg + " " + heightid + " src='" + spic + "'/></a></td><td><a href='job-" + dt.Rows[i]["id"].ToString() + "" + kzm + "'" + targets + " title=" + dt.Rows[i]["enname"].ToString() + ">" + dt.Rows[i]["enname"].ToString().PadRight(100).Remove(int.Parse(jqzf)) + "</a></td></tr><tr><td>sort：" + good.Replace("[", "").Replace("]", "") + "</td></tr><tr>" + admins + "</tr><tr>" + looknumbers + "</tr><tr>" + sj + "</tr>";
                    }
                    else
                    {
                        jobs = jobs + "<tr><td rowspan='5'><a href='job-" + dt.Rows[i]["id"] + ".aspx' title=" + dt.Rows[i]["enname"].ToString() + "><img " + wideid + " " + productimg + " " + heightid + " src='" + spic + "'/></a></td><td><a href='job-" + dt.Rows[i]["id"].ToString() + ".aspx'" + targets + " title=" + dt.Rows[i]["enname"].ToString() + ">" + dt.Rows[i]["enname"].ToString().PadRight(100).Remove(int.Parse(jqzf)) + "</a></td></tr><tr><td>sort：" + good.Replace("[", "").Replace("]", "") + "</td></tr><tr>" + admins + "</tr><tr>" + looknumbers + "</tr><tr>" + sj + "</tr>";
                    } 
                }
            }

        }

        //图片轮询
        if (yangshi == "3")
        {
            // Style 3: all postings on the page go into one outer row, each as a cell holding an
            // image link above a truncated title link.
            jobs = jobs + "<tr>";
            for (int i = startid; i < endid; i++)
            {

                //判断时间样式是否为0 
                if (shijian == "0")
                {
                    sj = "";
                }

                //判断时间样式是否为1 
                if (shijian == "1")
                {
                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                    {
                        sj = "<td class='datetime'>发布时间&nbsp;" + dt.Rows[i]["sj"].ToString().Substring(0, dt.Rows[i]["sj"].ToString().IndexOf(" ")) + "</td>";
                    }
                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                    {
                        sj = "<td class='datetime'>post&nbsp;" + dt.Rows[i]["sj"].ToString().Substring(0, dt.Rows[i]["sj"].ToString().IndexOf(" ")) + "</td>";
                    }
                }

                //判断时间样式是否为2 
                if (shijian == "2")
                {
                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                    {
                        sj = "<td class='datetime'>发布时间&nbsp;" + dt.Rows[i]["sj"].ToString().Substring(dt.Rows[i]["sj"].ToString().IndexOf("-") + 1, dt.Rows[i]["sj"].ToString().LastIndexOf(" ") - dt.Rows[i]["sj"].ToString().IndexOf("-") - 1) + "</td>";
                    }
                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                    {
                        sj = "<td class='datetime'>post&nbsp;" + dt.Rows[i]["sj"].ToString().Substring(dt.Rows[i]["sj"].ToString().IndexOf("-") + 1, dt.Rows[i]["sj"].ToString().LastIndexOf(" ") - dt.Rows[i]["sj"].ToString().IndexOf("-") - 1) + "</td>";
                    }
                }

                //判断时间样式是否为3 
                if (shijian == "3")
                {

                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                    {
                        sj = "<td class='datetime'>发布时间&nbsp;" + dt.Rows[i]["sj"] + "</td>";
                    }
                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                    {
                        sj = "<td class='datetime'>Post&nbsp;" + dt.Rows[i]["sj"].ToString() + "</td>";
                    }
                }

                //判断管理员是否显示
                if (admin == "True")
                {
                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                    {
                        admins = "<td class='edit'>发布人&nbsp;" + dt.Rows[i]["admin"].ToString() + "</td>";
                    }
                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                    {
                        admins = "<td class='edit'>Post&nbsp;" + dt.Rows[i]["admin"].ToString() + "</td>";
                    }
                }

                //判断浏览次数是否显示
                if (looknumber == "True")
                {
                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                    {
                        looknumbers = "<td class='looknumber'>浏览次数&nbsp;" + dt.Rows[i]["looknumber"].ToString() + "</td>";
                    }
                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                    {
                        looknumbers = "<td class='looknumber'>LookNumber&nbsp;" + dt.Rows[i]["looknumber"].ToString() + "</td>";
                    }
                }

                if (bpzt == "1")
                {
                    targets = "target='_blank'";
                }
                if (sortname == "True")
                {
                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                    {
                        if (System.Web.HttpContext.Current.Request["html"] == "yes")
                        {
                            good = "[<a href='/" + cndirectory + "/job/" + dt.Rows[i]["sortid"].ToString() + "/jobsort-" + dt.Rows[i]["sortid"].ToString() + "" + kzm + "'" + targets + ">" + dt.Rows[i]["sortname"].ToString() + "</a>]";
                        }
                        else
                        {
                            good = "[<a href='jobsort-" + dt.Rows[i]["sortid"].ToString() + ".aspx'" + targets + ">" + dt.Rows[i]["sortname"].ToString() + "</a>]";
                        }
                    }
                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                    {
                        if (System.Web.HttpContext.Current.Request["html"] == "yes")
                        {
                            good = "[<a href='/" + endirectory + "/job/" + dt.Rows[i]["sortid"].ToString() + "/jobsort-" + dt.Rows[i]["sortid"].ToString() + "" + kzm + "'" + targets + ">" + dt.Rows[i]["ensortname"].ToString() + "</a>]";
                        }
                        else
                        {
                            good = "[<a href='jobsort-" + dt.Rows[i]["sortid"].ToString() + ".aspx'" + targets + ">" + dt.Rows[i]["ensortname"].ToString() + "</a>]";
                        }     
                    }
                }
                string spic;
                if (dt.Rows[i]["spic"].ToString() == "")
                {
                    spic = "/image/nopic.gif";
                }
                else
                {
                    spic = dt.Rows[i]["spic"].ToString();
                }
                // An empty row is inserted when the absolute row index is a multiple of geshu.
                // With geshu 4 and 10 per page, page 1 inserts it before items 0, 4 and 8, and
                // page 2 before items 12 and 16. A geshu of 0 throws DivideByZeroException.
                if (i % int.Parse(geshu) == 0)
                {
                    jobs = jobs + "<tr></tr>";
                }
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")
                    {
                        // The image link's title attribute is padded to 200 characters rather than
                        // 100 before the jqzf cut; the visible title uses 100.
                        jobs = jobs + "<td><table border='0'><tr><td><a href='/" + cndirectory + "/job/job-" + dt.Rows[i]["id"].ToString() + "" + kzm + "'" + targets + " title=" + dt.Rows[i]["name"].ToString().PadRight(200).Remove(int.Parse(jqzf)) + "><img " + wideid + " " + productimg + " " + heightid + " src='" + spic + "'/></a></td></tr><tr><td align='center'><a href='/" + cndirectory + "/job/job-" + dt.Rows[i]["id"].ToString() + "" + kzm + "'" + targets + " title=" + dt.Rows[i]["name"].ToString() + ">" + dt.Rows[i]["name"].ToString().PadRight(100).Remove(int.Parse(jqzf)) + "</a></td></tr></table><td>";
                    }
                    else
                    {
                        jobs = jobs + "<td><table border='0'><tr><td><a href='job-" + dt.Rows[i]["id"].ToString() + ".aspx'" + targets + " title=" + dt.Rows[i]["name"].ToString().PadRight(200).Remove(int.Parse(jqzf)) + "><img " + wideid + " " + productimg + " " + heightid + " src='" + spic + "'/></a></td></tr><tr><td align='center'><a href='job-" + dt.Rows[i]["id"].ToString() + ".aspx'" + targets + " title=" + dt.Rows[i]["name"].ToString() + ">" + dt.Rows[i]["name"].ToString().PadRight(100).Remove(int.Parse(jqzf)) + "</a></td></tr></table><td>";
                    }      
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en" && dt.Rows[i]["ensortname"].ToString().Trim() != "" && dt.Rows[i]["enname"].ToString().Trim() != "")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")
                    {
                        jobs = jobs + "<td><table border='0'><tr><td><a href='/" + endirectory + "/job/job-" + dt.Rows[i]["id"].ToString() + "" + kzm + "'" + targets + " title=" + dt.Rows[i]["enname"].ToString().PadRight(200).Remove(int.Parse(jqzf)) + "><img " + wideid + " " + productimg + " " + heightid + " src='" + spic + "'/></a></td></tr><tr><td align='center'><a href='/" + endirectory + "/job/job-" + dt.Rows[i]["id"].ToString() + "" + kzm + "'" + targets + " title=" + dt.Rows[i]["enname"].ToString() + ">" + dt.Rows[i]["enname"].ToString().PadRight(100).Remove(int.Parse(jqzf)) + "</a></td></tr></table><td>";
                    }
                    else
                    {
                        jobs = jobs + "<td><table border='0'><tr><td><a href='job-" + dt.Rows[i]["id"].ToString() + ".aspx'" + targets + " title=" + dt.Rows[i]["enname"].ToString().PadRight(200).Remove(int.Parse(jqzf)) + "><img " + wideid + " " + productimg + " " + heightid + " src='" + spic + "'/></a></td></tr><tr><td align='center'><a href='job-" + dt.Rows[i]["id"].ToString() + ".aspx'" + targets + " title=" + dt.Rows[i]["enname"].ToString().PadRight(200).Remove(int.Parse(jqzf)) + ">" + dt.Rows[i]["enname"].ToString().PadRight(100).Remove(int.Parse(jqzf)) + "</a></td></tr></table><td>";
                    }      
                }
            }
            jobs = jobs + "</tr>";
        }
        jobs = jobs + "</table>";


        int exb;
        // exb is the previous page and never goes below 1; houb is the next page and never goes
        // above pages, so on page 3 of 3 they are 2 and 3.
        if (dqy - 1 == 0)
        {
            exb = 1;
        }
        else
        {
            exb = dqy - 1;
        }

        int houb;
        if (dqy + 1 > pages)
        {
            houb = pages;
        }
        else
        {
            houb = dqy + 1;
        }
        string sld;
        // sld carries the category into dynamic pager links using the Session sortid stored
        // earlier in this request; static jobpage links carry no category.
        if (Request["sortid"] == null)
        {
            sld = "";
        }
        else
        {
            sld = "&sortid=" + Session["sortid"].ToString() + "";
        }
        // Page selector: each option's value is a target URL, and the onchange handler navigates
        // to it; options run from 1 to pages, so with no rows the list is empty.
        string change = "<select name='sldd' style='width:58' onchange='location.href=this.options[this.selectedIndex].value;'>";
        for (int a = 1; a < pages + 1; a++)
        {
            if (System.Web.HttpContext.Current.Request["html"] == "yes")
            {
                change = change + "<option value='jobpage-" + a + "" + kzm + "'>" + a + "</option>";
            }
            else
            {
                change = change + "<option value='job.aspx?page=" + a + "" + sld + "'>" + a + "</option>";
            }

        }
        change = change + "</select>";
        //翻页
        if (zjls < int.Parse(page) || zjls == int.Parse(page))
        {
            // When every row fits on one page, the navigation labels are rendered without href;
            // the html=yes and dynamic variants here produce the same markup.
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")
                {
                    jobs = jobs + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>招聘总数：" + zjls.ToString() + "&nbsp;&nbsp;</a><a>每页显示：" + page + "&nbsp;&nbsp;页数：" + pages + "&nbsp&nbsp</a><a>首页&nbsp&nbsp</a><a>上一页&nbsp;&nbsp;</a><a>下一页&nbsp;&nbsp;</a><a>尾页&nbsp&nbsp</a>" + change + "</td></tr></table>";
                }
                else
                {
                    jobs = jobs + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>招聘总数：" + zjls.ToString() + "&nbsp;&nbsp;</a><a>每页显示：" + page + "&nbsp;&nbsp;页数：" + pages + "&nbsp&nbsp</a><a>首页&nbsp&nbsp</a><a>上一页&nbsp;&nbsp;</a><a>下一页&nbsp;&nbsp;</a><a>尾页&nbsp&nbsp</a>" + change + "</td></tr></table>";
                }
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")
                {
                    jobs = jobs + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>NewCount：" + zjls.ToString() + "&nbsp;&nbsp;</a><a>PageShow：" + page + "&nbsp;&nbsp;PageNumber：" + pages + "&nbsp&nbsp</a><a>HomePage&nbsp&nbsp</a><a>PageUp&nbsp;&nbsp;</a><a>NextPage&nbsp;&nbsp;</a><a>EndPage&nbsp;&nbsp;</a>" + change + "</td></tr></table>";
                }
                else
                {
                    jobs = jobs + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>NewCount：" + zjls.ToString() + "&nbsp;&nbsp;</a><a>PageShow：" + page + "&nbsp;&nbsp;PageNumber：" + pages + "&nbsp&nbsp</a><a>HomePage&nbsp&nbsp</a><a>PageUp&nbsp;&nbsp;</a><a>NextPage&nbsp;&nbsp;</a><a>EndPage&nbsp;&nbsp;</a>" + change + "</td></tr></table>";
                }
            }
            

        }
        else
        {
            // Otherwise first, previous, next and last link to jobpage-{n} plus kzm in static
            // mode, or to job.aspx?page={n} plus sld in dynamic mode.
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")
                {
                    jobs = jobs + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>招聘总数：" + zjls.ToString() + "&nbsp;&nbsp;</a><a>每页显示：" + page + "&nbsp;&nbsp;页数：" + pages + "&nbsp&nbsp</a><a href='jobpage-1" + kzm + "'>首页&nbsp&nbsp</a><a href='jobpage-" + exb + "" + kzm + "'>上一页&nbsp;&nbsp;</a><a href='jobpage-" + houb + "" + kzm + "'>下一页&nbsp;&nbsp;</a><a href='jobpage-" + pages + "" + kzm + "'>尾页&nbsp&nbsp</a>" + change + "</td></tr></table>";
                }
                else
                {
                    jobs = jobs + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>招聘总数：" + zjls.ToString() + "&nbsp;&nbsp;</a><a>每页显示：" + page + "&nbsp;&nbsp;页数：" + pages + "&nbsp&nbsp</a><a href='job.aspx?page=1" + sld + "'>首页&nbsp&nbsp</a><a href='job.aspx?page=" + exb + "" + sld + "'>上一页&nbsp;&nbsp;</a><a href='job.aspx?page=" + houb + "" + sld + "'>下一页&nbsp;&nbsp;</a><a href='job.aspx?page=" + pages + "" + sld + "'>尾页&nbsp&nbsp</a>" + change + "</td></tr></table>";
                }
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")
                {
                    jobs = jobs + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>NewCount：" + zjls.ToString() + "&nbsp;&nbsp;</a><a>PageShow：" + page + "&nbsp;&nbsp;PageNumber：" + pages + "&nbsp&nbsp</a><a href='jobpage-1" + kzm + "'>HomePage&nbsp&nbsp</a><a href='jobpage-" + exb + "" + kzm + "'>PageUp&nbsp;&nbsp;</a><a href='jobpage-" + houb + "" + kzm + "'>NextPage&nbsp;&nbsp;</a><a href='jobpage-" + pages + "" + kzm + "'>EndPage&nbsp;&nbsp;</a>" + change + "</td></tr></table>";
                }
                else
                {
                    jobs = jobs + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>NewCount：" + zjls.ToString() + "&nbsp;&nbsp;</a><a>PageShow：" + page + "&nbsp;&nbsp;PageNumber：" + pages + "&nbsp&nbsp</a><a href='job.aspx?page=1" + sld + "'>HomePage&nbsp&nbsp</a><a href='job.aspx?page=" + exb + "" + sld + "'>PageUp&nbsp;&nbsp;</a><a href='job.aspx?page=" + houb + "" + sld + "'>NextPage&nbsp;&nbsp;</a><a href='job.aspx?page=" + pages + "" + sld + "'>EndPage&nbsp;&nbsp;</a>" + change + "</td></tr></table>";
                }
            }
        }
        //把分类数据和列表数据赋给分类列表模板
        jobhtml = jobhtml.Replace("{$list}", jobs);
    }
    /// <summary>
    /// Appends an or-term for every descendant of the category in the sortid field, depth first:
    /// each child id is added, sortid is set to it, and the method recurses before moving to the
    /// next sibling. For category 3 with children 5 and 7, where 5 has child 9, the result is where
    /// sortid=3 or sortid=5 or sortid=9 or sortid=7. Each parent's reader stays open while its
    /// children are read.
    /// </summary>
    protected void chilsort()
    {
        string sqlcs = "select * from jobsort where  attributeid=" + sortid + "";
        System.Data.OleDb.OleDbDataReader sqlcsread = db.readsql(sqlcs);
        while (sqlcsread.Read())
        {
            listcondition = listcondition + " or sortid=" + sqlcsread["id"].ToString() + "";
            sortid = int.Parse(sqlcsread["id"].ToString());
            chilsort();
        }
        sqlcsread.Close();
    }
    /// <summary>
    /// Raises the view count by reading looknumber, adding one and writing the result back as
    /// quoted text; an empty or non-numeric looknumber makes int.Parse throw.
    /// </summary>
    protected void addlooknumber()
    {
        string looknumbersql = "select * from job where id=" + int.Parse(Request["id"]) + "";
        System.Data.OleDb.OleDbDataReader looknumberread = db.readsql(looknumbersql);
        looknumberread.Read();
        string updatelook = "update job set [looknumber]='" + (int.Parse(looknumberread["looknumber"].ToString()) + 1) + "' where id=" + int.Parse(Request["id"]) + "";
        db.executesql(updatelook);
        looknumberread.Close();
    }
    /// <summary>
    /// Fills {$up} with a link to the posting whose id is exactly one less, so a gap in ids shows
    /// the not-found text rather than the nearest earlier posting. In English, a neighbour without
    /// an enname also counts as not found.
    /// </summary>
    protected void up()
    {
        string upsql = "select * from job where id=" + (int.Parse(Request["id"]) - 1) + "";
        System.Data.OleDb.OleDbDataReader upread = db.readsql(upsql);
        if (!upread.Read())
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                contenthtml = contenthtml.Replace("{$up}", "没有了！");
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                contenthtml = contenthtml.Replace("{$up}", "NotFound！");
            }
        }
        else
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")
                {
                    // Static mode links under the Chinese directory with kzm; dynamic mode links
                    // to job-{id}.aspx.
                    contenthtml = contenthtml.Replace("{$up}", "<a href='/" + cndirectory + "/job/job-" + upread["id"].ToString() + "" + kzm + "'>" + upread["name"].ToString() + "</a>");
                }
                else
                {
                    contenthtml = contenthtml.Replace("{$up}", "<a href='job-" + upread["id"].ToString() + ".aspx'>" + upread["name"].ToString() + "</a>");
                }
                
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                if (upread["enname"].ToString().Trim() != "")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")
                    {
                        contenthtml = contenthtml.Replace("{$up}", "<a href='/" + endirectory + "/job/job-" + upread["id"].ToString() + "" + kzm + "'>" + upread["enname"].ToString() + "</a>");
                    }
                    else
                    {
                        contenthtml = contenthtml.Replace("{$up}", "<a href='job-" + upread["id"].ToString() + ".aspx'>" + upread["enname"].ToString() + "</a>");
                    }
                    
                }
                else
                {
                    contenthtml = contenthtml.Replace("{$up}", "NotFound！");
                }    
            }
            
        }
        upread.Close();
    }
    /// <summary>
    /// Works like up for {$next} at id plus one, but its static links are relative job-{id} plus
    /// kzm, without the language directory.
    /// </summary>
    protected void next()
    {
        string nextsql = "select * from job where id=" + (int.Parse(Request["id"]) + 1) + "";
        System.Data.OleDb.OleDbDataReader nextread = db.readsql(nextsql);
        if (!nextread.Read())
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                contenthtml = contenthtml.Replace("{$next}", "没有了！");
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                contenthtml = contenthtml.Replace("{$next}", "not found！");
            }
        }
        else
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                
                if (System.Web.HttpContext.Current.Request["html"] == "yes")
                {
                    contenthtml = contenthtml.Replace("{$next}", "<a href='job-" + nextread["id"].ToString() + "" + kzm + "'>" + nextread["name"].ToString() + "</a>");
                }
                else
                {
                    contenthtml = contenthtml.Replace("{$next}", "<a href='job-" + nextread["id"].ToString() + ".aspx'>" + nextread["name"].ToString() + "</a>");
                }   
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                if (nextread["enname"].ToString().Trim() != "")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")
                    {
                        contenthtml = contenthtml.Replace("{$next}", "<a href='job-" + nextread["id"].ToString() + "" + kzm + "'>" + nextread["enname"].ToString() + "</a>");
                    }
                    else
                    {
                        contenthtml = contenthtml.Replace("{$next}", "<a href='job-" + nextread["id"].ToString() + ".aspx'>" + nextread["enname"].ToString() + "</a>");
                    }
                }
                else
                {
                    contenthtml = contenthtml.Replace("{$next}", "NotFound！");
                }
            }
        }
        nextread.Close();
    }
    /// <summary>
    /// Sets the list page's {$title}, {$keywords} and {$description} from the category in Session
    /// sortid, which readjoblist stores just before calling here.
    /// </summary>
    protected void sort()
    {
        string sort = "select * from jobsort where id=" + int.Parse(Session["sortid"].ToString()) + "";
        System.Data.OleDb.OleDbDataReader sortread = db.readsql(sort);
        sortread.Read();
        if (System.Web.HttpContext.Current.Session["language"] == "cn")
        {
            jobhtml = jobhtml.Replace("{$title}", sortread["name"].ToString());
            jobhtml = jobhtml.Replace("{$keywords}", sortread["keywords"].ToString());
            jobhtml = jobhtml.Replace("{$description}", sortread["description"].ToString());
        }
        if (System.Web.HttpContext.Current.Session["language"] == "en")
        {
            jobhtml = jobhtml.Replace("{$title}", sortread["enname"].ToString());
            jobhtml = jobhtml.Replace("{$keywords}", sortread["enkeywords"].ToString());
            jobhtml = jobhtml.Replace("{$description}", sortread["endescription"].ToString());
        }
        sortread.Close();
    }

    /// <summary>
    /// 后缀名
    /// </summary>
    protected void readkzm()
    {
        // From the html data row's values, index 1 goes to kzm, index 3 to endirectory, and
        // cndirectory takes index 2, or index 4 when the ft flag is set.
        string cs = "select * from data where name='html'";
        System.Data.OleDb.OleDbDataReader csread = db.readsql(cs);
        csread.Read();
        kzm = csread["values"].ToString().Split(',')[1];
        if (System.Web.HttpContext.Current.Session["ft"] == "ft")
        {
            cndirectory = csread["values"].ToString().Split(',')[4];
        }
        else
        {
            cndirectory = csread["values"].ToString().Split(',')[2];
        }
        
        endirectory = csread["values"].ToString().Split(',')[3];
        csread.Close();
    }
    protected void pingluntable()
    {
        string pingluntable = "";
        // Writes the comment form that the detail page's iframe loads. It posts to
        // job.aspx?action=xrpl carrying the attribute-encoded wzid as id. A signed-in visitor's
        // session name is shown as plain text; anyone else gets a name box and a link to the home
        // page.
        pingluntable = pingluntable + "<form id=\"form1\" name=\"form1\" method=\"post\" action=\"/job.aspx?action=xrpl&name&content&id=" + HttpUtility.HtmlAttributeEncode(Request["wzid"].ToString()) + "\">";

        string pinglunames="";
        if (Session["name"] != null)
        {
            pinglunames = Session["name"].ToString();
        }
        else
        {
            pinglunames = "<input name=\"name\" type=\"text\" id=\"name\" size=\"15\" />&nbsp;&nbsp;&nbsp;<a href='/default.aspx' target='_blank'>会员点击这里登陆</a>";
        }
        pingluntable = pingluntable + "<table  border=\"0\" style='font-size:12px;' cellpadding=\"3\" cellspacing=\"1\" ><tr><td colspan='2' style='font-weight:bold;'>评论:请自觉遵守互联网相关政策法规</td></tr><tr><td colspan='2'><textarea name=\"content\" cols=\"50\" rows=\"5\" id=\"content\"></textarea></td></tr><tr><td>用户名：" + pinglunames + "</td><td><input type=\"submit\" name=\"Submit\" value=\"提交\" /></td></tr></table>";
        pingluntable = pingluntable + "</form>";
        Response.Write(pingluntable);
    }
    protected void pinglun()
    {
        // When plzt is yes, fills {$pinglun} with every comment stored with sf job and bh equal to
        // the posting id, numbered from 1 in read order with user and content HTML-encoded,
        // followed by an iframe that loads the form through action=pl. Any other plzt value clears
        // the placeholder.
        if (plzt.ToString() == "yes")
        {
            // bh is matched as text, with single quotes doubled inside the literal.
            string pinglunbq = "select * from pinglun where sf='job' and bh='" + Request["id"].ToString().Replace("'", "''") + "' ";
            System.Data.OleDb.OleDbDataReader pinglunbqread = db.readsql(pinglunbq);
            string pingluncomment = "<table class='pinglun' cellpading='3' cellspcing='1' border='0' width='100%'>";
            int i = 0;
            while (pinglunbqread.Read())
            {
                i = i + 1;
                pingluncomment = pingluncomment + "<tr bgcolor='#F7F7F7'><td>用户名：" + HttpUtility.HtmlEncode(pinglunbqread["user"].ToString()) + "&nbsp;&nbsp;&nbsp;发表于：" + pinglunbqread["sj"].ToString() + "</td><td  style='text-align:right;'>" + i + "楼</td></tr><tr><td style='text-align:left;'>" + HttpUtility.HtmlEncode(pinglunbqread["content"].ToString()) + "</td></tr>";
            }
            pingluncomment = pingluncomment + "</table>";
            pingluncomment = pingluncomment + " <iframe src='/job.aspx?action=pl&wzid=" + Request["id"].ToString() + "' frameborder='0' width=100%' scrolling='no' height='170'></iframe>";
            pinglunbqread.Close();

            contenthtml = contenthtml.Replace("{$pinglun}", pingluncomment);
        }
        else
        {
            contenthtml = contenthtml.Replace("{$pinglun}", "");
        }
    }
    /// <summary>
    /// Stores a posted comment. A name is required only when there is no session name, and content
    /// is always required; either failure alerts the user and returns to Session url. A session
    /// name, when present, takes precedence over the posted one.
    /// </summary>
    protected void xrpl()
    {
        if (Session["name"] == null && Request["name"].ToString().Trim() == "")
        {

            Response.Write("<script>alert('用户名不能为空！')</script>");
            Response.Write("<script>location.href='" + Session["url"].ToString() + "'</script>");
            return;
        }
        if (Request["content"].ToString().Trim() == "")
        {
            Response.Write("<script>alert('评论内容不能为空！')</script>");
            Response.Write("<script>location.href='" + Session["url"].ToString() + "'</script>");
            return;
        }
        else
        {
            string name = "";
            if (Session["name"] == null)
            {
                name = Request["name"].ToString();
            }
            else
            {
                name = Session["name"].ToString();
            }
            // The row stores the posting id as bh, job as sf, and the server's current time as
            // text in sj, with quotes doubled in every literal.
            string pinlunxr = "insert into pinglun([bh],[content],[user],[sf],[sj])values('" + Request["id"].ToString().Replace("'", "''") + "','" + Request["content"].ToString().Replace("'", "''") + "','" + name.Replace("'", "''") + "','job','" + System.DateTime.Now.ToString() + "')";
            db.executesql(pinlunxr);
            Response.Write("<script>alert('评论成功！')</script>");
            // The form runs inside the iframe, so this redirect targets the parent window and
            // reloads the whole posting with the new comment; int.Parse keeps the id in the script
            // numeric.
            Response.Write("<script>parent.location.href='job.aspx?id=" + int.Parse(Request["id"]) + "'</script>");

        }
    }
    protected void readping()
    {
        string cs = "select * from data where name='job'";
        System.Data.OleDb.OleDbDataReader csread = db.readsql(cs);
        csread.Read();
        // plzt comes from index 15 and plsz from index 16: plzt yes shows comments, and plsz no
        // requires a session name to post.
        plzt = csread["values"].ToString().Split(',')[15];
        plsz = csread["values"].ToString().Split(',')[16];
        csread.Close();
    }

    /// <summary>
    /// 判断是否有该栏目的浏览权限
    /// </summary>
    protected void qx()
    {
        // The required and granted levels both start at 1, so a visitor with no name or qx in the
        // session can open postings whose category qx is 1 or lower.
        int cpsortqx = 1;
        int cookieqx = 1;
        // A signed-in visitor's level comes from the user table and is also written to a qx
        // cookie; a Session qx value, checked next, overrides it.
        if (Session["name"] != null)
        {

            System.Data.OleDb.OleDbDataReader qxread = db.readsql("select * from [user] where name='" + Session["name"].ToString().Replace("'", "''") + "'");
            qxread.Read();
            cookieqx = int.Parse(qxread["qx"].ToString());
            Response.Cookies["qx"].Value = qxread["qx"].ToString();
            qxread.Close();
        }
        if (Session["qx"] != null)
        {
            cookieqx = int.Parse(Session["qx"].ToString());
        }

        // The posting's sortid leads to its category, whose qx is the level required to view it.
        System.Data.OleDb.OleDbDataReader qx = db.readsql("select * from job where id=" + int.Parse(Request["id"]) + "");
        qx.Read();
        System.Data.OleDb.OleDbDataReader sortqx = db.readsql("select * from jobsort where id=" + qx["sortid"].ToString() + "");
        sortqx.Read();
        cpsortqx = int.Parse(sortqx["qx"].ToString());
        sortqx.Close();
        qx.Close();
        // Access is refused only when the required level exceeds the visitor's: a category at 2
        // blocks a visitor at 1 and admits one at 2 or 3. Response.End stops the request, so none
        // of the later detail steps in Page_Load run.
        if (cpsortqx > cookieqx)
        {

            Response.Write("<script>alert('对不起，你没有浏览该页面的权限！')</script>");
            Response.Write("<script>location.href='http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "'</script>");
            Response.End();
        }
    } 
}
