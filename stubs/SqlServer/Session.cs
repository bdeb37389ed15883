// Stand-in for Microsoft SQL Server: one client connection — PRELOGIN, LOGIN7, SQL batches, RPCs, transactions, attention.
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace BravoLia.Stubs.SqlServer;

internal sealed class Session(SqlServerStub server, TcpClient client) : IDisposable
{
    private readonly TdsStream tds = new(client.GetStream());
    private Engine? engine;
    private string catalog = "master";

    public void Run()
    {
        try
        {
            while (true)
            {
                var msg = tds.ReadMessage();
                if (msg == null) break;
                var (type, status, data) = msg.Value;
                switch (type)
                {
                    case TdsConst.PreLogin: PreLogin(); break;
                    case TdsConst.Login7: if (!Login(data)) return; break;
                    case TdsConst.SqlBatch: case TdsConst.Rpc: case TdsConst.TransMgr: Request(type, status, data); break;
                    case TdsConst.Attention:
                    {
                        var w = new TokenWriter();
                        w.Done(0xFD, TdsConst.DoneAttn, 0, 0);
                        tds.WriteMessage(TdsConst.Reply, w.ToArray());
                        break;
                    }
                    default: return; // SSPI, federated auth, bulk load: not supported
                }
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException or InvalidDataException) { }
        catch (Exception e) { Console.Error.WriteLine($"[sqlserver-stub] connection closed after an internal error: {e}"); }
        finally { Dispose(); }
    }

    public void Dispose()
    {
        try { engine?.Rollback(); } catch { }
        engine?.Db.Dispose();
        engine = null;
        client.Dispose();
    }

    private void PreLogin()
    {
        // Options: VERSION, ENCRYPTION (NOT_SUP: no TLS at all), INSTOPT, THREADID, MARS.
        var opts = new (byte Token, byte[] Data)[]
        {
            (0, new byte[] { 16, 0, 0x07, 0xD0, 0, 0 }),
            (1, new byte[] { 2 }),
            (2, new byte[] { 0 }),
            (3, new byte[4]),
            (4, new byte[] { 0 }),
        };
        var w = new TokenWriter();
        int offset = opts.Length * 5 + 1;
        foreach (var (token, d) in opts)
        {
            w.Byte(token);
            w.Byte((byte)(offset >> 8)); w.Byte((byte)offset);
            w.Byte((byte)(d.Length >> 8)); w.Byte((byte)d.Length);
            offset += d.Length;
        }
        w.Byte(0xFF);
        foreach (var (_, d) in opts) w.Bytes(d);
        tds.WriteMessage(TdsConst.Reply, w.ToArray());
    }

    private bool Login(byte[] data)
    {
        int requested = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(8));
        string Field(int at)
        {
            int off = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(at));
            int len = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(at + 2));
            return len == 0 ? "" : Encoding.Unicode.GetString(data, off, len * 2);
        }
        var db = Field(68);
        if (db.Length > 0) catalog = db;
        var w = new TokenWriter();
        try
        {
            engine = new Engine(server.OpenCatalog(catalog));
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"[sqlserver-stub] cannot open catalog {catalog}: {e.Message}");
            w.Error(4060, 1, 11, $"Cannot open database \"{catalog}\" requested by the login. {e.Message}");
            w.Done(0xFD, TdsConst.DoneError, 0, 0);
            tds.WriteMessage(TdsConst.Reply, w.ToArray());
            return false;
        }
        int packetSize = requested is >= 512 and <= 32767 ? requested : 4096;
        w.EnvChange(1, catalog, "master");
        w.EnvChangeBytes(7, TdsConst.Collation, Array.Empty<byte>());
        w.EnvChange(2, "us_english", "");
        w.LengthPrefixed(0xAD, x =>
        {
            x.Byte(1);
            x.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            x.BVarChar("Microsoft SQL Server");
            x.Bytes(new byte[] { 16, 0, 0x07, 0xD0 });
        });
        if ((data[27] & 0x10) != 0) { w.Byte(0xAE); w.Byte(0xFF); } // FEATUREEXTACK: nothing acknowledged
        w.EnvChange(4, packetSize.ToString(), "4096");
        w.Done(0xFD, 0, 0, 0);
        tds.WriteMessage(TdsConst.Reply, w.ToArray());
        tds.PacketSize = packetSize;
        return true;
    }

    private void Request(byte type, byte status, byte[] data)
    {
        var e = engine!;
        e.Out = new TokenWriter();
        if ((status & (TdsConst.StatusReset | TdsConst.StatusResetSkipTran)) != 0)
        {
            if ((status & TdsConst.StatusReset) != 0) e.Rollback();
            e.Out.EnvChangeBytes(18, Array.Empty<byte>(), Array.Empty<byte>());
        }
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        switch (type)
        {
            case TdsConst.SqlBatch:
            {
                var sql = Encoding.Unicode.GetString(data, r.Pos, data.Length - r.Pos);
                ushort done = Guard(e, () => e.RunBatch(sql));
                e.Out.Done(0xFD, done, 0, 0);
                break;
            }
            case TdsConst.Rpc: Rpc(e, r); break;
            case TdsConst.TransMgr: TransMgr(e, r); break;
        }
        tds.WriteMessage(TdsConst.Reply, e.Out.ToArray());
    }

    /// <summary>Runs an action; a failure becomes an ERROR token. Returns the DONE status for the end of the request.</summary>
    private static ushort Guard(Engine e, Action action, string proc = "")
    {
        try { action(); return 0; }
        catch (Exception ex)
        {
            var (number, message) = ex switch
            {
                SqlError s => (s.Number, s.Message),
                SqliteException s => (MapSqlite(s), s.Message),
                _ => (50000, ex.Message),
            };
            e.Out.Error(number, 1, 16, message, proc);
            return TdsConst.DoneError;
        }
    }

    private static int MapSqlite(SqliteException e)
    {
        var m = e.Message;
        if (m.Contains("NOT NULL constraint")) return 515;
        if (m.Contains("UNIQUE constraint")) return 2627;
        if (m.Contains("CHECK constraint") || m.Contains("FOREIGN KEY constraint")) return 547;
        if (m.Contains("no such table")) return 208;
        if (m.Contains("no such column")) return 207;
        return 50000;
    }

    private void Rpc(Engine e, TdsReader r)
    {
        while (!r.End)
        {
            int nameLen = r.UShort();
            string name = nameLen == 0xFFFF ? ProcIdName(r.UShort()) : r.Unicode(nameLen);
            r.UShort(); // option flags
            var args = new List<(string Name, object Value)>();
            string? decodeError = null;
            while (!r.End && r.Data[r.Pos] is not (0xFF or 0xFE or 0x80))
            {
                var pname = r.BVarChar();
                r.Byte(); // status flags (by-ref output values are not returned)
                try { args.Add((pname, r.ReadTypedValue())); }
                catch (NotSupportedException ex) { decodeError = ex.Message; r.Pos = r.Data.Length; }
            }
            bool more = !r.End;
            if (more) r.Byte();
            int ret = 0;
            ushort status = Guard(e, () =>
            {
                if (decodeError != null) throw new SqlError(decodeError);
                var proc = Engine.ProcName(name);
                if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    var stmt = args.Count > 0 ? args[0].Value as string ?? "" : "";
                    var decl = args.Count > 1 ? args[1].Value as string : null;
                    e.RunExecuteSql(stmt, decl, args.Skip(2).ToList());
                }
                else ret = e.RunProc(proc, args.Select(a => (a.Name, (object?)a.Value)).ToList());
            }, name);
            if (status == 0) e.Out.ReturnStatus(ret);
            e.Out.Done(0xFE, (ushort)(status | (more ? TdsConst.DoneMore : 0)), 0, 0);
        }
    }

    private static string ProcIdName(int id) => id switch
    {
        10 => "sp_executesql",
        _ => $"sp_procid_{id}",
    };

    private void TransMgr(Engine e, TdsReader r)
    {
        int request = r.UShort();
        var id = new byte[8];
        ushort status = Guard(e, () =>
        {
            switch (request)
            {
                case 5: // TM_BEGIN_XACT
                    e.Begin();
                    BinaryPrimitives.WriteInt64LittleEndian(id, e.TxId);
                    e.Out.EnvChangeBytes(8, id, Array.Empty<byte>());
                    break;
                case 7: // TM_COMMIT_XACT
                    BinaryPrimitives.WriteInt64LittleEndian(id, e.TxId);
                    e.CommitAll();
                    e.Out.EnvChangeBytes(9, Array.Empty<byte>(), id);
                    break;
                case 8: // TM_ROLLBACK_XACT
                    BinaryPrimitives.WriteInt64LittleEndian(id, e.TxId);
                    e.Rollback();
                    e.Out.EnvChangeBytes(10, Array.Empty<byte>(), id);
                    break;
                case 9: // TM_SAVE_XACT: savepoints are not kept
                    break;
                default:
                    throw new SqlError($"Transaction manager request {request} is not supported by the SQL Server stub.");
            }
        });
        e.Out.Done(0xFD, status, 0, 0);
    }
}
