/*
 * Writes a DataTable into a one-sheet Excel workbook using EPPlus and returns the package's stream
 * rewound to the start. Column names fill row 1, and each DataRow fills the next row, column by
 * column. Cells keep the original objects rather than their text.
 */
using System.Data;
using System.IO;
using OfficeOpenXml;

namespace ZenvaLix.Synchronization.Impl
{
    public class ConvertDataTableToExcelStream : ITransform<DataTable, Stream>
    {
        public string Worksheet { get; set; }

        public Stream Transform(DataTable input)
        {
            var package = new ExcelPackage();
            // Worksheet may be left null, in which case the sheet is named "Worksheet1".
            var worksheet = package.Workbook.Worksheets.Add(Worksheet ?? "Worksheet1");

            var row = 1;
            var col = 1;

            foreach (DataColumn column in input.Columns)
            {
                AddHeader(worksheet, col++, column.ColumnName);
            }

            row++; // start on row two (1-based)

            foreach (DataRow t in input.Rows)
            {
                var c = 1;
                foreach (var e in t.ItemArray)
                {
                    SetCellValue(worksheet, row, c++, e);                    
                }
                row++;
            }

            package.Save();
            // Save writes the workbook into package.Stream, so the stream is read only after Save
            // and then rewound before it is returned.
            var result = package.Stream;

            result.Position = 0;
            result.Flush();

            return result;
        }

        private void AddHeader(ExcelWorksheet worksheet, int col, object value)
        {
            worksheet.Cells[1, col].Value = value;
        }

        private void SetCellValue(ExcelWorksheet worksheet, int row, int col, object value)
        {
            worksheet.Cells[row, col].Value = value;
        }
    }
}
