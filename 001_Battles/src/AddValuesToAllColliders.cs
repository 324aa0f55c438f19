using UnityEngine;

[ExecuteInEditMode]
public class AddValuesToAllColliders : MonoBehaviour {
    public Vector3 offsetAmount;

    // Use this for initialization
    void Start () {
    
    }
    
    [ContextMenu("DealWithMisplacedColliders")]

    private void AddOffsetToColliders()
    {
        Collider2D[] colliders = transform.GetComponentsInChildren<Collider2D>();
        // Every target is taken before anything moves, so an object holding two colliders, or
        // one nested under another, still moves by the offset once.
        Vector3[] targets = new Vector3[colliders.Length];
        for (int i = 0; i < colliders.Length; i++)
        {
            targets[i] = colliders[i].transform.position + offsetAmount;
        }

        for (int i = 0; i < colliders.Length; i++)
        {
            // The offset is added in world space, so nested colliders all move by the same amount.
            colliders[i].transform.position = targets[i];
        }
        transform.localPosition = new Vector3();
        
    }

    public float oldDivider = 3.14f;
    public float newDivider = 3.125f;
    [ContextMenu("CleverCorrector")]

    private void CleverCorrector()
    {
        Collider2D[] colliders = transform.GetComponentsInChildren<Collider2D>();
        // As above, every target is taken from the positions before anything moves.
        Vector3[] targets = new Vector3[colliders.Length];
        for (int i = 0; i < colliders.Length; i++)
        {
            targets[i] = colliders[i].transform.position / oldDivider * newDivider;
        }

        for (int i = 0; i < colliders.Length; i++)
        {
            // Scales each world position by newDivider/oldDivider. With the defaults, x of 6.28
            // becomes 2, then 6.25. An oldDivider of zero gives infinite positions.
            colliders[i].transform.position = targets[i];
        }
        transform.localPosition = new Vector3();
        
    }

}
