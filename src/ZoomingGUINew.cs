/*
 * Shrinks a GUITexture button around its centre while pressed and restores it on release over the
 * button or when the pointer leaves. Start records the texture, the inset and a shrink of 5.5
 * percent of each dimension, so it must run before any handler. The press leaves the texture as it
 * is, while release and exit still set it back to the one captured in Start. Handlers do nothing
 * while JCBridge.purchaseFlag or flag is nonzero.
 */
using UnityEngine;

[System.Serializable]
public class ZoomingGUINew : MonoBehaviour
{
    private Texture2D normalTexture;
    public int flag;
    public int serial;
    /// <summary>
    /// Percent of the original width and height removed on press.
    /// </summary>
    private float ConstantPercentage = 5.5f;
    private float shrinkHeight;
    private float shrinkWidth;
    private float ActualHeight;
    private float ActualWidth;
    private float ActualX;
    private float ActualY;
    public AudioClip carEffect;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        normalTexture = (Texture2D)GetComponent<GUITexture>().texture;
        ActualHeight = GetComponent<GUITexture>().pixelInset.height;
        ActualWidth = GetComponent<GUITexture>().pixelInset.width;
        // A 200 by 80 inset gives shrinkWidth 11 and shrinkHeight 4.4.
        shrinkHeight = GetComponent<GUITexture>().pixelInset.height * ConstantPercentage / 100;
        shrinkWidth = GetComponent<GUITexture>().pixelInset.width * ConstantPercentage / 100;
        ActualX = GetComponent<GUITexture>().pixelInset.x;
        ActualY = GetComponent<GUITexture>().pixelInset.y;
        // Resets flag even if it was set beforehand; any nonzero value disables the handlers.
        flag = 0;
    }

    public virtual void OnMouseEnter()
    {
    }

    public virtual void OnMouseExit()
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

    public virtual void OnMouseDown()
    {
        if( JCBridge.purchaseFlag != 0 ) return; // When Purchase Screen is visible, zoom is not working
        if (flag == 0)
        {
            Rect heightInset = GetComponent<GUITexture>().pixelInset;
            // Subtracts from the current size, not the recorded one, so the result is the recorded
            // size minus the shrink only when the rect starts unshrunk.
            heightInset.height = GetComponent<GUITexture>().pixelInset.height - shrinkHeight;
            GetComponent<GUITexture>().pixelInset = heightInset;
            Rect widthInset = GetComponent<GUITexture>().pixelInset;
            widthInset.width = GetComponent<GUITexture>().pixelInset.width - shrinkWidth;
            GetComponent<GUITexture>().pixelInset = widthInset;
            Rect xInset = GetComponent<GUITexture>().pixelInset;
            // With the example above and the rect at (10, 20), the pressed rect is 189 by 75.6 at
            // (15.5, 22.2), keeping its centre.
            xInset.x = ActualX + (ActualWidth - GetComponent<GUITexture>().pixelInset.width) / 2;
            GetComponent<GUITexture>().pixelInset = xInset;
            Rect yInset = GetComponent<GUITexture>().pixelInset;
            yInset.y = ActualY + (ActualHeight - GetComponent<GUITexture>().pixelInset.height) / 2;
            GetComponent<GUITexture>().pixelInset = yInset;
        }
    }

    public virtual void OnMouseUpAsButton()
    {
        if( JCBridge.purchaseFlag != 0 ) return; // When Purchase Screen is visible, zoom is not working
        if (flag == 0)
        {
            // Restores every field to the values recorded in Start, one at a time, since each
            // pixelInset read returns a copy of the Rect.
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
