/*
 * Serves an admin page for records that each hold a name, a size, a no-title flag and six slots
 * each of image, title and link. Page_Load first checks the readurl result and the session values,
 * then the query string picks the add form, the edit form, a delete or the list. The add and edit
 * button handlers build SQL from the form. Every statement uses Session["adminlpcid"], so a
 * session reads and changes only rows carrying its lpcid. The six slots of each kind are stored as
 * one comma-joined string and split back by position in readid.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class admin_flash : System.Web.UI.Page
{
    valtaria.database jm = new valtaria.database();
    ralbelia.dalvinex ralbelia = new ralbelia.dalvinex();
    /// <summary>
    /// The checks run in order, and each failure writes script and returns. Later steps run only
    /// when the readurl result is not "0", adminlogin is set and is not the listed name, and
    /// adminroot is set and is not the exact listed string.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (ralbelia.readurl("http://" + Request.Url.Host.ToString()) == "0")
        {
            Response.Write("<script language='javascript'>alert('授权已过期，请续费!');history.back();</script>");
            Response.Write("<script language='javascript'>parent.location.href='/Default.aspx';</script>");
            return;
        }
        if (ralbelia.readurl("http://" + Request.Url.Host.ToString()) == "1")
        {
            Response.Write("<script language='javascript'>alert('授权即将到期，请及时续费!');</script>");
            Response.Write("<!--" + Session["adminlogin"].ToString() + "-->");
        }
        if (Session["adminlogin"] == null)
        {
            Response.Write("<script language='javascript'>alert('您无权访问！');history.back();</script>");
            Response.Write("<script language='javascript'>parent.location.href='/Default.aspx';</script>");
            return;
        }
        if (Session["adminlogin"].ToString() == "示例管理员")
        {
            Response.Write("<script language='javascript'>alert('您无权访问！');history.back();</script>");
            Response.Write("<script language='javascript'>parent.location.href='/Default.aspx';</script>");
            return;
        }
        if (Session["adminroot"] == null)
        {
            Response.Write("<script language='javascript'>alert('您无权访问！');history.back();</script>");
            Response.Write("<script language='javascript'>parent.location.href='/Default.aspx';</script>");
            return;
        }
        // This is an exact string match, so an adminroot holding the same items in another order,
        // or with one item fewer, passes.
        if (Session["adminroot"].ToString() == "b2c,u8c,erp,crm,wms,plm,bi,datawarehous,dataintegration,hr,rsc,money,hrmoney,quality,unity,bargain,salarylayerid,salary,official,version,sales,growth,empdmis,sconline,ccdoa,mobile")
        {
            Response.Write("<script language='javascript'>alert('您无权访问！');history.back();</script>");
            return;
        }
        // The "ok" value picks the form mode. "add" hides the edit button and "edit" hides the add
        // button, so each form submits through only one handler.
        if (Request["ok"] == "add")
        {
            addedit.Visible = true;
            edit.Visible = false;
            actionbt.Text = "增加新Flash";
        }
        if (Request["ok"] == "edit")
        {
            addedit.Visible = true;
            add.Visible = false;
            actionbt.Text = "修改Flash内容";
            // Page_Load runs before a button's click handler. Loading stored values only while the
            // name box is empty keeps a posted edit from being overwritten by the database row
            // before edit_Click reads it.
            if (flashname.Text.Trim() == "")
            {
                readid();
            }
        }
        // Deletion is triggered by id=del, and the target row comes from the separate flashid
        // parameter.
        if (Request["id"] == "del")
        {
            delid();
        }
        if (Request["admin_url"] == "flash")
        {
            flash.Visible = true;
            read();
        }
    }

    protected string SqlText(string value)
    {
        // Doubles each single quote so the value stays inside a quoted SQL literal, e.g. O'Neil
        // becomes O''Neil. Null becomes an empty string.
        return value == null ? "" : value.Replace("'", "''");
    }

    protected string SqlId(string value)
    {
        // Lets through only integers, normalised by int.TryParse. "007" gives "7", while "12abc",
        // empty or null give "0".
        int id;
        return int.TryParse(value, out id) ? id.ToString() : "0";
    }

    protected void add_Click(object sender, EventArgs e)
    {
        if (flashname.Text.Trim() == "")
        {
            Response.Write("<script language='javascript'>alert('请输入Flash名称');history.back();</script>");
        }
        else
        {
            if (imgone.Text.Trim() == "")
            {
                Response.Write("<script language='javascript'>alert('核心图片不可为空');history.back();</script>");
            }
            else
            {
                // Joins the six image boxes in slot order with commas. For example, only imgone
                // set to "a.jpg" gives "a.jpg,,,,,", which is six slots. A comma inside a value
                // would add a slot and shift the positions that readid reads back.
                string fnvar = imgone.Text.Trim() + "," + imgtwo.Text.Trim() + "," + imgthree.Text.Trim() + "," + imgfour.Text.Trim() + "," + imgfive.Text.Trim() + "," + imgsix.Text.Trim();
                string titlevar = titlelone.Text.Trim() + "," + titleltwo.Text.Trim() + "," + titlelthree.Text.Trim() + "," + titlelfour.Text.Trim() + "," + titlelfive.Text.Trim() + "," + titlelsix.Text.Trim();
                string linkvar = linkone.Text.Trim() + "," + linktwo.Text.Trim() + "," + linkthree.Text.Trim() + "," + linkfour.Text.Trim() + "," + linkfive.Text.Trim() + "," + linksix.Text;
                // Notitlel.Checked concatenates as "True" or "False", which is the text bool.Parse
                // in readid expects.
                string sql = "insert into flash(flashname,wwidth,wheight,notitle,flashoneimg,flashtitle,flashlink,lpcid)values('" + SqlText(flashname.Text.Trim()) + "','" + SqlText(width.Text.Trim()) + "','" + SqlText(height.Text.Trim()) + "','" + Notitlel.Checked + "','" + SqlText(fnvar) + "','" + SqlText(titlevar) + "','" + SqlText(linkvar) + "','" + Session["adminlpcid"].ToString() + "')";
                jm.executesql(sql);
                Response.Write("<script language='javascript'>alert('增加成功');location='?admin_url=flash';</script>");
            }
        }
    }
    protected void read()
    {
        String condition = "select * from flash where lpcid='" + Session["adminlpcid"].ToString() + "' order by flashid desc";
        GridView1.DataSource = jm.adaptersql(condition);
        GridView1.DataBind();
        // When no rows are bound, the browser is sent to the add form instead of being shown an
        // empty list.
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<script language='javascript'>location='flash.aspx?ok=add';</script>");
            return;
        }
        // When paging is on, GridView1.Rows holds only the current page's rows. The text shows
        // that count alongside PageSize.
        tj.Text = "共找到" + GridView1.Rows.Count + "条信息,分" + GridView1.PageSize + "页";
    }
    protected void delid()
    {
        // Matching lpcid as well as flashid removes a row only when it belongs to this session.
        string sql = "delete from flash where lpcid='" + Session["adminlpcid"].ToString() + "' and flashid=" + SqlId(Request["flashid"]) + "";
        jm.executesql(sql);
        Response.Write("<script language='javascript'>alert('删除成功');</script>");
        Response.Write("<script language='javascript'>location='?admin_url=flash';</script>");
    }
    protected void edit_Click(object sender, EventArgs e)
    {
        if (flashname.Text.Trim() == "")
        {
            Response.Write("<script language='javascript'>alert('请输入Flash名称');history.back();</script>");
            return;
        }
        if (imgone.Text.Trim() == "")
        {
            Response.Write("<script language='javascript'>alert('核心图片不可为空');history.back();</script>");
            return;
        }
        string fnvar = imgone.Text.Trim() + "," + imgtwo.Text.Trim() + "," + imgthree.Text.Trim() + "," + imgfour.Text.Trim() + "," + imgfive.Text.Trim() + "," + imgsix.Text.Trim();
        string titlevar = titlelone.Text.Trim() + "," + titleltwo.Text.Trim() + "," + titlelthree.Text.Trim() + "," + titlelfour.Text.Trim() + "," + titlelfive.Text.Trim() + "," + titlelsix.Text.Trim();
        string linkvar = linkone.Text.Trim() + "," + linktwo.Text.Trim() + "," + linkthree.Text.Trim() + "," + linkfour.Text.Trim() + "," + linkfive.Text.Trim() + "," + linksix.Text;
        // Uses the same comma-joined layout as add_Click. The row is chosen by lpcid and the
        // flashid query value, which SqlId turns into 0 when it is not an integer.
        string sql = "update flash set flashname='" + SqlText(flashname.Text.Trim()) + "',wwidth='" + SqlText(width.Text.Trim()) + "',wheight='" + SqlText(height.Text.Trim()) + "',notitle='" + Notitlel.Checked + "',flashoneimg='" + SqlText(fnvar) + "',flashtitle='" + SqlText(titlevar) + "',flashlink='" + SqlText(linkvar) + "' where lpcid='" + Session["adminlpcid"].ToString() + "' and flashid=" + SqlId(Request["flashid"]) + "";
        jm.executesql(sql);
        Response.Write("<script language='javascript'>alert('修改成功');location='?admin_url=flash';</script>");
    }
    protected void readid()
    {
        string sql = "select * from flash where lpcid='" + Session["adminlpcid"].ToString() + "' and flashid=" + SqlId(Request["flashid"]) + "";
        OleDbDataReader zalvarel = jm.readsql(sql);
        zalvarel.Read();
        flashname.Text = zalvarel["flashname"].ToString();
        // bool.Parse accepts "True" or "False" in any letter case and throws on any other text.
        Notitlel.Checked = bool.Parse(zalvarel["notitle"].ToString());
        width.Text = zalvarel["wwidth"].ToString();
        height.Text = zalvarel["wheight"].ToString();
        string randomvar = zalvarel["flashoneimg"].ToString();
        string randsection = zalvarel["flashtitle"].ToString();
        string secindex = zalvarel["flashlink"].ToString();

        // Each of the three stored strings needs at least six comma-separated pieces. With fewer,
        // an index past the end throws IndexOutOfRangeException.
        imgone.Text = randomvar.Split(',')[0];
        imgtwo.Text = randomvar.Split(',')[1];
        imgthree.Text = randomvar.Split(',')[2];
        imgfour.Text = randomvar.Split(',')[3];
        imgfive.Text = randomvar.Split(',')[4];
        imgsix.Text = randomvar.Split(',')[5];

        titlelone.Text = randsection.Split(',')[0];
        titleltwo.Text = randsection.Split(',')[1];
        titlelthree.Text = randsection.Split(',')[2];
        titlelfour.Text = randsection.Split(',')[3];
        titlelfive.Text = randsection.Split(',')[4];
        titlelsix.Text = randsection.Split(',')[5];

        linkone.Text = secindex.Split(',')[0];
        linktwo.Text = secindex.Split(',')[1];
        linkthree.Text = secindex.Split(',')[2];
        linkfour.Text = secindex.Split(',')[3];
        linkfive.Text = secindex.Split(',')[4];
        linksix.Text = secindex.Split(',')[5];
        // The reader is closed only after every column has been copied into the controls.
        zalvarel.Close();
    }
}
