/*
 * Shows and saves the signed-in user's site profile, and reports how much disk space the user's
 * web folder uses against a limit. On first load, Page_Load fills the form from the web_info table
 * through readpz and builds DNS links through readdns. It then walks the folder with readfile and
 * draws the usage bar with kjzt. These steps share the counter fields, so readpz and readfile must
 * run before kjzt. save_Click either inserts a new web_info row when the open option is chosen, or
 * updates the user's row.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.IO;
public partial class admin_web : System.Web.UI.Page
{
    /// <summary>
    /// Running total in kilobytes, added to by readfile. Each file counts as whole kilobytes plus
    /// one.
    /// </summary>
    double thxs;
    /// <summary>
    /// Number of subdirectories that readfile has visited.
    /// </summary>
    double zjsdrs;
    /// <summary>
    /// Number of files that readfile has counted.
    /// </summary>
    double ysdrs;
    double bb;
    /// <summary>
    /// Limit read from web_jfkj by readpz; kjzt treats it as megabytes and divides by it.
    /// </summary>
    valtaria.database dbconnect = new valtaria.database();
    ralbelia.dalvinex writedns = new ralbelia.dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["mylx2008"] == null)
        {
            Response.Redirect("login.aspx");
            return;
        }
        // A user whose midlx has this value gets an alert, and the response ends before any data
        // is read.
        if (Session["midlx"].ToString() == "每日客户")
        {
            Response.Write("<script>alert('你无权限更改该帐户的信息!')</script>");
            Response.End();
            return;
        }
        // dqsj is empty only until readpz fills it, so this check loads the form once. On a
        // postback the Literal keeps its text, and the values the user typed are not overwritten.
        if (dqsj.Text.Trim() == "")
        {
            readpz();
            readdns();
            // readdns only appends links, so an empty text means no dns row matched.
            if (mydns.Text == "")
            {
                mydns.Text = "试用用户";
            }
            // Counters start at zero for each request, and readfile must finish before kjzt reads
            // them.
            readfile(Server.MapPath(".." + "/" + Session["my2008user"].ToString() + "/web"));
            kjzt();
            writedns.readsf("userinfo/" + System.Web.HttpContext.Current.Request.Url.Host.ToString());
            if (Session["mylx2008"] != null)
            {
                if (Session["midlx"].ToString() == "网站管理员")
                {
                    gb.Enabled = false;
                    kq.Enabled = false;
                }
                else
                {
                    gb.Enabled = true;
                    kq.Enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Fields are checked in order, and the first empty one shows an alert and stops the save.
    /// </summary>
    protected void save_Click(object sender, EventArgs e)
    {

        if (zsxm.Text.Trim() == "")
        {
            Response.Write("<script>alert('请填写真实姓名')</script>");
            return;
        }
        if (dh.Text.Trim() == "")
        {
            Response.Write("<script>alert('请填写联系电话')</script>");
            return;
        }
        if (dz.Text.Trim() == "")
        {
            Response.Write("<script>alert('请填写联系地址')</script>");
            return;
        }
        if (qq.Text.Trim() == "")
        {
            Response.Write("<script>alert('请填写QQ')</script>");
            return;
        }
        if (mail.Text.Trim() == "")
        {
            Response.Write("<script>alert('请填写E-mail')</script>");
            return;
        }
        OleDbDataReader newr;
        string mdz;
        // web_lx code: "1" when gb is checked, otherwise "2"; the kq branch replaces it with "3".
        if (gb.Checked.Equals(true))
        {
            mdz = "1";
        }
        else
        {
            mdz = "2";
        }
        if (kq.Checked.Equals(true))
        {
            if (url.Text.Trim() == "")
            {
                Response.Write("<script>alert('请填写URL');</script>");
                return;
            }
            else
            {
                string sql = "select * from web_info where web_url='" + sqltext(url.Text.Replace("http://", "").Trim().Replace("/", "")) + "' and userid=" + Session["my2008user"].ToString() + "";
                newr = dbconnect.readsql(sql);
                mdz = "3";
                // Any matching row shows the alert and returns before the insert.
                while (newr.Read())
                {
                    Response.Write("<script>alert('该网址已经存在!')</script>");
                    return;
                }
                newr.Close();
                string[] ss = {"insert into web_info (web_name,web_url,userid,web_dh,web_dz,web_qq,web_mail,web_lx,web_star) values(",
                        "'" , sqltext(zsxm.Text.Trim()) , "',",
                        "'" , sqltext(url.Text.Trim()) , "',",
                        "" , Session["my2008user"].ToString() , "," ,
                        "'" , sqltext(dh.Text.Trim()) , "',",
                        "'" , sqltext(dz.Text.Trim()) , "',",
                        "'" , sqltext(qq.Text.Trim()) , "',",
                        "'" , sqltext(mail.Text.Trim()) , "',",
                        "'" , mdz , "',",
                        "'" , sqltext(xb.SelectedValue.Trim()) , "')"
                };
                string exesql = string.Concat(ss);
                dbconnect.executesql(exesql);
                Response.Write("<script>alert('资料修改成功!可以进入站长设置进行开通站点!')</script>");
                Response.Write("<script>this.location.href='info.aspx';</script>");
                return;
            }
        }
        // When kq is not checked, any existing web_info row for this user stops the method before
        // the update below runs.
        string ss2 = "" + mdz + "";
        string sqlstr = string.Concat(new string[] {
                "select web_url from web_info where userid=",Session["my2008user"].ToString(),
                ""
                });
        newr = dbconnect.readsql(sqlstr);
        while (newr.Read())
        {
            Response.Write("<script>alert('您已经开通该服务器上的站点了，请进入站长设置 - > 网站信息 操作!')</script>");
            return;
        }
        newr.Close();
        string[] dd = {"update web_info set web_name='",
                        sqltext(zsxm.Text.Trim()) , "',",
                        "web_star='" , sqltext(xb.SelectedValue.Trim()) , "',",
                        "web_dh='" , sqltext(dh.Text.Trim()) , "',",
                        "web_dz='" , sqltext(dz.Text.Trim()) , "',",
                        "web_qq='" , sqltext(qq.Text.Trim()) , "',",
                        "web_mail='" , sqltext(mail.Text.Trim()) , "',",
                        "web_url='" , sqltext(url.Text.Replace("http://", "").Trim().Replace("/", "")) , "',",
                        "web_lx='" , ss2 , "'",
                        "where userid=" , Session["my2008user"].ToString() , ""
            };
        string exesqlstr = string.Concat(dd);
        dbconnect.executesql(exesqlstr);
        Response.Write("<script>alert('资料修改成功!')</script>");  
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
    /// O'Neil becomes O''Neil.
    /// </summary>
    protected string sqltext(string value)
    {
        return value.Replace("'", "''");
    }

    //读取配置信息
    protected void readpz()
    {
        string strsql = "select web_name,web_star,web_dh,web_dz,web_qq,web_mail,web_url,web_jfkj,web_lx,web_sj from web_info where userid=" + Session["my2008user"].ToString() + "";
        OleDbDataReader nr = dbconnect.readsql(strsql);
        // Only the first row is used; the return value of Read is not checked.
        nr.Read();
        // A fixed sentinel date is shown as the unlimited text instead of the date itself.
        if (nr["web_sj"].ToString() != "3000-06-01")
            dqsj.Text=nr["web_sj"].ToString() ;
        else
            dqsj.Text = "无限";
        // Only the codes "3" and "1" set the radio buttons; any other web_lx value leaves them as
        // they were.
        if (nr["web_lx"].ToString() == "3")
        {
            kq.Checked = true;
            gb.Checked = false;
            js.Text = "开启";
        }
        if (nr["web_lx"].ToString() == "1")
        {
            kq.Checked = false;
            gb.Checked = true;
            js.Text = "关闭";
        }

        url.Text = nr["web_url"].ToString();
        // The link host is the user id followed by the ddns app setting, for example "u1." plus
        // the domain.
        dns.Text="<a href=http://"+ Session["my2008user"].ToString() + "."+ System.Configuration.ConfigurationManager.AppSettings["ddns"].ToString() +" target=_blank title="+ Session["my2008user"].ToString() + "." + System.Configuration.ConfigurationManager.AppSettings["ddns"].ToString() + ">"+Session["my2008user"].ToString() + "." + System.Configuration.ConfigurationManager.AppSettings["ddns"].ToString() + "</a>( <a href=ralbelia.aspx>DNS管理</a> )";
        zsxm.Text = nr["web_name"].ToString();

        xb.SelectedValue = nr["web_star"].ToString();

        dh.Text = nr["web_dh"].ToString();

        dz.Text = nr["web_dz"].ToString();

        qq.Text = nr["web_qq"].ToString();

        mail.Text = nr["web_mail"].ToString();
        bb = double.Parse(nr["web_jfkj"].ToString());//空间限制大小

        nr.Close();

    }

    protected void readdns()
    {
        // Matches rows owned by the user, or rows whose dqym equals the user's subdomain under
        // ddns.
        string strsql = "select * from dns where userid=" + Session["my2008user"].ToString() + " or dqym='" + Session["my2008user"].ToString() + "."+ System.Configuration.ConfigurationManager.AppSettings["ddns"].ToString() + "'";
        OleDbDataReader nr = dbconnect.readsql(strsql);
        while (nr.Read())
        {
            string ym = nr["dqym"].ToString().Replace("http://", "");
            // The name is attribute-encoded for href and title and HTML-encoded for the link text.
            string ymattr = HttpUtility.HtmlAttributeEncode(ym);
            mydns.Text += "<a href=\"http://" + ymattr + "\" target=_blank title=\"http://" + ymattr + "\">http://" + HttpUtility.HtmlEncode(ym) + "</a>&nbsp;&nbsp";
        }
        nr.Close();
    }
    /// <summary>        
    /// 读取站点的大小        
    /// </summary> 
    protected void readfile(string user)
        {    
           string[] entries;    
        // GetFileSystemEntries returns files and folders together, so File.Exists tells them apart
        // below.
        entries = Directory.GetFileSystemEntries(user);    
        for(int i=0;i<entries.Length;i++)    
        {       
            if (File.Exists(entries[i]))
                {
                    ysdrs++;
                    FileInfo tt = new FileInfo(entries[i]);
                    // The integer division comes first, so 1500 bytes adds 1+1 = 2, a 0-byte file
                    // adds 1, and 2048 bytes adds 3.
                    thxs += Convert.ToInt32(tt.Length / 1024) + 1;
                }
                else
                {
                    zjsdrs++;
                    // Recurses into each subfolder and adds to the same fields, so the totals
                    // cover the whole tree.
                    readfile(entries[i]);
                }
        }
    }

    /// <summary>
    /// Keeps at most one digit after the last '.', for example 12.345 becomes "12.3", while "12.3"
    /// and "5" stay as they are. Only a '.' separator is recognised.
    /// </summary>
    protected string cutdot(double value)
    {
        string text = value.ToString();
        int dot = text.LastIndexOf(".");
        if (dot >= 0 && dot + 2 < text.Length)
            text = text.Remove(dot + 2);
        return text;
    }

    protected void kjzt()
    {
        // Kilobytes to megabytes; for example, 51200 KB gives 50 MB.
        double kj = (double)thxs / 1024.0;
        double kjtj = kj / bb * 100.0;
        string hy = cutdot(kjtj) + "%";
        double hs;
        double ht;

        //显示景图片
        hs = 300.0;
        // Bar width in pixels: with 50 MB used of a 100 MB limit, ht = 0.5 × 300 = 150, and the
        // percentage is 50%.
        ht = kj / bb * hs;
        // Over the limit, a full 300-pixel image replaces the proportional bar.
        if (kj > bb)
            jd.Text = "<img src=ace/jfbz.GIF height=16 width=300></img>" + bb.ToString() + "MB";
        else
            jd.Text = "<span style=display:inline-block;width:" + hs + "px;background:url(ace/jfkj.GIF)><img src=ace/jfqk.GIF height=16 width=" + ht + "></img></span>" + bb.ToString() + "MB";

        zt.Text = "   文件空间：<span class=red2>" + hy + "</span> ( " + cutdot(kj) + " M ) , 子目录:" + zjsdrs + "个 , 文件:" + ysdrs + "个";
    }

}
