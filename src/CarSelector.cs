using UnityEngine;

public class CarSelector : MonoBehaviour
{
    public Transform[] carPrefabs;
	public Transform[] carPrefabsHP;

	// Use this for initialization
	void Start ()
	{
		// selectedCar reads 0 until the garage saves one; 0 is not a valid car, so it is mapped to 1
		// as the garage does.
		if (PlayerPrefs.GetInt ("selectedCar") == 0) {
			PlayerPrefs.SetInt ("selectedCar", 1);
		}
		// Modes 1, 2 and 4 use carPrefabs and mode 3 uses carPrefabsHP; other modes spawn nothing.
		if (PlayerPrefs.GetInt ("gameType") == 1 || PlayerPrefs.GetInt ("gameType") == 2 || PlayerPrefs.GetInt ("gameType") == 4) {
			// selectedCar is one-based, so car 1 is index 0.
			Instantiate (carPrefabs [PlayerPrefs.GetInt("selectedCar")-1], Vector3.zero, Quaternion.Euler (0, 0, 0));
		}

		if (PlayerPrefs.GetInt ("gameType") == 3) {
			Instantiate (carPrefabsHP [PlayerPrefs.GetInt("selectedCar")-1], Vector3.zero, Quaternion.Euler (0, 0, 0));
		}
	}
}
