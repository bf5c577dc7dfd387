// Stand-in for the Twitter sign-in and posting plug-in: no network; request tokens are made up here, the
// authorization page's PIN is derived from the token (so it holds after a restart), and posts are only printed.
// The account signed in is always the stand-in's one. Every IEnumerator answers through its callback one frame
// after StartCoroutine runs it, a request token two frames after (the engine draws one GUI pass a frame, and the
// login menu's "contacting" notice, which times the launching notice, must be drawn once while it waits).
using System;
using System.Collections;
using UnityEngine;

namespace Twitter {
	public class RequestTokenResponse {
		public string Token;
		public string TokenSecret;
	}

	public class AccessTokenResponse {
		public string Token;
		public string TokenSecret;
		public string UserId;
		public string ScreenName;
	}

	public static class API {
		static int issued;

		public static IEnumerator GetRequestToken(string consumerKey, string consumerSecret, Action<bool, RequestTokenResponse> callback) {
			yield return null;
			yield return null;
			issued++;
			RequestTokenResponse response = new RequestTokenResponse();
			response.Token = "req" + issued + "-" + UnityEngine.Random.Range(0, int.MaxValue).ToString("x8");
			response.TokenSecret = UnityEngine.Random.Range(0, int.MaxValue).ToString("x8") + UnityEngine.Random.Range(0, int.MaxValue).ToString("x8");
			callback(true, response);
		}

		public static void OpenAuthorizationPage(string requestToken) {
			Application.OpenURL("https://twitter.example.com/oauth/authorize?oauth_token=" + Uri.EscapeDataString(requestToken));
			Debug.Log("Twitter stand-in: the authorization page shows PIN " + Pin(requestToken));
		}

		public static IEnumerator GetAccessToken(string consumerKey, string consumerSecret, string requestToken, string pin, Action<bool, AccessTokenResponse> callback) {
			yield return null;
			if (string.IsNullOrEmpty(requestToken) || pin != Pin(requestToken)) {
				callback(false, null);
				yield break;
			}
			AccessTokenResponse response = new AccessTokenResponse();
			response.UserId = "1000001";
			response.ScreenName = "StandInPlayer";
			response.Token = response.UserId + "-" + UnityEngine.Random.Range(0, int.MaxValue).ToString("x8");
			response.TokenSecret = UnityEngine.Random.Range(0, int.MaxValue).ToString("x8") + UnityEngine.Random.Range(0, int.MaxValue).ToString("x8");
			callback(true, response);
		}

		public static IEnumerator PostTweet(string message, string consumerKey, string consumerSecret, AccessTokenResponse accessToken, Action<bool> callback) {
			yield return null;
			bool ok = !string.IsNullOrEmpty(message) && accessToken != null && !string.IsNullOrEmpty(accessToken.Token);
			if (ok) Debug.Log("Twitter stand-in: posted \"" + message + "\"");
			callback(ok);
		}

		// Seven digits from a fixed hash of the token (FNV-1a over its characters), the same in every run.
		static string Pin(string token) {
			return (Hash(token) % 10000000).ToString("D7");
		}

		static uint Hash(string s) {
			uint h = 2166136261;
			foreach (char c in s) h = (h ^ c) * 16777619;
			return h;
		}
	}
}
