using UnityEngine;
using UnityEngine.UI;

public class RotateCircle : MonoBehaviour
{

    RectTransform _rect;
    // Use this for initialization
    void Start()
    {
        _rect = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Spins clockwise at 60 degrees per second, independent of frame rate.
        _rect.Rotate(0, 0, -Time.deltaTime * 60);
    }
}
