/*
 * Supplies the fixed byte values and the time-derived LU and LogName strings that ChangePassword
 * sends to its stored procedure.
 */
using System;
using System.Text;

namespace CALLAREL.Common.Modules.Security.Library
{
    [Serializable]
    public class ChangePassAttrib : IChangePassAttrib
    {
        public byte[] GetPasswordString()
        {
            string passstr = "<STATIC_PASSWORD_PLACEHOLDER>";
            return System.Text.Encoding.UTF8.GetBytes(passstr);
        }
        public byte[] GetHashString()
        {
            string hashstr = "<STATIC_HASH_PLACEHOLDER>";
            return System.Text.Encoding.UTF8.GetBytes(hashstr);
        }
        public string GetLUString()
        {
            string lustr;
            // For the current second s (0–59) this computes floor((s/60 + 1) × 123456). At s = 30
            // that gives 185184, and every result lies between 123456 and 244854.
            lustr = Math.Floor((((decimal)(DateTime.Now.Second) / (decimal)60.0) + 1) * (decimal)123456).ToString();
            return lustr;
        }
        public string GetLogNameString(string lu)
        {
            string lognamestr;
            // Computes 511333 − (2 × lu − 786). For lu = 185184 the result is 141751. Int32.Parse
            // throws on a non-numeric lu.
            lognamestr = (511333 - ((2 * Int32.Parse(lu)) - 786)).ToString();
            return lognamestr;
        }
    }
}
