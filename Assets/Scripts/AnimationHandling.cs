/*
 * Drives the player rider's legacy Animation component each frame from shared game state read
 * through GamePlay.agent and GamePlay.player. Start can set up LEFT and RIGHT as additive lean
 * clips, and it makes RIDING loop. Update then eases a steer value toward horizontal input to
 * scrub those leans, and picks RIDING or STANDING from the pause flag, the race status and forward
 * speed. playJump starts JUMP, and Update leaves it alone because it cross-fades only when neither
 * RIDING nor JUMP is playing.
 */
using UnityEngine;

public class AnimationHandling : MonoBehaviour {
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

	/// <summary>
	/// Static handle set in Start to the most recently started instance.
	/// </summary>
	public static AnimationHandling agent;

	// Use this for initialization
	void Start () 
	{
		agent = this;

		anim = GetComponent<Animation>();
		if (leftRightAnimation)
		{
			// Layer 10 with additive blending at full weight adds the lean on top of whichever
			// base clip is playing, and ClampForever holds the end pose instead of stopping the
			// clip.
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
	}


	// Update is called once per frame
	void Update () 
	{

		if (leftRightAnimation)
		{
			// Input within ±0.15 counts as neutral. The lean eases toward the input at rate 4 and
			// relaxes back to zero at the faster rate 5.
			if(GamePlay.agent.inputHorizontal>0.15f || GamePlay.agent.inputHorizontal<-0.15f)
			{
				inputSteer = Mathf.Lerp (inputSteer, (GamePlay.agent.inputHorizontal), Time.deltaTime*4f);
			}
			else
			{
				inputSteer = Mathf.Lerp (inputSteer, (0f), Time.deltaTime*5f);
			}
			// Both clips are driven from one value with opposite signs, so steering right advances
			// RIGHT while LEFT gets a negative time, and steering left does the reverse.
			leanLeft.normalizedTime = -inputSteer;
			leanRight.normalizedTime = inputSteer;
		}

		// Moving animations run only while isPaused is 0 and raceStatus is nonzero; otherwise the
		// else branch idles on STANDING.
		if(GamePlay.agent.isPaused == 0 && GamePlay.agent.raceStatus != 0)
		{
			if(GamePlay.player.speed.z > 0  && anim["RIDING"].speed <= 1)
			{
				if(!anim.IsPlaying("RIDING") && !anim.IsPlaying("JUMP"))
				{
					anim.CrossFade("RIDING");
				}
				// Playback speed follows forward speed directly and is capped at 1. For example,
				// speed.z 0.6 plays RIDING at 0.6, while 3 is cut back to 1.
				anim["RIDING"].speed = GamePlay.player.speed.z;
				
				if(anim["RIDING"].speed > 1)
				{
					anim["RIDING"].speed = 1;
					return;
				}
			}
			else if (GamePlay.player.speed.z == 0)
			{
				// Exactly zero forward speed switches to STANDING, slowed to 0.45.
				if(!anim.IsPlaying("STANDING"))
				{
					anim.CrossFade("STANDING");
				}
				anim["STANDING"].speed = 0.45f;
				return;
			}
			else if(GamePlay.player.speed.z < 0)
			{
				if(!anim.IsPlaying("RIDING") && !anim.IsPlaying("JUMP"))
				{
					anim.CrossFade("RIDING");
				}
				// Negative speed plays RIDING backwards, with the speed floored at -1.
				anim["RIDING"].speed = GamePlay.player.speed.z;
				
				if(anim["RIDING"].speed < -1)
				{
					anim["RIDING"].speed = -1;
					return;
				}
			}
		}
		else 
		{
			anim["STANDING"].speed = 0.45f;
			
			if(!anim.IsPlaying("STANDING"))
			{
				anim.CrossFade("STANDING");
			}
		}
	}


	/// <summary>
	/// Plays JUMP at once and stops other clips on its layer. Update's cross-fade guards then leave
	/// it running.
	/// </summary>
	public void playJump()
	{
		anim.Play("JUMP");
	}

}
