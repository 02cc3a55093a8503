// The grade reports through the host after the unlock purchase, then the tallies and the
// standard-id matching they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Answers are stored straight through QuestionStatModel without playing a round; only afterwards
/// is the unlock bought and the report screens opened, so every screen reads what was stored before
/// it opened.
/// </summary>
public class GradeReportTests : GameTest
{
	/// <summary>Questions with the columns an answer is stored with: id, level, quiz type, difficulty, standard, pattern, operands.</summary>
	static List<DataRow> Questions (string fromWhere)
	{
		// fromWhere is pasted after FROM, so callers pass a table with its WHERE or ORDER BY.
		// Answer reads the columns by position, so their order here must not change.
		return Database.ExecuteReader("SELECT nQuestionsId, nLevelId, nQuizTypeId, nDifficultyLevel, fiStandardIdType, sPatterns, nOperand1, nOperand2 FROM " + fromWhere).Rows;
	}

	/// <summary>
	/// Sorting by id keeps k[0], k[1] and so on the same questions in every fact.
	/// </summary>
	static List<DataRow> KOA2 () { return Questions("tQuestions WHERE fiStandardIdType = 'K.OA.2' ORDER BY nQuestionsId"); }

	/// <summary>Stores answers as the game does when a question is answered right or wrong.</summary>
	static void Answer (DataRow q, params bool[] answers)
	{
		// Each bool stores one attempt. An operand that is not an int is stored as 0, and the
		// second argument is always 0.
		foreach (bool right in answers)
			QuestionStatModel.getInstance().questionStatsForQuestionId((int)q[0], 0, right ? Constants.AnswerStatus.kCorrect : Constants.AnswerStatus.kWrong,
				(string)q[4], (string)q[5], q[6] is int a ? a : 0, q[7] is int b ? b : 0, (int)q[2], (int)q[1], (int)q[3]);
	}

	/// <summary>Buys the unlock through the popup, then opens the grade report from the report home.</summary>
	void OpenGrades ()
	{
		June.Payments.PurchaseManager.Instance.SucceedPurchases = true;
		// With purchases set to succeed, the first Report tap shows the purchase popup and Buy
		// unlocks everything; only the second tap opens the report home.
		Do("tap ReportButton", "tap BuyButton");
		Assert.True(Settings.get().UnlockAllWorlds);
		Do("tap ReportButton", "wait 0.5");
		// The grade button is found by the name of the object that ReportScreenManager holds in
		// its field.
		Do("tap " + Object.FindObjectOfType<ReportScreenManager>().m_ReportButtonByStandard.name, "wait 0.1");
		Assert.Equal("StandardGradeScene", Application.loadedLevelName);
	}

	/// <summary>Runs host commands that must all find their objects.</summary>
	void Do (params string[] commands) { Assert.Equal("", Run(commands)); }

	static Transform Child (string obj, string child) { return Active(obj).transform.FindChild(child); }

	static string Text (string obj, string child) { return Child(obj, child).GetComponent<UILabel>().text; }

	static List<Transform> Rows () { return Active("RowGrid").transform.Cast<Transform>().ToList(); }

	/// <summary>
	/// Single throws if no row or more than one row shows that tally, so a lookup also checks that
	/// the tally is unique.
	/// </summary>
	static Transform RowOutOf (string outOf) { return Rows().Single(r => r.FindChild("OutOf").GetComponent<UILabel>().text == outOf); }

	[Fact]
	public void GradesShowTheShareOfTheirQuestionsAnsweredRight ()
	{
		StartGame();
		List<DataRow> k = KOA2();
		for (int i = 0; i < 12; i++) Answer(k[i], true);
		// k[0] is answered right twice and wrong once, but it still counts as one right question,
		// which keeps the total at 12 distinct.
		Answer(k[0], true, false);
		OpenGrades();
		// 12 distinct right of the 120 kindergarten questions: 80 sums and 40 compare cards.
		Assert.Equal("10%", Text("0k_ProgressBar", "PercentCorrect"));
		// 12 / 120 = 0.1, compared to three decimals.
		Assert.Equal(0.1f, Child("0k_ProgressBar", "Filler_Bar").GetComponent<UISprite>().fillAmount, 3);
		// Grades with no answers show no progress bar, only their arrow.
		foreach (string g in new[] { "1G", "2G", "3G", "4G" })
		{
			Assert.Null(Active(g + "_ProgressBar"));
			Assert.True(Active(g + "_RightContainer").transform.FindChild("Arrow").gameObject.activeSelf);
		}
		Do("tap BackButton", "wait 0.2");
		Assert.Equal("ReportScreen", Application.loadedLevelName);
	}

	[Fact]
	public void AGradeListsItsStandards ()
	{
		StartGame();
		foreach (DataRow q in KOA2().Take(12)) Answer(q, true);
		OpenGrades();
		Do("tap 0k_Standar_Button", "wait 0.1");
		Assert.Equal("StandardDescScene", Application.loadedLevelName);
		Assert.StartsWith("KINDERGARDEN", LabelText("StandardTitle"));
		// Row names carry 100 minus the shown percentage, then the row index: K.CC at 0% is
		// 100_00, and K.OA at 12 / 80 = 15% is 085_01.
		Assert.Equal("K.CC", Text("WorldRow_100_00", "WorldTitle"));
		Assert.True(Child("WorldRow_100_00", "Arrow").gameObject.activeSelf);
		Assert.Equal("K.OA", Text("WorldRow_085_01", "WorldTitle"));
		Assert.Equal("15%", Text("WorldRow_085_01", "PercentCorrect"));
		// The "?" button opens the report alert over the list.
		Do("tap MoreInfoButton");
		Assert.NotNull(Active("ReportAlertContainer(Clone)"));
		// Done closes the alert, and Escape then goes back to the grade list.
		Do("tap DoneButton", "key Escape", "wait 0.1");
		Assert.Equal("StandardGradeScene", Application.loadedLevelName);
	}

	[Fact]
	public void AStandardListsItsSubStandards ()
	{
		StartGame();
		foreach (DataRow q in KOA2().Take(12)) Answer(q, true);
		OpenGrades();
		Do("tap 0k_Standar_Button", "wait 0.1", "tap WorldRow_085_01", "wait 0.1");
		Assert.Equal("SubStandardDescScene", Application.loadedLevelName);
		Assert.Equal("K.OA", LabelText("StandardTitle"));
		Assert.Equal("Operations and Algebraic Thinking", LabelText("StandardDescription"));
		Assert.Equal("K.OA.2", Text("WorldRow_085_00", "WorldTitle"));
		Assert.Equal("15%", Text("WorldRow_085_00", "PercentCorrect"));
		Do("tap MoreInfoButton");
		Assert.NotNull(Active("ReportAlertContainer(Clone)"));
		Do("tap DoneButton", "tap BackButton", "wait 0.1");
		Assert.Equal("StandardDescScene", Application.loadedLevelName);
	}

	[Fact]
	public void ASubStandardListsItsQuestionsWithTheirTallies ()
	{
		StartGame();
		List<DataRow> k = KOA2();
		Answer(k[0], true);
		Answer(k[1], true, false);
		Answer(k[2], false);
		OpenGrades();
		// Two of the 80 K.OA questions are right, k[0] and k[1], which is 2%, so the K.OA row is
		// 098_01 and K.OA.2 inside it is 098_00.
		Do("tap 0k_Standar_Button", "wait 0.1", "tap WorldRow_098_01", "wait 0.1", "tap WorldRow_098_00", "wait 0.1");
		Assert.Equal("StandardQuestionsScene", Application.loadedLevelName);
		Assert.Equal("K.OA.2", LabelText("StandardTitle"));
		Assert.Equal("Add and subtract within 10", LabelText("StandardDescription"));
		// There is one row for each of the 80 K.OA.2 questions, answered or not.
		Assert.Equal(80, Rows().Count);
		// The tallies read k[0] 1 / 1, k[1] 1 / 2 and k[2] 0 / 1, and each one appears on exactly
		// one row.
		Transform all = RowOutOf("1 / 1"), half = RowOutOf("1 / 2");
		Assert.StartsWith("World_Row_00", all.name);
		Assert.Equal("1 + 1 = 2", all.FindChild("WorldTitle").GetComponent<UILabel>().text);
		// Row names lead with the share missed: 1 / 1 gives 00 and 1 / 2 gives 050.
		Assert.StartsWith("World_Row_050", half.name);
		// A partly right question is ticked green, and one that was only ever answered wrong is
		// ticked red.
		Assert.Equal("EllipseGreen", half.FindChild("TickMark").GetComponent<UISprite>().spriteName);
		Assert.Equal("EllipseRed", RowOutOf("0 / 1").FindChild("TickMark").GetComponent<UISprite>().spriteName);
		// 80 − 3 answered = 77 rows that were never answered, named as fully missed and ticked
		// white.
		Assert.Equal(77, Rows().Count(r => r.name.StartsWith("World_Row_100") && r.FindChild("TickMark").GetComponent<UISprite>().spriteName == "EllipseWhite"));
		Do("tap BackButton", "wait 0.1");
		Assert.Equal("SubStandardDescScene", Application.loadedLevelName);
	}

	[Fact]
	public void QuestionRowsStayApartWhenTheirScoreAndIndexDigitsRunTogether ()
	{
		StartGame();
		List<DataRow> k = KOA2();
		// Row 0 right 1 of 11 (91 missed) and row 10 right 11 of 12 (9 missed) once both made "World_Row_0910".
		Answer(k[0], Enumerable.Range(0, 11).Select(i => i == 0).ToArray());
		Answer(k[10], Enumerable.Range(0, 12).Select(i => i > 0).ToArray());
		OpenGrades();
		Do("tap 0k_Standar_Button", "wait 0.1", "tap WorldRow_098_01", "wait 0.1", "tap WorldRow_098_00", "wait 0.1");
		// Both questions still being listed among the 80 shows that neither row took the other's
		// name.
		Assert.Equal(80, Rows().Count);
	}

	[Fact]
	public void ReplayPlaysTheMissedQuestionsOfTheSubStandard ()
	{
		StartGame();
		List<DataRow> k = KOA2();
		Answer(k[0], true);
		Answer(k[1], true, false);
		OpenGrades();
		Do("tap 0k_Standar_Button", "wait 0.1", "tap WorldRow_098_01", "wait 0.1", "tap WorldRow_098_00", "wait 0.1", "tap RePlayButton");
		// The replay leaves a flag and the scene name in LocalStorage, which the game uses to
		// return to the report.
		Assert.True(LocalStorage.Instance.GetBool(Constants.PLAY_GAME_FROM_REPORT));
		Assert.Equal("StandardQuestionsScene", LocalStorage.Instance.GetString(Constants.PLAY_GAME_FROM_REPORT_SCENE_NAME));
		// Below 80% right counts as missed: every question but the one always answered right.
		QuestionGenerator gen = QuestionGenerator.getInstance();
		List<int> ids = Enumerable.Range(0, (int)gen.maxQuestionInLevel()).Select(gen.getQuestionIdAtIndex).ToList();
		// 80 − 1 = 79. Only k[0], at 100%, is left out, while k[1] at 50% and the questions never
		// answered are in.
		Assert.Equal(79, ids.Count);
		Assert.DoesNotContain((int)k[0][0], ids);
		Assert.Contains((int)k[1][0], ids);
		Run("wait 0.2");
		Assert.Equal("inGameScene", Application.loadedLevelName);
	}

	[Fact]
	public void CompareCardSubStandardsReplayInTheCompareGame ()
	{
		StartGame();
		Answer(Questions("tCompareCard WHERE nQuestionsId = 5001")[0], true);
		OpenGrades();
		Do("tap 0k_Standar_Button", "wait 0.1", "tap WorldRow_098_00", "wait 0.1", "tap WorldRow_097_01", "wait 0.1");
		Assert.Equal("K.CC.7", LabelText("StandardTitle"));
		Do("tap RePlayButton");
		List<int> ids = MiniGameCompareModel.getInstance().arrQusetion.Select(q => q.questionsId).ToList();
		// The 29 cards leave out 5001, the one answered right.
		Assert.Equal(29, ids.Count);
		Assert.DoesNotContain(5001, ids);
		Run("wait 0.2");
		Assert.Equal("MiniGame_CompareCard", Application.loadedLevelName);
		// Played through, the result's report button returns to this sub-standard's question list.
		Run("wait 3");
		// Each card is answered right by comparing its operands, and the wait of 6 lets the next
		// card appear.
		for (int i = 0; i < 29; i++)
		{
			MiniGameCompare q = MiniGameCompareModel.getInstance().arrQusetion[int.Parse(LabelText("QuestionCount").Split('/')[0]) - 1];
			Do("tap " + (q.operand1 > q.operand2 ? "GreaterThan" : q.operand1 == q.operand2 ? "EqualTo" : "LessThan") + "Button", "wait 6");
		}
		// After a replay started from the report, the result's next button leads back to the
		// question list.
		Do("tap NextLevelButton", "wait 0.5");
		Assert.Equal("StandardQuestionsScene", Application.loadedLevelName);
		Assert.Equal("K.CC.7", LabelText("StandardTitle"));
	}

	[Fact]
	public void TalliesCountAttemptsPerQuestionButDistinctRightQuestionsPerStandard ()
	{
		StartGame();
		List<DataRow> k = KOA2();
		Answer(k[0], true, true, false);
		Answer(k[1], false);
		StandardQuestion q0 = StandardQuestionModel.getInstance().getStandardQuestionForSubStandardFrom(" tQuestions ", "K.OA.2").Single(q => q.questionsId == (int)k[0][0]);
		// k[0] shows 3 attempts with 2 right, so the per-question tally counts attempts, not
		// distinct questions.
		Assert.Equal(new[] { 3, 2 }, new[] { q0.totalQuestions, q0.correctQuestions });
		StandardQuestion q1 = StandardQuestionModel.getInstance().getStandardQuestionForSubStandardFrom(" tQuestions ", "K.OA.2").Single(q => q.questionsId == (int)k[1][0]);
		Assert.Equal(new[] { 1, 0 }, new[] { q1.totalQuestions, q1.correctQuestions });
		SubStandardDesc sub = SubStandardDescModel.getInstance().getSubStandardDescForStandard("K.OA").Single();
		// K.OA has 80 questions, and only k[0] was ever right, so the distinct right count is 1.
		Assert.Equal(new[] { 80, 1 }, new[] { sub.totalQuestions, sub.totalGeneratedQuestions });
		List<StandardDesc> std = StandardDescModel.getInstance().getStandardDescForGrade("k");
		Assert.Equal(new[] { "K.CC", "K.OA" }, std.Select(s => s.standardName));
		// K.CC has 40 questions with none right, and K.OA has 80 with 1.
		Assert.Equal(new[] { 40, 0, 80, 1 }, std.SelectMany(s => new[] { s.totalQuestions, s.totalGeneratedQuestions }));

		// Compare cards: totals come from tCompareCard, operands are parsed after N and P are dropped.
		Answer(Questions("tCompareCard WHERE nQuestionsId = 5041")[0], true);
		List<StandardQuestion> cards = StandardQuestionModel.getInstance().getStandardQuestionForSubStandardFrom(" tCompareCard ", "1.OA.7");
		StandardQuestion sum = cards.Single(c => c.questionsId == 5041), diff = cards.Single(c => c.questionsId == 5051);
		// "2+1" is parsed as 3 against 2; card 5041 shows 1 attempt with 1 right.
		Assert.Equal(new object[] { "2+1", 3, 2, 1, 1 }, new object[] { sum.strOperand1, sum.operand1, sum.operand2, sum.totalQuestions, sum.correctQuestions });
		// "6-1" is parsed as 5 against 4.
		Assert.Equal(new object[] { "6-1", 5, 4 }, new object[] { diff.strOperand1, diff.operand1, diff.operand2 });
		// 1.OA.7 has 50 cards, and 5041 is the single right one.
		Assert.Equal(new[] { 50, 1 }, SubStandardDescModel.getInstance().getSubStandardDescForStandard("1.OA").Where(s => s.subStandardIdType == "1.OA.7").Select(s => new[] { s.totalQuestions, s.totalGeneratedQuestions }).Single());
	}

	[Fact]
	public void StandardIdsMatchByPrefixAndInsideCombinedIds ()
	{
		StartGame();
		// One sum filed under both 2.NBT.5 and 3.NBT.2 counts for both grades, standards and sub-standards.
		Answer(Questions("tQuestions WHERE fiStandardIdType = '2.NBT.5+3.NBT.2' ORDER BY nQuestionsId LIMIT 1")[0], true);
		// Grade 3 lists two standards of 186 questions each, and only the second counts the right
		// answer.
		Assert.Equal(new[] { 186, 0, 186, 1 }, StandardDescModel.getInstance().getStandardDescForGrade("3").SelectMany(s => new[] { s.totalQuestions, s.totalGeneratedQuestions }));
		Assert.Equal(1, SubStandardDescModel.getInstance().getSubStandardDescForStandard("2.NBT").Single().totalGeneratedQuestions);
		// The match works inside the combined id, so all 186 questions appear under 3.NBT.2.
		Assert.Equal(186, StandardQuestionModel.getInstance().getStandardQuestionForSubStandardFrom(" tQuestions ", "3.NBT.2").Count);
		// A card under K.CC.6+K.CC.7 is listed for each of the two.
		Assert.Contains(StandardQuestionModel.getInstance().getStandardQuestionForSubStandardFrom(" tCompareCard ", "K.CC.7"), q => q.questionsId == 5021);
		OpenGrades();
		// One right answer rounds to 1% in both grade 2 and grade 3, and grades K and 4 get no
		// bar.
		Assert.Equal("1%", Text("2G_ProgressBar", "PercentCorrect"));
		Assert.Equal("1%", Text("3G_ProgressBar", "PercentCorrect"));
		Assert.Null(Active("0k_ProgressBar"));
		Assert.Null(Active("4G_ProgressBar"));
	}
}
