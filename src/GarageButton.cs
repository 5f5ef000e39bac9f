using UnityEngine;

/// <summary>
/// One of the garage's GUITexture buttons (beside ZoomingGUINew, which animates the press). On
/// release it sets the statics that VehicleDisplayRotation.Update acts on: the car on show, the
/// paint or tyre tab, the paint, tyre or upgrade picked, a car purchase, or leaving the garage.
/// Nothing happens while a store purchase or a purchase prompt is open.
/// </summary>
[System.Serializable]
public class GarageButton : MonoBehaviour
{
    public enum ButtonType
    {
        PreviousCar,
        NextCar,
        PaintTab,
        TyreTab,
        Paint,
        Tyre,
        Upgrade,
        BuyCar,
        Back,
    }

    public ButtonType button;

    // Paint or tyre number (1 to 8), upgrade (1 speed, 2 handling, 3 brake), or where Back goes
    // (1 Menu, 2 ThemeSelection, 3 LevelSelection).
    public int number;

    public VehicleDisplayRotation garage;

    private Vector2 insetPosition;

    public virtual void Start()
    {
        // Taken before any press, which ZoomingGUINew shrinks and re-centres.
        insetPosition = new Vector2(GetComponent<GUITexture>().pixelInset.x, GetComponent<GUITexture>().pixelInset.y);
    }

    public virtual void Update()
    {
        if (button == ButtonType.Paint && VehicleDisplayRotation.selectedColour == number)
        {
            follow(2, "paintStatus", "selectedColour", ref garage.currentColour);
        }
        if (button == ButtonType.Tyre && VehicleDisplayRotation.selectedTyre == number)
        {
            follow(3, "tyreStatus", "selectedTyre", ref garage.currentTyre);
        }
    }

    // The picked paint or tyre (tab 2 or 3) dresses the car on show and carries the border of the
    // open tab. Once owned (at once, or after the prompt sold it) the pick is saved as the car's
    // own. A cancelled prompt or another car changes the picks, and this follows.
    private void follow(int tab, string statusKey, string savedKey, ref int current)
    {
        int car = VehicleDisplayRotation.targetDisplayedCar;
        VehicleTextureLinks links = VehicleDisplayRotation.currentUpperTransform == null ? null :
            VehicleDisplayRotation.currentUpperTransform.GetComponentInChildren<VehicleTextureLinks>();
        if (links != null && tab == 2)
        {
            links.targetTexture = number;
        }
        if (links != null && tab == 3)
        {
            links.targetTyre = number;
        }
        if (VehicleDisplayRotation.currentSelectedItem == tab)
        {
            VehicleDisplayRotation.colourBorderPosition = insetPosition;
        }
        if (!garage.alertGroup.gameObject.activeSelf && current != number && PlayerPrefs.GetInt(string.Format("{0}{1:F0}_{2:F0}", statusKey, car, number)) == 1)
        {
            PlayerPrefs.SetInt(string.Format("{0}{1:F0}", savedKey, car), number);
            current = number;
        }
    }

    public virtual void OnMouseUpAsButton()
    {
        if (JCBridge.purchaseFlag != 0 || garage.alertGroup.gameObject.activeSelf)
        {
            return;
        }
        int car = VehicleDisplayRotation.targetDisplayedCar;
        switch (button)
        {
        case ButtonType.PreviousCar:
            VehicleDisplayRotation.targetDisplayedCar = Mathf.Max(car - 1, 1);
            break;
        case ButtonType.NextCar:
            VehicleDisplayRotation.targetDisplayedCar = Mathf.Min(car + 1, VehicleDisplayRotation.totalVehicles);
            break;
        case ButtonType.PaintTab:
            VehicleDisplayRotation.currentSelectedItem = 2;
            break;
        case ButtonType.TyreTab:
            VehicleDisplayRotation.currentSelectedItem = 3;
            break;
        case ButtonType.Paint:
            // Paints, tyres and upgrades are out of reach while the car is locked.
            if (VehicleDisplayRotation.featuresVisible)
            {
                VehicleDisplayRotation.selectedColour = number;
                if (PlayerPrefs.GetInt(string.Format("paintStatus{0:F0}_{1:F0}", car, number)) == 0)
                {
                    offer(2, VehicleDisplayRotation.paintPrice[number]);
                }
            }
            break;
        case ButtonType.Tyre:
            if (VehicleDisplayRotation.featuresVisible)
            {
                VehicleDisplayRotation.selectedTyre = number;
                if (PlayerPrefs.GetInt(string.Format("tyreStatus{0:F0}_{1:F0}", car, number)) == 0)
                {
                    offer(3, VehicleDisplayRotation.tyrePrice[number]);
                }
            }
            break;
        case ButtonType.Upgrade:
            if (VehicleDisplayRotation.featuresVisible)
            {
                VehicleDisplayRotation.selectedUpgrade = number;
            }
            break;
        case ButtonType.BuyCar:
            if (PlayerPrefs.GetInt(string.Format("vehicleStatus{0:F0}", car)) == 0)
            {
                VehicleDisplayRotation.buyVehicleFlag = 1;
            }
            break;
        case ButtonType.Back:
            VehicleDisplayRotation.navigate = number;
            garage.checkNavigationButtons();
            garage.navigatenow();
            break;
        }
    }

    // As with cars and upgrades, a price the saved coins do not cover gets the too-few-coins prompt.
    private void offer(int alert, int price)
    {
        if (PlayerPrefs.GetInt("totalCoins", 0) >= price)
        {
            garage.showAlert(alert);
        }
        else
        {
            garage.showAlert(5);
        }
    }
}
