// Stand-in for the billing service the game buys through: it never charges anyone, so every
// purchase answers unpaid, unless a test granted that product first (GrantForTest).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Store
{
    private static readonly HashSet<string> s_Granted = new HashSet<string>();

    static Store()
    {
        Engine.OnReset += () => s_Granted.Clear();
    }

    // The answer comes at once: true (paid) only for a product a test granted, which is used up.
    public static void Purchase(string productId, Action<bool> onResult)
    {
        onResult(s_Granted.Remove(productId));
    }

    // Only tests call this: the next Purchase of productId answers paid.
    public static void GrantForTest(string productId)
    {
        s_Granted.Add(productId);
    }
}
