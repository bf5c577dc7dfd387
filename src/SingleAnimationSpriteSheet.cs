/*
 * Registers one animation, in slot 0, from the inspector's frame range, flip and type, after the
 * base Awake has run.
 */
using UnityEngine;


public class SingleAnimationSpriteSheet : AnimatedSpriteSheet {
    
    public int startFrame;
    public int endFrame;
    public bool flip;
    public AnimType type;

    public override void Awake () {
        base.Awake();
        DefineAnimation (0, this.startFrame, this.endFrame, 0, this.flip, this.type);
    }
    
}
