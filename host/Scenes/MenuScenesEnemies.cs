// Host scenes: the Enemies scene (a player with health, an enemy spawner and a score label).
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static partial class MenuScenes
{
	/// <summary>
	/// Registered as "Enemies"; builds a player, a spawner wired to that player's health, three
	/// spawn points and a score label.
	/// </summary>
	static void BuildEnemies()
	{
		MainCamera();

		GameObject player = Build.Obj("Player");
		player.tag = "Player";
		player.transform.position = Vector3.zero;
		PlayerHealth health = Build.Add<PlayerHealth>(player);
		health.startingHealth = 100;

		// The enemy prefab: walks toward the player.
		GameObject enemy = Build.Prefab(Build.Obj("Enemy"));
		// The enemy sits under the inactive Prefabs holder, so its agent and movement stay inert
		// there; the manager only holds a reference to it.
		NavMeshAgent agent = Build.Add<NavMeshAgent>(enemy);
		agent.speed = 3.5f;
		Build.Add<EnemyMovement>(enemy);

		GameObject managerObj = Build.Obj("EnemyManager");
		EnemyManager manager = Build.Add<EnemyManager>(managerObj);
		manager.playerHealth = health;
		manager.enemy = enemy;
		manager.spawnTime = 3f;
		// Length 3 matches the points below; each point is parented to the manager, then given its
		// world position.
		manager.spawnPoints = new Transform[3];
		Vector3[] points = { new Vector3(-20, 0, 20), new Vector3(20, 0, 20), new Vector3(0, 0, -20) };
		for (int i = 0; i < 3; i++)
		{
			GameObject p = Build.Obj("SpawnPoint" + (i + 1), managerObj.transform);
			p.transform.position = points[i];
			manager.spawnPoints[i] = p.transform;
		}

		Transform canvas = Canvas("HUDCanvas");
		// Local (-400, 340) on the centred canvas is screen (112, 724), near the top-left.
		Text score = Build.Label("ScoreText", canvas, "", -400, 340);
		Build.Add<ScoreManager>(score.gameObject);
	}
}
