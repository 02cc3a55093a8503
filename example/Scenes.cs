// Registers every scene and prefab the host builds; each group lives in its own file.
public static partial class Scenes
{
	public static void RegisterAll ()
	{
		RegisterTitle();
		RegisterSelection();
		RegisterPlay();
		RegisterCompareCard();
		RegisterYardAndChase();
		RegisterReports();
		RegisterGradeReports();
	}

	static partial void RegisterSelection ();
	static partial void RegisterPlay ();
	static partial void RegisterCompareCard ();
	static partial void RegisterYardAndChase ();
	static partial void RegisterReports ();
	static partial void RegisterGradeReports ();
}
