/*
 * Blinks a UI Text by toggling its enabled flag each time Time.time passes the next deadline.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkText : MonoBehaviour
{
	public float interval;
	private float nextFrame;

	void Awake()
	{

	}

	void Start()
	{
		// An unset interval of 0 falls back to half a second.
		if (interval == 0) interval = 0.5f;// blink interval;
	}

	void Update()
	{
		if (Time.time > nextFrame)
		{
			nextFrame = Time.time + interval;
			if(transform.GetComponent<Text>().enabled)
			{
				transform.GetComponent<Text>().enabled = false;
			}
			else if(!transform.GetComponent<Text>().enabled)
			{
				transform.GetComponent<Text>().enabled = true;
			}
		}
	}
}
