/*
 * Holds one password-reset request and sends it to the database. NewResetPassword is the only way
 * to build one: the private constructor fills LU, LogName, Password and Hash from a
 * ResetPassAttrib. Save passes the whole object to ResetPasswordCommand, which writes LStatus,
 * LogUID and LogLevel back onto it from the procedure's outputs. Those three values are meaningful
 * only after Save returns.
 */
namespace CALLAREL.Common.Modules.Security.Library {
	public class ResetPassword : BusinessBase {
		#region Business Methods

		private readonly IResetPassAttrib _ResetPassAttrib;

		private string lognameProperty;

		private string logidProperty;
		private string luProperty;
		private byte[] passwordProperty;
		private byte[] hashProperty;
		private string ModifiedByProperty;
		private int lstatusProperty;
		private int loguidProperty;
		private int loglevelProperty;

		#region  Properties ..

		public string LogName {
			get { return lognameProperty; }
			internal set { lognameProperty = value; }
		}

		public string LogId {
			get { return logidProperty; }
			set { logidProperty = value; }
		}

		public string LU {
			get { return luProperty; }
			internal set { luProperty = value; }
		}

		public byte[] Password {
			get { return passwordProperty; }
			internal set { passwordProperty = value; }
		}

		public byte[] Hash {
			get { return hashProperty; }
			internal set { hashProperty = value; }
		}

		public string ModifiedBy {
			get { return ModifiedByProperty; }
			set { ModifiedByProperty = value; }
		}

		public int LStatus {
			get { return lstatusProperty; }
			internal set { lstatusProperty = value; }
		}

		public int LogUID {
			get { return loguidProperty; }
			internal set { loguidProperty = value; }
		}

		public int LogLevel {
			get { return loglevelProperty; }
			internal set { loglevelProperty = value; }
		}

		#endregion

		#endregion

		public static ResetPassword NewResetPassword() {
			return new(new ResetPassAttrib());
		}

		private ResetPassword(IResetPassAttrib resetPassAttrib) {
			_ResetPassAttrib = resetPassAttrib;

			// LogId starts as an empty string rather than null. Callers set it and ModifiedBy
			// through the public setters before calling Save.
			LogId = string.Empty;
			LU = _ResetPassAttrib.GetLUString();
			// LU must be set first, because LogName is computed from it.
			LogName = _ResetPassAttrib.GetLogNameString(LU);
			Password = _ResetPassAttrib.GetPasswordString();
			Hash = _ResetPassAttrib.GetHashString();
		}

		#region Persistance..

		public void Save() {
			ResetPasswordCommand resetPasswordCommand = new();
			resetPasswordCommand.Update(this);
		}

		#endregion

		#region Data Access

		public override bool IsSavable => base.IsSavable;

		#endregion
	}
}
