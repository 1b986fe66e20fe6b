using System;


namespace CALLAREL.Common.Modules.Security.Library
{
    internal class Database : DatabaseAbstractBase
    {
        internal Database()
        { }

        /// <summary>
        /// Keeps the settings for every later connection string
        /// </summary>
        internal Database(IDatabaseSettings databaseSettings) : base(databaseSettings)
        { }

        #region Connection String

        /// <summary>
        /// Gets the connection string for database
        /// </summary>
        internal static string ConnectionString
        {
            get
            {
                // The parameterless instance only reads the static settings stored by an earlier
                // Database(IDatabaseSettings) call. Without that call this returns null.
                return new Database().ConnectionStringBase;
            }

        }
        #endregion
    }
}
