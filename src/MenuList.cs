/*
 * Gives callers one call that loads the menu entries for a login name; GetMenuList returns the
 * list that MenuListFactory builds.
 */
#region

using System.Collections.Generic;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	public class MenuList : List<MenuInfo> {
		public static MenuList GetMenuList(string user) {
			MenuList menuList = new();
			return menuList.Fetch(user);
		}

		private MenuList Fetch(string user) {
			MenuListFactory factory = new();
			return factory.Fetch(user);
		}
	}
}
