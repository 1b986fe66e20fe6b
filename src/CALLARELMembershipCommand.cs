/*
 * Runs the login, logout and special-access checks against SQL Server stored procedures, each in a
 * synchronous and an awaitable form that send the same parameters and read the same outputs. Every
 * method returns null at once for a null criteria object. Otherwise it opens its own connection,
 * binds the criteria's values as inputs, declares typed output parameters, executes the procedure
 * and copies the outputs into a new result object. Login and logout take their inputs from
 * ULoginCriteria and ULogoutCriteria, whose constructors prepare the derived values. Both
 * special-access checks read SpecialAccessLoginCriteria and return only a status integer.
 */
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace CALLAREL.Common.Modules.Security.Library
{
    /// <summary>
    /// Воздейства потребителя безопасности
    /// </summary>
    public class CALLARELMembershipCommand
    {
        /// <summary>
        /// Локалното Логин Воздействие над потребителя в системата
        /// </summary>
        public LoginResult Login(ULoginCriteria criteria)
        {
            // Stays null only on the early return below; every later path either assigns a
            // populated result or ends in an exception.
            LoginResult result = null;

            // A null criteria gives a null result without opening a connection, so callers must
            // check for null before reading any field of the result.
            if (criteria == null)
                return result;

            // A new connection is opened for each call and disposed by the using block, which also
            // closes it if the procedure or one of the casts below throws.
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    // With CommandType.StoredProcedure the procedure is invoked by name, and each
                    // parameter below is matched to the procedure's parameters by its name rather
                    // than by its position.
                    cm.CommandText = "int_uset.sp_r_getLogin";

                    // LoginId, PW and BothEqual come straight from the caller, while Loginname,
                    // LU, Password and Hash were filled by ULoginCriteria from its
                    // ILoginSettingParams. AddWithValue infers each SQL type from the value, for
                    // example bit for BothEqual and varbinary for the byte arrays.
                    cm.Parameters.AddWithValue("@LoginName", criteria.Loginname);
                    cm.Parameters.AddWithValue("@LoginId", criteria.LoginId);
                    cm.Parameters.AddWithValue("@LU", criteria.LU);
                    cm.Parameters.AddWithValue("@PW", criteria.PW);
                    cm.Parameters.AddWithValue("@Password", criteria.Password);
                    cm.Parameters.AddWithValue("@Hash", criteria.Hash);
                    cm.Parameters.AddWithValue("@Same", criteria.BothEqual);
                    // Output parameters need an explicit SqlDbType because they carry no value to
                    // infer it from. p is only a temporary: each new SqlParameter is already in
                    // the collection before p is reassigned.
                    SqlParameter p = new SqlParameter("@Days4Expiry", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@LoginStatus", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@LoginUID", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@LoginLevel", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@SessionNo", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    // The sizes 50 and 15 set the maximum number of characters SqlClient returns
                    // for these varchar outputs, so a longer value from the procedure arrives
                    // truncated.
                    p = new SqlParameter("@DisplayName", System.Data.SqlDbType.VarChar, 50);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@LogName", System.Data.SqlDbType.VarChar, 15);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@UserId", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    
                    // Output parameter values are filled in only after the procedure has finished,
                    // so every read of Parameters[...].Value must come after this call.
                    cm.ExecuteNonQuery();

                    // Each (int) cast unboxes the output directly, so an output that the procedure
                    // leaves as SQL NULL arrives as DBNull and the cast throws
                    // InvalidCastException. The two strings use ?? for a C# null, and
                    // DBNull.ToString() yields an empty string, so they become empty rather than
                    // throwing.
                    result = new LoginResult
                    {
                        LoginUID = (int)cm.Parameters["@LoginUID"].Value,
                        Days4Expiry = (int)cm.Parameters["@Days4Expiry"].Value,
                        LoginStatus = (int)cm.Parameters["@LoginStatus"].Value,
                        LoginLevel = (int)cm.Parameters["@LoginLevel"].Value,
                        SessionNo = (int)cm.Parameters["@SessionNo"].Value,
                        DisplayName = (cm.Parameters["@DisplayName"].Value ?? string.Empty).ToString(),
                        LogName = (cm.Parameters["@LogName"].Value ?? string.Empty).ToString(),
                        UserId = (int)cm.Parameters["@UserId"].Value,
                        LoginMsg = ExceptionMsgDictionary.GetLoginStatusMsg(
                           (LOGINRESULTS)(int)cm.Parameters["@LoginUID"].Value
                         ),
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Асинхронно локалното Логин Воздействие над потребителя в системата
        /// </summary>
        public static async Task<LoginResult> LoginAsync(ULoginCriteria criteria)
        {
            // Static counterpart of Login that binds the same inputs and outputs and builds the
            // result the same way; only the execute step is awaited. A change to either method's
            // parameter list must be repeated in the other.
            LoginResult result = null;

            if (criteria == null)
                return result;

            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "int_uset.sp_r_getLogin";

                    cm.Parameters.AddWithValue("@LoginName", criteria.Loginname);
                    cm.Parameters.AddWithValue("@LoginId", criteria.LoginId);
                    cm.Parameters.AddWithValue("@LU", criteria.LU);
                    cm.Parameters.AddWithValue("@PW", criteria.PW);
                    cm.Parameters.AddWithValue("@Password", criteria.Password);
                    cm.Parameters.AddWithValue("@Hash", criteria.Hash);
                    cm.Parameters.AddWithValue("@Same", criteria.BothEqual);
                    SqlParameter p = new SqlParameter("@Days4Expiry", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@LoginStatus", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@LoginUID", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@LoginLevel", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@SessionNo", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@DisplayName", System.Data.SqlDbType.VarChar, 50);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@LogName", System.Data.SqlDbType.VarChar, 15);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@UserId", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);


                    // Awaiting the execution frees the thread while the procedure runs. The
                    // outputs are read only after the await completes, for the same reason as in
                    // Login.
                    await cm.ExecuteNonQueryAsync();

                    // Same mapping and the same DBNull behaviour as in Login.
                    result = new LoginResult
                    {
                        LoginUID = (int)cm.Parameters["@LoginUID"].Value,
                        Days4Expiry = (int)cm.Parameters["@Days4Expiry"].Value,
                        LoginStatus = (int)cm.Parameters["@LoginStatus"].Value,
                        LoginLevel = (int)cm.Parameters["@LoginLevel"].Value,
                        SessionNo = (int)cm.Parameters["@SessionNo"].Value,
                        DisplayName = (cm.Parameters["@DisplayName"].Value ?? string.Empty).ToString(),
                        LogName = (cm.Parameters["@LogName"].Value ?? string.Empty).ToString(),
                        UserId = (int)cm.Parameters["@UserId"].Value,
                        LoginMsg = ExceptionMsgDictionary.GetLoginStatusMsg(
                           (LOGINRESULTS)(int)cm.Parameters["@LoginUID"].Value
                         ),
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Локалното Логаут Воздействие над потребителя в системата
        /// </summary>
        public LogoutResult Logout(ULogoutCriteria criteria)
        {
            // Follows the Login pattern with the logoff procedure, fewer inputs and three integer
            // outputs.
            LogoutResult result = null;

            if (criteria == null)
                return result;

            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    // Unlike the login call, this procedure receives no @PW and no @Same, and
                    // returns only the status, UID and level.
                    cm.CommandText = "int_uset.sp_r_getLogoff";

                    // LoginName, LU, Password and Hash were generated by the ULogoutCriteria
                    // constructor from the current second and fixed strings. LoginId is the user
                    // string its caller passed in.
                    cm.Parameters.AddWithValue("@LoginName", criteria.LoginName);
                    cm.Parameters.AddWithValue("@LoginId", criteria.LoginId);
                    cm.Parameters.AddWithValue("@LU", criteria.LU);
                    cm.Parameters.AddWithValue("@Password", criteria.Password);
                    cm.Parameters.AddWithValue("@Hash", criteria.Hash);

                    SqlParameter p = new SqlParameter("@LoginStatus", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@LoginUID", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@LoginLevel", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);

                    cm.ExecuteNonQuery();

                    // LoginName is echoed from the criteria rather than read from the procedure.
                    // The result therefore carries the generated value sent as @LoginName, not a
                    // name stored in the database.
                    result = new LogoutResult
                    {
                        LoginName = criteria.LoginName,
                        LoginStatus = (int)cm.Parameters["@LoginStatus"].Value,
                        LoginUID = (int)cm.Parameters["@LoginUID"].Value,
                        LoginLevel = (int)cm.Parameters["@LoginLevel"].Value,
                        LogoutMsg = ExceptionMsgDictionary.GetLogoutStatusMsg(
                           (LOGOFFRESULTS)(int)cm.Parameters["@LoginUID"].Value
                         ),
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Aсинхронно локалното Логаут Воздействие над потребителя в системата
        /// </summary>
        public static async Task<LogoutResult> LogoutAsync(ULogoutCriteria criteria)
        {
            // Static awaitable counterpart of Logout with identical parameters and result mapping;
            // keep both in step when the procedure's signature changes.
            LogoutResult result = null;

            if (criteria == null)
                return result;

            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "int_uset.sp_r_getLogoff";

                    cm.Parameters.AddWithValue("@LoginName", criteria.LoginName);
                    cm.Parameters.AddWithValue("@LoginId", criteria.LoginId);
                    cm.Parameters.AddWithValue("@LU", criteria.LU);
                    cm.Parameters.AddWithValue("@Password", criteria.Password);
                    cm.Parameters.AddWithValue("@Hash", criteria.Hash);

                    SqlParameter p = new SqlParameter("@LoginStatus", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@LoginUID", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);
                    p = new SqlParameter("@LoginLevel", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);

                    await cm.ExecuteNonQueryAsync();

                    result = new LogoutResult
                    {
                        LoginName = criteria.LoginName,
                        LoginStatus = (int)cm.Parameters["@LoginStatus"].Value,
                        LoginUID = (int)cm.Parameters["@LoginUID"].Value,
                        LoginLevel = (int)cm.Parameters["@LoginLevel"].Value,
                        LogoutMsg = ExceptionMsgDictionary.GetLogoutStatusMsg(
                           (LOGOFFRESULTS)(int)cm.Parameters["@LoginUID"].Value
                         ),
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Локалната проверка за специален достъп до контрол
        /// </summary>
        public static SpecialAccessLoginResult SpecialAccessValidate(SpecialAccessLoginCriteria criteria)
        {
            // Checks a login name and password against a special-access rule for one control. The
            // result holds only the procedure's integer status, which is not interpreted here.
            SpecialAccessLoginResult result = null;

            if (criteria == null)
                return result;


            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "int_use.sp_r_getSpecialAccess";

                    cm.Parameters.AddWithValue("@SpecialAccessUser", criteria.Loginname);
                    cm.Parameters.AddWithValue("@SpecialAccessPwd", criteria.Password);
                    // The enum is sent by its member name as a string. Renaming an enum member
                    // therefore changes what the procedure receives, even though the numeric value
                    // stays the same.
                    cm.Parameters.AddWithValue("@SpecialAccessType", criteria.AccessType.ToString());

                    // Each optional location value (CtrlTxt, Form, Block, Pos, Col) is sent as
                    // DBNull.Value when it is null, because a parameter whose Value is a C# null
                    // is not passed to the procedure as SQL NULL.
                    if (criteria.CtrlTxt == null)
                        cm.Parameters.AddWithValue("@CtrlTxt", System.DBNull.Value);
                    else
                        cm.Parameters.AddWithValue("@CtrlTxt", criteria.CtrlTxt);

                    if (criteria.Form == null)
                        cm.Parameters.AddWithValue("@Form", System.DBNull.Value);
                    else
                        cm.Parameters.AddWithValue("@Form", criteria.Form);

                    if (criteria.Block == null)
                        cm.Parameters.AddWithValue("@Block", System.DBNull.Value);
                    else
                        cm.Parameters.AddWithValue("@Block", criteria.Block);

                    if (criteria.Pos == null)
                        cm.Parameters.AddWithValue("@Pos", System.DBNull.Value);
                    else
                        cm.Parameters.AddWithValue("@Pos", criteria.Pos);

                    if (criteria.Col == null)
                        cm.Parameters.AddWithValue("@Col", System.DBNull.Value);
                    else
                        cm.Parameters.AddWithValue("@Col", criteria.Col);

                    // @RetVal is a declared output parameter, not the procedure's RETURN value, so
                    // the procedure has to assign it. A NULL left in it makes the cast below
                    // throw.
                    SqlParameter p = new SqlParameter("@RetVal", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);

                    cm.ExecuteNonQuery();

                    result = new SpecialAccessLoginResult
                    {
                        SALStatus = (int)cm.Parameters["@RetVal"].Value,
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Асинхронна локалната проверка за специален достъп до контрол
        /// </summary>
        public static async Task<SpecialAccessLoginResult> SpecialAccessValidateAsync(SpecialAccessLoginCriteria criteria)
        {
            // Static awaitable counterpart of SpecialAccessValidate, calling the same procedure
            // with the same parameters.
            SpecialAccessLoginResult result = null;

            if (criteria == null)
                return result;


            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "int_use.sp_r_getSpecialAccess";

                    cm.Parameters.AddWithValue("@SpecialAccessUser", criteria.Loginname);
                    cm.Parameters.AddWithValue("@SpecialAccessPwd", criteria.Password);
                    cm.Parameters.AddWithValue("@SpecialAccessType", criteria.AccessType.ToString());
                    // The (object) cast gives both sides of ?? a common type, since string and
                    // DBNull have none. The effect is the same as the if/else blocks in the
                    // synchronous version.
                    cm.Parameters.AddWithValue("@CtrlTxt", (object)criteria.CtrlTxt ?? System.DBNull.Value);
                    cm.Parameters.AddWithValue("@Form", (object)criteria.Form ?? System.DBNull.Value);
                    cm.Parameters.AddWithValue("@Block", (object)criteria.Block ?? System.DBNull.Value);
                    cm.Parameters.AddWithValue("@Pos", (object)criteria.Pos ?? System.DBNull.Value);
                    cm.Parameters.AddWithValue("@Col", (object)criteria.Col ?? System.DBNull.Value);

                    SqlParameter p = new SqlParameter("@RetVal", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);

                    await cm.ExecuteNonQueryAsync();

                    result = new SpecialAccessLoginResult
                    {
                        SALStatus = (int)cm.Parameters["@RetVal"].Value,
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Локалната проверка за специален достъп до контрол ОТ ПОТРЕБИТЕЛ
        /// </summary>
        public static SpecialAccessLoginResult SpecialAccessValidateU(SpecialAccessLoginCriteria criteria)
        {
            // Same check as SpecialAccessValidate, but through the U procedure, which receives the
            // login name without any password parameter.
            SpecialAccessLoginResult result = null;

            if (criteria == null)
                return result;

            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "int_use.sp_r_getSpecialAccessU";

                    // Only @SpecialAccessUser identifies the user here; criteria.Password is
                    // ignored by this method.
                    cm.Parameters.AddWithValue("@SpecialAccessUser", criteria.Loginname);
                    cm.Parameters.AddWithValue("@SpecialAccessType", criteria.AccessType.ToString());

                    // Null location values become DBNull.Value, as in SpecialAccessValidate.
                    if (criteria.CtrlTxt == null)
                        cm.Parameters.AddWithValue("@CtrlTxt", System.DBNull.Value);
                    else
                        cm.Parameters.AddWithValue("@CtrlTxt", criteria.CtrlTxt);

                    if (criteria.Form == null)
                        cm.Parameters.AddWithValue("@Form", System.DBNull.Value);
                    else
                        cm.Parameters.AddWithValue("@Form", criteria.Form);

                    if (criteria.Block == null)
                        cm.Parameters.AddWithValue("@Block", System.DBNull.Value);
                    else
                        cm.Parameters.AddWithValue("@Block", criteria.Block);

                    if (criteria.Pos == null)
                        cm.Parameters.AddWithValue("@Pos", System.DBNull.Value);
                    else
                        cm.Parameters.AddWithValue("@Pos", criteria.Pos);

                    if (criteria.Col == null)
                        cm.Parameters.AddWithValue("@Col", System.DBNull.Value);
                    else
                        cm.Parameters.AddWithValue("@Col", criteria.Col);

                    SqlParameter p = new SqlParameter("@RetVal", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);

                    cm.ExecuteNonQuery();

                    result = new SpecialAccessLoginResult
                    {
                        SALStatus = (int)cm.Parameters["@RetVal"].Value,
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Асинхронна локална проверка за специален достъп до контрол ОТ ПОТРЕБИТЕЛ
        /// </summary>
        public static async Task<SpecialAccessLoginResult> SpecialAccessValidateUAsync(SpecialAccessLoginCriteria criteria)
        {
            // Awaitable counterpart of SpecialAccessValidateU with the same password-free
            // parameter list.
            SpecialAccessLoginResult result = null;

            if (criteria == null)
                return result;

            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "int_use.sp_r_getSpecialAccessU";

                    cm.Parameters.AddWithValue("@SpecialAccessUser", criteria.Loginname);
                    cm.Parameters.AddWithValue("@SpecialAccessType", criteria.AccessType.ToString());
                    // The (object) casts let ?? choose between the string and DBNull.Value.
                    cm.Parameters.AddWithValue("@CtrlTxt", (object)criteria.CtrlTxt ?? System.DBNull.Value);
                    cm.Parameters.AddWithValue("@Form", (object)criteria.Form ?? System.DBNull.Value);
                    cm.Parameters.AddWithValue("@Block", (object)criteria.Block ?? System.DBNull.Value);
                    cm.Parameters.AddWithValue("@Pos", (object)criteria.Pos ?? System.DBNull.Value);
                    cm.Parameters.AddWithValue("@Col", (object)criteria.Col ?? System.DBNull.Value);

                    SqlParameter p = new SqlParameter("@RetVal", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.Output;
                    cm.Parameters.Add(p);

                    await cm.ExecuteNonQueryAsync();

                    result = new SpecialAccessLoginResult
                    {
                        SALStatus = (int)cm.Parameters["@RetVal"].Value,
                    };
                }
            }

            return result;
        }
     
    }
}
