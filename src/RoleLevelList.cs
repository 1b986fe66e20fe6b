/*
 * List of role levels with a static loader; GetRankGradeList returns the list built by
 * RoleLevelListFactory from the rows the level procedure returns.
 */
#region

using System.Collections.Generic;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	public class RoleLevelList : List<RoleLevelInfo> {
		#region Factory Methods

		public static RoleLevelList GetRankGradeList() {
			RoleLevelList list = new();
			return list.Fetch();
		}

		#endregion

		#region Data Access Portal

		private RoleLevelList Fetch() {
			RoleLevelListFactory factory = new();
			return factory.Fetch();
		}

		#endregion
	}
}
