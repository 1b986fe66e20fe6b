/*
 * Holds the menus of one role being edited and writes the toggled ones back to the database.
 */
#region

using System.Collections.Generic;
using System.Linq;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	public class RoleMenus : List<RoleMenu> {
		public static RoleMenus GetRoleMenuList(string user, int role2edit) {
			RoleMenus list = new();
			return list.Fetch(user, role2edit);
		}

		private RoleMenus Fetch(string user, int role2edit) {
			RoleMenusFactory factory = new();

			return factory.Fetch(user, role2edit);
		}

		public bool IsSavable => this.Where(p => p.IsSavable).Any();

		/// <summary>
		/// Deletes run first, and the deleted items are then removed from the list. The insert pass
		/// therefore sees only items switched from inactive to active; it inserts each of them and
		/// marks it old. Every call uses the roleid argument, not item.RoleId. Example: an item
		/// loaded active and now inactive is deleted and removed.
		/// </summary>
		public void Save(int roleid, string user) {
			RoleMenuFactory factory = new();

			// handle deletes
			foreach (RoleMenu item in this) {
				if (item.IsDeleted) {
					RoleMenuDto hRoleMenu = new() {
						MenuId = item.MenuId,
						RoleId = roleid,
						CreatedBy = user
					};
					factory.Delete(hRoleMenu);
				}
			}

			RemoveAll(p => p.IsDeleted);

			// handle inserts
			foreach (RoleMenu item in this) {
				if (item.IsSavable) {
					RoleMenuDto hRoleMenu = new() {
						MenuId = item.MenuId,
						RoleId = roleid,
						CreatedBy = user
					};
					factory.Insert(hRoleMenu);
					item.MarkOld();
				}
			}
		}
	}
}
