/*
 * Copies a rectangular range from a workbook into a new database table. It reads the range into a
 * DataTable, closes the workbook, prints each row, then creates the database and the table and
 * prints whether each step succeeded.
 */
using System;
using System.Data;
using Libs;

namespace Example
{
	// Arguments: WORKBOOK DATABASE TABLE COLCOUNT COLSTART ROWCOUNT ROWSTART
	public class Program
	{
		public static int Main(string[] args)
		{
			QueryExcel excel = new QueryExcel(args[0]);
			// The four numbers are the column count, first column, row count and first row, in the
			// order the header comment lists them.
			DataTable t = excel.QueryReadExcel(int.Parse(args[3]),int.Parse(args[4]),int.Parse(args[5]),int.Parse(args[6]));
			if(t==null)
			{
				Console.WriteLine("The workbook could not be read: "+args[0]);
				return 1;
			}
			excel.QueryCloseExcel();

			foreach(DataRow row in t.Rows)
				Console.WriteLine(string.Join(" | ",row.ItemArray));

			QueryAccess access = new QueryAccess(args[1]);
			Console.WriteLine("CreateDatabase: "+access.CreateDatabase(args[1]));
			Console.WriteLine("CreateTable: "+access.CreateTable(args[2],t));
			return 0;
		}
	}
}
