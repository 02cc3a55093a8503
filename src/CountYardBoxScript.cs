using UnityEngine;
/// <summary>
/// Marker component; other scripts read isBoxOpen.
/// </summary>
public class CountYardBoxScript : MonoBehaviour {
	public bool isBoxOpen = false;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
