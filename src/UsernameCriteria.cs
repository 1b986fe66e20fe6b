/*
 * Holds a username and password pair that cannot be changed after construction, because both
 * setters are private.
 */
using System;

namespace CALLAREL.Common.Modules.Security.Library
{
    [Serializable()]
    public class UsernameCriteria
    {
        private string UsernameProperty;
       

        private byte[] PasswordProperty;
        

        public string Username
        {
            get { return UsernameProperty; }
            private set { UsernameProperty = value; }
        }
        
        
        public byte[]  Password
        {
            get { return PasswordProperty; }
            private set { PasswordProperty = value; }
        }

        public UsernameCriteria(string username,byte[] password)
        {
            Username = username;
            // The array reference is stored as given, so later changes to the caller's array show
            // through Password.
            Password = password;
        }

        protected UsernameCriteria() { /* Prevent direct creation */ }
    }
}
