using UnityEngine;

namespace Battles
{
	/// <summary>
	/// A monster on the battlefield: its record, its animator, where its effects appear, the
	/// weaknesses it has shed this battle, and its stats as the battle reads them.
	/// </summary>
	public class BattleMonsterBase : MonoBehaviour
	{
		protected Animator _anim;
		protected MonsterDataMain _monsterRef;
		protected GameObject _monsterMakeup;
		protected bool _makeupFaded;
		private BetterList<ElementalType> _removedWeaknesses = new BetterList<ElementalType>();

		public MonsterDataMain monster
		{
			get { return _monsterRef; }
		}

		// The monster's name; the object keeps its own.
		public new string name
		{
			get { return _monsterRef != null ? _monsterRef.name : base.name; }
		}

		public Vector3 SpawnPosition
		{
			get { return transform.position; }
		}

		// Status effects show above the monster.
		public Vector3 ConfuseSpawnPosition
		{
			get { return transform.position + new Vector3(0f, 1f, 0f); }
		}

		public void doCommentaryMessage(string aMessage, ECommentaryMessageType aType)
		{
			CommentaryManager.REF.addMessage(aMessage, aType);
		}

		// True when the element's moves stop hurting extra only now.
		public bool addRemovedWeakness(ElementalType aElement)
		{
			if (_removedWeaknesses.Contains(aElement))
				return false;
			_removedWeaknesses.Add(aElement);
			return true;
		}

		public virtual float speed
		{
			get { return _monsterRef.speed; }
		}

		public virtual int agility
		{
			get { return (int)_monsterRef.agility; }
		}

		public virtual int rangeAttack
		{
			get { return (int)_monsterRef.rangeAttack; }
		}

		public virtual int rangeDefense
		{
			get { return (int)_monsterRef.rangeDefense; }
		}

		public virtual int meleeDefense
		{
			get { return (int)_monsterRef.meleeDefense; }
		}

		public virtual int meleeAttack
		{
			get { return (int)_monsterRef.meleeAttack; }
		}

		public virtual int accuracy
		{
			get { return (int)_monsterRef.accuracy; }
		}
	}
}
