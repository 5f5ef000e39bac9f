using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marker component used to tag the landscape image.
/// </summary>
public class LandscapeRawImage : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

    // Update is called once per frame
    void Update()
    {

    }
}
