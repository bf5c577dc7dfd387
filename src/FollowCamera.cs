/*
 * Moves the camera smoothly toward a point a fixed distance behind its target, measured along the
 * camera's own view direction, and adds a decaying random shake after ShakeScreen. Start creates a
 * separate object carrying the AudioListener, and LateUpdate keeps it 3 units in front of the
 * camera toward the target. Following a Transform and holding a fixed point set by TargetPosition
 * both go through lastTargetPosition.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {

   public float offsetDistance = 15f;
   public float offsetModifier = 1f;
   public float followFraction = 10f;

   public Transform target;

   public float screenshakeMaxMagnitude = 0.2f;
   public float screenshakeMaxDuration = 1f;
   public float screenshakeInnerDistance = 1f;
   public float screenshakeOuterDistance = 100f;

   Microphone microphone;

   public Vector3 lastTargetPosition;
   Vector3 targetCameraPosition;
   Vector3 currentPosition;
   Vector3 currentVelocity;

   float screenshakeEndTime;
   float lastRealTime;

   void Start() {
      targetCameraPosition = Vector3.zero;
      currentPosition = transform.position;
      currentVelocity = Vector3.zero;

      GameObject micObj = new GameObject();
      micObj.AddComponent<AudioListener>();
      micObj.name = "Microphone";
      microphone = micObj.AddComponent<Microphone>();
   }

   public void TargetPosition(Vector3 pos) {
      target = null;
      lastTargetPosition = pos;
   }
   
   public Vector3 GetCurrentVelocity() {
      return currentVelocity;
   }
   
   void LateUpdate() {

      // Uses real time rather than scaled time, so smoothing keeps moving when Time.timeScale
      // changes. On the first frame lastRealTime is 0, so that step spans the whole time since
      // startup.
      float deltaTime = Time.realtimeSinceStartup - lastRealTime;
      lastRealTime = Time.realtimeSinceStartup;

      Vector3 direction = new Vector3(0, 0, -1);
      direction = transform.rotation * direction;
      Vector3 offsetVector = direction;
      offsetVector *= offsetDistance * offsetModifier;

      if (target != null) {
         lastTargetPosition = target.position;
      }

      targetCameraPosition = lastTargetPosition + offsetVector;
      // A smoothTime of 0.5 s and a very high speed cap mean the approach is governed almost
      // entirely by the remaining distance.
      currentPosition = Vector3.SmoothDamp(currentPosition, targetCameraPosition, ref currentVelocity, 0.5f, 99999f, deltaTime);

      transform.position = currentPosition;
      Vector3 offsetMic = direction * ((offsetDistance * offsetModifier) - 3f);
      microphone.transform.position = currentPosition - offsetMic;

      // The shake is added after currentPosition is stored, so it never feeds back into the
      // smoothing. Its size falls linearly with the remaining scaled time: with the defaults, 0.5
      // s left gives 0.5 × 0.2 = 0.1 units.
      float timeLeft = screenshakeEndTime - Time.time;
      if (timeLeft > 0) {
         float scalar = timeLeft / screenshakeMaxDuration;
         float scale = scalar * screenshakeMaxMagnitude;

         Vector3 offset = Random.onUnitSphere * scale;
         transform.position += offset;
      }
   }

   public void ShakeScreen(Vector3 triggerPosition) {

      Vector3 dir;
      if (target != null) {
         dir = target.position - triggerPosition;
      }
      else {
         dir = transform.position - triggerPosition;
      }

      float distance = dir.magnitude;
      float screenshakeScalar;

      // Full strength within screenshakeInnerDistance, none beyond the outer distance, and linear
      // in between. With the defaults, a distance of 50.5 gives 1 − 49.5/99 = 0.5, which is a 0.5
      // s shake. A later call replaces the end time even when the new shake is shorter.
      if (distance < screenshakeInnerDistance) {
         screenshakeScalar = 1.0f;
      }
      else if (distance > screenshakeOuterDistance) {
         screenshakeScalar = 0.0f;
      }
      else {
         screenshakeScalar = (distance - screenshakeInnerDistance) / (screenshakeOuterDistance - screenshakeInnerDistance);
         screenshakeScalar = 1.0f - screenshakeScalar;
      }

      screenshakeEndTime = Time.time + (screenshakeMaxDuration * screenshakeScalar);
   }

   public float DistanceFromTarget() {
      // Measured against the smoothed position, so the shake offset is not included.
      return (targetCameraPosition - currentPosition).magnitude;
   }
}
