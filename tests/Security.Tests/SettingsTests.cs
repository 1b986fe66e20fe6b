/*
 * Checks that both ways of configuring the library, from a JSON file path or from an
 * IConfiguration, leave Database.ConnectionString naming the same server, catalog and user. The
 * parsed fields are compared one by one rather than the whole string, so key order or extra
 * settings in the string do not affect the result.
 */
using System.Data.SqlClient;
using System.IO;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace CALLAREL.Common.Modules.Security.Library.Tests
{
    public class SettingsTests
    {
        private static void AssertStandInConnection()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(Database.ConnectionString);
            Assert.Equal("127.0.0.1,14330", builder.DataSource);
            Assert.Equal("SecurityDb", builder.InitialCatalog);
            Assert.Equal("security", builder.UserID);
        }

        [Fact]
        public void JsonFileSetupGivesTheDecryptedConnectionString()
        {
            new InitialSetup("/appsettings.json");
            AssertStandInConnection();
        }

        [Fact]
        public void ConfigurationSetupGivesTheDecryptedConnectionString()
        {
            // The file is read from the current directory, which must hold appsettings.json.
            IConfiguration configuration = new ConfigurationBuilder()
                .SetBasePath(Directory.GetCurrentDirectory())
                .AddJsonFile("appsettings.json")
                .Build();
            new InitialSetup(configuration);
            AssertStandInConnection();
        }
    }
}
