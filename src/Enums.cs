/*
 * Defines the numeric codes the security library uses for roles, menu kinds and user kinds, and
 * for the outcomes of login, logoff, password reset, password change, session kill and user
 * insert.
 */
namespace CALLAREL.Common.Modules.Security.Library{
    public enum ROLETYPES{
           SUPPORT = 1,
           ADMIN = 2,
           STANDARD = 3
    }

    public enum SPECIALACCESSTYPES{
           FORM = 0,
           BLOCK =1,
           COLUMN =2
    }

    public enum MENUTYPES{
           SUPPORT = 1,
           ADMIN = 2,
           STANDARD = 3
    }

    /// <summary>
    /// UserFactory.Create gives new users LOCAL (3), and User stores the value as a plain int
    /// rather than as this enum.
    /// </summary>
    public enum USERTYPES
    {
           SUPPORT=1,
           SYSTEM =2,
           LOCAL=3
    }

    /// <summary>
    /// Success is 1 and every failure is negative, grouped by range: -1 to -4 for return and
    /// parameter codes, -50 to -57 for the Login_ and UserValidate codes, the -100s through -500s
    /// for the Tally1 to Tally5 stages, and -600 for the session number.
    /// </summary>
    public enum LOGINRESULTS
    {
        Login_Successfull = 1,
        LoginRet_Invalid_1 = -1,
        LoginRet_Invalid_2 = -2,
        LoginParam_Invalid_1 = -3,
        LoginParam_Invalid_2 = -4,
        Login_FirstTimeLogin =-50,
        Login_AlreadyLoggedIn = -51,
        Login_NegativeSessionNo = -52,
        Login_InvalidPW = -53,
        Login_InactiveUN = -54,
        Login_WrongUN = -55,
        UserValidateParam_Invalid_1 = -56,
        UserValidateParam_Invalid_2 = -57,
        Tally1_DateGapGreater = -100,
        Tally1_DateGapLess = -101,
        Tally1Param_DateFormatWrong = -102,
        Tally1_DataTempered = -103,
        Tally1_RowCountInvalid = -104,
        Tally1Param__Invalid_1 = -105,
        Tally2Param__Invalid_1 = -200,
        Tally3__MaxUserExceed = -300,
        Tally3__UserCountAltered = -301,
        Tally3__DataTempered = -302,
        Tally3__RowCountInvalid = -303,
        Tally3Param__Invalid_1 =-304,
        Tally4__DateInvalid = -400,
        Tally4__SubsExpired = -401,
        Tally4__SubsDateTempered = -402,
        Tally4__DataTempered = -403,
        Tally4__RowCountInvalid = -404,
        Tally4Param__Invalid_1 = -405,
        Tally5Param__Invalid_1 = -500,
        NextSessionNo__Invalid = -600
    }
    
      /// <summary>
      /// Unlike the login results, success here and in the reset, change and kill results is 0, so
      /// callers must compare against the matching enum rather than one shared success value.
      /// </summary>
      public enum LOGOFFRESULTS
    {
    
        Logoff_Successfull = 0,
        Logoff_Failed = -1,
        Logoff_InvalidUser = -2,
        Logoff_Invalid_1 = -3,
        Logoff_Invalid_2 = -4,
    }
    
    public enum RESETPASSRESULTS
    {
        Reset_Successfull = 0,
        Reset_IntnError = -1,
        Reset_InactiveUser = -2,
        Reset_LoggedIn = -3,
        Reset_InvalidUser = -4,
        Reset_Invalid_1 = -5,
        Reset_Invalid_2 =-6
    }
    
    public enum CHNGPASSRESULTS
    {
        Chng_Successfull = 0,
        Chng_IntnError = -1,
        Chng_InvalidPass = -2,
        Chng_InactiveUser = -3,
        Chng_InvalidUser = -4,
        Chng_Invalid_1 = -5,
        Chng_Invalid_2 = -6
    }
    public enum KILLSESSIONRESULTS
    {
        Kill_Successfull = 0,
        Kill_NotOn = -1,
        Kill_InactiveUser = -2,
        Kill_InvalidUser = -3,
        Kill_MultipleRows = -4
    }
    public enum USERINSERTRESULTS{
     UserIns_Successfull = 1,
     UserIns_UndefInedError =0,
     UserIns_MaxUserReached = -1,
     UserIns_InvalidLogName = -2
    }
}
