/*
 * Hashes a string with SHA-512 over its UTF-8 bytes and returns the 64-byte digest; the array
 * allocated first is replaced by ComputeHash's result, and a null string throws.
 */
using System.Text;
using System.Security.Cryptography;

namespace CALLAREL.Common.Modules.Security.Library
{
    public static class CALLARELHashManager
    {
        public static byte[] GetSHA512Hash(string strVal)
        {
            byte[] convertedVal = System.Text.Encoding.UTF8.GetBytes(strVal);
            byte[] hash = new byte[64];// 512 bits is equal to 64 bytes
            using (SHA512 sha = new SHA512Managed())
            {
                hash = sha.ComputeHash(convertedVal);
            }
            return hash;
        }
    }
}
