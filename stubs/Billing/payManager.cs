// Stand-in for the app-store billing manager (payManager): there is no store here, so every purchase stays unpaid.
using UnityEngine;

public class payManager
{
    public void Buyproduct(string productId)
    {
        Debug.Log("payManager: no app store, " + productId + " not bought");
    }
}
