// Stand-in for Microsoft SQL Server: runs parsed T-SQL statements on one SQLite connection and writes TDS result tokens.
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace BravoLia.Stubs.SqlServer;

/// <summary>Executes T-SQL (batches, sp_executesql, stored procedures) against a catalog's SQLite connection.</summary>
internal sealed class Engine(SqliteConnection db)
{
    public readonly SqliteConnection Db = db;
    public SqliteTransaction? Tx;
    public long TxId;
    private int nested;
    public TokenWriter Out = new();
    private long rowCount;

    private sealed class Scope { public readonly Dictionary<string, object?> Vars = new(); }
    private sealed class ReturnSignal(int status) : Exception { public readonly int Status = status; }
    private sealed record ProcParam(string Name, string Type, List<Tok>? Default);
    private sealed record ProcDef(List<ProcParam> Params, List<Stmt> Body);

    private static readonly Dictionary<string, List<Stmt>> ParseCache = new();
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fffffff";

    // ------------------------------------------------------------------ entry points

    public void RunBatch(string sql) => ExecList(ParseCached(sql), new Scope(), false);

    public void RunExecuteSql(string stmt, string? paramDecl, List<(string Name, object Value)> args)
    {
        var scope = new Scope();
        if (!string.IsNullOrWhiteSpace(paramDecl))
            foreach (var p in ParseParams(TSql.Tokenize(paramDecl)))
                scope.Vars[p.Name] = null;
        foreach (var (name, value) in args)
            if (name.Length > 0) scope.Vars[Canon(name)] = ToSqlite(value);
        ExecList(ParseCached(stmt), scope, true);
    }

    public int RunProc(string name, List<(string Name, object? Value)> args)
    {
        var def = LoadProc(name);
        var scope = new Scope();
        int positional = 0;
        foreach (var p in def.Params)
        {
            int idx = args.FindIndex(a => a.Name.Length > 0 && Canon(a.Name) == p.Name);
            if (idx < 0 && positional < args.Count && args[positional].Name.Length == 0) idx = positional++;
            object? v = idx >= 0 ? ToSqlite(args[idx].Value) : p.Default != null ? EvalScalar(p.Default, scope) : null;
            scope.Vars[p.Name] = Functions.Cast(v, p.Type, truncate: false);
        }
        foreach (var a in args) if (a.Name.Length > 0) scope.Vars.TryAdd(Canon(a.Name), ToSqlite(a.Value));
        try { ExecList(def.Body, scope, true); }
        catch (ReturnSignal r) { return r.Status; }
        return 0;
    }

    // ------------------------------------------------------------------ transactions

    public void Begin()
    {
        if (Tx != null) { nested++; return; }
        Tx = Db.BeginTransaction(deferred: false);
        TxId++;
    }

    public void Commit()
    {
        if (Tx == null) throw new SqlError("The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.", 3902);
        if (nested > 0) { nested--; return; }
        Tx.Commit(); Tx.Dispose(); Tx = null;
    }

    public void CommitAll()
    {
        nested = 0;
        if (Tx != null) Commit();
    }

    public void Rollback()
    {
        nested = 0;
        if (Tx == null) return;
        Tx.Rollback(); Tx.Dispose(); Tx = null;
    }

    // ------------------------------------------------------------------ statements

    private static List<Stmt> ParseCached(string sql)
    {
        lock (ParseCache)
            if (ParseCache.TryGetValue(sql, out var hit)) return hit;
        var parsed = TSql.Parse(TSql.Tokenize(sql));
        lock (ParseCache) { if (ParseCache.Count > 5000) ParseCache.Clear(); ParseCache[sql] = parsed; }
        return parsed;
    }

    private void ExecList(List<Stmt> list, Scope sc, bool inProc)
    {
        foreach (var s in list) Exec(s, sc, inProc);
    }

    private void Exec(Stmt s, Scope sc, bool inProc)
    {
        switch (s)
        {
            case BlockStmt b: ExecList(b.Body, sc, inProc); break;
            case IfStmt i:
                var c = EvalScalar(Tok0("CASE WHEN").Concat(i.Cond).Concat(Tok0("THEN 1 ELSE 0 END")).ToList(), sc);
                if (c is long l && l == 1) Exec(i.Then, sc, inProc);
                else if (i.Else != null) Exec(i.Else, sc, inProc);
                break;
            case TryStmt t:
                try { ExecList(t.Body, sc, inProc); }
                catch (Exception e) when (e is SqlError or SqliteException) { ExecList(t.Catch, sc, inProc); }
                break;
            case SimpleStmt ss: ExecSimple(ss.Toks, sc, inProc); break;
        }
    }

    private static List<Tok> Tok0(string sql) => TSql.Tokenize(" " + sql);

    private void ExecSimple(List<Tok> t, Scope sc, bool inProc)
    {
        var first = t[0].Text.ToUpperInvariant();
        Tok? second = t.Count > 1 ? t[1] : null;
        switch (first)
        {
            case "SET":
                if (second != null && second.IsVar)
                {
                    if (t.Count < 4) throw new SqlError("Incorrect syntax near SET.", 102);
                    var expr = t.Skip(3).ToList();
                    if (t[2].Text is "+=" or "-=" or "*=" or "/=")
                        expr = new List<Tok> { second, new(TokKind.Punct, t[2].Text[..1], true), new(TokKind.Punct, "(", true) }.Concat(expr).Append(new Tok(TokKind.Punct, ")", false)).ToList();
                    sc.Vars[Canon(second.Text)] = EvalScalar(expr, sc);
                    rowCount = 1;
                }
                else rowCount = 0; // SET NOCOUNT / ANSI_WARNINGS / XACT_ABORT / TEXTSIZE / ... are accepted and ignored
                return;
            case "DECLARE":
                foreach (var part in TSql.SplitTopLevel(t.Skip(1).ToList(), ","))
                {
                    if (part.Count < 2 || !part[0].IsVar) throw new SqlError("Incorrect syntax near DECLARE.", 102);
                    int k = part[1].Is("AS") ? 2 : 1;
                    if (part.Count > k && part[k].IsAny("TABLE", "CURSOR")) throw new SqlError("Table variables and cursors are not supported by the SQL Server stub.", 50000);
                    int eq = part.FindIndex(x => x.IsP("="));
                    var type = TSql.Join(part.GetRange(k, (eq < 0 ? part.Count : eq) - k));
                    object? v = eq < 0 ? null : EvalScalar(part.Skip(eq + 1).ToList(), sc);
                    sc.Vars[Canon(part[0].Text)] = Functions.Cast(v, type, truncate: true);
                }
                return;
            case "PRINT": case "USE": case "GRANT": case "DENY": case "REVOKE": case "SAVE": rowCount = 0; return;
            case "RETURN":
                throw new ReturnSignal(t.Count > 1 ? Convert.ToInt32(EvalScalar(t.Skip(1).ToList(), sc) ?? 0L) : 0);
            case "BEGIN": Begin(); rowCount = 0; return;
            case "COMMIT": Commit(); rowCount = 0; return;
            case "ROLLBACK": Rollback(); rowCount = 0; return;
            case "RAISERROR":
            {
                var inner = t.Skip(1).ToList();
                if (inner.Count > 0 && inner[0].IsP("(")) inner = inner.Skip(1).Take(inner.FindLastIndex(x => x.IsP(")")) - 1).ToList();
                var parts = TSql.SplitTopLevel(inner, ",");
                var msg = Convert.ToString(EvalScalar(parts[0], sc), Inv) ?? "";
                long sev = parts.Count > 1 ? Convert.ToInt64(EvalScalar(parts[1], sc) ?? 16L) : 16;
                if (sev >= 11) throw new SqlError(msg, 50000);
                return;
            }
            case "THROW":
            {
                var parts = TSql.SplitTopLevel(t.Skip(1).ToList(), ",");
                if (parts.Count < 2) throw new SqlError("THROW without arguments is not supported by the SQL Server stub.");
                throw new SqlError(Convert.ToString(EvalScalar(parts[1], sc), Inv) ?? "", Convert.ToInt32(EvalScalar(parts[0], sc) ?? 50000L));
            }
            case "EXEC": case "EXECUTE": ExecCall(t, sc); return;
            case "CREATE": case "ALTER":
                if (TSql.IsProcDefinition(t, 0)) { StoreProc(t); return; }
                if (first == "ALTER" && second != null && second.Is("TABLE"))
                {
                    int add = t.FindIndex(x => x.Is("ADD"));
                    int dflt = t.FindIndex(x => x.Is("DEFAULT")), forAt = TSql.LastTopLevel(t, "FOR");
                    if (add > 0 && dflt > add && forAt > dflt && forAt + 1 < t.Count)
                    { AddDefault(TSql.StripSchema(t.GetRange(2, add - 2)), t.GetRange(dflt + 1, forAt - dflt - 1), t[forAt + 1].Name); return; }
                    if (add < 0 || add + 1 >= t.Count || t[add + 1].IsAny("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK", "DEFAULT")) return; // constraints on existing tables are ignored
                    var table = TSql.StripSchema(t.GetRange(2, add - 2));
                    var col = TSql.RewriteDdl(TSql.Tokenize("CREATE TABLE x (" + TSql.Join(t.Skip(add + 1)) + ")"))!;
                    var def = col[(col.IndexOf('(') + 1)..col.LastIndexOf(')')].Trim();
                    RunDirect($"ALTER TABLE {TSql.Join(table)} ADD COLUMN {def}");
                    return;
                }
                if (second != null && second.IsAny("VIEW")) { RunSql(t, sc, inProc); return; }
                var ddl = TSql.RewriteDdl(t);
                if (ddl == null) { Console.Error.WriteLine($"[sqlserver-stub] ignored: {Preview(t)}"); return; }
                RunDirect(ddl);
                return;
            case "DROP":
                if (second != null && second.IsAny("PROC", "PROCEDURE"))
                {
                    var name = ProcName(t.Skip(2).SkipWhile(x => x.IsAny("IF", "EXISTS")).ToList());
                    using var cmd = Command("DELETE FROM __stub_procs WHERE name = @n");
                    cmd.Parameters.AddWithValue("@n", name);
                    cmd.ExecuteNonQuery();
                    return;
                }
                RunSql(t, sc, inProc);
                return;
            case "TRUNCATE":
                RunSql(Tok0("DELETE FROM").Concat(t.Skip(2)).ToList(), sc, inProc);
                return;
            case "MERGE": case "WHILE":
                throw new SqlError($"{first} is not supported by the SQL Server stub.");
            case "SELECT" when second != null && second.IsVar && t.Count > 2 && t[2].IsP("="):
                SelectAssign(t, sc);
                return;
            default:
                RunSql(t, sc, inProc);
                return;
        }
    }

    /// <summary>ALTER TABLE t ADD [CONSTRAINT c] DEFAULT expr FOR col: rebuilds the (still empty) table with the default.</summary>
    private void AddDefault(List<Tok> tableToks, List<Tok> expr, string column)
    {
        var table = TSql.ProcNameLike(tableToks);
        using (var count = Command($"SELECT count(*) FROM \"{table}\""))
            if ((long)count.ExecuteScalar()! > 0) { Console.Error.WriteLine($"[sqlserver-stub] ignored DEFAULT for {table}.{column}: table has rows"); return; }
        string create;
        var indexes = new List<string>();
        using (var q = Command("SELECT type, sql FROM sqlite_master WHERE tbl_name = @t COLLATE NOCASE AND sql IS NOT NULL"))
        {
            q.Parameters.AddWithValue("@t", table);
            using var r = q.ExecuteReader();
            create = "";
            while (r.Read()) { if (r.GetString(0) == "table") create = r.GetString(1); else indexes.Add(r.GetString(1)); }
        }
        if (create.Length == 0) throw new SqlError($"Cannot find the object \"{table}\".", 4902);
        var toks = TSql.Tokenize(create);
        int open = toks.FindIndex(x => x.IsP("("));
        int depth = 0, close = toks.Count - 1;
        for (int i = open; i < toks.Count; i++) { if (toks[i].IsP("(")) depth++; else if (toks[i].IsP(")") && --depth == 0) { close = i; break; } }
        var elements = TSql.SplitTopLevel(toks.GetRange(open + 1, close - open - 1), ",").Select(TSql.Join).ToList();
        int at = elements.FindIndex(e => TSql.Tokenize(e) is { Count: > 0 } et && et[0].Name.Equals(column, StringComparison.OrdinalIgnoreCase));
        if (at < 0) throw new SqlError($"Invalid column name '{column}'.", 207);
        elements[at] += " DEFAULT (" + TSql.Rewrite(expr, new HashSet<string>()) + ")";
        RunDirect($"DROP TABLE \"{table}\"");
        RunDirect($"{TSql.Join(toks.Take(open))} (\n  {string.Join(",\n  ", elements)}\n)");
        foreach (var ix in indexes) RunDirect(ix);
    }

    private static string Preview(List<Tok> t) { var s = TSql.Join(t); return s.Length > 80 ? s[..80] + "..." : s; }

    private void RunDirect(string sql)
    {
        using var cmd = Command(sql);
        cmd.ExecuteNonQuery();
    }

    private SqliteCommand Command(string sql)
    {
        var cmd = Db.CreateCommand();
        cmd.CommandText = sql;
        cmd.Transaction = Tx;
        return cmd;
    }

    private SqliteCommand Prepare(List<Tok> t, Scope sc, string prefix = "")
    {
        var vars = new HashSet<string>();
        var sql = prefix + TSql.Rewrite(t, vars);
        var cmd = Command(sql);
        foreach (var v in vars)
        {
            object? value;
            if (v == "@__rowcount") value = rowCount;
            else if (v == "@__trancount") value = Tx == null ? 0L : 1L + nested;
            else if (!sc.Vars.TryGetValue(v, out value)) { cmd.Dispose(); throw new SqlError($"Must declare the scalar variable \"{v}\".", 137); }
            cmd.Parameters.AddWithValue(v, value ?? DBNull.Value);
        }
        return cmd;
    }

    private object? EvalScalar(List<Tok> expr, Scope sc)
    {
        using var cmd = Prepare(expr, sc, "SELECT ");
        var v = cmd.ExecuteScalar();
        return v is DBNull ? null : v;
    }

    private void SelectAssign(List<Tok> t, Scope sc)
    {
        // SELECT @a = expr, @b = expr [FROM ...]: strip the targets, run the query, keep the last row.
        var targets = new List<string>();
        var q = new List<Tok> { t[0] };
        int depth = 0; bool itemStart = true, inList = true;
        for (int i = 1; i < t.Count; i++)
        {
            var x = t[i];
            if (x.IsP("(")) depth++; else if (x.IsP(")")) depth--;
            if (depth == 0 && x.Is("FROM")) inList = false;
            if (inList && depth == 0 && itemStart && x.IsVar && i + 1 < t.Count && t[i + 1].IsP("="))
            { targets.Add(Canon(x.Text)); i++; itemStart = false; continue; }
            itemStart = depth == 0 && x.IsP(",");
            q.Add(x);
        }
        using var cmd = Prepare(q, sc);
        using var r = cmd.ExecuteReader();
        long n = 0;
        while (r.Read())
        {
            n++;
            for (int i = 0; i < targets.Count && i < r.FieldCount; i++) sc.Vars[targets[i]] = r.IsDBNull(i) ? null : r.GetValue(i);
        }
        rowCount = n;
    }

    private void RunSql(List<Tok> t, Scope sc, bool inProc)
    {
        using var cmd = Prepare(t, sc);
        using var r = cmd.ExecuteReader();
        ushort curCmd = MainVerb(t);
        byte doneToken = inProc ? (byte)0xFF : (byte)0xFD;
        ushort inx = Tx != null ? TdsConst.DoneInXact : (ushort)0;
        if (r.FieldCount > 0)
        {
            var rs = Results.Build(r);
            while (r.NextResult()) { }
            Out.ResultSet(rs);
            rowCount = rs.Rows.Count;
            long affected = r.RecordsAffected;
            if (curCmd != TdsConst.CmdSelect && affected >= 0) rowCount = affected;
            Out.Done(doneToken, (ushort)(TdsConst.DoneMore | TdsConst.DoneCount | inx), curCmd, rowCount);
            return;
        }
        while (r.NextResult()) { }
        if (curCmd is TdsConst.CmdInsert or TdsConst.CmdUpdate or TdsConst.CmdDelete)
        {
            rowCount = Math.Max(0, r.RecordsAffected);
            Out.Done(doneToken, (ushort)(TdsConst.DoneMore | TdsConst.DoneCount | inx), curCmd, rowCount);
        }
        else rowCount = 0;
    }

    private static ushort MainVerb(List<Tok> t)
    {
        int depth = 0;
        foreach (var x in t)
        {
            if (x.IsP("(")) depth++; else if (x.IsP(")")) depth--;
            else if (depth == 0)
            {
                if (x.Is("INSERT")) return TdsConst.CmdInsert;
                if (x.Is("UPDATE")) return TdsConst.CmdUpdate;
                if (x.Is("DELETE")) return TdsConst.CmdDelete;
                if (x.Is("SELECT")) return TdsConst.CmdSelect;
            }
        }
        return 0;
    }

    // ------------------------------------------------------------------ procedures

    private void ExecCall(List<Tok> t, Scope sc)
    {
        int i = 1;
        string? retVar = null;
        if (i + 1 < t.Count && t[i].IsVar && t[i + 1].IsP("=")) { retVar = Canon(t[i].Text); i += 2; }
        int nameStart = i;
        while (i < t.Count && (t[i].IsIdent || t[i].IsP(".")) && !(i > nameStart && !t[i - 1].IsP(".") && !t[i].IsP("."))) i++;
        var name = ProcName(t.GetRange(nameStart, i - nameStart));
        var args = new List<(string Name, object? Value)>();
        if (i < t.Count)
            foreach (var part in TSql.SplitTopLevel(t.Skip(i).ToList(), ","))
            {
                var p = part.Where(x => !x.IsAny("OUTPUT", "OUT")).ToList();
                if (p.Count == 0) continue;
                if (p.Count > 2 && p[0].IsVar && p[1].IsP("=")) args.Add((p[0].Text, EvalScalar(p.Skip(2).ToList(), sc)));
                else args.Add(("", EvalScalar(p, sc)));
            }
        if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            var stmt = Convert.ToString(args.ElementAtOrDefault(0).Value, Inv) ?? "";
            var decl = Convert.ToString(args.ElementAtOrDefault(1).Value, Inv);
            RunExecuteSql(stmt, decl, args.Skip(2).Select(a => (a.Name, a.Value ?? DBNull.Value)).ToList());
            return;
        }
        if (!ProcExists(name) && (name.StartsWith("sp_", StringComparison.OrdinalIgnoreCase) || name.StartsWith("xp_", StringComparison.OrdinalIgnoreCase)))
        { Console.Error.WriteLine($"[sqlserver-stub] ignored system procedure {name}"); return; }
        int status = RunProc(name, args);
        if (retVar != null) sc.Vars[retVar] = (long)status;
    }

    public static string ProcName(List<Tok> nameToks)
    {
        var idents = nameToks.Where(x => x.IsIdent).ToList();
        return idents.Count == 0 ? "" : idents[^1].Name;
    }

    public static string ProcName(string rpcName) => ProcName(TSql.Tokenize(rpcName));

    private bool ProcExists(string name)
    {
        using var cmd = Command("SELECT count(*) FROM __stub_procs WHERE name = @n");
        cmd.Parameters.AddWithValue("@n", name);
        return (long)cmd.ExecuteScalar()! > 0;
    }

    private void StoreProc(List<Tok> t)
    {
        int i = 1;
        if (t[i].Is("OR")) i += 2;
        i++; // PROC / PROCEDURE
        int nameStart = i;
        while (i < t.Count && (t[i].IsP(".") || (t[i].IsIdent && (i == nameStart || t[i - 1].IsP("."))))) i++;
        var name = ProcName(t.GetRange(nameStart, i - nameStart));
        int asAt = -1, depth = 0;
        for (int k = i; k < t.Count; k++)
        {
            if (t[k].IsP("(")) depth++; else if (t[k].IsP(")")) depth--;
            else if (depth == 0 && t[k].Is("AS")) { asAt = k; break; }
        }
        if (asAt < 0) throw new SqlError($"Incorrect syntax in CREATE PROCEDURE {name}: missing AS.", 102);
        var paramToks = t.GetRange(i, asAt - i);
        int with = TSql.LastTopLevel(paramToks, "WITH");
        if (with >= 0) paramToks = paramToks.Take(with).ToList();
        if (paramToks.Count > 0 && paramToks[0].IsP("(") && paramToks[^1].IsP(")")) paramToks = paramToks.Skip(1).SkipLast(1).ToList();
        var body = TSql.Join(t.Skip(asAt + 1));
        TSql.Parse(TSql.Tokenize(body)); // reject bodies we cannot run early
        using var cmd = Command("INSERT OR REPLACE INTO __stub_procs (name, params, body) VALUES (@n, @p, @b)");
        cmd.Parameters.AddWithValue("@n", name);
        cmd.Parameters.AddWithValue("@p", TSql.Join(paramToks));
        cmd.Parameters.AddWithValue("@b", body);
        cmd.ExecuteNonQuery();
    }

    private ProcDef LoadProc(string name)
    {
        using var cmd = Command("SELECT params, body FROM __stub_procs WHERE name = @n");
        cmd.Parameters.AddWithValue("@n", name);
        using var r = cmd.ExecuteReader();
        if (!r.Read()) throw new SqlError($"Could not find stored procedure '{name}'.", 2812);
        return new ProcDef(ParseParams(TSql.Tokenize(r.GetString(0))), ParseCached(r.GetString(1)));
    }

    private static List<ProcParam> ParseParams(List<Tok> t)
    {
        var list = new List<ProcParam>();
        foreach (var part in TSql.SplitTopLevel(t, ","))
        {
            var p = part.Where(x => !x.IsAny("OUTPUT", "OUT", "READONLY")).ToList();
            if (p.Count == 0 || !p[0].IsVar) continue;
            int k = p.Count > 1 && p[1].Is("AS") ? 2 : 1;
            int eq = p.FindIndex(x => x.IsP("="));
            var type = TSql.Join(p.GetRange(k, (eq < 0 ? p.Count : eq) - k));
            list.Add(new ProcParam(Canon(p[0].Text), type, eq < 0 ? null : p.Skip(eq + 1).ToList()));
        }
        return list;
    }

    private static string Canon(string name) => (name.StartsWith('@') ? name : "@" + name).ToLowerInvariant();

    /// <summary>Converts a decoded TDS value to what is bound in SQLite.</summary>
    public static object? ToSqlite(object? v) => v switch
    {
        null or DBNull => null,
        bool b => b ? 1L : 0L,
        decimal d => (double)d,
        DateTime dt => dt.ToString(DateFormat, Inv),
        DateTimeOffset dto => dto.ToString(DateFormat + " zzz", Inv),
        TimeSpan ts => ts.ToString(@"hh\:mm\:ss\.fffffff", Inv),
        Guid g => g.ToString("D").ToUpperInvariant(),
        int i => (long)i,
        _ => v,
    };
}
