using UnityEngine;

public class DoorOpenAnimationHandler : MonoBehaviour 
{
    public GameObject DoorObj; //UI Door which is under Animation component
    public bool isOpenOutside; //To know, whether you want to rotate door at left or right
    public bool isNumberGamePlay; //Is number game, will be activated?
    public bool isLockGamePlay; //Is lock gameplay, will be activated?



    //Function to rotate the UI door
    public void OpenDoor()
    {
        
        if(DoorObj.GetComponent<PoliceDoorOpenScript>())
        {
            Destroy(DoorObj.GetComponent<PoliceDoorOpenScript>());
        }
        
        if (isOpenOutside)
        {
            // Turns 80 degrees from the current angle over 0.5 seconds, so a second call adds
            // another 80; outward doors turn negative.
            iTween.RotateTo(DoorObj, iTween.Hash("y", DoorObj.transform.localEulerAngles.y - 80, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
        }
        else
        {
            iTween.RotateTo(DoorObj, iTween.Hash("y", DoorObj.transform.localEulerAngles.y + 80, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
        }

    }

    

}
