using System;
using SqlStandIn;
using Xunit;

// The library keeps its connection settings in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CALLAREL.Common.Modules.Security.Library.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in once and configures the library from appsettings.json.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        public StandInFixture()
        {
            Server.Start();
            new InitialSetup("/appsettings.json");
        }

        public TdsServer Server { get; } = new TdsServer(TdsServer.DefaultPort);

        public void Dispose() => Server.Dispose();
    }

    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandInFixture> { }

    /// <summary>
    /// Each test starts from the stand-in's seed data.
    /// </summary>
    [Collection("StandIn")]
    public abstract class StandInTests
    {
        protected const string NewPassword = "S3cret!x";

        protected StandInTests(StandInFixture standIn)
        {
            standIn.Server.Reset();
        }

        protected static LoginResult Login(string user, string password)
        {
            return new CALLARELMembership().LoginUser(user, CALLARELHashManager.GetSHA512Hash(password), user == password);
        }

        /// <summary>
        /// The seed password of admin is its login name, which logs in only as a first-time login.
        /// </summary>
        protected static ChangePassword ChangeAdminPassword()
        {
            return new ChangePassword(new ChangePassAttrib(), "admin", NewPassword, NewPassword, "admin").Save();
        }
    }
}
