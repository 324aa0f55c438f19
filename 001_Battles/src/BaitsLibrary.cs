/*
 * Fills the library's item list with one ItemBait per row of the GoogleFu ItemsBaits table and
 * names it "Baits Library".
 */
using UnityEngine;
using System.Collections.Generic;
using GoogleFu;
using Items;

public class BaitsLibrary : GenericLibrary
{
    public BaitsLibrary()
    {
        List<ItemsBaitsRow> rows = GoogleFu.ItemsBaits.Instance.Rows;
        for (int i = 0; i < rows.Count; i++)
        {
            _items.Add(new ItemBait(rows[i]));
        }
        _name = "Baits Library";
    }
}
