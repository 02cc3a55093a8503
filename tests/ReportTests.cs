// The reports by operator through the host, after a purchase, and the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Report screens are reached from the title after a purchase, and the report models' counts are
/// checked against answers stored directly.
/// </summary>
public class ReportTests : GameTest
{
	/// <summary>Buys the unlock through the popup, then opens the report home.</summary>
	void OpenReports ()
	{
		StartGame();
		// With purchases set to succeed, the first report tap opens the buy popup, the buy unlocks
		// reports, and the second tap opens the report home.
		June.Payments.PurchaseManager.Instance.SucceedPurchases = true;
		Run("tap ReportButton", "tap BuyButton", "tap ReportButton", "wait 0.5");
		Assert.Equal("ReportScreen", Application.loadedLevelName);
	}

	/// <summary>Stores an answer as the play screen does.</summary>
	static void Answer (QusLevel q, bool correct)
	{
		// Each call stores one answer row for the question, right or wrong as given, together with
		// that question's pattern, operands, quiz type, level and difficulty.
		QuestionStatModel.getInstance().questionStatsForQuestionId(q.questionsId, 0, correct ? Constants.AnswerStatus.kCorrect : Constants.AnswerStatus.kWrong,
			q.standardIdType, q.patterns, q.operand1, q.operand2, q.quizTypeId, q.levelId, q.difficultyLevel);
	}

	static void AnswerCard (MiniGameCompare c, bool correct)
	{
		QuestionStatModel.getInstance().questionStatsForQuestionId(c.questionsId, 0, correct ? Constants.AnswerStatus.kCorrect : Constants.AnswerStatus.kWrong,
			c.standardIdType, c.patterns, c.operand1, c.operand2, c.quizTypeId, c.levelId, c.difficultyLevel);
	}

	/// <summary>Addition level 1, easy: ten questions of pattern ADD1.</summary>
	static List<QusLevel> AddLevel1 () { return QuestionGenerator.getInstance().getQuestionsFor(1, 1, 1); }

	/// <summary>Cures each zombie with its right answer until the result screen shows.</summary>
	void PlayOut ()
	{
		// Gives up after 500 rounds and asserts nothing itself. Only the tutorial is dismissed,
		// not the direction help.
		for (int i = 0; i < 500 && Active("LevelCleared") == null; i++)
		{
			if (Active("Tutorial") != null) Run("tap Tutorial");
			EnemyNode n = GameObject.Find("InGame").GetComponent<InGameManager>().arrEnemyNode.Select(g => g.GetComponent<EnemyNode>()).FirstOrDefault(e => !e.isEnemyDei);
			if (n == null) { Run("wait 1"); continue; }
			foreach (char c in n.correctAnswer.ToString()) Run("tap " + c);
			Run("tap FireButton", "wait 0.6");
		}
	}

	/// <summary>
	/// Reads the text of a named label under an active parent.
	/// </summary>
	static string Child (string parent, string child) { return Active(parent).transform.FindChild(child).GetComponent<UILabel>().text; }

	[Fact]
	public void ReportHomeOpensByOperatorAndByGradeAndGoesBack ()
	{
		OpenReports();
		Run("tap ByOperatorButton", "wait 0.2");
		Assert.Equal("ReportWorldScene", Application.loadedLevelName);
		Run("tap BackButton", "wait 0.2");
		Assert.Equal("ReportScreen", Application.loadedLevelName);
		// Escape on the report home goes back to the title scene.
		Run("key Escape", "wait 0.5");
		Assert.Equal("SplashScreen", Application.loadedLevelName);
		Run("tap ReportButton", "wait 0.5", "tap ByGradeButton", "wait 0.5");
		Assert.Contains(FlurryAndroid.Events, e => e.StartsWith("REPORT_BY_GRADE_TAP"));
		Assert.Equal("StandardGradeScene", Application.loadedLevelName);
	}

	[Fact]
	public void OperatorReportShowsABarPerOperationAndOpensItsPatterns ()
	{
		OpenReports();
		List<QusLevel> qs = AddLevel1();
		Answer(qs[0], true); Answer(qs[0], true); Answer(qs[1], true); Answer(qs[2], true); Answer(qs[3], false);
		Run("tap ByOperatorButton", "wait 0.2");
		// qs[0] was right twice but counts once, so three different questions are right out of 279
		// addition questions. 3 / 279 is about 1.08%, which shows as 1%, and the bar fills to that
		// same fraction.
		Assert.Equal("1%", Child("ProgressBar0", "PercentCorrect"));
		Assert.Equal(3f / 279f, Active("ProgressBar0").transform.FindChild("Filler_Bar").GetComponent<UISprite>().fillAmount, 5);
		Assert.Null(Active("ProgressBar1"));
		Assert.True(Active("RightContainer1").transform.FindChild("Arrow").gameObject.activeSelf);
		Run("tap 3Div_Button", "wait 0.2");
		Assert.Equal("ReportPetternScene", Application.loadedLevelName);
		// The division button stores world 4 as the chosen report world.
		Assert.Equal(4, LocalStorage.Instance.GetInt("REPORT_SELECTED_WORLD_ID"));
		Assert.Equal("DIVISION", LabelText("OperatorTitle"));
	}

	[Fact]
	public void PatternReportListsEachPatternWithItsShareAndTheMoreAlert ()
	{
		OpenReports();
		List<QusLevel> qs = AddLevel1();
		Answer(qs[0], true); Answer(qs[1], true); Answer(qs[2], true); Answer(qs[2], true);
		Run("tap ByOperatorButton", "wait 0.2", "tap 0Add_Button", "wait 0.2");
		Assert.Equal("ADDITION", LabelText("OperatorTitle"));
		// Addition shows seven pattern rows.
		Assert.Equal(7, Active("ReportGrid").transform.childCount);
		// 3 of ADD1's 30 questions answered correctly: 10%, so its row sorts first.
		Assert.Equal("World_Row_090_ADD1", Active("ReportGrid").transform.GetChild(0).name);
		Assert.Equal("10%", Child("World_Row_090_ADD1", "PercentCorrect"));
		Assert.Equal("Add 2", Child("World_Row_100_ADD2", "WorldTitle"));
		Assert.True(Active("World_Row_100_ADD2").transform.FindChild("Arrow").gameObject.activeSelf);
		// An untouched pattern shows its arrow but not its tick.
		Assert.False(Active("World_Row_100_ADD2").transform.FindChild("TickMark").gameObject.activeSelf);

		Run("tap MoreInfoButton");
		Assert.NotNull(Active("ReportAlertContainer(Clone)"));
		Run("tap DoneButton");
		Assert.Null(Active("ReportAlertContainer(Clone)"));

		Run("tap World_Row_090_ADD1", "wait 0.2");
		Assert.Equal("ReportQuestionScene", Application.loadedLevelName);
		Assert.Equal("ADD1", LocalStorage.Instance.GetString("REPORT_SELECTED_PETTERN_ID"));
		Assert.Equal("Add 1", LabelText("PatternDescription"));
		Run("tap BackButton", "wait 0.2");
		Assert.Equal("ReportPetternScene", Application.loadedLevelName);
	}

	[Fact]
	public void QuestionReportTalliesEachQuestionAndReplaysTheMissedOnes ()
	{
		OpenReports();
		List<QusLevel> qs = AddLevel1();
		Answer(qs[0], true); Answer(qs[0], true);
		Answer(qs[1], true); Answer(qs[1], false);
		Answer(qs[2], false);
		Answer(qs[3], true);
		Run("tap ByOperatorButton", "wait 0.2", "tap 0Add_Button", "wait 0.2", "tap World_Row_090_ADD1", "wait 0.2");
		Assert.Equal("ReportQuestionScene", Application.loadedLevelName);
		string look = Look();
		// ADD1 has 30 questions, and each gets a row.
		Assert.Equal(30, Active("ReportGrid").transform.childCount);
		// qs[0] is right 2 of 2 times and qs[1] 1 of 2.
		Assert.Contains("label OutOf: 2 / 2", look);
		Assert.Contains("label OutOf: 1 / 2", look);
		Assert.Contains(string.Format("label WorldTitle: {0} + {1} = {2}", qs[0].operand1, qs[0].operand2, qs[0].operand1 + qs[0].operand2), look);
		// The three questions with at least one right answer (qs[0], qs[1] and qs[3]) get a green
		// mark. The other 27 are white, including qs[2], which was only ever missed.
		Assert.Equal(3, look.Split('\n').Count(l => l == "sprite TickMark: EllipseGreen"));
		Assert.Equal(27, look.Split('\n').Count(l => l == "sprite TickMark: EllipseWhite"));

		// Replay: every question under 80% correct (all but the two always right), in the zombie game, back here after.
		Run("tap RePlayButton");
		Assert.True(LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT"));
		Assert.Equal("ReportQuestionScene", LocalStorage.Instance.GetString("PLAY_GAME_FROM_REPORT_SCENE_NAME"));
		Assert.Equal(1, Settings.get().worldId);
		QuestionGenerator gen = QuestionGenerator.getInstance();
		// Of the 30 questions, only qs[0] and qs[3] were always right, so 30 − 2 = 28 are
		// replayed, qs[1] at 50% and qs[2] at 0% among them.
		Assert.Equal(28f, gen.maxQuestionInLevel());
		Assert.DoesNotContain(Enumerable.Range(0, 28).Select(gen.getQuestionIdAtIndex), id => id == qs[0].questionsId || id == qs[3].questionsId);
		Run("wait 0.5");
		Assert.Equal("inGameScene", Application.loadedLevelName);
		PlayOut();
		Assert.Equal("congratulations", Active("LevelCleared").GetComponent<UISprite>().spriteName);
		Assert.Equal("28 / 28", LabelText("SaveCount"));
		Run("tap NextButton", "wait 0.5");
		Assert.Equal("ReportQuestionScene", Application.loadedLevelName);
		// The 28 answers are stored; the flag stays set until a level picker clears it.
		Assert.Equal(34, Database.GetReocrdCount("tQuestionStats"));
		Assert.True(LocalStorage.Instance.GetBool("PLAY_GAME_FROM_REPORT"));
		Run("tap BackButton", "wait 0.2");
		Assert.Equal("ReportPetternScene", Application.loadedLevelName);
	}

	[Fact]
	public void QuestionRowsStayApartWhenTheirScoreAndIndexDigitsRunTogether ()
	{
		OpenReports();
		// Row 0 right 1 of 11 (91 missed) and row 10 right 11 of 12 (9 missed) once both made "World_Row_0910".
		QusLevel first = AddLevel1()[0], eleventh = QuestionGenerator.getInstance().getQuestionsFor(1, 1, 2)[0];
		// After this loop the first question is right 1 of 11 times; the eleventh is right 10 of
		// 11, and the next line makes it 11 of 12.
		for (int i = 0; i < 11; i++) { Answer(first, i == 0); Answer(eleventh, i > 0); }
		Answer(eleventh, true);
		Answer(AddLevel1()[1], true);
		Run("tap ByOperatorButton", "wait 0.2", "tap 0Add_Button", "wait 0.2", "tap World_Row_090_ADD1", "wait 0.2");
		// Both rows are still shown as two of the 30, and the replay that follows still reaches
		// the zombie game.
		Assert.Equal(30, Active("ReportGrid").transform.childCount);
		Run("tap RePlayButton", "wait 0.5");
		Assert.Equal("inGameScene", Application.loadedLevelName);
	}

	[Fact]
	public void ComparisonQuestionsShowTheirParsedOperandsAndReplayInCompareCard ()
	{
		OpenReports();
		MiniGameCompare card = MiniGameCompareModel.getInstance().getQuestionsForLevelId(5).First();
		AnswerCard(card, true);
		Run("tap ByOperatorButton", "wait 0.2", "tap 4Compare_Button", "wait 0.2");
		Assert.Equal("COMPARISON", LabelText("OperatorTitle"));
		Run("tap World_Row_096_CMP4", "wait 0.2");
		// Level 5's cards read xN+yN: the letters go, the sum is compared with the right side.
		string sign = card.operand1 > card.operand2 ? ">" : card.operand1 < card.operand2 ? "<" : "=";
		Assert.Contains(string.Format("label WorldTitle: {0} {1} {2}", card.leftOperand.Replace("N", ""), sign, card.rightOperand.Replace("N", "")), Look());
		Run("tap RePlayButton");
		Assert.True(LocalStorage.Instance.GetBool("IS_COMPARE_OPARATOR"));
		List<MiniGameCompare> cards = MiniGameCompareModel.getInstance().arrQusetion;
		Assert.Equal(24, cards.Count);
		// The answered card was always right, so it is left out of the 24 replayed.
		Assert.DoesNotContain(cards, c => c.questionsId == card.questionsId);
		Run("wait 0.5");
		Assert.Equal("MiniGame_CompareCard", Application.loadedLevelName);
		Run("wait 3");
		for (int i = 0; i < 24; i++)
		{
			// The question counter reads "n/…" with n starting at 1, so n − 1 indexes the card
			// list.
			MiniGameCompare q = cards[int.Parse(LabelText("QuestionCount").Split('/')[0]) - 1];
			Run("tap " + (q.operand1 > q.operand2 ? "GreaterThan" : q.operand1 == q.operand2 ? "EqualTo" : "LessThan") + "Button", "wait 6");
		}
		Assert.Equal("congratulations", Active("LevelCleared").GetComponent<UISprite>().spriteName);
		Run("tap NextLevelButton", "wait 0.5");
		Assert.Equal("ReportQuestionScene", Application.loadedLevelName);
	}

	[Fact]
	public void TalliesCountDistinctCorrectQuestionsAndEveryAttempt ()
	{
		StartGame();
		List<QusLevel> qs = AddLevel1();
		Answer(qs[0], true); Answer(qs[0], true); Answer(qs[1], false); Answer(qs[1], true); Answer(qs[2], false);
		AnswerCard(MiniGameCompareModel.getInstance().getQuestionsForLevelId(1).First(), true);

		List<ReportWorld> worlds = ReportWorldModel.getInstance().getQuizLevelFor();
		Assert.Equal(new[] { 1, 2, 3, 4 }, worlds.Select(w => w.worldId));
		// Worlds count different questions answered right: qs[0] counts once and qs[1] once, which
		// makes 2. qs[2] was never right.
		Assert.Equal(new[] { 2, 0, 0, 0 }, worlds.Select(w => w.correctCount));
		Assert.Equal(279, worlds[0].totalCount);
		ReportWorld compare = ReportWorldModel.getInstance().getQuizLevelForCompareCard().Single();
		// The comparison cards form world 5, with 90 cards and the one card answered right.
		Assert.Equal(new[] { 5, 90, 1 }, new[] { compare.worldId, compare.totalCount, compare.correctCount });

		ReportPattern add1 = ReportPatternModel.getInstance().getQuizLevelFor(1).Single(p => p.patternId == "ADD1");
		Assert.Equal(new[] { 30, 2 }, new[] { add1.totalCount, add1.correctCount });

		List<ReportQuestion> rows = ReportQuestionsModel.getInstance().getReportQuestionsListForWorldAndPattersType(1, "ADD1");
		ReportQuestion[] mine = qs.Take(3).Select(q => rows.Single(r => r.nQuestionsId == q.questionsId)).ToArray();
		// Question rows count every attempt, not different questions: qs[0] has 2 attempts, 2
		// right; qs[1] has 2 attempts, 1 right; qs[2] has 1 attempt, none right.
		Assert.Equal(new[] { 2, 2, 1 }, mine.Select(r => r.totalCount));
		Assert.Equal(new[] { 2, 1, 0 }, mine.Select(r => r.correctCount));
	}

	[Fact]
	public void CompareCardOperandsParseAsThePlayedCardsDo ()
	{
		StartGame();
		for (int p = 1; p <= 5; p++)
		{
			List<ReportQuestion> rows = ReportQuestionsModel.getInstance().getReportQuestionsListForWorldAndPattersType(5, "CMP" + p);
			Assert.NotEmpty(rows);
			// Builds the dictionary of question ids that the compare model loads its cards from.
			Dictionary<string, int> ids = rows.ToDictionary(r => "q" + r.nQuestionsId, r => r.nQuestionsId);
			MiniGameCompareModel.getInstance().getQuizLevelForQuestionsIds(ids);
			foreach (MiniGameCompare c in MiniGameCompareModel.getInstance().arrQusetion)
			{
				ReportQuestion r = rows.Single(x => x.nQuestionsId == c.questionsId);
				// The operands parsed for the report equal those of the card as played, and no N
				// or P letters remain in the stored operand text.
				Assert.Equal((c.operand1, c.operand2), (r.nOperand1, r.nOperand2));
				Assert.DoesNotContain("N", r.strOperand1 + r.strOperand2);
				Assert.DoesNotContain("P", r.strOperand1 + r.strOperand2);
			}
		}
	}

	[Fact]
	public void PatternIdsMatchByLikeWithinTheirWorldOnly ()
	{
		StartGame();
		// Every ADD1 row has quiz type 1.
		Assert.All(ReportQuestionsModel.getInstance().getReportQuestionsListForWorldAndPattersType(1, "ADD1"), r => Assert.Equal(1, r.nQuizTypeId));
		Assert.Equal(30, ReportQuestionsModel.getInstance().getReportQuestionsListForWorldAndPattersType(1, "ADD1").Count);
		// LIKE ignores case but takes whole ids only, so a tenth pattern's question stays out of ADD1's list and total; the world still filters.
		Assert.Equal(30, ReportQuestionsModel.getInstance().getReportQuestionsListForWorldAndPattersType(1, "add1").Count);
		Assert.Empty(ReportQuestionsModel.getInstance().getReportQuestionsListForWorldAndPattersType(1, "ADD"));
		// Adds a question whose pattern id is ADD10.
		Database.ExecuteNonQuery("INSERT INTO tQuestions VALUES (9001, 1, 1, 1, 10, 1, 'K.OA.2', 'ADD10')");
		Assert.Equal(30, ReportQuestionsModel.getInstance().getReportQuestionsListForWorldAndPattersType(1, "ADD1").Count);
		Assert.Equal(30, ReportPatternModel.getInstance().getQuizLevelFor(1).Single(p => p.patternId == "ADD1").totalCount);
		Assert.Empty(ReportQuestionsModel.getInstance().getReportQuestionsListForWorldAndPattersType(2, "ADD1"));
		// A pattern containing an apostrophe returns an empty list rather than failing.
		Assert.Empty(ReportQuestionsModel.getInstance().getReportQuestionsListForWorldAndPattersType(1, "it's"));
	}
}
