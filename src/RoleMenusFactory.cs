/*
 * Runs the menu-role stored procedure for a login name and the role being edited, and turns each
 * row into a clean RoleMenu through RoleMenuFactory, in reader order. An empty result gives an
 * empty list.
 */
#region

using System.Data.SqlClient;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	internal class RoleMenusFactory {
		internal RoleMenus Fetch(string user, int role2edit) {
			RoleMenus list = new();

			using SqlConnection conn = new(Database.ConnectionString);
			conn.Open();
			using (SqlCommand cmd = conn.CreateCommand()) {
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.CommandText = "int_use.sp_r_getMenuRole";
				cmd.Parameters.AddWithValue("@LoginName", user);
				cmd.Parameters.AddWithValue("@RoleId", role2edit);
				SqlDataReader dr = cmd.ExecuteReader();
				RoleMenuFactory childFactory = new();
				while (dr.Read()) {
					list.Add(childFactory.Fetch(dr));
				}
			}

			return list;
		}
	}
}
