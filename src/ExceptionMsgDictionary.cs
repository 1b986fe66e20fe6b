/*
 * Maps result codes from the login, change-password, logout, reset-password and kill-session
 * operations to user-facing messages. A static constructor fills one dictionary per enum type,
 * once, on first use of the class. Each getter is a lookup that returns an empty string instead of
 * throwing when a code has no entry. Only the static constructor writes to the dictionaries, so
 * concurrent lookups afterwards need no locking.
 */
using System.Collections.Generic;

namespace CALLAREL.Common.Modules.Security.Library
{
    public static class ExceptionMsgDictionary
    {
        /// <summary>
        /// readonly fixes only the references. The contents are written solely inside the static
        /// constructor.
        /// </summary>
        private static readonly Dictionary<LOGINRESULTS, string> _loginExceptionMsgList;
        private static readonly Dictionary<CHNGPASSRESULTS, string> _chngPassExceptionMsgList;
        private static readonly Dictionary<LOGOFFRESULTS, string> _logoutExceptionMsgList;
        private static readonly Dictionary<RESETPASSRESULTS, string> _resetPassExceptionMsgList;
        private static readonly Dictionary<KILLSESSIONRESULTS, string> _killSessionExceptionMsgList;

        /// <summary>
        /// Dictionary.Add throws on a duplicate key. Listing the same code twice would make this
        /// constructor fail, and every later use of the class would then throw
        /// TypeInitializationException. A new enum value with no entry here fails quietly: its
        /// getter just returns an empty string.
        /// </summary>
        static ExceptionMsgDictionary()
        {
            //Login Status Dictionary
            _loginExceptionMsgList = new Dictionary<LOGINRESULTS, string>();

            // Thirty-three login codes are listed. None of the $ literals contains a placeholder,
            // so each is used exactly as written.
            _loginExceptionMsgList.Add(LOGINRESULTS.Login_Successfull, "Login sucessfull.");
            _loginExceptionMsgList.Add(LOGINRESULTS.LoginRet_Invalid_1, $"Additional returned parameters of[sp_r_getUserValidate] proc invalid.");
            _loginExceptionMsgList.Add(LOGINRESULTS.LoginRet_Invalid_2, $"Additional returned parameters of [sp_w_Tally1] proc invalid.");
            _loginExceptionMsgList.Add(LOGINRESULTS.LoginParam_Invalid_1, $"Additional parameters sent (@Password, @Hash, @LU, @LoginName) in are NOT OK.");
            _loginExceptionMsgList.Add(LOGINRESULTS.LoginParam_Invalid_2, $"Additional parameters sent in are NOT OK. @LoginName and/or @LU non-numeric.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Login_FirstTimeLogin, $"First time login! Please change your password.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Login_AlreadyLoggedIn, $"Already Logged in!");
            _loginExceptionMsgList.Add(LOGINRESULTS.Login_NegativeSessionNo, $"Invalid session number. Contact support.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Login_InvalidPW, $"Invalid Password (Password wrong).");
            _loginExceptionMsgList.Add(LOGINRESULTS.Login_InactiveUN, $"Inactive User.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Login_WrongUN, $"Invalid User (Login Name wrong).");
            _loginExceptionMsgList.Add(LOGINRESULTS.UserValidateParam_Invalid_1, $"Additional parameters (@PW, @Password, @LoginName, @LoginId) sent in are NOT OK.");
            _loginExceptionMsgList.Add(LOGINRESULTS.UserValidateParam_Invalid_2, $"Additional parameters sent in are NOT OK. @LoginName and/or @LoginId non-numeric.");
            // These texts quote procedure names, parameter names and limits as plain text. Nothing
            // ties them to the database, so they must be edited by hand if those change.
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally1_DateGapGreater, $"Gap between @ComputerDate and @CSysManagedDate is more than 15 days.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally1_DateGapLess, $"Computer date (@ComputerDate) is lower than the system maintained current date (@CSysManagedDate).");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally1Param_DateFormatWrong, $"varchar @CSysManagedDate does not contain a date in proper format ddMonYYYY.");
            // The tampering and row-count texts for Tally1, Tally3 and Tally4 are identical, so
            // only the enum value shows which check failed.
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally1_DataTempered, $"Contents of [tblSysSync] have been edited. It does not contain the expected values.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally1_RowCountInvalid, $"[tblSysSync] must contain 1 row but, it does not have ONE row (contains 0 or more than 1 row).");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally1Param__Invalid_1, $"Additional parameters (@LoginId, @LU, and @PW) sent in are NOT OK.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally2Param__Invalid_1, $"Additional parameters (@Tally2LoginId, @Tally2LU, and @Tally2PW) sent in are NOT OK.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally3__MaxUserExceed, $"Maximum user exceeded.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally3__UserCountAltered, $"User count altered.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally3__DataTempered, $"Contents of [tblSysSync] have been edited. It does not contain the expected values.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally3__RowCountInvalid, $"[tblSysSync] must contain 1 row but, it does not have ONE row (contains 0 or more than 1 row).");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally3Param__Invalid_1, $"Additional parameters (@LoginId, @LU, and @PW) sent in are NOT OK.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally4__DateInvalid, $"Date has become earlier than the system managed date. Contact support.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally4__SubsExpired, $"Subscription expired.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally4__SubsDateTempered, $"Subscription date altered.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally4__DataTempered, $"Contents of [tblSysSync] have been edited. It does not contain the expected values.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally4__RowCountInvalid, $"[tblSysSync] must contain 1 row but, it does not have ONE row (contains 0 or more than 1 row).");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally4Param__Invalid_1, $"Additional parameters (@LoginId, @LUID, and @PWD) sent in are NOT OK.");
            _loginExceptionMsgList.Add(LOGINRESULTS.Tally5Param__Invalid_1, $"Additional parameters (@LoginId, @LU, and @PW) sent in are NOT OK.");
            _loginExceptionMsgList.Add(LOGINRESULTS.NextSessionNo__Invalid, $"Error (Session number bigger than what we support i.e. '< 2000000000')");

            //Change Password Status Dictionary
            _chngPassExceptionMsgList = new Dictionary<CHNGPASSRESULTS, string>();

            // Seven change-password codes. Chng_Invalid_2, the code ChangePassword.Save puts in
            // LogUID after failed validation, shares its text with Chng_IntnError.
            _chngPassExceptionMsgList.Add(CHNGPASSRESULTS.Chng_Successfull, $"Change password sucessfull.");
            _chngPassExceptionMsgList.Add(CHNGPASSRESULTS.Chng_InactiveUser, $"Inactive user name.");
            _chngPassExceptionMsgList.Add(CHNGPASSRESULTS.Chng_IntnError, $"Internal error.");
            _chngPassExceptionMsgList.Add(CHNGPASSRESULTS.Chng_InvalidPass, $"Invalid password error.");
            _chngPassExceptionMsgList.Add(CHNGPASSRESULTS.Chng_InvalidUser, $"Invalid user.");
            _chngPassExceptionMsgList.Add(CHNGPASSRESULTS.Chng_Invalid_1, $"Additional parameters sent (@Password, @Hash, @LU, @LoginName) in are NOT OK.");
            _chngPassExceptionMsgList.Add(CHNGPASSRESULTS.Chng_Invalid_2, $"Internal error.");


            //Logout Status Dictionary
            _logoutExceptionMsgList = new Dictionary<LOGOFFRESULTS, string>();

            // Five logout codes, covering success, failure, an unknown user and two parameter
            // checks.
            _logoutExceptionMsgList.Add(LOGOFFRESULTS.Logoff_Successfull, $"Logout sucessfull.");
            _logoutExceptionMsgList.Add(LOGOFFRESULTS.Logoff_Failed, $"Log off Failed.");
            _logoutExceptionMsgList.Add(LOGOFFRESULTS.Logoff_InvalidUser, $"Invalid user.");
            _logoutExceptionMsgList.Add(LOGOFFRESULTS.Logoff_Invalid_1, $"Additional parameters sent (@Password, @Hash, @LU, @LoginName) in are NOT OK.");
            _logoutExceptionMsgList.Add(LOGOFFRESULTS.Logoff_Invalid_2, $"Additional parameters sent in are NOT OK. @LogName and/or @LU non-numeric.");


            //ResetPassword Status Dictionary
            _resetPassExceptionMsgList = new Dictionary<RESETPASSRESULTS, string>();

            _resetPassExceptionMsgList.Add(RESETPASSRESULTS.Reset_Successfull, $"Reset Password sucessfull.");
            // The verbatim @ string yields the same text as the $ literals around it, because it
            // holds no backslashes or braces.
            _resetPassExceptionMsgList.Add(RESETPASSRESULTS.Reset_IntnError, @"Internal error. Contact support.");
            _resetPassExceptionMsgList.Add(RESETPASSRESULTS.Reset_InactiveUser, $"Inactive User.");
            _resetPassExceptionMsgList.Add(RESETPASSRESULTS.Reset_LoggedIn, $"User is logged in. Kill user before resetting password.");
            _resetPassExceptionMsgList.Add(RESETPASSRESULTS.Reset_InvalidUser, $"Invalid user.");
            _resetPassExceptionMsgList.Add(RESETPASSRESULTS.Reset_Invalid_1, $"Additional parameters sent (@Password, @Hash, @LU, @LoginName) in are NOT OK.");
            _resetPassExceptionMsgList.Add(RESETPASSRESULTS.Reset_Invalid_2, $"Additional parameters sent in are NOT OK. @LogName and/or @LU non-numeric.");

            //KillSession Status Dictionary
            _killSessionExceptionMsgList = new Dictionary<KILLSESSIONRESULTS, string>();

            // Five kill-session codes, from success through the case where several rows exist for
            // the user.
            _killSessionExceptionMsgList.Add(KILLSESSIONRESULTS.Kill_Successfull, $"Session successfully killed.");
            _killSessionExceptionMsgList.Add(KILLSESSIONRESULTS.Kill_NotOn, $"Session is not on.");
            _killSessionExceptionMsgList.Add(KILLSESSIONRESULTS.Kill_InactiveUser, $"Inactive User.");
            _killSessionExceptionMsgList.Add(KILLSESSIONRESULTS.Kill_InvalidUser, $"User does not exist.");
            _killSessionExceptionMsgList.Add(KILLSESSIONRESULTS.Kill_MultipleRows, $"Multiple rows exist for user (should not happen).");
        }

        public static string GetLoginStatusMsg(LOGINRESULTS loginresult)
        {
            // An integer cast to LOGINRESULTS that matches no entry falls through to string.Empty,
            // so callers can test for an empty result.
            if (_loginExceptionMsgList.TryGetValue(loginresult, out string tmp))
                return tmp;
            else
                return string.Empty;
        }

        /// <summary>
        /// After a failed ChangePassword.Save, passing (CHNGPASSRESULTS)result.LogUID here returns
        /// "Internal error.".
        /// </summary>
        public static string GetChngPassStatusMsg(CHNGPASSRESULTS chngpassresult)
        {
            if (_chngPassExceptionMsgList.TryGetValue(chngpassresult, out string tmp))
                return tmp;
            else
                return string.Empty;
        }

        /// <summary>
        /// Same pattern over the five logout codes. Unknown codes give string.Empty.
        /// </summary>
        public static string GetLogoutStatusMsg(LOGOFFRESULTS logoutresult)
        {
            if (_logoutExceptionMsgList.TryGetValue(logoutresult, out string tmp))
                return tmp;
            else
                return string.Empty;
        }

        /// <summary>
        /// Same pattern over the seven reset-password codes.
        /// </summary>
        public static string GetResetPassStatusMsg(RESETPASSRESULTS resetpassresult)
        {
            if (_resetPassExceptionMsgList.TryGetValue(resetpassresult, out string tmp))
                return tmp;
            else
                return string.Empty;
        }

        /// <summary>
        /// Same pattern over the five kill-session codes.
        /// </summary>
        public static string GetKillSessionStatusMsg(KILLSESSIONRESULTS killsessionresult)
        {
            if (_killSessionExceptionMsgList.TryGetValue(killsessionresult, out string tmp))
                return tmp;
            else
                return string.Empty;
        }
    }
}
