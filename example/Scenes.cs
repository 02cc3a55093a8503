// Registers every scene and prefab the host builds; each group lives in its own file.
public static partial class Scenes
{
	public static void RegisterAll ()
	{
		RegisterTitle();
		RegisterSelection();
		RegisterPlay();
		RegisterMiniGames();
		RegisterReports();
	}

	static partial void RegisterSelection ();
	static partial void RegisterPlay ();
	static partial void RegisterMiniGames ();
	static partial void RegisterReports ();
}
