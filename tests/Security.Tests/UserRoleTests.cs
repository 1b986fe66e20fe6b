/*
 * Exercises user and role maintenance against the seed data. It covers creating and editing users,
 * lookups, saving role lists and role menus, and the refusals raised on insert and update. Objects
 * come from factories, are changed through properties and written with Save. Tests then reload
 * them to see what was stored. The seed holds one user, admin with id 1, and two roles, ADMIN and
 * STANDARD.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace CALLAREL.Common.Modules.Security.Library.Tests
{
    public class UserRoleTests : StandInTests
    {
        public UserRoleTests(StandInFixture standIn) : base(standIn) { }

        private static User NewUser(string loginName, int roleId)
        {
            User user = User.NewUser("admin");
            user.LoginName = loginName;
            user.Firstname = "John";
            user.Lastname = "Doe";
            user.Displayname = "John Doe";
            user.RoleCollection.AddCore(roleId);
            return user;
        }

        [Fact]
        public void NewUserIsSavedWithItsRoles()
        {
            User user = NewUser("jdoe", 2);

            user.Save();

            User stored = User.GetUser(user.UserId);
            // The first inserted user gets id 2, after the seed admin.
            Assert.Equal(2, stored.UserId);
            Assert.Equal("jdoe", stored.LoginName);
            Assert.Equal("John Doe", stored.Displayname);
            // A user built from a login name comes back LOCAL and active. The DTO below sets no
            // IsActive and comes back inactive.
            Assert.Equal((int)USERTYPES.LOCAL, stored.UserType);
            Assert.True(stored.IsActive);
            Assert.Equal(2, Assert.Single(stored.RoleCollection).RoleId);

            User fromDto = User.NewUser(new UserDto { LoginName = "help", Firstname = "Help", Lastname = "Desk", Displayname = "Help Desk", UserType = (int)USERTYPES.SUPPORT, CreatedBy = "admin" });
            fromDto.Save();
            stored = User.GetUser(fromDto.UserId);
            Assert.Equal((int)USERTYPES.SUPPORT, stored.UserType);
            Assert.False(stored.IsActive);
        }

        [Fact]
        public void EditedUserIsUpdated()
        {
            User admin = User.GetUser(1);
            // LastChanged is the version the update is checked against. A successful save must
            // refresh it on the same object, or a later save from this instance would look stale.
            byte[] version = admin.LastChanged;
            admin.Displayname = "Root";
            admin.ModifiedBy = "admin";

            admin.Save();

            Assert.NotEqual(version, admin.LastChanged);
            Assert.Equal("Root", User.GetUser(1).Displayname);
        }

        [Fact]
        public void MembershipGetUserFindsTheUserByLoginName()
        {
            User admin = CALLARELMembership.GetUser("admin");

            Assert.Equal(1, admin.UserId);
            Assert.Equal("System", admin.Firstname);
            Assert.Equal(1, Assert.Single(admin.RoleCollection).RoleId);
            // A partial login name finds no user. The result is an object with UserId 0, not null
            // or an exception.
            Assert.Equal(0, CALLARELMembership.GetUser("adm").UserId);
        }

        [Fact]
        public void UserListMatchesPartOfTheLoginName()
        {
            NewUser("jdoe", 2).Save();

            // The filter matches any part of the login name, so dm finds only admin. An empty
            // filter lists both users, admin first.
            UserInfo match = Assert.Single(UserList.GetUserList("dm"));
            Assert.Equal("admin", match.LoginName);
            Assert.Equal(new[] { "admin", "jdoe" }, UserList.GetUserList("").Select(u => u.LoginName));
        }

        [Fact]
        public void RolesAreInsertedRenamedAndDeleted()
        {
            Roles roles = Roles.GetRoles("admin");
            Assert.Equal(new[] { "ADMIN", "STANDARD" }, roles.Select(r => r.RoleName));
            Role role = Role.NewRole(0, "admin");
            role.RoleName = "auditor";
            roles.Add(role);

            roles.Save();
            // Saving the list inserts the new role, writes its id and rank back (3 for the third
            // role) and clears IsDirty.
            Assert.Equal(3, role.RoleId);
            Assert.Equal(3, role.RoleRank);
            Assert.False(role.IsDirty);

            role.RoleName = "audit";
            Role typed = Role.NewRole(new RoleDto { RoleName = "GUEST", RoleType = 3, CreatedBy = "admin" });
            roles.Add(typed);
            roles.Save();
            // Names are stored upper-case, so audit comes back as AUDIT. The DTO-built GUEST keeps
            // RoleType 3.
            Assert.Equal(new[] { "ADMIN", "STANDARD", "AUDIT", "GUEST" }, Roles.GetRoles("admin").Select(r => r.RoleName));
            Assert.Equal(3, Roles.GetRoles("admin")[3].RoleType);

            // The flag does not stick on ADMIN. The two new roles are removed from both the list
            // and the database on Save, leaving two.
            roles[0].DeleteRec = true;
            Assert.False(roles[0].DeleteRec);
            role.DeleteRec = true;
            typed.DeleteRec = true;
            roles.Save();
            Assert.Equal(2, roles.Count);
            Assert.Equal(new[] { "ADMIN", "STANDARD" }, Roles.GetRoles("admin").Select(r => r.RoleName));
        }

        [Fact]
        public void RoleListAndRoleLevels()
        {
            Assert.Equal(new[] { "ADMIN", "STANDARD" }, RoleList.GetRoleList("admin").Select(r => r.RoleName));
            Assert.Equal(new[] { "SUPPORT", "ADMIN", "STANDARD" }, RoleLevelList.GetRankGradeList().Select(l => l.Descript));
        }

        [Fact]
        public void RoleMenusSavedReachTheMenusOfTheRolesUsers()
        {
            NewUser("jdoe", 2).Save();
            RoleMenus menus = RoleMenus.GetRoleMenuList("admin", 2);
            // Role 2 starts with SEC and SEC_SES active. Swapping SEC_SES for SEC_USR makes the
            // list savable.
            Assert.Equal(new[] { "SEC", "SEC_SES" }, menus.Where(m => m.IsActive).Select(m => m.MenuId));
            menus.Single(m => m.MenuId == "SEC_USR").IsActive = true;
            menus.Single(m => m.MenuId == "SEC_SES").IsActive = false;
            Assert.True(menus.IsSavable);

            // Save takes the role id and the modifying user. Afterwards the list is clean, and
            // jdoe, who holds role 2, sees the new menu set.
            menus.Save(2, "admin");

            Assert.False(menus.IsSavable);
            Assert.Equal(new[] { "SEC", "SEC_USR" }, MenuList.GetMenuList("jdoe").Select(m => m.MenuId));
        }

        [Fact]
        public void UserInsertRefusals()
        {
            // A duplicate login name is refused with a plain Exception whose message ends with the
            // database's text.
            Exception taken = Assert.Throws<Exception>(() => NewUser("admin", 2).Save());
            Assert.EndsWith("Invalid login name.", taken.Message);

            // Nine more users bring the total, with admin, to ten. The eleventh insert must fail
            // with the user-limit message.
            for (int i = 2; i <= 10; i++)
                NewUser("user" + i, 2).Save();
            Exception full = Assert.Throws<Exception>(() => NewUser("user11", 2).Save());
            Assert.EndsWith("Maximum user exceeded.", full.Message);
        }

        [Fact]
        public void StaleRowVersionFails()
        {
            // Both copies are loaded with the same LastChanged. Once the first saves, the second
            // holds a stale version and its save fails with SQL error number 50000. Role lists
            // behave the same way below.
            User first = User.GetUser(1), second = User.GetUser(1);
            first.Displayname = "First";
            first.ModifiedBy = "admin";
            first.Save();
            second.Displayname = "Second";
            second.ModifiedBy = "admin";
            Assert.Equal(50000, Assert.Throws<SqlException>(() => second.Save()).Number);

            Roles roles = Roles.GetRoles("admin"), stale = Roles.GetRoles("admin");
            roles[1].RoleName = "basic";
            roles.Save();
            stale[1].RoleName = "other";
            Assert.Equal(50000, Assert.Throws<SqlException>(() => stale.Save()).Number);
        }
    }
}
