/*
 * Runs an administration page for hosted sites whose records sit in the [dns], [temporarydns],
 * [user] and [zzurl] tables. Page_Load checks the session, then reads the "fel" query value to
 * pick a list query that fills GridView1, or to remove a site straight away. A "user" query value
 * opens a detail panel that readid fills and save_Click writes back. Removal always goes through
 * deldns for host records and deldata for the per-user tables, and some paths also call delfolder
 * on the folder that sitefolder resolves. The batch buttons act on rows ticked in the grid, keyed
 * by the grid's DataKeys.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.DirectoryServices;

public class system_user : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected GridView GridView1;
    protected Button btscuser;
    protected Button btscqbuser;
    protected Button zmf;
    protected Panel all;
    protected Literal time;
    protected TextBox dqtime;
    protected Literal syts;
    protected TextBox kj;
    protected DropDownList sf;
    protected Literal url;
    protected Literal zzurl;
    protected RadioButton kq;
    protected RadioButton gb;
    protected TextBox urltwo;
    protected TextBox username;
    protected TextBox pasone;
    protected TextBox pastwo;
    protected TextBox zh;
    protected TextBox da;
    protected TextBox zsxm;
    protected DropDownList xb;
    protected TextBox dh;
    protected TextBox qq;
    protected TextBox mail;
    protected TextBox dz;
    protected CheckBox folder;
    protected Button dksc;
    protected Button save;
    protected Button scab;
    protected Panel xx;
    protected TextBox cxuser;
    protected Button kscx;
    protected Panel cx;
    protected Literal tj;
    protected HtmlForm form1;

    /// <summary>
    /// Database helper shared by every query on the page; each reader it returns from readsql is
    /// closed by the method that opened it.
    /// </summary>
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // With no logged-in user in the session, the request goes to the login page and none of
        // the mode handling below runs.
        if (Session["user"] == null)
        {
            Response.Redirect("../login.aspx");
        }
        else
        {
            // A session holding this exact message string shows an alert and sends the browser
            // back to login instead of loading the page.
            if (Session["user"].ToString() == "验证码错误!")
            {
                Response.Write("<script>window.alert('验证码错误！点击确定返回登陆页面!');window.location.href='../login.aspx';</script>");
            }
            else
            {
                // The list modes bind only on the first request; on a postback the grid keeps its
                // data until paging or a button handler binds it again.
                if (Request["fel"] == "qkcxs")
                {
                    if (!IsPostBack)
                    {
                        readuser();
                        all.Visible = true;
                    }
                }
                if (Request["user"] != null)
                {
                    xx.Visible = true;
                    // readid runs only while the username box is empty, so it won't overwrite the
                    // fields on later requests while the box holds a value.
                    if (username.Text == "")
                    {
                        readid();
                    }
                }
                // The "dqsx" mode is checked twice: the search panel shows on every request, but
                // the list binds only on the first load.
                if (Request["fel"] == "dqsx")
                {
                    cx.Visible = true;
                }
                if (Request["fel"] == "dqsx")
                {
                    if (!IsPostBack)
                    {
                        all.Visible = true;
                        readdq();
                    }
                }
                if (Request["fel"] == "yskt")
                {
                    if (!IsPostBack)
                    {
                        all.Visible = true;
                        readsy();
                    }
                }
                if (Request["fel"] == "mfkt")
                {
                    if (!IsPostBack)
                    {
                        all.Visible = true;
                        readmf();
                    }
                }
                if (Request["fel"] == "sykt")
                {
                    if (!IsPostBack)
                    {
                        all.Visible = true;
                        readshiyong();
                    }
                }
                // Removes the registration tables and the host records but leaves the site folder
                // on disk. Unlike the list modes, it runs on every request that carries this
                // value.
                if (Request["fel"] == "scwz")
                {
                    deldata(Request["user"].ToString());
                    deldns(Request["ym"].ToString());
                    Response.Write("<script>history.go(-1)</script>");
                    Response.Write("<script>window.alert('您成功的删除了此网站的注册信息，网站数据没有删除!')</script>");
                }
                // Does the same as the previous block and also deletes the site folder, but only
                // when sitefolder accepts the user value.
                if (Request["fel"] == "qrsc")
                {
                    deldata(Request["user"].ToString());
                    deldns(Request["ym"].ToString());
                    string sitedir = sitefolder(Request["user"].ToString());
                    if (sitedir != null)
                    {
                        delfolder(sitedir);
                    }
                    Response.Write("<script>history.go(-1)</script>");
                    Response.Write("<script>window.alert('您成功的删除了此网站!')</script>");
                }
            }
        }
    }
    /// <summary>
    /// Makes text safe to put inside a single-quoted SQL literal by doubling each quote, so "a'b"
    /// becomes "a''b"; null becomes "".
    /// </summary>
    protected static string SqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
    /// <summary>
    /// Makes text safe to put inside a bracketed SQL identifier by doubling each closing bracket,
    /// so "a]b" becomes "a]]b"; null becomes "".
    /// </summary>
    protected static string SqlName(string value)
    {
        return value == null ? "" : value.Replace("]", "]]");
    }
    /// <summary>
    /// Maps a user to the folder "../&lt;user&gt;网站/" and returns its full path only when the
    /// folder sits directly under the site root (compared without case). For user "abc" the parent
    /// is the root, so the path is returned. For "a/b" the parent is root\a, so the result is null
    /// and callers skip the delete.
    /// </summary>
    private string sitefolder(string user)
    {
        char[] seps = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
        string root = Path.GetFullPath(Server.MapPath("../")).TrimEnd(seps);
        string dir = Path.GetFullPath(Server.MapPath("../" + user + "网站/"));
        string parent = Path.GetDirectoryName(dir.TrimEnd(seps));
        if (!string.Equals(parent, root, StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }
        return dir;
    }
    /// <summary>
    /// Lists every [dns] row, newest id first. When rows come back it shows the batch buttons and
    /// fills the summary, running the query a second time to count the rows.
    /// </summary>
    protected void readuser()
    {
        string sql = "Select * From [dns] order by id desc";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<script>window.alert('暂未找到任何信息!')</script>");
        }
        else
        {
            tj.Text = "共有:" + db.adaptersql(sql).Tables[0].Rows.Count + "个符合条件的记录，共" + GridView1.PageSize + "页。";
            btscuser.Visible = true;
            btscqbuser.Visible = true;
            zmf.Visible = true;
        }
    }
    /// <summary>
    /// Binds again with the query for the current mode, then sets the new page index and binds once
    /// more so the grid shows the chosen page.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        if (Request["fel"] == "qkcxs")
        {
            readuser();
        }
        if (Request["fel"] == "dqsx")
        {
            readdq();
        }
        if (Request["fel"] == "yskt")
        {
            readsy();
        }
        if (Request["fel"] == "mfkt")
        {
            readmf();
        }
        if (Request["fel"] == "sykt")
        {
            readshiyong();
        }
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    /// <summary>
    /// Loads the [dns] row whose name equals the "user" query value and copies its columns into the
    /// detail form. It also calls readzzurl and stores the row id in Session["userid"].
    /// </summary>
    protected void readid()
    {
        string sql = "select * from [dns] where [dns]='" + SqlText(Request["user"].ToString()) + "'";
        OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        // The link is built from the row's dns value, a dot, and the "url" app setting.
        url.Text = @"<a href='http://" + dr["dns"].ToString() + "." + System.Configuration.ConfigurationManager.AppSettings["url"].ToString() + "' target='_blank'>http://" + dr["dns"].ToString() + "." + System.Configuration.ConfigurationManager.AppSettings["url"].ToString() + "</a>";
        time.Text = dr["time"].ToString();
        dqtime.Text = dr["dqtime"].ToString();
        DateTime dt = DateTime.Now;
        // Once the stored expiry is earlier than now, the days left show as 0.
        if (DateTime.Parse(dt.ToString()) > DateTime.Parse(dr["dqtime"].ToString()))
        {
            syts.Text = "还可以使用:0天";
        }
        else
        {
            // Both date strings are cut off at the same point after their "日" character and parsed
            // again. The difference is a TimeSpan, written out as text.
            syts.Text = "还可以使用:" + (DateTime.Parse(dr["dqtime"].ToString().Remove(dr["dqtime"].ToString().LastIndexOf("日") + 3)) - DateTime.Parse(DateTime.Now.ToString().Remove(DateTime.Now.ToString().LastIndexOf("日") + 3))) + "天";
        }
        readzzurl();
        sf.SelectedValue = dr["class"].ToString();
        username.Text = dr["username"].ToString();
        username.Enabled = false;
        Session["userid"] = dr["id"].ToString();
        zh.Text = dr["username"].ToString();
        da.Text = dr["da"].ToString();
        zsxm.Text = dr["zsxm"].ToString();
        xb.SelectedValue = dr["xb"].ToString();
        dh.Text = dr["dh"].ToString();
        dz.Text = dr["dz"].ToString();
        qq.Text = dr["qq"].ToString();
        mail.Text = dr["mail"].ToString();
        kj.Text = dr["kj"].ToString();
        // Sets the radio pair from two columns. When "zs" is "yes" it is applied after "qd", so it
        // wins if both match.
        if (dr["qd"].ToString() == "ok")
        {
            kq.Checked = true;
            gb.Checked = false;
        }
        if (dr["zs"].ToString() == "yes")
        {
            kq.Checked = false;
            gb.Checked = true;
        }
        urltwo.Text = dr["domain"].ToString();
        dr.Close();
    }
    /// <summary>
    /// Runs the delete from the detail panel. The host records and tables are keyed on the username
    /// box, while the folder is keyed on the "user" query value, and the folder goes only if the
    /// checkbox is ticked.
    /// </summary>
    protected void scab_Click(object sender, EventArgs e)
    {
        deldns(username.Text.Trim());
        deldata(username.Text.Trim());
        bool tf = folder.Checked;
        if (tf.ToString() == "True")
        {
            string sitedir = sitefolder(Request["user"].ToString());
            if (sitedir != null)
            {
                delfolder(sitedir);
            }
        }
        Response.Write("<script>window.alert('您操作成功!')</script>");
        Response.Write("<script>history.go(-1)</script>");
    }

    /// <summary>
    /// The first click only shows the confirm button and the folder checkbox, so deleting takes two
    /// clicks.
    /// </summary>
    protected void dksc_Click(object sender, EventArgs e)
    {
        scab.Visible = true;
        dksc.Visible = false;
        folder.Visible = true;
    }
    /// <summary>
    /// For each [temporarydns] row of the user, strips "." plus the "url" setting from the stored
    /// host name and passes the rest to DeleteHostHeader.
    /// </summary>
    protected void deldns(string name)
    {
        string sql = "select * from [temporarydns] where username='" + SqlText(name) + "'";
        OleDbDataReader dr = db.readsql(sql);
        while (dr.Read())
        {
            DeleteHostHeader(dr["dns"].ToString().Replace("." + System.Configuration.ConfigurationManager.AppSettings["url"].ToString(), ""));
        }
        dr.Close();
    }
    /// <summary>
    /// Deletes [dns] rows that begin with the given prefix and a dot and end with a dot and the
    /// "url" setting. For prefix "abc" and setting S, "abc.S" matches.
    /// </summary>
    protected void DeleteHostHeader(string dns)
    {
        string sql = "DELETE FROM [dns] WHERE [dns] LIKE '%." + System.Configuration.ConfigurationManager.AppSettings["url"].ToString() + "' AND [dns] LIKE '" + SqlText(dns) + ".%' ";
        db.executesql(sql);
    }
    #region 功能0
    /// <summary>
    /// Searches for usernames containing the trimmed text. On the first match the browser goes to
    /// this page with that user; with no match the search panel is hidden.
    /// </summary>
    protected void kscx_Click(object sender, EventArgs e)
    {
        if (cxuser.Text.Trim() != "")
        {
            string sql = "select * from dns where username like '%" + SqlText(cxuser.Text.Trim()) + "%'";
            OleDbDataReader dr = db.readsql(sql);
            if (dr.Read())
            {
                Response.Write("<script>window.alert('您查找的会员存在！点击确定查看!');window.location.href='user.aspx?user=" + dr["username"].ToString() + "';</script>");
            }
            else
            {
                Response.Write("<script>window.alert('对不起！您所查询的会员并不存在!');</script>");
                cx.Visible = false;
            }
        }
        else
        {
            Response.Write("<script>window.alert('请输入搜索内容!')</script>");
        }
    }
    /// <summary>
    /// Lists [dns] rows whose dqtime is earlier than the current time, with the newest [time]
    /// first. The current time is written into the SQL as text.
    /// </summary>
    protected void readdq()
    {
        string sql = "select * from [dns] where [dqtime]<'" + DateTime.Now + "' order By [time] desc";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<script>window.alert('没有符合你搜索的信息!')</script>");
        }
        else
        {
            tj.Text = "共有:" + db.adaptersql(sql).Tables[0].Rows.Count + "个符合条件的记录，共" + GridView1.PageSize + "页。";
            btscuser.Visible = true;
            btscqbuser.Visible = true;
        }
    }
    /// <summary>
    /// Lists [dns] rows whose dqtime is later than now, using the same text comparison and ordering
    /// as readdq.
    /// </summary>
    protected void readshiyong()
    {
        string sql = "select * from [dns] where [dqtime]>'" + DateTime.Now + "' order By [time] desc";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<script>window.alert('没有已使用条数!')</script>");
        }
        else
        {
            btscuser.Visible = true;
            btscqbuser.Visible = true;
            tj.Text = "共有:" + db.adaptersql(sql).Tables[0].Rows.Count + "个符合条件的记录，共" + GridView1.PageSize + "页。";
        }
    }
    /// <summary>
    /// Uses the same query as readuser but does not show the zmf button.
    /// </summary>
    protected void readsy()
    {
        string sql = "select * from [dns] order by [id] desc";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<script>window.alert('没有找到所有信息!')</script>");
        }
        else
        {
            btscuser.Visible = true;
            btscqbuser.Visible = true;
            tj.Text = "共有:" + db.adaptersql(sql).Tables[0].Rows.Count + "个符合条件的记录，共" + GridView1.PageSize + "页。";
        }
    }
    #endregion
    #region 会员资料
    /// <summary>
    /// Checks the form and writes it to [user] and [dns]. Both updates run only after phone,
    /// address, real name and both account fields pass, in that order; the first empty field stops
    /// the save with its own alert.
    /// </summary>
    protected void save_Click(object sender, EventArgs e)
    {
        string sex;
        if (username.Text.Trim() == "")
        {
            Response.Write("<script>window.alert('错误!系统操作错误，点击确定返回!');history.go(-1)</script>");
        }
        else
        {
            // The chosen radio becomes "yes" or "no" and is written to both [ts] and [zs] of the
            // [dns] row, while [qd] is always reset to 'no'.
            if (kq.Checked == true)
            {
                sex = "yes";
            }
            else
            {
                sex = "no";
            }
            // Matching, non-empty passwords are lowercased and MD5-hashed into the session. Both
            // left empty keeps the stored password, and any other pair ends the save.
            if (pasone.Text.Trim() == pastwo.Text.Trim() && pasone.Text.Trim() != "")
            {
                Session["userpassword"] = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(pasone.Text.Trim().ToLower(), "MD5");
            }
            else
            {
                if (pasone.Text.Trim() == "" && pastwo.Text.Trim() == "")
                {

                }
                else
                {
                    Response.Write("<script>window.alert('两次输入密码不相等，请在重输入!')</script>");
                    return;
                }
            }
            string sql = "update [user]set [username]='" + SqlText(Session["user"].ToString()) + "',[zh]='" + SqlText(zh.Text.Trim()) + "',[da]='" + SqlText(da.Text.Trim()) + "',[zsxm]='" + SqlText(zsxm.Text.Trim()) + "',[xb]='" + SqlText(xb.SelectedValue) + "',[dh]='" + SqlText(dh.Text.Trim()) + "',[dz]='" + SqlText(dz.Text.Trim()) + "',[qq]='" + SqlText(qq.Text.Trim()) + "',[mail]='" + SqlText(mail.Text.Trim()) + "',[class]='" + SqlText(sf.SelectedValue.ToString()) + "',[time]='" + SqlText(dqtime.Text.Trim()) + "',[path]='" + SqlText(url.Text.Trim()) + "',[kj]='" + SqlText(kj.Text.Trim()) + "' where [username]='" + SqlText(username.Text.Trim()) + "'";
            // Once a hash is in the session it stays there, so every later save in the same
            // session writes it into [userpassword] again.
            if (Session["userpassword"] != null)
            {
                sql = "update [user]set [username]='" + SqlText(Session["user"].ToString()) + "',[userpassword]='" + SqlText(Session["userpassword"].ToString()) + "',[zh]='" + SqlText(zh.Text.Trim()) + "',[da]='" + SqlText(da.Text.Trim()) + "',[zsxm]='" + SqlText(zsxm.Text.Trim()) + "',[xb]='" + SqlText(xb.SelectedValue) + "',[dh]='" + SqlText(dh.Text.Trim()) + "',[dz]='" + SqlText(dz.Text.Trim()) + "',[qq]='" + SqlText(qq.Text.Trim()) + "',[mail]='" + SqlText(mail.Text.Trim()) + "',[class]='" + SqlText(sf.SelectedValue.ToString()) + "',[time]='" + SqlText(dqtime.Text.Trim()) + "',[path]='" + SqlText(url.Text.Trim()) + "',[kj]='" + SqlText(kj.Text.Trim()) + "' where [username]='" + SqlText(username.Text.Trim()) + "'";
            }
            if (dh.Text.Trim() != "")
            {
                if (dz.Text.Trim() != "")
                {
                    if (zsxm.Text.Trim() != "")
                    {
                        if (zh.Text.Trim() != "" && da.Text.Trim() != "")
                        {
                            string sql2 = "update [dns]set [ts]='" + sex + "',[zs]='" + sex + "',[class]='" + SqlText(sf.SelectedValue) + "',[dqtime]='" + SqlText(dqtime.Text.Trim()) + "',[domain]='" + SqlText(urltwo.Text) + "',[kj]='" + SqlText(kj.Text) + "',[qd]='no' where [username]='" + SqlText(username.Text.Trim()) + "'";
                            db.executesql(sql);
                            db.executesql(sql2);
                            Response.Write("<script>window.alert('修改成功!')</script>");
                        }
                        else
                        {
                            Response.Write("<script>window.alert('对不起帐号位数一定要等于或则大于6位，或则是用户名后7位，对不起密码和帐号不能为空，请在修改!')</script>");
                        }
                    }
                    else
                    {
                        Response.Write("<script>window.alert('对不起真实姓名不能为空，请在修改!')</script>");
                    }
                }
                else
                {
                    Response.Write("<script>window.alert('对不起地址不能为空，请在修改!')</script>");
                }
            }
            else
            {
                Response.Write("<script>window.alert('对不起电话不能为空，请在修改!')</script>");
            }
        }
    }
    /// <summary>
    /// Builds a list of link entries from [zzurl] rows for the user, skipping any row whose zzurl
    /// equals the user name. Only rows whose dns equals the "url" setting are used, and "无" is
    /// shown when none match.
    /// </summary>
    protected void readzzurl()
    {
        string sql = "select * from [zzurl] where [username]='" + SqlText(Request["user"].ToString()) + "' and [zzurl]<>'" + SqlText(Request["user"].ToString()) + "' and [dns]='" + System.Configuration.ConfigurationManager.AppSettings["url"].ToString() + "'";
        OleDbDataReader dr = db.readsql(sql);
        while (dr.Read())
        {
            zzurl.Text = zzurl.Text + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='http://" + dr["zzurl"].ToString() + "' target='_blank'>http://" + dr["zzurl"].ToString() + "</a>";
        }
        if (zzurl.Text.Trim() == "")
        {
            zzurl.Text = "无";
        }
        dr.Close();
    }
    #endregion
    /// <summary>
    /// Deletes every file in the folder, recurses into each subfolder, then removes the folder
    /// itself. A path that doesn't exist is ignored.
    /// </summary>
    protected void delfolder(string dir)
    {
        if (Directory.Exists(dir))
        {
            string[] directory = Directory.GetFileSystemEntries(dir);
            for (int i = 0; i < directory.Length; i++)
            {
                string name = directory[i];
                if (File.Exists(name))
                {
                    File.Delete(name);
                }
                else
                {
                    delfolder(name);
                }
            }
            Directory.Delete(dir, true);
        }
    }
    /// <summary>
    /// Deletes the whole "../web" folder tree under the site.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        delfolder(Server.MapPath("../web"));
    }
    /// <summary>
    /// Drops the user's per-site tables, each named as a prefix followed by the user name. Where a
    /// table has a primary key named "PK_" plus the table name, that key is dropped before the
    /// table. The name is bracket-escaped first so it can't close the identifier early.
    /// </summary>
    protected void deldata(string name)
    {
        name = SqlName(name);
        string sql0 = "ALTER TABLE [sms" + name + "] drop constraint [PK_sms" + name + "]";
        db.executesql(sql0);
        string sql = "DROP TABLE [sms" + name + "]";
        db.executesql(sql);
        string sql1 = "ALTER TABLE [news" + name + "] drop constraint [PK_news" + name + "]";
        db.executesql(sql1);
        string sql2 = "DROP TABLE [news" + name + "]";
        db.executesql(sql2);
        string sql3 = "ALTER TABLE [lightdata" + name + "] drop constraint [PK_lightdata" + name + "]";
        db.executesql(sql3);
        string sql4 = "DROP TABLE [lightdata" + name + "]";
        db.executesql(sql4);
        string sql25 = "ALTER TABLE [digg" + name + "] drop constraint [PK_digg" + name + "]";
        db.executesql(sql25);
        string sql5 = "DROP TABLE [digg" + name + "]";
        db.executesql(sql5);
        string sql26 = "ALTER TABLE [letter" + name + "] drop constraint [PK_letter" + name + "]";
        db.executesql(sql26);
        string sql6 = "DROP TABLE [letter" + name + "]";
        db.executesql(sql6);

        // The form, file, news, sms, down and pic groups each also drop a companion "about" table,
        // which has no key-drop step.
        string sql7 = "ALTER TABLE [form" + name + "] drop constraint [PK_form" + name + "]";
        db.executesql(sql7);
        string sql8 = "DROP TABLE [form" + name + "]";
        db.executesql(sql8);
        string sql9 = "DROP TABLE [formabout" + name + "]";
        db.executesql(sql9);
        string sql10 = "ALTER TABLE [file" + name + "] drop constraint [PK_file" + name + "]";
        db.executesql(sql10);
        string sql11 = "DROP TABLE [file" + name + "]";
        db.executesql(sql11);
        string sql12 = "DROP TABLE [fileabout" + name + "]";
        db.executesql(sql12);

        string sql13 = "ALTER TABLE [news" + name + "] drop constraint [PK_news" + name + "]";
        db.executesql(sql13);
        string sql14 = "DROP TABLE [news" + name + "]";
        db.executesql(sql14);
        string sql15 = "DROP TABLE [newsabout" + name + "]";
        db.executesql(sql15);

        string sql16 = "ALTER TABLE [sms" + name + "] drop constraint [PK_sms" + name + "]";
        db.executesql(sql16);
        string sql17 = "DROP TABLE [sms" + name + "]";
        db.executesql(sql17);
        string sql18 = "DROP TABLE [smsabout" + name + "]";
        db.executesql(sql18);

        string sql19 = "ALTER TABLE [down" + name + "] drop constraint [PK_down" + name + "]";
        db.executesql(sql19);
        string sql20 = "DROP TABLE [down" + name + "]";
        db.executesql(sql20);
        string sql21 = "DROP TABLE [downabout" + name + "]";
        db.executesql(sql21);
        string sql22 = "ALTER TABLE [pic" + name + "] drop constraint [PK_pic" + name + "]";
        db.executesql(sql22);
        string sql23 = "DROP TABLE [pic" + name + "]";
        db.executesql(sql23);
        string sql24 = "DROP TABLE [picabout" + name + "]";
        db.executesql(sql24);
    }
    /// <summary>
    /// Lists [temporarydns] rows whose time is before now and whose zs is 'no', newest id first.
    /// </summary>
    protected void readmf()
    {
        string sql = "select * from [temporarydns] where [time]<'" + DateTime.Now + "' and [zs]='no' order by [id] desc";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<script>window.alert('没有找到所有试用信息!')</script>");
        }
        else
        {
            btscuser.Visible = true;
            btscqbuser.Visible = true;
            tj.Text = "共有:" + db.adaptersql(sql).Tables[0].Rows.Count + "个符合条件的记录，共" + GridView1.PageSize + "页。";
        }
    }
    #region  批量操作
    /// <summary>
    /// Copies the header "chkAll" box's state onto the "chkch" box in every row on the current grid
    /// page.
    /// </summary>
    protected void chkAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < GridView1.Rows.Count; i++)
        {
            CheckBox chk = (CheckBox)GridView1.Rows[i].FindControl("chkch");
            chk.Checked = ((CheckBox)GridView1.HeaderRow.FindControl("chkAll")).Checked;
        }
    }
    /// <summary>
    /// For each ticked row, uses the row's data key as the user name and removes its host records
    /// and tables; the site folder is left on disk.
    /// </summary>
    protected void btscuser_Click(object sender, EventArgs e)
    {
        foreach (GridViewRow gviewrow in GridView1.Rows)
        {
            CheckBox subItemCB = (CheckBox)gviewrow.FindControl("chkch");
            if (subItemCB.Checked)
            {
                int rowindex = gviewrow.RowIndex;
                string key = GridView1.DataKeys[rowindex].Value.ToString();
                deldns(key);
                deldata(key);
            }
        }
        Response.Write("<script>window.alert('您操作成功!');</script>");
        Response.Write("<script>history.go(-1)</script>");
    }
    /// <summary>
    /// Does the same as btscuser_Click and also deletes each user's folder when sitefolder accepts
    /// the key.
    /// </summary>
    protected void btscqbuser_Click(object sender, EventArgs e)
    {
        foreach (GridViewRow gviewrow in GridView1.Rows)
        {
            CheckBox subItemCB = (CheckBox)gviewrow.FindControl("chkch");
            if (subItemCB.Checked)
            {
                int rowindex = gviewrow.RowIndex;
                string key = GridView1.DataKeys[rowindex].Value.ToString();
                deldns(key);
                deldata(key);
                string sitedir = sitefolder(key);
                if (sitedir != null)
                {
                    delfolder(sitedir);
                }
            }
        }
        Response.Write("<script>window.alert('您操作成功!');</script>");
        Response.Write("<script>history.go(-1)</script>");

    }

    /// <summary>
    /// For each ticked row, sets [mfkt] to 'no' in the [user] row whose username equals the row's
    /// data key; nothing is deleted.
    /// </summary>
    protected void zmf_Click(object sender, EventArgs e)
    {
        foreach (GridViewRow gviewrow in GridView1.Rows)
        {
            CheckBox subItemCB = (CheckBox)gviewrow.FindControl("chkch");
            if (subItemCB.Checked)
            {
                int rowindex = gviewrow.RowIndex;
                string key = GridView1.DataKeys[rowindex].Value.ToString();
                db.executesql("update [user] set [mfkt]='no' where [username]='" + SqlText(key.ToString()) + "'");
            }
        }
        Response.Write("<script>window.alert('您操作成功!');</script>");
        Response.Write("<script>history.go(-1)</script>");
    }
    #endregion
}
