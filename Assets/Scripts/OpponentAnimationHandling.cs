/*
 * Animates an opponent rider's legacy Animation component. Start sets up optional additive LEFT
 * and RIGHT lean clips and a looping RIDING clip, then plays STANDING after a random delay of up
 * to 4 seconds, so each opponent begins its idle at a different moment. Each frame, Update leans
 * the rider from the controller's bend value, sampled once the rider is past its bias point. It
 * plays RIDING at speed 1 while raceStatus is nonzero, and STANDING at 0.5 otherwise. playJump and
 * PlayStandingAnim let callers force a clip.
 */
using UnityEngine;
using System.Collections;

public class OpponentAnimationHandling : MonoBehaviour {
	
	private Animation anim;

	public bool ridingAnimation = true;
	public bool leftRightAnimation = false;

	private AnimationState leanLeft;
	private AnimationState leanRight;

	private float forwardSteer;
	private float inputSteer;

	private float duration;
	
	private float forwardAnimTime;
	private float backwardAnimTime;
	
	private float forwardAnimValue;
	private float backwardAnimValue;
	
	float animationSpeed;
	int dir;
	
	float initialAnimSpeed;
	float MAX_ANIMATION_SPEED;

	float accel;
	float timeAccel;

	private float inputHorizontal;
	// Use this for initialization
	IEnumerator Start () 
	{
		anim = GetComponent<Animation>();

		if (leftRightAnimation)
		{
			leanLeft = anim ["LEFT"];
			leanRight = anim ["RIGHT"];
			
			leanLeft.layer = 10;
			leanRight.layer = 10;

			leanLeft.blendMode = AnimationBlendMode.Additive;
			leanRight.blendMode = AnimationBlendMode.Additive;
			
			leanLeft.wrapMode = WrapMode.ClampForever;
			leanRight.wrapMode = WrapMode.ClampForever;

			leanRight.enabled = true;
			leanLeft.enabled = true;
			
			leanRight.weight = 1.0F;
			leanLeft.weight = 1.0F;
		}

		
		MAX_ANIMATION_SPEED = 1f;
		
		initialAnimSpeed	= 0.7f;
		accel				= 0.1f;
		timeAccel			= 4f;
		
		animationSpeed 			= initialAnimSpeed;						// initail Animation Speed
		anim["RIDING"].speed 	= initialAnimSpeed;
		anim["RIDING"].wrapMode = WrapMode.Loop;


		yield return new WaitForSeconds(Random.Range(0f, 4f));
		anim.Play("STANDING");
	}


	// Update is called once per frame
	void Update () 
	{

		if (leftRightAnimation)
		{
			// The bend value is sampled only while this rider's Z is beyond the bias value;
			// otherwise the last sampled value is kept. Magnitudes under 0.3 count as straight.
			if(transform.position.z > GamePlay.agent.controller._V_CW_Bias_Y)
			{
				inputHorizontal = -GamePlay.agent.controller._V_CW_Bend_Y;
			}

			if(inputHorizontal > -0.3f && inputHorizontal < 0.3f)
			{
				inputHorizontal = 0f;
			}

			// Eases at rate 2 and clamps to -1..1, so the lean times stay within the clip's range.
			inputSteer = Mathf.Lerp (inputSteer, inputHorizontal, 2*Time.deltaTime);
			if (inputSteer > 1)	inputSteer = 1;
			if(inputSteer < -1)	inputSteer = -1;


			leanLeft.normalizedTime = -inputSteer;
			leanRight.normalizedTime = inputSteer;
		}
		

		if(GamePlay.agent.raceStatus != 0)
		{
			// Cross-fades only when neither RIDING nor JUMP is playing, so a jump started by
			// playJump finishes first.
			if(!anim.IsPlaying("RIDING") && !anim.IsPlaying("JUMP"))
			{
				anim.CrossFade("RIDING");
			}
			anim["RIDING"].speed = 1;
		}
		else
		{
			if(!anim.IsPlaying("STANDING"))
			{
				anim.CrossFade("STANDING");
			}
			anim["STANDING"].speed = 0.5f;
		}
	}
	

	public void playJump()
	{
		anim.Play("JUMP");
	}
	
	public void PlayStandingAnim()
	{
		anim.Play("STANDING");
	}
}
