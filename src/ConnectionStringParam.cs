/*
 * Read-only carrier of the four settings. InitialSetup serializes it to a JObject, so renaming a
 * property changes the key SetConnectionString looks up.
 */
namespace CALLAREL.Common.Modules.Security.Library
{
    public class ConnectionStringParam
    {
        private string _VerToken;
        private string _VerPrivate;
        private string _VerCat;
        private string _VerBase;

        public ConnectionStringParam(string verToken, string verPrivate, string verCat, string verBase)
        {
            _VerToken = verToken;
            _VerPrivate = verPrivate;
            _VerCat = verCat;
            _VerBase = verBase;
        }

        public string VerToken => _VerToken;

        public string VerPrivate => _VerPrivate;

        public string VerCat => _VerCat;

        public string VerBase => _VerBase;
    }
}
