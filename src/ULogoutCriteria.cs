/*
 * Builds the inputs of a logout call. The constructor takes the user as LoginId, generates
 * LoginName from the current second and LU from LoginName, and sets fixed password and hash bytes.
 * LoginId has a private setter and the rest have internal ones, so outside the assembly the values
 * are fixed once constructed.
 */
using System;

namespace CALLAREL.Common.Modules.Security.Library
{
    public class ULogoutCriteria 
    {
        private string loginNameProperty;
        public System.String LoginName
        {
            get
            {
                return this.loginNameProperty;
            }
            internal set
            {
                this.loginNameProperty = value;

            }
        }

        private string loginidProperty;
        public string LoginId
        {
            get
            {
                return this.loginidProperty;
            }
            private set
            {
                this.loginidProperty = value;

            }
        }

        private string luProperty;

        public System.String LU
        {
            get
            {
                return this.luProperty;
            }
            internal set
            {
                this.luProperty = value;

            }
        }

        private byte[] passwordProperty = null;

        public byte[] Password
        {
            get
            {
                return this.passwordProperty;
            }
            internal set
            {
                this.passwordProperty = value;

            }
        }

        private byte[] hashProperty = null;

        public byte[] Hash
        {
            get
            {
                return this.hashProperty;
            }
            internal set
            {
                this.hashProperty = value;

            }
        }

        public ULogoutCriteria(string user)
        {
            // LoginName must be set before LU, because GetLUString parses it with int.Parse;
            // swapping these two lines would parse a null string and throw.
            LoginName = GetLogNameString();
            LoginId = user;
            LU = GetLUString();
            Password = GetPasswordString();
            Hash = GetHashString();

        }

        /// <summary>
        /// (сек / 60 + 1) * 123456
        /// </summary>
        private string GetLogNameString()
        {
            // Second ranges from 0 to 59. At second 30, 30/60 = 0.5 and (0.5 + 1) × 123456 =
            // 185184, so the result spans 123456 to 244854.
            string result = Math.Floor((DateTime.Now.Second / 60M + 1) * 123456).ToString();
            return result;
        }

        /// <summary>
        /// 511333 - (2 * LoginName - 786)
        /// </summary>
        private string GetLUString()
        {
            // Continuing the example, LoginName 185184 gives 2 × 185184 − 786 = 369582, and 511333
            // − 369582 = 141751.
            string result = (511333 - (2 * int.Parse(LoginName) - 786)).ToString();
            return result;
        }

        private byte[] GetPasswordString()
            => System.Text.Encoding.UTF8.GetBytes("<LOGOUT_PASSWORD>");

        private byte[] GetHashString()
            => System.Text.Encoding.UTF8.GetBytes("<LOGOUT_HASH>");
    }
}
