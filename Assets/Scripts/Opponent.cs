/*
 * Runs one AI racer each frame. OnStart picks a rider texture, sets up health, pointer and rank
 * label by game type, and resets the nitro statics. OnUpdate draws the label and maps lap distance
 * to a z offset from the player. While the race runs it adjusts speed, jumps and lane changes,
 * then runs the per-game-type routines. In game types 1 to 3, speed is pulled toward the player's
 * distance. The nitro flags are static, so all opponents share one start boost, and the first one
 * to pass its maxSpeed while it is on ends it for all.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Opponent : Vehicle
{
	/// <summary>
	/// Frame counter used by both manageTimer and manageFastTimer, and reset by whichever fires.
	/// </summary>
	private int timerDelay;
	private float respectiveDistance;
	public Transform body;
	public Transform center;
	public Transform shadow;
	public Transform positionLabelBg;
	public TextMesh positionLabel;
	private Vector3 labelOriginalScale;
	public Transform dashEffectPrefab;
	/// <summary>
	/// Lateral goal of the current lane change; 0 means none is pending, and the timer functions
	/// only pick a new one then.
	/// </summary>
	public float targetX;
	public float distanceFromPlayer;
	public float health;
	public Transform pointer;
	public Transform healthBar;
	[HideInInspector]
	public int type;
	public Transform crashEffect;
	public Material blackMaterial;
	public Material actualMaterial;
	private int verFlag;
	/// <summary>
	/// Step of the rollInAir chain: 1 to 4 choose the arc and 5 ends it.
	/// </summary>
	private int rollFlag;
	/// <summary>
	/// 0 idle, 1 chasing the player, 2 chase time over; set by manageChasing and stopChasing and
	/// read by manageSpeed.
	/// </summary>
	private int chaseFlag;
	private Vector3 pointerScale;
	private Transform smokeEffect;
	private RollOn rollOn;
	private float nitro;
	private float startSpeed;
	[HideInInspector]
	public float actualHealth;
	[HideInInspector]
	public float triggerFlag;
	

	public Texture[] plrBodyTexture;

	public Renderer plrRenderer;
	public Renderer plrCapRenderer;

	/// <summary>
	/// OnStart of every opponent resets these and re-arms isNitroAtStart, so the boost state is
	/// common to the whole field.
	/// </summary>
	public static bool isNitroAtStart;
	public static bool nitroFlag;
	public static int isNitroOn;
	public override void OnStart()
	{
		// Body and cap share one random index so they match.
		int rand = UnityEngine.Random.Range(0, plrBodyTexture.Length);
		plrRenderer.material.mainTexture = plrBodyTexture[rand];
		plrCapRenderer.material.mainTexture = plrBodyTexture[rand];
		// Game type 3 keeps the health set on the component; other types start at 100.
		if (GamePlay.agent.gameType != 3)
		{
			health = 100f;
		}
		actualHealth = health;
		pointerScale = pointer.localScale;
		if (GamePlay.agent.gameType != 3)
		{
			healthBar.parent.gameObject.SetActive(false);
			pointer.gameObject.SetActive(false);
		}
		if (transform.GetComponent<RollOn>() != null)
		{
			rollOn = transform.GetComponent<RollOn>();
		}
		labelOriginalScale = positionLabel.transform.localScale;
		// The rank label is shown only when the saved GameType is 1.
		if (PlayerPrefs.GetInt("GameType") != 1)
		{
			positionLabel.gameObject.SetActive(false);
			positionLabel.gameObject.SetActive(false);
		}

		isNitroAtStart = false;
		nitroFlag = false;
		isNitroOn = 3;

		AssignNitroAtStart();
	}

	public override void OnUpdate()
	{
		// While paused the opponent only plays its standing animation and does not move.
		if (GamePlay.agent.isPaused == 1)
		{
			body.GetComponent<OpponentAnimationHandling>().PlayStandingAnim();
			return;
		}
		// rollOn is assigned only when the component exists; in game type 4 a rolling opponent
		// skips its whole update.
		if (GamePlay.agent.gameType == 4 && rollOn.rollFlag)
		{
			return;
		}
		// 1, 21 and 31 get "st", and likewise for "nd" and "rd"; everything else, including 11 to
		// 13, gets "th", so rank 22 reads "22nd. name".
		string suffix = "th";
		if (rank == 1 || rank == 21 || rank == 31)
		{
			suffix = "st";
		}
		if (rank == 2 || rank == 22 || rank == 32)
		{
			suffix = "nd";
		}
		if (rank == 3 || rank == 23 || rank == 33)
		{
			suffix = "rd";
		}
		positionLabel.text = rank + suffix + ". " + name;
		// The background width grows with label length in steps; a 13-character label gets 0.65.
		float bgWidth = 1f;
		if (positionLabel.text.Length <= 7)
		{
			bgWidth = 0.5f;
		}
		else if (positionLabel.text.Length <= 10)
		{
			bgWidth = 0.5f;
		}
		else if (positionLabel.text.Length <= 12)
		{
			bgWidth = 0.6f;
		}
		else if (positionLabel.text.Length <= 14)
		{
			bgWidth = 0.65f;
		}
		else if (positionLabel.text.Length <= 16)
		{
			bgWidth = 0.8f;
		}
		else if (positionLabel.text.Length <= 18)
		{
			bgWidth = 0.85f;
		}
		else if (positionLabel.text.Length <= 20)
		{
			bgWidth = 1f;
		}
		else
		{
			bgWidth = 1.1f;
		}
		positionLabelBg.localScale = new Vector3(bgWidth, positionLabelBg.localScale.y, positionLabelBg.localScale.z);
		// One tenth of the distance to the player, clamped to 1 to 10, so a rival 40 units away
		// scales by 4.
		float labelScale = Vector3.Distance(transform.position, GamePlay.player.transform.position) * 0.1f;
		if (labelScale < 1f)
		{
			labelScale = 1f;
		}
		if (labelScale > 10f)
		{
			labelScale = 10f;
		}
		// labelScale is at most 10, so labelScale times 0.65 stays below the 7.5 floor and the
		// label sits at height 7.5.
		float labelHeight = labelScale * 0.65f;
		if (labelHeight < 7.5f)
		{
			labelHeight = 7.5f;
		}
		// The label is kept only for the three ranks just ahead of the player and while less than
		// 50 ahead; with the player 6th, ranks 3 to 5 show.
		if (rank > GamePlay.player.rank - 1 || rank < GamePlay.player.rank - 3 || !(transform.position.z < 50f))
		{
			labelScale = 0f;
		}
		// Lerp eases the size, so a hidden label shrinks away instead of vanishing.
		positionLabel.transform.localScale = Vector3.Lerp(positionLabel.transform.localScale, labelOriginalScale * labelScale, Time.deltaTime * 5f);
		positionLabel.transform.position = new Vector3(positionLabel.transform.position.x, labelHeight, positionLabel.transform.position.z);
		// On the ground but outside the lane limits, x is nudged 0.05 back toward the track each
		// frame.
		if (transform.position.y == 0f)
		{
			if (transform.position.x > GamePlay.agent.maxX)
			{
				transform.position = new Vector3(transform.position.x - 0.05f, transform.position.y, transform.position.z + speed.z - GamePlay.player.speed.z);
			}
			if (transform.position.x < GamePlay.agent.minX)
			{
				transform.position = new Vector3(transform.position.x + 0.05f, transform.position.y, transform.position.z + speed.z - GamePlay.player.speed.z);
			}
		}
		// Near the lap seam, z is taken from the arch. With lapLength 2000 and currDistance 1850,
		// remaining is 150 and z is arch.z minus 150; at currDistance 100, z is arch.z plus 100.
		if (GamePlay.agent.lapArch.position.z < 300f && GamePlay.agent.lapArch.position.z > 0f && whetherOnBorder())
		{
			float lapRemaining = GamePlay.agent.lapLength - currDistance;
			if (lapRemaining < 300f)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, GamePlay.agent.lapArch.position.z - (GamePlay.agent.lapLength - currDistance));
			}
			if (lapRemaining > GamePlay.agent.lapLength - 300f)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, GamePlay.agent.lapArch.position.z + currDistance);
			}
		}
		else
		{
			// Elsewhere z is the lap-distance gap to the player.
			transform.position = new Vector3(transform.position.x, transform.position.y, currDistance - GamePlay.player.currDistance);
		}
		// Speed, jumps and lane changes run only once raceStatus is nonzero.
		if (GamePlay.agent.raceStatus != 0)
		{
			manageSpeed();
			manageJump();
			if (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2 )
			{
				manageTimer();
			}
			// Moves by speed.x toward targetX; passing it clears both, which frees the opponent
			// for the next lane change.
			if (speed.x > 0f && transform.position.x < targetX)
			{
				transform.position = new Vector3(transform.position.x + speed.x, transform.position.y, transform.position.z);
				if (transform.position.x > targetX)
				{
					targetX = 0f;
					speed.x = 0f;
				}
			}
			if (speed.x < 0f && transform.position.x > targetX)
			{
				transform.position = new Vector3(transform.position.x + speed.x, transform.position.y, transform.position.z);
				if (transform.position.x < targetX)
				{
					targetX = 0f;
					speed.x = 0f;
				}
			}
		}
		if (GamePlay.agent.gameType == 3)
		{
			manageHPType();
			manageFastTimer();
		}
		if (GamePlay.agent.gameType == 4)
		{
			manageSCType();
			manageFastTimer();
		}
		// Chasing is checked every unpaused frame, even before the race starts.
		manageChasing();
	}

	/// <summary>
	/// Arms the shared start boost; the nitro amount depends on game type, and type 4 sets none
	/// here.
	/// </summary>
	private void AssignNitroAtStart()
	{
		isNitroAtStart = true;
		if (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2 )
		{
			nitro = 120f; 
		}

		if (GamePlay.agent.gameType == 3) 
		{
			nitro = 25f;
		}
	}

	
	
	private void manageChasing()
	{
		float leadOverPlayer = transform.position.z - GamePlay.player.transform.position.z;
		// In the top 8, directly ahead of the player, not yet chasing and at most 20 ahead, it
		// starts a 10-second chase.
		if (rank <= 8 && rank == GamePlay.player.rank - 1 && chaseFlag == 0 && leadOverPlayer <= 20f)
		{
			chaseFlag = 1;
			StartCoroutine(stopChasing());
		}
		// Falling more than 10 behind the player resets chasing so it can trigger again.
		if (transform.position.z < GamePlay.player.transform.position.z - 10f)
		{
			chaseFlag = 0;
		}
	}

	private IEnumerator stopChasing()
	{
		yield return new WaitForSeconds(10f);
		// 2 ends the speed matching in manageSpeed and leaves acceleration as it is.
		chaseFlag = 2;
	}

	/// <summary>
	/// Casts three 30-unit rays forward at height 1, from the centre and about one collider width
	/// to each side, to dodge another opponent ahead.
	/// </summary>
	private void manageTrafficCollision()
	{
		Vector3 position = transform.position;
		Vector3 origin = new Vector3(position.x, position.y + 1f, position.z);
		Vector3 rightOrigin = new Vector3(position.x + GetComponent<Collider>().bounds.size.x - 0.05f, position.y + 1f, position.z);
		Vector3 leftOrigin = new Vector3(position.x - GetComponent<Collider>().bounds.size.x + 0.05f, position.y + 1f, position.z);
		Vector3 direction = transform.TransformDirection(Vector3.forward);
		float maxDistance = 30f;
		// The rays are short-circuited, so hitInfo comes from the first ray that hits.
		if (Physics.Raycast(origin, direction, out RaycastHit hitInfo, maxDistance) || Physics.Raycast(rightOrigin, direction, out hitInfo, maxDistance) || Physics.Raycast(leftOrigin, direction, out hitInfo, maxDistance))
		{
			Opponent opponentAhead = hitInfo.transform.GetComponent<Opponent>();
			if (opponentAhead != null)
			{
				// Steers to a point 3 units past the blocker on this opponent's own side; at equal
				// x it does not steer.
				if (transform.position.x < opponentAhead.transform.position.x)
				{
					targetX = opponentAhead.transform.position.x - 3f;
					speed.x = -0.1f;
				}
				if (transform.position.x > opponentAhead.transform.position.x)
				{
					targetX = opponentAhead.transform.position.x + 3f;
					speed.x = 0.1f;
				}
			}
		}
	}

	/// <summary>
	/// Wrecks the car: parents crash smoke to it, disables its collider, hides the bar and pointer
	/// and turns its rank dot small and black; manageSCType undoes this on respawn.
	/// </summary>
	public void damageCar()
	{
		smokeEffect = UnityEngine.Object.Instantiate(crashEffect, new Vector3(transform.position.x, 1f, transform.position.z + 1f), Quaternion.identity) as Transform;
		healthBar.parent.gameObject.SetActive(false);
		smokeEffect.parent = transform;
		transform.GetComponent<BoxCollider>().enabled = false;
		pointer.gameObject.SetActive(false);
		rankDot.color = Color.black;
		rankDot.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
	}

	/// <summary>
	/// Each call tweens for 0.5 s with +1 x and +3 z and a rise of 2, 0.5, -0.5 or -2 by step, then
	/// iTween calls it again until rollFlag reaches 5.
	/// </summary>
	private void rollInAir()
	{
		if (rollFlag == 5)
		{
			return;
		}
		Vector3 targetPosition = Vector3.zero;
		if (rollFlag == 1)
		{
			targetPosition = transform.position + new Vector3(1f, 2f, 3f);
		}
		if (rollFlag == 2)
		{
			targetPosition = transform.position + new Vector3(1f, 0.5f, 3f);
		}
		if (rollFlag == 3)
		{
			targetPosition = transform.position + new Vector3(1f, -0.5f, 3f);
		}
		if (rollFlag == 4)
		{
			targetPosition = transform.position + new Vector3(1f, -2f, 3f);
		}
		iTween.MoveTo(gameObject, iTween.Hash("position", targetPosition, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "rollInAir", "oncompletetarget", gameObject));
		rollFlag++;
	}

	private void manageHPType()
	{
		if (GamePlay.agent.raceStatus != 0)
		{
			// Width is the health fraction, so 40 of 100 gives 0.4.
			healthBar.localScale = new Vector3(1f * health / actualHealth, healthBar.localScale.y, healthBar.localScale.z);
		}
		// With no health left, it brakes at ten times acceleration down to 0.
		if (health <= 0f && speed.z > 0f)
		{
			speed.z -= acceleration * 10f;
			if (speed.z < 0f)
			{
				speed.z = 0f;
			}
		}
		// A type-1 opponent more than 15 behind, away from the seam, respawns at a random x 600 to
		// 1399 ahead on the player's lap.
		if (type == 1 && transform.position.z < -15f && !whetherOnBorder())
		{
			transform.position = new Vector3(UnityEngine.Random.Range(GamePlay.agent.minX, GamePlay.agent.maxX), transform.position.y, transform.position.z);
			lap = GamePlay.player.lap;
			int aheadBy = 600 + UnityEngine.Random.Range(0, 800);
			currDistance = GamePlay.player.currDistance + aheadBy;
			distance = GamePlay.player.distance + aheadBy;
		}
		// Pointer size is the z gap over 70, clamped 1 to 4, so 210 away gives 3; it also spins 3
		// degrees a frame.
		float pointerSize = (transform.position.z - GamePlay.agent.transform.position.z) / 70f;
		if (pointerSize < 0f)
		{
			pointerSize = -pointerSize;
		}
		if (pointerSize < 1f)
		{
			pointerSize = 1f;
		}
		if (pointerSize > 4f)
		{
			pointerSize = 4f;
		}
		pointer.localScale = pointerScale * pointerSize;
		pointer.Rotate(0f, 3f, 0f);
		if (type != 1)
		{
			manageTrafficCollision();
		}
	}

	/// <summary>
	/// A type-0 opponent more than 50 behind respawns 400 to 1199 ahead, upright, with its
	/// material, texture, collider and visibility restored and its smoke removed.
	/// </summary>
	private void manageSCType()
	{
		if (type == 0 && transform.position.z < -50f && !whetherOnBorder())
		{
			transform.position = new Vector3(UnityEngine.Random.Range(GamePlay.agent.minX, GamePlay.agent.maxX), 0f, transform.position.z);
			lap = GamePlay.player.lap;
			int aheadBy = 400 + UnityEngine.Random.Range(0, 800);
			currDistance = GamePlay.player.currDistance + aheadBy;
			distance = GamePlay.player.distance + aheadBy;
			center.eulerAngles = Vector3.zero;
			body.GetComponent<MeshRenderer>().material = actualMaterial;
			transform.GetComponent<OppTextureManager>().setRandomTexture();
			transform.GetComponent<BoxCollider>().enabled = true;
			showVehicle();
			if (smokeEffect != null)
			{
				UnityEngine.Object.Destroy(smokeEffect.gameObject);
			}
		}
	}

	public void hideVehicle()
	{
		center.gameObject.SetActive(false);
		shadow.gameObject.SetActive(false);
		if (smokeEffect != null)
		{
			UnityEngine.Object.Destroy(smokeEffect.gameObject);
		}
	}

	public void showVehicle()
	{
		center.gameObject.SetActive(true);
		shadow.gameObject.SetActive(true);
	}

	/// <summary>
	/// True within 300 of either lap end; with lapLength 2000, below 300 or above 1700.
	/// </summary>
	private bool whetherOnBorder()
	{
		float lapRemaining = GamePlay.agent.lapLength - currDistance;
		if (lapRemaining > GamePlay.agent.lapLength - 300f || lapRemaining < 300f)
		{
			return true;
		}
		return false;
	}

	private void manageSpeed()
	{
		// Positive when this opponent is less than 10 ahead of the player or behind, negative when
		// further ahead.
		distanceFromPlayer = GamePlay.player.distance + 10f - distance;
		float targetSpeed = maxSpeed;
		// While the shared boost is armed, speed climbs at six times acceleration, up to 1.5 times
		// maxSpeed and never past 5.5.
		if (GamePlay.agent.raceStatus == 1 && isNitroAtStart)
		{
			isNitroOn = 1;
			if (!nitroFlag)
			{
				nitroFlag = true;
			}
			// The flags are shared, so every rival keeps its own speed for the restore below.
			startSpeed = maxSpeed;
			if (speed.z < maxSpeed * 1.5f)
			{
				speed.z += acceleration * 6f;
				if (speed.z > 5.5f)
				{
					speed.z = 5.5f;
				}
			}
			nitro -= 0.2f;
		}
		// Passing maxSpeed decelerates; if the boost was on, it ends for every opponent and this
		// one snaps back to its saved speed.
		if (speed.z > maxSpeed)		
		{
			speed.z -= acceleration * 10f;
			isNitroOn = 2;
			if (nitroFlag)
			{
				print("Opp Nitrus Power Off.");
				nitroFlag = false;
				isNitroAtStart = false;
				maxSpeed = startSpeed;
				speed.z = startSpeed;
			}

		}
		// Rubber band: with maxSpeed 2, a gap of 30 gives a target of 2.6 and a gap of -60 gives
		// 0.8, raised to the 1.0 floor below.
		if (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2)
		{
			if (distanceFromPlayer < 0f)
			{
				targetSpeed = maxSpeed - maxSpeed * (-distanceFromPlayer / 100f) * 1f;
			}
			if (distanceFromPlayer > 0f)
			{
				targetSpeed = maxSpeed + maxSpeed * (distanceFromPlayer / 100f) * 1f;
			}

		}
		else if (GamePlay.agent.gameType == 3)
		{
			// Game type 3 uses a tenth of the pull and also shifts z 0.1 toward the player for
			// this frame.
			if (distanceFromPlayer < 0f)
			{
				targetSpeed = maxSpeed - maxSpeed * (-distanceFromPlayer / 100f) * 0.1f;
				transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
			}
			if (distanceFromPlayer > 0f)
			{
				targetSpeed = maxSpeed + maxSpeed * (distanceFromPlayer / 100f) * 0.1f;
				transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.1f);
			}
		}
		if (targetSpeed < maxSpeed * 0.5f)
		{
			targetSpeed = maxSpeed * 0.5f;
		}
		if (isKnockedOut == 1)
		{
			targetSpeed = 0f;
		}
		// While chasing, it matches the player's speed with acceleration at 3% of it; when idle,
		// acceleration is 0.3% of maxSpeed.
		if (chaseFlag == 1 && maxSpeed < targetSpeed)
		{
			targetSpeed = GamePlay.player.speed.z * 1f;
			acceleration = targetSpeed * 0.03f;
		}
		if (chaseFlag == 0)
		{
			acceleration = maxSpeed * 0.003f;
		}
		if (speed.z < targetSpeed && health > 0f)
		{
			// Far below target, it accelerates three times as fast.
			if (speed.z < targetSpeed * 0.3f)
			{
				speed.z += acceleration * 3f;
			}
			else
			{
				speed.z += acceleration;
			}
			if (speed.z > targetSpeed)
			{
				speed.z = targetSpeed;
			}
		}
		if (speed.z > targetSpeed)
		{
			speed.z -= acceleration * 3f;
			if (speed.z < targetSpeed)
			{
				speed.z = targetSpeed;
			}
		}
		// After a win in game type 4, rivals ahead hold the player's maxSpeed.
		if (GamePlay.agent.gameType == 4 && GamePlay.agent.winFlag == 1 && transform.position.z > GamePlay.player.transform.position.z)
		{
			speed.z = GamePlay.player.maxSpeed;
		}
		// The last-placed opponent is knocked out once per flag: its dot fades, it detaches, the
		// count drops and the flag clears so no second opponent goes out.
		if (GamePlay.agent.knockOutFlag == 1 && rank == GamePlay.agent.totalOpponents + 1)
		{
			rankDot.gameObject.AddComponent<UIFadeOut>().shouldScale = true;
			isKnockedOut = 1;
			transform.parent = null;
			GamePlay.agent.totalOpponents--;
			GamePlay.agent.knockOutFlag = 0;
			GamePlay.agent.popUpKOLabel();
		}
	}

	private void manageJump()
	{
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		Vector3 position = transform.position;
		Vector3 origin = new Vector3(position.x, position.y + 1f, position.z);
		// A hurdle within 20 ahead starts a jump only from the ground, where yVel is 0.
		if (Physics.Raycast(origin, forward, out RaycastHit hitInfo, 20f) && hitInfo.transform.tag == "Hurdle" && yVel == 0f)
		{
			yVel = 0.35f;
			body.GetComponent<OpponentAnimationHandling>().playJump();
		}
		transform.position = new Vector3(transform.position.x, transform.position.y + yVel, transform.position.z);
		if (transform.position.y > 0f)
		{
			// Gravity of 0.01 per 1/60 s; landing clamps y to 0 and stops the fall.
			yVel -= 0.01f * Time.deltaTime * 60f;
		}
		else if (yVel != 0f)
		{
			yVel = 0f;
			transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
		}
	}

	private void manageTimer()
	{
		timerDelay++;
		// Fires every 201 frames.
		if (timerDelay > 200)
		{
			timerDelay = 0;
			timerFunction();
		}
	}

	private void timerFunction()
	{
		// Needs the opponent 5 to 85 ahead of the player, past distance 100, with no lane change
		// pending; it moves toward the opposite side of the track at a random slow speed.
		if (transform.position.z > 5f && transform.position.z < 85f && distance > 100f && targetX == 0f)
		{
			if (transform.position.x > 0f)
			{
				targetX = UnityEngine.Random.Range(GamePlay.agent.minX, transform.position.x);
				speed.x = UnityEngine.Random.Range(-0.01f, -0.03f);
			}
			if (transform.position.x < 0f)
			{
				targetX = UnityEngine.Random.Range(transform.position.x, GamePlay.agent.maxX);
				speed.x = UnityEngine.Random.Range(0.01f, 0.03f);
			}
		}
	}

	private void manageFastTimer()
	{
		timerDelay++;
		// Fires every 151 frames with a wider z window and faster lateral speeds.
		if (timerDelay > 150)
		{
			timerDelay = 0;
			fastTimerFunction();
		}
	}

	private void fastTimerFunction()
	{
		if (transform.position.z > -500f && transform.position.z < 150f && distance > 100f && targetX == 0f)
		{
			// Uses >=, so an opponent at x 0 heads left.
			if (transform.position.x >= 0f)
			{
				targetX = UnityEngine.Random.Range(GamePlay.agent.minX, transform.position.x);
				speed.x = UnityEngine.Random.Range(-0.08f, -0.05f);
			}
			if (transform.position.x < 0f)
			{
				targetX = UnityEngine.Random.Range(transform.position.x, GamePlay.agent.maxX);
				speed.x = UnityEngine.Random.Range(0.05f, 0.08f);
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		Opponent otherOpponent = other.transform.GetComponent<Opponent>();
		// Running into an opponent ahead shows a dash effect at the front and drops to a share of
		// that opponent's speed.
		if (otherOpponent != null && transform.position.z < otherOpponent.transform.position.z)
		{
			Transform dashEffect = UnityEngine.Object.Instantiate(dashEffectPrefab, new Vector3(transform.position.x, 1f, transform.position.z + GetComponent<Collider>().bounds.size.z / 2f), Quaternion.identity) as Transform;
			dashEffect.parent = transform;
			if (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2 || GamePlay.agent.gameType == 4)
			{
				speed.z = otherOpponent.speed.z * 0.6f;
			}
			if (GamePlay.agent.gameType == 3)
			{
				speed.z = otherOpponent.speed.z * 0.8f;
			}
		}
		// A checkpoint ahead of the player triggers once: its collider is disabled and it turns
		// green before the last-place knockout.
		if (other.tag == "Checkpoint" && other.transform.position.z > 0f)
		{
			other.transform.GetComponent<BoxCollider>().enabled = false;
			other.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = Color.green;
			GamePlay.agent.knockOutLastOne();
		}
	}
}
