// Stand-in for SQL Server: what passes between the TDS front end (TdsServer) and the SQLite engine.
using System;
using System.Collections.Generic;

namespace SqlServerStandIn
{
    /// <summary>The SQL Server types the stand-in reads in parameters and writes in result sets.</summary>
    public enum SqlType { Int, TinyInt, SmallInt, BigInt, Bit, Float, Real, DateTime, NVarChar, VarChar, NChar, Char, NText, Text }

    /// <summary>One column of a result set. Size: characters for string types, -1 for max, ntext and text.</summary>
    public class Column
    {
        public string Name;
        public SqlType Type;
        public int Size;
    }

    /// <summary>
    /// One result set. Row values: null, int, long, byte, short, bool, double, float, DateTime or string,
    /// as the column's type holds them.
    /// </summary>
    public class ResultSet
    {
        public List<Column> Columns = new List<Column>();
        public List<object[]> Rows = new List<object[]>();
    }

    /// <summary>One parameter of an RPC call. Name with its '@' (empty when sent by position); Value null for NULL.</summary>
    public class Param
    {
        public string Name;
        public SqlType Type;
        public int Size;
        public object Value;
        public bool IsOutput;
    }

    /// <summary>An error that reaches the client as a TDS ERROR token (severity 16), so as a SqlException.</summary>
    public class SqlError : Exception
    {
        public int Number;
        public SqlError(int number, string message) : base(message) { Number = number; }
    }

    /// <summary>
    /// The engine of one client connection. Each call returns, in order, a ResultSet for every result set
    /// and an int for every statement that counts rows (insert, update, delete); it throws SqlError.
    /// </summary>
    public interface IEngine : IDisposable
    {
        /// <summary>Runs a T-SQL batch (a SQL Batch message).</summary>
        List<object> ExecuteBatch(string sql);

        /// <summary>Runs an RPC: sp_executesql (its @stmt, @params and the values) or a stored procedure.</summary>
        List<object> ExecuteRpc(string procName, IList<Param> parameters);
    }
}
