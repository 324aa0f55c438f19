/*
 * An empty MonoBehaviour with only a do-nothing constructor.
 */
using UnityEngine;
using Battles;
namespace battles
{
    public class EvolutionOrLevelUp : MonoBehaviour
    {
        public EvolutionOrLevelUp()
        {
        }
    }
}
