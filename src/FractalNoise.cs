using UnityEngine;

/// <summary>
/// Hybrid multifractal sum of Perlin octaves: each octave's frequency is multiplied by the
/// lacunarity and its weight falls by frequency^-H. A fractional octave count adds that part of one
/// more octave.
/// </summary>
public class FractalNoise {
	private Perlin noise = new Perlin();
	private float[] exponents;
	private float lacunarity;
	private float octaves;

	public FractalNoise(float inH, float inLacunarity, float inOctaves) {
		lacunarity = inLacunarity;
		octaves = inOctaves;
		exponents = new float[(int)inOctaves + 1];
		float frequency = 1f;
		for (int i = 0; i < exponents.Length; i++) {
			exponents[i] = (float)System.Math.Pow(frequency, -inH);
			frequency *= inLacunarity;
		}
	}

	public float HybridMultifractal(float x, float y, float offset) {
		float result = (noise.Noise(x, y) + offset) * exponents[0];
		float weight = result;
		x *= lacunarity;
		y *= lacunarity;
		int i;
		for (i = 1; i < (int)octaves; i++) {
			if (weight > 1f)
				weight = 1f;
			float signal = (noise.Noise(x, y) + offset) * exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity;
			y *= lacunarity;
		}
		float remainder = octaves - (int)octaves;
		if (remainder != 0f)
			result += remainder * noise.Noise(x, y) * exponents[i];
		return result;
	}
}
