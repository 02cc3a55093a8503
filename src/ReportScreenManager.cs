/*
 * Runs the report menu scene. Two buttons open the by-operator and by-standard report scenes, and
 * the back button or the Escape key returns to the splash screen. Each handler plays a click
 * sound, logs an event and changes scene. It clears isTouchEnabled first, so repeated taps during
 * the scene change do nothing.
 */
using UnityEngine;

public class ReportScreenManager : MonoBehaviour {	
	public GameObject m_GameBg;
	public GameObject m_ReportButtonByOperator;
	public GameObject m_ReportButtonByStandard;
	public GameObject m_BackButton;
	
	public GameObject m_SoundManager;
	private SoundManager soundManager;
	/// <summary>
	/// Gate for all three handlers; it is set false once a scene change starts and is never set
	/// true again in this scene.
	/// </summary>
	private bool isTouchEnabled;
	
	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(m_ReportButtonByOperator).onClick += ReportByOperatorButtonTap;
		UIEventListener.Get(m_ReportButtonByStandard).onClick += ReportByStandardButtonTap;
		UIEventListener.Get(m_BackButton).onClick += BackButtonTap;
		
		soundManager = m_SoundManager.GetComponent<SoundManager>();
		isTouchEnabled = true;
		// Hides any loading dialog still showing when the scene starts.
		Etcetera.HideProgressDialog();
		ReSizeBg ();
		
	}
	
	void ReSizeBg()
	{
		Vector3 tempVector = new Vector3 ();
		float scrW = Screen.width;
		float scrH = Screen.height;
		float scrFactor = scrW / scrH;
		
		// Scales the background by how far the screen's width/height ratio is from 0.75. For
		// example, a ratio of 1.0 gives fDiff 0.25, which widens x by 27.5% and y by 1.25%.
		float fDiff = scrFactor - 0.75f;
		tempVector = m_GameBg.transform.localScale;
		m_GameBg.transform.localScale = new Vector3 (tempVector.x + (tempVector.x * fDiff * 1.1f), tempVector.y + (tempVector.y * fDiff * 0.05f), 0);
	}
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// A new GameObject is passed only to satisfy the handler signature; the handler
			// ignores it.
			BackButtonTap(new GameObject());
		}	
	}
	
	private void ReportByOperatorButtonTap (GameObject go)
	{
		if (!isTouchEnabled) {
			return;
		}
		GameEvents.logFlurryEventWithParams ("REPORT_BY_OPERATOR_TAP", null);
		Etcetera.ShowProgressDialog ("", "Loading...");
		isTouchEnabled = false;

		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		GameEvents.logFlurryEventWithParams ("REPORT_BY_OPERATOR_BUTTON_TAP", null);
		SceneManager.ChangeScene ("ReportWorldScene", false);
	}
	private void ReportByStandardButtonTap (GameObject go)
	{
		if (!isTouchEnabled) {
			return;
		}
		GameEvents.logFlurryEventWithParams ("REPORT_BY_GRADE_TAP", null);
		Etcetera.ShowProgressDialog ("", "Loading...");
		isTouchEnabled = false;
	
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);
		GameEvents.logFlurryEventWithParams ("REPORT_BY_STANDARDR_BUTTON_TAP", null);
		SceneManager.ChangeScene ("StandardGradeScene", false);
	}
	
	private void BackButtonTap (GameObject go)
	{
		if (!isTouchEnabled) {
			return;
		}
		isTouchEnabled = false;
		soundManager.PlayAudio (SoundManager.PLAY_LIST.BOTTON_SOUND);

		GameEvents.logFlurryEventWithParams ("REPORT_SCREEN_BACK_BUTTON_TAP", null);
		SceneManager.ChangeScene ("SplashScreen", true);
	}
	
}
