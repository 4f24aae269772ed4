/*
 * Turns a typed list or a DataTable into CSV text: a header row, then one line per item, with
 * every non-null value wrapped in double quotes and inner quotes doubled. Both methods write each
 * field with a trailing comma, then overwrite the last comma of each line with a line break. Dates
 * use one fixed pattern in both methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;

namespace CydaTec.Core.Extensions
{
    public static class CsvExtensions
    {
        /// <summary>
        /// Extracts a Csv formatted string from a IEnumerable
        /// </summary>
        /// <returns></returns>
        public static string ToCsv<T>(this IEnumerable<T> list)
        { 
            var sb = new StringBuilder();
            // Public properties, read by reflection, give both the header names and the column
            // order for every row.
            var info = typeof (T).GetProperties();

            foreach (var pt in info)
            {
                // Doubling quotes keeps fields parseable: He said "hi" becomes "He said ""hi""".
                sb.Append("\"" + pt.Name.Replace("\"", "\"\"") + "\",");
            }
            // Swaps only the final character, the comma after the last field, for the line break.
            sb.Replace(",", Environment.NewLine, sb.Length - 1, 1);

            foreach (var row in list)
            {
                foreach (var pt in info)
                {
                    var val = pt.GetValue(row);
                    if (val != null)
                    {
                        if (val is DateTime)
                        {
                            var date = (DateTime) val;
                            sb.Append("\"" + date.ToString("yyyy/MM/dd HH:mm:ss").Replace("\"", "\"\"") + "\",");
                            continue;
                        }

                        sb.Append("\"" + val.ToString().Replace("\"", "\"\"") + "\",");
                    }
                    else
                    {
                        // A null value becomes an empty unquoted field, unlike an empty string,
                        // which is written as two quotes.
                        sb.Append(",");
                    }
                }
                sb.Replace(",", Environment.NewLine, sb.Length - 1, 1);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Extracts a Csv formatted string from a DataTable
        /// </summary>
        /// <returns></returns>
        public static string ToCsv(this DataTable dataTable)
        {
            if (dataTable.Columns.Count == 0)
            {
                // A table with no columns yields null rather than empty text.
                return null;
            }

            var sb = new StringBuilder();
                   

            foreach (var val in dataTable.Columns)
            {
                sb.Append(val == null ? "," : "\"" + val.ToString().Replace("\"", "\"\"") + "\",");
            }
            sb.Replace(",", Environment.NewLine, sb.Length - 1, 1);

            foreach (DataRow row in dataTable.Rows)
            {
                foreach (var val in row.ItemArray)
                {
                    // Database nulls arrive as DBNull, not null, so they take the quoted path and
                    // are written as two quotes.
                    if (val != null)
                    {
                        if (val is DateTime)
                        {
                            var date = (DateTime) val;
                            sb.Append("\"" + date.ToString("yyyy/MM/dd HH:mm:ss").Replace("\"", "\"\"") + "\",");
                            continue;
                        }

                        sb.Append("\"" + val.ToString().Replace("\"", "\"\"") + "\",");
                    }
                    else
                    {
                        sb.Append(",");
                    }

                }
                sb.Replace(",", Environment.NewLine, sb.Length - 1, 1);
            }

            return sb.ToString();
        }
    }
}
