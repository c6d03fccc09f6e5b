/// <summary>
/// An admin page that lists, adds, edits and deletes rows with the columns mc, jg and dx. Page_Load
/// checks the session first, then acts on the act query value. With new, it shows the entry panel
/// and the paged grid of all rows. With edit, it shows the panel with the row named by the id query
/// value. With del, it deletes that row. The add and edit buttons build SQL from the escaped text
/// boxes and run it through the database helper. Each change ends with a script that alerts and
/// reloads the page with act=new.
/// </summary>
public class system_dj : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	protected global::System.Web.UI.WebControls.Literal acbt;

	protected global::System.Web.UI.WebControls.TextBox mc;

	protected global::System.Web.UI.WebControls.TextBox jg;

	protected global::System.Web.UI.WebControls.TextBox dx;

	protected global::System.Web.UI.WebControls.Button add;

	protected global::System.Web.UI.WebControls.Button edit;

	protected global::System.Web.UI.WebControls.Panel ac;

	protected global::System.Web.UI.WebControls.GridView GridView1;

	protected global::System.Web.UI.WebControls.Literal tj;

	protected global::System.Web.UI.WebControls.Panel gl;

	protected global::System.Web.UI.HtmlControls.HtmlForm form1;

	private valtaria.database sql = new valtaria.database();

	protected void Page_Load(object sender, System.EventArgs e)
	{
		// A session without adminname goes to the login page, and return skips all act handling.
		if (Session["adminname"] == null)
		{
			base.Response.Redirect("/system/login.aspx");
			return;
		}
		// When admin_adminname is "1", only a refusal message is written and nothing else runs.
		if (Session["admin_adminname"].ToString() == "1")
		{
			base.Response.Write("对不起，您没有操作权限!");
			return;
		}
		if (base.Request["act"] == "new")
		{
			this.ac.Visible = true;
			this.edit.Visible = false;
			this.acbt.Text = "添加牌子等级";
		}
		if (base.Request["act"] == "edit")
		{
			this.ac.Visible = true;
			this.add.Visible = false;
			this.acbt.Text = "确认修改牌子等级";
			// The stored row is loaded only while the name box is empty. On the edit button's
			// postback the box holds the posted text, so what the user typed is not overwritten
			// before edit_Click reads it.
			if (string.IsNullOrEmpty(this.mc.Text.Trim()))
			{
				this.readid();
			}
		}
		if (base.Request["act"] == "del")
		{
			this.delid();
		}
		// The list is bound only for act=new, which is where every add, edit and delete redirects
		// afterward.
		if (base.Request["act"] == "new")
		{
			this.readall();
			this.gl.Visible = true;
		}
	}

	/// <summary>
	/// Doubling each single quote keeps a value such as O'Neil inside its quoted literal as
	/// O''Neil. A null input stays null, and string.Concat writes it as empty.
	/// </summary>
	private static string q(string value)
	{
		return value == null ? null : value.Replace("'", "''");
	}

	/// <summary>
	/// An id that fails to parse becomes 0, so "abc" yields "0" and the unquoted where clause still
	/// receives digits.
	/// </summary>
	private string requestid()
	{
		int id;
		int.TryParse(base.Request["id"], out id);
		return id.ToString();
	}

	protected void add_Click(object sender, System.EventArgs e)
	{
		if (this.mc.Text.Trim() == "")
		{
			base.Response.Write("<script> alert(\"请输入名称\");history.go(-1)</script>");
			return;
		}
		if (this.jg.Text.Trim() == "")
		{
			base.Response.Write("<script language='javascript'>alert(\"请输入价格!\");</script>");
			return;
		}
		// A name, a jg value and a dx value are all required before the insert runs.
		if (this.dx.Text.Trim() != "")
		{
			string sql = string.Concat(new string[]
			{
				"insert into []([mc],[jg],[dx])values('",
				q(this.mc.Text.Trim()),
				"','",
				q(this.jg.Text.Trim()),
				"','",
				q(this.dx.Text.Trim()),
				"')"
			});
			this.sql.executesql(sql);
			base.Response.Write("<script> alert(\"添加成功!\");window.location.href='?act=new';");
			base.Response.Write("</script>");
		}
		else
		{
			base.Response.Write("<script language='javascript'>alert(\"请选择会员等级!\");</script>");
		}
	}

	protected void edit_Click(object sender, System.EventArgs e)
	{
		if (this.mc.Text.Trim() == "")
		{
			base.Response.Write("<script language='javascript'>alert(\"请输入名称\");history.go(-1)</script>");
			return;
		}
		if (this.dx.Text.Trim() != "")
		{
			string sql = string.Concat(new string[]
			{
				"update [] set [mc]='",
				q(this.mc.Text.Trim()),
				"',[dx]='",
				q(this.dx.Text.Trim()),
				"',[jg]='",
				q(this.jg.Text.Trim()),
				"' where id=",
				this.requestid(),
				""
			});
			this.sql.executesql(sql);
			base.Response.Write("<script> alert(\"修改成功!\");window.location.href='?act=new';");
			base.Response.Write("</script>");
			return;
		}
		base.Response.Write("<script language='javascript'>alert(\"请选择会员等级!\");</script>");
	}

	protected void delid()
	{
		// The delete runs on any request with act=del, using the parsed id.
		string sql = "delete from [] where id=" + this.requestid() + "";
		this.sql.executesql(sql);
		base.Response.Write("<script> alert(\"删除成功!\");window.location.href='?act=new';");
		base.Response.Write("</script>");
	}

	protected void readall()
	{
		string sql = "select * from [] order by id desc";
		this.GridView1.DataSource = this.sql.adaptersql(sql);
		this.GridView1.DataBind();
		// With no rows, an alert sends the browser back one page and the count text is left unset.
		if (this.GridView1.Rows.Count == 0)
		{
			base.Response.Write("<script> alert(\"暂时没有任何记录!\");history.go(-1)</script>");
			return;
		}
		// The total comes from running the same query again and counting every row, while PageSize
		// gives the rows shown per page.
		this.tj.Text = string.Concat(new object[]
		{
			"共找到<font color=#ff0000>",
			this.sql.adaptersql(sql).Tables[0].Rows.Count,
			"</font>条记录，每页显示",
			this.GridView1.PageSize,
			"条"
		});
	}

	protected void GridView1_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
	{
		// The new index must be set before DataBind so the grid renders that page.
		this.GridView1.PageIndex = e.NewPageIndex;
		this.GridView1.DataBind();
	}

	protected void readid()
	{
		// Copies the three columns of the first row matching the id into the text boxes, then
		// closes the reader.
		string sql = "select * from [] WHERE ID=" + this.requestid() + "";
		System.Data.OleDb.OleDbDataReader odr = this.sql.readsql(sql);
		odr.Read();
		this.mc.Text = odr["mc"].ToString();
		this.jg.Text = odr["jg"].ToString();
		this.dx.Text = odr["dx"].ToString();
		odr.Close();
	}
}
