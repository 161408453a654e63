/*
 * Keeps one HUD Text in step with state read from GamePlay.agent and GamePlay.player, with number
 * choosing what it shows: distance, rank, laps or smash count, rank suffix, speed, elapsed time,
 * nitro count, racer total or a mode caption. Start hides or moves some labels by gameType, and
 * Update writes the text only when the newly formatted string differs. Speed and time are
 * throttled on real time through lastInterval, and a changed nitro count triggers a short scale
 * pulse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AkTextUpdater : MonoBehaviour
{
	public int number;
	Text textComponent;
	Vector3 ActualScale = new Vector3(1f,1f,1f);

	public float updateInterval = 0.3f;
	double lastInterval = 0;
	void Start()
	{
		textComponent = this.transform.GetComponent<Text> ();
		ActualScale = this.transform.localScale;

		// In gameType 3, labels 2 and 3 are hidden and label 6 rises by 40 scaled by
		// Screen.height/768, for example 80 on a 1536-pixel-tall screen.
		if(GamePlay.agent.gameType == 3)
		{
			if (number == 2 || number == 3)
				this.transform.gameObject.SetActive(false);
			if(number == 6)
				this.transform.position += new Vector3(0,40*Screen.height/768f,0);
		}

		if(GamePlay.agent.gameType == 4)
		{
			if(number == 2)
				this.transform.gameObject.SetActive(false);
			// Label 3 stays to show the destroyed count and is restyled after a 0.01 s delay.
			if(number == 3)
				StartCoroutine(setRespectiveColor());
		}
	}
	IEnumerator setRespectiveColor()
	{
		yield return new WaitForSeconds(0.01f);
		this.transform.GetComponent<Gradient>().enabled = false;
		this.transform.GetComponent<Outline>().effectColor = Color.black;
	}

	void Update()
	{

		switch(number)
		{
		case 1:
			// Distance is truncated, then padded to four digits; for example, 37.8 shows "0037
			// Units".
			if(textComponent.text != stringIn00xFormat((int)GamePlay.player.distance) + " Units")
			{
				textComponent.text = stringIn00xFormat((int)GamePlay.player.distance) + " Units";
			}
			break;

		case 2:
			if(textComponent.text != ""+GamePlay.player.rank)
			{
				textComponent.text = ""+GamePlay.player.rank;
			}		
			break;
		case 3:
			if(GamePlay.agent.gameType != 4 && textComponent.text != "LAP: "+GamePlay.player.lap+"/"+GamePlay.agent.totalLaps)
			{
				textComponent.text = "LAP: "+GamePlay.player.lap+"/"+GamePlay.agent.totalLaps;
			}		
			if(GamePlay.agent.gameType == 4 && textComponent.text != ""+GamePlay.agent.totalDestroyed+"/"+GamePlay.agent.toBeDestroyed)
			{
				textComponent.text = ""+GamePlay.agent.totalDestroyed+"/"+GamePlay.agent.toBeDestroyed;
			}		
			break;
		case 4:
			{
				string rankSuffix = "th";
				// Only ranks 1-3, 21-23 and 31-33 get st, nd or rd; every other rank, 11-13
				// included, gets th.
				if(GamePlay.player.rank == 1 || GamePlay.player.rank == 21 || GamePlay.player.rank == 31)
					rankSuffix = "st";
				
				if(GamePlay.player.rank == 2 || GamePlay.player.rank == 22 || GamePlay.player.rank == 32)
					rankSuffix = "nd";
				
				if(GamePlay.player.rank == 3 || GamePlay.player.rank == 23 || GamePlay.player.rank == 33)
					rankSuffix = "rd";
				
				if(textComponent.text != rankSuffix)
				{
					textComponent.text = rankSuffix;
				}
			}
			break;

		case 5:
			
			// Real time ignores Time.timeScale; assigning updateInterval here means the inspector
			// value never applies to this label.
			float t = Time.realtimeSinceStartup;
			updateInterval = 0.05f;
			if (t > lastInterval + updateInterval)
			{
				lastInterval = t;

				// Shown speed is speed.z/2*180, truncated; for example, a z of 10.3 gives 927.
				if(textComponent.text != ""+(int)((GamePlay.player.speed.z/2)*180))
				{
					textComponent.text = ""+(int)((GamePlay.player.speed.z/2)*180);
				}	
			}
			break;
		
		case 6:
			{
				// For example, gameTime 83.47 gives minutes 1, sec 23 and dec 4, shown as
				// "01.23.40"; the last digit is always 0.
				int minutes = (int)GamePlay.agent.gameTime/60;
				int sec = (int)GamePlay.agent.gameTime%60;
				int dec = ((int)((GamePlay.agent.gameTime * 100)%100))/10;
				string strSecond = ""+sec;
				string strMinutes = ""+minutes;
				string strDecSec = ""+dec+"0";
				if(minutes < 10)
					strMinutes = "0"+minutes;
				if(sec < 10)
					strSecond = "0"+sec;
				string curTime = strMinutes+"."+strSecond+"."+strDecSec;
				// The string is built every frame but written at most once every 0.1 s.
				float t1 = Time.realtimeSinceStartup;
				updateInterval = 0.1f;
				if (t1 > lastInterval + updateInterval)
				{
					lastInterval = t1;
					if(textComponent.text != curTime)
					{
						
						textComponent.text = curTime;
					}	
				}
			}
			break;
		case 7:
			if(textComponent.text != ""+GamePlay.agent.nitroCount)
			{
				textComponent.text = ""+GamePlay.agent.nitroCount;
				scaleEffect(1.5f);
			}	

			break;
		
		case 8:
			// Counts the player with the opponents; for example, 5 opponents shows "/6".
			if(textComponent.text != "/"+(GamePlay.agent.totalOpponents+1))
			{
				textComponent.text = "/"+(GamePlay.agent.totalOpponents+1);
			}	
			break;

		case 9:
			// gameType values other than 1-4 leave the caption as it was.
			if(GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2)
			{	if(textComponent.text != "position")
				{
					textComponent.text = "position";
				}	
			}
			if(GamePlay.agent.gameType == 3 && textComponent.text != "takedowns")
			{
				textComponent.text = "takedowns";
			}
			if(GamePlay.agent.gameType == 4 && textComponent.text != "smashes")
			{
				textComponent.text = "smashes";
			}
			break;
		case 10:
			if(GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2)
			{	if(textComponent.text != "saved fuel")
				{
					textComponent.text = "saved fuel";
				}	
			}
			if((GamePlay.agent.gameType == 3 || GamePlay.agent.gameType == 4)&& textComponent.text != "saved time")
			{
				textComponent.text = "saved time";
			}
			break;
		default:
			break;
		}
	}
	void scaleEffect(float scl)
	{
		// Grows to scl times the starting scale over 0.1 s; iTween then calls scaleActual on this
		// object, which stops that tween and springs back.
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", (ActualScale * scl), "time", 0.1f, "easetype", iTween.EaseType.easeInSine, "oncomplete", "scaleActual", "oncompletetarget", this.gameObject));
	}
	void scaleActual()
	{
		iTween.Stop(this.gameObject);
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", ActualScale, "time", 0.1f, "easetype", iTween.EaseType.easeOutBack));
	}
	string stringIn00xxxFormat(int n)
	{
		// maximum n = 999999;
		if(n/10==0)
			return ("00000"+n);
		else if(n/100==0)
			return ("0000"+n);
		else if(n/1000==0)
			return ("000"+n);
		else if(n/10000==0)
			return ("00"+n);
		else if(n/100000==0)
			return ("0"+n);
		else
			return (""+n);
	}
	string stringIn00xFormat(int n)
	{
		// maximum n = 9999;
		if(n/10==0)
			return ("000"+n);
		else if(n/100==0)
			return ("00"+n);
		else if(n/1000==0)
			return ("0"+n);
		else
			return (""+n);
	}
}
