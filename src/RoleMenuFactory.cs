/*
 * Maps menu-role rows into RoleMenu objects and runs the procedures that add or remove one
 * menu-role link, each on its own connection.
 */
#region

using System.Data;
using System.Data.SqlClient;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	internal class RoleMenuFactory {
		internal RoleMenu Fetch(SqlDataReader dr) {
			string menuId = dr.GetString(dr.GetOrdinal("MenuID"));
			string menuParentId = dr.IsDBNull(dr.GetOrdinal("MenuParentID")) ? null : dr.GetString(dr.GetOrdinal("MenuParentID"));
			string menuTitle = dr.GetString(dr.GetOrdinal("MenuTitle"));
			bool isSubmenu = dr.GetBoolean(dr.GetOrdinal("IsSubmenu"));
			bool isActive = dr.GetBoolean(dr.GetOrdinal("IsActive"));

			// Setting originalIsActive and IsActive to the same value makes a freshly read item
			// clean. RoleId and CreatedBy are not read from the row and keep their defaults.
			RoleMenu hRoleMenu = new() {
				MenuId = menuId,
				MenuParentId = menuParentId,
				MenuTitle = menuTitle,
				IsSubmenu = isSubmenu,
				originalIsActive = isActive,
				IsActive = isActive
			};

			return hRoleMenu;
		}

		internal void Insert(RoleMenuDto rolemenu) {
			using SqlConnection hConnection = new(Database.ConnectionString);
			hConnection.Open();

			using (SqlCommand cmd = hConnection.CreateCommand()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "int_use.sp_w_insMenuRole";
				cmd.Parameters.AddWithValue("@MenuID", rolemenu.MenuId);
				cmd.Parameters.AddWithValue("@RoleId", rolemenu.RoleId);
				cmd.Parameters.AddWithValue("@CreatedBy", rolemenu.CreatedBy);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Delete sends only RoleId and MenuID; the DTO's CreatedBy is not used here.
		/// </summary>
		internal void Delete(RoleMenuDto rolemenu) {
			using SqlConnection hConnection = new(Database.ConnectionString);
			hConnection.Open();

			using (SqlCommand cmd = hConnection.CreateCommand()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "int_use.sp_w_delMenuRole";
				cmd.Parameters.AddWithValue("@RoleId", rolemenu.RoleId);
				cmd.Parameters.AddWithValue("@MenuID", rolemenu.MenuId);
				cmd.ExecuteNonQuery();
			}
		}
	}
}
