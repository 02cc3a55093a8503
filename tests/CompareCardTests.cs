// Compare Card and the mini-game complete screen through the host, and the rules they rest on.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CompareCardTests : GameTest
{
	static int Count (string sql) { return System.Convert.ToInt32(Database.ExecuteScalar(sql)); }

	static Loop_BG_Sound_Manager.PLAY_LIST? Music () { return GameObject.Find("LoopBGSoundManager").GetComponent<Loop_BG_Sound_Manager>().currentItem; }

	static int Stars (int level) { return DataBaseModel.getInstance().getStarsForLevel(level, 5, 1); }

	/// <summary>Title, Play, the world screen, world 5 (Compare Card is its second page), level 1.</summary>
	void OpenLevel1 ()
	{
		StartGame();
		Assert.Equal("", Run("tap PlayButton", "wait 2", "drag Zone2", "tap Zone2", "wait 2", "tap Level1", "wait 3"));
		Assert.Equal("scene MiniGame_CompareCard", Look().Split('\n')[0]);
		Assert.Equal(5, Settings.get().worldId);
		Assert.Equal(1, Settings.get().levelId);
	}

	/// <summary>The question on the cards now, from the counter "n/10" and the list the game drew.</summary>
	static MiniGameCompare Current ()
	{
		int index = int.Parse(LabelText("QuestionCount").Split('/')[0]) - 1;
		return MiniGameCompareModel.getInstance().arrQusetion[index];
	}

	/// <summary>Taps the right operator for the cards shown, or a wrong one (twice over when asked), and waits for the next cards.</summary>
	void Answer (bool right, bool twice = false)
	{
		MiniGameCompare q = Current();
		string[] buttons = { "GreaterThanButton", "EqualToButton", "LessThanButton" };
		int correct = q.operand1 > q.operand2 ? 0 : q.operand1 == q.operand2 ? 1 : 2;
		string tap = "tap " + buttons[right ? correct : (correct + 1) % 3];
		Assert.Equal("", Run(twice ? new[] { tap, tap, "wait 6" } : new[] { tap, "wait 6" }));
	}

	[Fact]
	public void RoundsAreJudgedCountedStoredAndPaused ()
	{
		OpenLevel1();
		Assert.Equal("1/10", LabelText("QuestionCount"));
		MiniGameCompare first = Current();
		Assert.Equal(1, first.levelId);
		Assert.Equal(first.leftOperand.Replace("N", ""), LabelText("left0"));
		Answer(true);
		Assert.Equal("1", LabelText("BoyAnsCount"));
		Assert.Equal("0", LabelText("ZombiesAnsCount"));
		Assert.Equal("2/10", LabelText("QuestionCount"));
		Assert.Equal(1, Count("SELECT COUNT(*) FROM tQuestionStats WHERE nAnswerStatus = 1 AND nQuizTypeId = 5 AND nQuestionsId = " + first.questionsId + " AND nOperand1 = " + first.operand1));

		// A wrong answer goes to the zombies, is stored as wrong and drops the third life.
		Answer(false);
		Assert.Equal("1", LabelText("ZombiesAnsCount"));
		Assert.Equal(0f, Active("Lives3").GetComponent<UISprite>().alpha);
		Assert.Equal(1f, Active("Lives2").GetComponent<UISprite>().alpha);
		Assert.Equal(1, Count("SELECT COUNT(*) FROM tQuestionStats WHERE nAnswerStatus = 0"));

		// Pause stops the clock; the back key toggles it, and resume closes it.
		Run("tap PauseButton");
		Assert.NotNull(Active("PauseContainer"));
		Assert.Equal(0f, Time.timeScale);
		Run("key Escape");
		Assert.Null(Active("PauseContainer"));
		Run("key Escape", "tap ResumeButton");
		Assert.Null(Active("PauseContainer"));
		Assert.Equal(1f, Time.timeScale);

		// The level button leaves for the mini-game level list.
		Run("tap PauseButton", "tap LevelButton", "wait 1");
		Assert.Equal("scene MiniGameLevelScene", Look().Split('\n')[0]);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void CompleteScreenStoresStarsUnlocksAndOffersNextRetryAndLevels ()
	{
		OpenLevel1();
		Answer(false);
		for (int i = 2; i <= 10; i++) Answer(true);
		Assert.Equal("level_cleared_1", Active("LevelCleared").GetComponent<UISprite>().spriteName);
		Assert.Equal(2, Stars(1));
		Assert.True(DataBaseModel.getInstance().isLevelUnLockedForLevel(2, 5, 1));
		Assert.Equal(1, Count("SELECT isCompleted FROM tLevelLock WHERE nQuizTypeId = 5 AND ixLevelId = 1 AND nDifficultyLevel = 1"));

		// Next without the purchase offers it instead; closing it stays on the screen.
		Run("tap NextLevelButton", "wait 0.1");
		Assert.NotNull(Active("PurchaseAlertView"));
		Assert.StartsWith("Unlock (", LabelText("BuyButtonLabel"));
		Run("tap CloseButton");
		Assert.Null(Active("PurchaseAlertView"));
		Assert.NotNull(Active("ComperLevelCompleteContainer(Clone)"));

		// Retry plays the level again from the start, to its own music; losing all three lives
		// fails it, and the stars already won stay.
		Assert.Equal(Loop_BG_Sound_Manager.PLAY_LIST.BG_WIN_SOUND, Music());
		Run("tap RetryButton", "wait 3");
		Assert.Equal(Loop_BG_Sound_Manager.PLAY_LIST.COMPARE_BG, Music());
		Assert.Null(Active("ComperLevelCompleteContainer(Clone)"));
		Assert.Equal("1/10", LabelText("QuestionCount"));
		Assert.Equal("0", LabelText("BoyAnsCount"));
		Assert.Equal(1f, Active("Lives3").GetComponent<UISprite>().alpha);
		Answer(false);
		Answer(false);
		// A second tap on the last life, before the results show, is no answer.
		Answer(false, true);
		Assert.Equal(4, Count("SELECT COUNT(*) FROM tQuestionStats WHERE nAnswerStatus = 0"));
		Assert.Equal("level_failed", Active("LevelCleared").GetComponent<UISprite>().spriteName);
		Assert.Null(Active("NextLevelButton"));
		Assert.Null(Active("Star"));
		Assert.Equal(2, Stars(1));

		Run("tap LevelCompleteButton", "wait 1");
		Assert.Equal("scene MiniGameLevelScene", Look().Split('\n')[0]);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void NextAfterThePurchasePlaysTheNextLevel ()
	{
		OpenLevel1();
		for (int i = 1; i <= 10; i++) Answer(true);
		Assert.Equal(3, Stars(1));
		June.Payments.PurchaseManager.Instance.SucceedPurchases = true;
		Run("tap NextLevelButton", "tap BuyButton", "wait 1");
		Assert.True(Settings.get().UnlockAllWorlds);
		Assert.Null(Active("PurchaseAlertView"));
		Run("tap NextLevelButton", "wait 3");
		Assert.Null(Active("ComperLevelCompleteContainer(Clone)"));
		Assert.Equal(2, Settings.get().levelId);
		Assert.Equal("1/10", LabelText("QuestionCount"));
		Assert.Equal(2, Current().levelId);
	}

	[Fact]
	public void CardSidesParseIntoTermsAndValues ()
	{
		StartGame();
		List<MiniGameCompare> qs = MiniGameCompareModel.getInstance().convertQuestion(Database.ExecuteReader(
			"SELECT 1, 4, 5, 0, '3N+2P', '4P', 'K', 'CMP4' UNION ALL SELECT 2, 6, 5, 0, '7-2', '5', 'K', 'CMP5' UNION ALL SELECT 3, 1, 5, 0, '6N', '6N', 'K', 'CMP1'"));

		// "3N+2P": a numeral 3 plus a picture of 2, against a picture of 4.
		Assert.Equal((int)e_OperatorType.PLUS, qs[0].operatorType);
		Assert.Equal(new[] { 3, 2 }, qs[0].arrLeftEquationPart.ConvertAll(p => p.iValue));
		Assert.True(qs[0].arrLeftEquationPart[0].isNumerical && qs[0].arrLeftEquationPart[1].isPictorial);
		Assert.Equal(5, qs[0].operand1);
		Assert.Equal(4, qs[0].operand2);
		Assert.True(qs[0].arrRightEquationPart[0].isPictorial);

		// "7-2": plain digits are numerals, and the first term less the rest.
		Assert.Equal((int)e_OperatorType.MINUS, qs[1].operatorType);
		Assert.Equal(5, qs[1].operand1);
		Assert.True(qs[1].arrLeftEquationPart.TrueForAll(p => p.isNumerical));

		// One term and no operator.
		Assert.Equal((int)e_OperatorType.NONE, qs[2].operatorType);
		Assert.Equal(6, qs[2].operand1);
		Assert.Equal(6, qs[2].operand2);
	}
}
