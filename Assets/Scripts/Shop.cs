/*
 * Shows coin packs and credits bought coins, passing purchase state through static fields on
 * JCBridge. buyThisCoinPack records the request, raises purchaseFlag and starts the purchase.
 * Update polls every frame, showing purchaseBg while the flag is 1, and once inAppResponse is
 * nonzero it logs a failure for -1 or credits that pack, then clears both fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {

	public static Shop agent;

	[HideInInspector] public int[] coinsGiven;

	public Text totalCoinsLabels;
	public Text[] coinsLabels;

	public Transform purchaseBg;

	void Awake()
	{
		agent = this;
		JCBridge.purchaseFlag = 0;
		// Packs use indices 1 to 4 and slot 0 stays 0, so label 0 shows pack 1.
		coinsGiven = new int[5];
		coinsGiven [1] = 1350;
		coinsGiven [2] = 3000;
		coinsGiven [3] = 5000;
		coinsGiven [4] = 8000;

		coinsLabels [0].text = coinsGiven [1] + " for";
		coinsLabels [1].text = coinsGiven [2] + " for";
		coinsLabels [2].text = coinsGiven [3] + " for";
		coinsLabels [3].text = coinsGiven[4] + " for";

		totalCoinsLabels.text = "" + PlayerPrefs.GetInt ("TotalCoins");

		purchaseBg.gameObject.SetActive (false);

	}

	void Update()
	{
		if (JCBridge.purchaseFlag == 1)
			purchaseBg.gameObject.SetActive (true);

		if (JCBridge.purchaseFlag == 0)
			purchaseBg.gameObject.SetActive (false);
	
		if (JCBridge.inAppResponse != 0) {
			
			if (JCBridge.inAppResponse == -1) {

					print ("purchase unsuccesful...");
				}
			else addThisCoinPack (JCBridge.inAppResponse);

			JCBridge.purchaseFlag = 0;
			JCBridge.inAppResponse = 0;
		}
	}

	public void buyThisCoinPack(int n)
	{
		JCBridge.inAppRequest = n;

		JCBridge.purchaseFlag = 1;
		
		print ("purchaseFlag ");

		JCBridge.BuyInAppNumber (n);
		
	}

	public void addThisCoinPack(int n)
	{
		// Adds to the stored total; a response of 2 adds 3000 coins.
		PlayerPrefs.SetInt ("TotalCoins", 
		                    PlayerPrefs.GetInt ("TotalCoins") + coinsGiven [n]);

		totalCoinsLabels.text = "" + PlayerPrefs.GetInt ("TotalCoins");

		if (SoundBase.Instance != null) {
						SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.purchaseSuccessful);
				}
	}
}
