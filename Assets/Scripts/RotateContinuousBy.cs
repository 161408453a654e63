using UnityEngine;

public class RotateContinuousBy : MonoBehaviour {

	public Vector3 rotation;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Any nonzero pause value freezes the spin.
		if(GamePlay.agent.isPaused != 0)
				return ;

		// With a player the y spin is speed.z·7 degrees per frame and rotation.y is ignored.
		if(GamePlay.player != null)
			transform.Rotate(rotation.x,GamePlay.player.speed.z * 7 ,rotation.z);
		else
			transform.Rotate(rotation.x,rotation.y ,rotation.z);

	}
}
