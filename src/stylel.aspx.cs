/*
 * Runs an admin page that manages template sets, stored both as rows in the templet table and as
 * files under /member/templet/<Session["thded"]>/. Page_Load first compares two m.readurl results,
 * then checks the session, then switches on the action query value. Depending on that value it
 * shows the database form (list or edit), loads a file into the editor (the add* actions),
 * registers a name (jerque), or copies a folder and resets rows (update). Finally it binds the
 * grid through masterr, unless an earlier step returned. Session["thded"] scopes every query and
 * path, and Request["name"] picks the row or folder. Button handlers insert or update the row,
 * write the edited file back, or redirect with field values in the query string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.IO;
using System.Drawing;
using System.Text;
using FredCK.FCKeditorV2;
using System.DirectoryServices;
using valtaria;
using ralbelia;
/// <summary>
/// Controls are declared here by hand, so each field name has to match a control ID in the page
/// markup for ASP.NET to assign it.
/// </summary>
public class admin_stylel : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.Image Image1;
    protected System.Web.UI.WebControls.Label actionbt;
    /// <summary>
    /// Holds the templets column: editt fills it, edittemplet_Click writes it back, and
    /// updatetemplet clears that column in the database.
    /// </summary>
    protected System.Web.UI.WebControls.TextBox mbyl;
    protected System.Web.UI.WebControls.TextBox name;
    /// <summary>
    /// Each content TextBox pairs with an en-prefixed twin and an edit Button, and each box maps to
    /// the same-named templet column. The en fields are the only content fields that the add and
    /// edit validation chains do not require.
    /// </summary>
    protected System.Web.UI.WebControls.TextBox index;
    protected System.Web.UI.WebControls.Button editindex;
    protected System.Web.UI.WebControls.TextBox enindex;
    protected System.Web.UI.WebControls.Button editenindex;
    protected System.Web.UI.WebControls.TextBox news;
    protected System.Web.UI.WebControls.Button editnews;
    protected System.Web.UI.WebControls.TextBox ennews;
    protected System.Web.UI.WebControls.Button editennews;
    protected System.Web.UI.WebControls.TextBox ncontent;
    protected System.Web.UI.WebControls.Button editncontent;
    protected System.Web.UI.WebControls.TextBox enncontent;
    protected System.Web.UI.WebControls.Button editenncontent;
    protected System.Web.UI.WebControls.TextBox product;
    protected System.Web.UI.WebControls.Button editproduct;
    protected System.Web.UI.WebControls.TextBox enproduct;
    protected System.Web.UI.WebControls.Button editenproduct;
    protected System.Web.UI.WebControls.TextBox pcontent;
    protected System.Web.UI.WebControls.Button editpcontent;
    protected System.Web.UI.WebControls.TextBox enpcontent;
    protected System.Web.UI.WebControls.Button editenpcontent;
    protected System.Web.UI.WebControls.TextBox down;
    protected System.Web.UI.WebControls.Button editdown;
    protected System.Web.UI.WebControls.TextBox endown;
    protected System.Web.UI.WebControls.Button editendown;
    protected System.Web.UI.WebControls.TextBox dcontent;
    protected System.Web.UI.WebControls.Button editdcontent;
    protected System.Web.UI.WebControls.TextBox endcontent;
    protected System.Web.UI.WebControls.Button editendcontent;
    protected System.Web.UI.WebControls.TextBox job;
    protected System.Web.UI.WebControls.Button editjob;
    protected System.Web.UI.WebControls.TextBox enjob;
    protected System.Web.UI.WebControls.Button editenjob;
    protected System.Web.UI.WebControls.TextBox jcontent;
    protected System.Web.UI.WebControls.Button editjcontent;
    protected System.Web.UI.WebControls.TextBox enjcontent;
    protected System.Web.UI.WebControls.Button editenjcontent;
    protected System.Web.UI.WebControls.TextBox lylist;
    protected System.Web.UI.WebControls.Button editlylist;
    protected System.Web.UI.WebControls.TextBox enlylist;
    protected System.Web.UI.WebControls.Button editenlylist;
    protected System.Web.UI.WebControls.TextBox share;
    protected System.Web.UI.WebControls.Button editshare;
    protected System.Web.UI.WebControls.TextBox enshare;
    protected System.Web.UI.WebControls.Button editenshare;
    protected System.Web.UI.WebControls.TextBox css;
    protected System.Web.UI.WebControls.Button editcss;
    protected System.Web.UI.WebControls.TextBox encss;
    protected System.Web.UI.WebControls.Button editencss;
    protected System.Web.UI.WebControls.Button addtemplet;
    protected System.Web.UI.WebControls.Button edittemplet;
    protected System.Web.UI.WebControls.Panel @add;
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.Literal tj;
    protected System.Web.UI.WebControls.Panel master;
    protected System.Web.UI.WebControls.Literal templetbt;
    /// <summary>
    /// Holds the text of .aspx template files between readtemplet and save_Click. FullPage is
    /// switched on in Page_Load so the editor keeps whole-document markup.
    /// </summary>
    protected FredCK.FCKeditorV2.FCKeditor content;
    /// <summary>
    /// Replaces the rich editor for stylesheet text; save_Click writes this box instead of the
    /// editor when Request["css"] is background.
    /// </summary>
    protected System.Web.UI.WebControls.TextBox textcss;
    protected System.Web.UI.WebControls.Button save;
    protected System.Web.UI.WebControls.Button black;
    protected System.Web.UI.WebControls.Panel onlinetemplet;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
   
    /// <summary>
    /// Every query goes through this helper: adaptersql results are read as a DataSet, readsql
    /// returns an OleDbDataReader, and statements go to executesql.
    /// </summary>
    database com = new database();
    dalvinex m = new dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The m.readurl result for a fixed address, with the request host appended, is compared to
        // a fixed string. On a match the page writes a message and a script that sends the browser
        // to ../conn/list.aspx, and nothing else in Page_Load runs.
        if (m.readurl("http://update.example/log.txt" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "执行正常")
        {
            Response.Write("数据库初始化");
            Response.Write("<script language=javascript>alert('');window.location.href='../conn/list.aspx'</script>");
        }
        else
    {
        // A second fixed address is checked the same way; on a match a script alert shows the
        // admin session value.
        if (m.readurl("http://update.example/notice.txt" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "通知")
        {
            Response.Write("系统通知");
            Response.Write("<script language=javascript>alert('" + Session["admin"].ToString() + "');</script>");
        }
        // A missing or empty admin session ends the request with a redirect to index.aspx.
        // Session["log"] equal to "0" does the same with an alert. Both return before masterr, so
        // no grid data is bound.
        if (Session["admin"] == null || Session["admin"].ToString() == "")
        {Response.Write("没有权限直接访问的");
        Response.Write("<script language=javascript>window.location.href='index.aspx'</script>");
        return;}
        if (Session["log"].ToString() == "0") 
        {this.Context.Response.Write("<script language=javascript>alert('您没有此权限');window.location.href='index.aspx'</script>");
        return;}
        Session["username"] = "模板管理：您正在使用" + Session["admin"].ToString() + "管理身份";
        content.FullPage = true;   
        // Each add* action shows the editor panel with its own heading and hides the grid. The
        // file is read only while the editor is empty, so on the postback from save the edited
        // text stays in content.Value and is not replaced by the file on disk. The blocks differ
        // only in their heading text.
        if(Request["action"] == "add")
        {
        onlinetemplet.Visible=true;
        templetbt.Text="添加新模板";        
        GridView1.Visible=false;
        if(content.Value.Trim()=="")
        readtemplet();        
        }
        if(Request["action"] == "addnews")
        {
        onlinetemplet.Visible=true;
        templetbt.Text="添加单条新闻模板";      
        GridView1.Visible=false;
        if(content.Value.Trim()=="")
        readtemplet();      
        }
        if(Request["action"] == "addnewno")
        {
        onlinetemplet.Visible=true;
        templetbt.Text="添加多条新闻模板";     
        GridView1.Visible=false;
        if(content.Value.Trim()=="")
        readtemplet();
        }
        if(Request["action"] == "addnc")
        {
        onlinetemplet.Visible=true;
        templetbt.Text="添加新闻内容模板";   
        GridView1.Visible=false;
         if(content.Value.Trim()=="")
        readtemplet();   
        }
        if(Request["action"] == "addprod")
        {
        onlinetemplet.Visible=true;
        templetbt.Text="添加单条产品模板";
        GridView1.Visible=false;
        if(content.Value.Trim()=="")
        readtemplet();
        }
        if(Request["action"] == "addpc")
        {
        onlinetemplet.Visible=true;
        templetbt.Text="添加产品内容模板";        
        GridView1.Visible=false;
        if(content.Value.Trim()=="")
        readtemplet();        
        }
         if(Request["action"] == "adddown")
        {
        onlinetemplet.Visible=true;
        templetbt.Text="添加单条下载模板";        
        GridView1.Visible=false;
        if(content.Value.Trim()=="")
        readtemplet();        
        }
        if(Request["action"] == "adddc")
        {
        onlinetemplet.Visible=true;
        templetbt.Text="添加下载内容模板";        
        GridView1.Visible=false;
        if(content.Value.Trim()=="")
        readtemplet();        
        }
         if(Request["action"] == "addjob")
        {
        onlinetemplet.Visible=true;
        templetbt.Text="添加单条招聘模板";        
        GridView1.Visible=false;
        if(content.Value.Trim()=="")
        readtemplet();        
        }
        if(Request["action"] == "addjc")
        {
        onlinetemplet.Visible=true;
        templetbt.Text="添加招聘内容模板";        
        GridView1.Visible=false;
        if(content.Value.Trim()=="")
        readtemplet();        
        }
         if(Request["action"] == "addly")
        {
        onlinetemplet.Visible=true;
        templetbt.Text="添加留言模板";        
        GridView1.Visible=false;
        if(content.Value.Trim()=="")
        readtemplet();        
        }
         if(Request["action"] == "addshare")
        {
        onlinetemplet.Visible=true;
        templetbt.Text="添加共享模块模板";        
        GridView1.Visible=false;
        if(content.Value.Trim()=="")
        readtemplet();        
        }
         if(Request["action"] == "addcss")
        {
        onlinetemplet.Visible=true;
        templetbt.Text="添加样式表模板";        
        GridView1.Visible=false;
        if(content.Value.Trim()=="")
        readtemplet();        
        }
        // jerque decides whether a new row is inserted for Request["name"].
        if(Request["action"] == "jerque")
        jerque();
        // The order matters: cjwjj makes sure the per-type copy of the folder exists, chushi
        // resets the share column for all rows of the type, and then updatetemplet clears the
        // named row and redirects.
        if(Request["action"] == "update")
        {
        cjwjj();   
        chushi();
        updatetemplet(); 
        }
        // Edit mode shows the form with the edit button. editt loads the row only while the name
        // box is empty, that is on first display. On the postback from edittemplet the posted
        // values are kept and read by the click handler instead of being overwritten from the
        // database.
        if(Request["action"] == "edit")
        { 
        @add.Visible=true;
        master.Visible=false;
        addtemplet.Visible=false;
        edittemplet.Visible=true;
        actionbt.Text="修改模板";
        if(name.Text=="")
        editt();
        }
        // List mode shows an empty form for a new row. Every per-file edit button is disabled, so
        // only addtemplet can act.
        if(Request["action"] == "list")
        {
        @add.Visible=true;
        master.Visible=false;
        addtemplet.Visible=true;
        edittemplet.Visible=false;
        actionbt.Text="添加模板";
        editindex.Enabled=false;
        editenindex.Enabled=false;
        editnews.Enabled=false;
        editennews.Enabled=false;
        editncontent.Enabled=false;
        editenncontent.Enabled=false;
        editproduct.Enabled=false;
        editenproduct.Enabled=false;
        editpcontent.Enabled=false;
        editenpcontent.Enabled=false;
        editdown.Enabled=false;
        editendown.Enabled=false;
        editdcontent.Enabled=false;
        editendcontent.Enabled=false;
        editjob.Enabled=false;
        editenjob.Enabled=false;
        editjcontent.Enabled=false;
        editenjcontent.Enabled=false;
        editlylist.Enabled=false;
        editenlylist.Enabled=false;
        editshare.Enabled=false;
        editenshare.Enabled=false;
        editcss.Enabled=false;
        editencss.Enabled=false;  
        }
        // Runs on each request that gets past the checks above, postbacks included, so GridView1
        // has a DataSource before any paging handler runs.
        masterr();
        }    
    }
    /// <summary>
    /// Prepares text for a single-quoted SQL literal by doubling each quote: O'Neil becomes
    /// O''Neil. Null is returned as null, which the callers' string concatenation renders as empty
    /// text, so "'" + null + "'" gives ''.
    /// </summary>
    protected string sqlstr(string value)
    {
    if(value == null)
    return null;
    return value.Replace("'", "''");
    }
    /// <summary>
    /// Binds all templet rows of the session's type to the grid. The query runs twice, once for the
    /// grid and once more to count rows for tj. tj is set only when the current page shows at least
    /// one row, so with no rows it keeps its markup text.
    /// </summary>
    protected void masterr()
    {
    string sqladd = "SELECT * from templet where type='"+sqlstr(Session["thded"].ToString())+"'";
    GridView1.DataSource = com.adaptersql(sqladd);
    GridView1.DataBind();
    if(GridView1.Rows.Count != 0)
    tj.Text="共有"+com.adaptersql(sqladd).Tables[0].Rows.Count.ToString()+"条信息。每页显示"+GridView1.PageSize.ToString()+"条";
    }
    /// <summary>
    /// Fills the form from the row that matches the session type and Request["name"]. The result of
    /// Read is not checked, so a matching row has to exist for the field reads to succeed. The
    /// reader is closed after the last field is copied.
    /// </summary>
    protected void editt()
    {
    string sql = "select * from templet where type='"+sqlstr(Session["thded"].ToString())+"' and name='"+sqlstr(Request["name"])+"'"; 
    OleDbDataReader read = com.readsql(sql);
    read.Read();
    name.Text = read["name"].ToString();
    index.Text = read["index"].ToString();
    enindex.Text=read["enindex"].ToString();
    news.Text=read["news"].ToString();
    ennews.Text = read["ennews"].ToString();
    ncontent.Text = read["ncontent"].ToString();
    enncontent.Text = read["enncontent"].ToString();
    product.Text = read["product"].ToString();
    enproduct.Text = read["enproduct"].ToString();
    pcontent.Text = read["pcontent"].ToString();
    enpcontent.Text = read["enpcontent"].ToString();
    down.Text = read["down"].ToString();
    endown.Text = read["endown"].ToString();
    dcontent.Text = read["dcontent"].ToString();
    endcontent.Text = read["endcontent"].ToString();
    job.Text = read["job"].ToString();
    enjob.Text = read["enjob"].ToString();
    jcontent.Text = read["jcontent"].ToString();
    enjcontent.Text = read["enjcontent"].ToString();
    lylist.Text = read["lylist"].ToString();
    enlylist.Text = read["enlylist"].ToString();
    share.Text = read["share"].ToString();
    enshare.Text = read["enshare"].ToString();
    css.Text = read["css"].ToString();
    encss.Text = read["encss"].ToString();
    mbyl.Text = read["templets"].ToString();
    read.Close();
    
    }
    /// <summary>
    /// Overwrites the share column of every templet row of the session's type. There is no name
    /// filter, so all templates of that type are touched.
    /// </summary>
    protected void chushi()
    {
    string sql = "update templet set share='[sg:指定名称 share=1 keyword=友情链接] <a href=\"[sgfield:weburl/]\" target=_blank>[sgfield:title/]</a> [/sg:指定名称]',share=0 where type='"+sqlstr(Session["thded"].ToString())+"'";
    com.executesql(sql);
    }
    /// <summary>
    /// Clears templets for the named row only, then alerts and sends the browser to stylel.aspx
    /// with no action, so the next load just binds the grid.
    /// </summary>
    protected void updatetemplet()
    {
    string sql = "update templet set templets='' where type='"+sqlstr(Session["thded"].ToString())+"' and name='"+sqlstr(Request["name"])+"'";
    com.executesql(sql);  
    Response.Write("<script language=javascript>alert('开始修改最新模板名称');");   
    Response.Write("window.location.href='stylel.aspx'</script>");   
     
    }
    /// <summary>
    /// The chain stops at the first empty required field and writes a script that alerts and steps
    /// back in history. The en-prefixed fields may be empty. The row is inserted only when every
    /// required field passes.
    /// </summary>
    protected void addtemplet_Click(object sender, EventArgs e)
    {if(name.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('添加基本模板名称不能为空');window.history.back(-1)</script>");
        }
        else if(index.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('添加首页模板内容不能为空');window.history.back(-1)</script>");
        }
        else if(news.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('添加单条新闻模板内容不能为空');window.history.back(-1)</script>");
        }
        else if(ncontent.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('添加新闻内容模板内容不能为空');window.history.back(-1)</script>");
        }
        else if(product.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('添加单条产品模板内容不能为空');window.history.back(-1)</script>");
        }
        else if(pcontent.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('添加产品内容模板内容不能为空');window.history.back(-1)</script>");
        }
         else if(down.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('添加单条下载模板内容不能为空');window.history.back(-1)</script>");
        }
         else if(dcontent.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('添加下载内容模板内容不能为空');window.history.back(-1)</script>");
        }
         else if(job.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('添加单条招聘模板内容不能为空');window.history.back(-1)</script>");
        }
         else if(jcontent.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('添加招聘内容模板内容不能为空');window.history.back(-1)</script>");
        }
         else if(lylist.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('添加留言模板内容不能为空');window.history.back(-1)</script>");
        }
         else if(share.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('添加共享模块模板内容不能为空');window.history.back(-1)</script>");
        }
         else if(css.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('添加样式表模板内容不能为空');window.history.back(-1)</script>");
    }
    else{
    // Every value is trimmed and quote-doubled. The type column takes Session["thded"], which ties
    // the row to the same scope that masterr lists. index and down are bracketed as column names.
    string sql="insert into templet(name,[index],enindex,news,ennews,ncontent,enncontent,product,enproduct,pcontent,enpcontent,[down],endown,dcontent,endcontent,job,enjob,jcontent,enjcontent,lylist,enlylist,share,enshare,css,encss,type)values('"+sqlstr(name.Text.Trim())+"','"+sqlstr(index.Text.Trim())+"','"+sqlstr(enindex.Text.Trim())+"','"+sqlstr(news.Text.Trim())+"','"+sqlstr(ennews.Text.Trim())+"','"+sqlstr(ncontent.Text.Trim())+"','"+sqlstr(enncontent.Text.Trim())+"','"+sqlstr(product.Text.Trim())+"','"+sqlstr(enproduct.Text.Trim())+"','"+sqlstr(pcontent.Text.Trim())+"','"+sqlstr(enpcontent.Text.Trim())+"','"+sqlstr(down.Text.Trim())+"','"+sqlstr(endown.Text.Trim())+"','"+sqlstr(dcontent.Text.Trim())+"','"+sqlstr(endcontent.Text.Trim())+"','"+sqlstr(job.Text.Trim())+"','"+sqlstr(enjob.Text.Trim())+"','"+sqlstr(jcontent.Text.Trim())+"','"+sqlstr(enjcontent.Text.Trim())+"','"+sqlstr(lylist.Text.Trim())+"','"+sqlstr(enlylist.Text.Trim())+"','"+sqlstr(share.Text.Trim())+"','"+sqlstr(enshare.Text.Trim())+"','"+sqlstr(css.Text.Trim())+"','"+sqlstr(encss.Text.Trim())+"','"+sqlstr(Session["thded"].ToString())+"')";
    com.executesql(sql);
    Response.Write("<script language=javascript>alert('添加模板成功');location='stylel.aspx'</script>");
    actionbt.Text="基本模板";
    }
    }
    /// <summary>
    /// This is the same validation chain as addtemplet_Click, with edit wording in the alerts.
    /// </summary>
    protected void edittemplet_Click(object sender, EventArgs e)
    {if(name.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('修改基本模板名称不能为空');window.history.back(-1)</script>");
        }
        else if(index.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('修改首页模板内容不能为空');window.history.back(-1)</script>");
        }
        else if(news.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('修改单条新闻模板内容不能为空');window.history.back(-1)</script>");
        }
        else if(ncontent.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('修改新闻内容模板内容不能为空');window.history.back(-1)</script>");
        }
        else if(product.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('修改单条产品模板内容不能为空');window.history.back(-1)</script>");
        }
        else if(pcontent.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('修改产品内容模板内容不能为空');window.history.back(-1)</script>");
        }
         else if(down.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('修改单条下载模板内容不能为空');window.history.back(-1)</script>");
        }
         else if(dcontent.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('修改下载内容模板内容不能为空');window.history.back(-1)</script>");
        }
         else if(job.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('修改单条招聘模板内容不能为空');window.history.back(-1)</script>");
        }
         else if(jcontent.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('修改招聘内容模板内容不能为空');window.history.back(-1)</script>");
        }
         else if(lylist.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('修改留言模板内容不能为空');window.history.back(-1)</script>");
        }
        else if(share.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('修改共享模块模板内容不能为空');window.history.back(-1)</script>");
        }
        else if(css.Text.Trim()=="")
        {Response.Write("<script language=javascript>alert('修改样式表模板内容不能为空');window.history.back(-1)</script>");
    }
    else{
    // Updates every content column plus templets, taken from mbyl. The row is chosen by session
    // type and by Request["name"] from the query string, not by the name box, and the name column
    // itself is never changed here.
    string sql="update templet set [index]='"+sqlstr(index.Text.Trim())+"',enindex='"+sqlstr(enindex.Text.Trim())+"',news='"+sqlstr(news.Text.Trim())+"',ennews='"+sqlstr(ennews.Text.Trim())+"',ncontent='"+sqlstr(ncontent.Text.Trim())+"',enncontent='"+sqlstr(enncontent.Text.Trim())+"',product='"+sqlstr(product.Text.Trim())+"',enproduct='"+sqlstr(enproduct.Text.Trim())+"',pcontent='"+sqlstr(pcontent.Text.Trim())+"',enpcontent='"+sqlstr(enpcontent.Text.Trim())+"',[down]='"+sqlstr(down.Text.Trim())+"',endown='"+sqlstr(endown.Text.Trim())+"',dcontent='"+sqlstr(dcontent.Text.Trim())+"',endcontent='"+sqlstr(endcontent.Text.Trim())+"',job='"+sqlstr(job.Text.Trim())+"',enjob='"+sqlstr(enjob.Text.Trim())+"',jcontent='"+sqlstr(jcontent.Text.Trim())+"',enjcontent='"+sqlstr(enjcontent.Text.Trim())+"',lylist='"+sqlstr(lylist.Text.Trim())+"',enlylist='"+sqlstr(enlylist.Text.Trim())+"',share='"+sqlstr(share.Text.Trim())+"',enshare='"+sqlstr(enshare.Text.Trim())+"',css='"+sqlstr(css.Text.Trim())+"',encss='"+sqlstr(encss.Text.Trim())+"',templets='"+sqlstr(mbyl.Text.Trim())+"' where type='"+sqlstr(Session["thded"].ToString())+"' and name='"+sqlstr(Request["name"])+"'";
    com.executesql(sql);
    // The current URL is JavaScript-string encoded before it goes inside the quoted location
    // literal, so the reload keeps action=edit and the name.
    Response.Write("<script language=javascript>alert('修改模板成功');location='"+HttpUtility.JavaScriptStringEncode(Request.Url.ToString())+"'</script>");
    actionbt.Text="模板编辑";    
    }
    }
    /// <summary>
    /// Counts all rows of the session's type, not only the requested name. del runs unless exactly
    /// one row exists, in which case the already-exists alert is shown instead.
    /// </summary>
    protected void jerque()
    {    
    string sql = "select * from templet where type='"+sqlstr(Session["thded"].ToString())+"'"; 
    DataTable dt = com.adaptersql(sql).Tables[0];
     if (dt.Rows.Count != 1)
                    del();
                else
                {
                    Response.Write("<script language=javascript>alert('此模板名称已存在');");
                    Response.Write("window.location='stylel.aspx'</script>");
                }
    }
    protected void del()
    {
    // Inserts a row with only type, name and a null index; the other columns are left unset.
    string sql = "Insert into templet(type,name,[index]) values ('"+sqlstr(Session["thded"].ToString())+"','"+sqlstr(Request["name"])+"',null)";
    com.executesql(sql);
    Response.Write("<script language=javascript>alert('添加基础模板成功');");
    Response.Write("location='stylel.aspx'</script>");
      
    }
    /// <summary>
    /// Unlike the other edit buttons, no ?field= prefix is added. With index a.aspx, css b.css and
    /// name blue, the target is a.aspx?b.css?edit=模板文件blue_index.aspx, so the browser goes to the
    /// index value as a path.
    /// </summary>
    protected void editindex_Click(object sender, EventArgs e)
    {Response.Redirect(""+index.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_index.aspx");}
    /// <summary>
    /// Loads a template file into the editor. cjwjj runs first so the per-type copy of the folder
    /// exists before the file is resolved. Backslashes are stripped from the name, the extension
    /// must be css for action css and aspx otherwise, and templetfile must place the file inside
    /// the type folder.
    /// </summary>
    protected void readtemplet()
    {
    cjwjj();
     Encoding enc = Encoding.GetEncoding("GB2312");
     string filename = Request["filename"].ToString().Replace(@"\", "");
     if(Request["action"].ToString() == "css")
    {
    // The extension is the text after the last dot: a.b.aspx gives aspx. A name with no dot makes
    // LastIndexOf return -1, so Substring(0) returns the whole name, which passes only if the
    // whole name equals the extension.
    if(filename.Substring(filename.LastIndexOf(".")+1).ToString() != "css")
    {
    Response.Write("<script language=javascript>alert('这不是样式表文件');");
    Response.Write("window.location='stylel.aspx'</script>");
    return;
    }
    }
    else if(filename.Substring(filename.LastIndexOf(".")+1).ToString() != "aspx")
    {
    Response.Write("<script language=javascript>alert('这不是文本浏览文件');");
    Response.Write("window.location='stylel.aspx'</script>");
    return;
    }
    string filepath = templetfile(filename);
    if(filepath == null)
    {
    Response.Write("<script language=javascript>alert('文件路径无效');");
    Response.Write("window.location='stylel.aspx'</script>");
    return;
    }
    // GB2312 is also the encoding save_Click writes with; both sides must agree or non-ASCII
    // template text changes on a round trip.
    StreamReader inp = new StreamReader(filepath, enc);
    if(Request["action"].ToString() == "css")
    {
    if(textcss.Text.Trim()=="")
    {
    // Every ? in the file becomes the folder prefix plus Request["linkname"]. With thded t1 and
    // linkname a/, ?img.gif becomes /member/templet/t1/a/img.gif. The stylesheet is read only
    // while textcss is empty, so edits survive a postback.
    textcss.Text = inp.ReadToEnd().ToString().Replace("?", "/member/templet/" + Session["thded"].ToString() + "/" + Request["linkname"]);
    textcss.Visible=true;
    content.Visible=false;
    }
    }
    else
            content.Value = inp.ReadToEnd().ToString().Replace("?", "/member/templet/" + Session["thded"].ToString() + "/" + Request["linkname"]);
            // {#webpath#} expands to /member/templet/<thded>/, the same folder that templetfile
            // resolves against.
            content.Value = content.Value.Replace("{#webpath#}", "/member/templet/" +  HttpContext.Current.Session["thded"].ToString() + "/");
            inp.Close();
            inp.Dispose();
            master.Visible=false;
    }
    /// <summary>
    /// Resolves filename under the type's template folder and returns null when the result lands
    /// outside it. The base gets a trailing separator so a sibling folder such as t10 cannot pass
    /// the prefix test for t1. A leading / is trimmed so Path.Combine does not treat the name as
    /// rooted. For example, ../x.aspx resolves above the base and yields null.
    /// </summary>
    private string templetfile(string filename)
    {
    string basePath = Path.GetFullPath(Server.MapPath("/member/templet/" + Session["thded"].ToString() + "/"));
    if(!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
    basePath += Path.DirectorySeparatorChar;
    string fullPath = Path.GetFullPath(Path.Combine(basePath, filename.TrimStart('/')));
    if(!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
    return null;
    return fullPath;
    }
    /// <summary>
    /// Writes the editor or stylesheet text back to the file that templetfile resolves, using the
    /// same extension checks as readtemplet. Here the css mode comes from Request["newback"]. The
    /// writer overwrites the file (append is false) and uses GB2312.
    /// </summary>
    protected void save_Click(object sender, EventArgs e)
    {
        Encoding enc = Encoding.GetEncoding("GB2312");
        string filename = Request["filename"].ToString().Replace(@"\", "");
        if (Request["newback"].ToString() == "css")
        {if(filename.Substring(filename.LastIndexOf(".")+1).ToString() != "css")
    {
    Response.Write("<script language=javascript>alert('样式表后缀只能是.css');");
    Response.Write("history.go(-1)</script>");
    return;
    }
        }
        else if(filename.Substring(filename.LastIndexOf(".")+1).ToString() != "aspx")
    {
    Response.Write("<script language=javascript>alert('后缀只能是.aspx');");
    Response.Write("history.go(-1)</script>");
    return;
    }
        string filepath = templetfile(filename);
        if(filepath == null)
    {
    Response.Write("<script language=javascript>alert('文件路径无效');");
    Response.Write("history.go(-1)</script>");
    return;
    }
        StreamWriter sw = new StreamWriter(filepath, false, enc); 
       // For background styles, url("img/a.png") is stored as url('{#webpath#}img/a.png'), which
       // is the same token readtemplet replaces in editor content.
       if(Request["css"]=="background")
       {
       textcss.Text=textcss.Text.Replace("url(\"","url('{#webpath#}");
       textcss.Text=textcss.Text.Replace("\")","')");
       sw.Write(textcss.Text);
       }
       else
       {
       sw.Write(content.Value);
       }
    sw.Flush();
    sw.Close();
    sw.Dispose();
    Response.Write("<script language=javascript>alert('保存成功');");
    // After the save alert, the browser returns to edit mode for the same template name.
    Response.Write("<script language=javascript>location='stylel.aspx?action=edit&name="+Request["name"]+"'</script>");
    }
    /// <summary>
    /// With news n.aspx, css s.css and name blue, the target is
    /// ?news=n.aspx?s.css?edit=模板文件blue_single.aspx on this page. Only the first ? starts the
    /// query, so Request["news"] carries the whole remainder.
    /// </summary>
    protected void editnews_Click(object sender, EventArgs e)
    {Response.Redirect("?news="+news.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_single.aspx");}
    protected void editncontent_Click(object sender, EventArgs e)
    {Response.Redirect("?ncontent="+ncontent.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_content.aspx");}
    protected void editproduct_Click(object sender, EventArgs e)
    {Response.Redirect("?product="+product.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_psingle.aspx");}
    protected void editpcontent_Click(object sender, EventArgs e)
    {Response.Redirect("?pcontent="+pcontent.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_pcontent.aspx");}
    protected void editshare_Click(object sender, EventArgs e)
    {Response.Redirect("?share="+share.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_share.aspx");}
    /// <summary>
    /// Here the css value fills both the field slot and the second slot of the URL.
    /// </summary>
    protected void editcss_Click(object sender, EventArgs e)
    {Response.Redirect("?"+css.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_css.css");}
    /// <summary>
    /// Steps back in browser history by the count given in Request["back"].
    /// </summary>
    protected void black_Click(object sender, EventArgs e)
    {Response.Write("<script language=javascript>history.go(-"+Request["back"]+");</script>");}
    protected void editlylist_Click(object sender, EventArgs e)
    {Response.Redirect("?lylist="+lylist.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_lylist.aspx");}
    /// <summary>
    /// Only PageIndex and a rebind are needed, because masterr already set the DataSource during
    /// Page_Load of this postback.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    protected void editenindex_Click(object sender, EventArgs e)
    {Response.Redirect("?enindex="+enindex.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_enindex.aspx");}
    protected void editennews_Click(object sender, EventArgs e)
    {Response.Redirect("?ennews="+ennews.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_enews.aspx");}
    protected void editenncontent_Click(object sender, EventArgs e)
    {Response.Redirect("?enncontent="+enncontent.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_encontent.aspx");}
    protected void editenproduct_Click(object sender, EventArgs e)
    {Response.Redirect("?enproduct="+enproduct.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_epsingle.aspx");}
    protected void editenpcontent_Click(object sender, EventArgs e)
    {Response.Redirect("?enpcontent="+enpcontent.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_epcontent.aspx");}
    protected void editdown_Click(object sender, EventArgs e)
    {Response.Redirect("?down="+down.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_dsingle.aspx");}
    /// <summary>
    /// The handler carries a 1 suffix, so the markup must reference editendown_Click1.
    /// </summary>
    protected void editendown_Click1(object sender, EventArgs e)
    {Response.Redirect("?endown="+endown.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_edsingle.aspx");}
    protected void editdcontent_Click(object sender, EventArgs e)
    {Response.Redirect("?dcontent="+dcontent.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_dcontent.aspx");}
    protected void editendcontent_Click(object sender, EventArgs e)
    {Response.Redirect("?endcontent="+endcontent.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_edcontent.aspx");}
    protected void editjob_Click(object sender, EventArgs e)
    {Response.Redirect("?job="+job.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_jsingle.aspx");}
    protected void editenjob_Click(object sender, EventArgs e)
    {Response.Redirect("?enjob="+enjob.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_ejsingle.aspx");}
    protected void editjcontent_Click(object sender, EventArgs e)
    {Response.Redirect("?jcontent="+jcontent.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_jcontent.aspx");}
    protected void editenjcontent_Click(object sender, EventArgs e)
    {Response.Redirect("?enjcontent="+enjcontent.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_ejcontent.aspx");}
    protected void editenlylist_Click(object sender, EventArgs e)
    {Response.Redirect("?enlylist="+enlylist.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_elylist.aspx");}
    protected void editenshare_Click(object sender, EventArgs e)
    {Response.Redirect("?enshare="+enshare.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件"+Request["name"]+"_eshare.aspx");}
    /// <summary>
    /// Unlike the other buttons, a / follows the marker before the name.
    /// </summary>
    protected void editencss_Click(object sender, EventArgs e)
    {Response.Redirect("?"+encss.Text.Trim()+"?"+css.Text.Trim()+"?edit=模板文件/"+Request["name"]+"_ecss.css");}
    /// <summary>
    /// Copies the folder part of Request["name"] from /member/ into the type's template tree when
    /// that copy is missing. The folder is the name up to its last /: blue/index.aspx gives blue,
    /// copied from /member/blue to /member/templet/&lt;thded&gt;/blue. A name with no / makes
    /// Remove throw. The copy runs only when both resolved paths stay inside their roots.
    /// </summary>
    protected void cjwjj()
    {if(!Directory.Exists(Server.MapPath("/member/templet/" + Session["thded"].ToString() + "/" + Request["name"].ToString().Remove(Request["name"].ToString().LastIndexOf("/")))))
    {
    string srcPath = Server.MapPath("/member/" + Request["name"].ToString().Remove(Request["name"].ToString().LastIndexOf("/")));
	string aimPath = Server.MapPath("/member/templet/" + Session["thded"].ToString() + "/" + Request["name"].ToString().Remove(Request["name"].ToString().LastIndexOf("/")));
	if (Path.GetFullPath(srcPath + "/").StartsWith(Path.GetFullPath(Server.MapPath("/member/") + "/")) && Path.GetFullPath(aimPath + "/").StartsWith(Path.GetFullPath(Server.MapPath("/member/templet/" + Session["thded"].ToString()) + "/")))
	CopyDir (srcPath,aimPath);
    }
    }
    /// <summary>
    /// Copies recursively: it creates the target, copies each file with overwrite, and recurses
    /// into each subfolder. Any failure is rethrown as a plain Exception whose message is the
    /// original's full text, so callers lose the original exception type.
    /// </summary>
    protected void CopyDir(string srcPath,string aimPath)
     {
     try
    { 
	 // A trailing separator is added so that aimPath plus a file name forms a child path.
	 if(aimPath[aimPath.Length-1] != Path.DirectorySeparatorChar) 
	 aimPath += Path.DirectorySeparatorChar;
	 if(!Directory.Exists(aimPath))
	 Directory.CreateDirectory(aimPath);
	 string[] fileList = Directory.GetFileSystemEntries(srcPath);
	 foreach(string file in fileList)
	   {
	   if(Directory.Exists(file))
	      CopyDir(file,aimPath+Path.GetFileName(file));
	   else 
	      File.Copy(file,aimPath+Path.GetFileName(file),true);
	 }
	} 
	catch(Exception ee)
	{
	 throw new Exception(ee.ToString());
	}
    }
    
}
