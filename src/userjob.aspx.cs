/*
 * Admin page for job applications in the userjob table. The first request lists them in a paged
 * grid; action=edit shows one application read-only, with its category picked in a tree-shaped
 * dropdown; action=del deletes one and reloads. The category dropdown is built by readsort and the
 * recursive chlid, which pass the parent id and indent prefix through the sortid and i fields.
 * Access checks follow the order page, using the job permission instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


public class admin_userjob : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    /// <summary>
    /// Shared by readsort and chlid: sortid is the category whose children chlid queries next, and
    /// i is the indent prefix for the current depth.
    /// </summary>
    public int sortid;
    public string i;
    protected GridView GridView1;
    protected Literal tj;
    protected Panel read;
    protected DropDownList sort;
    protected Literal name;
    protected DropDownList sex;
    protected Literal age;
    protected Literal date;
    protected Literal mz;
    protected Literal height;
    protected DropDownList matrimony;
    protected Literal hukou;
    protected Literal xueli;
    protected Literal school;
    protected Literal zhuanye;
    protected Literal computer;
    protected Literal phone;
    protected Literal mail;
    protected Literal qq;
    protected Literal content;
    protected Panel readid;
    protected HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["admin"] == null || Session["admin_job"].ToString() == "False")
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='" + 350 + "' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;
        }
        // Only the first load binds the list; paging postbacks rebind in
        // GridView1_PageIndexChanging.
        if(!this.Page.IsPostBack)
        {
            readjob();
            read.Visible = true;
        }
        if (Request["action"] == "edit")
        {
            // The categories must be in the dropdown before readjobid sets SelectedValue from the
            // row's sort column.
            readsort();
            readid.Visible = true;
            readjobid();
            read.Visible = false;
        }
        if (Request["action"] == "del")
        {
            delid();
        }
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        readjob();
    }
    protected void readjob()
    {
        string sqlstr = "select * from userjob order by id desc";
        GridView1.DataSource=db.adaptersql(sqlstr); 
        GridView1.DataBind();
        if (GridView1.Rows.Count==0)
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='" + 350 + "' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有在线应聘！</td></tr></table></td></tr></table>");
            return;
        }
        else
        {
            // Shows the page count rather than a row count.
            tj.Text = "共有" + GridView1.PageCount.ToString() + "个分页/每页" + GridView1.PageSize.ToString() + "条";
        }
    }
    protected void readsort()
    {
        // attributeid 0 marks top-level categories; each one is added, then its whole subtree,
        // before the next top-level item.
        string sqlstr = "select * from jobsort where attributeid=0";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        while(dr.Read())
        {
            sort.Items.Add(new ListItem(dr["name"].ToString(), dr["id"].ToString()));
            sortid = int.Parse(dr["id"].ToString());
            // Resets the indent so each top-level subtree starts one step in.
            i = "";
            chlid();
        }
        dr.Close();
    }
    /// <summary>
    /// Adds the children of category sortid depth first, each followed at once by its own subtree.
    /// A level's first child has an attributeid that differs from attid's starting 0 when the
    /// parent id is non-zero, so two full-width spaces are appended to i. Later siblings match
    /// attid and restore the prefix saved in ix, undoing what deeper calls added. Example: under
    /// root 1 with children 2 and 3, and 4 under 2, the items get one, two, then one step of
    /// indent.
    /// </summary>
    protected void chlid()
    {
        int attid = 0;
        String ix = "";
        String sqlstr = "select * from jobsort where attributeid="+sortid+"";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        while (dr.Read())
        {
            if (int.Parse(dr["attributeid"].ToString()) != attid)
                i += "　　";
            else
                i = ix;           
            sort.Items.Add(new ListItem(i + "|－" + dr["name"].ToString(), dr["id"].ToString()));
            // Overwriting sortid does not affect this loop, because the reader already holds the
            // results of the query built from the old value.
            sortid = int.Parse(dr["id"].ToString());
            attid = int.Parse(dr["attributeid"].ToString());
            ix = i;
            chlid();
        }
        dr.Close();
    }
    protected void readjobid()
    {
        string sqlstr = "select * from userjob where id=" + Convert.ToInt32(Request["id"]) + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        dr.Read();
        // sex and matrimony, like sort, need the stored value to be one of the dropdown's items.
        sort.SelectedValue = dr["sort"].ToString();
        name.Text = dr["name"].ToString();
        sex.SelectedValue = dr["sex"].ToString();
        age.Text = dr["age"].ToString();
        date.Text = dr["date"].ToString();
        mz.Text = dr["nationality"].ToString();
        height.Text = dr["height"].ToString();
        matrimony.SelectedValue = dr["matrimony"].ToString();
        hukou.Text = dr["hukou"].ToString();
        xueli.Text = dr["xueli"].ToString();
        school.Text = dr["school"].ToString();
        zhuanye.Text = dr["zhuanye"].ToString();
        computer.Text = dr["computer"].ToString();
        phone.Text = dr["phone"].ToString();
        mail.Text = dr["mail"].ToString();
        qq.Text = dr["qq"].ToString();
        content.Text = dr["content"].ToString();
        dr.Close();
    }
    protected void delid()
    {
        // The redirect drops action and id, so reloading the list does not run the delete again.
        string sqlstr = "delete * from userjob where id=" + Convert.ToInt32(Request["id"]) + "";
        db.executesql(sqlstr);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='userjob.aspx'</script>");
    }
   
}
