/*
 * Holds static values shared with other scripts; Start and Update do nothing.
 */
using UnityEngine;

public class CSJSDelegate : MonoBehaviour {

    public static int vehicleNum;
    public static int RewardVideoHandler_Instance = 0;

    public static bool rewardBasedVideoIsLoaded = false;

    void Start () {
	
	}
	
	void Update () {
	
	}
}
