// The world carousel (WorldSceen), the level picker for worlds 1-4 (LevelScene) and the mini-game
// level picker for worlds 5-7 (MiniGameLevelScene).
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterSelection ()
	{
		Engine.RegisterScene("WorldSceen", BuildWorldScene);
		Engine.RegisterScene("LevelScene", BuildLevelScene);
		Engine.RegisterScene("MiniGameLevelScene", BuildMiniGameLevelScene);
	}

	/// <summary>
	/// A draggable panel holding a grid, its pages laid out as the editor would have left them (so
	/// centring works before the grid's own Start); each page carries CenterOnObject and a collider.
	/// </summary>
	static GameObject[] PagedPanel (GameObject root, string[] pages, bool vertical, out UIDraggablePanel panel, out UIGrid grid)
	{
		panel = Ui.Add<UIDraggablePanel>("DragPanel", root);
		grid = Ui.Add<UIGrid>("Grid", panel.gameObject);
		grid.arrangement = vertical ? UIGrid.Arrangement.Vertical : UIGrid.Arrangement.Horizontal;
		grid.cellWidth = 1280f;
		grid.cellHeight = 720f;
		grid.sorted = true;
		Ui.Add<UICenterOnChild>(grid.gameObject);
		GameObject[] result = new GameObject[pages.Length];
		for (int i = 0; i < pages.Length; i++)
		{
			// Made in reverse, so that `tap NAME` (the last made of that name) finds the first page's
			// button; the sorted grid still shows them in name order.
			int k = pages.Length - 1 - i;
			GameObject page = Ui.Button(pages[k], grid.gameObject);
			page.AddComponent<CenterOnObject>();
			// Pages are placed one cell apart, matching the grid's cell size. For example, Zone3
			// (k = 2) sits at x = 2560, and 3_Hard (k = 2) at y = -1440.
			page.transform.localPosition = vertical ? new Vector3(0f, -720f * k, 0f) : new Vector3(1280f * k, 0f, 0f);
			// Pages are stored by k, so result[0] is still the first page even though it is made
			// last.
			result[k] = page;
		}
		return result;
	}

	static void BuildWorldScene ()
	{
		GameObject sound = Common();
		GameObject root = Ui.Obj("WorldSceen", null);
		WorldSelectorManager m = Ui.Add<WorldSelectorManager>(root);
		m.m_SoundManager = sound;
		m.m_GameBg = Ui.Sprite("GameBg", root).gameObject;
		m.m_BgOverLay = Ui.Add<UITexture>("BgOverlay", root);
		m.m_arrWolrd = PagedPanel(root, new[] { "Zone1", "Zone2", "Zone3", "Zone4", "Zone5", "Zone6", "Zone7" }, false, out m.m_DragablePanel, out m.m_MainGrid);
		m.m_ArrSeason = new GameObject[7];
		m.m_WorldInfoButtons = new GameObject[7];
		m.m_ArrSeason_ProgressBar = new GameObject[7];
		m.m_ArrSavedZombiesLable = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			GameObject zone = m.m_arrWolrd[i];
			int n = i + 1;
			m.m_ArrSeason[i] = Ui.Sprite("Season" + n, zone, "season_" + n).gameObject;
			m.m_WorldInfoButtons[i] = Ui.Button("World_Info" + n, zone);
			m.m_ArrSeason_ProgressBar[i] = Ui.Add<UISlider>("ProgressBar" + n, zone).gameObject;
			m.m_ArrSavedZombiesLable[i] = Ui.Label("SavedCount" + n, zone).gameObject;
			// The saved-zombie count starts hidden.
			m.m_ArrSavedZombiesLable[i].SetActive(false);
		}
		GameObject dots = Ui.Obj("PageDots", root);
		m.m_ArrOnOffButton = new GameObject[7];
		// The page dots are named "1" to "7", one per zone.
		for (int i = 0; i < 7; i++) m.m_ArrOnOffButton[i] = Ui.Button("" + (i + 1), dots);
		m.m_On = Ui.Sprite("PageOn", dots, "1_on").gameObject;
		m.m_LeftArrow = Ui.Button("LeftArrow", root);
		m.m_RightArrow = Ui.Button("RightArrow", root);
		m.m_BackButton = Ui.Button("BackButton", root, "Back");
		m.m_Loading_Text = Ui.Label("LoadingText", root, "Loading...").gameObject;
		m.m_Loading_Text.SetActive(false);
	}

	/// <summary>A level button with its lock, stars and (unless a boss level) number.</summary>
	static GameObject LevelButton (GameObject parent, int level, bool withNumber)
	{
		GameObject button = Ui.Button("Level" + level, parent);
		Ui.Sprite("Lock", button, "lock");
		Ui.Sprite("Stars", button, "stars_0");
		if (withNumber) Ui.Label("LevelNumber", button, "" + level);
		return button;
	}

	static void BuildLevelScene ()
	{
		GameObject sound = Common();
		GameObject root = Ui.Obj("LevelScene", null);
		LevelSelectionManager m = Ui.Add<LevelSelectionManager>(root);
		m.m_SoundManager = sound;
		m.m_GameBg = Ui.Sprite("GameBg", root).gameObject;
		m.m_LevelBg_Overlay = Ui.Add<UITexture>("LevelBgOverlay", root);
		m.m_Operator_Type = Ui.Sprite("OperatorType", root, "add").gameObject;
		m.m_arrDifficulty = PagedPanel(root, new[] { "1_Easy", "2_Medium", "3_Hard" }, true, out m.m_DragablePanel, out m.m_MainGrid);
		m.m_ArrLevel = new GameObject[21];
		m.m_ArrBossZombies = new GameObject[3];
		// Difficulties are built from Hard down to Easy, matching the reverse order in PagedPanel.
		// This way Easy's "Level1" is made last, among the buttons sharing that name.
		for (int d = 2; d >= 0; d--)
		{
			// The button for difficulty d, level i + 1 goes at index d * 7 + i: Medium level 3 is
			// index 9. The seventh level (i = 6) gets no number.
			for (int i = 0; i < 7; i++) m.m_ArrLevel[d * 7 + i] = LevelButton(m.m_arrDifficulty[d], i + 1, i < 6);
			// The boss sprite goes on each difficulty's seventh button, at index 6, 13 or 20.
			m.m_ArrBossZombies[d] = Ui.Sprite("Boss" + (d + 1), m.m_ArrLevel[d * 7 + 6], "boss_1").gameObject;
		}
		m.m_TopArrow = Ui.Button("TopArrow", root);
		m.m_BottomArrow = Ui.Button("BottomArrow", root);
		m.m_BackButton = Ui.Button("BackButton", root, "Back");
		m.m_Loading_Text = Ui.Label("LoadingText", root, "Loading...").gameObject;
		m.m_Loading_Text.SetActive(false);
	}

	static void BuildMiniGameLevelScene ()
	{
		GameObject sound = Common();
		GameObject root = Ui.Obj("MiniGameLevelScene", null);
		MiniGameLevelSelectionManager m = Ui.Add<MiniGameLevelSelectionManager>(root);
		m.m_SoundManager = sound;
		m.m_GameBg = Ui.Sprite("GameBg", root).gameObject;
		m.m_LevelBg_Overlay = Ui.Add<UITexture>("LevelBgOverlay", root);
		m.m_Operator_Type = Ui.Sprite("OperatorType", root, "level_5_title").gameObject;
		m.m_arrDifficulty = PagedPanel(root, new[] { "1_Easy" }, true, out m.m_DragablePanel, out m.m_MainGrid);
		m.m_ArrLevel = new GameObject[9];
		// The mini-game picker has one page of nine numbered levels, with no boss.
		for (int i = 0; i < 9; i++) m.m_ArrLevel[i] = LevelButton(m.m_arrDifficulty[0], i + 1, true);
		m.m_BackButton = Ui.Button("BackButton", root, "Back");
		m.m_Loading_Text = Ui.Label("LoadingText", root, "Loading...").gameObject;
		m.m_Loading_Text.SetActive(false);
		m.m_PurchaseAlertViewContainer = PurchasePopup(root);
	}
}
