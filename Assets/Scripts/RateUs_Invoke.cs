/*
 * Opens the address in rateus_url through Application.OpenURL and logs the call.
 */
using UnityEngine;

public class RateUs_Invoke : MonoBehaviour {
	public string rateus_url = "https://itunes.apple.com/app/id0000000000?mt=8";
	public void OpenRateUsURL()
    {
        Application.OpenURL(rateus_url);
        print ("OpenRateUsURL Invoked");
    }
}
