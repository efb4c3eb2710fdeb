// Part of the stand-ins for SQL Server (stubs/SqlServer) and for the Jet/ACE OLE DB provider (stubs/OleDb):
// the SQL lexer and the translations both need so that SQLite runs the statements the project sends.
using System;
using System.Collections.Generic;
using System.Text;

namespace SqlServerStandIn
{
    public enum TokenKind { Word, Quoted, String, Number, Variable, Symbol }

    /// <summary>One SQL token. Text is the token as written (a string without its N prefix).</summary>
    public class Token
    {
        public TokenKind Kind;
        public string Text;

        public Token(TokenKind kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        /// <summary>True for a keyword or a plain word equal to one of the given words, any case.</summary>
        public bool Is(params string[] words)
        {
            if (Kind != TokenKind.Word && Kind != TokenKind.Symbol)
                return false;
            foreach (string w in words)
                if (string.Equals(Text, w, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        /// <summary>The name of a word or a quoted identifier, without its brackets or quotes.</summary>
        public string Name
        {
            get { return Kind == TokenKind.Quoted ? Text.Substring(1, Text.Length - 2) : Text; }
        }

        /// <summary>The value of a string literal.</summary>
        public string StringValue
        {
            get { return Text.Substring(1, Text.Length - 2).Replace("''", "'"); }
        }

        public override string ToString() { return Text; }
    }

    public static class SqlText
    {
        /// <summary>Splits SQL into tokens; comments and white space are dropped.</summary>
        public static List<Token> Tokenize(string sql)
        {
            List<Token> list = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && Peek(sql, i + 1) == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    continue;
                }
                if (c == '/' && Peek(sql, i + 1) == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 2;
                    continue;
                }
                int start = i;
                if ((c == 'N' || c == 'n') && Peek(sql, i + 1) == '\'')
                {
                    start = ++i;
                    c = '\'';
                }
                if (c == '\'')
                {
                    i++;
                    while (true)
                    {
                        if (i >= sql.Length) throw new FormatException("Unclosed quotation mark after the character string '" + sql.Substring(start) + "'.");
                        if (sql[i] == '\'' && Peek(sql, i + 1) == '\'') { i += 2; continue; }
                        if (sql[i] == '\'') { i++; break; }
                        i++;
                    }
                    list.Add(new Token(TokenKind.String, sql.Substring(start, i - start)));
                }
                else if (c == '[' || c == '"' || c == '`')
                {
                    // A bracketed name ends at the first ], so the ]] that SQL Server reads as one
                    // ] inside brackets ends the name here instead.
                    int end = sql.IndexOf(c == '[' ? ']' : c, i + 1);
                    if (end < 0) throw new FormatException("Unclosed quoted identifier: " + sql.Substring(i));
                    list.Add(new Token(TokenKind.Quoted, "[" + sql.Substring(i + 1, end - i - 1) + "]"));
                    i = end + 1;
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(Peek(sql, i + 1))))
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '.')) i++;
                    list.Add(new Token(TokenKind.Number, sql.Substring(start, i - start)));
                }
                else if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
                {
                    i++;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    list.Add(new Token(c == '@' ? TokenKind.Variable : TokenKind.Word, sql.Substring(start, i - start)));
                }
                else
                {
                    string two = i + 1 < sql.Length ? sql.Substring(i, 2) : "";
                    int n = two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" ? 2 : 1;
                    list.Add(new Token(TokenKind.Symbol, sql.Substring(i, n)));
                    i += n;
                }
            }
            return list;
        }

        private static char Peek(string s, int i)
        {
            return i < s.Length ? s[i] : '\0';
        }

        /// <summary>Writes tokens back as SQL text.</summary>
        public static string Join(IList<Token> tokens)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < tokens.Count; i++)
            {
                Token t = tokens[i];
                bool glue = i == 0 || t.Text == "." || t.Text == "," || t.Text == ")" || tokens[i - 1].Text == "." || tokens[i - 1].Text == "(" || t.Text == "(" && tokens[i - 1].Kind == TokenKind.Word;
                if (!glue) sb.Append(' ');
                sb.Append(t.Text);
            }
            return sb.ToString();
        }

        /// <summary>Index of the ')' that closes the '(' at open.</summary>
        public static int Closing(IList<Token> tokens, int open)
        {
            int depth = 0;
            for (int i = open; i < tokens.Count; i++)
            {
                if (tokens[i].Text == "(" && tokens[i].Kind == TokenKind.Symbol) depth++;
                else if (tokens[i].Text == ")" && tokens[i].Kind == TokenKind.Symbol && --depth == 0) return i;
            }
            throw new FormatException("Incorrect syntax: missing ')'.");
        }

        /// <summary>
        /// SELECT TOP n / TOP (expr) becomes a LIMIT at the end of that select, in a query and in each subquery.
        /// </summary>
        public static void TopToLimit(List<Token> tokens)
        {
            for (int i = 0; i < tokens.Count; i++)
            {
                if (!tokens[i].Is("select")) continue;
                int top = i + 1;
                if (top < tokens.Count && tokens[top].Is("distinct", "all")) top++;
                if (top >= tokens.Count || !tokens[top].Is("top")) continue;
                int after = top + 2;
                List<Token> limit;
                if (top + 1 < tokens.Count && tokens[top + 1].Text == "(")
                {
                    after = Closing(tokens, top + 1) + 1;
                    limit = tokens.GetRange(top + 1, after - top - 1);
                }
                else
                {
                    if (top + 1 >= tokens.Count) throw new FormatException("Incorrect syntax near 'top'.");
                    limit = new List<Token> { tokens[top + 1] };
                }
                if (after < tokens.Count && tokens[after].Is("percent", "with"))
                    throw new FormatException("TOP " + tokens[after].Text.ToUpperInvariant() + " is not supported.");
                tokens.RemoveRange(top, after - top);
                int end = top, depth = 0;
                for (; end < tokens.Count; end++)
                {
                    Token t = tokens[end];
                    if (t.Text == "(") depth++;
                    else if (t.Text == ")" && depth-- == 0) break;
                    else if (depth == 0 && (t.Text == ";" || t.Is("union", "except", "intersect"))) break;
                }
                limit.Insert(0, new Token(TokenKind.Word, "LIMIT"));
                tokens.InsertRange(end, limit);
            }
        }

        /// <summary>
        /// Turns the column definitions of a CREATE TABLE into SQLite's: an identity (or Access counter) column
        /// becomes INTEGER PRIMARY KEY AUTOINCREMENT, (max) sizes become the type word max, CLUSTERED goes, and
        /// character columns compare without regard to case, as under a case-insensitive collation.
        /// </summary>
        public static void CreateTable(List<Token> tokens)
        {
            int open = tokens.FindIndex(t => t.Text == "(");
            if (open < 0) return;
            int close = Closing(tokens, open);
            List<Token> body = new List<Token>();
            int start = open + 1;
            for (int i = open + 1; i <= close; i++)
            {
                if (i < close && tokens[i].Text == "(") { i = Closing(tokens, i); continue; }
                if (i < close && tokens[i].Text != ",") continue;
                if (body.Count > 0) body.Add(new Token(TokenKind.Symbol, ","));
                body.AddRange(ColumnDefinition(tokens.GetRange(start, i - start)));
                start = i + 1;
            }
            tokens.RemoveRange(open + 1, close - open - 1);
            tokens.InsertRange(open + 1, body);
        }

        private static List<Token> ColumnDefinition(List<Token> def)
        {
            if (def.Count == 0) return def;
            if (def.Exists(t => t.Is("identity", "counter", "autoincrement")))
            {
                // The seed and increment of IDENTITY(seed, increment) and every other part of the
                // definition, such as NOT NULL or DEFAULT, are dropped, so on an empty table
                // SQLite numbers rows from 1, where SQL Server starts at the seed and steps by the
                // increment.
                List<Token> key = new List<Token> { def[0] };
                key.AddRange(Tokenize("INTEGER PRIMARY KEY AUTOINCREMENT"));
                return key;
            }
            List<Token> result = def.FindAll(t => !t.Is("clustered", "nonclustered"));
            if (result.Count < 2 || result[1].Kind != TokenKind.Word || result[0].Is("constraint", "primary", "unique", "foreign", "check"))
                return result;
            int typeEnd = 2;
            if (result.Count > 2 && result[2].Text == "(")
            {
                int close = Closing(result, 2);
                typeEnd = close + 1;
                if (result[3].Is("max"))
                {
                    result.RemoveRange(2, close - 1);
                    result.Insert(2, new Token(TokenKind.Word, "max"));
                    typeEnd = 3;
                }
            }
            string type = result[1].Text.ToLowerInvariant();
            if (type.Contains("char") || type.Contains("text") || type == "memo")
                result.InsertRange(typeEnd, Tokenize("COLLATE NOCASE"));
            return result;
        }
    }
}
