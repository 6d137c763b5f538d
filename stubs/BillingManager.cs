// Stand-in for the store's billing plugin: every purchase answers unpaid, so nothing is ever bought.
using System;

public class BillingManager
{
    public static readonly BillingManager Instance = new BillingManager();

    public void MapSKU()
    {
        Console.WriteLine("billing: sku admob mapped");
    }

    public void Init()
    {
        Console.WriteLine("billing: init");
    }

    public void Purchase(string sku)
    {
        Console.WriteLine("billing: purchase " + sku + " not paid");
    }
}
