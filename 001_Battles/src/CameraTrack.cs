using UnityEngine;

public class CameraTrack : MonoBehaviour {

    /// <summary>
    /// The object we will be following.
    /// </summary>
    public Transform target;

    /// <summary>
    /// If 'true', the object will smoothly turn to face the target.
    /// </summary>
    public bool smooth = true;

    /// <summary>
    /// Turn speed.
    /// </summary>
    public float damping = 6f;

    public float minDistance = 10f;

    public string property = string.Empty;

    float alpha = 1f;


    // Cached values
    Color color;
    Transform _myTransform;

    void Awake() { _myTransform = transform; }
    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        
    }
    public void SetTarget(Transform aTarget)
    {
        if(aTarget != null)
        {
            Debug.Log("Target is now from: " + aTarget.gameObject.name);
        }
        target = aTarget;
    }
	void LateUpdate ()
    {
		// Unity's bool conversion is false for a null or destroyed target.
		if ((bool)target && smooth)
        {
            Vector3 cameraPosition = _myTransform.position;
            // The direction is taken from a point 90 units behind the camera on z.
            cameraPosition.z -= 90;
            // Look at and dampen the rotation
            Quaternion rot = Quaternion.LookRotation(target.position - cameraPosition);
            // At 60 fps with damping 6, the camera turns 0.1 of the way per frame. Slerp clamps
            // factors above 1, so it then snaps.
            _myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, rot, Time.deltaTime * damping);
        }
	}
}
