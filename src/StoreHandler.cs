/*
 * Store screen button handlers: each purchase method plays the button sound, writes a log line and
 * asks InappManager to buy one product by index. The indices run 0 to 8 in the order of the coin
 * amounts in the method names, from 100 up to 5000. The back button closes the store and puts
 * gravity and time speed back to gameplay values.
 */
using UnityEngine;

public class StoreHandler : MonoBehaviour {
    
    // Use this for initialization
    void Start() {
    }
    
    // Update is called once per frame
    void Update() {
    }
    
    /// <summary>
    /// Destroying the parent rather than this object removes the whole store hierarchy this handler
    /// sits under.
    /// </summary>
    void BackButtonClicked() {
        SoundManager.SharedInstance.PlayButtonEffect();
        Destroy(transform.parent.gameObject);
        // Gravity points along Y with the game's configured strength, and the time scale returns
        // to 1, so physics and timers run normally again once the store is gone.
        Physics.gravity = new Vector3(0f, GameConstants.gameGravity, 0f);
        Time.timeScale = 1f;
    }
    
    void Purchase100Coins() {
        SoundManager.SharedInstance.PlayButtonEffect();
        Debug.Log("Purchase100Coins");
        // Index 0 is the first and smallest pack; each method passes a fixed index, so reordering
        // products in InappManager changes what every button buys.
        InappManager.SharedInstance.PurchaseItem(0);
    }
    
    void Purchase200Coins() {
        SoundManager.SharedInstance.PlayButtonEffect();
        Debug.Log("Purchase200Coins");
        InappManager.SharedInstance.PurchaseItem(1);
    }
    
    void Purchase400Coins() {
        SoundManager.SharedInstance.PlayButtonEffect();
        Debug.Log("Purchase400Coins");
        InappManager.SharedInstance.PurchaseItem(2);
    }
    
    void Purchase500Coins() {
        SoundManager.SharedInstance.PlayButtonEffect();
        Debug.Log("Purchase500Coins");
        InappManager.SharedInstance.PurchaseItem(3);
    }
    
    void Purchase1200Coins() {
        SoundManager.SharedInstance.PlayButtonEffect();
        Debug.Log("Purchase1200Coins");
        InappManager.SharedInstance.PurchaseItem(4);
    }
    
    void Purchase1500Coins() {
        SoundManager.SharedInstance.PlayButtonEffect();
        Debug.Log("Purchase1500Coins");
        InappManager.SharedInstance.PurchaseItem(5);
    }
    
    void Purchase2000Coins() {
        SoundManager.SharedInstance.PlayButtonEffect();
        Debug.Log("Purchase2000Coins");
        InappManager.SharedInstance.PurchaseItem(6);
    }
    
    void Purchase3000Coins() {
        SoundManager.SharedInstance.PlayButtonEffect();
        Debug.Log("Purchase3000Coins");
        InappManager.SharedInstance.PurchaseItem(7);
    }
    
    void Purchase5000Coins() {
        SoundManager.SharedInstance.PlayButtonEffect();
        Debug.Log("Purchase5000Coins");
        InappManager.SharedInstance.PurchaseItem(8);
    }
}
