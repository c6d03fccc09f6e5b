/*
 * Serves a captcha image: the page makes a five-character random code, saves it in a cookie and
 * session state, draws it on a small GIF with noise lines and dots, and writes the bytes as the
 * response. The image method only renders the string it receives, so generation must come first.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;  

public partial class checkcode : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    private void Page_Load(object sender, System.EventArgs e)
    {
        //根据唯一的验证码字符串生成图片
        CreateCheckCodeImage(GenerateCheckCode());
    }

    #region Web 窗体设计器生成的代码
    override protected void OnInit(EventArgs e)
    {
        //
        // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
        //
        InitializeComponent();
        base.OnInit(e);
    }
        
    /// <summary>
    /// 设计器支持所需的方法 - 不要使用代码编辑器修改
    /// 此方法的内容。
    /// </summary>
    private void InitializeComponent()
    {    
        this.Load += new System.EventHandler(this.Page_Load);
    }
    #endregion

        
    #region 私有方法：GenerateCheckCode 随机生成n位验证码字符串

    private string GenerateCheckCode()
    {
        string checkCode = String.Empty;
        System.Security.Cryptography.RandomNumberGenerator random = System.Security.Cryptography.RandomNumberGenerator.Create();
        byte[] bytes = new byte[4];
        for (int i = 0; i<5; i++)
        {
            random.GetBytes(bytes);
            // Masking with int.MaxValue clears the sign bit, so the remainders below are never
            // negative and the character never falls before '0' or 'A'.
            int number = BitConverter.ToInt32(bytes, 0) & int.MaxValue;
            char code;
            // An even number gives an even remainder mod 10 and an odd number an odd remainder mod
            // 26, so digits come only from 0,2,4,6,8 and letters only from B,D,...,Z.
            if (number % 2 == 0)
                code = (char)('0' + (char)(number % 10));
            else
                code = (char)('A' + (char)(number % 26));

            checkCode += code.ToString();
        }
        // The same value goes under the key CheckCode into both the response cookie and session
        // state.
        Response.Cookies.Add(new System.Web.HttpCookie("CheckCode", checkCode));
        Session["CheckCode"] = checkCode;
        return checkCode;
    }

   #endregion
  
    #region 私有方法：CreateCheckCodeImage 根据验证码字符串生成n位的随机验证码
    private void CreateCheckCodeImage(string checkCode)
{
    // A null or blank code leaves the response untouched, with no image written.
    if (checkCode == null || checkCode.Trim() == String.Empty)
        return;
    //声明一个位图对象
    System.Drawing.Bitmap image = new System.Drawing.Bitmap((int)System.Math.Ceiling((checkCode.Length * 12.5)), 22);
    // The bitmap is Ceiling(length × 12.5) by 22 pixels, so five characters give 63 by 22.
    Graphics g = Graphics.FromImage(image);

    try
    {
        //生成随机数
        Random random = new Random();

        // 清空图片背景色
        g.Clear(Color.White);

        // 画图片的背景噪音线
        for (int i = 0; i < 25; i++)
        {
            int x1 = random.Next(image.Width);
            int x2 = random.Next(image.Width);
            int y1 = random.Next(image.Height);
            int y2 = random.Next(image.Height);

            g.DrawLine(new Pen(Color.Silver), x1, y1, x2, y2);
        }

        Font font = new System.Drawing.Font("Arial", 12, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic));
        System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, image.Width, image.Height),
         Color.Blue, Color.DarkRed, 1.2f, true);
        g.DrawString(checkCode, font, brush, 2, 2);

        // 画图片的前景噪音点
        for (int i = 0; i < 100; i++)
        {
            int x = random.Next(image.Width);
            int y = random.Next(image.Height);

            // random.Next() is used as a packed ARGB value, giving each dot a random colour.
            image.SetPixel(x, y, Color.FromArgb(random.Next()));
        }

        // 画图片的边框线
        g.DrawRectangle(new Pen(Color.Silver), 0, 0, image.Width - 1, image.Height - 1);

        //保存图片数据
        MemoryStream stream = new MemoryStream();
        image.Save(stream, ImageFormat.Gif);

        //输出图片
            
        Response.ClearContent();
        // ClearContent beforehand drops any buffered page output so only the GIF bytes are sent.
        Response.ContentType = "image/Gif";
        Response.BinaryWrite(stream.ToArray());
    }
    finally
    {
        // Runs even if drawing or saving throws, releasing the graphics context before its bitmap.
        g.Dispose();
        image.Dispose();
    }
}
    #endregion
}
