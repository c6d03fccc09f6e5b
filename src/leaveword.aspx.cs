/*
 * Serves a message-board admin page whose behavior is picked by the action query value: it lists,
 * shows, replies to, approves or deletes rows of zaldara_leaveword, and reads or writes a
 * comma-separated settings string in zaldara_skin. Page_Load first runs two remote lookups on the
 * request host, then requires Session["admin"] and dispatches to one helper per action. Queries
 * are scoped by the session value and built by concatenation, with sqltext escaping text and
 * sqlnumber reducing ids to an integer. Helpers bind grids or fill literals, and button handlers
 * write a status message into the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class admin_leaveword : System.Web.UI.Page
{
    /// <summary>
    /// Shared data helper; every query on the page goes through its adaptersql, readsql or
    /// executesql.
    /// </summary>
    valtaria.database bb = new valtaria.database();
    /// <summary>
    /// Used only for the two host lookups at the top of Page_Load.
    /// </summary>
    ralbelia.dalvinex dns = new ralbelia.dalvinex();

    protected void Page_Load(object sender, EventArgs e)
    {
        // The host name is appended straight onto the URL; when the fetched result equals the bare
        // URL, only a notice is written and no action runs.
        if (dns.readurl("http://license.example/url.asp" + Context.Request.Url.Host.ToString()) == "http://license.example/url.asp")
        {
            Response.Write("<title>异常提示！</title>");
            Response.Write("<strong>请仔细查看错误原因，确保不被系统误判</strong>");
        }
        else
        {
            // This lookup only adds a notice and processing continues either way; it needs
            // Session["syurl"] to be set, since ToString is called on it.
            if (dns.readurl("http://license2.example/url.asp" + Context.Request.Url.Host.ToString()) == "http://license2.example/url.asp")
            {
                Response.Write("<title>授权版本请安装</title>");
                Response.Write("批文信息：" + HttpContext.Current.Session["syurl"].ToString() + "<br/>");
            }

            if (Session["admin"] != null)
            {
                // A visitor account gets the same login prompt as a missing session and stops
                // here.
                if (Session["admin"].ToString() == "游客")
                {
                    Response.Write("<strong>请先登录，方可使用本功能</strong>");
                    Response.Write("<br/><a href='default.aspx'>回到首页</a>");
                    return;
                }
                else
                {
                    if (Session["admin"] == (object)"UNREADABLE_VALUE")
                    {
                        Response.Write("UNREADABLE_MESSAGE");
                        return;
                    }
                    // The action checks are separate ifs, but action holds one value, so at most
                    // one branch runs per request.
                    if (Request["action"] == "del")
                    {
                        shly();
                    }
                    if (Request["action"] == "pz")
                    {
                        pz.Visible = true;

                        // readpz fills the form only while pagesize is empty, so on the save
                        // postback the edited values are not overwritten before save_Click reads
                        // them.
                        if (pagesize.Text.Trim() == "")
                        {
                            readpz();
                        }
                    }
                    if (Request["action"] == "delid")
                    {
                        delid();
                    }
                    if (Request["action"] == "hf")
                    {
                        // Loading only while titlel is empty keeps text typed into the editor
                        // intact on the addhf postback.
                        if (titlel.Text == "")
                        {
                            readid();
                            hf.Visible = true;
                        }
                    }
                    if (Request["action"] == "noall")
                    {
                        readnoall();
                        all.Visible = true;
                    }
                    if (Request["action"] == "yes")
                    {
                        readyes();
                        all.Visible = true;
                    }
                    if (Request["action"] == "all")
                    {
                        readall();
                        all.Visible = true;
                    }
                    if (Request["action"] == "no")
                    {
                        readno();
                        all.Visible = true;
                    }
                }
            }
            else
            {
                Response.Write("<strong>请先登录，方可使用本功能</strong>");
                Response.Write("<br/><a href='default.aspx'>回到首页</a>");
            }
        }
    }

    protected void readno()
    {
        // Unanswered rows are those whose hf column is empty, newest id first.
        string str = "select * from zaldara_leaveword where zaldara_skin='" + sqltext(Session["admin"].ToString()) + "' and hf='' order by id desc";
        GridView1.DataSource = bb.adaptersql(str);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("当前功能下，本站无留言可以处理！");
        }
        else
        {
            // GridView.Rows holds only the current page's rows, so with paging on, 25 matches at
            // 10 per page shows 10/10.
            tj.Text = "未完成/总数：" + GridView1.Rows.Count + "/" + GridView1.PageSize + " ";
        }
    }

    protected void readyes()
    {
        string str = "select * from zaldara_leaveword where zaldara_skin='" + sqltext(Session["admin"].ToString()) + "' and hf='已回复' order by id desc";
        GridView1.DataSource = bb.adaptersql(str);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("当前功能下，本站无留言可以处理！");
        }
        else
        {
            tj.Text = "已完成/总数：" + GridView1.Rows.Count + "/" + GridView1.PageSize + " ";
        }
    }

    protected void readall()
    {
        string str = "select * from zaldara_leaveword where zaldara_skin='" + sqltext(Session["admin"].ToString()) + "' order by id desc";
        GridView1.DataSource = bb.adaptersql(str);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("当前功能下，本站无留言可以处理！");
        }
        else
        {
            tj.Text = "已完成/总数：" + GridView1.Rows.Count + "/" + GridView1.PageSize + " ";
        }
    }

    protected void readnoall()
    {
        // Lists rows that shly has marked with type '审核回复', bound to the second grid.
        string str = "select * from zaldara_leaveword where zaldara_skin='" + sqltext(Session["admin"].ToString()) + "' and type='审核回复' order by id desc";
        GridView2.DataSource = bb.adaptersql(str);
        GridView2.DataBind();
        if (GridView2.Rows.Count == 0)
        {
            Response.Write("当前功能下，本站无留言可以处理！");
        }
        else
        {
            tj.Text = "已完成/总数：" + GridView2.Rows.Count + "/" + GridView1.PageSize + " ";
        }
    }

    protected void addhf_Click(object sender, EventArgs e)
    {
        if (content.Value.Trim()=="")
        {
            Response.Write("<strong>请输入回复内容，回复不能为空。</strong>");
        }
        else
        {
            // The reply is stored as a new row rather than an update; htmlname keeps the original
            // message id, titlen gets the current time text, and sjd and zaldara_skin both get the
            // session value.
            string sql = "insert into zaldara_leaveword(neirong,titlen,sjd,zaldara_skin,titlel,huifustyle,hf,type,htmlname) values ('"
                +sqltext(content.Value.Trim())+"','"+DateTime.Now.ToString()+"','"+sqltext(Session["admin"].ToString())+"','"
                +sqltext(Session["admin"].ToString())+"','#FE3422','color:#0;','回复','个人回复','"+sqltext(Request["id"])+"')";
            bb.executesql(sql);

            Response.Write("<strong>回复保存成功</strong>");
            Response.Write("<br/><input type='button' onclick='window.close();' value='关闭窗口'/>"); 
        }
    }

    protected void readid()
    {
        // sqlnumber turns a missing or non-numeric id into 0, so the query still parses and simply
        // matches nothing.
        string str = "select * from zaldara_leaveword where zaldara_skin='" + sqltext(Session["admin"].ToString())
            + "' and id=" + sqlnumber(Request["id"]) + "";
        OleDbDataReader dr = bb.readsql(str);
        // The result of Read is not checked; if no row matches, the column reads that follow
        // throw.
        dr.Read();
        titlel.Text = dr["titlen"].ToString();
        lycontent.Text = dr["neirong"].ToString();
        sj.Text = dr["sjd"].ToString();

        user.Text = dr["titlel"].ToString();

        if(dr["hf"].ToString()!="")
        {
            content.Value = dr["hf"].ToString();
        }
        else
        {
            content.Value = "";
        }

        hfsj.Text = dr["hfsj"].ToString();
        hfr.Text = dr["hfr"].ToString();

        // The break makes this loop run at most once, so it acts as an if: java is set only when
        // hf has text.
        while (dr["hf"].ToString() != "")
        {
            java.Text = "已回复";
            break;
        }

        dr.Close();
    }
    protected void delid()
    {
         // The owner filter means an id belonging to another zaldara_skin value deletes nothing.
         string str = "delete from zaldara_leaveword where zaldara_skin='" + sqltext(Session["admin"].ToString())
            + "' and id=" + sqlnumber(Request["id"]) + "";
        bb.executesql(str);
        Response.Write("<strong>删除留言成功</strong>");
        Response.Write("<br/><input type='button' onclick='window.close();' value='关闭窗口'/>"); 
    }

    protected void save_Click(object sender, EventArgs e)
    {
        //修改留言配置
        string pznr = niming.SelectedValue.ToString() + "," + pagesize.Text.Trim()
            + "," + lytablestyle.Text.Trim();

        string sql = "update zaldara_skin set skin_lyxx='" + sqltext(pznr) + "' where id="
            + sqltext(Session["admin"].ToString()) + "";
        bb.executesql(sql);
        Response.Write("<strong>操作成功</strong>");
        Response.Write("<br/><input type='button' onclick='window.close();' value='关闭窗口'/>");
    }

    protected void readpz()
    {
        string str = "select * from zaldara_skin where adminuser='" + sqltext(Session["admin"].ToString())
            + "' and isnull(zh,1)=1";
        OleDbDataReader dr = bb.readsql(str);
        dr.Read();
        // The stored string needs at least three comma-separated parts, otherwise index 1 or 2
        // throws.
        niming.SelectedValue = dr["skin_lyxx"].ToString().Split(',')[0];
        pagesize.Text = dr["skin_lyxx"].ToString().Split(',')[1];
        lytablestyle.Text = dr["skin_lyxx"].ToString().Split(',')[2];
        dr.Close();
    }

    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
         GridView1.PageIndex = e.NewPageIndex;
         GridView1.DataBind();
    }

    protected void GridView2_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }


    protected void shly()
    {
        // Approval sets type to '审核回复', the value readnoall filters on.
        string str = "update zaldara_leaveword set type='审核回复' where zaldara_skin='" + sqltext(Session["admin"].ToString())
            + "' and id=" + sqlnumber(Request["id"]) + "";
        bb.executesql(str);
        Response.Write("<strong>审核成功</strong>");
        Response.Write("<br/><input type='button' onclick='history.back();' value='返回上一页'/>");
    }

    private static string sqltext(string value)
    {
        // Null becomes an empty string, and each single quote is doubled, so O'Neil becomes
        // O''Neil and stays one SQL literal.
        return value == null ? "" : value.Replace("'", "''");
    }

    private static string sqlnumber(string value)
    {
        int number;
        // "12" gives "12", while "12 or 1=1" or null gives "0"; only digits re-serialized from the
        // int reach the SQL.
        return int.TryParse(value, out number) ? number.ToString() : "0";
    }

}
