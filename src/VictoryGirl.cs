/*
 * Defines two one-shot sprite animations on its model; HomeBase later plays animation 1 and swaps
 * in secondModelReference.
 */
using UnityEngine;

public class VictoryGirl : ModelBehavior {
	
	public GameObject secondModelReference;
	
	// Use this for initialization
	public override void Start () {
		base.Start();
		AnimatedSpriteSheet ass = model.GetComponent<AnimatedSpriteSheet>();
		ass.DefineAnimation(0, 0, 0, 5, false, AnimatedSpriteSheet.AnimType.Oneshot);
		ass.DefineAnimation(1, 1, 7, 10, false, AnimatedSpriteSheet.AnimType.Oneshot);
	}
}
