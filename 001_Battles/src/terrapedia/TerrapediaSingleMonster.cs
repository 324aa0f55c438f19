/*
 * Fills the detail panel from one library record each time TerrapediaBase opens a monster: name,
 * description, evolution, stats at level 1, flat artwork and element icons. Each call rewrites the
 * labels and sprites it sets, so one panel serves any record.
 */
using UnityEngine;

namespace terrapedia
{
	public class TerrapediaSingleMonster : MonoBehaviour 
	{
		public UILabel evolvesAt;
		public UILabel evolvesTo;
		public UILabel description;

		public UILabel hpVal;

		public UILabel meleeAtck;
		public UILabel meleeDef;
		public UILabel rangeAtck;
		public UILabel rangeDef;
		public UILabel speed;
		public UILabel agility;
		public UILabel support;
		public UILabel accuracy;
		public UILabel monsterName;
        public UILabel exitBtnLabel;
		public UITexture monsterSprite; 

		public UISprite primaryElementSprite;
        public UISprite secondaryElementSprite;

		public void init(MonsterLibraryRecord aRecord)
		{
			monsterName.text = aRecord.Name.ToUpper();
			description.text = aRecord.description;
            // A missing evolution and one pointing at the NO_CREATURE placeholder both count as
            // the last form.
            if (aRecord.evolvesTo != null && aRecord.evolvesTo.Name != MonsterLibrary.NO_CREATURE )
            {
                evolvesTo.text = aRecord.evolvesTo.Name.ToUpper();
                evolvesAt.text = "LVL: " + aRecord.evolvesAt.ToString();
            }
            else
            {
                evolvesTo.text = "FINAL STAGE";
                evolvesAt.text = "N/A";
            }

           
            
			// Every stat is taken at level 1, so the panel gives base values rather than those of
			// any owned monster.
			hpVal.text = aRecord.HpAtLevel(1).ToString();

			meleeAtck.text = aRecord.MeleeAttackAtLevel(1).ToString();
			meleeDef.text = aRecord.MeleeDefenseAtLevel(1).ToString();
			rangeAtck.text = aRecord.RangeAttackAtLevel(1).ToString();
			rangeDef.text = aRecord.RangeDefenseAtLevel(1).ToString();
			speed.text = aRecord.SpeedAtLevel(1).ToString();
			agility.text = aRecord.AgilityAtLevel(1).ToString();
			accuracy.text = aRecord.AccuracyAtLevel(1).ToString();

			if (monsterSprite != null)
			{
                
				monsterSprite.enabled = true;

                // The artwork path is the name lowercased with spaces removed, e.g. "Rock Crab"
                // loads FlatMonsters/rockcrab, the same path TerrapediaButton uses.
                monsterSprite.mainTexture = (Texture)Resources.Load("FlatMonsters/" + aRecord.Name.ToLower().Replace(" ", string.Empty));

				if (monsterSprite != null)
				{
					monsterSprite.enabled = true;

					if (monsterSprite.mainTexture != null)
					{
						// hack to make fluffkin thinner
						monsterSprite.width = monsterSprite.mainTexture.width;
						monsterSprite.height = 180;

						// normal stuff
						monsterSprite.aspectRatio = monsterSprite.mainTexture.width / monsterSprite.mainTexture.height;
						monsterSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
						// The float division keeps fractional ratios, e.g. a 300 by 200 texture
						// gives 1.5, and with the height-based source the width follows the final
						// height of 170.
						monsterSprite.aspectRatio = (float)monsterSprite.mainTexture.width / (float)monsterSprite.mainTexture.height;
						monsterSprite.height = 170;

					}
				}			
			}
 
			if( aRecord.PrimaryElement != null )
			{
                primaryElementSprite.spriteName = ElementalLibrary.REF.getSprite(aRecord.PrimaryElement).spriteName; 
			}

			// Records without a second element hide its icon, so a previous record's icon does not
			// linger.
			if( aRecord.SecondaryElement != null )
			{
                secondaryElementSprite.spriteName = ElementalLibrary.REF.getSprite(aRecord.SecondaryElement).spriteName;
                secondaryElementSprite.gameObject.SetActive(true);
            }
			else
			{
                secondaryElementSprite.gameObject.SetActive(false);
            }

		}
	}
}
