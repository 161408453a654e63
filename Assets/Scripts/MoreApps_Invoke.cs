/*
 * Opens the address in moreApps_url through Application.OpenURL, then logs the call.
 */
using UnityEngine;

public class MoreApps_Invoke : MonoBehaviour {
	public string moreApps_url = "https://itunes.apple.com/us/developer/id000000000";
    public void OpenMoreAppsURL()
    {
        Application.OpenURL(moreApps_url);
        print ("moreApps_url Invoked");
    }
}
