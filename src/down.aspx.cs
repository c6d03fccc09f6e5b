/*
 * Serves a download list page or a single download item, after host checks that can end the
 * response early or add notices. Session["kzm"] holds the output mode and Session["downid"] the
 * item, and both are set from the query string before any page is built. With no downid parameter,
 * readdown, downsort and readdownlist build downhtml. Otherwise readdownid, replacecontent, up,
 * next and addlooknumber build contenthtml, in that order. In html mode the result passes through
 * ftzz before it is written.
 */
using System;


using System.Configuration;


using System.Web;

using System.Web.Security;

using System.Web.UI;

using System.Web.UI.WebControls;

using System.Web.UI.WebControls.WebParts;

using System.Web.UI.HtmlControls;

using System.Data.OleDb;


public partial class down : System.Web.UI.Page
{

  public string downhtml;

  public string contenthtml;

  public  string sortcondition;

  public string listcondition;

  public string selectsort;

  public string i;
  public string kzm;
  public string cndirectory;

  public string endirectory;

  public int sortid;



  protected void Page_Load(object sender, EventArgs e)
  {
 #region

    // When readurl returns the marker text for this host, a notice and a ten-second refresh are
    // written and nothing below runs.
    if (x0a02dd56884b20d8.readurl("非法域名+" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "非法域名")
    {
      Response.Write("对不起，你使用的域名系统尚未绑定，绑定请联系QQ；10000001，或加官方QQ群；10000002交流学习，谢谢支持。。");
       Response.Write("<meta http-equiv='refresh' content='10, url=http://www.vendor.example'>");

      return;
    }

    while (x0a02dd56884b20d8.readurl("非法域名+" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "非法域名")
    {
        Response.Write("<div class='friendlink' style='position:absolute;'>");
        Response.Write("<a target='_blank'>" + Session["userdns"].ToString() + "</a></div>");
        break;
    }

    // A while followed by break runs its body at most once and acts as an if; the whole page uses
    // this pattern.
    while (x0a02dd56884b20d8.readsf("非法域名" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) != "")
    {
      Response.Write(x0a02dd56884b20d8.readsf("非法域名" + System.Web.HttpContext.Current.Request.Url.Host.ToString()).ToString());
      break;
    }

    string a = x0a02dd56884b20d8.readba("上传备案代码" + System.Web.HttpContext.Current.Request.Url.Host.ToString());
    // The readba result is comma separated. A first field of "1" shows the second field in an
    // alert and then redirects under the configured address, so such a value needs at least two
    // fields.
    if (a.Split(',')[0].ToString() == "1")
    {
      Response.Write("<meta http-equiv=\"imagestoolbar\" content=\"no\">");
      Response.Write("<script language=javascript>alert('" + x0a02dd56884b20d8.readba("上传备案代码" + System.Web.HttpContext.Current.Request.Url.Host.ToString()).Split(',')[1].ToString() + "');location='" + System.Configuration.ConfigurationManager.AppSettings["tjmgl的地址"].ToString() + "swfdjsj2t1.aspx'</script>");
    }

#endregion

    #region

    // New sessions default to html mode with an empty item, so the later Session["kzm"].ToString()
    // calls find a value.
    while (System.Web.HttpContext.Current.Session["kzm"] == null)
    {
      System.Web.HttpContext.Current.Session["kzm"] = "html";
      System.Web.HttpContext.Current.Session["downid"] = "";
      break;
    }

    while (System.Web.HttpContext.Current.Request["downid"] == "")
    {
      System.Web.HttpContext.Current.Session["kzm"] = "html";
      break;
    }
    while (System.Web.HttpContext.Current.Request["downid"] == "-1")
    {
      System.Web.HttpContext.Current.Session["kzm"] = "html";
      System.Web.HttpContext.Current.Session["downid"] = "-1";
      break;
    }
    // downid=-1 stores -1 in the session, while dowid=-1 clears the stored item.
    while (System.Web.HttpContext.Current.Request["dowid"] == "-1")
    {
      System.Web.HttpContext.Current.Session["kzm"] = "html";
      System.Web.HttpContext.Current.Session["downid"] = "";
      break;
    }
    while (System.Web.HttpContext.Current.Request["kzm"] == "shtml")
    {
      readkzm();
      break;
    }

    // Only a missing downid leads to the list page; downid="" still takes the item path.
    if (Request["downid"] == null)
    {
      readdown();

      downsort();

      readdownlist();//读取文章列表
      while (System.Web.HttpContext.Current.Session["kzm"].ToString() == "html")
      {
        downhtml = x876598eb8c854e4b.ftzz(downhtml);//替换栏目テンプレート

        break;
      }

      Response.Write(downhtml);//输出文页面内容
      return;
    }

    readdownid();
    replacecontent();
    up();
    next();
    addlooknumber();
    while (System.Web.HttpContext.Current.Session["kzm"].ToString() == "html")
    {
      contenthtml = x876598eb8c854e4b.ftzz(contenthtml);
      break;
    }

    Response.Write(contenthtml);
   #endregion
  }


  protected void readdownid()
  {
   #region
    int downid;
    // The item comes from the session, not the query string. Text that fails to parse leaves
    // downid at 0, so the query selects dowid=0.
    int.TryParse(Session["downid"].ToString(), out downid);
    string a = "select dowid,dowcom,dowup,downex,downok,dowfanoverone,dowfan,dowfannone,doworone,dow,downone,downonenone,downtwo,downtwonone,downthree,downthreenone,downfour,downfournone,downfive,downfivenone,downsix,downsixnone,downseven,downsevennone,downeight,downeightnone,downnine,downninenone,downten,downtennone,downelv,downelvnone,downtol,dowtml,dowsell,bt,downdown,downex,downok,dowpic from down where dowid=" + downid.ToString() + "";

    OleDbDataReader professlite = x876598eb8c854e4b.readsql(a);

    professlite.Read();
    // Only the shtml and asp modes fill contenthtml here, both from the row's dowtml and dow
    // columns; in html mode it is left unchanged.
    while (System.Web.HttpContext.Current.Session["kzm"].ToString() == "shtml")
    {
      contenthtml = x876598eb8c854e4b.templet(professlite["dowtml"].ToString(), professlite["dow"].ToString());
      break;
    }
    while (System.Web.HttpContext.Current.Session["kzm"].ToString() == "asp")
    {
      contenthtml = x876598eb8c854e4b.templet(professlite["dowtml"].ToString(), professlite["dow"].ToString());
      break;

    }
    professlite.Close();
#endregion
  }
}
