using UnityEngine;

/// <summary>
/// A monster's stats panel, shown after a catch or an evolution: name, level, HP, the seven
/// stats and its element. Closing it tells onClose, then the panel goes.
/// </summary>
public class ManageMonsterRightInit : MonoBehaviour
{
	public delegate void OnClose();
	public event OnClose onClose;

	public UILabel monsterName;
	public UILabel level;
	public UILabel hp;
	public UILabel meleeAttack;
	public UILabel meleeDefense;
	public UILabel rangeAttack;
	public UILabel rangeDefense;
	public UILabel speed;
	public UILabel accuracy;
	public UILabel agility;
	public UILabel element;

	public void init(MonsterDataMain aMonster)
	{
		monsterName.text = aMonster.name;
		level.text = "LVL: " + aMonster.level;
		hp.text = (int)aMonster.hp + "/" + aMonster.MaxHP;
		meleeAttack.text = ((int)aMonster.meleeAttack).ToString();
		meleeDefense.text = ((int)aMonster.meleeDefense).ToString();
		rangeAttack.text = ((int)aMonster.rangeAttack).ToString();
		rangeDefense.text = ((int)aMonster.rangeDefense).ToString();
		speed.text = ((int)aMonster.speed).ToString();
		accuracy.text = ((int)aMonster.accuracy).ToString();
		agility.text = ((int)aMonster.agility).ToString();
		element.text = aMonster.elementType != null ? aMonster.elementType.Name : string.Empty;
		if (aMonster.secondaryType != null)
			element.text += " / " + aMonster.secondaryType.Name;
	}

	public void onCloseClicked()
	{
		if (onClose != null)
			onClose();
		Destroy(gameObject);
	}
}
