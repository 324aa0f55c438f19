/*
 * Pairs an item with a held count, and converts that pair to and from a Base64 string holding the
 * count, the type number and the ID, finding the item in the item library when reading.
 */
using UnityEngine;
using Items;


namespace Items
{
	/// <summary>
	/// Inventory item. Defines a simple inventory item with a count
	/// and a connection to a type of item.
	/// </summary>
	[System.Serializable]
	public class InventoryItem
	{
		public int count;
		public ITMItem item;



        public string ItemAsString
        {
            get
            {
                if (item != null)
                {
                    int iType = (int)item.Type();

                    if (iType == 0)
                    {
                        Debug.LogError ("Item type is zero!");
                    }

                    string itemIDString = item.ID().ToString();
                    string itemCount = count.ToString();



                    // For example, count 3, type 2 and ID 7 encode the text "3,2,7"; a null item
                    // gives an empty string instead.
                    return utils.Base64Compressor.Base64Encode(itemCount + "," + iType.ToString()  + "," + itemIDString);
                }

                return string.Empty;
            }
            set
            {
                string valueString = utils.Base64Compressor.Base64Decode (value);

                string[] fields = valueString.Split(new char[] {','});
                // An empty first field skips the read and leaves count and item unchanged;
                // otherwise three comma-separated integers are expected.
                if (fields.Length > 0 && fields[0] != null && fields[0] != string.Empty)
                {
                    count = System.Convert.ToInt32(fields[0]);
                    int type = System.Convert.ToInt32(fields[1]);
                    EItemType iType = (EItemType)(type);
                    int idNumber = System.Convert.ToInt32(fields[2]);

                    item = ItemLibrary.REF.getItemFromTypeAndID(iType, idNumber);
                }
            
            
            }
        }

	}
}
