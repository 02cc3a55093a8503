/*
 * Frees unused assets and forces garbage collection, then starts the asynchronous scene change
 * through SceneManager and scales the background to the screen.
 */
using UnityEngine;

public class LoadingSceneManager : MonoBehaviour {

	public GameObject m_GameBg;
	void Start ()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		Util.Log(" LoadingSceneManager + ");
		SceneManager.ChangeSceneAsync ();
		Util.Log(" LoadingSceneManager + end");
		ReSizeBg ();
	}
	// resize the background
	private void ReSizeBg ()
	{
		Vector3 tempScale;
		tempScale = new Vector3 ();
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		float screenAspect = screenWidth / screenHeight;
		
		float tmp_scale = screenAspect - 0.75f;
		
		
		
		tempScale = m_GameBg.transform.localScale;
		
		// At aspect 0.75 the scale is unchanged; wider screens grow x by 1.1 and y by 0.05 times
		// the excess.
		m_GameBg.transform.localScale = new Vector3 (tempScale.x + tempScale.x * tmp_scale * (1.1f), 
		                                             tempScale.y + tempScale.y * tmp_scale * (0.05f), 0);
	}
	// Update is called once per frame
	void Update ()
	{
		
	}
}
