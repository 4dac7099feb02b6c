/*
 * Moves the object along its local forward axis at 1.25 units per second while InGame. It turns
 * back when its world Z goes above 0 or below -35.
 */
using UnityEngine;

public class LaserMoveScript : MonoBehaviour 
	{
		private float direction =1.0f;

		void Update () 
		{
			if(StaticVariables.mGameState == e_GAME_STATE.InGame)
			{
				transform.Translate(Vector3.forward * Time.deltaTime * direction *1.25f);

				// The bounds are checked in world Z, while Translate moves along the object's own
				// forward axis.
				if(transform.position.z > 0.0f )
					direction = -1.0f;
				else if(transform.position.z <-35.0f )
					direction = 1.0f;
			}
			
		}
	}
