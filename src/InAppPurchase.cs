/*
 * Relays the store facade's callbacks to an InAppManager. Start must find that component on
 * IAPListenerObject, init the facade with this GameObject's name, and then notify the listener.
 * Each callback is forwarded unchanged.
 */
using UnityEngine;

public class InAppPurchase : MonoBehaviour {
	public GameObject IAPListenerObject;
	
	private InAppManager IAPListener;
	
	// Use this for initialization
	void Start () {
		IAPListener = IAPListenerObject.GetComponent<InAppManager>();
		
		InAppPurchaseFacade.Instance.Init(gameObject.name);
		
		IAPListener.OnIAPInitialized();
	}
	
	void OnBillingSupported(string message) {
		IAPListener.OnManagerBillingSupported(message);
	}
	
	void OnPurchasedItem(string item) {
		IAPListener.OnManagerPurchasedItem(item);
	}
	
	void OnRestoredItem(string item) {
		IAPListener.OnManagerRestoredItem(item);
	}
	
	void OnPurchaseRefunded(string item) {
		IAPListener.OnManagerPurchaseRefunded(item);
	}
	
	void OnPurchaseCanceled(string item) {
		IAPListener.OnManagerPurchaseCanceledItem(item);
	}
	
	void OnPurchaseExpired(string item){
		IAPListener.OnManagerPurchaseExpiredItem(item);
	}
	
	void OnPurchaseNotSupported(string type) {
		IAPListener.OnManagerPurchaseNotSupported(type);
	}
	
	/// <summary>
	/// The facade is stopped when the application quits.
	/// </summary>
	void OnApplicationQuit() {
		InAppPurchaseFacade.Instance.Stop();
	}
}
