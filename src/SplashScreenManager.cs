/*
 * Drives the splash screen. Start wires each button to a tap handler, scales the background to the
 * screen shape, and keeps input blocked behind isTouchActive until the local database is ready. On
 * an early launch, coroutines wait, copy the bundled database into persistent storage if it is
 * absent, migrate it, and then set isMigrateToLatestDone so that later launches migrate directly
 * in Start. The settings panel, its reset confirmation and the purchase prompt each have a flag,
 * and Update reads these flags to decide what Escape closes. Play and Report leave the screen
 * through SceneManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public enum PurchaseStatus
{
	Success,
	Cancelled,
	Failure,
	NoAccount,
}; 

public class SplashScreenManager : MonoBehaviour {
		
	public GameObject m_AlertViewContainer;
	public GameObject m_YesButton;
	public GameObject m_NoButton;
	public GameObject m_PlayButton;
	public GameObject m_SettingsButton;
	public GameObject m_SettingsContainer;
	public GameObject m_SettingsBg;
	public GameObject m_Donebutton;
	public GameObject m_MusicButton;
	public GameObject m_SoundFXButton;
	public GameObject m_ResetButton;
	public GameObject m_ReStoreButton;
	public GameObject m_SoundSlider;
	public GameObject m_Loading_Text;
	public GameObject m_Achievements;
	public GameObject m_SoundManager;
	public GameObject m_ReportButton;
	public GameObject m_SplshBG;
	public GameObject m_UnlockAllLevelsButton;
	
	private float scrW;
	private float scrH;
	private float factor;
	private float diff;
	/// <summary>
	/// True while the settings panel is shown; Play, Report and Unlock All ignore taps while it is
	/// set, and Escape closes the panel instead of offering to quit.
	/// </summary>
	private bool isSettingOpen;
	/// <summary>
	/// False until database preparation finishes; Play, Settings, Report and Unlock All return
	/// early while it is false.
	/// </summary>
	private bool isTouchActive;
	/// <summary>
	/// True while the reset confirmation covers the settings panel, so Escape answers No instead of
	/// closing settings.
	/// </summary>
	private bool isPopUpOpen;
	private Vector3 v3Scale = Vector3.one;
	private SoundManager soundManager;
	private bool isShowAchievementsButton;
    private Loop_BG_Sound_Manager loop_BG_Sound_Manager;
    [SerializeField]
    GameObject m_LoopBGSoundManager;
	
	public GameObject m_PurchaseAlertViewContainer;
	private bool isUnLockWorld;
	/// <summary>
	/// True while the purchase prompt opened by Report is shown; Escape hides it and
	/// PurchaseSuccessfullEvent clears it.
	/// </summary>
	private bool isUnLockWorldPopUpOpen;

	/// <summary>
	/// Runs when ITEM_PURCHASE is broadcast: it re-reads the unlock flag from Settings so the
	/// purchase takes effect, closes the prompt and hides the progress dialog.
	/// </summary>
	void PurchaseSuccessfullEvent()
	{
		isUnLockWorld = Settings.get().UnlockAllWorlds;
		Debug.Log(" PurchaseSuccessfullEvent isUnLockWorld : "+isUnLockWorld);
		
		m_PurchaseAlertViewContainer.SetActive( false );
		isUnLockWorldPopUpOpen = false;
		
		Etcetera.HideProgressDialog();
	}

    /// <summary>
    /// Creates the loop object only when none named LoopBGSoundManager exists, so coming back to
    /// this screen adds no second copy. The copy is renamed because Instantiate appends "(Clone)",
    /// and Start looks it up by the exact name.
    /// </summary>
    void Awake()
    {
        if (GameObject.Find("LoopBGSoundManager") == null && m_LoopBGSoundManager!=null)
        {
            GameObject gm = (GameObject)Instantiate(m_LoopBGSoundManager, Vector3.zero, Quaternion.identity);
            gm.name = "LoopBGSoundManager";
        }
    }
	
	// Use this for initialization
	void Start () {
		isTouchActive = false;
		isUnLockWorldPopUpOpen = false;
		
        // The listener is registered under the same literal as Messeges.ITEM_PURCHASE, so
        // broadcasts of that constant reach PurchaseSuccessfullEvent.
        Messenger.Cleanup();
		Messenger.AddListener("ITEM_PURCHASE",new Callback(PurchaseSuccessfullEvent));
		
		//Check is Player purchase
		isUnLockWorld = Settings.get().UnlockAllWorlds;
		m_PurchaseAlertViewContainer.SetActive( false );
		
		// Time.timeScale is global and survives scene changes, so it is reset to normal speed
		// here.
		Time.timeScale = 1;
		scrW = Screen.width;
		scrH = Screen.height;
		factor = scrW/scrH;
		diff = factor - 1.775f;
        // Each handler receives the tapped GameObject; handlers that must not run during loading
        // or while settings are open check the flags themselves.
        UIEventListener.Get(m_PlayButton).onClick += playButtonTap;
        UIEventListener.Get(m_SettingsButton).onClick += settingsButtonTap;
        UIEventListener.Get(m_Donebutton).onClick += donebuttonTap;
        UIEventListener.Get(m_ResetButton).onClick += resetButtonTap;
        UIEventListener.Get(m_ReStoreButton).onClick += RestorePurchasesButtonOnTap;
        UIEventListener.Get(m_MusicButton).onClick += MusicButtonTapped;
        UIEventListener.Get(m_SoundFXButton).onClick += SoundFXButtonTapped;
        UIEventListener.Get(m_YesButton).onClick += yesButtonTap;
        UIEventListener.Get(m_NoButton).onClick += noButtonTap;
        UIEventListener.Get(m_UnlockAllLevelsButton).onClick += UnlockAllLevelsButtonTapped;
        UIEventListener.Get(m_ReportButton).onClick += ReportButtonTap;
		
		m_Loading_Text.SetActive(false);
		isSettingOpen = false;
		isPopUpOpen = false;
		isShowAchievementsButton = false;
		soundManager = m_SoundManager.GetComponent<SoundManager>();
        // Relies on Awake having created or found the object named LoopBGSoundManager; Unity runs
        // the scene's Awake calls before Start.
        loop_BG_Sound_Manager = GameObject.Find("LoopBGSoundManager").GetComponent<Loop_BG_Sound_Manager>();
        ReSizeBg();

        // The first-launch path runs as a coroutine and leaves touch disabled until it ends; once
        // the flag is stored, migration runs synchronously here and input is enabled at once.
        if (!Settings.get().isMigrateToLatestDone)
        {
            StartCoroutine(CopyDB_OR_Migrate());
        }
        else
        {
            Database.MigrateSchemaToLatest();
            isTouchActive = true;
        }
        if (loop_BG_Sound_Manager)
            loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.BG_SOUND);
    }

    /// <summary>
    /// Scales the splash background down when the aspect ratio is above 1.775 and up when it is
    /// below, by 5% of the scale per unit of difference; a 2000x1000 screen gives factor 2.0 and
    /// diff 0.225, so each axis is multiplied by 0.98875.
    /// </summary>
    void ReSizeBg()
    {
        Vector3 v3 = new Vector3();

        float scrW = Screen.width;
        float scrH = Screen.height;
        float factor = scrW / scrH;
        float diff = factor - 1.775f;
        v3 = m_SplshBG.transform.localScale;

        m_SplshBG.transform.localScale = new Vector3(v3.x - v3.x * diff * 0.05f, v3.y - v3.y * diff * 0.05f, 0);
    }
   
   /// <summary>
   /// After a half-second wait, checks persistent storage for the database file. If the file is
   /// there, it migrates behind a "Loading..." dialog; if not, it hands over to MoveDb, which ends
   /// the same way. Both branches set isMigrateToLatestDone only after migration returns, so a run
   /// that is cut short starts again on the next launch.
   /// </summary>
   IEnumerator CopyDB_OR_Migrate()
    {
        isTouchActive = false;
        yield return new WaitForSeconds(0.5f);

        bool isUnityFileExists =   File.Exists(Application.persistentDataPath + "/MathVsZombiesDB.db");
        if (isUnityFileExists)
        {
            Etcetera.ShowProgressDialog(string.Empty, "Loading...");
            yield return new WaitForSeconds(0.5f);
            Util.Log("MigrateSchemaToLatest 1 " + DateTime.UtcNow.ToString());
            Database.MigrateSchemaToLatest();
            Util.Log("MigrateSchemaToLatest  2 " + DateTime.UtcNow.ToString());
            yield return new WaitForSeconds(0.5f);
            Etcetera.HideProgressDialog();
            isTouchActive = true;
            Settings.get().isMigrateToLatestDone = true;
        }
        else
        {
            StartCoroutine(MoveDb());
        }
    }

    /// <summary>
    /// Copies the bundled database from streaming assets into persistent storage, replacing any
    /// file already there, then migrates it behind the loading dialog.
    /// </summary>
    IEnumerator MoveDb()
    {
        Util.Log("MigrateSchemaToLatest 0 " + DateTime.UtcNow.ToString());
        byte[] data;
        string filePath = Application.streamingAssetsPath + "/MathVsZombiesDB.db";

        // Streaming asset paths that are URLs cannot be read through File, so the bytes are
        // fetched with WWW and the coroutine resumes once the download finishes.
        if (filePath.Contains("://"))
        {
            Util.Log("filePath latest" + filePath);
            // Android
            WWW www = new WWW(filePath);
            yield return www;
            data = www.bytes;

            Util.Log("SCRIPT:::in APK " + data);
        }
        else
        {
            data = File.ReadAllBytes(filePath);
        }

        StreamWriter fileWriter = null;
        filePath = Application.persistentDataPath + "/MathVsZombiesDB.db";
        File.WriteAllBytes(filePath, data);

        Etcetera.ShowProgressDialog(string.Empty, "Loading...");
        yield return new WaitForSeconds(0.5f);

        Util.Log("MigrateSchemaToLatest 1 " + DateTime.UtcNow.ToString());
        Database.MigrateSchemaToLatest();
        Util.Log("MigrateSchemaToLatest  2 " + DateTime.UtcNow.ToString());

        yield return new WaitForSeconds(0.5f);
        Etcetera.HideProgressDialog();
        isTouchActive = true;
        Settings.get().isMigrateToLatestDone = true;
    }
	
	// Update is called once per frame
	void Update () {
        // Escape closes the innermost open layer first: the reset confirmation (answered as No),
        // then the settings panel, then the purchase prompt; it asks about quitting only when none
        // of these is open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isSettingOpen)
            {
                // Neither handler reads its GameObject argument, so null is passed.
                GameObject go=null;
                if (isPopUpOpen)
                    noButtonTap(go);
                else
                    donebuttonTap(go); 
            }
            else if (isUnLockWorldPopUpOpen)
            {	
                m_PurchaseAlertViewContainer.SetActive( false );
                isUnLockWorldPopUpOpen = false;
            }
            else
            {
                Etcetera.ShowAlert("Quit", "Do you want to quit the game?", "Yes", "No", (string clicked) =>
                {
                    // Quits only when the pressed button's label contains "Yes"; any other answer
                    // leaves the game running.
                    if (clicked.Contains("Yes"))
                    {
                        Application.Quit();
                    }
                    else
                    {
                    }
                });
            }
        }
    }
	/// <summary>
	/// Starts from the first world: worldId and worldIndexId are set to 1 so the world selector
	/// opens on its first slot, and the scene change is delayed 0.1 s after the loading label is
	/// shown.
	/// </summary>
	void playButtonTap(GameObject go){
		if(isSettingOpen || !isTouchActive)
			return;
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		m_Loading_Text.SetActive(true);
		GameEvents.logFlurryEventWithParams("MvZ_PLAY", null);
		Settings.get().worldId = 1;
        Settings.get().worldIndexId = 1; 
        Invoke("loadInGameScene", 0.1f);
	}
	/// <summary>
	/// Two quick taps on Play schedule two calls; this CancelInvoke drops the second, so the scene
	/// changes once.
	/// </summary>
	void loadInGameScene(){
		CancelInvoke("loadInGameScene");
        SceneManager.ChangeScene("WorldSceen", true);
	}
	/// <summary>
	/// The ON/OFF labels are refreshed from Settings each time the panel opens.
	/// </summary>
	void settingsButtonTap(GameObject go){
		if(!isTouchActive)
			return;
		
		m_SettingsContainer.SetActive( true );
		UILabel lbl;
		lbl = m_MusicButton.GetComponentInChildren<UILabel>();
		SetButtonStatus (lbl,Settings.get().isMusicOn);
		lbl = m_SoundFXButton.GetComponentInChildren<UILabel>();
		SetButtonStatus (lbl,Settings.get().isSoundFX);
		GameEvents.logFlurryEventWithParams("MvZ_SETTINGS", null);
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		isSettingOpen = true;
    }		
	void donebuttonTap(GameObject go) {
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		isSettingOpen = false;
		m_SettingsContainer.SetActive( false );
    }		
	/// <summary>
	/// Toggles music and applies it at once by starting or stopping the loop object; the label is
	/// searched for under the tapped object, so go must be the music button.
	/// </summary>
	void MusicButtonTapped(GameObject go){
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		Settings.get().isMusicOn = Settings.get().isMusicOn ? false : true;
		GameEvents.logFlurryEventWithParams("MUSIC_BUTTON_TAP", null);
        if (Settings.get().isMusicOn)
            loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.BG_SOUND);
        else
            loop_BG_Sound_Manager.StopAudio();

		UILabel lbl = go.GetComponentInChildren<UILabel>();
		SetButtonStatus (lbl,Settings.get().isMusicOn);
	}
	/// <summary>
	/// Only the stored isSoundFX flag and the button label change here.
	/// </summary>
	void SoundFXButtonTapped(GameObject go){
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		GameEvents.logFlurryEventWithParams("SOUND_FX_BUTTON_TAP", null);
		Settings.get().isSoundFX = Settings.get().isSoundFX ? false : true;
		UILabel lbl = go.GetComponentInChildren<UILabel>();
		SetButtonStatus (lbl,Settings.get().isSoundFX);

	}
	void SetButtonStatus(UILabel lbl,bool value){
        
        if (value) 
        {
			lbl.text = "ON";
		}else {
			lbl.text = "OFF";
		}
    }
	/// <summary>
	/// Hides the settings background, Done and Reset while the confirmation is up; yesButtonTap and
	/// noButtonTap show all three again and clear isPopUpOpen.
	/// </summary>
	void resetButtonTap(GameObject go){
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		GameEvents.logFlurryEventWithParams("SETTING_DATA_RESET_TAP", null);
		isPopUpOpen = true;
		m_SettingsBg.SetActive( false );
		m_Donebutton.SetActive( false );
		m_ResetButton.SetActive( false );
		m_AlertViewContainer.SetActive( true );
    }
	void yesButtonTap(GameObject go){
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		GameEvents.logFlurryEventWithParams("SETTING_DATA_RESET_YES_TAP", null);
		// Level progress is reset without a player id, while question statistics and the
		// resetCountFromCountyard and resetCountFromNumberChase counts are reset for the id stored
		// under PLAYER_DI.
		DataBaseModel.getInstance().resetLevelProgress();
		string playerDI = LocalStorage.Instance.GetString("PLAYER_DI");
		DataBaseModel.getInstance().resetQuestionStats(playerDI);
		DataBaseModel.getInstance().resetCountFromCountyard(playerDI);
		DataBaseModel.getInstance().resetCountFromNumberChase(playerDI);
		m_AlertViewContainer.SetActive( false );
		m_Donebutton.SetActive( true );
		m_ResetButton.SetActive( true );
		m_SettingsBg.SetActive( true );
		isPopUpOpen = false;
    }
	void noButtonTap(GameObject go){
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		GameEvents.logFlurryEventWithParams("SETTING_DATA_RESET_NO_TAP", null);
		m_AlertViewContainer.SetActive( false );
		m_Donebutton.SetActive( true );
		m_ResetButton.SetActive( true );
		m_SettingsBg.SetActive( true );
		isPopUpOpen = false;
    }

    /// <summary>
    /// Opens the report scene only when all worlds are unlocked; otherwise it shows the purchase
    /// prompt and marks it open so Escape can close it.
    /// </summary>
    void ReportButtonTap(GameObject go)
    {

        if (isSettingOpen || !isTouchActive)
            return;
        
		if(Settings.get().UnlockAllWorlds)		
		{
			soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
			GameEvents.logFlurryEventWithParams("REPORT_BUTTON_TAP", null);
			
			SceneManager.ChangeScene("ReportScreen", true);
		}
		else
		{
			m_PurchaseAlertViewContainer.SetActive( true );			
			m_PurchaseAlertViewContainer.GetComponent<PurchaseAlertViewManagerScript>().ShowAlertView();
			isUnLockWorldPopUpOpen = true;
		}
    }		
	/// <summary>
	/// Unlocks every level through the database model, with no sound or confirmation, under the
	/// same guards as Play.
	/// </summary>
	void UnlockAllLevelsButtonTapped(GameObject go){
		if(isSettingOpen || !isTouchActive)
			return;
		DataBaseModel.getInstance().UnlockAllLevels();	
	}
	/// <summary>
	/// With no network, only an alert is shown and no progress dialog opens. Otherwise a waiting
	/// dialog is shown and product data is requested, and TimeoutLoading removes the dialog four
	/// seconds later whether or not the request has finished.
	/// </summary>
	void RestorePurchasesButtonOnTap(GameObject go)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Etcetera.ShowAlert("Purchase", "Please check the internet connection and try again.", "Ok");
			return;
		}
	
		Etcetera.ShowProgressDialog(string.Empty, "Waiting...");
			
		June.Payments.PurchaseManager.Instance.RequestProductData();		
		
		Etcetera.ShowAlert("Restore Purchases", "Restore purchase completed.", "OK");
		
		//Time out Delegate
		Invoke("TimeoutLoading", 4f);
	}
	
	void TimeoutLoading()
	{
		
		Etcetera.HideProgressDialog();
		Etcetera.HideProgressDialog();
	}
}
