/*
 * Gives a GUITexture button press feedback: a press swaps in glowTexture, and release over the
 * button or the pointer leaving restores the normal texture and the rect recorded at startup.
 * Awake records the normal texture and Start the original inset, so the handlers depend on both
 * having run. Every handler does nothing while JCBridge.purchaseFlag is nonzero or flag is
 * nonzero.
 */
using UnityEngine;

[System.Serializable]
public class ZoomingGUIButtons : MonoBehaviour
{
    /// <summary>
    /// Taken in Awake, before any handler can swap in glowTexture.
    /// </summary>
    private Texture2D normalTexture;
    /// <summary>
    /// Any nonzero value disables all three handlers; Start resets it to 0, overwriting a value set
    /// beforehand.
    /// </summary>
    public int flag;
    public Texture2D glowTexture;
    private float ConstantPercentage = 5.5f;
    private float shrinkHeight;
    private float shrinkWidth;
    private float ActualHeight;
    private float ActualWidth;
    private float ActualX;
    private float ActualY;

    public virtual void Awake()
    {
        normalTexture = (Texture2D)GetComponent<GUITexture>().texture;
    }

    public virtual void Start()
    {
        ActualHeight = GetComponent<GUITexture>().pixelInset.height;
        ActualWidth = GetComponent<GUITexture>().pixelInset.width;
        // With both shrink amounts zero, a press only swaps the texture: size stays the same and
        // the centering below puts the rect back at ActualX and ActualY.
        shrinkHeight = 0;
        shrinkWidth = 0;
        ActualX = GetComponent<GUITexture>().pixelInset.x;
        ActualY = GetComponent<GUITexture>().pixelInset.y;
        flag = 0;
    }

    /// <summary>
    /// Left empty, so hovering alone changes nothing.
    /// </summary>
    public virtual void OnMouseEnter()
    {
    }

    public virtual void OnMouseExit()
    {
        if( JCBridge.purchaseFlag != 0 ) return; // When Purchase Screen is visible, zoom is not working
        if (flag == 0)
        {
            // pixelInset is a Rect struct, so each field change is made on a copy that must be
            // assigned back to take effect.
            GetComponent<GUITexture>().texture = normalTexture;
            Rect heightInset = GetComponent<GUITexture>().pixelInset;
            heightInset.height = ActualHeight;
            GetComponent<GUITexture>().pixelInset = heightInset;
            Rect widthInset = GetComponent<GUITexture>().pixelInset;
            widthInset.width = ActualWidth;
            GetComponent<GUITexture>().pixelInset = widthInset;
            Rect xInset = GetComponent<GUITexture>().pixelInset;
            xInset.x = ActualX;
            GetComponent<GUITexture>().pixelInset = xInset;
            Rect yInset = GetComponent<GUITexture>().pixelInset;
            yInset.y = ActualY;
            GetComponent<GUITexture>().pixelInset = yInset;
        }
    }

    public virtual void OnMouseDown()
    {
        if( JCBridge.purchaseFlag != 0 ) return; // When Purchase Screen is visible, zoom is not working
        if (flag == 0)
        {
            GetComponent<GUITexture>().texture = glowTexture;
            Rect heightInset = GetComponent<GUITexture>().pixelInset;
            heightInset.height = GetComponent<GUITexture>().pixelInset.height - shrinkHeight;
            GetComponent<GUITexture>().pixelInset = heightInset;
            Rect widthInset = GetComponent<GUITexture>().pixelInset;
            widthInset.width = GetComponent<GUITexture>().pixelInset.width - shrinkWidth;
            GetComponent<GUITexture>().pixelInset = widthInset;
            Rect xInset = GetComponent<GUITexture>().pixelInset;
            // Centres the shrunk rect inside the original one by moving it half the lost width and
            // height.
            xInset.x = ActualX + (ActualWidth - GetComponent<GUITexture>().pixelInset.width) / 2;
            GetComponent<GUITexture>().pixelInset = xInset;
            Rect yInset = GetComponent<GUITexture>().pixelInset;
            yInset.y = ActualY + (ActualHeight - GetComponent<GUITexture>().pixelInset.height) / 2;
            GetComponent<GUITexture>().pixelInset = yInset;
        }
    }

    /// <summary>
    /// Runs only when the button is released over itself; restores the same state as OnMouseExit.
    /// </summary>
    public virtual void OnMouseUpAsButton()
    {
        if( JCBridge.purchaseFlag != 0 ) return; // When Purchase Screen is visible, zoom is not working
        if (flag == 0)
        {
            GetComponent<GUITexture>().texture = normalTexture;
            Rect heightInset = GetComponent<GUITexture>().pixelInset;
            heightInset.height = ActualHeight;
            GetComponent<GUITexture>().pixelInset = heightInset;
            Rect widthInset = GetComponent<GUITexture>().pixelInset;
            widthInset.width = ActualWidth;
            GetComponent<GUITexture>().pixelInset = widthInset;
            Rect xInset = GetComponent<GUITexture>().pixelInset;
            xInset.x = ActualX;
            GetComponent<GUITexture>().pixelInset = xInset;
            Rect yInset = GetComponent<GUITexture>().pixelInset;
            yInset.y = ActualY;
            GetComponent<GUITexture>().pixelInset = yInset;
        }
    }
}
