/*
 * Runs an admin page for users and user categories in an OLE DB database, choosing its work from
 * the "action" request value. Page_Load checks session rights and a "key" cookie, shows the
 * matching panels and loads data. Button handlers check form fields, build SQL text with quotes
 * doubled by sqltext and ids reduced to integers by sqlid, run it through db, and then write alert
 * and redirect scripts. A cookie named "editpwd" carries the stored password hash from the edit
 * form's first load to its save click. The category dropdown must be filled before a user record
 * selects a value in it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Web.SessionState;
using System.Security.Cryptography;

public partial class admin_user : System.Web.UI.Page
{
    /// <summary>
    /// One helper per page instance: readsql returns a reader that the caller must close,
    /// executesql runs a statement, and adaptersql returns a source that the grids bind to.
    /// </summary>
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The || short-circuits, so "admin_user" is read only when "admin" exists; a value whose
        // string is "False" is refused like a missing login.
        if (Session["admin"] == null || Session["admin_user"].ToString() == "False")
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            // Response.End stops the request here, so no action below runs for a refused visitor.
            Response.End();
            return;
        }
        //判断序列号
        if (Request.Cookies["key"].Value.ToString() == "no")
        { Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>"); return; }
        //用户编辑和添加部分
        if (Request["action"] == "adduser")
        {
            // Add and edit share one form; the add mode hides the edit button, and the button
            // caption names the operation.
            addedituser.Visible = true;
            edituser.Visible = false;
            actionbt.Text = "添加用户";
            // The dropdown is filled only on the first request, so a postback does not append the
            // categories a second time.
            if (!IsPostBack) readusersort();
        }
        //用户管理
        if (Request["action"] == "user")
        {
            user.Visible = true;
            // This runs on every request with action=user, postbacks included, so the grid has a
            // data source again before the paging handler rebinds it.
            readuser();
        }
        //编辑用户
        if (Request["action"] == "edituser")
        {
            // The edit mode hides the add button and shows the password fields, where a blank
            // entry keeps the old password.
            addedituser.Visible = true;
            adduser.Visible = false;
            actionbt.Text = "修改用户";
            editpassword.Visible = true;
            // The categories must be loaded before readuserid sets selectsort.SelectedValue,
            // because that value has to match an existing item.
            if (!IsPostBack) readusersort();
            // The record is loaded only while the name box is empty. On the save postback the box
            // holds the admin's typed name, so readuserid is skipped and edituser_Click sees the
            // edited values, not the stored ones.
            if (name.Text.Trim() == "")
            {
                readuserid();
            }
        }
        //删除用户
        if (Request["action"] == "deluser")
        {
            // Deleting happens directly on the request, with no confirmation step on this page.
            deluser();
        }
        //分类列表
        if (Request["action"] == "sort")
        {
            sort.Visible = true;
            readsort();
        }
        //添加分类
        if (Request["action"] == "addsort")
        {
            addeditsort.Visible = true;
            actionbttwo.Text = "添加分类";
            editsort.Visible = false;
        }
        //编辑分类
        if (Request["action"] == "editsort")
        {
            addeditsort.Visible = true;
            actionbttwo.Text = "编辑分类";
            addsort.Visible = false;
            // This uses the same empty-box test as the user edit, so typed category changes
            // survive the postback that saves them.
            if (sortname.Text.Trim() == "")
            {
                string editsort = "select * from usersort where id=" + sqlid() + "";
                OleDbDataReader rdeditsort = db.readsql(editsort);
                rdeditsort.Read();
                sortname.Text = rdeditsort["name"].ToString();
                sortexplain.Text = rdeditsort["explain"].ToString();
                rdeditsort.Close();
            }
        }
        //删除分类
        if (Request["action"] == "delsort")
        {
            delsortid();
        }
    }
    //SQL文本转义
    protected string sqltext(string value)
    {
        // Doubles each single quote so the value stays inside a quoted SQL literal; for example
        // O'Neil becomes O''Neil. Null becomes an empty string.
        return value == null ? "" : value.Replace("'", "''");
    }
    //读取编号参数
    protected string sqlid()
    {
        int id;
        // TryParse leaves id at 0 when parsing fails, so "7" gives "7", while "7 or 1=1", a
        // missing id or an empty id all give "0".
        int.TryParse(Request["id"], out id);
        return id.ToString();
    }
    //1、用户部分
    //读取分类
    protected void readusersort()
    {
        string usersort = "select * from usersort";
        OleDbDataReader rdusersort = db.readsql(usersort);
        while (rdusersort.Read())
        {
            // Each item shows the category name and carries the category id as its value; the id
            // is later stored as sortid.
            selectsort.Items.Add(new ListItem(rdusersort["name"].ToString(), rdusersort["id"].ToString()));
        }
        rdusersort.Close();
    }
    protected void adduser_Click(object sender, EventArgs e)//添加用户
    {
        // Validation and the duplicate check happen in jerqueuser, which inserts only if every
        // check passes.
        jerqueuser();
    }
    protected void addsort_Click(object sender, EventArgs e)//添加分类
    {
        jerquesort();
    }
    protected void editsort_Click(object sender, EventArgs e)//编辑分类
    {
        if (sortname.Text.Trim() == "")
        {
            Response.Write("<script>alert('分类名称不能为空！')</script>");
            return;
        }
        // Rewrites only the name and the explanation of the category chosen by the id in the query
        // string.
        string editsort = "update usersort set [name]='" + sqltext(sortname.Text.Trim()) + "',[explain]='" + sqltext(sortexplain.Text.Trim()) + "' where id=" + sqlid() + "";
        db.executesql(editsort);
        Response.Write("<script>alert('修改成功！')</script>");
        Response.Write("<script>window.location.href='user.aspx?action=sort'</script>");
    }
    //删除分类
    protected void delsortid()
    {
        // The row is chosen by sqlid, so a bad or missing id targets id 0.
        string delsort = "delete from usersort where id=" + sqlid() + "";
        db.executesql(delsort);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>location.href='user.aspx?action=sort'</script>");
    }
    //读取分类
    protected void readsort()
    {
        string sort = "select * from usersort";
        GridView2.DataSource = db.adaptersql(sort);
        // The grid is bound before the empty test because the test reads the bound rows.
        GridView2.DataBind();
        // With paging on, Rows holds only the rows of the page on display, so this count is at
        // most PageSize.
        if (GridView2.Rows.Count == 0)
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>您还没有添加用户分类！</td></tr></table></td></tr></table>");
            return;
        }
        // For example, 3 categories with PageSize 10 give "共有3个分类，每页显示10个".
        tjtwo.Text = "共有" + GridView2.Rows.Count.ToString() + "个分类，每页显示" + GridView2.PageSize.ToString() + "个";

    }
    //判断是否已经添加过分类
    protected void jerquesort()
    {
        //判断
        if (sortname.Text.Trim() == "")
        {
            Response.Write("<script>alert('分类名称不能为空！')</script>");
            return;
        }
        // Names are compared exactly as typed after trimming; a match makes the add stop with a
        // message.
        string select = "select * from usersort where name='" + sqltext(sortname.Text.Trim()) + "'";
        OleDbDataReader rdselect = db.readsql(select);
        if (rdselect.Read())
        {
            Response.Write("<script>alert('此分类已存在！')</script>");
            return;
        }
        // The insert happens only when no row with this name was found.
        addusersort();
        rdselect.Close();
    }
    //添加分类
    protected void addusersort()
    {
        // The query-string id is not used here; the database assigns the new id.
        string addsort = "insert into usersort([name],[explain])values('" + sqltext(sortname.Text.Trim()) + "','" + sqltext(sortexplain.Text.Trim()) + "')";
        db.executesql(addsort);
        Response.Write("<script>alert('添加成功！')</script>");
        Response.Write("<script>window.location.href='user.aspx?action=sort'</script>");
    }
    //判断用户名是否已经添加
    protected void jerqueuser()
    {
        //判断
        if (selectsort.Text.Trim() == "")
        {
            Response.Write("<script>alert('所属分类不能为空！')</script>");
            return;
        }
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('用户名称不能为空！')</script>");
            return;
        }
        if (password.Text.Trim() == "")
        {
            Response.Write("<script>alert('密码不能为空！')</script>");
            return;
        }
        //判断两次密码是否相同
        if (password.Text.Trim() != passwordtwo.Text.Trim())
        {
            Response.Write("<script>alert('两次输入的密码不相同！')</script>");
            return;
        }
        // The table name is in brackets, as in every query on [user] in this page.
        string select = "select * from [user] where name='" + sqltext(name.Text.Trim()) + "'";
        OleDbDataReader rdselect = db.readsql(select);
        if (rdselect.Read())
        {
            Response.Write("<script>alert('此用户名已存在！')</script>");
            return;
        }
        addnewuser();
        rdselect.Close();
    }
    //添加用户
    protected void addnewuser()
    {
        // The trimmed password is lowercased before hashing, so "Secret" and "secret" produce the
        // same MD5 hex string.
        string usepassword = FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Trim().ToLower(), "MD5");
        // sortname stores the dropdown text and sortid its value; sex stores the item text; sj is
        // today's date as yyyy-MM-dd; admin records the session's "admin" value as the creator.
        string insertdata = "insert into [user]([sortname],[sortid],[name],[password],[question],[result],[reallyname],[mail],[sex],[qq],[msn],[corporation],[phone],[address],[sj],[admin],[qx])values('" + sqltext(selectsort.SelectedItem.Text.Trim()) + "','" + sqltext(selectsort.SelectedValue.Trim()) + "','" + sqltext(name.Text.Trim()) + "','" + sqltext(usepassword) + "','" + sqltext(question.Text.Trim()) + "','" + sqltext(result.Text.Trim()) + "','" + sqltext(reallyname.Text.Trim()) + "','" + sqltext(mail.Text.Trim()) + "','" + sqltext(sex.SelectedItem.Text.Trim()) + "','" + sqltext(qq.Text.Trim()) + "','" + sqltext(msn.Text.Trim()) + "','" + sqltext(corporation.Text.Trim()) + "','" + sqltext(phone.Text.Trim()) + "','" + sqltext(address.Text.Trim()) + "','" + DateTime.Now.ToString("yyyy-MM-dd") + "','" + sqltext(Session["admin"].ToString()) + "','" + sqltext(qx.SelectedValue.Trim()) + "')";
        db.executesql(insertdata);
        Response.Write("<script>alert('添加成功！')</script>");
        Response.Write("<script>window.location.href='user.aspx?action=user'</script>");
    }
    //读取用户表
    protected void readuser()
    {
        // Sorting by id descending lists the newest users first.
        string readuser = "select * from [user] order by id desc";
        GridView1.DataSource = db.adaptersql(readuser);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有用户！</td></tr></table></td></tr></table>");
            return;
        }
        // The count is appended to the label's existing text, and like the category count it
        // covers only the page on display.
        tj.Text = tj.Text + "共有个" + GridView1.Rows.Count.ToString() + "用户，每页显示：" + GridView1.PageSize.ToString() + "";
    }
    //读取用户信息
    protected void readuserid()
    {
        string readuserid = "select * from [user] where id=" + sqlid() + "";
        OleDbDataReader rdreaduserid = db.readsql(readuserid);
        rdreaduserid.Read();
        selectsort.SelectedValue = rdreaduserid["sortid"].ToString();
        name.Text = rdreaduserid["name"].ToString();
        // The current hash goes into the "editpwd" cookie so that edituser_Click can write it back
        // when the password box is left blank.
        Response.Cookies["editpwd"].Value = rdreaduserid["password"].ToString();
        question.Text = rdreaduserid["question"].ToString();
        result.Text = rdreaduserid["result"].ToString();
        reallyname.Text = rdreaduserid["reallyname"].ToString();
        mail.Text = rdreaduserid["mail"].ToString();
        sex.SelectedValue = rdreaduserid["sex"].ToString();
        qq.Text = rdreaduserid["qq"].ToString();
        msn.Text = rdreaduserid["msn"].ToString();
        corporation.Text = rdreaduserid["corporation"].ToString();
        phone.Text = rdreaduserid["phone"].ToString();
        address.Text = rdreaduserid["address"].ToString();
        // Setting SelectedValue needs the stored qx value to exist among the qx items.
        qx.SelectedValue = rdreaduserid["qx"].ToString();
        rdreaduserid.Close();
    }
    //修改用户信息
    protected void edituser_Click(object sender, EventArgs e)
    {
        //判断
        if (selectsort.Text.Trim() == "")
        {
            Response.Write("<script>alert('所属分类不能为空！')</script>");
            return;
        }
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('用户名称不能为空！')</script>");
            return;
        }
        // This reads the hash that readuserid placed in the cookie when the edit form was first
        // loaded.
        string editpwd = Request.Cookies["editpwd"].Value.ToString();
        // A blank password keeps the stored hash. A filled one must match the confirmation and is
        // hashed the same way as in addnewuser.
        if (password.Text.Trim() != "")
        {
            if (password.Text.Trim() != passwordtwo.Text.Trim())
            {
                Response.Write("<script>alert('两次输入的密码不相同！')</script>");
                return;
            }
            //加密
            editpwd = FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Trim().ToLower(), "MD5");
        }
        //修改
        string edituser = "update [user] set [sortname]='" + sqltext(selectsort.SelectedItem.Text.Trim()) + "',[sortid]='" + sqltext(selectsort.SelectedValue.Trim()) + "',[name]='" + sqltext(name.Text.Trim()) + "',[password]='" + sqltext(editpwd) + "',[question]='" + sqltext(question.Text.Trim()) + "',[result]='" + sqltext(result.Text.Trim()) + "',[reallyname]='" + sqltext(reallyname.Text.Trim()) + "',[mail]='" + sqltext(mail.Text.Trim()) + "',[sex]='" + sqltext(sex.SelectedItem.Text.Trim()) + "',[qq]='" + sqltext(qq.Text.Trim()) + "',[msn]='" + sqltext(msn.Text.Trim()) + "',[corporation]='" + sqltext(corporation.Text.Trim()) + "',[phone]='" + sqltext(phone.Text.Trim()) + "',[address]='" + sqltext(address.Text.Trim()) + "',[sj]='" + DateTime.Now.ToString("yyyy-MM-dd") + "',[admin]='" + sqltext(Session["admin"].ToString()) + "',qx='" + sqltext(qx.SelectedValue.Trim()) + "' where id=" + sqlid() + "";
        db.executesql(edituser);
        Response.Write("<script>alert('修改成功！')</script>");
        Response.Write("<script>window.location.href='user.aspx?action=user'</script>");
    }
    //删除用户
    protected void deluser()
    {
        // This runs from Page_Load on a plain request carrying action=deluser and an id.
        string deluser = "delete from [user] where id=" + sqlid() + "";
        db.executesql(deluser);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='user.aspx?action=user'</script>");
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The data source was set again by readuser in Page_Load, which runs before this event
        // handler, so DataBind here shows the new page.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
}
