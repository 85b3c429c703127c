// Stand-in for Excel's automation interop: the members that QueryExcel calls. A workbook is read whole on
// Open through ExcelDataReader; a cell's Value2 is its value as Excel gives it (a date as a double).
using System;
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace Excel
{
	public enum XlPlatform { xlWindows = 2 }

	public class Application
	{
		internal Workbook active;

		public Workbooks Workbooks { get { return new Workbooks(this); } }

		// The sheets of the workbook opened last, while it is open.
		public Sheets Worksheets { get { return active.worksheets; } }
	}

	public class ApplicationClass : Application
	{
	}

	public class Workbooks
	{
		private Application app;

		internal Workbooks(Application app)
		{
			this.app = app;
		}

		// Opens the file read-only, whatever the options say; throws when it can't be read.
		public Workbook Open(string fileName, params object[] options)
		{
			Workbook book = new Workbook(app);
			using(FileStream stream = File.OpenRead(fileName))
			using(IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
			{
				do
				{
					Worksheet sheet = new Worksheet();
					while(reader.Read())
					{
						object[] row = new object[reader.FieldCount];
						for(int i=0;i<row.Length;i++)
						{
							object value = reader.GetValue(i);
							row[i] = value is DateTime ? ((DateTime)value).ToOADate() : value;
						}
						sheet.rows.Add(row);
					}
					book.worksheets.Add(sheet);
				}
				while(reader.NextResult());
			}
			return app.active = book;
		}
	}

	public class Workbook
	{
		private Application app;

		internal Sheets worksheets = new Sheets();

		internal Workbook(Application app)
		{
			this.app = app;
		}

		public void Close(object saveChanges, object fileName, object routeWorkbook)
		{
			app.active = null;
		}
	}

	// Numbered from 1, as in Excel.
	public class Sheets : List<Worksheet>
	{
		public new object this[int index] { get { return base[index-1]; } }
	}

	public class Worksheet
	{
		internal List<object[]> rows = new List<object[]>();

		// A one-cell range at cell1, an A1 reference; cell2 is that same cell here.
		public Range get_Range(object cell1, object cell2)
		{
			string cell = (string)cell1;
			int col = 0, at = 0;
			for(;at<cell.Length && char.IsLetter(cell[at]);at++)
				col = col*26+char.ToUpperInvariant(cell[at])-'A'+1;
			int row = int.Parse(cell.Substring(at));
			if(at==0 || row<1)
				throw new ArgumentException("Not a cell reference: "+cell);

			return new Range(row<=rows.Count && col<=rows[row-1].Length ? rows[row-1][col-1] : null);
		}
	}

	public class Range
	{
		public Range(object value2)
		{
			Value2 = value2;
		}

		public Range Cells { get { return this; } }

		public object Value2 { get; private set; }
	}
}
