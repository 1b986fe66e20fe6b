/*
 * Sends a ChangePassword to int_uset.sp_w_updChangePassword and copies the three integer outputs
 * back onto the same object. It builds its own connection from Database.ConnectionString, so
 * InitialSetup must already have stored the database settings.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace CALLAREL.Common.Modules.Security.Library
{
    internal class ChangePasswordCommand
    {
        internal void Update(ChangePassword changePassword)
        {
            using (SqlConnection connection = new SqlConnection(Database.ConnectionString))
            {
                connection.Open();
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = "int_uset.sp_w_updChangePassword";

                    // LogName, LogId and LU go as strings. PW, Password, Hash and Iid go as the
                    // byte arrays prepared by ChangePassword.
                    command.Parameters.AddWithValue("@LogName", changePassword.LogName);
                    command.Parameters.AddWithValue("@LogId", changePassword.LogId);
                    command.Parameters.AddWithValue("@LU", changePassword.LU);

                    command.Parameters.AddWithValue("@PW", changePassword.PW);
                    command.Parameters.AddWithValue("@Password", changePassword.Password);
                    command.Parameters.AddWithValue("@Hash", changePassword.Hash);
                    command.Parameters.AddWithValue("@Iid", changePassword.Iid);

                    // The modification time comes from this process's local clock, not from the
                    // database server.
                    command.Parameters.AddWithValue("@ModifiedOn", System.DateTime.Now);
                    command.Parameters.AddWithValue("@ModifiedBy", changePassword.ModifiedBy);

                    // The output parameters are declared before execution so the procedure can
                    // return status, user ID and level.
                    SqlParameter outparam = new SqlParameter("@LStatus", SqlDbType.Int);
                    outparam.Direction = ParameterDirection.Output;
                    command.Parameters.Add(outparam);
                    outparam = new SqlParameter("@LogUID", SqlDbType.Int);
                    outparam.Direction = ParameterDirection.Output;
                    command.Parameters.Add(outparam);
                    outparam = new SqlParameter("@LogLevel", SqlDbType.Int);
                    outparam.Direction = ParameterDirection.Output;
                    command.Parameters.Add(outparam);

                    command.ExecuteNonQuery();

                    // Each int cast throws if the procedure leaves that output as DBNull. The
                    // using blocks still dispose the command and connection when anything throws.
                    changePassword.LStatus = (int)command.Parameters["@LStatus"].Value;
                    changePassword.LogUID = (int)command.Parameters["@LogUID"].Value;
                    changePassword.LogLevel = (int)command.Parameters["@LogLevel"].Value;
                }
            }
        }
    }
}
