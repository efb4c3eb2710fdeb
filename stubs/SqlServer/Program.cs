// Stand-in for SQL Server: listens on a loopback port for System.Data.SqlClient and keeps the data in SQLite.
// Usage: dotnet run --project stubs/SqlServer -- PORT DATABASE-FILE [--script FILE]
// The script (T-SQL, batches separated by GO lines) is run once, when the database file is new.
using System;
using System.IO;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn PORT DATABASE-FILE [--script FILE]");
                return 2;
            }
            int port = int.Parse(args[0]);
            string database = Path.GetFullPath(args[1]);
            string script = args.Length > 3 && args[2] == "--script" ? args[3] : null;
            if (script != null)
            {
                if (File.Exists(database))
                    Console.WriteLine("{0} exists; {1} not run again.", database, script);
                else
                {
                    try
                    {
                        using (Engine engine = new Engine(database))
                            engine.RunScript(File.ReadAllText(script));
                    }
                    catch (SqlError e)
                    {
                        File.Delete(database);
                        Console.Error.WriteLine("{0}: error {1}: {2}", script, e.Number, e.Message);
                        return 1;
                    }
                    Console.WriteLine("{0} run on {1}.", script, database);
                }
            }
            TdsServer server = new TdsServer(port, () => new Engine(database));
            server.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:{0}, data in {1}. Ctrl+C stops it.", server.Port, database);
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
