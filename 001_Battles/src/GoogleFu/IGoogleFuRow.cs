namespace GoogleFu
{
	/// <summary>
	/// One row of a data table: its cells by column index or column name, as text.
	/// </summary>
	public interface IGoogleFuRow
	{
		int Length { get; }
		string this[int i] { get; }
		string GetStringDataByIndex(int index);
		string GetStringData(string colID);
	}
}
