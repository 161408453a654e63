using UnityEngine;
using UnityEngine.AI;

public class EnemyMovement : MonoBehaviour
{
	Transform player;               // Reference to the player's position.
	    
	NavMeshAgent nav;              // Reference to the nav mesh agent.


	void Awake()
	{
		// Needs an object tagged Player to exist when Awake runs.
		player = GameObject.FindGameObjectWithTag("Player").transform;
		nav = GetComponent <NavMeshAgent>();

	}


	void Update()
	{
	
		// Called every frame, so the path follows the moving player.
		nav.SetDestination (player.position);
		

	}
}
