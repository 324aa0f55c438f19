/*
 * Shows up to three target slots for a team and reports a click through onClicked with the owning
 * team. initTargets hides every slot, then maps each non-null monster's position to a slot index:
 * Front to 0, Bottom to 1, Top to 2. It loads a flat image for that slot by breed name and leaves
 * the button enabled only for awake monsters. The click handlers read myMonsters by list index
 * (top 2, middle 0, bottom 1), not by the monster's position.
 */
using UnityEngine;

namespace Battles
{
    public class EasyTarget : MonoBehaviour
    {
        public delegate void OnTargetSelect(BattleMonster aMonster, BattleTeam aTeam);
        public event OnTargetSelect onClicked;

        public UITexture[] textures;
        public UIButton[] buttons;
        public BetterList<BattleMonster> myMonsters;

        /// <summary>
        /// Dims each slot's parent to 0.05 alpha over 0.25s when the component is disabled.
        /// </summary>
        public void OnDisable()
        {
            for (int i = 0; i < textures.Length; i++)
            {
                TweenAlpha.Begin(textures[i].gameObject.transform.parent.gameObject, 0.25f, 0.05f);
            }
        }

        public void onTopClicked()
        {
            if (onClicked != null)
            {
                onClicked(myMonsters[2], owningTeam);
            }
        }
        public void onMiddleClicked()
        {
            if (onClicked != null)
            {
                onClicked(myMonsters[0], owningTeam);
            }
        }
        public void onBottomClicked()
        {
            if (onClicked != null)
            {
                onClicked(myMonsters[1], owningTeam);
            }
        }

        public BattleTeam owningTeam;

        public void initTargets(BetterList<BattleMonster> aMonsters, BattleTeam aOwningTeam)
        {
            for (int i = 0; i < textures.Length; i++)
            {
                textures[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].gameObject.SetActive(false);
            }

            myMonsters = aMonsters;
            owningTeam = aOwningTeam;
            // A null entry is an empty place: its slot stays hidden.
            int offsetLocation = 0;

            for (int i = 0; i < aMonsters.size; i++)
            {

                if (aMonsters[i] != null)
                {
                    switch (aMonsters[i].myPosition)
                    {
                        case EMonsterPos.Top:
                            offsetLocation = 2;
                            break;
                        case EMonsterPos.Front:
                            offsetLocation = 0;
                            break;
                        case EMonsterPos.Bottom:
                            offsetLocation = 1;
                            break;
                    }

                    buttons[offsetLocation].gameObject.SetActive(true);

                    textures[offsetLocation].enabled = true;

                    // The resource name is the breed name lowercased with spaces removed, e.g.
                    // "Fire Fox" loads "FlatMonsters/firefox". If nothing loads, the slot's image
                    // stays hidden but its button is still shown.
                    textures[offsetLocation].mainTexture = (Texture)Resources.Load("FlatMonsters/" + aMonsters[i].monster.monsterBreedRef.Name.ToLower().Replace(" ", string.Empty));


                    if (textures[offsetLocation].mainTexture != null)
                    {
                        textures[offsetLocation].width = textures[offsetLocation].mainTexture.width;
                        textures[offsetLocation].height = 100;
                        textures[offsetLocation].aspectRatio = textures[offsetLocation].mainTexture.width / textures[offsetLocation].mainTexture.height;

                        // With height-based aspect, the float ratio and the final height of 90 set
                        // the width, e.g. a 300x200 image gives ratio 1.5 and a width of 135.
                        textures[offsetLocation].keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                        textures[offsetLocation].aspectRatio = (float)textures[offsetLocation].mainTexture.width / textures[offsetLocation].mainTexture.height;
                        textures[offsetLocation].height = 90;

                     

                        textures[offsetLocation].gameObject.SetActive(true);
                    }

                    // A resting monster's button is disabled and its slot dimmed to 0.1 alpha. An
                    // awake one is enabled and faded to full alpha.
                    if (aMonsters[i].monster.restingStatus != ERestingStatus.Awake)
                    {
                        buttons[offsetLocation].enabled = false;
                        TweenAlpha.Begin(textures[offsetLocation].gameObject.transform.parent.gameObject, 0.25f, 0.1f);

                    }
                    else
                    {
                        buttons[offsetLocation].enabled = true;
                        TweenAlpha.Begin(textures[offsetLocation].gameObject.transform.parent.gameObject, 0.25f, 1);


                    }
                }
            }


        }

    }
}
