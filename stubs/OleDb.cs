// Stand-in for the Jet OLE DB provider: the OleDb types that QueryAccess uses, compiled into the library so
// that they take the place of Mono's, which only throw. A database file is a SQLite file; the work is handed
// on to Microsoft.Data.Sqlite.
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection : SqliteConnection
	{
		// Only the data source is used; like Jet, opening never creates the file.
		public override string ConnectionString
		{
			get { return base.ConnectionString; }
			set { base.ConnectionString = value==null ? null : new SqliteConnectionStringBuilder { DataSource = DataSourceOf(value), Mode = SqliteOpenMode.ReadWrite }.ToString(); }
		}

		internal static string DataSourceOf(string connectionString)
		{
			return (string)new DbConnectionStringBuilder { ConnectionString = connectionString }["data source"];
		}

		public override SqliteCommand CreateCommand()
		{
			return new OleDbCommand { Connection = this };
		}
	}

	public class OleDbCommand : SqliteCommand
	{
		// Jet binds each "?" in the order the parameters were added and numbers a COUNTER; SQLite binds by
		// name, numbers an INTEGER key and knows no doubled "]" in a [name].
		public override int ExecuteNonQuery()
		{
			int n = 0;
			CommandText = Regex.Replace(CommandText, @"\[((?:[^\]]|\]\])*)\]|\?|\bCOUNTER\b", m =>
				m.Value=="?" ? "@p"+n++ : m.Value=="COUNTER" ? "INTEGER" : "\""+m.Groups[1].Value.Replace("]]","]").Replace("\"","\"\"")+"\"");

			for(int i=0;i<Parameters.Count;i++)
				Parameters[i].ParameterName = "@p"+i;

			return base.ExecuteNonQuery();
		}
	}

	public class OleDbCommandBuilder
	{
		public string QuotePrefix { get; set; }

		public string QuoteSuffix { get; set; }

		public string QuoteIdentifier(string unquotedIdentifier)
		{
			return QuotePrefix+unquotedIdentifier.Replace(QuoteSuffix,QuoteSuffix+QuoteSuffix)+QuoteSuffix;
		}
	}
}
