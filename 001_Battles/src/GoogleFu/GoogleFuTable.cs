using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	/// <summary>
	/// A data table read from Resources/GoogleFu/&lt;Table&gt;.tsv: a header line, then one row a line,
	/// tab-separated cells in the order of the row's string constructor.
	/// </summary>
	public abstract class GoogleFuTable<TTable, TRow> where TTable : GoogleFuTable<TTable, TRow>, new()
	{
		private static TTable _instance;
		public List<TRow> Rows = new List<TRow>();

		public static TTable Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new TTable();
					_instance.Load();
				}
				return _instance;
			}
		}

		private void Load()
		{
			TextAsset data = Resources.Load("GoogleFu/" + typeof(TTable).Name) as TextAsset;
			if (data == null)
			{
				Debug.LogError("Table not found: GoogleFu/" + typeof(TTable).Name);
				return;
			}
			string[] lines = data.text.Replace("\r", "").Split('\n');
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Trim().Length == 0)
					continue;
				object[] cells = lines[i].Split('\t');
				Type[] types = new Type[cells.Length];
				for (int c = 0; c < types.Length; c++)
					types[c] = typeof(string);
				Rows.Add((TRow)typeof(TRow).GetConstructor(types).Invoke(cells));
			}
		}
	}
}
