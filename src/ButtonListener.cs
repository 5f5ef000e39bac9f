/*
 * Turns a UI element into a button by polling mouse or touch input each frame against a hit
 * rectangle and calling virtual hooks that subclasses override. Start caches textures, color,
 * scale and scaled size. Update rebuilds the rectangle around the current position and runs a
 * platform-specific input pass that marks whether the pointer holds the button this frame. A
 * shared block then turns that mark into select and exit transitions, tweens, texture swaps and
 * the held tint. A static flag shared by all instances lets a press begun on one button drag onto
 * another.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Per frame the hooks fire in this order: OnUpdate, then Down, Enter, Up or Clicked from the input
/// pass, then Exit, then Hold. A press inside fires Down and Hold in the same frame, and a release
/// inside fires Up before Clicked.
/// </summary>
public class ButtonListener : MonoBehaviour {

	/// <summary>
	/// Shown on a RawImage while the button is entered, pressed or held; if left empty, the
	/// starting texture stays.
	/// </summary>
	public Texture heldTexture;
	/// <summary>
	/// Tint used while held. An alpha of 0 turns tinting off, though the Image color is still reset
	/// on click.
	/// </summary>
	public Color heldColor;
	/// <summary>
	/// Read in Start and restored when the hold ends; if the object has both an Image and a
	/// RawImage, the RawImage color wins.
	/// </summary>
	protected Color normalColor;
	protected Image imageComponent;
	
	/// <summary>
	/// When false, Update returns right after OnUpdate, so no input is read, no hooks fire and
	/// isSelected keeps its value.
	/// </summary>
	protected bool isEnabled;
	
	/// <summary>
	/// Up, Clicked and Exit get the RawImage's starting texture, and Enter, Down and Hold get
	/// heldTexture; each stays null, and its swap is skipped, when its source is missing.
	/// </summary>
	protected Texture buttonEnter, buttonDown, buttonHold,buttonClicked, buttonUp, buttonExit;
	
	// calculated in start from width and height and loss scale
	float ActualHeight, ActualWidth;
	// gui texture position
	float ActualX, ActualY;
	
	/// <summary>
	/// World position recorded when the button becomes selected; it is used to drop the hold if the
	/// button moves.
	/// </summary>
	Vector3 PositionBackUp;
	/// <summary>
	/// Local scale at Start: the shrink tween targets 80% of it and the restore tween returns to
	/// it.
	/// </summary>
	Vector3 ActualScale;
	
	protected RectTransform rectTransform;
	
	protected RawImage rawImageComponent;
	
	int heldStatus;
	static int globalHeldStatus;

	/// <summary>
	/// 1 when, this frame, the pointer counts as holding the button; it is reset to 0 before each
	/// input pass.
	/// </summary>
	int isRecting;
	/// <summary>
	/// 1 from the frame the button becomes selected until release or exit; OnButtonHold fires on
	/// every frame it is 1.
	/// </summary>
	protected int isSelected;
	/// <summary>
	/// Set together with isSelected but cleared only on release, so OnButtonUp still fires once
	/// after the pointer has left and Exit has fired.
	/// </summary>
	int wasSelected;

	/// <summary>
	/// Mouse only: 1 between any Fire1 press and its release, wherever they happen.
	/// </summary>
	int mouseStatus;
	/// <summary>
	/// Static, so shared by every button: a press inside any button sets it, and while it is 1,
	/// dragging onto another button can enter that one. It clears on mouse release or when no
	/// touches remain, and every instance's Start also resets it.
	/// </summary>
	static int isSomeoneSelected;
	
	/// <summary>
	/// When true, selection shrinks the object to 80% and release or exit tweens it back.
	/// </summary>
	public bool scaleOnHold = true;

	float ConstantPercentage=5.5f;

	void Awake()
	{
		OnAwake();
	}
	
	// Use this for initialization
	void Start () {
		rawImageComponent = transform.GetComponent<RawImage>();
		imageComponent = transform.GetComponent<Image>();
		
		isEnabled = true;
		
		if(imageComponent!=null)
		{
			normalColor = imageComponent.color;
		}
		if(rawImageComponent!=null)
		{
			normalColor = rawImageComponent.color;
		}
		
		if(rawImageComponent!=null && rawImageComponent.texture!=null)
		{
			buttonUp = rawImageComponent.texture;
			buttonClicked = buttonUp;
			buttonExit = buttonUp;
		}
		
		// Textures are swapped on a RawImage only; a button with an Image keeps its look.
		if(heldTexture!=null && rawImageComponent!=null)
		{
			buttonEnter = heldTexture;
			buttonDown = heldTexture;
			buttonHold = heldTexture;
		}
		
		heldStatus = 0;
		globalHeldStatus = 0;
		isSelected = 0;
		isSomeoneSelected = 0;

		mouseStatus=0;

		rectTransform = transform as RectTransform;
		ActualScale = rectTransform.localScale;

		// The hit size is fixed here, so the shrink tween does not make the hit area smaller.
		// Example: sizeDelta 200×100 with lossyScale 0.5 gives 100×50.
		ActualWidth = rectTransform.sizeDelta.x * rectTransform.lossyScale.x;
		ActualHeight = rectTransform.sizeDelta.y * rectTransform.lossyScale.y;

		ActualX = rectTransform.position.x;
		ActualY = rectTransform.position.y;
		
		OnStart();
	}
	
	// Update is called once per frame
	void Update () {

		// Runs before the isEnabled check so a subclass can switch isEnabled back on; placed after
		// the early return, it would never run while the button is disabled.
		OnUpdate();

		// A zero x scale skips all input handling.
		if (!isEnabled || transform.localScale.x==0)
		{
			return;
		}
		
		// Rectangle centred on the current position with the size from Start. Example: position
		// (400,300) and size 100×50 give x 350 to 450 and y 275 to 325. It is tested against touch
		// or mouse positions in screen pixels.
		Rect rect = new Rect(rectTransform.position.x - (ActualWidth / 2.0F),
		                     rectTransform.position.y - (ActualHeight / 2.0F),
		                     ActualWidth, ActualHeight);
		
		Vector2 myPos = new Vector2();
		isRecting = 0;


									
		// iPhone, Android and WP8 share the same touch handling; every other platform, including
		// the editor, uses the mouse pass.
		switch(Application.platform)
		{	                                  
		case RuntimePlatform.IPhonePlayer:
			int nbTouches = Input.touchCount;
			if (nbTouches > 0) 
			{
				// Touches are handled in turn, and any one that qualifies sets isRecting, so one
				// finger on the button keeps it held.
				for(int i = 0; i < Input.touchCount; i++)
				{
					// Get the nth touch
					Touch phoneTouch = Input.GetTouch(i);
					myPos = phoneTouch.position;
					
					// BEGAN: started touching on screen
					if(phoneTouch.phase == TouchPhase.Began)
					if (rect.Contains (new Vector2(myPos.x, myPos.y)))
					{
						isRecting = 1;
						isSomeoneSelected = 1;
						OnButtonDown();
						
						if(buttonDown!=null)
						{
							rawImageComponent.texture = buttonDown;
						}
					}
					
					// A still finger keeps the hold only while isSomeoneSelected is 1; otherwise
					// isRecting stays 0 and the bottom block ends the hold with Exit.
					if(phoneTouch.phase == TouchPhase.Stationary)
					if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isSomeoneSelected ==1)
					{
							isRecting = 1;
							
					}
					
					// MOVED: is still pressing but started from inside rect
					if(phoneTouch.phase == TouchPhase.Moved)
					if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isSomeoneSelected ==1)
					{
						
						isRecting = 1;
						// As with the mouse, Enter fires once, when the touch comes (back) onto the button.
						if (isSelected == 0)
							OnButtonEnter();
						
						if(buttonEnter!=null)
						{
							rawImageComponent.texture = buttonEnter;
						}
					}
					
					
					// ENDED: touch was removed
					if(phoneTouch.phase == TouchPhase.Ended)
					{
						// Any Ended touch fires Up once for a button that was selected, even one
						// whose hold had already ended with Exit.
						if(wasSelected==1)
						{
							OnButtonUp();
							wasSelected = 0;
							
							if(buttonUp!=null)
							{
								rawImageComponent.texture = buttonUp;
							}
						}
							
							// A click needs the finger to lift inside the rectangle while the
							// button is still selected. Clearing isSelected first keeps the bottom
							// block from also firing Exit.
							if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isSelected ==1)
							{
							isSelected=0;
							
							if(scaleOnHold)
							{
								iTween.Stop(this.gameObject);  
								iTween.ScaleTo(this.gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutBack));
							}
							
							OnButtonClicked();
							
							if(imageComponent!=null)
							{
								imageComponent.color = normalColor;
							}
							if(rawImageComponent!=null && heldColor.a !=0)
							{
								rawImageComponent.color = normalColor;
							}
							
							if(buttonClicked!=null)
							{
								rawImageComponent.texture = buttonClicked;
							}
								
							}
					}
					
					// CANCELLED: dragging from inside to outside and make a finger up
					if(phoneTouch.phase == TouchPhase.Canceled)
					{
						// A cancelled touch is handled like an ended one, including firing
						// OnButtonClicked when it was inside.
						if(wasSelected==1)
						{
							OnButtonUp();
							wasSelected = 0;
							
							if(buttonUp!=null)
							{
								rawImageComponent.texture = buttonUp;
							}
						}
							
						if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isSelected ==1)
						{
							isSelected=0;
							
							if(scaleOnHold)
							{
								iTween.Stop(this.gameObject);  
								iTween.ScaleTo(this.gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutBack));
							}
							
							OnButtonClicked();
							
							if(imageComponent!=null)
							{
								imageComponent.color = normalColor;
							}
							if(rawImageComponent!=null && heldColor.a !=0)
							{
								rawImageComponent.color = normalColor;
							}
							
							if(buttonClicked!=null)
							{
								rawImageComponent.texture = buttonClicked;
							}
								
						}				
					}
				}
			}		
			else
			{
				// With no fingers down the shared flag clears, so moving onto a button no longer
				// enters it.
				isSomeoneSelected = 0;
			}
			
			break;
		case RuntimePlatform.Android:
			nbTouches = Input.touchCount;
			if (nbTouches > 0) 
			{
				for(int i = 0; i < Input.touchCount; i++)
				{
					// Get the nth touch
					Touch phoneTouch = Input.GetTouch(i);
					myPos = phoneTouch.position;
					
					// BEGAN: started touching on screen
					if(phoneTouch.phase == TouchPhase.Began)
					if (rect.Contains (new Vector2(myPos.x, myPos.y)))
					{
						isRecting = 1;
						isSomeoneSelected = 1;
						OnButtonDown();

						if(buttonDown!=null)
						{
							rawImageComponent.texture = buttonDown;
						}
					}

					if(phoneTouch.phase == TouchPhase.Stationary)
						if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isSomeoneSelected ==1)
					{
						isRecting = 1;
						
					}
					
					// MOVED: is still pressing but started from inside rect
					if(phoneTouch.phase == TouchPhase.Moved)
					if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isSomeoneSelected ==1)
					{
						
						isRecting = 1;
						if (isSelected == 0)
							OnButtonEnter();

						if(buttonEnter!=null)
						{
							rawImageComponent.texture = buttonEnter;
						}
					}
					
					
					// ENDED: touch was removed
					if(phoneTouch.phase == TouchPhase.Ended)
					{
						if(wasSelected==1)
						{
							OnButtonUp();
							wasSelected = 0;
							
							if(buttonUp!=null)
							{
								rawImageComponent.texture = buttonUp;
							}
						}
							
						if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isSelected ==1)
						{
							isSelected=0;
							
							if(scaleOnHold)
							{
								iTween.Stop(this.gameObject);  
								iTween.ScaleTo(this.gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutBack));
							}
							
							OnButtonClicked();
							
							if(imageComponent!=null)
							{
								imageComponent.color = normalColor;
							}
							if(rawImageComponent!=null && heldColor.a !=0)
							{
								rawImageComponent.color = normalColor;
							}
							
							if(buttonClicked!=null)
							{
								rawImageComponent.texture = buttonClicked;
							}
							
						}
					}
					
					// CANCELLED: dragging from inside to outside and make a finger up
					if(phoneTouch.phase == TouchPhase.Canceled)
					{
						if(wasSelected==1)
						{
							OnButtonUp();
							wasSelected = 0;
							
							if(buttonUp!=null)
							{
								rawImageComponent.texture = buttonUp;
							}
						}
							
						if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isSelected ==1)
						{
							isSelected=0;
							
							if(scaleOnHold)
							{
								iTween.Stop(this.gameObject);  
								iTween.ScaleTo(this.gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutBack));
							}
							
							OnButtonClicked();
							
							if(imageComponent!=null)
							{
								imageComponent.color = normalColor;
							}
							if(rawImageComponent!=null && heldColor.a !=0)
							{
								rawImageComponent.color = normalColor;
							}
							
							if(buttonClicked!=null)
							{
								rawImageComponent.texture = buttonClicked;
							}
							
						}				
					}
				}
			}		
			else
			{
				isSomeoneSelected = 0;
			}
			
			break;
		case RuntimePlatform.WP8Player:
			nbTouches = Input.touchCount;
			if (nbTouches > 0) 
			{
				for(int i = 0; i < Input.touchCount; i++)
				{
					// Get the nth touch
					Touch phoneTouch = Input.GetTouch(i);
					myPos = phoneTouch.position;
					
					// BEGAN: started touching on screen
					if(phoneTouch.phase == TouchPhase.Began)
					if (rect.Contains (new Vector2(myPos.x, myPos.y)))
					{
						isRecting = 1;
						isSomeoneSelected = 1;
						OnButtonDown();
						
						if(buttonDown!=null)
						{
							rawImageComponent.texture = buttonDown;
						}
					}
					
					if(phoneTouch.phase == TouchPhase.Stationary)
						if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isSomeoneSelected ==1)
					{
						isRecting = 1;
						
					}
					
					// MOVED: is still pressing but started from inside rect
					if(phoneTouch.phase == TouchPhase.Moved)
					if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isSomeoneSelected ==1)
					{
						
						isRecting = 1;
						if (isSelected == 0)
							OnButtonEnter();
						
						if(buttonEnter!=null)
						{
							rawImageComponent.texture = buttonEnter;
						}
					}
					
					
					// ENDED: touch was removed
					if(phoneTouch.phase == TouchPhase.Ended)
					{
						if(wasSelected==1)
						{
							OnButtonUp();
							wasSelected = 0;
							
							if(buttonUp!=null)
							{
								rawImageComponent.texture = buttonUp;
							}
						}
							
						if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isSelected ==1)
						{
							isSelected=0;
							
							if(scaleOnHold)
							{
								iTween.Stop(this.gameObject);  
								iTween.ScaleTo(this.gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutBack));
							}
							
							OnButtonClicked();
							
							if(imageComponent!=null)
							{
								imageComponent.color = normalColor;
							}
							if(rawImageComponent!=null && heldColor.a !=0)
							{
								rawImageComponent.color = normalColor;
							}
							
							if(buttonClicked!=null)
							{
								rawImageComponent.texture = buttonClicked;
							}
							
						}
					}
					
					// CANCELLED: dragging from inside to outside and make a finger up
					if(phoneTouch.phase == TouchPhase.Canceled)
					{
						if(wasSelected==1)
						{
							OnButtonUp();
							wasSelected = 0;
							
							if(buttonUp!=null)
							{
								rawImageComponent.texture = buttonUp;
							}
						}
							
						if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isSelected ==1)
						{
							isSelected=0;
							
							if(scaleOnHold)
							{
								iTween.Stop(this.gameObject);  
								iTween.ScaleTo(this.gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutBack));
							}
							
							OnButtonClicked();
							
							if(imageComponent!=null)
							{
								imageComponent.color = normalColor;
							}
							if(rawImageComponent!=null && heldColor.a !=0)
							{
								rawImageComponent.color = normalColor;
							}
							
							if(buttonClicked!=null)
							{
								rawImageComponent.texture = buttonClicked;
							}
							
						}				
					}
				}
			}		
			else
			{
				isSomeoneSelected = 0;
			}
			
			break;
			
		default:
			// get mouse position
			myPos = Input.mousePosition;
			
			// A selected button starts the frame as held, and stays held until the release or
			// leave checks below clear isRecting.
			if(isSelected == 1)
			{
				isRecting = 1;
			}
			
			// A press anywhere sets mouseStatus; only a press inside fires Down and sets
			// isSomeoneSelected.
			if (Input.GetButtonDown("Fire1")) 
			{
				mouseStatus = 1;
				if (rect.Contains (new Vector2(myPos.x, myPos.y)))
				{
					isRecting = 1;
					isSomeoneSelected = 1;
					OnButtonDown();
					
					if(buttonDown!=null)
					{
						rawImageComponent.texture = buttonDown;
					}
				}
			}
			
			if (Input.GetButtonUp("Fire1")) 
			{
				mouseStatus = 0;
				
				if(wasSelected==1)
				{
					OnButtonUp();
					wasSelected = 0;
					
					if(buttonUp!=null)
					{
						rawImageComponent.texture = buttonUp;
					}
				}
				
				if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isSelected ==1)
				{
					isSelected=0;
					// Needed because isRecting was forced to 1 at the top for a selected button;
					// left at 1, the bottom block would select and shrink the button again right
					// after the click.
					isRecting=0;
					
					if(scaleOnHold)
					{
						iTween.Stop(this.gameObject);  
						iTween.ScaleTo(this.gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutBack));
					}
					
					OnButtonClicked();
					
					if(imageComponent!=null)
					{
						imageComponent.color = normalColor;
					}
					if(rawImageComponent!=null && heldColor.a !=0)
					{
						rawImageComponent.color = normalColor;
					}
					
					if(buttonClicked!=null)
					{
						rawImageComponent.texture = buttonClicked;
					}
					
				}

				// Release anywhere clears the shared flag for every button.
				isSomeoneSelected = 0;
			}

			// While the mouse is down after a press on some button, entering this one fires Enter,
			// and leaving clears isRecting, which the bottom block turns into Exit. Example: press
			// on A and drag onto B, and B gets Enter and becomes selected.
			if(mouseStatus == 1 && isSomeoneSelected ==1)
			{

				if (rect.Contains (new Vector2(myPos.x, myPos.y)) && isRecting == 0)
				{
					isRecting = 1;
					OnButtonEnter();
					
					if(buttonEnter!=null)
					{
						rawImageComponent.texture = buttonEnter;
					}
				}
				
				if (!rect.Contains (new Vector2(myPos.x, myPos.y)) && isRecting == 1)
				{
					isRecting = 0;	
				}
			}


			break;
		}
		
		// If the button has moved more than 2 units since it was selected, the hold is dropped:
		// isRecting 0 leads to Exit below.
		if(wasSelected==1 && Vector3.Distance(PositionBackUp,rectTransform.position)> 2)
		{
			
			isRecting = 0;
		}
		
		// Turns this frame's isRecting into transitions: going from 0 to 1 selects the button,
		// records its position and starts the shrink; going from 1 to 0 fires Exit and restores
		// scale, tint and texture.
		if (isRecting == 1)
		{
			if (isSelected == 0)
			{
				isSelected = 1;
				wasSelected = 1;
				
				PositionBackUp = rectTransform.position;
				
				if(scaleOnHold)
				{
					// Stopping first cancels any tween still running on this object, so the shrink
					// does not compete with an unfinished restore.
					iTween.Stop(this.gameObject);  
					iTween.ScaleTo(this.gameObject,iTween.Hash("scale",ActualScale*0.8f,"time",0.7f,"easetype",iTween.EaseType.easeOutBack));
				}
			}
			
		}
		else
		{
			if (isSelected == 1)
			{
				isSelected = 0;
				
				if(scaleOnHold)
				{
					iTween.Stop(this.gameObject);  
					iTween.ScaleTo(this.gameObject,iTween.Hash("scale",ActualScale,"time",0.5f,"easetype",iTween.EaseType.easeOutBack));
				}
				
				OnButtonExit();
				
				
				// Restored only when a held tint was used, the same condition under which it was
				// applied.
				if(imageComponent!=null && heldColor.a !=0)
				{
					imageComponent.color = normalColor;
				}
				if(rawImageComponent!=null && heldColor.a !=0)
				{
					rawImageComponent.color = normalColor;
				}
				
				if(buttonExit!=null)
				{
					rawImageComponent.texture = buttonExit;
				}
			}
		}
		
		// Runs every frame the button is selected, including the frame it became selected, and
		// reapplies the held texture and tint each time.
		if (isSelected == 1)
		{	

			// fire on hold
			OnButtonHold();
			
			
			if(buttonHold!=null)
			{
				rawImageComponent.texture = buttonHold;
			}
			
			if(imageComponent!=null && heldColor.a !=0)
			{
				imageComponent.color = heldColor;
			}
			
			if(rawImageComponent!=null && heldColor.a !=0)
			{
				rawImageComponent.color = heldColor;
			}

		}
	}
	/// <summary>
	/// Empty by default, so a subclass overrides only the events it needs.
	/// </summary>
	public virtual void OnAwake(){}
	public virtual void OnStart(){}
	public virtual void OnUpdate(){}
	public virtual void OnButtonEnter(){}
	public virtual void OnButtonDown(){}
	public virtual void OnButtonHold(){}
	public virtual void OnButtonClicked(){}
	public virtual void OnButtonUp(){}
	public virtual void OnButtonExit(){}
}
