/*
 * Plays frame ranges of an inherited sprite sheet, where each animation id indexes five parallel
 * arrays holding its start frame, end frame, rate, flip and playback type. Awake sets up id 0 over
 * all frames, DefineAnimation adds or overwrites ids, and PlayAnimation switches the current one.
 * LateUpdate then turns the elapsed time or the stored percent into a frame for SetFrame.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimatedSpriteSheet : SpriteSheet {

	//Animations are defined in atlases starting at frame 0, but inherited animations may be animated by other frames
	//This offsets the definition to make this possible
	//Animations with the lowest position in the atlas will be defined last, and therefore will have precedence
	public enum AnimType {
		Looping,
		Oneshot,
		Percentile //Plays the animation back based on the percent of some event (ex: % farther into a call)
	}
	int[] startFrames, endFrames;
	float[] frameRates;
	bool[] flippeds;
	AnimType[] types;
	int currentAnimation;
	float animationStartTime;
	float percent;

	public override void Awake() {
		base.Awake();

		//Animation 0 is always the default animation over all frames at the default frame rate
		startFrames = new int[1];
		endFrames = new int[1];
		frameRates = new float[1];
		flippeds = new bool[1];
		types = new AnimType[1];
		startFrames[0] = 0;
		endFrames[0] = frames - 1;
		frameRates[0] = defaultFrameRate;
		flippeds[0] = false;
		types[0] = AnimType.Looping;
	}

	public virtual void LateUpdate() {
		//Here, we pick out the correct frame (based on the animation) and pass that, along with the flipped bool, to setFrame
		if (types[currentAnimation] == AnimType.Looping) {
			//Which frame are we currently animating?
			int numFrames = endFrames[currentAnimation] + 1 - startFrames[currentAnimation];
			// Looping wraps elapsed frames into the range; start 4, end 7, 10 fps and 0.55 s
			// elapsed give 5, then 5 % 4 = 1, so frame 5 shows.
			int currFrame = (int) ((Time.time - animationStartTime) * frameRates[currentAnimation]);
			currFrame %= numFrames;
			SetFrame(startFrames[currentAnimation] + currFrame, flippeds[currentAnimation]);
		} else if (types[currentAnimation] == AnimType.Oneshot) {
			//Which frame we currently animating?
			int numFrames = endFrames[currentAnimation] + 1 - startFrames[currentAnimation];
			int currFrame = (int) ((Time.time - animationStartTime) * frameRates[currentAnimation]);
			// Oneshot holds the last frame; the same range after 1 s gives 10, which is clamped to
			// 3, so frame 7 shows.
			currFrame = Mathf.Min(currFrame, numFrames - 1);
			SetFrame(startFrames[currentAnimation] + currFrame, flippeds[currentAnimation]);
		} else if (types[currentAnimation] == AnimType.Percentile) {
			//Which frame we currently animating?
			int numFrames = endFrames[currentAnimation] + 1 - startFrames[currentAnimation];
			int currFrame = (int) (percent * numFrames);
			// Percent 1 would give numFrames, one past the range, so it is clamped; with 4 frames,
			// percent 0.5 shows start + 2.
			currFrame = Mathf.Min(currFrame, numFrames - 1);
			SetFrame(startFrames[currentAnimation] + currFrame, flippeds[currentAnimation]);
		}
	}

	public void DefineAnimation(int id, int startFrame, int endFrame, float frameRate, bool flipped, AnimType type) {
		//Make sure we're big enough
		if (startFrames.Length - 1 < id) {
			int[] newStartFrames = new int[id + 1];
			startFrames.CopyTo(newStartFrames, 0);
			startFrames = newStartFrames;
			int[] newEndFrames = new int[id + 1];
			endFrames.CopyTo(newEndFrames, 0);
			endFrames = newEndFrames;
			float[] newFrameRates = new float[id + 1];
			frameRates.CopyTo(newFrameRates, 0);
			frameRates = newFrameRates;
			bool[] newFlippeds = new bool[id + 1];
			flippeds.CopyTo(newFlippeds, 0);
			flippeds = newFlippeds;
			AnimType[] newTypes = new AnimType[id + 1];
			types.CopyTo(newTypes, 0);
			types = newTypes;
		}

		//Set the vlaues
		startFrames[id] = startFrame;
		endFrames[id] = endFrame;
		frameRates[id] = frameRate == 0 ? defaultFrameRate : frameRate;
		flippeds[id] = flipped;
		types[id] = type;
	}

	public void PlayAnimation(int anim) {
		// Requesting the animation already playing keeps its start time, so a Oneshot cannot be
		// restarted this way.
		if (anim != currentAnimation) {
			animationStartTime = Time.time;
			currentAnimation = anim;
		}
	}

	public void SetPercentile(float percent) {
		this.percent = percent;
	}
}
