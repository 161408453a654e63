/*
 * Resets CSJSDelegate.vehicleNum to 0 on start; WatchVideoAd logs a request naming the current
 * vehicleNum.
 */
using UnityEngine;

public class VehicleRewardVidoHandler : MonoBehaviour
{
    void Start()
    {

        CSJSDelegate.vehicleNum = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }



    public static void OnRewardUnlockVehicle()
    {
    }

    public void WatchVideoAd()
    {
    	print("req to unlock veh " + CSJSDelegate.vehicleNum);
    }
}
