using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component currently does nothing.
/// </summary>
public class CameraZoomer : MonoBehaviour {
    
    private GameObject _cameraHolder;
    private Camera _camera;
    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update () {
    }
}
