/*
 * Routes in-app purchases in a Unity scene: Awake stores this component statically and initializes
 * the billing helper, PurchaseItem turns an item number into a product id, and OnCallBackPurchased
 * passes a bought item number on to the ad controller.
 */
using UnityEngine;

public class JInApp : MonoBehaviour
{
    public static JInApp instance;

    private void Awake() {
        // A later Awake on another JInApp replaces this reference, so the most recently awoken one
        // is reached.
        instance = this;
        GameBillingManagerExample.init();
    }

    public void PurchaseItem(int no) {
        // Numbers 1 to 4 select four product ids, so 3 requests getcoinpacka; any other number
        // does nothing.
        switch (no)
        {
            case 1:
                GameBillingManagerExample.purchase("noadspack");
                break;
            case 2:
                GameBillingManagerExample.purchase("unlockalltiger");
                break;
            case 3:
                GameBillingManagerExample.purchase("getcoinpacka");
                break;
            case 4:
                GameBillingManagerExample.purchase("getcoinpackb");
                break;
            default:
                break;
        }
    }

    public void OnCallBackPurchased(int ItemNo) {
        switch (ItemNo)
        {
            case 1:
                // Unity's bool check skips the call when no ad controller exists or it was
                // destroyed; each case 1 to 4 makes this same call.
                if (JAdController.instance)
                {
                    JAdController.instance.NoAdsPurchasedSucc();
                }
                break;
            case 2:
                if (JAdController.instance)
                {
                    JAdController.instance.NoAdsPurchasedSucc();
                }
                break;
            case 3:
                if (JAdController.instance)
                {
                    JAdController.instance.NoAdsPurchasedSucc();
                }
                break;
            case 4:
                if (JAdController.instance)
                {
                    JAdController.instance.NoAdsPurchasedSucc();
                }
                break;
            default:
                break;
        }
    }
}
