/*
 * Throws this object along a parabolic arc and ends the throw with an explosion. rollRight or
 * rollLeft set a horizontal speed and call activate, which fits a parabola through the current
 * point, a peak and a landing point. Update then advances x each frame, reads y off that parabola,
 * and keeps a shadow beneath whose scale changes with height. A landing damps both speeds and
 * refits the arc, and the roll stops when vertical speed fades or, with an explosion, on the first
 * landing or a deep fall. In gameType 4 the object also drifts in z and is hidden on impact.
 */
using UnityEngine;

public class RollOn : MonoBehaviour {
	

	public AudioClip blast;

	
	public Transform body;
	public Transform shadow;

	public Transform explosion;

	Transform exp;


	/// <summary>
	/// World position of the shadow read while this object sat at the origin; the explosion branch
	/// adds it to this object's position to put the shadow back.
	/// </summary>
	Vector3 shadowOrgPosition;

	float xOfArrow;
	float yOfArrow;

	float speedX;
	float speedY;
	


	/// <summary>
	/// Coefficients of the arc y = A x squared + B x + C, solved in activate and again after each
	/// landing.
	/// </summary>
	float A;
	float B;
	float C;

	/// <summary>
	/// Determinant of the three-point system, equal to (x1-x2)(x1-x3)(x2-x3); it is nonzero
	/// whenever speedX is nonzero, because the three x values are then distinct.
	/// </summary>
	float Coef;
	float  x1;
	float   y1;
	float  x2;
	float   y2;
	float  x3;
	float   y3;
	/// <summary>
	/// Becomes 1 when y rises above 0 and returns to 0 when y drops below 0, and that return counts
	/// as a bounce.
	/// </summary>
	[HideInInspector] public int  isInAir;
	int bounceCount;
	
	 Vector3 prevPosition;
	public bool rollFlag = false;

	public bool debugFlag = false;


	// Use this for initialization
	void Start () {
		rollFlag = false;

		if(debugFlag)
			Instantiate(explosion,new Vector3 (0,0,-10),Quaternion.identity);

		debugFlag = false;

		speedX = 0.06f ;
		speedY = 0.03f ;
		Vector3  orgPostion  = transform.position;
		// Moving to the origin before reading the shadow position makes shadowOrgPosition an
		// offset, and the original position is restored right after.
		transform.position = Vector3.zero;

		isInAir = 0;
		bounceCount = 0;

		shadowOrgPosition = shadow.position;

		transform.position = orgPostion ;

		GetComponent<AudioSource> ().volume = 1f;

		// A stored Option4 of 2 mutes this object's audio; any other value, including the 0
		// returned for a missing key, leaves volume at 1.
		if(PlayerPrefs.GetInt("Option4") == 2)
			GetComponent<AudioSource> ().volume = 0f;
	}

	public void rollRight()
	{
		speedX = 0.1f;
		
		// gameType 4 doubles the horizontal speed, so the arc lands 10 units away instead of 5.
		if (GamePlay.agent.gameType == 4) {
			speedX = 0.2f;
		}		
		activate ();
	}

	public void rollLeft()
	{
		speedX = -0.1f ;

		if (GamePlay.agent.gameType == 4) {
			speedX = -0.2f;
		}			

		activate ();
	}

	void  activate()
	{
	
		speedY = 0.15f ;
		
	
		
		// The arc passes through the start, a peak 25 speed steps ahead and a landing 50 steps
		// ahead at the start's height; from (0,0) with speedX 0.1 and speedY 0.15 the points are
		// (0,0), (2.5,3.75) and (5,0).
		x1 = transform.position.x;
		y1 = transform.position.y ;
		x2 = transform.position.x + speedX * 25 ;
		y2 = transform.position.y + speedY * 25;
		x3 = transform.position.x  + speedX * 50 ;
		y3 = transform.position.y ;
		
		xOfArrow = x1;
		
		// Cramer's rule on the 3x3 system; for the example, Coef = -31.25, giving A = -0.6, B = 3,
		// C = 0, a curve peaking at 3.75 when x is 2.5.
		Coef = x1*x1 * (x2 - x3)  - x1 * (x2 * x2 - x3 * x3) + (x2*x2*x3 - x2*x3*x3);
		A = (( y1 * (x2 - x3)   -   x1 * (y2 - y3) - (  x2*y3 - y2*x3) )) / Coef;
		B = ( (x1 * x1 * (y2 - y3)  -   y1 * (x2 * x2 - x3 * x3) + ( x2*x2*y3 - y2*x3*x3 ))) / Coef;
		C = (( x1 * x1 * (  x2 * y3 - y2 * x3)  	-   x1 * (x2 * x2 * y3 - y2 * x3 * x3) + y1 * ( x2*x2*x3 - x2*x3*x3 ))) / Coef;
		   

		
		isInAir = 0;
	
		prevPosition = transform.position;
		rollFlag = true;

	}
	
	// Update is called once per frame
	void Update () {

		float minusZ = 0;
				
				// In gameType 4 the object moves 0.3 forward in z on every rolling frame and any
				// spawned explosion moves 0.3 back, regardless of frame time.
				if (GamePlay.agent.gameType == 4) { // endless only
					minusZ = 0.3f ;
				}
		
		if (rollFlag ==  true) {

						xOfArrow = transform.position.x;

						// Horizontal step scaled to a 60 fps frame: speedX 0.1 moves 0.09 per
						// frame at 60 fps, so the example arc takes about 56 frames.
						xOfArrow += 0.9f * speedX * (Time.deltaTime * 60);
						yOfArrow = A * xOfArrow * xOfArrow + B * xOfArrow + C;
						transform.position = new Vector3 (xOfArrow, yOfArrow, transform.position.z + minusZ);
						shadow.position = new Vector3 (transform.position.x, 0.01f, transform.position.z);
						
						// Scale is about 0.29 at y = 0 and reaches 0 at y = 2; it only exceeds 1.5
						// once y falls below -8.5.
						float shadowScale  = 1 - (yOfArrow + 5)/ 7 ;
						
						shadow.localScale = new Vector3(shadowScale ,shadowScale  ,shadowScale);
		
				if(GamePlay.agent.gameType != 4) // not infinity
				{
						// Spin follows the x travelled since last frame; a 0.09 step turns the
						// body by -15.75 degrees here and by -9 in the gameType 4 branch.
						body.Rotate( transform.rotation.x,
						            transform.rotation.y,
						            transform.rotation.z - (transform.position.x - prevPosition.x) * 175);
				}
				
				if(GamePlay.agent.gameType == 4) // infinity
				{
					body.Rotate( transform.rotation.x,
					            transform.rotation.y,
					            transform.rotation.z - (transform.position.x - prevPosition.x) * 100);
				}
						
						
						
						// for bounce counting
						
						if(transform.position.y > 0 && isInAir == 0)
						{
							isInAir = 1;
					
						}
						
						// A drop from above 0 to below 0 is a landing: it restores normal time
						// scale, gives the target opponent back its saved speed, and damps speedX
						// by 0.8 and speedY by 0.75.
						if(transform.position.y < 0 && isInAir == 1)
						{
							isInAir = 0;
							
							bounceCount ++;

						Time.timeScale = 1;
						
						if(GamePlay.agent.targetOpponent != null)
							GamePlay.agent.targetOpponent.GetComponent<Opponent>().speed.z
							=  GamePlay.agent.targetOpponent.GetComponent<Opponent>().speedBackUp;

							// reduce by friction
							speedX *= 0.8f   ;	
						float xSpeedMod = speedX;
						
						if(xSpeedMod < 0)
							xSpeedMod = -xSpeedMod;
						
							speedY *= 0.75f;
							
							// Only a damped speed above 0.09 plays the blast: 0.1 becomes 0.08 and
							// stays silent, while 0.2 becomes 0.16 and plays.
							if(xSpeedMod > 0.09f)
								GetComponent<AudioSource>().PlayOneShot(blast);
							 // new set up
							
									x1 = transform.position.x;
									y1 = transform.position.y ;
									
									// The new arc starts at the landing point with the damped
									// speeds and is fitted the same way as in activate.
									x2 = transform.position.x + speedX * 25 ;
									y2 = transform.position.y + speedY * 25;
									x3 = transform.position.x  + speedX * 50 ;
									y3 = transform.position.y ;
									

								xOfArrow = x1;
								
							Coef = x1*x1 * (x2 - x3)  - x1 * (x2 * x2 - x3 * x3) + (x2*x2*x3 - x2*x3*x3);
							A = (( y1 * (x2 - x3)   -   x1 * (y2 - y3) - (  x2*y3 - y2*x3) )) / Coef;
							B = ( (x1 * x1 * (y2 - y3)  -   y1 * (x2 * x2 - x3 * x3) + ( x2*x2*y3 - y2*x3*x3 ))) / Coef;
							C = (( x1 * x1 * (  x2 * y3 - y2 * x3)  	-   x1 * (x2 * x2 * y3 - y2 * x3 * x3) + y1 * ( x2*x2*x3 - x2*x3*x3 ))) / Coef;
							   
						}

						if(debugFlag == true)
							print (shadowScale);

					
						float speedYMod = speedY;
				
						if(speedYMod <0)
							speedYMod = -speedYMod;
						
							
							// speedY changes only on landings, so from 0.15 it needs nine landings
							// to fall below 0.015; this branch parks the object at z = -1 and
							// resets body rotation and shadow scale.
							if(speedYMod < 0.015f)
							{
								rollFlag = false;
								transform.position = new Vector3(transform.position.x,transform.position.y,-1);
								body.rotation = Quaternion.Euler(0,0,0);
								
								shadow.localScale = new Vector3(1,1,1);
							}
							// bounceCount reaches 1 on the first landing, so this branch runs on
							// that same frame, after the arc has been refit.
							if(shadowScale > 1.5f || bounceCount >= 1)
							{
								rollFlag = false;				

								exp = ((Transform)Instantiate(explosion,transform.position,Quaternion.identity));
								
							
								transform.position = new Vector3(transform.position.x,transform.position.y,-1);
								shadow.localScale = new Vector3(1,1,1);

								shadow.position = new Vector3(transform.position.x + shadowOrgPosition.x,
							                              transform.position.y + shadowOrgPosition.y,
							                              transform.position.z + shadowOrgPosition.z);
						
								// Resetting the count lets a later throw explode on its own first
								// landing.
								bounceCount = 0;

								// kill the opponent
								if(GamePlay.agent.gameType == 4)
								{
									// gameType 4 moves the object to z = -160 and hides it through
									// the Opponent component on this same object.
									transform.position = new Vector3(transform.position.x,
									                                 transform.position.y,
									                                 -160);

									transform.GetComponent<Opponent>().hideVehicle();
								}
								
							}
						
						
						prevPosition = transform.position;
					}
		
		// exp holds the latest explosion and keeps drifting after rolling stops; Unity's bool
		// conversion of an Object is false once that explosion is destroyed.
		if(exp)
		{
			exp.position = new Vector3(exp.position.x,exp.position.y,exp.position.z - minusZ);
		}
		
	}
}
