/*
 * Wraps a ClaimsPrincipal and keeps a second, typed view of its identity as ISCSIdentity. Every
 * constructor first lets the ClaimsPrincipal base build its identities, then takes the base's
 * primary Identity if it implements ISCSIdentity, otherwise a fresh UnauthenticatedIdentity, so
 * Identity here is never null. The constructor taking an ISCSIdentity also copies that identity's
 * role list into Role claims.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Security.Principal;

namespace CALLAREL.Common.Modules.Security.Library
{
    [Serializable]
    public class CALLARELClaimsPrincipal : ClaimsPrincipal, ISCSPrincipal
    {
        ISCSIdentity _identity;

        /// <summary>
        /// The base receives an empty ClaimsIdentity while _identity is an UnauthenticatedIdentity,
        /// so the two identity views differ from the start.
        /// </summary>
        public CALLARELClaimsPrincipal() : base(new ClaimsIdentity())
        {
            // initialize to unauthenticated identity
            _identity = new UnauthenticatedIdentity();
        }

        public CALLARELClaimsPrincipal(
          ClaimsPrincipal principal
        ) : base(principal.Identities)
        {
            // principal.Identities is read before the base runs, so a null principal throws
            // NullReferenceException.
            _identity = base.Identity as ISCSIdentity ?? new UnauthenticatedIdentity();
        }

        public CALLARELClaimsPrincipal(
            ISCSIdentity identity
          ) : base(identity)
        {
            _identity = identity;
            // ClaimsPrincipal(IIdentity) keeps a ClaimsIdentity argument as is and wraps any other
            // IIdentity in a new ClaimsIdentity, so this cast succeeds; when the argument is a
            // ClaimsIdentity, the role claims are added to that caller's own object.
            var ci = (ClaimsIdentity)base.Identity;
            var roles = identity.Roles;
            // A null role list adds no claims; each entry becomes one Role claim, in list order.
            if (roles != null)
            {
                foreach (var role in roles)
                {
                    ci.AddClaim(new Claim(ClaimTypes.Role, role));
                }
            }
        }

        public CALLARELClaimsPrincipal(
            ISCSPrincipal principal
        ) : base(principal)
        {
            _identity = base.Identity as ISCSIdentity ?? new UnauthenticatedIdentity();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ClaimsPrincipal"/> class using the specified identity.
        /// </summary>
        /// <param name="identity">An object that holds user identity information.</param>
        public CALLARELClaimsPrincipal(IIdentity identity) : base(identity)
        {
            _identity = base.Identity as ISCSIdentity ?? new UnauthenticatedIdentity();
        }

        public CALLARELClaimsPrincipal(IEnumerable<ClaimsIdentity> identities) : base(identities)
        { 
            _identity = base.Identity as ISCSIdentity ?? new UnauthenticatedIdentity();
        }
        public CALLARELClaimsPrincipal(IPrincipal principal) : base(principal)
        {
            _identity = base.Identity as ISCSIdentity ?? new UnauthenticatedIdentity();
        }
        public CALLARELClaimsPrincipal(System.IO.BinaryReader reader) : base(reader)
        {
            _identity = base.Identity as ISCSIdentity ?? new UnauthenticatedIdentity();
        }
        protected CALLARELClaimsPrincipal(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context): base (info, context)
        {
            _identity = base.Identity as ISCSIdentity ?? new UnauthenticatedIdentity();
        }


        /// <summary>
        /// Not an override: reading Identity through a ClaimsPrincipal reference returns the base
        /// identity, not this field.
        /// </summary>
        public virtual ISCSIdentity Identity
        {
            get { return _identity; }
        }
    }
}
