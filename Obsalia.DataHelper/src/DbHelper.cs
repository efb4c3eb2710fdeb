/*
 * Wraps ADO.NET calls to one SQL Server database whose connection string is read once from the
 * SqlConn configuration entry. Each method creates its own SqlConnection, opens it through
 * ConnOpenOrClose, runs a text statement or a stored procedure, and closes the connection again.
 * The reader methods are the exception: they hand the open connection to the returned
 * SqlDataReader and use CommandBehavior.CloseConnection, so closing the reader closes it.
 * Parameter overloads replace null input values with DBNull.Value before attaching them. The To*
 * helpers turn DBNull and unconvertible values into defaults for callers that map reader columns.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;

namespace Obsalia.DataHelper
{
    public class DbHelper
    {

        #region ToObject
        /// <summary>
        /// 转换为Double类型
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Double ToDouble(object obj)
        {
            try
            {
                if (obj == DBNull.Value) return 0;
                return Convert.ToDouble(obj);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 转换为Date类型
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static DateTime ToDate(object obj)
        {
            try
            {
                // A NULL or unreadable date becomes the current time rather than
                // DateTime.MinValue, so a missing column reads as the moment of the call.
                if (obj == DBNull.Value) return DateTime.Now;
                return Convert.ToDateTime(obj);
            }
            catch
            {
                return DateTime.Now;
            }
        }
        /// <summary>
        /// 转换为Boolean类型
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Boolean ToBool(object obj)
        {
            try
            {
                // DBNull and unconvertible values give false. Strings must read "true" or "false"
                // in any letter case, and numbers count as true when non-zero.
                if (obj == DBNull.Value) return false;
                return Convert.ToBoolean(obj);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 转换为整形类型
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static int ToInt(object obj)
        {
            try
            {
                // DBNull and unconvertible values give 0. A boxed 3.6 is rounded by
                // Convert.ToInt32 to 4, while the string "3.6" or a value beyond the int range
                // throws and ends as 0 through the catch.
                if (obj == DBNull.Value) return 0;
                return Convert.ToInt32(obj);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 转换为Float类型
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static float ToFloat(object obj)
        {
            try
            {
                if (obj == DBNull.Value) return 0;
                return Convert.ToSingle(obj);
            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region ConnOpenOrClose
        /// <summary>
        /// b true opens only a Closed connection, and b false closes and disposes only an Open one.
        /// Because closing checks State, a second close call in a finally block after the normal
        /// close does nothing.
        /// </summary>
        private static void ConnOpenOrClose(SqlConnection con, bool b)
        {
            if (b)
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
                    con.Dispose();
                }
            }
        }
        #endregion

        public static string SqlName
        {
            get
            {
                string sqlname = "";
                // Splits the connection string on ';' and, for each piece containing "database" in
                // any case, takes the text after its first '='; the last such piece wins.
                // "Server=s;Database=Shop" gives "Shop", and a string that uses Initial Catalog
                // gives an empty result.
                string[] arrayStr = connpath.Split(new char[] { ';' });
                foreach (string item in arrayStr)
                {
                    if (item.IndexOf("database", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        string[] arraySql = item.Split(new char[] { '=' });
                        if (arraySql.Length > 1)
                        {
                            sqlname = arraySql[1].Trim();
                        }
                    }
                }
                return sqlname;
            }

        }

        #region ExecuteScalar
        /// <summary>
        /// Read when the class is first used. If SqlConn is missing from the configuration,
        /// ToString is called on null and every use of DbHelper fails with a type initialization
        /// error.
        /// </summary>
        static string connpath = ConfigurationManager.ConnectionStrings["SqlConn"].ToString();

        /// <summary>
        /// ExecuteScalar返回Object
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static Object ExecuteScalar(string sql)
        {
            // Returns the first column of the first row. It is null when the query yields no rows
            // and DBNull.Value when that column is NULL, which is why callers compare the result
            // with DBNull.Value.
            using (SqlConnection sqlcon = new SqlConnection(connpath))
            {
                using (SqlCommand sqlcmd = new SqlCommand(sql, sqlcon))
                {
                    try
                    {
                        sqlcon.ConnectionString = connpath;
                        sqlcmd.Connection = sqlcon;
                        sqlcmd.CommandType = CommandType.Text;
                        sqlcmd.CommandText = sql;
                        ConnOpenOrClose(sqlcon, true);
                        Object Obj = sqlcmd.ExecuteScalar();
                        sqlcmd.Dispose();
                        // The connection is closed here and again in finally; the second call does
                        // nothing once State is Closed.
                        ConnOpenOrClose(sqlcon, false);
                        return Obj;
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sqlcmd.Dispose();
                        ConnOpenOrClose(sqlcon, false);
                    }
                }
            }
        }

        /// <summary>
        /// ExecuteScalar返回Object(带参数)
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static Object ExecuteScalar(string sql, params SqlParameter[] p)
        {
            // Same flow as the text overload, with the caller's parameters attached before the
            // connection opens.
            using (SqlConnection sqlcon = new SqlConnection(connpath))
            {
                using (SqlCommand sqlcmd = new SqlCommand(sql, sqlcon))
                {
                    sqlcmd.CommandType = CommandType.Text;
                    try
                    {
                        foreach (SqlParameter item in p)
                        {
                            // An input parameter whose Value is null would be reported by the
                            // server as not supplied, so DBNull.Value is set instead to send SQL
                            // NULL. The change is made on the caller's own parameter object.
                            if ((item.Direction == ParameterDirection.InputOutput || item.Direction == ParameterDirection.Input) && item.Value == null)
                            {
                                item.Value = DBNull.Value;
                            }
                            // A SqlParameter can belong to only one parameter collection at a
                            // time, so the same object cannot be attached to another command while
                            // this one holds it.
                            sqlcmd.Parameters.Add(item);
                        }
                        ConnOpenOrClose(sqlcon, true);
                        Object Obj = sqlcmd.ExecuteScalar();
                        ConnOpenOrClose(sqlcon, false);
                        return Obj;
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sqlcmd.Dispose();
                        ConnOpenOrClose(sqlcon, false);
                    }
                }
            }
        }

        /// <summary>
        /// ExecuteScalar返回Object
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static Object ExecuteScalarR(string sql, string table, string where)
        {
            // Runs sql as a stored procedure name, passing table as @TableName and where as
            // @wherefile. There is no try block, but the using statements still close the
            // connection if the call throws.
            using (SqlConnection sqlcon = new SqlConnection(connpath))
            {
                using (SqlCommand sqlcmd = new SqlCommand(sql, sqlcon))
                {
                    sqlcon.ConnectionString = connpath;
                    sqlcmd.Connection = sqlcon;
                    // StoredProcedure makes CommandText the procedure's name rather than a
                    // statement.
                    sqlcmd.CommandType = CommandType.StoredProcedure;
                    sqlcmd.CommandText = sql;
                    SqlParameter p = new SqlParameter("@TableName", SqlDbType.VarChar);
                    p.Value = table;
                    sqlcmd.Parameters.Add(p);
                    SqlParameter p2 = new SqlParameter("@wherefile", SqlDbType.VarChar);
                    p2.Value = where;
                    sqlcmd.Parameters.Add(p2);
                    ConnOpenOrClose(sqlcon, true);
                    Object Obj = sqlcmd.ExecuteScalar();
                    sqlcmd.Dispose();
                    ConnOpenOrClose(sqlcon, false);
                    return Obj;
                }
            }
        }

        /// <summary>
        /// ExecuteScalar返回Object
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static Object ExecuteScalarR(string sql, params SqlParameter[] p)
        {
            // Stored-procedure call with the caller's parameters, where null input values become
            // DBNull.Value as in ExecuteScalar.
            using (SqlConnection sqlcon = new SqlConnection(connpath))
            {
                using (SqlCommand sqlcmd = new SqlCommand(sql, sqlcon))
                {
                    sqlcon.ConnectionString = connpath;
                    sqlcmd.Connection = sqlcon;
                    sqlcmd.CommandType = CommandType.StoredProcedure;
                    sqlcmd.CommandText = sql;
                    foreach (SqlParameter item in p)
                    {
                        if ((item.Direction == ParameterDirection.InputOutput || item.Direction == ParameterDirection.Input) && item.Value == null)
                        {
                            item.Value = DBNull.Value;
                        }
                        sqlcmd.Parameters.Add(item);
                    }
                    ConnOpenOrClose(sqlcon, true);
                    Object Obj = sqlcmd.ExecuteScalar();
                    sqlcmd.Dispose();
                    ConnOpenOrClose(sqlcon, false);
                    return Obj;
                }
            }

        }

        /// <summary>
        /// ExecuteScalar返回Object
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static Object ExecuteScalarR(string sql, string where)
        {
            // Stored-procedure call that passes only @wherefile.
            using (SqlConnection sqlcon = new SqlConnection(connpath))
            {
                using (SqlCommand sqlcmd = new SqlCommand(sql, sqlcon))
                {
                    sqlcon.ConnectionString = connpath;
                    sqlcmd.Connection = sqlcon;
                    sqlcmd.CommandType = CommandType.StoredProcedure;
                    sqlcmd.CommandText = sql;
                    SqlParameter p2 = new SqlParameter("@wherefile", SqlDbType.VarChar);
                    p2.Value = where;
                    sqlcmd.Parameters.Add(p2);
                    ConnOpenOrClose(sqlcon, true);
                    Object Obj = sqlcmd.ExecuteScalar();
                    sqlcmd.Dispose();
                    ConnOpenOrClose(sqlcon, false);
                    return Obj;
                }
            }
        }

        /// <summary>
        /// ExecuteScalar返回Object
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static Object ExecuteScalarR(string sql, int id)
        {
            // Stored-procedure call that passes only the integer @FileID.
            using (SqlConnection sqlcon = new SqlConnection(connpath))
            {
                using (SqlCommand sqlcmd = new SqlCommand(sql, sqlcon))
                {
                    sqlcon.ConnectionString = connpath;
                    sqlcmd.Connection = sqlcon;
                    sqlcmd.CommandType = CommandType.StoredProcedure;
                    sqlcmd.CommandText = sql;
                    SqlParameter p2 = new SqlParameter("@FileID", SqlDbType.Int);
                    p2.Value = id;
                    sqlcmd.Parameters.Add(p2);
                    ConnOpenOrClose(sqlcon, true);
                    Object Obj = sqlcmd.ExecuteScalar();
                    sqlcmd.Dispose();
                    ConnOpenOrClose(sqlcon, false);
                    return Obj;
                }
            }
        }
        #endregion

        #region ExecuteSql
        /// <summary>
        /// 添加，修改，删除语句
        /// </summary>
        /// <param name="Sql"></param>
        /// <returns></returns>
        public static int ExecuteSql(string Sql, params SqlParameter[] p)
        {
            // Runs a text statement and returns ExecuteNonQuery's count of affected rows, which is
            // -1 for statements that report no count.
            using (SqlConnection Sqlcon = new SqlConnection(connpath))
            {
                using (SqlCommand sqlcmd = new SqlCommand(Sql, Sqlcon))
                {
                    sqlcmd.CommandType = CommandType.Text;
                    try
                    {
                        foreach (SqlParameter item in p)
                        {
                            // Null input values become DBNull.Value, as in ExecuteScalar.
                            if ((item.Direction == ParameterDirection.InputOutput || item.Direction == ParameterDirection.Input) && item.Value == null)
                            {
                                item.Value = DBNull.Value;
                            }
                            sqlcmd.Parameters.Add(item);
                        }
                        // The connection opens only after all parameters are attached, so a
                        // failure while adding them never opens it.
                        ConnOpenOrClose(Sqlcon, true);
                        int ret = sqlcmd.ExecuteNonQuery();
                        ConnOpenOrClose(Sqlcon, false);
                        return ret;
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sqlcmd.Dispose();
                        ConnOpenOrClose(Sqlcon, false);
                    }
                }
            }
        }


        /// <summary>
        /// 添加，修改，删除语句
        /// </summary>
        /// <param name="Sql"></param>
        /// <returns></returns>
        public static int ExecuteSqlR(string Sql, params SqlParameter[] p)
        {
            // Same as the parameterised ExecuteSql, but Sql names a stored procedure. Because the
            // caller's own parameter objects are attached, output parameters hold their values
            // after the call.
            using (SqlConnection Sqlcon = new SqlConnection(connpath))
            {
                using (SqlCommand sqlcmd = new SqlCommand(Sql, Sqlcon))
                {
                    sqlcmd.CommandType = CommandType.StoredProcedure;
                    try
                    {
                        foreach (SqlParameter item in p)
                        {
                            if ((item.Direction == ParameterDirection.InputOutput || item.Direction == ParameterDirection.Input) && item.Value == null)
                            {
                                item.Value = DBNull.Value;
                            }
                            sqlcmd.Parameters.Add(item);
                        }
                        ConnOpenOrClose(Sqlcon, true);
                        int ret = sqlcmd.ExecuteNonQuery();
                        ConnOpenOrClose(Sqlcon, false);
                        return ret;
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sqlcmd.Dispose();
                        ConnOpenOrClose(Sqlcon, false);
                    }
                }
            }
        }
        #endregion

        #region ExecuteDateTable
        /// <summary>
        /// 返回DataTable对象
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static DataTable ExecuteDateTable(string sql)
        {
            // SqlDataAdapter.Fill opens the closed connection itself and closes it when done, so
            // no ConnOpenOrClose call is needed. The filled table does not depend on the
            // connection afterwards.
            using (SqlConnection sqlcon = new SqlConnection(connpath))
            {
                using (SqlDataAdapter sda = new SqlDataAdapter(sql, sqlcon))
                {
                    try
                    {
                        DataTable dt = new DataTable();
                        sda.Fill(dt);
                        return dt;
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                }
            }
        }
        #endregion

        #region ExecuteReader
        /// <summary>
        /// 执行SQL语句返回SqlDataReader
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static SqlDataReader ExecuteReader(string sql, params SqlParameter[] p)
        {
            // The connection is outside a using block because the returned reader still needs it.
            // CommandBehavior.CloseConnection ties closing the connection to the reader, so the
            // caller must close or dispose the reader.
            SqlConnection sqlcon = new SqlConnection(connpath);
            try
            {
                using (SqlCommand sqlcmd = new SqlCommand(sql, sqlcon))
                {
                    sqlcmd.CommandType = CommandType.Text;
                    foreach (SqlParameter item in p)
                    {
                        if ((item.Direction == ParameterDirection.InputOutput || item.Direction == ParameterDirection.Input) && item.Value == null)
                        {
                            item.Value = DBNull.Value;
                        }
                        sqlcmd.Parameters.Add(item);
                    }
                    ConnOpenOrClose(sqlcon, true);
                    return sqlcmd.ExecuteReader(CommandBehavior.CloseConnection);
                }
            }
            catch (Exception ex)
            {
                // On failure no reader owns the connection, so it is closed here before
                // rethrowing. If Open itself failed, State is Closed and nothing happens.
                ConnOpenOrClose(sqlcon, false);
                throw ex;
            }
        }

        /// <summary>
        /// 执行SQL语句返回SqlDataReader
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static SqlDataReader ExecuteReader(string sql)
        {
            // Parameterless text form with the same ownership rule: closing the reader closes the
            // connection.
            SqlConnection sqlcon = new SqlConnection(connpath);
            try
            {
                using (SqlCommand sqlcmd = new SqlCommand(sql, sqlcon))
                {

                    ConnOpenOrClose(sqlcon, true);
                    return sqlcmd.ExecuteReader(CommandBehavior.CloseConnection);
                }
            }
            catch (Exception ex)
            {
                ConnOpenOrClose(sqlcon, false);
                throw ex;
            }
        }
        #endregion

        #region ExecuteReaderSP
        /// <summary>
        /// 执行存储过程返回SqlDataReader对象
        /// </summary>
        /// <param name="sql">存储过程</param>
        /// <param name="p">存储过程的参数</param>
        /// <returns></returns>
        public static SqlDataReader ExecuteReaderSP(string sql, params SqlParameter[] p)
        {
            // Stored-procedure form of ExecuteReader, where null inputs become DBNull.Value and
            // the returned reader owns the connection.
            SqlConnection sqlcon = new SqlConnection(connpath);
            try
            {
                using (SqlCommand sqlcmd = new SqlCommand(sql, sqlcon))
                {
                    sqlcmd.CommandType = CommandType.StoredProcedure;
                    foreach (SqlParameter item in p)
                    {
                        if ((item.Direction == ParameterDirection.InputOutput || item.Direction == ParameterDirection.Input) && item.Value == null)
                        {
                            item.Value = DBNull.Value;
                        }
                        sqlcmd.Parameters.Add(item);
                    }
                    ConnOpenOrClose(sqlcon, true);
                    return sqlcmd.ExecuteReader(CommandBehavior.CloseConnection);
                }
            }
            catch (Exception ex)
            {
                ConnOpenOrClose(sqlcon, false);
                throw ex;
            }
        }
        #endregion
        #region ExecuteSql
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static int ExecuteSql(string sql)
        {
            // Runs sql exactly as written, with no parameters, and returns the affected-row count.
            using (SqlConnection sqlcon = new SqlConnection(connpath))
            {
                using (SqlCommand sqlcmd = new SqlCommand(sql, sqlcon))
                {
                    try
                    {
                        ConnOpenOrClose(sqlcon, true);
                        int ret = sqlcmd.ExecuteNonQuery();
                        ConnOpenOrClose(sqlcon, false);
                        return ret;
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sqlcmd.Dispose();
                        ConnOpenOrClose(sqlcon, false);
                    }
                }
            }
        }
        #endregion
    }
}
