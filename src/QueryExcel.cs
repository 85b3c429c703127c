/*
 * Reads a rectangular block of cells from the first worksheet of an Excel workbook into a
 * DataTable of strings, using Excel automation. QueryReadExcel opens the workbook and must run
 * before QueryCloseExcel, which closes it without saving.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Excel;

namespace Libs
{
	public class QueryExcel
	{
		private Excel.Application app;
		private int count;
		private string val1;
		public int Count
		{
			get { return this.count;   }
			set { this.count = value;  }
		}

		public string Val1
		{
			get { return this.val1;   }
			set { this.val1 = value;  }
		}

		public string Val2
		{
			get { return this.val2;   }
			set { this.val2 = value;  }
		}

		private Excel.Workbook workBook = null;
		private string file = string.Empty;
		private string val2 = string.Empty;
		public QueryExcel(string file)
		{
			this.file = file;
			this.app = new Excel.ApplicationClass();
		}

		public DataTable QueryReadExcel(int colCount,int colStart,int rowCount,int rowStart)
		{
			try
			{
				this.workBook = this.app.Workbooks.Open(this.file,0,true,5,"","",true,Excel.XlPlatform.xlWindows,"\t",false,false,0,true,1,1);
			}
			catch
			{
				return null;
			}

			// Gives the column letter of colStart, counted from 1, so colStart 3 gives 'C'. c then
			// moves one letter for each column.
			int c = 'A' + colStart -1;
			string aux = string.Empty;
			
			Excel.Worksheet sheet = (Excel.Worksheet)this.app.Worksheets[1];
			Excel.Range oRng = null;

			DataTable t = new DataTable();

			for(int i =0;i<rowCount;i++)
				t.Rows.Add(new Object[]{});

			for(int i = 0 ; i < colCount;i++)
			{
				t.Columns.Add();

				for(int j = 0 ; j < rowCount;j++)
				{
					aux = Convert.ToChar(c).ToString()+rowStart.ToString();

					oRng = sheet.get_Range(aux,aux);

					t.Rows[j][i] = Convert.ToString(oRng.Cells.Value2);

					rowStart++;
				}

				// Rewinds to the first row so the next column starts at the same row. With
				// rowStart 5 and rowCount 3, B5 to B7 are read, then C5 to C7.
				rowStart -= rowCount;
			
				c++;
			}

			return t;
		}

		public void QueryCloseExcel()
		{
			workBook.Close(0,this.file,0);
			this.app = null;
		}
	}
}
