using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Closes the popup by destroying m_Self, which is normally the popup's root, not just this script.
/// </summary>
public class ReportAlertScript : MonoBehaviour
{
	public GameObject m_DoneButton;
	public GameObject m_Self;
	public ReportAlertScript ()
	{
	}
	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get (m_DoneButton).onClick += DoneButtonTapped;
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	private void DoneButtonTapped (GameObject go)
	{
		Destroy (m_Self);
	}
}
