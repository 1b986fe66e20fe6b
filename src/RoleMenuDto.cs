/*
 * Key values and author that RoleMenuFactory sends to insert or delete one menu-role link.
 */
namespace CALLAREL.Common.Modules.Security.Library {
	public class RoleMenuDto {
		public string MenuId { get; set; }

		public int RoleId { get; set; }

		public string CreatedBy { get; set; }
	}
}
