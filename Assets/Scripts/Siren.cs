/*
 * Pulses this object's material between grey (100/255) and white, easing toward the current target
 * and switching target once the red channel comes within one step of it.
 */
using UnityEngine;

public class Siren : MonoBehaviour {

	Material mat;

	int fadeDirection;
	float speed;
	// Use this for initialization
	void Start () {

		mat = transform.GetComponent<MeshRenderer> ().material;
		fadeDirection = -1;
		speed = 25;
	
	}
	
	// Update is called once per frame
	void Update () {

				if (fadeDirection == -1) {
						// t = deltaTime * 25 is about 0.42 at 60 fps.
						mat.color = Color.Lerp (mat.color, new Color (100f / 255f, 100f / 255f, 100f / 255f), Time.deltaTime * speed);
						if (mat.color.r <= 101f / 255f)
								fadeDirection = 1;
				}

				if (fadeDirection == 1) {
						mat.color = Color.Lerp (mat.color, new Color (1, 1, 1), Time.deltaTime * speed);

						if (mat.color.r >= 254f / 255f)
								fadeDirection = -1;
				}

	}
}
