// Part of the stand-in for the Jet/ACE OLE DB provider (System.Data.OleDb), used off Windows:
// the reader, which hands on the rows of the SQLite reader beneath it.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>Closing it closes the connection when the command ran with CommandBehavior.CloseConnection.</summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqliteDataReader dr;

        internal OleDbDataReader(SqliteDataReader dr)
        {
            this.dr = dr;
        }

        public override void Close() { dr.Close(); }
        public override bool Read() { return dr.Read(); }
        public override bool NextResult() { return dr.NextResult(); }
        public override DataTable GetSchemaTable() { return dr.GetSchemaTable(); }
        public override int Depth { get { return dr.Depth; } }
        public override int FieldCount { get { return dr.FieldCount; } }
        public override bool HasRows { get { return dr.HasRows; } }
        public override bool IsClosed { get { return dr.IsClosed; } }
        public override int RecordsAffected { get { return dr.RecordsAffected; } }
        public override object this[int ordinal] { get { return dr[ordinal]; } }
        public override object this[string name] { get { return dr[name]; } }
        public override string GetName(int ordinal) { return dr.GetName(ordinal); }
        public override int GetOrdinal(string name) { return dr.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return dr.GetDataTypeName(ordinal); }
        public override Type GetFieldType(int ordinal) { return dr.GetFieldType(ordinal); }
        /// <summary>
        /// Values come as SQLite stores them (long, double, string or byte[]), so an integer column
        /// gives a long where the Jet provider gives an int, and a date stored as text comes back
        /// as a string rather than a DateTime.
        /// </summary>
        public override object GetValue(int ordinal) { return dr.GetValue(ordinal); }
        public override int GetValues(object[] values) { return dr.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return dr.IsDBNull(ordinal); }
        public override bool GetBoolean(int ordinal) { return dr.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return dr.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return dr.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return dr.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return dr.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override DateTime GetDateTime(int ordinal) { return dr.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return dr.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return dr.GetDouble(ordinal); }
        public override float GetFloat(int ordinal) { return dr.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return dr.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return dr.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return dr.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return dr.GetInt64(ordinal); }
        public override string GetString(int ordinal) { return dr.GetString(ordinal); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
    }
}
