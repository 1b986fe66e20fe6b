/*
 * Identity with IsAuthenticated false and an empty name and authentication type, which Initialize
 * sets during construction.
 */
using System;
using System.Security.Principal;

namespace CALLAREL.Common.Modules.Security.Library
{
    [Serializable]
    public sealed class UnauthenticatedIdentity 
        : CALLARELIdentityBase<UnauthenticatedIdentity>
    {
        public UnauthenticatedIdentity()
        {
            Initialize();
        }

        protected void Initialize()
        {
            IsAuthenticated = false;
            Name = string.Empty;
            AuthenticationType = string.Empty;
        }
    }
}
