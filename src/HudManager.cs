/*
 * Drives the heads-up display of a shooter where the player types a numeric answer on on-screen or
 * keyboard digits, and a shot resolves it against each enemy's pending arithmetic question. Start
 * captures the original transforms and wires the buttons; initHUD then caches components, and
 * reSetHUD refills the ammo, health and progress sliders. The first typed digit schedules an
 * auto-send to checkAllQuestions. That method either cures a matching regular enemy or hands the
 * shot to the boss path, updates stats and sliders, and holds the isWaitForNumberTap lock until
 * setMonitorNormal releases it. Bonus packs fly to the bars and refill them, cured enemies are
 * removed after a delay, and the level-complete container appears when none remain. Pause, game
 * over and the direction-help popup all work through Time.timeScale, which also freezes every
 * Invoke and WaitForSeconds in this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudManager : MonoBehaviour {
	
	public GameObject MainPanel;
	public GameObject m_HudContainer;
	public GameObject m_Glass_Damage_1;
	public GameObject m_Glass_Damage_2;
	public GameObject m_MissionComplete;
	public GameObject m_Low_Ammo;
	public GameObject m_Low_Health;
	
	/// <summary>
	/// Counts of shots that did and did not hit a right answer; reSetHUD zeroes them and
	/// showGameOverScreen hands them to the level-complete screen.
	/// </summary>
	private int noCorrectQuestions = 0;
	private int noWrongQuestions = 0;
	
	public GameObject m_Grid;
	public GameObject m_MonitorContainer;
	public GameObject m_PauseContainer;
	public GameObject m_LevelButton;
	public GameObject m_ResumeButton;
	public GameObject m_PauseButton;
	public GameObject m_AmmoHealth_Pack;
	
	public GameObject m_AnswerLabel;
	public GameObject m_AnswerBlinkLabel;
	public GameObject m_Cancel_Button;
	public GameObject m_Digit_Base;
	public GameObject m_Fire_Button;
	public GameObject m_Monitor;
	public GameObject m_NumberKeysContainer;
	
	public GameObject m_LeftHand;
	public GameObject m_RightHand;
	
	public GameObject m_AmmoProgressBar;
	public GameObject m_HealthProgressBar;
	public GameObject m_TopLeftProgressBar;
	
	

	/// <summary>
	/// Health is split into three equal slots: reSetHUD sets iOneHealth to 1/3 of the slider, and
	/// the low-health warning uses two of these slots as its threshold.
	/// </summary>
	private float MAX_HEALTH_SLOT = 3;
	private float MAX_TOPBAR_SLOT = 10;
	
	/// <summary>
	/// Slider fractions for one shot and one health slot, set in reSetHUD. Example: with 10
	/// questions in the level, iOneAmmo is 1/12, about 0.083, so a full bar holds twelve shots, two
	/// more than the questions.
	/// </summary>
	public float iOneAmmo;
	public float iOneHealth;
	/// <summary>
	/// Progress bar step per correct answer: 1/TotalNumberQusForLevel7 in level 7, otherwise
	/// 1/maxQuestionInLevel, so answering every question fills the bar.
	/// </summary>
	private float iOneTopBar;
	
	/// <summary>
	/// Container scale as laid out in the scene, read in Start before setHudAccoredingToScreenSize
	/// scales from it, so the widening is computed from the base value and not from an already
	/// scaled one.
	/// </summary>
	private Vector3 v3HudContainerScale = Vector3.one;
	private Vector3 v3HudContainerPos = Vector3.one;
	
	//direction page 
	private bool isDirectionPoupOpen = false;
	public UISprite LTR_SpriteAnimation;
	public UISprite RTL_SpriteAnimation;
	
	public GameObject m_DirectionInfoButton;
	public GameObject m_DirectionPopUpClosedButton;
	public GameObject m_DirectionButton;
	public GameObject m_LTRSelectButton;
	public GameObject m_RTLSelectButton;

	public GameObject m_DirectionContainer;
	
	//warnning
	private bool isLowHealthWarningOn = false;
	private bool isLowAmmoWarningOn = false;
	
	private UISlider AmmoSlider;
	private UISlider HealthSlider;
	private UISlider TopLeftSlider;
	private UILabel AnswerLabel;
	private UILabel AnswerBlinkLabel;
	/// <summary>
	/// Set by the first digit of an answer, when the auto-send Invoke is scheduled. It is cleared
	/// by setMonitorNormal, cancel, a direction change or a rejected shot. Fire and cancel do
	/// nothing while it is false.
	/// </summary>
	private bool hasAutoSendStarted = false;
	
	private float fAutoFireTimre = 8.0f;
	private float fAutoFireDuration = 6.0f;
	
	private InGameManager InGameManager_Script;
	private bool isPauseScreen = false;
	/// <summary>
	/// Input lock set while a shot is being resolved, so digits, fire and cancel are ignored.
	/// setMonitorNormal releases it 0.5 s after a regular shot and 0.4 s after a boss shot, and the
	/// early returns in the checks release it at once.
	/// </summary>
	private bool isWaitForNumberTap = false;
	
	private Vector3 leftHand_Scale;
	private Vector3 rightHand_Scale;
	
	/// <summary>
	/// Hand positions from the scene; setHudAccoredingToScreenSize derives the adjusted positions
	/// from these rather than from the current ones.
	/// </summary>
	private Vector3 leftHand_OriginalPos;
	private Vector3 rightHand_OriginalPos;
	
	private bool isOpenGameOverScreen = false;
	
	/// <summary>
	/// Aspect-ratio offset from 4:3 (ratio minus 1.333), set once in setHudAccoredingToScreenSize
	/// and reused to stretch boss hand scales and bonus-pack targets. Example: 16:9 gives about
	/// 0.444, and 4:3 gives 0.
	/// </summary>
	private float diff;
	
	/// <summary>
	/// Frame counter and countdown for the two direction-help sprite animations, stepped from
	/// Update while the popup is open.
	/// </summary>
	private int iFrameIndex = 0;
	private float fNextFrameDelay = 1f;
	
	// Use this for initialization
	void Start () {
	
		isOpenGameOverScreen = false;
		isPauseScreen = false;
		// The InGameManager must sit on the same GameObject; its enemy list, sound manager,
		// remaining count and game-over flag are read throughout this class.
		InGameManager_Script = transform.gameObject.GetComponent<InGameManager>();
		
		// Original transforms are captured before setHudAccoredingToScreenSize runs at the end of
		// Start, because that method computes new values from these.
		v3HudContainerScale = m_HudContainer.transform.localScale;
		v3HudContainerPos = m_HudContainer.transform.localPosition;
		
		leftHand_Scale = m_LeftHand.transform.localScale;
		rightHand_Scale = m_RightHand.transform.localScale;
		
		leftHand_OriginalPos = m_LeftHand.transform.localPosition;
		rightHand_OriginalPos = m_RightHand.transform.localPosition;
		
		// The direction button and the info button both open the help popup; the LTR and RTL
		// buttons inside it set the entry direction and close it.
		UIEventListener.Get(m_DirectionButton).onClick += DirectionInfoButtonTapped;
		UIEventListener.Get(m_LTRSelectButton).onClick += LTRSelectButtonTapped;
		UIEventListener.Get(m_RTLSelectButton).onClick += RTLSelectButtonTapped;
		UIEventListener.Get(m_DirectionInfoButton).onClick += DirectionInfoButtonTapped;
		UIEventListener.Get(m_DirectionPopUpClosedButton).onClick += DirectionPopUpClosedButtonTapped;
		
		// Shows the saved entry direction on the button's sprite and on all three UIImageButton
		// states, so hovering or pressing does not bring back the other direction's image.
		if(Settings.get().isLTRDirection)
		{
			m_DirectionButton.GetComponentInChildren<UISprite>().spriteName = "LTR-button-up";
			m_DirectionButton.GetComponent<UIImageButton>().normalSprite = "LTR-button-up";
			m_DirectionButton.GetComponent<UIImageButton>().hoverSprite = "LTR-button-up";
			m_DirectionButton.GetComponent<UIImageButton>().pressedSprite = "LTR-button-down";
		}
		else
		{
			m_DirectionButton.GetComponentInChildren<UISprite>().spriteName = "RTL-button-up";
			m_DirectionButton.GetComponent<UIImageButton>().normalSprite = "RTL-button-up";
			m_DirectionButton.GetComponent<UIImageButton>().hoverSprite = "RTL-button-up";
			m_DirectionButton.GetComponent<UIImageButton>().pressedSprite = "RTL-button-down";
		}
		
		// initHUD must run first: it caches the labels and sliders that reSetHUD writes to, so
		// swapping these calls would use unset fields.
		initHUD();
		reSetHUD();	
		
		setHudAccoredingToScreenSize();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		// While the help popup is open, input goes only to it. Time.timeScale is 0 then, so the
		// animation is stepped per rendered frame rather than by time: 1.0 minus 0.07 per frame
		// reaches zero after 15 frames. Escape closes the popup.
		if(isDirectionPoupOpen)
		{
			fNextFrameDelay -= 0.07f;
			if(fNextFrameDelay <= 0)
			{
				fNextFrameDelay = 1.0f;
				SetNextAniFrame();
			};
			
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				GameObject goEsc = null;
				DirectionPopUpClosedButtonTapped(goEsc);
			}
			
			return;
		}
		
		// Escape toggles pause, except once the game-over screen is up. Because this is the first
		// branch of the chain, a digit, backspace or fire key pressed in the same frame as Escape
		// is ignored.
		if(Input.GetKeyUp(KeyCode.Escape) && isOpenGameOverScreen == false)
		{
			GameObject go = null; 
			
			if(isPauseScreen == true)
			{
				resumeButtonTap(go);
			}
			else
			{
				pauseButtonTap(go);
			}
		}
		
		//control thorough key board
		else if(Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Alpha2) 
				||Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Alpha5) 
				||Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Alpha8) 
				||Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad0) || Input.GetKeyDown(KeyCode.Keypad1) 
				||Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.Keypad4) 
				||Input.GetKeyDown(KeyCode.Keypad5) || Input.GetKeyDown(KeyCode.Keypad6) || Input.GetKeyDown(KeyCode.Keypad7) 
				||Input.GetKeyDown(KeyCode.Keypad8) || Input.GetKeyDown(KeyCode.Keypad9))
		{
			// Maps the pressed key, top row or keypad, to its digit text; if several digits go
			// down in one frame, the lowest digit wins.
			string btnName = string.Empty;
			if(Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Keypad0))
			{
				btnName = string.Empty+0;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
			{
				btnName = string.Empty+1;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
			{
				btnName = string.Empty+2;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
			{
				btnName = string.Empty+3;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
			{
				btnName = string.Empty+4;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5))
			{
				btnName = string.Empty+5;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6))
			{
				btnName = string.Empty+6;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7))
			{
				btnName = string.Empty+7;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8))
			{
				btnName = string.Empty+8;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9))
			{
				btnName = string.Empty+9;
			}
			
			// The key is read before this guard, so a key pressed while a shot is being resolved,
			// while paused or after game over is dropped, not queued.
			if(isWaitForNumberTap == true || isPauseScreen == true || InGameManager_Script.isGameOver == true)
			{
				return;
			}
			
			InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.NUMBER_TAP_SOUND);
			
			// Unlike the on-screen keys, the keyboard uses a fixed 2.2 s auto-send delay rather
			// than one based on answer length.
			if(hasAutoSendStarted == false)
			{
				hasAutoSendStarted = true;
				Invoke("checkAllQuestions", 2.2f);
			}
			
			// Keyboard digits are always appended, whatever the entry direction, and the blinking
			// cursor label is not moved. A fifth digit is not added; instead it sends the four
			// already typed at once.
			if(AnswerLabel.text.ToString().Length < 4)
			{
				AnswerLabel.text = AnswerLabel.text + btnName;
			
			}
			else
			{
				checkAllQuestions();
			}
		}
	
		else if(Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Delete))
		{
			// Backspace and Delete clear the whole answer, not one digit, by going through the
			// same handler as the cancel button.
			GameObject go = null; 
			cancelButtonTap(go);
		}
		
		else if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.KeypadEnter) ||  Input.GetKeyDown("enter") 
		        || Input.GetKeyDown(KeyCode.Return))
		{
			// Space and both Enter keys fire the typed answer now, with the same guards as the
			// on-screen fire button.
			GameObject go = null; 
			fireButtonTap(go);
		}
	}
	
	void AutoFire()
	{
	}
	
	/// <summary>
	/// Stretches the HUD and places the hands for wide screens. Everything scales by diff, the
	/// amount the aspect ratio exceeds 4:3, so a 4:3 screen keeps the scene layout. Example at
	/// 16:9, diff about 0.444: the container grows about 1.31 times (1 + 0.444*0.7) and hand
	/// heights about 1.67 times. Outside level 7, hand widths grow about 1.36 times and the hands
	/// tilt about 5.6 degrees.
	/// </summary>
	private void setHudAccoredingToScreenSize()
	{
		float w = Screen.width;
		float h = Screen.height;
		float ratio = w/h;
		diff = ratio - (4.0f/3);
		
		m_HudContainer.transform.localScale = new Vector3(v3HudContainerScale.x +  v3HudContainerScale.x*diff*0.7f, v3HudContainerScale.y +  v3HudContainerScale.y*diff*0.7f, 0);
	
		// Level 7 pins the hands at x of -70 and 70, lifts them 40 units and starts their tilt at
		// 20 degrees, adding 10 degrees per unit of diff; at 16:9 that is about 24.4 degrees.
		if(Settings.get().levelId == 7)
		{
			m_LeftHand.transform.localPosition = new Vector3(-70,40+leftHand_OriginalPos.y + leftHand_OriginalPos.y*(diff*1.5f),m_LeftHand.transform.localPosition.z);
			m_RightHand.transform.localPosition = new Vector3(70,40+rightHand_OriginalPos.y + rightHand_OriginalPos.y*(diff*1.5f),m_RightHand.transform.localPosition.z);
			
			m_LeftHand.transform.localEulerAngles = new Vector3(m_LeftHand.transform.localEulerAngles.x,m_LeftHand.transform.localEulerAngles.y,-20 -(5)*diff*2);
			m_RightHand.transform.localEulerAngles = new Vector3(m_RightHand.transform.localEulerAngles.x,m_RightHand.transform.localEulerAngles.y,20 + (5)*diff*2);
			
		}
		else
		{
			m_LeftHand.transform.localPosition = new Vector3(leftHand_OriginalPos.x + leftHand_OriginalPos.x*diff*0.8f,leftHand_OriginalPos.y + leftHand_OriginalPos.y*(diff*1.5f),m_LeftHand.transform.localPosition.z);
			m_RightHand.transform.localPosition = new Vector3(rightHand_OriginalPos.x + rightHand_OriginalPos.x*diff*0.8f,rightHand_OriginalPos.y + rightHand_OriginalPos.y*(diff*1.5f),m_RightHand.transform.localPosition.z);
			
			m_LeftHand.transform.localEulerAngles = new Vector3(m_LeftHand.transform.localEulerAngles.x,m_LeftHand.transform.localEulerAngles.y,-5*diff*2.5f);
			m_RightHand.transform.localEulerAngles = new Vector3(m_RightHand.transform.localEulerAngles.x,m_RightHand.transform.localEulerAngles.y,5*diff*2.5f);
		}
	}
	
	/// <summary>
	/// Returns the HUD to its start-of-level state. It restores the time scale and hidden objects,
	/// clears the counters and the typed answer, fills the ammo and health bars and empties the
	/// progress bar. It then recomputes the per-step slider fractions from the current level; being
	/// public, it repeats all of this on every call.
	/// </summary>
	public void reSetHUD(){
		
		Time.timeScale = 1.0f;
		
		m_LeftHand.SetActive(true);
		m_RightHand.SetActive(true);
		m_HudContainer.SetActive(true);	
		
		isOpenGameOverScreen  = false;
		
		isWaitForNumberTap = false;
		noCorrectQuestions = 0;
		noWrongQuestions = 0;
		AnswerLabel.text = string.Empty;
		
		AnswerBlinkLabel.text = "_";
		m_AnswerBlinkLabel.transform.localPosition = new Vector3(0,m_AnswerBlinkLabel.transform.localPosition.y,m_AnswerBlinkLabel.transform.localPosition.z);
		
	
		hasAutoSendStarted = false;
		
		// The bars are driven as fractions from 0 (empty) to 1 (full), so all bar arithmetic in
		// this class works in fractions of a full bar.
		AmmoSlider.sliderValue = 1;
		HealthSlider.sliderValue = 1;
		TopLeftSlider.sliderValue = 0;
		
		if(Settings.get().levelId == 7)
		{
			iOneTopBar = 1.0f/Constants.TotalNumberQusForLevel7;
		}
		else	
		{
			iOneTopBar = 1.0f/QuestionGenerator.getInstance().maxQuestionInLevel();
		}
		
		// Ammo allows two shots more than the level's question count. The same count is used in
		// level 7, even though the progress bar there divides by a different total.
		iOneAmmo = 1.0f/(QuestionGenerator.getInstance().maxQuestionInLevel() + 2.0f);
		iOneHealth = 1.0f/MAX_HEALTH_SLOT;
		
		// This starts on every reset; the coroutine itself checks the report-replay flag before
		// opening the help popup.
		StartCoroutine (ShowChooseInputType());
	}
	
	/// <summary>
	/// Wires the pause, fire and cancel buttons, caches the label and slider components, and hooks
	/// up the digit keys.
	/// </summary>
	private void initHUD(){
		m_PauseContainer.SetActive(false);
		
		UIEventListener.Get(m_LevelButton).onClick += levelButtonTap;
		UIEventListener.Get(m_ResumeButton).onClick += resumeButtonTap;
		UIEventListener.Get(m_PauseButton).onClick += pauseButtonTap;
		
		AnswerLabel = m_AnswerLabel.GetComponent<UILabel>();
		AnswerBlinkLabel= m_AnswerBlinkLabel.GetComponent<UILabel>();
		
		m_AmmoHealth_Pack.SetActive(false);
		
		UIEventListener.Get(m_Cancel_Button).onClick += cancelButtonTap;
		UIEventListener.Get(m_Fire_Button).onClick += fireButtonTap;
		
		AmmoSlider = m_AmmoProgressBar.GetComponent<UISlider>();
		HealthSlider = m_HealthProgressBar.GetComponent<UISlider>();
		TopLeftSlider = m_TopLeftProgressBar.GetComponent<UISlider>();
		
		// Digit keys are children named "0", "1" and so on, and the search stops at the first
		// missing name, so a gap in the numbering leaves the later keys unwired. Each key's name
		// is the text numberKeysTap adds to the answer.
		int index = 0;
		Transform childTransform = m_NumberKeysContainer.transform.FindChild(string.Empty+index);
		while(childTransform != null)
		{
			index ++;
			UIEventListener.Get(childTransform.gameObject).onClick += numberKeysTap;
			try
			{
				childTransform = null;
				childTransform = m_NumberKeysContainer.transform.FindChild(string.Empty+index);
			}
			catch(Exception e)
			{
				Util.Log(e.Message);
				childTransform = null;
			}
		}
		
	}
	
	/// <summary>
	/// Plays the zap animation on the hand that fired and enlarges its parent by how far the enemy
	/// has come. The scale table is indexed by waypoint, so iWayPoint must be 0 to 10. Regular
	/// enemies pick the hand by path and also get the recoil; a boss picks it by question slot, 0
	/// and 1 left and 2 and 3 right, with diff-based stretch. Either way, ResetHand eases both
	/// hands back to unit scale.
	/// </summary>
	private void startHandAnimation(int iPathIdentifier, int iWayPoint,  bool isBossZombies, int iQusIndexForBoss)
	{
		if(isBossZombies == true)
		{
			float[] fScaleDiffOne = new float[]{1.15f,1.14f,1.12f,1.1f,1.05f,1.0f,1.0f,0.95f,0.95f,0.9f,0.9f};
			
			if(iQusIndexForBoss == 0 || iQusIndexForBoss == 1)
			{
				UISpriteAnimation ispriteBomb = m_LeftHand.GetComponent<UISpriteAnimation>();
				ispriteBomb.enabled = true; 
				ispriteBomb.framesPerSecond = 25;
				ispriteBomb.namePrefix = "ligthening_";
				ispriteBomb.Reset();
				
				// Slots 0 and 3 grow evenly, while slots 1 and 2 are stretched taller. Example at
				// waypoint 5 with diff 0.444: slot 0 gives 1.133 on both axes; slot 1 gives 1.133
				// wide and 1.522 tall (1 + 0.222 + 0.3).
				if(iQusIndexForBoss == 0)
				{
					m_LeftHand.transform.parent.transform.localScale = new Vector3(fScaleDiffOne[iWayPoint] + (diff*0.3f),fScaleDiffOne[iWayPoint]  + (diff*0.3f), 1);			
				}
				else
				{
					m_LeftHand.transform.parent.transform.localScale = new Vector3(fScaleDiffOne[iWayPoint] + (diff*0.3f),fScaleDiffOne[iWayPoint]  + ((diff*0.5f)) +0.3f, 1);			
				}
				
				
			}
			else if(iQusIndexForBoss == 2 || iQusIndexForBoss == 3)
			{
				UISpriteAnimation ispriteBomb = m_RightHand.GetComponent<UISpriteAnimation>();
				ispriteBomb.enabled = true; 
				ispriteBomb.framesPerSecond = 25;
				ispriteBomb.namePrefix = "ligthening_";
				ispriteBomb.Reset();
				
				if(iQusIndexForBoss == 3)
				{
					m_RightHand.transform.parent.transform.localScale = new Vector3(fScaleDiffOne[iWayPoint] + (diff*0.3f),fScaleDiffOne[iWayPoint]  + (diff*0.3f), 1);			
				}
				else
				{
					m_RightHand.transform.parent.transform.localScale = new Vector3(fScaleDiffOne[iWayPoint] + (diff*0.3f),fScaleDiffOne[iWayPoint]  + ((diff*0.5f)) +0.3f, 1);			
				}
			}
		}
		else
		{
			// Regular enemies use a gentler curve, from 1.05 at waypoint 0 down to 0.9 at the last
			// waypoints, with no aspect adjustment.
			float[] fScaleDiffOne = new float[]{1.05f,1.04f,1.03f,1.02f,1.01f,1.0f,1.0f,0.95f,0.95f,0.9f,0.9f};
			
			Util.Log("iWayPoint  >> : "+iWayPoint);
			if(iPathIdentifier == Constants.kLeftPathId)
			{
				UISpriteAnimation ispriteBomb = m_LeftHand.GetComponent<UISpriteAnimation>();
				ispriteBomb.enabled = true; 
				ispriteBomb.framesPerSecond = 25;
				ispriteBomb.namePrefix = "ligthening_";
				ispriteBomb.Reset();
				
				m_LeftHand.transform.parent.transform.localScale = new Vector3(fScaleDiffOne[iWayPoint],fScaleDiffOne[iWayPoint], 1);
				
				StartCoroutine(handBackAnimation(true));
				
			}
			else if(iPathIdentifier == Constants.kRightPathId)
			{
				UISpriteAnimation ispriteBomb = m_RightHand.GetComponent<UISpriteAnimation>();
				ispriteBomb.enabled = true; 
				ispriteBomb.framesPerSecond = 25;
				ispriteBomb.namePrefix = "ligthening_";
				ispriteBomb.Reset();	
				
				m_RightHand.transform.parent.transform.localScale = new Vector3(fScaleDiffOne[iWayPoint],fScaleDiffOne[iWayPoint], 1);
				
				StartCoroutine(handBackAnimation(false));
			}
		}
		StartCoroutine(ResetHand(0.7f));
	}
	/// <summary>
	/// After the delay, both hand parents tween linearly from their current scale to one over 1 s,
	/// after a further 0.2 s, whichever hand fired. A TweenScale is added the first time a parent
	/// lacks one. WaitForSeconds runs on scaled time, so a pause keeps the hand enlarged.
	/// </summary>
	IEnumerator ResetHand(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		GameObject goHandleft = m_LeftHand.transform.parent.gameObject;
		TweenScale scale = goHandleft.GetComponent<TweenScale>();
		if(!scale)
			scale = goHandleft.AddComponent<TweenScale>();
		
		scale.Reset();
		scale.delay = 0.2f;
		scale.duration = 1.0f;
		scale.method = UITweener.Method.Linear;
		scale.style = UITweener.Style.Once;
		scale.from = goHandleft.transform.localScale;
		scale.to = Vector3.one;
		scale.Play(true);
		
		GameObject goHandright = m_RightHand.transform.parent.gameObject;
		TweenScale scale1 = goHandright.GetComponent<TweenScale>();
		if(!scale1)
			scale1 = goHandright.AddComponent<TweenScale>();
		
		scale1.Reset();
		scale1.delay = 0.2f;
		scale1.duration = 1.0f;
		scale1.method = UITweener.Method.Linear;
		scale1.style = UITweener.Style.Once;
		scale1.from = goHandright.transform.localScale;
		scale1.to = Vector3.one;
		scale1.Play(true);
		
	}
	
	/// <summary>
	/// The flag is the side to animate: path 1 (left hand) passes true, path 2 false.
	/// </summary>
	IEnumerator handBackAnimation(bool isLeftHand)
	{
		
		if(isLeftHand == true)
		{
			// Drops the hand 15 units over 0.3 s, holds until 0.5 s have passed, then returns it
			// over 0.3 s, about 0.8 s in all. The hand must already carry a TweenPosition, because
			// it is fetched here without a fallback.
			Vector3 PosFrom = m_LeftHand.transform.localPosition;
			Vector3 PosTo = new Vector3(m_LeftHand.transform.localPosition.x,m_LeftHand.transform.localPosition.y - 15,m_LeftHand.transform.localPosition.z);
			
			TweenPosition pos = m_LeftHand.GetComponent<TweenPosition>();
			pos.Reset();
			pos.from = PosFrom;
			pos.to = PosTo;
			pos.duration = 0.3f;
			pos.Play(true);
			
			yield return new WaitForSeconds(0.5f);
			
			TweenPosition pos1 = m_LeftHand.GetComponent<TweenPosition>();
			pos1.Reset();
			pos1.from = PosTo;
			pos1.to = PosFrom;
			pos1.duration = 0.3f;
			pos1.Play(true);
			
			
		}
		else
		{
			Vector3 PosFrom = m_RightHand.transform.localPosition;
			Vector3 PosTo = new Vector3(m_RightHand.transform.localPosition.x,m_RightHand.transform.localPosition.y - 15,m_RightHand.transform.localPosition.z);
			
			TweenPosition pos = m_RightHand.GetComponent<TweenPosition>();
			pos.Reset();
			pos.from = PosFrom;
			pos.to = PosTo;
			pos.duration = 0.3f;
			pos.Play(true);
			
			yield return new WaitForSeconds(0.5f);
			
			TweenPosition pos1 = m_RightHand.GetComponent<TweenPosition>();
			pos1.Reset();
			pos1.from = PosTo;
			pos1.to = PosFrom;
			pos1.duration = 0.3f;
			pos1.Play(true);
		}
	}
	
	/// <summary>
	/// Resolves the typed answer. It sets the input lock, then rejects the shot when a needed bar
	/// is empty and no enemy carries the matching bonus. Otherwise it passes the whole shot to the
	/// first live boss it meets, or cures the first regular enemy whose answer matches. Hit or
	/// miss, one shot of ammo is taken unless a bonus enemy let the shot through at empty.
	/// </summary>
	private void checkAllQuestions(){
		
		// Cancelling first means a manual fire and the timed auto-send cannot both resolve one
		// answer.
		CancelInvoke("checkAllQuestions");
		
		// With no digit entered and no send pending there is nothing to resolve, and the input
		// lock has not been set yet.
		if(hasAutoSendStarted == false && AnswerLabel.text.ToString().Length <= 0)
			return;
		
		bool isAnyAnsCurrect = false;
		
		bool isAmmoBonusZombieAtty = false;
		bool isHealthBonusZombieAtty = false;
		
		isWaitForNumberTap = true;
		
		// Outside level 7, an empty ammo or health bar blocks the shot unless some enemy on screen
		// carries that bonus type. A blocked shot clears the typed answer and unlocks input
		// without costing ammo or counting as wrong.
		if(Settings.get().levelId != 7)
		{	
			
			if(getAmmo() <= 0)
			{
				foreach (GameObject item in InGameManager_Script.arrEnemyNode)
				{
					EnemyNode itemEnemyNode = item.GetComponent<EnemyNode>();
					if(itemEnemyNode.bonusType == (int)Constants.BonusType.AMMO)
					{
						isAmmoBonusZombieAtty = true;
						break;
					}
				}
				
				if(isAmmoBonusZombieAtty == false)
				{
					hasAutoSendStarted = false;
					
					AnswerLabel.text = string.Empty;
		
					AnswerBlinkLabel.text = "_";
					m_AnswerBlinkLabel.transform.localPosition = new Vector3(0,m_AnswerBlinkLabel.transform.localPosition.y,m_AnswerBlinkLabel.transform.localPosition.z);
					
					isWaitForNumberTap = false;
					return;
				}
			}
			
			if(getHealth() <= 0)
			{
				foreach (GameObject item in InGameManager_Script.arrEnemyNode)
				{
					EnemyNode itemEnemyNode = item.GetComponent<EnemyNode>();
					if(itemEnemyNode.bonusType == (int)Constants.BonusType.HEALTH)
					{
						isHealthBonusZombieAtty = true;
						break;
					}
				}
				
				if(isHealthBonusZombieAtty == false)
				{
					hasAutoSendStarted = false;
					
					AnswerLabel.text = string.Empty;
		
					AnswerBlinkLabel.text = "_";
					m_AnswerBlinkLabel.transform.localPosition = new Vector3(0,m_AnswerBlinkLabel.transform.localPosition.y,m_AnswerBlinkLabel.transform.localPosition.z);
					
					isWaitForNumberTap = false;
					return;
				}
			}
		}//end of if
		
		
		// Flashes the fire button regardless of the outcome.
		StartCoroutine(fireButtonPressAni());
		
		foreach (GameObject item in InGameManager_Script.arrEnemyNode)
		{
			if(item != null)
			{
				EnemyNode itemEnemyNode = item.GetComponent<EnemyNode>();
				
				// The first live boss in the list takes the whole shot, and this method returns;
				// the boss method then updates the monitor, counters and ammo itself. A regular
				// enemy earlier in the list that matches is cured instead, since the loop breaks
				// there first.
				if( (itemEnemyNode.enemyType == (int)EnemyNode.enemyTuype.BOSS_1 || itemEnemyNode.enemyType == (int)EnemyNode.enemyTuype.BOSS_2|| itemEnemyNode.enemyType == (int)EnemyNode.enemyTuype.BOSS_4 || itemEnemyNode.enemyType == (int)EnemyNode.enemyTuype.BOSS_3) && itemEnemyNode.isEnemyDei == false)
				{
					checkCorrectAnsForBossZombies(item);
					return;
						
				}
				
				else if(itemEnemyNode.isEnemyDei == false && itemEnemyNode.correctAnswer == int.Parse(AnswerLabel.text.ToString()))
				{
					
					// A match still needs one shot of ammo, unless the enemy carries an ammo or
					// health bonus or the game was opened from the report screen. A match that
					// fails this leaves isAnyAnsCurrect false, so the shot is scored as wrong.
					if(getAmmo() >= iOneAmmo || LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT") || itemEnemyNode.bonusType == (int)Constants.BonusType.AMMO || itemEnemyNode.bonusType == (int)Constants.BonusType.HEALTH)
					{
						QuestionSprite answerFontSprite_Script = null;
				
						answerFontSprite_Script = itemEnemyNode.arrQuestionSprite[0];
				
						// Quiz type 4 enemies have a separate answer sprite: it replaces the
						// question sprite, gets the answer and the green colouring, and is the
						// sprite the stats are read from.
						if(answerFontSprite_Script.quizTypeId == 4)
						{
							itemEnemyNode.arrQuestionSprite[0].gameObject.SetActive(false);
							itemEnemyNode.arrAnswerSprite[0].gameObject.SetActive(true);
							
							answerFontSprite_Script = itemEnemyNode.arrAnswerSprite[0];
						
							answerFontSprite_Script.questionAnswer.text = string.Empty + itemEnemyNode.correctAnswer;
							answerFontSprite_Script.questionOprand1.color = new Color(0,0.6f,0);
							answerFontSprite_Script.questionOperator.color = new Color(0,0.6f,0);
							answerFontSprite_Script.questionOprand2.color = new Color(0,0.6f,0);
							answerFontSprite_Script.questionAnswer.color = new Color(0,0.6f,0);
							answerFontSprite_Script.kQuestionLine.color = new Color(0,0.6f,0);
						}
						else
						{
							answerFontSprite_Script = itemEnemyNode.arrQuestionSprite[0];
						
							answerFontSprite_Script.questionAnswer.text = string.Empty + itemEnemyNode.correctAnswer;
							answerFontSprite_Script.questionOprand1.color = new Color(0,0.6f,0);
							answerFontSprite_Script.questionOperator.color = new Color(0,0.6f,0);
							answerFontSprite_Script.questionOprand2.color = new Color(0,0.6f,0);
							answerFontSprite_Script.questionAnswer.color = new Color(0,0.6f,0);
							answerFontSprite_Script.kQuestionLine.color = new Color(0,0.6f,0);
						}
				
						// -1 marks the question answered, so hideAnswerLable will not restore its
						// question sprite and the wrong-shot display will not swap it.
						itemEnemyNode.arrCorrectAnswer[0] = -1;
						
						InGameManager_Script.remainingZombiesCount --;
						
						StartCoroutine(invokCureAnimation(0.4f, itemEnemyNode));
						InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.ZOMBIES_CURE_SOUND);
						
						// Marking the enemy dead excludes it from later matches and from the boss
						// check. It still stays in the list for 3.2 s (4.2 s in level 7) before
						// removal.
						itemEnemyNode.isEnemyDei = true;
						
						isAnyAnsCurrect = true;
						
						//send stats
						CorrectQuestionStats(answerFontSprite_Script, itemEnemyNode.correctAnswer);
						
						increaseTopBar();
						
						startHandAnimation(itemEnemyNode.pathIdentifier, itemEnemyNode.curWayPoint, false, -1);
						
						// The bonus pack starts at the question background's position offset by
						// the enemy's own position, and grows by the scale factor of the enemy's
						// current waypoint.
						if(itemEnemyNode.bonusType != (int)Constants.BonusType.NULL)
						{
							Vector3 v3AmmoPackPos = new Vector3((answerFontSprite_Script.questionSpriteBg.transform.localPosition.x +  itemEnemyNode.transform.localPosition.x)
													,(answerFontSprite_Script.questionSpriteBg.transform.localPosition.y + itemEnemyNode.transform.localPosition.y)
													,answerFontSprite_Script.questionSpriteBg.transform.localPosition.z);
							
							StartCoroutine(ammoHealthPackAnim(itemEnemyNode.bonusType, v3AmmoPackPos, itemEnemyNode.getCurrentWayPoint().scaleFactor));
						}
						
						StartCoroutine(removeEnemyNodeFromArrEnemyNode(item));
						// Only one enemy is cured per shot, even if several share the same answer.
						break;
					}
				}
			}
		}//emd of foreach
		
		UISprite monitorSprite = m_Monitor.GetComponent<UISprite>();
		
		if(isAnyAnsCurrect == true)
		{
			monitorSprite.spriteName = "correct_monitor";	
			noCorrectQuestions ++;
			
			InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.CORRECT_SOUND);
		}
		else
		{
			// Wrong-answer stats are recorded once, against the first enemy in the list, not
			// against every enemy on screen.
			noWrongQuestions ++;
			InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.INCORRECT_SOUND);
			
			//send stats
			if(InGameManager_Script.arrEnemyNode.Count > 0)
			{
				EnemyNode firstEnemyNode = InGameManager_Script.arrEnemyNode[0].GetComponent<EnemyNode>();
				QuestionSprite questionSprite = firstEnemyNode.arrQuestionSprite[0];
			
				InCorrectQuestionStats(questionSprite, firstEnemyNode.correctAnswer);
			}
			
			
			// Every enemy shows the typed answer in red. hideAnswerLable clears this 1.3 s later,
			// while setMonitorNormal clears the typed label itself at 0.5 s.
			foreach (GameObject item in InGameManager_Script.arrEnemyNode)
			{
				if(item != null)
				{
					EnemyNode itemEnemyNode = item.GetComponent<EnemyNode>();
				
					QuestionSprite questionSprite = itemEnemyNode.arrQuestionSprite[0];
				
					if(questionSprite.quizTypeId == 4)
					{
						if(itemEnemyNode.arrCorrectAnswer[0] != -1)
						{
							itemEnemyNode.arrQuestionSprite[0].gameObject.SetActive(false);
							itemEnemyNode.arrAnswerSprite[0].gameObject.SetActive(true);
						}
						
						QuestionSprite answerFontSprite_Script = itemEnemyNode.arrAnswerSprite[0];
						
						answerFontSprite_Script.questionAnswer.text = string.Empty + AnswerLabel.text;
						answerFontSprite_Script.questionAnswer.color = new Color(0.6f,0f,0f);
					}
					else
					{
						QuestionSprite answerFontSprite_Script = itemEnemyNode.arrQuestionSprite[0];
					
						answerFontSprite_Script.questionAnswer.text = string.Empty + AnswerLabel.text;
						answerFontSprite_Script.questionAnswer.color = new Color(0.6f,0f,0f);
					}
				}
			}
			
			Invoke("hideAnswerLable", 1.3f);
			
			monitorSprite.spriteName = "incorrect_monitor";
		}
		
		Invoke("setMonitorNormal", 0.5f);
		
		// Example: with ammo at 0 and a correct hit on an ammo-bonus enemy, no ammo is taken and
		// the pack then refills the bar. With ammo left, every shot, hit or miss, costs iOneAmmo.
		if(isAmmoBonusZombieAtty == false && isHealthBonusZombieAtty == false)
		{
			reduceAmmoBy(iOneAmmo);
		}
	}
	
	/// <summary>
	/// Delays the cure animation by the given seconds so it starts after the shot effects; it runs
	/// on scaled time, so it waits through a pause.
	/// </summary>
	IEnumerator invokCureAnimation(float time, EnemyNode node)
	{
		yield return new WaitForSeconds(time);
		node.setCureAnimation();
	}
	
	/// <summary>
	/// Keeps the cured enemy on screen for its cure animation, then removes it from the shared list
	/// and checks for level end before destroying it. Level 7 ends once the wave has no enemies
	/// left; other levels also need the list to be empty. On level end, showGameOverScreen destroys
	/// every listed enemy and clears the list.
	/// </summary>
	IEnumerator removeEnemyNodeFromArrEnemyNode(GameObject go)
	{
		if(Settings.get().levelId == 7)
		{
			yield return new WaitForSeconds(4.2f);
		}
		else
		{
			yield return new WaitForSeconds(3.2f);
		}
		
		if(go != null)
		{
			InGameManager_Script.arrEnemyNode.Remove(go);
		}
		
		if(Settings.get().levelId == 7 && DataModel.getModel().wave.totalEnemies <= 0)
		{
			//end game level complete with life
			showGameOverScreen(false, transform);
		}
		else if (DataModel.getModel().wave.totalEnemies <= 0 && InGameManager_Script.arrEnemyNode.Count <= 0)
		{
			//end game level complete with life
			showGameOverScreen(false, transform);
		}
		
		if(go != null)
		{
			Destroy(go);
		}
	}
	
	//for boss zombies....
	private void checkCorrectAnsForBossZombies(GameObject goBoss)
	{
		// Resolves a shot against a boss's question slots. A boss shows up to MaxNumberQusForBoss
		// questions at once and keeps a count of the questions still to answer. A hit clears one
		// slot, lowers that count and the boss's own bar, and may schedule a replacement question
		// in the slot; the boss is cured when the count reaches zero.
		bool isAnyAnsCurrect = false;
		
		bool isBonusZombieAtty = false;
		
		EnemyNode nodeBoss = goBoss.GetComponent<EnemyNode>();
		
		// A boss with nothing left to answer resets the input without taking ammo or updating the
		// monitor.
		if(nodeBoss.iremaningQus <= 0)
		{
			hasAutoSendStarted = false;
		
			AnswerLabel.text = string.Empty;
			AnswerBlinkLabel.text = "_";
			m_AnswerBlinkLabel.transform.localPosition = new Vector3(0,m_AnswerBlinkLabel.transform.localPosition.y,m_AnswerBlinkLabel.transform.localPosition.z);
		
			isWaitForNumberTap = false;
			return;
		}
		
		QuestionSprite QuestionSprite_Script = null;
		
		// With the ammo bar empty, plain slots (type 0) are skipped, so only bonus slots can be
		// hit. The shot is also marked free, so no ammo is taken afterwards whether it hits or
		// misses.
		for(int i = 0 ; i< Constants.MaxNumberQusForBoss;i++)
		{
			if(getAmmo() <= 0 && nodeBoss.arrQuestionType[i] == 0)
			{
				continue;
			}
			
			if(getAmmo() <= 0)
			{
				isBonusZombieAtty = true;
			}
			
			
			// -1 marks an answered slot that is waiting for its replacement, so it cannot match
			// again. Only the first matching slot is taken.
			if(nodeBoss.arrCorrectAnswer[i] != -1 && nodeBoss.arrCorrectAnswer[i] == int.Parse(AnswerLabel.text.ToString()))
			{
					isAnyAnsCurrect = true;
				
					increaseTopBar();
					
					nodeBoss.iremaningQus --;
					InGameManager_Script.remainingZombiesCount --;
					
					Util.Log("------ nodeBoss.iremaningQus : "+nodeBoss.iremaningQus);
					
					UISlider progressSlider = goBoss.GetComponentInChildren<UISlider>();
					
					LocalStorage.Instance.SetInt("QUS_GENERETED_BOSS", nodeBoss.iremaningQus);
					
					// The boss bar shows a quarter per remaining question: 3 left gives 0.75, and
					// 0 left empties it.
					progressSlider.sliderValue = 0.25f*nodeBoss.iremaningQus;
					
					QuestionSprite_Script = null;
				
					QuestionSprite_Script = nodeBoss.arrQuestionSprite[i].GetComponent<QuestionSprite>();
				
					if(QuestionSprite_Script.quizTypeId == 4)
					{
						
						// Snaps any running scale tween to full size before the green answer is
						// shown. A second tween then shrinks the sprite to zero after 0.7 s over
						// 0.5 s, so it is gone by 1.2 s, just before the 1.3 s refill.
						TweenScale scl = nodeBoss.arrAnswerSprite[i].GetComponent<TweenScale>();
						scl.Reset();
						scl.from = new Vector3(1,1,1);
						scl.to = new Vector3(1,1,1);
						scl.delay = 0;
						scl.duration = 0;
						scl.Play(true); 
						
						nodeBoss.arrQuestionSprite[i].gameObject.SetActive(false);
						nodeBoss.arrAnswerSprite[i].gameObject.SetActive(true);
						
						QuestionSprite_Script = nodeBoss.arrAnswerSprite[i];
						
						QuestionSprite_Script.questionAnswer.text = string.Empty + nodeBoss.arrCorrectAnswer[i];
						
						QuestionSprite_Script.questionOprand1.color = new Color(0,0.6f,0);
						QuestionSprite_Script.questionOperator.color = new Color(0,0.6f,0);
						QuestionSprite_Script.questionOprand2.color = new Color(0,0.6f,0);
						QuestionSprite_Script.questionAnswer.color = new Color(0,0.6f,0);
						QuestionSprite_Script.kQuestionLine.color = new Color(0,0.6f,0);
						
						nodeBoss.arrAnswerSprite[i].transform.localScale = new Vector3(1,1,1);
						TweenScale scale = nodeBoss.arrAnswerSprite[i].GetComponent<TweenScale>();
						scale.Reset();
						scale.from = new Vector3(1,1,1);
						scale.to = new Vector3(0,0,0);
						scale.delay = 0.7f;
						scale.duration = 0.5f;
						scale.Play(true); 
						
					}
					else
					{
					
						TweenScale scl = nodeBoss.arrQuestionSprite[i].GetComponent<TweenScale>();
						scl.Reset();
						scl.from = new Vector3(1,1,1);
						scl.to = new Vector3(1,1,1);
						scl.delay = 0;
						scl.duration = 0;
						scl.Play(true); 
						
						nodeBoss.arrQuestionSprite[i].transform.localScale = new Vector3(1,1,1);
						QuestionSprite_Script = nodeBoss.arrQuestionSprite[i].GetComponent<QuestionSprite>();
						QuestionSprite_Script.questionAnswer.text = string.Empty + nodeBoss.arrCorrectAnswer[i];
						
						QuestionSprite_Script.questionOprand1.color = new Color(0,0.6f,0);
						QuestionSprite_Script.questionOperator.color = new Color(0,0.6f,0);
						QuestionSprite_Script.questionOprand2.color = new Color(0,0.6f,0);
						QuestionSprite_Script.questionAnswer.color = new Color(0,0.6f,0);
						QuestionSprite_Script.kQuestionLine.color = new Color(0,0.6f,0);
						
						TweenScale scale = nodeBoss.arrQuestionSprite[i].GetComponent<TweenScale>();
						scale.Reset();
						scale.from = new Vector3(1,1,1);
						scale.to = new Vector3(0,0,0);
						scale.delay = 0.7f;
						scale.duration = 0.5f;
						scale.Play(true); 
					}
				
					
					Util.Log(" nodeBoss.arrQuestionType[i] ++ "+nodeBoss.arrQuestionType[i]);
					// A bonus slot launches its pack toward the matching bar, passing the slot's
					// type value as the bonus type.
					if(nodeBoss.arrQuestionType[i] != 0)
					{
						
						Vector3 v3AmmoPackPos = new Vector3((QuestionSprite_Script.questionSpriteBg.transform.localPosition.x +  nodeBoss.transform.localPosition.x)
														,(QuestionSprite_Script.questionSpriteBg.transform.localPosition.y + nodeBoss.transform.localPosition.y)
														,QuestionSprite_Script.questionSpriteBg.transform.localPosition.z);
						
						StartCoroutine(ammoHealthPackAnim(nodeBoss.arrQuestionType[i], v3AmmoPackPos, nodeBoss.getCurrentWayPoint().scaleFactor));
					}
					
					//send stats
					CorrectQuestionStats(QuestionSprite_Script, nodeBoss.arrCorrectAnswer[i]);
					//send stats
					
					nodeBoss.arrCorrectAnswer[i] = -1;
				
					// Slots are refilled only while more than 3 questions remain, so the last
					// questions are answered from the slots already showing.
					if(nodeBoss.iremaningQus > 3)
					{
						StartCoroutine(generatingAddQusForBoss(goBoss, i));
					}
					
				
					// At zero the boss is cured and removed like a regular enemy; otherwise it
					// only plays its hit animation.
					if(nodeBoss.iremaningQus == 0)
					{
						StartCoroutine(invokCureAnimation(0.4f, nodeBoss));
						InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.ZOMBIES_CURE_SOUND);
						StartCoroutine(removeEnemyNodeFromArrEnemyNode(goBoss));
						nodeBoss.isEnemyDei = true;
					}
					else
					{
						nodeBoss.playBossZombiesHitAnimation();
					}
					
					// The path id of -1 is not used for a boss: the slot index picks the hand
					// instead.
					startHandAnimation(-1, nodeBoss.curWayPoint, true, i);
					
					break;
				}
			}
		
		
		
		UISprite monitorSprite = m_Monitor.GetComponent<UISprite>();
		
		if(isAnyAnsCurrect == true)
		{
			monitorSprite.spriteName = "correct_monitor";	
			
			InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.CORRECT_SOUND);
			
			noCorrectQuestions ++;
		}
		else
		{
			InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.INCORRECT_SOUND);
			noWrongQuestions ++;
			
			//send stats
			for(int i = 0 ; i< Constants.MaxNumberQusForBoss;i++)
			{
				// On a miss, every unanswered slot shows the typed answer in red and is recorded
				// as wrong, whereas the regular path records only one enemy.
				if(nodeBoss.arrCorrectAnswer[i] != -1)
				{
					QuestionSprite answerFontSprite_Script = null;
					answerFontSprite_Script = nodeBoss.arrQuestionSprite[i];
					
					if(answerFontSprite_Script.quizTypeId == 4)
					{
						nodeBoss.arrQuestionSprite[i].gameObject.SetActive(false);
						nodeBoss.arrAnswerSprite[i].gameObject.SetActive(true);
						
						answerFontSprite_Script = nodeBoss.arrAnswerSprite[i];
						
						answerFontSprite_Script.questionAnswer.text = string.Empty + AnswerLabel.text;
						answerFontSprite_Script.questionAnswer.color = new Color(0.6f,0f,0f);
					}
					else
					{
						answerFontSprite_Script = nodeBoss.arrQuestionSprite[i];
					
						answerFontSprite_Script.questionAnswer.text = string.Empty + AnswerLabel.text;
						answerFontSprite_Script.questionAnswer.color = new Color(0.6f,0f,0f);
					}
				
					InCorrectQuestionStats(answerFontSprite_Script, nodeBoss.arrCorrectAnswer[i]);
				}
			}
			
			// The boss miss display lasts 1.5 s, against 1.3 s for regular enemies, while the
			// monitor resets sooner here, at 0.4 s.
			Invoke("hideAnswerLable", 1.5f);
			
			monitorSprite.spriteName = "incorrect_monitor";
		}
		
		Invoke("setMonitorNormal", 0.4f);
		if(isBonusZombieAtty == false)
		{
			reduceAmmoBy(iOneAmmo);
		}
	}
	
	IEnumerator generatingAddQusForBoss(GameObject goBoss, int index)
	{
		// The question index is taken at hit time, before the wait, as remaining questions minus
		// slot count, so each later refill reads a lower index. Example: 9 remaining with 4 slots
		// gives index 5, and the next hit at 8 remaining gives 4.
		int iQusIndex = goBoss.GetComponent<EnemyNode>().iremaningQus - Constants.MaxNumberQusForBoss;
		yield return new WaitForSeconds(1.3f);

		EnemyNode nodeBoss = goBoss.GetComponent<EnemyNode>();
		Wave wave = DataModel.getModel().wave;
		
		
		QuestionSprite quesSprite = null;
		
		quesSprite = nodeBoss.arrQuestionSprite[index].GetComponent<QuestionSprite>();
				
		// The old slot is reset to an empty black question before the new text is written. For
		// quiz type 4, the answer sprite is briefly enabled so it can be cleared, then hidden
		// again.
		if(quesSprite.quizTypeId == 4)
		{
			nodeBoss.arrQuestionSprite[index].gameObject.SetActive(true);
			nodeBoss.arrAnswerSprite[index].gameObject.SetActive(true);
			
			QuestionSprite questionSprite = nodeBoss.arrAnswerSprite[index].GetComponent<QuestionSprite>();
			
			questionSprite.questionAnswer.text = string.Empty;
			
			questionSprite.questionOprand1.color = new Color(0,0,0);
			questionSprite.questionOperator.color = new Color(0,0,0);
			questionSprite.questionOprand2.color = new Color(0,0,0);
			questionSprite.questionAnswer.color = new Color(0,0,0);
			questionSprite.kQuestionLine.color = new Color(0,0,0);
			nodeBoss.arrAnswerSprite[index].gameObject.SetActive(false);
		}
		else
		{
			nodeBoss.arrQuestionSprite[index].gameObject.SetActive(true);
			
			QuestionSprite questionSprite = nodeBoss.arrQuestionSprite[index].GetComponent<QuestionSprite>();
			
			questionSprite.questionAnswer.text = string.Empty;
			
			questionSprite.questionOprand1.color = new Color(0,0,0);
			questionSprite.questionOperator.color = new Color(0,0,0);
			questionSprite.questionOprand2.color = new Color(0,0,0);
			questionSprite.questionAnswer.color = new Color(0,0,0);
			questionSprite.kQuestionLine.color = new Color(0,0,0);
		}
		
		//add new question
		Question question = QuestionGenerator.getInstance().getQuestionAtIndex(iQusIndex);
		nodeBoss.arrCorrectAnswer[index] = question.CorrectAnswer;
		
		float health = getHealth();
		float ammo = getAmmo();
		int iQusType = 0;
		
		// Only a slot that was plain can become a bonus slot; a bonus slot always comes back
		// plain. A bonus is picked when health is at or below two slots or ammo is short of one
		// shot per remaining enemy, and at random when both hold. Example: iOneAmmo 0.083 with 5
		// enemies left needs 0.417, so ammo 0.3 with health 0.333 gives a random 1 or 2.
		if(nodeBoss.arrQuestionType[index] == 0)
		{
			float fNeedAmmo = iOneAmmo* InGameManager_Script.remainingZombiesCount;
		
			if(health <= iOneHealth*2 && getAmmo() < fNeedAmmo)
			{
				iQusType =  UnityEngine.Random.Range(1, 3);
			}
			else if(health <= iOneHealth*2)
			{
				iQusType = (int)Constants.BonusType.HEALTH;
			}
			else if(getAmmo() < fNeedAmmo)
			{
				iQusType = (int)Constants.BonusType.AMMO;
			}
			else
			{
				iQusType = 0;
			}
		}
		
		nodeBoss.arrQuestionType[index] =  iQusType;
		
		
		QuestionSprite QuestionSprite_Script = nodeBoss.arrQuestionSprite[index].GetComponent<QuestionSprite>();
		// Type value 1 picks the ammo-pack background and 2 the health-pack one. For quiz type 4,
		// the question sprite uses the unprefixed backgrounds, and the separate answer sprite uses
		// the underscore-prefixed ones and gets the question with "=". Its grow tween is primed,
		// then the sprite is hidden until answered. Other types use the underscore-prefixed
		// backgrounds on their single sprite.
		if(question.quizTypeId == 4)
		{
			if(iQusType == 1)
			{
				QuestionSprite_Script.spriteWithFile("question_ammo_pack_bg-hd");
			}
			else if(iQusType == 2)
			{
				QuestionSprite_Script.spriteWithFile("question_health_pack_bg-hd");
			}
			else
			{
				QuestionSprite_Script.spriteWithFile("question_bg-hd");
			}
			
			QuestionSprite_Script.setQuestionText(question);
			
			nodeBoss.arrAnswerSprite[index].gameObject.SetActive(true);
			
			QuestionSprite answerSprite_Script = nodeBoss.arrAnswerSprite[index].GetComponent<QuestionSprite>();
			if(iQusType == 1)
			{
				answerSprite_Script.spriteWithFile("_question_ammo_pack_bg-hd");
			}
			else if(iQusType == 2)
			{
				answerSprite_Script.spriteWithFile("_question_health_pack_bg-hd");
			}
			else
			{
				answerSprite_Script.spriteWithFile("_question_bg-hd");
			}
			answerSprite_Script.setQuestionText(question,"=");
			
			TweenScale scaleAns =   nodeBoss.arrAnswerSprite[index].GetComponent<TweenScale>();
			scaleAns.Reset();
			scaleAns.from = new Vector3(0,0,0);
			scaleAns.to = new Vector3(1,1,1);
			scaleAns.delay = 0;
			scaleAns.duration = 0.6f;
			scaleAns.Play(true);
			
			nodeBoss.arrAnswerSprite[index].gameObject.SetActive(false);
		}
		else
		{
			if(iQusType == 1)
			{
				QuestionSprite_Script.spriteWithFile("_question_ammo_pack_bg-hd");
			}
			else if(iQusType == 2)
			{
				QuestionSprite_Script.spriteWithFile("_question_health_pack_bg-hd");
			}
			else
			{
				QuestionSprite_Script.spriteWithFile("_question_bg-hd");
			}
			QuestionSprite_Script.setQuestionText(question);
		}
		
		// The new question grows from zero to full size over 0.6 s.
		nodeBoss.arrQuestionSprite[index].transform.localScale = new Vector3(0,0,0);
		TweenScale scale = nodeBoss.arrQuestionSprite[index].GetComponent<TweenScale>();
		scale.Reset();
		scale.from = new Vector3(0,0,0);
		scale.to = new Vector3(1,1,1);
		scale.delay = 0;
		scale.duration = 0.6f;
		scale.Play(true);
		
	}
	
	/// <summary>
	/// Moves one shared pack sprite from the cured enemy to the matching bar and only then applies
	/// the bonus, 2.7 s after the call (waits of 0.2, 0.8, 0.7 and 1.0 s). The final 0.7 s shrink
	/// runs during the last wait.
	/// </summary>
	private IEnumerator ammoHealthPackAnim(int bonusType, Vector3 v3Pos, Vector3 v3Scale)
	{
		if(bonusType != (int)Constants.BonusType.NULL)
		{
			yield return new WaitForSeconds(0.2f);
		
			m_AmmoHealth_Pack.SetActive(true);
		
			UISprite ammoHealthSprite = m_AmmoHealth_Pack.GetComponent<UISprite>();
		
			if(bonusType == (int)Constants.BonusType.AMMO)
			{	
				ammoHealthSprite.spriteName = "ammo_pack";
			}
			else
			{
				ammoHealthSprite.spriteName = "Health_pack";
			}
		
			// MakePixelPerfect gives the sprite its natural size, kept as MaxScaleValue. The pack
			// ends at this size over the bar, and the waypoint scale multiplies it at the start.
			ammoHealthSprite.MakePixelPerfect();
			
			Vector3 MaxScaleValue = m_AmmoHealth_Pack.transform.localScale;
		
			Vector3 posTo;
		
			// Targets sit on the bar inside the HUD container and are nudged upward by diff to
			// follow the widened layout; the health target also moves right by half the bar's x
			// scale.
			if(bonusType == (int)Constants.BonusType.AMMO)
			{	
				posTo = new Vector3(m_HudContainer.transform.localPosition.x + m_AmmoProgressBar.transform.localPosition.x
															, m_HudContainer.transform.localPosition.y + m_AmmoProgressBar.transform.localPosition.y + MaxScaleValue.y*0.24f*diff
															, -2);
			
				// The pack starts above the question background, by 0.8 of its height for ammo and
				// 1.5 for health.
				m_AmmoHealth_Pack.transform.localPosition = new Vector3(v3Pos.x, v3Pos.y + MaxScaleValue.y*0.8f, m_AmmoHealth_Pack.transform.localPosition.z);
			}
			else
			{	
				posTo = new Vector3(m_HudContainer.transform.localPosition.x + m_HealthProgressBar.transform.localPosition.x + m_HealthProgressBar.transform.localScale.x*0.5f
									, m_HudContainer.transform.localPosition.y + m_HealthProgressBar.transform.localPosition.y + MaxScaleValue.y*(0.1f) + 50*diff
									, -2);
			
				m_AmmoHealth_Pack.transform.localPosition = new Vector3(v3Pos.x, v3Pos.y + MaxScaleValue.y*1.5f, m_AmmoHealth_Pack.transform.localPosition.z);
			}
		
			m_AmmoHealth_Pack.transform.localScale = new Vector3(10,10,10);
			Vector3 posFrom = m_AmmoHealth_Pack.transform.localPosition;
			
			TweenScale scale = m_AmmoHealth_Pack.GetComponent<TweenScale>();
			scale.Reset();
			scale.duration = 0.6f;
			scale.from = Vector3.one;
			scale.to = new Vector3(MaxScaleValue.x*v3Scale.x, MaxScaleValue.y*v3Scale.y, MaxScaleValue.z*v3Scale.z);
			scale.Play(true);
		
			yield return new WaitForSeconds(0.8f);
			
			TweenScale scale12 = m_AmmoHealth_Pack.GetComponent<TweenScale>();
			scale12.Reset();
			scale12.duration = 0.7f;
			scale12.from = new Vector3(MaxScaleValue.x*v3Scale.x, MaxScaleValue.y*v3Scale.y, MaxScaleValue.z*v3Scale.z);
			scale12.to = MaxScaleValue;
			scale12.Play(true);
			
			TweenPosition pos1 = m_AmmoHealth_Pack.GetComponent<TweenPosition>();
			pos1.Reset();
			pos1.duration = 0.7f;
			pos1.from = posFrom;
			pos1.to = posTo;
			pos1.Play(true);
			
			yield return new WaitForSeconds(0.7f);
			
			TweenScale scale21 = m_AmmoHealth_Pack.GetComponent<TweenScale>();
			scale21.Reset();
			scale21.duration = 0.7f;
			scale21.from = MaxScaleValue;
			scale21.to = new Vector3(0.0f,0.0f,0.0f);
			scale21.Play(true);
		
			InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.BONUS_COLLECT_SOUND);
		
			yield return new WaitForSeconds(1.0f);
		
		
			// The bar is refilled only after the pack has shrunk away.
			if(bonusType == (int)Constants.BonusType.AMMO)
			{
				collectAmmo();
			}
			else
			{
				collectHealth();
			}
		}
		yield return new WaitForSeconds(0.0f);
	}

	/// <summary>
	/// Ends a resolved shot: it clears the typed answer and cursor, restores the monitor, cancels
	/// any pending auto-send and releases the input lock, so digits are accepted again.
	/// </summary>
	private void setMonitorNormal()
	{
		CancelInvoke("setMonitorNormal");
		AnswerLabel.text = string.Empty;
		
		AnswerBlinkLabel.text = "_";
		m_AnswerBlinkLabel.transform.localPosition = new Vector3(0,m_AnswerBlinkLabel.transform.localPosition.y,m_AnswerBlinkLabel.transform.localPosition.z);
		
		hasAutoSendStarted = false;
		UISprite monitorSprite = m_Monitor.GetComponent<UISprite>();
		monitorSprite.spriteName = "normal_monitor";
		CancelInvoke("checkAllQuestions");
		isWaitForNumberTap = false;
	}
	
	/// <summary>
	/// Undoes the red wrong-answer display on every listed enemy. Separate answer sprites are
	/// hidden again for slots still unanswered, while single-sprite questions just lose the typed
	/// text.
	/// </summary>
	private void hideAnswerLable()
	{
		foreach (GameObject item in InGameManager_Script.arrEnemyNode)
		{
			if(item != null)
			{
				EnemyNode itemEnemyNode = item.GetComponent<EnemyNode>();
				
				if((itemEnemyNode.enemyType == (int)EnemyNode.enemyTuype.BOSS_1 || itemEnemyNode.enemyType == (int)EnemyNode.enemyTuype.BOSS_2|| itemEnemyNode.enemyType == (int)EnemyNode.enemyTuype.BOSS_4 || itemEnemyNode.enemyType == (int)EnemyNode.enemyTuype.BOSS_3))
				{
					
					for(int i= 0 ; i < Constants.MaxNumberQusForBoss ; i++)
					{
						// For bosses, the choice is made by world (world 4 takes the swap path)
						// rather than by each sprite's quiz type.
						if(Settings.get().worldId == 4)
						{
							if(itemEnemyNode.arrCorrectAnswer[i] != -1)
							{
								itemEnemyNode.arrQuestionSprite[i].gameObject.SetActive(true);
								itemEnemyNode.arrAnswerSprite[i].gameObject.SetActive(false);
							}
						}
						else
						{
							QuestionSprite questionSprite = itemEnemyNode.arrQuestionSprite[i];
						
							questionSprite.questionAnswer.text = string.Empty;
							questionSprite.questionAnswer.color = new Color(0,0,0);
						}
					}	
				}
				else
				{
					QuestionSprite questionSprite = itemEnemyNode.arrQuestionSprite[0];
				
					if(questionSprite.quizTypeId == 4)
					{
						if(itemEnemyNode.arrCorrectAnswer[0] != -1)
						{
							itemEnemyNode.arrQuestionSprite[0].gameObject.SetActive(true);
							itemEnemyNode.arrAnswerSprite[0].gameObject.SetActive(false);
						}
					}
					else
					{
						QuestionSprite questionSprite1 = itemEnemyNode.arrQuestionSprite[0];
						
						questionSprite1.questionAnswer.text = string.Empty;
						questionSprite1.questionAnswer.color = new Color(0,0,0);
					}
				}
			}
		}//end of foreach
	}
	
	/// <summary>
	/// Adds the tapped key's digit to the answer. Taps are ignored while a shot resolves, once no
	/// zombies remain, or after game over.
	/// </summary>
	private void numberKeysTap(GameObject go){
		
		Util.Log(go.name);
		
		if(isWaitForNumberTap == true || InGameManager_Script.remainingZombiesCount <= 0 || InGameManager_Script.isGameOver == true)
		{
			return;
		}
		
		InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.NUMBER_TAP_SOUND);
		
		// The first digit schedules the auto-send, with a delay set by the longest answer on
		// screen: one second per digit plus 2, or plus 3 in worlds 3 and 4. Example: answers 7, 42
		// and 105 give 3 + 2 = 5 s. Boss slots already answered (-1) are left out.
		if(hasAutoSendStarted == false)
		{
			hasAutoSendStarted = true;
			int iAnsLength = 0;
			
			foreach (GameObject item in InGameManager_Script.arrEnemyNode)
			{
				if(item != null)
				{
					EnemyNode itemEnemyNode = item.GetComponent<EnemyNode>();
					
					if((itemEnemyNode.enemyType == (int)EnemyNode.enemyTuype.BOSS_1 || itemEnemyNode.enemyType == (int)EnemyNode.enemyTuype.BOSS_2|| itemEnemyNode.enemyType == (int)EnemyNode.enemyTuype.BOSS_4 || itemEnemyNode.enemyType == (int)EnemyNode.enemyTuype.BOSS_3))
					{
						for(int i= 0 ; i < Constants.MaxNumberQusForBoss ; i++)
						{
							if(itemEnemyNode.arrCorrectAnswer[i] != -1)
							{
								int length = itemEnemyNode.arrCorrectAnswer[i].ToString().Length;
								if(length > iAnsLength)
								{
									iAnsLength = length;
								}
							}
						}	
					}
					else
					{
						int length = itemEnemyNode.correctAnswer.ToString().Length;
						if(length > iAnsLength)
						{
							iAnsLength = length;
						}
					}
				}
			}//end for each
			
			float fAutoFireDelay = iAnsLength + ((Settings.get().worldId == 3 || Settings.get().worldId == 4)? 3 : 2);
			
			Util.Log(" iAnsLength "+iAnsLength);
			Util.Log(" fAutoFireDelay "+fAutoFireDelay);
			
			Invoke("checkAllQuestions", fAutoFireDelay);
		}
		
		// Answers are capped at four digits, and further taps are dropped. Left-to-right entry
		// appends and puts the cursor after the text; right-to-left entry prepends and puts it
		// before, moving the cursor label 14.8 units to that side. Example: typing 1 then 2
		// right-to-left gives "21".
		if(AnswerLabel.text.ToString().Length < 4)
		{
			if(Settings.get().isLTRDirection)
			{
				AnswerLabel.text = AnswerLabel.text + go.name;
				AnswerBlinkLabel.text = AnswerLabel.text + "_";
				m_AnswerBlinkLabel.transform.localPosition = new Vector3(14.8f,m_AnswerBlinkLabel.transform.localPosition.y,m_AnswerBlinkLabel.transform.localPosition.z);
			}
			else
			{
				AnswerLabel.text = go.name + AnswerLabel.text;
				
				AnswerBlinkLabel.text = "_" + AnswerLabel.text;
				m_AnswerBlinkLabel.transform.localPosition = new Vector3(-14.8f,m_AnswerBlinkLabel.transform.localPosition.y,m_AnswerBlinkLabel.transform.localPosition.z);
			}
			
		}
	}
	
	/// <summary>
	/// Clears the whole answer and stops the auto-send; with nothing typed, it only plays the tap
	/// sound.
	/// </summary>
	private void cancelButtonTap(GameObject go){
		
		if(isWaitForNumberTap == true || InGameManager_Script.remainingZombiesCount <= 0 || InGameManager_Script.isGameOver == true)
		{
			return;
		}
		
		InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.NUMBER_TAP_SOUND);
	
		if(hasAutoSendStarted == true)
		{
			AnswerLabel.text = string.Empty;
		
			AnswerBlinkLabel.text = "_";
			m_AnswerBlinkLabel.transform.localPosition = new Vector3(0,m_AnswerBlinkLabel.transform.localPosition.y,m_AnswerBlinkLabel.transform.localPosition.z);
		
			hasAutoSendStarted = false;
			CancelInvoke("checkAllQuestions");
			StartCoroutine(cancelButtonPressAni());
		}
	}
	
	/// <summary>
	/// Sends a started answer at once; before any digit is typed, it only plays the tap sound.
	/// </summary>
	private void fireButtonTap(GameObject go){
		
		if(isWaitForNumberTap == true || InGameManager_Script.remainingZombiesCount <= 0 || InGameManager_Script.isGameOver == true)
		{
			return;
		}
		
		InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.NUMBER_TAP_SOUND);
	
		if(hasAutoSendStarted == true)
		{	
			CancelInvoke("checkAllQuestions");
			checkAllQuestions();
		}
	}
	
	
	/// <summary>
	/// Shows the pressed sprite for 0.3 s of scaled time, then the normal one.
	/// </summary>
	IEnumerator fireButtonPressAni()
	{
		UISprite spriteFireButton = m_Fire_Button.GetComponentInChildren<UISprite>();
		spriteFireButton.spriteName = "fire_button_select";
		
		yield return new WaitForSeconds(0.3f);
		
		spriteFireButton.spriteName = "fire_button";
	}
	
	IEnumerator cancelButtonPressAni()
	{
		UISprite spriteFireButton = m_Cancel_Button.GetComponentInChildren<UISprite>();
		spriteFireButton.spriteName = "cancel_button_select";
		
		yield return new WaitForSeconds(0.3f);
		
		spriteFireButton.spriteName = "cancel_button";
	}

	/// <summary>
	/// Takes the shot off the slider and schedules the warning check 1 second later.
	/// </summary>
	public void reduceAmmoBy(float ammo){
		
		AmmoSlider.sliderValue = AmmoSlider.sliderValue - ammo;
		Invoke("calculatAndShowWarnning",1.0f);
	}
	
	private void calculatAndShowWarnning()
	{
		// Cancelling the same name here drops any further checks queued by rapid shots, so several
		// shots within one second produce a single check.
		CancelInvoke("calculatAndShowWarnning");
		
		// Empty ammo with enemies left shows the no-ammo warning. Otherwise the low-ammo warning
		// shows when the bar holds less than one shot per remaining enemy: 0.25 left with 4
		// enemies at 1/12 each (needing 0.333) warns. Nothing here hides a warning; increaseAmmoBy
		// does.
		if(AmmoSlider.sliderValue <= 0 && InGameManager_Script.remainingZombiesCount > 0)
		{
			startWarningAnimation(Constants.kNoAmmoWarningLargeTag);
		}
		else if(Settings.get().levelId == 7)
		{
			if(InGameManager_Script.arrEnemyNode.Count > 0)
			{
				EnemyNode itemEnemyNode = InGameManager_Script.arrEnemyNode[0].GetComponent<EnemyNode>();
				float fNeedAmmo = iOneAmmo*InGameManager_Script.remainingZombiesCount;
				if(getAmmo() < fNeedAmmo)
					startWarningAnimation(Constants.kAmmoWarningLargeTag);
			}
		}
		else if(InGameManager_Script.arrEnemyNode.Count > 0)
		{
			float fNeedAmmo = iOneAmmo*InGameManager_Script.remainingZombiesCount;
			if(getAmmo() < fNeedAmmo)
				startWarningAnimation(Constants.kAmmoWarningLargeTag);
		}
	}
	/// <summary>
	/// Sets the bar to the given value rather than adding to it, and hides both ammo warnings.
	/// </summary>
	public void increaseAmmoBy(float ammo){
		
		AmmoSlider.sliderValue = ammo;
		
		stopWarningAnimation(Constants.kAmmoWarningLargeTag);
		
	}
	/// <summary>
	/// Sets the health bar to the given value, and hides the health warning and both glass cracks.
	/// </summary>
	public void increaseHealthBy(float intval){
		
		HealthSlider.sliderValue = intval;
		
		stopWarningAnimation(Constants.kHealthWarningLargeTag);
		
	}
	
	/// <summary>
	/// Each hit plays the loss sound. At half health or less, the glass on the hit path's side
	/// cracks, and at two slots or less, the low-health warning starts. Example with thirds: a
	/// second hit from full leaves about 0.333 and cracks that side.
	/// </summary>
	public void reduceHealthBy(float intval, int pathId){
		
		HealthSlider.sliderValue = HealthSlider.sliderValue - intval;
		
		InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.HEALTH_LOSS_SOUND);
		
		if(HealthSlider.sliderValue <= (0.5f))
		{
			switch(pathId)
			{
			case Constants.kLeftPathId:
				m_Glass_Damage_1.SetActive(true);
				break;
			case Constants.kRightPathId:
				m_Glass_Damage_2.SetActive(true);
				break;
			}
		}
			
		if(HealthSlider.sliderValue <= iOneHealth*2)
		{
			startWarningAnimation(Constants.kHealthWarningLargeTag);
		}
		
	}
	
	/// <summary>
	/// One step per correct answer, including each boss question answered.
	/// </summary>
	private void increaseTopBar()
	{
		TopLeftSlider.sliderValue = TopLeftSlider.sliderValue + iOneTopBar;
	}
	
	public float getAmmo()
	{
		return AmmoSlider.sliderValue;
	}
	
	public float getHealth()
	{
		return HealthSlider.sliderValue;
	}
	
	/// <summary>
	/// Sets the bar to exactly one shot per remaining enemy, since increaseAmmoBy overwrites the
	/// value of 1. Example: 5 enemies at 1/12 each gives about 0.417, whatever the bar held before.
	/// </summary>
	private void collectAmmo(){
		AmmoSlider.sliderValue = 1;
		increaseAmmoBy(InGameManager_Script.remainingZombiesCount*iOneAmmo);
	}
	
	private void collectHealth(){
		increaseHealthBy(1);
	}
	
	/// <summary>
	/// Shows the warning object and sets the frame name prefix of its sprite animation. The no-ammo
	/// and low-ammo warnings share one object and differ only by prefix, so the last one started is
	/// the one shown.
	/// </summary>
	private void startWarningAnimation(int warningType){
		UISpriteAnimation sprite = null;
		
		switch(warningType)
		{
		case Constants.kHealthWarningLargeTag:
			m_Low_Health.SetActive(true);
			sprite = m_Low_Health.GetComponent<UISpriteAnimation>();
			sprite.namePrefix = "Low_health_large_";
			break;
		case Constants.kNoAmmoWarningLargeTag:
			m_Low_Ammo.SetActive(true);
			sprite = m_Low_Ammo.GetComponent<UISpriteAnimation>();
			sprite.namePrefix = "No_Ammo_";
			break;
		case Constants.kAmmoWarningLargeTag:
			m_Low_Ammo.SetActive(true);
			sprite = m_Low_Ammo.GetComponent<UISpriteAnimation>();
			sprite.namePrefix = "Low_ammo_large_";
			break;
		}
	}
	
	private void stopWarningAnimation(int warningType){
		switch(warningType)
		{
		case Constants.kAmmoWarningLargeTag:
		case Constants.kNoAmmoWarningLargeTag:
			m_Low_Ammo.SetActive(false);
			isLowAmmoWarningOn = false;
			break;
		case Constants.kHealthWarningLargeTag:
			m_Low_Health.SetActive(false);
			isLowHealthWarningOn = false;
			m_Glass_Damage_1.SetActive(false);
			m_Glass_Damage_2.SetActive(false);
			break;
		}
	}
	
	/// <summary>
	/// Freezing time also halts every pending Invoke and WaitForSeconds in this class, so auto-send
	/// timers and animations resume where they left off. In report replay, the level button shows
	/// the report sprites, matching levelButtonTap returning to the report scene.
	/// </summary>
	private void pauseButtonTap(GameObject go)
	{
		InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		isPauseScreen = true;
		Time.timeScale = 0f;
		
		if(LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT"))
		{
			UIImageButton levelImageButton = m_LevelButton.GetComponent<UIImageButton>();
			levelImageButton.normalSprite = "repost_button";
			levelImageButton.hoverSprite = "repost_button";
			levelImageButton.pressedSprite = "repost_button_pressed";
		}
		
		m_PauseContainer.SetActive(true);
	}
	
	/// <summary>
	/// Restores normal time before changing scene, since the pause left it at 0.
	/// </summary>
	private void levelButtonTap(GameObject go)
	{
		InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		Time.timeScale = 1f;
		LocalStorage.Instance.SetBool("IS_CHANGE_BG_SOUND", true);
		
		if(LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT"))
		{
			string scenceName = LocalStorage.Instance.GetString("PLAY_GAME_FROM_REPORT_SCENE_NAME"); 
			SceneManager.ChangeScene(scenceName,true);
		}
		else
		{
			SceneManager.ChangeScene("LevelScene",true);
		}
	}
	
	private void resumeButtonTap(GameObject go)
	{
		InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		isPauseScreen = false;
		Time.timeScale = 1f;
		m_PauseContainer.SetActive(false);
	}
	
	/// <summary>
	/// Freezes time first, even on a repeated call; the two flags then make the rest happen only
	/// once. It hides the HUD and warnings, destroys and clears every listed enemy, and adds the
	/// level-complete container under the given parent. Report replay passes only the correct
	/// count; otherwise both counts are stored as level stats. isDead is passed through, and this
	/// class passes false.
	/// </summary>
	public void showGameOverScreen(bool isDead, Transform TrParent)
	{		//show gameover screen..
		
		Time.timeScale = 0f;
		
		if(isOpenGameOverScreen == true || InGameManager_Script.isGameOver == true)
		{
			return;
		}
		
		m_LeftHand.SetActive(false);
		m_RightHand.SetActive(false);
		m_HudContainer.SetActive(false);
		
		isOpenGameOverScreen = true;
		InGameManager_Script.isGameOver = true;
		
		m_Glass_Damage_1.SetActive(false);
		m_Glass_Damage_2.SetActive(false);
		
		m_MissionComplete.SetActive(false);
		
		m_Low_Ammo.SetActive(false);
		m_Low_Health.SetActive(false);
		
		//kill remanin zombiesz.....
		foreach (GameObject item in InGameManager_Script.arrEnemyNode)
		{
			if(item != null)
			{
				Destroy(item);
			}
		}
		
		InGameManager_Script.arrEnemyNode.Clear();
		
		
		GameObject goGameOverContainer = (GameObject)Instantiate(Resources.Load("Prefabs/LevelCompleteContainer"));
		goGameOverContainer.transform.parent = TrParent;
		goGameOverContainer.transform.localPosition = new Vector3(0,35,-4);
		goGameOverContainer.transform.localScale = new Vector3(1,1,1);
		
		if(LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT"))
		{
			goGameOverContainer.GetComponent<LevelCompleteManager>().initAndShowLevelCompleteScreenForRePlay(isDead, noCorrectQuestions);
		}
		else
		{
			goGameOverContainer.GetComponent<LevelCompleteManager>().storeLevelStats(isDead, noCorrectQuestions, noWrongQuestions);
		}
	}
	
	
	/// <summary>
	/// Reports the question's identifiers, operands and level data from its sprite with the correct
	/// status.
	/// </summary>
	private void CorrectQuestionStats(QuestionSprite questionSprite, int correctAnswer)
	{
		QuestionStatModel.getInstance().questionStatsForQuestionId(
																   questionSprite.questionsId,correctAnswer,Constants.AnswerStatus.kCorrect,
																   questionSprite.standardId, questionSprite.patternsId, questionSprite.oprand1, questionSprite.oprand2,
																   questionSprite.quizTypeId, questionSprite.levelId, questionSprite.difficultyLevel);
	}
	
	public void InCorrectQuestionStats(QuestionSprite questionSprite, int correctAnswer)
	{
		QuestionStatModel.getInstance().questionStatsForQuestionId(
		                                                           questionSprite.questionsId,correctAnswer,Constants.AnswerStatus.kWrong,
		                                                           questionSprite.standardId, questionSprite.patternsId, questionSprite.oprand1, questionSprite.oprand2,
		                                                           questionSprite.quizTypeId, questionSprite.levelId, questionSprite.difficultyLevel);
		
		// Counts wrong answers in Settings. With auto help on, the popup opens 1 s later when the
		// count reaches 2 or a multiple of 5. The jump from 2 to 5 puts the next prompt at count
		// 10, the 7th wrong answer, then every fifth after.
		Settings.get().iWrongQusCount ++;
		
		if(Settings.get().isAutoShowDigitInputHelpTutorial)
		{
			if(Settings.get().iWrongQusCount == 2 || Settings.get().iWrongQusCount%5 == 0)
			{
				 if(Settings.get().iWrongQusCount == 2)
				 {
					 Settings.get().iWrongQusCount = 5;
				 }
				 
				 Invoke("ShowAutoFireDirectionInfo",1.0f);
			}
		}
	}
	
	/// <summary>
	/// Flips the entry direction by running the select handler for the opposite one.
	/// </summary>
	private void DirectionButtonTapped(GameObject go)
	{
		InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		
		if(Settings.get().isLTRDirection)
		{
			RTLSelectButtonTapped(go);
		}
		else
		{
			LTRSelectButtonTapped(go);
		}
	}
	
	/// <summary>
	/// Opens the help popup like DirectionInfoButtonTapped but without the button sound; both pause
	/// time and restart the animation from frame 00.
	/// </summary>
	private void ShowAutoFireDirectionInfo()
	{
		CancelInvoke("ShowAutoFireDirectionInfo");
		Time.timeScale = 0f;
		
		m_DirectionContainer.SetActive(true);
		fNextFrameDelay = 1.0f;
		iFrameIndex = 0;
		LTR_SpriteAnimation.spriteName = "LTR_00";
		RTL_SpriteAnimation.spriteName = "RTL_00";
		isDirectionPoupOpen = true;
	}
	
	private void DirectionInfoButtonTapped(GameObject go)
	{
		Time.timeScale = 0f;
		InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		m_DirectionContainer.SetActive(true);
		
		fNextFrameDelay = 1.0f;
		iFrameIndex = 0;
		LTR_SpriteAnimation.spriteName = "LTR_00";
		RTL_SpriteAnimation.spriteName = "RTL_00";
		
		isDirectionPoupOpen = true;
	}
	
	/// <summary>
	/// Advances both animations through frames 01 to 14 with two-digit names. Reaching 15 sets the
	/// index to -1 and the delay to 4.0, so the last frame holds for about 58 frames before the
	/// next step shows 00 and the cycle restarts.
	/// </summary>
	private void SetNextAniFrame()
	{
		iFrameIndex++;
		if(iFrameIndex >= 15)
		{
			iFrameIndex = -1;
			fNextFrameDelay = 4.0f;
			return;
		}
		
		LTR_SpriteAnimation.spriteName = "LTR_" + (iFrameIndex<10? "0"+iFrameIndex : string.Empty+iFrameIndex);
		RTL_SpriteAnimation.spriteName = "RTL_" + (iFrameIndex<10? "0"+iFrameIndex : string.Empty+iFrameIndex);
	}
	
	/// <summary>
	/// Closing sets the time scale to 1 without changing the entry direction or the typed answer.
	/// </summary>
	private void DirectionPopUpClosedButtonTapped(GameObject go)
	{
		Time.timeScale = 1f;
		InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND); 
		
		m_DirectionContainer.SetActive(false);
		isDirectionPoupOpen = false;
	}
	
	/// <summary>
	/// Choosing a direction saves it in Settings and updates the button sprites. It also discards
	/// any half-typed answer and its pending auto-send, so an answer is never continued in the
	/// other order, then closes the popup with time restored.
	/// </summary>
	private void RTLSelectButtonTapped(GameObject go)
	{	
		Time.timeScale = 1f;
		
		InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		
		m_DirectionButton.GetComponentInChildren<UISprite>().spriteName = "RTL-button-up";
		m_DirectionButton.GetComponent<UIImageButton>().normalSprite = "RTL-button-up";
		m_DirectionButton.GetComponent<UIImageButton>().hoverSprite = "RTL-button-up";
		m_DirectionButton.GetComponent<UIImageButton>().pressedSprite = "RTL-button-down";
		
		Settings.get().isLTRDirection = false;
		AnswerLabel.text = string.Empty;
		
		AnswerBlinkLabel.text = "_";
		m_AnswerBlinkLabel.transform.localPosition = new Vector3(0,m_AnswerBlinkLabel.transform.localPosition.y,m_AnswerBlinkLabel.transform.localPosition.z);
		
		hasAutoSendStarted = false;
		CancelInvoke("checkAllQuestions");
		
		m_DirectionContainer.SetActive(false);
		isDirectionPoupOpen = false;
	}
	
	/// <summary>
	/// Mirror of RTLSelectButtonTapped for left-to-right entry.
	/// </summary>
	private void LTRSelectButtonTapped(GameObject go)
	{
		Time.timeScale = 1f;
		InGameManager_Script.soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND); 
		
		m_DirectionButton.GetComponentInChildren<UISprite>().spriteName = "LTR-button-up";
		m_DirectionButton.GetComponent<UIImageButton>().normalSprite = "LTR-button-up";
		m_DirectionButton.GetComponent<UIImageButton>().hoverSprite = "LTR-button-up";
		m_DirectionButton.GetComponent<UIImageButton>().pressedSprite = "LTR-button-down";
		
		Settings.get().isLTRDirection = true;
		AnswerLabel.text = string.Empty;
		
		AnswerBlinkLabel.text = "_";
		m_AnswerBlinkLabel.transform.localPosition = new Vector3(0,m_AnswerBlinkLabel.transform.localPosition.y,m_AnswerBlinkLabel.transform.localPosition.z);
		
		hasAutoSendStarted = false;
		CancelInvoke("checkAllQuestions");
		
		
		m_DirectionContainer.SetActive(false);
		isDirectionPoupOpen = false;
	}
	
	/// <summary>
	/// Four seconds of scaled time into a level, outside report replay, opens the help popup for
	/// easy levels 4 to 6 and for medium and hard levels 1 to 3; any other combination shows
	/// nothing.
	/// </summary>
	IEnumerator ShowChooseInputType()
	{
		yield return new WaitForSeconds(4f);
		
		if(LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT") == false)
		{
			GameObject go = null;
			
			if(Settings.get().difficultyId == (int)Constants.DifficultyLevel.kLevelEasy)
			{
				if(Settings.get().levelId == 4 || Settings.get().levelId == 5 || Settings.get().levelId == 6)
				{
					DirectionInfoButtonTapped(go);
					yield break;
				}
			}
			
			if(Settings.get().difficultyId == (int)Constants.DifficultyLevel.kLevelMedium)
			{
				if(Settings.get().levelId == 1 || Settings.get().levelId == 2 || Settings.get().levelId == 3)
				{
					DirectionInfoButtonTapped(go);
					yield break;
				}
			}
			
			if(Settings.get().difficultyId == (int)Constants.DifficultyLevel.kLevelHard)
			{
				if(Settings.get().levelId == 1 || Settings.get().levelId == 2 || Settings.get().levelId == 3)
				{
					DirectionInfoButtonTapped(go);
					yield break;
				}
			}
		}
	}
}
