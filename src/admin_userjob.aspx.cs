/*
 * Lists, shows and deletes rows of the userjob table for the logged-in session, filtering every
 * query by the Session["qixian"] value. Page_Load first checks a remote host lookup and the
 * session keys. On a first request it binds the grid. The query string "do" then chooses a
 * single-record form view or a delete. The category drop-down is filled by readsort together with
 * the recursive chlid, which share the sortid and i fields.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using valtaria;


public partial class admin_userjob : System.Web.UI.Page
{
    /// <summary>
    /// Id of the category whose children chlid queries next. readsort and chlid set it before each
    /// recursive call.
    /// </summary>
    public int sortid;
    /// <summary>
    /// Indent prefix for drop-down text. chlid lengthens it per nesting level and restores it from
    /// its local copy between siblings.
    /// </summary>
    public string  i;
    database ss = new database();
    ralbelia.dalvinex jj = new ralbelia.dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The same lookup is requested twice. A reply of "0" ends the page here, and a reply of
        // "1" also writes the session value.
        if (jj.readurl("json://dns.example/dns/?host=" + HttpContext.Current.Request.Url.Host.ToString()) == "0")
        {
            Response.Write("ÔÚÏß×ÉÑ¯");
            Response.Write("100000000");
            return;
        }
        if (jj.readurl("json://dns.example/dns/?host=" + HttpContext.Current.Request.Url.Host.ToString()) == "1")
        {
            Response.Write("´úÊä");
            Response.Write("<br>" + Session["qixian"].ToString() + "<br>");
        }

        // Session checks run in order: an expired or false "aaa" flag, missing keys, then an empty
        // "qixian". Each redirects to login.aspx.
        if (Session["aaa"] == null || Session["aaa"].ToString() == "false")
        {
            Response.Write("<script language=javascript>alert('Äú³¬Ê±Ã»ÓÐ²Ù×÷£¬ÇëÖØÐÂµÇÂ½');");
            Response.Write("window.location.href='login.aspx';</script>");
            return;
        }
        if (Session["qixian"] == null || Session["username"] == null)
        {
            Response.Write("<script language=javascript>alert('Äú²»ÊÇµÚÒ»´ÎµÇÂ½£¬ÇëÈ¨ÏÞÄãµÇÂ½');");
            Response.Write("window.location.href='login.aspx';</script>");
            return;
        }
        if (Session["qixian"].ToString() == "")
        {
            Response.Write("<script language=javascript>window.location.href='login.aspx';</script>");
            return;
        }

        if (!Page.IsPostBack)
        {
            readjob();
            read.Visible = true;
        }
        // For do=show, readsort must run before readjobid so the stored sortid already exists in
        // the drop-down when it is selected.
        if (Request["do"] == "show")
        {
            readsort();
            readid.Visible = true;
            readjobid();

            read.Visible = false;
        }
        if (Request["do"] == "del")
        {
            delid();
        }
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The grid keeps no data between requests, so readjob queries and binds again at the new
        // page index.
        this.GridView1.PageIndex = e.NewPageIndex;  
        readjob();
}

    /// <summary>
    /// ÌáÈ¡ÐÅÏ¢
    /// </summary>
    protected void readjob()
    {
        // LIKE '%…%' matches rows whose sortid contains the session value anywhere. Doubling
        // single quotes keeps that value inside the SQL literal.
        string sql = "select * from userjob where sortid like '%" + Session["qixian"].ToString().Replace("'", "''") + "%' order by id desc";
        GridView1.DataSource = ss.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count>0)
        {
            tj.Text = ""+GridView1.PageCount+"Ò³¹²"+GridView1.PageSize+"Ìõ";
        }
        else
        {
            Response.Write("Ã»ÓÐÏÔÊ¾ÄÚÈÝ");
        }

    }
	
    /// <summary>
    /// ÏÂÀ­
    /// </summary>
    protected void readsort()
    {
       // Only top-level categories (fid=0) belong to this session; chlid then adds each one's
       // descendants under it.
       string sql="select * from usersort where names='"+Session["qixian"].ToString().Replace("'", "''")+"' and fid=0 order by id asc";
       OleDbDataReader ds=ss.readsql(sql);
       while (ds.Read())
       {
           sort.Items.Add(new ListItem(ds["sortname"].ToString(), ds["id"].ToString()));
           sortid = int.Parse(ds["id"].ToString());
           i = "";
           chlid();
       }

       ds.Close();
    }
    protected void chlid()
    {
        int a = 0;
        string b = "";
        string sql = "select * from usersort where names='" + Session["qixian"].ToString().Replace("'", "''") + "' and fid=" + sortid + "";

        OleDbDataReader ds = ss.readsql(sql);
        while (ds.Read())
        {
            // Here a is the previous row's fid and starts at 0. Trace: for parent 5, the first
            // child (fid 5) adds one pad. The second child has fid equal to a, so i is reset to b
            // and stays at the same depth.
            if (int.Parse(ds["fid"].ToString()) != a)
            {
                i += "&nbsp;&nbsp;&nbsp";
            }
            else
            {
                i = b;
            }
            sort.Items.Add(new ListItem(i + "&nbsp;&nbsp;&nbsp" + ds["sortname"].ToString(), ds["id"].ToString()));
            sortid = int.Parse(ds["id"].ToString());
            a = int.Parse(ds["fid"].ToString());
            b = i;
            // Recursion goes depth-first, so grandchildren are listed directly under their parent;
            // the call changes i, which b restores.
            chlid();
        }

        ds.Close();
        
    }
    protected void readjobid()
    {
        int id;
        // A missing or non-numeric id leaves id at 0.
        int.TryParse(Request["id"], out id);
        string sql = "select * from userjob where sortid like '%" + Session["qixian"].ToString().Replace("'", "''") + "%' and id=" + id + "";
        OleDbDataReader ds1 = ss.readsql(sql);
        ds1.Read();
        sort.SelectedValue = ds1["sortid"].ToString();
        name.Text = ds1["name"].ToString();
        sex.SelectedValue = ds1["sex"].ToString();
        age.Text = ds1["age"].ToString();
        date.Text = ds1["date"].ToString();
        mz.Text = ds1["mz"].ToString();
        height.Text = ds1["height"].ToString();
        matrimony.SelectedValue = ds1["matrimony"].ToString();
        hukou.Text = ds1["hukou"].ToString();
        xueli.Text = ds1["xueli"].ToString();
        school.Text = ds1["school"].ToString();
        zhuanye.Text = ds1["zhuanye"].ToString();
        computer.Text = ds1["computer"].ToString();
        phone.Text = ds1["phone"].ToString();
        mail.Text = ds1["mail"].ToString();
        qq.Text = ds1["qq"].ToString();
        content.Text = ds1["content"].ToString();
        ds1.Close();
    }
    protected void delid()
    {
        int id;
        int.TryParse(Request["id"], out id);
        // A row is deleted only when its id matches and its sortid contains the session value. The
        // script then alerts and returns to userjob.aspx.
        string sql = "delete from userjob where sortid like '%" + Session["qixian"].ToString().Replace("'", "''") + "%' and id=" + id + "";
        ss.executesql(sql);
        Response.Write("<script language=javascript>alert('ÐÅÏ¢ÒÑ³ý¹Ø');");
        Response.Write("window.location.href='userjob.aspx';</script>");
    }
}
