/*
 * Plays per-target animations for a queued move as a coroutine, waits, then advances the queue,
 * and offers a static helper that moves tagged particle systems onto their own sorting layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Battles
{
    public class BattleControllerWithParticleEngines : Battles.BattleBase
    {
        public BattleControllerWithParticleEngines()
            : base()
        {
        }

        protected IEnumerator pauseForAttack(MoveQueueItem aMoveQueueItem, float aSeconds)
        {
            BetterList<BattleMonster> allTargets = aMoveQueueItem.targettedMonster;
            for (int i = 0; i < allTargets.size; i++)
            {
                // Targets get no animation when the move has no data, but the wait and the queue
                // advance still happen.
                if (aMoveQueueItem.moveData != null)
                {
                    // Boost moves make the targets play their attack animation instead of
                    // defending.
                    if (!aMoveQueueItem.moveData.isBoost)
                    {
                        allTargets[i].doDefenseAnimation();
                    }
                    else
                    {
                        allTargets[i].doAttackAnimation();
                    }
                }
            }
            yield return new WaitForSeconds(aSeconds);
            // Runs after the delay so the next queue state starts only once the animations have
            // had aSeconds to play.
            aMoveQueueItem.advanceMoveQueueFromState(EMoveQueueItemStatus.AttackAnimation);

        }
        protected virtual void unpackInitData()
        {

        }

        /*
         * puts all tagged particle systems and their children on the particle sorting layer
         */
        public static void putParticlesInfront()
        {
            GameObject[] aPS = GameObject.FindGameObjectsWithTag("ParticleSystems");
            for (int i = 0; i < aPS.Length; i++)
            {
                aPS[i].GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ParticleLayer";
                // GetComponentsInChildren also returns the root's own ParticleSystem, so its
                // renderer is set again here.
                ParticleSystem[] aChildren = aPS[i].GetComponentsInChildren<ParticleSystem>();
                for (int j = 0; j < aChildren.Length; j++)
                {
                    aChildren[j].GetComponent<Renderer>().sortingLayerName = "ParticleLayer";
                }
            }
        }
    }
}
