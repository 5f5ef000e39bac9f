/*
 * Leans the model left or right by scrubbing two additive animation clips with the agent's
 * smoothed steering. Start configures both clips once, and Update then sets their playback
 * position each frame instead of letting them play.
 */
using UnityEngine;

public class AnimationPlaying : MonoBehaviour {
	AnimationState leanLeft;
	AnimationState leanRight;


	float inputSteer;

	public float inputHorizontal;

	bool gameStarted;
	bool gameEnd;
	bool playerDone;




	void Start () {
		leanLeft = GetComponent<Animation>()["LEFT"];
		leanRight = GetComponent<Animation>()["RIGHT"];
		leanLeft.layer = 10;
		leanRight.layer = 10;
		leanLeft.blendMode = AnimationBlendMode.Additive;
		leanRight.blendMode = AnimationBlendMode.Additive;
		leanLeft.wrapMode = WrapMode.ClampForever;
		leanRight.wrapMode = WrapMode.ClampForever;
		leanRight.enabled = true;
		leanLeft.enabled = true;
		leanRight.weight = 1;
		leanLeft.weight = 1;


	}

	void Update () {
		// The input is doubled, so half a steer already reaches full lean after clamping: an input
		// of 0.5 gives a target of 1.
		inputSteer = Mathf.Lerp (inputSteer, GamePlay.agent.inputHorizontal * 2, 10 * Time.deltaTime);
		if(inputSteer>1)
			inputSteer = 1;
		if(inputSteer < -1)
			inputSteer = -1;
		// The left clip gets the negated value, so the two clips move in opposite directions for
		// the same input.
		leanLeft.normalizedTime = -inputSteer;
		leanRight.normalizedTime = inputSteer;
	}

}
