/*
 * Blinks a UI element by toggling whichever RawImage, Image and Text components sit on this
 * object, once every interval seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBlink : MonoBehaviour
{
    private RawImage rwImg;
    private Image img;
    private Text txt;

    public float interval;
    /// <summary>
    /// This starts at 0, so the first toggle happens on the first frame.
    /// </summary>
    private float nextFrame;

    private void Awake()
    {
        rwImg = transform.GetComponent<RawImage>();
        img = transform.GetComponent<Image>();
        txt = transform.GetComponent<Text>();
    }

    // Use this for initialization
    void Start()
    {
        // An unset interval of 0 would toggle every frame, so it defaults to half a second.
        if (interval == 0)
            interval = 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > nextFrame)
        {
            // The next toggle is scheduled from the current time rather than the previous target,
            // so a slow frame delays later toggles instead of bunching them.
            nextFrame = Time.time + interval;
            // Each component flips on its own, so components that start in different states stay
            // out of step.
            if (rwImg != null)
            {
                if (rwImg.enabled == true)
                    rwImg.enabled = false;
                else if (rwImg.enabled == false)
                    rwImg.enabled = true;
            }
            if (img != null)
            {
                if (img.enabled == true)
                    img.enabled = false;
                else if (img.enabled == false)
                    img.enabled = true;
            }
            if (txt != null)
            {
                if (txt.enabled == true)
                    txt.enabled = false;
                else if (txt.enabled == false)
                    txt.enabled = true;
            }
        }
    }
}
