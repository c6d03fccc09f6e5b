/*
 * Extends the partial database class with category-tree traversal and image handling for uploaded
 * pictures. readchildsort walks the category tree below sortid and appends each descendant id to
 * sortcondition. makepic, makewaterfont and makewaterpic each load the skin row named by the
 * session value skincurrent0 and split one of its comma-separated columns by position. They then
 * write a derived image: a JPEG thumbnail under the user's convertpic folder, or a watermarked
 * copy whose path has picupfile replaced by shuiyin. downpic fetches an http or https URL, lets
 * picextension match the extension to the decoded format, and stores the bytes under picupfile
 * with a timestamp name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;
using Image = System.Drawing.Image;

namespace valtaria
{
	public partial class database
	{
		/// <summary>
		/// Depth-first walk: each child row of sortid within the session's through1 adds " and
		/// sortid=N" to sortcondition, becomes sortid and is descended into. For sortid 1 with
		/// children 2 and 3, where 2 has child 4, ids are appended as 2, 4, 3 and sortid ends as 3.
		/// Each level keeps its reader open until its own loop ends.
		/// </summary>
		public void readchildsort()
		{
			//连接子类别数据库 
		    OleDbDataReader dr = readsql("select * from "+table+" where(through1='"+System.Web.HttpContext.Current.Session["through1"].ToString().Replace("'","''")+"')and(fatherid="+sortid+")");
			while(dr.Read())
			{
			//将其加入子类别中来	
				sortcondition=sortcondition+" and sortid="+dr["sortid"].ToString()+"";
				sortid=int.Parse(dr["sortid"].ToString());
				//递归调用readchildsort这个函数
				readchildsort();
			}
				dr.Close();
		}
		//制作列表时的缩略图
		public string makepic(string makepic)
		{
			OleDbDataReader dr ;
			dr = readsql("select * from skin where ID='"+System.Web.HttpContext.Current.Session["skincurrent0"].ToString().Replace("'","''")+"'");
			// The result of Read is not checked, so if no skin row matches, the field access below
			// throws.
			dr.Read();
			// Fields 1 and 2 of columnpicstyle hold the thumbnail width and height; field 0 is not
			// read here.
			string picwidth=dr["columnpicstyle"].ToString().Split(',')[1];
			string picheight=dr["columnpicstyle"].ToString().Split(',')[2];
			dr.Close();
			//读取上传文件
			Image image=Image.FromFile(System.Web.HttpContext.Current.Server.MapPath("../")+makepic);
			int Wwidth=int.Parse(picwidth);
			int Wheight=int.Parse(picheight);
			Image.GetThumbnailImageAbort callback=makepicpic;
			// A new IntPtr is zero, which is the value GetThumbnailImage expects for its callback
			// data.
			IntPtr callbackdata=new IntPtr();
			//自动缩小图片的大小到Wwidth，Wheight 
			Image pic=image.GetThumbnailImage(Wwidth, Wheight, callback, callbackdata);
			//定义图片清晰度
			int quality=100;
			//转换成bitmap
			Bitmap bitm=new Bitmap(pic);
			ImageCodecInfo imageC=null;
			ImageCodecInfo[] icis=ImageCodecInfo.GetImageEncoders();
			foreach(ImageCodecInfo info in icis)
			{   
				if(info.MimeType== "image/jpeg")
				{
					imageC=info;
					// continue does not leave the loop, so the last encoder whose MIME type is
					// image/jpeg is the one kept.
					continue;
				} 
			}
			EncoderParameters imageP=new EncoderParameters();
			imageP.Param[0]=new EncoderParameter(System.Drawing.Imaging.Encoder.Quality,(long)quality);
			//下一行代码就是带缩略图的代码
			bitm.Save(System.Web.HttpContext.Current.Server.MapPath("../"+System.Web.HttpContext.Current.Session["userpath"].ToString()+"convertpic/")+"_small.jpg"+makepic.Replace("../"+System.Web.HttpContext.Current.Session["userpath"].ToString()+"picupfile/",""),imageC,imageP);   
			// For the same input this returns "../u1/convertpic/a.png".
			string smallpicurl="../"+System.Web.HttpContext.Current.Session["userpath"].ToString()+"convertpic/" +makepic.Replace("../"+System.Web.HttpContext.Current.Session["userpath"].ToString()+"picupfile/","")+"";		
			pic.Dispose();
			return  smallpicurl ;
		}
		//假如是对添加文字或图片
		public string makewaterfont(string waterfontpic)
		{
			OleDbDataReader dr ;
			dr = readsql("select * from skin where ID='"+System.Web.HttpContext.Current.Session["skincurrent0"].ToString().Replace("'","''")+"'");
			dr.Read();
			      // ShuiYinContent fields 5 to 12 hold the watermark text, font name, size, color,
			      // bold flag, position name and x and y offsets.
			      string waterfontcontent=dr["ShuiYinContent"].ToString().Split(',')[5];
			      string waterfontname=dr["ShuiYinContent"].ToString().Split(',')[6];
			      string waterfontzoom=dr["ShuiYinContent"].ToString().Split(',')[7];
			      string waterfontcolor=dr["ShuiYinContent"].ToString().Split(',')[8];
					 string waterfontbold=dr["ShuiYinContent"].ToString().Split(',')[9];
			        string waterfontwz=dr["ShuiYinContent"].ToString().Split(',')[10];
					string waterfontx=dr["ShuiYinContent"].ToString().Split(',')[11];
					string waterfonty=dr["ShuiYinContent"].ToString().Split(',')[12];
   		dr.Close();
				//调用图片 
            Image image=Image.FromFile(System.Web.HttpContext.Current.Server.MapPath("../")+waterfontpic); //找到图片
            Graphics graph=Graphics.FromImage(image) ;//设定要加入画第几张图
            Font font;   //设定字体
			// The Bold style is applied when the flag reads "Regular"; any other value gives the
			// font's default style.
			if(waterfontbold=="Regular")//是否加粗了
			  {
			font = new Font(waterfontname,float.Parse(waterfontzoom),FontStyle.Bold);  //设定字体是什么，大小是多少
				  }
			else
			  {
			font = new Font(waterfontname,float.Parse(waterfontzoom));  //设定字体是什么，大小是多少
			   }
			//设置颜色
		     string colorname=waterfontcolor;
			// The color is read as "#" plus three hex pairs. FromArgb takes red, green, blue in
			// that order, so "#FF8000" gives (255,128,0), whatever the variable names say.
			int g=Convert.ToInt16( "0x"+colorname.Substring(1,2),16);
			int b=Convert.ToInt16( "0x"+colorname.Substring(3,2),16);
			int r=Convert.ToInt16( "0x"+colorname.Substring(5,2),16);
			//设置坐标位置
			SolidBrush sbrush = new SolidBrush(Color.FromArgb(g, b, r));
			SizeF sizeword=new SizeF();
			sizeword=graph.MeasureString(waterfontcontent,font);   //字体大小
			float wordwidth=0;
			float wordheight=0;
			// Each position name selects a base point, and the stored offsets are added to it. For
			// an 800x600 image, 200x40 text at the centre and zero offsets, the text starts at
			// (300,280). An unknown name leaves it at (0,0) with no offsets.
			if(waterfontwz=="位于中心位置")  //位于中心位置
			{
				wordwidth=(image.Width)/2-(sizeword.Width)/2+int.Parse(waterfontx);
				wordheight=(image.Height)/2-(sizeword.Height)/2+int.Parse(waterfonty);
				}
			if(waterfontwz=="左上角")  //左上角
			{
				wordwidth=int.Parse(waterfontx);
				wordheight=int.Parse(waterfonty);
				}
			if(waterfontwz=="右上角")   //右上角
			{
				wordwidth=(image.Width)-(sizeword.Width)+int.Parse(waterfontx);;
				wordheight=0+int.Parse(waterfonty);
				}
				
			if(waterfontwz=="右下角")   //右下角
			{
				wordwidth=(image.Width)-(sizeword.Width)+int.Parse(waterfontx);;
				wordheight=(image.Height)-(sizeword.Height)+int.Parse(waterfonty);;
				}
			
			if(waterfontwz=="左下角")  //左下角
			{
				wordwidth=int.Parse(waterfontx);
				wordheight=(image.Height)-(sizeword.Height)+int.Parse(waterfonty);;
				}
            graph.DrawImage(image, 0, 0, image.Width, image.Height);
            graph.DrawString(waterfontcontent,font,sbrush,wordwidth,wordheight);
            // The save path is mapped from waterfontpic itself, while the load path was prefixed
            // with the mapped "../" folder.
            image.Save(System.Web.HttpContext.Current.Server.MapPath(waterfontpic.Replace("picupfile/","shuiyin/")));
			//释放资源
			sbrush.Dispose(); 
			font.Dispose();
			image.Dispose();
			graph.Dispose();
			return  waterfontpic.Replace("picupfile/","shuiyin/"); 
			}
		//假如是对添加图片
		public string makewaterpic(string waterpicpic)
		{
			OleDbDataReader dr ;
			dr = readsql("select * from skin where ID='"+System.Web.HttpContext.Current.Session["skincurrent0"].ToString().Replace("'","''")+"'");
			dr.Read();
			      string waterpicname=dr["ShuiYinContent"].ToString().Split(',')[13];
				  string waterpicwz=dr["ShuiYinContent"].ToString().Split(',')[14];
				  string waterpicx=dr["ShuiYinContent"].ToString().Split(',')[15];
				  string waterpicy=dr["ShuiYinContent"].ToString().Split(',')[16]; 
   		dr.Close();
				//调用图片 
			Image image=Image.FromFile(System.Web.HttpContext.Current.Server.MapPath("../")+waterpicpic); //找到图片
 			// The watermark picture is resolved two folders up, not one as for the base image.
 			Image water=Image.FromFile(System.Web.HttpContext.Current.Server.MapPath("../../")+waterpicname); //找到图片

			int wordwidth=0;
			int wordheight=0;
			// For an 800x600 image, a 100x50 watermark at the bottom right and offsets of -10,-10,
			// it is placed at (690,540). An unknown position name leaves (0,0).
			if(waterpicwz=="位于中心位置")  //位于中心位置
			{
				wordwidth=(image.Width)/2-(water.Width)/2+int.Parse(waterpicx);
				wordheight=(image.Height)/2-(water.Height)/2+int.Parse(waterpicy);
				}
			else if(waterpicwz=="左下角")  //左下角
			{
				wordwidth=int.Parse(waterpicx);
				wordheight=(image.Height)-(water.Height)+int.Parse(waterpicy);
				}
			else if(waterpicwz=="右上角")  //右上角
			{
				wordwidth=(image.Width)-(water.Width)+int.Parse(waterpicx);
				wordheight=int.Parse(waterpicy);
				}
			else if(waterpicwz=="右下角")  //右下角
			{
				wordwidth=(image.Width)-(water.Width)+int.Parse(waterpicx);
				wordheight=(image.Height)-(water.Height)+int.Parse(waterpicy);
				}
			else if(waterpicwz=="左上角")  //左上角
			{
				wordwidth=int.Parse(waterpicx);
				wordheight=int.Parse(waterpicy);
				}
			
			Graphics g = Graphics.FromImage(image);
            // The watermark is drawn at its own pixel size at the computed corner.
            g.DrawImage(water, new Rectangle(wordwidth, wordheight, water.Width, water.Height), 0, 0, water.Width, water.Height, GraphicsUnit.Pixel);
			g.Dispose();
			image.Save(System.Web.HttpContext.Current.Server.MapPath(waterpicpic.Replace("picupfile/","shuiyin/"))); 
			//释放资源
			image.Dispose();
			water.Dispose();
			return waterpicpic.Replace("picupfile/","shuiyin/"); 
			}
		public string downpic(string downpicURL)
		{
		Uri downpicUri;
		// Only absolute http or https URLs pass; anything else throws ArgumentException.
		if(!Uri.TryCreate(downpicURL, UriKind.Absolute, out downpicUri) || (downpicUri.Scheme!=Uri.UriSchemeHttp && downpicUri.Scheme!=Uri.UriSchemeHttps))
			throw new ArgumentException("downpicURL");
	    System.Net.WebClient wc = new System.Net.WebClient();
        // Takes four characters from the last dot, e.g. ".jpg". It throws if there is no dot or
        // fewer than four characters remain.
        string oldfilename = downpicURL.Substring(downpicURL.LastIndexOf("."),4);
        // hh is the 12-hour hour and fff adds milliseconds.
        string newfilename= DateTime.Now.ToString("yyyyMMddhhmmssfff");//格式化系统当前时间,确保文件名不重复
        byte[] picdata = wc.DownloadData(downpicUri);
		wc.Dispose();	
		// Replaces the guessed extension with one that fits the decoded image, or throws if the
		// bytes are not a decodable image.
		oldfilename = picextension(picdata, oldfilename);
        // The file is stored under picupfile relative to the current request folder.
        System.IO.File.WriteAllBytes(System.Web.HttpContext.Current.Server.MapPath("picupfile/") + newfilename + oldfilename, picdata);
		string returndownpicurl="picupfile/" + newfilename + oldfilename;	
		return returndownpicurl;
		}
		//按图片实际格式确定扩展名
		private static string picextension(byte[] picdata, string oldfilename)
		{
			using(System.IO.MemoryStream ms = new System.IO.MemoryStream(picdata))
			using(Image pic = Image.FromStream(ms))
			{
				foreach(ImageCodecInfo info in ImageCodecInfo.GetImageDecoders())
				{
					// The decoder is matched by the format GUID of the decoded image;
					// FilenameExtension is a semicolon list of "*.EXT" patterns.
					if(info.FormatID==pic.RawFormat.Guid && !string.IsNullOrEmpty(info.FilenameExtension))
					{
						string[] exts = info.FilenameExtension.Split(';');
						foreach(string ext in exts)
						{
							// If the URL's extension, such as ".jpg", matches a pattern ignoring
							// case, it is kept as it is.
							if(string.Equals(ext.TrimStart('*'), oldfilename, StringComparison.OrdinalIgnoreCase))
								return oldfilename;
						}
						// Otherwise the first pattern, lowercased, is used, so PNG data from a
						// ".jpg" URL is stored with the PNG decoder's first extension.
						return exts[0].TrimStart('*').ToLowerInvariant();
					}
				}
			}
			// Reached when no decoder matches the image format.
			throw new ArgumentException("downpicURL");
		}
	}
}
