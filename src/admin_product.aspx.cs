/*
 * Administers one admin's product records in an ASP.NET Web Forms page, running OleDb SQL through
 * the data helper. Page_Load checks the session login and power flag. Query-string flags then pick
 * what to show: the add/edit form with a category dropdown, the category tree with a paged product
 * table, or a delete. The dropdown and tree come from recursive walks over f_s_sort that share the
 * sortid field as their cursor. The product list reads the condition field, which Page_Load and
 * readchildsortid build first. The add and edit handlers read the admin's f_s_config settings,
 * save an optional uploaded picture, optionally process images in the two rich-text bodies, and
 * run SQL assembled with safesql and safeid.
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
using System.Text.RegularExpressions;

public class admin_product : System.Web.UI.Page
{
    /// <summary>
    /// Shared cursor for the recursive category walks: each call sets it to the row id before
    /// recursing, so after a walk it holds the last id visited; the add path in Page_Load sets it
    /// before readchildsortid.
    /// </summary>
    public int sortid;
    /// <summary>
    /// Current page number chosen by readproducttable, clamped to the computed page range.
    /// </summary>
    public int npage;
    /// <summary>
    /// Indent prefix for dropdown entries, carried between recursive chlid calls; readsort resets
    /// it to empty before each top-level category.
    /// </summary>
    public string i;
    /// <summary>
    /// SQL tail (where/order by) appended to the product select in readproducttable; when left
    /// unset it adds nothing to the query.
    /// </summary>
    public string condition;
    public string pic;
    protected Image Image1;
    protected Label actionbt;
    protected CheckBox hot;
    protected CheckBox commend;
    protected DropDownList sort;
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
    /// <summary>
    /// Rich-text editors for the Chinese and English bodies; their Value is HTML that the add and
    /// edit handlers scan for img tags.
    /// </summary>
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected FredCK.FCKeditorV2.FCKeditor encontent;
    protected FileUpload filepic;
    protected CheckBox makewater;
    protected Button addproduct;
    protected Button editproduct;
    protected Literal javaaction;
    protected Panel addedit;
    protected TreeView sorttree;
    protected Literal producttable;
    protected Button zk;
    protected Button ss;
    protected Panel product;
    protected HtmlForm form1;
    /// <summary>
    /// Data helper whose readsql, adaptersql and executesql run the SQL strings built on this page.
    /// </summary>
    valtaria.database data = new valtaria.database();
    ralbelia.dalvinex dalvinex = new ralbelia.dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
         // When dalvinex.readurl of the request host returns the loopback URL, a notice is written
         // and the rest of Page_Load is skipped.
         if (this.dalvinex.readurl("http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "http://127.0.0.1/")
        {
            Response.Write("验权失败！请购买正式版本：http://fs.example");
            Response.Write("<br />");
            return;
        }

        if ((this.dalvinex.readurl("http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "http://127.0.0.1/")) 
        {
            Response.Write("<script>window.alert('验权失败！请购买正式版本：http://fs.example');</script>");
            Response.Write("<!-- " + this.Session["Admin"].ToString() + " -->");
        }

        // A missing or empty Admin session value sends the parent window to login.aspx; every
        // later query uses this value as the owner filter, so nothing below runs without it.
        if (Session["Admin"] == null || Session["Admin"].ToString() == "")
        {
            Response.Write("<script>window.alert('请先登录！');</script>");
            Response.Write("<script> parent.window.location.href='login.aspx'; </script>");
            return;
        }

        // Points the editor's user-files path at a per-admin folder under /software/Temporaryimg/.
        Session["FCKeditor:UserFilesPath"] = "/software/Temporaryimg/" + Session["Admin"].ToString() + "/";

        // A power value of "0" blocks product management; a missing power value is treated like a
        // missing login.
        if (Session["Admin"] != null && Session["power"] != null)
        {
            if (Session["power"].ToString() == "0")
            {
                Response.Write("<script>window.alert('没有管理产品的权限！');</script>");
                return;
            }
        }
        else
        {
            Response.Write("<script>window.alert('请先登录！');</script>");
            Response.Write("<script> parent.window.location.href='login.aspx'; </script>");
            return;
        }

        // The flags below are checked independently, so a request carrying several of them runs
        // each matching branch in this order.
        if (Request["tj"] == "tj1")
        {
            this.addedit.Visible = true;
            this.editproduct.Visible = false;
            this.actionbt.Text = "添加产品";
            this.readsort();
        }

        // quit=quit1 returns to the list of this admin's products, newest id first.
        if (Request["quit"] == "quit1")
        {
            this.addedit.Visible = false;
            this.product.Visible = true;
            this.readsorttree();
            this.sorttree.CollapseAll();
            this.condition = "where user = '" + this.Session["Admin"].ToString() + "' order by id desc";
            this.readproducttable();
        }

        //处理修改
        if (Request["edit"] == "edit1")
        {

            // Edit mode hides the Add button and the list and shows the form; on the save postback
            // the query string still carries edit=edit1, so this branch runs again before the
            // click handler.
            this.product.Visible = false;
            this.addproduct.Visible = false;
            this.addedit.Visible = true;
            this.actionbt.Text = "修改产品";
            // The form is filled from the database only while the name box is empty, that is on
            // first display; on the save postback the name box holds the posted value, so the
            // user's edits are not overwritten.
            if (name.Text == "") 
            {
                this.readsort();
                this.readproductid();
                this.makewater.Checked = false;
            }
        }

        // Deletion runs straight from the query string; the id goes through safeid and the delete
        // is limited to this admin's rows.
        if(Request["del"] == "del1")
        {
            this.delproduct();
        }

        // show=show1 is the target of the pager links; condition is not set here, so the select
        // has no where clause.
        if (Request["show"] == "show1")
        {
            addedit.Visible = false;
            this.product.Visible = true;
            this.readsorttree();
            this.sorttree.CollapseAll();
            this.readproducttable();
        }

        // add=add1 comes from a tree node link and lists products in category id and all of its
        // descendants.
        if (Request["add"] == "add1")
        {
            addedit.Visible = false;
            this.product.Visible = true;
            this.readsorttree();
            this.sorttree.CollapseAll();
            // safeid keeps the id numeric inside the SQL; int.Parse on the next line throws for a
            // missing or non-numeric id.
            this.condition = "where user = '" + this.Session["Admin"].ToString() + "' and sort_id = " + this.safeid(Request["id"]) + "";
            sortid = int.Parse(Request["id"].ToString());
            // readchildsortid starts from sortid and appends an or-clause for each descendant
            // category before the table is read.
            this.readchildsortid();
            readproducttable();
        }
    }

    /// <summary>
    /// Doubles each single quote so the value stays inside a quoted SQL literal, e.g. it's becomes
    /// it''s; null becomes an empty string.
    /// </summary>
    protected string safesql(string value)
    {
        if (value == null)
        {
            return "";
        }
        return value.Replace("'", "''");
    }

    /// <summary>
    /// Returns the integer as text when value parses, else "0"; int.TryParse accepts surrounding
    /// whitespace and a sign, so " -5 " gives "-5" and "12abc" gives "0".
    /// </summary>
    protected string safeid(string value)
    {
        int id;
        if (int.TryParse(value, out id))
        {
            return id.ToString();
        }
        return "0";
    }

    /// <summary>
    /// Fills the category dropdown with this admin's top-level product categories, each followed
    /// depth-first by its descendants from chlid; item text is name~enname and the value is the id.
    /// </summary>
    protected void readsort()
    {
        string sql = "select * from  f_s_sort where parentid=0 and type='product' and user = '" + this.Session["Admin"].ToString() + "'";

        OleDbDataReader reader = this.data.readsql(sql);
        while (reader.Read())
        {
            sort.Items.Add(new ListItem(reader["name"].ToString() + "~" + reader["enname"].ToString(), reader["id"].ToString()));
            sortid = int.Parse(reader["id"].ToString());
            i = "";
            this.chlid();
        }
        reader.Close();
    }


    /// <summary>
    /// Adds the children of the category in sortid, recursing into each child before its next
    /// sibling. Example: under top category 5, the first child has parentid 5 while j is 0, so i
    /// grows from empty to one full-width space; j then becomes 5, so later siblings reset i to the
    /// saved q and line up with the first, while grandchildren, visited with fresh j and q, get one
    /// more space.
    /// </summary>
    protected void chlid()
    {
        string q = "";

        int j = 0;
        string sql = "select * from f_s_sort where type='product' and user = '" + this.Session["Admin"].ToString() + "' and parentid=" + sortid + "";

        OleDbDataReader reader = this.data.readsql(sql);
        while (reader.Read())
        {
            if (int.Parse(reader["parentid"].ToString()) == j) { i = q; }
            else { i = i + "　"; }
            sort.Items.Add(new ListItem(i + "└" + reader["name"].ToString() + "~" + reader["enname"].ToString(), reader["id"].ToString()));
            sortid = int.Parse(reader["id"].ToString());
            j = int.Parse(reader["parentid"].ToString());
            // Saves this level's prefix, because the recursive call below extends the shared field
            // i.
            q = i;
            this.chlid();
        }
        reader.Close();
    }
    /// <summary>
    /// Rebuilds the category tree: a label node that does not navigate, then each top-level
    /// category as a sibling of that label with its descendants beneath; every category node links
    /// back to this page with add=add1 and its id.
    /// </summary>
    protected void readsorttree()
    {
        string sql = "select * from f_s_sort where parentid = 0 and type='product' and user = '" + this.Session["Admin"].ToString() + "'";
        OleDbDataReader reader = this.data.readsql(sql);
        TreeNode node0 = new TreeNode();
        node0.Text = "产品分类";
        node0.NavigateUrl = "javascript:;";
        this.sorttree.Nodes.Add(node0);
        while (reader.Read())
        {
            TreeNode node = new TreeNode();
            node.Text = reader["name"].ToString();
            node.NavigateUrl = "admin_product.aspx?add=add1&id=" + reader["id"].ToString()+"";
            this.sorttree.Nodes.Add(node);
            sortid = int.Parse(reader["id"].ToString());
            this.chlidtree(node);
        }
        reader.Close();
    }


    /// <summary>
    /// Adds the child categories of sortid under parenode depth-first, using sortid as the shared
    /// cursor in the same way as chlid.
    /// </summary>
    protected void chlidtree(TreeNode parenode)
    {
        string sql = "select * from f_s_sort where type='product' and user = '" + this.Session["Admin"].ToString() + "' and parentid=" + sortid + "";

        OleDbDataReader reader = this.data.readsql(sql);
        while (reader.Read())
        {
            TreeNode node = new TreeNode();
            node.Text = reader["name"].ToString();
            node.NavigateUrl = "admin_product.aspx?add=add1&id=" + reader["id"].ToString()+"";
            parenode.ChildNodes.Add(node);
            sortid = int.Parse(reader["id"].ToString());
            this.chlidtree(node);
        }
        reader.Close();
    }

    /// <summary>
    /// Renders the matching rows as an HTML table, 20 per page, with pager links that come back
    /// through show=show1.
    /// </summary>
    protected void readproducttable()
    {
        string sql = "select * from f_s_product " + condition + "";

        DataTable dt = new DataTable();
        dt = this.data.adaptersql(sql).Tables[0];
        int rcount = dt.Rows.Count;
        int pagesize = 20;
        // Integer division counts full pages, and one is added whenever at least one full page
        // exists; 45 rows gives 45 / 20 = 2, then 3 pages.
        int pagecount = rcount / pagesize;


        if (rcount / pagesize > 0)
        {
            pagecount = pagecount + 1;
        }

        npage = 1;
        // The requested page pa is clamped to 1..pagecount; int.Parse throws if pa is missing or
        // not a number.
        if (Request["page"] == "page1")
        {
            if (int.Parse(Request["pa"].ToString()) < 1)
            {
                npage = 1;
            }
            else if (int.Parse(Request["pa"].ToString()) > pagecount)
            {
                npage = pagecount;
            }
            else
            {
                npage = int.Parse(Request["pa"].ToString());
            }
        }

        // With fewer than 20 rows only page 1 is used; this also covers zero rows, where pagecount
        // is 0.
        if (rcount < pagesize)
        {
            npage = 1;
        }

        // Row range for the page: with 45 rows and page 3, topid is 40 and count is min(60, 45) =
        // 45, so rows 40 to 44 are shown.
        int topid = pagesize * (npage - 1);
        int count = topid + pagesize;
        if (count > rcount)
        {
            count = rcount;
        }

        string pages = "<a href='?show=show1&page=page1&pa=1'>首页</a> ";
        // Numbered links run from 0 to pagecount - 1; a pa of 0 is clamped to page 1 above.
        for (int j = 0; j < pagecount; j++)
        {
            pages = pages + "<a href='?show=show1&page=page1&pa=" + j + "'>" + j + "</a> ";
        }
        pages += " ";

        producttable.Text = "<table width='100%' border='0' cellpadding='3' cellspacing='1' bgcolor='#CCCCCC'><tr bgcolor='#F0F0F0'><td align='center'>编号</td><td align='center'>产品名称</td><td align='center'>操作</td></tr>";
        for (int i = topid; i < count; i++)
        {
            // Names are padded to 100 characters and then cut at 25, so every cell shows exactly
            // 25 characters whatever the stored length.
            producttable.Text = producttable.Text + "<tr bgcolor='#FFFFFF'><td align='center'>" + dt.Rows[i]["id"].ToString()
                + "</td><td><a href='../Detailed.aspx?id=" + dt.Rows[i]["id"].ToString()
                + "' target='_blank'>" + dt.Rows[i]["name"].ToString().PadRight(100).Remove(25)
                + "</a></td><td align='center'><a href='?edit=edit1&id=" + dt.Rows[i]["id"].ToString()
                + "'>[修改]</a> <a href='javascript:;' onClick=\"if(confirm('确认删除?')){location.href='?del=del1&id=" + dt.Rows[i]["id"].ToString()
                + "'}\">[删除]</a></td></tr>";
        }
        // The previous and next links can point to 0 or past the last page; the clamp above maps
        // those to the first or last page.
        producttable.Text = producttable.Text + "<tr bgcolor='#FFFFFF'><td colspan='3' align='center'>共" + rcount.ToString()
            + "条记录 每页" + pagesize.ToString()
            + "条 <a href='?show=show1&page=page1&pa=" + (npage - 1)
            + "'>上一页</a> <a href='?show=show1&page=page1&pa=" + (npage + 1)
            + "'>下一页</a> 共" + pagecount
            + "页 " + pages
            + "</td></tr>";
        producttable.Text += "</table>";
    }

    /// <summary>
    /// Requires a selected category and a non-blank name before inserting.
    /// </summary>
    protected void addproduct_Click(object sender, EventArgs e)
    {
        if (sort.SelectedValue.Trim() == "")
        {
            Response.Write("<script> window.alert('请选择产品添加到那个分类！'); </script>");
            return;
        }

        if (name.Text.Trim() == "")
        {
            Response.Write("<script> window.alert('请输入产品名称！'); </script>");
            return;
        }

        addproducts();
    }

    // 查找产品
    protected void readproductid()
    {
        // Loads the product named by the id query value, limited to this admin's rows, into the
        // form controls; if no row matches, reading the columns below throws.
        string sql = "select * from f_s_product where user = '" + this.Session["Admin"].ToString() + "' and id=" + this.safeid(Request["id"]) + "";
        OleDbDataReader reader = this.data.readsql(sql);
        reader.Read();
        sort.SelectedValue = reader["sort_id"].ToString();
        name.Text = reader["name"].ToString();
        enname.Text = reader["enname"].ToString();
        keywords.Text = reader["keywords"].ToString();
        enkeywords.Text = reader["enkeywords"].ToString();
        description.Text = reader["description"].ToString();
        endescription.Text = reader["endescription"].ToString();
        model.Text = reader["model"].ToString();
        enmodel.Text = reader["enmodel"].ToString();
        spec.Text = reader["spec"].ToString();
        enspec.Text = reader["enspec"].ToString();
        color.Text = reader["color"].ToString();
        encolor.Text = reader["encolor"].ToString();
        weight.Text = reader["weight"].ToString();
        enweight.Text = reader["enweight"].ToString();
        date.Text = reader["date"].ToString();
        price.Text = reader["price"].ToString();
        content.Value = reader["content"].ToString();
        encontent.Value = reader["encontent"].ToString();
        enprice.Text = reader["enprice"].ToString();
        // hot and commend are stored as the text True or False, written by Boolean.ToString in the
        // add and edit handlers, which bool.Parse reads back.
        hot.Checked = bool.Parse(reader["hot"].ToString());
        commend.Checked = bool.Parse(reader["commend"].ToString());
        // Keeps the current picture path in session so editproducts can write it back unchanged
        // when no new file is uploaded.
        this.Session["pic"] = reader["pic"].ToString();
        reader.Close();
    }

    // 修改保存数据按钮
    protected void editproduct_Click(object sender, EventArgs e)
    {
        // The id of the row to update comes from the query string the edit form was opened with.
        this.editproducts();
    }

    protected void delproduct()
    {
        string sql = "delete from f_s_product where user = '" + this.Session["Admin"].ToString() + "' and id=" + this.safeid(Request["id"]) + "";
        data.executesql(sql);
        Response.Write("<script> window.alert('删除成功！'); </script>");
        // After the delete, the parent window is sent to admin.aspx.
        Response.Write("<script> parent.window.location.href='admin.aspx'; </script>");
    }

    protected void zk_Click(object sender, EventArgs e)
    {
        // readsorttree only appends nodes, so the tree is cleared first to avoid a second copy; zk
        // expands the rebuilt tree and ss collapses it.
        this.sorttree.Nodes.Clear();
        this.readsorttree();
        this.sorttree.ExpandAll();
    }

    protected void ss_Click(object sender, EventArgs e)
    {
        this.sorttree.Nodes.Clear();
        this.readsorttree();
        this.sorttree.CollapseAll();
    }


    // 处理子栏目的产品
    protected void readchildsortid()
    {
        // Appends "or sort_id = id" for each descendant of sortid, depth-first; for category 3
        // with children 7 and 9 and a grandchild 12 under 7, the condition ends with or sort_id =
        // 7 or sort_id = 12 or sort_id = 9.
        string strsql = "select * from f_s_sort where parentid = " + sortid + "";
        OleDbDataReader reader = this.data.readsql(strsql);
        while (reader.Read())
        {
            condition = condition + " or sort_id = " + reader["id"].ToString() + " ";
            sortid = int.Parse(reader["id"].ToString());
            this.readchildsortid();
        }
        reader.Close();
    }

    // 添加产品
    protected void addproducts()
    {
        // Picture path stored with the product; it stays empty when no file is uploaded.
        string string5 = "";
        // Reads this admin's config row: the first picset field turns on makepic for the upload,
        // waterset field 3 turns on content-image processing, and field 4 chooses makewaterfont
        // over makewaterpic; a value with fewer comma-separated fields than these indexes throws.
        string sql = "select * from f_s_config where user = '" + this.Session["Admin"].ToString() + "'";
        OleDbDataReader reader = this.data.readsql(sql);
        reader.Read();
        string makesmall = reader["picset"].ToString().Split(',')[0];
        string watercontent = reader["waterset"].ToString().Split(',')[3];
        string waterfont = reader["waterset"].ToString().Split(',')[4];
        reader.Close();
        if (filepic.FileName.ToString() != "")
        {
            // The extension is the text after the last dot, compared case-sensitively, so
            // photo.JPG is rejected; a name with no dot yields the whole name as the extension.
            string hz = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (hz != "jpg" && hz != "gif" && hz != "png" && hz != "bmp")
            {
                Response.Write("<script>window.alert('只能上传jpg、gif、png、bmp格式的图片！');</script>"); return;
            }
            // The saved file is named admin_timestamp.ext under /software/Temporaryimg/, where the
            // timestamp is 14 digits to the second.
            string string2 = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            // 保存文件
            this.filepic.PostedFile.SaveAs(Server.MapPath("/software/Temporaryimg/" + this.Session["Admin"].ToString() + "_" + string2) + "." + hz);
            filepic.Dispose();

            string5 = "/software/Temporaryimg/" + this.Session["Admin"].ToString() + "_" + string2 + "." + hz;

            // When the first picset field is 1, the stored path becomes whatever makepic returns
            // for the saved file.
            if (makesmall == "1")
            {
                string5 = data.makepic("/software/Temporaryimg/"
                    + this.Session["Admin"].ToString()
                    + "_"
                    + string2
                    + "."
                    + hz);
            }
        }

        // Images in the two rich-text bodies are processed only when the watermark box is ticked
        // and waterset field 3 is 1.
        if (makewater.Checked == true)
        {
            if (watercontent == "1")
            {
                //处理内容的图片
                Regex reg = new Regex(@"<img[^>]+src\s*=\s*?[""']?([^""'>\s]*)", RegexOptions.IgnoreCase);
                // The regex matches from <img up to the end of the src value. m.Value is that
                // whole matched text, not only the captured src, and it is appended to a backslash
                // path plus the admin name to form both the text replaced and the helper's
                // argument. Matches come from the body as it was before the loop, so replacements
                // do not change which tags are visited.
                foreach (Match m in reg.Matches(content.Value))
                {
                    // An exception for one image is swallowed, leaving that text as it was, and
                    // the loop moves on to the next match.
                    try
                    {
                        if (waterfont == "1")
                        {
                            content.Value = content.Value.Replace(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString(), data.makewaterfont(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString()));
                        }
                        else
                            content.Value = content.Value.Replace(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString(), data.makewaterpic(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString()));
                    }
                    catch
                    {
                    }
                }

                // 处理英文内容的图片
                Regex enreg = new Regex(@"<img[^>]+src\s*=\s*?[""']?([^""'>\s]*)", RegexOptions.IgnoreCase);
                // Same processing for the English body.
                foreach (Match m in enreg.Matches(encontent.Value))
                {
                    try
                    {
                        if (waterfont == "1")
                        {
                            encontent.Value = encontent.Value.Replace(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString(), data.makewaterfont(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString()));
                        }
                        else
                            encontent.Value = encontent.Value.Replace(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString(), data.makewaterpic(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString()));
                    }
                    catch
                    {
                    }
                }
            }
        }

        // Values follow the same order as these columns; every value, including sort_id, is
        // written as a quoted literal.
        string sql1 = "insert into f_s_product(sortname,ensortname,sort_id,name,enname,keywords,enkeywords,description,endescription,pic,model,enmodel,spec,enspec,color,encolor,weight,enweight,price,enprice,date,content,encontent,hot,commend,posttime,user,adder)";
        sql1 = sql1 + "values('";
        // Dropdown text is turned back into names by trimming, dropping the full-width indent
        // spaces, splitting on ~ and removing └; an item shown as └Name~EnName gives sortname Name
        // and ensortname EnName.
        sql1 = sql1 + safesql(sort.SelectedItem.Text.Trim().Replace("　", "").Split('~')[0].ToString().Replace("└", ""));
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(sort.SelectedItem.Text.Trim().Replace("　", "").Split('~')[1].ToString().Replace("└", ""));
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(sort.SelectedValue.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(name.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(enname.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(keywords.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(enkeywords.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(description.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(endescription.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(string5);
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(model.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(enmodel.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(spec.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(enspec.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(color.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(encolor.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(weight.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(enweight.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(price.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(enprice.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(date.Text.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(content.Value.Trim());
        sql1 = sql1 + "','";
        sql1 = sql1 + safesql(encontent.Value.Trim());
        sql1 = sql1 + "','";
        // hot and commend are written as True or False, the form that readproductid parses back.
        sql1 = sql1 + hot.Checked.ToString();
        sql1 = sql1 + "','";
        sql1 = sql1 + commend.Checked.ToString();
        sql1 = sql1 + "','";
        // posttime uses the server's current culture format; user and adder both get the session
        // admin.
        sql1 = sql1 + System.DateTime.Now.ToString();
        sql1 = sql1 + "','";
        sql1 = sql1 + this.Session["Admin"].ToString();
        sql1 = sql1 + "','";
        sql1 = sql1 + this.Session["Admin"].ToString();
        sql1 = sql1 + "')";
        data.executesql(sql1);
        // After the insert the page shows a notice and resets the form heading.
        Response.Write("<script>window.alert('正在添加中！不要关闭属性窗口');</script>");
        actionbt.Text = "添加产品";
    }

    /// <summary>
    /// Updates the product named by the id query value from the form. It uses the same config
    /// reads, upload handling and content-image processing as addproducts, except that the picture
    /// path goes to Session["pic"].
    /// </summary>
    protected void editproducts()
    {
        string sql = "select * from f_s_config where user = '" + this.Session["Admin"].ToString() + "'";
        OleDbDataReader reader = this.data.readsql(sql);
        reader.Read();
        string makesmall = reader["picset"].ToString().Split(',')[0];
        string watercontent = reader["waterset"].ToString().Split(',')[3];
        string waterfont = reader["waterset"].ToString().Split(',')[4];
        reader.Close();

        if (filepic.FileName.ToString() != "")
        {
            string string2 = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (string2 != "jpg" && string2 != "gif" && string2 != "png" && string2 != "bmp")
            {
                Response.Write("<script>window.alert('只能上传jpg、gif、png、bmp格式的图片！');</script>"); return;
            }
            string string1 = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            this.filepic.PostedFile.SaveAs(Server.MapPath("/software/Temporaryimg/" + this.Session["Admin"].ToString() + "_" + string1) + "." + string2);
            filepic.Dispose();
            // A new upload replaces the path readproductid put in session; otherwise the loaded
            // path is written back unchanged.
            this.Session["pic"] = "/software/Temporaryimg/" + this.Session["Admin"].ToString() + "_" + string1 + "." + string2;
            if (makesmall == "1")
            {
                this.Session["pic"] = data.makepic("/software/Temporaryimg/"
                    + this.Session["Admin"].ToString()
                    + "_"
                    + string1
                    + "."
                    + string2);
            }
        }

        if (makewater.Checked == true)
        {
            if (watercontent == "1")
            {
                //处理内容的图片
                Regex reg = new Regex(@"<img[^>]+src\s*=\s*?[""']?([^""'>\s]*)", RegexOptions.IgnoreCase);
                foreach (Match m in reg.Matches(content.Value))
                {
                    try
                    {
                        if (waterfont == "1")
                        {
                            content.Value = content.Value.Replace(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString(), data.makewaterfont(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString()));
                        }
                        else
                            content.Value = content.Value.Replace(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString(), data.makewaterpic(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString()));

                    }
                    catch
                    {
                    }
                }

                // 处理英文内容的图片
                Regex enreg = new Regex(@"<img[^>]+src\s*=\s*?[""']?([^""'>\s]*)", RegexOptions.IgnoreCase);
                foreach (Match m in enreg.Matches(encontent.Value))
                {
                    try
                    {
                        if (waterfont == "1")
                        {
                            encontent.Value = encontent.Value.Replace(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString(), data.makewaterfont(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString()));
                        }
                        else
                        {
                            encontent.Value = encontent.Value.Replace(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString(), data.makewaterpic(@"\software\Temporaryimg\" + this.Session["Admin"].ToString() + m.Value.ToString()));

                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        // The pieces alternate between SQL text and escaped values and are joined by
        // string.Concat; the where clause limits the update to this admin's row with the
        // safeid-filtered id.
        string[] str33 = { "update f_s_product  set sortname='",
                             safesql(sort.SelectedItem.Text.Trim().Replace("　", "").Split('~')[0].ToString().Replace("└", "")),
                             "',ensortname='",
                             safesql(sort.SelectedItem.Text.Trim().Replace("　", "").Split('~')[1].ToString().Replace("└", "")),
                             "',sort_id='",
                             safesql(sort.SelectedValue.Trim()),
                             "',name='",
                             safesql(name.Text.Trim()),
                             "',enname='",
                             safesql(enname.Text.Trim()),
                             "',keywords='",
                             safesql(keywords.Text.Trim()),
                             "',enkeywords='",
                             safesql(enkeywords.Text.Trim()),
                             "',description='",
                             safesql(description.Text.Trim()),
                             "',endescription='",
                             safesql(endescription.Text.Trim()),
                             "',pic='",
                             safesql(this.Session["pic"].ToString()),
                             "',model='",
                             safesql(model.Text.Trim()),
                             "',enmodel='",
                             safesql(enmodel.Text.Trim()),
                             "',spec='",
                             safesql(spec.Text.Trim()),
                             "',enspec='",
                             safesql(enspec.Text.Trim()),
                             "',color='",
                             safesql(color.Text.Trim()),
                             "',encolor='",
                             safesql(encolor.Text.Trim()),
                             "',weight='",
                             safesql(weight.Text.Trim()),
                             "',enweight='",
                             safesql(enweight.Text.Trim()),
                             "',price='",
                             safesql(price.Text.Trim()),
                             "',enprice='",
                             safesql(enprice.Text.Trim()),
                             "',date='",
                             safesql(date.Text.Trim()),
                             "',content='",
                             safesql(content.Value.Trim()),
                             "',encontent='",
                             safesql(encontent.Value.Trim()),
                             "',hot='",
                             hot.Checked.ToString(),
                             "',commend='",
                             commend.Checked.ToString(),
                             "',posttime='",
                             System.DateTime.Now.ToString(),
                             "',user='",
                             this.Session["Admin"].ToString(),
                             "',adder='",
                             this.Session["Admin"].ToString(),
                             "' where user = '",
                             this.Session["Admin"].ToString(),
                             "' and id=",
                             safeid(Request["id"]),
                             ""
        };
        string string4 =string.Concat(str33);

        this.data.executesql(string4);

        // JavaScriptStringEncode keeps the current URL valid inside the quoted script string that
        // reloads the parent window.
        Response.Write("<script> window.alert('正在修改中！请不要关闭本窗口');parent.window.location.href='" +HttpUtility.JavaScriptStringEncode(System.Web.HttpContext.Current.Request.Url.ToString())+ "'; </script>");
        actionbt.Text = "修改产品";
    }

}
