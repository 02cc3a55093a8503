using UnityEngine;

/// <summary>
/// Scene changes, either straight away or through the loading scene, which frees memory and then
/// loads the remembered scene asynchronously.
/// </summary>
public static class SceneManager {

	public const string LOADING_SCENE = "LoadingScene";

	private static string nextSceneName = null;

	public static void ChangeScene(string name)
	{
		Application.LoadLevel(name);
	}

	public static void ChangeScene(string name, bool throughLoading)
	{
		if (throughLoading)
		{
			nextSceneName = name;
			Application.LoadLevel(LOADING_SCENE);
		}
		else
		{
			Application.LoadLevel(name);
		}
	}

	/// <summary>
	/// Called by the loading scene: starts loading the scene named in the last ChangeScene(name, true).
	/// </summary>
	public static AsyncOperation ChangeSceneAsync()
	{
		if (nextSceneName == null)
			return null;
		return Application.LoadLevelAsync(nextSceneName);
	}
}
