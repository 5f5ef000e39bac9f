/*
 * Shows fuel as a fill bar in whole tenths, e.g. fuel 57 fills 0.5; the bar is hidden in game
 * types 3 and 4.
 */
using UnityEngine;

public class FuelBar : MonoBehaviour {
	private UnityEngine.UI.Image img;
	// Use this for initialization
	void Start () {
		if (GamePlay.agent.gameType == 3 || GamePlay.agent.gameType == 4) {
			transform.parent.gameObject.SetActive(false);		
		}
		img = transform.GetComponent<UnityEngine.UI.Image>();
	}

	void Update () {
		int fuelTens = (int)GamePlay.agent.fuel / 10;
		img.fillAmount = fuelTens / 10f;
	}
}
