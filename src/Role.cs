/*
 * Editable role with change tracking. Its setters ignore values equal to the current one and
 * otherwise call PropertyHasChanged from BusinessBase; CreatedBy and DeleteRec never call it.
 * NewRole either asks RoleFactory for a blank new role with a given rank or builds one from a
 * RoleDto.
 */
#region

using System.ComponentModel;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	public class Role : BusinessBase {
		private int roleId;

		private string roleName;

		private int roleType;

		private int roleRank;

		#region Getters and Setters

		private string createdBy;

		private bool deleteRec;

		private byte[] lastChanged;

		public int RoleId {
			get { return roleId; }
			set {
				if (roleId != value) {
					roleId = value;
					PropertyHasChanged();
				}
			}
		}

		public string RoleName {
			get { return roleName; }
			set {
				if (value != null) {
					if (roleName != value) {
						// The stored name is uppercased, but the comparison uses the raw value.
						// Assigning "admin" over "ADMIN" still stores "ADMIN" and reports a
						// change; a null value is ignored.
						roleName = value.ToUpper();
						PropertyHasChanged();
					}
				}
			}
		}

		public int RoleType {
			get { return roleType; }
			set {
				if (roleType != value) {
					roleType = value;
					PropertyHasChanged();
				}
			}
		}

		public int RoleRank {
			get { return roleRank; }
			set {
				if (roleRank != value) {
					roleRank = value;
					PropertyHasChanged();
				}
			}
		}

		public string CreatedBy {
			get { return createdBy; }
			set { createdBy = value; }
		}

		public bool DeleteRec {
			get { return deleteRec; }
			set {
				// do not change CALLAREL ADMIN or Standard ROLES (RoleId > 2) 
				if (deleteRec != value) {
					if (roleId > 2) {
						deleteRec = value;
					}
				}
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] LastChanged {
			get { return lastChanged; }
			set {
				if (lastChanged != value) {
					lastChanged = value;
					PropertyHasChanged();
				}
			}
		}

		#endregion

		#region Factory Methods..

		public static Role NewRole(int rank, string createdBy) {
			return new RoleFactory().Create(rank, createdBy);
		}

		public static Role NewRole(RoleDto roleDto) {
			Role role = null;
			if (roleDto != null) {
				role = new RoleFactory().Create(roleDto.RoleRank, roleDto.CreatedBy);
				// Fields are written directly, bypassing the setters, so these values raise no
				// PropertyHasChanged and RoleName keeps its case from the DTO. A null DTO gives a
				// null role.
				role.roleId = roleDto.RoleId;
				role.roleName = roleDto.RoleName;
				role.roleType = roleDto.RoleType;
				role.roleRank = roleDto.RoleRank;
				role.CreatedBy = roleDto.CreatedBy;
				role.lastChanged = roleDto.LastChanged;
			}

			return role;
		}

		#endregion
	}
}
