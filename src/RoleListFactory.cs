/*
 * Runs the role-list stored procedure for a login name and turns each row into a RoleInfo holding
 * RoleId and Name, in reader order.
 */
#region

using System.Data.SqlClient;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	internal class RoleListFactory {
		#region Data Access 

		public RoleListFactory() { }

		/// <summary>
		/// Loads a RoleList collection.
		/// </summary>
		internal RoleList Fetch(string user) {
			RoleList list = new();

			using SqlConnection hConnection = new(Database.ConnectionString);
			hConnection.Open();
			using (SqlCommand cmd = hConnection.CreateCommand()) {
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.CommandText = "int_use.sp_r_getRoleList";
				cmd.Parameters.AddWithValue("@LoginName", user);
				SqlDataReader dataReader = cmd.ExecuteReader();
				while (dataReader.Read()) {
					int roleId = dataReader.GetInt32(dataReader.GetOrdinal("RoleId"));
					// Unlike the Role setter, this keeps the name as stored, without uppercasing.
					// A NULL RoleId or Name makes the getter throw.
					string roleName = dataReader.GetString(dataReader.GetOrdinal("Name"));
					list.Add(new() { RoleId = roleId, RoleName = roleName });
				}
			}

			return list;
		}

		#endregion
	}
}
