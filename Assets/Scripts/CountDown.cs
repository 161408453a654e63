using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

///It is used to controll start race count down .
///Also used to controll signal lights count down 
public class CountDown: MonoBehaviour

{
	public float interval;
	///Total Number of iterations in CountDown
	public int maxValue;
	///Gameobject reference for Signal Lights.
	public Transform signal;
	
	private Vector3 actualScale;
	private void Awake()
	{
		// The signal starts half-transparent red, and the countdown turns it green once the race
		// begins.
		if(signal.GetComponent<MeshRenderer>().material)
			signal.GetComponent<MeshRenderer>().material.color=new Color(1,0,0,0.5f);
	}
	///Start is called befor the first trame update
	void Start ()
	{
		// Default interval when none is set.
		if(interval==0)
			interval=.5f;
		// Game types 3 and 4 never start the countdown, so the text stays scaled to zero and
		// raceStatus is not set here.
		if(GamePlay.agent.gameType!=3 && GamePlay.agent.gameType!=4)
			StartCoroutine (startCountDown ());
		//Hiding the text of counter.
		actualScale=transform.localScale;
		// The scale is read before it is zeroed, since every pop-in tween grows back to
		// actualScale.
		transform.localScale = Vector3.zero;
		
	}
	///startCountDown() runs the count down of the UI Element.
	IEnumerator  startCountDown ()
	{
		//If camera is Animating then waiting for 2 sec.
		if(GamePlay.agent.animateCamera==true)
			yield return  new WaitForSeconds (2.0f);
		//Otherwise decrease the value of interval.
		else 
			interval=.15f;
		//Iterating downwards from maxValue to zero.
		for  (int i=maxValue;i>=0;i--) 
		{
			// Wait for interval.
			yield return  new WaitForSeconds (interval);
			//if iteration is above zero
			if(i>0)
			{
				//Dispalys Red Colored corresponding Number.
				GetComponent<Gradient>().topColor=new Color32(192,0,0,255);
				GetComponent<Gradient>().bottomColor=new Color32(64,0,0,255);
				// With maxValue 3 the text shows 3, 2, 1 and then GO!, making maxValue+1 steps
				// that are each interval seconds apart.
				this.transform.GetComponent<Text> ().text = ""+i;
				//Playing Countdown sound for corresponding Number 
				if(SoundBase.Instance!=null)
				{
					SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.countdown);
				}
				
			}
			//otherwise displays "GO".
			else
			{
				//Dispalys Green Colored "GO".
				GetComponent<Gradient>().topColor=new Color32(0,192,0,255);
				GetComponent<Gradient>().bottomColor=new Color32(0,64,0,255);
				this.transform.GetComponent<Text> ().text = "GO!";
				StartCoroutine(TimeAtStartingNitro());
				//Playing GO sound.
				if(SoundBase.Instance!=null)
				{
					SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.goNow);
				}
				
				
			}
			
			// Each step snaps to zero and then grows back over a fifth of the interval, so every
			// number pops in again.
			transform.localScale = Vector3.zero;
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", actualScale,
			               "time", interval/5,
			               "easetype", iTween.EaseType.easeOutBack));
			
		}
		// raceStatus becomes 1 only after GO! has been shown, and the pause button ignores clicks
		// until then.
		GamePlay.agent.raceStatus=1;
		if(signal.GetComponent<MeshRenderer>().material)
			signal.GetComponent<MeshRenderer>().material.color=new Color(0,1,0,0.5f);
		
		
		yield return new WaitForSeconds(interval);
		//Animate  and Destroying UI Elements.
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.zero,
		               "time", interval/5,
		               "easetype", iTween.EaseType.easeInSine));
		// The signal lights are destroyed three intervals after the text begins shrinking, well
		// after its tween of a fifth of an interval has ended.
		yield return new WaitForSeconds(interval*3);
		Destroy (signal.gameObject);
	}
	
	
	IEnumerator TimeAtStartingNitro()
	{
		float startTime = Time.time;
		var endTime = 1; //one second
		// The loop runs for one second after GO!, then the end message is printed.
		while (Time.time < startTime+endTime)
		{
			print ("Time Counting : ");
			yield return null;
		}
		print ("Time Ended : " + Time.time);
	}
	
}
