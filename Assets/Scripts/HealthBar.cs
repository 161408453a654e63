using UnityEngine;

using UnityEngine.UI;
///This Class is used to controll Image Fill method.
///to controll health meter based on health of the player.
public class HealthBar : MonoBehaviour 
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
		// Integer health is divided by the integer 3, so the fill is only 0 or 1, with health 3
		// giving a full bar and 0 to 2 giving an empty one.
		float healthDec=GamePlay.agent.health/3;
		img.fillAmount = healthDec; 
	}

}
