// Stand-in for Microsoft SQL Server: TDS 7.4 wire format (packets, tokens, typed values) written from the MS-TDS spec.
using System.Buffers.Binary;
using System.Numerics;
using System.Text;

namespace BravoLia.Stubs.SqlServer;

/// <summary>Packet types and token bytes used by the stub.</summary>
internal static class TdsConst
{
    public const byte SqlBatch = 1, Rpc = 3, Reply = 4, Attention = 6, TransMgr = 14, Login7 = 16, PreLogin = 18;
    public const byte StatusEom = 0x01, StatusReset = 0x08, StatusResetSkipTran = 0x10;
    public const ushort DoneMore = 0x01, DoneError = 0x02, DoneInXact = 0x04, DoneCount = 0x10, DoneAttn = 0x20;
    public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;
    /// <summary>SQL_Latin1_General_CP1_CI_AS.</summary>
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
}

/// <summary>Reads whole TDS messages (one or more packets up to the EOM flag) and writes replies split into packets.</summary>
internal sealed class TdsStream(Stream stream)
{
    public int PacketSize = 4096;

    /// <summary>Returns null at end of stream.</summary>
    public (byte Type, byte Status, byte[] Data)? ReadMessage()
    {
        var body = new MemoryStream();
        byte type = 0, firstStatus = 0;
        bool first = true;
        var header = new byte[8];
        while (true)
        {
            if (!ReadExactly(header, 8)) return null;
            int len = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2));
            if (len < 8) throw new InvalidDataException("bad TDS packet length");
            var payload = new byte[len - 8];
            if (!ReadExactly(payload, payload.Length)) return null;
            if (first) { type = header[0]; firstStatus = header[1]; first = false; }
            body.Write(payload);
            if ((header[1] & TdsConst.StatusEom) != 0) return (type, firstStatus, body.ToArray());
        }
    }

    private bool ReadExactly(byte[] buf, int count)
    {
        int read = 0;
        while (read < count)
        {
            int n = stream.Read(buf, read, count - read);
            if (n == 0) return false;
            read += n;
        }
        return true;
    }

    public void WriteMessage(byte type, ReadOnlySpan<byte> data)
    {
        int max = PacketSize - 8, offset = 0;
        byte id = 1;
        var packet = new byte[PacketSize];
        do
        {
            int n = Math.Min(max, data.Length - offset);
            bool last = offset + n >= data.Length;
            packet[0] = type;
            packet[1] = last ? TdsConst.StatusEom : (byte)0;
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)(n + 8));
            packet[4] = 0; packet[5] = 51; // SPID
            packet[6] = id++; packet[7] = 0;
            data.Slice(offset, n).CopyTo(packet.AsSpan(8));
            stream.Write(packet, 0, n + 8);
            offset += n;
        } while (offset < data.Length);
        stream.Flush();
    }
}

/// <summary>Little-endian reader over a received message.</summary>
internal sealed class TdsReader(byte[] data, int pos = 0)
{
    public int Pos = pos;
    public byte[] Data => data;
    public bool End => Pos >= data.Length;
    public byte Byte() => data[Pos++];
    public ushort UShort() { var v = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(Pos)); Pos += 2; return v; }
    public short Short() => (short)UShort();
    public int Int() { var v = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(Pos)); Pos += 4; return v; }
    public uint UInt() => (uint)Int();
    public long Long() { var v = BinaryPrimitives.ReadInt64LittleEndian(data.AsSpan(Pos)); Pos += 8; return v; }
    public byte[] Bytes(int n) { var b = data.AsSpan(Pos, n).ToArray(); Pos += n; return b; }
    public string Unicode(int chars) { var s = Encoding.Unicode.GetString(data, Pos, chars * 2); Pos += chars * 2; return s; }
    public string BVarChar() => Unicode(Byte());
    public string UsVarChar() => Unicode(UShort());

    /// <summary>Skips the ALL_HEADERS block of a batch, RPC or transaction manager request.</summary>
    public void SkipAllHeaders()
    {
        if (data.Length - Pos < 4) return;
        int total = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(Pos));
        if (total >= 4 && total <= data.Length - Pos) Pos += total;
    }

    /// <summary>Reads TYPE_INFO plus the value of an RPC parameter; returns the value as a plain .NET object (or DBNull).</summary>
    public object ReadTypedValue()
    {
        byte t = Byte();
        switch (t)
        {
            case 0x1F: return DBNull.Value;                                // NULLTYPE
            case 0x30: return (long)Byte();                                // INT1
            case 0x32: return Byte() != 0;                                 // BIT
            case 0x34: return (long)Short();                               // INT2
            case 0x38: return (long)Int();                                 // INT4
            case 0x7F: return Long();                                      // INT8
            case 0x3B: return (double)BitConverter.Int32BitsToSingle(Int()); // FLT4
            case 0x3E: return BitConverter.Int64BitsToDouble(Long());      // FLT8
            case 0x3C: return Money(8);
            case 0x7A: return Money(4);
            case 0x3D: return DateTimeValue(8);
            case 0x3A: return DateTimeValue(4);
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: // INTN BITN FLTN MONEYN DATETIMN GUID
            {
                Byte(); // max length
                int len = Byte();
                if (len == 0) return DBNull.Value;
                return t switch
                {
                    0x26 => len switch { 1 => (long)Byte(), 2 => (long)Short(), 4 => (long)Int(), _ => Long() },
                    0x68 => Byte() != 0,
                    0x6D => len == 4 ? (double)BitConverter.Int32BitsToSingle(Int()) : BitConverter.Int64BitsToDouble(Long()),
                    0x6E => Money(len),
                    0x6F => DateTimeValue(len),
                    _ => new Guid(Bytes(16)),
                };
            }
            case 0x6A: case 0x6C: case 0x37: case 0x3F: // DECIMALN NUMERICN (and legacy DECIMAL/NUMERIC)
            {
                Byte(); Byte(); int scale = Byte();
                int len = Byte();
                if (len == 0) return DBNull.Value;
                bool positive = Byte() == 1;
                var mag = new BigInteger(Bytes(len - 1), isUnsigned: true);
                decimal d = (decimal)mag / Pow10(scale);
                return positive ? d : -d;
            }
            case 0x28: // DATEN
            {
                int len = Byte();
                if (len == 0) return DBNull.Value;
                return DateTime.MinValue.AddDays(UInt24());
            }
            case 0x29: case 0x2A: case 0x2B: // TIMEN DATETIME2N DATETIMEOFFSETN
            {
                int scale = Byte();
                int len = Byte();
                if (len == 0) return DBNull.Value;
                int timeLen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                long units = 0;
                for (int i = 0; i < timeLen; i++) units |= (long)Byte() << (8 * i);
                var time = new TimeSpan(units * (long)Math.Pow(10, 7 - scale));
                if (t == 0x29) return time;
                var dt = DateTime.MinValue.AddDays(UInt24()) + time;
                if (t == 0x2A) return dt;
                var offset = TimeSpan.FromMinutes(Short());
                return new DateTimeOffset(DateTime.SpecifyKind(dt + offset, DateTimeKind.Unspecified), offset);
            }
            case 0xA5: case 0xAD: case 0xA7: case 0xAF: case 0xE7: case 0xEF: // varbinary/binary/varchar/char/nvarchar/nchar
            {
                int maxLen = UShort();
                bool chars = t is 0xA7 or 0xAF or 0xE7 or 0xEF;
                if (chars) Bytes(5); // collation
                byte[]? raw;
                if (maxLen == 0xFFFF) raw = Plp();
                else { int len = UShort(); raw = len == 0xFFFF ? null : Bytes(len); }
                if (raw == null) return DBNull.Value;
                if (!chars) return raw;
                return t is 0xE7 or 0xEF ? Encoding.Unicode.GetString(raw) : Encoding.Latin1.GetString(raw);
            }
            case 0x23: case 0x63: case 0x22: // TEXT NTEXT IMAGE
            {
                Int();
                if (t != 0x22) Bytes(5);
                int len = Int();
                if (len < 0) return DBNull.Value;
                var raw = Bytes(len);
                return t == 0x22 ? raw : t == 0x63 ? Encoding.Unicode.GetString(raw) : Encoding.Latin1.GetString(raw);
            }
            case 0xF1: // XML
            {
                if (Byte() != 0) { BVarChar(); BVarChar(); UsVarChar(); }
                var raw = Plp();
                return raw == null ? DBNull.Value : Encoding.Unicode.GetString(raw);
            }
            default: throw new NotSupportedException($"TDS parameter type 0x{t:X2} is not supported by the SQL Server stub");
        }
    }

    private int UInt24() { int v = data[Pos] | data[Pos + 1] << 8 | data[Pos + 2] << 16; Pos += 3; return v; }

    private decimal Money(int len)
    {
        long v = len == 4 ? Int() : ((long)Int() << 32) | UInt();
        return v / 10000m;
    }

    private DateTime DateTimeValue(int len)
    {
        var baseDate = new DateTime(1900, 1, 1);
        if (len == 4) { int days = UShort(); int mins = UShort(); return baseDate.AddDays(days).AddMinutes(mins); }
        int d = Int(); uint ticks = UInt();
        return baseDate.AddDays(d).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
    }

    private byte[]? Plp()
    {
        ulong total = (ulong)Long();
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        while (true)
        {
            int chunk = Int();
            if (chunk == 0) break;
            ms.Write(data, Pos, chunk);
            Pos += chunk;
        }
        return ms.ToArray();
    }

    internal static decimal Pow10(int n) { decimal r = 1; for (int i = 0; i < n; i++) r *= 10; return r; }
}

/// <summary>Builds a reply token stream.</summary>
internal sealed class TokenWriter
{
    private readonly MemoryStream ms = new();
    public byte[] ToArray() => ms.ToArray();
    public int Length => (int)ms.Length;
    public void Byte(byte b) => ms.WriteByte(b);
    public void Bytes(ReadOnlySpan<byte> b) => ms.Write(b);
    public void UShort(int v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, (ushort)v); ms.Write(b); }
    public void Int(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); ms.Write(b); }
    public void Long(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); ms.Write(b); }
    public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    /// <summary>Writes a token whose body is prefixed with a 2-byte length.</summary>
    public void LengthPrefixed(byte token, Action<TokenWriter> body)
    {
        var inner = new TokenWriter();
        body(inner);
        Byte(token);
        UShort(inner.Length);
        Bytes(inner.ToArray());
    }

    public void EnvChange(byte type, string newValue, string oldValue) =>
        LengthPrefixed(0xE3, w => { w.Byte(type); w.BVarChar(newValue); w.BVarChar(oldValue); });

    public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue) =>
        LengthPrefixed(0xE3, w => { w.Byte(type); w.Byte((byte)newValue.Length); w.Bytes(newValue); w.Byte((byte)oldValue.Length); w.Bytes(oldValue); });

    public void Done(byte token, ushort status, ushort curCmd, long count)
    {
        Byte(token); UShort(status); UShort(curCmd); Long(count);
    }

    public void Error(int number, byte state, byte cls, string message, string proc = "", byte token = 0xAA) =>
        LengthPrefixed(token, w =>
        {
            w.Int(number); w.Byte(state); w.Byte(cls);
            w.UsVarChar(message.Length > 4000 ? message[..4000] : message);
            w.BVarChar("SQLSTUB"); w.BVarChar(proc); w.Int(1);
        });

    public void ReturnStatus(int value) { Byte(0x79); Int(value); }

    public void ResultSet(ResultSet rs)
    {
        Byte(0x81);
        UShort(rs.Columns.Count);
        foreach (var c in rs.Columns)
        {
            Int(0); UShort(0x0001 | 0x0008); // user type; flags: nullable, updateable unknown
            switch (c.Kind)
            {
                case ColKind.TinyInt: Byte(0x26); Byte(1); break;
                case ColKind.SmallInt: Byte(0x26); Byte(2); break;
                case ColKind.Int: Byte(0x26); Byte(4); break;
                case ColKind.BigInt: Byte(0x26); Byte(8); break;
                case ColKind.Bit: Byte(0x68); Byte(1); break;
                case ColKind.Real: Byte(0x6D); Byte(4); break;
                case ColKind.Float: Byte(0x6D); Byte(8); break;
                case ColKind.Decimal: Byte(0x6A); Byte(17); Byte(38); Byte((byte)c.Scale); break;
                case ColKind.Date: Byte(0x28); break;
                case ColKind.Time: Byte(0x29); Byte(7); break;
                case ColKind.DateTime2: Byte(0x2A); Byte(7); break;
                case ColKind.DateTimeOffset: Byte(0x2B); Byte(7); break;
                case ColKind.Guid: Byte(0x24); Byte(16); break;
                case ColKind.VarBinary: Byte(0xA5); UShort(0xFFFF); break;
                default: Byte(0xE7); UShort(0xFFFF); Bytes(TdsConst.Collation); break;
            }
            BVarChar(c.Name);
        }
        foreach (var row in rs.Rows)
        {
            Byte(0xD1);
            for (int i = 0; i < row.Length; i++) Value(rs.Columns[i], row[i]);
        }
    }

    private void Value(Column c, object? v)
    {
        bool isNull = v is null or DBNull;
        switch (c.Kind)
        {
            case ColKind.TinyInt: case ColKind.SmallInt: case ColKind.Int: case ColKind.BigInt:
            {
                int len = c.Kind switch { ColKind.TinyInt => 1, ColKind.SmallInt => 2, ColKind.Int => 4, _ => 8 };
                if (isNull) { Byte(0); return; }
                long l = (long)v!;
                Byte((byte)len);
                if (len == 1) Byte((byte)l); else if (len == 2) UShort((ushort)(short)l); else if (len == 4) Int((int)l); else Long(l);
                return;
            }
            case ColKind.Bit: if (isNull) Byte(0); else { Byte(1); Byte((bool)v! ? (byte)1 : (byte)0); } return;
            case ColKind.Real: if (isNull) Byte(0); else { Byte(4); Int(BitConverter.SingleToInt32Bits((float)(double)v!)); } return;
            case ColKind.Float: if (isNull) Byte(0); else { Byte(8); Long(BitConverter.DoubleToInt64Bits((double)v!)); } return;
            case ColKind.Decimal:
            {
                if (isNull) { Byte(0); return; }
                decimal d = Math.Round((decimal)v!, c.Scale, MidpointRounding.AwayFromZero);
                var mag = new BigInteger(Math.Abs(d) * TdsReader.Pow10(c.Scale));
                Byte(17); Byte(d < 0 ? (byte)0 : (byte)1);
                var bytes = new byte[16];
                mag.TryWriteBytes(bytes, out _, isUnsigned: true);
                Bytes(bytes);
                return;
            }
            case ColKind.Date: if (isNull) Byte(0); else { Byte(3); Days(((DateTime)v!).Date); } return;
            case ColKind.Time: if (isNull) Byte(0); else { Byte(5); Time5(((TimeSpan)v!).Ticks); } return;
            case ColKind.DateTime2:
                if (isNull) { Byte(0); return; }
                { var dt = (DateTime)v!; Byte(8); Time5(dt.TimeOfDay.Ticks); Days(dt.Date); }
                return;
            case ColKind.DateTimeOffset:
                if (isNull) { Byte(0); return; }
                { var dto = (DateTimeOffset)v!; var utc = dto.UtcDateTime; Byte(10); Time5(utc.TimeOfDay.Ticks); Days(utc.Date); UShort((short)dto.Offset.TotalMinutes); }
                return;
            case ColKind.Guid: if (isNull) Byte(0); else { Byte(16); Bytes(((Guid)v!).ToByteArray()); } return;
            case ColKind.VarBinary: Plp(isNull ? null : (byte[])v!); return;
            default: Plp(isNull ? null : Encoding.Unicode.GetBytes((string)v!)); return;
        }
    }

    private void Days(DateTime date) { int d = (int)(date.Ticks / TimeSpan.TicksPerDay); Byte((byte)d); Byte((byte)(d >> 8)); Byte((byte)(d >> 16)); }
    private void Time5(long ticks) { for (int i = 0; i < 5; i++) Byte((byte)(ticks >> (8 * i))); }

    private void Plp(byte[]? data)
    {
        if (data == null) { Long(-1); return; }
        Long(data.Length);
        if (data.Length > 0) { Int(data.Length); Bytes(data); }
        Int(0);
    }
}

internal enum ColKind { NVarChar, TinyInt, SmallInt, Int, BigInt, Bit, Real, Float, Decimal, Date, Time, DateTime2, DateTimeOffset, Guid, VarBinary }

internal sealed class Column(string name, ColKind kind, int scale = 0)
{
    public string Name = name;
    public ColKind Kind = kind;
    public int Scale = scale;
}

internal sealed class ResultSet
{
    public List<Column> Columns = new();
    public List<object?[]> Rows = new();
}
