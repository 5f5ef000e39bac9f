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
				// If health and actualHealth are both integers this division gives only 0 or 1.
				float mainNum = GamePlay.agent.health/ GamePlay.agent.actualHealth;
				img.fillAmount = mainNum;
		}
}
