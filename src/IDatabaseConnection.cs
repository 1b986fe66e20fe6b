/*
 * Implemented by DatabaseAbstractBase. Its static ConnectionString belongs to the interface type
 * itself, not to implementers.
 */
namespace CALLAREL.Common.Modules.Security.Library
{
    public interface IDatabaseConnection
    {
        public static string ConnectionString { get; }
    }
}
