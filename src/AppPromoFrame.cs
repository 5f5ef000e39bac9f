using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Marker component that identifies a promo frame for AppPromoCanvas.
/// </summary>
public class AppPromoFrame : MonoBehaviour {
    // Use this for initialization
    void Start () {
    }
    // Update is called once per frame
    void Update () {
    }
}
