// Stand-in for the fractal noise plug-in used by SmoothRandom: 2D gradient (Perlin-style) noise from a fixed
// integer hash, summed over octaves (a fractional last octave counts partly) with spectral weights
// lacunarity^(-i*H), combined the hybrid-multifractal way: each octave is scaled by the weight carried from the
// octaves before it. Deterministic; no engine calls.
using System;

public class FractalNoise {
	float lacunarity, octaves;
	float[] exponents;

	public FractalNoise(float inH, float inLacunarity, float inOctaves) {
		lacunarity = inLacunarity;
		octaves = inOctaves;
		exponents = new float[(int)inOctaves + 1];
		float frequency = 1f;
		for (int i = 0; i < exponents.Length; i++) {
			exponents[i] = MathF.Pow(frequency, -inH);
			frequency *= inLacunarity;
		}
	}

	public float HybridMultifractal(float x, float y, float offset) {
		float result = (Noise(x, y) + offset) * exponents[0];
		float weight = result;
		x *= lacunarity;
		y *= lacunarity;
		int i = 1;
		for (; weight > 0.001f && i < (int)octaves; i++) {
			if (weight > 1f) weight = 1f;
			float signal = (Noise(x, y) + offset) * exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity;
			y *= lacunarity;
		}
		float remainder = octaves - (int)octaves;
		if (remainder != 0f) result += remainder * Noise(x, y) * exponents[i];
		return result;
	}

	// Gradient noise in about [-0.7, 0.7]: dot products with hashed unit gradients at the four lattice corners,
	// blended with the quintic fade curve.
	static float Noise(float x, float y) {
		int ix = (int)MathF.Floor(x), iy = (int)MathF.Floor(y);
		float fx = x - ix, fy = y - iy;
		float u = Fade(fx), v = Fade(fy);
		float a = Lerp(Gradient(ix, iy, fx, fy), Gradient(ix + 1, iy, fx - 1f, fy), u);
		float b = Lerp(Gradient(ix, iy + 1, fx, fy - 1f), Gradient(ix + 1, iy + 1, fx - 1f, fy - 1f), u);
		return Lerp(a, b, v);
	}

	static float Gradient(int ix, int iy, float dx, float dy) {
		uint h = (uint)ix * 0x8da6b343u ^ (uint)iy * 0xd8163841u;
		h ^= h >> 15;
		h *= 0x2c1b3c6du;
		h ^= h >> 12;
		float angle = h * (2f * MathF.PI / 4294967296f);
		return MathF.Cos(angle) * dx + MathF.Sin(angle) * dy;
	}

	static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }

	static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
}
