using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
	/// <summary>
	/// Static and shared by every instance; each Awake sets it back to 0.
	/// </summary>
	public static int score;        // The player's score.

	
	Text text;                      // Reference to the Text component.


	void Awake ()
	{
		// Set up the reference.
		text = GetComponent <Text> ();

		// Reset the score.
		score = 0;
	}


	void Update ()
	{
		// Set the displayed text to be the word "Score" followed by the score value.
		text.text = "Score: " + score;
	}
}
