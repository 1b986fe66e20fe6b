/*
 * List of roles for a login name with a static loader; GetRoleList returns the list that
 * RoleListFactory builds for that name.
 */
#region

using System.Collections.Generic;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	public class RoleList : List<RoleInfo> {
		#region Factory Methods

		public static RoleList GetRoleList(string user) {
			RoleList list = new();
			return list.Fetch(user);
		}

		#endregion

		#region Data Access Portal

		private RoleList Fetch(string user) {
			RoleListFactory factory = new();
			return factory.Fetch(user);
		}

		#endregion
	}
}
