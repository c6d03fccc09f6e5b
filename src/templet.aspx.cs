/*
 * Runs the admin page for the site's template records. Each record in the templet table holds a
 * name, a picture value and 24 columns that name template files. The page lists records in a paged
 * grid, adds or updates a record from the form, marks one record with state '√', and deletes
 * records while keeping at least one. It also opens any file named in a record in an online editor
 * so it can be read and overwritten. Page_Load branches on the action query value. The per-file
 * buttons redirect back here with action, name, css, id and sx values, which readtemplet and
 * save_Click then use.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;


public class admin_stylel : System.Web.UI.Page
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
    protected Panel add;
    protected GridView GridView1;
    protected Literal tj;
    protected Panel master;
    protected Literal templetbt;
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected TextBox textcss;
    protected Button save;
    protected Button black;
    protected Panel onlinetemplet;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Shared by every method on the page: list and row queries go through adaptersql or readsql,
    /// and inserts, updates and deletes go through executesql.
    /// </summary>
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The Session["admin"] null test comes first, so the second operand is only evaluated for
        // a signed-in admin. A failing check writes an alert and a script redirect, then
        // Response.End stops the page so no panel or grid is prepared.
        if (Session["admin"] == null || Session["admin_templet"].ToString() == "False") {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>"); Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }
        // A "key" cookie equal to "no" writes only the notice table and returns before any panel
        // setup or masterr. The rest of the page markup still renders, but without a bound grid.
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#" + "0099FF" + "' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>"+"你的系统为商业版，请输入商业版序列号！！"+"</td></tr></table></td></tr></table>");  
            return;
        }
        
        // FullPage makes the editor keep the whole HTML document, including head and body tags,
        // which the template files need when they are written back whole.
        this.content.FullPage = true;
        // In add mode there is no saved row yet. templetfile checks file names against the row
        // picked by id, so the 24 open-in-editor buttons are disabled until the record exists.
        if (Request["action"] == "add")
        {
            add.Visible = true; master.Visible = false; addtemplet.Visible = true; edittemplet.Visible = false;
            actionbt.Text = "添加新模板";
            editindex.Enabled = false; editenindex.Enabled = false; editnews.Enabled = false; editennews.Enabled = false;
            editncontent.Enabled = false; editenncontent.Enabled = false; editproduct.Enabled = false; editenproduct.Enabled = false;
            editpcontent.Enabled = false; editenpcontent.Enabled = false; editdown.Enabled = false; editendown.Enabled = false;
            editdcontent.Enabled = false; editendcontent.Enabled = false; editjob.Enabled = false; editenjob.Enabled = false;
            editjcontent.Enabled = false; editenjcontent.Enabled = false; editlylist.Enabled = false; editenlylist.Enabled = false;
            editshare.Enabled = false; editenshare.Enabled = false; editcss.Enabled = false; editencss.Enabled = false;
        }
        // The row is only loaded while the name box is empty. On a postback the boxes carry the
        // values that were posted, so reloading here would replace the admin's edits before
        // edittemplet_Click reads them.
        if (Request["action"] == "edit")
        {
            add.Visible = true; master.Visible = false; addtemplet.Visible = false; edittemplet.Visible = true;
            actionbt.Text = "修改编辑模板";
            if (name.Text=="")
            {
                editt();
            }
        }
        // The order matters: chushi clears state on every row, then updatetemplet marks the row
        // chosen by id. With a missing or non-numeric id, sqlid gives "0", and any row with that
        // id gets the mark.
        if (Request["action"] == "default")
        {
            chushi(); updatetemplet();
        }
        // Deletion goes through jerque, which refuses to remove the last remaining record.
        if (Request["action"] == "del")
        {
            jerque();
        }
        // Each file action shows the editor panel and hides the grid. The file is read only while
        // the editor is empty. On the save postback the editor holds the posted text, so skipping
        // readtemplet keeps the user's changes for save_Click to write.
        if (Request["action"] == "index")
        {
            onlinetemplet.Visible = true; templetbt.Text = "首页模板"; GridView1.Visible = false;
            if (content.Value.Trim()=="")
            {
                readtemplet();
            }
            
        }
        if (Request["action"] == "news")
        {
            onlinetemplet.Visible = true; templetbt.Text = "新闻列表"; GridView1.Visible = false;
            if (content.Value.Trim() == "")
            {
                readtemplet();
            }
           
        }
        if (Request["action"] == "ncontent")
        {
            onlinetemplet.Visible = true; templetbt.Text = "新闻内容"; GridView1.Visible = false;
            if (content.Value.Trim() == "")
            {
                readtemplet();
            }
        }
        if (Request["action"] == "product")
        {
            onlinetemplet.Visible = true; templetbt.Text = "产品列表"; GridView1.Visible = false;
            if (content.Value.Trim() == "")
            {
                readtemplet();
            }
        }
        if (Request["action"] == "pcontent")
        {
            onlinetemplet.Visible = true; templetbt.Text = "产品内容"; GridView1.Visible = false;
            if (content.Value.Trim() == "")
            {
                readtemplet();
            }
        }
        if (Request["action"] == "down")
        {
            onlinetemplet.Visible = true; templetbt.Text = "下载模板"; GridView1.Visible = false;
            if (content.Value.Trim() == "")
            {
                readtemplet();
            }
        }
        if (Request["action"] == "dcontent")
        {
            onlinetemplet.Visible = true; templetbt.Text = "下载内容模板"; GridView1.Visible = false;
            if (content.Value.Trim() == "")
            {
                readtemplet();
            }
        }
        if (Request["action"] == "job")
        {
            onlinetemplet.Visible = true; templetbt.Text = "招聘模板"; GridView1.Visible = false;
            if (content.Value.Trim() == "")
            {
                readtemplet();
            }
        }
        if (Request["action"] == "jcontent")
        {
            onlinetemplet.Visible = true; templetbt.Text = "招聘内容模板"; GridView1.Visible = false;
            if (content.Value.Trim() == "")
            {
                readtemplet();
            }
        }
        if (Request["action"] == "share")
        {
            onlinetemplet.Visible = true; templetbt.Text = "扩展页"; GridView1.Visible = false;
            if (content.Value.Trim() == "")
            {
                readtemplet();
            }
        }
        // The css action pairs with sx=css from editcss_Click and editencss_Click, so readtemplet
        // puts the file into the plain textcss box instead of the HTML editor.
        if (Request["action"] == "css")
        {
            onlinetemplet.Visible = true; templetbt.Text = "样式风格"; GridView1.Visible = false;
            if (content.Value.Trim() == "")
            {
                readtemplet();
            }
        }
        if (Request["action"] == "lylist")
        {
            onlinetemplet.Visible = true; templetbt.Text = "留言列表"; GridView1.Visible = false;
            if (content.Value.Trim() == "")
            {
                readtemplet();
            }
        }
        if (Request["action"] == "lycontent")
        {
            onlinetemplet.Visible = true; templetbt.Text = "留言内容"; GridView1.Visible = false;
            if (content.Value.Trim() == "")
            {
                readtemplet();
            }
        }
        // Every request that gets past the two checks rebinds the grid, including the file actions
        // that hide it. This also gives GridView1_PageIndexChanging a data source, because
        // Page_Load runs before postback event handlers.
        masterr();
    }
    /// <summary>
    /// TryParse leaves id at 0 when the value is missing or not a whole number. So "15" gives "15",
    /// "abc" gives "0", and the SQL text only ever receives an integer literal.
    /// </summary>
    protected string sqlid()
    {
        int id;
        int.TryParse(Request["id"], out id);
        return id.ToString();
    }
    /// <summary>
    /// Doubles each single quote so the value stays inside its quoted SQL literal. For example,
    /// O'Neil becomes O''Neil.
    /// </summary>
    protected string sqlstr(string s)
    {
        return s.Replace("'", "''");
    }
    //只允许编辑本模板记录中登记的模板文件
    private bool templetfile(string name)
    {
        // Reads the row for the current id and compares each of the 24 file columns with the
        // requested name. Both sides are trimmed and the comparison ignores case, so a stored
        // "Index.html" matches a request for "index.html ". It returns true at the first match,
        // and false when the name is empty or no row has that id.
        if (string.IsNullOrEmpty(name)) return false;
        string[] columns = { "index", "enindex", "news", "ennews", "ncontent", "enncontent", "product", "enproduct", "pcontent", "enpcontent", "down", "endown", "dcontent", "endcontent", "job", "enjob", "jcontent", "enjcontent", "lylist", "enlylist", "share", "enshare", "css", "encss" };
        foreach (DataRow row in db.adaptersql("select * from templet where id=" + sqlid() + "").Tables[0].Rows)
            foreach (string column in columns)
                if (string.Equals(row[column].ToString().Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase)) return true;
        return false;
    }
    protected void masterr()
    {
        // The same query runs twice: once to bind the grid and once to count every row for the
        // summary. The summary text is only set when the current page of the grid has rows. With
        // 23 records and a PageSize of 10, it reports 23 templates shown 10 per page.
        string sql = "select * from templet order by id desc";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count!=0)
        {
            tj.Text = "共有" + db.adaptersql(sql).Tables[0].Rows.Count.ToString() + "个模板，每页显示" + GridView1.PageSize.ToString() + "个";
        }
    }
    protected void editt()
    {
        // Fills each form box from the column of the same name, and mbyl from the pic column. The
        // reader is closed once all values are copied.
        string sql = "select * from templet where id=" + sqlid() + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        name.Text = dr["name"].ToString();
        index.Text = dr["index"].ToString(); enindex.Text = dr["enindex"].ToString();
        news.Text = dr["news"].ToString(); ennews.Text = dr["ennews"].ToString();
        ncontent.Text = dr["ncontent"].ToString(); enncontent.Text = dr["enncontent"].ToString();
        product.Text = dr["product"].ToString(); enproduct.Text = dr["enproduct"].ToString();
        pcontent.Text = dr["pcontent"].ToString(); enpcontent.Text = dr["enpcontent"].ToString();
        down.Text = dr["down"].ToString(); endown.Text = dr["endown"].ToString();
        dcontent.Text = dr["dcontent"].ToString(); endcontent.Text = dr["endcontent"].ToString();
        job.Text = dr["job"].ToString(); enjob.Text = dr["enjob"].ToString();
        jcontent.Text = dr["jcontent"].ToString(); enjcontent.Text = dr["enjcontent"].ToString();
        lylist.Text = dr["lylist"].ToString(); enlylist.Text = dr["enlylist"].ToString();
        share.Text = dr["share"].ToString(); enshare.Text = dr["enshare"].ToString();
        css.Text = dr["css"].ToString(); encss.Text = dr["encss"].ToString(); mbyl.Text = dr["pic"].ToString();
        dr.Close();
    }
    protected void chushi()
    {
        // Clears the mark on every row. It must run before updatetemplet so that only the newly
        // chosen row keeps '√'.
        string sql = "update templet set [state]=''";
        db.executesql(sql);
    }
    protected void updatetemplet()
    {
        // After the alert, the script goes to the bare templet.aspx. Without the action and id
        // values, reloading that page does not repeat the update.
        string sql = "update templet set [state]='√' where id=" + sqlid() + "";
        db.executesql(sql);
        Response.Write("<script>alert('设置成功！')</script>");
        Response.Write("<script>window.location.href='templet.aspx'</script>");
    }
    protected void addtemplet_Click(object sender, EventArgs e)
    {
        // The 13 main fields are checked in order and the first empty one stops the save with an
        // alert. The English-side boxes (en...) and the picture box mbyl may be left empty.
        if (name.Text.Trim()=="")
        {Response.Write("<script>alert('模板名称不能为空！')</script>");return;}
        if (index.Text.Trim() == "")
        { Response.Write("<script>alert('首页模板不能为空！')</script>"); return; }
        if (news.Text.Trim() == "")
        { Response.Write("<script>alert('新闻列表模板不能为空！')</script>"); return; }
        if (ncontent.Text.Trim() == "")
        { Response.Write("<script>alert('新闻内容模板不能为空！')</script>"); return; }
        if (product.Text.Trim() == "")
        { Response.Write("<script>alert('产品列表模板不能为空！')</script>"); return; }
        if (pcontent.Text.Trim() == "")
        { Response.Write("<script>alert('产品内容模板不能为空！')</script>"); return; }
        if (down.Text.Trim() == "")
        { Response.Write("<script>alert('下载列表模板不能为空！')</script>"); return; }
        if (dcontent.Text.Trim() == "")
        { Response.Write("<script>alert('下载内容模板不能为空！')</script>"); return; }
        if (job.Text.Trim() == "")
        { Response.Write("<script>alert('招聘列表模板不能为空！')</script>"); return; }
        if (jcontent.Text.Trim() == "")
        { Response.Write("<script>alert('招聘内容模板不能为空！')</script>"); return; }
        if (lylist.Text.Trim() == "")
        { Response.Write("<script>alert('留言列表模板不能为空！')</script>"); return; }
        if (share.Text.Trim() == "")
        { Response.Write("<script>alert('扩展页模板不能为空！')</script>"); return; }
        if (css.Text.Trim() == "")
        { Response.Write("<script>alert('css样式风格不能为空！')</script>"); return; }
        // Every value is trimmed and quote-escaped before it is placed in the SQL text. The new
        // row is inserted with state '√'. Unlike the default action, the state of other rows is
        // not cleared here.
        string sql = "insert into templet([name],[index],[enindex],[news],[ennews],[ncontent],[enncontent],[product],[enproduct],[pcontent],[enpcontent],[down],[endown],[dcontent],[endcontent],[job],[enjob],[jcontent],[enjcontent],[lylist],[enlylist],[share],[enshare],[css],[encss],[state],[pic])values('" + sqlstr(name.Text.Trim()) + "','"+sqlstr(index.Text.Trim())+"','"+sqlstr(enindex.Text.Trim())+"','"+sqlstr(news.Text.Trim())+"','"+sqlstr(ennews.Text.Trim())+"','"+sqlstr(ncontent.Text.Trim())+"','"+sqlstr(enncontent.Text.Trim())+"','"+sqlstr(product.Text.Trim())+"','"+sqlstr(enproduct.Text.Trim())+"','"+sqlstr(pcontent.Text.Trim())+"','"+sqlstr(enpcontent.Text.Trim())+"','"+sqlstr(down.Text.Trim())+"','"+sqlstr(endown.Text.Trim())+"','"+sqlstr(dcontent.Text.Trim())+"','"+sqlstr(endcontent.Text.Trim())+"','"+sqlstr(job.Text.Trim())+"','"+sqlstr(enjob.Text.Trim())+"','"+sqlstr(jcontent.Text.Trim())+"','"+sqlstr(enjcontent.Text.Trim())+"','"+sqlstr(lylist.Text.Trim())+"','"+sqlstr(enlylist.Text.Trim())+"','"+sqlstr(share.Text.Trim())+"','"+sqlstr(enshare.Text.Trim())+"','"+sqlstr(css.Text.Trim())+"','"+sqlstr(encss.Text.Trim())+"','√','"+sqlstr(mbyl.Text.Trim())+"')";
       
        db.executesql(sql);
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#" + "0099FF" + "' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>" + "恭喜，添加成功！" + "</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='templet.aspx?action=add'>&nbsp;继续添加</a>" + "&nbsp;&nbsp;&nbsp;&nbsp;" + "<a href='templet.aspx'>返回列表&nbsp;</a></td></tr></table>");
        // A Label writes its text into the page without encoding, so this script runs in the
        // browser and hides the element with id ae. The success table written above is then left
        // as the visible result.
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    protected void edittemplet_Click(object sender, EventArgs e)
    {
        // Same 13 required fields and order as addtemplet_Click, so both forms accept and reject
        // the same input.
        if (name.Text.Trim() == "")
        { Response.Write("<script>alert('模板名称不能为空！')</script>"); return; }
        if (index.Text.Trim() == "")
        { Response.Write("<script>alert('首页模板不能为空！')</script>"); return; }
        if (news.Text.Trim() == "")
        { Response.Write("<script>alert('新闻列表模板不能为空！')</script>"); return; }
        if (ncontent.Text.Trim() == "")
        { Response.Write("<script>alert('新闻内容模板不能为空！')</script>"); return; }
        if (product.Text.Trim() == "")
        { Response.Write("<script>alert('产品列表模板不能为空！')</script>"); return; }
        if (pcontent.Text.Trim() == "")
        { Response.Write("<script>alert('产品内容模板不能为空！')</script>"); return; }
        if (down.Text.Trim() == "")
        { Response.Write("<script>alert('下载列表模板不能为空！')</script>"); return; }
        if (dcontent.Text.Trim() == "")
        { Response.Write("<script>alert('下载内容模板不能为空！')</script>"); return; }
        if (job.Text.Trim() == "")
        { Response.Write("<script>alert('招聘列表模板不能为空！')</script>"); return; }
        if (jcontent.Text.Trim() == "")
        { Response.Write("<script>alert('招聘内容模板不能为空！')</script>"); return; }
        if (lylist.Text.Trim() == "")
        { Response.Write("<script>alert('留言列表模板不能为空！')</script>"); return; }
        if (share.Text.Trim() == "")
        { Response.Write("<script>alert('扩展页模板不能为空！')</script>"); return; }
        if (css.Text.Trim() == "")
        { Response.Write("<script>alert('css样式风格不能为空！')</script>"); return; }
        // Rewrites the name, all 24 file columns and pic for the row picked by id. The state
        // column is left as it was, so editing does not change which record is marked.
        string sql = "update templet set name='" + sqlstr(name.Text.Trim()) + "', [index]='" + sqlstr(index.Text.Trim()) + "',[enindex]='"+sqlstr(enindex.Text.Trim())+"',[news]='"+sqlstr(news.Text.Trim())+"',[ennews]='"+sqlstr(ennews.Text.Trim())+"',[ncontent]='"+sqlstr(ncontent.Text.Trim())+"',[enncontent]='"+sqlstr(enncontent.Text.Trim())+"',[product]='"+sqlstr(product.Text.Trim())+"',[enproduct]='"+sqlstr(enproduct.Text.Trim())+"',[pcontent]='"+sqlstr(pcontent.Text.Trim())+"',[enpcontent]='"+sqlstr(enpcontent.Text.Trim())+"',[down]='"+sqlstr(down.Text.Trim())+"',[endown]='"+sqlstr(endown.Text.Trim())+"',[dcontent]='"+sqlstr(dcontent.Text.Trim())+"',[endcontent]='"+sqlstr(endcontent.Text.Trim())+"',[job]='"+sqlstr(job.Text.Trim())+"',[enjob]='"+sqlstr(enjob.Text.Trim())+"',[jcontent]='"+sqlstr(jcontent.Text.Trim())+"',[enjcontent]='"+sqlstr(enjcontent.Text.Trim())+"',[lylist]='"+sqlstr(lylist.Text.Trim())+"',[enlylist]='"+sqlstr(enlylist.Text.Trim())+"',[share]='"+sqlstr(share.Text.Trim())+"',[enshare]='"+sqlstr(enshare.Text.Trim())+"',[css]='"+sqlstr(css.Text.Trim())+"',[encss]='"+sqlstr(encss.Text.Trim())+"',[pic]='"+sqlstr(mbyl.Text.Trim())+"' where id="+sqlid()+"";
        db.executesql(sql);
        // The "back" link points at the current URL. HtmlAttributeEncode escapes quotes and
        // ampersands so the URL stays intact inside the single-quoted href.
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#" + "0099FF" + "' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>" + "恭喜，修改成功！" + "</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='"+HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString())+"'>&nbsp;返回上一页</a>" + "&nbsp;&nbsp;&nbsp;&nbsp;" + "<a href='templet.aspx'>返回列表&nbsp;</a></td></tr></table>");
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    protected void jerque()
    {
        // Loads every record to count them. With exactly one row the delete is refused and the
        // page returns to the list. With two or more rows, or none, del runs.
        string sql = "select * from templet";
        System.Data.DataTable dt = db.adaptersql(sql).Tables[0];
        if (dt.Rows.Count==1)
        {
            Response.Write("<script>alert('删除失败，因为最少要保留一个模板供系统使用！')</script>");
            Response.Write("<script>window.location.href='templet.aspx'</script>");
            return;
        }
        del();
    }
    protected void del()
    {
        // Deletes by the integer id from sqlid, then alerts and returns to the bare list URL so a
        // reload does not repeat the delete.
        string sql = "delete from templet where id=" + sqlid()+"";
        db.executesql(sql);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='templet.aspx'</script>");
    }
    protected void editindex_Click(object sender, EventArgs e)
    {
        // The name value is the file path from the box, css is the css box value used to fill
        // {$css} placeholders, and id keeps the record for templetfile. Any sx value other than
        // "css" makes readtemplet load the file into the HTML editor.
        Response.Redirect("templet.aspx?action=index&name=" + index.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void readtemplet()
    {
        try
        {
        System.Text.Encoding utf = System.Text.Encoding.GetEncoding("utf-8");
        // A name not found in the current record throws, so the catch below shows its alert and
        // redirects, just as it does for a file that cannot be opened.
        if (!templetfile(Request["name"])) throw new FileNotFoundException();
        // The path is resolved one folder above this page's folder, so the names stored in the
        // record are relative to that parent folder.
        System.IO.StreamReader read = new System.IO.StreamReader(Server.MapPath("../" + Request["name"] + ""), utf);
        // For style sheets the text goes into the plain textcss box and the HTML editor is hidden.
        // The box is only filled while it is empty, so a postback keeps the posted text.
        if (Request["sx"].ToString()=="css")
        {
            if (textcss.Text.Trim()=="")
            {
                // Replaces every {$css} with the css query value. For example, href='{$css}' with
                // css=style/a.css becomes href='style/a.css'. save_Click writes the box as posted,
                // so after a load and save the file holds the substituted value instead of the
                // placeholder.
                textcss.Text = read.ReadToEnd().ToString().Replace("{$css}", Request["css"]);
                textcss.Visible = true; content.Visible = false;
            }
            
        }
        else
        {
            // For HTML templates the substituted text becomes the editor's value, which FullPage
            // keeps as a whole document.
            content.Value = read.ReadToEnd().ToString().Replace("{$css}", Request["css"]);
  
        }
        
        // The reader is closed before the list panel is hidden, so the file is released before the
        // save postback opens it for writing.
        read.Close(); read.Dispose(); master.Visible = false;
        }
        catch
        {
            // Any exception inside the try lands here and sends the browser back to the edit form
            // for the same record.
            Response.Write("<script>alert('找不到此模板！')</script>");
            Response.Write("<script>window.location.href='templet.aspx?action=edit&id=" + sqlid() + "'</script>");
        }
    }
    protected void save_Click(object sender, EventArgs e)
    {
        System.Text.Encoding utf = System.Text.Encoding.GetEncoding("utf-8");
        // The name arrives again from the query string on the save postback, so it is checked
        // against the record once more before anything is written.
        if (!templetfile(Request["name"])) { Response.Write("<script>alert('找不到此模板！')</script>"); return; }
        // The false argument truncates the file, so the new text replaces the whole old content
        // instead of being appended.
        System.IO.StreamWriter wr = new StreamWriter(Server.MapPath("../" + Request["name"] + ""), false, utf);
        
            // The sx value chooses the source, matching the box readtemplet filled: textcss for
            // style sheets, the HTML editor for everything else.
            if (Request["sx"]=="css")
            {
                wr.Write(textcss.Text);
            }
            else
            {
                wr.Write(content.Value);
            }
           
        
        // Flushed and closed before the alert and the redirect to the edit form for the same id.
        wr.Flush();
        wr.Close();
        wr.Dispose();
        Response.Write("<script>alert('保存成功！')</script>");
        Response.Write("<script>window.location.href='templet.aspx?action=edit&id=" + sqlid() + "'</script>");
    }
    protected void editnews_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=news&name=" + news.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editncontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=ncontent&name=" + ncontent.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editproduct_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=product&name=" + product.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editpcontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=pcontent&name=" + pcontent.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editshare_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=share&name=" + share.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editcss_Click(object sender, EventArgs e)
    {
        // The name and the css value both come from the css box, and sx=css routes the file to the
        // plain textbox.
        Response.Redirect("templet.aspx?action=css&name=" + css.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=css");
    }
    protected void black_Click(object sender, EventArgs e)
    {
        // Navigation happens in the browser after this postback finishes, returning to the edit
        // form for the current id without saving the editor's content.
        Response.Write("<script>window.location.href='templet.aspx?action=edit&id=" + sqlid() + "'</script>");
    }
    protected void editlylist_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=lylist&name=" + lylist.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // No data source is set here. The rebind uses the one masterr assigned during Page_Load of
        // this same request.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    protected void editenindex_Click(object sender, EventArgs e)
    {
        // The English-side buttons reuse the action of their counterpart, so the editor shows the
        // same title. Only the file name comes from the en box, and css still comes from the main
        // css box.
        Response.Redirect("templet.aspx?action=index&name=" + enindex.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editennews_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=news&name=" + ennews.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editenncontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=ncontent&name=" + enncontent.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editenproduct_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=product&name=" + enproduct.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editenpcontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=pcontent&name=" + enpcontent.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editdown_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=down&name=" + down.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editendown_Click1(object sender, EventArgs e)
    {
        // Opens the English download-list file under the same down action as editdown_Click.
        Response.Redirect("templet.aspx?action=down&name=" + endown.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editdcontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=dcontent&name=" + dcontent.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editendcontent_Click(object sender, EventArgs e)
    {
        // Opens the English download-content file under the dcontent action, with css again taken
        // from the main box.
        Response.Redirect("templet.aspx?action=dcontent&name=" + endcontent.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editjob_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=job&name=" + job.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editenjob_Click(object sender, EventArgs e)
    {
        // Opens the English job-list file under the job action.
        Response.Redirect("templet.aspx?action=job&name=" + enjob.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editjcontent_Click(object sender, EventArgs e)
    {
        Response.Redirect("templet.aspx?action=jcontent&name=" + jcontent.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editenjcontent_Click(object sender, EventArgs e)
    {
        // Opens the English job-content file under the jcontent action.
        Response.Redirect("templet.aspx?action=jcontent&name=" + enjcontent.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editenlylist_Click(object sender, EventArgs e)
    {
        // Opens the English message-list file under the lylist action.
        Response.Redirect("templet.aspx?action=lylist&name=" + enlylist.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editenshare_Click(object sender, EventArgs e)
    {
        // Opens the English extension-page file under the share action.
        Response.Redirect("templet.aspx?action=share&name=" + enshare.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=s");
    }
    protected void editencss_Click(object sender, EventArgs e)
    {
        // The file name comes from the encss box, but the {$css} value still comes from the main
        // css box. sx=css sends the file to the plain textbox.
        Response.Redirect("templet.aspx?action=css&name=" + encss.Text.Trim() + "&css=" + css.Text.Trim() + "&id=" + Request["id"] + "&sx=css");
    }
}
