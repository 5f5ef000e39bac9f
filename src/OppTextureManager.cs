/*
 * Sets an opponent's body texture once at start. In most game types it makes a random pick that
 * leans toward the map's smash color; otherwise it takes the next texture from a shared static
 * counter. In game type 4 a car whose pick matches the smash color is named "Target" and shows its
 * pointer, and the others are named "danger".
 */
using UnityEngine;

public class OppTextureManager : MonoBehaviour {
public int number;
public MeshRenderer body;
public Texture[] textures;
public static int textureNumber=0;
Opponent opp;
public static int targetOppOnScreen;
	// Use this for initialization
	void Start () {
		opp =GetComponent<Opponent>();
		if (GamePlay.agent.gameType==1 || GamePlay.agent.gameType==2 || (GamePlay.agent.gameType==3 && opp.type==1) || GamePlay.agent.gameType==4){
			setRandomTexture();
		}else{
		// The static counter is shared by every instance and post-incremented, so each such
		// opponent takes the next texture in the array.
		body.material.mainTexture =textures[textureNumber++];
		}
		print ("samshccc"+MapManager.agent.smashColor);
	}

	
	public void setRandomTexture(){
		// Below three counted targets, or on a roll of 0 to 4 out of 0 to 9, the smash color is
		// forced. number is 1-based: Random.Range(0,Length)+1 gives 1..Length, so
		// textures[number-1] stays in range.
		if (Random.Range(0,10)<5 || OppTextureManager.targetOppOnScreen <3){
			OppTextureManager.targetOppOnScreen++;
			number =MapManager.agent.smashColor;

		}else{
			number =Random.Range(0,textures.Length)+1;
		}
		body.material.mainTexture =textures[number-1];
		
		if (GamePlay.agent.gameType==4){
			if (number ==MapManager.agent.smashColor){
				opp.pointer.gameObject.SetActive(true);
				print (number);
				opp.gameObject.name ="Target";
				print ("************Active");
			}else{
				opp.gameObject.name ="danger";
				opp.pointer.gameObject.SetActive(false);
			}
		}
	}
}
