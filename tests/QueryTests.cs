/*
 * Tests reading a range from a workbook and writing rows into a new database. QueryExcel is
 * checked against a sample workbook and a missing one. QueryAccess is checked by reading the
 * written file back through SQLite, and each test uses its own temporary file.
 */
using System;
using System.Data;
using System.IO;
using Libs;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Tests
{
	public class QueryExcelTests
	{
		private static string Workbook(string name)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory,name);
		}

		[Fact]
		public void ReadsARangeFromColumnBRow3()
		{
			QueryExcel excel = new QueryExcel(Workbook("sample.xlsx"));
			// Three columns starting at column 2 and four rows starting at row 3 give the range
			// B3:D6, and its first row comes back as row 0.
			DataTable t = excel.QueryReadExcel(3,2,4,3);
			excel.QueryCloseExcel();

			// Cells come back as text, numbers included, so the expected items are strings.
			Assert.Equal(new object[]{"Name","Unit Price","Order"},t.Rows[0].ItemArray);
			Assert.Equal(new object[]{"Pen","1.5","10"},t.Rows[1].ItemArray);
			Assert.Equal(new object[]{"Pad","3.25","7"},t.Rows[3].ItemArray);
			Assert.Equal(4,t.Rows.Count);
		}

		[Fact]
		public void MissingWorkbookGivesNull()
		{
			Assert.Null(new QueryExcel(Workbook("missing.xlsx")).QueryReadExcel(1,1,1,1));
		}
	}

	public class QueryAccessTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test and calls Dispose after it, so each test gets
		/// its own file.
		/// </summary>
		private readonly string file = Path.Combine(Path.GetTempPath(),Guid.NewGuid()+".mdb");

		public void Dispose()
		{
			File.Delete(file);
		}

		/// <summary>
		/// The first array sets the column count and is also added as the first row, which
		/// CreateTable uses for column names.
		/// </summary>
		private static DataTable Rows(params string[][] rows)
		{
			DataTable t = new DataTable();
			foreach(string name in rows[0])
				t.Columns.Add();
			foreach(string[] row in rows)
				t.Rows.Add(row);
			return t;
		}

		private object Scalar(string sql)
		{
			using(SqliteConnection conn = new SqliteConnection("Data Source="+file))
			{
				conn.Open();
				return new SqliteCommand(sql,conn).ExecuteScalar();
			}
		}

		[Fact]
		public void CreatesDatabaseAndTableWithRows()
		{
			QueryAccess access = new QueryAccess(file);
			Assert.True(access.CreateDatabase(file));
			Assert.True(access.CreateTable("Stock",Rows(new[]{"Unit Price","Order"},new[]{"1.5","10"},new[]{"12","2"})));

			// The header supplies the column names, the other rows become records, and an id
			// column numbered from 1 is added.
			Assert.Equal("1|1.5|10;2|12|2",Scalar("SELECT group_concat(id||'|'||\"Unit Price\"||'|'||\"Order\",';') FROM (SELECT * FROM Stock ORDER BY id)"));
		}

		[Fact]
		public void GivesFalseForAnExistingDatabaseOrAMissingOne()
		{
			QueryAccess access = new QueryAccess(file);
			// CreateTable returns false and creates no file when CreateDatabase has not run.
			Assert.False(access.CreateTable("Stock",Rows(new[]{"Name"},new[]{"Pen"})));
			Assert.False(File.Exists(file));

			// An existing file, even an empty one, makes CreateDatabase return false.
			File.WriteAllText(file,string.Empty);
			Assert.False(access.CreateDatabase(file));
		}

		[Fact]
		public void HeaderRowAloneCreatesAnEmptyTable()
		{
			QueryAccess access = new QueryAccess(file);
			access.CreateDatabase(file);
			Assert.True(access.CreateTable("Empty",Rows(new[]{"Name"})));

			// SQLite returns count(*) as a long, so the expected value is 0L.
			Assert.Equal(0L,Scalar("SELECT count(*) FROM Empty"));
		}
	}
}
