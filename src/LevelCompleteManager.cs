/*
 * Shows the end-of-level screen after a game and handles its buttons. After a normal run the game
 * calls storeLevelStats. It pauses time, decides whether the level was cleared and saves
 * completion, unlocks and stars through DataBaseModel. It then calls
 * initAndShowLevelCompleteScreen to set sprites, labels, button positions and music, and logs
 * result events. A replay started from a report scene calls
 * initAndShowLevelCompleteScreenForRePlay instead, which judges the result against
 * QuestionGenerator's question count and sends the player back to that scene. Every button handler
 * checks the shared isTouchEnable flag so only the first tap acts, then changes scene or
 * broadcasts RE_START_GAME and destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelCompleteManager : MonoBehaviour
{

	public GameObject m_LevelCompleteContainer;
	public GameObject m_LabelSaveCount;
	public GameObject m_LevelCleared;
	public GameObject m_LevelCompleteButton;
	public GameObject m_NextLevelButton;
	public GameObject m_RetryButton;
	public GameObject m_Star;
	public GameObject m_ZombiesSave;

	private bool isGameOver = false;
	/// <summary>
	/// Correct-answer count of the last game, shown on the score label by
	/// initAndShowLevelCompleteScreen.
	/// </summary>
	private int zombiesSaveCount = 0;
	/// <summary>
	/// Stars earned; storeLevelStats sets it only when the level is cleared, and it picks the
	/// star_level_complete_ sprite.
	/// </summary>
	private int starCount = 0;
	private SoundManager soundManager;
	private Loop_BG_Sound_Manager loop_BG_Sound_Manager;

	/// <summary>
	/// Gate shared by every button handler: set true when a screen is shown and cleared on the
	/// first tap, so later taps are ignored.
	/// </summary>
	private bool isTouchEnable = false;

	void Start ()
	{	
		// Start only seeds ids and sound managers; both show methods read them again, so they do
		// not rely on Start having run first.
		levelId = Settings.get().levelId;
		worldId = Settings.get().worldId;
		soundManager = GameObject.Find ("SoundManger").GetComponent <SoundManager> ();
		loop_BG_Sound_Manager = GameObject.Find ("LoopBGSoundManager").GetComponent <Loop_BG_Sound_Manager> ();
	
	}
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Result flag read by initAndShowLevelCompleteScreen; storeLevelStats sets it before calling
	/// that method.
	/// </summary>
	private bool levelCleared = true;
	private int levelId = 1;
	private int worldId = 1;
	private int diffifulaty = 1;


	/// <summary>
	/// Replay variant: the next button gets the repost_button sprite and is rewired to return to
	/// the report scene, and the level button is hidden. The pass mark is half of
	/// QuestionGenerator's question count, compared as a float.
	/// </summary>
	public void initAndShowLevelCompleteScreenForRePlay (bool isDead, int noCorrectQuestions)
	{
		UISprite tSprite = m_NextLevelButton.GetComponentInChildren <UISprite> ();
		tSprite.spriteName = "repost_button";
		levelId = Settings.get().levelId;
		worldId = Settings.get().worldId;
		diffifulaty = Settings.get().difficultyId;
		UIEventListener.Get (m_NextLevelButton).onClick += GotoReportSceneScreenButtonTap;
		UIEventListener.Get (m_RetryButton).onClick += levelCompletRetryButtonTap;
		isTouchEnable = true;
		soundManager = GameObject.Find ("SoundManger").GetComponent <SoundManager> ();
		loop_BG_Sound_Manager = GameObject.Find ("LoopBGSoundManager").GetComponent <Loop_BG_Sound_Manager> ();
		m_LevelCompleteButton.SetActive(false);
		if (isDead) {
			levelCleared = false;
		} else if (noCorrectQuestions >= QuestionGenerator.getInstance ().maxQuestionInLevel () / 2f) {
			levelCleared = true;
		} else {
			levelCleared = false;
		}


		if (levelCleared) {
			loop_BG_Sound_Manager.PlayAudio (Loop_BG_Sound_Manager.PLAY_LIST.BG_WIN_SOUND);
			m_RetryButton.SetActive(false);
			// With retry hidden, an x offset of 0 centres the remaining button.
			m_NextLevelButton.GetComponent<UIAnchor>().relativeOffset.x = 0.0f;
					m_LevelCleared.GetComponent <UISprite> ().spriteName = "congratulations";
					m_LevelCleared.GetComponent <UISprite> ().MakePixelPerfect ();
			m_Star.SetActive(false);
			m_ZombiesSave.GetComponent <UISprite> ().spriteName = "score";
			m_ZombiesSave.GetComponent <UISprite> ().MakePixelPerfect ();
			// Shows text such as "5 / 8"; the (int) cast drops any fraction of the question count.
			m_LabelSaveCount.GetComponent <UILabel> ().text = "" + noCorrectQuestions + " / " + (int)QuestionGenerator.getInstance ().maxQuestionInLevel ();
	

		} else {
			loop_BG_Sound_Manager.PlayAudio (Loop_BG_Sound_Manager.PLAY_LIST.BG_LOOSE_SOUND);
			// Retry and report buttons sit symmetrically at -0.18 and 0.18.
			m_RetryButton.GetComponent<UIAnchor>().relativeOffset.x = -0.18f;
			m_NextLevelButton.GetComponent<UIAnchor>().relativeOffset.x = 0.18f;

			m_LevelCleared.GetComponent <UISprite> ().spriteName = "level_failed";
			m_LevelCleared.GetComponent <UISprite> ().MakePixelPerfect ();
			m_Star.SetActive(false);
			m_LabelSaveCount.GetComponent <UILabel> ().text = "" + noCorrectQuestions + " / " + (int)QuestionGenerator.getInstance ().maxQuestionInLevel ();

		}
	}

	/// <summary>
	/// Returns to the scene whose name was saved in local storage under
	/// PLAY_GAME_FROM_REPORT_SCENE_NAME.
	/// </summary>
	private void GotoReportSceneScreenButtonTap(GameObject go){
		if (isTouchEnable == false) {
			return;
		}
		isTouchEnable = false;
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		string reportSceneName = LocalStorage.Instance.GetString("PLAY_GAME_FROM_REPORT_SCENE_NAME");
		SceneManager.ChangeScene (reportSceneName, true);
	}

	/// <summary>
	/// Builds the normal result screen from levelCleared, starCount and zombiesSaveCount, which
	/// storeLevelStats sets before this call. It then logs a cleared or fail event named after
	/// difficulty, world and level.
	/// </summary>
	private void initAndShowLevelCompleteScreen ()
	{
		levelId = Settings.get().levelId;
		worldId = Settings.get().worldId;
		diffifulaty = Settings.get().difficultyId;
		UIEventListener.Get (m_LevelCompleteButton).onClick += levelCompletLevelButtonTap;
		UIEventListener.Get (m_NextLevelButton).onClick += levelCompletNextButtonTap;
		UIEventListener.Get (m_RetryButton).onClick += levelCompletRetryButtonTap;
		isTouchEnable = true;
		soundManager = GameObject.Find ("SoundManger").GetComponent <SoundManager> ();
		loop_BG_Sound_Manager = GameObject.Find ("LoopBGSoundManager").GetComponent <Loop_BG_Sound_Manager> ();
		if (levelCleared) {
			loop_BG_Sound_Manager.PlayAudio (Loop_BG_Sound_Manager.PLAY_LIST.BG_WIN_SOUND);
			m_RetryButton.GetComponent<UIAnchor>().relativeOffset.x = 0.0f;
			m_NextLevelButton.GetComponent<UIAnchor>().relativeOffset.x = 0.18f;

			// The world-cleared view appears only for level 7 on hard difficulty, and only when
			// DataBaseModel reports the whole world complete; storeLevelStats has already saved
			// this level's completion by then.
			if (levelId == 7 && diffifulaty == (int)Constants.DifficultyLevel.kLevelHard && DataBaseModel.getInstance ().isWorldCompleteForWorldId (worldId)) {
				m_LevelCleared.GetComponent <UISprite> ().spriteName = "congratulations";
				m_LevelCleared.GetComponent <UISprite> ().MakePixelPerfect ();
				m_Star.GetComponent <UISprite> ().spriteName = "star_level_complete_" + starCount;
				m_Star.GetComponent <UISprite> ().MakePixelPerfect ();
				m_RetryButton.gameObject.SetActive(false);
				m_ZombiesSave.GetComponent <UISprite> ().spriteName = "world_cleared";
				m_ZombiesSave.GetComponent <UISprite> ().MakePixelPerfect ();
				m_LabelSaveCount.gameObject.SetActive(false);
				// Event name example: difficulty 3 and world 2 give
				// MvZ_GAME_DIFFICULTY_3_WORLD_2_CLEARED.
				string worldClearedEventName = string.Format("MvZ_GAME_DIFFICULTY_{0}_WORLD_{1}_CLEARED", Settings.get().difficultyId, Settings.get().worldId);
				GameEvents.logFlurryEventWithParams(worldClearedEventName, null);
			} else {
				m_LevelCleared.GetComponent <UISprite> ().spriteName = "level_cleared_" + levelId;//completed Level
				m_LevelCleared.GetComponent <UISprite> ().MakePixelPerfect ();
				m_Star.GetComponent <UISprite> ().spriteName = "star_level_complete_" + starCount;
				m_Star.GetComponent <UISprite> ().MakePixelPerfect ();
				m_ZombiesSave.GetComponent <UISprite> ().spriteName = "score";
				m_ZombiesSave.GetComponent <UISprite> ().MakePixelPerfect ();
				m_LabelSaveCount.GetComponent <UILabel> ().text = "" + zombiesSaveCount;
			}

			// GameEvents packs the parameters into one string, which is sent under the single key
			// PP.
			Dictionary <string, string> dict = new Dictionary <string, string> ();
			dict.Add ("world_id", "" + Settings.get().worldId);
			dict.Add ("level_id", "" + Settings.get().levelId);
			dict.Add ("game_difficulty", "" + Settings.get().difficultyId);
			var dictStr = GameEvents.flurryParamStringForDict (dict);
			var dictParams = new Dictionary <string, string> ();
			dictParams.Add ("PP", dictStr);
			string logEvenName = string.Format ("MvZ_GAME_DIFFICULTY_{0}_WORLD_{1}_LEVEL_{2}_CLEARED", Settings.get().difficultyId, Settings.get().worldId, Settings.get().levelId);
			GameEvents.logFlurryEventWithParams (logEvenName, dictParams);

		} else {
			loop_BG_Sound_Manager.PlayAudio (Loop_BG_Sound_Manager.PLAY_LIST.BG_LOOSE_SOUND);

			// Failing level 7 on hard hides the heading, star and count and shows level_failed on
			// the m_ZombiesSave sprite instead. Both failure views hide the next button and move
			// retry to 0.18.
			if (levelId == 7 && diffifulaty == (int)Constants.DifficultyLevel.kLevelHard) {
				m_Star.SetActive(false);
				m_LabelSaveCount.SetActive(false);
				m_LevelCleared.SetActive(false);
				m_ZombiesSave.GetComponent <UISprite> ().spriteName = "level_failed";
				m_ZombiesSave.GetComponent <UISprite> ().MakePixelPerfect ();
				m_RetryButton.GetComponent<UIAnchor>().relativeOffset.x = 0.18f;
				m_NextLevelButton.SetActive(false);
			} else {
				m_LevelCleared.GetComponent <UISprite> ().spriteName = "level_failed";
				m_LevelCleared.GetComponent <UISprite> ().MakePixelPerfect ();
				m_Star.SetActive(false);
				m_LabelSaveCount.GetComponent <UILabel> ().text = "" + zombiesSaveCount;
				m_RetryButton.GetComponent<UIAnchor>().relativeOffset.x = 0.18f;
				m_NextLevelButton.SetActive(false);

			}

			Dictionary <string, string> dict = new Dictionary <string, string> ();
			dict.Add ("world_id", "" + Settings.get().worldId);
			dict.Add ("level_id", "" + Settings.get().levelId);
			dict.Add ("game_difficulty", "" + Settings.get().difficultyId);
			var dictStr = GameEvents.flurryParamStringForDict (dict);
			var dictParams = new Dictionary <string, string> ();
			dictParams.Add ("PP", dictStr);
			string logEvenName = string.Format ("MvZ_GAME_DIFFICULTY_{0}_WORLD_{1}_LEVEL_{2}_FAIL", Settings.get().difficultyId, Settings.get().worldId, Settings.get().levelId);
			GameEvents.logFlurryEventWithParams (logEvenName, dictParams);
		}
	}

	


	/// <summary>
	/// Level button: unpauses and returns to the level selection scene.
	/// </summary>
	private void levelCompletLevelButtonTap (GameObject go)
	{
		if (isTouchEnable == false) {
			return;
		}
		isTouchEnable = false;
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		// storeLevelStats set timeScale to 0, so each navigating handler sets it back to 1.
		Time.timeScale = 1.0f;
		GameEvents.logFlurryEventWithParams ("MvZ_LEVEL_COMPLETE_SCREEN_RETURN_TO_LEVEL_SELECTOR_PAGE", null);
		SceneManager.ChangeScene ("LevelScene", true);
	}

	/// <summary>
	/// Next button. After level 7 it leaves the game: on hard it goes to the world screen,
	/// otherwise it raises the difficulty by one and opens level selection, matching the unlock
	/// done in storeLevelStats. For other levels it advances levelId in Settings before
	/// broadcasting RE_START_GAME, then destroys this object.
	/// </summary>
	private void levelCompletNextButtonTap (GameObject go)
	{
		if (isTouchEnable == false) {
			return;
		}
		isTouchEnable = false;
		Time.timeScale = 1.0f;
		m_LevelCompleteContainer.SetActive (false);
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		if (levelId == 7) {
			GameEvents.logFlurryEventWithParams ("MvZ_World_COMPLETE_SCREEN_GO_TO_WORLD_SCREEN", null);
			if (Settings.get().difficultyId == (int)Constants.DifficultyLevel.kLevelHard) {
				SceneManager.ChangeScene ("WorldSceen", true);
			} else {
				// Builds on the stored diffifulaty, so medium (2) becomes 3.
				Settings.get().difficultyId = diffifulaty + 1;
				SceneManager.ChangeScene ("LevelScene", true);
			}
		} else {
			loop_BG_Sound_Manager.PlayAudio (Loop_BG_Sound_Manager.PLAY_LIST.BG_IN_GAME_SOUND);
			GameEvents.logFlurryEventWithParams ("MvZ_LEVEL_COMPLETE_SCREEN_START_NEXT_LEVEL", null);
			levelId++;
			Settings.get().levelId = levelId;
			Messenger.Broadcast("RE_START_GAME");
			Destroy(gameObject);
		}

	}

	/// <summary>
	/// Retry leaves Settings unchanged, so the RE_START_GAME broadcast replays the same level; this
	/// object is destroyed afterwards.
	/// </summary>
	private void levelCompletRetryButtonTap (GameObject go)
	{
		if (isTouchEnable == false) {
			return;
		}
		isTouchEnable = false;
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		loop_BG_Sound_Manager.PlayAudio (Loop_BG_Sound_Manager.PLAY_LIST.BG_IN_GAME_SOUND);
		GameEvents.logFlurryEventWithParams ("MvZ_LEVEL_COMPLETE_SCREEN_RESTART_LEVEL", null);
		Time.timeScale = 1.0f;
		m_LevelCompleteContainer.SetActive (false);
		Messenger.Broadcast("RE_START_GAME");
		Destroy(gameObject);

	}
	/// <summary>
	/// Entry point at game end. It pauses time and records the correct count. The level counts as
	/// cleared only when the player is alive and has at least half of the level's question total
	/// correct. It then saves progress, shows the screen, stores stars and logs the result.
	/// </summary>
	public void storeLevelStats (bool isDead, int noCorrectQuestions, int noWrongQuestions)
	{
		isGameOver = true;
		int difficultyId = Settings.get().difficultyId;
		Time.timeScale = 0.0f;
		int starsCount = 0;
		worldId = Settings.get().worldId;
		levelId = Settings.get().levelId;
		zombiesSaveCount = noCorrectQuestions;
		if (!isDead) {
			// The question total depends on the level: levels 1 and 7 have their own constants,
			// and other levels share one.
			int totalInLevel = levelId == 1 ? Constants.TotalNumberQusForLevel1 : levelId == 7 ? Constants.TotalNumberQusForLevel7 : Constants.TotalNumberQusForLevel2_to_6;
			// Integer division: a total of 7 gives 3, so 3 correct answers are enough.
			if (noCorrectQuestions >= totalInLevel / 2) {
				starsCount = numberOfStarsForScore (noWrongQuestions, noCorrectQuestions);
				
				DataBaseModel.getInstance ().setCompletedlevel (levelId, worldId, Settings.get().difficultyId);
				// Clearing level 7 unlocks level 1 of the same world at the next difficulty.
				if (levelId == 7) {//lastLevel
					DataBaseModel.getInstance ().unLockNextLevel (1, worldId, Settings.get().difficultyId + 1);
				} else {
					DataBaseModel.getInstance ().unLockNextLevel (levelId + 1, worldId, Settings.get().difficultyId);
				}
				levelCleared = true;
				starCount = starsCount;
				initAndShowLevelCompleteScreen ();
			} else {
				// -1 marks a failed attempt in the stored stars; the level selection screen hides
				// star sprites for it.
				starsCount = -1;
				levelCleared = false;
				initAndShowLevelCompleteScreen ();
			}
		} else {
			starsCount = -1;
			levelCleared = false;
			initAndShowLevelCompleteScreen ();
		}
		// Runs for every outcome, passing -1 when the level was not cleared.
		DataBaseModel.getInstance ().setStarsForLevel (starsCount, levelId, worldId, Settings.get().difficultyId);
	
		Dictionary <string, string> dict = new Dictionary <string, string> ();
		dict.Add ("world_id", "" + worldId);
		dict.Add ("level_id", "" + levelId);
		dict.Add ("game_difficulty", "" + Settings.get().difficultyId);
		dict.Add ("no_correct_questions", "" + noCorrectQuestions);
		dict.Add ("no_incorrect_questions", "" + noWrongQuestions);
		dict.Add ("stars", "" + starsCount);
		var dictStr = GameEvents.flurryParamStringForDict (dict);
		var dictParams = new Dictionary <string, string> ();
		dictParams.Add ("PP", dictStr);
		if (levelCleared) {
			GameEvents.logFlurryEventWithParams ("MvZ_LEVEL_COMPLETE", dictParams);
		} else {
			GameEvents.logFlurryEventWithParams ("MvZ_LEVEL_FAIL", dictParams);
		}

	}

	/// <summary>
	/// Stars come from the share of correct answers. 6 correct and 2 wrong is 75% and gives 3; 5
	/// and 4 is about 55.6% and gives 2; 4 and 5 is about 44.4% and gives 1; below 40% gives 0.
	/// With both counts zero the division yields NaN, every comparison fails and 0 is returned.
	/// </summary>
	private int numberOfStarsForScore (int noWrongQuestions, int noCureZombies)
	{
		float noWrong = noWrongQuestions;
		float noCure = noCureZombies;

		float userPerformancePerc = noCure / (noCure + noWrong) * 100;
		if (userPerformancePerc >= 75.0f && userPerformancePerc <= 100.0f) {
			return 3;
		} else if (userPerformancePerc >= 55.0f && userPerformancePerc < 75.0f) {
			return 2;
		} else if (userPerformancePerc >= 40.0f && userPerformancePerc < 55.0f) {
			return 1;
		} else {
			return 0;
		}
	}
	/// <summary>
	/// Returns a player id kept in local storage under PLAYER_DI, creating and storing a new GUID
	/// the first time.
	/// </summary>
	private string getPlayerId(){
		string playerId;
		if (!LocalStorage.Instance.HasKey("PLAYER_DI")) {
			playerId = System.Guid.NewGuid().ToString();
			LocalStorage.Instance.SetString("PLAYER_DI", playerId);
		}
		else {
			playerId = LocalStorage.Instance.GetString("PLAYER_DI");
		}
		return playerId;
	}

	/// <summary>
	/// Current UTC time in yyyy-MM-dd HH:mm:ss form, with a 24-hour clock.
	/// </summary>
	private string getCurrentDateTime(){
		
		return System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
	}
}
