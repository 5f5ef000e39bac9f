/*
 * Drives a remove-ads purchase by polling static fields on JCBridge each frame, through one
 * instance kept across scenes. removeAds posts request 7 and sets purchaseFlag to 1. Update shows
 * the black background while that flag is 1. A response of 7 saves the purchase and hides the
 * buttons, and a response of 7 or -1 resets both fields.
 */
using UnityEngine;

public class AdsRemover : MonoBehaviour
{
    public Transform blackBg;

    public Transform removeAdsButton;

    public Transform removeAdsButtonLeft;

    public Transform movingTextBg;
    public static AdsRemover agent;

    private void Awake()
    {
        // The first instance survives scene loads as agent; later copies destroy themselves.
        if (agent == null)
        {
            DontDestroyOnLoad(this.gameObject);
            agent = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Update()
    {
        if (JCBridge.inAppResponse == 7 || JCBridge.inAppResponse == -1)
        {
            if (JCBridge.inAppResponse == 7)
            {
                PlayerPrefs.SetInt("adsRemoved", 1);
                hideRemoveAdsButton();
                PlayerPrefs.SetInt("isInAppPurchased_RomoveAds_AppPromo", 1);
            }


            // Resetting both fields keeps a response from being handled twice and hides the black
            // background below.
            JCBridge.inAppResponse = 0;
            JCBridge.purchaseFlag = 0;
        }

        if (JCBridge.purchaseFlag == 1)
        {
            blackBg.gameObject.SetActive(true);
        }
        if (JCBridge.purchaseFlag == 0)
        {
            blackBg.gameObject.SetActive(false);
        }
    }

    public void showRemoveAdsButton()
    {
        // GetInt returns 0 for a missing key, so buttons show until a purchase stores 1.
        if (PlayerPrefs.GetInt("adsRemoved") == 0)
        {
            removeAdsButton.gameObject.SetActive(true);
            movingTextBg.gameObject.SetActive(true);
        }
    }

    public void showRemoveAdsButtonLeft()
    {
        if (PlayerPrefs.GetInt("adsRemoved") == 0)
        {
            removeAdsButtonLeft.gameObject.SetActive(true);
            movingTextBg.gameObject.SetActive(true);
        }
    }

    public void hideRemoveAdsButton()
    {
        removeAdsButton.gameObject.SetActive(false);
        removeAdsButtonLeft.gameObject.SetActive(false);
        movingTextBg.gameObject.SetActive(false);
    }

    public void setMovingTextYPosition(float yPos)
    {
        movingTextBg.transform.position = new Vector2(movingTextBg.transform.position.x, yPos);
    }

    public void removeAds()
    {
        JCBridge.inAppRequest = 7;
        JCBridge.purchaseFlag = 1;
    }
}
