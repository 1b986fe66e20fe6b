/*
 * Turns a 64-character encoded string back into plain text with substitution tables: each even
 * position is looked up in strComp3, each odd one in strComp2, and the index found picks the
 * character at that index in strCommon. Characters 0, 2 and 3 of the decoded text form a decimal
 * length, and the result is that many characters from index 14.
 */
using System;
using System.Linq;
using System.Text;

namespace CALLAREL.Common.Modules.Security.Library
{
    public class CALLARELDecrypt
    {
        public static string GetDecrypt(string encryptedString)
        {
            string strCommon = "!,fgh-./01xyz23NOP4(7:UVW=@Au56vwBCD$%EFGH&IJK89LMQ{|RST>?XYZ[\\]^_`abo~pqc)*dei#+jkl;<mnrst}";
            string strComp1 = "!#$%&()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~";
            string strComp2 = "XWY!i#h$g%ejk&f(d./0wx123tuv45sSUr6Tq7R8Q9:;<y=Z>a?@AB|CDEF}GHI~JKLMNOPV[\\]^_`bclm*+,-no)pz{";

            string strComp3 = "ab/cd.ef!#ghi$-jkl%+,mnop)qrstu(vwx&*yzAB]CDE\\FGHIJKL[^MNOPQ@_`{RSTUV>?|WXYZ012=}3456;<~789:";
            string strAll = "!#$%&()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~";
            string strDecryptedString = "";

            StringBuilder strVal = new StringBuilder("");


            int intLength = 64;
            // Input shorter than 64 characters, or a character absent from its table (IndexOf
            // gives -1), throws ArgumentOutOfRangeException.
            for (int j = 0; j < intLength; j = j + 2)
            {
                strVal = strVal.Append(strCommon.Substring(strComp3.IndexOf(encryptedString.Substring(j, 1)), 1));

                if ((j + 1) < intLength)
                    strVal = strVal.Append(strCommon.Substring(strComp2.IndexOf(encryptedString.Substring((j + 1), 1)), 1));
            }

            string strdummy = strVal.ToString();
            // Example: decoded characters "0", "1", "2" at those positions give 12, so characters
            // 14 to 25 are returned; non-digits make int.Parse throw FormatException.
            int type = int.Parse((strdummy.Substring(0, 1) + strdummy.Substring(2, 1) + strdummy.Substring(3, 1)));

            strDecryptedString = strdummy.Substring(14, type);

            return strDecryptedString;
        }
    }
}
