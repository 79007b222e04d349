/*
 * Stores an ordered list of column names and a list of rows, each row a DataRow keyed by column
 * name. AddRow maps values to columns by position.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Organized collection of columns and rows
/// </summary>
public class DataTable
{
	public DataTable()
	{
		Columns = new List<string>();
		Rows = new List<DataRow>();
	}

	public List<string> Columns {get;set;}
	public List<DataRow> Rows {get;set;}

	public DataRow this[int row]
	{
		get{
			return Rows[row];
		}
	}
	
	public void AddRow(object[] values)
	{
		// The value count must equal the column count exactly; for example, three columns with two
		// values throws.
		if (values.Length != Columns.Count)
			throw new IndexOutOfRangeException("The number of values in the row must match the number of column");
		
		DataRow row = new DataRow();
		for (int i = 0; i < values.Length; i++)
			row[Columns[i]] = values[i];
		Rows.Add(row);
	}
}
