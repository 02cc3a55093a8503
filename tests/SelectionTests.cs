// The world carousel, the level picker and the mini-game level picker through the
// host, and the rules they rest on.
using UnityEngine;
using Xunit;

public class SelectionTests : GameTest
{
	/// <summary>Title -> Play -> the loading scene -> the world carousel.</summary>
	void ToWorlds ()
	{
		StartGame();
		// The half-second wait lets the loading scene between the title and the carousel finish,
		// so the later scene checks see the world screen.
		Run("tap PlayButton", "wait 0.5");
		// The name is compared exactly, so "WorldSceen" has to match the scene's name letter for
		// letter.
		Assert.Equal("WorldSceen", Application.loadedLevelName);
	}

	/// <summary>
	/// Looks up a parent by name and then a slash path below it, so the same child, such as
	/// Level2/Lock, can be told apart on the 1_Easy, 2_Medium and 3_Hard pages. If GameObject.Find
	/// returns null, the .transform access throws instead of returning null.
	/// </summary>
	static GameObject Child (string parent, string path) { return GameObject.Find(parent).transform.FindChild(path).gameObject; }


	[Fact]
	public void BackAndEscapeReturnToTheScreenBefore ()
	{
		ToWorlds();
		Run("tap BackButton", "wait 0.5");
		Assert.Equal("SplashScreen", Application.loadedLevelName);
		// Escape on the carousel must do what BackButton does: after it, the title scene is loaded
		// again.
		Run("wait 2", "tap PlayButton", "wait 0.5", "key Escape", "wait 0.5");
		Assert.Equal("SplashScreen", Application.loadedLevelName);

		// Zone3 opens the ordinary level picker (LevelScene), and Zone1 below opens the mini-game
		// picker. Each picker is checked twice, for BackButton and for Escape, and each time it
		// must return to the carousel.
		Run("wait 2", "tap PlayButton", "wait 0.5", "tap Zone3", "wait 0.5");
		Assert.Equal("LevelScene", Application.loadedLevelName);
		Run("tap BackButton", "wait 0.5");
		Assert.Equal("WorldSceen", Application.loadedLevelName);
		Run("tap Zone3", "wait 0.5", "key Escape", "wait 0.5");
		Assert.Equal("WorldSceen", Application.loadedLevelName);

		Run("tap Zone1", "wait 0.5");
		Assert.Equal("MiniGameLevelScene", Application.loadedLevelName);
		Run("tap BackButton", "wait 0.5");
		Assert.Equal("WorldSceen", Application.loadedLevelName);
		Run("tap Zone1", "wait 0.5", "key Escape", "wait 0.5");
		Assert.Equal("WorldSceen", Application.loadedLevelName);
	}

	[Fact]
	public void WorldPagesShowProgressAndSavedCounts ()
	{
		StartGame();
		// For difficulties 1 to 3, this completes levels 1 to 7 of world 1 and levels 1 to 9 of
		// worlds 6 and 7. The arguments are (level, world, difficulty), as the later checks bear
		// out.
		for (int d = 1; d <= 3; d++)
		{
			for (int l = 1; l <= 7; l++) DataBaseModel.getInstance().setCompletedlevel(l, 1, d);
			for (int l = 1; l <= 9; l++) { DataBaseModel.getInstance().setCompletedlevel(l, 6, d); DataBaseModel.getInstance().setCompletedlevel(l, 7, d); }
		}
		DataBaseModel.getInstance().setCompletedlevel(1, 2, 1);
		DataBaseModel.getInstance().setCompletedlevel(2, 2, 1);
		DataBaseModel.getInstance().setCompletedlevel(3, 2, 1);
		// Records one kCorrect stat and one kWrong stat, against which the saved count of 1 on
		// page 3 is checked.
		QuestionStatModel.getInstance().questionStatsForQuestionId(1, 5, Constants.AnswerStatus.kCorrect, "s", "p", 2, 3, 1, 1, 1);
		QuestionStatModel.getInstance().questionStatsForQuestionId(2, 9, Constants.AnswerStatus.kWrong, "s", "p", 4, 4, 1, 1, 1);
		// Settings.worldId and levelId are set before each mini-game model update, for world 6
		// level 1 and then for world 7.
		Settings.get().worldId = 6;
		Settings.get().levelId = 1;
		MiniGameCountYardModel.getInstance().updateCount(MiniGameCountYardModel.getInstance().getQuestionsForWorldId(6, 1)[0].questionsId, 5, 4);
		Settings.get().worldId = 7;
		MiniGameNumberModel.getInstance().updateCount(6, 2);

		Run("tap PlayButton", "wait 0.5");
		// Page 3 is world 1 (addition), page 4 world 2, page 1 world 6, page 5 world 7.
		Assert.Equal("1 ZOMBIES SAVED", LabelText("SavedCount3"));
		// World 1 is complete in all three difficulties, so its season sprite carries the _cure
		// suffix. World 2, only partly done, keeps plain season_4.
		Assert.Equal("season_3_cure", Active("Season3").GetComponent<UISprite>().spriteName);
		Assert.Equal(1f, Slider("ProgressBar3"));
		// World 2 has three easy levels completed. Against 7 levels × 3 difficulties = 21, the bar
		// reads 3/21 ≈ 0.143, compared to three decimals.
		Assert.Equal(3f / 21f, Slider("ProgressBar4"), 3);
		Assert.Null(Active("SavedCount4"));
		Assert.Equal("season_4", Active("Season4").GetComponent<UISprite>().spriteName);
		// The Count Yard label shows 4, the last argument given to updateCount above, and the
		// Number Chase label shows 2 from updateCount(6, 2).
		Assert.Equal("4 Numbers found", LabelText("SavedCount1"));
		Assert.Equal("2 Treats collected", LabelText("SavedCount5"));
		Assert.Equal(0f, Slider("ProgressBar2"));
	}

	[Fact]
	public void ArrowsPageButtonsAndDragMoveThePageAndTheDots ()
	{
		ToWorlds();
		Assert.Null(Active("LeftArrow"));
		Assert.Equal("1_on", Active("PageOn").GetComponent<UISprite>().spriteName);
		Run("tap RightArrow", "tap RightArrow");
		Assert.Equal("3_on", Active("PageOn").GetComponent<UISprite>().spriteName);
		// The PageOn dot starts at x = -162 and moves 54 per page, so page 3 sits at -162 + 2 × 54
		// = -54.
		Assert.Equal(-162f + 2 * 54f, Active("PageOn").transform.localPosition.x);
		Assert.Equal(3, Settings.get().worldIndexId);
		Assert.Equal("world_overlay/world_overlay_3", Active("BgOverlay").GetComponent<UITexture>().mainTexture.name);

		// "7" is the page dot's name: tapping it jumps straight to the last page, which hides
		// RightArrow and shows LeftArrow.
		Run("tap 7");
		Assert.Equal("7_on", Active("PageOn").GetComponent<UISprite>().spriteName);
		Assert.Equal(7, Settings.get().worldIndexId);
		Assert.Null(Active("RightArrow"));
		Assert.NotNull(Active("LeftArrow"));
		Assert.Equal("Zone7", Active("Grid").GetComponent<UICenterOnChild>().centeredObject.name);

		// A drag that centres another page updates the dot and worldIndexId just as the arrows and
		// dots do.
		Run("drag Zone2");
		Assert.Equal("2_on", Active("PageOn").GetComponent<UISprite>().spriteName);
		Assert.Equal(2, Settings.get().worldIndexId);
		Assert.Equal("Zone2", Active("Grid").GetComponent<UICenterOnChild>().centeredObject.name);

		// The carousel reopens on the page it was left at.
		Run("tap Zone2", "wait 0.5", "tap BackButton", "wait 0.5");
		Assert.Equal("2_on", Active("PageOn").GetComponent<UISprite>().spriteName);
		Assert.Equal("Zone2", Active("Grid").GetComponent<UICenterOnChild>().centeredObject.name);
	}

	[Fact]
	public void AWorldTapOpensItsPickerWithThatWorldAndDifficultyOne ()
	{
		ToWorlds();
		// Difficulty is preset to 3 to show that opening a picker resets it to 1.
		Settings.get().difficultyId = 3;
		// The page's info area opens the picker too, not only its zone. World_Info6 leads to world
		// 3 and the multiply operator sprite.
		Run("tap World_Info6", "wait 0.5");
		Assert.Equal("LevelScene", Application.loadedLevelName);
		Assert.Equal(3, Settings.get().worldId);
		Assert.Equal(1, Settings.get().difficultyId);
		Assert.Equal("multiply", Active("OperatorType").GetComponent<UISprite>().spriteName);

		// Zone5 opens the mini-game picker for world 7, whose title sprite replaces the operator
		// sprite.
		Run("tap BackButton", "wait 0.5", "tap Zone5", "wait 0.5");
		Assert.Equal("MiniGameLevelScene", Application.loadedLevelName);
		Assert.Equal(7, Settings.get().worldId);
		Assert.Equal("level_7_title", Active("OperatorType").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void LevelPickerShowsLocksAndStarsAndPlaysAnUnlockedLevel ()
	{
		StartGame();
		// World 2: easy level 1 is completed with 3 stars, easy level 2 is unlocked, and medium
		// level 1 is unlocked. Every other level stays locked.
		DataBaseModel.getInstance().setCompletedlevel(1, 2, 1);
		DataBaseModel.getInstance().setStarsForLevel(3, 1, 2, 1);
		DataBaseModel.getInstance().unLockNextLevel(2, 2, 1);
		DataBaseModel.getInstance().unLockNextLevel(1, 2, 2);
		Run("tap PlayButton", "wait 0.5", "tap Zone4", "wait 0.5");
		// An unlocked level shows its number and hides its lock; a locked one does the reverse.
		Assert.False(Child("1_Easy", "Level2/Lock").activeSelf);
		Assert.True(Child("1_Easy", "Level2/LevelNumber").activeSelf);
		Assert.True(Child("1_Easy", "Level3/Lock").activeSelf);
		Assert.False(Child("1_Easy", "Level3/LevelNumber").activeSelf);
		Assert.Equal("stars_3", Child("1_Easy", "Level1/Stars").GetComponent<UISprite>().spriteName);
		// The stars appear only on a level that has stars saved.
		Assert.False(Child("1_Easy", "Level2/Stars").activeSelf);
		Assert.False(Child("2_Medium", "Level1/Lock").activeSelf);
		Assert.True(Child("2_Medium", "Level2/Lock").activeSelf);
		Assert.True(Child("3_Hard", "Level7/Lock").activeSelf);
		Assert.Equal("boss_2", Active("Boss1").GetComponent<UISprite>().spriteName);
		Assert.Equal("boss_4", Active("Boss3").GetComponent<UISprite>().spriteName);

		// A locked level stays put.
		Run("tap Level3", "wait 0.5");
		Assert.Equal("LevelScene", Application.loadedLevelName);
		Assert.Null(Active("LoadingText"));

		// The tap takes its level from the button and its difficulty from the centred Easy page.
		// It logs a launch event naming both and the world, then loads inGameScene.
		Run("tap Level2", "wait 0.5");
		Assert.Equal(2, Settings.get().levelId);
		Assert.Equal(1, Settings.get().difficultyId);
		Assert.Contains("MvZ_GAME_DIFFICULTY_1_LAUNCH_WORLD_SUBTRACTION_LEVEL_2", FlurryAndroid.Events);
		Assert.Equal("inGameScene", Application.loadedLevelName);
	}

	[Fact]
	public void TheCentredDifficultyIsTheOneAPickedLevelPlays ()
	{
		StartGame();
		DataBaseModel.getInstance().unLockNextLevel(1, 1, 2);
		Run("tap PlayButton", "wait 0.5", "tap Zone3", "wait 0.5");
		// The picker opens on Easy, so there is no TopArrow. Two BottomArrow taps reach Hard,
		// where BottomArrow is hidden.
		Assert.Null(Active("TopArrow"));
		Run("tap BottomArrow", "tap BottomArrow");
		Assert.Null(Active("BottomArrow"));
		Assert.Equal("3_Hard", Active("Grid").GetComponent<UICenterOnChild>().centeredObject.name);
		Run("tap TopArrow");
		Assert.Equal("2_Medium", Active("Grid").GetComponent<UICenterOnChild>().centeredObject.name);

		// Centring a page by dragging sets difficultyId at once, before any level is tapped.
		Run("drag 3_Hard");
		Assert.Equal(3, Settings.get().difficultyId);
		// Every Level1 button runs the same handler: the level comes from its name, the difficulty from the centred page.
		Run("drag 2_Medium", "tap Level1", "wait 0.5");
		Assert.Equal(2, Settings.get().difficultyId);
		Assert.Contains("MvZ_GAME_DIFFICULTY_2_LAUNCH_WORLD_ADDITION_LEVEL_1", FlurryAndroid.Events);
		Assert.Equal("inGameScene", Application.loadedLevelName);
	}

	[Fact]
	public void MiniGameLevelOnePlaysAndTheOthersWaitForThePurchase ()
	{
		StartGame();
		// Unlocks mini-game level 2 of world 6 on easy. Level 3 stays locked, and level 1 needs no
		// unlock.
		DataBaseModel.getInstance().unLockNextLevel(2, 6, 1);
		Run("tap PlayButton", "wait 0.5", "tap Zone1", "wait 0.5");
		Assert.Equal("level_6_title", Active("OperatorType").GetComponent<UISprite>().spriteName);
		Assert.Null(Active("PurchaseAlertView"));
		Assert.True(Child("1_Easy", "Level3/Lock").activeSelf);
		Assert.False(Child("1_Easy", "Level2/Lock").activeSelf);

		// A locked level opens no popup. An unlocked level other than 1 asks for the purchase
		// while UnlockAllWorlds is false.
		Run("tap Level3");
		Assert.Null(Active("PurchaseAlertView"));
		Run("tap Level2");
		Assert.NotNull(Active("PurchaseAlertView"));
		Assert.Equal("Unlock ($ 0.99)", LabelText("BuyButtonLabel"));
		// Escape closes the popup first, then leaves.
		Run("key Escape");
		Assert.Null(Active("PurchaseAlertView"));
		Assert.Equal("MiniGameLevelScene", Application.loadedLevelName);

		// With SucceedPurchases left false, buying fails: the popup closes, UnlockAllWorlds stays
		// false, and the next tap asks again.
		Run("tap Level2", "tap BuyButton", "wait 0.1");
		Assert.False(Settings.get().UnlockAllWorlds);
		Assert.Null(Active("PurchaseAlertView"));
		Run("tap Level2");
		Assert.NotNull(Active("PurchaseAlertView"));

		// Once a purchase succeeds, UnlockAllWorlds is set, and level 2 plays Count Yard with a
		// launch event for level 2.
		June.Payments.PurchaseManager.Instance.SucceedPurchases = true;
		Run("tap BuyButton", "wait 0.1");
		Assert.True(Settings.get().UnlockAllWorlds);
		Assert.Null(Active("PurchaseAlertView"));
		Run("tap Level2", "wait 0.5");
		Assert.Equal(2, Settings.get().levelId);
		Assert.Contains("MvZ_GAME_DIFFICULTY_1_LAUNCH_WORLD_COUNT_YARD_LEVEL_2", FlurryAndroid.Events);
		Assert.Equal("MiniGame_CountYard", Application.loadedLevelName);
	}

	[Fact]
	public void EachMiniGameWorldAsksForItsOwnGame ()
	{
		string[] games = { "MiniGame_CountYard", "MiniGame_CompareCard", "MiniGame_NumberChase" };
		string[] zones = { "Zone1", "Zone2", "Zone5" };
		// ToWorlds calls StartGame on each pass, so each zone is reached from a fresh start.
		// Zone1, Zone2 and Zone5 must load their own scene with no engine errors.
		for (int i = 0; i < 3; i++)
		{
			ToWorlds();
			Run("tap " + zones[i], "wait 0.5", "tap Level1", "wait 0.5");
			Assert.Equal(games[i], Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}
	}
}
