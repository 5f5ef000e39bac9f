/*
 * Dresses the car for the saved game type. Types 1 and 2 use the normal texture with siren and
 * blades hidden, type 3 uses the cop texture with blades hidden, and type 4 uses the normal
 * texture with blades shown.
 */
using UnityEngine;


public class VehicleTexture : MonoBehaviour
{
	public MeshRenderer body;
	public MeshRenderer reflectionBody;
	public Material mat;
	public Transform siren;
	public Transform blades;
	public Texture normaTexture;
	public Texture copTexture;

	// Use this for initialization
	void Start ()
	{
		// Any other value, including 0 when nothing is saved, leaves the material and parts
		// unchanged.
		if (PlayerPrefs.GetInt ("gameType") == 1 || PlayerPrefs.GetInt ("gameType") == 2) {
			mat.mainTexture = normaTexture;
			siren.gameObject.SetActive (false);
			blades.gameObject.SetActive (false);
		}
		if (PlayerPrefs.GetInt ("gameType") == 3) {
			mat.mainTexture = copTexture;
			blades.gameObject.SetActive(false);
		}

		if (PlayerPrefs.GetInt ("gameType") == 4) {
			mat.mainTexture = normaTexture;
			siren.gameObject.SetActive (false);
			blades.gameObject.SetActive(true);
		}
	}
}
