/*
 * Builds a Jet database from tabular data through OLE DB. CreateDatabase makes an empty file with
 * ADOX, and CreateTable turns a DataTable into a table and its rows. The DataTable's first row
 * supplies the column names and later rows supply the values. Each statement runs through
 * ExecuteQuery, which closes the shared connection afterwards, so a fresh Connect must come before
 * every statement.
 */
using System;
using System.IO;
using System.Data;
using System.Data.OleDb;
using ADOX;
using System.Windows.Forms;

namespace Libs
{
	public class QueryAccess
	{
		private string file=string.Empty;

		private IDbConnection conn=null;

		public QueryAccess(string file)
		{
			this.file = file;
		}

		/// <summary>
		/// Replaces the connection field with a newly opened one, and reports any failure, such as
		/// a missing file, as false rather than throwing.
		/// </summary>
		private bool Connect()
		{
			try
			{
				conn = new OleDbConnection();
				conn.ConnectionString = "provider=Microsoft.Jet.OLEDB.4.0;data source="+file;
				conn.Open();
				
				return true;
			}
			catch
			{
				
				return false;
			}
		}

		private void Disconnect()
		{
			try
			{
				if(conn!=null)
					conn.Close();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		public bool CreateDatabase(string source)
		{
			string connectionString = "provider=Microsoft.Jet.OLEDB.4.0;data source="+source;

			CatalogClass cat = new CatalogClass();
			bool isCriado = false;

			try
			{
				cat.Create(connectionString);
				isCriado = true;
			}
			catch{}
			finally
			{
				cat = null;
			}

			return isCriado;
		}

		public bool CreateTable(string tablename,DataTable t)
		{
			if(!Connect())
				return false;

			bool criado = false;
			// Every column is VARCHAR(100) after an autonumber id key, so a first row of Name, Age
			// gives CREATE TABLE T(id COUNTER,[Name] VARCHAR(100),[Age] VARCHAR(100), PRIMARY
			// KEY(id));.
			string strCriacao = "CREATE TABLE "+tablename+"(id COUNTER,";

			
			for(int i=0;i<t.Columns.Count;i++)
			{
				strCriacao += QuoteName(Convert.ToString(t.Rows[0][i]))+" VARCHAR(100),";
			}

			strCriacao = strCriacao + " PRIMARY KEY(id));";

			criado = ExecuteQuery(strCriacao);

			// ExecuteQuery has closed the connection by now, so InsertData reconnects for each
			// row. A table holding only the header row gets no inserts.
			if(criado & t.Rows.Count>1)
				criado = InsertData(tablename,t);

			return criado;
		}

		private static string QuoteName(string name)
		{
			OleDbCommandBuilder builder = new OleDbCommandBuilder();
			builder.QuotePrefix = "[";
			builder.QuoteSuffix = "]";
			return builder.QuoteIdentifier(name);
		}

		private bool ExecuteQuery(string sql, params string[] values)
		{
			bool isExecute = false;
			
			IDbCommand cmd = conn.CreateCommand();
			cmd.CommandText = sql;

			if(values!=null)
			{
				// OLE DB parameters are positional, so the values must come in the same order as
				// the ? markers in the SQL.
				foreach(string value in values)
				{
					IDbDataParameter p = cmd.CreateParameter();
					p.Value = value;
					cmd.Parameters.Add(p);
				}
			}
			
			try
			{
				cmd.ExecuteNonQuery();
				isExecute = true;
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,"Error on Query");
			}

			Disconnect();

			return isExecute;
		}
		private bool InsertData(string table,DataTable t)
		{
			string strInsert = string.Empty;
			bool isExecute = false;

			for(int i=0;i<t.Rows.Count-1;i++)
			{
				strInsert = "INSERT INTO "+table+"(";

				for(int j=0;j<t.Columns.Count;j++)
				{
					strInsert += QuoteName(Convert.ToString(t.Rows[0][j]))+",";
				}

				strInsert = strInsert.Remove(strInsert.Length-1);

				strInsert += ") VALUES(";

				string[] values = new string[t.Columns.Count];
				
				for(int j=0;j<t.Columns.Count;j++)
				{
					strInsert += "?, ";
					values[j] = Convert.ToString(t.Rows[i+1][j]);
				}
				
				// Drops the trailing comma and space, so two columns end as VALUES(?, ?).
				strInsert = strInsert.Remove(strInsert.Length-2);

				strInsert += ")";
				
				if(!Connect())
					return false;

				isExecute = ExecuteQuery(strInsert, values);
			}

			return isExecute;
		}
	}
}
