// Count Yard and Number Chase through the host, and the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class YardAndChaseTests : GameTest
{
	static int Count (string sql) { return System.Convert.ToInt32(Database.ExecuteScalar(sql)); }

	/// <summary>Title -> Play -> the world's zone on the carousel -> its level picker -> the level.</summary>
	void Open (string zone, string scene, int level = 1)
	{
		StartGame();
		for (int l = 2; l <= level; l++) DataBaseModel.getInstance().unLockNextLevel(l, zone == "Zone1" ? 6 : 7, 1);
		Run("tap PlayButton", "wait 0.5", "tap " + zone, "wait 0.5");
		if (level > 1)
		{
			June.Payments.PurchaseManager.Instance.SucceedPurchases = true;
			Run("tap Level" + level, "tap BuyButton", "wait 0.1");
		}
		Run("tap Level" + level, "wait 1");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	// ---- Count Yard ----

	/// <summary>The box showing number n: "007/Box1_" (its button is named after its sprite set).</summary>
	static string Box (int n)
	{
		string name = n.ToString("000");
		return name + "/" + Active(name).GetComponentInChildren<CountYardBoxScript>().name;
	}

	/// <summary>Waits until the zombie has asked (taps count 0.5 s after the number shows; the bigger
	/// the grid, the longer it takes to lay out) and returns the number.</summary>
	int Asked ()
	{
		for (int i = 0; i < 40 && (Active("FindAnswer") == null || LabelText("FindText") != "Find"); i++) Run("wait 0.5");
		Run("wait 0.6");
		return int.Parse(LabelText("FindAnswer"));
	}

	[Fact]
	public void CountYardFindingEveryAskedNumberClearsTheLevel ()
	{
		Open("Zone1", "MiniGame_CountYard");
		for (int q = 1; q <= 5; q++)
		{
			int asked = Asked();
			Assert.Equal(q + "/5", LabelText("QuestionCount"));
			// Each zombie walks in on the walk frames, also after the last one ran off.
			Assert.Equal("zombies1_walk_", Active("Zombie").GetComponent<UISpriteAnimation>().namePrefix);
			Run("tap " + Box(asked));
			Assert.Equal("Correct", LabelText("FindText"));
			Assert.NotNull(Active("CorrectTick"));
		}
		Run("wait 4");
		Assert.NotNull(Active("ComperLevelCompleteContainer(Clone)"));
		Assert.Equal(5, Count("SELECT SUM(nCorrectCount) FROM tCountyard WHERE nQuizTypeId = 6 AND nLevelId = 1 AND nTotalCount = 1"));
		Assert.Equal(5, MiniGameCountYardModel.getInstance().GetCountForCountyarde());
	}

	[Fact]
	public void CountYardLevelNineAfterTheOthersClearsTheWorld ()
	{
		Open("Zone1", "MiniGame_CountYard", 9);
		for (int l = 1; l <= 8; l++) DataBaseModel.getInstance().setCompletedlevel(l, 6, 1);
		for (int q = 1; q <= 5; q++) Run("tap " + Box(Asked()));
		Run("wait 4");
		Assert.Equal("world_cleared", Active("LevelCleared").GetComponent<UISprite>().spriteName);

		// Page 1 of the carousel is world 6.
		Run("tap LevelCompleteButton", "wait 1", "key Escape", "wait 0.5");
		Assert.Equal(1f, Slider("ProgressBar1"));
		Assert.Equal("5 Numbers found", LabelText("SavedCount1"));
	}

	[Fact]
	public void CountYardWrongBoxCostsALifeOpenBoxesAndEarlyTapsAreIgnored ()
	{
		Open("Zone1", "MiniGame_CountYard");
		Run("tap " + Box(3), "wait 1");
		Assert.True(Active("Lives3").transform.localPosition.y > -1f);

		int asked = Asked();
		int wrong = asked == 1 ? 2 : 1;
		Run("tap " + Box(wrong));
		Assert.NotNull(Active("TryAgain"));
		Assert.Null(Active("FindAnswer"));
		Run("tap " + Box(wrong), "wait 1.2");
		Assert.True(Active("Lives3").GetComponent<UISprite>().alpha < 0.1f);
		Assert.True(Active("Lives2").GetComponent<UISprite>().alpha > 0.9f);
		MiniGameCountYard first = MiniGameCountYardModel.getInstance().getQuestionsForWorldId(6, 1)[0];
		Assert.Equal(asked, first.questions);
		Assert.Equal(new[] { 1, 0 }, new[] { first.totalCount, first.correctCount });

		// Pause holds the clock; Escape resumes.
		Run("tap PauseButton");
		Assert.NotNull(Active("PauseContainer"));
		Assert.Equal(0f, Time.timeScale);
		Run("key Escape");
		Assert.Null(Active("PauseContainer"));

		// The third wrong box ends the level as lost.
		Run("wait 1", "tap " + Box(wrong == 1 ? 3 : 4), "wait 1.5", "tap " + Box(asked == 5 ? 6 : 5), "wait 1.5");
		Assert.NotNull(Active("ComperLevelCompleteContainer(Clone)"));
		Assert.Equal(3, MiniGameCountYardModel.getInstance().getQuestionsForWorldId(6, 1)[0].totalCount);
		Assert.Equal(0, MiniGameCountYardModel.getInstance().GetCountForCountyarde());
	}

	// ---- Number Chase ----

	static GameObject Frank { get { return Active("Frank"); } }

	/// <summary>The columns holding gifts in a row, in order.</summary>
	static int[] GiftColumns (int row)
	{
		return Active(row + "RowContainer").GetComponentsInChildren<GiftScript>().Select(g => int.Parse(g.transform.parent.name.Substring(3))).OrderBy(c => c).ToArray();
	}

	/// <summary>Taps + or - until the count moves Frank by `by` tiles, then Go, and waits until he stands still.</summary>
	void Move (int by)
	{
		for (int i = 0; i < System.Math.Abs(by); i++) Run(by > 0 ? "tap PlusButton" : "tap MinusButton");
		Run("tap GoButton", "wait " + (0.5f * System.Math.Abs(by) + 0.2f).ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	[Fact]
	public void NumberChaseEatingEveryGiftRowByRowCuresFrank ()
	{
		Open("Zone5", "MiniGame_NumberChase");
		Assert.Equal("1", LabelText("CurrentPosition"));
		Assert.Equal("+1", LabelText("MaxValue"));
		Run("contact Frank 1RowContainer", "wait 0.5");
		Assert.Equal(FrankScript.FrankAniType.Idle, Frank.GetComponent<FrankScript>().frankAniType);
		int column = 1, eaten = 0;
		for (int row = 1; row <= 3; row++)
		{
			int[] gifts = GiftColumns(row);
			Assert.InRange(gifts.Length, 2, 3);
			foreach (int c in gifts)
			{
				Move(c - column);
				column = c;
				Run("contact Frank " + row + "RowContainer/Box" + c.ToString("00") + "/Gift", "wait 2.5");
				Assert.Equal("" + c, LabelText("CurrentPosition"));
				Assert.Equal(++eaten, Frank.GetComponent<FrankScript>().iGiftCollectCount);
			}
			// The cleared row lets Frank through: he climbs down the ladder to the next row or the ground.
			Assert.False(Active(row + "RowContainer").GetComponent<BoxCollider>().enabled);
			Assert.NotNull(Active("Ladder"));
			Run("wait 4.5", "contact Frank " + (row < 3 ? (row + 1) + "RowContainer" : "BottomBase"));
		}
		Assert.Equal(eaten, Count("SELECT nCorrectCount FROM tNumberChase WHERE nLevelId = 1"));
		Assert.Equal(eaten, MiniGameNumberModel.getInstance().GetCountForNumberChase());
		Run("wait 6");
		Assert.NotNull(Active("ComperLevelCompleteContainer(Clone)"));
	}

	[Fact]
	public void NumberChaseAMoveRightAfterEatingKeepsRunning ()
	{
		Open("Zone5", "MiniGame_NumberChase");
		Run("contact Frank 1RowContainer", "wait 0.5");
		int c = GiftColumns(1)[0];
		Move(c - 1);
		// As soon as the count can be given again he runs back off the first tile; the meal's end
		// no longer turns the run into standing still.
		Run("contact Frank 1RowContainer/Box" + c.ToString("00") + "/Gift", "wait 1");
		for (int i = 0; i < c; i++) Run("tap MinusButton");
		Run("tap GoButton", "wait 0.7");
		Assert.Equal("Run0001", Frank.GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void NumberChaseCountsFollowTheLevelAndAWrongCountOrTheBottomCostsALife ()
	{
		Open("Zone5", "MiniGame_NumberChase", 2);
		Assert.Empty(MiniGameNumberModel.getInstance().getQuestionsForWorldId(6));
		Assert.Equal(new[] { "2", "-2", "+2" }, new[] { LabelText("CurrentPosition"), LabelText("MinValue"), LabelText("MaxValue") });
		Assert.Equal("20", Active("1RowContainer/Box10/TileNumber").GetComponent<UILabel>().text);
		Run("contact Frank 1RowContainer", "wait 0.5", "tap PlusButton", "tap PlusButton", "tap MinusButton");
		Assert.Equal("+2", LabelText("NextPositionCount"));
		Run("tap MinusButton", "tap GoButton", "wait 1");
		// A zero count is no answer: nothing moves or is counted.
		Assert.Equal("0", LabelText("NextPositionCount"));
		Assert.Equal(0, Count("SELECT nTotalCount FROM tNumberChase WHERE nLevelId = 2"));

		// Below the first tile: Frank runs off the row and falls to the bottom.
		Run("tap MinusButton", "tap GoButton", "wait 0.7");
		Assert.Equal(FrankScript.FrankAniType.Falling, Frank.GetComponent<FrankScript>().frankAniType);
		Run("contact Frank BottomBase", "wait 0.2");
		Assert.Equal("Dead0001", Frank.GetComponent<UISprite>().spriteName);
		// Until he is back, a further count is no answer.
		Run("wait 1", "tap MinusButton", "tap GoButton");
		Assert.True(Active("Lives3").GetComponent<UISprite>().alpha < 0.1f);
		Assert.Equal(new[] { 1, 0 }, new[] { Count("SELECT nTotalCount FROM tNumberChase WHERE nLevelId = 2"), Count("SELECT nCorrectCount FROM tNumberChase WHERE nLevelId = 2") });
		// He comes back at the start of the same row.
		Run("wait 2", "contact Frank 1RowContainer", "wait 0.5");
		Assert.Equal("2", LabelText("CurrentPosition"));

		// Past the last tile costs the next life; the third ends the level as lost.
		Run("tap PlusButton", "tap PlusButton", "tap PlusButton", "tap PlusButton", "tap PlusButton");
		Run("tap PlusButton", "tap PlusButton", "tap PlusButton", "tap PlusButton", "tap PlusButton");
		Run("tap GoButton", "wait 7", "contact Frank 1RowContainer", "wait 0.5");
		Assert.True(Active("Lives2").GetComponent<UISprite>().alpha < 0.1f);
		Move(-1);
		Run("wait 3");
		Assert.NotNull(Active("ComperLevelCompleteContainer(Clone)"));
		Assert.Equal(3, Count("SELECT nTotalCount FROM tNumberChase WHERE nLevelId = 2"));
	}
}
