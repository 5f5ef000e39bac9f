using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A garage label: a copy of a UI Text prefab, made beside the prefab, whose anchor point sits at
/// a position measured in pixels from the screen centre. The anchor says which corner or edge of
/// the label is on that point; the alignment lines up the text inside it.
/// </summary>
public class AKLabel
{
    private Text label;
    private Vector2 point;

    public AKLabel(Transform prefab, Vector3 position, string text, float size)
    {
        Transform copy = UnityEngine.Object.Instantiate(prefab, prefab.parent);
        label = copy.GetComponent<Text>();
        label.fontSize = (int)size;
        label.text = text;
        point = new Vector2(Screen.width / 2f + position.x, Screen.height / 2f + position.y);
        copy.position = new Vector3(point.x, point.y, copy.position.z);
        copy.gameObject.SetActive(true);
    }

    public virtual void setAnchor(TextAnchor anchor)
    {
        label.alignment = anchor;
        // TextAnchor runs UpperLeft, UpperCenter, UpperRight, MiddleLeft ... LowerRight, so the
        // column is 0 left to 2 right and the row 0 bottom to 2 top. The label's centre is moved so
        // that its anchored corner or edge lands on the point.
        int column = (int)anchor % 3;
        int row = 2 - (int)anchor / 3;
        RectTransform rect = label.rectTransform;
        rect.position = new Vector3(point.x + (1 - column) * rect.sizeDelta.x / 2f, point.y + (1 - row) * rect.sizeDelta.y / 2f, rect.position.z);
    }

    public virtual void setAlignment(TextAlignment alignment)
    {
        // Keeps the anchor's row and takes the column from the alignment (Left, Center, Right).
        label.alignment = (TextAnchor)((int)label.alignment / 3 * 3 + (int)alignment);
    }

    public virtual void setActive(bool active)
    {
        label.gameObject.SetActive(active);
    }

    public virtual void setString(string text)
    {
        label.text = text;
    }
}
