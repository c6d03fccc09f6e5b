/*
 * Manages a two-level site menu stored in the menu table and rebuilds four JavaScript drop-down
 * menu files from it. Page_Load checks the admin session and the key cookie, then acts on the
 * action query value: it shows the add or edit form, builds the listing HTML, deletes a row, or
 * shifts a top-level row's px value. The add, edit and refresh handlers change or read the table
 * and then call write, which loops over the top-level rows and calls pd and readwrite for each
 * one, appending to four shared string fields before saving them to files. The sortid field
 * carries the parent id into readchildmenu, pd and readwrite, which use it as their attributeid
 * filter. Top-level rows have attributeid 0, and child rows hold their parent's id.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.IO;
using System.Text;

public partial class admin_menu : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    /// <summary>
    /// Parent id shared with readchildmenu, pd and readwrite; callers must set it before each of
    /// those calls. After readsort runs, it holds the last top-level id read.
    /// </summary>
    public int sortid;
    /// <summary>
    /// Accumulates the listing table HTML; readmenu starts it, and each readchildmenu call appends
    /// child rows to it.
    /// </summary>
    public string menutable;
    /// <summary>
    /// Script buffers filled by write and readwrite: js pairs name with url, enjs pairs enname with
    /// url, cnhtmljs pairs name with cnhtmlurl, and enhtmljs pairs enname with enhtmlurl.
    /// </summary>
    public string js;
    public string enjs;
    public string cnhtmljs;
    public string enhtmljs;
    /// <summary>
    /// Set by pd to the string "True" when the current sortid has at least one child row, otherwise
    /// "False".
    /// </summary>
    public string pdz;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only a session with admin set, and an admin_configure value other than "False", gets
        // past this check; anyone else gets an alert and a redirect, and Response.End stops the
        // page.
        if (Session["admin"] == null || Session["admin_configure"].ToString() == "False")
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }
        // When the key cookie value is "no", only a notice box is rendered and none of the actions
        // below run.
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;

        }
      // Each action is checked separately, but the values differ, so at most one branch runs per
      // request.
      if (Request["action"]=="add")
      {
          // readsort appends items rather than replacing them, so it runs only on the first load;
          // otherwise postbacks could add the same entries again.
          if (!IsPostBack) readsort();
        
          addedit.Visible = true;
          edit.Visible = false;
          actionbt.Text = "添加菜单";
      }
      if (Request["action"] == "addchild")
      {
          if (!IsPostBack) readsort();
          // Preselects the parent from the id query value, so add_Click saves the new row with
          // that parent as its attributeid.
          sort.SelectedValue = Request["id"].ToString();
          addedit.Visible = true;
          edit.Visible = false;
      
      }
      if (Request["action"] == "edit")
      {
          if (!IsPostBack) readsort();
          addedit.Visible = true;
          edit.Visible = true;
          add.Visible = false;
          actionbt.Text = "修改菜单";
          // Page_Load runs before the click handlers, so the stored row is loaded only while the
          // name box is empty; on an edit postback the typed values survive until edit_Click reads
          // them.
          if (name.Text.Trim() == "")
          {
              readeditid();
          }
      }
      if (Request["action"] == "menu")
      {
          sx.Visible = true;
          readmenu();
      }
      if (Request["action"] == "del")
      {
          delid();
      }
      if (Request["action"] == "up")
      {
          upmenu();
      }
      if (Request["action"] == "down")
      {
          downmenu();
      }

    }
    //SQL 文本转义
    private string sqltext(string value)
    {
        // Doubles each single quote so the value can sit inside a '...' SQL literal; for example,
        // O'Neil becomes O''Neil.
        return value.Replace("'", "''");
    }
    //SQL 数字参数
    private string sqlid(string value)
    {
        // TryParse leaves n at 0 when parsing fails, so "abc" or "" become "0" and "12" stays
        // "12"; the result is always a plain integer string.
        int n;
        int.TryParse(value, out n);
        return n.ToString();
    }
    //读取菜单大分类
    protected void readsort()
    {
        string sql = "select * from menu where attributeid=0";
        OleDbDataReader sdr = db.readsql(sql);
        // The value "0" stands for top level, which matches the attributeid of parent rows.
        sort.Items.Add(new ListItem("（一级菜单）", "0"));
        while (sdr.Read())
        {
            sort.Items.Add(new ListItem(sdr["name"].ToString(), sdr["id"].ToString()));
            sortid = int.Parse(sdr["id"].ToString());
        }
        sdr.Close();
    }
    //添加菜单
    protected void add_Click(object sender, EventArgs e)
    {
        if(name.Text.Trim()=="")
        {
            Response.Write("<script>alert('菜单名称不能为空！')</script>");
            return;
        }
         if (url.Text.Trim() == "")
         {
             Response.Write("<script>alert('连接地址不能为空！')</script>");
             return;
         }
        // New rows start with px 0; attributeid is taken from the dropdown, so it is 0 for a
        // top-level item or the chosen parent's id.
        string sql = "insert into menu([name],[enname],[url],[cnhtmlurl],[enhtmlurl],[fthtmlurl],[ct],[attributeid],[px])values('" + sqltext(name.Text.Trim()) + "','"+sqltext(enname.Text.Trim())+"','" + sqltext(url.Text.Trim()) + "','" + sqltext(cnhtmlurl.Text.Trim()) + "','" + sqltext(enhtmlurl.Text.Trim()) + "','" + sqltext(ft.Text.Trim()) + "','" + sqltext(ct.SelectedItem.Value.ToString()) + "','" + sqltext(sort.SelectedValue.ToString()) + "','0')";
        // After the insert, write regenerates all four script files, so the new item appears in
        // them right away.
        db.executesql(sql);
        //写菜单
        write();

        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，添加成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='menu.aspx?action=add'>&nbsp;继续添加</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='menu.aspx?action=menu'>返回列表&nbsp;</a></td></tr></table>");
        // Replaces actionbt's text with a script that hides the element named ae.
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    /*
     * 菜单管理，输出菜单下的子菜单页面
     */
    protected void readmenu()
    {
        // Parents are listed by px in descending order, so raising px (the up action) moves a row
        // earlier in the list.
        string sql = "select * from menu where attributeid=0 order by px desc";
        OleDbDataReader sdr = db.readsql(sql);
        menutable = "<table cellpadding='3' class='menucss' cellspacing='0'><tr bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF;' height='22px'><td >菜单中文名称</td><td>菜单英文名称</td><td>连接地址</td><td></td><td></td><td></td><td></td></tr>";
        while(sdr.Read())
        {
            // The up and down links carry the row's current px, which upmenu and downmenu use as
            // their starting value.
            menutable += "<tr bgcolor='#FFFFCC'><td><a href='menu.aspx?action=edit&id=" + sdr["id"].ToString() + "'>" + HttpUtility.HtmlEncode(sdr["name"].ToString()) + "</a></td><td>" + HttpUtility.HtmlEncode(sdr["enname"].ToString()) + "</td><td><a href='" + HttpUtility.HtmlAttributeEncode(sdr["url"].ToString()) + "' target='_blank'>" + HttpUtility.HtmlEncode(sdr["url"].ToString()) + "</a></td><td><a href='menu.aspx?action=addchild&id=" + sdr["id"].ToString() + "'>添加子菜单</a></td><td><a href='menu.aspx?action=edit&id="+sdr["id"].ToString()+"'>编辑</a></td><td><a href='menu.aspx?action=del&id="+sdr["id"].ToString()+"'  onclick=\"return confirm('删除将不可恢复，您确认要删除吗？')\">删除</a></td><td><a href='menu.aspx?action=up&id=" + sdr["id"].ToString() + "&px="+sdr["px"].ToString()+"'>上移</a></td><td><a href='menu.aspx?action=down&id=" + sdr["id"].ToString() + "&px=" + sdr["px"].ToString() + "'>下移</a></td></tr>";
            // Sets sortid before calling readchildmenu, so each parent's children are appended
            // directly beneath its row while the outer reader is still open.
            sortid =int.Parse(sdr["id"].ToString());
            readchildmenu();
        }
        menutable += "</table>";
        menu.Text = menutable;
        sdr.Close();

    }
    /*
     * 菜单管理，输出子菜单
     */
    protected void readchildmenu()
    {
        // sortid is an int, so the concatenated filter is always numeric.
        string sql="select * from menu where attributeid="+sortid+"";
        
        OleDbDataReader sdr=db.readsql(sql);

        while(sdr.Read())
        {
            // Child rows get no add-child or move links, which keeps the tree to two levels.
            menutable +="<tr><td><a href='menu.aspx?action=edit&id="+sdr["id"].ToString()+"'>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;"+HttpUtility.HtmlEncode(sdr["name"].ToString())+"</a></td><td>"+HttpUtility.HtmlEncode(sdr["enname"].ToString())+"</td><td>"+HttpUtility.HtmlEncode(sdr["url"].ToString())+"</td><td></td><td><a href='menu.aspx?action=edit&id="+sdr["id"].ToString()+"'>编辑</a></td><td><a href='menu.aspx?action=del&id="+sdr["id"].ToString()+"' onclick=\"return confirm('删除将不可恢复，您确认要删除吗？')\">删除</a></td></tr>";

        }
        sdr.Close();

    }


    /*
     * 编辑菜单，修改菜单，读取编辑菜单的详细信息
     */
    protected void readeditid()
    {
        // Fills the form from the row whose id comes from the query string, after sqlid reduces
        // that id to an integer.
        string sql="select * from menu where id="+sqlid(Request["id"].ToString())+"";

        OleDbDataReader sdr=db.readsql(sql);
        sdr.Read();
        name.Text=sdr["name"].ToString();
        enname.Text=sdr["enname"].ToString();
        url.Text=sdr["url"].ToString();
        cnhtmlurl.Text=sdr["cnhtmlurl"].ToString();
        enhtmlurl.Text=sdr["enhtmlurl"].ToString();
        ft.Text = sdr["fthtmlurl"].ToString();
        ct.SelectedValue = sdr["ct"].ToString();
        sdr.Close();
    }



 
    /*
     * 删除菜单，父级菜单和子菜单都能删除
     */
    private void delid()
    {
     
        // Deletes only the row with this id; the children of a deleted parent keep their
        // attributeid.
        string sql="delete * from menu where id="+sqlid(Request["id"].ToString())+"";
        db.executesql(sql);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='menu.aspx?action=menu';</script>");
    }

   /*
     * 写菜单，自动更新菜单到menu.js文件
     */
    private void write()
    {
        // Only top-level rows start a menu block; their children are added by readwrite.
        string sql = "select * from menu where attributeid=0";
        OleDbDataReader sdr = db.readsql(sql);

        // Each buffer starts with an opening if block and a mtDropDownSet declaration; the
        // matching closing brace is appended after the loop.
        js = "if (mtDropDown.isSupported()) {\r\n";
        js += "var ms = new mtDropDownSet(mtDropDown.direction.down, 0, 0, mtDropDown.reference.bottomLeft);\r\n";
        js +=  "\r\n";
        enjs+= "\r\n";

        enjs = "if (mtDropDown.isSupported()) {\r\n";
        enjs += "var ms = new mtDropDownSet(mtDropDown.direction.down, 0, 0, mtDropDown.reference.bottomLeft);\r\n";

        cnhtmljs = "if (mtDropDown.isSupported()) {\r\n";
        cnhtmljs += "var ms = new mtDropDownSet(mtDropDown.direction.down, 0, 0, mtDropDown.reference.bottomLeft);\r\n";
        cnhtmljs += "\r\n";

        enhtmljs = "if (mtDropDown.isSupported()) {\r\n";
        enhtmljs += "var ms = new mtDropDownSet(mtDropDown.direction.down, 0, 0, mtDropDown.reference.bottomLeft);\r\n";
        enhtmljs += "\r\n";
        js += "\r\n";
      enjs+= "\r\n";
      cnhtmljs+= "\r\n";
      enhtmljs += "\r\n";
        while (sdr.Read())
        {
            // pd reads sortid, so sortid must be set first; only parents with at least one child
            // get a menuN variable.
            sortid =int.Parse(sdr["id"].ToString());
            pd();
            if (pdz == "True")
            {
                js += "var menu" + sdr["id"].ToString() + " = ms.addMenu(document.getElementById(\"menu" + sdr["id"].ToString() + "\"));\r\n";
                enjs += "var menu" + sdr["id"].ToString() + " = ms.addMenu(document.getElementById(\"menu" + sdr["id"].ToString() + "\"));\r\n";
                cnhtmljs += "var menu" + sdr["id"].ToString() + " = ms.addMenu(document.getElementById(\"menu" + sdr["id"].ToString() + "\"));\r\n";
                enhtmljs += "var menu" + sdr["id"].ToString() + " = ms.addMenu(document.getElementById(\"menu" + sdr["id"].ToString() + "\"));\r\n";
            }
            // readwrite emits one addItem call per child on the same menuN variable. For example,
            // parent 5 with child News at news.aspx produces var menu5 =
            // ms.addMenu(document.getElementById("menu5")); followed by menu5.addItem("
            // &nbsp;&nbsp; News", "news.aspx" );
            sortid = int.Parse(sdr["id"].ToString());
            readwrite();

        }
        // Each buffer ends by rendering all menus and closing the if block opened at the top.
        js += "\t\tmtDropDown.renderAll();\r\n";
        js += "\t}\r\n";

        enjs += "\t\tmtDropDown.renderAll();\r\n";
        enjs += "\t}\r\n";

        cnhtmljs += "\t\tmtDropDown.renderAll();\r\n";
        cnhtmljs += "\t}\r\n";

        enhtmljs += "\t\tmtDropDown.renderAll();\r\n";
        enhtmljs += "\t}\r\n";
        sdr.Close();
        // All four files are written in gb2312 encoding.
        Encoding enc = Encoding.GetEncoding("gb2312");

        // Passing false overwrites any existing file instead of appending to it; the paths are
        // resolved relative to this page's folder.
        StreamWriter sw = new StreamWriter(Server.MapPath("../js/menu.js"), false, enc);//设置写入文件和编码格式
        
        StreamWriter ensw = new StreamWriter(Server.MapPath("../js/enmenu.js"), false, enc);//设置写入文件和编码格式

        StreamWriter cnhtmlsw = new StreamWriter(Server.MapPath("../js/cnhtmlmenu.js"), false, enc);//设置写入文件和编码格式

        StreamWriter enhtmlsw = new StreamWriter(Server.MapPath("../js/enhtmlmenu.js"), false, enc);//设置写入文件和编码格式
       
        sw.Write(js);//写入Sting到流
        sw.Flush();//写入并关闭流
        sw.Close();
        sw.Dispose();//关闭释放文件



        ensw.Write(enjs);//写入Sting到流
        ensw.Flush();//写入并关闭流
        ensw.Close();
        ensw.Dispose();//关闭释放文件

        cnhtmlsw.Write(cnhtmljs);//写入Sting到流
        cnhtmlsw.Flush();//写入并关闭流
        cnhtmlsw.Close();
        cnhtmlsw.Dispose();//关闭释放文件

        enhtmlsw.Write(enhtmljs);//写入Sting到流
        enhtmlsw.Flush();//写入并关闭流
        enhtmlsw.Close();
        enhtmlsw.Dispose();//关闭释放文件

    }
    private void readwrite()
    {
        string sql = "select * from menu where attributeid=" + sortid + "";
        OleDbDataReader sdr = db.readsql(sql);
        while (sdr.Read())
        {
            // Names and URLs are inserted into the JavaScript string literals as stored, with no
            // escaping.
            js += "menu" + sortid + ".addItem(\" &nbsp;&nbsp; " + sdr["name"].ToString() + "\", \"" + sdr["url"].ToString() + "\" );\r\n";
            enjs += "menu" + sortid + ".addItem(\" &nbsp;&nbsp; " + sdr["enname"].ToString() + "\" , \"" + sdr["url"].ToString() + "\" );\r\n";
            cnhtmljs += "menu" + sortid + ".addItem(\" &nbsp;&nbsp; " + sdr["name"].ToString() + "\" , \"" + sdr["cnhtmlurl"].ToString() + "\" );\r\n";
            enhtmljs += "menu" + sortid + ".addItem(\" &nbsp;&nbsp; " + sdr["enname"].ToString() + "\" , \"" + sdr["enhtmlurl"].ToString() + "\" );\r\n";

        }
        // A blank line separates each parent's group of items in the output.
        js += "\r\n";
        enjs += "\r\n";
        cnhtmljs += "\r\n";
        enhtmljs += "\r\n";
        sdr.Close();
    }
    protected void edit_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('菜单名称不能为空！')</script>");
            return;
        }
        if (url.Text.Trim() == "")
        {
            Response.Write("<script>alert('连接地址不能为空！')</script>");
            return;
        }
        // Neither attributeid nor px is updated, so an edited row keeps its parent and its
        // position.
        string sql = "update menu set [name]='" + sqltext(name.Text.Trim()) + "',[enname]='"+sqltext(enname.Text.Trim())+"',[url]='" + sqltext(url.Text.Trim()) + "',[cnhtmlurl]='" + sqltext(cnhtmlurl.Text.Trim()) + "',[fthtmlurl]='" + sqltext(ft.Text.Trim()) + "',[enhtmlurl]='" + sqltext(enhtmlurl.Text.Trim()) + "',[ct]='" + sqltext(ct.SelectedItem.Value.ToString()) + "' where id=" + sqlid(Request["id"].ToString()) + "";
        db.executesql(sql);

        write();
        // The "back" link points at the current URL, which reopens the same edit form.
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，修改成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='" + HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString()) + "'>&nbsp;返回上一页</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='menu.aspx?action=menu'>返回列表&nbsp;</a></td></tr></table>");
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    protected void sx_Click(object sender, EventArgs e)
    {
        // Rebuilds the four files from the current table without changing any rows.
        write();
        Response.Write("<script>alert('刷新成功！')</script>");
    }
    protected void pd()
    {
        string sql="select * from menu where attributeid="+sortid+"";
        OleDbDataReader sdr=db.readsql(sql);
        // Read returns a bool, and its ToString gives "True" or "False", so pdz is "True" exactly
        // when a first child row exists.
        if(sdr.Read().ToString()=="True")
        {
            pdz = "True";
        }
        else
        {
            pdz = "False";
        }
        sdr.Close();
    
    }
    protected void upmenu()
    {

        // AND binds tighter than OR, so this matches top-level rows with px above the given value
        // or any row with px equal to it. Sorted ascending, the first row read has the lowest such
        // px; if the row still has px 3, pxs is 3 and the row is set to 4.
        string sql = "select * from menu where attributeid=0 and px>" + sqlid(Request["px"].ToString()) + " or px=" + sqlid(Request["px"].ToString()) + " order by px asc";

        OleDbDataReader sdr = db.readsql(sql);
        sdr.Read();
        int pxs = int.Parse(sdr["px"].ToString());

        string sql1 = "update menu set px='" + (pxs + 1) + "' where id=" + sqlid(Request["id"].ToString()) + "";
        db.executesql(sql1);
        sdr.Close();
        // Redirects back to the listing, so the new order shows right away.
        Response.Redirect("menu.aspx?action=menu");
    }
    protected void downmenu()
    {
        // This mirrors upmenu with the comparison and sort order reversed; a row with px 3 is read
        // first and set to 2.
        string sql = "select  * from menu where attributeid=0 and px<" + sqlid(Request["px"].ToString()) + " or px=" + sqlid(Request["px"].ToString()) + "  order by px desc";
        
        OleDbDataReader sdr = db.readsql(sql);
        sdr.Read();
        int pxs = int.Parse(sdr["px"].ToString());

        string sql1 = "update menu set px='" + (pxs-1) + "' where id=" + sqlid(Request["id"].ToString()) + "";
        db.executesql(sql1);
        sdr.Close();
        Response.Redirect("menu.aspx?action=menu");

    }



}
