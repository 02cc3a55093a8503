// The grade reports: grades k to 4 (StandardGradeScene), a grade's standards (StandardDescScene), a
// standard's sub-standards (SubStandardDescScene) and a sub-standard's questions (StandardQuestionsScene).
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The two description scenes share StdListScene with questions set to false, and differ only
	/// in their manager type.
	/// </summary>
	static partial void RegisterGradeReports ()
	{
		Engine.RegisterScene("StandardGradeScene", BuildStandardGradeScene);
		// Ui.Add with a name and a null parent makes the manager's own object the scene root, and
		// StdListScene builds onto m.gameObject.
		Engine.RegisterScene("StandardDescScene", () => StdListScene(Ui.Add<StandardGradeDescmanager>("StandardDescScene", null), false));
		Engine.RegisterScene("SubStandardDescScene", () => StdListScene(Ui.Add<SubStandardDescManager>("SubStandardDescScene", null), false));
		Engine.RegisterScene("StandardQuestionsScene", BuildStandardQuestionsScene);
	}

	/// <summary>Per grade k, 1-4 (the order the script reads its arrays in): a button named as the script compares it, a character, a bar, an arrow.</summary>
	static void BuildStandardGradeScene ()
	{
		GameObject sound = Common();
		GameObject root = Ui.Obj("StandardGradeScene", null);
		StandardGradeManager m = Ui.Add<StandardGradeManager>(root);
		m.m_SoundManager = sound;
		m.m_InGameBG = Ui.Sprite("InGameBG", root).gameObject;
		m.m_BackButton = Ui.Button("BackButton", root, "Back");
		// Tapping the "?" button sends OpenPopUpScreen to the manager through OnTapSend.
		OnTapSend(Ui.Button("MoreInfoButton", root, "?"), m, "OpenPopUpScreen");
		string[] ids = { "0k", "1G", "2G", "3G", "4G" };
		string[] titles = { "Kindergarten", "1st Grade", "2nd Grade", "3rd Grade", "4th Grade" };
		m.arrButton = new GameObject[5];
		m.m_ArrCharIcon = new GameObject[5];
		m.m_ArrMedal = new GameObject[5];
		m.m_ArrTickMark = new GameObject[5];
		m.m_LeftContainer = new GameObject[5];
		m.m_RightContainer = new GameObject[5];
		m.m_progressBar = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Rows step down 100 units from y = 200, so grade k is at 200 and grade 4 at -200.
			// Left parts sit at x = -300 and right parts at x = 200.
			GameObject left = m.m_LeftContainer[i] = Ui.Obj(ids[i] + "_LeftContainer", root);
			left.transform.localPosition = new Vector3(-300f, 200f - 100f * i, 0f);
			m.m_ArrCharIcon[i] = Ui.Sprite(ids[i] + "_CharIcon", left, "char_locked").gameObject;
			m.m_ArrMedal[i] = Ui.Sprite(ids[i] + "_Medal", left, "medal").gameObject;
			// Medals and tick marks are built hidden.
			m.m_ArrMedal[i].SetActive(false);
			m.m_ArrTickMark[i] = Ui.Sprite(ids[i] + "_TickMark", left, "tick").gameObject;
			m.m_ArrTickMark[i].SetActive(false);
			// The button names join the id to "_Standar_Button", for example "2G_Standar_Button".
			m.arrButton[i] = Ui.Button(ids[i] + "_Standar_Button", left, titles[i]);
			GameObject right = m.m_RightContainer[i] = Ui.Obj(ids[i] + "_RightContainer", root);
			right.transform.localPosition = new Vector3(200f, 200f - 100f * i, 0f);
			GameObject bar = m.m_progressBar[i] = Ui.Obj(ids[i] + "_ProgressBar", right);
			Ui.Sprite("BG_Bar", bar, "bar_bg").transform.localScale = new Vector3(400f, 30f, 1f);
			// Each bar's filler starts empty, with a fill amount of 0.
			Ui.Sprite("Filler_Bar", bar, "bar_fill").fillAmount = 0f;
			Ui.Label("PercentCorrect", bar);
			Ui.Sprite("Arrow", right, "arrow").gameObject.SetActive(false);
		}
		// No sprite name is given here; the animation component added next sits on this same
		// object.
		m.enemySprite = Ui.Sprite("WalkingZombie", root);
		m.enemySpriteAnimation = Ui.Add<UISpriteAnimation>(m.enemySprite.gameObject);
	}

	/// <summary>
	/// Questions rows are used and the more-info button is left out.
	/// </summary>
	static void BuildStandardQuestionsScene ()
	{
		StandardQuestionsManager m = Ui.Add<StandardQuestionsManager>("StandardQuestionsScene", null);
		StdListScene(m, true);
		// This line reads the font that StdListScene has just set, so it must come after that
		// call.
		m.m_Font = m.m_Cartoonist_kooky1;
		m.m_RePlayButton = Ui.Button("RePlayButton", m.gameObject, "Play");
		m.m_CharIcon = Ui.Sprite("CharIcon", m.gameObject, "char_01").gameObject;
	}

	/// <summary>What the three list reports share: background, back button, titles, a sorted grid in a scrolling panel and the row prefab.</summary>
	static void StdListScene (MonoBehaviour m, bool questions)
	{
		GameObject root = m.gameObject;
		Ui.Set(m, "m_SoundManager", Common());
		Ui.Set(m, "m_InGameBG", Ui.Sprite("InGameBG", root).gameObject);
		Ui.Set(m, "m_BackButton", Ui.Button("BackButton", root, "Back"));
		Ui.Set(m, "m_lblStandardTitle", Ui.Label("StandardTitle", root));
		// Only StandardGradeDescmanager gets no description label.
		if (!(m is StandardGradeDescmanager)) Ui.Set(m, "m_lblDescription", Ui.Label("StandardDescription", root));
		// In this method, the more-info button sends OpenReportPopUp, not OpenPopUpScreen.
		if (!questions) OnTapSend(Ui.Button("MoreInfoButton", root, "?"), m, "OpenReportPopUp");
		Ui.Set(m, "m_Cartoonist_kooky1", Resources.Load("Fonts/Cartoonist_kooky1", typeof(UIFont)));
		GameObject panel = Ui.Obj("RowPanel", root);
		Ui.Add<UIDraggablePanel>(panel);
		UIGrid grid = Ui.Add<UIGrid>("RowGrid", panel);
		// The rows stack in a sorted vertical column, 90 units apart, inside a draggable panel.
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.sorted = true;
		grid.cellHeight = 90f;
		Ui.Set(m, "m_LevelGridContaimer", grid.gameObject);
		Ui.Set(m, "m_VerticalScrollBar", Ui.Sprite("VerticalScrollBar", root).gameObject);
		// Each list scene builds its own row template here rather than using a registered prefab.
		Ui.Set(m, "m_Level_Row", StdRow(questions));
	}

	/// <summary>The row prefab the list reports copy: the children they find by name; question rows add a tick, an "x / y" label and a button scale.</summary>
	static GameObject StdRow (bool questions)
	{
		// The row takes taps through the collider that comes with the button object, resized here
		// to 800 by 80 to match the gray bar.
		GameObject row = Ui.Button("WorldRow", null);
		row.GetComponent<BoxCollider>().size = new Vector3(800f, 80f, 1f);
		Ui.Sprite("1GrayBar", row, "bar_gray").transform.localScale = new Vector3(800f, 80f, 1f);
		Ui.Sprite("2RedBar", row, "bar_red");
		Ui.Label("WorldTitle", row);
		Ui.Label("PercentCorrect", row);
		// The arrow starts hidden.
		Ui.Sprite("Arrow", row, "arrow").gameObject.SetActive(false);
		Ui.Sprite("Circle_Bg", row, "circle");
		Ui.Sprite("Filler_Bg", row, "circle_fill");
		// Only question rows get the press-scale effect and the hidden tick mark and "OutOf"
		// label.
		if (questions)
		{
			Ui.Add<UIButtonScale>(row);
			Ui.Sprite("TickMark", row, "EllipseWhite").gameObject.SetActive(false);
			Ui.Label("OutOf", row).gameObject.SetActive(false);
		}
		return Engine.MakeAsset(row);
	}
}
