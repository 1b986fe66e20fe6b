// SQL Server stand-in for the Security library (not SQL Server): the tables, kept in memory and
// seeded at start, and the stored procedures that the library calls, carried out by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SqlStandIn
{
    public sealed class Store
    {
        private const int Seats = 10;
        private const string Changed = "The record was changed by another user.";

        #region Tables

        private sealed class UserRow
        {
            public int UserId;
            public string LoginName, FirstName, LastName, DisplayName;
            public int UserType;
            public bool IsActive;
            public byte[] PasswordHash;
            public DateTime PasswordSetOn;
            public int? SessionNo;
            public DateTime? LoggedOn;
            public byte[] LastChanged;
            public HashSet<int> Roles = new HashSet<int>();
        }

        private sealed class RoleRow
        {
            public int RoleId;
            public string Name;
            public int RoleType, Rank;
            public byte[] LastChanged;
            public HashSet<string> Menus = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        private sealed class MenuRow
        {
            public string MenuId, ParentId, Title, LinkUrl;
            public bool IsSubmenu;
            public int Ord;
        }

        private sealed class GrantRow
        {
            public string User, Type, Form, Block, Column;
        }

        private readonly List<UserRow> usersProperty = new List<UserRow>();
        private readonly List<RoleRow> rolesProperty = new List<RoleRow>();
        private readonly List<MenuRow> menusProperty = new List<MenuRow>();
        private readonly List<GrantRow> grantsProperty = new List<GrantRow>();
        private readonly string[] roleLevelsProperty = { "SUPPORT", "ADMIN", "STANDARD" };
        private readonly Dictionary<string, Action<ProcedureCall>> proceduresProperty;
        private long versionProperty;
        private int lastSessionProperty;

        public Store()
        {
            rolesProperty.Add(new RoleRow { RoleId = 1, Name = "ADMIN", RoleType = 2, Rank = 1, LastChanged = NextVersion() });
            rolesProperty.Add(new RoleRow { RoleId = 2, Name = "STANDARD", RoleType = 3, Rank = 2, LastChanged = NextVersion() });
            UserRow admin = NewUser("admin", "System", "Admin", "Administrator", 2, true);
            admin.Roles.Add(1);

            menusProperty.Add(new MenuRow { MenuId = "SEC", Title = "Security", IsSubmenu = false, Ord = 1 });
            menusProperty.Add(new MenuRow { MenuId = "SEC_USR", ParentId = "SEC", Title = "Users", LinkUrl = "/users", IsSubmenu = true, Ord = 2 });
            menusProperty.Add(new MenuRow { MenuId = "SEC_ROL", ParentId = "SEC", Title = "Roles", LinkUrl = "/roles", IsSubmenu = true, Ord = 3 });
            menusProperty.Add(new MenuRow { MenuId = "SEC_SES", ParentId = "SEC", Title = "Sessions", LinkUrl = "/sessions", IsSubmenu = true, Ord = 4 });
            rolesProperty[0].Menus.UnionWith(menusProperty.Select(m => m.MenuId));
            rolesProperty[1].Menus.UnionWith(new[] { "SEC", "SEC_SES" });

            grantsProperty.Add(new GrantRow { User = "admin", Type = "FORM", Form = "frmUsers" });
            grantsProperty.Add(new GrantRow { User = "admin", Type = "COLUMN", Form = "frmUsers", Block = "blkRoles", Column = "colRank" });

            proceduresProperty = new Dictionary<string, Action<ProcedureCall>>(StringComparer.OrdinalIgnoreCase)
            {
                ["int_uset.sp_r_getLogin"] = GetLogin,
                ["int_uset.sp_r_getLogoff"] = GetLogoff,
                ["int_uset.sp_w_updChangePassword"] = ChangePassword,
                ["int_use.sp_w_updResetPassword"] = ResetPassword,
                ["int_use.sp_w_updKillSession"] = KillSession,
                ["int_use.sp_r_getRunningSessions"] = GetRunningSessions,
                ["int_use.sp_r_getValidLogIn"] = GetValidLogIn,
                ["int_use.sp_r_getSpecialAccess"] = call => GetSpecialAccess(call, true),
                ["int_use.sp_r_getSpecialAccessU"] = call => GetSpecialAccess(call, false),
                ["int_use.sp_r_getUser"] = GetUser,
                ["int_use.sp_w_insUser"] = InsertUser,
                ["int_use.sp_w_updUser"] = UpdateUser,
                ["int_use.sp_w_insUserRole"] = InsertUserRole,
                ["int_use.sp_r_getUserList"] = GetUserList,
                ["int_use.sp_r_getRoles"] = GetRoles,
                ["int_use.sp_r_getRoleList"] = GetRoleList,
                ["int_use.sp_r_getRoleLevelList"] = GetRoleLevelList,
                ["int_use.sp_w_insRole"] = InsertRole,
                ["int_use.sp_w_updRole"] = UpdateRole,
                ["int_use.sp_d_delRole"] = DeleteRole,
                ["int_use.sp_w_getMenu"] = GetMenu,
                ["int_use.sp_r_getMenuRole"] = GetMenuRole,
                ["int_use.sp_w_insMenuRole"] = InsertMenuRole,
                ["int_use.sp_w_delMenuRole"] = DeleteMenuRole,
            };
        }

        public void Execute(ProcedureCall call)
        {
            if (!proceduresProperty.TryGetValue(call.Name, out Action<ProcedureCall> procedure))
                throw new SqlError(2812, $"Could not find stored procedure '{call.Name}'.");
            procedure(call);
        }

        /// <summary>
        /// Counts from 1 in each Store, so rowversion values start over after a Reset, unlike SQL
        /// Server, whose database-wide rowversion only keeps rising; the bytes are reversed so the
        /// value is big-endian and compares in byte order as rowversion does.
        /// </summary>
        private byte[] NextVersion()
        {
            byte[] version = BitConverter.GetBytes(++versionProperty);
            Array.Reverse(version);
            return version;
        }

        private static byte[] Hash(string text) => SHA512.HashData(Encoding.UTF8.GetBytes(text));

        private static bool Same(byte[] a, byte[] b) => a != null && b != null && a.SequenceEqual(b);

        private static bool Equal(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        private UserRow FindUser(string loginName) => usersProperty.FirstOrDefault(u => Equal(u.LoginName, loginName));

        private UserRow NewUser(string loginName, string firstName, string lastName, string displayName, int userType, bool isActive)
        {
            UserRow user = new UserRow
            {
                UserId = usersProperty.Count == 0 ? 1 : usersProperty.Max(u => u.UserId) + 1,
                LoginName = loginName, FirstName = firstName, LastName = lastName, DisplayName = displayName,
                UserType = userType, IsActive = isActive,
                PasswordHash = Hash(loginName), PasswordSetOn = DateTime.Today,
                LastChanged = NextVersion()
            };
            usersProperty.Add(user);
            return user;
        }

        #endregion

        #region Login, logout, passwords and sessions

        private const int PairOk = 0, PairNotNumeric = 1, PairBroken = 2;

        /// <summary>
        /// The pair rule b = 511333 - (2a - 786); a and b are 0 where they are not numbers.
        /// </summary>
        private static int CheckPair(ProcedureCall call, string aName, string bName, out int a, out int b)
        {
            bool numeric = int.TryParse(call.Text(aName), out a) & int.TryParse(call.Text(bName), out b);
            if (!numeric)
                return PairNotNumeric;
            return b == 511333 - (2 * a - 786) ? PairOk : PairBroken;
        }

        private void GetLogin(ProcedureCall call)
        {
            int pair = CheckPair(call, "@LoginName", "@LU", out int a, out int b);
            UserRow user = FindUser(call.Text("@LoginId"));
            byte[] pw = call.Bytes("@PW");
            call.Value("@Password");
            call.Value("@Hash");
            bool same = call.Bit("@Same");

            int uid;
            if (pair == PairNotNumeric) uid = -4;
            else if (pair == PairBroken) uid = -3;
            else if (user == null) uid = -55;
            else if (!user.IsActive) uid = -54;
            else if (!Same(pw, user.PasswordHash)) uid = -53;
            else if (same) uid = -50;
            else if (user.SessionNo != null) uid = -51;
            else
            {
                uid = 1;
                user.SessionNo = ++lastSessionProperty;
                user.LoggedOn = DateTime.Now;
            }

            bool ok = uid == 1;
            call.Output("@LoginStatus", a);
            call.Output("@LoginLevel", b);
            call.Output("@LoginUID", uid);
            call.Output("@Days4Expiry", ok ? 90 - (DateTime.Today - user.PasswordSetOn.Date).Days : 0);
            call.Output("@SessionNo", ok ? user.SessionNo : 0);
            call.Output("@DisplayName", ok ? user.DisplayName : string.Empty);
            call.Output("@LogName", ok ? user.LoginName : string.Empty);
            call.Output("@UserId", ok ? user.UserId : 0);
        }

        private void GetLogoff(ProcedureCall call)
        {
            int pair = CheckPair(call, "@LoginName", "@LU", out int a, out int b);
            UserRow user = FindUser(call.Text("@LoginId"));
            call.Value("@Password");
            call.Value("@Hash");

            int uid;
            if (pair == PairNotNumeric) uid = -4;
            else if (pair == PairBroken) uid = -3;
            else if (user == null) uid = -2;
            else if (user.SessionNo == null) uid = -1;
            else
            {
                uid = 0;
                user.SessionNo = null;
                user.LoggedOn = null;
            }

            call.Output("@LoginStatus", a);
            call.Output("@LoginUID", uid);
            call.Output("@LoginLevel", b);
        }

        private void ChangePassword(ProcedureCall call)
        {
            int pair = CheckPair(call, "@LU", "@LogName", out int a, out int b);
            UserRow user = FindUser(call.Text("@LogId"));
            byte[] oldHash = call.Bytes("@PW");
            call.Value("@Password");
            call.Value("@Hash");
            byte[] newHash = call.Bytes("@Iid");
            call.Value("@ModifiedOn");
            call.Value("@ModifiedBy");

            int uid;
            if (pair == PairNotNumeric) uid = -6;
            else if (pair == PairBroken) uid = -5;
            else if (user == null) uid = -4;
            else if (!user.IsActive) uid = -3;
            else if (!Same(oldHash, user.PasswordHash)) uid = -2;
            else
            {
                uid = 0;
                user.PasswordHash = newHash;
                user.PasswordSetOn = DateTime.Today;
            }

            call.Output("@LStatus", a);
            call.Output("@LogUID", uid);
            call.Output("@LogLevel", b);
        }

        private void ResetPassword(ProcedureCall call)
        {
            int pair = CheckPair(call, "@LU", "@LogName", out int a, out int b);
            UserRow user = FindUser(call.Text("@LogId"));
            call.Value("@Password");
            call.Value("@Hash");
            call.Value("@ModifiedOn");
            call.Value("@ModifiedBy");

            int uid;
            if (pair == PairNotNumeric) uid = -6;
            else if (pair == PairBroken) uid = -5;
            else if (user == null) uid = -4;
            else if (user.SessionNo != null) uid = -3;
            else if (!user.IsActive) uid = -2;
            else
            {
                uid = 0;
                user.PasswordHash = Hash(user.LoginName);
                user.PasswordSetOn = DateTime.Today;
            }

            call.Output("@LStatus", a);
            call.Output("@LogUID", uid);
            call.Output("@LogLevel", b);
        }

        private void KillSession(ProcedureCall call)
        {
            UserRow user = FindUser(call.Text("@LoginName"));
            int errNo;
            if (user == null) errNo = -3;
            else if (!user.IsActive) errNo = -2;
            else if (user.SessionNo == null) errNo = -1;
            else
            {
                errNo = 0;
                user.SessionNo = null;
                user.LoggedOn = null;
            }
            call.Output("@ErrNo", errNo);
        }

        private void GetRunningSessions(ProcedureCall call)
        {
            ResultSet set = call.Rows(new Column("UserId", ColumnKind.Int), new Column("LoginName", ColumnKind.Text),
                new Column("DisplayName", ColumnKind.Text), new Column("IsActive", ColumnKind.Bit),
                new Column("SessionNo", ColumnKind.Int), new Column("LoggedOn", ColumnKind.DateTime));
            foreach (UserRow u in usersProperty.Where(u => u.SessionNo != null))
                set.Add(u.UserId, u.LoginName, u.DisplayName, u.IsActive, u.SessionNo, u.LoggedOn);
        }

        private void GetValidLogIn(ProcedureCall call)
        {
            UserRow user = FindUser(call.Text("@LoginName"));
            int sessionNo = call.Int("@SessionNo");
            call.Rows(new Column("ValidLogIn", ColumnKind.Bit)).Add(user != null && user.SessionNo == sessionNo);
        }

        private void GetSpecialAccess(ProcedureCall call, bool withPassword)
        {
            UserRow user = FindUser(call.Text("@SpecialAccessUser"));
            byte[] password = withPassword && call.Has("@SpecialAccessPwd") ? call.Bytes("@SpecialAccessPwd") : null;
            string type = call.Text("@SpecialAccessType");
            call.Value("@CtrlTxt");
            string form = call.Text("@Form");
            string block = call.Text("@Block");
            call.Value("@Pos");
            string column = call.Text("@Col");

            int retVal;
            if (user == null || (withPassword && !Same(password, user.PasswordHash)))
                retVal = -1;
            else
                retVal = grantsProperty.Any(g => Equal(g.User, user.LoginName) && Equal(g.Type, type) && Equal(g.Form, form)
                    && (Equal(type, "FORM") || Equal(g.Block, block))
                    && (!Equal(type, "COLUMN") || Equal(g.Column, column))) ? 1 : 0;
            call.Output("@RetVal", retVal);
        }

        #endregion

        #region Users

        private void GetUser(ProcedureCall call)
        {
            int userId = call.Int("@UserId");
            UserRow user = usersProperty.FirstOrDefault(u => u.UserId == userId);
            ResultSet users = call.Rows(new Column("UserId", ColumnKind.Int), new Column("LoginName", ColumnKind.Text),
                new Column("FirstName", ColumnKind.Text), new Column("LastName", ColumnKind.Text),
                new Column("DisplayName", ColumnKind.Text), new Column("UserType", ColumnKind.Int),
                new Column("IsActive", ColumnKind.Bit), new Column("LastChanged", ColumnKind.RowVersion));
            ResultSet roles = call.Rows(new Column("RoleId", ColumnKind.Int));
            if (user == null)
                return;
            users.Add(user.UserId, user.LoginName, user.FirstName, user.LastName, user.DisplayName, user.UserType, user.IsActive, user.LastChanged);
            foreach (int roleId in user.Roles.OrderBy(r => r))
                roles.Add(roleId);
        }

        private void InsertUser(ProcedureCall call)
        {
            string loginName = call.Text("@LoginName");
            string firstName = call.Text("@FirstName");
            string lastName = call.Text("@LastName");
            string displayName = call.Text("@DisplayName");
            bool isActive = call.Bit("@IsActive");
            int userType = call.Int("@UserType");
            call.Value("@CreatedOn");
            call.Value("@CreatedBy");

            call.Output("@LastChanged", null);
            if (string.IsNullOrWhiteSpace(loginName) || FindUser(loginName) != null)
                call.Output("@UserId", -2);
            else if (usersProperty.Count >= Seats)
                call.Output("@UserId", -1);
            else
            {
                UserRow user = NewUser(loginName, firstName, lastName, displayName, userType, isActive);
                call.Output("@UserId", user.UserId);
                call.Output("@LastChanged", user.LastChanged);
            }
        }

        private void UpdateUser(ProcedureCall call)
        {
            int userId = call.Int("@UserId");
            string firstName = call.Text("@FirstName");
            string lastName = call.Text("@LastName");
            string displayName = call.Text("@DisplayName");
            bool isActive = call.Bit("@IsActive");
            int userType = call.Int("@UserType");
            byte[] lastChanged = call.Bytes("@LastChanged");
            call.Value("@ModifiedOn");
            call.Value("@ModifiedBy");

            UserRow user = usersProperty.FirstOrDefault(u => u.UserId == userId);
            if (user == null || !Same(lastChanged, user.LastChanged))
                throw new SqlError(50000, Changed);
            user.FirstName = firstName;
            user.LastName = lastName;
            user.DisplayName = displayName;
            user.IsActive = isActive;
            user.UserType = userType;
            user.LastChanged = NextVersion();
            call.Output("@newLastChanged", user.LastChanged);
        }

        private void InsertUserRole(ProcedureCall call)
        {
            int userId = call.Int("@UserId");
            int roleId = call.Int("@RoleId");
            call.Value("@LoginName");
            UserRow user = usersProperty.FirstOrDefault(u => u.UserId == userId);
            if (user == null || !rolesProperty.Any(r => r.RoleId == roleId))
                throw new SqlError(547, "The INSERT statement conflicted with the FOREIGN KEY constraint.");
            user.Roles.Add(roleId);
        }

        private void GetUserList(ProcedureCall call)
        {
            string part = call.Text("@LoginName") ?? string.Empty;
            ResultSet set = call.Rows(new Column("UserId", ColumnKind.Int), new Column("LoginName", ColumnKind.Text));
            foreach (UserRow u in usersProperty.Where(u => u.LoginName.Contains(part, StringComparison.OrdinalIgnoreCase))
                .OrderBy(u => u.LoginName, StringComparer.OrdinalIgnoreCase))
                set.Add(u.UserId, u.LoginName);
        }

        #endregion

        #region Roles and menus

        private RoleRow FindRole(int roleId, byte[] lastChanged)
        {
            RoleRow role = rolesProperty.FirstOrDefault(r => r.RoleId == roleId);
            if (role == null || !Same(lastChanged, role.LastChanged))
                throw new SqlError(50000, Changed);
            return role;
        }

        private void GetRoles(ProcedureCall call)
        {
            call.Value("@LoginName");
            ResultSet set = call.Rows(new Column("RoleId", ColumnKind.Int), new Column("Name", ColumnKind.Text),
                new Column("Rank", ColumnKind.Int), new Column("RoleType", ColumnKind.Int), new Column("LastChanged", ColumnKind.RowVersion));
            foreach (RoleRow r in rolesProperty)
                set.Add(r.RoleId, r.Name, r.Rank, r.RoleType, r.LastChanged);
        }

        private void GetRoleList(ProcedureCall call)
        {
            call.Value("@LoginName");
            ResultSet set = call.Rows(new Column("RoleId", ColumnKind.Int), new Column("Name", ColumnKind.Text));
            foreach (RoleRow r in rolesProperty)
                set.Add(r.RoleId, r.Name);
        }

        private void GetRoleLevelList(ProcedureCall call)
        {
            ResultSet set = call.Rows(new Column("RoleLevelId", ColumnKind.Int), new Column("Descript", ColumnKind.Text));
            for (int i = 0; i < roleLevelsProperty.Length; i++)
                set.Add(i + 1, roleLevelsProperty[i]);
        }

        private void InsertRole(ProcedureCall call)
        {
            string name = call.Text("@Name");
            int roleType = call.Int("@RoleType");
            call.Value("@CreatedOn");
            call.Value("@CreatedBy");
            if (rolesProperty.Any(r => Equal(r.Name, name)))
                throw new SqlError(50000, $"The role name '{name}' is taken.");
            RoleRow role = new RoleRow
            {
                RoleId = rolesProperty.Max(r => r.RoleId) + 1,
                Name = name,
                RoleType = roleType,
                Rank = rolesProperty.Max(r => r.Rank) + 1,
                LastChanged = NextVersion()
            };
            rolesProperty.Add(role);
            call.Output("@RoleId", role.RoleId);
            call.Output("@Rank", role.Rank);
            call.Output("@LastChanged", role.LastChanged);
        }

        private void UpdateRole(ProcedureCall call)
        {
            int roleId = call.Int("@RoleId");
            string name = call.Text("@Name");
            int roleType = call.Int("@RoleType");
            byte[] lastChanged = call.Bytes("@LastChanged");
            call.Value("@ModifiedOn");
            call.Value("@ModifiedBy");
            RoleRow role = FindRole(roleId, lastChanged);
            role.Name = name;
            role.RoleType = roleType;
            role.LastChanged = NextVersion();
            call.Output("@newLastChanged", role.LastChanged);
        }

        private void DeleteRole(ProcedureCall call)
        {
            RoleRow role = FindRole(call.Int("@RoleId"), call.Bytes("@LastChanged"));
            rolesProperty.Remove(role);
            foreach (UserRow u in usersProperty)
                u.Roles.Remove(role.RoleId);
        }

        private void GetMenu(ProcedureCall call)
        {
            UserRow user = FindUser(call.Text("@LoginName"));
            ResultSet set = call.Rows(new Column("MenuID", ColumnKind.Text), new Column("MenuParentID", ColumnKind.Text),
                new Column("MenuTitle", ColumnKind.Text), new Column("LinkUrl", ColumnKind.Text),
                new Column("IsSubmenu", ColumnKind.Bit), new Column("Ord", ColumnKind.Int));
            if (user == null)
                return;
            foreach (MenuRow m in menusProperty.OrderBy(m => m.Ord))
                if (rolesProperty.Any(r => user.Roles.Contains(r.RoleId) && r.Menus.Contains(m.MenuId)))
                    set.Add(m.MenuId, m.ParentId, m.Title, m.LinkUrl, m.IsSubmenu, m.Ord);
        }

        private void GetMenuRole(ProcedureCall call)
        {
            call.Value("@LoginName");
            int roleId = call.Int("@RoleId");
            RoleRow role = rolesProperty.FirstOrDefault(r => r.RoleId == roleId);
            ResultSet set = call.Rows(new Column("MenuID", ColumnKind.Text), new Column("MenuParentID", ColumnKind.Text),
                new Column("MenuTitle", ColumnKind.Text), new Column("IsSubmenu", ColumnKind.Bit), new Column("IsActive", ColumnKind.Bit));
            foreach (MenuRow m in menusProperty.OrderBy(m => m.Ord))
                set.Add(m.MenuId, m.ParentId, m.Title, m.IsSubmenu, role != null && role.Menus.Contains(m.MenuId));
        }

        private void InsertMenuRole(ProcedureCall call)
        {
            string menuId = call.Text("@MenuID");
            int roleId = call.Int("@RoleId");
            call.Value("@CreatedBy");
            RoleRow role = rolesProperty.FirstOrDefault(r => r.RoleId == roleId);
            if (role == null || !menusProperty.Any(m => Equal(m.MenuId, menuId)))
                throw new SqlError(547, "The INSERT statement conflicted with the FOREIGN KEY constraint.");
            role.Menus.Add(menuId);
        }

        private void DeleteMenuRole(ProcedureCall call)
        {
            int roleId = call.Int("@RoleId");
            string menuId = call.Text("@MenuID");
            rolesProperty.FirstOrDefault(r => r.RoleId == roleId)?.Menus.Remove(menuId);
        }

        #endregion
    }
}
