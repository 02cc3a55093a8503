// The Count Yard (world 6) and Number Chase (world 7) mini-game scenes, with the box and gift prefabs
// they clone (the cure effect is the play scenes' Prefabs/zombie_cure_anim). Frank's falls and
// landings are the host's `contact` commands.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterYardAndChase ()
	{
		Engine.RegisterScene("MiniGame_CountYard", BuildCountYard);
		Engine.RegisterScene("MiniGame_NumberChase", BuildNumberChase);
	}

	/// <summary>What both mini-games share: lives, the pause button and popup, the purchase popup.</summary>
	static GameObject MiniGameHud (GameObject root, out GameObject lives, out GameObject pause, out GameObject resume, out GameObject level, out GameObject purchase)
	{
		lives = Ui.Obj("LivesContainer", root);
		for (int i = 1; i <= 3; i++) Ui.Sprite("Lives" + i, lives, "life");
		pause = Ui.Button("PauseButton", root, "Pause");
		GameObject popup = Ui.Obj("PauseContainer", root, false);
		Ui.Label("PausedLabel", popup, "Paused");
		resume = Ui.Button("ResumeButton", popup, "Resume");
		level = Ui.Button("LevelButton", popup, "Levels");
		purchase = PurchasePopup(root);
		purchase.SetActive(false);
		return popup;
	}

	static void BuildCountYard ()
	{
		GameObject sound = Common();
		GameObject root = Ui.Obj("MiniGame_CountYard", null);
		MiniGame_CountYard m = Ui.Add<MiniGame_CountYard>(root);
		m.m_SoundManager = sound;
		m.m_InGameBg = Ui.Sprite("InGameBg", root, "countyard_bg").gameObject;
		m.m_PauseContainer = MiniGameHud(root, out m.m_LivesContainer, out m.m_PauseButton, out m.m_ResumeButton, out m.m_LevelButton, out m.m_PurchaseAlertViewContainer);
		m.lbl_QusCounts = Ui.Label("QuestionCount", root);
		Ui.Add<TweenAlpha>(m.lbl_QusCounts.gameObject);
		m.m_TimerBarContainer = Ui.Obj("TimerBarContainer", root);
		m.m_TimerBarContainer.transform.localPosition = new Vector3(-300f, 320f, 0f);

		m.m_BoxContainer = Ui.Obj("BoxContainer", root);
		m.m_BoxGrid = Ui.Obj("BoxGrid", m.m_BoxContainer);
		UIGrid grid = Ui.Add<UIGrid>(m.m_BoxGrid);
		grid.cellWidth = grid.cellHeight = 78f;
		m.m_Horizontal_Line = Ui.Sprite("HorizontalLine", m.m_BoxContainer, "line").gameObject;
		m.m_Vertical_Line = Ui.Sprite("VerticalLine", m.m_BoxContainer, "line").gameObject;

		// The box: it pops in (TweenScale); its button carries the sprite, the open flag and the number.
		GameObject box = Ui.Obj("CountYardBox", null);
		Ui.Add<TweenScale>(box);
		GameObject button = Ui.Button("BoxButton", box);
		Ui.Add<UISprite>(button).spriteName = "Box1_1";
		Ui.Add<CountYardBoxScript>(button);
		Ui.Add<UIButtonScale>(button);
		Ui.Add<TweenScale>(Ui.Label("BoxNumber", button).gameObject);
		m.pfb_CountYardBox = Engine.MakeAsset(box);

		// The zombie who asks for a number, and the speech bubble with the question.
		m.m_ZombieContainer = Ui.Obj("ZombieContainer", root);
		Ui.Add<TweenAlpha>(m.m_ZombieContainer);
		Ui.Add<TweenPosition>(m.m_ZombieContainer).enabled = false;
		Ui.Add<TweenScale>(m.m_ZombieContainer);
		Ui.Add<UISpriteAnimation>(Ui.Sprite("Zombie", m.m_ZombieContainer, "zombies1_walk_1").gameObject);
		m.m_SpeechContainer = Ui.Obj("SpeechContainer", root, false);
		m.m_SpeechBubble = Ui.Sprite("SpeechBubble", m.m_SpeechContainer, "speech_bubble").gameObject;
		Ui.Add<TweenScale>(m.m_SpeechBubble);
		m.m_Find_Text = Ui.Label("FindText", m.m_SpeechBubble, "Find");
		Ui.Add<TweenScale>(m.m_Find_Text.gameObject);
		m.m_Find_Ans = Ui.Label("FindAnswer", m.m_SpeechBubble);
		Ui.Add<TweenScale>(m.m_Find_Ans.gameObject);
		m.m_Try_Again = Ui.Label("TryAgain", m.m_SpeechBubble, "Try again");
		m.m_Correct_Tick = Ui.Sprite("CorrectTick", m.m_SpeechBubble, "correct_tick").gameObject;
	}

	static void BuildNumberChase ()
	{
		GameObject sound = Common();
		GameObject root = Ui.Obj("MiniGame_NumberChase", null);
		MiniGame_NumberChase m = Ui.Add<MiniGame_NumberChase>(root);
		m.m_SoundManager = sound;
		m.m_LBL_Font = (UIFont)Resources.Load("Fonts/NumberChaseFont", typeof(UIFont));
		m.m_GameBG = Ui.Sprite("GameBG", root, "numberchase_bg").gameObject;
		m.m_PauseContainer = MiniGameHud(root, out m.m_LivesContainer, out m.m_PauseButton, out m.m_ResumeButton, out m.m_LevelButton, out m.m_PurchaseAlertViewContainer);

		m.m_EntryPoint = Ui.Obj("EntryPoint", root);
		m.m_EntryPoint.transform.localPosition = new Vector3(-480f, 330f, 0f);
		GameObject exit = Ui.Obj("ExitContainer", root);
		exit.transform.localPosition = new Vector3(400f, 0f, 0f);
		m.m_ExitPoint = Ui.Obj("ExitPoint", exit);
		m.m_ExitPoint.transform.localPosition = new Vector3(300f, 0f, 0f);

		// Three rows of ten tiles 160 apart (the script's row spacing); a row's collider holds Frank up
		// until its gifts are eaten. Frank knows a fourth row, which the three-row script leaves unused.
		m.m_BlockContainer = Ui.Obj("BlockContainer", root);
		m.m_BlockContainer.transform.localPosition = new Vector3(-432f, 0f, 0f);
		for (int i = 1; i <= 4; i++)
		{
			GameObject row = Ui.Obj(i + "RowContainer", m.m_BlockContainer);
			row.transform.localPosition = new Vector3(0f, 320f - 160f * i, 0f);
			UIGrid grid = Ui.Add<UIGrid>(row);
			grid.cellWidth = 96f;
			grid.cellHeight = 100f;
			Ui.Add<BoxCollider>(row).size = new Vector3(960f, 20f, 1f);
			row.SetActive(i < 4);
			for (int j = 1; j <= 10 && i < 4; j++)
			{
				GameObject tile = Ui.Sprite(j < 10 ? "Box0" + j : "Box" + j, row, "tile").gameObject;
				Ui.Label("TileNumber", tile);
			}
		}
		m.m_ROW1COL1Tile = m.m_BlockContainer.transform.FindChild("1RowContainer").gameObject;
		m.m_BottomBase = Ui.Obj("BottomBase", root);
		m.m_BottomBase.transform.localPosition = new Vector3(0f, -340f, 0f);
		Ui.Add<BoxCollider>(m.m_BottomBase).size = new Vector3(1280f, 20f, 1f);
		m.m_BottomBasePoint = Ui.Obj("BottomBasePoint", m.m_BottomBase);
		m.m_BottomBasePoint.transform.localPosition = new Vector3(0f, 20f, 0f);
		m.m_Ladder = Ui.Sprite("Ladder", root, "ladder").gameObject;
		Ui.Add<TweenAlpha>(m.m_Ladder).enabled = false;
		m.m_Ladder.SetActive(false);

		GameObject gift = Ui.Sprite("Gift", null, "gift_1").gameObject;
		Ui.Add<BoxCollider>(gift);
		Ui.Add<GiftScript>(gift).m_Gift = gift;
		m.m_Gift_Prefab = Engine.MakeAsset(gift);

		// Frank: his sprite and its animation, the body physics would drop, and the move and fade tweens.
		GameObject frank = Ui.Sprite("Frank", root, "Falling0001").gameObject;
		Ui.Add<UISpriteAnimation>(frank);
		Ui.Add<Rigidbody>(frank);
		Ui.Add<BoxCollider>(frank);
		Ui.Add<TweenPosition>(frank).enabled = false;
		Ui.Add<TweenAlpha>(frank).enabled = false;
		FrankScript f = Ui.Add<FrankScript>(frank);
		f.m_Panel = root;
		f.m_Frank = frank;
		m.m_Frank = frank;

		GameObject hud = Ui.Obj("ControlContainer", root);
		m.lbl_CharCurrentPos = Ui.Label("CurrentPosition", hud);
		m.lbl_CharNextPosCount = Ui.Label("NextPositionCount", hud, "?");
		m.m_MinusButton = Ui.Button("MinusButton", hud);
		m.lbl_MinValue = Ui.Label("MinValue", m.m_MinusButton);
		m.m_PlusButton = Ui.Button("PlusButton", hud);
		m.lbl_MaxValue = Ui.Label("MaxValue", m.m_PlusButton);
		m.m_GoButton = Ui.Button("GoButton", hud, "Go");
	}
}
