using UnityEngine;

/// <summary>
/// The collision handler does nothing; eating is handled in FrankScript.
/// </summary>
public class GiftScript : MonoBehaviour {
	public GameObject m_Gift;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnCollisionEnter(Collision go) {
		if (go.gameObject.name == "Frank") {
		}
	}
}
