using UnityEngine;



public class ThemeHolder : MonoBehaviour {

	
	/// <summary>
	/// Static handle; the last theme to run Awake replaces any earlier one.
	/// </summary>
	public static ThemeHolder agent;

	public Texture skyTexture;

	public Transform[] roadPrefabs;


	void Awake()
	{
		agent = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
