/*
 * Shows a monster's selected moves as labelled, element-coloured buttons, and plays a chosen
 * move's attack animation. initMonster must run first: it fills the buttons and stores the battle
 * monster that the monster property falls back to when no ManageMonsterLeftSide is attached.
 * performMove1 to performMove4 pass indexes 0 to 3 to doMove. doMove starts a coroutine that waits
 * a fixed time, places or tweens the move's animation prefab, and moves the tagged particles onto
 * the particle sorting layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Battles;

namespace ManageMonster {
	public class ManageMonsterMoves : MonoBehaviour {
		public UIButton[] buttons;
		public UILabel[] labels;
		
		private BattleMonster _battleMonster;
		
		public GameObject hasMovePointsAvailable;
		
		public void changeMoves () {
			// The scene-name check ignores case; inside a scene whose name contains managemonster,
			// nothing happens. Elsewhere, the move tree opens and this object is destroyed.
			if (!Application.loadedLevelName.ToLower().Contains("managemonster")) {
				Utils.AlertGUI.REF.LaunchMonsterMoveTree(monster);
				Destroy(gameObject);
			}
		}
	
		public void initMonster (MonsterDataMain aMonster, BattleMonster aBattleMonster) {
			for (int i = 0; i < buttons.Length; i ++) {
				// Indexes selectedMoves and labels by button position, so both need at least as
				// many entries as buttons. A null entry leaves its button unchanged, and an entry
				// without move data hides its button.
				if (aMonster.selectedMoves[i] != null) {
					if (aMonster.selectedMoves[i].hasMoveData) {
						labels[i].text = aMonster.selectedMoves[i].moveData.Name;
						buttons[i].gameObject.SetActive(true);
						
						ElementalType type = aMonster.selectedMoves[i].moveData.elementType;
						
						ElementalLibrary.REF.recolourButtonForElement(buttons[i].GetComponent<UIButton>(), type);
						
					} else {
						buttons[i].gameObject.SetActive(false);
					}
				}
			}
			
			_battleMonster = aBattleMonster;
			
			// The badge shows only when move points are above zero; a missing badge object is
			// skipped.
			if (aMonster.movePointsAvailable > 0) {
				if (hasMovePointsAvailable != null) {
					hasMovePointsAvailable.gameObject.SetActive(true);
				}
			} else if (hasMovePointsAvailable != null) {
				hasMovePointsAvailable.gameObject.SetActive(false);
			}
		}
		
		void Update () {
		
		}
		
		void Start () {
		    
		}
		
		public void performMove1 () {
			doMove(0);
		}
		
		private void doMove(int aIndex) {
			// An index at or past moves.size does nothing; this reads monster.moves, not
			// selectedMoves.
			if (monster.moves.size > aIndex) {
				monster.doAttackAnimation();
				
				SelectedMoveData shown = monster.moves[aIndex];
				
				StartCoroutine(doAttackAnimation(shown.moveData));
			}
		}
		
		protected IEnumerator doAttackAnimation(MoveLibItem aMoveItem) {
			BetterList<BattleMonster> allTargets = new BetterList<BattleMonster>();
			
			allTargets.Add(monster);
		
		    // Waits 0.45 seconds for the attacker's animation before placing the move effect.
		    float assumedAnimTime = 0.45f;
			yield return new WaitForSeconds(assumedAnimTime);
			
			for (int i = 0; i < allTargets.size; i ++) {
				GameObject animPrefab = aMoveItem.attackAnimationPrefab;
				if (animPrefab != null) {
					// The ParticleSystems tag is what putParticlesInfront searches for.
					animPrefab.tag = "ParticleSystems";
				}
				MoveAnimationLibItem anim = aMoveItem.attackAnimation;
				
				// For a Normal movement the effect sits at the target. Any other movement starts
				// the effect at the attacker and tweens it to (10, 0, 0) over
				// attackAnimation.seconds, then calls AttackAnimationFinish on this object with
				// the prefab.
				if (anim.movementType == "Normal") {
					if (animPrefab != null) {
						animPrefab.transform.position = allTargets[i].SpawnPosition;
					}
				} else {
					if (animPrefab != null) {
						animPrefab.transform.position = monster.SpawnPosition;
						Hashtable hash = new Hashtable();
						hash.Add("position", new Vector3(10, 0, 0));
						hash.Add("time", aMoveItem.attackAnimation.seconds);
						hash.Add("oncompletetarget", this.gameObject);
						hash.Add("oncomplete", "AttackAnimationFinish");
						hash.Add("oncompleteparams", animPrefab);
						hash.Add("easetype", iTween.EaseType.easeInQuad); 
						iTween.MoveTo(animPrefab, hash);
					}
				}
			
				
			}
			
			putParticlesInfront();
		}
		
		protected void putParticlesInfront () {
			// Each tagged object needs a ParticleSystem on its root; GetComponentsInChildren also
			// includes the root, so the root is set twice.
			GameObject[] particles = GameObject.FindGameObjectsWithTag("ParticleSystems");
			for (int i = 0; i < particles.Length; i ++) {
				particles[i].GetComponent<ParticleSystem>().renderer.sortingLayerName = "ParticleLayer";
				
				ParticleSystem[] allChildParticleSystems = particles[i].GetComponentsInChildren<ParticleSystem>();
				for (int j = 0; j < allChildParticleSystems.Length; j++) {
				
					allChildParticleSystems[j].renderer.sortingLayerName = "ParticleLayer";
				}
			}
		}
		
		public void performMove2 () {
			doMove(1);
		}
		
		public void performMove3 () {
			doMove(2);
		}
		
		public void performMove4 () {
			doMove(3);
		}
	
		/// <summary>
		/// Looked up on each access: prefers the left side's previewMonster when that component
		/// exists, otherwise uses the monster stored by initMonster.
		/// </summary>
		public BattleMonster monster {
			get {
				ManageMonsterLeftSide leftSide = GetComponent<ManageMonsterLeftSide>();
				if (leftSide != null) {
					return leftSide.previewMonster;
				} 
				return _battleMonster;
			}
		}
	}
}
