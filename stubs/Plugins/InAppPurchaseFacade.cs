// Stand-in for the store (in-app purchase) plug-in: it answers unpaid; only a test's own call makes it answer paid.
using System.Collections.Generic;
using UnityEngine;

public class InAppPurchaseFacade
{
	public enum InAppType
	{
		InApp,
		Subscription
	}

	static InAppPurchaseFacade instance;
	string callbackObject;
	bool answersPaid;
	List<string> bought = new List<string>();

	public static InAppPurchaseFacade Instance
	{
		get
		{
			if (instance == null)
				instance = new InAppPurchaseFacade();
			return instance;
		}
	}

	public void Init()
	{
		Debug.Log("Store: init");
	}

	// objectName: the GameObject that gets the store's callbacks.
	public void Init(string objectName)
	{
		callbackObject = objectName;
		Debug.Log("Store: init, callbacks to " + objectName);
	}

	public void RequestPurchase(string id)
	{
		RequestPurchase(id, InAppType.InApp);
	}

	public void RequestPurchase(string id, InAppType type)
	{
		Debug.Log("Store: purchase " + id + " (" + type + ") " + (answersPaid ? "paid" : "not paid"));
		if (answersPaid)
		{
			bought.Add(id);
			Send("OnPurchasedItem", id);
		}
		else
			Send("OnPurchaseCanceled", id);
	}

	// Restores what was bought while answering paid; nothing otherwise.
	public void RestorePurchases()
	{
		Debug.Log("Store: restore, " + bought.Count + " item(s)");
		foreach (string id in bought.ToArray())
			Send("OnRestoredItem", id);
	}

	public void Stop()
	{
		Debug.Log("Store: stop");
	}

	// Stand-in only (tests): the store answers paid (true) or unpaid (false) from now on, and forgets what was bought.
	public void SetAnswersPaidForTest(bool paid)
	{
		answersPaid = paid;
		bought.Clear();
	}

	void Send(string message, string id)
	{
		GameObject target = callbackObject == null ? null : GameObject.Find(callbackObject);
		if (target != null)
			target.SendMessage(message, id);
		else
			Debug.Log("Store: no callback object " + callbackObject);
	}
}
