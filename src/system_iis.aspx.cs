/*
 * Runs an admin page that lists, adds, edits and deletes domain rows in the sysiissz and sysbanz
 * tables through the shared database helper. It also clears an IIS site's bindings. Page_Load
 * checks the session user first, then dispatches on the "action" request value and makes the
 * matching panel visible. Read actions bind a query to GridView1 and, when rows come back, fill
 * the tj literal with a total row count and the page size. Write actions build SQL text by passing
 * strings through sqlstr and ids through sqlnum. The server value comes from the "sb" app setting,
 * which is spliced in unquoted.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.DirectoryServices;

public partial class system_iis : System.Web.UI.Page
{

    /// <summary>
    /// One helper instance per page request, shared by every query method; only its adaptersql,
    /// readsql and executesql are used here.
    /// </summary>
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The session check comes first, so no action runs without a logged-in username.
        // Response.Redirect with one argument ends the response, so nothing after it runs for that
        // request.
        if (Session["username"] == null)
        {
            Response.Redirect("login.aspx");
        }
        else if (Session["username"].ToString() == "demo")
        {
            Response.Write("<br>nbsp; &nbsp; &nbsp;   <a title=add class=kot  href='xt_sz.aspx?action=add'>İndi bir sistem müqisinə gəlib</a>");
        }
        else
        {
            // Each block compares against a different action value, so at most one of these blocks
            // runs per request; the blocks that display data also switch on the iis panel after
            // binding.
            if (Request["action"] == "readsz")
            {
                readiis();
                iis.Visible = true;
            }
            if (Request["action"] == "cxiis")
            {
                cxiis.Visible = true;
            }
            if (Request["action"] == "cjym")
            {
                cjym.Visible = true;
            }
            if (Request["action"] == "rdone")
            {
                rdone();
                iis.Visible = true;
            }
            if (Request["action"] == "rdbayes")
            {
                rdbayes();
                iis.Visible = true;
            }
            if (Request["action"] == "rdbano")
            {
                rdbano();
                iis.Visible = true;
            }
            // Triggered by the mere presence of "bantezzz", independent of the checks above; upba
            // reads "action" itself to choose between insert ("add") and update ("xg").
            if (Request["bantezzz"] != null)
            {
                upba();
            }
            if (Request["action"] == "del")
            {
                delym();
            }
            if (Request["action"] == "szallba")
            {
                szallba();
            }
            // Runs on every non-demo load, including postbacks, before any click handler. As a
            // result, gxejym_Click sees the configured "ym" value in xym rather than what was
            // typed.
            xym.Text = ConfigurationManager.AppSettings["ym"].ToString();
        }
    }
    //读取IIS 
    protected void readiis()
    {
        string sql = "select * from sysiissz";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        // On an empty result only the message is written; tj keeps its previous text.
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 > <br><marquee> Sorry: məlumatı yoxdur!</Marquee></marquee>");
            return;
        }
      
        // When paging is on, GridView1.Rows holds only the current page, so the total count comes
        // from running the same query a second time.
        tj.Text = "Index:--tumu bir.zord<sapn class=hong>" + db.adaptersql(sql).Tables[0].Rows.Count + "</span>,"
              + "gerek gosterek <sapn class=hong>" + GridView1.PageSize + "</span>toz,<span class=bian>Vebsaytin IIS, registry və faylda serverinden, port</span>,info dir pul send pencere  kliklesseniz , siz<span class=lv>ekle,bax, düzəltmək və, silmək</span> ";
    }
    //读取指定的IIS
    protected void rdone()
    {
        // The "sb" setting is inserted as written, without quotes, so it must be a value the
        // database accepts directly in the comparison; the same applies in writeiis, rdbayes,
        // rdbano, DeleteHostHeader and szallba.
        string sql = "select * from sysiissz where domain=" + ConfigurationManager.AppSettings["sb"].ToString() + "";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 > <br><marquee> Sorry ,Kategori bos !</Marquee></marquee>");
            return;
        }
        tj.Text = "Index:--bey yerin aşırı yükü<sapn class=hong>" + db.adaptersql(sql).Tables[0].Rows.Count + "</span>,"
           + "göstər <sapn class=hong>" + GridView1.PageSize + "</span>Dene ,<span class=bian>Aşırı Wesaytin IIS, registry və fayl şəbəkəsi sağ səhv Port</span>,Məlumat, pul göndərmə pəncərəsini basarsanız, ilyar<span class=lv>əlavə et, check, təmir və silmək</span> ";
    }
    //模糊查询IIS
    protected void ymcx_Click(object sender, EventArgs e)
    {
        // Blank or whitespace-only input stops here without querying.
        if (cxym.Text.Trim() == "")
        {
            Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 > <br><marquee> Sene kimi domen istəyirsiniz?</Marquee></marquee>");
            return;
        }
        // sqlstr keeps the text inside the quoted literal, e.g. o'neil becomes 'o''neil'. Percent
        // and underscore in the input still act as LIKE wildcards.
        string sql = "select * from sysiissz where domain like '%" + sqlstr(cxym.Text.Trim()) + "%' ";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 > <br><marquee>Sory, tabi ki, &nbsp; istediyiniz var</Marquee></marquee>");
            // With no match the search panel is hidden and the grid is left as bound (empty).
            cxiis.Visible = false;
        }
        else
        {
            tj.Text = "Axtarmaq:--bey yerin aşırı yükü<sapn class=hong>" + db.adaptersql(sql).Tables[0].Rows.Count + "</span>,"
                 + "göstər <sapn class=hong>" + GridView1.PageSize + "</span>Dene ,<span class=bian>Aşırı Wesaytin IIS, registry və fayl şəbəkəsi sağ səhv Port</span>,Məlumat, pul göndərmə pəncərəsini basarsanız, ilyar<span class=lv>əlavə et, check, təmir və silmək</span> ";
            iis.Visible = true;
            cxiis.Visible = false;
        }
    }
    //增加IIS
    protected void bd_Click(object sender, EventArgs e)
    {
        // Checks run in order: domain given, user given, user exists in sysusersz, and domain not
        // yet in sysiissz. The first failure writes a message and returns before anything is
        // inserted.
        if (bddomain.Text.Trim() == "")
        {
            Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 > <br><marquee>bir domen girmek</Marquee></marquee>");
            return;
        }
        if (bduser.Text.Trim() == "")
        {
            Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 > <br><marquee>bir ad girmek</Marquee></marquee>");
            return;
        }
        string sql2 = "select * from sysusersz where username='" + sqlstr(bduser.Text.Trim()) + "'";
        OleDbDataReader dreader2 = db.readsql(sql2);
        if (!dreader2.Read())
        {
            Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 >  <br><marquee> Sene kimi bir müqis lazımdır</Marquee></marquee>");
            return;
        }
        //判断数据库是否存在该数据
        string dsql = "select * from sysiissz where domain='" + sqlstr(bddomain.Text.Trim()) + "'";
        OleDbDataReader dreader = db.readsql(dsql);
        if (dreader.Read())
        {
            Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 > <br><marquee>Veb sitesinin adı var</Marquee></marquee>");
            return;
        }
        // A successful add writes two rows for the domain: writeiis stores server plus domain, and
        // the next insert stores domain plus username.
        writeiis();
        string insertsql = "insert into sysiissz (domain,username) values('" + sqlstr(bddomain.Text.Trim()) + "','" + sqlstr(bduser.Text.Trim()) + "')";
        db.executesql(insertsql);
        Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 ><br><marquee>bravo əlavə et</Marquee></marquee>");
        // After writing, the script reloads the parent window and steps the browser back one page.
        Response.Write("<script>parent.location.reload(); history.back();</script>");
    }
    //写入IIS
    protected void writeiis()
    {
        // Reads bddomain directly, so it only makes sense when called from bd_Click after that
        // field has been validated.
        string sql = "insert into sysiissz (server,domain) values(" + ConfigurationManager.AppSettings["sb"].ToString() + ",'" + sqlstr(bddomain.Text.Trim()) + "')";
        db.executesql(sql);
    }
    //分页
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Only the page index changes here; the grid is rebound with whatever DataSource it
        // currently holds.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    //批量添加IIS
    protected void cjiisym_Click(object sender, EventArgs e)
    {
        // DISTINCT keeps each appdomainsz value once per run, aliased as har.
        string cjsql = "select DISTINCT(appdomainsz) as har from tsite";
        OleDbDataReader dr = db.readsql(cjsql);
        while (dr.Read())
        {
            // Spaces are stripped before escaping, e.g. "a b.com" is stored as "ab.com". Unlike
            // bd_Click, nothing checks whether the domain is already in sysiissz, so repeated
            // clicks add the rows again.
            string insertsql = "insert into sysiissz (server,domain) values(" + ConfigurationManager.AppSettings["sb"].ToString() + ",'" + sqlstr(dr["har"].ToString().Replace(" ", "")) + "')";
            db.executesql(insertsql);
        }
        dr.Close();
        Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 ><br><marquee>əlavə et bravo</Marquee></marquee>");
    }
    /// <summary>
    /// 清除IIS站点的域名绑定
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void sciisym_Click(object sender, EventArgs e)
    {
        DirectoryEntry w3sc = new DirectoryEntry("IIS://" + ConfigurationManager.AppSettings["sb"].ToString());
        PropertyValueCollection vc = w3sc.Properties["ServerBindings"];
        // Removes every binding on that entry, not just one domain. The change stays in the local
        // property cache until CommitChanges writes it back to IIS.
        vc.Clear();
        w3sc.CommitChanges();
        Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 ><br><marquee>success reed iis domian</Marquee></marquee>");
    }
    //域名替换更改
    protected void gxejym_Click(object sender, EventArgs e)
    {
        string mysql = "select * from tsite";
        OleDbDataReader dr = db.readsql(mysql);
        while (dr.Read())
        {
            // Each tsite row's domainsz has every occurrence of the yym text replaced by the xym
            // text, e.g. "a.old.com" with "old" to "new" becomes "a.new.com". An empty yym makes
            // String.Replace throw ArgumentException.
            string gxsql = "UPDATE tsite SET domainsz='" + sqlstr(dr["domainsz"].ToString().Replace(yym.Text.Trim(), xym.Text)) + "' where id=" + dr["id"].ToString() + "";
            db.executesql(gxsql);
        }
        dr.Close();
        Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 ><br><marquee>bravo dəyiş</Marquee></marquee>");
    }

    //读取指定的Ban
    protected void rdbayes()
    {
        // Same listing as rdone, but over sysbanz, matching the address column against the "sb"
        // setting.
        string sql = "select * from sysbanz where address=" + ConfigurationManager.AppSettings["sb"].ToString() + "";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 > <br><marquee> Sorry ,Kategori bos !</Marquee></marquee>");
            return;
        }
        tj.Text = "Index:--bey yerin aşırı yükü<sapn class=hong>" + db.adaptersql(sql).Tables[0].Rows.Count + "</span>,"
         + "göstər <sapn class=hong>" + GridView1.PageSize + "</span>Dene ,<span class=bian>Aşırı Wesaytin IIS, registry və fayl şəbəkəsi sağ səhv Port</span>,Məlumat, pul göndərmə pəncərəsini basarsanız, ilyar<span class=lv>əlavə et, check, təmir və silmək</span> ";
    }

    /// <summary>
    /// 读取所有BAN
    /// </summary>
    protected void rdbano()
    {
        // Lists sysbanz rows whose Ppbb column matches the "sb" setting.
        string sql = "select * from sysbanz where Ppbb=" + ConfigurationManager.AppSettings["sb"].ToString() + "";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<marquee  onmouseover='stop();' onmouseout='start();'  scrollAmount='3' scrollDelay='90' direction=up width=300 height=100 > <br><marquee>Sory，这个区域没有信息!</Marquee></marquee>");
            return;
        }
        tj.Text = "索引:--共 <sapn class=hong>" + db.adaptersql(sql).Tables[0].Rows.Count + "</span>条记录,"
          + "每页显示 <sapn class=hong>" + GridView1.PageSize + "</span>条 ,<span class=bian>网站的IIS、注册表、文件路径服务器,端口 ,销售 </span>,信息 ,可点击 进入该详细页面 ,将可以进行<span class=lv>添加,查看,修改,删除 </span>";
    }



    /// <summary>
    /// 上传数据
    /// </summary>
    protected void upba()
    {
        string sql = "";
        string s = "";
        if (Request["action"].ToString() == "add")
        {
            // The banx value becomes baID, with the other columns set to fixed defaults.
            sql = "insert into sysbanz (baID,baCom,baUrl,baIsHome,baIndex) values ('" + sqlstr(Request["banx"].ToString()) + "','H',' ','是','0')";
            s = "insertDB";
        }
        if (Request["action"].ToString() == "xg")
        {
            // sqlnum parses banx as an integer first, so a non-numeric value throws before the
            // update runs.
            sql = "UPDATE sysbanz SET baIsHome='是' where baID=" + sqlnum(Request["banx"].ToString()) + "";
            s = "updateDB";
        }
        db.executesql(sql);
        Response.Write("<script language='JavaScript'>alert('Sistem uğurla həyata keçirilir');</script>");
        // s names the page the parent window is sent to: insertDB.aspx after an add, updateDB.aspx
        // after an edit.
        Response.Write("<script language='JavaScript'>parent.location.href='" + s + ".aspx';</script>");
    }

    /// <summary>
    /// 删除域名
    /// </summary>
    protected void delym()
    {

        string s;
        s = "delete from sysbanz where baID=" + sqlnum(Request["banx"].ToString()) + "";
        // After the sysbanz row is gone, any "*." is removed from the dns request value before the
        // matching sysiissz row is deleted, e.g. "*.example.com" becomes "example.com".
        db.executesql(s);


        //删除IIS中的域名绑定
        DeleteHostHeader(Request["dns"].ToString().Replace("*.", ""));
        Response.Write("<script language='JavaScript'>alert('Sistem uğurla silin');</script>");
        Response.Write("<script>parent.location.reload(); history.back();</script>");
    }
    /// <summary>
    /// 删除IIS中域名
    /// </summary>
    /// <param name="dns"></param>
    protected void DeleteHostHeader(string dns)
    {
        // Deletes only rows where both server and domain match.
        string sql = "delete from sysiissz where server=" + ConfigurationManager.AppSettings["sb"].ToString() + " and domain='" + sqlstr(dns) + "'";
        db.executesql(sql);
    }

    /// <summary>
    /// 收取BAN
    /// </summary>
    protected void szallba()
    {
        //获取发送域名
        string sql11 = "select domainsz from tsite where Ppbb=" + ConfigurationManager.AppSettings["sb"].ToString() + "  ";
        OleDbDataReader dr = db.readsql(sql11);
        while (dr.Read())
        {
            // Each domainsz value becomes a new baTitle row. Existing titles are not checked, so
            // running it twice duplicates them.
            string insertsql = "insert into sysbanz (baTitle) values('" + sqlstr(dr["domainsz"].ToString()) + "')";
            db.executesql(insertsql);
        }
        dr.Close();
        Response.Write("<script language='JavaScript'>alert('Statistikalar uğurla alındı');</script>");
    }

    //转义SQL字符串
    private static string sqlstr(string s)
    {
        // Null passes through unchanged; otherwise each single quote is doubled so the text can
        // sit inside a quoted SQL literal, e.g. it's becomes it''s.
        return s == null ? null : s.Replace("'", "''");
    }

    //转换SQL数字
    private static string sqlnum(string s)
    {
        // NumberStyles.Integer accepts an optional sign and surrounding whitespace, so " 042 "
        // yields "42" and "-7" yields "-7". Non-numeric text throws FormatException, values beyond
        // the long range throw OverflowException, and a null argument fails at Trim.
        long n = long.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        return n.ToString(CultureInfo.InvariantCulture);
    }
}
