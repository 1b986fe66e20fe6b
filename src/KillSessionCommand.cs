/*
 * Calls int_use.sp_w_updKillSession with LogName as @LoginName and stores the @ErrNo output in
 * KillSession.ErrNo, over a connection built from Database.ConnectionString.
 */
using System.Data;
using System.Data.SqlClient;

namespace CALLAREL.Common.Modules.Security.Library
{
    internal class KillSessionCommand
    {
        internal void Update(KillSession killSession)
        {
            using (SqlConnection connection = new SqlConnection(Database.ConnectionString))
            {
                connection.Open();
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = "int_use.sp_w_updKillSession";

                    command.Parameters.AddWithValue("@LoginName", killSession.LogName);

                    SqlParameter outparam = new SqlParameter("@ErrNo", SqlDbType.Int);
                    outparam.Direction = ParameterDirection.Output;
                    command.Parameters.Add(outparam);

                    command.ExecuteNonQuery();

                    // The int cast throws if the procedure leaves @ErrNo as DBNull. The using
                    // blocks still close the connection.
                    killSession.ErrNo = (int)command.Parameters["@ErrNo"].Value;
                }
            }
        }
    }
}
