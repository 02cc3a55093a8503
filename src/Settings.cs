using UnityEngine;

/// <summary>
/// Player settings and the current world, level and difficulty. Each value is read from and
/// written to LocalStorage at once under its key in Constants, so it is kept across runs; only the
/// wrong-answer count lives for the session.
/// </summary>
public class Settings {

	private static Settings instance = null;

	public static Settings get()
	{
		if (instance == null)
			instance = new Settings();
		return instance;
	}

	/// <summary>
	/// Wrong answers this session; InCorrectQuestionStats uses it to pace the direction help.
	/// </summary>
	public int iWrongQusCount = 0;

	public int worldId
	{
		get { return LocalStorage.Instance.GetInt(Constants.CURRENT_WORLD_ID, 1); }
		set { LocalStorage.Instance.SetInt(Constants.CURRENT_WORLD_ID, value); }
	}

	public int levelId
	{
		get { return LocalStorage.Instance.GetInt(Constants.CURRENT_LEVEL_ID, 1); }
		set { LocalStorage.Instance.SetInt(Constants.CURRENT_LEVEL_ID, value); }
	}

	public int difficultyId
	{
		get { return LocalStorage.Instance.GetInt(Constants.CURRENT_GAME_DIFFICULTY, 1); }
		set { LocalStorage.Instance.SetInt(Constants.CURRENT_GAME_DIFFICULTY, value); }
	}

	/// <summary>
	/// Page of the world carousel, 1-based.
	/// </summary>
	public int worldIndexId
	{
		get { return LocalStorage.Instance.GetInt(Constants.CURRENT_WORLD_INDEDX_ID, 1); }
		set { LocalStorage.Instance.SetInt(Constants.CURRENT_WORLD_INDEDX_ID, value); }
	}

	public bool isMusicOn
	{
		get { return LocalStorage.Instance.GetBool(Constants.IS_MUSIC, true); }
		set { LocalStorage.Instance.SetBool(Constants.IS_MUSIC, value); }
	}

	public bool isSoundFX
	{
		get { return LocalStorage.Instance.GetBool(Constants.IS_SOUND_FX, true); }
		set { LocalStorage.Instance.SetBool(Constants.IS_SOUND_FX, value); }
	}

	/// <summary>
	/// Asks the next menu scene to switch the music back to BG_SOUND. Kept under IS_CHANGE_BG_SOUND,
	/// the key the in-game level button sets directly when it leaves a level.
	/// </summary>
	public bool isPlayNewBgSound
	{
		get { return LocalStorage.Instance.GetBool(Constants.IS_CHANGE_BG_SOUND, false); }
		set { LocalStorage.Instance.SetBool(Constants.IS_CHANGE_BG_SOUND, value); }
	}

	/// <summary>
	/// Direction in which typed digits fill the answer; left to right unless the player chose otherwise.
	/// </summary>
	public bool isLTRDirection
	{
		get { return LocalStorage.Instance.GetBool(Constants.IS_LTR_DIRECTION, true); }
		set { LocalStorage.Instance.SetBool(Constants.IS_LTR_DIRECTION, value); }
	}

	/// <summary>
	/// Whether wrong answers bring up the digit-direction help by themselves; on unless turned off.
	/// </summary>
	public bool isAutoShowDigitInputHelpTutorial
	{
		get { return LocalStorage.Instance.GetBool(Constants.IS_AUTO_SHOW_DIGIT_INPUT_HELP_TUTORIAL, true); }
		set { LocalStorage.Instance.SetBool(Constants.IS_AUTO_SHOW_DIGIT_INPUT_HELP_TUTORIAL, value); }
	}

	/// <summary>
	/// Set once the saved database has been copied or migrated to the latest version; the key
	/// carries that version.
	/// </summary>
	public bool isMigrateToLatestDone
	{
		get { return LocalStorage.Instance.GetBool(Constants.IS_MIGRATE_TO_LATEST, false); }
		set { LocalStorage.Instance.SetBool(Constants.IS_MIGRATE_TO_LATEST, value); }
	}

	/// <summary>
	/// Owned "unlock all worlds" purchase, kept under its product id. Only Store sets it, after a
	/// successful purchase.
	/// </summary>
	public bool UnlockAllWorlds
	{
		get { return LocalStorage.Instance.GetBool(Constants.InAppProductIds.unlockAllWorlds, false); }
		set { LocalStorage.Instance.SetBool(Constants.InAppProductIds.unlockAllWorlds, value); }
	}

	/// <summary>
	/// World name for analytics event names, for example "ADDITION" for world 1.
	/// </summary>
	public string GetWorldNameById(int id)
	{
		switch (id)
		{
			case 1: return "ADDITION";
			case 2: return "SUBTRACTION";
			case 3: return "MULTIPLICATION";
			case 4: return "DIVISION";
			case 5: return "COMPARE_CARD";
			case 6: return "COUNT_YARD";
			case 7: return "NUMBER_CHASE";
		}
		return id.ToString();
	}
}
