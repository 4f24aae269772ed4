/*
 * Moves data between sequences, DataTable rows and typed objects, and serializes a DataTable to an
 * XML string; ToDataTable builds a single column, ConvertToDataTable one column per property, and
 * ToObject copies a row back by matching column names to property names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
namespace CydaTec.Core.Extensions {
	public static class ExtensionsList {

		public static DataTable ToDataTable<T>(this IEnumerable<T> list, string columnName = "Item") {
			var dt = new DataTable();
			// A nullable element type such as int? gives an int column, because DataColumn cannot
			// take a Nullable type; null items are stored as DBNull.Value.
			dt.Columns.Add(columnName, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
			foreach (var i in list) {
				var row = dt.NewRow();
				row[columnName] = (object)i ?? DBNull.Value;
				dt.Rows.Add(row);
			}
			return dt;
		}

		public static DataTable ConvertToDataTable<T>(this IEnumerable<T> data) {
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(T));
			DataTable dataTable = new DataTable();
			foreach (PropertyDescriptor prop in properties) {
				Type t = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
				dataTable.Columns.Add(prop.Name, t);
			}

			foreach (T item in data) {
				DataRow row = dataTable.NewRow();
				row.BeginEdit();
				foreach (PropertyDescriptor prop in properties) {
					// Nulls become DBNull.Value, the value a DataRow uses for a missing entry.
					row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
				}
				row.EndEdit();
				dataTable.Rows.Add(row);
			}
			return dataTable;
		}

		public static T ToObject<T>(this DataRow row, IEnumerable<PropertyInfo> properties = null) where T : new() {
			var item = new T();
			if(properties == null) {
				properties = typeof(T).GetProperties(
					BindingFlags.Public | BindingFlags.Instance);

			}

			// A property with no matching column, or with a value of the wrong type, throws on
			// SetValue; the exception is written to the console and the property keeps its
			// default.
			foreach (PropertyInfo property in properties)
				if (property.CanWrite) {
					try {
						property.SetValue(item, row[property.Name]);
					}
					catch (Exception ex) {
						System.Console.WriteLine(ex);
					}
				}
			return item;
		}

		public static string DataTableToXml(this DataTable dt, XmlWriteMode mode = XmlWriteMode.WriteSchema) {
			if (dt == null) return null;
			
			// WriteXml needs a table name, so an unnamed table is renamed in place to T1, and that
			// name stays on the caller's table.
			if (string.IsNullOrWhiteSpace(dt.TableName))
				dt.TableName = "T1";
			
			using (StringWriter writer = new StringWriter()) {
				dt.WriteXml(writer, mode);
				return writer.ToString();
			}
		}

	}
}
