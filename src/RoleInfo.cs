/*
 * Lightweight id and name pair for a role; RoleListFactory fills one per row.
 */
namespace CALLAREL.Common.Modules.Security.Library {
	public class RoleInfo {
		public int RoleId { get; set; }

		public string RoleName { get; set; }
	}
}
