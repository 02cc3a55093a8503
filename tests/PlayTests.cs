// The zombie level through the host, and the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	/// <summary>
	/// Looks the object up again on every read, so after a scene reload it returns the new level's
	/// manager.
	/// </summary>
	static InGameManager Game { get { return GameObject.Find("InGame").GetComponent<InGameManager>(); } }
	static HudManager Hud { get { return GameObject.Find("InGame").GetComponent<HudManager>(); } }
	/// <summary>
	/// Turns the single value from a scalar query into an int; every caller passes a COUNT(*)
	/// query.
	/// </summary>
	static int Count (string sql) { return Convert.ToInt32(Database.ExecuteScalar(sql)); }

	/// <summary>From the title through the world screen and the level picker into an easy level.</summary>
	void Enter (int world, int level)
	{
		StartGame();
		Settings.get().iWrongQusCount = 0;
		// Unlocks levels 2 up to the requested one in that world at difficulty 1, so the level
		// button can be tapped. For level 1 the loop does not run.
		for (int l = 2; l <= level; l++) DataBaseModel.getInstance().unLockNextLevel(l, world, 1);
		// Maps worlds 1 to 4 onto zone buttons 3, 4, 6 and 7; for example, world 2 taps Zone4. Any
		// other world number throws an index error.
		Run("tap PlayButton", "wait 1", "tap Zone" + new[] { 3, 4, 6, 7 }[world - 1], "wait 1", "tap Level" + level, "wait 0.6");
		Assert.Equal("inGameScene", Application.loadedLevelName);
	}

	/// <summary>Enters and closes the first tutorial, which freezes the game until tapped.</summary>
	void EnterPastTutorial (int world, int level)
	{
		Enter(world, level);
		Run("wait 1");
		Run("tap Tutorial");
	}

	/// <summary>
	/// Returns the first enemy in the manager's list order that is not yet cured and passes the
	/// optional filter, or null if none does.
	/// </summary>
	static EnemyNode Target (Func<EnemyNode, bool> which = null)
	{
		return Game.arrEnemyNode.Select(g => g.GetComponent<EnemyNode>()).FirstOrDefault(n => !n.isEnemyDei && (which == null || which(n)));
	}

	static string SpriteName (string name) { return Active(name).GetComponent<UISprite>().spriteName; }

	/// <summary>Closes whatever tutorial or direction help froze the game.</summary>
	void CloseHelp ()
	{
		if (Active("Tutorial") != null) Run("tap Tutorial");
		if (Active("DirectionContainer") != null) Run("tap DirectionCloseButton");
	}

	EnemyNode WaitForTarget (Func<EnemyNode, bool> which = null)
	{
		// Tries up to 80 times at half a second each, about 40 seconds of game time. Help is
		// closed each round because a frozen game would never spawn a zombie. It can still return
		// null.
		for (int i = 0; i < 80 && Target(which) == null; i++) { CloseHelp(); Run("wait 0.5"); }
		return Target(which);
	}

	/// <summary>
	/// Taps the decimal digits in order; for example, 42 taps 4 and then 2.
	/// </summary>
	void Type (int value) { foreach (char c in value.ToString()) Run("tap " + c); }

	void Shoot (int value) { Type(value); Run("tap FireButton", "wait 0.6"); }

	/// <summary>Answers every zombie right until the level-complete screen shows.</summary>
	void PlayOut ()
	{
		// Gives up after 300 rounds. When no live zombie is on screen it waits instead of firing.
		// Help screens are not closed here.
		for (int i = 0; i < 300 && Active("LevelCleared") == null; i++)
		{
			EnemyNode n = Target();
			if (n == null) { Run("wait 0.5"); continue; }
			Shoot(n.correctAnswer);
		}
		Assert.NotNull(Active("LevelCleared"));
	}

	[Fact]
	public void ZombieLevelCuresOnRightAnswersAndCountsWrongOnes ()
	{
		Enter(1, 1);
		Run("wait 1");
		// The first tutorial shows on entry and stops the clock until it is tapped.
		Assert.NotNull(Active("Tutorial"));
		Assert.Equal(0f, Time.timeScale);
		Run("tap Tutorial", "wait 1.2");
		Assert.Equal("World : Dark City", LabelText("WorldLabel"));

		EnemyNode first = WaitForTarget();
		// In this level the first zombie to appear is always the one named EnemyNode9.
		Assert.Equal("EnemyNode9", first.name);
		QuestionSprite q = first.arrQuestionSprite[0];
		Assert.Equal(" + ", q.questionOperator.text);
		// The right answer is the sum of the two operands shown on the zombie's first question.
		Assert.Equal(int.Parse(q.questionOprand1.text) + int.Parse(q.questionOprand2.text), first.correctAnswer);

		// A wrong answer shows in red on the zombie and is stored.
		Shoot(first.correctAnswer + 1);
		// The typed answer stays on the question even when it is wrong.
		Assert.Equal("" + (first.correctAnswer + 1), q.questionAnswer.text);
		// The wrong answer is stored as one row with status 0.
		Assert.Equal(1, Count("SELECT COUNT(*) FROM tQuestionStats WHERE nAnswerStatus = 0"));
		// Each shot, right or wrong, takes one twelfth off the bar here: after one shot it reads
		// 11/12, after two 10/12.
		Assert.Equal(11f / 12, Slider("AmmoBar"), 3);

		// Cancel clears the typed digits; the right answer cures, costs a shot and fills the bar.
		Type(7);
		Assert.Equal("7", LabelText("AnswerLabel"));
		Run("tap CancelButton");
		Assert.Equal("", LabelText("AnswerLabel"));
		Run("wait 1");
		Shoot(first.correctAnswer);
		Assert.True(first.isEnemyDei);
		// One cured zombie out of this level's ten moves progress to 0.1.
		Assert.Equal(0.1f, Slider("ProgressBar"), 3);
		Assert.Equal(10f / 12, Slider("AmmoBar"), 3);
		Assert.Equal(1, Count("SELECT COUNT(*) FROM tQuestionStats WHERE nAnswerStatus = 1 AND nAnswerValue = " + first.correctAnswer));

		// Keyboard digits fire by themselves after a while.
		EnemyNode second = WaitForTarget();
		// Presses the digit keys without tapping fire; the 2.5 second wait lets the typed answer
		// fire on its own.
		foreach (char c in second.correctAnswer.ToString()) Run("key Alpha" + c);
		Run("wait 2.5");
		Assert.True(second.isEnemyDei);
		Assert.Equal(0.2f, Slider("ProgressBar"), 3);
	}

	[Fact]
	public void ZombieAtThePathEndCostsHealthAndAHealthZombieRefillsIt ()
	{
		EnterPastTutorial(1, 1);
		EnemyNode first = WaitForTarget();
		// Cures every zombie except the first, so the first walks to the end of its path. The loop
		// stops once health falls to 0.9 or below, or after 120 rounds. A zombie that shares the
		// first one's answer is skipped as well.
		for (int i = 0; i < 120 && Slider("HealthBar") > 0.9f; i++)
		{
			EnemyNode other = Target(n => n.correctAnswer != first.correctAnswer);
			if (other != null) Shoot(other.correctAnswer); else Run("wait 0.5");
		}
		// One zombie reaching the end costs a third of the health.
		Assert.Equal(2f / 3, Slider("HealthBar"), 3);
		Assert.NotNull(Active("LowHealth"));
		// No wrong shot was fired, so the single wrong row comes from the zombie that reached the
		// end.
		Assert.Equal(1, Count("SELECT COUNT(*) FROM tQuestionStats WHERE nAnswerStatus = 0"));

		// With health low the next zombie carries a health pack, and its tutorial shows once.
		EnemyNode bonus = null;
		// A bonus type of 2 marks a health-pack zombie, as the background sprite below shows.
		for (int i = 0; i < 40 && bonus == null; i++) { Run("wait 0.5"); bonus = Target(n => n.bonusType == 2); }
		Assert.Equal("_question_health_pack_bg-hd", bonus.arrQuestionSprite[0].questionSpriteBg.GetComponent<UISprite>().spriteName);
		Run("wait 1.2");
		Assert.NotNull(Active("Tutorial"));
		Run("tap Tutorial");
		// Once this tutorial has been shown, its stored flag reads 0.
		Assert.Equal(0, LocalStorage.Instance.GetInt("IS_SHOW_OVERLAY_3"));
		Shoot(bonus.correctAnswer);
		Run("wait 0.5");
		Assert.Equal("Health_pack", SpriteName("AmmoHealthPack"));
		// The pack lands about 2.7 s later; other zombies may still reach the end, and a missed
		// shot may bring up the direction help, meanwhile.
		for (int i = 0; i < 40 && Slider("HealthBar") < 1f; i++) { CloseHelp(); Run("wait 0.1"); }
		Assert.Equal(1f, Slider("HealthBar"));
		Assert.Null(Active("LowHealth"));
	}

	[Fact]
	public void ShotsCostAmmoAndAnAmmoZombieRefillsIt ()
	{
		EnterPastTutorial(1, 1);
		EnemyNode first = WaitForTarget();
		// The first two shots are wrong on purpose; each still costs ammo.
		Shoot(first.correctAnswer + 1);
		Shoot(first.correctAnswer + 1);
		// The second wrong answer brings up the direction help.
		Run("wait 1");
		Assert.NotNull(Active("DirectionContainer"));
		Run("tap DirectionCloseButton");
		Shoot(first.correctAnswer + 1);
		// Three shots have been fired so far, which leaves 9/12.
		Assert.Equal(9f / 12, Slider("AmmoBar"), 3);
		Run("wait 1");
		Assert.Equal("Low_ammo_large_", Active("LowAmmo").GetComponent<UISpriteAnimation>().namePrefix);
		// The fourth shot is right and cures the zombie; the bar drops to 8/12.
		Shoot(first.correctAnswer);

		// Short of a shot per zombie left, the next zombie carries ammo: it refills to one shot per zombie.
		EnemyNode bonus = WaitForTarget(n => n.bonusType == 1);
		Shoot(bonus.correctAnswer);
		// The fifth shot leaves 7/12. Curing two of ten zombies leaves eight, so after the refill
		// the bar reads 8/12, one shot per zombie left.
		Assert.Equal(7f / 12, Slider("AmmoBar"), 3);
		Run("wait 4");
		Assert.Equal(8f / 12, Slider("AmmoBar"), 3);
		Assert.Null(Active("LowAmmo"));
	}

	[Fact]
	public void BossTakesEightAnswersThroughFourRefilledSlots ()
	{
		// Level 7 holds a single boss. Its enemy type is ten times the world, which is 10 in world
		// 1.
		Enter(1, 7);
		Run("wait 1", "tap Tutorial");
		EnemyNode boss = WaitForTarget();
		Assert.Equal(10, boss.enemyType);
		Assert.Equal(4, boss.arrQuestionSprite.Count);
		UISlider life = boss.GetComponentInChildren<UISlider>();
		HashSet<int> asked = new HashSet<int>();
		for (int hit = 1; hit <= 8; hit++)
		{
			// An empty slot holds -1 as its answer, so this picks the first slot that still asks a
			// question.
			int slot = Enumerable.Range(0, 4).First(i => boss.arrCorrectAnswer[i] != -1);
			asked.Add(boss.arrQuestionSprite[slot].questionsId);
			Shoot(boss.arrCorrectAnswer[slot]);
			Assert.Equal(8 - hit, boss.iremaningQus);
			// The life bar is a quarter per question left, capped at full. After hit 1 it is
			// min(1, 1.75) = 1, after hit 5 it is 0.75, and after hit 8 it is 0.
			Assert.Equal(Math.Min(1f, 0.25f * (8 - hit)), life.sliderValue, 3);
			// The second answer comes before the first slot is refilled.
			if (hit == 1) continue;
			Run("wait 1");
			// There are eight questions for four slots, so answers 2 to 4 get a new question after
			// a second, and answers 5 to 8 leave their slot empty.
			Assert.Equal(hit <= 4, boss.arrCorrectAnswer[slot] != -1);
		}
		// The eight questions asked have eight different ids.
		Assert.Equal(8, asked.Count);
		Assert.True(boss.isEnemyDei);
		Run("wait 5");
		Assert.Equal("star_level_complete_3", SpriteName("Star"));
		// Beating the boss unlocks level 1 of the same world at the next difficulty.
		Assert.True(DataBaseModel.getInstance().isLevelUnLockedForLevel(1, 1, 2));
		Run("tap NextButton", "wait 1");
		Assert.Equal("LevelScene", Application.loadedLevelName);
		Assert.Equal(2, Settings.get().difficultyId);
	}

	[Fact]
	public void ARightPathZombieWalksToTheEndOfItsOwnPath ()
	{
		DataModel model = DataModel.getModel();
		// The path lists live in a shared model, so they are cleared before and after the check.
		model.clearAllData();
		for (int i = 0; i < 6; i++) model.wayPointsPath1.Add(new WayPoint());
		for (int i = 0; i < 8; i++) model.wayPointsPath2.Add(new WayPoint());
		EnemyNode node = new GameObject("Walker").AddComponent<EnemyNode>();
		node.pathIdentifier = 2;
		// A zombie on path 2 steps through that path's points 1 to 7 in order and ignores path 1's
		// six points; after the last point it gets null.
		for (int i = 1; i < 8; i++) Assert.Same(model.wayPointsPath2[i], node.getNextWayPoint());
		Assert.Null(node.getNextWayPoint());
		model.clearAllData();
	}

	[Fact]
	public void PauseDirectionChoiceAndTutorialAreKept ()
	{
		Enter(1, 1);
		// A pause stops the clock, and resume sets it back to 1.
		Run("wait 1", "tap Tutorial", "tap PauseButton");
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Active("PauseContainer"));
		Run("tap ResumeButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Active("PauseContainer"));
		// Escape toggles the same pause panel open and shut.
		Run("key Escape");
		Assert.NotNull(Active("PauseContainer"));
		Run("key Escape");
		Assert.Null(Active("PauseContainer"));

		// Right to left puts each digit in front of the last.
		Run("tap DirectionButton");
		Assert.NotNull(Active("DirectionContainer"));
		// The direction help also stops the clock while it is open.
		Assert.Equal(0f, Time.timeScale);
		Run("tap RTLButton");
		Assert.False(Settings.get().isLTRDirection);
		WaitForTarget();
		Run("tap 4", "tap 2");
		// Right to left puts each new digit in front, so tapping 4 and then 2 reads "24".
		Assert.Equal("24", LabelText("AnswerLabel"));

		// The level button leaves for the level picker; back in the level, no tutorial and the choice kept.
		Run("tap PauseButton", "tap LevelButton", "wait 1");
		Assert.Equal("LevelScene", Application.loadedLevelName);
		Run("tap Level1", "wait 2");
		Assert.Equal("inGameScene", Application.loadedLevelName);
		// On re-entry the tutorial does not show, so the clock runs at once and the right-to-left
		// sprite is still chosen.
		Assert.Null(Active("Tutorial"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("RTL-button-up", SpriteName("DirectionButton"));
	}

	[Fact]
	public void ClearedLevelStoresStarsUnlocksTheNextAndMovesOn ()
	{
		EnterPastTutorial(1, 1);
		PlayOut();
		Assert.Equal("level_cleared_1", SpriteName("LevelCleared"));
		Assert.Equal("star_level_complete_3", SpriteName("Star"));
		// All ten zombies of level 1 are counted as saved.
		Assert.Equal("10", LabelText("SaveCount"));
		// Parameters are read here as level, world and difficulty, so (2, 1, 1) is level 2 of
		// world 1 on easy.
		Assert.Equal(3, DataBaseModel.getInstance().getStarsForLevel(1, 1, 1));
		Assert.True(DataBaseModel.getInstance().isLevelUnLockedForLevel(2, 1, 1));
		Assert.Equal(10, Count("SELECT COUNT(*) FROM tQuestionStats WHERE nAnswerStatus = 1"));
		Run("tap NextButton", "wait 1");
		Assert.Null(Active("LevelCleared"));
		Assert.Equal(2, Settings.get().levelId);
		// Level 2 asks 15 questions.
		Assert.Equal(15, (int)QuestionGenerator.getInstance().maxQuestionInLevel());
		Assert.Equal("Level : 2", LabelText("LevelLabel"));
		Assert.NotNull(WaitForTarget());
	}

	[Fact]
	public void LevelLostToHealthStoresNoUnlockAndRetries ()
	{
		EnterPastTutorial(1, 1);
		float popupY = GameObject.Find("LevelInfoPopup").transform.localPosition.y;
		// Nothing is shot, so zombies keep reaching the end until health runs out and the result
		// screen shows. Help screens are closed so the clock keeps running.
		for (int i = 0; i < 200 && Active("LevelCleared") == null; i++) { CloseHelp(); Run("wait 0.5"); }
		Assert.Equal("level_failed", SpriteName("LevelCleared"));
		Assert.Null(Active("NextButton"));
		Assert.False(DataBaseModel.getInstance().isLevelUnLockedForLevel(2, 1, 1));
		// A level that has never been passed reports -1 stars.
		Assert.Equal(-1, DataBaseModel.getInstance().getStarsForLevel(1, 1, 1));
		Run("tap RetryButton", "wait 1");
		Assert.Null(Active("LevelCleared"));
		// Retry starts the same level again with full health.
		Assert.Equal(1f, Slider("HealthBar"));
		// The level title keeps its place on a wide screen when the level restarts.
		Assert.Equal(popupY, GameObject.Find("LevelInfoPopup").transform.localPosition.y);
		Assert.NotNull(WaitForTarget());
		// Loses the level a second time, to reach the levels button on the result screen.
		for (int i = 0; i < 200 && Active("LevelCleared") == null; i++) { CloseHelp(); Run("wait 0.5"); }
		Run("tap LevelsButton", "wait 1");
		Assert.Equal("LevelScene", Application.loadedLevelName);
	}

	[Fact]
	public void EnemyComponentSetsTheWalkFramesForEachZombieType ()
	{
		EnterPastTutorial(1, 1);
		EnemyNode node = WaitForTarget();
		UISprite body = node.m_Enemy.GetComponent<UISprite>();
		Assert.Equal("zombies" + node.enemyType + "_walk_1", body.spriteName);
		Enemy enemy = node.GetComponent<Enemy>();
		for (int type = 1; type <= 5; type++)
		{
			// Zombie types 1 to 5 each select their own walk frames and animation prefix.
			enemy.initWithTextureEnemyType(type);
			Assert.Equal("zombies" + type + "_walk_1", body.spriteName);
			Assert.Equal("zombies" + type + "_walk_", enemy.enemySpriteAnimation.namePrefix);
		}
		// The boss type 10 uses the type-5 frames.
		enemy.initWithTextureEnemyType(10);
		Assert.Equal("zombies5_walk_1", body.spriteName);
	}

	[Fact]
	public void DivisionZombieShowsItsWholeAnswerAndTheOtherOperationsAnswerTheirSums ()
	{
		EnterPastTutorial(4, 1);
		EnemyNode node = WaitForTarget();
		QuestionSprite q = node.arrQuestionSprite[0];
		Assert.Equal(" ÷ ", q.questionOperator.text);
		// The answer is the whole-number quotient of the two operands shown.
		Assert.Equal(int.Parse(q.questionOprand1.text) / int.Parse(q.questionOprand2.text), node.correctAnswer);
		Shoot(node.correctAnswer);
		QuestionSprite shown = node.arrAnswerSprite[0];
		// Once the zombie is cured, its question sprite is hidden and the answer sprite shows the
		// answer.
		Assert.False(q.gameObject.activeSelf);
		Assert.True(shown.gameObject.activeSelf);
		Assert.Equal("" + node.correctAnswer, shown.questionAnswer.text);

		QuestionGenerator gen = QuestionGenerator.getInstance();
		foreach (int op in new[] { 1, 2, 3, 4 })
		{
			// Operations 1 to 4 stand for +, −, × and ÷ in the check below. Called this way, the
			// generator reports 15 questions.
			gen.intializeWithLevel(3, new List<int> { op }, 2, 15);
			Assert.Equal(15f, gen.maxQuestionInLevel());
			for (int i = 0; i < 15; i++)
			{
				Question a = gen.getQuestionAtIndex(i);
				int x = a.Operand1, y = a.Operand2;
				Assert.Equal(op == 1 ? x + y : op == 2 ? x - y : op == 3 ? x * y : x / y, a.CorrectAnswer);
			}
		}
	}

	[Fact]
	public void EveryLevelRecordGivesItsWaveAndEnoughQuestions ()
	{
		StartGame();
		string[] files = { "Levels_Easy", "Levels_Medium", "Levels_Hard" };
		// Three difficulty files with four worlds of seven levels each give 84 records, and each
		// one must appear exactly once.
		for (int d = 1; d <= 3; d++)
		{
			List<LevelsInfo> levels = Util.DeSerializeFromResource<List<LevelsInfo>>(files[d - 1]);
			for (int world = 1; world <= 4; world++)
				for (int level = 1; level <= 7; level++)
				{
					LevelsInfo r = levels.Single(l => l.WorldId == world && l.LevelId == level);
					// Level 1 has 10 zombies, level 7 has a single boss, and the levels in between
					// have 15.
					int total = level == 1 ? 10 : level == 7 ? 1 : 15;
					Assert.Equal(total, r.TotalEnemies);
					Assert.True(r.EnemiesPattern.Split(',').Length >= total);
					// A boss level's pattern is only the boss type; in world 3, for example, it is
					// "30".
					if (level == 7) Assert.Equal("" + world * 10, r.EnemiesPattern);
					// A boss asks eight questions; every other level asks one per zombie.
					int asked = level == 7 ? 8 : total;
					List<int> types = r.QuizType.Split(',').Select(int.Parse).ToList();
					Assert.Equal(asked, QuestionGenerator.getInstance().getQuizLevelFor(r.QuizLevel, types, d, asked).Count);
				}
		}
	}

	[Fact]
	public void StarsFollowTheShareRightAndThePassMarkFollowsTheLevel ()
	{
		StartGame();
		Settings.get().worldId = 2;
		Settings.get().difficultyId = 1;
		DataBaseModel db = DataBaseModel.getInstance();
		// Sets the level, builds the result panel from its prefab, stores one result through it,
		// and then removes the panel.
		Action<int, bool, int, int> store = (level, dead, right, wrong) =>
		{
			Settings.get().levelId = level;
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/LevelCompleteContainer"));
			go.GetComponent<LevelCompleteManager>().storeLevelStats(dead, right, wrong);
			UnityEngine.Object.Destroy(go);
		};
		store(1, false, 9, 3);   // 75%
		Assert.Equal(3, db.getStarsForLevel(1, 2, 1));
		store(2, false, 11, 9);  // 55%
		Assert.Equal(2, db.getStarsForLevel(2, 2, 1));
		store(3, false, 7, 8);   // 7 of 15 passes; 46.7%
		Assert.Equal(1, db.getStarsForLevel(3, 2, 1));
		// Passing level 3 unlocks level 4.
		Assert.True(db.isLevelUnLockedForLevel(4, 2, 1));
		store(4, false, 6, 0);   // 6 of 15 fails
		Assert.Equal(-1, db.getStarsForLevel(4, 2, 1));
		Assert.False(db.isLevelUnLockedForLevel(5, 2, 1));
		store(1, false, 4, 0);   // 4 of 10 fails but keeps the stars won before
		Assert.Equal(3, db.getStarsForLevel(1, 2, 1));
		store(7, false, 4, 7);   // 4 of 8 passes with 36%: no star, next difficulty open
		Assert.Equal(0, db.getStarsForLevel(7, 2, 1));
		// Passing level 7 opens level 1 of the next difficulty in the same world, even with no
		// stars.
		Assert.True(db.isLevelUnLockedForLevel(1, 2, 2));
		store(6, true, 15, 0);   // health gone
		// With health gone, the level counts as failed even when all 15 answers were right.
		Assert.Equal(-1, db.getStarsForLevel(6, 2, 1));
		Assert.False(db.isLevelUnLockedForLevel(7, 2, 2));
	}
}
