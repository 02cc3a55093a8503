// The language popup and its activate button, UIButton and the key binding on the title screen.
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact gets a fresh data folder, so the Spanish picked here lasts only until the end of this
/// fact.
/// </summary>
public class ButtonTests : GameTest
{
	[Fact]
	public void LanguagePopupListsTheLanguagesAndPickingOneSwitchesToItAndKeepsIt ()
	{
		StartGame();
		Run("tap SettingsButton");
		Assert.Null(Active("LanguagePopup"));
		// The language button's UIButtonActivate opens the popup; a click on it opens its list.
		Run("tap LanguageButton");
		Assert.Equal("English", LabelText("LanguagePopupLabel"));
		// The list items stay inactive until the popup itself is tapped, so "English" is not found
		// yet.
		Assert.Null(Active("English"));
		Run("tap LanguagePopup");
		Assert.Equal("Spanish", LabelText("Spanish"));
		// French is not in the list, so the host replies with its "no active object" message
		// instead of tapping.
		Assert.StartsWith("no active object", Run("tap French"));

		Run("tap Spanish");
		Assert.Null(Active("English"));
		Assert.Equal("Spanish", LabelText("LanguagePopupLabel"));
		Assert.Equal("Spanish", Localization.instance.currentLanguage);
		Assert.Equal("Jugar", Localization.instance.Get("Play"));

		// A second StartGame restarts the game, and the label still reading Spanish shows the
		// choice was kept.
		StartGame();
		Run("tap SettingsButton", "tap LanguageButton");
		Assert.Equal("Spanish", LabelText("LanguagePopupLabel"));
		Run("tap LanguagePopup", "tap English");
		Assert.Equal("English", Localization.instance.currentLanguage);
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

		// Hover and press go straight to the button because the host will not tap it while it is
		// disabled.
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
		// The finally clears the focus flag even if Run throws, so the Return below and later
		// facts see no focus.
		try { Run("key Return", "wait 0.2"); }
		finally { UICamera.inputHasFocus = false; }
		Assert.Equal("SplashScreen", Application.loadedLevelName);

		Run("key Return", "wait 0.1");
		Assert.Equal("LoadingScene", Application.loadedLevelName);
	}
}
