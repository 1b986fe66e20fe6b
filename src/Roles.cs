/*
 * A business list of Role items, loaded for one login name and saved back through RoleFactory.
 * GetRoles hands loading to RolesFactory. Save runs in two passes: rows marked DeleteRec are
 * deleted from the store and then dropped from the list, then each remaining savable row is
 * inserted or updated and marked old.
 */
using System.Linq;

namespace CALLAREL.Common.Modules.Security.Library
{
    public class Roles : BusinessListBase<Roles, Role>
    {
        public static Roles NewRoles()
        {
            return new RolesFactory().Create();
        }

        public static Roles GetRoles(string loginname)
        { 
            Roles retRoles = new Roles();
            // The new Roles only serves to reach the instance Fetch; the list returned is the
            // factory's, not retRoles.
            return retRoles.Fetch(loginname);
        }

        private Roles Fetch(string loginname)
        {
            RolesFactory factory = new RolesFactory();
            return factory.Fetch(loginname);
        }

        public void Save()
        {
            RoleFactory roleFactory = new RoleFactory();
            // Do delete records
            foreach (Role role in this)
            {
                if (role.DeleteRec)
                {
                    RoleDto roleDto = new RoleDto()
                    {
                        RoleId = role.RoleId,
                        RoleName = role.RoleName,
                        RoleType = role.RoleType,
                        RoleRank = role.RoleRank,
                        CreatedBy = role.CreatedBy,
                        LastChanged = role.LastChanged,
                    };
                    // If a Delete throws, Save stops here: earlier deletes have already run and no
                    // row has left the list yet.
                    roleFactory.Delete(roleDto);
                }
            }

            // Remove
            RemoveAll(p => p.DeleteRec == true);

            // Do savable record
            foreach (Role role in this)
            {
                if (role.IsSavable)
                {
                    RoleDto roleDto = new RoleDto()
                    {
                        RoleId = role.RoleId,
                        RoleName = role.RoleName,
                        RoleType = role.RoleType,
                        RoleRank = role.RoleRank,
                        CreatedBy = role.CreatedBy,
                        LastChanged = role.LastChanged,
                    };

                    // IsNew picks Insert or Update, and MarkOld runs after each write.
                    if (role.IsNew)
                        roleFactory.Insert(roleDto);
                    else
                        roleFactory.Update(roleDto);

                    // The DTO is a separate object, so any RoleId, RoleRank or LastChanged that
                    // Insert or Update sets on it reaches the Role only through these copies.
                    role.RoleId = roleDto.RoleId;
                    role.RoleRank = roleDto.RoleRank;
                    role.LastChanged = roleDto.LastChanged;
                    role.MarkOld();

                }
            }
        }
    }
}
