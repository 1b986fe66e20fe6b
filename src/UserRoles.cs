/*
 * Keeps a user's roles as a list without repeated role ids and writes pending role changes to the
 * database. UserRolesFactory loads the list from a reader and, on save, walks it to insert new
 * roles and update changed ones through UserRoleFactory.
 */
using System.Data.SqlClient;

using CALLAREL.Common.Modules.Security.Library;

namespace CALLAREL.Common.Modules.Security.Library {
    public class UserRoles: BusinessListBase<UserRoles, UserRole>{
    /// <summary>
    /// Adding an id already present is ignored; for example, AddCore(2) twice leaves a single role
    /// 2. The role is built directly, not through UserRoleFactory.Create, so MarkNew is not called
    /// on it.
    /// </summary>
    public void AddCore(int id){
        if (!Contains(id))
            Add(new UserRole{RoleId=id});
    }
    
    
    public bool Contains(int id){
        return Exists(delegate(UserRole p){return p.RoleId==id;});
    }
    
    }

   
    internal class UserRolesFactory {
        internal UserRoles Create(){
            return new UserRoles();
        }
        
        /// <summary>
        /// Reads every remaining row of the reader's current result set; an empty set gives an
        /// empty list.
        /// </summary>
        internal UserRoles Fetch(SqlDataReader dr){
            UserRoles list = new UserRoles();
            UserRoleFactory objFactory = new UserRoleFactory();
            while(dr.Read()){
                list.Add(objFactory.Fetch(dr));
            }
            return list;
        }

        internal void Update(User user){
            UserRoleFactory roleFactory = new UserRoleFactory();
            
            
            foreach(UserRole existing in user.RoleCollection)
            {   // existing UserRole
           
                if (existing.IsSavable)
                {
                       
                      UserRoleDto userRoleDto = new UserRoleDto {
                           UserId=user.UserId,
                           RoleId = existing.RoleId,
                           LoginName = user.LoginName
                       };
                    
                    // New roles are inserted and changed ones updated; either way the role is
                    // marked old only after its call returns.
                    if (existing.IsNew)
                    {
                        roleFactory.Insert(userRoleDto);
                        existing.MarkOld();
                    }
                  
                    else if (existing.IsDirty)
                    {
                        roleFactory.Update(userRoleDto);
                        existing.MarkOld();
                    }
                }
           }
        }
        
        
    }

}
