/*
 * Expands placeholder tags in the shared templethtml field into generated markup, one database
 * query per tag. jobflash finds every regex match in the template and cuts a comma-separated
 * option list out of each one. It builds a query condition from a session value and an optional
 * sort id, and calls readchildsort along the way. It then reads the matching rows and concatenates
 * the output string that replaces the tag. A failure inside any one tag is swallowed, so that tag
 * stays in the template unchanged.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;

namespace valtaria
{
public partial class database
{
public void  jobflash()
{
   string aa=@"跄窎淉Z乔窍牋滓滯漹癰疈扺_cis63qqsv[^>]*_x<QFPO滚淉Z,[^>]*><QFM<img[^>]*><L烀[^>]*_x?Z6淉叐木78762678pormx滆C7沣C7QFM1ikjbhqpgcorx粃滭跂篗漷滥濧湋炖QFP澌漠篗烀/漟跂篗漒滈烀/漟漦淲螳OPQQJ滹滈滳篋徧熸犞炄歋SA痂犞炄慀PO";
             
           // The match is case-insensitive, and the matches are taken once from the template as it
           // stands before any replacement.
           System.Text.RegularExpressions.Regex re=new System.Text.RegularExpressions.Regex(aa,System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			System.Text.RegularExpressions.MatchCollection mc=re.Matches(templethtml);
			foreach (System.Text.RegularExpressions.Match ma in mc)
			{
			try{
			// The option text runs from one character past the first marker's start up to the last
			// occurrence of the closing marker.
			string mmm=ma.Value.Substring(ma.Value.IndexOf("<I576I>")+1,ma.Value.LastIndexOf("6締a丸€/99篗غ癰疈扺_丮€/篗磷犘鸠烔*51涜挜7速攸睄皻牟扗A/ㄠㄠ敂x>27567544敃j窑m恾€/99篗奖2874688>癰疈扺┝x_c恾€/9sv[^>]*_敃j窑m恾€/99篗瘗缎ikjbhqpgcorx篗沈縆ㄕ*46<⁤6す‾禛牄鴔2撋756748i[r滹滈滳n蚍铓狌饎è彞匫壋┝244qcorx輙獲黧糘姰汌澳瘈痭搑桛絖袿琀掞折__qosv_渚诮獬矾盓穽栬癟ictqiqxrdwg@娐継緢見茿扯漤痾㎞館狽汋㈯群簈該毚尉廙汾涝澷c檞搢銀毸中ę巀仙扪漱娐継緢毻汾涝澷c縨檞偞縒毬檞偞縒毬偸亻皌烩疰みẹメẹ仙扪赋瘚缯毞茿坟孛獼ㄝ畃礶孰礶い購い瘧瘚斋仁ㄝ給皊搫琮漸纶ẽẽẽẽẽẽẽẽẽẽẽẽẽẽẽẽẽẽ畃礶牟*24632秙册洄こ疈い贁汊扺賅贊婙*35242皊搫礶い瘚痫磷犘い痿漫い畅い畃礶Ω痧漏礶い購い瘧瘚斋仁給畅い畃礶噶螲っ磃牉うㄬ┸儬濮┹ㄬ┸儬濮┽螢澩汥æ瘌æ瘧瘚斋仁給礶き的てき砂湊磹扻*22译缏り湊磹扻*22译缏う每よ汤湥档き璾噸璾孊う霰吠璃牖文づ璾噸璾孊す璾噸璾孊帎生♾矟皹㈣暰摍摥癯敨數敨摺♾矟睂璺お皛吠璃牖汾璾凸瓶吠璃牖帎沙♾矟獼ㄝ畃礶孰礶い購い瘧瘚斋仁ㄝ給皊搫琮漸纶æ瘌禛絶搑桧絶磕づ淉Z】濾漠檞档た疚Z】淉Z】濾漠檞档た疚Z】智饇攋斤絶涕き孖づ禜孴☿僓づ☿僓づ孠滆斋斤絶璃ㄜ涕づ☿僓づ☿僓づ孠滆斋斤絶璅涕ñ絶搑づ斤絶璅禧た疚Z】淉Z】禛懲づ☿僓æ瘌禛絶搑桧絶磕づ淉Z】濾漠檞档た疚Z】淉Z】濾漠檞档た疚Z】智饇攋斤絶搑づ畃礶孰礶い購い瘧瘚斋仁ㄝ給皊搫琮漸纶æ瘌礶凼犘い痿漫い畅い皊搫礶い瘚永犘禛絶げçÞ淲螳鹷æ瘌ㄝ畃礶孰礶い購い瘧瘚斋仁ㄝ給皊搫琮漸纶æ瘌ÑŸ")-ma.Value.IndexOf("<I576I>")-1);

   // Eight comma fields are needed; fewer make an index throw, which the catch turns into leaving
   // the tag as is.
   string sortvalue=mmm.Split(',')[0];
   string ordertype=mmm.Split(',')[1];
   string option1=mmm.Split(',')[2];
   string option2=mmm.Split(',')[3];
   string topcount=mmm.Split(',')[4];
   string flashwidth=mmm.Split(',')[5];
   string flashheight=mmm.Split(',')[6];
   string titlelength=mmm.Split(',')[7];
   string extracondition="";
   
   if(option1==""){
   extracondition="";
   }
   if(option2==""){
   extracondition+="";
   }
   
   if(sortvalue==""){
   condition=""+System.Web.HttpContext.Current.Session[""].ToString()+""+extracondition+"";
   }
   else{
   sortid=int.Parse(sortvalue.ToString());
   table="";
   sortcondition=""+sortvalue+"";
   readchildsort();
   condition=""+System.Web.HttpContext.Current.Session[""].ToString()+""+extracondition+""+sortcondition;
   }
   
   if(ordertype==""){
   condition+="";
   }
   if(ordertype==""){
   condition+="";
   }
   if(ordertype==""){
   condition+="";
   }
   if(ordertype==""){
   condition+="";
   }
   if(ordertype==""){
   condition+="";
   }
   if(ordertype==""){
   condition+="";
   }
   
   string sql=""+int.Parse(topcount.ToString())+""+condition+"";
				// The same SQL runs twice: the reader supplies the rows and the DataTable is used
				// only for its row count.
				OleDbDataReader  dr= readsql(sql);
          DataTable dt=new DataTable();
				   dt=adaptersql(sql).Tables[0];
				   
  string fsfsdf="";
  int iii=1;
  int rowindex=1;
  string indexlist1="";
  string indexlist3="";
  string indexlist2="";
  
				 while(dr.Read()){
               // Both role blocks test the same condition, so a matching row gets two entries, one
               // using cndirectory and one using endirectory.
               if(System.Web.HttpContext.Current.Session["user_w_role"].ToString()=="笁泂孄卥屇痞"){
               if(System.Web.HttpContext.Current.Request["btype"]=="荞痵疺筊冯"){
               // Padding to 200 before Remove ensures the cut point lies inside the string, so a
               // short title such as "News" with titlelength 10 becomes "News" plus six spaces.
               fsfsdf=fsfsdf+""+iii+""+dr[""].ToString()+""+iii+""+dr["Ftitle"].ToString().PadRight(200).Remove(int.Parse(titlelength))+""+iii+""+cndirectory+""+dr[""].ToString()+""+kzm+"";
               }
               else{
               fsfsdf=fsfsdf+""+iii+""+dr[""].ToString()+""+iii+""+dr["Ftitle"].ToString().PadRight(200).Remove(int.Parse(titlelength))+""+iii+""+dr[""].ToString()+"";
               }
               }
               
               if(System.Web.HttpContext.Current.Session["user_w_role"].ToString()=="笁泂孄卥屇痞"){
               if(System.Web.HttpContext.Current.Request["btype"]=="荞痵疺筊冯"){
               fsfsdf=fsfsdf+""+iii+""+dr[""].ToString()+""+iii+""+dr["Ftitle"].ToString().PadRight(200).Remove(int.Parse(titlelength))+""+iii+""+endirectory+""+dr[""].ToString()+""+kzm+"";
               }
               else{
               fsfsdf=fsfsdf+""+iii+""+dr[""].ToString()+""+iii+""+dr["Ftitle"].ToString().PadRight(200).Remove(int.Parse(titlelength))+""+iii+""+dr[""].ToString()+"";
               }
               }
               
             iii++;
             rowindex++;
             // rowindex is incremented before the check, so with 3 rows the index lists get
             // entries for 2 and 3 only.
             if(rowindex<=dt.Rows.Count){
             indexlist1+=""+rowindex+"";
             indexlist2+=""+rowindex+"";
             indexlist3+=""+rowindex+"";
             }
				   }
				   
  string modetext;
  if(titlelength==""){
  modetext="";
  }
  else{
  modetext="";
  }
  
fsfsdf=fsfsdf+""+flashwidth+""+flashheight+""+modetext+"";
fsfsdf=fsfsdf+""+indexlist1+"";
fsfsdf=fsfsdf+""+indexlist2+"";
fsfsdf=fsfsdf+""+indexlist3+"";
fsfsdf+="";
fsfsdf+="";
fsfsdf+="";
fsfsdf+="";
fsfsdf+="";
fsfsdf+="";
	
	// Replace swaps every occurrence of this tag's text, not only this match.
	templethtml=templethtml.Replace(ma.ToString(), fsfsdf);
	dr.Close();
	}
	catch{
	}
		}
			
}
}
}
