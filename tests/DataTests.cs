/*
 * Covers the data helpers: byte-size conversions, CSV output from object lists and from
 * DataTables, exception reports, DataTables built from lists and read back into objects and XML,
 * list index helpers that don't throw, and joining URI segments. Entry has a string, a DateTime
 * and a nullable int. With these the CSV and table code meets a quoted string, a formatted date
 * and a null value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using CydaTec.Core.Extensions;
using CydaTec.Core.Extensions.Bytes;
using Xunit;

namespace CydaTec.Core.Tests
{
    public class DataTests
    {
        public class Entry
        {
            public string Name { get; set; }
            public DateTime When { get; set; }
            public int? Count { get; set; }
        }

        /// <summary>
        /// CSV and exception text end each line with Environment.NewLine, so the expected strings
        /// are built with it.
        /// </summary>
        private static readonly string NL = Environment.NewLine;

        [Fact]
        public void ByteCounts_DropTheRemainder()
        {
            // Each unit is 1024 of the one below, and the quotient is truncated. So 1536 bytes,
            // which is 1.5 KB, gives 1, and one byte short of a megabyte gives 0.
            Assert.Equal(1, 1536L.ToKb());
            Assert.Equal(0, 1048575L.ToMb());
            Assert.Equal(3, 3221225472L.ToGb());
        }

        [Fact]
        public void ListToCsv_QuotesFieldsDoublesQuotesAndLeavesNullEmpty()
        {
            // Fixing the culture fixes the date format that ToCsv writes, so the expected text
            // does not depend on the machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var list = new[] { new Entry { Name = "He said \"hi\"", When = new DateTime(2024, 1, 2, 3, 4, 5), Count = null } };

            // The header quotes each property name and the inner quotes of a value are doubled.
            // The null Count becomes an empty, unquoted field before the line break.
            Assert.Equal("\"Name\",\"When\",\"Count\"" + NL + "\"He said \"\"hi\"\"\",\"2024/01/02 03:04:05\"," + NL, list.ToCsv());
        }

        [Fact]
        public void DataTableToCsv_WritesColumnsAndRows_AndNullWithoutColumns()
        {
            var table = new DataTable();
            table.Columns.Add("A", typeof(string));
            table.Columns.Add("B", typeof(int));
            table.Rows.Add("x", DBNull.Value);

            // A DBNull cell becomes a quoted empty field, unlike the null property above, which is
            // left unquoted.
            Assert.Equal("\"A\",\"B\"" + NL + "\"x\",\"\"" + NL, table.ToCsv());
            // A table with no columns gives null rather than an empty string.
            Assert.Null(new DataTable().ToCsv());
        }

        [Fact]
        public void ExceptionReports_ListTheChainAndEveryProperty()
        {
            var exception = new InvalidOperationException("outer", new ArgumentException("inner"));

            Assert.Equal("InvalidOperationException - outer" + NL + "ArgumentException - inner" + NL, exception.GetExceptionMessages());
            Assert.Equal(string.Empty, ((Exception)null).GetExceptionMessages());
            // The report is checked line by line, one "Name = value" per property. An exception
            // that was never thrown still lists StackTrace, with an empty value.
            var details = exception.GetExceptionDetails().Split('\n');
            Assert.Contains("Message = outer", details);
            Assert.Contains("StackTrace = ", details);
        }

        [Fact]
        public void DataTables_FromListsAndBackToObjectsAndXml()
        {
            var single = new List<int> { 1, 2 }.ToDataTable();
            // A list of a simple type becomes one column named Item, typed as the element type.
            Assert.Equal(typeof(int), single.Columns["Item"].DataType);
            Assert.Equal(2, single.Rows[1]["Item"]);
            Assert.Equal(DBNull.Value, new List<int?> { null }.ToDataTable().Rows[0]["Item"]);

            var table = new[] { new Entry { Name = "a", Count = null }, new Entry { Name = "b", Count = 4 } }.ConvertToDataTable();
            // A nullable int property becomes a plain int column, and a null value is stored as
            // DBNull.
            Assert.Equal(typeof(int), table.Columns["Count"].DataType);
            Assert.Equal(DBNull.Value, table.Rows[0]["Count"]);

            var back = table.Rows[1].ToObject<Entry>();
            Assert.Equal("b", back.Name);
            Assert.Equal(4, back.Count);

            var xml = table.DataTableToXml();
            // DataTableToXml names the unnamed table T1, and that name stays on the table after
            // the call.
            Assert.Equal("T1", table.TableName);
            Assert.Contains("<Name>b</Name>", xml);
            Assert.Null(((DataTable)null).DataTableToXml());
        }

        [Fact]
        public void ListIndexes_DoNotThrow()
        {
            IList<int> list = new[] { 5, 6, 7 };

            Assert.Equal(1, list.FindIndex(x => x == 6));
            Assert.Equal(-1, list.FindIndex(x => x == 9));
            Assert.True(list.IsValidIndex(2));
            Assert.False(list.IsValidIndex(3));
            Assert.False(((IList<int>)null).IsValidIndex(0));
            // GetValidIndex clamps the index into the range 0 to Count-1, so 10 becomes 2 and -4
            // becomes 0.
            Assert.Equal(2, list.GetValidIndex(10));
            Assert.Equal(0, list.GetValidIndex(-4));
            Assert.True(list.TryGetIndexValue(0, out var first));
            Assert.Equal(5, first);
            // When the index is out of range, the out value is the element type's default.
            Assert.False(list.TryGetIndexValue(-1, out var none));
            Assert.Equal(0, none);
        }

        [Fact]
        public void UriCombine_JoinsSegmentsWithOneSlash()
        {
            var baseUri = new Uri("http://localhost/api/");

            // The slashes around each segment are trimmed so that exactly one slash separates the
            // parts, and the base path "api/" is kept rather than replaced.
            Assert.Equal("http://localhost/api/v1/items", baseUri.Combine("/v1/", "items").AbsoluteUri);
            Assert.Equal("http://localhost/api/v1", baseUri.CombineAsString("/v1"));
        }
    }
}
