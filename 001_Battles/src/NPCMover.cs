using UnityEngine;
using PixelCrushers.DialogueSystem;
using ExtensionMethods;

/// <summary>
/// Walks an NPC along forcedWalkPath, keeps only the front, side or back view active for its
/// heading, and at the path end faces finalFacingDirection, hands over to tagInOtherNPC or removes
/// itself.
/// </summary>
public class NPCMover : MonoBehaviour {
	public const float MOVEMENT_DAMPENER = 5.5f;
	public static string debugOnlyGameObject = "ZinaWithTaiyuna"; // if debugOnlyGameObject is different to blank, we only log for this go

	public Animator frontAnimator;
	public Animator sideAnimator;
	public Animator backAnimator;
	public Animator _animator;
	public GameObject frontView;
	public GameObject sideView;
	public GameObject backView;
	public EDirection startFacingDirection = EDirection.South;
	public EDirection finalFacingDirection;
	private WorldExplorer _explorer;
	public float defaultScale = 1f;
	private float _walkSpeed = 0.1f;
	public bool firstUpdate = true;
	public Vector3[] forcedWalkPath; // specify here if this character has a set path
	public bool repeatWalkpath; // set this to true if it should keep going ad infinitum
	private bool _firstForcedWalk = true;
	private float _lastUpdate;
	public bool fadeOutOnLast; // if we set this to true then fade out after we hit the last position in the path
	public float fadeOutSeconds = 3f;
	public GameObject tagInOtherNPC; // if we set this we activate this after we hit the end of our walkpath
	public bool destroyMoverOnTagOut = true; // if we set this we destroy the mover when tagging in
	private int _lastDirection = -1;
	public bool reEnableColliderOnComplete;
	public float maxWalkSpeeds;
	private string _lastLayer = "nolayer";

	public int currentPathState;


	[ContextMenu("ChangeLayers")]
	// Use this for initialization
	void Start() {
		this.tag = "NPC";

		// An inspector value of exactly 0.5 is replaced by 1. Other values are kept and used as
		// the side view's x scale (negated when facing west).
		if(defaultScale == .5f) {
			defaultScale = 1f;
		}

		if(frontView == null) {
			if(transform.FindChild("Front") != null) {
				frontView = transform.FindChild("Front").gameObject;
			}
		}
		if(sideView == null) {
			if(transform.FindChild("Side") != null) {
				sideView = transform.FindChild("Side").gameObject;
			}
		}
		if(backView == null) {
			if(transform.FindChild("Back") != null) {
				backView = transform.FindChild("Back").gameObject;
			}
		}

		changeLayer("MainPlayer");

		if(frontAnimator == null && frontView != null) {
			frontAnimator = frontView.GetComponent<Animator>();
		}
		if(sideAnimator == null && sideView != null) {
			sideAnimator = sideView.GetComponent<Animator>();
		}
		if(backAnimator == null && backView != null) {
			backAnimator = backView.GetComponent<Animator>();
		}

		setInitialDirection();
		// The direct FixedUpdate call runs the first-update branch once, before any frame has
		// passed. The reset below then overrides the Length-1 index that branch may have set, so a
		// later re-enable starts from the first waypoint.
		FixedUpdate();
		currentPathState = 0;
	}
	[ContextMenu("ChangeLayersNoMover")]
	void ChangeLayersNoMoverEditor() {
		if(frontView == null) {
			if(transform.FindChild("Front") != null) {
				frontView = transform.FindChild("Front").gameObject;
			}
		}
		if(sideView == null) {
			if(transform.FindChild("Side") != null) {
				sideView = transform.FindChild("Side").gameObject;
			}
		}
		if(backView == null) {
			if(transform.FindChild("Back") != null) {
				backView = transform.FindChild("Back").gameObject;
			}
		}

		changeLayer("MainPlayer");

		if(frontAnimator == null && frontView != null) {
			frontAnimator = frontView.GetComponent<Animator>();
		}
		if(sideAnimator == null && sideView != null) {
			sideAnimator = sideView.GetComponent<Animator>();
		}
		if(backAnimator == null && backView != null) {
			backAnimator = backView.GetComponent<Animator>();
		}

		setInitialDirection();
		currentPathState = 0;
	}
	public void changeLayer(string aChangeTo) {
		if(_lastLayer != aChangeTo) { // this means we can call this from anywhere without doing repeat calculations
			_lastLayer = aChangeTo;
			// This first pass puts every child renderer, shadows included, on aChangeTo. The
			// passes below then move renderers named "Shadow" to "PlayerLower" at order -1,
			// whatever aChangeTo is.
			SpriteRenderer[] renderers = this.GetComponentsInChildren<SpriteRenderer>();
			for(int i = 0; i<renderers.Length; i++) {
				renderers[i].sortingLayerName = aChangeTo;
			}
			if(frontView != null) {
				SpriteRenderer[] frontRenderers = frontView.GetComponentsInChildren<SpriteRenderer>();
				// A front view with no sprite renderers of its own falls back to every child
				// renderer of the NPC.
				if(frontRenderers.Length == 0) {
					frontRenderers = this.GetComponentsInChildren<SpriteRenderer>();
				}
				for(int i = 0; i<frontRenderers.Length; i++) {
					frontRenderers[i].sortingLayerName = aChangeTo;
					// we want to make shadows appear underneath
					if(frontRenderers[i].gameObject.name.Contains("Shadow")) {
						frontRenderers[i].sortingLayerName = "PlayerLower";
						frontRenderers[i].sortingOrder = -1;
					}
				}
				renderers = frontRenderers;
			}
			for (int i = 0; i < renderers.Length; i++) {
				renderers[i].sortingLayerName = aChangeTo;
				if(renderers[i].gameObject.name.Contains("Shadow")) {
					renderers[i].sortingLayerName = "PlayerLower";
					renderers[i].sortingOrder = -1;
				}
			}
			if(sideView != null) {
				SpriteRenderer[] sideRenderers = sideView.GetComponentsInChildren<SpriteRenderer>();
				for(int i = 0; i < sideRenderers.Length; i++) {
					sideRenderers[i].sortingLayerName = aChangeTo;
					// we want to make shadows appear underneath
					if(sideRenderers[i].gameObject.name.Contains("Shadow")) {
						sideRenderers[i].sortingLayerName = "PlayerLower";
						sideRenderers[i].sortingOrder = -1;
					}
				}
			}
			if(backView != null) {
				SpriteRenderer[] backRenderers = backView.GetComponentsInChildren<SpriteRenderer>();
				for(int i = 0; i < backRenderers.Length; i++) {
					backRenderers[i].sortingLayerName = aChangeTo;
					// we want to make shadows appear underneath
					if(backRenderers[i].gameObject.name.Contains("Shadow")) {
						backRenderers[i].sortingLayerName = "PlayerLower";
						backRenderers[i].sortingOrder = -1;
					}
					
				}
			}
		}
	}
	public void OnDisable() {
		if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
			Debug.Log("<color=#ffa500ff>" + gameObject.name + " - On Disable Walker!: " + currentPathState + " - ForcedWalkPath Length: " + forcedWalkPath.Length + "</color>");
		}
	}
	public void OnEnable() {
		if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
			Debug.Log("<color=#ffa500ff>" + gameObject.name + " - On Enable Walker!: " + currentPathState + " - ForcedWalkPath Length: " + forcedWalkPath.Length + "</color>");
		}
	}
	
	/// <summary>
	/// East and West both only show the side view. No x flip is applied here, so West shows
	/// whatever scale the side view already has.
	/// </summary>
	private void setInitialDirection() {
		side = false;front = false;back = false;
		switch(startFacingDirection) {
			case EDirection.South:
			default:
				front = true;
				break;
			case EDirection.North:
				back = true;
				break;
			case EDirection.East:
				side = true;
				break;
			case EDirection.West:
				side = true;
				break;
		}
		changeLayer("MainPlayer");
	}

	/// <summary>
	/// Switches off every Collider2D. reEnableCollidersOnComplete only handles BoxCollider2D, so
	/// other collider types stay off.
	/// </summary>
	public void disableColliders() {
		Collider2D[] colliders = this.GetComponents<Collider2D>();
		for(int i = 0; i < colliders.Length; i++) {
			colliders[i].enabled = false;
		}
	}

	private void setFinalDirection() {
		changeLayer("MainPlayer");
		side = false;front = false;back = false;
		switch(finalFacingDirection) {
			case EDirection.South:
			default:
				front = true;
				break;
			case EDirection.North:
				back = true;
				break;
			case EDirection.East:
				side = true;
				break;
			case EDirection.West:
				side = true;
				break;
		}
		reEnableCollidersOnComplete();
	}
	
	/// <summary>
	/// Has an effect only before the first walk step, and only for movers that hand over or fade
	/// out.
	/// </summary>
	public void FirstTurnWalkerHandler() {
		if(firstUpdate) {
			if(tagInOtherNPC != null || fadeOutOnLast) {
				currentPathState = 0;
			}
		}
	}
	/// <summary>
	/// Deactivates this NPC before activating the other one. The other object must carry an
	/// AdvancedNPCDisappearer. Without destroyMoverOnTagOut this mover stays inactive rather than
	/// destroyed.
	/// </summary>
	private void doTagInOtherNPC() {
		gameObject.SetActive(false);
		if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
			Debug.Log("<color=#ffa500ff>" + gameObject.name + " - Tagging in other NPC: " + tagInOtherNPC);
		}
		tagInOtherNPC.gameObject.SetActive(true);
		tagInOtherNPC.GetComponent<AdvancedNPCDisappearer>().getTaggedIn();
		if(destroyMoverOnTagOut) {
			Destroy(this.gameObject); // tag the mover out
		}
	}
	
	/// <summary>
	/// The animator is set back to idle once more than 0.1 s has passed since the last non-zero
	/// step. walkInDirection sets _lastUpdate only for non-zero moves.
	/// </summary>
	public void FixedUpdate () {
		if(_animator != null) {
			if(Time.time - _lastUpdate > .1f) {
				if(forcedWalkPath.Length == 0) {
					enabled = false; // no longer needed
				}
				if(_animator != null) {
					_animator.SetInteger("AnimState",0);
				}
			}else {
				// do nothing
			}
		}else {
			// we don't have an animator assigned yet, get the first from the full list of possible
			// animators, this will typically be front animator
			_animator = frontAnimator;
		}
		
		// A waypoint at exactly 0,0 counts as unset. Walking stops there on every tick, because the
		// index never advances past it.
		if(forcedWalkPath != null && forcedWalkPath.Length > currentPathState && (forcedWalkPath[currentPathState].x != 0 || forcedWalkPath[currentPathState].y != 0)) { // determine if we were set from inspector
			if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
				Debug.Log("<color=#ffa500ff>We have a walk path, it is bigger than my currentPathState and it was not 0,0</color>");
			}
			// Colliders stay off on every tick while a path is being walked.
			disableColliders();
			// On the first tick the path is never walked. A non-repeating path jumps straight to
			// its last point and ends there.
			if(firstUpdate) {
				if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
					Debug.Log("<color=#ffa500ff>" + gameObject.name + " - Current Path State: " + currentPathState + " - ForcedWalkPath Length: " + forcedWalkPath.Length + "</color>");
				}
				if(!repeatWalkpath) {
					// it was not set to repeat, therefore just force ourselves to be at the last position in the path
					if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
						Debug.Log("<color=#ffa500ff>" + gameObject.name + " - This was not a repeat walkpath</color>");
					}
					transform.position = forcedWalkPath[forcedWalkPath.Length-1]; // position at the last value which should be the end
					if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
						Debug.Log("<color=#ffa500ff>" + gameObject.name + " - Final Walk Path: " + forcedWalkPath[forcedWalkPath.Length-1] + "</color>");
					}
					currentPathState = forcedWalkPath.Length-1;
					if(fadeOutOnLast) {
						if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
							Debug.Log("<color=#ffa500ff>Fade out on last is true</color>");
						}
						gameObject.SetActive(false);
						if(tagInOtherNPC != null) {
							if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
								Debug.Log("<color=#ffa500ff>Tagging in NPC: " + tagInOtherNPC.name + "</color>");
							}
							doTagInOtherNPC();
							return;
						}else {
							if(destroyMoverOnTagOut) {
								Destroy(this.gameObject);
							}
						}
					}else {
						if(tagInOtherNPC != null) {
							// if we have a tag in other NPC, we should deactivate ourselves and its our job to
							// activate the other one
							if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
								Debug.Log("<color=#ffa500ff>Tagging in NPC: " + tagInOtherNPC.name + "</color>");
							}
							// deactivate this NPC, tag the other NPC in, then delete our ourselves
							doTagInOtherNPC();
							return;
						}else {
							// just set the FaceDirection
							setFinalDirection();
							Destroy(this);
							return;
						}
					}
				}
				// Reached by repeating paths and by fading movers with no NPC to tag in. A
				// repeating path walks only after the mover is re-enabled, since firstUpdate is
				// false by then.
				enabled = false;
				firstUpdate = false;
				reEnableCollidersOnComplete();
				if(tagInOtherNPC != null) {
					doTagInOtherNPC();
				}
				return;
			}

			// Zero means "unset" and is treated as a cap of 1 unit per step.
			if(maxWalkSpeeds == 0) {
				maxWalkSpeeds = 1;
			}
			// as of version 501, we need to use a different, faster but less precise calculation since
			// there were precision issues that generated weird long sideways walk choices
			Vector3 step = forcedWalkPath[currentPathState] - transform.position;
			// Caps the step length while keeping its direction; only x and y are scaled. Example:
			// a target 4 units away with a cap of 1 gives modifier 0.25, so the step is 1 unit
			// long.
			if(step.magnitude > maxWalkSpeeds) {
				float modifier = maxWalkSpeeds / step.magnitude;
				step.x *= modifier;
				step.y *= modifier;
			}
			if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
				Debug.Log("<color=#ffa500ff>Forced Walk speed is" + step + "</color>");
			}

			// A waypoint counts as reached within half the cap, e.g. 0.5 units when the cap is 1.
			// The step below still moves toward that reached point on this tick.
			if(step.magnitude < maxWalkSpeeds*.5f) { // we should be at the position but not quite		
				if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
					Debug.Log("<color=#ffa500ff>I'm now close enough to destination to move to next walk path</color>");
				}
				currentPathState++;

				// Destroy is deferred to the end of the frame, so this tick carries on. Clearing
				// fadeOutOnLast sends the check further down to the final-direction branch.
				if(currentPathState == forcedWalkPath.Length) {
					WorldExplorer we = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<WorldExplorer>();
					we.createQuestArrows();
					Debug.Log("<color=#ffa500ff>I'm now at the end of my walk path</color>");
					if(fadeOutOnLast) { // we disappear after last position is reached, tag in other could still occur
						if(tagInOtherNPC != null) {
							doTagInOtherNPC(); // the one hand-over: the end-of-path branch below is not reached
							return;
						}
						if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
							Debug.Log("<color=#ffa500ff>" + gameObject.name + " - Fading out: " + name + " - End of walker and fadeOutOnLast was true</color>");
						}
						if(destroyMoverOnTagOut) {
							Destroy(gameObject);
						}
						fadeOutOnLast = false;
					}
				}
				// Wrapping back to 0 means a repeating path never reaches the end-of-path
				// handling.
				if(currentPathState >= forcedWalkPath.Length && repeatWalkpath) {
					currentPathState = 0;
					if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
						Debug.Log("<color=#ffa500ff>repeat walkpath, go back to start of it</color>");
					}
				}else if(currentPathState >= forcedWalkPath.Length && !repeatWalkpath) {
					// we are at the end of our walkpath and we were not supposed to repeat it
					// evenetually we assume we will at the end of our path, if we were not meant to wrap around, we'll need to stop walking
					if(tagInOtherNPC != null) {
						if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
							Debug.Log("<color=#ffa500ff>end of path, tag in other npc</color>");
						}
						doTagInOtherNPC();
					}else {
						if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
							Debug.Log("<color=#ffa500ff>set final direction</color>");
						}
						setFinalDirection();
					}
					if(fadeOutOnLast) { // we were set to disappear at the end
						gameObject.SetActive(false);
						if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
							Debug.Log("<color=#ffa500ff>I was set to fade out on last, delete</color>");
						}
						if(destroyMoverOnTagOut) {
							Destroy(this.gameObject);
						}
						return;
					}else {
						if(debugOnlyGameObject.Length == 0 || debugOnlyGameObject == this.gameObject.name) {
							Debug.Log("<color=#ffa500ff>end of path, nothing todo apart from turn my colliders back on</color>");
						}
						setFinalDirection();
						reEnableCollidersOnComplete();
						enabled = false;
						Destroy(this);
						return;
					}
				}
			}
			
			// try to walk towards this destination
			walkInDirection(step);
		}
	}
	private void reEnableCollidersOnComplete() {
		if(reEnableColliderOnComplete) {
			BoxCollider2D[] colliders = this.GetComponents<BoxCollider2D>();
			for(int i = 0; i < colliders.Length; i++) {
				colliders[i].enabled = true;
			}
		}else {
			BoxCollider2D[] colliders = this.GetComponents<BoxCollider2D>();
			for(int i = 0; i < colliders.Length; i++) {
				colliders[i].enabled = false;
			}
		}
	}
	/// <summary>
	/// Needs an object tagged MainCamera. The WorldExplorer reference is cached after the first
	/// lookup.
	/// </summary>
	public WorldExplorer explorer {
		get {
			if(_explorer == null) {
				GameObject exploreGO = GameObject.FindGameObjectWithTag("MainCamera");
				_explorer = exploreGO.GetComponent<WorldExplorer>();
			}
			return _explorer;
		}
	}

	// call this to move the player in that direction
	public void walkInDirection(Vector3 aRelativeVec) {
		if(firstUpdate) {
			firstUpdate = false; // definitly not our first update anymore
		}
		if(aRelativeVec.x != 0 || aRelativeVec.y != 0) {
			_lastUpdate = Time.time;
		}
		// Example: a capped step of 1 unit becomes about 0.18 units per tick.
		aRelativeVec /= MOVEMENT_DAMPENER; // make the player move nice and slow.
		int walkFrame = 0;
		// AnimState is 0 when still, 1 for damped steps below 0.1, and 2 at 0.1 or more (an
		// undamped step of 0.55 or more).
		if(aRelativeVec.magnitude > 0 && aRelativeVec.magnitude < _walkSpeed) {
			walkFrame = 1;
		}else if(aRelativeVec.magnitude >= _walkSpeed) {
			walkFrame = 2;//if moving fast, enable second walking animation
		}
		
		if(_animator != null) {
			_animator.SetInteger("AnimState", walkFrame);
		}
		
		transform.position += aRelativeVec;
		Vector3 pos = transform.position;
		pos.y += 0.5f;//get player's centre

		if(explorer != null && explorer.tileMap != null) {
			// Keeps the NPC on the tile map. Example: tile size 1, scale 1 and width 20 give x in
			// the range 0 to 19.
			pos.x = Mathf.Clamp(transform.position.x,0,explorer.tileMap.data.tileSize.x*explorer.tileMap.transform.localScale.x*(explorer.tileMap.width-1));
			pos.y = Mathf.Clamp(transform.position.y,0,explorer.tileMap.data.tileSize.y*explorer.tileMap.transform.localScale.y*(explorer.tileMap.height-1));
			transform.position = pos;
		}
		setMyDirection(aRelativeVec);
	}
	
	/// <summary>
	/// These setters only toggle the view objects. Callers clear the other two views themselves.
	/// </summary>
	private bool front { set {
			if(frontView != null) {
				frontView.gameObject.SetActive(value);
			}
		}}
	
	private bool side { set {
			if(sideView != null) {
				sideView.gameObject.SetActive(value);
			}
		}}
	
	private bool back { set {
			if(backView != null) {
				backView.gameObject.SetActive(value);
			}
		}}
	
	private void setMyDirection(Vector3 aRelativeVec) {
		
		// Radians times 57.2 is roughly degrees, truncated. 90 minus that angle measures clockwise
		// from north. Examples: north gives 0 (back), east 90, south 180 (front), west 271. A zero
		// vector reads as east.
		float angle = Mathf.Atan2(aRelativeVec.y,aRelativeVec.x);
		int angleInt = (int)(angle* 57.2);
		angleInt = 360 - (angleInt + 270);
		if(angleInt < 0) {
			angleInt	+= 360; // ensure we move the angle by a positive amount
		}
		// Ranges: back above 325 or below 45, east 45–134, front 135–224, and west covering the
		// rest, 325 itself included.
		if(angleInt > 325 || angleInt < 45) {
			//so we don't constantly negate the camera
			if(_lastDirection != 2) {
				front = false;
				side = false;
				_animator = backAnimator;
				back = true;
				_lastDirection = 2;
				changeLayer("MainPlayer");
			}
		}else if(angleInt >= 45 && angleInt < 135) {
			if(_lastDirection != 1) {
				front = false;
				back = false;
				_animator = sideAnimator;
				side = true;
				if(sideView != null) {
					Vector3 scale = sideView.transform.localScale;
					scale.x = defaultScale;
					sideView.transform.localScale = scale;
				}
				_lastDirection = 1;
				changeLayer("MainPlayer");
			}
		}else if(angleInt >= 135 && angleInt < 225) {
			//so we stop constantly negating the camera
			if(_lastDirection != 0) {
				side = false;
				back = false;
				_animator = frontAnimator;
				front = true;
				_lastDirection = 0;
				changeLayer("MainPlayer");
			}
		}
		else {
			//so we don't constantly negate the camera
			if(_lastDirection != 3) {
				front = false;
				back = false;
				side = true;
				if(sideView != null) {
					Vector3 scale = sideView.transform.localScale;
					scale.x = -defaultScale;
					sideView.transform.localScale = scale;
				}
				_animator = sideAnimator;
				_lastDirection = 3;
				changeLayer("MainPlayer");
			}
		}
	}		
}
