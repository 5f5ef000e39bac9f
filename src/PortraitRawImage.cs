using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marker component used to tag the portrait image.
/// </summary>
public class PortraitRawImage : MonoBehaviour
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
