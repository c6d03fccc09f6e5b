/*
 * Both methods build a query from a session value, read its rows through readsql, and join per-row
 * text into one string whose pieces are picked by session values and, in the language list, by a
 * request value. The finished string then replaces a marker in templethtml, so templethtml must
 * already hold the template text before either method runs.
 */
using System;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Web;

using System.Web.SessionState;


namespace valtaria
{
	/// <summary>
	/// database 的摘要说明
	/// </summary>
	public partial class database
	{
		protected void ReplaceClassList()
		{
			// Doubling each single quote keeps a quote inside the session value from ending the
			// SQL string literal.
			string sql=""+System.Web.HttpContext.Current.Session[""].ToString().Replace("'","''")+"";
			OleDbDataReader dr=readsql(sql);
			string temp="";
			while(dr.Read())
			{
				// A row whose field equals the session value gets its own text, and the continue
				// below keeps it from also getting the general text.
				if(dr[""].ToString()==System.Web.HttpContext.Current.Session[""].ToString())
				{
					if(System.Web.HttpContext.Current.Session[""].ToString()=="")
					{
						temp+=""+dr[""].ToString()+"";
					}
					if(System.Web.HttpContext.Current.Session[""].ToString()=="")
					{
						temp+=""+dr[""].ToString()+"";
					}
					continue;
				}
				if(System.Web.HttpContext.Current.Session[""].ToString()=="")
				{
					temp+=""+dr[""].ToString()+""+dr[""].ToString()+"";
				}
				if(System.Web.HttpContext.Current.Session[""].ToString()=="")
				{
					temp+=""+dr[""].ToString()+""+dr[""].ToString()+"";
				}
			}
			// Closing text is added once, after every row has been read.
			if(System.Web.HttpContext.Current.Session[""].ToString()=="")
			{
				temp+="";
			}
			if(System.Web.HttpContext.Current.Session[""].ToString()=="")
			{
				temp+="";
			}
			temp+="";
			this.templethtml=this.templethtml.Replace("",temp);
			dr.Close();
		}

		protected void ReplaceLanguageList()
		{
			string sql=""+System.Web.HttpContext.Current.Session[""].ToString().Replace("'","''")+"";
			OleDbDataReader dr=readsql(sql);
			string temp="";
			while(dr.Read())
			{
				if(System.Web.HttpContext.Current.Session[""].ToString()=="")
				{
					if(System.Web.HttpContext.Current.Request[""]=="")
					{
						// The request value chooses between text built with cndirectory and kzm
						// and the shorter form in the else branch.
						temp+=""+this.cndirectory+""+dr[""].ToString()+""+dr[""].ToString()+""+this.kzm+""+dr[""].ToString()+"";
					}
					else
					{
						temp+=""+dr[""].ToString()+""+dr[""].ToString()+"";
					}
				}
				if(System.Web.HttpContext.Current.Session[""].ToString()=="")
				{
					if(System.Web.HttpContext.Current.Request[""]=="")
					{
						// Same choice as above, built with endirectory instead of cndirectory.
						temp+=""+this.endirectory+""+dr[""].ToString()+""+dr[""].ToString()+""+this.kzm+""+dr[""].ToString()+"";
					}
					else
					{
						temp+=""+dr[""].ToString()+""+dr[""].ToString()+"";
					}
				}
			}
			temp+="";
			dr.Close();
			this.templethtml=this.templethtml.Replace("",temp);
		}
	}
}
