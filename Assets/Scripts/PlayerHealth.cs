using UnityEngine;

/// <summary>
/// The health of the object it sits on; EnemyManager stops spawning once it reaches zero.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
	public int startingHealth = 100;    // The health the player starts with.
	[HideInInspector]
	public int currentHealth;           // The health the player has now.

	void Awake()
	{
		currentHealth = startingHealth;
	}
}
