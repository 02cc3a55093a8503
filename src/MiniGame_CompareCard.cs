/*
 * Runs a card-comparison mini game in which the player picks greater than, equal to or less than
 * for the values shown on a left and a right card. Setup hooks the pause and operator buttons,
 * stretches the layout for the screen's aspect ratio and calls ResetLevel, which loads the
 * question list and starts the first round. Each tap goes through answerCompareOnSelection, which
 * scores it, marks the buttons, updates lives and stats, and then starts either NextQuetionDraw or
 * the results screen. Nearly every visual step is a coroutine that waits a fixed delay and then
 * replays an NGUI tweener, so the order of events depends on delays measured from a shared start
 * point. Time.timeScale goes to 0 for pause and for the results screen, which also holds every
 * pending WaitForSeconds until it returns to 1.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// iQusIndex, currentQuestion, iRemaningLives, fCorrectCount and isCorrectAnswer hold the round
/// state. ResetLevel sets it up, and the answer and next-question coroutines advance it.
/// </summary>
public class MiniGame_CompareCard : MonoBehaviour 
{
	public GameObject m_GameBG;
	public GameObject pfb_NumericalLabel;
	
	public GameObject 	m_PauseButton;
	public GameObject 	m_ResumeButton;
	public GameObject 	m_LevelButton;
	public GameObject 	m_PauseContainer;
	
	public GameObject	m_LeftCard;
	public GameObject	m_RightCard;
	public GameObject	m_LeftCard_BG;
	public GameObject	m_LeftObjectGrid;
	public GameObject	m_RightCard_BG;
	public GameObject	m_RightObjectGrid;
	public GameObject 	m_LivesContainer;
	
	public UILabel 		lbl_QusCounts;

	public UISlider 	m_ProgressBar;
	public UISlider 	m_TimerSlider;
	
	public GameObject	m_GreaterThanButton;
	public GameObject	m_EqualToButton;
	public GameObject	m_LessThanButton;
	
	public GameObject	m_Object;
	public GameObject	m_BoyContainer;
	public GameObject	m_ZombiesContainer;
	public UILabel 	 	lbl_BoyAnsCount;
	public UILabel 	 	lbl_ZombiesAnsCount;

	/// <summary>
	/// The answer code indexes this array directly, so it needs at least three entries in the order
	/// greater than, equal to, less than. Index 0 gets the GreaterThan sprites and is the answer
	/// when operand1 is larger; index 2 gets the LessThan sprites.
	/// </summary>
	public GameObject [] m_ArrOparatorButton;
	public GameObject m_SoundManager;
	private SoundManager soundManager;
	private Loop_BG_Sound_Manager loop_BG_Sound_Manager;
	
	private bool isPauseScreenOpen;
	private bool isGameOver;

	/// <summary>
	/// Card x positions after ReSizeBg has moved them. CardInAnimation slides each card back to
	/// this x because the fly-out tween leaves the card at a score counter.
	/// </summary>
	private float LeftCard_Pos;
	private float RightCard_Pos;
	/// <summary>
	/// Card scale after aspect stretching. The in-animation and the flip-out restore it, and the
	/// out-animation shrinks the card from it to zero.
	/// </summary>
	private float CardScaleFactor;

    private bool isTouchEnable;
    private bool isCorrectAnswer;
    private bool isTimerUpdate;
    private bool isTimerOver;

	private int iQusIndex;
	/// <summary>
	/// Kept as a float so the half-correct threshold in NextQuetionDraw compares without integer
	/// rounding. The results screen receives it cast to int.
	/// </summary>
	private float fCorrectCount=0;
	
	private List<MiniGameCompare> arrQusetion = new List<MiniGameCompare>();
	private MiniGameCompare currentQuestion ;
	private int iRemaningLives;
	/// <summary>
	/// Screen aspect ratio minus 4:3, set once by ReSizeBg. It is 0 on a 4:3 screen, about 0.444 on
	/// 16:9, and negative on narrower screens; CardOutAnimation reuses it for its target height.
	/// </summary>
	private float diff;
	public GameObject m_PurchaseAlertViewContainer;
	private float timerValuesPerQus = 20.0f; // Timer for each question in second

    /// <summary>
    /// This numbering is the reverse of the literals used on the answer path, where 0 means greater
    /// than and 2 means less than. The tap handlers pass those literals, not these values.
    /// </summary>
    public enum CompareOparator
    {
        Null=-1,
		LessThan=0,
		EqualTo=1,
		GreaterThan=2
	};
	
	private int level =1;
	
	
	void Start () 
	{
		Messenger.Cleanup();
		// A RE_START_GAME message reruns ResetLevel, starting a fresh round in the same scene.
		Messenger.AddListener("RE_START_GAME", ResetLevel);
		
		// Invoke with a 0 delay moves the setup out of Start to a later update. The CancelInvoke
		// at the top of initGameObj then drops any further pending call of it.
		Invoke("initGameObj", 0);
	}
	/// <summary>
	/// Wires the tap handlers, finds the LoopBGSoundManager object by name and starts the compare
	/// background loop, then resizes the layout and starts the first round. ReSizeBg must come
	/// before ResetLevel because the card-in tweens read LeftCard_Pos, RightCard_Pos and
	/// CardScaleFactor, which ReSizeBg sets.
	/// </summary>
	private void initGameObj()
	{
		CancelInvoke("initGameObj");
		
		UIEventListener.Get(m_PauseButton).onClick += PauseButtonTapped;
		UIEventListener.Get(m_ResumeButton).onClick += ResumeButtonTapped;
		UIEventListener.Get(m_LevelButton).onClick += LevelButtonTapped;
		
		UIEventListener.Get(m_LessThanButton).onClick += LesserThanButtonTapped;
		UIEventListener.Get(m_EqualToButton).onClick += EqualToButtonTapped ;
		UIEventListener.Get(m_GreaterThanButton).onClick += GreaterThanButtonTapped ;
		
		soundManager = m_SoundManager.GetComponent<SoundManager>();
		
		loop_BG_Sound_Manager= GameObject.Find("LoopBGSoundManager").GetComponent<Loop_BG_Sound_Manager>();
		loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.COMPARE_BG);
		ReSizeBg();
		ResetLevel ();
		
	}
    /// <summary>
    /// Stretches the cards, background and both character containers by how much the screen's
    /// aspect ratio exceeds 4:3. Each value is multiplied from its current value, so a second run
    /// would stretch everything again; it is called once, from initGameObj.
    /// </summary>
    void ReSizeBg()
   	{
        Vector3 temp = new Vector3();
        float ScreenWidth = Screen.width;
        float ScreenHeight = Screen.height;
        float temp2 = ScreenWidth / ScreenHeight;
        // Example: a 1920x1080 screen gives 1.7778 - 1.3333 = 0.4444. Card x positions then grow
        // by about 22% (factor 1 + 0.444*0.5), while y grows by only about 2.2%.
        diff = temp2 - 1.33333333f;
  
     	temp = m_LeftCard.transform.localPosition;
     	m_LeftCard.transform.localPosition = new Vector3(temp.x + temp.x * diff*.5f, temp.y+temp.y*diff*.05f, 0);
     	
                
     	temp = m_RightCard.transform.localPosition;
     	m_RightCard.transform.localPosition = new Vector3(temp.x + temp.x * diff*.5f, temp.y+temp.y*diff*.05f, 0);
     	
     	temp = m_GameBG.transform.localScale;
     	// The background widens the most, by a factor of 1 + diff*1.1, which is about 1.49 on
     	// 16:9.
     	m_GameBG.transform.localScale = new Vector3(temp.x + temp.x * diff*1.1f, temp.y+temp.y*diff*.05f, 0);
     	
     	temp = m_LeftCard.transform.localScale;
     	// The card scale is uniform: x and y both use the x-based factor.
     	CardScaleFactor = temp.x + temp.x * diff*.5f;
     	m_LeftCard.transform.localScale = new Vector3(CardScaleFactor,CardScaleFactor,0);
     	m_RightCard.transform.localScale = new Vector3(CardScaleFactor, CardScaleFactor,0);
     	
     	temp = m_BoyContainer.transform.localPosition;
     	m_BoyContainer.transform.localPosition = new Vector3(temp.x + temp.x * diff*0.8f, temp.y, 0);
     	
     	temp = m_BoyContainer.transform.localScale;
     	m_BoyContainer.transform.localScale = new Vector3(temp.x + temp.x * diff*0.8f, temp.y+temp.y*diff*0.8f, 1);
     	
     	temp = m_ZombiesContainer.transform.localPosition;
     	m_ZombiesContainer.transform.localPosition = new Vector3(temp.x + temp.x * diff*0.8f, temp.y, 0);
     	
     	temp = m_ZombiesContainer.transform.localScale;
     	m_ZombiesContainer.transform.localScale = new Vector3(temp.x + temp.x * diff*0.8f, temp.y+temp.y*diff*0.8f, 1);


        // Recorded after the move, so these are the stretched positions.
        LeftCard_Pos = m_LeftCard.transform.localPosition.x;
     	RightCard_Pos = m_RightCard.transform.localPosition.x;
   	}
  
	
	/// <summary>
	/// Starts a new round from question 0. It clears the cards and counters, restores three lives
	/// and normal time, loads the questions and schedules the opening animations. All timings count
	/// from delay 0: the cards rise over 1 s, the question count appears at about 0.5 s, the
	/// operator buttons grow in at 1 s and the characters fade in at 1.5 s.
	/// </summary>
	public void ResetLevel()
	{
		try
		{
			// Clears items drawn in the previous round; the same call runs again further down with
			// the same zero delay.
			StartCoroutine(RemoveGridObject(0f));
            Util.Log("  111111111 >>>>>> :" + System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
			// Restores normal time after a pause or the results screen froze it. Without this, the
			// WaitForSeconds calls started below would never finish.
			Time.timeScale = 1;
			isGameOver =false;
			isTouchEnable=true;
			
			fCorrectCount = 0f;
			
			// With 3 lives, updateLives puts all three icons back in their row and animates none
			// of them.
			iRemaningLives=3;
			updateLives();
			
			// Hides both score containers at once so ShowCharInAni can fade them in later.
			StartCoroutine(ShowCharOutAni(0));
			
			lbl_BoyAnsCount.text ="";
			lbl_ZombiesAnsCount.text="";
			
			iQusIndex = 0;
			level = Settings.get().levelId;
			
			// In replay-from-report mode the model's stored question list is used as is. Otherwise
			// the list for the level id read from Settings is used.
			if(LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT"))
			{
				arrQusetion  = MiniGameCompareModel.getInstance().arrQusetion;
			}
			else
			{
				arrQusetion  = MiniGameCompareModel.getInstance ().getQuestionsForLevelId(level);
			}
			// Needs at least one question. An empty list throws here and the catch below logs it
			// and passes it on.
			currentQuestion = arrQusetion[iQusIndex];
			resetProgressSlider ();
			
			// Collapses the operator buttons to zero scale so they can grow in later.
			StartCoroutine(initButtonScale(0f));
			StartCoroutine(RemoveGridObject(0f));
			
			float delay =0.0f;
			// Drops both cards to y -1100 and shows them; the in-animation below starts them from
			// the same height.
			StartCoroutine(CardInit(delay));
			
			float animationDuration =1.0f;
			
			StartCoroutine(CardInAnimation(delay,animationDuration,m_LeftCard,LeftCard_Pos));
			StartCoroutine(CardInAnimation(delay,animationDuration,m_RightCard,RightCard_Pos));
			// A negative delay waits no time, so the count label changes after the coroutine's
			// inner 0.5 s wait, halfway through the card rise.
			StartCoroutine(updateProgressSlider(delay-0.5f));
			StartCoroutine(drawObjectOnCard(delay));
			
			delay +=animationDuration;
			// Buttons grow in, and touch comes back, once the 1 s card rise is done.
			StartCoroutine(OparatorsInButtonAnimation(delay,0.2f));
					
			StartCoroutine(ShowCharInAni(delay+0.5f));
		}
		catch (Exception e)
		{
			// Logs the exception and passes it on; running the reset again would fail the same way.
			Util.Log("[Exception] : "+e.Message);
			throw;
		}
	}
	
	/// <summary>
	/// Fades both score containers and their CardBG children from transparent to opaque over 1 s
	/// and hides any speech bubble on the cards. After a further 0.4 s it shows 0 on both counters.
	/// </summary>
	IEnumerator ShowCharInAni(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		TweenAlpha alpha = m_BoyContainer.gameObject.GetComponent<TweenAlpha>();
		alpha.Reset ();
		alpha.delay = 0;
		alpha.duration = 1f;
		alpha.from = 0;
		alpha.method = UITweener.Method.Linear;
		alpha.style = UITweener.Style.Once;
		alpha.to =1;
		alpha.Play(true);
		
		alpha = m_ZombiesContainer.gameObject.GetComponent<TweenAlpha>();
		alpha.Reset ();
		alpha.delay = 0;
		alpha.duration = 1f;
		alpha.from = 0;
		alpha.method = UITweener.Method.Linear;
		alpha.style = UITweener.Style.Once;
		alpha.to =1;
		alpha.Play(true);
		
		Transform tr_CardBG =m_BoyContainer.transform.FindChild ("CardBG");
		alpha = tr_CardBG.gameObject.GetComponent<TweenAlpha>();
		alpha.Reset ();
		alpha.delay = 0;
		alpha.duration = 1f;
		alpha.from = 0;
		alpha.method = UITweener.Method.Linear;
		alpha.style = UITweener.Style.Once;
		alpha.to =1;
		alpha.Play(true);
		
		tr_CardBG =m_ZombiesContainer.transform.FindChild ("CardBG");
		alpha = tr_CardBG.gameObject.GetComponent<TweenAlpha>();
		alpha.Reset ();
		alpha.delay = 0;
		alpha.duration = 1f;
		alpha.from = 0;
		alpha.method = UITweener.Method.Linear;
		alpha.style = UITweener.Style.Once;
		alpha.to =1;
		alpha.Play(true);
		
		// A card may have no SpeachBubbleContainer child; the check skips the card in that case.
		Transform tr = m_LeftCard.transform.FindChild("SpeachBubbleContainer");
		if(tr)
			tr.gameObject.SetActive(false);
		
		tr = m_RightCard.transform.FindChild("SpeachBubbleContainer");
		if(tr)
			tr.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(0.4f);
		
		lbl_BoyAnsCount.text ="0";
		lbl_ZombiesAnsCount.text="0";
	}
	/// <summary>
	/// Both ends of each tween are 0, so the containers and their CardBG children drop to
	/// transparent at once instead of fading.
	/// </summary>
	IEnumerator ShowCharOutAni(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		TweenAlpha alpha = m_BoyContainer.gameObject.GetComponent<TweenAlpha>();
		alpha.Reset ();
		alpha.delay = 0;
		alpha.duration = 1f;
		alpha.from = 0;
		alpha.method = UITweener.Method.Linear;
		alpha.style = UITweener.Style.Once;
		alpha.to =0;
		alpha.Play(true);
		
		alpha = m_ZombiesContainer.gameObject.GetComponent<TweenAlpha>();
		alpha.Reset ();
		alpha.delay = 0;
		alpha.duration = 1f;
		alpha.from = 0;
		alpha.method = UITweener.Method.Linear;
		alpha.style = UITweener.Style.Once;
		alpha.to =0;
		alpha.Play(true);
		
		Transform tr_CardBG =m_BoyContainer.transform.FindChild ("CardBG");
		alpha = tr_CardBG.gameObject.GetComponent<TweenAlpha>();
		alpha.Reset ();
		alpha.delay = 0;
		alpha.duration = 1f;
		alpha.from = 0;
		alpha.method = UITweener.Method.Linear;
		alpha.style = UITweener.Style.Once;
		alpha.to =0;
		alpha.Play(true);
		
		tr_CardBG =m_ZombiesContainer.transform.FindChild ("CardBG");
		alpha = tr_CardBG.gameObject.GetComponent<TweenAlpha>();
		alpha.Reset ();
		alpha.delay = 0;
		alpha.duration = 1f;
		alpha.from = 0;
		alpha.method = UITweener.Method.Linear;
		alpha.style = UITweener.Style.Once;
		alpha.to =0;
		alpha.Play(true);
	}
	/// <summary>
	/// Escape toggles the pause screen, and is ignored once the results screen has set isGameOver.
	/// The handlers receive null because they do not read their argument.
	/// </summary>
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
    		if(!isGameOver)
    		{
    			GameObject go = null;
    			if(isPauseScreenOpen)
    				ResumeButtonTapped(go);
    			else
    				PauseButtonTapped(go);
    		}
	}
	
  
    /// <summary>
    /// Ends one question and sets up the next: it flips both cards to reveal their values, flies
    /// them to the boy or zombie side, then shows either the results or the next cards. Timings
    /// count from the moment timeDelay ends. The flip closes at 0.5 to 1.0 s and reopens at 1.0 to
    /// 1.5 s; the buttons shrink and the cards fly at 2.5 s; the next cards rise at 3.7 s and the
    /// buttons return at 4.7 s. currentQuestion changes at 2.0 s, after the reveal has read its
    /// operands and before the new cards are drawn.
    /// </summary>
    IEnumerator NextQuetionDraw(float timeDelay)
    {
    	yield return new WaitForSeconds(timeDelay);
    	
    	bool isLevelCompleted = false;
    	// The index advances first, so iQusIndex already points to the next question when
    	// updateProgressSlider writes its label.
    	iQusIndex ++;
    	if(iQusIndex >= arrQusetion.Count)
    	{
    		isLevelCompleted = true;
    	}
    	
    	
        // On the last question the index equals Count and is never read, so no question swap is
        // scheduled.
        if(!isLevelCompleted)
        	StartCoroutine(GetNextQustion(2f));	

		float delay =0.5f;
		float animationDuration =0.5f;
		
		StartCoroutine(CardFlipInAnimation(delay,animationDuration,m_LeftCard));
		StartCoroutine(CardFlipInAnimation(delay,animationDuration,m_RightCard));
		
		delay +=animationDuration;
		// Old items are cleared while the card is squeezed to zero width, just as it starts to
		// reopen.
		StartCoroutine(RemoveGridObject(delay));
		StartCoroutine(CardFlipOutAnimation(delay,animationDuration,m_LeftCard));
		StartCoroutine(CardFlipOutAnimation(delay,animationDuration,m_RightCard));
		
		// A 1 s pause lets the revealed values stay on screen before the cards leave: delay
		// becomes 1.0 + 0.5 + 1.0 = 2.5.
		delay +=animationDuration+1.0f;
		animationDuration=1;
		StartCoroutine(OparatorsOutButtonAnimation(delay,0.2f));
		
		// A correct answer sends both cards to the boy side with a +30 x shift and adds one to
		// that counter. A wrong one sends them to the zombie side with a -30 shift.
		if(isCorrectAnswer)
		{
			StartCoroutine(CardOutAnimation(delay,animationDuration,m_LeftCard,m_BoyContainer.transform,30));
			StartCoroutine(CardOutAnimation(delay,animationDuration,m_RightCard,m_BoyContainer.transform,30));
			StartCoroutine(IncreaseLabelTextByOne(delay,lbl_BoyAnsCount));
		}
		else
		{
			StartCoroutine(CardOutAnimation(delay,animationDuration,m_LeftCard,m_ZombiesContainer.transform,-30));
			StartCoroutine(CardOutAnimation(delay,animationDuration,m_RightCard,m_ZombiesContainer.transform,-30));
			StartCoroutine(IncreaseLabelTextByOne(delay,lbl_ZombiesAnsCount));
		}
		
		// 2.5 + 1 + 0.2 = 3.7 s, after the fly-out has ended.
		delay +=animationDuration+0.2f;
		if(isLevelCompleted)
		{
			Util.Log(" fCorrectCount : "+fCorrectCount);
			// Outside report mode, a finished level is never marked dead. In report mode it is
			// dead below half correct: with 10 questions, 5 correct passes and 4 fails.
			bool bDead = false;		
			if(LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT"))
			{
				if(fCorrectCount >= arrQusetion.Count *0.5f)
					bDead =false;
				else
					bDead =true;	
			}
			StartCoroutine(showGameOverScreen(delay,bDead,this.transform));
		}
		else
		{
			StartCoroutine(CardInAnimation(delay,animationDuration,m_LeftCard,LeftCard_Pos));
			StartCoroutine(CardInAnimation(delay,animationDuration,m_RightCard,RightCard_Pos));
			StartCoroutine(drawObjectOnCard(delay));
			// With 3.7 - 0.5 plus the coroutine's own 0.5 s wait, the count label updates at 3.7
			// s, as the new cards start to rise.
			StartCoroutine(updateProgressSlider(delay-0.5f));
			
			delay +=animationDuration;
			StartCoroutine(OparatorsInButtonAnimation(delay,0.2f));
		}
    }
       
    /// <summary>
    /// The delay keeps the old question current until the flip has shown its operands.
    /// </summary>
    IEnumerator GetNextQustion(float delay)
    {
    	yield return new WaitForSeconds(delay);
    		currentQuestion = arrQusetion[iQusIndex];
    }
    
    
  	/// <summary>
  	/// Shows the remaining lives as icons Lives1 to Lives3, spaced 50 units apart; a missing icon
  	/// is skipped. Icons up to iRemaningLives are made white and put back in the row. The first
  	/// icon past that count drops 500 units and fades over 1 s, and the loop stops there. Example:
  	/// at 1 life, Lives1 stays in place, Lives2 drops and Lives3 is not visited.
  	/// </summary>
  	private void updateLives()
	{
		for(int i=1; i<=3; i++)
		{
			Transform tr = m_LivesContainer.transform.FindChild("Lives"+i);
			if(tr)
			{
				if(i <= iRemaningLives)
				{
					tr.gameObject.GetComponent<UISprite>().color= new Color(1,1,1,1);
					tr.localPosition = new Vector3((i-1)*50,0,tr.localPosition.z);
				}
				else
				{
					
					// Tween components are added on first use, so the icons do not need to carry
					// them.
					TweenPosition posTween = tr.gameObject.GetComponent<TweenPosition>();
					if(!posTween)
						posTween = tr.gameObject.AddComponent<TweenPosition>();
			
					posTween.Reset();
					posTween.delay = 0;
					posTween.duration = 1;
					posTween.from = new Vector3((i-1)*50,0,tr.localPosition.z);
					posTween.method = UITweener.Method.EaseIn;
					posTween.style = UITweener.Style.Once;
					posTween.to =  new Vector3((i-1)*50,-500,tr.localPosition.z);
					posTween.Play(true);
					
					TweenAlpha alphaTween = tr.gameObject.GetComponent<TweenAlpha>();
					if(!alphaTween)
						alphaTween = tr.gameObject.AddComponent<TweenAlpha>();
					
					alphaTween.Reset();
					alphaTween.delay = 0;
					alphaTween.duration = 1;
					alphaTween.from = 1;
					alphaTween.method = UITweener.Method.EaseIn;
					alphaTween.style = UITweener.Style.Once;
					alphaTween.to =  0;
					alphaTween.Play(true);
					break;
				}
				
			}
		}
	}
  		
	/// <summary>
	/// Scores one tap. selectedOparator (0, 1 or 2) is compared with the answer index worked out
	/// from operand1 and operand2; the right button turns green and a wrong pick turns red. A wrong
	/// answer costs a life, records a stat and shakes both cards, while a correct one adds to
	/// fCorrectCount and records a stat. It then shows the results at 0 lives, or otherwise starts
	/// NextQuetionDraw.
	/// </summary>
	void answerCompareOnSelection(int selectedOparator)
    {
		Transform tr2=null;

		isCorrectAnswer =false;
		isTimerUpdate =false;

		Util.Log("currentQuestion.operand1 : "+currentQuestion.operand1);
		Util.Log("currentQuestion.operand2 : "+currentQuestion.operand2);
		int answerIndex = -1;
	   
		// Example: operand1 7 and operand2 4 give 0, the greater-than slot; 3 and 3 give 1; 2 and
		// 9 give 2.
		if(currentQuestion.operand1 > currentQuestion.operand2)
			answerIndex = 0;
		else if(currentQuestion.operand1 == currentQuestion.operand2)
			answerIndex = 1;
		else if(currentQuestion.operand1 < currentQuestion.operand2)
			answerIndex = 2;



		// Displaying the corrct answer and incorrect if any
		for(int i = 0; i < m_ArrOparatorButton.Length; i++)
		{
			// isCorrectAnswer is rewritten on each pass with the same result, so after the loop it
			// holds whether the pick matched. In both branches the button at answerIndex turns
			// green.
			if(selectedOparator == answerIndex)
			{// choose correct answer 0R n0t
				isCorrectAnswer =true;
				if(i == answerIndex)
				{
				     UIImageButton image = m_ArrOparatorButton[i].GetComponentInChildren<UIImageButton>();
					 tr2 = m_ArrOparatorButton[i].transform.FindChild("Button").FindChild("Bg");
					if(i == 0)
					{
						image.normalSprite = "GreaterThanGreen_Up";
						image.hoverSprite = "GreaterThanGreen_Up";
						image.pressedSprite = "GreaterThanGreen_Up";
					
						tr2.gameObject.GetComponent<UISprite>().spriteName ="GreaterThanGreen_Up";
					}
					else if(i == 1)
					{
						image.normalSprite = "EqualToGreen_Up";
						image.hoverSprite = "EqualToGreen_Up";
						image.pressedSprite = "EqualToGreen_Up";
					
					tr2.gameObject.GetComponent<UISprite>().spriteName ="EqualToGreen_Up";
					}
					else if(i == 2)
					{
						image.normalSprite = "LessThanGreen_Up";
						image.hoverSprite = "LessThanGreen_Up";
						image.pressedSprite = "LessThanGreen_Up";
					
						tr2.gameObject.GetComponent<UISprite>().spriteName ="LessThanGreen_Up";
					}
				}
			}
			else
			{
				isCorrectAnswer=false;
				if(i == answerIndex)
				{
					UIImageButton image = m_ArrOparatorButton[i].GetComponentInChildren<UIImageButton>();
					tr2 = m_ArrOparatorButton[i].transform.FindChild("Button").FindChild("Bg");
					if(i == 0)
					{
						image.normalSprite = "GreaterThanGreen_Up";
						image.hoverSprite = "GreaterThanGreen_Up";
						image.pressedSprite = "GreaterThanGreen_Up";
					
						tr2.gameObject.GetComponent<UISprite>().spriteName ="GreaterThanGreen_Up";
					}
					else if(i == 1)
					{
						image.normalSprite = "EqualToGreen_Up";
						image.hoverSprite = "EqualToGreen_Up";
						image.pressedSprite = "EqualToGreen_Up";
					
					    tr2.gameObject.GetComponent<UISprite>().spriteName ="EqualToGreen_Up";
					}
					else if(i == 2)
					{
						image.normalSprite = "LessThanGreen_Up";
						image.hoverSprite = "LessThanGreen_Up";
						image.pressedSprite = "LessThanGreen_Up";
					
					tr2.gameObject.GetComponent<UISprite>().spriteName ="LessThanGreen_Up";
					}
				}
				else if(selectedOparator == i && selectedOparator != -1)
				{
					// Reached only for a wrong pick: the chosen button, which is not the answer,
					// turns red.
					UIImageButton image = m_ArrOparatorButton[i].GetComponentInChildren<UIImageButton>();
					tr2 = m_ArrOparatorButton[i].transform.FindChild("Button").FindChild("Bg");
					if(i == 0)
					{
						image.normalSprite = "GreaterThanRed_Up";
						image.hoverSprite = "GreaterThanRed_Up";
						image.pressedSprite = "GreaterThanRed_Up";
					
					tr2.gameObject.GetComponent<UISprite>().spriteName ="GreaterThanRed_Up";
					}
					else if(i == 1)
					{
						image.normalSprite = "EqualToRed_Up";
						image.hoverSprite = "EqualToRed_Up";
						image.pressedSprite = "EqualToRed_Up";
					
					tr2.gameObject.GetComponent<UISprite>().spriteName ="EqualToRed_Up";
					}
					else if(i == 2)
					{
						image.normalSprite = "LessThanRed_Up";
						image.hoverSprite = "LessThanRed_Up";
						image.pressedSprite = "LessThanRed_Up";
					
					tr2.gameObject.GetComponent<UISprite>().spriteName ="LessThanRed_Up";
					}
				}
			}
		}
		
		if(!isCorrectAnswer)
		{
			isCorrectAnswer =false;
			InCorrectQuestionStats(currentQuestion,0);
			// Lives can reach 0 here; the check after the sprite swaps sends that case to the
			// results screen.
			iRemaningLives-=1;
			updateLives();
		}

		int startRand = UnityEngine.Random.Range(1,5);
		if(isCorrectAnswer)
		{
			fCorrectCount += 1;
			CorrectQuestionStats(currentQuestion,0);
			
			// The hidden Char_Image on each card gets the human sprite now and appears when the
			// flip reveals it. MakePixelPerfect resizes it to that sprite.
			tr2 = m_LeftCard.transform.FindChild("Char_Image");
			if(tr2)
			{
				tr2.gameObject.GetComponent<UISprite>().spriteName ="human";
				tr2.gameObject.GetComponent<UISprite>().MakePixelPerfect();
			}
			
			tr2 = m_RightCard.transform.FindChild("Char_Image");
			if(tr2)
			{
				tr2.gameObject.GetComponent<UISprite>().spriteName ="human";
				tr2.gameObject.GetComponent<UISprite>().MakePixelPerfect();
			}
		}
		else
		{
			tr2 = m_LeftCard.transform.FindChild("Char_Image");
			if(tr2)
			{
				tr2.gameObject.GetComponent<UISprite>().spriteName ="zombie";
				tr2.gameObject.GetComponent<UISprite>().MakePixelPerfect();
			}
			
			tr2 = m_RightCard.transform.FindChild("Char_Image");
			if(tr2)
			{
				tr2.gameObject.GetComponent<UISprite>().spriteName ="zombie";
				tr2.gameObject.GetComponent<UISprite>().MakePixelPerfect();
			}
			
			// The shake takes 0.01 + 0.04 + 0.08 + 0.04 + 0.08 + 0.12 = 0.37 s, so it ends before
			// NextQuetionDraw(0.4) starts the flip at 0.9 s.
			StartCoroutine(CardWrongAnimation(0.01f,0.04f,m_LeftCard));
			StartCoroutine(CardWrongAnimation(0.01f,0.04f,m_RightCard));
		}
		if(iRemaningLives <= 0)
		{
			// Touch stays off until the next reset, so no answer gets in before the results screen
			// shows.
			isTouchEnable=false;
			Util.Log(" fCorrectCount : "+fCorrectCount);
			// NextQuetionDraw is not started on this path, so no further question follows.
			StartCoroutine(showGameOverScreen(0.5f,true,this.transform));
			
		}
		else if(isCorrectAnswer)
		{
			
			// Each sound plays as the cards finish squeezing shut: 0.1 + 1.0 = 1.1 s for a correct
			// answer and 0.4 + 1.0 = 1.4 s for a wrong one. The wrong path starts 0.3 s later to
			// leave room for the shake.
			StartCoroutine(playCorrectSound(1.1f));
			StartCoroutine(NextQuetionDraw(0.1f));
		}
		else
		{
			
			StartCoroutine(playInCorrectSound(1.4f));
			StartCoroutine(NextQuetionDraw(0.4f));
		}
    }
    
    IEnumerator playCorrectSound(float delay)
    {
    	yield return new WaitForSeconds(delay);
    	soundManager.PlayAudio(SoundManager.PLAY_LIST.CORRECT_SOUND);
    }
    
    IEnumerator playInCorrectSound(float delay)
    {
    	yield return new WaitForSeconds(delay);
    	soundManager.PlayAudio(SoundManager.PLAY_LIST.COUNTYARD_WRONG_SOUND);
    }
	
	
	
    /// <summary>
    /// Freezes time and puts the results prefab, loaded from Resources, under TrParent. Report mode
    /// passes the whole correct count; otherwise the remaining lives are stored along with the dead
    /// flag.
    /// </summary>
    IEnumerator showGameOverScreen(float delay ,bool isDead, Transform TrParent )
    {
    	yield return new WaitForSeconds(delay);
    	// A timeScale of 0 holds every pending WaitForSeconds until ResetLevel, resume or the
    	// level button sets it back to 1. isGameOver stops Escape from opening the pause screen on
    	// top of the results.
    	Time.timeScale=0;
    	isGameOver = true;
    	GameObject clone = (GameObject)Instantiate(Resources.Load("Prefabs/ComperLevelCompleteContainer"));
		clone.transform.parent =TrParent;
		clone.transform.localPosition = new Vector3(0,35f,-4f);
		clone.transform.localScale=new Vector3(1,1,1);		
		if(LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT"))
		{
			clone.GetComponent<ComperLevelCompleteManager>().initAndShowLevelCompleteScreenForRePlay(isDead,  (int) fCorrectCount);				
		}
		else
		{
			clone.GetComponent<ComperLevelCompleteManager>().storeLevelStats(isDead, iRemaningLives);
		}		
		clone.GetComponent<ComperLevelCompleteManager>().PurchaseAlertViewContainer = m_PurchaseAlertViewContainer;
    }
    
    
    
    
    /// <summary>
    /// Builds the items on both cards for currentQuestion. The left card shows its parts as number
    /// labels, as food sprites in m_LeftObjectGrid, or both, joined by "+" or "-" labels chosen
    /// from operatorType; the right card shows only its first part. Labels are named left0, left1
    /// and so on, and grid items left0 up to the part's value, which is how RemoveGridObject finds
    /// them again. Grid shifts start from the grid's current position, so the grid must be back at
    /// the origin first.
    /// </summary>
    IEnumerator drawObjectOnCard(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// Random.Range with int arguments excludes the upper bound, so this picks food_1, food_2
		// or food_3 for every left item.
		int iRandomObjectIndex = UnityEngine.Random.Range(1,4);
		bool isLeftOnlyPictorial = false;
		bool isLeftOnlyNumerical = false;
		
		float objW=60;
		float objH=60;
		float cellW=100;
		float cellH=70;
	
		// The two flags become true when any part is pictorial or numerical. iPictorialObj keeps
		// the value of the last pictorial part.
		int iPictorialObj = 0;
		for(int k=0; k<currentQuestion.arrLeftEquationPart.Count; k++)
		{
			if(currentQuestion.arrLeftEquationPart[k].isPictorial)
			{
				isLeftOnlyPictorial = true;
				iPictorialObj = currentQuestion.arrLeftEquationPart[k].iValue;
			}
			else if(currentQuestion.arrLeftEquationPart[k].isNumerical)
				isLeftOnlyNumerical = true;
		}
		
		int i=0;
		float gridPosX = 0;
		float gridPosY = 0;
	
		int iMaxOperand =currentQuestion.arrLeftEquationPart.Count;
		
		float yPos=0;
		
		int iIndexValues = 0;
		bool isFristDrawNumerical=false;
		bool isFristDrawPictorial=false;
		float elementCount = currentQuestion.arrLeftEquationPart.Count;
		// On number-only cards the label column is centred. n parts make 2n-1 labels spaced 60
		// apart, so the column starts at (n-1)*60. Example: 2 parts start at 60, placing the first
		// number at 60, the operator at 0 and the second number at -60.
		if(isLeftOnlyNumerical && !isLeftOnlyPictorial)
			yPos = elementCount == 1 ? 0 : (elementCount + (elementCount-2))*0.5f*objH;
		else if(isLeftOnlyNumerical || !isLeftOnlyPictorial)
		{
			// Mixed cards start at 60, plus 30 for each extra row of two items. 5 items need
			// ceil(5/2) = 3 rows, so yPos is 60 + 60 = 120; the integer division runs before the
			// result is stored as a float.
			float fMaxRow = iPictorialObj/2 + iPictorialObj%2;
			yPos = objH +30*(fMaxRow-1);
		}
		
		for(int j=0; j < currentQuestion.arrLeftEquationPart.Count; j++)
		{
			// For a number-only card, each part gets its value label, then an operator label 60
			// lower unless it is the last part.
			if(isLeftOnlyNumerical && !isLeftOnlyPictorial)
			{
				Transform tr = Instantiate(pfb_NumericalLabel.transform)as Transform;
				tr.name ="left"+iIndexValues++;
				tr.transform.parent =m_LeftCard.transform;
				tr.localPosition = new Vector3(0, yPos , -1*1);
				tr.localScale = new Vector3(objW,objH,objH);
				tr.gameObject.GetComponent<UILabel>().text = ""+currentQuestion.arrLeftEquationPart[j].iValue;
				if(j < iMaxOperand-1)
				{
					yPos -= objH;
					Transform tr2 = Instantiate(pfb_NumericalLabel.transform)as Transform;
					tr2.name ="left"+iIndexValues++;
					tr2.transform.parent =m_LeftCard.transform;
					tr2.localPosition = new Vector3(0, yPos , -1*1);
					tr2.localScale = new Vector3(objW,objH,objH);
					tr2.gameObject.GetComponent<UILabel>().text =currentQuestion.operatorType == (int)e_OperatorType.PLUS ?  "+" : "-";
				}
				
				yPos -= objH;
			}
			else if(!isLeftOnlyNumerical && isLeftOnlyPictorial)
			{
				// Picture-only card: after this loop, i holds the item count, which drives the
				// grid shift below.
				for( i=0; i<currentQuestion.arrLeftEquationPart[j].iValue; i++)
				{
					Transform tr = Instantiate(m_Object.transform)as Transform;
					tr.name ="left"+i;
					tr.transform.parent =m_LeftObjectGrid.transform;
					tr.localPosition = new Vector3(0, 0 , 0);
					tr.localScale = new Vector3(objW,objH,0);
					tr.GetComponent<UISprite>().spriteName ="food_"+iRandomObjectIndex;
				}
			
				m_LeftObjectGrid.GetComponent<UIGrid>().repositionNow= true;
				gridPosX = m_LeftObjectGrid.transform.localPosition.x;
				 // With more than one item, the grid moves left by half a cell (50) and up by 35
				 // for each row past the first. 5 items give 3 rows, so x changes by -50 and y by
				 // +70.
				 gridPosX -= i >1 ? cellW *0.5f : 0;
				
				float  row = (i)/2 + (i)%2;
				 gridPosY = m_LeftObjectGrid.transform.localPosition.y;
				gridPosY += (row-1) * cellH * 0.5f;
				
				m_LeftObjectGrid.transform.localPosition = new Vector3(gridPosX,gridPosY,m_LeftObjectGrid.transform.localPosition.z);
			}
			else if(currentQuestion.arrLeftEquationPart[j].isNumerical)
			{
				// Records that a number was drawn before any picture. A later picture part then
				// keeps yPos and shifts the grid down instead of flipping yPos.
				if(!isFristDrawPictorial)
					isFristDrawNumerical=true;
					
				Transform tr = Instantiate(pfb_NumericalLabel.transform)as Transform;
				tr.name ="left"+iIndexValues++;
				tr.transform.parent =m_LeftCard.transform;
				tr.localPosition = new Vector3(0, yPos , -1*1);
				tr.localScale = new Vector3(objW,objH,objH);
				tr.gameObject.GetComponent<UILabel>().text = ""+currentQuestion.arrLeftEquationPart[j].iValue;
				if(j < iMaxOperand-1)
				{
					yPos -= objH;
					Transform tr2 = Instantiate(pfb_NumericalLabel.transform)as Transform;
					tr2.name ="left"+iIndexValues++;
					tr2.transform.parent =m_LeftCard.transform;
					tr2.localPosition = new Vector3(0, yPos , -1*1);
					tr2.localScale = new Vector3(objW,objH,objH);
					tr2.gameObject.GetComponent<UILabel>().text =currentQuestion.operatorType == (int)e_OperatorType.PLUS ?  "+" : "-";
				}
				yPos -= objH;
				
			}
			else
			{
				// A picture part drawn first moves yPos to the mirror point below: with yPos 120,
				// -(120 - 60) gives -60, which is where its operator label goes.
				if(!isFristDrawNumerical)
				{
					isFristDrawPictorial=true;
					yPos = -(yPos-objH);
				}
					
				
				for( i=0; i<currentQuestion.arrLeftEquationPart[j].iValue; i++)
				{
					Transform tr = Instantiate(m_Object.transform)as Transform;
					tr.name ="left"+i;
					tr.transform.parent =m_LeftObjectGrid.transform;
					tr.localPosition = new Vector3(0, 0 , 0);
					tr.localScale = new Vector3(objW,objH,0);
					tr.GetComponent<UISprite>().spriteName ="food_"+iRandomObjectIndex;
				}
			
				m_LeftObjectGrid.GetComponent<UIGrid>().repositionNow= true;
				gridPosX = m_LeftObjectGrid.transform.localPosition.x;
				 gridPosX -= i >1 ? cellW *0.5f : 0;
				
				float  row = (i)/2 + (i)%2;
				 gridPosY = m_LeftObjectGrid.transform.localPosition.y;
				// Example for 5 items (3 rows): after a number the grid moves by -70 + 60 = -10,
				// while with the pictures first it moves by 70 + 60 = 130.
				if(isFristDrawNumerical)
					gridPosY += -(cellH) +(30*(row-1));
				else
					gridPosY += ((cellH) + 30*(row-1));

				
				m_LeftObjectGrid.transform.localPosition = new Vector3(gridPosX,gridPosY,m_LeftObjectGrid.transform.localPosition.z);
				
				// The operator label goes under the pictures only when another part follows.
				if(j < iMaxOperand-1)
				{
					Transform tr2 = Instantiate(pfb_NumericalLabel.transform)as Transform;
					tr2.name ="left"+iIndexValues++;
					tr2.transform.parent =m_LeftCard.transform;
					tr2.localPosition = new Vector3(0, yPos , -1*1);
					tr2.localScale = new Vector3(objW,objH,objH);
					tr2.gameObject.GetComponent<UILabel>().text =currentQuestion.operatorType == (int)e_OperatorType.PLUS ?  "+" : "-";
					yPos -= objH;
			
				}
			}
		}
		// A new random pick, so the right items may use a different food sprite from the left
		// ones.
		iRandomObjectIndex = UnityEngine.Random.Range(1,4);
		
		// Needs at least one right part; any further right parts are not drawn.
		if(currentQuestion.arrRightEquationPart[0].isNumerical)
		{
				Transform tr = Instantiate(pfb_NumericalLabel.transform)as Transform;
				tr.name ="right"+0;
				tr.transform.parent  =m_RightCard.transform;
				tr.localPosition = new Vector3(0, 0 , -1*1);
				// Drawn slightly smaller, 55 instead of 60, at the card centre.
				tr.localScale = new Vector3(objW - 5 ,objH - 5,55);
				tr.gameObject.GetComponent<UILabel>().text = ""+currentQuestion.arrRightEquationPart[0].iValue;
			
		}
		else
		{
		
			// Uses the same grid shift as a picture-only left card: items move left by 50 when
			// there is more than one, and up by 35 for each extra row.
			for( i=0; i<currentQuestion.arrRightEquationPart[0].iValue; i++)
			{
				Transform tr = Instantiate(m_Object.transform)as Transform;
				tr.name ="right"+i;
				tr.transform.parent =m_RightObjectGrid.transform;
				tr.localPosition = new Vector3(0, 0 , 0);
				tr.localScale = new Vector3(objW,objH,0);
				tr.GetComponent<UISprite>().spriteName ="food_"+iRandomObjectIndex;
			}
		
			m_RightObjectGrid.GetComponent<UIGrid>().repositionNow= true;
			gridPosX = m_RightObjectGrid.transform.localPosition.x;
			 gridPosX -= i >1 ? cellW *0.5f : 0;
			
			float  row = (i)/2 + (i)%2;
			 gridPosY = m_RightObjectGrid.transform.localPosition.y;
			gridPosY += (row-1) * cellH * 0.5f;
			
			m_RightObjectGrid.transform.localPosition = new Vector3(gridPosX,gridPosY,m_RightObjectGrid.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Destroys the items drawObjectOnCard made by looking them up by name: grid items 0 to 11 and
	/// card labels 0 to 6 on each side. Items numbered past those ranges are not looked up. A
	/// number-only left card with 4 parts makes 7 labels, left0 to left6, which is the most this
	/// covers.
	/// </summary>
	IEnumerator RemoveGridObject(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		for(int i=0; i<12; i++)
		{
			Transform tr = m_LeftObjectGrid.transform.FindChild("left"+i);
			if(tr)
			{
				Destroy(tr.gameObject);
			}
		}
		for(int i=0; i<7; i++)
		{
			Transform tr = m_LeftCard.transform.FindChild("left"+i);
			if(tr)
			{
				Destroy(tr.gameObject);
			}
		}
		
		m_LeftObjectGrid.GetComponent<UIGrid>().repositionNow = true;
		// The zero position is the base that the next drawObjectOnCard shifts from; without it,
		// the offsets would add up across questions.
		m_LeftObjectGrid.transform.localPosition = new Vector3(0f,0f,m_LeftObjectGrid.transform.localPosition.z);
		
		
		
		for(int i=0; i<12; i++)
		{
			Transform tr = m_RightObjectGrid.transform.FindChild("right"+i);
			if(tr)
			{
				Destroy(tr.gameObject);
			}
		}
		
		for(int i=0; i<7; i++)
		{
			Transform tr = m_RightCard.transform.FindChild("right"+i);
			if(tr)
			{
				Destroy(tr.gameObject);
			}
		}
		
		m_RightObjectGrid.GetComponent<UIGrid>().repositionNow = true;
		m_RightObjectGrid.transform.localPosition = new Vector3(0f,0f,m_RightObjectGrid.transform.localPosition.z);
	}
	
	/// <summary>
	/// A zero-length tween to zero scale, so all operator buttons vanish at once.
	/// </summary>
	IEnumerator initButtonScale(float delay)
	{
		yield return new WaitForSeconds(delay);
		for(int i=0; i<m_ArrOparatorButton.Length; i++)
		{
			TweenScale scl;

			scl = m_ArrOparatorButton[i].GetComponent<TweenScale>();
			scl.Reset();
			scl.delay = 0;
			scl.duration = 0f;
			scl.from = new Vector3 (0f,0f,0f);
			scl.method = UITweener.Method.Linear;
			scl.style = UITweener.Style.Once;
			scl.to =new Vector3 (0f,0f,0f);
			scl.Play(true);
		}
	}
	/// <summary>
	/// The colliders turn off before the wait, so no further tap gets through while the answer
	/// plays out; OparatorsInButtonAnimation turns them back on. After the delay, each of the three
	/// buttons shrinks to zero while turning to -270 degrees.
	/// </summary>
	IEnumerator OparatorsOutButtonAnimation(float delay, float duration)
	{
		m_ArrOparatorButton[0].GetComponentInChildren<BoxCollider>().enabled = false;
		m_ArrOparatorButton[1].GetComponentInChildren<BoxCollider>().enabled = false;
		m_ArrOparatorButton[2].GetComponentInChildren<BoxCollider>().enabled = false;
		
		yield return new WaitForSeconds(delay);
		
		Vector3 fromScale = new Vector3(1,1,1);
		Vector3 toScale = new Vector3(0,0,0);
		
		Vector3 fromRotation = new Vector3(0f,0f,0f);
		Vector3 toRotation = new Vector3(0f,0f,-270f);
		
		TweenScale scl;
		TweenRotation rot;
		
		scl = m_ArrOparatorButton[0].GetComponent<TweenScale>();
		scl.Reset();
		scl.delay = 0;
		scl.duration = duration;
		scl.from = fromScale;
		scl.method = UITweener.Method.Linear;
		scl.style = UITweener.Style.Once;
		scl.to =toScale;
		scl.Play(true);
		
		rot = m_ArrOparatorButton[0].GetComponent<TweenRotation>();
		rot.Reset();
		rot.delay = 0;
		rot.duration = duration;
		rot.from = fromRotation;
		rot.method = UITweener.Method.Linear;
		rot.style = UITweener.Style.Once;
		rot.to =toRotation;
		rot.Play(true);
		
		
		
		scl = m_ArrOparatorButton[1].GetComponent<TweenScale>();
		scl.Reset();
		scl.delay = 0;
		scl.duration = duration;
		scl.from = fromScale;
		scl.method = UITweener.Method.Linear;
		scl.style = UITweener.Style.Once;
		scl.to =toScale;
		scl.Play(true);
		
		rot = m_ArrOparatorButton[1].GetComponent<TweenRotation>();
		rot.Reset();
		rot.delay = 0;
		rot.duration = duration;
		rot.from = fromRotation;
		rot.method = UITweener.Method.Linear;
		rot.style = UITweener.Style.Once;
		rot.to =toRotation;
		rot.Play(true);
		
		scl = m_ArrOparatorButton[2].GetComponent<TweenScale>();
		scl.Reset();
		scl.delay = 0;
		scl.duration = duration;
		scl.from = fromScale;
		scl.method = UITweener.Method.Linear;
		scl.style = UITweener.Style.Once;
		scl.to =toScale;
		scl.Play(true);
		
		rot = m_ArrOparatorButton[2].GetComponent<TweenRotation>();
		rot.Reset();
		rot.delay = 0;
		rot.duration = duration;
		rot.from = fromRotation;
		rot.method = UITweener.Method.Linear;
		rot.style = UITweener.Style.Once;
		rot.to =toRotation;
		rot.Play(true);
	}
	/// <summary>
	/// Re-enables answering after delay. Each button is set to zero scale and its sprites go back
	/// to the plain Up and Down set, which clears the green and red marks from the last answer.
	/// After a short wait, each button grows from 0 to 1 while turning from -270 back to 0 degrees,
	/// and the colliders come back on.
	/// </summary>
	IEnumerator OparatorsInButtonAnimation(float delay, float duration)
	{
		yield return new WaitForSeconds(delay);
		isTouchEnable = true;
		for(int i=0; i<m_ArrOparatorButton.Length; i++)
		{
			m_ArrOparatorButton[i].transform.localScale= new Vector3(0f,0f,0f);
			
			Transform tr = null ;
			UIImageButton image = m_ArrOparatorButton[i].GetComponentInChildren<UIImageButton>();
			tr = m_ArrOparatorButton[i].transform.FindChild("Button").FindChild("Bg");
			if(i == 0)
			{
				image.normalSprite = "GreaterThan_Up";
				image.hoverSprite = "GreaterThan_Up";
				image.pressedSprite = "GreaterThan_Down";
					
				tr.gameObject.GetComponent<UISprite>().spriteName ="GreaterThan_Up";
			}
			else if(i == 1)
			{
				image.normalSprite = "EqualTo_Up";
				image.hoverSprite = "EqualTo_Up";
				image.pressedSprite = "EqualTo_Down";
					
				tr.gameObject.GetComponent<UISprite>().spriteName ="EqualTo_Up";
			}
			else if(i == 2)
			{
				image.normalSprite = "LessThan_Up";
				image.hoverSprite = "LessThan_Up";
				image.pressedSprite = "LessThan_Down";
					
				tr.gameObject.GetComponent<UISprite>().spriteName ="LessThan_Up";
			}
			
			
		}
		yield return new WaitForSeconds(0.01f);
		Vector3 fromScale = new Vector3(0,0,0);
		Vector3 toScale = new Vector3(1,1,1);
		
		Vector3 fromRotation = new Vector3(0f,0f,-270f);
		Vector3 toRotation = new Vector3(0f,0f,0f);
		
		TweenScale scl;
		TweenRotation rot;
		
		scl = m_ArrOparatorButton[0].GetComponent<TweenScale>();
		scl.Reset();
		scl.delay = 0;
		scl.duration = duration;
		scl.from = fromScale;
		scl.method = UITweener.Method.Linear;
		scl.style = UITweener.Style.Once;
		scl.to =toScale;
		scl.Play(true);
		
		rot = m_ArrOparatorButton[0].GetComponent<TweenRotation>();
		rot.Reset();
		rot.delay = 0;
		rot.duration = duration;
		rot.from = fromRotation;
		rot.method = UITweener.Method.Linear;
		rot.style = UITweener.Style.Once;
		rot.to =toRotation;
		rot.Play(true);
		
		
		
		scl = m_ArrOparatorButton[1].GetComponent<TweenScale>();
		scl.Reset();
		scl.delay = 0;
		scl.duration = duration;
		scl.from = fromScale;
		scl.method = UITweener.Method.Linear;
		scl.style = UITweener.Style.Once;
		scl.to =toScale;
		scl.Play(true);
		
		rot = m_ArrOparatorButton[1].GetComponent<TweenRotation>();
		rot.Reset();
		rot.delay = 0;
		rot.duration = duration;
		rot.from = fromRotation;
		rot.method = UITweener.Method.Linear;
		rot.style = UITweener.Style.Once;
		rot.to =toRotation;
		rot.Play(true);
		
		
		scl = m_ArrOparatorButton[2].GetComponent<TweenScale>();
		scl.Reset();
		scl.delay = 0;
		scl.duration = duration;
		scl.from = fromScale;
		scl.method = UITweener.Method.Linear;
		scl.style = UITweener.Style.Once;
		scl.to =toScale;
		scl.Play(true);
		
		rot = m_ArrOparatorButton[2].GetComponent<TweenRotation>();
		rot.Reset();
		rot.delay = 0;
		rot.duration = duration;
		rot.from = fromRotation;
		rot.method = UITweener.Method.Linear;
		rot.style = UITweener.Style.Once;
		rot.to =toRotation;
		rot.Play(true);
		
		m_ArrOparatorButton[0].GetComponentInChildren<BoxCollider>().enabled = true;
		m_ArrOparatorButton[1].GetComponentInChildren<BoxCollider>().enabled = true;
		m_ArrOparatorButton[2].GetComponentInChildren<BoxCollider>().enabled = true;
	}
	/// <summary>
	/// Parks both cards 1100 units below, at their current x, and activates them; CardInAnimation
	/// starts from the same height.
	/// </summary>
	IEnumerator CardInit(float delay)
	{
		yield return new WaitForSeconds(delay);
		m_LeftCard.transform.localPosition = new Vector3(m_LeftCard.transform.localPosition.x,-1100,m_LeftCard.transform.localPosition.z);
		m_RightCard.transform.localPosition = new Vector3(m_RightCard.transform.localPosition.x,-1100,m_RightCard.transform.localPosition.z);
		m_LeftCard.SetActive(true);
		m_RightCard.SetActive(true);
	}
	/// <summary>
	/// Brings a card up from y -1100 to 0 at x cardPos over duration. First it clears the card's
	/// state from the last question: the scale goes back to CardScaleFactor instantly after the
	/// fly-out shrank it, Char_Image is hidden at full alpha, Card_BG returns to card_empty and the
	/// CorrectAnswer label is hidden.
	/// </summary>
	IEnumerator CardInAnimation(float delay,float duration, GameObject card, float cardPos)
    {
		yield return new WaitForSeconds(delay);
		TweenScale scl =card.GetComponent<TweenScale>();
		scl.Reset();
		scl.delay = 0;
		scl.duration = 0f;
		scl.from = new Vector3(CardScaleFactor,CardScaleFactor,CardScaleFactor);
		scl.method = UITweener.Method.EaseIn;
		scl.style = UITweener.Style.Once;
		scl.to =new Vector3(CardScaleFactor,CardScaleFactor,CardScaleFactor);
		scl.Play(true);
		
		Transform tr = card.transform.FindChild("Char_Image");
		
		if(tr)
		{
			tr.gameObject.SetActive(false);
			TweenAlpha alpha = tr.gameObject.GetComponent<TweenAlpha>();
			alpha.Reset();
			alpha.delay = 0;
			alpha.duration = 0f;
			alpha.from = 1;
			alpha.method = UITweener.Method.EaseIn;
			alpha.style = UITweener.Style.Once;
			alpha.to =1;
			alpha.Play(true);
		}
		
		tr = card.transform.FindChild("Card_BG");
		
		if(tr)
		{
			tr.gameObject.GetComponent<UISprite>().spriteName="card_empty";
			TweenAlpha alpha = tr.gameObject.GetComponent<TweenAlpha>();
			alpha.Reset();
			alpha.delay = 0;
			alpha.duration = 0f;
			alpha.from = 1;
			alpha.method = UITweener.Method.EaseIn;
			alpha.style = UITweener.Style.Once;
			alpha.to =1;
			alpha.Play(true);
		}
		
		tr = card.transform.FindChild("CorrectAnswer");
		
		if(tr)
		{
			tr.gameObject.SetActive(false);
		}
		
		// x comes from the stored cardPos rather than the current x, because the fly-out left the
		// card at a counter.
		Vector3 fromPosition = new Vector3(cardPos,-1100,card.transform.localPosition.z);
		Vector3 toPosition = new Vector3(cardPos,0,card.transform.localPosition.z);

		TweenPosition pos;
		
		pos = card.GetComponent<TweenPosition>();
		pos.Reset();
		pos.delay = 0;
		pos.duration = duration;
		pos.from = fromPosition;
		pos.method = UITweener.Method.EaseIn;
		pos.style = UITweener.Style.Once;
		pos.to =toPosition;
		pos.Play(true);
	}
	/// <summary>
	/// Flies a card to the score counter in toTr while shrinking it to zero over duration. The
	/// target adds the local offsets of toTr, its parent and its first UILabel child, plus fShiftBy
	/// in x. In y it drops 100, less an aspect correction: on 16:9 that is -100 + 100*0.444*0.8,
	/// about -64.
	/// </summary>
	IEnumerator CardOutAnimation(float delay,float duration, GameObject card, Transform toTr,float fShiftBy)
	{
		yield return new WaitForSeconds(delay);
		
		Vector3 fromPosition = card.transform.localPosition;
		UILabel lbl =toTr.gameObject.GetComponentInChildren<UILabel>();
		Vector3 toPosition = new Vector3(toTr.localPosition.x+toTr.parent.localPosition.x + lbl.transform.localPosition.x +fShiftBy,toTr.localPosition.y+toTr.parent.localPosition.y+lbl.transform.localPosition.y-100+(100*diff*0.8f),card.transform.localPosition.z);

		TweenPosition pos;
		
		pos = card.GetComponent<TweenPosition>();
		pos.Reset();
		pos.delay = 0;
		pos.duration = duration;
		pos.from = fromPosition;
		pos.method = UITweener.Method.EaseIn;
		pos.style = UITweener.Style.Once;
		pos.to =toPosition;
		pos.Play(true);
		
		TweenScale scl =card.GetComponent<TweenScale>();
		scl.Reset();
		scl.delay = 0;
		scl.duration = duration;
		scl.from = new Vector3(CardScaleFactor,CardScaleFactor,CardScaleFactor);
		scl.method = UITweener.Method.EaseIn;
		scl.style = UITweener.Style.Once;
		scl.to =new Vector3(0,0,0);
		scl.Play(true);
	}
	/// <summary>
	/// Shakes a card sideways by offsets of -8, +16, -16, +16 and -8 in turn, each tweened over
	/// duration with waits of one or two durations in between, then a wait of three durations. The
	/// start position is saved first and set again at the end, so the card finishes exactly where
	/// it began.
	/// </summary>
	IEnumerator CardWrongAnimation(float delay,float duration, GameObject card)
	{
		yield return new WaitForSeconds(delay);
		
		float moveDistance =8f;
		 
		Vector3 cardPos = card.transform.localPosition;
		Vector3 fromPosition = card.transform.localPosition;
		Vector3 toPosition = new Vector3(card.transform.localPosition.x - moveDistance,card.transform.localPosition.y,card.transform.localPosition.z);
		
		TweenPosition pos;
		
		pos = card.GetComponent<TweenPosition>();
		pos.Reset();
		pos.delay = 0;
		pos.duration = duration;
		pos.from = fromPosition;
		pos.method = UITweener.Method.EaseIn;
		pos.style = UITweener.Style.Once;
		pos.to =toPosition;
		pos.Play(true);
		
		yield return new WaitForSeconds(duration);
		
		fromPosition = card.transform.localPosition;
		toPosition = new Vector3(card.transform.localPosition.x + moveDistance*2,card.transform.localPosition.y,card.transform.localPosition.z);
		
		pos = card.GetComponent<TweenPosition>();
		pos.Reset();
		pos.delay = 0;
		pos.duration = duration;
		pos.from = fromPosition;
		pos.method = UITweener.Method.EaseIn;
		pos.style = UITweener.Style.Once;
		pos.to =toPosition;
		pos.Play(true);
		
		yield return new WaitForSeconds(duration*2);
		
		fromPosition = card.transform.localPosition;
		toPosition = new Vector3(card.transform.localPosition.x - moveDistance*2,card.transform.localPosition.y,card.transform.localPosition.z);
		
		pos = card.GetComponent<TweenPosition>();
		pos.Reset();
		pos.delay = 0;
		pos.duration = duration;
		pos.from = fromPosition;
		pos.method = UITweener.Method.EaseIn;
		pos.style = UITweener.Style.Once;
		pos.to =toPosition;
		pos.Play(true);
		
		yield return new WaitForSeconds(duration);
		
		fromPosition = card.transform.localPosition;
		toPosition = new Vector3(card.transform.localPosition.x + moveDistance*2,card.transform.localPosition.y,card.transform.localPosition.z);
		
		pos = card.GetComponent<TweenPosition>();
		pos.Reset();
		pos.delay = 0;
		pos.duration = duration;
		pos.from = fromPosition;
		pos.method = UITweener.Method.EaseIn;
		pos.style = UITweener.Style.Once;
		pos.to =toPosition;
		pos.Play(true);
		
		yield return new WaitForSeconds(duration*2);
		
		fromPosition = card.transform.localPosition;
		toPosition = new Vector3(card.transform.localPosition.x - moveDistance,card.transform.localPosition.y,card.transform.localPosition.z);
		
		pos = card.GetComponent<TweenPosition>();
		pos.Reset();
		pos.delay = 0;
		pos.duration = duration;
		pos.from = fromPosition;
		pos.method = UITweener.Method.EaseIn;
		pos.style = UITweener.Style.Once;
		pos.to =toPosition;
		pos.Play(true);
		
		yield return new WaitForSeconds(duration*3);
		
		card.transform.localPosition = cardPos;
	}
	/// <summary>
	/// Closes a card by squeezing its width to zero. While the card is edge-on, it shows
	/// Char_Image, sets Card_BG to card_human or card_zombie according to isCorrectAnswer, and
	/// fills the CorrectAnswer labels. Both cards' labels are set on each call: the left card gets
	/// operand1 and the right card gets operand2.
	/// </summary>
	IEnumerator CardFlipInAnimation(float delay,float duration, GameObject card)
	{
		yield return new WaitForSeconds(delay);

		Vector3 fromScale = card.transform.localScale;
		Vector3 toScale = new Vector3(0,card.transform.localScale.y,card.transform.localScale.z);
		
		TweenScale scl =card.GetComponent<TweenScale>();
		scl.Reset();
		scl.delay = 0;
		scl.duration = duration;
		scl.from = fromScale;
		scl.method = UITweener.Method.Linear;
		scl.style = UITweener.Style.Once;
		scl.to =toScale;
		scl.Play(true);
		
		yield return new WaitForSeconds(duration);
		
		Transform tr = card.transform.FindChild("Char_Image");
		
		if(tr)
		{
			tr.gameObject.SetActive(true);
		}
		
		// isCorrectAnswer still holds the result of the last tap; no new tap can change it before
		// this point, because touch stays off until the buttons return.
		if(isCorrectAnswer)
		{
			tr = card.transform.FindChild("Card_BG");
		
			if(tr)
			{
				tr.gameObject.GetComponent<UISprite>().spriteName="card_human";
			}
		}
		else
		{
			tr = card.transform.FindChild("Card_BG");
		
			if(tr)
			{
				tr.gameObject.GetComponent<UISprite>().spriteName="card_zombie";
			}
		}
				
		// currentQuestion is still the answered question here; GetNextQustion replaces it about 1
		// s later.
		tr = m_LeftCard.transform.FindChild("CorrectAnswer");
		
		if(tr)
		{
			tr.gameObject.SetActive(true);
			tr.gameObject.GetComponent<UILabel>().text = ""+currentQuestion.operand1;
		}
		
		
		
		tr = m_RightCard.transform.FindChild("CorrectAnswer");
		
		if(tr)
		{
			tr.gameObject.SetActive(true);
			tr.gameObject.GetComponent<UILabel>().text = ""+currentQuestion.operand2;
		}
	}
	/// <summary>
	/// Opens the width back to CardScaleFactor, the card's resized scale.
	/// </summary>
	IEnumerator CardFlipOutAnimation(float delay,float duration, GameObject card)
	{
		yield return new WaitForSeconds(delay);
		
		Vector3 fromScale = card.transform.localScale;
		// Only x is tweened; y and z keep their current values.
		Vector3 toScale = new Vector3(CardScaleFactor,card.transform.localScale.y,card.transform.localScale.z);
		
		TweenScale scl =card.GetComponent<TweenScale>();
		scl.Reset();
		scl.delay = 0;
		scl.duration = duration;
		scl.from = fromScale;
		scl.method = UITweener.Method.Linear;
		scl.style = UITweener.Style.Once;
		scl.to =toScale;
		scl.Play(true);
	}
	/// <summary>
	/// Pauses by stopping time, which holds every WaitForSeconds-based step of this game until
	/// resume. In report mode the level button's sprite is swapped, and that button then returns to
	/// the report scene.
	/// </summary>
	private void PauseButtonTapped(GameObject go)
    {
   		Time.timeScale = 0;
		isPauseScreenOpen =true;
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
    	m_PauseContainer.SetActive(true);
    	if( LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT") )
    	{
    		m_LevelButton.GetComponentInChildren<UISprite> ().spriteName = "repost_button";
    	}
	}
	 /// <summary>
	 /// Restores time and hides the pause panel; clearing the flag lets Escape pause again.
	 /// </summary>
	 private void ResumeButtonTapped(GameObject go)
	 {
		Time.timeScale = 1;
		
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		m_PauseContainer.SetActive(false);
		isPauseScreenOpen =false;
	}
	
	/// <summary>
	/// Leaves the game. Time goes back to 1 first, because timeScale is global and carries into the
	/// next scene. Report mode returns to the scene named under PLAY_GAME_FROM_REPORT_SCENE_NAME;
	/// otherwise it goes to MiniGameLevelScene.
	/// </summary>
	private void LevelButtonTapped(GameObject go)
	{
		Time.timeScale = 1;
		
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		Settings.get().isPlayNewBgSound=true;
		if( LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT") )
    	{
    		string reportLoadSceneName = LocalStorage.Instance.GetString("PLAY_GAME_FROM_REPORT_SCENE_NAME");
			SceneManager.ChangeScene (reportLoadSceneName, true);
    	}
    	else
    	{
			SceneManager.ChangeScene ("MiniGameLevelScene", true);
		}
	}
	/// <summary>
	/// Each operator handler ignores taps while isTouchEnable is false and clears the flag before
	/// scoring, so a double tap scores once. This one passes 0, equal passes 1 and less passes 2,
	/// matching the order of the button array.
	/// </summary>
	private void GreaterThanButtonTapped(GameObject go)
	{
		if(!isTouchEnable)
		{
			return;
		}
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		
		isTouchEnable =false;
		answerCompareOnSelection(0);
	}
	private void EqualToButtonTapped(GameObject go)
	{
		if(!isTouchEnable)
		{
			return;
		}
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		isTouchEnable =false;
		answerCompareOnSelection(1);
	}
	private void LesserThanButtonTapped(GameObject go)
	{
		if(!isTouchEnable)
		{
			return;
		}
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		isTouchEnable =false;
		answerCompareOnSelection(2);
	}
	
	
  	/// <summary>
  	/// Empties the count label; updateProgressSlider fills it later.
  	/// </summary>
  	private void resetProgressSlider()
	{
		lbl_QusCounts.text ="";
	}
	/// <summary>
	/// Writes "question/total" 0.5 s after delay, for example "3/10" when iQusIndex is 2 and there
	/// are 10 questions. It then plays a 0.5 s alpha tween with both ends at 1, which keeps the
	/// label fully opaque.
	/// </summary>
	IEnumerator updateProgressSlider(float delay)
	{
		yield return new WaitForSeconds(delay);
		TweenAlpha alpha = lbl_QusCounts.gameObject.GetComponent<TweenAlpha>();
		
		yield return new WaitForSeconds(0.5f);
		lbl_QusCounts.text =""+(iQusIndex+1)+"/"+arrQusetion.Count;
		
		yield return new WaitForSeconds(0.1f);
		alpha.Reset();
		alpha.delay = 0;
		alpha.duration = 0.5f;
		alpha.from = 1;
		alpha.method = UITweener.Method.Linear;
		alpha.style = UITweener.Style.Once;
		alpha.to = 1;
		alpha.Play(true);

		
	}
	/// <summary>
	/// The count is read when the coroutine starts, not when it writes, and the "0" prefix lets an
	/// empty label parse as 0: "" becomes "0", and "4" becomes "04", which is 4. The new value
	/// appears delay + 1.0 s later.
	/// </summary>
	IEnumerator IncreaseLabelTextByOne(float delay, UILabel lbl)
	{
		int count = int.Parse("0"+lbl.text);
		yield return new WaitForSeconds(delay+0.5f);
		
		yield return new WaitForSeconds(0.5f);
		lbl.text =""+(count+1);
		
		yield return new WaitForSeconds(0.1f);
	}
	/// <summary>
	/// Sets the Foreground width to the correct share of the Background width, minus 20 when the
	/// result is above zero. Example: 3 of 10 correct on a 400-wide background gives 120, then 100.
	/// </summary>
	IEnumerator ProgressBarScaleAnimation(float delay,float duration)
	{
		yield return new WaitForSeconds(delay);
		Transform trBG = m_ProgressBar.transform.FindChild("Background");
		float trbgW = trBG.localScale.x;
		
		float trFillerW = (fCorrectCount)/arrQusetion.Count * trBG.localScale.x;
		if(trFillerW > 0)
		{
			trFillerW -=20; 
		}
		
		Transform trFiller = m_ProgressBar.transform.FindChild("Foreground");
		GameObject go = trFiller.gameObject;
		
		Vector3 fromScale = trFiller.localScale;
		Vector3 toScale = new Vector3(trFillerW,fromScale.y,fromScale.z);
		yield return new WaitForSeconds(0.1f);
		TweenScale scl =go.GetComponent<TweenScale>();
		scl.Reset();
		scl.delay = 0;
		scl.duration = duration;
		scl.from = fromScale;
		scl.method = UITweener.Method.Linear;
		scl.style = UITweener.Style.Once;
		scl.to =toScale;
		scl.Play(true);
	}
	/// <summary>
	/// Records a correct answer for the question in QuestionStatModel, passing its id, type,
	/// pattern, operands, quiz type, level and difficulty; the second argument is always 0 here.
	/// </summary>
	private void CorrectQuestionStats(MiniGameCompare question, int correctAnswer)
	{
		QuestionStatModel.getInstance().questionStatsForQuestionId(question.questionsId , 0 ,Constants.AnswerStatus.kCorrect ,question.standardIdType,question.patterns,question.operand1,question.operand2,question.quizTypeId,question.levelId,question.difficultyLevel);
	}
	/// <summary>
	/// Sends the same record with the wrong status; answerCompareOnSelection calls it before taking
	/// away the life.
	/// </summary>
	private void InCorrectQuestionStats(MiniGameCompare question, int correctAnswer)
	{	
		QuestionStatModel.getInstance().questionStatsForQuestionId(question.questionsId , 0 ,Constants.AnswerStatus.kWrong,question.standardIdType,question.patterns,question.operand1,question.operand2,question.quizTypeId,question.levelId,question.difficultyLevel);
	}
}
