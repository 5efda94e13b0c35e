/*
 * Holds the Unity Ads game id for each platform plus test-mode and log switches as an asset; new
 * instances start with the placeholder id constants and test mode on.
 */
using UnityEngine;

/// <summary>
/// Unity ads setteings.
/// </summary>
public class UnityAdsSettings : ScriptableObject
{
	public const string defaultIosGameId = "YOUR_IOS_GAME_ID";
	public const string defaultAndroidGameId = "YOUR_ANDROID_GAME_ID";
    public string iosGameId;
    public string androidGameId;
    public bool showInfoLogs;
    public bool showDebugLogs;

    public bool enableTestMode       = true;
    public bool showWarningLogs      = true;
    public bool showErrorLogs        = true;
	
	public UnityAdsSettings() : base()
	{
		iosGameId = defaultIosGameId;//テストID
		androidGameId = defaultAndroidGameId;
	}

}
