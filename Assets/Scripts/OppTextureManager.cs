/*
 * Sets an opponent's body texture once at start. Game types 1, 2 and 4, and type-1 opponents in
 * game type 3, get a random texture; the rest take textures in descending order through a static
 * counter that every instance shares.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OppTextureManager : MonoBehaviour
{
	public int number;
	public Renderer body;
	public Texture[] textures;
	public static int textureNumber;
	private static int count;
	private void Start()
	{
		if (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2 || (GamePlay.agent.gameType == 3 && GetComponent<Opponent>().type == 1) || GamePlay.agent.gameType == 4)
		{
			setRandomTexture();
			return;
		}
		// With 4 police-mode opponents, successive starts get indices 3, 2, 1 and 0.
		int textureIndex = MapManager.agent.policeModeTotalOpponents - textureNumber - 1;
		print("Texrue...." + textureIndex);
		textureNumber++;
		body.material.mainTexture = textures[textureIndex];
	}

	public void setRandomTexture()
	{
		// Integer Range excludes 5, so number is 1 to 5 and the index is 0 to 4.
		number = UnityEngine.Random.Range(0, 5) + 1;
		body.material.mainTexture = textures[number - 1];
	}
	
	public void setTexture(int indx)
	{
		body.material.mainTexture = textures[indx];
	}
}
