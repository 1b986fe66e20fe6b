/*
 * Builds Role lists from the database. Create returns an empty Roles; Fetch runs the
 * int_use.sp_r_getRoles stored procedure for one login name and maps each returned row with
 * RoleFactory.Fetch, keeping row order.
 */
using System.Data.SqlClient;

namespace CALLAREL.Common.Modules.Security.Library
{
    internal class RolesFactory
    {
        internal Roles Create()
        {
            return new Roles();
        }

        internal Roles Fetch(string loginName)
        {
            Roles retRoles = new Roles();
            RoleFactory roleFactory = new RoleFactory();
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.CommandText = "int_use.sp_r_getRoles";

                    cmd.Parameters.AddWithValue("@LoginName", loginName);
                    SqlDataReader sdrRoles = cmd.ExecuteReader();

                    // A procedure that returns no rows gives an empty list, not null.
                    while (sdrRoles.Read())
                    {
                        retRoles.Add(roleFactory.Fetch(sdrRoles));
                    }
                }
            }
            return retRoles;
        }


    }
}
