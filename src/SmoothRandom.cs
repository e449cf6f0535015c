/*
 * Gives smoothly drifting pseudo-random values driven by Time.time, all taken from one shared
 * FractalNoise. GetVector3 samples three different second arguments so the axes vary
 * independently, and Get(float) scales its offset down by another factor of 0.01 so it changes
 * more slowly.
 */
using UnityEngine;

public class SmoothRandom {
    static private FractalNoise s_Noise;

    static public Vector3 GetVector3(float speed)
    {
        float offset = Time.time * 0.01f * speed;

        return new Vector3(
            Get().HybridMultifractal(offset, 15.73f, 0.58f),
            Get().HybridMultifractal(offset, 63.94f, 0.58f),
            Get().HybridMultifractal(offset, 0.2f, 0.58f));
    }

    static public float Get(float speed)
    {

        float offset = Time.time * 0.01f * speed;

        return Get().HybridMultifractal(offset * 0.01f, 15.7f, 0.65f);
    }

    /// <summary>
    /// Creates the noise on first use and then returns the same instance on every later call.
    /// </summary>
    static private FractalNoise Get()
    {
        if (s_Noise == null)
        {
            s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);
        }

        return s_Noise;
    }
}
