/*
 * Runs a number-line chase mini game in which the player builds a signed jump with plus and minus
 * buttons and presses Go to move Frank along rows of ten labelled tiles. The current question from
 * MiniGameNumberModel sets the step size on the buttons and tile labels. The Go handler turns the
 * entered amount into a tile count, then chains timed coroutines that run Frank, update the
 * labels, and either hand back input or cost a life. Gifts are scattered on the rows; when a row
 * has none left its collider is switched off and a ladder carries Frank down, and past the third
 * row he runs to the exit and the results screen opens. The row and column indexes, the touch flag
 * and the life count are shared by these delayed coroutines, so their start times decide the order
 * of events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MiniGame_NumberChase : MonoBehaviour
{
	public  UIFont m_LBL_Font;

	#region UnityInspecterVars
	public GameObject m_GameBG;
	public GameObject m_BottomBasePoint;
	public GameObject m_EntryPoint;
	public GameObject m_ExitPoint;
	public GameObject m_Frank;

	public GameObject m_ROW1COL1Tile;
	public UILabel lbl_CharCurrentPos;
	public UILabel lbl_CharNextPosCount;
	public UILabel lbl_MinValue;
	public UILabel lbl_MaxValue;
	public GameObject m_MinusButton;
	public GameObject m_PlusButton;
	public GameObject m_GoButton;
	FrankScript frankScript;

	public GameObject m_BlockContainer;
	public GameObject m_PauseButton;
	public GameObject m_ResumeButton;

	public GameObject m_LevelButton;
	public GameObject m_PauseContainer;
	public GameObject m_LivesContainer;
	public GameObject m_Gift_Prefab;

	public GameObject m_Ladder;
	public GameObject m_BottomBase;
	#endregion //UnityInspecterVars
	
	#region Private vars
	[SerializeField]float timerValuesPerQus = 20f;
	/// <summary>
	/// Static, so Unity does not serialize these despite the attribute; the values written here are
	/// the ones used, and arrRowPosY is sized from MaxBlocksRow when the object is constructed.
	/// </summary>
	[SerializeField]static int MaxBlocksRow = 3;
	[SerializeField]static int MaxBlocksColumn = 10;
	/// <summary>
	/// Vertical distance of one ladder climb between rows; AddLadder overwrites it for the final
	/// climb to the base, so ResetLevel sets it back to 160.
	/// </summary>
	[SerializeField]float rowDistanceDiff = 160f;

	/// <summary>
	/// Y of each row container in the block container's parent space, appended per row by setBox;
	/// AddLadder reads index 2 (the third row) when sizing the ladder down to the base.
	/// </summary>
	List<float> arrTilePos = new List<float>();

	/// <summary>
	/// One-based row Frank stands on; it reaches MaxBlocksRow + 1 once the last row is cleared. The
	/// column is one-based over the ten tiles, with 0 meaning Frank has run off either end.
	/// </summary>
	int iFrankRowPosIndex = 1;
	int iFrankColumnPosIndex = 1;
	float[] arrRowPosY = new float[MaxBlocksRow];
	List<MiniGameNumber> arrQuestions = new List<MiniGameNumber>();
	MiniGameNumber currentQuestion = new MiniGameNumber();
	public GameObject m_SoundManager;
	SoundManager soundManager;
	Loop_BG_Sound_Manager loop_BG_Sound_Manager;
	int iWolrdId = 7;
	/// <summary>
	/// isTouchEnable gates all three answer buttons and is cleared while a move plays out.
	/// </summary>
	bool isTouchEnable, isCorrectAnswer, isTimerUpdate, isTimerOver;
	int iQusIndex = 0;
	float fCorrectCount = 0;
	float tileW;
	bool isPauseScreenOpen;
	bool isGameOver;
	int iRemaningLives = 0;
	float fCellWidth, fCellHeight;
	int iLevelId = 0;
	#endregion

	#region Unity Lifecycle Methods
	/// <summary>
	/// Messenger.Cleanup drops listeners left from earlier scenes before RE_START_GAME is hooked to
	/// ResetLevel, so a restart message resets this level. The setup itself is deferred through a
	/// zero-delay Invoke rather than run inside Start.
	/// </summary>
	void Start ()
	{
		Messenger.Cleanup();
		Messenger.AddListener("RE_START_GAME", ResetLevel);
		Invoke("initGameObj",0);
	}
	
	void initGameObj()
	{
		CancelInvoke("initGameObj");
		// setBox later takes a row grid's cell width as the distance of one column step.
		fCellWidth = 	m_ROW1COL1Tile.GetComponent<UIGrid>().cellWidth;		
		fCellHeight = 	m_ROW1COL1Tile.GetComponent<UIGrid>().cellHeight;
		frankScript = 	m_Frank.GetComponent<FrankScript>();
		
		UIEventListener.Get(m_PauseButton).onClick += PauseButtonTapped;
		UIEventListener.Get(m_ResumeButton).onClick += ResumeButtonTapped;
		UIEventListener.Get(m_LevelButton).onClick += LevelButtonTapped;
		
		UIEventListener.Get(m_GoButton).onClick += GoButtonTapped;
		UIEventListener.Get(m_MinusButton).onClick += MinusButtonTapped;
		UIEventListener.Get(m_PlusButton).onClick += PlusButtonTapped;
		
		// The level number minus one indexes this list (see ResetLevel and GetNextLevelQuestion).
		arrQuestions = 			MiniGameNumberModel.getInstance().getQuestionsForWorldId(iWolrdId);
		soundManager = 			m_SoundManager.GetComponent<SoundManager>();

		loop_BG_Sound_Manager = 	GameObject.Find("LoopBGSoundManager").GetComponent<Loop_BG_Sound_Manager>();
		loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.NUMBER_CHASE_BG);
		ResetLevel();
	}

	void ReSizeBg()
	{
	}
	
	/// <summary>
	/// Puts the level back to its opening state; it serves as the first setup and as the
	/// RE_START_GAME handler. The question must be chosen before the labels and tiles are filled
	/// from its jumpRangeMin, slideRangeDiff and jumpRangeDiff. Example: with slideRangeDiff 5 the
	/// buttons read -5 and +5, which the plus and minus handlers parse as signed numbers.
	/// </summary>
	public void ResetLevel()
	{
		try{			
			Time.timeScale = 1;
			isGameOver = false;
			m_Frank.transform.localPosition = new Vector3(m_EntryPoint.transform.localPosition.x,m_EntryPoint.transform.localPosition.y,m_Frank.transform.localPosition.z);
			
			// Settings holds a one-based level number; GetNextLevelQuestion uses this as a
			// zero-based list index and then advances it.
			iLevelId = Settings.get().levelId - 1;
			rowDistanceDiff = 160f;
			GetNextLevelQuestion();
			iRemaningLives = 3;
			// With three lives every icon satisfies i <= iRemaningLives, so all are placed back
			// and none animates.
			StartCoroutine(updateLives(0));
			
			iFrankRowPosIndex = 1;
			iFrankColumnPosIndex = 1;
			lbl_CharCurrentPos.text = "" + currentQuestion.jumpRangeMin;
			lbl_CharNextPosCount.text = "?";
			lbl_MinValue.text = "-" + currentQuestion.slideRangeDiff;
			lbl_MaxValue.text = "+" + currentQuestion.slideRangeDiff;
			m_Ladder.SetActive(false);
			
			SetActiveBoxColliderForRows();
			setBox();
			// Destroy only takes effect at the end of the frame, so new gifts are drawn 0.2 s
			// later; drawing now would leave the old Gift children findable beside the new ones.
			RemoveGiftObject();
			Invoke("DrawGiftBox",0.2f);
			
			StartCoroutine(frankScript.AlphaFrank(0,0,1,0));
			StartCoroutine(EntryPointFrankAnimation(0.1f));
		}catch(System.Exception  e)
		{
			Util.Log("[Exception] : "+e.Message);
			throw;
		}
	}
	
	/// <summary>
	/// Lays out the life icons Lives1 to Lives3 50 units apart. Icons up to iRemaningLives are
	/// shown white in place; the first icon beyond it drops 500 units while fading over one second,
	/// and the loop stops there, so each call animates at most one lost life. Example: with 2 lives
	/// left, Lives1 and Lives2 sit at x 0 and 50 and Lives3 falls.
	/// </summary>
	IEnumerator updateLives(float delay)
	{
		yield return new WaitForSeconds(delay);
		for(int i=1 ; i<=3 ; i++)
		{
			Transform tr = m_LivesContainer.transform.FindChild("Lives"+i);
			if(tr)
			{
				if(i<=iRemaningLives)
				{
					tr.gameObject.GetComponent<UISprite>().color = new Color(1,1,1,1);
					tr.localPosition = new Vector3((i-1)*50,0,tr.localPosition.z); 
					
				}else{
					// The tween components are added on first use and reused on later calls.
					TweenPosition tp = tr.gameObject.GetComponent<TweenPosition>();
					if(!tp)
						tp = tr.gameObject.AddComponent<TweenPosition>();
					
					tp.Reset();
					tp.delay = 0;
					tp.duration = 1;
					tp.from = new Vector3((i-1)*50,0,tr.localPosition.z);
					tp.method = UITweener.Method.EaseIn;
					tp.style = UITweener.Style.Once;
					tp.to = new Vector3((i-1)*50,-500,tr.localPosition.z);
					tp.Play(true);
					
					TweenAlpha alpha = tr.gameObject.GetComponent<TweenAlpha>();
					if(!alpha)
						alpha = tr.gameObject.AddComponent<TweenAlpha>();
					
					alpha.Reset();
					alpha.delay = 0;
					alpha.duration = 1;
					alpha.from = 1;
					alpha.method = UITweener.Method.EaseIn;
					alpha.style = UITweener.Style.Once;
					alpha.to = 0;
					alpha.Play(true);
					
					break;
				}
			}
		}
	}

	/// <summary>
	/// Sends Frank back to the entry point after a lost life with column 1 and fresh labels; the
	/// row index is kept, so rows already cleared stay cleared.
	/// </summary>
	void ResetQuestion()
	{
		CancelInvoke("ResetQuestion");
		m_Frank.transform.localPosition = new Vector3(m_EntryPoint.transform.localPosition.x,m_EntryPoint.transform.localPosition.y,m_Frank.transform.localPosition.z);
		iFrankColumnPosIndex = 1;
		lbl_CharCurrentPos.text = "" + currentQuestion.jumpRangeMin;
		lbl_CharNextPosCount.text = "?";
		StartCoroutine(EntryPointFrankAnimation(0.1f));
	}

	/// <summary>
	/// Takes the question at iLevelId and advances the index; when the list has run out the results
	/// screen opens instead and currentQuestion keeps its previous value.
	/// </summary>
	void GetNextLevelQuestion()
	{
		if(iLevelId < arrQuestions.Count)
		{
			currentQuestion = arrQuestions[iLevelId];
			iLevelId ++;
		}else{
			StartCoroutine(showGameOverScreen(0.2f,false,transform));
		}
	}
	
	/// <summary>
	/// Escape toggles the pause screen, except once the results screen is up. Update still runs
	/// while timeScale is 0, so the keyboard can resume a paused game.
	/// </summary>
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !isGameOver)
		{
			GameObject go = null;
			if(isPauseScreenOpen)
			{
				ResumeButtonTapped(go);
			}else{
				PauseButtonTapped(go);
			}
		}
	}
	#endregion
	
	#region setbox
	/// <summary>
	/// Each row gets two or three gifts (the int Random.Range excludes its upper bound), drawn from
	/// one shuffled pool of columns 2 to 10. No column holds a gift on more than one row, and
	/// column 1, where Frank lands, never does. At most nine gifts are needed, matching the nine
	/// pool entries, so counter stays inside the array.
	/// </summary>
	void DrawGiftBox()
	{
		CancelInvoke("DrawGiftBox");
		int[] arrBoxIndex = new int[]{2,3,4,5,6,7,8,9,10};
		arrBoxIndex = Util.Shuffle(arrBoxIndex);
		int counter = 0;
		for(int i=1 ; i<=MaxBlocksRow ; i++)
		{
			int totalBoxes = Random.Range(2,4);
			Transform trR = m_BlockContainer.transform.FindChild(i+"RowContainer");
			for(int j=0 ; j<totalBoxes ; j++)
			{				
				int giftBoxIndex = arrBoxIndex[counter];
				counter ++;				
				// Box names are zero-padded to two digits: column 3 is Box03, column 10 is Box10.
				string BoxId = giftBoxIndex<10 ? "Box0"+giftBoxIndex : "Box"+giftBoxIndex;
				Transform BoxTr = trR.FindChild(BoxId);
				
				Transform trGift = Instantiate(m_Gift_Prefab.transform) as Transform;
				trGift.transform.parent = BoxTr.transform;				
				trGift.localPosition = new Vector3(0,44,-3);
				trGift.localScale = Vector3.one;
				trGift.name = "Gift";
				// Picks one of the sprites gift_1 to gift_4.
				trGift.gameObject.GetComponentInChildren<UISprite>().spriteName = "gift_"+Random.Range(1,5);
			}
		}
	}
	
	/// <summary>
	/// Removes any child named Gift from all thirty boxes, skipping boxes that are missing.
	/// </summary>
	void RemoveGiftObject()
	{
		for(int i=1 ; i<=MaxBlocksRow ; i++)
		{
			Transform trR = m_BlockContainer.transform.FindChild(i+"RowContainer");
			for(int j=1 ; j<=MaxBlocksColumn ; j++)
			{				
				string BoxId = j<10 ? "Box0"+j : "Box"+j;
				Transform BoxTr = trR.FindChild(BoxId) ;
				
				if(BoxTr)
				{
					Transform trG = BoxTr.FindChild("Gift");
					if(trG)
						Destroy(trG.gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Labels each tile with its value on the number line and records where each row sits. A tile
	/// in column j reads jumpRangeDiff * j, so with a step of 5 the tiles read 5, 10, up to 50, and
	/// dividing a label by the step gives back its column.
	/// </summary>
	void setBox()
	{
		Vector3 v3Scal  = new Vector3();
		for(int i=1 ; i<=MaxBlocksRow ; i++)
		{
			Transform trR = m_BlockContainer.transform.FindChild(i+"RowContainer");
			
			arrTilePos.Add(trR.localPosition.y + m_BlockContainer.transform.localPosition.y);
			Util.Log("arrTilePos [iRow - 1]  : "+ arrTilePos[i-1] );
			for(int j=1 ; j<=MaxBlocksColumn ; j++)
			{
				string BoxId = j<10 ? "Box0"+j : "Box"+j;
				Transform tr = trR.FindChild(BoxId);
				UILabel lbl = tr.gameObject.GetComponentInChildren<UILabel>();
				// A z of -1 keeps the label in front of the box sprite.
				lbl.gameObject.transform.localPosition = new Vector3(lbl.gameObject.transform.localPosition.x,lbl.gameObject.transform.localPosition.y, -1);
				lbl.gameObject.transform.localScale = new Vector3(26,30,0);
				lbl.text = ""+(currentQuestion.jumpRangeDiff * j);
				lbl.font = m_LBL_Font;
				lbl.color = new Color(0,0,0,1);
				
				UISprite sp = tr.gameObject.GetComponentInChildren<UISprite>();
				sp.transform.localScale = new Vector3(sp.transform.localScale.x,sp.transform.localScale.y,0);
			}
			
			UIGrid tspGrid = trR.GetComponent<UIGrid>();
			tspGrid.cellWidth = tspGrid.cellWidth ;
			tspGrid.cellHeight = tspGrid.cellHeight ;
			// tileW ends up as the last row's cell width; GoButtonTapped moves Frank this far per
			// column.
			tileW = tspGrid.cellWidth;
			tspGrid.repositionNow = true;
			Util.Log("trR   : "+trR.localPosition.y);
			trR.localPosition = new Vector3(trR.localPosition.x,trR.localPosition.y,trR.localPosition.z);
			Util.Log("trR   : "+trR.localPosition.y);
			
			BoxCollider tspB = trR.gameObject.GetComponent<BoxCollider>();
			tspB.center = new Vector3( tspB.center.x , tspB.center.y , tspB.center.z);
			tspB.size = new Vector3( tspB.size.x , tspB.size.y , tspB.size.z);	
			
			arrRowPosY[i-1] = m_BlockContainer.transform.localPosition.y + trR.localPosition.y;
		}
		
		rowDistanceDiff = rowDistanceDiff ;
		Util.Log("rowDistanceDiff : "+rowDistanceDiff);

	}
	
	/// <summary>
	/// Reports whether any box in Frank's current row still has a Gift child; a missing row gives
	/// false.
	/// </summary>
	bool isGiftActivedInRow()
	{
		bool isActive = false;
		Transform trR = m_BlockContainer.transform.FindChild(iFrankRowPosIndex+"RowContainer");
		if(trR)
		{
			for(int j=1 ; j<=MaxBlocksColumn ; j++)
			{
				if(isActive)break;
				string BoxId = j<10 ? "Box0"+j : "Box"+j;
				Transform BoxTr = trR.FindChild(BoxId) ;
				if(BoxTr)
				{
					Transform trG = BoxTr.FindChild("Gift");
					if(trG)
					{
						isActive = true;
					}
				}
			}
		}
		
		return isActive;
	}

	/// <summary>
	/// Called after the row index has been advanced. Gravity is switched off so physics does not
	/// pull Frank down during the scripted climb. He starts climbing after 1 s, climbs for 3 s, and
	/// is idle at 4 s.
	/// </summary>
	void AddLadder()
	{
		m_Ladder.SetActive(true);
	
		float ladderAlphaInStartTime = 0.01f;
		float ladderAlphaInDuration = 0.01f;

		StartCoroutine(LadderAlphaAnimation(ladderAlphaInDuration,ladderAlphaInStartTime,0,1));

		Rigidbody rb = m_Frank.GetComponent<Rigidbody>();
		rb.useGravity = false;
		
		float frankDelayTime = 1f;
		float frankLadderClimbTime = 3f;
		Vector3 v3_To = Vector3.one;


		float yFootDiff = m_Frank.transform.localPosition.y - m_Frank.transform.localScale.y * 0.1f ;
		
		// For rows 2 and 3 the target is a fixed rowDistanceDiff lower, e.g. 160 down with a
		// ladder 144 tall. Past the third row the target is the bottom base, and rowDistanceDiff
		// is recomputed as the third row's y minus that foot level so the ladder reaches the
		// ground.
		if(iFrankRowPosIndex < MaxBlocksRow+1)
		{
			v3_To = new Vector3(m_Frank.transform.localPosition.x,m_Frank.transform.localPosition.y-rowDistanceDiff,m_Frank.transform.localPosition.z);
			m_Ladder.transform.localScale = new Vector3(m_Ladder.transform.localScale.x,  rowDistanceDiff * 0.9f , m_Ladder.transform.localScale.z);
		}else{
			float footLevel = m_BottomBasePoint.transform.localPosition.y+m_BottomBasePoint.transform.parent.localPosition.y;
			v3_To = new Vector3(m_Frank.transform.localPosition.x,footLevel,m_Frank.transform.localPosition.z);
			rowDistanceDiff = arrTilePos[iFrankRowPosIndex-2] - v3_To.y;
			m_Ladder.transform.localScale = new Vector3(m_Ladder.transform.localScale.x, rowDistanceDiff * 1f , m_Ladder.transform.localScale.z);
			
		}
		
		// The ladder and the point Frank runs to before climbing are offset by fPivotShift, with
		// different factors depending on which way he faces.
		m_Ladder.transform.localPosition = new Vector3(	m_Frank.transform.localPosition.x + (frankScript.isFaceRight ? frankScript.fPivotShift * -0.5f : frankScript.fPivotShift * 0.25f ) ,  yFootDiff, m_Ladder.transform.localPosition.z);
		Vector3 v3_RunToLadder = new Vector3(m_Frank.transform.localPosition.x + ( frankScript.isFaceRight ? frankScript.fPivotShift * -0.7f : frankScript.fPivotShift * 0.25f ) , m_Frank.transform.localPosition.y, m_Frank.transform.localPosition.z);
		StartCoroutine(frankScript.setFrankAnimation(frankDelayTime,FrankScript.FrankAniType.ClimbDown));
		StartCoroutine(frankScript.MoveFrank(frankDelayTime,v3_RunToLadder,v3_To,frankLadderClimbTime));

		StartCoroutine(frankScript.setFrankAnimation(frankDelayTime+frankLadderClimbTime,FrankScript.FrankAniType.Idle));

		// The final climb hands over to the cure sequence at 4.2 s. Any other climb fades the
		// ladder out over 1 s and gives input back when Frank lands at 4 s.
		if(iFrankRowPosIndex >= MaxBlocksRow+1)
		{
			StartCoroutine(ZombiesCureAnimation( frankDelayTime + frankLadderClimbTime + 0.2f) );
		}else{
			StartCoroutine(LadderAlphaAnimation (frankDelayTime+frankLadderClimbTime, 1, 1, 0));
			StartCoroutine(setTouchEnable(frankDelayTime + frankLadderClimbTime,true));
		}
	}
	
	/// <summary>
	/// Raises the ladder sprite's fill by 0.1 every 0.1 s by restarting itself until the fill
	/// reaches 1.
	/// </summary>
	IEnumerator LadderOpenAnimation(float delay)
	{
		yield return new WaitForSeconds(delay);
		Rigidbody rb = m_Frank.GetComponent<Rigidbody>();
		rb.useGravity = false;
		m_Ladder.GetComponent<UISprite>().invert = true;
		m_Ladder.GetComponent<UISprite>().fillAmount += 0.1f;
		if(m_Ladder.GetComponent<UISprite>().fillAmount < 1 )
			StartCoroutine(LadderOpenAnimation(0.1f));

	}
	
	IEnumerator LadderClosedAnimation(float delay)
	{
		yield return new WaitForSeconds(delay);
		m_Ladder.GetComponent<UISprite>().invert = false;
		m_Ladder.GetComponent<UISprite>().fillAmount -= 0.1f;
		if( m_Ladder.GetComponent<UISprite>().fillAmount > 0  )
			StartCoroutine(LadderOpenAnimation(0.1f));

	}
	
	/// <summary>
	/// Reuses the ladder's existing TweenAlpha; GetComponent gives null if there is none, so the
	/// ladder object must carry one. AddLadder passes 0.01 for both delay and duration, so the
	/// ladder appears almost at once.
	/// </summary>
	IEnumerator LadderAlphaAnimation(float delay , float duration , float from , float to )
	{
		yield return new WaitForSeconds(delay);
		
		TweenAlpha ta = m_Ladder.GetComponent<TweenAlpha>();
		ta.Reset();
		ta.delay = 0;
		ta.duration = duration;
		ta.from = from;
		ta.method = UITweener.Method.Linear;
		ta.style = UITweener.Style.Once;
		ta.to = to;
		ta.Play(true);
	}

	/// <summary>
	/// The facing change happens at once and the rest after the delay: input comes back, gravity is
	/// restored, and Frank is placed at the entry point in the falling pose, so physics drops him
	/// from there onto the rows below.
	/// </summary>
	IEnumerator EntryPointFrankAnimation(float delay)
	{
		frankScript.changeFaceDirection(true);
		yield return new WaitForSeconds(delay);
		isTouchEnable = true;
		Rigidbody rb = m_Frank.GetComponent<Rigidbody>();
		rb.useGravity = true;
		m_Frank.transform.localPosition = new Vector3(m_EntryPoint.transform.localPosition.x, m_EntryPoint.transform.localPosition.y,m_Frank.transform.localPosition.z);
		StartCoroutine(frankScript.setFrankAnimation(0,FrankScript.FrankAniType.Falling));
	}

	/// <summary>
	/// Plays the cure animation with its sound 0.1 s in. After 2.8 s Frank turns right and runs for
	/// 2 s to the exit point's x, shifted by its parent's offset. He fades as he arrives, and the
	/// results screen opens 0.3 s later with isDead false.
	/// </summary>
	IEnumerator ZombiesCureAnimation(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		StartCoroutine(frankScript.setFrankAnimation(0,FrankScript.FrankAniType.CureAnim));
		StartCoroutine(PlayCureSound(0.1f));
		yield return new WaitForSeconds(2.8f);

		float ZombieRunTime = 2f;
		frankScript.changeFaceDirection(true);
		StartCoroutine(frankScript.setFrankAnimation(0,FrankScript.FrankAniType.CureRun));
		Vector3 ZombiesFrom = m_Frank.transform.localPosition;
		Vector3 ZombiesTo = new Vector3(m_ExitPoint.transform.localPosition.x + m_ExitPoint.transform.parent.transform.localPosition.x , ZombiesFrom.y, ZombiesFrom.z);
		StartCoroutine(frankScript.MoveFrank(0,ZombiesFrom,ZombiesTo,ZombieRunTime));
		
		StartCoroutine(frankScript.AlphaFrank(ZombieRunTime,1,0,0.25f));
		
		StartCoroutine(showGameOverScreen(ZombieRunTime+0.3f,false,transform));
	}
	
	/// <summary>
	/// Setting isGameOver stops Escape from opening the pause screen. The results prefab is loaded
	/// from Resources, placed under TrParent, and given the death flag and the lives left through
	/// storeLevelStats.
	/// </summary>
	IEnumerator showGameOverScreen(float delay,bool isDead,Transform TrParent )
	{
		yield return new WaitForSeconds(delay);
		isGameOver = true;
		GameObject clone = (GameObject)Instantiate(Resources.Load("Prefabs/ComperLevelCompleteContainer"));
		clone.transform.parent = TrParent;
		clone.transform.localPosition = new Vector3(0,35,-4);
		clone.transform.localScale = new Vector3(1,1,1);
		clone.GetComponent<ComperLevelCompleteManager>().storeLevelStats(isDead, iRemaningLives);
		clone.GetComponent<ComperLevelCompleteManager>().PurchaseAlertViewContainer = m_PurchaseAlertViewContainer;
	}
	
	IEnumerator UpdateCurrentPos(float delay)
	{
		yield return new WaitForSeconds(delay);
		// After a fall the column is 0, so this shows 0 until ResetQuestion restores jumpRangeMin.
		lbl_CharCurrentPos.text = "" + (iFrankColumnPosIndex * currentQuestion.jumpRangeDiff);
		lbl_CharNextPosCount.text = "?";
		
		// A row with no gifts left is cleared: its collider is turned off so Frank can drop, and
		// he climbs down to the next row. Past the last row no ladder is added and input is simply
		// re-enabled. Off the tiles (column 0, after a wrong count) input waits for the respawn,
		// or stays off for the results screen after the last life.
		if(!isGiftActivedInRow() && iFrankRowPosIndex <= MaxBlocksRow)
		{
			SetDeActiveBoxColliderForRowId(iFrankRowPosIndex);
			iFrankRowPosIndex ++;
			AddLadder();

		}else if(iFrankColumnPosIndex > 0)
			StartCoroutine(setTouchEnable(0,true));
	}
	#endregion setbox
	
	#region ButtonTapListner
	/// <summary>
	/// Adds the signed amount on the Max label to the pending jump; '?' counts as 0, and int.Parse
	/// accepts the leading sign. Example: '?' plus '+5' gives 5, shown as '+5'; pressing again
	/// gives '+10'.
	/// </summary>
	void PlusButtonTapped(GameObject go)
	{
		if(!isTouchEnable) return;
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		lbl_CharNextPosCount.text = "" + (int.Parse( lbl_CharNextPosCount.text.Equals("?") ? "0" : lbl_CharNextPosCount.text ) +  int.Parse(lbl_MaxValue.text)  ) ;
		ChangeTheSing();
	}
	
	/// <summary>
	/// Puts a '+' in front of positive amounts. Zero stays '0' and negatives already carry their
	/// '-' from the integer conversion, so the label parses back with int.Parse.
	/// </summary>
	void ChangeTheSing()
	{
		int xPos = int.Parse( lbl_CharNextPosCount.text.Equals("?") ? "0" : lbl_CharNextPosCount.text );
		
		if(xPos > 0)
			lbl_CharNextPosCount.text = "+" + ( lbl_CharNextPosCount.text.Equals("?") ? "0" : lbl_CharNextPosCount.text );
		else if(xPos == 0)
		{
			
		}else if(xPos < 0)
		{
			lbl_CharNextPosCount.text =  lbl_CharNextPosCount.text.Equals("?") ? "0" : lbl_CharNextPosCount.text;
		}   
	}
	
	/// <summary>
	/// Works like plus with the Min label, e.g. '+5' then minus '-5' gives '0'.
	/// </summary>
	void MinusButtonTapped(GameObject go)
	{
		if(!isTouchEnable) return;
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		lbl_CharNextPosCount.text = "" + (int.Parse( lbl_CharNextPosCount.text.Equals("?") ? "0" : lbl_CharNextPosCount.text ) +  int.Parse(lbl_MinValue.text)  ) ;
		ChangeTheSing();
	}
	
	
	/// <summary>
	/// Turns the pending amount into a column count, and the current label into the current column,
	/// by integer division by the step. Example with step 5: current '10' is column 2 and '+15' is
	/// 3 columns, so Frank runs to column 5 over 1.5 s. A target past column 10, or at 0 or below,
	/// is a miss: Frank runs just off that end of the row (from column 8 with +20, 11 - 8 = 3
	/// columns right; from column 2 with -15, 2 columns left) and WrongPos costs a life.
	/// </summary>
	void GoButtonTapped(GameObject go)
	{
		Util.Log(" GoButtonTapped ");
		if(!isTouchEnable) return;
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		
		isTouchEnable = false;
		
		bool isCorrect = false;
		float xPos = 0;
		// An amount that is not a whole multiple of the step is cut toward zero, e.g. +7 with a
		// step of 5 moves one column.
		xPos = int.Parse( lbl_CharNextPosCount.text.Equals("?") ? "0" : lbl_CharNextPosCount.text ) /currentQuestion.jumpRangeDiff;
		
		if(xPos != 0)
		{
			if( xPos >= 0  )
			{
				frankScript.changeFaceDirection(true);
			}else{
				frankScript.changeFaceDirection(false);
			}
		}
		// A zero amount only gives input back.
		if(xPos == 0 ) { isTouchEnable = true;  return;}
		
		Vector3 v3_Cur = m_Frank.transform.localPosition;
		int nextTileIndex = (int)xPos + int.Parse(lbl_CharCurrentPos.text)/currentQuestion.jumpRangeDiff  ;
		int iMoveBySubtrac = 0;
		Vector3 v3_Dest = Vector3.one;
		
		if(nextTileIndex > MaxBlocksColumn)
		{
			isCorrect = false;
			iMoveBySubtrac = MaxBlocksColumn +1 - iFrankColumnPosIndex;
			v3_Dest = new Vector3(m_Frank.transform.localPosition.x+(iMoveBySubtrac*tileW),m_Frank.transform.localPosition.y,m_Frank.transform.localPosition.z);
		}
		else if(nextTileIndex <= 0)
		{
			isCorrect = false;
			iMoveBySubtrac = - iFrankColumnPosIndex;
			v3_Dest = new Vector3(m_Frank.transform.localPosition.x+(iMoveBySubtrac*tileW),m_Frank.transform.localPosition.y,m_Frank.transform.localPosition.z);
		}else{
			isCorrect = true;
			v3_Dest = new Vector3(m_Frank.transform.localPosition.x+(xPos*tileW),m_Frank.transform.localPosition.y,m_Frank.transform.localPosition.z);
		}
		
		float delay = 0;
		if(isCorrect)
		{
			// Half a second per column, used both as the run time and as the minimum label
			// highlight time.
			delay = 0.5f * System.Math.Abs(xPos);
			CorrectPos(delay,v3_Cur,v3_Dest);
			// A correct landing only moves the column; the score is counted through
			// PlayEatSoundFX, not here.
			iFrankColumnPosIndex = nextTileIndex;
			if(nextTileIndex <= MaxBlocksColumn && nextTileIndex > 0)
			{
				Util.Log(" iNextTileIndex "+nextTileIndex);
				Util.Log(" iFrankRowPosIndex "+iFrankRowPosIndex);
				Transform trR = m_BlockContainer.transform.FindChild(iFrankRowPosIndex+"RowContainer");
				string BoxId = nextTileIndex<10 ? "Box0"+nextTileIndex : "Box"+nextTileIndex;
				Transform BoxTr = trR.FindChild(BoxId);
				UILabel lbl = BoxTr.GetComponentInChildren<UILabel>();
				StartCoroutine(scaleLabelText(delay,lbl));
			}
		}
		else
		{
			delay = 0.5f * System.Math.Abs(iMoveBySubtrac);
			WrongPos(delay,v3_Cur,v3_Dest);
			InCorrectQuestionStats(currentQuestion);
		}
	}
	
	/// <summary>
	/// The target label turns white and pulses toward 1.6 times its size at once, while Frank is
	/// still running. After the longer of the run time and 1 s it snaps back through a zero-length
	/// tween and turns black again.
	/// </summary>
	IEnumerator scaleLabelText(float delay, UILabel label)
	{
		label.color = Color.white;
		
		GameObject go = label.gameObject;
		Vector3 scl = go.transform.localScale;
		
		TweenScale ts = go.GetComponent<TweenScale>();
		if(ts == null)
		{
			ts = go.AddComponent<TweenScale>();
		}
		ts.ignoreTimeScale = false;
		float dur = 0.5f;
		ts.Reset();
		ts.from = scl;
		ts.to = scl * 1.6f;
		ts.delay = 0;
		ts.duration = dur;
		ts.method = UITweener.Method.EaseInOut;
		ts.style = UITweener.Style.PingPong;
		ts.Play(true);
		
		yield return new WaitForSeconds(delay > (dur * 2) ? delay :(dur * 2));
		
		ts.Reset();
		ts.from = scl;
		ts.to = scl;
		ts.delay = 0;
		ts.duration = 0;
		ts.style = UITweener.Style.Once;
		ts.Play(true);
		label.color = Color.black;
	}
	
	IEnumerator setTouchEnable(float delay , bool b)
	{
		yield return new WaitForSeconds(delay);
		isTouchEnable = b;
	}
	
	/// <summary>
	/// Run starts at 0.1 s and idle comes at arrival; frankDelayTime is then bumped to 1.1 so
	/// UpdateCurrentPos runs one second after Frank arrives, e.g. at 2.6 s for a 1.5 s run.
	/// </summary>
	void CorrectPos(float duration, Vector3 v3_From , Vector3 v3_To)
	{
		float frankDelayTime = 0.1f;
		StartCoroutine(frankScript.setFrankAnimation(frankDelayTime,FrankScript.FrankAniType.Run));
		StartCoroutine(frankScript.MoveFrank(frankDelayTime,v3_From,v3_To,duration));
		StartCoroutine(frankScript.setFrankAnimation(frankDelayTime+duration,FrankScript.FrankAniType.Idle));
		frankDelayTime ++;
		StartCoroutine(UpdateCurrentPos(frankDelayTime + duration));
	}
	
	/// <summary>
	/// Frank runs off the edge and switches to falling on arrival, and the fall sound plays 0.07 s
	/// later. A life is taken at once, and the lost icon starts dropping at duration, 0.1 s before
	/// he arrives. With lives left he respawns one second after arrival; otherwise the results
	/// screen opens two seconds after arrival with isDead true. Column 0 is set right away, so the
	/// delayed UpdateCurrentPos shows 0.
	/// </summary>
	void WrongPos(float duration, Vector3 v3_From , Vector3 v3_To)
	{
		float frankDelayTime = 0.1f;
		StartCoroutine(frankScript.setFrankAnimation(frankDelayTime,FrankScript.FrankAniType.Run));
		StartCoroutine(frankScript.MoveFrank(frankDelayTime,v3_From,v3_To,duration));
		StartCoroutine(frankScript.setFrankAnimation(frankDelayTime+duration,FrankScript.FrankAniType.Falling));
		StartCoroutine(PlayFallSound(frankDelayTime+duration + 0.07f));
		StartCoroutine(UpdateCurrentPos(frankDelayTime + duration+1));
		iRemaningLives --;
		if(iRemaningLives <=0)
		{
			StartCoroutine(showGameOverScreen(frankDelayTime + duration +2 , true, transform));
		}else{
			StartCoroutine(FrankAppearAtLastPositions(frankDelayTime + duration+1));
		}
		iFrankColumnPosIndex = 0;
		StartCoroutine(updateLives(duration));
	}
	
	/// <summary>
	/// Frank is faded through AlphaFrank and reset to the entry point half a second later, then
	/// faded again 0.7 s after that. EntryPointFrankAnimation, started by ResetQuestion, gives
	/// input back 0.1 s after the reset.
	/// </summary>
	IEnumerator FrankAppearAtLastPositions(float delay)
	{
		yield return new WaitForSeconds(delay);
		StartCoroutine(frankScript.AlphaFrank(0,1,0,0.5f));
		yield return new WaitForSeconds(0.5f);
		frankScript.changeFaceDirection(true);
		ResetQuestion();
		yield return new WaitForSeconds(0.7f);
		StartCoroutine(frankScript.AlphaFrank(0,0,1,0.4f));
	}
	#endregion
	
	/// <summary>
	/// A timeScale of 0 also stalls every WaitForSeconds chain here, so pending moves and timed
	/// steps wait until resume.
	/// </summary>
	void PauseButtonTapped(GameObject go)
	{
		Time.timeScale = 0;
		isPauseScreenOpen = true;
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		m_PauseContainer.SetActive(true);
	}
	
	void ResumeButtonTapped(GameObject go)
	{
		Time.timeScale = 1;
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		m_PauseContainer.SetActive(false);
		isPauseScreenOpen = false;
	}
	
	/// <summary>
	/// timeScale is global, so it is restored before leaving; otherwise the next scene would start
	/// frozen.
	/// </summary>
	void LevelButtonTapped(GameObject go)
	{
		Time.timeScale = 1;
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		Settings.get().isPlayNewBgSound = true;
		SceneManager.ChangeScene("MiniGameLevelScene",true);
	}

	#region setbox related methods
	/// <summary>
	/// Re-enables all three row colliders, undoing the rows cleared in the last attempt.
	/// </summary>
	void SetActiveBoxColliderForRows()
	{
		for(int i=1 ; i<=MaxBlocksRow ; i++)
		{
			Transform trR = m_BlockContainer.transform.FindChild(i+"RowContainer");
			trR.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	/// <summary>
	/// With its collider off, a row no longer holds Frank up, so he can pass down through it.
	/// </summary>
	void SetDeActiveBoxColliderForRowId(int index)
	{
		Transform trR = m_BlockContainer.transform.FindChild(index+"RowContainer");
		trR.gameObject.GetComponent<BoxCollider>().enabled = false;
	}
	
	#endregion
	
	#region Play Sound Fx
	/// <summary>
	/// Guard flag: calls to PlayEatSoundFX while one is pending, or within the two seconds after
	/// it, are ignored, so one gift is counted once.
	/// </summary>
	bool isPlayEatSound;
	public void PlayEatSoundFX()
	{
		if(isPlayEatSound)
		{
			return;
		}
		isPlayEatSound = true;
		StartCoroutine(PlayEatSound(0.2f));
	}

	/// <summary>
	/// Plays the sound and counts a correct answer 0.2 s after the request, then clears the guard 2
	/// s later.
	/// </summary>
	IEnumerator PlayEatSound(float delay)
	{
		yield return new WaitForSeconds(delay);
		soundManager.PlayAudio(SoundManager.PLAY_LIST.NUMBER_CHASE_EAT_SOUND);
		CorrectQuestionStats(currentQuestion);
		yield return new WaitForSeconds(2);
		isPlayEatSound = false;
	}
	
	IEnumerator PlayFallSound(float delay)
	{
		yield return new WaitForSeconds(delay);
		soundManager.PlayAudio(SoundManager.PLAY_LIST.NUMBER_CHASE_FALL_SOUND);
	}
	
	IEnumerator PlayCureSound(float delay)
	{
		yield return new WaitForSeconds(delay);
		soundManager.PlayAudio(SoundManager.PLAY_LIST.ZOMBIES_CURE_SOUND);
	}
	#endregion
	
	#region Score Methods	
	/// <summary>
	/// Counts an attempt and a correct answer on the question and writes both totals to the model.
	/// </summary>
	void CorrectQuestionStats(MiniGameNumber question)
	{
		question.totalCount++;
		question.correctCount++;
		
		MiniGameNumberModel.getInstance().updateCount(question.totalCount,question.correctCount);

	}

	/// <summary>
	/// A miss counts an attempt only.
	/// </summary>
	void InCorrectQuestionStats(MiniGameNumber question)
	{
		question.totalCount++;
		
		MiniGameNumberModel.getInstance().updateCount(question.totalCount,question.correctCount);

	}
	#endregion 
	
	/// <summary>
	/// Handed to each results screen that showGameOverScreen creates.
	/// </summary>
	public GameObject m_PurchaseAlertViewContainer;
}
