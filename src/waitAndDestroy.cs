/*
 * Destroys its own game object waitTime seconds after it starts, which is 5 seconds unless set in
 * the inspector.
 */
using UnityEngine;

public class waitAndDestroy : MonoBehaviour
{

    public float waitTime = 5.0f;

    void Start()
    {
        Destroy(gameObject, waitTime);
    }
}
