// A plain stand-in of the iTween animation library: only the members that GiftHandler calls.
// MoveTo puts the object's local position at the x, y or z it is given, at once.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 position = target.transform.localPosition;
        if (args.Contains("x")) position.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) position.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) position.z = Convert.ToSingle(args["z"]);
        target.transform.localPosition = position;
        Debug.Log("iTween: " + target.name + " moved to " + position);
    }
}
