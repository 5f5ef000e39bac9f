/*
 * Resolves contacts between this trigger and opponents. In game type 4, while the player is not
 * knocked out, each contact takes 100 health from the opponent and spawns a dash effect on the
 * player. When health reaches zero, the opponent is wrecked, scored or flagged as wrong, and
 * rolled away.
 */
using UnityEngine;

public class Blades : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	private void OnTriggerEnter (Collider other)
	{
		Opponent opp = other.transform.GetComponent<Opponent> ();
		// Once the race status is 2 or the win flag is set, nothing happens, not even the sound.
		if (GamePlay.agent.raceStatus == 2 || GamePlay.agent.winFlag == 1)
			return;
		if (opp != null) {
			if (GamePlay.agent.gameType == 4 && GamePlay.player.isKnockedOut == 0) {
				opp.health -= 100;
				// The effect sits on the player's collider edge facing the opponent, half the
				// collider width from its centre, at height 1, and is parented so it follows the
				// player.
				if (GamePlay.player.transform.position.x < opp.transform.position.x) {
					Transform dashFX = Instantiate (GamePlay.player.dashEffectPrefab, new Vector3 (GamePlay.player.transform.position.x + 
					GamePlay.player.transform.GetComponent<Collider> ().bounds.size.x / 2, 1, 
						GamePlay.player.transform.position.z), Quaternion.identity);
					dashFX.parent = GamePlay.player.transform;
				} else {
					Transform dashFX = Instantiate (GamePlay.player.dashEffectPrefab, new Vector3 (GamePlay.player.transform.position.x - 
						GamePlay.player.transform.GetComponent<Collider> ().bounds.size.x / 2, 1,
						GamePlay.player.transform.position.z), Quaternion.identity);
					dashFX.parent = GamePlay.player.transform;
				}

				if (opp.health <= 0) {
					opp.health = 0;
					opp.damageCar ();
					// Only an opponent whose texture number equals the target colour counts toward
					// totalDestroyed. Any other opponent is still wrecked but shows the
					// wrong-smash popup.
					if (other.transform.GetComponent<OppTextureManager> ().number == GamePlay.agent.targetColor) {
						GamePlay.agent.totalDestroyed++;
						StartCoroutine (GamePlay.agent.showSmashedPopUp ());
					} else {
						StartCoroutine (GamePlay.agent.showWrongSmashedPopUp ());
					}
					// The wreck rolls away from the player, rightward when the player is to its
					// left.
					if (GamePlay.player.transform.position.x < opp.transform.position.x) {
						RollOn roll = other.transform.GetComponent<RollOn>();
						roll.rollRight();
					} else {
						RollOn roll = other.transform.GetComponent<RollOn>();
						roll.rollLeft();
					}
				}

			}
			// The hit sound plays for every opponent contact that gets past the early return, in
			// any game type.
			if (SoundBase.Instance != null) {
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.playerHitsOpponent);
			}

		}
	}
}
