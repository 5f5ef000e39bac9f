using UnityEngine;

/// <summary>
/// On each opponent: a wrecked car is thrown up and to one side with a spin, falls back to the
/// road a little further over, and is hidden when it lands (manageSCType shows it again when it
/// respawns). isInAir is 1 while it is in the air; rollFlag is true while it rolls.
/// </summary>
public class RollOn : MonoBehaviour {

	[HideInInspector]
	public int isInAir;
	[HideInInspector]
	public bool rollFlag;

	Opponent opp;
	float side;

	void Awake () {
		opp = GetComponent<Opponent> ();
	}

	public void rollLeft () {
		roll (-1);
	}

	public void rollRight () {
		roll (1);
	}

	void roll (float dir) {
		if (rollFlag) {
			return;
		}
		side = dir;
		isInAir = 1;
		rollFlag = true;
		// One whole turn of the body about the road's axis, away from the hit.
		iTween.RotateBy (opp.center.gameObject, iTween.Hash ("z", -dir, "time", 1f, "easetype", iTween.EaseType.linear));
		iTween.MoveTo (gameObject, iTween.Hash ("position", transform.position + new Vector3 (dir * 3, 4, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "fall", "oncompletetarget", gameObject));
	}

	void fall () {
		iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (transform.position.x + side * 3, 0, transform.position.z), "time", 0.5f, "easetype", iTween.EaseType.easeInSine, "oncomplete", "land", "oncompletetarget", gameObject));
	}

	void land () {
		isInAir = 0;
		rollFlag = false;
		opp.hideVehicle ();
	}
}
