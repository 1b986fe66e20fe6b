/*
 * One menu entry as read from the database: id, optional parent id and link, title, submenu flag
 * and sort order.
 */
namespace CALLAREL.Common.Modules.Security.Library {
	public class MenuInfo {
		public string MenuId { get; set; }
		public string MenuParentId { get; set; }
		public string MenuTitle { get; set; }
		public string LinkUrl { get; set; }
		public bool IsSubmenu { get; set; }
		public int Ord { get; set; }
	}
}
