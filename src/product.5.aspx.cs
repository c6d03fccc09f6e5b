/*
 * Serves the admin page for product records, reached only with an admin session that carries the
 * product permission and a "key" cookie whose value is not "no". Page_Load branches on the
 * "action" query value to show the add or edit form, list products a page at a time, delete a
 * product, or list a category together with all of its descendants. Categories live in
 * productsort, where attributeid holds the parent id and 0 marks a root. Recursive walks over that
 * table fill the category dropdown, the tree view and the list's WHERE text, and they share the
 * sortid, i and condition fields. The add and edit buttons save an uploaded picture, optionally
 * pass /UpFile/ image paths in both editors through the watermark helpers, write the row with
 * values escaped by sqltext, and can then redirect to html.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using valtaria;

public class admin_product : System.Web.UI.Page
{
    /// <summary>
    /// Cursor shared by the recursive category walks: each visited id is written here before
    /// recursing, because the child query reads this field, so after a walk it holds the last id
    /// visited and not the starting one.
    /// </summary>
    public int sortid;
    /// <summary>
    /// Page number resolved by readproducttable; it is also used to build the previous and next
    /// links.
    /// </summary>
    public int npage;
    /// <summary>
    /// Indent prefix for dropdown labels, grown by chlid with two full-width spaces per level;
    /// readsort resets it to empty before each root category.
    /// </summary>
    public string i;
    /// <summary>
    /// WHERE text placed before "order by" in the product list query; an empty string lists every
    /// product.
    /// </summary>
    public string condition;
    public string pic;
    protected System.Web.UI.WebControls.Image Image1;
    protected Label actionbt;
    protected CheckBox hot;
    protected CheckBox commend;
    protected DropDownList sort;
    protected Literal sortts;
    protected TextBox name;
    protected TextBox enname;
    protected TextBox keywords;
    protected TextBox enkeywords;
    protected TextBox description;
    protected TextBox endescription;
    protected TextBox model;
    protected TextBox enmodel;
    protected TextBox spec;
    protected TextBox enspec;
    protected TextBox color;
    protected TextBox encolor;
    protected TextBox weight;
    protected TextBox enweight;
    protected TextBox price;
    protected TextBox enprice;
    protected TextBox date;
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected FredCK.FCKeditorV2.FCKeditor encontent;
    protected FileUpload filepic;
    protected CheckBox makewater;
    protected CheckBox html;
    protected TextBox yxpx;
    protected DropDownList kzmb;
    protected Button addproduct;
    protected Button editproduct;
    protected Literal javaaction;
    protected Panel addedit;
    protected TreeView sorttree;
    protected Literal producttable;
    protected Button zk;
    protected Button ss;
    protected Panel product;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    /// <summary>
    /// Helper through which every query, reader, adapter and image operation on this page runs.
    /// </summary>
    database db = new database();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Requires both session entries; the string "False" in admin_product denies access, and
        // the script that is written sends the browser back to adminmain.aspx.
        if (Session["admin"] == null || Session["admin_product"].ToString() == "False")
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            // Ending the response here keeps the rest of Page_Load and the control events from
            // running for a user without permission.
            Response.End();
            return;
        }
        // A "key" cookie equal to "no" replaces the page with a notice table, and none of the
        // actions below run.
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;
        }
        // Runs before any action branch, so the template dropdown already holds its items when
        // readproductid sets kzmb.SelectedValue during an edit.
        readkzmb();
        if (Request["action"] == "add")
        {
            addedit.Visible = true;
            editproduct.Visible = false;
            actionbt.Text = "添加产品";
            readsort();
            // An empty selected value means readsort added no items, so the productsort table has
            // no root categories yet.
            if (sort.SelectedValue.ToString() == "")
            {
                sortts.Text = "<a style='color:#ff0000;font-weight:bold;' href='sort.aspx?action=addproductsort' >提示：您还没有添加分类！点击这里添加分类</a>";
            }
        }
        if (Request["action"] == "product")
        {
            addedit.Visible = false;
            product.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            // An empty condition lists products from every category.
            condition = "";
            readproducttable();
        }
        if (Request["action"] == "edit")
        {
            product.Visible = false;
            addproduct.Visible = false;
            addedit.Visible = true;
            actionbt.Text = "修改产品";
            // On a postback the text boxes keep the user's input from view state, so the record is
            // loaded from the database only while the form is still empty; this keeps typed edits
            // from being overwritten before the save button handler runs.
            if (name.Text == "")
            {
                // readsort must fill the dropdown before readproductid sets sort.SelectedValue,
                // since that value has to match an existing item.
                readsort();
                readproductid();
                makewater.Checked = false;
            }
        }
        if (Request["action"] == "del")
        {
            delproduct();
        }
        // The condition is left unset here; readproducttable builds it from the sortid query value
        // for this action.
        if (Request["action"] == "readpage")
        {
            addedit.Visible = false;
            product.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            readproducttable();
        }
        if (Request["action"] == "productsort")
        {
            addedit.Visible = false;
            product.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            // Starts the filter with the chosen category; readchildsortid then appends every
            // descendant. For example, sortid=3 with children 5 and 7 gives "where sortid=3 or
            // sortid=5  or sortid=7 ".
            condition = "where sortid=" + Request["sortid"] + "";
            // The field must hold the starting id before readchildsortid runs, because that method
            // queries the children of the current sortid; a non-numeric value makes int.Parse
            // throw.
            sortid = int.Parse(Request["sortid"].ToString());
            readchildsortid();
            readproducttable();
        }
    }
    /// <summary>
    /// 读取分类
    /// </summary>
    protected void readsort()
    {
        // On postbacks the items come back from view state, so adding them again would duplicate
        // every category.
        if (IsPostBack) return;
        string sql = "select * from productsort where attributeid=0";
        OleDbDataReader dr = db.readsql(sql);
        while (dr.Read())
        {
            // Item text is "name~enname" and the value is the category id; addproducts and
            // editproducts later split this text on '~' to get both names.
            sort.Items.Add(new ListItem(dr["name"].ToString() + "~" + dr["enname"].ToString(), dr["id"].ToString()));
            sortid = int.Parse(dr["id"].ToString());
            this.i = "";
            chlid();
        }
        dr.Close();
    }
    /// <summary>
    /// 读取子类
    /// </summary>
    protected void chlid()
    {
        // j holds the parent id of the previous row at this level (0 before the first row), and j1
        // holds the indent that row used.
        int j = 0;
        string j1 = "";

        string sql = "select * from productsort where attributeid=" + sortid + "";
        OleDbDataReader dr = db.readsql(sql);
        while (dr.Read())
        {

            // For the first child at a level, its parent id differs from j, so the indent grows by
            // one step; for later siblings the indent is restored from j1. The restore matters
            // because recursing into the previous sibling's children widened the shared field i.
            if (Convert.ToInt32(dr["attributeid"]) != j)
            {
                i = i + "　　";
              
            }
            else
            {
                i = j1;
            }
            sort.Items.Add(new ListItem(i + "|－" + dr["name"].ToString() + "~" + dr["enname"].ToString(), dr["id"].ToString()));
            // sortid is overwritten with this row's id before the recursive call, so the nested
            // query lists this row's children.
            sortid = int.Parse(dr["id"].ToString());
             j= Convert.ToInt32(dr["attributeid"]);
             j1 = i; 
            chlid();
        }
        dr.Close();
    }
    /// <summary>
    /// 读取分类树
    /// </summary>
    protected void readsorttree()
    {
        string sql = "select * from productsort where attributeid=0";
        OleDbDataReader dr = db.readsql(sql);
        // A fixed first node links to the unfiltered list (action=product); root categories follow
        // it, and each has its descendants added by chlidtree.
        TreeNode node = new TreeNode();
        node.Text = "[ 全部新闻 ]";
        node.NavigateUrl = "product.aspx?action=product";
        sorttree.Nodes.Add(node);
        while (dr.Read())
        {
            TreeNode root = new TreeNode();
            root.Text = dr["name"].ToString();
            // Each node links back to this page with action=productsort, so clicking it lists that
            // category together with all of its descendants.
            root.NavigateUrl = "product.aspx?action=productsort&sortid=" + dr["id"].ToString() + "";
            sorttree.Nodes.Add(root);
            sortid = int.Parse(dr["id"].ToString());
            chlidtree(root);
        }
        dr.Close();
    }
    /// <summary>
    /// 读取子树
    /// </summary>
    /// <param name="parenode">树节点</param>
    protected void chlidtree(TreeNode parenode)
    {
        // Reads the children of the category currently in the shared sortid field, which the
        // caller set to this node's id just before the call.
        string sql = "select * from productsort where attributeid=" + sortid + "";
        OleDbDataReader dr = db.readsql(sql);
        while (dr.Read())
        {
            TreeNode root = new TreeNode();
            root.Text = dr["name"].ToString();
            root.NavigateUrl = "product.aspx?action=productsort&sortid=" + dr["id"].ToString() + "";
            parenode.ChildNodes.Add(root);
            sortid = int.Parse(dr["id"].ToString());
            chlidtree(root);
        }
        dr.Close();
    }
    /// <summary>
    /// 读取产品表
    /// </summary>
    protected void readproducttable()
    {
        // This local string shadows the sortid field and holds only the query-string suffix that
        // is carried into every paging link, attribute-encoded.
        string sortid = "";
        if (Request["sortid"] != null)
        {
            sortid = "&sortid=" + HttpUtility.HtmlAttributeEncode(Request["sortid"].ToString()) + "";
        }
        else
        {
            sortid = "";
        }
        // When paging, the filter covers only the exact sortid in the URL, without the descendant
        // "or" terms that the productsort action adds.
        if (Request["action"] == "readpage" && Request["sortid"] != null)
        {
            condition = "where sortid=" + int.Parse(Request["sortid"].ToString()) + "";
        }
        string sql = "select * from product " + condition + " order by id desc";
        DataTable dt = new DataTable();
        dt = db.adaptersql(sql).Tables[0];
        int rowcount = dt.Rows.Count;
        int npagesize = 20;
        // The page count rounds up: 45 rows gives 45/20 = 2, and the remainder 5 adds a page, for
        // 3 pages.
        int npagecount = rowcount / npagesize;
        if (rowcount % npagesize > 0)
            npagecount++;
        this.npage = 1;
        if (Request["action"] == "readpage")
        {
            // The requested page is clamped to the range 1..npagecount, so the previous and next
            // links can point past either end safely. A missing or non-numeric page value makes
            // int.Parse throw.
            if (int.Parse(Request["page"].ToString()) < 1)
            { npage = 1; }
            else if (int.Parse(Request["page"].ToString()) > npagecount)
            { npage = npagecount; }
            else
            { npage = int.Parse(Request["page"].ToString()); }
        }
        // With fewer than 20 rows there is only one page; this also turns the 0 from the clamp
        // into 1 when the list is empty.
        if (rowcount < npagesize)
        { npage = 1; }
        // Example: 45 rows on page 3 gives start 40, and end is cut from 60 down to 45.
        int start = npagesize * (this.npage - 1);
        int end = start + npagesize;
        if (end > rowcount)
            end = rowcount;
        string option = "<select name='sldd' style='width:58' onchange='location.href=this.options[this.selectedIndex].value;'>";
        // The option values run from 0 to npagecount-1; a value below 1 is clamped to page 1 when
        // it arrives with action=readpage.
        for (int j = 0; j < npagecount; j++)
        {
            option = option + "<option value='product.aspx?action=readpage&page=" + j + "" + sortid + "'>" + j + "</option>";
        }
        option = option + "</select>";
        producttable.Text = "<table class=\"adminhtmltable\" cellpadding=\"4\" cellspacing=\"1\" border=\"0\" style=\"background-color: #E0F5FE;\">";
        for (int j = start; j < end; j++)
        {
            // The name appears twice; the second copy is padded and then cut, so it is always
            // exactly 25 characters long. The cnhtml column is shown as is, and the last link asks
            // html.aspx to build the list entry for this id.
            producttable.Text = producttable.Text + "<tr bgcolor=\"#ffffff\" onMouseOver=\"this.className='over'\" onMouseOut=\"this.className='out'\"><td><a href=\"product.aspx?action=edit&id=" + dt.Rows[j]["id"].ToString() + "\">【" + dt.Rows[j]["name"].ToString() + "】" + dt.Rows[j]["name"].ToString().PadRight(100).Remove(25) + "</a></td><td><a href=\"product.aspx?action=edit&id=" + dt.Rows[j]["id"].ToString() + "\">编辑</a></td><td><a href=\"product.aspx?action=del&id=" + dt.Rows[j]["id"].ToString() + "\" onclick=\"return confirm('删除将不可恢复，您真的要删除吗？')\">删除</a></td><td>" + dt.Rows[j]["cnhtml"].ToString() + "</td><td><a href='html.aspx?action=makelistid&table=product&id=" + dt.Rows[j]["id"].ToString() + "'>生成</td></tr>";

        }
        producttable.Text = producttable.Text + "<tr bgcolor=\"#ffffff\"><td>&nbsp&nbsp产品总数：" + rowcount.ToString() + "&nbsp&nbsp&nbsp&nbsp每页显示：" + npagesize.ToString() + "&nbsp&nbsp<a href=\"product.aspx?action=readpage&page=1" + sortid + "\">&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp首页</a><a href=\"product.aspx?action=readpage&page=" + (npage - 1) + "" + sortid + "\">&nbsp&nbsp上一页&nbsp&nbsp</a><a href=\"product.aspx?action=readpage&page=" + (npage + 1) + "" + sortid + "\">&nbsp&nbsp下一页&nbsp&nbsp</a><a href=\"product.aspx?action=readpage&page=" + npagecount + "" + sortid + "\">&nbsp&nbsp尾页&nbsp&nbsp" + option + "</a></td><td></td><td></td><td></td><td></td></tr>";
        producttable.Text = producttable.Text + "</table>";
    }
    /// <summary>
    /// 增加产品按钮
    /// </summary>
    protected void addproduct_Click(object sender, EventArgs e)
    {
        // Only the add path checks these inputs; editproduct_Click saves without them.
        if (sort.SelectedValue.Trim() == "")
        {
            Response.Write("<script>alert('产品分类不能为空！');</script>");
            return;
        }
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('产品名称不能为空！');</script>");
            return;
        }
        addproducts();
        // The html checkbox makes a save end with a script redirect to html.aspx by way of
        // makehtml.
        if (this.html.Checked)
        {
            makehtml();
        }
    }

    /// <summary>
    /// 根据ID查询
    /// </summary>
    protected void readproductid()
    {
        // A missing or non-numeric id makes int.Parse throw; the Read result is not checked, so a
        // matching row is expected to exist.
        string sql = "select * from product where id=" + int.Parse(Request["id"]) + "";
        OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        sort.SelectedValue = dr["sortid"].ToString();
        name.Text = dr["name"].ToString();
        enname.Text = dr["enname"].ToString();
        keywords.Text = dr["keywords"].ToString();
        enkeywords.Text = dr["enkeywords"].ToString();
        description.Text = dr["description"].ToString();
        endescription.Text = dr["endescription"].ToString();
        model.Text = dr["model"].ToString();
        enmodel.Text = dr["enmodel"].ToString();
        spec.Text = dr["spec"].ToString();
        enspec.Text = dr["enspec"].ToString();
        color.Text = dr["color"].ToString();
        encolor.Text = dr["encolor"].ToString();
        weight.Text = dr["weight"].ToString();
        enweight.Text = dr["enweight"].ToString();
        date.Text = dr["date"].ToString();
        price.Text = dr["price"].ToString();
        content.Value = dr["content"].ToString();
        encontent.Value = dr["encontent"].ToString();
        enprice.Text = dr["enprice"].ToString();
        // hot and commend are stored as the text "True" or "False", which is how the add and
        // update statements write them.
        hot.Checked = bool.Parse(dr["hot"].ToString());
        commend.Checked = bool.Parse(dr["commend"].ToString());
        // Keeps the current picture path in the session, so that editproducts writes it back
        // unchanged unless a new file replaces it.
        Session["spic"] = dr["spic"].ToString();
        yxpx.Text = dr["yx"].ToString();
        kzmb.SelectedValue = dr["kzmb"].ToString();
        dr.Close();
    }
    /// <summary>
    /// 编辑产品按钮
    /// </summary>
    protected void editproduct_Click(object sender, EventArgs e)
    {
      
        editproducts();
        if (this.html.Checked)
        {
            makehtml();
        }
    }
    /// <summary>
    /// 删除产品按钮
    /// </summary>
    protected void delproduct()
    {

        // The id is parsed as an integer before it goes into the statement, and the script that
        // follows returns the browser to the product list.
        string sql = "delete  from product where id=" + int.Parse(Request["id"]) + "";
        db.executesql(sql);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='product.aspx?action=product'</script>");
    }
    /// <summary>
    /// 展开按钮
    /// </summary>
    protected void zk_Click(object sender, EventArgs e)
    {
        // Page_Load has already built the tree for the list actions, so it is cleared before being
        // rebuilt and then fully expanded.
        sorttree.Nodes.Clear();
        readsorttree();
        sorttree.ExpandAll();
    }
    /// <summary>
    /// 收缩按钮
    /// </summary>
    protected void ss_Click(object sender, EventArgs e)
    {
        // Clearing first keeps the nodes built in Page_Load from appearing twice before the tree
        // is collapsed.
        sorttree.Nodes.Clear();
        readsorttree();
        sorttree.CollapseAll();
    }
    /// <summary>
    /// 查询子类下所有的列
    /// </summary>
    protected void readchildsortid()
    {
        string sql = "select * from productsort where attributeid=" + sortid + "";
        OleDbDataReader dr = db.readsql(sql);
        while (dr.Read())
        {
            // Depth-first: each child id is appended, and then its own children are appended
            // through the recursion on the shared sortid field.
            condition = condition + " or sortid=" + dr["id"].ToString() + " ";
            sortid = int.Parse(dr["id"].ToString());
            readchildsortid();
        }
        dr.Close();
    }

    protected void addproducts()
    {
        string spic = "";
        // Reads the comma-separated settings row named picwater. Item 0 turns the makepic step on,
        // item 3 allows watermarks, and item 4 picks the text watermark over the picture one, each
        // when it equals "True".
        string sql1 = "select * from data where name='picwater'";
        OleDbDataReader dr1 = db.readsql(sql1);
        dr1.Read();
        string fddt = dr1["values"].ToString().Split(',')[0];
        string fddt1 = dr1["values"].ToString().Split(',')[3];
        string fddt2 = dr1["values"].ToString().Split(',')[4];
        dr1.Close();
        if (filepic.FileName.ToString() != "")
        {
            string fileType;
            // The extension is the text after the last dot, and the check is case-sensitive, so
            // only gif, GIF, jpg and JPG pass. A rejected file returns before the insert, so
            // nothing is saved.
            fileType = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (fileType != "gif" && fileType != "GIF" && fileType != "jpg" && fileType != "JPG")
            {
                Response.Write("<script>alert('上传失败，系统只能上传gif jpg 格式图片')</script>");
                return;
            }
            DateTime dt = System.DateTime.Now;
            // The saved file is named with the current time down to the second, plus the original
            // extension.
            String dtname = dt.ToString("yyyyMMddHHmmss");
            filepic.PostedFile.SaveAs(Server.MapPath("../UpFile/" + dtname + "." + fileType));
            filepic.Dispose();
            spic = "/UpFile/" + dtname + "." + fileType;
            if (fddt == "True")
            {
                // When makepic is enabled, the stored path is whatever db.makepic returns for the
                // saved file, instead of the raw upload path.
                spic = db.makepic("/UpFile/" + dtname + "." + fileType);
            }
        }
        //加载水印
        if (makewater.Checked.ToString() == "True" && fddt1 == "True")
        {
            // Matches "/UpFile/", the shortest run of non-space characters, then a dot and three
            // letters, ignoring case, such as "/UpFile/a.jpg". Each match is replaced everywhere
            // in the editor text by the path the watermark helper returns.
            Regex reg = new Regex(@"(/UpFile/)([\S\t]*?)(\.[a-z]{3})", RegexOptions.IgnoreCase);
            MatchCollection mc = reg.Matches(this.content.Value);
            foreach (Match mn in mc)
            {
                try
                {
                    if (fddt2 == "True")
                    {
                        this.content.Value = this.content.Value.Replace(mn.Value.ToString(), db.makewaterfont(mn.Value.ToString()));
                    }
                    else
                    {
                        this.content.Value = this.content.Value.Replace(mn.Value.ToString(), db.makewaterpic(mn.Value.ToString()));
                    }
                }
                catch { }
            }
            Regex reg1 = new Regex(@"(/UpFile/)([\S\t]*?)(\.[a-z]{3})", RegexOptions.IgnoreCase);
            MatchCollection mc1 = reg1.Matches(this.encontent.Value);
            foreach (Match mn in mc1)
            {
                try
                {
                    if (fddt2 == "True")
                    {
                        this.encontent.Value = this.encontent.Value.Replace(mn.Value.ToString(), db.makewaterfont(mn.Value.ToString()));
                    }
                    else
                    {
                        this.encontent.Value = this.encontent.Value.Replace(mn.Value.ToString(), db.makewaterpic(mn.Value.ToString()));
                    }
                }
                catch { }
            }
        }
        string sql = "insert into product([sortname],[ensortname],[sortid],[name],[enname],[keywords],[enkeywords],[description],[endescription],[spic],[model],[enmodel],[spec],[enspec],[color],[encolor],[weight],[enweight],[price],[enprice],[date],[content],[encontent],[hot],[commend],[sj],[admin],[looknumber],[cnhtml],[enhtml],[yx],[kzmb])values('" + sqltext(sort.SelectedItem.Text.Trim().Replace("|－", "").Split('~')[0].ToString().Replace("~", "")) + "','" + sqltext(sort.SelectedItem.Text.Trim().Replace("|－", "").Split('~')[1].ToString().Replace("~", "")) + "','" + sqltext(sort.SelectedValue.Trim()) + "','" + sqltext(name.Text.Trim()) + "','" + sqltext(enname.Text.Trim()) + "','" + sqltext(keywords.Text.Trim()) + "','" + sqltext(enkeywords.Text.Trim()) + "','" + sqltext(description.Text.Trim()) + "','" + sqltext(endescription.Text.Trim()) + "','" + sqltext(spic) + "','" + sqltext(model.Text.Trim()) + "','" + sqltext(enmodel.Text.Trim()) + "','" + sqltext(spec.Text.Trim()) + "','" + sqltext(enspec.Text.Trim()) + "','" + sqltext(color.Text.Trim()) + "','" + sqltext(encolor.Text.Trim()) + "','" + sqltext(weight.Text.Trim()) + "','" + sqltext(enweight.Text.Trim()) + "','" + sqltext(price.Text.Trim()) + "','" + sqltext(enprice.Text.Trim()) + "','" + sqltext(date.Text.Trim()) + "','" + sqltext(content.Value.Trim()) + "','" + sqltext(encontent.Value.Trim()) + "','" + hot.Checked.ToString() + "','" + commend.Checked.ToString() + "','" + DateTime.Now.ToString() + "','" + sqltext(Session["admin"].ToString()) + "','0','×','×','" + sqltext(yxpx.Text) + "','"+sqltext(kzmb.SelectedValue.ToString())+"')";
        
        
        
        db.executesql(sql);
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，添加成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='product.aspx?action=add'>&nbsp;继续添加</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='product.aspx?action=product'>返回列表&nbsp;</a></td></tr></table>");
        // Replaces the form heading with a script that hides the element with id ae, leaving the
        // confirmation table just written.
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    protected void editproducts()
    {
        string sql1 = "select * from data where name='picwater'";
        OleDbDataReader dr1 = db.readsql(sql1);
        dr1.Read();
        string fddt = dr1["values"].ToString().Split(',')[0];
        string fddt1 = dr1["values"].ToString().Split(',')[3];
        string fddt2 = dr1["values"].ToString().Split(',')[4];
        dr1.Close();
        if (filepic.FileName.ToString() != "")
        {
            string fileType;
            fileType = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (fileType != "gif" && fileType != "GIF" && fileType != "jpg" && fileType != "JPG")
            {
                Response.Write("<script>alert('上传失败，系统只能上传gif jpg 格式图片')</script>");
                return;
            }
            DateTime dt = System.DateTime.Now;
            String dtname = dt.ToString("yyyyMMddHHmmss");
            filepic.PostedFile.SaveAs(Server.MapPath("../UpFile/" + dtname + "." + fileType));
            filepic.Dispose();
            // The new picture path goes into the session slot that readproductid filled, so the
            // update below always reads the picture from Session["spic"].
            Session["spic"] = "/UpFile/" + dtname + "." + fileType;
            if (fddt == "True")
            {
                Session["spic"] = db.makepic("/UpFile/" + dtname + "." + fileType);
            }
        }
        //加载水印
        if (makewater.Checked.ToString() == "True" && fddt1 == "True")
        {
            Regex reg = new Regex(@"(/UpFile/)([\S\t]*?)(\.[a-z]{3})", RegexOptions.IgnoreCase);
            MatchCollection mc = reg.Matches(this.content.Value);
            foreach (Match mn in mc)
            {
                try
                {
                    if (fddt2 == "True")
                    {
                        this.content.Value = this.content.Value.Replace(mn.Value.ToString(), db.makewaterfont(mn.Value.ToString()));
                    }
                    else
                    {
                        this.content.Value = this.content.Value.Replace(mn.Value.ToString(), db.makewaterpic(mn.Value.ToString()));
                    }
                }
                catch { }
            }
            Regex reg1 = new Regex(@"(/UpFile/)([\S\t]*?)(\.[a-z]{3})", RegexOptions.IgnoreCase);
            MatchCollection mc1 = reg1.Matches(this.encontent.Value);
            foreach (Match mn in mc1)
            {
                try
                {
                    if (fddt2 == "True")
                    {
                        this.encontent.Value = this.encontent.Value.Replace(mn.Value.ToString(), db.makewaterfont(mn.Value.ToString()));
                    }
                    else
                    {
                        this.encontent.Value = this.encontent.Value.Replace(mn.Value.ToString(), db.makewaterpic(mn.Value.ToString()));
                    }
                }
                catch { }
            }
        }
        // Same label split and escaping as the insert; the update also resets looknumber to 0,
        // sets both html columns back to ×, and stamps sj and admin again.
        string sql = "update product set [sortname]='" + sqltext(sort.SelectedItem.Text.Trim().Replace("|－", "").Split('~')[0].ToString().Replace("~", "")) + "',[ensortname]='" + sqltext(sort.SelectedItem.Text.Trim().Replace("|－", "").Split('~')[1].ToString().Replace("~", "")) + "',[sortid]='" + sqltext(sort.SelectedValue.Trim()) + "',[name]='" + sqltext(name.Text.Trim()) + "',[enname]='" + sqltext(enname.Text.Trim()) + "',[keywords]='" + sqltext(keywords.Text.Trim()) + "',[enkeywords]='" + sqltext(enkeywords.Text.Trim()) + "',[description]='" + sqltext(description.Text.Trim()) + "',[endescription]='" + sqltext(endescription.Text.Trim()) + "',[spic]='" + sqltext(Session["spic"].ToString()) + "',[model]='" + sqltext(model.Text.Trim()) + "',[enmodel]='" + sqltext(enmodel.Text.Trim()) + "',[spec]='" + sqltext(spec.Text.Trim()) + "',[enspec]='" + sqltext(enspec.Text.Trim()) + "',[color]='" + sqltext(color.Text.Trim()) + "',[encolor]='" + sqltext(encolor.Text.Trim()) + "',[weight]='" + sqltext(weight.Text.Trim()) + "',[enweight]='" + sqltext(enweight.Text.Trim()) + "',[price]='" + sqltext(price.Text.Trim()) + "',[enprice]='" + sqltext(enprice.Text.Trim()) + "',[date]='" + sqltext(date.Text.Trim()) + "',[content]='" + sqltext(content.Value.Trim()) + "',[encontent]='" + sqltext(encontent.Value.Trim()) + "',[hot]='" + hot.Checked.ToString() + "',[commend]='" + commend.Checked.ToString() + "',[sj]='" + DateTime.Now.ToString() + "',[admin]='" + sqltext(Session["admin"].ToString()) + "',[looknumber]='0',[cnhtml]='×',[enhtml]='×',[yx]='" + sqltext(yxpx.Text) + "',[kzmb]='"+sqltext(kzmb.SelectedValue.ToString())+"' where id=" + int.Parse(Request["id"]) + "";
      
        db.executesql(sql);
        // The "return" link points at the current URL, attribute-encoded, so it reopens this edit
        // form.
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，修改成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='" + HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString()) + "'>&nbsp;返回上一页</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='product.aspx?action=product'>返回列表&nbsp;</a></td></tr></table>");
        this.actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    protected void makehtml()
    {
        string id;
        OleDbDataReader dr;
        string sortid;
        // After an add there is no id in the request, so the newest row by id is taken, which is
        // the product that was just inserted.
        if (Request["id"] == null)
        {
            string sql = "select  top 1 * from product order by id desc";
            dr = db.readsql(sql);
            dr.Read();
            id = dr["id"].ToString();
            sortid = dr["sortid"].ToString();
            dr.Close();
        }
        else
        {
            id = Request["id"];
            string sql = "select * from product where id=" + int.Parse(Request["id"]) + " order by id desc";
            OleDbDataReader dr1 = db.readsql(sql);
            dr1.Read();
            sortid = dr1["sortid"].ToString();
            dr1.Close();
        }
        // Sends the browser to html.aspx with this product's category and id.
        Response.Write("<script>window.location.href='html.aspx?action=makeid&table=product&sortid=" + sortid + "&id=" + id + "';</script>");
    }
    protected void readkzmb()
    {
        // Runs only on the first load, so the items restored from view state are not added a
        // second time.
        if (IsPostBack) return;
        string sql = "select * from kztemplet order by id";
        OleDbDataReader dr = db.readsql(sql);
        // The first choice has an empty value, and that empty value is what gets stored when the
        // default template is kept.
        kzmb.Items.Add(new ListItem("系统默认", "")); 
        while (dr.Read())
        {
            // Item text is the template name and the value is its url, which is stored in the
            // product's kzmb column.
            kzmb.Items.Add(new ListItem(dr["name"].ToString(), dr["url"].ToString()));
            
        }
        dr.Close();
    }
    /// <summary>
    /// SQL文本转义
    /// </summary>
    protected string sqltext(string value)
    {
        // A null input becomes an empty string, so the statement text still gets a valid empty
        // literal.
        if (value == null)
        {
            return "";
        }
        // Doubling single quotes keeps a value inside its quoted SQL literal; for example, O'Neil
        // becomes O''Neil.
        return value.Replace("'", "''");
    }
}
