/*
 * Toggles the renderer on for onTime seconds and off for offTime seconds. DoneLaserPlayerDetection
 * reads this renderer state, so only a visible beam kills.
 */
using UnityEngine;

public class DoneLaserBlinking : MonoBehaviour
{
    public float onTime;
    public float offTime;
    private float timer;

    private void Update()
    {
        timer += Time.deltaTime;
        // The timer is reset on each switch, so the second check can only pass in the same frame
        // if offTime is 0 or less.
        if (GetComponent<Renderer>().enabled == true && timer >= onTime)
            SwitchBeam();

        if (GetComponent<Renderer>().enabled == false && timer >= offTime)
            SwitchBeam();
    }

    private void SwitchBeam()
    {
        // Any time beyond the threshold is dropped, so each phase is timed from its own start.
        timer = 0;
        GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
    }

}
