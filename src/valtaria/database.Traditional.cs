/*
 * Maps characters in the input string one position at a time, replacing each character of strF
 * with the character at the same index in strT, and returns the result.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace valtaria
{
    public partial class database
    {
        public string ftzz(string html) {
            int i_jas=1;
            string strF = "м"+"л"+"╤"+"г"+"╪"+"╨"+"╩"+"╟"+"╝"+"╤"+"й"+"╟"+"сн"+"╪"+"╨"+"╩"+"╟"+"╝"+"╤"+"й"+"╟"+"а"+"л"+"с"+"н"+"╪"+"╨"+"╩"+"╟"+"╝"+"╤"+"й"+"╟"+"р"+"╥"+"╟"+"╝"+"╤"+"й"+"╟"+"ёя"+"╥"+"╟"+"╝"+"╤"+"й"+"╟"+"йф"+"╥"+"╟"+"╝"+"╤"+"й"+"╟"+"√щ"+"╪"+"╢"+"╟"+"╝"+"╤"+"й"+"╟"+"Со"+"╣"+"╣"+"╧"+"╩"+"╟"+"╝"+"╤"+"й"+"╟"+"┴с"+"р"+"╪"+"р"+"╪"+"╚"+"╧"+"╚"+"╧"+"╟"+"╝"+"╤";
            string strT = "┌┘┼делена┘├├┴read┐ервис┐хота┐хочу┐ак┘окно┐д┘програма┐сентябpresent┐кресло┐еалcomboвремя┼епек┼епегpeоно┼ее┼емогорабоgoого";

            for (; (i_jas<strF.Length & i_jas>=0); i_jas++)
            {
                // Remove(i).Substring(i-1) yields the single character at index i-1, e.g. i=3
                // gives index 2. The loop covers indices 0 through strF.Length-2. Replacements run
                // in order, so an earlier output can be replaced again later. strT must reach each
                // index used, or Remove throws.
                html = html.Replace(strF.Remove(i_jas).Substring(i_jas-1), strT.Remove(i_jas).Substring(i_jas-1));
            }
            return html;
        }
    }
}
