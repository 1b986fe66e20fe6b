using System;


namespace CALLAREL.Common.Modules.Security.Library
{
    internal class Database : DatabaseAbstractBase
    {
        #region Connection String

        //< summary >
        //Gets the connection string for database
        //</ summary >
        internal static string ConnectionString
        {
            get
            {
                Database oDatabase = new Database();
                return oDatabase.ConnectionStringBase; 
            }

        }
        #endregion
    }
}
