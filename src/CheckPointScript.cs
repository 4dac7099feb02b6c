/*
 * When the player touches this end point trigger, onCollisionCheckPoint tells the linked prisoner,
 * if one is set, to start running.
 */
using UnityEngine;

public class CheckPointScript : MonoBehaviour {

    public GameObject obj_Prisoner;

	public void onCollisionCheckPoint()
	{
        if(obj_Prisoner)
        {
            obj_Prisoner.GetComponent<PrisonerAnimationHandler>().SetRunAnimation();
        }
    }
}
