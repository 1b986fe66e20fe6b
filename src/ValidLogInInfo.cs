/*
 * Asks the database whether a login name and session number form a valid login. GetValidLogIn
 * wraps the inputs in FilteredCriteria, ValidLogInInfoFactory runs the stored procedure and writes
 * the answer into that criteria object, and the static method returns it.
 */
using System.Data;
using System.Data.SqlClient;

namespace CALLAREL.Common.Modules.Security.Library{
    public class ValidLogInInfo{
        
        public bool ValidLogIn {get; private set;}
        
        public static bool GetValidLogIn(string loginname,int sessionno){
            ValidLogInInfo obj = new ValidLogInInfo();
            return  obj.Fetch(loginname,sessionno);
        }
        private bool Fetch(string loginname,int sessionno){

        ValidLogInInfoFactory vliiFactory = new ValidLogInInfoFactory();
        FilteredCriteria fc  = new FilteredCriteria{LName = loginname, Session = sessionno};
          // The factory returns nothing; the answer comes back through the criteria's Result.
          vliiFactory.Fetch(fc);

          return fc.Result;
        }
        
        /// <summary>
        /// Carries the inputs into the factory and the answer back out of it.
        /// </summary>
        public class FilteredCriteria{
               public string LName {get; set;}
               public int Session {get; set;}
               public bool Result {get; set;}
        }
    }
    
    
   
    internal class ValidLogInInfoFactory{

        internal void Fetch(ValidLogInInfo.FilteredCriteria criteria){
         
       using (SqlConnection cn =new SqlConnection(Database.ConnectionString))
            {
                cn.Open();
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    
                    cmd.CommandText = "int_use.sp_r_getValidLogIn";
                    cmd.Parameters.AddWithValue("@LoginName", criteria.LName);
                    cmd.Parameters.AddWithValue("@SessionNo", criteria.Session);
                    SqlDataReader dr = cmd.ExecuteReader();
                    
                    // Result keeps its default of false when the procedure returns no row, so a
                    // missing row reads as an invalid login.
                    if (dr.Read())
                    criteria.Result = dr.GetBoolean(dr.GetOrdinal("ValidLogIn"));
                     
                }
    }
                                     
    }
    }

}
