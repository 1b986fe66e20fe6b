/*
 * Front end for membership operations: login, logout, user lookup and special-access validation,
 * each packing its arguments into a criteria object and handing it to CALLARELMembershipCommand.
 * Synchronous login and logout call instance methods on a new command object; the asynchronous
 * ones and every special-access method call its static methods. A null criteria yields a null
 * result without any call, and every result reaches the caller unchanged.
 */
using System;
using System.Security.Authentication;
using System.Threading.Tasks;

namespace CALLAREL.Common.Modules.Security.Library
{
    public class CALLARELMembership
    {
        public CALLARELMembership() { }

        #region Login
        /// <summary>
        /// Each login builds a freshly constructed LoginSettingParams; loginname, pw and bothEqual
        /// are passed through untouched.
        /// </summary>
        public LoginResult LoginUser(string loginname, byte[] pw, bool bothEqual)
        {
            ULoginCriteria criteria = new ULoginCriteria(loginname, pw, bothEqual, new LoginSettingParams());
            return LoginUser(criteria);
        }

        /// <summary>
        /// Builds the same criteria as LoginUser but goes through the command's static LoginAsync.
        /// </summary>
        public async Task<LoginResult> LoginUserAsync(string loginname, byte[] pw, bool bothEqual)
        {
            ULoginCriteria loginCriteria = new ULoginCriteria(loginname, pw, bothEqual, new LoginSettingParams());
            return await LoginUserAsync(loginCriteria);
        }

        /// <summary>
        /// Both shown callers pass a just-built criteria, so they never reach the null branch that
        /// returns null.
        /// </summary>
        private LoginResult LoginUser(ULoginCriteria criteria)
        {
            LoginResult retLoginResult = null;
            if (criteria != null)
            {
                CALLARELMembershipCommand command = new CALLARELMembershipCommand();
                retLoginResult = command.Login(criteria);
            }
            return retLoginResult;
        }

        private async Task<LoginResult> LoginUserAsync(ULoginCriteria criteria)
        {
            LoginResult loginResult = null;
            if (criteria != null)
            {
                loginResult = await CALLARELMembershipCommand.LoginAsync(criteria);
                // LoginUID on the result carries the outcome code compared with LOGINRESULTS; a
                // null result or Login_Successfull skips the switch. For any code, the same result
                // object is returned.
                if (loginResult != null && loginResult.LoginUID != (int)LOGINRESULTS.Login_Successfull)
                {
                    string msg = string.Empty;
                    switch (loginResult.LoginUID)
                    {
                        case (int)LOGINRESULTS.Login_AlreadyLoggedIn:
                            msg = $"Already logged in ({loginResult.LoginUID}) ! ";
                            break;
                        case (int)LOGINRESULTS.Login_FirstTimeLogin:
                            msg = $"First time log in ({loginResult.LoginUID}) !";
                            break;
                        case (int)LOGINRESULTS.Login_InactiveUN:
                            msg = $"Inactive user ({loginResult.LoginUID}) !";
                            break;
                        case (int)LOGINRESULTS.Login_InvalidPW:
                            msg = $"Invalid password ({loginResult.LoginUID}) !";
                            break;
                        case (int)LOGINRESULTS.Login_WrongUN:
                            msg = $"Invalid user name ({loginResult.LoginUID}) !";
                            break;
                        case (int)LOGINRESULTS.Tally3__MaxUserExceed:
                            msg = $"Already maximum users reached ({loginResult.LoginUID}) !";
                            break;
                        case (int)LOGINRESULTS.Tally3__UserCountAltered:
                            msg = $"User count altered ({loginResult.LoginUID}) !";
                            break;
                        case (int)LOGINRESULTS.Tally4__SubsExpired:
                            msg = $"Subscription expired ({loginResult.LoginUID}) !";
                            break;
                        default:
                            msg = $"Error ({loginResult.LoginUID}) !";
                            break;
                    }
                }
            }
            return loginResult;
        }
        #endregion

        #region Logout
        /// <summary>
        /// Unlike login, there is no null check: the criteria is always built, so the command is
        /// always called.
        /// </summary>
        public LogoutResult LogoutUser(string user)
        {
            LogoutResult retLogoutResult = null;

            CALLARELMembershipCommand command = new CALLARELMembershipCommand();
            ULogoutCriteria criteria = new ULogoutCriteria(user);
            retLogoutResult = command.Logout(criteria);

            return retLogoutResult;
        }

        public async Task<LogoutResult> LogoutUserAsync(string user)
        {
            ULogoutCriteria criteria = new ULogoutCriteria(user);
            return await CALLARELMembershipCommand.LogoutAsync(criteria);
        }
        #endregion

        /// <summary>
        /// Walks UserList.GetUserList(username) and loads by UserId the first entry whose LoginName
        /// equals username under ordinal ignore-case comparison, so "Admin" matches "admin". No
        /// match returns a new, empty User, not null.
        /// </summary>
        public static User GetUser(string username)
        {
            foreach (UserInfo userInfo in UserList.GetUserList(username))
            {
                if (string.Equals(userInfo.LoginName, username, StringComparison.OrdinalIgnoreCase))
                    return User.GetUser(userInfo.UserId);
            }
            return new User();
        }

        /// <summary>
        /// Null criteria returns null without calling the command. The async and U variants below
        /// follow the same pattern with the command's matching methods.
        /// </summary>
        public static SpecialAccessLoginResult SpecialAccessValidate(SpecialAccessLoginCriteria criteria)
        {
            SpecialAccessLoginResult retLoginResult = null;
            if (criteria != null)
            {
                retLoginResult = CALLARELMembershipCommand.SpecialAccessValidate(criteria);
            }

            return retLoginResult;
        }


        public static async Task<SpecialAccessLoginResult> SpecialAccessValidateAsync(SpecialAccessLoginCriteria criteria)
        {
            SpecialAccessLoginResult salResult = null;
            if (criteria != null)
            {
                salResult = await CALLARELMembershipCommand.SpecialAccessValidateAsync(criteria);
            }
            return salResult;
        }

        public static SpecialAccessLoginResult SpecialAccessValidateU(SpecialAccessLoginCriteria criteria)
        {
            SpecialAccessLoginResult retLoginResult = null;
            if (criteria != null)
            {
                retLoginResult = CALLARELMembershipCommand.SpecialAccessValidateU(criteria);
            }

            return retLoginResult;
        }

        public static async Task<SpecialAccessLoginResult> SpecialAccessValidateUAsync(SpecialAccessLoginCriteria criteria)
        {
            SpecialAccessLoginResult salResult = null;
            if (criteria != null)
            {
                salResult = await CALLARELMembershipCommand.SpecialAccessValidateUAsync(criteria);
            }
            return salResult;
        }

        private static byte[] GetSHA512Hash(string strVal)
        {
            return CALLARELHashManager.GetSHA512Hash(strVal);
        }
    }
}
