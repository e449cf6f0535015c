using UnityEngine;

/// <summary>
/// Gradient noise: smooth and continuous in each argument, about -1 to 1, and 0 at whole-number
/// points. The permutation table is fixed, so the same arguments always give the same value.
/// </summary>
public class Perlin {
	private int[] p = new int[512];

	public Perlin() {
		System.Random random = new System.Random(0);
		int[] perm = new int[256];
		for (int i = 0; i < 256; i++)
			perm[i] = i;
		for (int i = 255; i > 0; i--) {
			int j = random.Next(i + 1);
			int t = perm[i];
			perm[i] = perm[j];
			perm[j] = t;
		}
		for (int i = 0; i < 512; i++)
			p[i] = perm[i & 255];
	}

	public float Noise(float x, float y) {
		int xi = Mathf.FloorToInt(x) & 255, yi = Mathf.FloorToInt(y) & 255;
		x -= Mathf.Floor(x);
		y -= Mathf.Floor(y);
		float u = Fade(x), v = Fade(y);
		int a = p[xi] + yi, b = p[xi + 1] + yi;
		return Mathf.Lerp(Mathf.Lerp(Grad(p[a], x, y), Grad(p[b], x - 1, y), u),
			Mathf.Lerp(Grad(p[a + 1], x, y - 1), Grad(p[b + 1], x - 1, y - 1), u), v);
	}

	public float Noise(float x, float y, float z) {
		int xi = Mathf.FloorToInt(x) & 255, yi = Mathf.FloorToInt(y) & 255, zi = Mathf.FloorToInt(z) & 255;
		x -= Mathf.Floor(x);
		y -= Mathf.Floor(y);
		z -= Mathf.Floor(z);
		float u = Fade(x), v = Fade(y), w = Fade(z);
		int a = p[xi] + yi, aa = p[a] + zi, ab = p[a + 1] + zi;
		int b = p[xi + 1] + yi, ba = p[b] + zi, bb = p[b + 1] + zi;
		return Mathf.Lerp(
			Mathf.Lerp(Mathf.Lerp(Grad(p[aa], x, y, z), Grad(p[ba], x - 1, y, z), u),
				Mathf.Lerp(Grad(p[ab], x, y - 1, z), Grad(p[bb], x - 1, y - 1, z), u), v),
			Mathf.Lerp(Mathf.Lerp(Grad(p[aa + 1], x, y, z - 1), Grad(p[ba + 1], x - 1, y, z - 1), u),
				Mathf.Lerp(Grad(p[ab + 1], x, y - 1, z - 1), Grad(p[bb + 1], x - 1, y - 1, z - 1), u), v), w);
	}

	// 6t^5 - 15t^4 + 10t^3: flat at both ends, so the noise has no creases at the lattice.
	private static float Fade(float t) {
		return t * t * t * (t * (t * 6f - 15f) + 10f);
	}

	// One of eight directions in the plane.
	private static float Grad(int hash, float x, float y) {
		switch (hash & 7) {
			case 0: return x + y;
			case 1: return -x + y;
			case 2: return x - y;
			case 3: return -x - y;
			case 4: return x;
			case 5: return -x;
			case 6: return y;
			default: return -y;
		}
	}

	// One of the twelve edge directions of a cube.
	private static float Grad(int hash, float x, float y, float z) {
		int h = hash & 15;
		float u = h < 8 ? x : y;
		float v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
		return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
	}
}
