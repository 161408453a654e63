using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's vehicle. The world scrolls past it (roads, opponents and pickups are placed from
/// its distance), so the car itself moves only in x, and in y while jumping. Speeds are units per
/// frame at 60 fps, like every Vehicle.
/// </summary>
public class Player : Vehicle
{
	/// <summary>
	/// Values of reached. GamePlay and the result screens compare reached with these numbers.
	/// </summary>
	public enum PlayerState
	{
		RACING = 0,
		REACHED = 1,
		ENDED = 2,
		KNOCKED_OUT = 3,
		WON = 4,
		TIME_UP = -4,
		BUSTED = -5
	}

	// 1 nitro burning, 2 view coming back, 3 normal (GamePlay zooms with the throttle only at 3).
	public static int isNitroOn;
	// -1 or 1 on touching the left or right rail; CrashedAlert moves it to -2 or 2, then 0.
	public static int sideHitFlag;
	// 1 on running into an opponent; CrashedAlert moves it to 2, then 0.
	public static int opponentHitFlag;

	// Once-only flag for the low warning: fuel here, "Time's up" in GamePlay's timed modes.
	[HideInInspector]
	public int fuelLowFlag;

	public Texture[] plrBodyTexture;
	public Renderer plrRenderer;
	public Renderer plrCapRenderer;

	// x per frame at top speed with full steering.
	public float steering = 0.3f;
	// Braking and rolling to a stop, as multiples of acceleration.
	public float brakeFactor = 4f;
	public float coastFactor = 1f;

	public float fullTank = 105f;
	public float fuelPerUnit = 0.01f;
	public float lowFuel = 20f;

	public float nitroDrain = 0.5f;
	public float nitroFOV = 60f;

	public float jumpSpeed = 0.35f;
	public float gravity = 0.01f;

	// How far the car is put back onto the road after touching a rail.
	public float railBounce = 1f;
	// Share of the other car's speed kept after running into it.
	public float hitSpeedShare = 0.6f;
	// Health a chase bump takes from the target.
	public float bumpDamage = 17f;

	private int textureIndex;
	private float groundY;
	private Collider myCollider;
	private IEnumerator widenView;
	private IEnumerator restoreView;

	public override void OnAwake()
	{
		GamePlay.player = this;
		name = PlayerPrefs.GetString("PlayerName");
		if (name == null || name.Length == 0)
		{
			name = "You";
		}
		isNitroOn = 3;
		// The hit flags are static, so a race left during the crash alert's grace time would
		// otherwise start the next one with them set.
		sideHitFlag = 0;
		opponentHitFlag = 0;
		fuelLowFlag = 0;
		speed = Vector3.zero;
		yVel = 0;
	}

	public override void OnStart()
	{
		groundY = transform.position.y;
		myCollider = GetComponent<Collider>();
		textureIndex = 0;
		setBodyTexture(plrBodyTexture[0]);
	}

	public override void OnUpdate()
	{
		// Nothing moves while paused, and the car stands still until the race starts.
		if (GamePlay.agent.isPaused == 1 || GamePlay.agent.raceStatus == 0)
		{
			return;
		}
		// In the timed modes GamePlay knocks the player out when the clock reaches 0.
		if ((GamePlay.agent.gameType == 3 || GamePlay.agent.gameType == 4) && isKnockedOut == 1 && reached == 0)
		{
			reached = (int)PlayerState.TIME_UP;
		}
		manageNitro();
		manageSpeed();
		manageSteering();
		manageJump();
		if (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2)
		{
			manageFuel();
		}
		if (GamePlay.agent.gameType == 2)
		{
			manageKnockOut();
		}
	}

	/// <summary>
	/// Throttle speeds up by acceleration toward maxSpeed (1.5 x with nitro), no throttle rolls to
	/// a stop, reverse brakes. A car that is out or without fuel only slows down.
	/// </summary>
	private void manageSpeed()
	{
		float dt = Time.deltaTime * 60f;
		bool canDrive = isKnockedOut == 0 && reached != (int)PlayerState.ENDED;
		bool nitroOn = canDrive && GamePlay.agent.nitro > 0f;
		float top = nitroOn ? maxSpeed * 1.5f : maxSpeed;
		float input = canDrive ? GamePlay.agent.inputVertical : -1f;
		if (nitroOn)
		{
			input = 1f;
		}
		if (input > 0f)
		{
			if (speed.z < top)
			{
				speed.z += acceleration * (nitroOn ? 3f : 1f) * input * dt;
				if (speed.z > top)
				{
					speed.z = top;
				}
			}
			else if (speed.z > top)
			{
				// Back down to top speed once the nitro is over.
				speed.z -= acceleration * 2f * dt;
				if (speed.z < top)
				{
					speed.z = top;
				}
			}
		}
		else
		{
			float slow = input < 0f ? acceleration * brakeFactor * -input : acceleration * coastFactor;
			speed.z -= slow * dt;
			if (speed.z < 0f)
			{
				speed.z = 0f;
			}
		}
	}

	/// <summary>
	/// Steers in x by inputHorizontal, scaled by the share of top speed, between GamePlay's minX
	/// and maxX. In rally and knock-out a rail touch is a crash; the car is put back on the road so
	/// one touch is one crash.
	/// </summary>
	private void manageSteering()
	{
		float share = speed.z / maxSpeed;
		float x = transform.position.x + GamePlay.agent.inputHorizontal * steering * share * Time.deltaTime * 60f;
		float minX = GamePlay.agent.minX;
		float maxX = GamePlay.agent.maxX;
		bool rails = (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2) && GamePlay.agent.raceStatus == 1 && reached == 0;
		if (x <= minX)
		{
			x = minX;
			if (rails && sideHitFlag == 0)
			{
				sideHitFlag = -1;
				x = minX + railBounce;
			}
		}
		if (x >= maxX)
		{
			x = maxX;
			if (rails && sideHitFlag == 0)
			{
				sideHitFlag = 1;
				x = maxX - railBounce;
			}
		}
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}

	/// <summary>
	/// Rises by yVel and falls back under gravity, as Opponent.manageJump does.
	/// </summary>
	private void manageJump()
	{
		if (yVel == 0f && transform.position.y <= groundY)
		{
			return;
		}
		float y = transform.position.y + yVel;
		if (y > groundY)
		{
			yVel -= gravity * Time.deltaTime * 60f;
		}
		else
		{
			y = groundY;
			yVel = 0f;
		}
		transform.position = new Vector3(transform.position.x, y, transform.position.z);
	}

	/// <summary>
	/// Fuel burns with distance; below lowFuel "Fuel Low" shows once, and an empty tank ends the run.
	/// </summary>
	private void manageFuel()
	{
		if (GamePlay.agent.raceStatus != 1 || reached != 0)
		{
			return;
		}
		GamePlay.agent.fuel -= speed.z * Time.deltaTime * 60f * fuelPerUnit;
		if (GamePlay.agent.fuel < lowFuel && fuelLowFlag == 0)
		{
			fuelLowFlag = 1;
			GamePlay.agent.popUpLabel.text = "Fuel Low";
			GamePlay.agent.popUpLabel.gameObject.SetActive(true);
			if (SoundBase.Instance != null)
			{
				SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.fuelLow);
			}
			StartCoroutine(hideFuelLow());
		}
		if (GamePlay.agent.fuel <= 0f)
		{
			GamePlay.agent.fuel = 0f;
			reached = (int)PlayerState.ENDED;
			print("Fuel ended.");
		}
	}

	private IEnumerator hideFuelLow()
	{
		yield return new WaitForSeconds(3f);
		if (GamePlay.agent.popUpLabel.text == "Fuel Low")
		{
			GamePlay.agent.popUpLabel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Nitro burns while GamePlay.agent.nitro lasts: the view widens (state 1), then comes back
	/// (state 2) and GamePlay's NitrusCamEffect sets state 3.
	/// </summary>
	private void manageNitro()
	{
		if (GamePlay.agent.nitro <= 0f)
		{
			return;
		}
		if (isNitroOn != 1)
		{
			isNitroOn = 1;
			if (restoreView != null)
			{
				GamePlay.agent.StopCoroutine(restoreView);
				restoreView = null;
			}
			widenView = GamePlay.agent.NitrusCamEffect(nitroFOV);
			GamePlay.agent.StartCoroutine(widenView);
		}
		GamePlay.agent.nitro -= nitroDrain * Time.deltaTime * 60f;
		if (GamePlay.agent.nitro <= 0f)
		{
			GamePlay.agent.nitro = 0f;
			isNitroOn = 2;
			if (widenView != null)
			{
				GamePlay.agent.StopCoroutine(widenView);
				widenView = null;
			}
			restoreView = GamePlay.agent.NitrusCamEffect(GamePlay.agent.initFOV, 3);
			GamePlay.agent.StartCoroutine(restoreView);
		}
	}

	/// <summary>
	/// Knock-out mode: after a checkpoint the last car is out, and here that car is the player while a rival is left.
	/// </summary>
	private void manageKnockOut()
	{
		if (GamePlay.agent.knockOutFlag == 1 && rank == GamePlay.agent.totalOpponents + 1 && GamePlay.agent.totalOpponents > 0 && isKnockedOut == 0 && reached == 0)
		{
			isKnockedOut = 1;
			reached = (int)PlayerState.KNOCKED_OUT;
			GamePlay.agent.knockOutFlag = 0;
			GamePlay.agent.popUpKOLabel();
		}
	}

	/// <summary>
	/// Leaves the ground only when on it, and plays the rider's jump.
	/// </summary>
	public void jump()
	{
		if (GamePlay.agent.isPaused == 1 || GamePlay.agent.raceStatus != 1)
		{
			return;
		}
		if (yVel != 0f || transform.position.y > groundY)
		{
			return;
		}
		yVel = jumpSpeed;
		AnimationHandling.agent.playJump();
	}

	/// <summary>
	/// Puts on the next of the body textures, wrapping after the last.
	/// </summary>
	public void changeTexture()
	{
		textureIndex = (textureIndex + 1) % plrBodyTexture.Length;
		setBodyTexture(plrBodyTexture[textureIndex]);
	}

	private void setBodyTexture(Texture tex)
	{
		plrRenderer.material.mainTexture = tex;
		plrCapRenderer.material.mainTexture = tex;
	}

	/// <summary>
	/// Stops the rider's animations; AnimationHandling starts them again while racing.
	/// </summary>
	public void OffAnimations()
	{
		AnimationHandling.agent.GetComponent<Animation>().Stop();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (GamePlay.agent.raceStatus != 1 || reached != 0)
		{
			return;
		}
		if (other.tag == "Coin")
		{
			GamePlay.agent.coinsCollected++;
			other.gameObject.SetActive(false);
			return;
		}
		if (other.tag == "Fuel")
		{
			GamePlay.agent.fuel = fullTank;
			if ((GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2) && fuelLowFlag == 1)
			{
				fuelLowFlag = 0;
				if (GamePlay.agent.popUpLabel.text == "Fuel Low")
				{
					GamePlay.agent.popUpLabel.gameObject.SetActive(false);
				}
			}
			other.gameObject.SetActive(false);
			return;
		}
		if (other.tag == "Nitro")
		{
			GamePlay.agent.nitroCount++;
			other.gameObject.SetActive(false);
			return;
		}
		// A checkpoint still on was not reached by any opponent before the player.
		if (other.tag == "Checkpoint")
		{
			if (other.enabled)
			{
				other.enabled = false;
				other.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = Color.green;
				GamePlay.agent.knockOutLastOne();
			}
			return;
		}
		Opponent opponent = other.transform.GetComponent<Opponent>();
		if (opponent != null && opponent.isKnockedOut == 0 && isKnockedOut == 0)
		{
			hitOpponent(opponent, other);
		}
	}

	private void hitOpponent(Opponent opponent, Collider other)
	{
		bool behind = transform.position.z < opponent.transform.position.z;
		if (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2)
		{
			if (opponentHitFlag == 0)
			{
				opponentHitFlag = 1;
			}
			if (behind)
			{
				speed.z = opponent.speed.z * hitSpeedShare;
			}
			return;
		}
		if (GamePlay.agent.winFlag == 1)
		{
			return;
		}
		if (GamePlay.agent.gameType == 3)
		{
			// Only the target loses health; any other car just slows the player.
			if (opponent.transform == GamePlay.agent.targetOpponent && opponent.health > 0f)
			{
				opponent.health -= bumpDamage;
				if (opponent.health <= 0f)
				{
					opponent.health = 0f;
					opponent.damageCar();
					rollAway(opponent);
					GamePlay.agent.StartCoroutine(GamePlay.agent.focusDamagedOpponent());
					return;
				}
			}
			if (behind)
			{
				speed.z = opponent.speed.z * 0.8f;
			}
			return;
		}
		if (GamePlay.agent.gameType == 4)
		{
			RollOn rollOn = opponent.GetComponent<RollOn>();
			if (rollOn.rollFlag)
			{
				return;
			}
			if (isSideHit(other))
			{
				OppTextureManager texture = opponent.GetComponent<OppTextureManager>();
				if (texture.number == GamePlay.agent.targetColor)
				{
					opponent.damageCar();
					opponent.body.GetComponent<MeshRenderer>().material = opponent.blackMaterial;
					rollAway(opponent);
					GamePlay.agent.totalDestroyed++;
					GamePlay.agent.StartCoroutine(GamePlay.agent.showSmashedPopUp());
				}
				else
				{
					GamePlay.agent.StartCoroutine(GamePlay.agent.showWrongSmashedPopUp());
				}
			}
			else if (behind)
			{
				// Running into a car's back is busted.
				isKnockedOut = 1;
				reached = (int)PlayerState.BUSTED;
				GamePlay.agent.StartCoroutine(GamePlay.agent.showSmashedPopUp());
			}
		}
	}

	/// <summary>
	/// At first contact the shallower overlap tells the side: less overlap across than along the
	/// road means the cars met side by side.
	/// </summary>
	private bool isSideHit(Collider other)
	{
		Bounds a = myCollider.bounds;
		Bounds b = other.bounds;
		float overlapX = Mathf.Min(a.max.x, b.max.x) - Mathf.Max(a.min.x, b.min.x);
		float overlapZ = Mathf.Min(a.max.z, b.max.z) - Mathf.Max(a.min.z, b.min.z);
		return overlapX < overlapZ;
	}

	/// <summary>
	/// Rolls the car away from the player's side.
	/// </summary>
	private void rollAway(Opponent opponent)
	{
		RollOn rollOn = opponent.GetComponent<RollOn>();
		if (transform.position.x < opponent.transform.position.x)
		{
			rollOn.rollRight();
		}
		else
		{
			rollOn.rollLeft();
		}
	}
}
