using UnityEngine;



public class PurchaseAlertViewManagerScript : MonoBehaviour
{

	public enum WorldIds{ADD=1,SUB=2,MUL=3,DIV=4,CMP=5,CNT=6,NBC=7}
	public GameObject m_PurchaseAlertViewContainer;
	public GameObject m_PurchaseAllWorldButton;
	public GameObject m_PurchaseThisWorldButton;
	public GameObject m_PurchaseClosedButton;
	public UILabel m_lbl_Button;
	public UILabel m_Lbl_BuyMsg;
	public UILabel m_lbl_CurrencySymbol;
	public UILabel m_lbl_AllWorldFullPrice;
	public UILabel m_lbl_AllWorldDiscountPrice;
	public UILabel m_lbl_ThisWorldPrice;

	private StoreItem selectedWorldStoreItem = null;
	private StoreItem AllWorldStoreItem = null;
	private int worldId = Settings.get().worldId;
	
	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get (m_PurchaseAllWorldButton).onClick += PurchaseAllWorldButtonOnTap;
		UIEventListener.Get (m_PurchaseThisWorldButton).onClick += PurchaseThisWorldButtonOnTap;
		UIEventListener.Get (m_PurchaseClosedButton).onClick += PurchaseClosedButtonOnTap;
	}

	public void ShowAlertView ()
	{
		worldId = Settings.get ().worldId;
		selectedWorldStoreItem = null;
		AllWorldStoreItem = null;
		AllWorldStoreItem = Store.GetStoreItemByIdentifier ("com.bralatia.mathvszombies.unlockallworlds");
		GameEvents.logFlurryEventWithParams ("PURCHASE_SCREEN_SHOW", null);
		#if UNITY_WP8
		string currencySymbol = "$";
		#else
		string currencySymbol = AllWorldStoreItem.CurrencySymbol;
		#endif 
		m_lbl_Button.text = "Unlock (" + currencySymbol + " " + AllWorldStoreItem.CurrentPrice + ")";
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	private void BuyButtonOnTap (StoreItem storeItem)
	{
		GameEvents.logFlurryEventWithParams ("PURCHASE_BUY_TAP", null);

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Etcetera.ShowAlert ("Purchase", "Please check the internet connection and try again.", "Ok");
			return;
		}
		
		if (storeItem != null) {
			Store.Purchase (storeItem, PurchaseSuccessfull);
		} else {
			Etcetera.ShowAlert ("Purchase", "Please check the internet connection and try again.", "Ok");
			Etcetera.HideProgressDialog ();
		}
	}
	
	private void PurchaseSuccessfull (PurchaseStatus status, string error)
	{
		Etcetera.HideProgressDialog ();
		if (status == PurchaseStatus.Success) {
			GameEvents.logFlurryEventWithParams ("PURCHASE_SUCCESSFUL", null);
			Etcetera.ShowAlert ("Purchase", "Purchase was successful!", "Awesome");
		} else if (status == PurchaseStatus.NoAccount) {
			Etcetera.HideProgressDialog ();
			Etcetera.ShowAlert ("Purchase", "Cannot purchase. Please login to Google Play Account via Phone Settings!", "Ok");
		} else {
			GameEvents.logFlurryEventWithParams ("PURCHASE_FAILED", null);
			Etcetera.ShowAlert ("Purchase", "Purchase was unsuccessful!", "Ok");
		}

		Messenger.Broadcast("ITEM_PURCHASE");
		Invoke("CallBroadcastMsg",0.5f);
	}

	private void CallBroadcastMsg()
	{
		CancelInvoke("CallBroadcastMsg");
		Messenger.Broadcast("ITEM_PURCHASE");
	}
	private void PurchaseAllWorldButtonOnTap (GameObject go)
	{
		GameEvents.logFlurryEventWithParams ("PURCHASE_BUY_TAP", null);
		BuyButtonOnTap (AllWorldStoreItem);
	}
	
	private void PurchaseThisWorldButtonOnTap (GameObject go)
	{
		GameEvents.logFlurryEventWithParams ("PURCHASE_BUY_TAP", null);
		BuyButtonOnTap (selectedWorldStoreItem);
	}
	
	private void PurchaseClosedButtonOnTap (GameObject go)
	{
		GameEvents.logFlurryEventWithParams ("PURCHASE_CLOSE_TAP", null);
		this.m_PurchaseAlertViewContainer.SetActive (false);
	}
}
