/*
 * Scrolls two text lines left by speed each frame as a looping ticker; whenever one passes the
 * left limit, it is placed behind the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovingText : MonoBehaviour 
{
	public Text textLine1;
	public Text textLine2;
	public float speed;
	// Use this for initialization
	void Start () 
	{
		// Spacing is 1000 units at a 1024-wide screen, scaled by width: 2000 at 2048.
		textLine2.transform.position = new Vector3 (textLine1.transform.position.x + (1000 *Screen.width/1024f),textLine2.transform.position.y , textLine2.transform.position.z);
	}
	
	// Update is called once per frame
	void Update () 
	{
		textLine1.transform.position = new Vector3 (textLine1.transform.position.x - speed,textLine1.transform.position.y , textLine1.transform.position.z);
		textLine2.transform.position = new Vector3 (textLine2.transform.position.x - speed,textLine2.transform.position.y , textLine2.transform.position.z);
		// The limit is -450 scaled the same way; the reset puts the line one spacing right of its
		// partner, keeping the pair 1000 scaled units apart.
		if(textLine1.transform.position.x < - (450 * Screen.width/1024f))
		{
			textLine1.transform.position = new Vector3(textLine2.transform.position.x + (1000 *Screen.width/1024f)
			                                            , textLine1.transform.position.y , textLine1.transform.position.z);
		}
		if(textLine2.transform.position.x < - (450 * Screen.width/1024f))
		{
			textLine2.transform.position = new Vector3(textLine1.transform.position.x + (1000 *Screen.width/1024f)
			                                            , textLine2.transform.position.y , textLine2.transform.position.z);
		}
	}
}
