// Stand-in for the AdBuddiz SDK's AdBuddizBinding, written from the game's calls: an ad service, so
// it only notes that an ad was asked for.
using UnityEngine;

public class AdBuddizBinding
{
    public static void SetAndroidPublisherKey(string publisherKey) { }

    public static void SetTestModeActive() { }

    public static void CacheAds() { }

    public static void ShowAd() { Engine.Notice("ad asked: AdBuddiz"); }
}
