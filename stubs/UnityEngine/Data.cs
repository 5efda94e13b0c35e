// Stand-in for the Unity engine (not available here): PlayerPrefs kept in a file, JsonUtility,
// WWW over real HTTP (the setting GAME_SERVER sends every request to the game server stand-in),
// asset bundles as the server stand-in serves them, the ad SDK and SceneManagement.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	/// <summary>Typed values kept at once in the file that the setting PLAYERPREFS_FILE names.</summary>
	public static class PlayerPrefs {
		static string loadedFrom;
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values () {
			string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";
			if (path != loadedFrom) {
				loadedFrom = path;
				values = new Dictionary<string, object>();
				if (File.Exists(path)) {
					foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject()) {
						values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
					}
				}
			}
			return values;
		}

		static void Set (string key, object value) {
			Values()[key] = value;
			// Every Set rewrites the whole file at once, whereas Unity keeps changes in memory
			// until Save or quit.
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
		}

		public static void SetInt (string key, int value) { Set(key, value); }
		public static void SetString (string key, string value) { Set(key, value); }
		public static bool HasKey (string key) { return Values().ContainsKey(key); }

		public static int GetInt (string key, int defaultValue = 0) {
			object v;
			return Values().TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "") {
			object v;
			return Values().TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
	}

	public static class JsonUtility {
		public static T FromJson<T> (string json) {
			// A top-level JSON array is read here, whereas Unity's FromJson rejects one.
			return (T)Read(JsonDocument.Parse(json).RootElement, typeof(T));
		}

		static object Read (JsonElement e, Type type) {
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (type == typeof(int)) return e.ValueKind == JsonValueKind.String ? int.Parse(e.GetString()) : (int)e.GetDouble();
			if (type == typeof(float)) return e.ValueKind == JsonValueKind.String ? float.Parse(e.GetString()) : e.GetSingle();
			if (type == typeof(bool)) return e.GetBoolean();
			if (type.IsArray) {
				Type et = type.GetElementType();
				var items = e.EnumerateArray().Select(i => Read(i, et)).ToArray();
				Array a = Array.CreateInstance(et, items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
				return a;
			}
			object o = Activator.CreateInstance(type);
			// Only public fields are filled, whereas Unity's JsonUtility also fills private fields
			// marked SerializeField.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				JsonElement v;
				if (e.TryGetProperty(f.Name, out v)) f.SetValue(o, Read(v, f.FieldType));
			}
			return o;
		}
	}

	public sealed class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField (string name, string value) {
			fields.Add(new KeyValuePair<string, string>(name, value));
		}

		public void AddField (string name, int value) {
			AddField(name, value.ToString());
		}
	}

	/// <summary>An HTTP request that has finished when it is made, as the frame loop needs.</summary>
	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text = "";
		public string error;
		public bool isDone = true;
		public float progress = 1f;
		public AssetBundle assetBundle;

		public WWW (string url) : this(url, (WWWForm)null) {
		}

		public WWW (string url, WWWForm form) {
			try {
				Uri uri = new Uri(url);
				string server = Environment.GetEnvironmentVariable("GAME_SERVER");
				if (!string.IsNullOrEmpty(server)) uri = new Uri(new Uri(server), uri.PathAndQuery);
				var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
				using (HttpResponseMessage response = client.Send(request)) {
					text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public static string EscapeURL (string s) {
			return System.Net.WebUtility.UrlEncode(s);
		}

		public static WWW LoadFromCacheOrDownload (string url, int version) {
			// The version is ignored and nothing is cached, so each call downloads again.
			var www = new WWW(url);
			if (www.error == null) www.assetBundle = new AssetBundle { names = www.text.Split('\n').Select(n => n.Trim()).Where(n => n != "").ToList() };
			return www;
		}

		public void Dispose () {
		}
	}

	public static class Caching {
		public static bool ready { get { return true; } }
	}

	/// <summary>A bundle names the prefabs it holds; its assets are those the host registered.</summary>
	public class AssetBundle : Object {
		internal List<string> names = new List<string>();
		internal bool unloaded;

		public Object LoadAsset (string name, Type type) {
			Object asset;
			return !unloaded && names.Contains(name) && Engine.assets.TryGetValue(name, out asset) && type.IsInstanceOfType(asset) ? asset : null;
		}

		public AssetBundleRequest LoadAssetAsync (string name, Type type) {
			return new AssetBundleRequest { asset = LoadAsset(name, type) };
		}

		public void Unload (bool unloadAllLoadedObjects) {
			// The argument is ignored: with true, Unity also destroys the objects already loaded
			// from the bundle, which stay usable here.
			unloaded = true;
		}
	}

	public class AssetBundleRequest : YieldInstruction {
		public Object asset;
	}
}

namespace UnityEngine.Advertisements {
	/// <summary>Stand-in for the ad service: no ad is fetched; Show prints a line.</summary>
	public static class Advertisement {
		static bool initialized;

		public static void Initialize (string gameId, bool testMode) {
			initialized = true;
			Debug.Log("Advertisement initialized: " + gameId + (testMode ? " (test mode)" : ""));
		}

		public static bool IsReady () {
			return initialized;
		}

		public static void Show () {
			Debug.Log("Advertisement shown");
		}
	}
}

namespace UnityEngine.SceneManagement {
	/// <summary>Named by two scripts' using lines; they call nothing of it.</summary>
	public static class SceneManager {
	}
}

namespace GoogleMobileAds.Api {
	/// <summary>Stand-in for the ad SDK's enum: GoogleMobileAdsApi.cs names it, nothing uses a member.</summary>
	public enum PurchaseResolutionType {
	}
}
