using System.Collections.Generic;

/// <summary>
/// A row of data in a database.
/// </summary>
public class DataRow : Dictionary<string, object>
{
	public  DataRow ()	{}
	
	/// <summary>
	/// Wrapper for a value in the row
	/// </summary>
	public new object this[string column]
	{
		get{
			if (this.ContainsKey(column))
				return base[column];
			else
				return null;
		}
		set{
			// Adds the key if absent and replaces it otherwise, so setting never throws.
			if (this.ContainsKey(column))
				base[column] = value;
			else
				this.Add(column, value);
		}
	}
}
