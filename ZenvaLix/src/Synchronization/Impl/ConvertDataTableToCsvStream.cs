/*
 * Serializes a DataTable into CSV held in memory: a line of column names, then one line per row,
 * with each field written as its ToString text and separated by Delimiter. The stream is returned
 * rewound to position 0, ready for the caller to read.
 */
using System.Data;
using System.IO;
using CsvHelper;

namespace ZenvaLix.Synchronization.Impl
{
    public class ConvertDataTableToCsvStream : ITransform<DataTable, Stream>
    {
        public string Delimiter { get; set; }

        public ConvertDataTableToCsvStream()
        {
            // Comma unless the caller sets another delimiter before calling Transform.
            Delimiter = ",";
        }

        public Stream Transform(DataTable dataTable)
        {
            var memoryStream = new MemoryStream();
            var streamWriter = new StreamWriter(memoryStream);
            var csvWriter = new CsvWriter(streamWriter);

            csvWriter.Configuration.HasHeaderRecord = true;
            csvWriter.Configuration.Delimiter = Delimiter;

            foreach (DataColumn column in dataTable.Columns)
            {
                csvWriter.WriteField(column.ColumnName);
            }
            csvWriter.NextRecord();
            foreach (DataRow dataRow in dataTable.Rows)
            {
                foreach (var field in dataRow.ItemArray)
                {
                    // A database null in the row becomes an empty field, since DBNull.ToString
                    // returns an empty string.
                    var stringValue = field.ToString();
                    csvWriter.WriteField(stringValue);
                }
                csvWriter.NextRecord();
            }
            // Flushing the StreamWriter moves its buffered text into the MemoryStream; without
            // this step the returned stream could be empty or cut short.
            streamWriter.Flush();
            memoryStream.Position = 0;
            memoryStream.Flush();
            return memoryStream;
        }
    }
}
