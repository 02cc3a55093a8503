/*
 * Runs the level-select screen for the mini-game worlds. Start reads the world and difficulty from
 * Settings, loads the world's overlay and title sprite, asks DataBaseModel for the unlock state
 * and stars of nine levels, and sets each button's lock, number and star sprites. When a drag
 * ends, the difficulty is taken from the grid child that ends up centred. Tapping a level either
 * opens the purchase alert or saves the level, logs an event and changes scene by world.
 * isTouchEnable blocks repeated input, and the ITEM_PURCHASE message refreshes the unlock flag and
 * closes the alert.
 */
using System;
using UnityEngine;

public class MiniGameLevelSelectionManager : MonoBehaviour
{
	public GameObject m_GameBg;
	public GameObject m_Operator_Type;
	public UIDraggablePanel m_DragablePanel;
	public UIGrid m_MainGrid;
	public GameObject m_Loading_Text;
	public GameObject m_BackButton;
	public GameObject[] m_ArrLevel;
	public GameObject[] m_arrDifficulty;
	public UITexture m_LevelBg_Overlay;
	
	private string lockImageName = "lock";
	private string preStarImageName = "stars_";
	
	/// <summary>
	/// Holds star counts by level index. Only the first MiniGameNumLevels entries are filled; a
	/// negative value means no star sprite is shown.
	/// </summary>
	int[] noStars = new int[10];
	/// <summary>
	/// drawLevelScreen opens the first numLevelOpen buttons in order, whichever level numbers were
	/// actually reported as unlocked.
	/// </summary>
	int numLevelOpen = 0;
	/// <summary>
	/// Cleared before any scene change so further taps and Escape are ignored. It is set true again
	/// when the purchase alert opens instead.
	/// </summary>
	bool isTouchEnable = false;
	private int worldId = 1;
	/// <summary>
	/// 1-based: 1 is Easy, 2 is Medium, 3 is Hard. ScrollMapToCurrentIndex subtracts 1 to index
	/// m_arrDifficulty.
	/// </summary>
	private int levelDifficultyIndex = 0;
	/// <summary>
	/// m_ArrLevel needs at least this many entries, because init and drawLevelScreen index it up to
	/// this count.
	/// </summary>
	int MiniGameNumLevels = 9;
	
	public GameObject m_SoundManager;
	private SoundManager soundManager;
	private Loop_BG_Sound_Manager loop_BG_Sound_Manager;
	
	public GameObject m_PurchaseAlertViewContainer;
	bool isUnLockWorld = false;
	/// <summary>
	/// When this is true, Escape in Update closes the alert instead of leaving the screen.
	/// </summary>
	bool isUnLockWorldPopUpOpen = false;
	
	void PurchaseSuccessfullEvent()
	{
		// Re-reads the flag from Settings so that later taps on Level2–Level9 go straight through.
		isUnLockWorld = Settings.get().UnlockAllWorlds;
		print(" PurchaseSuccessfullEvent isUnLockWorld : " + isUnLockWorld);
		m_PurchaseAlertViewContainer.SetActive(false);
		isUnLockWorldPopUpOpen = false;
		Etcetera.HideProgressDialog();
	}
	
	// Use this for initialization
	void Start ()
	{
		worldId = Settings.get().worldId;
		isUnLockWorldPopUpOpen = false;
		Messenger.Cleanup();
		Messenger.AddListener("ITEM_PURCHASE", PurchaseSuccessfullEvent);
		isUnLockWorld = Settings.get().UnlockAllWorlds;
		m_PurchaseAlertViewContainer.SetActive(false);
		
		m_DragablePanel.onDragFinished += DragFinished;
		LocalStorage.Instance.SetBool("PLAY_GAME_FROM_REPORT", false);
		
		// Cycles through four overlays. For example, worldIndexId 6 gives (5 % 4) + 1 = 2, so
		// world_overlay_2 is loaded.
		string filePath = "world_overlay/world_overlay_" + (((Settings.get().worldIndexId - 1) % 4) + 1);
		m_LevelBg_Overlay.mainTexture = (Texture)Resources.Load(filePath);
		
		UIEventListener.Get(m_BackButton).onClick += backButtonTap;
		isTouchEnable = true;
		m_Loading_Text.SetActive(false);
		// init reads stars and unlocks before levelDifficultyIndex is set below; init does not use
		// that field.
		init();
		soundManager = m_SoundManager.GetComponent<SoundManager>();
		if(Settings.get().isPlayNewBgSound == true)
		{
			loop_BG_Sound_Manager = GameObject.Find("LoopBGSoundManager").GetComponent<Loop_BG_Sound_Manager>();
			loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.BG_SOUND);
			Settings.get().isPlayNewBgSound = false;
		}
		
		// Must be 1 to 3, since ScrollMapToCurrentIndex reads m_arrDifficulty[difficultyId - 1].
		levelDifficultyIndex = Settings.get().difficultyId;
		ScrollMapToCurrentIndex();
		
		string[] title_arr = {"level_5_title" , "level_6_title" , "level_7_title"};
		
		UISprite title = m_Operator_Type.GetComponent<UISprite>();
		// worldId 5, 6 and 7 map to title indices 0, 1 and 2. Any other world falls outside the
		// array.
		title.spriteName = title_arr[worldId - 5];
		title.MakePixelPerfect();
		
		ReSizeBg();
	}
	
	private void ReSizeBg()
	{
		Vector3 localScale;
		localScale = new Vector3();
		float w = Screen.width;
		float h = Screen.height;
		float screenAspect = w/h;
		float dWidth = screenAspect- 0.75f;
		
		localScale = m_GameBg.transform.localScale;
		// Stretches from a 0.75 aspect baseline. At 16:9 (aspect 1.778), dWidth is 1.028, so x
		// grows by about 113% and y by about 5.1%. An aspect of exactly 0.75 leaves the scale
		// unchanged, and z is set to 0.
		m_GameBg.transform.localScale = new Vector3(localScale.x+localScale.x*dWidth*1.1f , localScale.y+localScale.y*dWidth*0.05f , 0);
	}
	
	void ScrollMapToCurrentIndex ()
	{
		// Throws if levelDifficultyIndex is outside 1 to the array length.
		GameObject cp = m_arrDifficulty[levelDifficultyIndex - 1];
		cp.GetComponent<CenterOnObject>().CenterOnThis();
		UpdateGridPageControl ();
	}
	
	void UpdateGridPageControl()
	{
	}
	
	void DragFinished()
	{
		// Recentres first so that centeredObject reflects where the drag settled. The result is
		// then written to Settings so the difficulty persists.
		m_MainGrid.GetComponent<UICenterOnChild>().Recenter();
		
		GameObject centeredObject = m_MainGrid.GetComponent<UICenterOnChild>().centeredObject;
		string zoneName = centeredObject.name;
		levelDifficultyIndex = GetZoneIndexForZone(zoneName);
		Settings.get().difficultyId = levelDifficultyIndex;
		UpdateGridPageControl();
	}
	
	int GetZoneIndexForZone(string zoneName)
	{
		// Any name other than the three zone names gives 0.
		int retValue = 0;
		
		if(zoneName.Equals("1_Easy"))
		{
			retValue = 1;
		}
		else if(zoneName.Equals("2_Medium"))
		{
			retValue = 2;
		}
		else if(zoneName.Equals("3_Hard"))
		{
			retValue = 3;
		}
		
		return retValue;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			// While a scene change is pending, Escape does nothing.
			if(!isTouchEnable)
			{
				return;
			}
			if(isUnLockWorldPopUpOpen == true)
			{
				m_PurchaseAlertViewContainer.SetActive(false);
				isUnLockWorldPopUpOpen = false;
			}
			else
			{
				isTouchEnable = false;
				SceneManager.ChangeScene("WorldSceen", true);
			}
		}
	}
	
	void init()
	{
		numLevelOpen = 0;
		// Unlock state and stars are always queried at difficulty 1, whatever difficulty is
		// selected.
		int difficulty = 1;
		numLevelOpen = 0;
		for(int i=1; i<=MiniGameNumLevels; i++)
		{
			if (DataBaseModel.getInstance().isLevelUnLockedForLevel(i, worldId, difficulty))
			{
				numLevelOpen += 1;
			}
			noStars[i-1] = DataBaseModel.getInstance().getStarsForLevel(i, worldId, difficulty);
		}
		
		drawLevelScreen(difficulty);
		// Attaches levelTap only to the first numLevelOpen buttons. With 3 open, buttons 0 to 2
		// get it and the loop breaks at i = 2. With none open, no listener is added.
		for(int i=0; i<MiniGameNumLevels && numLevelOpen > 0; i++)
		{
			UIEventListener.Get(m_ArrLevel[i]).onClick += new UIEventListener.VoidDelegate(levelTap);
			
			if(numLevelOpen == i+1)
			{
				break;
			}
		}
	}	
	
	void drawLevelScreen(int difficulty)
	{
		for (int i = 0; i < MiniGameNumLevels; i++)
		{
			GameObject go = m_ArrLevel[i];
			Transform lockSpriteBtn = go.transform.FindChild("Lock");
			Transform noStarsSprite = go.transform.FindChild("Stars");
			Transform num = null;
			num = go.transform.FindChild("LevelNumber");
			//if i >= numLevelOpen show the lock image
			if (i < numLevelOpen)
			{
				lockSpriteBtn.gameObject.SetActive(false);
				num.gameObject.SetActive(true);
			} 
			else
			{
				lockSpriteBtn.gameObject.SetActive(true);
				num.gameObject.SetActive(false);
			}
			
			// A star count of 2, for example, selects sprite "stars_2". Any negative count hides
			// the star object.
			if(noStars[i] != -1 && noStars[i] >= 0)
			{
				UISprite sprite = noStarsSprite.gameObject.GetComponent<UISprite>();
				sprite.spriteName = preStarImageName+ noStars[i];
			} 
			else 
			{
				noStarsSprite.gameObject.SetActive(false);
			}
		}
	}
	
	void NextOnTap (GameObject go)
	{
		levelDifficultyIndex += 1;
		ScrollMapToCurrentIndex();
	}
	
	void PrevOnTap (GameObject go)
	{
		levelDifficultyIndex -= 1;
		ScrollMapToCurrentIndex();
	}
	
	void backButtonTap (GameObject go)
	{
		if (!isTouchEnable)
		{
			return;
		}
		// Cleared before the sound and scene change so a second tap cannot start another
		// transition.
		isTouchEnable = false;
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		SceneManager.ChangeScene("WorldSceen", true);
	}
	
	void levelTap(GameObject go)
	{
		if (!isTouchEnable)
		{
			return;
		}
		isTouchEnable = false;
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		
		// Level1 is always playable. Level2 to Level9 open the purchase alert unless isUnLockWorld
		// is set, and re-enable touch so the alert and Escape stay usable. A name matching none of
		// these keeps the previous levelId.
		if(go.name.Equals("Level1"))
		{
			Settings.get().levelId = 1;
		}
		else if(go.name.Equals("Level2"))
		{
			if(isUnLockWorld == false)
			{
				m_PurchaseAlertViewContainer.SetActive(true);
				m_PurchaseAlertViewContainer.GetComponent<PurchaseAlertViewManagerScript>().ShowAlertView();
				isUnLockWorldPopUpOpen = true;
				isTouchEnable = true;
				return;
			}
			Settings.get().levelId = 2;
		}
		else if(go.name.Equals("Level3"))
		{
			if(isUnLockWorld == false)
			{
				m_PurchaseAlertViewContainer.SetActive(true);
				m_PurchaseAlertViewContainer.GetComponent<PurchaseAlertViewManagerScript>().ShowAlertView();
				isUnLockWorldPopUpOpen = true;
				isTouchEnable = true;
				return;
			}
			Settings.get().levelId = 3;
		}
		else if(go.name.Equals("Level4"))
		{
			if(isUnLockWorld == false)
			{
				m_PurchaseAlertViewContainer.SetActive(true);
				m_PurchaseAlertViewContainer.GetComponent<PurchaseAlertViewManagerScript>().ShowAlertView();
				isUnLockWorldPopUpOpen = true;
				isTouchEnable = true;
				return;
			}
			Settings.get().levelId = 4;
		}
		else if(go.name.Equals("Level5"))
		{
			if(isUnLockWorld == false)
			{
				m_PurchaseAlertViewContainer.SetActive(true);
				m_PurchaseAlertViewContainer.GetComponent<PurchaseAlertViewManagerScript>().ShowAlertView();
				isUnLockWorldPopUpOpen = true;
				isTouchEnable = true;
				return;
			}
			Settings.get().levelId = 5;
		}
		else if(go.name.Equals("Level6"))
		{
			if(isUnLockWorld == false)
			{
				m_PurchaseAlertViewContainer.SetActive(true);
				m_PurchaseAlertViewContainer.GetComponent<PurchaseAlertViewManagerScript>().ShowAlertView();
				isUnLockWorldPopUpOpen = true;
				isTouchEnable = true;
				return;
			}
			Settings.get().levelId = 6;
		}
		else if(go.name.Equals("Level7"))
		{
			if(isUnLockWorld == false)
			{
				m_PurchaseAlertViewContainer.SetActive(true);
				m_PurchaseAlertViewContainer.GetComponent<PurchaseAlertViewManagerScript>().ShowAlertView();
				isUnLockWorldPopUpOpen = true;
				isTouchEnable = true;
				return;
			}
			Settings.get().levelId = 7;
		}
		else if(go.name.Equals("Level8"))
		{
			if(isUnLockWorld == false)
			{
				m_PurchaseAlertViewContainer.SetActive(true);
				m_PurchaseAlertViewContainer.GetComponent<PurchaseAlertViewManagerScript>().ShowAlertView();
				isUnLockWorldPopUpOpen = true;
				isTouchEnable = true;
				return;
			}
			Settings.get().levelId = 8;
		}
		else if(go.name.Equals("Level9"))
		{
			if(isUnLockWorld == false)
			{
				m_PurchaseAlertViewContainer.SetActive(true);
				m_PurchaseAlertViewContainer.GetComponent<PurchaseAlertViewManagerScript>().ShowAlertView();
				isUnLockWorldPopUpOpen = true;
				isTouchEnable = true;
				return;
			}
			Settings.get().levelId = 9;
		}
		
		m_Loading_Text.SetActive(true);
		// Stores the current difficulty for the game scene. With difficulty 2 and level 3, for
		// example, the event name is MvZ_GAME_DIFFICULTY_2_LAUNCH_WORLD_<world name>_LEVEL_3.
		Settings.get().difficultyId = levelDifficultyIndex;
		string flurryEventName = string.Format("MvZ_GAME_DIFFICULTY_{0}_LAUNCH_WORLD_{1}_LEVEL_{2}", Settings.get().difficultyId, Settings.get().GetWorldNameById(Settings.get().worldId), Settings.get().levelId);
		GameEvents.logFlurryEventWithParams(flurryEventName, null);
			
		// The scene change is deferred 0.1 s through Invoke, after the loading text has been
		// activated.
		Invoke("loadInGameScene", 0.1f);
	}
	
	void loadInGameScene()
	{
		// Cancels any other pending call of this method. A worldId outside 5 to 7 causes no scene
		// change, and touch stays disabled.
		CancelInvoke("loadInGameScene");
		
		if(Settings.get().worldId == 5)
		{
			SceneManager.ChangeScene("MiniGame_CompareCard", true);
		}
		else if(Settings.get().worldId == 6)
		{
			SceneManager.ChangeScene("MiniGame_CountYard", true);
		}
		else if(Settings.get().worldId == 7)
		{
			SceneManager.ChangeScene("MiniGame_NumberChase", true);
		}
	}
	
	
}
