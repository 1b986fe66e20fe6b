/*
 * Serializable record of a logout's outcome: login name, status, UID, level and message. It has no
 * constructor that takes values, and every setter is internal. Only code in this assembly can fill
 * it; other callers can only read it.
 */
#region

using System;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	[Serializable]
	public class LogoutResult {
		private string loginNameProperty;

		private int loginstatusProperty;

		private int loginuidProperty;

		private string logoutStatusMsgProperty;

		private int loginlevelProperty;

		public string LoginName {
			get { return loginNameProperty; }
			internal set { loginNameProperty = value; }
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
		/// Gets the login status level.
		/// </summary>
		/// <value>The login status level.</value>
		public int LoginLevel {
			get { return loginlevelProperty; }
			internal set { loginlevelProperty = value; }
		}

		public string LogoutMsg {
			get { return logoutStatusMsgProperty; }
			internal set { logoutStatusMsgProperty = value; }
		}
	}
}
