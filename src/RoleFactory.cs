/*
 * Creates and loads Role objects and runs the insert, update and delete procedures for roles.
 * Create and Fetch return Role instances marked new or old through BusinessBase. The persistence
 * methods work on RoleDto instead, each on its own connection, and write database-produced values
 * such as id, rank and rowversion back onto the DTO passed in.
 */
#region

using System.Data;
using System.Data.SqlClient;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	internal class RoleFactory {
		#region Create

		internal Role Create(int rank, string createdby) {
			// RoleType is fixed at 4 for every created role. The values go through the setters,
			// and MarkNew runs after them.
			Role role = new() {
				RoleType = 4,
				RoleRank = rank,
				CreatedBy = createdby
			};
			role.MarkNew();
			return role;
		}

		#endregion

		internal Role Fetch(SqlDataReader dataReader) {
			Role role = new();

			role.RoleId = dataReader.GetInt32(dataReader.GetOrdinal("RoleId"));
			// The Name column passes through the RoleName setter, so loaded names come back
			// uppercased. MarkOld runs only after all setters have run.
			role.RoleName = dataReader.GetString(dataReader.GetOrdinal("Name"));
			role.RoleRank = dataReader.GetInt32(dataReader.GetOrdinal("Rank"));
			role.RoleType = dataReader.GetInt32(dataReader.GetOrdinal("RoleType"));
			role.LastChanged = dataReader.GetFieldValue<byte[]>(dataReader.GetOrdinal("LastChanged"));
			role.MarkOld();
			return role;
		}

		#region Persistance

		internal void Insert(RoleDto role) {
			using SqlConnection conn = new(Database.ConnectionString);
			conn.Open();

			using (SqlCommand cmd = conn.CreateCommand()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "int_use.sp_w_insRole";
				cmd.Parameters.AddWithValue("@Name", role.RoleName);
				cmd.Parameters.AddWithValue("@RoleType", role.RoleType);
				cmd.Parameters.AddWithValue("@CreatedOn", System.DateTime.Now);
				cmd.Parameters.AddWithValue("@CreatedBy", role.CreatedBy);
				SqlParameter roleIdParam = new("@RoleId", SqlDbType.Int) { Direction = ParameterDirection.Output };
				cmd.Parameters.Add(roleIdParam);
				// Rank is output only: the DTO's RoleRank is not sent, and the value the procedure
				// returns replaces it.
				SqlParameter rankParam = new("@Rank", SqlDbType.Int) { Direction = ParameterDirection.Output };
				cmd.Parameters.Add(rankParam);
				SqlParameter lastChangedParam =
					new("@LastChanged", SqlDbType.Timestamp) { Direction = ParameterDirection.Output };
				cmd.Parameters.Add(lastChangedParam);
				cmd.ExecuteNonQuery();
				role.RoleId = (int)cmd.Parameters["@RoleId"].Value;
				role.RoleRank = (int)cmd.Parameters["@Rank"].Value;
				role.LastChanged = (byte[])cmd.Parameters["@LastChanged"].Value;
			}
		}

		internal void Update(RoleDto role) {
			using SqlConnection conn = new(Database.ConnectionString);
			conn.Open();

			using (SqlCommand cmd = conn.CreateCommand()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "int_use.sp_w_updRole";
				cmd.Parameters.AddWithValue("@RoleId", role.RoleId);
				cmd.Parameters.AddWithValue("@Name", role.RoleName);
				cmd.Parameters.AddWithValue("@RoleType", role.RoleType);
				// The stored LastChanged goes in, and the @newLastChanged output replaces it. The
				// DTO then holds the current rowversion for a later update or delete.
				cmd.Parameters.AddWithValue("@LastChanged", role.LastChanged);
				cmd.Parameters.AddWithValue("@ModifiedOn", System.DateTime.Now);
				// ModifiedBy is always the fixed text "CALLAREL", not the DTO's CreatedBy.
				cmd.Parameters.AddWithValue("@ModifiedBy", "CALLAREL");
				SqlParameter lastChangedParam =
					new("@newLastChanged", SqlDbType.Timestamp) { Direction = ParameterDirection.Output };
				cmd.Parameters.Add(lastChangedParam);
				cmd.ExecuteNonQuery();
				role.LastChanged = (byte[])cmd.Parameters["@newLastChanged"].Value;
			}
		}

		internal void Delete(RoleDto role) {
			using SqlConnection conn = new(Database.ConnectionString);
			conn.Open();

			using (SqlCommand cmd = conn.CreateCommand()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "int_use.sp_d_delRole";
				cmd.Parameters.AddWithValue("@RoleId", role.RoleId);
				// LastChanged is sent together with the id; the DTO is not changed afterwards.
				cmd.Parameters.AddWithValue("@LastChanged", role.LastChanged);
				cmd.ExecuteNonQuery();
			}
		}
		#endregion
	}
}
