/*
 * Maps the current row of an open SqlDataReader into a MenuInfo; the caller owns the reader and
 * advances it.
 */
#region

using System.Data.SqlClient;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	internal class MenuInfoFactory {
		/// <summary>
		/// MenuParentID and LinkUrl may be NULL and then become null. The other columns are read
		/// with no null check, so a NULL in any of them makes the typed getter throw. Columns are
		/// looked up by name, so their order in the result set does not matter.
		/// </summary>
		internal MenuInfo Fetch(SqlDataReader dr) {
			string menuId = dr.GetString(dr.GetOrdinal("MenuID"));
			string menuParentId = dr.IsDBNull(dr.GetOrdinal("MenuParentID"))
				? null
				: dr.GetString(dr.GetOrdinal("MenuParentID"));
			string menuTitle = dr.GetString(dr.GetOrdinal("MenuTitle"));
			string linkurl = dr.IsDBNull(dr.GetOrdinal("LinkUrl"))
				? null
				: dr.GetString(dr.GetOrdinal("LinkUrl"));
			bool isSubmenu = dr.GetBoolean(dr.GetOrdinal("IsSubmenu"));
			int ord = dr.GetInt32(dr.GetOrdinal("Ord"));

			MenuInfo hMenuRecord = new() {
				MenuId = menuId,
				MenuParentId = menuParentId,
				MenuTitle = menuTitle,
				LinkUrl = linkurl,
				IsSubmenu = isSubmenu,
				Ord = ord
			};

			return hMenuRecord;
		}
	}
}
