/*
 * Holds one static flag, DEMO_VERSION, initially false and shared program-wide.
 */
using UnityEngine;

public class DemoMaster {
	public static bool DEMO_VERSION = false;
}
