/*
 * Keeps only the map at the saved 1-based SelectedLevel active and destroys every other map in the
 * list.
 */
using UnityEngine;

public class MapSelecter : MonoBehaviour {

    public Transform[] maps;

	void Awake () {
        for (int i = 0; i < maps.Length; i++)
        {
            if(i == PlayerPrefs.GetInt("SelectedLevel") - 1)
            {
                maps[i].gameObject.SetActive(true);
            }
            else
            {
                Destroy(maps[i].gameObject);
            }
        }
	}
}
