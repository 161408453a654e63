/*
 * Keeps the first object carrying it alive across scene loads and destroys any later copy in
 * Awake.
 */
using UnityEngine;

public class LiveScript : MonoBehaviour
{
    private static bool isCreated = false;
    void Awake()
    {
        if (isCreated)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        isCreated = true;

    }

    // Use this for initialization
    void Start()
    {
    }
}
