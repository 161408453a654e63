using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blinks the Image on its object, on and off every quarter second, until the component is
/// removed; whoever removes it decides whether the Image stays shown.
/// </summary>
public class UIBlink : MonoBehaviour
{
	private float interval = 0.25f;
	private float nextBlink;
	private Image image;

	void Awake()
	{
		image = GetComponent<Image>();
	}

	void Update()
	{
		// nextBlink starts at zero, so the first toggle happens at once.
		if (Time.time > nextBlink)
		{
			nextBlink = Time.time + interval;
			image.enabled = !image.enabled;
		}
	}
}
