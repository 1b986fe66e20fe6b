using System.Data.SqlClient;

namespace CALLAREL.Common.Modules.Security.Library
{
    internal class RoleMenusFactory
    {
        internal RoleMenus Fetch(string user, int role2edit)
        {
            RoleMenus retRoleMenus = new RoleMenus();

            using (SqlConnection cn = new SqlConnection(CALLARELDataHelper.Database.ConnectionString))
            {
                cn.Open();
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.CommandText = "int_use.sp_w_getMenuRole";

                    cmd.Parameters.AddWithValue("@LoginName", user);
                    cmd.Parameters.AddWithValue("@RoleId2Edit", role2edit);

                    SqlDataReader sdr = cmd.ExecuteReader();
                    RoleMenuFactory oRoleMenu = new RoleMenuFactory();
                    while (sdr.Read())
                    {
                        retRoleMenus.Add(oRoleMenu.Fetch(sdr));
                    }
                }
            }
            return retRoleMenus;
        }
    }
}
