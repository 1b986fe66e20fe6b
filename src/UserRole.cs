/*
 * Models one role assignment of a user and the database calls that create, change and remove it.
 * UserRole carries the role id and login name with change tracking, UserRoleDto carries the user
 * id, role id and login name to the stored procedures, and UserRoleFactory builds UserRole objects
 * and runs those procedures. Loading reads from a reader the caller has already positioned, so a
 * role loaded that way carries only its RoleId.
 */
using System.Data;
using System.Data.SqlClient;

using CALLAREL.Common.Modules.Security.Library;

namespace CALLAREL.Common.Modules.Security.Library {
    public class UserRole : BusinessBase {
    
    
    
    private int roleId;
    
    //the unique id for assigned role type
    public int RoleId{ 
            get {
                    return roleId; 
                
                } 
            set {
                    // A change notification is raised only when the new id differs from the
                    // current one.
                    if (roleId != value) { 
                        roleId = value; 
                        PropertyHasChanged() ; 
                    }                
             } 
     }
     
     
     
    private string loginName;
    public string LoginName
    {
            get { return loginName; }
            set {
                 // Unlike the User setters, null is accepted here and clears the name.
                 if(loginName != value){
                    loginName = value;
                    PropertyHasChanged();
                 }
            }
    }
}
    
    
    public class UserRoleDto{
        public int UserId{get; set;}
        public int RoleId{get; set;}
        public string LoginName{get; set;}
    }
    
    
    
    
    public class UserRoleFactory {
        
        /// <summary>
        /// Marks the role new; UserRolesFactory.Update inserts the roles whose IsNew is true.
        /// </summary>
        internal UserRole Create() {
            UserRole userRole = new UserRole();
            userRole.MarkNew();
            return userRole;
        }


        /// <summary>
        /// Reads RoleId from the reader's current row only, so the caller must have called Read
        /// first. LoginName stays null, and the role is marked old.
        /// </summary>
        internal UserRole Fetch(SqlDataReader dataReader) {
            
            UserRole dataRecord = new UserRole();
            
            dataRecord.RoleId = dataReader.GetInt32(dataReader.GetOrdinal("RoleId"));
            dataRecord.MarkOld();
            
            return dataRecord;
        }
        
        /// <summary>
        /// Writes the assignment with the user id and login name taken from the owning User, so the
        /// user must already have its database id.
        /// </summary>
        internal void Insert(UserRoleDto userrole) {
           
            using (SqlConnection cn =new SqlConnection(Database.ConnectionString))
            {
                cn.Open();
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    
                    cmd.CommandText = "int_use.sp_w_insUserRole";
                    cmd.Parameters.AddWithValue("@UserId", userrole.UserId);
                    cmd.Parameters.AddWithValue("@RoleId", userrole.RoleId);
                    cmd.Parameters.AddWithValue("@LoginName", userrole.LoginName);
                    
                    cmd.ExecuteNonQuery();
                }
            }
        }

        internal void Update(UserRoleDto userrole){
         
            using (SqlConnection cn =new SqlConnection(Database.ConnectionString))
            {
                cn.Open();
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "int_use.sp_w_updUser";
                    cmd.Parameters.AddWithValue("@UserId", userrole.UserId);
                    cmd.Parameters.AddWithValue("@RoleId", userrole.RoleId);
                    cmd.ExecuteNonQuery();
                }
            }
        }  
        
        
        internal void Delete(UserRoleDto userrole){
           
            using (SqlConnection cn =new SqlConnection(Database.ConnectionString))
            {
                cn.Open();
                using(SqlCommand cmd = cn.CreateCommand())
                {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "int_use.sp_d_delUser";
                cmd.Parameters.AddWithValue("@UserId", userrole.UserId);
                cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
