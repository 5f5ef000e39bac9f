/*
 * Builds the level selection strip for the saved gameType and runs its horizontal swipe scrolling.
 * Awake reads the saved ranks to find the furthest unlocked level, spawns one button per map
 * texture 600 units apart and positions the strip on that level. Update turns pointer drags into a
 * per-frame scroll speed that decays after release. It then snaps to the nearest level by tweening
 * a hidden proxy object, which the strip copies while centerFlag is 0. scrollToNextLevel and
 * unlockFreshLevel chain through an iTween completion callback to reveal a newly unlocked level.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelsManager : MonoBehaviour
{
	/// <summary>
	/// Static handle set in Awake to the most recently awakened instance.
	/// </summary>
	public static LevelsManager agent;
	public Texture lockTexture;
	public RawImage theme;
	public RawImage themeLock;

	public Text heading;
	
	public Texture[] themeTextures;
	
	
	public Texture[] mapTextures;
	public Texture[] badgeTextures;
	
	public Texture mapBgTexture;
	public Color mapBgColor;
	
	public RectTransform levelButtonPrefab;
	public RectTransform fadeLabelPrefab;
	public Transform loadingBg;
	RectTransform tempButton;
	RectTransform rectTransform;
	
	/// <summary>
	/// 1 while the pointer is held; Update forces it to 0 while animationFlag or
	/// JCBridge.purchaseFlag is 1.
	/// </summary>
	int isTouched=0;
	int totalLevels;
	
	/// <summary>
	/// 1-based number of the level nearest the strip origin, derived from anchoredPosition.x.
	/// </summary>
	int targetTheme=0;
	int currentTheme;
	
	/// <summary>
	/// 1 while the strip moves by drag or coast speed; 0 while it copies the tweened x of dummyObj.
	/// </summary>
	int centerFlag = 0;
	
	public float prevX;
	public float scrollSpeed;
	[HideInInspector]
	public int animationFlag = 0;
	
	GameObject dummyObj;
	 
	public Color[] borderColors = new Color[4];
	
	void Awake()
	{
		// Highest level from 1 to 30 whose rank key for this mode is nonzero; gaps are ignored,
		// and it stays 0 if none is set.
		int highestUnlocked=0;
		if(PlayerPrefs.GetInt("gameType")==1)
		{
			for(int i=1;i<=30;i++)
			{
				if(PlayerPrefs.GetInt ("LevelRank"+i) != 0)
				{
					highestUnlocked=i;
				}
			}
			heading.text="Select Rally Race Level";
			// Heading colour is borderColors[gameType-1].
			heading.color = borderColors[0];
			if(highestUnlocked >= 30)
			{
				print("All Completed");
			}
		}
		else if(PlayerPrefs.GetInt("gameType")==2)
		{
			for(int i=1;i<=30;i++)
			{
				if(PlayerPrefs.GetInt ("CheckpointLevelRank"+i) != 0)
				{
					highestUnlocked=i;
				}
			}
			heading.text="Select Knock-Out Race Level";
			heading.color = borderColors[1];
		}
		else if(PlayerPrefs.GetInt("gameType")==3)
		{
			for(int i=1;i<=30;i++)
			{
				if(PlayerPrefs.GetInt ("HPLevelRank"+i) != 0)
				{
					highestUnlocked=i;
				}
			}
			heading.text="Select Cop Pursuit Level";
			heading.color = borderColors[2];
		}
		else if(PlayerPrefs.GetInt("gameType")==4)
		{
			for(int i=1;i<=30;i++)
			{
				if(PlayerPrefs.GetInt ("SCLevelRank"+i) != 0)
				{
					highestUnlocked=i;
				}
			}
			heading.text="Select Smash & Crash Level";
			heading.color = borderColors[3];
		}
			
		agent = this;
		// Button count follows mapTextures, not the fixed 30-level scan above.
		totalLevels = mapTextures.Length;
		rectTransform = this.transform as RectTransform;
		

		
		for(int i=1;i<=totalLevels;i++)
		{
			tempButton = GameObject.Instantiate (levelButtonPrefab, transform);
			// Button i sits at x=(i-1)*600, so a strip x of -(i-1)*600 centres it; level 3 needs
			// -1200.
			tempButton.anchoredPosition = new Vector2((i-1)*600,0);
			ButtonResponderLevels butResp ;
			butResp = tempButton.transform.GetComponent<ButtonResponderLevels>();
			butResp.buttonNumber = i;
			butResp.mapIcon.texture=mapTextures [i-1];
		}
		// With a fresh unlock pending the strip opens on selectedLevel; otherwise on the highest
		// unlocked level, where 0 gives x=600 and Update clamps that to 0.
		if(PlayerPrefs.GetInt("freshLevelUnlocked") != 0)
		{
			rectTransform.anchoredPosition = new Vector2(-((PlayerPrefs.GetInt ("selectedLevel")-1) *600),rectTransform.anchoredPosition.y);
		}
		else
		{
			rectTransform.anchoredPosition = new Vector2(-((highestUnlocked-1) *600),rectTransform.anchoredPosition.y);
		}
		// Rounds x to the nearest button: x=-1200 gives (-1500)/600=-2 after truncation, -1-2=-3,
		// negated 3; the boundaries fall at the midpoints -300, -900 and so on.
		targetTheme =  -1 + ((int)rectTransform.anchoredPosition.x - 300)/600;
        targetTheme *= -1;
		
		print ("highestUnlocked"+highestUnlocked);
	}

	
	void Start()
	{
		
		// Proxy that iTween moves; starting it at the strip's current x keeps the first copy in
		// Update from making the strip jump.
		dummyObj = new GameObject();
		dummyObj.transform.position = new Vector3(rectTransform.anchoredPosition.x,0,0);

		if(SoundBase.Instance !=null)
		{
			if(!SoundBase.Instance.GetComponent<AudioSource>().isPlaying)
			{
				SoundBase.Instance.GetComponent<AudioSource>().clip = SoundBase.Instance.menuMusic;
				SoundBase.Instance.GetComponent<AudioSource>().loop = true;
				SoundBase.Instance.GetComponent<AudioSource>().Play();
			}
		}
		if(AdsRemover.agent !=null)
		{
			AdsRemover.agent.showRemoveAdsButton();
			AdsRemover.agent.setMovingTextYPosition(Screen.height * 0.12f);
		}
		themeLock.gameObject.SetActive(false);
		
	}
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			isTouched = 1;
			prevX = Input.mousePosition.x;
		}
		if(Input.GetMouseButtonUp(0))
		{
			isTouched = 0;
			
		}
		
		// Blocks dragging by dropping touch and speed; the snap at the end of Update still runs if
		// the strip was moving under its own control.
		if(animationFlag == 1 || JCBridge.purchaseFlag == 1)
		{
			isTouched = 0;
			scrollSpeed = 0;
		}
		
		if(isTouched==1)
		{
			// Speed is the pointer's x change since the last frame, added to the strip below.
			scrollSpeed = Input.mousePosition.x - prevX;
			prevX = Input.mousePosition.x;
			// Cancels any running snap tween and takes position control away from the proxy.
			iTween.Stop(dummyObj) ;
			centerFlag = 1;
		}
		if(isTouched==0)
		{
			// A release at 40 units per frame falls below 10 after 28 frames (40×0.95^28≈9.5),
			// then the snap starts.
			scrollSpeed *=0.95f;
			
			// The nonzero test stops this from firing again once speed has been set to 0.
			if(scrollSpeed>-10 && scrollSpeed<10 && scrollSpeed != 0)
			{
				dummyObj.transform.position = new Vector3(rectTransform.anchoredPosition.x,0,0);
				iTween.MoveTo(dummyObj, iTween.Hash("position", new Vector3((-600* (targetTheme-1)),transform.position.y), 
				                                    "time",0.5f, "easetype",iTween.EaseType.easeOutBack
				                                    ));
				scrollSpeed=0;
				centerFlag = 0;
			}
		}
		
		if(centerFlag==0)
		{
			rectTransform.anchoredPosition = new Vector2(dummyObj.transform.position.x,rectTransform.anchoredPosition.y);
		}
		// Covers releases with no coasting speed, or speed zeroed by the bounds or the input
		// block: the strip is still off the proxy, so snap to the nearest level.
		if(isTouched==0 && scrollSpeed==0 && centerFlag!= 0)
		{
			dummyObj.transform.position = new Vector3(rectTransform.anchoredPosition.x,0,0);
			iTween.MoveTo(dummyObj, iTween.Hash("position", new Vector3((-600* (targetTheme-1)),transform.position.y), 
			                                    "time",0.5f, "easetype",iTween.EaseType.easeOutBack
			                                    ));
			centerFlag = 0;
		}
		rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x + scrollSpeed,rectTransform.anchoredPosition.y);
		
		// Clamp x to the range from -(totalLevels-1)*600 to 0; with 10 levels the left limit is
		// -5400. Hitting a bound zeroes speed, which starts the snap above on the next frame.
		if(rectTransform.anchoredPosition.x>0)
		{
			rectTransform.anchoredPosition = new Vector2(0,rectTransform.anchoredPosition.y);
			scrollSpeed=0;
		}
		if(rectTransform.anchoredPosition.x< -((totalLevels-1) *600))
		{
			rectTransform.anchoredPosition = new Vector2(-((totalLevels-1) *600),rectTransform.anchoredPosition.y);
			scrollSpeed=0;
		}

		targetTheme = -1 + ((int)rectTransform.anchoredPosition.x - 300)/600;
		targetTheme *= -1;
		
		// Swaps the background only when the nearest level changes; themeTextures is indexed by
		// level number minus one, so it needs an entry for each level position.
		if (currentTheme != targetTheme)
		{
			currentTheme = targetTheme;
			theme.texture = themeTextures[currentTheme-1];
		}

	}

 
	/// <summary>
	/// Slides the strip to level freshLevelUnlocked over 1.5 s, after which iTween calls
	/// unlockFreshLevel by name on this object; clearing centerFlag makes Update follow the proxy.
	/// </summary>
	public void scrollToNextLevel()
	{
		print("scrollToNextLevel");
		dummyObj.transform.position = new Vector3(rectTransform.anchoredPosition.x,0,0);
		iTween.MoveTo(dummyObj, iTween.Hash("position", new Vector3((-600* (PlayerPrefs.GetInt("freshLevelUnlocked")-1) ),transform.position.y), 
		                                    "time",1.5f, "easetype",iTween.EaseType.easeOutQuad,
		                                    "oncomplete","unlockFreshLevel",
		                                    "oncompletetarget", this.gameObject));
		centerFlag = 0;
	}
	
	void unlockFreshLevel()
	{
		// Levels beyond themeTextures.Length skip the unlock and clear animationFlag instead;
		// either way freshLevelUnlocked is reset to 0, so Awake no longer sees a pending unlock.
		int freshLevel = PlayerPrefs.GetInt("freshLevelUnlocked");
		print("Lvl "+freshLevel);
		if(freshLevel<=themeTextures.Length)
		{
			themeLock.gameObject.SetActive(true);
			ButtonResponderLevels butResp ;
			// Children are the buttons made in Awake in level order, so child freshLevel-1 is level
			// freshLevel.
			butResp = this.transform.GetChild(freshLevel-1).GetComponent<ButtonResponderLevels>();
			butResp.unlockLevel();
			butResp.mapIcon.texture=mapTextures [freshLevel-1];
			themeLock.gameObject.SetActive(false);
			print("UnlockFresh");
			butResp.watchVideoButton.gameObject.SetActive(false);
		}
		else
		{
			animationFlag=0;
			print("UnlockAllLevelssssss");
		}
		PlayerPrefs.SetInt ("freshLevelUnlocked",0);
	}
	
	/// <summary>
	/// Spawns the label at pos under the strip's parent, so it does not scroll with the strip, and
	/// scales it by screen height over 768: at 1536 pixels it doubles.
	/// </summary>
	public void popUpLabel(Vector2 pos)
	{
		tempButton =GameObject.Instantiate (fadeLabelPrefab, pos, fadeLabelPrefab.rotation );
		tempButton.SetParent(transform.parent);
		tempButton.localScale = tempButton.localScale *(Screen.height / 768f);
	}

	public void loading()
	{
		loadingBg.gameObject.SetActive (true);
	}
}
