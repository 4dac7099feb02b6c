/*
 * Sets per-layer culling distances on the attached camera at Start. Layers 25 to 31 are culled
 * beyond 10 to 100 units, and the 0 entries for all other layers mean they use the camera's far
 * clip plane.
 */
using UnityEngine;

public class CameraRenderingScript : MonoBehaviour 
	{
		void Start ()
		{
			float[] distances= new float[32];
			distances[25]=10;
			distances[26]=15;
			distances[27]=20;
			distances[28]=30;
			distances[29]=50;
			distances[30]=75;
			distances[31]=100;		

			GetComponent<Camera>().layerCullDistances = distances;
		}

	}
