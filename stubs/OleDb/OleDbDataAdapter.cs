// Part of the stand-in for the Jet/ACE OLE DB provider (System.Data.OleDb), used off Windows:
// the data adapter (Fill comes from DbDataAdapter) and the provider's exception.
using System;
using System.Data.Common;

namespace System.Data.OleDb
{
    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }
    }

    /// <summary>An error from the database, or SQL the stand-in cannot run.</summary>
    public sealed class OleDbException : DbException
    {
        internal OleDbException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
