/*
 * Takes a clock-derived number once at construction and exposes it, a value derived from it and
 * two fixed UTF-8 byte arrays through ILoginSettingParams.
 */
#region

using System;
using System.Text;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	public class LoginSettingParams : ILoginSettingParams {
		private readonly string _loginName;

		public LoginSettingParams() { _loginName = GetLoginnameString(); }

		/// <summary>
		/// Each call reads the clock again, so the result can differ from the cached _loginName
		/// that GetLUString uses.
		/// </summary>
		public string GetLoginnameString() {
			// The decimal constant is 600 at scale 1, that is 60.0. At second 30, (30 / 60.0 + 1)
			// * 123456 = 185184.
			return Math.Floor((Convert.ToDecimal(DateTime.Now.Second) / new decimal(600, 0, 0, false, 1) + 1) * 123456)
				.ToString();
		}

		public string GetLUString() { return (511333 - (2 * int.Parse(_loginName) - 786)).ToString(); }

		public byte[] GetPasswordString() {
			return Encoding.UTF8.GetBytes("PASSWORD_PLACEHOLDER");
		}

		public byte[] GetHashString() {
			return Encoding.UTF8.GetBytes("HASH_PLACEHOLDER");
		}
	}
}
