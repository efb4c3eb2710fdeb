using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using SqlServerStandIn;
using Xunit;

namespace Obsalia.DataHelper.Tests
{
    /// <summary>Starts the SQL Server stand-in on the port SqlConn names, over a new database made from the schema.</summary>
    public class StandIn : IDisposable
    {
        private readonly TdsServer server;

        public StandIn()
        {
            string source = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["SqlConn"].ConnectionString).DataSource;
            string database = Path.Combine(AppContext.BaseDirectory, "obsalia-tests.db");
            File.Delete(database);
            using (Engine engine = new Engine(database))
                engine.RunScript(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "obsalia.sql")));
            server = new TdsServer(int.Parse(source.Substring(source.IndexOf(',') + 1)), () => new Engine(database));
            server.Start();
        }

        public void Dispose()
        {
            SqlConnection.ClearAllPools();
            server.Stop();
        }
    }

    [CollectionDefinition("SqlServer")]
    public class SqlServerCollection : ICollectionFixture<StandIn>
    {
    }
}

namespace Obsalia.DataHelper.Tests
{
    public static class Data
    {
        public static readonly DateTime Now = new DateTime(2024, 5, 6, 7, 8, 9);

        /// <summary>Sets every DateTime property to Now (SQL Server's datetime starts in 1753).</summary>
        public static T Dated<T>(T model)
        {
            foreach (var p in typeof(T).GetProperties())
                if (p.PropertyType == typeof(DateTime)) p.SetValue(model, Now);
            return model;
        }

        /// <summary>Reads every row of a reader, then closes it.</summary>
        public static System.Collections.Generic.List<T> Rows<T>(SqlDataReader dr, Func<SqlDataReader, T> read)
        {
            var list = new System.Collections.Generic.List<T>();
            using (dr)
                while (dr.Read()) list.Add(read(dr));
            return list;
        }
    }
}
