/*
 * Decides an NPC trigger action from Dialogue System Lua state. triggerResponse checks one
 * condition in priority order: a non-empty quest name, else a non-empty battle variable, else a
 * non-empty numeric variable. When that condition holds it returns triggerType; otherwise it
 * returns the opposite action from returnAntagonisticTriggerType.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

[System.Serializable]
public class NPCSetVisible {
	public ENPCTriggerType triggerType;
	public string quest;
	public EQuestStatus whenQuest;
	public EOperandType questOperandStatus = EOperandType.EqualTo;
	public string battle;
	public EBattleStatus battleStatus;
	public string whenVariableName;
	public int whenVariableValue;
	public EOperandType variableOperand;
	public bool followThrough; // when we setActive(false) the NPCDisappearer component then gets destroyed
								// which these rely on, when this is true, we keep someone active so the component remains
	public BoxCollider2D colliderToEnable;
	public Animator animationOnAnimationEnable;
	public int animationValueToSet;

	/// <summary>
	/// Actions come in inverse pairs, so a failed condition gives the undoing action; ActivateMover
	/// and any unlisted type have no inverse and give DoNothing.
	/// </summary>
	public ENPCTriggerType returnAntagonisticTriggerType() {
		if(triggerType == ENPCTriggerType.Disappear) {
			return ENPCTriggerType.Appear;
		}else if(triggerType == ENPCTriggerType.Appear) {
			return ENPCTriggerType.Disappear;
		}else if(triggerType == ENPCTriggerType.ActivateMover) {
			return ENPCTriggerType.DoNothing;
		}else if(triggerType == ENPCTriggerType.EnableComponent) {
			return ENPCTriggerType.DisableComponent;
		}else if(triggerType == ENPCTriggerType.DisableComponent) {
			return ENPCTriggerType.EnableComponent;
		}else if(triggerType == ENPCTriggerType.EnableBoxCollider2D) {
			return ENPCTriggerType.DisableBoxCollider2D;
		}else if(triggerType == ENPCTriggerType.DisableBoxCollider2D) {
			return ENPCTriggerType.EnableBoxCollider2D;
		}
		return ENPCTriggerType.DoNothing;
	}

	public ENPCTriggerType triggerResponse() {
		if(quest != null && quest.Length > 0) {
			// The field itself is overwritten, so later calls use the underscored name.
			quest = quest.Replace(" ","_");
			Lua.Result result = DialogueLua.GetQuestField(quest, "State");
			if(questOperandStatus == EOperandType.EqualTo) {
				// This matches only when the enum member's name is spelled exactly like the stored
				// state string.
				if(result.AsString == whenQuest.ToString()) {
					return triggerType;
				}else {
					return returnAntagonisticTriggerType();
				}
			}else if(questOperandStatus == EOperandType.Not) {
				if(result.AsString != whenQuest.ToString()) {
					return triggerType;
				}else {
					return returnAntagonisticTriggerType();
				}
			}
		}else if(battle != null && battle.Length > 0) {
			Lua.Result result = DialogueLua.GetVariable(battle);
			// The battle variable is compared with the enum's integer value.
			if(result.AsInt == ((int)battleStatus)) {
				return triggerType;
			}else {
				return returnAntagonisticTriggerType();
			}
		}else if(whenVariableName != null && whenVariableName.Length > 0) {
			Lua.Result result = DialogueLua.GetVariable(whenVariableName);
			switch(variableOperand) {
				case EOperandType.EqualTo:
					if(result.AsInt == whenVariableValue) {
						return triggerType;
					}else {
						return returnAntagonisticTriggerType();
					}
				case EOperandType.LessThan:
					if(result.AsInt < whenVariableValue) {
						return triggerType;
					}else {
						return returnAntagonisticTriggerType();
					}
				// With whenVariableValue 3, a stored 5 returns triggerType and a stored 3 returns
				// the inverse.
				case EOperandType.MoreThan:
					if(result.AsInt > whenVariableValue) {
						return triggerType;
					}else {
						return returnAntagonisticTriggerType();
					}
				case EOperandType.Not:
					if(result.AsInt != whenVariableValue) {
						return triggerType;
					}else {
						return returnAntagonisticTriggerType();
					}
			}
		}
		// Reached when no condition name is set, or when the chosen operand is not one of the
		// cases handled above, such as LessThan on a quest.
		return ENPCTriggerType.DoNothing;
	}
}
