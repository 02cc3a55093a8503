/*
 * Fills the sibling UIPopupList with the names of the localization's language assets, selects the
 * current language, and has the popup call OnLanguageSelection so the user's pick is written back
 * to Localization.currentLanguage.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();
		UpdateList();

		mList.eventReceiver = gameObject;
		mList.functionName = "OnLanguageSelection";
	}

	void UpdateList ()
	{
		// Leaves the popup's existing items untouched when there is no Localization instance or it
		// has no languages.
		if (Localization.instance != null &&
		    Localization.instance.languages != null &&
		    Localization.instance.languages.Length > 0)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];
				// Null language entries are skipped, so the item count can be lower than
				// languages.Length.
				if (asset != null) mList.items.Add(asset.name);
			}

			mList.selection = Localization.instance.currentLanguage;
		}
	}

	void OnLanguageSelection (string language)
	{
		if (Localization.instance != null) Localization.instance.currentLanguage = language;
	}
}
