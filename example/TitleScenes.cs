// The title screen (SplashScreen), the loading scene, the DatabaseSample scene and the prefabs they use.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterTitle ()
	{
		Engine.RegisterPrefab("GameManager", () => new GameObject("GameManager"));
		Engine.RegisterPrefab("FlurrySessionManager", () =>
		{
			GameObject go = new GameObject("FlurrySessionManager");
			// Unity throws if this tag is not defined in the project's tags.
			go.tag = "FlurrySessionManager";
			go.AddComponent<FlurrySessionManager>();
			return go;
		});
		Engine.RegisterPrefab("LoopBGSoundManager", () =>
		{
			GameObject go = new GameObject("LoopBGSoundManager");
			go.AddComponent<AudioSource>();
			go.AddComponent<Loop_BG_Sound_Manager>();
			return go;
		});
		Engine.RegisterScene("SplashScreen", BuildSplashScreen);
		Engine.RegisterScene("LoadingScene", BuildLoadingScene);
		// A scene holding only the sample component, which upgrades the database when it starts.
		Engine.RegisterScene("DatabaseSample", () => Ui.Add<Database_Sample>("DatabaseSample", null));
	}

	/// <summary>A title button as NGUI has it: a caption label, tinted by UIButton on hover and press.</summary>
	static GameObject TitleButton (string name, GameObject parent, string text)
	{
		GameObject go = Ui.Button(name, parent, text);
		// The tint goes on the caption child, found by the button name plus "Label".
		Ui.Add<UIButton>(go).tweenTarget = go.transform.Find(name + "Label").gameObject;
		return go;
	}

	/// <summary>The objects every game scene finds by name: the analytics and game managers and the sound effects.</summary>
	public static GameObject Common ()
	{
		// Every call makes a new GameInitializer and a new sound object at the scene root. Each
		// scene builder calls it once.
		GameInitializer init = Ui.Add<GameInitializer>("GameInitializer", null);
		Ui.Set(init, "m_GameManager", Ui.Prefab("GameManager"));
		Ui.Set(init, "m_FlurrySessionManager", Ui.Prefab("FlurrySessionManager"));
		// The name stays spelled "SoundManger" because the scenes find this object by name.
		GameObject sound = Ui.Obj("SoundManger", null);
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundManager>();
		return sound;
	}

	static void BuildSplashScreen ()
	{
		GameObject sound = Common();
		GameObject root = Ui.Obj("SplashScreen", null);
		SplashScreenManager m = Ui.Add<SplashScreenManager>(root);
		m.m_SoundManager = sound;
		Ui.Set(m, "m_LoopBGSoundManager", Ui.Prefab("LoopBGSoundManager"));
		m.m_SplshBG = Ui.Sprite("SplashBG", root).gameObject;
		m.m_PlayButton = TitleButton("PlayButton", root, "Play");
		// The Return key also presses Play.
		Ui.Add<UIButtonKeyBinding>(m.m_PlayButton).keyCode = KeyCode.Return;
		m.m_SettingsButton = TitleButton("SettingsButton", root, "Settings");
		m.m_ReportButton = TitleButton("ReportButton", root, "Report");
		m.m_UnlockAllLevelsButton = TitleButton("UnlockAllLevelsButton", root, "Unlock all levels");
		m.m_Achievements = Ui.Obj("Achievements", root, false);
		m.m_Loading_Text = Ui.Label("LoadingText", root, "Loading...").gameObject;

		GameObject settings = Ui.Obj("SettingsContainer", root, false);
		m.m_SettingsContainer = settings;
		m.m_SettingsBg = Ui.Sprite("SettingsBg", settings).gameObject;
		m.m_MusicButton = TitleButton("MusicButton", settings, "ON");
		m.m_SoundFXButton = TitleButton("SoundFXButton", settings, "ON");
		m.m_SoundSlider = Ui.Obj("SoundSlider", settings);
		m.m_ResetButton = TitleButton("ResetButton", settings, "Reset progress");
		m.m_ReStoreButton = TitleButton("RestoreButton", settings, "Restore purchases");
		m.m_Donebutton = TitleButton("DoneButton", settings, "Done");
		// The language button opens the popup that lists Localization's languages.
		GameObject languages = Ui.Button("LanguagePopup", settings, "", false);
		Ui.Add<LanguageSelection>(languages);
		// The popup list writes the chosen language into the button's own caption label.
		languages.GetComponent<UIPopupList>().textLabel = languages.transform.Find("LanguagePopupLabel").GetComponent<UILabel>();
		// The Language button activates the popup object.
		Ui.Add<UIButtonActivate>(TitleButton("LanguageButton", settings, "Language")).target = languages;
		Localization localization = Ui.Add<Localization>("Localization", null);
		// Only English and Spanish are offered, in that order.
		localization.languages = new[] { Resources.Load<TextAsset>("English"), Resources.Load<TextAsset>("Spanish") };

		GameObject alert = Ui.Obj("ResetAlert", root, false);
		m.m_AlertViewContainer = alert;
		Ui.Label("ResetAlertText", alert, "Reset all progress?");
		m.m_YesButton = TitleButton("YesButton", alert, "Yes");
		m.m_NoButton = TitleButton("NoButton", alert, "No");

		// This is the same popup builder the mini-game level scene uses.
		m.m_PurchaseAlertViewContainer = PurchasePopup(root);
	}

	/// <summary>The purchase popup, as the title and mini-game level screens carry it.</summary>
	public static GameObject PurchasePopup (GameObject parent)
	{
		GameObject popup = Ui.Obj("PurchaseAlertView", parent);
		PurchaseAlertViewManagerScript p = popup.AddComponent<PurchaseAlertViewManagerScript>();
		p.m_PurchaseAlertViewContainer = popup;
		p.m_Lbl_BuyMsg = Ui.Label("BuyMessage", popup, "Unlock all worlds and the reports");
		p.m_PurchaseAllWorldButton = Ui.Button("BuyButton", popup);
		p.m_lbl_Button = Ui.Label("BuyButtonLabel", p.m_PurchaseAllWorldButton);
		p.m_PurchaseThisWorldButton = Ui.Button("BuyThisWorldButton", popup, null, false);
		p.m_PurchaseClosedButton = Ui.Button("CloseButton", popup, "Close");
		p.m_lbl_CurrencySymbol = Ui.Label("CurrencySymbol", popup);
		p.m_lbl_AllWorldFullPrice = Ui.Label("AllWorldFullPrice", popup);
		p.m_lbl_AllWorldDiscountPrice = Ui.Label("AllWorldDiscountPrice", popup);
		p.m_lbl_ThisWorldPrice = Ui.Label("ThisWorldPrice", popup);
		return popup;
	}

	static void BuildLoadingScene ()
	{
		GameObject root = Ui.Obj("LoadingScene", null);
		LoadingSceneManager m = Ui.Add<LoadingSceneManager>(root);
		m.m_GameBg = Ui.Sprite("LoadingBG", root).gameObject;
		Ui.Label("LoadingLabel", root, "Loading...");
	}
}
