/*
 * A Unity component whose only method, Awake, has an empty body.
 */
using UnityEngine;

public class RoadObjectsCollider : MonoBehaviour {

	void Awake () {
	
	}
	

}
