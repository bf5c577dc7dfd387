// Stand-in for the Android display-metrics plug-in: fixed metrics of a plain screen (density 1, 160 dpi);
// PopulateMetrics takes the pixel size from the engine's Screen.
using UnityEngine;

public static class DisplayMetricsAndroid {
	public static float Density { get; private set; } = 1f;
	public static int WidthPixels { get; private set; }
	public static int HeightPixels { get; private set; }
	public static float XDPI { get; private set; } = 160f;
	public static float YDPI { get; private set; } = 160f;

	public static void PopulateMetrics() {
		Density = 1f;
		WidthPixels = Screen.width;
		HeightPixels = Screen.height;
		XDPI = YDPI = 160f;
	}
}
