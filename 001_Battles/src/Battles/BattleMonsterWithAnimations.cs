using UnityEngine;
using System.Collections;

namespace Battles {
    /// <summary>
    /// Drives a battle monster's visuals: status and stat particle effects, attack and defense
    /// animation pulses, the target highlight, the evolution sequence and a gradual experience gain
    /// spread over many frames.
    /// </summary>
    public class BattleMonsterWithAnimations : BattleMonsterBase
    {
        private RuntimeAnimatorController _animC;     
        /// <summary>
        /// Set by evolveProcedure once monster.evolve() has run; Update clears it and swaps in the
        /// evolved model on that frame, so the swap happens on the main update loop.
        /// </summary>
        private bool _proceedEvolution       = false;
        /// <summary>
        /// Experience still to be granted; addXP overwrites it rather than adding to it, and Update
        /// drains it a step at a time.
        /// </summary>
        private int _xpToAdd;
        private GameObject _targetOptionEffect   = null;
        private GameObject _targetOptionOrb      = null;

        /// <summary>
        /// Becomes true after the fade-out, just before monster.evolve() is called, so callers can
        /// poll it to learn that the evolution has taken effect.
        /// </summary>
        public bool completedEvolving        = false;

        // Use this for initialization
        public void Awake()
        {
            _anim = GetComponent("Animator") as Animator;
            _animC = _anim.runtimeAnimatorController;
            // Each instance plays at a speed between 0.95 and 1.05, so monsters that share a
            // controller don't animate in lockstep.
            _anim.speed = Random.Range(0.95f, 1.05f);
        }

        public void ChangeLayerTo(string aNewLayer)
        {
            // Sets layer 15 on this object and then, through the overload below, on every
            // descendant at any depth.
            gameObject.layer = 15;
            foreach (Transform l_Child in transform) ChangeLayerTo(l_Child, aNewLayer);
        }

        public void ChangeLayerTo(Transform aChild, string aNewLayer)
        {
            aChild.gameObject.layer = 15;
            foreach (Transform l_Child in aChild.transform) ChangeLayerTo(l_Child, aNewLayer);
        }

        protected GameObject getEffect(string aEffect)
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so a
            // call that arrives after destruction returns null instead of touching a dead object.
            if (this == null) {                
                return null;
            }


            if (Resources.Load("Battles/StatusEffects/" + aEffect) == null) {

                Debug.Log(aEffect + " could not load particle effect");
                return null;
            }

            if (gameObject != null)
            {
                GameObject l_Effect;

                l_Effect = Instantiate(Resources.Load("Battles/StatusEffects/" + aEffect)) as GameObject;
                // Parenting under the monster makes the effect follow it and be destroyed with it.
                l_Effect.transform.parent = gameObject.transform;
                putParticlesInfront(l_Effect);
                return l_Effect;
            }
            return null;
        }

        public static void putParticlesInfront(GameObject aObject)
        {
            // The root object must carry a ParticleSystem; each child system then gets the same
            // sorting layer so the whole effect draws together.
            aObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ParticleLayer";
            ParticleSystem[] l_ParticleSystems = aObject.GetComponentsInChildren<ParticleSystem>();

            for (int i = 0; i < l_ParticleSystems.Length; i++) {
                l_ParticleSystems[i].GetComponent<Renderer>().sortingLayerName = "ParticleLayer";
            }
        }


        private GameObject getEvolutionEffect(string aEffect)
        {
            if (Resources.Load("Battles/Evolution/" + aEffect) == null) {

                Debug.Log("Evolution could not load particle effect");
                return null;
            }

            return Instantiate(Resources.Load("Battles/Evolution/" + aEffect)) as GameObject;
        }

        public void showEvolveAnim()
        {
            // Parented to the monster's parent rather than the monster, so the aura is not among
            // the sprite children that Update destroys when the evolved model replaces them.
            GameObject l_Effect = getEvolutionEffect("CFXM2_PowerAura");
            l_Effect.transform.parent        = transform.parent;
            l_Effect.transform.localScale    = transform.localScale;
            l_Effect.layer                   = 14;
            l_Effect.transform.localPosition = transform.localPosition;

            ParticleSystem[] l_System = l_Effect.GetComponentsInChildren<ParticleSystem>();

            for (int i = 0; i < l_System.Length; i++) {
                l_System[i].gameObject.layer = 14;
            }

            // The coroutine does the timed part of the sequence, and pauseEvolution can cancel it.
            StartCoroutine(evolveProcedure());
            BattleControllerWithParticleEngines.putParticlesInfront();
        }

        private IEnumerator evolveProcedure()
        {
            // Timeline: wait 1.25 s, fade out over 2 s, then evolve at about 3.25 s after the
            // start.
            yield return new WaitForSeconds(1.25f);
            iTween.FadeTo(gameObject, 0.0f, 2f);
            yield return new WaitForSeconds(2.0f);
            completedEvolving  = true;
            // Runs before the flag is set, so Update instantiates whatever prefab _monsterRef
            // holds after evolving.
            monster.evolve();
            _proceedEvolution = true;
            
			GameObject burst = getEvolutionEffect("CFXM3_Hit_Light_B_Air");
			burst.transform.parent        = transform.parent;
			burst.transform.localScale    = transform.localScale;
			burst.layer                   = 14;
			burst.transform.localPosition = transform.localPosition;     
            BattleControllerWithParticleEngines.putParticlesInfront();
        }

        public void pauseEvolution()
        {
            // Restores full opacity almost at once; StopAllCoroutines also cancels any pending
            // returnToIdleAnim as well as the evolution.
            iTween.FadeTo(gameObject, 1.0f, 0.01f);
            StopAllCoroutines();
        }
  
		public GameObject createCaughtAnimEffect(int aStage) {
            if (Resources.Load("Battles/CaughtAnims/Stage" + aStage + "Anim") == null) {

                Debug.Log("CaughtEffect could not load particle effect");
                return null;
            }
				
			// For example, aStage 2 loads "Battles/CaughtAnims/Stage2Anim" and places it at the
			// monster itself, while any other stage uses SpawnPosition.
			GameObject l_Effect = Instantiate(Resources.Load("Battles/CaughtAnims/Stage" + aStage + "Anim")) as GameObject;
			
			if (aStage == 2) {
				l_Effect.transform.position = transform.position;
			} else {
				l_Effect.transform.position = SpawnPosition;
			}
			
			BattleControllerWithParticleEngines.putParticlesInfront();
			return l_Effect;
		}
		
		public void doStatLoweringAnim() {
			
			GameObject l_Effect = getEffect("StatLowering");
			l_Effect.transform.position = SpawnPosition;
			
		}
		
		public void doStatRaisingAnim() {
			
			GameObject l_Effect = getEffect("StatRaising");
			l_Effect.transform.position = SpawnPosition;
		}
		
		public void showStatusEffect(EStatusEffects aEffect) {
			// Flinch appears at SpawnPosition and every other listed effect at
			// ConfuseSpawnPosition; any other value adds nothing but still reorders the particle
			// layers.
			switch(aEffect) {
				case EStatusEffects.Flinch:
					GameObject l_Effect = getEffect("FlinchEffect");
					if (l_Effect != null) {
						l_Effect.transform.position = SpawnPosition;
					}
				break;
				
				case EStatusEffects.Confusion:
					GameObject l_ConfuseEffect = getEffect("ConfuseEffect");
					if (l_ConfuseEffect != null) {
						l_ConfuseEffect.transform.position = ConfuseSpawnPosition;
					}
				break;
				
				case EStatusEffects.Poison:
					GameObject l_PoisonedEffect = getEffect("PoisonedEffect");
					if (l_PoisonedEffect != null) {
						l_PoisonedEffect.transform.position = ConfuseSpawnPosition;
					}
				break;
				
				case EStatusEffects.Freeze:
					GameObject l_FrozenEffect = getEffect("FrozenEffect");
					if (l_FrozenEffect != null) {
						l_FrozenEffect.transform.position = ConfuseSpawnPosition;
					}
				break;
				
				case EStatusEffects.Paralyze:
					GameObject l_ParalyzeEffect = getEffect("ParalyzeEffect");
					if (l_ParalyzeEffect != null) {
						l_ParalyzeEffect.transform.position = ConfuseSpawnPosition;
					}
				break;
				
				case EStatusEffects.Burn:
					GameObject l_BurnEffect = getEffect("BurnEffect");
					if (l_BurnEffect != null) {
						l_BurnEffect.transform.position = ConfuseSpawnPosition;
					}
				break;
				
				case EStatusEffects.Sleep:
					GameObject l_SleepEffect = getEffect("SleepEffect");
					if (l_SleepEffect != null) {
						l_SleepEffect.transform.position = ConfuseSpawnPosition;
					}
				break;
			}
			BattleControllerWithParticleEngines.putParticlesInfront();
		}

        /// <summary>
        /// Turns the attack and defense states into short pulses: attackState goes back to 0 after
        /// 0.1 s, so the Animator sees the change for only a few frames.
        /// </summary>
        private IEnumerator returnToIdleAnim()
        {
            yield return new WaitForSeconds(0.1f);
            _anim.SetInteger("attackState", 0);
        }

        public void fadeInMakeup()
        {
            // Only runs while the makeup is marked faded, and then clears the mark, so repeated
            // calls don't restart the tween.
            if (_monsterRef.restingStatus == ERestingStatus.Awake && _makeupFaded == true) {
                iTween.FadeTo(_monsterMakeup.gameObject, 1.0f, 1.0f);
                _makeupFaded = false;
            }
        }

        protected Animator myAnimator {
            get {
                // Fetches the Animator when _anim is not yet set, so doIdleAnimation works even if
                // it runs before Awake.
                if (_anim == null) {
                    _anim = GetComponent("Animator") as Animator;
                }
                return _anim;
            }
        }



        public void doIdleAnimation()
        {

            // A monster that is not awake, or is asleep through a lingering effect, keeps its
            // current animation and makeup state.
            if (_monsterRef.restingStatus == ERestingStatus.Awake && _monsterRef.lingeringEffects.hasEffect(EStatusEffects.Sleep) == false) {
                myAnimator.SetInteger("attackState", 0);
                fadeInMakeup();
            }
        }

        public void doAttackAnimation()
        {
            if (_monsterRef.restingStatus == ERestingStatus.Awake && _monsterRef.lingeringEffects.hasEffect(EStatusEffects.Sleep) == false) {
                _anim.SetInteger("attackState", 1);
                fadeInMakeup();
                StartCoroutine(returnToIdleAnim());
            }
        }

        public void doDefenseAnimation()
        {
            if (_monsterRef.restingStatus == ERestingStatus.Awake && _monsterRef.lingeringEffects.hasEffect(EStatusEffects.Sleep) == false) {
                _anim.SetInteger("attackState", 2);
                fadeInMakeup();
                StartCoroutine(returnToIdleAnim());
            }
        }

        public void addXP(int aXPToAdd)
        {
            _xpToAdd = aXPToAdd;
        }
		
		public void showTargetOption() {
			// Clearing first keeps at most one highlight alive per monster.
			removeTargetOption();
            if (Resources.Load("Battles/TargetMonsterLight") == null) {
                Debug.Log("Could not load target effect");
                return;
            }
			if (monster.restingStatus == ERestingStatus.Awake) {
	            GameObject l_Effect = Instantiate(Resources.Load("Battles/TargetMonsterLight")) as GameObject;
				l_Effect.transform.localScale = new Vector3(1, 1, 1);
				l_Effect.transform.SetParent(transform.parent);
	            l_Effect.transform.localPosition = transform.localPosition;
	            // The tag lets the parameterless putParticlesInfront find it and move it to
	            // MiddleLayer on the next line.
	            l_Effect.tag = "ParticleSystems";
				_targetOptionEffect = l_Effect;
				putParticlesInfront();
			}
		}
		
		public void removeTargetOption() {
			// Destroys both tracked objects if present and nulls the fields, so calling this twice
			// is harmless.
			if (_targetOptionEffect != null) {
				Destroy(_targetOptionEffect.gameObject);
				_targetOptionEffect = null;
			}
			if (_targetOptionOrb != null) {
				Destroy(_targetOptionOrb.gameObject);
				_targetOptionOrb = null;
			}
		}

        public static void putParticlesInfront()
        {
            // Works on every tagged object in the scene, not just this monster's, and each one
            // must have a ParticleSystem on its root.
            GameObject[] _particleParents = GameObject.FindGameObjectsWithTag("ParticleSystems");

            for (int q = 0; q < _particleParents.Length; q++) {
                _particleParents[q].GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "MiddleLayer";

                ParticleSystem[] l_ParticleSystems = _particleParents[q].GetComponentsInChildren<ParticleSystem>();


                for (int i = 0; i < l_ParticleSystems.Length; i++) {
                    l_ParticleSystems[i].GetComponent<Renderer>().sortingLayerName = "MiddleLayer";
                }
            }
        }

	    // Update is called once per frame
        public virtual void Update()
        {


            if (_proceedEvolution == true) {
                _proceedEvolution = false;
                // Runs once per evolution, because the flag is cleared first; the new model copies
                // the old one's parent, position, scale and layer.
                GameObject evolved = Instantiate(_monsterRef.prefab) as GameObject;
                evolved.name = "Evolved State";
                evolved.transform.parent = gameObject.transform.parent;
                evolved.transform.position = gameObject.transform.position;
                evolved.transform.localPosition = gameObject.transform.localPosition;
                evolved.transform.localScale = gameObject.transform.localScale;
                evolved.layer = gameObject.layer;

                // Sets layer 15 recursively, replacing the layer copied just above.
                ChangeLayerTo(evolved.transform, "UI");

                SpriteRenderer[] l_PreviousRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();

                for (int i = 0; i < l_PreviousRenderers.Length; i++) {
                    // Removes the old model's sprites, while this component and its object stay in
                    // place to keep serving the evolved monster.
                    Destroy(l_PreviousRenderers[i].gameObject);
                }
                // Grows the new model from zero to its copied scale over half a second.
                iTween.ScaleFrom(evolved, new Vector3(0.0f, 0.0f, 0.0f), 0.5f);
                Renderer[] l_NewRenderers = evolved.GetComponentsInChildren<Renderer>();

                for (int i = 0; i < l_NewRenderers.Length; i++) {
                    l_NewRenderers[i].sortingLayerName = "MonsterLayer3";
                }
            }

            // Bigger amounts drain faster. For example, 250 grants 50 once (leaving 200), then 10
            // per frame for ten frames (leaving 100), then 1 per frame for 100 frames: 111 frames
            // in all.
            if (_xpToAdd > 200.0f) {
                _xpToAdd -= 50;
                monster.addXP(50.0f);
            }
            else if (_xpToAdd > 100.0f) {
                _xpToAdd -= 10;
                monster.addXP(10.0f);
            }
            else if (_xpToAdd >= 1.0f) {
                _xpToAdd -= 1;
                // Monster saving is switched off on every single-point step while the last 100
                // points drain.
                PlayerMain.REF.allowMonsterSave = false;
                monster.addXP(1.0f);
            }

        }
    }

}
