/*
 * Admin page for the site's template records (table conserver) and the template files under
 * templatefile/. Page_Load turns users away unless the session value "xs" allows them, then picks
 * a mode from the query value "id": the add or edit form, resetting templates, deleting one,
 * copying one, or opening a template file in the editor. It always finishes by binding the
 * template list through masterr. Button handlers run after Page_Load and write rows through the
 * shared helper w365, send single template files on to webstyle.aspx, or write the open file back
 * to disk in GB2312. The query value "upfile" supplies the WHERE condition for every per-row query
 * and the page to return to after saving.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using valtaria;
using System.DirectoryServices;
using System.Data.OleDb;
using System.Text;
using System.Collections.Generic;

public class system_stylel : System.Web.UI.Page
{
    protected Image Image1;
    protected Label actionbt;
    protected TextBox mbyl;
    protected TextBox name;
    protected TextBox index;
    protected Button editindex;
    protected TextBox enindex;
    protected Button editenindex;
    protected TextBox news;
    protected Button editnews;
    protected TextBox ennews;
    protected Button editennews;
    protected TextBox ncontent;
    protected Button editncontent;
    protected TextBox enncontent;
    protected Button editenncontent;
    protected TextBox product;
    protected Button editproduct;
    protected TextBox enproduct;
    protected Button editenproduct;
    protected TextBox pcontent;
    protected Button editpcontent;
    protected TextBox enpcontent;
    protected Button editenpcontent;
    protected TextBox down;
    protected Button editdown;
    protected TextBox endown;
    protected Button editendown;
    protected TextBox dcontent;
    protected Button editdcontent;
    protected TextBox endcontent;
    protected Button editendcontent;
    protected TextBox job;
    protected Button editjob;
    protected TextBox enjob;
    protected Button editenjob;
    protected TextBox jcontent;
    protected Button editjcontent;
    protected TextBox enjcontent;
    protected Button editenjcontent;
    protected TextBox lylist;
    protected Button editlylist;
    protected TextBox enlylist;
    protected Button editenlylist;
    protected TextBox share;
    protected Button editshare;
    protected TextBox enshare;
    protected Button editenshare;
    protected TextBox css;
    protected Button editcss;
    protected TextBox encss;
    protected Button editencss;
    protected Button addtemplet;
    protected Button edittemplet;
    /// <summary>
    /// Holds the add/edit form. Page_Load shows it in the "addtemplet" and "salan" modes.
    /// </summary>
    protected Panel add;
    protected GridView GridView1;
    protected Literal tj;
    /// <summary>
    /// Hidden while the add/edit form or the file editor is shown.
    /// </summary>
    protected Panel master;
    protected Literal templetbt;
    /// <summary>
    /// Editor for .htm template files. Page_Load sets FullPage, so it edits a whole HTML document,
    /// not a body fragment.
    /// </summary>
    protected FredCK.FCKeditorV2.FCKeditor content;
    /// <summary>
    /// Plain text box used in place of the editor when the file being edited is a .css file.
    /// </summary>
    protected TextBox textcss;
    protected Button save;
    protected Button black;
    /// <summary>
    /// Shown for the file-editing modes. readtemplet fills it and save_Click writes its content
    /// back.
    /// </summary>
    protected Panel onlinetemplet;
    protected HtmlForm form1;

    /// <summary>
    /// Shared data helper for this page: adaptersql returns a DataSet, readsql returns an
    /// OleDbDataReader the caller must close, and executesql runs a statement that returns no rows.
    /// </summary>
    database w365 = new database();
    /// <summary>
    /// Each mode below is a separate if on Request["id"], not an else-if chain. At most one
    /// matches, and masterr runs after whichever branch ran.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // With no "xs" session value the user is sent to the login-side page. Response.Redirect
        // ends the request, so nothing below runs.
        if (Session["xs"] == null)
        {
            Response.Redirect("/system/zdxq.aspx");
        }
        else if (Session["xs"].ToString() == "sxz")
        {
            // Users whose "xs" value is "sxz" get an alert and are sent back. Response.End stops
            // the page, so the list is not bound for them.
            Response.Write("<script>alert('用户没有操作权限!!');history.go(-1);</script>");
            Response.End();
        }
        else
        {
            // FullPage is set on every authorized request, so the editor keeps the head and body
            // of loaded .htm files.
            content.FullPage = true;
            // Add mode shows the form with only the add button. The buttons that open one template
            // file through webstyle.aspx are disabled, because no stored file names have been
            // loaded here.
            if (Request["id"] == "addtemplet")
            {
                add.Visible = true;
                master.Visible = false;
                addtemplet.Visible = true;
                edittemplet.Visible = false;
                actionbt.Text = "添加";
                editindex.Enabled = false;
                editenindex.Enabled = false;
                editnews.Enabled = false;
                editennews.Enabled = false;
                editncontent.Enabled = false;
                editenncontent.Enabled = false;
                editproduct.Enabled = false;
                editenproduct.Enabled = false;
                editpcontent.Enabled = false;
                editenpcontent.Enabled = false;
                editdown.Enabled = false;
                editendown.Enabled = false;
                editdcontent.Enabled = false;
                editendcontent.Enabled = false;
                editjob.Enabled = false;
                editenjob.Enabled = false;
                editjcontent.Enabled = false;
                editenjcontent.Enabled = false;
                editlylist.Enabled = false;
                editenlylist.Enabled = false;
                editshare.Enabled = false;
                editenshare.Enabled = false;
                editcss.Enabled = false;
                editencss.Enabled = false;
            }
            // Edit mode shows the form with the save-changes button instead of the add button.
            if (Request["id"] == "salan")
            {
                add.Visible = true;
                master.Visible = false;
                addtemplet.Visible = false;
                edittemplet.Visible = true;
                actionbt.Text = "修改";
                // The stored values are loaded only while the name box is empty, which is the
                // first GET. On a postback the box holds the posted text, so the user's edits are
                // not overwritten before edittemplet_Click reads them.
                if (name.Text == "")
                {
                    editt();
                }
            }
            // The order matters: chushi blanks the fields of every row, and only then does
            // updatetemplet write the stylesheet link into the rows matched by "upfile".
            if (Request["id"] == "chushi")
            {
                chushi();
                updatetemplet();
            }
            if (Request["id"] == "del")
            {
                // jerque decides whether the deletion may go ahead. It refuses when only one
                // template row is left.
                jerque();
            }
            // Each file-editing mode sets its own heading and hides the list. readtemplet is
            // called only while the editor is empty, so the posted text of a save postback is not
            // replaced by the file on disk.
            if (Request["id"] == "fanwenone")
            {
                onlinetemplet.Visible = true;
                templetbt.Text = "范文One";
                GridView1.Visible = false;
                if (content.Value.Trim() == "")
                {
                    readtemplet();
                }
            }
            if (Request["id"] == "fanwentwo")
            {
                onlinetemplet.Visible = true;
                templetbt.Text = "范文Two";
                GridView1.Visible = false;
                if (content.Value.Trim() == "")
                {
                    readtemplet();
                }
            }
            if (Request["id"] == "fanwenthree")
            {
                onlinetemplet.Visible = true;
                templetbt.Text = "范文Three";
                GridView1.Visible = false;
                if (content.Value.Trim() == "")
                {
                    readtemplet();
                }
            }
            if (Request["id"] == "fanwenfour")
            {
                onlinetemplet.Visible = true;
                templetbt.Text = "范文Four";
                GridView1.Visible = false;
                if (content.Value.Trim() == "")
                {
                    readtemplet();
                }
            }
            if (Request["id"] == "fanwenfive")
            {
                onlinetemplet.Visible = true;
                templetbt.Text = "范文Five";
                GridView1.Visible = false;
                if (content.Value.Trim() == "")
                {
                    readtemplet();
                }
            }
            if (Request["id"] == "fanwensix")
            {
                onlinetemplet.Visible = true;
                templetbt.Text = "范文Six";
                GridView1.Visible = false;
                if (content.Value.Trim() == "")
                {
                    readtemplet();
                }
            }
            if (Request["id"] == "fanwenseven")
            {
                onlinetemplet.Visible = true;
                templetbt.Text = "范文Seven";
                GridView1.Visible = false;
                if (content.Value.Trim() == "")
                {
                    readtemplet();
                }
            }
            if (Request["id"] == "onlinetemplet")
            {
                onlinetemplet.Visible = true;
                templetbt.Text = "新闻List";
                GridView1.Visible = false;
                if (content.Value.Trim() == "")
                {
                    readtemplet();
                }
            }
            if (Request["id"] == "onlineenglish")
            {
                onlinetemplet.Visible = true;
                templetbt.Text = "新闻List_english";
                GridView1.Visible = false;
                if (content.Value.Trim() == "")
                {
                    readtemplet();
                }
            }
            if (Request["id"] == "onlinetemplet_h")
            {
                onlinetemplet.Visible = true;
                templetbt.Text = "新闻List_h";
                GridView1.Visible = false;
                if (content.Value.Trim() == "")
                {
                    readtemplet();
                }
            }
            if (Request["id"] == "onlineenglish_h")
            {
                onlinetemplet.Visible = true;
                templetbt.Text = "新闻List_english_h";
                GridView1.Visible = false;
                if (content.Value.Trim() == "")
                {
                    readtemplet();
                }
            }
            if (Request["id"] == "onlinetemplet_h_more")
            {
                onlinetemplet.Visible = true;
                templetbt.Text = "新闻List_h_more";
                GridView1.Visible = false;
                if (content.Value.Trim() == "")
                {
                    readtemplet();
                }
            }
            if (Request["id"] == "onlineenglish_h_more")
            {
                onlinetemplet.Visible = true;
                templetbt.Text = "新闻List_english_h_more";
                GridView1.Visible = false;
                if (content.Value.Trim() == "")
                {
                    readtemplet();
                }
            }
            if (Request["id"] == "fanwen")
            {
                // upmb copies the row selected by "upfile" to every site row that has no copy yet.
                // The script then confirms and returns the browser to the previous page.
                upmb();
                Response.Write("<script>alert('复制成功');</script>");
                Response.Write("<script>history.go(-1);</script>");
            }
            // Runs on every authorized request, including after a delete or copy, so the grid
            // shows the table as it is now.
            masterr();
        }
    }
    /// <summary>
    /// 模板概览
    /// </summary>
    protected void masterr()
    {
        // The whole table is read, and the GridView does its own paging over the result.
        string ex = ("select * from conserver");
        GridView1.DataSource = w365.adaptersql(ex);
        GridView1.DataBind();
        // The summary is written only when the current page has rows. With an empty table, tj
        // keeps whatever it held before.
        if (GridView1.Rows.Count != 0)
        {
            // The total comes from a second query, because GridView1.Rows.Count counts only the
            // rows on the current page. With 23 rows and PageSize 10 this shows 23 and 10, while
            // Rows.Count on page 1 is 10.
            tj.Text = "共[<font color=red><b>&nbsp;" + w365.adaptersql(ex).Tables[0].Rows.Count.ToString() + "&nbsp;</b></font>]条信息,每页显示[<font color=red><b>&nbsp;" + GridView1.PageSize + "&nbsp</b></font>]条";
        }
    }
    /// <summary>
    /// Doubles each single quote so a value can sit inside a '...' SQL literal: O'Neil becomes
    /// O''Neil. A null becomes an empty string.
    /// </summary>
    protected string sqlstr(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
    #region 添加独立模板
    /// <summary>
    /// Fields are checked in a fixed order, and the first empty one stops the handler with an alert
    /// and a step back in history. The English (en*) boxes and mbyl are not checked and may be
    /// stored empty.
    /// </summary>
    protected void addtemplet_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('模板名称不能为空!');history.go(-1);</script>");
        }
        else if (index.Text.Trim() == "")
        {
            Response.Write("<script>alert('栏目主页模板名称不能为空!');history.go(-1);</script>");
        }
        else if (news.Text.Trim() == "")
        {
            Response.Write("<script>alert('新闻类目列表模板名称不能为空!');history.go(-1);</script>");
        }
        else if (ncontent.Text.Trim() == "")
        {
            Response.Write("<script>alert('新闻类目内容模板名称不能为空!');history.go(-1);</script>");
        }
        else if (product.Text.Trim() == "")
        {
            Response.Write("<script>alert('产品类目列表模板名称不能为空!');history.go(-1);</script>");
        }
        else if (pcontent.Text.Trim() == "")
        {
            Response.Write("<script>alert('产品类目内容模板名称不能为空!');history.go(-1);</script>");
        }
        else if (down.Text.Trim() == "")
        {
            Response.Write("<script>alert('下载类目列表模板名称不能为空!');history.go(-1);</script>");
        }
        else if (dcontent.Text.Trim() == "")
        {
            Response.Write("<script>alert('下载类目内容模板名称不能为空!');history.go(-1);</script>");
        }
        else if (job.Text.Trim() == "")
        {
            Response.Write("<script>alert('招聘类目列表模板名称不能为空!');history.go(-1);</script>");
        }
        else if (jcontent.Text.Trim() == "")
        {
            Response.Write("<script>alert('招聘类目内容模板名称不能为空!');history.go(-1);</script>");
        }
        else if (lylist.Text.Trim() == "")
        {
            Response.Write("<script>alert('留言类目列表模板名称不能为空!');history.go(-1);</script>");
        }
        else if (share.Text.Trim() == "")
        {
            Response.Write("<script>alert('请选择模板分享方式!');history.go(-1);</script>");
        }
        else if (css.Text.Trim() == "")
        {
            Response.Write("<script>alert('模板内容请直接写入,样式模板请加入!');history.go(-1);</script>");
        }
        else
        {
            // Every text value is trimmed and passed through sqlstr before it is placed in a
            // quoted literal. mbyl is the one value that is not trimmed.
            string ex = ("insert into conserver(name,mbindex,mbindexen,mbnews,mbnewsen,mbncontent,mbnencontent,mbproduct,mbproducten,mbpcontent,mbpencontent,mbdown,mbdownen,mbdcontent,mbdencontent,mbjob,mbjoben,mbjcontent,mbjencontent,mblist,mblisten,css,encss,mbyl) values('" + sqlstr(name.Text.Trim()) + "','" + sqlstr(index.Text.Trim()) + "','" + sqlstr(enindex.Text.Trim()) + "','" + sqlstr(news.Text.Trim()) + "','" + sqlstr(ennews.Text.Trim()) + "','" + sqlstr(ncontent.Text.Trim()) + "','" + sqlstr(enncontent.Text.Trim()) + "','" + sqlstr(product.Text.Trim()) + "','" + sqlstr(enproduct.Text.Trim()) + "','" + sqlstr(pcontent.Text.Trim()) + "','" + sqlstr(enpcontent.Text.Trim()) + "','" + sqlstr(down.Text.Trim()) + "','" + sqlstr(endown.Text.Trim()) + "','" + sqlstr(dcontent.Text.Trim()) + "','" + sqlstr(endcontent.Text.Trim()) + "','" + sqlstr(job.Text.Trim()) + "','" + sqlstr(enjob.Text.Trim()) + "','" + sqlstr(jcontent.Text.Trim()) + "','" + sqlstr(enjcontent.Text.Trim()) + "','" + sqlstr(lylist.Text.Trim()) + "','" + sqlstr(enlylist.Text.Trim()) + "','" + sqlstr(share.Text.Trim()) + "','" + sqlstr(enshare.Text.Trim()) + "','" + sqlstr(css.Text.Trim()) + "','" + sqlstr(encss.Text.Trim()) + "','" + sqlstr(mbyl.Text) + "')");
            w365.executesql(ex);
            // After the insert the script closes the browser window. The label is reset for the
            // case where the page is still rendered.
            Response.Write("<script>alert('添加模板成功拉..');window.close();</script>");
            actionbt.Text = "添加";
        }
    }
    #endregion
    #region 编辑独立模板
    /// <summary>
    /// Runs the same checks, in the same order, as addtemplet_Click before anything is written.
    /// </summary>
    protected void edittemplet_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('模板名称不能为空!');history.go(-1);</script>");
        }
        else if (index.Text.Trim() == "")
        {
            Response.Write("<script>alert('栏目主页模板名称不能为空!');history.go(-1);</script>");
        }
        else if (news.Text.Trim() == "")
        {
            Response.Write("<script>alert('新闻类目列表模板名称不能为空!');history.go(-1);</script>");
        }
        else if (ncontent.Text.Trim() == "")
        {
            Response.Write("<script>alert('新闻类目内容模板名称不能为空!');history.go(-1);</script>");
        }
        else if (product.Text.Trim() == "")
        {
            Response.Write("<script>alert('产品类目列表模板名称不能为空!');history.go(-1);</script>");
        }
        else if (pcontent.Text.Trim() == "")
        {
            Response.Write("<script>alert('产品类目内容模板名称不能为空!');history.go(-1);</script>");
        }
        else if (down.Text.Trim() == "")
        {
            Response.Write("<script>alert('下载类目列表模板名称不能为空!');history.go(-1);</script>");
        }
        else if (dcontent.Text.Trim() == "")
        {
            Response.Write("<script>alert('下载类目内容模板名称不能为空!');history.go(-1);</script>");
        }
        else if (job.Text.Trim() == "")
        {
            Response.Write("<script>alert('招聘类目列表模板名称不能为空!');history.go(-1);</script>");
        }
        else if (jcontent.Text.Trim() == "")
        {
            Response.Write("<script>alert('招聘类目内容模板名称不能为空!');history.go(-1);</script>");
        }
        else if (lylist.Text.Trim() == "")
        {
            Response.Write("<script>alert('留言类目列表模板名称不能为空!');history.go(-1);</script>");
        }
        else if (share.Text.Trim() == "")
        {
            Response.Write("<script>alert('请选择模板分享方式!');history.go(-1);</script>");
        }
        else if (css.Text.Trim() == "")
        {
            Response.Write("<script>alert('模板内容请直接写入,样式模板请加入!');history.go(-1);</script>");
        }
        else
        {
            // The row to change is chosen by the raw "upfile" query value, placed after WHERE.
            // Values pass through sqlstr as in the insert.
            string ex = ("update conserver set name='" + sqlstr(index.Text.Trim()) + "',mbindex='" + sqlstr(enindex.Text.Trim()) + "',mbindexen='" + sqlstr(news.Text.Trim()) + "',mbnews='" + sqlstr(ennews.Text.Trim()) + "',mbnewsen='" + sqlstr(ncontent.Text.Trim()) + "',mbncontent='" + sqlstr(enncontent.Text.Trim()) + "',mbnencontent='" + sqlstr(product.Text.Trim()) + "',mbproduct='" + sqlstr(enproduct.Text.Trim()) + "',mbproducten='" + sqlstr(pcontent.Text.Trim()) + "',mbpcontent='" + sqlstr(enpcontent.Text.Trim()) + "',mbpencontent='" + sqlstr(down.Text.Trim()) + "',mbdown='" + sqlstr(endown.Text.Trim()) + "',mbdownen='" + sqlstr(dcontent.Text.Trim()) + "',mbdcontent='" + sqlstr(endcontent.Text.Trim()) + "',mbdencontent='" + sqlstr(job.Text.Trim()) + "',mbjob='" + sqlstr(enjob.Text.Trim()) + "',mbjoben='" + sqlstr(jcontent.Text.Trim()) + "',mbjcontent='" + sqlstr(enjcontent.Text.Trim()) + "',mbjencontent='" + sqlstr(lylist.Text.Trim()) + "',mblist='" + sqlstr(enlylist.Text.Trim()) + "',mblisten='" + sqlstr(share.Text.Trim()) + "',css='" + sqlstr(enshare.Text.Trim()) + "',encss='" + sqlstr(css.Text.Trim()) + "',name='" + sqlstr(encss.Text.Trim()) + "',mbyl='" + sqlstr(mbyl.Text) + "' where " + Request["upfile"] + "");
            w365.executesql(ex);
            // Reloads the current URL so the edit form is filled again from the stored row. The
            // URL is JavaScript-string-encoded so quotes in it cannot end the script literal.
            Response.Write("<script>alert('模板编辑成功拉..');window.location='" + System.Web.HttpUtility.JavaScriptStringEncode(System.Web.HttpContext.Current.Request.Url.ToString()) + "';</script>");
            actionbt.Text = "修改";
        }
    }
    #endregion
    /// <summary>
    /// 编辑模板信息
    /// </summary>
    protected void editt()
    {
        // Reads the row matched by the "upfile" condition into the form. Only the first matching
        // row is used, and the reader is closed at the end.
        string ex = ("select * from conserver where " + Request["upfile"] + "");
        OleDbDataReader m = w365.readsql(ex);
        m.Read();
        name.Text = m["name"].ToString();
        index.Text = m["mbindex"].ToString();
        enindex.Text = m["mbindexen"].ToString();
        news.Text = m["mbnews"].ToString();
        ennews.Text = m["mbnewsen"].ToString();
        ncontent.Text = m["mbncontent"].ToString();
        enncontent.Text = m["mbnencontent"].ToString();
        product.Text = m["mbproduct"].ToString();
        enproduct.Text = m["mbproducten"].ToString();
        pcontent.Text = m["mbpcontent"].ToString();
        enpcontent.Text = m["mbpencontent"].ToString();
        down.Text = m["mbdown"].ToString();
        endown.Text = m["mbdownen"].ToString();
        dcontent.Text = m["mbdcontent"].ToString();
        endcontent.Text = m["mbdencontent"].ToString();
        job.Text = m["mbjob"].ToString();
        enjob.Text = m["mbjoben"].ToString();
        jcontent.Text = m["mbjcontent"].ToString();
        enjcontent.Text = m["mbjencontent"].ToString();
        lylist.Text = m["mblist"].ToString();
        enlylist.Text = m["mblisten"].ToString();
        share.Text = m["css"].ToString();
        enshare.Text = m["encss"].ToString();
        css.Text = m["name"].ToString();
        encss.Text = m["encss"].ToString();
        mbyl.Text = m["name"].ToString();
        m.Close();
    }
    /// <summary>
    /// 清空模板
    /// </summary>
    protected void chushi()
    {
        // This statement has no WHERE clause, so the listed fields are blanked in every row of
        // conserver, not just the selected one.
        string ex = ("update conserver set mbindex='',mbindexen='',mbnews='',mbnewsen='',mbncontent='',mbnencontent='',mbproduct='',mbproducten='',mbpcontent='',mbpencontent='',mbdown='',mbdownen='',mbdcontent='',mbdencontent='',mbjob='',mbjoben='',mbjcontent='',mbjencontent='',mblist='',mblisten='',css='',encss='',name=''");
        w365.executesql(ex);

    }
    protected void updatetemplet()
    {
        // Writes a link tag for skins/1/style.css into css and encss, stored with HTML entities
        // (&lt;, &quot;) rather than raw markup, for the rows matched by "upfile".
        string ex = ("update conserver set css='&lt;link href=&quot;skins/1/style.css&quot; type=&quot;text/css&quot; rel=&quot;Stylesheet&quot; /&gt;',encss='&lt;link href=&quot;skins/1/style.css&quot; type=&quot;text/css&quot; rel=&quot;Stylesheet&quot; /&gt;' where " + Request["upfile"] + "");
        w365.executesql(ex);
        // Reloads the first two frames of the parent frameset so they show the reset template.
        Response.Write("<script>window.parent.frames[0].location=window.parent.frames[0].location;</script>");
        Response.Write("<script>window.parent.frames[1].location=window.parent.frames[1].location;</script>");
    }
    protected void jerque()
    {
        // Only the ids are fetched, because the row count is all that is needed.
        string ex = ("select id from conserver");
        DataTable table = w365.adaptersql(ex).Tables[0];
        // Deletion goes ahead for any count other than one, including zero. With exactly one row
        // it is refused, so at least one template stays.
        if (table.Rows.Count != 1)
        {
            del();
            // The row is deleted before the folder. If the folder step throws, the row is already
            // gone. The folder is the part of "path" before its last '/': "blue/index.htm" gives
            // templatefile/blue/. A path with no '/' makes LastIndexOf return -1, and Remove(-1)
            // then throws.
            delfolder(Server.MapPath("templatefile/" + Request["path"].ToString().Remove(Request["path"].ToString().LastIndexOf("/")).ToString() + "/"));
            return;
        }
        Response.Write("<script>alert('至少需要保留一个模板!');</script>");
        Response.Write("<script>history.go(-1);</script>");
    }
    protected void del()
    {
        string ex = "delete from conserver where " + Request["upfile"] + "";
        w365.executesql(ex);
        Response.Write("<script>alert('模板删除成功!');</script>");
        // After the delete, only the second frame of the parent frameset is reloaded.
        Response.Write("<script>window.parent.frames[1].location=window.parent.frames[1].location;</script>");
    }
    /// <summary>
    /// 修改模板栏目主页面
    /// </summary>
    protected void editindex_Click(object sender, EventArgs e)
    {
        // Opens one template file in webstyle.aspx. The file name goes in id, the css box goes
        // along as css, and "upfile" is passed on unchanged. Every edit*_Click handler below
        // follows this pattern with its own text box.
        Response.Redirect("webstyle.aspx?id=" + index.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    /// <summary>
    /// 读取模板文件
    /// </summary>
    protected void readtemplet()
    {
        StreamReader m = null;
        try
        {
            // Template files are read and written as GB2312 text, and save_Click uses the same
            // encoding so files keep their encoding.
            Encoding encoding = Encoding.GetEncoding("GB2312");
            // The extension check runs on the id with the "~website~template" marker removed. The
            // file path itself is built from the unmodified id in templatefilepath.
            string rd = Request["id"].ToString().Replace("~website~template", "");
            // The extension is the text after the last '.'. For "onlinetempletadd" it must be css,
            // and for every other id it must be htm. For example, "blue/style.css" gives "css".
            if (Request["id"].ToString() == "onlinetempletadd")
            {
                if (rd.Substring(rd.LastIndexOf(".") + 1).ToString() != "css")
                {
                    Response.Write("<script>alert('模板类型转换错误,请更换模板类型!');</script>");
                    Response.Write("<script>window.close();</script>");
                    return;
                }
            }
            else if (rd.Substring(rd.LastIndexOf(".") + 1).ToString() != "htm")
            {
                Response.Write("<script>alert('模板类型转换错误,请更换模板类型!');</script>");
                Response.Write("<script>window.close();</script>");
                return;
            }
            string path = templatefilepath();
            // A path that resolves outside templatefile/ is treated as a failure. The catch below
            // reports it the same way as a missing or unreadable file.
            if (path == null) { throw new UnauthorizedAccessException(); }
            m = new StreamReader(path, encoding);
            if (Request["id"].ToString() == "onlinetempletadd")
            {
                if (textcss.Text.Trim() == "")
                {
                    // The {#country#} placeholder is replaced with the request's SERVER_NAME
                    // server variable. The text box is filled only while empty, for the same
                    // postback reason as the editor.
                    textcss.Text = m.ReadToEnd().ToString().Replace("{#country#}", Request["SERVER_NAME"]);
                    textcss.Visible = true;
                    content.Visible = false;
                }
            }
            else
            {
                content.Value = m.ReadToEnd().ToString().Replace("{#country#}", Request["SERVER_NAME"]);
            }
            m.Close();
            m.Dispose();
            // Reached only after a successful read, so the panel stays as it was when loading
            // fails.
            master.Visible = false;
        }
        catch
        {
            Response.Write("<script>alert('读取模板出错!');window.close();</script>");
            Response.Write("<script>alert('请提交错误报告:" + HttpUtility.JavaScriptStringEncode(Request["id"]) + ",谢谢!');window.close();</script>");
        }
    }
    /// <summary>
    /// Repeats readtemplet's extension rules, so a save can only write the same kind of file that
    /// could be loaded.
    /// </summary>
    protected void save_Click(object sender, EventArgs e)
    {
        Encoding encoding = Encoding.GetEncoding("GB2312");
        string rd = Request["id"].ToString().Replace("~website~template", "");
        if (Request["id"].ToString() == "onlinetempletadd")
        {
            if (rd.Substring(rd.LastIndexOf(".") + 1).ToString() != "css")
            {
                Response.Write("<script>alert('模板类型转换错误,请更换模板类型!');</script>");
                Response.Write("<script>window.close();</script>");
                return;
            }
        }
        else if (rd.Substring(rd.LastIndexOf(".") + 1).ToString() != "htm")
        {
            Response.Write("<script>alert('模板类型转换错误,请更换模板类型!');</script>");
            Response.Write("<script>window.close();</script>");
            return;
        }
        string path = templatefilepath();
        if (path == null)
        {
            Response.Write("<script>alert('模板文件路径无效');window.close();</script>");
            return;
        }
        // The second argument false makes the writer overwrite the file instead of appending. The
        // target must already pass the templatefile/ check above.
        StreamWriter m = new StreamWriter(path, false, encoding);
        // The css case saves the plain text box. Every other id saves the editor's full HTML
        // document.
        if (Request["id"] == "onlinetempletadd")
        {
            m.Write(textcss.Text);
        }
        else
        {
            m.Write(content.Value);
        }
        m.Flush();
        m.Close();
        m.Dispose();
        Response.Write("<script>alert('模板修改成功!');</script>");
        // After one second a meta refresh sends the browser to the address in "upfile".
        Response.Write("<meta http-equiv=\"Refresh\" content=\"1;URL=" + Request["upfile"] + "\">");
    }
    protected void black_Click(object sender, EventArgs e)
    {
        // Leaves the editor without writing anything, using the same one-second refresh as
        // save_Click.
        Response.Write("<meta http-equiv=\"Refresh\" content=\"1;URL=" + Request["upfile"] + "\">");
    }
    private string templatefilepath()
    {
        // Path.GetFullPath collapses the mixed "\/" ending into a single separator. The base
        // therefore ends with a separator, and a sibling folder such as templatefile2 does not
        // count as inside it.
        string basePath = Path.GetFullPath(Server.MapPath("templatefile/") + "/");
        string fullPath = Path.GetFullPath(Server.MapPath("templatefile/" + Request["id"] + ""));
        // Returns the resolved path only if it lies under templatefile/, compared without case;
        // otherwise it returns null. "blue/index.htm" stays inside, while "../web.config" resolves
        // above the base and gives null.
        return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) ? fullPath : null;
    }
    protected void editnews_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + news.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editncontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + ncontent.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");

    }
    protected void editproduct_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + product.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editpcontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + pcontent.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editshare_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + share.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editcss_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + css.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }

    protected void editlylist_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + lylist.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // No data source is set here. masterr already set one in Page_Load, which runs before this
        // event, so DataBind pages over that result.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    protected void editenindex_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + enindex.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editennews_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + ennews.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editenncontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + enncontent.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editenproduct_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + enproduct.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editenpcontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + enpcontent.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editdown_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + down.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editendown_Click1(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + endown.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editdcontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + dcontent.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editendcontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + endcontent.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editjob_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + job.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editenjob_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + enjob.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editjcontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + jcontent.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editenjcontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + enjcontent.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editenlylist_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + enlylist.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editenshare_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + enshare.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    protected void editencss_Click(object sender, EventArgs e)
    {
        Response.Redirect("webstyle.aspx?id=" + encss.Text.Trim() + "&css=" + css.Text.Trim() + "&upfile=" + Request["upfile"] + "");
    }
    /// <summary>
    /// Deletes a folder tree depth first: files are removed directly and subfolders through
    /// recursion, then the folder itself is removed. A folder that does not exist is skipped
    /// without error.
    /// </summary>
    protected void delfolder(string dir)
    {
        if (Directory.Exists(dir))
        {
            string[] infolename = Directory.GetFileSystemEntries(dir);
            foreach (string element in infolename)
            {
                if (File.Exists(element))
                {
                    File.Delete(element);
                }
                else
                {
                    delfolder(element);
                }
            }
            // The recursive flag also removes anything left behind, such as entries created after
            // the listing was taken.
            Directory.Delete(dir, true);
        }
    }
    /// <summary>
    /// 复制模板
    /// </summary>
    protected void upmb()
    {
        // The source row is the one the "upfile" condition selects. Its reader stays open while
        // the site rows are read.
        string ex = "select * from conserver where " + Request["upfile"] + "";
        OleDbDataReader m = w365.readsql(ex);
        m.Read();
        // Rows whose mbban is false are taken as the targets that should each hold one copy.
        string sitesql = "select * from conserver where mbban=false";
        OleDbDataReader sites = w365.readsql(sitesql);
        while (sites.Read())
        {
            // A copy is recognized by mb365 holding the target row's id and mb365cah holding the
            // source row's id. For source 5 and targets 1 and 2, with a row (mb365=1, mb365cah=5)
            // already present, only target 2 gets a new copy. Running the copy again therefore
            // adds no duplicates.
            string checksql = "select * from conserver where mb365=" + sites["id"].ToString() + " and mb365cah=" + m["id"].ToString() + "";
            OleDbDataReader check = w365.readsql(checksql);
            if (!check.Read())
            {
                // The copy repeats every template field of the source through sqlstr and is tagged
                // with the source id and the target id, so the check above finds it next time.
                string insertsql = "insert into conserver(mb365cah,name,mbindex,mbindexen,mbnews,mbnewsen,mbncontent,mbnencontent,mbproduct,mbproducten,mbpcontent,mbpencontent,mbdown,mbdownen,mbdcontent,mbdencontent,mbjob,mbjoben,mbjcontent,mbjencontent,mblist,mblisten,css,encss,mbyl,mb365) values(" + m["id"].ToString() + ",'" + sqlstr(m["name"].ToString()) + "','" + sqlstr(m["mbindex"].ToString()) + "','" + sqlstr(m["mbindexen"].ToString()) + "','" + sqlstr(m["mbnews"].ToString()) + "','" + sqlstr(m["mbnewsen"].ToString()) + "','" + sqlstr(m["mbncontent"].ToString()) + "','" + sqlstr(m["mbnencontent"].ToString()) + "','" + sqlstr(m["mbproduct"].ToString()) + "','" + sqlstr(m["mbproducten"].ToString()) + "','" + sqlstr(m["mbpcontent"].ToString()) + "','" + sqlstr(m["mbpencontent"].ToString()) + "','" + sqlstr(m["mbdown"].ToString()) + "','" + sqlstr(m["mbdownen"].ToString()) + "','" + sqlstr(m["mbdcontent"].ToString()) + "','" + sqlstr(m["mbdencontent"].ToString()) + "','" + sqlstr(m["mbjob"].ToString()) + "','" + sqlstr(m["mbjoben"].ToString()) + "','" + sqlstr(m["mbjcontent"].ToString()) + "','" + sqlstr(m["mbjencontent"].ToString()) + "','" + sqlstr(m["mblist"].ToString()) + "','" + sqlstr(m["mblisten"].ToString()) + "','" + sqlstr(m["css"].ToString()) + "','" + sqlstr(m["encss"].ToString()) + "','" + sqlstr(m["mbyl"].ToString()) + "'," + sites["id"].ToString() + ")";
                w365.executesql(insertsql);
            }
            // The per-target check reader is closed inside the loop. The source and target readers
            // are closed only after all targets are done.
            check.Close();
        }
        m.Close();
        sites.Close();
    }
}
