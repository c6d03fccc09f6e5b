/*
 * Builds an admin page that turns form choices into template tag strings and stores image
 * watermark settings. Page_Load checks the admin session, then uses the query value t to pick
 * which panel to show and what its headings say, and fills that panel's category dropdown. The
 * read…sort methods fill each dropdown and call a child…sort method that recurses through
 * subcategories; the shared fields tb, sortid and i carry the table, the current parent and the
 * indent prefix between them. Each make…_Click joins its panel's inputs into a braced
 * "#*#"-separated string in a text box, and each clear…_Click empties it. savepic_Click saves the
 * watermark settings as one comma-separated string, and readpicwater splits that same string back
 * into the controls.
 */
using System;
using System.Data.Common;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using valtaria;
using ralbelia;
/// <summary>
/// Implements IRequiresSessionState so Session is readable; every query here splices
/// Session["jmsortid"] in as a WHERE condition, so that session value must hold a complete boolean
/// SQL expression.
/// </summary>
public class admin_data : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Runs all SQL for the page: readsql returns an open DbDataReader the caller must Close, and
    /// executesql is used for the single update in savepic_Click.
    /// </summary>
    database mysql = new database();
    /// <summary>
    /// Used only once, in Page_Load, to fetch a remote text value.
    /// </summary>
    dalvinex dns = new dalvinex();
    /// <summary>
    /// Parent key for the next child query; each read…sort and child…sort method overwrites it
    /// before recursing, so its value is only meaningful right before a child query is built.
    /// </summary>
    public int sortid;
    /// <summary>
    /// Indent prefix shared across the recursive child…sort calls; the read…sort loops reset it to
    /// empty for each top-level category.
    /// </summary>
    public string i;
    /// <summary>
    /// Table the category queries read from; Page_Load must set it before calling any read…sort
    /// method.
    /// </summary>
    public string tb;

    /// <summary>
    /// Server controls bound from the page markup; the Panels news, placard, pic, picarticle and
    /// flash group the forms that Page_Load shows by the value of t.
    /// </summary>
    protected HtmlHead Head1;
    protected Literal articlebt;
    protected DropDownList articlesort;
    protected DropDownList articlelist;
    protected CheckBox articlehot;
    protected CheckBox articlecommend;
    protected TextBox articlerow;
    protected TextBox articlecol;
    protected TextBox articletitle;
    protected DropDownList articlepic;
    protected Image Image1;
    protected Image Image2;
    protected Image Image3;
    protected Image Image4;
    protected Image Image5;
    protected Image Image6;
    protected Image Image7;
    protected CheckBox articlesortname;
    protected CheckBox articleadmin;
    protected CheckBox articlenumber;
    protected DropDownList articlesj;
    protected DropDownList articleopen;
    protected TextBox articlestyle;
    protected TextBox articleparameter;
    protected Button makearticle;
    protected Button copyarticle;
    protected Button cleararticle;
    protected Panel news;
    protected CheckBox scrollyes;
    protected DropDownList placardscrollfs;
    protected TextBox placardscrollfast;
    protected DropDownList placardlist;
    protected TextBox placardrow;
    protected TextBox placardtitle;
    protected DropDownList placardpic;
    protected Image Image8;
    protected Image Image9;
    protected Image Image10;
    protected Image Image11;
    protected Image Image12;
    protected Image Image13;
    protected Image Image14;
    protected CheckBox placardadmin;
    protected CheckBox placardlooknumber;
    protected DropDownList placardsj;
    protected DropDownList placardopen;
    protected TextBox placardstyle;
    protected TextBox placardparameter;
    protected Button makeplacard;
    protected Button copyplacard;
    protected Button Button3;
    protected Panel placard;
    protected RadioButton openpic;
    protected RadioButton closepic;
    protected TextBox picwidth;
    protected TextBox picheight;
    protected RadioButton addpicopen;
    protected RadioButton addpicclose;
    protected RadioButton addwaterfont;
    protected RadioButton addwaterpic;
    protected TextBox picfont;
    protected DropDownList picfontstyle;
    protected TextBox picfontsize;
    protected DropDownList picfontcolor;
    protected DropDownList picfontbold;
    protected DropDownList picfontposition;
    protected TextBox picfontpositionx;
    protected TextBox picfontpostiony;
    protected TextBox picpicfile;
    protected DropDownList picpicposition;
    protected TextBox picpicpositionx;
    protected TextBox picpicpositiony;
    protected Button savepic;
    protected Literal jb;
    protected Panel pic;
    protected Literal picbt;
    protected DropDownList picsort;
    protected DropDownList piclist;
    protected CheckBox pichot;
    protected CheckBox piccomend;
    protected TextBox picrow;
    protected TextBox piccol;
    protected TextBox pictitle;
    protected TextBox widthpic;
    protected TextBox heightpic;
    protected DropDownList picopen;
    protected TextBox picstyle;
    protected TextBox imgstyle;
    protected CheckBox gd;
    protected DropDownList gdfx;
    protected TextBox gdspeed;
    protected TextBox gdg;
    protected TextBox gdk;
    protected TextBox picparament;
    protected Button makepic;
    protected Button copypic;
    protected Button clearpic;
    protected Panel picarticle;
    protected Literal flashbt;
    protected DropDownList flashsort;
    protected DropDownList flashlist;
    protected CheckBox flashhot;
    protected CheckBox flashcommend;
    protected TextBox flashrow;
    protected TextBox flashwidth;
    protected TextBox flashheight;
    protected TextBox titlelong;
    protected TextBox flashparament;
    protected Button makeflash;
    protected Button copyflash;
    protected Button clearflash;
    protected Panel flash;
    protected HtmlForm form1;

    /// <summary>
    /// Runs on every request, postbacks included; each rejected session case writes an alert plus
    /// redirect script and returns, so nothing below runs for it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing or empty admin value is rejected first, which also keeps the ToString calls
        // below from running on null.
        if (Session["admin"] == null || Session["admin"].ToString() == "")
        {
            Response.Write("<script language=javascript>alert('你还没通过验证不能使用本系统！');</script>");
            Response.Write("<script language=javascript>window.location.href='http://www.site.example'</script>");
            return;
        }

        // Only when the fetched text is exactly "true" does the page add a welcome alert showing
        // the admin session value.
        if (dns.readurl("http://www.license.example/publicfile/ipcontrol.txt?host=" + HttpContext.Current.Request.Url.Host.ToString()) == "true")
        {
            Response.Write("<script language=javascript>");
            Response.Write("alert('" + Session["admin"].ToString() + " 欢迎使用CMS内容管理系统！');</script>");
        }

        if (Session["admin"] == null || Session["admin"].ToString() == "0")
        {
            Response.Write("<script language=javascript>alert('你还没通过验证不能使用本系统！');</script>");
            Response.Write("<script language=javascript>window.location.href='http://www.site.example'</script>");
            return;
        }

        // A value of "-1" is rejected the same way as "0", with the alert and redirect in one
        // script block.
        if (Session["admin"].ToString() == "-1")
        {
            Response.Write("<script language=javascript>alert('你还没通过验证不能使用本系统！');window.location.href='http://www.site.example'</script>");
            return;
        }

        // Each t value sets its own headings; makearticle_Click later maps articlebt.Text back to
        // a tag type, so these headings must match the strings tested there.
        if (Request["t"] == "article")
        {
            this.news.Visible = true;
            // Categories load only while nothing is selected, which covers the first request when
            // the list is still empty; later postbacks keep the list from view state.
            if (articlesort.SelectedValue == "")
            {
                tb = "zwhy_kiiko_sort";
                readsort();
                articlebt.Text = "文章";
                makearticle.Text = "生成文章链接";
                copyarticle.Text = "复制文章链接";
                cleararticle.Text = "清空文章链接";
            }
        }

        if (Request["t"] == "news")
        {
            this.news.Visible = true;
            if (articlesort.SelectedValue == "")
            {
                tb = "zwhy_kiiko_sort";
                readsort();
                articlebt.Text = "滚动";
                makearticle.Text = "生成滚动链接";
                copyarticle.Text = "复制滚动链接";
                cleararticle.Text = "清空滚动链接";
            }
        }

        // For "placard" the news panel is shown here and the placard panel is also shown below, so
        // both forms appear on that page.
        if (Request["t"] == "placard")
        {
            this.news.Visible = true;
            if (articlesort.SelectedValue == "")
            {
                tb = "zwhy_kiiko_sort";
                readsort();
                articlebt.Text = "公告";
                makearticle.Text = "生成公告链接";
                copyarticle.Text = "复制公告链接";
                cleararticle.Text = "清空公告链接";
            }
        }

        if (Request["t"] == "list")
        {
            this.news.Visible = true;
            if (articlesort.SelectedValue == "")
            {
                tb = "zwhy_kiiko_sort";
                readsort();
                articlebt.Text = "列表";
                makearticle.Text = "生成列表链接";
                copyarticle.Text = "复制列表链接";
                cleararticle.Text = "清空列表链接";
            }
        }

        if (Request["t"] == "placard")
        {
            this.placard.Visible = true;
        }

        // Request["t"] is null when t is absent, so this panel shows only for a present but empty
        // t; the settings load only while the width box is empty, keeping user edits across
        // postbacks.
        if (Request["t"] == "")
        {
            pic.Visible = true;
            if (picwidth.Text == "")
            {
                readpicwater();
            }
        }

        // The four picture variants share one panel; makepic_Click maps picbt.Text back to a tag
        // type, so "图片" and "图文" both become "art" and "首页" and "滚动图片" both become "img".
        if (Request["t"] == "pic")
        {
            picarticle.Visible = true;
            picbt.Text = "图片";
            makepic.Text = "生成图片链接";
            copypic.Text = "复制图片链接";
            clearpic.Text = "清空图片链接";
            if (articlesort.SelectedValue == "")
            {
                tb = "zwhy_kiiko_sort";
                readpicsort();
            }
        }

        if (Request["t"] == "picarticle")
        {
            picarticle.Visible = true;
            picbt.Text = "图文";
            makepic.Text = "生成图文链接";
            copypic.Text = "复制图文链接";
            clearpic.Text = "清空图文链接";
            if (articlesort.SelectedValue == "")
            {
                tb = "zwhy_kiiko_sort";
                readpicsort();
            }
        }

        if (Request["t"] == "index")
        {
            picarticle.Visible = true;
            picbt.Text = "首页";
            makepic.Text = "生成首页链接";
            copypic.Text = "复制首页链接";
            clearpic.Text = "清空首页链接";
            if (articlesort.SelectedValue == "")
            {
                tb = "zwhy_kiiko_sort";
                readpicsort();
            }
        }

        if (Request["t"] == "picscroll")
        {
            picarticle.Visible = true;
            picbt.Text = "滚动图片";
            makepic.Text = "生成滚动图片链接";
            copypic.Text = "复制滚动图片链接";
            clearpic.Text = "清空滚动图片链接";
            if (articlesort.SelectedValue == "")
            {
                tb = "zwhy_kiiko_sort";
                readpicsort();
            }
        }

        // The flash-style variants share one panel and one dropdown, flashsort; makeflash_Click
        // maps flashbt.Text to the tag type.
        if (Request["t"] == "flash")
        {
            flash.Visible = true;
            flashbt.Text = "幻灯";
            makeflash.Text = "生成幻灯链接";
            copyflash.Text = "复制幻灯链接";
            clearflash.Text = "清空幻灯链接";
            if (flashsort.SelectedValue == "")
            {
                tb = "zwhy_kiiko_sort";
                readflashsort();
            }
        }

        if (Request["t"] == "scrollpic")
        {
            flash.Visible = true;
            flashbt.Text = "滚动图";
            makeflash.Text = "生成滚动图链接";
            copyflash.Text = "复制滚动图链接";
            clearflash.Text = "清空滚动图链接";
            if (flashsort.SelectedValue == "")
            {
                tb = "zwhy_kiiko_sort";
                readflashsort();
            }
        }

        if (Request["t"] == "jr8")
        {
            flash.Visible = true;
            flashbt.Text = "jr8";
            makeflash.Text = "生成jr8链接";
            copyflash.Text = "复制jr8链接";
            clearflash.Text = "清空jr8链接";
            if (flashsort.SelectedValue == "")
            {
                tb = "zwhy_kiiko_sort";
                readflashsort();
            }
        }

        if (Request["t"] == "none")
        {
            flash.Visible = true;
            flashbt.Text = "暂时无名";
            makeflash.Text = "生成暂时无名链接";
            copyflash.Text = "复制暂时无名链接";
            clearflash.Text = "清空暂时无名链接";
            if (flashsort.SelectedValue == "")
            {
                tb = "zwhy_kiiko_sort";
                readflashsort();
            }
        }
    }

    /// <summary>
    /// Fills articlesort with top-level categories, those with sortid = 1 that also match the
    /// session condition, each followed at once by its subtree from childsort.
    /// </summary>
    protected void readsort()
    {
        //第一次读取时初始化sortid参数
        string sql = "select * from " + tb + "  where sortid =1 and " + Session["jmsortid"].ToString() + "";
        // The reader stays open while childsort opens further readers for each row, so readsql
        // must allow several readers to be open at the same time.
        DbDataReader myreader = mysql.readsql(sql);

        //设置默认的选择
        articlesort.Items.Add(new ListItem("请选择您要操作的栏目:", ""));

        while (myreader.Read())
        {
            articlesort.Items.Add(new ListItem(myreader["name"].ToString(), myreader["sortid"].ToString()));
            // The row's id column, not its sortid, becomes the parent key that childsort matches
            // against parentsortid.
            sortid = int.Parse(myreader["id"].ToString());
            i = "";
            childsort();
        }
        myreader.Close();
    }
    /// <summary>
    /// Depth-first walk: for each row whose parentsortid equals the shared sortid it adds an
    /// option, then sets sortid to that row's sortid column and recurses, so each subtree is listed
    /// right below its parent.
    /// </summary>
    protected void childsort()
    {
        string sql;
        // match holds the id of the row handled just before and temp0 the prefix that row used;
        // both are local, so each recursion level has its own pair.
        int match = 0;
        string temp0 = "";

        sql = "select * from " + tb + " where " + Session["jmsortid"].ToString() + " and parentsortid=" +
            sortid + "";

        DbDataReader myreader = mysql.readsql(sql);
        while (myreader.Read())
        {
            // A row keeps the previous row's prefix when its parentsortid equals that row's id;
            // otherwise one more marker is added to i, which the recursive calls may already have
            // lengthened. For example, the first child of parent 5 has parentsortid 5, which
            // differs from match 0, so it gets one marker.
            if (int.Parse(myreader["parentsortid"].ToString()) == match)
            {
                i = temp0;
            }
            else
            {
                i = i + "<font color=white>*</font>";
            }
            articlesort.Items.Add(new ListItem(i + myreader["name"].ToString(), myreader["sortid"].ToString()));
            // Within the recursion the parent key is the sortid column, unlike readsort, which
            // passes the id column.
            sortid = int.Parse(myreader["sortid"].ToString());
            match = int.Parse(myreader["id"].ToString());
            temp0 = i;
            //下面是迭代过程，读出子目录的子目录
            childsort();
        }
        myreader.Close();
    }
    /// <summary>
    /// Fills picsort the same way readsort fills articlesort, except that every row matching the
    /// session condition is read, with no sortid = 1 filter, and each row's sortid column is passed
    /// as the parent key.
    /// </summary>
    protected void readpicsort()
    {
        //第一次读取时初始化sortid参数
        string sql = "select * from " + tb + "  where " + Session["jmsortid"].ToString() + "";
        DbDataReader myreader = mysql.readsql(sql);

        //设置默认的选择
        picsort.Items.Add(new ListItem("请选择您要操作的栏目:", ""));
        while (myreader.Read())
        {
            picsort.Items.Add(new ListItem(myreader["name"].ToString(), myreader["sortid"].ToString()));
            sortid = int.Parse(myreader["sortid"].ToString());

            i = "";
            picchildsort();
        }
        myreader.Close();
    }
    /// <summary>
    /// Same depth-first prefix walk as childsort, writing into picsort and recursing into itself.
    /// </summary>
    protected void picchildsort()
    {
        string sql;
        int match = 0;
        string temp0 = "";

        sql = "select * from " + tb + " where " + Session["jmsortid"].ToString() + " and parentsortid=" +
            sortid + "";

        DbDataReader myreader = mysql.readsql(sql);
        while (myreader.Read())
        {
            if (int.Parse(myreader["parentsortid"].ToString()) == match)
            {
                i = temp0;
            }
            else
            {
                i = i + "<font color=white>*</font>";
            }
            picsort.Items.Add(new ListItem(i + myreader["name"].ToString(), myreader["sortid"].ToString()));
            sortid = int.Parse(myreader["sortid"].ToString());
            match = int.Parse(myreader["id"].ToString());
            temp0 = i;
            //下面是迭代过程，读出子目录的子目录
            picchildsort();
        }
        myreader.Close();
    }
    /// <summary>
    /// Fills flashsort with the same query and parent key as readpicsort.
    /// </summary>
    protected void readflashsort()
    {
        //第一次读取时初始化sortid参数
        string sql = "select * from " + tb + "  where " + Session["jmsortid"].ToString() + "";
        DbDataReader myreader = mysql.readsql(sql);

        //设置默认的选择
        flashsort.Items.Add(new ListItem("请选择您要操作的栏目:", ""));
        while (myreader.Read())
        {
            flashsort.Items.Add(new ListItem(myreader["name"].ToString(), myreader["sortid"].ToString()));
            sortid = int.Parse(myreader["sortid"].ToString());
            i = "";
            flashchildsort();
        }
        myreader.Close();
    }
    /// <summary>
    /// Same depth-first prefix walk as childsort, writing into flashsort and recursing into itself.
    /// </summary>
    protected void flashchildsort()
    {
        string sql;
        int match = 0;
        string temp0 = "";

        sql = "select * from " + tb + " where " + Session["jmsortid"].ToString() + " and parentsortid=" +
                sortid + "";

        DbDataReader myreader = mysql.readsql(sql);
        while (myreader.Read())
        {
            if (int.Parse(myreader["parentsortid"].ToString()) == match)
            {
                i = temp0;
            }
            else
            {
                i = i + "<font color=white>*</font>";
            }
            flashsort.Items.Add(new ListItem(i + myreader["name"].ToString(), myreader["sortid"].ToString()));
            sortid = int.Parse(myreader["sortid"].ToString());
            match = int.Parse(myreader["id"].ToString());
            temp0 = i;
            //下面是迭代过程，读出子目录的子目录
            flashchildsort();
        }
        myreader.Close();
    }
    /// <summary>
    /// Builds a 15-field article tag. For example, heading "文章", category "3" and hot checked gives
    /// "{art#*#3#*#…#*#True#*#…}", because bool values print as "True" or "False".
    /// </summary>
    protected void makearticle_Click(object sender, EventArgs e)
    {
        // If the heading matches none of the four cases, the tag starts with an empty type, giving
        // "{#*#…".
        string s1 = "";
        if (articlebt.Text == "文章")
        {
            s1 = "art";
        }
        if (articlebt.Text == "滚动")
        {
            s1 = "news";
        }
        if (articlebt.Text == "公告")
        {
            s1 = "placard";
        }
        if (articlebt.Text == "列表")
        {
            s1 = "list";
        }

        // For the DropDownLists read through .Text (articlepic, articlesj), ListControl.Text
        // returns the selected value.
        articleparameter.Text = "{" + s1 + "#*#" + articlesort.SelectedValue + "#*#" + articlelist.SelectedValue + "#*#" +
            articlehot.Checked + "#*#" + articlecommend.Checked + "#*#" + articlerow.Text.Trim() + "#*#" +
            articlecol.Text.Trim() + "#*#" + articletitle.Text.Trim() + "#*#" + articlepic.Text.Trim() + "#*#" +
            articlesortname.Checked + "#*#" + articleadmin.Checked + "#*#" + articlenumber.Checked + "#*#" +
            articlesj.Text.Trim() + "#*#" + articleopen.SelectedValue.Trim() + "#*#" + articlestyle.Text.Trim() + "}";
    }
    protected void cleararticle_Click(object sender, EventArgs e)
    {
        articleparameter.Text = "";
    }

    /// <summary>
    /// Builds a 12-field notice tag whose first field is "1" when scrolling is on and "0" when it
    /// is off.
    /// </summary>
    protected void makeplacard_Click(object sender, EventArgs e)
    {
        bool scroll = scrollyes.Checked;
        string s1;
        // bool.ToString yields "False" or "True", so this test is true only when the box is
        // unchecked.
        if (scroll.ToString() == "False")
        {
            s1 = "0";
        }
        else
        {
            s1 = "1";
        }

        placardparameter.Text = "{" + s1 + "#*#" + placardscrollfs.SelectedValue + "#*#" + placardscrollfast.Text.Trim() + "#*#" +
            placardlist.SelectedValue + "#*#" + placardrow.Text.Trim() + "#*#" + placardtitle.Text.Trim() + "#*#" +
            placardpic.SelectedValue + "#*#" + placardadmin.Checked + "#*#" + placardlooknumber.Checked + "#*#" +
            placardsj.SelectedValue + "#*#" + placardopen.Text.Trim() + "#*#" + placardstyle.Text.Trim() + "}";
        // Unchecking after each build means the next build counts as non-scrolling unless the box
        // is checked again.
        scrollyes.Checked = false;
    }

    protected void Button3_Click(object sender, EventArgs e)
    {
        placardparameter.Text = "";
    }
    /// <summary>
    /// Checks the size and watermark inputs, fills defaults, then saves all 17 values as one
    /// comma-joined string in zwhy_kiiko_pics.openpic for the rows matching the session condition.
    /// </summary>
    protected void savepic_Click(object sender, EventArgs e)
    {
        if (openpic.Checked == true)
        {
            //图片大小
            if (int.Parse(picwidth.Text) < 0)
            {
                picwidth.Text = "900";
            }
            if (int.Parse(picheight.Text) < 0)
            {
                picheight.Text = "120";
            }
        }

        if (addpicopen.Checked)
        {
            // Only the inputs of the chosen watermark kind are checked, and a missing text or
            // image path stops the save before anything is written.
            if (addwaterfont.Checked)
            {
                if (picfont.Text.Trim() == "")
                {
                    Response.Write("<script language=javascript>alert('必须填写水印文字才能生成！');</script>");
                    return;
                }
                if (int.Parse(picfontsize.Text) < 0)
                {
                    picfontsize.Text = "15";
                }
                if (int.Parse(picfontpositionx.Text) < 0)
                {
                    picfontpositionx.Text = "0";
                }
                if (int.Parse(picfontpostiony.Text) < 0)
                {
                    picfontpostiony.Text = "0";
                }
            }
            else
            {
                if (picpicfile.Text.Trim() == "")
                {
                    Response.Write("<script language=javascript>alert('必须填写水印图片地址才能生成！');</script>");
                    return;
                }
                if (int.Parse(picpicpositionx.Text) < 0)
                {
                    picpicpositionx.Text = "0";
                }
                if (int.Parse(picpicpositiony.Text) < 0)
                {
                    picpicpositiony.Text = "0";
                }
            }
        }

        // Values sit at even indexes and commas at odd ones, so the joined string has 17 fields in
        // the order readpicwater expects: 0 resize on, 1–2 size, 3 watermark on, 4 text kind, 5–12
        // text settings, 13–16 image settings.
        string[] p1 = new string[33];
        p1[0] = openpic.Checked.ToString();
        p1[1] = ",";
        p1[2] = picwidth.Text.Trim();
        p1[3] = ",";
        p1[4] = picheight.Text.Trim();
        p1[5] = ",";
        p1[6] = addpicopen.Checked.ToString();
        p1[7] = ",";
        p1[8] = addwaterfont.Checked.ToString();
        p1[9] = ",";
        p1[10] = picfont.Text.Trim();
        p1[11] = ",";
        p1[12] = picfontstyle.SelectedValue.Trim();
        p1[13] = ",";
        p1[14] = picfontsize.Text.Trim();
        p1[15] = ",";
        p1[16] = picfontcolor.SelectedValue.Trim();
        p1[17] = ",";
        p1[18] = picfontbold.SelectedValue.Trim();
        p1[19] = ",";
        p1[20] = picfontposition.SelectedValue.Trim();
        p1[21] = ",";
        p1[22] = picfontpositionx.Text.Trim();
        p1[23] = ",";
        p1[24] = picfontpostiony.Text.Trim();
        p1[25] = ",";
        p1[26] = picpicfile.Text.Trim();
        p1[27] = ",";
        p1[28] = picpicposition.SelectedValue.Trim();
        p1[29] = ",";
        p1[30] = picpicpositionx.Text.Trim();
        p1[31] = ",";
        p1[32] = picpicpositiony.Text.Trim();
        string str = string.Concat(p1);
        // Doubling single quotes keeps the value inside the SQL string literal.
        mysql.executesql("update zwhy_kiiko_pics set openpic='" + str.Replace("'", "''") + "' where " + Session["jmsortid"].ToString() + "");
        Response.Write("<script language=javascript>alert('保存生成链接成功！');");
        Response.Write("</script>");
    }
    /// <summary>
    /// Only disables the size boxes; nothing in this page enables them again.
    /// </summary>
    protected void picno_CheckedChanged(object sender, EventArgs e)
    {
        picwidth.Enabled = false;
        picheight.Enabled = false;
    }
    /// <summary>
    /// Loads the saved openpic string from the first matching row into the watermark controls and
    /// writes a status summary into jb.
    /// </summary>
    protected void readpicwater()
    {
        string sql = "select * from zwhy_kiiko_pics where " + Session["jmsortid"].ToString() + "";
        DbDataReader myreader = mysql.readsql(sql);
        // The result of Read is not checked, so at least one row must match the session condition
        // before the column is read.
        myreader.Read();
        string aa = myreader["openpic"].ToString();
        // Field indexes follow the layout savepic_Click writes: index 1 is width and index 2 is
        // height, with flags at 0, 3 and 4.
        picwidth.Text = aa.Split(',')[1];
        picheight.Text = aa.Split(',')[2];
        picfont.Text = aa.Split(',')[5];
        picfontstyle.SelectedValue = aa.Split(',')[6];
        picfontsize.Text = aa.Split(',')[7];
        // Setting Text on a DropDownList selects the item with that value, the same as
        // SelectedValue on the neighbouring lines.
        picfontcolor.Text = aa.Split(',')[8];
        picfontbold.SelectedValue = aa.Split(',')[9];
        picfontposition.SelectedValue = aa.Split(',')[10];
        picfontpositionx.Text = aa.Split(',')[11];
        picfontpostiony.Text = aa.Split(',')[12];
        picpicfile.Text = aa.Split(',')[13];
        picpicposition.SelectedValue = aa.Split(',')[14];
        picpicpositionx.Text = aa.Split(',')[15];
        picpicpositiony.Text = aa.Split(',')[16];
        myreader.Close();
        // Compared with "True" because savepic_Click stores bool.ToString output.
        if (aa.Split(',')[0] == "True")
        {
            openpic.Checked = true;
            jb.Text = "图片大小：开启；";
        }
        else
        {
            closepic.Checked = true;
            jb.Text = "图片大小：关闭；";
        }

        if (aa.Split(',')[3] == "True")
        {
            addpicopen.Checked = true;
            jb.Text += "水印：开启，";
            if (aa.Split(',')[4] == "True")
            {
                addwaterfont.Checked = true;
                jb.Text += "文字水印";
            }
            else
            {
                addwaterpic.Checked = true;
                jb.Text += "图片水印";
            }
        }
        else
        {
            addpicclose.Checked = true;
            if (aa.Split(',')[4] == "True")
            {
                addwaterfont.Checked = true;
                jb.Text += "文字水印";
            }
            else
            {
                addwaterpic.Checked = true;
                jb.Text += "图片水印";
            }
            jb.Text += "（水印：关闭）";
        }
    }
    /// <summary>
    /// Builds an 18-field picture tag whose type is "art" or "img" depending on the heading; the
    /// scroll fields gd, gdfx, gdspeed, gdg and gdk follow the style fields.
    /// </summary>
    protected void makepic_Click(object sender, EventArgs e)
    {
        string s1 = "";
        if (picbt.Text == "图文")
        {
            s1 = "art";
        }
        if (picbt.Text == "图片")
        {
            s1 = "art";
        }
        if (picbt.Text == "首页")
        {
            s1 = "img";
        }
        if (picbt.Text == "滚动图片")
        {
            s1 = "img";
        }

        picparament.Text = "{" + s1 + "#*#" + picsort.SelectedValue.Trim() + "#*#" + piclist.SelectedValue.Trim()
            + "#*#" + pichot.Checked + "#*#" + piccomend.Checked + "#*#" +
            picrow.Text.Trim() + "#*#" + piccol.Text.Trim() + "#*#" + pictitle.Text.Trim() + "#*#" +
            widthpic.Text.Trim() + "#*#" + heightpic.Text.Trim() + "#*#" + picopen.Text.Trim() + "#*#" +
            picstyle.Text.Trim() + "#*#" + imgstyle.Text.Trim() + "#*#"
            + gd.Checked + "#*#" + gdfx.SelectedValue + "#*#" + gdspeed.Text.Trim() + "#*#" + gdg.Text.Trim() + "#*#" + gdk.Text.Trim() + "}";
        // The scroll box is cleared after each build, so each tag needs scrolling checked again.
        gd.Checked = false;
    }
    protected void clearpic_Click(object sender, EventArgs e)
    {
        picparament.Text = "";
    }
    /// <summary>
    /// Builds a 9-field tag; the heading maps to "slc", "scrollpicc", "jr8" or "none", and any
    /// other heading leaves the type empty.
    /// </summary>
    protected void makeflash_Click(object sender, EventArgs e)
    {
        string s1 = "";
        if (flashbt.Text == "幻灯")
        {
            s1 = "slc";
        }
        if (flashbt.Text == "滚动图")
        {
            s1 = "scrollpicc";
        }
        if (flashbt.Text == "jr8")
        {
            s1 = "jr8";
        }
        if (flashbt.Text == "暂时无名")
        {
            s1 = "none";
        }
        flashparament.Text = "{" + s1 + "#*#" + flashsort.SelectedValue.Trim() + "#*#" + flashlist.SelectedValue.Trim()
            + "#*#" + flashhot.Checked + "#*#" + flashcommend.Checked +
            "#*#" + flashrow.Text.Trim() + "#*#" + flashwidth.Text.Trim() + "#*#" +
            flashheight.Text.Trim() + "#*#" + titlelong.Text.Trim() + "}";
    }
    protected void clearflash_Click(object sender, EventArgs e)
    {
        flashparament.Text = "";
    }
}
