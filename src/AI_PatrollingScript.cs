/*
 * Drives a NavMesh guard that patrols and shoots. After a random start delay, a coroutine that
 * restarts itself sends the agent to the next PatrolingLIst point whenever it is within 0.1 units
 * of its goal, and it cycles through the list. Once MbAlert is set, for example by
 * TriggerDitectionFOrEYE, the guard stops, sets the "Fire" animator bool and turns toward
 * T_aiTarget every frame. ShootMAkeFalse clears the alert and resumes walking. Update also halts
 * or resumes the agent to match the global game state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AI_PatrollingScript : MonoBehaviour
{

    private UnityEngine.AI.NavMeshAgent agent;
    public bool MbAlert;
    public bool mbNearAlert;
    public Transform mtStartPos, mtEndPos;
    public float mfPatrollingDelay;
    private Animator Myanimator;
    public bool mbAlive;
    public List<Transform> PatrolingLIst = new List<Transform>();
    public GameObject _goEyeObj;
    public GameObject _bulletShot;
    public GameObject _goBulletPrefab;
    public Transform T_aiTarget;
    int PosnO = 1;
    bool MbReached;
    int iCurrentPatrollingPoint;
    int miBulletNo;
    GameObject bulletShot, NewBullet;
    public GameObject BulletPosition;
    /// <summary>
    /// Starts at 1 and is lowered toward 0 by the iTween started in AlertTimerSet, over
    /// mfDealyForDitect seconds.
    /// </summary>
    float mfVal = 1.0f;
    public float mfDealyForDitect;

    void OnEnable()
    {
        agent = this.GetComponent<UnityEngine.AI.NavMeshAgent>();
        Myanimator = this.GetComponent<Animator>();
        // GameObject.Find returns null when no object is named "AITargetShoot", so reading
        // .transform then throws.
        T_aiTarget = GameObject.Find("AITargetShoot").transform;
        mbAlive = true;
    }

    void Start()
    {
        // Each guard waits a random 0.5 to 2 seconds before its first move, so guards placed
        // together do not all start on the same frame.
        float delay = Random.Range(0.5f,2f);
        StartCoroutine(Movement(delay));
        mbAlive = true;
    }

    void Update()
    {
        // Dead guards skip both the state-driven agent pause and the facing rotation.
        if (!mbAlive)
            return;
        AnimatorController();
        SmoothRotation();
    }

    IEnumerator Movement(float delay = 0.0f)
    {
        yield return new WaitForSeconds(delay);
        // A new destination is only given once the agent is within 0.1 units of its current one.
        // With three points the index runs 0, 1, 2 and then wraps to 0. An empty list throws at
        // index 0.
        if (agent.remainingDistance < 0.1f)
        {
            agent.destination = PatrolingLIst[iCurrentPatrollingPoint].position;
            iCurrentPatrollingPoint++;
            if (iCurrentPatrollingPoint >= PatrolingLIst.Count)
                iCurrentPatrollingPoint = 0;
        }

        yield return new WaitForSeconds(mfPatrollingDelay);
        // Each run starts the next run and then ends, so exactly one chain keeps going. Later runs
        // use delay 0, so each cycle lasts about mfPatrollingDelay.
        StartCoroutine(Movement());
    }

    public void AlertFunction()
    {

        if (!mbAlive)
            return;

        // Acts only when MbAlert is already true, so callers must set it before calling;
        // TriggerDitectionFOrEYE does this.
        if (MbAlert)
        {
            Myanimator.SetBool("Fire", true);
            agent.speed = 0.0f;
        }
    }

    public void SetAlert()
    {
        _goEyeObj.SetActive(false);
        Myanimator.SetBool("Alert", true);
        agent.speed = 0.0f;
    }

    //animation function....
    public void FireFunction()
    {
        if (MbAlert)
        {
            Myanimator.SetBool("Fire", true);
            Myanimator.SetBool("Alert", false);
            agent.speed = 0.0f;
        }
    }
    //animation function.
    void ShootMAkeFalse()
    {
        MbAlert = false;
        agent.speed = 1.0f;
        Myanimator.SetTrigger("Walk");
        Myanimator.SetBool("Fire", false);
    }

    void ChangeAniamtion()
    {
        if (MbAlert)
            return;
        // MbReached keeps each trigger to once per arrival or departure across the 0.3 unit
        // threshold, instead of firing it every frame.
        if (agent.remainingDistance <= 0.3f && !MbReached)
        {
            MbReached = true;
            Myanimator.SetTrigger("Idle");
        }

        if (agent.remainingDistance > 0.3f && MbReached)
        {
            MbReached = false;
            Myanimator.SetTrigger("Walk");
        }
    }

    public void ShootPLAyer()
    {
        if (StaticVariables.mGameState == e_GAME_STATE.InGame)
        {
            // With an offset of 0, the bullet aims exactly at the target's position.
            float shootDifference = 0.0f;
            bulletShot = Instantiate(_bulletShot, BulletPosition.transform.position, Quaternion.identity);
            bulletShot.GetComponent<ParticleSystem>().Play();
            // The muzzle particle is removed after 0.2 seconds.
            Destroy(bulletShot, 0.2f);


            NewBullet = Instantiate(_goBulletPrefab, BulletPosition.transform.position, Quaternion.identity);
            Vector3 newTarget = new Vector3(T_aiTarget.position.x + shootDifference, T_aiTarget.position.y + shootDifference, T_aiTarget.position.z + shootDifference);
            // The direction is normalized, so the impulse is always 0.05 and does not depend on
            // distance.
            NewBullet.GetComponent<Rigidbody>().AddForce((newTarget - BulletPosition.transform.position).normalized * 0.05f, ForceMode.Impulse);
            // Bullets that hit nothing are removed after 2 seconds; AI_bulletScript destroys them
            // on their first collision.
            Destroy(NewBullet, 2f);
        }
    }

    void SmoothRotation()
    {
        if (MbAlert)
        {
            Vector3 lookTarget = T_aiTarget.position - this.gameObject.transform.position;
            // Zeroing Y keeps the guard turning only around the vertical axis.
            lookTarget.y = 0;
            Quaternion lookDir = Quaternion.LookRotation(lookTarget);
            // Slerp clamps its factor to 1. At 60 fps the factor is about 0.42 per frame, and
            // below 25 fps it snaps straight to the target rotation.
            transform.rotation = Quaternion.Slerp(this.gameObject.transform.rotation, lookDir, 25.0f * Time.deltaTime);

        }
    }

    /// <summary>
    /// Waits 1 second, then swaps firing for the hit reaction and sets the alert, then resumes
    /// firing 1 second later.
    /// </summary>
    IEnumerator BulletHitAnimation()
    {
        yield return new WaitForSeconds(1.0f);
        Myanimator.SetBool("Fire", false);
        Myanimator.SetTrigger("HIt");
        MbAlert = true;

        yield return new WaitForSeconds(1.0f);
        Myanimator.SetBool("Fire", true);
    }

    public void AlertTimerSet()
    {
        // An existing iTween component means a tween is still running, so the countdown is not
        // restarted on top of it.
        if (this.gameObject.GetComponent<iTween>())
            return;
        iTween.ValueTo(this.gameObject, iTween.Hash("from", mfVal, "to", 0, "time", mfDealyForDitect, "easetype", iTween.EaseType.linear, "onupdate", "getvalFloat", "onupdatetarget", this.gameObject));
    }
    void getvalFloat(float val)
    {
        mfVal = val;
    }

    void AnimatorController()
    {
        if (Myanimator)
        {
            // The agent is halted in every state other than InGame.
            if (StaticVariables.mGameState != e_GAME_STATE.InGame)
                agent.Stop();
            else
                agent.Resume();
        }
    }

    /// <summary>
    /// GameManager.OnLevelFail calls this on every guard to drop the alert and put the eye's tint
    /// back.
    /// </summary>
    public void ResetOnVideoRetrive()
    {
        ShootMAkeFalse();
        _goEyeObj.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1f, 1f, 1f, 0.137254906f));
    }
}
