/*
 * Lets the logged-in admin manage job postings. Page_Load first checks a remote licence answer and
 * the session admin, then picks a branch from the action query value: list, search, delete, or
 * show the add/edit form. Listing builds a category tree and an HTML table of up to 1000 job rows,
 * 20 per page. Search widens the where clause with every descendant category. The category
 * dropdown and tree are filled by recursive methods that share the sortid field (and i for
 * dropdown prefixes), so each level sets sortid just before descending. The add and edit handlers
 * may save an uploaded image, then build SQL text with strings passed through sqlsafe and numbers
 * through sqlint, filtering on ownadmin.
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
using valtaria;
using ralbelia;
/// <summary>
/// Implementing IRequiresSessionState gives the page the Session state that every branch reads the
/// admin name from.
/// </summary>
public class admin_job : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.WebControls.Image Image1;
    protected System.Web.UI.WebControls.Label actionbt;
    protected System.Web.UI.WebControls.CheckBox hot;
    protected System.Web.UI.WebControls.CheckBox commend;
    protected System.Web.UI.WebControls.DropDownList sort;
    protected System.Web.UI.WebControls.TextBox name;
    protected System.Web.UI.WebControls.TextBox enname;
    protected System.Web.UI.WebControls.TextBox keywords;
    protected System.Web.UI.WebControls.TextBox enkeywords;
    protected System.Web.UI.WebControls.TextBox description;
    protected System.Web.UI.WebControls.TextBox endescription;
    protected System.Web.UI.WebControls.TextBox number;
    protected System.Web.UI.WebControls.TextBox ennumber;
    protected System.Web.UI.WebControls.TextBox address;
    protected System.Web.UI.WebControls.TextBox enaddress;
    protected System.Web.UI.WebControls.TextBox play;
    protected System.Web.UI.WebControls.TextBox enplay;
    protected System.Web.UI.WebControls.TextBox date;
    protected System.Web.UI.WebControls.TextBox endate;
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected FredCK.FCKeditorV2.FCKeditor encontent;
    protected System.Web.UI.WebControls.FileUpload filepic;
    protected System.Web.UI.WebControls.Button addjob;
    protected System.Web.UI.WebControls.Button editjob;
    protected System.Web.UI.WebControls.Literal javaaction;
    protected System.Web.UI.WebControls.Panel addedit;
    protected System.Web.UI.WebControls.TreeView sorttree;
    protected System.Web.UI.WebControls.Literal jobtable;
    protected System.Web.UI.WebControls.Button zk;
    protected System.Web.UI.WebControls.Button ss;
    protected System.Web.UI.WebControls.Panel job;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    /// <summary>
    /// Both helper instances are created per page request, since ASP.NET builds a new page object
    /// for each request.
    /// </summary>
    database db = new database();
    dalvinex dns = new dalvinex();
    /// <summary>
    /// Typed view of the request's profile, cast from Context.Profile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return ((System.Web.Profile.DefaultProfile)(this.Context.Profile)); }
    }

    protected HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }
    /// <summary>
    /// Shared across the recursive category walks: each walk stores the current row's sortid here
    /// right before recursing, and the next query reads it.
    /// </summary>
    public int sortid;
    public int npage;
    /// <summary>
    /// Indent prefix shared by readsort and chlid. It holds the prefix of the most recently added
    /// dropdown item, which may belong to a deeper level once a recursive call returns.
    /// </summary>
    public string i;
    /// <summary>
    /// Where clause text, starting with a space, that readjobtable appends after "from job".
    /// </summary>
    public string condition;   
    public string pic;   

    /// <summary>
    /// Doubles each single quote so the value stays inside a quoted SQL literal; for example O'Neil
    /// becomes O''Neil. Null becomes the empty string.
    /// </summary>
    private static string sqlsafe(string value)
    {
        if (value == null)
        { return ""; }
        return value.Replace("'", "''");
    }

    /// <summary>
    /// int.TryParse leaves result at 0 on failure, so missing or non-numeric input such as "12a"
    /// becomes 0 in the SQL.
    /// </summary>
    private static int sqlint(string value)
    {
        int result;
        int.TryParse(value, out result);
        return result;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
     // The same remote check runs twice, and each answer is compared separately. "false" sends the
     // browser to the OEM login and stops the page; "expire" only warns, and processing continues.
     if (dns.readurl("http://www.licence-check.example/readsoft.ashx?soft=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "false")
     {
        Response.Write("<Script language=JavaScript>self.location='/oemlogin.aspx'</Script>");
        Response.Write("软件未授权！");
        return;
     }
     if (dns.readurl("http://www.licence-check.example/readsoft.ashx?soft=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "expire")
     {
        Response.Write("<Script language=JavaScript>alert('软件授权即将到期！')</Script>");
        Response.Write("<div align=\"center\">" + Session["admin"].ToString() + " 的软件授权即将到期！</div>");
     }
     // Without a non-empty admin name in Session, the parent frame is sent to the login page and
     // nothing else is rendered.
     if (Session["admin"] == null || Session["admin"].ToString() == "")
     {
        Response.Write("<Script language=JavaScript>self.parent.location='/admin/login.aspx'</Script>");
        Response.Write("页面超时,返回重新登录！<a href=\"/admin/login.aspx\">返回</a>");
        return;
     }
     // Default picture folder for this admin. It is set on every load, including postbacks, and
     // Page_Load runs before button click handlers. So editjobs writes this folder path into
     // picpath when no file is uploaded.
     Session["aoshuopicurl"] = "/userdata/" + Session["admin"].ToString() + "/image/";
    if (Session["admin"] != null)
        {
          // The admin name equal to this literal gets only the end message, and no job actions
          // run.
          if (Session["admin"].ToString() != "valvorix")
             {
     if (Request["action"] == "search")
      {
        addedit.Visible = false;
        job.Visible = true;
        readsorttree();
        sorttree.CollapseAll();
        // The search starts from jobs whose pid equals textsearch (0 if missing or invalid).
        // readchildsortid then appends an or-term for each descendant of the sortid query value.
        condition = " where ownadmin='"+sqlsafe(Session["admin"].ToString())+"' and pid="+sqlint(Request["textsearch"])+"";
        sortid = int.Parse(Request["sortid"].ToString());
        readchildsortid();
        readjobtable();
       }
     else if (Request["action"] == "del")
      { deljob(); }
     else if (Request["action"] == "readjob")
     {
        addedit.Visible = false;
        job.Visible = true;
        readsorttree();
        sorttree.CollapseAll();
        condition = " where ownadmin='"+sqlsafe(Session["admin"].ToString())+"' ";
        readjobtable();
     }
     else if (Request["action"] == "add") 
     {
        addedit.Visible = true;
        editjob.Visible = false;
        actionbt.Text = "添加职位";
        readsort();
     }
     else if (Request["action"] == "edit")
     {
       job.Visible = false;
       addjob.Visible = false;
       addedit.Visible = true;
       actionbt.Text = "修改职位";
       // On an edit postback the name box already carries the posted text, so the record is not
       // reloaded. This keeps the user's changes from being overwritten before editjob_Click runs.
       if (name.Text == "")
       {
        // readsort must run first so that readjobid can select the record's sortid among the
        // dropdown items.
        readsort();
        readjobid();
       }
     }
       else if (Request["action"] == "nextadd")
       {
        addedit.Visible = false;
        job.Visible = true;
        readsorttree();
        sorttree.CollapseAll();
        condition = " where ownadmin='"+sqlsafe(Session["admin"].ToString())+"' ";
        readjobtable();
        }
             }
          else
             {
                Response.Write("<div align=\"center\"><br><br>演示结束,<a href=\"/admin/index.aspx\">返回</a>");
                return;
             }
        }
     else
    {
    Response.Write("<Script language=JavaScript>self.parent.location='/admin/login.aspx'</Script>");
    Response.Write("页面超时,返回重新登录！<a href=\"/admin/login.aspx\">返回</a>");
     return;
    }
   }
  

    /// <summary>
    /// Adds each top-level category (pid=0) as "name~path" with its sortid as the value, then calls
    /// chlid with an empty prefix to add its descendants right below it.
    /// </summary>
    protected void readsort()
     {
        string sb = "select * from jobsort where ownadmin='"+sqlsafe(Session["admin"].ToString())+"' and pid=0";
        OleDbDataReader reader = db.readsql(sb);
        while (reader.Read())
             {             
                sort.Items.Add(new ListItem(reader["sortname"].ToString() + "~" + reader["sortpath"].ToString(), reader["sortid"].ToString()));
                sortid = int.Parse(reader["sortid"].ToString());
                i="";
                chlid();     
             }
             reader.Close();
     }
 

    /// <summary>
    /// Depth-first walk of the children of sortid. A row whose depath equals the previous sibling's
    /// depath (or 0 for the first row) reuses that sibling's prefix; otherwise one "|" is added to
    /// i. The local row keeps this level's prefix because each recursive call overwrites i and
    /// sortid. Each level keeps its reader open while deeper levels open their own.
    /// </summary>
    protected void chlid()
    {
    int l=0;
        string row="";
        string sql = "select * from jobsort where ownadmin='"+sqlsafe(Session["admin"].ToString())+"' and pid=" + sortid + "";
     OleDbDataReader reader = db.readsql(sql);

		while (reader.Read()) 
		{
        if (int.Parse(reader["depath"].ToString()) == l)
         {
          i = row;
         }
        else
         {
          i = i + "|";
         }
   	    sort.Items.Add(new ListItem(i+"|―"+reader["sortname"].ToString()+"~"+reader["sortpath"].ToString(),reader["sortid"].ToString()));
        sortid=int.Parse(reader["sortid"].ToString());
        l=int.Parse(reader["depath"].ToString());
        row=i;
		chlid();
        } 
reader.Close();
    }

    /// <summary>
    /// The "职位分类" heading node and the top-level categories are all added at root level, so
    /// categories sit beside the heading, not under it. chlidtree then attaches each category's
    /// descendants. Links point to jobsort.aspx searches by sortid.
    /// </summary>
    protected void readsorttree()
    {
        string sb = "select * from jobsort where ownadmin='"+sqlsafe(Session["admin"].ToString())+"' and pid=0";
        OleDbDataReader reader = db.readsql(sb);
        TreeNode tre = new TreeNode();
        tre.Text = "职位分类";
        tre.NavigateUrl = "#";
        sorttree.Nodes.Add(tre);
        
        while (reader.Read()) 
              {
               TreeNode tr = new TreeNode();
               tr.Text = reader["sortname"].ToString();
               tr.NavigateUrl = "jobsort.aspx?action=search&textsearch="+reader["sortid"].ToString()+"";
               sorttree.Nodes.Add(tr);
               sortid = int.Parse(reader["sortid"].ToString());
               chlidtree(tr);
                 }
        reader.Close();
    }

    /// <summary>
    /// Same recursion pattern as chlid: sortid is set to the child row just before descending, and
    /// the outer reader was already opened with the earlier value.
    /// </summary>
    protected void chlidtree(TreeNode parenode)
    {
        string sql = "select * from jobsort where ownadmin='"+sqlsafe(Session["admin"].ToString())+"' and pid=" + sortid + "";
        OleDbDataReader reader = db.readsql(sql);
      
        while (reader.Read())
         {
        TreeNode tre = new TreeNode();
            tre.Text=reader["sortname"].ToString();
            tre.NavigateUrl = "jobsort.aspx?action=search&textsearch="+reader["sortid"].ToString()+"";
        parenode.ChildNodes.Add(tre);
        sortid = int.Parse(reader["sortid"].ToString());
        chlidtree(tre);
         }
        reader.Close();
    }

    /// <summary>
    /// Loads up to 1000 matching rows into a DataTable and slices one page from them. For 45 rows:
    /// 45/20 = 2 with remainder 5, so 3 pages; page 3 covers indexes 40 up to 60, clamped to 45.
    /// </summary>
    protected void readjobtable()
    {
    
    string sql = @"select top 1000 * from job"+condition+" order by sortid,orders";
     DataTable spage = new DataTable();
     spage = db.adaptersql(sql).Tables[0];
     int spagenums = spage.Rows.Count;
     int pagesize = 20;//每页记录数
     int pagenums = spagenums / pagesize;//设置总页数
     if (spagenums % pagesize > 0)
      { pagenums++; }//当有余数时多出一页
     npage = 1;
     if (Request["action"] == "next")
     {
        // Out-of-range page requests are clamped: page=0 becomes 1, and page=5 with 3 pages
        // becomes 3.
        if (int.Parse(Request["page"].ToString()) < 1)
        { npage = 1; }
        else if (int.Parse(Request["page"].ToString()) > pagenums)
        { npage = pagenums; }
        else
        {
            npage = int.Parse(Request["page"].ToString());
        }                                                  
      }
     // With zero rows pagenums is 0, and the clamp could set npage to 0, giving a start of -20.
     // Forcing page 1 for any count below 20 keeps start at 0.
     if (spagenums < pagesize)
      { npage = 1; }
     int startspage = pagesize * (npage - 1);//扣除当前页的数据
     int endspage = startspage + pagesize;
     if (endspage > spagenums)
      { endspage = spagenums; }

     string links="";
     for (int i2 = 0; i2 < pagenums; i2++)
      {
         links += " <a href=job.aspx?action=next&page=" + i2 + ">" + i2 + "</a> ";
      }
     links += " ";
     jobtable.Text = "<table width=\"100%\"  border=\"0\" cellspacing=\"1\" cellpadding=\"4\">";
     for (int i3 = startspage; i3 < endspage; i3++)
         {
             // Cells are HTML-encoded and the id attribute-encoded. The date is padded to 100
             // characters before Remove(25), so short dates don't throw, and the cell keeps at
             // most the first 25 characters.
             jobtable.Text = jobtable.Text+"<tr><td width=\"20%\"align=\"center\">"+HttpUtility.HtmlEncode(spage.Rows[i3]["sortname"].ToString())+"</td><td width=\"35%\"align=\"center\">"+HttpUtility.HtmlEncode(spage.Rows[i3]["name"].ToString())+"</td><td width=\"25%\"align=\"center\">"+HttpUtility.HtmlEncode(spage.Rows[i3]["date"].ToString().PadRight(100).Remove(25))+"</td><td width=\"20%\"align=\"center\"><a href=\"/admin/job.aspx?action=edit&id="+HttpUtility.HtmlAttributeEncode(spage.Rows[i3]["id"].ToString())+"\">修改</a> <a href=\"/admin/job.aspx?action=del&id="+HttpUtility.HtmlAttributeEncode(spage.Rows[i3]["id"].ToString())+"\" onClick=\"return confirm('确定删除信息?')\">删除</a></td></tr>";
            }
        // The previous/next links use npage-1 and npage+1 with no bounds check here; the clamp
        // above handles them on the next request.
        jobtable.Text = jobtable.Text + "<tr><td colspan=\"4\" align=\"center\">共 " + spagenums + " 条记录 每页 " + pagesize + " 条 <a href=\"job.aspx?action=next&page=" + (npage - 1) + "\">上一页</a> <a href=\"job.aspx?action=next&page=" + (npage + 1) + "\">下一页</a> 共 " + pagenums + " 页 " + links + "</td></tr>";
        jobtable.Text += "</table>";
    }   
 
    /// <summary>
    /// Both checks send the browser back without saving when no category is selected or the name is
    /// blank.
    /// </summary>
    protected void addjob_Click(object sender, EventArgs e)
    {
      if (sort.SelectedValue.Trim() == "")
        {
            Response.Write("<Script language=JavaScript>self.history.back()</Script>");
            return;
        }
        else if (name.Text.Trim() == "")
        {
            Response.Write("<Script language=JavaScript>self.history.back()</Script>");
            return;
        }
       else
      {
      addjobs();
      }
    }

 /// <summary>
 /// Loads the job whose id is in the query string (0 if invalid), but only if its ownadmin is the
 /// session admin. The hot and commend columns must read as True or False for bool.Parse. The
 /// sortname is kept in Session.
 /// </summary>
 protected void readjobid()
    {
      string sb="select * from job where ownadmin='"+sqlsafe(Session["admin"].ToString())+"' and id="+sqlint(Request["id"])+"";
      OleDbDataReader reader=db.readsql(sb);      
      reader.Read();     
      sort.SelectedValue=reader["sortid"].ToString();
      name.Text=reader["name"].ToString();
      enname.Text = reader["enname"].ToString();
      keywords.Text = reader["keywords"].ToString();
      enkeywords.Text = reader["enkeywords"].ToString();
      description.Text = reader["description"].ToString();
      endescription.Text = reader["endescription"].ToString() ;
      number.Text = reader["number"].ToString();
      ennumber.Text = reader["ennumber"].ToString();
      address.Text=reader["address"].ToString();
      enaddress.Text = reader["enaddress"].ToString();
      play.Text = reader["play"].ToString();
      enplay.Text = reader["enplay"].ToString();
      date.Text=reader["date"].ToString();
      endate.Text = reader["endate"].ToString();
      content.Value = reader["content"].ToString() ;
      encontent.Value = reader["encontent"].ToString();
      hot.Checked=bool.Parse(reader["hot"].ToString());
      commend.Checked=bool.Parse(reader["commend"].ToString());
      Session["sortname"]=reader["sortname"].ToString();   
      reader.Close();
    }
  protected void editjob_Click(object sender,EventArgs e)
  {
    editjobs();
  }
  protected void deljob()
  {
    // The delete only removes a row that has both the requested id and the session admin as
    // ownadmin, so another admin's id matches nothing.
    string sql="delete from job where ownadmin='"+sqlsafe(Session["admin"].ToString())+"' and id="+sqlint(Request["id"])+"";
    db.executesql(sql);
    Response.Write("<Script language=JavaScript>self.parent.location='/admin/index.aspx'</Script>");
    Response.Write("删除成功！");
}
/// <summary>
/// The tree is cleared before rebuilding because readsorttree only adds nodes. Without the clear,
/// each click would duplicate the tree.
/// </summary>
protected void zk_Click(object sender,EventArgs e)
{
   sorttree.Nodes.Clear();
   readsorttree();  
  sorttree.ExpandAll();
}

protected void ss_Click(object sender,EventArgs e)
{ 
   sorttree.Nodes.Clear();
   readsorttree();
   sorttree.CollapseAll(); 
}
 
    /// <summary>
    /// Appends " or pid=N " for every descendant of sortid, depth first. For example, children 7
    /// and 9 of category 5, with 8 under 7, give " or pid=7 or pid=8 or pid=9".
    /// </summary>
    protected void readchildsortid()
    {
    string sql = "select * from jobsort where ownadmin='"+sqlsafe(Session["admin"].ToString())+"' and pid=" + sortid + "";
     OleDbDataReader reader = db.readsql(sql);
		while (reader.Read()) 
		 {		
        condition = condition + " or pid="+reader["sortid"].ToString()+" ";
        sortid = int.Parse(reader["sortid"].ToString());
		readchildsortid();
        
         } 
        reader.Close();  
        
    }
 
    /// <summary>
    /// Reads the admin's config row, whose jobpic text must have at least five comma-separated
    /// parts because index 4 is read. The first part decides whether the saved image goes through
    /// makepic.
    /// </summary>
    protected void addjobs()
  {   
     string a="";
     string fileext="";
     string filetime="";
     string sb = @"select * from config where ownadmin='"+sqlsafe(Session["admin"].ToString())+"'";
     OleDbDataReader reader = db.readsql(sb);
     reader.Read();
    
     string jpic=reader["jobpic"].ToString().Split(',')[0];
     string jthumpic=reader["jobpic"].ToString().Split(',')[3];
     string jsgpic=reader["jobpic"].ToString().Split(',')[4];
    
   reader.Close();
  if (filepic.FileName.ToString() != "")
      {
       // The extension is the text after the last dot and is compared case-sensitively, so
       // "photo.JPG" is rejected. A name with no dot makes LastIndexOf return -1, so the whole
       // name is treated as the extension.
       fileext=filepic.FileName.Substring(filepic.FileName.LastIndexOf(".")+1);
       if (fileext != "jpg" && fileext != "gif" && fileext != "png" && fileext != "bmp")
       {
          Response.Write("请勿上传非法图片文件！");
          return;
       }
         DateTime now = DateTime.Now;
         // The file is named from the current time to the second with a 12-hour hh field, in the
         // admin's /userdata image folder.
         filetime = now.ToString("yyyyMMddhhmmss");
       filepic.PostedFile.SaveAs(Server.MapPath("/userdata/"+Session["admin"].ToString() + @"/image/" + filetime)+"."+fileext);
    filepic.Dispose();
       a="/userdata/"+Session["admin"].ToString() + @"/image/" + filetime+"."+fileext;
   if (jpic == "valvorix")
     {
      a=db.makepic("/userdata/"+Session["admin"].ToString() + @"/image/" + filetime+"."+fileext);
     }
       }
  
    // The dropdown text has "|" and spaces removed, then is split on "~": "Sales~path" stores
    // sortname "Sales" and sortpath "path". The checkbox values are inserted unquoted as True or
    // False. The download column gets the current time, and both admin columns get the session
    // admin.
    string w = @"insert into job (sortname,sortpath,sortid,name,enname,keywords,enkeywords,description,endescription,number,ennumber,address,enaddress,play,enplay,endate,date,content,encontent,picpath,hot,commend,download,ownadmin,addadmin) values ('" + sqlsafe(sort.SelectedItem.Text.Trim().Replace("|", "").Split('~')[0].ToString().Replace(" ","")) + @"','" + sqlsafe(sort.SelectedItem.Text.Trim().Replace("|", "").Split('~')[1].ToString().Replace(" ","")) + @"'," + sqlint(sort.SelectedValue.Trim()) + @",'" + sqlsafe(name.Text.Trim()) + @"','" + sqlsafe(enname.Text.Trim()) + @"','" + sqlsafe(keywords.Text.Trim()) + @"','" + sqlsafe(enkeywords.Text.Trim()) + @"','" + sqlsafe(description.Text.Trim()) + @"','" + sqlsafe(endescription.Text.Trim()) + @"','" + sqlsafe(number.Text.Trim()) + @"','" + sqlsafe(ennumber.Text.Trim()) + @"','" + sqlsafe(address.Text.Trim()) + @"','" + sqlsafe(enaddress.Text.Trim()) + @"','" + sqlsafe(play.Text.Trim()) + @"','" + sqlsafe(enplay.Text.Trim()) + @"','" + sqlsafe(endate.Text.Trim()) + @"','" + sqlsafe(date.Text.Trim()) + @"','" + sqlsafe(content.Value.Trim()) + @"','" + sqlsafe(encontent.Value.Trim()) + @"','" + sqlsafe(a) + @"',"+hot.Checked+","+commend.Checked+",'" + DateTime.Now.ToString() + @"','" + sqlsafe(Session["admin"].ToString()) + @"','" + sqlsafe(Session["admin"].ToString()) + @"')";
    db.executesql(w);
    // The script moves the browser to a fresh job.aspx request, so the success label set next only
    // shows if the script does not run.
    Response.Write("<Script language=JavaScript>self.location='job.aspx?valvorix=add'</Script>");
      actionbt.Text="添加成功！";     
    }

 /// <summary>
 /// Same config read, extension check and file save as addjobs. Here the stored picture path goes
 /// through Session["aoshuopicurl"], and a plain upload is recorded as "image/name.ext", without
 /// the leading /userdata folder.
 /// </summary>
 protected void editjobs()
   {
     string fileext="";
     string filetime="";
 string sb="select * from config where ownadmin='"+sqlsafe(Session["admin"].ToString())+"'";
     OleDbDataReader reader=db.readsql(sb);
     reader.Read();
     string jpic=reader["jobpic"].ToString().Split(',')[0];
     string jthumpic=reader["jobpic"].ToString().Split(',')[3];
     string jsgpic=reader["jobpic"].ToString().Split(',')[4];
     reader.Close();

  if (filepic.FileName.ToString() != "")
      {
       fileext=filepic.FileName.Substring(filepic.FileName.LastIndexOf(".")+1);
       if (fileext != "jpg" && fileext != "gif" && fileext != "png" && fileext != "bmp")
       {
          Response.Write("请勿上传非法图片文件！");
          return;
       }
        
         DateTime now = DateTime.Now;
         filetime = now.ToString("yyyyMMddhhmmss");
         filepic.PostedFile.SaveAs(Server.MapPath("/userdata/"+Session["admin"].ToString()+"/image/"+filetime)+"."+fileext);
         filepic.Dispose();
         Session["aoshuopicurl"]= "image/"+filetime+"."+fileext;
        if (jpic == "valvorix")
     {
       Session["aoshuopicurl"]=db.makepic("/userdata/"+Session["admin"].ToString()+"/image/"+filetime+"."+fileext);
     }
      }

      // The update rewrites every column from the form and keys on both ownadmin and the id query
      // value (0 if invalid). The picpath comes from the session value set either by the upload
      // above or by Page_Load.
      string w = @"update job set sortname='" + sqlsafe(sort.SelectedItem.Text.Trim().Replace("|", "").Split('~')[0].ToString().Replace(" ","")) + @"',sortpath='" + sqlsafe(sort.SelectedItem.Text.Trim().Replace("|", "").Split('~')[1].ToString().Replace(" ","")) + @"',sortid=" + sqlint(sort.SelectedValue.Trim()) + @",name='" + sqlsafe(name.Text.Trim()) + @"',enname='" + sqlsafe(enname.Text.Trim()) + @"',keywords='" + sqlsafe(keywords.Text.Trim()) + @"',enkeywords='" + sqlsafe(enkeywords.Text.Trim()) + @"',description='" + sqlsafe(description.Text.Trim()) + @"',endescription='" + sqlsafe(endescription.Text.Trim()) + @"',number='" + sqlsafe(number.Text.Trim()) + @"',ennumber='" + sqlsafe(ennumber.Text.Trim()) + @"',address='" + sqlsafe(address.Text.Trim()) + @"',enaddress='" + sqlsafe(enaddress.Text.Trim()) + @"',play='" + sqlsafe(play.Text.Trim()) + @"',enplay='" + sqlsafe(enplay.Text.Trim()) + @"',date='" + sqlsafe(date.Text.Trim()) + @"',endate='" + sqlsafe(endate.Text.Trim()) + @"',content='" + sqlsafe(content.Value.Trim()) + @"',encontent='" + sqlsafe(encontent.Value.Trim()) + @"',picpath='" + sqlsafe(Session["aoshuopicurl"].ToString()) + @"',hot="+hot.Checked+@",commend="+commend.Checked+@",download='" + DateTime.Now.ToString() + @"',ownadmin='" + sqlsafe(Session["admin"].ToString()) + @"',addadmin='" + sqlsafe(Session["admin"].ToString()) + @"' where ownadmin='"+sqlsafe(Session["admin"].ToString())+"' and id="+sqlint(Request["id"])+"";
      db.executesql(w);
      // The current URL is escaped with JavaScriptStringEncode so a quote in it cannot end the
      // script string. The script reloads the same edit URL.
      Response.Write("<Script language=JavaScript>self.location='" + HttpUtility.JavaScriptStringEncode(System.Web.HttpContext.Current.Request.Url.ToString()) + "'</Script>");
      actionbt.Text = "修改成功！";
        }
}
