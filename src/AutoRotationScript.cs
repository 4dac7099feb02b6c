/*
 * Spins the object continuously by rotationVal degrees per second per axis, in self or world
 * space. GameManager.OnLevelFail enables the first one it finds.
 */
using UnityEngine;

public class AutoRotationScript : MonoBehaviour
{
    [HideInInspector]
    public Vector3 initialRotation;
    public Vector3 rotationVal = Vector3.zero;
    public Space rotationSpace = Space.Self;
    
    private void Start()
    {
        initialRotation = transform.localEulerAngles;   
    }

    void Update()
    {
        // Scaled by deltaTime, so a rotationVal of (0, 90, 0) turns the object a quarter turn each
        // second.
        transform.Rotate(rotationVal * Time.deltaTime, rotationSpace);
    }
                                
}
