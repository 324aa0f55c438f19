/*
 * Shows one clickable move in a tree row. initItem places it on a grid inside the panel and styles
 * it from the row's canUnlock result: locked moves get a reason, the disabled look and no stars,
 * while unlocked or unlockable moves show stars for their unlock level. A click raises
 * onMoveSelected with the stored row, and cleanUp drops the subscribers before destroying the
 * object.
 */
using UnityEngine;
using Battles;
using ManageMonster;
namespace MonsterTrees
{
    public class MonsterTreeItem : MonoBehaviour
    {
        /// <summary>
        /// Grid step and origin in the panel's local space. Rows go down by 76 and positions go
        /// right by 230.
        /// </summary>
        private const float Y_SIZE = -76; 
        private const float X_SIZE = 230;
        private const float X_START = 0; 
        private const float Y_START = 41;
         

        public UISprite[] fadedStars;
        public UISprite[] stars;
        public UILabel moveTitle;
        public UILabel failureReason;
        public UILabel detailsLabel;
        public MoveTreeCompletionDataRow _moveRef;
        public GameObject connector;
        
        public delegate void OnMoveSelected(MoveTreeCompletionDataRow aItem);
        public event OnMoveSelected onMoveSelected;

        public void cleanUp()
        {
            // Clearing subscribers before Destroy keeps the owning line's handler from being
            // called through a destroyed item.
            this.onMoveSelected = null;
            Destroy(this.gameObject);
        }

        public void initItem(int aRow, int aPosition, MoveTreeCompletionDataRow aItem, UIPanel aPanel, MonsterDataMain aMonster, bool aAllowConnector)
        {
            detailsLabel.gameObject.SetActive(true);
            this.transform.parent = aPanel.gameObject.transform;          
            _moveRef = aItem;
            this.transform.localScale = new Vector3(1f, 1f, 1f);  
            // The world position set here is overwritten by localPosition on the next line. For
            // row 1 and position 2, the final local position is (460, -35, 0).
            this.transform.position = new Vector3(X_START + (aPosition * X_SIZE), Y_SIZE * aRow, 0 );
            this.transform.localPosition = new Vector3(X_START + (aPosition * X_SIZE), Y_START + (Y_SIZE * aRow), 0);
            moveTitle.text = aItem.moveData.Name;
            connector.gameObject.SetActive(aAllowConnector);
            // The three locked outcomes all set a reason text, disable the button and hide both
            // star sets. Success and FullyUnlockedFailure hide the reason and show stars, and only
            // a row still at level 0 gets the unlockable colours. Any other reason shows its enum
            // name.
            EMoveTreeUnlockFailureReason reason = aItem.canUnlock(aMonster.evolutionLevel, aMonster.level, aMonster.monsterBreedRef.maxEvolutionLevel);
            switch (reason)
            {
                case EMoveTreeUnlockFailureReason.EvolutionFailure:
                    failureReason.text = "Needs Evolution";
                    disable();
                    removeStars();
                    break;
                case EMoveTreeUnlockFailureReason.LevelFailure:
                    failureReason.text  ="Requires Level: " + aItem.levelToUnlock;
                    disable();
                    removeStars();
                    break;
                case EMoveTreeUnlockFailureReason.PreceedingMoveFailure:
                    failureReason.text = "Locked!";
                    removeStars();
                    disable();
                    break;
                case EMoveTreeUnlockFailureReason.Success:
                case  EMoveTreeUnlockFailureReason.FullyUnlockedFailure:
                    if (aItem.currentUnlockLevel == 0)
                    {
                        setAsUnlockable();
                    }
                    failureReason.gameObject.SetActive(false);
                    setStarLevel(aItem.currentUnlockLevel);
                    break;
                default: failureReason.text = reason.ToString();
                    break;
            }
        }
        public void onClick()
        {
            if (onMoveSelected != null)
            {
                onMoveSelected(_moveRef);
            }
        }

        /// <summary>
        /// Sets hover, default and sprite colours for a move that can be unlocked and enables the
        /// button.
        /// </summary>
        public void setAsUnlockable()
        {
            UIButton b = this.GetComponent<UIButton>();
            b.hover = new Color(0.37254903f, 0.78431374f, 0.09803922f);
            b.defaultColor = new Color(0.34901962f, 0.7647059f, 0.078431375f);
            UISprite sprite = this.GetComponent<UISprite>();
            sprite.color = new Color(0.34901962f, 0.7647059f, 0.078431375f);
            b.enabled = true;
        }

        /// <summary>
        /// Hides the details label, greys the sprite and disables the button, so onClick is no
        /// longer triggered by it.
        /// </summary>
        public void disable()
        {
            detailsLabel.gameObject.SetActive(false);
            UIButton b = this.GetComponent<UIButton>();
            UISprite sprite = this.GetComponent<UISprite>();
            sprite.color = new Color(0.23921569f, 0.23921569f, 0.23921569f);
            b.enabled = false;
        }

        public void removeStars()
        {
            for (byte iLoop = 0; iLoop < stars.Length; iLoop++)
            {
                stars[iLoop].gameObject.SetActive(false);
                fadedStars[iLoop].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Lights the first aLevel stars and shows faded ones for the rest. With five stars and
        /// level 2, stars 0 and 1 are lit and 2 to 4 are faded. fadedStars must be at least as long
        /// as stars.
        /// </summary>
        public void setStarLevel(byte aLevel)
        {
            for (byte iLoop = 0; iLoop < stars.Length; iLoop++)
            {
                stars[iLoop].gameObject.SetActive(iLoop < aLevel);
                fadedStars[iLoop].gameObject.SetActive(iLoop >= aLevel);
               
            }

        }
        void Start()
        {

        }

        void Update()
        {

        }
    }
}
