/*
 * Drives a non-player character that walks a looping list of waypoints through a NavMeshAgent and
 * feeds the agent's desired velocity into ThirdPersonCharacter.Move. Once its target comes within
 * 10 units, it and every controller within 20 units switch to chasing. Within stopping distance it
 * stands still, faces the target and attacks in timed bursts. Update relies on Start having set
 * agent, character and target. The per-level timings, burst sizes and health come from
 * SetValuesBasedOnAILevel, and speed is scaled each frame by the remaining path distance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	[RequireComponent(typeof (UnityEngine.AI.NavMeshAgent))]
	[RequireComponent(typeof (ThirdPersonCharacter))]
	public class AICharacterControl : MonoBehaviour
	{
		/// <summary>
		/// Set true by this controller or by a nearby one raising the alarm; nothing in this class
		/// sets it back to false, so chasing never returns to patrolling.
		/// </summary>
		[HideInInspector]
		public bool isPlayerDetected = false;

		private float currentSpeed = 0;
		private int iCurrentPatrollingPoint = 0;

		public List<Transform> AI_Path = new List<Transform>();//Used to set AI Patrolling path

		/// <summary>
		/// Levels 1 and 2 have their own settings; every other value uses the default, hardest
		/// tier.
		/// </summary>
		public int i_AILevel = 1;

		private float f_AttackTargetTime = 1.0f;//Time delay b/w attacks
		private float f_AiMovementSpeed = 2.0f;
		private int i_ContinuousAttackCount = 0;//Used to reset the attack count
		private int iContinuousAttackTargetCount = 0;//Used to reset the attack count
		private float f_DelayBtwContinuousAttacks = 0.0f;//Delay Btw continous count
		private float f_TargetDelayBtwContinuousAttacks = 1.0f;//Delay Btw continous count


		//AI Stats
		private float maximumSpeed = 1.0f;//max speed of the ai

		private bool mb_StartAttack = false;//Attacks begins if this is true
		private bool mb_GetHit = false;//Is the character hit by player or not
		private bool mb_Attack = false;//AI can attack only when it is true

		/// <summary>
		/// Set together with each attack pulse but cleared whenever the character is moving;
		/// nothing in this class reads it.
		/// </summary>
		public bool mb_OnetimeAttackVariable = false;

		private bool mb_ResetAttack = false;
		private float f_AttackTime = 0.0f;


		public UnityEngine.Transform target;// target to aim for

		private GameObject obj_Blood;

		[Header("UI")]
		public Image img_LifeBar;



		/// <summary>
		/// Found on this object or its children in Start, so it is null until Start has run.
		/// </summary>
		public UnityEngine.AI.NavMeshAgent agent { get; private set; }
		public ThirdPersonCharacter character { get; private set; }
		
		
		private void OnEnable()
		{
		}

		// Use this for initialization
		private void Start()
		{
			// Replaces any target assigned in the Inspector with the scene object found by this
			// name.
			target = GameObject.Find("AITargetObj").transform;

			agent = GetComponentInChildren<UnityEngine.AI.NavMeshAgent>();
			character = GetComponent<ThirdPersonCharacter>();

			agent.updateRotation = true;
			agent.updatePosition = true;

			if(AI_Path != null)
			{
				if(AI_Path.Count > 0)
				{
					//Set a predefined path if exists
					agent.destination = AI_Path [iCurrentPatrollingPoint].position;
				}
			}

			agent.speed = 0.5f;

			SetValuesBasedOnAILevel ();

			// A character with a weapon stops farther from the target, which gives it a longer
			// reach.
			if (character.mWeapon)
				agent.stoppingDistance = 2.15f;
			else
				agent.stoppingDistance = 1.85f;
		}


		void SetValuesBasedOnAILevel()
		{
			switch (this.i_AILevel) 
			{
				case 1:
					f_AttackTargetTime = 1.0f;
					// The integer Random.Range excludes its upper bound, so this gives 2 or 3;
					// because the count is tested with > after incrementing, a target of 2 gives
					// bursts of three attacks.
					iContinuousAttackTargetCount = UnityEngine.Random.Range (2, 4);
					f_TargetDelayBtwContinuousAttacks = Random.Range (2.0f,3.5f);
					character.mi_InitialHealth = 125;
				character.mi_HitLifeVal = 7;
					break;
				
				case 2:
					f_AttackTargetTime = 0.6f;
					iContinuousAttackTargetCount = UnityEngine.Random.Range (4, 6);
					f_TargetDelayBtwContinuousAttacks = Random.Range (3.0f,4.0f);
					character.mi_InitialHealth = 150;
				character.mi_HitLifeVal = 10;
					break;

				default:
					f_AttackTargetTime = 0.35f;
					iContinuousAttackTargetCount = UnityEngine.Random.Range (5, 7);
					f_TargetDelayBtwContinuousAttacks = Random.Range (3.5f, 4.5f);
					character.mi_InitialHealth = 200;
					character.mi_HitLifeVal = 13;
					break;

			}

			character.mi_CurrentHealth = character.mi_InitialHealth;
			// Level 1 gives 1.0, level 2 gives 1.5 and level 3, like 0 or less, gives 2.0.
			maximumSpeed = 1.0f + (((i_AILevel > 0 ? i_AILevel : 3) - 1) * 0.5f);
		}

		// Update is called once per frame
		private void Update()
		{
			// While the game is paused, in a minigame or the character is dead, the agent halts
			// and a zero move keeps the animator idle.
			if (!CheckForActionConditions ()) 
			{
				agent.Stop ();
				character.Move (Vector3.zero, false, false, false, false);
				return;
			}


			if(!isPlayerDetected)
			{
				
				//Classic Patrolling Logic

				OnPatrolling();

				agent.Resume();
				this.mb_StartAttack = false;
				mb_Attack = false;
				mb_OnetimeAttackVariable = false;
				mb_GetHit = false;
				mb_Attack = false;

				character.Move(agent.desiredVelocity, false, false, mb_Attack, mb_GetHit);
				return;
			}


			//Patrolling logic stops here

			if (target != null)
				agent.SetDestination (target.position);

			// Chases while the path remaining is longer than the stopping distance and clears
			// every attack flag, so a burst in progress restarts when the target is reached again.
			if (agent.remainingDistance > agent.stoppingDistance)
			{
				agent.Resume ();

				this.mb_StartAttack = false;
				mb_Attack = false;
				mb_OnetimeAttackVariable = false;

				if (this.mb_GetHit)
				{
					mb_Attack = false;
				}

				character.Move (agent.desiredVelocity, false, false, mb_Attack, mb_GetHit);
				this.mb_GetHit = false;
			}
			else
			{
				agent.Stop ();


				//Start Attack
				if (this.mb_ResetAttack == false && this.mb_StartAttack == false)
					this.mb_StartAttack = true;



				if (mb_GetHit)
				{
					mb_Attack = false;
				}

				character.Move (Vector3.zero, false, false, mb_Attack, mb_GetHit);

				// The attack flag set by the timer below reaches Move on the next frame and is
				// then cleared, so each attack is a one-frame pulse.
				if (mb_Attack)
					this.mb_Attack = false;
				
				this.mb_GetHit = false; 

				transform.LookAt(target);

			}




			if (this.mb_StartAttack)
			{
				this.f_AttackTime += Time.deltaTime;

				// With level 2 (0.6 s), the timer fires an attack about every 0.6 seconds while
				// the character is in range.
				if (this.f_AttackTime >= this.f_AttackTargetTime)
				{
					this.f_AttackTime = 0;
					this.mb_Attack = true;
					this.mb_OnetimeAttackVariable = true;

					this.i_ContinuousAttackCount++;


					if (i_ContinuousAttackCount > iContinuousAttackTargetCount)
					{
						i_ContinuousAttackCount = 0;
						f_DelayBtwContinuousAttacks = 0;
						mb_StartAttack = false;
						mb_ResetAttack = true;
					}
				}
			}


			// After a burst ends, attacks wait until this timer reaches the random delay picked
			// for the level.
			if (mb_ResetAttack)
			{
				f_DelayBtwContinuousAttacks += Time.deltaTime;

				if (f_DelayBtwContinuousAttacks >= f_TargetDelayBtwContinuousAttacks)
				{
					mb_ResetAttack = false;

				}

			}



			calculateSpeedBasedOnDistance ();

		}


		void calculateSpeedBasedOnDistance()
		{
			var f_distance = agent.remainingDistance;

			// For level 2 (maximum 1.5), speeds are 1.5 beyond 10 units, 1.0 between 5 and 10, and
			// 0.5 at 5 or less.
			if (f_distance > 10.0f)
			{
				ChangeRunningSpeedOfAgent (maximumSpeed);
			}
			else if (f_distance > 5.0f)
			{
				ChangeRunningSpeedOfAgent (maximumSpeed/1.5f);
			}
			else
			{
				ChangeRunningSpeedOfAgent (maximumSpeed/3.0f);
			}
		}

		void ChangeRunningSpeedOfAgent(float speed)
		{
			if (speed > maximumSpeed)
			{
				speed = maximumSpeed;
			}

			// Skips the agent write when nothing changed; currentSpeed starts at 0, so the first
			// call always overwrites the 0.5 set in Start.
			if (currentSpeed == speed)
				return;

			currentSpeed = speed;
			agent.speed = currentSpeed;
		}


		public void SetTarget(Transform target)
		{
			this.target = target;
		}


		/// <summary>
		/// Patrolling
		/// </summary>

		void OnPatrolling()
		{
			if(AI_Path == null)
				return;

			if(AI_Path.Count <= 0)
				return;

			//AI Patroller
			if(agent.remainingDistance < 2.0f)
			{
				agent.destination = AI_Path [iCurrentPatrollingPoint].position;


				iCurrentPatrollingPoint ++;

				if(iCurrentPatrollingPoint >= AI_Path.Count)
				{
					iCurrentPatrollingPoint = 0;
				}
			}

			CalculateDistanceBetweenPlayerAndPolice ();
		}



		void CalculateDistanceBetweenPlayerAndPolice()
		{

			float f_distance = Vector3.Distance (this.transform.position, target.position);

			if (f_distance < 10.0f)
			{
				this.isPlayerDetected = true;
				FindAllNearByPolice ();

			}
		}

		void FindAllNearByPolice()
		{
			// The search includes this controller itself, and any controller within 20 units is
			// alerted even if it cannot see the target.
			AICharacterControl[] _ai = GameObject.FindObjectsOfType<AICharacterControl>();

			foreach(AICharacterControl _aiCharacter in _ai)
			{
				float _f_Distance = Vector3.Distance (_aiCharacter.transform.position, this.transform.position);

				if (_f_Distance < 20.0f)
				{
					_aiCharacter.isPlayerDetected = true;
				}

			}

		}


		#region AI Attack


		void SetBloodParticle ()
		{
			obj_Blood = GameManager.Instance.obj_AIGetHitParticle;
		}


		private void OnTriggerEnter(Collider _col)
		{
			if (!CheckForActionConditions ())
				return;

            // Counts only parts tagged Player whose object is not itself named Player (a hand or
            // weapon, for example), and only while the shared attack flag is set; clearing that
            // flag stops one swing from landing twice.
            if (_col.gameObject.tag == "Player" && StaticVariables.b_isPlayerAttackAnimation && _col.gameObject.name != "Player")//If the collider is player
            {
				StaticVariables.b_isPlayerAttackAnimation = false;
                mb_GetHit = true;

				if (obj_Blood == null)
					SetBloodParticle ();
				
				if (SoundsHandler.Instance)
					SoundsHandler.Instance.OnPlayEffect (eEffectSoundSource.Punch);

				// XP grows with level: a weapon hit on a level 2 character adds 65 + 65 × 1 = 130.
				if (_col.transform.GetComponentInParent<ThirdPersonCharacter> ().mWeapon)
					StaticVariables.iXPOnHit += (65 + (65 * (i_AILevel - 1)));
				else
					StaticVariables.iXPOnHit += (35 + (35 * (i_AILevel - 1)));


				// Damage is the attacker's mi_HitLifeVal, not this character's.
				character.mi_CurrentHealth -= _col.transform.GetComponentInParent<ThirdPersonCharacter> ().mi_HitLifeVal;
                _col.transform.GetComponentInParent<ThirdPersonCharacter>().WeaponHitHandler();

                GameObject.Instantiate(obj_Blood,_col.transform.position,Quaternion.identity);
                SetProgressBarVal();
            }
		}

		void OnCollisionEnter (Collision _col)
		{
			// Any object whose name contains this text is treated as a door and opened on contact,
			// if it has the door script.
			if (_col.gameObject.name.Contains ("door_entrance_R01")) 
			{
				if(_col.gameObject.GetComponent<PoliceDoorOpenScript>())
					_col.gameObject.GetComponent<PoliceDoorOpenScript>().OpenDoor ();
			}
		}



		void SetProgressBarVal()
		{
			// Casting to float avoids integer division: 140 of 150 health fills the bar to about
			// 0.93. At zero or below, the bar's parent is hidden.
			img_LifeBar.fillAmount = (float)character.mi_CurrentHealth / character.mi_InitialHealth;
            
            if(img_LifeBar.fillAmount <= 0.0f)
                img_LifeBar.transform.parent.gameObject.SetActive (false);
            
        }

		bool CheckForActionConditions ()
		{
			if (character == null || character.mb_IsDead || StaticVariables.mGameState != e_GAME_STATE.InGame || StaticVariables.b_isNumberGame || StaticVariables.b_isLockGame)
				return false;
			
			return true;
		}
		#endregion

	}
}
