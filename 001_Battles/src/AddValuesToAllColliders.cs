using UnityEngine;

[ExecuteInEditMode]
public class AddValuesToAllColliders : MonoBehaviour {
    public Vector3 offsetAmount;

    // Use this for initialization
    void Start () {
    
    }
    
    [ContextMenu("DealWithMisplacedColliders")]

    private void AddPositionToDoorways()
    {
        Collider2D[] colliders = transform.GetComponentsInChildren<Collider2D>();

        for (int i = 0; i < colliders.Length; i++)
        {
            // The offset is added in world space, so nested colliders all move by the same amount.
            colliders[i].transform.position += offsetAmount;
        }
        transform.localPosition = new Vector3();
        
    }

    public float oldDivider = 3.14f;
    public float newDivider = 3.125f;
    [ContextMenu("CleverCorrector")]

    private void CleverCorrector()
    {
        Collider2D[] colliders = transform.GetComponentsInChildren<Collider2D>();

        for (int i = 0; i < colliders.Length; i++)
        {
            // Scales each world position by newDivider/oldDivider. With the defaults, x of 6.28
            // becomes 2, then 6.25. An oldDivider of zero gives infinite positions.
            colliders[i].transform.position /= oldDivider;
            colliders[i].transform.position *= newDivider;
        }
        transform.localPosition = new Vector3();
        
    }

}
