using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of everything that travels along the lap: the player, the opponents, the checkpoints and
/// the pickup rows. Subclasses override the On* hooks, which Awake, Start and Update call. The
/// world scrolls toward the player, so speed is in units per frame and distance is the track
/// covered so far; currDistance is the same measured from the start of the current lap.
/// </summary>
public class Vehicle : MonoBehaviour {

	public Vector3 speed;
	public float maxSpeed;
	public float acceleration;
	[HideInInspector]
	public float distance;
	[HideInInspector]
	public float currDistance;
	[HideInInspector]
	public float speedBackUp;
	[HideInInspector]
	public int lap;
	[HideInInspector]
	public int rank;
	[HideInInspector]
	public int reached;		// 0 racing, 2 out of fuel, 3 knocked out, 4 finished, -4 time up, -5 busted
	[HideInInspector]
	public int isKnockedOut;
	[HideInInspector]
	public Image rankDot;	// an opponent's marker on the track map
	[HideInInspector]
	public Image rankLine;	// the player's marker on the track map

	void Awake () {
		// Everything is placed along the first lap by its z, so that is where it starts.
		distance = transform.position.z;
		currDistance = distance;
		lap = 1;
		OnAwake ();
	}

	void Start () {
		OnStart ();
	}

	void Update () {
		OnUpdate ();
		if (GamePlay.agent.isPaused != 0) {
			return;
		}
		distance += speed.z;
		currDistance += speed.z;
		// lapLength is only known once GamePlay has measured the road.
		if (GamePlay.agent.lapLength > 0 && currDistance >= GamePlay.agent.lapLength) {
			currDistance -= GamePlay.agent.lapLength;
			lap++;
			if (GamePlay.player == this && lap > GamePlay.agent.totalLaps && reached == 0) {
				reached = 4;
			}
		}
		moveRankMarker ();
	}

	/// <summary>
	/// The track map is a vertical strip: the marker climbs from its bottom edge (start) to its top
	/// edge (finish of the last lap) by the share of the race this vehicle has covered.
	/// </summary>
	void moveRankMarker () {
		Image marker = rankLine != null ? rankLine : rankDot;
		if (marker == null || GamePlay.agent.lapLength <= 0 || GamePlay.agent.totalLaps <= 0) {
			return;
		}
		RectTransform map = marker.rectTransform.parent as RectTransform;
		if (map == null) {
			return;
		}
		float share = Mathf.Clamp (distance / (GamePlay.agent.lapLength * GamePlay.agent.totalLaps), 0f, 1f);
		float height = map.sizeDelta.y;
		marker.rectTransform.anchoredPosition =
			new Vector2 (marker.rectTransform.anchoredPosition.x, -height / 2 + share * height);
	}

	public virtual void OnAwake(){}
	public virtual void OnStart(){}
	public virtual void OnUpdate(){}
}
