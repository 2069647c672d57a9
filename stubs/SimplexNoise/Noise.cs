// Stands in for the SimplexNoise library (Noise.Generate), which no registry here serves:
// 2D simplex noise written here from the algorithm, in [-1, 1], the same value for the same point.
using System;

namespace SimplexNoise {
	public static class Noise {
		static readonly float F2 = 0.5f * (MathF.Sqrt(3) - 1), G2 = (3 - MathF.Sqrt(3)) / 6;

		public static float Generate(float x, float y) {
			// The simplex cell: skew the plane so that its triangles become half squares.
			float s = (x + y) * F2;
			int i = (int)MathF.Floor(x + s), j = (int)MathF.Floor(y + s);
			float t = (i + j) * G2;
			float x0 = x - (i - t), y0 = y - (j - t);
			int i1 = x0 > y0 ? 1 : 0, j1 = 1 - i1;
			return 70 * (Corner(i, j, x0, y0)
				+ Corner(i + i1, j + j1, x0 - i1 + G2, y0 - j1 + G2)
				+ Corner(i + 1, j + 1, x0 - 1 + 2 * G2, y0 - 1 + 2 * G2));
		}

		// What one corner adds: its gradient, picked by a hash of the corner, falling off with distance.
		static float Corner(int i, int j, float x, float y) {
			float t = 0.5f - x * x - y * y;
			if (t < 0)
				return 0;
			int h = i * 374761393 + j * 668265263;
			h = (h ^ (h >> 13)) * 1274126177;
			h = (h ^ (h >> 16)) & 7;
			float gx = h < 4 ? (h & 1) * 2 - 1 : (h == 4 ? 1 : h == 5 ? -1 : 0);
			float gy = h < 4 ? (h & 2) - 1 : (h == 6 ? 1 : h == 7 ? -1 : 0);
			t *= t;
			return t * t * (gx * x + gy * y);
		}
	}
}
