/*
 * Checks library behaviour that needs no database: password-change validation, looking up result
 * messages, and how principals and identities answer questions about authentication and roles. The
 * two private identity subclasses fill their role lists directly. Role checks can therefore run
 * through CALLARELClaimsPrincipal and ICheckRoles without any login.
 */
using System.Collections.Generic;
using System.Security.Claims;
using Xunit;

namespace CALLAREL.Common.Modules.Security.Library.Tests
{
    public class OfflineTests
    {
        /// <summary>
        /// This class has no server fixture, so each case must be refused before any database call.
        /// All three bad inputs give the same result code.
        /// </summary>
        [Theory]
        [InlineData("", "", "")]            // empty fields
        [InlineData("old", "new1", "new2")] // new password typed twice differently
        [InlineData("old", "admin", "admin")] // new password equal to the user name
        public void ChangePasswordRefusesInvalidFieldsWithoutCallingTheDatabase(string oldPass, string newPass, string again)
        {
            ChangePassword change = new ChangePassword(new ChangePassAttrib(), oldPass, newPass, again, "admin");

            ChangePassword result = change.Save();

            // Save returns a different ChangePassword instance, so callers must read the outcome
            // from the returned object.
            Assert.NotSame(change, result);
            Assert.Equal((int)CHNGPASSRESULTS.Chng_Invalid_2, result.LogUID);
        }

        [Fact]
        public void MessageDictionaryAnswersKnownCodesAndEmptyForOthers()
        {
            Assert.Equal("Invalid Password (Password wrong).", ExceptionMsgDictionary.GetLoginStatusMsg(LOGINRESULTS.Login_InvalidPW));
            // A code the dictionary does not map gives string.Empty rather than an exception.
            Assert.Equal(string.Empty, ExceptionMsgDictionary.GetChngPassStatusMsg((CHNGPASSRESULTS)(-7)));
        }

        private class RoleIdentity : CALLARELIdentityBase<RoleIdentity>
        {
            public RoleIdentity(params string[] roles)
            {
                Roles = new List<string>(roles);
                IsAuthenticated = true;
                Name = "admin";
                AuthenticationType = "CALLAREL";
            }
        }

        private class ClaimsRoleIdentity : CALLARELClaimsIdentityBase<ClaimsRoleIdentity>
        {
            public ClaimsRoleIdentity(params string[] roles)
            {
                Roles = new List<string>(roles);
            }
        }

        [Fact]
        public void PrincipalsAnswerAuthenticationAndRoles()
        {
            Assert.False(new UnauthenticatedPrincipal().Identity.IsAuthenticated);

            // Each identity keeps its own roles when another user's identity is made after it.
            RoleIdentity admin = new RoleIdentity("ADMIN");
            // This second identity is created and thrown away on purpose. If roles were shared
            // between instances, it would overwrite the admin's roles and the next assertions
            // would fail.
            new RoleIdentity("STANDARD");
            CALLARELClaimsPrincipal principal = new CALLARELClaimsPrincipal(admin);
            Assert.True(principal.IsInRole("ADMIN"));
            Assert.False(principal.IsInRole("STANDARD"));

            ClaimsRoleIdentity claimsAdmin = new ClaimsRoleIdentity("ADMIN");
            new ClaimsRoleIdentity("STANDARD");
            Assert.True(((ICheckRoles)claimsAdmin).IsInRole("ADMIN"));
            // Wrapping the identity in a ClaimsPrincipal and then a CALLARELClaimsPrincipal must
            // still expose that same identity object.
            Assert.Same(claimsAdmin, new CALLARELClaimsPrincipal(new ClaimsPrincipal(claimsAdmin)).Identity);
        }
    }
}
