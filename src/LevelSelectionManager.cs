/*
 * Builds the level-selection screen for the current world. For each of three difficulties it reads
 * unlock state and stars from DataBaseModel, draws locks, numbers and stars on that difficulty's
 * level buttons, sets a boss sprite and wires taps on unlocked levels. The difficulty pages sit in
 * a draggable grid, and drags and arrow taps move levelDifficultyIndex, which drives arrow
 * visibility. Tapping a level stores level and difficulty in Settings, logs an event and loads the
 * game scene after a short delay. The back button and Escape return to the world screen, and
 * isTouchEnable lets only one navigation happen.
 */
using UnityEngine;
public class LevelSelectionManager : MonoBehaviour {

	public GameObject m_GameBg;
	public GameObject m_Operator_Type;
	public UIDraggablePanel m_DragablePanel;
	public UIGrid m_MainGrid;
	public GameObject m_BottomArrow;
	public GameObject m_TopArrow;
	public GameObject m_Loading_Text;
	public GameObject m_BackButton;
	public GameObject[] m_ArrLevel;
	public GameObject[] m_arrDifficulty;
	public GameObject[] m_ArrBossZombies;
	public UITexture m_LevelBg_Overlay;
	/// <summary>
	/// Count of unlocked levels for the difficulty init is processing; reset for each difficulty.
	/// </summary>
	private int numLevelOpen = 0;
	
	private bool isTouchEnable = false;

	public GameObject m_SoundManager;
	private SoundManager soundManager;
	private Loop_BG_Sound_Manager loop_BG_Sound_Manager;
	private string lockImageName = "lock";
	private string preStarImageName = "stars_";
	/// <summary>
	/// Stars per level for one difficulty at a time; init refills it before each drawLevelScreen
	/// call.
	/// </summary>
	private int[] noStars = new int[Constants.kNumLevels];
	private int worldId = 1;
	/// <summary>
	/// Difficulty page shown, 1 to 3; it indexes m_arrDifficulty and is written to
	/// Settings.difficultyId on drag end and on level tap.
	/// </summary>
	private int levelDifficultyIndex = 1;
	
	void Start ()
	{		
		worldId = Settings.get().worldId;
		m_DragablePanel.onDragFinished += DragFinished;
		LocalStorage.Instance.SetBool("PLAY_GAME_FROM_REPORT", false);

			// Cycles overlay textures 1 to 4: worldIndexId 6 gives (5 % 4) + 1 = 2.
			string overlayImageName = "world_overlay/world_overlay_" + ((Settings.get().worldIndexId-1) % 4 + 1);
			m_LevelBg_Overlay.mainTexture = (Texture)Resources.Load(overlayImageName);


		UIEventListener.Get (m_BackButton).onClick += backButtonTap;
		UIEventListener.Get (m_BottomArrow).onClick += NextOnTap;
		UIEventListener.Get (m_TopArrow).onClick += PrevOnTap;
		
		isTouchEnable = true;
		m_Loading_Text.SetActive (false);
		
		init ();
		
		soundManager = m_SoundManager.GetComponent<SoundManager> ();
		// Menu music starts only when the flag is set, and clearing it stops later visits from
		// restarting it.
		if (Settings.get().isPlayNewBgSound) {
			loop_BG_Sound_Manager = GameObject.Find ("LoopBGSoundManager").GetComponent <Loop_BG_Sound_Manager> ();
			loop_BG_Sound_Manager.PlayAudio (Loop_BG_Sound_Manager.PLAY_LIST.BG_SOUND);
			Settings.get().isPlayNewBgSound = false;
		}
		  

		levelDifficultyIndex = Settings.get().difficultyId;
		ScrollMapToCurrentIndex ();

		ReSizeBg ();
	}
	// re-size bg
	private void ReSizeBg ()
	{
		Vector3 tempScale;
		tempScale = new Vector3 ();
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		float screenAspect = screenWidth / screenHeight;
		// The stretch grows with the aspect ratio above 0.75. At 16:9 the excess is about 1.03, so
		// x scales by about 2.13 and y by about 1.05; z is set to 0.
		float tmp_scale = screenAspect - 0.75f;
		tempScale = m_GameBg.transform.localScale;

		m_GameBg.transform.localScale = new Vector3 (tempScale.x + tempScale.x * tmp_scale * (1.1f), 
		                                             tempScale.y + tempScale.y * tmp_scale * (0.05f),0);
	}
	
	// Center the grid on the selected difficulty.
	void ScrollMapToCurrentIndex ()
	{
		GameObject tChild = m_arrDifficulty[levelDifficultyIndex - 1];
		tChild.GetComponent<CenterOnObject>().CenterOnThis();
		UpdateGridPageControl ();
	}
	
	// Show or hide the arrows at the ends of the difficulty list.
	void UpdateGridPageControl ()
	{

		// Hiding the arrow at each end keeps arrow taps within difficulties 1 to 3.
		if (levelDifficultyIndex >= 3) {
			m_BottomArrow.SetActive (false);
		} else {
			m_BottomArrow.SetActive (true);
		}
		if (levelDifficultyIndex <= 1) {
			m_TopArrow.SetActive (false);
		} else {
			m_TopArrow.SetActive (true);
		}

	}
	
	void DragFinished ()
	
	{
		// After a drag the grid snaps to the nearest page, and that page's object name gives the
		// new difficulty.
		m_MainGrid.GetComponent <UICenterOnChild> ().Recenter ();
		GameObject tChild = m_MainGrid.GetComponent <UICenterOnChild> ().centeredObject;
		string zoneName = tChild.name;	
		levelDifficultyIndex = GetZoneIndexForZone (zoneName);
		Settings.get().difficultyId = levelDifficultyIndex;
		UpdateGridPageControl ();
	}
	
	/// <summary>
	/// Maps page object names to difficulty 1, 2 or 3; any other name gives 0.
	/// </summary>
	int GetZoneIndexForZone (string zoneName)
	{
		int nReturnIndex = 0;
		if (zoneName.Equals ("1_Easy")) {
			nReturnIndex = 1;
		} else if (zoneName.Equals ("2_Medium")) {
			nReturnIndex = 2;
		} else if (zoneName.Equals ("3_Hard")) {
			nReturnIndex = 3;
		}
		return nReturnIndex;
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (isTouchEnable == false) {
				return;
			}
			isTouchEnable = false;
			SceneManager.ChangeScene ("WorldSceen", true);
		}
	}


	private void init(){
	
		numLevelOpen = 0;
		string[] m_LevelImgName = { "add", "subtract", "multiply", "divide" };
		UISprite operatorSprite=m_Operator_Type.GetComponent<UISprite>();
		operatorSprite.spriteName=m_LevelImgName [worldId-1];
		operatorSprite.MakePixelPerfect();

		// m_ArrLevel is flat: difficulty d, level i sits at (d-1) * kNumLevels + i.
		for (int difficulty = 1 ; difficulty <= 3 ; difficulty ++) {
		numLevelOpen = 0;
		for (int i=1; i<=Constants.kNumLevels; i++) {
			if (DataBaseModel.getInstance ().isLevelUnLockedForLevel (i, worldId, difficulty)) {
				numLevelOpen ++;
			
			}
			noStars [i-1] = DataBaseModel.getInstance ().getStarsForLevel (i, worldId, difficulty);
		}
			drawLevelScreen (difficulty);
			// Boss sprite by world row and difficulty column: world 2 on medium gives boss_3.
			string[][] boss_image = new string[][]{new string[]{ "1", "2", "3" }, new string[]{ "2", "3", "4" }, new string[]{ "3", "4", "1" }, new string[]{ "4", "1", "2" }};
			UISprite m_Boss=m_ArrBossZombies[difficulty-1].GetComponent<UISprite>();
			m_Boss.spriteName="boss_"+boss_image[worldId-1][difficulty-1];
			m_Boss.MakePixelPerfect();
		// Only unlocked levels get a tap handler. With 3 open, indices 0 to 2 are wired and the
		// break ends the loop; with none open, nothing is wired.
		for (int i=0; i<Constants.kNumLevels && numLevelOpen >0; i++) {
			
			UIEventListener.Get (m_ArrLevel[(difficulty-1) * Constants.kNumLevels + i]).onClick += levelTap;
		if(numLevelOpen == i+1){
		break;
		}
	}
		} 
	
}
	
	// draw level screen information like stars, locked other..
	private void drawLevelScreen(int difficulty){
		for (int i=0; i<Constants.kNumLevels; i++) {

			GameObject tMainLvLImg = m_ArrLevel[(difficulty-1) * Constants.kNumLevels + i];
			Transform tLockObj = tMainLvLImg.transform.FindChild ("Lock");
			Transform tStarObj = tMainLvLImg.transform.FindChild ("Stars");
			Transform tLevelNumberObj = null;
			// Only the first six level objects are searched for a LevelNumber child; the seventh
			// only toggles its lock.
			if (i < 6) {
				tLevelNumberObj = tMainLvLImg.transform.FindChild ("LevelNumber");
			}
			if (i == 6) {
				if (i < numLevelOpen) {
					tLockObj.gameObject.SetActive (false );
				} else {
					tLockObj.gameObject.SetActive (true);
				}
			} else if (i < numLevelOpen) {
				tLockObj.gameObject.SetActive (false);
				tLevelNumberObj.gameObject.SetActive (true);
			} else {
				tLockObj.gameObject.SetActive (true);
				tLevelNumberObj.gameObject.SetActive (false);
				
			}
			// Star counts of 0 or more pick a stars_ sprite; -1, stored after a failed attempt,
			// hides the stars.
			if (noStars [i] != -1 && noStars [i] >= 0) {
				UISprite starSprite = tStarObj.gameObject.GetComponent <UISprite> ();
				starSprite.spriteName = "stars_" + noStars[i];
			} else {
				tStarObj.gameObject.SetActive (false);
			
			}
			
		}
	}

	private void NextOnTap(GameObject go)
	{
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		// UpdateGridPageControl hides the arrow at each end, which keeps this index in range.
		levelDifficultyIndex++ ;
		ScrollMapToCurrentIndex ();
		
	}
	
	private void PrevOnTap(GameObject go)
	{
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		levelDifficultyIndex-- ;
		
		ScrollMapToCurrentIndex ();
		
	}

	private void backButtonTap (GameObject go)
	{
		if (isTouchEnable == false) {
			return;
		}
		isTouchEnable = false;
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		SceneManager.ChangeScene ("WorldSceen", true);
	}

	private void levelTap (GameObject go)
	{
		if (isTouchEnable == false) {
			return;
		}
		isTouchEnable = false;
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		// Names other than Level1 to Level7 leave the previous levelId in Settings.
		if (go.name.Equals ("Level1")) {
			Settings.get().levelId = 1;
		}
		if (go.name.Equals ("Level2")) {
			Settings.get().levelId = 2;
		}
		if (go.name.Equals ("Level3")) {
			Settings.get().levelId = 3;
		}
		if (go.name.Equals ("Level4")) {
			Settings.get().levelId = 4;
		}
		if (go.name.Equals ("Level5")) {
			Settings.get().levelId = 5;
		}
		if (go.name.Equals ("Level6")) {
			Settings.get().levelId = 6;
		}
		if (go.name.Equals ("Level7")) {
			Settings.get().levelId = 7;
		}
		m_Loading_Text.SetActive (true);
		Settings.get().difficultyId = levelDifficultyIndex;
		string logEvenName = string.Format ("MvZ_GAME_DIFFICULTY_{0}_LAUNCH_WORLD_{1}_LEVEL_{2}", Settings.get().difficultyId, Settings.get().GetWorldNameById(Settings.get().worldId), Settings.get().levelId);
		GameEvents.logFlurryEventWithParams (logEvenName, null);
		// The scene change waits 0.1 s, after the loading text has been switched on.
		Invoke ("loadInGameScene", 0.1f);
	}
	
	private void loadInGameScene ()
	{
			CancelInvoke ("loadInGameScene");
			SceneManager.ChangeScene("inGameScene", true);
	}
	
}
