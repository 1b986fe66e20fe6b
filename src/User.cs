/*
 * Represents one user record as an editable business object backed by stored procedures. User
 * holds the fields and change tracking, UserFactory does the database work, and UserDto carries
 * field values between them in both directions. Loading runs one procedure that returns the user
 * row followed by its role rows, which UserRolesFactory turns into the role collection. Save
 * writes the user row first, through insert or update, and only then saves the roles, because each
 * role row is written with the user's id, which a new user gets only from the insert.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

namespace CALLAREL.Common.Modules.Security.Library
{
    public class User: BusinessBase{
        
        /// <summary>
        /// Database key, zero until the user is loaded or inserted. Its setter does not call
        /// PropertyHasChanged, so assigning an id alone does not mark the user changed.
        /// </summary>
        private int userId = 0;
        public int UserId{ 
                get { return userId; }
                set {        
                        if (userId != value){
                            userId = value;
                        }
                }
        }
        
        
        
        private string loginName;
        public string LoginName{
                 get { return loginName; }
                 set {
                        // A null assignment is ignored rather than clearing the value, and an
                        // equal value raises no change; the other string setters of this class
                        // follow the same rule.
                        if (value != null&&loginName != value){
                            loginName = value;
                            PropertyHasChanged();
                        }
                }
        }
        
        
        
        /// <summary>
        /// Password is not copied into the UserDto that Save builds, so setting it marks the object
        /// changed but this class never writes it.
        /// </summary>
        private string password;
        public string Password{
                 get { return password; }
                 set {
                        if (value != null &&password != value){
                            password = value;
                            PropertyHasChanged();
                        }
                }
        }
        
        
        
        private string firstname;
        public string Firstname {
                 get { return firstname; }
                 set {
                        if (value != null && firstname != value){
                            firstname = value;
                            PropertyHasChanged();
                        }
                }
        }
        
        
        
        private string lastname;
        public string Lastname{
                 get { return lastname; }
                 set {
                        if (value != null&& lastname != value){
                            lastname = value;
                            PropertyHasChanged();
                        }
                }
        }
       
      
        private string displayname;
        public string Displayname {
                 get { return displayname; }
                 set {
                        if (value != null && displayname != value){
                            displayname = value;
                            PropertyHasChanged();
                        }
                }
        }
        
        
       
        /// <summary>
        /// Holds a USERTYPES value as an int; a user from UserFactory.Create starts at LOCAL (3).
        /// </summary>
        private int userType = 0;
        public int UserType {
                 get { return userType; }
                 set {
                      
                        if (userType != value){
                             userType = value;
                             PropertyHasChanged();
                        }
                }
        }
        
        
        private string createdBy;
        public string CreatedBy {
                 get { return createdBy; }
                 set {
                        if (value != null && createdBy != value){
                            createdBy = value;
                            PropertyHasChanged();
                        }
                }
        }
        
        private string modifiedBy;
        public string ModifiedBy{
                 get { return modifiedBy; }
                 set {
                        if (value != null && modifiedBy != value){
                          modifiedBy = value;
                          PropertyHasChanged();
                        }
                }
        }
        
        
        
        private bool isActive = false;
        public bool IsActive{
             
                 get { return isActive; }
                 set {
                        if (isActive != value) {
                            isActive = value;
                            PropertyHasChanged();
                        }
                }
        }
        
        /// <summary>
        /// Created on first read, so RoleCollection never returns null; a new User yields an empty
        /// UserRoles.
        /// </summary>
        private UserRoles roles;
        
        public UserRoles RoleCollection {
            
            get { 
                if (roles == null)
                 roles = new UserRoles();
                return roles; }
            
            set {
                    // The comparison is by reference, so assigning a different collection instance
                    // counts as a change even when it holds the same roles.
                    if (roles != value){
                        roles = value;
                      PropertyHasChanged();
                    }
            }
        }
        
        /// <summary>
        /// Row version token returned by the insert and update procedures and sent back with the
        /// next update or delete. Its setter raises no change, so refreshing it after a save does
        /// not mark the user changed.
        /// </summary>
        private byte[] lastChanged = null;
        [Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] LastChanged {
            get { return lastChanged; }
            set {
                    if (lastChanged != value) {
				 		lastChanged = value;
				    }
                }
        }
        
        /// <summary>
        /// Builds a blank user through UserFactory.Create, so it starts active, of type LOCAL, with
        /// the given creator, and marked new.
        /// </summary>
        public static User NewUser(string createuser)
        {
            return new UserFactory().Create(createuser);
        }
        
        /// <summary>
        /// Returns null when the DTO is null. Fields are written straight to the backing fields,
        /// bypassing the setters, so copying them raises no change notifications, and the object
        /// keeps the new mark set by Create.
        /// </summary>
        public static User NewUser(UserDto userDto)
        {
           
            User user = null;
           if(userDto != null){
                user = new UserFactory().Create(userDto.CreatedBy);
                user.userId = userDto.UserId;
                user.loginName = userDto.LoginName;
                user.firstname= userDto.Firstname;
                user.lastname = userDto.Lastname;
                user.displayname = userDto.Displayname;
                user.userType = userDto.UserType;
                user.isActive = userDto.IsActive;
                // Create already set CreatedBy to this same value, so the setter sees no
                // difference and does nothing.
                user.CreatedBy = userDto.CreatedBy;
                user.lastChanged = userDto.LastChanged;
            }
            
            return user;
        }

        /// <summary>
        /// Loads by id; when no row matches, the returned user keeps its default values (id 0) but
        /// is still marked old.
        /// </summary>
        public static User GetUser(int userid)
        {
            UserFactory factory = new UserFactory();
            
            return factory.Fetch(userid);
        }
        

        /// <summary>
        /// Save Specific User
        /// </summary>
        public void Save()
        {
            
            
            // IsSavable is overridden below, so a user whose own fields are unchanged still gets
            // here when its roles have pending changes; the role save at the end then runs in
            // either case.
            if (IsSavable)
            {
                // The user row itself is written only when the object is new or has changed
                // fields.
                if (IsNew || IsDirty)
                { 
                    UserFactory helper = new UserFactory();
                    UserDto user = new UserDto{
                        UserId = this.UserId,
                        LoginName = this.LoginName,
                        Firstname = this.Firstname,
                        Lastname = this.Lastname,
                        Displayname = this.Displayname,
                        UserType = this.UserType,
                        IsActive = this.IsActive,
                        CreatedBy= this.CreatedBy,
                        ModifiedBy = this.ModifiedBy,
                        LastChanged = this.LastChanged
                    };
                    // Insert fills the DTO's UserId from the output parameter or throws for a
                    // non-positive id, so only a real id reaches UserId here, and the role rows
                    // saved below use it.
                    if (IsNew) {
                        helper.Insert(user);
                        UserId = user.UserId;
                    }
                    else{
                      
                        helper.Update(user);
                    }
                    // Both Insert and Update replace the DTO's LastChanged with the value from the
                    // database; copying it back lets the next update send the current version.
                    LastChanged = user.LastChanged;
                    // MarkOld runs only after a successful write; an exception from Insert or
                    // Update skips it and also skips the role save.
                    MarkOld();
                }

                // Roles are saved after the user row because each role row is written with UserId,
                // which a new user receives only from the insert above.
                UserRolesFactory roleFactory = new UserRolesFactory();
                roleFactory.Update(this);
            }
        }

        /// <summary>
        /// True when either the user itself or its role collection is savable; reading
        /// RoleCollection here creates an empty collection if none exists yet.
        /// </summary>
        public override bool IsSavable {
                get {
                    return base.IsSavable || RoleCollection.IsSavable;
                }
        }
        
        
    }
    
    
    /// <summary>
    /// Plain carrier between User and UserFactory. Insert and Update write the generated id and the
    /// new LastChanged back into it, and Save then reads them from it.
    /// </summary>
    public class UserDto{
         public int UserId {get; set;}
         public string LoginName{get; set;}
         public string Firstname{get; set;}
         public string Lastname{get; set;}
         public string Displayname{get; set;}
         public int UserType{get; set;}
         public bool IsActive{get; set;}
         public string CreatedBy{get; set;}
         public string ModifiedBy{get; set;}
         public byte[] LastChanged{get; set;}
    }
    
    
    /// <summary>
    /// Holds the database work for User; every method opens its own connection from
    /// Database.ConnectionString and calls one stored procedure.
    /// </summary>
    internal class UserFactory {

        
        /// <summary>
        /// Sets the values a new user starts with, active, USERTYPES.LOCAL (3) and the given
        /// creator, then marks it new.
        /// </summary>
        internal User Create(string createuser)
        {
            User obj = new User();
            obj.IsActive = true;
            obj.UserType = (int)USERTYPES.LOCAL;
            obj.CreatedBy = createuser;
            obj.MarkNew();
            return obj;
        }

        internal User Fetch(int userid) {
            
            User obj = new User();
            
          
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();
                
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "int_use.sp_r_getUser";
                    cmd.Parameters.AddWithValue("@UserId", userid);
                    
                    
                    // The procedure returns two result sets: first the user row, then the user's
                    // role rows.
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        
                            
                            // If no user row comes back, the fields keep their defaults, and the
                            // reader still moves on to the role set.
                            if (dr.Read())
                            {
                                obj.UserId = dr.GetInt32(dr.GetOrdinal("UserId"));
                                obj.LoginName = dr.GetString(dr.GetOrdinal("LoginName"));
                                obj.Firstname = dr.GetString(dr.GetOrdinal("FirstName"));
                                obj.Lastname= dr.GetString(dr.GetOrdinal("LastName"));
                                obj.Displayname = dr.GetString(dr.GetOrdinal("DisplayName"));
                                obj.UserType = dr.GetInt32(dr.GetOrdinal("UserType"));
                                obj.IsActive = dr.GetBoolean(dr.GetOrdinal("IsActive"));
                                // Read as raw bytes and kept for the next update or delete.
                                obj.LastChanged = dr.GetFieldValue<byte[]>(dr.GetOrdinal("LastChanged"));
                            }
                       
                        // NextResult moves the reader to the role rows so UserRolesFactory.Fetch
                        // can read them with its own Read loop.
                        dr.NextResult();//goes to Next Resultset
                        
                        // Assigned through the property, which calls PropertyHasChanged like the
                        // setters above; MarkOld below runs after all of these calls.
                        obj.RoleCollection = new UserRolesFactory().Fetch(dr);
                    }
                }
            }
            obj.MarkOld();
            return obj;
        }

        /// <summary>
        /// Inserts the user and reads back the generated id and row version from output parameters.
        /// CreatedOn comes from the local clock at call time, and ModifiedBy and Password are not
        /// sent. A non-positive id is a USERINSERTRESULTS code and becomes an exception whose
        /// message carries it; for example an id of -2 throws a message starting "Error : -2"
        /// followed by "Invalid login name.".
        /// </summary>
        internal void Insert(UserDto user){
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "int_use.sp_w_insUser";
                    cmd.Parameters.AddWithValue("@LoginName", user.LoginName);
                    cmd.Parameters.AddWithValue("@FirstName", user.Firstname);
                    cmd.Parameters.AddWithValue("@LastName", user.Lastname);
                    cmd.Parameters.AddWithValue("@DisplayName", user.Displayname);
                    cmd.Parameters.AddWithValue("@IsActive", user.IsActive);
                    cmd.Parameters.AddWithValue("@UserType", user.UserType);
                    cmd.Parameters.AddWithValue("@CreatedOn", System.DateTime.Now);
                    cmd.Parameters.AddWithValue("@CreatedBy", user.CreatedBy);
                    
                    // Both outputs are declared before execution so the procedure can fill them;
                    // SqlDbType.Timestamp maps to the SQL Server rowversion type.
                    SqlParameter param = new SqlParameter("@UserId", SqlDbType.Int);
                    param.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(param);
                    
                    param = new SqlParameter("@LastChanged", SqlDbType.Timestamp);
                    param.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(param);  
                    
                    cmd.ExecuteNonQuery();
                    
                    user.UserId = (int)cmd.Parameters["@UserId"].Value;
                    
                    // Only a positive id means the row was inserted, and the row version is read
                    // only in that case.
                    if(user.UserId>0)
                        user.LastChanged = (byte[])cmd.Parameters["@LastChanged"].Value;
                    else{
                            string errmsg = String.Empty;
                            
                            switch ((USERINSERTRESULTS)user.UserId){
                               case USERINSERTRESULTS.UserIns_UndefInedError:
                               errmsg = String.Format("Error : {0}\n\nUndefined Error.",user.UserId);
                               break;
                               case USERINSERTRESULTS.UserIns_MaxUserReached:
                               errmsg = String.Format("Error : {0}\n\nMaximum user exceeded.",user.UserId);
                               break;
                               case USERINSERTRESULTS.UserIns_InvalidLogName:
                               errmsg = String.Format("Error : {0}\n\nInvalid login name.",user.UserId);
                               break;
                               default:
                               errmsg = String.Format("Successfully saved !.",user.UserId);
                               break;
                           }
                            throw new Exception(errmsg);
                    }
                }
            }
        }

        internal void Update(UserDto user){
          
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "int_use.sp_w_updUser";
                    cmd.Parameters.AddWithValue("@UserId", user.UserId);
                    cmd.Parameters.AddWithValue("@FirstName", user.Firstname);
                    cmd.Parameters.AddWithValue("@LastName", user.Lastname);
                    cmd.Parameters.AddWithValue("@DisplayName", user.Displayname);
                    cmd.Parameters.AddWithValue("@IsActive", user.IsActive);
                    cmd.Parameters.AddWithValue("@UserType", user.UserType);
                    cmd.Parameters.AddWithValue("@LastChanged", user.LastChanged);
                    cmd.Parameters.AddWithValue("@ModifiedOn", System.DateTime.Now);
                    cmd.Parameters.AddWithValue("@ModifiedBy", user.ModifiedBy);
                    
                    SqlParameter param = new SqlParameter("@newLastChanged", SqlDbType.Timestamp);
                    param.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(param);
                    
                    cmd.ExecuteNonQuery();
                    
                    user.LastChanged = (byte[])cmd.Parameters["@newLastChanged"].Value;
                }
            }
        }


        /// <summary>
        /// Deletes by id, sending the current row version alongside it; nothing is read back.
        /// </summary>
        internal void Delete(UserDto user){
             
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "int_use.sp_d_delUser";
                    cmd.Parameters.AddWithValue("@UserId",user.UserId);
                    cmd.Parameters.AddWithValue("@LastChanged",user.LastChanged);
                    cmd.ExecuteNonQuery();
       
                }
            }
        }

    }
}
