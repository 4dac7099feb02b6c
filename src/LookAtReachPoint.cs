/*
 * Turns this object each frame to face Target, and does nothing while Target is unset.
 */
using UnityEngine;

public class LookAtReachPoint : MonoBehaviour
{
    public Transform Target;

    void Update()
    {
        if (Target != null)
        {
            transform.LookAt(Target);
        }
    }
}
