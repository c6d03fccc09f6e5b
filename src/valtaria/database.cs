/*
 * Builds a page by loading an HTML template from the style folder named in the session and filling
 * its placeholder tags with values from an OLE DB database. The constructor picks the connection
 * string from app settings, and every data helper opens its own connection for each call. templet
 * reads the file into the shared templethtml field, then runs a fixed sequence of steps, each
 * rewriting that field in place. Readers from readsql close their connection only when the caller
 * closes them.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Data.OleDb;
using System.IO;
using System.Text;
using FredCK.FCKeditorV2;

namespace valtaria
{
	/// <summary>
	/// valtaria 的摘要说明
	/// </summary>
	public partial class database
	{
		/// <summary>
		/// templethtml holds the page under construction and is shared by every fill step; lj holds
		/// the connection string.
		/// </summary>
		public string lj, templethtml, zz, condition, conditiontwo, conditionthree, sortcondition, table, selechsort, fastselechsort, i, kzm, cndirectory, endirectory;
		public int sortid, z;
		public System.Drawing.Image.GetThumbnailImageAbort makepicpic = null;
		public database()
		{
			// If OLD is neither "YES" nor "NO", lj stays null.
			switch (System.Configuration.ConfigurationManager.AppSettings["OLD"])
			{
				case "YES":
					lj = System.Configuration.ConfigurationManager.AppSettings["RootOLD"];
					break;
				case "NO":
					lj = System.Configuration.ConfigurationManager.AppSettings["RootNEW"];
					break;
			}
		}

		/// <summary>
		/// 执行SQL脚本
		/// </summary>
		/// <param name="sqlstring">sql脚本</param>
		public void executesql(string sqlstring)
		{
			OleDbConnection myconnection = new OleDbConnection(lj);
			OleDbCommand mycommand = new OleDbCommand(sqlstring, myconnection);
			myconnection.Open();

			mycommand.ExecuteNonQuery();
			myconnection.Close();

			myconnection.Dispose();
			mycommand.Dispose();
			// The "top" cache entry is dropped after every statement, so no value cached under
			// that key outlives a data change.
			System.Web.HttpContext.Current.Cache.Remove("top");
		}


		/// <summary>
		/// 返回单行或多行查询对象
		/// </summary>
		/// <param name="sqlstring">Sql脚本</param>
		/// <returns>返回结果</returns>
		public OleDbDataReader readsql(string sqlstring)
		{
			OleDbConnection myconnection = new OleDbConnection(lj);
			OleDbCommand mycommand = new OleDbCommand(sqlstring, myconnection);
			myconnection.Open();
			// With CloseConnection the reader owns the connection, so the caller must Close the
			// reader, as selftag and configure do, or the connection stays open.
			OleDbDataReader mydataread = mycommand.ExecuteReader(CommandBehavior.CloseConnection);
			return mydataread;
		}

		private OleDbDataReader readsql(string sqlstring, object parameter)
		{
			OleDbConnection myconnection = new OleDbConnection(lj);
			OleDbCommand mycommand = new OleDbCommand(sqlstring, myconnection);
			// OLE DB binds by position, so this single value fills the query's one ? placeholder
			// whatever its name.
			mycommand.Parameters.AddWithValue("?", parameter);
			myconnection.Open();
			OleDbDataReader mydataread = mycommand.ExecuteReader(CommandBehavior.CloseConnection);
			return mydataread;
		}


		/// <summary>
		/// 返回数据集
		/// </summary>
		/// <param name="sqlstring">Sql脚本</param>
		/// <returns>返回数据集</returns>
		public DataSet adaptersql(string sqlstring)
		{
			OleDbConnection myconnection = new OleDbConnection(lj);
			OleDbDataAdapter myadapter = new OleDbDataAdapter(sqlstring, myconnection);
			DataSet myDataSet = new DataSet();
			// Fill opens the closed connection itself and closes it again when done.
			myadapter.Fill(myDataSet);

			myconnection.Close();
			myconnection.Dispose();
			myadapter.Dispose();
			return myDataSet;
		}

		/// <summary>
		///  装载读取模版
		/// </summary>
		/// <param name="html">Html</param>
		/// <param name="css">Css</param>
		/// <returns>返回样式</returns>
		public string templet(string html, string css)
		{
			// Template files are read as GB2312; any other encoding would garble non-ASCII text.
			Encoding encoding = System.Text.Encoding.GetEncoding("gb2312");
			StreamReader sr = new StreamReader(System.Web.HttpContext.Current.Server.MapPath("~/style/" + System.Web.HttpContext.Current.Session["css"].ToString() + "/" + html), encoding);
			// Only the start of a link tag is inserted. For css "main.css" and session css "2" the
			// marker becomes <link href="/style/2/main.css, so the template must close the
			// attribute and tag after the marker.
			templethtml = sr.ReadToEnd().ToString().Replace("<!=CSS=!>", "<link href=\"/style/" + System.Web.HttpContext.Current.Session["css"].ToString() + "/" + css);
			sr.Close();
			sr.Dispose();
			// This is a plain text replace, so every "style/" left in the page at this point is
			// rewritten.
			templethtml = templethtml.Replace("style/", "../style/" + System.Web.HttpContext.Current.Session["css"].ToString() + "/");

			// Each step replaces text in the output of the steps before it, so changing the order
			// changes which tags are still present for later steps.
			getsortdisplay();

			configure();
			selftag();
			news();
			this.newspic();
			this.newsflash();

			product();
			productpic();
			productflash();

			down();
			downpic();
			downflash();

			job();
			jobpic();
			jobflash();


			placard();
			selfflash();

			self();

			ask();

			other();
			other2();
			sm();
			sm2();
			friendlink();
			counter();

			if (System.Web.HttpContext.Current.Request["action"] == "download")
			{
				dl();
			}
			// Any survey value other than "result", including "add" or none, ends with survey(),
			// so "add" runs addsurvery and then survey.
			if (System.Web.HttpContext.Current.Request["survey"] == "add")
			{
				addsurvery();
			}
			if (System.Web.HttpContext.Current.Request["survey"] == "result")
			{
				surveyresult();
			}
			else
			{
				survey();
			}

			return templethtml;
		}


		/// <summary>
		/// 自有标签
		/// </summary>
		public void selftag()
		{
			// "styleall" uses only the styles linked to the current page, while "stylepageall"
			// uses every style. Each row's id text is replaced wherever it appears in the page.
			if (System.Web.HttpContext.Current.Session["level"].ToString() == "styleall")//样式
			{
				string mycommand = "SELECT * FROM [Style] WHERE id IN (SELECT style_id FROM [StyleItem] WHERE page_id=?)";
				OleDbDataReader myread;
				myread = readsql(mycommand, System.Web.HttpContext.Current.Session["pageid"].ToString());
				while (myread.Read())
				{
					templethtml = templethtml.Replace(myread["id"].ToString(), myread["content"].ToString());
				}
				myread.Close();
			}

			if (System.Web.HttpContext.Current.Session["level"].ToString() == "stylepageall")//样式
			{
				OleDbDataReader read;
				string mycommand2 = "SELECT * FROM [Style]";
				read = readsql(mycommand2);
				while (read.Read())
				{
					templethtml = templethtml.Replace(read["id"].ToString(), read["content"].ToString());
				}
				read.Close();
			}


		}


		/// <summary>
		/// 功能参数
		/// </summary>
		public void configure()
		{
			// Only the first row read is used, so the Configure row with the lowest id for the
			// table supplies the values.
			string mycommand = "SELECT * FROM [Configure] WHERE table_id=? ORDER BY id";
			OleDbDataReader mydataread = readsql(mycommand, System.Web.HttpContext.Current.Session["tableid"].ToString());
			mydataread.Read();

			templethtml = templethtml.Replace("<!=TITLE=!>", mydataread["title"].ToString());//获取标题
			templethtml = templethtml.Replace("<!=KEYWORDS=!>", mydataread["keyword"].ToString());//获取关键词


			#region   用页面
			if (System.Web.HttpContext.Current.Session["css"].ToString() == "1")//用页面设计
			{
				templethtml = templethtml.Replace("<!=COPYRIGHT=!>", mydataread["copyright"].ToString());//获取版权
				templethtml = templethtml.Replace("<!=DESCRIPTION=!>", mydataread["description"].ToString());

				templethtml = templethtml.Replace("<!=COPYRIGHT_TEAM=!>", " ");//获取制作团队
				templethtml = templethtml.Replace("<!=ADDRESS=!>", " ");//获取地址
			}
			#endregion


			#region 模板
			if (System.Web.HttpContext.Current.Session["css"].ToString() == "2")
			{
				templethtml = templethtml.Replace("<!=COPYRIGHT=!>", mydataread["copyright"].ToString());//获取版权
				templethtml = templethtml.Replace("<!=COPYRIGHT_TEAM=!>", mydataread["copyrightteam"].ToString());//获取制作团队
				templethtml = templethtml.Replace("<!=DESCRIPTION=!>", " ");
				templethtml = templethtml.Replace("<!=ADDRESS=!>", " ");//获取地址
			}
			#endregion


			mydataread.Close();
		}
	}
}
