// Part of the stand-in for the Jet/ACE OLE DB provider (System.Data.OleDb), used off Windows:
// a command, its SQL translated for SQLite, with Access's saved queries kept in the database file itself.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;
using SqlServerStandIn;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : DbCommand
    {
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public override string CommandText { get; set; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        /// <summary>Runs a statement; CREATE PROCEDURE name [(parameters)] AS select saves a query under that name.</summary>
        public override int ExecuteNonQuery()
        {
            return Run(delegate
            {
                List<Token> tokens = SqlText.Tokenize(CommandText);
                if (CommandType == CommandType.Text && tokens.Count > 2 && tokens[0].Is("create") && tokens[1].Is("procedure", "proc"))
                    return SaveQuery(tokens);
                return Translate().ExecuteNonQuery();
            });
        }

        public override object ExecuteScalar()
        {
            return Run(() => Translate().ExecuteScalar());
        }

        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            return (OleDbDataReader)ExecuteDbDataReader(behavior);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return Run(() => new OleDbDataReader(Translate().ExecuteReader(behavior)));
        }

        /// <summary>SQLite's errors and the SQL the stand-in cannot read reach the caller as OleDbException.</summary>
        private static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException e)
            {
                throw new OleDbException(e.Message, e);
            }
            catch (FormatException e)
            {
                throw new OleDbException(e.Message, e);
            }
        }

        /// <summary>
        /// The command's SQL (or, for a stored procedure, the saved query's) for SQLite: Access column types,
        /// TOP n as LIMIT, and each placeholder (? or @name) bound to the next parameter, as OLE DB binds them.
        /// A saved query with a parameter list binds its parameters by their place in that list instead.
        /// </summary>
        private SqliteCommand Translate()
        {
            List<Token> tokens;
            List<string> names = null;
            if (CommandType == CommandType.StoredProcedure)
            {
                string name = CommandText.Trim().Trim('[', ']');
                string[] query = SavedQuery(name);
                if (query == null)
                    throw new OleDbException("The Microsoft Jet database engine cannot find the input table or query '" + name + "'.", null);
                if (query[0].Length > 0)
                    names = new List<string>(query[0].Split(','));
                tokens = SqlText.Tokenize(query[1]);
            }
            else
                tokens = SqlText.Tokenize(CommandText);
            if (tokens.Count > 1 && tokens[0].Is("create") && tokens[1].Is("table"))
                SqlText.CreateTable(tokens);
            SqlText.TopToLimit(tokens);
            SqliteCommand cmd = new SqliteCommand("", ((OleDbConnection)Connection).Sqlite);
            int next = 0;
            for (int i = 0; i < tokens.Count; i++)
            {
                Token t = tokens[i];
                int n = -1;
                if (names != null && (t.Kind == TokenKind.Word || t.Kind == TokenKind.Quoted || t.Kind == TokenKind.Variable))
                    n = names.FindIndex(p => string.Equals(p, t.Name, StringComparison.OrdinalIgnoreCase));
                else if (names == null && (t.Kind == TokenKind.Variable || t.Kind == TokenKind.Symbol && t.Text == "?"))
                    n = next++;
                if (n < 0)
                    continue;
                if (n >= parameters.Count)
                    throw new OleDbException("No value given for one or more required parameters.", null);
                tokens[i] = new Token(TokenKind.Variable, "@p" + n);
                if (!cmd.Parameters.Contains("@p" + n))
                    cmd.Parameters.AddWithValue("@p" + n, ((OleDbParameter)parameters[n]).Bound);
            }
            cmd.CommandText = SqlText.Join(tokens);
            return cmd;
        }

        private int SaveQuery(List<Token> tokens)
        {
            int asIndex = tokens.FindIndex(t => t.Is("as"));
            if (asIndex < 3)
                throw new FormatException("Syntax error in CREATE PROCEDURE statement.");
            string name = tokens[2].Name;
            if (SavedQuery(name) != null)
                throw new OleDbException("Object '" + name + "' already exists.", null);
            List<string> names = new List<string>();
            int depth = 0;
            for (int i = 3; i < asIndex; i++)
            {
                if (tokens[i].Text == "(") depth++;
                else if (tokens[i].Text == ")") depth--;
                if (depth == 1 && (tokens[i].Text == "(" || tokens[i].Text == ","))
                    names.Add(tokens[i + 1].Name);
            }
            using (SqliteCommand cmd = new SqliteCommand("insert into sys_queries(name, parameters, body) values(@name, @parameters, @body)", ((OleDbConnection)Connection).Sqlite))
            {
                cmd.Parameters.AddWithValue("@name", name);
                cmd.Parameters.AddWithValue("@parameters", string.Join(",", names));
                cmd.Parameters.AddWithValue("@body", SqlText.Join(tokens.GetRange(asIndex + 1, tokens.Count - asIndex - 1)));
                return cmd.ExecuteNonQuery() - 1;
            }
        }

        /// <summary>The parameter names and the select of a saved query, or null when there is none of that name.</summary>
        private string[] SavedQuery(string name)
        {
            SqliteConnection db = ((OleDbConnection)Connection).Sqlite;
            using (SqliteCommand cmd = new SqliteCommand("create table if not exists sys_queries(name text primary key collate nocase, parameters text, body text)", db))
                cmd.ExecuteNonQuery();
            using (SqliteCommand cmd = new SqliteCommand("select parameters, body from sys_queries where name=@name", db))
            {
                cmd.Parameters.AddWithValue("@name", name);
                using (SqliteDataReader dr = cmd.ExecuteReader())
                    return dr.Read() ? new[] { dr.GetString(0), dr.GetString(1) } : null;
            }
        }

        /// <summary>
        /// CommandTimeout starts at 0 and is never applied here; the provider's starts at 30
        /// seconds.
        /// </summary>
        public override int CommandTimeout { get; set; }
        /// <summary>
        /// DesignTimeVisible starts false here, where the provider's starts true.
        /// </summary>
        public override bool DesignTimeVisible { get; set; }
        /// <summary>
        /// UpdatedRowSource starts at None here; the provider's starts at Both.
        /// </summary>
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        /// <summary>
        /// Cancel and Prepare throw NotSupportedException here, while the provider carries both
        /// out.
        /// </summary>
        public override void Cancel() { throw new NotSupportedException(); }
        public override void Prepare() { throw new NotSupportedException(); }
        /// <summary>
        /// CreateParameter therefore throws too, where the provider returns a new OleDbParameter.
        /// </summary>
        protected override DbParameter CreateDbParameter() { throw new NotSupportedException(); }
    }
}
