/*
 * Supplies the starting values of a new ResetPassword: a clock-derived LU, a login name computed
 * from that LU and two fixed UTF-8 byte arrays.
 */
#region

using System;
using System.Text;

#endregion

namespace CALLAREL.Common.Modules.Security.Library {
	[Serializable]
	public class ResetPassAttrib : IResetPassAttrib {
		public byte[] GetPasswordString() {
			return Encoding.UTF8.GetBytes("PASSWORD_PLACEHOLDER");
		}

		public byte[] GetHashString() {
			return Encoding.UTF8.GetBytes("HASH_PLACEHOLDER");
		}

		public string GetLUString() {
			decimal lu =
				Math.Floor(
					(Convert.ToDecimal(DateTime.Now.Second) / new decimal(600, 0, 0, false, 1) + 1) * 123456);
			return lu.ToString();
		}

		public string GetLogNameString(string lu) {
			// int.Parse throws on a non-numeric lu. For lu 185184 the result is 141751, from the
			// same formula as LoginResult.ValueLoginStatusLevel.
			string loginName = (511333 - (2 * int.Parse(lu) - 786)).ToString();
			return loginName;
		}
	}
}
