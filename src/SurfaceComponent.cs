/*
 * A component standing on a plot's surface (flag, powerup, home base, player spawner, lure,
 * landmine); it is visible whether or not the plot is revealed.
 */
using UnityEngine;

public class SurfaceComponent : PlotComponent {
}
