/*
 * Provides a lightweight lookup of users as pairs of id and login name. UserList.GetUserList
 * passes the search value to UserListFactory, which runs one stored procedure and builds the list
 * from its rows.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;


namespace CALLAREL.Common.Modules.Security.Library {
    public class UserInfo{
        public int UserId{get; set;}
        public string LoginName{get; set;}
        
    }
    
    
    public class UserList : List<UserInfo>{

        /// <summary>
        /// Return the User information collection for a criteria value given.
        /// </summary>
        /// <param name="user">value are matched against the User tables Loginname</param>
        /// <returns>Users Information </returns>
        public static UserList GetUserList(string user){
           // This instance serves only to call Fetch; the list returned is the one UserListFactory
           // builds.
           UserList list = new UserList();
           return  list.Fetch(user);
        }
        
        
        private UserList Fetch(string user){
          
          UserListFactory factory = new UserListFactory();
          return factory.Fetch(user);
           
        }
        
        
    
      }
   
      internal class UserListFactory{
            internal UserList Fetch(string user){
           
               UserList userlist = new UserList();
               using (SqlConnection cn =new SqlConnection(Database.ConnectionString))
                {
                    cn.Open();
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                       
                        cmd.CommandText = "int_use.sp_r_getUserList";
                        // The value is passed unchanged as @LoginName, and the procedure decides
                        // how it is matched.
                        cmd.Parameters.AddWithValue("@LoginName",user);
                       
                        SqlDataReader dr = cmd.ExecuteReader();
                        
                        // One UserInfo per row; when no rows come back, the list is empty rather
                        // than null.
                        while(dr.Read())
                        {
                            int id = dr.GetInt32(dr.GetOrdinal("UserId"));
                            string lname = dr.GetString(dr.GetOrdinal("LoginName"));
                            
                            userlist.Add(new UserInfo{UserId =id, LoginName=lname});
                        }
                    } 
                }
                
             return userlist;
           }
        }
}
