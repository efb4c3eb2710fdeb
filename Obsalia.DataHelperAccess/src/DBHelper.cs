/*
 * Wraps an Access database reached through OleDb behind static methods, together with converters
 * that turn database values into .NET types with fallback defaults. The connection string is read
 * from configuration once, and each execute method builds its own OleDbConnection from it, so
 * calls share no open connection. The parameterized methods turn null parameter values into DBNull
 * before binding. The non-query, scalar and table methods close their connection before returning.
 * The reader methods return an open reader created with CommandBehavior.CloseConnection, so the
 * connection stays open until the caller closes that reader.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.OleDb;

/// <summary>
///数据库通用操作类
/// </summary>
namespace Obsalia.DataHelperAccess
{
    public class DbHelper
    {
        /// <summary>
        /// Set by the static initializer on first use of the class. If configuration has no
        /// "AccessConn" entry, the indexer returns null and ToString throws, so the type fails to
        /// initialize and every member of DbHelper becomes unusable.
        /// </summary>
        static string SqlConn = System.Configuration.ConfigurationManager.ConnectionStrings["AccessConn"].ToString ();//获取数据库链接字符串 

        /// <summary>
        /// 转换对象为double
        /// </summary>
        /// <param name="obj">需要转换的对象</param>
        /// <returns></returns>
        public static double ToDouble(object obj)
        {
            try
            {
                // DBNull maps to 0, and any conversion failure is caught and also gives 0. For
                // example "3.5" gives 3.5, while "abc" gives 0, so a bad value cannot be told
                // apart from a real zero.
                if (obj == DBNull.Value)
                {
                    return 0;
                }
                else
                {
                    return Convert.ToDouble(obj);

                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 转换对象为日期
        /// </summary>
        /// <param name="obj">需要转换的对象</param>
        /// <returns></returns>
        public static DateTime ToDate(object obj)
        {
            try
            {
                // A missing value and an unparsable value both come back as the current local time
                // rather than a fixed sentinel. Callers cannot tell either case from a genuine
                // timestamp.
                if (obj == DBNull.Value)
                {
                    return DateTime.Now;
                }
                else
                {
                    return Convert.ToDateTime(obj);

                }
            }
            catch
            {
                return DateTime.Now;
            }
        }
        /// <summary>
        /// 转换对象为Bool
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool ToBool(object obj)
        {
            try
            {
                if (obj == DBNull.Value)
                {
                    return false;
                }
                else
                {
                    // Convert.ToBoolean accepts "True"/"false" strings and numbers, where nonzero
                    // is true. A string such as "1" throws, and the catch turns that into false.
                    return Convert.ToBoolean(obj);
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 转换对象为int
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static int ToInt(object obj)
        {
            try
            {
                if (obj == DBNull.Value)
                {
                    return 0;
                }
                else
                {
                    // Convert.ToInt32 rounds a double to the nearest even integer, so 2.5 gives 2
                    // and 3.5 gives 4. A string such as "2.5", or a value beyond the int range
                    // such as 3e9, throws and gives 0.
                    return Convert.ToInt32(obj);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 转换对象为float
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static float ToFloat(object obj)
        {
            try
            {
                if (obj == DBNull.Value)
                {
                    return 0;
                }
                else
                {
                    // Any number outside float range, or any unparsable text, gives 0, the same as
                    // DBNull.
                    return Convert.ToSingle(obj);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Opens the connection when b is true and closes it when b is false, acting only when the
        /// state allows it. Calling it to close an already closed connection does nothing, which is
        /// why the execute methods can close in both try and finally. A connection in any state
        /// other than Closed or Open, such as Broken, is left as it is.
        /// </summary>
        private static void ConnOpenOrClose(OleDbConnection con, bool b)
        {
            if (b == true)
            {
                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
            }
            else
            {
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// 数据库链接字符串
        /// </summary>
        public static string SqlName
        {
            get
            {
                // Returns an empty string when no segment of the connection string mentions
                // "database".
                string name = "";
                string[] s = SqlConn.Split(';');
                foreach (string s1 in s)
                {
                    // The match is a case-insensitive substring test, so any segment whose key or
                    // value contains "database" qualifies. When several segments match, the last
                    // one wins.
                    if (s1.IndexOf("database", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Only the text between the first and second '=' is kept. "Database=shop"
                        // gives "shop", and a value that itself contains '=' is cut at that sign.
                        string[] ss = s1.Split('=');
                        if (ss.Length > 1)
                        {
                            name = ss[1].Trim();
                        }
                    }
                }
                return name;
            }
        }

        /// <summary>
        /// 用于执行返回影响行数的Sql
        /// </summary>
        /// <param name="sql">将要执行的sql语句 update,detele,insert into</param>
        /// <returns></returns>
        public static int ExecuteSql(string sql)
        {
            int i;
            using (OleDbConnection con = new OleDbConnection(SqlConn))
            {
                using (OleDbCommand cmd = new OleDbCommand(sql, con))
                {
                    try
                    {
                        // Opens the connection immediately before executing. ExecuteNonQuery
                        // returns the affected row count for update, insert and delete statements.
                        ConnOpenOrClose(con, true);
                        i = cmd.ExecuteNonQuery();
                        ConnOpenOrClose(con, false);
                        return i;
                    }
                    catch (OleDbException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        cmd.Dispose();
                        // Runs after a normal return as well, where the connection is already
                        // closed and this call has no effect. On failure it closes the connection
                        // before the exception leaves the method.
                        ConnOpenOrClose(con, false);
                    }
                }
            }
        }

        /// <summary>
        /// 用于执行查询返回第一行第一列的一个object 对象
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static object ExecuteScalar(string sql)
        {
            using (OleDbConnection conn = new OleDbConnection(SqlConn))
            {
                using (OleDbCommand cmd = new OleDbCommand(sql, conn))
                {
                    try
                    {
                        cmd.Connection = conn;
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        ConnOpenOrClose(conn, true);
                        // Returns the first column of the first row, null when the query yields no
                        // rows, and DBNull when that cell is NULL. Callers in this program compare
                        // against DBNull.Value only.
                        object obj = cmd.ExecuteScalar();
                        ConnOpenOrClose(conn, false);
                        return obj;
                    }
                    catch (OleDbException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        ConnOpenOrClose(conn, false);
                        cmd.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// 用于执行IUD，Update,Delete,Insert 的SQL语句
        /// </summary>
        /// <param name="sql">需要执行的语句，必须是IUD的语句</param>
        /// <param name="p">传入的参数，每个参数都必须传入</param>
        /// <returns></returns>
        public static int ExecuteSql(string Sql, params OleDbParameter[] p)
        {
            using (OleDbConnection con = new OleDbConnection(SqlConn))
            {
                using (OleDbCommand cmd = new OleDbCommand(Sql, con))
                {
                    cmd.CommandType = CommandType.Text;
                    try
                    {
                        // OleDb binds parameters by position, not by name. The order of p must
                        // therefore match the order of placeholders in Sql.
                        foreach (OleDbParameter par in p)
                        {
                            // A parameter whose Value is null counts as not supplied, so Input and
                            // InputOutput parameters get DBNull instead, which sends SQL NULL.
                            // Output and ReturnValue parameters are left untouched.
                            if (par.Direction == ParameterDirection.Input || par.Direction == ParameterDirection.InputOutput)
                                if (par.Value == null)
                                    par.Value = DBNull.Value;
                            cmd.Parameters.Add(par);
                        }
                        ConnOpenOrClose(con, true);
                        int i = cmd.ExecuteNonQuery();
                        ConnOpenOrClose(con, false);
                        return i;
                    }
                    catch (OleDbException ex)
                    {
                        throw ex;
                    }
                    finally
                    {

                        cmd.Dispose();
                        ConnOpenOrClose(con, false);
                    }
                }
            }
        }

        /// <summary>
        /// 提供返回DataTable表类型
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static DataTable ExecuteDateTable(string sql)
        {
            using (OleDbConnection con = new OleDbConnection(SqlConn))
            {
                using (OleDbDataAdapter ad = new OleDbDataAdapter(sql, con))
                {
                    try
                    {
                        DataTable dt = new DataTable();
                        // Fill opens the closed connection itself and closes it again when done,
                        // which is why no explicit open is needed. The returned table stays usable
                        // after the connection is disposed.
                        ad.Fill(dt);
                        return dt;
                    }
                    catch (OleDbException e)
                    {
                        throw e;
                    }
                }
            }
        }

        /// <summary>
        /// 执行SQL语句提供返回关系数据库
        /// </summary>
        /// <param name="sql">将要执行的sql语句 update,detele,insert into</param>
        /// <param name="p">需要传入的数据库参数</param>
        /// <returns></returns>
        public static OleDbDataReader ExecuteReader(string sql, params OleDbParameter[] p)
        {
            // Not wrapped in using, because the connection must outlive this method for the
            // returned reader to keep reading.
            OleDbConnection con = new OleDbConnection(SqlConn);
            OleDbCommand cmd = null;
            OleDbDataReader dr = null;
            try
            {
                cmd = new OleDbCommand(sql, con);
                cmd.CommandType = CommandType.Text;
                foreach (OleDbParameter par in p)
                {
                    if (par.Direction == ParameterDirection.Input || par.Direction == ParameterDirection.InputOutput)
                        if (par.Value == null)
                            par.Value = DBNull.Value;
                    cmd.Parameters.Add(par);
                }
                ConnOpenOrClose(con, true);
                // CloseConnection ties the connection's lifetime to the reader. The caller has to
                // Close or Dispose the reader, or the connection stays open.
                dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                return dr;
            }
            catch (OleDbException ex)
            {
                // On a database error no reader exists to close the connection, so it is closed
                // here before the exception is rethrown.
                ConnOpenOrClose(con, false);
                throw ex;
            }
        }

        /// <summary>
        /// 执行SQL语句提供返回关系数据库
        /// </summary>
        /// <param name="sql">将要执行的sql语句 update,detele,insert into</param>
        /// <returns></returns>
        public static OleDbDataReader ExecuteReader(string sql)
        {
            OleDbConnection con = new OleDbConnection(SqlConn);
            try
            {
                OleDbCommand cmd = new OleDbCommand(sql, con);
                cmd.CommandText = sql;
                ConnOpenOrClose(con, true);
                // Works the same way as the parameterized overload: the reader owns the connection
                // and the caller must close the reader.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (OleDbException ex)
            {
                ConnOpenOrClose(con, false);
                throw ex;
            }
        }

        /// <summary>
        /// 存储过程入口
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static OleDbDataReader ExecuteReaderSP(string sql, params OleDbParameter[] p)
        {
            OleDbConnection con = new OleDbConnection(SqlConn);
            OleDbCommand cmd = null;
            OleDbDataReader dr;
            try
            {
                cmd = new OleDbCommand(sql, con);
                // Here sql is the name of a stored query or procedure rather than SQL text. The
                // parameters are bound by position in the order of p, and the returned reader owns
                // the connection as in ExecuteReader.
                cmd.CommandType = CommandType.StoredProcedure;
                foreach (OleDbParameter par in p)
                {
                    if (par.Direction == ParameterDirection.Input || par.Direction == ParameterDirection.InputOutput)
                        if (par.Value == null)
                            par.Value = DBNull.Value;
                    cmd.Parameters.Add(par);
                }
                ConnOpenOrClose(con, true);
                dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (OleDbException ex)
            {
                ConnOpenOrClose(con, false);
                throw ex;
            }
            return dr;
        }
    }
}
