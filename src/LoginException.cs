/*
 * Exception for login failures that can carry a LoginResult alongside the message and an optional
 * inner exception.
 */
using System;

namespace CALLAREL.Common.Modules.Security.Library
{
    public class LoginException : Exception
    {
        private LoginResult _loginResult;

        /// <summary>
        /// The constructors without loginResult leave LoginResultObj at its default until the
        /// setter assigns one.
        /// </summary>
        public LoginException(string message)
            : base(message)
        { }

        public LoginException(string message, LoginResult loginResult)
            : base(message)
        {
            _loginResult = loginResult;
        }

        public LoginException(string message, Exception innerException)
            : base(message, innerException)
        { }

        public LoginException(string message, Exception innerException, LoginResult loginResult)
            : base(message, innerException)
        {
            _loginResult = loginResult;
        }

        /// <summary>
        /// Settable after construction, so a handler can attach or replace the result before
        /// rethrowing.
        /// </summary>
        public LoginResult LoginResultObj { get => _loginResult; set => _loginResult = value; }
    }
}
