namespace CALLAREL.Common.Modules.Security.Library {
	public class RoleDto {
		public int RoleId { get; set; }

		public string RoleName { get; set; }

		public int RoleType { get; set; }

		public int RoleRank { get; set; }

		public string CreatedBy { get; set; }

		public byte[] LastChanged { get; set; }
	}
}
