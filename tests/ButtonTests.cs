// The language popup and its activate button (J26), UIButton and the key binding (J27) on the title screen.
using UnityEngine;
using Xunit;

public class ButtonTests : GameTest
{
	[Fact]
	public void LanguagePopupListsTheLanguagesAndPickingOneSwitchesToIt ()
	{
		StartGame();
		Run("tap SettingsButton");
		Assert.Null(Active("LanguagePopup"));
		// The language button's UIButtonActivate opens the popup.
		Run("tap LanguageButton");
		UIPopupList popup = Active("LanguagePopup").GetComponent<UIPopupList>();
		Assert.Equal(new[] { "English", "Spanish" }, popup.items);
		Assert.Equal("English", popup.selection);

		popup.selection = "Spanish";
		Assert.Equal("Spanish", Localization.instance.currentLanguage);
		Assert.Equal("Jugar", Localization.instance.Get("Play"));
	}

	[Fact]
	public void ADisabledButtonShowsItsDisabledColourAndIgnoresHoverAndPress ()
	{
		StartGame();
		UIButton restore = Active("SplashScreen").transform.Find("SettingsContainer/RestoreButton").GetComponent<UIButton>();
		restore.disabledColor = Color.red;
		restore.isEnabled = false;
		// Shown disabled: the colour is there at once, not faded in.
		Run("tap SettingsButton");
		UILabel label = Active("RestoreButtonLabel").GetComponent<UILabel>();
		Assert.Equal(restore.disabledColor, label.color);

		restore.OnHover(true);
		restore.OnPress(true);
		Run("wait 0.5");
		Assert.Equal(restore.disabledColor, label.color);
		Assert.StartsWith("not tappable", Run("tap RestoreButton"));

		restore.isEnabled = true;
		Run("wait 0.5");
		Assert.Equal(Color.white, label.color);
		restore.OnPress(true);
		Run("wait 0.5");
		Assert.Equal(restore.pressed, label.color);
	}

	[Fact]
	public void ReturnPressesPlayUnlessAnInputHasFocus ()
	{
		StartGame();
		UICamera.inputHasFocus = true;
		try { Run("key Return", "wait 0.2"); }
		finally { UICamera.inputHasFocus = false; }
		Assert.Equal("SplashScreen", Application.loadedLevelName);

		Run("key Return", "wait 0.1");
		Assert.Equal("LoadingScene", Application.loadedLevelName);
	}
}
