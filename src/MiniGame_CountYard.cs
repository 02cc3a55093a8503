/*
 * Runs a counting mini-game: per question a rows-by-columns grid of numbered boxes pops in, the
 * numbers flash and hide, a zombie walks in and a prompt asks for one number; tapping that box
 * advances, any other tap costs one of three lives. ResetLevel loads the questions for the fixed
 * world and the Settings level; each round then runs RemoveGridObject, AddGridObject and a chain
 * of delayed coroutines ending in SetFindLableText, which opens taps. BoxButtonTapped leads to
 * CorrectAnswer, which calls NextQustion after 2 s, or WrongAnswer. Running out of questions or
 * lives calls showGameOverScreen. iRow, iCol and isTouchEnable are shared by these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MiniGame_CountYard : MonoBehaviour
{
	/// <summary>
	/// Zombie stages for SetZombiesAni. Each grid build starts WALK; CURE chains to THUMB after 0.8
	/// s, and THUMB chains to RUN after 0.5 s.
	/// </summary>
	const int							TYPE_WALK						= 0;
	const int							TYPE_CURE						= 1;
	const int							TYPE_THUMB						= 2;
	const int							TYPE_RUN						= 3;


	public GameObject					m_Correct_Tick;
	public GameObject					m_InGameBg;
	/// <summary>
	/// Cloned once per box. The clone needs a TweenScale and a child "BoxButton" carrying
	/// CountYardBoxScript, UIButtonScale, a UISprite and a UILabel that has its own TweenScale.
	/// </summary>
	public GameObject					pfb_CountYardBox;
	public GameObject					m_BoxGrid;
	public GameObject					m_PauseButton;
	public GameObject					m_ResumeButton;
	public GameObject					m_LevelButton;
	public GameObject					m_PauseContainer;
	public GameObject					m_Horizontal_Line;
	public GameObject					m_Vertical_Line;
	public GameObject					m_LivesContainer;
	public GameObject					m_BoxContainer;
	/// <summary>
	/// Shows "current/total" questions. updateProgressSlider needs a TweenAlpha on this object.
	/// </summary>
	public UILabel						lbl_QusCounts;
	public GameObject					m_TimerBarContainer;
	public GameObject					m_ZombieContainer;
	public GameObject					m_SpeechContainer;
	public GameObject					m_SpeechBubble;
	public UILabel						m_Find_Text;
	public UILabel						m_Find_Ans;
	public UILabel						m_Try_Again;
	public GameObject					m_SoundManager;

	

	SoundManager						soundManager;
	Loop_BG_Sound_Manager				loop_BG_Sound_Manager;

	UISprite							enemySprite;
	UISpriteAnimation					enemySpriteAnimation;
	float								boxScaleFactor;
	float								timerValuesPerQus				= 20f;
	/// <summary>
	/// Passed with level to the model to pick the question set; level is overwritten from Settings
	/// on every ResetLevel.
	/// </summary>
	int									world							= 6;
	int									level							= 1;

	List<MiniGameCountYard>				arrQusetions					= new List<MiniGameCountYard>();
	/// <summary>
	/// Boxes alternate these prefixes row by row. The suffix "1" is the untouched look, "2" correct
	/// and "3" wrong. Each BoxButton is renamed to its prefix so BoxButtonTapped can rebuild the
	/// sprite name from go.name.
	/// </summary>
	string[]							arrBoxSpriteName				= new string[]{"Box1_", "Box2_"};
	
	/// <summary>
	/// Taps count only while this is true. SetFindLableText sets it once the prompt is shown, every
	/// tap clears it, and WrongAnswer sets it again while lives remain.
	/// </summary>
	bool								isTouchEnable;
	bool								isCorrectAnswer;
	bool								isTimerUpdate;
	bool								isTimerOver;
	bool								isPauseScreenOpen;
	bool								isGameOver;
	
	/// <summary>
	/// Index of the next question to fetch. After the k-th question (1-based) is taken it equals k,
	/// which is what the progress label shows.
	/// </summary>
	int									iQusIndex;
	float								fCorrectCount;
	int									iRemaningLives;
	
	/// <summary>
	/// Size of the grid currently on screen. Both AddGridObject and RemoveGridObject read these, so
	/// callers start removal before assigning the next question's size.
	/// </summary>
	int									iRow;
	int									iCol;
	MiniGameCountYard					currentQuestion;


	public GameObject					m_PurchaseAlertViewContainer;
	
	/// <summary>
	/// ResetLevel is registered for "RE_START_GAME" so the level can be restarted from elsewhere.
	/// The zombie sprite and animation are looked up once here and reused by every SetZombiesAni
	/// call. initGameObj is deferred through Invoke instead of being called directly.
	/// </summary>
	void Start()
	{
		Messenger.Cleanup();
		Messenger.AddListener("RE_START_GAME", ResetLevel);
		enemySprite = m_ZombieContainer.GetComponentInChildren<UISprite>();
		enemySpriteAnimation = m_ZombieContainer.GetComponentInChildren<UISpriteAnimation>();
		Invoke("initGameObj", 0.0f);
	}

	void initGameObj()
	{
		CancelInvoke("initGameObj");
		
		m_Horizontal_Line.SetActive(false);
		m_Vertical_Line.SetActive(false);
		m_Correct_Tick.SetActive(false);

		UIEventListener.Get(m_PauseButton).onClick		+= PauseButtonTapped;
		UIEventListener.Get(m_ResumeButton).onClick		+= ResumeButtonTapped;
		UIEventListener.Get(m_LevelButton).onClick		+= LevelButtonTapped;
		
		soundManager 		=	m_SoundManager.GetComponent<SoundManager>();
		// A scene object named "LoopBGSoundManager" must exist, or GetComponent is called on null.
		loop_BG_Sound_Manager 		=	(GameObject.Find("LoopBGSoundManager")).GetComponent<Loop_BG_Sound_Manager>();

		loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.COUNTYARD_BG);

		setHudAccoredingToScreenSize();
		// HUD scaling runs once, before the first grid is built.
		ResetLevel();
	}

	/// <summary>
	/// Scales HUD pieces by how far the aspect ratio is from 4:3. For a 16:9 screen screenRatio ≈
	/// 1.778 − 1.333 = 0.444. The box container grows by 2.2 %, the background is 1.49 times as
	/// wide, the timer bar grows by 22 %, and its x becomes x·(1 − 0.444·4.5) ≈ −x. On a 4:3 screen
	/// nothing changes, and narrower screens shrink.
	/// </summary>
	void setHudAccoredingToScreenSize()
	{
		Vector3 fScale = new Vector3();
		
		fScale = m_BoxContainer.transform.localScale;
		float screenW = Screen.width;
		float screenH = Screen.height;
		float currentRatio = screenW/screenH;
		float screenRatio = currentRatio - 1.3333334f;
		m_BoxContainer.transform.localScale = new Vector3(fScale.x + (fScale.x * screenRatio * 0.05f), fScale.y + (fScale.y * screenRatio * 0.05f), 0);
		
		
		fScale = m_InGameBg.transform.localScale;
		m_InGameBg.transform.localScale = new Vector3(fScale.x + (fScale.x * screenRatio * 1.1f), fScale.y + (fScale.y * screenRatio * 0.05f), 0);
		// y is set to minus half the new height so the offset follows the rescale.
		m_InGameBg.transform.localPosition = new Vector3(m_InGameBg.transform.localPosition.x, -m_InGameBg.transform.localScale.y * 0.5f, m_InGameBg.transform.localPosition.z);
		
		
		m_TimerBarContainer.transform.localPosition		= new Vector3(m_TimerBarContainer.transform.localPosition.x - ((m_TimerBarContainer.transform.localPosition.x) * screenRatio * 4.5f), m_TimerBarContainer.transform.localPosition.y, m_TimerBarContainer.transform.localPosition.z);
		fScale = m_TimerBarContainer.transform.localScale;
		m_TimerBarContainer.transform.localScale = new Vector3(fScale.x + (fScale.x * screenRatio * 0.5f), fScale.y + (fScale.y *screenRatio * 0.5f), 0);
		
	}
	
	/// <summary>
	/// Restarts from the first question. The zero-duration alpha tween hides the zombie at once so
	/// WALK can fade it in. RemoveGridObject reads the old iRow and iCol synchronously when
	/// started, before they are replaced below. An empty question list makes currentQuestion null,
	/// so reading rows throws; the catch logs the exception and rethrows it.
	/// </summary>
	public void ResetLevel()
	{
		try
		{
			// Undoes a pause left over from a previous run; Time.timeScale is global.
			Time.timeScale = 1;
			
			//		select questions from model
			{
				isGameOver 		= false;
				m_SpeechContainer.SetActive(false);

				
				TweenAlpha alpha = m_ZombieContainer.GetComponent<TweenAlpha>();
				alpha.enabled = true;
				alpha.Reset();
				alpha.delay 		= 0.0f;
				alpha.duration 		= 0.0f;
				alpha.from 			= 0.0f;
				alpha.to 			= 0.0f;
				alpha.Play(true);
				
				
				iRemaningLives		= 3;
				iQusIndex			= 0;
				
				level = Settings.get().levelId;
				arrQusetions 			= MiniGameCountYardModel.getInstance().getQuestionsForWorldId(world, level);
				currentQuestion			= getNextQustion();
				
				StartCoroutine(RemoveGridObject(0.0f));
				iRow		= currentQuestion.rows;
				iCol		= currentQuestion.columns;

				resetProgressSlider();
				
				isTimerUpdate 	= false;
				isTimerOver		= false;
				
				// With three lives every heart is restored to its slot at full opacity, so the
				// loop never reaches its break.
				updateLives();
				
				StartCoroutine(AddGridObject(0.2f));
				
				
				
			}
		}
		catch(System.Exception e)
		{
			Util.Log("[Exception] : " + e.Message);
			throw;
		}
	}
	
	/// <summary>
	/// Escape toggles pause except once the game is over. null is passed because the handlers
	/// ignore the button argument.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !isGameOver)
		{
			GameObject go = null;
			if (isPauseScreenOpen)
			{
				ResumeButtonTapped(go);
			}
			else
			{
				PauseButtonTapped(go);
			}
		}
	}

	/// <summary>
	/// Rebuilds the grid for the same question without advancing; a null question ends the game as
	/// not dead.
	/// </summary>
	IEnumerator RedrawQustion(float delay)
	{
		yield return new WaitForSeconds(delay);

		StartCoroutine(RemoveGridObject(0.0f));
		if(currentQuestion == null)
		{
			StartCoroutine(showGameOverScreen(1.0f, false, transform));
		}
		else
		{
			iRow		= currentQuestion.rows;
			iCol		= currentQuestion.columns;
			StartCoroutine(AddGridObject(0.2f));
		}
	}
	/// <summary>
	/// Removal starts before currentQuestion is replaced, so it clears the old grid's box count;
	/// the new grid follows 0.2 s later.
	/// </summary>
	IEnumerator NextQustion(float delay)
	{
		yield return new WaitForSeconds(delay);

		StartCoroutine(RemoveGridObject(0.0f));
		currentQuestion		= getNextQustion();
		if(currentQuestion == null)
		{
			StartCoroutine(showGameOverScreen(1.0f, false, transform));
		}
		else
		{
			iRow		= currentQuestion.rows;
			iCol		= currentQuestion.columns;
			StartCoroutine(AddGridObject(0.2f));
		}
	}

	/// <summary>
	/// Returns the question at iQusIndex and advances it. With 5 questions, the sixth call finds
	/// index 5 and returns null, which callers treat as the end of the level.
	/// </summary>
	MiniGameCountYard getNextQustion()
	{
		if(iQusIndex < 0 || iQusIndex >= arrQusetions.Count)
			return null;
		
		
		MiniGameCountYard tempQus	= arrQusetions[iQusIndex];
		iQusIndex++;
		
		return tempQus;
		
	}
	
	
	
	/// <summary>
	/// Hearts "Lives1".."Lives3" up to iRemaningLives are drawn opaque at x = (i−1)·50. The first
	/// heart past that count drops 500 units and fades out over 1 s, and the loop then stops, so
	/// one heart animates per call. Example: at 2 lives, Lives1 and Lives2 are restored and Lives3
	/// falls.
	/// </summary>
	void updateLives()
	{
		for(int i = 1; i <= 3; i++)
		{
			Transform tr_Live = m_LivesContainer.transform.FindChild("Lives"+i);
			if(tr_Live)
			{
				if(i <= iRemaningLives)
				{
					tr_Live.gameObject.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);	
					tr_Live.localPosition	= new Vector3((i - 1) * 50, 0, tr_Live.localPosition.z);	
				}
				else
				{
					TweenPosition pos = tr_Live.gameObject.GetComponent<TweenPosition>();
					if (!pos)
					{
						pos = tr_Live.gameObject.AddComponent<TweenPosition>();
					}
					pos.Reset();
					pos.delay 		= 0.0f;
					pos.duration 	= 1.0f;
					pos.from 		= new Vector3((i - 1) * 50, 0, tr_Live.localPosition.z);
					pos.method 		= UITweener.Method.EaseIn;
					pos.style 		= UITweener.Style.Once;
					pos.to 			= new Vector3((i - 1) * 50, -500, tr_Live.localPosition.z);
					pos.Play(true);
					
					TweenAlpha alpha = tr_Live.gameObject.GetComponent<TweenAlpha>();
					if (!alpha)
					{
						alpha = tr_Live.gameObject.AddComponent<TweenAlpha>();
					}
					alpha.Reset();
					alpha.delay 		= 0.0f;
					alpha.duration 		= 1.0f;
					alpha.from 			= 1;
					alpha.method 		= UITweener.Method.EaseIn;
					alpha.style 		= UITweener.Style.Once;
					alpha.to 			= 0.0f;
					alpha.Play(true);
					break;
				}
			}
		}
	}


	/// <summary>
	/// isGameOver is set only after the delay, so Escape can still pause during that second. The
	/// spawned prefab gets isDead and the lives left for its stats and the purchase container
	/// reference.
	/// </summary>
	IEnumerator showGameOverScreen(float delay, bool isDead, Transform TrParent)
	{
		yield return new WaitForSeconds(delay);

		isGameOver = true;
		GameObject clone 			= (GameObject)Instantiate(Resources.Load("Prefabs/ComperLevelCompleteContainer"));
		clone.transform.parent 		= TrParent;
		clone.transform.localPosition = new Vector3(0f, 35, -4);
		clone.transform.localScale 	= new Vector3(1, 1, 1);

		clone.GetComponent<ComperLevelCompleteManager>().storeLevelStats(isDead, iRemaningLives);
		clone.GetComponent<ComperLevelCompleteManager>().PurchaseAlertViewContainer = this.m_PurchaseAlertViewContainer;
	}


	/// <summary>
	/// Builds the grid and schedules the round. Scale is 10/iCol, so 5 columns are drawn at 2× with
	/// 156-unit cells. Pop-in spreads over fMaxTime = 2 + 2·n/100 seconds. For 10×10, n = 100,
	/// fMaxTime = 4 and box i pops at 0.04·i s. Labels follow at 4.2 s, walk at 4.3 s, bubble at
	/// 4.8 s, prompt at 5.3 s and separator lines at 6.0 s.
	/// </summary>
	IEnumerator AddGridObject(float delay)
	{
		yield return new WaitForSeconds(delay);
		StartCoroutine(updateProgressSlider(0.0f));
		
		m_BoxGrid.GetComponent<UIGrid>().maxPerLine = iCol;
		boxScaleFactor = 10.0f/iCol;
		
		m_BoxGrid.transform.localScale = new Vector3(boxScaleFactor, boxScaleFactor, boxScaleFactor);
		
		float cellW = 78 * boxScaleFactor;
		float cellH = 78 * boxScaleFactor;
		
		float gridPosX = 0; 
		float gridPosY = 0;  
		
		int iMaxBox = iRow * iCol;
		float fMaxTime = 2 + (2 * (iMaxBox/100.0f));
		float delayTime = fMaxTime/iMaxBox;
		
		int zPos = 1;
		float nextZ = 0.1f;
		for(int i = 1; i <= iMaxBox; i++)
		{
			// Row index of box i. Only its parity is kept below; with 5 columns box 7 is in row 1
			// and uses "Box2_".
			int colorIndex = ((i - 1)/iCol)%iRow;
			Transform clone 					= Instantiate(pfb_CountYardBox.transform) as Transform;
			
			// Names are zero-padded "001".."099", and every i from 100 up is named "100", so names
			// stay unique only up to 100 boxes. RemoveGridObject finds boxes by these names.
			string strName 						= (i<10 ? ("00" + i) : i<100 ? "0" + i : "100");
			clone.name 							= strName;
			clone.transform.parent 				= m_BoxGrid.transform;
			clone.localPosition 				= new Vector3(0,0,0);
			// Zero scale hides the box until BoxScaleAnimation pops it in.
			clone.localScale 					= new Vector3(0,0,0);
			
			UISprite sprite						= clone.gameObject.GetComponentInChildren<UISprite>();
			// Depths rise with i, so later boxes draw over earlier ones and each label over its
			// own sprite.
			sprite.depth						= zPos;zPos++;

			Transform tr_BoxButton				= clone.transform.FindChild("BoxButton");
			
			UILabel lbl							= tr_BoxButton.gameObject.GetComponentInChildren<UILabel>();
			lbl.depth							= zPos;zPos++;

			// BoxButtonTapped parses this text back to compare it with the answer.
			lbl.text							= "" + i;
			clone.gameObject.GetComponentInChildren<UISprite>().MakePixelPerfect();
			
			colorIndex %= 2; 
			
			clone.gameObject.GetComponentInChildren<UISprite>().spriteName = arrBoxSpriteName[colorIndex] + "1";
			tr_BoxButton.name						= arrBoxSpriteName[colorIndex];
			UIEventListener.Get(tr_BoxButton.gameObject).onClick 	+= BoxButtonTapped;
			
			StartCoroutine(BoxScaleAnimation(delayTime * i,clone.gameObject));
			// All labels pop together after the last box, then LableScaleAnimation hides them, so
			// the player must find the number from memory.
			StartCoroutine(LableScaleAnimation(fMaxTime + 0.2f,lbl.gameObject));
		}
		
		StartCoroutine(SetZombiesAni(fMaxTime + 0.3f, TYPE_WALK));
		StartCoroutine(SpeechBubbleAni(fMaxTime + 0.8f));
		StartCoroutine(SetFindLableText(fMaxTime + 1.3f));
		
		m_BoxGrid.GetComponent<UIGrid>().repositionNow = true;
		
		// Offsets the grid by half its span to centre it. With 10 columns at scale 1, x = −9·39 =
		// −351.
		gridPosX -= (iCol - 1) * (cellW * 0.5f);
		gridPosY += (iRow - 1) * (cellH * 0.5f);
		m_BoxGrid.transform.localPosition = new Vector3(gridPosX, gridPosY, m_BoxGrid.transform.localPosition.z); 
		
		StartCoroutine(ActiveSeperatorLine(fMaxTime + 2.0f, iRow, iCol, cellW, cellH));
	}

	/// <summary>
	/// The parameters shadow the fields, so the lines use the size as it was when the build was
	/// scheduled. Each line spans the full grid, for example 10·78 = 780 units, and appears only
	/// when that side has exactly 10 boxes.
	/// </summary>
	IEnumerator ActiveSeperatorLine(float delay, int iRow, int iCol, float cellW, float cellH)
	{
		yield return new WaitForSeconds(delay);

		m_Horizontal_Line.SetActive(false);
		m_Vertical_Line.SetActive(false);
		
		if(iRow == 10)
		{
			m_Horizontal_Line.SetActive(true);
			m_Horizontal_Line.transform.localScale = new Vector3(iCol * cellW, m_Horizontal_Line.transform.localScale.y, m_Horizontal_Line.transform.localScale.z);
		}
		
		if(iCol == 10)
		{
			m_Vertical_Line.SetActive(true);
			m_Vertical_Line.transform.localScale = new Vector3(m_Vertical_Line.transform.localScale.x, iRow * cellH, m_Vertical_Line.transform.localScale.z);
		}
	}
	
	/// <summary>
	/// Overshoot pop that reuses the one TweenScale: 0 to 1.2 in 0.2 s, then back to 1 in 0.1 s.
	/// Reset clears the previous run before each play.
	/// </summary>
	IEnumerator BoxScaleAnimation(float delay, GameObject box)
	{
		yield return new WaitForSeconds(delay);
		
		TweenScale scl1			=	box.GetComponent<TweenScale>();
		scl1.Reset();
		scl1.delay				= 0.0f;
		scl1.duration			= 0.2f;
		scl1.from				= new Vector3(0.0f, 0.0f, 0.0f);
		scl1.method				= UITweener.Method.Linear;
		scl1.style				= UITweener.Style.Once;
		scl1.to					= new Vector3(1.2f, 1.2f, 1.2f);
		scl1.Play(true);

		yield return new WaitForSeconds(0.2f);
		
		TweenScale scl2			=	box.GetComponent<TweenScale>();
		scl2.Reset();
		scl2.delay				= 0.0f;
		scl2.duration			= 0.1f;
		scl2.from				= new Vector3(1.2f, 1.2f, 1.2f);
		scl2.method				= UITweener.Method.Linear;
		scl2.style				= UITweener.Style.Once;
		scl2.to					= new Vector3(1.0f, 1.0f, 1.0f);
		scl2.Play(true);
	}

	/// <summary>
	/// The label grows from 30 to 46 in 0.3 s, starts shrinking to 0 one second after it began to
	/// grow, and is disabled once that shrink ends. BoxButtonTapped enables it again to reveal a
	/// tapped number.
	/// </summary>
	IEnumerator LableScaleAnimation(float delay, GameObject go_Lbl)
	{
		yield return new WaitForSeconds(delay);
		
		TweenScale scl1			=	go_Lbl.GetComponent<TweenScale>();
		scl1.Reset();
		scl1.delay				= 0.0f;
		scl1.duration			= 0.3f;
		scl1.from				= new Vector3(30.0f, 30.0f, 2.0f);
		scl1.method				= UITweener.Method.Linear;
		scl1.style				= UITweener.Style.Once;
		scl1.to					= new Vector3(46.0f, 46.0f, 2.0f);
		scl1.Play(true);
		
		yield return new WaitForSeconds(1.0f);

		TweenScale scl2			=	go_Lbl.GetComponent<TweenScale>();
		scl2.Reset();
		scl2.delay				= 0.0f;
		scl2.duration			= 0.3f;
		scl2.from				= new Vector3(46.0f, 46.0f, 2.0f);
		scl2.method				= UITweener.Method.Linear;
		scl2.style				= UITweener.Style.Once;
		scl2.to					= new Vector3(0.0f, 0.0f, 2.0f);
		scl2.Play(true);
		
		yield return new WaitForSeconds(0.3f);
		
		UILabel lbl				= go_Lbl.GetComponent<UILabel>();
		lbl.enabled				= false;
	}
	
	/// <summary>
	/// Hiding the tick here, before SetFindLableText runs 0.5 s later, is what lets the new round's
	/// prompt enable taps.
	/// </summary>
	IEnumerator SpeechBubbleAni(float delay)
	{
		yield return new WaitForSeconds(delay);

		m_SpeechContainer.SetActive(true);
		m_SpeechBubble.SetActive(true);
		
		m_Try_Again.gameObject.SetActive(false);
		m_Find_Text.gameObject.SetActive(false);
		m_Find_Ans.gameObject.SetActive(false);
		m_Correct_Tick.gameObject.SetActive(false);
		
		TweenScale scl			=	m_SpeechBubble.GetComponent<TweenScale>();
		scl.Reset();
		scl.delay				= 0.0f;
		scl.duration			= 0.5f;
		scl.from				= new Vector3(0.0f, 0.0f, 0.0f);
		scl.method				= UITweener.Method.Linear;
		scl.style				= UITweener.Style.Once;
		scl.to					= new Vector3(1.0f, 1.0f, 1.0f);
		scl.Play(true);
	}
	
	IEnumerator SetFindLableText(float delay)
	{
		// Captured before the wait so the check at the end can tell whether the question changed
		// meanwhile.
		MiniGameCountYard question = currentQuestion;
		yield return new WaitForSeconds(delay);

		m_Try_Again.gameObject.SetActive(false);
		m_Find_Text.gameObject.SetActive(true);

		
		m_Find_Text.color		= new Color(0, 0, 0, 1);
		m_Find_Text.text		= "Find";
		
		TweenScale scl1			=	m_Find_Text.GetComponent<TweenScale>();
		scl1.Reset();
		scl1.delay				= 0.0f;
		scl1.duration			= 0.5f;
		scl1.from				= new Vector3(0.0f, 0.0f, 0.0f);
		scl1.method				= UITweener.Method.Linear;
		scl1.style				= UITweener.Style.Once;
		scl1.to					= new Vector3(56.0f, 56.0f, 56.0f);
		scl1.Play(true);
		
		yield return new WaitForSeconds(0.7f);
		
		m_Find_Ans.gameObject.SetActive(true);
		m_Find_Ans.color		= new Color(0, 0, 0, 1);
		// Reads currentQuestion at this moment, not the captured one.
		m_Find_Ans.text			= "" + currentQuestion.questions;
		TweenScale scl11		=	m_Find_Ans.GetComponent<TweenScale>();
		scl11.Reset();
		scl11.delay				= 0.0f;
		scl11.duration			= 0.5f;
		scl11.from				= new Vector3(0.0f, 0.0f, 0.0f);
		scl11.method			= UITweener.Method.Linear;
		scl11.style				= UITweener.Style.Once;
		scl11.to				= new Vector3(120.0f, 120.0f, 120.0f);
		scl11.Play(true);
		
		
		
		yield return new WaitForSeconds(0.5f);
		// The timer and taps start only once the answer number is fully shown. That is about
		// fMaxTime + 2.5 s after the grid build begins. A prompt rebuilt after a wrong tap leaves
		// them off if its question was found (the tick is up) or replaced, by the next one or a
		// restart, meanwhile.
		if(question == currentQuestion && !m_Correct_Tick.activeSelf)
		{
			isTimerUpdate 	= true;
			isTouchEnable	= true;
		}
		
		
		
	}
	
	IEnumerator RemoveGridObject(float delay)
	{
		// The box count comes from iRow and iCol as they are when the removal starts, before the
		// wait, so they must still describe the grid on screen then; the callers set the next
		// grid's size only after starting it.
		int iMaxBox = iRow * iCol;
		yield return new WaitForSeconds(delay);

		m_Horizontal_Line.SetActive(false);
		m_Vertical_Line.SetActive(false);
		
		// The box count was fixed above; Destroy takes effect at the end of the frame, well before
		// callers add the next grid 0.2 s later.
		float time = 0.1f;
		for(int i = 1; i <= iMaxBox; i++)
		{
			string strName 				= (i<10 ? ("00" + i) : i<100 ? "0" + i : "100");
			Transform tr				= m_BoxGrid.transform.FindChild(strName);
			if(tr)
			{
				Destroy(tr.gameObject);
			}
		}
		
		m_BoxGrid.GetComponent<UIGrid>().repositionNow = true;
	}
	
	/// <summary>
	/// Time.timeScale 0 stalls every WaitForSeconds here, so the whole delayed sequence freezes
	/// until Resume sets it back to 1.
	/// </summary>
	void PauseButtonTapped(GameObject go)
	{
		Time.timeScale = 0;
		
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);

		m_PauseContainer.SetActive(true);
		isPauseScreenOpen = true;
		
	}
	
	void ResumeButtonTapped(GameObject go)
	{
		Time.timeScale = 1;
		
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);

		m_PauseContainer.SetActive(false);
		isPauseScreenOpen = false;
	}
	
	/// <summary>
	/// Time scale is restored before leaving because it is global and would otherwise freeze the
	/// next scene.
	/// </summary>
	void LevelButtonTapped(GameObject go)
	{
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);

		Time.timeScale = 1;
		Settings.get().isPlayNewBgSound = true;
		SceneManager.ChangeScene("MiniGameLevelScene", true);
	}

	/// <summary>
	/// go is the BoxButton object that carries the listener. A box can be answered at most once,
	/// and a tap clears isTouchEnable before anything else. On a correct tap touch stays off until
	/// the next round's prompt, and on a wrong tap WrongAnswer turns it back on.
	/// </summary>
	void BoxButtonTapped(GameObject go)
	{		
		if(!isTouchEnable || (go.GetComponent<CountYardBoxScript> ().isBoxOpen))
			return;
		
		go.GetComponent<UIButtonScale> ().enabled = false;

		isTouchEnable = false;
		go.GetComponent<CountYardBoxScript>().isBoxOpen = true;
		
		UILabel lbl													= go.GetComponentInChildren<UILabel>();
		lbl.enabled													= true;

		int ans														= int.Parse(lbl.text);
		if(currentQuestion.questions == ans)
		{
			// go.name holds the row's prefix, so this sets "Box1_2" or "Box2_2".
			go.GetComponentInChildren<UISprite>().spriteName 		= go.name + "2";
			
			m_Find_Text.text										= "Correct";
			m_Find_Ans.color 					   					= new Color(0.1f, 0.9f, 0.1f, 1);
			m_Correct_Tick.SetActive(true);
			
			soundManager.PlayAudio(SoundManager.PLAY_LIST.CORRECT_SOUND);
			
			CorrectQuestionStats(currentQuestion);
			CorrectAnswer();
		}
		else
		{
			go.GetComponentInChildren<UISprite>().spriteName 		= go.name + "3";
			
			m_Find_Text.gameObject.SetActive(false);
			m_Find_Ans.gameObject.SetActive(false);
			m_Try_Again.gameObject.SetActive(true);
			
			// The prompt is rebuilt after 1.5 s, while "Try Again" is shown in its place until
			// then.
			StartCoroutine(SetFindLableText(1.5f));
			
			soundManager.PlayAudio(SoundManager.PLAY_LIST.COUNTYARD_WRONG_SOUND);
			
			InCorrectQuestionStats(currentQuestion);
			WrongAnswer();
		}

		go.GetComponentInChildren<UISprite>().MakePixelPerfect();
		lbl.enabled												= true;
		TweenScale scl1											=	lbl.gameObject.GetComponent<TweenScale>();
		scl1.Reset();
		scl1.delay												= 0.0f;
		scl1.duration											= 0.1f;
		scl1.from												= new Vector3(30.0f, 30.0f, 30.0f);
		scl1.method												= UITweener.Method.Linear;
		scl1.style												= UITweener.Style.Once;
		scl1.to													= new Vector3(30.0f, 30.0f, 30.0f);
		// A 30-to-30 tween snaps the label to size 30, since LableScaleAnimation left it at 0.
		scl1.Play(true);
	}

	/// <summary>
	/// Sequence: cure now, thumb at 0.8 s, run at 1.3 s, and the grid replaced at 2.0 s.
	/// </summary>
	void CorrectAnswer()
	{
		isTimerUpdate											= false;
		
		fCorrectCount++;
		
		StartCoroutine( SetZombiesAni(0.0f, TYPE_CURE) );
		StartCoroutine( NextQustion(2.0f) );
	}
	
	/// <summary>
	/// At zero lives the game ends with isDead true and touch stays off; otherwise taps resume at
	/// once, even before the prompt is rebuilt.
	/// </summary>
	void WrongAnswer()
	{
		iRemaningLives--;
		updateLives();
		
		if(iRemaningLives <= 0)
		{
			m_SpeechContainer.SetActive(false);
			StartCoroutine(showGameOverScreen(1.0f, true, transform));
		}
		else
		{
			isTouchEnable = true;
		}
	}

	void resetProgressSlider()
	{
		lbl_QusCounts.text									= "";
	}

	/// <summary>
	/// Fetches the tween before waiting, then writes the count after 0.5 s. A 1-to-1 alpha tween
	/// keeps the label fully opaque. The first of 8 questions shows "1/8", because getNextQustion
	/// has already advanced the index.
	/// </summary>
	IEnumerator updateProgressSlider(float delay)
	{
		yield return new WaitForSeconds(delay);

		TweenAlpha alpha										=	lbl_QusCounts.gameObject.GetComponent<TweenAlpha>();
		
		yield return new WaitForSeconds(0.5f);

		lbl_QusCounts.text										= "" + iQusIndex + "/" + arrQusetions.Count;
		
		yield return new WaitForSeconds(0.1f);

		alpha.Reset();
		alpha.delay												= 0.0f;
		alpha.duration											= 0.5f;
		alpha.from												= 1.0f;
		alpha.method											= UITweener.Method.Linear;
		alpha.style												= UITweener.Style.Once;
		alpha.to												= 1.0f;
		alpha.Play(true);
	}
	
	/// <summary>
	/// Changes the question object and stores its counts in the model under questionsId. A correct
	/// answer raises both counts and a wrong one raises only the total; 3 seen with 2 right plus a
	/// wrong answer gives 4 and 2.
	/// </summary>
	void CorrectQuestionStats(MiniGameCountYard question)
	{
		question.totalCount++;
		question.correctCount++;
		MiniGameCountYardModel.getInstance().updateCount(question.questionsId, question.totalCount, question.correctCount);
	}
	
	void InCorrectQuestionStats(MiniGameCountYard question)
	{
		question.totalCount++;
		MiniGameCountYardModel.getInstance().updateCount(question.questionsId, question.totalCount, question.correctCount);
	}

	/// <summary>
	/// Grows the speech bubble over 1 s without touching the prompt texts.
	/// </summary>
	IEnumerator ZombiesInAni(float delay)
	{
		yield return new WaitForSeconds(delay);

		m_SpeechContainer.SetActive(true);
		m_SpeechBubble.SetActive(true);
		
		TweenScale scl			=	m_SpeechBubble.GetComponent<TweenScale>();
		scl.Reset();
		scl.delay				= 0.0f;
		scl.duration			= 1.0f;
		scl.from				= new Vector3(0.0f, 0.0f, 0.0f);
		scl.method				= UITweener.Method.Linear;
		scl.style				= UITweener.Style.Once;
		scl.to					= new Vector3(1.0f, 1.0f, 1.0f);
		scl.Play(true);
	}
	
	/// <summary>
	/// The atlas for each stage is loaded from Resources under "SmallZombies/". WALK snaps the
	/// container to x = 0, y = 0, keeps scale 1 and fades it in over 1 s. CURE plays the cure
	/// frames once at 8 fps under a 0.8 s effect. THUMB holds the frame just set, because its
	/// prefix is that frame's full name. RUN loops at 10 fps while sliding 200 left and 1500 down
	/// over 1 s.
	/// </summary>
	IEnumerator SetZombiesAni(float delay,int iType)
	{
		string resAppropriatePath 		= "SmallZombies/";
		
		yield return new WaitForSeconds(delay);

		enemySpriteAnimation.Reset();
		
		switch(iType)
		{
			case TYPE_WALK:	//walk
				
				resAppropriatePath			+= "zombies1_walk";
				enemySprite.atlas			= Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
				enemySprite.spriteName		= "zombies1_walk_1";
				enemySpriteAnimation.namePrefix 			= "zombies1_walk_";
			
				Vector3 fromPosition 		= new Vector3(0.0f, 0, m_ZombieContainer.transform.localPosition.z);
				m_ZombieContainer.transform.localPosition = fromPosition;
				Vector3 toPosition			= new Vector3(0.0f, 0, m_ZombieContainer.transform.localPosition.z);
				
				TweenPosition pos 			= m_ZombieContainer.GetComponent<TweenPosition>();
				pos.enabled					= true;
				pos.Reset();
				pos.delay 					= 0.0f;
				pos.duration 				= 0.0f;
				pos.method 					= UITweener.Method.EaseIn;
				pos.style 					= UITweener.Style.Once;
				pos.from			 		= fromPosition;
				pos.to 						= toPosition;
				pos.Play(true);
			
				TweenScale scl 				= m_ZombieContainer.GetComponent<TweenScale>();
				scl.enabled					= true;
				scl.Reset();
				scl.delay 					= 0.0f;
				scl.duration 				= 1.0f;
				scl.method 					= UITweener.Method.EaseIn;
				scl.style 					= UITweener.Style.Once;
				scl.from			 		= new Vector3(1.0f, 1.0f, 1.0f);
				scl.to 						= new Vector3(1.0f, 1.0f, 1.0f);
				scl.Play(true);
			
				TweenAlpha alpha			= m_ZombieContainer.GetComponent<TweenAlpha>();
				alpha.enabled				= true;
				alpha.Reset();
				alpha.delay 				= 0.0f;
				alpha.duration 				= 1.0f;
				alpha.from 					= 0.0f;
				alpha.to 					= 1.0f;
				alpha.Play(true);
			
				StartCoroutine(SetLoopSpriteAnimation(1.0f, enemySpriteAnimation, false));
			
				break;
			
			case TYPE_CURE:	//cure
			
				GameObject cureAnim			= (GameObject)Instantiate(Resources.Load("Prefabs/zombie_cure_anim"));
				cureAnim.name				= "zombie_cure_anim";
				cureAnim.transform.parent 	= enemySprite.transform;
				cureAnim.transform.localPosition = new Vector3(0, 0, -1.0f);
				cureAnim.transform.localScale = new Vector3(1, 1, 1);
				Destroy(cureAnim, 0.8f);
				
				resAppropriatePath			+= "zombies_cure";
				enemySprite.atlas			= Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
				enemySprite.spriteName		= "zombies_cure_1";
				
				enemySpriteAnimation.namePrefix 			= "zombies_cure_";

				enemySpriteAnimation.framesPerSecond 		= 8;
				enemySpriteAnimation.loop 					= false;
				
				
				StartCoroutine(SetZombiesAni(0.8f, TYPE_THUMB));
				break;
				
			case TYPE_THUMB:
				
				resAppropriatePath			+= "zombies_cure";
				enemySprite.atlas			= Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
				enemySprite.spriteName		= "zombies1_cure_9";
				
				enemySpriteAnimation.namePrefix 			= "zombies1_cure_9";
				enemySpriteAnimation.loop 					= false;

				StartCoroutine(SetZombiesAni(0.5f, TYPE_RUN));
				break;
			
			case TYPE_RUN:
				
				m_SpeechContainer.SetActive(false);
				
				resAppropriatePath			+= "zombies1_run";
				enemySprite.atlas			= Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
				enemySprite.spriteName		= "zombies1_run_1";
				
				enemySpriteAnimation.namePrefix 			= "zombies1_run_";
				enemySpriteAnimation.loop 					= true;
				enemySpriteAnimation.framesPerSecond 		= 10;

				Vector3 fromPos				= m_ZombieContainer.transform.localPosition;
				Vector3 toPos				= new Vector3(m_ZombieContainer.transform.localPosition.x - 200, m_ZombieContainer.transform.localPosition.y - 1500, m_ZombieContainer.transform.localPosition.z);
				
				TweenPosition runPosition	= m_ZombieContainer.GetComponent<TweenPosition>();
				runPosition.enabled			= true;
				runPosition.Reset();
				runPosition.duration 		= 1.0f;
				runPosition.from 			= fromPos;
				runPosition.to 				= toPos;
				runPosition.Play(true);
				
				break;
		}

		// Resizes the sprite to the frame just set, since the atlases differ per stage.
		enemySprite.MakePixelPerfect();
	}
	
	
	/// <summary>
	/// Turns looping off after the delay, which lets the WALK frames stop after their current pass.
	/// </summary>
	IEnumerator SetLoopSpriteAnimation(float delay, UISpriteAnimation spriteAnimation, bool bValue)
	{
		yield return new WaitForSeconds(delay);

		spriteAnimation.loop = false;
	}



}
