/*
 * Principal built around a new UnauthenticatedIdentity, whose IsInRole simply defers to the base
 * class's check.
 */
using System;
using System.Security.Principal;

namespace CALLAREL.Common.Modules.Security.Library
{
    [Serializable]
    public sealed class UnauthenticatedPrincipal : CALLARELClaimsPrincipal
    {
        public UnauthenticatedPrincipal() :
            base(new UnauthenticatedIdentity())
        {
        }

        public override bool IsInRole(string role)
        {
            return base.IsInRole(role);
        }
    }
}
