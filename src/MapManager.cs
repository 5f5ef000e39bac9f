using UnityEngine;

/// <summary>
/// One per level map; MapSelecter activates the selected one. It holds the level's track data and
/// its bends, and its object is the on-screen track map that the rank markers sit on.
/// </summary>
public class MapManager : MonoBehaviour {

	public static MapManager agent;

	public int trackLength;
	public float levelPlayerSpeed;
	public Transform[] coinSets;
	public int smashColor;		// 1-based index into GamePlay's colors
	public int smashCount;

	// The bends of one lap: where each starts and ends, measured from the lap start, and its
	// angle (negative bends one way, positive the other). They repeat every lap.
	public float[] bendStartDistances;
	public float[] bendEndDistances;
	public float[] bendAngles;

	void Awake () {
		agent = this;
	}

	/// <summary>
	/// Hands GamePlay the first bend that starts ahead of the player, looking into the next lap when
	/// every bend of this one is behind.
	/// </summary>
	public void loadNextBend () {
		float lapLength = GamePlay.agent.lapLength;
		if (bendStartDistances.Length == 0 || lapLength <= 0) {
			return;
		}
		float playerDistance = GamePlay.player.distance;
		float lapStart = Mathf.Floor (playerDistance / lapLength) * lapLength;
		int next = -1;
		float nextStart = 0;
		for (int l = 0; l <= 1; l++) {
			for (int i = 0; i < bendStartDistances.Length; i++) {
				float start = lapStart + l * lapLength + bendStartDistances [i];
				if (start > playerDistance && (next < 0 || start < nextStart)) {
					next = i;
					nextStart = start;
				}
			}
		}
		GamePlay.agent.bendStartDistance = nextStart;
		GamePlay.agent.bendEndDistance = nextStart + bendEndDistances [next] - bendStartDistances [next];
		GamePlay.agent.bendAngle = bendAngles [next];
		GamePlay.agent.setBend ();
	}
}
