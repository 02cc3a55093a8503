// The report scenes by operator (home, operator, pattern, question) and the report alert prefab.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Button names and titles line up by index. The loop runs to OperatorButtons.Length, so
	/// OperatorTitles needs at least as many entries.
	/// </summary>
	static readonly string[] OperatorButtons = { "0Add_Button", "1Sub_Button", "2Mul_Button", "3Div_Button", "4Compare_Button" };
	static readonly string[] OperatorTitles = { "Addition", "Subtraction", "Multiplication", "Division", "Comparison" };

	/// <summary>
	/// The report row is registered as a prefab. The pattern and question scenes fetch it with
	/// Ui.Prefab, which runs BuildReportRow.
	/// </summary>
	static partial void RegisterReports ()
	{
		Engine.RegisterPrefab("Prefabs/ReportAlertContainer", BuildReportAlert);
		Engine.RegisterPrefab("Prefabs/ReportRow", BuildReportRow);
		Engine.RegisterScene("ReportScreen", BuildReportScreen);
		Engine.RegisterScene("ReportWorldScene", BuildReportWorldScene);
		Engine.RegisterScene("ReportPetternScene", BuildReportPetternScene);
		Engine.RegisterScene("ReportQuestionScene", BuildReportQuestionScene);
	}

	/// <summary>The "more" alert: what the reports show, and a Done button that destroys the whole popup.</summary>
	static GameObject BuildReportAlert ()
	{
		GameObject root = new GameObject("ReportAlertContainer");
		ReportAlertScript s = root.AddComponent<ReportAlertScript>();
		s.m_Self = root;
		Ui.Sprite("ReportAlertBg", root);
		Ui.Label("ReportAlertText", root, "Each bar shows the share of questions answered correctly at least once.");
		s.m_DoneButton = Ui.Button("DoneButton", root, "Done");
		return root;
	}

	/// <summary>One report row: the pattern and question lists clone it and find its parts by name.</summary>
	static GameObject BuildReportRow ()
	{
		GameObject row = new GameObject("World_Row");
		row.AddComponent<BoxCollider>().size = new Vector3(700, 80, 1);
		row.AddComponent<UIButtonScale>();
		Ui.Sprite("1GrayBar", row, "gray_bar").transform.localScale = new Vector3(700, 80, 1);
		Ui.Sprite("2RedBar", row, "red_bar");
		Ui.Label("WorldTitle", row);
		Ui.Sprite("Circle_Bg", row);
		// The circle filler starts empty.
		Ui.Sprite("Filler_Bg", row).fillAmount = 0f;
		Ui.Label("PercentCorrect", row);
		Ui.Sprite("Arrow", row).gameObject.SetActive(false);
		GameObject tick = Ui.Sprite("TickMark", row, "EllipseWhite").gameObject;
		// The tick is scaled to 40 by 40 and built hidden. The "OutOf" label below is hidden as
		// well.
		tick.transform.localScale = new Vector3(40, 40, 1);
		tick.SetActive(false);
		Ui.Label("OutOf", row).gameObject.SetActive(false);
		return row;
	}

	/// <summary>
	/// Every report scene builds its back button here with the same name and label.
	/// </summary>
	static GameObject BackButton (GameObject root) { return Ui.Button("BackButton", root, "Back"); }

	/// <summary>Runs a manager's method from a scene button, as an NGUI button message would.</summary>
	static void OnTapSend (GameObject button, MonoBehaviour target, string method)
	{
		UIEventListener.Get(button).onClick += go => target.SendMessage(method, go);
	}

	/// <summary>
	/// The home report screen offers two ways in, by operator and by grade, plus the back button.
	/// </summary>
	static void BuildReportScreen ()
	{
		GameObject sound = Common();
		GameObject root = Ui.Obj("ReportScreen", null);
		ReportScreenManager m = Ui.Add<ReportScreenManager>(root);
		m.m_SoundManager = sound;
		m.m_GameBg = Ui.Sprite("ReportBG", root).gameObject;
		Ui.Label("ReportTitle", root, "Reports");
		m.m_ReportButtonByOperator = Ui.Button("ByOperatorButton", root, "By operator");
		m.m_ReportButtonByStandard = Ui.Button("ByGradeButton", root, "By grade");
		m.m_BackButton = BackButton(root);
	}

	/// <summary>One row per operation: a button on the left, a progress bar (or an arrow) on the right.</summary>
	static void BuildReportWorldScene ()
	{
		GameObject sound = Common();
		GameObject root = Ui.Obj("ReportWorldScene", null);
		ReportOperatorManager m = Ui.Add<ReportOperatorManager>(root);
		m.m_SoundManager = sound;
		m.m_InGameBG = Ui.Sprite("ReportBG", root).gameObject;
		Ui.Label("ReportTitle", root, "By operator");
		m.m_BackButton = BackButton(root);
		OnTapSend(Ui.Button("MoreInfoButton", root, "?"), m, "OpenPopUpScreen");
		int n = OperatorButtons.Length;
		m.arrButton = new GameObject[n];
		m.m_ArrMedal = new GameObject[n];
		m.m_ArrTickMark = new GameObject[n];
		m.m_LeftContainer = new GameObject[n];
		m.m_RightContainer = new GameObject[n];
		m.m_progressBar = new GameObject[n];
		for (int i = 0; i < n; i++)
		{
			GameObject left = Ui.Obj("LeftContainer" + i, root);
			left.transform.localPosition = new Vector3(-300, 200 - 100 * i, 0);
			m.m_LeftContainer[i] = left;
			m.arrButton[i] = Ui.Button(OperatorButtons[i], left, OperatorTitles[i]);
			m.m_ArrMedal[i] = Ui.Sprite("Medal" + i, left, "medal").gameObject;
			m.m_ArrMedal[i].SetActive(false);
			m.m_ArrTickMark[i] = Ui.Sprite("TickMark" + i, left, "tick").gameObject;
			m.m_ArrTickMark[i].SetActive(false);

			GameObject right = Ui.Obj("RightContainer" + i, root);
			right.transform.localPosition = new Vector3(200, 200 - 100 * i, 0);
			m.m_RightContainer[i] = right;
			// The arrow starts hidden next to the progress bar.
			Ui.Sprite("Arrow", right).gameObject.SetActive(false);
			GameObject bar = Ui.Obj("ProgressBar" + i, right);
			m.m_progressBar[i] = bar;
			Ui.Sprite("BG_Bar", bar).transform.localScale = new Vector3(400, 40, 1);
			Ui.Sprite("Filler_Bar", bar).fillAmount = 0f;
			Ui.Label("PercentCorrect", bar);
		}
	}

	/// <summary>The scrolling list the pattern and question reports fill with rows.</summary>
	static GameObject ReportList (GameObject root, out GameObject scrollBar)
	{
		GameObject panel = Ui.Obj("ReportPanel", root);
		panel.AddComponent<UIDraggablePanel>();
		UIGrid grid = Ui.Add<UIGrid>("ReportGrid", panel);
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.cellHeight = 90f;
		// Rows are sorted and stack vertically, 90 units apart.
		grid.sorted = true;
		scrollBar = Ui.Sprite("VerticalScrollBar", root, "scroll_bar").gameObject;
		return grid.gameObject;
	}

	static void BuildReportPetternScene ()
	{
		GameObject sound = Common();
		GameObject root = Ui.Obj("ReportPetternScene", null);
		ReportPetternManager m = Ui.Add<ReportPetternManager>(root);
		m.m_SoundManager = sound;
		// The font is loaded from Resources and cast to UIFont.
		m.m_Cartoonist_kooky1 = (UIFont)Resources.Load("Fonts/Cartoonist_kooky1", typeof(UIFont));
		m.m_InGameBG = Ui.Sprite("ReportBG", root).gameObject;
		m.m_OperatorTitle = Ui.Label("OperatorTitle", root);
		m.m_BackButton = BackButton(root);
		OnTapSend(Ui.Button("MoreInfoButton", root, "?"), m, "OpenReportsPopUp");
		m.m_LevelGridContaimer = ReportList(root, out m.m_VerticalScrollBar);
		// The row template comes from the prefab registry rather than being built inline.
		m.m_Level_Row = Ui.Prefab("Prefabs/ReportRow");
	}

	/// <summary>
	/// The question report loads two fonts. Unlike the pattern scene, it adds a description, a
	/// character icon and a replay button.
	/// </summary>
	static void BuildReportQuestionScene ()
	{
		GameObject sound = Common();
		GameObject root = Ui.Obj("ReportQuestionScene", null);
		ReportQuestionsManager m = Ui.Add<ReportQuestionsManager>(root);
		m.m_SoundManager = sound;
		m.m_Cartoonist_kooky1 = (UIFont)Resources.Load("Fonts/Cartoonist_kooky1", typeof(UIFont));
		m.m_Font = (UIFont)Resources.Load("Fonts/Arial", typeof(UIFont));
		m.m_InGameBG = Ui.Sprite("ReportBG", root).gameObject;
		m.m_OperatorTitle = Ui.Label("OperatorTitle", root);
		m.m_Description = Ui.Label("PatternDescription", root);
		m.m_CharIcon = Ui.Sprite("CharIcon", root, "char_01").gameObject;
		m.m_BackButton = BackButton(root);
		m.m_RePlayButton = Ui.Button("RePlayButton", root, "Play these");
		m.m_LevelGridContaimer = ReportList(root, out m.m_VerticalScrollBar);
		m.m_Level_Row = Ui.Prefab("Prefabs/ReportRow");
	}
}
