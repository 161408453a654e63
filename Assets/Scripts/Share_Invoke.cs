/*
 * A ButtonListener click routes to OpenNativeShare, which as written only prints a log line.
 */
using UnityEngine;

public class Share_Invoke : ButtonListener {
	public string rateus_url  = "https://itunes.apple.com/app/id0000000000?mt=8";
	public string GameName = "Flip Surfing - Free";
	public override void OnButtonClicked()
	{
		OpenNativeShare ();
	}
	public void OpenNativeShare()
    {
		print ("OpenNativeShare Invoked");
    }
}
