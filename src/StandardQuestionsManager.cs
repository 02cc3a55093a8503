/*
 * Lists each question of the sub-standard named in LocalStorage as a row showing the question
 * text, correct-out-of-total answers and a tick-mark colour, with each row stretched for the
 * screen's aspect ratio. While building rows, initLevelRow files question ids into four
 * dictionaries, splitting arithmetic from comparison and all questions from those under 80%
 * correct. It also raises the IS_BASIC_OPARATOR and IS_COMPARE_OPARATOR flags, which Start clears
 * first. The replay button later reads those flags and dictionaries to pick a question set and a
 * game scene. Back and Escape return to SubStandardDescScene, and isTouchEnabled lets only the
 * first accepted tap through.
 */
using UnityEngine;
using System.Collections.Generic;

public class StandardQuestionsManager : MonoBehaviour {
	
	//Child Game Objects
	public UIFont    m_Cartoonist_kooky1;	
	public GameObject m_InGameBG;
	public GameObject m_LevelGridContaimer;	
	public GameObject m_Level_Row;	

	public GameObject m_BackButton;	
	public UILabel   m_lblStandardTitle;
	public UILabel   m_lblDescription;	
	public UIFont    m_Font;	
	public GameObject m_SoundManager;
	public GameObject m_VerticalScrollBar;
	public GameObject m_RePlayButton;
	public GameObject m_CharIcon;
	// Sound component
	private SoundManager soundManager;
		
	/// <summary>
	/// Child transforms of the row being built; initLevelRow overwrites them for each row, so
	/// afterwards they refer to the last row.
	/// </summary>
	private Transform lbl_WorldTitle;
	private Transform tr_GrayBar;
	private Transform tr_RedBar;
	private Transform lbl_PercentCorrect;
	
	private Transform tr_Arrow;
	private Transform tr_TickMark;
	
	private Transform Tr_Circle;
	private Transform tr_Filler_Bar;
	private Transform lbl_OutOf;
	
	/// <summary>
	/// Aspect-ratio values from Start; diff is the ratio minus 4:3, about 0.4444 at 16:9, and it
	/// widens each row's gray bar.
	/// </summary>
	private float scrW;
	private float scrH;
	private float factor;
	private float diff;
	
	private Vector3 v3Scale =  Vector3.one;

	private string subStandardId;
	
	// Touch flag
	private bool isTouchEnabled;
	
	// Flag for first draw
	private bool isFristTimeDraw = true;
	
	// For calculate grid
	private int iNumberOfRow = 0;
	
	// Flag for show more or not
	private bool isShowMoreNutton = false;
	
	/*
	 * For Replay
	 * */
	Dictionary<string, int> disAllQuestionId = new Dictionary<string, int>();
 	/// <summary>
 	/// Replay sets for addition, subtraction, multiplication and division questions, keyed by
 	/// lower-cased row name with the question id as value; the InCorrect set holds only rows under
 	/// 80% correct.
 	/// </summary>
 	Dictionary<string, int> disInCorrectQuestionId = new Dictionary<string, int>();
 	
 	/// <summary>
 	/// The same pair for comparison questions, filled only by quiz type 5.
 	/// </summary>
 	Dictionary<string, int> disCompareAllQuestionId = new Dictionary<string, int>();
 	Dictionary<string, int> disCompareInCorrectQuestionId = new Dictionary<string, int>();
 	
 	/// <summary>
 	/// Ends up holding the last row's gray bar scale.
 	/// </summary>
 	Vector3 v3_Arrow = Vector3.one;
 	
	// Use this for initialization
	void Start () {		
		
		//mini game flag is  set so we want to show Write more in next page
		LocalStorage.Instance.SetBool("IS_SHOW_MORE_IN_QUESTION_DETAILS_REPORT", true);
		// Cleared before initLevelRow so that each flag ends true only if a question of that kind
		// is listed.
		LocalStorage.Instance.SetBool("IS_COMPARE_OPARATOR", false);
		LocalStorage.Instance.SetBool("IS_BASIC_OPARATOR", false);
		
		scrW = Screen.width;
		scrH = Screen.height;	
		
		factor = scrW/scrH;
		diff = factor - 1.3333334f;
					
		
		UIEventListener.Get( m_BackButton ).onClick += BackButtonTapped;
		UIEventListener.Get( m_RePlayButton ).onClick += RePlayButtonTapped;
		
		// subStandardId also filters getStandardQuestion, so it is read before initLevelRow runs.
		subStandardId = LocalStorage.Instance.GetString("STANDARD_SUB_STANDARD_ID");
		m_lblStandardTitle.text = subStandardId.ToUpper();
		m_lblDescription.text = LocalStorage.Instance.GetString("STANDARD_SUB_STANDARD_DESCRIPTION");
						
		initLevelRow();
		
		soundManager = m_SoundManager.GetComponent<SoundManager>();
		
		// Integer Range excludes 5, giving one of char_01 to char_04.
		m_CharIcon.GetComponent<UISprite>().spriteName = "char_0" + UnityEngine.Random.Range(1,5);
		
		isTouchEnabled = true;
		Etcetera.HideProgressDialog();
		ReSizeBg();		
	}
	
	// Resize backgorund IG
	void ReSizeBg(){
		
		Vector3 v3Scale = new Vector3();
		
		float x = Screen.width;
		float y = Screen.height;
		float factor = x/y ;
		// Measured from 4:3: at 16:9, diff ≈ 0.4444, so the x scale grows about 49% and the y
		// scale about 2%; z becomes 0.
		float diff = factor - 1.3333334f;
		v3Scale = m_InGameBG.transform.localScale;		
		m_InGameBG.transform.localScale =  new Vector3(v3Scale.x + v3Scale.x * diff * 1.1f, v3Scale.y + v3Scale.y * diff * 0.05f, 0);
		
	}
	// Update is called once per frame
	void Update () 
	{
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// BackButtonTapped ignores its argument, so null is accepted.
			BackButtonTapped(null);
		}
	}
	
	
	// Init level layout
	void initLevelRow()
	{
		 
		List<StandardQuestion> allQuestionFromSubStandardId =  new  List<StandardQuestion>();	

		// Arithmetic questions come first and comparison ones after; the index i feeds the row
		// names.
		allQuestionFromSubStandardId = getStandardQuestion();
		
		
		for (int i = 0; i < allQuestionFromSubStandardId.Count; i++) {
			
			StandardQuestion quizQue = allQuestionFromSubStandardId[i];
						
			// Calculate sub standard percent 
			float itotalQue = quizQue.totalQuestions;		
			float iQuesCorrected = quizQue.correctQuestions;
			
			float fPercnt = 0;
			
			// A question never answered stays at 0% instead of dividing by zero.
			if(itotalQue > 0){
					fPercnt = (iQuesCorrected/itotalQue) * 100f;
			}
		
			
		    // Create a row
			bool isShowMoreButton = LocalStorage.Instance.GetBool("IS_SHOW_MORE_IN_QUESTION_DETAILS_REPORT");
			
			Transform Lvl_Row_Object = GameObject.Instantiate(m_Level_Row.transform) as Transform;
	
			// Scale feedback on press is turned off for every question row.
			Lvl_Row_Object.GetComponent<UIButtonScale>().enabled = false;
			
			// Parented under the grid so that UIGrid places it when repositionNow is set at the
			// end.
			Lvl_Row_Object.transform.parent = m_LevelGridContaimer.transform;
			Lvl_Row_Object.localPosition = new Vector3(0, 0, 0);
			Lvl_Row_Object.localScale =  Vector3.one;
	
			lbl_WorldTitle = Lvl_Row_Object.FindChild("WorldTitle");
			tr_GrayBar = Lvl_Row_Object.FindChild("1GrayBar");
			tr_RedBar = Lvl_Row_Object.FindChild("2RedBar");
			lbl_PercentCorrect = Lvl_Row_Object.FindChild("PercentCorrect");
			
			tr_Arrow = Lvl_Row_Object.FindChild("Arrow");
			tr_TickMark = Lvl_Row_Object.FindChild("TickMark");
			
			Tr_Circle = Lvl_Row_Object.FindChild("Circle_Bg");
			tr_Filler_Bar = Lvl_Row_Object.FindChild("Filler_Bg");
			lbl_OutOf = Lvl_Row_Object.FindChild("OutOf");
			
			tr_TickMark.gameObject.SetActive(true);		
			
			// For create the navigation trail
			v3Scale = tr_GrayBar.transform.localScale;
			// Widens the bar by diff × 0.745 of its width: a 1000-wide bar at 16:9 becomes about
			// 1000 + 1000 × 0.4444 × 0.745 ≈ 1331, and at 4:3 it stays 1000.
			tr_GrayBar.transform.localScale = new Vector3(v3Scale.x + v3Scale.x * diff * 0.745f, v3Scale.y, v3Scale.z);
			
			// Create Red bar
			tr_RedBar.localPosition = new Vector3(-(tr_GrayBar.transform.localScale.x * 0.5f), tr_RedBar.localPosition.y, tr_RedBar.localPosition.z);
			
			// World Title
			lbl_WorldTitle.localPosition = new Vector3(-(tr_GrayBar.transform.localScale.x * 0.48f) + tr_TickMark.localScale.x, lbl_WorldTitle.localPosition.y, lbl_WorldTitle.localPosition.z);
			// Arrow
			tr_Arrow.localPosition = new Vector3(tr_GrayBar.transform.localScale.x * 0.48f, tr_Arrow.localPosition.y, tr_Arrow.localPosition.z);
			// Circle
			Tr_Circle.localPosition = new Vector3(tr_Arrow.localPosition.x - 130f, Tr_Circle.localPosition.y, Tr_Circle.localPosition.z);
			// Percent
			lbl_PercentCorrect.localPosition = new Vector3(tr_Arrow.localPosition.x - 130f + 40, lbl_PercentCorrect.localPosition.y, lbl_PercentCorrect.localPosition.z);
			
			// The red bar, title, arrow, circle, percent and filler above are all positioned from
			// the widened bar. The arrow sits 0.48 of the bar width right of center, and the
			// circle and filler sit 130 units left of it: with a 1331 bar that is about 639 − 130
			// = 509.
			tr_Filler_Bar.localPosition = new Vector3(tr_Arrow.localPosition.x - 130f, tr_Filler_Bar.localPosition.y, tr_Filler_Bar.localPosition.z);
			
			// The tick mark sits just inside the left end, half its own width past −0.48 of the
			// bar, at the arrow's y and z.
			tr_TickMark.localPosition = new Vector3(-(tr_GrayBar.transform.localScale.x * 0.48f) + tr_TickMark.localScale.x*0.5f, tr_Arrow.localPosition.y, tr_Arrow.localPosition.z);
			
			//Resize the box collider
			BoxCollider currentBoxCollider = Lvl_Row_Object.gameObject.GetComponent<BoxCollider>();				
			// The collider width follows the stretched bar so that the whole row receives taps.
			currentBoxCollider.size = new Vector2( tr_GrayBar.transform.localScale.x, currentBoxCollider.size.y );
			
			if(fPercnt > 0){
					// Names encode the missed percentage, three digits wide, and the index so UIGrid's
					// sort by name puts fewer missed first, e.g. 30% at row 2 gives "World_Row_070_2";
					// unplayed rows share "World_Row_100" plus the index.
					Lvl_Row_Object.name = "World_Row_" + (100-(int)fPercnt).ToString("000") + "_" + i;
			}else{
				Lvl_Row_Object.name = "World_Row_100" + i;
			}
			
			string quizQuestion = string.Empty;
			
			// Types 1 to 4 are arithmetic shown with their answer; for example, 7 and 3 under type
			// 2 give "7 - 3 = 4". Type 5 is a comparison. Unplayed rows count as 0%, which is
			// under 80, so they join the incorrect sets too. Any other type id leaves the text
			// empty and adds no replay entry.
			switch (quizQue.quizTypeId) {
			case 1:
				LocalStorage.Instance.SetBool("IS_BASIC_OPARATOR", true);
				quizQuestion = string.Format("{0} + {1} = {2}", quizQue.operand1, quizQue.operand2, (quizQue.operand1 + quizQue.operand2));
				disAllQuestionId.Add(Lvl_Row_Object.name.ToLower(), quizQue.questionsId );
				
				if(fPercnt < 80){
						disInCorrectQuestionId.Add(Lvl_Row_Object.name.ToLower(), quizQue.questionsId );
				}
				
				break;
			case 2:
				LocalStorage.Instance.SetBool("IS_BASIC_OPARATOR", true);
				quizQuestion = string.Format("{0} - {1} = {2}", quizQue.operand1, quizQue.operand2, (quizQue.operand1 - quizQue.operand2));
				disAllQuestionId.Add(Lvl_Row_Object.name.ToLower(), quizQue.questionsId );
				
				if(fPercnt < 80){
						disInCorrectQuestionId.Add(Lvl_Row_Object.name.ToLower(), quizQue.questionsId );
				}
				
				break;
			case 3:
				LocalStorage.Instance.SetBool("IS_BASIC_OPARATOR", true);
				quizQuestion = string.Format("{0} x {1} = {2}", quizQue.operand1, quizQue.operand2, (quizQue.operand1 * quizQue.operand2));
				disAllQuestionId.Add(Lvl_Row_Object.name.ToLower(), quizQue.questionsId );
				
				if(fPercnt < 80){
						disInCorrectQuestionId.Add(Lvl_Row_Object.name.ToLower(), quizQue.questionsId );
				}
				
				break;
			case 4:
				LocalStorage.Instance.SetBool("IS_BASIC_OPARATOR", true);
				quizQuestion = string.Format("{0} ÷ {1} = {2}", quizQue.operand1, quizQue.operand2, (quizQue.operand1 / quizQue.operand2));
				disAllQuestionId.Add(Lvl_Row_Object.name.ToLower(), quizQue.questionsId );
			
				if(fPercnt < 80){
						disInCorrectQuestionId.Add(Lvl_Row_Object.name.ToLower(), quizQue.questionsId );
				}
				
				break;
			case 5:
				LocalStorage.Instance.SetBool("IS_COMPARE_OPARATOR", true);
				// The sign comes from the numeric operands while the text uses the string forms,
				// so operands 7 and 3 put ">" between strOperand1 and strOperand2.
				string operatorSing = quizQue.operand1 > quizQue.operand2 ? ">" : quizQue.operand1 <  quizQue.operand2 ?  "<" : "=" ;
				quizQuestion = 	string.Format("{0} {1} {2}", quizQue.strOperand1, operatorSing, quizQue.strOperand2);
				
				disCompareAllQuestionId.Add(Lvl_Row_Object.name.ToLower(), quizQue.questionsId );
				
				if(fPercnt < 80){
						disCompareInCorrectQuestionId.Add(Lvl_Row_Object.name.ToLower(), quizQue.questionsId );
				}	
				break;
			}
		
			float fBarWidth = tr_GrayBar.transform.localScale.x;	
					
			float fBarFill = fBarWidth * fPercnt/100;	
			
			if(fPercnt == 0 && itotalQue != 0){
					fBarFill = fBarWidth;
			}
			
			// The filler is hidden here and again below, so only the tick mark, the out-of label
			// and the title show the result.
			tr_Filler_Bar.gameObject.SetActive(false);
					
			// Rows with answers show "correct / total", so 3 of 4 reads "3 / 4". The tick is green
			// at 50% or more and red below, which makes a 0-of-4 row red. Rows with no answers get
			// a white tick and an empty label.
			if(itotalQue != 0 && fPercnt <= 100 ){
					
					string outFrom = string.Format("{0} / {1}", iQuesCorrected, itotalQue);
					lbl_OutOf.gameObject.SetActive(true);
					lbl_OutOf.GetComponent<UILabel>().text = outFrom;
					lbl_OutOf.transform.localPosition = new Vector3(tr_Arrow.localPosition.x -14, lbl_OutOf.transform.localPosition.y, lbl_OutOf.transform.localPosition.z);
					lbl_OutOf.localScale = lbl_OutOf.localScale*1.4f;
					
					if(fPercnt >= 50){
							tr_TickMark.GetComponent<UISprite>().spriteName = "EllipseGreen";
					}else{
							tr_TickMark.GetComponent<UISprite>().spriteName = "EllipseRed";							
					}
			}else{
					tr_TickMark.GetComponent<UISprite>().spriteName = "EllipseWhite";		
					lbl_OutOf.GetComponent<UILabel>().text = string.Empty;
			}
			
			lbl_WorldTitle.GetComponent<UILabel>().text = quizQuestion;
			// The question text wraps at 82.5% of the bar width.
			lbl_WorldTitle.GetComponent<UILabel>().lineWidth =(int)(tr_GrayBar.transform.localScale.x * 0.825f);  	
			lbl_WorldTitle.localScale = lbl_WorldTitle.localScale * 1.4f;
			
				
			//Set the arrow
			tr_Arrow.gameObject.SetActive(false);
			Tr_Circle.gameObject.SetActive(false);
			tr_Filler_Bar.gameObject.SetActive(false);
			lbl_PercentCorrect.gameObject.SetActive(false);
			// Only rows with at least one correct answer get a tap handler.
			if(fPercnt > 0){
					UIEventListener.Get(Lvl_Row_Object.gameObject).onClick += rowTapped;
			}else{
					tr_Arrow.gameObject.SetActive(false);
			}
			
			
			//Adjust row width 
				
			m_lblDescription.lineWidth = (int)(tr_GrayBar.transform.localScale.x);
			
			quizQue = null;
			v3_Arrow = tr_GrayBar.localScale;
			// Counts rows built across all calls to this method.
			iNumberOfRow++;
		}	
		
		// draw more or less buton
		if(isShowMoreNutton){
				// An extra MORE row without the question parts is built only while
				// isShowMoreNutton is true.
				Transform Lvl_Row_Object =  GameObject.Instantiate(m_Level_Row.transform) as Transform;
				
				Lvl_Row_Object.transform.parent = m_LevelGridContaimer.transform;
				Lvl_Row_Object.localPosition = new Vector3(0, 0, 0);
				Lvl_Row_Object.localScale = Vector3.one;
		
				lbl_WorldTitle = Lvl_Row_Object.FindChild("WorldTitle");
				tr_GrayBar = Lvl_Row_Object.FindChild("1GrayBar");
				tr_RedBar = Lvl_Row_Object.FindChild("2RedBar");
				lbl_PercentCorrect = Lvl_Row_Object.FindChild("PercentCorrect");
				
				tr_Arrow = Lvl_Row_Object.FindChild("Arrow");				
				Tr_Circle =  Lvl_Row_Object.FindChild("Circle_Bg");
				tr_Filler_Bar = Lvl_Row_Object.FindChild("Filler_Bg");
				
				lbl_WorldTitle.gameObject.SetActive(false);
				Tr_Circle.gameObject.SetActive(false);
				tr_Filler_Bar.gameObject.SetActive(false);
				//Change properties of BG and make them as a start image
				// Change the backgournd object
				tr_GrayBar.GetComponent<UISprite>().spriteName = "button_without_text";
				// The bar becomes a fixed 150-wide plain white button.
				tr_GrayBar.transform.localScale =  new Vector3(150f, tr_GrayBar.transform.localScale.y , tr_GrayBar.transform.localScale.z);
				tr_GrayBar.GetComponent<UISprite>().color = new Color(1,1,1,1);
				//disable the red bar
				tr_RedBar.gameObject.SetActive(false);
				
				// Change the Percent correct to start image
				lbl_PercentCorrect.GetComponent<UILabel>().text = "MORE";
				lbl_PercentCorrect.localPosition = new Vector3(0, 0, -3);
				// The MORE label is centered at z −3, scaled to 40 and drawn in
				// m_Cartoonist_kooky1.
				lbl_PercentCorrect.localScale = new Vector3(40, 40, 40);	
				lbl_PercentCorrect.GetComponent<UILabel>().color = new Color(1,1,1,1);
				lbl_PercentCorrect.GetComponent<UILabel>().font = m_Cartoonist_kooky1;
				
				// Hide the arrow
				tr_Arrow.gameObject.SetActive(false);
				
				
				Lvl_Row_Object.name = "World_Row_10000000" ;
				
				// Attach the time delegate for tap gesture
				
				UIEventListener.Get(Lvl_Row_Object.gameObject).onClick += MoreRowTapped;
		}
		// adjust the row
		m_LevelGridContaimer.GetComponent<UIGrid>().repositionNow = true;
		
	}
	
	// Fore show more
	void MoreRowTapped(GameObject go)
	{
		// Does nothing unless the MORE row is enabled; otherwise it clears both flags, hides the
		// tapped row and builds the rows again.
		if(isShowMoreNutton == false)
					return;
		isFristTimeDraw = false;
		isShowMoreNutton = false;
		go.SetActive(false);
		initLevelRow();
	}
	
	// Tap handler for question row
	void rowTapped(GameObject go)
	{
		
	}
	
	// Get the qustion information
	List<StandardQuestion> getStandardQuestion(){
		
		List<StandardQuestion> getAllQuesFromSTD = StandardQuestionModel.getInstance().getStandardQuestionForSubStandardFrom(" tQuestions ", subStandardId);		
		List<StandardQuestion> getCompareQuestion = StandardQuestionModel.getInstance().getStandardQuestionForSubStandardFrom(" tCompareCard ", subStandardId);
		
		// Comparison questions are appended after the arithmetic ones, which fixes the row order
		// and indices.
		getAllQuesFromSTD.AddRange(getCompareQuestion);
		
		return getAllQuesFromSTD;
	}
	
	private void BackButtonTapped(GameObject go)
	{
		if(isTouchEnabled == false)
				return;
		
		Etcetera.ShowProgressDialog ("","Loading...");
		isTouchEnabled = false;
		
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		// Touch stays off while the scene changes.
		SceneManager.ChangeScene("SubStandardDescScene", false);						
	}
	
	void RePlayButtonTapped(GameObject go)
	{
		
		if(isTouchEnabled == false)
			return;
		
		GameEvents.logFlurryEventWithParams("REPORT_GAME_PLAY_BUTTON_TAP", null);
		
		isTouchEnabled = false;
		
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
					
				//world id 1 and level id 1 in replay
				Settings.get().worldId = 1;
				// Replay always starts at world 1, level 1, and stores this scene's name under
				// PLAY_GAME_FROM_REPORT_SCENE_NAME next to the report flag.
				Settings.get().levelId = 1;
				
				LocalStorage.Instance.SetBool("PLAY_GAME_FROM_REPORT", true);
				LocalStorage.Instance.SetString("PLAY_GAME_FROM_REPORT_SCENE_NAME", "StandardQuestionsScene");
				
				
				// When both kinds are listed, missed comparison questions take priority over
				// missed arithmetic ones. If neither kind has misses, a random pick replays either
				// all comparison or all arithmetic questions.
				if(LocalStorage.Instance.GetBool("IS_COMPARE_OPARATOR") && LocalStorage.Instance.GetBool("IS_BASIC_OPARATOR"))
				{
					
					if(disCompareInCorrectQuestionId.Count > 0 || disInCorrectQuestionId.Count > 0){
						
						if(disCompareInCorrectQuestionId.Count > 0){
								MiniGameCompareModel.getInstance().getQuizLevelForQuestionsIds(disCompareInCorrectQuestionId);
								
								SceneManager.ChangeScene("MiniGame_CompareCard", true);
							
						}else if(disInCorrectQuestionId.Count > 0){
								
								QuestionGenerator.getInstance().getQuizLevelForQuestionsIds(disInCorrectQuestionId);
								SceneManager.ChangeScene("inGameScene", true);
						
						}else{
							return;
						}
						
					}else{
						
						// Range(1,10) yields 1 to 9, so 6 to 9 (4 of 9) go to the comparison game
						// and 1 to 5 to the arithmetic game.
						int randomValue = UnityEngine.Random.Range(1,10);
						
						if(randomValue > 5){
							
							MiniGameCompareModel.getInstance().getQuizLevelForQuestionsIds(disCompareAllQuestionId);
							SceneManager.ChangeScene("MiniGame_CompareCard", true);
							
						}else{
							
							QuestionGenerator.getInstance().getQuizLevelForQuestionsIds(disAllQuestionId);
							SceneManager.ChangeScene("inGameScene", true);
						}
					}
					
				}else if(LocalStorage.Instance.GetBool("IS_COMPARE_OPARATOR")){
				
					// Only comparison questions are listed: replay the missed set if any exist,
					// otherwise all of them.
					if(disCompareInCorrectQuestionId.Count > 0){
							
							MiniGameCompareModel.getInstance().getQuizLevelForQuestionsIds(disCompareInCorrectQuestionId);
					}else{
							
							MiniGameCompareModel.getInstance().getQuizLevelForQuestionsIds(disCompareAllQuestionId);
					}
					
					SceneManager.ChangeScene("MiniGame_CompareCard", true);
					
				}else{
				
					// Only arithmetic questions, or neither kind, are listed: the same choice
					// between missed and all, then inGameScene.
					if(disInCorrectQuestionId.Count > 0){
							QuestionGenerator.getInstance().getQuizLevelForQuestionsIds(disInCorrectQuestionId);
					}else{
							QuestionGenerator.getInstance().getQuizLevelForQuestionsIds(disAllQuestionId);
					}
					
					SceneManager.ChangeScene("inGameScene", true);
				}
						
	}
	
}
