/*
 * Runs the world selection screen. Start wires the back, world, info, arrow and page buttons,
 * fills each slot's sprite, saved-count label and progress bar from the database, and scrolls the
 * map to the slot stored in Settings.worldIndexId. A slot number is not the same as a world id;
 * arrDisplayOrder maps one to the other. Arrow taps, page buttons and drags all update
 * m_iCurrentWorldIndex together with Settings.worldIndexId, and UpdateGridPageControl then moves
 * the page marker, shows or hides the arrows and swaps the overlay. A world tap disables touch,
 * records the world id and opens either the level scene or the mini-game scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldSelectorManager : MonoBehaviour {
	
	public GameObject m_GameBg;
	public GameObject m_Loading_Text;
	public GameObject[] m_ArrSeason;
	public GameObject[] m_WorldInfoButtons;
	public GameObject[] m_ArrSeason_ProgressBar;
	public GameObject[] m_ArrSavedZombiesLable;
	
	/// <summary>
	/// Cleared on the first back, Escape or world tap, so a second tap cannot start another scene
	/// change.
	/// </summary>
	private bool isTouchEnable;
	private SoundManager soundManager;
	private Loop_BG_Sound_Manager loop_BG_Sound_Manager;
	
	public GameObject[] m_arrWolrd;
	
	/// <summary>
	/// One-based slot of the centered world, kept equal to Settings.worldIndexId.
	/// </summary>
	int m_iCurrentWorldIndex;

	/// <summary>
	/// Page marker x for slot 1; each later slot adds 54.
	/// </summary>
	float onX = -162f;
	float onY = 25f;
	List<int> arrNumLevel = new List<int>();
	
	public UITexture m_BgOverLay;
	
	public UIDraggablePanel m_DragablePanel;
	public UIGrid m_MainGrid;

	public GameObject m_LeftArrow;
	public GameObject m_RightArrow;
	public GameObject m_On;
	public GameObject[] m_ArrOnOffButton;
	
	/// <summary>
	/// World id for each one-based slot, stored at index slot-1; seasonTap uses the same order, so
	/// Zone1 is world 6.
	/// </summary>
	int[] arrDisplayOrder = new int[]{6,5,1,2,7,3,4};
	public GameObject m_SoundManager;
	public GameObject m_BackButton;
	// Use this for initialization
	void Start () {

		Util.Log("WorldSelectorManager Start ");
		isTouchEnable = true;
		UIEventListener.Get(m_BackButton).onClick += backButtonTap;
		
		foreach (GameObject obj in m_arrWolrd) {
            UIEventListener.Get(obj).onClick += seasonTap;
		}
		
		foreach(GameObject obj in m_WorldInfoButtons)
		{
		    UIEventListener.Get(obj).onClick += seasonTap;
		}

		init ();	
		
		m_DragablePanel.onDragFinished += DragFinished;

		soundManager = m_SoundManager.GetComponent<SoundManager>();

        // The loop restarts only when isPlayNewBgSound is set, and the flag is cleared so later
        // visits leave the current loop playing.
        if (Settings.get().isPlayNewBgSound)
        {
            loop_BG_Sound_Manager = GameObject.Find("LoopBGSoundManager").GetComponent<Loop_BG_Sound_Manager>();
            loop_BG_Sound_Manager.PlayAudio(Loop_BG_Sound_Manager.PLAY_LIST.BG_SOUND);
            Settings.get().isPlayNewBgSound = false;
        }

		
		UIEventListener.Get(m_RightArrow).onClick += NextOnTap;
		UIEventListener.Get(m_LeftArrow).onClick += PrevOnTap;
		
		
		// Must lie in 1..m_arrWolrd.Length, because ScrollMapToCurrentIndex indexes that array
		// with this value minus one.
		m_iCurrentWorldIndex = Settings.get().worldIndexId;
		ScrollMapToCurrentIndex();
		
		Util.Log("WorldSelectorManager end ");
		
		foreach (GameObject obj in m_ArrOnOffButton) {
			UIEventListener.Get(obj).onClick += OnOffButtonTapped;
		}

        ReSizeBg();
	}

    /// <summary>
    /// Widens the background as the aspect ratio rises above 0.75: x grows by 110% of the
    /// difference, y by only 5%. For 1024x768, diff is about 0.583, so x is multiplied by 1.642 and
    /// y by 1.029.
    /// </summary>
    void ReSizeBg()
    {

        Vector3 v3 = new Vector3();

        float scrW = Screen.width;
        float scrH = Screen.height;
        float factor = scrW / scrH;
        float diff = factor - 0.75f;
        v3 = m_GameBg.transform.localScale;

        m_GameBg.transform.localScale = new Vector3(v3.x + v3.x * diff * 1.1f, v3.y + v3.y * diff * 0.05f, 0);
    }
	
	// Update is called once per frame
	void Update () {

        // Escape behaves like the back button, including the isTouchEnable guard.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isTouchEnable)
                return;
			isTouchEnable = false;

            SceneManager.ChangeScene("SplashScreen", true);
        }

        
    }
	
	/// <summary>
	/// Loops over slots 1 to Constants.kNumWorlds, so that constant must not exceed the 7 entries
	/// of arrDisplayOrder or the lengths of the slot arrays. A completed world gets its "_cure"
	/// sprite and a label worded by its id: worlds 6 and 7 read the mini-game models, while world 5
	/// and all others count cured zombies.
	/// </summary>
	void init ()
	{
		
		int lCountWorld = 0;
		for (int i = 1; i <= Constants.kNumWorlds; i++) 
		{
			int lWorldId = arrDisplayOrder[i-1];
			
			if (DataBaseModel.getInstance().isWorldCompleteForWorldId (lWorldId)) {
                UISprite newSprite = m_ArrSeason[i-1].GetComponent<UISprite>();
                newSprite.spriteName = "season_" + i + "_cure";
                newSprite.MakePixelPerfect();
			} else {
                UISprite newSprite = m_ArrSeason[i-1].GetComponent<UISprite>();
                newSprite.spriteName = "season_" + i;
			}
			
			if (DataBaseModel.getInstance().isWorldCompleteForWorldId (lWorldId)) {
				
				m_ArrSavedZombiesLable[i-1].SetActive(true);
				UILabel lbl =  m_ArrSavedZombiesLable[i-1].GetComponent<UILabel> ();
				int lNum = 0;
				
				if(lWorldId == 6)
				{
					 lNum = MiniGameCountYardModel.getInstance().GetCountForCountyarde ();
					lbl.text =  lNum+" Numbers found";
				}
				else if(lWorldId == 7)
				{
					 lNum =  MiniGameNumberModel.getInstance().GetCountForNumberChase();
					lbl.text = lNum+" Treats collected"; 
				}
				else if(lWorldId == 5)
				{
					 lNum = DataBaseModel.getInstance().noOfCureZombieForWorldId (lWorldId);
					lbl.text =  lNum+" Cards collected";
				}
				else
				{
					 lNum = DataBaseModel.getInstance().noOfCureZombieForWorldId (lWorldId);
					lbl.text =  lNum+" ZOMBIES SAVED";
				}
				
				//Find totlal Cure Count
					lCountWorld++;
			}

            // The progress bar is set for every world, whether or not it is complete.
            UISlider slider = m_ArrSeason_ProgressBar[i - 1].GetComponent<UISlider>();
            slider.sliderValue = DataBaseModel.getInstance().getProgressForWorld(lWorldId);
		}
			
	}

	/// <summary>
	/// Relies on UpdateGridPageControl hiding the right arrow at the last world, so taps stop at
	/// kNumWorlds.
	/// </summary>
	void NextOnTap(GameObject go)
	{
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		
		m_iCurrentWorldIndex++;
		Settings.get().worldIndexId++;
		
	    ScrollMapToCurrentIndex();
	}

	void  PrevOnTap(GameObject go)
	{
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		
		m_iCurrentWorldIndex--;
		Settings.get().worldIndexId--;
		ScrollMapToCurrentIndex();
	}
	
	/// <summary>
	/// After a drag, the grid is recentered and the name of the centered child, such as "Zone3",
	/// becomes current index 3.
	/// </summary>
	void DragFinished()
	{
		m_MainGrid.GetComponent<UICenterOnChild>().Recenter();

		var centeredObject = m_MainGrid.GetComponent<UICenterOnChild>().centeredObject;
		string nextZoneName = centeredObject.name;//"Zone1"
		m_iCurrentWorldIndex = GetZoneIndexForZone(nextZoneName);
		Settings.get().worldIndexId = m_iCurrentWorldIndex;

		UpdateGridPageControl();
	}
	
	/// <summary>
	/// Any name other than Zone1 to Zone7 gives 0.
	/// </summary>
	int GetZoneIndexForZone(string zoneName)
	{
		int index = 0;
		if(zoneName.Equals ("Zone1"))
			index = 1;
		else if(zoneName.Equals ("Zone2"))
			index = 2;
		else if(zoneName.Equals ("Zone3"))
			index = 3;
		else if(zoneName.Equals ("Zone4"))
			index = 4;
		else if(zoneName.Equals ("Zone5"))
			index = 5;
		else if(zoneName.Equals ("Zone6"))
			index = 6;
		else if(zoneName.Equals ("Zone7"))
			index = 7;
			
		return index;
		
	}
	
	void ScrollMapToCurrentIndex()
	{
		// Clears any delayed call to this method, then scrolls at once.
		CancelInvoke("ScrollMapToCurrentIndex");
			GameObject go = m_arrWolrd[m_iCurrentWorldIndex-1];
			
			go.GetComponent<CenterOnObject>().CenterOnThis();

			UpdateGridPageControl();
	}
		
		void UpdateGridPageControl()
		{
			// Marker x is onX plus 54 per slot, so slot 3 gives -162 + 108 = -54, and the sprite
			// becomes "3_on".
			m_On.transform.localPosition = new Vector3(onX + 54 * (m_iCurrentWorldIndex - 1), onY, m_On.transform.localPosition.z);
            m_On.GetComponent<UISprite>().spriteName = "" + m_iCurrentWorldIndex + "_on";
			
			
			if(m_iCurrentWorldIndex >= Constants.kNumWorlds)
				m_RightArrow.SetActive(false);
			else {
				m_RightArrow.SetActive(true);
			}
			
			if(m_iCurrentWorldIndex <= 1)
				m_LeftArrow.SetActive(false);
			else {
				m_LeftArrow.SetActive(true);
			}
			
			// Overlays cycle through four textures: slots 1-4 use overlays 1-4, slot 5 uses 1 and
			// slot 7 uses 3.
			string strTexture = "world_overlay/world_overlay_"+((m_iCurrentWorldIndex-1)%4+1);
			m_BgOverLay.mainTexture = (Texture)Resources.Load(strTexture);
		}
		
		void OnOffButtonTapped(GameObject go)
		{
			soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
			// Each page button's name must be its slot number as text, since int.Parse throws
			// otherwise.
			m_iCurrentWorldIndex = int.Parse(go.name);
			Settings.get().worldIndexId = m_iCurrentWorldIndex;
			UpdateGridPageControl();
			ScrollMapToCurrentIndex();
		}
		
		
	
	void backButtonTap(GameObject go)
    {
		if(!isTouchEnable)
			return;
			
		isTouchEnable = false;
		
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		
		SceneManager.ChangeScene("SplashScreen", true);
    }
	
	/// <summary>
	/// A Zone and a World_Info object with the same digit select the same world; a name matching
	/// neither leaves worldId unchanged. Difficulty is reset to 1 on every selection.
	/// </summary>
	void seasonTap(GameObject go)
	{
		
		if(!isTouchEnable)
			return;
		
		isTouchEnable = false;
		
		soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
		
		if(go.name.Equals ("Zone1") ||  go.name.Equals ("World_Info1"))
		{
			Settings.get().worldId = 6;
		}
		else if(go.name.Equals ("Zone2") ||  go.name.Equals ("World_Info2"))
		{
			Settings.get().worldId = 5;
		}
		else if(go.name.Equals ("Zone3") ||  go.name.Equals ("World_Info3"))
		{
			Settings.get().worldId = 1;
		}
		else if(go.name.Equals ("Zone4") ||  go.name.Equals ("World_Info4"))
		{
			Settings.get().worldId = 2;
		}
		else if(go.name.Equals ("Zone5") ||  go.name.Equals ("World_Info5"))
		{
			Settings.get().worldId = 7;
		}
		else if(go.name.Equals ("Zone6") ||  go.name.Equals ("World_Info6"))
		{
			Settings.get().worldId = 3;
		}
		else if(go.name.Equals ("Zone7") ||  go.name.Equals ("World_Info7"))
		{
			Settings.get().worldId = 4;
		}
		
		Settings.get().difficultyId = 1;
		
		m_Loading_Text.SetActive(true);
		
		// The scene change runs 0.1 s after the loading label is activated.
		Invoke("loadLevelScen",0.1f);
	}
	
	/// <summary>
	/// Worlds 1-4 open the level scene; any other id, such as 5, 6 or 7, opens the mini-game level
	/// scene.
	/// </summary>
	void loadLevelScen()
	{
		CancelInvoke("loadLevelScen");
		
		int WorldID = Settings.get().worldId ;
		
		if( WorldID >= 1 && WorldID <= 4)
    		SceneManager.ChangeScene("LevelScene", true);
		else
		{
    		SceneManager.ChangeScene("MiniGameLevelScene", true);
		}
	}
}
