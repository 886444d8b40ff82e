// A plain stand-in of the Unibill billing service: nothing is paid here, so every purchase fails.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only SUCCESS is declared here, while Unibill's own state also has values for starting with
/// errors or failing, so a handler here never sees a failed start.
/// </summary>
public enum UnibillState { SUCCESS }

public class PurchasableItem {
	public string Id { get; private set; }
	public decimal Gold { get; private set; }

	internal PurchasableItem(string id, decimal gold) {
		Id = id;
		Gold = gold;
	}

	public override string ToString() {
		return Id;
	}
}

public static class Unibiller {
	static PurchasableItem[] consumables;
	static PurchasableItem[] nonConsumables;
	static Dictionary<string, decimal> balances;

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;
#pragma warning disable 0067 // subscribed by the game, never raised here
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<bool> onTransactionsRestored;
#pragma warning restore 0067

	// Coin packs in StoreHandler's button order.
	public static PurchasableItem[] AllConsumablePurchasableItems {
		get {
			return consumables ?? (consumables = Array.ConvertAll(new decimal[] { 100, 200, 400, 500, 1200, 1500, 2000, 3000, 5000 },
				gold => new PurchasableItem("gold" + gold, gold)));
		}
	}

	public static PurchasableItem[] AllNonConsumablePurchasableItems {
		get { return nonConsumables ?? (nonConsumables = new PurchasableItem[] { new PurchasableItem("removeads", 0) }); }
	}

	static Dictionary<string, decimal> Balances {
		get { return balances ?? (balances = new Dictionary<string, decimal>()); }
	}

	public static void Initialise() {
		Debug.Log("Unibill: ready");
		if (onBillerReady != null) {
			onBillerReady(UnibillState.SUCCESS);
		}
	}

	public static void initiatePurchase(PurchasableItem item, string payload) {
		Debug.Log("Unibill: purchase of " + item + " failed, nothing is paid here");
		if (onPurchaseFailed != null) {
			onPurchaseFailed(item);
		}
	}

	public static decimal GetCurrencyBalance(string currency) {
		decimal balance;
		Balances.TryGetValue(currency, out balance);
		return balance;
	}

	public static void DebitBalance(string currency, decimal amount) {
		Balances[currency] = GetCurrencyBalance(currency) - amount;
		Debug.Log("Unibill: debited " + amount + " " + currency + ", balance " + Balances[currency]);
	}

	// The tests' hook: only a test calls this, to complete a purchase as if it had been paid.
	public static void CompletePurchaseForTest(PurchasableItem item) {
		Balances["gold"] = GetCurrencyBalance("gold") + item.Gold;
		Debug.Log("Unibill: purchase of " + item + " completed, " + item.Gold + " gold credited");
		if (onPurchaseComplete != null) {
			onPurchaseComplete(item);
		}
	}
}
