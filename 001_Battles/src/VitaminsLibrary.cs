using System.Collections.Generic;
using GoogleFu;
using Items;

public class VitaminsLibrary : GenericLibrary
{
    public VitaminsLibrary()
    {
        // One vitamin per table row, in row order.
        List<ItemsVitaminsRow> rows = ItemsVitamins.Instance.Rows;
        for (int i = 0; i < rows.Count; i++)
        {
            _items.Add(new ItemVitamin(rows[i]));
        }
        _name = "Vitamins Library";
    }
}
