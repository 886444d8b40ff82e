/*
 * Bridges Unibiller purchases into the game's coin total. Unibiller is initialised in Start, and
 * OnEnable subscribes the listeners. When a purchase completes, the whole "gold" balance is moved
 * out of Unibiller into the PlayerPrefs "totalScore" value, and the gameplay label is refreshed if
 * a level is running.
 */
using UnityEngine;

public class InappManager : MonoBehaviour
{
	
	
	private string msg;
	public static InappManager SharedInstance;
	void Awake()
	{
		SharedInstance = this;
	}
	
	
	private void Start()
	{
		msg = "none";
		Unibiller.Initialise();
		
    }
    
    private void OnEnable()
    {
        Unibiller.onPurchaseFailed += onFailed;
        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onPurchaseComplete += onPurchased;
        Unibiller.onPurchaseCancelled += onCancelled;
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        
    
    }
    void OnGUI1()
    {
    	GUI.Label(new Rect(10, 10, 500, 20), msg);
    }
    
    
    #region listeners
    private void onBillerReady(UnibillState result)
    {
    	Debug.Log("Biller Ready "+result);
        msg = "onBillerReady";
    }
    
    void onTransactionsRestored(bool success)
    {
    }
    
    // This will be called when a purchase completes.
    private void onPurchased(PurchasableItem item)
    {
        msg = "Purchased";
		// The full balance is debited, so each purchase moves all accumulated gold once and leaves
		// Unibiller's balance at zero.
		decimal buyCoins = Unibiller.GetCurrencyBalance("gold");
		Unibiller.DebitBalance("gold",buyCoins);
		
		int totalCoins = PlayerPrefs.GetInt("totalScore",0)+ (int)buyCoins;
		PlayerPrefs.SetInt("totalScore",totalCoins);
		if(GamePlayManager.SharedInstance != null)
		{
			GamePlayManager.SharedInstance.updateTotalScore();
		}
    }

	public void RemoveAds(int index){
		// index selects from the non-consumable item list here and from the consumable list in
		// PurchaseItem.
		Unibiller.initiatePurchase(Unibiller.AllNonConsumablePurchasableItems[index], "");
	}

	public void PurchaseItem(int index)
	{
		Unibiller.initiatePurchase(Unibiller.AllConsumablePurchasableItems[index], "");
	}
   
    // This will be called if the user cancels the purchase.
    private void onCancelled(PurchasableItem item)
    {
        msg = "Purchase cancelled";
    }
   
    // This will be called is an attempted purchase fails.
    private void onFailed(PurchasableItem item)
    {
        msg = "Purchase failed";
        Debug.Log(msg);
    }
   
    #endregion
}
