/*
 * Fills an image each frame by the ratio of current to full health; the bar is hidden in game
 * types 3 and 4.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {
	private UnityEngine.UI.Image img;
	// Use this for initialization
	void Start () {
					if (GamePlay.agent.gameType == 3 || GamePlay.agent.gameType == 4) {
						transform.parent.gameObject.SetActive(false);		
					}
			img = transform.GetComponent<UnityEngine.UI.Image>();
	}

		void Update(){
				img.fillAmount = GamePlay.agent.health/ GamePlay.agent.actualHealth;
		}
}
