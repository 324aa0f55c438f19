/*
 * Configures one move button from a SelectedMoveData. Invalid moves hide the button. Otherwise it
 * shows the move's energy cost on a bar, its name or the struggle move's name, and a row of stars
 * lit up to the move's unlock level.
 */
using UnityEngine;

namespace Battles
{
    public class MoveButtonScript : MonoBehaviour
    {
        public GameObject[] activeStars;
        public GameObject[] inactiveStars;
        public UILabel title;
        public UIProgressBar progressBar;
        public GameObject moveType;
        public bool isLit;

        /// <summary>
        /// Disabling the BoxCollider2D makes an unlit button unclickable as well.
        /// </summary>
        public void handleAutoSelect(bool aIsLit)
        {
            isLit = aIsLit;
            GetComponent<BoxCollider2D>().enabled = aIsLit;
        }

        public void OnDisable()
        {
        }

        public void initFromMove(SelectedMoveData aMoveData, MonsterDataMain aMonster)
        {
            if (!aMoveData.validMove)
            {
                gameObject.SetActive(false);
                isLit = false;
               
                return;
            }

            float moveEnergy = aMoveData.moveData.energy;
            float maxEnergy = MovesLib.REF.maxMoveEnergy;
            gameObject.SetActive(true);
            // Fraction of the library's maximum move energy, e.g. energy 30 with a maximum of 120
            // fills the bar to 0.25.
            progressBar.value = (moveEnergy / maxEnergy);

            // When the monster lacks the energy, the button shows the struggle move's name
            // instead; both branches leave the button lit.
            if (aMoveData.moveData.energy <= aMonster.energy)
            {
                title.text = aMoveData.moveData.Name.ToUpper();
                isLit = true;

            }
            else
            {
                title.text = MovesLib.REF.struggleMove.Name ;
                isLit = true;

            }

            // Star i is active when the unlock level exceeds i, e.g. level 2 lights the first two
            // stars. activeStars must be at least as long as inactiveStars.
            for (int i = 0; i < inactiveStars.Length; i++)
            {
                if (aMoveData.move.currentUnlockLevel > i)
                {
                    activeStars[i].gameObject.SetActive(true);
                    inactiveStars[i].gameObject.SetActive(false);
                }
                else
                {
                    activeStars[i].gameObject.SetActive(false);
                    inactiveStars[i].gameObject.SetActive(true);

                }

            }



        }



    }
}
