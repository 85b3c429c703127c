// Stand-in for the ADOX interop's catalog: Create makes the data source's file as an empty SQLite database,
// through Microsoft.Data.Sqlite, and throws when the file exists, as ADOX does.
using System.IO;
using System.Data.OleDb;
using Microsoft.Data.Sqlite;

namespace ADOX
{
	public class CatalogClass
	{
		public void Create(string connectString)
		{
			string file = OleDbConnection.DataSourceOf(connectString);
			if(File.Exists(file))
				throw new IOException("Database already exists: "+file);

			using(SqliteConnection conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file }.ToString()))
				conn.Open();
		}
	}
}
