using UnityEngine;

/// <summary>
/// On a door an officer can walk into: the first officer to touch it swings it open.
/// DoorOpenAnimationHandler removes this script when the player opens the door first.
/// </summary>
public class PoliceDoorOpenScript : MonoBehaviour
{
    public bool isOpenOutside; //Same direction as the door's DoorOpenAnimationHandler

    private bool isOpened = false;

    public void OpenDoor()
    {
        if (isOpened)
            return;

        isOpened = true;

        // The same 80 degree swing over 0.5 seconds as DoorOpenAnimationHandler.OpenDoor.
        if (isOpenOutside)
        {
            iTween.RotateTo(gameObject, iTween.Hash("y", transform.localEulerAngles.y - 80, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
        }
        else
        {
            iTween.RotateTo(gameObject, iTween.Hash("y", transform.localEulerAngles.y + 80, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
        }
    }
}
