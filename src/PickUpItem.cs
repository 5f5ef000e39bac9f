/*
 * Places a pickup group along the track with the same z rule as the opponents: its own distance
 * minus the player's, with lap-arch handling near the lap ends. At start, type 3 removes leading
 * Fuel children and type 4 removes leading Fuel or Nitro children. Once the group falls more than
 * 200 behind, every child is reactivated.
 */
using UnityEngine;

public class PickUpItem : Vehicle {

	public override void OnStart(){
		if (GamePlay.agent.gameType==3){
	        // Unity defers Destroy to the end of the frame, so childCount and indexes do not shift
	        // here. The break ends the loop at the first child without a matching tag, so only a
	        // leading run of tagged children is removed.
	        for (int i=0; i<transform.childCount; i++){
				
				if (transform.GetChild(i).tag=="Fuel"){
					
					transform.GetChild(i).gameObject.SetActive(false);
					Destroy(transform.GetChild(i).gameObject);
				}else{
					break;
				}
			}
		}
		if (GamePlay.agent.gameType==4){
	        for (int i=0; i<transform.childCount; i++){
				if (transform.GetChild(i).tag=="Fuel" || transform.GetChild(i).tag=="Nitro"){
					transform.GetChild(i).gameObject.SetActive(false);
					Destroy(transform.GetChild(i).gameObject);
				}else{
					break;
				}
			}
		}
	}

	public override void OnUpdate() {
		
		if(GamePlay.agent.lapArch.position.z<300){
			if(GamePlay.agent.lapArch.position.z>0 && whetherOnBorder()){
				float toLapEnd=(GamePlay.agent.lapLength-currDistance);
				if(toLapEnd<300){
					transform.position =new Vector3(transform.position.x,transform.position.y,GamePlay.agent.lapArch.position.z-(GamePlay.agent.lapLength-currDistance));
					} 
				if(toLapEnd>GamePlay.agent.lapLength-300){
					transform.position =new Vector3(transform.position.x,transform.position.y,GamePlay.agent.lapArch.position.z+currDistance);
					}
				
				}else{
				transform.position =new Vector3(transform.position.x,transform.position.y,currDistance-GamePlay.player.currDistance);
				}
			
			}else{
			transform.position =new Vector3(transform.position.x,transform.position.y,currDistance-GamePlay.player.currDistance);
		}
		
		// Every frame the group stays past 200 behind, each child and its box collider is
		// re-enabled.
		if (transform.position.z <-200){
			for (int i=0; i<transform.childCount; i++){
				
				transform.GetChild(i).gameObject.SetActive(true);
				if (transform.GetChild(i).GetComponent<BoxCollider>()!=null){
					transform.GetChild(i).GetComponent<BoxCollider>().enabled =true;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Same test as Opponent.whetherOnBorder: true within 300 of either end of the lap.
	/// </summary>
	private bool whetherOnBorder(){
		if (GamePlay.agent.lapLength-currDistance>GamePlay.agent.lapLength-300 || GamePlay.agent.lapLength-currDistance<300){
			return true;
		}
		return false;
	}
}
