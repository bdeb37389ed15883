// Stand-in for Microsoft SQL Server: T-SQL built-in functions registered in SQLite, and SQLite rows turned into typed result sets.
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace BravoLia.Stubs.SqlServer;

internal static class Functions
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Register(SqliteConnection c)
    {
        string Now() => DateTime.Now.ToString(Engine.DateFormat, Inv);
        string UtcNow() => DateTime.UtcNow.ToString(Engine.DateFormat, Inv);
        c.CreateFunction("getdate", Now, isDeterministic: false);
        c.CreateFunction("sysdatetime", Now, isDeterministic: false);
        c.CreateFunction("getutcdate", UtcNow, isDeterministic: false);
        c.CreateFunction("sysutcdatetime", UtcNow, isDeterministic: false);
        c.CreateFunction("newid", () => Guid.NewGuid().ToString("D").ToUpperInvariant(), isDeterministic: false);
        c.CreateFunction("newsequentialid", () => Guid.NewGuid().ToString("D").ToUpperInvariant(), isDeterministic: false);
        c.CreateFunction("len", (string? s) => s == null ? (long?)null : s.TrimEnd(' ').Length, isDeterministic: true);
        c.CreateFunction("datalength", (object? v) => v switch { null or DBNull => (long?)null, byte[] b => b.Length, string s => s.Length * 2L, _ => 8L }, isDeterministic: true);
        c.CreateFunction("charindex", (string? find, string? s) => find == null || s == null ? (long?)null : s.IndexOf(find, StringComparison.OrdinalIgnoreCase) + 1, isDeterministic: true);
        c.CreateFunction("charindex", (string? find, string? s, long start) =>
            find == null || s == null ? (long?)null : start > s.Length ? 0 : s.IndexOf(find, (int)Math.Max(0, start - 1), StringComparison.OrdinalIgnoreCase) + 1, isDeterministic: true);
        c.CreateFunction("tsql_left", (string? s, long n) => s == null ? null : s[..(int)Math.Min(Math.Max(n, 0), s.Length)], isDeterministic: true);
        c.CreateFunction("tsql_right", (string? s, long n) => s == null ? null : s[(int)(s.Length - Math.Min(Math.Max(n, 0), s.Length))..], isDeterministic: true);
        c.CreateFunction("tsql_cast", (object? v, string type) => Cast(v is DBNull ? null : v, type, truncate: true), isDeterministic: true);
        c.CreateFunction("year", (object? d) => ToDate(d)?.Year, isDeterministic: true);
        c.CreateFunction("month", (object? d) => ToDate(d)?.Month, isDeterministic: true);
        c.CreateFunction("day", (object? d) => ToDate(d)?.Day, isDeterministic: true);
        c.CreateFunction("dateadd", (string part, long n, object? d) => ToDate(d) is { } x ? Format(Add(part, n, x)) : null, isDeterministic: true);
        c.CreateFunction("datediff", (string part, object? a, object? b) => ToDate(a) is { } x && ToDate(b) is { } y ? Diff(part, x, y) : (long?)null, isDeterministic: true);
        c.CreateFunction("datepart", (string part, object? d) => ToDate(d) is { } x ? Part(part, x) : (long?)null, isDeterministic: true);
    }

    public static string Format(DateTime d) => d.ToString(Engine.DateFormat, Inv);

    public static DateTime? ToDate(object? v) => v switch
    {
        string s when DateTime.TryParse(s, Inv, DateTimeStyles.None, out var d) => d,
        DateTime d => d,
        _ => null,
    };

    private static DateTime Add(string part, long n, DateTime d) => part.ToLowerInvariant() switch
    {
        "year" or "yy" or "yyyy" => d.AddYears((int)n),
        "quarter" or "qq" or "q" => d.AddMonths((int)n * 3),
        "month" or "mm" or "m" => d.AddMonths((int)n),
        "week" or "wk" or "ww" => d.AddDays(n * 7),
        "hour" or "hh" => d.AddHours(n),
        "minute" or "mi" or "n" => d.AddMinutes(n),
        "second" or "ss" or "s" => d.AddSeconds(n),
        "millisecond" or "ms" => d.AddMilliseconds(n),
        _ => d.AddDays(n),
    };

    private static long Diff(string part, DateTime a, DateTime b) => part.ToLowerInvariant() switch
    {
        "year" or "yy" or "yyyy" => b.Year - a.Year,
        "month" or "mm" or "m" => (b.Year - a.Year) * 12 + b.Month - a.Month,
        "hour" or "hh" => (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)),
        "minute" or "mi" or "n" => (long)(Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)),
        "second" or "ss" or "s" => (long)(Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)),
        "millisecond" or "ms" => (long)(Trunc(b, TimeSpan.TicksPerMillisecond) - Trunc(a, TimeSpan.TicksPerMillisecond)),
        _ => (b.Date - a.Date).Days,
    };

    private static long Trunc(DateTime d, long unit) => d.Ticks / unit;

    private static long Part(string part, DateTime d) => part.ToLowerInvariant() switch
    {
        "year" or "yy" or "yyyy" => d.Year,
        "month" or "mm" or "m" => d.Month,
        "hour" or "hh" => d.Hour,
        "minute" or "mi" or "n" => d.Minute,
        "second" or "ss" or "s" => d.Second,
        "weekday" or "dw" => (int)d.DayOfWeek + 1,
        "dayofyear" or "dy" or "y" => d.DayOfYear,
        _ => d.Day,
    };

    /// <summary>CAST/CONVERT to a T-SQL type, producing the SQLite storage form (long, double, ISO text, ...).</summary>
    public static object? Cast(object? v, string type, bool truncate)
    {
        if (v == null || v is DBNull) return null;
        var t = type.Trim().ToLowerInvariant();
        int paren = t.IndexOf('(');
        var baseType = (paren < 0 ? t : t[..paren]).Trim().Trim('[', ']');
        try
        {
            switch (baseType)
            {
                case "int": case "bigint": case "smallint": case "tinyint":
                    return v switch { long l => l, double d => (long)Math.Truncate(d), string s => s.Contains('.') ? (long)decimal.Parse(s.Trim(), Inv) : long.Parse(s.Trim(), Inv), _ => v };
                case "bit":
                    return v switch { long l => l != 0 ? 1L : 0L, double d => d != 0 ? 1L : 0L, string s => s.Trim().ToLowerInvariant() is "1" or "true" ? 1L : 0L, _ => v };
                case "decimal": case "numeric": case "money": case "smallmoney": case "float": case "real":
                    return v switch { long l => (double)l, string s => double.Parse(s.Trim(), Inv), _ => v };
                case "date":
                    return ToDate(v) is { } dd ? Format(dd.Date) : throw new SqlError("Conversion failed when converting date and/or time from character string.", 241);
                case "datetime": case "datetime2": case "smalldatetime":
                    return ToDate(v) is { } dt ? Format(dt) : throw new SqlError("Conversion failed when converting date and/or time from character string.", 241);
                case "uniqueidentifier":
                    return v is string g ? Guid.Parse(g).ToString("D").ToUpperInvariant() : v;
                case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": case "sysname":
                {
                    var s = v switch { double d => d.ToString("R", Inv), byte[] b => System.Text.Encoding.UTF8.GetString(b), _ => Convert.ToString(v, Inv)! };
                    if (truncate && paren > 0 && int.TryParse(t[(paren + 1)..t.IndexOf(')')], out int n) && n > 0 && s.Length > n) s = s[..n];
                    return s;
                }
                default: return v;
            }
        }
        catch (FormatException)
        {
            throw new SqlError($"Conversion failed when converting the value '{v}' to data type {baseType}.", 245);
        }
    }
}

/// <summary>Turns a SQLite reader into a TDS result set whose columns carry SQL Server types.</summary>
internal static class Results
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static ResultSet Build(SqliteDataReader r)
    {
        int n = r.FieldCount;
        var rs = new ResultSet();
        var decl = new string?[n];
        for (int i = 0; i < n; i++)
        {
            try { decl[i] = r.GetDataTypeName(i); } catch (InvalidOperationException) { decl[i] = null; }
        }
        while (r.Read())
        {
            var row = new object?[n];
            for (int i = 0; i < n; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
            rs.Rows.Add(row);
        }
        for (int i = 0; i < n; i++)
        {
            var col = new Column(r.GetName(i), FromDecl(decl[i]) ?? Infer(rs.Rows, i));
            if (!ConvertColumn(rs.Rows, i, col))
            {
                // a value that does not fit the declared type: widen integers, otherwise send text
                col.Kind = col.Kind is ColKind.TinyInt or ColKind.SmallInt or ColKind.Int ? ColKind.BigInt : ColKind.NVarChar;
                if (!ConvertColumn(rs.Rows, i, col)) { col.Kind = ColKind.NVarChar; ConvertColumn(rs.Rows, i, col); }
            }
            rs.Columns.Add(col);
        }
        return rs;
    }

    private static ColKind? FromDecl(string? decl)
    {
        if (decl == null) return null;
        var d = decl.ToLowerInvariant();
        int p = d.IndexOf('(');
        if (p >= 0) d = d[..p];
        return d.Trim() switch
        {
            "int" => ColKind.Int,
            "bigint" => ColKind.BigInt,
            "smallint" => ColKind.SmallInt,
            "tinyint" => ColKind.TinyInt,
            "bit" or "boolean" => ColKind.Bit,
            "float" or "double" or "real" => ColKind.Float,
            "decimal" or "numeric" or "money" or "smallmoney" => ColKind.Decimal,
            "datetime" or "datetime2" or "smalldatetime" => ColKind.DateTime2,
            "date" => ColKind.Date,
            "time" => ColKind.Time,
            "datetimeoffset" => ColKind.DateTimeOffset,
            "uniqueidentifier" => ColKind.Guid,
            "char" or "varchar" or "nchar" or "nvarchar" or "ntext" or "sysname" or "xml" => ColKind.NVarChar,
            "varbinary" or "binary" or "image" or "rowversion" or "timestamp" => ColKind.VarBinary,
            _ => null, // INTEGER / TEXT / BLOB and unknown names: decide from the values
        };
    }

    private static ColKind Infer(List<object?[]> rows, int i)
    {
        bool any = false, allLong = true, allNum = true, allBlob = true, allText = true, fitsInt = true;
        foreach (var row in rows)
        {
            var v = row[i];
            if (v == null) continue;
            any = true;
            if (v is long l) { if (l < int.MinValue || l > int.MaxValue) fitsInt = false; } else allLong = false;
            if (v is not (long or double)) allNum = false;
            if (v is not byte[]) allBlob = false;
            if (v is not string) allText = false;
        }
        if (!any || allText) return ColKind.NVarChar;
        if (allLong) return fitsInt ? ColKind.Int : ColKind.BigInt;
        if (allNum) return ColKind.Float;
        if (allBlob) return ColKind.VarBinary;
        return ColKind.NVarChar;
    }

    /// <summary>Converts the column's values in place to the .NET type the TDS writer expects; false if a value does not fit.</summary>
    private static bool ConvertColumn(List<object?[]> rows, int i, Column col)
    {
        var converted = new object?[rows.Count];
        int maxScale = 0;
        for (int k = 0; k < rows.Count; k++)
        {
            var v = rows[k][i];
            if (v == null) continue;
            object? c = Convert1(v, col.Kind);
            if (c == null) return false;
            if (c is decimal dec) maxScale = Math.Max(maxScale, dec.Scale);
            converted[k] = c;
        }
        for (int k = 0; k < rows.Count; k++) rows[k][i] = converted[k];
        if (col.Kind == ColKind.Decimal) col.Scale = Math.Min(maxScale, 18);
        return true;
    }

    private static object? Convert1(object v, ColKind kind)
    {
        switch (kind)
        {
            case ColKind.TinyInt: case ColKind.SmallInt: case ColKind.Int: case ColKind.BigInt:
            {
                long? l = v switch
                {
                    long x => x,
                    double d when d == Math.Floor(d) && Math.Abs(d) < 9e18 => (long)d,
                    string s when long.TryParse(s, NumberStyles.Integer, Inv, out var x) => x,
                    _ => null,
                };
                if (l == null) return null;
                var (min, max) = kind switch { ColKind.TinyInt => (0L, 255L), ColKind.SmallInt => (short.MinValue, short.MaxValue), ColKind.Int => (int.MinValue, int.MaxValue), _ => (long.MinValue, long.MaxValue) };
                return l < min || l > max ? null : l;
            }
            case ColKind.Bit:
                return v switch { long x => x != 0, double d => d != 0, string s when s.Trim().ToLowerInvariant() is "1" or "true" => true, string s when s.Trim().ToLowerInvariant() is "0" or "false" => false, _ => null };
            case ColKind.Float: case ColKind.Real:
                return v switch { long x => (double)x, double d => d, string s when double.TryParse(s, NumberStyles.Float, Inv, out var d) => d, _ => null };
            case ColKind.Decimal:
                try
                {
                    return v switch
                    {
                        long x => (decimal)x,
                        double d => (decimal)d,
                        string s when decimal.TryParse(s, NumberStyles.Float, Inv, out var d) => d,
                        _ => null,
                    };
                }
                catch (OverflowException) { return null; }
            case ColKind.DateTime2: case ColKind.Date:
                return v is string ds && DateTime.TryParse(ds, Inv, DateTimeStyles.None, out var dt) ? dt : null;
            case ColKind.Time:
                return v is string ts && TimeSpan.TryParse(ts, Inv, out var span) ? span : null;
            case ColKind.DateTimeOffset:
                return v is string os && DateTimeOffset.TryParse(os, Inv, DateTimeStyles.AssumeUniversal, out var dto) ? dto : null;
            case ColKind.Guid:
                return v switch { string s when Guid.TryParse(s, out var g) => g, byte[] { Length: 16 } b => new Guid(b), _ => null };
            case ColKind.VarBinary:
                return v as byte[];
            default:
                return v switch { string s => s, double d => d.ToString("R", Inv), byte[] b => "0x" + Convert.ToHexString(b), _ => Convert.ToString(v, Inv) };
        }
    }
}
