/*
 * Runs the admin screens for pic records, chosen by the action query value: add shows an empty
 * form, pic shows the category tree and a paged list, edit loads one record into the form, and del
 * deletes one. A request without Session["admin"] is sent back to adminmain.aspx. The recursive
 * category readers share the sortid, SortIndent and condition fields, so each caller sets them
 * before recursing. On edit, readsort must fill sort before readnewid selects the stored value,
 * and readnewid leaves the image path in Session["spic"] for updatepic.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_pic : System.Web.UI.Page
{
    /// <summary>
    /// The category whose children the next recursive reader queries; each reader overwrites it
    /// before it recurses.
    /// </summary>
    public int sortid;
    public int npage;
    public string SortIndent;
    /// <summary>
    /// The list's where clause: one sortid term for each category in the chosen subtree, each
    /// prefixed by the Session["idz"] token so that readpictable can replace it later.
    /// </summary>
    public string condition = "";
    valtaria.database db = new valtaria.database();


    #region   不用修改地部分 网站加载页面

    protected void Page_Load(object sender, EventArgs e)
    {

        #region    SESSION是否为空
        // Response.End stops the request here, so no action below runs without a logged-in admin.
        if (Session["admin"] == null)
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
        }
        else
        {


            #region 添加图片初始化
            if (Request["action"] == "add")
            {
                addedit.Visible = true;
                editpic.Visible = false;
                actionbt.Text = "添加图片";
                readsort();//读取分类
            }
            #endregion



            #region 列表图片初始化
            if (Request["action"] == "pic")
            {
                addedit.Visible = false;
                pic.Visible = true;
                readsorttree();//读树状分类
                // The tree starts collapsed; zk_Click and ss_Click rebuild it expanded or
                // collapsed.
                sorttree.CollapseAll();//树状分类全部折叠
                condition = "";//条件的变量
                readpictable();//读图片表
            }
            #endregion






            if (Request["action"] == "edit")
            {
                pic.Visible = false;
                addpic.Visible = false;
                addedit.Visible = true;
                actionbt.Text = "修改图片";

                // titlel is empty only before the record is loaded, so on the edit postback the
                // user's changes are not overwritten. readsort comes first so that readnewid can
                // select the stored sortid in the filled list.
                if (titlel.Text == "")
                {
                    readsort();//读取分类
                    readnewid();//读取旧数据
                    makewater.Checked = false;
                }
            }



            // Deletion runs on a plain request with action=del; delpic then redirects to the list.
            if (Request["action"] == "del")
            {
                delpic();//删除图片栏目
            }
        }
        #endregion



        // chilsort and readpictable put this value into condition as a token that readpictable
        // later replaces. It is set after the action handlers above have run.
        Session["idz"] = "idz";
    }
    #endregion


    /// <summary>
    /// 转义SQL字符串中的单引号
    /// </summary>
    protected static string SqlText(string value)
    {
        // Doubles single quotes so a value fits inside a quoted SQL literal, e.g. it's becomes
        // it''s; null becomes an empty string.
        return value == null ? "" : value.Replace("'", "''");
    }


    #region 添加图片栏目
    protected void addpic_Click(object sender, EventArgs e)
    {
        // sort.Text is the selected value. The checks run in order, and the first failure stops
        // with an alert, so addpics runs only with a category, a title and content.
        if (sort.Text == "")
        {
            Response.Write("<script>alert('所属分类不能为空！')</script>");
            return;
        }
        if (titlel.Text == "")
        {
            Response.Write("<script>alert('标题不能为空！')</script>");
            return;
        }
        if (content.Value == "")
        {
            Response.Write("<script>alert('内容不能为空！')</script>");
            return;
        }
        addpics();

    }


    /// <summary>
    /// 读取分类树状
    /// </summary>
    protected void readsort()
    {
        // Only the first request fills the list; on postbacks the existing items are kept rather
        // than added a second time.
        if (IsPostBack) return;
        string readnewssortsql = "select * from picsort where attributeid=0";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(readnewssortsql);
        while (dr.Read())
        {
            sort.Items.Add(new ListItem(dr["name"].ToString(), dr["id"].ToString()));
            // chlid queries the children of sortid and indents from SortIndent, so both are set
            // before the call.
            sortid = int.Parse(dr["id"].ToString());
            SortIndent = "";
            chlid();//读取子分类栏目

        }
        dr.Close();
    }

    /// <summary>
    /// 读取子分类栏目
    /// </summary>
    protected void chlid()
    {
        // Per call, att is the parent id of the previous row and ii is the indent used for it.
        int att = 0;
        string ii = "";
        string sqlstr = "select * from picsort where attributeid=" + sortid + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        while (dr.Read())
        {
            // A new parent id adds two full-width spaces; a sibling restores ii, discarding the
            // deeper indent its recursive call built. With B and C under A and D under B: B has
            // two spaces, D four, C two.
            if (int.Parse(dr["attributeid"].ToString()) != att)
            {
                SortIndent = SortIndent + "　　";
            }
            else
            {
                SortIndent = ii;
            }
            sort.Items.Add(new ListItem(SortIndent + "|－" + dr["name"].ToString(), dr["id"].ToString()));
            // The nested call must read this row's children. The outer query string is already
            // built, so overwriting the field does not disturb this loop.
            sortid = int.Parse(dr["id"].ToString());
            att = int.Parse(dr["attributeid"].ToString());
            ii = SortIndent;
            chlid();

        }
        dr.Close();

    }
    #endregion



    #region 树状显示图片分类
    /// <summary>
    /// 读树状分类目录
    /// </summary>
    protected void readsorttree()
    {
        string readpicsorttreesql = "select * from picsort where attributeid=0";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(readpicsorttreesql);
        // The first node always lists every picture, with no sortid filter.
        TreeNode firstsortnode = new TreeNode();
        firstsortnode.Text = "[ 全部图片 ]";
        firstsortnode.NavigateUrl = "pic.aspx?action=pic";
        sorttree.Nodes.Add(firstsortnode);
        while (dr.Read())
        {
            TreeNode parenode = new TreeNode();
            parenode.Text = dr["name"].ToString();
            parenode.NavigateUrl = "pic.aspx?action=pic&sortid=" + dr["id"].ToString() + "";
            sorttree.Nodes.Add(parenode);
            // chlidtree reads sortid, so it is set to this row's id first.
            sortid = int.Parse(dr["id"].ToString());
            chlidtree(parenode);//读子树状菜单



        }
        dr.Close();

    }
    /// <summary>
    /// 读图片子分类
    /// </summary>
    /// <param name="parenode"></param>
    protected void chlidtree(TreeNode parenode)
    {
        string sqlstr = "select * from picsort where attributeid=" + sortid + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        while (dr.Read())
        {
            TreeNode chlnode = new TreeNode();
            chlnode.Text = dr["name"].ToString();
            chlnode.NavigateUrl = "pic.aspx?action=pic&sortid=" + dr["id"].ToString() + "";
            parenode.ChildNodes.Add(chlnode);
            sortid = int.Parse(dr["id"].ToString());
            // Without all=yes only one child level is added under each top-level node; with it the
            // recursion walks the whole subtree.
            if (Request["all"] == "yes")
            {
                chlidtree(chlnode);//展开全部树状菜单
            }
        }
        dr.Close();

    }


    /// <summary>
    /// 展开树状菜单
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void zk_Click(object sender, EventArgs e)
    {
        // Nodes are cleared first because readsorttree appends to the existing tree.
        sorttree.Nodes.Clear();
        readsorttree();//重新读树状分类
        sorttree.ExpandAll();//重新展开
    }
    /// <summary>
    /// 折叠全部树状菜单
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ss_Click(object sender, EventArgs e)
    {
        sorttree.Nodes.Clear();
        readsorttree();//重新读树状分类
        sorttree.CollapseAll();//重新折叠
    }



    #endregion

    #region 列表图片本身列表
    /// <summary>
    /// 读取子分类栏目
    /// </summary>
    protected void chilsort()
    {
        string sqlstr;
        sqlstr = "select * from picsort where  attributeid=" + sortid + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        while (dr.Read())
        {
            // Walks the subtree under sortid depth first and adds an or term for each descendant.
            // With sortid 5 and children 7 and 9, "idz sortid=5 " grows to "idz sortid=5  or idz
            // sortid=7 or idz sortid=9".
            condition = condition + " or " + Session["idz"] + " sortid=" + dr["id"].ToString() + "";
            sortid = int.Parse(dr["id"].ToString());
            chilsort();
        }
        dr.Close();
    }

    /// <summary>
    /// 列表图片表
    /// </summary>
    protected void readpictable()
    {
        int newspage; //字段

        // Rows per page; the paging query, the page index and the pager sums all derive from it.
        newspage = 30;//控制文件的数量：

        if (Request["sortid"] == null)
        {
            condition = "";
        }
        if (Request["sortid"] != null)
        {
            // int.Parse throws on a non-numeric sortid. "order by id desc" is appended after
            // chilsort has added every descendant term, so it always ends the clause.
            condition = "" + Session["idz"] + " sortid=" + int.Parse(Request["sortid"].ToString()) + " ";
            sortid = int.Parse(Request["sortid"].ToString());

            chilsort();
            condition = condition + " order by id desc";
        }
        string newid = "";
        int page = 1;//当前页数
        if (Request["page"] != null)
        {
            // A non-numeric page throws here; a page of 0 or less falls to the no-records branch.
            page = int.Parse(Request["page"].ToString());
        }
        string readnewsid = "";
        string readnews = "";
        if (Request["sortid"] == null)
        {
            // Reads the ids of every page up to the requested one, newest first, so that the
            // requested page's first row can be found.
            readnewsid = "select top " + page * newspage + " id from pic order by id desc";
        }
        else
        {
            // Replacing the token with nothing leaves a plain or chain of sortid tests followed by
            // the ordering.
            readnewsid = "select top " + page * newspage + " id from pic where " + condition.Replace("idz", "") + "";
        }

        DataTable readnewstable = new DataTable();
        readnewstable = db.adaptersql(readnewsid).Tables[0];
        // The row at index (page-1)*30 is the first id of the requested page: for page 3 the query
        // reads the top 90 ids and takes index 60. Fewer rows than that means the page is past the
        // end, and the else branch shows no records.
        if (page >= 1 && readnewstable.Rows.Count > page * newspage - newspage)
        {
            newid = readnewstable.Rows[page * newspage - newspage]["id"].ToString();
            if (Request["sortid"] == null)
            {
                readnews = "select top " + newspage.ToString() + " titlel,id,sortname,color,font from pic where id<=" + newid + " order by id desc";
            }
            else
            {
                // The token becomes "id<=newid and" before every sortid term. Because and binds
                // tighter than or, each term gets the bound: "id<=123 and sortid=5 or id<=123 and
                // sortid=7 order by id desc".
                readnews = "select top " + newspage.ToString() + " titlel,id,sortname,color,font from pic where " + condition.Replace("idz", " id<=" + newid + " and  ") + "";
            }

            System.Data.OleDb.OleDbDataReader dr = db.readsql(readnews);

            pictable.Text = "<table class=\"adminhtmltable\" cellpadding=\"5\" cellspacing=\"1\" border=\"0\" style=\"background-color: #ffffff;\">";
            while (dr.Read())
            {
                // The shown title is padded to at least 100 characters and then cut to 30, so it
                // is always exactly 30 characters long.
                pictable.Text = pictable.Text + "<tr bgcolor=\"#ffffff\" onMouseOver=\"this.className='over'\" onMouseOut=\"this.className='out'\"><td><a href=\"pic.aspx?action=edit&id=" + dr["id"].ToString() + "\" title=\"" + HttpUtility.HtmlEncode(dr["titlel"].ToString()) + "\">【" + HttpUtility.HtmlEncode(dr["sortname"].ToString()) + "】<span style=\"color:" + dr["color"].ToString() + ";font-weight:" + dr["font"].ToString() + ";font-style:" + dr["font"].ToString() + ";\">" + HttpUtility.HtmlEncode(dr["titlel"].ToString().PadRight(100).Remove(30)) + "</span></a></td><td><a href=\"pic.aspx?action=edit&id=" + dr["id"].ToString() + "\">编辑</a></td><td><a href=\"pic.aspx?action=del&id=" + dr["id"].ToString() + "\" onclick=\"return confirm('删除将不可恢复，您真的要删除吗？')\">删除</a></td></tr>";
            }

            string sqlstr = "";
            int sumpage = 0;
            int page1 = 0;
            int page2 = 0;
            int page3 = 0;
            if (Request["sortid"] == null)
            {
                sqlstr = "select  id from pic order by id desc";
            }
            else
            {
                sqlstr = "select  id from pic where  " + condition.Replace("idz", " ") + "";
            }
            // The total comes from reading every matching id, with the token replaced by a space.
            int newscount = db.adaptersql(sqlstr).Tables[0].Rows.Count;




            // pagecount is zero-based. 65 rows give (65-1)/30 = 2, so the last-page link is 3;
            // exactly 30 rows give 0 and a last page of 1.
            int pagecount = (newscount - 1) / newspage;
            if (Request["page"] != null)
            {
                // Next is clamped to the last page and previous to 1; on page 3 of 3, next stays 3
                // and previous is 2.
                page3 = int.Parse(Request["page"].ToString()) + 1;
                page1 = int.Parse(Request["page"].ToString()) - 1;
                page2 = pagecount + 1;
                if (page3 > pagecount)
                {
                    page3 = pagecount + 1;
                }
                if (page1 < 1)
                {
                    page1 = 1;
                }
            }
            else
            {
                // Without a page value the list shows page 1, so next is 2 and previous stays 1.
                page3 = 2;
                page1 = 1;
                page2 = pagecount + 1;
            }
            string sortidstr = "";
            if (Request["sortid"] != null)
            {
                sortidstr = "&sortid=" + Request["sortid"].ToString() + "";
            }
            // When one page holds every row, the pager shows the counts with no links.
            if (newspage >= newscount)
            {
                pictable.Text = pictable.Text + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>图片总数：" + newscount.ToString() + "&nbsp;&nbsp;</a><a>每页显示：" + newspage + "&nbsp;&nbsp;页数：" + pagecount + "&nbsp&nbsp</a><a>首页&nbsp&nbsp</a><a >上一页&nbsp;&nbsp;</a><a>下一页&nbsp;&nbsp;</a><a >尾页&nbsp&nbsp</a></td></tr></table>";
            }
            else
            {
                pictable.Text = pictable.Text + "<tr bgcolor=\"#ffffff\"><td colspan='6'>&nbsp&nbsp图片总数：" + newscount.ToString() + "&nbsp&nbsp&nbsp&nbsp每页显示：" + newspage.ToString() + "&nbsp&nbsp<a href=\"pic.aspx?action=pic&page=1" + sortidstr + "\">&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp首页</a><a href=\"pic.aspx?action=pic&page=" + page1 + "" + sortidstr + "\">&nbsp&nbsp上一页&nbsp&nbsp</a><a href=\"pic.aspx?action=pic&page=" + page3 + "" + sortidstr + "\">&nbsp&nbsp下一页&nbsp&nbsp</a><a href=\"pic.aspx?action=pic&page=" + page2 + "" + sortidstr + "\">&nbsp&nbsp尾页&nbsp&nbsp</a></td></tr>";
                pictable.Text = pictable.Text + "</table>";
            }

            dr.Close();
        }
        else
        {
            pictable.Text = "<a> 没有记录！<a>";

        }
    }
    #endregion


    #region 修改图片

    /// <summary>
    /// 修改图片读取
    /// </summary>
    protected void readnewid()
    {
        int id;
        // A missing or non-numeric id leaves id at 0.
        int.TryParse(Request["id"], out id);
        string readnewssql = "select * from pic where id=" + id + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(readnewssql);
        dr.Read();
        // This must match a value already added by readsort.
        sort.SelectedValue = dr["sortid"].ToString();
        titlel.Text = dr["titlel"].ToString();
        color.SelectedValue = dr["color"].ToString();
        font.SelectedValue = dr["font"].ToString();
        keywords.Text = dr["keywords"].ToString();
        description.Text = dr["description"].ToString();
        content.Value = dr["content"].ToString();
        // bool.Parse accepts only true or false text, in any case; addpics and updatepic store
        // Checked.ToString(), which meets that.
        hot.Checked = bool.Parse(dr["hot"].ToString());
        commend.Checked = bool.Parse(dr["commend"].ToString());
        // Keeps the current image path across the postback, so updatepic writes it back when no
        // new file is uploaded.
        Session["spic"] = dr["spic"].ToString();
        // sx is matched by item text, the same text that addpics and updatepic save.
        sx.SelectedIndex = sx.Items.IndexOf(sx.Items.FindByText(dr["sx"].ToString()));
        dr.Close();
    }

    /// <summary>
    /// 修改图片提交
    /// </summary>
    protected void editpic_Click(object sender, EventArgs e)
    {

        // Values are trimmed before the check, so a title or content of only spaces is refused;
        // the category is not checked here.
        if (titlel.Text.Trim() == "")
        {
            Response.Write("<script>alert('图片标题不能为空！')</script>");
            return;
        }
        if (content.Value.Trim() == "")
        {
            Response.Write("<script>alert('图片内容不能为空！')</script>");
            return;
        }
        updatepic();
    }
    #endregion

    #region 删除图片

    /// <summary>
    ///删除图片
    /// </summary>
    protected void delpic()
    {

        int id;
        // A missing or non-numeric id becomes 0, so the delete removes nothing unless a row has id
        // 0.
        int.TryParse(Request["id"], out id);
        string delsql = "delete from pic where id=" + id + "";
        db.executesql(delsql);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='pic.aspx?action=pic'</script>");
    }
    #endregion


    #region   不用修改地部分 读取子分栏目

    /// <summary>
    /// 读取子分类栏目
    /// </summary>
    protected void readchildsortid()
    {
        string sqlstr = "select * from picsort where attributeid=" + sortid + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        while (dr.Read())
        {
            // Same depth-first walk as chilsort, but it adds plain or sortid terms with no session
            // token.
            condition = condition + " or sortid=" + dr["id"].ToString() + " ";
            sortid = int.Parse(dr["id"].ToString());
            readchildsortid();

        }
        dr.Close();
    }
    #endregion

    #region 不用修改地部分 添加图片

    /// <summary>
    /// 添加图片
    /// </summary>
    protected void addpics()
    {


        //读取参数
        string readwatersql = "select * from data where name='picwater'";
        // The picwater values field is a comma list. Item 0 turns on the db.makepic call for the
        // upload, item 3 allows the content watermark, and item 4 chooses makewaterfont over
        // makewaterpic; each is compared with the text True. A list with fewer than five items
        // throws here.
        System.Data.OleDb.OleDbDataReader dr = db.readsql(readwatersql);
        dr.Read();
        string seditpicw = dr["values"].ToString().Split(',')[0];
        string savewater = dr["values"].ToString().Split(',')[3];
        string watertype = dr["values"].ToString().Split(',')[4];
        dr.Close();




        //上传

        string savepic = "";
        if (filepic.FileName.ToString() != "")
        {

            // The extension is the text after the last dot; only gif, GIF, jpg and JPG pass, so
            // mixed case such as Jpg is refused.
            string b = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (b != "gif" && b != "GIF" && b != "jpg" && b != "JPG")
            {
                Response.Write("<script>alert('上传失败，系统只能上传gif jpg 格式图片')</script>");
                return;
            }
            DateTime savetime = DateTime.Now;
            // The stored name is the current time as fourteen digits plus the extension, and
            // savepic keeps the site path /UpFile/name.ext for the row.
            string sssst = savetime.ToString("yyyyMMddHHmmss");
            filepic.PostedFile.SaveAs(Server.MapPath("../UpFile/" + sssst + "") + "." + b + "");//指定服务器端路径

            filepic.Dispose();//关闭
            savepic = "/UpFile/" + sssst + "." + b + "";
            if (seditpicw == "True")
            {
                // When item 0 is True, the path returned by db.makepic replaces the saved path as
                // the row's spic.
                savepic = db.makepic("/UpFile/" + sssst + "." + b + "");
            }
        }



        //保存水印
        if (makewater.Checked.ToString() == "True" && savewater == "True")
        {
            // Watermarking needs both the form box and the stored setting. The pattern finds each
            // /UpFile/ path ending in a three-letter extension in the editor content, and the path
            // that the chosen watermark call returns replaces it. A failing call leaves that match
            // unchanged, and the loop goes on.
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"(/UpFile/)([\S\t]*?)(\.[a-z]{3})", System.Text.RegularExpressions.RegexOptions.IgnoreCase);//搜索出图片
            System.Text.RegularExpressions.MatchCollection mc = re.Matches(content.Value);
            foreach (System.Text.RegularExpressions.Match m in mc)
            {
                try
                {
                    if (watertype == "True")
                    {
                        content.Value = content.Value.Replace(m.Value.ToString(), db.makewaterfont(m.Value.ToString()));//替换编辑器符合正则表达式地图片路径
                    }
                    else
                    {
                        content.Value = content.Value.Replace(m.Value.ToString(), db.makewaterpic(m.Value.ToString()));//替换编辑器符合正则表达式地图片路径
                    }
                }
                catch
                { }
            }
        }



        //添加
        string addpicsql = "insert into pic([sortname],[sortid],[titlel],[color],[font],[keywords],[description],[content],[spic],[hot],[commend],[sj],[admin],[looknumber],[sx])values('" + SqlText(sort.SelectedItem.Text.Trim().Replace("|－", "")) + "','" + SqlText(sort.SelectedValue.Trim()) + "','" + SqlText(titlel.Text.Trim()) + "','" + SqlText(color.SelectedValue.Trim()) + "','" + SqlText(font.SelectedValue.Trim()) + "','" + SqlText(keywords.Text.Trim()) + "','"
          + SqlText(description.Text.Trim()) + "','" + SqlText(content.Value.Trim()) + "','" + SqlText(savepic) + "','" + hot.Checked.ToString() + "','" + commend.Checked.ToString() + "','" + DateTime.Now.ToString() + "','" + SqlText(Session["admin"].ToString()) + "','0','" + SqlText(sx.SelectedItem.Text) + "')";

        // The insert trims the indent off the selected category text and strips |－, so an indented
        // "|－Cats" is stored as Cats. Text fields pass through SqlText, and looknumber starts at
        // 0.
        db.executesql(addpicsql);
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，添加成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='pic.aspx?action=add'>&nbsp;继续添加</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='pic.aspx?action=pic'>返回列表&nbsp;</a></td></tr></table>");
        // actionbt's text becomes a client script that sets ae's display to none.
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";

        if (scjt.Checked.ToString() == "True")
        {
            // The highest id is taken as the row just inserted and is passed to html.aspx.
            string sjgj = "select top 1 id from pic order by id desc";
            System.Data.OleDb.OleDbDataReader dr2 = db.readsql(sjgj);
            dr2.Read();
            Response.Write("<script>location.href='html.aspx?id=" + dr2["id"].ToString() + "'</script>");
            dr2.Close();
        }
    }
    #endregion

    #region   不用修改地部分 修改图片

    /// <summary>
    /// 修改图片
    /// </summary>
    protected void updatepic()
    {

        //初始化参数

        string readwatersql = "select * from data where name='picwater'";
        // Same picwater items as in addpics: 0 for db.makepic, 3 for watermarking, 4 for font
        // versus picture.
        System.Data.OleDb.OleDbDataReader dr = db.readsql(readwatersql);
        dr.Read();
        string seditpicw = dr["values"].ToString().Split(',')[0];
        string savewater = dr["values"].ToString().Split(',')[3];
        string watertype = dr["values"].ToString().Split(',')[4];
        dr.Close();





        //上传
        if (filepic.FileName.ToString() != "")
        {


            string b = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (b != "gif" && b != "GIF" && b != "jpg" && b != "JPG")
            {
                Response.Write("<script>alert('上传失败，系统只能上传gif jpg 格式图片')</script>");
                return;
            }
            DateTime savetime = DateTime.Now;
            string sssst = savetime.ToString("yyyyMMddHHmmss");
            filepic.PostedFile.SaveAs(Server.MapPath("../UpFile/" + sssst + "") + "." + b + "");//指定服务器端路径

            filepic.Dispose();//关闭
            // A new upload replaces the path that readnewid left in Session["spic"]; without one,
            // the stored path is written back.
            Session["spic"] = "/UpFile/" + sssst + "." + b + "";
            if (seditpicw == "True")
            {
                Session["spic"] = db.makepic("/UpFile/" + sssst + "." + b + "");
            }
        }






        //保存水印
        if (makewater.Checked.ToString() == "True" && savewater == "True")
        {
            // Same watermark pass as in addpics, run over the edited content.
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"(/UpFile/)([\S\t]*?)(\.[a-z]{3})", System.Text.RegularExpressions.RegexOptions.IgnoreCase);//搜索出图片
            System.Text.RegularExpressions.MatchCollection mc = re.Matches(content.Value);
            foreach (System.Text.RegularExpressions.Match m in mc)
            {
                try
                {
                    if (watertype == "True")
                    {
                        content.Value = content.Value.Replace(m.Value.ToString(), db.makewaterfont(m.Value.ToString()));//替换编辑器符合正则表达式地图片路径
                    }
                    else
                    {
                        content.Value = content.Value.Replace(m.Value.ToString(), db.makewaterpic(m.Value.ToString()));//替换编辑器符合正则表达式地图片路径
                    }
                }
                catch
                { }
            }
        }



        //修改
        int id;
        // The row is chosen by the query-string id, the same one readnewid loaded.
        int.TryParse(Request["id"], out id);
        // Every edit resets looknumber to 0 and sets sj to the current time, as an insert does.
        string editpicsql = "update pic set [sortname]='" + SqlText(sort.SelectedItem.Text.Trim().Replace("|－", "")) + "',[sortid]='" + SqlText(sort.SelectedValue.Trim()) + "',[titlel]='" + SqlText(titlel.Text.Trim()) + "',[color]='" + SqlText(color.SelectedValue.Trim()) + "',[font]='" + SqlText(font.SelectedValue.Trim()) + "',[keywords]='" + SqlText(keywords.Text.Trim()) + "',[description]='" + SqlText(description.Text.Trim()) + "',[content]='" + SqlText(content.Value.Trim()) + "',[spic]='" + SqlText(Session["spic"].ToString()) + "',[hot]='" + hot.Checked.ToString() + "',[commend]='" + commend.Checked.ToString() + "',[sj]='" + DateTime.Now.ToString() + "',[admin]='" + SqlText(Session["admin"].ToString()) + "',[looknumber]='0',[sx]='" + SqlText(sx.SelectedItem.Text) + "' where id=" + id + "";
        db.executesql(editpicsql);
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，修改成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='" + HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString()) + "'>&nbsp;返回上一页</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='pic.aspx?action=pic'>返回列表&nbsp;</a></td></tr></table>");
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";

        if (scjt.Checked.ToString() == "True")
        {
            Response.Write("<script>location.href='html.aspx?id=" + id.ToString() + "'</script>");
        }
    }
    #endregion

}
