/*
 * Menu entry shape holding id, parent id, title and order, with no link or submenu flag.
 */
namespace CALLAREL.Common.Modules.Security.Library {
	public class MenuInfoDto {
		public string MenuId { get; set; }

		public string MenuParenId { get; set; }

		public string MenuTitle { get; set; }

		public int Ord { get; set; }
	}
}
