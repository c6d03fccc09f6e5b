public partial class product : System.Web.UI.Page
{
 /// <summary>
 /// List-page HTML. readproduct creates it from a template, productsort and readproductlist replace
 /// its placeholders, and Page_Load writes it out.
 /// </summary>
 public string producthtml;
 /// <summary>
 /// Detail-page HTML. readproductid creates it, then pinglun, replacecontent, up and next each
 /// replace their own placeholders in it before Page_Load writes it out.
 /// </summary>
 public string contenthtml;
 /// <summary>
 /// WHERE clause built by productsort. It picks the categories whose attributeid equals the
 /// requested sortid, or 0 when no sortid is given.
 /// </summary>
 public string sortcondition;
 /// <summary>
 /// WHERE plus ORDER BY text for the product list query. readproductlist starts it, chilsort
 /// appends " or sortid=" terms to it, and readproductlist then adds the ORDER BY.
 /// </summary>
 public string listcondition;
 public string selectsort;
 public string i;
 /// <summary>
 /// Set by readkzm only when the request has html=yes; it is the second comma-separated field of
 /// the data row named 'html'. It is appended to static-style link paths; when it stays null,
 /// string concatenation treats it as empty.
 /// </summary>
 public string kzm;
 /// <summary>
 /// Taken from field index 2 of the 'html' data row, or from index 4 when Session["ft"] is "ft". It
 /// is used as the first path segment of Chinese static-style links.
 /// </summary>
 public string cndirectory;
 /// <summary>
 /// Field index 3 of the 'html' data row, used as the first path segment of English static-style
 /// links.
 /// </summary>
 public string endirectory; 
 /// <summary>
 /// Field index 15 of the 'product' data row, read by readping. pinglun shows the comment list only
 /// when it equals "yes".
 /// </summary>
 public string plzt;
 /// <summary>
 /// Field index 16 of the 'product' data row, read by readping. When it equals "no", Page_Load lets
 /// only users with Session["name"] post a comment.
 /// </summary>
 public string plsz;
 /// <summary>
 /// Appended to the product name when replacecontent fills {$title}. Nothing in this class assigns
 /// it, so the title gets the empty string.
 /// </summary>
 public string yzm = "";
 public string table = "";
 /// <summary>
 /// Category id from the request, set in readproductlist. chilsort overwrites it with each child id
 /// as it recurses, so after the walk it holds the last category visited, not the requested one.
 /// </summary>
 public int sortid;
 /// <summary>
 /// Database helper. It supplies the readers (readsql), the DataSet loader (adaptersql), non-query
 /// execution (executesql) and template/text transforms (templet, alltag, ftzz) used throughout the
 /// page.
 /// </summary>
 valtaria.database db = new valtaria.database();
 
 /// <summary>
 /// Chooses the session language, loads settings, then takes exactly one of four paths: the comment
 /// form (action=pl with wzid), the comment insert (action=xrpl), the product detail (id present),
 /// or the product list. Session values are compared to literals with == on object, which is a
 /// reference comparison; it matches because the values stored here are the same interned literals.
 /// </summary>
 protected void Page_Load(object sender, System.EventArgs e)
 {
  // New sessions default to "cn". Every rendering step branches on "cn" or "en", and a session
  // holding neither would leave the templates unfilled.
  if (System.Web.HttpContext.Current.Session["language"] == null)
  {
   System.Web.HttpContext.Current.Session["language"] = "cn";
  }

  // action=en switches the session to the English columns and templates.
  if (System.Web.HttpContext.Current.Request["action"] == "en")
  {
   System.Web.HttpContext.Current.Session["language"] = "en";
  }
  // action=ft keeps the Chinese language but sets the ft flag. Later, the flag selects the
  // alternate Chinese directory in readkzm and runs db.ftzz on the output.
  if (System.Web.HttpContext.Current.Request["action"] == "ft")
  {
   System.Web.HttpContext.Current.Session["ft"] = "ft";
   System.Web.HttpContext.Current.Session["language"] = "cn";
  }
  // action=cn clears the ft flag by overwriting it with "cn", restoring plain Chinese output.
  if (System.Web.HttpContext.Current.Request["action"] == "cn")
  {
   System.Web.HttpContext.Current.Session["language"] = "cn";
   System.Web.HttpContext.Current.Session["ft"] = "cn";
  }
  // Loads kzm and the directories before any link is built. productsort, readproductlist, up and
  // next read them only when html=yes.
  if (System.Web.HttpContext.Current.Request["html"] == "yes")
  {
   readkzm();
  }
  // Runs before the branch so that plsz is ready for the xrpl check below and plzt is ready for
  // pinglun on the detail path.
  readping();
  // Renders only the comment form, which the detail page loads in an iframe. The page URL is
  // stored JavaScript-encoded because xrpl and the anonymous check paste it inside a script string
  // to redirect back after a validation error.
  if (Request["action"] == "pl" && Request["wzid"] != null)
  {
   pingluntable();
   Session["url"] = System.Web.HttpUtility.JavaScriptStringEncode(System.Web.HttpContext.Current.Request.Url.ToString());
  }
  else if (Request["action"] == "xrpl")
  {
   // With plsz "no", an anonymous visitor gets an alert and is sent back to Session["url"], which
   // was stored when the form was shown. Otherwise xrpl does its own field checks.
   if (plsz.ToString() == "no")
   {
    if (Session["name"] == null)
    {
     Response.Write("<script>alert('对不起！系统禁止匿名留言！')</script>");
     Response.Write("<script>location.href='" + Session["url"].ToString() + "'</script>");
    }
    else
    {
     xrpl();
    }


   }
   else
   {
    xrpl();
   }
  }
  else
  {
   // Detail path, where order matters. qx may end the response before anything renders;
   // readproductid must create contenthtml before the Replace steps; and addlooknumber runs after
   // replacecontent, so the page shows the view count from before this visit.
   if (Request["id"] != null)
   {
    qx();
    readproductid();
    pinglun();
    replacecontent();
    up();
    next();
    addlooknumber();
    // db.alltag runs after this page's own placeholders are filled, so it sees the finished
    // product HTML.
    contenthtml = db.alltag(contenthtml);
    if (System.Web.HttpContext.Current.Session["ft"] == "ft")
    {
     contenthtml = db.ftzz(contenthtml);
    }

    Response.Write(contenthtml);
    // Appends a fixed credit-footer table after the page body on the detail path; the list path
    // appends the same table.
    Response.Write(@"<table align='center' style='font-weight: bold; font-size: 16px;color:#000000;' cellpadding='0' cellspacing='0' border='0'><tr><td><a href='http://www.cyveria.example' target='blank'>网站程序所属《云帆企业网站管理系统》开发商云帆软件提供技术支持</a></td></tr></table>");
   }
   else
   {
    // List path. readproduct must run first because productsort and readproductlist only call
    // Replace on the producthtml it creates.
    readproduct();
    productsort();
    readproductlist();
    if (System.Web.HttpContext.Current.Session["ft"] == "ft")
    {
     producthtml = db.ftzz(producthtml);
    }

    Response.Write(producthtml);
    Response.Write(@"<table align='center' style='font-weight: bold; font-size: 16px;color:#000000;' cellpadding='0' cellspacing='0' border='0'><tr><td><a href='http://www.cyveria.example' target='blank'>网站程序所属《云帆企业网站管理系统》开发商云帆软件提供技术支持</a></td></tr></table>");
   }
  }
 }
 /// <summary>
 /// Picks the detail template in priority order: the product's own kzmb when non-blank after
 /// trimming, then the category's kzmb, then the active template row's pcontent (cn) or enpcontent
 /// (en). When the product has its own kzmb, both languages use it with the cn css; in the category
 /// case, English falls back to enpcontent.
 /// </summary>
 protected void readproductid()
 {
  // The active template row is the one whose state is '√'; only the first such row is read.
  string sqltemplet = "select * from templet where state='√'";
  System.Data.OleDb.OleDbDataReader myrtemplet = db.readsql(sqltemplet);
  myrtemplet.Read();
  // int.Parse throws on a non-numeric id, so the request fails before any query runs. The product
  // row is expected to exist, since its columns are read right after Read.
  string sqlproduct = "select * from product where id=" + int.Parse(Request["id"].ToString()) + "";
  System.Data.OleDb.OleDbDataReader myrproduct = db.readsql(sqlproduct);
  myrproduct.Read();
  // Trim means a kzmb made only of spaces counts as empty and falls through to the category
  // template.
  if (myrproduct["kzmb"].ToString().Trim() != "")
  {
   if (System.Web.HttpContext.Current.Session["language"] == "cn")
   {
    contenthtml = db.templet(myrproduct["kzmb"].ToString(), myrtemplet["css"].ToString());
   }
   if (System.Web.HttpContext.Current.Session["language"] == "en")
   {
    contenthtml = db.templet(myrproduct["kzmb"].ToString(), myrtemplet["css"].ToString());
   }
  }
  else
  {
   // The category is found through the product's own sortid column. Its reader is opened only in
   // this branch and closed at the end of it.
   string sqlsort = "select * from productsort where id=" + myrproduct["sortid"].ToString() + "";
   System.Data.OleDb.OleDbDataReader myrsort = db.readsql(sqlsort);
   myrsort.Read();
   if (myrsort["kzmb"].ToString() != "")
   {
    if (System.Web.HttpContext.Current.Session["language"] == "cn")
    {
     contenthtml = db.templet(myrsort["kzmb"].ToString(), myrtemplet["css"].ToString());
    }
    if (System.Web.HttpContext.Current.Session["language"] == "en")
    {
     contenthtml = db.templet(myrtemplet["enpcontent"].ToString(), myrtemplet["encss"].ToString());
    }
   }
   else
   {
    // Site-wide fallback when neither the product nor its category names a template.
    if (System.Web.HttpContext.Current.Session["language"] == "cn")
    {
     contenthtml = db.templet(myrtemplet["pcontent"].ToString(), myrtemplet["css"].ToString());
    }
    if (System.Web.HttpContext.Current.Session["language"] == "en")
    {
     contenthtml = db.templet(myrtemplet["enpcontent"].ToString(), myrtemplet["encss"].ToString());
    }
   }
   myrsort.Close();
  }
  myrtemplet.Close();


 }
 /// <summary>
 /// Re-reads the product row and swaps each {$...} placeholder, where every Replace changes all
 /// occurrences. The cn branch uses the base columns and the en branch uses the en-prefixed ones;
 /// sj, admin, looknumber, date and spic are shared by both.
 /// </summary>
 protected void replacecontent()
 {
  string sqlproduct = "select * from product where id=" + int.Parse(Request["id"]) + "";
  System.Data.OleDb.OleDbDataReader myr = db.readsql(sqlproduct);
  myr.Read();
  if (System.Web.HttpContext.Current.Session["language"] == "cn")
  {
   contenthtml = contenthtml.Replace("{$keywords}", myr["keywords"].ToString());
   contenthtml = contenthtml.Replace("{$description}", myr["description"].ToString());
   // The title is the product name followed by yzm.
   contenthtml = contenthtml.Replace("{$title}", myr["name"].ToString() + yzm);
   contenthtml = contenthtml.Replace("{$sj}", myr["sj"].ToString());
   contenthtml = contenthtml.Replace("{$admin}", myr["admin"].ToString());
   // The count shown here is read before addlooknumber increments it in the same request.
   contenthtml = contenthtml.Replace("{$looknumber}", myr["looknumber"].ToString());
   contenthtml = contenthtml.Replace("{$name}", myr["name"].ToString());
   contenthtml = contenthtml.Replace("{$model}", myr["model"].ToString());
   contenthtml = contenthtml.Replace("{$spec}", myr["spec"].ToString());
   contenthtml = contenthtml.Replace("{$color}", myr["color"].ToString());
   contenthtml = contenthtml.Replace("{$weight}", myr["weight"].ToString());
   contenthtml = contenthtml.Replace("{$price}", myr["price"].ToString());
   contenthtml = contenthtml.Replace("{$date}", myr["date"].ToString());
   // An empty spic column is replaced with a fixed placeholder image; the English branch uses a
   // different placeholder file.
   if (myr["spic"].ToString() == "")
   {
    contenthtml = contenthtml.Replace("{$spic}", "/image/nopic.gif");
   }
   else
   {
    contenthtml = contenthtml.Replace("{$spic}",myr["spic"].ToString());
   }
   // Only the cn branch fills {$buy}; the link passes the product name to the order page.
   contenthtml = contenthtml.Replace("{$buy}", "<a href='/user/buy.aspx?action=dg&name=" + myr["name"].ToString() + "' target=\"_blank\"><img border='0' src='/image/dg.gif'/></a>");
   contenthtml = contenthtml.Replace("{$content}", myr["content"].ToString());
   // Breadcrumb: home link, a link to the product's category list page, then a fixed last label.
   contenthtml = this.contenthtml.Replace("{$dh}", "<a href='/default.aspx'>首页</a> > <a href='/productsort-" + myr["sortid"].ToString() + ".aspx'　> " + myr["sortname"].ToString() + "</a> > 正文");
  }
  if (System.Web.HttpContext.Current.Session["language"] == "en")
  {
   contenthtml = contenthtml.Replace("{$keywords}", myr["enkeywords"].ToString());
   contenthtml = contenthtml.Replace("{$description}", myr["endescription"].ToString());
   contenthtml = contenthtml.Replace("{$title}", myr["enname"].ToString() + yzm);
   contenthtml = contenthtml.Replace("{$sj}", myr["sj"].ToString());
   contenthtml = contenthtml.Replace("{$admin}", myr["admin"].ToString());
   contenthtml = contenthtml.Replace("{$looknumber}", myr["looknumber"].ToString());
   contenthtml = contenthtml.Replace("{$name}", myr["enname"].ToString());
   contenthtml = contenthtml.Replace("{$model}", myr["enmodel"].ToString());
   contenthtml = contenthtml.Replace("{$spec}", myr["enspec"].ToString());
   contenthtml = contenthtml.Replace("{$color}", myr["encolor"].ToString());
   contenthtml = contenthtml.Replace("{$weight}", myr["enweight"].ToString());
   contenthtml = contenthtml.Replace("{$price}", myr["enprice"].ToString());
   contenthtml = contenthtml.Replace("{$date}", myr["date"].ToString());
   if (myr["spic"].ToString() == "")
   {
    contenthtml = contenthtml.Replace("{$spic}", "/image/ennopic.gif");
   }
   else
   {
    contenthtml = contenthtml.Replace("{$spic}", myr["spic"].ToString());
   }
   // English content comes from encontent, and the breadcrumb uses ensortname with English labels.
   contenthtml = contenthtml.Replace("{$content}", myr["encontent"].ToString());
   contenthtml = this.contenthtml.Replace("{$dh}", "<a href='/default.aspx'>Index</a> > <a href='/productsort-" + myr["sortid"].ToString() + ".aspx'　> " + myr["ensortname"].ToString() + "</a> > content");
  }
  myr.Close();
 }
 /// <summary>
 /// Creates the list template. With a sortid, Chinese uses the category's sortmb when it is
 /// non-empty, and English always uses the template row's enproduct. Without a sortid, both
 /// languages use the template row's product or enproduct. {$dh} is then filled as a breadcrumb or
 /// as fixed text.
 /// </summary>
 protected void readproduct()
 {
   string sqltemplet = "select * from templet where state='√'";
   System.Data.OleDb.OleDbDataReader myrtemplet = db.readsql(sqltemplet);
   myrtemplet.Read();
   if (Request["sortid"] != null)
   {
    // int.Parse throws on a non-numeric sortid. The category row is expected to exist because its
    // columns are read right away.
    string sqlsort = "select * from productsort where id=" + int.Parse(Request["sortid"]) + "";
    System.Data.OleDb.OleDbDataReader myrsort = db.readsql(sqlsort);
    myrsort.Read();
    if (myrsort["sortmb"].ToString() != "")
    {
     if (System.Web.HttpContext.Current.Session["language"] == "cn")
     {
      producthtml = db.templet(myrsort["sortmb"].ToString(), myrtemplet["css"].ToString());
     }
     if (System.Web.HttpContext.Current.Session["language"] == "en")
     {
      producthtml = db.templet(myrtemplet["enproduct"].ToString(), myrtemplet["encss"].ToString());
     }
     // The breadcrumb uses the category's name column and the Chinese labels in both languages.
     this.producthtml = this.producthtml.Replace("{$dh}", "<a href='/default.aspx'>首页</a> > <a href='/productsort-" + myrsort["id"].ToString() + ".aspx'　> " + myrsort["name"].ToString() + "</a> > 正文");
    }
    else
    {
     if (System.Web.HttpContext.Current.Session["language"] == "cn")
     {
      producthtml = db.templet(myrtemplet["product"].ToString(), myrtemplet["css"].ToString());
     }
     if (System.Web.HttpContext.Current.Session["language"] == "en")
     {
      producthtml = db.templet(myrtemplet["enproduct"].ToString(), myrtemplet["encss"].ToString());
     }
     this.producthtml = this.producthtml.Replace("{$dh}", "<a href='/default.aspx'>首页</a> > <a href='/productsort-" + myrsort["id"].ToString() + ".aspx'　> " + myrsort["name"].ToString() + "</a> > 正文");
    }
   }
   else
   {
    if (System.Web.HttpContext.Current.Session["language"] == "cn")
    {
     producthtml = db.templet(myrtemplet["product"].ToString(), myrtemplet["css"].ToString());
    }
    if (System.Web.HttpContext.Current.Session["language"] == "en")
    {
     producthtml = db.templet(myrtemplet["enproduct"].ToString(), myrtemplet["encss"].ToString());
    }
   // With no category selected, {$dh} becomes fixed plain text instead of links.
   this.producthtml = this.producthtml.Replace("{$dh}", "产品列表");
   }
  myrtemplet.Close();

 }

 /// <summary>
 /// Lists the direct children of the requested category, or the top-level categories
 /// (attributeid=0) when none is given. It builds the same links twice: sortmenu puts every
 /// category as a cell in one row, and sort puts each category in its own row. Both are then
 /// swapped into producthtml.
 /// </summary>
 protected void productsort()
 {
  if (Request["sortid"] == null)
  {
   sortcondition = "where  attributeid=0  ";
  }
  else
  {
   sortcondition = "where  attributeid=" + int.Parse(Request["sortid"]) + "";
  }
  string sqlsort = "select * from productsort " + sortcondition + "";
  System.Data.OleDb.OleDbDataReader myrsort = db.readsql(sqlsort);
  string sortmenu = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr>";
  string sort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'>";
  // cn shows the name column and en the enname column. With html=yes the link is built from the
  // directory, the id and kzm; otherwise it is productsort-{id}.aspx, so id 7 gives
  // productsort-7.aspx.
  while (myrsort.Read())
  {
   if (System.Web.HttpContext.Current.Session["language"] == "cn")
   {
    if (System.Web.HttpContext.Current.Request["html"] == "yes")
    {
     sortmenu = sortmenu + "<td>|<a href='/" + this.cndirectory + "/" + myrsort["id"].ToString() + "/productsort-" + myrsort["id"].ToString() + "" + this.kzm + "'>" + myrsort["name"].ToString() + "</a>|</td>";
     sort = sort + "<tr><td><a href='/" + this.cndirectory + "/product/" + myrsort["id"].ToString() + "/productsort-" + myrsort["id"].ToString() + "" + this.kzm + "'>" + myrsort["name"].ToString() + "</a></td></tr>";
    }
    else
    {
     sortmenu = sortmenu + "<td>|<a href='productsort-" + myrsort["id"].ToString() + ".aspx'>" + myrsort["name"].ToString() + "</a>|</td>";
     sort = sort + "<tr><td><a href='productsort-" + myrsort["id"].ToString() + ".aspx'>" + myrsort["name"].ToString() + "</a></td></tr>";
    }
   }
   if (System.Web.HttpContext.Current.Session["language"] == "en")
   {
    if (System.Web.HttpContext.Current.Request["html"] == "yes")
    {
     sortmenu = sortmenu + "<td>|<a href='/" + this.endirectory + "/product/" + myrsort["id"].ToString() + "/productsort-" + myrsort["id"].ToString() + "" + this.kzm + "'>" + myrsort["enname"].ToString() + "</a>|</td>";
     sort = sort + "<tr><td><a href='/" + this.endirectory + "/product/" + myrsort["id"].ToString() + "/productsort-" + myrsort["id"].ToString() + "" + this.kzm + "'>" + myrsort["enname"].ToString() + "</a></td></tr>";
    }
    else
    {
     sortmenu = sortmenu + "<td>|<a href='productsort-" + myrsort["id"].ToString() + ".aspx'>" + myrsort["enname"].ToString() + "</a>|</td>";
     sort = sort + "<tr><td><a href='productsort-" + myrsort["id"].ToString() + ".aspx'>" + myrsort["enname"].ToString() + "</a></td></tr>";
    }
   }
  }
  sort = sort + "</table>";
  sortmenu = sortmenu + "</tr></table>";
  // Exact string match with the opening tag plus </table> means the loop appended nothing, because
  // the category has no children. The vertical list is then replaced by one link back to the full
  // product list, while sortmenu stays an empty row.
  if (sort == "<table class='sort' cellpadding='3' cellsapcing='1' border='0'></table>")
  {
   if (System.Web.HttpContext.Current.Session["language"] == "cn")
   {
    if (System.Web.HttpContext.Current.Request["html"] == "yes")
    {
     sort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='/" + this.cndirectory + "/product/product" + this.kzm + "'>分类结束</a></td></tr></table>";
    }
    else
    {
     sort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='/product.aspx'>分类结束</a></td></tr></table>";
    }
   }
   if (System.Web.HttpContext.Current.Session["language"] == "en")
   {
    if (System.Web.HttpContext.Current.Request["html"] == "yes")
    {
     sort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='/" + endirectory + "/product/product" + kzm + "'>Sort End!</a></td></tr></table>";
    }
    else
    {
     sort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='product.aspx'>Sort End!</a></td></tr></table>";
    }
   }
  }
  // producthtml must already exist from readproduct, otherwise Replace is called on null.
  this.producthtml = this.producthtml.Replace("{$sortmenu}", sortmenu);
  this.producthtml = this.producthtml.Replace("{$sort}", sort);
  myrsort.Close();

 }
 /// <summary>
 /// Builds the paged product list. It filters by category and all its descendants, reads layout
 /// settings from the comma-separated 'product' data row, orders and pages the rows in memory,
 /// renders one of three layouts, appends a pager, and replaces {$list}. The settings by index: 0
 /// sort order, 1 layout, 2 and 3 image width and height, 4 page size, 5 grid columns, 6 name
 /// length, 7 icon name, 8 to 10 show category/poster/views, 11 date format, 12 new-window links,
 /// 14 extra image attributes.
 /// </summary>
 protected void readproductlist()
 {
  // No category: no WHERE clause, and {$title} gets a fixed list title.
  if (Request["sortid"] == null)
  {
   listcondition = "";
   if (System.Web.HttpContext.Current.Session["language"] == "cn")
   {
    producthtml = producthtml.Replace("{$title}", "产品中心");
   }
   if (System.Web.HttpContext.Current.Session["language"] == "en")
   {
    producthtml = producthtml.Replace("{$title}", "productList");
   }	
  }
  // With a category, the filter starts with that id. chilsort appends every descendant, and sort
  // fills {$title}, {$keywords} and {$description} from the category row.
  if (Request["sortid"] != null)
  {
   listcondition = "where sortid=" + int.Parse(Request["sortid"]) + "";
   Session["tj"] = "where sortid=" + int.Parse(Request["sortid"]) + "";
   // The field must hold the requested id before chilsort, which starts its walk from it.
   // Session["sortid"] is read later by sort and by the pager links.
   sortid = int.Parse(Request["sortid"]);
   Session["sortid"] = Request["sortid"];
   chilsort();
   sort();
  }
  // Fields 0 to 14 are used here, so the row needs at least 15 comma-separated values (readping
  // needs 17). Fewer values makes an index throw.
  string sqldata = "select * from data where name='product'";
  System.Data.OleDb.OleDbDataReader myrdata = db.readsql(sqldata);
  myrdata.Read();
  string data1 = myrdata["values"].ToString().Split(',')[0];
  string data2 = myrdata["values"].ToString().Split(',')[1];
  // Width and height become ready-made attribute text placed on every list image; data15 is
  // inserted raw between them.
  string data3 = "width='" + myrdata["values"].ToString().Split(',')[2] + "'";
  string data4 = "height='" + myrdata["values"].ToString().Split(',')[3] + "'";
  string data5 = myrdata["values"].ToString().Split(',')[4];
  string data6 = myrdata["values"].ToString().Split(',')[5];
  string data7 = myrdata["values"].ToString().Split(',')[6];
  string data8 = myrdata["values"].ToString().Split(',')[7];
  string data9 = myrdata["values"].ToString().Split(',')[8];
  string data10 = myrdata["values"].ToString().Split(',')[9];
  string data11 = myrdata["values"].ToString().Split(',')[10];
  string data12 = myrdata["values"].ToString().Split(',')[11];
  string data13 = myrdata["values"].ToString().Split(',')[12];
  string data14 = myrdata["values"].ToString().Split(',')[13];
  string data15 = myrdata["values"].ToString().Split(',')[14];
  myrdata.Close();
  // Codes 0 to 11 choose the ORDER BY; 6 to 11 sort by yx descending first. Any other value leaves
  // the list unordered. Example: sortid 3 with no children and data1 "4" gives "where sortid=3
  // order by looknumber desc".
  if (data1 == "0")
  {
   listcondition = listcondition + " order by id desc";
  }
  if (data1 == "1")
  {
   listcondition = listcondition + " order by id asc";
  }
  if (data1 == "2")
  {
   listcondition = listcondition + " order by sj desc";
  }
  if (data1 == "3")
  {
   listcondition = listcondition + " order by sj asc";
  }
  if (data1 == "4")
  {
   listcondition = listcondition + " order by looknumber desc";
  }
  if (data1 == "5")
  {
   listcondition = listcondition + " order by looknumber asc";
  }
  if (data1 == "6")
  {
   listcondition = listcondition + " order by yx desc , id desc";
  }
  if (data1 == "7")
  {
   listcondition = listcondition + " order by yx desc , id asc";
  }
  if (data1 == "8")
  {
   listcondition = listcondition + " order by yx desc , sj desc";
  }
  if (data1 == "9")
  {
   listcondition = listcondition + " order by yx desc , sj asc";
  }
  if (data1 == "10")
  {
   listcondition = listcondition + " order by yx desc , looknumber desc";
  }
  if (data1 == "11")
  {
   listcondition = listcondition + " order by yx desc , looknumber asc";
  }
  string sqllist = "select * from product " + listcondition + "";
  System.Data.DataTable dtlist = new System.Data.DataTable();
  // Every matching row is loaded, and paging below only picks an index range from this table.
  dtlist = db.adaptersql(sqllist).Tables[0];
  int sizelist = dtlist.Rows.Count;
  // Page count is a ceiling division. For 23 rows and a page size of 10, 23/10 is 2, and the
  // remainder 3 adds one page, giving 3. A page size of 0 throws DivideByZeroException.
  int page = sizelist / int.Parse(data5);
  if ((sizelist % int.Parse(data5)) != 0)
  {
   page = page + 1;
  }
  int newpage = 1;
  // The requested page is clamped into 1..page; a non-numeric value throws. With no rows, page is
  // 0, so any requested page above 0 clamps to 0.
  if (Request["page"] != null)
  {
   if (int.Parse(Request["page"].ToString()) < 1)
   {
    newpage = 1;
   }
   else if (int.Parse(Request["page"].ToString()) > page)
   {
    newpage = page;
   }
   else
   {
    newpage = int.Parse(Request["page"].ToString());
   }
  }
  // newpage reaches 0 only when the list is empty and a page was requested. Forcing 1 keeps start
  // at 0.
  if (newpage == 0)
  {
   newpage = 1;
  }
  // Example: page 3 of 23 rows with size 10 gives start 20 and end 30, clamped to 23. An empty
  // list gives start 0 and end 0, so no rows render.
  int start = int.Parse(data5) * (newpage - 1);
  int end = start + int.Parse(data5);
  if (end > sizelist)
  {
   end = sizelist;
  }
  // These pieces are declared outside the loops. Each is reassigned per row when its setting is on
  // and otherwise stays empty; gotolink stays set once assigned.
  string datetime = "";
  string edit = "";
  string looknumber = "";
  string sortname = "";
  string gotolink = "";
  string list = "<table class='list' cellpadding='2' cellspacing='1' border='0'>";
  // This loop builds the per-row pieces for every layout but appends rows only for layouts 1 and
  // 2. Layout 3 repeats the same work in its own loop further down.
  for (int i = start; i < end; i++)
  {
   // Date formats: 0 none, 1 the text before the first space (the date part), 2 the text between
   // the first '-' and the last space (date without the year), 3 the full value. Formats 1 and 2
   // need a space in sj, or Substring receives a negative length and throws.
   if (data12 == "0")
   {
    datetime = "";
   }
   if (data12 == "1")
   {
    if (System.Web.HttpContext.Current.Session["language"] == "cn")
    {
     datetime = "<td class='datetime'>发布时间&nbsp;" + dtlist.Rows[i]["sj"].ToString().Substring(0, dtlist.Rows[i]["sj"].ToString().IndexOf(" ")) + "</td>";
    }
    if (System.Web.HttpContext.Current.Session["language"] == "en")
    {
     datetime = "<td class='datetime'>post&nbsp;" + dtlist.Rows[i]["sj"].ToString().Substring(0, dtlist.Rows[i]["sj"].ToString().IndexOf(" ")) + "</td>";
    }
   }
   if (data12 == "2")
   {
    if (System.Web.HttpContext.Current.Session["language"] == "cn")
    {
     datetime = "<td class='datetime'>发布时间&nbsp;" + dtlist.Rows[i]["sj"].ToString().Substring(dtlist.Rows[i]["sj"].ToString().IndexOf("-") + 1, ((dtlist.Rows[i]["sj"].ToString().LastIndexOf(" ")) - dtlist.Rows[i]["sj"].ToString().IndexOf("-")) - 1) + "</td>";
    }
    if (System.Web.HttpContext.Current.Session["language"] == "en")
    {
     datetime = "<td class='datetime'>post&nbsp;" + dtlist.Rows[i]["sj"].ToString().Substring(dtlist.Rows[i]["sj"].ToString().IndexOf("-") + 1, ((dtlist.Rows[i]["sj"].ToString().LastIndexOf(" ")) - dtlist.Rows[i]["sj"].ToString().IndexOf("-")) - 1) + "</td>";
    }
   }
   if (data12 == "3")
   {
    if (System.Web.HttpContext.Current.Session["language"] == "cn")
    {
     datetime = "<td class='datetime'>发布时间&nbsp;" + dtlist.Rows[i]["sj"].ToString() + "</td>";
    }
    if (System.Web.HttpContext.Current.Session["language"] == "en")
    {
     datetime = "<td class='datetime'>Post&nbsp;" + dtlist.Rows[i]["sj"].ToString() + "</td>";
    }
   }
   // Flags are compared with the text "True", so any other spelling hides the poster cell.
   if (data10 == "True")
   {
    if (System.Web.HttpContext.Current.Session["language"] == "cn")
    {
     edit = "<td class='edit'>发布人&nbsp;" + dtlist.Rows[i]["admin"].ToString() + "</td>";
    }
    if (System.Web.HttpContext.Current.Session["language"] == "en")
    {
     edit = "<td class='edit'>Post&nbsp;" + dtlist.Rows[i]["admin"].ToString() + "</td>";
    }
   }
   if (data11 == "True")
   {
    if (System.Web.HttpContext.Current.Session["language"] == "cn")
    {
     looknumber = "<td class='looknumber'>浏览次数&nbsp;" + dtlist.Rows[i]["looknumber"].ToString() + "</td>";
    }
    if (System.Web.HttpContext.Current.Session["language"] == "en")
    {
     looknumber = "<td class='looknumber'>LookNumber&nbsp;" + dtlist.Rows[i]["looknumber"].ToString() + "</td>";
    }
   }
   // Once "1" sets target='_blank', every later link in this request carries it.
   if (data13 == "1")
   {
    gotolink = "target='_blank'";
   }
   // When on, each row is prefixed with a bracketed link to its category; cn uses sortname and en
   // uses ensortname.
   if (data9 == "True")
   {
    if (System.Web.HttpContext.Current.Session["language"] == "cn")
    {
     if (System.Web.HttpContext.Current.Request["html"] == "yes")
     {
      sortname = "[<a href='/" + this.cndirectory + "/product/" + dtlist.Rows[i]["sortid"].ToString() + "/productsort-" + dtlist.Rows[i]["sortid"].ToString() + "" + this.kzm + "'" + gotolink + ">" + dtlist.Rows[i]["sortname"].ToString() + "</a>]";
     }
     else
     {
      sortname = "[<a href='productsort-" + dtlist.Rows[i]["sortid"].ToString() + ".aspx'" + gotolink + ">" + dtlist.Rows[i]["sortname"].ToString() + "</a>]";
     }
    }
    if (System.Web.HttpContext.Current.Session["language"] == "en")
    {
     if (System.Web.HttpContext.Current.Request["html"] == "yes")
     {
      sortname = "[<a href='/" + this.endirectory + "/product/" + dtlist.Rows[i]["sortid"].ToString() + "/productsort-" + dtlist.Rows[i]["sortid"].ToString() + "" + this.kzm + "'" + gotolink + ">" + dtlist.Rows[i]["ensortname"].ToString() + "</a>]";
     }
     else
     {
      sortname = "[<a href='productsort-" + dtlist.Rows[i]["sortid"].ToString() + ".aspx'" + gotolink + ">" + dtlist.Rows[i]["ensortname"].ToString() + "</a>]";
     }
    }
   }
   // Layout 1: one table row per product with the /image/{data8}.gif icon, the category link, the
   // name link, then the poster, view and date cells.
   if (data2 == "1")
   {
    if (System.Web.HttpContext.Current.Session["language"] == "cn")
    {
     if (System.Web.HttpContext.Current.Request["html"] == "yes")
     {
      list = list + "<tr><td><img style='border:0px;' src='/image/" + data8 + ".gif'/>&nbsp;" + sortname + "<a href='/" + this.cndirectory + "/product/product-" + dtlist.Rows[i]["id"].ToString() + "" + this.kzm + "'" + gotolink + " title=" + dtlist.Rows[i]["name"].ToString() + ">" + dtlist.Rows[i]["name"].ToString() + "</a></td>" + edit + "" + looknumber + "" + datetime + "</tr>";
     }
     else
     {
      list = list + "<tr><td><img style='border:0px;' src='/image/" + data8 + ".gif'/>&nbsp;" + sortname + "<a href='product-" + dtlist.Rows[i]["id"].ToString() + ".aspx'" + gotolink + " title=" + dtlist.Rows[i]["name"].ToString() + ">" + dtlist.Rows[i]["name"].ToString() + "</a></td>" + edit + "" + looknumber + "" + datetime + "</tr>";
     }

    }
    // English rows render only when both ensortname and enname are non-blank. Skipped rows still
    // use their slot, so an English page can show fewer items than the page size.
    if (System.Web.HttpContext.Current.Session["language"] == "en" && dtlist.Rows[i]["ensortname"].ToString().Trim() != "" && dtlist.Rows[i]["enname"].ToString().Trim() != "")
    {
     if (System.Web.HttpContext.Current.Request["html"] == "yes")
     {
      list = list + "<tr><td><img style='border:0px;' src='/image/" + data8 + ".gif'/>&nbsp;" + sortname + "<a href='/" + this.endirectory + "/product/product-" + dtlist.Rows[i]["id"].ToString() + "" + this.kzm + "'" + gotolink + " title=" + dtlist.Rows[i]["enname"].ToString() + ">" + dtlist.Rows[i]["enname"].ToString() + "</a></td>" + edit + "" + looknumber + "" + datetime + "</tr>";
     }
     else
     {
      list = list + "<tr><td><img style='border:0px;' src='/image/" + data8 + ".gif'/>&nbsp;" + sortname + "<a href='product-" + dtlist.Rows[i]["id"].ToString() + ".aspx'" + gotolink + " title=" + dtlist.Rows[i]["enname"].ToString() + ">" + dtlist.Rows[i]["enname"].ToString() + "</a></td>" + edit + "" + looknumber + "" + datetime + "</tr>";
     }
    }

   }
   // Layout 2: an image cell spanning five rows, then rows for the truncated name, the category
   // without brackets, poster, views and date.
   if (data2 == "2")
   {
    string spic;
    if (dtlist.Rows[i]["spic"].ToString() == "")
    {
     spic = "/image/nopic.gif";
    }
    else
    {
     spic = dtlist.Rows[i]["spic"].ToString();
    }
    if (System.Web.HttpContext.Current.Session["language"] == "cn")
    {
     if (System.Web.HttpContext.Current.Request["html"] == "yes")
     {
      // PadRight(100) then Remove(data7) cuts or pads the name to exactly data7 characters. With
      // data7 12, a 5-character name gets 7 spaces. data7 above 100 throws for names shorter than
      // data7.
      list = list + "<tr><td rowspan='5'><a href='product-" + dtlist.Rows[i]["id"] + "" + kzm + "' title=" + dtlist.Rows[i]["name"].ToString() + "><img " + data3 + " " + data15 + " " + data4 + " src='" + spic + "'/></a></td><td><a href='product-" + dtlist.Rows[i]["id"].ToString() + "" + kzm + "'" + gotolink + " title=" + dtlist.Rows[i]["name"].ToString() + ">" + dtlist.Rows[i]["name"].ToString().PadRight(100).Remove(int.Parse(data7)) + "</a></td></tr><tr><td>所属分类：" + sortname.Replace("[", "").Replace("]", "") + "</td></tr><tr>" + edit + "</tr><tr>" + looknumber + "</tr><tr>" + datetime + "</tr>";
     }
     else
     {
      list = list + "<tr><td rowspan='5'><a href='product-" + dtlist.Rows[i]["id"] + ".aspx' title=" + dtlist.Rows[i]["name"].ToString() + "><img " + data3 + " " + data15 + " " + data4 + " src='" + spic + "'/></a></td><td><a href='product-" + dtlist.Rows[i]["id"].ToString() + ".aspx'" + gotolink + " title=" + dtlist.Rows[i]["name"].ToString() + ">" + dtlist.Rows[i]["name"].ToString().PadRight(100).Remove(int.Parse(data7)) + "</a></td></tr><tr><td>所属分类：" + sortname.Replace("[", "").Replace("]", "") + "</td></tr><tr>" + edit + "</tr><tr>" + looknumber + "</tr><tr>" + datetime + "</tr>";
     }
    }
    if (System.Web.HttpContext.Current.Session["language"] == "en" && dtlist.Rows[i]["ensortname"].ToString().Trim() != "" && dtlist.Rows[i]["enname"].ToString().Trim() != "")
    {
     if (System.Web.HttpContext.Current.Request["html"] == "yes")
     {
      list = list + "<tr><td rowspan='5'><a href='product-" + dtlist.Rows[i]["id"] + "" + kzm + "' title=" + dtlist.Rows[i]["enname"].ToString() + "><img " + data3 + " " + data15 + " " + data4 + " src='" + spic + "'/></a></td><td><a href='product-" + dtlist.Rows[i]["id"].ToString() + "" + kzm + "'" + gotolink + " title=" + dtlist.Rows[i]["enname"].ToString() + ">" + dtlist.Rows[i]["enname"].ToString().PadRight(100).Remove(int.Parse(data7)) + "</a></td></tr><tr><td>sort：" + sortname.Replace("[", "").Replace("]", "") + "</td></tr><tr>" + edit + "</tr><tr>" + looknumber + "</tr><tr>" + datetime + "</tr>";
     }
     else
     {
      list = list + "<tr><td rowspan='5'><a href='product-" + dtlist.Rows[i]["id"] + ".aspx' title=" + dtlist.Rows[i]["enname"].ToString() + "><img " + data3 + " " + data15 + " " + data4 + " src='" + spic + "'/></a></td><td><a href='product-" + dtlist.Rows[i]["id"].ToString() + ".aspx'" + gotolink + " title=" + dtlist.Rows[i]["enname"].ToString() + ">" + dtlist.Rows[i]["enname"].ToString().PadRight(100).Remove(int.Parse(data7)) + "</a></td></tr><tr><td>sort：" + sortname.Replace("[", "").Replace("]", "") + "</td></tr><tr>" + edit + "</tr><tr>" + looknumber + "</tr><tr>" + datetime + "</tr>";
     }
    }

   }
  }
  // Layout 3: a grid in which each product is a cell holding an image above its name. The second
  // loop recomputes the row pieces because the first loop's values were built for the same indexes
  // but not kept.
  if (data2 == "3")
  {
   list = list + "<tr>";
   for (int i = start; i < end; i++)
   {
    if (data12 == "0")
    {
     datetime = "";
    }
    if (data12 == "1")
    {
     if (System.Web.HttpContext.Current.Session["language"] == "cn")
     {
      datetime = "<td class='datetime'>发布时间&nbsp;" + dtlist.Rows[i]["sj"].ToString().Substring(0, dtlist.Rows[i]["sj"].ToString().IndexOf(" ")) + "</td>";
     }
     if (System.Web.HttpContext.Current.Session["language"] == "en")
     {
      datetime = "<td class='datetime'>post&nbsp;" + dtlist.Rows[i]["sj"].ToString().Substring(0, dtlist.Rows[i]["sj"].ToString().IndexOf(" ")) + "</td>";
     }
    }
    if (data12 == "2")
    {
     if (System.Web.HttpContext.Current.Session["language"] == "cn")
     {
      datetime = "<td class='datetime'>发布时间&nbsp;" + dtlist.Rows[i]["sj"].ToString().Substring(dtlist.Rows[i]["sj"].ToString().IndexOf("-") + 1, ((dtlist.Rows[i]["sj"].ToString().LastIndexOf(" ")) - dtlist.Rows[i]["sj"].ToString().IndexOf("-")) - 1) + "</td>";
     }
     if (System.Web.HttpContext.Current.Session["language"] == "en")
     {
      datetime = "<td class='datetime'>post&nbsp;" + dtlist.Rows[i]["sj"].ToString().Substring(dtlist.Rows[i]["sj"].ToString().IndexOf("-") + 1, ((dtlist.Rows[i]["sj"].ToString().LastIndexOf(" ")) - dtlist.Rows[i]["sj"].ToString().IndexOf("-")) - 1) + "</td>";
     }
    }
    if (data12 == "3")
    {
     if (System.Web.HttpContext.Current.Session["language"] == "cn")
     {
      datetime = "<td class='datetime'>发布时间&nbsp;" + dtlist.Rows[i]["sj"].ToString() + "</td>";
     }
     if (System.Web.HttpContext.Current.Session["language"] == "en")
     {
      datetime = "<td class='datetime'>Post&nbsp;" + dtlist.Rows[i]["sj"].ToString() + "</td>";
     }
    }
    if (data10 == "True")
    {
     if (System.Web.HttpContext.Current.Session["language"] == "cn")
     {
      edit = "<td class='edit'>发布人&nbsp;" + dtlist.Rows[i]["admin"].ToString() + "</td>";
     }
     if (System.Web.HttpContext.Current.Session["language"] == "en")
     {
      edit = "<td class='edit'>Post&nbsp;" + dtlist.Rows[i]["admin"].ToString() + "</td>";
     }
    }
    if (data11 == "True")
    {
     if (System.Web.HttpContext.Current.Session["language"] == "cn")
     {
      looknumber = "<td class='looknumber'>浏览次数&nbsp;" + dtlist.Rows[i]["looknumber"].ToString() + "</td>";
     }
     if (System.Web.HttpContext.Current.Session["language"] == "en")
     {
      looknumber = "<td class='looknumber'>LookNumber&nbsp;" + dtlist.Rows[i]["looknumber"].ToString() + "</td>";
     }
    }
    if (data13 == "1")
    {
     gotolink = "target='_blank'";
    }
    if (data9 == "True")
    {
     if (System.Web.HttpContext.Current.Session["language"] == "cn")
     {
      if (System.Web.HttpContext.Current.Request["html"] == "yes")
      {
       sortname = "[<a href='/" + this.cndirectory + "/product/" + dtlist.Rows[i]["sortid"].ToString() + "/productsort-" + dtlist.Rows[i]["sortid"].ToString() + "" + this.kzm + "'" + gotolink + ">" + dtlist.Rows[i]["sortname"].ToString() + "</a>]";
      }
      else
      {
       sortname = "[<a href='productsort-" + dtlist.Rows[i]["sortid"].ToString() + ".aspx'" + gotolink + ">" + dtlist.Rows[i]["sortname"].ToString() + "</a>]";
      }
     }
     if (System.Web.HttpContext.Current.Session["language"] == "en")
     {
      if (System.Web.HttpContext.Current.Request["html"] == "yes")
      {
       sortname = "[<a href='/" + this.endirectory + "/product/" + dtlist.Rows[i]["sortid"].ToString() + "/productsort-" + dtlist.Rows[i]["sortid"].ToString() + "" + this.kzm + "'" + gotolink + ">" + dtlist.Rows[i]["ensortname"].ToString() + "</a>]";
      }
      else
      {
       sortname = "[<a href='productsort-" + dtlist.Rows[i]["sortid"].ToString() + ".aspx'" + gotolink + ">" + dtlist.Rows[i]["ensortname"].ToString() + "</a>]";
      }
     }

    }
    string spic;
    if (dtlist.Rows[i]["spic"].ToString() == "")
    {
     spic = "/image/nopic.gif";
    }
    else
    {
     spic = dtlist.Rows[i]["spic"].ToString();
    }
    // i is the index in the whole result, not in the page. With 4 columns and page size 10, page 1
    // inserts the empty row element before items 0, 4 and 8, and page 2 before items 12 and 16.
    if ((i % int.Parse(data6)) == 0)
    {
     list = list + "<tr></tr>";
    }
    if (System.Web.HttpContext.Current.Session["language"] == "cn")
    {
     if (System.Web.HttpContext.Current.Request["html"] == "yes")
     {
      list = list + "<td><table border='0'><tr><td><a href='/" + this.cndirectory + "/product/product-" + dtlist.Rows[i]["id"].ToString() + "" + this.kzm + "'" + gotolink + " title=" + dtlist.Rows[i]["name"].ToString() + "><img " + data3 + " " + data15 + " " + data4 + " src='" + spic + "'/></a></td></tr><tr><td align='center'><a href='/" + this.cndirectory + "/product/product-" + dtlist.Rows[i]["id"].ToString() + "" + this.kzm + "'" + gotolink + " title=" + dtlist.Rows[i]["name"].ToString() + ">" + dtlist.Rows[i]["name"].ToString().PadRight(100).Remove(int.Parse(data7)) + "</a></td></tr></table><td>";
     }
     else
     {
      list = list + "<td><table border='0'><tr><td><a href='product-" + dtlist.Rows[i]["id"].ToString() + ".aspx'" + gotolink + " title=" + dtlist.Rows[i]["name"].ToString() + "><img " + data3 + " " + data15 + " " + data4 + " src='" + spic + "'/></a></td></tr><tr><td align='center'><a href='product-" + dtlist.Rows[i]["id"].ToString() + ".aspx'" + gotolink + " title=" + dtlist.Rows[i]["name"].ToString() + ">" + dtlist.Rows[i]["name"].ToString().PadRight(100).Remove(int.Parse(data7)) + "</a></td></tr></table><td>";
     }
    }
    if (System.Web.HttpContext.Current.Session["language"] == "en" && dtlist.Rows[i]["ensortname"].ToString().Trim() != "" && dtlist.Rows[i]["enname"].ToString().Trim() != "")
    {
     if (System.Web.HttpContext.Current.Request["html"] == "yes")
     {
      list = list + "<td><table border='0'><tr><td><a href='/" + this.endirectory + "/product/product-" + dtlist.Rows[i]["id"].ToString() + "" + this.kzm + "'" + gotolink + " title=" + dtlist.Rows[i]["enname"].ToString() + "><img " + data3 + " " + data15 + " " + data4 + " src='" + spic + "'/></a></td></tr><tr><td align='center'><a href='/" + this.endirectory + "/product/product-" + dtlist.Rows[i]["id"].ToString() + "" + this.kzm + "'" + gotolink + " title=" + dtlist.Rows[i]["enname"].ToString() + ">" + dtlist.Rows[i]["enname"].ToString().PadRight(100).Remove(int.Parse(data7)) + "</a></td></tr></table><td>";
     }
     else
     {
      list = list + "<td><table border='0'><tr><td><a href='product-" + dtlist.Rows[i]["id"].ToString() + ".aspx'" + gotolink + " title=" + dtlist.Rows[i]["enname"].ToString() + "><img " + data3 + " " + data15 + " " + data4 + " src='" + spic + "'/></a></td></tr><tr><td align='center'><a href='product-" + dtlist.Rows[i]["id"].ToString() + ".aspx'" + gotolink + " title=" + dtlist.Rows[i]["enname"].ToString() + ">" + dtlist.Rows[i]["enname"].ToString().PadRight(100).Remove(int.Parse(data7)) + "</a></td></tr></table><td>";
     }
    }

   }
   list = list + "</tr>";
  }
  list = list + "</table>";
  // Previous and next page numbers are clamped to 1..page. On page 3 of 3, pageup is 2 and
  // pagenext stays 3.
  int pageup;
  if ((newpage - 1) == 0)
  {
   pageup = 1;
  }
  else
  {
   pageup = newpage - 1;
  }
  int pagenext;
  if ((newpage + 1) > page)
  {
   pagenext = page;
  }
  else
  {
   pagenext = newpage + 1;
  }
  string sl;
  // Query-string pager links keep the category through Session["sortid"], which was set earlier in
  // this request.
  if (Request["sortid"] == null)
  {
   sl = "";
  }
  else
  {
   sl = "&sortid=" + Session["sortid"].ToString() + "";
  }
  // The drop-down lists pages 1..page and navigates on change. Static-style options use
  // productpage-{n}{kzm} and carry no category.
  string pagesizedropdown = "<select name='sldd' style='width:58' onchange='location.href=this.options[this.selectedIndex].value;'>";
  for (int b = 1; b < (page + 1); b++)
  {
   if (System.Web.HttpContext.Current.Request["html"] == "yes")
   {
    pagesizedropdown = pagesizedropdown + "<option value='productpage-" + b + "" + this.kzm + "'>" + b + "</option>";
   }
   else
   {
    pagesizedropdown = pagesizedropdown + "<option value='product.aspx?page=" + b + "" + sl + "'>" + b + "</option>";
   }
  }
  pagesizedropdown = pagesizedropdown + "</select>";
  // When all rows fit on one page, the first/previous/next/last labels are plain text without
  // links.
  if (sizelist < (int.Parse(data5)) || sizelist == (int.Parse(data5)))
  {
   if (System.Web.HttpContext.Current.Session["language"] == "cn")
   {
    if (System.Web.HttpContext.Current.Request["html"] == "yes")
    {
     list = list + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>产品总数：" + sizelist.ToString() + "&nbsp;&nbsp;</a><a>每页显示：" + data5 + "&nbsp;&nbsp;页数：" + page + "&nbsp&nbsp</a><a>首页&nbsp&nbsp</a><a>上一页&nbsp;&nbsp;</a><a>下一页&nbsp;&nbsp;</a><a>尾页&nbsp&nbsp</a>" + pagesizedropdown + "</td></tr></table>";
    }
    else
    {
     list = list + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>产品总数：" + sizelist.ToString() + "&nbsp;&nbsp;</a><a>每页显示：" + data5 + "&nbsp;&nbsp;页数：" + page + "&nbsp&nbsp</a><a>首页&nbsp&nbsp</a><a>上一页&nbsp;&nbsp;</a><a>下一页&nbsp;&nbsp;</a><a>尾页&nbsp&nbsp</a>" + pagesizedropdown + "</td></tr></table>";
    }
   }
   if (System.Web.HttpContext.Current.Session["language"] == "en")
   {
    if (System.Web.HttpContext.Current.Request["html"] == "yes")
    {
     list = list + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>NewCount：" + sizelist.ToString() + "&nbsp;&nbsp;</a><a>PageShow：" + data5 + "&nbsp;&nbsp;PageNumber：" + page + "&nbsp&nbsp</a><a>HomePage&nbsp&nbsp</a><a>PageUp&nbsp;&nbsp;</a><a>NextPage&nbsp;&nbsp;</a><a>EndPage&nbsp;&nbsp;</a>" + pagesizedropdown + "</td></tr></table>";
    }
    else
    {
     list = list + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>NewCount：" + sizelist.ToString() + "&nbsp;&nbsp;</a><a>PageShow：" + data5 + "&nbsp;&nbsp;PageNumber：" + page + "&nbsp&nbsp</a><a>HomePage&nbsp&nbsp</a><a>PageUp&nbsp;&nbsp;</a><a>NextPage&nbsp;&nbsp;</a><a>EndPage&nbsp;&nbsp;</a>" + pagesizedropdown + "</td></tr></table>";
    }
   }
  }
  else
  {
   if (System.Web.HttpContext.Current.Session["language"] == "cn")
   {
    if (System.Web.HttpContext.Current.Request["html"] == "yes")
    {
     list = list + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>产品总数：" + sizelist.ToString() + "&nbsp;&nbsp;</a><a>每页显示：" + data5 + "&nbsp;&nbsp;页数：" + page + "&nbsp&nbsp</a><a href='productpage-1" + kzm + "'>首页&nbsp&nbsp</a><a href='productpage-" + pageup + "" + kzm + "'>上一页&nbsp;&nbsp;</a><a href='productpage-" + pagenext + "" + kzm + "'>下一页&nbsp;&nbsp;</a><a href='productpage-" + page + "" + kzm + "'>尾页&nbsp&nbsp</a>" + pagesizedropdown + "</td></tr></table>";
    }
    else
    {
     list = list + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>产品总数：" + sizelist.ToString() + "&nbsp;&nbsp;</a><a>每页显示：" + data5 + "&nbsp;&nbsp;页数：" + page + "&nbsp&nbsp</a><a href='product.aspx?page=1" + sl + "'>首页&nbsp&nbsp</a><a href='product.aspx?page=" + pageup + "" + sl + "'>上一页&nbsp;&nbsp;</a><a href='product.aspx?page=" + pagenext + "" + sl + "'>下一页&nbsp;&nbsp;</a><a href='product.aspx?page=" + page + "" + sl + "'>尾页&nbsp&nbsp</a>" + pagesizedropdown + "</td></tr></table>";
    }
   }
   if (System.Web.HttpContext.Current.Session["language"] == "en")
   {
    if (System.Web.HttpContext.Current.Request["html"] == "yes")
    {
     list = list + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>NewCount：" + sizelist.ToString() + "&nbsp;&nbsp;</a><a>PageShow：" + data5 + "&nbsp;&nbsp;PageNumber：" + page + "&nbsp&nbsp</a><a href='productpage-1" + kzm + "'>HomePage&nbsp&nbsp</a><a href='productpage-" + pageup + "" + kzm + "'>PageUp&nbsp;&nbsp;</a><a href='productpage-" + pagenext + "" + kzm + "'>NextPage&nbsp;&nbsp;</a><a href='productpage-" + page + "" + kzm + "'>EndPage&nbsp;&nbsp;</a>" + pagesizedropdown + "</td></tr></table>";
    }
    else
    {
     list = list + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>NewCount：" + sizelist.ToString() + "&nbsp;&nbsp;</a><a>PageShow：" + data5 + "&nbsp;&nbsp;PageNumber：" + page + "&nbsp&nbsp</a><a href='product.aspx?page=1" + sl + "'>HomePage&nbsp&nbsp</a><a href='product.aspx?page=" + pageup + "" + sl + "'>PageUp&nbsp;&nbsp;</a><a href='product.aspx?page=" + pagenext + "" + sl + "'>NextPage&nbsp;&nbsp;</a><a href='product.aspx?page=" + page + "" + sl + "'>EndPage&nbsp;&nbsp;</a>" + pagesizedropdown + "</td></tr></table>";
    }
   }
  }
  // The finished table and pager replace {$list} in the list template.
  producthtml = producthtml.Replace("{$list}", list);
 }
 /// <summary>
 /// Depth-first walk of the category tree through attributeid. It appends " or sortid={child}" for
 /// every descendant, and the sortid field is the recursion argument. Example: category 3 has
 /// children 5 and 8, and 5 has child 9, giving "where sortid=3 or sortid=5 or sortid=9 or
 /// sortid=8". The links must form a tree, since the walk stops only at categories with no
 /// children.
 /// </summary>
 protected void chilsort()
 {
  string sqlsortchild = "select * from productsort where  attributeid=" + sortid + "";
  System.Data.OleDb.OleDbDataReader myrsortchild = db.readsql(sqlsortchild);
  // Each level keeps its reader open while the recursive call opens another, so one reader is open
  // per tree depth.
  while (myrsortchild.Read())
  {
   listcondition = listcondition + " or sortid=" + myrsortchild["id"].ToString() + "";
   sortid = int.Parse(myrsortchild["id"].ToString());
   chilsort();
  }
  myrsortchild.Close();


 }
 /// <summary>
 /// Reads the stored view count and writes it back plus one as a quoted value. The looknumber
 /// column must parse as an integer.
 /// </summary>
 protected void addlooknumber()
 {
  string sql = "select * from product where id=" + int.Parse(Request["id"]) + "";
  System.Data.OleDb.OleDbDataReader myr = db.readsql(sql);
  myr.Read();
  string sqlup = "update product set [looknumber]='" + (int.Parse(myr["looknumber"].ToString()) + 1) + "' where id=" + int.Parse(Request["id"]) + "";
  db.executesql(sqlup);
  myr.Close();


 }
 /// <summary>
 /// Finds the previous product by exactly id-1. If that id has no row, the not-found text is shown
 /// even when lower ids exist.
 /// </summary>
 protected void up()
 {
  string sql = "select * from product where id=" + (int.Parse(Request["id"]) - 1) + "";
  System.Data.OleDb.OleDbDataReader myr = db.readsql(sql);
  if (myr.Read() == false)
  {
   if (System.Web.HttpContext.Current.Session["language"] == "cn")
   {
    contenthtml = contenthtml.Replace("{$up}", "没有了！");
   }
   if (System.Web.HttpContext.Current.Session["language"] == "en")
   {
    contenthtml = contenthtml.Replace("{$up}", "NotFound！");
   }
  }
  else
  {
   if (System.Web.HttpContext.Current.Session["language"] == "cn")
   {
    if (System.Web.HttpContext.Current.Request["html"] == "yes")
    {
     contenthtml = contenthtml.Replace("{$up}", "<a href='/" + this.cndirectory + "/product/product-" + myr["id"].ToString() + "" + kzm + "'>" + myr["name"].ToString() + "</a>");
    }
    else
    {
     contenthtml = contenthtml.Replace("{$up}", "<a href='product-" + myr["id"].ToString() + ".aspx'>" + myr["name"].ToString() + "</a>");
    }
   }
   if (System.Web.HttpContext.Current.Session["language"] == "en")
   {
    // An English link needs a non-blank enname; otherwise the English not-found text is used.
    if (myr["enname"].ToString().Trim() != "")
    {
     if (System.Web.HttpContext.Current.Request["html"] == "yes")
     {
      contenthtml = contenthtml.Replace("{$up}", "<a href='/" + this.endirectory + "/product/product-" + myr["id"].ToString() + "" + kzm + "'>" + myr["enname"].ToString() + "</a>");
     }
     else
     {
      contenthtml = contenthtml.Replace("{$up}", "<a href='product-" + myr["id"].ToString() + ".aspx'>" + myr["enname"].ToString() + "</a>");
     }

    }
    else
    {
     contenthtml = contenthtml.Replace("{$up}", "NotFound！");
    }

   }
  }
  myr.Close();



 }
 /// <summary>
 /// Same as up, but with id+1 for {$next}. Static-style links here are relative product-{id}{kzm}
 /// paths without a directory.
 /// </summary>
 protected void next()
 {
  string sql = "select * from product where id=" + (int.Parse(Request["id"]) + 1) + "";
  System.Data.OleDb.OleDbDataReader myr = db.readsql(sql);
  if (myr.Read() == false)
  {
   if (System.Web.HttpContext.Current.Session["language"] == "cn")
   {
    contenthtml = contenthtml.Replace("{$next}", "没有了！");
   }
   if (System.Web.HttpContext.Current.Session["language"] == "en")
   {
    contenthtml = contenthtml.Replace("{$next}", "not found！");
   }
  }
  else
  {
   if (System.Web.HttpContext.Current.Session["language"] == "cn")
   {
    if (System.Web.HttpContext.Current.Request["html"] == "yes")
    {
     contenthtml = contenthtml.Replace("{$next}", "<a href='product-" + myr["id"].ToString() + "" + kzm + "'>" + myr["name"].ToString() + "</a>");
    }
    else
    {
     contenthtml = contenthtml.Replace("{$next}", "<a href='product-" + myr["id"].ToString() + ".aspx'>" + myr["name"].ToString() + "</a>");
    }
   }
   if (System.Web.HttpContext.Current.Session["language"] == "en")
   {
    if (myr["enname"].ToString().Trim() != "")
    {
     if (System.Web.HttpContext.Current.Request["html"] == "yes")
     {
      contenthtml = contenthtml.Replace("{$next}", "<a href='product-" + myr["id"].ToString() + "" + kzm + "'>" + myr["enname"].ToString() + "</a>");
     }
     else
     {
      contenthtml = contenthtml.Replace("{$next}", "<a href='product-" + myr["id"].ToString() + ".aspx'>" + myr["enname"].ToString() + "</a>");
     }
    }
    else
    {
     contenthtml = contenthtml.Replace("{$next}", "NotFound！");
    }

   }
  }
  myr.Close();


 }
 /// <summary>
 /// Fills the list page's title, keywords and description from the category in Session["sortid"],
 /// which readproductlist sets just before calling this.
 /// </summary>
 protected void sort()
 {
  string sql = "select * from productsort where id=" + int.Parse(Session["sortid"].ToString()) + "";
  System.Data.OleDb.OleDbDataReader myr = db.readsql(sql);
  myr.Read();
  if (System.Web.HttpContext.Current.Session["language"] == "cn")
  {
   producthtml = producthtml.Replace("{$title}", myr["name"].ToString());
   producthtml = producthtml.Replace("{$keywords}", myr["keywords"].ToString());
   producthtml = producthtml.Replace("{$description}", myr["description"].ToString());
   
  }
  if (System.Web.HttpContext.Current.Session["language"] == "en")
  {
   producthtml = producthtml.Replace("{$title}", myr["enname"].ToString());
   producthtml = producthtml.Replace("{$keywords}", myr["enkeywords"].ToString());
   producthtml = producthtml.Replace("{$description}", myr["endescription"].ToString());
  }
  myr.Close();

 }



 /// <summary>
 /// Reads the 'html' data row: field 1 is kzm, fields 2 or 4 (the latter when ft) give cndirectory,
 /// and field 3 gives endirectory. The row needs at least five comma-separated values.
 /// </summary>
 protected void readkzm()
 {
  string sqlyzm = "select * from data where name='html'";
  System.Data.OleDb.OleDbDataReader myryzm = db.readsql(sqlyzm);
  myryzm.Read();
  this.kzm = myryzm["values"].ToString().Split(',')[1];
  if (System.Web.HttpContext.Current.Session["ft"] == "ft")
  {
   this.cndirectory = myryzm["values"].ToString().Split(',')[4];
  }
  else
  {
   this.cndirectory = myryzm["values"].ToString().Split(',')[2];
  }
  this.endirectory = myryzm["values"].ToString().Split(',')[3];
  myryzm.Close();
 }
 /// <summary>
 /// Writes only the comment form that the detail page shows in an iframe. It posts to action=xrpl
 /// with the product id taken from wzid and attribute-encoded. Logged-in users see their session
 /// name as text, and others get a name input.
 /// </summary>
 protected void pingluntable()
 {
  string pl = "";
  pl = pl + "<form id=\"form1\" name=\"form1\" method=\"post\" action=\"/product.aspx?action=xrpl&name&content&id=" + System.Web.HttpUtility.HtmlAttributeEncode(Request["wzid"].ToString()) + "\">";
  string name = "";
  if (Session["name"] != null)
  {
   name = Session["name"].ToString();
  }
  else
  {
   name = "<input name=\"name\" type=\"text\" id=\"name\" size=\"15\" />&nbsp;&nbsp;&nbsp;<a href='/default.aspx' target='_blank'>会员点击这里登陆</a>";
  }
  pl = pl + "<table  border=\"0\" style='font-size:12px;' cellpadding=\"3\" cellspacing=\"1\" ><tr><td colspan='2' style='font-weight:bold;'>评论:请自觉遵守互联网相关政策法规</td></tr><tr><td colspan='2'><textarea name=\"content\" cols=\"50\" rows=\"5\" id=\"content\"></textarea></td></tr><tr><td>用户名：" + name + "</td><td><input type=\"submit\" name=\"Submit\" value=\"提交\" /></td></tr></table>";
  pl = pl + "</form>";
  Response.Write(pl);
 }
 /// <summary>
 /// When plzt is "yes", lists the stored comments whose sf is 'product' and whose bh is this id, in
 /// reader order. Each is numbered k from 1 with user and content HTML-encoded, and the comment
 /// form iframe is added below. Otherwise {$pinglun} is removed.
 /// </summary>
 protected void pinglun()
 {
  if (plzt.ToString() == "yes")
  {
   // The id is used as a quoted text value with single quotes doubled, matching how xrpl stores
   // bh.
   string strmsgSQL = "select * from pinglun where sf='product' and bh='" + Request["id"].ToString().Replace("'", "''") + "' ";
   System.Data.OleDb.OleDbDataReader myrpinglun = db.readsql(strmsgSQL);
   string pinglun = "<table class='pinglun' cellpading='3' cellspcing='1' border='0' width='100%'>";
   int k = 0;
   while (myrpinglun.Read())
   {
    k++;
    pinglun = pinglun + "<tr bgcolor='#F7F7F7'><td>用户名：" + System.Web.HttpUtility.HtmlEncode(myrpinglun["user"].ToString()) + "&nbsp;&nbsp;&nbsp;发表于：" + myrpinglun["sj"].ToString() + "</td><td  style='text-align:right;'>" + k + "楼</td></tr><tr><td style='text-align:left;'>" + System.Web.HttpUtility.HtmlEncode(myrpinglun["content"].ToString()) + "</td></tr>";
   }
   pinglun = pinglun + "</table>";
   pinglun = pinglun + " <iframe src='/product.aspx?action=pl&wzid=" + Request["id"].ToString() + "' frameborder='0' width=100%' scrolling='no' height='170'></iframe>";
   myrpinglun.Close();
   contenthtml = contenthtml.Replace("{$pinglun}", pinglun);
  }
  else
  {
   contenthtml = contenthtml.Replace("{$pinglun}", "");
  }
 }
 /// <summary>
 /// Checks the fields and then inserts a comment. A name is required only when no one is logged in,
 /// and the content must be non-blank. The author is the session name if present, else the posted
 /// name. Request["name"] must be present for anonymous posts, since ToString on a missing field
 /// throws.
 /// </summary>
 protected void xrpl()
 {
  if (Session["name"] == null && Request["name"].ToString().Trim() == "")
  {
   Response.Write("<script>alert('用户名不能为空！')</script>");
   Response.Write("<script>location.href='" + Session["url"].ToString() + "'</script>");
  }
  else
  {
   if (Request["content"].ToString().Trim() == "")
   {
    Response.Write("<script>alert('评论内容不能为空！')</script>");
    Response.Write("<script>location.href='" + Session["url"].ToString() + "'</script>");
   }
   else
   {
    string user = "";
    if (Session["name"] == null)
    {
     user = Request["name"].ToString();
    }
    else
    {
     user = Session["name"].ToString();
    }
    // Single quotes are doubled in each text value, and sj gets DateTime.Now in the server
    // culture's default string form.
    string strmsgSQL = "insert into pinglun([bh],[content],[user],[sf],[sj])values('" + Request["id"].ToString().Replace("'", "''") + "','" + Request["content"].ToString().Replace("'", "''") + "','" + user.Replace("'", "''") + "','product','" + System.DateTime.Now.ToString() + "')";
    db.executesql(strmsgSQL);
    Response.Write("<script>alert('评论成功！')</script>");
    // Navigates the parent window, because the form runs inside the detail page's iframe, so the
    // whole product page reloads with the new comment.
    Response.Write("<script>parent.location.href='product.aspx?id=" + int.Parse(Request["id"]) + "'</script>");
   }
  }
 }
 /// <summary>
 /// Reads fields 15 and 16 of the same 'product' row that readproductlist uses, so that row needs
 /// at least 17 values.
 /// </summary>
 protected void readping()
 {
  string sqlplzt = "select * from data where name='product'";
  System.Data.OleDb.OleDbDataReader myrping = db.readsql(sqlplzt);
  myrping.Read();
  this.plzt = myrping["values"].ToString().Split(',')[15];
  this.plsz = myrping["values"].ToString().Split(',')[16];
  myrping.Close();
 }
 /// <summary>
 /// Compares the product's category level (qx column) with the visitor's level. Anonymous visitors
 /// count as 1; logged-in users get the level from the user table, also copied to the qx cookie. A
 /// higher category level blocks the page: category 3 against user 2 is refused, while category 1
 /// admits everyone.
 /// </summary>
 protected void qx()
 {
  int qxk = 1;
  int qxy = 1;
  if (Session["name"] != null)
  {
   System.Data.OleDb.OleDbDataReader myruser = db.readsql("select * from [user] where name='" + Session["name"].ToString().Replace("'", "''") + "'");
   myruser.Read();
   qxy = int.Parse(myruser["qx"].ToString());
   Response.Cookies["qx"].Value = myruser["qx"].ToString();
   myruser.Close();
  }
  System.Data.OleDb.OleDbDataReader myrproduct = db.readsql("select * from product where id=" + int.Parse(Request["id"]) + "");
  myrproduct.Read();
  System.Data.OleDb.OleDbDataReader myrsort = db.readsql("select * from productsort where id=" + myrproduct["sortid"].ToString() + "");
  myrsort.Read();
  qxk = int.Parse(myrsort["qx"].ToString());
  myrsort.Close();
  myrproduct.Close();
  if (qxk > qxy)
  {
   Response.Write("<script>alert('对不起，你没有浏览该页面的权限！')</script>");
   Response.Write("<script>location.href='http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "'</script>");
   // Response.End stops the request after the alert and the redirect script, so the rest of the
   // detail path in Page_Load never runs.
   Response.End();
  }
 }
}
