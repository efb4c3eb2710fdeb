/*
 * Runs DbHelper's calls against a live database through SqlClient. The asserts expect an
 * obsalia_SiteConfig table with a row whose SiteConfigID is 1 and no row with id 2. The procedure
 * test creates its own procedures with ExecuteSql, then calls them by name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Xunit;

namespace Obsalia.DataHelper.Tests
{
    /// <summary>DbHelper's own calls: SQL, scalars, readers, tables, stored procedures, SqlName and the To* conversions.</summary>
    [Collection("SqlServer")]
    public class DbHelperTests
    {
        [Fact]
        public void SqlScalarsReadersAndTables()
        {
            // An update that writes a column onto itself still counts the matched row, so 1 is
            // returned.
            Assert.Equal(1, DbHelper.ExecuteSql("update obsalia_SiteConfig set SiteConfig=SiteConfig where SiteConfigID=1"));
            Assert.Equal(1, DbHelper.ExecuteSql("update obsalia_SiteConfig set SiteConfig=SiteConfig where SiteConfigID=@id", new SqlParameter("@id", 1)));
            Assert.Equal(1, DbHelper.ExecuteScalar("select SiteConfigID from obsalia_SiteConfig"));
            // ExecuteScalar gives back the first column of the first row; it must be a boxed int
            // to equal 1.
            Assert.Equal(1, DbHelper.ExecuteScalar("select count(*) from obsalia_SiteConfig where SiteConfigID=@ID", new SqlParameter("@id", SqlDbType.Int) { Value = 1 }));
            using (SqlDataReader dr = DbHelper.ExecuteReader("select SiteConfigID from obsalia_SiteConfig"))
                Assert.True(dr.Read());
            using (SqlDataReader dr = DbHelper.ExecuteReader("select SiteConfigID from obsalia_SiteConfig where SiteConfigID=@id", new SqlParameter("@id", 2)))
                Assert.False(dr.Read());
            DataTable dt = DbHelper.ExecuteDateTable("select SiteConfigID, SiteConfig from obsalia_SiteConfig");
            Assert.Equal(1, dt.Rows[0]["SiteConfigID"]);
            Assert.Equal("obsalia", DbHelper.SqlName);
        }

        [Fact]
        public void StoredProcedureCalls()
        {
            DbHelper.ExecuteSql("create procedure test_CountWhere @TableName varchar(50), @wherefile varchar(500) as declare @sql nvarchar(1000) set @sql = N'select count(*) from ' + @TableName + N' where ' + @wherefile exec sp_executesql @sql");
            DbHelper.ExecuteSql("create procedure test_ConfigCount @wherefile varchar(500) as declare @sql nvarchar(1000) set @sql = N'select count(*) from obsalia_SiteConfig where ' + @wherefile exec sp_executesql @sql");
            DbHelper.ExecuteSql("create procedure test_Double @FileID int as select @FileID * 2");
            DbHelper.ExecuteSql("create procedure test_Touch @id int as update obsalia_SiteConfig set SiteConfig=SiteConfig where SiteConfigID=@id");
            // Plain values fill the procedure's parameters in the order given: the table name,
            // then the where text.
            Assert.Equal(1, DbHelper.ExecuteScalarR("test_CountWhere", "obsalia_SiteConfig", "SiteConfigID=1"));
            Assert.Equal(0, DbHelper.ExecuteScalarR("test_ConfigCount", "SiteConfigID=2"));
            Assert.Equal(42, DbHelper.ExecuteScalarR("test_Double", 21));
            // A SqlParameter can be passed instead; it names the parameter itself.
            Assert.Equal(8, DbHelper.ExecuteScalarR("test_Double", new SqlParameter("@FileID", 4)));
            Assert.Equal(1, DbHelper.ExecuteSqlR("test_Touch", new SqlParameter("@id", 1)));
            using (SqlDataReader dr = DbHelper.ExecuteReaderSP("test_Double", new SqlParameter("@FileID", SqlDbType.Int) { Value = 5 }))
            {
                Assert.True(dr.Read());
                Assert.Equal(10, dr.GetInt32(0));
            }
            // A procedure that does not exist fails inside ExecuteReaderSP itself, not on the
            // first Read.
            Assert.Throws<SqlException>(() => DbHelper.ExecuteReaderSP("test_Missing"));
        }

        [Fact]
        public void Conversions()
        {
            // The To* conversions fall back instead of throwing. DBNull and unreadable text give 0
            // or false, while ToDate gives the current time, hence the one-minute window.
            Assert.Equal(0, DbHelper.ToDouble(DBNull.Value));
            Assert.Equal(0, DbHelper.ToDouble("x"));
            Assert.Equal(1.5, DbHelper.ToDouble("1.5"));
            Assert.Equal(new DateTime(2024, 1, 2), DbHelper.ToDate("2024-01-02"));
            Assert.True((DateTime.Now - DbHelper.ToDate(DBNull.Value)).TotalMinutes < 1);
            Assert.True((DateTime.Now - DbHelper.ToDate("no date")).TotalMinutes < 1);
            Assert.True(DbHelper.ToBool(true));
            Assert.False(DbHelper.ToBool(DBNull.Value));
            Assert.False(DbHelper.ToBool("maybe"));
            Assert.Equal(12, DbHelper.ToInt("12"));
            Assert.Equal(0, DbHelper.ToInt(DBNull.Value));
            Assert.Equal(0, DbHelper.ToInt("x"));
            Assert.Equal(2.5f, DbHelper.ToFloat(2.5));
            Assert.Equal(0f, DbHelper.ToFloat(DBNull.Value));
            Assert.Equal(0f, DbHelper.ToFloat("x"));
        }
    }
}
