// SQL Server stand-in for the Security library (not SQL Server): starts the TDS listener on
// 127.0.0.1:14330 and keeps it until Ctrl+C.
using System;
using System.Threading;

namespace SqlStandIn
{
    public static class Program
    {
        public static void Main()
        {
            using (TdsServer server = new TdsServer(TdsServer.DefaultPort))
            using (ManualResetEventSlim stop = new ManualResetEventSlim())
            {
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                server.Start();
                Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{TdsServer.DefaultPort} (Ctrl+C stops it)");
                stop.Wait();
            }
        }
    }
}
