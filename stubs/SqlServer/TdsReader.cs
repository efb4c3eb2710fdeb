// Stand-in for SQL Server: reads the payload of client requests (SQL batch, RPC).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>One RPC of an RPC request: the procedure name and its parameters.</summary>
    internal class RpcCall
    {
        public string ProcName;
        public List<Param> Params = new List<Param>();
    }

    /// <summary>A little-endian cursor over the payload of one request message.</summary>
    internal class TdsReader
    {
        /// <summary>The well-known procedures an RPC may name by ProcID.</summary>
        private static readonly string[] ProcNames =
        {
            null, "sp_cursor", "sp_cursoropen", "sp_cursorprepare", "sp_cursorexecute", "sp_cursorprepexec",
            "sp_cursorunprepare", "sp_cursorfetch", "sp_cursoroption", "sp_cursorclose", "sp_executesql",
            "sp_prepare", "sp_execute", "sp_prepexec", "sp_prepexecrpc", "sp_unprepare",
        };

        private static readonly DateTime SqlBaseDate = new DateTime(1900, 1, 1);

        private readonly byte[] data;
        private int pos;

        public TdsReader(byte[] data)
        {
            this.data = data;
        }

        public bool AtEnd => pos >= data.Length;
        public byte Byte() => Bytes(1)[0];
        public int UShort() => BitConverter.ToUInt16(Bytes(2), 0);
        public int Int() => BitConverter.ToInt32(Bytes(4), 0);
        public long Long() => BitConverter.ToInt64(Bytes(8), 0);
        public string UStr(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

        /// <summary>The UTF-16 text from the cursor to the end of the payload.</summary>
        public string Rest() => UStr((data.Length - pos) / 2);

        public byte[] Bytes(int count)
        {
            if (count < 0 || pos + count > data.Length)
                throw new InvalidDataException("Truncated TDS request.");
            var value = new byte[count];
            Array.Copy(data, pos, value, 0, count);
            pos += count;
            return value;
        }

        /// <summary>Skips ALL_HEADERS (its total length counts its own four bytes).</summary>
        public void SkipAllHeaders()
        {
            int total = Int();
            Bytes(total - 4);
        }

        /// <summary>Reads every RPC of an RPC request (after ALL_HEADERS); batch flags separate them.</summary>
        public List<RpcCall> ReadRpcs()
        {
            var calls = new List<RpcCall>();
            while (!AtEnd)
            {
                var call = new RpcCall();
                int nameLength = UShort();
                if (nameLength == 0xFFFF)
                {
                    int id = UShort();
                    call.ProcName = id < ProcNames.Length && ProcNames[id] != null ? ProcNames[id] : "procid_" + id;
                }
                else
                    call.ProcName = UStr(nameLength);
                // The RPC option flags are read and dropped here, while SQL Server acts on them
                // (for example a recompile request).
                UShort(); // option flags
                while (!AtEnd && data[pos] != 0xFF && data[pos] != 0xFE && data[pos] != 0x80)
                    call.Params.Add(ReadParam());
                if (!AtEnd)
                    pos++;
                calls.Add(call);
            }
            return calls;
        }

        /// <summary>Name, status flags, TYPE_INFO and value of one parameter.</summary>
        private Param ReadParam()
        {
            var p = new Param { Name = UStr(Byte()) };
            p.IsOutput = (Byte() & 0x01) != 0;
            byte type = Byte();
            int maxLength = 0;
            byte scale = 0;
            byte[] bytes;
            switch (type)
            {
                case 0x1F: // NULLTYPE
                    bytes = null;
                    break;
                case 0x30: case 0x32: case 0x34: case 0x38: case 0x3B: case 0x3A: case 0x7A: // fixed: 1, 2 or 4 bytes
                case 0x7F: case 0x3E: case 0x3D: case 0x3C: // fixed: 8 bytes
                    maxLength = type == 0x30 || type == 0x32 ? 1 : type == 0x34 ? 2 : type >= 0x3C && type != 0x7A ? 8 : 4;
                    bytes = Bytes(maxLength);
                    break;
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: // INTN, BITN, FLTN, MONEYN, DATETIMN, GUID
                    maxLength = Byte();
                    bytes = ByteLenValue();
                    break;
                case 0x37: case 0x3F: case 0x6A: case 0x6C: // DECIMAL, NUMERIC, DECIMALN, NUMERICN: length, precision, scale
                    maxLength = Byte();
                    Byte();
                    scale = Byte();
                    bytes = ByteLenValue();
                    break;
                case 0x28: case 0x29: case 0x2A: case 0x2B: // DATEN; TIMEN, DATETIME2N, DATETIMEOFFSETN with a scale
                    scale = type == 0x28 ? (byte)0 : Byte();
                    bytes = ByteLenValue();
                    break;
                case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD: // (n)(var)char with a collation, (var)binary
                    maxLength = UShort();
                    if (type != 0xA5 && type != 0xAD)
                        Bytes(5);
                    if (maxLength == 0xFFFF)
                    {
                        maxLength = -1;
                        bytes = PlpValue();
                    }
                    else
                    {
                        int length = UShort();
                        bytes = length == 0xFFFF ? null : Bytes(length);
                    }
                    break;
                case 0x23: case 0x63: case 0x22: // TEXT, NTEXT (with a collation), IMAGE
                    Int();
                    maxLength = -1;
                    if (type != 0x22)
                        Bytes(5);
                    int longLength = Int();
                    bytes = longLength == -1 ? null : Bytes(longLength);
                    break;
                default:
                    // Only the types listed above are accepted here. SQL Server also takes
                    // parameters such as xml and table-valued ones, which here end the request
                    // with this exception.
                    throw new NotSupportedException(string.Format("Parameter {0}: TDS type 0x{1:X2} is not supported by the stand-in.", p.Name, type));
            }
            Decode(p, type, maxLength, scale, bytes);
            return p;
        }

        private byte[] ByteLenValue()
        {
            int length = Byte();
            return length == 0 ? null : Bytes(length);
        }

        /// <summary>PLP: total length (PLP_NULL for null), chunks, a zero-length terminator.</summary>
        private byte[] PlpValue()
        {
            if (Long() == -1)
                return null;
            var stream = new MemoryStream();
            for (int chunk = Int(); chunk != 0; chunk = Int())
                stream.Write(Bytes(chunk), 0, chunk);
            return stream.ToArray();
        }

        /// <summary>Sets Type, Size and Value of a parameter from its wire type and value bytes (null for NULL).</summary>
        private static void Decode(Param p, byte type, int maxLength, byte scale, byte[] b)
        {
            switch (type)
            {
                case 0x30: case 0x34: case 0x38: case 0x7F: case 0x26:
                    p.Type = maxLength == 1 ? SqlType.TinyInt : maxLength == 2 ? SqlType.SmallInt : maxLength == 4 ? SqlType.Int : SqlType.BigInt;
                    if (b != null)
                        p.Value = b.Length == 1 ? b[0] : b.Length == 2 ? BitConverter.ToInt16(b, 0) : b.Length == 4 ? BitConverter.ToInt32(b, 0) : (object)BitConverter.ToInt64(b, 0);
                    break;
                case 0x32: case 0x68:
                    p.Type = SqlType.Bit;
                    p.Value = b == null ? null : (object)(b[0] != 0);
                    break;
                case 0x3B: case 0x3E: case 0x6D:
                    p.Type = maxLength == 4 ? SqlType.Real : SqlType.Float;
                    if (b != null)
                        p.Value = b.Length == 4 ? BitConverter.ToSingle(b, 0) : (object)BitConverter.ToDouble(b, 0);
                    break;
                case 0x3C: case 0x7A: case 0x6E: // money: an integer of 1/10000
                    p.Type = SqlType.Float;
                    if (b != null)
                        p.Value = (b.Length == 4 ? BitConverter.ToInt32(b, 0) : ((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
                    break;
                case 0x37: case 0x3F: case 0x6A: case 0x6C: // decimal: sign byte (1 = positive), then the integer
                    p.Type = SqlType.Float;
                    if (b != null)
                    {
                        var parts = new int[3];
                        for (int i = 1; i < b.Length && i <= 12; i++)
                            parts[(i - 1) / 4] |= b[i] << (8 * ((i - 1) % 4));
                        p.Value = new decimal(parts[0], parts[1], parts[2], b[0] == 0, scale);
                    }
                    break;
                case 0x3A: case 0x3D: case 0x6F: // smalldatetime: days, minutes; datetime: days, 1/300 s
                    p.Type = SqlType.DateTime;
                    if (b != null && b.Length == 4)
                        p.Value = SqlBaseDate.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                    else if (b != null)
                        p.Value = SqlBaseDate.AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds((BitConverter.ToUInt32(b, 4) * 10L + 1) / 3);
                    break;
                case 0x28: case 0x29: case 0x2A: case 0x2B:
                    p.Type = SqlType.DateTime;
                    p.Value = b == null ? null : (object)DecodeNewDateTime(type, scale, b);
                    break;
                case 0x24:
                    p.Type = SqlType.NVarChar;
                    p.Size = 36;
                    // A uniqueidentifier parameter becomes a 36-character nvarchar string here,
                    // while SQL Server keeps it as a uniqueidentifier.
                    p.Value = b == null ? null : new Guid(b).ToString();
                    break;
                case 0xE7: case 0xEF: case 0x63: case 0x1F:
                    p.Type = type == 0xEF ? SqlType.NChar : type == 0x63 ? SqlType.NText : SqlType.NVarChar;
                    p.Size = maxLength < 0 ? -1 : maxLength / 2;
                    p.Value = b == null ? null : Encoding.Unicode.GetString(b);
                    break;
                case 0xA7: case 0xAF: case 0x23:
                    p.Type = type == 0xA7 ? SqlType.VarChar : type == 0xAF ? SqlType.Char : SqlType.Text;
                    p.Size = maxLength;
                    p.Value = b == null ? null : TdsWriter.Ansi.GetString(b);
                    break;
                default: // binary, varbinary, image: the bytes as they came
                    // Binary, varbinary and image values keep their bytes but are typed VarChar
                    // here, unlike SQL Server, which keeps them binary.
                    p.Type = SqlType.VarChar;
                    p.Size = maxLength;
                    p.Value = b;
                    break;
            }
        }

        /// <summary>date, time (on 1900-01-01), datetime2 and datetimeoffset (its local time) to a DateTime.</summary>
        private static DateTime DecodeNewDateTime(byte type, byte scale, byte[] b)
        {
            int timeLength = type == 0x28 ? 0 : (scale <= 2 ? 3 : scale <= 4 ? 4 : 5);
            long time = 0;
            for (int i = timeLength - 1; i >= 0; i--)
                time = (time << 8) | b[i];
            for (int i = scale; i < 7; i++)
                time *= 10;
            if (type == 0x29)
                return SqlBaseDate.AddTicks(time);
            int days = b[timeLength] | (b[timeLength + 1] << 8) | (b[timeLength + 2] << 16);
            DateTime value = DateTime.MinValue.AddDays(days).AddTicks(time);
            // The offset is added to the stored time and then dropped, so only the local time is
            // kept. SQL Server keeps a datetimeoffset together with its offset.
            return type == 0x2B ? value.AddMinutes(BitConverter.ToInt16(b, timeLength + 3)) : value;
        }
    }
}
