/*
 * Initializes Unity Ads through UnityAdsHelper when this component starts.
 */
using UnityEngine;
using UnityEngine.Advertisements;



/// <summary>
/// Unityの広告じっそー
/// </summary>
public class UnityAdsExample : MonoBehaviour
{
    void Start()
    {
        UnityAdsHelper.Initialize();
    }
}
