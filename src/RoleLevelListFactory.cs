/*
 * Reads the role-level list from a parameterless stored procedure on its own connection.
 */
#region

using System.Data.SqlClient;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	internal class RoleLevelListFactory {
		#region Data Access 

		/// <summary>
		/// Loads a RoleLevelList collection.
		/// </summary>
		internal RoleLevelList Fetch() {
			RoleLevelList list = new();

			using SqlConnection connection = new(Database.ConnectionString);
			connection.Open();
			using (SqlCommand cmd = connection.CreateCommand()) {
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.CommandText = "int_use.sp_r_getRoleLevelList";
				SqlDataReader dataReader = cmd.ExecuteReader();
				while (dataReader.Read()) {
					// Each row's RoleLevelId and Descript become one RoleLevelInfo, in reader
					// order. A NULL in either column makes the typed getter throw, and a result
					// with no rows gives an empty list.
					int rankGradeId = dataReader.GetInt32(dataReader.GetOrdinal("RoleLevelId"));
					string description = dataReader.GetString(dataReader.GetOrdinal("Descript"));
					list.Add(new() { RankGradeId = rankGradeId, Descript = description });
				}
			}

			return list;
		}

		#endregion
	}
}
