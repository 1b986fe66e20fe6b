using System.Collections.Generic;
using Xunit;

namespace CALLAREL.Common.Modules.Security.Library.Tests
{
    public class OfflineTests
    {
        [Theory]
        [InlineData("", "", "")]            // empty fields
        [InlineData("old", "new1", "new2")] // new password typed twice differently
        [InlineData("old", "admin", "admin")] // new password equal to the user name
        public void ChangePasswordRefusesInvalidFieldsWithoutCallingTheDatabase(string oldPass, string newPass, string again)
        {
            ChangePassword change = new ChangePassword(new ChangePassAttrib(), oldPass, newPass, again, "admin");

            ChangePassword result = change.Save();

            Assert.NotSame(change, result);
            Assert.Equal((int)CHNGPASSRESULTS.Chng_Invalid_2, result.LogUID);
        }

        [Fact]
        public void MessageDictionaryAnswersKnownCodesAndEmptyForOthers()
        {
            Assert.Equal("Invalid Password (Password wrong).", ExceptionMsgDictionary.GetLoginStatusMsg(LOGINRESULTS.Login_InvalidPW));
            Assert.Equal(string.Empty, ExceptionMsgDictionary.GetChngPassStatusMsg(CHNGPASSRESULTS.Chng_Invalid_1));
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

        [Fact]
        public void PrincipalsAnswerAuthenticationAndRoles()
        {
            Assert.False(new UnauthenticatedPrincipal().Identity.IsAuthenticated);

            CALLARELClaimsPrincipal principal = new CALLARELClaimsPrincipal(new RoleIdentity("ADMIN"));
            Assert.True(principal.IsInRole("ADMIN"));
            Assert.False(principal.IsInRole("STANDARD"));
        }
    }
}
