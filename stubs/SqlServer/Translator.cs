// Stand-in for Microsoft SQL Server: tokenizer, statement splitter and T-SQL to SQLite rewriter.
using System.Text;

namespace BravoLia.Stubs.SqlServer;

internal enum TokKind { Word, Quoted, Str, Num, Punct }

/// <summary>One significant token; Space tells whether whitespace or a comment preceded it.</summary>
internal sealed record Tok(TokKind Kind, string Text, bool Space)
{
    public bool Is(string word) => Kind == TokKind.Word && Text.Equals(word, StringComparison.OrdinalIgnoreCase);
    public bool IsAny(params string[] words) => Kind == TokKind.Word && words.Any(w => Text.Equals(w, StringComparison.OrdinalIgnoreCase));
    public bool IsP(string p) => Kind == TokKind.Punct && Text == p;
    public bool IsVar => Kind == TokKind.Word && Text.StartsWith('@') && !Text.StartsWith("@@");
    /// <summary>Identifier text without brackets/quotes.</summary>
    public string Name => Kind == TokKind.Quoted ? Text[1..^1].Replace("]]", "]").Replace("\"\"", "\"") : Text;
    public bool IsIdent => Kind == TokKind.Quoted || (Kind == TokKind.Word && !Text.StartsWith('@'));
    public override string ToString() => Text;
}

/// <summary>Parsed T-SQL statements: a plain statement, a BEGIN..END block or an IF.</summary>
internal abstract record Stmt;
internal sealed record SimpleStmt(List<Tok> Toks) : Stmt;
internal sealed record BlockStmt(List<Stmt> Body) : Stmt;
internal sealed record IfStmt(List<Tok> Cond, Stmt Then, Stmt? Else) : Stmt;
internal sealed record TryStmt(List<Stmt> Body, List<Stmt> Catch) : Stmt;

internal static class TSql
{
    public static List<Tok> Tokenize(string sql)
    {
        var list = new List<Tok>();
        int i = 0, n = sql.Length;
        bool space = false;
        while (i < n)
        {
            char c = sql[i];
            if (char.IsWhiteSpace(c)) { i++; space = true; continue; }
            if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; space = true; continue; }
            if (c == '/' && i + 1 < n && sql[i + 1] == '*')
            {
                int depth = 0;
                do
                {
                    if (sql[i] == '/' && i + 1 < n && sql[i + 1] == '*') { depth++; i += 2; }
                    else if (sql[i] == '*' && i + 1 < n && sql[i + 1] == '/') { depth--; i += 2; }
                    else i++;
                } while (i < n && depth > 0);
                space = true; continue;
            }
            int start = i;
            TokKind kind;
            if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\''))
            {
                if (c != '\'') { i++; start = i; }
                i++;
                while (i < n) { if (sql[i] == '\'') { if (i + 1 < n && sql[i + 1] == '\'') i += 2; else break; } else i++; }
                i++; kind = TokKind.Str;
            }
            else if (c == '[')
            {
                i++;
                while (i < n) { if (sql[i] == ']') { if (i + 1 < n && sql[i + 1] == ']') i += 2; else break; } else i++; }
                i++; kind = TokKind.Quoted;
            }
            else if (c == '"')
            {
                i++;
                while (i < n) { if (sql[i] == '"') { if (i + 1 < n && sql[i + 1] == '"') i += 2; else break; } else i++; }
                i++; kind = TokKind.Quoted;
            }
            else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
            {
                if (c == '0' && i + 1 < n && (sql[i + 1] == 'x' || sql[i + 1] == 'X')) { i += 2; while (i < n && Uri.IsHexDigit(sql[i])) i++; }
                else
                {
                    while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    if (i < n && (sql[i] == 'e' || sql[i] == 'E') && i + 1 < n && (char.IsDigit(sql[i + 1]) || sql[i + 1] is '+' or '-'))
                    { i += 2; while (i < n && char.IsDigit(sql[i])) i++; }
                }
                kind = TokKind.Num;
            }
            else if (char.IsLetter(c) || c is '_' or '@' or '#')
            {
                i++;
                while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] is '_' or '@' or '#' or '$')) i++;
                kind = TokKind.Word;
            }
            else
            {
                string two = i + 1 < n ? sql.Substring(i, 2) : "";
                i += two is "<>" or "<=" or ">=" or "!=" or "!<" or "!>" or "+=" or "-=" or "*=" or "/=" or "||" or "::" ? 2 : 1;
                kind = TokKind.Punct;
            }
            list.Add(new Tok(kind, sql[start..Math.Min(i, n)], space));
            space = false;
        }
        return list;
    }

    public static string Join(IEnumerable<Tok> toks)
    {
        var sb = new StringBuilder();
        foreach (var t in toks)
        {
            if (sb.Length > 0 && t.Space) sb.Append(' ');
            sb.Append(t.Text);
        }
        return sb.ToString();
    }

    // ---------------------------------------------------------------- parsing into statements

    private static readonly string[] AlwaysStart =
        { "IF", "ELSE", "BEGIN", "END", "DECLARE", "PRINT", "RETURN", "EXEC", "EXECUTE", "CREATE", "ALTER", "DROP", "TRUNCATE",
          "USE", "COMMIT", "ROLLBACK", "RAISERROR", "THROW", "WHILE", "MERGE", "GRANT", "DENY", "REVOKE", "SAVE" };
    private static readonly string[] WithNotCte = { "TIES", "ROLLUP", "CUBE", "CHECK", "NOCHECK", "RECOMPILE", "ENCRYPTION", "SCHEMABINDING", "EXECUTE", "NATIVE_COMPILATION", "VIEW_METADATA" };

    public static List<Stmt> Parse(List<Tok> toks)
    {
        int pos = 0;
        var list = ParseList(toks, ref pos, false);
        if (pos < toks.Count) throw new SqlError($"Incorrect syntax near '{toks[pos].Text}'.", 102);
        return list;
    }

    private static List<Stmt> ParseList(List<Tok> t, ref int pos, bool untilEnd)
    {
        var list = new List<Stmt>();
        while (pos < t.Count)
        {
            if (t[pos].IsP(";")) { pos++; continue; }
            if (untilEnd && t[pos].Is("END")) break;
            list.Add(ParseStmt(t, ref pos));
        }
        return list;
    }

    private static Stmt ParseStmt(List<Tok> t, ref int pos)
    {
        var first = t[pos];
        Tok? next = pos + 1 < t.Count ? t[pos + 1] : null;
        if (first.Is("BEGIN") && next != null && next.Is("TRY"))
        {
            pos += 2;
            var body = ParseList(t, ref pos, true);
            Expect(t, ref pos, "END"); Expect(t, ref pos, "TRY");
            while (pos < t.Count && t[pos].IsP(";")) pos++;
            var katch = new List<Stmt>();
            if (pos + 1 < t.Count && t[pos].Is("BEGIN") && t[pos + 1].Is("CATCH"))
            {
                pos += 2;
                katch = ParseList(t, ref pos, true);
                Expect(t, ref pos, "END"); Expect(t, ref pos, "CATCH");
            }
            return new TryStmt(body, katch);
        }
        if (first.Is("BEGIN") && !(next != null && next.IsAny("TRAN", "TRANSACTION", "DISTRIBUTED")))
        {
            pos++;
            var body = ParseList(t, ref pos, true);
            Expect(t, ref pos, "END");
            return new BlockStmt(body);
        }
        if (first.Is("IF"))
        {
            pos++;
            int start = pos;
            ScanSimple(t, ref pos, "IF");
            var cond = t.GetRange(start, pos - start);
            if (pos >= t.Count) throw new SqlError("Incorrect syntax near the end of the IF statement.", 102);
            var then = ParseStmt(t, ref pos);
            int save = pos;
            while (pos < t.Count && t[pos].IsP(";")) pos++;
            Stmt? els = null;
            if (pos < t.Count && t[pos].Is("ELSE")) { pos++; els = ParseStmt(t, ref pos); }
            else pos = save;
            return new IfStmt(cond, then, els);
        }
        if ((first.IsAny("CREATE", "ALTER") && IsProcDefinition(t, pos)))
        {
            var all = t.GetRange(pos, t.Count - pos);
            pos = t.Count;
            return new SimpleStmt(all);
        }
        int s = pos;
        pos++;
        ScanSimple(t, ref pos, first.Text.ToUpperInvariant());
        return new SimpleStmt(t.GetRange(s, pos - s));
    }

    private static void Expect(List<Tok> t, ref int pos, string word)
    {
        if (pos >= t.Count || !t[pos].Is(word)) throw new SqlError($"Incorrect syntax: expected {word}.", 102);
        pos++;
    }

    public static bool IsProcDefinition(List<Tok> t, int pos)
    {
        int i = pos + 1;
        if (i + 1 < t.Count && t[i].Is("OR") && t[i + 1].Is("ALTER")) i += 2;
        return i < t.Count && t[i].IsAny("PROC", "PROCEDURE");
    }

    /// <summary>Advances pos to the end of a plain statement that began with keyword first.</summary>
    private static void ScanSimple(List<Tok> t, ref int pos, string first)
    {
        int depth = 0, caseDepth = 0;
        bool sawSet = false, sawMain = false, sawSelectOrValues = false;
        for (; pos < t.Count; pos++)
        {
            var tok = t[pos];
            if (tok.IsP("(")) { depth++; continue; }
            if (tok.IsP(")")) { depth--; continue; }
            if (tok.Kind != TokKind.Word) { if (tok.IsP(";") && depth == 0) return; continue; }
            if (tok.Is("CASE")) { caseDepth++; continue; }
            if (tok.Is("END") && caseDepth > 0) { caseDepth--; continue; }
            if (depth > 0 || caseDepth > 0) continue;
            var prev = pos > 0 ? t[pos - 1] : null;
            bool ddl = first is "CREATE" or "ALTER";
            if (tok.IsAny(AlwaysStart))
            {
                if (first == "ALTER" && tok.Is("DROP")) continue;
                return;
            }
            if (tok.Is("SET"))
            {
                if (ddl || (first == "UPDATE" && !sawSet) || (first == "WITH" && sawMain && !sawSet)) { sawSet = true; continue; }
                return;
            }
            if (tok.Is("SELECT"))
            {
                if (prev != null && prev.IsAny("UNION", "ALL", "EXCEPT", "INTERSECT")) continue;
                if (ddl) continue;
                if (first == "INSERT" && !sawSelectOrValues) { sawSelectOrValues = true; continue; }
                if (first == "WITH" && !sawMain) { sawMain = true; continue; }
                return;
            }
            if (tok.IsAny("INSERT", "UPDATE", "DELETE"))
            {
                if (ddl) continue;
                if (first == "WITH" && !sawMain) { sawMain = true; continue; }
                return;
            }
            if (tok.Is("VALUES")) { sawSelectOrValues = true; continue; }
            if (tok.Is("WITH"))
            {
                var nx = pos + 1 < t.Count ? t[pos + 1] : null;
                if (nx == null || nx.IsP("(") || nx.IsAny(WithNotCte) || ddl) continue;
                if (nx.IsIdent) return;
            }
        }
    }

    // ---------------------------------------------------------------- rewriting

    /// <summary>Drops dbo./[dbo]., Catalog.dbo. and Catalog.. prefixes.</summary>
    public static List<Tok> StripSchema(List<Tok> t)
    {
        var r = new List<Tok>(t.Count);
        for (int i = 0; i < t.Count; i++)
        {
            var tok = t[i];
            // catalog..name
            if (tok.IsIdent && i + 2 < t.Count && t[i + 1].IsP(".") && t[i + 2].IsP(".") && (i == 0 || !t[i - 1].IsP(".")))
            { i += 2; continue; }
            if (tok.IsIdent && tok.Name.Equals("dbo", StringComparison.OrdinalIgnoreCase) && i + 1 < t.Count && t[i + 1].IsP("."))
            {
                // remove "Catalog ." already emitted
                if (r.Count >= 2 && r[^1].IsP(".") && r[^2].IsIdent) { var sp = r[^2].Space; r.RemoveRange(r.Count - 2, 2); i++; if (i + 1 < t.Count) { t[i + 1] = t[i + 1] with { Space = sp }; } continue; }
                var space = tok.Space;
                i++;
                if (i + 1 < t.Count) t[i + 1] = t[i + 1] with { Space = space };
                continue;
            }
            r.Add(tok);
        }
        return r;
    }

    /// <summary>Last identifier of a dotted name (schema/catalog dropped).</summary>
    public static string ProcNameLike(List<Tok> nameToks)
    {
        var idents = nameToks.Where(x => x.IsIdent).ToList();
        return idents.Count == 0 ? "" : idents[^1].Name;
    }

    private static int Match(List<Tok> t, int open)
    {
        int depth = 0;
        for (int i = open; i < t.Count; i++)
        {
            if (t[i].IsP("(")) depth++;
            else if (t[i].IsP(")") && --depth == 0) return i;
        }
        return t.Count - 1;
    }

    private static readonly HashSet<string> DateParts = new(StringComparer.OrdinalIgnoreCase) { "DATEADD", "DATEDIFF", "DATEPART", "DATENAME", "DATEDIFF_BIG" };

    /// <summary>Rewrites an expression or DML statement to SQLite. Variables become lower-case @names, reported in vars.</summary>
    public static string Rewrite(List<Tok> input, ISet<string> vars)
    {
        var t = StripSchema(new List<Tok>(input));
        var o = new List<Tok>(t.Count + 8);
        // pending LIMIT clauses keyed by paren depth at which the SELECT with TOP appeared
        var limits = new Dictionary<int, List<Tok>>();
        int depth = 0;
        var castStack = new Stack<bool>();
        for (int i = 0; i < t.Count; i++)
        {
            var tok = t[i];
            Tok? nx = i + 1 < t.Count ? t[i + 1] : null;
            bool call = nx != null && nx.IsP("(");
            if (tok.IsP("("))
            {
                depth++;
                o.Add(tok);
                continue;
            }
            if (tok.IsP(")"))
            {
                if (limits.Remove(depth, out var lim)) o.AddRange(lim);
                depth--;
                o.Add(tok);
                continue;
            }
            if (tok.Kind == TokKind.Word)
            {
                string u = tok.Text.ToUpperInvariant();
                if (tok.IsVar) { var name = tok.Text.ToLowerInvariant(); vars.Add(name); o.Add(tok with { Text = name }); continue; }
                switch (u)
                {
                    case "@@ROWCOUNT": vars.Add("@__rowcount"); o.Add(tok with { Text = "@__rowcount" }); continue;
                    case "@@IDENTITY": o.Add(tok with { Text = "last_insert_rowid()" }); continue;
                    case "@@ERROR": o.Add(tok with { Text = "0" }); continue;
                    case "@@SPID": o.Add(tok with { Text = "51" }); continue;
                    case "@@TRANCOUNT": vars.Add("@__trancount"); o.Add(tok with { Text = "@__trancount" }); continue;
                    case "@@VERSION": o.Add(tok with { Text = "'Microsoft SQL Server 2022 (SQLite stand-in)'", Kind = TokKind.Str }); continue;
                    case "@@SERVERNAME": o.Add(tok with { Text = "'SQLSTUB'", Kind = TokKind.Str }); continue;
                    case "SCOPE_IDENTITY" when call: o.Add(tok with { Text = "last_insert_rowid" }); continue;
                    case "ISNULL" when call: o.Add(tok with { Text = "ifnull" }); continue;
                    case "SUBSTRING" when call: o.Add(tok with { Text = "substr" }); continue;
                    case "COUNT_BIG" when call: o.Add(tok with { Text = "count" }); continue;
                    case "LEFT" or "RIGHT" when call: o.Add(tok with { Text = "tsql_" + u.ToLowerInvariant() }); continue;
                    case "CURRENT_TIMESTAMP": o.Add(tok with { Text = "getdate()" }); continue;
                    case "WITH" when call && i + 2 < t.Count && t[i + 2].IsAny("NOLOCK", "READUNCOMMITTED", "ROWLOCK", "UPDLOCK", "HOLDLOCK", "READPAST", "TABLOCK", "TABLOCKX", "XLOCK", "PAGLOCK", "NOWAIT", "SERIALIZABLE", "INDEX", "FORCESEEK"):
                        i = Match(t, i + 1); continue;
                    case "TOP" when o.Count > 0 && o[^1].IsAny("SELECT", "DISTINCT", "ALL", "UPDATE", "DELETE"):
                    {
                        List<Tok> n;
                        if (call) { int close = Match(t, i + 1); n = t.GetRange(i + 1, close - i); i = close; }
                        else { n = new List<Tok> { t[i + 1] }; i++; }
                        var rewritten = Tokenize(Rewrite(n, vars));
                        var lim = new List<Tok> { new(TokKind.Word, "LIMIT", true) };
                        rewritten[0] = rewritten[0] with { Space = true };
                        lim.AddRange(rewritten);
                        limits[depth] = lim;
                        continue;
                    }
                    case "OFFSET" when nx != null:
                    {
                        // OFFSET n ROWS FETCH NEXT m ROWS ONLY -> LIMIT m OFFSET n
                        int j = i + 1; var off = new List<Tok>();
                        while (j < t.Count && !t[j].IsAny("ROWS", "ROW")) off.Add(t[j++]);
                        j++;
                        var fetch = new List<Tok>();
                        if (j < t.Count && t[j].Is("FETCH"))
                        {
                            j += 2;
                            while (j < t.Count && !t[j].IsAny("ROWS", "ROW")) fetch.Add(t[j++]);
                            j += 2; // ROWS ONLY
                        }
                        var s = " LIMIT " + (fetch.Count > 0 ? Rewrite(fetch, vars) : "-1") + " OFFSET " + Rewrite(off, vars);
                        o.AddRange(Tokenize(s).Select((x, k) => k == 0 ? x with { Space = true } : x));
                        i = j - 1;
                        continue;
                    }
                    case "COLLATE" when nx != null:
                        o.Add(tok); o.Add(nx with { Text = nx.Text.Contains("_CS_", StringComparison.OrdinalIgnoreCase) || nx.Text.EndsWith("BIN", StringComparison.OrdinalIgnoreCase) ? "BINARY" : "NOCASE" });
                        i++; continue;
                    case "CAST" or "CONVERT" or "TRY_CAST" or "TRY_CONVERT" when call:
                    {
                        int close = Match(t, i + 1);
                        var inner = t.GetRange(i + 2, close - i - 2);
                        List<Tok> expr, type;
                        if (u.EndsWith("CAST"))
                        {
                            int asAt = LastTopLevel(inner, "AS");
                            if (asAt < 0) break;
                            expr = inner.GetRange(0, asAt); type = inner.GetRange(asAt + 1, inner.Count - asAt - 1);
                        }
                        else
                        {
                            var parts = SplitTopLevel(inner, ",");
                            if (parts.Count < 2) break;
                            type = parts[0]; expr = parts[1];
                        }
                        var typeName = Join(type).Replace(" ", "");
                        o.Add(tok with { Text = "tsql_cast" });
                        o.Add(new Tok(TokKind.Punct, "(", false));
                        o.AddRange(Tokenize(Rewrite(expr, vars)));
                        o.Add(new Tok(TokKind.Punct, ",", false));
                        o.Add(new Tok(TokKind.Str, "'" + typeName.Replace("'", "''") + "'", true));
                        o.Add(new Tok(TokKind.Punct, ")", false));
                        i = close;
                        continue;
                    }
                }
                if (DateParts.Contains(u) && call && i + 2 < t.Count && t[i + 2].Kind == TokKind.Word)
                {
                    o.Add(tok); o.Add(t[i + 1]); o.Add(t[i + 2] with { Kind = TokKind.Str, Text = "'" + t[i + 2].Text.ToLowerInvariant() + "'" });
                    i += 2; continue;
                }
            }
            if (tok.IsP("+") && ((o.Count > 0 && o[^1].Kind == TokKind.Str) || (nx != null && nx.Kind == TokKind.Str)))
            { o.Add(tok with { Text = "||" }); continue; }
            if (tok.Kind == TokKind.Punct && tok.Text is "+=" or "-=" or "*=" or "/=")
            {
                // SET col += x  ->  col = col + x
                var target = o[^1];
                o.Add(tok with { Text = "=" }); o.Add(target with { Space = true }); o.Add(new Tok(TokKind.Punct, tok.Text[..1], true));
                continue;
            }
            if (tok.Is("MAX") && o.Count > 0 && o[^1].IsP("(") && nx != null && nx.IsP(")") && o.Count > 1 && IsTypeName(o[^2].Name))
            { o.Add(tok with { Text = "-1", Kind = TokKind.Num }); continue; }
            o.Add(tok);
        }
        if (limits.Remove(0, out var l0))
        {
            // put LIMIT before a trailing ';'
            int at = o.Count;
            while (at > 0 && o[at - 1].IsP(";")) at--;
            o.InsertRange(at, l0);
        }
        return Join(o);
    }

    public static int LastTopLevel(List<Tok> t, string word)
    {
        int depth = 0, found = -1;
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i].IsP("(")) depth++;
            else if (t[i].IsP(")")) depth--;
            else if (depth == 0 && t[i].Is(word)) found = i;
        }
        return found;
    }

    public static List<List<Tok>> SplitTopLevel(List<Tok> t, string sep)
    {
        var parts = new List<List<Tok>> { new() };
        int depth = 0;
        foreach (var tok in t)
        {
            if (tok.IsP("(")) depth++;
            else if (tok.IsP(")")) depth--;
            if (depth == 0 && tok.IsP(sep)) { parts.Add(new()); continue; }
            parts[^1].Add(tok);
        }
        return parts;
    }

    private static readonly HashSet<string> TextTypes = new(StringComparer.OrdinalIgnoreCase)
        { "char", "varchar", "nchar", "nvarchar", "text", "ntext", "sysname", "uniqueidentifier", "xml" };
    private static readonly HashSet<string> AllTypes = new(TextTypes, StringComparer.OrdinalIgnoreCase)
        { "varbinary", "binary", "decimal", "numeric", "float", "datetime2", "time", "datetimeoffset" };
    private static bool IsTypeName(string s) => AllTypes.Contains(s);

    // ---------------------------------------------------------------- DDL

    /// <summary>Translates CREATE TABLE / CREATE INDEX to SQLite; returns null for DDL that is ignored.</summary>
    public static string? RewriteDdl(List<Tok> input)
    {
        var t = StripSchema(new List<Tok>(input));
        if (t.Count > 1 && t[0].Is("CREATE") && t[1].Is("TABLE")) return CreateTable(t);
        if (t[0].Is("CREATE") && t.Take(4).Any(x => x.Is("INDEX"))) return CreateIndex(t);
        return null;
    }

    private static string CreateTable(List<Tok> t)
    {
        int open = t.FindIndex(x => x.IsP("("));
        if (open < 0) throw new SqlError("CREATE TABLE without a column list.", 102);
        int close = Match(t, open);
        var head = Join(t.GetRange(2, open - 2));
        var elements = SplitTopLevel(t.GetRange(open + 1, close - open - 1), ",");
        string? identityCol = elements.Where(e => e.Any(x => x.Is("IDENTITY"))).Select(e => e[0].Name).FirstOrDefault();
        var outEls = new List<string>();
        foreach (var raw in elements)
        {
            var e = Clean(raw);
            if (e.Count == 0) continue;
            if (e[0].IsAny("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK", "INDEX"))
            {
                int pk = e.FindIndex(x => x.Is("PRIMARY"));
                if (e[0].Is("INDEX") || (e[0].Is("CONSTRAINT") && e.Count > 2 && e[2].Is("INDEX"))) continue;
                if (pk >= 0 && identityCol != null)
                {
                    int o = e.FindIndex(pk, x => x.IsP("("));
                    var cols = SplitTopLevel(e.GetRange(o + 1, Match(e, o) - o - 1), ",");
                    if (cols.Count == 1 && cols[0][0].Name.Equals(identityCol, StringComparison.OrdinalIgnoreCase)) continue;
                    e[pk] = e[pk] with { Text = "UNIQUE" }; e.RemoveAt(pk + 1);
                }
                outEls.Add(Join(e));
                continue;
            }
            // column definition: name type [(args)] rest
            var name = e[0];
            if (e.Count > 1 && e[1].Is("AS")) { outEls.Add(name.Text + " GENERATED ALWAYS " + Join(e.Skip(1))); continue; }
            int k = 1;
            var type = new List<Tok>();
            if (k < e.Count && e[k].IsIdent && !e[k].IsAny("NOT", "NULL", "CONSTRAINT", "DEFAULT", "PRIMARY", "IDENTITY", "COLLATE", "UNIQUE", "CHECK", "REFERENCES"))
            {
                type.Add(e[k++] with { Text = e[k - 1].Name, Kind = TokKind.Word });
                if (k < e.Count && e[k].IsP("("))
                {
                    int c = Match(e, k);
                    type.AddRange(e.GetRange(k, c - k + 1).Select(x => x.Is("MAX") ? x with { Text = "-1", Kind = TokKind.Num } : x));
                    k = c + 1;
                }
            }
            var rest = e.Skip(k).ToList();
            var sb = new StringBuilder(name.Text).Append(' ');
            bool isIdentity = rest.Any(x => x.Is("IDENTITY"));
            if (isIdentity)
            {
                sb.Append("INTEGER PRIMARY KEY AUTOINCREMENT");
                int id = rest.FindIndex(x => x.Is("IDENTITY"));
                rest.RemoveRange(id, id + 1 < rest.Count && rest[id + 1].IsP("(") ? Match(rest, id + 1) - id + 1 : 1);
                int p = rest.FindIndex(x => x.Is("PRIMARY"));
                if (p >= 0) rest.RemoveRange(p, 2);
            }
            else sb.Append(Join(type));
            bool text = type.Count > 0 && TextTypes.Contains(type[0].Text);
            int coll = rest.FindIndex(x => x.Is("COLLATE"));
            if (coll >= 0) { rest[coll + 1] = rest[coll + 1] with { Text = rest[coll + 1].Text.Contains("_CS_", StringComparison.OrdinalIgnoreCase) ? "BINARY" : "NOCASE" }; }
            else if (text) sb.Append(" COLLATE NOCASE");
            // DEFAULT func() -> DEFAULT (func())
            int def = rest.FindIndex(x => x.Is("DEFAULT"));
            if (def >= 0 && def + 2 < rest.Count && rest[def + 1].Kind == TokKind.Word && rest[def + 2].IsP("("))
            {
                int c = Match(rest, def + 2);
                rest.Insert(c + 1, new Tok(TokKind.Punct, ")", false));
                rest.Insert(def + 1, new Tok(TokKind.Punct, "(", true));
            }
            if (rest.Count > 0) sb.Append(' ').Append(Rewrite(rest, new HashSet<string>()));
            outEls.Add(sb.ToString());
        }
        return $"CREATE TABLE IF NOT EXISTS {head} (\n  {string.Join(",\n  ", outEls)}\n)";
    }

    /// <summary>Removes SQL Server-only options: CLUSTERED, NONCLUSTERED, WITH (...), ON [PRIMARY], ROWGUIDCOL, ...</summary>
    private static List<Tok> Clean(List<Tok> e)
    {
        var r = new List<Tok>();
        for (int i = 0; i < e.Count; i++)
        {
            var x = e[i];
            if (x.IsAny("CLUSTERED", "NONCLUSTERED", "ROWGUIDCOL", "SPARSE", "FILESTREAM", "HASH")) continue;
            if (x.Is("NOT") && i + 2 < e.Count && e[i + 1].Is("FOR") && e[i + 2].Is("REPLICATION")) { i += 2; continue; }
            if (x.Is("WITH") && i + 1 < e.Count && e[i + 1].IsP("(")) { i = Match(e, i + 1); continue; }
            if (x.IsAny("ON", "TEXTIMAGE_ON", "FILESTREAM_ON") && i + 1 < e.Count && e[i + 1].IsIdent && !e[i + 1].IsAny("DELETE", "UPDATE"))
            { i++; if (i + 1 < e.Count && e[i + 1].IsP("(")) i = Match(e, i + 1); continue; }
            r.Add(x);
        }
        return r;
    }

    private static string CreateIndex(List<Tok> t)
    {
        int on = t.FindIndex(x => x.Is("ON"));
        int open = t.FindIndex(on, x => x.IsP("("));
        int close = Match(t, open);
        var head = t.GetRange(0, close + 1).Where(x => !x.IsAny("CLUSTERED", "NONCLUSTERED")).ToList();
        int idx = head.FindIndex(x => x.Is("INDEX"));
        head.Insert(idx + 1, new Tok(TokKind.Word, "IF NOT EXISTS", true));
        var tail = t.Skip(close + 1).ToList();
        int where = tail.FindIndex(x => x.Is("WHERE"));
        string filter = "";
        if (where >= 0)
        {
            int end = tail.FindIndex(where, x => x.Is("WITH") || x.Is("ON"));
            filter = " WHERE " + Rewrite(tail.GetRange(where + 1, (end < 0 ? tail.Count : end) - where - 1), new HashSet<string>());
        }
        return Join(head) + filter;
    }
}

/// <summary>An error reported to the client as a SQL Server error.</summary>
internal sealed class SqlError(string message, int number = 50000) : Exception(message)
{
    public int Number = number;
}
