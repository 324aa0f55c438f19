using DarkTonic.MasterAudio;
using UnityEngine;

namespace terrapedia
{
    /// <summary>
    /// Logic for the terrapedia buttons
    /// </summary>
    public class TerrapediaButton : MonoBehaviour 
	{
        public delegate void OnMonsterSelected(MonsterLibraryRecord aMonster);
        public event OnMonsterSelected monsterClicked; 

        /// <summary>
        /// Colour for caught monsters
        /// </summary>
        public Color caughtColour;

        /// <summary>
        /// Colour for uncaught monsters
        /// </summary>
        public Color uncaughtColour;

        /// <summary>
        /// Colour for an unseen monster
        /// </summary>
        public Color unseenColour;

		/// <summary>
		/// The monster's name
		/// </summary>
		public UILabel monsterName; 

        public UILabel monsterID; 

        /// <summary>
        /// Reference to the monster data to show. 
        /// </summary>
		private MonsterLibraryRecord _monsterRef;

        /// <summary>
        /// Reference to the monsters' texture 
        /// </summary>
        public UITexture monsterTexture;

        /// <summary>
        /// Icon showing the monster's primary element
        /// </summary>
        public UISprite elementIcon;

        public void onButtonClicked()
        {
            if (monsterClicked != null)
            {
                monsterClicked(_monsterRef);
            }
        }

		public void initButton(MonsterLibraryRecord aRecord)
		{
            int aID = aRecord.ID;
            _monsterRef = aRecord;
            UIButton button = GetComponent<UIButton>();


            // Only Seen or Owned monsters show a name, an ID and a clickable button; otherwise the
            // picture is blacked out.
            ESeenMonsterStatuss status = PlayerMain.REF.seenMonster(aID);
            UISprite btnSprite = GetComponent<UISprite>();

            UITexture texture = monsterTexture;

            if (elementIcon != null)
            {
                UISprite elementSprite = ElementalLibrary.REF.getSprite(aRecord.PrimaryElement);
                elementIcon.spriteName = elementSprite.spriteName; 
            }

            // last resort - maybe someone forgot and it isn't on the class instance
            if (monsterTexture == null)
            {
                texture = GetComponentInChildren<UITexture>();
                monsterTexture = texture;
            }


            if (texture != null)
            {


                texture.enabled = true;

                // The resource name is the lowercased monster name with its spaces removed, for
                // example "Fire Pup" becomes "FlatMonsters/firepup". A missing texture is only
                // logged.
                string path = "FlatMonsters/" + aRecord.Name.ToLower().Replace(" ", string.Empty);
                texture.mainTexture = (Texture)Resources.Load(path);
                if (texture.mainTexture == null)
                {
                    Debug.Log("No flat monster for : " + path);
                }
            }

			if (status == ESeenMonsterStatuss.Owned || status == ESeenMonsterStatuss.Seen)
			{
				//seenMonster or we caught him then
				monsterName.text = aRecord.Name.ToUpper();
                monsterID.text = aRecord.ID.ToString();
                // Seen monsters use uncaughtColour; Owned ones are changed to caughtColour below.
                button.defaultColor = uncaughtColour;
                button.enabled = true;
                texture.color = new Color(1f, 1f, 1f);
				if (status == ESeenMonsterStatuss.Owned) 
				{
					btnSprite.color = caughtColour;
                    button.defaultColor = caughtColour;
				}

			}
			else
			{
                monsterName.text = string.Empty; 
                // we've never met this monster
                monsterID.text = "???";
                btnSprite.color = unseenColour;
                button.defaultColor = unseenColour;
                button.enabled = false; // disable the button from triggering: we've never seen this mon, so don't want it expanded
                texture.color = new Color(0, 0, 0);
			}



		}
			
	}
}
