using UnityEngine;

/// <summary>
/// The game's side of the phone's native bridge, kept across scenes (any later copy destroys
/// itself). A script asks for a purchase by setting inAppRequest and purchaseFlag = 1; the request
/// is handed to the store once and cleared, and the store's answer (the request number when paid,
/// -1 when not) lands in inAppResponse, where the requesting script picks it up and clears it
/// together with purchaseFlag. Ads are handed on to the phone's ad SDK.
/// </summary>
public class JCBridge : MonoBehaviour
{
    public static int inAppRequest;
    public static int inAppResponse;
    public static int purchaseFlag;

    private static JCBridge agent;

    // True from handing a request to the store until the purchase is over (purchaseFlag 0).
    private bool requestHanded;
    // The store's answer lands a second after the request, as the phone's purchase dialog takes a while.
    private int answer;
    private float answerTime;

    private void Awake()
    {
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
        if (purchaseFlag == 1 && !requestHanded)
        {
            requestHanded = true;
            int request = inAppRequest;
            inAppRequest = 0;
            answer = PhoneStore.Purchase(request);
            answerTime = Time.time + 1f;
            print("inApp request " + request);
        }
        else if (answer != 0 && Time.time >= answerTime)
        {
            inAppResponse = answer;
            answer = 0;
            print("inApp response " + inAppResponse);
        }
        if (purchaseFlag == 0)
        {
            requestHanded = false;
            answer = 0;
        }
    }

    public static void LaunchAdBannerBottom()
    {
        PhoneAds.ShowBanner();
    }

    public static void LaunchAdInterstitial()
    {
        PhoneAds.ShowInterstitial();
    }
}
