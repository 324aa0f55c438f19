/*
 * Editor-time helpers for a map piece's child MapDoorway objects. Because the component runs in
 * edit mode, Start makes any BoxCollider2D on a doorway a trigger and tags every doorway, in the
 * editor as well as in play. The context menu commands either log each doorway's data or shift the
 * doorways, and all of them then zero this object's local position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AlterDoorwayPositions : MonoBehaviour {
    public Vector3 offsetAmount;
    // Use this for initialization
    void Start () {
        MapDoorway[] doorways = GetComponentsInChildren<MapDoorway>();

        foreach (MapDoorway mDoor in doorways)
        {
            // Only a BoxCollider2D on the doorway object itself is made a trigger; doorways
            // without one are still tagged.
            if(mDoor.GetComponent<BoxCollider2D>() != null)
            {
                (mDoor.GetComponent<BoxCollider2D>()).isTrigger = true;
            }
            mDoor.tag = "Doorway";
        }
    }
    
    // Update is called once per frame
    void Update () {
        
    }
    [ContextMenu("ListMyDoorways")]
    private void ListMyDoorways()
    {
        MapDoorway[] doorways = transform.GetComponentsInChildren<MapDoorway>();

        string theString = string.Empty;
        for (int i = 0; i < doorways.Length; i++)
        {
            theString += (doorways[i].dataString() + "\n");
        }
        Debug.Log(theString);
        // Listing also zeroes this object's local position without moving the doorways to make up
        // for it, so they shift in the scene with it.
        transform.localPosition = new Vector3();
    }

    [ContextMenu("ResetPositionAndChangeDoorwayChildren")]

    private void ResetPositionAndChangeChildren()
    {
        Vector3 parentPos = transform.localPosition;
        MapDoorway[] doorways = transform.GetComponentsInChildren<MapDoorway>();

        for (int i = 0; i < doorways.Length; i++)
        {
            Debug.Log("Doorway: " + transform.parent.name + " to " + doorways[i].targetDoorway + " old position was: " + doorways[i].transform.localPosition.x + "," + doorways[i].transform.localPosition.y);
            // Adds the parent's local offset to each doorway, so it keeps its place when the parent
            // is zeroed below. With the parent at (5,2), a doorway at (1,1) ends up at (6,3).
            doorways[i].transform.localPosition += parentPos;
            Debug.Log("Doorway: " + transform.parent.name + " to " + doorways[i].targetDoorway + " new position is: " + doorways[i].transform.localPosition.x + "," + doorways[i].transform.localPosition.y);
        }
        transform.localPosition = new Vector3();
    }

    [ContextMenu("DealWithMisplacedDoorways")]

    private void AddPositionToDoorways()
    {
        MapDoorway[] doorways = transform.GetComponentsInChildren<MapDoorway>();

        for (int i = 0; i < doorways.Length; i++)
        {
            // Zeroing the parent below then also moves every doorway back by the parent's old
            // local offset, on top of offsetAmount.
            doorways[i].transform.position += offsetAmount;
        }
        transform.localPosition = new Vector3();
        
    }
}
