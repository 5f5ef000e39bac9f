/*
 * Keeps a checkpoint positioned along the lap relative to the player and re-arms it after passing.
 * Near the lap arch, checkpoints within 300 of either lap end are placed against the arch instead,
 * which keeps them continuous across the wrap.
 */
using UnityEngine;

public class Checkpoint : Vehicle
{
	public MeshRenderer checkpointBoard;

	public override void OnStart ()
	{

	}

	public override void OnUpdate ()
	{
		if (GamePlay.agent.lapArch.position.z < 300) {
			if (GamePlay.agent.lapArch.position.z > 0 && whetherOnBorder ()) {
				// Near the lap end the checkpoint sits behind the arch by the remaining distance:
				// with lapLength 1000, currDistance 850 and arch z 200, z becomes 50.
				if ((GamePlay.agent.lapLength - currDistance) < 300)
					transform.position = new Vector3 (transform.position.x, transform.position.y, GamePlay.agent.lapArch.position.z -
						(GamePlay.agent.lapLength - currDistance));
				// This holds when currDistance is under 300, placing the checkpoint past the arch:
				// with currDistance 100 and arch z 200, z becomes 300.
				if ((GamePlay.agent.lapLength - currDistance) > (GamePlay.agent.lapLength - 300))
					transform.position = new Vector3 (transform.position.x, transform.position.y, GamePlay.agent.lapArch.position.z +
						(currDistance));

			} else
				transform.position = new Vector3 (transform.position.x, transform.position.y, currDistance - GamePlay.player.currDistance);
		} else
			transform.position = new Vector3 (transform.position.x, transform.position.y, currDistance - GamePlay.player.currDistance);

		// Once the checkpoint is 200 units behind, its children and box colliders are re-enabled
		// and the board turns red for the next pass.
		if (transform.position.z < -200) {
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild (i).gameObject.SetActive (true);
				if (transform.GetChild (i).GetComponent<BoxCollider> () != null) {
					transform.GetChild (i).GetComponent<BoxCollider> ().enabled = true;
					checkpointBoard.material.color = Color.red;
				}
			}
		}

	}
		
	private bool whetherOnBorder () {
		float toLapEnd = GamePlay.agent.lapLength - currDistance;
		if (toLapEnd > (GamePlay.agent.lapLength - 300) || toLapEnd < 300) {
			return true; 
		}
		return false;
	}
}
