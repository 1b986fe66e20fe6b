/*
 * Exercises login, logout, password change and reset, the list of running sessions, session
 * killing, menu lookup and special-access checks against seed data that the base class resets
 * before each test. Most tests call ChangeAdminPassword first. The seed admin password equals the
 * login name, and that gives only a first-time login, so later steps log in with NewPassword.
 * Outcomes are read from numeric codes compared with the result enums, alongside the exact message
 * text.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace CALLAREL.Common.Modules.Security.Library.Tests
{
    public class SessionTests : StandInTests
    {
        public SessionTests(StandInFixture standIn) : base(standIn) { }

        [Fact]
        public void LoginAndLogout()
        {
            ChangeAdminPassword();

            LoginResult login = Login("admin", NewPassword);
            Assert.True(login.IsAuthenticated);
            // After a successful login, the status-level check must also pass.
            Assert.True(login.CheckLoginStatusLevel());
            // Messages are compared character for character. Any change to the library's strings
            // breaks these assertions.
            Assert.Equal("Login sucessfull.", login.LoginMsg);
            Assert.Equal("Administrator", login.DisplayName);
            // The seed admin is user 1 and has the display name Administrator.
            Assert.Equal(1, login.UserId);

            LogoutResult logout = new CALLARELMembership().LogoutUser("admin");
            Assert.Equal((int)LOGOFFRESULTS.Logoff_Successfull, logout.LoginUID);
            Assert.Equal("Logout sucessfull.", logout.LogoutMsg);
        }

        [Fact]
        public async Task LoginAndLogoutAsync()
        {
            ChangeAdminPassword();
            CALLARELMembership membership = new CALLARELMembership();

            // The async call takes the SHA-512 hash itself. The third argument is false because
            // the new password differs from the login name, which matches what Login passes.
            LoginResult login = await membership.LoginUserAsync("admin", CALLARELHashManager.GetSHA512Hash(NewPassword), false);
            Assert.True(login.IsAuthenticated);
            Assert.Equal("Login sucessfull.", login.LoginMsg);

            LogoutResult logout = await membership.LogoutUserAsync("admin");
            Assert.Equal("Logout sucessfull.", logout.LogoutMsg);
        }

        [Fact]
        public void ChangePasswordLetsTheNewPasswordLogIn()
        {
            ChangePassword change = ChangeAdminPassword();

            Assert.Equal((int)CHNGPASSRESULTS.Chng_Successfull, change.LogUID);
            // After the change, the old password admin is refused as a wrong password. It is no
            // longer treated as a first-time login.
            Assert.Equal((int)LOGINRESULTS.Login_InvalidPW, Login("admin", "admin").LoginUID);
            Assert.True(Login("admin", NewPassword).IsAuthenticated);
        }

        [Fact]
        public void ResetPasswordMakesTheLoginNameThePasswordAgain()
        {
            ChangeAdminPassword();
            ResetPassword reset = ResetPassword.NewResetPassword();
            reset.LogId = "admin";
            reset.ModifiedBy = "admin";

            reset.Save();

            Assert.Equal((int)RESETPASSRESULTS.Reset_Successfull, reset.LogUID);
            // After the reset, admin/admin is once more the first-time-login case, just as with
            // the seed data.
            Assert.Equal((int)LOGINRESULTS.Login_FirstTimeLogin, Login("admin", "admin").LoginUID);
        }

        [Fact]
        public void RunningSessionsAndTheSessionCheckFollowTheLogin()
        {
            ChangeAdminPassword();
            LoginResult login = Login("admin", NewPassword);

            // Exactly one session must exist, because every test starts from reset data with
            // nobody logged in.
            RunningSessionInfo session = Assert.Single(RunningSessionList.GetRunningSessionList());
            Assert.Equal("admin", session.LoginName);
            Assert.Equal(login.SessionNo, session.SessionNo);
            Assert.True(ValidLogInInfo.GetValidLogIn("admin", login.SessionNo));
            // A number one above the real session number is rejected, so the check needs the exact
            // session, not only the login name.
            Assert.False(ValidLogInInfo.GetValidLogIn("admin", login.SessionNo + 1));
        }

        [Fact]
        public void KillSessionEndsTheSession()
        {
            ChangeAdminPassword();
            LoginResult login = Login("admin", NewPassword);
            KillSession kill = KillSession.NewKillSession();
            kill.LogName = "admin";

            // The session is killed by login name, without any logout. Afterwards the old session
            // number no longer validates and the list is empty.
            kill.Save();

            Assert.Equal((int)KILLSESSIONRESULTS.Kill_Successfull, kill.ErrNo);
            Assert.False(ValidLogInInfo.GetValidLogIn("admin", login.SessionNo));
            Assert.Empty(RunningSessionList.GetRunningSessionList());
        }

        [Fact]
        public void MenuListHoldsTheMenusOfTheUsersRoles()
        {
            // No login is needed here, because the menus follow from the user's roles alone. The
            // parent Security comes first and has no parent id; its children follow it.
            MenuList menus = MenuList.GetMenuList("admin");

            Assert.Equal(new[] { "Security", "Users", "Roles", "Sessions" }, menus.Select(m => m.MenuTitle));
            Assert.Null(menus[0].MenuParentId);
            Assert.Equal("/users", menus[1].LinkUrl);
        }

        [Fact]
        public async Task SpecialAccessGrantsWithAndWithoutPassword()
        {
            // The seed password of admin is used. These checks validate credentials without
            // changing admin's login state.
            byte[] password = CALLARELHashManager.GetSHA512Hash("admin");
            SpecialAccessLoginCriteria form = new SpecialAccessLoginCriteria("admin", password, SPECIALACCESSTYPES.FORM, null, "frmUsers", null, null, null);
            // The COLUMN request has no password and goes through the U variants. For both request
            // kinds, sync and async, status 1 is expected.
            SpecialAccessLoginCriteria column = new SpecialAccessLoginCriteria("admin", null, SPECIALACCESSTYPES.COLUMN, "Rank", "frmUsers", "blkRoles", null, "colRank");

            Assert.Equal(1, CALLARELMembership.SpecialAccessValidate(form).SALStatus);
            Assert.Equal(1, (await CALLARELMembership.SpecialAccessValidateAsync(form)).SALStatus);
            Assert.Equal(1, CALLARELMembership.SpecialAccessValidateU(column).SALStatus);
            Assert.Equal(1, (await CALLARELMembership.SpecialAccessValidateUAsync(column)).SALStatus);
        }

        [Fact]
        public void LoginRefusals()
        {
            // Before the change, the seed credentials give a first-time-login code, not an
            // authenticated login.
            Assert.Equal((int)LOGINRESULTS.Login_FirstTimeLogin, Login("admin", "admin").LoginUID);
            ChangeAdminPassword();

            LoginResult wrong = Login("admin", "wrong");
            Assert.Equal((int)LOGINRESULTS.Login_InvalidPW, wrong.LoginUID);
            Assert.Equal("Invalid Password (Password wrong).", wrong.LoginMsg);
            Assert.False(wrong.IsAuthenticated);
            // An unknown login name has its own code, distinct from a wrong password.
            Assert.Equal((int)LOGINRESULTS.Login_WrongUN, Login("nobody", NewPassword).LoginUID);

            Assert.True(Login("admin", NewPassword).IsAuthenticated);
            // A second login while the first session is still open is refused.
            LoginResult again = Login("admin", NewPassword);
            Assert.Equal((int)LOGINRESULTS.Login_AlreadyLoggedIn, again.LoginUID);
            Assert.Equal("Already Logged in!", again.LoginMsg);
        }

        [Fact]
        public void SessionRefusals()
        {
            // After reset nobody is logged in, so logout and kill both report failure codes rather
            // than throwing.
            LogoutResult logout = new CALLARELMembership().LogoutUser("admin");
            Assert.Equal((int)LOGOFFRESULTS.Logoff_Failed, logout.LoginUID);
            Assert.Equal("Log off Failed.", logout.LogoutMsg);

            KillSession kill = KillSession.NewKillSession();
            kill.LogName = "admin";
            kill.Save();
            Assert.Equal((int)KILLSESSIONRESULTS.Kill_NotOn, kill.ErrNo);

            ChangeAdminPassword();
            Login("admin", NewPassword);
            ResetPassword reset = ResetPassword.NewResetPassword();
            reset.LogId = "admin";
            reset.ModifiedBy = "admin";
            reset.Save();
            // A reset is refused while the user has an open session.
            Assert.Equal((int)RESETPASSRESULTS.Reset_LoggedIn, reset.LogUID);
        }

        [Fact]
        public void SpecialAccessRefusals()
        {
            byte[] password = CALLARELHashManager.GetSHA512Hash("admin");
            SpecialAccessLoginCriteria block = new SpecialAccessLoginCriteria("admin", password, SPECIALACCESSTYPES.BLOCK, null, "frmUsers", "blkRoles", null, null);
            SpecialAccessLoginCriteria wrongPassword = new SpecialAccessLoginCriteria("admin", CALLARELHashManager.GetSHA512Hash("wrong"), SPECIALACCESSTYPES.FORM, null, "frmUsers", null, null, null);

            // Refusals are told apart by status: the BLOCK request gives 0 and the wrong password
            // gives -1.
            Assert.Equal(0, CALLARELMembership.SpecialAccessValidate(block).SALStatus);
            Assert.Equal(-1, CALLARELMembership.SpecialAccessValidate(wrongPassword).SALStatus);
        }
    }
}
