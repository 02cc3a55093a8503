/*
 * Lists the sub-standards of the standard chosen on the previous screen, one tappable row each
 * with its share of generated questions, and opens the questions scene for the tapped row. Start
 * reads the standard id and description from LocalStorage, builds rows from a prefab into a
 * UIGrid, and widens the rows and background by how far the aspect ratio exceeds 4:3. Each row's
 * name carries a zero-padded inverted percentage and the row number. rowTapped parses that number
 * back to index arrSubStandardId and dicSubStandardDesc, which initLevelRow fills in the same
 * loop. isTouchEnabled blocks taps until Start finishes and after a navigation tap.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SubStandardDescManager : MonoBehaviour
{

	public UIFont m_Cartoonist_kooky1;
	public GameObject  m_InGameBG;
	public GameObject m_LevelGridContaimer, m_Level_Row, m_BackButton;
	public UILabel m_lblStandardTitle;
	public UILabel m_lblDescription;

	public GameObject m_SoundManager;
	SoundManager soundManager;
	public GameObject m_VerticalScrollBar;
	
	/// <summary>
	/// Scratch references that initLevelRow reassigns for each row it builds, so after the loop
	/// they point at the last row.
	/// </summary>
	Transform
	lbl_WorldTitle,
	tr_GrayBar,
	tr_RedBar,
	lbl_PercentCorrect,
	tr_Arrow,Tr_Circle,tr_Filler_Bar;
	float scrW, scrH,factor,diff;
	Vector3 v3Scale = Vector3.one;
	/// <summary>
	/// Indexed by the row number embedded in each row's name. The dictionary below maps the same
	/// ids to their descriptions.
	/// </summary>
	List<string> arrSubStandardId = new List<string> ();
	Dictionary<string,string>dicSubStandardDesc = new Dictionary<string, string>();
	
	string standardId;
	bool isTouchEnabled, isFristTimeDraw = true;
	/// <summary>
	/// Counts rows built so far and supplies the row number written into each row name.
	/// </summary>
	int iNumberOfRow;
	Vector3 v3_Arrow = Vector3.one;
	bool isShowMoreNutton;
	void Start ()
	{
		scrW = Screen.width;
		scrH = Screen.height;
		factor = scrW / scrH;
		diff = factor - 1.3333334f;

		UIEventListener.Get (m_BackButton).onClick += BackButtonTapped;

		// standardId has to be set before initLevelRow, because getWorldListFromDB queries by it.
		standardId = LocalStorage.Instance.GetString( "STANDARD_STANDARD_ID");
		m_lblStandardTitle.text = standardId.ToUpper ();
		m_lblDescription.text = LocalStorage.Instance.GetString( "STANDARD_STANDARD_DESCRIPTION");

		initLevelRow ();

		soundManager = m_SoundManager.GetComponent<SoundManager> ();

		if (iNumberOfRow > 0) {
		}

		isTouchEnabled = true;
		Etcetera.HideProgressDialog();

		ReSizeBg ();	
	}
		
	/// <summary>
	/// Same stretch as the operator report screen but measured from 4:3. At 16:9, diff is about
	/// 0.444, so x grows by about 49% and y by about 2%.
	/// </summary>
	void ReSizeBg()
	{
		Vector3 screen_scale = new Vector3 ();
		float w = Screen.width;
		float h = Screen.height;
		float f = w / h;
		float diff = f - 1.3333334f;
		screen_scale = m_InGameBG.transform.localScale;
		m_InGameBG.transform.localScale = new Vector3 (screen_scale.x+screen_scale.x*diff*1.1f, screen_scale.y + screen_scale.y * diff * 0.05f, 0);						
	}
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackButtonTapped(null);
			return;
		}
	}
	void initLevelRow ()
	{
		List<SubStandardDesc> arrWorld = new List<SubStandardDesc> ();
		arrWorld = getWorldListFromDB ();
		float percentTotal = 100;
		for (int index = 0; index < arrWorld.Count; index++) {
			SubStandardDesc w = arrWorld [index];
			// Share of generated questions, not of correct answers. A totalQuestions of 0 gives
			// NaN or infinity, which lands in the no-progress branch below.
			float progress = ((float)w.totalGeneratedQuestions / (float)w.totalQuestions) * 100;
			bool isShowMoreButton = LocalStorage.Instance.GetBool ("IS_SHOW_MORE_IN_STD_SUB_STANDARD_REPORT");
			arrSubStandardId.Add (w.subStandardIdType);

			Transform oneRow = (Transform)Instantiate (this.m_Level_Row.transform);
			oneRow.transform.parent = this.m_LevelGridContaimer.transform;
			oneRow.localPosition = new Vector3 (0, 0, 0);
			oneRow.localScale = Vector3.one;
			lbl_WorldTitle = oneRow.FindChild("WorldTitle");
			tr_GrayBar = oneRow.FindChild("1GrayBar");
			tr_RedBar = oneRow.FindChild("2RedBar");
			lbl_PercentCorrect = oneRow.FindChild("PercentCorrect");
			tr_Arrow = oneRow.FindChild("Arrow");
			Tr_Circle = oneRow.FindChild ("Circle_Bg");
			tr_Filler_Bar = oneRow.FindChild ("Filler_Bg");

			// Widens the gray bar by diff*0.745 and lays the other parts out relative to its
			// width. For example, width 800 at diff 0.444 gives about 1064.6. The red bar then
			// sits at -532.3, the title at -511, the arrow at 511, the circle and filler at 381
			// and the percent label at 421.
			v3Scale = tr_GrayBar.transform.localScale;
			tr_GrayBar.transform.localScale = new Vector3 (v3Scale.x+v3Scale.x*diff*0.745f, v3Scale.y, v3Scale.z);
			tr_RedBar.localPosition = new Vector3 (-(tr_GrayBar.transform.localScale.x * 0.5f),tr_RedBar.localPosition.y, tr_RedBar.localPosition.z);
			lbl_WorldTitle.localPosition = new Vector3 (-(tr_GrayBar.transform.localScale.x * 0.48f),lbl_WorldTitle.localPosition.y, lbl_WorldTitle.localPosition.z);

			tr_Arrow.localPosition = new Vector3 ((tr_GrayBar.transform.localScale.x * 0.48f), tr_Arrow.localPosition.y, tr_Arrow.localPosition.z);


			Tr_Circle.localPosition = new Vector3 ((tr_Arrow.localPosition.x-(130)), Tr_Circle.localPosition.y, Tr_Circle.localPosition.z);

			lbl_PercentCorrect.localPosition = new Vector3 ((tr_Arrow.localPosition.x-130)+40, lbl_PercentCorrect.localPosition.y, lbl_PercentCorrect.localPosition.z);
			tr_Filler_Bar.localPosition = new Vector3 ((tr_Arrow.localPosition.x-(130)),tr_Filler_Bar.localPosition.y, tr_Filler_Bar.localPosition.z);

			// The collider spans the widened bar so the whole row responds to taps.
			BoxCollider bCollider = oneRow.gameObject.GetComponent<BoxCollider> ();
			bCollider.size = new Vector2 (tr_GrayBar.transform.localScale.x, bCollider.size.y);

			// Sub-standard ids must be unique within a standard, since Dictionary.Add throws on a
			// repeated key.
			dicSubStandardDesc.Add(w.subStandardIdType,w.subDescription);
			// Rounds down, except below 1%, where it rounds up: 57.9 shows 57 and 0.3 shows 1.
			string strPercent = String.Format ("{0:0}", Math.Floor(progress));
			if (progress < 1) {
				strPercent = String.Format ("{0:0}", Math.Ceiling(progress));
			}
			// The name stores 100 minus the truncated progress, padded to three digits, then the
			// row number, with a leading 0 for the first nine rows. For example, progress 72.4 on
			// row 3 gives "WorldRow_028_03", so names compare in order of descending progress.
			if (progress > 0) {
				if (index + 1 > 9) {
					oneRow.name = "WorldRow_" + (100 - (int)progress).ToString("000") + "_" + iNumberOfRow;
				} else {
					oneRow.name = "WorldRow_" + (100 - (int)progress).ToString("000") + "_0" + iNumberOfRow;
				}
			} else {
				if (index + 1 > 9) {
					oneRow.name = "WorldRow_100_" + iNumberOfRow;
				} else {
					oneRow.name = "WorldRow_100_0" + iNumberOfRow;
				}
			}

			float barW = tr_GrayBar.transform.localScale.x;
			float correctAnsBarLength = barW * progress / 100;


			if (progress > 0 && progress <= 100) {
				tr_Filler_Bar.gameObject.GetComponent<UISprite> ().fillAmount = (progress / 100) < 0.01f ? 0.01f : (progress / 100);
				UIEventListener.Get (oneRow.gameObject).onClick += rowTapped;
				lbl_PercentCorrect.GetComponent<UILabel> ().text = strPercent.ToString () + "%";
			} else {
				tr_RedBar.gameObject.SetActive (false);
				tr_Filler_Bar.gameObject.SetActive (false);
				Tr_Circle.gameObject.SetActive (false);
				UIEventListener.Get (oneRow.gameObject).onClick += rowTapped;
				lbl_PercentCorrect.GetComponent<UILabel> ().text = string.Empty;
				tr_Arrow.gameObject.SetActive (true);
			}

			lbl_WorldTitle.GetComponent<UILabel> ().text = w.subStandardIdType;
			lbl_WorldTitle.GetComponent<UILabel> ().lineWidth = (int)((tr_GrayBar.transform.localScale.x)*0.825f);
			m_lblDescription.lineWidth = (int)tr_GrayBar.transform.localScale.x;

			w = null;
			v3_Arrow = tr_GrayBar.localScale;
			iNumberOfRow++;
		}

		// Adds a trailing "MORE" button row that has no percentage and calls MoreRowTapped instead
		// of rowTapped.
		if(isShowMoreNutton){

			Transform oneRow = (Transform)Instantiate (this.m_Level_Row.transform);
			oneRow.transform.parent = this.m_LevelGridContaimer.transform;
			oneRow.localPosition = new Vector3 (0, 0, 0);
			oneRow.localScale = Vector3.one;
			lbl_WorldTitle = oneRow.FindChild("WorldTitle");
			tr_GrayBar = oneRow.FindChild("1GrayBar");
			tr_RedBar = oneRow.FindChild("2RedBar");
			lbl_PercentCorrect = oneRow.FindChild("PercentCorrect");
			tr_Arrow = oneRow.FindChild("Arrow");

			Tr_Circle = oneRow.FindChild ("Circle_Bg");
			tr_Filler_Bar = oneRow.FindChild ("Filler_Bg");
			lbl_WorldTitle.gameObject.SetActive(false);
			Tr_Circle.gameObject.SetActive (false);
			tr_Filler_Bar.gameObject.SetActive (false);
			tr_GrayBar.GetComponent<UISprite> ().spriteName = "button_without_text";
			tr_GrayBar.transform.localScale = new Vector3 (150, tr_GrayBar.transform.localScale.y, tr_GrayBar.transform.localScale.z);
			tr_GrayBar.GetComponent<UISprite> ().color = new Color (1f,1f,1f,1f);
			tr_RedBar.gameObject.SetActive(false);
			lbl_PercentCorrect.GetComponent<UILabel> ().text ="MORE";
			lbl_PercentCorrect.localPosition = new Vector3 (0,0,-3);
			lbl_PercentCorrect.localScale = new Vector3 (40,40,40);
			lbl_PercentCorrect.GetComponent<UILabel> ().color = new Color (1f,1f,1f,1f);
			lbl_PercentCorrect.GetComponent<UILabel> ().font = m_Cartoonist_kooky1;
			tr_Arrow.gameObject.SetActive(false);
			oneRow.name = "WorldRow_100_" + "00000";
			UIEventListener.Get (oneRow.gameObject).onClick += MoreRowTapped;

		}else{
			// Otherwise the stored show-more flag is cleared.
			LocalStorage.Instance.SetBool ("IS_SHOW_MORE_IN_STD_SUB_STANDARD_REPORT", false);
		}
		// Asks the NGUI grid to lay out the newly added rows on its next update.
		m_LevelGridContaimer.GetComponent<UIGrid> ().repositionNow = true;

	}


	/// <summary>
	/// Loads the alert prefab from Resources, parents it to this screen at z -25, and scales it to
	/// 1.1.
	/// </summary>
	void OpenReportPopUp(GameObject go)
	{
		if (!isTouchEnabled)return;
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		GameObject Report_alert = (GameObject)Instantiate (Resources.Load ("Prefabs/ReportAlertContainer"));
		Report_alert.transform.parent =this.transform;
		Report_alert.transform.localPosition = new Vector3 (0, 0, -25);
		Report_alert.transform.localScale = new Vector3 (1.1f, 1.1f, 1f);
	}

	/// <summary>
	/// Hides the tapped MORE row and runs initLevelRow again. The flag is cleared first, so that
	/// run does not add another MORE row.
	/// </summary>
	void MoreRowTapped(GameObject go){
		if (!isShowMoreNutton)return;
		isFristTimeDraw = false;
		isShowMoreNutton = false;
		go.SetActive(false);
		initLevelRow ();
	}
	void rowTapped (GameObject go)
	{
		if (!isTouchEnabled)
			return;

		Etcetera.ShowProgressDialog ("", "Loading...");
		isTouchEnabled = false;

		// Recovers the row number from the name built in initLevelRow. For example,
		// "WorldRow_028_03" splits into three parts, and the third parses to 3.
		string[] arrQuestion = go.name.Split ('_');
		int index = int.Parse (arrQuestion [2]);
		Util.Log ("Sub Standard Name > " + arrSubStandardId [index]+" & index > "+index);
		LocalStorage.Instance.SetString ("STANDARD_SUB_STANDARD_ID", arrSubStandardId [index]);
		LocalStorage.Instance.SetString ("STANDARD_SUB_STANDARD_DESCRIPTION", dicSubStandardDesc [arrSubStandardId [index]]);
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		SceneManager.ChangeScene( "StandardQuestionsScene",false);

	}

	List<SubStandardDesc> getWorldListFromDB ()
	{
		return SubStandardDescModel.getInstance ().getSubStandardDescForStandard(standardId);
	}

	/// <summary>
	/// Blocks further taps and returns to the standard description scene.
	/// </summary>
	void BackButtonTapped (GameObject go)
	{
		if (!isTouchEnabled)
			return;


		Etcetera.ShowProgressDialog ("", "Loading...");
		isTouchEnabled = false;
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		SceneManager.ChangeScene ("StandardDescScene",false);

	}
}
