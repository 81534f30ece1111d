// Stand-in for Unity IAP's subscription check (UnityEngine.Purchasing: SubscriptionInfo, Result) and
// for the billing wrapper UnityIAPManager over it. The store answers unpaid: it is initialized at
// once (a listener hears onInitialized on the first frame after it subscribes, so each game start
// gets it), holds no subscription, and every purchase fails as declined on the frame after it was
// asked for. Only the tests may set it to paid (the
// internal Paid switch, visible to the Tests assembly alone): then a purchase succeeds and its
// product counts as owned, so its subscription reads as subscribed.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Purchasing;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine.Purchasing
{
    public enum Result
    {
        True
    }

    public class SubscriptionInfo
    {
        readonly Result subscribed;

        internal SubscriptionInfo(Result subscribed)
        {
            this.subscribed = subscribed;
        }

        public Result isSubscribed()
        {
            return subscribed;
        }
    }
}

public class UnityIAPManager
{
    public static UnityIAPManager Instance { get; } = new UnityIAPManager();

    public event Action<string, string> onPurchaseFailed;
    public event Action<string> onPurchaseSuccess;
    public event Action onInitialized
    {
        add { initListeners.Add(value); }
        remove { initListeners.Remove(value); }
    }

    /// <summary>Test-only: the player pays for what is bought.</summary>
    internal bool Paid { get; set; }

    readonly HashSet<string> owned = new HashSet<string>();
    readonly Queue<string> requests = new Queue<string>();
    readonly List<Action> initListeners = new List<Action>();

    UnityIAPManager()
    {
        EnginePlayer.Ticked += Tick;
        EnginePlayer.Ended += () =>
        {
            onPurchaseFailed = null;
            onPurchaseSuccess = null;
            initListeners.Clear();
            requests.Clear();
        };
    }

    public void BuyProduct(string productId)
    {
        requests.Enqueue(productId);
    }

    /// <summary>Null for a product the player does not own.</summary>
    public SubscriptionInfo GetSubscriptionInfo(string productId)
    {
        return owned.Contains(productId) ? new SubscriptionInfo(Result.True) : null;
    }

    void Tick(float deltaTime, float unscaledDeltaTime)
    {
        var listeners = initListeners.ToArray();
        initListeners.Clear();
        foreach (var listener in listeners) listener();
        while (requests.Count > 0)
        {
            var id = requests.Dequeue();
            if (Paid)
            {
                owned.Add(id);
                onPurchaseSuccess?.Invoke(id);
            }
            else onPurchaseFailed?.Invoke(id, "PaymentDeclined");
        }
    }
}
