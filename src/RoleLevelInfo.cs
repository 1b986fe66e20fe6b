/*
 * One role-level row: its RoleLevelId, held as RankGradeId, and its description.
 */
namespace CALLAREL.Common.Modules.Security.Library {
	public class RoleLevelInfo {
		public int RankGradeId { get; set; }

		public string Descript { get; set; }
	}
}
