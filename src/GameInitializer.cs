/*
 * Ensures a FlurrySessionManager and a GameManager exist. Each assigned prefab is instantiated at
 * the origin only when no object with that tag or name is found, and Start repeats the same check.
 */
using UnityEngine;

public class GameInitializer : MonoBehaviour 
{
	[SerializeField]
	private	GameObject	m_GameManager;
	[SerializeField]
	private	GameObject	m_FlurrySessionManager;
	[SerializeField]
	private	GameObject	m_AmazonGameCircleManager;
	[SerializeField]
	private	GameObject	m_SnowParticles;
	
	private void Awake()
	{
		if(GameObject.FindGameObjectWithTag("FlurrySessionManager") == null && m_FlurrySessionManager != null)
		{
			Instantiate(m_FlurrySessionManager,Vector3.zero,Quaternion.identity);
		}

		if(GameObject.Find("GameManager") == null && m_GameManager != null)
		{
			GameObject	lGameManager 	= (GameObject)Instantiate(m_GameManager,Vector3.zero,Quaternion.identity);
			// Renaming drops Unity's "(Clone)" suffix so the next Find("GameManager") matches and
			// no second copy is made.
			lGameManager.name = "GameManager";
		}
	}
	
	private void Start()
	{
	    Awake();
	}
}
