/*
 * Shows interstitial ads to players without the pro flag, rotating between AdBuddiz and Unity Ads.
 * Initialize sets up both SDKs. PreloadAds advances a counter kept in the saved player definition,
 * and ShowInstertitialAd picks the provider from that counter, so the rotation continues across
 * sessions.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager
{
    /// <summary>
    /// When true, AdBuddiz test mode is turned on and Unity Ads is initialized in test mode.
    /// </summary>
    public static bool testing = false;
    public static int adsProvidersCount = 3;

	public static void Initialize ()
    {
        PlayerDefinition playerDefinition = PreferencesManager.PlayerDefinition;
        if (playerDefinition.hasPro) {
            return;
        }
        AdBuddizBinding.SetAndroidPublisherKey("YOUR_ADBUDDIZ_PUBLISHER_KEY");
        if (testing) {
            AdBuddizBinding.SetTestModeActive();
        }
        AdBuddizBinding.CacheAds();

        Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", testing);
        Advertisement.debugLevel = Advertisement.DebugLevel.Debug;
    }

    public static void ShowInstertitialAd()
    {
        PlayerDefinition playerDefinition = PreferencesManager.PlayerDefinition;
        if (playerDefinition.hasPro) {
            return;
        }

        // The saved counter modulo adsProvidersCount picks the provider. Counter 6 gives 0 and
        // AdBuddiz; counter 7 gives 1 and Unity Ads. If Unity Ads is not ready, nothing is shown.
        if (playerDefinition.adsCounter % adsProvidersCount == 0) {
            AdBuddizBinding.ShowAd();
        } else if (playerDefinition.adsCounter % adsProvidersCount == 1) {
            if (Advertisement.isReady()) {
                Advertisement.Show();
            }
        } else {
            if (Advertisement.isReady()) {
                Advertisement.Show();
            }
        }
    }

    public static void PreloadAds()
    {
        PlayerDefinition playerDefinition = PreferencesManager.PlayerDefinition;
        if (playerDefinition.hasPro) {
            return;
        }
        // The counter is saved right away, so the next ShowInstertitialAd uses the next provider
        // even after a restart.
        playerDefinition.adsCounter++;
        PreferencesManager.SavePlayerDefinition();
        Debug.Log("PRELOAD" + playerDefinition.adsCounter);
    }

    private static void PreloadAdmobInterstitial() {
    }
}
