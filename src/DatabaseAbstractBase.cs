/*
 * Builds a SQL Server connection string from four settings, decrypting them on every request. The
 * settings and builder are static. Any constructor that receives settings replaces them for all
 * instances, and the parameterless constructor reads whatever was stored last. InitialSetup stores
 * them by constructing a Database with settings.
 */
using System.Data.SqlClient;

namespace CALLAREL.Common.Modules.Security.Library
{
    public abstract class DatabaseAbstractBase : IDatabaseConnection
    {
        #region Database access
        /// <summary>
        /// Shared by all instances and threads. GetConnectionString locks on it while rewriting its
        /// four properties.
        /// </summary>
        private static SqlConnectionStringBuilder _builder = null!;
        private static IDatabaseSettings _databaseSettings = null!;

        protected DatabaseAbstractBase()
        { }

        protected DatabaseAbstractBase(IDatabaseSettings databaseSettings)
        {
            _databaseSettings = databaseSettings;
            _builder = new SqlConnectionStringBuilder();
        }

        /// <summary>
        /// Reads the same four keys from the appSettings section of the configuration.
        /// </summary>
        protected DatabaseAbstractBase(Microsoft.Extensions.Configuration.IConfiguration configuration)
        {
            _databaseSettings = new DatabaseSettings
            {
                VerBase = configuration["appSettings:VerBase"],
                VerCat = configuration["appSettings:VerCat"],
                VerPrivate = configuration["appSettings:VerPrivate"],
                VerToken = configuration["appSettings:VerToken"]
            };

            _builder = new SqlConnectionStringBuilder();
        }

        protected string ConnectionStringBase 
        {
            get { return GetConnectionString(); }
        }

        #region Private Methods

        private string GetConnectionString()
        {
            // Until a constructor that takes settings has run, both statics are null and the
            // result is null.
            if (_builder != null && _databaseSettings != null)
            {
                lock (_builder)
                {
                    // Each value passes through CALLARELDecrypt.GetDecrypt on every call. Nothing
                    // decrypted is cached.
                    _builder.DataSource = CALLARELDecrypt.GetDecrypt(_databaseSettings.VerBase);
                    _builder.InitialCatalog = CALLARELDecrypt.GetDecrypt(_databaseSettings.VerCat);
                    _builder.UserID = CALLARELDecrypt.GetDecrypt(_databaseSettings.VerToken);
                    _builder.Password = CALLARELDecrypt.GetDecrypt(_databaseSettings.VerPrivate);
                    return _builder.ConnectionString;
                }
            }
            else
                return null!;
        }

        #endregion
        #endregion
    }
}
