/*
 * Holds a login's identity data (roles, name, display name, authentication state, session, expiry
 * and login numbers) in private fields behind properties that only derived types can set, with no
 * ClaimsIdentity base. CALLARELIdentity closes the generic base over itself but stays abstract and
 * adds nothing, so a further derived type is needed to create instances and set the values.
 * IsInRole answers from the private role list alone.
 */
using System;
using System.Collections.Generic;

namespace CALLAREL.Common.Modules.Security.Library
{
    [Serializable]
    public abstract class CALLARELIdentity : CALLARELIdentityBase<CALLARELIdentity>, ISCSIdentity
    { }


    /// <summary>
    /// The constraint requires T to be a type derived from this base; none of the shown members use
    /// T.
    /// </summary>
    [Serializable]
    public abstract class CALLARELIdentityBase<T> : ISCSIdentity
        where T : CALLARELIdentityBase<T>
    {
        /// <summary>
        /// Single backing list for both Roles and RolesField, so setting either replaces the list
        /// seen by the other and by IsInRole.
        /// </summary>
        List<string> rolesProperty;
        string authenticationTypeProperty;
        bool isAuthenticatedProperty;
        string nameProperty;
        string displaynameProperty;
        int sessionNoProperty;
        int days4ExpiryProperty;
        int loginstatusProperty;
        int loginuidProperty;
        int loginlevelProperty;


        public List<string> RolesField
        {
            get
            {
                return rolesProperty;
            }
            protected set { rolesProperty = value; }
        }
        public List<string> Roles
        {
            get
            {
                return rolesProperty;
            }
            protected set { rolesProperty = value; }
        }

        /// <summary>
        /// Creates a new UnauthenticatedIdentity on every call; nothing is cached or shared.
        /// </summary>
        public static UnauthenticatedIdentity UnauthenticatedIdentity()
        {
            return new UnauthenticatedIdentity();
        }

        /// <summary>
        /// Explicit implementation, reachable only through an ICheckRoles reference. A null list
        /// gives false; otherwise List.Contains compares case-sensitively, so "Admin" in the list
        /// does not match "admin".
        /// </summary>
        bool ICheckRoles.IsInRole(string role)
        {
            if (rolesProperty != null)
                return rolesProperty.Contains(role);
            else
                return false;
        }

        /// <summary>
        /// Unlike the ClaimsIdentity-based variant, these properties hide nothing and are the only
        /// source of these values.
        /// </summary>
        public string AuthenticationType
        {
            get
            {
                return authenticationTypeProperty;
            }
            protected set { authenticationTypeProperty = value; }
        }

        public bool IsAuthenticated
        {
            get
            {
                return isAuthenticatedProperty;
            }
            protected set { isAuthenticatedProperty = value; }
        }

        public string Name
        {
            get
            {
                return nameProperty;
            }
            protected set { nameProperty = value; }
        }

        public string DisplayName
        {
            get
            {
                return displaynameProperty;
            }
            protected set { displaynameProperty = value; }
        }

        public int SessionNo
        {
            get
            {
                return sessionNoProperty;
            }
            protected set { sessionNoProperty = value; }
        }
        public int Days4Expiry
        {
            get
            {
                return days4ExpiryProperty;
            }
            protected set { days4ExpiryProperty = value; }
        }

        public int LoginStatus
        {
            get
            {
                return loginstatusProperty;
            }
            protected set
            {
                loginstatusProperty = value;
            }
        }

        public int LoginUID
        {
            get
            {
                return loginuidProperty;
            }
            protected set { loginuidProperty = value; }
        }

        public int LoginLevel
        {
            get
            {
                return loginlevelProperty;
            }
            protected set { loginlevelProperty = value; }
        }
    }
}
