/*
 * Builds the list of standards for the grade stored under STANDARD_GRADE_ID, one row per standard,
 * each showing its name and the share of its questions generated so far. Tapping a row stores the
 * standard's name and description in LocalStorage and opens the sub-standard scene. The back
 * button or Escape opens StandardGradeScene. arrStandardName and dicStandardDesc are filled in row
 * order, and rowTapped finds entries again through the index encoded in each row's name.
 * isTouchEnabled blocks further taps once a scene change starts.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StandardGradeDescmanager : MonoBehaviour {

	public UIFont m_Cartoonist_kooky1;
	public GameObject m_InGameBG;
	public GameObject m_LevelGridContaimer;
	public GameObject m_Level_Row;
	public GameObject m_BackButton;
	public UILabel m_lblStandardTitle;
	
	public GameObject m_SoundManager;
	private SoundManager soundManager;
	
	public GameObject m_VerticalScrollBar;
	
	private Transform lbl_WorldTitle;
	private Transform tr_GrayBar;
	private Transform tr_RedBar;
	private Transform lbl_PercentCorrect;
	private Transform tr_Arrow;
	private Transform Tr_Circle;
	private Transform tr_Filler_Bar;
	
	/// <summary>
	/// diff is the screen's width/height ratio minus 4:3 and is used to stretch each row's bar;
	/// e.g. 16:9 gives about 0.444.
	/// </summary>
	private float scrW, scrH, factor, diff;
	private string gradeCode;
	
	private Vector3 v3Scale = Vector3.one;
	
	private int stdIndex;
	private bool isTouchEnabled;
	
	/// <summary>
	/// Maps standard name to description; Add throws on a duplicate name, so names must be unique
	/// within a grade.
	/// </summary>
	private Dictionary<string, string> dicStandardDesc = new Dictionary<string, string>();
	/// <summary>
	/// Standard names in row order; the index stored in a row's name points into this list.
	/// </summary>
	private List<string> arrStandardName = new List<string>();
	
	/// <summary>
	/// Running row counter written into each row name; it is not reset between initLevelRow calls.
	/// </summary>
	int iNumberOfRow = 0;
	
	private bool isFristTimeDraw = true;
	private bool isShowMoreNutton = false;
	
	Vector3 v3_Arrow = Vector3.one;
	
	// Use this for initialization
    void Start()
	{
		scrW = Screen.width;
		scrH = Screen.height;
		
		factor = scrW / scrH;
		diff = factor - 1.3333334f;
		
		UIEventListener.Get(m_BackButton).onClick += BackButtonTapped;
		
		// Grade code read from LocalStorage; the codes k and 1 to 4 set a title, and any other
		// code leaves the label unchanged.
		gradeCode = LocalStorage.Instance.GetString("STANDARD_GRADE_ID");
		
		if(gradeCode.Equals("k"))
		{
			m_lblStandardTitle.text = "Kindergarden\u0003".ToUpper();
		}
		else if(gradeCode.Equals("1"))
		{
			m_lblStandardTitle.text = "1st Grade\u0003".ToUpper();
		}
		else if(gradeCode.Equals("2"))
		{
			m_lblStandardTitle.text = "2nd Grade\u0003".ToUpper();
		}
		else if(gradeCode.Equals("3"))
		{
			m_lblStandardTitle.text = "3rd Grade\u0003".ToUpper();
		}
		else if(gradeCode.Equals("4"))
		{
			m_lblStandardTitle.text = "4th Grade\u0003".ToUpper();
		}
		
		initLevelRow();

		soundManager = m_SoundManager.GetComponent<SoundManager>();		
		
		isTouchEnabled = true;
		Etcetera.HideProgressDialog();

		ReSizeBg ();
	}
	
	
	private void ReSizeBg()
	{
		Vector3 tempVector = new Vector3 ();
		float scrW = Screen.width;
		float scrH = Screen.height;
		float scrFactor = scrW / scrH;
		
		// Same background stretch as the report menu, but measured from 4:3 instead of 0.75; a
		// 16:9 screen widens x by about 48.9%.
		float fDiff = scrFactor - (1.3333334f);
		tempVector = m_InGameBG.transform.localScale;
		m_InGameBG.transform.localScale = new Vector3 (tempVector.x + (tempVector.x * fDiff * 1.1f), tempVector.y + (tempVector.y * fDiff * 0.05f), 0);
	}
	
	private void initLevelRow () {
		
		  
		List<StandardDesc> worldList = new List<StandardDesc>();
		
		worldList = getWorldListFromDB();
		
		for (int i = 0; i < worldList.Count; i++) {
			
			StandardDesc world = worldList[i];

			// Percentage of generated questions out of the total; a zero total gives infinity or
			// NaN, which the range check below sends to the no-progress branch.
			float wPerc = ((float) world.totalGeneratedQuestions / ((float) world.totalQuestions) * 100);		// world perc
				
			bool isShowMoreRowLimit = LocalStorage.Instance.GetBool("IS_SHOW_MORE_IN_STD_STANDARD_REPORT");
		
			arrStandardName.Add (world.standardName);
			Transform rowItem = (Transform)GameObject.Instantiate (m_Level_Row.transform);
			rowItem.transform.parent = m_LevelGridContaimer.transform;
			rowItem.localPosition = new Vector3 (0, 0, 0);
			rowItem.localScale = Vector3.one;
			lbl_WorldTitle = rowItem.FindChild ("WorldTitle");
			tr_GrayBar = rowItem.FindChild ("1GrayBar");
			tr_RedBar = rowItem.FindChild ("2RedBar");
			lbl_PercentCorrect = rowItem.FindChild ("PercentCorrect");
			tr_Arrow = rowItem.FindChild ("Arrow");
			Tr_Circle = rowItem.FindChild ("Circle_Bg");
			tr_Filler_Bar = rowItem.FindChild("Filler_Bg");
			
			
			v3Scale = tr_GrayBar.transform.localScale;
			
			// Widens the gray bar by diff times 0.745 of its width; e.g. a width of 600 on a 16:9
			// screen becomes about 799, and the elements below are placed from the new width.
			tr_GrayBar.transform.localScale = new Vector3 (v3Scale.x + (v3Scale.x * diff * 0.745f) , v3Scale.y, v3Scale.z);
			// The red bar and title are placed at the bar's left end and the arrow near its right
			// end, using half the bar width, so they track the stretched bar.
			tr_RedBar.localPosition = new Vector3 (-(tr_GrayBar.transform.localScale.x * 0.5f), tr_RedBar.localPosition.y, tr_RedBar.localPosition.z);
			
			lbl_WorldTitle.localPosition = new Vector3 (-(tr_GrayBar.transform.localScale.x * 0.48f), lbl_WorldTitle.localPosition.y, lbl_WorldTitle.localPosition.z);
			tr_Arrow.localPosition = new Vector3 ((tr_GrayBar.transform.localScale.x * 0.48f), tr_Arrow.localPosition.y, tr_Arrow.localPosition.z);
			
			// The circle and filler sit a fixed 130 units left of the arrow, and the percent label
			// 40 units right of that.
			Tr_Circle.localPosition = new Vector3 ((tr_Arrow.localPosition.x - 130), Tr_Circle.localPosition.y, Tr_Circle.localPosition.z);
			lbl_PercentCorrect.localPosition = new Vector3 ((tr_Arrow.localPosition.x - 130) + 40, lbl_PercentCorrect.localPosition.y, lbl_PercentCorrect.localPosition.z);
			 
			tr_Filler_Bar.localPosition = new Vector3 (tr_Arrow.localPosition.x - 130, tr_Filler_Bar.localPosition.y, tr_Filler_Bar.localPosition.z);
			
			BoxCollider bc = rowItem.gameObject.GetComponent<BoxCollider>();
			// The collider width follows the stretched bar so the whole row is tappable.
			bc.size = new Vector2(tr_GrayBar.transform.localScale.x, bc.size.y);
			dicStandardDesc.Add (world.standardName, world.standardDesc);
			
			// Percent text is floored, but values under 1 are rounded up so any progress shows as
			// at least 1%; e.g. 0.3 gives 1 and 45.7 gives 45.
			var perRes = String.Format("{0:0}", Math.Floor(wPerc));
			if (wPerc < 1) {
				perRes = String.Format("{0:0}", Math.Ceiling(wPerc));;
			}
			// Row names encode 100 minus the whole percent, then the counter, zero-padded to two
			// digits when i+1 is 9 or less. For example, 45.7% on the third row gives
			// WorldRow_055_02, and no progress gives WorldRow_100_02. rowTapped reads the part
			// after the second underscore as the index.
			if (wPerc > 0) {
				if ((i + 1) > 9) {
					rowItem.name = "WorldRow_0" + (100 - (int) wPerc) + "_" + iNumberOfRow;
				} else {
					rowItem.name = "WorldRow_0" + (100 - (int) wPerc) + "_0" + iNumberOfRow;
				}
			} else {
				if ((i + 1) > 9) {
					rowItem.name = "WorldRow_100_" + iNumberOfRow;
				} else {
					rowItem.name = "WorldRow_100_0" + iNumberOfRow;
				}
			}
			
				if (wPerc > 0 && wPerc <= 100) {
					// Fill is the percent as a fraction, with a 0.01 floor so tiny progress still
					// shows.
					tr_Filler_Bar.gameObject.GetComponent<UISprite>().fillAmount = wPerc/100 < 0.01f ? 0.01f : wPerc/100;
					UIEventListener.Get(rowItem.gameObject).onClick += rowTapped;
					lbl_PercentCorrect.GetComponent<UILabel>().text = perRes.ToString () + "%";
				} else {
					tr_RedBar.gameObject.SetActive (false);
					tr_Filler_Bar.gameObject.SetActive (false);
					Tr_Circle.gameObject.SetActive (false);
					UIEventListener.Get(rowItem.gameObject).onClick += rowTapped;
					lbl_PercentCorrect.GetComponent<UILabel>().text = String.Empty;
					tr_Arrow.gameObject.SetActive (true);
				}
				
				
				
				lbl_WorldTitle.GetComponent<UILabel>().text = world.standardName;
				// The title wraps at 82.5% of the stretched bar width.
				lbl_WorldTitle.GetComponent<UILabel>().lineWidth = (int) (tr_GrayBar.transform.localScale.x * 0.825f);
				
				world = null;
				
				v3_Arrow = tr_GrayBar.localScale;
				
				iNumberOfRow++;
		}

			// The extra MORE row is built only when isShowMoreNutton is set; otherwise the stored
			// show-more flag is cleared.
			if(isShowMoreNutton)
			{
				Transform rowItem = (Transform)GameObject.Instantiate (m_Level_Row.transform);
				rowItem.transform.parent = m_LevelGridContaimer.transform;
				rowItem.localPosition = new Vector3 (0, 0, 0);
				rowItem.localScale = Vector3.one;
				lbl_WorldTitle = rowItem.FindChild ("WorldTitle");
				tr_GrayBar = rowItem.FindChild ("1GrayBar");
				tr_RedBar = rowItem.FindChild ("2RedBar");
				lbl_PercentCorrect = rowItem.FindChild ("PercentCorrect");
				tr_Arrow = rowItem.FindChild ("Arrow");
				Tr_Circle = rowItem.FindChild ("Circle_Bg");
				tr_Filler_Bar = rowItem.FindChild("Filler_Bg");
			
				rowItem.name = "WorldRow_100_00000";
				lbl_WorldTitle.gameObject.SetActive(false);
				Tr_Circle.gameObject.SetActive(false);
				tr_Filler_Bar.gameObject.SetActive(false);
				tr_GrayBar.GetComponent<UISprite>().spriteName = "button_without_text";
				tr_GrayBar.localScale = new Vector3 (150, tr_GrayBar.localScale.y, tr_GrayBar.localScale.z);
				tr_GrayBar.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
				
					tr_RedBar.gameObject.SetActive (false);
					lbl_PercentCorrect.GetComponent<UILabel>().text = "MORE";
					lbl_PercentCorrect.localPosition = new Vector3(0, 0, -3);
					lbl_PercentCorrect.localScale = new Vector3(40, 40, 40);
					lbl_PercentCorrect.GetComponent<UILabel>().color = new Color(1, 1, 1, 1);
					lbl_PercentCorrect.GetComponent<UILabel>().font = m_Cartoonist_kooky1;
					tr_Arrow.gameObject.SetActive (false);
				UIEventListener.Get(rowItem.gameObject).onClick += MoreRowTapped;
			}
			else
			{
				LocalStorage.Instance.SetBool("IS_SHOW_MORE_IN_STD_STANDARD_REPORT", false);
			}
			
		// Asks the grid to lay out the newly added rows.
		m_LevelGridContaimer.GetComponent<UIGrid>().repositionNow = true;
	}
	
	private void OpenReportPopUp(GameObject go)
	{
		if (!isTouchEnabled) {
			return;
		}
		
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		// Loads the ReportAlertContainer prefab and places it as a child of this screen at z -25.
		GameObject reportTable = ((GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/ReportAlertContainer")));
		reportTable.transform.parent = transform;
		reportTable.transform.localPosition = new Vector3 (0.0f, 0.0f, -25.0f);
		reportTable.transform.localScale = new Vector3 (1.1f, 1.1f, 1.0f);
	} 
	
	private void MoreRowTapped(GameObject go)
	{
		// Ignored unless the MORE row is active; otherwise it hides the tapped row and appends
		// rows through initLevelRow.
		if(!isShowMoreNutton)
		{
			return;
		}

		isFristTimeDraw = false;
		isShowMoreNutton = false;
		
		go.SetActive(false);
	
		initLevelRow();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			BackButtonTapped(new GameObject());
		}
	}
	
	void rowTapped(GameObject go)
	{
		if (!isTouchEnabled) {
			return;
		}
		
		Etcetera.ShowProgressDialog ("", "Loading...");
		isTouchEnabled = false;

		// The index comes from the third underscore-separated part of the row name (e.g.
		// WorldRow_055_02 gives 2) and selects the standard in arrStandardName.
		string[] splitArray = go.name.Split(new char[] { '_' });
		int index = int.Parse(splitArray[2]);
		Util.Log("Standard Name > " + arrStandardName[index] + " & index > " + index);
		LocalStorage.Instance.SetString("STANDARD_STANDARD_ID",arrStandardName[index]);
		LocalStorage.Instance.SetString ("STANDARD_STANDARD_DESCRIPTION", dicStandardDesc[arrStandardName[index]]);
		LocalStorage.Instance.SetBool("IS_SHOW_MORE_IN_STD_SUB_STANDARD_REPORT", true);
			soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
			SceneManager.ChangeScene ("SubStandardDescScene", false);
	}
	
	private List<StandardDesc> getWorldListFromDB () {
		// Loads the standards for gradeCode, so gradeCode must be set before initLevelRow runs.
		return StandardDescModel.getInstance().getStandardDescForGrade (gradeCode);
	}
	
	private void BackButtonTapped (GameObject go)
	{
		if (!isTouchEnabled) {
			return;
		}
		
		Etcetera.ShowProgressDialog ("", "Loading...");
		isTouchEnabled = false;
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		// Back opens StandardGradeScene, the same scene that the report menu's by-standard button
		// opens.
		SceneManager.ChangeScene ("StandardGradeScene", false);
	}
}
