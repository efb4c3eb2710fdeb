// Part of the stand-in for the Jet/ACE OLE DB provider (System.Data.OleDb), used off Windows:
// parameters, which OLE DB binds by position, not by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace System.Data.OleDb
{
    /// <summary>The parameter types the project uses, with the values OLE DB gives them.</summary>
    public enum OleDbType
    {
        Integer = 3,
        VarChar = 200,
        VarWChar = 202
    }

    public sealed class OleDbParameter : DbParameter
    {
        public OleDbParameter(string name, OleDbType dataType)
        {
            ParameterName = name;
            OleDbType = dataType;
        }

        public OleDbParameter(string name, OleDbType dataType, int size) : this(name, dataType)
        {
            Size = size;
        }

        /// <summary>The type comes from the value, as the provider infers it: Integer for an int, else VarWChar.</summary>
        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
            // Any value but an int, a DateTime or a double included, is typed VarWChar here and
            // sent as invariant text, where the provider infers DBTimeStamp, Double and so on.
            OleDbType = value is int ? OleDbType.Integer : OleDbType.VarWChar;
        }

        public OleDbType OleDbType { get; set; }
        public override object Value { get; set; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        /// <summary>
        /// DbType is not tied to OleDbType here; in the provider, setting one updates the other.
        /// </summary>
        public override DbType DbType { get; set; }
        public override bool IsNullable { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        /// <summary>
        /// Does nothing here; the provider's makes the type be inferred from Value again.
        /// </summary>
        public override void ResetDbType() { }

        /// <summary>The value converted to the parameter's type, as the provider sends it.</summary>
        internal object Bound
        {
            get
            {
                if (Value == null || Value == DBNull.Value)
                    return DBNull.Value;
                if (OleDbType == OleDbType.Integer)
                    return Convert.ToInt32(Value, CultureInfo.InvariantCulture);
                return Convert.ToString(Value, CultureInfo.InvariantCulture);
            }
        }
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> items = new List<OleDbParameter>();

        public override int Add(object value) { items.Add((OleDbParameter)value); return items.Count - 1; }
        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return items; } }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains(value as OleDbParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf(value as OleDbParameter); }
        public override int IndexOf(string parameterName) { return items.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { items.Insert(index, (OleDbParameter)value); }
        public override void Remove(object value) { items.Remove(value as OleDbParameter); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (OleDbParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (OleDbParameter)value; }
    }
}
