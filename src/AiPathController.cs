/*
 * Caches the AICharacterControl on the same object and reads its NavMesh agent at Start. AI_Path
 * holds a list of path transforms set in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class AiPathController : MonoBehaviour {

	AICharacterControl scr_AICharacterController;
	UnityEngine.AI.NavMeshAgent agent;

	public List<Transform>AI_Path = new List<Transform>();

	void Start () {

		scr_AICharacterController = GetComponent<AICharacterControl>();
		agent =scr_AICharacterController.agent;
	}

}
