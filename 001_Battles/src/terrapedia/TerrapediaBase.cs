/*
 * Runs the Terrapedia browser: a paged grid of monster buttons that can be filtered by element,
 * plus a single-monster panel that replaces the grid when a button is clicked. Every filter button
 * resets the page and goes through showElement, which rebuilds the list, clamps or wraps
 * _currentPage and rebinds the buttons; the left and right arrows reuse the last element. Awake
 * either opens straight onto one monster requested through a dialogue variable or shows all
 * monsters. Closing raises onTerrapediaClose before the object is destroyed.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using utils;

namespace terrapedia
{
	/// <summary>
	/// Main logic for the terrapedia singleton
	/// </summary>
	public class TerrapediaBase : MonoBehaviour
	{
        /// <summary>
        /// Wrapped around an element name to build the category label, e.g. "SHOWING " + "FIRE" + "
        /// MONSTERS".
        /// </summary>
        private const string precategory = "SHOWING ";
        private const string postcategory = " MONSTERS";
        /// <summary>
        /// Records per page for the page maths; the number actually shown is also capped by the
        /// length of monsterBtns.
        /// </summary>
        public const int MAX_RECORDS_PER_PAGE = 9;

		/// <summary>
		/// The current display ( showing -insert type here- monsters )
		/// </summary>
		public UILabel currentDisplay;
        public UILabel pageHeader;

        /// <summary>
        /// Set when Awake opened a requested monster directly; the back button then closes the
        /// whole Terrapedia instead of returning to the grid.
        /// </summary>
        public bool autoClose;

        #region Single Monster Handling

        public delegate void OnTerraPediaClose();
        public event OnTerraPediaClose onTerrapediaClose;

        /// <summary>
        /// Listeners are told first, then the object is destroyed.
        /// </summary>
        public void onCloseTerrapedia()
        {
            if (onTerrapediaClose != null)
            {
                onTerrapediaClose();
            }
            Destroy(gameObject);
        }

		/// <summary>
		/// Single monster panel
		/// </summary>
		public TerrapediaSingleMonster singleMonster;

		/// <summary>
		/// The whole Terarepdia (including all monsters buttons)
		/// </summary>
		public GameObject wholepedia;

        public void Awake()
        {
            name = "Terrapedia";
            // Without the player singleton the buttons' seen and owned lookups have nothing to
            // query, so the init scene is loaded and nothing else is set up.
            if(PlayerMain.REF == null)
            {
                Application.LoadLevel("InitGameScene");
                return; 
            }
            // A positive LookupTerrapedia value is a monster ID to open directly, e.g. 12 opens
            // record 12 with autoClose on; zero or less shows the full list.
            PixelCrushers.DialogueSystem.Lua.Result lookup = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LookupTerrapedia");
            Debug.Log("Terrapedia: " + lookup.AsInt);
            if ( lookup.AsInt > 0 )
            {
                MonsterLibraryRecord record = MonsterLibrary.REF.getMonster(lookup.AsInt);
                if (record != null)
                {
                    onMonsterClicked(record);
                    singleMonster.exitBtnLabel.text = "Exit Terrapedia";
                    autoClose = true; 
                }
                else
                {
                    Debug.LogError("Error! Trying to Auto Initialise monster when: " + lookup.AsString + " Returned null");
                    showAll();
                }
                // Reset so the next opening shows the list unless a new ID is requested.
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LookupTerrapedia", 0);
            }
            else
            {
                showAll();
            }

        }

        #endregion 

        #region Browsing Around

        /// <summary>
        /// Paging keeps the last element filter; showElement wraps -1 to the last page and a page
        /// past the end back to page 0.
        /// </summary>
        public void onGoLeft()
        {
            _currentPage--;
            showElement(_currentElement);
        }

        public void onGoRight()
        {
            _currentPage++;
            showElement(_currentElement);
        }


        public void showFire()
        {
            _currentPage = 0; 
            showElement(ElementalLibrary.REF.getElement("Fire"));
            currentDisplay.text = precategory + "FIRE"  + postcategory;
        }

        public void showWater()
        {
            _currentPage = 0;
            showElement(ElementalLibrary.REF.getElement("Water"));
            currentDisplay.text = precategory + "WATER" + postcategory;

        }

        public void showEarth()
        {
            _currentPage = 0;
            showElement(ElementalLibrary.REF.getElement("Earth"));
            currentDisplay.text = precategory + "EARTH" + postcategory;

        }

        public void showAir()
        {
            _currentPage = 0;
            showElement(ElementalLibrary.REF.getElement("Air"));
            currentDisplay.text = precategory + "AIR" + postcategory;

        }

        public void showIce()
        {
            _currentPage = 0;
            showElement(ElementalLibrary.REF.getElement("Ice"));
            currentDisplay.text = precategory + "ICE" + postcategory;

        }

        public void showElectric()
        {
            _currentPage = 0;
            showElement(ElementalLibrary.REF.getElement("Electric"));
            currentDisplay.text = precategory + "ELECTRIC" + postcategory;

        }

        public void showArcane()
        {
            _currentPage = 0;
            showElement(ElementalLibrary.REF.getElement("Arcane"));
            currentDisplay.text = precategory + "ARCANE" + postcategory;

        }

        int _currentPage;
        ElementalType _currentElement;
        /// <summary>
        /// Passing null lists every library record except the NO_CREATURE placeholder; any other
        /// element takes the library's list for that element and is remembered for paging.
        /// </summary>
        public void showElement(ElementalType aElementalType)
        {
            BetterList<MonsterLibraryRecord> monstersToShow = new BetterList<MonsterLibraryRecord>();
            Debug.Log("Showing element: " + aElementalType);

            // special case where we want all the monsters, due to how arrays sort etc
            if (aElementalType == null)
            {
                currentDisplay.text = "SHOWING ALL MONSTERS";
                monstersToShow = MonsterLibrary.REF.allMonsters;
                MonsterLibraryRecord[] allMonsters = monstersToShow.ToArray();
                monstersToShow = new BetterList<MonsterLibraryRecord>();
                for (int i = 0; i < allMonsters.Length; ++i)
                {
                    if (allMonsters[i].Name != MonsterLibrary.NO_CREATURE)
                    {
                        monstersToShow.Add(allMonsters[i]);
                    }
                }

            }
            else
            {
                monstersToShow = MonsterLibrary.REF.getMonstersOfElement(aElementalType);
                _currentElement = aElementalType;
                
            }



            // Logic for next page and null page handling


            if (_currentPage < 0)
            {
                // Paging left from page 0 wraps to the last page, floor((size - 1) / 9); with 20
                // records that is page index 2, which holds records 18 and 19.
                _currentPage = System.Convert.ToInt32(System.Math.Floor((monstersToShow.size - 1) / (double)MAX_RECORDS_PER_PAGE));
            }

            // Paging right past the last page wraps to page 0. With no records the last index is
            // -1, so the page falls to 0 and the header reads Page 1 / 0.
            if (_currentPage > System.Math.Floor((monstersToShow.size - 1) / (double)MAX_RECORDS_PER_PAGE))
            {
                _currentPage = 0;
            }

            int maxPage = System.Convert.ToInt32(System.Math.Floor((monstersToShow.size - 1) / (double)MAX_RECORDS_PER_PAGE));
            pageHeader.text = "Page " + (_currentPage + 1) + " / " + (maxPage + 1);

            int btnCount = 0;
            // Handlers are removed before each rebind, so a button keeps one subscription however
            // often the page is redrawn; buttons left over on a short page stay hidden.
            for (int i = 0 ; i < monsterBtns.Length ; ++i )
            {
                monsterBtns[i].monsterClicked -= onMonsterClicked;
                monsterBtns[i].gameObject.SetActive(false); 
            }
            // Fills buttons from the page's first record, index page * 9, until the list or the
            // buttons run out.
            for (int i = _currentPage * MAX_RECORDS_PER_PAGE; i < monstersToShow.size && btnCount < monsterBtns.Length; ++btnCount , i++)
            {
                TerrapediaButton button = monsterBtns[btnCount];
                button.initButton(monstersToShow[i]);
                button.monsterClicked += onMonsterClicked;
                monsterBtns[btnCount].gameObject.SetActive(true);
            }



        }


        public void showAll()
        {
            // Clearing the element keeps later paging on the all-monsters list.
            _currentElement = null;
            _currentPage = 0;
            showElement(_currentElement);
        }

		/// <summary>
		/// Shows the single monster record.
		/// </summary>
		/// <param name="aRecord">A record.</param>
		public void onMonsterClicked(MonsterLibraryRecord aRecord)
		{
			// The grid is hidden while the detail panel is up; onBacktoTerrapedia reverses this.
			wholepedia.gameObject.SetActive(false);
			singleMonster.gameObject.SetActive(true);
			singleMonster.init(aRecord);
		}

		/// <summary>
		/// Once we are on the single monster screen, this button takes us back to the main
		/// </summary>
		public void onBacktoTerrapedia()
		{
            // Opened directly from a requested ID, the Terrapedia closes here like
            // onCloseTerrapedia instead of showing the grid.
            if (autoClose)
            {
                if (onTerrapediaClose != null)
                {
                    onTerrapediaClose();
                }
                Destroy(gameObject);
            }
            else
            {
                wholepedia.gameObject.SetActive(true);
                singleMonster.gameObject.SetActive(false);
            }
		}

        #endregion 

        /// <summary>
        /// Array of all the monster buttons - png - name being display
        /// </summary>
        public TerrapediaButton[] monsterBtns; 
	}
}
