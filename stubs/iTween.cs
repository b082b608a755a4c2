// Small working replacement of iTween, with only MoveBy: the tween moves the object by the amount
// over the time, on scaled time so that a pause freezes it, then calls its oncomplete method by
// name on the oncompletetarget (by default the moved object).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 amount;
    float time, elapsed;
    string oncomplete;
    GameObject oncompletetarget;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveBy(GameObject target, Vector3 amount, float time) => MoveBy(target, Hash("amount", amount, "time", time));

    public static void MoveBy(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.amount = (Vector3)args["amount"];
        tween.time = Convert.ToSingle(args["time"]);
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
    }

    void Update()
    {
        float now = Math.Min(elapsed + Time.deltaTime, time);
        transform.localPosition += amount * ((now - elapsed) / time);
        elapsed = now;
        if (elapsed < time)
            return;
        gameObject.components.Remove(this);
        if (oncomplete != null)
            Host.Send(oncompletetarget, oncomplete);
    }
}
