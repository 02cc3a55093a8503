/*
 * Shows the by-grade report screen. For each of five grades it queries the local database for how
 * many questions exist and how many distinct ones were answered correctly. It then fills that
 * grade's progress bar and percent label or, when the ratio is not above zero, hides the bar and
 * shows an arrow. Start computes the aspect-ratio offset from 4:3, which changeButtonPos reuses to
 * spread the row containers, builds the rows, and then enables touch. A grade tap stores the
 * chosen grade id in LocalStorage and loads StandardDescScene, while the back button or Escape
 * loads ReportScreen; isTouchEnabled is cleared on the first accepted tap so only one scene change
 * starts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

public class StandardGradeManager : MonoBehaviour {
	
	//Child Game Objects
	public GameObject m_InGameBG;
	public GameObject m_BackButton;
	public GameObject[] arrButton;
	public GameObject[] m_ArrCharIcon;
	public GameObject[] m_ArrMedal;
	public GameObject[] m_ArrTickMark;
	public GameObject[] m_LeftContainer;
	public GameObject[] m_RightContainer;
	public GameObject[] m_progressBar;
	public GameObject m_SoundManager;
	
	// zombies walk parts
	public UISprite enemySprite;
	public UISpriteAnimation enemySpriteAnimation;
	
	// Sound management component
	private SoundManager soundManager;
	
	/// <summary>
	/// Screen width, height, their ratio, and the ratio's offset from 4:3, all set once in Start;
	/// at 16:9, diff is about 1.7778 − 1.3333 = 0.4444.
	/// </summary>
	private float scrW;
	private float scrH;
	private float factor;
	private float diff;
		
	/// <summary>
	/// Scratch vector reused by changeButtonPos to hold each container's local position.
	/// </summary>
	private Vector3 v3Scale =  Vector3.one;
	
	// Touch flag
	private bool isTouchEnabled;
	
	// Use this for initialization
	void Start () {
		
		scrW = Screen.width;
		scrH = Screen.height;	
		factor  = scrW/scrH;
		diff = factor - 1.3333334f;
		
		// Handlers are wired before soundManager is fetched below, which works because taps can
		// only arrive after Start returns.
		UIEventListener.Get( m_BackButton ).onClick += BackButtonTapped;
		InitAndUpdateUI();		
		
		soundManager = m_SoundManager.GetComponent<SoundManager>();
		// Must run after diff is set above, since it reads that field.
		changeButtonPos();
		isTouchEnabled = true;
		Etcetera.HideProgressDialog();
		setZombiesAnimatios();
		ReSizeBg();
	}
	
	// Resize backgorund IG
	void ReSizeBg(){
		
		Vector3 v3Scale = new Vector3();
		
		float x = Screen.width;
		float y = Screen.height;
		float factor = x/y ;
		// These locals shadow the fields and measure from 0.75 rather than 4:3: at 16:9, diff ≈
		// 1.7778 − 0.75 = 1.028, so the x scale grows by about 113% and the y scale by about 5%; z
		// becomes 0.
		float diff = factor - 0.75f;
		v3Scale = m_InGameBG.transform.localScale;		
		m_InGameBG.transform.localScale =  new Vector3(v3Scale.x + v3Scale.x * diff * 1.1f, v3Scale.y + v3Scale.y * diff * 0.05f, 0);
		
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// BackButtonTapped ignores its argument, so any GameObject serves.
			BackButtonTapped(new GameObject());
		}
	}
		
	// Init and Update UI
	void InitAndUpdateUI()
	{
		
		// Parallel arrays indexed 0 to 4, matched by index with m_ArrCharIcon, m_progressBar,
		// arrButton and m_RightContainer.
		string[] arrStandardsID = new string[]{"k","1","2","3","4"};
		string[] arrImage = new string[]{"char_01","char_02","char_03","char_04","char_05"};
		
		
		for(int i = 0 ; i < 5 ; i++){
			
			List<int> arrComp = new List<int>();
									
			arrComp = getGradeQuestionCounts(arrStandardsID[i]);																
			
			// When total equals correct, the grade's character icon switches to its sprite; for
			// example, grade "2" gets char_03.
			if(arrComp != null && arrComp[0] == arrComp[1]){
				
				UISprite uiSpriteChar = m_ArrCharIcon[i].GetComponent<UISprite>() ;					
				uiSpriteChar.spriteName = arrImage[i];
				uiSpriteChar.MakePixelPerfect();
			}						
			
			// Set value to progress bar	
			float itotalQue = arrComp[0];		
			float iQuesCorrected = arrComp[1];
			
			// Index 0 is the total and index 1 the correct count, so 12 of 50 gives 24. With no
			// questions, 0/0 is NaN, which fails the range test below and takes the else branch.
			float fPercnt = (iQuesCorrected/itotalQue) * 100f;						
			
			Transform BG_Bar = m_progressBar[i].transform.FindChild("BG_Bar");			
			Transform Filler_Bar = m_progressBar[i].transform.FindChild("Filler_Bar");
			
			Transform PercentCorrect = m_progressBar[i].transform.FindChild("PercentCorrect");
			
			float fBarWidth = BG_Bar.transform.localScale.x;	
					
			float fBarFill = fBarWidth * fPercnt/ 100;					
			if(fPercnt > 0f && fPercnt <= 100f ){
					
					// The fill is kept at a minimum of 1% so that a tiny score still shows.
					Filler_Bar.gameObject.GetComponent<UISprite>().fillAmount = (fPercnt/100f) < 0.01f ? 0.01f : (fPercnt/100f) ;
			
					UIEventListener.Get( arrButton[i] ).onClick += TapOnStandarButton;
					
					// Values below 1% round up and all others round down: 0.4 shows as 1%, and
					// 66.7 shows as 66%.
					PercentCorrect.gameObject.GetComponent<UILabel>().text = "" + (fPercnt < 1f ? System.Math.Ceiling(fPercnt) : System.Math.Floor(fPercnt)) + "%";
					
				}
				else{				
						
							// Zero or unplayed grades hide the bar and show the arrow, but the
							// button still opens the grade.
							m_progressBar[i].SetActive(false);							
							
							Transform Arrow = m_RightContainer[i].transform.FindChild("Arrow");
							Arrow.gameObject.SetActive(true);
							UIEventListener.Get( arrButton[i] ).onClick += TapOnStandarButton;
						}			
			}	
	}
	
	// Change button position
	void changeButtonPos()
	{
		
		for (int i = 0; i < m_LeftContainer.Length; i++) {
			
			v3Scale = m_LeftContainer[i].transform.localPosition;
			// Shifts x in proportion to its distance from the center: x = 100 at 16:9 becomes 100
			// + 100 × 0.4444 × 0.7 ≈ 131.1, while at 4:3 nothing moves.
			m_LeftContainer[i].transform.localPosition  =  new Vector3(v3Scale.x + v3Scale.x * diff * 0.7f, v3Scale.y, v3Scale.z);
		}
		
		for (int i = 0; i < m_RightContainer.Length; i++) {
			
			v3Scale = m_RightContainer[i].transform.localPosition;
			m_RightContainer[i].transform.localPosition  =  new Vector3(v3Scale.x + v3Scale.x * diff * 0.7f, v3Scale.y, v3Scale.z);
		}				
	}
	
	// Open pop up
	void OpenPopUpScreen(GameObject go){
		if(isTouchEnabled == false)
						return;	
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		// Loads the prefab from Resources and parents it under this object at z −25, scaled 1.1 in
		// x and y.
		GameObject InAlertsContaimer = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/ReportAlertContainer"));
		InAlertsContaimer.transform.parent = transform;
        InAlertsContaimer.transform.localPosition = new Vector3(0.0f, 0.0f, -25.0f);
        InAlertsContaimer.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);		
	}
		
	void TapOnStandarButton(GameObject go){
		
		if(isTouchEnabled == false)
				return;

		Etcetera.ShowProgressDialog ("","Loading...");
		
		// Stays false; the scene change below replaces this screen.
		isTouchEnabled = false;
		
		// The button name selects the grade id; an unmatched name leaves whatever
		// STANDARD_GRADE_ID already held.
		if(go.name.Equals("0k_Standar_Button")){
			
			GameEvents.logFlurryEventWithParams("BY_GRADE_KINDERGARDEN_TAP",null);
			LocalStorage.Instance.SetString("STANDARD_GRADE_ID", "k");
			
		}else if(go.name.Equals("1G_Standar_Button")){
			
			GameEvents.logFlurryEventWithParams("BY_GRADE_1ST_GRADE_TAP",null);
			LocalStorage.Instance.SetString("STANDARD_GRADE_ID", "1");				
				
		}else if(go.name.Equals("2G_Standar_Button")){
			
			GameEvents.logFlurryEventWithParams("BY_GRADE_2ND_GRADE_TAP",null);	
			LocalStorage.Instance.SetString("STANDARD_GRADE_ID", "2");							
			
		}else if(go.name.Equals("3G_Standar_Button")){
			
			GameEvents.logFlurryEventWithParams("BY_GRADE_3RD_GRADE_TAP",null);	
			LocalStorage.Instance.SetString("STANDARD_GRADE_ID", "3");						
			
		}else if(go.name.Equals("4G_Standar_Button")){
			
			GameEvents.logFlurryEventWithParams("BY_GRADE_4TH_GRADE_TAP",null);	
			LocalStorage.Instance.SetString("STANDARD_GRADE_ID", "4");											
		}		
		
		LocalStorage.Instance.SetBool("IS_SHOW_MORE_IN_STD_STANDARD_REPORT", true);
		
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		SceneManager.ChangeScene("StandardDescScene", false);				
	}

	void BackButtonTapped(GameObject go)
	{
		if(isTouchEnabled == false)
				return;
		
		Etcetera.ShowProgressDialog ("","Loading...");
		isTouchEnabled = false;
		
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		SceneManager.ChangeScene("ReportScreen", false);						
	}
	
	private List<int> getGradeQuestionCounts(string gradeStr){
			
		List<int> array = new List<int>();
		List<int> standardTotalNoComplete =  new List<int>();
		
		// Escape quotes so the value cannot break out of the SQL literal
		if(gradeStr != null)
				gradeStr = gradeStr.Replace("'", "''");
		
		// The first count covers tQuestions rows whose standard id starts with the grade or
		// contains "+grade."; the second counts distinct question ids with nAnswerStatus 1 that
		// match the same patterns. The join yields one row of two counts.
		string sql = "select t1.TotalQuestions , t2.TotalGeneratedQuestions " +
								"from " +
									"(select count(nQuestionsId) as TotalQuestions from tQuestions where  " +
									"fiStandardIdType LIKE '"+gradeStr+"%'  or fiStandardIdType LIKE '%+"+gradeStr+".%' ) as t1 "+
								"join "+
									"(SELECT COUNT(*) as TotalGeneratedQuestions FROM "+
										"(select DISTINCT nQuestionsId from tQuestionStats "+
										"where nAnswerStatus = 1 and "+
										"(fiStandardIdType LIKE '"+gradeStr+"%'   or fiStandardIdType LIKE '%+"+gradeStr+".%'  ))  "+
									") as t2 ";
									
		standardTotalNoComplete = Database.ExecuteReader<List<int>>(sql, convertInInt);
		// For misc standard
		List<int> standardMiscTotalNoComplete = new List<int>();
		
		// Same shape, but counts tCompareCard and matches the grade prefix only.
		sql = "select t1.TotalQuestions , t2.TotalGeneratedQuestions " +
								"from " +
									"(select count(nQuestionsId) as TotalQuestions from tCompareCard where  " +
									"fiStandardIdType LIKE '" + gradeStr + "%') as t1 " +
								"join "+
									"(SELECT COUNT(*) as TotalGeneratedQuestions FROM "+
										"(select DISTINCT nQuestionsId from tQuestionStats "+
										"where nAnswerStatus = 1 and "+
										"fiStandardIdType LIKE '" + gradeStr + "%' ) "+
									") as t2 ";
		
		standardMiscTotalNoComplete = Database.ExecuteReader<List<int>>(sql, convertInInt);
			
		// The result is [tQuestions total + tCompareCard total, correct count from the first
		// query], so 40 + 10 and 12 gives [50, 12]. Each query must return a row for this indexing
		// to succeed.
		array.Add(standardTotalNoComplete[0] + standardMiscTotalNoComplete[0]);
		array.Add(standardTotalNoComplete[1]);
		
		return array;				
	}
	
	private List<int> convertInInt(DataTable reader){
			List<int> resultList = new List<int>();
			foreach (DataRow row in reader.Rows) {
					// Each row adds two entries, so a single-row result becomes [first column,
					// second column]; the casts expect both columns to hold 32-bit integers.
					resultList.Add((Int32)row[0]);
					resultList.Add((Int32)row[1]);
			}
			return resultList;
	}
	
	// For select random zombies walk
	public void setZombiesAnimatios()
	{
	 	int randomValue = 0;
        string textureName = "SmallZombies/";
        // Integer Range excludes its maximum, giving one of walk sets 1 to 4; for example, 3
        // selects sprite zombies3_walk_1 from atlas SmallZombies/zombies3_walk and animates the
        // frames prefixed zombies3_walk_.
        randomValue = UnityEngine.Random.Range(1, 5);
        enemySprite.spriteName = "zombies" + randomValue + "_walk_1";
        textureName = textureName + "zombies" + randomValue + "_walk";        
        enemySprite.atlas = Resources.Load(textureName, typeof(UIAtlas)) as UIAtlas;
        enemySpriteAnimation.namePrefix = "zombies" + randomValue + "_walk_";
	}
	
}
