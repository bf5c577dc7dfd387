// Stand-in for the Playtomic analytics plug-in: nothing is recorded or sent; each call prints one line of what it
// would record.
using UnityEngine;

public static class Playtomic {
	public static void Initialize(int swfId, string guid, string apiKey) {
		Debug.Log("Playtomic: Initialize " + swfId + " " + guid);
	}

	public static class Log {
		public static void View() { Debug.Log("Playtomic: View"); }
		public static void Play() { Debug.Log("Playtomic: Play"); }
		public static void CustomMetric(string name, string group, bool unique = false) {
			Debug.Log("Playtomic: CustomMetric " + name + " (" + group + ")" + (unique ? " unique" : ""));
		}
		public static void ForceSend() { Debug.Log("Playtomic: ForceSend"); }
		public static void Freeze() { Debug.Log("Playtomic: Freeze"); }
		public static void UnFreeze() { Debug.Log("Playtomic: UnFreeze"); }
	}
}
