/*
 * Lets a logged-in user create, edit, list and delete rows of the job table from one page, with
 * the mode chosen by the dh and action query-string values in Page_Load. Page_Load first checks
 * the host name against a remote URL, then requires a session login. Next it shows the form and
 * fills it through readsort, chlid and readid, or lists rows through readjob. add_Click and
 * edit_Click build SQL text with sqlstr and sqlint. The single-row insert, update, delete and read
 * all store or match the session's webid as mdcode and its userId as WeiKeUserId, while the list
 * matches on user id alone.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.Drawing.Imaging;
using valtaria;
using ralbelia;
using FredCK.FCKeditorV2;

public partial class user_job : Page
{
    /// <summary>
    /// All SQL on this page goes through its executesql, readsql and adaptersql calls.
    /// </summary>
    private database myc = new database();
    dalvinex dns = new dalvinex();
    /// <summary>
    /// Holds the id of the category whose children chlid loads next, and is overwritten before
    /// every recursive call.
    /// </summary>
    public int sortid;
    /// <summary>
    /// Dash prefix that chlid builds to indent child category labels, reset to empty for each
    /// top-level category.
    /// </summary>
    public string i;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The same URL is requested again for the "yes" check below, so each load makes two remote
        // requests, and a "no" answer stops all later checks.
        if (dns.readurl("http://dns.example/dalvinex/dalvinex.ashx?n=" + HttpContext.Current.Request.Url.Host.ToString()) == "no")
        {
            Response.Write("<script>alert('访问出错，请确认用户合法!');history.go(-1);</script>");
            Response.Write("<meta http-equiv='refresh' content='0; url=/login.aspx'>");
            return;
        }
        // Unlike the "no" branch this does not return, and it needs Session["userlogin"] to be set
        // or ToString throws.
        if (dns.readurl("http://dns.example/dalvinex/dalvinex.ashx?n=" + HttpContext.Current.Request.Url.Host.ToString()) == "yes")
        {
            Response.Write("<script>alert('对不起权限不足,请登录!');history.go(-1);</script>");
            Response.Write("<meta http-equiv='refresh' content='0; url=" + Session["userlogin"].ToString() + "'>");
        }
        // Only WeiKeUserId is tested here, while the SQL built later reads Session["userId"] and
        // Session["webid"].
        if (Session["WeiKeUserId"] == null)
        {
            Response.Write("<script>alert('请先登录!');history.go(-1);</script>");
            Response.Write("<meta http-equiv='refresh' content='0; url=/login.aspx'>");
            return;
        }
        // dh=edit and action=edit differ only in the button text, and these tests are separate
        // ifs, so more than one block can run on a request.
        if (Request["dh"] == "edit")
        {
            addedit.Visible = true;
            actionbt.Text = "保存修改";
            edit.Visible = false;
            readsort();
        }
        if (Request["action"] == "edit")
        {
            addedit.Visible = true;
            actionbt.Text = "保存";
            edit.Visible = false;
            readsort();
        }
        if (Request["dh"] == "read")
        {
            readjob();
            alljob.Visible = true;
        }
        if (Request["dh"] == "del")
        {
            delid();
        }
        // Loads the row named by id into the form. On a postback, posted data has already refilled
        // name, so the empty test keeps readid from overwriting the user's edits before edit_Click
        // reads them.
        if (Request["dh"] == "insert")
        {
            addedit.Visible = true;
            add.Visible = false;
            if (name.Text.Trim() == "")
            {
                readsort();
                readid();
            }
        }
    }

    /// <summary>
    /// Doubles single quotes so the value can sit inside a '...' literal, for example O'Neil
    /// becomes O''Neil, and null becomes "".
    /// </summary>
    private string sqlstr(string s)
    {
        return s == null ? "" : s.Replace("'", "''");
    }

    /// <summary>
    /// TryParse leaves n at 0 on failure, so "abc" or null gives "0", while " 12" gives "12"
    /// because surrounding whitespace is allowed.
    /// </summary>
    private string sqlint(string s)
    {
        int n;
        int.TryParse(s, out n);
        return n.ToString();
    }

    /// <summary>
    /// Rejects an empty name or phone, then inserts a new row stamped with DateTime.Now in the
    /// server culture's format.
    /// </summary>
    protected void add_Click(object sender, EventArgs e)
    {       
        if (name.Text.Trim() =="")
        {
            Response.Write("<script>alert('职位不能为空');history.go(-1)</script>");
            return;
        }
        if (phone.Text.Trim() == "")
        {
            Response.Write("<script>alert('电话不能为空');history.go(-1)</script>");
            return;
        }
          string mysql = "insert into [job] ([fl_id],[cname],[csex],[cage],[cdate],[cguoji],[cheight],[cmatri],[chukou],[cxueli],[cschool],[czy],[ccomputer],[ctel],[cemail],[cqq],[czhineng],[caddtime],[WeiKeUserId],[mdcode]) values (";
         // The values must stay in the same order as the column list above, and fl_id and cage go
         // in unquoted through sqlint.
         mysql += ""+ sqlint(sort.SelectedValue.ToString())+",'"+sqlstr(name.Text.Trim())+ "','"+ sqlstr(sex.SelectedValue.ToString()) + "',"+sqlint(age.Text.Trim())+",'"+sqlstr(Date.Text.Trim())+"','"+sqlstr(nationality.Text.Trim())+"','"+sqlstr(height.Text.Trim())+"','"+sqlstr(matrimony.SelectedValue.ToString())+"','"+sqlstr(hukou.Text.Trim())+"','"+sqlstr(xueli.Text.Trim())+"','"+sqlstr(school.Text.Trim())+"','"+sqlstr(zhuanye.Text.Trim())+"','"+sqlstr(computer.Text.Trim())+"','"+sqlstr(phone.Text.Trim())+"','"+sqlstr(mail.Text.Trim())+"','"+sqlstr(qq.Text.Trim())+"','"+sqlstr(content.Value.ToString())+"','"+DateTime.Now.ToString()+"','"+Session["userId"].ToString()+"','"+ Session["webid"].ToString() + "')";
        myc.executesql(mysql);
        Response.Write("<script>alert('添加成功');history.go(-1);</script>");
        actionbt.Text = "添加简历";
    }

    protected void edit_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('职位不能为空');history.go(-1)</script>");
            return;
        }
        if (phone.Text.Trim() == "")
        {
            Response.Write("<script>alert('电话不能为空');history.go(-1)</script>");
            return;
        }
        // Only a row whose id, mdcode and WeiKeUserId all match is changed, so an unknown or
        // non-numeric id (read as 0) changes nothing.
        string mysql = "update [job] set fl_id=" + sqlint(sort.SelectedValue.ToString()) +",cname='" + sqlstr(name.Text.Trim()) + "',csex='" + sqlstr(sex.SelectedValue.ToString()) + "',cage=" + sqlint(age.Text.Trim()) + ",cdate='" + sqlstr(Date.Text.Trim()) + "',cguoji='" + sqlstr(nationality.Text.Trim()) + "',cheight='" + sqlstr(height.Text.Trim()) + "',cmatri='" + sqlstr(matrimony.SelectedValue.Trim()) + "',chukou='" + sqlstr(hukou.Text.Trim()) + "',cxueli='" + sqlstr(xueli.Text.Trim()) + "',cschool='" + sqlstr(school.Text.Trim()) + "',czy='" + sqlstr(zhuanye.Text.Trim()) + "',ccomputer='" + sqlstr(computer.Text.Trim()) + "',ctel='" + sqlstr(phone.Text.Trim()) + "',cemail='" + sqlstr(mail.Text.Trim()) + "',cqq='" + sqlstr(qq.Text.Trim()) + "',czhineng='" + sqlstr(content.Value.ToString()) + "',WeiKeUserId='" + Session["userId"].ToString() + "' where id=" + sqlint(Request["id"]) + " and mdcode=" + Session["webid"].ToString() + " and WeiKeUserId=" + Session["userId"].ToString() + "";
        myc.executesql(mysql);
        // Reloads the current URL with a GET so the form is filled again from the saved row.
        Response.Write("<meta http-equiv='refresh' content='0; url=" + HttpUtility.HtmlAttributeEncode(System.Web.HttpContext.Current.Request.Url.ToString()) + "'>");
        actionbt.Text = "添加简历";
    }

    /// <summary>
    /// Adds the top-level categories (parentid=0) to the sort list in ordinal order, each followed
    /// by its descendants from chlid. Items are appended, so calling it twice duplicates them.
    /// </summary>
    protected void readsort()
    {
        string  mysql = "select id,addname from [jobclass] where mdcode=" + Session["webid"].ToString() + " and parentid=0 order by ordinal ";
        System.Data.OleDb.OleDbDataReader dr = myc.readsql(mysql);
        while (dr.Read())
        {
            sort.Items.Add(new ListItem(dr["addname"].ToString(), dr["id"].ToString()));
            sortid = int.Parse(dr["id"].ToString());
            i = "";
            chlid();
        }
        dr.Close();
    }

    protected void chlid()
    {
        int k = 0;
        string ii = "";
        System.Data.OleDb.OleDbDataReader dr = myc.readsql("select id,addname,parentid from [jobclass] where mdcode=" + Session["webid"].ToString() + " and parentid=" + sortid + "");
        while (dr.Read())
        {
            // This restores indentation for siblings. Under top category 5, the first child has
            // parentid 5, not k=0, so i becomes "--" and ii="--", k=5. After the recursion has
            // grown i to "----", the next child of 5 matches k and i returns to "--".
            if (int.Parse(dr["parentid"].ToString()) == k)
            {
                i = ii;
            }
            else
            {
                i += "--";
            }
            sort.Items.Add(new ListItem(i + "|" + dr["addname"].ToString(), dr["id"].ToString()));
            sortid = int.Parse(dr["id"].ToString());
            k = int.Parse(dr["parentid"].ToString());
            ii = i;
            chlid();
        }
        dr.Close();
    }

    /// <summary>
    /// Binds every job row of the session user to GridView1 and shows a count and the page size in
    /// tj.
    /// </summary>
    protected void readjob()
    {
        string mysql = "select * from [job] where WeiKeUserId=" + Session["userId"].ToString() + "";
        GridView1.DataSource = myc.adaptersql(mysql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<script>alert('您没有创建简历!');history.go(-1);</script>");
            return;
        }
        tj.Text = "共<font class=\"size4\"><b>" + GridView1.Rows.Count + "简历</b></font>简历：每页<font class=\"size4\"><b>" + GridView1.PageSize + "</b></font>";
    }
    /// <summary>
    /// DataBind here reuses the DataSource that readjob set earlier in the same request, which
    /// happens only when dh=read is in the URL.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }


    /// <summary>
    /// Deletes only a row matching id, mdcode and user. The success message and the redirect to the
    /// list are written however many rows were removed.
    /// </summary>
    protected void delid()
    {
        string mysql = "delete from [job] where mdcode=" + Session["webid"].ToString() + " and id=" + sqlint(Request["id"]) + " and WeiKeUserId=" + Session["userId"].ToString() + "";
        myc.executesql(mysql);
        Response.Write("<script>alert('删除成功!');</script>");
        Response.Write("<meta http-equiv='refresh' content='0; url=/user/job.aspx?dh=read'>");
    }


    /// <summary>
    /// Copies one matching row into the form. Setting SelectedValue on sort needs readsort to have
    /// added that value first, or DropDownList throws.
    /// </summary>
    protected void readid()
    {
        string mysql = "select * from [job] where mdcode=" + Session["webid"].ToString() + " and id=" + sqlint(Request["id"]) + " and WeiKeUserId=" + Session["userId"].ToString() + "";
        System.Data.OleDb.OleDbDataReader dr = myc.readsql(mysql);
        dr.Read();
        sort.SelectedValue = dr["fl_id"].ToString();
        name.Text = dr["cname"].ToString();
        sex.SelectedValue = dr["csex"].ToString();
        age.Text = dr["cage"].ToString();
        Date.Text = dr["cdate"].ToString();
        nationality.Text = dr["cguoji"].ToString();
        height.Text = dr["cheight"].ToString();
        matrimony.SelectedValue = dr["cmatri"].ToString();
        hukou.Text = dr["chukou"].ToString();
        xueli.Text = dr["cxueli"].ToString();
        school.Text = dr["cschool"].ToString();
        zhuanye.Text = dr["czy"].ToString();
        computer.Text = dr["ccomputer"].ToString();
        phone.Text = dr["ctel"].ToString();
        mail.Text = dr["cemail"].ToString();
        qq.Text = dr["cqq"].ToString();
        content.Value = dr["czhineng"].ToString();
        dr.Close();
    }
}
