/*
 * Runs the menu stored procedure for a login name on its own connection and turns each result row
 * into a MenuInfo, in the procedure's row order.
 */
#region

using System.Data.SqlClient;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	internal class MenuListFactory {
		internal MenuList Fetch(string user) {
			MenuList menuList = new();

			using SqlConnection hConnection = new(Database.ConnectionString);
			hConnection.Open();
			using (SqlCommand hCommand = hConnection.CreateCommand()) {
				hCommand.CommandType = System.Data.CommandType.StoredProcedure;
				hCommand.CommandText = "int_use.sp_w_getMenu";
				hCommand.Parameters.AddWithValue("@LoginName", user);
				using (SqlDataReader hReader = hCommand.ExecuteReader()) {
					MenuInfoFactory childFactory = new();
					while (hReader.Read()) {
						menuList.Add(childFactory.Fetch(hReader));
					}
				}
			}

			// Connection, command and reader are disposed before the list is returned, so the
			// entries hold no database state.
			return menuList;
		}
	}
}
