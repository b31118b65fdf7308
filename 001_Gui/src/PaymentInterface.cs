using System;
using System.Collections.Generic;
using UnityEngine;

// Bridge to the hosting page's shop. Billing is not part of this client: until Available is
// turned on, every purchase is answered unpaid and no package price is known.
public class PaymentInterface : MonoBehaviour
{
    private readonly Dictionary<string, string> prices = new Dictionary<string, string>();
    private readonly Dictionary<string, Action<object>> priceHandlers = new Dictionary<string, Action<object>>();

    public bool Available { get; set; }

    public bool OpenPaymentWindow(string package)
    {
        return OpenPaymentWindow(package, 0);
    }

    public bool OpenPaymentWindow(string package, uint itemGroup)
    {
        return CallShop("openPaymentWindow", package, itemGroup);
    }

    public bool OpenPaymentCampaignWindow(uint campaignGuid)
    {
        return CallShop("openPaymentCampaignWindow", campaignGuid);
    }

    // The handler gets the price as a string, at once when it is known, else when the page
    // sends it.
    public void QueryPackagePrice(string package, Action<object> handler)
    {
        Action<object> handlers;
        priceHandlers.TryGetValue(package, out handlers);
        priceHandlers[package] = handlers + handler;

        string price;
        if (prices.TryGetValue(package, out price))
        {
            handler(price);
        }
        else
        {
            CallShop("queryPackagePrice", package);
        }
    }

    public void UnregisterPackagePrice(string package, Action<object> handler)
    {
        Action<object> handlers;
        if (priceHandlers.TryGetValue(package, out handlers))
        {
            handlers -= handler;
            if (handlers == null)
            {
                priceHandlers.Remove(package);
            }
            else
            {
                priceHandlers[package] = handlers;
            }
        }
    }

    // Sent back by the page as "package|price".
    public void ReceivePackagePrice(string packageAndPrice)
    {
        int separator = packageAndPrice.IndexOf('|');
        if (separator < 0)
        {
            Debug.LogError("Malformed package price: " + packageAndPrice);
            return;
        }
        string package = packageAndPrice.Substring(0, separator);
        string price = packageAndPrice.Substring(separator + 1);
        prices[package] = price;

        Action<object> handlers;
        if (priceHandlers.TryGetValue(package, out handlers))
        {
            handlers(price);
        }
    }

    private bool CallShop(string function, params object[] args)
    {
        if (!Available)
        {
            Debug.Log("Payment is not available, " + function + " answered unpaid");
            return false;
        }
        ExternalApi.CallJs(function, args);
        return true;
    }
}
