// Stand-in for SQL Server: writes the TDS tokens of a server response (login, result sets, errors).
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Builds the token stream of one response message in memory (little-endian).</summary>
    internal class TdsWriter
    {
        public const byte TokenDone = 0xFD, TokenDoneProc = 0xFE, TokenDoneInProc = 0xFF;
        public const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
        public const int CmdSelect = 0xC1, CmdUpdate = 0xC5, CmdExecute = 0xE0;

        /// <summary>Chinese_PRC_CI_AS: LCID 0x0804, ignore case, kana and width; sort id 0, so code page 936.</summary>
        public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };

        /// <summary>The encoding of varchar data on the wire (GBK).</summary>
        public static readonly Encoding Ansi;

        private static readonly DateTime BaseDate = new DateTime(1900, 1, 1);
        private readonly MemoryStream buffer = new MemoryStream();

        static TdsWriter()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Ansi = Encoding.GetEncoding(936);
        }

        public byte[] ToArray() => buffer.ToArray();
        public void Byte(int value) => buffer.WriteByte((byte)value);
        public void Bytes(byte[] value) => buffer.Write(value, 0, value.Length);
        public void UShort(int value) => Bytes(new[] { (byte)value, (byte)(value >> 8) });
        public void Int(int value) => Bytes(BitConverter.GetBytes(value));
        public void Long(long value) => Bytes(BitConverter.GetBytes(value));

        /// <summary>B_VARCHAR: the length in characters (one byte), then UTF-16.</summary>
        public void BVarChar(string value)
        {
            Byte((value ?? "").Length);
            Bytes(Encoding.Unicode.GetBytes(value ?? ""));
        }

        /// <summary>Writes a token whose body is preceded by its length in two bytes.</summary>
        private void Sized(byte token, Action<TdsWriter> body)
        {
            var inner = new TdsWriter();
            body(inner);
            byte[] bytes = inner.ToArray();
            Byte(token);
            UShort(bytes.Length);
            Bytes(bytes);
        }

        public void EnvChange(int type, string newValue, string oldValue)
        {
            Sized(0xE3, w => { w.Byte(type); w.BVarChar(newValue); w.BVarChar(oldValue); });
        }

        public void EnvChange(int type, byte[] newValue, byte[] oldValue)
        {
            Sized(0xE3, w =>
            {
                w.Byte(type);
                w.Byte(newValue.Length);
                w.Bytes(newValue);
                w.Byte(oldValue.Length);
                w.Bytes(oldValue);
            });
        }

        /// <summary>LOGINACK: TDS 7.4, from a server calling itself version 16.0.</summary>
        public void LoginAck(string programName)
        {
            Sized(0xAD, w =>
            {
                w.Byte(1);
                w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                w.BVarChar(programName);
                w.Bytes(new byte[] { 16, 0, 0, 1 });
            });
        }

        /// <summary>ERROR token: state 1, line 1, no procedure name.</summary>
        public void Error(int number, int severity, string message, string server)
        {
            Sized(0xAA, w =>
            {
                w.Int(number);
                w.Byte(1);
                w.Byte(severity);
                w.UShort(message.Length);
                w.Bytes(Encoding.Unicode.GetBytes(message));
                w.BVarChar(server);
                w.BVarChar("");
                w.Int(1);
            });
        }

        public void Done(byte token, int status, int curCmd, long count)
        {
            Byte(token);
            UShort(status);
            UShort(curCmd);
            Long(count);
        }

        public void ReturnStatus(int value)
        {
            Byte(0x79);
            Int(value);
        }

        /// <summary>COLMETADATA (nullable columns), then one ROW token per row.</summary>
        public void ResultSet(ResultSet set)
        {
            Byte(0x81);
            UShort(set.Columns.Count);
            foreach (Column column in set.Columns)
            {
                Int(0);
                UShort(0x0001);
                TypeInfo(column);
                BVarChar(column.Name);
            }
            foreach (object[] row in set.Rows)
            {
                Byte(0xD1);
                for (int i = 0; i < set.Columns.Count; i++)
                    Value(set.Columns[i], i < row.Length ? row[i] : null);
            }
        }

        /// <summary>RETURNVALUE of an output parameter, with the value the engine left in it.</summary>
        public void ReturnValue(int ordinal, Param param)
        {
            var column = new Column { Name = param.Name, Type = param.Type, Size = param.Size };
            Byte(0xAC);
            UShort(ordinal);
            BVarChar(param.Name);
            Byte(0x01);
            Int(0);
            UShort(0x0001);
            TypeInfo(column);
            // An output parameter whose value is a byte array comes back as null in this stub,
            // whereas SQL Server returns the value the procedure left in it.
            Value(column, param.Value is byte[] ? null : param.Value);
        }

        private static bool IsUnicode(SqlType type) => type == SqlType.NVarChar || type == SqlType.NChar || type == SqlType.NText;

        /// <summary>True when a string column goes in the (max) PLP form: ntext, text, -1 or too long a size.</summary>
        private static bool IsMax(Column column)
        {
            if (column.Type == SqlType.NText || column.Type == SqlType.Text || column.Size <= 0)
                return true;
            return column.Size > (IsUnicode(column.Type) ? 4000 : 8000);
        }

        private void TypeInfo(Column column)
        {
            switch (column.Type)
            {
                case SqlType.Int: Byte(0x26); Byte(4); return;
                case SqlType.TinyInt: Byte(0x26); Byte(1); return;
                case SqlType.SmallInt: Byte(0x26); Byte(2); return;
                case SqlType.BigInt: Byte(0x26); Byte(8); return;
                case SqlType.Bit: Byte(0x68); Byte(1); return;
                case SqlType.Float: Byte(0x6D); Byte(8); return;
                case SqlType.Real: Byte(0x6D); Byte(4); return;
                case SqlType.DateTime: Byte(0x6F); Byte(8); return;
            }
            bool unicode = IsUnicode(column.Type);
            bool fixedLength = column.Type == SqlType.NChar || column.Type == SqlType.Char;
            if (IsMax(column))
            {
                Byte(unicode ? 0xE7 : 0xA7);
                UShort(0xFFFF);
            }
            else
            {
                Byte(unicode ? (fixedLength ? 0xEF : 0xE7) : (fixedLength ? 0xAF : 0xA7));
                UShort(unicode ? column.Size * 2 : column.Size);
            }
            // Every string column and output parameter gets this one fixed collation in this stub,
            // whereas SQL Server sends the collation each column actually has.
            Bytes(Collation);
        }

        private void Value(Column column, object value)
        {
            if (value is DBNull)
                value = null;
            CultureInfo inv = CultureInfo.InvariantCulture;
            switch (column.Type)
            {
                case SqlType.Int: Fixed(value, 4, () => Int(Convert.ToInt32(value, inv))); return;
                case SqlType.TinyInt: Fixed(value, 1, () => Byte(Convert.ToByte(value, inv))); return;
                case SqlType.SmallInt: Fixed(value, 2, () => UShort(Convert.ToInt16(value, inv))); return;
                case SqlType.BigInt: Fixed(value, 8, () => Long(Convert.ToInt64(value, inv))); return;
                case SqlType.Bit: Fixed(value, 1, () => Byte(Convert.ToBoolean(value, inv) ? 1 : 0)); return;
                case SqlType.Float: Fixed(value, 8, () => Long(BitConverter.DoubleToInt64Bits(Convert.ToDouble(value, inv)))); return;
                case SqlType.Real: Fixed(value, 4, () => Int(BitConverter.SingleToInt32Bits(Convert.ToSingle(value, inv)))); return;
                case SqlType.DateTime: Fixed(value, 8, () => DateTimeValue(Convert.ToDateTime(value, inv))); return;
            }
            byte[] bytes = null;
            if (value != null)
            {
                string text = Convert.ToString(value, inv);
                bytes = IsUnicode(column.Type) ? Encoding.Unicode.GetBytes(text) : Ansi.GetBytes(text);
            }
            if (!IsMax(column))
            {
                UShort(bytes == null ? 0xFFFF : bytes.Length);
                if (bytes != null)
                    Bytes(bytes);
                return;
            }
            // PLP: the total length (or PLP_NULL), one chunk, the terminator.
            Long(bytes == null ? -1 : bytes.Length);
            if (bytes == null)
                return;
            if (bytes.Length > 0)
            {
                Int(bytes.Length);
                Bytes(bytes);
            }
            Int(0);
        }

        /// <summary>A nullable fixed-size value: its length byte (0 for null), then the data.</summary>
        private void Fixed(object value, int length, Action write)
        {
            Byte(value == null ? 0 : length);
            if (value != null)
                write();
        }

        /// <summary>datetime: days since 1900-01-01 and 1/300 seconds since midnight.</summary>
        private void DateTimeValue(DateTime value)
        {
            int days = (value.Date - BaseDate).Days;
            long ticks = (long)(value.TimeOfDay.Ticks / (double)TimeSpan.TicksPerMillisecond * 0.3 + 0.5);
            if (ticks >= 300L * 86400)
            {
                days++;
                ticks = 0;
            }
            Int(days);
            Int((int)ticks);
        }
    }
}
