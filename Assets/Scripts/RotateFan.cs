using UnityEngine;

/// <summary>
/// Spins the object each frame by Y and Z degrees; the rate depends on frame rate, not time.
/// </summary>
public class RotateFan : MonoBehaviour {
	public int Y;
	public int Z;
	
	// Update is called once per frame
	void LateUpdate () 
	{
		transform.Rotate(0,Y,Z);
	}
}
