// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): camera
// components that hold the settings the scripts set. They draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Antialiasing : MonoBehaviour { }

    public class Bloom : MonoBehaviour
    {
        /// <summary>
        /// These start at zero in this stub, while the Standard Assets Bloom gives them nonzero
        /// defaults, 0.5 for bloomIntensity and bloomThreshold among them.
        /// </summary>
        public float bloomIntensity;
        public float bloomThreshold;
        public int bloomBlurIterations;
        public float sepBlurSpread;
    }

    public class Blur : MonoBehaviour
    {
        /// <summary>
        /// These are zero here as well, where the Standard Assets Blur starts at 3 iterations and a
        /// spread of 0.6.
        /// </summary>
        public int iterations;
        public float blurSpread;
    }

    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation;
    }

    public class ContrastEnhance : MonoBehaviour
    {
        public float intensity;
        public float threshold;
        public float blurSpread;
    }

    public class ContrastStretch : MonoBehaviour
    {
        public float adaptationSpeed;
        public float limitMinimum;
        public float limitMaximum;
    }

    public class DepthOfFieldDeprecated : MonoBehaviour
    {
        public float focalPoint;
        public float smoothness;
        public float focalSize;
        public float maxBlurSpread;
    }

    public class EdgeDetection : MonoBehaviour
    {
        public enum EdgeDetectMode
        {
            TriangleDepthNormals = 0,
            RobertsCrossDepthNormals = 1,
            SobelDepth = 2,
            SobelDepthThin = 3,
            TriangleLuminance = 4,
        }

        public EdgeDetectMode mode;
        public float sensitivityDepth;
        public float sensitivityNormals;
        public float lumThreshold;
        public float edgeExp;
        public float sampleDist;
        public float edgesOnly;
        public Color edgesOnlyBgColor;
    }

    public class Fisheye : MonoBehaviour
    {
        public float strengthX;
        public float strengthY;
    }

    public class GlobalFog : MonoBehaviour { }

    public class MotionBlur : MonoBehaviour
    {
        public float blurAmount;
        public bool extraBlur;
    }

    public class NoiseAndGrain : MonoBehaviour { }

    public class NoiseAndScratches : MonoBehaviour
    {
        public bool monochrome;
        public float grainIntensityMin;
        public float grainIntensityMax;
        public float grainSize;
        public float scratchIntensityMin;
        public float scratchIntensityMax;
        public float scratchFPS;
        public float scratchJitter;
    }

    public class ScreenSpaceAmbientObscurance : MonoBehaviour { }

    public class ScreenSpaceAmbientOcclusion : MonoBehaviour { }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity;
        public float chromaticAberration;
        public float blur;
        public float blurSpread;
    }

    public class Vortex : MonoBehaviour
    {
        public Vector2 radius;
        public float angle;
        public Vector2 center;
    }
}
