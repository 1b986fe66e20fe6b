/*
 * Mutable holder of the four connection settings, whose values DatabaseAbstractBase decrypts when
 * it builds a connection string.
 */
namespace CALLAREL.Common.Modules.Security.Library
{
    public class DatabaseSettings : IDatabaseSettings
    {
        public string VerToken { get; set; } = null!;
        public string VerPrivate { get; set; } = null!;
        public string VerCat { get; set; } = null!;
        public string VerBase { get; set; } = null!;
    }
}
