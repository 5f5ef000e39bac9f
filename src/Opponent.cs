/*
 * Runs one AI opponent car each frame. It sets its z from its own distance minus the player's,
 * with special placement near the lap arch, and moves its forward speed toward a cap that depends
 * on how far it is from the player. It also steers sideways toward targetX, which is chosen by
 * timers or by raycasts against other opponents. Game type 3 adds a health bar, pointer scaling
 * and recycling of type-1 cars ahead of the player, while game type 4 recycles type-0 cars with a
 * fresh texture. Checkpoints lead to knockout of the last-ranked car, which manageSpeed handles.
 */
using UnityEngine;

public class Opponent : Vehicle {
	/// <summary>
	/// Frame counter shared by manageTimer and manageFastTimer.
	/// </summary>
	int timerDelay;
	float respectiveDistance=0;
	
	public Transform body;
	public Transform center;
	public Transform shadow;
	
	
	public Transform dashEffectPrefab;
	/// <summary>
	/// A value of 0 means no sideways move is pending; the timers pick a new target only when it is
	/// 0, and reaching the target resets it to 0.
	/// </summary>
	public float targetX;
	public float distanceFromPlayer;
	public float health;// Only in case of Health Type
	public Transform pointer;// Only in case of Health Type
	public Transform healthBar;// Only in case of Health Type

	[HideInInspector]
	public int type;	// 0 health, 1 target
	public Transform crashEffect;
	
	public Material blackMaterial;
	public Material actualMaterial;
	
	int verFlag;
	int rollFlag;//only in case of sc type
	/// <summary>
	/// Base pointer scale cached in OnStart; manageHPType multiplies it by a distance factor each
	/// frame.
	/// </summary>
	Vector3 pointerScale;
	public override void OnStart(){
		// The pointer is kept only in types 3 and 4 and the health bar only in type 3. A type-4
		// car needs a RollOn component, because OnUpdate reads rollOn.rollFlag in that type.
		health =100;
		pointerScale =pointer.localScale;
		if (GamePlay.agent.gameType!=3){
			healthBar.parent.gameObject.SetActive(false);
			if (GamePlay.agent.gameType!=4){
				pointer.gameObject.SetActive(false);
			}
		}
		if (transform.GetComponent<RollOn>()!=null){
			rollOn=transform.GetComponent<RollOn>();
		}
	}
	
	Transform smokeEffect;
	
	RollOn rollOn;
	public override void OnUpdate() {
		// While paused, nothing moves, including the z placement.
		if(GamePlay.agent.isPaused==1){
			return;
		}
		if (GamePlay.agent.gameType==4){
			if(rollOn.rollFlag){
				return;
			}
		}
		
		// Only a car on the ground (y exactly 0) is nudged 0.05 per frame back inside minX..maxX;
		// the same step also shifts z by its speed relative to the player.
		if (transform.position.y==0){
			if (transform.position.x>GamePlay.agent.maxX){
				transform.position =new Vector3(transform.position.x-0.05f,transform.position.y,transform.position.z+speed.z-GamePlay.player.speed.z);
			}
			if (transform.position.x<GamePlay.agent.minX){
				transform.position =new Vector3(transform.position.x+0.05f,transform.position.y,transform.position.z+speed.z-GamePlay.player.speed.z);
			}
		}
		
		// While the lap arch is less than 300 ahead and the car is within 300 of either end of its
		// lap, z is set relative to the arch so the car lines up with it; otherwise z is its own
		// currDistance minus the player's.
		if(GamePlay.agent.lapArch.position.z<300){
			if(GamePlay.agent.lapArch.position.z>0 && whetherOnBorder()){
				float toLapEnd=(GamePlay.agent.lapLength-currDistance);
				// Example: lapLength 5000, currDistance 4900 gives toLapEnd 100, so the car sits 100
				// behind the arch.
				if(toLapEnd<300){
					transform.position =new Vector3(transform.position.x,transform.position.y,GamePlay.agent.lapArch.position.z-(GamePlay.agent.lapLength-currDistance));
					} 
				// toLapEnd above lapLength-300 means currDistance is under 300, so the car has
				// just begun a lap; with currDistance 50 it sits 50 past the arch.
				if(toLapEnd>GamePlay.agent.lapLength-300){
					transform.position =new Vector3(transform.position.x,transform.position.y,GamePlay.agent.lapArch.position.z+currDistance);
					}
				
				}else{
				// Example: currDistance 1200 and the player's 1000 give z 200, which is 200 ahead
				// of the player.
				transform.position =new Vector3(transform.position.x,transform.position.y,currDistance-GamePlay.player.currDistance);
				}
			
			}else{
			transform.position =new Vector3(transform.position.x,transform.position.y,currDistance-GamePlay.player.currDistance);
		}

		
		if (GamePlay.agent.raceStatus != 0) {
			
			manageSpeed ();
			if (GamePlay.agent.gameType==1 || GamePlay.agent.gameType==2){
				manageTimer();
			}
			
			// The car steps by speed.x each frame until it passes targetX, then both reset to 0,
			// so it can overshoot by less than one step.
			if (speed.x >0f){
				if (transform.position.x<targetX){
					transform.position=new Vector3(transform.position.x+speed.x,transform.position.y,transform.position.z);
					if (transform.position.x>targetX){
						targetX=0;
						speed.x=0f;
					}
				}
			}
			
			if (speed.x<0f){
				if (transform.position.x>targetX){
					transform.position=new Vector3(transform.position.x+speed.x,transform.position.y,transform.position.z);
					if (transform.position.x<targetX){
						targetX=0;
						speed.x=0f;
					}
				}
			}
			
		}
		
		if (GamePlay.agent.gameType==3){
			manageHPType();
			manageFastTimer();
		}
		if (GamePlay.agent.gameType==4){
			manageSCType();
			manageFastTimer();
		}
	}
	
	/// <summary>
	/// Casts three 30-unit forward rays, one from the centre and one from just inside each side
	/// edge, all 1 unit up. The || stops at the first hit, so hit holds that ray's result. When the
	/// hit is another opponent, this car steers to a point 3 units beyond that car's x, on its own
	/// side. At equal x neither branch runs.
	/// </summary>
	void manageTrafficCollision(){
		RaycastHit hit;
		Vector3 fwd = transform.TransformDirection (Vector3.forward);
		Vector3 pos = transform.position;
		Vector3 origin = new Vector3(pos.x,pos.y+1,pos.z) ;
		Vector3 rightOrigin = new Vector3(pos.x+transform.GetComponent<Collider>().bounds.size.x/2-0.05f,pos.y+1,pos.z) ;
        Vector3 leftOrigin = new Vector3(pos.x-transform.GetComponent<Collider>().bounds.size.x/2+0.05f,pos.y+1,pos.z) ;
		float dist =30;
		if (Physics.Raycast (origin, fwd, out hit, dist)||Physics.Raycast (rightOrigin, fwd, out hit, dist)||Physics.Raycast (leftOrigin, fwd, out hit, dist)) {
			
			Opponent blocker= hit.transform.GetComponent<Opponent>();
			if (blocker!=null){
				if (transform.position.x<blocker.transform.position.x){
					targetX=blocker.transform.position.x-3;
					speed.x=-0.1f;
				}
				if (transform.position.x>blocker.transform.position.x){
					targetX=blocker.transform.position.x+3;
					speed.x=0.1f;
				}
			}
		} 
	}
	
	/// <summary>
	/// Marks the car as wrecked: it gets parented smoke, a black material and a disabled collider,
	/// so it raises no more triggers. The pointer is hidden and the rank dot goes black at half
	/// size. manageSCType undoes this when it recycles the car.
	/// </summary>
	public void damageCar(){
		smokeEffect =Instantiate (crashEffect,new Vector3(transform.position.x,1,transform.position.z+1),Quaternion.identity);
		healthBar.parent.gameObject.SetActive(false);
		smokeEffect.parent =transform;
		body.GetComponent<MeshRenderer>().material =blackMaterial;
		transform.GetComponent<BoxCollider>().enabled=false;
		
		pointer.gameObject.SetActive(false);
		rankDot.color=Color.black;
		rankDot.transform.localScale=new Vector3(0.5f,0.5f,0.5f);
		if(GamePlay.agent.gameType==4){
			OppTextureManager.targetOppOnScreen--;
			
		}
		
		
	}

	/// <summary>
	/// Each call starts a 0.5 s iTween move and names itself as the oncomplete callback, which
	/// chains four hops. Each hop is 1 along x and 3 along z, with y changing by +2, +0.5, -0.5 and
	/// -2, so the net height change is zero; the chain stops when rollFlag reaches 5.
	/// </summary>
	void rollInAir(){
		if (rollFlag==5){
			return;
		}
		Vector3 newPos=Vector3.zero;
		if (rollFlag==1){
			newPos=transform.position+new Vector3(1,2,3);
		}
		if (rollFlag==2){
			newPos=transform.position+new Vector3(1,0.5f,3);
		}
		if (rollFlag==3){
			newPos=transform.position+new Vector3(1,-0.5f,3);
		}
		if (rollFlag==4){
			newPos=transform.position+new Vector3(1,-2,3);
		}
		iTween.MoveTo(gameObject,iTween.Hash ("position", newPos, "time", 0.5f, "easetype",iTween.EaseType.linear , "oncomplete", "rollInAir", "oncompletetarget", gameObject));
		rollFlag++;
	}


	void manageHPType(){
		
		if (GamePlay.agent.raceStatus != 0) {
			// The bar's x scale is health/100, so health 40 gives 0.4.
			healthBar.localScale=new Vector3(1*health/100,healthBar.localScale.y,healthBar.localScale.z);
		}
		
		// At zero health the car brakes ten times faster than it accelerates, clamped at 0, and
		// manageSpeed stops accelerating it.
		if (health<=0){
			if (speed.z >0f){
					speed.z -=acceleration*10;//acceleration in map -1 is set according to the map. We used the same rule to 
					//calculate the deceleration in with health
					
					if (speed.z <0){
					speed.z =0;
					}
			}
		}

		if (type==1){
			// A target car more than 15 behind, and away from the lap ends, is moved back ahead of
			// the player. It gets a random x and the player's lap, then sits 600 to 1399 ahead,
			// because the int Random.Range(0,800) returns 0..799.
			if (transform.position.z <-15 && !whetherOnBorder()){
			transform.position =new Vector3(Random.Range(GamePlay.agent.minX,GamePlay.agent.maxX),transform.position.y,transform.position.z);
			lap=GamePlay.player.lap;
			float rand =600+Random.Range(0,800);
			currDistance =GamePlay.player.currDistance+rand;
			distance=GamePlay.player.distance+rand;	
			}
		}
		float dist =transform.position.z-GamePlay.agent.transform.position.z;
		// The pointer grows with distance from the GamePlay object: |dist|/70, clamped to 1..4, so
		// dist 210 gives 3. It also spins 3 degrees per frame.
		float scaleFactor= dist/70;
		if (scaleFactor<0){
			scaleFactor=-scaleFactor;
		}
		if (scaleFactor<1){
			scaleFactor=1;
		}
		if (scaleFactor>4){
			scaleFactor=4;
		}
		pointer.localScale =pointerScale*scaleFactor;
		pointer.Rotate(0,3,0);
		
		if(type!=1){
			manageTrafficCollision();
		}
	}
	
	

	void manageSCType(){
		if (type==0){
			// Recycles a type-0 car more than 50 behind to a point 400 to 1199 ahead. Its
			// rotation, material, collider, visibility and smoke are reset, and it gets a new
			// texture roll, which may make it a target again.
			if (transform.position.z <-50 && !whetherOnBorder()){
			transform.position =new Vector3(Random.Range(GamePlay.agent.minX,GamePlay.agent.maxX),0,transform.position.z);
			lap=GamePlay.player.lap;
			float rand =400+Random.Range(0,800);
			currDistance =GamePlay.player.currDistance+rand;
			distance=GamePlay.player.distance+rand;	
			center.eulerAngles=Vector3.zero;
			body.GetComponent<MeshRenderer>().material =actualMaterial;
			transform.GetComponent<OppTextureManager>().setRandomTexture();
			transform.GetComponent<BoxCollider>().enabled=true;
			
			showVehicle();
			
			if (smokeEffect!=null){
				Destroy (smokeEffect.gameObject);
			}
			}
		}
	}
	
	/// <summary>
	/// Hides only the visible parts and smoke; the collider and movement are left untouched.
	/// </summary>
	public void hideVehicle(){
		center.gameObject.SetActive(false);
		shadow.gameObject.SetActive(false);
		if (smokeEffect!=null){
				Destroy (smokeEffect.gameObject);
			}
		
	}
	
	public void showVehicle(){
		center.gameObject.SetActive(true);
		shadow.gameObject.SetActive(true);
	}
	


	private bool whetherOnBorder(){
		// lapLength-currDistance > lapLength-300 means currDistance < 300. With lapLength 5000,
		// currDistance 200 or 4800 returns true and 2500 returns false.
		if (GamePlay.agent.lapLength-currDistance>GamePlay.agent.lapLength-300 || GamePlay.agent.lapLength-currDistance<300){
			return true;
		}
		return false;
	}


	void manageSpeed(){
		// This value is positive when the player has travelled more than 20 units farther than
		// this car.
		distanceFromPlayer =GamePlay.player.distance+20-distance;
		float maxOppSpeed =maxSpeed;
		if (GamePlay.agent.gameType==1 || GamePlay.agent.gameType==2){
			if (distanceFromPlayer <0){
				// Example: maxSpeed 2 and distanceFromPlayer 220 give a cap of 2 + 2*2.2*0.05 =
				// 2.22. A car that lags speeds up and a car that leads slows down. Type 3 uses
				// twice the rate and also nudges z 0.1 per frame.
				maxOppSpeed =maxSpeed-maxSpeed*(-distanceFromPlayer/100)*0.05f;//-0.05= which scale of speed needs to be changed when we cross one meter
			}
			if (distanceFromPlayer >0){
				maxOppSpeed =maxSpeed+maxSpeed*(distanceFromPlayer/100)*0.05f;
			}
		}else if (GamePlay.agent.gameType==3){
			if (distanceFromPlayer <0){
				
				
				
				maxOppSpeed =maxSpeed-maxSpeed*(-distanceFromPlayer/100)*0.1f;
				transform.position=new Vector3(transform.position.x,transform.position.y,transform.position.z-0.1f);
				
			}
			if (distanceFromPlayer >0){
				
				
				maxOppSpeed =maxSpeed+maxSpeed*(distanceFromPlayer/100)*0.1f;
				transform.position=new Vector3(transform.position.x,transform.position.y,transform.position.z+0.1f);
				
				
			}
		}
		// The cap never falls below half of maxSpeed, and it has no upper bound.
		if(maxOppSpeed<(maxSpeed*0.5f)){
			maxOppSpeed =maxSpeed*0.5f;
		}
		
		if (isKnockedOut==1){
			maxOppSpeed =0;
		}
		
		
		// Below 30% of the cap the car accelerates three times faster. Above the cap it brakes at
		// three times the rate, and both paths clamp to the cap.
		if (speed.z <maxOppSpeed && health>0){
			if (speed.z <maxOppSpeed*0.3f){
				speed.z +=acceleration*3;
			}else{
				speed.z +=acceleration;
			}
			if (speed.z >maxOppSpeed){
			speed.z =maxOppSpeed;
			}
		}
		if (speed.z >maxOppSpeed){
			speed.z -=acceleration*3;
			if (speed.z <maxOppSpeed){
			speed.z =maxOppSpeed;
			}
		}

		if (GamePlay.agent.gameType==4){
				// Once winFlag is set in type 4, cars ahead of the player are held at the player's
				// maxSpeed.
				if (GamePlay.agent.winFlag==1){
					if(transform.position.z >GamePlay.player.transform.position.z){
						speed.z=GamePlay.player.maxSpeed;		
					}
				}
			}
		
		if (GamePlay.agent.knockOutFlag==1){
			// The opponent whose rank equals totalOpponents+1 is knocked out. Clearing
			// knockOutFlag means only one car is removed per flag, even though every opponent runs
			// this check.
			if (rank ==GamePlay.agent.totalOpponents+1){
				UIFade fade =rankDot.gameObject.AddComponent<UIFade>();
				fade.shouldScale=true;
				isKnockedOut =1;
				transform.parent=null;
				GamePlay.agent.totalOpponents--;
				GamePlay.agent.knockOutFlag =0;
				GamePlay.agent.popUpKOLabel();
			}
		}
	}
	
	void manageTimer(){
		timerDelay ++;
		// Fires on every 201st call; fastTimerFunction fires on every 151st.
		if (timerDelay >200){
			timerDelay=0;
			timerFunction ();
		}
	}
	
	void timerFunction(){
		if (transform.position.z >5){
			// This applies only to a car 5 to 85 ahead with distance over 100 and no pending move.
			// It drifts toward the centre side at 0.01 to 0.03 per frame, and a car at x exactly 0
			// never moves.
			if (transform.position.z <85 &&distance >100 && targetX==0){
				if (transform.position.x >0){
				targetX=Random.Range(GamePlay.agent.minX,transform.position.x);
				speed.x =Random.Range(-0.01f,-0.03f);
				}
				if (transform.position.x <0){
				targetX=Random.Range(transform.position.x,GamePlay.agent.maxX);
				speed.x =Random.Range(0.01f,0.03f);
				}
			}
		}
	}
	
	
	void manageFastTimer(){
		timerDelay ++;
		if (timerDelay >150){
			timerDelay=0;
			fastTimerFunction ();
		}
	}
	
	void fastTimerFunction(){
		if (transform.position.z >-500){		
			// This is a wider z window than timerFunction's and a faster drift of 0.05 to 0.08,
			// and x of 0 counts as the right side here.
			if (transform.position.z <150 &&distance >100 && targetX==0){
				if (transform.position.x >=0){
				targetX=Random.Range(GamePlay.agent.minX,transform.position.x);
				speed.x =Random.Range(-0.08f,-0.05f);
				}
				if (transform.position.x <0){
				targetX=Random.Range(transform.position.x,GamePlay.agent.maxX);
				speed.x =Random.Range(0.05f,0.08f);
				}
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		
		Opponent otherOpp =other.transform.GetComponent<Opponent>();
		
		if (otherOpp!=null){
			// Only the rear car of the pair reacts. It spawns a dash effect at its front edge and
			// drops to 60% of the other car's speed, or 80% in type 3.
			if (transform.position.z<otherOpp.transform.position.z){
				Transform dashEffect=Instantiate (dashEffectPrefab, new Vector3(transform.position.x,1,transform.position.z+transform.GetComponent<Collider>().bounds.size.z/2),Quaternion.identity);
				dashEffect.parent =transform;
				if (GamePlay.agent.gameType==1 || GamePlay.agent.gameType==2 || GamePlay.agent.gameType==4){
				speed.z =otherOpp.speed.z *0.6f;
				
				}
				if (GamePlay.agent.gameType==3){
				speed.z =otherOpp.speed.z *0.8f;
				}
				}
		}
		
		if (other.tag =="Checkpoint"){
			// A checkpoint ahead of the player fires once: its collider is disabled, its first
			// child turns green and the last car is knocked out.
			if (other.transform.position.z >0){
				other.transform.GetComponent<BoxCollider>().enabled =false;
				MeshRenderer tempMesh =other.transform.GetChild(0).GetComponent<MeshRenderer>();
				tempMesh.material.color =Color.green;
				GamePlay.agent.knockOutLastOne();
			}
		}
	}
}
