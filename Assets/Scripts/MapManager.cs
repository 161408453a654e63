/*
 * Draws a minimap of a looping track, whose shape is the chain of UI waypoints under
 * waypointsParent, and feeds upcoming bend geometry to GamePlay. Awake clamps inspector settings.
 * Start measures the closed loop's length in map units and hides the waypoint markers. Each frame,
 * setVehiclesOnMap turns every racer's currDistance into a fraction of GamePlay's lapLength, finds
 * the waypoint segment holding that fraction of the map length and places the racer's dot there;
 * it also rotates the player arrow and highlights the opponent ranked just ahead. loadNextBend
 * steps through the waypoints in groups of four, computes the bend's angle and its start and end
 * in world distance, and hands them to GamePlay.setBend.
 */
using UnityEngine;
using System.Collections;

public class MapManager : MonoBehaviour {



	/// <summary>
	/// Per-level inspector settings. Awake raises laps and smashCount to at least 1 and trackLength
	/// to at least 4000.
	/// </summary>
	public int trackLength, levelPlayerSpeed, laps, smashCount, smashColor;
	public RectTransform waypointsParent;
	public RectTransform playerPoint;
	/// <summary>
	/// Twin of playerPoint that gets the same position but an unsmoothed rotation without the map's
	/// own spin. It is the pivot for judging which side a bend lies on.
	/// </summary>
	public RectTransform playerPointDummy;
	public float currentPathPercent;
	
	public RectTransform bendStartPoint;
	public RectTransform bendEndPoint;
	public float bendAngle;

	public Transform[] coinSets;

	public int themeNumber;

	public float maxX, minX;

	/// <summary>
	/// Waypoint index where the current bend starts; 0 means no bend has been loaded yet.
	/// </summary>
	int bendStartIndex;
	
	float coveredDistance;
	float totalDistance;

	/// <summary>
	/// Lap counter for the bend sequence. It starts at 1, rises each time bendStartIndex wraps, and
	/// offsets bend distances by whole laps.
	/// </summary>
	int dummyLap;

	public static MapManager agent;

	public int policeModeTotalOpponents;

	void Awake()
	{
		agent = this;

		if(laps<1)
			laps = 1;

		if(smashCount<=0)
		{
			smashCount = 1;
		}
		// Zero means pick a color at random. Integer Random.Range excludes its upper bound, so
		// this gives 1 to 5.
		if(smashColor ==0) 
		{
			smashColor = Random.Range(1, 6);
		}
		
		// Clamps the opponent count into 1 to 5.
		if(policeModeTotalOpponents<=0)
		{
			policeModeTotalOpponents = 1;
		}
		if(policeModeTotalOpponents>=5)
		{
			policeModeTotalOpponents = 5;
		}

		if(trackLength<4000)
			trackLength = 4000;
	}

	// Use this for initialization
	void Start () 
	{
		totalDistance = 0;
		dummyLap = 1;
		// Includes the segment from the last waypoint back to the first, so totalDistance is the
		// closed loop's perimeter; a square of side 100 gives 400.
		for(int i=0; i<waypointsParent.childCount; i++)
		{
			int nextIndex = i+1;
			if(nextIndex==waypointsParent.childCount)
			{
				nextIndex = 0;
			}
			
			RectTransform currentPathPoint 	= waypointsParent.GetChild(i) as RectTransform;
			RectTransform nextPathPoint 	= waypointsParent.GetChild(nextIndex) as RectTransform;
			
			totalDistance += Vector2.Distance(currentPathPoint.anchoredPosition, nextPathPoint.anchoredPosition);



			// The waypoints serve as invisible path data. Only the first stays shown as a marker,
			// and it is hidden as well when gameType is 3.
			if(i!=0)
			{
				waypointsParent.GetChild(i).gameObject.SetActive(false);
			}
		}

		RectTransform mapPanel = transform.GetComponent<RectTransform>();



		if(GamePlay.agent.gameType == 3)
		{
			waypointsParent.GetChild(0).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Delays loadNextBend by 1.5 seconds.
	/// </summary>
	IEnumerator loadAfterDelay()
	{
		yield return new WaitForSeconds(1.5f);
		loadNextBend();
	}

	public void loadNextBend()
	{
		// The first call starts at waypoint 1, and later calls advance by 4. With 12 waypoints,
		// bends begin at 1, 5 and 9; the next step, to 13, wraps to 1 and counts another lap.
		if(bendStartIndex == 0)
		{
			bendStartIndex = 1;
		}
		else
		{
			bendStartIndex+=4;
			
			if(bendStartIndex>=waypointsParent.childCount)
			{
				bendStartIndex = 1;
				dummyLap ++;
			}
		}
		
		// A bend spans four waypoints, from start to start+3, wrapping past the end. With 12
		// waypoints, a start of 9 ends at 0.
		int bendEndIndex = bendStartIndex+3;
		if(bendEndIndex>=waypointsParent.childCount)
		{
			bendEndIndex-=waypointsParent.childCount;
		}
		
		bendStartPoint 	= waypointsParent.GetChild(bendStartIndex) as RectTransform;
		bendEndPoint 	= waypointsParent.GetChild(bendEndIndex) as RectTransform;
		
		// Atan of the slope yields only -90 to 90 degrees, and a vertical chord divides by zero,
		// giving ±90. The sign is then corrected from the side the bend end lies on relative to
		// the dummy arrow and from the chord's quadrant.
		float tmpBendAngle = Mathf.Atan((bendEndPoint.anchoredPosition.y - bendStartPoint.anchoredPosition.y)/(bendEndPoint.anchoredPosition.x - bendStartPoint.anchoredPosition.x))*Mathf.Rad2Deg;
		
		// When the end is to the right, chords heading right-and-down or left-and-up are negated;
		// otherwise, right-and-up and left-and-down are negated.
		if(whetherOnRight(playerPointDummy, bendEndPoint))
		{
			if(bendEndPoint.anchoredPosition.x > bendStartPoint.anchoredPosition.x && bendEndPoint.anchoredPosition.y < bendStartPoint.anchoredPosition.y)
			{
				tmpBendAngle *= -1;
			}
			
			if(bendEndPoint.anchoredPosition.x < bendStartPoint.anchoredPosition.x && bendEndPoint.anchoredPosition.y > bendStartPoint.anchoredPosition.y)
			{
				tmpBendAngle *= -1;
			}
		}
		else
		{
			if(bendEndPoint.anchoredPosition.x > bendStartPoint.anchoredPosition.x && bendEndPoint.anchoredPosition.y > bendStartPoint.anchoredPosition.y)
			{
				tmpBendAngle *= -1;
			}
			
			if(bendEndPoint.anchoredPosition.x < bendStartPoint.anchoredPosition.x && bendEndPoint.anchoredPosition.y < bendStartPoint.anchoredPosition.y)
			{
				tmpBendAngle *= -1;
			}
		}
		
		GamePlay.agent.bendAngle = tmpBendAngle;
		
		float startDist = 0, endDist = 0;
		for(int i=0; i<waypointsParent.childCount; i++)
		{
			int nextIndex = i+1;
			if(nextIndex==waypointsParent.childCount)
			{
				nextIndex = 0;
			}
			
			RectTransform currentPathPoint 	= waypointsParent.GetChild(i) as RectTransform;
			RectTransform nextPathPoint 	= waypointsParent.GetChild(nextIndex) as RectTransform;
			
			// startDist sums segments up to the bend start and endDist up to the bend end; a wrapped end
			// is a lap further on, added below.
			if(i<=bendStartIndex-1)
			{
				startDist += Vector2.Distance(currentPathPoint.anchoredPosition, nextPathPoint.anchoredPosition);
			}
			
			if(i<=bendEndIndex-1)
			{
				endDist += Vector2.Distance(currentPathPoint.anchoredPosition, nextPathPoint.anchoredPosition);
			}
		}
		if(bendEndIndex<bendStartIndex)
		{
			endDist += totalDistance;
		}
		
		// Map fraction scaled to world distance, e.g. startDist 250 of total 1000 with lapLength 4000
		// on dummyLap 2 gives 1000 + 4000 = 5000.
		GamePlay.agent.bendStartDistance = (startDist / totalDistance) * GamePlay.agent.lapLength 
										+ (GamePlay.agent.lapLength * (dummyLap-1));

		GamePlay.agent.bendEndDistance = (endDist / totalDistance) * GamePlay.agent.lapLength
										+ (GamePlay.agent.lapLength * (dummyLap-1));

		GamePlay.agent.setBend();
	}

	
	/// <summary>
	/// Subtracts the slope angle from pivot to target from the pivot's Z rotation. Differences in
	/// (0,90) or (180,270) count as right; for example, a rotation of 30 with a target angle of 10
	/// gives 20, which is right.
	/// </summary>
	bool whetherOnRight(RectTransform pivot, RectTransform target)
	{
		float angle = (Mathf.Atan((target.anchoredPosition.y - pivot.anchoredPosition.y)/(target.anchoredPosition.x - pivot.anchoredPosition.x))*Mathf.Rad2Deg);
		
		float tmpAngle = pivot.eulerAngles.z - angle;
		
		// The difference ranges from -90 to 450, so one subtraction brings the high end below 360.
		// Negative results are left as they are and count as not right.
		if(tmpAngle > 360) tmpAngle -= 360;
		
		if((tmpAngle>0 && tmpAngle<90) || (tmpAngle > 180 && tmpAngle <270))
		{
			return true;
		}

		return false;
	}
	// Update is called once per frame
	void Update () 
	{
		setVehiclesOnMap();
	}

	void setVehiclesOnMap()
	{
		float segmentStart = 0, segmentEnd = 0;
		for(int i=0; i<waypointsParent.childCount; i++)
		{
			// The first segment uses index 0 for both ends, so segmentStart stays one segment behind segmentEnd
			// and each pass covers the segment from i to i+1.
			int nextIndex = i+1, prevIndex = i-1;
			if(nextIndex==waypointsParent.childCount)
			{
				nextIndex = 0;
			}
			
			if(prevIndex<0)
			{
				prevIndex = 0;
			}
			
			RectTransform previousPathPoint 	= waypointsParent.GetChild(prevIndex) as RectTransform;
			RectTransform currentPathPoint 	= waypointsParent.GetChild(i) as RectTransform;
			RectTransform nextPathPoint 	= waypointsParent.GetChild(nextIndex) as RectTransform;
			
			segmentStart += Vector2.Distance(previousPathPoint.anchoredPosition, currentPathPoint.anchoredPosition);
			segmentEnd += Vector2.Distance(currentPathPoint.anchoredPosition, nextPathPoint.anchoredPosition);
			

			// Each segment pass tests every opponent, so a racer whose covered distance falls
			// inside this segment gets its dot placed here. A racer exactly on a waypoint matches
			// no segment and keeps its previous position.
			for(int j = 0 ; j<GamePlay.agent.opponentsParent.transform.childCount; j++)
			{
				Opponent opponent = GamePlay.agent.opponentsParent.transform.GetChild(j).GetComponent<Opponent>();

				// currDistance is world distance across laps, mapped to a percent of lapLength.
				// For example, 5000 with lapLength 4000 is 125, which becomes 25.
				currentPathPercent = opponent.currDistance/GamePlay.agent.lapLength * 100;
			
				if(currentPathPercent>100)
				{
					currentPathPercent-=100;
				}
				if(currentPathPercent<0)
				{
					currentPathPercent = 100+currentPathPercent;
				}

				coveredDistance = totalDistance*currentPathPercent/100f;

				// ratioPrev is how far through the segment the racer is, and ratioNext is the
				// remainder; together they sum to 1. With a segment from 200 to 300 and a covered
				// distance of 250, both are 0.5, which gives the midpoint of the two waypoints.
				if(coveredDistance>segmentStart && coveredDistance<segmentEnd)
				{
					float startFraction = segmentStart/totalDistance;
					float endFraction = segmentEnd/totalDistance;
					float coveredDist = coveredDistance/totalDistance;
					
					float totalValue = endFraction - startFraction;
					
					float rangeFromPrevToTarget = coveredDist - startFraction;
					float diff = endFraction - coveredDist;
					
					float ratioPrev = rangeFromPrevToTarget/totalValue;
					float ratioNext = diff/totalValue;
					
					opponent.rankDot.rectTransform.anchoredPosition = new Vector2((ratioPrev*nextPathPoint.anchoredPosition.x + ratioNext*currentPathPoint.anchoredPosition.x)/(ratioPrev+ratioNext), 
					                                                          (ratioPrev*nextPathPoint.anchoredPosition.y + ratioNext*currentPathPoint.anchoredPosition.y)/(ratioPrev+ratioNext));
				}


				// The opponent ranked one place ahead of the player turns red, is enlarged and
				// becomes GamePlay's pointer target. setPointer runs only on the change to red,
				// and black dots are never recolored.
				if(opponent.rank == GamePlay.player.rank-1)
				{
					if(opponent.rankDot.color != Color.red && opponent.rankDot.color != Color.black)
					{
						opponent.rankDot.color = Color.red;
						opponent.rankDot.rectTransform.localScale = new Vector3(1.3f, 1.3f, 1.3f);

						GamePlay.agent.setPointer(GamePlay.agent.opponentsParent.transform.GetChild(j));
					}


				}
				else
				{
					// Every other dot reverts to grey at normal size unless it is black.
					if(opponent.rankDot.color != Color.black)
					{
						opponent.rankDot.color = Color.grey;
						opponent.rankDot.rectTransform.localScale = new Vector3(1f, 1f, 1f);
					}

				}
					

			}
			
			
			
			// The player goes through the same mapping, which also moves the dummy.
			currentPathPercent = GamePlay.player.currDistance/GamePlay.agent.lapLength * 100;
			if(currentPathPercent>100)
			{
				currentPathPercent-=100;
			}
			if(currentPathPercent<0)
			{
				currentPathPercent = 100+currentPathPercent;
			}
			coveredDistance = totalDistance*currentPathPercent/100f;
			if(coveredDistance>segmentStart && coveredDistance<segmentEnd)
			{
				float startFraction = segmentStart/totalDistance;
				float endFraction = segmentEnd/totalDistance;
				float coveredDist = coveredDistance/totalDistance;
				
				float totalValue = endFraction - startFraction;
				
				float rangeFromPrevToTarget = coveredDist - startFraction;
				float diff = endFraction - coveredDist;
				
				float ratioPrev = rangeFromPrevToTarget/totalValue;
				float ratioNext = diff/totalValue;
				
				playerPoint.anchoredPosition = new Vector2((ratioPrev*nextPathPoint.anchoredPosition.x + ratioNext*currentPathPoint.anchoredPosition.x)/(ratioPrev+ratioNext), 
				                                           (ratioPrev*nextPathPoint.anchoredPosition.y + ratioNext*currentPathPoint.anchoredPosition.y)/(ratioPrev+ratioNext));
				
				playerPointDummy.anchoredPosition  = new Vector2((ratioPrev*nextPathPoint.anchoredPosition.x + ratioNext*currentPathPoint.anchoredPosition.x)/(ratioPrev+ratioNext), 
				                                                 (ratioPrev*nextPathPoint.anchoredPosition.y + ratioNext*currentPathPoint.anchoredPosition.y)/(ratioPrev+ratioNext));
				
				// Segment heading in degrees. Atan covers only half the circle, so 180 is added
				// when the segment points left: detected when the angle's sign disagrees with the
				// y direction, or when a horizontal segment runs leftward.
				float angle = (Mathf.Atan((nextPathPoint.anchoredPosition.y-currentPathPoint.anchoredPosition.y)/(nextPathPoint.anchoredPosition.x-currentPathPoint.anchoredPosition.x))*Mathf.Rad2Deg);
				if(angle<0 && nextPathPoint.anchoredPosition.y > currentPathPoint.anchoredPosition.y)
				{
					angle = 180+angle;
				}
				if(angle>0 && nextPathPoint.anchoredPosition.y < currentPathPoint.anchoredPosition.y)
				{
					angle= 180+angle;
				}
				if(angle==0 && nextPathPoint.anchoredPosition.x < currentPathPoint.anchoredPosition.x)
				{
					angle = 180+angle;
				}
				// The visible arrow adds the map's own Z rotation and eases toward it at rate 5,
				// while the dummy snaps to the bare heading.
				playerPoint.rotation = Quaternion.Lerp(playerPoint.rotation, Quaternion.Euler(0, 0, angle+transform.eulerAngles.z), Time.deltaTime*5);
				playerPointDummy.rotation = Quaternion.Euler(0, 0, angle);
			}
		}
	}





}
