/*
 * Shows per-operator accuracy on a report screen and sends taps on to a pattern report or back to
 * the report screen. Start measures the screen aspect ratio, wires the back button, and fills one
 * progress bar per world from the report model. It then shifts the left and right containers and
 * stretches the background by how far that ratio exceeds 0.75. An operator tap stores the chosen
 * world id and a show-more flag in LocalStorage before changing scene. isTouchEnabled blocks the
 * navigation handlers until Start ends and again after the first navigation tap.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ReportOperatorManager : MonoBehaviour
{
	Vector3 v3Scale = Vector3.one;
	public GameObject  m_InGameBG;
	public GameObject m_BackButton;
	public GameObject[] 
	arrButton,
	m_ArrMedal,
	m_ArrTickMark,
	m_LeftContainer,
	m_RightContainer,
	m_progressBar;
	public GameObject m_SoundManager;
	SoundManager soundManager;

	/// <summary>
	/// Set once in Start; diff is the aspect ratio minus 0.75 and scales the horizontal shifts in
	/// changeButtonPos.
	/// </summary>
	float scrW,scrH,factor,diff;
	bool isTouchEnabled;
	void Start ()
	{
		scrW = Screen.width;
		scrH = Screen.height;
		factor = scrW / scrH;
		diff = factor - 0.75f;
		UIEventListener.Get (m_BackButton).onClick += BackButtonTapped;
		InitAndUpdateUI();
		soundManager = m_SoundManager.GetComponent<SoundManager> ();
		// diff must already be computed here, since changeButtonPos reads the field rather than
		// measuring the screen itself.
		changeButtonPos ();
		isTouchEnabled = true;
		Etcetera.HideProgressDialog();
		
		ReSizeBg ();
	}
	
	/// <summary>
	/// Widens the background by diff*1.1 and heightens it by diff*0.05 of its current scale, and
	/// sets z to 0. For example, at 1024x768 f is 1.333 and diff is 0.583, so x grows by about 64%
	/// and y by about 3%.
	/// </summary>
	void ReSizeBg()
	{
		Vector3 screen_scale = new Vector3 ();
		float w = Screen.width;
		float h = Screen.height;
		float f = w / h;
		float diff = f - 0.75f;
		screen_scale = m_InGameBG.transform.localScale;
		m_InGameBG.transform.localScale = new Vector3 (screen_scale.x+screen_scale.x*diff*1.1f, screen_scale.y + screen_scale.y * diff * 0.05f, 0);						
	}
	void Update()
	{
		// Unity also reports the Android back button as Escape, so both go through the same
		// guarded handler.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackButtonTapped(null);
			return;
		}
					
	}

	#region Function

	/// <summary>
	/// World i drives m_progressBar[i], arrButton[i] and m_RightContainer[i], so each array needs
	/// at least as many entries as the model returns worlds.
	/// </summary>
	void InitAndUpdateUI ()
	{
		List<ReportWorld> arrWorld = new List<ReportWorld> ();
		arrWorld = getWorldListFromDB ();
		float percentTotal = 100;
		for (int index = 0; index < arrWorld.Count; index++) {
			ReportWorld w = arrWorld [index];
			// A totalCount of 0 yields NaN or infinity. Both fail the range test below and take
			// the else branch.
			float progress = ((float)w.correctCount / (float)w.totalCount) * 100;
			Transform tr_BG_Bar = m_progressBar[index].transform.FindChild ("BG_Bar");
			Transform tr_Filler_Bar = m_progressBar[index].transform.FindChild ("Filler_Bar");
			Transform lbl_PercentCorrect = m_progressBar[index].transform.FindChild ("PercentCorrect");

			float barW = tr_BG_Bar.transform.localScale.x;
			float correctAnsBarLength = barW * progress / 100;


			if (progress > 0 && progress <= 100) {
				// Very small shares are raised to 1% so the filler stays visible. For example,
				// progress 0.5 gives 0.005, which becomes a fillAmount of 0.01.
				tr_Filler_Bar.gameObject.GetComponent<UISprite> ().fillAmount = (progress / 100) < 0.01f ? 0.01f : (progress / 100);
				UIEventListener.Get (arrButton [index]).onClick += TapOnOperatorButton;
				// Below 1% the label rounds up and otherwise down. So 0.4 shows "1%" and 57.9
				// shows "57%".
				lbl_PercentCorrect.gameObject.GetComponent<UILabel> ().text = string.Empty + (progress < 1 ? Math.Ceiling(progress) : Math.Floor(progress)) + "%";
			} else {
				// With no progress, the bar is hidden and the arrow is shown instead, but the
				// button still opens the pattern report.
				m_progressBar[index].SetActive(false);
				Transform tr_Arrow = m_RightContainer[index].transform.FindChild("Arrow") ;
				tr_Arrow.gameObject.SetActive(true);
				UIEventListener.Get (arrButton [index]).onClick += TapOnOperatorButton;
			}

		}
	}

	/// <summary>
	/// Moves each container's x away from zero in proportion to diff. For example, x = 200 with
	/// diff 0.583 becomes 200 + 200*0.583*0.7 ≈ 281.6, while an x of 0 stays put.
	/// </summary>
	void changeButtonPos(){
		for (int index = 0; index < m_LeftContainer.Length; index++) {
			v3Scale = m_LeftContainer[index].transform.localPosition;
			m_LeftContainer[index].transform.localPosition = new Vector3 (v3Scale.x+v3Scale.x*diff*0.7f, v3Scale.y, v3Scale.z);
		}
		for (int index = 0; index < m_RightContainer.Length; index++) {
			v3Scale = m_RightContainer[index].transform.localPosition;
			m_RightContainer[index].transform.localPosition = new Vector3 (v3Scale.x+v3Scale.x*diff*0.7f, v3Scale.y, v3Scale.z);
		}
	}

	/// <summary>
	/// Loads the alert prefab from Resources, parents it to this screen at z -25, and scales it to
	/// 1.1.
	/// </summary>
	void OpenPopUpScreen(GameObject go)
	{
		if(!isTouchEnabled)return;
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		GameObject Report_alert = (GameObject)Instantiate (Resources.Load ("Prefabs/ReportAlertContainer"));
		Report_alert.transform.parent =this.transform;
		Report_alert.transform.localPosition = new Vector3 (0, 0, -25);
		Report_alert.transform.localScale = new Vector3 (1.1f, 1.1f, 1f);
	}

	void TapOnOperatorButton (GameObject go)
	{
		if(!isTouchEnabled)return;
		Etcetera.ShowProgressDialog ("", "Loading...");
		// Further taps are ignored from here on, so a fast double tap cannot queue a second scene
		// change.
		isTouchEnabled = false;
		// The world id comes from the button's GameObject name, 1 to 5. A name that matches none
		// of these leaves whatever id was stored before.
		if (go.name.Equals ("0Add_Button")) {
			GameEvents.logFlurryEventWithParams ("BY_OPERATOR_ADDITION_TAP", null);
			LocalStorage.Instance.SetInt ("REPORT_SELECTED_WORLD_ID", 1);

		} else if (go.name.Equals ("1Sub_Button")) {
			GameEvents.logFlurryEventWithParams ("BY_OPERATOR_SUBTRACTION_TAP", null);
			LocalStorage.Instance.SetInt ("REPORT_SELECTED_WORLD_ID", 2);

		} else if (go.name.Equals ("2Mul_Button")) { 
			GameEvents.logFlurryEventWithParams ("BY_OPERATOR_MULTIPLICATION_TAP", null);
			LocalStorage.Instance.SetInt ("REPORT_SELECTED_WORLD_ID", 3);

		} else if (go.name.Equals ("3Div_Button")) { 
			GameEvents.logFlurryEventWithParams ("BY_OPERATOR_DIVISION_TAP", null);
			LocalStorage.Instance.SetInt ("REPORT_SELECTED_WORLD_ID", 4);

		} else if (go.name.Equals ("4Compare_Button")) { 
			GameEvents.logFlurryEventWithParams ("BY_OPERATOR_COMPARISON_TAP", null);
			LocalStorage.Instance.SetInt ("REPORT_SELECTED_WORLD_ID", 5);

		}
		LocalStorage.Instance.SetBool ("IS_SHOW_MORE_IN_OP_PATTERN_REPORT", true);
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		SceneManager.ChangeScene("ReportPetternScene",false);

	}
	void BackButtonTapped (GameObject go)
	{

		if(!isTouchEnabled)return;
		isTouchEnabled = false;
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		SceneManager.ChangeScene( "ReportScreen",false);

	}

	/// <summary>
	/// Only the first comparison-card entry, if any, is appended after the quiz-level worlds.
	/// </summary>
	List<ReportWorld> getWorldListFromDB ()
	{
		List<ReportWorld> lstWorld = ReportWorldModel.getInstance ().getQuizLevelFor ();
		List<ReportWorld> lstWorldCompCard = ReportWorldModel.getInstance ().getQuizLevelForCompareCard ();
		if(lstWorldCompCard.Count > 0){
			lstWorld.Add(lstWorldCompCard[0]);
		}
		return lstWorld;
	}

	#endregion
}
