using UnityEngine;
using UnityEngine.UI;

///This Class is used to controll Image Fill method.
///to controll fuel meter based on the remaining fuel.
public class FuelBar : MonoBehaviour 
{
	///image of ProgressBar used here to Limit the image filling.
	Image img;
	void Start()
	{
		if(GamePlay.agent.gameType==3 || GamePlay.agent.gameType==4)
		{
			transform.parent.gameObject.SetActive(false);
		}
		img = GetComponent<Image> ();
	}
	void Update()
	{
		// The integer division rounds fuel down to steps of 10, so fuel 47 gives 4 and a fill of
		// 0.4, making the bar move in tenths.
		int fuelDec=(int)GamePlay.agent.fuel/10;
		img.fillAmount =fuelDec/10f; 
	}

}
