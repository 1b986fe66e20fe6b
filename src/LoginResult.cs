/*
 * Carries the outcome of a login as a serializable value: identity, session number, status code,
 * level, days to expiry, message and roles. Most setters are internal, so only this library fills
 * the object, either through the nine-argument constructor or property by property. Roles alone is
 * publicly settable, and LoginId can only be set inside the class. CheckLoginStatusLevel ties
 * LoginLevel to LoginStatus through the arithmetic in ValueLoginStatusLevel.
 */
#region

using System;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	[Serializable]
	public class LoginResult {
		private int days4ExpiryProperty;

		private string displayNameProperty;

		private int loginlevelProperty;

		private string loginidProperty;

		private string loginStatusMsgProperty;

		private int loginstatusProperty;

		private int loginuidProperty;

		private string logNameProperty;

		private string[] RolesProperty;

		private int sessionNoProperty;

		private int useridProperty;

		public LoginResult() { }

		public LoginResult(
			int LoginUID, int Days4Expiry, int LoginStatus, int LoginLevel, int SessionNo,
			string DisplayName, string LogName, int UserId, string LoginStatusMsg) {
			this.LoginUID = LoginUID;
			this.Days4Expiry = Days4Expiry;
			this.LoginStatus = LoginStatus;
			this.LoginLevel = LoginLevel;
			this.SessionNo = SessionNo;
			this.DisplayName = DisplayName;
			this.LogName = LogName;
			this.UserId = UserId;
			// The constructor's LoginStatusMsg argument is stored in LoginMsg; LoginId and Roles
			// stay null after construction.
			LoginMsg = LoginStatusMsg;
		}

		public string LoginId {
			get { return loginidProperty; }
			private set { loginidProperty = value; }
		}

		public string DisplayName {
			get { return displayNameProperty; }
			internal set { displayNameProperty = value; }
		}

		public string LogName {
			get { return logNameProperty; }
			internal set { logNameProperty = value; }
		}

		public int SessionNo {
			get { return sessionNoProperty; }
			internal set { sessionNoProperty = value; }
		}

		public int Days4Expiry {
			get { return days4ExpiryProperty; }
			internal set { days4ExpiryProperty = value; }
		}

		public int LoginStatus {
			get { return loginstatusProperty; }
			internal set { loginstatusProperty = value; }
		}

		public int LoginUID {
			get { return loginuidProperty; }
			internal set { loginuidProperty = value; }
		}

		/// <summary>
		/// Compares LoginUID, not LoginStatus, with the enum member cast to int.
		/// </summary>
		public bool IsAuthenticated => (int)LOGINRESULTS.Login_Successfull == LoginUID;


		/// <summary>
		/// Gets the login level.
		/// </summary>
		/// <value>The login status level.</value>
		public int LoginLevel {
			get { return loginlevelProperty; }
			internal set { loginlevelProperty = value; }
		}

		public int UserId {
			get { return useridProperty; }
			internal set { useridProperty = value; }
		}

		public string LoginMsg {
			get { return loginStatusMsgProperty; }
			internal set { loginStatusMsgProperty = value; }
		}

		public string[] Roles {
			get { return RolesProperty; }
			set { RolesProperty = value; }
		}

		/// <summary>
		/// Checks the login status level.
		/// </summary>
		/// <returns><c>true</c>, if login status level is valid, <c>false</c> otherwise.</returns>
		public bool CheckLoginStatusLevel() {
			// True only when LoginLevel equals the value derived from the current LoginStatus, so
			// both must be set before this is called.
			return LoginLevel == ValueLoginStatusLevel;
		}

		/// <summary>
		/// Uses the same arithmetic as LoginSettingParams.GetLUString and
		/// ResetPassAttrib.GetLogNameString. For LoginStatus 185184: 2 * 185184 - 786 = 369582, and
		/// 511333 - 369582 = 141751. A very large LoginStatus wraps around in unchecked int
		/// arithmetic.
		/// </summary>
		public int ValueLoginStatusLevel => 511333 - (2 * LoginStatus - 786);
	}
}
