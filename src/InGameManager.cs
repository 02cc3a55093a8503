/*
 * Runs one level of a game in which enemies walk along two screen paths toward the player, each
 * carrying question data. Start measures how much wider the screen is than 4:3, widens the
 * background and path points by that amount, registers resetLevel for the restart message and
 * calls reSetInGame. reSetInGame clears old enemies, builds the wave into DataModel from level
 * data or at random, and chooses between the first tutorial and the level info labels. Each frame
 * gameLogic counts down a spawn timer, calls addEnemy and decides game over from the wave count,
 * ammo, bonus enemies and health read from DataModel and HudManager. followPath moves spawned
 * enemies point by point through coroutines: bosses at the end strike and walk back through
 * FollowBackPath, while other enemies strike, cost one unit of health and are destroyed; tutorial
 * overlays pause play through Time.timeScale until tapped, and their state is saved in
 * LocalStorage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameManager : MonoBehaviour
{
	/// <summary>
	/// Starts true so gameLogic does nothing until reSetInGame sets it false; it is set true again
	/// when a game over screen is shown.
	/// </summary>
	public bool isGameOver = true;
	/// <summary>
	/// Side for the next spawn when both paths hold equally many enemies; addEnemy flips it after
	/// every spawn, so with balanced paths spawns alternate, starting on the left.
	/// </summary>
	private bool isRight;
	private bool isFirstEntryPointPath1;
	private bool isFirstEntryPointPath2;
	
	/// <summary>
	/// Backward steps a boss has left; it is shared by all bosses, set to 4 in ShowClawAnimForBoss
	/// and decremented on every FollowBackPath call.
	/// </summary>
	private int iFollowBackCount;

	public UITexture m_InGameBg;
	
	/// <summary>
	/// Live enemies on screen; gameLogic uses its count for spawning and game over, and followPath
	/// removes an enemy when it reaches the end of its path.
	/// </summary>
	public List<GameObject> arrEnemyNode = new List<GameObject>();
	public GameObject ParentOfEnemyNode;
	/// <summary>
	/// Two path roots: index 0 feeds wayPointsPath1 and index 1 feeds wayPointsPath2 in
	/// initWayPoints.
	/// </summary>
	public GameObject[] Way = new GameObject[2];
	private HudManager HudManager_Script;
	/// <summary>
	/// Enemies still to be dealt with, reset from QuestionGenerator in reSetInGame and decremented
	/// when a normal enemy reaches the end; addEnemy multiplies it by one ammo unit to judge
	/// whether ammo is short.
	/// </summary>
	public int remainingZombiesCount;
	
	public GameObject m_SoundManager;
	public SoundManager soundManager;
	
	/// <summary>
	/// Countdown in seconds to the next spawn and game over check in gameLogic; reSetInGame sets
	/// 0.3 so the first check comes soon after a reset.
	/// </summary>
	public float time = 8f;
	public GameObject m_EnemyNodeContainer;
	public GameObject m_LevelInfoPopup;
	public UILabel m_LblWorld;
	public UILabel m_LblLevel;
	public UILabel m_LblDifficulty;
	
	/// <summary>
	/// Overlay states: -1 when the key was never stored (not yet shown), 1 while showing, and 0
	/// once tapped away and saved.
	/// </summary>
	private int bIsOpenOverLay1;
	private int bIsOpenOverLay2;
	private int bIsOpenOverLay3;
	
	public UITexture m_Tutorial;	
	
	// Loop BG sound
	private Loop_BG_Sound_Manager loop_BG_Sound_Manager;
	
	/// <summary>
	/// Aspect ratio minus 4:3; positive on wider screens, e.g. 16:9 gives about 1.778 - 1.333 =
	/// 0.444.
	/// </summary>
	private float diff;	
	/// <summary>
	/// Starting height of the level info popup, kept so showCurrLevelInfoPopup offsets from the
	/// same base on every reset.
	/// </summary>
	private float fLevelInfoPopupY;
	
	void Start()
	{
				
		float width 	 	= Screen.width;
		float height		= Screen.height;
		float currentRatio 	= width/height;
		float targetRatio	= 4.0f/3.0f;
		// Both the background stretch in init and the path shift in initWayPoints scale by this
		// value times 0.7.
		diff 				= currentRatio - targetRatio;
		fLevelInfoPopupY	= m_LevelInfoPopup.transform.localPosition.y;
		
		// Clears all message listeners before adding the restart listener, so the RE_START_GAME
		// message calls resetLevel on this manager.
		Messenger.Cleanup();
		Messenger.AddListener (Messenger.EventType.RE_START_GAME.ToString(), resetLevel);
		HudManager_Script = transform.gameObject.GetComponent<HudManager>();			
		// Worlds 5 and above share background_4; lower worlds use their own id, e.g. world 2 loads
		// InGameBg/background_2.
		string bgImageFullPath   = "InGameBg/background_"+ (Settings.get().worldId >= 5 ? 4 :Settings.get().worldId);
				
		m_InGameBg.mainTexture = (Texture)Resources.Load(bgImageFullPath);
		
		// Path points go into DataModel before init runs reSetInGame, which builds the wave and
		// spawns enemies that read those points.
		initWayPoints();
		init ();	
				
		soundManager = m_SoundManager.GetComponent<SoundManager>();
		loop_BG_Sound_Manager = GameObject.Find("LoopBGSoundManager").GetComponent<Loop_BG_Sound_Manager>();
		loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.BG_IN_GAME_SOUND);
		
		// Overlay
		m_Tutorial.gameObject.SetActive(true);
		// The tutorial object is briefly active while its tap handler is registered, then hidden
		// until an overlay is shown.
		UIEventListener.Get(m_Tutorial.gameObject).onClick += touchOverLayTap;
		m_Tutorial.gameObject.SetActive(false);
		
	}
	
	/// <summary>
	/// Widens the background and then starts the level; Start calls it once, while restarts go
	/// through resetLevel.
	/// </summary>
	void init(){
		// Resize Bg to fit high resolution screens
		Vector3 m_BgScale = m_InGameBg.transform.localScale;
		// Only x grows: with scale x 1 and diff 0.444 the new x is 1 + 1 × 0.444 × 0.7 ≈ 1.311; a
		// 4:3 screen leaves it at 1.
		m_InGameBg.transform.localScale = new Vector3(m_BgScale.x + (m_BgScale.x * diff*0.7f), m_BgScale.y, 0);
		
		reSetInGame ();
	}
	
	/// <summary>
	/// Brings the level to its starting state; it runs on first start and on each restart message.
	/// </summary>
	void reSetInGame()	{
		
		// Restores normal speed, since overlays set the time scale to 0.
		Time.timeScale = 1;
		
		Util.Log("[-- reSetInGame --] 1");
		
		time = 0.3f;
		remainingZombiesCount = 0;

		// Destroys enemies left from the previous round; entries already destroyed are skipped
		// before the list is emptied.
		foreach(GameObject go in arrEnemyNode){
			if(go != null) Destroy(go);		
		}	
		
		arrEnemyNode.Clear();
		
		Util.Log("[-- reSetInGame --] 2");
	
		Util.Log("[-- reSetInGame --] 3");
		
		Dictionary<string, string>  param = new Dictionary<string, string>(){
			{"world_id", "" + Settings.get().worldId},
			{"level_id", "" + Settings.get().levelId},
		};
					
		string _flurryParam = GameEvents.flurryParamStringForDict(param);
		
		Dictionary<string, string>	flurryParams = 	new Dictionary<string, string>{
			{"PP", _flurryParam},
		};
		GameEvents.logFlurryEventWithParams("MvZ_LEVEL_START", flurryParams);	
	
		Util.Log("[-- reSetInGame --] 4");
		
		// init overlay
		if( !LocalStorage.Instance.HasKey("IS_SHOW_OVERLAY_1") ) {
			bIsOpenOverLay1 = -1;
		} else {
			bIsOpenOverLay1 = LocalStorage.Instance.GetInt("IS_SHOW_OVERLAY_1");
		}
		if( !LocalStorage.Instance.HasKey("IS_SHOW_OVERLAY_2") ) {
			bIsOpenOverLay2 = -1;
		} else {
			bIsOpenOverLay2 = LocalStorage.Instance.GetInt("IS_SHOW_OVERLAY_2");
		}		
		if( !LocalStorage.Instance.HasKey("IS_SHOW_OVERLAY_3") ) {
			bIsOpenOverLay3 = -1;
		} else {
			bIsOpenOverLay3 = LocalStorage.Instance.GetInt("IS_SHOW_OVERLAY_3");
		}
		
		Util.Log("[-- reSetInGame --] 5");
		// On a first play, tutorial 1 is shown and the level info popup waits until it is tapped
		// away; otherwise the popup starts at once.
		if( bIsOpenOverLay1 == -1 ) {
			try {
				StartCoroutine( showOverLay1( ) );
			}
			catch (System.Exception e) {
				Util.Log("[showOverLay1] : " + e.Message);
			}
		} else {
			try {
				StartCoroutine( showCurrLevelInfoPopup() );
			}
			catch (System.Exception e) {
				Util.Log("[showCurrLevelInfoPopup] : " + e.Message);
			}
		}
		
		Util.Log("[-- reSetInGame --] 6");
		// In report mode the wave is random; otherwise it is read from level data for the current
		// world, level and difficulty.
		if ( LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT") )
		{			
			addWaveFromReport();
		}
		else
		{		
			addWave();
		}	
		
		Util.Log("[-- reSetInGame --] 7");

		// Read after the wave is built, because addWave sets up QuestionGenerator for this level.
		remainingZombiesCount = (int)QuestionGenerator.getInstance().maxQuestionInLevel();
		
		Util.Log("[-- reSetInGame --] 8");
		
		// Lets gameLogic run from the next frame on.
		isGameOver = false;		
		
		if(HudManager_Script == null) {
			HudManager_Script = transform.gameObject.GetComponent<HudManager>();		
		}
		
		
	}
	
	/// <summary>
	/// Handler for the restart message; the two steps are guarded separately, so a failure in
	/// reSetInGame still lets the HUD reset.
	/// </summary>
	void resetLevel(){
		try {
			reSetInGame();
		} catch (System.Exception) {
			Util.Log("[resetLevel] + reSetInGame ");
		}
		
		try {
			if(HudManager_Script != null) {
				HudManager_Script.reSetHUD();
			}
		} catch (System.Exception) {
			Util.Log("[resetLevel] + reSetHUD ");
		}		
	}
	
	void Update(){
		gameLogic();
	}
	
	/// <summary>
	/// The timed block runs only when the countdown expires, while the health check at the end runs
	/// every frame until the game is over.
	/// </summary>
	void gameLogic(){
		if(!isGameOver) {
			time -= Time.deltaTime;
			
			if(time <= 0) {						
				// Levels below 7 check every 8 s; level 7 and up every 0.8 s (8 × 0.1).
				time = 8.0f * (Settings.get().levelId < 7 ? 1.0f : 0.1f);
														
				// Wait For Level 7
				if(Settings.get().levelId < 7) {

					// Below level 7 at most two enemies are on screen; when none are left to spawn
					// and none are alive, the level ends with false passed to the game over
					// screen.
					if((arrEnemyNode.Count < 2 && DataModel.getModel().wave.totalEnemies > 0)) {
						addEnemy();
					} else if(DataModel.getModel().wave.totalEnemies <= 0 && arrEnemyNode.Count <= 0) {
						Util.Log("----Messeges.GAME_OVER 111111");
						HudManager_Script.showGameOverScreen(false, transform);
						isGameOver = true;
						return;
					} 
					
					// When nothing remains to spawn and ammo is out, the game ends unless a living
					// enemy carries the ammo bonus.
					if(DataModel.getModel().wave.totalEnemies <= 0 && HudManager_Script.getAmmo() <= 0) {
						bool noAmmoBonusAlive = true;
						foreach(GameObject go in arrEnemyNode){
							EnemyNode enemyNode 		= go.GetComponent<EnemyNode>();
							if(enemyNode.bonusType == (int)Constants.BonusType.AMMO) {
								noAmmoBonusAlive = false;
								break;
							}
						}

						if(noAmmoBonusAlive == true) {
							Util.Log("----Messeges.GAME_OVER 2222222");
							HudManager_Script.showGameOverScreen(false, transform);
							isGameOver = true;
							return;
						}
					}
				} else {
					
					// From level 7 on, one enemy is on screen at a time.
					if(DataModel.getModel().wave.totalEnemies > 0 && arrEnemyNode.Count == 0 ) {
						addEnemy();
					}
					
					// Out of ammo, the game ends only if the first four question type entries of
					// the current enemy are all 0; true is passed when that enemy still has
					// questions left, false otherwise.
					if(HudManager_Script.getAmmo() <= 0) {
						bool isNonePlus = true;
						// This early return also skips the health check below for this frame.
						if(arrEnemyNode.Count <= 0)	return;
						
						EnemyNode enemyNode = arrEnemyNode[0].GetComponent<EnemyNode>();
						
						for(int i = 0; i < 4; ++i) {
							if(enemyNode.arrQuestionType[i] != 0) {
								isNonePlus = false;
								break;
							}
						}
						
						if(isNonePlus == true) {
							Util.Log("----Messeges.GAME_OVER 333333");
							if(enemyNode.iremaningQus <= 0) {
								HudManager_Script.showGameOverScreen(false, transform);
							} else {
								HudManager_Script.showGameOverScreen(true, transform);
								
							}
							isGameOver = true;
							return;
						}
					}
				} 
			}
			
						
			// Health at or below zero ends the game, with true passed to the game over screen.
			if(HudManager_Script.getHealth() <= 0 ) {
				HudManager_Script.showGameOverScreen(true, transform);
				isGameOver = true;
				return;
			}
		}
	}
	
	/// <summary>
	/// Reads up to ten children named Point1 to Point10 under each path root and stops at the first
	/// missing one; clearAllData runs first so repeat calls do not stack points.
	/// </summary>
	void initWayPoints(){
		DataModel model = DataModel.getModel();
		model.clearAllData();
		for(int j = 0; j < Way.Length; ++j){
			for(int i = 0; i < 10; ++i){
				Transform tmp = Way[j].transform.FindChild("Point"+(i+1));
				if(tmp == null) break;
				
				WayPoint p = new WayPoint();
				// Child position is local to its root, so adding the root's position puts the
				// point in the enemy parent's space.
				p.position = tmp.localPosition + Way[j].transform.localPosition;
				// Shifts the point outward in proportion to the root's x, e.g. root x -200 with
				// diff 0.444 moves the point by -200 × 0.444 × 0.7 ≈ -62.2.
				p.position.x += (Way[j].transform.localPosition.x * diff*0.7f);
				p.scaleFactor = tmp.localScale;
				if(j == 0) {
					model.wayPointsPath1.Add(p);						
				} else if(j == 1) {
					model.wayPointsPath2.Add(p);						
				} 
			}
		}
	}
	
	
	/// <summary>
	/// Looks up the entry for the current world and level and turns its comma lists into ints for a
	/// Wave stored in DataModel.
	/// </summary>
	void addWave() {		
		DataModel model 				= 	DataModel.getModel();		
		List<int> enemyTypes 			=	new List<int>();
		List<int> enemiesPattern 		=	new List<int>();
		int iTotalEnemies				=	0;
		int iQuizLevel					=	0;
		List<int> arrQuizTypes 			=	new List<int>() ;
		
		List<LevelsInfo> difficulty 	= 	new List<LevelsInfo>();
		
		string[] sLevels 				= 	new string[] {"Levels_Easy", "Levels_Medium", "Levels_Hard"};
		
		// difficultyId runs from 1, so 1 loads Levels_Easy, 2 Levels_Medium and 3 Levels_Hard.
		difficulty 	= 	Util.DeSerializeFromResource<List<LevelsInfo>>( sLevels[Settings.get().difficultyId - 1] );
		
		for (int i=0; i<difficulty.Count; ++i) {
			// Only the first matching entry is used; with no match the wave has 0 enemies and
			// empty lists.
			if(difficulty[i].WorldId == Settings.get().worldId && difficulty[i].LevelId == Settings.get().levelId) {
				iTotalEnemies = difficulty[i].TotalEnemies;
				string[] enemyTypesTmp = difficulty[i].EnemyType.Split(',');
				
				for (int j=0; j<enemyTypesTmp.Length; ++j) {
					enemyTypes.Add(int.Parse(enemyTypesTmp[j]));		
				}
				
				string[] enemiesPatternTmp = difficulty[i].EnemiesPattern.Split(',');
				
				for (int j=0; j<enemiesPatternTmp.Length; ++j) {
					enemiesPattern.Add(int.Parse(enemiesPatternTmp[j]));		
				}
				
				iQuizLevel = difficulty[i].QuizLevel;
				
				string[] aiQuizTypes = difficulty[i].QuizType.Split(',');
				for(int j = 0; j < aiQuizTypes.Length; ++j){
					arrQuizTypes.Add(int.Parse(aiQuizTypes[j]));
				}
				break;
			}
		}
	
		Wave wave 						=	new Wave();
		
		wave.initWithValues(iTotalEnemies, enemyTypes, enemiesPattern, arrQuizTypes);
		
		// The question count is Constants.TotalNumberQusForLevel7 on level 7 and the wave's enemy
		// count on any other level.
		QuestionGenerator.getInstance().intializeWithLevel(iQuizLevel, wave.arrQizType, Settings.get().difficultyId, Settings.get().levelId == 7 ? Constants.TotalNumberQusForLevel7 : wave.totalEnemies);
		
		model.wave 						=	wave;
		
	}
	
	/// <summary>
	/// Builds a random wave for report mode, sized from the question count QuestionGenerator holds
	/// at this point, with quiz type 1.
	/// </summary>
	void addWaveFromReport() {		
		DataModel model 				= 	DataModel.getModel();		
		List<int> enemyTypes 			=	new List<int>();		
		int iTotalEnemies				=	(int)QuestionGenerator.getInstance().maxQuestionInLevel();					
		List<int> enemiesPattern 		=	new List<int>();		
		
		for (int i=0; i<2; ++i) {
			// Random.Range with ints excludes the maximum, so each of the two types is 1 to 4.
			enemyTypes.Add(Random.Range(1, 5));	
		}
		
		for (int i=0; i<iTotalEnemies; ++i) {
			// A roll of 1 to 6 taken mod 2 gives index 1 for odd rolls and 0 for even, so each of
			// the two types is picked with equal chance.
			int index	=	Random.Range(1, 7);
			index %= 2;
			enemiesPattern.Add(enemyTypes[index]);	
		}
		
		
	
		Wave wave 						=	new Wave();
		List<int> arrQuizTypes 			=	new List<int>{ 1};
		
		wave.initWithValues(iTotalEnemies, enemyTypes, enemiesPattern, arrQuizTypes);
		
		model.wave 						=	wave;
		
	}
	
	
	Wave getCurrentWave(){
		return DataModel.getModel().wave;
	}

	/// <summary>
	/// Spawns one enemy: picks its type from the wave pattern, picks a side, decides on a bonus,
	/// then places it at its first point and starts its walk.
	/// </summary>
	void addEnemy(){
		DataModel model 				= 	DataModel.getModel();
		Wave wave 						= 	getCurrentWave();
		
		if(wave.totalEnemies <= 0) return;
		
		// The pattern is read from its end: with 5 enemies left this spawn uses index 4, and the
		// decrement below moves the next spawn to index 3.
		wave.enemyType = wave.arrEnemiesPattern[wave.totalEnemies-1];
		
		int pathId						= 	Constants.kLeftPathId;
		
		int currNoOfEnemsiesPath0 		= 	0;
		int currNoOfEnemsiesPath1		= 	0;
		
		// Counts live enemies per side, treating those not flagged right as path 0.
		for (int i=0; i<arrEnemyNode.Count; i++) {
			GameObject enemyObject 		= 	arrEnemyNode[i];
			
			if(enemyObject != null) {
				EnemyNode enemyNode 	= 	enemyObject.GetComponent<EnemyNode>();

				if(enemyNode.bIsRightEnemy == true) {
					currNoOfEnemsiesPath1++;
				} else {
					currNoOfEnemsiesPath0++;
				}
			}
		}
		
		// When counts differ, the larger count decides: more path 0 enemies sets isRight false,
		// otherwise true; on a tie the value from the last spawn stands.
		if(currNoOfEnemsiesPath0 != currNoOfEnemsiesPath1) {
			isRight = (currNoOfEnemsiesPath0 > currNoOfEnemsiesPath1 ? false: true);
		} 
			
			
		bool isFirstEntry		 		= 	false;
	
		// Uses the chosen side and flips isRight, so the value passed on below is true exactly
		// when this enemy went left.
		if(isRight == true) {
			pathId						=	Constants.kRightPathId;	
			isRight						=	false;
			isFirstEntryPointPath1		=	false;
			isFirstEntry 				= 	true;
		} else {
			pathId						=	Constants.kLeftPathId;			
			isRight						=	true;
			isFirstEntryPointPath2		=	false;
			isFirstEntry 				= 	true;
		}	
		
		int bonusType					= 	(int)Constants.BonusType.NULL;
		
		// A new bonus is given only when no living enemy already carries an ammo or health bonus.
		bool noBonusEnemyAlive				=	true;
		foreach(GameObject enemyObject in arrEnemyNode){
			EnemyNode enemyNode 		= 	enemyObject.GetComponent<EnemyNode>();
			if(enemyNode.bonusType == (int)Constants.BonusType.AMMO || enemyNode.bonusType == (int)Constants.BonusType.HEALTH) {
				noBonusEnemyAlive			=	false;
				break;
			}
		}
		
		if(noBonusEnemyAlive) {
			
			float playerHealth 			=	HudManager_Script.getHealth();
			// Ammo still needed if every remaining enemy costs one ammo unit, e.g. 5 remaining
			// with one unit of 2 needs 10.
			float neededAmmo 			=	HudManager_Script.iOneAmmo * remainingZombiesCount;
			
			// Low means health at or below two health units; with both low health and short ammo
			// the bonus is a random 1 or 2, otherwise the one that is short, and none when neither
			// is.
			if(playerHealth <= (HudManager_Script.iOneHealth * 2) && HudManager_Script.getAmmo() < neededAmmo) {
				bonusType 				= 	Random.Range(1, 3);
			} else if( playerHealth <= (HudManager_Script.iOneHealth * 2) ) {
				bonusType 				= 	(int)Constants.BonusType.HEALTH;
			} else if( HudManager_Script.getAmmo() < neededAmmo) {
				bonusType 				= 	(int)Constants.BonusType.AMMO;
			}
		}
		

		// Counts this enemy as spawned; the name below uses the count after the decrement.
		wave.totalEnemies--;

		int startWayPoint 				= 	 0;		
		
		// The first health bonus spawned on a profile brings up tutorial 3 one second later.
		if( bonusType == (int)Constants.BonusType.HEALTH) {
					
			if(bIsOpenOverLay3 == -1) {
				Invoke("showOverLay3", 1f);
			}
			
		}
		
		
		// The enemy starts at zero scale with a short grow tween, then is placed and scaled at its
		// first way point before walking.
		GameObject oneEnemy 			= 	(GameObject)Instantiate(Resources.Load("Prefabs/EnemyNode"));
		
		oneEnemy.transform.localScale = Vector3.zero;
		TweenScale enemyAnim = oneEnemy.GetComponent<TweenScale>();
		enemyAnim.Reset();
		enemyAnim.duration = 0.1f;
		enemyAnim.from = Vector3.zero;
		enemyAnim.to = new Vector3(0.1f, 0.1f, 0.1f);
		enemyAnim.Play(true);
		
		
		oneEnemy.name 					= 	"EnemyNode"+wave.totalEnemies;
		// Starts at way point 0 of the chosen path, carrying the bonus and the flag worked out
		// above.
		oneEnemy.gameObject.GetComponent<EnemyNode>().initializeEnemyNode(pathId, wave, startWayPoint, bonusType, isRight && isFirstEntry == true);
		oneEnemy.transform.parent 		= 	ParentOfEnemyNode.transform;
		WayPoint wayPoint 				= 	oneEnemy.gameObject.GetComponent<EnemyNode>().getCurrentWayPoint();
		oneEnemy.transform.localPosition = 	wayPoint.position;
		oneEnemy.transform.localScale 	= 	wayPoint.scaleFactor;
		arrEnemyNode.Add(oneEnemy.gameObject);
		followPath(oneEnemy.gameObject);
	}
	
	/// <summary>
	/// Moves an enemy one step toward its next way point and schedules itself again after the step;
	/// at the end of the path it starts the strike.
	/// </summary>
	void followPath(GameObject go){
		if(go == null) return;
		
		EnemyNode enemy = go.GetComponent<EnemyNode>();
		if(enemy == null || enemy.isEnemyDei == true) return;
		
		// Dead state is checked again after fetching the next point before any tween starts.
		WayPoint wayPoint = enemy.getNextWayPoint();			
		if(enemy.isEnemyDei == true) return;
		
		if(wayPoint != null){			
			// Get time required for movement
			
			
			Vector3 posFrom = go.transform.localPosition;
			Vector3 posTo = wayPoint.position;
			
			// Bosses keep x at 0 at both ends, so they move only up or down the middle of the
			// screen.
			if( enemy.enemyType == (int)EnemyNode.enemyTuype.BOSS_1 || enemy.enemyType == (int)EnemyNode.enemyTuype.BOSS_2 || enemy.enemyType == (int)EnemyNode.enemyTuype.BOSS_3 || enemy.enemyType == (int)EnemyNode.enemyTuype.BOSS_4 ) {
				posFrom = new Vector3(0, go.transform.localPosition.y, go.transform.localPosition.z);
				posTo = new Vector3(0, wayPoint.position.y,wayPoint.position.z );
			}
			
			

			float currDist = Vector3.Distance(go.transform.localPosition, posTo);
			
			float time = 3.0f;

			TweenPosition posTween = go.GetComponent<TweenPosition>();
			posTween.Reset();
			posTween.duration = time;
			posTween.from = posFrom;
			posTween.to = posTo;
			posTween.Play(true);
			
			Vector3 scaleFrom = go.transform.localScale;
			Vector3 targetScale = wayPoint.scaleFactor;
			
			TweenScale scaleTween = go.GetComponent<TweenScale>();
			scaleTween.Reset();
			scaleTween.duration = time;
			scaleTween.from = scaleFrom;
			scaleTween.to = targetScale;
			scaleTween.Play(true);
			
			UISprite sprite = go.GetComponentInChildren<UISprite>();
			// Each forward step raises the sprite depth by one, so enemies further along draw
			// above those behind.
			sprite.depth = sprite.depth + 1;
			
			StartCoroutine(IEnumeratorFollow(time,go));				
		} else {	
			
			// With no next point the enemy has reached the player.
			if( enemy.enemyType == (int)EnemyNode.enemyTuype.BOSS_1 || enemy.enemyType == (int)EnemyNode.enemyTuype.BOSS_2 || enemy.enemyType == (int)EnemyNode.enemyTuype.BOSS_3 || enemy.enemyType == (int)EnemyNode.enemyTuype.BOSS_4 ) {
				// On boss icon reached and then back to the begining	
				StartCoroutine(ShowClawAnimForBoss(go));
			} else {
				// On enemy reached
				enemy.isEnemyDei = true;
				// The enemy leaves the live list at once, while its object is destroyed after the
				// strike delay in ShowClawAnim.
				remainingZombiesCount--;
				StartCoroutine(ShowClawAnim(go));
				arrEnemyNode.Remove(go);
			}
		}
	}
	
	/// <summary>
	/// Steps a boss back toward the start in 0.5 s moves while iFollowBackCount is positive, then
	/// sends it forward again.
	/// </summary>
	void FollowBackPath(GameObject go){
		if(go == null)	return;

		EnemyNode enemy 		= 	go.GetComponent<EnemyNode>();
		if(enemy == null || enemy.isEnemyDei == true) 	return;
		
		WayPoint wayPoint 		= 	enemy.getPrevWayPoint();			
		
		// With the count set to 4 the calls see 4, 3, 2 and 1 and move back, and the fifth call
		// sees 0 and turns forward.
		if(wayPoint != null && iFollowBackCount > 0) {
			
			// Get time required for movement
			
			Vector3 posFrom 	= 	go.transform.localPosition;
			Vector3 posTo 		= 	wayPoint.position;
			
			if( enemy.enemyType == (int)EnemyNode.enemyTuype.BOSS_1 || enemy.enemyType == (int)EnemyNode.enemyTuype.BOSS_2 || enemy.enemyType == (int)EnemyNode.enemyTuype.BOSS_3 || enemy.enemyType == (int)EnemyNode.enemyTuype.BOSS_4 ) {
				posFrom 		= 	new Vector3(0, go.transform.localPosition.y, go.transform.localPosition.z);
				posTo 			= 	new Vector3(0, wayPoint.position.y,wayPoint.position.z);
			}
			
			float currDist 		= 	Vector3.Distance(go.transform.localPosition, posTo);
			float time 			= 	0.5f;

			TweenPosition posTween = go.GetComponent<TweenPosition>();
			posTween.Reset();
			posTween.duration = time;
			posTween.from = posFrom;
			posTween.to = posTo;
			posTween.Play(true);
			

			Vector3 scaleFrom = go.transform.localScale;
			Vector3 targetScale = wayPoint.scaleFactor;
			
			TweenScale scaleTween = go.GetComponent<TweenScale>();
			scaleTween.Reset();
			scaleTween.duration = time;
			scaleTween.from = scaleFrom;
			scaleTween.to = targetScale;
			scaleTween.Play(true);
			
			UISprite sprite 	= 	go.GetComponentInChildren<UISprite>();
			// Moving back lowers depth by one per step, undoing the raise made in followPath.
			sprite.depth = sprite.depth-1;
			
			StartCoroutine(IEnumeratorFollowBack(time,go));				
		} else {

			// Zero delay: the forward walk resumes on the next coroutine step.
			StartCoroutine(IEnumeratorFollow(0,go));				
		}
		// Decremented on every call, including the one that turns the boss forward.
		iFollowBackCount--;
	}
	
	/// <summary>
	/// Jitters this manager's transform by ±10 in x and ±2 in y in 18 tweens of 0.03 s, about 0.5 s
	/// in all, and ends back at the starting position.
	/// </summary>
	IEnumerator showShakeEffect() {
		Vector3 currentPos = transform.localPosition;
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x + 10f, currentPos.y + 2f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x - 10f, currentPos.y - 2f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x + 0f, currentPos.y + 0f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x - 10f, currentPos.y - 2f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x + 10f, currentPos.y + 2f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x + 0f, currentPos.y + 0f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		
		
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x + 10f, currentPos.y + 2f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x - 10f, currentPos.y - 2f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x + 0f, currentPos.y + 0f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x - 10f, currentPos.y - 2f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x + 10f, currentPos.y + 2f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x + 0f, currentPos.y + 0f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		
		
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x + 10f, currentPos.y + 2f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x - 10f, currentPos.y - 2f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x + 0f, currentPos.y + 0f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
				
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x - 10f, currentPos.y - 2f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x + 10f, currentPos.y + 2f, currentPos.z));
		yield return new WaitForSeconds(0.03f);
		TweenPosition.Begin(transform.gameObject, 0.03f, new Vector3(currentPos.x + 0f, currentPos.y + 0f, currentPos.z));
	}
	
	
	/// <summary>
	/// Strike by a normal enemy: shows the claw, shakes, records the first question as answered
	/// wrong, waits 0.7 s, removes one health unit on the enemy's path and destroys it.
	/// </summary>
	IEnumerator ShowClawAnim(GameObject go) {
		EnemyNode enemyNode 			= 	go.GetComponent<EnemyNode>();
		enemyNode.setClawAnimation();			
		StartCoroutine(showShakeEffect());	
		
		
		QuestionSprite questionSpriteForStats 	= enemyNode.arrQuestionSprite[0];
		HudManager_Script.InCorrectQuestionStats(questionSpriteForStats, enemyNode.correctAnswer);
		
		// Health drops only after the wait, so the health check in gameLogic sees the loss 0.7 s
		// after the strike.
		yield return new WaitForSeconds(0.7f); 
		
		HudManager_Script.reduceHealthBy(HudManager_Script.iOneHealth, enemyNode.pathIdentifier);
			
		Destroy(go);
	}
	
	/// <summary>
	/// Strike by a boss: claw, shake and after 0.7 s one unit of health lost, but the boss stays
	/// alive, resets its texture and walks back.
	/// </summary>
	IEnumerator ShowClawAnimForBoss(GameObject go) {
		
		EnemyNode enemyNode 			= 	go.GetComponent<EnemyNode>();
		enemyNode.setClawAnimation();
		StartCoroutine(showShakeEffect());
			
		yield return new WaitForSeconds(0.7f);
		
		enemyNode 						= 	go.GetComponent<EnemyNode>();
		HudManager_Script.reduceHealthBy(HudManager_Script.iOneHealth, enemyNode.pathIdentifier);	

		enemyNode.initWithTextureEnemyType();				
		// Gives the boss four steps back before FollowBackPath sends it forward again.
		iFollowBackCount = 4;	
		StartCoroutine(IEnumeratorFollowBack(0, go));				
	}
	
	/// <summary>
	/// Waits the step time, then runs the next forward step.
	/// </summary>
	IEnumerator IEnumeratorFollow(float time, GameObject go){
		yield return new WaitForSeconds (time);		
		followPath(go);				
	}
	IEnumerator IEnumeratorFollowBack(float time, GameObject go){
		yield return new WaitForSeconds (time);		
		FollowBackPath(go);				
	}
	
	
	/// <summary>
	/// Shows world, level and difficulty for 4.1 s, except in report mode.
	/// </summary>
	IEnumerator showCurrLevelInfoPopup() {
		// Places the popup 110 × diff above its starting height to suit wider screens. This runs
		// before the 1 s wait.
		m_LevelInfoPopup.transform.localPosition = new Vector3(m_LevelInfoPopup.transform.localPosition.x, fLevelInfoPopupY + (110f * diff), m_LevelInfoPopup.transform.localPosition.z);
		
		yield return new WaitForSeconds(1f);
		
		if( !LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT") )
		{	
			m_LblWorld.gameObject.SetActive(true);
			m_LblLevel.gameObject.SetActive(true);
			m_LblDifficulty.gameObject.SetActive(true);
			
			List<string> difficulty = new List<string>(){
				"Difficulty : Easy",
				"Difficulty : Medium",
				"Difficulty : Hard"
			};
			
			List<string> world = new List<string>(){
				"World : Dark City",
				"World : Infested City",
				"World : Into The Wild",
				"World : Time To Play",
				"World : + , -",
				"World : x , /"
			};
			
			
			// worldId and difficultyId start at 1, so world 1 uses the first label; worlds 1 to 6
			// and difficulties 1 to 3 have labels.
			m_LblWorld.text	= world[Settings.get().worldId - 1];		
			m_LblLevel.text	= "Level : " + Settings.get().levelId;		
			m_LblDifficulty.text	= difficulty[Settings.get().difficultyId - 1];		
			
			
			TweenAlpha alpha = m_LblWorld.gameObject.GetComponent<TweenAlpha>();
			alpha.Reset();
			alpha.from = 1f;
			alpha.to = 0f;
			alpha.duration = 3.5f;
			alpha.Play(true);
			
			TweenAlpha alpha2 = m_LblLevel.gameObject.GetComponent<TweenAlpha>();
			alpha2.Reset();
			alpha2.from = 1f;
			alpha2.to = 0f;
			alpha2.duration = 3.5f;
			alpha2.Play(true);
			
			TweenAlpha alpha3 = m_LblDifficulty.gameObject.GetComponent<TweenAlpha>();
			alpha3.Reset();
			alpha3.from = 1f;
			alpha3.to = 0f;
			alpha3.duration = 3.5f;
			alpha3.Play(true);
			
			// Hides the labels shortly after their 3.5 s fade ends.
			Invoke("removeCurrLevelInfo", 4.1f);
		}		
	}
	
	void removeCurrLevelInfo() {
		m_LblWorld.gameObject.SetActive(false);
		m_LblLevel.gameObject.SetActive(false);
		m_LblDifficulty.gameObject.SetActive(false);
	}
	
	
	// Over Lay
	IEnumerator showOverLay1() {
		// Waits one second in scaled time, after reSetInGame has set the time scale to 1.
		yield return new WaitForSeconds(1f);
		
		// Pauses the game until touchOverLayTap restores the time scale.
		Time.timeScale = 0;		
		
		bIsOpenOverLay1 = 1;
		m_Tutorial.gameObject.SetActive(true);		
		string bgImageFullPath   = "Tutorial/tutorial_1";		
		m_Tutorial.mainTexture = (Texture)Resources.Load(bgImageFullPath);
		
		m_Tutorial.transform.localPosition = new Vector3(m_Tutorial.transform.localPosition.x, 50, m_Tutorial.transform.localPosition.z);
		
		
    }
	
	/// <summary>
	/// Shows tutorial 3 and pauses the game; addEnemy calls it by Invoke one second after a health
	/// bonus spawns.
	/// </summary>
	void showOverLay3() {
		
		// Drops any other pending calls to this method, so spawns queued close together do not
		// show it again.
		CancelInvoke("showOverLay3");
		
		Time.timeScale = 0;		
		
		bIsOpenOverLay3 = 1;
		m_Tutorial.gameObject.SetActive(true);		
		string imageFullPath   = "Tutorial/tutorial_3";		
		m_Tutorial.mainTexture = (Texture)Resources.Load(imageFullPath);
		
		m_Tutorial.transform.localPosition = new Vector3(m_Tutorial.transform.localPosition.x, 20, m_Tutorial.transform.localPosition.z);
		
    }
	
	/// <summary>
	/// Handles a tap on the tutorial: the first overlay in state 1, checked in order 1, 2, 3, is
	/// set to 0 and saved so reSetInGame skips it later.
	/// </summary>
	void touchOverLayTap(GameObject go) {
		if(bIsOpenOverLay1 == 1) {
			bIsOpenOverLay1 = 0;
			LocalStorage.Instance.SetInt("IS_SHOW_OVERLAY_1", bIsOpenOverLay1);
			StartCoroutine( showCurrLevelInfoPopup() );
		} else if(bIsOpenOverLay2 == 1) {
			bIsOpenOverLay2 = 0;
			LocalStorage.Instance.SetInt("IS_SHOW_OVERLAY_2", bIsOpenOverLay2);					
		} else if(bIsOpenOverLay3 == 1) {
			bIsOpenOverLay3 = 0;
			LocalStorage.Instance.SetInt("IS_SHOW_OVERLAY_3", bIsOpenOverLay3);					
		}
		
		
		// Hides the tutorial and resumes play whichever overlay was showing.
		m_Tutorial.gameObject.SetActive(false);
		Time.timeScale = 1;
	}
	
}
