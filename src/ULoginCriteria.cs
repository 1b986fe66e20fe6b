/*
 * Carries the inputs of a login call: the caller's login id, password bytes and BothEqual flag,
 * plus a login name, LU, password and hash drawn from an ILoginSettingParams instance. Every
 * setter is private, so the values are fixed by whichever constructor ran. Login and LoginAsync
 * read them as procedure parameters.
 */
using System;
namespace CALLAREL.Common.Modules.Security.Library
{
    [Serializable()]
    public class ULoginCriteria 
    {
        /// <summary>
        /// Kept after construction, but read only inside the four-argument constructor.
        /// </summary>
        private readonly ILoginSettingParams _loginSettingParams;

        private string loginnameProperty;
        public string Loginname
        {
            get
            {
                return this.loginnameProperty;
            }
            private set
            {
                this.loginnameProperty = value;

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

        public string LU
        {
            get
            {
                return this.luProperty;
            }
            private set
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
            private set
            {
                this.passwordProperty = value;

            }
        }

        private byte[] pwProperty = null;

        public byte[] PW
        {
            get
            {
                return this.pwProperty;
            }
            private set
            {
                this.pwProperty = value;

            }
        }

        private byte[] hashProperty = null;

        public byte[] Hash
        {
            get
            {
                return this.hashProperty;
            }
            private set
            {
                this.hashProperty = value;

            }
        }

        private bool _bothEqual = default(bool);

        public bool BothEqual
        {
            get
            {
                return _bothEqual;
            }
            private set
            {
                _bothEqual = value;

            }
        }

        /// <summary>
        /// Leaves every property null or false and the settings reference null; only derived types
        /// can call it.
        /// </summary>
        protected ULoginCriteria()
        {
        }

        /// <summary>
        /// Stores the settings only. All properties stay null and BothEqual stays false, so a
        /// criteria built this way sends null inputs to the login procedure.
        /// </summary>
        public ULoginCriteria(ILoginSettingParams loginSettingParams)
        {
            _loginSettingParams = loginSettingParams;
        }

        public ULoginCriteria(string username, byte[] password, bool bothEqual, ILoginSettingParams loginSettingParams)
        {
            this._loginSettingParams = loginSettingParams;
            LoginId = username;
            PW = password;
            BothEqual = bothEqual;
            // The four derived values are read from the settings object after the caller's values
            // are stored. A null loginSettingParams throws NullReferenceException here, after
            // LoginId, PW and BothEqual are already set.
            Loginname = _loginSettingParams.GetLoginnameString();
            LU = _loginSettingParams.GetLUString();
            Password = _loginSettingParams.GetPasswordString();
            Hash = _loginSettingParams.GetHashString();

        }

    }
}
