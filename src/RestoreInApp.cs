/*
 * Calls RestorePurchases on the PurchaseManager instance when ResorePurcheses is invoked.
 */
using UnityEngine;

public class RestoreInApp : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    public void ResorePurcheses()
    {
        PurchaseManager.instance.RestorePurchases();
    }
}
