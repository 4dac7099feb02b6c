/*
 * Detects the player entering a vision trigger while InGame with no shield. The light variant
 * tints itself red, disables its collider and flags every AICharacterControl within 75 units; 3
 * seconds later Update resets the tint and hides the mesh. The guard eye variant tints the eye,
 * alerts the parent AI_PatrollingScript and kills the player 1.5 seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class TriggerDitectionFOrEYE : MonoBehaviour {
	public GameObject Eye;
	public bool isLight;
    public bool isAIPlayer;
    private bool isChangeColor;
	private bool isDetected;
    private float fChangeColorTimer;

    private void Start()
    {
		// Eye is replaced with this object at Start, so an inspector value is ignored.
		Eye = gameObject;
    }

    void OnTriggerEnter(Collider col)
	{

        if (StaticVariables.mGameState != e_GAME_STATE.InGame)
			return;
		if (col.gameObject.CompareTag ("Player") && !StaticVariables.b_isShieldActivated) 
        {
			isDetected = true;


			if (isLight) 
			{
				// Disabling the collider makes a light detect the player only once.
				GetComponent<MeshCollider>().enabled = false;
				GetComponent<MeshRenderer> ().material.SetColor ("_TintColor", new Color (1f, 0, 0, 0.15f));
				isChangeColor = true;

                FindAllNearByPolice();
            } 
			else if(isAIPlayer && !gameObject.GetComponentInParent<AI_PatrollingScript>().MbAlert)
			{
                Eye.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1f, 0.019607844f, 0f, 0.13725491f));
                gameObject.GetComponentInParent<AI_PatrollingScript>().MbAlert = true;
				gameObject.GetComponentInParent<AI_PatrollingScript> ().AlertFunction ();
				// This countdown is not cancelled if the player leaves the trigger; it only stops
				// if this object is disabled.
				StartCoroutine (PlayerShotDown (1.5f));
			}
		}

	}


	void Update()
	{
		if (isChangeColor) 
		{
			fChangeColorTimer +=Time.deltaTime;
			if (fChangeColorTimer > 3.0f) 
			{
				GetComponent<MeshRenderer> ().material.SetColor ("_TintColor", new Color (1f, 1f, 1f, 0.15f));
				GetComponent<MeshRenderer> ().enabled = false;
			}	
		}

	}



	IEnumerator PlayerShotDown(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		// The kill goes to the first PlayerCollisionHandler found in the scene.
		FindObjectOfType<PlayerCollisionHandler> ().MakePlayerToDie ();
	}
    
    //function to enable following player for near by police
    void FindAllNearByPolice()
    {
        AICharacterControl[] allCops = FindObjectsOfType<AICharacterControl>();
        Debug.Log("Total Police ::" + allCops.Length);
        foreach(AICharacterControl cop in allCops)
        {
            float dis = Vector3.Distance(cop.transform.position, transform.position);
            // Distance is measured from this light, so only cops within 75 units start following.
            if (dis < 75)
            {
                cop.isPlayerDetected = true;
                Debug.Log("Enable Follow Player");
            }
        }
    }
}
