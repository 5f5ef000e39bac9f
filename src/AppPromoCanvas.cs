/*
 * Drives a promo canvas that stays alive across scene loads and rotates cross-promotion frames
 * held in AppPromoTransform's static state. The first instance becomes a static singleton. Static
 * wrappers forward calls to it and hand out per-screen anchor transforms. ShowAd(Transform) hides
 * everything, then starts changeAD, a self-rescheduling coroutine. Each pass advances a shared
 * index modulo 3, sizes and places the chosen frame at the anchor, and schedules the next pass, or
 * requests the missing GIF and retries after one second. HideAd parks frames far off-screen and
 * stops all coroutines, which ends the loop, and a stored purchase flag stops ads from showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Networking;
using Random = UnityEngine.Random;

public class AppPromoCanvas : MonoBehaviour {

    /// <summary>
    /// Anchor points for the lost, won, pause and main screens; the static getters hand them out so
    /// callers can pass one to ShowAdStatic(Transform), which moves the shown frame to that
    /// anchor's world position.
    /// </summary>
    public Transform gameLostTransform, gameWonTransform, gamePauseTransform, gameMainScreenTransform;
    public AppPromoFrame[] appPromoFrames; //array of appmetadataframe
    /// <summary>
    /// Set by the first Start to run; the static wrappers test it with Unity's bool conversion, so
    /// a destroyed instance counts as absent.
    /// </summary>
    public static AppPromoCanvas instance; //static refence
    private bool isAdShowing = false;

    private void Start() {
        
        // Only the first canvas registers and survives scene loads; a later copy is destroyed only
        // when AppPromoTransform.isAdReadyStatic is already true.
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (AppPromoTransform.isAdReadyStatic) {
            Destroy(this.gameObject);
        }
        
    }
    
    

    public static void HideAdStatic() {
        if (instance)
            instance.HideAd();
    }

    public void HideAd() {
        print(AppPromoTransform.appPromoFramesStatic.Length);
        // (3453, 3453, 3455) is a position far outside the screen, used throughout to hide frames
        // without deactivating them.
        for (int i = 0; i < AppPromoTransform.appPromoFramesStatic.Length; i++) {

            AppPromoTransform.appPromoFramesStatic[i].gameObject.transform.localPosition = new Vector3(3453f, 3453f, 3455f);
        }

        // If the ad is not ready yet, the canvas stays active and the request is recorded in
        // hideAfterAdReady instead.
        if (AppPromoTransform.isAdReadyStatic) {
            gameObject.SetActive(false);
        }
        else {
            AppPromoTransform.hideAfterAdReady = true;
        }
        // Stopping coroutines ends any running changeAD loop, since each pass only keeps going by
        // rescheduling itself.
        StopAllCoroutines();
    }
    public static Transform getPauseScreenAdTransform() {
        if (instance)
            return instance.gamePauseTransform;
        else
            return null; // No canvas yet (made 0.3 s into the first scene): ShowAdStatic shows nothing
    }
    public static Transform getWinScreenAdTransform() {
        if (instance)
            return instance.gameWonTransform;
        else
            return null;
    }
    public static Transform getLostScreenAdTransform() {
        if (instance)
            return instance.gameLostTransform;
        else
            return null;
    }
    public static Transform getGameMainScreenTransform() {
        if (instance)
            return instance.gameMainScreenTransform;
        else
            return null;
    }

    public static void ShowAdStatic() {
    }

    public void ShowAd() {
        // A nonzero value stored under the key AppPromoTransform.isInAppPurchased makes both
        // ShowAd overloads do nothing.
        if (PlayerPrefs.GetInt(AppPromoTransform.isInAppPurchased, 0) == 0) {
            // HideAd runs first to park the frames and stop earlier coroutines before the canvas
            // is switched back on.
            HideAd();

            // With isAdActive true, any changeAD pass exits without rescheduling.
            AppPromoTransform.isAdActive = true;
            gameObject.SetActive(true);


            for (int i = 0; i < AppPromoTransform.appPromoFramesStatic.Length; i++) {
                // Each frame's button returns to its local origin, while the frames themselves
                // keep the off-screen position HideAd gave them.
                AppPromoTransform.appPromoFramesStatic[i].gameObject.GetComponentInChildren(typeof(AppPromoButton)).gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);

            }
            StopAllCoroutines();
        }
    }

    public static void ShowAdStatic(Transform adTransform) {
        if (instance) {
            instance.ShowAd(adTransform);
        }
    }

    public void ShowAd(Transform adTransform) {

        if (PlayerPrefs.GetInt(AppPromoTransform.isInAppPurchased, 0) == 0) {
            HideAd();

            // Clearing isAdActive lets the changeAD loop run; its first pass has zero delay and
            // advances ShowAdNumber before picking a frame.
            AppPromoTransform.isAdActive = false;
            gameObject.SetActive(true);
            isAdShowing = false;
            StartCoroutine(changeAD(AppPromoTransform.ShowAdNumber, 0, adTransform));
        }
    }

    public IEnumerator showAdsAfterDelay(Transform adTransform) {
        // Waits delayBetweenAdSecondsStatic through StaticCoroutine.WaitForRealTime, then restarts
        // the rotation with no further delay.
        yield return StartCoroutine(StaticCoroutine.WaitForRealTime(AppPromoTransform.delayBetweenAdSecondsStatic));
        isAdShowing = false;
        StartCoroutine(changeAD(AppPromoTransform.ShowAdNumber, 0, adTransform));
    }

    /// <summary>
    /// Waits delay seconds, parks all frames off-screen unless the between-ad delay is zero, then
    /// chains into showAdsAfterDelay.
    /// </summary>
    public IEnumerator giveDelayBetweenAds(int index, int delay, Transform adTransform) {
        yield return StartCoroutine(StaticCoroutine.WaitForRealTime(delay));

        if (AppPromoTransform.delayBetweenAdSecondsStatic != 0) {
            for (int i = 0; i < AppPromoTransform.appPromoFramesStatic.Length; i++) {

                AppPromoTransform.appPromoFramesStatic[i].gameObject.transform.localPosition = new Vector3(3453f, 3453f, 3455f);
            }

        }
        StartCoroutine(showAdsAfterDelay(adTransform));
    }
    public IEnumerator changeAD(int index, int delay, Transform adTransform) {
        yield return StartCoroutine(StaticCoroutine.WaitForRealTime(delay));
        // When isAdActive is true the pass ends here and nothing is rescheduled, so the loop
        // stops.
        if (!AppPromoTransform.isAdActive)
        {
            // The index cycles 0, 1, 2, 0; from 2 it becomes (2 + 1) % 3 = 0. Indexing
            // appPromoFramesStatic with it needs at least three entries.
            AppPromoTransform.ShowAdNumber = ((AppPromoTransform.ShowAdNumber + 1) % 3);
            index = AppPromoTransform.ShowAdNumber;

            // While the canvas is inactive, no frame is touched and the pass retries after one
            // second.
            if (instance.gameObject.activeSelf) {

                foreach (AppPromoFrame singleAppPromoFrame in AppPromoTransform.appPromoFramesStatic) {
                    if (singleAppPromoFrame != null) {
                        singleAppPromoFrame.gameObject.GetComponentInChildren(typeof(AppPromoButton)).gameObject.transform.position = new Vector3(3453f, 3453f, 3455f);

                    }
                }

                // A frame is shown only once its portrait or landscape GIF player has a texture.
                if (AppPromoTransform.ShowAdNumber == index && (AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.GetComponent<OldMoatGames.AnimatedGifPlayer>().GifTexture != null || AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.GetComponent<OldMoatGames.AnimatedGifPlayer>().GifTexture != null))
                {
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.gameObject.SetActive(true);
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.gameObject.SetActive(true);

                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.SetActive(true);
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.gameObject.SetActive(true);


                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width, AppPromoTransform.height);
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren(typeof(AppPromoButton)).gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width, AppPromoTransform.height);

                    // Traced with width 300 and height 150, the portrait button and image get 200
                    // x 150 and the landscape button and image get 300 x 100.
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().portraitButton.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width - AppPromoTransform.width / 3, AppPromoTransform.height);
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().LandScapeButton.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width, AppPromoTransform.height - AppPromoTransform.height / 3);

                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width - AppPromoTransform.width / 3, AppPromoTransform.height);
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width, AppPromoTransform.height - AppPromoTransform.height / 3);

                    // Backgrounds are larger than their images: for the same 300 x 150, landscape
                    // is 330 x 135 and portrait is 240 x 184.5.
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width * 1.1f, (AppPromoTransform.height - AppPromoTransform.height / 3) * 1.35f);
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2((AppPromoTransform.width - AppPromoTransform.width / 3) * 1.2f, AppPromoTransform.height * 1.23f);

                    // Both offsets use the landscape height, 100 for height 150, so the landscape
                    // offset is (108 - 100) / 4 = 2 and the portrait one is (112 - 100) / 4 = 3;
                    // each background moves down by its offset.
                    float landscapeBackgroundOffsetY = (((AppPromoTransform.height - AppPromoTransform.height / 3) * 1.08f) - (AppPromoTransform.height - AppPromoTransform.height / 3)) / 4;
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width * 1.1f, (AppPromoTransform.height - AppPromoTransform.height / 3) * 1.35f);

                    float portraitBackgroundOffsetY = (((AppPromoTransform.height - AppPromoTransform.height / 3) * 1.12f) - (AppPromoTransform.height - AppPromoTransform.height / 3)) / 4;

                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.gameObject.transform.localPosition = new Vector3(0, -portraitBackgroundOffsetY, 0);
                    // The frame takes the anchor's world position, and its children are reset to
                    // local zero so they sit on that anchor.
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.transform.position = adTransform.position;

                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().portraitButton.gameObject.transform.localPosition = Vector3.zero;
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().LandScapeButton.gameObject.transform.localPosition = Vector3.zero;

                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.gameObject.transform.localPosition = Vector3.zero;
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.gameObject.transform.localPosition = Vector3.zero;

                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.transform.localPosition = new Vector3(0, -landscapeBackgroundOffsetY, 0);
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.gameObject.transform.localPosition = new Vector3(0, -portraitBackgroundOffsetY, 0);

                    AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren(typeof(AppPromoButton)).gameObject.transform.localPosition = Vector3.zero;

                    // Turning the frame off and on again fires OnDisable and OnEnable on its
                    // components.
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.SetActive(false);
                    AppPromoTransform.appPromoFramesStatic[index].gameObject.SetActive(true);

                    // Schedules the next pass after changeAdAfterSecondsStatic and starts the
                    // impression count once for each frame shown.
                    StartCoroutine(changeAD(AppPromoTransform.ShowAdNumber, AppPromoTransform.changeAdAfterSecondsStatic, adTransform));
                    StartCoroutine(AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().IncreaseImpressionCount());
                }
                else {



                    // With no texture yet, the frame's image download starts and the loop retries
                    // in one second; that retry advances ShowAdNumber again, so the next frame is
                    // tried rather than this one.
                    AppPromoButton promoButton = AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>();
                    StartCoroutine(promoButton.GetTexture(promoButton.imageURL, promoButton.PromoAppDetailsIndex1));
                    StartCoroutine(changeAD(AppPromoTransform.ShowAdNumber, 1, adTransform));

                }
            }
            else {
                StartCoroutine(changeAD(AppPromoTransform.ShowAdNumber, 1, adTransform));
            }
        }
    }

    private void Update() {

    }

}
