/*
 * Drives a two-item store screen, one item removing ads and one unlocking all kittens, through the
 * UM_InAppPurchaseManager singleton. Start and InitAgain subscribe a one-shot handler before
 * calling Init, and that handler records in isSuccess whether billing connected. Purchase likewise
 * subscribes a one-shot handler for the purchase result. UpdateStatus combines isSuccess, the
 * ObscuredPrefs flags and the store's purchase records to fill, enable or lock each button, and it
 * runs after each of these steps.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class KK_StoreController : MonoBehaviour 
{
	public GameObject buttonAds, buttonKittens;
		private bool isSuccess = false;
	public GameObject cancelled;
    // Use this for initialization
    void Start () 
	{
		
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnBillingConnectFinishedAction;
		SA_Singleton<UM_InAppPurchaseManager>.Instance.Init();

		UpdateStatus();
    }

	void OnBillingConnectFinishedAction (UM_BillingConnectionResult result) 	{
        // The handler removes itself, so each subscription handles one connect result; calling
        // Init again needs a fresh subscription, as InitAgain does.
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
        if (result.isSuccess)
		{
				isSuccess = true;
		}
        else
		{
				isSuccess = false;
        }
    }

	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) {
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;
        if (result.isSuccess)
		{
			// The product id decides which unlock flags are saved; a successful result with any
			// other id saves nothing.
			if (result.product.id == "removeads") {
				ObscuredPrefs.SetInt("ShowThemAds", 1);	
			}
			else if (result.product.id == "unlockallkittens") {
				ObscuredPrefs.SetInt("WeissUnlock", 1);
				ObscuredPrefs.SetInt("DarkoUnlock", 1);
			}
		
        }
        else
		{
		// Any unsuccessful result shows the cancelled panel.
		cancelled.SetActive(true);
		}
		UpdateStatus();
    }

    // Update is called once per frame
    void Update () 
	{	
    }

	public void Purchase(string item)
		{
			// Subscribing on each call pairs with the handler's self-removal, so one handler runs
			// per purchase flow.
			UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
			SA_Singleton<UM_InAppPurchaseManager>.Instance.Purchase(item);
		}
	public void InitAgain() {	
		if (SA_Singleton<UM_InAppPurchaseManager>.Instance.IsInited) {
			isSuccess = true;
				}
				else {

			UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnBillingConnectFinishedAction;
			SA_Singleton<UM_InAppPurchaseManager>.Instance.Init();
		}
		UpdateStatus();
	}
	public void UpdateStatus()
		{
		//check if removeads is True
			var removeAdsItem = SA_Singleton<UM_InAppPurchaseManager>.Instance.GetProductById("removeads");
		
			if (isSuccess) {

			// An empty title keeps the button's existing text, but the price label is rewritten;
			// for example, currency code USD and price 0.99 give "USD 0.99".
			if (removeAdsItem.Title != string.Empty) {
			buttonAds.transform.Find("Text").gameObject.GetComponent<Text>().text = removeAdsItem.Title;
			}
			buttonAds.transform.Find("Price").gameObject.GetComponent<Text>().text = removeAdsItem.CurrencyCode + " " +removeAdsItem.ActualPrice;
			buttonAds.GetComponent<Button>().interactable = true;
			}
			
			// Ownership takes precedence over the connection state. A saved flag or a store
			// purchase locks the button and shows StatusYes, and a store purchase is also written
			// to the saved flag so that later checks succeed from the flag alone. Only when
			// neither applies and billing is not connected is the button locked with StatusNo.
			if (ObscuredPrefs.GetInt("ShowThemAds", 0) == 1) {
			buttonAds.GetComponent<Button>().interactable = false;
			yesOrNo(buttonAds, true);
			}
			else if (SA_Singleton<UM_InAppPurchaseManager>.Instance.IsProductPurchased("removeads")) {
			ObscuredPrefs.SetInt("ShowThemAds", 1);				
			buttonAds.GetComponent<Button>().interactable = false;
			yesOrNo(buttonAds, true);
			}
			else if (isSuccess == false) {
			buttonAds.GetComponent<Button>().interactable = false;
			yesOrNo(buttonAds, false);
			}

		var unlockItem = SA_Singleton<UM_InAppPurchaseManager>.Instance.GetProductById("unlockallkittens");
		
			if (isSuccess) {

			if (unlockItem.Title != string.Empty) {
			buttonKittens.transform.Find("Text").gameObject.GetComponent<Text>().text = unlockItem.Title;
			}
			buttonKittens.transform.Find("Price").gameObject.GetComponent<Text>().text = unlockItem.CurrencyCode + " " +unlockItem.ActualPrice;
			buttonKittens.GetComponent<Button>().interactable = true;
			}

			// Kittens count as owned only when both unlock flags are set, and a store purchase
			// sets both.
			if (ObscuredPrefs.GetInt("WeissUnlock", 0) == 1 && ObscuredPrefs.GetInt("DarkoUnlock", 0) == 1) {
				buttonKittens.GetComponent<Button>().interactable = false;
				yesOrNo(buttonKittens, true);
				}
			else if (SA_Singleton<UM_InAppPurchaseManager>.Instance.IsProductPurchased("unlockallkittens")) {
				ObscuredPrefs.SetInt("WeissUnlock", 1);
				ObscuredPrefs.SetInt("DarkoUnlock", 1);			
				
				buttonKittens.GetComponent<Button>().interactable = false;
				yesOrNo(buttonKittens, true);
				}
				else if (isSuccess == false) {
				buttonKittens.GetComponent<Button>().interactable = false;
				yesOrNo(buttonKittens, false);
				}
		}

		/// <summary>
		/// Shows exactly one of the item's StatusYes and StatusNo children, which are found by
		/// name.
		/// </summary>
		private void yesOrNo(GameObject thisone, bool yep) {
			if (yep) {
			thisone.transform.Find("StatusNo").gameObject.SetActive(false);
			thisone.transform.Find("StatusYes").gameObject.SetActive(true);
			}
			else {
			thisone.transform.Find("StatusNo").gameObject.SetActive(true);
			thisone.transform.Find("StatusYes").gameObject.SetActive(false);
			}
		}
}
