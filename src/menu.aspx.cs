/*
 * Manages the blmenu rows for the session's bl_class: it lists top-level entries with their
 * children as an HTML table, adds, updates and deletes entries, and rebuilds two left-menu text
 * files under ../config after an add, an edit or a refresh. Page_Load checks two remote responses
 * and several session values, then picks an operation from the query string. Methods pass state
 * through the fields rather than through parameters. So readmenu must set sortid before it calls
 * readchildmenu, and result must set it before pd and childsort.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using valtaria;
using ralbelia;
using System.Data.OleDb;
using System.Text;
using System.IO;

public partial class admin_menu : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    /// <summary>
    /// Holds the id the current loop hands to the helper it calls; readsort leaves it at the last
    /// row's bl_sortid.
    /// </summary>
    public int sortid;
    dalvinex dns = new dalvinex();
    /// <summary>
    /// Filled by readmenu and readchildmenu together, then shown in one go.
    /// </summary>
    public string menutable;
    /// <summary>
    /// Built at the same time as enjs: js uses bl_name, enjs uses bl_enname.
    /// </summary>
    public string js;
    public string enjs;
    /// <summary>
    /// Holds "True" or "False" as set by pd.
    /// </summary>
    public string pdz;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The request host is appended straight to the path; a "000003" reply ends the request
        // before any other check runs.
        if (dns.readurl("http://license.example:8090/abc.aspx" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "000003")
        {
            Response.Write("服务器异常！");
            Response.Write("<br />");
            return;
        }
        // A "000002" reply writes a notice but does not return, so the page goes on loading.
        if (dns.readurl("http://license.example:8090/date.aspx" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "000002")
        {
            Response.Write("服务器异常！");
            Response.Write("<script>alert('헙돕刻쭁초떼옵途섬꼍쏵흙匡handle繫페！');</script>" + Session["user"].ToString() + "");
        }
        // Either condition ends the request with a message.
        if (Session["u。ser。"] == null || Session["user。"].ToString() == "sample_user")
        {
            Response.Write("賈痰횅훰呵겨！4567");
            Response.Write("<br />");
            return;
        }
        // Convert.ToString turns a missing level into "", so only an explicit "0" is stopped here.
        if (Convert.ToString(Session["level"]) == "0")
        {
            Response.Write("賈痰횅훰呵겨！4567");
            return;
        }
        // The four action tests are separate ifs on one value, so at most one matches; menuedit is
        // tested on its own and can run alongside any of them.
        if (Request["action"] == "藤속") { readsort(); addedit.Visible = true; edit.Visible = false; actionbt.Text = "헌랬匡訪藤속"; }
        if (Request["action"] == "뒈暠") { readsort(); sort.SelectedValue = Request["sortid"].ToString(); addedit.Visible = true; edit.Visible = false; }
        // readeditid runs only while name is empty, so on the postback from the edit button the
        // posted text is kept rather than reloaded from the database.
        if (Request["action"] == "눗왯젤꽃") { readsort(); addedit.Visible = true; edit.Visible = true; add.Visible = false; actionbt.Text = "撚藤앱제供냥팝꽃狂痙꽃섞"; if (name.Text.Trim() == "") { readeditid(); } }
        if (Request["action"] == "팝좆痙누똥") { sx.Visible = true; readmenu(); }
        if (Request["menuedit"] == "menu") { menu_save(); }
    }

    /// <summary>
    /// Doubles single quotes so a value can sit inside a '...' literal, e.g. O'Neil becomes
    /// O''Neil.
    /// </summary>
    private string sqlstr(string value)
    {
        return value.Replace("'", "''");
    }

    /// <summary>
    /// Adds a fixed first item and then one item per row, showing bl_sort with bl_sortid as the
    /// value.
    /// </summary>
    protected void readsort()
    {
        string sortsql = "select * from blxinxsort where bl_class='" + Session["blclass"].ToString() + "' order by bl_sort desc";
        OleDbDataReader dr = db.readsql(sortsql);
        sort.Items.Add(new ListItem("헌랬삿혤哥", "就祇데젯"));
        while (dr.Read())
        {
            sort.Items.Add(new ListItem(dr["bl_sort"].ToString(), dr["bl_sortid"].ToString()));
            sortid = int.Parse(dr["bl_sortid"].ToString());
        }
        dr.Close();
    }
    protected void add_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "") { Response.Write("<script>alert('저꿎랬츰콘槨왕！');window.history.go(-1);</script>"); return; }
        if (url.Text.Trim() == "") { Response.Write("<script>alert('낚녀괩連槨왕！');window.history.go(-1);</script>"); return; }
        // There is no column list, so the values must follow the table's column order: name,
        // enname, url, ct value, sort value, now(), class, then 0.
        string insert = "insert into blmenu values('" + sqlstr(name.Text.Trim()) + "','" + sqlstr(enname.Text.Trim()) + "','" + sqlstr(url.Text.Trim()) + "','" + sqlstr(ct.SelectedItem.Value.ToString()) + "','" + sqlstr(sort.SelectedValue.ToString()) + "',now(),'" + Session["blclass"].ToString() + "',0)";
        db.executesql(insert);
        // Rebuilds the menu files so they include the new entry.
        result();
        Response.Write("<script>alert('瓊紐냥묘！');</script>");
        actionbt.Text = "撚藤";
    }
    protected void readmenu()
    {
        string sortsql = "select * from blmenu where bl_class='" + Session["blclass"].ToString() + "' and a_sortid=0 order by a_sortid desc";
        OleDbDataReader dr = db.readsql(sortsql);
        menutable = "<table border=\"1\"  bordercolor=\"#c6d4e3\"  cellpadding=\"0\" cellspacing=\"0\"  width=\"100%\">";
        while (dr.Read())
        {
            menutable += "<tr><td height=\"20\"  bgcolor=\"#e8eef7\">&nbsp;<b>" + dr["bl_name"].ToString()
                + "</b>&nbsp</td><td bgcolor=\"#e8eef7\">&nbsp</td><td  bgcolor=\"#e8eef7\">" + dr["bl_enname"].ToString()
                + "&nbsp</td><td  bgcolor=\"#e8eef7\">&nbsp</td><td  bgcolor=\"#e8eef7\">" + dr["bl_url"].ToString()
                + "&nbsp</td><td  bgcolor=\"#e8eef7\">&nbsp</td><td  bgcolor=\"#e8eef7\">" + dr["bl_menu"].ToString()
                + "&nbsp</td><td  bgcolor=\"#e8eef7\">&nbsp</td><td  bgcolor=\"#e8eef7\">" + dr["bl_sortid"].ToString()
                + "&nbsp</td><td  bgcolor=\"#e8eef7\">&nbsp</td><td  bgcolor=\"#e8eef7\"><a href=\"?action=뒈暠&sortid=" + dr["bl_sortid"].ToString()
                + "\">添加</a> <a href=\"?action=눗왯젤꽃&sortid=" + dr["bl_menuid"].ToString()
                + "\">修改</a> <a href=\"?menuedit=menu&menuid=" + dr["bl_menuid"].ToString()
                + "\">删除</a></td></tr>";
            // Child rows are those whose a_sortid equals this parent's bl_menuid; the child reader
            // is opened while this reader is still open.
            sortid = int.Parse(dr["bl_menuid"].ToString());
            readchildmenu();
        }
        menutable += "</table>";
        menu.Text = menutable;
        dr.Close();
    }
    protected void readchildmenu()
    {
        // Child rows get a white background and show bl_id in their last cell instead of action
        // links, so only one level of nesting is shown.
        string sortsql = "select * from blmenu where bl_class='" + Session["blclass"].ToString() + "' and a_sortid=" + sortid + " order by a_sortid desc";
        OleDbDataReader dr = db.readsql(sortsql);
        while (dr.Read())
        {
            menutable += "<tr><td height=\"20\"  bgcolor=\"#FFFFFF\">&nbsp;";
            menutable += dr["bl_name"].ToString();
            menutable += "&nbsp</td><td bgcolor=\"#FFFFFF\">&nbsp</td><td  bgcolor=\"#FFFFFF\">";
            menutable += dr["bl_enname"].ToString();
            menutable += "&nbsp</td><td  bgcolor=\"#FFFFFF\">&nbsp</td><td  bgcolor=\"#FFFFFF\">";
            menutable += dr["bl_url"].ToString();
            menutable += "&nbsp</td><td  bgcolor=\"#FFFFFF\">&nbsp</td><td  bgcolor=\"#FFFFFF\">";
            menutable += dr["bl_menu"].ToString();
            menutable += "&nbsp</td><td  bgcolor=\"#FFFFFF\">&nbsp</td><td  bgcolor=\"#FFFFFF\">";
            menutable += dr["bl_sortid"].ToString();
            menutable += "&nbsp</td><td  bgcolor=\"#FFFFFF\">&nbsp</td><td  bgcolor=\"#FFFFFF\">";
            menutable += dr["bl_id"].ToString();
            menutable += "&nbsp</td></tr>";
        }
        dr.Close();
    }
    protected void readeditid()
    {
        // int.Parse puts only a number into the SQL and throws on a non-numeric id; the id must
        // match a row, because the Read result is not checked.
        string sortsql = "select * from blmenu where bl_menuid=" + int.Parse(Request["sortid"].ToString()) + "";
        OleDbDataReader dr = db.readsql(sortsql);
        dr.Read();
        name.Text = dr["bl_name"].ToString();
        enname.Text = dr["bl_enname"].ToString();
        url.Text = dr["bl_url"].ToString(); ;
        ct.SelectedValue = dr["bl_menu"].ToString();
        dr.Close();
    }
    private void menu_save()
    {
        // The delete is limited to the session's class; the script afterwards sends the browser
        // back to the list action.
        string delsql = "delete from blmenu where bl_class='" + Session["blclass"].ToString() + "' and bl_menuid=" + int.Parse(Request["menuid"].ToString()) + "";
        db.executesql(delsql);
        Response.Write("<script>alert('刪除成功！');</script>");
        Response.Write("<script>window.location.href='?action=팝좆痙누똥'</script>");
    }
    protected void result()
    {
        // Each blconfig row becomes a top-level item, followed by its children from childsort; the
        // opening and closing tags wrap the whole loop.
        string sql = "select * from blconfig where bl_class='" + Session["blclass"].ToString() + "'";
        OleDbDataReader dr = db.readsql(sql);
        js = "";
        js += "<span>\r\n";
        js += "<ul class=\"FCLeftMenu\">\r\n";
        js += "<li>\r\n";
        enjs = "";
        enjs += "<span>\r\n";
        enjs += "<ul class=\"FCLeftMenu\">\r\n";
        enjs += "<li>\r\n";
        while (dr.Read())
        {
            sortid = int.Parse(dr["bl_sortid"].ToString());
            pd();
            // When pdz is "True" the heading link is left out, but childsort still writes that
            // row's children and the closing </ul></div>.
            if (pdz != "True")
            {
                js += ("           <a href=\"" + dr["bl_url"].ToString() + "\">" + dr["bl_name"].ToString() + "</a><div><ul>\r\n");
                enjs += ("           <a href=\"" + dr["bl_url"].ToString() + "\">" + dr["bl_enname"].ToString() + "</a><div><ul>\r\n");
            }
            sortid = int.Parse(dr["bl_sortid"].ToString());
            childsort();
        }
        js += "</li>\r\n</ul>\r\n";
        js += "</span>\r\n";
        enjs += "</li>\r\n</ul>\r\n";
        enjs += "</span>\r\n";
        dr.Close();
        // Both files are written in GB2312.
        System.Text.Encoding utf8 = System.Text.Encoding.GetEncoding("gb2312");
        // Passing false overwrites any existing file; the file name is the session class followed
        // by a fixed suffix.
        System.IO.StreamWriter sw = new StreamWriter(Server.MapPath("../config/" + Session["blclass"].ToString() + "left.txt"), false, utf8);
        System.IO.StreamWriter sw1 = new StreamWriter(Server.MapPath("../config/" + Session["blclass"].ToString() + "EnleftMenu.txt"), false, utf8);
        sw.Write(js);
        sw.Flush();
        sw.Close();
        sw.Dispose();
        sw1.Write(enjs);
        sw1.Flush();
        sw1.Close();
        sw1.Dispose();
    }
    private void childsort()
    {
        // Only rows with a_overt=1 under the current parent are included; each li id is "m" plus
        // the parent id, so sibling items share the same id.
        string sql = "select * from blmenu where bl_class='" + Session["blclass"].ToString() + "' and a_overt=1 and a_sortid=" + sortid + "";
        OleDbDataReader dr = db.readsql(sql);

        while (dr.Read())
        {
            // A click sets CurrentContentURL in the parent window and then calls its
            // ChangeContent.
            js += ("           <li id=\"m" + sortid + "\"><a href=\"#\"  onclick=\"parent.CurrentContentURL= '" + dr["bl_url"].ToString() + "';parent.ChangeContent();\" >" + dr["bl_name"].ToString() + "</a></li>\r\n");
            enjs += ("           <li id=\"m" + sortid + "\"><a href=\"#\"  onclick=\"parent.CurrentContentURL= '" + dr["bl_url"].ToString() + "';parent.ChangeContent();\" >" + dr["bl_enname"].ToString() + "</a></li>\r\n");
        }
        // Written even when there are no children, so every parent gets a matching close.
        js += ("           </ul></div>\r\n");
        enjs += ("           </ul></div>\r\n");
        dr.Close();
    }
    protected void edit_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "") { Response.Write("<script>alert('저꿎랬츰콘槨왕！');window.history.go(-1);</script>"); return; }
        if (url.Text.Trim() == "") { Response.Write("<script>alert('낚녀괩連槨왕！');window.history.go(-1);</script>"); return; }
        // The row is chosen by the bl_menuid that the edit link passed as sortid, and bl_classname
        // is set to the session class.
        string insert = "update blmenu set bl_name='" + sqlstr(name.Text.Trim()) + "',bl_enname='" + sqlstr(enname.Text.Trim()) + "',bl_url='" + sqlstr(url.Text.Trim()) + "',bl_menu='" + sqlstr(ct.SelectedItem.Value.ToString()) + "',bl_classname='" + Session["blclass"].ToString() + "' where bl_menuid=" + int.Parse(Request["sortid"].ToString()) + "";
        db.executesql(insert);
        result();
        // JavaScriptStringEncode escapes the current URL so it fits inside the quoted
        // location.href string.
        Response.Write("<script>alert('뫘劤냥묘！');location.href='" + HttpUtility.JavaScriptStringEncode(HttpContext.Current.Request.Url.ToString()) + "'</script>");
        actionbt.Text = "눗왯젤꽃";
    }
    protected void sx_Click(object sender, EventArgs e)
    {
        // Rebuilds the two menu files from the current data without changing the database.
        result();
        Response.Write("<script>alert('峻劤냥묘！');</script>");
    }
    protected void pd()
    {
        // The table name comes from Session["userclass"]. dr.Read() becomes the string "True" or
        // "False"; for example, if no row has a_sortid 5, Read gives False and pdz becomes "True",
        // which hides that heading.
        string sql = "select * from " + Session["userclass"].ToString() + " where a_sortid=" + sortid + "";
        OleDbDataReader dr = db.readsql(sql);
        if (dr.Read().ToString() == "False")
        {
            pdz = "True";

        }
        else
        {
            pdz = "False";
        }
        dr.Close();
    }
}
