using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades every UI graphic on its object and children to transparent over one second, growing it
/// when shouldScale and turning it when shouldRotate, then destroys the object.
/// </summary>
public class UIFadeOut : MonoBehaviour
{
	public bool shouldScale = false;
	public bool shouldRotate = true;

	private float fadeTime = 1f;
	private float timer;
	private Graphic[] graphics;
	private float[] startAlphas;
	private Vector3 startScale;

	// Read in Start, since callers set the flags right after AddComponent.
	void Start()
	{
		graphics = GetComponentsInChildren<Graphic>();
		startAlphas = new float[graphics.Length];
		for (int i = 0; i < graphics.Length; i++)
		{
			startAlphas[i] = graphics[i].color.a;
		}
		startScale = transform.localScale;
	}

	void Update()
	{
		timer += Time.deltaTime;
		float t = timer / fadeTime;
		if (t > 1f) t = 1f;

		for (int i = 0; i < graphics.Length; i++)
		{
			Color c = graphics[i].color;
			graphics[i].color = new Color(c.r, c.g, c.b, startAlphas[i] * (1f - t));
		}
		// Grows to twice its starting size by the end of the fade.
		if (shouldScale)
		{
			transform.localScale = startScale * (1f + t);
		}
		// Half a turn a second.
		if (shouldRotate)
		{
			transform.Rotate(0, 0, -180f * Time.deltaTime);
		}

		if (t >= 1f)
		{
			Destroy(gameObject);
		}
	}
}
