/*
 * Admin page that builds template tag strings and saves image watermark settings. Page_Load checks
 * the session permission, then uses the "action" query value to show one panel, set its labels and
 * fill that panel's category dropdown from the sort table named in tb. The click handlers read
 * those labels back to pick the tag name, then join control values with commas into a
 * "{$name(...)}" string that the admin copies. Watermark settings live as one comma-joined value
 * in the data table row named 'picwater'; savepic_Click writes it and readpicwater reads it back
 * by position, so both must keep the same field order.
 */
using valtaria;

using FredCK.FCKeditorV2;

using System;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class admin_data : System.Web.UI.Page ,IRequiresSessionState
    {
        /// <summary>
        /// Helper used for every read (readsql returns an OleDbDataReader the caller closes) and
        /// for the single write (executesql).
        /// </summary>
        private database db = new database();
        /// <summary>
        /// Id of the category whose children the next childsort-style call will query; each call
        /// overwrites it before recursing, so it only holds a meaningful value just before a call.
        /// </summary>
        public int sortid;
        /// <summary>
        /// Indent prefix of full-width spaces put in front of child category names; reset to "" for
        /// each top-level category.
        /// </summary>
        public string i; 
        /// <summary>
        /// Sort table name that Page_Load sets before any read*sort call; it is joined straight
        /// into the SQL text of all six category readers.
        /// </summary>
        public string tb;
        protected void Page_Load(object sender, EventArgs e)
        {
             // Because of ||, Session["admin_data"] is only read when "admin" is set; a missing
             // login or an "admin_data" of "False" alerts, redirects to adminmain.aspx and ends
             // the response.
             if ((Session["admin"] == null) || (Session["admin_data"].ToString() == "False"))
           {
               Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
               Response.Write("<script>window.location.href='adminmain.aspx'</script>");
               Response.End();
               return;
           }
             // When the "key" cookie holds "no", only the notice table is written and the return
             // skips all panel setup below.
             if (Request.Cookies["key"].Value.ToString() == "no")
             {
                 Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
                 return;
             }
            // The news panel serves four actions; only tb and the labels differ, and the labels
            // matter later because makearticle_Click picks the tag name by comparing
            // articlebt.Text.
            if (Request["action"] == "news")
            {
                this.news.Visible = true;
                
                // Categories and labels are loaded only while the dropdown has no selected value,
                // so a postback that already has a selection does not add the category items a
                // second time.
                if (articlesort.SelectedValue == "")
                {
                    tb = "newssort";

                    // tb must already be set here, because readsort and childsort build their
                    // queries from it.
                    readsort();
                    // This exact text is the mode marker for makearticle_Click; changing it means
                    // changing the matching comparison there.
                    articlebt.Text = "新闻文章调用";
                    makearticle.Text = "生成新闻文章标签调用参数";
                    copyarticle.Text = "复制新闻文章标签调用参数";
                    cleararticle.Text = "清空新闻文章标签调用参数";
                }

            }

            if (Request["action"] == "product")
            {
                this.news.Visible = true;
                
                if (articlesort.SelectedValue == "")
                {
                    tb = "productsort";

                    readsort();
                    articlebt.Text = "产品文章调用";
                    makearticle.Text = "生成产品文章标签调用参数";
                    copyarticle.Text = "复制产品文章标签调用参数";
                    cleararticle.Text = "清空产品文章标签调用参数";
                }

            }
            if (Request["action"] == "down")
            {
                this.news.Visible = true;
                
                if (articlesort.SelectedValue == "")
                {
                    tb = "downsort";

                    readsort();
                    articlebt.Text = "下载文章调用";
                    makearticle.Text = "生成下载文章标签调用参数";
                    copyarticle.Text = "复制下载文章标签调用参数";
                    cleararticle.Text = "清空下载文章标签调用参数";
                }

            }
            if (Request["action"] == "job")
            {
                this.news.Visible = true;
                
                if (articlesort.SelectedValue == "")
                {
                    tb = "jobsort";

                    readsort();
                    articlebt.Text = "招聘文章调用";
                    makearticle.Text = "生成招聘文章标签调用参数";
                    copyarticle.Text = "复制招聘文章标签调用参数";
                    cleararticle.Text = "清空招聘文章标签调用参数";
                }

            }
            // The placard panel has no category list, so nothing else is loaded for it.
            if (Request["action"] == "placard")
            {
                this.placard.Visible = true;
            }
            if (Request["action"] == "pic")
            {
                pic.Visible = true;
                // An empty width box means the saved settings have not been loaded yet; once it
                // holds a value, reloading is skipped so edits the admin typed are not overwritten
                // before savepic_Click runs.
                if (picwidth.Text == "")
                {
                    readpicwater();
                }
               
            }
            if (Request["action"] == "newspic")
            {
                picarticle.Visible = true;
                // Unlike the article panel, these labels are set on every load, even when picsort
                // already has a selection; makepic_Click compares picbt.Text against them.
                picbt.Text = "新闻图片调用";
                makepic.Text = "生成新闻图片标签调用参数";
                copypic.Text = "复制新闻图片标签调用参数";
                clearpic.Text = "清空新闻图片标签调用参数";
                if (picsort.SelectedValue == "")
                {
                    tb = "newssort";

                    readpicsort();
                }
            }
            if (Request["action"] == "productpic")
            {
                picarticle.Visible = true;
                picbt.Text = "产品图片调用";
                makepic.Text = "生成产品图片标签调用参数";
                copypic.Text = "复制产品图片标签调用参数";
                clearpic.Text = "清空产品图片标签调用参数";
                if (picsort.SelectedValue == "")
                {
                    tb = "productsort";

                    readpicsort();
                }
            }
            if (Request["action"] == "downpic")
            {
                picarticle.Visible = true;
                picbt.Text = "下载图片调用";
                makepic.Text = "生成下载图片标签调用参数";
                copypic.Text = "复制下载图片标签调用参数";
                clearpic.Text = "清空下载图片标签调用参数";
                if (picsort.SelectedValue == "")
                {
                    tb = "downsort";

                    readpicsort();
                }
            }
            if (Request["action"] == "jobpic")
            {
                picarticle.Visible = true;
                picbt.Text = "招聘图片调用";
                makepic.Text = "生成招聘图片标签调用参数";
                copypic.Text = "复制招聘图片标签调用参数";
                clearpic.Text = "清空招聘图片标签调用参数";
                if (picsort.SelectedValue == "")
                {
                    tb = "jobsort";

                    readpicsort();
                }
            }
            if (Request["action"] == "newsflash")
            {
                // flashbt.Text is the mode marker read by makeflash_Click, in the same way as the
                // article and picture panels.
                flash.Visible = true;
                flashbt.Text = "新闻幻灯片调用";
                makeflash.Text = "生成新闻幻灯片调用标签";
                copyflash.Text = "复制新闻幻灯片调用标签";
                clearflash.Text = "清空新闻幻灯片调用标签";
                if (flashsort.SelectedValue == "")
                {
                    tb = "newssort";
                    readflashsort();
                }
            }
            if (Request["action"] == "productflash")
            {
                flash.Visible = true;
                flashbt.Text = "产品幻灯片调用";
                makeflash.Text = "生成产品幻灯片调用标签";
                copyflash.Text = "复制产品幻灯片调用标签";
                clearflash.Text = "清空产品幻灯片调用标签";
                if (flashsort.SelectedValue == "")
                {
                    tb = "productsort";
                    readflashsort();
                }
            }
            if (Request["action"] == "downflash")
            {
                flash.Visible = true;
                flashbt.Text = "下载幻灯片调用";
                makeflash.Text = "生成下载幻灯片调用标签";
                copyflash.Text = "复制下载幻灯片调用标签";
                clearflash.Text = "清空下载幻灯片调用标签";
                if (flashsort.SelectedValue == "")
                {
                    tb = "downsort";
                    readflashsort();
                }
            }
            if (Request["action"] == "jobflash")
            {
                flash.Visible = true;
                flashbt.Text = "招聘幻灯片调用";
                makeflash.Text = "生成招聘幻灯片调用标签";
                copyflash.Text = "复制招聘幻灯片调用标签";
                clearflash.Text = "清空招聘幻灯片调用标签";
                if (flashsort.SelectedValue == "")
                {
                    tb = "jobsort";
                    readflashsort();
                }
            }
        }
        protected void readsort()
        {
            string sql = "select * from " + tb + " where attributeid=0";
            OleDbDataReader reader = db.readsql(sql);

            articlesort.Items.Add(new ListItem("全部分类", "0"));


            while (reader.Read())
            {

                articlesort.Items.Add(new ListItem(reader["name"].ToString(), reader["id"].ToString()));
                sortid = int.Parse(reader["id"].ToString());
                // Reset the shared indent so each top-level category's children start one level
                // in.
                i = "";
                childsort();
            
            }

            reader.Close();
        }
        protected void childsort()
        {
            int i0 = 0;
            string i1 = "";

            string sql1 = "select * from " + tb + " where attributeid=" + sortid + "";
            OleDbDataReader reader1 = db.readsql(sql1);

            while (reader1.Read())
            {

                // The first row of each call always differs from i0 = 0 for a nonzero parent, so
                // it adds a level; later siblings share the parent id and take the else branch.
                if (int.Parse(reader1["attributeid"].ToString()) != i0)
                {
                    i = i + "　";
                }
                else
                {
                    // Undoes the extra spaces the previous sibling's recursion added to the shared
                    // i, since the recursive call does not restore it on return.
                    i = i1;
                }
                articlesort.Items.Add(new ListItem(i + reader1["name"].ToString(), reader1["id"].ToString()));
                // sortid is set to this row's id just before recursing; later siblings set it
                // again, so the caller's value does not need restoring.
                sortid = int.Parse(reader1["id"].ToString());
                i0 = int.Parse(reader1["attributeid"].ToString());
                i1 = i;


                childsort();
            }
            reader1.Close();
        }
        /// <summary>
        /// Same depth-first category fill as readsort, but into picsort through picchildsort.
        /// </summary>
        protected void readpicsort()
        {
            string sql = "select * from " + tb + " where attributeid=0";
            OleDbDataReader reader = db.readsql(sql);

            picsort.Items.Add(new ListItem("全部分类", "0"));


            while (reader.Read())
            {

                picsort.Items.Add(new ListItem(reader["name"].ToString(), reader["id"].ToString()));
                sortid = int.Parse(reader["id"].ToString());
                i = "";
                picchildsort();

            }

            reader.Close();
        }
        /// <summary>
        /// Same indent logic as childsort, writing into picsort; tb and sortid are shared with the
        /// other category readers.
        /// </summary>
        protected void picchildsort()
        {
            int i0 = 0;
            string i1 = "";

            string sql1 = "select * from " + tb + " where attributeid=" + sortid + "";
            OleDbDataReader reader1 = db.readsql(sql1);

            while (reader1.Read())
            {

                if (int.Parse(reader1["attributeid"].ToString()) != i0)
                {
                    i = i + "　";
                }
                else
                {
                    i = i1;
                }
                picsort.Items.Add(new ListItem(i + reader1["name"].ToString(), reader1["id"].ToString()));
                sortid = int.Parse(reader1["id"].ToString());
                i0 = int.Parse(reader1["attributeid"].ToString());
                i1 = i;


                picchildsort();
            }
            reader1.Close();
        }
        /// <summary>
        /// Same depth-first category fill as readsort, but into flashsort through flashchildsort.
        /// </summary>
        protected void readflashsort()
        {
            string sql = "select * from " + tb + " where attributeid=0";
            OleDbDataReader reader = db.readsql(sql);

            flashsort.Items.Add(new ListItem("全部分类", "0"));


            while (reader.Read())
            {

                flashsort.Items.Add(new ListItem(reader["name"].ToString(), reader["id"].ToString()));
                sortid = int.Parse(reader["id"].ToString());
                i = "";
                flashchildsort();

            }

            reader.Close();
        }
        /// <summary>
        /// Same indent logic as childsort, writing into flashsort.
        /// </summary>
        protected void flashchildsort()
        {
            int i0 = 0;
            string i1 = "";

            string sql1 = "select * from " + tb + " where attributeid=" + sortid + "";
            OleDbDataReader reader1 = db.readsql(sql1);

            while (reader1.Read())
            {

                if (int.Parse(reader1["attributeid"].ToString()) != i0)
                {
                    i = i + "　";
                }
                else
                {
                    i = i1;
                }
                flashsort.Items.Add(new ListItem(i + reader1["name"].ToString(), reader1["id"].ToString()));
                sortid = int.Parse(reader1["id"].ToString());
                i0 = int.Parse(reader1["attributeid"].ToString());
                i1 = i;


                flashchildsort();
            }
            reader1.Close();
        }
        /// <summary>
        /// Picks the tag name from the panel title set in Page_Load; if the title matches none of
        /// the four, the name stays empty and the output starts with "{$(".
        /// </summary>
        protected void makearticle_Click(object sender, EventArgs e)
        {


            string diaoyong = "";
            if (articlebt.Text == "新闻文章调用")
            {
                diaoyong = "article";
            }
            else if (articlebt.Text == "产品文章调用")
            {
                diaoyong = "product";
            }
            else if (articlebt.Text == "下载文章调用")
            {
                diaoyong = "down";
            }
            else if (articlebt.Text == "招聘文章调用")
            {
                diaoyong = "job";
            }
            // Fourteen positional values: category, list, hot, commend, rows, columns, title
            // length, picture, sort name, admin, number, time, open mode and style. Checkboxes
            // become "True" or "False" and text boxes are inserted as typed, so a comma typed into
            // a box adds an extra position.
            this.articleparameter.Text = "{$"+ diaoyong +"(" +articlesort.SelectedValue+"," +articlelist.SelectedValue+"," +articlehot.Checked.ToString()
                +"," +articlecommend.Checked.ToString()+ "," +articlerow.Text.Trim()+ "," +articlecol.Text.Trim()+ "," +articletitle.Text.Trim()+"," +articlepic.Text.Trim()
                +"," +articlesortname.Checked.ToString() +"," +articleadmin.Checked.ToString()+ "," +articlenumber.Checked.ToString()+ "," +articlesj.Text.Trim()+ "," +articleopen.SelectedValue.Trim()
                +"," +articlestyle.Text.Trim()+ ")}";

        }
        protected void cleararticle_Click(object sender, EventArgs e)
        {
             this.articleparameter.Text = "";
        }
   
        /// <summary>
        /// Scroll flag is inverted: a checked scrollyes gives "0" and unchecked gives "1";
        /// comparing a.ToString() with "True" is the same as testing a.
        /// </summary>
        protected void makeplacard_Click(object sender, EventArgs e)
        {
            bool a = this.scrollyes.Checked;
            String b;
            if (a.ToString() == "True")
            {
                b = "0";
            }
            else
            {
                b = "1";
            }
            // Twelve positional values: scroll flag, scroll mode, speed, list, rows, title length,
            // picture, admin, view count, time, open mode and style.
            this.placardparameter.Text = "{$placard(" + b + "," + placardscrollfs.SelectedValue + "," + placardscrollfast.Text.Trim() + "," + placardlist.SelectedValue + "," + placardrow.Text.Trim() + "," + placardtitle.Text.Trim()
                + "," + placardpic.SelectedValue + "," + placardadmin.Checked.ToString() + "," + placardlooknumber.Checked.ToString() + "," + placardsj.SelectedValue + "," + placardopen.Text.Trim()
                + "," + placardstyle.Text.Trim() + ")}";
            // Unchecks scrollyes after the tag is built, so the next render shows the box cleared.
            this.scrollyes.Checked = false;
        }

        protected void Button3_Click(object sender, EventArgs e)
        {
            this.placardparameter.Text = "";
        }
        /// <summary>
        /// Negative numbers are only clamped for options that are switched on; int.Parse throws a
        /// FormatException when a checked box holds non-numeric or empty text.
        /// </summary>
        protected void savepic_Click(object sender, EventArgs e)
        {
            if (this.openpic.Checked)
            {
                if (int.Parse(this.picwidth.Text) < 0)
                {
                    this.picwidth.Text = "0";
                }
                if (int.Parse(this.picheight.Text) < 0)
                {
                    this.picheight.Text = "0";
                }
            }
            if (this.addpicopen.Checked)
            {
                if (this.addwaterfont.Checked)
                {
                    // Font watermark mode needs text; without it the handler alerts and returns
                    // before anything is saved.
                    if (this.picfont.Text.Trim() == "")
                    {
                        Response.Write("<script>alert('水印文字不能为空！')</script>");
                        return;
                    }
                    if (int.Parse(this.picfontsize.Text) < 0)
                    {
                        // A negative font size falls back to 12 rather than 0.
                        this.picfontsize.Text = "12";
                    }
                    if (int.Parse(this.picfontpositionx.Text) < 0)
                    {
                        this.picfontpositionx.Text = "0";
                    }
                    if (int.Parse(this.picfontpostiony.Text) < 0)
                    {
                        this.picfontpostiony.Text = "0";
                    }

                }
                else
                {
                    // Image watermark mode needs a file name; the handler alerts and returns
                    // before saving when it is blank.
                    if (this.picpicfile.Text.Trim() == "")
                    {
                        Response.Write("<script>alert('图片水印文件不能为空！')</script>");
                        return;
                    }
                    if (int.Parse(this.picpicpositionx.Text) < 0)
                    {
                        this.picpicpositionx.Text = "0";
                    }
                    if (int.Parse(this.picpicpositiony.Text) < 0)
                    {
                        this.picpicpositiony.Text = "0";
                    }
                }
            }

            // Seventeen fields in the order readpicwater reads them: 0 resize on, 1 width, 2
            // height, 3 watermark on, 4 font mode, 5 text, 6 font style, 7 size, 8 colour, 9 bold,
            // 10 font position, 11-12 font x/y, 13 image file, 14 image position, 15-16 image x/y.
            String a = this.openpic.Checked.ToString() + "," + this.picwidth.Text.Trim() + "," + this.picheight.Text.Trim() + "," + this.addpicopen.Checked.ToString() + "," + this.addwaterfont.Checked.ToString() + "," +
                this.picfont.Text.Trim() + "," + this.picfontstyle.SelectedValue.Trim() + "," + this.picfontsize.Text.Trim() + "," + this.picfontcolor.SelectedValue.Trim() + "," + this.picfontbold.SelectedValue.Trim() + "," +
                this.picfontposition.SelectedValue.Trim() + "," + this.picfontpositionx.Text.Trim() + "," + this.picfontpostiony.Text.Trim() + "," + this.picpicfile.Text.Trim() + "," + this.picpicposition.SelectedValue.Trim() + "," +
                this.picpicpositionx.Text.Trim() + "," + this.picpicpositiony.Text.Trim();

            // Doubling single quotes keeps the saved value inside the SQL string literal; a comma
            // typed into a text box still shifts every later field when it is split again.
            string sql = "update data set [values]='" + a.Replace("'", "''") + "' where name='picwater'";
            db.executesql(sql);
            Response.Write("<script>alert('设置保存成功！')</script>");
            // Reloading with action=pic starts a fresh request with an empty width box, so
            // Page_Load rereads the saved row.
            Response.Write("<script>location.href='data.aspx?action=pic'</script>");

        }

        /// <summary>
        /// Only disables the width and height boxes; nothing in this class enables them again.
        /// </summary>
        protected void picno_CheckedChanged(object sender, EventArgs e)
        {
            this.picwidth.Enabled = false;
            this.picheight.Enabled = false;
        }
        /// <summary>
        /// Precondition: a row named 'picwater' must exist and its value must have at least 17
        /// comma-separated parts, because Read's result is not checked and indexes go up to 16.
        /// </summary>
        protected void readpicwater()
        {

            string sql = "select * from data where name='picwater'";
            OleDbDataReader reader = db.readsql(sql);
            reader.Read();
            string shuiyin = reader["values"].ToString();
            // Indexes 1-2 and 5-16 go to the input controls; indexes 0, 3 and 4 only set radio
            // buttons and scripts below.
            this.picwidth.Text = shuiyin.Split(',')[1];
            this.picheight.Text = shuiyin.Split(',')[2];

            this.picfont.Text = shuiyin.Split(',')[5];
            this.picfontstyle.SelectedValue = shuiyin.Split(',')[6];
            this.picfontsize.Text = shuiyin.Split(',')[7];
            this.picfontcolor.Text = shuiyin.Split(',')[8];
            this.picfontbold.SelectedValue = shuiyin.Split(',')[9];
            this.picfontposition.SelectedValue = shuiyin.Split(',')[10];
            this.picfontpositionx.Text = shuiyin.Split(',')[11];
            this.picfontpostiony.Text = shuiyin.Split(',')[12];

            this.picpicfile.Text = shuiyin.Split(',')[13];
            this.picpicposition.SelectedValue = shuiyin.Split(',')[14];
            this.picpicpositionx.Text = shuiyin.Split(',')[15];
            this.picpicpositiony.Text = shuiyin.Split(',')[16];

            // The reader is closed before the branches, which only use the string already read.
            reader.Close();

            // jb collects client script calls for the page: first picopen or picclose from field
            // 0, then the watermark state.
            if (shuiyin.Split(',')[0] == "True")
            {
                this.openpic.Checked = true;
                jb.Text = "<script>picopen();</script>";
            }
            else
            {
                this.closepic.Checked = true;
                jb.Text = "<script>picclose();</script>";
            }
            if (shuiyin.Split(',')[3] == "True")
            {
                this.addpicopen.Checked = true;
                jb.Text = jb.Text + "\n" + "<script>wateropen();</script>";
                // With watermark on, wateropen is added first, then waterfont or waterpic from
                // field 4.
                if (shuiyin.Split(',')[4] == "True")
                {
                    this.addwaterfont.Checked = true;
                    jb.Text = jb.Text + "\n" + "<script>waterfont();</script>";
                }
                else
                {
                    this.addwaterpic.Checked = true;
                    jb.Text = jb.Text + "\n" + "<script>waterpic();</script>";
                }

            }
            else
            {
                this.addpicclose.Checked = true;
                // With watermark off, the saved mode radio is still chosen and its script added
                // before waterclose, so the mode is kept for when the admin turns it on again.
                if (shuiyin.Split(',')[4] == "True")
                {
                    this.addwaterfont.Checked = true;
                    jb.Text = jb.Text + "\n" + "<script>waterfont();</script>";
                }
                else
                {
                    this.addwaterpic.Checked = true;
                    jb.Text = jb.Text + "\n" + "<script>waterpic();</script>";
                }
                jb.Text = jb.Text + "\n" + "<script>waterclose();</script>";
            }

        }
        /// <summary>
        /// Picks the picture tag name from picbt.Text the same way makearticle_Click uses
        /// articlebt.Text; an unmatched title leaves the name empty.
        /// </summary>
        protected void makepic_Click(object sender, EventArgs e)
        {
            string diaoyong = "";
            if (picbt.Text == "新闻图片调用")
            {
                diaoyong = "picarticle";
            }
            else if (picbt.Text == "产品图片调用")
            {
                diaoyong = "picproduct";
            }
            else if (picbt.Text == "下载图片调用")
            {
                diaoyong = "picdown";
            }
            else if (picbt.Text == "招聘图片调用")
            {
                diaoyong = "picjob";
            }
            // Seventeen positional values: category, list, hot, commend, rows, columns, title
            // length, image width and height, open mode, item style, image style, scroll flag,
            // scroll direction, speed, and the two values from gdg and gdk.
            this.picparament.Text = "{$" + diaoyong + "(" + picsort.SelectedValue.Trim() + "," + piclist.SelectedValue.Trim() + "," + pichot.Checked.ToString()
            + "," + piccomend.Checked.ToString() + "," + picrow.Text.Trim() + "," + piccol.Text.Trim() + "," + pictitle.Text.Trim() + "," + widthpic.Text.Trim()
            + "," + heightpic.Text.Trim() + "," + picopen.Text.Trim() + "," + picstyle.Text.Trim() + "," + imgstyle.Text.Trim() + "," + gd.Checked.ToString()
            + "," + gdfx.SelectedValue + "," + gdspeed.Text.Trim() + "," + gdg.Text.Trim() + "," + gdk.Text.Trim() + ")}";
            // Unchecks the scroll box after the tag is built, as makeplacard_Click does for
            // scrollyes.
            this.gd.Checked = false;
        }

        protected void clearpic_Click(object sender, EventArgs e)
        {
            this.picparament.Text = "";
        }

        /// <summary>
        /// Picks the slideshow tag name (nflash, pflash, dflash or jflash) from flashbt.Text; an
        /// unmatched title leaves it empty.
        /// </summary>
        protected void makeflash_Click(object sender, EventArgs e)
        {
            string diaoyong = "";
            if (flashbt.Text == "新闻幻灯片调用")
            {
                diaoyong = "nflash";
            }
            else if (flashbt.Text == "产品幻灯片调用")
            {
                diaoyong = "pflash";
            }
            else if (flashbt.Text == "下载幻灯片调用")
            {
                diaoyong = "dflash";
            }
            else if (flashbt.Text == "招聘幻灯片调用")
            {
                diaoyong = "jflash";
            }
            // Eight positional values: category, list, hot, commend, rows, width, height and title
            // length.
            this.flashparament.Text = "{$" + diaoyong + "(" + flashsort.SelectedValue.Trim() + "," + flashlist.SelectedValue.Trim() + "," + flashhot.Checked.ToString()
            + "," + flashcommend.Checked.ToString() + "," + flashrow.Text.Trim() + "," + flashwidth.Text.Trim() + "," + flashheight.Text.Trim() + "," + titlelong.Text.Trim()
             + ")}";
        }

        protected void clearflash_Click(object sender, EventArgs e)
        {
            this.flashparament.Text = "";
        }
}
