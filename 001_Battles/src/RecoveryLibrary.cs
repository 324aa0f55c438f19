using System.Collections.Generic;
using GoogleFu;
using Items;

public class RecoveryLibrary : GenericLibrary
{
    public RecoveryLibrary()
    {
        // One recovery item per table row, in row order.
        List<ItemsRecoveryRow> rows = ItemsRecovery.Instance.Rows;
        for (int i = 0; i < rows.Count; i++)
        {
            _items.Add(new ItemRecoveryItem(rows[i]));
        }
        _name = "Recovery Library";
    }
}
