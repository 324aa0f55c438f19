// Part of the tween library stand-in (iTween), written from the game's callers: a plain stand-in that sets the end
// value at once.
using System;
using System.Collections;
using UnityEngine;

public static class iTween
{
    public enum EaseType { easeInQuad }

    // Nothing is drawn, so the alpha lands on the NGUI widgets and panels of the object and its children.
    public static void FadeTo(GameObject target, float alpha, float time)
    {
        foreach (UIRect rect in target.GetComponentsInChildren<UIRect>(true))
            rect.alpha = alpha;
    }

    // Grows from the given scale to the current one: the end scale is what the object already has.
    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
    }

    // "position" (a Vector3 or a Transform), else "x"/"y"/"z"; then "oncomplete" is sent to "oncompletetarget"
    // (default the moved object) with "oncompleteparams".
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 position = target.transform.position;
        if (args["position"] is Vector3 v)
            position = v;
        else if (args["position"] is Transform t)
            position = t.position;
        else
        {
            if (args.Contains("x")) position.x = Convert.ToSingle(args["x"]);
            if (args.Contains("y")) position.y = Convert.ToSingle(args["y"]);
            if (args.Contains("z")) position.z = Convert.ToSingle(args["z"]);
        }
        target.transform.position = position;
        if (args["oncomplete"] is string method)
        {
            GameObject receiver = args["oncompletetarget"] as GameObject ?? target;
            receiver.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
    }
}
