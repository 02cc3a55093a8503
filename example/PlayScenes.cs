// The zombie level (inGameScene) and the prefabs it instantiates: the enemy, its question bubbles,
// the cure effect and the level-complete screen.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The three question prefabs share BuildQuestion. Only addition, subtraction and
	/// multiplication get "=" as the question line; the two division prefabs get an empty line.
	/// </summary>
	static partial void RegisterPlay ()
	{
		Engine.RegisterScene("inGameScene", BuildInGameScene);
		Engine.RegisterPrefab("Prefabs/EnemyNode", BuildEnemyNode);
		Engine.RegisterPrefab("Prefabs/AddSubMulQuestionContainer", () => BuildQuestion("AddSubMulQuestionContainer", "="));
		Engine.RegisterPrefab("Prefabs/DivQuestionContainer", () => BuildQuestion("DivQuestionContainer", ""));
		Engine.RegisterPrefab("Prefabs/DivAnswerContainer", () => BuildQuestion("DivAnswerContainer", ""));
		// The cure effect starts on frame "zombie_cure_anim_1". With loop off, its animation plays
		// once.
		Engine.RegisterPrefab("Prefabs/zombie_cure_anim", () =>
		{
			GameObject go = new GameObject("zombie_cure_anim");
			Ui.Add<UISprite>(go).spriteName = "zombie_cure_anim_1";
			UISpriteAnimation anim = Ui.Add<UISpriteAnimation>(go);
			anim.namePrefix = "zombie_cure_anim_";
			anim.loop = false;
			return go;
		});
		Engine.RegisterPrefab("Prefabs/LevelCompleteContainer", BuildLevelComplete);
	}

	/// <summary>
	/// Off turns a tween off and hands it back, so it can wrap the Add call. Tweens made this way
	/// stay still until a script turns them on.
	/// </summary>
	static T Off<T> (T tween) where T : UITweener { tween.enabled = false; return tween; }

	/// <summary>A tappable sprite: the button's art on the object that takes the tap.</summary>
	static GameObject SpriteButton (string name, GameObject parent, string spriteName, bool active = true)
	{
		GameObject go = Ui.Button(name, parent, null, active);
		Ui.Add<UISprite>(go).spriteName = spriteName;
		return go;
	}

	/// <summary>
	/// EnemyNode and Enemy both sit on the root, and both point at the same body sprite object.
	/// </summary>
	static GameObject BuildEnemyNode ()
	{
		GameObject root = new GameObject("EnemyNode");
		EnemyNode node = Ui.Add<EnemyNode>(root);
		Off(Ui.Add<TweenPosition>(root));
		Off(Ui.Add<TweenScale>(root));
		// The body comes first: the walk code takes the first sprite beneath the node as the zombie's.
		UISprite body = Ui.Sprite("Enemy", root, "zombies1_walk_1");
		// The body is scaled to 200 by 250 and walks through frames named "zombies1_walk_" plus a
		// suffix.
		body.transform.localScale = new Vector3(200, 250, 1);
		Ui.Add<UISpriteAnimation>(body.gameObject).namePrefix = "zombies1_walk_";
		node.m_Enemy = body.gameObject;
		node.m_EnemyNode = root;
		// The boss's life bar; its sprites get an atlas and names only on a boss.
		UISlider life = Ui.Add<UISlider>("LifeBar", root);
		// The life bar sits 160 units above the node's centre, with "Background" and "Foreground"
		// children that have no sprite names yet.
		life.transform.localPosition = new Vector3(0, 160, 0);
		Ui.Add<UISprite>("Background", life.gameObject);
		Ui.Add<UISprite>("Foreground", life.gameObject);
		Ui.Add<Enemy>(root).enemySpriteGObj = body.gameObject;
		return root;
	}

	/// <summary>
	/// Every label is a direct child of the root. The line argument becomes the text between
	/// question and answer, which is empty for division.
	/// </summary>
	static GameObject BuildQuestion (string name, string line)
	{
		GameObject root = new GameObject(name);
		Off(Ui.Add<TweenScale>(root));
		QuestionSprite q = Ui.Add<QuestionSprite>(root);
		q.m_QuestionContainer = root;
		q.questionSpriteBg = Ui.Sprite("QuestionBg", root, "_question_bg-hd").gameObject;
		q.questionOprand1 = Ui.Label("Operand1", root);
		q.questionOperator = Ui.Label("Operator", root);
		q.questionOprand2 = Ui.Label("Operand2", root);
		q.kQuestionLine = Ui.Label("QuestionLine", root, line);
		q.questionAnswer = Ui.Label("Answer", root);
		return root;
	}

	/// <summary>
	/// The Levels button has no anchor. Retry and Next are anchored 0.18 to the left and right of
	/// it.
	/// </summary>
	static GameObject BuildLevelComplete ()
	{
		GameObject root = new GameObject("LevelCompleteContainer");
		LevelCompleteManager m = Ui.Add<LevelCompleteManager>(root);
		m.m_LevelCompleteContainer = root;
		Ui.Sprite("LevelCompleteBg", root);
		m.m_LevelCleared = Ui.Sprite("LevelCleared", root).gameObject;
		m.m_Star = Ui.Sprite("Star", root).gameObject;
		m.m_ZombiesSave = Ui.Sprite("ZombiesSave", root).gameObject;
		m.m_LabelSaveCount = Ui.Label("SaveCount", root).gameObject;
		m.m_LevelCompleteButton = SpriteButton("LevelsButton", root, "level_button");
		m.m_RetryButton = SpriteButton("RetryButton", root, "retry_button");
		Ui.Add<UIAnchor>(m.m_RetryButton).relativeOffset = new Vector2(-0.18f, 0);
		m.m_NextLevelButton = SpriteButton("NextButton", root, "next_button");
		Ui.Add<UIAnchor>(m.m_NextLevelButton).relativeOffset = new Vector2(0.18f, 0);
		return root;
	}

	/// <summary>A path: Point1..Point6 walking down the screen and growing as they come near.</summary>
	static GameObject Path (string name, GameObject parent, float x)
	{
		GameObject way = Ui.Obj(name, parent);
		way.transform.localPosition = new Vector3(x, 0, 0);
		for (int i = 1; i <= 6; i++)
		{
			GameObject p = Ui.Obj("Point" + i, way);
			p.transform.localPosition = new Vector3(-x * 0.1f * i, 200 - 60 * i, 0);
			float s = 0.4f + 0.1f * i;
			p.transform.localScale = new Vector3(s, s, 1);
		}
		return way;
	}

	/// <summary>
	/// The hand sprite sits under a holder named name + "Holder" at y = -250. The hand is returned,
	/// not its holder.
	/// </summary>
	static GameObject Hand (string name, GameObject parent, float x)
	{
		GameObject holder = Ui.Obj(name + "Holder", parent);
		UISprite hand = Ui.Sprite(name, holder, "hand");
		hand.transform.localPosition = new Vector3(x, -250, 0);
		Ui.Add<UISpriteAnimation>(hand.gameObject).namePrefix = "ligthening_";
		Off(Ui.Add<TweenPosition>(hand.gameObject));
		return hand.gameObject;
	}

	/// <summary>
	/// The label is made with its alpha tween switched off, so it stays still until a script turns
	/// the fade on.
	/// </summary>
	static UILabel FadingLabel (string name, GameObject parent)
	{
		UILabel label = Ui.Add<UILabel>(name, parent, false);
		Off(Ui.Add<TweenAlpha>(label.gameObject));
		return label;
	}

	/// <summary>
	/// InGameManager and HudManager share one root, and that root is also the HUD's main panel.
	/// </summary>
	static void BuildInGameScene ()
	{
		GameObject sound = Common();
		GameObject root = Ui.Obj("InGame", null);
		InGameManager g = Ui.Add<InGameManager>(root);
		HudManager h = Ui.Add<HudManager>(root);
		h.MainPanel = root;
		g.m_SoundManager = sound;
		g.m_InGameBg = Ui.Add<UITexture>("InGameBg", root);
		// Way1 is the left path and comes first in the array, then Way2 on the right.
		g.Way = new[] { Path("Way1", root, -200), Path("Way2", root, 200) };
		// ParentOfEnemyNode and m_EnemyNodeContainer hold the same object.
		g.ParentOfEnemyNode = g.m_EnemyNodeContainer = Ui.Obj("Enemies", root);

		g.m_LevelInfoPopup = Ui.Obj("LevelInfoPopup", root);
		g.m_LblWorld = FadingLabel("WorldLabel", g.m_LevelInfoPopup);
		g.m_LblLevel = FadingLabel("LevelLabel", g.m_LevelInfoPopup);
		g.m_LblDifficulty = FadingLabel("DifficultyLabel", g.m_LevelInfoPopup);

		h.m_LeftHand = Hand("LeftHand", root, -200);
		h.m_RightHand = Hand("RightHand", root, 200);
		h.m_Glass_Damage_1 = Ui.Sprite("GlassDamage1", root, "glass_damage_1").gameObject;
		h.m_Glass_Damage_2 = Ui.Sprite("GlassDamage2", root, "glass_damage_2").gameObject;
		// Both glass-damage sprites start hidden.
		h.m_Glass_Damage_1.SetActive(false);
		h.m_Glass_Damage_2.SetActive(false);
		h.m_MissionComplete = Ui.Obj("MissionComplete", root, false);

		GameObject hud = h.m_HudContainer = Ui.Obj("HudContainer", root);
		hud.transform.localPosition = new Vector3(0, -300, 0);
		h.m_AmmoProgressBar = Ui.Add<UISlider>("AmmoBar", hud).gameObject;
		h.m_HealthProgressBar = Ui.Add<UISlider>("HealthBar", hud).gameObject;
		h.m_TopLeftProgressBar = Ui.Add<UISlider>("ProgressBar", hud).gameObject;
		h.m_MonitorContainer = Ui.Obj("MonitorContainer", hud);
		h.m_Monitor = Ui.Sprite("Monitor", h.m_MonitorContainer, "normal_monitor").gameObject;
		h.m_Digit_Base = Ui.Sprite("DigitBase", h.m_MonitorContainer, "digit_base").gameObject;
		h.m_AnswerLabel = Ui.Label("AnswerLabel", h.m_MonitorContainer).gameObject;
		h.m_AnswerBlinkLabel = Ui.Label("AnswerBlinkLabel", h.m_MonitorContainer, "_").gameObject;
		// The key container and m_Grid are the same object.
		h.m_NumberKeysContainer = h.m_Grid = Ui.Obj("NumberKeys", hud);
		// Keys are named "0" to "9", with sprites "key_0" to "key_9", so a tap on a digit uses the
		// digit as the object name.
		for (int i = 0; i <= 9; i++) SpriteButton("" + i, h.m_NumberKeysContainer, "key_" + i);
		h.m_Fire_Button = SpriteButton("FireButton", hud, "fire_button");
		h.m_Cancel_Button = SpriteButton("CancelButton", hud, "cancel_button");
		h.m_PauseButton = SpriteButton("PauseButton", hud, "pause_button");
		h.m_DirectionButton = SpriteButton("DirectionButton", hud, "LTR-button-up");
		// The direction button gets an image-button component on top of its sprite.
		Ui.Add<UIImageButton>(h.m_DirectionButton);
		h.m_DirectionInfoButton = SpriteButton("DirectionInfoButton", hud, "info_button");

		h.m_Low_Ammo = Ui.Sprite("LowAmmo", root, "Low_ammo_large_1").gameObject;
		Ui.Add<UISpriteAnimation>(h.m_Low_Ammo);
		// The low-ammo and low-health warnings are built hidden, each with a sprite animation.
		h.m_Low_Ammo.SetActive(false);
		h.m_Low_Health = Ui.Sprite("LowHealth", root, "Low_health_large_1").gameObject;
		Ui.Add<UISpriteAnimation>(h.m_Low_Health);
		h.m_Low_Health.SetActive(false);
		h.m_AmmoHealth_Pack = Ui.Sprite("AmmoHealthPack", root, "ammo_pack").gameObject;
		// The pack's scale and position tweens start off.
		Off(Ui.Add<TweenScale>(h.m_AmmoHealth_Pack));
		Off(Ui.Add<TweenPosition>(h.m_AmmoHealth_Pack));

		h.m_PauseContainer = Ui.Obj("PauseContainer", root);
		Ui.Sprite("PauseBg", h.m_PauseContainer, "pause_bg");
		h.m_ResumeButton = SpriteButton("ResumeButton", h.m_PauseContainer, "resume_button");
		h.m_LevelButton = SpriteButton("LevelButton", h.m_PauseContainer, "level_button");
		Ui.Add<UIImageButton>(h.m_LevelButton);

		GameObject direction = h.m_DirectionContainer = Ui.Obj("DirectionContainer", root, false);
		h.LTR_SpriteAnimation = Ui.Sprite("LTRAnimation", direction, "LTR_00");
		h.RTL_SpriteAnimation = Ui.Sprite("RTLAnimation", direction, "RTL_00");
		h.m_LTRSelectButton = SpriteButton("LTRButton", direction, "LTR_select");
		h.m_RTLSelectButton = SpriteButton("RTLButton", direction, "RTL_select");
		h.m_DirectionPopUpClosedButton = SpriteButton("DirectionCloseButton", direction, "close_button");

		// The tutorial texture gets a box collider, so it can be tapped through Host.Tap.
		g.m_Tutorial = Ui.Add<UITexture>("Tutorial", root, false);
		Ui.Add<BoxCollider>(g.m_Tutorial.gameObject);
	}
}
