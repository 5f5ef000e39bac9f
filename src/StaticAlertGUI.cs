using UnityEngine;

/// <summary>
/// On each button of the garage's purchase prompt (a GUITexture). currentAlert names the open
/// prompt, as VehicleDisplayRotation.showAlert sets it: 1 car, 2 paint, 3 tyre, 4 to 6 the speed,
/// handling and brake upgrades, 8 too few coins. Buy confirms (buyVehicleFlag 3), cancel declines
/// (buyVehicleFlag 4), get coins goes to the coin shop.
/// </summary>
[System.Serializable]
public class StaticAlertGUI : MonoBehaviour
{
    public enum ButtonType
    {
        Buy,
        Cancel,
        GetCoins,
    }

    public static int currentAlert;

    public ButtonType button;

    public virtual void OnMouseUpAsButton()
    {
        if (JCBridge.purchaseFlag != 0) return; // When Purchase Screen is visible, the prompt waits
        switch (button)
        {
        case ButtonType.Buy:
            // Only a prompt that offers something to buy can be confirmed; the too-few-coins
            // prompt has nothing to pay for.
            if (currentAlert >= 1 && currentAlert <= 6)
            {
                VehicleDisplayRotation.buyVehicleFlag = 3;
                currentAlert = 0;
            }
            break;
        case ButtonType.Cancel:
            if (currentAlert != 0)
            {
                VehicleDisplayRotation.buyVehicleFlag = 4;
                currentAlert = 0;
            }
            break;
        case ButtonType.GetCoins:
            if (currentAlert == 8)
            {
                currentAlert = 0;
                Application.LoadLevel("Shop");
            }
            break;
        }
    }
}
