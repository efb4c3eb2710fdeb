// Stand-in for SQL Server: the engine behind one client connection. It runs the T-SQL the project sends on
// SQLite, translating only what SQLite lacks, and keeps stored procedures in the database file itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public class Engine : IEngine
    {
        /// <summary>
        /// GETDATE() is swapped for this expression, which yields local time as text to the
        /// millisecond; SQL Server returns a datetime value, and here the text becomes a DateTime
        /// only when Read or Coerce converts it by declared type.
        /// </summary>
        private const string Now = "(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        /// <summary>
        /// Only these keywords can start a statement, so one beginning with another, such as WHILE
        /// or WITH, goes to SQLite as it stands, where SQL Server would run it as T-SQL.
        /// </summary>
        private static readonly string[] Starts = { "select", "insert", "update", "delete", "declare", "set", "exec", "execute", "if", "else", "begin", "end", "create", "drop", "alter", "return", "print", "truncate" };

        private readonly SqliteConnection db;
        private HashSet<string> textColumns;

        private class Variable
        {
            public SqlType Type;
            public int Size;
            public object Value;
        }

        private class Scope : Dictionary<string, Variable>
        {
            public Scope() : base(StringComparer.OrdinalIgnoreCase) { }
        }

        /// <summary>
        /// RETURN unwinds as this exception to Call or Guard, ending the procedure or batch; a
        /// status value after RETURN is never evaluated, and no return status reaches the client as
        /// SQL Server sends one.
        /// </summary>
        private class ReturnSignal : Exception { }

        public Engine(string path)
        {
            db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
            db.Open();
            using (SqliteCommand cmd = new SqliteCommand("create table if not exists sys_procedures(name text primary key collate nocase, parameters text, body text)", db))
                cmd.ExecuteNonQuery();
        }

        public void Dispose()
        {
            db.Dispose();
        }

        /// <summary>Runs a script of batches separated by GO lines, as a SQL Server user runs it.</summary>
        public void RunScript(string script)
        {
            // Only a line holding GO alone splits batches; the GO count form that SQL Server tools
            // accept stays inside the batch.
            foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                if (batch.Trim().Length > 0)
                    ExecuteBatch(batch);
        }

        public List<object> ExecuteBatch(string sql)
        {
            List<object> results = new List<object>();
            Guard(() => Execute(sql, new Scope(), results));
            return results;
        }

        public List<object> ExecuteRpc(string procName, IList<Param> parameters)
        {
            List<object> results = new List<object>();
            // The schema part is cut off and procedures are stored by bare name without regard to
            // case, so dbo.p and x.P name the same procedure, whereas SQL Server keeps one per
            // schema.
            string name = procName.Substring(procName.LastIndexOf('.') + 1).Trim('[', ']');
            Guard(() =>
            {
                if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    ExecuteSql(parameters, results);
                else
                    Call(name, parameters, results);
            });
            return results;
        }

        private void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (ReturnSignal)
            {
            }
            catch (SqliteException e)
            {
                throw Translate(e);
            }
            catch (FormatException e)
            {
                throw new SqlError(102, e.Message);
            }
        }

        private static readonly string[][] Errors =
        {
            new[] { "no such column: (.+)", "207", "Invalid column name '{0}'." },
            new[] { "no such table: (.+)", "208", "Invalid object name '{0}'." },
            new[] { "near \"(.+)\": syntax error", "102", "Incorrect syntax near '{0}'." },
            new[] { "UNIQUE constraint failed: (.+)", "2627", "Violation of PRIMARY KEY constraint. Cannot insert duplicate key in object '{0}'." },
            new[] { "NOT NULL constraint failed: (.+)", "515", "Cannot insert the value NULL into column '{0}'; column does not allow nulls." },
            new[] { "table (.+) already exists", "2714", "There is already an object named '{0}' in the database." },
        };

        /// <summary>Gives a SQLite error the number and wording SQL Server uses for it.</summary>
        private static SqlError Translate(SqliteException e)
        {
            foreach (string[] error in Errors)
            {
                Match m = Regex.Match(e.Message, error[0]);
                if (m.Success)
                    return new SqlError(int.Parse(error[1]), string.Format(error[2], m.Groups[1].Value.TrimEnd('\'', '.')));
            }
            // Every other SQLite error gets number 50000, the number SQL Server gives errors
            // raised by users, with SQLite's own message.
            return new SqlError(50000, e.Message);
        }

        #region batches and statements
        private void Execute(string sql, Scope scope, List<object> results)
        {
            List<Token> tokens = SqlText.Tokenize(sql);
            if (tokens.Count > 1 && tokens[0].Is("create") && tokens[1].Is("procedure", "proc"))
            {
                CreateProcedure(tokens);
                return;
            }
            for (int i = 0; i < tokens.Count;)
            {
                int end = StatementEnd(tokens, i);
                Run(tokens, i, end, scope, results);
                i = end;
            }
        }

        private static bool IsStart(Token t)
        {
            return t.Kind == TokenKind.Word && t.Is(Starts);
        }

        /// <summary>Index just past the statement that begins at start (an IF or BEGIN block as a whole).</summary>
        private static int StatementEnd(List<Token> tokens, int start)
        {
            Token first = tokens[start];
            if (first.Text == ";")
                return start + 1;
            // BEGIN always opens a BEGIN...END block here, so BEGIN TRANSACTION is read as a block
            // up to the next END rather than starting a transaction as in SQL Server.
            if (first.Is("begin"))
            {
                int j = start + 1;
                while (j < tokens.Count && !tokens[j].Is("end"))
                    j = StatementEnd(tokens, j);
                if (j >= tokens.Count) throw new FormatException("Incorrect syntax: BEGIN without END.");
                return j + 1;
            }
            if (first.Is("if"))
            {
                int j = StatementEnd(tokens, SimpleEnd(tokens, start));
                if (j < tokens.Count && tokens[j].Is("else"))
                    j = StatementEnd(tokens, j + 1);
                return j;
            }
            return SimpleEnd(tokens, start);
        }

        /// <summary>Index of the token that begins the next statement (for IF, the end of its condition).</summary>
        private static int SimpleEnd(List<Token> tokens, int start)
        {
            Token kind = tokens[start];
            bool seenSet = false, seenValues = false;
            int depth = 0, cases = 0;
            for (int j = start + 1; j < tokens.Count; j++)
            {
                Token t = tokens[j];
                if (t.Text == "(") depth++;
                else if (t.Text == ")") depth--;
                if (depth > 0) continue;
                if (t.Is("case")) cases++;
                else if (t.Is("end") && cases > 0) { cases--; continue; }
                if (t.Text == ";" && cases == 0) return j;
                if (t.Is("values")) seenValues = true;
                if (cases > 0 || !IsStart(t)) continue;
                if (t.Is("set") && kind.Is("update") && !seenSet) { seenSet = true; continue; }
                if (t.Is("select", "exec", "execute") && kind.Is("insert") && !seenValues) continue;
                if (t.Is("select") && tokens[j - 1].Is("union", "all", "except", "intersect")) continue;
                return j;
            }
            return tokens.Count;
        }

        private void Run(List<Token> tokens, int start, int end, Scope scope, List<object> results)
        {
            Token first = tokens[start];
            // PRINT is discarded; SQL Server would send its text to the client as an informational
            // message.
            if (first.Text == ";" || first.Is("print"))
                return;
            if (first.Is("begin"))
            {
                for (int j = start + 1; j < end - 1;)
                {
                    int next = StatementEnd(tokens, j);
                    Run(tokens, j, next, scope, results);
                    j = next;
                }
            }
            else if (first.Is("if"))
            {
                int condEnd = SimpleEnd(tokens, start);
                int thenEnd = StatementEnd(tokens, condEnd);
                object yes = Evaluate(Tokens("case when"), tokens.GetRange(start + 1, condEnd - start - 1), Tokens("then 1 else 0 end"), scope);
                if (Convert.ToInt64(yes) == 1)
                    Run(tokens, condEnd, thenEnd, scope, results);
                else if (thenEnd < end && tokens[thenEnd].Is("else"))
                    Run(tokens, thenEnd + 1, end, scope, results);
            }
            else if (first.Is("declare"))
            {
                foreach (List<Token> part in Split(tokens.GetRange(start + 1, end - start - 1)))
                    Declare(part, scope);
            }
            else if (first.Is("set"))
            {
                Token target = tokens[start + 1];
                // SET with anything but a variable, such as SET NOCOUNT ON, is ignored, so row
                // counts are still returned afterwards, unlike SQL Server.
                if (target.Kind != TokenKind.Variable)
                    return;
                Variable v = Lookup(scope, target.Text);
                if (tokens[start + 2].Text != "=") throw new FormatException("Incorrect syntax near '" + tokens[start + 2].Text + "'.");
                v.Value = Coerce(Evaluate(tokens.GetRange(start + 3, end - start - 3), scope), v.Type);
            }
            else if (first.Is("exec", "execute"))
                Exec(tokens.GetRange(start + 1, end - start - 1), scope, results);
            else if (first.Is("return"))
                throw new ReturnSignal();
            else if (first.Is("create") && tokens[start + 1].Is("procedure", "proc"))
                throw new SqlError(111, "'CREATE/ALTER PROCEDURE' must be the first statement in a query batch.");
            else if (first.Is("drop") && tokens[start + 1].Is("procedure", "proc"))
            {
                string name = tokens[end - 1].Name;
                if (NonQuery("delete from sys_procedures where name=@name", name) == 0)
                    throw new SqlError(3701, "Cannot drop the procedure '" + name + "', because it does not exist or you do not have permission.");
            }
            else
                Query(tokens.GetRange(start, end - start), scope, results);
        }

        /// <summary>Splits a list on the commas at its own level.</summary>
        private static List<List<Token>> Split(List<Token> tokens)
        {
            List<List<Token>> parts = new List<List<Token>> { new List<Token>() };
            int depth = 0;
            foreach (Token t in tokens)
            {
                if (t.Text == "(") depth++;
                else if (t.Text == ")") depth--;
                if (t.Text == "," && depth == 0) parts.Add(new List<Token>());
                else parts[parts.Count - 1].Add(t);
            }
            if (parts[parts.Count - 1].Count == 0) parts.RemoveAt(parts.Count - 1);
            return parts;
        }

        private static List<Token> Tokens(string sql)
        {
            return SqlText.Tokenize(sql);
        }

        private static Variable Lookup(Scope scope, string name)
        {
            Variable v;
            if (!scope.TryGetValue(name, out v))
                throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".");
            return v;
        }
        #endregion

        #region procedures and dynamic SQL
        private void CreateProcedure(List<Token> tokens)
        {
            int asIndex = tokens.FindIndex(2, t => t.Is("as"));
            if (asIndex < 0) throw new FormatException("Incorrect syntax near the procedure name: AS expected.");
            int nameIndex = 2;
            while (nameIndex + 2 < asIndex && tokens[nameIndex + 1].Text == ".") nameIndex += 2;
            List<Token> parameters = tokens.GetRange(nameIndex + 1, asIndex - nameIndex - 1);
            if (parameters.Count > 0 && parameters[0].Text == "(")
                parameters = parameters.GetRange(1, parameters.Count - 2);
            string name = tokens[nameIndex].Name;
            if (ProcedureRow(name) != null)
                throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
            NonQuery("insert into sys_procedures(name, parameters, body) values(@name, @parameters, @body)", name, SqlText.Join(parameters), SqlText.Join(tokens.GetRange(asIndex + 1, tokens.Count - asIndex - 1)));
        }

        private string[] ProcedureRow(string name)
        {
            using (SqliteCommand cmd = new SqliteCommand("select parameters, body from sys_procedures where name=@name", db))
            {
                cmd.Parameters.AddWithValue("@name", name);
                using (SqliteDataReader dr = cmd.ExecuteReader())
                    return dr.Read() ? new[] { dr.GetString(0), dr.GetString(1) } : null;
            }
        }

        /// <summary>Runs a stored procedure with the values given by name or by position.</summary>
        private void Call(string name, IList<Param> values, List<object> results)
        {
            string[] row = ProcedureRow(name);
            if (row == null)
                throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
            Scope scope = new Scope();
            List<string> order = new List<string>();
            foreach (List<Token> part in Split(Tokens(row[0])))
                order.Add(Declare(part, scope));
            // A parameter given no value and no default stays NULL, where SQL Server rejects the
            // call with error 201.
            for (int k = 0; k < values.Count; k++)
            {
                string key = string.IsNullOrEmpty(values[k].Name) ? (k < order.Count ? order[k] : "") : values[k].Name;
                if (!scope.ContainsKey(key))
                    throw new SqlError(8145, key + " is not a parameter for procedure " + name + ".");
                scope[key].Value = Coerce(values[k].Value, scope[key].Type);
            }
            try
            {
                Execute(row[1], scope, results);
            }
            catch (ReturnSignal)
            {
            }
        }

        /// <summary>sp_executesql: the statement, the declaration of its parameters, then their values.</summary>
        private void ExecuteSql(IList<Param> values, List<object> results)
        {
            Scope scope = new Scope();
            List<string> order = new List<string>();
            if (values.Count > 1 && values[1].Value != null)
            {
                foreach (List<Token> part in Split(Tokens((string)values[1].Value)))
                    order.Add(Declare(part, scope));
            }
            for (int k = 2; k < values.Count; k++)
            {
                string key = string.IsNullOrEmpty(values[k].Name) ? (k - 2 < order.Count ? order[k - 2] : "") : values[k].Name;
                Lookup(scope, key).Value = Coerce(values[k].Value, scope[key].Type);
            }
            Execute(values.Count > 0 ? Convert.ToString(values[0].Value) : "", scope, results);
        }

        /// <summary>EXEC sp_executesql ..., EXEC procedure ..., or EXEC (string).</summary>
        private void Exec(List<Token> tokens, Scope scope, List<object> results)
        {
            if (tokens.Count > 0 && tokens[0].Text == "(")
            {
                Execute(Convert.ToString(Evaluate(tokens, scope)), new Scope(), results);
                return;
            }
            int nameEnd = 1;
            while (nameEnd + 1 < tokens.Count && tokens[nameEnd].Text == ".") nameEnd += 2;
            string name = tokens[nameEnd - 1].Name;
            List<Param> values = new List<Param>();
            foreach (List<Token> arg in Split(tokens.GetRange(nameEnd, tokens.Count - nameEnd)))
            {
                // OUTPUT is dropped and the procedure runs in its own scope, so no value flows
                // back to the caller's variable, unlike SQL Server.
                if (arg.Count > 1 && arg[arg.Count - 1].Is("output", "out")) arg.RemoveAt(arg.Count - 1);
                bool named = arg.Count > 2 && arg[0].Kind == TokenKind.Variable && arg[1].Text == "=";
                Param p = new Param { Name = named ? arg[0].Text : "" };
                p.Value = Evaluate(named ? arg.GetRange(2, arg.Count - 2) : arg, scope);
                values.Add(p);
            }
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                ExecuteSql(values, results);
            else
                Call(name, values, results);
        }

        /// <summary>Declares "@name [as] type [= value] [output]" in the scope and returns the name.</summary>
        private string Declare(List<Token> part, Scope scope)
        {
            int i = part.Count > 1 && part[1].Is("as") ? 2 : 1;
            Variable v = new Variable();
            ParseType(part, ref i, out v.Type, out v.Size);
            scope[part[0].Text] = v;
            if (i < part.Count && part[i].Text == "=")
            {
                int end = part.Count - (part[part.Count - 1].Is("output", "out") ? 1 : 0);
                v.Value = Coerce(Evaluate(part.GetRange(i + 1, end - i - 1), scope), v.Type);
            }
            return part[0].Text;
        }

        private static void ParseType(List<Token> part, ref int i, out SqlType type, out int size)
        {
            string name = part[i++].Text.ToLowerInvariant();
            size = 0;
            if (i < part.Count && part[i].Text == "(")
            {
                int close = SqlText.Closing(part, i);
                size = part[i + 1].Is("max") ? -1 : int.Parse(part[i + 1].Text, CultureInfo.InvariantCulture);
                i = close + 1;
            }
            type = TypeOf(name, ref size);
            while (i < part.Count && part[i].Is("output", "out", "readonly")) i++;
        }

        /// <summary>The SqlType of a declared type name; size becomes -1 for max and the unsized long types.</summary>
        private static SqlType TypeOf(string name, ref int size)
        {
            switch (name)
            {
                case "tinyint": return SqlType.TinyInt;
                case "smallint": return SqlType.SmallInt;
                case "bigint": return SqlType.BigInt;
                case "bit": return SqlType.Bit;
                // decimal, numeric and money are held as double, so their values are binary
                // floating point rather than the exact decimals SQL Server stores.
                case "float": case "double": case "decimal": case "numeric": case "money": return SqlType.Float;
                case "real": return SqlType.Real;
                case "datetime": case "smalldatetime": case "date": case "datetime2": return SqlType.DateTime;
                case "nvarchar": case "nchar": if (size == 0) size = 4000; return SqlType.NVarChar;
                case "varchar": case "char": if (size == 0) size = 8000; return SqlType.VarChar;
                case "nvarchar max": size = -1; return SqlType.NVarChar;
                case "varchar max": size = -1; return SqlType.VarChar;
                case "ntext": size = -1; return SqlType.NText;
                case "text": size = -1; return SqlType.Text;
                // Any other type name, such as uniqueidentifier or varbinary, is treated as int.
                default: return SqlType.Int;
            }
        }

        private static bool IsString(SqlType type)
        {
            return type >= SqlType.NVarChar;
        }
        #endregion

        #region translation and SQLite
        /// <summary>Runs "select expr" and returns its SQLite value.</summary>
        private object Evaluate(List<Token> expr, Scope scope)
        {
            return Evaluate(new List<Token>(), expr, new List<Token>(), scope);
        }

        private object Evaluate(List<Token> before, List<Token> expr, List<Token> after, Scope scope)
        {
            List<Token> sql = Tokens("select");
            sql.AddRange(before);
            sql.AddRange(expr);
            sql.AddRange(after);
            using (SqliteCommand cmd = Command(sql, scope))
            {
                object value = cmd.ExecuteScalar();
                return value == DBNull.Value ? null : value;
            }
        }

        /// <summary>A query, insert, update, delete or DDL statement, translated and run on SQLite.</summary>
        private void Query(List<Token> sql, Scope scope, List<object> results)
        {
            bool ddl = sql[0].Is("create", "drop", "alter");
            if (sql[0].Is("create") && sql[1].Is("table"))
                SqlText.CreateTable(sql);
            using (SqliteCommand cmd = Command(sql, scope))
            using (SqliteDataReader dr = cmd.ExecuteReader())
            {
                if (dr.FieldCount > 0)
                    results.Add(Read(dr));
                else if (sql[0].Is("insert", "update", "delete"))
                    results.Add(dr.RecordsAffected);
            }
            if (ddl)
                textColumns = null;
        }

        /// <summary>Translates the tokens for SQLite and binds the variables they use.</summary>
        private SqliteCommand Command(List<Token> tokens, Scope scope)
        {
            List<Token> sql = new List<Token>(tokens);
            SqlText.TopToLimit(sql);
            SqliteCommand cmd = new SqliteCommand("", db);
            for (int i = 0; i < sql.Count; i++)
            {
                // SCOPE_IDENTITY() becomes last_insert_rowid(), which gives the connection's
                // latest rowid insert whatever the scope, and 0 rather than NULL when there was
                // none; + becomes || when a neighbouring token is text, so 'n=' + 5 gives 'n=5'
                // here, while SQL Server tries to convert 'n=' to int and fails.
                Token t = sql[i];
                if (t.Is("getdate") && i + 2 < sql.Count && sql[i + 1].Text == "(" && sql[i + 2].Text == ")")
                {
                    sql.RemoveRange(i, 3);
                    sql.InsertRange(i, Tokens(Now));
                }
                else if (t.Is("scope_identity") && i + 1 < sql.Count && sql[i + 1].Text == "(")
                    sql[i] = new Token(TokenKind.Word, "last_insert_rowid");
                else if (t.Text == "+" && t.Kind == TokenKind.Symbol && i > 0 && i + 1 < sql.Count && (IsText(sql, i - 1, scope) || IsText(sql, i + 1, scope)))
                    sql[i] = new Token(TokenKind.Symbol, "||");
                else if (t.Kind == TokenKind.Variable)
                {
                    Variable v = Lookup(scope, t.Text);
                    string name = t.Text.ToLowerInvariant();
                    sql[i] = new Token(TokenKind.Variable, name);
                    if (!cmd.Parameters.Contains(name))
                        cmd.Parameters.AddWithValue(name, ToSqlite(v.Value));
                }
            }
            cmd.CommandText = SqlText.Join(sql);
            return cmd;
        }

        /// <summary>True when the operand at i is character data: a string, a character variable or column.</summary>
        private bool IsText(List<Token> sql, int i, Scope scope)
        {
            Token t = sql[i];
            if (t.Kind == TokenKind.String)
                return true;
            Variable v;
            if (t.Kind == TokenKind.Variable)
                return scope.TryGetValue(t.Text, out v) && IsString(v.Type);
            if (t.Kind != TokenKind.Word && t.Kind != TokenKind.Quoted || i + 1 < sql.Count && sql[i + 1].Text == "(")
                return false;
            if (textColumns == null)
            {
                textColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                List<string> tables = new List<string>();
                using (SqliteCommand cmd = new SqliteCommand("select name from sqlite_master where type='table'", db))
                using (SqliteDataReader dr = cmd.ExecuteReader())
                    while (dr.Read()) tables.Add(dr.GetString(0));
                foreach (string table in tables)
                    using (SqliteCommand cmd = new SqliteCommand("select name, type from pragma_table_info(@t)", db))
                    {
                        cmd.Parameters.AddWithValue("@t", table);
                        using (SqliteDataReader dr = cmd.ExecuteReader())
                            while (dr.Read())
                            {
                                string type = dr.GetString(1).ToLowerInvariant();
                                if (type.Contains("char") || type.Contains("text"))
                                    textColumns.Add(dr.GetString(0));
                            }
                    }
            }
            return textColumns.Contains(t.Name);
        }

        private int NonQuery(string sql, params object[] values)
        {
            using (SqliteCommand cmd = new SqliteCommand(sql, db))
            {
                foreach (Match m in Regex.Matches(sql, @"@\w+"))
                    if (!cmd.Parameters.Contains(m.Value))
                        cmd.Parameters.AddWithValue(m.Value, values[cmd.Parameters.Count]);
                return cmd.ExecuteNonQuery();
            }
        }

        private static object ToSqlite(object value)
        {
            if (value == null) return DBNull.Value;
            if (value is bool) return (bool)value ? 1L : 0L;
            if (value is DateTime) return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            if (value is decimal || value is float) return Convert.ToDouble(value);
            if (value is byte || value is short || value is int) return Convert.ToInt64(value);
            return value;
        }

        /// <summary>A value converted to the SQL type of the variable or column that holds it.</summary>
        private static object Coerce(object value, SqlType type)
        {
            if (value == null || value == DBNull.Value) return null;
            CultureInfo inv = CultureInfo.InvariantCulture;
            switch (type)
            {
                // A string is parsed as double first, and Convert.ToInt32 then rounds half to
                // even, so 2.7 gives 3 and 2.5 gives 2, where SQL Server truncates 2.7 to 2 and
                // refuses the string '2.5'.
                case SqlType.Int: return Convert.ToInt32(value is string ? double.Parse((string)value, inv) : value, inv);
                case SqlType.TinyInt: return Convert.ToByte(value, inv);
                case SqlType.SmallInt: return Convert.ToInt16(value, inv);
                case SqlType.BigInt: return Convert.ToInt64(value, inv);
                case SqlType.Bit: return value is string ? ((string)value == "1" || ((string)value).Equals("true", StringComparison.OrdinalIgnoreCase)) : Convert.ToInt64(value, inv) != 0;
                case SqlType.Float: return Convert.ToDouble(value, inv);
                case SqlType.Real: return Convert.ToSingle(value, inv);
                case SqlType.DateTime: return value is string ? DateTime.Parse((string)value, inv) : Convert.ToDateTime(value, inv);
                default: return value is DateTime ? ((DateTime)value).ToString(DateFormat, inv) : value is bool ? ((bool)value ? "1" : "0") : Convert.ToString(value, inv);
            }
        }

        /// <summary>Reads a result set; columns take the type they were declared with, computed ones the type of their values.</summary>
        private static ResultSet Read(SqliteDataReader dr)
        {
            ResultSet rs = new ResultSet();
            string[] declared = new string[dr.FieldCount];
            bool first = true;
            while (dr.Read())
            {
                object[] row = new object[dr.FieldCount];
                dr.GetValues(row);
                for (int i = 0; i < row.Length; i++)
                {
                    if (row[i] == DBNull.Value) row[i] = null;
                    if (first) declared[i] = dr.GetDataTypeName(i);
                }
                first = false;
                rs.Rows.Add(row);
            }
            for (int i = 0; i < dr.FieldCount; i++)
            {
                Column c = new Column { Name = dr.GetName(i) };
                string decl = (declared[i] ?? SafeTypeName(dr, i)).Trim();
                if (decl == "INTEGER" || decl == "REAL" || decl == "TEXT" || decl == "BLOB")
                    c.Type = ComputedType(rs.Rows, i);
                else
                    c.Type = TypeOf(decl.ToLowerInvariant(), ref c.Size);
                if (IsString(c.Type))
                {
                    int longest = 0;
                    foreach (object[] row in rs.Rows)
                        if (row[i] != null) longest = Math.Max(longest, Convert.ToString(row[i], CultureInfo.InvariantCulture).Length);
                    if (c.Size == 0) c.Size = c.Type == SqlType.NVarChar ? 4000 : 8000;
                    if (longest > 4000) c.Size = -1;
                }
                rs.Columns.Add(c);
                foreach (object[] row in rs.Rows)
                    row[i] = Coerce(row[i], c.Type);
            }
            return rs;
        }

        private static string SafeTypeName(SqliteDataReader dr, int i)
        {
            try
            {
                return dr.GetDataTypeName(i);
            }
            catch (InvalidOperationException)
            {
                return "BLOB";
            }
        }

        private static SqlType ComputedType(List<object[]> rows, int i)
        {
            SqlType type = SqlType.Int;
            foreach (object[] row in rows)
            {
                object v = row[i];
                if (v is string) return SqlType.NVarChar;
                if (v is double) type = SqlType.Float;
                else if (v is long && ((long)v > int.MaxValue || (long)v < int.MinValue) && type == SqlType.Int) type = SqlType.BigInt;
            }
            return type;
        }
        #endregion
    }
}
