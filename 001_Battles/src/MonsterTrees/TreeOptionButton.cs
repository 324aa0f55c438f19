using UnityEngine;

namespace MonsterTrees
{
	/// <summary>
	/// A tab of the move-tree screen: shows the tree's name, or hides when the monster has no such
	/// tree.
	/// </summary>
	public class TreeOptionButton : MonoBehaviour
	{
		public UILabel treeName;

		public void initFromMoveTree(MoveTreeCompletionData aTree)
		{
			gameObject.SetActive(aTree != null);
			if (aTree != null)
				treeName.text = aTree.tree.name;
		}
	}
}
