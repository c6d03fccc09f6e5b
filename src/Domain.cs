/*
 * Wraps a remote domain-service HTTP API: each public method builds a query string for one
 * operation, adds a signature and returns the raw response text. Every operation follows the same
 * path: lower-case and URL-encode the domain fields, concatenate the operation name, selected
 * arguments, uid, ApiKey and today's date into a string, hash it with rz, and pass the query plus
 * "&dsign=" to getWeb. The methods share only the three static fields and keep no state between
 * calls, so they can be called in any order.
 */
using System;
using System.Text;
using System.Data;
using System.Net;
using System.Web;
using System.Security.Cryptography;

public class Domain
{
        /// <summary>
        /// Ends with "?" so getWeb can append a query string with no separator of its own.
        /// </summary>
        private static string HttpsURL = "https://wsdomain.5enet.net/DomainApi.asp?";
        /// <summary>
        /// Never placed in a URL; it only enters the string hashed for dsign.
        /// </summary>
        private static string ApiKey = "YOUR_API_KEY";
        private static string uid = "YOUR_UID";

        /// <summary>
        /// Returns the MD5 of the GB2312 bytes of sIn as 32 uppercase hex digits: BitConverter
        /// gives pairs like "3F-A0-..." and removing the hyphens joins them.
        /// </summary>
        private static string rz(string sIn)
        {
            return BitConverter.ToString(new MD5CryptoServiceProvider().ComputeHash(Encoding.GetEncoding("GB2312").GetBytes(sIn))).Replace("-", string.Empty);

        }

        /// <summary>
        /// Escapes a value for the query string using the process's default text encoding.
        /// </summary>
        private static string Encode(string sIn)
        {
            return HttpUtility.UrlEncode(sIn,Encoding.Default);

        }

        /// <summary>
        /// Appends a random "tempa" value so each request URL differs, then fetches synchronously;
        /// network or HTTP errors surface as exceptions from WebClient, not as a returned string.
        /// </summary>
        private static string getWeb(string sIn)
        {
            sIn = sIn + "&tempa="+new Random().NextDouble().ToString();
            WebClient wc = new WebClient();
            return wc.DownloadString(HttpsURL + sIn);
        }


        /// <summary>
        ///域名查询
        /// </summary>
        /// <param name="DName">域名</param>
        /// <param name="DSuff">域名后缀，多个后缀用“|”分隔</param>
        /// <returns></returns>
        public static string Check(string DName, string DSuff)
        {
            // Any "|" in DSuff selects the multi-suffix operation, e.g. "com|net" gives
            // CheckDomainMulti, "com" gives CheckDomain.
            string Api_Name = DSuff.IndexOf('|') != -1 ? "CheckDomainMulti" : "CheckDomain";
            string Web_Url = "op=" + Api_Name + "&uid=" + uid + "&domain=" + Encode(DName.ToLower()) + "&suffix=" + Encode(DSuff.ToLower());
            // The signature input is operation, domain, suffix, uid, ApiKey and the date as eight
            // digits (year, month, day), using the arguments as passed rather than the lower-cased
            // forms sent in the URL.
            string di_sheng_ma = Api_Name + DName + DSuff + uid + ApiKey + System.DateTime.Today.ToString("yyyyMMdd");
            return getWeb(Web_Url + "&dsign=" + rz(di_sheng_ma));
        }

        /// <summary>
        ///域名注册
        /// </summary>
        /// <param name="DName">域名</param>
        /// <param name="DSuff">域名后缀</param>
        /// <param name="AutoSign">是否自动签名</param>
        /// <param name="Password">域名管理密码</param>
        /// <param name="BuyNum">购买年数</param>
        /// <param name="NameZh">注册人姓名(中文)</param>
        /// <param name="NameEn">注册人姓名(英文)</param>
        /// <param name="linkmanZh">联系人姓名(中文)</param>
        /// <param name="linkmanEn">联系人姓名(英文)</param>
        /// <param name="Prov">省份</param>
        /// <param name="CityZh">城市名称(中文)</param>
        /// <param name="CityEn">城市名称(英文)</param>
        /// <param name="AddrZh">地址(中文)</param>
        /// <param name="AddrEn">地址(英文)</param>
        /// <param name="PostCode">邮编</param>
        /// <param name="Telc">电话国家代码</param>
        /// <param name="Tela">电话地区代码</param>
        /// <param name="Teln">电话号码</param>
        /// <param name="Faxc">传真国家代码</param>
        /// <param name="Faxa">传真地区代码</param>
        /// <param name="Faxn">传真号码</param>
        /// <param name="EMail">注册人邮箱</param>        
        /// <returns></returns>
        public static string Reg(string DName, string DSuff, string AutoSign, string Password, uint BuyNum, string NameZh, string NameEn, string linkmanZh, string linkmanEn, string Prov,
                                 string CityZh, string CityEn, string AddrZh, string AddrEn, string PostCode, string Telc, string Tela, string Teln, string Faxc, string Faxa, string Faxn, string EMail)
        {
            string Api_Name = "RegDomain";
            // AutoSign and the contact fields below are each encoded separately, so "&" or "="
            // inside them cannot split parameters.
            string Web_Url = "op=" + Api_Name + "&uid=" + uid + "&domain=" + Encode(DName.ToLower()) + "&suffix=" + Encode(DSuff.ToLower())
                              + "&autosign=" + Encode(AutoSign);
            Web_Url = Web_Url + "&password=" + Encode(Password)
                             + "&buynum=" + (BuyNum <= 0 ? "" : BuyNum.ToString())
                             + "&nameZh=" + Encode(NameZh)
                             + "&nameEn=" + Encode(NameEn)
                             + "&linkmanZh=" + Encode(linkmanZh)
                             + "&linkmanEn=" + Encode(linkmanEn)
                             + "&prov=" + Encode(Prov)
                             + "&cityZh=" + Encode(CityZh)
                             + "&cityEn=" + Encode(CityEn)
                             + "&addrZh=" + Encode(AddrZh)
                             + "&addrEn=" + Encode(AddrEn)
                             + "&postCode=" + Encode(PostCode)
                             + "&telc=" + Encode(Telc)
                             + "&tela=" + Encode(Tela)
                             + "&teln=" + Encode(Teln)
                             + "&faxc=" + Encode(Faxc)
                             + "&faxa=" + Encode(Faxa)
                             + "&faxn=" + Encode(Faxn)
                             + "&email=" + Encode(EMail);
            // Unlike the other operations, BuyNum and Password are hashed here, in that order
            // before the domain; a BuyNum of 0 contributes "0" to the hash even though the URL
            // carries an empty value.
            string di_sheng_ma = Api_Name + BuyNum + Password + DName + DSuff + uid + ApiKey + System.DateTime.Today.ToString("yyyyMMdd");
            return getWeb(Web_Url + "&dsign=" + rz(di_sheng_ma));
        }

        /// <summary>
        ///密码取回
        /// </summary>
        /// <param name="DName">域名</param>
        /// <param name="DSuff">域名后缀</param>
        /// <returns></returns>
        public static string GetPassWord(string DName, string DSuff)
        {
            string Api_Name = "GetPassWord";
            string Web_Url = "op=" + Api_Name + "&uid=" + uid + "&domain="  + Encode(DName.ToLower()) + "&suffix=" + Encode(DSuff.ToLower());
            string di_sheng_ma = Api_Name + DName + DSuff + uid + ApiKey + System.DateTime.Today.ToString("yyyyMMdd");
            return getWeb(Web_Url + "&dsign=" + rz(di_sheng_ma));
        }

        /// <summary>
        ///修改域名管理密码
        /// </summary>
        /// <param name="DName">域名</param>
        /// <param name="DSuff">域名后缀</param>
        /// <param name="NewPassWord">新密码</param>
        /// <returns></returns>
        public static string ChangePassWord(string DName, string DSuff, string NewPassWord)
        {
            string Api_Name = "ChangePwd";
            // The new password is concatenated without Encode.
            string Web_Url = "op=" + Api_Name + "&uid=" + uid + "&domain=" + Encode(DName.ToLower()) + "&suffix=" + Encode(DSuff.ToLower()) + "&new_pwd=" + NewPassWord;
            // NewPassWord comes right after the operation name in the hashed string, so changing
            // it changes the signature.
            string di_sheng_ma = Api_Name + NewPassWord + DName + DSuff + uid + ApiKey + System.DateTime.Today.ToString("yyyyMMdd");
            return getWeb(Web_Url + "&dsign=" + rz(di_sheng_ma));


        }

        /// <summary>
        ///查询域名相应的DNS/URL/账号相关信息
        /// </summary>
        /// <param name="DName">要查询的域名</param>
        /// <param name="DSuff">域名后缀</param>
        /// <param name="GType">查询的类型，多个类型之间用“|”连接</param>
        /// <returns></returns>
        public static string GetInfo(string DName, string DSuff, string GType)
        {
            string Api_Name = "GetInfo";
            // GType is concatenated without Encode and, as the next line shows, is not part of the
            // signature.
            string Web_Url = "op=" + Api_Name + "&uid=" + uid + "&domain=" + Encode(DName.ToLower()) + "&suffix=" + Encode(DSuff.ToLower()) + "&gtype=" + GType;
            string di_sheng_ma = Api_Name + DName + DSuff + uid + ApiKey + System.DateTime.Today.ToString("yyyyMMdd");
            return getWeb(Web_Url + "&dsign=" + rz(di_sheng_ma));


        }

        /// <summary>
        ///域名续费
        /// </summary>
        /// <param name="DName">要续费的域名</param>
        /// <param name="DSuff">域名后缀</param>
        /// <param name="BuyNum">续费年数</param>
        /// <returns></returns>
        public static string Renew(string DName, string DSuff, uint BuyNum)
        {
            // The operation name is lower case, unlike the others.
            string Api_Name = "renew";
            string Web_Url = "op=" + Api_Name + "&uid=" + uid + "&domain=" + Encode(DName.ToLower()) + "&suffix=" + Encode(DSuff.ToLower()) + "&buynum=" + BuyNum.ToString();
            // BuyNum is sent in the URL but left out of the hashed string, which matches the
            // GetPassWord pattern.
            string di_sheng_ma = Api_Name + DName + DSuff + uid + ApiKey + System.DateTime.Today.ToString("yyyyMMdd");
            return getWeb(Web_Url + "&dsign=" + rz(di_sheng_ma));


        }



}
