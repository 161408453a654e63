using UnityEngine;

/// <summary>
/// Keeps the racers' names in race order for the standings: entry i is the racer in position i+1.
/// Vehicles and GamePlay write it during the race; RaceComplete reads it for the results.
/// </summary>
public class RankPalletsManager : MonoBehaviour
{
	public static RankPalletsManager agent;

	// Room for the player and up to 15 rivals; empty names until a racer takes the position.
	[HideInInspector]
	public string[] namesAsPerPositions;

	void Awake()
	{
		agent = this;
		namesAsPerPositions = new string[16];
		for (int i = 0; i < namesAsPerPositions.Length; i++)
		{
			namesAsPerPositions[i] = "";
		}
	}
}
