/*
 * Drives the end-of-level screen. storeLevelStats records the result: it freezes the game with
 * timeScale 0 and saves completion, unlock and stars through DataBaseModel. It then builds the
 * screen with initAndShowLevelCompleteScreen. initAndShowLevelCompleteScreenForRePlay is a
 * separate public entry point that judges pass or fail from a correct-answer count and sends Next
 * back to a scene name stored in LocalStorage. The button handlers are wired at show time through
 * UIEventListener and share isTouchEnable, so once one handler proceeds the guarded ones return
 * early. From level BuyAtLevelIndex-1 onward, a purchase popup blocks Next until UnlockAllWorlds
 * is set, and Escape either closes that popup or acts as a button.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComperLevelCompleteManager : MonoBehaviour {

	public GameObject m_Congratulation;
	public GameObject m_LevelCompleteContainer;
	public GameObject m_LevelCleared;
	public GameObject m_LevelCompleteButton;
	public GameObject m_NextLevelButton;
	public GameObject m_RetryButton;
	public GameObject m_Star;
	private bool isGameOver = false;
	/// <summary>
	/// Star rating shown for a cleared level. storeLevelStats sets it from noLife before the screen
	/// is built, and it is appended to the star sprite name, so 3 gives star_level_complete_3.
	/// </summary>
	private int starCount;
	private SoundManager soundManager;
	private Loop_BG_Sound_Manager loop_BG_Sound_Manager;
	/// <summary>
	/// Set true when either show method wires the buttons and cleared by the first guarded handler
	/// that proceeds, so repeated taps do not change scenes or broadcast RE_START_GAME twice.
	/// </summary>
	private bool isTouchEnable;
	/// <summary>
	/// Chooses the win or fail layout and which analytics event is logged, so it must be set before
	/// initAndShowLevelCompleteScreen runs.
	/// </summary>
	private bool levelCleared = true;
	private Transform Tr_Panel;
	public GameObject PurchaseAlertViewContainer;
	/// <summary>
	/// With value 2, the purchase popup threshold is levelId &gt;= 1, and the ITEM_PURCHASE
	/// listener is added only when Start runs at levelId 1.
	/// </summary>
	private int BuyAtLevelIndex = 2;
	/// <summary>
	/// isUnLockWorldPopUpOpen records whether the purchase popup is showing, so Escape closes it
	/// instead of leaving the screen.
	/// </summary>
	private bool isUnLockWorld = false,isUnLockWorldPopUpOpen = false;
	/// <summary>
	/// Runs on the ITEM_PURCHASE message. It rereads the unlock flag, closes the popup and hides
	/// the progress dialog but does not advance, so the player taps Next again, which then passes
	/// the purchase gate once UnlockAllWorlds is true.
	/// </summary>
	private void PurchaseSuccessfullEvent() {
		isUnLockWorld = Settings.get().UnlockAllWorlds;
		
		print (" PurchaseSuccessfullEvent isUnLockWorld : " + isUnLockWorld);
		PurchaseAlertViewContainer.SetActive (false);
		isUnLockWorldPopUpOpen = false;
		Etcetera.HideProgressDialog ();
	}
	// Use this for initialization
	void Start () {
		soundManager = GameObject.Find ("SoundManger").GetComponent<SoundManager> ();
		loop_BG_Sound_Manager= GameObject.Find ("LoopBGSoundManager").GetComponent<Loop_BG_Sound_Manager> ();
		if(Settings.get().levelId == BuyAtLevelIndex-1)	{
			Messenger.AddListener("ITEM_PURCHASE", PurchaseSuccessfullEvent);
		}
		Tr_Panel = transform.parent;
	}
		
	void Update() {
		// Back key: it first closes an open purchase popup; otherwise it acts as the level-select
		// button if that button is active, or else as the report-scene button. Null is passed
		// because neither handler reads its argument.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if (isUnLockWorldPopUpOpen) {
				PurchaseAlertViewContainer.SetActive (false);
				isUnLockWorldPopUpOpen = false;
			}else{
				// go to previous scene
				GameObject go = null;
				if (m_LevelCompleteButton.activeInHierarchy) {
					levelCompletLevelButtonTap (go);
				} else {
					GotoReportSceneScreenButtonTap(go);
				}
			}
		}
	}
	/// <summary>
	/// Replay variant that takes the outcome from the caller instead of storeLevelStats. Next is
	/// relabelled and routed to the report scene, and the level-select button is hidden, so Escape
	/// also goes to the report scene. Handlers are added with +=, so each call adds another
	/// subscription.
	/// </summary>
	public void initAndShowLevelCompleteScreenForRePlay(bool isDead,int noCorrectQuestions) {
		UISprite nextButtonSprite = m_NextLevelButton.GetComponentInChildren<UISprite> ();
		nextButtonSprite.spriteName = "repost_button";
		m_Congratulation.SetActive(false);
		UIEventListener.Get(m_NextLevelButton).onClick += new UIEventListener.VoidDelegate((go)=>GotoReportSceneScreenButtonTap(go));
		UIEventListener.Get(m_RetryButton).onClick += new UIEventListener.VoidDelegate(levelCompletRetryButtonTap);
		isTouchEnable = true;
		// The sound managers are looked up again here, so the references are set even if this runs
		// before Start.
		soundManager = GameObject.Find ("SoundManger").GetComponent<SoundManager> ();
		loop_BG_Sound_Manager= GameObject.Find ("LoopBGSoundManager").GetComponent<Loop_BG_Sound_Manager> ();
		
		m_LevelCompleteButton.SetActive(false);
		// The pass threshold is half the level's question count as a float. With 10 questions, 5
		// correct passes; with 7 the threshold is 3.5, so 4 passes and 3 fails.
		if(noCorrectQuestions >= (QuestionGenerator.getInstance().maxQuestionInLevel() / 2.0f)) {
			levelCleared = true;
		}
		else
		{
			levelCleared = false;
		}
		// Death overrides the score, so a dead player fails whatever the count.
		if(isDead) {
			levelCleared = false;
		}
		// Win layout hides Retry and centres Next at offset 0; the fail layout spreads Retry and
		// Next to -0.18 and 0.18.
		if(levelCleared) {
			loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.BG_WIN_SOUND);
			m_RetryButton.SetActive(false);
			m_NextLevelButton.GetComponent<UIAnchor>().relativeOffset.x = 0f;
			m_LevelCleared.GetComponent<UISprite>().spriteName = "congratulations";
			m_LevelCleared.GetComponent<UISprite>().MakePixelPerfect();
			m_Star.SetActive(false);
		} else {
			loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.BG_LOOSE_SOUND);
			m_RetryButton.GetComponent<UIAnchor>().relativeOffset.x = -0.18f;
			m_NextLevelButton.GetComponent<UIAnchor>().relativeOffset.x =  0.18f;
			m_LevelCleared.GetComponent<UISprite>().spriteName = "level_failed";
			m_LevelCleared.GetComponent<UISprite>().MakePixelPerfect();
			m_Star.SetActive(false);
			m_Congratulation.SetActive(false);
		}
	}
	
	/// <summary>
	/// Changes to the scene whose name is stored under PLAY_GAME_FROM_REPORT_SCENE_NAME; it does
	/// not check isTouchEnable.
	/// </summary>
	void GotoReportSceneScreenButtonTap(GameObject go) {
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		string sceneName = LocalStorage.Instance.GetString ("PLAY_GAME_FROM_REPORT_SCENE_NAME");
		
		SceneManager.ChangeScene (sceneName, true);
	}
	
	/// <summary>
	/// Builds the normal end screen from levelCleared and starCount, which storeLevelStats sets
	/// first. A cleared level shows a per-level banner and star sprite and logs a clear event; a
	/// failed level hides the stars and Next, leaving only Retry, and logs a fail event.
	/// </summary>
	private void initAndShowLevelCompleteScreen() {
		UIEventListener.Get(m_LevelCompleteButton).onClick += new UIEventListener.VoidDelegate(levelCompletLevelButtonTap);
		UIEventListener.Get(m_NextLevelButton).onClick += new UIEventListener.VoidDelegate(levelCompletNextButtonTap);
		UIEventListener.Get(m_RetryButton).onClick += new UIEventListener.VoidDelegate(levelCompletRetryButtonTap);
		isTouchEnable = true;
		soundManager = GameObject.Find ("SoundManger").GetComponent<SoundManager> ();
		loop_BG_Sound_Manager= GameObject.Find ("LoopBGSoundManager").GetComponent<Loop_BG_Sound_Manager> ();
		if(levelCleared) {
			loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.BG_WIN_SOUND);
			m_RetryButton.GetComponent<UIAnchor>().relativeOffset.x = 0f;
			m_NextLevelButton.GetComponent<UIAnchor>().relativeOffset.x =  0.18f;
			// Level index 9 is treated as the last level. If DataBaseModel also reports the world
			// complete, the banner becomes world_cleared, Retry is hidden, and a world event is
			// logged in addition to the level event. Otherwise levelId 3, for example, gives
			// level_cleared_3.
			if(Settings.get().levelId == 9 && DataBaseModel.getInstance().isWorldCompleteForWorldId(Settings.get().worldId)) {
				m_LevelCleared.GetComponent<UISprite>().spriteName = "world_cleared";
				m_LevelCleared.GetComponent<UISprite>().MakePixelPerfect();
				m_Star.GetComponent<UISprite>().spriteName = "star_level_complete_"+starCount;
				m_Star.GetComponent<UISprite>().MakePixelPerfect();
				m_RetryButton.gameObject.SetActive(false);
				string evenyName = string.Format("MvZ_GAME_DIFFICULTY_{0}_WORLD_{1}_CLEARED",Settings.get().difficultyId,Settings.get().worldId);
				GameEvents.logFlurryEventWithParams(evenyName, null);
			} else {
				m_LevelCleared.GetComponent<UISprite>().spriteName = "level_cleared_"+Settings.get().levelId;
				m_LevelCleared.GetComponent<UISprite>().MakePixelPerfect();
				
				m_Star.GetComponent<UISprite>().spriteName = "star_level_complete_"+starCount;
				m_Star.GetComponent<UISprite>().MakePixelPerfect();
			}
			// The parameters are packed into one string by flurryParamStringForDict and sent under
			// the single key PP.
			Dictionary<string,string> flurryParams = new Dictionary<string, string> { {"world_id",""+Settings.get().worldId},{"level_id",""+Settings.get().levelId},{"game_difficulty",""+Settings.get().difficultyId}};
			string str = GameEvents.flurryParamStringForDict(flurryParams);
			Dictionary<string,string> flurryDict = new Dictionary<string, string> { {"PP",str}};
			string eventName = string.Format("MvZ_GAME_DIFFICULTY_{0}_WORLD_{1}_LEVEL_{2}_CLEARED", Settings.get().difficultyId, Settings.get().worldId, Settings.get().levelId);
			GameEvents.logFlurryEventWithParams(eventName, flurryDict);
		} else {
			loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.BG_LOOSE_SOUND);
			m_LevelCleared.GetComponent<UISprite>().spriteName = "level_failed";
			m_LevelCleared.GetComponent<UISprite>().MakePixelPerfect();
			m_Star.SetActive(false);
			m_RetryButton.GetComponent<UIAnchor>().relativeOffset.x = 0.18f;
			m_NextLevelButton.SetActive(false);
			m_Congratulation.SetActive(false);
			
			// The fail event puts 0 as the difficulty in both the parameter map and the event
			// name, for example MvZ_GAME_DIFFICULTY_0_WORLD_2_LEVEL_4_FAIL.
			Dictionary<string,string> flurryParams = new Dictionary<string, string> { {"world_id",""+Settings.get().worldId},{"level_id",""+Settings.get().levelId},{"game_difficulty",""+0}};
			string str = GameEvents.flurryParamStringForDict(flurryParams);
			Dictionary<string,string> flurryDict = new Dictionary<string, string> { {"PP",str}};
			string eventName = string.Format("MvZ_GAME_DIFFICULTY_{0}_WORLD_{1}_LEVEL_{2}_FAIL", 0,Settings.get().worldId, Settings.get().levelId);
			GameEvents.logFlurryEventWithParams(eventName, flurryDict);
		}
	}
	
	/// <summary>
	/// Goes to the level selector. timeScale is reset to 1 because storeLevelStats froze it at 0.
	/// </summary>
	void levelCompletLevelButtonTap(GameObject go) {
		if(!isTouchEnable)
			return;
		isTouchEnable = false;
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		Time.timeScale = 1;
		GameEvents.logFlurryEventWithParams("MvZ_LEVEL_COMPLETE_SCREEN_RETURN_TO_LEVEL_SELECTOR_PAGE", null);
		Settings.get ().isPlayNewBgSound = true;
		SceneManager.ChangeScene ("MiniGameLevelScene", true);
	}
	/// <summary>
	/// Next has two gates. The purchase gate runs first and ignores isTouchEnable: without
	/// UnlockAllWorlds, levelId 1 to 8 opens the popup and stops, while levels 0 and 9 or above
	/// pass. The touch guard then allows only one advance.
	/// </summary>
	void levelCompletNextButtonTap(GameObject go) {
		isUnLockWorld = Settings.get().UnlockAllWorlds;
		PurchaseAlertViewContainer.SetActive (false);
		if (isUnLockWorld || Settings.get ().levelId >= 9) {
			PurchaseAlertViewContainer.SetActive (false);
			isUnLockWorldPopUpOpen = false;
		} else {
			if (Settings.get ().levelId >= BuyAtLevelIndex-1) {
				PurchaseAlertViewContainer.SetActive (true);
				PurchaseAlertViewContainer.GetComponent<PurchaseAlertViewManagerScript>().ShowAlertView();
				isUnLockWorldPopUpOpen = true;
				return;
			} else {
				PurchaseAlertViewContainer.SetActive (false);
				isUnLockWorldPopUpOpen = false;
			}
		}
		if(!isTouchEnable)
			return;
		isTouchEnable = false;
		Time.timeScale = 1;
		m_LevelCompleteContainer.SetActive(false);
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		
		// From level 9 or above the player returns to the world scene. Otherwise the world's
		// background loop is restarted (worlds 5, 6 and 7 only), levelId is incremented before
		// RE_START_GAME is broadcast, and this screen destroys itself.
		if (Settings.get().levelId >= 9) {
			Settings.get ().isPlayNewBgSound = true;
			SceneManager.ChangeScene ("WorldSceen", true);
		} else {
			if(Settings.get().worldId == 5) {
				loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.COMPARE_BG);
			}else if(Settings.get().worldId == 6) {
				loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.COUNTYARD_BG);
			}else if(Settings.get().worldId == 7) {
				loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.NUMBER_CHASE_BG);
			}
			
			GameEvents.logFlurryEventWithParams("MvZ_LEVEL_COMPLETE_SCREEN_START_NEXT_LEVEL", null);
			Settings.get().levelId = Settings.get().levelId + 1;
			Messenger.Broadcast("RE_START_GAME");
			
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Restarts the same level with the same guard and background choice as Next, but leaves
	/// levelId unchanged.
	/// </summary>
	void levelCompletRetryButtonTap(GameObject go) {
		if(!isTouchEnable)
			return;
		isTouchEnable = false;
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		if(Settings.get().worldId == 5) {
			loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.COMPARE_BG);
		}else if(Settings.get().worldId == 6) {
			loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.COUNTYARD_BG);
		}else if(Settings.get().worldId == 7) {
			loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.NUMBER_CHASE_BG);
		}
		GameEvents.logFlurryEventWithParams("MvZ_LEVEL_COMPLETE_SCREEN_RESTART_LEVEL", null);
		Time.timeScale = 1;
		m_LevelCompleteContainer.SetActive(false);
		Messenger.Broadcast("RE_START_GAME");
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Entry point when a level ends. It freezes the game with timeScale 0, which the button
	/// handlers undo. A survivor gets the level marked complete, levelId+1 unlocked, and the
	/// remaining lives as stars; a death records -1. The screen is built before the stars are saved
	/// and the summary event is logged.
	/// </summary>
	public void storeLevelStats(bool isDead,int noLife) {
		isGameOver = true;
		int noCorrectQuestions = 0;
		Time.timeScale = 0;
		int stars;
		if(!isDead){
			stars = noLife;
			DataBaseModel.getInstance ().setCompletedlevel (Settings.get ().levelId, Settings.get ().worldId, Settings.get ().difficultyId);
			DataBaseModel.getInstance ().unLockNextLevel (Settings.get ().levelId + 1, Settings.get ().worldId, Settings.get ().difficultyId);
			
			levelCleared = true;
			starCount = noLife;
			initAndShowLevelCompleteScreen();
		} else {
			stars = -1;
			levelCleared = false;
			initAndShowLevelCompleteScreen();
		}
		DataBaseModel.getInstance().setStarsForLevel(stars, Settings.get().levelId, Settings.get().worldId ,Settings.get().difficultyId);
		// In this path the summary reports difficulty and both question counts as 0.
		Dictionary<string,string> flurryParams = new Dictionary<string, string> { {"world_id",""+Settings.get().worldId},{"level_id",""+Settings.get().levelId},{"game_difficulty",""+0},{"no_correct_questions",""+noCorrectQuestions},{"no_incorrect_questions",""+0},{"stars",""+stars}};
		string str = GameEvents.flurryParamStringForDict(flurryParams);
		Dictionary<string,string> flurryDict = new Dictionary<string, string> { {"PP",str}};
		if(levelCleared) {
			GameEvents.logFlurryEventWithParams("MvZ_LEVEL_COMPLETE", flurryDict);
		} else {
			GameEvents.logFlurryEventWithParams("MvZ_LEVEL_FAIL", flurryDict);
		}
	}
	
	/// <summary>
	/// Maps accuracy to 0 to 3 stars, with percent = cured / (cured + wrong) * 100. For example, 6
	/// cured and 2 wrong give 75 and 3 stars; 5 and 4 give about 55.6 and 2 stars; 2 and 3 give 40
	/// and 1 star. If both are 0, the float division gives NaN, which fails every range and returns
	/// 0.
	/// </summary>
	private int numberOfStarsForScore(int noWrongQuestions,int noCureZombies){
		float wrongAnsCount = noWrongQuestions;
		float value = (float)noCureZombies/((float)noCureZombies+wrongAnsCount) * 100.0f;
		if (value >= 75 && value <= 100) {
			return 3;
		} else if(value >= 55 && value < 75) {
			return 2;
		}else if(value >= 40 && value < 55) {
			return 1;
		}else {
			return 0;
		}
	}
}
