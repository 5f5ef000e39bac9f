/*
 * Shows a cross-promotion button that asks a web service which app to promote, displays that app's
 * image or gif, and opens its store page when tapped. Start sizes the images and buttons from the
 * parent, parks the button off-screen, and starts a chain of coroutines: register this app id,
 * register this device, check whether ads are enabled, fetch the category, fetch the device's list
 * of promoted ids, pick one, fetch its orientation, then fetch its image URL. GetTexture then
 * downloads the image, brings the button back and raises adReadyEvent; for gifs, GifReady raises
 * it later. PlayerPrefs flags let later launches skip the registration steps already done, and the
 * static id pool is shared by every instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using OldMoatGames;

/// <summary>
/// Expects a parent with a RectTransform, an Animator on this object, and AnimatedGifPlayer
/// components on RimagePortrait and RimageLandScape for gif URLs.
/// </summary>
public class AppPromoButton : MonoBehaviour
{
    /// <summary>
    /// Index passed to adReadyEvent so listeners can tell which button became ready.
    /// </summary>
    public int adNumber;
    public RawImage RimagePortrait;
    public RawImage RimageLandScape;
    public RawImage RimageLandScapeBackground;
    public RawImage RimagePortraitBackground;
    /// <summary>
    /// Set as soon as GetTexture takes the gif branch, before GifReady reports the gif as loaded.
    /// </summary>
    [HideInInspector]
    public bool isGifReady = false;
    public GameObject portraitButton;
    public GameObject LandScapeButton;

    /// <summary>
    /// The event is static, so one subscriber hears every instance and tells them apart by the
    /// index argument.
    /// </summary>
    public delegate void adReady(int index);
    public static event
    adReady adReadyEvent;

    /// <summary>
    /// PlayerPrefs keys: each flag is 0 or missing until its registration request succeeds, then 1.
    /// </summary>
    private static string IsDeviceRegistered = "IsDeviceRegistered";
    private static string IsNewAppIDRegistered = "IsNewAppIDRegistered";
    private static string AppIDPlayerPrefs = "AppIDPlayerPrefs";
    /// <summary>
    /// Store URL that OpenURL opens. GetAllAppIDsFromDeviceID sets it from the drawn id, or on a
    /// failed request from the last saved URL or the default app.
    /// </summary>
    private string resultString;
    /// <summary>
    /// Id of the app drawn from the pool; it is also sent with the click, impression and conversion
    /// reports.
    /// </summary>
    public string ClickedAppID;
    /// <summary>
    /// This game's id with every "." turned into "_DOT_", set in Start, so later Replace calls on
    /// it change nothing; "com.a.b" becomes "com_DOT_a_DOT_b".
    /// </summary>
    private string AppID;
    private string savePath;
    private bool isAdEnabled = false;
    private string savedURLPlayerPref = "savedURLPlayerPref";
    /// <summary>
    /// Written by GetOrientation, read by GetTexture to pick the portrait or landscape layout.
    /// </summary>
    public bool isPortrait = false;
    private Vector3 currentPosition;
    public string imageURL;
    public int PromoAppDetailsIndex1;
    /// <summary>
    /// Pool of promoted ids filled from the first successful response and shared by all instances;
    /// each draw removes the chosen id unless it is the last, so buttons get different apps until
    /// one id remains.
    /// </summary>
    public static string[] splittedAppIDsArray;
    /// <summary>
    /// Overwritten in Start with the platform's endpoint before any request is made.
    /// </summary>
    private string BaseUrl = "http://belviliogames.com/AppPromoAndroid/";
    private string BaseUrlForApp = "https://play.google.com/store/apps/details?id=";
    private string defaultAppID = "com.example.defaultapp";
    /// <summary>
    /// Blocks repeated taps from opening the store again until IncreaseClickCount's request
    /// finishes, which clears it on success and on error.
    /// </summary>
    private bool didOpenURL = false;

    void Start()
    {
        // Wipes every PlayerPrefs key, so the registration steps below run again.
        if (AppPromoTransform.DeletePrefsStatic)
            deletePrefs();
        

        // With the purchase flag set to any nonzero value, nothing is resized or fetched.
        if (PlayerPrefs.GetInt(AppPromoTransform.isInAppPurchased, 0) == 0)
        {



            // Picks the endpoint, store URL prefix and fallback app id for the platform.
            if (AppPromoTransform.isAppAndroid)
            {
                BaseUrl = "https://promo-api-android.example/prod_Android/";
                BaseUrlForApp = "https://play.google.com/store/apps/details?id=";
                defaultAppID = "com.example.defaultapp";
            }
            else
            {
                BaseUrl = "https://promo-api-ios.example/prod/";
                BaseUrlForApp = "https://itunes.apple.com/app/id";
                defaultAppID = "000000000";
            }

            AppID = AppPromoTransform.AppIDStatic.Replace(".", "_DOT_");



            // Portrait elements get two thirds of the parent's width and its full height;
            // landscape ones get the full width and two thirds of the height. A 900x600 parent
            // gives 600x600 portrait and 900x400 landscape.
            RimagePortrait.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x - (transform.parent.GetComponent<RectTransform>().sizeDelta.x / 3), transform.parent.GetComponent<RectTransform>().sizeDelta.y);
            RimageLandScape.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x, transform.parent.GetComponent<RectTransform>().sizeDelta.y - (transform.parent.GetComponent<RectTransform>().sizeDelta.y / 3));
            RimageLandScapeBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x, transform.parent.GetComponent<RectTransform>().sizeDelta.y - (transform.parent.GetComponent<RectTransform>().sizeDelta.y / 3));
            RimagePortraitBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x - (transform.parent.GetComponent<RectTransform>().sizeDelta.x / 3), transform.parent.GetComponent<RectTransform>().sizeDelta.y);
            portraitButton.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x - (transform.parent.GetComponent<RectTransform>().sizeDelta.x / 3), transform.parent.GetComponent<RectTransform>().sizeDelta.y);
            LandScapeButton.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x, transform.parent.GetComponent<RectTransform>().sizeDelta.y - (transform.parent.GetComponent<RectTransform>().sizeDelta.y / 3));


            // Where Start found the button, kept as a value (the transform itself moves next), so
            // that GetTexture can put the button back there once an image is ready.
            currentPosition = gameObject.transform.position;
            // Keeps the button out of view until GetTexture has an image to show.
            gameObject.transform.position = new Vector3(3453, 3453, 3455);
            // The three stages run in order, each starting the next on success; the flags skip
            // stages finished on an earlier launch.
            if (PlayerPrefs.GetInt(IsNewAppIDRegistered, 0) == 0)
                StartCoroutine(RegisterNewAppID());
            else if (PlayerPrefs.GetInt(IsDeviceRegistered, 0) == 0)
            {
                StartCoroutine(RegisterDeviceID_AppID());
            }
            else
            {

                StartCoroutine(GetIsAdEnabled(adNumber));
            }
        }
    }

    /// <summary>
    /// On a request error nothing changes, so both buttons keep their state and the object stays
    /// off-screen.
    /// </summary>
    IEnumerator GetIsAdEnabled(int index)
    {
        WWW www = new WWW(BaseUrl + "getisadenabledfromappid?AppID=" + AppID.Replace(".", "_DOT_"));
        yield return www;
        if (www.error == null)
        {
            print(www.text.Replace("\"", string.Empty));
            String returnString = www.text;
            // Compares the raw response, not the quote-stripped text printed above; anything but
            // exactly "1" disables the ad.
            if (returnString == "1")
            {
                StartCoroutine(GetCategoryIDFromAppID(AppID.Replace(".", "_DOT_"), index));
                isAdEnabled = true;
            }
            else
            {
                isAdEnabled = false;
                // A disabled ad hides both layouts.
                portraitButton.SetActive(false);
                LandScapeButton.SetActive(false);

            }
        }
    }
    /// <summary>
    /// Records the URL and index, downloads the URL, and on success shows the result in the layout
    /// chosen by isPortrait.
    /// </summary>
    public IEnumerator GetTexture(string URL, int PromoAppDetailsIndex)
    {
        imageURL = URL;
        PromoAppDetailsIndex1 = PromoAppDetailsIndex;

        WWW www = new WWW(URL);
        yield return www;
        if (www.error == null)
        {
            Texture2D imageD = www.texture;

            transform.GetComponent<Animator>().StartPlayback();

            RimagePortrait.gameObject.SetActive(true);
            RimageLandScape.gameObject.SetActive(true);
            RimageLandScapeBackground.gameObject.SetActive(true);
            RimagePortraitBackground.gameObject.SetActive(true);
            // Any URL containing "gif" anywhere takes the gif branch, not only one ending in
            // ".gif".
            if (!URL.Contains("gif"))
            {
                // A still image goes to both portrait and landscape images, and the button returns
                // to the position saved in Start.
                RimagePortrait.gameObject.SetActive(true);
                RimagePortrait.texture = imageD;
                RimageLandScape.texture = imageD;
                this.gameObject.transform.position = currentPosition;
                if (!isPortrait)
                {
                    portraitButton.SetActive(false);
                    LandScapeButton.SetActive(true);
                    // As in GifReady: no anchor may be listening (the canvas shows the pause promo).
                    if (adReadyEvent != null)
                        adReadyEvent(adNumber);
                    // Turning the parent off and on makes Unity run OnDisable and OnEnable across
                    // the parent's hierarchy.
                    this.gameObject.transform.parent.gameObject.SetActive(false);
                    this.gameObject.transform.parent.gameObject.SetActive(true);
                    // Same landscape size as in Start: full parent width, two thirds of its
                    // height.
                    this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(this.transform.parent.GetComponent<RectTransform>().sizeDelta.x, this.transform.parent.GetComponent<RectTransform>().sizeDelta.y - (this.transform.parent.GetComponent<RectTransform>().sizeDelta.y / 3));
                }
                else
                {
                    this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(this.transform.parent.GetComponent<RectTransform>().sizeDelta.x - (this.transform.parent.GetComponent<RectTransform>().sizeDelta.x / 3), this.transform.parent.GetComponent<RectTransform>().sizeDelta.y);
                    portraitButton.SetActive(true);
                    LandScapeButton.SetActive(false);
                    if (adReadyEvent != null)
                        adReadyEvent(adNumber);
                    this.gameObject.transform.parent.gameObject.SetActive(false);
                    this.gameObject.transform.parent.gameObject.SetActive(true);
                }
            }
            else
            {
                if (!isPortrait)
                {
                    isGifReady = true;
                    portraitButton.SetActive(false);
                    LandScapeButton.SetActive(true);
                    // The gif player loads the file itself, and its OnReady calls GifReady; each
                    // gif download adds another GifReady handler.
                    RimageLandScape.GetComponent<AnimatedGifPlayer>().FileName = URL;
                    RimageLandScape.GetComponent<AnimatedGifPlayer>().AutoPlay = true;
                    RimageLandScape.GetComponent<AnimatedGifPlayer>().Init();
                    RimageLandScape.GetComponent<AnimatedGifPlayer>().OnReady += new AnimatedGifPlayer.OnReadyAction(GifReady);
                    this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(this.transform.parent.GetComponent<RectTransform>().sizeDelta.x, this.transform.parent.GetComponent<RectTransform>().sizeDelta.y - (this.transform.parent.GetComponent<RectTransform>().sizeDelta.y / 3));
                }
                else
                {

                    isGifReady = true;
                    // Same portrait size as in Start: two thirds of the parent's width, full
                    // height.
                    this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(this.transform.parent.GetComponent<RectTransform>().sizeDelta.x - (this.transform.parent.GetComponent<RectTransform>().sizeDelta.x / 3), this.transform.parent.GetComponent<RectTransform>().sizeDelta.y);
                    portraitButton.SetActive(true);
                    LandScapeButton.SetActive(false);
                    RimagePortrait.GetComponent<AnimatedGifPlayer>().FileName = URL;
                    RimagePortrait.GetComponent<AnimatedGifPlayer>().AutoPlay = true;
                    RimagePortrait.GetComponent<AnimatedGifPlayer>().Init();
                    RimagePortrait.GetComponent<AnimatedGifPlayer>().OnReady += new AnimatedGifPlayer.OnReadyAction(GifReady);
                }


            }
        }
    }
    /// <summary>
    /// Called by the gif player once the gif is loaded. It signals readiness, as the still-image
    /// path in GetTexture does, and toggles the parent the same way.
    /// </summary>
    public void GifReady()
    {
        if (adReadyEvent != null)
            adReadyEvent(adNumber);
        this.gameObject.transform.parent.gameObject.SetActive(false);
        this.gameObject.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hands the quote-stripped category id to GetAllAppIDsFromDeviceID; on a request error the
    /// chain stops here.
    /// </summary>
    IEnumerator GetCategoryIDFromAppID(string APPID, int index)
    {
        WWW www = new WWW(BaseUrl + "getcategoryidfromourappid?AppID=" + APPID.Replace(".", "_DOT_"));
        yield return www;
        if (www.error == null)
        {
            print(www.text.Replace("\"", string.Empty));
            String returnString = www.text.Replace("\"", string.Empty);

            StartCoroutine(GetAllAppIDsFromDeviceID(returnString));
        }
    }

    /// <summary>
    /// Sets isPortrait, which GetTexture reads to decide the layout.
    /// </summary>
    IEnumerator GetOrientation(string APPID, int PromoAppDetailsIndex)
    {
        // A response of exactly "Portrait" after quote stripping selects portrait; every other
        // response selects landscape. On error isPortrait keeps its value.
        WWW www = new WWW(BaseUrl + "getorientationfromappid?PromoAppID=" + APPID.Replace(".", "_DOT_"));
        yield return www;
        if (www.error == null)
        {
            String returnString = www.text.Replace("\"", string.Empty);
            if (returnString == "Portrait")
            {
                isPortrait = true;
                portraitButton.SetActive(true);
                LandScapeButton.SetActive(false);
            }
            else
            {
                isPortrait = false;
                portraitButton.SetActive(false);
                LandScapeButton.SetActive(true);
            }
        }
    }
    /// <summary>
    /// An id of "0" or empty means there is no app to show, so no request is made.
    /// </summary>
    IEnumerator GetImageURL(string APPID, int PromoAppDetailsIndex)
    {
        if (APPID != "0" && APPID != string.Empty)
        {

            WWW www = new WWW(BaseUrl + "getimagefromappid?PromoAppID=" + APPID.Replace(".", "_DOT_"));
            yield return www;
            if (www.error != null)
            {
                yield break;
            }
            else
            {
                // The response is a quoted URL; stripping the quotes gives the address GetTexture
                // downloads.
                String textureURL = www.text.Replace("\"", string.Empty);

                StartCoroutine(GetTexture(textureURL, PromoAppDetailsIndex));
            }
        }
    }
    /// <summary>
    /// Reports this game, the drawn app and the device for conversion counting; the response is
    /// ignored.
    /// </summary>
    IEnumerator SetAppID_DeviceIDForConversionCount()
    {
        var DeviceID = SystemInfo.deviceUniqueIdentifier;
        // Keeps only letters and digits of the device id, so "ab-12_C" becomes "ab12C".
        string DeviceID_withouchSpecialChars = Regex.Replace(DeviceID, "[^0-9a-zA-Z]+", string.Empty);
        WWW www = new WWW(BaseUrl + "appiddeviceidconversioncount?AppID=" + AppID.Replace(".", "_DOT_") + "&PromoAppID=" + ClickedAppID.Replace(".", "_DOT_") + "&DeviceID=" + DeviceID_withouchSpecialChars);
        yield return www;
        if (www.error != null)
        {
            yield break;
        }
    }
    IEnumerator IncreaseClickCount()
    {
        var DeviceID = SystemInfo.deviceUniqueIdentifier;
        string DeviceID_withouchSpecialChars = Regex.Replace(DeviceID, "[^0-9a-zA-Z]+", string.Empty);
        // Like the conversion report, it sends ClickedAppID, so the click is counted for the last
        // app drawn.
        WWW www = new WWW(BaseUrl + "appidclickcount?AppID=" + AppID.Replace(".", "_DOT_") + "&PromoAppID=" + ClickedAppID.Replace(".", "_DOT_") + "&DeviceID=" + DeviceID_withouchSpecialChars);
        yield return www;
        if (www.error != null)
        {
            didOpenURL = false;
        }
        else
        {
            didOpenURL = false;
        }
    }
    /// <summary>
    /// Reports an impression for whichever app ClickedAppID holds when it is called.
    /// </summary>
    public IEnumerator IncreaseImpressionCount()
    {
        var DeviceID = SystemInfo.deviceUniqueIdentifier;
        string DeviceID_withouchSpecialChars = Regex.Replace(DeviceID, "[^0-9a-zA-Z]+", string.Empty);
        WWW www = new WWW(BaseUrl + "appidimpressioncount?AppID=" + AppID.Replace(".", "_DOT_") + "&PromoAppID=" + ClickedAppID.Replace(".", "_DOT_") + "&DeviceID=" + DeviceID_withouchSpecialChars);
        yield return www;
        if (www.error != null)
        {
        }
    }
    /// <summary>
    /// Fetches the promoted ids for this device and category, draws one, then requests its
    /// orientation and image and saves its store URL.
    /// </summary>
    IEnumerator GetAllAppIDsFromDeviceID(string CategoryID)
    {
        var DeviceID = SystemInfo.deviceUniqueIdentifier;

        string DeviceID_withouchSpecialChars = Regex.Replace(DeviceID, "[^0-9a-zA-Z]+", string.Empty);
        WWW www = new WWW(BaseUrl + "getallappidsfromdeviceid?DeviceID=" + DeviceID_withouchSpecialChars + "&CategoryID=" + CategoryID.Replace("\"", string.Empty));


        yield return www;
        if (www.error != null)
        {
            // On failure, falls back to the last saved store URL or the default app's page; no
            // image is fetched in this case.
            resultString = PlayerPrefs.GetString(savedURLPlayerPref, BaseUrlForApp + defaultAppID.Replace("_DOT_", "."));
            resultString = resultString.Replace("\"", string.Empty);
            resultString = resultString.Replace("[", string.Empty);
        }
        else
        {
            // Only the first instance to get here parses the response; later instances draw from
            // the pool already built.
            if (splittedAppIDsArray == null)
            {
                // A response such as ["a.b","c.d"] becomes a.b,c.d after removing quotes and
                // brackets, then splits into two ids.
                resultString = www.text;
                resultString = resultString.Replace("\"", string.Empty);
                resultString = resultString.Replace("[", string.Empty);
                resultString = resultString.Replace("]", string.Empty);
                splittedAppIDsArray = resultString.Split(',');
                if (splittedAppIDsArray.Length > 0)
                {
                    var i = 0;
                    foreach (string ss in splittedAppIDsArray)
                    {
                        // Drops an entry that is exactly a newline.
                        if (ss == "\n")
                        {
                            List<string> tmpList = new List<string>(splittedAppIDsArray);
                            tmpList.RemoveAt(i);
                            splittedAppIDsArray = tmpList.ToArray();
                        }
                        i++;
                        print(ss);
                    }
                }
            }
            // Split always yields at least one element, so an empty response gives a single empty
            // id, which GetImageURL then skips.
            if (splittedAppIDsArray.Length > 0)
            {
                // Random.Range with ints excludes the upper bound, so the pick is from every id.
                var index = UnityEngine.Random.Range(0, splittedAppIDsArray.Length);
                ClickedAppID = splittedAppIDsArray[index];
                // The last id is never removed, so once one remains every later draw returns it.
                if (splittedAppIDsArray.Length > 1)
                {
                    List<string> tmpList = new List<string>(splittedAppIDsArray);
                    tmpList.RemoveAt(index);
                    splittedAppIDsArray = tmpList.ToArray();
                }

                // The orientation is known before the image is asked for, so GetTexture lays it out.
                yield return StartCoroutine(GetOrientation(ClickedAppID.Replace(".", "_DOT_"), adNumber));
                // Runs without waiting; GetImageURL starts GetTexture when the URL arrives.
                StartCoroutine(GetImageURL(ClickedAppID.Replace(".", "_DOT_"), adNumber));


                // The two replacements cancel out, so "com.x.y" becomes the store prefix followed
                // by "com.x.y". Saving it lets a later failed list request reuse it.
                resultString = ClickedAppID.Replace(".", "_DOT_");
                resultString = BaseUrlForApp + (resultString.Replace("_DOT_", "."));
                PlayerPrefs.SetString(savedURLPlayerPref, resultString);
            }
        }
    }



    /// <summary>
    /// Only a response of exactly "1" marks the app as registered and moves on to device
    /// registration; any other result leaves the flag unset, so the next launch tries again.
    /// </summary>
    IEnumerator RegisterNewAppID()
    {
        var DeviceID = SystemInfo.deviceUniqueIdentifier;
        string DeviceID_withouchSpecialChars = Regex.Replace(DeviceID, "[^0-9a-zA-Z]+", string.Empty);
        WWW www = new WWW(BaseUrl + "registernewappid?AppID=" + AppID.Replace(".", "_DOT_"));
        yield return www;
        if (www.error == null)
        {
            print(www.text.Replace("\"", string.Empty));
            if (www.text == "1")
            {
                PlayerPrefs.SetInt(IsNewAppIDRegistered, 1);
                StartCoroutine(RegisterDeviceID_AppID());
                PlayerPrefs.SetString(AppIDPlayerPrefs, AppID.Replace(".", "_DOT_"));
            }
        }
    }
    /// <summary>
    /// Any response without a request error counts as success: the flag is set and the ad check
    /// starts.
    /// </summary>
    IEnumerator RegisterDeviceID_AppID()
    {
        var DeviceID = SystemInfo.deviceUniqueIdentifier;
        string DeviceID_withouchSpecialChars = Regex.Replace(DeviceID, "[^0-9a-zA-Z]+", string.Empty);
        WWW www = new WWW(BaseUrl + "registerappiddeviceid?AppID=" + AppID.Replace(".", "_DOT_") + "&DeviceID=" + DeviceID_withouchSpecialChars);
        yield return www;
        if (www.error == null)
        {
            PlayerPrefs.SetInt(IsDeviceRegistered, 1);
            StartCoroutine(GetIsAdEnabled(adNumber));
        }
    }

    /// <summary>
    /// Opens whatever store URL GetAllAppIDsFromDeviceID last set, after starting the click and
    /// conversion reports.
    /// </summary>
    public void OpenURL()
    {
        if (!didOpenURL)
        {
            didOpenURL = true;
            StartCoroutine(IncreaseClickCount());
            StartCoroutine(SetAppID_DeviceIDForConversionCount());
            Application.OpenURL(resultString);
        }
    }

    /// <summary>
    /// Clears every PlayerPrefs key of the game, not only the ones this class uses.
    /// </summary>
    public void deletePrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
