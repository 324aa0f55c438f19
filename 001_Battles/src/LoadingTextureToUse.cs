using UnityEngine;

/// <summary>
/// One loading theme: the backdrop that goes with the loading label on this object.
/// </summary>
public class LoadingTextureToUse : MonoBehaviour
{
	public Sprite associatedSprite;
}
