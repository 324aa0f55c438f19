/*
 * Points the left, right, top and bottom anchors of a UIWidget, or failing that a UIPanel, on this
 * object at another GameObject, copying relative and absolute offsets from the inspector fields,
 * then refreshes the anchors. OnEnable looks the target up by name and, for a widget, fills only
 * anchors that have no target yet. The OnEnableOverride context-menu command overwrites them and
 * treats the name "Parent" as this transform's parent. With reapplyAfterFirstFrame set, OnEnable
 * also runs itself once more at the end of the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
	public class SetNullAnchorsToGameObject : MonoBehaviour
	{
		/// <summary>
		/// Passed to GameObject.Find; it shadows the inherited gameObject property, so inside this
		/// class the name string is read, not the owning object.
		/// </summary>
		public string gameObject;
		/// <summary>
		/// Each relative value goes to the matching anchor's relative field, paired with the
		/// absolute offset of the same side below.
		/// </summary>
		public float relativeLeft;
		public float relativeRight;
		public float relativeTop;
		public float relativeBottom;
		public int absoluteLeft;
		public int absoluteRight;
		public int absoluteTop;
		public int absoluteBottom;
		/// <summary>
		/// When set, the top or bottom anchor is left exactly as it was.
		/// </summary>
		public bool ignoreTopAnchor;
		public bool ignoreBottomAnchor;
		public bool doOnEnable;
		public bool reapplyAfterFirstFrame;

		[ContextMenu("SetAnchorsOverride")]
		public void OnEnableOverride()
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				GameObject targetObject = GameObject.Find(gameObject);
				// Find runs first, but the parent replaces its result, even if an object named
				// "Parent" exists.
				if (gameObject == "Parent")
				{
					targetObject = transform.parent.gameObject;
				}
				if (targetObject != null)
				{
					Transform target = targetObject.transform;
					widget.leftAnchor.target = target;
					widget.leftAnchor.relative = relativeLeft;
					widget.leftAnchor.absolute = absoluteLeft;

					widget.rightAnchor.target = target;
					widget.rightAnchor.relative = relativeRight;
					widget.rightAnchor.absolute = absoluteRight;

					if (!ignoreTopAnchor)
					{
						widget.topAnchor.target = target;
						widget.topAnchor.relative = relativeTop;
						widget.topAnchor.absolute = absoluteTop;
					}

					if (!ignoreBottomAnchor)
					{
						widget.bottomAnchor.target = target;
						widget.bottomAnchor.relative = relativeBottom;
						widget.bottomAnchor.absolute = absoluteBottom;
					}

					// Applies the new targets and offsets right away, not on a later update.
					widget.ResetAndUpdateAnchors();
				}
			}
			else
			{
				// Reached only when there is no UIWidget; a panel's anchors are overwritten
				// without checking for existing targets.
				UIPanel panel = GetComponent<UIPanel>();
				if (panel != null)
				{
					GameObject targetObject = GameObject.Find(gameObject);
					if (gameObject == "Parent")
					{
						targetObject = transform.parent.gameObject;
					}
					if (targetObject != null)
					{
						Debug.Log("Game Object is: " + targetObject);
						Transform target = targetObject.transform;
						panel.leftAnchor.target = target;
						panel.leftAnchor.relative = relativeLeft;
						panel.leftAnchor.absolute = absoluteLeft;

						panel.rightAnchor.target = target;
						panel.rightAnchor.relative = relativeRight;
						panel.rightAnchor.absolute = absoluteRight;

						if (!ignoreTopAnchor)
						{
							panel.topAnchor.target = target;
							panel.topAnchor.relative = relativeTop;
							panel.topAnchor.absolute = absoluteTop;
						}

						if (!ignoreBottomAnchor)
						{
							panel.bottomAnchor.target = target;
							panel.bottomAnchor.relative = relativeBottom;
							panel.bottomAnchor.absolute = absoluteBottom;
						}

						panel.ResetAndUpdateAnchors();
					}
				}
			}
		}

		private IEnumerator reapply()
		{
			// Waits until this frame has finished, so the second pass runs after the first pass
			// and the rest of that frame's work.
			yield return new WaitForEndOfFrame();
			// Once per enable: the flag is off while OnEnable runs, so it starts no further pass.
			reapplyAfterFirstFrame = false;
			OnEnable();
			// Restores the flag, so the next enable schedules a pass again.
			reapplyAfterFirstFrame = true;
		}

		[ContextMenu("SetAnchors")]
		public void OnEnable()
		{
			// The coroutine only starts here; its pass runs after this call has returned.
			if (reapplyAfterFirstFrame)
			{
				StartCoroutine(reapply());
			}
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				// Unlike OnEnableOverride, there is no "Parent" case; a missing name leaves
				// everything unchanged.
				GameObject targetObject = GameObject.Find(gameObject);
				if (targetObject != null)
				{
					Transform target = targetObject.transform;
					// Filled only when empty, so anchors set in the editor are kept; on the
					// end-of-frame pass those set by the first pass are kept too, and mainly
					// ResetAndUpdateAnchors repeats.
					if (widget.leftAnchor.target == null)
					{
						widget.leftAnchor.target = target;
						widget.leftAnchor.relative = relativeLeft;
						widget.leftAnchor.absolute = absoluteLeft;
					}

					if (widget.rightAnchor.target == null)
					{
						widget.rightAnchor.target = target;
						widget.rightAnchor.relative = relativeRight;
						widget.rightAnchor.absolute = absoluteRight;
					}

					if (widget.topAnchor.target == null && !ignoreTopAnchor)
					{
						widget.topAnchor.target = target;
						widget.topAnchor.relative = relativeTop;
						widget.topAnchor.absolute = absoluteTop;
					}

					if (widget.bottomAnchor.target == null && !ignoreBottomAnchor)
					{
						widget.bottomAnchor.target = target;
						widget.bottomAnchor.relative = relativeBottom;
						widget.bottomAnchor.absolute = absoluteBottom;
					}

					widget.ResetAndUpdateAnchors();
				}
			}
			else
			{
				UIPanel panel = GetComponent<UIPanel>();
				if (panel != null)
				{
					GameObject targetObject = GameObject.Find(gameObject);
					if (targetObject != null)
					{
						Transform target = targetObject.transform;
						// Panel anchors are always overwritten here, whatever they held.
						panel.leftAnchor.target = target;
						panel.leftAnchor.relative = relativeLeft;
						panel.leftAnchor.absolute = absoluteLeft;

						panel.rightAnchor.target = target;
						panel.rightAnchor.relative = relativeRight;
						panel.rightAnchor.absolute = absoluteRight;

						if (!ignoreTopAnchor)
						{
							panel.topAnchor.target = target;
							panel.topAnchor.relative = relativeTop;
							panel.topAnchor.absolute = absoluteTop;
						}

						if (!ignoreBottomAnchor)
						{
							panel.bottomAnchor.target = target;
							panel.bottomAnchor.relative = relativeBottom;
							panel.bottomAnchor.absolute = absoluteBottom;
						}

						panel.ResetAndUpdateAnchors();
					}
				}
			}
		}
	}
}
