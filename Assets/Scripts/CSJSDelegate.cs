using UnityEngine;

public class CSJSDelegate : MonoBehaviour
{
    /// <summary>
    /// These are static fields, so every instance and scene shares them.
    /// </summary>
    public static int vehicleNum = 0;

    public static int RewardVideoHandler_Instance;

    public static bool rewardBasedVideoIsLoaded = false;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
