/*
 * Reads every row of the int_use.sp_r_getRunningSessions stored procedure into a
 * RunningSessionList, one RunningSessionInfo per row in the order returned. Each column is found
 * by name and checked for NULL before it is read, except DisplayName.
 */
using System;
using System.Text;
using System.Data.SqlClient;

namespace CALLAREL.Common.Modules.Security.Library
{
    internal class RunningSessionListFactory
    {
        internal RunningSessionList Fetch()
        {
            RunningSessionList retRunningSessionList = new RunningSessionList();
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.CommandText = "int_use.sp_r_getRunningSessions";
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while (sdr.Read())
                    {
                        // Locals are declared anew for each row, so a NULL column gives null
                        // instead of the previous row's value. Example: a row with UserId 7
                        // followed by one with NULL UserId yields 7, then null.
                        int? userid = null;
                        string loginname = string.Empty;
                        string displayname = string.Empty;
                        bool? isActive = null;
                        int? sessionno = null;
                        DateTime? loggedon = null;

                        // GetOrdinal throws IndexOutOfRangeException if the procedure returns no
                        // column with that name.
                        if (!sdr.IsDBNull(sdr.GetOrdinal("UserId")))
                            userid = sdr.GetInt32(sdr.GetOrdinal("UserId"));

                        // A NULL LoginName becomes an empty string, while the other nullable
                        // columns stay null.
                        if (!sdr.IsDBNull(sdr.GetOrdinal("LoginName")))
                            loginname = sdr.GetString(sdr.GetOrdinal("LoginName"));

                        // DisplayName has no DBNull check, so the procedure must return a value
                        // here: a NULL makes GetString throw SqlNullValueException and ends the
                        // whole fetch.
                        displayname = sdr.GetString(sdr.GetOrdinal("DisplayName"));

                        if (!sdr.IsDBNull(sdr.GetOrdinal("IsActive")))
                            isActive = sdr.GetBoolean(sdr.GetOrdinal("IsActive"));

                        if (!sdr.IsDBNull(sdr.GetOrdinal("SessionNo")))
                            sessionno = sdr.GetInt32(sdr.GetOrdinal("SessionNo"));

                        if (!sdr.IsDBNull(sdr.GetOrdinal("LoggedOn")))
                            loggedon = sdr.GetDateTime(sdr.GetOrdinal("LoggedOn"));

                        retRunningSessionList.Add(
                            new RunningSessionInfo()
                            {
                                UserId = userid,
                                LoginName = loginname,
                                DisplayName = displayname,
                                IsActive = isActive,
                                SessionNo = sessionno,
                                LoggedOn = loggedon
                            });

                    }
                }
            }
            return retRunningSessionList;
        }
    }
}
