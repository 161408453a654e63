using UnityEngine;

public class SignBoard : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Only a pause value of exactly 1 stops the board.
		if(GamePlay.agent.isPaused == 1)
			return ;
		
		// Moves toward negative z by the player's speed each frame, not scaled by time, and is
		// destroyed past z = -50.
		if(transform.position.z > - 50)
		{
			transform.position = new Vector3(transform.position.x,
			                                 transform.position.y,
			                                 transform.position.z - GamePlay.player.speed.z);
		}
		else
			Destroy(gameObject);
	}
}
