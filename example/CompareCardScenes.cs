// The Compare Card mini-game scene (world 5) and the mini-game complete screen prefab it, Count Yard
// and Number Chase open at the end of a level.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// RegisterAll in Scenes.cs calls this partial hook. It only passes builder delegates to the
	/// engine under their names and builds nothing itself.
	/// </summary>
	static partial void RegisterCompareCard ()
	{
		Engine.RegisterScene("MiniGame_CompareCard", BuildCompareCard);
		// This key is a resource path rather than a scene name. Asking the engine for this path
		// runs BuildMiniGameComplete.
		Engine.RegisterPrefab("Prefabs/ComperLevelCompleteContainer", BuildMiniGameComplete);
	}

	/// <summary>
	/// The scene tree goes under one root, and each part is stored in a field of the
	/// MiniGame_CompareCard script. The Card calls must come before the FindChild lookups below,
	/// because those lookups find children that Card creates.
	/// </summary>
	static void BuildCompareCard ()
	{
		// The object Common returns is made first and handed to the script as its sound manager.
		GameObject sound = Common();
		GameObject root = Ui.Obj("MiniGame_CompareCard", null);
		MiniGame_CompareCard m = Ui.Add<MiniGame_CompareCard>(root);
		m.m_SoundManager = sound;
		m.m_GameBG = Ui.Sprite("GameBG", root, "compare_bg").gameObject;

		// Prefab assets the script clones onto the cards: a number or sign, and a food picture.
		m.pfb_NumericalLabel = Engine.MakeAsset(Ui.Label("NumericalLabel", null).gameObject);
		// Both templates are built with a null parent and turned into assets, so they are not part
		// of the scene tree.
		m.m_Object = Engine.MakeAsset(Ui.Sprite("FoodObject", null, "food_1").gameObject);

		// The two cards sit at x = -200 and x = 200, mirrored around the centre.
		m.m_LeftCard = Card("LeftCard", root, -200f);
		m.m_RightCard = Card("RightCard", root, 200f);
		// These names must match the ones Card gives its children. Card derives the grid name, so
		// "LeftCard" becomes "Left" + "ObjectGrid", which is "LeftObjectGrid". Renaming either
		// side makes FindChild fail.
		m.m_LeftCard_BG = m.m_LeftCard.transform.FindChild("Card_BG").gameObject;
		m.m_RightCard_BG = m.m_RightCard.transform.FindChild("Card_BG").gameObject;
		m.m_LeftObjectGrid = m.m_LeftCard.transform.FindChild("LeftObjectGrid").gameObject;
		m.m_RightObjectGrid = m.m_RightCard.transform.FindChild("RightObjectGrid").gameObject;

		GameObject hud = Ui.Obj("Hud", root);
		m.m_LivesContainer = Ui.Obj("LivesContainer", hud);
		// This makes three life sprites named Lives1, Lives2 and Lives3 under one container.
		for (int i = 1; i <= 3; i++) Ui.Sprite("Lives" + i, m.m_LivesContainer, "life");
		m.lbl_QusCounts = Ui.Label("QuestionCount", hud);
		Ui.Add<TweenAlpha>(m.lbl_QusCounts.gameObject);
		// This overload creates a child object named "ProgressBar" under hud and returns the
		// slider on it.
		m.m_ProgressBar = Ui.Add<UISlider>("ProgressBar", hud);
		// The bar's background is scaled to 500 by 20 units. The foreground sprite below gets a
		// scale tween instead.
		Ui.Sprite("Background", m.m_ProgressBar.gameObject, "progress_bg").transform.localScale = new Vector3(500f, 20f, 1f);
		Ui.Add<TweenScale>(Ui.Sprite("Foreground", m.m_ProgressBar.gameObject, "progress_fg").gameObject);
		m.m_TimerSlider = Ui.Add<UISlider>("TimerSlider", hud);
		m.m_PauseButton = Ui.Button("PauseButton", hud, "Pause");

		// The operator buttons, in the script's order: greater, equal, less.
		GameObject ops = Ui.Obj("OperatorButtons", root);
		m.m_GreaterThanButton = OperatorButton("GreaterThanButton", ops, "GreaterThan_Up");
		m.m_EqualToButton = OperatorButton("EqualToButton", ops, "EqualTo_Up");
		m.m_LessThanButton = OperatorButton("LessThanButton", ops, "LessThan_Up");
		// The array holds the same three button objects as the separate fields.
		m.m_ArrOparatorButton = new[] { m.m_GreaterThanButton, m.m_EqualToButton, m.m_LessThanButton };

		// The score sides the cards fly to: the boy (right answers) and the zombies (wrong ones).
		GameObject score = Ui.Obj("ScoreSides", root);
		// The two sides sit at x = -450 and x = 450. The FindChild name relies on ScoreSide
		// turning "BoyContainer" into "BoyAnsCount".
		m.m_BoyContainer = ScoreSide("BoyContainer", score, -450f);
		m.lbl_BoyAnsCount = m.m_BoyContainer.transform.FindChild("BoyAnsCount").GetComponent<UILabel>();
		m.m_ZombiesContainer = ScoreSide("ZombiesContainer", score, 450f);
		m.lbl_ZombiesAnsCount = m.m_ZombiesContainer.transform.FindChild("ZombiesAnsCount").GetComponent<UILabel>();

		// The pause panel's children are built here along with it, and the script reaches them
		// through the fields set below.
		m.m_PauseContainer = Ui.Obj("PauseContainer", root, false);
		Ui.Label("PausedLabel", m.m_PauseContainer, "Paused");
		m.m_ResumeButton = Ui.Button("ResumeButton", m.m_PauseContainer, "Resume");
		m.m_LevelButton = Ui.Button("LevelButton", m.m_PauseContainer, "Levels");
		Ui.Add<UISprite>(m.m_LevelButton).spriteName = "level_button";

		// The purchase popup is built with the rest of the scene and then switched off.
		m.m_PurchaseAlertViewContainer = PurchasePopup(root);
		m.m_PurchaseAlertViewContainer.SetActive(false);
	}

	/// <summary>A card: its face, the character shown on the flip, the value shown after it and the picture grid.</summary>
	static GameObject Card (string name, GameObject parent, float x)
	{
		// The card gets scale and position tweens on its root, and alpha tweens on its face and
		// character sprites.
		GameObject card = Ui.Obj(name, parent, false);
		card.transform.localPosition = new Vector3(x, 0f, 0f);
		Ui.Add<TweenScale>(card);
		Ui.Add<TweenPosition>(card);
		Ui.Add<TweenAlpha>(Ui.Sprite("Card_BG", card, "card_empty").gameObject);
		Ui.Add<TweenAlpha>(Ui.Sprite("Char_Image", card, "human").gameObject);
		// The answer label is built hidden.
		Ui.Label("CorrectAnswer", card).gameObject.SetActive(false);
		Ui.Obj("SpeachBubbleContainer", card, false);
		// The grid's name comes from the card's name, for example "RightCard" becomes
		// "RightObjectGrid". With two pictures per line and cells of 100 by 70, five pictures fill
		// three lines.
		UIGrid grid = Ui.Add<UIGrid>(name.Replace("Card", "") + "ObjectGrid", card);
		grid.maxPerLine = 2;
		grid.cellWidth = 100f;
		grid.cellHeight = 70f;
		return card;
	}

	/// <summary>The tappable operator: it grows and turns (tweens), its "Button" child shows the sprite on "Bg".</summary>
	static GameObject OperatorButton (string name, GameObject parent, string sprite)
	{
		// The outer object takes the tap and carries the tweens. The sprite lives on an inner
		// "Button" child.
		GameObject go = Ui.Button(name, parent);
		Ui.Add<TweenScale>(go);
		Ui.Add<TweenRotation>(go);
		GameObject button = Ui.Obj("Button", go);
		UIImageButton image = Ui.Add<UIImageButton>(button);
		image.target = Ui.Sprite("Bg", button, sprite);
		image.normalSprite = image.hoverSprite = sprite;
		// The pressed sprite name comes from the up name, so "LessThan_Up" becomes
		// "LessThan_Down".
		image.pressedSprite = sprite.Replace("_Up", "_Down");
		return go;
	}

	/// <summary>
	/// A score side is a label, a card background and a picture, and it fades as a whole through
	/// its alpha tween.
	/// </summary>
	static GameObject ScoreSide (string name, GameObject parent, float x)
	{
		GameObject side = Ui.Obj(name, parent);
		// Both sides sit 200 units below the centre.
		side.transform.localPosition = new Vector3(x, -200f, 0f);
		Ui.Add<TweenAlpha>(side);
		// The label's name comes from the side's name, so "ZombiesContainer" becomes
		// "ZombiesAnsCount". BuildCompareCard looks the label up by that name.
		Ui.Label(name.Replace("Container", "AnsCount"), side);
		Ui.Add<TweenAlpha>(Ui.Sprite("CardBG", side, "score_card").gameObject);
		// Only a name starting with "Boy" gets the boy picture. Any other name gets the zombies
		// picture.
		Ui.Sprite(name.Replace("Container", "Image"), side, name.StartsWith("Boy") ? "boy" : "zombies");
		return side;
	}

	/// <summary>Prefabs/ComperLevelCompleteContainer: the mini-games' level complete or failed screen.</summary>
	static GameObject BuildMiniGameComplete ()
	{
		// The root is both the prefab and the manager's m_LevelCompleteContainer field.
		GameObject root = Ui.Obj("ComperLevelCompleteContainer", null);
		ComperLevelCompleteManager m = Ui.Add<ComperLevelCompleteManager>(root);
		m.m_LevelCompleteContainer = root;
		m.m_Congratulation = Ui.Sprite("Congratulation", root, "congratulations").gameObject;
		m.m_LevelCleared = Ui.Sprite("LevelCleared", root, "level_cleared_1").gameObject;
		m.m_Star = Ui.Sprite("Star", root, "star_level_complete_0").gameObject;
		m.m_LevelCompleteButton = Ui.Button("LevelCompleteButton", root, "Levels");
		m.m_NextLevelButton = Ui.Button("NextLevelButton", root, "Next");
		// The Next button gets a sprite of its own as well as its label.
		Ui.Add<UISprite>(m.m_NextLevelButton).spriteName = "next_button";
		// Only the Next and Retry buttons get anchors. The Levels button keeps its place under the
		// root.
		Ui.Add<UIAnchor>(m.m_NextLevelButton);
		m.m_RetryButton = Ui.Button("RetryButton", root, "Retry");
		Ui.Add<UIAnchor>(m.m_RetryButton);
		return root;
	}
}
