/*
 * Sweeps the object back and forth around its Y axis while the game is InGame, at a speed and
 * starting direction chosen at random in Start.
 */
using UnityEngine;

public class CCTVRotationScript : MonoBehaviour {

    private float fSmoothRotation;
    private float rotationAngle = 30.0f;
    private int iDirection = 1;
    void Start()
    {
        // Gives a speed of 1.875 to 4.5 degrees per second.
        fSmoothRotation = Random.Range(1.25f, 3f) * 1.5f;
        // Integer Range excludes 4, so values 0 to 3 are possible and half of them start the sweep
        // turning the other way.
        int iTemp = Random.Range(0, 4);
        if (iTemp == 0 || iTemp == 3)
            iDirection = -1;
    }

	void Update () 
	{
        if (StaticVariables.mGameState != e_GAME_STATE.InGame)
            return;
        transform.Rotate(new Vector3(0, (Time.deltaTime * iDirection * fSmoothRotation), 0));

		if(iDirection ==1)
		{
			// Reverses once the angle enters the 45 to 50 window. A step of at most a few degrees
			// per frame cannot jump over 5 degrees.
			if(transform.localEulerAngles.y >45 && transform.localEulerAngles.y <50.0f)
			{
				iDirection = iDirection * -1;
			}
		
		}
		else if(iDirection == -1)
		{
			// localEulerAngles reports -30 as 330, so this turns back just under 330. The sweep
			// therefore runs from about -30 to +45 degrees.
			if(transform.localEulerAngles.y > 300 && transform.localEulerAngles.y < 330.0f)
			{
				iDirection = iDirection*-1;
			}
		}
        
    }
}
