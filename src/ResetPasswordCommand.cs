/*
 * Sends a ResetPassword's fields to the reset stored procedure on a new connection, then copies
 * the procedure's three integer output parameters back onto the same object.
 */
#region

using System;
using System.Data;
using System.Data.SqlClient;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	internal class ResetPasswordCommand {
		internal void Update(ResetPassword resetPassword) {
			using SqlConnection hConnection = new(Database.ConnectionString);
			hConnection.Open();
			using (SqlCommand hCommand = hConnection.CreateCommand()) {
				hCommand.CommandType = CommandType.StoredProcedure;
				hCommand.CommandText = "int_use.sp_w_updResetPassword";
				hCommand.Parameters.AddWithValue("@LogName", resetPassword.LogName);
				hCommand.Parameters.AddWithValue("@LogId", resetPassword.LogId);
				hCommand.Parameters.AddWithValue("@LU", resetPassword.LU);
				hCommand.Parameters.AddWithValue("@Password", resetPassword.Password);
				hCommand.Parameters.AddWithValue("@Hash", resetPassword.Hash);
				// ModifiedOn comes from the local clock at call time, not from the object.
				hCommand.Parameters.AddWithValue("@ModifiedOn", DateTime.Now);
				hCommand.Parameters.AddWithValue("@ModifiedBy", resetPassword.ModifiedBy);
				SqlParameter lStatus =
					new("@LStatus", SqlDbType.Int) { Direction = ParameterDirection.Output };
				hCommand.Parameters.Add(lStatus);
				// The variable is reused for each output parameter. Values are read back by
				// parameter name after execution, so the reuse loses nothing.
				lStatus = new("@LogUID", SqlDbType.Int) { Direction = ParameterDirection.Output };
				hCommand.Parameters.Add(lStatus);
				lStatus = new("@LogLevel", SqlDbType.Int) { Direction = ParameterDirection.Output };
				hCommand.Parameters.Add(lStatus);
				hCommand.ExecuteNonQuery();
				// The casts need the procedure to set each output. A DBNull value throws
				// InvalidCastException before the remaining properties are copied.
				resetPassword.LStatus = (int)hCommand.Parameters["@LStatus"].Value;
				resetPassword.LogUID = (int)hCommand.Parameters["@LogUID"].Value;
				resetPassword.LogLevel = (int)hCommand.Parameters["@LogLevel"].Value;
			}
		}
	}
}
