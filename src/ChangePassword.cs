/*
 * Holds a password-change request: the old, new and retyped passwords, hashes of the old and new
 * ones, and the LU, LogName and fixed byte values taken from an IChangePassAttrib. Save validates
 * the fields. If they pass, it hands the object to ChangePasswordCommand, which writes the
 * procedure's outputs back onto this same object. Otherwise Save returns a separate object
 * carrying a failure code.
 */
using System;
using CALLAREL.Common.Modules.Security.Library;

namespace CALLAREL.Common.Modules.Security.Library
{
    public class ChangePassword : BusinessBase
    {  
        /// <summary>
        /// Source of LU, LogName, Password and Hash. It is read only inside the constructors.
        /// </summary>
        private readonly IChangePassAttrib _ChangePassAttrib;

        #region Custom Properties

        //Input fields
        private string oldPassProperty;     //Old password
        private string createPassProperty;  //New password
        private string reenterPassProperty; //Retype password
        //Fields for passing to SP
        private string lognameProperty;     //Login name
        private string logidProperty;       //Login Id
        private string luProperty;          //LU
        //SP input parameters
        private byte[] pwProperty;          //Hashed old password (oldPassProperty)
        private byte[] passwordProperty;    //Static password
        private byte[] hashProperty;        //Static hash
        private byte[] iidProperty;         //Hashed new password (createPassProperty)
        private string ModifiedByProperty = null!;  //Modified By
        //SP return values
        private int lstatusProperty;        //Local status
        private int loguidProperty;         //Log user unique ID
        private int loglevelProperty;       //Log user level to see what functions they have access to
        #endregion

        #region Public Member Properties

        //Input fields

        public string OldPass
        {
            get { return oldPassProperty; }
            set
            {
                // Null and unchanged values are ignored, so repeating an assignment neither
                // rehashes nor marks the object dirty. Otherwise PW is recomputed through
                // CALLARELHashManager.GetSHA512Hash, which keeps it matched to the stored old
                // password.
                if (value != null && oldPassProperty != value)
                {
                    oldPassProperty = value;

                    PW = CALLARELHashManager.GetSHA512Hash(oldPassProperty);

                    PropertyHasChanged();
                }
            }
        }


        public string CreatePass
        {
            get { return createPassProperty; }
            set
            {
                if (value != null && createPassProperty != value)
                {
                    createPassProperty = value;

                    // Iid tracks the new password the same way PW tracks the old one.
                    Iid = CALLARELHashManager.GetSHA512Hash(createPassProperty);

                    PropertyHasChanged();
                }
            }
        }


        /// <summary>
        /// No hash is kept for the retyped password. It is only compared with CreatePass in
        /// ValidateFields.
        /// </summary>
        public string ReenterPass 
        {
            get { return reenterPassProperty; }
            set
            {
                if (value != null && reenterPassProperty != value)
                {
                    reenterPassProperty = value;

                    PropertyHasChanged();
                }
            }
        }

        //Fields for passing to DAL
        public string LogName
        {
            get { return lognameProperty; }
            // The internal setters mean these values come from the constructors or from the
            // command classes, never from callers outside the assembly.
            internal set { lognameProperty = value; }
        }

        public string LogId
        {
            get { return logidProperty; }
            set { logidProperty = value; }
        }

        public string LU
        {
            get { return luProperty; }
            internal set { luProperty = value; }
        }


        //SP input parameters
        public byte[] PW
        {
            get { return pwProperty; }
            internal set { pwProperty = value; }
        }

        public byte[] Password
        {
            get { return passwordProperty; }
            internal set { passwordProperty = value; }
        }

        public byte[] Hash
        {
            get { return hashProperty; }
            internal set { hashProperty = value; }
        }

        public byte[] Iid
        {
            get { return iidProperty; }
            internal set { iidProperty = value; }
        }

        public string ModifiedBy
        {
            get { return ModifiedByProperty; }
            set { ModifiedByProperty = value; }
        }

        //SP return values
        public int LStatus
        {
            get { return lstatusProperty; }
            // LStatus, LogUID and LogLevel are filled from the procedure's output parameters when
            // ChangePasswordCommand.Update runs.
            internal set { lstatusProperty = value; }
        }

        public int LogUID
        {
            get { return loguidProperty; }
            internal set { loguidProperty = value; }
        }

        public int LogLevel
        {
            get { return loglevelProperty; }
            internal set { loglevelProperty = value; }
        }
        #endregion
        

        #region Validation

        private bool ValidateFields()
        {
            // Passes only when all three passwords are non-empty, the new password equals the
            // retyped one, and it differs from ModifiedBy. With ModifiedBy "u", new "abc" and
            // retyped "abc", it passes. A new password of "u" fails.
            if (oldPassProperty.Length > 0 && createPassProperty.Length > 0 && reenterPassProperty.Length > 0)
                if (createPassProperty == reenterPassProperty && createPassProperty != ModifiedByProperty)
                    return true;
            return false;
        }
        #endregion 

        #region Factory Methods

        public static ChangePassword NewChangePassword()
        {
            // Uses the default ChangePassAttrib. All password fields start empty, so
            // ValidateFields fails until they are set.
            return new ChangePassword(new ChangePassAttrib());
        }

        public ChangePassword(IChangePassAttrib changePassAttrib)
        {
            _ChangePassAttrib = changePassAttrib;
            oldPassProperty = String.Empty;
            createPassProperty = String.Empty;
            reenterPassProperty = String.Empty;

            LogId = String.Empty;

            LU = _ChangePassAttrib.GetLUString();
            LogName = _ChangePassAttrib.GetLogNameString(LU);

            Password = _ChangePassAttrib.GetPasswordString();
            Hash = _ChangePassAttrib.GetHashString();
        }

        public ChangePassword(IChangePassAttrib changePassAttrib, string oldpass, string newpass, string reentpass, string username)
        {
            _ChangePassAttrib = changePassAttrib;
            // Assigning through the properties, not the fields, makes the setters compute PW and
            // Iid and mark the object dirty.
            OldPass = oldpass;
            CreatePass = newpass;
            ReenterPass = reentpass;
            LogId = username;
            // The user name also becomes ModifiedBy, which ValidateFields uses to reject a new
            // password equal to it.
            ModifiedBy = username;

            // LU must be set before LogName, because LogName is computed from it.
            LU = _ChangePassAttrib.GetLUString();
            LogName = _ChangePassAttrib.GetLogNameString(LU);

            Password = _ChangePassAttrib.GetPasswordString();
            Hash = _ChangePassAttrib.GetHashString();
        }
        #endregion

        #region Save
        
        public ChangePassword Save()
        {
            if (ValidateFields())
            {
                // Update runs the stored procedure and copies its three outputs onto this
                // instance, which is then returned.
                ChangePasswordCommand changePasswordCmd = new ChangePasswordCommand();
                changePasswordCmd.Update(this);
                return this;
            }
            else
            {
                // When validation fails, no database call is made. The caller gets a fresh object
                // whose LogUID holds the Chng_Invalid_2 code, and this instance is left unchanged.
                ChangePassword chngpass = new ChangePassword(new ChangePassAttrib());
                chngpass.LogUID = (int)CHNGPASSRESULTS.Chng_Invalid_2;
                return chngpass;
            }
        }
        #endregion

        #region IsSavable

        public override bool IsSavable
        {
            get
            {
                // Savable only when validation passes and the base class reports the object dirty.
                return ValidateFields() && base.IsSavable;
            }
        }

        #endregion

    }
}
