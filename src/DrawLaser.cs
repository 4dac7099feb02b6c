using UnityEngine;

/// <summary>
/// Each InGame frame, draws a LineRenderer beam from this object along its forward axis. The beam
/// ends at the first hit within 100 units or at full length, and it kills the player if that first
/// hit is tagged Player.
/// </summary>
public class DrawLaser : MonoBehaviour 
{

	private LineRenderer line;

	void Start () 
	{
		line = GetComponent<LineRenderer>();
	}
	
	void Update () 
	{
		if(line)
		{
			if (StaticVariables.mGameState == e_GAME_STATE.InGame)
			{
				Ray ray = new Ray (transform.position, transform.forward);

				line.SetPosition(0,ray.origin);

				RaycastHit hit;

				if (Physics.Raycast(ray, out hit, 100f))
				{
					line.SetPosition(1, hit.point);

					// The hit transform must carry a PlayerCollisionHandler, or the call throws.
					if(hit.transform.gameObject.tag == "Player")
					{
						hit.transform.gameObject.GetComponent<PlayerCollisionHandler>().MakePlayerToDie();
					}
				}
				else
				{
					// When nothing is hit, the beam is drawn to its full 100 units.
					line.SetPosition(1, ray.GetPoint(100f));
				}

			}
		}
	}
}
