// Stand-in for the older reader library's ExcelDataReader class, which no registry serves.
// It keeps only what Program calls and hands the reading of .xls and .xlsx to the
// ExcelDataReader package (ExcelReaderFactory).
using System;
using System.Data;
using System.IO;

namespace ExcelDataReader
{
    public class ExcelDataReader
    {
        public DataSet WorkbookData { get; }

        // Reads the whole workbook here, since the caller closes the stream right after.
        public ExcelDataReader(Stream stream)
        {
            WorkbookData = new DataSet();
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    DataTable table = new DataTable(reader.Name);
                    for (int i = 0; i < reader.FieldCount; i++)
                        table.Columns.Add(null, typeof(object));
                    while (reader.Read())
                    {
                        object[] cells = new object[reader.FieldCount];
                        for (int i = 0; i < cells.Length; i++)
                            cells[i] = reader.GetValue(i) ?? DBNull.Value;
                        table.Rows.Add(cells);
                    }
                    WorkbookData.Tables.Add(table);
                } while (reader.NextResult());
            }
        }
    }
}
