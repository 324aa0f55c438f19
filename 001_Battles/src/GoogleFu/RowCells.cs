using UnityEngine;

namespace GoogleFu
{
	/// <summary>
	/// A table cell read as a number; a cell that is not one is logged and reads as 0.
	/// </summary>
	public static class RowCells
	{
		public static int parseInt(string aCell, string aColumn)
		{
			int parsed;
			if(!int.TryParse(aCell,out parsed))
			{
				Debug.LogError("Failed To Convert " + aColumn + " string: " + aCell + " to int");
			}
			return parsed;
		}

		public static float parseFloat(string aCell, string aColumn)
		{
			float parsed;
			if(!float.TryParse(aCell,out parsed))
			{
				Debug.LogError("Failed To Convert " + aColumn + " string: " + aCell + " to float");
			}
			return parsed;
		}
	}
}
