// Part of the stand-in for the Jet/ACE OLE DB provider (System.Data.OleDb), used off Windows:
// a connection to the database file that the connection string's Data Source names, kept in SQLite.
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>A connection to the file named by Data Source; Provider and the other keys are ignored.</summary>
    public sealed class OleDbConnection : DbConnection
    {
        private string connectionString;
        internal readonly SqliteConnection Sqlite = new SqliteConnection();

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                DbConnectionStringBuilder keys = new DbConnectionStringBuilder { ConnectionString = value };
                object path;
                if (!keys.TryGetValue("Data Source", out path))
                    throw new ArgumentException("The connection string names no Data Source.");
                Sqlite.ConnectionString = new SqliteConnectionStringBuilder { DataSource = path.ToString(), Pooling = false }.ToString();
                connectionString = value;
            }
        }

        public override ConnectionState State
        {
            get { return Sqlite.State; }
        }

        public override void Open()
        {
            Sqlite.Open();
        }

        public override void Close()
        {
            Sqlite.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Sqlite.Dispose();
            base.Dispose(disposing);
        }

        public override string Database { get { return ""; } }
        public override string DataSource { get { return Sqlite.DataSource; } }
        public override string ServerVersion { get { throw new NotSupportedException(); } }
        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException(); }
        protected override DbCommand CreateDbCommand() { throw new NotSupportedException(); }
    }
}
