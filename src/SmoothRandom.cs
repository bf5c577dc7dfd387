/*
 * Produces smoothly varying values from a single, lazily created FractalNoise, sampled along game
 * time scaled by 0.01 times speed. GetVector3 gives each axis a different second argument;
 * Get(speed) adds a further 0.01 factor.
 */
using UnityEngine;

public class SmoothRandom {
    
    private static FractalNoise s_Noise;
   
    public static Vector3 GetVector3(float speed){
        return new Vector3(Get().HybridMultifractal((Time.time * 0.01f)*speed, 15.73f, 0.58f),
        Get().HybridMultifractal((Time.time * 0.01f) * speed, 63.94f, 0.58f),
        Get().HybridMultifractal((Time.time * 0.01f) * speed, .2f, 0.58f));
    }
   
    public static float Get(float speed){
        return Get().HybridMultifractal((Time.time * 0.01f) * speed * 0.01f, 15.7f, 0.65f);
    }
   
    private static FractalNoise Get(){
        if(s_Noise == null)
            s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);
       
        return s_Noise;
    }
   
}
