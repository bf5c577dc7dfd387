using UnityEngine;
using System.Diagnostics;

public class GDB {
	[Conditional("UNITY_EDITOR")]
	public static void Assert (bool condition, string assertString) {
#if UNITY_EDITOR
		if (!condition) {
			UnityEngine.Debug.LogError("ASSERTION FAILED: "+assertString);
		}
#endif
	}
	
	[Conditional("UNITY_EDITOR")]
	public static void BeginTimer (string name) {
	}
	
	[Conditional("UNITY_EDITOR")]
	public static void EndTimer (string name) {
	}
	
	[Conditional("UNITY_EDITOR")]
	public static void DrawRect(Rect rect, Color color) {
#if UNITY_EDITOR
		UnityEngine.Debug.DrawLine (new Vector3(rect.x, 0, rect.y), new Vector3(rect.x+rect.width, 0, rect.y), color);
		UnityEngine.Debug.DrawLine (new Vector3(rect.x+rect.width, 0, rect.y), new Vector3(rect.x+rect.width, 0, rect.y+rect.height), color);
		UnityEngine.Debug.DrawLine (new Vector3(rect.x+rect.width, 0, rect.y+rect.height), new Vector3(rect.x, 0, rect.y+rect.height), color);
		UnityEngine.Debug.DrawLine (new Vector3(rect.x, 0, rect.y+rect.height), new Vector3(rect.x, 0, rect.y), color);
#endif
	}
	
	[Conditional("UNITY_EDITOR")]
	public static void DrawDiamond(Vector3 point, float width, Color color) {
#if UNITY_EDITOR
		UnityEngine.Debug.DrawLine (point - new Vector3(0,0,width*0.5f), point - new Vector3(width*0.5f,0,0), color);
		UnityEngine.Debug.DrawLine (point - new Vector3(0,0,width*0.5f), point + new Vector3(width*0.5f,0,0), color);
		UnityEngine.Debug.DrawLine (point + new Vector3(width*0.5f,0,0), point + new Vector3(0,0,width*0.5f), color);
		UnityEngine.Debug.DrawLine (point + new Vector3(0,0,width*0.5f), point - new Vector3(width*0.5f,0,0), color);
#endif
	}
	
	[Conditional("UNITY_EDITOR")]
	public static void DrawLimit(Vector3 point, float width, Vector3 forward, Color color) {
#if UNITY_EDITOR
		Quaternion forwardRot = Quaternion.LookRotation(forward);
		UnityEngine.Debug.DrawRay(point, forwardRot * new Vector3(width*0.5f,0,1), color);
		UnityEngine.Debug.DrawRay(point, forwardRot * new Vector3(-width*0.5f,0,1), color);
#endif
	}
}
