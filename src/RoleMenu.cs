/*
 * One menu's active state for a role, tracked against the state it was loaded with.
 */
namespace CALLAREL.Common.Modules.Security.Library {
	public class RoleMenu {
		internal bool originalIsActive { get; set; }

		/// <summary>
		/// Loaded false and now true means the item needs an insert; loaded true and now false
		/// means it needs a delete.
		/// </summary>
		private bool IsDirty => !(originalIsActive == IsActive);

		public int RoleId { get; set; }

		public string MenuId { get; set; }

		public string MenuParentId { get; set; }

		public string MenuTitle { get; set; }

		public bool IsSubmenu { get; set; }

		public bool IsActive { get; set; }

		public bool IsDeleted => IsDirty && !IsActive;

		public bool IsSavable => IsDirty;

		public string CreatedBy { get; set; }

		public void MarkOld() { originalIsActive = IsActive; }
	}
}
