/*
 * Loads the UnityAdsSettings resource and starts ads with its Android game ID and test-mode flag.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Unity広告の初期化：UnityAdsSettingsのゲームIDとテストモードで
/// </summary>
public static class UnityAdsHelper {

	public static void Initialize () {
		UnityAdsSettings settings = Resources.Load("UnityAdsSettings") as UnityAdsSettings;
		Advertisement.Initialize(settings.androidGameId, settings.enableTestMode);
	}
}
