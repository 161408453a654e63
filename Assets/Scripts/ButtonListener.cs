/*
 * Turns a UI element into a custom button. Each frame it tests raw pointer input against the
 * element's screen rectangle and calls virtual hooks that subclasses override. Start caches the
 * Image or RawImage, the resting color, the scale and the world-space size. Update first calls
 * OnUpdate. It then runs a per-platform input pass, using touches on iPhone, Android and WP8 and
 * the Fire1 button with the mouse position elsewhere, which sets isRecting. A shared press pass
 * then turns isRecting into select, hold and exit transitions, with an iTween shrink and a tint.
 * The static isSomeoneSelected flag is shared by every instance, so a press that starts on one
 * button lets a drag onto another button enter it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonListener : MonoBehaviour 
{
	// Use this interface for respond to button events

	// Support variables 
	public Texture heldTexture ;
	/// <summary>
	/// Tint applied while the button is held; an alpha of zero turns tinting off, and the RawImage
	/// color restores below are also skipped in that case.
	/// </summary>
	public Color heldColor ;
	/// <summary>
	/// When true, selecting shrinks the button to 80% of its resting scale, and release or exit
	/// animates it back with iTween.
	/// </summary>
	public bool scaleOnHold = true ;
	/// <summary>
	/// Resting color read in Start; if both an Image and a RawImage exist, the RawImage color wins
	/// because it is read second.
	/// </summary>
	protected Color normalColor;
	
	
	protected Image imageComponent ;
	/// <summary>
	/// Checked right after OnUpdate each frame, so subclasses can switch input handling off in that
	/// hook; while false, no hit-testing or other hooks run.
	/// </summary>
	protected bool isEnabled ;
	/// <summary>
	/// Start fills these only when a RawImage exists, so the null checks before each texture swap
	/// also keep rawImageComponent from being used when it is absent.
	/// </summary>
	protected Texture buttonEnter;
	protected Texture buttonDown;
	protected Texture buttonHold;
	protected Texture buttonClicked;
	protected Texture buttonUp;
	protected Texture buttonExit;


	// stateVariables
	private float ConstantPercentage = 5.5f;
	/// <summary>
	/// World-space size captured once in Start as sizeDelta times lossyScale; a 200x80 sizeDelta at
	/// lossyScale 0.5 gives a 100x40 hit area, and later resizes do not change it.
	/// </summary>
	private float ActualHeight ;
	private float ActualWidth;
	private float ActualX ;
	private float ActualY;
	/// <summary>
	/// Position recorded when the button becomes selected; Update drops the press if the button
	/// then moves more than 2 units from here.
	/// </summary>
	private Vector3 PositionBackUp;
	/// <summary>
	/// Resting localScale from Start; the shrink and restore animations are computed from it.
	/// </summary>
	private Vector3 ActualScale;
	
	protected RectTransform rectTransform ;
	protected RawImage rawImageComponent ;

	private int heldStatus ;
	private static int globalHeldStatus ;
	/// <summary>
	/// 1 when this frame's input puts an active press inside the rect; reset near the start of each
	/// Update and consumed by the press logic at the end.
	/// </summary>
	private int isRecting ;
	/// <summary>
	/// 1 while the button is pressed; set only by the press logic and cleared on click, cancel,
	/// exit or drag-out.
	/// </summary>
	protected int isSelected ;
	/// <summary>
	/// Set together with isSelected but cleared only on release, so OnButtonUp fires once per press
	/// even if the pointer slid off and the button already exited.
	/// </summary>
	private int wasSelected;
	/// <summary>
	/// 1 between Fire1 down and up on every instance, wherever the press started; it gates the
	/// mouse drag-in and drag-out checks.
	/// </summary>
	private int mouseStatus ;
	/// <summary>
	/// Static, so every instance shares it: a press that begins inside any button sets it, and it
	/// is cleared when no touches remain or on Fire1 up.
	/// </summary>
	private static int isSomeoneSelected = 0 ;
	
	private void Awake()
	{
		// Forwards to the OnAwake hook so subclasses can run code before Start.
		OnAwake();
	}
	

	// Use this for initialization
	void Start () 
	{
		// Either component may be missing; a plain Image only gets color changes, while texture
		// swaps need a RawImage.
		rawImageComponent = transform.GetComponent<RawImage> ();
		
		imageComponent = transform.GetComponent<Image>() ;

		isEnabled = true;

		if( imageComponent != null )
		{
			normalColor = imageComponent.color;
		}
		if( rawImageComponent != null )
		{
			normalColor = rawImageComponent.color;
		}


		// TEXTURE ASIGNMENT
		if( rawImageComponent!=null && rawImageComponent.texture != null )
		{
			// The RawImage's starting texture is the resting look restored on up, click and exit.
			buttonUp = rawImageComponent.texture;
			buttonClicked = buttonUp;
			buttonExit = buttonUp;
		
		}

		if( rawImageComponent!=null && heldTexture != null )
		{
			buttonEnter = heldTexture;
			buttonDown = heldTexture;
			buttonHold = heldTexture;
		}

		// State variables init
		heldStatus = 0 ;
		// These static fields are shared, so this reset clears them for every instance, not only
		// this one.
		globalHeldStatus = 0 ;
		isSelected = 0 ;
		isSomeoneSelected = 0 ;
		mouseStatus = 0 ;
		
		// State variables
		rectTransform = transform as RectTransform ;
		ActualScale = rectTransform.localScale ;
		ActualWidth = rectTransform.sizeDelta.x * rectTransform.lossyScale.x;
		ActualHeight = rectTransform.sizeDelta.y  * rectTransform.lossyScale.y;
		ActualX = rectTransform.position.x ;
		ActualY = rectTransform.position.y ;
		
		// OnStart runs last so overrides see the cached components, colors and sizes.
		OnStart() ;
	}


 
	// Update is called once per frame
	void Update ()
	{
		OnUpdate();
		// A zero x scale also suppresses input, so a button scaled to nothing cannot be pressed.
		if (!isEnabled || transform.localScale.x == 0) {
			return;
		}
		
		// The rect is centered on the current position with the size from Start, so it matches the
		// drawn button when the pivot is centered; position (400,300) with size 100x40 gives x
		// 350..450 and y 280..320.
		Rect rect = new Rect (rectTransform.position.x - ActualWidth / 2f, rectTransform.position.y - ActualHeight / 2f, ActualWidth, ActualHeight); // Botón, en posición normal
		Vector2 pointerPosition = new Vector2(0f, 0f);
		isRecting = 0;



		// The three touch platforms share the same handling below; every other platform, including
		// the editor, uses the mouse branch.
		switch (Application.platform) {


		case RuntimePlatform.IPhonePlayer:
			if (Input.touchCount > 0) {
				// Every touch is tested and nothing in the loop resets isRecting, so one finger
				// inside keeps the press alive even if another finger is outside.
				for (int i = 0; i < Input.touchCount; ++i) {
					Touch touch = Input.GetTouch (i);			
					pointerPosition = touch.position;
					Vector2 fingerPosition = touch.position;

					#region TOUCH BEGAN (0)
					// A touch that begins inside claims the shared selection; OnButtonDown fires
					// here, before the press logic at the end of Update selects the button.
					if ((touch.phase == TouchPhase.Began)) { 
						if ((rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)))) {
							isRecting = 1 ; 
							isSomeoneSelected = 1 ;
							OnButtonDown() ;
							if( (buttonDown!=null) )  {
								
								rawImageComponent.texture = buttonDown;
							}
							
						}
					}
					#endregion
					
					#region TOUCH STATIONARY (2)
					// Stationary and moved touches keep the press alive only while some button
					// holds the shared selection, so a touch that started outside every button
					// never activates one.
					if ((touch.phase == TouchPhase.Stationary)) { 
						if ((rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)) && isSomeoneSelected == 1)) {	
							isRecting = 1 ;
						}
						
					}
					#endregion
					
					#region TOUCH MOVED (1)
					// OnButtonEnter fires on every frame the finger moves inside, not only on
					// first entry.
					if ((touch.phase == TouchPhase.Moved)) { 
						if ( (rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)) && isSomeoneSelected == 1)) {
							isRecting = 1 ; 
							OnButtonEnter() ;
							if( (buttonEnter!=null) )
							{
								rawImageComponent.texture = buttonEnter;
							}
						}
					}
					#endregion
					
					#region TOUCH ENDED (3)
					if ((touch.phase == TouchPhase.Ended)) {	
						
					
						// OnButtonUp fires for any press that was ever selected, before the code
						// decides between click and exit.
						if( wasSelected == 1 ) 
						{
							OnButtonUp() ;
							wasSelected = 0;
							
							if( (buttonUp!=null) ) 
							{
								rawImageComponent.texture = buttonUp;
							}
						} 
						// Ending inside while still selected is a click, and isSelected is cleared
						// first so the press logic does not also fire OnButtonExit; ending outside
						// leaves isSelected at 1, so the press logic exits instead.
						if ((rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)) && isSelected == 1)) {
							isSelected = 0 ;
							if( scaleOnHold )
							{
								iTween.Stop(gameObject) ;
								iTween.ScaleTo(gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutElastic)) ;
							}
							
							OnButtonClicked() ;
							if( imageComponent!=null )
							{
								// The Image color is restored even when heldColor has zero alpha,
								// whereas the RawImage color is not.
								imageComponent.color = normalColor ;
							}
							if( rawImageComponent!=null && heldColor.a!=0 )
							{
								rawImageComponent.color = normalColor;
							}
							
							
							if( (buttonClicked!=null) )
							{
								rawImageComponent.texture = buttonClicked;
							}

						}
					}
					#endregion
					
					#region TOUCH CANCELED (4)
					// Canceled touches are handled like ended ones, but a canceled touch inside the
					// button exits it instead of firing OnButtonClicked.
					if ((touch.phase == TouchPhase.Canceled)) {

					
						if( wasSelected == 1 ) 
						{
							OnButtonUp() ;
							wasSelected = 0;
							
							if( (buttonUp!=null) ) {
								rawImageComponent.texture = buttonUp;
							}
						} 
						if ((rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)) && isSelected == 1)) {
							isSelected = 0 ;
							if( scaleOnHold )
							{
								iTween.Stop(gameObject) ;
								iTween.ScaleTo(gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutElastic)) ;
							}
							
							OnButtonExit() ;
							if( imageComponent!=null )
							{
								imageComponent.color = normalColor ;
							}
							if( rawImageComponent!=null && heldColor.a!=0 )
							{
								rawImageComponent.color = normalColor;
							}
							
							
							if( buttonClicked != null )
							{
								rawImageComponent.texture = buttonClicked;
							}
							
						}
					}
					
					#endregion
				}
			} else {
				// With no touches on screen, the shared selection is released.
				isSomeoneSelected = 0 ;
			}
			break;
		// Same touch handling as the iPhone branch.
		case RuntimePlatform.Android:
			if (Input.touchCount > 0) {
				for (int i = 0; i < Input.touchCount; ++i) {
					Touch touch = Input.GetTouch (i);			
					pointerPosition = touch.position;
					Vector2 fingerPosition = touch.position;
					
					#region TOUCH BEGAN (0)
					if ((touch.phase == TouchPhase.Began)) { 
						if ((rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)))) {
							isRecting = 1 ; 
							isSomeoneSelected = 1 ;
							OnButtonDown() ;
							if( (buttonDown!=null) )  {
								
								rawImageComponent.texture = buttonDown;
							}
							
						}
					}
					#endregion
					
					#region TOUCH STATIONARY (2)
					if ((touch.phase == TouchPhase.Stationary)) { 
						if ((rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)) && isSomeoneSelected == 1)) {	
							isRecting = 1 ;
						}
						
					}
					#endregion
					
					#region TOUCH MOVED (1)
					if ((touch.phase == TouchPhase.Moved)) { 
						if ( (rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)) && isSomeoneSelected == 1)) {
							isRecting = 1 ; 
							OnButtonEnter() ;
							if( (buttonEnter!=null) )
							{
								rawImageComponent.texture = buttonEnter;
							}
						}
					}
					#endregion
					
					#region TOUCH ENDED (3)
					if ((touch.phase == TouchPhase.Ended)) {	
						
						
						if( wasSelected == 1 ) 
						{
							OnButtonUp() ;
							wasSelected = 0;
							
							if( (buttonUp!=null) ) 
							{
								rawImageComponent.texture = buttonUp;
							}
						} 
						if ((rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)) && isSelected == 1)) {
							isSelected = 0 ;
							if( scaleOnHold )
							{
								iTween.Stop(gameObject) ;
								iTween.ScaleTo(gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutElastic)) ;
							}
							
							OnButtonClicked() ;
							if( imageComponent!=null )
							{
								imageComponent.color = normalColor ;
							}
							if( rawImageComponent!=null && heldColor.a!=0 )
							{
								rawImageComponent.color = normalColor;
							}
							
							
							if( (buttonClicked!=null) )
							{
								rawImageComponent.texture = buttonClicked;
							}
							
						}
					}
					#endregion
					
					#region TOUCH CANCELED (4)
					if ((touch.phase == TouchPhase.Canceled)) {
						
						
						if( wasSelected == 1 ) 
						{
							OnButtonUp() ;
							wasSelected = 0;
							
							if( (buttonUp!=null) ) {
								rawImageComponent.texture = buttonUp;
							}
						} 
						if ((rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)) && isSelected == 1)) {
							isSelected = 0 ;
							if( scaleOnHold )
							{
								iTween.Stop(gameObject) ;
								iTween.ScaleTo(gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutElastic)) ;
							}
							
							OnButtonExit() ;
							if( imageComponent!=null )
							{
								imageComponent.color = normalColor ;
							}
							if( rawImageComponent!=null && heldColor.a!=0 )
							{
								rawImageComponent.color = normalColor;
							}
							
							
							if( buttonClicked != null )
							{
								rawImageComponent.texture = buttonClicked;
							}
							
						}
					}
					
					#endregion
				}
			} else {
				isSomeoneSelected = 0 ;
			}
			break;

		// Same touch handling as the iPhone branch.
		case RuntimePlatform.WP8Player:
			if (Input.touchCount > 0) {
				for (int i = 0; i < Input.touchCount; ++i) {
					Touch touch = Input.GetTouch (i);			
					pointerPosition = touch.position;
					Vector2 fingerPosition = touch.position;
					
					#region TOUCH BEGAN (0)
					if ((touch.phase == TouchPhase.Began)) { 
						if ((rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)))) {
							isRecting = 1 ; 
							isSomeoneSelected = 1 ;
							OnButtonDown() ;
							if( (buttonDown!=null) )  {
								
								rawImageComponent.texture = buttonDown;
							}
							
						}
					}
					#endregion
					
					#region TOUCH STATIONARY (2)
					if ((touch.phase == TouchPhase.Stationary)) { 
						if ((rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)) && isSomeoneSelected == 1)) {	
							isRecting = 1 ;
						}
						
					}
					#endregion
					
					#region TOUCH MOVED (1)
					if ((touch.phase == TouchPhase.Moved)) { 
						if ( (rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)) && isSomeoneSelected == 1)) {
							isRecting = 1 ; 
							OnButtonEnter() ;
							if( (buttonEnter!=null) )
							{
								rawImageComponent.texture = buttonEnter;
							}
						}
					}
					#endregion
					
					#region TOUCH ENDED (3)
					if ((touch.phase == TouchPhase.Ended)) {	
						
					
						if( wasSelected == 1 ) 
						{
							OnButtonUp() ;
							wasSelected = 0;
							
							if( (buttonUp!=null) ) 
							{
								rawImageComponent.texture = buttonUp;
							}
						} 
						if ((rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)) && isSelected == 1)) {
							isSelected = 0 ;
							if( scaleOnHold )
							{
								iTween.Stop(gameObject) ;
								iTween.ScaleTo(gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutElastic)) ;
							}
							
							OnButtonClicked() ;
							if( imageComponent!=null )
							{
								imageComponent.color = normalColor ;
							}
							if( rawImageComponent!=null && heldColor.a!=0 )
							{
								rawImageComponent.color = normalColor;
							}
							
							
							if( (buttonClicked!=null) )
							{
								rawImageComponent.texture = buttonClicked;
							}
							
						}
					}
					#endregion
					
					#region TOUCH CANCELED (4)
					if ((touch.phase == TouchPhase.Canceled)) {
						
			
							
							
						if( wasSelected == 1 ) 
						{
							OnButtonUp() ;
							wasSelected = 0;
							
							if( (buttonUp!=null) ) {
								rawImageComponent.texture = buttonUp;
							}
						} 
						if ((rect.Contains (new Vector2 (fingerPosition.x, fingerPosition.y)) && isSelected == 1)) {
							isSelected = 0 ;
							if( scaleOnHold )
							{
								iTween.Stop(gameObject) ;
								iTween.ScaleTo(gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutElastic)) ;
							}
							
							OnButtonExit() ;
							if( imageComponent!=null )
							{
								imageComponent.color = normalColor ;
							}
							if( rawImageComponent!=null && heldColor.a!=0 )
							{
								rawImageComponent.color = normalColor;
							}
							
							
							if( buttonClicked != null )
							{
								rawImageComponent.texture = buttonClicked;
							}
							
						}
					}
					
					#endregion
				}
			} else {
				isSomeoneSelected = 0 ;
			}
			break;




		default:

			// Mouse input: a selected button is kept pressed each frame until the drag-out check
			// below clears isRecting.
			pointerPosition = Input.mousePosition;
			if( isSelected == 1 )
			{
				isRecting = 1 ;
			}
			
			// mouseStatus is set by any Fire1 press, but only a press inside the rect claims the
			// shared selection and fires OnButtonDown.
			if (Input.GetButtonDown ("Fire1")) {
				
				mouseStatus = 1 ;
				if (rect.Contains (new Vector2 (pointerPosition.x, pointerPosition.y))) {
					isRecting = 1 ;
					isSomeoneSelected = 1 ;
					OnButtonDown() ;
					if( (buttonDown!=null) )  {
						rawImageComponent.texture = buttonDown;
					}
				}
				
			}
			
			// Release mirrors a touch ending; on a click, isRecting is also cleared because the
			// code above forced it on for the selected button.
			if (Input.GetButtonUp ("Fire1")) {
				mouseStatus = 0;


				if( wasSelected == 1) 
				{
					OnButtonUp() ;
					wasSelected = 0;
					
					if( (buttonUp!=null) ) 
					{
						rawImageComponent.texture = buttonUp;
					}
				} 
				if (rect.Contains (new Vector2 (pointerPosition.x, pointerPosition.y)) && isSelected == 1) {
					isSelected = 0 ;
					isRecting = 0 ;
					if( scaleOnHold )
					{
						iTween.Stop(gameObject) ;
						iTween.ScaleTo(gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutElastic)) ;
					}
					
					OnButtonClicked() ;
					if( imageComponent!=null )
					{
						imageComponent.color = normalColor ;
					}
					if( rawImageComponent!=null && heldColor.a!=0 )
					{
						rawImageComponent.color = normalColor;
					}
					
					
					if( (buttonClicked!=null) )
					{
						rawImageComponent.texture = buttonClicked;
					}
					
				}

				// Every instance clears the shared flag on release, wherever the release happened.
				isSomeoneSelected = 0 ;
			}
			
			// While Fire1 is held, dragging back into the rect fires OnButtonEnter once, and
			// dragging out drops isRecting so the press logic exits the button.
			if (mouseStatus == 1 && isSomeoneSelected == 1 ) {
				if (rect.Contains (new Vector2 (pointerPosition.x, pointerPosition.y)) && (isRecting == 0)) {	// Botón presionado por el usuario, el cursor está dentro del rectángulo
						
					isRecting = 1 ;					
					OnButtonEnter() ;

					if( (buttonEnter!=null) )
					{
						rawImageComponent.texture = buttonEnter;
					}
					
				}

				if (!rect.Contains (new Vector2 (pointerPosition.x, pointerPosition.y)) && (isRecting == 1)) {
						
					isRecting = 0 ;
					
						
				}
					
				
			}
			break;
			
		}


		
		// Press Logic
		if( wasSelected == 1 ) 
		{
			// Measured in world units from the position at selection, so a press is lost when its
			// button moves, for example in a container that scrolls under the pointer.
			if( Vector3.Distance(PositionBackUp,rectTransform.position)>2 )
			{
				isRecting = 0 ;
			}
		}
		if( isRecting == 1 )
		{
			// The transition runs only on the first selected frame; later frames keep isSelected
			// and do not restart the shrink.
			if( isSelected == 0 )
			{
				isSelected = 1 ;
				wasSelected = 1 ;
				PositionBackUp = rectTransform.position;

				if( scaleOnHold )
				{
					// Stopping the running tween first keeps the shrink to 0.8x and the later
					// restore from overlapping.
					iTween.Stop(gameObject) ;
					iTween.ScaleTo(gameObject,iTween.Hash("scale",ActualScale*0.8f,"time",0.7f,"easetype",iTween.EaseType.easeOutElastic)) ;
				}
			}
		}
		else
		{
			// Losing the press without a click is an exit, returning the button to its resting
			// scale, color and exit texture.
			if( isSelected == 1 )
			{
				isSelected = 0 ;
				if( scaleOnHold )
				{
					iTween.Stop(gameObject) ;
					iTween.ScaleTo(gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutElastic)) ;
				}
				OnButtonExit() ;
				if( imageComponent!=null && heldColor.a!=0 )
				{
					imageComponent.color = normalColor ;
				}
				if( rawImageComponent!=null && heldColor.a!=0 )
				{
					rawImageComponent.color = normalColor ;
				}
				
				if( (buttonExit!=null) )
				{
					rawImageComponent.texture = buttonExit;
				}
			}
		}
		
		// Check Logic
		if( isSelected == 1 )
		{
			// Runs every frame while selected, including the first, so OnButtonHold, the hold
			// texture and heldColor are reapplied continuously.
			OnButtonHold();
			
			if( (buttonHold!=null) )
			{
				rawImageComponent.texture = buttonHold;
			}
			
			if( imageComponent!=null && heldColor.a!=0 )
			{
				imageComponent.color = heldColor ;
			}
			if( rawImageComponent!=null && heldColor.a!=0 )
			{
				rawImageComponent.color = heldColor ;
			}
			
		
		}
	}

	// EVENT DELEGATES
	public virtual void OnAwake()
	{
	}
	
	// EVENT DELEGATES
	public virtual void OnStart()
	{
	}
	
	/// <summary>
	/// Called at the start of every Update, even while the button is disabled or at zero scale.
	/// </summary>
	public virtual void OnUpdate()
	{
	}
	
	/// <summary>
	/// Called on each frame a touch moves inside, or once when a held mouse re-enters the rect.
	/// </summary>
	public virtual void OnButtonEnter()
	{
	}
	
	/// <summary>
	/// Called when a touch or Fire1 press begins inside the rect.
	/// </summary>
	public virtual void OnButtonDown()
	{
	}
	
	/// <summary>
	/// Called once per frame while the button is selected.
	/// </summary>
	public virtual void OnButtonHold()
	{
	}
	
	/// <summary>
	/// Called when a press ends inside while the button is still selected.
	/// </summary>
	public virtual void OnButtonClicked()
	{
	}
	
	/// <summary>
	/// Called on release for every press that got selected, before any click or exit.
	/// </summary>
	public virtual void OnButtonUp()
	{
	}
	
	/// <summary>
	/// Called when a selected press leaves the rect, is canceled, ends outside, or its button moves
	/// more than 2 units.
	/// </summary>
	public virtual void OnButtonExit()
	{
	}
	
}
