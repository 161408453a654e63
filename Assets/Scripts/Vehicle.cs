/*
 * Tracks one racer's progress: distance starts at this object's z offset from the lap arch and
 * grows by speed.z per 60 fps frame, giving the lap, the distance within the lap, and the rank
 * line's position and colour. Passing the last lap marks the racer reached, records its time and,
 * in gameType 2, calls knockOutLastOne. Subclasses hook in through OnAwake, OnStart and OnUpdate;
 * OnUpdate runs even while paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class Vehicle : MonoBehaviour {

	public Transform wheelsParent;

	public int assignedIndex;

	public string name;

	//curved world speed
	public Vector3 speed;

	public float maxSpeed;
	public float acceleration;

	public float distance;
	public float yVel = 0;

	public int lap;
	public int rank ;

			public int  reached;



	public int isKnockedOut ;

	public Image rankLine;
	public Image rankDot;

		public float timeTaken;
	
	public float currDistance;

	[HideInInspector] public float speedBackUp;


	void Awake () {

	
	
		OnAwake ();
		
	
	
	
	}	
	void Start () {

		distance = -(GamePlay.agent.lapArch.position.z - transform.position.z);
		lap = 1;
						reached = 0;


		OnStart ();
	}
	

	void Update () {
	
		OnUpdate ();
		if(GamePlay.agent.isPaused == 1) return ;

		distance = distance + speed.z * Time.deltaTime * 60 ;
	
		// Uses the lap from the previous frame, since lap is recomputed below.
		currDistance = distance - GamePlay.agent.lapLength * (lap-1);

		if (rank > 0 && reached == 0)
						RankPalletsManager.agent.namesAsPerPositions [rank - 1] = name;


			if(wheelsParent)
			for(int i=0;i<wheelsParent.childCount;i++)
			{
					wheelsParent.GetChild(i).Rotate(speed.z * 30 * Time.deltaTime * 60 , 0,0);
			}

	
	


		// Example: lapLength 100 and distance 250 give lap 3; with totalLaps 3, finishing needs
		// lap 4, at distance 300.
		lap =1+ (int)(distance/GamePlay.agent.lapLength);

					// Maps lap progress 0 to 1 onto a y of -300 to 300.
					if (rankLine)
					rankLine.rectTransform.anchoredPosition = new Vector2 (5, -300 + 600 * (currDistance / GamePlay.agent.lapLength));

						if (lap > GamePlay.agent.totalLaps && reached == 0 && isKnockedOut == 0){

						reached = (int)Player.PlayerState.REACHED;
	
						print ("reached...");

					//if this is knockout
				if(GamePlay.agent.gameType == 2)
					GamePlay.agent.knockOutLastOne();

						timeTaken = GamePlay.agent.gameTime;
				
						RaceComplete.agent.setTimeLabel(rank, timeTaken);

						}

		if (rankLine) {
				switch (lap) {
				case 1:
						rankLine.color = Color.white;
						break;
				case 2:
						rankLine.color = Color.green;
						break;
				case 3:
						rankLine.color = Color.red;
						break;
				case 4:
						rankLine.color = Color.blue;
						break;
				case 5:
						rankLine.color = Color.magenta;
						break;
						
				}
				
				
		}
		
	}
		public virtual void OnUpdate()
		{

		}

		public virtual void OnStart()
		{

		}

		public virtual void OnAwake()
		{
		}

}
